/*
 * Hosts the application's main shell window as a global-singleton work item and drives its
 * startup. Run binds to the shell workspace, sets the title and icon, hides the standard toolbar
 * and hooks form events, and OnRunStarted then marks the run as finished. OnShellInitCompleted
 * runs once both the run has finished and the form's first Shown event has fired, in whichever
 * order they arrive. It runs profile work items, applies ProgramLink start arguments, then
 * executes profile actions, a command-line action and a ProgramLink action. Later, ProgramLink
 * start and compare-OB events, main-context changes and configuration changes arrive through event
 * subscriptions and update the title, data path and setup.
 */
namespace Torderel.Irw.SystemComponents.AppFrame.Interface
{
    using System;
    using System.Collections.Generic;
    using System.Diagnostics;
    using System.Drawing;
    using System.Globalization;
    using System.Reflection;
    using System.Text;
    using System.Windows.Forms;

    using Torderel.Framework;
    using Torderel.Framework.ActionModel;
    using Torderel.Framework.ConfigurationModel;
    using Torderel.Framework.Data;
    using Torderel.Framework.Data.DataObjects;
    using Torderel.Framework.Diagnostics;
    using Torderel.Framework.Diagnostics.RealTimeTracing;
    using Torderel.Framework.EventModel;
    using Torderel.Framework.Messages;
    using Torderel.Framework.PlugInModel;
    using Torderel.Framework.PresentationModel;
    using Torderel.Framework.PresentationModel.CommandBars;
    using Torderel.Framework.PresentationModel.Skinning;
    using Torderel.Framework.PresentationModel.SmartParts;
    using Torderel.Framework.PresentationModel.Workspaces;
    using Torderel.Framework.ServiceModel;
    using Torderel.Framework.WorkItemModel;
    using Torderel.Framework.Windows.Forms;
    using Torderel.Irw.Kernel;
    using Torderel.Irw.Kernel.Misc;
    using Torderel.Irw.Kernel.ProgramLink;
    using Torderel.Network;
    using TraceCategories = Torderel.Framework.Diagnostics.TraceCategories;

    /// <summary>
    /// Registered as the IShellWorkItem service. A derived class must override OnInitMainContext,
    /// because the base version throws when the shell form is first shown.
    /// </summary>
    [Service(typeof(IShellWorkItem))]
    [WorkItem("Torderel.Irw.AppFrame.MainWorkItem", GlobalSingleton = true)]
    public class MainWorkItemBase : UIWorkItem, IShellWorkItem, IExtendedShellWorkItem
    {
        #region Fields...

        /// <summary>
        /// Holds the last caption written while titleChangeMode was on. OnShellFormTextChanged
        /// reverts any other change of the form text to this value.
        /// </summary>
        private string currentShellTitle = string.Empty;
        /// <summary>
        /// Captured in Run only when the stop watch is enabled and measured against in
        /// OnEvaluateStopWatchRunningTime; otherwise it stays MinValue.
        /// </summary>
        private DateTime stopWatchRunningTime = DateTime.MinValue;

        protected MainWorkItemBaseSetup setup;
        protected Form shellForm;

        protected IShellWorkspace shellWorkspace;

        /// <summary>
        /// Set only when OnShellFormShown itself began a command bar host update.
        /// OnShellInitCompleted therefore ends just that update and not one opened elsewhere.
        /// </summary>
        private bool endUpdateCommandBarHost;
        /// <summary>
        /// runFinished (set in OnRunStarted) and shellFormAlreadyShown (set in OnShellFormShown)
        /// are the two conditions CheckShellInitCompleted waits for.
        /// </summary>
        private bool runFinished;
        /// <summary>
        /// Set when OnAttachToolbar hid a visible standard toolbar, so that OnShellInitCompleted
        /// shows it again.
        /// </summary>
        private bool setVisibleOnShellInitCompleted;
        private bool shellFormAlreadyShown;

        private WindowSmartPartInfo shellSmartPartInfo;

        /// <summary>
        /// True when the application profile is marked silent. The shell form is then made fully
        /// transparent in Run and hidden when first shown.
        /// </summary>
        private bool silent;
        private ICommandBar standardToolbar;
        /// <summary>
        /// While true, TextChanged on the shell form records the new text instead of reverting it.
        /// It is set only around the code in this class that writes the title.
        /// </summary>
        private bool titleChangeMode;
        /// <summary>
        /// Opened in Run and kept open across the wait for the Shown event. OnShellInitCompleted
        /// finishes and disposes it, after which it is null again.
        /// </summary>
        private TraceScope? traceScopeRun;

        private const string NetworkPlugIn = "Torderel.Network";

        #endregion Fields...

        #region Properties...

        /// <summary>
        /// True only while OnProgramLinkStart runs for an incoming start event; compare-OB requests
        /// arriving meanwhile are answered as not equal.
        /// </summary>
        public bool ProgramStartIsBusy { get; private set; }

        protected IShellManager ShellManager { get; private set; }

        [ServiceDependency]
        public IApplicationProfileManager ApplicationProfileManager { get; set; }

        [ServiceDependency]
        public IStopWatchManager StopWatchManager { get; set; }

        [ServiceDependency]
        public IPresentationManager PresentationManager { get; set; }

        [ServiceDependency]
        public ISkinningManager SkinningManager { get; set; }

