/*
 * Handles the window actions of the shell's standard MDI workspace: closing sheets, creating
 * vertical or horizontal sheet groups, moving between groups, listing windows and switching to the
 * next tab. Each action has an ActionTarget method that performs it through the MDI sheet manager,
 * and most also have an ActionStatus method that marks it invisible, active or inactive.
 * OnRunStarted must run first: it reads needValidContext from the application profile and creates
 * the optional tab-switching service, and both are read by later status and target calls. Every
 * status method first hides its action when needValidContext is set and the main context is null
 * or empty. When the workspace's tabs change, all statuses are queried again, and errors in most
 * handlers are traced instead of being passed to the caller.
 */
using System;

using Torderel.Framework;
using Torderel.Framework.Data.DataObjects;
using Torderel.Framework.Diagnostics;
using Torderel.Framework.Interface;
using Torderel.Framework.WorkItemModel;
using Torderel.Framework.ServiceModel;
using Torderel.Framework.EventModel;
using Torderel.Irw.Kernel;
using Torderel.Irw.SystemComponents.AppFrame.Interface;

using WfHosting = Torderel.Framework.WorkItemModel;
using Torderel.Framework.PresentationModel;
using Torderel.Framework.ActionModel;

namespace Torderel.Irw.SystemComponents.AppFrame.Workflow
{
    /// <summary>
    /// Aktionen im Object Workspace.
    /// </summary>
    [WorkItem("Torderel.Irw.AppFrame.WindowActionsWorkItem", GlobalSingleton=true)]
    [ActionContext("EntryPoint")]
    public sealed class WindowActionsWorkItem : ApplicationWorkItemBase
    {
        #region member variables
        /// <summary>
        /// Supplies the main context whose presence decides, when needValidContext is set, whether
        /// the window actions are shown at all.
        /// </summary>
        private readonly IMainContextManager mainContextManager;
        /// <summary>
        /// Does all sheet work (counting, closing, grouping, moving) on the workspace that
        /// shellManager provides.
        /// </summary>
        private readonly IMdiSheetManager mdiSheetManager;
        private readonly IShellManager shellManager;
        /// <summary>
        /// Used only in AddNewMdiTabService to find the implementation type registered for the
        /// tab-switching service.
        /// </summary>
        private readonly Framework.Collections.ITypeCatalog typeCatalog;
        /// <summary>
        /// Copied from the application profile in OnRunStarted and false until then, or for good if
        /// no profile is found; when true, the status methods hide their action unless a non-empty
        /// main context exists.
        /// </summary>
        private bool needValidContext;
        #endregion

        /// <summary>
        /// Stays null when no implementation type is registered or the created object does not
        /// implement the interface, so every use of it checks for null first.
        /// </summary>
        private Framework.MicroParts.SwitchMdiTab.ISwitchMdiTabService switchMdiTabService;

        #region construction/destruction

        /// <summary>
        /// Initializes a new instance of the <see cref="WindowActionsWorkItem"/> class.
        /// </summary>
        /// <param name="mdiSheetManager">The <see cref="IMdiSheetManager"/> service reference.</param>
        /// <param name="shellManager">The <see cref="IShellManager"/> service reference.</param>
        /// <param name="mainContextManager">Instanz des IMainContextManager-service-Objekts.</param>
        /// <param name="typeCatalog">> reference to an object which represents the type catalog</param>
        public WindowActionsWorkItem(
            [ServiceDependency] IMdiSheetManager mdiSheetManager,
            [ServiceDependency] IShellManager shellManager,
            [ServiceDependency] IMainContextManager mainContextManager,
            [ServiceDependency] Framework.Collections.ITypeCatalog typeCatalog)
        {
            // The injected services are stored without null checks; of the target methods, only
            // OnActionTargetCloseSheet tests them before use.
            this.mdiSheetManager = mdiSheetManager;
            this.shellManager = shellManager;
            this.mainContextManager = mainContextManager;
            this.typeCatalog = typeCatalog;
        }

        #endregion construction/destruction

        #region public methods

