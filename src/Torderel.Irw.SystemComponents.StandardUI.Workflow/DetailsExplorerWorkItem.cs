/*
 * Hosts a details panel inside a dockable tool window and hands most of its work to a child
 * details navigator work item. Once this work item has been added to its parent's WorkItems, it
 * looks up the navigator. When the run starts, it wires the navigator to the tool window's
 * workspace, forwards the navigator's DetailSelected events, and shows any initial smart part. The
 * page and detail methods check their arguments and then pass the call to the navigator, so the
 * navigator must be resolved before they are used. Two action targets show or toggle the window,
 * and two status handlers enable them only while the use case and the parent smart part are both
 * active.
 */
using System;
using Infragistics.Win.UltraWinDock;


using Torderel.Framework.PresentationModel.SmartParts;
using Torderel.Framework.PresentationModel.ToolWindows;
using Torderel.Framework.WorkItemModel;

using Torderel.Framework;
using Torderel.Framework.ActionModel;
using Torderel.Framework.Diagnostics;
using Torderel.Framework.EventModel;
using Torderel.Framework.ObjectBuilder;
using Torderel.Framework.PresentationModel;
using Torderel.Framework.ServiceModel;

using Torderel.Irw.SystemComponents.StandardUI.Interface;

using Torderel.Irw.SystemComponents.AppFrame.Interface;

using Torderel.Irw.Kernel;


namespace Torderel.Irw.SystemComponents.StandardUI.Workflow
{
    [WorkItem("Torderel.Irw.SystemComponents.StandardUI.DetailsExplorerWorkItem")]
    [ActionContext("WorkItem")]
    [TypeOptimizer()]
	public sealed class DetailsExplorerWorkItem : ToolWindowExplorerWorkItemBase, IDetailsExplorerWorkItem, IDetailsNavigator
    {
        /// <summary>
        /// Used at run start to unregister this instance's action targets and statuses when
        /// ReactToVisibleAction is false.
        /// </summary>
        private readonly IExtendedActionManager extendedActionManager;
        private readonly IExtendedPresentationManager extendedPresentationManager;
        /// <summary>
        /// Stays null until WorkItemsAdded resolves it. Most members dereference it without a
        /// check, so they depend on that lookup having succeeded.
        /// </summary>
        private IDetailsNavigatorWorkItem detailsNavigatorWorkItem;
        /// <summary>
        /// Created on the first empty-view request and reused for every later one.
        /// </summary>
        private ISmartPart emptySmartPart;
        /// <summary>
        /// Set by CreateToolWindow(parent, details) and shown once by RunDetailsExplorer when the
        /// run starts.
        /// </summary>
        private ISmartPart initialDetailsSmartPart;
        /// <summary>
        /// Defaults to true. When false, both action targets return at once and RunDetailsExplorer
        /// removes their registrations.
        /// </summary>
        private bool reactToVisibleAction = true;

        /// <summary>
        /// Raised with this work item as the sender, passing the navigator's event args through
        /// unchanged.
        /// </summary>
        public event EventHandler<DetailsNavigatorSelectedDetailEventArgs> DetailSelected;

        [InjectionConstructor()]
        public DetailsExplorerWorkItem([ServiceDependency] IExtendedActionManager extendedActionManager, [ServiceDependency] IExtendedPresentationManager extendedPresentationManager)
        {
            // These defaults name the presentation and icon resources for the tool window. The
            // initial zone is the right side of the top container, which SetDisplayTypeOfAllPages
            // turns into list display.
            DefaultPresentationKey = "View.DetailsPanel";
            DefaultPresentationKeyResourceDataHandler = "Torderel.Framework.Resources.CommonResources";
            DefaultPresentationKeyIconResourceDataHandler = "Torderel.Irw.Basis.SystemComponents.StandardUI";
            InitialToolWindowZoneLocation = ToolWindowZoneLocation.TopContainerRightSide;

            this.extendedActionManager = extendedActionManager;
            this.extendedPresentationManager = extendedPresentationManager;
		}

        protected override void OnRunStarted()
        {
            base.OnRunStarted();

            RunDetailsExplorer();
        }

        protected override void OnTerminated()
        {
            // References are dropped and all DetailSelected subscribers are cleared before the
            // base termination runs.
            initialDetailsSmartPart = null;
            emptySmartPart = null;

            detailsNavigatorWorkItem = null;
            DetailSelected = null; // Alle Subscriber entfernen

            base.OnTerminated();
        }

