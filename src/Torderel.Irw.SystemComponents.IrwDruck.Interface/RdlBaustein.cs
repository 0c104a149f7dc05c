using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using Torderel.Framework.Diagnostics;
using Torderel.Irw.Kernel;
using Torderel.Irw.SystemComponents.Reports.Interface;
using Torderel.Irw.SystemComponents.Reports.Kernel;

namespace Torderel.Irw.SystemComponents.IrwDruck.Interface
{
    /// <summary>
    /// Repräsentiert einen RdlBaustein mit allen Sprachen (ein Baustein kann in mehreren Sprachen vorhanden sein)
    /// Klasse insbesondere für die Schnittstelle zwischen Reportkonfiguration (Asix) und 
    /// der Reporttool-Komponente
    /// </summary>
    /// <remarks>
    /// Zur Sicherstellung der internen Daten-Konsistenz muss immer das Microsoft.Reporting.WinForms so referenziert werden,
    /// dass die gleiche Assembly-Version benutzt wird wie bei Erzeugung der Daten!
    /// In Rdl steht Beispielsweise:  Microsoft.Reporting.WinForms, Version=9.0.26572.643,...
    /// </remarks>
    public class RdlBaustein
    {

        /// <summary>
        /// Parameter
        /// </summary>
        readonly RdlBausteinServiceParam moRdlBausteinServiceParam;

        /// <summary>
        /// Zwischenergebnis-Caching: werden die Masterdaten geändert??
        /// </summary>
        bool mbModifiedCache;

        private sealed class MasterDatenBaustein : ICloneable
        {
            /// <summary>
            /// Anwendung and the categories must be non-null. NameIntern and NameOfl may be null.
            /// The description is filled in later by InitBeschreibung.
            /// </summary>
            internal MasterDatenBaustein(IReportBausteine oReportBausteinItem)
            {
                Guard.ArgumentNotNull(oReportBausteinItem, "oReportBausteinItem");
                Herkunft = oReportBausteinItem.Herkunft;
                Anwendung = (String)oReportBausteinItem.Anwendung.Clone();
                Kategorie1 = (String)oReportBausteinItem.Kategorie1.Clone();
                Kategorie2 = (String)oReportBausteinItem.Kategorie2.Clone();
                Kategorie3 = (String)oReportBausteinItem.Kategorie3.Clone();
                Versionsnummer = oReportBausteinItem.Versionsnummer;
                if (null != oReportBausteinItem.NameIntern)
                {
                    NameIntern = (String)oReportBausteinItem.NameIntern.Clone();
                }
                if (null != oReportBausteinItem.NameOfl)
                {
                    NameOfl = (String)oReportBausteinItem.NameOfl.Clone();
                }
                GuidBaustein = oReportBausteinItem.GuidBaustein;
                TypId = oReportBausteinItem.TypId;
            }

            private MasterDatenBaustein()
            {
            }

            /// <summary>
            /// Field-by-field equality that accepts null strings on either side. The description is
            /// included, but its host language is not.
            /// </summary>
            public bool Equals(MasterDatenBaustein o)
            {

                // so "abgedreht" da es hier schon Nullzeiger gab ....

                if (null == o)
                {
                    return (false);
                }
                if (Herkunft.Equals(o.Herkunft) &&
                     EqualsString(NameIntern, o.NameIntern) &&
                     EqualsString(Anwendung, o.Anwendung) &&
                     EqualsString(Kategorie1, o.Kategorie1) &&
                     EqualsString(Kategorie2, o.Kategorie2) &&
                     EqualsString(Kategorie3, o.Kategorie3) &&
                     Versionsnummer.Equals(o.Versionsnummer) &&
                     EqualsString(NameOfl, o.NameOfl) &&
                     GuidBaustein.Equals(o.GuidBaustein) &&
                     TypId.Equals(o.TypId) &&
                     EqualsString(Beschreibung, o.Beschreibung))
                {
                    return true;
                }

                return false;
            }

            private bool EqualsString(string str1, string str2)
            {
                if ((null == str1) && (null == str2))
                {
                    return (true);
                }

                if ((null == str1) || (null == str2))
                {
                    return (false);
                }

                return (str1.Equals(str2));
            }

            /// <summary>
            /// Anwendung, the categories and the description host language must be non-null
            /// here. NameIntern, NameOfl and the description may be null.
            /// </summary>
            public Object Clone()
            {
                MasterDatenBaustein oMd = new MasterDatenBaustein()
                {
                    Herkunft = Herkunft,
                    Anwendung = (String)Anwendung.Clone(),
                    Kategorie1 = (String)Kategorie1.Clone(),
                    Kategorie2 = (String)Kategorie2.Clone(),
                    Kategorie3 = (String)Kategorie3.Clone(),
                    Versionsnummer = Versionsnummer,
                    NameIntern = null == NameIntern ? null : (String)NameIntern.Clone(),
                    NameOfl = null == NameOfl ? null : (String)NameOfl.Clone(),
                    GuidBaustein = GuidBaustein,
                    TypId = TypId,
                    Beschreibung = null == Beschreibung ? null : (string)Beschreibung.Clone(),
                    BeschreibungIstInDatensatzMitSprachId = (string)BeschreibungIstInDatensatzMitSprachId.Clone()
                };
                return (oMd);
            }

            internal Char Herkunft { get; private set; }
            internal String Anwendung { get; private set; }
            internal String Kategorie1 { get; private set; }
            internal String Kategorie2 { get; private set; }
            internal String Kategorie3 { get; private set; }
            internal Int32 Versionsnummer { get; private set; }
            internal String NameIntern { get; private set; }

            internal String NameOfl
            {
                get;
                set;
            }

            internal Guid GuidBaustein { get; private set; }
            internal Int16 TypId { get; private set; }

            internal String Beschreibung
            {
                get;
                set;
            }

            internal String BeschreibungIstInDatensatzMitSprachId
            {
                get;
                set;
            }
        }

        /// <summary>
        /// Der Context in dem der Wj-Unabhängige Baustein gelesen wurde
        /// </summary>
        public IContext Context
        {
            get;
            private set;
        }

        /// <summary>
        /// Ist der Baustein WJ-unabhängig?
        /// </summary>
        public bool WJUnabhaengig
        {
            get
            {
                ThrowExceptionIfBausteinIsNotValid();
                // Any mode other than Normal counts as independent of the financial year.
                return (ContextModus != EnumContextModus.Normal);
            }
        }

