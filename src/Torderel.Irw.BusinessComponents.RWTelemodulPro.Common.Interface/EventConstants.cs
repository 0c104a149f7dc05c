namespace Torderel.Irw.BusinessComponents.RWTelemodulPro.Common.Interface
{
    /// <summary>
    /// Event topics of the transmission module that publications name by constant; the
    /// subscribers in the work items write the same topic strings out in full.
    /// </summary>
    public static class EventConstants
    {
        /// <summary>
        /// Asks the work items to reload the merged (office and user) options.
        /// </summary>
        public const string GetOptionenMix = "topic://Torderel.Irw.BusinessComponents.RWTelemodulPro.Common.Interface.EventConstants.GetOptionenMix";

        /// <summary>
        /// The PDF view was opened.
        /// </summary>
        public const string PDFViewOpen = "topic://Torderel.Irw.BusinessComponents.RWTelemodulPro.Common.Interface.EventConstants.PDFViewOpen";

        /// <summary>
        /// The PDF view was closed.
        /// </summary>
        public const string PDFViewClose = "topic://Torderel.Irw.BusinessComponents.RWTelemodulPro.Common.Interface.EventConstants.PDFViewClose";
    }
}