        public void CreateToolWindow(ISmartPart parentSmartPart, ISmartPart detailsSmartPart)
        {
            Torderel.Framework.Diagnostics.Guard.ArgumentNotNull(parentSmartPart, "parentSmartPart");
            Torderel.Framework.Diagnostics.Guard.ArgumentNotNull(detailsSmartPart, "detailsSmartPart");

            // The tool window is created first. The details part is stored before Run() so that
            // RunDetailsExplorer can find it and show it.
            CreateToolWindow(parentSmartPart);

            initialDetailsSmartPart = detailsSmartPart;
            Run();
        }

        public void Show(ISmartPart smartPart)
        {
            Torderel.Framework.Diagnostics.Guard.ArgumentNotNull(smartPart, "smartPart");

            // Shows the part directly in the tool window workspace, bypassing the navigator's
            // pages.
            ToolWindowWorkspace.Show(smartPart);
        }

        public void ShowEmptySmartPart()
        {
            // Each overload writes the text under the same State key and then shows the single
            // shared empty smart part. This one stores an empty string.
            State["Torderel.Irw.SystemComponents.StandardUI.InternalShares.EmptySmartPartText"] = string.Empty;
            ShowEmptyView();
        }

        public void ShowEmptySmartPart(string resourceKey, string resourceDataHandlerKey, UIWorkItem uiWorkItem)
        {
            Guard.ArgumentNotNullOrEmptyString(resourceKey, "resourceKey");
            Guard.ArgumentNotNullOrEmptyString(resourceDataHandlerKey, "resourceDataHandlerKey");
            Guard.ArgumentNotNull(uiWorkItem, "uiWorkItem");

            // Looks up the presentation through the injected manager and stores only its Text.
            IPresentation presentation = extendedPresentationManager.GetPresentation(resourceKey, resourceDataHandlerKey, uiWorkItem);
            State["Torderel.Irw.SystemComponents.StandardUI.InternalShares.EmptySmartPartText"] = presentation.Text;
            ShowEmptyView();
        }

        public void ShowEmptySmartPart(string displayText)
        {
            State["Torderel.Irw.SystemComponents.StandardUI.InternalShares.EmptySmartPartText"] = displayText;
            ShowEmptyView();
        }

        public void ShowEmptySmartPart(string resourceKey, UIWorkItem uiWorkItem)
        {
            // This overload always uses the "Torderel.Irw.Basis" data handler.
            ShowEmptySmartPart(resourceKey, "Torderel.Irw.Basis", uiWorkItem);
        }

        /// <summary>
        /// Precondition: detailsNavigatorWorkItem must already be resolved by WorkItemsAdded,
        /// because it is used here without a null check. The display type is applied first, then
        /// the navigator is pointed at the tool window workspace, subscribed to and run.
        /// </summary>
        private void RunDetailsExplorer()
        {
            Tracer.Information(TraceCategories.Default, "DetailsExplorerWorkItem: RunDetailsExplorer");

            SetDisplayTypeOfAllPages();

            detailsNavigatorWorkItem.DefaultWorkspaceKey = ToolWindowWorkspaceKey;
            detailsNavigatorWorkItem.DetailSelected += DetailsNavigatorWorkItemDetailSelected;
            detailsNavigatorWorkItem.Run();

            // This flag is read once, at run start. Changing ReactToVisibleAction afterwards does
            // not add or remove registrations, although both action targets still check it on
            // every call.
            if (ReactToVisibleAction == false)
            {
                extendedActionManager.RemoveActionTarget("WorkItem", "View.DetailsPanel", this);
                extendedActionManager.RemoveActionStatus("WorkItem", "View.DetailsPanel", this);

                extendedActionManager.RemoveActionTarget("WorkItem", "Torderel.Irw.View.ShowOrHideDetailsPanel", this);
                extendedActionManager.RemoveActionStatus("WorkItem", "Torderel.Irw.View.ShowOrHideDetailsPanel", this);
            }

            if (initialDetailsSmartPart != null)
            {
                Show(initialDetailsSmartPart);
            }
        }

        protected override void OnToolWindowDockedLocationChanged()
        {
            // The display type is reapplied on each dock move, so moving the window to the bottom
            // container switches all pages to tabs, and moving it elsewhere switches them to a
            // list.
            SetDisplayTypeOfAllPages();
            base.OnToolWindowDockedLocationChanged();
        }

        private void DetailsNavigatorWorkItemDetailSelected(object sender, DetailsNavigatorSelectedDetailEventArgs e)
        {
            // With no outside subscribers the navigator's event is ignored. Otherwise it is
            // re-raised with this work item as the sender.
            if (DetailSelected != null)
            {
                DetailSelected(this, e);
            }
        }