        /// <summary>
        /// Herkunft eines Berichtsbausteins. 
        /// 'S'=Standard, 'B'=Berater, 'M'=Mandant, 'A'=Anwender 
        /// </summary>
        public char Herkunft
        {
            get
            {
                ThrowExceptionIfBausteinIsNotValid();
                return MasterDaten.Herkunft;
            }
        }

        /// <summary>
        /// Anwendung eines Datensatzes aus REPORT_BAUSTEINE.
        /// </summary>
        public string Anwendung
        {
            get
            {
                ThrowExceptionIfBausteinIsNotValid();
                return MasterDaten.Anwendung;
            }
        }

        /// <summary>
        /// Kategorie1 eines Berichtsbausteins.
        /// </summary>
        public string Kategorie1
        {
            get
            {
                ThrowExceptionIfBausteinIsNotValid();
                return MasterDaten.Kategorie1;
            }
        }

        /// <summary>
        /// Kategorie2 eines Berichtsbausteins.
        /// </summary>
        public string Kategorie2
        {
            get
            {
                ThrowExceptionIfBausteinIsNotValid();
                return MasterDaten.Kategorie2;
            }
        }

        /// <summary>
        /// Kategorie3 eines Berichtsbausteins.
        /// </summary>
        public string Kategorie3
        {
            get
            {
                ThrowExceptionIfBausteinIsNotValid();
                return MasterDaten.Kategorie3;
            }
        }


        /// <summary>
        /// Guid eines Berichtsbausteins.
        /// </summary>
        public Guid GuidBaustein
        {
            get
            {
                ThrowExceptionIfBausteinIsNotValid();
                return MasterDaten.GuidBaustein;
            }
        }

        /// <summary>
        /// OFL-Name (Bezeichnung) eines Berichtsbausteins.
        /// </summary>
        public string NameOfl
        {
            get
            {
                ThrowExceptionIfBausteinIsNotValid();
                return MasterDaten.NameOfl;
            }

            set
            {
                ThrowExceptionIfBausteinIsNotValid();
                // The name is cut to 255 characters, so a 300-character value stores its first
                // 255. A null value throws on Length.
                String strNewName = (value.Length > 255) ? value.Substring(0, 255) : value;
                if (!strNewName.Equals(MasterDaten.NameOfl))
                {
                    // feststellen ob Änderung in OFL-Name
                    // ist der neue Wert verschieden vom alten...
                    SetModified();
                    // The new name is pushed into every loaded record, including archived
                    // versions, so the rows written back all agree.
                    MasterDaten.NameOfl = strNewName;

                    // neuen Namen mit Sprachen synchronisieren
                    CopyMetaDatenZuReportBausteinen();
                }
            }
        }

        /// <summary>
        /// Interner Name eines Berichtsbausteins.
        /// </summary>
        public string NameIntern
        {
            get
            {
                ThrowExceptionIfBausteinIsNotValid();
                return MasterDaten.NameIntern;
            }
        }

        /// <summary>
        /// Type des Bausteins
        /// </summary>
        internal EnumBausteinTyp TypBaustein
        {
            get
            {
                ThrowExceptionIfBausteinIsNotValid();
                return (EnumBausteinTyp)MasterDaten.TypId;
            }
        }

        /// <summary>
        /// Hat der gelesene Datensatz nur aktuelle Version?ist der gelesene Datensatz der aktuelleste?
        /// </summary>
        bool IsVersionenNurAktuell
        {
            get;
            set;
        }

        internal EnumContextModus ContextModus
        {
            get;
            private set;
        }

        /// <summary>
        /// Ist der Baustein ReadOnly?
        /// </summary>
        public bool IsReadOnly
        {
            get
            {
                ThrowExceptionIfBausteinIsNotValid();
                // Read-only has three sources: a flag from the load parameters, any archived
                // version (non-zero version number) among the loaded records, or the advisor- and
                // client-independent context mode. Each one alone blocks AddNewSpracheIntern and
                // SetRdl.
                return IsReadOnlyAusDb || !IsVersionenNurAktuell || (ContextModus == EnumContextModus.BearterMandantenUnabhaengig);
            }
        }

        /// <summary>
        /// Ist der Baustein ReadOnly aus DB gelesen?
        /// </summary>
        bool IsReadOnlyAusDb
        {
            get;
            set;
        }

        /// <summary>
        /// Zeigt ob das Objekt valid ist.
        /// Invalid wird es wenn es nicht konsistert ist.
        /// </summary>
        private bool mbIsValid = true;
        public bool IsValid
        {
            get
            {
                return mbIsValid;
            }

            set
            {
                // Validity only goes one way. Setting false on a valid object invalidates it, and
                // any other assignment throws, including setting false again. After that, almost
                // every member throws RdlBausteinExceptionValidate.
                if (mbIsValid && !value)
                {
                    mbIsValid = false;
                }
                else
                {
                    throw new ArgumentException("Objekt ist ungültig. Es kann mit IsValid nicht auf gültig gesetzt werden.");
                }
            }
        }

        /// <summary>
        /// Ist der Baustein vollständig aus der DB gelesen worden?
        /// Beim Einfügen von neuen Daten ist dass immer "false"
        /// Hinweis: Wird das Property fälschlich auf TRUE gesetzt, definiert sich aber als ReadOnly ==> Programmierfehler
        /// </summary>
        public bool IsValidRdl
        {
            get
            {
                if (!IsValid)
                {
                    return false;
                }
                if (ListeSprachen.Count == 0)
                {
                    return false;
                }

                bool isValidRdl = false;
                foreach (KeyValuePair<string, IReportBausteine> kvp in ListeSprachen)
                {
                    // True only if at least one language exists and every language record has
                    // version 0 and a non-null Rdl. A single missing layout makes the whole result
                    // false.
                    if ((kvp.Value.Versionsnummer != 0) ||
                        (kvp.Value.Rdl == null))
                    {
                        isValidRdl = false;
                        break;
                    }


                    isValidRdl = true;
                }
                return (isValidRdl);
            }
        }

