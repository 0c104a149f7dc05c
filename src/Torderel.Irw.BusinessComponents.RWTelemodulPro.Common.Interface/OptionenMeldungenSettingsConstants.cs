/*
 * Names of the message and data-transfer option properties, plus a marker for the ini conversion.
 */
namespace Torderel.Irw.BusinessComponents.RWTelemodulPro.Common.Interface
{
	public struct OptionenMeldungenSettingsConstants
	{
		public struct Properties
		{
			/// <summary>
			/// Several values drop the Str prefix of their constant names, and
			/// StrDatenuebergabeDatenbank maps to a value that starts with Check. Any lookup uses
			/// the value.
			/// </summary>
			public const string StrCheckBeiJederUebermittlungNachUpdatesSuchen = "CheckBeiJederUebermittlungNachUpdatesSuchen";
			public const string StrCheckMeldungenAusgebenDirektUebertragung = "CheckMeldungenAusgebenDirektUebertragung";
			public const string StrCheckMeldungenAusgebenGespeicherteDaten = "CheckMeldungenAusgebenGespeicherteDaten";
			public const string StrCheckDatenuebergabeDatei = "CheckDatenuebergabeDatei";
			public const string StrDatenuebergabeDatenbank = "CheckDatenuebergabeDatenbank";
			public const string StrIniTrafoExecuted = "StrIniTrafoExecuted";
		}
	}
}
