/*
 * Hosts a history list view in a tool window that docks at the bottom of the screen and starts
 * unpinned. At run start it removes its own action registrations when ReactToVisibleAction is
 * false, then shows the history view if one already exists. ShowValidHistorySmartPart and
 * ShowEmptySmartPart create their smart part on the first call and reuse it afterwards, until
 * OnTerminated drops both references. Two action targets show or toggle the tool window, and their
 * status handlers enable them only while the use case and the parent smart part are both active.
 */
namespace Torderel.Irw.SystemComponents.StandardUI.Workflow
{
    using Torderel.Framework.ActionModel;
    using Torderel.Framework.Diagnostics;
    using Torderel.Framework.ObjectBuilder;
    using Torderel.Framework.PresentationModel;
    using Torderel.Framework.PresentationModel.SmartParts;
    using Torderel.Framework.PresentationModel.ToolWindows;
    using Torderel.Framework.ServiceModel;
    using Torderel.Framework.WorkItemModel;
    using Torderel.Irw.Kernel;
    using Torderel.Irw.SystemComponents.AppFrame.Interface;
    using Torderel.Irw.SystemComponents.StandardUI.Interface;
    using Infragistics.Win.UltraWinDock;
    using System;

    /// <summary>
    /// Work Item for ExplorerBar
    /// </summary>
    [TypeOptimizer      ]
    [ActionContext("WorkItem")]
    [WorkItem("Torderel.Irw.SystemComponents.StandardUI.ValidHistoryExplorerWorkItem")]
    public sealed class ValidHistoryExplorerWorkItem : ToolWindowExplorerWorkItemBase, IValidHistoryExplorerWorkItem
    {
        /// <summary>The extended action manager</summary>
        private readonly IExtendedActionManager extendedActionManager;

        /// <summary>The empty smart part</summary>
        private ISmartPart emptySmartPart;

        /// <summary>Valid history explorer</summary>
        private IHistoryListView validHistorySmartPart;

        /// <summary>Indicates whether to react on VisibleAction</summary>
        private bool reactToVisibleAction = true;

        /// <summary>Initializes a new instance of the ValidHistoryExplorerWorkItem class.</summary>
        /// <param name="extendedActionManager">Extended ActionManager will be automatically injected</param>
        [InjectionConstructor]
        public ValidHistoryExplorerWorkItem([ServiceDependency] IExtendedActionManager extendedActionManager)
        {
            // View.HistoryPanel is also the action name that OnShowHistory and
            // OnActionStatusHistory are bound to.
            this.DefaultPresentationKey = "View.HistoryPanel";
            this.DefaultPresentationKeyResourceDataHandler = "Torderel.Framework.Resources.CommonResources";
            this.DefaultPresentationKeyIconResourceDataHandler = "Torderel.Irw.Basis.SystemComponents.StandardUI";

            // The window is very wide, so we want to show it in the bottom of the screen
            this.InitialToolWindowZoneLocation = ToolWindowZoneLocation.Bottom;
            // The manager is kept so RunValidHistoryExplorer can later remove this instance's
            // action targets and statuses.
            this.extendedActionManager = extendedActionManager;

            // This information window should never be pinned 
            this.IsToolWindowInitialPinned = false;
        }

        /// <summary>called when WorkItem runs first</summary>
        protected override void OnRunStarted()
        {
            // The base start-up runs first, then this work item's own start-up in
            // RunValidHistoryExplorer.
            base.OnRunStarted();
            this.RunValidHistoryExplorer();
        }

        /// <summary>WorkItem is terminated</summary>
        protected override void OnTerminated()
        {
            // After the references are cleared, a later call to either Show method adds a new
            // smart part instead of reusing the old one.
            this.emptySmartPart = null;
            this.validHistorySmartPart = null;
            base.OnTerminated();
        }

        /// <summary>
        /// Show the DetailsExplorer. Should only be called from this or childworkitems.
        /// </summary>
        /// <returns>the valid history explorer</returns>
        public IHistoryListView ShowValidHistorySmartPart()
        {
            // Reusing the stored view means repeated calls show the same instance rather than
            // adding another smart part.
            if (this.validHistorySmartPart != null)
            {
                this.ToolWindowWorkspace.Show(this.validHistorySmartPart);
            }
            else
            {
                // Each created view gets a fresh GUID string as its id.
                this.validHistorySmartPart = this.SmartPartManager.AddNewSmartPart<IHistoryListView>(Guid.NewGuid().ToString(), this);
                this.ToolWindowWorkspace.Show(this.validHistorySmartPart);
            }

            return this.validHistorySmartPart;
        }

