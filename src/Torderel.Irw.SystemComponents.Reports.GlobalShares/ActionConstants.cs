/*
 * Holds the string names of report commands shared between modules; most values are
 * "Torderel.Irw.Common.Report." followed by a command name, and a command is identified by the
 * exact text, so code comparing against an old value stops matching when a value is changed.
 */
namespace Torderel.Irw.SystemComponents.Reports.GlobalShares
{
    /// <summary>
    /// Diese Konstanten werden von mehreren ActionCommandNames / ActionMappings benutzt, um
    /// einen Befehl wie z.B. "Briefkopf bearbeiten" anzustossen.
    /// </summary>
    public static class ActionConstants
    {
        //ACHTUNG: Da im PrintHelper Workitem wird diese konstante benutzt.
        public const string SwitchDocType = "Torderel.Irw.Common.Report.Selection.SwitchDocType";

        public const string GoBack = "Torderel.Irw.Common.Report.GoBack";

		public const string ClosePreview = "Torderel.Irw.Common.Report.ClosePreview";

		public const string ReportPDFOnline = "Torderel.Irw.Common.Report.ExportPDFOnline";

		public const string ExportDokOrg = "Torderel.Irw.Common.Report.ExportDokOrg";

        public const string ReportBrowse = "Torderel.Irw.Common.Report.Browse";

        /// <summary>
        /// Has exactly the same value as ExportDokOrg, so the two constants are interchangeable
        /// wherever strings are compared.
        /// </summary>
        public const string ReportExportDokOrg = "Torderel.Irw.Common.Report.ExportDokOrg";

        public const string ReportExportPDF = "Torderel.Irw.Common.Report.ExportPDF";

        public const string ReportExportRTF = "Torderel.Irw.Common.Report.ExportRTF";

        public const string ReportExportTxt = "Torderel.Irw.Common.Report.ExportTxt";

        public const string ReportPassToWord = "Torderel.Irw.Common.Report.PassToWord";

        /// <summary>
        /// Unlike its neighbours, the value repeats the Report prefix in its last segment
        /// (ReportPassToStarWriter rather than PassToStarWriter).
        /// </summary>
        public const string ReportPassToStarWriter = "Torderel.Irw.Common.Report.ReportPassToStarWriter";

        public const string ReportPassToExcel = "Torderel.Irw.Common.Report.PassToExcel";

        public const string ReportExportBelegverwaltung = "Torderel.Irw.Common.Report.ExportBelegverwaltung";

        public const string ReportEmail = "Torderel.Irw.Common.Report.Email";

        public const string ReportExportExcel = "Torderel.Irw.Common.Report.ExportExcel";

		public const string ReportExportAusgabekorb = "Torderel.Irw.Common.Report.ExportAusgabekorb";

        /// <summary>
        /// ReportPreview and ReportPrint use the short names File.Preview and File.Print instead of
        /// the Torderel.Irw.Common.Report prefix.
        /// </summary>
        public const string ReportPreview = "File.Preview";

        public const string ReportPrint = "File.Print";

        public const string PrintProcess = "Torderel.Irw.Common.Report.PrintProcess";

        public const string PrintPackage = "Torderel.Irw.Common.Report.PrintPackage";
    }
}
