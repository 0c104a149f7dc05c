using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using System.Xml.Linq;
using Torderel.Framework.ActionModel;
using Torderel.Framework.ConfigurationModel;
using Torderel.Framework.Messages;
using Torderel.Framework.PlugInModel;
using Torderel.Framework.SettingsModel;
using Torderel.Framework.ServiceModel;
using Torderel.Framework.WorkItemModel;
using Torderel.Irw.Application.RWTelemodulPro.Launcher;
using Torderel.Irw.Application.RWTelemodulPro.Workflow;
using Torderel.Irw.ApplicationComponents.RWTelemodulPro.EntryPoint;
using Torderel.Irw.BusinessComponents.RWTelemodulPro.Common.Workflow;
using Torderel.Irw.Kernel;
using Xunit;

namespace Irw.Tests
{
    /// <summary>
    /// The start of RWTelemodulPro: the launcher runs the program as a user starts it (with its start wait
    /// form) and its shipped configuration (one use case made to carry a licence id); once the welcome screen
    /// reports the start, the observations are taken on the UI thread and the host's close request ends the run.
    /// </summary>
    public class StartTests : IClassFixture<StartTests.StartedProgram>
    {
        private const string LicensedAction = "Torderel.Irw.RWTelemodulPro.Auswertungen.AllUsers";

        private readonly StartedProgram program;

        public StartTests(StartedProgram program)
        {
            this.program = program;
        }

        [Fact]
        public void TheLauncherBuildsTheShellAndTheEntryPointAndTheWelcomeScreenRuns()
        {
            Assert.Null(this.program.Failure);
            Assert.True(this.program.Finished, "the message loop did not end after the close request");
            Assert.NotNull(this.program.Root);
            Assert.IsType<MainWorkItem>(this.program.ShellWorkItem);
            Assert.True(this.program.EntryPointRegistered);
            Assert.IsType<WelcomeWorkItem>(this.program.StartedBy);
        }

        [Fact]
        public void AMenuActionReachesTheEntryPointHandlerThroughTheActionManager()
        {
            Assert.Null(this.program.Failure);
            Assert.Equal(new[] { "Torderel.Irw.RWTelemodulPro.00001" }, this.program.LoginMessages);
        }

        [Fact]
        public void TheLicenceCheckRefusesAUseCaseThatCarriesALicenceId()
        {
            Assert.Null(this.program.Failure);
            Assert.Equal(new[] { "Torderel.Irw.Basis.10086" }, this.program.LicensedActionMessages);
            Assert.False(this.program.LicensedUseCaseRan);
        }

        /// <summary>
        /// Runs the program once for the tests of the class.
        /// </summary>
        public sealed class StartedProgram : IDisposable
        {
            private readonly string directory = Path.Combine(Path.GetTempPath(), "StartTests-" + Guid.NewGuid().ToString("N"));

            public StartedProgram()
            {
                string configurationFile = this.WriteConfiguration();
                Events.StartAppFinished += this.OnStarted;
                var thread = new Thread(() =>
                {
                    try
                    {
                        ProgramThread.MarshalToThisThread();
                        RWTelemodulProLauncher.ApplicationMain(new string[0], new TestLauncher(configurationFile));
                    }
                    catch (Exception ex)
                    {
                        this.Failure = this.Failure ?? ex;
                    }
                });
                thread.SetApartmentState(ApartmentState.STA);
                thread.Start();
                this.Finished = thread.Join(TimeSpan.FromMinutes(2));
                Events.StartAppFinished -= this.OnStarted;
            }

            public Exception Failure { get; private set; }

            public bool Finished { get; private set; }

            public WorkItem Root { get; private set; }

            public object ShellWorkItem { get; private set; }

            public bool EntryPointRegistered { get; private set; }

            public object StartedBy { get; private set; }

            public List<string> LoginMessages { get; private set; }

            public List<string> LicensedActionMessages { get; private set; }

            public bool LicensedUseCaseRan { get; private set; }

            public void Dispose()
            {
                if (Directory.Exists(this.directory))
                {
                    Directory.Delete(this.directory, true);
                }
            }

