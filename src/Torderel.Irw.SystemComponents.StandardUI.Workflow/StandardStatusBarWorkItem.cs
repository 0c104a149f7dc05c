/*
 * Builds a status bar for the shell and keeps it current: when the work item starts it joins its
 * broadcast topics, creates a host and a bar with optional panels (user, use case, shared progress
 * and business info, two wait symbols, currency, data path), and attaches the host to the main
 * form once that form is visible. The Show* and Subscribe* flags and the two keys are read in
 * OnRunStarted and CreateStatusBar, so they take effect only if set before Run. Progress, wait
 * symbol and use-case changes arrive either as direct calls or as topic events. Topic events are
 * accepted only from senders in the same top-level work item tree. Progress and wait symbol
 * requests are also accepted only from the owner recorded in progressParentWorkItem or the wait
 * symbol parent fields. Progress updates and stops are marshalled through the
 * SynchronizationContext captured in Run, and termination removes the host and unhooks the
 * handlers attached to the progress view, worker, owner work item and main form.
 */
namespace Torderel.Irw.SystemComponents.StandardUI.Workflow
{
    using System;
    using System.ComponentModel;
    using System.Globalization;
    using System.Threading;
    using System.Windows.Forms;

    using Torderel.Framework;
    using Torderel.Framework.ActionModel;
    using Torderel.Framework.Diagnostics;
    using Torderel.Framework.EventModel;
    using Torderel.Framework.ObjectBuilder;
    using Torderel.Framework.PresentationModel;
    using Torderel.Framework.PresentationModel.SmartParts;
    using Torderel.Framework.PresentationModel.StatusBars;
    using StatusBarPanelStyle = Torderel.Framework.PresentationModel.StatusBars.StatusBarPanelStyle;
    using Torderel.Framework.PresentationModel.Workspaces;
    using Torderel.Framework.ResourceDataModel;
    using Torderel.Framework.ServiceModel;
    using Torderel.Framework.WorkItemModel;

    using Torderel.Irw.Kernel;
    using Torderel.Irw.Kernel.Presentation;
    using Torderel.Irw.SystemComponents.AppFrame.Interface;
    using Torderel.Irw.SystemComponents.StandardUI.Interface;
    using Torderel.Irw.SystemComponents.StandardUI.InternalShares;

    /// <summary>
    /// The action context name "WorkItem" given here is the same one RemoveActions passes when it
    /// removes the toggle status and target registrations.
    /// </summary>
    [WorkItem("Torderel.Irw.SystemComponents.StandardUI.StandardStatusBarWorkItem", Singleton = true)]
    [TypeOptimizer]
    [ActionContext("WorkItem")]
    public sealed class StandardStatusBarWorkItem : WorkItemBase, IStandardStatusBarWorkItem, ISupportContextRefresh
    {
        /// <summary>
        /// Each service has a single user. The security manager only supplies the default user
        /// text, the presentation manager only currency presentations, the resource manager only
        /// the user label prefix, and the action manager only the removals in RemoveActions.
        /// </summary>
        private readonly IExtendedActionManager extendedActionManager;
        private readonly IExtendedSecurityManager extendedSecurityManager;
        private readonly IExtendedPresentationManager extendedPresentationManager;
        private readonly IResourceDataManager resourceDataManager;
        private readonly IStatusBarManager statusbarManager;
        /// <summary>
        /// Created only when showBusinessInfo is set. SetBusinessInfo puts it into the shared
        /// progress and business workspace, and only once the text is non-empty.
        /// </summary>
        private ISmartPart businessInfoView;
        private ISmartPart currencyView;
        private IWorkspace currencyWorkspace;
        private Form mainForm;
        /// <summary>
        /// The worker passed with the current ShowProgressBar call, kept only if that worker was
        /// not busy. StopProgressBar and termination remove its handlers and clear it.
        /// </summary>
        private BackgroundWorker progressBackgroundWorker;
        /// <summary>
        /// Owner of the running progress display. Update and stop topic events are accepted only
        /// from a sender equal to it, and its Terminated event stops the progress.
        /// </summary>
        private UIWorkItem progressParentWorkItem;
        private ISmartPart progressView;
        /// <summary>
        /// One workspace shared by the progress view and the business info view. It is looked up
        /// under the same key as the panel created for both.
        /// </summary>
        private IWorkspace progressWorkspaceAndBusinessInfo;
        private IShellWorkspace shellWorkspace;
        private bool showBusinessInfo;
        private IStatusBarHost statusBarHost;
        private IStatusBarPanel statusBarPanelCurrency;
        private IStatusBarPanel statusBarPanelDataPath;
        private IStatusBarPanel statusBarPanelNukoUser;
        private IStatusBarPanel statusBarPanelUseCaseLabel;
        private IStatusBarPanelTemplate statusBarTemplateCurrency;
        private IStatusBarPanelTemplate statusBarTemplateDataPath;
        private IStatusBarPanelTemplate statusBarTemplateNukoUser;
        private IStatusBarPanelTemplate statusBarTemplateProgressAndBusinessInfo;
        private IStatusBarPanelTemplate statusBarTemplateUseCaseLabel;
        private IStatusBarPanelTemplate statusBarTemplateWaitSymbol;
        private IStatusBarPanelTemplate statusBarTemplateWaitSymbolForBackgroundProcess;
        /// <summary>
        /// The progress smart part cast to IStatusBarProgressView. It stays null when the progress
        /// panel was not created or the cast failed, and every progress method then does nothing.
        /// </summary>
        private IStatusBarProgressView statusProgressView;
        /// <summary>
        /// Captured from the thread that calls Run. UpdateProgressBar and StopProgressBar route
        /// their view changes through it with Send, and write directly when it is null.
        /// </summary>
        private SynchronizationContext synchronizationContext;
        /// <summary>
        /// Current owner of the background wait symbol. While it is set, requests from any other
        /// parent are ignored.
        /// </summary>
        private object waitSymbolForBackgroundProcessParent;
        private ISmartPart waitSymbolForBackgroundProcessView;
        private IWorkspace waitSymbolForBackgroundProcessWorkspace;
        /// <summary>
        /// Current owner of the foreground wait symbol. While it is set, ChangeWaitSymbol ignores
        /// requests from any other parent.
        /// </summary>
        private object waitSymbolParent;
        private ISmartPart waitSymbolView;
        private IWorkspace waitSymbolWorkspace;
        /// <summary>
        /// Raised only by RemoveActions, with this work item as sender, and published with global
        /// scope.
        /// </summary>
        [EventPublication("topic://IActionManager/RemoveActionContext", PublicationScope.Global)]
        public event EventHandler RemoveTheActionContext;
        /// <summary>
        /// Null when the wait symbol is hidden or has never been shown, because ChangeWaitSymbol
        /// clears the owner whenever Show is false.
        /// </summary>
        public object WaitSymbolParent
        {
            get
            {
                return waitSymbolParent;
            }
        }

        public object WaitSymbolForBackgroundProcessParent
        {
            get
            {
                return waitSymbolForBackgroundProcessParent;
            }
        }

        /// <summary>
        /// Null whenever no progress is displayed, since StopProgressBar and termination clear it.
        /// </summary>
        public UIWorkItem ProgressParentWorkItem
        {
            get
            {
                return progressParentWorkItem;
            }
        }

