/*
 * Starts and runs a Windows Forms shell application. A static entry point stores the launcher,
 * then a fixed chain of overridable steps prepares the process: cross-thread checking, the native
 * DLL directory, the working directory, and the profile and flags from the command line.
 * Program-link registration follows, then a UI synchronization context is installed, a startup
 * wait form is shown and the run loop is entered. When the framework calls Start, the launcher
 * loads plug-ins, adds itself and the program-link action handler to the root work item, waits
 * briefly for an embedded connection and builds the shell workspace from the profile. Showing the
 * main shell workspace closes the wait form and registers the exception handlers, which use the
 * static shell form to reach the UI thread.
 */
#region Using

using System;
using System.IO;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Security.Permissions;
using System.Threading;
using System.Threading.Tasks;
using Torderel.Framework.ApplicationModel;
using Torderel.Framework.EventModel;
using Torderel.Framework.Diagnostics;
using Torderel.Framework.Diagnostics.RealTimeTracing;
using Torderel.Framework.PlugInModel;
using Torderel.Framework.Security;
using Torderel.Framework.Utility;
using Torderel.Irw.Kernel;
using Torderel.Irw.Kernel.Misc;
using Torderel.Irw.Kernel.ProgramLink;
using Torderel.Framework.PresentationModel;
using Torderel.Framework.WorkItemModel;
using Torderel.Framework.ConfigurationModel;
using System.Collections.Generic;
using Microsoft.Win32;
using Torderel.Framework.PresentationModel.Workspaces;

#endregion

namespace Torderel.Irw.SystemComponents.AppFrame.Interface
{
    /// <summary>
    /// Subclasses override the virtual On... hooks to change single startup steps; the order in
    /// which those hooks run is fixed by OnMainStarted and OnApplicationStart.
    /// </summary>
    public class ApplicationLauncherBase : ShellApplication<UIWorkItem>, IApplicationInstance
    {
        #region Static Member Data

        /// <summary>
        /// Set by ApplicationMain before any startup step runs;
        /// OnRegisterUnhandledExceptionHandlers registers the process-level and thread handlers
        /// only when this is not null.
        /// </summary>
        protected static ApplicationLauncherBase application = null;
        /// <summary>
        /// Main window of the shell workspace, captured in OnShellWorkspaceShown. The exception
        /// handlers use it as the dialog owner and, when called from another thread, to Invoke onto
        /// its thread. It stays null until the shell is shown, so earlier exceptions are handled on
        /// the calling thread without an owner.
        /// </summary>
        protected static System.Windows.Forms.Form shellForm = null;

        #endregion

        #region Private Fields

        /// <summary>
        /// Fetched lazily from the root work item's services by whichever profile method runs
        /// first; each of those methods repeats the null check, so they can be called in any order.
        /// </summary>
        IApplicationProfileManager applicationProfileManager = null;
        /// <summary>
        /// Set to true once the wait form has been started for an embedded start; the wait loop in
        /// OnWaitForProgramLinkCreateConnection stops polling when it sees true.
        /// </summary>
        bool createConnectionFinished = false;
        /// <summary>
        /// Stays null when the wait form is suppressed (silent flag or the Select profile) and, in
        /// embedded mode, until the connection arrives; every Stop call is guarded by a null check
        /// for this reason.
        /// </summary>
        WaitFormHelper waitFormHelper = null;
        /// <summary>
        /// Set by the -S argument; when true, no startup wait form is created.
        /// </summary>
        bool silent = false;

        #endregion

        #region Public Events
        /// <summary>
        /// Raised through OnApplicationExit when Windows Forms reports that the application is
        /// exiting.
        /// </summary>
        [EventPublication("topic://Torderel.Irw.Application.ApplicationExit", PublicationScope.Global)]
        public event EventHandler ApplicationExit;
        #endregion

        #region Application Launcher