        /// <summary>
        /// This method is called when the <see cref="ApplicationWorkItemBase"/> is run.
        /// </summary>
        protected override void OnRunStarted()
        {
            // Looks up the profile of the running application instance; its CreateDesktopContext
            // flag decides whether the window actions depend on a valid main context.
            IApplicationProfileManager manager = Services.Get<IApplicationProfileManager>();
            IApplicationProfile applicationProfile = manager.GetApplicationProfile(ApplicationInstance.Profile);

            // With no profile found, needValidContext keeps its default false, and the status
            // methods then skip the main-context check altogether.
            if (applicationProfile != null)
            {
                this.needValidContext = applicationProfile.CreateDesktopContext;
            }
            
            // The tab-switching service is created here, before base.OnRunStarted is called, so
            // the GoToNextSheet handlers find it already set on their first call.
            AddNewMdiTabService();

            base.OnRunStarted();
        }

        /// <summary>
        /// Tritt ein, nachdem im GUI ein Wechsel der im CompositeUI verfügbaren Tabs stattgefunden hat.
        /// </summary>
        [EventSubscription("topic://Torderel.Framework.PresentationModel/StandardShellMdiTabChangesOccured", ThreadOption.Caller)]
        public void OnStandardShellMdiTabChangesOccured(object sender, EventArgs e)
        {
            // Reacts only to tab changes raised by the standard shell workspace; events sent by
            // any other object are ignored.
            if (sender == this.shellManager.StandardShellWorkspace)
            {
                // Asks the action manager to query the status methods of this work item again, so
                // states that rest on the sheet count, such as CloseAllSheets being active only
                // with two or more sheets, follow the new tabs.
                this.ActionManager.QueryStatus(this);
            }
        }

        private void AddNewMdiTabService()
        {
            // Asks the type catalog which concrete type is registered for ISwitchMdiTabService; a
            // null result leaves the service unset, so GoToNextSheet is shown but stays inactive.
            System.Type MdiTabServiceClass = typeCatalog.GetRegisteredType(typeof(Framework.MicroParts.SwitchMdiTab.ISwitchMdiTabService));
            if (MdiTabServiceClass != null)
            {
                // Creates an instance of the found type and registers it in the service collection
                // under the interface; the as-cast yields null if the created object does not
                // implement ISwitchMdiTabService.
                switchMdiTabService = Services.AddNew(MdiTabServiceClass, typeof(Framework.MicroParts.SwitchMdiTab.ISwitchMdiTabService)) as Framework.MicroParts.SwitchMdiTab.ISwitchMdiTabService;
            }
        }

        #region actions
        #region OnActionTargetCloseAllSheets
        /// <summary>
        /// Wird aufgerufen, wenn die Aktion "Window.CloseAllSheets" ausgeführt wird.
        /// </summary>
        [ActionTarget("Window.CloseAllSheets")]
        public void OnActionTargetCloseAllSheets()
        {
            // Any exception from closing the sheets is only written to the trace, so a failed
            // close leaves the remaining sheets open and the caller is not told.
            try
            {
                // Check provides that only sheets are available
                mdiSheetManager.CloseAllMdiChilds(this.shellManager.StandardShellWorkspaceAsMdiWorkspace);
            }
            catch (Exception ex)
            {
                // The error is traced under the default category and swallowed; nothing is shown
                // to the user here.
                Tracer.Error(TraceCategories.Default, ex);
            }
        }

        /// <summary>
        /// Aktualisiert den Status der Aktion "Window.CloseAllSheets".
        /// </summary>
        /// <param name="status">Statusobjekt.</param>
        [ActionStatus("Window.CloseAllSheets")]
        public void OnActionStatusCloseAllSheets(CommandStatusQueryResult status)
        {
            // Shared status pattern: hide the action without a required main context, otherwise
            // make it active or inactive depending on the workspace state.
            try
            {
                // The context check applies only when the application profile asked for a desktop
                // context; without that, the action stays visible even with no main context.
                if (this.needValidContext)
                {
                    // A null context and an empty context are treated alike; testing null first
                    // keeps IsEmpty from being called on a null reference.
                    if (this.mainContextManager.MainContext == null || this.mainContextManager.MainContext.IsEmpty())
                    {
                        status.SetInvisible();
                        return;
                    }
                }

                // Active only with at least two sheets: for example, 2 open sheets give active,
                // while 1 sheet or none gives inactive; a null workspace also gives inactive, and
                // the short-circuit keeps it from being passed to GetNumberOfMdiChilds.
                if (this.shellManager.StandardShellWorkspaceAsMdiWorkspace != null
                    && this.mdiSheetManager.GetNumberOfMdiChilds(this.shellManager.StandardShellWorkspaceAsMdiWorkspace) > 1)
                {
                    status.SetActive();
                }
                else
                {
                    status.SetInactive();
                }
            }
            catch (Exception ex)
            {
                Tracer.Error(TraceCategories.Default, ex);
                // On an exception the action is marked not executable, even if a visibility or
                // activity state was already set before the failure.
                status.Executable = false;
            }
        }
        #endregion OnActionTargetCloseAllSheets