        /// <summary>
        /// With NotPresentBehavior.Ignore this may be null, so every read of setup in this class
        /// checks for null first. OnComponentContextAdded can replace it later.
        /// </summary>
        [ConfigurationDependency(typeof(MainWorkItemBaseSetup), NotPresentBehavior = NotPresentBehavior.Ignore)]
        public virtual MainWorkItemBaseSetup Setup
        {
            get
            {
                return this.setup;
            }

            set
            {
                this.setup = value;
            }
        }

        #endregion Properties...

        #region IShellWorkItem Member...

        /// <summary>Runs the specified shell.</summary>
        /// <param name="shell">The shell.</param>
        public virtual void Run(IShellWorkspace shell)
        {
            //Has to execute before anything else!!
            var appProfile = this.ApplicationProfileManager.GetApplicationProfile(ApplicationInstance.Profile);
            if (appProfile != null && appProfile.Silent)
            {
                this.silent = true;
            }

            // Capturing the time before any setup work means the measured span covers everything
            // up to the end of OnShellInitCompleted.
            if ((this.StopWatchManager != null) && this.StopWatchManager.Enabled)
            {
                this.OnCaptureStopWatchRunningTime();
            }

            this.traceScopeRun = new TraceScope(TracingOpcodes.RunMainWI, ObjectId.None, "RunMainWorkItem");

            this.shellWorkspace = shell;
            // The form-specific steps below are skipped when the main window's platform object is
            // not a Windows Forms form.
            this.shellForm = this.shellWorkspace.MainWindow.PlatformObject as Form;

            this.ShellManager = this.Services.Get<IShellManager>();

            if (this.shellForm != null)
            {
                // The AppStarting cursor stays on until OnShellInitCompleted applies the default
                // cursor.
                this.OnApplyShellFormWaitCursor();

                this.shellForm.Shown += this.OnShellFormShown;
                this.shellForm.TextChanged += this.OnShellFormTextChanged;
            }

            this.shellSmartPartInfo = this.OnCreateShellSmartPartInfo();
            // The flag makes OnShellFormTextChanged store the title written by ApplySmartPartInfo
            // instead of reverting it.
            this.titleChangeMode = true;
            this.shellWorkspace.ApplySmartPartInfo(null, this.shellSmartPartInfo);
            this.titleChangeMode = false;

            if (this.silent && (this.shellForm != null))
            {
                // Opacity 0 keeps a silent shell invisible even before OnShellFormShown hides it.
                this.shellForm.Opacity = 0;
            }

            // Returns null when the command bar host was already attached; in that case the
            // toolbar is never hidden or shown again.
            this.standardToolbar = this.OnAttachToolbar();

            // This must come last: OnRunStarted sets runFinished and may trigger
            // OnShellInitCompleted immediately if the form was already shown.
            this.OnRunStarted();
        }

        /// <summary>Gets the shell.</summary>
        /// <value>The shell.</value>
        public virtual IShellWorkspace Shell
        {
            get
            {
                return this.shellWorkspace;
            }
        }

        /// <summary>Changes the shell title.</summary>
        /// <param name="completeTitleText">The complete title text is set on Shell - title and ordnungsbegriff are concatenated, so the parameter is used to fill BannerText</param>
        /// <param name="ordnungsbegriffText">The ordnungsbegriff text.</param>
        /// <param name="programName">Name of the program.</param>
        public virtual void ChangeShellTitle(string completeTitleText, string ordnungsbegriffText, string programName)
        {
            // Nothing changes when the form is missing or the title is empty, for example when
            // GetShellTitleFromContext returned an empty string.
            if (this.shellForm == null || string.IsNullOrEmpty(completeTitleText))
            {
                return;
            }

            // Every title write from here on is stored by OnShellFormTextChanged as the current
            // caption rather than reverted.
            this.titleChangeMode = true;
            
            this.Shell.Title = string.Empty;
            // The workspace title receives only the ordnungsbegriff text. The form caption and the
            // smart part info get the full, trimmed text.
            this.Shell.Title = ordnungsbegriffText;

            completeTitleText = completeTitleText.Trim();
            this.shellForm.Text = completeTitleText;

            if (this.shellSmartPartInfo != null)
            {
                ((SmartPartInfo)this.shellSmartPartInfo).Title = completeTitleText;
            }

            // A null program name gives an empty banner text.
            this.SkinningManager.BannerText = (programName ?? string.Empty).Trim();
            
            this.titleChangeMode = false;
        }

        /// <summary>Changes the shell title.</summary>
        /// <param name="titleText">The title text.</param>
        public virtual void ChangeShellTitle(string titleText)
        {
            // Unlike the three-argument overload, this one does not trim the text and leaves the
            // workspace title and banner unchanged.
            if (this.shellForm == null || string.IsNullOrEmpty(titleText))
            {
                return;
            }

            this.titleChangeMode = true;

            this.shellForm.Text = titleText;

            if (this.shellSmartPartInfo != null)
            {
                ((SmartPartInfo)this.shellSmartPartInfo).Title = titleText;
            }

            this.titleChangeMode = false;
        }

        public bool ShowContextTitleInformation
        {
            // Reads false and ignores writes while no setup is present.
            get { return this.Setup != null && this.Setup.ShowContextTitleInformation; }
            set { if (this.Setup != null) this.Setup.ShowContextTitleInformation = value; }
        }
        #endregion IShellWorkItem Member...

