/*
 * Loads plug-ins, settings, configuration sections, service-bus processes and licences the way a
 * running application does, and checks what each one registers or returns. Most tests build a root
 * WorkItem with a Builder, register a PlugInManager and the services it needs, then load plug-ins
 * by name or by package. Settings and configuration tests write XML files into a temporary
 * directory for each instance, and Dispose deletes it. The types in the two sample namespaces
 * below are the plug-ins being loaded. Their static counters record how often services are created
 * or connected, so each test resets them before it acts.
 */
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using Irw.Tests.FrameworkApplicationPlugIn;
using Torderel.CC.RegisterAppContext;
using Torderel.Framework.ApplicationModel;
using Torderel.Framework.Collections;
using Torderel.Framework.ConfigurationModel;
using Torderel.Framework.Dataelements;
using Torderel.Framework.DirectStart;
using Torderel.Framework.Licensing;
using Torderel.Framework.ObjectBuilder;
using Torderel.Framework.PlugInModel;
using Torderel.Framework.RegisterAppContext;
using Torderel.Framework.ServiceBus;
using Torderel.Framework.ServiceBus.Crosscut;
using Torderel.Framework.SettingsModel;
using Torderel.Framework.WorkItemModel;
using Torderel.Irw.SystemComponents.Goal.Interface;
using Xunit;
using NotPresentBehavior = Torderel.Framework.SettingsModel.NotPresentBehavior;

namespace Irw.Tests
{
    /// <summary>
    /// The application model: plug-in services registered eagerly and on demand, the order of the
    /// shell application's hooks, settings written to their XML file and read back, configuration
    /// sections and the service bus's processes read from the configuration file, and the licence
    /// stand-in refusing.
    /// </summary>
    public class FrameworkApplicationTests : IDisposable
    {
        /// <summary>
        /// A fresh GUID in the name gives each test instance its own directory, so tests never read
        /// each other's files. Only the tests that write files create it.
        /// </summary>
        private readonly string settingsDirectory = Path.Combine(Path.GetTempPath(), "FrameworkApplicationTests-" + Guid.NewGuid().ToString("N"));

        public void Dispose()
        {
            // Some tests never create the directory, so the check keeps Dispose from throwing for
            // them. The recursive delete also removes the config and settings files written
            // inside.
            if (Directory.Exists(this.settingsDirectory))
            {
                Directory.Delete(this.settingsDirectory, true);
            }
        }

        [Fact]
        public void LoadingAPlugInRegistersEagerServicesAtOnceOnDemandOnesAtFirstGetAndConnectsItOnActivation()
        {
            var root = new WorkItem();
            // The root gets its builder before any service is added; every test here starts with
            // these two steps.
            root.InitializeRootWorkItem(new Builder());
            // The manager looks up plug-in names in the assembly it is given, here the test
            // assembly holding the sample namespaces. Registering it as IPlugInManager lets
            // SamplePlugIn's dependency be filled.
            var plugInManager = new PlugInManager(root, typeof(FrameworkApplicationTests).Assembly);
            root.Services.Add<IPlugInManager>(plugInManager);
            // The catalog must be registered before loading, because the loader puts the step
            // service's type into it.
            var typeCatalog = new TypeCatalog();
            root.Services.Add<ITypeCatalog>(typeCatalog);
            // The counters are static and outlive earlier tests, so they start from zero here.
            SampleCounters.Reset();

            plugInManager.LoadPlugIn("Irw.Tests.FrameworkApplicationPlugIn");

            Assert.True(plugInManager.IsPlugInLoaded("Irw.Tests.FrameworkApplicationPlugIn"));
            // Loading alone builds the eager service exactly once; the on-demand service and the
            // connect step have not run yet.
            Assert.Equal(1, SampleCounters.EagerCreated);

            // A service that can be built only inside a child work item does not fail the loading: its
            // type is found in the type catalog under its service type and built where it is used.
            Type stepServiceType = typeCatalog.GetRegisteredType(typeof(ISampleStepService));
            Assert.Equal(typeof(SampleStepService), stepServiceType);
            // A child work item has a Parent, so SampleStepService's constructor check passes
            // there.
            Assert.IsType<SampleStepService>(root.WorkItems.AddNew<WorkItem>().Items.AddNew(stepServiceType));
            // Nothing has asked for the on-demand service yet, and loading does not connect the
            // plug-in.
            Assert.Equal(0, SampleCounters.OnDemandCreated);
            Assert.Equal(0, SampleCounters.Connected);

            var onDemand = root.Services.Get<ISampleOnDemandService>();
            Assert.IsType<SampleOnDemandService>(onDemand);
            // The second Get returns the instance built by the first, so the creation count stays
            // at one.
            Assert.Same(onDemand, root.Services.Get<ISampleOnDemandService>());
            Assert.Equal(1, SampleCounters.OnDemandCreated);
            Assert.IsType<SampleEagerService>(root.Services.Get<ISampleEagerService>());

            // Two calls here, plus the nested call inside SamplePlugIn.Connect, still connect the
            // plug-in only once.
            plugInManager.ActivatePlugIns();
            plugInManager.ActivatePlugIns();
            Assert.Equal(1, SampleCounters.Connected);
            Assert.True(plugInManager.IsPlugInActive("Irw.Tests.FrameworkApplicationPlugIn"));

            // A name that stands for nothing loads nothing and throws nothing.
            plugInManager.LoadPlugIn("Irw.Tests.NoSuchPlugIn");
            Assert.False(plugInManager.IsPlugInLoaded("Irw.Tests.NoSuchPlugIn"));
        }

