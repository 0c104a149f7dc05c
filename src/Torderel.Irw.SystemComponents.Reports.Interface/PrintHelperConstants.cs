using Torderel.Irw.SystemComponents.Reports.GlobalShares;

namespace Torderel.Irw.SystemComponents.Reports.Interface
{
    /// <summary>
    /// Schlüssel in den State des Druckhelfers (<see cref="IPrintHelperWorkItem"/>).
    ///
    /// Keys into the state of the print helper work item.
    /// </summary>
    public static class PrintHelperConstants
    {
        /// <summary>Whether the navigator of the current node is enabled (false while the print designer is open).</summary>
        public const string State_CurrentNode_NavigatorEnabled = StateConstants.NavigatorEnabled;
    }
}
