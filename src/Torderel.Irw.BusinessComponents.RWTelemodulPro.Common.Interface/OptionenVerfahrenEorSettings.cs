using System;

namespace Torderel.Irw.BusinessComponents.RWTelemodulPro.Common.Interface
{
    /// <summary>
    /// Klasse für die Telemodul Pro Einstellungsdaten des Übermittlungsverfahrens auf
    /// Kanzleiebene in der IRW-globalen Settings-Verwaltung.
    /// </summary>
    [Serializable]
    [Torderel.Framework.PlugInModel.ServiceAttribute(typeof(OptionenVerfahrenEorSettings), AddOnDemand = true)]
    public class OptionenVerfahrenEorSettings : OptionenVerfahrenUserSettings
    {
        #region Konstruktor

        /// <summary>
        /// Defaultkonstruktor der Klasse <see cref="OptionenVerfahrenEorSettings"/>.
        /// </summary>
        public OptionenVerfahrenEorSettings()
            : base()
        {
        }

        /// <summary>
        /// Konstruktor der Klasse <see cref="OptionenVerfahrenEorSettings"/>.
        /// </summary>
        public OptionenVerfahrenEorSettings(OptionenVerfahrenUserSettings inputStructure)
            : this()
        {
            // A null input leaves the defaults of the base constructor.
            if (inputStructure != null)
            {
                this.RadioUebermittlungsVerfahren = inputStructure.RadioUebermittlungsVerfahren;
                this.RadioUebermittlungsVerfahrenNeu = inputStructure.RadioUebermittlungsVerfahrenNeu;
                this.RadioUebermittlungsProtokollNeu = inputStructure.RadioUebermittlungsProtokollNeu;
                this.RadioAuthentifizierungsart = inputStructure.RadioAuthentifizierungsart;
                this.StrAuthentifizierungsartDatei = inputStructure.StrAuthentifizierungsartDatei;
                this.StrAuthentifizierungsartSmartcard = inputStructure.StrAuthentifizierungsartSmartcard;
                this.StrAuthentifizierungartElsterStick = inputStructure.StrAuthentifizierungartElsterStick;
                this.StrTestmerker = inputStructure.StrTestmerker;
            }
        }

        #endregion Konstruktor
    }
}