        /// <summary>
        /// Null unless the current ShowProgressBar call brought a worker that was idle at that
        /// moment.
        /// </summary>
        public BackgroundWorker ProgressBackgroundWorker
        {
            get
            {
                return progressBackgroundWorker;
            }
        }

        /// <summary>
        /// Holds the text last assigned through BusinessInfo. An empty value hides the business
        /// info view instead of showing an empty panel.
        /// </summary>
        private string businessInfo = string.Empty;

        private bool showCurrencyInfo = true;

        private bool showDataPath = true;

        /// <summary>
        /// Decides whether the progress panel and view are created. Every progress method also
        /// checks it, so clearing it after run stops progress display even though the panel still
        /// exists.
        /// </summary>
        private bool showProgressBarPossible = true;

        private bool showUseCaseInfo = true;

        private bool showUserInfo = true;

        private bool showWaitSymbolForBackgroundProcessPossible = true;

        /// <summary>
        /// Read only while the bar is built. ChangeWaitSymbol checks just that the view exists, so
        /// later changes to this flag have no effect.
        /// </summary>
        private bool showWaitSymbolPossible = true;

        /// <summary>
        /// Optional host and bar keys. When they are empty, CreateStatusBar lets the manager choose
        /// and writes any non-null key it reports back into these fields.
        /// </summary>
        private string statusBarHostKey = string.Empty;

        private string statusBarKey = string.Empty;

        /// <summary>
        /// The subscription flags choose which topics OnRunStarted joins. Each of the three change
        /// handlers rechecks its own flag, but the progress handlers do not check
        /// subscribeToProgressEvents.
        /// </summary>
        private bool subscribeToChangeUseCaseInfoEvent = true;

        private bool subscribeToChangeWaitSymbolEvent = true;

        private bool subscribeToChangeWaitSymbolForBackgroundProcessEvent = true;

        private bool subscribeToProgressEvents = true;

        private string useCaseInfo = string.Empty;

        /// <summary>
        /// If this is still empty when the bar is built, CreateStatusBar fills it from the user's
        /// identity or the operating system user name.
        /// </summary>
        private string userInfo = string.Empty;

        /// <summary>
        /// Only stores the injected services; all UI work waits until the work item runs.
        /// </summary>
        [InjectionConstructor]
        public StandardStatusBarWorkItem([ServiceDependency] IStatusBarManager statusBarManager, [ServiceDependency] IExtendedPresentationManager extendedPresentationManager, [ServiceDependency] IResourceDataManager resourceDataManager, [ServiceDependency] IExtendedActionManager extendedActionManager, [ServiceDependency] IExtendedSecurityManager extendedSecurityManager)
        {
            this.statusbarManager = statusBarManager;
            this.extendedPresentationManager = extendedPresentationManager;
            this.resourceDataManager = resourceDataManager;
            this.extendedActionManager = extendedActionManager;
            this.extendedSecurityManager = extendedSecurityManager;
        }

        /// <summary>
        /// The SynchronizationContext that is current on the calling thread is stored. Progress
        /// updates are later sent to that context, so the thread that calls Run is the one that
        /// applies them.
        /// </summary>
        public void Run(IShellWorkspace shellws)
        {
            Guard.ArgumentNotNull(shellws, "shellws");
            this.shellWorkspace = shellws;
            this.synchronizationContext = SynchronizationContext.Current;

            base.Run();
        }

        /// <summary>
        /// Same as the one-argument Run, but also fixes the host and bar keys before base.Run leads
        /// to CreateStatusBar. Null or empty keys fall back to keys chosen by the manager.
        /// </summary>
        public void Run(IShellWorkspace shellws, string sbhk, string sbk)
        {
            Guard.ArgumentNotNull(shellws, "shellws");
            this.shellWorkspace = shellws;
            this.statusBarHostKey = sbhk;
            this.statusBarKey = sbk;
            this.synchronizationContext = SynchronizationContext.Current;

            base.Run();
        }

        /// <summary>
        /// Only has an effect on subscription if set before Run. Setting it false afterwards still
        /// makes OnChangeStatusBarUseCaseInfoText ignore incoming events.
        /// </summary>
        public bool SubscribeToChangeUseCaseInfoEvent
        {
            get
            {
                return this.subscribeToChangeUseCaseInfoEvent;
            }

            set
            {
                this.subscribeToChangeUseCaseInfoEvent = value;
            }
        }

        /// <summary>
        /// Set before Run to decide whether the wait symbol topic is joined. Clearing it later
        /// makes OnChangeStatusBarWaitSymbol drop events.
        /// </summary>
        public bool SubscribeToChangeWaitSymbolEvent
        {
            get
            {
                return this.subscribeToChangeWaitSymbolEvent;
            }

            set
            {
                this.subscribeToChangeWaitSymbolEvent = value;
            }
        }

        /// <summary>
        /// Set before Run to decide whether the background wait symbol topic is joined. Clearing it
        /// later makes its handler drop events.
        /// </summary>
        public bool SubscribeToChangeWaitSymbolForBackgroundProcessEvent
        {
            get
            {
                return this.subscribeToChangeWaitSymbolForBackgroundProcessEvent;
            }

            set
            {
                this.subscribeToChangeWaitSymbolForBackgroundProcessEvent = value;
            }
        }

        /// <summary>
        /// Read only in OnRunStarted. Once the three progress topics are joined, changing it does
        /// not affect the progress handlers.
        /// </summary>
        public bool SubscribeToProgressEvents
        {
            get
            {
                return this.subscribeToProgressEvents;
            }

            set
            {
                this.subscribeToProgressEvents = value;
            }
        }

        /// <summary>
        /// Decides whether the user panel is created. SetUserInfo also checks it, so clearing it
        /// after run leaves the panel text as it was.
        /// </summary>
        public bool ShowUserInfo
        {
            get
            {
                return this.showUserInfo;
            }

            set
            {
                this.showUserInfo = value;
            }
        }

        /// <summary>
        /// Decides whether the use case panel is created. SetUseCaseInfo also checks it before
        /// writing.
        /// </summary>
        public bool ShowUseCaseInfo
        {
            get
            {
                return this.showUseCaseInfo;
            }

            set
            {
                this.showUseCaseInfo = value;
            }
        }

        /// <summary>
        /// Decides whether the currency panel is created. SetCurrency reads it through this
        /// property on every refresh.
        /// </summary>
        public bool ShowCurrencyInfo
        {
            get
            {
                return this.showCurrencyInfo;
            }

            set
            {
                this.showCurrencyInfo = value;
            }
        }

        /// <summary>
        /// Decides whether the data path panel is created. SetDataPath also checks it on each
        /// context change.
        /// </summary>
        public bool ShowDataPath
        {
            get
            {
                return this.showDataPath;
            }

            set
            {
                this.showDataPath = value;
            }
        }

        /// <summary>
        /// Defaults to false, unlike the other Show flags. Either this flag or
        /// ShowProgressBarPossible causes the shared progress and business panel to be created.
        /// </summary>
        public bool ShowBusinessInfo
        {
            get
            {
                return this.showBusinessInfo;
            }

            set
            {
                this.showBusinessInfo = value;
            }
        }

        public bool ShowProgressBarPossible
        {
            get
            {
                return this.showProgressBarPossible;
            }

            set
            {
                this.showProgressBarPossible = value;
            }
        }

