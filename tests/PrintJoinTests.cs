using System;
using System.IO;
using Xunit;

namespace Irw.Tests
{
    /// <summary>
    /// The parts of Goal, IrwDruck and the reports that the print example (examples/PrintHost) reaches by their work item
    /// keys, job types and report definitions, each run through the example as its user runs it.
    /// </summary>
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
}
