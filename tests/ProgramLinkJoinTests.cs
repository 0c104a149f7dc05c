/*
 * Runs the service example's executable under Mono, with a fresh registry folder for each test
 * instance, and checks what it prints. One test registers and unregisters the server class through
 * the server-program switches. A second runs a full client start and launcher attach with
 * consultant, client, year and data path. A third names a class id that nobody serves and expects
 * exit code 1 with the creation failure. RunServiceHost builds the command line, points Mono's
 * registry at the test folder and asserts the exit code.
 */
using System;
using System.Diagnostics;
using System.IO;
using Xunit;

namespace Irw.Tests
{
    /// <summary>
    /// The kernel's LaunchedAsServerWorkItem (Torderel.Irw.Kernel.DirectStart) started by the ProgramLink server program of
    /// the service example (examples/ServiceHost) as the installer and COM start it, and the kernel's client side of a
    /// direct start (LinkedProgramService, DirectStartClientManager, LinkedProgram) and IrwLauncher's attach
    /// (ConnectToApp, GetServerObject, LaunchApp by client id, ServerClosed) as its client program uses them, after it loaded the other service provider
    /// clients (ServiceProviderFactory, ServiceProviderFactoryXcut, ServiceProviderFactoryXcutLocal; stand-ins).
    /// </summary>
    public class ProgramLinkJoinTests : IDisposable
    {
        /// <summary>
        /// xUnit creates a new instance for each test and disposes it afterwards, so every test
        /// gets its own registry folder and no registration carries over to another test.
        /// </summary>
        private readonly string registry = Path.Combine(Path.GetTempPath(), "ProgramLinkJoinTests-" + Guid.NewGuid().ToString("N"));

        public void Dispose()
        {
            // The folder exists only once the example has written registry values, so it is
            // checked before the recursive delete.
            if (Directory.Exists(this.registry))
            {
                Directory.Delete(this.registry, true);
            }
        }

        [Fact]
        public void TheServerProgramRegistersAndUnregistersItsServerClassThroughTheWorkItem()
        {
            // -RegServer goes through the work item's register path. The output shows the class id
            // and its two server entries.
            string output = this.RunServiceHost("-RegServer");
            Assert.Contains("server program -RegServer: RunForRegister", output);
            Assert.Contains("registered Torderel.Irw.Kernel.DirectStartServer {543AC18B-8AEC-43C3-B52A-68277B9919EE}: ", output);
            Assert.Contains("ServiceHost.exe, Torderel.Irw.Kernel.DirectStartServer", output);

            // The slash form in lower case is accepted too. After unregistering, both entries
            // print as (missing).
            output = this.RunServiceHost("/unregserver");
            Assert.Contains("server program /unregserver: RunForRegister", output);
            Assert.Contains("{543AC18B-8AEC-43C3-B52A-68277B9919EE}: (missing), (missing)", output);
        }

        [Fact]
        public void TheClientStartsTheLinkedProgramThroughTheServiceAndTheLauncherAttachesToIt()
        {
            // The four positional arguments are consultant, client, year and data path, and they
            // are expected back in the ProgramLinkStart line.
            string output = this.RunServiceHost("4711 10203 2026 /daten/kanzlei");
            Assert.Contains("service provider (out of process): direct start server RWTelemodulPro: Torderel.Irw.Kernel.DirectStartServer", output);
            Assert.Contains("service provider (Xcut): direct start server RWTelemodulPro: Torderel.Irw.Kernel.DirectStartServer", output);
            Assert.Contains("service provider (Xcut local): direct start server RWTelemodulPro: Torderel.Irw.Kernel.DirectStartServer", output);
            Assert.Contains("linked program: ProgramLinkStart: Berater 4711, Mandant 10203, Jahr 2026, Datenpfad /daten/kanzlei, Profil RWTelemodulPro, Komponente IRW20000", output);
            Assert.Contains("linked program {543ac18b-8aec-43c3-b52a-68277b9919ee}: connected", output);
            Assert.Contains("IrwLauncher.ConnectToAppA (MdtId 10203) = False", output);
            // Carriage returns are removed, so the expected multi-line text matches whatever line
            // endings the example writes. The connect that names MdtId prints False, and these
            // lines must follow in this order.
            Assert.Contains("ProgramLinkCompareOB: Mandant 10203, Jahr 2026: True\nIrwLauncher.ConnectToApp = True\nIrwLauncher.GetServerObject: ProgramLinkServer", output.Replace("\r", string.Empty));
            // The started line lists each start value under its numeric data id, in the form
            // id=value. ServerClosed must come right after it.
            Assert.Contains("IrwLauncher.LaunchApp (MdtId 10203) = True\nstarted: 22=2026, 30=10203, 45=RWTelemodulPro, 56=/daten/kanzlei, 69=Torderel.Irw.RWTelemodulPro.User.Open\nIrwLauncher.ServerClosed", output.Replace("\r", string.Empty));
        }

        [Fact]
        public void ALinkedProgramWhoseTargetNobodyServesEndsInItsRefusal()
        {
            // The extra arguments name a profile, an action and a class id for which no server is
            // registered, so exit code 1 is expected.
            string output = this.RunServiceHost("77 30201 2024 /x RWTelemodulPro Torderel.Irw.RWTelemodulPro.User.Open {0badc0de-1111-2222-3333-444455556666}", 1);
            Assert.Contains("linked program {0badc0de-1111-2222-3333-444455556666}: IrwException: CreateInstance for desired server failed", output);
        }

        private string RunServiceHost(string arguments, int exitCode = 0)
        {
            // The example's folder is found four levels above the test binaries, and its built
            // executable must already exist there.
            string folder = Path.GetFullPath(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "../../../../examples/ServiceHost"));
            var info = new ProcessStartInfo("mono", "\"" + Path.Combine(folder, "bin/Debug/net48/ServiceHost.exe") + "\" " + arguments)
            {
                UseShellExecute = false,
                RedirectStandardOutput = true,
                WorkingDirectory = folder
            };
            // MONO_REGISTRY_PATH moves Mono's registry into the test's folder, so the example's
            // registrations touch neither the user's registry nor other tests.
            info.EnvironmentVariables["MONO_REGISTRY_PATH"] = this.registry;
            using (Process host = Process.Start(info))
            {
                // Output is read to its end before the wait, so a full stdout pipe cannot block
                // the example. The wait is bounded at 120 s.
                string output = host.StandardOutput.ReadToEnd();
                Assert.True(host.WaitForExit(120000), "the example did not end");
                // On a wrong exit code, the whole output becomes the failure message.
                Assert.True(host.ExitCode == exitCode, output);
                return output;
            }
        }
    }
}
