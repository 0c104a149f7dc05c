/*
 * Holds fully qualified string identifiers for three report actions, so code in the assembly
 * matches them by one shared value.
 */
namespace Torderel.Irw.SystemComponents.Reports.InternalShares
{
    internal static class ActionConstants
    {
        internal const string SwitchDocType = "Torderel.Irw.Common.Report.Selection.SwitchDocType";
        internal const string GoBack = "Torderel.Irw.Common.Report.GoBack";
        internal const string CloseAusgabekorb = "Torderel.Irw.Common.Report.CloseAusgabekorb";
    }
}
