using System;
using System.Collections.Generic;
using System.IO;
using Torderel.ConfigDB;
using Torderel.Framework.ActionModel;
using Torderel.Framework.Environment;
using Torderel.Framework.Messages;
using Torderel.Framework.ObjectBuilder;
using Torderel.Framework.PlugInModel;
using Torderel.Framework.ServiceModel;
using Torderel.Framework.WorkItemModel;
using Torderel.Irw.Kernel;
using Torderel.Irw.SystemComponents.AppFrame.Interface;
using Torderel.Irw.SystemComponents.Common.DataAccessDependent.Interface;
using Torderel.Irw.SystemComponents.Data.DataAccess;
using Torderel.Irw.SystemComponents.Data.Interface;
using Torderel.Irw.SystemComponents.Data.MetaData.Interface;

namespace DataAccessHost
{
    /// <summary>
    /// A program of the product line that works on the accounting program's database: the AppFrame's launcher with the
    /// profile "DataAccessHost" (App.config), whose start runs <see cref="DatenWorkItem"/> with the job named on the
    /// command line. Its own plug-in (the namespace DataAccessHost) brings its environment service and, by its setup,
    /// the services of the data-access-dependent components; the data layer's plug-ins come first.
    /// </summary>
    public class DataAccessHostLauncher : ApplicationLauncherBase
    {
        /// <summary>The profile of App.config.</summary>
        public const string ProfileKey = "DataAccessHost";

        private const string MessagesFile = "Konfig/DataAccessHost.Messages.xml";

        private static readonly string[] UserInterfacePlugIns =
        {
            "Torderel.Framework.ResourceDataModel",
            "Torderel.Framework.Messages",
            "Torderel.Framework.Validation",
            "Torderel.Framework.ActionModel",
            "Torderel.Framework.PresentationModel"
        };

        private static readonly string[] DataPlugIns =
        {
            "Torderel.Framework.Data",
            "Torderel.Irw.SystemComponents.Data"
        };

        /// <summary>The job and its arguments from the command line (without the launcher's options).</summary>
        public static IList<string> Job { get; private set; } = new string[0];

        /// <summary>What the job ended with: 0 when it did what it was asked.</summary>
        public static int ExitCode { get; set; }

        [STAThread]
        private static int Main(string[] args)
        {
            ApplicationMain(args, new DataAccessHostLauncher());
            return ExitCode;
        }

        protected override void OnAnalyseCommandLineArgs(string[] args)
        {
            ApplicationInstance.Profile = ProfileKey;
            base.OnAnalyseCommandLineArgs(args);
            Job = Array.FindAll(args, a => !a.StartsWith("-", StringComparison.Ordinal));
        }

        /// <summary>The framework's user interface services come before the AppFrame's plug-in.</summary>
        protected override void AddRequiredIrwBasisServices()
        {
            this.RootWorkItem.Services.Remove<IPlugInManager>();
            this.RootWorkItem.Services.Add<IPlugInManager>(new PlugInManager(this.RootWorkItem, typeof(ApplicationLauncherBase).Assembly, typeof(DataAccessHostLauncher).Assembly));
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

        protected override void OnLoadApplicationPlugInPackage()
        {
            this.RootWorkItem.Services.Get<IPlugInManager>().ActivatePlugIns();
        }

        protected override bool OnProgramLinkInitialRegistrations(string[] args)
        {
            return true;
        }

        /// <summary>The host's messages are known before the shell is built.</summary>
        protected override void OnApplicationStart()
        {
            string messagesFile = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, MessagesFile);
            this.RootWorkItem.Services.Get<IMessageManager>().MessageProviders[ProfileKey] = new XmlFileMessageProvider(ProfileKey, messagesFile);
            base.OnApplicationStart();
        }
    }

    /// <summary>
    /// The shell work item of the host: its main context is the data folder of its package, under the host's name as
    /// the specific component, whose metadata, data access checks, environment and access configuration it registers
    /// (as every program of the product line registers its own).
    /// </summary>
    [ActionContext("Application")]
    [Service(typeof(IShellWorkItem))]
    public class DataAccessHostMainWorkItem : MainWorkItemBase
    {
        /// <summary>The name the host's specific implementations are registered under.</summary>
        public const string Component = "DataAccessHost";

        protected override void OnRunStarted()
        {
            IActionManager actionManager = this.Services.Get<IActionManager>();
            actionManager.UpdateActionTargetRoutes(this);
            actionManager.UpdateActionStatusRoutes(this);
            base.OnRunStarted();
        }

