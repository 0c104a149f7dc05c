using System;
using System.Diagnostics;
using System.IO;
using Torderel.Irw.Application.RWTelemodulPro.Launcher;
using Xunit;

namespace Irw.Tests
{
    /// <summary>
    /// The COM starter's registration as a setup runs it: "RWTelemodulPro.exe -RegServer" and "-UnregServer"
    /// end by themselves (no dialog waits for a user) and write and remove the starter's class in a registry of the
    /// test's own.
    /// </summary>
    public class ComRegistrationTests : IDisposable
    {
        private readonly string registry = Path.Combine(Path.GetTempPath(), "ComRegistrationTests-" + Guid.NewGuid().ToString("N"));

        public void Dispose()
        {
            if (Directory.Exists(this.registry))
            {
                Directory.Delete(this.registry, true);
            }
        }

        [Fact]
        public void RegServerWritesTheStartersLocalServerAndUnregServerRemovesIt()
        {
            string program = typeof(RWTelemodulServer).Assembly.Location;
            string server = Path.Combine(this.registry, "ClassesRoot", "clsid", "{" + typeof(RWTelemodulServer).GUID.ToString() + "}");

            Assert.Equal(0, this.Run(program, "-RegServer"));
            string localServer = File.ReadAllText(Path.Combine(server, "localserver32", "values.xml"));
            Assert.Equal(0, this.Run(program, "-UnregServer"));

            Assert.Contains(program, localServer);
            Assert.False(Directory.Exists(server));
        }

        /// <summary>Runs the program with the argument and waits for it to end; a program still running after five minutes waits for a user.</summary>
        private int Run(string program, string argument)
        {
            var start = new ProcessStartInfo("mono", "\"" + program + "\" " + argument) { UseShellExecute = false };
            start.EnvironmentVariables["MONO_REGISTRY_PATH"] = this.registry;
            using (Process process = Process.Start(start))
            {
                if (!process.WaitForExit(300000))
                {
                    process.Kill();
                    return -1;
                }

                return process.ExitCode;
            }
        }
    }
}
