/*
 * Loads and stores ISettings objects by settings key and user-settings constant, optionally scoped
 * by tab options and a service flag. It also reads document-organisation and export defaults into
 * caller arrays, fills standard data paths, and runs the Trafo steps for the Eor and ini settings.
 */
using Torderel.Framework.SettingsModel;
using System.Collections.ObjectModel;
namespace Torderel.Irw.BusinessComponents.RWTelemodulPro.Common.Interface
{
	public interface ITmProgrammEinstellungenService
	{
		/// <summary>
		/// The constraint TSettings : ISettings lets one method return whichever settings type the
		/// caller names.
		/// </summary>
		TSettings GetUserSettings<TSettings>(string settingsKey, string userSettingsConstant) where TSettings : ISettings;
		TSettings GetUserSettings<TSettings>(Collection<IRegisterkarte> collectionOptions, string settingsKey, string userSettingsConstant, bool runAsService) where TSettings : ISettings;
		void PutUserSettings(ISettings settingsToWrite, string settingsKey, string userSettingsConstant);
		/// <summary>
		/// bIgnoreNuko is the only difference from the overload above.
		/// </summary>
		void PutUserSettings(ISettings settingsToWrite, string settingsKey, bool bIgnoreNuko, string userSettingsConstant);
		void PutUserSettings(ISettings settingsToWrite, Collection<IRegisterkarte> collectionOptions, string settingsKey, string userSettingsConstant);
		/// <summary>
		/// This overload returns nothing and takes no ref or out parameter, so it can hand results
		/// back only through the array the caller passes. The next overload returns a Collection
		/// instead.
		/// </summary>
		void GetDokorgSettings(int nDmssystem, int nAuswertungsidAlt, string strGuid, string[] strpDokorgSetting);
		Collection<string> GetDokorgSettings(int nDmssystem, int nAuswertungsidAlt, string strGuid);
		/// <summary>
		/// These bool-returning reads follow the same pattern: the caller supplies the string array
		/// that receives the values.
		/// </summary>
		bool ReadKareDefaultDokorgProperties(int nDmssystem, int nAuswertungsidAlt, string[] strDokorgSettings);
		void ReadExportDefaultProperties();
		bool ReadExportDefaultItem(int nExportAuswertungsid, string[] strExportSetting);
		bool GetExportItem(int nExportAuswertungsid, string[] strExportSetting);
		void GetStandardKanzleiDatenpfade(string strTelemodul, string strZMOnline);
		void TrafoEorEinstellungen();
		void TrafoIniEinstellungen();
	}
}
