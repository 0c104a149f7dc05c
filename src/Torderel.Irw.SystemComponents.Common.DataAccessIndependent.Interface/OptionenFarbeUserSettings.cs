namespace Torderel.Irw.SystemComponents.Common.DataAccessIndependent.Interface
{
	using System;
	using System.Xml.Serialization;
	using System.Drawing;

	/// <summary>
	/// Defines the <see cref="OptionenFarbeUserSettings" />
	/// </summary>
	[Serializable, XmlSerializerAssembly]
	public class OptionenFarbeUserSettings : ICloneable, Torderel.Framework.SettingsModel.ISettings
	{
		/// <summary>
		/// Defines the btnHintergrundfarbeFreierBereich1
		/// </summary>
		private int btnHintergrundfarbeFreierBereich1;

		/// <summary>
		/// Defines the btnHintergrundfarbeFreierBereich2
		/// </summary>
		private int btnHintergrundfarbeFreierBereich2;

		/// <summary>
		/// Defines the btnHintergrundfarbeHandelsrecht
		/// </summary>
		private int btnHintergrundfarbeHandelsrecht;

		/// <summary>
		/// Defines the btnHintergrundfarbeIfrs
		/// </summary>
		private int btnHintergrundfarbeIfrs;

		/// <summary>
		/// Defines the btnHintergrundfarbeKalkulatorik
		/// </summary>
		private int btnHintergrundfarbeKalkulatorik;

		/// <summary>
		/// Defines the btnHintergrundfarbeSteuerrecht
		/// </summary>
		private int btnHintergrundfarbeSteuerrecht;

		/// <summary>
		/// Defines the btnSchriftfarbeFreierBereich1
		/// </summary>
		private int btnSchriftfarbeFreierBereich1;

		/// <summary>
		/// Defines the btnSchriftfarbeFreierBereich2
		/// </summary>
		private int btnSchriftfarbeFreierBereich2;

		/// <summary>
		/// Defines the btnSchriftfarbeHandelsrecht
		/// </summary>
		private int btnSchriftfarbeHandelsrecht;

		/// <summary>
		/// Defines the btnSchriftfarbeIFRS
		/// </summary>
		private int btnSchriftfarbeIFRS;

		/// <summary>
		/// Defines the btnSchriftfarbeKalkulatorik
		/// </summary>
		private int btnSchriftfarbeKalkulatorik;

		/// <summary>
		/// Defines the btnSchriftfarbeSteuerrecht
		/// </summary>
		private int btnSchriftfarbeSteuerrecht;

		/// <summary>
		/// Defines the btnHintergrundfarbeInaktivHandelsrecht
		/// </summary>
		private int btnHintergrundfarbeInaktivHandelsrecht;

		/// <summary>
		/// Defines the btnHintergrundfarbeInaktivFreierBereich1
		/// </summary>
		private int btnHintergrundfarbeInaktivFreierBereich1;

		/// <summary>
		/// Defines the btnHintergrundfarbeInaktivFreierBereich2
		/// </summary>
		private int btnHintergrundfarbeInaktivFreierBereich2;

		/// <summary>
		/// Defines the btnHintergrundfarbeInaktivIfrs
		/// </summary>
		private int btnHintergrundfarbeInaktivIfrs;

		/// <summary>
		/// Defines the btnHintergrundfarbeInaktivKalkulatorik
		/// </summary>
		private int btnHintergrundfarbeInaktivKalkulatorik;

		/// <summary>
		/// Defines the btnHintergrundfarbeInaktivSteuerrecht
		/// </summary>
		private int btnHintergrundfarbeInaktivSteuerrecht;

		/// <summary>
		/// Defines the versionFarbeSettings
		/// </summary>
		private int versionFarbeSettings;

		/// <summary>
		/// Initializes a new instance of the <see cref="OptionenFarbeUserSettings"/> class.
		/// </summary>
		public OptionenFarbeUserSettings()
		{
			// Each colour is stored as an ARGB int, because Color itself does not serialize to XML
			// as a simple value. FromArgb with three arguments uses alpha 255. For example, (180,
			// 220, 105) becomes 0xFFB4DC69, which is negative as a signed int.
			this.btnHintergrundfarbeHandelsrecht = Color.FromArgb(180, 220, 105).ToArgb();
			this.btnHintergrundfarbeFreierBereich1 = Color.FromArgb(197, 129, 159).ToArgb();
			this.btnHintergrundfarbeFreierBereich2 = Color.FromArgb(236, 149, 4).ToArgb();
			this.btnHintergrundfarbeIfrs = Color.FromArgb(255, 238, 140).ToArgb();
			this.btnHintergrundfarbeKalkulatorik = Color.FromArgb(145, 200, 191).ToArgb();
			this.btnHintergrundfarbeSteuerrecht = Color.FromArgb(136, 171, 200).ToArgb();
			// The Inaktiv values are the background colours for the inactive state, one for each
			// area.
			this.btnHintergrundfarbeInaktivHandelsrecht = Color.FromArgb(224, 224, 224).ToArgb();
			this.btnHintergrundfarbeInaktivFreierBereich1 = Color.FromArgb(222, 192, 206).ToArgb();
			this.btnHintergrundfarbeInaktivFreierBereich2 = Color.FromArgb(253, 205, 129).ToArgb();
			this.btnHintergrundfarbeInaktivIfrs = Color.FromArgb(251, 250, 234).ToArgb();
			this.btnHintergrundfarbeInaktivKalkulatorik = Color.FromArgb(218, 237, 234).ToArgb();
			this.btnHintergrundfarbeInaktivSteuerrecht = Color.FromArgb(198, 214, 208).ToArgb();
			// Black with full alpha gives 0xFF000000, which equals -16777216. Every text colour
			// starts at this value.
			this.btnSchriftfarbeFreierBereich1 = Color.FromArgb(0, 0, 0).ToArgb();
			this.btnSchriftfarbeFreierBereich2 = Color.FromArgb(0, 0, 0).ToArgb();
			this.btnSchriftfarbeHandelsrecht = Color.FromArgb(0, 0, 0).ToArgb();
			this.btnSchriftfarbeIFRS = Color.FromArgb(0, 0, 0).ToArgb();
			this.btnSchriftfarbeKalkulatorik = Color.FromArgb(0, 0, 0).ToArgb();
			this.btnSchriftfarbeSteuerrecht = Color.FromArgb(0, 0, 0).ToArgb();

			// A fresh instance always carries version 5. A loaded file keeps its stored version,
			// because the setter accepts any value.
			this.versionFarbeSettings = 5;
		}

		/// <summary>
		/// Gets or sets the BtnHintergrundfarbeHandelsrecht.
		/// </summary>
		public int BtnHintergrundfarbeHandelsrecht
		{
			get
			{
				return this.btnHintergrundfarbeHandelsrecht;
			}

			set
			{
				this.btnHintergrundfarbeHandelsrecht = value;
			}
		}

		/// <summary>
		/// Gets or sets the BtnHintergrundfarbeSteuerrecht.
		/// </summary>
		public int BtnHintergrundfarbeSteuerrecht
		{
			get
			{
				return this.btnHintergrundfarbeSteuerrecht;
			}

			set
			{
				this.btnHintergrundfarbeSteuerrecht = value;
			}
		}

		/// <summary>
		/// Gets or sets the BtnHintergrundfarbeIfrs.
		/// </summary>
		public int BtnHintergrundfarbeIfrs
		{
			get
			{
				return this.btnHintergrundfarbeIfrs;
			}

			set
			{
				this.btnHintergrundfarbeIfrs = value;
			}
		}

		/// <summary>
		/// Gets or sets the BtnHintergrundfarbeKalkulatorik.
		/// </summary>
		public int BtnHintergrundfarbeKalkulatorik
		{
			get
			{
				return this.btnHintergrundfarbeKalkulatorik;
			}

			set
			{
				this.btnHintergrundfarbeKalkulatorik = value;
			}
		}

		/// <summary>
		/// Gets or sets the BtnHintergrundfarbeFreierBereich1.
		/// </summary>
		public int BtnHintergrundfarbeFreierBereich1
		{
			get
			{
				return this.btnHintergrundfarbeFreierBereich1;
			}

			set
			{
				this.btnHintergrundfarbeFreierBereich1 = value;
			}
		}

		/// <summary>
		/// Gets or sets the BtnHintergrundfarbeFreierBereich2.
		/// </summary>
		public int BtnHintergrundfarbeFreierBereich2
		{
			get
			{
				return this.btnHintergrundfarbeFreierBereich2;
			}

			set
			{
				this.btnHintergrundfarbeFreierBereich2 = value;
			}
		}

		/// <summary>
		/// Gets or sets the BtnSchriftfarbeHandelsrecht.
		/// </summary>
		public int BtnSchriftfarbeHandelsrecht
		{
			get
			{
				return this.btnSchriftfarbeHandelsrecht;
			}

			set
			{
				this.btnSchriftfarbeHandelsrecht = value;
			}
		}

		/// <summary>
		/// Gets or sets the BtnSchriftfarbeSteuerrecht.
		/// </summary>
		public int BtnSchriftfarbeSteuerrecht
		{
			get
			{
				return this.btnSchriftfarbeSteuerrecht;
			}

			set
			{
				this.btnSchriftfarbeSteuerrecht = value;
			}
		}

		/// <summary>
		/// Gets or sets the BtnSchriftfarbeIfrs.
		/// </summary>
		public int BtnSchriftfarbeIfrs
		{
			// The property is spelled Ifrs, but its backing field is spelled IFRS. Only the
			// property name appears in the XML.
			get
			{
				return this.btnSchriftfarbeIFRS;
			}

			set
			{
				this.btnSchriftfarbeIFRS = value;
			}
		}

		/// <summary>
		/// Gets or sets the BtnSchriftfarbeKalkulatorik.
		/// </summary>
		public int BtnSchriftfarbeKalkulatorik
		{
			get
			{
				return this.btnSchriftfarbeKalkulatorik;
			}

			set
			{
				this.btnSchriftfarbeKalkulatorik = value;
			}
		}

		/// <summary>
		/// Gets or sets the BtnSchriftfarbeFreierBereich1.
		/// </summary>
		public int BtnSchriftfarbeFreierBereich1
		{
			get
			{
				return this.btnSchriftfarbeFreierBereich1;
			}

			set
			{
				this.btnSchriftfarbeFreierBereich1 = value;
			}
		}

		/// <summary>
		/// Gets or sets the BtnSchriftfarbeFreierBereich2.
		/// </summary>
		public int BtnSchriftfarbeFreierBereich2
		{
			get
			{
				return this.btnSchriftfarbeFreierBereich2;
			}

			set
			{
				this.btnSchriftfarbeFreierBereich2 = value;
			}
		}

		/// <summary>
		/// Gets or sets the BtnHintergrundfarbeInaktivHandelsrecht.
		/// </summary>
		public int BtnHintergrundfarbeInaktivHandelsrecht
		{
			get
			{
				return this.btnHintergrundfarbeInaktivHandelsrecht;
			}

			set
			{
				this.btnHintergrundfarbeInaktivHandelsrecht = value;
			}
		}

		/// <summary>
		/// Gets or sets the BtnHintergrundfarbeInaktivFreierBereich1.
		/// </summary>
		public int BtnHintergrundfarbeInaktivFreierBereich1
		{
			get
			{
				return this.btnHintergrundfarbeInaktivFreierBereich1;
			}

			set
			{
				this.btnHintergrundfarbeInaktivFreierBereich1 = value;
			}
		}

		/// <summary>
		/// Gets or sets the BtnHintergrundfarbeInaktivFreierBereich2.
		/// </summary>
		public int BtnHintergrundfarbeInaktivFreierBereich2
		{
			get
			{
				return this.btnHintergrundfarbeInaktivFreierBereich2;
			}

			set
			{
				this.btnHintergrundfarbeInaktivFreierBereich2 = value;
			}
		}

		/// <summary>
		/// Gets or sets the BtnHintergrundfarbeInaktivIfrs.
		/// </summary>
		public int BtnHintergrundfarbeInaktivIfrs
		{
			get
			{
				return this.btnHintergrundfarbeInaktivIfrs;
			}

			set
			{
				this.btnHintergrundfarbeInaktivIfrs = value;
			}
		}

		/// <summary>
		/// Gets or sets the BtnHintergrundfarbeInaktivKalkulatorik.
		/// </summary>
		public int BtnHintergrundfarbeInaktivKalkulatorik
		{
			get
			{
				return this.btnHintergrundfarbeInaktivKalkulatorik;
			}

			set
			{
				this.btnHintergrundfarbeInaktivKalkulatorik = value;
			}
		}

		/// <summary>
		/// Gets or sets the BtnHintergrundfarbeInaktivSteuerrecht.
		/// </summary>
		public int BtnHintergrundfarbeInaktivSteuerrecht
		{
			get
			{
				return this.btnHintergrundfarbeInaktivSteuerrecht;
			}

			set
			{
				this.btnHintergrundfarbeInaktivSteuerrecht = value;
			}
		}

		/// <summary>
		/// Gets or sets the VersionFarbeSettings.
		/// </summary>
		public int VersionFarbeSettings
		{
			get
			{
				return this.versionFarbeSettings;
			}

			set
			{
				this.versionFarbeSettings = value;
			}
		}

		/// <summary>
		/// The Equals.
		/// </summary>
		/// <param name="obj">The obj<see cref="object"/>.</param>
		/// <returns>The <see cref="bool"/>.</returns>
		public override bool Equals(object obj)
		{
			// A null argument or one of another type becomes null and is handled below.
			var oveS = obj as OptionenFarbeUserSettings;

			if (oveS == this)
			{
				return true;
			}

			if (oveS == null)
			{
				return false;
			}

			// All eighteen colour ints and the version must match. When a colour field is added,
			// it must be added here and in Clone, or comparisons and copies will silently ignore
			// it.
			return this.btnHintergrundfarbeHandelsrecht == oveS.btnHintergrundfarbeHandelsrecht && this.btnHintergrundfarbeSteuerrecht == oveS.btnHintergrundfarbeSteuerrecht && this.btnHintergrundfarbeIfrs == oveS.btnHintergrundfarbeIfrs && this.btnHintergrundfarbeKalkulatorik == oveS.btnHintergrundfarbeKalkulatorik && this.btnHintergrundfarbeFreierBereich1 == oveS.btnHintergrundfarbeFreierBereich1 && this.btnHintergrundfarbeFreierBereich2 == oveS.btnHintergrundfarbeFreierBereich2 && this.btnSchriftfarbeHandelsrecht == oveS.btnSchriftfarbeHandelsrecht && this.btnSchriftfarbeSteuerrecht == oveS.btnSchriftfarbeSteuerrecht && this.btnSchriftfarbeIFRS == oveS.btnSchriftfarbeIFRS && this.btnSchriftfarbeKalkulatorik == oveS.btnSchriftfarbeKalkulatorik && this.btnSchriftfarbeFreierBereich1 == oveS.btnSchriftfarbeFreierBereich1 && this.btnSchriftfarbeFreierBereich2 == oveS.btnSchriftfarbeFreierBereich2 && this.btnHintergrundfarbeInaktivHandelsrecht == oveS.btnHintergrundfarbeInaktivHandelsrecht && this.btnHintergrundfarbeInaktivFreierBereich1 == oveS.btnHintergrundfarbeInaktivFreierBereich1 && this.btnHintergrundfarbeInaktivFreierBereich2 == oveS.btnHintergrundfarbeInaktivFreierBereich2 && this.btnHintergrundfarbeInaktivIfrs == oveS.btnHintergrundfarbeInaktivIfrs && this.btnHintergrundfarbeInaktivKalkulatorik == oveS.btnHintergrundfarbeInaktivKalkulatorik && this.btnHintergrundfarbeInaktivSteuerrecht == oveS.btnHintergrundfarbeInaktivSteuerrecht && this.versionFarbeSettings == oveS.versionFarbeSettings;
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
			// This copies every colour field and the version. The constructor defaults are
			// overwritten here.
			var clone = new OptionenFarbeUserSettings()
			{
				btnHintergrundfarbeHandelsrecht = this.btnHintergrundfarbeHandelsrecht,
				btnHintergrundfarbeFreierBereich1 = this.btnHintergrundfarbeFreierBereich1,
				btnHintergrundfarbeFreierBereich2 = this.btnHintergrundfarbeFreierBereich2,
				btnHintergrundfarbeIfrs = this.btnHintergrundfarbeIfrs,
				btnHintergrundfarbeKalkulatorik = this.btnHintergrundfarbeKalkulatorik,
				btnHintergrundfarbeSteuerrecht = this.btnHintergrundfarbeSteuerrecht,
				btnSchriftfarbeFreierBereich1 = this.btnSchriftfarbeFreierBereich1,
				btnSchriftfarbeFreierBereich2 = this.btnSchriftfarbeFreierBereich2,
				btnSchriftfarbeHandelsrecht = this.btnSchriftfarbeHandelsrecht,
				btnSchriftfarbeIFRS = this.btnSchriftfarbeIFRS,
				btnSchriftfarbeKalkulatorik = this.btnSchriftfarbeKalkulatorik,
				btnSchriftfarbeSteuerrecht = this.btnSchriftfarbeSteuerrecht,
				btnHintergrundfarbeInaktivHandelsrecht = this.btnHintergrundfarbeInaktivHandelsrecht,
				btnHintergrundfarbeInaktivFreierBereich1 = this.btnHintergrundfarbeInaktivFreierBereich1,
				btnHintergrundfarbeInaktivFreierBereich2 = this.btnHintergrundfarbeInaktivFreierBereich2,
				btnHintergrundfarbeInaktivIfrs = this.btnHintergrundfarbeInaktivIfrs,
				btnHintergrundfarbeInaktivKalkulatorik = this.btnHintergrundfarbeInaktivKalkulatorik,
				btnHintergrundfarbeInaktivSteuerrecht = this.btnHintergrundfarbeInaktivSteuerrecht,
				versionFarbeSettings = this.versionFarbeSettings,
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
