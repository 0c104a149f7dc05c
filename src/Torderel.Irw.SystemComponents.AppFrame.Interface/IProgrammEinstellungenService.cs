namespace Torderel.Irw.SystemComponents.AppFrame.Interface
{
    using Torderel.Framework.SettingsModel;

    /// <summary>
    /// The program settings service as the reports ask for it: the user's option settings under
    /// a settings key, and the document-organisation and export entries of an evaluation group.
    /// The program's settings service implements it.
    /// </summary>
    public interface IProgrammEinstellungenService
    {
        /// <summary>
        /// Reads the user settings stored under <paramref name="settingsKey"/> (one of the
        /// ProgrammEinstellungen option setting keys).
        /// </summary>
        TSettings GetUserSettings<TSettings>(string settingsKey) where TSettings : ISettings;

        /// <summary>
        /// Fills <paramref name="strpDokorgSetting"/> with the document-organisation settings of
        /// the given system and evaluation group (0 the defaults, -1 the entry of
        /// <paramref name="strGuid"/>).
        /// </summary>
        void GetDokorgSettings(int nDmssystem, int nAuswertungsidAlt, string strGuid, string[] strpDokorgSetting);

        /// <summary>
        /// Fills <paramref name="strExportSetting"/> with the export settings of the evaluation
        /// group (0 the defaults) and tells whether an entry was found.
        /// </summary>
        bool GetExportItem(int nExportAuswertungsid, string[] strExportSetting);
    }
}
