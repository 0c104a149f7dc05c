/*
 * Hosts a details smart part inside a tool window that docks on the left and answers two menu
 * actions that show or toggle that window. A caller passes the parent and details smart parts to
 * CreateToolWindow, which builds the window, keeps the details part and calls Run().
 * RunStammdatenDetailsExplorer then shows the kept part in the window's workspace. When
 * ReactToVisibleAction is false, this instance unregisters its action handlers at start, and both
 * action targets also return early. The status handlers enable both actions only while the use
 * case and the parent smart part are active, and they set the toggle's check mark from the
 * window's visibility.
 */
using System;
using Torderel.Framework.ActionModel;
using Torderel.Framework.Diagnostics;
using Torderel.Framework.ObjectBuilder;
using Torderel.Framework.PresentationModel.SmartParts;
using Torderel.Framework.PresentationModel.ToolWindows;
using Torderel.Framework.PresentationModel.Workspaces;
using Torderel.Framework.ServiceModel;
using Torderel.Framework.WorkItemModel;
using Torderel.Irw.Kernel;
using Torderel.Irw.SystemComponents.AppFrame.Interface;
using Torderel.Irw.SystemComponents.StandardUI.Interface;
using Torderel.Irw.SystemComponents.StandardUI.InternalShares;
using Infragistics.Win.UltraWinDock;

namespace Torderel.Irw.SystemComponents.StandardUI.Workflow
{
    /// <summary>
    /// Arbeitselement StammdatenDetailsExplorer.
    /// </summary>
	[TypeOptimizer]
	[ActionContext("WorkItem")]
    [WorkItem("Torderel.Irw.SystemComponents.StandardUI.StammdatenDetailsExplorerWorkItem")]
	public sealed class StammdatenDetailsExplorerWorkItem : ToolWindowExplorerWorkItemBase, IStammdatenDetailsExplorerWorkItem
    {
        #region private fields

		/// <summary>
		/// Provides information about IRW extended actions
		/// </summary>
		private readonly IExtendedActionManager extendedActionManager;

        /// <summary>
        /// Das leere SmartPart.
        /// </summary>
        private ISmartPart emptySmartPart;

        /// <summary>
        /// The initial details smart part
        /// </summary>
        private ISmartPart initialDetailsSmartPart;
        /// <summary>
        /// The react to visible action
        /// </summary>
        private bool reactToVisibleAction = true;
	    #endregion

        #region Constructors

		/// <summary>
		/// Initializes a new instance of the <see cref="StammdatenDetailsExplorerWorkItem"/> class.
		/// </summary>
		[InjectionConstructor]
		public StammdatenDetailsExplorerWorkItem([ServiceDependency] IExtendedActionManager extendedActionManager)
		{
			// This presentation key is the same string as the action ID that
			// OnShowStammdatenDetails and OnActionStatusStammdatenDetails are bound to.
			DefaultPresentationKey = "Torderel.Irw.Common.DetailsStammdaten";  
			DefaultPresentationKeyResourceDataHandler =  "Torderel.Framework.Resources.CommonResources";
            DefaultPresentationKeyIconResourceDataHandler = "Torderel.Irw.Basis.SystemComponents.StandardUI";

            // The tool window first appears in the left dock zone.
            InitialToolWindowZoneLocation = ToolWindowZoneLocation.Left;
            
			// The action manager is kept so that RunStammdatenDetailsExplorer can remove this
			// instance's action registrations.
			this.extendedActionManager = extendedActionManager;
        }
        #endregion

        #region Overrides

        #region OnRunStarted 

        /// <summary>
        /// Called when [run started].
        /// </summary>
        protected override void OnRunStarted()
        {
            base.OnRunStarted();

            // Runs after the base start logic, so the tool window workspace exists before the
            // details part is shown in it.
            RunStammdatenDetailsExplorer();    
        }
        #endregion

