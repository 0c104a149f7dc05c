/*
 * Holds report-management data in four plain classes. Auswertungsdaten is one entry behind
 * IAuswertung. Hierarchiedaten is a tree node holding entries and child nodes, Paketdaten is a
 * package holding entries, and Verwaltung is the root holding hierarchy, packages and opened
 * entries. No class has logic: each property reads or writes its field with no validation or
 * copying. Lists and objects are therefore null until assigned and are shared by reference.
 */
using Torderel.Irw.SystemComponents.Reports.Interface;
using System;
using System.Collections.Generic;
using System.Xml.XPath;

namespace Torderel.Irw.SystemComponents.Reports.Kernel.Auswertungsverwaltung
{
    /// <summary>
    /// Fields keep their type defaults until set: null for strings and objects, false for bools, 0
    /// for ints, and the zero value for enum types.
    /// </summary>
    public class Auswertungsdaten : IAuswertung
    {

        /// <summary>
        /// Stored as a string, so no Guid format is enforced. Inside this class the property name
        /// Guid hides System.Guid, so code added here must write System.Guid to use the struct.
        /// </summary>
        private String guid;
        public String Guid
        {
            get { return guid; }
            set { guid = value; }
        }

        private String runtimeGuid;
        public String RuntimeGuid
        {
            get { return runtimeGuid; }
            set { runtimeGuid = value; }
        }

        private String auswahlGuid;
        public String AuswahlGuid
        {
            get { return auswahlGuid; }
            set { auswahlGuid = value; }
        }

        private String name;
        public String Name
        {
            get { return name; }
            set { name = value; }
        }

        private String paket;
        public String Paket
        {
            get { return paket; }
            set { paket = value; }
        }

        private String fachbereich;
        public String Fachbereich
        {
            get { return fachbereich; }
            set { fachbereich = value; }
        }

        /// <summary>
        /// Held as an untyped object that is never checked, so readers must cast to whatever the
        /// writer stored.
        /// </summary>
        private object validationstate;
        public object ValidationState
        {
            get { return validationstate; }
            set { validationstate = value; }
        }

        private int validationresult;
        public int ValidationResult
        {
            get { return validationresult; }
            set { validationresult = value; }
        }

        private String toolTip;
        public String ToolTip
        {
            get { return toolTip; }
            set { toolTip = value; }
        }

        private String details;
        public String Details
        {
            get { return details; }
            set { details = value; }
        }

        private String paketDetails;
        public String PaketDetails
        {
            get { return paketDetails; }
            set { paketDetails = value; }
        }

        private String displayName;
        public String DisplayName
        {
            get { return displayName; }
            set { displayName = value; }
        }

        /// <summary>
        /// SmartPart and Bitmap are untyped references. The class neither creates nor disposes what
        /// they point to.
        /// </summary>
        private Object smartPart;
        public Object SmartPart
        {
            get { return smartPart; }
            set { smartPart = value; }
        }

        private Object bitmap;
        public Object Bitmap
        {
            get { return bitmap; }
            set { bitmap = value; }
        }

        private bool neueAuswertung;
        public bool NeueAuswertung
        {
            get { return neueAuswertung; }
            set { neueAuswertung = value; }
        }

        #region [XML documentation inherited from interface]
        /// <summary>
        /// Returned as the same list instance, so a caller that adds to it changes this entry. The
        /// getter gives null until a list is assigned.
        /// </summary>
        private List<string> nukoID;

        public List<string> NukoIDs
        {
            get { return nukoID; }
            set { nukoID = value; }
        }
        #endregion

        #region [XML documentation inherited from interface]
        private bool nukoSperre;

        public bool NukoSperre
        {
            get { return nukoSperre; }
            set { nukoSperre = value; }
        }
        #endregion

