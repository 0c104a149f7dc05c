using System;
using System.Linq;
using System.Windows.Forms;
using Torderel.Framework.ConfigurationModel;
using Torderel.Framework.Diagnostics;
using Torderel.Framework.Licensing;
using Torderel.Framework.ObjectBuilder;
using Torderel.Framework.PlugInModel;
using Torderel.Framework.RemoteServices.Messaging;
using Torderel.Framework.Security;
using Torderel.Framework.Security.Authorization;
using Torderel.Framework.SettingsModel;
using Torderel.Framework.WorkItemModel;

namespace Torderel.Framework.ApplicationModel
{
    /// <summary>
    /// The start of a WinForms application on the work item model. <see cref="Run"/> creates the
    /// root work item, registers the required services (<see cref="AddRequiredServices"/>: plug-in
    /// manager, assembly loader, configuration, settings, licence manager, security and messaging), then the
    /// services of the derived class (<see cref="AddServices"/>), builds up the root work item, lets
    /// it run and calls
    /// <see cref="Start"/>, which runs the message loop of the shell form. When the loop ends, the
    /// settings read with auto-save are written, the plug-ins disconnected and the root work item
    /// terminated.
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
            var assemblyLoader = new AssemblyLoaderService();
            this.rootWorkItem.Services.Add<IAssemblyLoaderService>(assemblyLoader);
            this.rootWorkItem.Services.Add<IPlugInManager>(new PlugInManager(this.rootWorkItem, this.GetType().Assembly));
            this.rootWorkItem.Services.Add<IConfigurationManager>(new ConfigurationManager());
            this.rootWorkItem.Services.Add<ISettingsManager>(new SettingsManager());
            this.rootWorkItem.Services.Add<ILicenseManager>(new LicenseManager());
            this.rootWorkItem.Services.Add<IAuthenticationService>(new AuthenticationService());
            this.rootWorkItem.Services.Add<IAuthorizationService>(new AuthorizationService());
            this.rootWorkItem.Services.Add<ISecurityManager>(new SecurityManager());
            this.rootWorkItem.Services.Add<IMessagingService>(new MessagingService());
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
        /// Runs the message loop of the shell form, the first visible form without owner created on
        /// this thread. Without one there is nothing to run and the application ends.
        /// </summary>
        protected virtual void Start()
        {
            Form shell = Application.OpenForms.Cast<Form>().FirstOrDefault(
                f => !f.IsDisposed && f.Visible && f.Owner == null && !f.InvokeRequired);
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