        private void ShowEmptyView()
        {
            if (emptySmartPart == null)
            {
                // A fresh GUID string serves as the smart part id, so the id is unique, and the
                // null check above makes sure the part is added only once.
                emptySmartPart = SmartPartManager.AddNewSmartPart(Guid.NewGuid().ToString(), "Torderel.Irw.SystemComponents.StandardUI.InternalShares.EmptySmartPart", this);
            }

            ToolWindowWorkspace.Show(emptySmartPart);
        }

        public string DefaultPageKey
        {
            get
            {
                // Read from the navigator on each access, so it throws if the navigator was never
                // resolved.
                return detailsNavigatorWorkItem.DefaultPageKey;
            }
        }

        public bool ReactToVisibleAction
        {
            get
            {
                return reactToVisibleAction;
            }
            set
            {
                reactToVisibleAction = value;
            }
        }

        public string SelectedDetailPresentationKey
        {
            get
            {
                return detailsNavigatorWorkItem.SelectedDetailPresentationKey;
            }
        }

        public void AddDetail(string detailPresentationKey, string resourceDataHandlerKey, ISmartPart detailSmartPart)
        {
            Guard.ArgumentNotNullOrEmptyString(detailPresentationKey, "detailPresentationKey");
            Guard.ArgumentNotNullOrEmptyString(resourceDataHandlerKey, "resourceDataHandlerKey");
            Guard.ArgumentNotNull(detailSmartPart, "detailSmartPart");

            // Same as AddDetailToPage, but the page key is taken from the navigator's
            // DefaultPageKey.
            detailsNavigatorWorkItem.AddDetailToPage(DefaultPageKey, detailPresentationKey, resourceDataHandlerKey, detailSmartPart);
        }

        public void AddDetailToPage(string pageKey, string detailPresentationKey, string resourceDataHandlerKey, ISmartPart detailSmartPart)
        {
            Guard.ArgumentNotNullOrEmptyString(pageKey, "pageKey");
            Guard.ArgumentNotNullOrEmptyString(detailPresentationKey, "detailPresentationKey");
            Guard.ArgumentNotNullOrEmptyString(resourceDataHandlerKey, "resourceDataHandlerKey");
            Guard.ArgumentNotNull(detailSmartPart, "detailSmartPart");

            detailsNavigatorWorkItem.AddDetailToPage(pageKey, detailPresentationKey, resourceDataHandlerKey, detailSmartPart);
        }

        public void SelectDetailOfPage(string pageKey, string detailPresentationKey)
        {
            Guard.ArgumentNotNullOrEmptyString(pageKey, "pageKey");
            Guard.ArgumentNotNullOrEmptyString(detailPresentationKey, "detailPresentationKey");

            detailsNavigatorWorkItem.SelectDetailOfPage(pageKey, detailPresentationKey);
        }

        public void SelectDetail(string detailPresentationKey)
        {
            Guard.ArgumentNotNullOrEmptyString(detailPresentationKey, "detailPresentationKey");

            // Selects within the navigator's default page, as AddDetail adds to it.
            detailsNavigatorWorkItem.SelectDetailOfPage(DefaultPageKey, detailPresentationKey);
        }

        public void ShowPage(string pageKey)
        {
            Guard.ArgumentNotNullOrEmptyString(pageKey, "pageKey");

            detailsNavigatorWorkItem.ShowPage(pageKey);
        }

        public void SetDisplayType(string pageKey, DisplayType displayType)
        {
            Guard.ArgumentNotNullOrEmptyString(pageKey, "pageKey");
            Guard.ArgumentNotNull(displayType, "displayType");

            detailsNavigatorWorkItem.SetDisplayType(pageKey, displayType);
        }

        public void SetDisplayType(DisplayType displayType)
        {
            Guard.ArgumentNotNull(displayType, "displayType");

            detailsNavigatorWorkItem.SetDisplayType(displayType);
        }

        public void SetDisplayTypeOfAllPages(DisplayType displayType)
        {
            Guard.ArgumentNotNull(displayType, "displayType");

            detailsNavigatorWorkItem.SetDisplayTypeOfAllPages(displayType);
        }

        public void ShowNoDataDetail()
        {
            detailsNavigatorWorkItem.ShowNoDataDetail();
        }

        public void HideNoDataDetail()
        {
            detailsNavigatorWorkItem.HideNoDataDetail();
        }

