/*
 * Holds three integer options for this settings page with their defaults, and lets the settings
 * framework copy, compare and persist them through XmlSerializer. The constructor sets the
 * defaults. Those defaults also stay in place for any element missing from the XML, because the
 * serializer builds the object with the parameterless constructor before it assigns the elements
 * it finds. Equals and Clone each cover exactly the three fields, so a new field has to be added
 * to the constructor, Equals and Clone together.
 */
using System;
using Torderel.Framework.SettingsModel;
using System.Xml.Serialization;

namespace Torderel.Irw.SystemComponents.Common.DataAccessIndependent.Interface
{
    [Serializable()]
    [XmlSerializerAssemblyAttribute()]
    public class OptionenAnlagBuchfuehrungUserSettings
        : ICloneable, ISettings
    {
        /// <summary>
        /// Both options are plain ints with no range check, so any value a caller or the XML
        /// supplies is kept unchanged.
        /// </summary>
        private int checkAuswOpenAsGrid;
        private int checkAutoAufberAusw;
        /// <summary>
        /// Version number kept next to the options; nothing in this class changes it after the
        /// constructor, and it takes part in Equals and Clone like any option.
        /// </summary>
        private int versionAnlagBuchfuehrungSettings;

        public OptionenAnlagBuchfuehrungUserSettings() : base()
        {
            checkAuswOpenAsGrid = 1;
            checkAutoAufberAusw = 0;
            versionAnlagBuchfuehrungSettings = 0;
        }
        /// <summary>
        /// The element names given here match the property names, so the XML written for this class
        /// keeps the same names even if a property is renamed.
        /// </summary>
        [System.Xml.Serialization.XmlElement("CheckAuswOpenAsGrid")]
        public int CheckAuswOpenAsGrid
        {
            get
            {
                return checkAuswOpenAsGrid;
            }
            set
            {
                checkAuswOpenAsGrid = value;

            }
        }
        [System.Xml.Serialization.XmlElement("CheckAutoAufberAusw")]
        public int CheckAutoAufberAusw
        {
            get
            {
                return checkAutoAufberAusw;

            }
            set
            {
                checkAutoAufberAusw = value;
            }

        }
        [System.Xml.Serialization.XmlElement("VersionAnlagBuchfuehrungSettings")]
        public int VersionAnlagBuchfuehrungSettings
        {
            get
            {
                return versionAnlagBuchfuehrungSettings;

            }
            set
            {
                versionAnlagBuchfuehrungSettings = value;
            }

        }

        public override bool Equals(object obj)
        {
            OptionenAnlagBuchfuehrungUserSettings settings = obj as OptionenAnlagBuchfuehrungUserSettings;

            // Casting both sides to object forces a reference comparison; a null argument or one
            // of another type has already become null through the as cast and falls through to the
            // false branch.
            if ((object)settings == (object)this)
            {
                return true;
            }

            if (settings == null)
            {
                return false;
            }

            // Value comparison of every field, so two fresh instances are equal because both hold
            // 1, 0 and 0.
            return versionAnlagBuchfuehrungSettings == settings.versionAnlagBuchfuehrungSettings &&
                checkAutoAufberAusw == settings.checkAutoAufberAusw &&
                checkAuswOpenAsGrid == settings.checkAuswOpenAsGrid;
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }

        public object Clone()
        {
            // The copy starts from the constructor defaults and then has all three fields
            // overwritten, so it compares equal to the source.
            OptionenAnlagBuchfuehrungUserSettings tmpclone = new OptionenAnlagBuchfuehrungUserSettings();
            tmpclone.versionAnlagBuchfuehrungSettings = this.versionAnlagBuchfuehrungSettings;
            tmpclone.checkAuswOpenAsGrid = this.checkAuswOpenAsGrid;
            tmpclone.checkAutoAufberAusw = this.checkAutoAufberAusw;
            return tmpclone;

        }
        /// <summary>
        /// XmlIgnore keeps the flag out of the stored XML; reads always return true and assignments
        /// are dropped, so any check of it reports a change.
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
