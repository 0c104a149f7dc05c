namespace Torderel.Irw.SystemComponents.Common.DataAccessIndependent.Interface
{
	using System;
	using System.Xml.Serialization;
	using Torderel.Framework.SettingsModel;

	/// <summary>
	/// Defines the <see cref="OptionenListenStandardUserSettings" />
	/// </summary>
	[Serializable, XmlSerializerAssembly]
	public class OptionenListenStandardUserSettings : ICloneable, Torderel.Framework.SettingsModel.ISettings
	{
		/// <summary>
		/// Defines the returnStandardAuswahl
		/// </summary>
		private short returnStandardAuswahl;

		/// <summary>
		/// Defines the geltungNurIntern
		/// </summary>
		private bool geltungNurIntern;

		/// <summary>
		/// Defines the versionListenStandardSettings
		/// </summary>
		private int versionListenStandardSettings;

		/// <summary>
		/// Initializes a new instance of the <see cref="OptionenListenStandardUserSettings"/> class.
		/// </summary>
		public OptionenListenStandardUserSettings()
		{
			// The default selection is 0. The setter accepts any short value without range
			// checking.
			this.returnStandardAuswahl = 0;
			this.geltungNurIntern = false;
			// A fresh instance always carries version 1.
			this.versionListenStandardSettings = 1;
		}

		/// <summary>
		/// Gets or sets the ReturnStandardAuswahl.
		/// </summary>
		public short ReturnStandardAuswahl
		{
			get
			{
				return this.returnStandardAuswahl;
			}

			set
			{
				this.returnStandardAuswahl = value;
			}
		}

		/// <summary>
		/// Gets or sets a value indicating whether GeltungNurIntern.
		/// </summary>
		public bool GeltungNurIntern
		{
			get
			{
				return this.geltungNurIntern;
			}

			set
			{
				this.geltungNurIntern = value;
			}
		}

		/// <summary>
		/// Gets or sets the VersionListenStandardSettings.
		/// </summary>
		public int VersionListenStandardSettings
		{
			get
			{
				return this.versionListenStandardSettings;
			}

			set
			{
				this.versionListenStandardSettings = value;
			}
		}

		/// <summary>
		/// The Equals.
		/// </summary>
		/// <param name="obj">The obj<see cref="object"/>.</param>
		/// <returns>The <see cref="bool"/>.</returns>
		public override bool Equals(object obj)
		{
			var compareObj = obj as OptionenListenStandardUserSettings;

			if (compareObj == this)
			{
				return true;
			}

			if (compareObj == null)
			{
				return false;
			}

			// The selection, the scope flag and the version must all match.
			return this.returnStandardAuswahl == compareObj.returnStandardAuswahl && this.geltungNurIntern == compareObj.geltungNurIntern && this.versionListenStandardSettings == compareObj.versionListenStandardSettings;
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
			// Every field is a value type, so the clone shares no state with the original.
			var clone = new OptionenListenStandardUserSettings()
			{
				versionListenStandardSettings = this.versionListenStandardSettings,
				geltungNurIntern = this.geltungNurIntern,
				returnStandardAuswahl = this.returnStandardAuswahl,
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
