using System;
using System.Diagnostics;
using System.IO;
using Xunit;

namespace Irw.Tests
{
    /// <summary>
    /// The report's properties window (PropertyWorkItem) that the print example (examples/PrintHost) starts for a
    /// report job of the sub-type UKU, run through the example as its user runs it.
    /// </summary>
    [Collection(PrintHostRun.Collection)]
    public class PrintReportWorkItemsTests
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
        /// umschalter hands the print helper of Druck/Rechnung to the print helper switcher
        /// (PrintHelperSwitcherWorkItem), which alone takes the action ExportPDF and has the helper export the PDF.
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

        /// <summary>
        /// The switcher also takes the Excel export that the helper shows as enabled, and has the helper write it.
        /// </summary>
        [Fact]
        public void SwitcherRunsTheHelpersExcelExport()
        {
            using (var host = new PrintHostRun())
            {
                string data = host.Write("Buchungen.csv", "Artikel;Menge;Betrag", "Schrauben;10;5.50");
                string folder = Path.Combine(host.Directory, "out");

                Tuple<int, string> run = host.Run("umschalter", "Druck/Rechnung", data, "Torderel.Irw.Common.Report.ExportExcel", folder);

                Assert.True(run.Item1 == 0, run.Item2);
                Assert.Contains("ExportExcel: aktiv (PrintHelperSwitcherWorkItem)", run.Item2);
                Assert.Contains("Schrauben", File.ReadAllText(Path.Combine(folder, "Rechnung.xls")));
            }
        }

        /// <summary>
        /// pdfonline opens the dialog of the PDF online export (PdfOnlineDialogWorkitem, PdfOnlineDialogView) on
        /// the package and the recipient the host hands it; "Nur bereitstellen" (the second button from the right, at the
        /// bottom) keeps the recipient and the subject of the department in the client's settings.
        /// </summary>
        [Fact]
        public void PdfOnlineDialogKeepsTheRecipientOfThePackage()
        {
            using (var host = new PrintHostRun())
            {
                string output = RunAndClick(host, "online bereitstellen", "$((WIDTH-186)) $((HEIGHT-27))", "pdfonline", "Fibu", "Jahresabschluss", "mandant@example.org");

                Assert.Contains("PDF online PdfOnlineSettings_Fibu_00: an mandant@example.org", output);
            }
        }

        /// <summary>
        /// layoutvarianten opens the layout variants window (LayoutVariantenWorkItem, LayoutVariantenView) on the
        /// reports and layouts of Common/DS_All; Schließen (bottom left) ends it and the job.
        /// </summary>
        [Fact]
        public void LayoutVariantsWindowOpensAndCloses()
        {
            using (var host = new PrintHostRun())
            {
                string output = RunAndClick(host, "Auswertungseigenschaften", "60 $((HEIGHT-17))", "layoutvarianten");

                Assert.Contains("Layoutvarianten geschlossen", output);
                Assert.DoesNotContain("Failed", output);
            }
        }

        /// <summary>
        /// report with the job Export_PDF,ExecuteZusatz hands the report to a print process of its own (PrintWorkItem,
        /// PrintJobWorkItem): the job file in OUTDIR, IRW.exe (the example's copy of itself) with the profile PrintProcess
        /// runs it and exports the PDF into the environment's export folder (Export beside the program), with the rows of
        /// the data file that the invoice's data component reads through the host's bookings service in that process.
        /// </summary>
        [Fact]
        public void PrintJobRunsInAProcessOfItsOwn()
        {
            using (var host = new PrintHostRun())
            {
                string data = host.Write("Buchungen.csv", "Artikel;Menge;Betrag", "Schrauben;10;5.50", "Bohrer;1;120.00");
                string folder = Path.Combine(host.Directory, "out");
                string bin = Path.GetFullPath(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "../../../../examples/PrintHost/bin/Debug/net48"));
                string pdf = Path.Combine(bin, "Export", "Rechnung.pdf");
                File.Delete(pdf);
                string script = host.Write("prozess.sh",
                    "cd \"" + bin + "\"",
                    "mono PrintHost.exe -S report Druck/Rechnung \"" + data + "\" Export_PDF,ExecuteZusatz \"" + folder + "\"",
                    "for i in $(seq 300); do [ -s \"" + pdf + "\" ] && break; sleep 1; done");
                string output = host.RunScript(script, 400000);
                Assert.True(File.Exists(Path.Combine(folder, "Druckauftrag.xml")), output);
                Assert.Contains("(Schrauben)", File.ReadAllText(pdf));
                Assert.Contains("(Summe: 125.50)", File.ReadAllText(pdf));
            }
        }

        /// <summary>
        /// Runs the example with the job in the background on an X server of its own; once its window (by name) is seen
        /// visible twice (the fields of a view are filled when the program is first idle after showing it), clicks at
        /// the position given relative to the window (shell arithmetic on WIDTH and HEIGHT); returns what it printed.
        /// </summary>
        private static string RunAndClick(PrintHostRun host, string window, string position, params string[] job)
        {
            string script = host.Write("klick.sh",
                "mono \"" + Path.GetFullPath(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "../../../../examples/PrintHost/bin/Debug/net48/PrintHost.exe")) +
                "\" -S " + string.Join(" ", job) + " &",
                "for i in $(seq 300); do V=$W; W=$(xdotool search --onlyvisible --name '" + window + "' | head -1); [ -n \"$W\" ] && [ \"$W\" = \"$V\" ] && break; sleep 1; done",
                "eval $(xdotool getwindowgeometry --shell $W)",
                "xdotool mousemove --window $W " + position + " mousedown 1; sleep 0.15; xdotool mouseup 1",
                "wait");
            var info = new ProcessStartInfo("xvfb-run", "-a -s \"-screen 0 1280x1024x24\" sh \"" + script + "\"")
            {
                UseShellExecute = false,
                RedirectStandardOutput = true,
                RedirectStandardError = true
            };
            info.EnvironmentVariables["HOME"] = Path.Combine(host.Directory, "home");
            info.EnvironmentVariables["MONO_IOMAP"] = "all";
            using (Process run = Process.Start(info))
            {
                var output = run.StandardOutput.ReadToEndAsync();
                var error = run.StandardError.ReadToEndAsync();
                Assert.True(run.WaitForExit(300000), "the print host did not end");
                return output.Result + error.Result;
            }
        }
    }
}
