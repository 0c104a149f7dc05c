using System;
using System.IO;
using System.Linq;
using System.Reflection;
using Torderel.Framework.Collections;
using Torderel.Framework.ConfigurationModel;
using Torderel.Framework.ObjectBuilder;
using Torderel.Framework.PlugInModel;
using Torderel.Framework.Security;
using Torderel.Framework.Security.Authorization;
using Torderel.Framework.WorkItemModel;
using Torderel.Irw.Kernel;

namespace Torderel.Irw.SystemComponents.ServiceProvider
{
    /// <summary>
    /// Registers the program-specific implementations in the root work item of a <see cref="DynamicServiceProvider"/>
    /// while it starts.
    /// </summary>
    /// <param name="workItem">The root work item of the provider.</param>
    public delegate void RegisterSpecificImplementation(WorkItem workItem);

    /// <summary>
    /// Services of the program for code that runs outside the program's shell (a report designer, an interop
    /// caller): started, asked for services by type, stopped.
    /// </summary>
    public interface IDynamicServiceProvider
    {
        /// <summary>Gets or sets the database the services work on.</summary>
        DatabaseInfo DatabaseInfo { get; set; }

        /// <summary>Starts the provider: builds its root work item and registers the services.</summary>
        void Start();

        /// <summary>Stops the provider and tears its services down.</summary>
        void Stop();

        /// <summary>The service of the type, or null (also before <see cref="Start"/>).</summary>
        T Get<T>();
    }

    /// <summary>
    /// A service provider of its own, without a shell: a root work item with the framework's basic services (type
    /// catalog, assembly loader searching the provider's folder, plug-in manager, work item manager, security services, configuration
    /// read from the provider's configuration file in its folder), the services of the provider's plug-in (loaded and
    /// activated) and the program-specific
    /// implementations registered by the caller's delegate. The provider itself is a service of its root work item,
    /// so its services reach its <see cref="DatabaseInfo"/>.
    /// </summary>
    public class DynamicServiceProvider : IDynamicServiceProvider
    {
        private readonly string path;
        private readonly string configurationFile;
        private readonly string plugIn;
        private readonly RegisterSpecificImplementation registerSpecificImplementation;
        private WorkItem rootWorkItem;
        private AssemblyLoaderService assemblyLoader;

        private DynamicServiceProvider(string path, string configurationFile, string plugIn, RegisterSpecificImplementation registerSpecificImplementation)
        {
            this.path = path;
            this.configurationFile = configurationFile;
            this.plugIn = plugIn;
            this.registerSpecificImplementation = registerSpecificImplementation;
        }

        /// <inheritdoc/>
        public DatabaseInfo DatabaseInfo { get; set; }

        /// <summary>The configuration file of a provider that names none, in its folder.</summary>
        public const string DefaultConfigurationFile = "Torderel.Irw.ComponentConfigForDSP.config";

        /// <summary>The plug-in (package) of a provider that names none.</summary>
        public const string DefaultPlugIn = "Torderel.Irw.ForDynamicServiceProvider";

        /// <summary>
        /// A provider as a caller without settings of its own gets it (a COM caller): searching the program's folder,
        /// configured by <see cref="DefaultConfigurationFile"/> there, with the services of <see cref="DefaultPlugIn"/>.
        /// </summary>
        public static IDynamicServiceProvider CreateInstance()
        {
            return new DynamicServiceProvider(Path.GetDirectoryName(typeof(DynamicServiceProvider).Assembly.Location), DefaultConfigurationFile, DefaultPlugIn, null);
        }

        /// <summary>
        /// A provider whose assemblies are searched in <paramref name="path"/>, configured by
        /// <paramref name="configurationFile"/> (null for the program's own), with the services of the plug-in
        /// <paramref name="plugIn"/> (null for none) and the implementations <paramref name="registerSpecificImplementation"/>
        /// registers (null for none).
        /// </summary>
        public static IDynamicServiceProvider CreateInstance(string path, string configurationFile, string plugIn, RegisterSpecificImplementation registerSpecificImplementation)
        {
            return new DynamicServiceProvider(path, configurationFile, plugIn, registerSpecificImplementation);
        }

        /// <inheritdoc/>
        public void Start()
        {
            if (this.rootWorkItem != null)
            {
                return;
            }

            var root = new WorkItem();
            root.InitializeRootWorkItem(new Builder());
            var typeCatalog = new TypeCatalog();
            foreach (Assembly assembly in AppDomain.CurrentDomain.GetAssemblies().Where(a => !a.IsDynamic))
            {
                typeCatalog.RegisterAssembly(assembly);
            }

            root.Services.Add<ITypeCatalog>(typeCatalog);
            this.assemblyLoader = new AssemblyLoaderService();
            if (!string.IsNullOrEmpty(this.path))
            {
                this.assemblyLoader.Setup.SearchPath.Add(this.path);
            }

            root.Services.Add<IAssemblyLoaderService>(this.assemblyLoader);
            // The program the provider runs in brings its plug-ins as namespaces too, when it is a .NET program.
            root.Services.Add<IPlugInManager>(new PlugInManager(root, new[] { typeof(DynamicServiceProvider).Assembly, Assembly.GetEntryAssembly() }.Where(a => a != null).Distinct().ToArray()));
            root.Services.Add<IWorkItemManager>(new WorkItemManager());
            root.Services.Add<IConfigurationManager>(string.IsNullOrEmpty(this.configurationFile) ? new ConfigurationManager()
                : new ConfigurationManager(Path.Combine(this.path ?? AppDomain.CurrentDomain.BaseDirectory, this.configurationFile)));
            root.Services.Add<IAuthenticationService>(new AuthenticationService());
            root.Services.Add<IAuthorizationService>(new AuthorizationService());
            root.Services.Add<ISecurityManager>(new SecurityManager());
            root.Services.Add<IDynamicServiceProvider>(this);
            if (!string.IsNullOrEmpty(this.plugIn))
            {
                root.Services.Get<IPlugInManager>().LoadPlugIn(null, this.plugIn, true);
            }

            if (this.registerSpecificImplementation != null)
            {
                this.registerSpecificImplementation(root);
            }

            root.BuildUp();
            root.Run();
            this.rootWorkItem = root;
        }

        /// <inheritdoc/>
        public void Stop()
        {
            if (this.rootWorkItem == null)
            {
                return;
            }

            WorkItem root = this.rootWorkItem;
            this.rootWorkItem = null;
            root.Terminate();
            this.assemblyLoader.Dispose();
            this.assemblyLoader = null;
        }

        /// <inheritdoc/>
        public T Get<T>()
        {
            return this.rootWorkItem == null ? default(T) : this.rootWorkItem.Services.Get<T>();
        }
    }
}
