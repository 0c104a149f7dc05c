/*
 * Holds the sender options as an XML-serializable settings object. They are three radio flags for
 * where sender data comes from, a flag for whether the overarching preset applies, two suppression
 * switches, and name, address, phone and e-mail strings. Setters mark the instance dirty. Mix
 * chooses its source from the user argument's preset flag: the first argument when it is set, the
 * user's own values when it is clear. It then copies address data, applies the suppression
 * switches and settles the radio flags. NoUebergreifendeVorbelegung drops the preset in favour of
 * the Mandant choice, and the Eor subclass copies a user instance through the setters.
 */
using System;
using System.Xml.Serialization;
using Torderel.Framework.SettingsModel;
using Torderel.Framework.PlugInModel;

namespace Torderel.Irw.BusinessComponents.RWTelemodulPro.Common.Interface
{
    /// <summary>
    /// Klasse für Optionen Modul "Übermittler"
    /// </summary>
    [Serializable]
    [Service(typeof(OptionenUebermittlerUserSettings), AddOnDemand = true)]
    public class OptionenUebermittlerUserSettings : ICloneable, ISettings
    {
        private bool radioButtonMandantAusRWProgramm;
        private bool radioButtonBeraterAusRWProgramm;
        private bool radioButtonDatenEinsteuern;
        private bool checkBoxNummerUnterdruecken;
        private bool checkBoxEmailUnterdruecken;
        private string strName;
        private string strStrasse;
        private string strPostleitzahl;
        private string strOrt;
        private string strTelefonNummer;
        private string strEmailAdresse;
        private int versionUebermittlerSettings;
        private bool isDirty;
        /// <summary>
        /// Starts true, so a new instance follows the overarching preset. When such an instance is
        /// passed to Mix as the user argument, the first argument's values apply.
        /// </summary>
        private bool radioButtonUebergreifendeVorbelegungGilt = true;

        /// <summary>
        /// Konstruktor der Klasse OptionenUebermittlerUserSettings
        /// </summary>
        public OptionenUebermittlerUserSettings()
        {
            // StrName goes through its setter, so unlike the other strings it sets isDirty and a
            // new instance starts dirty. All strings start empty, not null.
            this.StrName = string.Empty;
            this.strStrasse = string.Empty;
            this.strPostleitzahl = string.Empty;
            this.strOrt = string.Empty;
            this.strTelefonNummer = string.Empty;
            this.strEmailAdresse = string.Empty;
            this.versionUebermittlerSettings = 1;
        }

        /// <summary>
        /// Ergibt die Vorgabe: "Keine e-Mail-Adresse"
        /// </summary>
        public bool CheckBoxEmailUnterdruecken
        {
            get { return this.checkBoxEmailUnterdruecken; }
            set
            {
                this.checkBoxEmailUnterdruecken = value;
                this.isDirty = true;
            }
        }

        /// <summary>
        /// Ergibt die Vorgabe: "Keine Telefonnummer"
        /// </summary>
        public bool CheckBoxNummerUnterdruecken
        {
            get { return this.checkBoxNummerUnterdruecken; }
            set
            {
                this.checkBoxNummerUnterdruecken = value;
                this.isDirty = true;
            }
        }

        /// <summary>
        /// Ergibt die Vorgabe: "Daten aus dem Fragebogen aus der Länderspezifikation und TORDEREL-Schnittstellen-IDs des Telemoduls einsteuern"
        /// </summary>
        public bool RadioButtonDatenEinsteuern
        {
            get { return this.radioButtonDatenEinsteuern; }
            set
            {
                this.radioButtonDatenEinsteuern = value;
                this.isDirty = true;
            }
        }

        /// <summary>
        /// Ergibt die Vorgabe: "Daten sind in den Angaben ÜbermittlerDaten und SteuerberatersDaten vorbelegt und überschreiben TorderelArbeitsplatzInfo sowie RechnungswesenEstTransferDaten"
        /// </summary>
        public bool RadioButtonUebergreifendeVorbelegungGilt
        {
            get { return this.radioButtonUebergreifendeVorbelegungGilt; }
            set
            {
                this.radioButtonUebergreifendeVorbelegungGilt = value;
                this.isDirty = true;
            }
        }

        /// <summary>
        /// Ergibt die Vorgabe: "Daten aus dem Rechnungswesenprogramm"
        /// </summary>
        public bool RadioButtonMandantAusRWProgramm
        {
            get { return this.radioButtonMandantAusRWProgramm; }
            set
            {
                this.radioButtonMandantAusRWProgramm = value;
                this.isDirty = true;
            }
        }

