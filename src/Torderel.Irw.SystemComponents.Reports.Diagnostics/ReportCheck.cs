using System;
using System.IO;
using Torderel.Irw.SystemComponents.IrwDruck.RDL.Model;

namespace Torderel.Irw.SystemComponents.Reports.Diagnostics
{
    /// <summary>
    /// Base of the checks that compare a report (RDL) with the variable table of its
    /// application and evaluation. The report names them in its custom property
    /// VariablenTableInfo ("Anwendung/Auswertung"); the rows of the table (a semicolon separated
    /// .csv file) whose columns 1 and 2 match belong to the report. Findings are written as
    /// lines "heading;entry" into the comparison document.
    /// </summary>
    public abstract class ReportCheck
    {
        /// <summary>
        /// Name of the custom property of the report that names application and evaluation.
        /// </summary>
        private const string VariablenTableInfoProperty = "VariablenTableInfo";

        /// <summary>
        /// Name of the variable table used next to the report when none is given.
        /// </summary>
        private const string DefaultCSVDateiName = "Datenfelder.csv";

        /// <summary>The checked report.</summary>
        protected readonly Report m_Report;

        /// <summary>Application and evaluation from the report's VariablenTableInfo.</summary>
        protected readonly string[] m_VariablenTableInfo;

        private readonly FileInfo m_VergleichsDokument;
        private readonly StreamWriter m_StreamWriter;

        /// <summary>
        /// A check of a single report: the variable table is Datenfelder.csv beside the report,
        /// and the findings are appended to the file <see cref="VergleichsDateiNamen"/> in the
        /// report's folder.
        /// </summary>
        protected ReportCheck(FileInfo reportDatei, Report report)
            : this(reportDatei, report, null, null, new FileInfo(Path.Combine(reportDatei.DirectoryName, DefaultCSVDateiName)))
        {
        }

        /// <summary>
        /// A check within a run over several reports: the findings go to the open writer of the
        /// comparison document, and the variable table is <paramref name="variablenCSV"/>.
        /// </summary>
        /// <exception cref="ArgumentException">The report does not name application and evaluation.</exception>
        protected ReportCheck(FileInfo reportDatei, Report report, FileInfo vergleichsDokument, StreamWriter streamWriter, FileInfo variablenCSV)
        {
            if (reportDatei == null)
            {
                throw new ArgumentNullException("reportDatei");
            }
            if (report == null)
            {
                throw new ArgumentNullException("report");
            }
            ReportDatei = reportDatei;
            m_Report = report;
            m_VergleichsDokument = vergleichsDokument;
            m_StreamWriter = streamWriter;
            CSVDatei = variablenCSV;

            string info = report.CustomProperties == null ? null : report.CustomProperties.Get(VariablenTableInfoProperty);
            string[] parts = (info ?? string.Empty).Split('/');
            if (parts.Length != 2)
            {
                throw new ArgumentException("Der Report '" + reportDatei.Name + "' nennt keine VariablenTableInfo 'Anwendung/Auswertung'.", "report");
            }
            m_VariablenTableInfo = parts;
        }

        /// <summary>The file of the checked report.</summary>
        public FileInfo ReportDatei { get; private set; }

        /// <summary>The variable table the report is compared with.</summary>
        public FileInfo CSVDatei { get; private set; }

        /// <summary>
        /// Name of the comparison document, with a leading '/', used in the report's folder by
        /// a check of a single report.
        /// </summary>
        public string VergleichsDateiNamen { get; set; }

        /// <summary>Runs the check and writes its findings.</summary>
        public abstract void Prüfung();

        /// <summary>
        /// Writes one finding as a line "heading;entry"; without a heading (the further entries
        /// of a list) the line starts with ';'.
        /// </summary>
        protected void Write(string heading, string entry)
        {
            string line = (heading ?? string.Empty) + ";" + entry;
            if (m_StreamWriter != null)
            {
                m_StreamWriter.WriteLine(line);
                return;
            }
            string path = m_VergleichsDokument != null
                ? m_VergleichsDokument.FullName
                : ReportDatei.DirectoryName + VergleichsDateiNamen;
            File.AppendAllText(path, line + Environment.NewLine);
        }
    }
}
