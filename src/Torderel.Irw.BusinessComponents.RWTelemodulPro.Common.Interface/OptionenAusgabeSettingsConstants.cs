/*
 * Names of the output option properties, grouped under the nested Properties struct.
 */
namespace Torderel.Irw.BusinessComponents.RWTelemodulPro.Common.Interface
{
	/// <summary>
	/// Neither struct has instance fields, only constants, so members are reached by path, for
	/// example OptionenAusgabeSettingsConstants.Properties.CheckBoxDirektdruck.
	/// </summary>
	public struct OptionenAusgabeSettingsConstants
	{
		public struct Properties
		{
			public const string RadioElsterProtokoll = "radioElsterProtokoll";
			public const string RadioTorderelProtokoll = "radioTorderelProtokoll";
			public const string TextBoxExemplareAnzahl = "textBoxExemplareAnzahl";
			public const string CheckBoxExemplareUebergreifendeVorbelegungGilt = "checkBoxExemplareUebergreifendeVorbelegungGilt";
			/// <summary>
			/// This value starts with Str while the others begin with a lower-case control prefix.
			/// </summary>
			public const string StrDatenpfadFuerPdfDateien = "StrDatenpfadFuerPdfDateien";
			public const string ButtonPdfProfilFuerTorderelProtokoll = "buttonPdfProfilFuerTorderelProtokoll";
			public const string CheckBoxProfilUebergreifendeVorbelegungGilt = "checkBoxProfilUebergreifendeVorbelegungGilt";
			public const string CheckBoxDirektdruck = "checkBoxDirektdruck";
			public const string CheckBoxDruckUebergreifendeVorbelegungGilt = "checkBoxDruckUebergreifendeVorbelegungGilt";
		}
	}
}