        #region [XML documentation inherited from interface]
        /// <summary>
        /// Kept by reference only. Nothing here ties it to GeoeffneteAuswertungenListe in
        /// Verwaltung.
        /// </summary>
        private XPathNavigatorEx geoeffneteAuswertungXML;
        public XPathNavigatorEx GeoeffneteAuswertungXML
        {
            get { return geoeffneteAuswertungXML; }
            set { geoeffneteAuswertungXML = value; }
        }
        #endregion

        #region [XML documentation inherited from interface]

        /// <summary>
        /// The field shares its type's name, which C# resolves by context. Status is the public
        /// name for it.
        /// </summary>
        private Stati Stati;
        public Stati Status
        {
            get { return this.Stati; }
            set { this.Stati = value; }
        }
        #endregion

        #region [XML documentation inherited from interface]
        /// <summary>
        /// Inside this class the property name Type hides System.Type, so code needing the
        /// reflection type must qualify it.
        /// </summary>
        private OutputType type;

        public OutputType Type
        {
            get { return type; }
            set { type = value; }
        }

        private Auswertungszustand zustand;

        public Auswertungszustand Zustand
        {
            get { return zustand; }
            set { zustand = value; }
        }

        #endregion

    }

    /// <summary>
    /// Both lists start null, so code walking the tree must check them. Nothing here stops a node
    /// from appearing in its own subtree.
    /// </summary>
    public class Hierarchiedaten
    {
        private String name;
        public String Name
        {
            get { return name; }
            set { name = value; }
        }

        private List<Auswertungsdaten> auswertungsListe;
        public List<Auswertungsdaten> AuswertungsListe
        {
            get { return auswertungsListe; }
            set { auswertungsListe = value; }
        }

        private List<Hierarchiedaten> unterHierarchie;
        public List<Hierarchiedaten> UnterHierarchie
        {
            get { return unterHierarchie; }
            set { unterHierarchie = value; }
        }
    }

    public class Paketdaten
    {
        private string name;
        public string Name
        {
            get { return name; }
            set { name = value; }
        }

        /// <summary>
        /// Typed as object, so the id's type is whatever the writer stored, and comparisons must
        /// allow for that.
        /// </summary>
        private Object paketID;
        public Object PaketID
        {
            get { return paketID; }
            set { paketID = value; }
        }

        private string details;
        public string Details
        {
            get { return details; }
            set { details = value; }
        }

        private BestandsContext bestand;
        public BestandsContext Bestand
        {
            get { return bestand; }
            set { bestand = value; }
        }

        /// <summary>
        /// Same field-named-after-its-type pattern as in Auswertungsdaten, exposed as Status.
        /// </summary>
        private Stati Stati;
        public Stati Status
        {
            get { return this.Stati; }
            set { this.Stati = value; }
        }

        /// <summary>
        /// The same Auswertungsdaten instance can sit in this list, in a Hierarchiedaten list and
        /// in the opened list at once, so a change to it shows in all of them.
        /// </summary>
        private List<Auswertungsdaten> auswertungsListe;
        public List<Auswertungsdaten> AuswertungsListe
        {
            get { return auswertungsListe; }
            set { auswertungsListe = value; }
        }
    }

    /// <summary>
    /// Root container. Its three lists are independent and start null, and nothing keeps them
    /// consistent with one another.
    /// </summary>
    public class Verwaltung
    {
        private List<Hierarchiedaten> hierarchieListe;
        public List<Hierarchiedaten> HierarchieListe
        {
            get { return hierarchieListe; }
            set { hierarchieListe = value; }
        }

        private List<Paketdaten> paketListe;
        public List<Paketdaten> PaketListe
        {
            get { return paketListe; }
            set { paketListe = value; }
        }

        private List<Auswertungsdaten> geoeffneteAuswertungenListe;
        public List<Auswertungsdaten> GeoeffneteAuswertungenListe
        {
            get { return geoeffneteAuswertungenListe; }
            set { geoeffneteAuswertungenListe = value; }
        }
    }
}