        /// <summary>Called when the run has started.</summary>
        protected override void OnRunStarted()
        {
            base.OnRunStarted();

            RealTimeTraceHelpers.TracePerformanceSnapshot("MainWorkItem OnRunStarted");

            RootWorkItem.WorkItems.Add(this);

            // From now on, every activation of the root work item is cancelled.
            this.RootWorkItem.Activating += (sender, e) => 
            {
                e.Cancel = true;
            };

            // Resetting the flag on termination makes later ProgramLink events see the shell as
            // uninitialized. Compare-OB then answers not equal, and a start event no longer runs
            // its action.
            Terminating += (sender, e) => 
            {
                this.IsShellInitCompleted = false;
            };

            // Pairs with shellFormAlreadyShown: if Shown fired first, initialization completes
            // here; otherwise OnShellFormShown completes it.
            this.runFinished = true;

            if (this.shellFormAlreadyShown)
            {
                this.CheckShellInitCompleted();
            }
        }

        protected override void OnTerminated()
        {
            Trace.WriteLine("MainWorkItem terminated");
            Torderel.Framework.Diagnostics.Tracer.Information(TraceCategories.Default, "MainWorkItem terminated");
            // Open ProgramLink connections are closed before the base termination runs.
            this.OnProgramLinkDisconnectAll();
            base.OnTerminated();
        }

        /// <summary>
        /// Becomes true near the end of OnShellInitCompleted and false again when the work item
        /// terminates. CheckShellInitCompleted uses it so that initialization does not run twice.
        /// </summary>
        protected bool IsShellInitCompleted { get; private set; }

        /// <summary>Called when creation of ShellSmartPartInfo is required.</summary>
        /// <returns>Returns a  <see cref="WindowSmartPartInfo">WindowSmartPartInfo</see> that can be assigned to the main window.</returns>
        protected virtual WindowSmartPartInfo OnCreateShellSmartPartInfo()
        {
            // The window title includes the version, while the skinning banner, when enabled, gets
            // the name without it. For example, with title App and version 1.2 the title is "App
            // 1.2" and the banner is "App".
            WindowSmartPartInfo shellSmartPartInfo = new WindowSmartPartInfo
                {
                    Icon = this.ShellManager.ShellIcon,
                    Title = this.GetApplicationName(true),
                };

            if (this.SkinningManager.Enabled)
            {
                this.SkinningManager.BannerText = this.GetApplicationName(false);
            }

            return shellSmartPartInfo;
        }

        /// <summary>Called when attach of toolbar is required.</summary>
        /// <returns>Returns a <see cref="ICommandBar">ICommandBar</see> that can be assigned to the main window.</returns>
        protected virtual ICommandBar OnAttachToolbar()
        {
            ICommandBar commandBar = null;

            // Only the first attach does this work. If the host is already attached, null is
            // returned and no dummy menu item is added.
            if (!this.shellWorkspace.CommandbarHost.IsAttached)
            {
                this.shellWorkspace.CommandbarHost.Attach(this.shellWorkspace.MainWindow.PlatformObject);

                // A visible standard toolbar is hidden during startup;
                // setVisibleOnShellInitCompleted makes OnShellInitCompleted show it again in its
                // finally block.
                commandBar = this.shellWorkspace.CommandbarHost.GetCommandBar("Torderel.Irw.StandardToolBar");
                if (commandBar != null && commandBar.Visible)
                {
                    commandBar.Visible = false;
                    this.setVisibleOnShellInitCompleted = true;
                }

                this.OnAddDummyMenuBarItem();
            }

            return commandBar;
        }

        /// <summary>When this Method is overwritten, it is no longer guaranteed, that the visual appearance of the CommandbarHost is correct.<br />
        /// Consider using Method OnAddDummyMenuBarItem() in MainWorkItemBase to ensure that the MenuBar is displayed correctly.
        /// </summary>
        protected virtual void OnAddDummyMenuBarItem()
        {
            var menuBar = this.shellWorkspace.CommandbarHost.GetCommandBar("Torderel.Irw.StandardMenuBar");
            if (menuBar != null)
            {
                // Adds a control with a single-space caption under the id that
                // OnRemoveDummyMenuBarItem looks up later.
                var ct = this.shellWorkspace.CommandbarHost.AddNewControlTemplate("Torderel.Irw.Dummy", " ", CommandBarControlTemplateStyle.ImageAndText);
                menuBar.AddNewControl(ct);
            }
        }

        /// <summary>
        /// Counterpart to OnAddDummyMenuBarItem, called from OnShellInitCompleted. The template is
        /// hidden before it is removed, and nothing happens if no template with that id exists.
        /// </summary>
        protected virtual void OnRemoveDummyMenuBarItem()
        {
            var menuBar = this.shellWorkspace.CommandbarHost.GetCommandBar("Torderel.Irw.StandardMenuBar");
            if (menuBar != null)
            {
                var ct = this.shellWorkspace.CommandbarHost.GetControlTemplate("Torderel.Irw.Dummy");
                if (ct != null)
                {
                    ct.Visible = false;
                    this.shellWorkspace.CommandbarHost.RemoveControlTemplate(ct);
                }
            }
        }