        #region OnTerminated
        /// <summary>
		/// Called when [terminated].
		/// </summary>
        protected override void OnTerminated()
        {
            // smartParts freigeben
            initialDetailsSmartPart = null;
            // Dropping the cached empty part means a later ShowEmptySmartPart call builds a new
            // one instead of reusing a terminated part.
            emptySmartPart = null;
            base.OnTerminated();
        }
        
        #endregion

        #endregion Overrides

        #region IStammdatenDetailsExplorerWorkItem implementation

        /// <summary>
        /// Erzeugt das inneren ToolWindow und übergibt es dem Explorer.
        /// </summary>
        /// <param name="parentSmartPart">Das enthaltende SmartPart.</param>
        /// <param name="detailsSmartPart">Das anzuzeigende Details-SmartPart</param>
        public void CreateToolWindow(ISmartPart parentSmartPart, ISmartPart detailsSmartPart)
        {
            Guard.ArgumentNotNull(parentSmartPart, "parentSmartPart");
            Guard.ArgumentNotNull(detailsSmartPart, "detailsSmartPart");

            // The window is created from the parent part before Run(), so the start routine can
            // show content in it.
            CreateToolWindow(parentSmartPart);
            // Stored before Run(). RunStammdatenDetailsExplorer shows this part only if the field
            // is already set when it executes.
            initialDetailsSmartPart = detailsSmartPart;

            Run();
        }

        /// <summary>
        /// Zeigt das angegebene SmartPart im Explorerbereich an.
        /// </summary>
        /// <param name="smartPart">Die anzuzeigende SmartPart.</param>
        public void Show(ISmartPart smartPart)
        {
            Guard.ArgumentNotNull(smartPart, "smartPart");

            ToolWindowWorkspace.Show(smartPart);
        }

        /// <summary>
        /// Zeigt ein leeres (grau) SmartPart im Explorerbereich an.
        /// </summary>
        public void ShowEmptySmartPart()
        {
            // The empty part is created lazily and then cached. If creation returns null, the next
            // call tries again.
            if (emptySmartPart == null)
            {
                // Each creation uses a fresh GUID string as the smart part key, so repeated
                // creations never reuse a key.
                emptySmartPart =
                    SmartPartManager.AddNewSmartPart(Guid.NewGuid().ToString(),
                                                            "Torderel.Irw.SystemComponents.StandardUI.InternalShares.EmptySmartPart",
                                                            this);
            }
            // Nothing is shown until both the workspace and the empty part exist, so a failed
            // creation is skipped without error.
            if (ToolWindowWorkspace != null && emptySmartPart != null)
            {
                ToolWindowWorkspace.Show(emptySmartPart);
            }
        }
        #endregion

        #region private methods
        /// <summary>
        /// Start des Arbeitselementes StammdatenExplorer
        /// </summary>
        private void RunStammdatenDetailsExplorer()
        {
            Tracer.Information(TraceCategories.Default, "StammdatenDetailsExplorerWorkItem: RunStammdatenDetailsExplorer");
           
            // This check runs only when the work item starts. Setting ReactToVisibleAction to
            // false later does not unregister the handlers, and only the early returns in the
            // action targets take effect.
            if (ReactToVisibleAction == false)
            {
                // Removes both the target and the status registration for each action ID, so
                // neither action is routed to this instance.
                extendedActionManager.RemoveActionTarget("WorkItem", "Torderel.Irw.Common.DetailsStammdaten", this);
                extendedActionManager.RemoveActionStatus("WorkItem", "Torderel.Irw.Common.DetailsStammdaten", this);

                extendedActionManager.RemoveActionTarget("WorkItem", "Torderel.Irw.View.ShowOrHideStammdatenDetailsPanel", this);
                extendedActionManager.RemoveActionStatus("WorkItem", "Torderel.Irw.View.ShowOrHideStammdatenDetailsPanel", this);
            }

            if (initialDetailsSmartPart != null)
                Show(initialDetailsSmartPart);
        }
        #endregion

