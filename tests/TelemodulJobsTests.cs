using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Reflection;
using System.Text;
using System.Threading;
using Torderel.Framework.ActionModel;
using Torderel.Framework.Collections;
using Torderel.Framework.ConfigurationModel;
using Torderel.Framework.Messages;
using Torderel.Framework.ObjectBuilder;
using Torderel.Framework.PlugInModel;
using Torderel.Framework.PresentationModel;
using Torderel.Framework.PresentationModel.Workspaces;
using Torderel.Framework.ServiceModel;
using Torderel.Framework.SettingsModel;
using Torderel.Framework.WorkItemModel;
using Torderel.Irw.Application.RWTelemodulPro.Launcher;
using Torderel.Irw.ApplicationComponents.RWTelemodulPro.EntryPoint;
using Torderel.Irw.BusinessComponents.RWTelemodulPro.Common.Presentation;
using Torderel.Irw.BusinessComponents.RWTelemodulPro.Common.ProgrammEinstellungen.Workflow;
using Torderel.Irw.BusinessComponents.RWTelemodulPro.Common.Workflow;
using Torderel.Irw.Kernel;
using Torderel.Irw.SystemComponents.AppFrame.Interface;
using Xunit;

namespace Irw.Tests
{
    /// <summary>
    /// Runs alone: the program has one welcome screen per process, and what it keeps process-wide (the current directory
    /// its working folder is made, the launcher's static events) is shared with the welcome screens of the tests that
    /// would run beside these.
    /// </summary>
    [CollectionDefinition("TelemodulJobs", DisableParallelization = true)]
    public class TelemodulJobsCollection
    {
    }

    /// <summary>
    /// The Telemodul's jobs from their action handlers: the entry point work item and the
    /// welcome work item are built in a root work item that holds the services the program's plug-ins
    /// register; actions are executed through the action manager; messages go to a list instead of a box.
    /// The shell work item is left out (one without the start's menus stands in, and sets the main context as the
    /// shell does); the use-case launcher records what it is asked to run.
    /// </summary>
    [Collection("TelemodulJobs")]
    public partial class TelemodulJobsTests : IDisposable
    {
        private const string NotImplemented = "Torderel.Irw.RWTelemodulPro.00001";

        private const string StateDataLoaded = "Torderel.Irw.BusinessComponents.RWTelemodulPro.Common.InternalShares.StateDataLoaded";

        private const string StateFilename = "Torderel.Irw.BusinessComponents.RWTelemodulPro.Common.InternalShares.Filename";

        private readonly string directory = Path.Combine(Path.GetTempPath(), "TelemodulJobsTests-" + Guid.NewGuid().ToString("N"));

        private readonly UIWorkItem root;

        private readonly ListMessageListener messages;

        private readonly List<string> launched = new List<string>();

        private IShellWorkspace shell;

        public TelemodulJobsTests()
        {
            Directory.CreateDirectory(this.directory);
            this.root = this.NewProgramRoot(out this.messages);
        }

        public void Dispose()
        {
            this.root.Terminate();
            if (this.shell != null)
            {
                ((System.Windows.Forms.Form)this.shell.MainWindow.PlatformObject).Dispose();
            }
            Directory.Delete(this.directory, true);
        }

        #region Actions without a function, help pages

        [Fact]
        public void UserOrderAndEvaluationActionsAnswerWithTheNotImplementedMessage()
        {
            this.root.WorkItems.AddNew<RWTelemodulProEntryPointWorkItem>();
            string[] keys =
            {
                "Torderel.Irw.RWTelemodulPro.User.Login", "Torderel.Irw.RWTelemodulPro.User.Logout", "Torderel.Irw.RWTelemodulPro.User.Order",
                "Torderel.Irw.RWTelemodulPro.User.MyOrders", "Torderel.Irw.RWTelemodulPro.User.NewUser", "Torderel.Irw.RWTelemodulPro.UserData.AdressData",
                "Torderel.Irw.RWTelemodulPro.UserData.BankData", "Torderel.Irw.RWTelemodulPro.UserData.LoginData",
                "Torderel.Irw.RWTelemodulPro.Auswertungen.AllOrders", "Torderel.Irw.RWTelemodulPro.Auswertungen.AllProducts"
            };

            foreach (string key in keys)
            {
                this.Execute(key);
            }

            Assert.Equal(keys.Select(k => NotImplemented), this.messages.Messages.Select(m => m.MessageId));
            Assert.Equal("Diese Funktion ist noch nicht verfügbar.", this.messages.Messages[0].Text);
            Assert.Empty(this.launched);
        }

