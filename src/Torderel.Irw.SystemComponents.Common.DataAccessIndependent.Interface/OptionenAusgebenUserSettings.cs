/*
 * Holds eleven output-related options, a mix of flags and integer selections, with their defaults,
 * and gives the settings framework value equality, a copy operation and XML persistence. The
 * constructor is the one place defaults live. XmlSerializer calls it before reading, so an option
 * absent from stored XML keeps its default. Equals compares all eleven fields and Clone copies all
 * eleven. Any new field needs matching lines in the constructor, Equals and Clone, or copies and
 * comparisons will silently ignore it.
 */
using System;
using Torderel.Framework.SettingsModel;
using System.Xml.Serialization;

namespace Torderel.Irw.SystemComponents.Common.DataAccessIndependent.Interface
{
    [Serializable()]
    [XmlSerializerAssemblyAttribute()]
    public class OptionenAusgebenUserSettings
        : ICloneable, ISettings
    {
        /// <summary>
        /// Integer selection whose default of 51 is set in the constructor; no code here checks or
        /// limits its range.
        /// </summary>
        private int btnPdfAuswahlId;
        private bool checkDruckauftraegeZusammmenhalten;
        private bool checkEinzeldokumentKostenstelle;
        /// <summary>
        /// The combo selections are stored as plain ints and are not validated against any list of
        /// choices.
        /// </summary>
        private int comboBoxPdfexportGesamtDoku;
        private int versionAusgebenSettings;
        /// <summary>
        /// Defaults to true; it is the only zoom-related flag and is compared and copied like the
        /// others.
        /// </summary>
        private bool checkUebergreifendesZoomlevel;
        private int comboBoxSeitenbreiteFibu;
        private int comboBoxSeitenbreiteAnlag;
        private int comboBoxSeitenbreiteJahresabschluss;
        private bool checkAusgebenImHintergrund;
        private int comboBoxRtfexportGesamtDoku;

        /// <summary>
        /// Defaults: the combos start at 1, btnPdfAuswahlId at 51 and the version at 2; of the four
        /// flags, two start true and two false.
        /// </summary>
        public OptionenAusgebenUserSettings() : base()
        {
            checkDruckauftraegeZusammmenhalten = true;
            checkEinzeldokumentKostenstelle = false;
            comboBoxPdfexportGesamtDoku = 1;
            comboBoxRtfexportGesamtDoku = 1;
            // The value 51 is taken as it stands and only copied and compared elsewhere in this
            // class.
            btnPdfAuswahlId = 51;
            versionAusgebenSettings = 2;
            checkUebergreifendesZoomlevel = true;
            comboBoxSeitenbreiteFibu = 1;
            comboBoxSeitenbreiteAnlag = 1;
            comboBoxSeitenbreiteJahresabschluss = 1;
            checkAusgebenImHintergrund = false;



        }

        /// <summary>
        /// Every property is a plain pass-through to its field with no side effect, so setting one
        /// does not touch IsDirty or any other option.
        /// </summary>
        public bool CheckDruckauftraegeZusammmenhalten
        {
            get
            {
                return checkDruckauftraegeZusammmenhalten;
            }
            set
            {
                checkDruckauftraegeZusammmenhalten = value;

            }
        }
        public bool CheckEinzeldokumentKostenstelle
        {
            get
            {
                return checkEinzeldokumentKostenstelle;

            }
            set
            {
                checkEinzeldokumentKostenstelle = value;
            }

        }
        public int ComboBoxPdfexportGesamtDoku
        {
            get
            {
                return comboBoxPdfexportGesamtDoku;

            }
            set
            {
                comboBoxPdfexportGesamtDoku = value;
            }

        }
        public int ComboBoxRtfexportGesamtDoku
        {
            get
            {
                return comboBoxRtfexportGesamtDoku;

            }
            set
            {
                comboBoxRtfexportGesamtDoku = value;
            }

        }
        /// <summary>
        /// Accepts any int, including 0 or negative values, because the setter stores the value
        /// without a check.
        /// </summary>
        public int BtnPdfAuswahlId
        {
            get
            {
                return btnPdfAuswahlId;

            }
            set
            {
                btnPdfAuswahlId = value;
            }

        }
        /// <summary>
        /// Version number held with the options; only its setter or XML reading changes it after
        /// construction.
        /// </summary>
        public int VersionAusgebenSettings
        {
            get
            {
                return versionAusgebenSettings;

            }
            set
            {
                versionAusgebenSettings = value;
            }

        }
        public bool CheckUebergreifendesZoomlevel
        {
            get
            {
                return checkUebergreifendesZoomlevel;

            }
            set
            {
                checkUebergreifendesZoomlevel = value;
            }

        }

        /// <summary>
        /// The three page-width combos each start at 1 and are independent of one another.
        /// </summary>
        public int ComboBoxSeitenbreiteFibu
        {
            get
            {
                return comboBoxSeitenbreiteFibu;

            }
            set
            {
                comboBoxSeitenbreiteFibu = value;
            }
        }
        public int ComboBoxSeitenbreiteAnlag
        {
            get
            {
                return comboBoxSeitenbreiteAnlag;

            }
            set
            {
                comboBoxSeitenbreiteAnlag = value;
            }
        }
        public int ComboBoxSeitenbreiteJahresabschluss
        {
            get
            {
                return comboBoxSeitenbreiteJahresabschluss;

            }
            set
            {
                comboBoxSeitenbreiteJahresabschluss = value;
            }

        }
        public bool CheckAusgebenImHintergrund
        {
            get
            {
                return checkAusgebenImHintergrund;

            }
            set
            {
                checkAusgebenImHintergrund = value;
            }

        }
        public override bool Equals(object obj)
        {
            OptionenAusgebenUserSettings settings = obj as OptionenAusgebenUserSettings;

            // Reference check via object casts; a null argument or a non-matching type becomes
            // null through as and is rejected by the next test.
            if ((object)settings == (object)this)
            {
                return true;
            }

            if (settings == null)
            {
                return false;
            }

            // All eleven fields must match; for example, a clone whose ComboBoxSeitenbreiteFibu is
            // changed from 1 to 2 no longer equals the original, while int.Equals on the two
            // export combos behaves the same as ==.
            return checkDruckauftraegeZusammmenhalten == settings.checkDruckauftraegeZusammmenhalten &&
               checkEinzeldokumentKostenstelle == settings.checkEinzeldokumentKostenstelle &&
               comboBoxPdfexportGesamtDoku.Equals(settings.comboBoxPdfexportGesamtDoku) &&
               comboBoxRtfexportGesamtDoku.Equals(settings.comboBoxRtfexportGesamtDoku) &&
               btnPdfAuswahlId == settings.btnPdfAuswahlId &&
               versionAusgebenSettings == settings.versionAusgebenSettings &&
               comboBoxSeitenbreiteJahresabschluss == settings.comboBoxSeitenbreiteJahresabschluss &&
               comboBoxSeitenbreiteFibu == settings.comboBoxSeitenbreiteFibu &&
               comboBoxSeitenbreiteAnlag == settings.comboBoxSeitenbreiteAnlag &&
               checkAusgebenImHintergrund == settings.checkAusgebenImHintergrund &&
               checkUebergreifendesZoomlevel == settings.checkUebergreifendesZoomlevel;
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }

        public object Clone()
        {
            // The constructor first sets every default, then each of the eleven lines below
            // replaces one of them, so the result matches the source in every field.
            OptionenAusgebenUserSettings tmpclone = new OptionenAusgebenUserSettings();
            tmpclone.checkDruckauftraegeZusammmenhalten = this.checkDruckauftraegeZusammmenhalten;
            tmpclone.checkEinzeldokumentKostenstelle = this.checkEinzeldokumentKostenstelle;
            tmpclone.comboBoxPdfexportGesamtDoku = this.comboBoxPdfexportGesamtDoku;
            tmpclone.comboBoxRtfexportGesamtDoku = this.comboBoxRtfexportGesamtDoku;
            tmpclone.btnPdfAuswahlId = this.btnPdfAuswahlId;
            tmpclone.versionAusgebenSettings = this.versionAusgebenSettings;
            tmpclone.checkUebergreifendesZoomlevel = this.checkUebergreifendesZoomlevel;
            tmpclone.comboBoxSeitenbreiteAnlag = this.comboBoxSeitenbreiteAnlag;
            tmpclone.comboBoxSeitenbreiteFibu = this.comboBoxSeitenbreiteFibu;
            tmpclone.comboBoxSeitenbreiteJahresabschluss = this.comboBoxSeitenbreiteJahresabschluss;
            tmpclone.checkAusgebenImHintergrund = this.checkAusgebenImHintergrund;
            return tmpclone;

        }

        /// <summary>
        /// Never stored; reads always give true and writes have no effect.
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
        /// Empty body, so a call before saving changes nothing in this object.
        /// </summary>
        public void PrepareSaving()
        {

        }

    }
}