        [Fact]
        public void APackageLoadsThePlugInsItsSetupNamesAndAClassRegisteredAsTwoServicesIsOneObject()
        {
            Directory.CreateDirectory(this.settingsDirectory);
            string configurationFile = Path.Combine(this.settingsDirectory, "Program.exe.config");
            // The section is keyed 'SamplePackage' and lists two plug-ins: the shared plug-in and
            // the package itself.
            File.WriteAllText(configurationFile,
                "<configuration><torderel.configuration>" +
                "<section name='" + typeof(PlugInSetup).FullName + "' key='SamplePackage'><plugInSetup><plugIns>" +
                "<plugInRef>Irw.Tests.FrameworkApplicationSharedPlugIn</plugInRef><plugInRef>SamplePackage</plugInRef></plugIns></plugInSetup></section>" +
                "</torderel.configuration></configuration>");
            var root = new WorkItem();
            root.InitializeRootWorkItem(new Builder());
            root.Services.Add<IConfigurationManager>(new ConfigurationManager(configurationFile));
            var plugInManager = new PlugInManager(root, typeof(FrameworkApplicationTests).Assembly);
            root.Services.Add<IPlugInManager>(plugInManager);
            // The count is static, so it starts from zero for this test.
            Irw.Tests.FrameworkApplicationSharedPlugIn.SampleSharedService.Created = 0;

            // A package stands only for its setup; a reference back to it is not followed.
            plugInManager.LoadPlugInPackage("SamplePackage");

            // The package's own name counts as loaded, and its self-reference in the list does not
            // recurse.
            Assert.True(plugInManager.IsPlugInLoaded("SamplePackage"));
            Assert.True(plugInManager.IsPlugInLoaded("Irw.Tests.FrameworkApplicationSharedPlugIn"));
            var settings = root.Services.Get<Irw.Tests.FrameworkApplicationSharedPlugIn.ISampleSettingsService>();
            var tmSettings = root.Services.Get<Irw.Tests.FrameworkApplicationSharedPlugIn.ISampleTmSettingsService>();
            // One object is registered under both interfaces.
            Assert.Same(settings, tmSettings);
            // The constructor asks for ISampleTmSettingsService and receives the very object being
            // built, not a second one.
            Assert.Same(tmSettings, ((Irw.Tests.FrameworkApplicationSharedPlugIn.SampleSharedService)settings).Inner);
            // Two registrations plus the self-dependency still construct the class once.
            Assert.Equal(1, Irw.Tests.FrameworkApplicationSharedPlugIn.SampleSharedService.Created);
            Assert.Same(root.Services.Get<Irw.Tests.FrameworkApplicationSharedPlugIn.ISampleEnvironmentService>(), root.Services.Get<Irw.Tests.FrameworkApplicationSharedPlugIn.ISampleTmEnvironmentService>());
        }

