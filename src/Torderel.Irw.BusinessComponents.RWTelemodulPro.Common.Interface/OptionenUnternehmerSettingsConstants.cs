/*
 * Names of the Unternehmer option properties: import and cross-default checkboxes, two suppression
 * checkboxes and the full name, address, PO-box, phone and email fields.
 */
namespace Torderel.Irw.BusinessComponents.RWTelemodulPro.Common.Interface
{
	public struct OptionenUnternehmerSettingsConstants
	{
		public struct Properties
		{
			/// <summary>
			/// These two values equal those in OptionenMandantSettingsConstants.
			/// </summary>
			public const string CheckBoxDatenEinsteuern = "CheckBoxDatenEinsteuern";
			public const string CheckBoxAktivierungUebergreifendeVorbelegungGilt = "CheckBoxAktivierungUebergreifendeVorbelegungGilt";
			/// <summary>
			/// From here on the values match the Berater set, apart from the radio buttons and
			/// StrBezeichnung, which are not present here.
			/// </summary>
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
		}
	}
}