        /// <summary>
        /// Wurde der Baustein geändert?
        /// Kann um Datensätze in die DB zu schreiben.
        /// </summary>
        public bool IsModified
        {
            get
            {
                ThrowExceptionIfBausteinIsNotValid();
                if (mbModifiedCache)
                {
                    return (mbModifiedCache);
                }

                // The cached flag is sticky. Once it is true it stays true until SetAsSaved, even
                // if the data is later changed back. A false result is computed again on every
                // call. It compares the language count with all records read (any archived version
                // makes them differ) and the master data with the copy taken at load or save time.
                mbModifiedCache = 
                    (ListeSprachen.Count != ListeAlleGelesenen.Count) ||
                     !MasterDaten.Equals(MasterDatenOrginal);

                return (mbModifiedCache);
            }
        }
        private void SetModified()
        {
            mbModifiedCache = true;
        }
        internal void SetAsSaved()
        {
            // The current master data becomes the new baseline for IsModified. It is cloned, so
            // later edits to MasterDaten do not also change the baseline.
            mbModifiedCache = false;
            moMasterDatenOrginal = (MasterDatenBaustein)MasterDaten.Clone();
        }

        /// <summary>
        /// Gibt die Parameter für den Baustein
        /// </summary>
        public RdlBausteinServiceParam ParamBaustein
        {
            get
            {
                // The stored selection parameters are cloned on every access and then narrowed to
                // this baustein's key values, so callers cannot change the stored copy.
                RdlBausteinServiceParam param = (RdlBausteinServiceParam)moRdlBausteinServiceParam.Clone();
                param.Herkunft = new Char[] { MasterDaten.Herkunft };
                param.Anwendung = new string[] { MasterDaten.Anwendung };
                param.Kategorie1 = new string[] { MasterDaten.Kategorie1 };
                param.Kategorie2 = new string[] { MasterDaten.Kategorie2 };
                param.Kategorie3 = new string[] { MasterDaten.Kategorie3 };
                param.VersionsNr = MasterDaten.Versionsnummer;
                param.NameIntern = new string[] { MasterDaten.NameIntern };
                return param;
            }
        }

        /// <summary>
        /// Masterdaten des Bausteins
        /// </summary>
        private MasterDatenBaustein MasterDaten
        {
            get;
            set;
        }

        /// <summary>
        /// Orginal-Masterdaten
        /// </summary>
        private MasterDatenBaustein MasterDatenOrginal
        {
            get
            {
                return moMasterDatenOrginal;
            }
        }
        private MasterDatenBaustein moMasterDatenOrginal;


        /// <summary>
        /// Liste der von der DB geleseenen Baustein-Definitionstabelle.
        /// </summary>
        internal IReportBausteineList ListeAlleGelesenen
        {
            get;
            private set;
        }

        /// <summary>
        /// Referenz auf die Sprachbezogenen Superklasse in der Liste ListeAlleGelesenen
        /// </summary>
        private SortedList<string, IReportBausteine> ListeSprachen
        {
            get;
            set;
        }

        /// <summary>
        /// Constructor (von DB gelesen)
        /// </summary>
        /// <param name="oContext">Asix-Context</param>
        /// <param name="oParam">Selektierungsparametern (die an die DB mitgegeben wurden)</param>
        /// <param name="fAusDb">Wurde der Datensatz vollständig aus der DB gelesen?</param>
        /// <param name="oListeAlleGelesenen">Aus DB gelesene Liste</param>
        internal RdlBaustein(IContext oContext, RdlBausteinServiceParam oParam, bool fAusDb, IReportBausteineList oListeAlleGelesenen)
        {
            Guard.ArgumentNotNull(oContext, "oContext");
            Guard.ArgumentNotNull(oListeAlleGelesenen, "Guard.ArgumentNotNull");
            // At least one record is needed, because the master data is taken from the first
            // element of the list.
            if (oListeAlleGelesenen.Count == 0)
            {
                // wenn keine DB-Datensatze, muss zumindest der Rahmen ausgefüllt sein
                throw new ArgumentException("Liste darf nicht leer sein");
            }
            Context = oContext;
            moRdlBausteinServiceParam = (RdlBausteinServiceParam)oParam.Clone();
            IsReadOnlyAusDb = oParam.ReadOnly;
            ContextModus = oParam.ContextModus;
            ListeAlleGelesenen = oListeAlleGelesenen;

            // ListeSprachen must be built before InitBeschreibung, which works on the active
            // records, and before anything reads AutoSprachId.
            UpdateInternalData();

            // Two separate copies are made from the same record. MasterDaten can then be edited
            // while the original stays as the baseline for IsModified.
            MasterDaten = new MasterDatenBaustein(oListeAlleGelesenen[0]);
            moMasterDatenOrginal = new MasterDatenBaustein(oListeAlleGelesenen[0]);

            InitBeschreibung();

            // A baustein that was not fully read from the database starts out dirty, so it gets
            // saved.
            mbModifiedCache = false;
            if (!fAusDb)
            {
                SetModified();
            }
        }

        /// <summary>
        /// Constructor (manuell erschaffen)
        /// </summary>
        /// <param name="oContext">Asix-Context</param>
        /// <param name="oParam">Selektierungsparameter</param>
        /// <param name="oListeAlleGelesenen">Liste mit einem Datensatz:
        /// der Header der dieBaustein-Liste (die Sprache und Rdl-Layout aufnehmen soll)</param>
        /// <param name="oMasterDaten">Die Masterdaten</param>
        internal RdlBaustein(IContext oContext, RdlBausteinServiceParam oParam, IReportBausteineList oListeAlleGelesenen, IReportBausteine oMasterDaten)
        {
            Guard.ArgumentNotNull(oContext, "oContext");
            Guard.ArgumentNotNull(oListeAlleGelesenen, "oReportBaustein");
            Guard.ArgumentNotNull((oListeAlleGelesenen.Count == 1), "oListeAlleGelesenen =Liste darf nur Header-Datensatz enthalten");
            MasterDaten = new MasterDatenBaustein(oMasterDaten);
            moMasterDatenOrginal = new MasterDatenBaustein(oMasterDaten);
            Context = oContext;
            moRdlBausteinServiceParam = (RdlBausteinServiceParam)oParam.Clone();
            // A baustein created by hand is always normal-mode and writable, whatever the
            // parameters say.
            ContextModus = EnumContextModus.Normal;
            IsReadOnlyAusDb = false;
            ListeAlleGelesenen = oListeAlleGelesenen;

            UpdateInternalData();
            InitBeschreibung();

            // A new baustein is always dirty until SetAsSaved is called.
            SetModified();
        }