        #region OnActionTargetCloseAllButThisSheets
        /// <summary>
        /// Wird aufgerufen, wenn die Aktion "Window.CloseAllButThisSheet" ausgeführt wird.
        /// </summary>
        [ActionTarget("Window.CloseAllButThisSheet")]
        public void OnActionTargetCloseAllButThisSheets()
        {
            // Closing fails silently apart from the trace entry, in the same way as
            // CloseAllSheets.
            try
            {
                // Check provides that only sheets are available
                mdiSheetManager.CloseAllButActiveMdiChilds(this.shellManager.StandardShellWorkspaceAsMdiWorkspace);
            }
            catch (Exception ex)
            {
                Tracer.Error(TraceCategories.Default, ex);
            }
        }

        /// <summary>
        /// Aktualisiert den Status der Aktion "Window.CloseAllButThisSheet".
        /// </summary>
        /// <param name="status">Statusobjekt.</param>
        [ActionStatus("Window.CloseAllButThisSheet")]
        public void OnActionStatusCloseAllButThisSheets(CommandStatusQueryResult status)
        {
            // Follows the same context and sheet-count rules as the CloseAllSheets status.
            try
            {
                if (this.needValidContext)
                {
                    if (this.mainContextManager.MainContext == null || this.mainContextManager.MainContext.IsEmpty())
                    {
                        status.SetInvisible();
                        return;
                    }
                }

                // With a single sheet, that sheet is the active one and nothing else can be
                // closed, so more than one sheet is needed for this action to be active.
                if (this.shellManager.StandardShellWorkspaceAsMdiWorkspace != null
                    && this.mdiSheetManager.GetNumberOfMdiChilds(this.shellManager.StandardShellWorkspaceAsMdiWorkspace) > 1)
                {
                    status.SetActive();
                }
                else
                {
                    status.SetInactive();
                }
            }
            catch (Exception ex)
            {
                Tracer.Error(TraceCategories.Default, ex);
                // The action is marked not executable when querying the workspace or main context
                // throws.
                status.Executable = false;
            }
        }
        #endregion OnActionTargetCloseAllButThisSheets

        #region OnActionTargetCloseSheet
        /// <summary>
        /// Wird aufgerufen, wenn die Aktion "Window.CloseSheet" ausgeführt wird.
        /// </summary>
        [ActionTarget("Window.CloseSheet")]
        public void OnActionTargetCloseSheet()
        {
            try
            {
                // Unlike the other targets, this one checks both managers and the workspace for
                // null and does nothing if any is missing.
                if ((this.mdiSheetManager != null) && (this.shellManager != null) && (this.shellManager.StandardShellWorkspaceAsMdiWorkspace != null))
                {
                    this.mdiSheetManager.CloseActiveMdiChild(this.shellManager.StandardShellWorkspaceAsMdiWorkspace);
                }
            }
            catch (Exception ex)
            {
                Framework.Diagnostics.Tracer.Error(TraceCategories.Default, ex);
            }
        }

        /// <summary>
        /// Aktualisiert den Status der Aktion "Window.CloseSheet".
        /// </summary>
        /// <param name="status">Statusobjekt.</param>
        [ActionStatus("Window.CloseSheet")]
        public void OnActionStatusCloseSheet(CommandStatusQueryResult status)
        {
            try
            {   
                if (this.needValidContext)
                {
                    if (this.mainContextManager.MainContext == null || this.mainContextManager.MainContext.IsEmpty())
                    {
                        // wenn die Aktion in der Aktionsliste angezeigt wird, ist der Button sofort 'aktiv'
                        // existiert kein MainContext, ist die Aktion nicht ausführbar
                        // die auszublendende Aktion danach wechselt von den sonst eingeblendeten Aktionen.
                        // Die Aktion scheint ausgebledet zu sein, in Wirklichkeit ist sie nicht vorhanden.
                        status.SetInvisible();
                        return;
                    }
                }

                // If a manager or the workspace is null, neither SetActive nor SetInactive is
                // called, so the status keeps whatever state it had when it was passed in.
                if ((this.mdiSheetManager != null) && (this.shellManager != null) && (this.shellManager.StandardShellWorkspaceAsMdiWorkspace != null))
                {
                    // One open sheet is enough here, since the active sheet itself is closed: 1
                    // sheet gives active, 0 gives inactive.
                    if (this.mdiSheetManager.GetNumberOfMdiChilds(this.shellManager.StandardShellWorkspaceAsMdiWorkspace) > 0)
                    {
                        status.SetActive();
                    }
                    else
                    {
                        status.SetInactive();
                    }
                }
            }
            catch (Exception ex)
            {
                Framework.Diagnostics.Tracer.Error(TraceCategories.Default, ex);
                // The action is marked not executable when the status check throws.
                status.Executable = false;
            }
        }
        #endregion OnActionTargetCloseSheet

