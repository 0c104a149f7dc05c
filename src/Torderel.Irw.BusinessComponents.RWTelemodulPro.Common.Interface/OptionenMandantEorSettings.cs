/*
 * Turns an OptionenMandantUserSettings into this derived type, which is registered as its own
 * on-demand service. The parameterless constructor keeps the base defaults. The copying
 * constructor takes over the source's two flags, four strings and version through the public
 * property setters.
 */
using System;


namespace Torderel.Irw.BusinessComponents.RWTelemodulPro.Common.Interface
{
    /// <summary>
    /// Klasse für die Telemodul Pro Einstellungsdaten des Mnandanten in der IRW-globalen 
    /// Settings-Verwaltung.
    /// </summary>
    [Serializable]
    [Torderel.Framework.PlugInModel.ServiceAttribute(typeof(OptionenMandantEorSettings), AddOnDemand = true)]
    public class OptionenMandantEorSettings : OptionenMandantUserSettings
    {
        #region Konstruktor
        /// <summary>
        /// Defaultkonstruktor der Klasse <see cref="OptionenMandantEorSettings"/>.
        /// </summary>
        public OptionenMandantEorSettings()
            : base()
        {
        }
        /// <summary>
        /// Konstruktor der Klasse <see cref="OptionenMandantEorSettings"/>.
        /// </summary>
        public OptionenMandantEorSettings(OptionenMandantUserSettings inputStructure)
            : this()
        {
            // A null source leaves the defaults: empty strings, version 1 and IsDirty false.
            // Otherwise each setter below marks the new instance dirty. IsDirty itself is not
            // copied from the source, so the result is dirty even when the source was clean.
            if (inputStructure != null)
            {
                this.CheckBoxDatenEinsteuern = inputStructure.CheckBoxDatenEinsteuern;
                this.StrMandantVorname = inputStructure.StrMandantVorname;
                this.StrMandantMandantennummer = inputStructure.StrMandantMandantennummer;
                this.CheckBoxAktivierungUebergreifendeVorbelegungGilt = inputStructure.CheckBoxAktivierungUebergreifendeVorbelegungGilt;
                this.StrMandantName = inputStructure.StrMandantName;
                this.StrMandantBearbeiter = inputStructure.StrMandantBearbeiter;
                this.VersionMandantSettings = inputStructure.VersionMandantSettings;
            }
        }
        #endregion Konstruktor
    }
}