        [Fact]
        public void TheProgramsSecondPhaseBringsTheDirectStartAndTheAppFrameBringsGoalsExportServices()
        {
            var root = new WorkItem();
            root.InitializeRootWorkItem(new Builder());
            // This test uses the program assembly and the .config file next to it, not files the
            // test writes.
            Assembly program = typeof(RegisterAppContextService).Assembly;
            root.Services.Add<IConfigurationManager>(new ConfigurationManager(program.Location + ".config"));
            var plugInManager = new PlugInManager(root, program);
            root.Services.Add<IPlugInManager>(plugInManager);

            // The 'PhaseTwo' package comes from the program's configuration file and brings both
            // direct-start managers.
            plugInManager.LoadPlugInPackage("PhaseTwo");
            Assert.NotNull(root.Services.Get<IDirectStartServerManager>());
            Assert.NotNull(root.Services.Get<IDirectStartClientManager>());

            PlugInSetup appFrame;
            // The AppFrame's PlugInSetup section is read by its key, and each plug-in it names is
            // loaded in turn.
            Assert.True(root.Services.Get<IConfigurationManager>().TryRead(out appFrame, "Torderel.IrwBasis.SystemComponents.AppFrame.PlugIn", null));
            foreach (var plugIn in appFrame.PlugIns)
            {
                plugInManager.LoadPlugIn(plugIn);
            }

            // The export services are registered by the AppFrame's plug-ins, not by the PhaseTwo
            // package.
            Assert.True(root.Services.Contains(typeof(IExtendedGridExportService)));
            Assert.True(root.Services.Contains(typeof(IExtendedChartExportService)));
            Assert.NotNull(root.Services.Get<IDataelementManager>());
        }

        [Fact]
        public void TheRegisterAppContextPlugInRegistersTheRunningProgramUntilTheRegistrationIsDisposed()
        {
            var root = new WorkItem();
            root.InitializeRootWorkItem(new Builder());
            var plugInManager = new PlugInManager(root, typeof(RegisterAppContextService).Assembly);
            root.Services.Add<IPlugInManager>(plugInManager);
            plugInManager.LoadPlugIn("Torderel.CC.RegisterAppContext");
            // Loading the plug-in registers its own class as the IRegisterAppContext service.
            Assert.IsType<RegisterAppContextService>(root.Services.Get<IRegisterAppContext>());

            // A separate instance writes into the temp directory. The file name starts with the
            // first argument and an underscore, and its root carries the second argument as the
            // version attribute.
            IDisposable registration = new RegisterAppContextService(this.settingsDirectory).Register("PAK07700", "1.0");
            string file = Directory.GetFiles(this.settingsDirectory, "PAK07700_*.xml").Single();
            Assert.Equal("1.0", (string)System.Xml.Linq.XDocument.Load(file).Root.Attribute("version"));
            registration.Dispose();
            // Disposing the registration deletes the file it wrote.
            Assert.False(File.Exists(file));
        }

        [Fact]
        public void SettingsAreWrittenToTheContextFileAndReadBackThroughTheFallbackChain()
        {
            var writer = new SettingsManager(this.settingsDirectory);
            // Writing the User context creates User.config in the directory given to the manager.
            writer.WriteSettings("User", new SampleSettings { Text = "Ausgabe an Datei", Count = 7 }, "Telemodul.Optionen");

            Assert.True(File.Exists(Path.Combine(this.settingsDirectory, "User.config")));

            // A new manager has nothing cached: the values come from the file.
            var reader = new SettingsManager(this.settingsDirectory);
            // The Exception behaviour would throw if nothing were found; here the value is
            // present.
            var read = reader.ReadSettings<SampleSettings>("User", "Telemodul.Optionen", false, NotPresentBehavior.Exception);
            Assert.Equal("Ausgabe an Datei", read.Text);
            Assert.Equal(7, read.Count);
            // IsDirty is excluded from XML, so an object read back starts clean.
            Assert.False(read.IsDirty);

            // UserResettable falls back to User; Kanzlei does not see what User holds.
            Assert.Equal(7, reader.ReadSettings<SampleSettings>("UserResettable", "Telemodul.Optionen", false, NotPresentBehavior.Exception).Count);
            // Every NotPresentBehavior is tried on the empty Kanzlei context: ReturnNull gives
            // null, AbortOperation throws SettingsNotPresentException, and CreateNew gives a new
            // object whose Count keeps its default of 0.
            Assert.Null(reader.ReadSettings<SampleSettings>("Kanzlei", "Telemodul.Optionen", false, NotPresentBehavior.ReturnNull));
            Assert.Throws<SettingsNotPresentException>(
                () => reader.ReadSettings<SampleSettings>("Kanzlei", "Telemodul.Optionen", false, NotPresentBehavior.AbortOperation));
            Assert.Equal(0, reader.ReadSettings<SampleSettings>("Kanzlei", "Telemodul.Optionen", false, NotPresentBehavior.CreateNew).Count);

            // Objects read with auto-save are written when dirty.
            var autoSaved = reader.ReadSettings<SampleSettings>("User", "Telemodul.Optionen", true, NotPresentBehavior.Exception);
            autoSaved.Count = 8;
            // SampleSettings does not track its own changes, so the flag is set by hand.
            autoSaved.IsDirty = true;
            reader.WriteAllSettings();
            // A fresh manager reads from the file, which proves the 8 was written to disk, not
            // only cached.
            Assert.Equal(8, new SettingsManager(this.settingsDirectory).ReadSettings<SampleSettings>("User", "Telemodul.Optionen", false, NotPresentBehavior.Exception).Count);

            // RemoveSettings returns true when it removed something, and the removal reaches the
            // file, since a fresh manager then finds nothing.
            Assert.True(reader.RemoveSettings("User", "Telemodul.Optionen", typeof(SampleSettings), false));
            Assert.Null(new SettingsManager(this.settingsDirectory).ReadSettings<SampleSettings>("User", "Telemodul.Optionen", false, NotPresentBehavior.ReturnNull));
        }

