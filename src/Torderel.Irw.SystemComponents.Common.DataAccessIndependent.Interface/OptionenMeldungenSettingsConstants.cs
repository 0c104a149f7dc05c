namespace Torderel.Irw.SystemComponents.Common.DataAccessIndependent.Interface
{
    /// <summary>
    /// Struktur OptionenMeldungenSettingsConstants.Properties.
    /// </summary>
    public struct OptionenMeldungenSettingsConstants
    {
        /// <summary>
        /// Struktur OptionenMeldungenSettingsConstants.Properties
        /// </summary>
        public struct Properties
        {
            /// <summary>
            /// Schlüsselwort für die Checkbox 'Hinweise anzeigen' in der Karteikarte 'Meldungen'.
            /// </summary>
            public const string StrCheckHinweiseAnzeigen = "CheckHinweiseAnzeigen";
            /// <summary>
            /// Checkbox 'Hinweis, daß der Gegenstandswert eines neu angelegten' in der Karteikarte 'Meldungen'.
            /// </summary>
            public const string StrCheckInventarInfoGegenstandswert = "CheckInventarInfoGegenstandswert";
            /// <summary>
            /// Checkbox 'Auf dem Anlageninventarauswahlfenster keine Handelsbilanz anzeigen' in der Karteikarte 'Meldungen'.
            /// </summary>
            public const string StrCheckInventarAuswahlfensterkeineHandelsbilanz = "CheckInventarAuswahlfensterkeineHandelsbilanz";
            /// <summary>
            /// Checkbox 'Auf dem Anlageninventarauswahlfenster die Sicherheitsabfrage' in der Karteikarte 'Meldungen'.
            /// </summary>
            public const string StrCheckInventarSicherheitsabfrageNeuanlageVorjahr = "CheckInventarSicherheitsabfrageNeuanlageVorjahr";
            /// <summary>
            /// Checkbox 'Enter-Sprung-Inventar' in der Karteikarte 'Meldungen'.
            /// </summary>
            public const string StrCheckInventarEnterSprungKost = "CheckInventarEnterSprungKost";
            /// <summary>
            /// Hinweis Inventar-Vorjahresdaten von Periodischem Exemplar auf Intermediär’ in der Karteikarte 'Meldungen'.
            /// </summary>
            public const string StrCheckInventarHinweisInventarVorjahr = "CheckInventarHinweiseInventarVorjahr";
            /// <summary>
            /// Checkbox 'Autospeichern Inventar' in der Karteikarte 'Meldungen'.
            /// </summary>
            public const string StrCheckInventarAutospeichernInventar = "CheckInventarAutospeichernInventar";
             
            /// <summary>
            /// Checkbox 'Kontenvorbelegung Inventar neu' in der Karteikarte 'Meldungen'.
            /// </summary>
            public const string StrCheckKontenvorbelegungInventarNeu = "CheckKontenvorbelegungInventarNeu";
        }
    }
}
