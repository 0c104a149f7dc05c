using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Resources;
using Torderel.ConfigDB;
using Torderel.Framework.Environment;
using Torderel.Framework.Messages;
using Torderel.Framework.ObjectBuilder;
using Torderel.Framework.PlugInModel;
using Torderel.Framework.ResourceDataModel;
using Torderel.Framework.ServiceModel;
using Torderel.Framework.SettingsModel;
using Torderel.Irw.Kernel;
using Torderel.Irw.SystemComponents.AppFrame.Interface;
using Torderel.Irw.SystemComponents.Reports.Interface;

namespace AppFrameHost
{
    /// <summary>
    /// The start of a program of the product line on the AppFrame: the launcher with the example's application
    /// profile (App.config), which names the AppFrame's startup work items (start page, window actions, overview,
    /// calculator, info dialogs, status bar, diagnostics, help designer) and the example's own entry point with
    /// the StandardUI list browser and edit form. The plug-ins of the user interface, StandardUI and the help
    /// runtime are loaded before the shell is built; the application package is this program's own namespace.
    /// </summary>
    public class AppFrameHostLauncher : ApplicationLauncherBase
    {
        /// <summary>
        /// The application profile the shell is built from unless "-AP:" names another.
        /// </summary>
        public const string ProfileKey = "AppFrameHost";

        /// <summary>
        /// The file of the program's messages, beside the program.
        /// </summary>
        private const string MessagesFile = "Konfig/AppFrameHost.Messages.xml";

        /// <summary>
        /// The framework's plug-ins of the user interface (as the program's launcher loads them), StandardUI
        /// (wait dialogs, context links, filters, notes) and the help runtime of the help designer.
        /// </summary>
        private static readonly string[] UserInterfacePlugIns =
        {
            "Torderel.Framework.ResourceDataModel",
            "Torderel.Framework.Messages",
            "Torderel.Framework.Validation",
            "Torderel.Framework.ActionModel",
            "Torderel.Framework.PresentationModel",
            "Torderel.IrwBasis.SystemComponents.StandardUI"
        };

        [STAThread]
        public static void Main(string[] args)
        {
            ExampleDriver.Load();
            ApplicationMain(args, new AppFrameHostLauncher());
        }

        /// <summary>
        /// The example's profile is the default; the base reads "-AP:", "-D:" and "-S". The first other argument
        /// names the file of the customer rows (default: Kunden.csv beside the program).
        /// </summary>
        protected override void OnAnalyseCommandLineArgs(string[] args)
        {
            ApplicationInstance.Profile = ProfileKey;
            base.OnAnalyseCommandLineArgs(args);
            string rows = args.FirstOrDefault(a => !a.StartsWith("-", StringComparison.Ordinal));
            KundenListe.Load(Path.GetFullPath(rows ?? Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Kunden.csv")));
        }

        /// <summary>
        /// Debug builds switch on the check for cross-thread calls, which under Mono trips over its X11 driver once a window
        /// runs on a thread of its own (the reports' wait dialog of a list's direct print) and ends that thread: the
        /// example leaves the check off where Mono runs, as the print example does.
        /// </summary>
        protected override void OnDetermineEnableCheckForIllegalCrossThreadCalls()
        {
            if (Type.GetType("Mono.Runtime") == null)
            {
                base.OnDetermineEnableCheckForIllegalCrossThreadCalls();
            }
        }

        /// <summary>
        /// The user interface services are registered before the AppFrame's plug-in, whose services are built with them.
        /// </summary>
        protected override void AddRequiredIrwBasisServices()
        {
            IPlugInManager plugInManager = this.RootWorkItem.Services.Get<IPlugInManager>();
            foreach (string plugIn in UserInterfacePlugIns)
            {
                plugInManager.LoadPlugIn(plugIn);
            }

            base.AddRequiredIrwBasisServices();
        }

        /// <summary>
        /// The application package of this program is its own namespace (the shell work item, the environment
        /// service and the entry point), which <see cref="Torderel.Framework.ApplicationModel.ShellApplication{T}"/>
        /// loaded with the launcher; it is activated here.
        /// </summary>
        protected override void OnLoadApplicationPlugInPackage()
        {
            IPlugInManager plugInManager = this.RootWorkItem.Services.Get<IPlugInManager>();
            plugInManager.LoadPlugInPackage(typeof(AppFrameHostLauncher).Namespace);
            plugInManager.ActivatePlugIns();
        }

        /// <summary>
        /// The program's title and messages are known before the shell is built.
        /// </summary>
        protected override void OnApplicationStart()
        {
            // The example's texts (the profile's presentation, the shell's title, reads from them).
            IResourceDataManager resourceDataManager = this.RootWorkItem.Services.Get<IResourceDataManager>();
            resourceDataManager.ResourceDataHandlers.Add(new ResourceManagerResourceDataHandler(ProfileKey, new ResourceManager("AppFrameHost.Texts", typeof(AppFrameHostLauncher).Assembly)));

            IMessageManager messageManager = this.RootWorkItem.Services.Get<IMessageManager>();
            string messagesFile = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, MessagesFile);
            if (messageManager != null && File.Exists(messagesFile))
            {
                messageManager.MessageProviders[ProfileKey] = new XmlFileMessageProvider(ProfileKey, messagesFile);
            }

            base.OnApplicationStart();
        }
    }

