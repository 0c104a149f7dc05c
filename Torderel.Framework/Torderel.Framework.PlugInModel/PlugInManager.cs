using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using Torderel.Framework.Collections;
using Torderel.Framework.ConfigurationModel;
using Torderel.Framework.Diagnostics;
using Torderel.Framework.WorkItemModel;

namespace Torderel.Framework.PlugInModel
{
    /// <summary>
    /// Loads plug-ins into the root work item. A plug-in name stands for the assembly of that name
    /// (loaded already, or "&lt;name&gt;.dll" in a folder of the assembly loader's search path); when
    /// there is none, for the classes of the application's assemblies whose namespace is the name or
    /// lies below it (the program is built as one assembly, so its former plug-in assemblies are
    /// namespaces; see <see cref="ComponentNamespace"/>). A class belongs to the first plug-in loaded
    /// that brings it; a [Service] class whose derived class is the same service is left out.
    /// Loading first loads the plug-ins that the plug-in's <see cref="PlugInSetup"/> names (a package
    /// is a name with only a setup), then registers its [Service] classes: on-demand ones first, then
    /// the others, which are built at once; a class registered as several services is built once and
    /// serves them all. One that cannot be built in the root work item (a class that is
    /// built only inside the work item that uses it) is registered on demand instead. Each is
    /// entered in the type catalog, when there is one, under the full name of its service type,
    /// unless an entry of that key exists. Activation builds and connects its <see cref="IPlugIn"/> classes.
    /// </summary>
    public class PlugInManager : IPlugInManager
    {
        private readonly WorkItem rootWorkItem;
        private readonly Assembly[] applicationAssemblies;
        private readonly PlugInCollection plugIns = new PlugInCollection();
        private readonly HashSet<Type> loadedTypes = new HashSet<Type>();
        private readonly HashSet<string> loading = new HashSet<string>(StringComparer.OrdinalIgnoreCase);
        private List<Type> serviceTypes;

        /// <summary>
        /// Initializes a new instance of the <see cref="PlugInManager"/> class.
        /// </summary>
        /// <param name="rootWorkItem">The work item the services are registered in.</param>
        /// <param name="applicationAssemblies">The assemblies whose namespaces serve as plug-ins.</param>
        public PlugInManager(WorkItem rootWorkItem, params Assembly[] applicationAssemblies)
        {
            Guard.ArgumentNotNull(rootWorkItem, "rootWorkItem");
            this.rootWorkItem = rootWorkItem;
            this.applicationAssemblies = applicationAssemblies ?? new Assembly[0];
        }

        /// <inheritdoc/>
        public PlugInCollection PlugIns
        {
            get { return this.plugIns; }
        }

        /// <inheritdoc/>
        public void LoadPlugIn(string plugInName)
        {
            this.LoadPlugIn(null, plugInName, false);
        }

        /// <inheritdoc/>
        public void LoadPlugIn(IConfigurationContext configurationContext, string plugInName)
        {
            this.LoadPlugIn(configurationContext, plugInName, false);
        }

        /// <inheritdoc/>
        public void LoadPlugIn(IConfigurationContext configurationContext, string plugInName, bool activate)
        {
            Guard.ArgumentNotNullOrEmptyString(plugInName, "plugInName");
            if (this.IsPlugInLoaded(plugInName) || !this.loading.Add(plugInName))
            {
                return;
            }

            try
            {
                // The plug-ins its setup names come first: its own services may depend on theirs.
                PlugInSetup setup = this.ReadSetup(configurationContext, plugInName);
                if (setup != null)
                {
                    foreach (string reference in setup.PlugIns.Where(r => !string.IsNullOrWhiteSpace(r)))
                    {
                        this.LoadPlugIn(configurationContext, reference.Trim(), false);
                    }
                }

                List<Type> types = this.FindTypes(plugInName);
                if (types == null && setup == null)
                {
                    Tracer.Warning(TraceCategories.Default, "PlugInManager: plug-in '{0}' not found.", plugInName);
                    return;
                }

                var plugIn = new PlugInInfo(plugInName, types ?? new List<Type>(), configurationContext);
                this.plugIns.Add(plugIn);
                this.RegisterServices(plugIn);
            }
            finally
            {
                this.loading.Remove(plugInName);
            }

            if (activate)
            {
                this.ActivatePlugIns();
            }
        }

        /// <inheritdoc/>
        public void LoadPlugInPackage(string packageName)
        {
            this.LoadPlugIn(null, packageName, false);
        }

        /// <inheritdoc/>
        public void ActivatePlugIns()
        {
            this.ActivatePlugIns(true);
        }