        /// <summary>
        /// Called with the concrete launcher; it blocks in OnMainStarted for as long as the message
        /// loop runs, and only after that returns is Windows Forms asked to exit.
        /// </summary>
        public static void ApplicationMain(string[] args, ApplicationLauncherBase applicationInstance)
        {
            RealTimeTraceHelpers.TracePerformanceSnapshot("AppMain");

            // If the entry assembly location is unknown, GetEntryDirectory yields an empty string,
            // so Path.Combine then gives a bare file name and the check looks in the current
            // directory.
            if (File.Exists(Path.Combine(GetEntryDirectory(), "MessageBox.unlock")))
            {
                // break before the app is starting
                System.Windows.Forms.MessageBox.Show("Starting\n" + Assembly.GetEntryAssembly().Location, "StartUp");
            }

            // Both Shift and Ctrl must be held at start to turn on service mode; AddServices later
            // deletes the per-user service-mode files when this flag is set.
            if (System.Windows.Forms.Control.ModifierKeys.HasFlag(System.Windows.Forms.Keys.Shift) &&
                System.Windows.Forms.Control.ModifierKeys.HasFlag(System.Windows.Forms.Keys.Control))
            {
                ApplicationInstance.IsServiceMode = true;
            }
            TraceEvent.Trace(TracingOpcodes.AppMain, ObjectId.None, "Starting " + Environment.CommandLine);
            // Stored before OnMainStarted so the static exception-handler code and the handler
            // registration can reach the instance.
            application = applicationInstance;
            application.OnMainStarted(args);
            TraceEvent.Trace(TracingOpcodes.AppMain, ObjectId.None, "Exit");
            // Reached after Run returns, after registration returned false, or after a startup
            // exception was handled.
            application.OnShutdownApplicationExit();
        }

        /// <summary>
        /// Exceptions thrown by Exit are traced and swallowed, so ApplicationMain returns normally.
        /// </summary>
        protected virtual void OnShutdownApplicationExit()
        {
            try
            {
                // Der Windows Message Loop ist jetzt blockiert, mit Exit wird der Message Loop beendet.
                System.Windows.Forms.Application.Exit();
            }
            catch (Exception ex)
            {
                TraceEvent.TraceException(ex);
            }
        }

        /// <summary>
        /// The first four steps run in a fixed order. The working directory is set before the
        /// arguments are read, and the UI part runs only if program-link registration returns true.
        /// Otherwise the method returns and ApplicationMain goes on to exit without showing
        /// anything.
        /// </summary>
        protected virtual void OnMainStarted(string[] args)
        {
            try
            {
                using (TraceScope traceScope = new TraceScope(TracingOpcodes.AppMain))
                {
                    this.OnDetermineEnableCheckForIllegalCrossThreadCalls();
                    this.OnSetDllDirectory();
                    this.OnApplyCurrentDirectory();
                    // Arguments are parsed before the wait form is shown, because the profile and
                    // the silent flag chosen here decide whether the form appears and which text
                    // it shows.
                    this.OnAnalyseCommandLineArgs(args);

                    if (this.OnProgramLinkInitialRegistrations(args))
                    {
                        traceScope.ExtraTrace("After OnProgramLinkInitialRegistrations");
                        // SetCompatibleTextRenderingDefault must be called before the first window
                        // is created, so this step has to come before the wait form.
                        this.OnApplyApplicationStyles();
                        traceScope.ExtraTrace("After OnApplyApplicationStyles");
                        // The program's thread is the user interface thread: its context is made before the wait
                        // form's thread makes any control (under Mono every WindowsFormsSynchronizationContext
                        // of the process sends and posts through a control of the thread that made the first).
                        SynchronizationContext.SetSynchronizationContext(new System.Windows.Forms.WindowsFormsSynchronizationContext());
                        this.ShowStartupWaitForm();
                        traceScope.ExtraTrace("After ShowStartupWaitForm");
                        // The trace scope is marked done before Run, because Run only returns when
                        // the application closes.
                        traceScope.Done();
                        this.OnStartApplicationRunMethod();
                        TraceEvent.Trace(TracingOpcodes.AppMain, ObjectId.None, "After OnStartApplicationRunMethod");
                    }
                }
            }
            catch (Exception ex)
            {
                // Security exceptions end startup quietly: the wait form is not stopped and no
                // exception handler is called.
                if (ex is FrameworkSecurityException)
                    return;

                // The wait form is stopped before the exception is handled; a failure while
                // stopping is ignored so that the original exception still reaches the handler.
                try
                {
                    if (waitFormHelper != null)
                    {
                        waitFormHelper.Stop();
                    }
                }
                catch (Exception)
                { }

                // An SEHException whose target method name contains DeactivateActCtx switches off
                // the exception dialog before the handler runs; all other SEH exceptions are
                // handled normally.
                if (ex is SEHException)
                    if (ex.TargetSite != null && ex.TargetSite.ToString().Contains("DeactivateActCtx"))
                        UnhandledExceptionHandler.SupressExceptionDialog = true;

                this.OnHandleUnhandledException(ex);
            }
        }

