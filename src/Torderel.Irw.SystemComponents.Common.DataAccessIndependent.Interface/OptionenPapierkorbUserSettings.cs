/*
 * Holds one on/off switch, a short selection value and a format version, as an ISettings object
 * that XmlSerializer reads and writes through its public properties. Equals compares all three
 * fields after the reference and type checks, and Clone copies all three into a fresh instance.
 * IsDirty always reports true.
 */
using System;
using System.Xml.Serialization;
using Torderel.Framework.SettingsModel;

namespace Torderel.Irw.SystemComponents.Common.DataAccessIndependent.Interface
{
    [XmlSerializerAssembly]
    [Serializable]
    public class OptionenPapierkorbUserSettings : ICloneable, ISettings
    {
        private Boolean checkPapierkorb;
        private short auswahlPapierkorbRadioButton;
        private int versionPapierkorbSettings;

        #region Konstruktoren

        /// <summary>
        /// Defaults are switch on, selection 1 and version 1; Clone overwrites all three after this
        /// runs.
        /// </summary>
        public OptionenPapierkorbUserSettings()
        {
            //Initialisierungen
            this.checkPapierkorb = true;
            this.auswahlPapierkorbRadioButton = 1;
            this.versionPapierkorbSettings = 1; 
        }

        #endregion Konstruktoren

        #region Properties

        public Boolean CheckPapierkorb
        {
            get { return this.checkPapierkorb; }
            set { this.checkPapierkorb = value; }
        }

        public int VersionPapierkorbSettings
        {
            get { return this.versionPapierkorbSettings; }
            set { this.versionPapierkorbSettings = value; }
        }

        /// <summary>
        /// Stored as a short and passed through without any check, so any short value is accepted.
        /// </summary>
        public short AuswahlPapierkorbRadioButton
        {
            get { return this.auswahlPapierkorbRadioButton; }
            set { this.auswahlPapierkorbRadioButton = value; }
        }

        #endregion //Properties


        #region Methoden - Vergleich

        /// <summary>
        /// The same reference gives true, and null or another type gives false. Otherwise the
        /// switch, the selection and the version must all match.
        /// </summary>
        public override bool Equals(object obj)
        {
            OptionenPapierkorbUserSettings compareProps = obj as OptionenPapierkorbUserSettings;
            if ((object)compareProps == this)
            {
                return true;
            }

            if (compareProps == null)
            {
                return false;
            }
            return (checkPapierkorb == compareProps.checkPapierkorb
                    && auswahlPapierkorbRadioButton == compareProps.auswahlPapierkorbRadioButton
                    && this.versionPapierkorbSettings == compareProps.versionPapierkorbSettings);
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }

        #endregion //Methoden - Equals

        #region ICloneable member

        public object Clone()
        {
            OptionenPapierkorbUserSettings CloneObject = new OptionenPapierkorbUserSettings()
                                                   {
                                                       versionPapierkorbSettings = this.versionPapierkorbSettings,
                                                       checkPapierkorb = this.checkPapierkorb,
                                                       auswahlPapierkorbRadioButton
                                                           = this.auswahlPapierkorbRadioButton
                                                   };
            return CloneObject;
        }

        #endregion ICloneable member

        #region ISettings member

        /// <summary>
        /// The getter is fixed at true and the setter drops the value; XmlIgnore keeps the property
        /// out of the serialized XML.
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