        #endregion

        #region Use cases started by the entry point

        [Fact]
        public void OpenSettingsAndEricInfoActionsStartWorkItemsTheProgramHas()
        {
            RWTelemodulProEntryPointWorkItem entry = this.root.WorkItems.AddNew<RWTelemodulProEntryPointWorkItem>();

            this.Execute("Torderel.Irw.RWTelemodulPro.User.Open");
            this.Execute("Others.IndividualSettings");
            this.Execute("Others.ProgramSettings");
            this.Execute("Help.EricInfo");
            this.Execute("Help.Lexinform");

            Type[] started = this.launched.Select(key => new WorkItemManager().GetWorkItem(entry, key)?.GetType()).ToArray();
            Assert.Equal(
                new[] { typeof(TmSelectionWorkitem), typeof(PrgEinstellungenWorkItem), typeof(EorEinstellungenWorkItem), typeof(EricInfoWorkItem), typeof(ProgAufrufLexinformWorkItem) },
                started);
        }

        #endregion

        #region Settings

        [Fact]
        public void SettingsWorkItemBuildsTheTabViewsOfTheSettingsDialog()
        {
            RWTelemodulProEntryPointWorkItem entry = this.root.WorkItems.AddNew<RWTelemodulProEntryPointWorkItem>();
            this.Execute("Others.IndividualSettings");
            WorkItem settings = new WorkItemManager().GetWorkItem(entry, this.launched.Single());

            Assert.NotNull(settings.Items.AddNew<OptionenAllgemeinView>());
            Assert.NotNull(settings.Items.AddNew<OptionenMandantView>());
        }

        #endregion

        #region Update check

        /// <summary>
        /// The test host's configuration (tests/App.config) names the update server, an address of the reserved .test
        /// domain; the stand-in on this machine answers as the web proxy that the request goes through.
        /// </summary>
        [Fact]
        public void UpdateCheckAsksTheServerTheSettingNamesAndReportsTheVersionAsCurrent()
        {
            WelcomeWorkItem welcome = this.NewWelcome();
            string version = this.root.Services.Get<ITmEnvironmentService>().GetCompVersionBasis();
            string metadata = "<UPDATE_METADATA><MINIMUM_VERSION>" + version + "</MINIMUM_VERSION><CURRENT_VERSION>" + version + "</CURRENT_VERSION></UPDATE_METADATA>";

            List<string> requested;
            using (UpdateServer server = new UpdateServer(metadata))
            {
                this.Execute("Others.CheckForUpdate");
                requested = server.Requested;
            }

            Assert.Equal(new[] { "http://updates.test/files/metadata2.xml" }, requested);
            object current = typeof(WelcomeWorkItem).Assembly.GetType("Torderel.Irw.BusinessComponents.RWTelemodulPro.Common.Workflow.Resource", true)
                .GetProperty("WelcomeWorkItem_DoUpdate_Version_aktuell_", BindingFlags.Static | BindingFlags.NonPublic).GetValue(null);
            Assert.Equal(current, welcome.State["Torderel.Irw.BusinessComponents.RWTelemodulPro.Common.InternalShares.State.TmUpdate"]);
            WelcomeView view = welcome.Items.OfType<object>().Select(i => i is KeyValuePair<string, object> ? ((KeyValuePair<string, object>)i).Value : i).OfType<WelcomeView>().Single();
            Assert.Equal(current, view.Controls["labelUpdate"].Text);
            Assert.Empty(this.messages.Messages);
        }

        /// <summary>
        /// The update check's metadata offers two updates for the program's version: the newer one is offered.
        /// </summary>
        [Fact]
        public void UpdateCheckOffersTheNewestOfTheUpdatesForTheVersion()
        {
            ITmEnvironmentService environment = this.root.Services.Get<ITmEnvironmentService>();
            var metadata = new System.Xml.XmlDocument();
            metadata.LoadXml("<UPDATE_METADATA><MINIMUM_VERSION>01.00</MINIMUM_VERSION><CURRENT_VERSION>03.00</CURRENT_VERSION>" +
                "<UPDATE base=\"01.00\"><SIZE>1</SIZE><URL>http://updates.test/files/update-01.exe</URL></UPDATE>" +
                "<UPDATE base=\"02.00\"><SIZE>2</SIZE><URL>http://updates.test/files/update-02.exe</URL></UPDATE></UPDATE_METADATA>");
            TMUpdateInfo info = new TMUpdateInfo();

            Assert.Equal(1, environment.GetMatchingUpdate("01.00", metadata, ref info));
            Assert.Equal("http://updates.test/files/update-02.exe", info.StrUrl);
            Assert.Equal(2u, info.ISize);
        }