        [Fact]
        public void ShellApplicationRegistersTheRequiredServicesBeforeTheApplicationsAndTearsDownAfterStart()
        {
            var application = new SampleApplication();

            // Run calls the three hooks in order and tears the root work item down after Start
            // returns.
            application.Run();

            // AddServices saw all three services, which shows that the base AddRequiredServices
            // registered them before it.
            Assert.Equal("AddRequiredServices AddServices(plug-ins, settings, licences) Start", string.Join(" ", application.Calls));
            Assert.Equal(WorkItemStatus.Terminated, application.RootWorkItem.Status);
        }

        [Fact]
        public void ConfigurationSectionsAreReadFromTheConfigurationFileAndFromTheFileOfTheirStorageProvider()
        {
            Directory.CreateDirectory(this.settingsDirectory);
            string providerFile = Path.Combine(this.settingsDirectory, "Functions.config");
            string configurationFile = Path.Combine(this.settingsDirectory, "Program.exe.config");
            // The file holds a storage provider and two SampleSetup sections. One is inline with
            // Limit 512; the other is keyed Functions and is read from the provider's file. It
            // also holds a settings context KanzleiRWT with a fallback and a location parameter.
            File.WriteAllText(configurationFile,
                "<configuration><torderel.configuration>" +
                "<storageProvider key='FunctionInfoXmlStorage'><param name='FileName' value='" + providerFile + "'/></storageProvider>" +
                "<section name='" + typeof(SampleSetup).FullName + "'><SampleSetupXml Limit='512'/></section>" +
                "<section name='" + typeof(SampleSetup).FullName + "' key='Functions' storageProvider='FunctionInfoXmlStorage'/>" +
                "<section name='" + typeof(SettingsManagerSetup).FullName + "'><SettingsManagerSetup>" +
                "<SettingsContext Key='KanzleiRWT' Fallback='Torderel'><Parameter Name='location' Value='" + Path.Combine(this.settingsDirectory, "DBSetting.config") + "'/></SettingsContext>" +
                "</SettingsManagerSetup></section>" +
                "</torderel.configuration></configuration>");
            // The provider's file holds the Functions section with Limit 64.
            File.WriteAllText(providerFile,
                "<torderel.configuration><section name='" + typeof(SampleSetup).FullName + "' key='Functions'><SampleSetupXml Limit='64'/></section></torderel.configuration>");
            var manager = new ConfigurationManager(configurationFile);

            // Read without a key takes the inline section, so Limit is 512, not the provider's 64.
            Assert.Equal(512, manager.Read<SampleSetup>().Limit);
            SampleSetup functions;
            Assert.True(manager.TryRead(out functions, "Functions", null));
            Assert.Equal(64, functions.Limit);

            // The provider's file may be switched at run time, as the configuration manager of the AppFrame does.
            manager.GetStorageProviders(null)["FunctionInfoXmlStorage"].CustomParameters["FileName"] = Path.Combine(this.settingsDirectory, "None.config");
            Assert.False(manager.TryRead(out functions, "Functions", null));
            // A missing configuration file makes Read throw ConfigurationException.
            Assert.Throws<ConfigurationException>(() => new ConfigurationManager(providerFile + ".missing").Read<SampleSetup>());

            // The settings contexts an application adds come from its configuration file too.
            var settingsManager = new SettingsManager(this.settingsDirectory);
            settingsManager.AddSettingsContexts(manager.Read<SettingsManagerSetup>());
            Assert.Equal("Torderel", settingsManager.GetSettingsContext("KanzleiRWT").FallbackSettingsContextKey);
            // The context's location parameter decides where it writes, so DBSetting.config
            // appears instead of a file named after the key.
            settingsManager.WriteSettings("KanzleiRWT", new SampleSettings { Count = 3 }, "Eor");
            Assert.True(File.Exists(Path.Combine(this.settingsDirectory, "DBSetting.config")));
        }

