/*
 * Holds one flag, three decimal values and a version number, with their defaults, and gives the
 * settings framework value equality, copying and XML persistence. The constructor sets the flag to
 * true and each of the three decimals to 3. XmlSerializer reads into an instance built by that
 * constructor, so these stay the defaults for elements absent from the XML. Equals and Clone each
 * cover all five fields.
 */
using System;
using Torderel.Framework.SettingsModel;
using System.Xml.Serialization;

namespace Torderel.Irw.SystemComponents.Common.DataAccessIndependent.Interface
{
    [Serializable()]
    [XmlSerializerAssemblyAttribute()]
    public class OptionenDatenHolenUserSettings
        : ICloneable, ISettings
    {
        private bool checkAktualisierung;
        /// <summary>
        /// The three decimals have no range check; any value, including zero or negative, is stored
        /// as given.
        /// </summary>
        private decimal terminKanzlei;
        private decimal terminMandant;
        private decimal terminStandard;
        /// <summary>
        /// Version number stored with the options; the constructor sets it to 3.
        /// </summary>
        private int versionDatenHolenSettings;

        /// <summary>
        /// All three decimals start at 3.
        /// </summary>
        public OptionenDatenHolenUserSettings() : base()
        {
            checkAktualisierung = true;
            terminStandard = 3;
            terminKanzlei = 3;
            terminMandant = 3;
            versionDatenHolenSettings = 3;

        }

        public bool CheckAktualisierung
        {
            get
            {
                return checkAktualisierung;
            }
            set
            {
                checkAktualisierung = value;
            }
        }

        /// <summary>
        /// Plain pass-through; setting one of the three decimals does not affect the other two.
        /// </summary>
        public decimal TerminStandard
        {
            get
            {
                return terminStandard;
            }
            set
            {
                terminStandard = value;
            }
        }

        public decimal TerminKanzlei
        {
            get
            {
                return terminKanzlei;
            }
            set
            {
                terminKanzlei = value;
            }
        }

        public decimal TerminMandant
        {
            get
            {
                return terminMandant;
            }
            set
            {
                terminMandant = value;
            }
        }

        public int VersionDatenHolenSettings
        {
            get
            {
                return versionDatenHolenSettings;

            }
            set
            {
                versionDatenHolenSettings = value;

            }
        }

        public override bool Equals(object obj)
        {
            OptionenDatenHolenUserSettings settings = obj as OptionenDatenHolenUserSettings;

            // Reference comparison through object casts; a null or differently typed argument
            // shows up below as null.
            if ((object)settings == (object)this)
            {
                return true;
            }

            if (settings == null)
            {
                return false;
            }

            // Decimal == compares numeric value and ignores scale, so 3m and 3.00m count as equal,
            // and a clone stays equal to its source.
            return checkAktualisierung == settings.checkAktualisierung &&
                terminStandard == settings.terminStandard &&
                terminMandant == settings.terminMandant &&
                terminKanzlei == settings.terminKanzlei &&
                versionDatenHolenSettings == settings.versionDatenHolenSettings;
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }

        public object Clone()
        {
            // The constructor runs first and sets its defaults, then all five fields are replaced
            // from the source.
            OptionenDatenHolenUserSettings tmpclone = new OptionenDatenHolenUserSettings();
            tmpclone.checkAktualisierung = this.checkAktualisierung;
            tmpclone.terminStandard = this.terminStandard;
            tmpclone.terminKanzlei = this.terminKanzlei;
            tmpclone.terminMandant = this.terminMandant;
            tmpclone.versionDatenHolenSettings = this.versionDatenHolenSettings;
            return tmpclone;

        }

        /// <summary>
        /// Kept out of the XML; reads return true every time and assigned values vanish.
        /// </summary>
        [System.Xml.Serialization.XmlIgnore]
        public bool IsDirty
        {
            get
            {
                return true;
            }
            set
            {
                //nothing to do
            }
        }

        public void PrepareSaving()
        {

        }


    }
}
