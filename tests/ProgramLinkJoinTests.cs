using System;
using System.Diagnostics;
using System.IO;
using Xunit;

namespace Irw.Tests
{
    /// <summary>
    /// Issue 33: the kernel's LaunchedAsServerWorkItem (010 DirectStart) started by the ProgramLink server program of
    /// the service example (examples/ServiceHost) as the installer and COM start it.
    /// </summary>
    public class ProgramLinkJoinTests : IDisposable
    {
        private readonly string registry = Path.Combine(Path.GetTempPath(), "ProgramLinkJoinTests-" + Guid.NewGuid().ToString("N"));

        public void Dispose()
        {
            if (Directory.Exists(this.registry))
            {
                Directory.Delete(this.registry, true);
            }
        }

        [Fact]
        public void TheServerProgramRegistersAndUnregistersItsServerClassThroughTheWorkItem()
        {
            string output = this.RunServiceHost("-RegServer");
            Assert.Contains("server program -RegServer: RunForRegister", output);
            Assert.Contains("registered Torderel.Irw.Kernel.DirectStartServer {543AC18B-8AEC-43C3-B52A-68277B9919EE}: ", output);
            Assert.Contains("ServiceHost.exe, Torderel.Irw.Kernel.DirectStartServer", output);

            output = this.RunServiceHost("/unregserver");
            Assert.Contains("server program /unregserver: RunForRegister", output);
            Assert.Contains("{543AC18B-8AEC-43C3-B52A-68277B9919EE}: (missing), (missing)", output);
        }

        private string RunServiceHost(string arguments)
        {
            string folder = Path.GetFullPath(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "../../../../examples/ServiceHost"));
            var info = new ProcessStartInfo("mono", "\"" + Path.Combine(folder, "bin/Debug/net48/ServiceHost.exe") + "\" " + arguments)
            {
                UseShellExecute = false,
                RedirectStandardOutput = true,
                WorkingDirectory = folder
            };
            info.EnvironmentVariables["MONO_REGISTRY_PATH"] = this.registry;
            using (Process host = Process.Start(info))
            {
                string output = host.StandardOutput.ReadToEnd();
                Assert.True(host.WaitForExit(120000), "the example did not end");
                Assert.True(host.ExitCode == 0, output);
                return output;
            }
        }
    }
}