        public bool ShowWaitSymbolPossible
        {
            get
            {
                return this.showWaitSymbolPossible;
            }

            set
            {
                this.showWaitSymbolPossible = value;
            }
        }

        public bool ShowWaitSymbolForBackgroundProcessPossible
        {
            get
            {
                return this.showWaitSymbolForBackgroundProcessPossible;
            }

            set
            {
                this.showWaitSymbolForBackgroundProcessPossible = value;
            }
        }

        /// <summary>
        /// After run this holds the key actually used, including one chosen by the manager, unless
        /// the manager reported a null key.
        /// </summary>
        public string StatusBarHostKey
        {
            get
            {
                return this.statusBarHostKey;
            }

            set
            {
                this.statusBarHostKey = value;
            }
        }

        public string StatusBarKey
        {
            get
            {
                return this.statusBarKey;
            }

            set
            {
                this.statusBarKey = value;
            }
        }

        /// <summary>
        /// Once running, every assignment rewrites the panel, even when the value is unchanged. The
        /// stored text appears after the resource prefix added in SetUserInfo.
        /// </summary>
        public string UserInfo
        {
            get
            {
                return this.userInfo;
            }

            set
            {
                this.userInfo = value;

                // Before run the value is only stored. A non-empty value also makes
                // CreateStatusBar skip the identity lookup.
                if (this.IsRunStarted)
                {
                    SetUserInfo();
                }
            }
        }

        /// <summary>
        /// Assigning an equal value does nothing. OnChangeStatusBarUseCaseInfoText sets the text
        /// through this property, so topic events share the same check.
        /// </summary>
        public string UseCaseInfo
        {
            get
            {
                return this.useCaseInfo;
            }

            set
            {
                if (this.useCaseInfo != value)
                {
                    this.useCaseInfo = value;

                    if (this.IsRunStarted)
                    {
                        this.SetUseCaseInfo();
                    }
                }
            }
        }

        /// <summary>
        /// Assigning an equal value does nothing. Setting it to empty while running hides the
        /// business info view.
        /// </summary>
        public string BusinessInfo
        {
            get
            {
                return this.businessInfo;
            }

            set
            {
                if (this.businessInfo != value)
                {
                    this.businessInfo = value;
                    if (this.IsRunStarted)
                    {
                        this.SetBusinessInfo();
                    }
                }
            }
        }

        /// <summary>
        /// Null before the bar is built and after termination. OnActionStatusViewStandardStatusbar
        /// uses this to mark the toggle inactive.
        /// </summary>
        public IStatusBar StatusBar { get; private set; }

        /// <summary>
        /// Runs once when the work item starts. It first drops the toggle action registrations when
        /// the parent is the application root, then joins the enabled topics with UI-thread
        /// delivery, and builds the bar last.
        /// </summary>
        protected override void OnRunStarted()
        {
            base.OnRunStarted();

            var root = this.Parent as ApplicationWorkItemBase;
            if (root != null)
            {
                this.RemoveActions();
            }

            // Each subscription is added only if this handler is not already on the topic, so no
            // topic can deliver the same event to this item twice.
            if (this.subscribeToChangeUseCaseInfoEvent && !this.EventTopics["topic://Torderel.Irw.SystemComponents.StandardUI.Interface.StandardStatusBar.ChangeStatusBarUseCaseInfoText"].ContainsSubscription(this, "OnChangeStatusBarUseCaseInfoText"))
            {
                this.EventTopics["topic://Torderel.Irw.SystemComponents.StandardUI.Interface.StandardStatusBar.ChangeStatusBarUseCaseInfoText"].AddSubscription(this, "OnChangeStatusBarUseCaseInfoText", this, ThreadOption.UserInterface);
            }

            if (this.subscribeToChangeWaitSymbolEvent && !this.EventTopics["topic://Torderel.Irw.SystemComponents.StandardUI.Interface.StandardStatusBar.ChangeStatusBarWaitSymbol"].ContainsSubscription(this, "OnChangeStatusBarWaitSymbol"))
            {
                this.EventTopics["topic://Torderel.Irw.SystemComponents.StandardUI.Interface.StandardStatusBar.ChangeStatusBarWaitSymbol"].AddSubscription(this, "OnChangeStatusBarWaitSymbol", this, ThreadOption.UserInterface);
            }

            if (this.subscribeToChangeWaitSymbolForBackgroundProcessEvent && !this.EventTopics["topic://Torderel.Irw.SystemComponents.StandardUI.Interface.StandardStatusBar.ChangeStatusBarWaitSymbolForBackgroundProcess"].ContainsSubscription(this, "OnChangeStatusBarWaitSymbolForBackgroundProcess"))
            {
                this.EventTopics["topic://Torderel.Irw.SystemComponents.StandardUI.Interface.StandardStatusBar.ChangeStatusBarWaitSymbolForBackgroundProcess"].AddSubscription(this, "OnChangeStatusBarWaitSymbolForBackgroundProcess", this, ThreadOption.UserInterface);
            }

            // The three progress topics are joined together under one flag. Only the show handler
            // checks the work item tree; update and stop are matched against
            // progressParentWorkItem instead.
            if (this.subscribeToProgressEvents)
            {
                if (!this.EventTopics["topic://Torderel.Irw.SystemComponents.StandardUI.Interface.StandardStatusBar.ShowProgress"].ContainsSubscription(this, "OnShowStatusBarProgress"))
                {
                    this.EventTopics["topic://Torderel.Irw.SystemComponents.StandardUI.Interface.StandardStatusBar.ShowProgress"].AddSubscription(this, "OnShowStatusBarProgress", this, ThreadOption.UserInterface);
                }

                if (!this.EventTopics["topic://Torderel.Irw.SystemComponents.StandardUI.Interface.StandardStatusBar.UpdateProgress"].ContainsSubscription(this, "OnUpdateStatusBarProgress"))
                {
                    this.EventTopics["topic://Torderel.Irw.SystemComponents.StandardUI.Interface.StandardStatusBar.UpdateProgress"].AddSubscription(this, "OnUpdateStatusBarProgress", this, ThreadOption.UserInterface);
                }

                if (!this.EventTopics["topic://Torderel.Irw.SystemComponents.StandardUI.Interface.StandardStatusBar.StopProgress"].ContainsSubscription(this, "OnStopStatusBarProgress"))
                {
                    this.EventTopics["topic://Torderel.Irw.SystemComponents.StandardUI.Interface.StandardStatusBar.StopProgress"].AddSubscription(this, "OnStopStatusBarProgress", this, ThreadOption.UserInterface);
                }
            }

            this.CreateStatusBar();
        }

        /// <summary>
        /// Marks each activation request as cancelled, whatever value it had, before the base
        /// handler processes it.
        /// </summary>
        protected override void OnActivating(CancelEventArgs args)
        {
            Guard.ArgumentNotNull(args, "args");
            args.Cancel = true;
            base.OnActivating(args);
        }

