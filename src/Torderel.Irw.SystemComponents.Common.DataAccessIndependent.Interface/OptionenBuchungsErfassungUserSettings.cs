/*
 * Holds two flags and a version number for this settings page, with value equality, copying and
 * XML persistence for the settings framework. Element names come from the property names because
 * no XmlElement attributes are set. The constructor only fixes the version at 1; both flags start
 * false as bool defaults. Equals and Clone each cover all three fields, so a new field must be
 * added to both along with any default.
 */
using System;
using Torderel.Framework.SettingsModel;
using System.Xml.Serialization;

namespace Torderel.Irw.SystemComponents.Common.DataAccessIndependent.Interface
{
    [Serializable()]
    [XmlSerializerAssemblyAttribute()]
    public class OptionenBuchungsErfassungUserSettings
        : ICloneable, ISettings
    {
        /// <summary>
        /// Both flags start false because the constructor does not set them.
        /// </summary>
        private bool checkEingabePersundSach;
        private bool checkKontierungSkr14;
        /// <summary>
        /// Set to 1 in the constructor; that value also remains after reading XML that has no
        /// element for it.
        /// </summary>
        private int versionBuchungsErfassungSettings;

        public OptionenBuchungsErfassungUserSettings() : base()
        {
            versionBuchungsErfassungSettings = 1;

        }

        public bool CheckEingabePersundSach
        {
            get
            {
                return checkEingabePersundSach;
            }
            set
            {
                checkEingabePersundSach = value;
            }

        }

        public bool CheckKontierungSkr14
        {
            get
            {
                return checkKontierungSkr14;
            }
            set
            {
                checkKontierungSkr14 = value;
            }

        }

        public int VersionBuchungsErfassungSettings
        {
            get
            {
                return versionBuchungsErfassungSettings;
            }
            set
            {
                versionBuchungsErfassungSettings = value;
            }

        }

        public override bool Equals(object obj)
        {
            OptionenBuchungsErfassungUserSettings settings = obj as OptionenBuchungsErfassungUserSettings;

            // Comparing as object avoids any operator overload and checks identity only; null and
            // foreign types become null from the as cast.
            if ((object)settings == (object)this)
            {
                return true;
            }

            if (settings == null)
            {
                return false;
            }

            // Requires all three fields to match, for example two new instances are equal with
            // false, false and 1.
            return checkEingabePersundSach == settings.checkEingabePersundSach &&
                checkKontierungSkr14 == settings.checkKontierungSkr14 &&
                versionBuchungsErfassungSettings == settings.versionBuchungsErfassungSettings;
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }
        public object Clone()
        {
            // The constructor's version of 1 is overwritten on the next lines by the source's
            // values.
            OptionenBuchungsErfassungUserSettings tmpclone = new OptionenBuchungsErfassungUserSettings();
            tmpclone.checkEingabePersundSach = this.checkEingabePersundSach;
            tmpclone.checkKontierungSkr14 = this.checkKontierungSkr14;
            tmpclone.versionBuchungsErfassungSettings = this.versionBuchungsErfassungSettings;
            return tmpclone;

        }

        /// <summary>
        /// Not written to XML; reads always return true, writes are ignored.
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
                // nothing to do

            }
        }

        public void PrepareSaving()
        {

        }


    }
}
