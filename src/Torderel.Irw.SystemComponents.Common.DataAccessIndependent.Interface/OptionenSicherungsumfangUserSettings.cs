/*
 * Holds two on/off switches, both true by default, and a format version that starts at 0, as an
 * ISettings object. Equals requires both switches and the version to match, and Clone copies all
 * three into a new instance. IsDirty always reports true, and PrepareSaving has an empty body.
 */
using System;
using System.Xml.Serialization;
using Torderel.Framework.SettingsModel;

namespace Torderel.Irw.SystemComponents.Common.DataAccessIndependent.Interface
{
    [XmlSerializerAssembly]
    [Serializable]
    public class OptionenSicherungsumfangUserSettings : ICloneable, ISettings
    {
        private Boolean bAlleKanzleidaten;
        private Boolean bZugehoerigeStandarddaten;
        private int versionSicherungsumfangSettings; //=0

        #region Konstruktoren

        /// <summary>
        /// The switches start true, so deserialized XML that lacks those elements yields true
        /// rather than false.
        /// </summary>
        public OptionenSicherungsumfangUserSettings()
        {
            //Initialisierungen
            this.bAlleKanzleidaten = true;
            this.bZugehoerigeStandarddaten = true;
            this.versionSicherungsumfangSettings = 0; 
        }

        #endregion Konstruktoren

        #region Properties

        /// <summary>
        /// XmlSerializer uses property names as element names by default. Renaming one of these
        /// properties therefore changes the stored XML.
        /// </summary>
        public Boolean BAlleKanzleidaten
        {
            get { return this.bAlleKanzleidaten; }
            set { this.bAlleKanzleidaten = value; }
        }

        public Boolean BZugehoerigeStandarddaten
        {
            get { return this.bZugehoerigeStandarddaten; }
            set { this.bZugehoerigeStandarddaten = value; }
        }

        public int VersionSicherungsumfangSettings
        {
            get { return this.versionSicherungsumfangSettings; }
            set { this.versionSicherungsumfangSettings = value; }
        }

        #endregion //Properties


        #region Methoden - Vergleich

        /// <summary>
        /// Reference check first, then false for null or another type, then a field-by-field
        /// comparison of the three values.
        /// </summary>
        public override bool Equals(object obj)
        {
            OptionenSicherungsumfangUserSettings compareProps = obj as OptionenSicherungsumfangUserSettings;
            if ((object)compareProps == this)
            {
                return true;
            }

            if (compareProps == null)
            {
                return false;
            }
            return (bAlleKanzleidaten == compareProps.bAlleKanzleidaten
                    && bZugehoerigeStandarddaten == compareProps.bZugehoerigeStandarddaten
                    && this.versionSicherungsumfangSettings == compareProps.versionSicherungsumfangSettings);
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }

        #endregion //Methoden - Equals

        #region ICloneable member

        /// <summary>
        /// The initializer overwrites the constructor defaults, so the copy matches the source in
        /// every compared field.
        /// </summary>
        public object Clone()
        {
            OptionenSicherungsumfangUserSettings CloneObject = new OptionenSicherungsumfangUserSettings()
                                                   {
                                                       bAlleKanzleidaten = this.bAlleKanzleidaten,
                                                       bZugehoerigeStandarddaten = this.bZugehoerigeStandarddaten, 
                                                       versionSicherungsumfangSettings
                                                           = this.versionSicherungsumfangSettings
                                                   };

            return CloneObject;
        }

        #endregion ICloneable member

        #region ISettings member

        /// <summary>
        /// Fixed at true; the setter accepts the value and drops it.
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
