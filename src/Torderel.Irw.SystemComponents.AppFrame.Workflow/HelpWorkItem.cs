/*
 * Connects the application's help actions and events to the framework help manager. Action targets
 * open configured help links or context help for the last activated shell workspace, and action
 * status handlers set the help entries active. Event subscriptions track the last activated shell
 * workspace, the active use case and main context changes. Together with the profile and derivat
 * read at run start, these values are written into the "Application" help state of the
 * "HelpDataIrw" handler. After shell init, the work item waits three idle ticks, loads the help
 * plug-in if needed, attaches help to the main window and pushes the states.
 */
namespace Torderel.Irw.SystemComponents.AppFrame.Workflow
{
    using System;
    using System.Drawing.Design;
    using System.Windows.Forms;

    using Torderel.Framework.ActionModel;
    using Torderel.Framework.Collections;
    using Torderel.Framework.Diagnostics;
    using Torderel.Framework.Diagnostics.RealTimeTracing;
    using Torderel.Framework.EventModel;
    using Torderel.Framework.ObjectBuilder;
    using Torderel.Framework.PlugInModel;
    using Torderel.Framework.PresentationModel.Workspaces;
    using Torderel.Framework.ServiceModel;
    using Torderel.Framework.WorkItemModel;
    using Torderel.Irw.Kernel;
    using Torderel.Irw.SystemComponents.AppFrame.Interface;

    using Help = Torderel.Framework.PresentationModel.Help;
    using Messages = Torderel.Framework.Messages;

    /// <summary>
    /// Enthält alle Help-Methoden, Events und ActionStatus-Methoden der Applikation
    /// </summary>
    [WorkItem("Torderel.Irw.AppFrame.HelpWorkItem", GlobalSingleton = true)]
    [ActionContext("Application")]
    public class HelpWorkItem : ApplicationWorkItemBase
    {
        /// <summary>
        /// Name of the help data handler that UpdateHelpStates looks up; if it does not resolve, no
        /// help state is written.
        /// </summary>
        private const string HelpDataHandlerIrw = "HelpDataIrw";

        /// <summary>
        /// State key for the main context's Skr value, stored as an int and set to null while the
        /// main context is missing or empty.
        /// </summary>
        private const string HelpStateSkr = "Skr";

        /// <summary>
        /// State key for the main context's NationalesRecht string, set to null while the main
        /// context is missing or empty.
        /// </summary>
        private const string HelpStateNatRecht = "NatRecht";

        /// <summary>
        /// Name of the help state that UpdateHelpStates reuses, or creates on its first run.
        /// </summary>
        private const string HelpStateApplication = "Application";

        /// <summary>
        /// State key for activeUseCase; it is also the key the help state is created with, holding
        /// an empty string.
        /// </summary>
        private const string HelpStateKeyActiveUseCase = "ActiveUseCase";

        private const string HelpStateKeyApplicationProfile = "ApplicationProfile";

        private const string HelpStateActualDerivat = "ActualDerivat";

        /// <summary>
        /// Help link keys passed to ExecuteHelpLink by the action targets below.
        /// </summary>
        private const string HelpLinkHilfeErstkonfiguration = "HilfeErstkonfiguration";

        private const string HelpLinkNewsProgram = "Help.NewsProgram";

        private const string HelpLinkHelpThemes = "IrwHilfeThemen";

        /// <summary>
        /// Second action key routed to HelpThemes and covered by ActionStatusConfiguredHelpLink.
        /// </summary>
        private const string ActionHelpThemesMenuItem = "Torderel.Irw.BusinessComponents.StandardNewWindowMenue.HilfeThemenMenueItem";

        /// <summary>
        /// Key of the last activated shell workspace, cleared to empty when that workspace closes;
        /// lastActivatedShellWorkspace itself is left as is.
        /// </summary>
        private string activeShellWorkspaceKey = string.Empty;

        /// <summary>
        /// ActionKey of the currently active use case, empty after a use case deactivates.
        /// </summary>
        private string activeUseCase = string.Empty;

        /// <summary>
        /// Derivat and profile are read once in OnRunStarted and only copied into the help state
        /// later.
        /// </summary>
        private string actualDerivat = string.Empty;

        private string applicationProfile = string.Empty;

        private IMainContextManager mainContextManagerFld = null;

        private readonly ISpecificEnvironmentService environmentService;

