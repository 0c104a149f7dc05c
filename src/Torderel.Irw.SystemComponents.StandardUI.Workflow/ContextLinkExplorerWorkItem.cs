#region

using System;
using System.ComponentModel;
using System.Collections.Generic;

using Infragistics.Win.UltraWinDock;

using Torderel.Framework.ObjectBuilder;
using Torderel.Framework.WorkItemModel;
using Torderel.Framework.Diagnostics;
using Torderel.Framework.ActionModel;
using Torderel.Framework.EventModel;
using Torderel.Framework.PresentationModel;
using Torderel.Framework.PresentationModel.SmartParts;
using Torderel.Framework.ServiceModel;

using Torderel.Irw.Kernel;

using Torderel.Irw.SystemComponents.AppFrame.Interface;

using Torderel.Irw.SystemComponents.StandardUI.Interface;

#endregion

namespace Torderel.Irw.SystemComponents.StandardUI.Workflow
{
    #region TypeOptimizerAttribute

    [TypeOptimizer]
    [WorkItem("Torderel.Irw.SystemComponents.StandardUI.ContextLinkExplorerWorkItem")]
#pragma warning disable 612,618
    [Torderel.Framework.ActionModel.ActionContext("WorkItem")]
#pragma warning restore 612,618
    #endregion //TypeOptimizerAttribute
    public sealed class ContextLinkExplorerWorkItem
        : ToolWindowExplorerWorkItemBase,
          IContextLinkExplorerWorkItem

