/*
 * Holds one flag and a version number with their defaults, and gives the settings framework value
 * equality, copying and XML persistence. The constructor sets the flag to true and the version to
 * 2, and XmlSerializer keeps those values for elements missing from stored XML. Equals and Clone
 * both cover the two fields.
 */
using System;
using Torderel.Framework.SettingsModel;
using System.Xml.Serialization;

namespace Torderel.Irw.SystemComponents.Common.DataAccessIndependent.Interface
{
    [Serializable()]
    [XmlSerializerAssemblyAttribute()]
    public class OptionenDatenSichernUserSettings
        : ICloneable, ISettings
    {
        /// <summary>
        /// Defaults to true in the constructor.
        /// </summary>
        private bool checkKostPrueflesen;
        /// <summary>
        /// Version number that starts at 2; only the setter or XML reading changes it.
        /// </summary>
        private int versionDatenSichernSettings;

        public OptionenDatenSichernUserSettings() : base()
        {
            checkKostPrueflesen = true;
            versionDatenSichernSettings = 2;

        }

        public bool CheckKostPrueflesen
        {
            get
            {
                return checkKostPrueflesen;
            }
            set
            {
                checkKostPrueflesen = value;
            }

        }

        public int VersionDatenSichernSettings
        {
            get
            {
                return versionDatenSichernSettings;
            }
            set
            {
                versionDatenSichernSettings = value;
            }

        }
        public override bool Equals(object obj)
        {
            OptionenDatenSichernUserSettings settings = obj as OptionenDatenSichernUserSettings;

            // The object casts make this a pure reference test; a null argument or another type is
            // caught by the null check next.
            if ((object)settings == (object)this)
            {
                return true;
            }

            if (settings == null)
            {
                return false;
            }

            // Both fields must match; a clone therefore equals its source until one of the two
            // values changes.
            return checkKostPrueflesen == settings.checkKostPrueflesen &&
                versionDatenSichernSettings == settings.versionDatenSichernSettings;
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }

        public object Clone()
        {
            // The constructor's defaults are overwritten on the next two lines by the source's
            // values.
            OptionenDatenSichernUserSettings tmpclone = new OptionenDatenSichernUserSettings();
            tmpclone.checkKostPrueflesen = this.checkKostPrueflesen;
            tmpclone.versionDatenSichernSettings = this.versionDatenSichernSettings;
            return tmpclone;

        }

        /// <summary>
        /// Excluded from XML; every read is true and assignments are discarded.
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