        /// <summary>
        /// Removes the host from the manager first, then drops every panel, view and workspace
        /// reference. The handlers on the progress view, worker, owner work item and main form are
        /// unhooked so those objects no longer call into a terminated item.
        /// </summary>
        protected override void OnTerminated()
        {
            if (this.statusBarHost != null)
            {
                this.statusbarManager.RemoveHost(this.statusBarHost, this);
            }

            this.statusBarTemplateNukoUser = null;
            this.statusBarPanelNukoUser = null;
            this.statusBarTemplateDataPath = null;
            this.statusBarPanelDataPath = null;
            this.statusBarTemplateUseCaseLabel = null;
            this.statusBarPanelUseCaseLabel = null;
            this.statusBarTemplateCurrency = null;
            this.statusBarPanelCurrency = null;
            this.statusBarTemplateWaitSymbol = null;
            this.statusBarTemplateWaitSymbolForBackgroundProcess = null;
            if (this.statusProgressView != null)
            {
                this.statusProgressView.Canceled -= this.OnProgressViewCanceled;
                this.statusProgressView = null;
            }

            this.waitSymbolView = null;
            this.waitSymbolForBackgroundProcessView = null;
            if (this.progressBackgroundWorker != null)
            {
                this.progressBackgroundWorker.ProgressChanged -= this.OnProgressBackgroundWorkerProgressChanged;
                this.progressBackgroundWorker.RunWorkerCompleted -= this.OnProgressBackgroundWorkerCompleted;
                this.progressBackgroundWorker = null;
            }

            if (this.progressParentWorkItem != null)
            {
                this.progressParentWorkItem.Terminated -= this.OnProgressParentWorkItemTerminated;
                this.progressParentWorkItem = null;
            }

            this.waitSymbolParent = null;
            this.waitSymbolForBackgroundProcessParent = null;

            this.statusBarHost = null;
            this.StatusBar = null;
            this.currencyView = null;
            this.currencyWorkspace = null;
            this.waitSymbolWorkspace = null;
            this.waitSymbolForBackgroundProcessWorkspace = null;
            this.shellWorkspace = null;
            // The Activated handler is still attached here only when the form was hidden at
            // startup and has not been activated since.
            if (this.mainForm != null)
            {
                this.mainForm.Activated -= this.OnMainFormActivated;
            }

            this.mainForm = null;

            base.OnTerminated();
        }

        /// <summary>
        /// Removes the toggle's status and target registrations in the "WorkItem" context. It then
        /// raises RemoveTheActionContext when anyone has subscribed; the event is skipped when
        /// there are no subscribers.
        /// </summary>
        private void RemoveActions()
        {
            this.extendedActionManager.RemoveActionStatus("WorkItem", "Torderel.Irw.SystemComponents.StandardUI.Interface.StandardStatusBar.ToggleViewStatusBar", this);
            this.extendedActionManager.RemoveActionTarget("WorkItem", "Torderel.Irw.SystemComponents.StandardUI.Interface.StandardStatusBar.ToggleViewStatusBar", this);

            if (this.RemoveTheActionContext != null)
            {
                this.RemoveTheActionContext(this, new ActionContextEventArgs(this, false, false));
            }
        }