        [Fact]
        public void EricInfoViewListsTheComponentsOfTheEricFolderWithTheirVersions()
        {
            EricInfoWorkItem ericInfo = this.root.WorkItems.AddNew<EricInfoWorkItem>();

            EricInfoView view = ericInfo.Items.AddNew<EricInfoView>();

            string[] lines = view.ComponentsText.Split(new[] { Environment.NewLine }, StringSplitOptions.None);
            Assert.Equal("Komponenten:", lines[0]);
            int stubs = Array.IndexOf(lines, "Stubs.dll");
            Assert.True(stubs > 0, view.ComponentsText);
            Assert.StartsWith("Version-Info: ", lines[stubs + 1]);
            Assert.StartsWith("Copyright ", lines[stubs + 2]);
        }

        #endregion

        #region Helpers

        private void Execute(string actionKey)
        {
            this.root.Services.Get<IActionManager>().GetAction(actionKey).Execute();
        }

        /// <summary>
        /// The welcome work item under the entry point, run in the shell's window as the use-case launcher runs it (the
        /// shell manager is made on the test's thread, which its user interface handlers are then called on).
        /// </summary>
        internal WelcomeWorkItem NewWelcome()
        {
            // The shell's window, which the welcome screen shows in: the shell manager takes it as the standard shell
            // when the window system activates it. It is activated without being shown, so that no window of this test
            // takes the user interface calls of the tests that run beside it.
            this.root.Services.Get<IShellManager>();
            this.shell = (IShellWorkspace)this.root.Services.Get<IWorkspaceManager>().AddNewWorkspace("Torderel.Irw.ShellWorkspace", typeof(ISdiWorkspace), this.root);
            this.root.EventTopics[SdiWorkspace.TopicPrefix + "Activated"].Fire(this.shell, new WorkspaceEventArgs(this.shell), this.root, Torderel.Framework.EventModel.PublicationScope.Global);
            RWTelemodulProEntryPointWorkItem entry = this.root.WorkItems.AddNew<RWTelemodulProEntryPointWorkItem>();
            WelcomeWorkItem welcome = entry.WorkItems.AddNew<WelcomeWorkItem>();
            welcome.DefaultWorkspaceKey = "Torderel.Irw.ShellWorkspace";
            welcome.Run();
            return welcome;
        }

        /// <summary>
        /// The root work item with the services of the plug-ins the launcher loads, the program's messages,
        /// and messages kept in a list.
        /// </summary>
        private UIWorkItem NewProgramRoot(out ListMessageListener listener)
        {
            ApplicationInstance.Profile = RWTelemodulProLauncher.ProfileKey;
            var workItem = new UIWorkItem();
            workItem.InitializeRootWorkItem(new Builder());
            Assembly program = typeof(RWTelemodulProLauncher).Assembly;
            var typeCatalog = new TypeCatalog();
            typeCatalog.RegisterAssembly(program);
            workItem.Services.Add<ITypeCatalog>(typeCatalog);
            var configurationManager = new ConfigurationManager(program.Location + ".config");
            workItem.Services.Add<IConfigurationManager>(configurationManager);
            workItem.Services.Add<IWorkItemManager>(new WorkItemManager());
            var settingsManager = new SettingsManager(this.directory);
            SettingsManagerSetup settingsSetup;
            if (configurationManager.TryRead(out settingsSetup, null))
            {
                settingsManager.AddSettingsContexts(settingsSetup);
            }

            workItem.Services.Add<ISettingsManager>(settingsManager);
            workItem.Services.Add<Torderel.Framework.Licensing.ILicenseManager>(new Torderel.Framework.Licensing.LicenseManager());
            workItem.Services.Add<Torderel.Framework.Security.Authorization.IAuthenticationService>(new Torderel.Framework.Security.Authorization.AuthenticationService());
            workItem.Services.Add<Torderel.Framework.Security.Authorization.IAuthorizationService>(new Torderel.Framework.Security.Authorization.AuthorizationService());
            workItem.Services.Add<Torderel.Framework.Security.ISecurityManager>(new Torderel.Framework.Security.SecurityManager());
            var plugInManager = new PlugInManager(workItem, program);
            workItem.Services.Add<IPlugInManager>(plugInManager);
            foreach (string plugIn in new[]
            {
                "Torderel.Framework.ResourceDataModel", "Torderel.Framework.Messages", "Torderel.Framework.Validation",
                "Torderel.Framework.ActionModel", "Torderel.Framework.PresentationModel", "Torderel.ConfigDB",
                "Torderel.Framework.Environment", "Torderel.IrwBasis.SystemComponents.AppFrame.PlugIn",
                "Torderel.Framework.Data", "Torderel.Irw.SystemComponents.Data", "Torderel.Irw.BusinessComponents"
            })
            {
                plugInManager.LoadPlugIn(plugIn);
            }

            workItem.Services.Add<IShellWorkItem>(workItem.WorkItems.AddNew<ShellWithoutWindow>());
            ((IExtendedMainContextManager)workItem.Services.Get<IMainContextManager>()).InitMainContext(
                new Context("(RwT){CDCEB9C6-A42D-44C5-A3EA-DE3EBA1B3340}") { Datapath = workItem.Services.Get<ITmEnvironmentService>().GetCurrentIrwDataPath() });
            workItem.Services.Remove<IUseCaseLauncherManager>();
            workItem.Services.Add<IUseCaseLauncherManager>(new LaunchRecorder(this.launched));
            var messageManager = workItem.Services.Get<IMessageManager>();
            messageManager.MessageProviders[RWTelemodulProLauncher.ProfileKey] = new XmlFileMessageProvider(
                RWTelemodulProLauncher.ProfileKey, Path.Combine(Path.GetDirectoryName(program.Location), "Konfig", "RWTelemodulPro.Messages.xml"));
            listener = new ListMessageListener(MessageManager.MessageBoxListenerKey, workItem, null);
            messageManager.MessageListeners[MessageManager.MessageBoxListenerKey] = listener;
            return workItem;
        }