        [Fact]
        public void TheServiceBusRunsTheStepsOfTheOperationsProcessUntilOneFailsAndRollsThatOneBack()
        {
            Directory.CreateDirectory(this.settingsDirectory);
            string configurationFile = Path.Combine(this.settingsDirectory, "Bus.exe.config");
            // The SampleOperation process has three steps: answer, fail, answer. A second process,
            // named 'Sample.Antwort', has only the answer step.
            File.WriteAllText(configurationFile,
                "<torderel.configuration><section name='" + typeof(ProcessSetup).FullName + "'><ProcessSetup>" +
                "<Process Operation='" + typeof(SampleOperation).FullName + "'><Step>" + typeof(SampleAnswerStep).FullName + "</Step>" +
                "<Step>" + typeof(SampleFailingStep).FullName + "</Step><Step>" + typeof(SampleAnswerStep).FullName + "</Step></Process>" +
                "<Process Operation='Sample.Antwort'><Step>" + typeof(SampleAnswerStep).FullName + "</Step></Process>" +
                "</ProcessSetup></section></torderel.configuration>");
            var root = new WorkItem();
            root.InitializeRootWorkItem(new Builder());
            root.Services.Add<IConfigurationManager>(new ConfigurationManager(configurationFile));
            // The bus is built by the root work item, which holds the configuration manager
            // registered just above.
            var bus = root.Items.AddNew<LocalCrosscutService>();
            // The flag is static, so it is cleared before each run that checks it.
            SampleFailingStep.RolledBack = false;

            // The first step adds an Information result with the text. The second throws, which
            // adds an Exception result and rolls that step back. The third step never runs, so
            // there are only two results.
            OperationResult result = bus.Execute(new SampleOperation { Text = "Hallo" });

            Assert.Equal(new[] { ResultType.Information, ResultType.Exception }, result.Results.Select(r => r.ResultType).ToArray());
            Assert.Equal("Hallo", result.Results[0].ResultMessage);
            Assert.True(SampleFailingStep.RolledBack);
            // A plain Operation has no process, so the bus answers with a single Fatal result.
            Assert.Equal(ResultType.Fatal, bus.Execute(new Operation()).Results.Single().ResultType);

            // The operation selector picks its process instead of the one of the operation's type;
            // a selector no process has falls back to the type.
            SampleFailingStep.RolledBack = false;
            // The selector picks the one-step process, so the failing step never runs and nothing
            // is rolled back.
            result = bus.Execute(new SampleOperation { Text = "Gewählt", OperationSelector = "Sample.Antwort" });
            Assert.Equal("Gewählt", result.Results.Single().ResultMessage);
            Assert.False(SampleFailingStep.RolledBack);
            // 'Sample.Keiner' names no process, so the type's three-step process runs and gives
            // the same two results as the first run.
            result = bus.Execute(new SampleOperation { Text = "Typ", OperationSelector = "Sample.Keiner" });
            Assert.Equal(new[] { ResultType.Information, ResultType.Exception }, result.Results.Select(r => r.ResultType).ToArray());
        }