        /// <summary>
        /// Each enabled block below adds a template to the host and a panel to the bar, in the
        /// order written. Most blocks then fetch the workspace registered under the panel's key and
        /// show a new smart part in it. If the main window's platform object is not a Form, the
        /// host is never attached here.
        /// </summary>
        private void CreateStatusBar()
        {
            if (!string.IsNullOrEmpty(this.statusBarHostKey))
            {
                this.statusBarHost = this.statusbarManager.AddNewHost(this.statusBarHostKey, this);
            }
            else
            {
                // Without a configured key the manager chooses the host. Its key is copied back so
                // StatusBarHostKey reports the key in use.
                this.statusBarHost = this.statusbarManager.AddNewHost(this);
                if (this.statusBarHost.Key != null)
                {
                    this.statusBarHostKey = this.statusBarHost.Key;
                }
            }

            if (!string.IsNullOrEmpty(this.statusBarKey))
            {
                this.StatusBar = this.statusBarHost.AddNewStatusBar(this.statusBarKey, "StandardStatusBar");
            }
            else
            {
                // As with the host, a bar created without a key has its key copied back into
                // statusBarKey when the bar reports one.
                this.StatusBar = this.statusBarHost.AddNewStatusBar("StandardStatusBar");
                if (this.StatusBar.Key != null)
                {
                    this.statusBarKey = this.StatusBar.Key;
                }
            }

            // UserInfo
            if (this.showUserInfo)
            {
                this.statusBarTemplateNukoUser = this.statusBarHost.AddNewPanelTemplate(StatusBarPanelStyle.Label);
                this.statusBarPanelNukoUser = this.StatusBar.AddNewPanel("Torderel.Irw.SystemComponents.StandardUI.StandardStatusBar.NukoUserPanel", this.statusBarTemplateNukoUser);
                // Fallback order when no text was assigned: if both names are set, they are joined
                // with one space, so FirstName "A" and LastName "B" give "A B". Otherwise the
                // ShortIdentifier is used if set, and Environment.UserName is the last resort.
                if (string.IsNullOrEmpty(this.userInfo))
                {
                    var identity = this.extendedSecurityManager.GetIdentity(this.Context);

                    if (!string.IsNullOrEmpty(identity.FirstName) && !string.IsNullOrEmpty(identity.LastName))
                    {
                        this.userInfo = string.Format(CultureInfo.CurrentCulture, "{0} {1}", identity.FirstName, identity.LastName);
                    }
                    else if (!string.IsNullOrEmpty(identity.ShortIdentifier))
                    {
                        this.userInfo = identity.ShortIdentifier;
                    }
                    else
                    {
                        this.userInfo = Environment.UserName;
                    }
                }

                this.SetUserInfo();
            }

            // UseCaseInfo
            if (this.showUseCaseInfo)
            {
                this.statusBarTemplateUseCaseLabel = this.statusBarHost.AddNewPanelTemplate(StatusBarPanelStyle.Label);
                this.statusBarPanelUseCaseLabel = this.StatusBar.AddNewPanel("Torderel.Irw.SystemComponents.StandardUI.StandardStatusBar.UseCasePanel", this.statusBarTemplateUseCaseLabel);
            }

            // Fortschrittsanzeige und FirmenInfo
            if (this.showProgressBarPossible || this.showBusinessInfo)
            {
                // Progress and business info share this single panel. It is created when either
                // feature is on, and both views are later shown in its workspace.
                this.statusBarTemplateProgressAndBusinessInfo = this.statusBarHost.AddNewPanelTemplate(StatusBarPanelStyle.ProgressBar);
                this.StatusBar.AddNewPanel("Torderel.Irw.SystemComponents.StandardUI.StandardStatusBar.ProgressAndBusinessInfoPanel", this.statusBarTemplateProgressAndBusinessInfo);
                this.progressWorkspaceAndBusinessInfo = this.Workspaces.Get("Torderel.Irw.SystemComponents.StandardUI.StandardStatusBar.ProgressAndBusinessInfoPanel");
            }

            // ProgressBar
            if (this.showProgressBarPossible)
            {
                // Each smart part gets a fresh Guid string as its id.
                this.progressView = this.SmartPartManager.AddNewSmartPart(Guid.NewGuid().ToString(), "Torderel.Irw.SystemComponents.StandardUI.InternalShares.StausBarProgressSmartPart", this);
                if (this.progressWorkspaceAndBusinessInfo != null && progressView != null)
                {
                    this.progressWorkspaceAndBusinessInfo.Show(this.progressView);
                }

                if (this.progressView != null)
                {
                    // Adapter smart parts hold the real control in PlatformObject, so the
                    // interface cast is tried on that object instead of the smart part itself.
                    this.statusProgressView = (this.progressView.IsAdapter) ? this.progressView.PlatformObject as IStatusBarProgressView : this.progressView as IStatusBarProgressView;
                }

                if (this.statusProgressView != null)
                {
                    this.statusProgressView.Canceled += this.OnProgressViewCanceled;
                    // The view starts hidden and is made visible only by ShowProgressBar. The
                    // Canceled handler added here is removed on termination.
                    this.statusProgressView.Visible = false;
                }
            }

            // BusinessInfo
            if (this.showBusinessInfo)
            {
                // Not shown in the workspace here. SetBusinessInfo shows it only when there is
                // text to display.
                this.businessInfoView = this.SmartPartManager.AddNewSmartPart(Guid.NewGuid().ToString(), "Torderel.Irw.SystemComponents.StandardUI.InternalShares.StatusBarBusinessInfoView", this);
                this.SetBusinessInfo();
            }

            // WaitSymbol
            if (showWaitSymbolPossible)
            {
                // Both wait symbol panels use the same view type as separate instances.
                // ChangeWaitSymbol sets Marquee style on this one and
                // ChangeWaitSymbolForBackgroundProcess sets Continuous on the other.
                this.statusBarTemplateWaitSymbol = this.statusBarHost.AddNewPanelTemplate(StatusBarPanelStyle.ProgressBar);
                this.StatusBar.AddNewPanel("Torderel.Irw.SystemComponents.StandardUI.StandardStatusBar.WaitSymbolPanel", this.statusBarTemplateWaitSymbol);
                this.waitSymbolWorkspace = this.Workspaces.Get("Torderel.Irw.SystemComponents.StandardUI.StandardStatusBar.WaitSymbolPanel");
                waitSymbolView = this.SmartPartManager.AddNewSmartPart(Guid.NewGuid().ToString(), "Torderel.Irw.SystemComponents.StandardUI.InternalShares.StandardStatusBarWaitSymbolView", this);
                if (this.waitSymbolWorkspace != null && this.waitSymbolView != null)
                {
                    this.waitSymbolWorkspace.Show(this.waitSymbolView);
                }
            }

            // WaitSymbolForBackgroundProcess
            if (this.showWaitSymbolForBackgroundProcessPossible)
            {
                this.statusBarTemplateWaitSymbolForBackgroundProcess = this.statusBarHost.AddNewPanelTemplate(StatusBarPanelStyle.ProgressBar);
                this.StatusBar.AddNewPanel("Torderel.Irw.SystemComponents.StandardUI.StandardStatusBar.WaitSymbolForBackgroundProcessPanel", this.statusBarTemplateWaitSymbolForBackgroundProcess);
                this.waitSymbolForBackgroundProcessWorkspace = this.Workspaces.Get("Torderel.Irw.SystemComponents.StandardUI.StandardStatusBar.WaitSymbolForBackgroundProcessPanel");
                this.waitSymbolForBackgroundProcessView = this.SmartPartManager.AddNewSmartPart(Guid.NewGuid().ToString(), "Torderel.Irw.SystemComponents.StandardUI.InternalShares.StandardStatusBarWaitSymbolView", this);
                if (this.waitSymbolForBackgroundProcessWorkspace != null && this.waitSymbolForBackgroundProcessView != null)
                {
                    this.waitSymbolForBackgroundProcessWorkspace.Show(this.waitSymbolForBackgroundProcessView);
                }
            }

            // Currency
            if (this.showCurrencyInfo)
            {
                // The currency panel hosts a smart part in its workspace. SetCurrency also writes
                // the currency code into this panel's text.
                this.statusBarTemplateCurrency = this.statusBarHost.AddNewPanelTemplate(StatusBarPanelStyle.ProgressBar);
                this.statusBarPanelCurrency = this.StatusBar.AddNewPanel("Torderel.Irw.SystemComponents.StandardUI.StandardStatusBar.CurrencyPanel", this.statusBarTemplateCurrency);
                this.currencyWorkspace = this.Workspaces.Get("Torderel.Irw.SystemComponents.StandardUI.StandardStatusBar.CurrencyPanel");
                this.currencyView = this.SmartPartManager.AddNewSmartPart(Guid.NewGuid().ToString(), "Torderel.Irw.SystemComponents.StandardUI.InternalShares.StandardStatusBarCurrencyView", this);
                if (this.currencyWorkspace != null && this.currencyView != null)
                {
                    this.currencyWorkspace.Show(this.currencyView);
                }

                this.SetCurrency();
            }

            // DataPath
            if (this.showDataPath)
            {
                this.statusBarTemplateDataPath = this.statusBarHost.AddNewPanelTemplate(StatusBarPanelStyle.Label);
                // The data path panel's ToolStripLabel is aligned to the right and its sizing mode
                // is Fill. SetDataPath gives it its first text right away.
                this.statusBarPanelDataPath = this.StatusBar.AddNewPanel("Torderel.Irw.SystemComponents.StandardUI.StandardStatusBar.DataPathPanel", this.statusBarTemplateDataPath);
                ((ToolStripLabel)(object)this.statusBarPanelDataPath.PlatformObject).Alignment = ToolStripItemAlignment.Right;
                this.statusBarPanelDataPath.SizingMode = StatusBarPanelSizingMode.Fill;
                this.SetDataPath();
            }

            // Runs after all panels exist, so every item on the strip, including those just added,
            // gets AutoSize and a zero margin.
            this.AdjustToolStripItems();

            // A visible form gets the host at once. A hidden form gets it on its first Activated
            // event.
            this.mainForm = this.shellWorkspace.MainWindow.PlatformObject as Form;
            if (this.mainForm != null)
            {
                if (this.mainForm.Visible)
                {
                    this.statusBarHost.Attach(this.mainForm);
                }
                else
                {
                    this.mainForm.Activated += this.OnMainFormActivated;
                }
            }
        }

        /// <summary>
        /// Unsubscribes itself first so the host is attached only on the first activation. The null
        /// check covers a host that has already been cleared.
        /// </summary>
        private void OnMainFormActivated(object sender, EventArgs e)
        {
            this.mainForm.Activated -= this.OnMainFormActivated;

            if (this.statusBarHost != null)
            {
                this.statusBarHost.Attach(this.mainForm);
            }
        }

        /// <summary>
        /// The panel text is the resource string followed directly by userInfo. No separator is
        /// added here, so any spacing must come from the resource text. Nothing happens when the
        /// panel was not created.
        /// </summary>
        private void SetUserInfo()
        {
            if (this.showUserInfo && this.statusBarPanelNukoUser != null)
            {
                this.statusBarPanelNukoUser.Text = this.resourceDataManager.Get<string>("Torderel.Irw.SystemComponents.StandardUI.StandardStatusBar.Benutzer_Text", "Torderel.Irw.Basis.SystemComponents.StandardUI");
                this.statusBarPanelNukoUser.Text += this.userInfo;
            }
        }

