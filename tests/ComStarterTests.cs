using System;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Text;
using System.Threading;
using System.Windows.Forms;
using System.Xml;
using System.Xml.Linq;
using Torderel.Framework.ConfigurationModel;
using Torderel.Framework.EventModel;
using Torderel.Framework.PlugInModel;
using Torderel.Framework.SettingsModel;
using Torderel.Irw.Application.RWTelemodulPro.Launcher;
using Torderel.Irw.Kernel;
using Torderel.Irw.SystemComponents.AppFrame.Interface;
using Xunit;

namespace Irw.Tests
{
    /// <summary>
    /// Runs alone: the program it starts shares the process-wide launcher state with the other starts.
    /// </summary>
    [CollectionDefinition("ComStarter", DisableParallelization = true)]
    public class ComStarterCollection : ICollectionFixture<ComStarterTests.StartedStarter>
    {
    }

    /// <summary>
    /// The COM starter (<see cref="RWTelemodulServer"/>) driven as the accounting program
    /// drives it: the starter is created on the thread that runs the program (as the class factory
    /// does), the program is started with "-Embedding", and the calls come from another thread; each
    /// waits for the start to finish and reaches the welcome work item through <see cref="Events"/>.
    /// </summary>
    [Collection("ComStarter")]
    public class ComStarterTests
    {
        private const string Case =
            "<?xml version=\"1.0\" encoding=\"ISO-8859-1\"?>" +
            "<ERKLAERUNGS_UEBERMITTLUNG><INFO_DATEN><ANMELDUNGSTYP>Umsatzsteuer-Voranmeldung</ANMELDUNGSTYP>" +
            "<KUNDENINFO>Müller &amp; Söhne</KUNDENINFO></INFO_DATEN></ERKLAERUNGS_UEBERMITTLUNG>";

        private const string UpdateMessage = "Bitte installieren Sie die neueste Version der DÜ Formulare/Rechnungswesen oder Toolbox";

        private readonly StartedStarter starter;

        public ComStarterTests(StartedStarter starter)
        {
            this.starter = starter;
        }

        [Fact]
        public void ACaseWrittenByTheHostIsStoredEncryptedAndReadBackUnchanged()
        {
            Assert.Null(this.starter.Failure);
            string xml = Path.Combine(this.starter.Directory, "UStVA.xml");

            int written = this.starter.Telemodul.WriteDom2File(xml, Case);
            object read = null;
            int readResult = this.starter.Telemodul.ReadDomFromFile(xml, ref read);

            Assert.Equal(0, written);
            Assert.Equal(1, readResult);
            XmlDocument expected = new XmlDocument();
            expected.LoadXml(Case);
            XmlDocument actual = new XmlDocument();
            actual.LoadXml(Assert.IsType<string>(read));
            Assert.Equal(expected.DocumentElement.OuterXml, actual.DocumentElement.OuterXml);
            string stored = Encoding.GetEncoding("iso-8859-1").GetString(File.ReadAllBytes(Path.ChangeExtension(xml, ".eor")));
            Assert.DoesNotContain("ERKLAERUNGS_UEBERMITTLUNG", stored);
            Assert.DoesNotContain("Müller", stored);
        }

        /// <summary>
        /// A name whose case was never stored: the host's call fails with the missing file, and the
        /// next call, from another of the host's threads, is answered.
        /// </summary>
        [Fact]
        public void ReadingACaseThatIsNotThereFailsAndTheNextCallIsAnswered()
        {
            Assert.Null(this.starter.Failure);
            object read = null;

            Exception failure = Record.Exception(() => this.starter.Telemodul.ReadDomFromFile(Path.Combine(this.starter.Directory, "Fehlt.xml"), ref read));
            int datenbankModus = -1;
            Thread host = new Thread(() => datenbankModus = this.starter.Telemodul.IsDatenbankModusAktiv()) { IsBackground = true };
            host.Start();

            Assert.IsType<FileNotFoundException>(failure.GetBaseException());
            Assert.True(host.Join(TimeSpan.FromMinutes(1)), "the next call waited for the one that failed");
            Assert.Equal(0, datenbankModus);
        }

