using System;
using System.Xml.Serialization;
using Torderel.Framework.SettingsModel;

namespace Torderel.Irw.Windows.Forms.ViewBinding
{
	/// <summary>
	/// SettingsKey to store the Data Object View Context
	/// </summary>
	[Serializable]
	[XmlSerializerAssembly]
	public class GridContextSettings : ISettings
	{
        #region Fields
        /// <summary>
        /// The key of the settings.
        /// </summary>
        public static readonly string SettingsKey = typeof(GridContextSettings).Name;
        #endregion

        #region Model
        /// <summary>
        /// The model properties are public get/set so the XML serializer writes them, while IsDirty
        /// is excluded by XmlIgnore. SettingsKey is the type name, so renaming the class changes
        /// the key.
        /// </summary>
        public bool UserSpecificGridSetting { get; set; }
        /// <summary>
        /// If this is never assigned, it stays DateTime.MinValue.
        /// </summary>
        public DateTime SwitchDate { get; set; }
        public bool ResetRequested { get; set; }
        public bool ResetStandardRequested { get; set; }
        #endregion

        #region ISettings Member
        /// <summary>
        /// Gets or sets a value indicating whether this instance is dirty.
        /// </summary>
        /// <value><c>true</c> if this instance is dirty; otherwise, <c>false</c>.</value>
        [XmlIgnore]
        public bool IsDirty { get; set; }

        /// <summary>
        /// Prepares the saving.
        /// </summary>
        public void PrepareSaving()
        {
        }
        #endregion
	}
}
