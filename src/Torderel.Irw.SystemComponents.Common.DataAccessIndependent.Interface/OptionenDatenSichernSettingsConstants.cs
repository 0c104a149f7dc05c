namespace Torderel.Irw.SystemComponents.Common.DataAccessIndependent.Interface
{
    /// <summary>
    /// Struktur OptionenDatenSichernSettingsConstants.Properties.
    /// </summary>
    public struct OptionenDatenSichernSettingsConstants
    {
        /// <summary>
        /// Struktur OptionenDatenSichernSettingsConstants.Properties
        /// </summary>
        public struct Properties
        {
            /// <summary>
            /// Checkbox 'Kostenprüfungssätze lesen' in der Karteikarte 'Datensicherung'.
            /// </summary>
            public const string StrCheckKostPrueflesen = "CheckKostPrueflesen";
        }
    }
}
