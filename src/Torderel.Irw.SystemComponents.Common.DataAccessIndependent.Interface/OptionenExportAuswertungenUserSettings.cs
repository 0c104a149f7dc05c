namespace Torderel.Irw.SystemComponents.Common.DataAccessIndependent.Interface
{
	using System;
	using System.Xml.Serialization;
	using System.Linq;
	using System.Collections.Generic;

	/// <summary>
	/// Defines the <see cref="OptionenExportAuswertungenUserSettings" />
	/// </summary>
	// No [XmlSerializerAssembly]: it names a serializer generated into this assembly when it is built, which this
	// build does not generate, so the XmlSerializer generates it when it is first used.
	[Serializable]
	public class OptionenExportAuswertungenUserSettings : ICloneable, Torderel.Framework.SettingsModel.ISettings
	{
		/// <summary>
		/// Defines the checkAlleExportAuswertungsgruppen
		/// </summary>
		private bool checkAlleExportAuswertungsgruppen;

		/// <summary>
		/// Defines the checkDialogSpeichernUnterAnzeigen
		/// </summary>
		private bool checkDialogSpeichernUnterAnzeigen;

		/// <summary>
		/// Defines the checkFileWriteOver
		/// </summary>
		private bool checkFileWriteOver;

		/// <summary>
		/// Defines the checkFilenameAdd
		/// </summary>
		private bool checkFilenameAdd;

		/// <summary>
		/// Defines the listExportAuswertungsDatenpfad
		/// </summary>
		private List<ExportId2Datenpfad> listExportAuswertungsDatenpfad;

		/// <summary>
		/// Defines the versionExportAuswertungenSettings
		/// </summary>
		private int versionExportAuswertungenSettings;

		/// <summary>
		/// Initializes a new instance of the <see cref="OptionenExportAuswertungenUserSettings"/> class.
		/// </summary>
		public OptionenExportAuswertungenUserSettings()
		{
			// All export groups start selected, and the path list starts empty rather than null,
			// so Equals can read its Count without a null check.
			this.checkAlleExportAuswertungsgruppen = true;
			this.listExportAuswertungsDatenpfad = new List<ExportId2Datenpfad>();
			// A fresh instance always carries version 1. A loaded file keeps whatever version it
			// stored, because the setter accepts any value.
			this.versionExportAuswertungenSettings = 1;
		}

		/// <summary>
		/// Gets or sets a value indicating whether CheckFilenameAdd.
		/// </summary>
		[XmlElement("CheckFilenameAdd")]
		public bool CheckFilenameAdd
		{
			get
			{
				return this.checkFilenameAdd;
			}

			set
			{
				this.checkFilenameAdd = value;
			}
		}

		/// <summary>
		/// Gets or sets a value indicating whether CheckDialogSpeichernUnterAnzeigen.
		/// </summary>
		[XmlElement("CheckDialogSpeichernUnterAnzeigen")]
		public bool CheckDialogSpeichernUnterAnzeigen
		{
			get
			{
				return this.checkDialogSpeichernUnterAnzeigen;
			}

			set
			{
				this.checkDialogSpeichernUnterAnzeigen = value;
			}
		}

		/// <summary>
		/// Gets or sets a value indicating whether CheckFileWriteOver.
		/// </summary>
		[XmlElement("CheckFileWriteOver")]
		public bool CheckFileWriteOver
		{
			get
			{
				return this.checkFileWriteOver;
			}

			set
			{
				this.checkFileWriteOver = value;
			}
		}

		/// <summary>
		/// Gets or sets a value indicating whether CheckAlleExportAuswertungsgruppen.
		/// </summary>
		[XmlElement("CheckAlleExportAuswertungsgruppen")]
		public bool CheckAlleExportAuswertungsgruppen
		{
			get
			{
				return this.checkAlleExportAuswertungsgruppen;
			}

			set
			{
				this.checkAlleExportAuswertungsgruppen = value;
			}
		}

		/// <summary>
		/// Gets or sets the VersionExportAuswertungenSettings.
		/// </summary>
		[XmlElement("VersionExportAuswertungenSettings")]
		public int VersionExportAuswertungenSettings
		{
			get
			{
				return this.versionExportAuswertungenSettings;
			}

			set
			{
				this.versionExportAuswertungenSettings = value;
			}
		}

		/// <summary>
		/// Gets or sets the ListExportAuswertungsDatenpfad.
		/// </summary>
		[XmlElement("listExportAuswertungsDatenpfad")]
		public List<ExportId2Datenpfad> ListExportAuswertungsDatenpfad
		{
			get
			{
				return this.listExportAuswertungsDatenpfad;
			}

			set
			{
				this.listExportAuswertungsDatenpfad = value;
			}
		}

		/// <summary>
		/// The Equals.
		/// </summary>
		/// <param name="obj">The obj<see cref="object"/>.</param>
		/// <returns>The <see cref="bool"/>.</returns>
		public override bool Equals(object obj)
		{
			// A null argument or one of a different type becomes null here, so it falls through to
			// the false branch below.
			var compareProps = obj as OptionenExportAuswertungenUserSettings;

			if (compareProps == this)
			{
				return true;
			}

			if (compareProps == null)
			{
				return false;
			}

			// Both path lists must be non-null. Lists of different length are never equal.
			if (this.listExportAuswertungsDatenpfad.Count != compareProps.listExportAuswertungsDatenpfad.Count)
			{
				return false;
			}

			// The lists are compared by position and only on ExportDatenpfad, so ExportDatenpfadId
			// is not part of this comparison. For example, [A,B] and [B,A] are unequal, while two
			// entries with the same path but different ids are equal.
			if (this.listExportAuswertungsDatenpfad.Where((t, zaehler) => t.ExportDatenpfad != compareProps.listExportAuswertungsDatenpfad[zaehler].ExportDatenpfad).Any())
			{
				return false;
			}

			return this.checkFilenameAdd == compareProps.checkFilenameAdd && this.checkDialogSpeichernUnterAnzeigen == compareProps.checkDialogSpeichernUnterAnzeigen && this.checkFileWriteOver.Equals(compareProps.checkFileWriteOver) && this.checkAlleExportAuswertungsgruppen.Equals(compareProps.checkAlleExportAuswertungsgruppen) && this.versionExportAuswertungenSettings == compareProps.versionExportAuswertungenSettings;
		}

		/// <summary>
		/// The GetHashCode.
		/// </summary>
		/// <returns>The <see cref="int"/>.</returns>
		public override int GetHashCode()
		{
			// This is the reference-based hash from object, so two instances that Equals reports
			// as equal can still hash differently.
			return base.GetHashCode();
		}

		/// <summary>
		/// The Clone.
		/// </summary>
		/// <returns>The <see cref="object"/>.</returns>
		public object Clone()
		{
			// The list and its entries are copied, so adding, removing or changing paths in one does not
			// change the other.
			var clone = new OptionenExportAuswertungenUserSettings()
			{
				checkFilenameAdd = this.checkFilenameAdd,
				checkDialogSpeichernUnterAnzeigen = this.checkDialogSpeichernUnterAnzeigen,
				checkFileWriteOver = this.checkFileWriteOver,
				checkAlleExportAuswertungsgruppen = this.checkAlleExportAuswertungsgruppen,
				versionExportAuswertungenSettings = this.versionExportAuswertungenSettings,
				listExportAuswertungsDatenpfad = this.listExportAuswertungsDatenpfad?.Select(e => (ExportId2Datenpfad)e.Clone()).ToList(),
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
	}
}