        public override void OnBuiltUp(string id)
        {
            // The navigator lookup waits until the parent reports this work item as added.
            Parent.WorkItems.Added += WorkItemsAdded;
            base.OnBuiltUp(id);
        }

        private void WorkItemsAdded(object sender, DataEventArgs<WorkItem> e)
        {
            // The Added event fires for every work item added to the parent. Only the one for this
            // instance is acted on, and the handler then unsubscribes so it runs at most once.
            if (e.Data.Equals(this))
            {
                Parent.WorkItems.Added -= WorkItemsAdded;
                // The lookup is made relative to this work item. The cast through "as" yields null
                // if the result is missing or of another type, and that case is only traced, not
                // thrown.
                detailsNavigatorWorkItem = Services.Get<IWorkItemManager>().GetWorkItem(this, "Torderel.Irw.SystemComponents.StandardUI.DetailsNavigatorWorkItem") as IDetailsNavigatorWorkItem;

                if (detailsNavigatorWorkItem == null)
                {
                    Tracer.Critical(TraceCategories.Default, "DetailsNavigatorWorkItem == null!!");
                }
            }
        }

        private void SetDisplayTypeOfAllPages()
        {
            // The null check lets dock location changes that occur before the navigator is
            // resolved pass without effect.
            if (detailsNavigatorWorkItem != null)
            {
                // Only for new ZoneLocations (VS2005 Dock): right side DisplayList, bottom side DisplayTabs
                if (ToolWindowZoneLocation == ToolWindowZoneLocation.BottomContainer)
                {
                    // The bottom container gets tabs, and every other zone, including the
                    // initial right-side zone, gets a list.
                    detailsNavigatorWorkItem.SetDisplayTypeOfAllPages(DisplayType.DisplayTabs);
                }
                else
                {
                    detailsNavigatorWorkItem.SetDisplayTypeOfAllPages(DisplayType.DisplayList);
                }
            }
        }

        [ActionTarget("View.DetailsPanel")]
        public void OnShowDetails()
        {
            // Returns without doing anything when visible-action handling is turned off, and
            // nothing happens while terminating or before a tool window exists.
            if (reactToVisibleAction == false)
            {
                return;
            }

            if ((Status != WorkItemStatus.Terminating) && (ToolWindow != null))
            {
                FireRequestUntoggleTheaterMode(ToolWindowHost); // if a theater mode is running, it must be temporary aborted

                // An already visible window is brought to the front by activating its underlying
                // Infragistics dock pane. A hidden one is shown instead.
                if (ToolWindow.Visible)
                {
                    (((IWindow)ToolWindow).PlatformObject as DockableControlPane).Activate();
                }
                else
                {
                    ToolWindow.Show();
                }

                // Requeries the action status for this work item so that UI state such as the
                // toggle's checked mark follows the new visibility.
                ActionManager.QueryStatus(this);
            }
        }

        [ActionTarget("Torderel.Irw.View.ShowOrHideDetailsPanel")]
        public void OnShowOrHideDetails()
        {
            if (ReactToVisibleAction == false)
            {
                return;
            }

            if ((Status != WorkItemStatus.Terminating) && (ToolWindow != null))
            {
                FireRequestUntoggleTheaterMode(ToolWindowHost); // if a theater mode is running, it must be temporary aborted

                // Toggles the window: it is shown if hidden and hidden by setting Visible to false
                // if shown, after which the status is requeried as in OnShowDetails.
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

        [ActionStatus("View.DetailsPanel")]
        public void OnActionStatusDetails(CommandStatusQueryResult status)
        {
            // A null status query is ignored. Otherwise the action is active only while both the
            // use case and the parent smart part are active.
            if (status == null)
            {
                return;
            }

            if (IsUseCaseActive && IsParentSmartPartActive)
            {
                ActionStatusDefault.SetActive(status);
            }
            else
            {
                ActionStatusDefault.SetInactive(status);
            }
        }

        [ActionStatus("Torderel.Irw.View.ShowOrHideDetailsPanel")]
        public void OnActionStatusShowOrHideDetailsPanel(CommandStatusQueryResult status)
        {
            if (status == null)
            {
                return;
            }

            if (IsUseCaseActive && IsParentSmartPartActive)
            {
                ActionStatusDefault.SetActive(status);
                // The checked state mirrors the tool window's current visibility, so the toggle
                // shows as checked while the panel is open. This reads ToolWindow without a null
                // check.
                status.IsChecked = ToolWindow.Visible;
            }
            else
            {
                ActionStatusDefault.SetInactive(status);
            }
        }
    }
}