        #region OnActionTargetNewVerticalSheetGroup
        /// <summary>
        /// Wird aufgerufen, wenn die Aktion "Window.NewVerticalSheetGroup" ausgeführt wird.
        /// </summary>
        [ActionTarget("Window.NewVerticalSheetGroup")]
        public void OnActionTargetNewVerticalSheetGroup()
        {
            try
            {
                // The workspace is passed without a null check; an exception from the sheet
                // manager is caught and traced.
                this.mdiSheetManager.NewVerticalSheetGroup(this.shellManager.StandardShellWorkspaceAsMdiWorkspace);
            }
            catch (Exception ex)
            {
                Tracer.Error(TraceCategories.Default, ex);
            }
        }

        /// <summary>
        /// Aktualisiert den Status der Aktion "Window.NewVerticalSheetGroup".
        /// </summary>
        /// <param name="status">Statusobjekt.</param>
        [ActionStatus("Window.NewVerticalSheetGroup")]
        public void OnActionStatusNewVerticalSheetGroup(CommandStatusQueryResult status)
        {
            try
            {
                if (this.needValidContext)
                {
                    if (this.mainContextManager.MainContext == null || this.mainContextManager.MainContext.IsEmpty())
                    {
                        status.SetInvisible();
                        return;
                    }
                }

                // Whether a new vertical group can be created is decided entirely by the sheet
                // manager; a null workspace makes the action inactive without asking it.
                if (this.shellManager.StandardShellWorkspaceAsMdiWorkspace != null
                    && this.mdiSheetManager.CanCreateNewVerticalSheetGroup(this.shellManager.StandardShellWorkspaceAsMdiWorkspace))
                {
                    status.SetActive();
                }
                else
                {
                    status.SetInactive();
                }
            }
            catch (Exception ex)
            {
                Tracer.Error(TraceCategories.Default, ex);
                status.Executable = false;
            }
        }
        #endregion OnActionTargetNewVerticalSheetGroup

        #region OnActionTargetNewHorizontalSheetGroup
        /// <summary>
        /// Wird aufgerufen, wenn die Aktion "Window.NewHorizontalSheetGroup" ausgeführt wird.
        /// </summary>
        [ActionTarget("Window.NewHorizontalSheetGroup")]
        public void OnActionTargetNewHorizontalSheetGroup()
        {
            try
            {
                // The workspace is passed without a null check; failures are traced and swallowed.
                this.mdiSheetManager.NewHorizontalSheetGroup(this.shellManager.StandardShellWorkspaceAsMdiWorkspace);
            }
            catch (Exception ex)
            {
                Tracer.Error(TraceCategories.Default, ex);
            }
        }

        /// <summary>
        /// Aktualisiert den Status der Aktion "Window.NewHorizontalSheetGroup".
        /// </summary>
        /// <param name="status">Statusobjekt.</param>
        [ActionStatus("Window.NewHorizontalSheetGroup")]
        public void OnActionStatusNewHorizontalSheetGroup(CommandStatusQueryResult status)
        {
            try
            {
                if (this.needValidContext)
                {
                    if (this.mainContextManager.MainContext == null || this.mainContextManager.MainContext.IsEmpty())
                    {
                        status.SetInvisible();
                        return;
                    }
                }

                // Same pattern as the vertical group: the sheet manager decides, and a null
                // workspace gives inactive.
                if (this.shellManager.StandardShellWorkspaceAsMdiWorkspace != null
                    && this.mdiSheetManager.CanCreateNewHorizontalSheetGroup(this.shellManager.StandardShellWorkspaceAsMdiWorkspace))
                {
                    status.SetActive();
                }
                else
                {
                    status.SetInactive();
                }
            }
            catch (Exception ex)
            {
                Tracer.Error(TraceCategories.Default, ex);
                status.Executable = false;
            }
        }
        #endregion OnActionTargetNewHorizontalSheetGroup