        /// <summary>
        /// Runs the form-side part of startup on the first Shown event: phase-two plug-ins, main
        /// context, exception handler and foreground handling. It then tries to complete shell
        /// initialization.
        /// </summary>
        protected virtual void OnShellFormShown(object sender, EventArgs e)
        {
            if (this.silent)
            {
                // In silent mode the form is hidden as soon as it is shown, but the rest of
                // startup still runs.
                this.shellForm.Visible = false;
            }

            this.shellFormAlreadyShown = true;

            // Processes pending window messages now that shellFormAlreadyShown is set, before the
            // heavier work below.
            this.OnUpdateShellForm();

            // Batches command bar changes made by plug-ins and the main context.
            // OnShellInitCompleted ends the update only if it was begun here.
            if (!this.shellWorkspace.CommandbarHost.IsUpdating)
            {
                this.shellWorkspace.CommandbarHost.BeginUpdate();
                this.endUpdateCommandBarHost = true;
            }

            // Any failure here shuts the application down; see OnLoadPlugInPackagesPhaseTwo.
            this.OnLoadPlugInPackagesPhaseTwo();

            // The base OnInitMainContext throws, so without an override startup fails at this
            // point.
            this.OnInitMainContext();
            this.OnInitUnhandledExceptionHandler();

            // The window handle is passed on only when that special ProgramLink server connection
            // exists.
            if (ProgramLinkBroadcastStart.ProgramLinkServerSpecialConnectionExists("K0005000"))
            {
                this.OnSetWindowHandleForArbeitsplatz(this.shellForm.Handle.ToInt32());
            }

            this.OnSetForegroundWindowIfCom();

            // The handler unsubscribes itself, so later Shown events do nothing. Completion is
            // attempted only when the sender is actually a Form.
            if (sender is Form)
            {
                Form form = (Form)sender;

                form.Shown -= this.OnShellFormShown;
                form.Focus();

                if (form.IsMdiContainer)
                {
                    // MDI child activation is hooked only for MDI containers.
                    form.MdiChildActivate += this.OnMdiChildActivated;
                }
                
                this.CheckShellInitCompleted();
            }
        }

        protected virtual void OnMdiChildActivated(object sender, EventArgs e)
        {
            // The reflection reset runs only when the setup enables BugfixMdiChildMemoryLeak.
            if (this.setup != null && this.setup.BugfixMdiChildMemoryLeak)
            {
                OnBugfixMdiChildMemoryLeak(this.shellForm);
            }
        }

        protected virtual void OnSetForegroundWindowIfCom()
        {
            NativeHelpers.SetForegroundWndIfCom(this.shellForm.Handle);
        }

        /// <summary>
        /// Guards the form caption. Outside titleChangeMode, any change is undone by rewriting
        /// currentShellTitle, and the smart part icon is reapplied; inside the mode, the new text
        /// is recorded.
        /// </summary>
        protected virtual void OnShellFormTextChanged(object sender, EventArgs e)
        {
            if (!this.titleChangeMode)
            {
                if (this.shellSmartPartInfo != null)
                {
                    if (this.shellSmartPartInfo.Icon != null)
                    {
                        this.shellForm.Icon = this.shellSmartPartInfo.Icon;
                    }
                }

                // The handler is detached while the title is restored, so the restore does not
                // re-enter this method.
                this.shellForm.TextChanged -= this.OnShellFormTextChanged;
                this.shellForm.Text = this.currentShellTitle;
                this.shellForm.TextChanged += this.OnShellFormTextChanged;
            }
            else
            {
                this.currentShellTitle = this.shellForm.Text;
            }
        }

        protected virtual void OnSetWindowHandleForArbeitsplatz(int windowHandle)
        {
            // Import from K0005000 for OB 48 (=Arbeitsplatz.Hauptfenster-Handle) the Handle of the current form
            ProgramLinkBroadcastStart.SetClientOBLONG("K0005000", 48, windowHandle);
        }

        protected virtual void OnInitUnhandledExceptionHandler()
        {
            UnhandledExceptionHandler.MessageManager = this.Services.Get<IMessageManager>();
            UnhandledExceptionHandler.ExceptionFormIcon = this.ShellManager.ShellIcon;
            // For example, with title App, version 1.2 and build 345 the exception form title
            // becomes "App 1.2 BV345"; the build number is formatted with the invariant culture.
            UnhandledExceptionHandler.ExceptionFormTitle = this.ShellManager.ShellTitle +
                                                           " " +
                                                           this.ShellManager.ShellVersion +
                                                           " BV" +
                                                           this.ShellManager.ShellBuildNumber.ToString(CultureInfo.InvariantCulture);
        }

        protected virtual void OnUpdateShellForm()
        {
            // Does nothing before the form has been shown.
            if ((this.shellForm != null) && this.shellFormAlreadyShown)
            {
                Application.DoEvents();
            }
        }

        protected virtual void OnLoadPlugInPackagesPhaseTwo()
        {
            try
            {
                IPlugInManager plugInManager = this.Services.Get<IPlugInManager>();
                plugInManager.LoadPlugInPackage("PhaseTwo");
                plugInManager.ActivatePlugIns();
            }
            catch (Exception ex)
            {
                // A failure while loading or activating phase-two plug-ins is reported without
                // rethrowing, and then the application is shut down.
                UnhandledExceptionHandler.HandleException(ex, false);
                ApplicationInstance.Shutdown();
            }
        }

        protected virtual void OnInitMainContext()
        {
            // Called from OnShellFormShown, so a missing override surfaces as this exception
            // during the first Shown event.
            throw new IrwException(nameof(MainWorkItemBase) + "::OnInitMainContext must be overridden to specify a specific service component name.");
        }

