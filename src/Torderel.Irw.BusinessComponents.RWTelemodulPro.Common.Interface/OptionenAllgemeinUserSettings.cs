/*
 * Holds the general switches of the transfer module as an XML-serializable settings object that
 * records changes through an isDirty flag. Each public setter stores its value and marks the
 * instance dirty. The constructor and Clone mostly write the fields directly, so defaults and
 * copies do not count as changes. Attaching an environment service picks a data-transfer mode,
 * file or database, but only while neither mode is set. Mix merges a first instance and a user
 * instance into this one, and the Eor subclass copies a user instance through the public setters.
 */
using System;
using System.Xml.Serialization;
using Torderel.Framework.SettingsModel;
using Torderel.Framework.PlugInModel;

namespace Torderel.Irw.BusinessComponents.RWTelemodulPro.Common.Interface
{
    /// <summary>
    /// Klasse für Optionen Modul "Optionen Allgemein"
    /// </summary>
    [Serializable]
    [Service(typeof(OptionenAllgemeinUserSettings), AddOnDemand = true)]
    public class OptionenAllgemeinUserSettings : ICloneable, ISettings
    {
        /// <summary>
        /// Starts true in the constructor. Mix always ends up with the first argument's value.
        /// </summary>
        private bool checkBeiJederUebermittlungNachUpdatesSuchen;
        private bool checkMeldungenAusgebenDirektUebertragung;
        private bool checkMeldungenAusgebenGespeicherteDaten;
        private bool checkDatenuebergabeDatei;
        private bool checkDatenuebergabeDatenbank;
        /// <summary>
        /// Has no property, so XmlSerializer does not write it. Only Clone copies it and Equals
        /// compares it, so it keeps its default false after an XML round trip.
        /// </summary>
        private bool checkInventarHinweisInventarVorjahr;
        private bool checkIniTrafoExecuted;
        /// <summary>
        /// Starts at 1. Equals compares it and Clone copies it, but Mix never changes it.
        /// </summary>
        private int versionAllgemeinSettings;
        /// <summary>
        /// Set by every public setter and cleared only from outside through IsDirty. The property
        /// is XmlIgnore and Equals does not compare it.
        /// </summary>
        private bool isDirty;
        /// <summary>
        /// Kept out of XML by XmlIgnore on the property. Clone and the Eor constructor pass on the
        /// same service reference.
        /// </summary>
        private Application.RWTelemodulPro.Launcher.ITmEnvironmentService tmEnvironmentService;
        /// <summary>
        /// TmEnvironmentService
        /// </summary>
        [XmlIgnore]
        public Application.RWTelemodulPro.Launcher.ITmEnvironmentService TmEnvironmentService
        {
            get { return this.tmEnvironmentService; }
            set
            {
                this.tmEnvironmentService = value;
                // Defaults the transfer mode only when a service is given and neither mode flag is
                // set, so an explicit choice is never overwritten. For example, with both flags
                // false and a non-empty data path the result is Datei=false and Datenbank=true.
                if (value != null && (!this.checkDatenuebergabeDatei && !this.checkDatenuebergabeDatenbank) )
                {
                    // Reads through the property, which already returns the service just stored in
                    // the field.
                    string irwDataPath = TmEnvironmentService.GetCurrentIrwDataPath();
                    if (!string.IsNullOrEmpty(irwDataPath))
                    {
                        // The fields are written directly, so choosing a default mode here does
                        // not set isDirty.
                        this.checkDatenuebergabeDatei = false;
                        this.checkDatenuebergabeDatenbank = true;
                    }
                    else
                    {
                        this.checkDatenuebergabeDatei = true;
                        this.checkDatenuebergabeDatenbank = false;
                    }
                }
            }            
        }

