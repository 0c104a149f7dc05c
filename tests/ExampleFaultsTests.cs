/*
 * Checks faults once seen in the PrintHost example and in the report services: the archived
 * package row, the diagnostics report list, a preview creating its output folder, a second
 * template save in a year, a stop at the document library's licence, and a refused unknown client.
 * Most tests start PrintHost through SqlStandIn and wait for a marker in its output. Two use
 * PrintHostRun and its exit code. The tests that change process environment variables restore them
 * in finally, because the collection shares the process.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml.XPath;
using Torderel.Irw.SystemComponents.Reports.Kernel;
using Xunit;

namespace Irw.Tests
{
    /// <summary>
    /// Faults that the runs of the examples showed: the print example's archive, report list, previews, licence stop
    /// and client check, and the designer's plain save of a template (IrwDruck's report object service).
    /// </summary>
    [Collection("DatabaseMode")]
    public class ExampleFaultsTests
    {
        private static string PrintHostFolder
        {
            // The path climbs four levels from the test output to the repository root and expects
            // PrintHost built as Debug for net48.
            get { return Path.GetFullPath(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "../../../../examples/PrintHost/bin/Debug/net48")); }
        }

        [Fact]
        public void TheArchivedPackageHoldsTheReportAndGivesItBack()
        {
            SqlStandIn standIn = SqlStandIn.Shared;
            // RunUntil returns once the output holds the indented Report marker, so the listed
            // report line is already there.
            string output = standIn.RunUntil("PrintHost", "    Report ", "-S", "archiv", "Druck/Rechnung", "12", "346", "20260101");

            Assert.Contains("    Report Rechnung (d7973d09-6572-479c-8f4f-f9241835fda9)", output);
            // Assert.Single requires exactly one row with DelVersion int.MaxValue for the name
            // under MdtId 3.
            List<object[]> rows = standIn.Query("Irw", "SELECT Data FROM TORDEREL.u_irw_ReportPackage WHERE MdtId = 3 AND Name = 'Rechnung' AND DelVersion = 2147483647");
            Assert.Contains("<Report Name=\"Rechnung\" GUID=\"d7973d09-6572-479c-8f4f-f9241835fda9\"", (string)Assert.Single(rows)[0]);
        }

        [Fact]
        public void TheReportListOfTheDiagnosticsTakesInTheExamplesReports()
        {
            // As the diagnostics window's "Alle Auswertungen" reads it (DiagnosticsWorkItem.GetDocument: Common/IrwAll).
            DirectoryInfo folder = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), "IrwAll" + Guid.NewGuid().ToString("N")));
            string previous = Environment.GetEnvironmentVariable("TORDEREL_CONFIGDB");
            try
            {
                string configDb = Path.Combine(folder.FullName, "ConfigDB.xml");
                // ConfigPath points into PrintHost's Konfig folder, so the report list is read
                // from the example's configuration.
                File.WriteAllText(configDb, "<ConfigDB><Package Id=\"PAKTEST\" ComponentId=\"IRWTEST\" Installed=\"true\" />" +
                    "<Component Id=\"IRWTEST\" ProgPath=\".\" ConfigPath=\"" + Path.Combine(PrintHostFolder, "Konfig") + "\" Installed=\"true\" /></ConfigDB>");
                Environment.SetEnvironmentVariable("TORDEREL_CONFIGDB", configDb);
                var server = new ReportServer(new HostEnvironment(new Torderel.ConfigDB.ConfigDBManager()), null, null, null, null);

                XPathNavigator all = server.GetReportNavigable("Common", "IrwAll").CreateNavigator();
                // Only reports in the Druck group with a non-empty GUID are taken, each paired
                // with its first engine name. Assert.Equal then also checks their order.
                string[] reports = all.Select("/Reports/Reports[@Name='Druck']/Report[@GUID!='']").Cast<XPathNavigator>()
                    .Select(r => r.GetAttribute("Name", string.Empty) + ":" + r.SelectSingleNode("Engines/Engine/@Name").Value).ToArray();
                Assert.Equal(new[] { "Rechnung:IrwDruck", "Buchungen:Crystal" }, reports);
            }
            finally
            {
                // Restoring the earlier value, even null, keeps later tests in the process on
                // their own configuration.
                Environment.SetEnvironmentVariable("TORDEREL_CONFIGDB", previous);
                folder.Delete(true);
            }
        }

        [Fact]
        public void APreviewCreatesAMissingOutputFolder()
        {
            SqlStandIn standIn = SqlStandIn.Shared;
            // GUID names keep repeated runs from meeting files or folders left by earlier runs.
            string data = Path.Combine(standIn.Directory, "Lager-" + Guid.NewGuid().ToString("N") + ".csv");
            File.WriteAllLines(data, new[] { "Artikel;Menge;Betrag", "Schrauben;100;12.50" });
            string missing = Path.Combine(standIn.Directory, "Fehlt-" + Guid.NewGuid().ToString("N"));

            string output = standIn.RunUntil("PrintHost", "Preview Druck/Rechnung:", "-S", "rdl", "Druck/Rechnung", data, "View", missing);

            Assert.Contains("Preview Druck/Rechnung:", output);
            // The folder was never created by the test, so only the preview can have made it.
            Assert.True(Directory.Exists(missing));
        }

        [Fact]
        public void TheDesignersSaveOfATemplateInAYearFindsItTheSecondTime()
        {
            // The designer's plain save as examples/PrintHost's vorlagen calls the service: read independent of the year,
            // else create; the second save of the same name in a real year replaces the RDL instead of being refused.
            SqlStandIn standIn = SqlStandIn.Shared;
            string[] job = { "-S", "vorlagen", "Mahn/Rechnung", "12", "345", "20260101", "Konfig/Druck/Reports/Rechnung.rdl", "Rechnung", "Kopie", "Neu" };
            standIn.RunUntil("PrintHost", "Vorlage Neu gelöscht", job);
            // The same job runs twice, and only the second run's output is checked. It must save
            // Rechnung again rather than refuse it.
            string second = standIn.RunUntil("PrintHost", "Vorlage Neu gelöscht", job);

            Assert.Contains("Vorlage Rechnung gespeichert", second);
            List<object[]> rows = standIn.Query("Irw", "SELECT WJ, GUID FROM TORDEREL.u_irw_ReportObjekte WHERE MdtId = 2 AND Name = 'Rechnung'");
            Assert.Equal(2, rows.Count);
            // Both rows carry WJ 0 and one GUID, so the year-independent template was found and
            // replaced, not created a second time.
            Assert.All(rows, r => Assert.Equal(0, r[0]));
            Assert.Equal(rows[0][1], rows[1][1]);
        }

        [Fact]
        public void TheWordExportsLicenceStopIsNoUsageError()
        {
            // rdl with WordDLL stops at the document library's licence (ConverterBase): the example says what happened.
            using (var host = new PrintHostRun())
            {
                string data = host.Write("Buchungen.csv", "Artikel;Menge;Betrag", "Schrauben;10;5.50");

                Tuple<int, string> run = host.Run("rdl", "Druck/Rechnung", data, "WordDLL", Path.Combine(host.Directory, "out"));

                // Exit code 1 with the failure text and no usage text tells the licence stop apart
                // from a wrong command line.
                Assert.Equal(1, run.Item1);
                Assert.Contains("Failed: System.FormatException", run.Item2);
                Assert.DoesNotContain("Usage", run.Item2);
            }
        }

        [Fact]
        public void AnUnknownClientIsRefused()
        {
            SqlStandIn standIn = SqlStandIn.Shared;
            standIn.ConnectionString("Irw");
            string previous = Environment.GetEnvironmentVariable("TORDEREL_SQLSERVER");
            // PrintHostRun's process is pointed at the same server the queries use.
            Environment.SetEnvironmentVariable("TORDEREL_SQLSERVER", standIn.Server);
            try
            {
                using (var host = new PrintHostRun())
                {
                    Tuple<int, string> run = host.Run("bausteine", "Mahn", "99", "999", "20260101", "Unbekannt=Text");

                    // Exit code 2 with the message marks the refused client.
                    Assert.Equal(2, run.Item1);
                    Assert.Contains("Mandant 99/999 unbekannt", run.Item2);
                    // No module row was written for the unknown client.
                    Assert.Empty(standIn.Query("Irw", "SELECT MdtId FROM TORDEREL.u_irw_ReportBausteine WHERE NameIntern = 'Unbekannt'"));
                }
            }
            finally
            {
                Environment.SetEnvironmentVariable("TORDEREL_SQLSERVER", previous);
            }
        }
    }
}