            /// <summary>
            /// The shipped configuration, with the use case of <see cref="LicensedAction"/> carrying a licence id.
            /// </summary>
            private string WriteConfiguration()
            {
                string baseDirectory = AppDomain.CurrentDomain.BaseDirectory;
                string konfig = Path.Combine(baseDirectory, "Konfig");
                Directory.CreateDirectory(this.directory);

                XDocument actions = XDocument.Load(Path.Combine(konfig, "RWTelemodulPro.Actions.config"));
                actions.Descendants("functionInfo").Single(e => (string)e.Attribute("id") == LicensedAction).SetAttributeValue("license", "IRW00135");
                actions.Save(Path.Combine(this.directory, "RWTelemodulPro.Actions.config"));

                XDocument components = XDocument.Load(Path.Combine(konfig, "ComponentInfo.config"));
                foreach (XElement component in components.Descendants("componentInfo"))
                {
                    string file = (string)component.Attribute("componentPath");
                    string folder = file == "RWTelemodulPro.Actions.config" ? this.directory : konfig;
                    component.SetAttributeValue("componentPath", Path.Combine(folder, file));
                }

                components.Save(Path.Combine(this.directory, "ComponentInfo.config"));

                XDocument configuration = XDocument.Load(Path.Combine(baseDirectory, "RWTelemodulPro.exe.config"));
                foreach (XElement parameter in configuration.Descendants("param"))
                {
                    string value = (string)parameter.Attribute("value");
                    string file = Path.GetFileName(value);
                    parameter.SetAttributeValue("value", Path.Combine(file == "ComponentInfo.config" ? this.directory : konfig, file));
                }

                string configurationFile = Path.Combine(this.directory, "RWTelemodulPro.exe.config");
                configuration.Save(configurationFile);
                return configurationFile;
            }

            /// <summary>
            /// On the UI thread, once the welcome screen is up: what the start built, the answers of two
            /// menu actions (messages go to a list instead of a message box), then the host's close request.
            /// </summary>
            private void OnStarted(object sender, EventArgs e)
            {
                Events.StartAppFinished -= this.OnStarted;
                try
                {
                    this.StartedBy = sender;
                    this.Root = ApplicationInstance.RootWorkItem;
                    this.ShellWorkItem = this.Root.Services.Get<IShellWorkItem>();
                    this.EntryPointRegistered = Descendants(this.Root).OfType<RWTelemodulProEntryPointWorkItem>().Any();

                    var messageManager = this.Root.Services.Get<IMessageManager>();
                    var messages = new ListMessageListener(MessageManager.MessageBoxListenerKey, this.Root, null);
                    messageManager.MessageListeners[MessageManager.MessageBoxListenerKey] = messages;
                    var actionManager = this.Root.Services.Get<IActionManager>();

                    actionManager.GetAction("Torderel.Irw.RWTelemodulPro.User.Login").Execute();
                    this.LoginMessages = messages.Messages.Select(m => m.MessageId).ToList();

                    messages.Messages.Clear();
                    int workItems = Descendants(this.Root).Count();
                    actionManager.GetAction(LicensedAction).Execute();
                    this.LicensedActionMessages = messages.Messages.Select(m => m.MessageId).ToList();
                    this.LicensedUseCaseRan = Descendants(this.Root).Count() != workItems;
                }
                catch (Exception ex)
                {
                    this.Failure = ex;
                }
                finally
                {
                    SynchronizationContext.Current.Post(unused => Events.RaiseCloseApp(this), null);
                }
            }

            private static IEnumerable<WorkItem> Descendants(WorkItem workItem)
            {
                foreach (KeyValuePair<string, WorkItem> child in workItem.WorkItems)
                {
                    yield return child.Value;
                    foreach (WorkItem descendant in Descendants(child.Value))
                    {
                        yield return descendant;
                    }
                }
            }
        }

        /// <summary>
        /// The launcher as the program runs it, but reading the given configuration file instead of
        /// the test host's, and finding its plug-ins in the program's assembly instead of the tests'.
        /// </summary>
        private sealed class TestLauncher : RWTelemodulProLauncher
        {
            private readonly string configurationFile;

            public TestLauncher(string configurationFile)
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

            /// <summary>
            /// The services of the program's launcher namespace (the base would take this class's).
            /// </summary>
            protected override void AddServices()
            {
                this.OnRegisterSpecificServicesOfApplicationInstance();
                this.RootWorkItem.Services.Get<IPlugInManager>().LoadPlugIn(typeof(RWTelemodulProLauncher).Namespace);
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

    /// <summary>
    /// Under Mono every <see cref="WindowsFormsSynchronizationContext"/> of the process sends and posts through
    /// one control, made on the thread that made the first context; once that thread ended or stopped pumping,
    /// a Send waits forever and a Post is lost (the licence check's Send, the close request's Post). A program
    /// started in the test process makes that control on its own thread first, as its own process would.
    /// </summary>
    internal static class ProgramThread
    {
        public static void MarshalToThisThread()
        {
            var control = new Control();
            control.CreateControl();
            FieldInfo field = typeof(WindowsFormsSynchronizationContext).GetField("invoke_control", BindingFlags.Static | BindingFlags.NonPublic);
            if (field != null)
            {
                field.SetValue(null, control);
            }
        }
    }
}
