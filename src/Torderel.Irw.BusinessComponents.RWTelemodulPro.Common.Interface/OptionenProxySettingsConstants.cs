/*
 * Names of the HTTP proxy option properties: use flag, address, port, user and password.
 */
namespace Torderel.Irw.BusinessComponents.RWTelemodulPro.Common.Interface
{
	public struct OptionenProxySettingsConstants
	{
		public struct Properties
		{
			public const string CheckHttpProxyVerwenden = "CheckHttpProxyVerwenden";
			public const string StrProxyAdresse = "StrProxyAdresse";
			public const string StrProxyPort = "StrProxyPort";
			public const string StrProxyUser = "StrProxyUser";
			/// <summary>
			/// The value is ProxyPasswort, without the Str prefix that the constant name carries.
			/// </summary>
			public const string StrProxyPasswort = "ProxyPasswort";
		}
	}
}