        /// <summary>Called when the shell init is completed.</summary>
        protected virtual void OnShellInitCompleted()
        {
            // Filled only when ProgramLink start arguments are found. Their action is deferred
            // until the window is unlocked and the profile and command-line actions have run.
            string executeActionCommand = string.Empty;

            try
            {
                // Drawing of the shell window stays locked until the outer finally releases it
                // with IntPtr.Zero, so intermediate layout changes are not painted.
                NativeHelpers.LockWindowUpdate(this.shellForm.Handle);

                try
                {
                    this.OnRunApplicationProfileWorkItemSequence();
                    this.OnUpdatePresentations();

                    Application.DoEvents();
                    // The dummy menu item added in OnAttachToolbar is removed once presentations
                    // are updated.
                    this.OnRemoveDummyMenuBarItem();

                    ProgramLinkStartEventArgs args = this.OnDetermineProgramLinkStartArgs();
                    if (args != null)
                    {
                        executeActionCommand = args.ExecuteAction;
                        // The start handler is called directly with a null sender. Because
                        // IsShellInitCompleted is still false, it does not run the action itself,
                        // which is why executeActionCommand is kept.
                        this.OnProgramLinkStartEventSubscriber(null, new DataEventArgs<ProgramLinkStartEventArgs>(args));
                    }

                    this.OnApplyShellFormDefaultCursor();
                }
                finally
                {
                    // Runs even if a step above throws, so the toolbar hidden during attach is
                    // shown again and the command bar update begun in OnShellFormShown is ended.
                    if (this.setVisibleOnShellInitCompleted)
                    {
                        if (this.standardToolbar != null)
                        {
                            if (!this.standardToolbar.Visible)
                            {
                                this.standardToolbar.Visible = true;
                            }
                        }
                    }

                    if (this.endUpdateCommandBarHost)
                    {
                        this.shellWorkspace.CommandbarHost.EndUpdate(false);
                    }
                }

                // Published before IsShellInitCompleted is set; from then on, ProgramLink events
                // are handled fully.
                this.OnPublishShellInitCompleted();
                this.IsShellInitCompleted = true;

                if ((this.StopWatchManager != null) && this.StopWatchManager.Enabled)
                {
                    this.OnEvaluateStopWatchRunningTime();
                }

                // The scope opened in Run is finished, disposed and cleared, so a later completion
                // does not touch it again.
                if (this.traceScopeRun.HasValue)
                {
                    this.traceScopeRun.Value.Done();
                    this.traceScopeRun.Value.Dispose();
                    this.traceScopeRun = null;
                }

                RealTimeTraceHelpers.TracePerformanceSnapshot("MainWorkItemBase AfterShellInitCompleted");
            }
            finally
            {
                NativeHelpers.LockWindowUpdate(IntPtr.Zero);
                Application.DoEvents();
            }

            // These run after the window is unlocked, in this order: profile actions, then a "-a:"
            // command-line action, then the ProgramLink action.
            this.OnExecuteApplicationProfileActionSequence();
            this.OnExecuteCommandLineAction();

            if (!string.IsNullOrEmpty(executeActionCommand))
            {
                this.OnExecuteProgramLinkAction(executeActionCommand);
            }
        }

        protected virtual void OnApplyShellFormWaitCursor()
        {
            this.shellForm.Cursor = Cursors.AppStarting;
        }

        protected virtual void OnApplyShellFormDefaultCursor()
        {
            this.shellForm.Cursor = Cursors.Default;
        }

        protected virtual void OnRunApplicationProfileWorkItemSequence()
        {
            this.ApplicationProfileManager.ApplyApplicationProfileWorkItems(this, ApplicationInstance.Profile);
        }

        protected virtual void OnUpdatePresentations()
        {
            this.PresentationManager.UpdatePresentations();
        }

        protected virtual void OnPublishShellInitCompleted()
        {
            // Publishing happens only when the shell manager also implements
            // IExtendedShellManager; otherwise nothing is sent.
            IExtendedShellManager extendedShellManager = this.Services.Get<IShellManager>() as IExtendedShellManager;
            if (extendedShellManager != null)
            {
                extendedShellManager.PublishShellInitCompleted();
            }
        }

        protected virtual void OnExecuteApplicationProfileActionSequence()
        {
            this.ApplicationProfileManager.ApplyApplicationProfileActions(this, ApplicationInstance.Profile);
        }