        #region Properties

        /// <summary>
        /// Gets or sets a value indicating whether [react to visible action].
        /// </summary>
        /// <value>
        /// 	<c>true</c> if [react to visible action]; otherwise, <c>false</c>.
        /// </value>
        public bool ReactToVisibleAction
        {
            get { return reactToVisibleAction; }
            set { reactToVisibleAction = value; }
        }

        #endregion

        #region Action 

        /// <summary>
        /// Torderel.Irw.Common.DetailsStammdaten
        /// </summary>
        [ActionTarget("Torderel.Irw.Common.DetailsStammdaten")]
	    public void OnShowStammdatenDetails()
        {
            // When disabled, the action does nothing, even if it is still registered.
            if (reactToVisibleAction == false)
                return;

            // Guards against acting after termination or before CreateToolWindow has built the
            // window.
            if (Status != WorkItemStatus.Terminated && ToolWindow != null)
            {
                FireRequestUntoggleTheaterMode(ToolWindowHost);

				// An already visible pane is activated to bring it to the front. A hidden window
				// is shown instead.
				if (ToolWindow.Visible)
				{
					(ToolWindow.PlatformObject as DockableControlPane).Activate();
				}
				else
				{
					ToolWindow.Show();
				}


                // Requerying status lets the status handlers refresh the enabled state and the
                // check mark after the visibility change.
                ActionManager.QueryStatus(this);
            }
        }

        /// <summary>
        /// Torderel.Irw.View.ShowOrHideStammdatenDetailsPanel
        /// </summary>
        [ActionTarget("Torderel.Irw.View.ShowOrHideStammdatenDetailsPanel")]
	    public void OnShowOrHideStammdatenDetails()
        {
			if (!ReactToVisibleAction)
	        {
		        return;
	        }

	        if (Status != WorkItemStatus.Terminated && ToolWindow != null)
            {
                FireRequestUntoggleTheaterMode(ToolWindowHost);

				// Toggles visibility. A hidden window is shown, and a visible one is hidden by
				// setting Visible to false rather than by closing it.
				if (!ToolWindow.Visible)
				{
					ToolWindow.Show();
				}
				else
				{
					ToolWindow.Visible = false;
				}
				

                ActionManager.QueryStatus(this);
            }
		}
		#endregion action targets

		#region Action stats

		/// <summary>
		/// OnActionStatusStamdatenDetails
		/// </summary>
		/// <param name="status"></param>
		[ActionStatus("Torderel.Irw.Common.DetailsStammdaten")]
		public void OnActionStatusStammdatenDetails(CommandStatusQueryResult status)
		{
			// A null query result is ignored and leaves the action state unchanged.
			if (status == null)
			{
				return;
			}
			// The action is enabled only when both conditions hold. For example, an active use
			// case with an inactive parent part makes it inactive.
			if (IsUseCaseActive && IsParentSmartPartActive)
			{
				ActionStatusDefault.SetActive(status);
			}
			else
			{
				ActionStatusDefault.SetInactive(status);
			}
		}

		/// <summary>
		/// OnActionStatusShowOrHideStammdatenDetails
		/// </summary>
		/// <param name="status"></param>
		[ActionStatus("Torderel.Irw.View.ShowOrHideStammdatenDetailsPanel")]
		public void OnActionStatusShowOrHideStammdatenDetails(CommandStatusQueryResult status)
		{
			if (status == null)
			{
				return;
			}

			if (IsUseCaseActive && IsParentSmartPartActive)
			{
				ActionStatusDefault.SetActive(status);
				// The check mark mirrors the window's visibility and is false when no tool window
				// exists.
				status.IsChecked = (ToolWindow != null) && ToolWindow.Visible;
			}
			else
			{
				// While inactive, the check mark is left unchanged.
				ActionStatusDefault.SetInactive(status);
			}
		}
		#endregion
	}
}
