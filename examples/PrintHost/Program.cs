using System;
using System.Collections.Generic;
using System.IO;
using Torderel.ConfigDB;
using Torderel.Framework.ActionModel;
using Torderel.Framework.Environment;
using Torderel.Framework.ObjectBuilder;
using Torderel.Framework.PlugInModel;
using Torderel.Framework.ServiceModel;
using Torderel.Framework.SettingsModel;
using Torderel.Irw.Kernel;
using Torderel.Framework.WorkItemModel;
using Torderel.Irw.SystemComponents.AppFrame.Interface;
using Torderel.Irw.SystemComponents.Common.DataAccessIndependent.Interface;
using Torderel.Irw.SystemComponents.Data.MetaData.Interface;
using Torderel.Irw.SystemComponents.Reports.Interface;

namespace PrintHost
{
    /// <summary>
    /// A program of the product line that prints, previews and exports: the AppFrame's launcher with the
    /// profile "PrintHost" (App.config), whose start runs <see cref="DruckWorkItem"/> with the job named
    /// on the command line. Its own plug-in (the namespace PrintHost) brings its environment service
    /// and, by its setup, the services of Goal, IrwDruck and the reports.
    /// </summary>
    public class PrintHostLauncher : ApplicationLauncherBase
    {
        /// <summary>The profile of App.config.</summary>
        public const string ProfileKey = "PrintHost";

        /// <summary>The framework's plug-ins of the user interface (as every shell of the product line loads them).</summary>
        private static readonly string[] UserInterfacePlugIns =
        {
            "Torderel.Framework.ResourceDataModel",
            "Torderel.Framework.Messages",
            "Torderel.Framework.Validation",
            "Torderel.Framework.ActionModel",
            "Torderel.Framework.PresentationModel"
        };

        /// <summary>The plug-ins of the data layer, whose services the report server is built with.</summary>
        private static readonly string[] DataPlugIns =
        {
            "Torderel.Framework.Data",
            "Torderel.Irw.SystemComponents.Data"
        };

        /// <summary>The job and its arguments from the command line (without the launcher's options).</summary>
        public static IList<string> Job { get; private set; } = new string[0];

        /// <summary>The folder the job exports to (null: the environment's export folder).</summary>
        public static string ExportPath { get; set; }

        /// <summary>What the job ended with: 0 when it did what it was asked.</summary>
        public static int ExitCode { get; set; }

        [STAThread]
        private static int Main(string[] args)
        {
            ApplicationMain(args, new PrintHostLauncher());
            return ExitCode;
        }

        /// <summary>The host's profile is the default; arguments without a leading '-' name the job.</summary>
        protected override void OnAnalyseCommandLineArgs(string[] args)
        {
            ApplicationInstance.Profile = ProfileKey;
            base.OnAnalyseCommandLineArgs(args);
            Job = Array.FindAll(args, a => !a.StartsWith("-", StringComparison.Ordinal));
        }

        /// <summary>
        /// The parts are namespaces of the program's assembly, so its plug-in manager looks there
        /// as well as in this one.
        /// </summary>
        protected override void AddRequiredServices()
        {
            base.AddRequiredServices();
        }

        /// <summary>The framework's user interface services come before the AppFrame's plug-in.</summary>
        protected override void AddRequiredIrwBasisServices()
        {
            this.RootWorkItem.Services.Remove<IPlugInManager>();
            this.RootWorkItem.Services.Add<IPlugInManager>(new PlugInManager(this.RootWorkItem, typeof(ApplicationLauncherBase).Assembly, typeof(PrintHostLauncher).Assembly));
            IPlugInManager plugInManager = this.RootWorkItem.Services.Get<IPlugInManager>();
            foreach (string plugIn in UserInterfacePlugIns)
            {
                plugInManager.LoadPlugIn(plugIn);
            }

            base.AddRequiredIrwBasisServices();
        }

        /// <summary>The data layer's services, before the host's own plug-in.</summary>
        protected override void OnRegisterSpecificServicesOfApplicationInstance()
        {
            IPlugInManager plugInManager = this.RootWorkItem.Services.Get<IPlugInManager>();
            foreach (string plugIn in DataPlugIns)
            {
                plugInManager.LoadPlugIn(plugIn);
            }
        }

        /// <summary>
        /// The host's application plug-in (its shell work item and environment service) is its own
        /// namespace, which the shell application loads with its services: no other application's
        /// package is loaded.
        /// </summary>
        protected override void OnLoadApplicationPlugInPackage()
        {
            this.RootWorkItem.Services.Get<IPlugInManager>().ActivatePlugIns();
        }

        /// <summary>
        /// Debug builds switch on the check for cross-thread calls. Mono's X11 driver handles the events of every
        /// thread's windows on the thread that reads them, so under Mono the check trips over the driver itself once a
        /// window runs on a thread of its own (the reports' wait dialog of a print job), and that thread ends: the print
        /// host leaves the check off where Mono runs.
        /// </summary>
        protected override void OnDetermineEnableCheckForIllegalCrossThreadCalls()
        {
            if (Type.GetType("Mono.Runtime") == null)
            {
                base.OnDetermineEnableCheckForIllegalCrossThreadCalls();
            }
        }

        /// <summary>The host's messages (Konfig/PrintHost.Messages.xml: those the reports' output managers show).</summary>
        protected override void OnApplicationStart()
        {
            var messageManager = this.RootWorkItem.Services.Get<Torderel.Framework.Messages.IMessageManager>();
            string messagesFile = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Konfig", "PrintHost.Messages.xml");
            if (messageManager != null && File.Exists(messagesFile))
            {
                messageManager.MessageProviders[ProfileKey] = new Torderel.Framework.Messages.XmlFileMessageProvider(ProfileKey, messagesFile);
            }

            base.OnApplicationStart();
        }