        /// <summary>
        /// Konstruktor der Klasse OptionenAllgemeinUserSettings
        /// </summary>
        public OptionenAllgemeinUserSettings()
        {
            // Fields are written directly, so a new instance starts with isDirty false. Both
            // transfer-mode flags start false and are later decided by the TmEnvironmentService
            // setter.
            this.checkMeldungenAusgebenDirektUebertragung = true;
            this.checkBeiJederUebermittlungNachUpdatesSuchen = true;
            this.checkIniTrafoExecuted = false;
            this.versionAllgemeinSettings = 1;
        }

        /// <summary>
        /// Ergibt die Vorgabe: "Bei jeder Übermittlung nach Updates Suchen"
        /// </summary>
        public bool CheckBeiJederUebermittlungNachUpdatesSuchen
        {
            get { return this.checkBeiJederUebermittlungNachUpdatesSuchen; }
            set
            {
                this.checkBeiJederUebermittlungNachUpdatesSuchen = value;
                // Every setter marks the instance dirty, even when the new value equals the old
                // one.
                this.isDirty = true;
            }
        }

        /// <summary>
        /// Es kommen Rückmeldungen, bei direkter Übermittlung aus dem Rechnungswesenprogramm
        /// </summary>
        public bool CheckMeldungenAusgebenDirektUebertragung
        {
            get { return this.checkMeldungenAusgebenDirektUebertragung; }
            set
            {
                this.checkMeldungenAusgebenDirektUebertragung = value;
                this.isDirty = true;
            }
        }

        /// <summary>
        /// Es kommen Rückmeldungen, bei der Übermittlung aus "gespeicherten Daten"
        /// </summary>
        public bool CheckMeldungenAusgebenGespeicherteDaten
        {
            get { return this.checkMeldungenAusgebenGespeicherteDaten; }
            set
            {
                this.checkMeldungenAusgebenGespeicherteDaten = value;
                this.isDirty = true;
            }
        }

        /// <summary>
        /// Daten müssen vor der Übermittlung in eine Datei mit dem Dateiformat ".xml" gespeichert werden
        /// </summary>
        public bool CheckDatenuebergabeDatei
        {
            get
            {
                return this.checkDatenuebergabeDatei;
            }

            set
            {
                this.checkDatenuebergabeDatei = value;
                this.isDirty = true;
            }
        }

        /// <summary>
        /// Die Übermittlungsdaten werden direkt in die Datenbank des Telemoduls geschrieben.
        /// </summary>
        public bool CheckDatenuebergabeDatenbank
        {
            get
            {
                return this.checkDatenuebergabeDatenbank;
            }

            set
            {
                this.checkDatenuebergabeDatenbank = value;
                this.isDirty = true;
            }
        }

        

        /// <summary>
        /// Gibt an, ob die Ini-Trafo bereits ausgeführt wurde.
        /// </summary>
        public bool CheckIniTrafoExecuted
        {
            get
            {
                return this.checkIniTrafoExecuted;
            }

            set
            {
                this.checkIniTrafoExecuted = value;
                this.isDirty = true;
            }
        }

        

        /// <summary>
        /// Hilft bei Updates auf neue Inhalte der Settings und hält kompatibilität für spätere Versionen.
        /// </summary>
        public int VersionAllgemeinSettings
        {
            get
            {
                return this.versionAllgemeinSettings;
            }

            set
            {
                this.versionAllgemeinSettings = value;
                this.isDirty = true;
            }
        }