        [Fact]
        public void TheRunLicenceProviderAnswersThatNoLicenceExistsAndAllocatesNone()
        {
            ILicenseManager licenseManager = new LicenseManager();
            IRunLicenseProvider provider = licenseManager.GetRunLicenseProvider();
            var feature = new FeatureKey("IRW03000");

            CheckExistenceState state = provider.CheckExistence(feature);
            // GetValueOrDefault(true) makes a null LicenseExists fail the assertion too; only an
            // explicit false passes.
            Assert.False(state.LicenseExists.GetValueOrDefault(true));
            Assert.False(string.IsNullOrEmpty(state.ErrorInfo.Message));

            IRunLicense licence = provider.Allocate(feature);
            // A refused allocation still returns a licence object, with no handle and an error
            // message instead of an exception.
            Assert.False(licence.IsAllocated);
            Assert.Equal(0, licence.Win32StartupHandle);
            Assert.False(string.IsNullOrEmpty(licence.ErrorInfo.Message));

            CheckExistenceState asyncState = null;
            using (var done = new ManualResetEvent(false))
            {
                // The callback may come on another thread, so the test waits on the event for up
                // to five seconds before it reads asyncState.
                provider.CheckExistenceAsync(feature, s => { asyncState = s; done.Set(); });
                Assert.True(done.WaitOne(5000));
            }

            Assert.False(asyncState.LicenseExists.GetValueOrDefault(true));
            // The case-licence provider reports a maximum count of zero for the feature.
            Assert.Equal(0u, licenseManager.GetCaseLicenseProvider().GetCounts(feature, 2026).MaxCount);
        }

        /// <summary>
        /// A setup class read from its XML data class, as the parts' setups are.
        /// </summary>
        [ConfigurationSerializable(typeof(SampleSetupXml))]
        public class SampleSetup
        {
            public SampleSetup(object data)
            {
                // The configuration manager hands over the object it built from the section's
                // inner XML. The cast expects the type named in the class's attribute.
                this.Limit = ((SampleSetupXml)data).Limit;
            }

            public int Limit { get; private set; }
        }

        public class SampleSetupXml
        {
            /// <summary>
            /// Limit is read from an attribute, matching the Limit='512' and Limit='64' in the test
            /// files.
            /// </summary>
            [System.Xml.Serialization.XmlAttribute]
            public int Limit { get; set; }
        }

        /// <summary>
        /// An application that records the order of the hooks; it loads no plug-ins and runs no message loop.
        /// </summary>
        private sealed class SampleApplication : ShellApplication<WorkItem>
        {
            /// <summary>
            /// Each hook appends its name, so the test can compare the order as one joined string.
            /// </summary>
            public readonly System.Collections.Generic.List<string> Calls = new System.Collections.Generic.List<string>();

            protected override void AddRequiredServices()
            {
                base.AddRequiredServices();
                this.Calls.Add("AddRequiredServices");
            }

            protected override void AddServices()
            {
                // The check runs when AddServices is called. It only passes if the required
                // services were registered before it. The base AddServices is not called, so no
                // plug-ins are loaded.
                bool required = this.RootWorkItem.Services.Get<IPlugInManager>() != null &&
                                this.RootWorkItem.Services.Get<ISettingsManager>() != null &&
                                this.RootWorkItem.Services.Get<ILicenseManager>() != null;
                this.Calls.Add(required ? "AddServices(plug-ins, settings, licences)" : "AddServices(missing services)");
            }

            protected override void Start()
            {
                this.Calls.Add("Start");
            }
        }

        public class SampleOperation : Operation
        {
            public string Text { get; set; }
        }

        public class SampleAnswerStep : BaseProcessStep
        {
            protected override void ExecuteInternal(Acknowledgement ticket)
            {
                // The step gets the operation from its repository and reports its Text as an
                // Information result.
                this.CurrentRequest.Result.Add(new Result { ResultType = ResultType.Information, ResultMessage = this.Repository.GetSingularContent<SampleOperation>().Text });
            }

            protected override void RollbackInternal(Acknowledgement ticket)
            {
            }
        }

        public class SampleFailingStep : BaseProcessStep
        {
            /// <summary>
            /// Static so the test can see from outside that this step's rollback ran.
            /// </summary>
            public static bool RolledBack;

            protected override void ExecuteInternal(Acknowledgement ticket)
            {
                // The bus turns this exception into an Exception result and calls this step's
                // rollback.
                throw new InvalidOperationException("kaputt");
            }

            protected override void RollbackInternal(Acknowledgement ticket)
            {
                RolledBack = true;
            }
        }

        /// <summary>
        /// A settings object as the parts write them.
        /// </summary>
        public class SampleSettings : ISettings
        {
            public string Text { get; set; }

