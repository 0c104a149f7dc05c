using System;
using System.Diagnostics;
using System.IO;
using Xunit;

namespace Irw.Tests
{
    /// <summary>
    /// The legacy data provider of a ProgramLink client (Torderel.Irw.Kernel.ProgramLink.OBDataProvider) as the service example's
    /// client program (examples/ServiceHost) hands it to a LinkedProgram: the linked program's server reads the
    /// client's data from it through ProgramLinkClient and DefaultClientHandler and hands a value back; without a client
    /// number the server broadcasts no start.
    /// </summary>
    public class ProgramLinkProviderTests : IDisposable
    {
        private readonly string registry = Path.Combine(Path.GetTempPath(), "ProgramLinkProviderTests-" + Guid.NewGuid().ToString("N"));

        public void Dispose()
        {
            if (Directory.Exists(this.registry))
            {
                Directory.Delete(this.registry, true);
            }
        }

        [Fact]
        public void TheServerReadsTheClientsDataFromTheLegacyProviderAndHandsItAValue()
        {
            string folder = Path.GetFullPath(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "../../../../examples/ServiceHost"));
            var info = new ProcessStartInfo("mono", "\"" + Path.Combine(folder, "bin/Debug/net48/ServiceHost.exe") + "\" 4711 10203 2026 /daten/kanzlei")
            {
                UseShellExecute = false,
                RedirectStandardOutput = true,
                WorkingDirectory = folder
            };
            info.EnvironmentVariables["MONO_REGISTRY_PATH"] = this.registry;
            string output;
            using (Process host = Process.Start(info))
            {
                output = host.StandardOutput.ReadToEnd().Replace("\r", string.Empty);
                Assert.True(host.WaitForExit(120000), "the example did not end");
                Assert.True(host.ExitCode == 0, output);
            }

            Assert.Contains("IrwLauncher.ServerClosed\nlinked program: ProgramLinkStart: Berater 4711, Mandant 10203, Jahr 2026, Datenpfad /daten/kanzlei, Profil RWTelemodulPro, Komponente IRW20000\n" +
                "OBDataProvider (Mandant 10203): connected, start True\nOBDataProvider (Mandant 10203): value 48 = 8000\n", output);
            Assert.Contains("OBDataProvider (Mandant 0): connected, start False\n", output);
        }
    }
}