        /// <summary>
        /// Ergibt die Vorgabe: "Beraterdaten aus dem Rechnungswesenprogramm"
        /// </summary>
        public bool RadioButtonBeraterAusRWProgramm
        {
            get { return this.radioButtonBeraterAusRWProgramm; }
            set
            {
                this.radioButtonBeraterAusRWProgramm = value;
                this.isDirty = true;
            }
        }

        /// <summary>
        /// Ergibt die Vorgabe: "Name"(von Auftraggeber, z.B. Finanzamt)
        /// </summary>
        public string StrName
        {
            get { return this.strName; }
            set
            {
                this.strName = value;
                this.isDirty = true;
            }
        }

        /// <summary>
        /// Ergibt die Vorgabe: "Strasse"(des Auftraggebers, z.B. Adresse des Finanzamts)
        /// </summary>
        public string StrStrasse
        {
            get { return this.strStrasse; }
            set
            {
                this.strStrasse = value;
                this.isDirty = true;
            }
        }

        /// <summary>
        /// Ergibt die Vorgabe: "PLZ"(des Auftraggebers, z.B. Adresse des Finanzamts)
        /// </summary>
        public string StrPostleitzahl
        {
            get { return this.strPostleitzahl; }
            set
            {
                this.strPostleitzahl = value;
                this.isDirty = true;
            }
        }

        /// <summary>
        /// Ergibt die Vorgabe: "Ort"(des Auftraggebers, z.B. Adresse des Finanzamts)
        /// </summary>
        public string StrOrt
        {
            get { return this.strOrt; }
            set
            {
                this.strOrt = value;
                this.isDirty = true;
            }
        }

        /// <summary>
        /// Ergibt die Vorgabe: "Telefonnummer"
        /// </summary>
        public string StrTelefonNummer
        {
            get { return this.strTelefonNummer; }
            set
            {
                this.strTelefonNummer = value;
                this.isDirty = true;
            }
        }

        /// <summary>
        /// Ergibt die Vorgabe: "E-Mail-Adresse"
        /// </summary>
        public string StrEmailAdresse
        {
            get { return this.strEmailAdresse; }
            set
            {
                this.strEmailAdresse = value;
                this.isDirty = true;
            }
        }

        /// <summary>
        /// Hilft bei Updates auf neue Inhalte der Settings und hält kompatibilität für spätere Versionen.
        /// </summary>
        public int VersionUebermittlerSettings
        {
            get
            {
                return this.versionUebermittlerSettings;
            }

            set
            {
                this.versionUebermittlerSettings = value;
                this.isDirty = true;
            }
        }