        /// <summary>
        /// Sucht die Hilfs - bzw. Masterinformationen (vorn in der Sprache steht immer eine Null).
        /// Legt einige Hilfsinformationen (unabhängig von der Schleifenreihenfolge!) fest.
        /// </summary>
        internal void UpdateInternalData()
        {
            // Ist eventuell der gelesene Datensatz älter als aktuell?
            IsVersionenNurAktuell = true;

            // Initialisiere für die neuen Daten...
            ListeSprachen = new SortedList<string, IReportBausteine>();

            // über alle gelesenen Daten kucken....
            foreach (IReportBausteine oItem in ListeAlleGelesenen)
            {
                // Finde Items ohne Sprache --------------------
                // > Nutze noch immer Sprache '/'
                if (oItem.Versionsnummer == 0)
                {
                    // Only version-0 records are keyed by language. Two version-0 records with the
                    // same language id make Add throw ArgumentException.
                    ListeSprachen.Add(oItem.SprachID, oItem);
                }
                else
                {
                    IsVersionenNurAktuell = false;
                }
            }
            // The list is sorted by language id, so this picks the alphabetically first language,
            // for example de-DE before en-US. It does not pick the first record read. It sets the
            // field behind AutoSprachId indirectly through the property, which checks syntax and
            // culture.
            if (ListeSprachen.Count > 0)
            {
                // ist eh nur Dekoration
                AutoSprachId = ((IReportBausteine)ListeSprachen.First().Value).SprachID;
            }
        }

        /// <summary>
        /// Synchronisiert die MetaDaten mit allen Sprachen in der Liste
        /// </summary>
        private void CopyMetaDatenZuReportBausteinen()
        {
            // This covers every record in the full list, not just the active languages.
            foreach (IReportBausteine oBausteinItem in ListeAlleGelesenen)
            {
                CopyMetaDatenZuReportBausteinen(oBausteinItem);
            }
        }

        /// <summary>
        /// Synchronisiert die MetaDaten mit allen Sprachen in der Liste
        /// </summary>
        /// <param name="oBausteinItem">Der Baustein in dern kopiert werden soll</param>
        private void CopyMetaDatenZuReportBausteinen(IReportBausteine oBausteinItem)
        {
            // copy wird fast überall eingesetzt
            oBausteinItem.Anwendung = MasterDaten.Anwendung;
            oBausteinItem.TypId = MasterDaten.TypId;
            oBausteinItem.GuidBaustein = MasterDaten.GuidBaustein;
            oBausteinItem.Herkunft = MasterDaten.Herkunft;
            oBausteinItem.Kategorie1 = MasterDaten.Kategorie1;
            oBausteinItem.Kategorie2 = MasterDaten.Kategorie2;
            oBausteinItem.Kategorie3 = MasterDaten.Kategorie3;
            oBausteinItem.NameIntern = MasterDaten.NameIntern;
            oBausteinItem.NameOfl = MasterDaten.NameOfl;
        }

        /// <summary>
        /// Liste der vorhandenen Sprachen
        /// </summary>
        /// <returns>Liste der vorhandenen Sprachen</returns>
        public IList<string> GetSprachen()
        {
            ThrowExceptionIfBausteinIsNotValid();
            return (GetReportBausteinItemAktivSprachen());
        }

        /// <summary>
        /// Prüft ob der Baustein in der Sprache vorhanden ist.
        /// </summary>
        /// <param name="strSprache">Die Sprache</param>
        /// <returns>true: der Baustein ist in dieser Sprache vorhanden</returns>
        public bool Exist(string strSprache)
        {
            ThrowExceptionIfBausteinIsNotValid();
            // The id must be non-null, because the sorted list throws ArgumentNullException on a
            // null key.
            return FindIndex(strSprache) != -1;
        }

        /// <summary>
        /// Sucht nach der richtigen Sprache
        /// </summary>
        /// <param name="oSprache">Die Sprache</param>
        /// <returns>Gefundene Sprache...</returns>
        private int FindIndex(string oSprache)
        {
            return ListeSprachen.IndexOfKey(oSprache);
        }

        /// <summary>
        /// Anzahl der vorhandenen Sprachen
        /// </summary>
        public int Count
        {
            get
            {
                ThrowExceptionIfBausteinIsNotValid();
                return ListeSprachen.Count;
            }
        }

        /// <summary>
        /// Fügt eine neue Sprache ein.
        /// Dupliziert den Rdl-Text (wenn vorhanden, eines vorhandenen Datensatzes)
        /// Verhindert das einfügen einer Sprache die schon existiert
        /// </summary>
        /// <param name="strSprachId">Sprache</param>
        /// <param name="strRdl">Rdl als String</param>
        private void AddNewSpracheIntern(string strSprachId, string strRdl)
        {
            ThrowExceptionIfBausteinIsNotValid();
            ThrowExceptionIfBausteinIsReadOnly();

            // A language may exist only once. The duplicate check runs before the syntax and
            // culture checks.
            if (Exist(strSprachId))
            {
                // assertion
                throw new ArgumentException("Sprache existiert bereits");
            }

            // Passing false lets an empty id skip the format checks. The culture lookup that
            // follows then decides whether it is rejected.
            CheckSpracheSyntax(strSprachId, false);
            ThrowExceptionIfSprachIdUnzulassig(strSprachId);

            // The new record copies the master data and the current version number. Its creation
            // and change stamps get the same current user and local time.
            IReportBausteine oItem = ListeAlleGelesenen.NewReportBausteine();
            oItem.SprachID = strSprachId;
            oItem.Herkunft = MasterDaten.Herkunft;
            oItem.Anwendung = MasterDaten.Anwendung;
            oItem.Kategorie1 = MasterDaten.Kategorie1;
            oItem.Kategorie2 = MasterDaten.Kategorie2;
            oItem.Kategorie3 = MasterDaten.Kategorie3;
            oItem.Versionsnummer = MasterDaten.Versionsnummer;
            oItem.NameIntern = MasterDaten.NameIntern;
            oItem.NameOfl = MasterDaten.NameOfl;
            oItem.GuidBaustein = MasterDaten.GuidBaustein;
            oItem.TypId = Convert.ToInt16(MasterDaten.TypId);
            oItem.AngelegtAm = DateTime.Now;
            oItem.AngelegtVon = Context.NukoUser;
            oItem.GeaendertAm = DateTime.Now;
            oItem.GeaendertVon = Context.NukoUser;
            oItem.Beschreibung = "";
            // A null layout is stored as an empty string, so a new language never has a null Rdl.
            oItem.Rdl = string.IsNullOrEmpty(strRdl) ? "" : strRdl;


            // The record is added to both lists. The full list is what gets saved, and
            // ListeSprachen is what lookups use.
            ListeAlleGelesenen.Add(oItem);
            ListeSprachen.Add(strSprachId, oItem);

            // Neue Sprache ==> Dirty
            SetModified();
        }

