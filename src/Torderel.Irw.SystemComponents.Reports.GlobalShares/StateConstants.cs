/*
 * Holds string keys for reading and writing entries in a workitem's state; every key starts with
 * "Torderel.Irw.SystemComponents.Reports", and two keys with equal text would address the same
 * entry.
 */
namespace Torderel.Irw.SystemComponents.Reports.GlobalShares
{
    /// <summary>
    /// Diese Konstanten werden zum Zugriff auf den State innerhalb eines Workitems
    /// benutzt.
    /// </summary>
    public static class StateConstants
    {
        public const string JobDefinition = "Torderel.Irw.SystemComponents.Reports.JobDefinition";

        public const string MessageCollectionForOneReport = "Torderel.Irw.SystemComponents.Reports.MessageCollectionForOneReport";

        public const string RepeatReportDelegate = "Torderel.Irw.SystemComponents.Reports.RepeatReportDelegate";

        public const string RunIrwProcess = "Torderel.Irw.SystemComponents.Reports.RunIrwProcess";

        /// <summary>
        /// ReportPrintJobPart and ReportPrintJobText share the ReportPrintJob prefix but are
        /// separate keys that differ only in the final Part or Text segment.
        /// </summary>
        public const string ReportPrintJobPart = "Torderel.Irw.SystemComponents.Reports.ReportPrintJob.Part";

        public const string ReportPrintJobText = "Torderel.Irw.SystemComponents.Reports.ReportPrintJob.Text";

        public const string CurrentNode = "Torderel.Irw.SystemComponents.Reports.CurrentNode";

        public const string CurrentSmartpart = "Torderel.Irw.SystemComponents.Reports.CurrentSmartpart";

        public const string ToplevelWorkItem = "Torderel.Irw.SystemComponents.Reports.ToplevelWorkItem";

        public const string OutputSessionTag = "Torderel.Irw.SystemComponents.Reports.OutputSessionTag";

        /// <summary>
        /// The key is built from the path of a dialog view rather than following the shorter
        /// pattern of the other keys.
        /// </summary>
        public const string HideCancelButton = "Torderel.Irw.SystemComponents.Reports.Presentation.PdfOnlineDialogView.HideCancelButton";

        /// <summary>
        /// Although its text begins with the CurrentNode key, this names a separate entry and is
        /// not part of the CurrentNode value.
        /// </summary>
        public const string NavigatorEnabled = "Torderel.Irw.SystemComponents.Reports.CurrentNode.NavigatorEnabled";
    }
}