    {

        #region fields

        /// <summary>
        /// The page key of the empty page
        /// </summary>
        public const string EmptyPageKey = "0B2D4CF4-1D84-4453-89D5-9B3DD80FAB0E";

        /// <summary>
        /// The empty page
        /// </summary>
        IContextLinkPage emptyPage;

        /// <summary>
        /// The page table
        /// </summary>
        Dictionary<IContextLinkPage, ISmartPart> pageTable;

        /// <summary>
        /// The table of context link pages
        /// </summary>
        Dictionary<string, IContextLinkPage> pages;

        #endregion //fields

        #region events

        /// <summary>
        /// Triggered if a context link is about to be executed
        /// </summary>
        public event EventHandler<DataEventArgs<string>> BeforeLinkExecuted;

        #endregion //events

        #region construction and termination

        /// <summary>
        /// Initializes a new instance of the ContextLinkExplorerWorkItem class.
        /// </summary>
        public ContextLinkExplorerWorkItem()
        {
            DefaultPresentationKey = "View.ContextualLinksPanel";
            DefaultPresentationKeyResourceDataHandler = "Torderel.Framework.Resources.CommonResources";
            DefaultPresentationKeyIconResourceDataHandler = "Torderel.Irw.Basis.SystemComponents.StandardUI";

            // set default value
            ReactToVisibleAction = true;

            pages = new Dictionary<string, IContextLinkPage>();
            pageTable = new Dictionary<IContextLinkPage, ISmartPart>();
        }

        #region overrides

        /// <summary>
        /// Called when [run started].
        /// </summary>
        protected override void OnRunStarted()
        {
            // The base run-start logic goes first, so the tool window and its services are in
            // place before the first page is shown.
            base.OnRunStarted();

            // Shows the first registered page, which is normally the empty page added by
            // Initialize, and widens a collapsed flyout.
            RunContextLinkExplorer();
        }

        /// <summary>
        /// When overridden in a derived class, called after the work item 
        /// receives the termination request.
        /// </summary>
        /// <param name="args">Arguments for the cancellation if the work item terminating.</param>
        protected override void OnTerminating(CancelEventArgs args)
        {
            base.OnTerminating(args);
            if (args.Cancel) return;

            // Disposes every page and every smart part and nulls both tables, so no page or view
            // may be used after termination.
            ClearPages();

            // Dropping the empty page means ShowCurrentPage would find no fallback if it were
            // called after termination.
            this.emptyPage = null;

            this.ContextLinkManager = null;
        }

        #endregion //overrides

        #endregion //construction and termination


        #region methods

        /// <summary>
        /// Initializes this instance.
        /// </summary>
        [InjectionMethod]
        public void Initialize()
        {
            // Runs at injection time, once ContextLinkManager has been injected, so the empty page
            // gets a non-null manager.
            emptyPage = new ContextLinkPage(EmptyPageKey, ContextLinkManager);
            // Adding under the fixed EmptyPageKey makes any later AddPage with that key throw a
            // duplicate-key exception.
            pages.Add(EmptyPageKey, emptyPage);
        }

        /// <summary>
        /// Adds a new page with the given key.
        /// </summary>
        /// <param name="key">The key of the page.</param>
        /// <returns>The added page.</returns>
        public IContextLinkPage AddPage(string key)
        {
            // Each page shares the injected manager; a duplicate or null key makes Dictionary.Add
            // throw, and no page is stored.
            var page = new ContextLinkPage(key, ContextLinkManager);
            pages.Add(key, page);
            return page;
        }

        /// <summary>
        /// Gets the page with the given key.
        /// </summary>
        /// <param name="key">The key of the page.</param>
        /// <returns>The page.</returns>
        public IContextLinkPage GetPage(string key)
        {
            // Throws KeyNotFoundException for an unknown key; callers can check ContainsPage
            // first.
            return pages[key];
        }

        /// <summary>
        /// Determines whether a page with the given key exists.
        /// </summary>
        /// <param name="key">The key of the page.</param>
        /// <returns><c>true</c> if the page exists; otherwise, <c>false</c>.</returns>
        public bool ContainsPage(string key)
        {
            return pages.ContainsKey(key);
        }

        /// <summary>
        /// Shows the empty page.
        /// </summary>
        public void ShowEmptyPage()
        {
            ShowPage(emptyPage);
        }

        /// <summary>
        /// Shows the given page.
        /// </summary>
        /// <param name="page">The page to show.</param>
        public void ShowPage(IContextLinkPage page)
        {
            // The current page is kept in work item State, not in a field, so it is shared through
            // State under that key.
            CurrentPage = page;
            ShowCurrentPage();
        }

        /// <summary>
        /// Shows the current page, falling back to the empty page.
        /// </summary>
        void ShowCurrentPage()
        {
            // A null page falls back to the empty page, so ShowPage(null) shows the empty page.
            if (CurrentPage == null)
            {
                CurrentPage = emptyPage;
            }

            // Each page gets one smart part, created on first show and reused afterwards, so
            // switching pages keeps each view.
            if (!pageTable.ContainsKey(CurrentPage))
            {
                // A new GUID is appended to the page key so the smart part ID stays unique, even
                // if a key repeats after pages are re-added.
                pageTable.Add(CurrentPage,
                    SmartPartManager.AddNewSmartPart(
                        CurrentPage.Key + Guid.NewGuid(),
                        "Torderel.Irw.SystemComponents.StandardUI.InternalShares.ContextLinkExplorerSmartPart",
                        this));
            }

            // Throws if the page has no smart part, which cannot happen here because one is added
            // just above.
            ToolWindowWorkspace.Show(pageTable[CurrentPage]);
        }

        /// <summary>
        /// Removes all pages.
        /// </summary>
        void ClearPages()
        {
            // The null checks let ClearPages run a second time without failing once the tables
            // have been released.
            if (pages != null)
            {
                // Each page value is cast to IDisposable, so a page type that does not implement
                // it throws InvalidCastException here.
                foreach (IDisposable item in pages.Values)
                {
                    item.Dispose();
                }
                pages.Clear();
                pages = null;
            }

            // Smart parts are disposed after the pages they show.
            if (pageTable == null) return;
            foreach (IDisposable item in pageTable.Values)
            {
                item.Dispose();
            }
            pageTable.Clear();
            pageTable = null;
        }

        /// <summary>
        /// Runs the context link explorer.
        /// </summary>
        void RunContextLinkExplorer()
        {
            Tracer.Information(TraceCategories.Default, "ContextLinksExplorerWorkItem: RunContextLinksExplorer");

            // With ReactToVisibleAction turned off, this instance is unregistered as target and
            // status provider for both panel actions, so the menu entries no longer reach it.
            if (!ReactToVisibleAction)
            {
                ExtendedActionManager.RemoveActionTarget("WorkItem", "View.ContextualLinksPanel", this);
                ExtendedActionManager.RemoveActionStatus("WorkItem", "View.ContextualLinksPanel", this);
                ExtendedActionManager.RemoveActionTarget("WorkItem", "Torderel.Irw.View.ShowOrHideContextLinksPanel", this);
                ExtendedActionManager.RemoveActionStatus("WorkItem", "Torderel.Irw.View.ShowOrHideContextLinksPanel", this);
            }

            // Dictionary order is not guaranteed by contract, but only the first entry is shown;
            // with no pages, nothing is shown.
            foreach (var item in pages)
            {
                ShowPage(item.Value);
                break;
            }

            // A flyout narrower than 10 pixels would be almost invisible, so it is reset to 200.
            if (ToolWindow != null && ToolWindow.FlyoutWidth < 10)
            {
                ToolWindow.FlyoutWidth = 200;
            }
        }

        #endregion //methods


        #region Event handlers

        /// <summary>
        /// Evaluates the context link before the action is executed.
        /// </summary>
        [EventSubscription("topic://Torderel.Irw.SystemComponents.StandardUI.InternalShares.ContextLinkExplorer.BeforeActionExecuted",
            ThreadOption.UserInterface)]
        public void OnBeforeActionExecuted(object sender, DataEventArgs<string> e)
        {
            // Forwards the topic payload to local subscribers; if there are no subscribers,
            // nothing happens.
            BeforeLinkExecuted?.Invoke(this, e);
        }

        /// <summary>
        /// Called when [show context links].
        /// </summary>
        [ActionTarget("View.ContextualLinksPanel")]
        public void OnShowContextLinks()
        {
            // The same check sits inside the handler, because registration can happen before
            // RunContextLinkExplorer removes the targets.
            if (!ReactToVisibleAction) return;
            if (Status == WorkItemStatus.Terminated || ToolWindow == null) return;

            // Theater mode is left first, because otherwise the panel could stay hidden even after
            // it is shown.
            FireRequestUntoggleTheaterMode(ToolWindowHost);

            // A panel that is already visible is only activated, so this action never hides it.
            if (ToolWindow.Visible)
            {
                (((IWindow)ToolWindow).PlatformObject as DockableControlPane).Activate();
            }
            else
            {
                ToolWindow.Show();
            }

            // Requerying refreshes menu states, such as the checked state of the toggle action.
            ActionManager.QueryStatus(this);
        }

        /// <summary>
        /// Called when [show or hide context links].
        /// </summary>
        [ActionTarget("Torderel.Irw.View.ShowOrHideContextLinksPanel")]
        public void OnShowOrHideContextLinks()
        {
            if (!ReactToVisibleAction) return;
            if (Status == WorkItemStatus.Terminated || ToolWindow == null) return;

            FireRequestUntoggleTheaterMode(ToolWindowHost);

            // Toggles visibility: a hidden panel is shown, and a visible one is hidden.
            if (!ToolWindow.Visible) ToolWindow.Show();
            else ToolWindow.Visible = false;

            ActionManager.QueryStatus(this);
        }

        /// <summary>
        /// Called when [action status context links].
        /// </summary>
        /// <param name="status">The status.</param>
        [ActionStatus("View.ContextualLinksPanel")]
        public void OnActionStatusContextLinks(CommandStatusQueryResult status)
        {
            // The action manager may pass null; in that case there is nothing to set.
            if (status == null) return;
            if (IsUseCaseActive && IsParentSmartPartActive)
                ActionStatusDefault.SetActive(status);
            else
                ActionStatusDefault.SetInactive(status);

        }

        /// <summary>
        /// Called when [action status show or hide context links panel].
        /// </summary>
        /// <param name="status">The status.</param>
        [ActionStatus("Torderel.Irw.View.ShowOrHideContextLinksPanel")]
        public void OnActionStatusShowOrHideContextLinksPanel(CommandStatusQueryResult status)
        {
            if (status == null) return;
            if (IsUseCaseActive && IsParentSmartPartActive)
            {
                ActionStatusDefault.SetActive(status);
                // The check mark mirrors the panel's visibility, and it is only updated while the
                // action is active.
                status.IsChecked = IsToolWindowVisible;
            }
            else
                ActionStatusDefault.SetInactive(status);
        }
        #endregion

        #region properties

        /// <summary>
        /// Gets or sets the extended action manager.
        /// </summary>
        /// <value>The extended action manager.</value>
        [ServiceDependency]
        public IExtendedActionManager ExtendedActionManager { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether [react to visible action].
        /// </summary>
        /// <value>
        /// <c>true</c> if [react to visible action]; otherwise, <c>false</c>.
        /// </value>
        public bool ReactToVisibleAction { get; set; }

        /// <summary>
        /// Gets or sets the context link manager.
        /// </summary>
        /// <value>The context link manager.</value>
        [ServiceDependency]
        public IContextLinkManager ContextLinkManager { get; set; }

        /// <summary>
        /// Gets or sets the current page.
        /// </summary>
        /// <value>The current page.</value>
		public IContextLinkPage CurrentPage
		{
			// The "as" cast returns null when the key is missing or holds another type, which
			// ShowCurrentPage treats as the empty page.
			get { return State["Torderel.Irw.SystemComponents.StandardUI.InternalShares.ContextLinkPage"] as IContextLinkPage; }
			private set { State["Torderel.Irw.SystemComponents.StandardUI.InternalShares.ContextLinkPage"] = value; }
		}

        /// <summary>
        /// Gets an enumerator of all registered pages.
        /// </summary>
        /// <value>An <see cref="ICollection{IContextLinkPage}"/> that 
        /// represents all registered context link pages.</value>
        public IEnumerable<IContextLinkPage> ContextLinkPages => pages.Values;

        #endregion //properties

    }
}