        #region OnActionTargetMoveToNextSheetGroup
        /// <summary>
        /// Wird aufgerufen, wenn die Aktion "Window.MoveToNextSheetGroup" ausgeführt wird.
        /// </summary>
        [ActionTarget("Window.MoveToNextSheetGroup")]
        public void OnActionTargetMoveToNextSheetGroup()
        {
            try
            {
                // Moves the active sheet to the next group through the sheet manager; exceptions
                // are traced only.
                this.mdiSheetManager.MoveToNextSheetGroup(this.shellManager.StandardShellWorkspaceAsMdiWorkspace);
            }
            catch (Exception ex)
            {
                Tracer.Error(TraceCategories.Default, ex);
            }
        }

        /// <summary>
        /// Aktualisiert den Status der Aktion "Window.MoveToNextSheetGroup".
        /// </summary>
        /// <param name="status">Statusobjekt.</param>
        [ActionStatus("Window.MoveToNextSheetGroup")]
        public void OnActionStatusMoveToNextSheetGroup(CommandStatusQueryResult status)
        {
            try
            {
                if (this.needValidContext)
                {
                    if (this.mainContextManager.MainContext == null || this.mainContextManager.MainContext.IsEmpty())
                    {
                        status.SetInvisible();
                        return;
                    }
                }

                // Active only when the sheet manager reports that a next group can be reached;
                // otherwise inactive.
                if (this.shellManager.StandardShellWorkspaceAsMdiWorkspace != null
                    && this.mdiSheetManager.CanMoveToNextSheetGroup(this.shellManager.StandardShellWorkspaceAsMdiWorkspace))
                {
                    status.SetActive();
                }
                else
                {
                    status.SetInactive();
                }
            }
            catch (Exception ex)
            {
                Tracer.Error(TraceCategories.Default, ex);
                status.Executable = false;
            }
        }
        #endregion OnActionTargetMoveToNextSheetGroup

        #region OnActionTargetMoveToPreviousSheetGroup
        /// <summary>
        /// Wird aufgerufen, wenn die Aktion "Window.MoveToPrevSheetGroup" ausgeführt wird.
        /// </summary>
        [ActionTarget("Window.MoveToPrevSheetGroup")]
        public void OnActionTargetMoveToPreviousSheetGroup()
        {
            try
            {
                // Moves the active sheet to the previous group; exceptions are traced only.
                this.mdiSheetManager.MoveToPreviousSheetGroup(this.shellManager.StandardShellWorkspaceAsMdiWorkspace);
            }
            catch (Exception ex)
            {
                Tracer.Error(TraceCategories.Default, ex);
            }
        }

        /// <summary>
        /// Aktualisiert den Status der Aktion "Window.MoveToPrevSheetGroup".
        /// </summary>
        /// <param name="status">Statusobjekt.</param>
        [ActionStatus("Window.MoveToPrevSheetGroup")]
        public void OnActionStatusMoveToPreviousSheetGroup(CommandStatusQueryResult status)
        {
            try
            {
                if (this.needValidContext)
                {
                    if (this.mainContextManager.MainContext == null || this.mainContextManager.MainContext.IsEmpty())
                    {
                        status.SetInvisible();
                        return;
                    }
                }

                // Active only when the sheet manager allows a move to the previous group; a null
                // workspace gives inactive.
                if (this.shellManager.StandardShellWorkspaceAsMdiWorkspace != null
                    && this.mdiSheetManager.CanMoveToPreviousSheetGroup(this.shellManager.StandardShellWorkspaceAsMdiWorkspace))
                {
                    status.SetActive();
                }
                else
                {
                    status.SetInactive();
                }
            }
            catch (Exception ex)
            {
                Tracer.Error(TraceCategories.Default, ex);
                status.Executable = false;
            }
        }
        #endregion OnActionTargetMoveToPreviousSheetGroup

