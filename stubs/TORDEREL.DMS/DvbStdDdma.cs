// Stands in for TORDEREL.DMS.Interop.DVBSTDDDMA001 (the document management interface "DDMA" of the maker's document
// archive, a COM server): a plain archive in a folder, ~/Dokumentenarchiv. It supports the DDMA version 5.0 as a
// personal archive without revisions; a document handed to SaveDokument is kept there as its file under its unique
// id (ID.ext) with its index data beside it (ID.xml: the area, folder, register and compartment and the document's
// fields), and answered as stored; GetDokument finds a kept document by its unique id. Checking out and in (revisions)
// is not supported, as IsFeatureSupported("DOKREV") says.
using System;
using System.Collections.Generic;
using System.IO;
using System.Xml.Linq;

namespace TORDEREL.DMS.Interop.DVBSTDDDMA001
{
    /// <summary>The kinds of document archives.</summary>
    public enum EnumDMSType
    {
        EnumDMSType_None = 0,
        EnumDMSType_DavidPlus = 1,
        EnumDMSType_DPEnterprise = 2,
        EnumDMSType_DPPersonal = 3,
        dmsKisDokuware = 4,
        dmsXpIrwDokuInhaltsverzeichnis = 5,
        dmsKisCompuSoftDvDMS = 6
    }

    /// <summary>Whether the installed DDMA version is supported.</summary>
    public enum EnumSupportThisVersionOfDDMAResult
    {
        SupportThisVersionOfDDMAResult_False = 0,
        SupportThisVersionOfDDMAResult_True = 1
    }

    /// <summary>The result of checking a document in or out.</summary>
    public enum EnumErrorCodesCheckoutCheckin
    {
        cstErrCheckoutCheckin_Empty = 0,
        cstErrCheckoutCheckin_NoArchive = 1
    }

    /// <summary>Dialog options when saving.</summary>
    public enum Dvbstddma_Const_Opt
    {
        CstStdDrag_DlgOption_NoRun = 0,
        CstStdDrag_DlgOption_UltraRun = 1
    }

    /// <summary>The answer of the save dialog.</summary>
    public enum Dvbstddma_Const_Feedback
    {
        CstStdDrag_Right_OK = 0,
        CstStdDrag_Err_SaveCancel = 1
    }

    /// <summary>Financial accounting data of a document.</summary>
    public class DMSFinancialAccountingParam
    {
        /// <summary>The business partner number.</summary>
        public string GeschPartnerNummer { get; set; }

        /// <summary>Cost centre 1.</summary>
        public string Kost1 { get; set; }

        /// <summary>Cost centre 2.</summary>
        public string Kost2 { get; set; }

        /// <summary>Cost quantity.</summary>
        public string KostMenge { get; set; }

        /// <summary>Cost date.</summary>
        public DateTime KostDatum { get; set; }
    }

    /// <summary>A document of the archive.</summary>
    public interface IDvDMSDokument
    {
        string UniqueDokID { get; set; }

        string Anwendung { get; set; }

        string Attribut { get; set; }

        string Auftrag { get; set; }

        DateTime Belegdatum { get; set; }

        string Belegnummer { get; set; }

        string Betrag { get; set; }

        DMSFinancialAccountingParam DMSFinancialAccountingParam { get; }

        string DokumentAenderungsStatus { get; set; }

        string Dokumentbeschreibung { get; set; }

        string Extensions { get; set; }

        int FirmaNummer { get; set; }

        string Jahr { get; set; }

        string Monat { get; set; }

        string NumzusAnwendungskuerzel { get; set; }

        string NumzusOrdnungsbegriff { get; set; }

        string ObjektNummer { get; set; }

        string ProjektBezeichnung { get; set; }

        string ProjektGuid { get; set; }

        string ProjektNummer { get; set; }

        string Stichworte { get; set; }

        int Vorgangsnummer { get; set; }

        string Vorgangsbezeichnung { get; set; }

        string Vorlagentyp { get; set; }

        object ST_DlgErg { get; }

        void SetCustomProperty(string name, string value);

        void Clear();

        string CheckOut(ref EnumErrorCodesCheckoutCheckin status);

        EnumErrorCodesCheckoutCheckin CheckIn();

        void Update();
    }

    /// <summary>A document, as the type library names it.</summary>
    public interface DvDMSDokument : IDvDMSDokument
    {
    }

    /// <summary>A document of the archive: its index data.</summary>
    public class DvDMSDokumentClass : DvDMSDokument
    {
        private readonly Dictionary<string, string> customProperties = new Dictionary<string, string>();
        private DMSFinancialAccountingParam financialAccountingParam = new DMSFinancialAccountingParam();

