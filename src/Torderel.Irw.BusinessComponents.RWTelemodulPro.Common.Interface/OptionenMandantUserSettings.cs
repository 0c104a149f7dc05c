/*
 * Holds a client's settings as two checkbox flags, four name and number strings and a version, and
 * takes part in the settings framework through ISettings. Every property setter marks the object
 * dirty. The constructor and Clone write the fields directly, so a new or cloned instance starts
 * clean. Equals compares the seven values, and Mix fills the four strings of this instance from
 * either a global or a user instance, depending on the user instance's flags.
 */
using System;
using System.Xml.Serialization;
using Torderel.Framework.SettingsModel;
using Torderel.Framework.PlugInModel;

namespace Torderel.Irw.BusinessComponents.RWTelemodulPro.Common.Interface
{
    /// <summary>
    /// Klasse für die Telemodul Pro Einstellungsdaten des Mnandanten in der IRW-globalen 
    /// Settings-Verwaltung.
    /// </summary>
    [Serializable]
    [Service(typeof(OptionenMandantUserSettings), AddOnDemand = true)]
    public class OptionenMandantUserSettings : ICloneable, ISettings
    {
        #region Felder
        /// <summary>
        /// Backing fields. Only the property setters set isDirty, so the constructor and Clone,
        /// which write these fields directly, do not register a change.
        /// </summary>
        private bool checkBoxDatenEinsteuern;
        private bool checkBoxAktivierungUebergreifendeVorbelegungGilt;

        private string strMandantVorname;
        private string strMandantName;
        private string strMandantMandantennummer;
        private string strMandantBearbeiter;
        /// <summary>
        /// Starts at 1 in the constructor, and Equals and Clone treat it like any other value.
        /// </summary>
        private int versionMandantSettings;

        /// <summary>
        /// Unsaved-change marker: every setter sets it, only an assignment to IsDirty clears it,
        /// and neither the constructor nor Clone touches it.
        /// </summary>
        private bool isDirty;
        #endregion Felder

        #region Konstruktor
        /// <summary>
        /// Defaultkonstruktor der Klasse <see cref="OptionenMandantUserSettings"/>.
        /// </summary>
        public OptionenMandantUserSettings()
        {
            // The strings start empty rather than null. The setters accept null, so null can still
            // appear after an assignment.
            this.strMandantVorname = string.Empty;
            this.strMandantName = string.Empty;
            this.strMandantMandantennummer = string.Empty;
            this.strMandantBearbeiter = string.Empty;
            this.versionMandantSettings = 1;
        }
        #endregion Konstruktor

        #region Eigenschaften
        public bool CheckBoxDatenEinsteuern
        {
            get { return this.checkBoxDatenEinsteuern; }
            set
            {
                this.checkBoxDatenEinsteuern = value;
                this.isDirty = true;
            }
        }

        public bool CheckBoxAktivierungUebergreifendeVorbelegungGilt
        {
            get { return this.checkBoxAktivierungUebergreifendeVorbelegungGilt; }
            set
            {
                this.checkBoxAktivierungUebergreifendeVorbelegungGilt = value;
                this.isDirty = true;
            }
        }

        public string StrMandantVorname
        {
            get { return this.strMandantVorname; }
            set
            {
                this.strMandantVorname = value;
                this.isDirty = true;
            }
        }

        public string StrMandantName
        {
            get { return this.strMandantName; }
            set
            {
                this.strMandantName = value;
                this.isDirty = true;
            }
        }

        public string StrMandantMandantennummer
        {
            get { return this.strMandantMandantennummer; }
            set
            {
                this.strMandantMandantennummer = value;
                this.isDirty = true;
            }
        }

        public string StrMandantBearbeiter
        {
            get { return this.strMandantBearbeiter; }
            set
            {
                this.strMandantBearbeiter = value;
                this.isDirty = true;
            }
        }

        /// <summary>
        /// Versionierung der MandantSettings 
        /// </summary>
        public int VersionMandantSettings
        {
            get { return this.versionMandantSettings; }
            set
            {
                this.versionMandantSettings = value;
                this.isDirty = true;
            }
        }
        #endregion Eigenschaften