        /// <summary>
        /// By using the IrwProgramLinkCallFrontEnd it is possible to execute an IRW-Action using the CommandLine parameter '-a'.
        /// </summary>
        /// <example>-a:DisCalMonthDialogAction|user=demo</example>
        /// <remarks>The second parameter ('user') will be put in the 'InjectedState' of the WorkItemBaseActionParam. </remarks>
        protected virtual void OnExecuteCommandLineAction()
        {
            // The first element is the program path; it is scanned like the other arguments.
            string[] args = Environment.GetCommandLineArgs();
            foreach (string arg in args)
            {
                // The prefix match ignores case. Only the first "-a:" argument is handled, because
                // every path inside this branch ends the loop.
                if (arg.StartsWith("-a:", StringComparison.OrdinalIgnoreCase))
                {
                    string text = arg.Remove(0, 3);
                    // For example, "-a:DisCalMonthDialogAction|user=demo" becomes the text
                    // "DisCalMonthDialogAction|user=demo" and splits into
                    // "DisCalMonthDialogAction" and "user=demo".
                    string[] actionCommandInfos = text.Split('|'); //actionname|key=value|key2=value2

                    if (actionCommandInfos.Length <= 0)
                    {
                        break; // empty command line -> return
                    }

                    IActionManager am = this.Services.Get<IActionManager>();
                    IAction action = am.GetAction(actionCommandInfos[0]);

                    if (action == null)
                    {
                        // An unknown action name ends the scan, and a later "-a:" argument is not
                        // tried.
                        break; // action not found -> return
                    }

                    WorkItemBaseActionParam wibap = new WorkItemBaseActionParam(actionCommandInfos[0]);
                    if (actionCommandInfos.Length > 1)
                    {
                        for (int i = 1; i < actionCommandInfos.Length; i++)
                        {
                            // Only parts that split into exactly two pieces are injected:
                            // "user=demo" is kept, while "flag" and "a=b=c" are ignored.
                            string[] nameValue = actionCommandInfos[i].Split('=');
                            if (nameValue.Length == 2)
                            {
                                wibap.InjectedState.Add(nameValue[0], nameValue[1]);
                            }
                        }
                    }

                    // The parameter is registered for the action's target only for the duration of
                    // Execute and is removed even if Execute throws.
                    ActionParameter ap = am.AddNewActionParameter(actionCommandInfos[0], this, action.Target, wibap);
                    try
                    {
                        action.Execute();
                    }
                    finally
                    {
                        am.RemoveActionParameter(ap);
                    }

                    break; // valid action found and executed -> return
                }
            }
        }

        protected virtual ProgramLinkStartEventArgs OnDetermineProgramLinkStartArgs()
        {
            // The startup behavior changes as follows:
            // 1st: ProgramLinkStartEventArgs are being taken from the MainWorkItemBaseSetup

            if (this.setup != null && this.setup.UseStartParam && this.setup.StartArgs != null)
            {
                // The setup's own arguments object is marked as coming from configuration and
                // returned as is.
                this.setup.StartArgs.StartFromConfig = true;
                return this.setup.StartArgs;
            }

            // 2nd: Any active ProgramLink Server- Connection is queried

            if (ProgramLinkBroadcastStart.ProgramLinkServerConnectionExists)
            {
                return ProgramLinkBroadcastStart.GetStartProgramLinkEventArgs();
            }

            return null;
        }

        protected virtual void OnProgramLinkDisconnectAll()
        {
            ProgramLinkBroadcastStart.DisconnectAll();
        }

