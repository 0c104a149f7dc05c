/*
 * Holds a single on/off switch and a format version as an ISettings object, defaulting to switch
 * on and version 1. Equals compares both fields, Clone copies both, and IsDirty always reports
 * true while ignoring writes.
 */
using System;
using System.Xml.Serialization;
using Torderel.Framework.SettingsModel;

namespace Torderel.Irw.SystemComponents.Common.DataAccessIndependent.Interface
{
    [XmlSerializerAssembly]
    [Serializable]
    public class OptionenSecurityUserSettings : ICloneable, ISettings
    {
        private Boolean checkUserPassword;
        private int versionSecuritySettings;

        #region Konstruktoren

        /// <summary>
        /// Clone runs this constructor and then overwrites both fields. The defaults therefore
        /// matter only for fresh instances and for elements missing from deserialized XML.
        /// </summary>
        public OptionenSecurityUserSettings()
        {
            //Initialisierungen
            this.checkUserPassword = true;
            this.versionSecuritySettings = 1; 
        }

        #endregion Konstruktoren

        #region Properties

        public Boolean CheckUserPassword
        {
            get { return this.checkUserPassword; }
            set { this.checkUserPassword = value; }
        }

        /// <summary>
        /// Part of Equals, so two objects with the same switch but different versions are unequal.
        /// </summary>
        public int VersionSecuritySettings
        {
            get { return this.versionSecuritySettings; }
            set { this.versionSecuritySettings = value; }
        }

        #endregion //Properties


        #region Methoden - Vergleich

        public override bool Equals(object obj)
        {
            OptionenSecurityUserSettings compareProps = obj as OptionenSecurityUserSettings;
            if ((object)compareProps == this)
            {
                return true;
            }

            if (compareProps == null)
            {
                return false;
            }
            return (checkUserPassword == compareProps.checkUserPassword
                    && this.versionSecuritySettings == compareProps.versionSecuritySettings);
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }

        #endregion //Methoden - Equals

        #region ICloneable member

        /// <summary>
        /// Both fields are value types, so the copy shares nothing with the source.
        /// </summary>
        public object Clone()
        {
            OptionenSecurityUserSettings CloneObject = new OptionenSecurityUserSettings()
                                                   {
                                                       versionSecuritySettings = this.versionSecuritySettings,
                                                       checkUserPassword = this.checkUserPassword
                                                   };
            return CloneObject;
        }

        #endregion ICloneable member

        #region ISettings member

        /// <summary>
        /// Returns true for every instance, discards assignments and is excluded from the XML.
        /// </summary>
        [XmlIgnore]
        public bool IsDirty
        {
            get { return true; }
            set { }
        }

        public void PrepareSaving()
        {
        }

        #endregion //ISettings member
    }       
}
