namespace Torderel.Irw.SystemComponents.Common.DataAccessIndependent.Interface
{
    /// <summary>
    /// Struktur OptionenDatenpfadeSettingsConstants.Properties.
    /// </summary>
    public struct OptionenDatenpfadeSettingsConstants
    {
        /// <summary>
        /// Struktur OptionenDatenpfadeSettingsConstants.Properties
        /// </summary>
        public struct Properties
        {
            /// <summary>
            /// TextBox 'Daten' in der Karteikarte 'Datenpfade'.
            /// </summary>
            public const string Datenpfad = "Datenpfad";
            /// <summary>
            /// Textbox 'Belegbild' in der Karteikarte Datenpfad.
            /// </summary>
            public const string BelegDatenpfad = "BelegDatenpfad";
            /// <summary>
            /// Textbox 'Zielpfad' in der Karteikarte 'Datenpfade'.
            /// </summary>
            public const string IndividuellerExportDatenpfad = "IndividuellerExportDatenpfad";
            /// <summary>
            /// Checkbox 'Individueller Zielpfad' in der Karteikarte 'Datenpfade'.
            /// </summary>
            public const string CheckIndividuellerExportDatenpfad = "CheckIndividuellerExportDatenpfad";
            /// <summary>
            /// Der Text, der bei einer Änderung ausgegeben wird.
            /// </summary>
            public const string Change = "Changestatus";

        }
    }
}