        #region OnActionStatusMdiWindowList
        /// <summary>
        /// Aktualisiert den Status der Aktion "Window.MdiWindowList".
        /// </summary>
        /// <param name="status">Statusobjekt.</param>
        [ActionStatus("Window.MdiWindowList")]
        public void OnActionStatusMdiWindowList(CommandStatusQueryResult status)
        {
            try
            {
                if (this.needValidContext)
                {
                    if (this.mainContextManager.MainContext == null || this.mainContextManager.MainContext.IsEmpty())
                    {
                        status.SetInvisible();
                        return;
                    }
                }

                // Never show the menu if the workspace tabs are deactivated
                if (this.shellManager.StandardShellWorkspaceAsMdiWorkspace != null &&
                     this.mdiSheetManager.GetNumberOfMdiChilds(this.shellManager.StandardShellWorkspaceAsMdiWorkspace) > 0)
                {
                    status.SetActive();
                }
                else
                {
                    // Unlike most other actions, this one is hidden rather than shown inactive
                    // when there is no sheet or no workspace.
                    status.SetInvisible();
                }
            }
            catch (Exception ex)
            {
                Tracer.Error(TraceCategories.Default, ex);
                // On failure the list is marked not executable, with any visibility state set
                // before the exception kept.
                status.Executable = false;
            }
        }
        #endregion OnActionStatusMdiWindowList

        #region OnActionStatusWindows
        /// <summary>
        /// Aktualisiert den Status der Aktion "Window.Windows".
        /// </summary>
        /// <param name="status">Statusobjekt.</param>
        [ActionStatus("Window.Windows")]
        public void OnActionStatusWindows(CommandStatusQueryResult status)
        {
            try
            {
                if (this.needValidContext)
                {
                    if (this.mainContextManager.MainContext == null || this.mainContextManager.MainContext.IsEmpty())
                    {
                        status.SetInvisible();
                        return;
                    }
                }

                // Shown only with more than 9 sheets: 10 open sheets give active, while 9 or fewer
                // give invisible rather than inactive.
                if (this.shellManager.StandardShellWorkspaceAsMdiWorkspace != null &&
                    this.mdiSheetManager.GetNumberOfMdiChilds(this.shellManager.StandardShellWorkspaceAsMdiWorkspace) > 9)
                {
                    status.SetActive();
                }
                else
                {
                    status.SetInvisible();
                }
            }
            catch (Exception ex)
            {
                Tracer.Error(TraceCategories.Default, ex);
                // The action is marked not executable when counting the sheets throws.
                status.Executable = false;
            }
        }
        #endregion OnActionStatusWindows

        #region MDITabSwitching

        /// <summary>
        /// Wechselt auf den nächsten MDI-Tab
        /// </summary>
        [ActionTarget("Window.GoToNextSheet")]
        public void OnSelectNextMdiTab()
        {
            // This target has no try/catch, so an exception from the service reaches the caller;
            // it does nothing while the work item is cancelled, the service is missing or the
            // workspace is null.
            if ( (this.Status != WfHosting.WorkItemStatus.Cancelled) && (switchMdiTabService!=null) 
                    && (this.shellManager.StandardShellWorkspaceAsMdiWorkspace != null) )
            {
                this.switchMdiTabService.SelectNextTab(this.shellManager.StandardShellWorkspaceAsMdiWorkspace);
            }
        }

        /// <summary>
        /// Status of the Aktion "OnSelectNextMdiTab"
        /// </summary>
        /// <param name="status"></param>
        [ActionStatus("Window.GoToNextSheet")]
        public void OnActionStatusSelectNextMdiTab(CommandStatusQueryResult status)
        {
            try
            {
                if (this.needValidContext)
                {
                    if (this.mainContextManager.MainContext == null || this.mainContextManager.MainContext.IsEmpty())
                    {
                        status.SetInvisible();
                        return;
                    }
                }

                // Repeats the target's guards and then asks the service whether a next tab exists;
                // the order of the && checks ensures CanSelectNextTab is called only on a non-null
                // service with a non-null workspace.
                if ( (this.Status != WfHosting.WorkItemStatus.Cancelled) && (this.shellManager.StandardShellWorkspaceAsMdiWorkspace != null) 
                    && (switchMdiTabService!=null) && (this.switchMdiTabService.CanSelectNextTab(this.shellManager.StandardShellWorkspaceAsMdiWorkspace)))
                {
                    status.SetActive();
                }
                else
                {
                    status.SetInactive();
                }
            }
            catch (Exception ex)
            {
                Tracer.Error(TraceCategories.Default, ex);
                // The action is marked not executable when the service or context query throws.
                status.Executable = false;
            }
        }

        #endregion MDITabSwitching
        #endregion actions
        #endregion public methods
    }
}
