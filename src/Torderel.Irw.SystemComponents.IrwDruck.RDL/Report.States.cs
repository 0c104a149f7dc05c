namespace Torderel.Irw.SystemComponents.IrwDruck.RDL
{
    /// <summary>
    /// Keys under which the print work items keep the report and its settings in their state.
    /// The views and controllers read the same keys as literal strings.
    /// </summary>
    public sealed partial class Report
    {
        /// <summary>The report being printed, previewed or edited.</summary>
        public const string State_Report = "Torderel.Irw.SystemComponents.IrwDruck.InternalShares.State.Report";

        /// <summary>Whether the RDL editing of the print view is hidden.</summary>
        public const string State_RDLEditHide = "Torderel.Irw.SystemComponents.IrwDruck.InternalShares.State.RDLEditHide";

        /// <summary>The RDL file version the root work item has checked.</summary>
        public const string StateRDLFileVersion = "Torderel.Irw.SystemComponents.IrwDruck.InternalShares.State.RDL_FileVersion";
    }
}
