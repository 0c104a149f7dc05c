/*
 * Holds four flags, three file pattern strings and a version number with their defaults, and gives
 * the settings framework value equality, copying and XML persistence. The constructor is where
 * every default is set, and XmlSerializer reads into an instance built by it, so missing elements
 * keep those defaults. Equals compares all eight fields and Clone copies all eight. Equals calls
 * Equals on the three pattern strings of this instance, so they must stay non-null for comparison
 * to work.
 */
using System;
using Torderel.Framework.SettingsModel;
using System.Xml.Serialization;

namespace Torderel.Irw.SystemComponents.Common.DataAccessIndependent.Interface
{
    [Serializable()]
    [XmlSerializerAssemblyAttribute()]
    public class OptionenDokumentenverwaltungUserSettings
        : ICloneable, ISettings
    {
        /// <summary>
        /// All four flags start true in the constructor.
        /// </summary>
        private bool checkAlleAuswertungsgruppen;
        private bool checkDialogDokverwAnzeigen;
        private bool checkSchreibschutzAlleDoks;
        private bool checkPaketname;
        /// <summary>
        /// The three pattern strings are never validated; they hold whatever the constructor, a
        /// setter or the XML gives them.
        /// </summary>
        private string comboDateiFormatAnlag;
        private string comboDateiFormatBuchJa;
        private string comboDateiFormatKost;
        /// <summary>
        /// Version number starting at 1; nothing in this class changes it apart from its setter.
        /// </summary>
        private int versionDokumentenverwaltungSettings;
        public OptionenDokumentenverwaltungUserSettings() : base()
        {
            checkSchreibschutzAlleDoks = true;
            checkDialogDokverwAnzeigen = true;
            checkAlleAuswertungsgruppen = true;
            checkPaketname = true;
            // Two of the patterns default to the rtf wildcard and one to the pdf wildcard.
            comboDateiFormatBuchJa = "*.rtf";
            comboDateiFormatAnlag = "*.rtf";
            comboDateiFormatKost = "*.pdf";
            versionDokumentenverwaltungSettings = 1;

        }

        public bool CheckSchreibschutzAlleDoks
        {
            get
            {
                return checkSchreibschutzAlleDoks;

            }
            set
            {
                checkSchreibschutzAlleDoks = value;
            }
        }
        public bool CheckAlleAuswertungsgruppen
        {
            get
            {
                return checkAlleAuswertungsgruppen;

            }
            set
            {
                checkAlleAuswertungsgruppen = value;

            }
        }
        public bool CheckPaketname
        {
            get
            {
                return checkPaketname;

            }
            set
            {
                checkPaketname = value;
            }
        }
        /// <summary>
        /// A null assigned here passes the setter unchecked and then becomes a receiver of Equals
        /// in the comparison below.
        /// </summary>
        public string ComboDateiFormatBuchJa
        {
            get
            {
                return comboDateiFormatBuchJa;

            }
            set
            {
                comboDateiFormatBuchJa = value;

            }

        }
        public string ComboDateiFormatKost
        {
            get
            {
                return comboDateiFormatKost;

            }
            set
            {
                comboDateiFormatKost = value;

            }
        }
        public string ComboDateiFormatAnlag
        {
            get
            {
                return comboDateiFormatAnlag;

            }
            set
            {
                comboDateiFormatAnlag = value;

            }
        }
        public bool CheckDialogDokverwAnzeigen
        {
            get
            {
                return checkDialogDokverwAnzeigen;

            }
            set
            {
                checkDialogDokverwAnzeigen = value;
            }
        }
        public int VersionDokumentenverwaltungSettings
        {
            get
            {
                return versionDokumentenverwaltungSettings;

            }
            set
            {
                versionDokumentenverwaltungSettings = value;
            }

        }
        public override bool Equals(object obj)
        {
            OptionenDokumentenverwaltungUserSettings settings = obj as OptionenDokumentenverwaltungUserSettings;

            // The object casts force a reference check; null or a foreign type continues as null
            // to the next test.
            if ((object)settings == (object)this)
            {
                return true;
            }

            if (settings == null)
            {
                return false;
            }

            // Pattern strings compare by ordinal, case-sensitive value, so a value written in a
            // different letter case compares unequal; bool.Equals on checkAlleAuswertungsgruppen
            // behaves the same as ==.
            return checkSchreibschutzAlleDoks == settings.checkSchreibschutzAlleDoks &&
                        checkDialogDokverwAnzeigen == settings.checkDialogDokverwAnzeigen &&
                        checkPaketname == settings.checkPaketname &&
                        comboDateiFormatBuchJa.Equals(settings.comboDateiFormatBuchJa) &&
                        comboDateiFormatAnlag.Equals(settings.comboDateiFormatAnlag) &&
                        comboDateiFormatKost.Equals(settings.comboDateiFormatKost) &&
                        checkAlleAuswertungsgruppen.Equals(settings.checkAlleAuswertungsgruppen) &&
                        versionDokumentenverwaltungSettings == settings.versionDokumentenverwaltungSettings;
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }

        public object Clone()
        {
            // The new object gets the constructor defaults first, then the eight lines below
            // replace each one with the source's value.
            OptionenDokumentenverwaltungUserSettings tmpclone = new OptionenDokumentenverwaltungUserSettings();
            tmpclone.checkSchreibschutzAlleDoks = this.checkSchreibschutzAlleDoks;
            tmpclone.checkDialogDokverwAnzeigen = this.checkDialogDokverwAnzeigen;
            tmpclone.checkPaketname = this.checkPaketname;
            tmpclone.comboDateiFormatBuchJa = this.comboDateiFormatBuchJa;
            tmpclone.comboDateiFormatKost = this.comboDateiFormatKost;
            tmpclone.comboDateiFormatAnlag = this.comboDateiFormatAnlag;
            tmpclone.checkAlleAuswertungsgruppen = this.checkAlleAuswertungsgruppen;
            tmpclone.versionDokumentenverwaltungSettings = this.versionDokumentenverwaltungSettings;
            return tmpclone;

        }
        /// <summary>
        /// Never written to XML; always reads true and ignores values assigned to it.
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

        /// <summary>
        /// Has no body, so calling it changes nothing.
        /// </summary>
        public void PrepareSaving()
        {

        }

    }
}
