/*
 * Holds a count for a recent-entries list, kept between 1 and 9, plus an on/off switch and a
 * format version, as an ISettings object with a field-wise Equals and a copying Clone. The count
 * is clamped both when it is written and when it is read through AnzahlLastRecentListEintraege, so
 * values that arrive through the setter, including those from XML deserialization, end up in
 * range. IsDirty always reports true and ignores writes.
 */
using System;
using System.Xml.Serialization;
using Torderel.Framework.SettingsModel;

namespace Torderel.Irw.SystemComponents.Common.DataAccessIndependent.Interface
{
    [XmlSerializerAssembly]
    [Serializable]
    public class OptionenMenuUserSettings : ICloneable, ISettings
    {
        /// <summary>
        /// Inclusive bounds for anzahlLastRecentListEintraege. They are declared decimal so they
        /// compare with the field without conversion.
        /// </summary>
        public const decimal anzahlMinLastRecentListEintraege=1;
        public const decimal anzahlMaxLastRecentListEintraege = 9;

        private decimal anzahlLastRecentListEintraege;
        private Boolean checklLastRecentListEintraege;
        private int versionMenuSettings;

        #region Konstruktoren

        /// <summary>
        /// Defaults are 4 entries, switch on and version 1.
        /// </summary>
        public OptionenMenuUserSettings()
        {
            //Initialisierungen
            this.anzahlLastRecentListEintraege = 4;
            this.checklLastRecentListEintraege = true;
            this.versionMenuSettings = 1; 
        }

        #endregion Konstruktoren

        #region Properties

        /// <summary>
        /// Clamps on both paths. The setter stores 1 for anything below 1 and 9 for anything above
        /// 9: setting 12 stores 9, and setting 0.5 stores 1. The getter applies the same bounds to
        /// the stored field. Fractions inside the range, such as 3.5, are kept as they are.
        /// </summary>
        public decimal AnzahlLastRecentListEintraege
        {
            get
            {
                if (this.anzahlLastRecentListEintraege < anzahlMinLastRecentListEintraege)
                {
                    return anzahlMinLastRecentListEintraege;
                }

                if (this.anzahlLastRecentListEintraege > anzahlMaxLastRecentListEintraege)
                {
                    return anzahlMaxLastRecentListEintraege;
                }
           
                return this.anzahlLastRecentListEintraege; 
            }

            set
            {
                if (value < anzahlMinLastRecentListEintraege)
                {
                    this.anzahlLastRecentListEintraege = anzahlMinLastRecentListEintraege;
                    return;
                }

                if (value > anzahlMaxLastRecentListEintraege)
                {
                    this.anzahlLastRecentListEintraege = anzahlMaxLastRecentListEintraege;
                    return;
                }           
           
                this.anzahlLastRecentListEintraege = value; 
            }
        }


        public Boolean ChecklLastRecentListEintraege
        {
            get { return this.checklLastRecentListEintraege; }
            set { this.checklLastRecentListEintraege = value; }
        }

        public int VersionMenuSettings
        {
            get { return this.versionMenuSettings; }
            set { this.versionMenuSettings = value; }
        }

        #endregion //Properties


        #region Methoden - Vergleich

        public override bool Equals(object obj)
        {
            OptionenMenuUserSettings compareProps = obj as OptionenMenuUserSettings;
            if ((object)compareProps == this)
            {
                return true;
            }

            if (compareProps == null)
            {
                return false;
            }
            // Compares the raw field rather than the clamped getter value, together with the
            // switch and the version.
            return (anzahlLastRecentListEintraege == compareProps.anzahlLastRecentListEintraege
                    && checklLastRecentListEintraege == compareProps.checklLastRecentListEintraege
                    && this.versionMenuSettings == compareProps.versionMenuSettings);
        }
        
        public override int GetHashCode()
        {
            return base.GetHashCode();
        }
        #endregion //Methoden - Equals

        #region ICloneable member

        /// <summary>
        /// Copies the field directly instead of going through the clamping setter; the source field
        /// already holds a value set by the constructor or the setter.
        /// </summary>
        public object Clone()
        {
            OptionenMenuUserSettings CloneObject = new OptionenMenuUserSettings()
                                                  {
                                                      anzahlLastRecentListEintraege = this.anzahlLastRecentListEintraege, 
                                                      versionMenuSettings = this.versionMenuSettings,
                                                      checklLastRecentListEintraege = this.checklLastRecentListEintraege
                                                  };

            return CloneObject;
        }

        #endregion ICloneable member

        #region ISettings member

        /// <summary>
        /// Always returns true and discards any assigned value, so every instance reports itself as
        /// changed.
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