        /// <summary>
        /// Tests für enthalten
        /// </summary>        
        /// <returns>Wenn Nutzer im gleichen Status ist -> true</returns>
        public override bool Equals(object obj)
        {
            // Compares the six stored flags and the version. checkIniTrafoExecuted, isDirty and
            // the environment service are not compared, so instances that differ only there count
            // as equal.
            OptionenAllgemeinUserSettings other = obj as OptionenAllgemeinUserSettings;

            // The == operator here is reference equality, so the same instance returns true before
            // any field is compared.
            if (other == this)
            {
                return true;
            }

            if (other == null)
            {
                return false;
            }
            else
            {
                return this.checkBeiJederUebermittlungNachUpdatesSuchen == other.checkBeiJederUebermittlungNachUpdatesSuchen &&
                       this.checkMeldungenAusgebenGespeicherteDaten == other.checkMeldungenAusgebenGespeicherteDaten &&
                       this.checkDatenuebergabeDatenbank == other.checkDatenuebergabeDatenbank &&
                       this.checkInventarHinweisInventarVorjahr == other.checkInventarHinweisInventarVorjahr &&
                       this.checkMeldungenAusgebenDirektUebertragung == other.checkMeldungenAusgebenDirektUebertragung &&
                       this.checkDatenuebergabeDatei == other.checkDatenuebergabeDatei &&
                       this.versionAllgemeinSettings == other.versionAllgemeinSettings;
            }
        }

        /// <summary>
        /// Methode muss rein, wenn Equals()-Methode auch rein ist
        /// </summary>
        /// <returns>Hash</returns>
        public override int GetHashCode()
        {
            return base.GetHashCode();
        }

        /// <summary>
        /// Erstellt eine tiefe Kopie des Objektes
        /// </summary>
        /// <returns>tiefe Kopie des Objektes</returns>
        public object Clone()
        {
            // The object initializer runs after the constructor and overwrites its defaults.
            // Fields are set directly, but CheckIniTrafoExecuted goes through its setter, so the
            // copy starts with isDirty true. The service is assigned to the field, which skips the
            // mode defaulting.
            return new OptionenAllgemeinUserSettings
            {
                checkBeiJederUebermittlungNachUpdatesSuchen = this.checkBeiJederUebermittlungNachUpdatesSuchen,
                checkMeldungenAusgebenGespeicherteDaten = this.checkMeldungenAusgebenGespeicherteDaten,
                checkDatenuebergabeDatenbank = this.checkDatenuebergabeDatenbank,
                checkInventarHinweisInventarVorjahr = this.checkInventarHinweisInventarVorjahr,
                checkMeldungenAusgebenDirektUebertragung = this.checkMeldungenAusgebenDirektUebertragung,
                checkDatenuebergabeDatei = this.checkDatenuebergabeDatei,
                versionAllgemeinSettings = this.versionAllgemeinSettings,
                CheckIniTrafoExecuted = this.CheckIniTrafoExecuted,
                tmEnvironmentService = this.tmEnvironmentService,
            };
        }

        #region ISettings Members

        /// <summary>
        /// Gibt an, ob diese Instanz geändert worden ist
        /// </summary>
        [XmlIgnore]
        public bool IsDirty
        {
            get
            {
                return this.isDirty;
            }
            set
            {
                // Nothing in this class resets the flag, so callers must clear it themselves after
                // saving.
                this.isDirty = value;
            }
        }

        /// <summary>
        /// Macht nichts, ist hier nicht notig
        /// </summary>
        public void PrepareSaving()
        {
        }

        #endregion ISettings Members