        /// <summary>
        /// A case sent by its bare name, without a folder: it is listed under that name, and the next
        /// call, from another of the host's threads, is answered.
        /// </summary>
        [Fact]
        public void ACaseSentByItsBareNameIsListedAndTheNextCallIsAnswered()
        {
            Assert.Null(this.starter.Failure);
            TMCase listed = null;
            EventHandler<DataEventArgs<BindingList<TMCase>>> onList = (sender, e) => listed = e.Data.Single();
            Events.TmCaseListClicked += onList;
            Exception failure = Record.Exception(() => this.starter.Telemodul.SendFile("UStVA.eor"));
            Events.TmCaseListClicked -= onList;
            int datenbankModus = -1;
            Thread host = new Thread(() => datenbankModus = this.starter.Telemodul.IsDatenbankModusAktiv()) { IsBackground = true };
            host.Start();

            Assert.True(host.Join(TimeSpan.FromMinutes(1)), "the next call waited for the one that failed");
            Assert.Equal(0, datenbankModus);
            Assert.Null(failure);
            Assert.Equal("UStVA.eor", listed.Fall);
        }

        /// <summary>
        /// The host parents its windows on the handle the starter answers: the program's shell window.
        /// </summary>
        [Fact]
        public void TheMainWindowHandleIsTheShellWindows()
        {
            Assert.Null(this.starter.Failure);
            Form shell = (Form)ApplicationInstance.RootWorkItem.Services.Get<IShellManager>().StandardShellWorkspace.MainWindow.PlatformObject;

            IntPtr handle = this.starter.Telemodul.GetMainWindowHandle();

            Assert.Equal(shell.Invoke(new Func<IntPtr>(() => shell.Handle)), handle);
        }

        /// <summary>
        /// Malformed XML: the starter writes the message and the parser's error to the console and
        /// shows the message in a message box (closed here as the user would); the host's call then
        /// returns.
        /// </summary>
        [Fact]
        public void MalformedXmlIsReportedToTheConsoleAndInAMessageBox()
        {
            Assert.Null(this.starter.Failure);
            string xml = Path.Combine(this.starter.Directory, "Kaputt.xml");
            TextWriter console = Console.Out;
            StringWriter output = new StringWriter();
            Exception failure = null;
            int result = -1;
            Console.SetOut(output);
            try
            {
                Thread host = new Thread(() =>
                {
                    try
                    {
                        result = this.starter.Telemodul.WriteDom2File(xml, "<ERKLAERUNGS_UEBERMITTLUNG><INFO_DATEN>");
                    }
                    catch (Exception ex)
                    {
                        failure = ex;
                    }
                });
                host.Start();
                Form box = null;
                for (int i = 0; i < 300 && box == null; i++)
                {
                    Thread.Sleep(100);
                    box = Application.OpenForms.Cast<Form>().FirstOrDefault(f => f.Modal && f.Text == "Telemodul DÜ Rechnungswesen");
                }

                Assert.NotNull(box);
                box.BeginInvoke(new MethodInvoker(box.Close));
                Assert.True(host.Join(TimeSpan.FromMinutes(1)), "the call did not return after the message: " + this.starter.Failure);
            }
            finally
            {
                Console.SetOut(console);
            }

            Assert.Null(failure);
            Assert.Equal(0, result);
            Assert.Contains(UpdateMessage, output.ToString());
            Assert.Contains("INFO_DATEN", output.ToString());
        }

        /// <summary>
        /// The program with its starter, started once for the tests of the class and closed through
        /// the starter's CloseTM.
        /// </summary>
        public sealed class StartedStarter : IDisposable
        {
            private readonly Thread program;

            public StartedStarter()
            {
                this.Directory = Path.Combine(Path.GetTempPath(), "ComStarterTests-" + Guid.NewGuid().ToString("N"));
                System.IO.Directory.CreateDirectory(this.Directory);
                string configurationFile = this.WriteConfiguration();
                ManualResetEvent created = new ManualResetEvent(false);
                ManualResetEvent started = new ManualResetEvent(false);
                EventHandler onStarted = (sender, e) => started.Set();
                Events.StartAppFinished += onStarted;

                // What earlier programs of the process left runs out here, not in this program's loop; while this one
                // runs, the tests do not run idle handlers on their own thread (StartsInTheTestFolderAttribute).
                StartsInTheTestFolderAttribute.RunOutEndedPrograms();
                StartsInTheTestFolderAttribute.ProgramRunning = true;
                this.program = new Thread(() =>
                {
                    try
                    {
                        ProgramThread.MarshalToThisThread();
                        this.Telemodul = new RWTelemodulServer();
                        created.Set();
                        RWTelemodulProLauncher.ApplicationMain(new[] { "-Embedding" }, new HostedLauncher(configurationFile));
                    }
                    catch (Exception ex)
                    {
                        this.Failure = ex;
                    }
                    finally
                    {
                        created.Set();
                    }
                });
                this.program.SetApartmentState(ApartmentState.STA);
                this.program.IsBackground = true;
                this.program.Start();
                created.WaitOne();
                this.Started = started.WaitOne(TimeSpan.FromMinutes(2));
                Events.StartAppFinished -= onStarted;
                if (!this.Started && this.Failure == null)
                {
                    this.Failure = new TimeoutException("the welcome screen did not report the start");
                }
            }

