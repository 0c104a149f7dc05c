/*
 * Names of the Mandant option properties: a data-import checkbox, a cross-default checkbox and
 * four text fields.
 */
namespace Torderel.Irw.BusinessComponents.RWTelemodulPro.Common.Interface
{
	public struct OptionenMandantSettingsConstants
	{
		public struct Properties
		{
			public const string CheckBoxDatenEinsteuern = "CheckBoxDatenEinsteuern";
			public const string CheckBoxAktivierungUebergreifendeVorbelegungGilt = "CheckBoxAktivierungUebergreifendeVorbelegungGilt";
			/// <summary>
			/// These text values carry a StrMandant prefix, unlike the plain StrName or StrVorname
			/// used in the Berater and Unternehmer sets.
			/// </summary>
			public const string StrMandantVorname = "StrMandantVorname";
			public const string StrMandantName = "StrMandantName";
			public const string StrMandantMandantennummer = "StrMandantMandantennummer";
			public const string StrMandantBearbeiter = "StrMandantBearbeiter";
		}
	}
}