        /// <inheritdoc/>
        public void ActivatePlugIns(bool throwOnError)
        {
            foreach (PlugInInfo plugIn in this.plugIns.Where(p => !p.IsActivated).ToList())
            {
                // A plug-in's Connect may call ActivatePlugIns again, which connects the plug-ins still listed here.
                if (plugIn.IsActivated)
                {
                    continue;
                }

                plugIn.IsActivated = true;
                foreach (Type type in plugIn.Types.Where(t => typeof(IPlugIn).IsAssignableFrom(t)))
                {
                    try
                    {
                        var connected = (IPlugIn)this.rootWorkItem.Items.AddNew(type);
                        plugIn.Connected.Add(connected);
                        connected.Connect();
                    }
                    catch (Exception ex)
                    {
                        if (throwOnError)
                        {
                            throw;
                        }

                        Tracer.Error(TraceCategories.Default, ex, "PlugInManager: plug-in class {0} of '{1}' failed to connect.", type.FullName, plugIn.Name);
                    }
                }
            }
        }

        /// <inheritdoc/>
        public bool IsPlugInActive(string plugInName)
        {
            return this.IsPlugInLoaded(plugInName) && this.plugIns[plugInName].IsActivated;
        }

        /// <inheritdoc/>
        public bool IsPlugInLoaded(string plugInName)
        {
            return plugInName != null && this.plugIns.Contains(plugInName);
        }

        /// <summary>
        /// Disconnects every connected plug-in, in the reverse order of loading.
        /// </summary>
        public void DisconnectPlugIns()
        {
            foreach (PlugInInfo plugIn in this.plugIns.Reverse())
            {
                foreach (IPlugIn connected in plugIn.Connected)
                {
                    try
                    {
                        connected.Disconnect();
                    }
                    catch (Exception ex)
                    {
                        Tracer.Error(TraceCategories.Default, ex);
                    }
                }

                plugIn.Connected.Clear();
            }
        }

        private void RegisterServices(PlugInInfo plugIn)
        {
            ITypeCatalog typeCatalog = this.rootWorkItem.Services.Get<ITypeCatalog>();
            var eager = new List<KeyValuePair<Type, List<Type>>>();
            foreach (Type type in plugIn.Types)
            {
                var serviceTypes = new List<Type>();
                bool onDemand = true;
                foreach (ServiceAttribute attribute in type.GetCustomAttributes(typeof(ServiceAttribute), false))
                {
                    Type registerAs = attribute.RegisterAs ?? type;
                    if (this.IsOverridden(type, registerAs))
                    {
                        Tracer.Information(TraceCategories.Default, "PlugInManager: {0} is left out; a class derived from it is the service {1}.",
                            type.FullName, registerAs.FullName);
                    }
                    else if (this.rootWorkItem.Services.ContainsLocal(registerAs))
                    {
                        Tracer.Warning(TraceCategories.Default, "PlugInManager: {0} is registered already; {1} of plug-in '{2}' is left out.",
                            registerAs.FullName, type.FullName, plugIn.Name);
                    }
                    else
                    {
                        if (typeCatalog != null && typeCatalog.GetRegisteredType(registerAs) == null)
                        {
                            typeCatalog.Register(registerAs.FullName, type);
                        }

                        serviceTypes.Add(registerAs);
                        onDemand &= attribute.AddOnDemand;
                    }
                }

                // One object serves every service of its class: a class registered as several
                // services is built once, when the plug-in is loaded.
                if (serviceTypes.Count == 1 && onDemand)
                {
                    this.rootWorkItem.Services.AddOnDemand(type, serviceTypes[0]);
                }
                else if (serviceTypes.Count > 0)
                {
                    eager.Add(new KeyValuePair<Type, List<Type>>(type, serviceTypes));
                }
            }

            // Built after every on-demand service of the plug-in is known, so they may depend on those;
            // one that needs another of them is built again after the others, until no more can be.
            var failures = new Dictionary<Type, string>();
            while (eager.Count > 0)
            {
                var failed = new List<KeyValuePair<Type, List<Type>>>();
                foreach (KeyValuePair<Type, List<Type>> service in eager)
                {
                    Type registered = service.Value.FirstOrDefault(t => this.rootWorkItem.Services.ContainsLocal(t));
                    if (registered != null)
                    {
                        Tracer.Warning(TraceCategories.Default, "PlugInManager: {0} is registered already; {1} of plug-in '{2}' is left out.",
                            registered.FullName, service.Key.FullName, plugIn.Name);
                        continue;
                    }

                    try
                    {
                        object instance = this.rootWorkItem.Services.AddNew(service.Key, service.Value[0]);
                        foreach (Type other in service.Value.Skip(1))
                        {
                            this.rootWorkItem.Services.RegisterDependency(other, instance);
                        }
                    }
                    catch (Exception ex)
                    {
                        failures[service.Key] = ex.Message;
                        failed.Add(service);
                    }
                }

                if (failed.Count == eager.Count)
                {
                    foreach (KeyValuePair<Type, List<Type>> service in failed)
                    {
                        Tracer.Warning(TraceCategories.Default, "PlugInManager: {0} of plug-in '{1}' cannot be built in the root work item ({2}); it is registered on demand.",
                            service.Key.FullName, plugIn.Name, failures[service.Key]);
                        foreach (Type serviceType in service.Value)
                        {
                            this.rootWorkItem.Services.AddOnDemand(service.Key, serviceType);
                        }
                    }

                    break;
                }

                eager = failed;
            }
        }