        /// <summary>Registers the host's environment, metadata, data access checks and access configuration under its name.</summary>
        public static void RegisterSpecificImplementations(WorkItem rootWorkItem, ISpecificEnvironmentService environment)
        {
            var manager = rootWorkItem.Services.Get<ISpecificImplementationManager>();
            manager.RegisterInstance(new SpecificImplementationIdentifier(Component, typeof(ISpecificEnvironmentService)), environment);
            manager.RegisterInstance(new SpecificImplementationIdentifier(Component, typeof(IMetaDataSpecificService)), rootWorkItem.Items.AddNew<HostMetaDataService>());
            manager.RegisterInstance(new SpecificImplementationIdentifier(Component, typeof(IDataAccessSpecificService)), rootWorkItem.Items.AddNew<DataAccessSpecificBase>());
            manager.RegisterInstance(new SpecificImplementationIdentifier(Component, typeof(IAccessConfiguration)), new Zugriffsrechte());
        }

        protected override void OnInitMainContext()
        {
            var environment = this.RootWorkItem.Services.Get<ISpecificEnvironmentService>();
            RegisterSpecificImplementations(this.RootWorkItem, environment);

            var mainContextManager = (IExtendedMainContextManager)this.Services.Get<IMainContextManager>();
            mainContextManager.InitMainContext(new Context(Component) { Datapath = environment.GetCurrentDataPath() });
        }
    }

    /// <summary>The environment of the host: its package in ConfigDB.xml beside the program.</summary>
    [Service(typeof(ISpecificEnvironmentService), AddOnDemand = true)]
    public sealed class HostEnvironmentService : EnvironmentSpecificService
    {
        [InjectionConstructor]
        public HostEnvironmentService([ServiceDependency] IConfigDBManager configDBManager, [ServiceDependency] IEnvironmentManager environmentManager)
            : base(configDBManager, environmentManager)
        {
            KnownPackages = new List<Package2ComponentId>
            {
                new Package2ComponentId(Package2ComponentId.ComponentType.Any, 0, "PAKDATEN", "IRWDATEN", "IRWDATEN", "IRWDATEN", Package2ComponentId.LicenseType.Licensed)
            };
            ReadConfigDb();
        }
    }

    /// <summary>The metadata of the host's database, read from its catalog.</summary>
    public sealed class HostMetaDataService : MetaDataServiceBase
    {
        [InjectionConstructor]
        public HostMetaDataService([ServiceDependency] WorkItem workItem)
            : base(workItem, DataAccessHostMainWorkItem.Component)
        {
        }
    }

    /// <summary>
    /// The host's access permits, by the key of the work item that takes them: its work item edits a client's fiscal
    /// year (takes it for writing and refuses other writers); reading takes it for reading; the main context's permit
    /// (of the AppFrame's context change) reads the year too; a program without a context takes a part of the data path
    /// (named by its parameter) for writing.
    /// </summary>
    public sealed class Zugriffsrechte : IAccessConfiguration
    {
        public const string Bearbeiten = "DataAccessHost.DatenWorkItem";
        public const string Lesen = "DataAccessHost.Mandant.Lesen";
        public const string Datenpfad = "DataAccessHost.Datenpfad";

        private const string Bestand = "IRW.MDT.%mid%.WJ.%wjb%";
        private const int Lesezugriff = 1;
        private const int Schreibzugriff = 2;

        private readonly List<AccessConfigurationEntry> entries = new List<AccessConfigurationEntry>
        {
            new AccessConfigurationEntry(1, Bearbeiten, new[] { new AccessRightDefinition(Bestand, Lesezugriff | Schreibzugriff, Schreibzugriff) }),
            new AccessConfigurationEntry(2, Lesen, new[] { new AccessRightDefinition(Bestand, Lesezugriff, 0) }),
            new AccessConfigurationEntry(3, "Torderel.Irw.SystemComponents.Common.IrwMainContextLock", new[] { new AccessRightDefinition(Bestand, Lesezugriff, 0) }),
            new AccessConfigurationEntry(4, Datenpfad, new[] { new AccessRightDefinition("IRW.DATEN.%str%", Lesezugriff | Schreibzugriff, Schreibzugriff) }),
        };

        public AccessConfigurationEntry this[int key]
        {
            get { return this.entries.Find(e => e.IntKey == key); }
        }

        public AccessConfigurationEntry this[string key]
        {
            get { return this.entries.Find(e => e.StringKey == key); }
        }
    }
}
