/*
 * Names of the Berater option properties: three radio choices, two suppression checkboxes and the
 * name, address, PO-box, phone, email and label fields.
 */
namespace Torderel.Irw.BusinessComponents.RWTelemodulPro.Common.Interface
{
	public struct OptionenBeraterSettingsConstants
	{
		public struct Properties
		{
			/// <summary>
			/// Many values here also appear in OptionenUebermittlerSettingsConstants and
			/// OptionenUnternehmerSettingsConstants, so a value alone does not show which option
			/// area it came from.
			/// </summary>
			public const string RadioButtonMandantAusRWProgramm = "RadioButtonMandantAusRWProgramm";
			public const string RadioButtonBeraterAusRWProgramm = "RadioButtonBeraterAusRWProgramm";
			public const string RadioButtonDatenEinsteuern = "RadioButtonDatenEinsteuern";
			/// <summary>
			/// The constant's name lacks Aktivierung but its value contains it; code matching on
			/// the string must use the value as written.
			/// </summary>
			public const string RadioButtonUebergreifendeVorbelegungGilt = "RadioButtonAktivierungUebergreifendeVorbelegungGilt";
			public const string CheckBoxNummerUnterdruecken = "CheckBoxNummerUnterdruecken";
			public const string CheckBoxEmailUnterdruecken = "CheckBoxEmailUnterdruecken";
			public const string StrVorname = "StrVorname";
			public const string StrName = "StrName";
			public const string StrNamensvorsatz = "StrNamensvorsatz";
			public const string StrNamenszusatz = "StrNamenszusatz";
			public const string StrStrasse = "StrStrasse";
			public const string StrHausnummer = "StrHausnummer";
			public const string StrHausnummernZusatz = "StrHausnummernZusatz";
			public const string StrAnschriftzusatz = "StrAnschriftzusatz";
			public const string StrPostleitzahl = "StrPostleitzahl";
			public const string StrOrt = "StrOrt";
			public const string StrAuslandsPlz = "StrAuslandsPlz";
			public const string StrLand = "StrLand";
			public const string StrPostfachPlz = "StrPostfachPlz";
			public const string StrPostfachOrt = "StrPostfachOrt";
			public const string StrPostfach = "StrPostfach";
			public const string StrPostfachGKPlz = "StrPostfachGKPlz";
			public const string StrTelefonNummer = "StrTelefonNummer";
			public const string StrEmailAdresse = "StrEmailAdresse";
			public const string StrBezeichnung = "StrBezeichnung";
		}
	}
}
