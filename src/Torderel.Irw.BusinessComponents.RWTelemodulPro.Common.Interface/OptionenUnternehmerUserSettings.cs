using System;
using System.Xml.Serialization;
using Torderel.Framework.PlugInModel;
using Torderel.Framework.SettingsModel;

namespace Torderel.Irw.BusinessComponents.RWTelemodulPro.Common.Interface
{
    /// <summary>
    /// Klasse für die Telemodul Pro Einstellungsdaten des Unternehmers in der IRW-globalen
    /// Settings-Verwaltung. OptionenAlle holds one and hands it on as a clone; no page edits it.
    /// </summary>
    [Serializable]
    [Service(typeof(OptionenUnternehmerUserSettings), AddOnDemand = true)]
    public class OptionenUnternehmerUserSettings : ICloneable, ISettings
    {
        private bool isDirty;

        public object Clone()
        {
            return new OptionenUnternehmerUserSettings();
        }

        [XmlIgnore]
        public bool IsDirty
        {
            get { return this.isDirty; }
            set { this.isDirty = value; }
        }

        public void PrepareSaving()
        {
        }
    }
}
