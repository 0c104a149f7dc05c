/*
 * Holds the output settings in the form used for the ".Eor" store under "KanzleiRWT". It adds no
 * values of its own to OptionenAusgabeUserSettings. Its copy constructor lets SaveEorEinstellungen
 * turn the held base-type group into this type before writing it.
 */
using System;
using Torderel.Framework.PlugInModel;

namespace Torderel.Irw.BusinessComponents.RWTelemodulPro.Common.Interface
{
    [Serializable]
    [Service(typeof(OptionenAusgabeEorSettings), AddOnDemand = true)]
    public class OptionenAusgabeEorSettings : OptionenAusgabeUserSettings
    {
        /// <summary>
        /// Leaves the base constructor's defaults in place: an empty PDF path, version 1, protocol
        /// choices 3 and the cross-default flags set.
        /// </summary>
        public OptionenAusgabeEorSettings()
        {
        }
        /// <summary>
        /// A null source leaves the defaults. Otherwise all ten values are copied through the
        /// property setters, so the new object reports IsDirty as true.
        /// </summary>
        public OptionenAusgabeEorSettings(OptionenAusgabeUserSettings inputStructure)
        {
            if (inputStructure != null)
            {
                this.RadioElsterProtokoll = inputStructure.RadioElsterProtokoll;
                this.RadioTorderelProtokoll = inputStructure.RadioTorderelProtokoll;
                this.TextBoxExemplareAnzahl = inputStructure.TextBoxExemplareAnzahl;
                this.CheckBoxExemplareUebergreifendeVorbelegungGilt = inputStructure.CheckBoxExemplareUebergreifendeVorbelegungGilt;
                this.StrDatenpfadFuerPdfDateien = inputStructure.StrDatenpfadFuerPdfDateien;
                this.CheckBoxProfilUebergreifendeVorbelegungGilt = inputStructure.CheckBoxProfilUebergreifendeVorbelegungGilt;
                this.ButtonPdfProfilFuerTorderelProtokoll = inputStructure.ButtonPdfProfilFuerTorderelProtokoll;
                this.CheckBoxDirektdruck = inputStructure.CheckBoxDirektdruck;
                this.VersionAusgabeSettings = inputStructure.VersionAusgabeSettings;
                this.CheckBoxDruckUebergreifendeVorbelegungGilt = inputStructure.CheckBoxDruckUebergreifendeVorbelegungGilt;
            }
        }
    }
}
