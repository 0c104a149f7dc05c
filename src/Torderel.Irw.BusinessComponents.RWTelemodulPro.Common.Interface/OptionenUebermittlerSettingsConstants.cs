/*
 * Names of the Uebermittler option properties: three radio choices, two suppression checkboxes and
 * the name, street, postcode, town, phone and email fields.
 */
namespace Torderel.Irw.BusinessComponents.RWTelemodulPro.Common.Interface
{
	public struct OptionenUebermittlerSettingsConstants
	{
		public struct Properties
		{
			public const string RadioButtonMandantAusRWProgramm = "RadioButtonMandantAusRWProgramm";
			public const string RadioButtonBeraterAusRWProgramm = "RadioButtonBeraterAusRWProgramm";
			public const string RadioButtonDatenEinsteuern = "RadioButtonDatenEinsteuern";
			/// <summary>
			/// As in the Berater set, the name lacks Aktivierung while the value contains it.
			/// </summary>
			public const string RadioButtonUebergreifendeVorbelegungGilt = "RadioButtonAktivierungUebergreifendeVorbelegungGilt";
			public const string CheckBoxNummerUnterdruecken = "CheckBoxNummerUnterdruecken";
			public const string CheckBoxEmailUnterdruecken = "CheckBoxEmailUnterdruecken";
			public const string StrName = "StrName";
			public const string StrStrasse = "StrStrasse";
			public const string StrPostleitzahl = "StrPostleitzahl";
			public const string StrOrt = "StrOrt";
			public const string StrTelefonNummer = "StrTelefonNummer";
			public const string StrEmailAdresse = "StrEmailAdresse";
		}
	}
}