        /// <summary>
        /// Sezt das Rdl-Dokument in der übergebenen Sprache.
        /// </summary>
        /// <param name="strSprachId">Die Sprache</param>
        /// <param name="strRdl">Das Rdl-Dokument (als String)</param>
        public void SetRdl(string strSprachId, string strRdl)
        {
            Guard.ArgumentNotNull(strRdl, "strRdl");
            if (strRdl == null)
            {
                throw new ArgumentException("Der Patameter 'strRdl' darf nicht null sein");
            }

            ThrowExceptionIfBausteinIsNotValid();
            ThrowExceptionIfBausteinIsReadOnly();
            CheckSpracheSyntax(strSprachId, false);



            IReportBausteine oItem;
            // For an existing language, only the layout and its change stamp are updated. An
            // unknown language is created, and the description may then move to it.
            if (ListeSprachen.TryGetValue(strSprachId, out oItem))
            {
                oItem.Rdl = strRdl;
                oItem.GeaendertAm = DateTime.Now;
                oItem.GeaendertVon = Context.NukoUser;
                SetModified();
            }
            else
            {
                ThrowExceptionIfSprachIdUnzulassig(strSprachId);
                AddNewSpracheIntern(strSprachId, strRdl);
                // This is called after the add, so a description without a host can be given to
                // the new language record.
                MoveBeschreibung();
            }
        }

        /// <summary>
        /// Liest das Rdl-Dokument der Ubergebenen Sprache
        /// </summary>
        /// <param name="strSprache">Die Sprache</param>
        /// <returns>Umfang- als String</returns>
        public string GetRdl(string strSprache)
        {
            ThrowExceptionIfBausteinIsNotValid();

            IReportBausteine oItem;
            if (!ListeSprachen.TryGetValue(strSprache, out oItem))
            {
                // An unknown language throws here instead of returning null, unlike the versioned
                // overload.
                throw new RdlBausteinExceptionLanguageUnknown(strSprache);
            }

            return (oItem.Rdl);
        }


        /// <summary>
        /// Liest das Änderungsdatum
        /// </summary>
        /// <param name="strSprache">Die Sprache</param>
        /// <returns>Das Datum</returns>
        public DateTime GetGeaendertAm(string strSprache)
        {
            ThrowExceptionIfBausteinIsNotValid();

            IReportBausteine oItem;
            if (!ListeSprachen.TryGetValue(strSprache, out oItem))
            {
                throw new RdlBausteinExceptionLanguageUnknown(strSprache);
            }

            return (oItem.GeaendertAm);
        }

        /// <summary>
        /// Liest das Änderer
        /// </summary>
        /// <param name="strSprache">Die Sprache</param>
        /// <returns>Der Änderer</returns>
        public string GetGeaendertVon(string strSprache)
        {
            ThrowExceptionIfBausteinIsNotValid();

            IReportBausteine oItem;
            if (!ListeSprachen.TryGetValue(strSprache, out oItem))
            {
                throw new RdlBausteinExceptionLanguageUnknown(strSprache);
            }

            return (oItem.GeaendertVon);
        }

        /// <summary>
        /// Liest das Anlagedatum
        /// </summary>
        /// <param name="strSprache">Die Sprache</param>
        /// <returns>Das Datum</returns>
        public DateTime GetAngelegtAm(string strSprache)
        {
            ThrowExceptionIfBausteinIsNotValid();

            IReportBausteine oItem;
            if (!ListeSprachen.TryGetValue(strSprache, out oItem))
            {
                throw new RdlBausteinExceptionLanguageUnknown(strSprache);
            }

            return (oItem.AngelegtAm);
        }

        /// <summary>
        /// Liest das Anleger
        /// </summary>
        /// <param name="strSprache">Die Sprache</param>
        /// <returns>Der Anleger</returns>
        public string GetAngelegtVon(string strSprache)
        {
            ThrowExceptionIfBausteinIsNotValid();

            IReportBausteine oItem;
            if (!ListeSprachen.TryGetValue(strSprache, out oItem))
            {
                throw new RdlBausteinExceptionLanguageUnknown(strSprache);
            }

            return (oItem.AngelegtVon);
        }

        /// <summary>
        /// Liest das Rdl Dokument der übergebenen Sprache, unabhängig der Versionsnummer.
        /// </summary>
        /// <param name="strSprachId">Die Sprache</param>
        /// <param name="iVersionsnummer">Versionsnummer des Rdl-Dokumentes</param>
        /// <returns></returns>
        public string GetRdl(string strSprachId, int iVersionsnummer)
        {
            ThrowExceptionIfBausteinIsNotValid();
            // Version 0 means the active layout. An unknown language then throws. Any other
            // version number that is not found returns null instead.
            if (0 == iVersionsnummer)
            {
                return (GetRdl(strSprachId));
            }

            // hier dann durchsuchen wir die gesamte Liste
            foreach (IReportBausteine oItem in ListeAlleGelesenen)
            {
                if (iVersionsnummer == oItem.Versionsnummer)
                {
                    // SprachID is compared by ordinal equality, so the case must match exactly.
                    if (strSprachId.Equals(oItem.SprachID))
                    {
                        return (oItem.Rdl);
                    }
                }
            }

            // nix gefunden
            return (null);
        }

