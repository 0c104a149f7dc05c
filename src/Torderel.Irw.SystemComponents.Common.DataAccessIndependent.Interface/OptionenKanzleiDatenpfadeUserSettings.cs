namespace Torderel.Irw.SystemComponents.Common.DataAccessIndependent.Interface
{
	using System;
	using System.Xml.Serialization;
	using Torderel.Framework.SettingsModel;

	/// <summary>
	/// Defines the <see cref="OptionenKanzleiDatenpfadeUserSettings" />
	/// </summary>
	[Serializable, XmlSerializerAssembly]
	public class OptionenKanzleiDatenpfadeUserSettings : ICloneable, Torderel.Framework.SettingsModel.ISettings
	{
		/// <summary>
		/// Defines the telemodulDatenpfad
		/// </summary>
		private string telemodulDatenpfad;

		/// <summary>
		/// Defines the versionKanzleiDatenpfadeSettings
		/// </summary>
		private int versionKanzleiDatenpfadeSettings;

		/// <summary>
		/// Defines the zmOnlineFormularDatenpfad
		/// </summary>
		private string zmOnlineFormularDatenpfad;

		/// <summary>
		/// Defines the controllingreportMobilDatenpfad
		/// </summary>
		private string controllingreportMobilDatenpfad;

		/// <summary>
		/// Defines the mossDatenpfad
		/// </summary>
		private string mossDatenpfad;

		/// <summary>
		/// Initializes a new instance of the <see cref="OptionenKanzleiDatenpfadeUserSettings"/> class.
		/// </summary>
		public OptionenKanzleiDatenpfadeUserSettings()
		{
			// Every path starts as an empty string instead of null, because Equals calls .Equals
			// on these fields and would throw a NullReferenceException on null.
			this.telemodulDatenpfad = "";
			this.zmOnlineFormularDatenpfad = "";
			this.controllingreportMobilDatenpfad = "";
			this.mossDatenpfad = "";
			// A fresh instance always carries version 1.
			this.versionKanzleiDatenpfadeSettings = 1;
		}

		/// <summary>
		/// Gets or sets the TelemodulDatenpfad.
		/// </summary>
		public string TelemodulDatenpfad
		{
			// The setter accepts null. If null is stored, Equals will throw when it is called on
			// this instance.
			get => this.telemodulDatenpfad;
			set => this.telemodulDatenpfad = value;
		}

		/// <summary>
		/// Gets or sets the ZmOnlineFormularDatenpfad.
		/// </summary>
		public string ZmOnlineFormularDatenpfad
		{
			get
			{
				return this.zmOnlineFormularDatenpfad;
			}

			set
			{
				this.zmOnlineFormularDatenpfad = value;
			}
		}

		/// <summary>
		/// Gets or sets the ControllingreportMobilDatenpfad.
		/// </summary>
		public string ControllingreportMobilDatenpfad
		{
			get => this.controllingreportMobilDatenpfad;

			set => this.controllingreportMobilDatenpfad = value;
		}

		/// <summary>
		/// Gets or sets the MossDatenpfad.
		/// </summary>
		public string MossDatenpfad
		{
			get
			{
				return this.mossDatenpfad;
			}

			set
			{
				this.mossDatenpfad = value;
			}
		}

		/// <summary>
		/// Gets or sets the VersionKanzleiDatenpfadeSettings.
		/// </summary>
		public int VersionKanzleiDatenpfadeSettings
		{
			get
			{
				return this.versionKanzleiDatenpfadeSettings;
			}

			set
			{
				this.versionKanzleiDatenpfadeSettings = value;
			}
		}

		/// <summary>
		/// The Equals.
		/// </summary>
		/// <param name="obj">The obj<see cref="object"/>.</param>
		/// <returns>The <see cref="bool"/>.</returns>
		public override bool Equals(object obj)
		{
			var compareObj = obj as OptionenKanzleiDatenpfadeUserSettings;

			if (compareObj == this)
			{
				return true;
			}

			if (compareObj == null)
			{
				return false;
			}

			// The first instance's string fields must be non-null. Null on the other side only
			// makes the result false.
			return this.telemodulDatenpfad.Equals(compareObj.telemodulDatenpfad) && this.zmOnlineFormularDatenpfad.Equals(compareObj.zmOnlineFormularDatenpfad) && this.controllingreportMobilDatenpfad.Equals(compareObj.controllingreportMobilDatenpfad) && this.mossDatenpfad.Equals(compareObj.mossDatenpfad) && this.versionKanzleiDatenpfadeSettings == compareObj.versionKanzleiDatenpfadeSettings;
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

		/// <summary>
		/// The Clone.
		/// </summary>
		/// <returns>The <see cref="object"/>.</returns>
		public object Clone()
		{
			// All fields are strings or an int, so the clone shares no mutable state with the
			// original.
			var clone = new OptionenKanzleiDatenpfadeUserSettings()
			{
				versionKanzleiDatenpfadeSettings = this.versionKanzleiDatenpfadeSettings,
				zmOnlineFormularDatenpfad = this.zmOnlineFormularDatenpfad,
				telemodulDatenpfad = this.telemodulDatenpfad,
				controllingreportMobilDatenpfad = this.controllingreportMobilDatenpfad,
				mossDatenpfad = this.mossDatenpfad,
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