        /// <summary>
        /// The launcher's own start work runs inside a trace scope, and the base class continues
        /// only after it has finished.
        /// </summary>
        protected override void Start()
        {
            using (TraceScope traceScope = new TraceScope(TracingOpcodes.AppStart))
            {
                this.OnApplicationStart();
                traceScope.Done();
            }

            base.Start();
        }

        /// <summary>
        /// The root work item is published to ApplicationInstance first. Plug-ins are loaded and
        /// the assembly loader is configured before the launcher and the action handler are added
        /// as items. Only then is the connection awaited and the profile applied.
        /// </summary>
        protected virtual void OnApplicationStart()
        {
            this.OnApplyRootWorkItemOfApplicationInstance();
            this.OnLoadApplicationPlugInPackage();
            this.OnConfigureAssemblyLoader();
            // Hooks the Windows Forms exit so ApplicationExit is published, with this launcher as
            // sender, when Application.Exit runs.
            System.Windows.Forms.Application.ApplicationExit += new EventHandler(this.OnApplicationExit);
            this.OnAddApplicationToRootWorkItem();
            this.OnAddProgramLinkActionHandlerToRootWorkItem(ProgramLinkActionHandler.TheProgramLinkActionHandler);

            // Only the wait and the profile steps are guarded here. A failure stops the wait form
            // and is reported as terminating, with shellForm as owner if it has already been set.
            try
            {
                this.OnWaitForProgramLinkCreateConnection();
                this.OnApplyApplicationProfile();
            }
            catch (Exception ex)
            {
                if (waitFormHelper != null)
                {
                    waitFormHelper.Stop();
                }

                UnhandledExceptionHandler.HandleException(ex, true, shellForm);
            }
        }

        /// <summary>
        /// Specific services are registered before the base services. In service mode the cleanup
        /// runs after both, since it queries the environment service.
        /// </summary>
        protected override void AddServices()
        {
            this.OnRegisterSpecificServicesOfApplicationInstance();
            base.AddServices();

            if (ApplicationInstance.IsServiceMode)
            {
                DeleteAllUserTempServiceFiles();
            }
        }

        /// <summary>
        /// Cleans two per-user folders: one for a fixed id, and one for the component id returned
        /// by the environment service if that id is non-empty.
        /// </summary>
        private void DeleteAllUserTempServiceFiles()
        {
            string specialFolderPath = Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData);

            // Example: with the fixed id "RwApplic", the path becomes
            // "<ApplicationData>\TORDEREL\DATEN\RwApplic\".
            string idDerivat = @"\TORDEREL\DATEN\{Derivat}\".Replace("{Derivat}", "RwApplic");
            string path = specialFolderPath + idDerivat;
            DeleteTempServiceFiles(path);

            // Without the environment service, only the fixed folder is cleaned.
            ISpecificEnvironmentService specificEnvironmentService = RootWorkItem.Services.Get<ISpecificEnvironmentService>();
            if (specificEnvironmentService != null)
            {
                string derivatComponentId = specificEnvironmentService.GetComponentIdDerivat();
                if (!string.IsNullOrEmpty(derivatComponentId))
                {
                    string idDerivat2 = @"\TORDEREL\DATEN\{Derivat}\".Replace("{Derivat}", derivatComponentId);
                    DeleteTempServiceFiles(specialFolderPath + idDerivat2);
                }
            }
        }

        /// <summary>
        /// Deletes files whose names end in _ServiceModus.xml directly inside the folder, not in
        /// its subfolders. A missing folder is skipped, and the trailing backslash is trimmed
        /// before the existence check. An exception from File.Delete propagates to the caller and
        /// stops the loop.
        /// </summary>
        static void DeleteTempServiceFiles(string path)
        {
            path = path.TrimEnd('\\');
            if (Directory.Exists(path))
            {
                string[] tempServiceFiles = Directory.GetFiles(path, "*_ServiceModus.xml");
                foreach (string tempServiceFile in tempServiceFiles)
                {
                    File.Delete(tempServiceFile);
                }
            }
        }

