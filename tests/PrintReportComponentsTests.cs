using System;
using System.IO;
using Xunit;

namespace Irw.Tests
{
    /// <summary>
    /// More parts of the reports that the print example (examples/PrintHost) reaches by the report definitions it ships,
    /// each run through the example as its user runs it.
    /// </summary>
    [Collection(PrintHostRun.Collection)]
    public class PrintReportComponentsTests
    {
        /// <summary>
        /// report Druck/Export with Export_XLS runs the reports' text export (TextExportWorkItem) that the report's
        /// engine names: the caption and the columns of its OutputDefintions, with the rows of the file.
        /// </summary>
        [Fact]
        public void TextExportWritesTheColumnsTheReportNames()
        {
            using (var host = new PrintHostRun())
            {
                string data = host.Write("Buchungen.csv", "Artikel;Menge;Betrag", "Schrauben;10;12.50", "Muttern;20;8.00");
                string folder = Path.Combine(host.Directory, "out");

                Tuple<int, string> run = host.Run("report", "Druck/Export", data, "Export_XLS", folder);

                Assert.True(run.Item1 == 0, run.Item2);
                string sheet = File.ReadAllText(Path.Combine(folder, "Export.xls"));
                Assert.Contains(">Buchungen<", sheet);
                Assert.Contains(" Betrag <", sheet);
                Assert.Contains(">Muttern<", sheet);
                Assert.DoesNotContain(" Menge <", sheet);
            }
        }

        /// <summary>
        /// report Druck/Offen runs its data component (CalcWorkItem), which calls the host's bookings service named
        /// by its binding: only the bookings of 10.00 and more reach the text export.
        /// </summary>
        [Fact]
        public void CalcComponentHandsItsResultToTheEngine()
        {
            using (var host = new PrintHostRun())
            {
                string data = host.Write("Buchungen.csv", "Artikel;Menge;Betrag", "Schrauben;10;12.50", "Muttern;20;8.00");
                string folder = Path.Combine(host.Directory, "out");

                Tuple<int, string> run = host.Run("report", "Druck/Offen", data, "Export_XLS", folder);

                Assert.True(run.Item1 == 0, run.Item2);
                string sheet = File.ReadAllText(Path.Combine(folder, "Offen.xls"));
                Assert.Contains(">Schrauben<", sheet);
                Assert.DoesNotContain(">Muttern<", sheet);
            }
        }

        /// <summary>
        /// report Druck/Lieferschein runs IrwDruck's RDL generation (IrwDruckGenerateRdlService), which the
        /// preprocess of its RDL names, before the PDF export of the report.
        /// </summary>
        [Fact]
        public void RdlPreprocessRunsBeforeTheExport()
        {
            using (var host = new PrintHostRun())
            {
                string data = host.Write("Buchungen.csv", "Artikel;Menge;Betrag", "Schrauben;10;12.50");
                string folder = Path.Combine(host.Directory, "out");

                Tuple<int, string> run = host.Run("report", "Druck/Lieferschein", data, "Export_PDF", folder);

                Assert.True(run.Item1 == 0, run.Item2);
                Assert.StartsWith("%PDF", File.ReadAllText(Path.Combine(folder, "Druck_Lieferschein_0_0_0.pdf")));
            }
        }

        /// <summary>
        /// report Druck/Protokoll, a package, runs its data component (CalcXmlWorkItem): the settings of its
        /// single-select descriptions reach the text export, the one suppressed from the protocol does not.
        /// </summary>
        [Fact]
        public void CalcXmlComponentListsTheSelection()
        {
            using (var host = new PrintHostRun())
            {
                string data = host.Write("Buchungen.csv", "Artikel;Menge;Betrag", "Schrauben;10;12.50");
                string folder = Path.Combine(host.Directory, "out");

                Tuple<int, string> run = host.Run("report", "Druck/Protokoll", data, "Export_XLS", folder);

                Assert.True(run.Item1 == 0, run.Item2);
                string sheet = File.ReadAllText(Path.Combine(folder, "Protokoll.xls"));
                Assert.Contains(">1000-1999<", sheet);
                Assert.DoesNotContain(">Intern<", sheet);
            }
        }
    }
}