        /// <summary>
        /// The setup of the plug-in: from the context, or (when it is null) from the configuration
        /// file and then every context; null when none is configured.
        /// </summary>
        private PlugInSetup ReadSetup(IConfigurationContext configurationContext, string plugInName)
        {
            IConfigurationManager configurationManager = this.rootWorkItem.Services.Get<IConfigurationManager>();
            PlugInSetup setup;
            return configurationManager != null && configurationManager.TryRead(out setup, plugInName, configurationContext) ? setup : null;
        }

        /// <summary>
        /// The classes the plug-in brings that no loaded plug-in brought; null when the name stands for nothing.
        /// </summary>
        private List<Type> FindTypes(string plugInName)
        {
            Assembly assembly = this.FindAssembly(plugInName);
            IEnumerable<Type> candidates;
            if (assembly != null)
            {
                candidates = GetTypes(assembly);
            }
            else
            {
                string component = ComponentNamespace(plugInName);
                string prefix = component + ".";
                candidates = this.applicationAssemblies.SelectMany(GetTypes).Where(
                    t => t.Namespace != null && (t.Namespace == component || t.Namespace.StartsWith(prefix, StringComparison.Ordinal)));
            }

            List<Type> classes = candidates.Where(t => t.IsClass && !t.IsAbstract).ToList();
            if (classes.Count == 0)
            {
                return null;
            }

            // A class belongs to the first plug-in that brings it: a package and a plug-in within it
            // do not register or connect it twice.
            List<Type> types = classes.Where(t => !this.loadedTypes.Contains(t)).ToList();
            this.loadedTypes.UnionWith(types);
            return types;
        }

        /// <summary>
        /// The namespace a plug-in name stands for in the application's assemblies: the former
        /// assemblies "Torderel.IrwBasis.X" hold the namespaces "Torderel.Irw.X", and the plug-in
        /// assembly "X.PlugIn" of a component brings the whole component "X".
        /// </summary>
        private static string ComponentNamespace(string plugInName)
        {
            const string BasisPrefix = "Torderel.IrwBasis.";
            const string PlugInSuffix = ".PlugIn";
            string name = plugInName.StartsWith(BasisPrefix, StringComparison.Ordinal)
                ? "Torderel.Irw." + plugInName.Substring(BasisPrefix.Length)
                : plugInName;
            return name.EndsWith(PlugInSuffix, StringComparison.Ordinal) ? name.Substring(0, name.Length - PlugInSuffix.Length) : name;
        }

        /// <summary>
        /// Whether a class derived from <paramref name="type"/> in the application's assemblies is the
        /// service <paramref name="registerAs"/> too: the derived class replaces its base, whichever
        /// plug-in is loaded first.
        /// </summary>
        private bool IsOverridden(Type type, Type registerAs)
        {
            if (this.serviceTypes == null)
            {
                this.serviceTypes = this.applicationAssemblies.SelectMany(GetTypes)
                    .Where(t => t.IsClass && !t.IsAbstract && t.IsDefined(typeof(ServiceAttribute), false))
                    .ToList();
            }

            return this.serviceTypes.Any(t => t != type && type.IsAssignableFrom(t) &&
                t.GetCustomAttributes(typeof(ServiceAttribute), false).Cast<ServiceAttribute>().Any(a => (a.RegisterAs ?? t) == registerAs));
        }

        private Assembly FindAssembly(string plugInName)
        {
            Assembly assembly = AppDomain.CurrentDomain.GetAssemblies().FirstOrDefault(
                a => !a.IsDynamic && string.Equals(a.GetName().Name, plugInName, StringComparison.OrdinalIgnoreCase));
            if (assembly != null)
            {
                return assembly;
            }

            var folders = new List<string> { AppDomain.CurrentDomain.BaseDirectory };
            IAssemblyLoaderService loader = this.rootWorkItem.Services.Get<IAssemblyLoaderService>();
            if (loader != null && loader.Setup != null && loader.Setup.SearchPath != null)
            {
                folders.AddRange(loader.Setup.SearchPath);
            }

            foreach (string folder in folders.Where(f => !string.IsNullOrEmpty(f)))
            {
                string path = Path.Combine(folder, plugInName + ".dll");
                if (File.Exists(path))
                {
                    return Assembly.LoadFrom(path);
                }
            }

            return null;
        }

        private static IEnumerable<Type> GetTypes(Assembly assembly)
        {
            try
            {
                return assembly.GetTypes();
            }
            catch (ReflectionTypeLoadException ex)
            {
                Tracer.Warning(TraceCategories.Default, ex);
                return ex.Types.Where(t => t != null);
            }
        }
    }
}
