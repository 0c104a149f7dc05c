namespace Torderel.Irw.SystemComponents.Common.DataAccessIndependent.Interface
{
	using System;
	using System.Xml.Serialization;
    using System.Collections.Generic;
    using Torderel.Framework.SettingsModel;

    /// <summary>
    /// Defines the <see cref="OptionenExportAuswertungsgruppenUserSettings" />
    /// </summary>
	[Serializable, XmlSerializerAssembly]
	public class OptionenExportAuswertungsgruppenUserSettings : ISettings
	{
		/// <summary>
		/// Defines the listbildExportIds
		/// </summary>
		private List<ExportIds> listbildExportIds;

		/// <summary>
		/// Gets or sets the AuswertungsExportIds.
		/// </summary>
		[XmlElement("auswertungsExportIds")]
		public List<ExportIds> AuswertungsExportIds
		{
			// The list may be null, and callers must handle that.
			get => this.listbildExportIds;

			set => this.listbildExportIds = value;
		}

		/// <summary>
		/// Gets or sets a value indicating whether IsDirty.
		/// </summary>
		[XmlIgnore]
		public bool IsDirty { get => true; set { } }

		/// <summary>
		/// The PrepareSaving.
		/// </summary>
		public void PrepareSaving()
		{
		}
	}
}