        public string UniqueDokID { get; set; }

        public string Anwendung { get; set; }

        public string Attribut { get; set; }

        public string Auftrag { get; set; }

        public DateTime Belegdatum { get; set; }

        public string Belegnummer { get; set; }

        public string Betrag { get; set; }

        public DMSFinancialAccountingParam DMSFinancialAccountingParam
        {
            get { return this.financialAccountingParam; }
        }

        public string DokumentAenderungsStatus { get; set; }

        public string Dokumentbeschreibung { get; set; }

        public string Extensions { get; set; }

        public int FirmaNummer { get; set; }

        public string Jahr { get; set; }

        public string Monat { get; set; }

        public string NumzusAnwendungskuerzel { get; set; }

        public string NumzusOrdnungsbegriff { get; set; }

        public string ObjektNummer { get; set; }

        public string ProjektBezeichnung { get; set; }

        public string ProjektGuid { get; set; }

        public string ProjektNummer { get; set; }

        public string Stichworte { get; set; }

        public int Vorgangsnummer { get; set; }

        public string Vorgangsbezeichnung { get; set; }

        public string Vorlagentyp { get; set; }

        /// <summary>The answer of the last save: cancelled until an archive stored it.</summary>
        public object ST_DlgErg { get; internal set; } = (int)Dvbstddma_Const_Feedback.CstStdDrag_Err_SaveCancel;

        public void SetCustomProperty(string name, string value)
        {
            this.customProperties[name] = value;
        }

        public void Clear()
        {
            this.customProperties.Clear();
            this.financialAccountingParam = new DMSFinancialAccountingParam();
            this.UniqueDokID = this.Anwendung = this.Attribut = this.Auftrag = this.Belegnummer = this.Betrag = null;
            this.DokumentAenderungsStatus = this.Dokumentbeschreibung = this.Extensions = this.Jahr = this.Monat = null;
            this.NumzusAnwendungskuerzel = this.NumzusOrdnungsbegriff = this.ObjektNummer = this.ProjektBezeichnung = null;
            this.ProjektGuid = this.ProjektNummer = this.Stichworte = this.Vorgangsbezeichnung = this.Vorlagentyp = null;
            this.FirmaNummer = this.Vorgangsnummer = 0;
            this.Belegdatum = default(DateTime);
        }

        /// <summary>The archive keeps no revisions: a document cannot be checked out.</summary>
        public string CheckOut(ref EnumErrorCodesCheckoutCheckin status)
        {
            status = EnumErrorCodesCheckoutCheckin.cstErrCheckoutCheckin_NoArchive;
            return null;
        }

        /// <summary>The archive keeps no revisions: a document cannot be checked in.</summary>
        public EnumErrorCodesCheckoutCheckin CheckIn()
        {
            return EnumErrorCodesCheckoutCheckin.cstErrCheckoutCheckin_NoArchive;
        }

        /// <summary>The archive keeps no revisions: the index data of a kept document is not updated.</summary>
        public void Update()
        {
            this.ST_DlgErg = (int)Dvbstddma_Const_Feedback.CstStdDrag_Err_SaveCancel;
        }
    }

    /// <summary>A level of the archive's filing structure, by number.</summary>
    public interface IDvArchivEbene
    {
        int Id { get; set; }
    }

    /// <summary>An area of the archive.</summary>
    public interface IDvBereich : IDvArchivEbene
    {
    }

    /// <summary>A folder of the archive.</summary>
    public interface IDvOrdner : IDvArchivEbene
    {
    }

    /// <summary>A register of a folder.</summary>
    public interface IDvRegister : IDvArchivEbene
    {
    }

    /// <summary>A compartment of a register.</summary>
    public interface IDvFach : IDvArchivEbene
    {
    }

    /// <summary>An area.</summary>
    public class DvBereichClass : IDvBereich
    {
        public int Id { get; set; }
    }

    /// <summary>A folder.</summary>
    public class DvOrdnerClass : IDvOrdner
    {
        public int Id { get; set; }
    }

    /// <summary>A register.</summary>
    public class DvRegisterClass : IDvRegister
    {
        public int Id { get; set; }
    }

    /// <summary>A compartment.</summary>
    public class DvFachClass : IDvFach
    {
        public int Id { get; set; }
    }

    /// <summary>The archive interface.</summary>
    public interface IDvDMS
    {
        int SupportThisVersionOfDDMA();

        EnumDMSType GetTypeEnum();

        string GetDDMAVersion();

        string GetUniqueDocID();

        bool IsUniqueDocIDUsed(string uniqueDocId);

