using System;
using System.IO;
using Xunit;

namespace Irw.Tests
{
    /// <summary>
    /// The report's properties window (031 PropertyWorkItem) that the print example (examples/PrintHost) starts for a
    /// report job of the sub-type UKU, run through the example as its user runs it.
    /// </summary>
    [Collection(PrintHostRun.Collection)]
    public class PrintJoin3Tests
    {
        /// <summary>
        /// report Druck/Auswahl with the sub-type UKU builds the properties window of the report's selection beside the
        /// output (its tool window host, zone and group by key) and exports what the selection chooses: the bookings
        /// from the amount of its setting Ab (10) on.
        /// </summary>
        [Fact]
        public void JobWithPropertiesWindowExportsTheSelection()
        {
            using (var host = new PrintHostRun())
            {
                string data = host.Write("Buchungen.csv", "Artikel;Menge;Betrag", "Schrauben;10;5.50", "Bohrer;1;120.00");
                string folder = Path.Combine(host.Directory, "out");

                Tuple<int, string> run = host.Run("report", "Druck/Auswahl", data, "Export_PDF", folder, "UKU");

                Assert.True(run.Item1 == 0, run.Item2);
                string pdf = File.ReadAllText(Path.Combine(folder, "Druck_Auswahl_0_0_0.pdf"));
                Assert.Contains("(Bohrer)", pdf);
                Assert.DoesNotContain("(Schrauben)", pdf);
            }
        }

        /// <summary>
        /// umschalter hands the print helper of Druck/Rechnung to the print helper switcher (031
        /// PrintHelperSwitcherWorkItem), which alone takes the action ExportPDF and has the helper export the PDF.
        /// </summary>
        [Fact]
        public void SwitcherRunsTheHelpersExport()
        {
            using (var host = new PrintHostRun())
            {
                string data = host.Write("Buchungen.csv", "Artikel;Menge;Betrag", "Schrauben;10;5.50");
                string folder = Path.Combine(host.Directory, "out");

                Tuple<int, string> run = host.Run("umschalter", "Druck/Rechnung", data, "Torderel.Irw.Common.Report.ExportPDF", folder);

                Assert.True(run.Item1 == 0, run.Item2);
                Assert.Contains("ExportPDF: aktiv (PrintHelperSwitcherWorkItem)", run.Item2);
                Assert.Contains("(Schrauben)", File.ReadAllText(Path.Combine(folder, "Druck_Rechnung_0_0_0.pdf")));
            }
        }
    }
}
