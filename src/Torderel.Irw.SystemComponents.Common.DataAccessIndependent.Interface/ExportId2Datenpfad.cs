namespace Torderel.Irw.SystemComponents.Common.DataAccessIndependent.Interface
{
	using System;
	using System.Xml.Serialization;
	using Torderel.Framework.SettingsModel;

	/// <summary>
	/// Defines the <see cref="ExportId2Datenpfad" />
	/// </summary>
	[Serializable]
	[XmlType("exportListeDatenpfade")]
	public class ExportId2Datenpfad : ICloneable, Torderel.Framework.SettingsModel.ISettings
	{
		/// <summary>
		/// Defines the exportDatenpfad
		/// </summary>
		private string exportDatenpfad;

		/// <summary>
		/// Defines the exportDatenpfadId
		/// </summary>
		private string exportDatenpfadId;

		/// <summary>
		/// Gets or sets the ExportDatenpfad.
		/// </summary>
		[XmlAttribute("exportDatenpfad")]
		public string ExportDatenpfad
		{
			get
			{
				return this.exportDatenpfad;
			}

			set
			{
				this.exportDatenpfad = value;
			}
		}

		/// <summary>
		/// Gets or sets the ExportDatenpfadId.
		/// </summary>
		[XmlAttribute("exportDatenpfadId")]
		public string ExportDatenpfadId
		{
			get
			{
				return this.exportDatenpfadId;
			}

			set
			{
				this.exportDatenpfadId = value;
			}
		}

		/// <summary>
		/// The Clone.
		/// </summary>
		/// <returns>The <see cref="object"/>.</returns>
		public object Clone()
		{
			// Both fields are strings, so copying them gives an independent entry.
			var clone = new ExportId2Datenpfad()
			{
				exportDatenpfad = this.exportDatenpfad,
				exportDatenpfadId = this.exportDatenpfadId,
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
			// A null argument or one of another type yields null and is handled below.
			var compareObj = obj as ExportId2Datenpfad;

			if (compareObj == this)
			{
				return true;
			}

			if (compareObj == null)
			{
				return false;
			}

			// Both id and path take part, and string == also treats two null values as equal.
			return this.exportDatenpfad == compareObj.exportDatenpfad && this.exportDatenpfadId == compareObj.exportDatenpfadId;
		}

		/// <summary>
		/// The GetHashCode.
		/// </summary>
		/// <returns>The <see cref="int"/>.</returns>
		public override int GetHashCode()
		{
			// This hash follows Equals by combining the path and the id.
			unchecked
			{
				int hash = 17;
				hash = (hash * 23) + (this.exportDatenpfad?.GetHashCode() ?? 0);
				hash = (hash * 23) + (this.exportDatenpfadId?.GetHashCode() ?? 0);
				return hash;
			}
		}
	}
}
