namespace Torderel.Irw.SystemComponents.Reports.InternalShares
{
	/// <summary>
	/// Enhält Konstanten für Events
	/// </summary>
	internal static class EventConstants
	{
		/// <summary>
		/// Ok-Button im Test-Dialog an der Ausgabesteuerung wurde gepressd
		/// </summary>
		internal const string PrintTestOkButton	= "topic://Torderel.Irw.SystemComponents.Reports.PrintTestOkButton";

		/// <summary>
		/// Auswahl im Test-Dialog an der Ausgabesteuerung wurde geändert
		/// </summary>
		internal const string PrintTestSelectionChanged	= "topic://Torderel.Irw.SystemComponents.Reports.PrintTestSelectionChanged";
	
        /// <summary>
        /// Event zum Starten eines WorkItems der Dienstleistungen
        /// </summary>
		internal const string StartNewWorkItem = "topic://Torderel.Irw.SystemComponents.Reports.StartNewWorkItem";
    }
}
