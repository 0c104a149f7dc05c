namespace Torderel.Irw.SystemComponents.Common.DataAccessIndependent.Interface
{
	using System;
	using System.Xml.Serialization;
	using Torderel.Framework.SettingsModel;

	/// <summary>
	/// Defines the <see cref="OptionenKommunalUserSettings" />
	/// </summary>
	[Serializable, XmlSerializerAssembly]
	public class OptionenKommunalUserSettings : ICloneable, Torderel.Framework.SettingsModel.ISettings
	{
		/// <summary>
		/// Defines the bUserSpecProps
		/// </summary>
		private bool bUserSpecProps;

		/// <summary>
		/// Defines the bDiaKorr
		/// </summary>
		private bool bDiaKorr;

		/// <summary>
		/// Defines the bOpkziDialog
		/// </summary>
		private bool bOpkziDialog;

		/// <summary>
		/// Defines the bRuecklastschriftbuchen
		/// </summary>
		private bool bRuecklastschriftbuchen;

		/// <summary>
		/// Defines the bOposKontenklaerung
		/// </summary>
		private bool bOposKontenklaerung;

		/// <summary>
		/// Defines the versionKommunalSettings
		/// </summary>
		private int versionKommunalSettings;

		/// <summary>
		/// Initializes a new instance of the <see cref="OptionenKommunalUserSettings"/> class.
		/// </summary>
		public OptionenKommunalUserSettings()
		{
			// User-specific properties start switched off, and the four dialog and booking options
			// start switched on.
			this.bUserSpecProps = false;
			this.bDiaKorr = true;
			this.bOpkziDialog = true;
			this.bRuecklastschriftbuchen = true;
			this.bOposKontenklaerung = true;
			// The version starts at 0 here, while the other settings classes start at 1 or higher.
			this.versionKommunalSettings = 0;
		}

		/// <summary>
		/// Gets or sets the BUserSpecProps.
		/// </summary>
		public bool BUserSpecProps
		{
			get
			{
				return this.bUserSpecProps;
			}

			set
			{
				this.bUserSpecProps = value;
			}
		}

		/// <summary>
		/// Gets or sets the BDiaKorr.
		/// </summary>
		public bool BDiaKorr
		{
			get
			{
				return this.bDiaKorr;
			}

			set
			{
				this.bDiaKorr = value;
			}
		}

		/// <summary>
		/// Gets or sets the BOpkziDialog.
		/// </summary>
		public bool BOpkziDialog
		{
			get
			{
				return this.bOpkziDialog;
			}

			set
			{
				this.bOpkziDialog = value;
			}
		}

		/// <summary>
		/// Gets or sets the BRuecklastschriftbuchen.
		/// </summary>
		public bool BRuecklastschriftbuchen
		{
			get
			{
				return this.bRuecklastschriftbuchen;
			}

			set
			{
				this.bRuecklastschriftbuchen = value;
			}
		}

		/// <summary>
		/// Gets or sets the BOposKontenklaerung.
		/// </summary>
		public bool BOposKontenklaerung
		{
			get
			{
				return this.bOposKontenklaerung;
			}

			set
			{
				this.bOposKontenklaerung = value;
			}
		}

		/// <summary>
		/// Gets or sets the VersionKommunalSettings.
		/// </summary>
		public int VersionKommunalSettings
		{
			get
			{
				return this.versionKommunalSettings;
			}

			set
			{
				this.versionKommunalSettings = value;
			}
		}

		/// <summary>
		/// The Equals.
		/// </summary>
		/// <param name="obj">The obj<see cref="object"/>.</param>
		/// <returns>The <see cref="bool"/>.</returns>
		public override bool Equals(object obj)
		{
			var compareObj = obj as OptionenKommunalUserSettings;

			if (compareObj == this)
			{
				return true;
			}

			if (compareObj == null)
			{
				return false;
			}

			// All five flags and the version take part in the comparison.
			return this.bDiaKorr == compareObj.bDiaKorr && this.bOpkziDialog == compareObj.bOpkziDialog && this.bOposKontenklaerung == compareObj.bOposKontenklaerung && this.bRuecklastschriftbuchen == compareObj.bRuecklastschriftbuchen && this.bUserSpecProps == compareObj.bUserSpecProps && this.versionKommunalSettings == compareObj.versionKommunalSettings;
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
			// Every field is a value type, so this copy is fully independent of the original.
			var clone = new OptionenKommunalUserSettings()
			{
				bDiaKorr = this.bDiaKorr,
				bOpkziDialog = this.bOpkziDialog,
				bOposKontenklaerung = this.bOposKontenklaerung,
				bRuecklastschriftbuchen = this.bRuecklastschriftbuchen,
				bUserSpecProps = this.bUserSpecProps,
				versionKommunalSettings = this.versionKommunalSettings,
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
