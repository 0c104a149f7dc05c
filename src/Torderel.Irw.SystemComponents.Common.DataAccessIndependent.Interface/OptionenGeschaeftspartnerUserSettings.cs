/*
 * Holds one flag and a version number with their defaults, and gives the settings framework value
 * equality, copying and XML persistence. The constructor sets the flag to true and the version to
 * 0. Those values stay in place after reading XML that lacks their elements, because XmlSerializer
 * starts from a constructed instance. Equals and Clone each cover both fields.
 */
using System;
using Torderel.Framework.SettingsModel;
using System.Xml.Serialization;

namespace Torderel.Irw.SystemComponents.Common.DataAccessIndependent.Interface
{
    [Serializable()]
    [XmlSerializerAssemblyAttribute()]
    public class OptionenGeschaeftspartnerUserSettings
        : ICloneable, ISettings
    {
        /// <summary>
        /// Defaults to true in the constructor.
        /// </summary>
        private bool geschaeftspartnerBearbeiten;
        /// <summary>
        /// Starts at 0, which is also the int default, so the line in the constructor does not
        /// change its value.
        /// </summary>
        private int versionGeschaeftspartnersettings;

        public OptionenGeschaeftspartnerUserSettings() : base()
        {
            geschaeftspartnerBearbeiten = true;
            versionGeschaeftspartnersettings = 0;
        }

        public bool GeschaeftspartnerBearbeiten
        {
            get
            {
                return geschaeftspartnerBearbeiten;
            }
            set
            {
                geschaeftspartnerBearbeiten = value;

            }

        }

        public int VersionGeschaeftspartnersettings
        {
            get
            {
                return versionGeschaeftspartnersettings;

            }
            set
            {
                versionGeschaeftspartnersettings = value;
            }

        }
        public override bool Equals(object obj)
        {
            OptionenGeschaeftspartnerUserSettings settings = obj as OptionenGeschaeftspartnerUserSettings;

            // The object casts compare references only; null or another type comes through as
            // null.
            if ((object)settings == (object)this)
            {
                return true;
            }

            if (settings == null)
            {
                return false;
            }

            // Both fields must match, so a fresh instance and its clone compare equal with true
            // and 0.
            return geschaeftspartnerBearbeiten == settings.geschaeftspartnerBearbeiten &&
                versionGeschaeftspartnersettings == settings.versionGeschaeftspartnersettings;
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }


        public object Clone()
        {
            // Defaults from the constructor are replaced on the next two lines by the source's
            // values.
            OptionenGeschaeftspartnerUserSettings tmpclone = new OptionenGeschaeftspartnerUserSettings();
            tmpclone.geschaeftspartnerBearbeiten = this.geschaeftspartnerBearbeiten;
            tmpclone.versionGeschaeftspartnersettings = this.versionGeschaeftspartnersettings;
            return tmpclone;

        }
        /// <summary>
        /// Left out of the XML; every read returns true and assigned values are dropped.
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
