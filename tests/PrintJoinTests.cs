using System;
using System.Diagnostics;
using System.IO;
using System.Threading.Tasks;
using Xunit;

namespace Irw.Tests
{
    /// <summary>
    /// The parts of Goal, IrwDruck and the reports that the print example (examples/PrintHost) reaches by their work item
    /// keys, job types and report definitions, each run through the example as its user runs it.
    /// </summary>
    /// <summary>The joined parts that run without a database, each through the print example.</summary>
    [Collection(PrintHostRun.Collection)]
    public class PrintJoinTests
    {
        /// <summary>goal exports a pie chart through Goal's pie chart creator: its labels go to a sheet of their own.</summary>
        [Fact]
        public void GoalExportsThePieChartItIsGiven()
        {
            using (var host = new PrintHostRun())
            {
                string data = host.Write("Buchungen.csv", "Artikel;Menge;Betrag", "Schrauben;10;12.50", "Muttern;20;8.00");

                Tuple<int, string> run = host.Run("goal", data, host.Directory, "PieChart");

                Assert.True(run.Item1 == 0, run.Item2);
                string chart = File.ReadAllText(Path.Combine(host.Directory, "Buchungen-Diagramm.xls"));
                Assert.Contains("<ss:Worksheet ss:Name=\"Chart Labels\">", chart);
            }
        }
    }

    [Collection("DatabaseMode")]
    public class PrintJoinDatabaseTests
    {
        /// <summary>
        /// bausteine opens IrwDruck's block editor (027 IrwDruckBSVWorkItem) on the client's blocks; a text changed in it
        /// and taken with OK reaches the database.
        /// </summary>
        [Fact]
        public void BlockEditorSavesAChangedText()
        {
            SqlStandIn standIn = SqlStandIn.Shared;
            Task<string> run = Task.Run(() => standIn.Run("PrintHost", "-S", "bausteine", "Mahn", "12", "346", "20250101", "Frist=Bitte zahlen Sie."));
            string window = Xdo("search", "--sync", "--onlyvisible", "--name", "^Bausteine verwalten$").Trim();
            string edit;

            // The block in the tree, clicked again until its text shows (the window may still be placed).
            do
            {
                Click(window, 60, 89);
            }
            while (!TryXdo(5, new[] { "search", "--sync", "--onlyvisible", "--name", "^deckWorkspaceEditBaustein$" }, out edit));

            // The end of its text and a word typed; Übernehmen writes the changed blocks (the word is typed again where the
            // box was not ready for it).
            const string Query = "SELECT Rdl FROM TORDEREL.u_irw_ReportBausteine WHERE NameIntern = 'Frist' AND WJ = 20250101";
            string apply = Xdo("search", "--sync", "--onlyvisible", "--name", "bernehmen$").Trim();
            for (int i = 0; i < 60 && !((string)standIn.Query("Irw", Query)[0][0]).StartsWith("Bitte zahlen Sie. Danke.", StringComparison.Ordinal); i++)
            {
                if (i % 10 == 0)
                {
                    Click(window, 426, 131);
                    Xdo("key", "ctrl+End");
                    Xdo("type", " Danke.");
                }

                Click(apply, 5, 5);
            }

            Click(Xdo("search", "--sync", "--onlyvisible", "--name", "^OK$").Trim(), 5, 5);
            Assert.Contains("Baustein-Editor Mahn", run.Result);
            Assert.StartsWith("Bitte zahlen Sie. Danke.", (string)standIn.Query("Irw", Query)[0][0]);
        }

        private static void Click(string window, int x, int y)
        {
            Xdo("mousemove", "--window", window, x.ToString(), y.ToString(), "mousedown", "1", "sleep", "0.15", "mouseup", "1");
        }

        /// <summary>Runs xdotool on the tests' display; returns what it printed.</summary>
        private static string Xdo(params string[] args)
        {
            string output;
            Assert.True(TryXdo(180, args, out output), "xdotool " + string.Join(" ", args));
            return output;
        }

        /// <summary>Runs xdotool for at most the seconds given; returns whether it succeeded.</summary>
        private static bool TryXdo(int seconds, string[] args, out string output)
        {
            var info = new ProcessStartInfo("timeout", seconds + " xdotool \"" + string.Join("\" \"", args) + "\"") { UseShellExecute = false, RedirectStandardOutput = true };
            using (Process xdo = Process.Start(info))
            {
                output = xdo.StandardOutput.ReadToEnd();
                xdo.WaitForExit();
                return xdo.ExitCode == 0;
            }
        }
    }
}