        private void SetUseCaseInfo()
        {
            // Skips the write when the panel already shows this text. StatusStrip.Update forces
            // the strip to paint right away instead of waiting for the next paint cycle.
            if (this.showUseCaseInfo && this.useCaseInfo != this.statusBarPanelUseCaseLabel.Text)
            {
                this.statusBarPanelUseCaseLabel.Text = this.useCaseInfo;

                var statusstrip = this.StatusBar.PlatformObject as StatusStrip;
                if (statusstrip != null)
                {
                    statusstrip.Update();
                }
            }
        }

        /// <summary>
        /// Works only when the business info view exists, casts to IStatusBarBusinessInfoView, and
        /// the shared workspace is present. Non-empty text is written, the view is made visible,
        /// shown in the shared workspace and resized. Empty text hides the view and clears it.
        /// </summary>
        private void SetBusinessInfo()
        {
            if (this.showBusinessInfo && this.businessInfoView != null)
            {
                var view = (this.businessInfoView.IsAdapter) ? this.businessInfoView.PlatformObject as IStatusBarBusinessInfoView : this.businessInfoView as IStatusBarBusinessInfoView;

                if (view != null && this.progressWorkspaceAndBusinessInfo != null)
                {
                    if (!string.IsNullOrEmpty(this.BusinessInfo))
                    {
                        view.BusinessInfo = this.BusinessInfo;
                        view.Visible = true;
                        this.progressWorkspaceAndBusinessInfo.Show(this.businessInfoView);
                        view.ResizeMe();
                    }
                    else
                    {
                        view.Visible = false;
                        view.BusinessInfo = string.Empty;
                    }

                    // Repaints the strip right away so the change in the business info view is
                    // visible at once.
                    var statusstrip = this.StatusBar.PlatformObject as StatusStrip;
                    if (statusstrip != null)
                    {
                        statusstrip.Update();
                    }
                }
            }
        }

        /// <summary>
        /// Does nothing when the panel is off, the context is missing, or the context has no
        /// Datapath. In that case the panel keeps its previous text rather than being cleared.
        /// </summary>
        private void SetDataPath()
        {
            if (this.showDataPath && this.Context != null && !string.IsNullOrEmpty(this.Context.Datapath))
            {
                // The path is hidden only when all three hold: the context is empty, a profile is
                // set, and that profile equals "Basisdienste" ignoring case under the current
                // culture. For example, an empty context with profile "basisdienste" clears the
                // panel. An empty context with no profile, or a non-empty context with that
                // profile, shows the path.
                if (!this.Context.IsEmpty() || string.IsNullOrEmpty(ApplicationInstance.Profile) || !ApplicationInstance.Profile.Equals("Basisdienste", StringComparison.CurrentCultureIgnoreCase))
                {
                    this.statusBarPanelDataPath.Text = this.Context.Datapath;
                }
                else
                {
                    this.statusBarPanelDataPath.Text = string.Empty;
                }
            }
        }

