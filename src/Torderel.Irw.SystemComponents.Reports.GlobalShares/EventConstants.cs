namespace Torderel.Irw.SystemComponents.Reports.GlobalShares
{
    /// <summary>
    /// Topic names for event publication; publishers and subscribers must use the identical string.
    /// </summary>
    public static class EventConstants
    {
        /// <summary>
        /// Its prefix contains Common, unlike the other topics; it must stay this way for existing
        /// subscribers.
        /// </summary>
        public const string SelectedReportChanged = "topic://Torderel.Irw.SystemComponents.Common.Reports.SelectedReportChanged";

        public const string ShowLayoutUndDrucker = "topic://Torderel.Irw.SystemComponents.Reports.ShowLayoutUndDrucker";
        
        public const string PrintPropertyChanged = "topic://Torderel.Irw.SystemComponents.Reports.PrintPropertyChanged";

        public const string PrintStatusChanged = "topic://Torderel.Irw.SystemComponents.Reports.PrintStatusChanged";
    }
}