            public int Count { get; set; }

            /// <summary>
            /// Excluded from serialization so the flag is never written to the settings file.
            /// </summary>
            [System.Xml.Serialization.XmlIgnore]
            public bool IsDirty { get; set; }

            public void PrepareSaving()
            {
            }
        }
    }
}

namespace Irw.Tests.FrameworkApplicationPlugIn
{
    public interface ISampleEagerService
    {
    }

    public interface ISampleOnDemandService
    {
    }

    /// <summary>
    /// Static counts shared between the sample services and the test. Reset must run before each
    /// test that reads them.
    /// </summary>
    public static class SampleCounters
    {
        public static int EagerCreated;
        public static int OnDemandCreated;
        public static int Connected;

        public static void Reset()
        {
            EagerCreated = 0;
            OnDemandCreated = 0;
            Connected = 0;
        }
    }

    [Service(typeof(ISampleEagerService))]
    public class SampleEagerService : ISampleEagerService
    {
        public SampleEagerService()
        {
            SampleCounters.EagerCreated++;
        }
    }

    public interface ISampleStepService
    {
    }

    [Service(typeof(ISampleStepService))]
    public class SampleStepService : ISampleStepService
    {
        /// <summary>
        /// In the root work item Parent is null and the constructor throws. Loading still succeeds
        /// because the type ends up in the type catalog.
        /// </summary>
        public SampleStepService([Torderel.Framework.ServiceModel.ServiceDependency] WorkItem workItem)
        {
            if (workItem.Parent == null)
            {
                throw new ArgumentException("Parent is not a child work item", "workItem");
            }
        }
    }

    /// <summary>
    /// On demand: the constructor runs at the first Get, not at loading.
    /// </summary>
    [Service(typeof(ISampleOnDemandService), AddOnDemand = true)]
    public class SampleOnDemandService : ISampleOnDemandService
    {
        public SampleOnDemandService()
        {
            SampleCounters.OnDemandCreated++;
        }
    }

    public class SamplePlugIn : IPlugIn
    {
        /// <summary>
        /// Filled with the manager registered on the root before the plug-in is loaded.
        /// </summary>
        [Torderel.Framework.ServiceModel.ServiceDependency]
        public IPlugInManager PlugInManager { get; set; }

        public void Connect()
        {
            // Connecting activates again, as the application's plug-ins do; that must not connect twice.
            this.PlugInManager.ActivatePlugIns();
            SampleCounters.Connected++;
        }

        public void Disconnect()
        {
        }
    }
}

namespace Irw.Tests.FrameworkApplicationSharedPlugIn
{
    public interface ISampleSettingsService
    {
    }

    public interface ISampleTmSettingsService
    {
    }

    public interface ISampleEnvironmentService
    {
    }

    public interface ISampleTmEnvironmentService
    {
    }

    /// <summary>
    /// Registered as two services, on demand, asking for one of them itself and for a service of a class
    /// declared after it, as the programme settings service does.
    /// </summary>
    [Service(typeof(ISampleTmSettingsService), AddOnDemand = true)]
    [Service(typeof(ISampleSettingsService), AddOnDemand = true)]
    public class SampleSharedService : ISampleSettingsService, ISampleTmSettingsService
    {
        /// <summary>
        /// Counts constructions; the package test expects one despite two registrations and the
        /// self-dependency.
        /// </summary>
        public static int Created;

        /// <summary>
        /// Marks the constructor the builder must use, whose parameters are resolved as services.
        /// </summary>
        [Torderel.Framework.ObjectBuilder.InjectionConstructor]
        public SampleSharedService([Torderel.Framework.ServiceModel.ServiceDependency] ISampleTmSettingsService inner,
            [Torderel.Framework.ServiceModel.ServiceDependency] ISampleTmEnvironmentService environment)
        {
            this.Inner = inner;
            Created++;
        }

        public ISampleTmSettingsService Inner { get; private set; }
    }

    /// <summary>
    /// Registered under both environment interfaces as one object. The shared service above depends
    /// on one of them, although this class is declared after it.
    /// </summary>
    [Service(typeof(ISampleTmEnvironmentService), AddOnDemand = true)]
    [Service(typeof(ISampleEnvironmentService), AddOnDemand = true)]
    public class SampleEnvironmentService : ISampleEnvironmentService, ISampleTmEnvironmentService
    {
    }
}