        #region Vergleich und Klonen
        /// <summary>
        /// Compares by value over the seven settings and leaves out isDirty. Because of the
        /// as-cast, a derived instance such as OptionenMandantEorSettings can equal a base instance
        /// that holds the same values.
        /// </summary>
        public override bool Equals(object obj)
        {
            OptionenMandantUserSettings other = obj as OptionenMandantUserSettings;

            // If parameter is null or it is not a OptionenMandantUserSettings return false.
            if ((Object)other == this)
            {
                return true;
            }
            if ((Object)other == null)
            {
                return false;
            }

            // Return true if the fields match:
            return (this.checkBoxDatenEinsteuern == other.checkBoxDatenEinsteuern)
                && (this.strMandantVorname == other.strMandantVorname)
                && (this.strMandantMandantennummer == other.strMandantMandantennummer)
                && (this.checkBoxAktivierungUebergreifendeVorbelegungGilt == other.checkBoxAktivierungUebergreifendeVorbelegungGilt)
                && (this.strMandantName == other.strMandantName)
                && (this.strMandantBearbeiter == other.strMandantBearbeiter)
                && (this.versionMandantSettings == other.versionMandantSettings);
        }


        public override int GetHashCode()
        {
            return base.GetHashCode();
        }

        /// <summary>
        /// The initializer assigns fields, not properties, so the clone starts with IsDirty false
        /// even if the original is dirty. The result is always of the base type, even when Clone is
        /// called on a derived instance.
        /// </summary>
        public object Clone()
        {
            OptionenMandantUserSettings clone = new OptionenMandantUserSettings()
            {
                checkBoxDatenEinsteuern = this.checkBoxDatenEinsteuern,
                strMandantVorname = this.strMandantVorname,
                strMandantMandantennummer = this.strMandantMandantennummer,
                checkBoxAktivierungUebergreifendeVorbelegungGilt = this.checkBoxAktivierungUebergreifendeVorbelegungGilt,
                strMandantName = this.strMandantName,
                strMandantBearbeiter = this.strMandantBearbeiter,
                versionMandantSettings = this.versionMandantSettings,
            };
            return clone;
        }
        #endregion Vergleich und Klonen

        #region Implementierung von ISettings

        /// <summary>
        /// Kept out of XML serialization. XmlSerializer fills the other public properties through
        /// their setters, so an instance that has just been read reports dirty until this flag is
        /// reset.
        /// </summary>
        [XmlIgnore]
        public bool IsDirty
        {
            get { return this.isDirty; }
            set { this.isDirty = value; }
        }
        /// <summary>
        /// Required by ISettings and does no work before saving.
        /// </summary>
        public void PrepareSaving()
        {
        }
        #endregion Implementierung von ISettings

        #region Mixer
        #region Mixer1

        /// <summary>
        /// Neither argument may be null, and UserOptionenMandant is read first. Only the four
        /// strings of this instance can change; its flags and version stay as they are. Example:
        /// the user instance has the cross-client preset active and the global instance has
        /// CheckBoxDatenEinsteuern true, so name, first name, number and editor come from the
        /// global instance. If the preset is active but the global CheckBoxDatenEinsteuern is
        /// false, nothing changes.
        /// </summary>
        internal void Mix(
            OptionenMandantUserSettings TorderelOptionenMandant,
            OptionenMandantUserSettings UserOptionenMandant)
        {
            if (UserOptionenMandant.CheckBoxAktivierungUebergreifendeVorbelegungGilt)
            {
                if (TorderelOptionenMandant.CheckBoxDatenEinsteuern)
                {
                    // Assigning through the setters marks this instance dirty, even when a value
                    // is identical to the current one.
                    this.StrMandantBearbeiter = TorderelOptionenMandant.StrMandantBearbeiter;
                    this.StrMandantMandantennummer = TorderelOptionenMandant.StrMandantMandantennummer;
                    this.StrMandantName = TorderelOptionenMandant.StrMandantName;
                    this.StrMandantVorname = TorderelOptionenMandant.StrMandantVorname;
                }
            }
            else
            {
                // Without the cross-client preset, the user's own CheckBoxDatenEinsteuern decides.
                // If it is false, no setter runs, so the strings and isDirty keep their current
                // values.
                if (UserOptionenMandant.CheckBoxDatenEinsteuern)
                {
                    this.StrMandantBearbeiter = UserOptionenMandant.StrMandantBearbeiter;
                    this.StrMandantMandantennummer = UserOptionenMandant.StrMandantMandantennummer;
                    this.StrMandantName = UserOptionenMandant.StrMandantName;
                    this.StrMandantVorname = UserOptionenMandant.StrMandantVorname;
                }
            }
        }
        #endregion Mixer1
        #endregion Mixer
    }
}