        private Help.IHelpManager helpManagerFld;

        /// <summary>
        /// Set by OnShellWorkspaceActivated; while it is null, OnHelpArbeitsbereich does nothing.
        /// </summary>
        private IShellWorkspace lastActivatedShellWorkspace;

        /// <summary>
        /// Counts Application.Idle events after shell init; the delayed work runs on the third one.
        /// </summary>
        private int shellInitCompletedIdleCounter;

        [InjectionConstructor]
        public HelpWorkItem([ServiceDependency] ISpecificEnvironmentService environmentService)
        {
            this.environmentService = environmentService;
        }

        #region Properties
        /// <summary>
        /// Holt den IHelpManager.
        /// </summary>
        private Help.IHelpManager HelpManager
        {
            get
            {
                // While the service lookup returns null, each access asks Services again; the
                // first non-null result is kept.
                if (this.helpManagerFld == null)
                {
                    this.helpManagerFld = Services.Get<Help.IHelpManager>();
                }
                return helpManagerFld;
            }
        }
        private IMainContextManager MainContextManager
                {
            get
                    {
                // Same lazy lookup as HelpManager: it is retried until the service resolves, then
                // cached.
                if (mainContextManagerFld == null)
                {
                    mainContextManagerFld = Services.Get<IMainContextManager>();
                }
                return mainContextManagerFld;
                }
            }
        #endregion

        #region Events WorkItem

        protected override void OnInitialized()
        {
            base.OnInitialized();
        }

        protected override void OnRunStarted()
        {
            // Updates the action routes for this work item before the run starts.
            this.ActionManager.UpdateActionTargetRoutes(this);

            // These values only reach the help state on the next UpdateHelpStates call.
            applicationProfile = ApplicationInstance.Profile;
            actualDerivat = environmentService.GetComponentIdDerivat();

            base.OnRunStarted();
        }

        #endregion Events WorkItem

        #region ActionTargets

        [ActionTarget("Help.HelpThemes")]
        [ActionTarget(ActionHelpThemesMenuItem)]
        public void HelpThemes()
        {
            // Both action keys end here and open the help themes link via ExecuteHelpLink.
            Tracer.Information(TraceCategories.Default, "HelpWorkItem: HelpThemes");
            ExecuteHelpLink(HelpLinkHelpThemes);
        }

        [ActionTarget("Help.Configuration")]
        public void HelpErstkonfiguration()
        {
            Tracer.Information(TraceCategories.Default, "HelpWorkItem: HelpErstkonfiguration");
            ExecuteHelpLink(HelpLinkHilfeErstkonfiguration);
        }

        [ActionTarget("Help.ActiveWindow")]
        public void OnHelpArbeitsbereich()
        {
            // Without a help manager or an activated shell workspace, the request returns without
            // any message.
            if (HelpManager != null && lastActivatedShellWorkspace != null)
            {
                // The help context is the workspace's active smart part or, if there is none, the
                // shell main window.
                Object scrollContext = lastActivatedShellWorkspace.ActiveSmartPart ?? ShellWorkItem.Shell.MainWindow.PlatformObject;
                // A bound object gets provider context help; otherwise the data handlers are asked
                // for an adapter.
                if (HelpManager.HelpProvider.IsBound(scrollContext))
                {
                    try
                    {
                        // Die IrwHelp Komponente erwartet Methoden die im LazyHelpProvider nicht existieren, daher nehmen
                        // wir immer die Methode vom HelpProvider und nicht vom LazyHelpProvider.
                        HelpManager.HelpProvider.ActivateContextHelp(scrollContext);
                    }
                    catch (Exception ex)
                    {
                        // Failures are traced and answered with the same message key that is shown
                        // when no handler can serve the object.
                        Tracer.Error(TraceCategories.Default, ex);
                        Messages.IMessageManager messageManager = Services.Get<Messages.IMessageManager>();
                        if (messageManager != null)
                        {
                            messageManager.Show("Torderel.Irw.Basis.44032");
                        }
                    }
                }
                else
                {
                    // Set to true once a handler returns an adapter; the loop stops at the first
                    // such handler in HelpDataHandlers order.
                    Boolean helpNotShown = false;
                    foreach (Help.IHelpDataHandler helpDataHandler in HelpManager.HelpDataHandlers)
                    {
                        Help.IHelpObjectAdapter helpObjectAdapter = helpDataHandler.GetHelpObjectAdapter(scrollContext);
                        if (helpObjectAdapter != null)
                        {
                            helpNotShown = true;
                            helpObjectAdapter.AdapterObjectHelpRequest();
                            break;
                        }
                    }
                    // Reached only if no data handler produced an adapter for the context.
                    if (!helpNotShown)
                    {
                        Messages.IMessageManager messageManager = Services.Get<Messages.IMessageManager>();
                        if (messageManager != null)
                        {
                            messageManager.Show("Torderel.Irw.Basis.44032");
                        }
                    }
                }
            }
        }