            public bool Started { get; private set; }

            public IRWTelemodul Telemodul { get; private set; }

            public Exception Failure { get; private set; }

            public string Directory { get; private set; }

            public void Dispose()
            {
                if (this.Started && this.program.IsAlive)
                {
                    this.Telemodul.CloseTM();
                    this.program.Join(TimeSpan.FromMinutes(1));
                }

                StartsInTheTestFolderAttribute.ProgramRunning = false;

                System.IO.Directory.Delete(this.Directory, true);
            }

            /// <summary>
            /// The program's configuration with the files it names taken from the program's folder.
            /// </summary>
            private string WriteConfiguration()
            {
                string baseDirectory = AppDomain.CurrentDomain.BaseDirectory;
                XDocument configuration = XDocument.Load(Path.Combine(baseDirectory, "RWTelemodulPro.exe.config"));
                foreach (XElement parameter in configuration.Descendants("param"))
                {
                    parameter.SetAttributeValue("value", Path.Combine(baseDirectory, (string)parameter.Attribute("value")));
                }

                string configurationFile = Path.Combine(this.Directory, "RWTelemodulPro.exe.config");
                configuration.Save(configurationFile);
                return configurationFile;
            }
        }

        /// <summary>
        /// The program's launcher, reading the program's configuration instead of the test host's
        /// and finding its plug-ins in the program's assembly.
        /// </summary>
        private sealed class HostedLauncher : RWTelemodulProLauncher
        {
            private readonly string configurationFile;

            public HostedLauncher(string configurationFile)
            {
                this.configurationFile = configurationFile;
            }

            protected override void AddRequiredIrwBasisServices()
            {
                var configurationManager = new ConfigurationManager(this.configurationFile);
                this.RootWorkItem.Services.Remove<IConfigurationManager>();
                this.RootWorkItem.Services.Add<IConfigurationManager>(configurationManager);
                SettingsManagerSetup settingsSetup;
                if (configurationManager.TryRead(out settingsSetup, null))
                {
                    ((SettingsManager)this.RootWorkItem.Services.Get<ISettingsManager>()).AddSettingsContexts(settingsSetup);
                }

                this.RootWorkItem.Services.Remove<IPlugInManager>();
                this.RootWorkItem.Services.Add<IPlugInManager>(new PlugInManager(this.RootWorkItem, typeof(RWTelemodulProLauncher).Assembly));
                base.AddRequiredIrwBasisServices();
            }

            protected override void AddServices()
            {
                this.OnRegisterSpecificServicesOfApplicationInstance();
                this.RootWorkItem.Services.Get<IPlugInManager>().LoadPlugIn(typeof(RWTelemodulProLauncher).Namespace);
            }

            /// <summary>
            /// No start-up wait form: its window thread, a second one in the test process, races the shell's
            /// thread in Mono's X11 driver.
            /// </summary>
            protected override void OnShowStartupWaitForm(bool programLinkConnectionExists)
            {
            }

            /// <summary>
            /// The loader searches the program's folder (the base takes the entry assembly's, which a test host lacks).
            /// </summary>
            protected override void OnConfigureAssemblyLoader()
            {
                IAssemblyLoaderService service = this.RootWorkItem.Services.Get<IAssemblyLoaderService>();
                string path = Path.GetDirectoryName(typeof(RWTelemodulProLauncher).Assembly.Location);
                if (service != null && service.Setup != null && service.Setup.SearchPath != null && !service.Setup.SearchPath.Contains(path))
                {
                    service.Setup.SearchPath.Add(path);
                }
            }
        }
    }
}
