/*
 * Runs the service example once with a consultant, client, year and data path. It then checks the
 * control exchange the example prints between the client and its connected server. A custom
 * control is answered with 1 and an object fetch returns a voucher. A switch request is answered
 * with 0 at first, and with 1 once the request carries the action.
 */
using System;
using System.Diagnostics;
using System.IO;
using Xunit;

namespace Irw.Tests
{
    /// <summary>
    /// The ProgramLink server's controls (<c>ProgramLinkServer.CtrlServer</c>, <c>GetNextObject</c>) as
    /// the service example (examples/ServiceHost) calls them on the server it connected, answered by its server
    /// program through the ProgramLink action handler's events.
    /// </summary>
    public class ProgramLinkTests : IDisposable
    {
        /// <summary>
        /// Each test instance gets its own registry folder, removed in Dispose.
        /// </summary>
        private readonly string registry = Path.Combine(Path.GetTempPath(), "ProgramLinkTests-" + Guid.NewGuid().ToString("N"));

        public void Dispose()
        {
            if (Directory.Exists(this.registry))
            {
                Directory.Delete(this.registry, true);
            }
        }

        [Fact]
        public void TheConnectedServerAnswersTheClientsControlsAndRefusesASwitchWithoutTheActionId()
        {
            string folder = Path.GetFullPath(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "../../../../examples/ServiceHost"));
            var info = new ProcessStartInfo("mono", "\"" + Path.Combine(folder, "bin/Debug/net48/ServiceHost.exe") + "\" 4711 10203 2026 /daten/kanzlei")
            {
                UseShellExecute = false,
                RedirectStandardOutput = true,
                WorkingDirectory = folder
            };
            // Mono's registry for this run lives in that folder, so the example's registrations
            // stay out of the user's registry.
            info.EnvironmentVariables["MONO_REGISTRY_PATH"] = this.registry;
            string output;
            using (Process host = Process.Start(info))
            {
                // Reading to the end before the bounded wait keeps a full stdout pipe from
                // blocking the example.
                output = host.StandardOutput.ReadToEnd();
                Assert.True(host.WaitForExit(120000), "the example did not end");
                Assert.True(host.ExitCode == 0, output);
            }

            // Carriage returns are removed, so the expected lines match whatever line endings the
            // example writes.
            Assert.Contains("ProgramLinkCustomCtrlServer: 150 (IRW20000)\nCtrlServer(150) = 1", output.Replace("\r", string.Empty));
            Assert.Contains("GetNextObject(5) = Buchungsbeleg 1", output);
            // The refused switch prints 0, followed by the change request it raised.
            Assert.Contains("CtrlServer(101) = 0\nProgramLinkChangeStateRequest: SwitchTo ", output.Replace("\r", string.Empty));
            // The later request names the action and the component, and this time the control
            // returns 1.
            Assert.Contains("Torderel.Irw.RWTelemodulPro.User.Open (IRW20000)\nCtrlServer(101) = 1", output.Replace("\r", string.Empty));
        }
    }
}
