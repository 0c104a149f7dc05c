/*
 * Holds a flag and a version number with their defaults, and gives the settings framework value
 * equality, copying and XML persistence for them. No XmlElement attributes are used, so
 * XmlSerializer names the elements after the two public properties. The constructor only sets the
 * version to 1; the flag keeps the bool default of false. Equals and Clone each cover both fields.
 */
using System;
using Torderel.Framework.SettingsModel;
using System.Xml.Serialization;

namespace Torderel.Irw.SystemComponents.Common.DataAccessIndependent.Interface
{
    [Serializable()]
    [XmlSerializerAssemblyAttribute()]
    public class OptionenAnsichtUserSettings
        : ICloneable, ISettings
    {

        /// <summary>
        /// Starts false because the constructor leaves it at the bool default.
        /// </summary>
        private bool btnSettingResetPushed;
        private int versionAnsichtSettings;

        public OptionenAnsichtUserSettings() : base()
        {
            versionAnsichtSettings = 1;

        }

        public bool BtnSettingResetPushed
        {
            get
            {
                return btnSettingResetPushed;
            }
            set
            {
                btnSettingResetPushed = value;

            }
        }
        public int VersionAnsichtSettings
        {
            get
            {
                return versionAnsichtSettings;

            }
            set
            {
                versionAnsichtSettings = value;
            }

        }
        public override bool Equals(object obj)
        {
            OptionenAnsichtUserSettings settings = obj as OptionenAnsichtUserSettings;

            // The object casts compare references only; null or a foreign type arrives here as
            // null from the as cast and returns false below.
            if ((object)settings == (object)this)
            {
                return true;
            }

            if (settings == null)
            {
                return false;
            }

            // Compares both fields by value, so a clone equals its source until one side is
            // changed.
            return btnSettingResetPushed == settings.btnSettingResetPushed &&
                versionAnsichtSettings == settings.versionAnsichtSettings;
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }
        public object Clone()
        {
            // Built through the constructor and then given both fields, so the version set to 1
            // there is replaced by the source's value.
            OptionenAnsichtUserSettings tmpclone = new OptionenAnsichtUserSettings();
            tmpclone.btnSettingResetPushed = this.btnSettingResetPushed;
            tmpclone.versionAnsichtSettings = this.versionAnsichtSettings;
            return tmpclone;

        }

        /// <summary>
        /// Excluded from the XML; every read yields true and a written value is discarded.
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
