/*
 * Holds one integer option and a version number with their defaults, and gives the settings
 * framework value equality, copying and XML persistence. The constructor sets the option to 1 and
 * the version to 0, and XmlSerializer keeps those for elements absent from stored XML. Equals and
 * Clone each cover both fields.
 */
using System;
using Torderel.Framework.SettingsModel;
using System.Xml.Serialization;

namespace Torderel.Irw.SystemComponents.Common.DataAccessIndependent.Interface
{
    [Serializable()]
    [XmlSerializerAssemblyAttribute()]
    public class OptionenParallelArbeitenUserSettings
        : ICloneable, ISettings
    {
        /// <summary>
        /// Plain int that starts at 1; no code here limits which values it may take.
        /// </summary>
        private int actualityOnOpen;
        /// <summary>
        /// Starts at 0 and changes only through its setter or XML reading.
        /// </summary>
        private int versionParallelArbeitenSettings;

        public OptionenParallelArbeitenUserSettings() : base()
        {
            actualityOnOpen = 1;
            versionParallelArbeitenSettings = 0;
        }

        public int ActualityOnOpen
        {
            get
            {
                return actualityOnOpen;
            }
            set
            {
                actualityOnOpen = value;

            }
        }
        public int VersionParallelArbeitenSettings
        {
            get
            {
                return versionParallelArbeitenSettings;

            }
            set
            {
                versionParallelArbeitenSettings = value;
            }
        }

        public override bool Equals(object obj)
        {
            OptionenParallelArbeitenUserSettings settings = obj as OptionenParallelArbeitenUserSettings;

            // Casting to object makes this an identity check; a null or differently typed argument
            // is null by now.
            if ((object)settings == (object)this)
            {
                return true;
            }

            if (settings == null)
            {
                return false;
            }

            // Both ints must match; setting ActualityOnOpen to 2 on a clone makes it unequal to
            // its source.
            return actualityOnOpen == settings.actualityOnOpen &&
                versionParallelArbeitenSettings == settings.versionParallelArbeitenSettings;
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }

        public object Clone()
        {
            // The constructor's defaults are overwritten by the source's two values on the next
            // lines.
            OptionenParallelArbeitenUserSettings tmpclone = new OptionenParallelArbeitenUserSettings();
            tmpclone.actualityOnOpen = this.actualityOnOpen;
            tmpclone.versionParallelArbeitenSettings = this.versionParallelArbeitenSettings;
            return tmpclone;

        }
        /// <summary>
        /// Not serialized; reads always return true and writes have no effect.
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
