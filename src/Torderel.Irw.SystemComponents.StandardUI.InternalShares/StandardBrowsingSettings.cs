namespace Torderel.Irw.SystemComponents.StandardUI.InternalShares
{
    using System;
    using System.Xml.Serialization;
    using Torderel.Framework.SettingsModel;

    /// <summary>
    /// The settings a list browser keeps per use case: the filter the user chose last.
    /// </summary>
    [Serializable]
    public class StandardBrowsingSettings : ISettings
    {
        /// <summary>Gets or sets the name of the chosen filter.</summary>
        public string FilterKey { get; set; }

        /// <inheritdoc />
        [XmlIgnore]
        public bool IsDirty { get; set; }

        /// <inheritdoc />
        public void PrepareSaving()
        {
        }
    }
}