        bool IsFeatureSupported(string feature);

        object GetDokument(object searchDocument, object bereich, object ordner, object register, object fach, int options);

        object SaveDokument(object document, object bereich, object ordner, object register, object fach, int dialogOptions, string fileName);
    }

    /// <summary>The archive interface of the folder archive ~/Dokumentenarchiv.</summary>
    public class DvDMSClass : IDvDMS
    {
        /// <summary>The folder of the archive.</summary>
        public static string Folder
        {
            get { return Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.Personal), "Dokumentenarchiv"); }
        }

        /// <summary>The archive supports this DDMA version.</summary>
        public int SupportThisVersionOfDDMA()
        {
            return (int)EnumSupportThisVersionOfDDMAResult.SupportThisVersionOfDDMAResult_True;
        }

        /// <summary>A personal archive.</summary>
        public EnumDMSType GetTypeEnum()
        {
            return EnumDMSType.EnumDMSType_DPPersonal;
        }

        /// <summary>The DDMA version of the archive: 5.0 (document numbers and dates, no accounting fields).</summary>
        public string GetDDMAVersion()
        {
            return "5.0";
        }

        /// <summary>A new document id.</summary>
        public string GetUniqueDocID()
        {
            return Guid.NewGuid().ToString("B").ToUpperInvariant();
        }

        /// <summary>Whether a document of the archive has the id.</summary>
        public bool IsUniqueDocIDUsed(string uniqueDocId)
        {
            return !string.IsNullOrEmpty(uniqueDocId) && File.Exists(Index(uniqueDocId));
        }

        /// <summary>The archive keeps no revisions of its documents.</summary>
        public bool IsFeatureSupported(string feature)
        {
            return false;
        }

        /// <summary>The kept document with the unique id of the search document, or null.</summary>
        public object GetDokument(object searchDocument, object bereich, object ordner, object register, object fach, int options)
        {
            string id = ((IDvDMSDokument)searchDocument).UniqueDokID;
            if (!this.IsUniqueDocIDUsed(id))
            {
                return null;
            }

            XElement index = XDocument.Load(Index(id)).Root;
            var dokument = new DvDMSDokumentClass { UniqueDokID = id };
            foreach (XElement field in index.Elements())
            {
                var property = typeof(DvDMSDokumentClass).GetProperty(field.Name.LocalName);
                if (property != null && property.PropertyType == typeof(string) && property.CanWrite)
                {
                    property.SetValue(dokument, field.Value, null);
                }
            }

            return dokument;
        }

        /// <summary>
        /// Keeps the file in the archive under the document's unique id, with its index data, and answers the document
        /// as stored; a missing file is answered as cancelled.
        /// </summary>
        public object SaveDokument(object document, object bereich, object ordner, object register, object fach, int dialogOptions, string fileName)
        {
            var dokument = (DvDMSDokumentClass)document;
            if (string.IsNullOrEmpty(fileName) || !File.Exists(fileName))
            {
                dokument.ST_DlgErg = (int)Dvbstddma_Const_Feedback.CstStdDrag_Err_SaveCancel;
                return dokument;
            }

            if (string.IsNullOrEmpty(dokument.UniqueDokID))
            {
                dokument.UniqueDokID = this.GetUniqueDocID();
            }

            Directory.CreateDirectory(Folder);
            File.Copy(fileName, Path.Combine(Folder, dokument.UniqueDokID + Path.GetExtension(fileName)), true);
            var index = new XElement("Dokument",
                new XAttribute("Datei", Path.GetFileName(fileName)),
                new XAttribute("Bereich", ((IDvArchivEbene)bereich).Id),
                new XAttribute("Ordner", ((IDvArchivEbene)ordner).Id),
                new XAttribute("Register", ((IDvArchivEbene)register).Id),
                new XAttribute("Fach", ((IDvArchivEbene)fach).Id));
            foreach (var property in typeof(DvDMSDokumentClass).GetProperties())
            {
                object value = property.PropertyType == typeof(string) || property.PropertyType == typeof(int) || property.PropertyType == typeof(DateTime) ? property.GetValue(dokument, null) : null;
                if (value != null)
                {
                    index.Add(new XElement(property.Name, value));
                }
            }

            index.Save(Index(dokument.UniqueDokID));
            dokument.ST_DlgErg = (int)Dvbstddma_Const_Feedback.CstStdDrag_Right_OK;
            return dokument;
        }

        /// <summary>The index file of a document.</summary>
        private static string Index(string uniqueDocId)
        {
            return Path.Combine(Folder, uniqueDocId + ".xml");
        }
    }
}
