/*
 * Derived type of OptionenPfadeUserSettings, registered as its own on-demand service. The copying
 * constructor builds it from a base instance by assigning each value through the public
 * properties.
 */
using System;
using Torderel.Irw.Application.RWTelemodulPro.Launcher;

namespace Torderel.Irw.BusinessComponents.RWTelemodulPro.Common.Interface
{
    /// <summary>
    /// Klasse für die Telemodul Pro Einstellungsdaten der Pfade in der IRW-globalen 
    /// Settings-Verwaltung.
    /// </summary>
    [Serializable]
    [Torderel.Framework.PlugInModel.ServiceAttribute(typeof(OptionenPfadeEorSettings), AddOnDemand = true)]
    public class OptionenPfadeEorSettings : OptionenPfadeUserSettings
    {
        #region Konstruktor

        /// <summary>
        /// Defaultkonstruktor der Klasse <see cref="OptionenPfadeEorSettings"/>.
        /// </summary>
        public OptionenPfadeEorSettings()
            : base()
        {
        }

        /// <summary>
        /// Konstruktor der Klasse <see cref="OptionenPfadeEorSettings"/>.
        /// </summary>
        public OptionenPfadeEorSettings(OptionenPfadeUserSettings inputStructure)
            : this()
        {
            // A null source keeps the base defaults, and the instance is dirty either way because
            // the base constructor already marks it. The database, data and
            // StrDatenbankPfadVerwaltungPW setters drop empty values, so empty source paths leave
            // the defaults. The environment service reference is shared, not copied.
            if (inputStructure != null)
            {
                this.RadioQuelldateien = inputStructure.RadioQuelldateien;
                this.StrQuelldateienPfad = inputStructure.StrQuelldateienPfad;
                this.StrDatenbankPfad = inputStructure.StrDatenbankPfad;
                this.StrDatenPfad = inputStructure.StrDatenPfad;
                this.StrSichernNachQuelldateien = inputStructure.StrSichernNachQuelldateien;
                this.VersionPfadeSettings = inputStructure.VersionPfadeSettings;
                this.TmEnvironmentService = inputStructure.TmEnvironmentService;
                this.StrDatenbankPfadVerwaltungPW = inputStructure.StrDatenbankPfadVerwaltungPW;
            }
        }
        #endregion Konstruktor


    }
}
