/*
 * Names of the procedure option properties: the transfer-procedure choice, the authentication-type
 * choice and three authentication fields.
 */
namespace Torderel.Irw.BusinessComponents.RWTelemodulPro.Common.Interface
{
	public struct OptionenVerfahrenSettingsConstants
	{
		public struct Properties
		{
			public const string RadioUebermittlungsVerfahren = "RadioUebermittlungsVerfahren";
			public const string RadioAuthentifizierungsart = "RadioAuthentifizierungsart";
			public const string StrAuthentifizierungsartDatei = "StrAuthentifizierungsartDatei";
			/// <summary>
			/// The value is spelled Authentifizierungart, without the s in its neighbours, so
			/// anything matching on it needs that exact spelling.
			/// </summary>
			public const string StrAuthentifizierungartElsterStick = "StrAuthentifizierungartElsterStick";
			public const string StrAuthentifizierungsartSmartcard = "StrAuthentifizierungsartSmartcard";
		}
	}
}