        [ActionTarget("Help.NewsProgram")]
        public void HelpNewsProgram()
        {
            Tracer.Information(TraceCategories.Default, "HelpWorkItem: HelpNewsProgram");
            ExecuteHelpLink(HelpLinkNewsProgram);
        }

        #endregion ActionTargets

        #region ActionStatus

        /// <summary>
        /// All link-based help actions share this status: active exactly when a help manager
        /// resolves, inactive otherwise.
        /// </summary>
        [ActionStatus("Help.HelpThemes")]
        [ActionStatus("Help.Configuration")]
        [ActionStatus("Help.NewsProgram")]
        [ActionStatus(ActionHelpThemesMenuItem)]
        public void ActionStatusConfiguredHelpLink(CommandStatusQueryResult status)
        {
            if (status != null)
            {
                if (HelpManager != null)
                {
                    ActionStatusDefault.SetActive(status);
                }
                else
                {
                    ActionStatusDefault.SetInactive(status);
                }
            }
        }

        /// <summary>
        /// For a non-null status this always ends active; the bound check only returns early with
        /// the same result.
        /// </summary>
        [ActionStatus("Help.ActiveWindow")]
        public void ActionStatusHelpActiveWindow(CommandStatusQueryResult status)
        {
            if (status != null)
            {
                if (HelpManager != null && HelpManager.HelpProvider != null && lastActivatedShellWorkspace != null)
                {
                    Object scrollContext = lastActivatedShellWorkspace.ActiveSmartPart ?? ShellWorkItem.Shell.MainWindow.PlatformObject;
                    if (HelpManager.HelpProvider.IsBound(scrollContext))
                    {
                        ActionStatusDefault.SetActive(status);
                        return;
                    }
                }

                // es gibt immer eine Hilfe für den Hier-Klick-Hilfe-Dialog
                ActionStatusDefault.SetActive(status);
            }
        }

        #endregion ActionStatus

        #region eventHandler

        [EventSubscription("topic://Messages/MessageHelpRequested", ThreadOption.UserInterface)]
        public void OnHelpLinkClicked(object sender, DataEventArgs<Messages.IMessageObject> e)
        {
            // Guard rejects a null e; a null or empty HelpKey is ignored, so no link is opened.
            Guard.ArgumentNotNull(e, "e");
            if (!String.IsNullOrEmpty(e.Data.HelpKey))
            {
                ExecuteHelpLink(e.Data.HelpKey);
            }
        }

        /// <summary>
        /// Only senders that are IShellWorkspace are recorded; other activation senders are
        /// ignored.
        /// </summary>
        [EventSubscription("topic://Torderel.Framework.PresentationModel.Workspaces/ShellWorkspace/Activated", ThreadOption.UserInterface)]
        public void OnShellWorkspaceActivated(object sender, WorkspaceEventArgs e)
        {
            // We don't want the events coming from other workspaces than the ShellWorkspace, right ?
            IShellWorkspace shellWorkspace = sender as IShellWorkspace;
            if (shellWorkspace != null)
            {
                this.lastActivatedShellWorkspace = shellWorkspace;
                this.activeShellWorkspaceKey = this.lastActivatedShellWorkspace.Key;
            }
        }

        [EventSubscription("topic://Torderel.Framework.PresentationModel.Workspaces/ShellWorkspace/Closed", ThreadOption.UserInterface)]
        public void OnShellWorkspaceClosed(object sender, WorkspaceEventArgs e)
        {
            // We don't want the events coming from other workspaces than the ShellWorkspace, right ?
            IShellWorkspace shellWorkspace = sender as IShellWorkspace;
            // Only closing the workspace whose key was last recorded clears the key.
            if (shellWorkspace != null && activeShellWorkspaceKey == shellWorkspace.Key)
            {
                activeShellWorkspaceKey = string.Empty;
            }
        }

