using System;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Torderel.Framework.Collections;
using Torderel.Framework.ConfigurationModel;
using Torderel.Framework.Diagnostics;
using Torderel.Framework.Licensing;
using Torderel.Framework.ObjectBuilder;
using Torderel.Framework.PlugInModel;
using Torderel.Framework.PresentationModel.Workspaces;
using Torderel.Framework.RemoteServices.Messaging;
using Torderel.Framework.Security;
using Torderel.Framework.Security.Authorization;
using Torderel.Framework.ServiceBus;
using Torderel.Framework.ServiceBus.Crosscut;
using Torderel.Framework.SettingsModel;
using Torderel.Framework.Utility;
using Torderel.Framework.WorkItemModel;

namespace Torderel.Framework.ApplicationModel
{
    /// <summary>
    /// The start of a WinForms application on the work item model. <see cref="Run"/> creates the
    /// root work item, registers the required services (<see cref="AddRequiredServices"/>: type
    /// catalog, plug-in manager, assembly loader, work item manager, token replacer, configuration,
    /// settings with the contexts the configuration file adds, licence manager, security, messaging
    /// and the service bus), then the services of the derived class (<see cref="AddServices"/>),
    /// signs the user in (<see cref="AuthenticateUser"/>), builds up the root work item, lets it
    /// run and calls <see cref="Start"/>, which runs the message loop of the shell form. When the loop ends, the settings read with auto-save are
    /// written, the plug-ins disconnected and the root work item terminated.
    /// </summary>
    /// <typeparam name="TWorkItem">The type of the root work item.</typeparam>
    public abstract class ShellApplication<TWorkItem>
        where TWorkItem : WorkItem, new()
    {
        private TWorkItem rootWorkItem;

        /// <summary>
        /// Gets the root work item; null before <see cref="Run"/>.
        /// </summary>
        public TWorkItem RootWorkItem
        {
            get { return this.rootWorkItem; }
        }

        /// <summary>
        /// Gets or sets the type of the visualizer that <see cref="Run"/> builds into the root work
        /// item after creating it (a window that shows the work items); null for none.
        /// </summary>
        protected Type VisualizerType { get; set; }

        /// <summary>
        /// Runs the application; returns when the message loop has ended and everything is torn down.
        /// </summary>
        public void Run()
        {
            this.rootWorkItem = new TWorkItem();
            this.rootWorkItem.InitializeRootWorkItem(new Builder());
            if (this.VisualizerType != null)
            {
                this.rootWorkItem.Items.AddNew(this.VisualizerType);
            }

            this.AddRequiredServices();
            this.AddServices();
            this.AuthenticateUser();
            this.rootWorkItem.BuildUp();
            this.rootWorkItem.Run();
            try
            {
                this.Start();
            }
            finally
            {
                this.Shutdown();
            }
        }

        /// <summary>
        /// Adds <paramref name="handler"/> to the handlers of unhandled exceptions of the application domain.
        /// </summary>
        public void RegisterUnhandledExceptionHandler(UnhandledExceptionEventHandler handler)
        {
            Guard.ArgumentNotNull(handler, "handler");
            AppDomain.CurrentDomain.UnhandledException += handler;
        }

        /// <summary>
        /// Registers the services every application needs. Derived classes call the base first.
        /// </summary>
        protected virtual void AddRequiredServices()
        {
            var typeCatalog = new TypeCatalog();
            foreach (Assembly assembly in AppDomain.CurrentDomain.GetAssemblies().Where(a => !a.IsDynamic))
            {
                typeCatalog.RegisterAssembly(assembly);
            }

            this.rootWorkItem.Services.Add<ITypeCatalog>(typeCatalog);
            var assemblyLoader = new AssemblyLoaderService();
            this.rootWorkItem.Services.Add<IAssemblyLoaderService>(assemblyLoader);
            // The application's assemblies: the launcher's, and the program's that holds the framework and
            // the parts (the same one unless a program of its own derives the launcher).
            Assembly[] applicationAssemblies = new[] { this.GetType().Assembly, typeof(ShellApplication<TWorkItem>).Assembly }.Distinct().ToArray();
            this.rootWorkItem.Services.Add<IPlugInManager>(new PlugInManager(this.rootWorkItem, applicationAssemblies));
            this.rootWorkItem.Services.Add<IWorkItemManager>(new WorkItemManager());

            // Token providers are built in the root work item, so their service dependencies are set.
            WorkItem root = this.rootWorkItem;
            this.rootWorkItem.Services.Add<ITokenReplacer>(new TokenReplacer(type => (ITokenProvider)root.Builder.BuildUp(root, type, null, null, false)));
            var configurationManager = new ConfigurationManager();
            this.rootWorkItem.Services.Add<IConfigurationManager>(configurationManager);
            var settingsManager = new SettingsManager();
            SettingsManagerSetup settingsSetup;
            if (configurationManager.TryRead(out settingsSetup, null))
            {
                settingsManager.AddSettingsContexts(settingsSetup);
            }

            this.rootWorkItem.Services.Add<ISettingsManager>(settingsManager);
            this.rootWorkItem.Services.Add<ILicenseManager>(new LicenseManager());
            this.rootWorkItem.Services.Add<IAuthenticationService>(new AuthenticationService());
            this.rootWorkItem.Services.Add<IAuthorizationService>(new AuthorizationService());
            this.rootWorkItem.Services.Add<ISecurityManager>(new SecurityManager());
            this.rootWorkItem.Services.Add<IMessagingService>(new MessagingService());
            this.rootWorkItem.Services.Add<ITraceManager>(new TraceManager());
            this.rootWorkItem.Services.AddOnDemand(typeof(LocalCrosscutService), typeof(ICrosscutService));
        }

        /// <summary>
        /// Registers the services of the application: the [Service] classes of its own assembly's
        /// namespace (the application plug-in).
        /// </summary>
        protected virtual void AddServices()
        {
            string applicationNamespace = this.GetType().Namespace;
            if (!string.IsNullOrEmpty(applicationNamespace))
            {
                this.rootWorkItem.Services.Get<IPlugInManager>().LoadPlugIn(applicationNamespace);
            }
        }

        /// <summary>
        /// Makes the signed-in user the current principal through the authentication service.
        /// </summary>
        protected virtual void AuthenticateUser()
        {
            IAuthenticationService authenticationService = this.rootWorkItem.Services.Get<IAuthenticationService>();
            if (authenticationService != null)
            {
                authenticationService.Authenticate();
            }
        }

        /// <summary>
        /// Runs the message loop of the shell form: the window of the shell workspace, or else the
        /// first visible form without owner created on this thread. Without one there is nothing to
        /// run and the application ends.
        /// </summary>
        protected virtual void Start()
        {
            Form shell = null;
            IWorkspaceManager workspaceManager = this.rootWorkItem.Services.Get<IWorkspaceManager>();
            if (workspaceManager != null)
            {
                shell = workspaceManager.Workspaces.OfType<IShellWorkspace>()
                    .Where(w => w.MainWindow != null)
                    .Select(w => w.MainWindow.PlatformObject as Form)
                    .FirstOrDefault(f => f != null && !f.IsDisposed);
            }

            if (shell == null)
            {
                shell = Application.OpenForms.Cast<Form>().FirstOrDefault(
                    f => !f.IsDisposed && f.Visible && f.Owner == null && !f.InvokeRequired);
            }

            if (shell == null)
            {
                Tracer.Warning(TraceCategories.Default, "ShellApplication: no shell form was shown; the application ends.");
                return;
            }

            Application.Run(new ApplicationContext(shell));
        }

        private void Shutdown()
        {
            try
            {
                ISettingsManager settingsManager = this.rootWorkItem.Services.Get<ISettingsManager>();
                if (settingsManager != null)
                {
                    settingsManager.WriteAllSettings();
                }
            }
            catch (Exception ex)
            {
                Tracer.Error(TraceCategories.Default, ex);
            }

            var plugInManager = this.rootWorkItem.Services.Get<IPlugInManager>() as PlugInManager;
            if (plugInManager != null)
            {
                plugInManager.DisconnectPlugIns();
            }

            this.rootWorkItem.Terminate();
        }
    }
}
