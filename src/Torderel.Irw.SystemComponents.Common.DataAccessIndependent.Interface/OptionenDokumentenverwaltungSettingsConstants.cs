namespace Torderel.Irw.SystemComponents.Common.DataAccessIndependent.Interface
{
    /// <summary>
    /// Struktur OptionenDokumentenverwaltungSettingsConstants.Properties.
    /// </summary>
    public struct OptionenDokumentenverwaltungSettingsConstants
    {
        /// <summary>
        /// Struktur OptionenDokumentenverwaltungSettingsConstants.Properties
        /// </summary>
        public struct Properties
        {
            /// <summary>
            /// SettingsPropertie 'CheckSchreibschutzAlleDoks'.
            /// </summary>
            public const string StrCheckSchreibschutzAlleDoks = "CheckSchreibschutzAlleDoks";
            /// <summary>
            /// SettingsPropertie 'CheckDialogDokverwAnzeigen'.
            /// </summary>
            public const string StrCheckDialogDokverwAnzeigen = "CheckDialogDokverwAnzeigen";
            /// <summary>
            /// SettingsPropertie 'CheckPaketname'.
            /// </summary>
            public const string StrCheckPaketname = "CheckPaketname";
            /// <summary>
            /// SettingsPropertie 'ComboDateiFormatBuchJa'.
            /// </summary>
            public const string CheckComboDateiFormatBuchJa = "ComboDateiFormatBuchJa";
            /// <summary>
            /// SettingsPropertie 'CheckComboKost'.
            /// </summary>
            public const string CheckComboKost = "ComboDateiFormatKost";
            /// <summary>
            /// SettingsPropertie 'CheckComboAnlag'.
            /// </summary>
            public const string CheckComboAnlag = "ComboDateiFormatAnlag";
            /// <summary>
            /// SettingsPropertie 'CheckAlleAuswertungsgruppen'.
            /// </summary>
            public const string CheckAlleAuswertungsgruppen = "CheckAlleAuswertungsgruppen";
        }
    }
}