        [EventSubscription("topic://Torderel.Irw.Kernel.MainContextChanged", ThreadOption.UserInterface)]
        public void OnMainContextChanged(object sender, DataEventArgs<MainContextChangedEventArgs> e)
        {
            // Rewrites the help state from the current main context on every change.
            UpdateHelpStates();
                }

        [EventSubscription("topic://Torderel.Irw.Kernel.UseCaseActivated", ThreadOption.UserInterface)]
        public void OnUseCaseActivated(object sender, EventArgs e)
        {
            // Senders that are not WorkItemBase change nothing; otherwise their ActionKey becomes
            // the active use case.
            WorkItemBase workItemBase = sender as WorkItemBase;
            if (workItemBase != null)
            {
                activeUseCase = workItemBase.ActionKey;
                UpdateHelpStates();
            }
        }

        [EventSubscription("topic://Torderel.Irw.Kernel.UseCaseDeactivated", ThreadOption.UserInterface)]
        public void OnUseCaseDeactivated(object sender, EventArgs e)
        {
            WorkItemBase workItemBase = sender as WorkItemBase;
            if (workItemBase != null)
            {
                // Any deactivating work item clears the use case, even if another one was
                // activated later.
                activeUseCase = string.Empty;
                UpdateHelpStates();
            }
        }

        /// <summary>
        /// Copies the active use case, profile, derivat and main context values into the
        /// "Application" help state of the HelpDataIrw handler, writing each entry only when it
        /// differs.
        /// </summary>
        private void UpdateHelpStates()
        {
            // HelpManager can be missing until the help plug-in is loaded; the update is then
            // skipped.
            Help.IHelpDataHandler helpDataHandlerIrw = HelpManager != null ? HelpManager.GetHelpDataHandler(HelpDataHandlerIrw) : null;
            if (helpDataHandlerIrw != null)
            {
                try
                {
                    // Reuses the existing state or creates it through the handler, so later
                    // lookups find it.
                    Help.HelpState application = HelpManager.GetHelpState(HelpStateApplication, helpDataHandlerIrw) ?? helpDataHandlerIrw.AddNewHelpState(HelpStateApplication, HelpStateKeyActiveUseCase, string.Empty);

                    // Each value is read back as a String; a missing or non-string entry counts as
                    // null and is overwritten.
                    String helpStateActiveUseCase = application.State[HelpStateKeyActiveUseCase] as String;
                    if (helpStateActiveUseCase == null || helpStateActiveUseCase != activeUseCase)
                    {
                        application.State[HelpStateKeyActiveUseCase] = activeUseCase;
                    }

                    // The same local variable is reused to compare the profile and derivat
                    // entries.
                    helpStateActiveUseCase = application.State[HelpStateKeyApplicationProfile] as String;
                    if (helpStateActiveUseCase == null || helpStateActiveUseCase != applicationProfile)
                    {
                        application.State[HelpStateKeyApplicationProfile] = applicationProfile;
                    }

                    helpStateActiveUseCase = application.State[HelpStateActualDerivat] as String;
                    if (helpStateActiveUseCase == null || helpStateActiveUseCase != actualDerivat)
                    {
                        application.State[HelpStateActualDerivat] = actualDerivat;
                    }

                    // With no main context, or an empty one, both the NatRecht and Skr entries are
                    // set to null.
                    if (MainContextManager.MainContext == null || MainContextManager.MainContext.IsEmpty())
                    {
                        helpStateActiveUseCase = application.State[HelpStateNatRecht] as String;
                        if (!String.IsNullOrEmpty(helpStateActiveUseCase))
                        {
                            application.State[HelpStateNatRecht] = null;
                        }
                        if (application.State[HelpStateSkr] != null)
                        {
                            application.State[HelpStateSkr] = null;
                        }
                    }
                    else
                    {
                        helpStateActiveUseCase = application.State[HelpStateNatRecht] as String;
                        if (helpStateActiveUseCase == null || helpStateActiveUseCase != MainContextManager.MainContext.NationalesRecht)
                        {
                            application.State[HelpStateNatRecht] = MainContextManager.MainContext.NationalesRecht;
                        }
                        // Skr is stored boxed as an int; for example, a stored 3 with a context
                        // Skr of 4 is replaced by 4.
                        if (application.State[HelpStateSkr] == null || (int)application.State[HelpStateSkr] != MainContextManager.MainContext.Skr)
                        {
                            application.State[HelpStateSkr] = MainContextManager.MainContext.Skr;
                        }
                    }
                }
                catch (Exception ex)
                {
                    // Errors are traced and dumped but not rethrown, so the calling event handler
                    // finishes normally.
                    Tracer.Error(TraceCategories.Default, ex);
                    RealTimeTraceHelpers.DumpException(ex, this.ObjectId, Torderel.Framework.Diagnostics.RealTimeTracing.ObjectId.None, null, null, this, false);
                }
            }
        }

