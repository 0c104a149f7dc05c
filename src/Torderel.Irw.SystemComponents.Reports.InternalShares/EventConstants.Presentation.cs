namespace Torderel.Irw.SystemComponents.Reports.InternalShares
{
    /// <summary>
    /// Event broker topics for print testing; publishers and subscribers must use the identical
    /// topic string.
    /// </summary>
    internal static class EventConstants
    {
        internal const string PrintTestOkButton =
            "topic://Torderel.Irw.SystemComponents.Reports.PrintTestOkButton";

        internal const string PrintTestSelectionChanged =
            "topic://Torderel.Irw.SystemComponents.Reports.PrintTestSelectionChanged";

        internal const string StartNewWorkItem =
            "topic://Torderel.Irw.SystemComponents.Reports.StartNewWorkItem";
    }
}
