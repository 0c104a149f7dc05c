namespace Torderel.Irw.SystemComponents.Common.DataAccessIndependent.Interface
{
    /// <summary>
    /// Struktur OptionenAusgebenSettingsConstants.Properties.
    /// </summary>
    public struct OptionenAusgebenSettingsConstants
    {
        /// <summary>
        /// Struktur OptionenAusgebenSettingsConstants.Properties
        /// </summary>
        public struct Properties
        {
            /// <summary>
            /// Checkbox 'Druckaufträge zusammenhalten' in der Karteikarte 'Ausgeben'.
            /// </summary>
            public const string StrCheckDruckauftraegeZusammenhalten = "CheckDruckauftraegeZusammenhalten";
            /// <summary>
            /// Checkbox 'Einzeldokumente kostenstellenweise ausgeben' in der Karteikarte 'Ausgeben'.
            /// </summary>
            public const string StrCheckEinzeldokumenteKostenstelle = "CheckEinzeldokumenteKostenstelle";
            /// <summary>
            /// Checkbox 'Im Hintergrund ausgeben' in der Karteikarte 'Ausgeben'.
            /// </summary>
            public const string StrCheckAusgebenImHintergrund = "CheckAusgebenImHintergrund";
            /// <summary>
            /// Formularauswahl für PDF die SideBar.
            /// </summary>
            public const string StrPdfAuswahlId = "PdfAuswahlId";
        }
    }
}
