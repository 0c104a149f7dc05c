/*
 * Holds two search-order choices and a format version as an ISettings object; each choice is a
 * value of the nested suchstrategie enum. The defaults are BeideZuerstDMS for one choice and
 * BeideZuerstOnline for the other, and the version starts at 0. Each property carries an explicit
 * XmlElement name, so renaming a property leaves its XML element name unchanged. Equals and Clone
 * cover all three fields, and IsDirty always reports true.
 */
using System;
using System.Xml.Serialization;
using Torderel.Framework.SettingsModel;

namespace Torderel.Irw.SystemComponents.Common.DataAccessIndependent.Interface
{
    [XmlSerializerAssembly]
    [Serializable]
    public class OptionenSucheDigitBelegeUserSettings : ICloneable, ISettings
    {
        /// <summary>
        /// The field types use the nested public enum, which callers name as
        /// OptionenSucheDigitBelegeUserSettings.suchstrategie.
        /// </summary>
        private suchstrategie auswahlQuellsystemDms ;
        private suchstrategie auswahlQuellsystemBelegeOnline;
        
        private int versionSucheDigitBelegeSettings ; //=0

        /// <summary>
        /// XmlSerializer writes enum values by member name. Renaming a member stops stored settings
        /// that use the old name from loading, while reordering changes only the numeric values,
        /// not the XML text.
        /// </summary>
        public enum suchstrategie
        {
            BeideZuerstDMS,
            BeideZuerstOnline,
            NurDms,
            NurOnline,
        }

        #region Konstruktoren

        public OptionenSucheDigitBelegeUserSettings()
        {
            //Initialisierungen
            this.auswahlQuellsystemDms = suchstrategie.BeideZuerstDMS;
            this.auswahlQuellsystemBelegeOnline = suchstrategie.BeideZuerstOnline;
            
            this.versionSucheDigitBelegeSettings = 0; 
        }

        #endregion Konstruktoren

        #region Properties

        /// <summary>
        /// The explicit element name fixes the XML tag independently of the C# property name.
        /// </summary>
        [XmlElement("AuswahlQuellsystemDms")]
        public suchstrategie AuswahlQuellsystemDms
        {
            get { return this.auswahlQuellsystemDms; }
            set { this.auswahlQuellsystemDms = value; }
        }

        [XmlElement("AuswahlQuellsystemBelegeOnline")]
        public suchstrategie AuswahlQuellsystemBelegeOnline
        {
            get { return this.auswahlQuellsystemBelegeOnline; }
            set { this.auswahlQuellsystemBelegeOnline = value; }
        }

        [XmlElement("VersionSucheDigitBelegeSettings")]
        public int VersionSucheDigitBelegeSettings
        {
            get { return this.versionSucheDigitBelegeSettings; }
            set { this.versionSucheDigitBelegeSettings = value; }
        }

        #endregion //Properties


        #region Methoden - Vergleich

        /// <summary>
        /// After the reference and type checks, all three fields must be equal; enum values compare
        /// by their underlying number.
        /// </summary>
        public override bool Equals(object obj)
        {
            OptionenSucheDigitBelegeUserSettings compareProps = obj as OptionenSucheDigitBelegeUserSettings;
            if ((object)compareProps == this)
            {
                return true;
            }

            if (compareProps == null)
            {
                return false;
            }
            return (versionSucheDigitBelegeSettings == compareProps.versionSucheDigitBelegeSettings
                    && auswahlQuellsystemBelegeOnline == compareProps.auswahlQuellsystemBelegeOnline
                    && auswahlQuellsystemDms==compareProps.auswahlQuellsystemDms       
                    );
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }

        #endregion //Methoden - Equals

        #region ICloneable member

        /// <summary>
        /// Copies the version and both choices; enum and int are value types, so the copy is
        /// independent of the source.
        /// </summary>
        public object Clone()
        {
            OptionenSucheDigitBelegeUserSettings CloneObject = new OptionenSucheDigitBelegeUserSettings()
                                                   {
                                                       versionSucheDigitBelegeSettings = this.versionSucheDigitBelegeSettings,
                                                       auswahlQuellsystemDms = this.auswahlQuellsystemDms,
                                                       auswahlQuellsystemBelegeOnline = this.auswahlQuellsystemBelegeOnline
                                                   };
            return CloneObject;
        }

        #endregion ICloneable member

        #region ISettings member

        /// <summary>
        /// Always true, with assignments ignored and the property excluded from the XML.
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
