/*
 * Names of the path option properties: the source-file choice and paths for source files, backup,
 * database, data and the VerwaltungPW database.
 */
namespace Torderel.Irw.BusinessComponents.RWTelemodulPro.Common.Interface
{
	public struct OptionenPfadeSettingsConstants
	{
		public struct Properties
		{
			public const string RadioQuelldateien = "RadioQuelldateien";
			public const string StrQuelldateienPfad = "StrQuelldateienPfad";
			public const string StrSichernNachQuelldateien = "StrSichernNachQuelldateien";
			public const string StrDatenbankPfad = "StrDatenbankPfad";
			public const string StrDatenPfad = "StrDatenPfad";
			public const string StrDatenbankPfadVerwaltungPW = "StrDatenbankPfadVerwaltungPW";
		}
	}
}