        /// <summary>
        /// Tests für enthalten
        /// </summary>        
        /// <returns>Wenn Nutzer im gleichen Status ist -> true</returns>
        public override bool Equals(object obj)
        {
            // Compares every flag, every string and the version, leaving out only isDirty. String
            // == compares by value.
            OptionenUebermittlerUserSettings other = obj as OptionenUebermittlerUserSettings;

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
                return this.radioButtonDatenEinsteuern == other.radioButtonDatenEinsteuern &&
                       this.radioButtonUebergreifendeVorbelegungGilt == other.radioButtonUebergreifendeVorbelegungGilt &&
                       this.radioButtonMandantAusRWProgramm == other.radioButtonMandantAusRWProgramm &&
                       this.radioButtonBeraterAusRWProgramm == other.radioButtonBeraterAusRWProgramm &&
                       this.checkBoxNummerUnterdruecken == other.checkBoxNummerUnterdruecken &&
                       this.checkBoxEmailUnterdruecken == other.checkBoxEmailUnterdruecken &&
                       this.StrName == other.StrName &&
                       this.strStrasse == other.strStrasse &&
                       this.strPostleitzahl == other.strPostleitzahl &&
                       this.strOrt == other.strOrt &&
                       this.strTelefonNummer == other.strTelefonNummer &&
                       this.strEmailAdresse == other.strEmailAdresse &&
                       this.versionUebermittlerSettings == other.versionUebermittlerSettings;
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
            // Fields are copied directly except StrName, which goes through its setter, so the
            // copy starts with isDirty true. Strings are immutable, so sharing them gives a full
            // copy.
            return new OptionenUebermittlerUserSettings
            {
                radioButtonMandantAusRWProgramm = this.radioButtonMandantAusRWProgramm,
                radioButtonBeraterAusRWProgramm = this.radioButtonBeraterAusRWProgramm,
                radioButtonDatenEinsteuern = this.radioButtonDatenEinsteuern,
                radioButtonUebergreifendeVorbelegungGilt = this.radioButtonUebergreifendeVorbelegungGilt,
                checkBoxNummerUnterdruecken = this.checkBoxNummerUnterdruecken,
                checkBoxEmailUnterdruecken = this.checkBoxEmailUnterdruecken,
                StrName = this.StrName,
                versionUebermittlerSettings = this.versionUebermittlerSettings,
                strStrasse = this.strStrasse,
                strPostleitzahl = this.strPostleitzahl,
                strOrt = this.strOrt,
                strTelefonNummer = this.strTelefonNummer,
                strEmailAdresse = this.strEmailAdresse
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
        /// Acts only while the preset flag is set. It then selects the Mandant choice and clears
        /// the other two radio flags and the preset flag. Fields are written directly, so isDirty
        /// stays as it was, and a second call does nothing.
        /// </summary>
        internal void NoUebergreifendeVorbelegung()
        {
            if (this.radioButtonUebergreifendeVorbelegungGilt)
            {
                this.radioButtonMandantAusRWProgramm = true;
                this.radioButtonBeraterAusRWProgramm = false;
                this.radioButtonDatenEinsteuern = false;
                this.radioButtonUebergreifendeVorbelegungGilt = false;
            }
        }

        /// <summary>
        /// Both arguments must be non-null. Writes go through the setters, so this instance becomes
        /// dirty whenever something is copied. This instance's own preset flag is never changed
        /// here.
        /// </summary>
        internal void Mix(OptionenUebermittlerUserSettings TorderelOptionenUebermittler, OptionenUebermittlerUserSettings UserOptionenUebermittler)
        {
            if (UserOptionenUebermittler.RadioButtonUebergreifendeVorbelegungGilt)
            {
                // Address data is copied only when the source has the DatenEinsteuern choice, and
                // e-mail and phone are skipped when the source suppresses them. Without that
                // choice, this instance keeps its own address fields.
                if (TorderelOptionenUebermittler.RadioButtonDatenEinsteuern)
                {
                    if (!TorderelOptionenUebermittler.CheckBoxEmailUnterdruecken)
                    {
                        this.StrEmailAdresse = TorderelOptionenUebermittler.StrEmailAdresse;
                    }

                    if (!TorderelOptionenUebermittler.CheckBoxNummerUnterdruecken)
                    {
                        this.StrTelefonNummer = TorderelOptionenUebermittler.StrTelefonNummer;
                    }
                    this.StrName = TorderelOptionenUebermittler.StrName;
                    this.StrOrt = TorderelOptionenUebermittler.StrOrt;
                    this.StrPostleitzahl = TorderelOptionenUebermittler.StrPostleitzahl;
                    this.StrStrasse = TorderelOptionenUebermittler.StrStrasse;
                    this.RadioButtonDatenEinsteuern = true;
                }
                // Suppression in the source blanks the value and sets the switch on this instance.
                // Mix never clears a switch that this instance already has set.
                if (TorderelOptionenUebermittler.CheckBoxEmailUnterdruecken)
                {
                    this.StrEmailAdresse = string.Empty;
                    this.CheckBoxEmailUnterdruecken = true;
                }
                if (TorderelOptionenUebermittler.CheckBoxNummerUnterdruecken)
                {
                    this.StrTelefonNummer = string.Empty;
                    this.CheckBoxNummerUnterdruecken = true;
                }
                // Tests this instance's flag, which is true either because it was just copied or
                // because it was already set before Mix. If so, the other two choices are cleared;
                // otherwise they come from the source. For example, with a source without
                // DatenEinsteuern, Berater=true and Mandant=false, and this instance unset, the
                // result is Berater true and Mandant false.
                if (this.RadioButtonDatenEinsteuern)
                {
                    this.RadioButtonBeraterAusRWProgramm = false;
                    this.RadioButtonMandantAusRWProgramm = false;
                }
                else
                {
                    this.RadioButtonBeraterAusRWProgramm = TorderelOptionenUebermittler.RadioButtonBeraterAusRWProgramm;
                    this.RadioButtonMandantAusRWProgramm = TorderelOptionenUebermittler.radioButtonMandantAusRWProgramm;
                }
            }
            else
            {
                // Runs the same steps as the preset branch, with the user argument as the source
                // of address data and radio choices.
                if (UserOptionenUebermittler.RadioButtonDatenEinsteuern)
                {
                    if (!UserOptionenUebermittler.CheckBoxEmailUnterdruecken)
                    {
                        this.StrEmailAdresse = UserOptionenUebermittler.StrEmailAdresse;
                    }

                    if (!UserOptionenUebermittler.CheckBoxNummerUnterdruecken)
                    {
                        this.StrTelefonNummer = UserOptionenUebermittler.StrTelefonNummer;
                    }
                    this.StrName = UserOptionenUebermittler.StrName;
                    this.StrOrt = UserOptionenUebermittler.StrOrt;
                    this.StrPostleitzahl = UserOptionenUebermittler.StrPostleitzahl;
                    this.StrStrasse = UserOptionenUebermittler.StrStrasse;
                    this.RadioButtonDatenEinsteuern = true;
                }
                // Here suppression from either argument applies. For example, if the first
                // argument suppresses e-mail and the user does not, the e-mail is still blanked
                // and the switch is set.
                if (TorderelOptionenUebermittler.CheckBoxEmailUnterdruecken || UserOptionenUebermittler.CheckBoxEmailUnterdruecken)
                {
                    this.StrEmailAdresse = string.Empty;
                    this.CheckBoxEmailUnterdruecken = true;
                }
                if (TorderelOptionenUebermittler.CheckBoxNummerUnterdruecken || UserOptionenUebermittler.CheckBoxNummerUnterdruecken)
                {
                    this.StrTelefonNummer = string.Empty;
                    this.CheckBoxNummerUnterdruecken = true;
                }
                if (this.RadioButtonDatenEinsteuern)
                {
                    this.RadioButtonBeraterAusRWProgramm = false;
                    this.RadioButtonMandantAusRWProgramm = false;
                }
                else
                {
                    this.RadioButtonBeraterAusRWProgramm = UserOptionenUebermittler.RadioButtonBeraterAusRWProgramm;
                    this.RadioButtonMandantAusRWProgramm = UserOptionenUebermittler.radioButtonMandantAusRWProgramm;
                }
            }
        }
    }

    /// <summary>
    /// Klasse für Optionen Modul "Übermittler"
    /// </summary>
    [Serializable]
    [Service(typeof(OptionenUebermittlerEorSettings), AddOnDemand = true)]
    public class OptionenUebermittlerEorSettings : OptionenUebermittlerUserSettings
    {
        /// <summary>
        /// Konstruktor der Klasse OptionenUebermittlerEorSettings
        /// </summary>
        public OptionenUebermittlerEorSettings()
            : base()
        {
        }
        /// <summary>
        /// Konstruktor der Klasse OptionenUebermittlerEorSettings ...
        /// ... LEGT VON ANFANG AN EIGENE INSTANZ AN, NICHT NOCH EINMAL IN SPIELEPHASE
        /// </summary>
        /// <param name="inputStructure"></param>
        public OptionenUebermittlerEorSettings(OptionenUebermittlerUserSettings inputStructure): base()
        {
            // A null input leaves the base defaults, including the preset flag true. Otherwise
            // each value goes through its setter, so the copy starts dirty.
            if (inputStructure != null)
            {
                this.RadioButtonMandantAusRWProgramm = inputStructure.RadioButtonMandantAusRWProgramm;
                this.RadioButtonBeraterAusRWProgramm = inputStructure.RadioButtonBeraterAusRWProgramm;
                this.RadioButtonDatenEinsteuern = inputStructure.RadioButtonDatenEinsteuern;
                this.RadioButtonUebergreifendeVorbelegungGilt = inputStructure.RadioButtonUebergreifendeVorbelegungGilt;
                this.CheckBoxNummerUnterdruecken = inputStructure.CheckBoxNummerUnterdruecken;
                this.CheckBoxEmailUnterdruecken = inputStructure.CheckBoxEmailUnterdruecken;
                this.StrName = inputStructure.StrName;
                this.VersionUebermittlerSettings = inputStructure.VersionUebermittlerSettings;
                this.StrStrasse = inputStructure.StrStrasse;
                this.StrOrt = inputStructure.StrOrt;
                this.StrPostleitzahl = inputStructure.StrPostleitzahl;
                this.StrTelefonNummer = inputStructure.StrTelefonNummer;
                this.StrEmailAdresse = inputStructure.StrEmailAdresse;
            }
        }
    }
}
