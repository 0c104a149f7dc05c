using System;
using System.IO;
using System.Linq;
using IRWExceptionTool;
using Xunit;

namespace Irw.Tests
{
    /// <summary>
    /// The exception tool's job: collect the reports below a start folder into IRWExceptions.csv.
    /// </summary>
    public class IRWExceptionToolTests
    {
        /// <summary>
        /// Runs the tool's Main (Reade.Read, then Write.wrote) as its own program in a fresh application domain, so that
        /// the tool finds its entry assembly and settings file as it does when started.
        /// </summary>
        private static void RunTool(string result, string start)
        {
            // The domain is not unloaded: under Mono an unload can wait for ever on the WinForms threads the tool starts.
            AppDomain domain = AppDomain.CreateDomain("IRWExceptionTool");
            domain.ExecuteAssembly(typeof(Reade).Assembly.Location, new[] { result, "false", start });
        }

        private const string Report =
            "#1\nExceptionType: System.InvalidOperationException\nTargetSite\n----\nVoid Run()\n\n" +
            "  #2\n  ExceptionType: System.IO.IOException\n  TargetSite\n  ----\n  Void Read()\n\n" +
            "Application Information\nServiceContactKey=K1\nServiceContactName={0}\n" +
            "Computer Information\nName={1}\nOperating-System Information\nCaption=Windows®\nVersion=10.0\n";

        [Fact]
        public void CollectsReportsIntoCsvAndMergesWithoutDuplicates()
        {
            string root = Path.Combine(Path.GetTempPath(), "irwexc-" + Path.GetRandomFileName());
            string start = Path.Combine(root, "start");
            string result = Path.Combine(root, "result");
            string logs1 = Path.Combine(start, "u1", "AppData", "Local", "TORDEREL", "LOG", "IRW12100");
            string logs2 = Path.Combine(start, "u2", "AppData", "Local", "TORDEREL", "LOG", "IRW12100");
            Directory.CreateDirectory(logs1);
            Directory.CreateDirectory(logs2);
            File.WriteAllText(Path.Combine(logs1, "ExceptionReport1.txt"), string.Format(Report, "Max", "PC01"));
            File.WriteAllText(Path.Combine(logs2, "ExceptionReport2.txt"), string.Format(Report, "Erika", "PC02"));
            File.WriteAllText(Path.Combine(logs2, "notes.txt"), "no report");

            RunTool(result, start);
            string csv = Path.Combine(result, "IRWExceptions.csv");
            string[] rows = File.ReadAllLines(csv);

            Assert.Equal(3, rows.Length);
            Assert.StartsWith("Computername;Username;", rows[0]);
            string[] first = rows.Single(r => r.StartsWith("PC01;")).Split(';');
            Assert.Equal(new[] { "PC01", "u1", "K1", "Max", "10.0", "WindowsR" }, first.Take(6));
            Assert.Equal(new[] { "#1", "System.InvalidOperationException", "Void Run()", "#2", "System.IO.IOException", "Void Read()" },
                first.Skip(7).Take(6));

            RunTool(result, start);
            Assert.Equal(3, File.ReadAllLines(csv).Length);
            Directory.Delete(root, true);
        }
    }
}