    /// <summary>
    /// The environment of the example: its package in the configuration database (ConfigDB.xml beside the program),
    /// whose basis component names the configuration folder and the data and settings folders.
    /// </summary>
    [Service(typeof(ISpecificEnvironmentService), AddOnDemand = true)]
    public sealed class AppFrameHostEnvironmentService : EnvironmentSpecificService
    {
        [InjectionConstructor]
        public AppFrameHostEnvironmentService([ServiceDependency] IConfigDBManager configDBManager,
            [ServiceDependency] IEnvironmentManager environmentManager)
            : base(configDBManager, environmentManager)
        {
            KnownPackages = new List<Package2ComponentId>
            {
                new Package2ComponentId(Package2ComponentId.ComponentType.Any, 0, "PAK12100", "IRW12100", "IRW12100", "IRW12100",
                    Package2ComponentId.LicenseType.Licensed)
            };
            ReadConfigDb();
        }
    }

    /// <summary>
    /// The example's program settings as the reports read them (a list's direct print): the user's settings from the
    /// settings manager; every group of reports exports into the active export path, with no folder or name expression
    /// of its own; the example keeps no document organisation, so those settings stay as the caller gave them.
    /// </summary>
    [Service(typeof(IProgrammEinstellungenService), AddOnDemand = true)]
    public sealed class AppFrameHostEinstellungenService : IProgrammEinstellungenService
    {
        [ServiceDependency]
        public ISettingsManager SettingsManager { get; set; }

        public TSettings GetUserSettings<TSettings>(string settingsKey) where TSettings : ISettings
        {
            return this.SettingsManager.ReadSettings<TSettings>(settingsKey);
        }

        public void GetDokorgSettings(int nDmssystem, int nAuswertungsidAlt, string strGuid, string[] strpDokorgSetting)
        {
        }

        /// <summary>The export settings of a group: [0] the path ("Aktiver Datenpfad"), the others empty.</summary>
        public bool GetExportItem(int nExportAuswertungsid, string[] strExportSetting)
        {
            for (int i = 0; i < strExportSetting.Length; i++)
            {
                strExportSetting[i] = i == 0 ? "Aktiver Datenpfad" : string.Empty;
            }

            return true;
        }
    }

    /// <summary>
    /// The example's default variables of a report job: today's date, the data folder, consultant, client and year of
    /// the context and the environment's export folder.
    /// </summary>
    [Service(typeof(IDefaultVariablenService), AddOnDemand = true)]
    public sealed class AppFrameHostVariablenService : IDefaultVariablenService
    {
        [ServiceDependency]
        public ISpecificEnvironmentService EnvironmentService { get; set; }

        public void Get(IContext context, IVariablen variablen, object workitem)
        {
            variablen["Datum"] = DateTime.Today;
            variablen["Datenpfad"] = context == null ? null : context.Datapath;
            variablen["Consult"] = context == null ? 0 : context.Consult;
            variablen["Client"] = context == null ? 0 : context.Client;
            variablen["Year"] = context == null ? 0 : context.CalendarYearOfWjBegin;
            variablen["CurrentExportPath"] = this.EnvironmentService.GetCurrentExportPath();
        }
    }
}