        /// <summary>
        /// Empty hook for subclasses; it runs before the base class adds its services.
        /// </summary>
        protected virtual void OnRegisterSpecificServicesOfApplicationInstance()
        {
        }

        /// <summary>
        /// Publishes the root work item to ApplicationInstance so that code without a launcher
        /// reference can reach it.
        /// </summary>
        protected virtual void OnApplyRootWorkItemOfApplicationInstance()
        {
            ApplicationInstance.RootWorkItem = this.RootWorkItem;
        }

        /// <summary>
        /// Loads and activates the application plug-in package. Any failure, including a missing
        /// plug-in manager, is logged as critical and startup continues without the package.
        /// </summary>
        protected virtual void OnLoadApplicationPlugInPackage()
        {
            try
            {
                IPlugInManager plugInManager = this.RootWorkItem.Services.Get<IPlugInManager>();
                plugInManager.LoadPlugInPackage("Torderel.Irw.Application");
                plugInManager.ActivatePlugIns();
            }
            catch (Exception ex)
            {
                Tracer.Critical("ApplicationLauncherBase: Load Application-PlugInPackage failed...", ex);
            }
        }

        /// <summary>
        /// Adds the entry assembly's folder to the loader's search path. The Contains check keeps
        /// it from being added twice, and nothing happens if the service, its setup or its search
        /// path is missing.
        /// </summary>
        protected virtual void OnConfigureAssemblyLoader()
        {
            IAssemblyLoaderService service = this.RootWorkItem.Services.Get<IAssemblyLoaderService>();
            if (service != null && service.Setup != null && service.Setup.SearchPath != null)
            {
                string path = System.IO.Path.GetDirectoryName(Assembly.GetEntryAssembly().Location);
                if (!service.Setup.SearchPath.Contains(path))
                    service.Setup.SearchPath.Add(path);
            }
        }

        protected virtual void OnAddApplicationToRootWorkItem()
        {
            this.RootWorkItem.Items.Add(this);
        }

        /// <summary>
        /// A null handler is skipped, so no null item is added to the root work item.
        /// </summary>
        protected virtual void OnAddProgramLinkActionHandlerToRootWorkItem(ProgramLinkActionHandler programLinkActionHandler)
        {
            if (programLinkActionHandler != null)
            {
                this.RootWorkItem.Items.Add(programLinkActionHandler);
            }
        }

        /// <summary>
        /// The result decides whether OnMainStarted continues into the UI startup.
        /// </summary>
        protected virtual bool OnProgramLinkInitialRegistrations(string[] args)
        {
            return ProgramLinkClassFactory.InitialRegistrations(args);
        }

        protected virtual void OnProgramLinkRevoke()
        {
            ProgramLinkClassFactory.Revoke();
        }

        /// <summary>
        /// For an embedded start, this sleeps 100 ms at a time and pumps messages so that the
        /// connection callback can run. It stops when the callback has finished, or after 20 rounds
        /// (about 2 seconds plus message time), and then continues even without a connection. Other
        /// start modes return at once.
        /// </summary>
        protected virtual void OnWaitForProgramLinkCreateConnection()
        {
            if (ProgramLinkClassFactory.TheStartMode == ProgramLinkClassFactory.StartMode.RunEmbedded)
            {
                short i = 0;
                while (!this.createConnectionFinished && (i < 20))
                {
                    Thread.Sleep(100);
                    System.Windows.Forms.Application.DoEvents();
                    i++;
                }
            }
        }

        /// <summary>
        /// No wait form is created in silent mode or for the Select profile, where
        /// OnApplyApplicationProfile shows a selection form instead.
        /// </summary>
        protected virtual void OnShowStartupWaitForm(bool programLinkConnectionExists)
        {
            if (!this.silent && ApplicationInstance.Profile != "Select")
            {
                this.waitFormHelper = new WaitFormHelper();
                this.waitFormHelper.WaitText = this.OnDetermineWaitFormText(programLinkConnectionExists);
                this.waitFormHelper.Start();
            }
        }