        /// <summary>
        /// The shell work item without what it builds in the window (menus, toolbars, title); the main context is set as
        /// the shell sets it.
        /// </summary>
        private sealed class ShellWithoutWindow : UIWorkItem, IShellWorkItem
        {
            public IShellWorkspace Shell
            {
                get { return null; }
            }

            public bool ShowContextTitleInformation { get; set; }

            public void Run(IShellWorkspace shell)
            {
            }

            void IShellWorkItem.Activate()
            {
            }

            public void ChangeShellTitle(string completeTitleText, string ordnungsbegriffText, string programName)
            {
            }

            public void ChangeShellTitle(string titleText)
            {
            }
        }

        /// <summary>
        /// The use-case launcher: records the work item keys it is asked to run.
        /// </summary>
        private sealed class LaunchRecorder : IUseCaseLauncherManager
        {
            private readonly List<string> launched;

            public LaunchRecorder(List<string> launched)
            {
                this.launched = launched;
            }

            public void Run(string workItemKey, WorkItem parentWorkItem, string actionParamKey)
            {
                this.launched.Add(workItemKey);
            }
        }

        /// <summary>
        /// The update server on this machine, reached as the web proxy of the requests: answers every request
        /// with the given metadata and records the addresses asked for.
        /// </summary>
        private sealed class UpdateServer : IDisposable
        {
            private readonly System.Net.Sockets.TcpListener listener = new System.Net.Sockets.TcpListener(IPAddress.Loopback, 0);

            private readonly IWebProxy proxy = WebRequest.DefaultWebProxy;

            public UpdateServer(string metadata)
            {
                this.Requested = new List<string>();
                this.listener.Start();
                WebRequest.DefaultWebProxy = new WebProxy("http://" + this.listener.LocalEndpoint);
                var thread = new Thread(() =>
                {
                    try
                    {
                        while (true)
                        {
                            using (var client = this.listener.AcceptTcpClient())
                            using (var stream = client.GetStream())
                            {
                                var reader = new StreamReader(stream, Encoding.ASCII);
                                string requestLine = reader.ReadLine();
                                while (!string.IsNullOrEmpty(reader.ReadLine()))
                                {
                                }

                                lock (this.Requested)
                                {
                                    this.Requested.Add(requestLine.Split(' ')[1]);
                                }

                                byte[] response = Encoding.ASCII.GetBytes("HTTP/1.0 200 OK\r\nContent-Type: text/xml\r\nContent-Length: " + metadata.Length + "\r\n\r\n" + metadata);
                                stream.Write(response, 0, response.Length);
                            }
                        }
                    }
                    catch (System.Net.Sockets.SocketException)
                    {
                    }
                    catch (ObjectDisposedException)
                    {
                    }
                });
                thread.IsBackground = true;
                thread.Start();
            }

            public List<string> Requested { get; private set; }

            public void Dispose()
            {
                WebRequest.DefaultWebProxy = this.proxy;
                this.listener.Stop();
            }
        }

        #endregion
    }
}