        /// <summary>The print host is started directly, not through the kernel's program link.</summary>
        protected override bool OnProgramLinkInitialRegistrations(string[] args)
        {
            return true;
        }
    }

    /// <summary>
    /// The shell work item of the print host: its main context is the data folder of its package.
    /// </summary>
    [ActionContext("Application")]
    [Service(typeof(IShellWorkItem))]
    public class PrintHostMainWorkItem : MainWorkItemBase
    {
        protected override void OnRunStarted()
        {
            IActionManager actionManager = this.Services.Get<IActionManager>();
            actionManager.UpdateActionTargetRoutes(this);
            actionManager.UpdateActionStatusRoutes(this);
            base.OnRunStarted();
        }

        protected override void OnInitMainContext()
        {
            var environment = this.RootWorkItem.Services.Get<ISpecificEnvironmentService>();
            var mainContextManager = (IExtendedMainContextManager)this.Services.Get<IMainContextManager>();
            mainContextManager.InitMainContext(new Context("PrintHost") { Datapath = environment.GetCurrentDataPath() });
        }
    }

    /// <summary>
    /// The environment of the print host: its package in ConfigDB.xml beside the program, whose
    /// basis component names the configuration folder (Konfig) with the reports.
    /// </summary>
    [Service(typeof(ISpecificEnvironmentService), AddOnDemand = true)]
    public sealed class PrintHostEnvironmentService : EnvironmentSpecificService
    {
        [InjectionConstructor]
        public PrintHostEnvironmentService([ServiceDependency] IConfigDBManager configDBManager, [ServiceDependency] IEnvironmentManager environmentManager)
            : base(configDBManager, environmentManager)
        {
            KnownPackages = new List<Package2ComponentId>
            {
                new Package2ComponentId(Package2ComponentId.ComponentType.Any, 0, "PAKDRUCK", "IRWDRUCK", "IRWDRUCK", "IRWDRUCK", Package2ComponentId.LicenseType.Licensed)
            };
            PrintServiceMdbName = "DruckLayout.mdb";
            PrintServiceMdbVersion = "1.0";
            ReadConfigDb();
        }
    }

    /// <summary>
    /// The print host's program settings as the reports read them: the user's settings from the settings manager; every
    /// group of reports exports into the active export path (the job's variable CurrentExportPath) under the name the
    /// reports build, with no folder or name expression of its own; the host keeps no document organisation, so those
    /// settings stay as the caller gave them.
    /// </summary>
    [Service(typeof(IProgrammEinstellungenService), AddOnDemand = true)]
    public sealed class PrintHostEinstellungenService : IProgrammEinstellungenService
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

        /// <summary>The export settings of a group: [0] the path ("Aktiver Datenpfad"), [2] the folder and [4] the name
        /// expression (none).</summary>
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
    /// The print host's default variables of a report job: today's date, the data folder, consultant, client and year of
    /// the context (as the reports' export sets them) and the export folder (the one the job names, else the
    /// environment's), and the work item and context of the job (Workitem, Context: the output managers show their dialogs and
    /// messages there and file under the context's client), and the user's fax settings for a fax job.
    /// </summary>
    [Service(typeof(IDefaultVariablenService), AddOnDemand = true)]
    public sealed class PrintHostVariablenService : IDefaultVariablenService
    {
        [ServiceDependency]
        public ISpecificEnvironmentService EnvironmentService { get; set; }

        [ServiceDependency]
        public IProgrammEinstellungenService EinstellungenService { get; set; }

        public void Get(IContext context, IVariablen variablen, object workitem)
        {
            variablen["Datum"] = DateTime.Today;
            variablen["Datenpfad"] = context == null ? null : context.Datapath;
            variablen["Consult"] = context == null ? 0 : context.Consult;
            variablen["Client"] = context == null ? 0 : context.Client;
            variablen["Year"] = context == null ? 0 : context.CalendarYearOfWjBegin;
            variablen["CurrentExportPath"] = PrintHostLauncher.ExportPath ?? this.EnvironmentService.GetCurrentExportPath();
            variablen["Workitem"] = workitem;
            variablen["Context"] = context;

            // The fax manager's (PrintManagerFax) variables from the user's fax settings: the fax software (the
            // printer whose name holds it), its driver, and whether the fax number is taken from the document (then
            // no number is handed to the fax program); the recipient (Faxnr, FaxDebitor) is the job's.
            OptionenTelefaxUserSettings telefax = this.EinstellungenService.GetUserSettings<OptionenTelefaxUserSettings>(OptionSettingConstants.OptionSettingKeyTelefax);
            variablen["FaxSoftwareName"] = telefax.AktuellNameFaxSoftware;
            variablen["Faxtreiber"] = telefax.AktuellNameFaxTreiber;
            variablen["FaxWithPrefix"] = telefax.AktuellCheckFaxnummerAusDokument;
        }
    }

    /// <summary>
    /// The metadata of the print host's database, the accounting program's Irw (the reports' engines and IrwDruck's
    /// services read their tables through it): read from the server's catalog when the data layer first needs it.
    /// </summary>
    [Service(typeof(IMetaDataSpecificService), AddOnDemand = true)]
    public sealed class PrintHostMetaDataService : MetaDataServiceBase
    {
        /// <summary>The service component of the database Irw.</summary>
        public const string Component = "(Irw){87007A7A-8811-4269-8048-2C28CF7B6C3E}";

        [InjectionConstructor]
        public PrintHostMetaDataService([ServiceDependency] WorkItem workItem)
            : base(workItem, Component)
        {
        }
    }
}
