namespace Torderel.Irw.SystemComponents.Common.DataAccessIndependent.Interface
{
	using System;
	using System.Xml.Serialization;
	using Torderel.Framework.SettingsModel;

	/// <summary>
	/// Defines the <see cref="ExportIds" />
	/// </summary>
	[Serializable]
	[XmlType("auswertungsExportIds")]
	public class ExportIds : ICloneable, Torderel.Framework.SettingsModel.ISettings
	{
		/// <summary>
		/// Defines the auswertungsgruppenExportId
		/// </summary>
		private string auswertungsgruppenExportId;

		/// <summary>
		/// Defines the dateiExportId
		/// </summary>
		private string dateiExportId;

		/// <summary>
		/// Defines the ordnerExportId
		/// </summary>
		private string ordnerExportId;

		/// <summary>
		/// Defines the pfadExportId
		/// </summary>
		private string pfadExportId;

		/// <summary>
		/// Defines the statusExport
		/// </summary>
		private bool statusExport;

		/// <summary>
		/// Gets or sets the AuswertungsgruppenExportId.
		/// </summary>
		[XmlAttribute("auswertungsgruppenExportId")]
		public string AuswertungsgruppenExportId
		{
			get
			{
				return this.auswertungsgruppenExportId;
			}

			set
			{
				this.auswertungsgruppenExportId = value;
			}
		}

		/// <summary>
		/// Gets or sets the PfadExportId.
		/// </summary>
		[XmlAttribute("pfadExportId")]
		public string PfadExportId
		{
			get
			{
				return this.pfadExportId;
			}

			set
			{
				this.pfadExportId = value;
			}
		}

		/// <summary>
		/// Gets or sets the OrdnerExportId.
		/// </summary>
		[XmlAttribute("ordnerExportId")]
		public string OrdnerExportId
		{
			get
			{
				return this.ordnerExportId;
			}

			set
			{
				this.ordnerExportId = value;
			}
		}

		/// <summary>
		/// Gets or sets the DateiExportId.
		/// </summary>
		[XmlAttribute("dateiExportId")]
		public string DateiExportId
		{
			get
			{
				return this.dateiExportId;
			}

			set
			{
				this.dateiExportId = value;
			}
		}

		/// <summary>
		/// Gets or sets the StatusExport.
		/// </summary>
		[XmlAttribute("statusExport")]
		public bool StatusExport
		{
			get
			{
				return this.statusExport;
			}

			set
			{
				this.statusExport = value;
			}
		}

		/// <summary>
		/// The Clone.
		/// </summary>
		/// <returns>The <see cref="object"/>.</returns>
		public object Clone()
		{
			// All fields are strings or a bool, so this copy is fully independent of the original.
			var clone = new ExportIds()
			{
				auswertungsgruppenExportId = this.auswertungsgruppenExportId,
				pfadExportId = this.pfadExportId,
				dateiExportId = this.dateiExportId,
				statusExport = this.statusExport,
				ordnerExportId = this.ordnerExportId,
			};

			return clone;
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

		/// <summary>
		/// The Equals.
		/// </summary>
		/// <param name="obj">The obj<see cref="object"/>.</param>
		/// <returns>The <see cref="bool"/>.</returns>
		public override bool Equals(object obj)
		{
			var compareObj = obj as ExportIds;

			if (compareObj == this)
			{
				return true;
			}

			if (compareObj == null)
			{
				return false;
			}

			// All five fields must match. The string comparisons use ==, so null values compare
			// equal to each other.
			return this.auswertungsgruppenExportId == compareObj.auswertungsgruppenExportId && this.ordnerExportId == compareObj.ordnerExportId && this.statusExport == compareObj.statusExport && this.pfadExportId == compareObj.pfadExportId && this.dateiExportId == compareObj.dateiExportId;
		}

		/// <summary>
		/// The GetHashCode.
		/// </summary>
		/// <returns>The <see cref="int"/>.</returns>
		public override int GetHashCode()
		{
			// This hash is reference-based and does not follow Equals.
			return base.GetHashCode();
		}
	}
}