        protected virtual void OnExecuteProgramLinkAction(string executeActionCommand)
        {
            if (!string.IsNullOrEmpty(executeActionCommand))
            {
                // Uses the same parsing as OnExecuteCommandLineAction without the "-a:" prefix:
                // "Name|k=v" runs action Name with k injected as v, and an unknown name does
                // nothing.
                string[] executeActionCommandInfos = executeActionCommand.Split('|'); //actionname|key=value|key2=value2

                if (executeActionCommandInfos.Length > 0)
                {
                    IActionManager am = this.Services.Get<IActionManager>();
                    IAction action = am.GetAction(executeActionCommandInfos[0]);
                    if (action != null)
                    {
                        WorkItemBaseActionParam wibap = new WorkItemBaseActionParam(executeActionCommandInfos[0]);
                        if (executeActionCommandInfos.Length > 1)
                        {
                            for (int i = 1; i < executeActionCommandInfos.Length; i++)
                            {
                                string[] nameValue = executeActionCommandInfos[i].Split('=');
                                if (nameValue.Length == 2)
                                {
                                    wibap.InjectedState.Add(nameValue[0], nameValue[1]);
                                }
                            }
                        }

                        ActionParameter ap = am.AddNewActionParameter(executeActionCommandInfos[0], this, action.Target, wibap);
                        try
                        {
                            action.Execute();
                        }
                        finally
                        {
                            am.RemoveActionParameter(ap);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Called By OnProgramLinkStartEventSubscriber
        /// </summary>
        /// <param name="args"></param>
        protected virtual void OnProgramLinkStart(ProgramLinkStartEventArgs args)
        {
        }

        /// <summary>
        /// Called By OnProgramLinkCompareOBEventSubscriber
        /// </summary>
        /// <param name="args"></param>
        protected virtual void OnProgramLinkCompareOB(ProgramLinkCompareOBEventArgs args)
        {
        }

        /// <summary>
        /// Replaces a UNC data path with the first mapped path returned by the network service,
        /// loading the network plug-in first if it is not loaded. If no mapping comes back or
        /// anything throws, the path is left unchanged and the exception is only dumped to the
        /// trace.
        /// </summary>
        protected virtual void OnMapUncDataPath(ProgramLinkStartEventArgs programLinkStartEventArgs)
        {
            try
            {
                if (programLinkStartEventArgs != null)
                {
                    IPlugInManager plugInManager = this.Services.Get<IPlugInManager>();
                    if (plugInManager != null && !plugInManager.IsPlugInLoaded(NetworkPlugIn))
                    {
                        plugInManager.LoadPlugIn(NetworkPlugIn);
                        plugInManager.ActivatePlugIns();
                    }

                    INetwork network = this.Services.Get<INetwork>();
                    if (network != null)
                    {
                        var mapPaths = network.ConvertToMappedPaths(programLinkStartEventArgs.DataPath, true);
                        if (mapPaths.Length > 0)
                        {
                            TraceEvent.Trace(TracingOpcodes.ProgramLinkStart, "UNC-Path " + programLinkStartEventArgs.DataPath + " mapped to " + mapPaths[0].MapPath);
                            programLinkStartEventArgs.DataPath = mapPaths[0].MapPath;
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                RealTimeTraceHelpers.DumpException(ex, ObjectId.None, ObjectId.None, null, null, this, false);
            }
        }

        [EventSubscription("topic://Torderel.Irw.Application.ProgramLinkStart/Notified", ThreadOption = ThreadOption.UserInterface)]
        public void OnProgramLinkStartEventSubscriber(object sender, DataEventArgs<ProgramLinkStartEventArgs> eventArgs)
        {
            if (eventArgs != null && eventArgs.Data != null)
            {
                // With ShowStartParam set, a modal dialog shows the arguments before they are
                // processed.
                if (this.setup != null && this.setup.ShowStartParam)
                {
                    this.ShowProgramLinkEventArgs(eventArgs.Data, "ProgramLink Start-Args");
                }

                using (var scope = new TraceScope(TracingOpcodes.ProgramLinkStart, ObjectId.None, eventArgs.Data.ToString()))
                {
                    // Set while the start is processed, so compare-OB requests arriving meanwhile
                    // answer not equal.
                    this.ProgramStartIsBusy = true;
                    
                    // Only UNC paths are mapped; a drive-letter or relative path is passed through
                    // unchanged.
                    if (!string.IsNullOrEmpty(eventArgs.Data.DataPath) && IsUncPath(eventArgs.Data.DataPath))
                    {
                        this.OnMapUncDataPath(eventArgs.Data);
                    }

                    this.OnProgramLinkStart(eventArgs.Data);
                    this.ProgramStartIsBusy = false;
                    scope.Done();
                }

                // During startup, OnShellInitCompleted calls this handler while the flag is still
                // false and runs the action itself afterwards.
                if (this.IsShellInitCompleted && !string.IsNullOrEmpty(eventArgs.Data.ExecuteAction))
                {
                    this.OnExecuteProgramLinkAction(eventArgs.Data.ExecuteAction);
                }
            }
        }

        [EventSubscription("topic://Torderel.Irw.Application.ProgramLinkCompareOB/Notified", ThreadOption = ThreadOption.UserInterface)]
        public void OnProgramLinkCompareOBEventSubscriber(object sender, DataEventArgs<ProgramLinkCompareOBEventArgs> eventArgs)
        {
            if (eventArgs != null && eventArgs.Data != null)
            {
                // The dialog appears only when setup.ShowStartParam is set. It is shown before and
                // after handling, so changes made by the handlers become visible.
                this.ShowProgramLinkEventArgs(eventArgs.Data, "ProgramLink CompareOB-Args / Start");

                using (var scope = new TraceScope(TracingOpcodes.ProgramLinkCompare, ObjectId.None, eventArgs.Data.ToString()))
                {
                    // While a start is running or before initialization, the result is simply not
                    // equal and the derived OnProgramLinkCompareOB is not called.
                    if (this.ProgramStartIsBusy || !this.IsShellInitCompleted)
                    {
                        eventArgs.Data.IsEqual = false;
                    }
                    else
                    {
                        if (!string.IsNullOrEmpty(eventArgs.Data.DataPath) && IsUncPath(eventArgs.Data.DataPath))
                        {
                            this.OnMapUncDataPath(eventArgs.Data);
                        }

                        this.OnProgramLinkCompareOB(eventArgs.Data);
                    }

                    scope.Done();
                }

                this.ShowProgramLinkEventArgs(eventArgs.Data, "ProgramLink CompareOB-Args / End");
            }
        }


        [EventSubscription("topic://Torderel.Irw.Kernel.MainContextChanged", ThreadOption = ThreadOption.UserInterface)]
        public virtual void OnMainContextChanged(object sender, DataEventArgs<MainContextChangedEventArgs> e)
        {
            if (e.Data != null)
            {
                // The caption is updated only when ShowContextTitleInformation is on. For example,
                // ZmsdNumber 42 gives "42 / ClientName / Consult / Client - " plus the application
                // name and version as caption, and the same text without the suffix as workspace
                // title.
                if (this.ShowContextTitleInformation && this.shellForm != null)
                {
                    this.ChangeShellTitle(this.GetShellTitleFromContext(e.Data.NewContext, true), 
                        this.GetShellTitleFromContext(e.Data.NewContext, false), this.GetApplicationName(true));
                }
            }
        }

        #region Private Methods

        /// <summary>
        /// Runs OnShellInitCompleted only after both Run and the first Shown event have happened,
        /// and only while initialization is not yet marked complete.
        /// </summary>
        private void CheckShellInitCompleted()
        {
            if (this.runFinished && !this.IsShellInitCompleted)
            {
                this.OnShellInitCompleted();
            }
        }

        private void ShowProgramLinkEventArgs(object args, string text)
        {
            // Shows a modal property grid of the arguments only when setup.ShowStartParam is on;
            // the call blocks until the dialog is closed.
            if (this.setup != null && this.setup.ShowStartParam && text != null)
            {
                using (var startParamDialog = new PropertyGridForm(args))
                {
                    startParamDialog.Text = text;
                    startParamDialog.ShowDialog();
                }
            }
        }

        private void OnCaptureStopWatchRunningTime()
        {
            this.stopWatchRunningTime = this.StopWatchManager.CaptureTime(false);
        }

        private void OnEvaluateStopWatchRunningTime()
        {
            // Writes to file, and displays, the time elapsed since the capture made in Run.
            this.StopWatchManager.WriteElapsedTimeToFile(this.stopWatchRunningTime, "MainWorkItem Time from Run to Finished");
            this.StopWatchManager.DisplayElapsedTime(this.stopWatchRunningTime, "MainWorkItem Time from Run to Finished");
        }

        private string GetShellTitleFromContext(Context context, bool includeApplicationName)
        {
            // The first matching case wins. A null or empty context gives the application name, or
            // an empty string without it. A ZmsdNumber above 999999999 omits the number, any other
            // non-zero ZmsdNumber is put first, and otherwise a non-zero WiproNumber gives name,
            // consult and client. A non-empty context with both numbers at zero yields an empty
            // string.
            string shellTitle = string.Empty;

            if (context == null || context.IsEmpty())
            {
                if (includeApplicationName)
                {
                    shellTitle = string.Format(
                        CultureInfo.InvariantCulture,
                        "{0}",
                        this.GetApplicationName(true));
                }
            }
            else if (context.ZmsdNumber > 999999999)
            {
                // For example, ZmsdNumber 1234567890 exceeds the limit and gives "ClientName /
                // Consult / Client" without the number.
                shellTitle = string.Format(CultureInfo.InvariantCulture, "{0} / {1} / {2}", context.ClientName, context.Consult, context.Client);
                if (includeApplicationName)
                {
                    shellTitle += string.Format(CultureInfo.InvariantCulture, " - {0}", this.GetApplicationName(true));
                }
            }
            else if (context.ZmsdNumber != 0)
            {
                // For example, ZmsdNumber 42 gives "42 / ClientName / Consult / Client", followed
                // by " - " and the application name when requested.
                shellTitle = string.Format(
                    CultureInfo.InvariantCulture,
                    "{0} / {1} / {2} / {3}",
                    context.ZmsdNumber,
                    context.ClientName,
                    context.Consult,
                    context.Client);
                if (includeApplicationName)
                {
                    shellTitle += string.Format(CultureInfo.InvariantCulture, " - {0}", this.GetApplicationName(true));
                }
            }
            else if (context.WiproNumber != 0)
            {
                // Same layout as the large-number case; reached only when ZmsdNumber is 0.
                shellTitle = string.Format(CultureInfo.InvariantCulture, "{0} / {1} / {2}", context.ClientName, context.Consult, context.Client);
                if (includeApplicationName)
                {
                    shellTitle += string.Format(CultureInfo.InvariantCulture, " - {0}", this.GetApplicationName(true));
                }
            }

            return shellTitle;
        }

        protected virtual string GetApplicationName(bool includeVersion)
        {
            // For example, with title App and version 1.2 this gives "App 1.2" with the version
            // and "App" without it. In a test container the result starts with "IRW TestContainer
            // - ", with two spaces because the first fragment ends with one.
            StringBuilder builder = new StringBuilder();

            if (ApplicationInstance.IsTestContainer)
            {
                builder.Append("IRW TestContainer ");
                builder.Append(" - ");
            }

            builder.Append(this.ShellManager.ShellTitle);

            if (includeVersion)
            {
                builder.Append(" ");
                builder.Append(this.ShellManager.ShellVersion);
            }

            return builder.ToString();
        }

        // Bugfix for memory leak
        private static void OnBugfixMdiChildMemoryLeak(Form form)
        {
            // Sets the non-public FormerlyActiveMdiChild property of the form to null through
            // reflection; the one-element argument array holds null. A failure, such as a missing
            // property, is traced and ignored.
            if (form != null)
            {
                try
                {
                    // Reset Property FormerlyActiveMdiChild by Reflection
                    typeof(Form).InvokeMember(
                        "FormerlyActiveMdiChild",
                        BindingFlags.SetProperty | BindingFlags.NonPublic | BindingFlags.Instance,
                        null, form, new object[1]
                    );
                }
                catch (Exception e)
                {
                    Torderel.Framework.Diagnostics.Tracer.ErrorException(TraceCategories.Default, e);
                }
            }
        }

        private static bool IsUncPath(string path)
        {
            // For example, \\server\share\data parses as an absolute UNC URI and returns true, and
            // C:\data is absolute but not UNC. A relative path fails TryCreate, leaves uri null
            // and returns false.
            if (!string.IsNullOrEmpty(path))
            {
                Uri uri;
                Uri.TryCreate(path, UriKind.Absolute, out uri);
                if (uri != null && uri.IsUnc)
                {
                    return true;
                }
            }

            return false;
        }

        [EventSubscription("topic://IConfigurationContextManager/ConfigurationContextAdded")]
        public void OnComponentContextAdded(object sender, ConfigurationContextEventArgs eventArgs)
        {
            var configurationManager = Services.Get<IConfigurationManager>();
            MainWorkItemBaseSetup setup;
            // The setup is replaced only when a MainWorkItemBaseSetup can be read from the added
            // context; otherwise the previous setup stays.
            if (configurationManager.TryRead(out setup, eventArgs.ConfigurationContext))
            {
                this.Setup = setup;
            }
        }

        #endregion Private Methods...

        void IShellWorkItem.Activate()
        {
            // Explicit interface implementation that forwards to the base Activate.
            base.Activate();
        }
    }
}