        /// <summary>
        /// Picks the text by exact, case-sensitive profile name; unknown profiles keep the general
        /// text. For the IRW profile the text also depends on the flag. For example, a non-embedded
        /// start passes false from ShowStartupWaitForm, which selects the application-start text.
        /// </summary>
        protected virtual string OnDetermineWaitFormText(bool programLinkConnectionExists)
        {
            string result = "Bitte warten...";
            switch (ApplicationInstance.Profile)
            {
                case "IRW":
                    result = "Der Bestand wird geöffnet...";
                    if (!programLinkConnectionExists)
                    {
                        result = "Die Anwendung wird gestartet...";
                    }
                    break;
                case "Basisdienste":
                    result = "Bestandsdienste Rechnungswesen wird gestartet...";
                    break;
                case "Prueftool":
                    result = "Prüftool Rechnungswesen pro wird gestartet...";
                    break;
                case "WBSH":
                    result = "Basis Wirtschaftsberatung wird gestartet...";
                    break;
                case "Wawi":
                    result = "Auftragswesen wird gestartet...";
                    break;
                case "TestContainer":
                    result = "TestContainer wird gestartet...";
                    break;
                case "EBilanz":
                    result = "E-Bilanz wird gestartet...";
                    break;
                case "PrintProcess":
                    result = "Ausgabe wird gestartet...";
                    break;
                case "PrintPackage":
                    result = "Paketdruck wird gestartet...";
                    break;
            }
            return result;
        }

        protected virtual void OnCloseStartupWaitForm()
        {
            if (this.waitFormHelper != null)
            {
                this.waitFormHelper.Stop();
            }
        }

        protected virtual void OnStartApplicationRunMethod()
        {
            this.Run();
        }

        /// <summary>
        /// The basis plug-ins are loaded only after the base class has added its required services.
        /// </summary>
        protected override void AddRequiredServices()
        {
            base.AddRequiredServices();
            this.AddRequiredIrwBasisServices();
        }

        /// <summary>
        /// Loads three plug-ins by name and activates them together; if no plug-in manager is
        /// registered, nothing is loaded.
        /// </summary>
        protected virtual void AddRequiredIrwBasisServices()
        {
            IPlugInManager plugInManager = this.RootWorkItem.Services.Get<IPlugInManager>();

            if (plugInManager != null)
            {

                plugInManager.LoadPlugIn("Torderel.ConfigDB");
                plugInManager.LoadPlugIn("Torderel.Framework.Environment");

                plugInManager.LoadPlugIn("Torderel.IrwBasis.SystemComponents.AppFrame.PlugIn");

                plugInManager.ActivatePlugIns();
            }
        }

        protected virtual void OnApplyApplicationStyles()
        {
            System.Windows.Forms.Application.SetCompatibleTextRenderingDefault(false);
        }

        /// <summary>
        /// The system directory read from the registry becomes the native DLL search directory;
        /// each outcome is traced.
        /// </summary>
        protected virtual void OnSetDllDirectory()
        {
            string idDir = GetTorderelSystemDirectory();
            if (!String.IsNullOrEmpty(idDir))
            {
                TraceEvent.Trace(TracingOpcodes.AppMain, ObjectId.None, "OnSetDllDirectory " + idDir);
                Boolean bResult = Torderel.Irw.Kernel.Misc.NativeMethods.SetDllDirectory(idDir);
                TraceEvent.Trace(TracingOpcodes.AppMain, ObjectId.None, "SetDllDirectory returned " + bResult);
                return;
            }

            TraceEvent.Trace(TracingOpcodes.AppMain, ObjectId.None, "OnSetDllDirectory to empty string");
            Torderel.Irw.Kernel.Misc.NativeMethods.SetDllDirectory(" ");
        }

