using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using Xunit;

namespace Irw.Tests
{
    /// <summary>
    /// The workflow example (examples/WorkflowHost) as its host runs it: its activities' processes name the
    /// engine's RollbackStep before the host's step and the error process (ErrorOperation, LogToConsoleStep); when
    /// the check of a booking without an amount throws, the service bus rolls back the steps completed before it,
    /// the rollback step puts out its error operation and that is logged to the console, once.
    /// </summary>
    public class WorkflowRollbackTests : IDisposable
    {
        private readonly string directory = Path.Combine(Path.GetTempPath(), "WorkflowRollbackTests-" + Guid.NewGuid().ToString("N"));

        public void Dispose()
        {
            Directory.Delete(this.directory, true);
        }

        [Fact]
        public void AFailingBookingIsRolledBackAndItsErrorOperationLoggedOnce()
        {
            Directory.CreateDirectory(this.directory);
            var info = new ProcessStartInfo("mono", "\"" + Path.GetFullPath(Path.Combine(AppDomain.CurrentDomain.BaseDirectory,
                "../../../../examples/WorkflowHost/bin/Debug/net48/WorkflowHost.exe")) + "\" 4711:10.50 4712:0")
            {
                UseShellExecute = false,
                RedirectStandardOutput = true
            };
            info.EnvironmentVariables["TMPDIR"] = this.directory;
            string output;
            using (Process host = Process.Start(info))
            {
                output = host.StandardOutput.ReadToEnd();
                Assert.True(host.WaitForExit(180000), "the host did not end");
                Assert.True(host.ExitCode == 0, output);
            }

            Assert.Contains("Beleg 4712: Beleg.Erfassen=Finished Beleg.Pruefen=Faulted", output);
            Assert.Single(output.Split('\n'), line => line.Trim() == "Dummy");
        }
    }
}
