namespace Torderel.Irw.SystemComponents.Common.DataAccessIndependent.Interface
{
    /// <summary>
    /// Struktur OptionenBuchungsErfassungSettingsConstants.Properties.
    /// </summary>
    public struct OptionenBuchungsErfassungSettingsConstants
    {
        /// <summary>
        /// Struktur OptionenBuchungsErfassungSettingsConstants.Properties.
        /// </summary>
        public struct Properties
        {
            /// <summary>
            /// Checkbox 'Kontierung SKR 14 verwenden' in der Karteikarte 'Buchungsstapel Eingabe'.
            /// </summary>
            public const string StrCheckEingabePersundSach = "CheckEingabePersundSach";
            /// <summary>
            /// Checkbox 'Plan-Kontiert' in der Karteikarte 'Buchungsstapel Eingabe'.
            /// </summary>
            public const string StrCheckKontierungSkr14 = "CheckKontierungSkr14";
        }
    }
}