        /// <summary>Shows the empty smart part</summary>
        public void ShowEmptySmartPart()
        {
            // Created on the first call only; later calls show the stored instance.
            if (this.emptySmartPart == null)
            {
                this.emptySmartPart = this.SmartPartManager.AddNewSmartPart(Guid.NewGuid().ToString(), "Torderel.Irw.SystemComponents.StandardUI.InternalShares.EmptySmartPart", this);
            }

            this.ToolWindowWorkspace.Show(this.emptySmartPart);
        }

        /// <summary>RunValidHistoryExplorer</summary>
        private void RunValidHistoryExplorer()
        {
            Tracer.Information(TraceCategories.Default, "ValidHistoryExplorerWorkItem: RunDetailsExplorer");
            // When the flag is false, the target and status registrations of both actions are
            // removed for this instance in the "WorkItem" context. The flag is read only here, at
            // run start.
            if (!this.ReactToVisibleAction)
            {
                this.extendedActionManager.RemoveActionTarget("WorkItem", "View.HistoryPanel", this);
                this.extendedActionManager.RemoveActionStatus("WorkItem", "View.HistoryPanel", this);
                this.extendedActionManager.RemoveActionTarget("WorkItem", "Torderel.Irw.View.ShowOrHideValidHistoryPanel", this);
                this.extendedActionManager.RemoveActionStatus("WorkItem", "Torderel.Irw.View.ShowOrHideValidHistoryPanel", this);
            }

            // Only a view that already exists is shown here; none is created.
            if (this.validHistorySmartPart != null)
            {
                this.ToolWindowWorkspace.Show(this.validHistorySmartPart);
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether to react on VisibleAction
        /// </summary>
        public bool ReactToVisibleAction
        {
            get
            {
                return this.reactToVisibleAction;
            }

            // The setter only stores the value. Registrations are removed only at run start, so a
            // change made afterwards affects only the early returns in the two action targets.
            set
            {
                this.reactToVisibleAction = value;
            }
        }

        /// <summary>on Show History</summary>
        [ActionTarget("View.HistoryPanel")]
        public void OnShowHistory()
        {
            if (!this.reactToVisibleAction)
            {
                return;
            }

            // Both checks stop a terminated work item, or one without a tool window, from reaching
            // the window.
            if (this.Status != WorkItemStatus.Terminated && this.ToolWindow != null)
            {
                this.FireRequestUntoggleTheaterMode(this.ToolWindowHost);
                // A visible window is activated through its dockable pane, and a hidden one is
                // shown. Unlike OnShowOrHideHistory, this handler never hides the window.
                if (this.ToolWindow.Visible)
                {
                    (((IWindow)this.ToolWindow).PlatformObject as DockableControlPane).Activate();
                }
                else
                {
                    this.ToolWindow.Show();
                }

                // Status is queried again so the action states match the window's new visibility.
                this.ActionManager.QueryStatus(this);
            }
        }

        /// <summary>on Show showOrHide History</summary>
        [ActionTarget("Torderel.Irw.View.ShowOrHideValidHistoryPanel")]
        public void OnShowOrHideHistory()
        {
            if (!this.ReactToVisibleAction)
            {
                return;
            }

            if (this.Status != WorkItemStatus.Terminated && this.ToolWindow != null)
            {
                this.FireRequestUntoggleTheaterMode(this.ToolWindowHost);
                // The window is toggled: a hidden window is shown and a visible one is hidden.
                if (!this.ToolWindow.Visible)
                {
                    this.ToolWindow.Show();
                }
                else
                {
                    this.ToolWindow.Visible = false;
                }

                this.ActionManager.QueryStatus(this);
            }
        }

        /// <summary>
        /// action Status History
        /// </summary>
        /// <param name="status">CommandStatusQueryResult</param>
        [ActionStatus("View.HistoryPanel")]
        public void OnActionStatusHistory(CommandStatusQueryResult status)
        {
            if (status == null)
            {
                return;
            }

            // The action is enabled only when both the use case and the parent smart part are
            // active.
            if (this.IsUseCaseActive && this.IsParentSmartPartActive)
                {
                    ActionStatusDefault.SetActive(status);
                }
                else
                {
                    ActionStatusDefault.SetInactive(status);
                }
        }

        /// <summary>
        /// action Status Show Or Hide History
        /// </summary>
        /// <param name="status">CommandStatusQueryResult</param>
        [ActionStatus("Torderel.Irw.View.ShowOrHideValidHistoryPanel")]
        public void OnActionStatusShowOrHideHistory(CommandStatusQueryResult status)
        {
            if (status == null)
            {
                return;
            }

            if (this.IsUseCaseActive && this.IsParentSmartPartActive)
            {
                ActionStatusDefault.SetActive(status);
                // The check mark follows the window's visibility. In the inactive branch IsChecked
                // is left unchanged.
                status.IsChecked = this.IsToolWindowVisible;
            }
            else
            {
                ActionStatusDefault.SetInactive(status);
            }
        }
    }
}
