using System;
using System.Xml.Serialization;
using Torderel.Framework.PlugInModel;
using Torderel.Framework.SettingsModel;

namespace Torderel.Irw.BusinessComponents.RWTelemodulPro.Common.Interface
{
    /// <summary>
    /// Klasse für die Telemodul Pro Einstellungsdaten des Übermittlungsverfahrens und der
    /// Authentifizierung in der IRW-globalen Settings-Verwaltung.
    /// </summary>
    [Serializable]
    [Service(typeof(OptionenVerfahrenUserSettings), AddOnDemand = true)]
    public class OptionenVerfahrenUserSettings : ICloneable, ISettings
    {
        #region Felder

        /// <summary>
        /// The method as stored by the old settings files (1 to 4); the migration derives the two
        /// "Neu" values from it.
        /// </summary>
        private int radioUebermittlungsVerfahren;

        /// <summary>
        /// The transfer method: 2 is the direct transfer with authentication
        /// (<see cref="OptionenAlle.OptionenVerfahrenRadioUebermittlungsVerfahren.DirektUebermittlung"/>).
        /// 0 means nothing was chosen on this level ("übergreifende Vorbelegung gilt"): Mix then
        /// takes the whole procedure from the office level, and NoUebergreifendeVorbelegung turns
        /// it into the direct transfer.
        /// </summary>
        private int radioUebermittlungsVerfahrenNeu;

        /// <summary>
        /// The transfer protocol; 1 adds the protocol flag to the send mode.
        /// </summary>
        private int radioUebermittlungsProtokollNeu;

        /// <summary>
        /// 0 software certificate (file), 1 signature card, 2 ELSTER stick.
        /// </summary>
        private int radioAuthentifizierungsart;

        private string strAuthentifizierungsartDatei;
        private string strAuthentifizierungsartSmartcard;
        private string strAuthentifizierungartElsterStick;

        /// <summary>
        /// The test marker sent in the transfer header; empty for real filings.
        /// </summary>
        private string strTestmerker;

        private bool isDirty;

        #endregion Felder

        #region Konstruktor

        /// <summary>
        /// Defaultkonstruktor der Klasse <see cref="OptionenVerfahrenUserSettings"/>.
        /// </summary>
        public OptionenVerfahrenUserSettings()
        {
            this.strAuthentifizierungsartDatei = string.Empty;
            this.strAuthentifizierungsartSmartcard = string.Empty;
            this.strAuthentifizierungartElsterStick = string.Empty;
            this.strTestmerker = string.Empty;
        }

        #endregion Konstruktor

        #region Eigenschaften

        public int RadioUebermittlungsVerfahren
        {
            get { return this.radioUebermittlungsVerfahren; }
            set
            {
                this.radioUebermittlungsVerfahren = value;
                this.isDirty = true;
            }
        }

        public int RadioUebermittlungsVerfahrenNeu
        {
            get { return this.radioUebermittlungsVerfahrenNeu; }
            set
            {
                this.radioUebermittlungsVerfahrenNeu = value;
                this.isDirty = true;
            }
        }

        public int RadioUebermittlungsProtokollNeu
        {
            get { return this.radioUebermittlungsProtokollNeu; }
            set
            {
                this.radioUebermittlungsProtokollNeu = value;
                this.isDirty = true;
            }
        }

        public int RadioAuthentifizierungsart
        {
            get { return this.radioAuthentifizierungsart; }
            set
            {
                this.radioAuthentifizierungsart = value;
                this.isDirty = true;
            }
        }

        public string StrAuthentifizierungsartDatei
        {
            get { return this.strAuthentifizierungsartDatei; }
            set
            {
                this.strAuthentifizierungsartDatei = value;
                this.isDirty = true;
            }
        }

        public string StrAuthentifizierungsartSmartcard
        {
            get { return this.strAuthentifizierungsartSmartcard; }
            set
            {
                this.strAuthentifizierungsartSmartcard = value;
                this.isDirty = true;
            }
        }

        public string StrAuthentifizierungartElsterStick
        {
            get { return this.strAuthentifizierungartElsterStick; }
            set
            {
                this.strAuthentifizierungartElsterStick = value;
                this.isDirty = true;
            }
        }

        public string StrTestmerker
        {
            get { return this.strTestmerker; }
            set
            {
                this.strTestmerker = value;
                this.isDirty = true;
            }
        }

        #endregion Eigenschaften

        #region Klonen

        public object Clone()
        {
            // Only fields are set here, so the clone starts with IsDirty false.
            return new OptionenVerfahrenUserSettings()
            {
                radioUebermittlungsVerfahren = this.radioUebermittlungsVerfahren,
                radioUebermittlungsVerfahrenNeu = this.radioUebermittlungsVerfahrenNeu,
                radioUebermittlungsProtokollNeu = this.radioUebermittlungsProtokollNeu,
                radioAuthentifizierungsart = this.radioAuthentifizierungsart,
                strAuthentifizierungsartDatei = this.strAuthentifizierungsartDatei,
                strAuthentifizierungsartSmartcard = this.strAuthentifizierungsartSmartcard,
                strAuthentifizierungartElsterStick = this.strAuthentifizierungartElsterStick,
                strTestmerker = this.strTestmerker,
            };
        }

        #endregion Klonen

        #region Implementierung von ISettings

        [XmlIgnore]
        public bool IsDirty
        {
            get { return this.isDirty; }
            set { this.isDirty = value; }
        }

        public void PrepareSaving()
        {
        }

        #endregion Implementierung von ISettings

        #region Mixer

        /// <summary>
        /// Office level: a procedure left open (0) becomes the direct transfer, so the office
        /// level never hands on an open choice.
        /// </summary>
        internal void NoUebergreifendeVorbelegung()
        {
            if (this.radioUebermittlungsVerfahrenNeu == 0)
            {
                this.RadioUebermittlungsVerfahrenNeu = (int)OptionenAlle.OptionenVerfahrenRadioUebermittlungsVerfahren.DirektUebermittlung;
            }
        }

        /// <summary>
        /// Takes the procedure with its authentication from the user level, or from the office
        /// level when the user left it open (0). The test marker is the user's when set.
        /// </summary>
        internal void Mix(OptionenVerfahrenUserSettings TorderelOptionenVerfahren, OptionenVerfahrenUserSettings UserOptionenVerfahren)
        {
            OptionenVerfahrenUserSettings source = UserOptionenVerfahren.RadioUebermittlungsVerfahrenNeu == 0
                ? TorderelOptionenVerfahren
                : UserOptionenVerfahren;
            this.RadioUebermittlungsVerfahren = source.RadioUebermittlungsVerfahren;
            this.RadioUebermittlungsVerfahrenNeu = source.RadioUebermittlungsVerfahrenNeu;
            this.RadioUebermittlungsProtokollNeu = source.RadioUebermittlungsProtokollNeu;
            this.RadioAuthentifizierungsart = source.RadioAuthentifizierungsart;
            this.StrAuthentifizierungsartDatei = source.StrAuthentifizierungsartDatei;
            this.StrAuthentifizierungsartSmartcard = source.StrAuthentifizierungsartSmartcard;
            this.StrAuthentifizierungartElsterStick = source.StrAuthentifizierungartElsterStick;
            this.StrTestmerker = string.IsNullOrEmpty(UserOptionenVerfahren.StrTestmerker)
                ? TorderelOptionenVerfahren.StrTestmerker
                : UserOptionenVerfahren.StrTestmerker;
        }

        #endregion Mixer
    }
}