        /// <summary>
        /// Turns on the Windows Forms cross-thread check when the entry assembly's
        /// DebuggableAttribute has JIT tracking enabled, as debug builds typically do. Nothing
        /// changes if the check is already on, if there is no entry assembly or if no such
        /// attribute is found.
        /// </summary>
        protected virtual void OnDetermineEnableCheckForIllegalCrossThreadCalls()
        {
            if (!System.Windows.Forms.Control.CheckForIllegalCrossThreadCalls)
            {
                Assembly entryAssembly = Assembly.GetEntryAssembly();
                if (entryAssembly != null)
                {
                    object[] customAttributes = entryAssembly.GetCustomAttributes(false);
                    foreach (object o in customAttributes)
                    {
                        var att = o as System.Diagnostics.DebuggableAttribute;
                        if (att != null)
                        {
                            if (att.IsJITTrackingEnabled)
                            {
                                System.Windows.Forms.Control.CheckForIllegalCrossThreadCalls = true;
                                return;
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Skipped when the entry assembly or its location is unavailable, which leaves the working
        /// directory unchanged.
        /// </summary>
        protected virtual void OnApplyCurrentDirectory()
        {
            Assembly entryAssembly = Assembly.GetEntryAssembly();
            if (entryAssembly != null && !String.IsNullOrEmpty(entryAssembly.Location))
            {
                string path = Path.GetDirectoryName(entryAssembly.Location);
                if (!String.IsNullOrEmpty(path))
                {
                    Directory.SetCurrentDirectory(path);
                }
            }
        }

        /// <summary>
        /// Prefixes are matched case-insensitively, but the value keeps its case. Later arguments
        /// overwrite earlier ones: for example, -AP:IRW -AP:Wawi leaves the profile Wawi. -S only
        /// counts as an exact match, so -Sx is ignored.
        /// </summary>
        protected virtual void OnAnalyseCommandLineArgs(string[] args)
        {
            foreach (string arg in args)
            {
                if (arg.StartsWith("-AP:", StringComparison.OrdinalIgnoreCase))
                {
                    ApplicationInstance.Profile = arg.Remove(0, 4);
                }
                if (arg.StartsWith("-D:", StringComparison.OrdinalIgnoreCase))
                {
                    ApplicationInstance.DerivatComponentId = arg.Remove(0, 3);
                }
                if (arg.Equals("-S", StringComparison.OrdinalIgnoreCase))
                {
                    this.silent = true;
                }
            }
        }

        protected virtual void OnApplicationExit(object sender, EventArgs e)
        {
            this.OnPublishApplicationExitEvent(sender, e);
        }

        /// <summary>
        /// The event is raised with the launcher as sender, not the original sender; without
        /// subscribers nothing happens.
        /// </summary>
        protected virtual void OnPublishApplicationExitEvent(object sender, EventArgs e)
        {
            if (this.ApplicationExit != null)
            {
                this.ApplicationExit(this, e);
            }
        }

        /// <summary>
        /// For the Select profile, the selection form first replaces the profile name. The
        /// workspace is then created and the settings applied, both using the final name.
        /// </summary>
        protected virtual void OnApplyApplicationProfile()
        {
            if (applicationProfileManager == null)
            {
                applicationProfileManager = this.RootWorkItem.Services.Get<IApplicationProfileManager>();
            }

            if (ApplicationInstance.Profile == "Select")
            {
                this.OnShowApplicationProfileSelectForm();
            }
            this.OnCreateShellWorkspaceFromApplicationProfile();
            this.OnApplyApplicationProfileSettings();
        }

        /// <summary>
        /// An empty or null choice ends the process at once with exit code -1, so no workspace is
        /// created.
        /// </summary>
        protected virtual void OnShowApplicationProfileSelectForm()
        {
            if (applicationProfileManager == null)
            {
                applicationProfileManager = this.RootWorkItem.Services.Get<IApplicationProfileManager>();
            }
            string selectedProfileName = applicationProfileManager.ShowApplicationProfileSelectForm();
            if (!String.IsNullOrEmpty(selectedProfileName))
            {
                ApplicationInstance.Profile = selectedProfileName;
            }
            else
            {
                Environment.Exit(-1);
            }
        }

        protected virtual void OnCreateShellWorkspaceFromApplicationProfile()
        {
            if (applicationProfileManager == null)
            {
                applicationProfileManager = this.RootWorkItem.Services.Get<IApplicationProfileManager>();
            }
            applicationProfileManager.CreateShellWorkspace(this.RootWorkItem, ApplicationInstance.Profile);
        }

        protected virtual void OnApplyApplicationProfileSettings()
        {
            if (applicationProfileManager == null)
            {
                applicationProfileManager = this.RootWorkItem.Services.Get<IApplicationProfileManager>();
            }
            applicationProfileManager.ApplyApplicationProfileSettings(this.RootWorkItem, ApplicationInstance.Profile);
        }

        /// <summary>
        /// Captures the main window as a Form. The window is activated and the wait form stopped
        /// only if both exist. A main window that is not a Form leaves shellForm null, so later
        /// exceptions are handled on the calling thread.
        /// </summary>
        protected virtual void OnShellWorkspaceShown(IShellWorkspace shellWorkspace)
        {
            if (shellWorkspace != null)
            {
                shellForm = shellWorkspace.MainWindow.PlatformObject as System.Windows.Forms.Form;

                if (this.waitFormHelper != null && shellForm != null)
                {
                    shellForm.Activate();
                    this.waitFormHelper.Stop();
                }
            }
        }

        /// <summary>
        /// The process-level and thread handlers need the stored launcher, while the task handler
        /// is added in every case.
        /// </summary>
        protected virtual void OnRegisterUnhandledExceptionHandlers()
        {
            if (application != null)
            {
                application.RegisterUnhandledExceptionHandler(new UnhandledExceptionEventHandler(OnUnhandledException));

                IPresentationManager presentationManager = application.RootWorkItem.Services.Get<IPresentationManager>();
                if (presentationManager != null)
                {
                    presentationManager.RegisterThreadUnhandledExceptionHandler(
                        new ThreadExceptionEventHandler(this.OnUnhandledThreadException));
                }
            }

            TaskScheduler.UnobservedTaskException += this.OnUnobservedTaskException;
        }

        /// <summary>
        /// Marks the exception as observed first, so the runtime does not escalate it. It is then
        /// reported as non-terminating, through Invoke onto the shell form's thread when called
        /// from another thread.
        /// </summary>
        protected virtual void OnUnobservedTaskException(object sender, UnobservedTaskExceptionEventArgs e)
        {
            e.SetObserved();

            if (shellForm != null && shellForm.InvokeRequired)
            {
                shellForm.Invoke(new System.Windows.Forms.MethodInvoker(() =>
                {
                    UnhandledExceptionHandler.HandleException(e.Exception, false, shellForm);
                }));
            }
            else
            {
                UnhandledExceptionHandler.HandleException(e.Exception, false, shellForm);
            }
        }

        /// <summary>
        /// Uses the same marshalling as for task exceptions; these exceptions are always reported
        /// as non-terminating.
        /// </summary>
        protected virtual void OnUnhandledThreadException(object sender, ThreadExceptionEventArgs e)
        {
            if (shellForm != null && shellForm.InvokeRequired)
            {
                shellForm.Invoke(new System.Windows.Forms.MethodInvoker(() =>
                {
                    UnhandledExceptionHandler.HandleException(e.Exception, false, shellForm);
                }));
            }
            else
            {
                UnhandledExceptionHandler.HandleException(e.Exception, false, shellForm);
            }
        }

        /// <summary>
        /// Static to match its registration through RegisterUnhandledExceptionHandler. Thrown
        /// objects that are not Exception are ignored, and IsTerminating is passed through
        /// unchanged.
        /// </summary>
        protected static void OnUnhandledException(object sender, UnhandledExceptionEventArgs e)
        {
            Exception ex = (e.ExceptionObject as Exception);
            if (ex != null)
            {
                if (shellForm != null && shellForm.InvokeRequired)
                {
                    shellForm.Invoke(new System.Windows.Forms.MethodInvoker(() =>
                    {
                        UnhandledExceptionHandler.HandleException(ex, e.IsTerminating, shellForm);
                    }));
                }
                else
                {
                    UnhandledExceptionHandler.HandleException(ex, e.IsTerminating, shellForm);
                }
            }
        }

        /// <summary>
        /// Used for failures in OnMainStarted; the exception is reported as terminating and without
        /// an owner form.
        /// </summary>
        protected virtual void OnHandleUnhandledException(Exception ex)
        {
            UnhandledExceptionHandler.HandleException(ex, true);
        }

        /// <summary>
        /// Returns an empty string when the entry assembly or its location is unavailable.
        /// </summary>
        private static String GetEntryDirectory()
        {
            Assembly entryAssembly = Assembly.GetEntryAssembly();
            if (entryAssembly != null && !String.IsNullOrEmpty(entryAssembly.Location))
            {
                return Path.GetDirectoryName(entryAssembly.Location);
            }
            return String.Empty;
        }

        /// <summary>
        /// Reads a system directory value through a fixed chain of registry keys under HKLM,
        /// opening each key read-only. A missing key or an empty value at any level is traced and
        /// yields an empty string.
        /// </summary>
        private static String GetTorderelSystemDirectory()
        {
            RegistryKey softwareHklm = Microsoft.Win32.Registry.LocalMachine.OpenSubKey("SOFTWARE", false);
            if (softwareHklm != null)
            {
                RegistryKey torderelHklm = softwareHklm.OpenSubKey(@"DATEVeG", false);
                if (torderelHklm != null)
                {
                    RegistryKey directoriesHklm = torderelHklm.OpenSubKey("ProtectedDirectories", false);
                    if (directoriesHklm != null)
                    {
                        string torderelSystemDir = (String)directoriesHklm.GetValue("SystemDir");
                        if (!String.IsNullOrEmpty(torderelSystemDir))
                        {
                            TraceEvent.Trace(TracingOpcodes.AppMain, ObjectId.None, "GetTorderelSystemDirectory result: " + torderelSystemDir);
                            return torderelSystemDir;
                        }
                        else
                        {
                            TraceEvent.Trace(TracingOpcodes.AppMain, ObjectId.None, "GetTorderelSystemDirectory Could not read LocalMachine|SOFTWARE|TORDEREL eG|ProtectedDirectories|SystemDir");
                        }
                    }
                    else
                    {
                        TraceEvent.Trace(TracingOpcodes.AppMain, ObjectId.None, "GetTorderelSystemDirectory Could not open LocalMachine|SOFTWARE|TORDEREL eG|ProtectedDirectories");
                    }
                }
                else
                {
                    TraceEvent.Trace(TracingOpcodes.AppMain, ObjectId.None, "GetTorderelSystemDirectory Could not open LocalMachine|SOFTWARE|TORDEREL eG");
                }
            }
            else
            {
                TraceEvent.Trace(TracingOpcodes.AppMain, ObjectId.None, "GetTorderelSystemDirectory Could not open LocalMachine|SOFTWARE");
            }

            return String.Empty;
        }

        /// <summary>
        /// For an embedded start, the wait form is deferred until the program-link server reports a
        /// connection; in any other mode it is shown immediately, with the flag set to false.
        /// </summary>
        private void ShowStartupWaitForm()
        {
            if (ProgramLinkClassFactory.TheStartMode == ProgramLinkClassFactory.StartMode.RunEmbedded)
            {
                ProgramLinkServer.ConnectionCreated += OnProgramLinkConnectionCreated;
            }
            else
            {
                this.OnShowStartupWaitForm(false);
            }
        }

        /// <summary>
        /// Unsubscribes first, so a later connection does not show the form again. The flag is set
        /// only after the form has started, which ends the wait loop in
        /// OnWaitForProgramLinkCreateConnection.
        /// </summary>
        private void OnProgramLinkConnectionCreated(object sender, EventArgs e)
        {
            ProgramLinkServer.ConnectionCreated -= OnProgramLinkConnectionCreated;
            this.OnShowStartupWaitForm(true);
            this.createConnectionFinished = true;
        }

        #region Event Subscriptions

        /// <summary>
        /// Only the workspace with the main shell key is handled. The handlers are registered after
        /// shellForm is captured, so they can marshal onto it from the start.
        /// </summary>
        [EventSubscription("topic://Torderel.Framework.PresentationModel.Workspaces/ShellWorkspace/Shown")]
        public void OnShellWorkspaceShownEventSubscriber(object sender, WorkspaceEventArgs e)
        {
            IShellWorkspace shellWorkspace = sender as IShellWorkspace;
            if ((shellWorkspace != null) && (shellWorkspace.Key == "Torderel.Irw.ShellWorkspace"))
            {
                this.OnShellWorkspaceShown(shellWorkspace);
                this.OnRegisterUnhandledExceptionHandlers();
            }
        }

        /// <summary>
        /// Once the main shell workspace has closed, the exception dialog stays switched off for
        /// the rest of the run.
        /// </summary>
        [EventSubscription("topic://Torderel.Framework.PresentationModel.Workspaces/ShellWorkspace/Closed")]
        public void OnShellWorkspaceClosedEventSubscriber(object sender, WorkspaceEventArgs e)
        {
            IShellWorkspace shellWorkspace = sender as IShellWorkspace;
            if ((shellWorkspace != null) && (shellWorkspace.Key == "Torderel.Irw.ShellWorkspace"))
            {
                UnhandledExceptionHandler.SupressExceptionDialog = true;
            }
        }

        #endregion

        #endregion

        /// <summary>
        /// Reads and writes the base class's VisualizerType.
        /// </summary>
        public Type TheVisualizerType
        {
            get
            {
                return VisualizerType;
            }
            set
            {
                VisualizerType = value;
            }
        }
    }
}