        /// <summary>
        /// Runs only for a non-empty context and an existing currency view, so an empty context
        /// leaves the last currency displayed. The panel text is always set to the context's
        /// Basiswaehrung before the presentation is chosen.
        /// </summary>
        private void SetCurrency()
        {
            if (this.ShowCurrencyInfo && this.Context != null && !this.Context.IsEmpty() && this.currencyView != null)
            {
                var view = (this.currencyView.IsAdapter) ? this.currencyView.PlatformObject as IStatusBarCurrencyView : this.currencyView as IStatusBarCurrencyView;

                if (view != null)
                {
                    this.statusBarPanelCurrency.Text = this.Context.Basiswaehrung;

                    // The match on "EUR" is case-sensitive and uses its fixed presentation key
                    // unchanged. Any other non-empty code builds the key from the prefix plus the
                    // code: "CHF" gives a key ending in "Currency.CHF", with Text and Hint set to
                    // "CHF".
                    if (this.Context.Basiswaehrung == "EUR")
                    {
                        var presentation = this.extendedPresentationManager.GetPresentation("Torderel.Irw.SystemComponents.StandardUI.Currency.EUR", "Torderel.Irw.Basis.SystemComponents.StandardUI", this);
                        view.Presentation = presentation;
                    }
                    else
                    {
                        if (!string.IsNullOrEmpty(this.Context.Basiswaehrung))
                        {
                            var presentation = this.extendedPresentationManager.GetPresentation(string.Concat("Torderel.Irw.SystemComponents.StandardUI.Currency.", this.Context.Basiswaehrung), "Torderel.Irw.Basis.SystemComponents.StandardUI", this);
                            presentation.Text = this.Context.Basiswaehrung;
                            presentation.Hint = this.Context.Basiswaehrung;

                            view.Presentation = presentation;
                        }
                        else
                        {
                            // An empty code clears the view's presentation; the panel text was
                            // already set to that empty value above.
                            view.Presentation = null;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Needs a non-null ParentWorkItem in args, because its Terminated event is hooked without
        /// a check. Range, style and text are taken from args, and the step starts at 0.
        /// </summary>
        public void ShowProgressBar(StatusBarProgressShowArgs args)
        {
            Guard.ArgumentNotNull(args, "args");

            if (this.showProgressBarPossible && this.statusProgressView != null)
            {
                // Restarting while a progress is shown stops it first. This releases the old
                // worker and owner before the new ones are attached, so handlers never pile up on
                // an earlier owner.
                if (this.statusProgressView.Visible)
                {
                    this.StopProgressBar();
                }

                this.progressParentWorkItem = args.ParentWorkItem;
                // If the owner work item terminates, the progress is stopped through
                // OnProgressParentWorkItemTerminated.
                this.progressParentWorkItem.Terminated += this.OnProgressParentWorkItemTerminated;

                this.statusProgressView.ProgressStyle = args.ProgressStyle;
                this.statusProgressView.MinimumSteps = args.MinimumSteps;
                this.statusProgressView.MaximumSteps = args.MaximumSteps;
                this.statusProgressView.StatusText = args.StatusText;
                this.statusProgressView.CurrentStep = 0;
                this.statusProgressView.Visible = true;

                if (this.progressWorkspaceAndBusinessInfo != null)
                {
                    this.progressWorkspaceAndBusinessInfo.Show(this.statusProgressView);
                    this.statusProgressView.ResizeMe();
                }

                // A worker that is already busy is not tracked. Its progress and completion then
                // do not reach this bar, and only UpdateProgressBar, StopProgressBar or the
                // matching topic events change the display.
                if (args.BackgroundWorker != null && !args.BackgroundWorker.IsBusy)
                {
                    this.progressBackgroundWorker = args.BackgroundWorker;

                    // ProgressChanged is hooked only when the worker reports progress.
                    // StopProgressBar removes it unconditionally, and removing a handler that was
                    // never added has no effect.
                    if (this.progressBackgroundWorker.WorkerReportsProgress)
                    {
                        this.progressBackgroundWorker.ProgressChanged += this.OnProgressBackgroundWorkerProgressChanged;
                    }

                    this.progressBackgroundWorker.RunWorkerCompleted += this.OnProgressBackgroundWorkerCompleted;

                    // The cancel option follows the worker's WorkerSupportsCancellation.
                    this.statusProgressView.SupportCancel = this.progressBackgroundWorker.WorkerSupportsCancellation;
                }

                this.statusProgressView.Visible = true;
            }
        }

        /// <summary>
        /// Send blocks the caller until the captured context has applied the text and step, so a
        /// call from a worker thread returns only after the view has been updated. The step is
        /// passed through as given, with no check against the view's range.
        /// </summary>
        public void UpdateProgressBar(StatusBarProgressUpdateArgs args)
        {
            Guard.ArgumentNotNull(args, "args");

            if (this.showProgressBarPossible && this.statusProgressView != null)
            {
                if (this.synchronizationContext != null)
                {
                    SendOrPostCallback processProgressCallback = delegate
                    {
                        this.statusProgressView.StatusText = args.StatusText;
                        this.statusProgressView.CurrentStep = args.CurrentStep;
                    };

                    this.synchronizationContext.Send(processProgressCallback, null);
                }
                else
                {
                    this.statusProgressView.StatusText = args.StatusText;
                    this.statusProgressView.CurrentStep = args.CurrentStep;
                }
            }
        }

        /// <summary>
        /// Resets the view to its idle state on the captured context: hidden, style None, range 0
        /// to 100, empty text and step 0. It then releases the worker and owner. Calling it with
        /// nothing running only repeats the reset.
        /// </summary>
        public void StopProgressBar()
        {
            if (this.showProgressBarPossible && this.statusProgressView != null)
            {
                if (this.synchronizationContext != null)
                {
                    SendOrPostCallback processProgressCallback = delegate
                    {
                        this.statusProgressView.Visible = false;
                        this.statusProgressView.ProgressStyle = StatusBarProgressStyle.None;
                        this.statusProgressView.MinimumSteps = 0;
                        this.statusProgressView.MaximumSteps = 100;
                        this.statusProgressView.StatusText = string.Empty;
                        this.statusProgressView.CurrentStep = 0;
                    };

                    this.synchronizationContext.Send(processProgressCallback, null);
                }
                else
                {
                    this.statusProgressView.Visible = false;
                    this.statusProgressView.ProgressStyle = StatusBarProgressStyle.None;
                    this.statusProgressView.MinimumSteps = 0;
                    this.statusProgressView.MaximumSteps = 100;
                    this.statusProgressView.StatusText = string.Empty;
                    this.statusProgressView.CurrentStep = 0;
                }

                if (this.progressBackgroundWorker != null)
                {
                    this.progressBackgroundWorker.ProgressChanged -= this.OnProgressBackgroundWorkerProgressChanged;
                    this.progressBackgroundWorker.RunWorkerCompleted -= this.OnProgressBackgroundWorkerCompleted;
                    this.progressBackgroundWorker = null;
                }

                if (this.progressParentWorkItem != null)
                {
                    this.progressParentWorkItem.Terminated -= this.OnProgressParentWorkItemTerminated;
                    this.progressParentWorkItem = null;
                }

                // After the progress view is hidden in the shared panel, the business info view is
                // asked to resize within it.
                if (this.businessInfoView != null)
                {
                    var view = (this.businessInfoView.IsAdapter) ? this.businessInfoView.PlatformObject as IStatusBarBusinessInfoView : this.businessInfoView as IStatusBarBusinessInfoView;
                    if (view != null)
                    {
                        view.ResizeMe();
                    }
                }
            }
        }

        /// <summary>
        /// Stops the progress when its owner work item terminates; StopProgressBar also removes
        /// this handler.
        /// </summary>
        private void OnProgressParentWorkItemTerminated(object sender, EventArgs e)
        {
            this.StopProgressBar();
        }

        /// <summary>
        /// A cancel with no tracked worker is ignored. Otherwise the worker is asked to cancel and
        /// the display stops immediately. Stopping unhooks RunWorkerCompleted, so the worker's
        /// later completion no longer reaches this item.
        /// </summary>
        private void OnProgressViewCanceled(object sender, EventArgs e)
        {
            if (this.progressBackgroundWorker != null)
            {
                this.progressBackgroundWorker.CancelAsync();
                this.StopProgressBar();
            }
        }

        private void OnProgressBackgroundWorkerProgressChanged(object sender, ProgressChangedEventArgs e)
        {
            if (this.showProgressBarPossible && this.statusProgressView != null)
            {
                // A string UserState replaces the status text; any other UserState is ignored.
                if (e.UserState != null && e.UserState is string)
                {
                    this.statusProgressView.StatusText = e.UserState as string;
                }

                // A percentage of 0, or a view whose style is None, leaves the step unchanged. The
                // step is MaximumSteps scaled by the percentage and truncated, so MaximumSteps 250
                // at 37 percent gives 92.5, stored as 92. MinimumSteps is not used: with a range
                // of 10 to 110, 50 percent gives 55.
                if (e.ProgressPercentage != 0 && this.statusProgressView.ProgressStyle != StatusBarProgressStyle.None)
                {
                    int steps = (int)(this.statusProgressView.MaximumSteps * (e.ProgressPercentage / 100.0));
                    this.statusProgressView.CurrentStep = steps;
                }
            }
        }

        private void OnProgressBackgroundWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            this.StopProgressBar();
        }

        /// <summary>
        /// The first parent to show the symbol becomes its owner until it hides it again. For
        /// example, A shows and becomes owner, B's show is ignored, A hides and ownership is
        /// cleared, then B can show and become owner. Requests made before run, after termination,
        /// or without a view are dropped.
        /// </summary>
        public void ChangeWaitSymbol(object parent, WaitSymbolEventArgs args)
        {
            if (args != null && this.IsRunStarted && this.Status != WorkItemStatus.Terminated && this.waitSymbolView != null && parent != null)
            {
                if (this.waitSymbolParent != null && !parent.Equals(this.waitSymbolParent))
                {
                    return;
                }

                try
                {
                    var view = (this.waitSymbolView.IsAdapter) ? this.waitSymbolView.PlatformObject as IStatusBarWaitSymbolView : this.waitSymbolView as IStatusBarWaitSymbolView;
                    if (view != null)
                    {
                        view.WaitSymbolStyle = WaitSymbolStyle.Marquee;
                        view.WaitSymbolVisible = args.Show;
                        view.InfoText = args.InfoText;
                    }
                }
                finally
                {
                    // Runs in finally, so ownership is recorded even when the view cast yields
                    // null or a property setter throws.
                    this.waitSymbolParent = args.Show ? parent : null;
                }
            }
        }

        /// <summary>
        /// Same ownership rules as ChangeWaitSymbol, applied to the second wait symbol with
        /// Continuous style and its own owner field.
        /// </summary>
        public void ChangeWaitSymbolForBackgroundProcess(object parent, WaitSymbolEventArgs args)
        {
            if (args != null && this.IsRunStarted && this.Status != WorkItemStatus.Terminated && this.waitSymbolForBackgroundProcessView != null && parent != null)
            {
                if (this.waitSymbolForBackgroundProcessParent != null && !parent.Equals(this.waitSymbolForBackgroundProcessParent))
                {
                    return;
                }

                try
                {
                    var view = (this.waitSymbolForBackgroundProcessView.IsAdapter) ? this.waitSymbolForBackgroundProcessView.PlatformObject as IStatusBarWaitSymbolView : this.waitSymbolForBackgroundProcessView as IStatusBarWaitSymbolView;
                    if (view != null)
                    {
                        view.WaitSymbolStyle = WaitSymbolStyle.Continuous;
                        view.WaitSymbolVisible = args.Show;
                        view.InfoText = args.InfoText;
                    }
                }
                finally
                {
                    this.waitSymbolForBackgroundProcessParent = args.Show ? parent : null;
                }
            }
        }

        /// <summary>
        /// The sender must be this item's top-level work item or lie inside it, so publishers in
        /// other top-level trees are ignored. A null string is dropped, while an empty string is
        /// accepted and clears the use case text.
        /// </summary>
        public void OnChangeStatusBarUseCaseInfoText(object sender, DataEventArgs<string> e)
        {
            if (this.IsRunStarted && this.Status != WorkItemStatus.Terminated && this.subscribeToChangeUseCaseInfoEvent)
            {
                Guard.ArgumentNotNull(e, "e");

                var data = e.Data;

                if (data != null)
                {
                    var item = WorkItemBase.GetTopLevelWorkItem(this) as WorkItemBase;
                    if (item != null && WorkItemBase.IsOrContainsItem(item, sender))
                    {
                        this.UseCaseInfo = data;
                    }
                }
            }
        }

        /// <summary>
        /// After the same tree check as the use case handler, the sender is passed as parent, so
        /// the publishing object becomes the wait symbol owner.
        /// </summary>
        public void OnChangeStatusBarWaitSymbol(object sender, DataEventArgs<WaitSymbolEventArgs> e)
        {
            if (this.IsRunStarted && this.Status != WorkItemStatus.Terminated && this.subscribeToChangeWaitSymbolEvent)
            {
                Guard.ArgumentNotNull(e, "e");

                var data = e.Data;

                if (data != null)
                {
                    var item = WorkItemBase.GetTopLevelWorkItem(this) as WorkItemBase;
                    if (item != null && WorkItemBase.IsOrContainsItem(item, sender))
                    {
                        this.ChangeWaitSymbol(sender, data);
                    }
                }
            }
        }

        /// <summary>
        /// Same filtering as OnChangeStatusBarWaitSymbol; the sender becomes owner of the
        /// background wait symbol.
        /// </summary>
        public void OnChangeStatusBarWaitSymbolForBackgroundProcess(object sender, DataEventArgs<WaitSymbolEventArgs> e)
        {
            if (this.IsRunStarted && this.Status != WorkItemStatus.Terminated && this.subscribeToChangeWaitSymbolForBackgroundProcessEvent)
            {
                Guard.ArgumentNotNull(e, "e");

                var data = e.Data;

                if (data != null)
                {
                    var item = WorkItemBase.GetTopLevelWorkItem(this) as WorkItemBase;
                    if (item != null && WorkItemBase.IsOrContainsItem(item, sender))
                    {
                        this.ChangeWaitSymbolForBackgroundProcess(sender, data);
                    }
                }
            }
        }

        /// <summary>
        /// The tree check runs the other way here: the sender's top-level work item must be this
        /// item or contain it. While a progress is running, only its current owner can restart it.
        /// The owner is then taken from the args' ParentWorkItem, not from the sender, so later
        /// update and stop events must come from that work item.
        /// </summary>
        public void OnShowStatusBarProgress(object sender, DataEventArgs<StatusBarProgressShowArgs> e)
        {
            if (this.IsRunStarted && this.Status != WorkItemStatus.Terminated)
            {
                Guard.ArgumentNotNull(sender, "sender");

                if (this.progressParentWorkItem != null && !sender.Equals(this.progressParentWorkItem))
                {
                    return;
                }

                var workItem = WorkItemBase.GetTopLevelWorkItem(sender as WorkItem);
                if (workItem != null && WorkItemBase.IsOrContainsItem(workItem, this))
                {
                    Guard.ArgumentNotNull(e, "e");

                    var data = e.Data;

                    if (data != null)
                    {
                        this.ShowProgressBar(data);
                    }
                }
            }
        }

        /// <summary>
        /// Accepted only from the current owner. With no progress running the owner is null, the
        /// Equals test fails, and the event is dropped.
        /// </summary>
        public void OnUpdateStatusBarProgress(object sender, DataEventArgs<StatusBarProgressUpdateArgs> e)
        {
            if (this.IsRunStarted && this.Status != WorkItemStatus.Terminated && sender.Equals(this.progressParentWorkItem))
            {
                var data = e.Data;

                if (data != null)
                {
                    this.UpdateProgressBar(data);
                }
            }
        }

        /// <summary>
        /// Accepted only from the current owner, so a stop published by any other sender leaves a
        /// running progress untouched.
        /// </summary>
        public void OnStopStatusBarProgress(object sender, EventArgs e)
        {
            Guard.ArgumentNotNull(sender, "sender");
            Guard.ArgumentNotNull(e, "e");

            if (this.IsRunStarted && this.Status != WorkItemStatus.Terminated && sender.Equals(this.progressParentWorkItem))
            {
                this.StopProgressBar();
            }
        }

        /// <summary>
        /// Reapplies the data path and currency from the current context; the change info itself is
        /// not inspected.
        /// </summary>
        public void RefreshBecauseOfContextChanged(ContextChangeInfo contextChangeInfo)
        {
            this.SetDataPath();
            this.SetCurrency();
        }

        /// <summary>
        /// Flips the bar's visibility, then asks the action manager to query status. That query
        /// reaches OnActionStatusViewStandardStatusbar, so the checked mark on both bound actions
        /// follows the new state. Nothing happens before the bar exists or after termination.
        /// </summary>
        [ActionTarget("Torderel.Irw.SystemComponents.StandardUI.StandardWindowMenu.StatusbarMenuItem")]
        [ActionTarget("Torderel.Irw.SystemComponents.StandardUI.Interface.StandardStatusBar.ToggleViewStatusBar")]
        public void OnActionTargetStandardStatusbar()
        {
            if (this.StatusBar != null)
            {
                if (this.StatusBar.Visible)
                {
                    this.StatusBar.Visible = false;
                    this.ActionManager.QueryStatus(this);
                }
                else
                {
                    this.StatusBar.Visible = true;
                    this.ActionManager.QueryStatus(this);
                }
            }
        }

        /// <summary>
        /// Marks both actions active with a checked state that mirrors the bar's visibility. Before
        /// run and after termination StatusBar is null and both actions are inactive. A null status
        /// is ignored.
        /// </summary>
        [ActionStatus("Torderel.Irw.SystemComponents.StandardUI.Interface.StandardStatusBar.ToggleViewStatusBar")]
        [ActionStatus("Torderel.Irw.SystemComponents.StandardUI.StandardWindowMenu.StatusbarMenuItem")]
        public void OnActionStatusViewStandardStatusbar(CommandStatusQueryResult status)
        {
            if (status != null)
            {
                if (this.StatusBar != null)
                {
                    ActionStatusDefault.SetActive(status);
                    status.IsChecked = this.StatusBar.Visible;
                }
                else
                {
                    ActionStatusDefault.SetInactive(status);
                }
            }
        }

        /// <summary>
        /// Casts the bar's platform object directly to StatusStrip, so it assumes a WinForms strip.
        /// All items are given AutoSize and zero margins so panels size to their content with no
        /// gaps.
        /// </summary>
        private void AdjustToolStripItems()
        {
            foreach (ToolStripItem item in ((StatusStrip)(object)this.StatusBar.PlatformObject).Items)
            {
                item.AutoSize = true;
                item.Margin = new Padding(0);
            }
        }
    }
}