        /// <summary>
        /// Gibt die Liste aller Versionsnummern zurück.
        /// </summary>
        /// <returns>Die Versionsnummern</returns>
        public IList<int> GetVersionen()
        {
            ThrowExceptionIfBausteinIsNotValid();

            // The order of first appearance in the loaded list is kept, with each number listed
            // once.
            IList<int> rgVersionen = new List<int>();
            foreach (IReportBausteine oItem in ListeAlleGelesenen)
            {
                if (!rgVersionen.Contains(oItem.Versionsnummer))
                {
                    rgVersionen.Add(oItem.Versionsnummer);
                }
            }
            return (rgVersionen);
        }

        /// <summary>
        /// Löscht die Sprache.
        /// Nichts wird getan, wenn die Sprache nicht vorhanden ist.
        /// </summary>
        /// <param name="strSprache">Die Sprache</param>
        public void Delete(string strSprache)
        {
            ThrowExceptionIfBausteinIsNotValid();

            // Unknown languages are ignored. No read-only check is made here.
            int iIndex = ListeSprachen.IndexOfKey(strSprache);
            if (-1 == iIndex)
            {
                return;
            }

            IReportBausteine oItem = ListeSprachen.ElementAt(iIndex).Value;
            // The record is removed from both lists, so the count check in IsModified and the
            // saved set stay consistent.
            ListeAlleGelesenen.Remove(oItem);
            ListeSprachen.RemoveAt(iIndex);
            SetModified();

            // This runs after removal, so the description is moved away if its host language was
            // the one deleted.
            MoveBeschreibung();
        }

        /// <summary>
        /// Prüft die vorgegebene SprachId auf gültigkeit.
        /// </summary>
        internal void ThrowExceptionIfSprachIdUnzulassig(String strSprachId)
        {
            try
            {         // wenn es das Format kann, ist es in Ordnung
                // Only the success of the lookup matters. An unknown name makes GetCultureInfo
                // throw, an empty one (the invariant culture there) is refused here, and that
                // exception is logged and rethrown unchanged.
                if (strSprachId == "")
                    throw new CultureNotFoundException("strSprachId", strSprachId, "SprachId ist leer.");
                CultureInfo olol = CultureInfo.GetCultureInfo(strSprachId);
            }
            catch (Exception oEx)
            {                                   // muss es nicht sein. aber wovon sonst wohl ....
                string strError = "SprachId '" + (string.IsNullOrEmpty(strSprachId) ? "<null>" : strSprachId) + "' ist unzulässig. " + oEx.Message;
                LogErrorException(strError);
                throw;
            }
        }

        /// <summary>
        /// Prüft ob der Baustein im Modus Read-Only ist.
        /// </summary>
        private void ThrowExceptionIfBausteinIsReadOnly()
        {
            if (IsReadOnly)
            {
                string strError = "";
                if (IsReadOnlyAusDb)
                {
                    strError += "ReadOnly aus DB gelesen. ";
                }

                if (ContextModus == EnumContextModus.BearterMandantenUnabhaengig)
                {
                    strError += "Berater und Mandantenunahbängig gelsesn.";
                }

                if (!IsValidRdl)
                {
                    strError += "Nicht vollständig aus DB geslesen. ";
                }

                if (!IsVersionenNurAktuell)
                {
                    strError += "Enltere Altersversionen vorhanden.";
                }
                LogErrorException("Baustein ist ReadOnly. " + strError);
                throw new AccessViolationException("Baustein ist ReadOnly. " + strError);
            }
        }

        /// <summary>
        /// Prüft gültigkeit des Ganzen
        /// </summary>
        private void ThrowExceptionIfBausteinIsNotValid()
        {
            if (!IsValid)
            {
                LogErrorException("Baustein nicht Valid");
                throw (new RdlBausteinExceptionValidate());
            }
        }

