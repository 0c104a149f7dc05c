/*
 * Holds the names under which report workitems are shared between modules; each value is
 * "Torderel.Irw.SystemComponents.Reports." followed by the constant's own name, so finding a
 * workitem by name depends on the exact text.
 */
namespace Torderel.Irw.SystemComponents.Reports.GlobalShares
{
    /// <summary>
    /// Diese Konstanten definieren alle Namen der Workitems die von
    /// mehreren Modulen geteilt werden. Z.B. der Zugriff auf ein Workitem im Printkontext
    /// wird via SmartParts/Reports/Common/PrintHelper geregelt. D.h. bei Änderungen der Konstanten
    /// muß auch dieser Teil angepaßt werden.
    /// </summary>
    public static class WorkItemConstants
    {
        /// <summary>
        /// PrintHelperSwitcherWorkItem and PrintHelperWorkItem are distinct names that differ only
        /// in the Switcher segment.
        /// </summary>
        public const string PrintHelperSwitcherWorkItem = "Torderel.Irw.SystemComponents.Reports.PrintHelperSwitcherWorkItem";

        public const string PrintPropertyWorkItem = "Torderel.Irw.SystemComponents.Reports.PrintPropertyWorkItem";

        public const string LayoutVariantenWorkItem = "Torderel.Irw.SystemComponents.Reports.LayoutVariantenWorkItem";

        public const string DocOrgWorkItem = "Torderel.Irw.SystemComponents.Reports.DocOrgWorkItem";

        public const string CalcXmlWorkItem = "Torderel.Irw.SystemComponents.Reports.CalcXmlWorkItem";

        public const string PrintHelperWorkItem = "Torderel.Irw.SystemComponents.Reports.PrintHelperWorkItem";

        /// <summary>
        /// Several print-related names (PrintNow, PrintReports, PrintRz, PrintTest, Print,
        /// PrintJob) differ only in their middle segment, so a slip there can name a different
        /// existing workitem.
        /// </summary>
        public const string PrintNowWorkItem = "Torderel.Irw.SystemComponents.Reports.PrintNowWorkItem";

		public const string PrintReportsWorkItem = "Torderel.Irw.SystemComponents.Reports.PrintReportsWorkItem";
        
        public const string PrintRzWorkItem = "Torderel.Irw.SystemComponents.Reports.PrintRzWorkItem";
        
        public const string PrintTestWorkItem = "Torderel.Irw.SystemComponents.Reports.PrintTestWorkItem";
        
        public const string PrintWorkItem = "Torderel.Irw.SystemComponents.Reports.PrintWorkItem";

        public const string PropertyWorkItem = "Torderel.Irw.SystemComponents.Reports.PropertyWorkItem";

        public const string TestWorkItem = "Torderel.Irw.SystemComponents.Reports.TestWorkItem";
        
        public const string WertekontrolleWorkItem = "Torderel.Irw.SystemComponents.Reports.WertekontrolleWorkItem";
        
        public const string TextExportWorkItem = "Torderel.Irw.SystemComponents.Reports.TextExportWorkItem";

        public const string ValidationWorkItem = "Torderel.Irw.SystemComponents.Reports.ValidationWorkItem";

        public const string PrintJobWorkItem = "Torderel.Irw.SystemComponents.Reports.PrintJobWorkItem";

        /// <summary>
        /// This value ends in Workitem with a lowercase i, matching the constant name but not the
        /// WorkItem spelling of the others; code that builds names from that pattern must use this
        /// spelling.
        /// </summary>
        public const string PdfOnlineDialogWorkitem = "Torderel.Irw.SystemComponents.Reports.PdfOnlineDialogWorkitem";
    }
}