        [EventSubscription("topic://Torderel.Irw.Kernel.AfterShellInitCompleted", ThreadOption.UserInterface)]
        public void OnAfterShellInitCompleted(object sender, EventArgs e)
        {
            // Defers the help setup to Application.Idle so it runs after pending UI work.
            System.Windows.Forms.Application.Idle += OnShellInitCompletedDelayed;
        }

        private void OnShellInitCompletedDelayed(object sender, EventArgs e)
        {
            // First idle sets 1, second sets 2, and the third reaches 3 and runs the setup once.
            shellInitCompletedIdleCounter++;
            if (shellInitCompletedIdleCounter == 3)
            {
            // Unsubscribing first means later idle events no longer reach this handler or change
            // the counter.
            System.Windows.Forms.Application.Idle -= OnShellInitCompletedDelayed;
                IPlugInManager plugInManager = this.Services.Get<IPlugInManager>();
                // Loads the help plug-in by name only if it is not loaded yet, then activates
                // plug-ins.
                if (plugInManager != null && !plugInManager.IsPlugInLoaded("Torderel.Framework.Windows.Help"))
                {
                    plugInManager.LoadPlugIn("Torderel.Framework.Windows.Help");
                    plugInManager.ActivatePlugIns();
                }

                // Attaching only when the main window is not yet bound keeps help from being
                // attached twice.
                if (this.HelpManager.HelpProvider != null && !this.HelpManager.HelpProvider.IsBound(this.ShellWorkItem.Shell.MainWindow.PlatformObject))
                {
                    this.HelpManager.AttachHelp(this.ShellWorkItem.Shell.MainWindow.PlatformObject);
                    SetHelpManagerWindowStarted();
                    // Re-queries action status so the help entries reflect the help provider that
                    // is now attached.
                    this.ActionManager.QueryStatus(this);
                }

                // Runs whether or not attaching happened, so the help state holds the values
                // gathered so far.
                UpdateHelpStates();
            }
        }

        private void SetHelpManagerWindowStarted()
        {
            if (this.HelpManager != null)
            {
                // Sets the private instance field "mainWindowStarted" on the help manager's
                // runtime type; if no such field exists, nothing happens.
                System.Reflection.FieldInfo fieldInfo = this.HelpManager.GetType().GetField("mainWindowStarted", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance);
                if (fieldInfo != null)
                {
                    fieldInfo.SetValue(this.HelpManager, true);
                }
            }
        }

        /// <summary>
        /// Does nothing without a help manager; an unknown link key shows the message instead of
        /// opening help.
        /// </summary>
        private void ExecuteHelpLink(string helpLinkKey)
        {
            if (this.HelpManager != null)
            {
                Help.IHelpLink contextHelpLink = this.HelpManager.GetHelpLink(helpLinkKey);
                if (contextHelpLink != null)
                {
                    // Help opens for the active form or, if none is active, for the shell main
                    // window.
                    Form actForm = Form.ActiveForm;
                    if (actForm != null)
                    {
                        this.HelpManager.HelpProvider.ExecuteHelpLink(new Help.HelpObjectInfo(actForm), contextHelpLink);
                    }
                    else
                    {
                        this.HelpManager.HelpProvider.ExecuteHelpLink(new Help.HelpObjectInfo(this.ShellWorkItem.Shell.MainWindow.PlatformObject), contextHelpLink);
                    }
                }
                else
                {
                    Messages.IMessageManager messageManager = Services.Get<Messages.IMessageManager>();
                    if (messageManager != null)
                    {
                        messageManager.Show("Torderel.Irw.Basis.44032");
                    }
                }
            }
        }

        #endregion eventHandler
    }
}
