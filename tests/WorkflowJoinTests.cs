using System;
using System.Diagnostics;
using System.IO;
using Xunit;

namespace Irw.Tests
{
    /// <summary>
    /// The workflow example (examples/WorkflowHost) as its host runs it: a booking without an
    /// amount is reported faulted (a checked one carries its step logger's note), a workflow paused while it waits keeps its booking paused until the control
    /// operation continues it, a note is logged to it and its graph written as DGML.
    /// </summary>
    public class WorkflowJoinTests : IDisposable
    {
        private readonly string directory = Path.Combine(Path.GetTempPath(), "WorkflowJoinTests-" + Guid.NewGuid().ToString("N"));

        public void Dispose()
        {
            Directory.Delete(this.directory, true);
        }

        [Fact]
        public void JoinPausedWorkflowBooksOnlyWhenContinuedAndAFaultedBookingIsReported()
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

            Assert.Contains("completed True [Success: Beleg 4711 geprueft]", output);
            Assert.Contains("Beleg 4712: Beleg.Erfassen=Finished Beleg.Pruefen=Faulted", output);
            Assert.Contains("paused: Beleg.Freigeben=Finished Beleg.Buchen=Paused", output);
            Assert.Contains("continued: Beleg.Freigeben=Finished Beleg.Buchen=Finished, completed True", output);
            Assert.Contains("logged: Beleg.Freigeben: freigegeben von ", output);
            string graph = Path.Combine(this.directory, output.Substring(output.IndexOf("graph: ", StringComparison.Ordinal) + 7).Split('\n')[0].Trim());
            Assert.Contains("<Link Source=\"Beleg.Freigeben\" Target=\"Beleg.Buchen\" />", File.ReadAllText(graph));
        }
    }
}
