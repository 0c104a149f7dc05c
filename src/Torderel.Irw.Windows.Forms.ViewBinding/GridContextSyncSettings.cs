using System;
using System.Xml.Serialization;
using Torderel.Framework.SettingsModel;

namespace Torderel.Irw.Windows.Forms.ViewBinding
{
	/// <summary>
    /// SettingsKey to store the Data Object View sync context
	/// </summary>
	[Serializable]
	[XmlSerializerAssembly]
    public class GridContextSyncSettings : ISettings
	{
        #region Fields
        /// <summary>
        /// The key of the settings.
        /// </summary>
        public static readonly string SettingsKey = typeof(GridContextSyncSettings).Name;
        #endregion

        #region Model
        /// <summary>
        /// This is public get/set so it is serialized, and it stays DateTime.MinValue if never
        /// assigned. SettingsKey follows the class name, so a rename changes the key.
        /// </summary>
        public DateTime SyncDate { get; set; }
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
