namespace Torderel.Irw.SystemComponents.Reports.InternalShares
{
    /// <summary>Konstanten zur Typisierung von Basis-Events.</summary>
    internal static class EventConstants
    {
        /// <summary>Event for verify PrintTest result</summary>
        internal const string PrintTestOkButton = "topic://Torderel.Irw.SystemComponents.Reports.PrintTestOkButton";
        /// <summary>Event when selection changed</summary>
        internal const string PrintTestSelectionChanged = "topic://Torderel.Irw.SystemComponents.Reports.PrintTestSelectionChanged";
        /// <summary>Event for start new workitem print test</summary>
        internal const string StartNewWorkItem = "topic://Torderel.Irw.SystemComponents.Reports.StartNewWorkItem";
    }
}