        /// <summary>
        /// Loggt einen Fehler, daher Exceptions die Wahrscheinlichkeit haben 
        /// dass der Kunde diese Exceptions behandelt und loggt selbst auch noch
        /// </summary>
        /// <param name="strError"></param>
        private void LogErrorException(string strError)
        {
            // Logging must never hide the exception the caller is about to throw, so all logging
            // errors are swallowed.
            try
            {
                if (!string.IsNullOrEmpty(strError))
                {
                    Helper.TraceError(ReportsOpcodes.WorkflowErrors, "*** EXCEPTION **** RdlBaustein:" + strError);
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// Prüft die Syntax ob eine Sprachväriante als String zulässig ist.
        /// Ob auch dei Sprachvariante von Torderel zugelassen wird behandelt die Funktion ThrowExceptionIfSprachIdUnzulassig
        /// </summary>
        /// <param name="strSprache">Sprachvariante</param>
        /// <param name="fEmptyOk">false: Leere Strings werden nicht geprüft. Wird kein Exception geworfen.</param>
        internal void CheckSpracheSyntax(string strSprache, bool fEmptyOk)
        {
            // With fEmptyOk false, null or empty passes without checks. With true, null reaches
            // Length and throws.
            if (!fEmptyOk && string.IsNullOrEmpty(strSprache))
            {
                return;
            }

            // The expected form is two lowercase letters, a hyphen, and two uppercase letters, for
            // example de-DE. The messages for the 4th and 5th characters say "klein", but the
            // checks require uppercase.
            Guard.ArgumentMatchesCondition((5 == strSprache.Length), "SprachId (muss 5 Zeichen Lang sein)");
            Guard.ArgumentMatchesCondition(('-' == strSprache[2]), "SprachId (3.Zeichen muss '-' sein)");
            Guard.ArgumentMatchesCondition((strSprache[0] >= 'a' && strSprache[0] <= 'z'), "SprachId (1.Zeichen muss klein sein)");
            Guard.ArgumentMatchesCondition((strSprache[1] >= 'a' && strSprache[1] <= 'z'), "SprachId (2.Zeichen muss klein sein)");
            Guard.ArgumentMatchesCondition((strSprache[3] >= 'A' && strSprache[3] <= 'Z'), "SprachId (4.Zeichen muss klein sein)");
            Guard.ArgumentMatchesCondition((strSprache[4] >= 'A' && strSprache[4] <= 'Z'), "SprachId (5.Zeichen muss klein sein)");
        }

        internal string ToString()
        {
            // darf nicht invalid werden, ...aber sooo wichtig auch nicht
            String strRes = "";

            // Any failure, such as an invalid object, leaves whatever text was built so far.
            try
            {

                if (!IsValid)
                {
                    strRes = strRes + "**NICHT VALID**";
                }

                // A star marks unsaved changes. Reading IsModified can fill the cache.
                strRes = strRes + (IsModified ? "* " : "  ");

                strRes = strRes + Context.MdtId + ", ";
                strRes = strRes + Context.WjBegin + ", ";

                strRes = strRes + Convert.ToString(MasterDaten.Herkunft) + " ";

                strRes = strRes + "'" + MasterDaten.GuidBaustein + "' ";

                strRes = strRes + " " + ListeSprachen.Count + " ";

                strRes = strRes + MasterDaten.Anwendung + ", ";
                strRes = strRes + "'" + MasterDaten.NameOfl + "' ";

            }
            catch
            {
            }
            return strRes;
        }

        internal void Dump2(String strTitel)
        {
            bool fModified = IsModified;

            foreach (IReportBausteine oItem in ListeAlleGelesenen)
            {
                // This calls Exist for each record and ignores the results, so it throws if the
                // baustein is invalid.
                Exist(oItem.SprachID);
            }
        }

        public void Dump(String strTitel)
        {
            bool fModified = IsModified;

            foreach (IReportBausteine oItem in ListeAlleGelesenen)
            {
                string strSprachId = oItem.SprachID;
            }
        }

        /// <summary>
        /// equals überschreiben
        /// Hat 2 Gründe:
        /// 1. Aufsetzen des Caches
        /// 2. Veränderte Items bestrafen!!
        /// </summary>
        /// <param name="obj"></param>
        /// <returns>true oder false...</returns>
        public override bool Equals(object obj)
        {
            // An invalid baustein is never equal to anything, not even itself.
            if(!IsValid)
            {
                return false;
            }

            if (this == obj)
            {
                return true;
            }

            if (obj == null)
            {
                return false;
            }

            RdlBaustein oRdlBaustein = obj as RdlBaustein;

            if (null == oRdlBaustein)
            {
                return false;
            }

            if (!oRdlBaustein.IsValid)
            {
                return false;
            }



            // Bausteine are equal when they share the context, the master data (including the
            // description) and the active language items.
            return
            (Context.Equals(oRdlBaustein.Context)) &&
            MasterDaten.Equals(oRdlBaustein.MasterDaten) &&
            EqualsReportBausteineItemsAktiv(oRdlBaustein);
        }

        /// <summary>
        /// Diese Methode gehört NICHT mit zu den equeals-Methoden...
        /// </summary>
        /// <returns></returns>
        public override int GetHashCode()
        {
            // The hash depends on the identity of the loaded list, not on its contents, and it
            // throws when the object is invalid.
            ThrowExceptionIfBausteinIsNotValid();
            return (ListeAlleGelesenen.GetHashCode());
        }

        /// <summary>
        /// Prüft ob die Items in dieser Impl gleich sind wie die in oRdlBaustein
        /// </summary>
        /// <param name="oRdlBaustein"></param>
        /// <returns></returns>
        bool EqualsReportBausteineItemsAktiv(RdlBaustein oRdlBaustein)
        {
            // The counts are compared first. A baustein with a different number of active
            // languages is never equal.
            IList<IReportBausteine> rgItems1 = GetReportBausteinItemAktive();
            IList<IReportBausteine> rgItems2 = oRdlBaustein.GetReportBausteinItemAktive();

            if (rgItems1.Count != rgItems2.Count)
            {
                return (false);
            }

            IReportBausteine oItem;
            return (

                from  oReportBausteinItem in rgItems1
                where 0 == oReportBausteinItem.Versionsnummer 

                // Alle müssen true liefern
                select (oItem = oRdlBaustein.GetReportBausteinItemAktiv(oReportBausteinItem.SprachID)) != null?oItem.GeaendertAm.Equals(oReportBausteinItem.GeaendertAm) &&
                    oItem.AngelegtAm.Equals(oReportBausteinItem.AngelegtAm) &&
                    oItem.Rdl.Equals(oReportBausteinItem.Rdl) &&
                    oItem.GeaendertVon.Equals(oReportBausteinItem.GeaendertVon) &&
                    oItem.GeaendertVon.Equals(oReportBausteinItem.GeaendertVon):false
                    ).All(match => match);
        }

        /// <summary>
        /// Liste der Sprachen, nur die Items Wj-Unabhängig—(Version ist Null)
        /// Die Items explizit WJ-unabhängig sind.
        /// </summary>
        /// <returns></returns>
        IList<string> GetReportBausteinItemAktivSprachen()
        {
            return (from oReportBausteinItem in ListeAlleGelesenen
                    where 0 == oReportBausteinItem.Versionsnummer
                    select oReportBausteinItem.SprachID).ToList();
        }

        /// <summary>
        /// Liste der IReportBausteine, nur die Items Wj-Unabhängig—(Version ist Null)
        /// </summary>
        /// <returns></returns>
        IList<IReportBausteine> GetReportBausteinItemAktive()
        {
            return (from oReportBausteinItem in ListeAlleGelesenen
                    where 0 == oReportBausteinItem.Versionsnummer
                    select oReportBausteinItem).ToList();
        }

        /// <summary>
        /// Liefert das gesuchte Item. Nur die Items Wj-Unabhängig—(Version ist Null)
        /// </summary>
        /// <param name="strSprachId">Variante, MUSS gesetzt sein</param>
        /// <returns></returns>
        IReportBausteine GetReportBausteinItemAktiv(string strSprachId)
        {
            // Only version-0 records count as active here; archived versions with the same
            // language are never returned, so the history stays out of the description and
            // equality logic.
            return ListeAlleGelesenen.FirstOrDefault(oReportBaustein => oReportBaustein.Versionsnummer == 0 && oReportBaustein.SprachID.Equals(strSprachId));
        }

        /// <summary>
        /// Beschreibung Zugriff
        /// </summary>
        public string Beschreibung
        {
            get
            {
                ThrowExceptionIfBausteinIsNotValid();
                return MasterDaten.Beschreibung;
            }

            /// <summary>
            /// Beschreibung
            /// </summary>
            /// <param name="value">max 2000 Zeichen. Reside wird abgeschnitten</param>
            set
            {
                ThrowExceptionIfBausteinIsNotValid();
                // The limit is 1999 characters. A value of 2500 characters keeps its first 1999.
                // Null is stored as is.
                if (!string.IsNullOrEmpty(value) && value.Length > 1999)
                {
                    MasterDaten.Beschreibung = value.Substring(0, 1999);
                }
                else
                {
                    MasterDaten.Beschreibung = value;
                }


                // With no records there is nowhere to store the text, so it stays in the master
                // data only.
                if (ListeAlleGelesenen.Count <= 0)
                {
                    return;
                }

                // Welches Item nehmen wir?
                IReportBausteine oReportBausteinItem;
                // The description is stored in one language record. The record it was last written
                // to is used if that language still exists. Otherwise de-DE is preferred, and if
                // there is none, the first record in the full list is used.
                if ((string.IsNullOrEmpty(MasterDaten.BeschreibungIstInDatensatzMitSprachId)) || (FindIndex(MasterDaten.BeschreibungIstInDatensatzMitSprachId) == -1))
                {
                    oReportBausteinItem = GetReportBausteinItemAktiv("de-DE");
                    if (null == oReportBausteinItem)           // try & error
                    {
                        oReportBausteinItem = ListeAlleGelesenen[0];
                    }
                }
                else
                {
                    oReportBausteinItem = GetReportBausteinItemAktiv(MasterDaten.BeschreibungIstInDatensatzMitSprachId);
                }


                // teile dem Item was... und speichere auch wo es war
                oReportBausteinItem.Beschreibung = MasterDaten.Beschreibung;
                // The chosen language is remembered, so the next write goes to the same record and
                // MoveBeschreibung can tell when that language has been deleted.
                MasterDaten.BeschreibungIstInDatensatzMitSprachId = (string)oReportBausteinItem.SprachID.Clone();
            }
        }

        /// <summary>
        /// Beschreibung verschieben, falls nötig
        /// </summary>
        private void MoveBeschreibung()
        {
            // The description is moved only when its host language no longer exists or none was
            // ever set. Assigning through the property sends it to a surviving record.
            if ((string.IsNullOrEmpty(MasterDaten.BeschreibungIstInDatensatzMitSprachId)) || (FindIndex(MasterDaten.BeschreibungIstInDatensatzMitSprachId) == -1))
            {
                Beschreibung = MasterDaten.Beschreibung;
            }
        }

        /// <summary>
        /// Beschreibung Init
        /// </summary>
        private void InitBeschreibung()
        {
            // The first active record with a non-empty description sets both the current and the
            // original master data. Both are set together so that loading does not look like a
            // change to IsModified.
            IList<IReportBausteine> rgReportBausteineAktive;
            rgReportBausteineAktive = GetReportBausteinItemAktive();

            // nimm die erste nicht leere Beschreibung
            foreach (var oReportBausteinItem in

                rgReportBausteineAktive.Where (oReportBausteine   => (!String.IsNullOrEmpty(oReportBausteine.Beschreibung))))
            {
                MasterDatenOrginal.Beschreibung = MasterDaten.Beschreibung = (string)oReportBausteinItem.Beschreibung.Clone();
                moMasterDatenOrginal.BeschreibungIstInDatensatzMitSprachId = MasterDaten.BeschreibungIstInDatensatzMitSprachId = (string)oReportBausteinItem.SprachID.Clone();
                return;   


            }
            // gibt gar keine
            moMasterDatenOrginal.BeschreibungIstInDatensatzMitSprachId = MasterDatenOrginal.Beschreibung = MasterDaten.Beschreibung = MasterDaten.BeschreibungIstInDatensatzMitSprachId = string.Empty;

        }

        /// <summary>
        /// AutoSprachId ist die Sprache die die Dekoration der Datensatz-Masterdaten liefern soll
        /// Was zurückgegeben wird ist völlig Zufällig und hängt nur von der Lesereihenfolge (also der Hackordnung) ab.
        /// Letztendlich ist diese nur eine Dekoration und bestimmt keine funktionalität.
        /// </summary>
        string mstrAutoSprachId;
        public string AutoSprachId
        {
            get
            {
                ThrowExceptionIfBausteinIsNotValid();
                return mstrAutoSprachId;
            }

            set
            {
                ThrowExceptionIfBausteinIsNotValid();
                // An empty value passes the syntax check but then fails the culture lookup, so
                // AutoSprachId cannot be set to empty.
                CheckSpracheSyntax(value, false);
                ThrowExceptionIfSprachIdUnzulassig(value);
                mstrAutoSprachId = value;
            }
        }

        /// <summary>
        /// Ermittelt das Rdl-Text anhand der AutoSprache
        /// </summary>
        public string AutoRdl
        {
            get
            {
                ThrowExceptionIfBausteinIsNotValid();
                return (GetRdl(AutoSprachId));
            }

            set
            {
                ThrowExceptionIfBausteinIsNotValid();
                // Setting AutoRdl for a language that does not exist yet creates it, with the same
                // read-only rules as SetRdl.
                SetRdl(AutoSprachId, value);
            }
        }
        /// <summary>
        /// Prüft ob der Rdl-Text anhand der AutoSprache existiert
        /// </summary>
        public bool AutoRdlExist
        {
            get
            {
                ThrowExceptionIfBausteinIsNotValid();
                return Exist(AutoSprachId);
            }
        }

        /// <summary>
        /// Ermittelt das GeaendertAm-Attribute anhand der AutoSprache
        /// </summary>
        public DateTime AutoGeaendertAm
        {
            get
            {
                // The Auto* stamp getters throw RdlBausteinExceptionLanguageUnknown if the auto
                // language has been deleted.
                return (GetGeaendertAm(AutoSprachId));
            }
        }

        /// <summary>
        /// Ermittelt das GeaendertVon-Attribute anhand der AutoSprache
        /// </summary>
        public string AutoGeaendertVon
        {
            get
            {
                return (GetGeaendertVon(AutoSprachId));
            }
        }

        /// <summary>
        /// Ermittelt das AngelegtAm-Attribute anhand der AutoSprache
        /// </summary>
        public DateTime AutoAngelegtAm
        {
            get
            {
                return (GetAngelegtAm(AutoSprachId));
            }
        }

        /// <summary>
        /// Ermittelt das AngelegtVon-Attribute anhand der AutoSprache
        /// </summary>
        public string AutoAngelegtVon
        {
            get
            {
                return (GetAngelegtVon(AutoSprachId));
            }
        }
    }
}
