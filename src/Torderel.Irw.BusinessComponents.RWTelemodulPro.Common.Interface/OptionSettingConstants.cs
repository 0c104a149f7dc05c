/*
 * Settings keys held as compile-time string constants: ten end in .Prg and ten in .Eor, covering
 * the same option areas, plus two short names. Each key is the full string value, so the value
 * decides which setting is reached and the constant's name does not.
 */
namespace Torderel.Irw.BusinessComponents.RWTelemodulPro.Common.Interface
{
	public static class OptionSettingConstants
	{
		/// <summary>
		/// Because these are const, each value is copied into calling assemblies when they compile.
		/// Changing a value therefore needs every assembly that uses it to be rebuilt, or old and
		/// new keys will differ.
		/// </summary>
		public const string PrgOptionSettingKeyUebermittler = "Torderel.Irw.BusinessComponents.RWTelemodulPro.Common.Interface.OptionenUebermittlerUserSettings.Prg";
		/// <summary>
		/// Renaming a constant leaves the key unchanged, but editing any character of the string
		/// points callers at a different setting.
		/// </summary>
		public const string PrgOptionSettingKeyRegister = "Torderel.Irw.BusinessComponents.RWTelemodulPro.Common.Interface.PrgOptionSettingKeyRegister.Prg";
		public const string PrgOptionSettingKeyAllgemein = "Torderel.Irw.BusinessComponents.RWTelemodulPro.Common.Interface.OptionenAllgemeinUserSettings.Prg";
		public const string PrgOptionSettingKeyVerfahren = "Torderel.Irw.BusinessComponents.RWTelemodulPro.Common.Interface.OptionenVerfahrenUserSettings.Prg";
		public const string PrgOptionSettingKeyPfade = "Torderel.Irw.BusinessComponents.RWTelemodulPro.Common.Interface.OptionenPfadeUserSettings.Prg";
		public const string PrgOptionSettingKeyProxy = "Torderel.Irw.BusinessComponents.RWTelemodulPro.Common.Interface.OptionenProxyUserSettings.Prg";
		public const string PrgOptionSettingKeyAusgabe = "Torderel.Irw.BusinessComponents.RWTelemodulPro.Common.Interface.OptionenAusgabeUserSettings.Prg";
		public const string PrgOptionSettingKeyMandant = "Torderel.Irw.BusinessComponents.RWTelemodulPro.Common.Interface.OptionenMandantUserSettings.Prg";
		public const string PrgOptionSettingKeyBerater = "Torderel.Irw.BusinessComponents.RWTelemodulPro.Common.Interface.OptionenBeraterUserSettings.Prg";
		public const string PrgOptionSettingKeyUnternehmer = "Torderel.Irw.BusinessComponents.RWTelemodulPro.Common.Interface.OptionenUnternehmerUserSettings.Prg";
		/// <summary>
		/// The Eor keys start here, one per option area matching the Prg set above, and every one
		/// ends in .Eor.
		/// </summary>
		public const string EorOptionSettingKeyUebermittler = "Torderel.Irw.BusinessComponents.RWTelemodulPro.Common.Interface.OptionenUebermittlerUserSettings.Eor";
		public const string EorOptionSettingKeyRegister = "Torderel.Irw.BusinessComponents.RWTelemodulPro.Common.Interface.OptionenRegisterUserSettings.Eor";
		public const string EorOptionSettingKeyAllgemein = "Torderel.Irw.BusinessComponents.RWTelemodulPro.Common.Interface.OptionenAllgemeinUserSettings.Eor";
		public const string EorOptionSettingKeyVerfahren = "Torderel.Irw.BusinessComponents.RWTelemodulPro.Common.Interface.OptionenVerfahrenUserSettings.Eor";
		public const string EorOptionSettingKeyPfade = "Torderel.Irw.BusinessComponents.RWTelemodulPro.Common.Interface.OptionenPfadeUserSettings.Eor";
		public const string EorOptionSettingKeyProxy = "Torderel.Irw.BusinessComponents.RWTelemodulPro.Common.Interface.OptionenProxyUserSettings.Eor";
		public const string EorOptionSettingKeyAusgabe = "Torderel.Irw.BusinessComponents.RWTelemodulPro.Common.Interface.OptionenAusgabeUserSettings.Eor";
		public const string EorOptionSettingKeyMandant = "Torderel.Irw.BusinessComponents.RWTelemodulPro.Common.Interface.OptionenMandantUserSettings.Eor";
		public const string EorOptionSettingKeyBerater = "Torderel.Irw.BusinessComponents.RWTelemodulPro.Common.Interface.OptionenBeraterUserSettings.Eor";
		public const string EorOptionSettingKeyUnternehmer = "Torderel.Irw.BusinessComponents.RWTelemodulPro.Common.Interface.OptionenUnternehmerUserSettings.Eor";
		/// <summary>
		/// UserRWT and KanzleiRWT are short plain names, not namespace-qualified like the keys
		/// above.
		/// </summary>
		public const string UserRWT = "UserRWT";
		public const string KanzleiRWT = "KanzleiRWT";
	}
}