        /// <summary>
        /// Both arguments must be non-null. Values are written through the setters, so this
        /// instance becomes dirty. The version, the Ini-Trafo flag and the environment service are
        /// left unchanged.
        /// </summary>
        internal void Mix(OptionenAllgemeinUserSettings TorderelOptionenAllgemein, OptionenAllgemeinUserSettings UserOptionenAllgemein)
        {
            // Both branches yield the first argument's value: false is copied as false, and true
            // || anything is true. For example, first=true and user=false gives true.
            if (!TorderelOptionenAllgemein.CheckBeiJederUebermittlungNachUpdatesSuchen)
            {
                CheckBeiJederUebermittlungNachUpdatesSuchen = TorderelOptionenAllgemein.CheckBeiJederUebermittlungNachUpdatesSuchen;
            }
            else
            {
                CheckBeiJederUebermittlungNachUpdatesSuchen = TorderelOptionenAllgemein.CheckBeiJederUebermittlungNachUpdatesSuchen ||
                                                              UserOptionenAllgemein.CheckBeiJederUebermittlungNachUpdatesSuchen;
            }
            //bei übergreifender Vorbelegung sind Werte überschrieben - IMMER übernehmen, da Schalter-If-Block vorher schon zweigeteilt
            //(entweder kommen die Werte aus UserSettings oder aus EorSettings
            if (!TorderelOptionenAllgemein.CheckDatenuebergabeDatei)
            {
                // Either branch copies the first argument's file flag, and the database flag below
                // works the same way, so the user's transfer mode never wins here.
                CheckDatenuebergabeDatei = TorderelOptionenAllgemein.CheckDatenuebergabeDatei;
            }
            else
            {
                CheckDatenuebergabeDatei = TorderelOptionenAllgemein.CheckDatenuebergabeDatei;
            }

            if (!TorderelOptionenAllgemein.CheckDatenuebergabeDatenbank)
            {
                CheckDatenuebergabeDatenbank = TorderelOptionenAllgemein.CheckDatenuebergabeDatenbank;
            }
            else
            {
                CheckDatenuebergabeDatenbank = TorderelOptionenAllgemein.CheckDatenuebergabeDatenbank;
            }

            // The two message switches are OR-merged, so either side can turn them on but neither
            // can turn them off. For example, user=false and first=true gives true.
            CheckMeldungenAusgebenDirektUebertragung = UserOptionenAllgemein.CheckMeldungenAusgebenDirektUebertragung ||
                                                       TorderelOptionenAllgemein.CheckMeldungenAusgebenDirektUebertragung;
            CheckMeldungenAusgebenGespeicherteDaten = UserOptionenAllgemein.CheckMeldungenAusgebenGespeicherteDaten ||
                                                      TorderelOptionenAllgemein.CheckMeldungenAusgebenGespeicherteDaten;

        }
    }

    /// <summary>
    /// Klasse für Optionen Modul "Optionen Allgemein"
    /// </summary>
    [Serializable]
    [Service(typeof(OptionenAllgemeinEorSettings), AddOnDemand = true)]
    public class OptionenAllgemeinEorSettings : OptionenAllgemeinUserSettings
    {
        /// <summary>
        /// Konstruktor der Klasse OptionenAllgemeinEorSettings
        /// </summary>
        public OptionenAllgemeinEorSettings() : base()
        {
        }
        /// <summary>
        /// Konstruktor der Klasse OptionenAllgemeinEorSettings ...
        /// ... LEGT VON ANFANG AN EIGENE INSTANZ AN, NICHT NOCH EINMAL IN SPIELEPHASE
        /// </summary>
        /// <param name="inputStructure"></param>
        public OptionenAllgemeinEorSettings(OptionenAllgemeinUserSettings inputStructure)
            : base()
        {
            // A null input leaves the base-constructor defaults. Otherwise each value goes through
            // its setter, so the new instance starts dirty.
            if (inputStructure != null)
            {
                this.CheckBeiJederUebermittlungNachUpdatesSuchen = inputStructure.CheckBeiJederUebermittlungNachUpdatesSuchen;
                this.CheckMeldungenAusgebenGespeicherteDaten = inputStructure.CheckMeldungenAusgebenGespeicherteDaten;
                this.CheckDatenuebergabeDatenbank = inputStructure.CheckDatenuebergabeDatenbank;
                this.CheckMeldungenAusgebenDirektUebertragung = inputStructure.CheckMeldungenAusgebenDirektUebertragung;
                this.CheckDatenuebergabeDatei = inputStructure.CheckDatenuebergabeDatei;
                this.CheckIniTrafoExecuted = inputStructure.CheckIniTrafoExecuted;
                this.VersionAllgemeinSettings = inputStructure.VersionAllgemeinSettings;
                // The service is assigned last, after both transfer flags, so its setter sees the
                // copied flags and fills in a mode only when both are false.
                this.TmEnvironmentService = inputStructure.TmEnvironmentService;
            }
        }
    }
}
