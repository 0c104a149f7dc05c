using Torderel.Framework;
using Torderel.Framework.ActionModel;
using Torderel.Framework.Collections;
using Torderel.Framework.Diagnostics;
using Torderel.Framework.Diagnostics.RealTimeTracing;
using Torderel.Framework.EventModel;
using Torderel.Framework.Messages;
using Torderel.Framework.MicroParts.ItemExplorer;
using Torderel.Framework.ObjectBuilder;
using Torderel.Framework.PresentationModel;
using Torderel.Framework.PresentationModel.CommandBars;
using Torderel.Framework.PresentationModel.ObjectExplorer;
using Torderel.Framework.PresentationModel.ToolWindows;
using Torderel.Framework.PresentationModel.Workspaces;
using Torderel.Framework.ServiceModel;
using Torderel.Framework.SettingsModel;
using Torderel.Framework.WorkItemModel;
using Torderel.Framework.Windows.Controls;
using Torderel.Framework.Windows.Forms;
using Infragistics.Win;
using Infragistics.Win.UltraWinDock;
using Infragistics.Win.UltraWinExplorerBar;
using Infragistics.Win.UltraWinToolbars;
using Torderel.Irw.Kernel;
using Torderel.Irw.Kernel.Misc;
using Torderel.Irw.SystemComponents.AppFrame.Interface;
using Torderel.Irw.SystemComponents.StandardUI.Interface;
using Torderel.Irw.Windows.Forms;
using Torderel.Irw.Windows.Forms.ViewBinding;
using Torderel.Irw.Windows.Help;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.Drawing;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using FW = Torderel.Framework;

namespace Torderel.Irw.SystemComponents.AppFrame.Workflow
{
    /// <summary>
    /// Das IrwAppFrame-ApplicationAreaExplorer-WorkItem
    /// ---
    /// Torderel.Irw.AppFrame.ApplicationAreaExplorerWorkItem
    /// </summary>
    [WorkItem("Torderel.Irw.AppFrame.ApplicationAreaExplorerWorkItem", GlobalSingleton = true)]
    [ActionContext("Application")]
    public sealed class ApplicationAreaExplorerWorkItem : ApplicationWorkItemBase, IApplicationAreaExplorerWorkItem
    {
        #region Const/ReadOnly

        /// <summary>
        /// Action keys for the customizing context menu entries. The ActionTarget and ActionStatus
        /// attributes further down use the same constants, so changing a value moves both the menu
        /// entry and its routing.
        /// </summary>
        private const string ActionCustomizeCategorySaveKanzlei = "Torderel.Irw.AppFrame.CustomizeCategorySaveKanzlei";
        private const string ActionCustomizeCategorySaveKanzleiAndActivate = "Torderel.Irw.AppFrame.CustomizeCategorySaveKanzleiAndActivate";
        private const string ActionCustomizeCategoryConfigDialog = "Torderel.Irw.AppFrame.CustomizeCategoryConfigDialog";
        private const string ActionResetCategoryIndividuell = "Torderel.Irw.AppFrame.ResetCategoryStandard";
        private const string ActionResetCategoryKanzlei = "Torderel.Irw.AppFrame.ResetCategoryKanzlei";

        /// <summary>
        /// Key given to the default workspace in OnRunStarted, and also the key of the tool window
        /// that CreateExplorerToolWindowHost adds to its group.
        /// </summary>
        private const string ApplicationAreaExplorerWorkspaceKey = "Torderel.Irw.AppFrame.InternalShares.ApplicationAreaExplorerWorkspace";
        /// <summary>
        /// Host, zone and group keys. CreateExplorerToolWindowHost looks each one up first and
        /// creates it only if missing, so a zone or group that already exists is reused.
        /// </summary>
        private const string StandardToolWindowHostKey = "Torderel.Irw.StandardToolWindowHost";
        private const string ToolWindowZoneKey = "Torderel.Irw.StandardToolWindowHost.ApplicationAreaExplorerToolWindowZoneKey";
        private const string ToolWindowZoneName = "Torderel.Irw.StandardToolWindowHost.ApplicationAreaExplorerToolWindowZoneName";
        private const string ToolWindowGroupKey = "Torderel.Irw.StandardToolWindowHost.ApplicationAreaExplorerToolWindowGroupKey";
        private const string ToolWindowGroupName = "Torderel.Irw.StandardToolWindowHost.ApplicationAreaExplorerToolWindowGroupName";
        /// <summary>
        /// Settings entry names. CustomizeCategorySettingsName holds the user and Kanzlei tree
        /// layouts, and with the ".CustomizeExpandSettings" suffix it holds expand state.
        /// CustomizeFunctionsSettingsName holds the standard item snapshots that CheckNewMenuItems
        /// compares against.
        /// </summary>
        private const string CustomizeCategorySettingsName = "Torderel.Irw.SystemComponents.AppFrame.CustomizeCategoryWorkItem";
        private const string CustomizeFunctionsSettingsName = "Torderel.Irw.SystemComponents.AppFrame.CustomizeFunctionsSettings";
        /// <summary>
        /// Work item name that OnActionTargetConfigDialog passes to the work item manager to get
        /// the customize dialog.
        /// </summary>
        private const string CustomizeCategoryWorkItemName = "Torderel.Irw.AppFrame.CustomizeCategoryWorkItem";

        /// <summary>
        /// The injected configuration manager, cast to its concrete type so CopyHc can call
        /// CheckActionKey. The constructor cast throws InvalidCastException if another
        /// implementation is injected.
        /// </summary>
        private readonly KonfigurationsManager konfigManager;
        /// <summary>
        /// Registry of every category added through AddCategory, keyed by category key. Lookups by
        /// page, key or dynamic key all scan this map. RemoveObjectExplorerHostPage is the only
        /// place that removes entries.
        /// </summary>
        private readonly IDictionary<string, ApplicationAreaCategory> categories = new Dictionary<string, ApplicationAreaCategory>();

        #endregion

        #region Variablen

        /// <summary>
        /// Stays empty unless the optional dependency supplies a non-empty key. When it is set, it
        /// replaces any key passed to Run(string) once the run starts.
        /// </summary>
        private string desktopApplicationAreaKey = string.Empty;
        /// <summary>
        /// Key to select when the run starts. It is set by Run(string), or by SelectApplicationArea
        /// when the explorer host does not exist yet.
        /// </summary>
        private string initialApplicationAreaKey = string.Empty;
        /// <summary>
        /// Category keys whose command bar host already has the context menu handler attached. This
        /// keeps page selection from adding the handler twice for one category.
        /// </summary>
        private readonly List<string> contextMenuShowingSubscriber = new List<string>();
        /// <summary>
        /// Expand state for all categories. SaveSettingsExpand creates it on first use and then
        /// reuses it, clearing and refilling each category's entry.
        /// </summary>
        private ExpandTreeSettings expandTreeSettings;
        /// <summary>
        /// Category that the tree actions and settings actions act on. It is set by RunItemExplorer
        /// and by page selection, and set to null when the current category is removed and no other
        /// page can be selected.
        /// </summary>
        private ApplicationAreaCategory actCategory;
        /// <summary>
        /// Settings objects from the last ReadSettings or ReadKanzleiSettings call. SaveSettings
        /// and DeleteSettings change these instances and write them back, so each save or delete
        /// path relies on an earlier read.
        /// </summary>
        private CustomizeSettings currentSettings;
        private CustomizeSettings currentSettingsKanzlei;
        /// <summary>
        /// Set in RunItemExplorer. The save and reset actions use it for their confirmation
        /// prompts.
        /// </summary>
        private IMessageManager messageManager;
        /// <summary>
        /// Settings manager, fetched from Services the first time a settings method needs it.
        /// </summary>
        private ISettingsManager sMgr;
        /// <summary>
        /// Dirty flag for the tree layout. SaveSettings writes only while it is true and always
        /// clears it at the end, so callers set it right before saving.
        /// </summary>
        private bool settingsChanged;

        private readonly IActionManager actionManager;
        private readonly IActionSourceHost actionSourceHost;
        private readonly IApplicationAreaManager applicationAreaManager;
        private readonly IApplicationProfileManager applicationProfileManager;
        private readonly IExtendedShellManager extendedShellManager;
        private readonly IKonfigurationsManager konfigurationsManager;
        private readonly IMainContextManager mainContextManager;
        private readonly IShellManager shellManager;
        private readonly IToolWindowManager toolWindowManager;
        private readonly IUseCaseLockingManager useCaseLockingManager;
        private readonly IWorkItemManager workItemManager;
        /// <summary>
        /// Selected tree item of the current category and its item info. They drive the Tree.*
        /// status methods and decide where a new folder goes, and page selection clears them.
        /// </summary>
        private HierarchicalCollectionItem currentSelectedHi;
        private IHierarchicalItemInfo currentSelectedItem;
        private IObjectExplorerHost explorerHost;
        /// <summary>
        /// Set only after CreateObjectExplorer has attached the host. Until then, page selection
        /// does not start item explorers.
        /// </summary>
        private bool explorerHostCreated;
        private IObjectExplorerManager explorerManager;
        private IToolWindow explorerToolWindow;
        private IToolWindowHost explorerToolWindowHost;
        /// <summary>
        /// Records whether the tool window host is attached to the shell form. It keeps
        /// AttachOrDetachHost from attaching or detaching twice, and gates the idle focus logic and
        /// several customize statuses.
        /// </summary>
        private bool isToolWindowHostAttached;
        /// <summary>
        /// Page that GetCurrentApplicationArea uses to find the current category. It is set on run
        /// start, on page selection and by SelectApplicationArea.
        /// </summary>
        private IObjectExplorerHostPage lastSelectedHostPage;
        /// <summary>
        /// Taken from the application profile's CreateDesktopContext. When true, the panel is shown
        /// only while the main context is non-empty.
        /// </summary>
        private bool needValidContext;
        private Form shellForm;
        /// <summary>
        /// Becomes true when the before-shell-init event arrives. Without a required context, the
        /// host is attached only after this point.
        /// </summary>
        private bool shellInitCompleted;
        /// <summary>
        /// Created in CreateExplorerToolWindowHost. The Window.* targets and statuses do nothing
        /// until it exists.
        /// </summary>
        private ToolWindowActionHelper toolWindowActionHelper;
        /// <summary>
        /// Same host instance that CreateExplorerToolWindowHost returns into
        /// explorerToolWindowHost. AttachOrDetachHost and OnTerminated use this field.
        /// </summary>
        private IToolWindowHost toolWindowHost;
        private IWorkspace workspace;

        #endregion

        #region Constructor

        /// <summary>
        /// Stores the injected services. extendedShellManager is the shell manager cast with "as",
        /// so it is null if that interface is not implemented, and OnRunStarted writes through it
        /// without a check.
        /// </summary>
        public ApplicationAreaExplorerWorkItem(
            [ServiceDependency] IKonfigurationsManager konfigurationsManager,
            [ServiceDependency] IToolWindowManager toolWindowManager,
            [ServiceDependency] IApplicationAreaManager applicationAreaManager,
            [ServiceDependency] IShellManager shellManager,
            [ServiceDependency] IApplicationProfileManager applicationProfileManager,
            [ServiceDependency] IMainContextManager mainContextManager,
            [ServiceDependency] IWorkItemManager workItemManager,
            [ServiceDependency] IActionManager actionManager,
            [ServiceDependency] IUseCaseLockingManager useCaseLockingManager,
            [ServiceDependency] IActionSourceHost actionSourceHost)
        {
            this.konfigurationsManager = konfigurationsManager;
            this.konfigManager = (KonfigurationsManager)konfigurationsManager;
            this.toolWindowManager = toolWindowManager;
            this.applicationAreaManager = applicationAreaManager;
            this.extendedShellManager = shellManager as IExtendedShellManager;
            this.applicationProfileManager = applicationProfileManager;
            this.mainContextManager = mainContextManager;
            this.shellManager = shellManager;
            this.workItemManager = workItemManager;
            this.actionManager = actionManager;
            this.useCaseLockingManager = useCaseLockingManager;
            this.actionSourceHost = actionSourceHost;
        }

        #endregion

        #region Dependency Injection

        /// <summary>
        /// Optional injected key, searched in any scope. If it is absent, injection is skipped and
        /// the field stays empty.
        /// </summary>
        [Dependency(Name = "Torderel.Irw.Kernel.DesktopApplicationAreaKey", SearchMode = SearchMode.Any, NotPresentBehavior = FW.ConfigurationModel.NotPresentBehavior.Ignore)]
        public string DesktopApplicationAreaKey
        {
            get { return this.desktopApplicationAreaKey; }

            set
            {
                // Null and empty values are ignored, so an empty injection cannot overwrite a key
                // that is already set.
                if (!string.IsNullOrEmpty(value))
                {
                    this.desktopApplicationAreaKey = value;
                }
            }
        }

        /// <summary>
        /// Write-only injection point. CreateObjectExplorer and OnTerminated use the stored
        /// manager.
        /// </summary>
        [ServiceDependency(Type = typeof(IObjectExplorerManager))]
        public IObjectExplorerManager ExplorerManager
        {
            set { this.explorerManager = value; }
        }
        #endregion

        #region WorkItem - Overrides

        /// <summary>
        /// Order matters here: the tool window host and workspace must exist before the explorer
        /// host is placed into the workspace, and the first page must be known before
        /// ApplicationAreaSelected and RunItemExplorer run for the current category.
        /// </summary>
        protected override void OnRunStarted()
        {
            // The profile decides whether the panel depends on a valid main context. If no profile
            // is found, needValidContext keeps its default of false.
            IApplicationProfile applicationProfile = this.applicationProfileManager.GetApplicationProfile(ApplicationInstance.Profile);

            if (applicationProfile != null)
            {
                this.needValidContext = applicationProfile.CreateDesktopContext;
            }

            // A non-empty desktop key overrides the key given to Run(string). For example,
            // Run("A") with desktop key "D" starts on "D".
            if (!string.IsNullOrEmpty(this.desktopApplicationAreaKey))
            {
                this.initialApplicationAreaKey = this.desktopApplicationAreaKey;
            }

            // The tool window host is built only once. The default workspace is then looked up by
            // the same key that CreateExplorerToolWindowHost gave the tool window.
            if (this.explorerToolWindowHost == null)
            {
                this.explorerToolWindowHost = this.CreateExplorerToolWindowHost();
                this.DefaultWorkspaceKey = ApplicationAreaExplorerWorkspaceKey;
                this.workspace = this.Workspaces.Get(this.DefaultWorkspaceKey);
            }

            // Gives the shell the panel's tool window host before the explorer host is created.
            this.extendedShellManager.ShellToolWindowHost = this.explorerToolWindowHost;
            if (this.explorerHost == null)
            {
                this.CreateObjectExplorer();
            }

            if(this.explorerHost != null)
            { 
                // The explorer is attached to a fill-docked UserControl that is added to the
                // workspace's controls. This cast requires the default workspace to be a
                // DeckWorkspace.
                var explorerUserControl = new System.Windows.Forms.UserControl { Dock = DockStyle.Fill };
                this.explorerHost.Attach(explorerUserControl);
                ((DeckWorkspace)this.workspace).Controls.Add(explorerUserControl);

                // The first page counts as selected when no page has been selected yet, so
                // GetCurrentApplicationArea has a category to return.
                if (this.explorerHost.Pages.Count > 0)
                {
                    this.lastSelectedHostPage = this.explorerHost.Pages[0];
                }
            }

            // Announces the initial key if there is one, otherwise the first page's key. With no
            // subscribers, nothing is raised.
            if (!string.IsNullOrEmpty(this.initialApplicationAreaKey))
            {
                if (this.ApplicationAreaSelected != null)
                {
                    this.ApplicationAreaSelected(this, new DataEventArgs<string>(this.initialApplicationAreaKey));
                }
            }
            else if (this.lastSelectedHostPage != null)
            {
                if (this.ApplicationAreaSelected != null)
                {
                    this.ApplicationAreaSelected(this, new DataEventArgs<string>(this.lastSelectedHostPage.Key));
                }
            }

            // Builds the tree for the current category now. GetCurrentApplicationArea returns null
            // when there are no pages, and RunItemExplorer then does nothing.
            this.RunItemExplorer(this.GetCurrentApplicationArea());
            base.OnRunStarted();
        }

        /// <summary>
        /// The status check makes the cleanup run once, even if termination is entered again.
        /// </summary>
        protected override void OnTerminated()
        {
            if (this.Status != WorkItemStatus.Terminated)
            {
                this.RemoveActions(ActionCustomizeCategoryConfigDialog);
                this.RemoveActions(ActionCustomizeCategorySaveKanzlei);
                this.RemoveActions(ActionResetCategoryKanzlei);
                this.RemoveActions(ActionResetCategoryIndividuell);

                if (this.toolWindowHost != null)
                {
                    // Removes the pane button handler that AttachOrDetachHost added to the dock
                    // manager.
                    var dockManager = this.toolWindowHost.PlatformObject as UltraDockManager;
                    if (dockManager != null)
                    {
                        dockManager.AfterPaneButtonClick -= this.OnUltraDockManagerAfterPaneButtonClick;
                    }
                }

                // Removes both hosts that this work item created and owns.
                this.explorerManager.RemoveHost(this.explorerHost, this);
                this.toolWindowManager.RemoveHost(this.explorerToolWindowHost, this);
            }

            base.OnTerminated();
        }

        #endregion

        #region Public Interface - IApplicationAreaExplorerWorkItem

        /// <summary>
        /// Stores the requested key so OnRunStarted can announce and select it, unless a desktop
        /// key overrides it.
        /// </summary>
        public void Run(string applicationAreaKey)
        {
            this.initialApplicationAreaKey = applicationAreaKey;
            this.Run();
        }

        #endregion

        #region Events

        /// <summary>
        /// Published on the kernel topic whenever a page becomes current, with the page or
        /// application area key as data.
        /// </summary>
        [EventPublication("topic://Torderel.Irw.Kernel.ApplicationAreaSelected")]
        public event EventHandler<DataEventArgs<string>> ApplicationAreaSelected;

        #endregion

        #region Event Subscriptions

        /// <summary>
        /// Runs the first attach once: the flag makes later deliveries of the event do nothing.
        /// </summary>
        [EventSubscription("topic://Torderel.Irw.Kernel.BeforeShellInitCompleted", ThreadOption.Caller)]
        public void OnBeforeShellInitCompleted(object sender, EventArgs e)
        {
            if (this.Status != WorkItemStatus.Terminated && this.mainContextManager != null && !this.shellInitCompleted)
            {
                this.shellInitCompleted = true;
                this.AttachOrDetachHost(this.mainContextManager.MainContext);
            }
        }

        /// <summary>
        /// Focus is only scheduled here. The actual selection and focus happen on the next
        /// application idle.
        /// </summary>
        [EventSubscription("topic://Torderel.Irw.Kernel.AfterShellInitCompleted", ThreadOption.Caller)]
        public void AfterShellInitCompleted(object sender, EventArgs e)
        {
            this.SetFocusToLastSelectedHostPage();
        }

        /// <summary>
        /// Returns NonModal when OpenModes starts with "n" or "N", otherwise Modal. For example
        /// "nonmodal" gives NonModal, while null, "" and "e" give Modal.
        /// </summary>
        private static WorkItemOpenMode GetOpenMode(IHierarchicalItemInfo itemInfo)
        {
            WorkItemOpenMode openMode = WorkItemOpenMode.Modal;
            if (itemInfo != null && !string.IsNullOrEmpty(itemInfo.OpenModes) && itemInfo.OpenModes.StartsWith("n", StringComparison.OrdinalIgnoreCase))
            {
                openMode = WorkItemOpenMode.NonModal;
            }

            return openMode;
        }

        /// <summary>
        /// Handles page changes only for this work item's own explorer host. It saves pending edits
        /// of the old category, resets the selection, builds the tree on first visit, announces the
        /// key and refreshes action routes.
        /// </summary>
        [EventSubscription("topic://PresentationModel/ObjectExplorer/PageSelected", ThreadOption.Caller)]
        public void OnObjectExplorerPageSelected(object sender, DataEventArgs<IObjectExplorerHostPage> e)
        {
            Guard.ArgumentNotNull(e, "e");
            Tracer.Information(TraceCategories.Default, "ObjectExplorerPageSelected {0}", e.Data.Text);
            // Other explorer hosts raise the same topic and are ignored.
            if (sender != null && sender.Equals(this.explorerHost) && e.Data != null)
            {
                this.lastSelectedHostPage = e.Data;

                // IST-6421 falls Änderungen vorhanden, dann muss sie zuerst gespeichert werden bevor 
                // zu einer anderen Kategorie gewechselt wird!!
                if (this.settingsChanged)
                {
                    // actCategory still points to the category being left, so pending edits are
                    // saved into that category's entry before it changes below.
                    this.SaveSettings(this.actCategory.ItemExplorerWorkItem.DataItem.DataProvider.ExplorerItems, this.actCategory, CDUserSettings.UserResettable);
                    this.settingsChanged = false;
                }

                // These are per workpage current items. Need to reset first.
                this.currentSelectedHi = null;
                this.currentSelectedItem = null;

                // Looked up through lastSelectedHostPage, which was just set to the new page.
                ApplicationAreaCategory applicationAreaCategory = this.GetCurrentApplicationArea();
                if (applicationAreaCategory != null)
                {
                    this.actCategory = applicationAreaCategory;
                    // The tree is built on the first visit to a page, and only once the explorer
                    // host has been created and attached.
                    if (applicationAreaCategory.ItemExplorerWorkItem == null && this.explorerHostCreated)
                    {
                        SetCategoryContainerControlVisible(applicationAreaCategory);
                        this.RunItemExplorer(applicationAreaCategory);
                    }
                    else if (applicationAreaCategory.ItemExplorerWorkItem != null && !this.contextMenuShowingSubscriber.Contains(applicationAreaCategory.Key))
                    {
                        // Attaches the lazy context menu builder once per category key. The
                        // handler removes itself after it has built the menu.
                        applicationAreaCategory.ItemExplorerWorkItem.ItemExplorerSmartPart.ExplorerCommandBarHost.BeforeContextMenuShowing += this.OnItemExplorerCommandBarHostBeforeContextMenuShowing;
                        this.contextMenuShowingSubscriber.Add(applicationAreaCategory.Key);
                    }

                    // Gives the tree's inner control the active control role when none is set.
                    if (applicationAreaCategory.Tree.ActiveControl == null)
                    {
                        applicationAreaCategory.Tree.ActiveControl = applicationAreaCategory.Tree.InnerControl;
                    }

                    // The key from the event's page is announced, which is the same page as the
                    // category just found.
                    if (this.ApplicationAreaSelected != null)
                    {
                        string key = e.Data.Key;
                        this.ApplicationAreaSelected(this, new DataEventArgs<string>(key));
                    }

                    // Restores a current item: the first selected node if there is one, otherwise
                    // the first root item, otherwise nothing. Then the action routes are rebuilt
                    // for the new tree.
                    if (applicationAreaCategory.ItemExplorerWorkItem != null)
                    {
                        if (applicationAreaCategory.ItemExplorerWorkItem.SelectedItems.Count > 0)
                        {
                            this.currentSelectedHi = applicationAreaCategory.ItemExplorerWorkItem.SelectedItems[0];
                            this.currentSelectedItem = (HierarchicalItemInfo)this.currentSelectedHi.Data;
                        }
                        else if (applicationAreaCategory.ItemExplorerWorkItem.DataItem.DataProvider.ExplorerItems.Count > 0)
                        {
                            this.currentSelectedHi = applicationAreaCategory.ItemExplorerWorkItem.DataItem.DataProvider.ExplorerItems[0];
                            this.currentSelectedItem = (HierarchicalItemInfo)this.currentSelectedHi.Data;
                        }

                        // Update Tree-Actions
                        this.UpdateActions();
                        this.ActionManager.QueryStatus(applicationAreaCategory.ItemExplorerWorkItem);
                    }
                }

                // Status is queried again even when no category matched the page.
                this.ActionManager.QueryStatus(this);
            }
        }

        /// <summary>
        /// Shows the parent of the category's deck workspace when both the workspace and its parent
        /// are hidden. Workspaces that are not a DeckWorkspace, or that have no parent, are left
        /// alone.
        /// </summary>
        private static void SetCategoryContainerControlVisible(ApplicationAreaCategory category)
        {
            DeckWorkspace deckWorkspace = category.Workspace as DeckWorkspace;
            if (deckWorkspace != null && !deckWorkspace.Visible && deckWorkspace.Parent != null && !deckWorkspace.Parent.Visible)
            {
                deckWorkspace.Parent.Visible = true;
            }
        }

        /// <summary>
        /// Acts only on requests sent by an IApplicationAreaManager. Requests from any other sender
        /// are ignored.
        /// </summary>
        [EventSubscription("topic://Torderel.Irw.Kernel.ApplicationAreaSelect", ThreadOption.Caller)]
        public void OnSelectApplicationArea(object sender, DataEventArgs<string> e)
        {
            Guard.ArgumentNotNull(e, "e");
            Tracer.Information(TraceCategories.Default, "OnSelectApplicationArea {0}", e.Data);
            if (sender != null && sender is IApplicationAreaManager)
            {
                this.SelectApplicationArea(e.Data);
            }
        }

        /// <summary>
        /// A locked key is ignored. With a host, a matching page is selected, which raises the
        /// page-selected handling; a key that matches no page changes nothing. Without a host, the
        /// key is remembered for OnRunStarted.
        /// </summary>
        internal void SelectApplicationArea(string key)
        {
            // IST-6375 wenn Rolle/UseCase gesperrt, dann ApplicationArea nicht verfügbar machen!!
            if (!string.IsNullOrEmpty(key) && this.useCaseLockingManager.VerifyLock(key, this.mainContextManager.MainContext))
            {
                return;
            }

            if (this.explorerHost != null)
            {
                IObjectExplorerHostPage hostPage = this.FindObjectExplorerHostPage(key);
                if (hostPage != null)
                {
                    hostPage.Selected = true;
                    this.lastSelectedHostPage = hostPage;
                }
            }
            else
            {
                this.initialApplicationAreaKey = key;
            }
        }

        /// <summary>
        /// Re-evaluates attachment only while running and not terminated, and only for a non-null
        /// new context.
        /// </summary>
        [EventSubscription("topic://Torderel.Irw.Kernel.MainContextChanged", ThreadOption.Caller)]
        public void OnMainContextChanged(object sender, DataEventArgs<MainContextChangedEventArgs> e)
        {
            Guard.ArgumentNotNull(e, "e");

            if (this.Status != WorkItemStatus.Terminated && this.IsRunStarted && e.Data != null && e.Data.NewContext != null)
            {
                this.AttachOrDetachHost(e.Data.NewContext);
            }
        }

        /// <summary>
        /// Requeries this work item's action status only for tab changes in the standard shell
        /// workspace.
        /// </summary>
        [EventSubscription("topic://Torderel.Framework.PresentationModel/StandardShellMdiTabChangesOccured", ThreadOption.Caller)]
        public void OnStandardShellMdiTabChangesOccured(object sender, EventArgs e)
        {
            Guard.ArgumentNotNull(e, "e");
            if (this.Status != WorkItemStatus.Terminated && this.IsRunStarted && sender == this.shellManager.StandardShellWorkspace)
            {
                this.ActionManager.QueryStatus(this);
            }
        }

        #endregion

        #region Methods - IApplicationAreaExplorerWorkItem

        /// <summary>
        /// Returns the tree of the category registered under the page's key, or null when the page
        /// has no category.
        /// </summary>
        internal ExtendedTree GetExtendedTreeFromObjectExplorerHostPage(IObjectExplorerHostPage hostPage)
        {
            if (this.categories.ContainsKey(hostPage.Key))
            {
                return this.categories[hostPage.Key].Tree;
            }

            return null;
        }

        /// <summary>
        /// False when the explorer host does not exist yet. Otherwise it checks the page keys only,
        /// not the page texts.
        /// </summary>
        internal bool CategoryExists(string key)
        {
            return this.explorerHost != null && this.explorerHost.Pages.Any(hostPage => hostPage.Key == key);
        }

        /// <summary>
        /// Adds a page, either at the end or after the page given by predecessorKey, and registers
        /// a category for it. Adding the same key twice throws, because Dictionary.Add rejects
        /// duplicate keys.
        /// </summary>
        internal ApplicationAreaCategory AddCategory(
            string key, 
            string predecessorKey, 
            string dynamicKey, 
            CustomizeMode customizeMode, 
            string name, 
            Image pageImage,
            HierarchicalCollection hierarchicalCollection)
        {
            // A null key falls back to the name. Both the page key and the registry key use this
            // value.
            string keyOrName = key ?? name;

            IObjectExplorerHostPage page;
            if (string.IsNullOrEmpty(predecessorKey))
            {
                page = this.explorerHost.AddNewPage(keyOrName, name, ObjectExplorerHostPageStyle.Medium);
            }
            else
            {
                const string ClassMethodName = "AddNewPageAfter";
                // Inserting after a predecessor uses reflection to call a method named
                // AddNewPageAfter on the concrete host type, because the interface used here does
                // not expose it.
                page = (IObjectExplorerHostPage)this.explorerHost.GetType().InvokeMember(ClassMethodName, BindingFlags.InvokeMethod, System.Type.DefaultBinder, this.explorerHost, new object[] { keyOrName, name, ObjectExplorerHostPageStyle.Medium, predecessorKey }, CultureInfo.InvariantCulture);
            }

            page.LargeImage = pageImage;
            page.SmallImage = pageImage;

            // The workspace is the root work item's item with the same key; "as" yields null if
            // that item is not an IWorkspace. The item explorer work item slot starts as null, and
            // RunItemExplorer fills it later.
            var category = new ApplicationAreaCategory(key ?? name, dynamicKey, customizeMode, null, page, this.RootWorkItem.Items.Get(keyOrName) as IWorkspace, hierarchicalCollection);
            this.categories.Add(category.Key, category);
            return category;
        }

        /// <summary>
        /// False before the run starts, after termination, or when no page matches the key by text
        /// or by key.
        /// </summary>
        public bool IsApplicationAreaVisible(string applicationAreaKey)
        {
            if (this.Status != WorkItemStatus.Terminated && this.IsRunStarted)
            {
                IObjectExplorerHostPage page = this.FindObjectExplorerHostPage(applicationAreaKey);
                if (page != null)
                {
                    return page.Visible;
                }
            }

            return false;
        }

        /// <summary>
        /// Same lookup as IsApplicationAreaVisible, but reports whether the page is selected.
        /// </summary>
        public bool IsApplicationAreaSelected(string applicationAreaKey)
        {
            if (this.Status != WorkItemStatus.Terminated && this.IsRunStarted)
            {
                IObjectExplorerHostPage page = this.FindObjectExplorerHostPage(applicationAreaKey);
                if (page != null)
                {
                    return page.Selected;
                }
            }

            return false;
        }

        /// <summary>
        /// Null before the run starts or after termination. Otherwise it returns the first page
        /// whose text or key matches.
        /// </summary>
        public IObjectExplorerHostPage GetApplicationAreaHostPage(string applicationAreaKey)
        {
            if (this.Status != WorkItemStatus.Terminated && this.IsRunStarted)
            {
                return this.FindObjectExplorerHostPage(applicationAreaKey);
            }

            return null;
        }

        /// <summary>
        /// Removes every page registered under a dynamic key. If the current category is among
        /// them, another page is selected first.
        /// </summary>
        internal void RemoveDynamicApplicationArea(string dynamicKey)
        {
            using (TraceScope traceScope = new TraceScope(TracingOpcodes.RemoveDynamic, this.ObjectId, ObjectId.None, dynamicKey))
            {
                if (this.Status != WorkItemStatus.Terminated && this.IsRunStarted && !string.IsNullOrEmpty(dynamicKey))
                {
                    // The key list comes from the application area manager, not from this class's
                    // own registry.
                    string[] applicationAreaKeys = this.applicationAreaManager.GetApplicationAreaKeysFromDynamicKey(dynamicKey);
                    foreach (string key in applicationAreaKeys)
                    {
                        // Empty entries in the key list are skipped.
                        if (string.IsNullOrEmpty(key))
                        {
                            continue;
                        }

                        // falls aktuelle Kategorie weg, eine andere auswählen!!!
                        if (this.actCategory != null && this.actCategory.Key == key)
                        {
                            // The key of the page being removed is passed as the key to skip.
                            // Pages whose text or key equals it are not chosen, and locked pages
                            // are never chosen.
                            if (!this.SelectFirstHostPage(key))
                            {
                                this.actCategory = null;
                            }
                        }

                        // Action bindings for the page key are removed before the page and its
                        // category are torn down.
                        IObjectExplorerHostPage page = this.FindObjectExplorerHostPage(key);
                        if (page != null)
                        {
                            this.RemoveActionBindings(page.Key);
                            this.RemoveObjectExplorerHostPage(page);
                        }
                    }
                }

                // Marks the trace scope done only on the normal path. An exception leaves the
                // scope without Done.
                traceScope.Done();
            }
        }

        /// <summary>
        /// Scans the registry for categories with exactly this dynamic key. The result is an empty
        /// array when none match.
        /// </summary>
        internal string[] GetApplicationAreaKeysFromDynamicKey(string dynamicKey)
        {
            List<string> keys = new List<string>();
            foreach (KeyValuePair<string, ApplicationAreaCategory> kvp in this.categories)
            {
                if (kvp.Value.DynamicKey == dynamicKey)
                {
                    keys.Add(kvp.Value.Key);
                }
            }

            return keys.ToArray();
        }

        /// <summary>
        /// Selects the first page in host order that is not null, whose text and key both differ
        /// from the given key, and that is not locked. Returns false when no page qualifies.
        /// </summary>
        private bool SelectFirstHostPage(string pageKeyWhichShouldNotBeConsidered)
        {
            foreach (IObjectExplorerHostPage hostPage in this.explorerHost.Pages)
            {
                if (hostPage != null && hostPage.Text != pageKeyWhichShouldNotBeConsidered && hostPage.Key != pageKeyWhichShouldNotBeConsidered && !this.useCaseLockingManager.VerifyLock(hostPage.Key, this.mainContextManager.MainContext))
                {
                    this.SelectApplicationArea(hostPage.Key);
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Returns the first page whose text or key equals the given value, in host order. Null or
        /// empty input returns null without touching the host.
        /// </summary>
        private IObjectExplorerHostPage FindObjectExplorerHostPage(string applicationAreaKey)
        {
            if (!string.IsNullOrEmpty(applicationAreaKey))
            {
                foreach (IObjectExplorerHostPage hostPage in this.explorerHost.Pages)
                {
                    if (hostPage != null)
                    {
                        if (hostPage.Text == applicationAreaKey || hostPage.Key == applicationAreaKey)
                        {
                            return hostPage;
                        }
                    }
                }
            }

            return null;
        }

        /// <summary>
        /// Removes the category from the registry before tearing it down, then clears the page
        /// images and removes the page from the host. A page key with no registry entry throws
        /// KeyNotFoundException.
        /// </summary>
        private void RemoveObjectExplorerHostPage(IObjectExplorerHostPage page)
        {
            if (page != null)
            {
                ApplicationAreaCategory category = this.categories[page.Key];
                this.categories.Remove(page.Key);
                this.TearDownApplicationAreaCategory(category);
                page.SmallImage = null;
                page.LargeImage = null;
                this.explorerHost.RemovePage(page);
            }
        }

        /// <summary>
        /// Tears down the item explorer if one exists, clears the category's reference to it, and
        /// then disposes the category.
        /// </summary>
        private void TearDownApplicationAreaCategory(ApplicationAreaCategory category)
        {
            if (category != null)
            {
                if (category.ItemExplorerWorkItem != null)
                {
                    this.TearDownItemExplorer(category.ItemExplorerWorkItem);
                    category.ItemExplorerWorkItem = null;
                }

                category.Dispose();
            }
        }

        /// <summary>
        /// Depth first: children are torn down before their parent's data is disposed. Every item's
        /// Data ends up null.
        /// </summary>
        internal static void TearDownHierarchicalCollection(IEnumerable<HierarchicalCollectionItem> collection)
        {
            foreach (var collectionItem in collection)
            {
                if (collectionItem.Children.Count > 0)
                {
                    TearDownHierarchicalCollection(collectionItem.Children);
                }

                if (collectionItem.Data is HierarchicalItemInfo hierarchicalItemInfo)
                {
                    hierarchicalItemInfo.Dispose();
                }

                collectionItem.Data = null;
            }
        }

        /// <summary>
        /// Unhooks every handler that RunItemExplorer added, disposes the item infos in the tree,
        /// and terminates the work item. A work item that is already terminated is left alone.
        /// </summary>
        private void TearDownItemExplorer(IItemExplorerWorkItem itemExplorerWorkItem)
        {
            WorkItem workItem = (WorkItem)itemExplorerWorkItem;
            if (itemExplorerWorkItem != null && workItem.Status != WorkItemStatus.Terminated)
            {
                if (itemExplorerWorkItem.DataItem != null && itemExplorerWorkItem.DataItem.DataProvider != null && itemExplorerWorkItem.DataItem.DataProvider.ExplorerItems != null)
                {
                    // These three handlers mirror the subscriptions in RunItemExplorer. If they
                    // stayed attached, the collection would keep this work item reachable.
                    itemExplorerWorkItem.DataItem.DataProvider.ExplorerItems.NodeExecute -= this.OnItemExplorerNodeExecuted;
                    itemExplorerWorkItem.DataItem.DataProvider.ExplorerItems.SelectionChanged -= this.OnItemExplorerSelectionChanged;
                    itemExplorerWorkItem.DataItem.DataProvider.ExplorerItems.PropertyChanged -= this.ExplorerItemsPropertyChanged;
                    TearDownHierarchicalCollection(itemExplorerWorkItem.DataItem.DataProvider.ExplorerItems);
                }

                if (itemExplorerWorkItem.ItemExplorerSmartPart != null && itemExplorerWorkItem.ItemExplorerSmartPart.ExplorerCommandBarHost != null)
                {
                    itemExplorerWorkItem.ItemExplorerSmartPart.ExplorerCommandBarHost.BeforeContextMenuShowing -= this.OnItemExplorerCommandBarHostBeforeContextMenuShowing;
                }

                workItem.Activating -= this.OnItemExplorerWorkItemActivating;
                ((WorkItem)itemExplorerWorkItem).Terminate();
            }
        }

        /// <summary>
        /// Removes the action source registered under the key with all its bindings. Any exception
        /// is logged and swallowed, so page removal continues.
        /// </summary>
        private void RemoveActionBindings(string actionKey)
        {
            try
            {
                IActionSource actionSource = this.actionSourceHost.GetActionSource(actionKey);

                if (actionSource != null && actionSource.ActionStatusBindings.Count > 0)
                {
                    // The bindings are copied to an array first, because removing them while
                    // enumerating the live collection would change it during the loop.
                    IActionStatusBinding[] actionStatusBindings = new IActionStatusBinding[actionSource.ActionStatusBindings.Count];
                    actionSource.ActionStatusBindings.CopyTo(actionStatusBindings, 0);
                    foreach (IActionStatusBinding binding in actionStatusBindings)
                    {
                        actionSource.RemoveActionStatusBinding(binding);
                    }

                    // Target bindings are unbound and removed only inside this branch, that is,
                    // only when the source also had status bindings.
                    if (actionSource.ActionTargetBindings.Count > 0)
                    {
                        IActionTargetBinding[] actionTargetBindings = new IActionTargetBinding[actionSource.ActionTargetBindings.Count];
                        actionSource.ActionTargetBindings.CopyTo(actionTargetBindings, 0);
                        foreach (IActionTargetBinding binding in actionTargetBindings)
                        {
                            binding.Unbind();
                            actionSource.RemoveActionTargetBinding(binding);
                        }
                    }

                    // The source itself is removed last, after its bindings are gone.
                    this.actionSourceHost.RemoveActionSource(actionSource);
                }
            }
            catch (Exception ex)
            {
                RealTimeTraceHelpers.DumpException(ex, this.ObjectId, this.ObjectId, null, null, this);
                Tracer.Error(TraceCategories.Default, ex);
            }
        }

        #endregion

        #region Private Methods - Object Explorer

        /// <summary>
        /// Creates the navigation-style explorer host under the root work item, then changes the
        /// explorer bar's customize button and context menus, builds the tree template and attaches
        /// the host to the main MDI window.
        /// </summary>
        private void CreateObjectExplorer()
        {
            Tracer.Information(TraceCategories.Default, "CreateObjectExplorer Before AddNewHost and Client");

            this.explorerHost = this.explorerManager.AddNewHost(
                "Torderel.Irw.AppFrame.InternalShares.ObjectExplorerHost",
                ObjectExplorerHostStyle.Navigation,
                this.RootWorkItem);

            if (this.explorerHost != null)
            {
                if (this.explorerHost.PlatformObject is UltraExplorerBar objectExplorer)
                {
                    // The creation filter hides the quick customize button, and the two menu
                    // handlers below remove the explorer bar's own context menus.
                    objectExplorer.CreationFilter = new HideQuickCustomizeButtonCreationFilter();
                    objectExplorer.NavigationContextMenuInitializing += UltraExplorerBarNavigationContextMenuInitializing;
                    objectExplorer.ContextMenuInitializing += UltraExplorerBarContextMenuInitializing;
                }

                Tracer.Information(TraceCategories.Default, "CreateObjectExplorer After AddNewHost and Client");

                // The configuration manager builds its tree template before the host is attached.
                this.konfigurationsManager.BuildTreeTemplate();
                this.explorerHost.Attach(this.shellManager.StandardShellWorkspaceAsMdiWorkspace.MainWindow.PlatformObject);
                // Set only on this path, so page selection builds trees only once attachment has
                // happened.
                this.explorerHostCreated = true;
            }
        }

        /// <summary>
        /// Always cancels the explorer bar's own context menu.
        /// </summary>
        private static void UltraExplorerBarContextMenuInitializing(object sender, CancelableContextMenuInitializingEventArgs e)
        {
            e.Cancel = true;
        }

        /// <summary>
        /// Replaces the navigation context menu with a reset, empty menu.
        /// </summary>
        private static void UltraExplorerBarNavigationContextMenuInitializing(object sender, CancelableNavigationContextMenuInitializingEventArgs e)
        {
            ContextMenu menu = e.ResetMenu();
            menu.MenuItems.Clear();
            e.NavigationContextMenu = menu;
        }

        /// <summary>
        /// Creates and fills the item explorer for a category that has none yet. Calling it again
        /// for the same category does nothing, and a null category is ignored.
        /// </summary>
        private void RunItemExplorer(ApplicationAreaCategory category)
        {
            if (category != null && category.ItemExplorerWorkItem == null)
            {
                using (TraceScope traceScope = new TraceScope(TracingOpcodes.RunItemExplorer, this.ObjectId, ObjectId.None, category.Key))
                {
                    this.actCategory = category;
                    // The work item manager supplies a new item explorer for each category, and
                    // its tree is named after the category key.
                    category.ItemExplorerWorkItem = (IItemExplorerWorkItem)this.workItemManager.GetWorkItem(this, typeof(IItemExplorerWorkItem));
                    
                    var explorerTree = (ExtendedTree)category.ItemExplorerWorkItem.ItemExplorerSmartPart.ExplorerTree;

                    explorerTree.Name = category.Key;
                    explorerTree.InnerControl.Name = category.Key;
                    category.ItemExplorerWorkItem.Options = ItemExplorerOptions.None;

                    // The message manager is cached here for the confirmation prompts in the save
                    // and reset actions. Those actions rely on at least one tree having been
                    // built.
                    this.messageManager = this.Services.Get<IMessageManager>();

                    // Items are loaded and expand state applied before the PropertyChanged
                    // subscription below. Setting Expanded here therefore does not call
                    // SaveSettingsExpand.
                    this.SelectExplorerItems(category);
                    this.SetExpandSettings(category);

                    // Node execution, selection and property changes of the tree's collection are
                    // routed to this work item. TearDownItemExplorer removes the same three
                    // handlers.
                    category.ItemExplorerWorkItem.DataItem.DataProvider.ExplorerItems.NodeExecute += this.OnItemExplorerNodeExecuted;
                    category.ItemExplorerWorkItem.DataItem.DataProvider.ExplorerItems.SelectionChanged += this.OnItemExplorerSelectionChanged;
                    category.ItemExplorerWorkItem.DataItem.DataProvider.ExplorerItems.PropertyChanged += this.ExplorerItemsPropertyChanged;
                    // The item explorer is shown in the category's own workspace.
                    category.ItemExplorerWorkItem.Run(category.Workspace);
                    WorkItem workItem = (WorkItem)category.ItemExplorerWorkItem;
                    // Cancels activation of the item explorer work item and refreshes routes
                    // instead. See OnItemExplorerWorkItemActivating.
                    workItem.Activating += this.OnItemExplorerWorkItemActivating;
                    var tree = (ExtendedTree)category.ItemExplorerWorkItem.ItemExplorerSmartPart.ExplorerTree;
                    // Makes the tree update its own action routes.
                    tree.LocalUpdateActionRoutes = true;

                    ((IShellManagerUpdate)this.shellManager).QueryStatus();

                    this.SetFocusToLastSelectedHostPage();
                    traceScope.Done();
                }
            }
        }

        /// <summary>
        /// Any change of Expanded on an item writes the expand state of every category again.
        /// </summary>
        private void ExplorerItemsPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == "Expanded")
            {
                this.SaveSettingsExpand();
            }
        }

        /// <summary>
        /// True only when the settings manager has a context whose key equals UserResettable. sMgr
        /// must already be set when this is called.
        /// </summary>
        private bool IsUserResetableContextConfigured()
        {
            foreach (ISettingsContext context in this.sMgr.SettingsContexts)
            {
                if (context.Key == CDUserSettings.UserResettable)
                {
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Reads the saved expand state and applies it to the folders of the category's tree. It
        /// returns early when the UserResettable context is not configured.
        /// </summary>
        private void SetExpandSettings(ApplicationAreaCategory category)
        {
            if (this.sMgr == null)
            {
                this.sMgr = this.Services.Get<ISettingsManager>();
            }

            if (!this.IsUserResetableContextConfigured())
            {
                return;
            }

            const string ExpandSettingsName = CustomizeCategorySettingsName + ".CustomizeExpandSettings";
            // Uses NotPresentBehavior.Exception, so an absent settings entry raises an exception
            // from the settings manager.
            var sm = this.sMgr.ReadSettings<ExpandTreeSettings>(CDUserSettings.UserResettable, ExpandSettingsName, true, FW.SettingsModel.NotPresentBehavior.Exception, false);
            ExpandDataCategories expandDataCategory = null;
            // Takes the first saved block whose category name equals the category key. Without
            // one, the tree keeps its loaded expand state.
            foreach (ExpandDataCategories dataCategories in sm.Categories)
            {
                if (dataCategories.CategoryName == category.Key)
                {
                    expandDataCategory = dataCategories;
                    break;
                }
            }

            if (expandDataCategory != null)
            {
                foreach (ExpandData expandData in expandDataCategory.ExpandData)
                {
                    // Saved entries are matched to folders by the action key that GetItemActionKey
                    // returns, the same key SaveSettingsExpandRecursive writes. Entries with no
                    // matching folder are ignored.
                    HierarchicalCollectionItem hierarchicalCollectionItem = GetHcItemPerKey(category.ItemExplorerWorkItem.DataItem.DataProvider.ExplorerItems, expandData.ActionKey);
                    if (hierarchicalCollectionItem != null)
                    {
                        // Expanded is set only when it differs from the saved value.
                        if (hierarchicalCollectionItem.Expanded != expandData.Expand)
                        {
                            hierarchicalCollectionItem.Expanded = expandData.Expand;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Depth-first search for the first folder whose action key, from GetItemActionKey, equals
        /// uniqueKey. Non-folder items are not matched, but their children are searched.
        /// </summary>
        private static HierarchicalCollectionItem GetHcItemPerKey(
            HierarchicalCollection collection,
            string uniqueKey)
        {
            foreach (var collectionItem in collection)
            {
                if (collectionItem.IsFolder && GetItemActionKey(collectionItem) == uniqueKey)
                {
                    return collectionItem;
                }

                HierarchicalCollectionItem itemPerKey = GetHcItemPerKey(collectionItem.Children, uniqueKey);
                if (itemPerKey != null)
                {
                    return itemPerKey;
                }
            }

            return null;
        }

        #endregion

        #region Private Methods - Object Explorer / Items

        /// <summary>
        /// Setzt die Actions für den explorerManager
        /// </summary>
        /// <param name="category">aktuelle ApplicationAreaCategory</param>
        private void SelectExplorerItems(ApplicationAreaCategory category)
        {
            // nur alle Kategorien, ausser Desktop und Einstellungen haben 'CustomizeMode' mit dem Wert 'Simple'
            // die Default-Präsentation (IDW, WeThing, etc.) ist immer feste hinterlegt, eine Benutzerpräsentation wird aus den Einstellungen ausgelesen
            if (category.CustomizeMode != CustomizeMode.None)
            {
                // Categories with a customize mode other than None take a saved layout when one
                // exists. Otherwise, and for None, the standard items are copied into the tree.
                if (this.sMgr == null)
                {
                    this.sMgr = this.Services.Get<ISettingsManager>();
                }

                string readSettingsContext;
                // ReadSettings returns the user layout, the Kanzlei layout or null, and reports
                // which settings context it came from.
                HierarchicalCollection collection = this.ReadSettings(category, CDUserSettings.UserResettable, out readSettingsContext);

                if (collection != null)
                {
                    // Clears the tree before the saved layout is copied in.
                    category.ItemExplorerWorkItem.RemoveAllItems();

                    // Eventuell neue MenuItem's zur Anzeige bringen.
                    try
                    {
                        // New standard items may be added into the collection here. If that
                        // throws, the collection is read again so a partly merged collection is
                        // not used.
                        this.CheckNewMenuItems(category, collection);
                    }
                    catch (Exception)
                    {
                        collection = this.ReadSettings(category, CDUserSettings.UserResettable, out readSettingsContext);
                    }

                    // The read collection holds raw items; ConfigureHc attaches item infos to them
                    // before CopyHc clones them into the tree.
                    this.ConfigureHc(collection, category);
                    this.CopyHc(collection, category.ItemExplorerWorkItem.DataItem.DataProvider.ExplorerItems);
                    SetToolTip(category, readSettingsContext);
                    return;
                }

                // No saved layout for a customizable category: the standard items are used.
                this.LoadStandardExplorerItems(category);
                return;
            }
            
            this.LoadStandardExplorerItems(category);
        }

        /// <summary>
        /// Übergibt die Standard HC an den ItemExplorerWorkItem der kompletten Kategorie
        /// </summary>
        /// <param name="category">Komplette ApplicationAreaKategorie</param>
        private void LoadStandardExplorerItems(ApplicationAreaCategory category)
        {
            // Copies the category's standard items into the tree and clears the page tooltip,
            // since a null context maps to no tooltip.
            this.CopyHc(category.StandardItems, category.ItemExplorerWorkItem.DataItem.DataProvider.ExplorerItems);
            SetToolTip(category, null);
        }

        /// <summary>
        /// Builds the category's context menu the first time it is about to show, then unhooks
        /// itself. Later openings reuse the built menu.
        /// </summary>
        private void OnItemExplorerCommandBarHostBeforeContextMenuShowing(object sender, DataEventArgs<ICommandBarControlTemplate> e)
        {
            ApplicationAreaCategory category = this.GetCurrentApplicationArea();
            if (category != null && category.ItemExplorerWorkItem != null)
            {
                category.ItemExplorerWorkItem.ItemExplorerSmartPart.ExplorerCommandBarHost.BeforeContextMenuShowing -= this.OnItemExplorerCommandBarHostBeforeContextMenuShowing;
                this.InitCategoryContextMenu(category);
                this.actionManager.QueryStatus(this);
            }
        }

        /// <summary>
        /// Setzt die globale Tree-Selection
        /// </summary>
        private void OnItemExplorerSelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // Selecting the current item again clears the selection. For example, clicking item A
            // sets it as current, and a second event for A sets both fields to null. Events
            // without a source are ignored.
            if (e.Source != null)
            {
                if (e.Source != this.currentSelectedHi)
                {
                    this.currentSelectedItem = e.Source.Data as IHierarchicalItemInfo;
                    this.currentSelectedHi = e.Source;
                }
                else
                {
                    this.currentSelectedItem = null;
                    this.currentSelectedHi = null;
                }
            }
        }

        /// <summary>
        /// Adds the action source and the action only if they do not exist, so calling this again
        /// for the same key adds nothing.
        /// </summary>
        private void AddActions(string actionKey)
        {
            if (this.actionSourceHost.GetActionSource(actionKey) == null)
            {
                this.actionSourceHost.AddNewActionSource(actionKey);
            }

            if (this.ActionManager.GetAction(actionKey) == null)
            {
                this.ActionManager.AddNewAction(actionKey);
            }
        }

        /// <summary>
        /// Removes the action source and the action for the key, skipping whichever one is absent.
        /// </summary>
        private void RemoveActions(string actionKey)
        {
            IActionSource source = this.actionSourceHost.GetActionSource(actionKey);
            if (source != null)
            {
                this.actionSourceHost.RemoveActionSource(source);
            }

            IAction action = this.ActionManager.GetAction(actionKey);
            if (action != null)
            {
                this.ActionManager.RemoveAction(action);
            }
        }

        /// <summary>
        /// Executing a node runs its action with an open mode from GetOpenMode. Nodes without an
        /// item info or without an action key do nothing.
        /// </summary>
        private void OnItemExplorerNodeExecuted(object sender, CollectionItemExecuteEventArgs e)
        {
            if (e.Item.Data is IHierarchicalItemInfo hierarchicalItemInfo)
            {
                if (!string.IsNullOrEmpty(hierarchicalItemInfo.ActionKey))
                {
                    WorkItemBaseActionParam param = new WorkItemBaseActionParam(hierarchicalItemInfo.ActionKey, null, string.Empty, GetOpenMode(hierarchicalItemInfo));
                    this.RunAction(hierarchicalItemInfo, param);
                }
            }
        }

        /// <summary>
        /// Cancels the item explorer's own activation and refreshes this work item's routes
        /// instead.
        /// </summary>
        private void OnItemExplorerWorkItemActivating(object sender, CancelEventArgs e)
        {
            e.Cancel = true;
            this.UpdateActions();
        }

        /// <summary>
        /// Rebuilds target and status routes for the current tree, its work item and this work
        /// item, then queries status. actCategory must have an item explorer when this runs.
        /// </summary>
        private void UpdateActions()
        {
            this.actionManager.UpdateActionTargetRoutes(this.actCategory.ItemExplorerWorkItem.ItemExplorerSmartPart.ExplorerTree);
            this.actionManager.UpdateActionStatusRoutes(this.actCategory.ItemExplorerWorkItem.ItemExplorerSmartPart.ExplorerTree);
            this.actionManager.UpdateActionTargetRoutes(this.actCategory.ItemExplorerWorkItem);
            this.actionManager.UpdateActionStatusRoutes(this.actCategory.ItemExplorerWorkItem);
            this.actionManager.UpdateActionTargetRoutes(this);
            this.actionManager.UpdateActionStatusRoutes(this);
            this.actionManager.QueryStatus(this);
        }

        /// <summary>
        /// Runs the node's action with a temporary parameter. Unknown action keys do nothing, and
        /// blocked executions are only traced.
        /// </summary>
        private void RunAction(IHierarchicalItemInfo itemInfo, WorkItemBaseActionParam workItemBaseActionParam)
        {
            IAction action = this.ActionManager.GetAction(itemInfo.ActionKey);
            if (action != null)
            {
                if (CheckExecutionAllowed(itemInfo))
                {
                    using (TraceScope traceScope = new TraceScope(TracingOpcodes.ExecuteTree, ObjectId.None, ObjectId.None, action.Key))
                    {
                        ActionParameter actionParameter = this.ActionManager.AddNewActionParameter(itemInfo.ActionKey, this, action.Target, workItemBaseActionParam);
                        try
                        {
                            // The key is marked pending for the duration of Execute, so
                            // CheckExecutionAllowed refuses a second run of the same action
                            // started while it runs.
                            PendingActionInfo.PendingActions.Add(itemInfo.ActionKey);
                            action.Execute();
                        }
                        finally
                        {
                            // Cleanup happens in finally, so a throwing action still clears its
                            // pending mark and its parameter.
                            PendingActionInfo.PendingActions.Remove(itemInfo.ActionKey);
                            this.ActionManager.RemoveActionParameter(actionParameter);
                        }

                        traceScope.Done();
                    }
                }
                else
                {
                    TraceEvent.Trace(TracingOpcodes.ExecuteTree, "Execution NOT ALLOWED " + action.Key);
                }
            }
        }

        /// <summary>
        /// Refuses an action that is already running. Otherwise it allows the action unless the
        /// delayed tree status updater is enabled, the item has a status adapter, and the updater
        /// refuses it.
        /// </summary>
        private static bool CheckExecutionAllowed(IHierarchicalItemInfo itemInfo)
        {
            if (PendingActionInfo.PendingActions.Contains(itemInfo.ActionKey))
            {
                TraceEvent.Trace(TracingOpcodes.ExecuteCommandBar, "Action-Execution " + itemInfo.ActionKey + " is pending!");
                return false;
            }

            return !DelayedTreeStatusAdapterUpdater.Enabled || itemInfo.ActionStatusAdapter == null || DelayedTreeStatusAdapterUpdater.CheckExecutionAllowed(itemInfo.ActionStatusAdapter);
        }

        #endregion

        #region Private Methods - DocumentPageFocus

        /// <summary>
        /// Removing before adding keeps exactly one idle handler, however often focus is requested.
        /// </summary>
        private void SetFocusToLastSelectedHostPage()
        {
            System.Windows.Forms.Application.Idle -= this.ApplicationIdleSetFocusToLastSelectedHostPage;
            System.Windows.Forms.Application.Idle += this.ApplicationIdleSetFocusToLastSelectedHostPage;
        }

        /// <summary>
        /// Runs on each application idle until the host is attached and the current category has a
        /// tree. It then selects the page, focuses the tree and unsubscribes itself.
        /// </summary>
        private void ApplicationIdleSetFocusToLastSelectedHostPage(object sender, EventArgs e)
        {
            try
            {
                // While the host is detached or no page is known, the handler stays subscribed and
                // tries again on the next idle.
                if (this.lastSelectedHostPage != null && this.isToolWindowHostAttached)
                {
                    ApplicationAreaCategory appAreaCategory = this.GetCurrentApplicationArea();
                    if (appAreaCategory != null && appAreaCategory.Tree != null)
                    {
                        this.lastSelectedHostPage.Selected = true;

                        if (appAreaCategory.Tree.Nodes.Count > 0)
                        {
                            // If any root node is visible and either a folder or executable, the
                            // first root node is selected and the tree focused; otherwise only the
                            // page selection applies.
                            foreach (ExtendedTreeNode extendedTreeNode in appAreaCategory.Tree.Nodes)
                            {
                                if (extendedTreeNode.IsFolder && extendedTreeNode.Visible || extendedTreeNode.Visible && extendedTreeNode.Executable)
                                {
                                    appAreaCategory.Tree.Nodes[0].Selected = true;
                                    appAreaCategory.Tree.Select();
                                    appAreaCategory.Tree.Focus();
                                    break;
                                }
                            }
                        }

                        // Unsubscribing happens only after a category with a tree was found,
                        // whether or not a node was focused.
                        System.Windows.Forms.Application.Idle -= this.ApplicationIdleSetFocusToLastSelectedHostPage;
                    }
                }
            }
            catch (Exception ex)
            {
                // Errors are traced and swallowed, and the idle handler stays subscribed.
                TraceEvent.TraceError(ex);
                Tracer.Error(TraceCategories.Default, ex);
            }
        }

        #endregion

        #region Internal Methods

        /// <summary>
        /// Finds the category whose page is the same instance as lastSelectedHostPage. Returns null
        /// when no page is known or no category holds it.
        /// </summary>
        internal ApplicationAreaCategory GetCurrentApplicationArea()
        {
            if (this.lastSelectedHostPage != null)
            {
                foreach (KeyValuePair<string, ApplicationAreaCategory> kvp in this.categories)
                {
                    if (kvp.Value.ObjectExplorerHostPage == this.lastSelectedHostPage)
                    {
                        return kvp.Value;
                    }
                }
            }

            return null;
        }

        /// <summary>
        /// Linear scan comparing category keys. Returns null when no category has the key.
        /// </summary>
        internal ApplicationAreaCategory GetApplicationAreaPerKey(string applicationAreaKey)
        {
            foreach (KeyValuePair<string, ApplicationAreaCategory> kvp in this.categories)
            {
                if (kvp.Value.Key == applicationAreaKey)
                {
                    return kvp.Value;
                }
            }

            return null;
        }

        #endregion

        #region Private ToolWindow Methods

        /// <summary>
        /// Closing the explorer pane requeries status so the show/hide action's checked state
        /// follows the pane.
        /// </summary>
        private void OnUltraDockManagerAfterPaneButtonClick(object sender, PaneButtonEventArgs e)
        {
            if (e.Pane.Equals(this.explorerToolWindow.PlatformObject) && e.Button == PaneButton.Close)
            {
                this.ActionManager.QueryStatus(this);
            }
        }

        /// <summary>
        /// Gets or creates the standard tool window host, a left-docked zone and a pinned group
        /// without a header, and then adds the explorer window.
        /// </summary>
        private IToolWindowHost CreateExplorerToolWindowHost()
        {
            // Get/Create ToolWindowHost
            this.toolWindowHost = this.toolWindowManager.AddNewHost(StandardToolWindowHostKey, this);

            IToolWindowZone zone = this.toolWindowHost.GetZone(ToolWindowZoneKey);
            if (zone == null)
            {
                zone = this.toolWindowHost.AddNewZone(ToolWindowZoneKey, ToolWindowZoneName, ToolWindowZoneLocation.DockedLeft);
            }

            IToolWindowGroup group = zone.GetGroup(ToolWindowGroupKey);
            if (group == null)
            {
                group = zone.AddNewGroup(ToolWindowGroupKey, ToolWindowGroupName, ToolWindowGroupStyle.Pinned);
                // The header is hidden only on a newly created group. A reused group keeps its
                // header setting.
                group.HeaderVisible = false;
            }

            // The window key matches the default workspace key used in OnRunStarted.
            this.explorerToolWindow = group.AddNewWindow(ApplicationAreaExplorerWorkspaceKey, "Übersicht");

            // If the main window is an adapter, its platform object is used; otherwise the window
            // itself is cast. Either way shellForm is null when the result is not a Form.
            this.shellForm = this.ShellWorkItem.Shell.MainWindow.IsAdapter ? this.ShellWorkItem.Shell.MainWindow.PlatformObject as Form : this.ShellWorkItem.Shell.MainWindow as Form;

            // Attaches right away if the current context already allows it.
            this.AttachOrDetachHost(this.mainContextManager.MainContext);

            // The helper gets this work item, the explorer window and the action manager. The
            // Window.* actions delegate to it.
            this.toolWindowActionHelper = new ToolWindowActionHelper(this, this.explorerToolWindow, this.ActionManager);

            return this.toolWindowHost;
        }

        /// <summary>
        /// With a required context, the host is attached while the context is non-empty and
        /// detached when it becomes empty. Without one, it is attached once after shell init. A
        /// missing or disposed shell form skips attach and detach.
        /// </summary>
        private void AttachOrDetachHost(IContext context)
        {
            // Both branches check and set isToolWindowHostAttached, so repeated calls with the
            // same context do nothing.
            if (this.needValidContext && this.shellForm != null && !this.shellForm.IsDisposed)
            {
                if (context != null && !context.IsEmpty())
                {
                    if (!this.isToolWindowHostAttached)
                    {
                        try
                        {
                            // Window updates stay locked while the host is attached and layout is
                            // suspended. The unlock in finally runs even if attaching throws.
                            NativeHelpers.LockWindowUpdate(this.shellForm.Handle);
                            this.shellForm.SuspendLayout();
                            this.toolWindowHost.Attach(this.shellForm);
                            this.shellForm.Focus();
                            this.shellForm.ResumeLayout();
                            this.isToolWindowHostAttached = true;
                        }
                        finally
                        {
                            // Passing IntPtr.Zero releases the window update lock.
                            NativeHelpers.LockWindowUpdate(IntPtr.Zero);
                        }

                        // Focus is scheduled only after a successful attach.
                        this.SetFocusToLastSelectedHostPage();
                    }
                }
                else if (this.isToolWindowHostAttached)
                {
                    // An empty or null context detaches the host that was attached while a context
                    // existed.
                    try
                    {
                        NativeHelpers.LockWindowUpdate(this.shellForm.Handle);
                        this.shellForm.SuspendLayout();
                        this.toolWindowHost.Detach();
                        this.shellForm.ResumeLayout();
                        this.isToolWindowHostAttached = false;
                    }
                    finally
                    {
                        NativeHelpers.LockWindowUpdate(IntPtr.Zero);
                    }
                }
            }
            else if (!this.isToolWindowHostAttached && this.shellForm != null && this.shellInitCompleted && !this.shellForm.IsDisposed)
            {
                // Without a required context, the host is attached once shell init is done and the
                // form is still alive.
                try
                {
                    NativeHelpers.LockWindowUpdate(this.shellForm.Handle);
                    this.shellForm.SuspendLayout();
                    this.toolWindowHost.Attach(this.shellForm);
                    this.shellForm.Focus();
                    this.shellForm.ResumeLayout();
                    this.isToolWindowHostAttached = true;
                }
                finally
                {
                    NativeHelpers.LockWindowUpdate(IntPtr.Zero);
                }

                this.SetFocusToLastSelectedHostPage();
            }

            // The pane button handler is removed and added again on every call, so it stays
            // attached exactly once.
            if (this.toolWindowHost != null)
            {
                UltraDockManager dockManager = this.toolWindowHost.PlatformObject as UltraDockManager;
                if (dockManager != null)
                {
                    dockManager.AfterPaneButtonClick -= this.OnUltraDockManagerAfterPaneButtonClick;
                    dockManager.AfterPaneButtonClick += this.OnUltraDockManagerAfterPaneButtonClick;
                }
            }
        }

        #endregion

        #region ActionTargets

        /// <summary>
        /// Stellt die Übersicht, je nach Status des jeweiligen Tools dar.
        /// </summary>
        [ActionStatus("View.OverviewPanel")]
        public void OnActionStatusUebersicht(CommandStatusQueryResult result)
        {
            // Hidden when a context is required and the main context is null or empty. Otherwise
            // the overview entry is active.
            if (result != null)
            {
                if (this.needValidContext)
                {
                    if (this.mainContextManager.MainContext == null || this.mainContextManager.MainContext.IsEmpty())
                    {
                        ActionStatusDefault.SetInvisible(result);
                        return;
                    }
                }

                ActionStatusDefault.SetActive(result);
            }
        }

        /// <summary>
        /// Zeigt das ToolWindow an, falls es nicht sichtbar ist.
        /// </summary>
        [ActionTarget("Torderel.Irw.View.ShowOverviewPanel")]
        public void ShowOverviewPanel()
        {
            // Shows the window only if it is hidden, and requeries status only in that case.
            if (this.Status != WorkItemStatus.Terminated && this.explorerToolWindow != null)
            {
                if (!this.explorerToolWindow.Visible)
                {
                    this.explorerToolWindow.Show();
                    this.ActionManager.QueryStatus(this);
                }
            }
        }
        /// <summary>
        /// Wird die Action ausgeführt, dann wird anhand des ToolWindow-Status und der aktuellen Sichtbarkeit re/visible gesetzt
        /// </summary>
        [ActionTarget("Torderel.Irw.View.ShowOrHideOverviewPanel")]
        public void ShowOrHideExplorer()
        {
            // Toggles the window: shows it when hidden, hides it when visible, and always
            // requeries status afterwards.
            if (this.Status != WorkItemStatus.Terminated && this.explorerToolWindow != null)
            {
                if (!this.explorerToolWindow.Visible)
                {
                    this.explorerToolWindow.Show();
                }
                else
                {
                    this.explorerToolWindow.Visible = false;
                }

                this.ActionManager.QueryStatus(this);
            }
        }

        /// <summary>
        /// Hides the window only if it is visible. Nothing is done after termination or before the
        /// window exists.
        /// </summary>
        [ActionTarget("Torderel.Irw.View.HideOverviewPanel")]
        public void HideOverviewPanel()
        {
            if (this.Status != WorkItemStatus.Terminated && this.explorerToolWindow != null)
            {
                if (this.explorerToolWindow.Visible)
                {
                    this.explorerToolWindow.Visible = false;
                    this.ActionManager.QueryStatus(this);
                }
            }
        }

        #endregion

        #region Action Bindings

        /// <summary>
        /// Wird gefeuert wenn der ToolWindow-Status geändert wird. Ist der Status 'verborgen', dann wird die Action als nicht ausführbar angezeigt!
        /// </summary>
        /// <param name="result"></param>
        [ActionStatus("Torderel.Irw.View.ShowOrHideOverviewPanel")]
        public void OnActionStatusShowOrHideOverviewPanel(CommandStatusQueryResult result)
        {
            // Hidden when a required context is missing. Otherwise it is active and checked while
            // the window is visible, or inactive when there is no window or the work item is
            // terminated.
            if (result != null)
            {
                if (this.needValidContext)
                {
                    if (this.mainContextManager.MainContext == null || this.mainContextManager.MainContext.IsEmpty())
                    {
                        ActionStatusDefault.SetInvisible(result);
                        return;
                    }
                }

                if (this.explorerToolWindow != null && this.Status != WorkItemStatus.Terminated)
                {
                    ActionStatusDefault.SetActive(result);
                    if (this.explorerToolWindow.Visible)
                    {
                        result.IsChecked = true;
                    }
                    else
                    {
                        result.IsChecked = false;
                    }
                }
                else
                {
                    ActionStatusDefault.SetInactive(result);
                }
            }
        }

        /// <summary>
        /// Entdockt das ToolWindow
        /// </summary>
        [ActionTarget("Window.Floating")]
        public void OnActionTargetFloating()
        {
            // Delegates to the helper. Does nothing before CreateExplorerToolWindowHost has run.
            if (this.toolWindowActionHelper != null)
            {
                this.toolWindowActionHelper.ExecuteFloatingAction();
            }
        }

        /// <summary>
        /// Entdockt das ToolWindow.
        /// 
        /// Wird von der PresentationLayer (EventTopicNames.CommandBarShowing) selber getriggert, wenn das Fenster "Sichtbarkeitsabhängig" ist!
        /// </summary>
        /// <param name="status"></param>
        [ActionStatus("Window.Floating")]
        public void OnActionStatusFloating(CommandStatusQueryResult status)
        {
            // Fills the floating status through the helper, and leaves the status untouched when
            // there is no helper.
            if (this.toolWindowActionHelper != null)
            {
                this.toolWindowActionHelper.GetActionStatusFloating(status);
            }
        }

        /// <summary>
        /// Zeigt das ToolWindow, indem es am Bildschirmrand "herausgleitet"
        /// </summary>
        [ActionTarget("Window.AutoHide")]
        public void OnActionTargetAutoHide()
        {
            // Delegates the auto-hide action to the helper when it exists.
            if (this.toolWindowActionHelper != null)
            {
                this.toolWindowActionHelper.ExecuteAutoHideAction();
            }
        }

        /// <summary>
        /// Zeigt das ToolWindow, indem es am Bildschirmrand "herausgleitet".
        /// 
        /// Wird von der PresentationLayer (EventTopicNames.CommandBarShowing) selber getriggert, wenn das Fenster "Sichtbarkeitsabhängig" ist!
        /// </summary>
        /// <param name="status"></param>
        [ActionStatus("Window.AutoHide")]
        public void OnActionStatusAutoHide(CommandStatusQueryResult status)
        {
            // Fills the auto-hide status through the helper when it exists.
            if (this.toolWindowActionHelper != null)
            {
                this.toolWindowActionHelper.GetActionStatusAutoHide(status);
            }
        }

        /// <summary>
        /// Verbirgt das ToolWindow
        /// </summary>
        [ActionTarget("Window.Hide")]
        public void OnActionTargetHide()
        {
            // Delegates the hide action to the helper when it exists.
            if (this.toolWindowActionHelper != null)
            {
                this.toolWindowActionHelper.ExecuteHideAction();
            }
        }

        /// <summary>
        /// Verbirgt das ToolWindow.
        /// 
        /// Wird von der PresentationLayer (EventTopicNames.CommandBarShowing) selber getriggert, wenn das Fenster "Sichtbarkeitsabhängig" ist!
        /// </summary>
        /// <param name="status"></param>
        [ActionStatus("Window.Hide")]
        public void OnActionStatusHide(CommandStatusQueryResult status)
        {
            // Fills the hide status through the helper when it exists.
            if (this.toolWindowActionHelper != null)
            {
                this.toolWindowActionHelper.GetActionStatusHide(status);
            }
        }
        #endregion

        #region Customizing

        /// <summary>
        /// Prunes the node context menu to the entries CheckContextMenuItem allows. For Simple
        /// categories it then adds the customize entries to both the node and folder menus. Any
        /// missing part of the item explorer skips all of it.
        /// </summary>
        private void InitCategoryContextMenu(ApplicationAreaCategory category)
        {
            if (category != null && category.ItemExplorerWorkItem != null && category.ItemExplorerWorkItem.ItemExplorerSmartPart != null && category.ItemExplorerWorkItem.ItemExplorerSmartPart.ExplorerCommandBarHost != null)
            {
                ICommandBarHost commandBarHost = category.ItemExplorerWorkItem.ItemExplorerSmartPart.ExplorerCommandBarHost;

                ICommandBarControlTemplate nodeMenu = commandBarHost.GetControlTemplate(category.ItemExplorerWorkItem.ItemExplorerSmartPart.ExplorerNodeContextMenuKey);
                ICommandBarControlTemplate folderMenu = commandBarHost.GetControlTemplate(category.ItemExplorerWorkItem.ItemExplorerSmartPart.ExplorerContextMenuKey);

                // die Tree menüeinträge müssen natürlich auf sichtbarkeit geprüft werden
                ICommandBarControlTemplate[] deletionTemplates = new ICommandBarControlTemplate[nodeMenu.ControlTemplates.Count];
                // The node menu's templates are copied to an array because entries are removed
                // during the loop.
                nodeMenu.ControlTemplates.CopyTo(deletionTemplates, 0);
                foreach (ICommandBarControlTemplate commandBarControlTemplate in deletionTemplates)
                {
                    // The menu template itself is skipped. Removed entries disappear from the host
                    // and from the node menu.
                    if (!commandBarControlTemplate.Equals(nodeMenu) && !CheckContextMenuItem(category, commandBarControlTemplate.Key))
                    {
                        commandBarHost.RemoveControlTemplate(commandBarControlTemplate);
                        if (nodeMenu.ControlTemplates.Contains(commandBarControlTemplate))
                        {
                            nodeMenu.RemoveControlTemplate(commandBarControlTemplate);
                        }
                    }
                }

                // Übersicht für Anwender anpassen /////////////////////////////////////////////////////////////////
                ICommandBarControlTemplate buttonMenu;
                // Only Simple categories get the settings, save, save-and-activate and reset
                // entries. Each entry is also registered as an action source and action.
                if (category.CustomizeMode == CustomizeMode.Simple)
                {
                    buttonMenu = commandBarHost.AddNewControlTemplate(ActionCustomizeCategoryConfigDialog, "Einstellungen Übersicht", CommandBarControlTemplateStyle.ControlsOnly);
                    buttonMenu.BeginGroup = true;
                    nodeMenu.AddControlTemplate(buttonMenu);
                    folderMenu.AddControlTemplate(buttonMenu);
                    this.AddActions(ActionCustomizeCategoryConfigDialog);

                    // Übersicht für alle Anwender speichern
                    buttonMenu = commandBarHost.AddNewControlTemplate(ActionCustomizeCategorySaveKanzlei, "Übersicht für alle Anwender speichern", CommandBarControlTemplateStyle.ControlsOnly);
                    // When the configuration dialog entry is locked, the save entry starts its own
                    // group, since that is where a visible group begins.
                    if (this.useCaseLockingManager.VerifyLock(ActionCustomizeCategoryConfigDialog, this.mainContextManager.MainContext))
                    {
                        buttonMenu.BeginGroup = true;
                    }

                    nodeMenu.AddControlTemplate(buttonMenu);
                    folderMenu.AddControlTemplate(buttonMenu);
                    this.AddActions(ActionCustomizeCategorySaveKanzlei);

                    // Übersicht für alle Anwender speichern + aktivieren
                    buttonMenu = commandBarHost.AddNewControlTemplate(ActionCustomizeCategorySaveKanzleiAndActivate, "Übersicht für alle Anwender speichern und aktivieren", CommandBarControlTemplateStyle.ControlsOnly);
                    nodeMenu.AddControlTemplate(buttonMenu);
                    folderMenu.AddControlTemplate(buttonMenu);
                    this.AddActions(ActionCustomizeCategorySaveKanzleiAndActivate);

                    // Übersicht auf Standard zurücksetzen
                    buttonMenu = commandBarHost.AddNewControlTemplate(ActionResetCategoryKanzlei, "Übersicht auf Standard zurücksetzen", CommandBarControlTemplateStyle.ControlsOnly);
                    // The same rule holds for the reset entry when the save entry is locked.
                    if (this.useCaseLockingManager.VerifyLock(ActionCustomizeCategorySaveKanzlei, this.mainContextManager.MainContext))
                    {
                        buttonMenu.BeginGroup = true;
                    }

                    nodeMenu.AddControlTemplate(buttonMenu);
                    folderMenu.AddControlTemplate(buttonMenu);
                    this.AddActions(ActionResetCategoryKanzlei);
                }
            }
        }

        /// <summary>
        /// Prüft, ob ein Kontextmenüeintrag angezeigt werden soll.
        /// </summary>
        /// <param name="category">Aktuelle ApplicationAreaCategory</param>
        /// <param name="key">Menü key</param>
        /// <returns>Ob das Menü in einem bestimmten Kontext sichtbar ist oder nicht</returns>
        private bool CheckContextMenuItem(ApplicationAreaCategory category, string key)
        {
            // Returns true for a null category or an empty key. Otherwise it hides the standard
            // tree commands this class does not offer, and hides editing commands when the
            // category cannot be customized or the configuration dialog is locked.
            if (category != null && !string.IsNullOrEmpty(key))
            {
                // Deactivate all Items in the please-use TreeMenu, cause we change it in our Code below
                // Deaktiviert alle Menüeintrage in der Please-Use-TreeMenu da diese weiter unten duch eigene ersetzt werden
                if (key == "Tree.NewLeaf" ||
                    key == "Tree.Copy" ||
                    key == "Tree.Cut" ||
                    key == "Tree.Paste" ||
                    key == "Tree.VisibilityDialog" ||
                    key == "Tree.Sheet" ||
                    key == "Tree.Settings" ||
                    key == "Tree.Reset" ||
                    key == "Tree.Hide" ||
                    key == "Tree.CopyTo" ||
                    key == "Tree.MoveTo")
                {
                    // These keys are always hidden, whatever the category or lock state.
                    return false;
                }

                // wenn die Übersicht nicht anpassbar ist, dann dann wird von den Tree Commands nur Open angezeigt
                // wenn die Übersicht anpassbar ist, dann wird sie allerdings auch nur angezeigt falls das nötige Recht für die Anpassung vorhanden ist
                if (category.CustomizeMode == CustomizeMode.None || this.useCaseLockingManager.VerifyLock(ActionCustomizeCategoryConfigDialog, this.mainContextManager.MainContext))
                {
                    // For example, "Tree.Delete" is hidden for a category with mode None, while
                    // "Tree.Rename" passes through.
                    if (key == "Tree.Delete" || key == "Tree.Folder" || key == "Tree.MoveDown" || key == "Tree.MoveUp" || key == "Tree.NewFolder" || key == "Tree.Reset")
                    {
                        return false;
                    }
                }
            }

            return true;
        }

        #endregion

        #region Settings Handling

        /// <summary>
        /// Hinzufügen von Preferences
        /// </summary>
        [ActionTarget(ActionCustomizeCategorySaveKanzlei)]
        public void OnActionTargetSaveKanzlei()
        {
            // Saves the current tree into the Kanzlei settings after the user confirms. Any answer
            // other than Yes, or an empty result, saves nothing.
            if (this.Status != WorkItemStatus.Terminated)
            {
                IMessageObject messageObject = this.messageManager.GetMessageObject("Torderel.Irw.Basis.44037");
                ReadOnlyCollection<object> result = this.messageManager.Show(messageObject);

                if (result.Count > 0 && (MessageResult)result[0] == MessageResult.Yes)
                {
                    HierarchicalCollection hcSettings = this.actCategory.ItemExplorerWorkItem.DataItem.DataProvider.ExplorerItems;
                    if (hcSettings != null)
                    {
                        // settingsChanged must be true here, or SaveSettings would not write
                        // anything.
                        this.settingsChanged = true;
                        this.SaveSettings(hcSettings, this.actCategory, CDUserSettings.Kanzlei);
                    }
                }
            }
        }

        /// <summary>
        /// Änderungen für alle Dienstleister übernehmen und aktiveren.
        /// ist im Grunde genommen eine Kopie von "OnActionTargetSaveKanzlei", jedoch wird die Pushversion
        /// über den Parameter "incKanzleiPushVersion" <code>true</code> übergeben.
        /// </summary>
        [ActionTarget(ActionCustomizeCategorySaveKanzleiAndActivate)]
        public void OnActionTargetSaveKanzleiAndUpdate()
        {
            // Same as the Kanzlei save, but the Kanzlei push version is raised by one.
            // ReadSettings then prefers the Kanzlei layout over older user layouts.
            if (this.Status != WorkItemStatus.Terminated)
            {
                IMessageObject messageObject = this.messageManager.GetMessageObject("Torderel.Irw.Basis.44041");
                ReadOnlyCollection<object> result = this.messageManager.Show(messageObject);
                if (result.Count > 0 && (MessageResult)result[0] == MessageResult.Yes)
                {
                    HierarchicalCollection hcSettings = this.actCategory.ItemExplorerWorkItem.DataItem.DataProvider.ExplorerItems;
                    if (hcSettings != null)
                    {
                        this.settingsChanged = true;
                        // For example, a push version of null becomes 1 and 3 becomes 4. Users
                        // whose own settings carry a lower push version then see the Kanzlei
                        // layout.
                        this.SaveSettings(hcSettings, this.actCategory, CDUserSettings.Kanzlei, incKanzleiPushVersion: true);
                    }
                }
            }
        }

        /// <summary>
        /// Öffnet den den Einstellungsdialog
        /// </summary>
        [ActionTarget(ActionCustomizeCategoryConfigDialog)]
        public void OnActionTargetConfigDialog()
        {
            // Opens the customize dialog for the current category with the current tree, or the
            // standard items, and the full category registry. A non-null result is saved to the
            // user settings and reloaded into the tree.
            if (Status != WorkItemStatus.Terminated)
            {
                ICustomizeCategoryWorkItem customizeCategoryWorkItem = (ICustomizeCategoryWorkItem)this.workItemManager.GetWorkItem(this, CustomizeCategoryWorkItemName);

                // Get current explorer items or use standard items.
                HierarchicalCollection currentlySelectedFunctions = this.actCategory.ItemExplorerWorkItem.DataItem.DataProvider.ExplorerItems;
                // If the tree has no collection, the standard items are handed over directly
                // rather than a copy.
                if (currentlySelectedFunctions == null)
                {
                    currentlySelectedFunctions = this.actCategory.StandardItems; // directly use 'IDW-Standard' instead of copy always IDW-Standard
                }

                // go to the Run Method of the customizeCategoryWorkItem-Object
                // Passing HierarchicalCollection, Category, compareFunction
                HierarchicalCollection result = customizeCategoryWorkItem.Run(currentlySelectedFunctions, this.actCategory, this.categories);
                if (result != null)
                {
                    this.settingsChanged = true;
                    this.SaveSettings(result, this.actCategory, CDUserSettings.UserResettable);
                    // The reload reads the settings again, so the tree shows the saved layout and
                    // the tooltip names the context it came from.
                    this.RefreshItemExplorer(this.actCategory); // if settings are available, configured hc will deliver these settings, otherwise the configured standard hc
                }

                ((WorkItemBase)customizeCategoryWorkItem).Terminate();

                // The dialog work item is terminated before the routes are rebuilt for the tree,
                // its work item and this work item, followed by a global status query.
                this.actionManager.UpdateActionTargetRoutes(this.actCategory.ItemExplorerWorkItem.ItemExplorerSmartPart.ExplorerTree);
                this.actionManager.UpdateActionStatusRoutes(this.actCategory.ItemExplorerWorkItem.ItemExplorerSmartPart.ExplorerTree);
                this.actionManager.UpdateActionTargetRoutes(this.actCategory.ItemExplorerWorkItem);
                this.actionManager.UpdateActionStatusRoutes(this.actCategory.ItemExplorerWorkItem);
                this.actionManager.UpdateActionTargetRoutes(this);
                this.actionManager.UpdateActionStatusRoutes(this);
                this.actionManager.QueryStatus();
            }
        }

        /// <summary>
        /// Resettet die Anwenderübersicht (Individuell) (zurück auf IDW-Standard)
        /// </summary>
        [ActionTarget(ActionResetCategoryIndividuell)]
        public void OnActionTargetResetCategory()
        {
            // Both reset actions share DeleteSettings, which asks for confirmation and decides
            // there which settings entry is removed.
            this.DeleteSettings(this.actCategory);
        }

        /// <summary>
        /// Resettet die Desktop-Struktur (Kanzlei)
        /// </summary>
        [ActionTarget(ActionResetCategoryKanzlei)]
        public void OnActionTargetResetCategoryKanzlei()
        {
            // Same path as the individual reset. Which context is removed depends on the lock
            // state and on the context the current layout came from.
            this.DeleteSettings(this.actCategory);
        }

        /// <summary>
        /// Fügt einen neuen Ordner an
        /// </summary>
        [ActionTarget("Tree.NewFolder")]
        public void OnActionTargetAddNewFolder()
        {
            // Inserts a new folder under the selected folder, or at root level otherwise. It then
            // starts inline editing and saves the layout.
            this.settingsChanged = true;
            HierarchicalCollectionItem hci;
            if (this.currentSelectedHi != null && this.currentSelectedHi.IsFolder)
            {
                // Den neuen Ordner als Kind einfügen, wenn gerade ein Ordner selektiert ist
                hci = new HierarchicalCollectionItem(this.currentSelectedHi.Children);
                this.CreateNewFolderPresentation(hci);
                this.currentSelectedHi.Children.Add(hci);
            }
            else
            {
                // Den neuen Ordner als Bruder in die RootCollection einfügen
                hci = new HierarchicalCollectionItem(this.actCategory.ItemExplorerWorkItem.DataItem.DataProvider.ExplorerItems);
                this.CreateNewFolderPresentation(hci);
                this.actCategory.ItemExplorerWorkItem.DataItem.DataProvider.ExplorerItems.Add(hci);
            }

            // The folder flag is set again after insertion, and editing starts on the new item so
            // it can be renamed at once.
            hci.IsFolder = true;
            this.actCategory.ItemExplorerWorkItem.ItemExplorerSmartPart.BeginEdit(hci);

            // The layout is saved right away, before the inline edit finishes.
            this.SaveSettings(this.actCategory.ItemExplorerWorkItem.DataItem.DataProvider.ExplorerItems, this.actCategory, CDUserSettings.UserResettable);
        }

        /// <summary>
        /// Läst den gerade im Tree ausgewählten Ordner/Knoten umbennen
        /// </summary>
        [ActionTarget("Tree.Rename")]
        public void OnActionTargetRename()
        {
            // Only folders can be renamed. A selected leaf or no selection does nothing.
            if (this.currentSelectedHi != null && this.currentSelectedHi.IsFolder)
            {
                this.settingsChanged = true;
                // Passing null starts editing on the tree's current item. The save runs right
                // after starting the edit.
                this.actCategory.ItemExplorerWorkItem.ItemExplorerSmartPart.BeginEdit(null);
                this.SaveSettings(this.actCategory.ItemExplorerWorkItem.DataItem.DataProvider.ExplorerItems, this.actCategory, CDUserSettings.UserResettable);
            }
        }

        /// <summary>
        /// Die ausgewählten Einträge im Tree nach oben verschieben
        /// </summary>
        [ActionTarget("Tree.MoveUp")]
        public void OnActionTargetMoveUp()
        {
            // Calls the item explorer's non-public MoveItemsOneStep with true for up. If the
            // method is not found, nothing moves, but the layout is still saved.
            this.settingsChanged = true;

            // Die Methode "MoveItemsOneStep" ist nicht öffentlich und wird daher per Reflection aufgerufen.
            MethodInfo mi = this.actCategory.ItemExplorerWorkItem.GetType().GetMethod("MoveItemsOneStep", BindingFlags.NonPublic | BindingFlags.Instance);
            if (mi != null)
            {
                mi.Invoke(this.actCategory.ItemExplorerWorkItem, new object[] { true });
            }

            this.actionManager.QueryStatus(this);
            this.SaveSettings(this.actCategory.ItemExplorerWorkItem.DataItem.DataProvider.ExplorerItems, this.actCategory, CDUserSettings.UserResettable);
        }

        /// <summary>
        /// Die ausgewählten Einträge im Tree nach unten verschieben
        /// </summary>
        [ActionTarget("Tree.MoveDown")]
        public void OnActionTargetMoveDown()
        {
            // Same reflection call with false for down. Here the save comes before the status
            // query, the reverse of the move-up order.
            this.settingsChanged = true;

            // Die Methode "MoveItemsOneStep" ist nicht öffentlich und wird daher per Reflection aufgerufen.
            MethodInfo mi = this.actCategory.ItemExplorerWorkItem.GetType().GetMethod("MoveItemsOneStep", BindingFlags.NonPublic | BindingFlags.Instance);
            if (mi != null)
            {
                mi.Invoke(this.actCategory.ItemExplorerWorkItem, new object[] { false });
            }

            this.SaveSettings(this.actCategory.ItemExplorerWorkItem.DataItem.DataProvider.ExplorerItems, this.actCategory, CDUserSettings.UserResettable);
            this.actionManager.QueryStatus(this);
        }

        /// <summary>
        /// Löscht den ausgewählten Eintrag (+Children)
        /// </summary>
        [ActionTarget("Tree.Delete")]
        public void OnActionTargetDelete()
        {
            // Removes the selected item and its children from the tree and saves the layout. With
            // no selection nothing is removed, but the dirty flag stays set.
            this.settingsChanged = true;
            if (this.currentSelectedHi != null)
            {
                this.actCategory.ItemExplorerWorkItem.RemoveItem(this.currentSelectedHi);
                this.SaveSettings(this.actCategory.ItemExplorerWorkItem.DataItem.DataProvider.ExplorerItems, this.actCategory, CDUserSettings.UserResettable);
            }
        }
        #endregion

        #region New Settings Handling

        /// <summary>
        /// After confirmation, removes the category's saved layout from the user or Kanzlei
        /// settings and reloads the tree from whatever settings remain, or from the standard items.
        /// </summary>
        private void DeleteSettings(ApplicationAreaCategory category)
        {
            string readSettingsContext;

            IMessageObject messageObject = this.messageManager.GetMessageObject("Torderel.Irw.Basis.44038");
            ReadOnlyCollection<object> result = this.messageManager.Show(messageObject);
            // Only an explicit No cancels. Any other answer, or an empty result, continues.
            if (result.Count > 0 && (MessageResult)result[0] == MessageResult.No)
            {
                return;
            }

            // Pending edits are written first so they are not lost between the prompt and the
            // reset.
            if (this.settingsChanged)
            {
                this.SaveSettings(this.actCategory.ItemExplorerWorkItem.DataItem.DataProvider.ExplorerItems, this.actCategory, CDUserSettings.UserResettable);
            }

            // Reading again refreshes currentSettings and currentSettingsKanzlei and reports which
            // context the current layout comes from.
            this.ReadSettings(category, CDUserSettings.UserResettable, out readSettingsContext);

            // Nothing is removed only when the Kanzlei save is locked and the current layout comes
            // from the Kanzlei context. In that case the tree is just reloaded below.
            if (!this.useCaseLockingManager.VerifyLock(ActionCustomizeCategorySaveKanzlei, this.mainContextManager.MainContext) || readSettingsContext != CDUserSettings.Kanzlei)
            {
                // User settings with categories are checked first. The Kanzlei entry for the
                // category is removed only when the user settings have none.
                if (this.currentSettings != null && this.currentSettings.Categories.Count > 0)
                {
                    CustomizeSettingsCategory categorySettings = this.currentSettings.ContainsCategory(category.Key);

                    if (categorySettings != null)
                    {
                        // remove the Settings Category
                        this.currentSettings.ContainsCategory(category.Key);
                        this.currentSettings.Categories.Remove(categorySettings);
                        this.currentSettings.IsDirty = true;
                        // Once the last category is removed, the whole settings entry is deleted
                        // instead of writing an empty list.
                        if (this.currentSettings.Categories.Count == 0)
                        {
                            this.sMgr.RemoveSettings(CDUserSettings.UserResettable, CustomizeCategorySettingsName, typeof(CustomizeSettings), true);
                        }
                        else
                        {
                            this.sMgr.WriteSettings(CDUserSettings.UserResettable, this.currentSettings, CustomizeCategorySettingsName);
                        }
                    }
                    else if (this.currentSettingsKanzlei != null)
                    {
                        // look for category in Kanzlei-settings
                        categorySettings = this.currentSettingsKanzlei.ContainsCategory(category.Key);
                        if (categorySettings != null)
                        {
                            this.currentSettingsKanzlei.Categories.Remove(categorySettings);
                            this.currentSettingsKanzlei.IsDirty = true;
                            if (this.currentSettingsKanzlei.Categories.Count == 0)
                            {
                                this.sMgr.RemoveSettings(CDUserSettings.Kanzlei, CustomizeCategorySettingsName, typeof(CustomizeSettings), true);
                            }
                            else
                            {
                                this.sMgr.WriteSettings(CDUserSettings.Kanzlei, this.currentSettingsKanzlei, CustomizeCategorySettingsName);
                            }
                        }
                    }
                }
                else if (this.currentSettingsKanzlei != null && this.currentSettingsKanzlei.Categories.Count > 0)
                {
                    // look for category in Kanzlei-settings
                    CustomizeSettingsCategory categorySettings = this.currentSettingsKanzlei.ContainsCategory(category.Key);
                    if (categorySettings != null)
                    {
                        this.currentSettingsKanzlei.Categories.Remove(categorySettings);
                        this.currentSettingsKanzlei.IsDirty = true;
                        if (this.currentSettingsKanzlei.Categories.Count == 0)
                        {
                            this.sMgr.RemoveSettings(CDUserSettings.Kanzlei, CustomizeCategorySettingsName, typeof(CustomizeSettings), true);
                        }
                        else
                        {
                            this.sMgr.WriteSettings(CDUserSettings.Kanzlei, this.currentSettingsKanzlei, CustomizeCategorySettingsName);
                        }
                    }
                }
            }

            // remove the collection and use standard category collection establish in the codemodel
            // read current settings again to set the correct tooltip
            HierarchicalCollection defaultCollection = this.ReadSettings(category, CDUserSettings.UserResettable, out readSettingsContext); // anwenderspezifisch
            // A null collection resets the tree to the standard items, and SetToolTip then clears
            // the tooltip.
            this.ResetItemExplorerWorkItem(category, defaultCollection);
            SetToolTip(category, readSettingsContext);

            this.UpdateActions();
        }

        /// <summary>
        /// Gives a new folder a presentation whose action key equals its new GUID key, so the
        /// folder has a unique key for expand state and saving. The item info then becomes both
        /// presentation and data.
        /// </summary>
        private void CreateNewFolderPresentation(HierarchicalCollectionItem item)
        {
            Guid newGuid = Guid.NewGuid();
            CustomizePresentation ip = new CustomizePresentation(newGuid.ToString());
            ip.ActionKey = ip.Key;
            ip.Text = Properties.Resource.NewFolder;
            ip.Visible = true;

            item.Presentation = ip;
            // The item info gets a separate GUID of its own and is bound to the current category,
            // so actCategory must be set.
            HierarchicalItemInfo hii = new HierarchicalItemInfo(Guid.NewGuid().ToString(), item, ip, this.actCategory, false) { Visible = true };
            item.Presentation = hii;
            item.Data = hii;
            item.IsFolder = true;
        }

        ///<summary>
        /// Speichert die Einstellungen inc. Kanzleiebene wenn nötig und den Kanzleipushstatus (für jeden Benutzer unabhängig)
        /// </summary>
        /// <param name="result">Collection mit Configuration</param>
        /// <param name="category">Actual Category</param>
        /// <param name="settingsContext">Context of the settings to store in</param>
        /// <param name="incKanzleiPushVersion">Version der Kanzlei einschalten?</param>
        private void SaveSettings(IEnumerable<HierarchicalCollectionItem> result, ApplicationAreaCategory category, string settingsContext, bool incKanzleiPushVersion = false)
        {
            // Writes the layout into either the user or the Kanzlei settings object, adding a
            // category entry or clearing the existing one's items. It writes only while
            // settingsChanged is true, and always clears that flag at the end.
            if (this.sMgr == null)
            {
                this.sMgr = this.Services.Get<ISettingsManager>();
            }

            // Saving to UserResettable needs an earlier ReadSettings that found user settings.
            // Without them, and for contexts other than Kanzlei, only the dirty flag is cleared.
            if (this.currentSettings != null && settingsContext == CDUserSettings.UserResettable)
            {
                // Speichern der Einstellungen
                CustomizeSettingsCategory item = this.currentSettings.ContainsCategory(category.Key);
                if (item == null)
                {
                    item = new CustomizeSettingsCategory { ApplicationCategory = category.Key };
                    this.currentSettings.Categories.Add(item);
                }
                else
                {
                    // An existing category entry gets a new empty collection, so the save replaces
                    // the old items instead of adding to them.
                    item.Collection = new CustomizeSettingsCollection();
                }

                this.currentSettings.SettingsContext = settingsContext;
                if (result != null && this.settingsChanged)
                {
                    this.currentSettings.IsDirty = true;
                    // The entry's category is set to actCategory's key, not the key of the
                    // category passed in.
                    item.ApplicationCategory = this.actCategory.Key;
                    this.SaveSettingsRecursive(item.Collection, result);

                    if (this.currentSettingsKanzlei != null)
                    {
                        // keep this.currentSettings up to date with the actual Kanzleisettings
                        if (this.currentSettingsKanzlei.KanzleiPushVersion != null && this.currentSettingsKanzlei.KanzleiPushVersion > 0)
                        {
                            // A positive Kanzlei push version is copied into the user settings.
                            // Personal settings saved after a push are then preferred again by
                            // ReadSettings.
                            this.currentSettings.KanzleiPushVersion = this.currentSettingsKanzlei.KanzleiPushVersion;
                        }
                    }

                    this.sMgr.WriteSettings(settingsContext, this.currentSettings, CustomizeCategorySettingsName);
                }
            }
            else if (settingsContext == CDUserSettings.Kanzlei)
            {
                // Kanzlei settings are created empty when none were read before.
                if (this.currentSettingsKanzlei == null)
                {
                    this.currentSettingsKanzlei = new CustomizeSettings();
                }

                // Speichern der Kanzleieinstellungen
                CustomizeSettingsCategory item = this.currentSettingsKanzlei.ContainsCategory(category.Key);
                if (item == null)
                {
                    item = new CustomizeSettingsCategory { ApplicationCategory = category.Key };
                    this.currentSettingsKanzlei.Categories.Add(item);
                }
                else
                {
                    item.Collection = new CustomizeSettingsCollection();
                }

                this.currentSettingsKanzlei.SettingsContext = settingsContext;
                if (result != null && this.settingsChanged)
                {
                    // the kanzleiPushStatus is only active if explicitly set through the user.
                    // When working with "personal" settings, this status will be kept as is (this.currentSettings.KanzleiPushVersion)!
                    if (incKanzleiPushVersion)
                    {
                        // The push version is raised only for the save-and-activate path, counting
                        // null as 0.
                        this.currentSettingsKanzlei.KanzleiPushVersion = (this.currentSettingsKanzlei.KanzleiPushVersion ?? 0) + 1;
                    }

                    this.currentSettingsKanzlei.IsDirty = true;
                    item.ApplicationCategory = this.actCategory.Key;

                    this.SaveSettingsRecursive(item.Collection, result);

                    // Anschlißend Settings schreiben
                    this.sMgr.WriteSettings(settingsContext, this.currentSettingsKanzlei, CustomizeCategorySettingsName);
                }
            }

            this.settingsChanged = false;
        }

        /// <summary>
        /// Writes each item as a settings entry with key, text, folder flag, action key, open mode,
        /// image data and expand state, then does the same for its children in document order.
        /// </summary>
        private void SaveSettingsRecursive(CustomizeSettingsCollection settings, IEnumerable<HierarchicalCollectionItem> collection)
        {
            if (settings == null)
            {
                settings = new CustomizeSettingsCollection();
            }

            // Include the children of this item
            foreach (HierarchicalCollectionItem hierarchicalCollectionItem in collection)
            {
                CustomizeSettingsItem item = new CustomizeSettingsItem
                {
                    Key = hierarchicalCollectionItem.UniqueKey.ToString(),
                    Text = hierarchicalCollectionItem.Presentation.Text,
                    IsFolder = hierarchicalCollectionItem.IsFolder
                };

                // The action key and open mode come from the item info if there is one, else from
                // a customize presentation, else from the presentation key with open mode "e".
                if (hierarchicalCollectionItem.Data is HierarchicalItemInfo hii)
                {
                    item.ActionKey = hii.ActionKey;
                    item.OpenMode = hii.OpenModes;
                    item.ForceImage = hii.ForceImage;
                    item.ForceImageResourceDataHandlerRef = hii.ResourceDataHandlerRef;
                }
                else if (hierarchicalCollectionItem.Presentation is CustomizePresentation presentation)
                {
                    item.ActionKey = presentation.ActionKey;
                    item.OpenMode = presentation.OpenMode;
                }
                else
                {
                    item.ActionKey = hierarchicalCollectionItem.Presentation.Key;
                    item.OpenMode = "e";
                }

                item.Expanded = hierarchicalCollectionItem.Expanded;

                settings.Children.Add(item);

                // We need to recursively add the child items too since we will need to set
                // their parent prior to adding them to the parent collection
                this.SaveSettingsRecursive(item.Children, hierarchicalCollectionItem.Children);
            }
        }

        /// <summary>
        /// Action key used to match folders for expand state: the item info's key, then a customize
        /// presentation's key, then the presentation key.
        /// </summary>
        private static string GetItemActionKey(HierarchicalCollectionItem item)
        {
            if (item.Data is HierarchicalItemInfo hii)
            {
                return hii.ActionKey;
            }

            CustomizePresentation cp = item.Presentation as CustomizePresentation;
            return cp != null ? cp.ActionKey : item.Presentation.Key;
        }

        /// <summary>
        /// Rebuilds and writes expand state for every registered category, not only the one that
        /// changed. It does nothing when the UserResettable context is not configured.
        /// </summary>
        private void SaveSettingsExpand()
        {
            if (!this.IsUserResetableContextConfigured())
            {
                return;
            }

            foreach (ApplicationAreaCategory appAreaCategory in this.categories.Values)
            {
                ExpandDataCategories expandDataCategories = null;
                // The first call creates the settings object. Later calls clear and refill each
                // category's existing entry.
                if (this.expandTreeSettings == null)
                {
                    this.expandTreeSettings = new ExpandTreeSettings();
                }
                else
                {
                    foreach (ExpandDataCategories dataCategories in this.expandTreeSettings.Categories)
                    {
                        if (appAreaCategory.Key == dataCategories.CategoryName)
                        {
                            expandDataCategories = dataCategories;
                            expandDataCategories.ExpandData.Clear();
                            break;
                        }
                    }
                }

                // Categories without an entry get a new one. A category whose tree is not built
                // yet keeps an empty entry.
                if (expandDataCategories == null)
                {
                    expandDataCategories = new ExpandDataCategories { CategoryName = appAreaCategory.Key };
                    this.expandTreeSettings.Categories.Add(expandDataCategories);
                }

                if (appAreaCategory.ItemExplorerWorkItem != null)
                {
                    this.SaveSettingsExpandRecursive(appAreaCategory.ItemExplorerWorkItem.DataItem.DataProvider.ExplorerItems, expandDataCategories);
                }
            }

            const string ExpandSettingsName = CustomizeCategorySettingsName + ".CustomizeExpandSettings";
            // The expand state goes to a separate settings entry in the UserResettable context.
            this.sMgr.WriteSettings(CDUserSettings.UserResettable, this.expandTreeSettings, ExpandSettingsName);
        }

        /// <summary>
        /// Adds one entry per folder, at any depth, with its action key and Expanded value. Leaves
        /// are visited only to reach their children.
        /// </summary>
        private void SaveSettingsExpandRecursive(HierarchicalCollection hierarchicalCollection, ExpandDataCategories expandDataCategories)
        {
            foreach (HierarchicalCollectionItem item in hierarchicalCollection)
            {
                if (item.IsFolder)
                {
                    expandDataCategories.ExpandData.Add(new ExpandData(GetItemActionKey(item), item.Expanded));
                }

                this.SaveSettingsExpandRecursive(item.Children, expandDataCategories);
            }
        }

        /// <summary>
        /// Compares the category's standard items with the snapshot stored for them and adds items
        /// missing from the snapshot to the user's collection. The snapshot is then refreshed.
        /// </summary>
        private void CheckNewMenuItems(ApplicationAreaCategory category, HierarchicalCollection hc)
        {
            // An absent snapshot entry raises an exception through NotPresentBehavior.Exception.
            // SelectExplorerItems catches it and reads the layout again.
            CustomizeSettings settings = this.sMgr.ReadSettings<CustomizeSettings>(CDUserSettings.UserResettable, CustomizeFunctionsSettingsName, false, FW.SettingsModel.NotPresentBehavior.Exception, false);
            CustomizeSettingsCategory categorySettings = settings.ContainsCategory(string.Concat("IRWStandardItems", category.Key));

            ISpecificEnvironmentService irwSpecificEnvironmentService = this.Services.Get<ISpecificEnvironmentService>();

            // Without a snapshot for this category, the current standard items are stored as the
            // snapshot and nothing is merged.
            if (categorySettings == null)
            {
                // if no old category is present take the actual standarditems and save settings 
                categorySettings = new CustomizeSettingsCategory { ApplicationCategory = string.Concat("IRWStandardItems", category.Key) };
                settings.Categories.Add(categorySettings);
                settings.Component = irwSpecificEnvironmentService.GetComponentIdDerivat();
                settings.ComponentVersion = irwSpecificEnvironmentService.GetBuildNumberDerivat().ToString(CultureInfo.InvariantCulture);

                this.SaveSettingsRecursive(categorySettings.Collection, category.StandardItems);
                settings.IsDirty = true;
                this.sMgr.WriteSettings(CDUserSettings.UserResettable, settings, CustomizeFunctionsSettingsName);
            }
            else
            {
                // if settings are available check for newly created standarditems
                HierarchicalCollection compareResult = new HierarchicalCollection();
                using (TraceScope traceScope = new TraceScope(OPCode.General.Start, ObjectId.None, "ApplicationAreaExplorerWorkItem"))
                {
                    // Collects every standard item, at any depth, whose action key is not found
                    // anywhere in the snapshot.
                    this.CompareSettingsToHc(category.StandardItems, categorySettings.Collection, ref compareResult);
                    traceScope.Done();
                }

                if (compareResult.Count > 0)
                {
                    // it's likely the "old" standarditems have a subitem which is now a folder, and newly created 
                    // subitems which point to the "old" folder's action, in this case the "old" functions should 
                    // not be deleted but be reinserted in the folder in which they appear in the new standarditems
                    this.FindBestPlace(compareResult, hc, category.StandardItems);

                    // then immediately add the newly created standarditems at the end of the collection
                    for (int i = 0; i < compareResult.Count; i++)
                    {
                        // Items still left after placement are appended at root level and made
                        // visible.
                        hc.Add(compareResult[i]);
                        compareResult[i].Presentation.Visible = true;
                    }

                    // Marks the layout as dirty, so the next SaveSettings call writes the merged
                    // tree.
                    this.settingsChanged = true;

                    // save in settings reflect changes in the xml file
                    settings.Categories.Remove(categorySettings);
                    categorySettings = new CustomizeSettingsCategory();
                    this.SaveSettingsRecursive(categorySettings.Collection, category.StandardItems);
                    categorySettings.ApplicationCategory = string.Concat("IRWStandardItems", category.Key);
                    settings.Categories.Add(categorySettings);
                    settings.Component = irwSpecificEnvironmentService.GetComponentIdDerivat();
                    settings.ComponentVersion = irwSpecificEnvironmentService.GetBuildNumberDerivat().ToString(CultureInfo.InvariantCulture);

                    settings.IsDirty = true;
                    this.sMgr.WriteSettings(CDUserSettings.UserResettable, settings, CustomizeFunctionsSettingsName);
                }
            }
        }

        /// <summary>
        /// Walks the user's tree depth first. At each folder it moves new items whose parent in the
        /// standard tree has the folder's text into that folder, and removes each moved item from
        /// compareResult.
        /// </summary>
        private void FindBestPlace(HierarchicalCollection compareResult, HierarchicalCollection indivTree, HierarchicalCollection standardTree)
        {
            // for each item of the compare result collection check if it's more likely to find the own parent
            // through the new standard menu items structure than just add it on the end of the collection
            foreach (HierarchicalCollectionItem indivItem in indivTree)
            {
                if (indivItem.IsFolder)
                {
                    // for each item of the compare result collection check if it has an old parent
                    // the old parent is not the immediate parent but the folder in which the 
                    // parents old functions are contained
                    int count = compareResult.Count;
                    for (int j = 0; j < count; j++)
                    {
                        // The parent is found by text, using FindParentFromCollection against the
                        // standard tree.
                        HierarchicalCollectionItem realParent = this.FindParentFromCollection(standardTree, compareResult[0]);
                        if (realParent != null && realParent.Presentation.Text == indivItem.Presentation.Text)
                        {
                            indivItem.Children.Add(compareResult[0]);
                            compareResult[0].Presentation.Visible = true;
                            compareResult.RemoveAt(0);
                        }
                    }
                }

                // Descends into every item, so folders at all depths are tried.
                this.FindBestPlace(compareResult, indivItem.Children, standardTree);
            }
        }

        /// <summary>
        /// Returns the first item, depth first, that has a direct child with the same presentation
        /// text as searchItem, or null when there is none.
        /// </summary>
        private HierarchicalCollectionItem FindParentFromCollection(HierarchicalCollection collection, HierarchicalCollectionItem searchItem)
        {
            foreach (HierarchicalCollectionItem child in collection)
            {
                foreach (HierarchicalCollectionItem checkParent in child.Children)
                {
                    if (searchItem.Presentation.Text == checkParent.Presentation.Text)
                    {
                        return child;
                    }
                }

                HierarchicalCollectionItem result = this.FindParentFromCollection(child.Children, searchItem);
                if (result != null)
                {
                    return result;
                }
            }

            return null;
        }

        /// <summary>
        /// Depth first over the standard items: each item not found in the snapshot is added to
        /// compareResult, and its children are checked as well.
        /// </summary>
        private void CompareSettingsToHc(IEnumerable<HierarchicalCollectionItem> hierarchicalCollection, CustomizeSettingsCollection customizeSettingsCollection, ref HierarchicalCollection compareResult)
        {
            // recursively check each standarditem function with the collection read from settings
            foreach (HierarchicalCollectionItem item in hierarchicalCollection)
            {
                if (!this.CompareSettingsItemToHc(item, customizeSettingsCollection))
                {
                    compareResult.Add(item);
                }

                this.CompareSettingsToHc(item.Children, customizeSettingsCollection, ref compareResult);
            }
        }

        /// <summary>
        /// Searches the whole snapshot tree for an entry with the item's action key. An item whose
        /// data is not a HierarchicalItemInfo matches no entry.
        /// </summary>
        private bool CompareSettingsItemToHc(HierarchicalCollectionItem item, CustomizeSettingsCollection customizeSettingsCollection)
        {
            foreach (CustomizeSettingsItem subItem in customizeSettingsCollection.Children)
            {
                if (item.Data is HierarchicalItemInfo hii && hii.ActionKey == subItem.ActionKey)
                {
                    return true;
                }

                if (this.CompareSettingsItemToHc(item, subItem.Children))
                {
                    return true;
                }
            }

            return false;
        }
        #endregion

        #region Explorer Handling
        /// <summary>
        /// Clones each item with a fresh unique key, a new item info and a status binding. Folders
        /// are always added; leaves only when the configuration manager accepts their action key.
        /// Children are copied recursively.
        /// </summary>
        private void CopyHc(IEnumerable<HierarchicalCollectionItem> original, HierarchicalCollection copy)
        {
            foreach (HierarchicalCollectionItem item in original)
            {
                HierarchicalCollectionItem newItem = item.CloneContentOnly();

                newItem.IsFolder = item.IsFolder;
                newItem.Executable = item.Executable;
                newItem.Presentation = item.Presentation;

                HierarchicalItemInfo hii = (HierarchicalItemInfo)item.Data;
                // The new item info gets a new GUID as key and keeps the source's action key,
                // category, open modes and image flag.
                HierarchicalItemInfo information = new HierarchicalItemInfo(hii.ActionKey, newItem, item.Presentation, hii.Category, hii.ForceImage) { OpenModes = hii.OpenModes, Key = Guid.NewGuid().ToString() };
                newItem.Data = information;

                // Leaves get an action status binding. Folders and empty action keys are skipped
                // inside the called method.
                this.AddActionStatusBindingToHierarchicalCollectionItem(newItem, information.ActionKey);

                // The item info replaces the presentation that was assigned a few lines above, so
                // both Presentation and Data point to it.
                newItem.Presentation = information;

                newItem.Expanded = item.Expanded;
                newItem.UIControl = item.UIControl;
                newItem.UniqueKey = Guid.NewGuid();
                newItem.Presentation.Visible = true;

                if (newItem.IsFolder)
                {
                    copy.Add(newItem);
                }
                else if (this.konfigManager.CheckActionKey(information.ActionKey))
                {
                    copy.Add(newItem);
                }

                if (newItem.Children.Count > 0)
                {
                    newItem.IsFolder = true;
                }

                this.CopyHc(item.Children, newItem.Children);
            }
        }

        /// <summary>
        /// Loads the saved layout into the tree, or the standard items when no layout exists, and
        /// updates the page tooltip either way.
        /// </summary>
        private void RefreshItemExplorer(ApplicationAreaCategory category)
        {
            string readSettingsContext;
            HierarchicalCollection settingsCollection = this.ReadSettings(category, CDUserSettings.UserResettable, out readSettingsContext);
            if (settingsCollection != null)
            {
                this.ResetItemExplorerWorkItem(category, settingsCollection);
                SetToolTip(category, readSettingsContext);
            }
            else
            {
                category.ItemExplorerWorkItem.RemoveAllItems();
                this.CopyHc(category.StandardItems, category.ItemExplorerWorkItem.DataItem.DataProvider.ExplorerItems);
                SetToolTip(category, readSettingsContext);
            }
        }

        /// <summary>
        /// The tooltip names the context the layout came from: UserResettable and Kanzlei have
        /// their own resource texts, and any other value, including null, clears it.
        /// </summary>
        private static void SetToolTip(ApplicationAreaCategory category, string readSettingsContext)
        {
            string toolTip = null;
            switch (readSettingsContext)
            {
                case CDUserSettings.UserResettable:
                    {
                        toolTip = Properties.Resource.CustomizedOverview;
                        break;
                    }

                case CDUserSettings.Kanzlei:
                    {
                        toolTip = Properties.Resource.KanzleiOverview;
                        break;
                    }
            }

            ((UltraExplorerBarGroup)category.ObjectExplorerHostPage.PlatformObject).ToolTipText = toolTip;
        }

        /// <summary>
        /// Clears the tree, then loads either the standard items for a null collection or the given
        /// collection after configuring it, and ends with a global status query.
        /// </summary>
        private void ResetItemExplorerWorkItem(ApplicationAreaCategory category, IEnumerable<HierarchicalCollectionItem> hc)
        {
            category.ItemExplorerWorkItem.RemoveAllItems();
            if (hc == null)
            {
                this.LoadStandardExplorerItems(category);
            }
            else
            { // customized explorer items
                this.ConfigureHc(hc, category);
                this.CopyHc(hc, category.ItemExplorerWorkItem.DataItem.DataProvider.ExplorerItems);
            }

            this.actionManager.QueryStatus();
        }

        /// <summary>
        /// Gives each item, at any depth, an item info that becomes both its presentation and its
        /// data. The action key comes from a customize presentation if there is one, else from the
        /// presentation key.
        /// </summary>
        private void ConfigureHc(IEnumerable<HierarchicalCollectionItem> hc, ApplicationAreaCategory category)
        {
            foreach (HierarchicalCollectionItem hierarchicalCollectionItem in hc)
            {
                CustomizePresentation presentation = hierarchicalCollectionItem.Presentation as CustomizePresentation;
                HierarchicalItemInfo hii;

                // kompatibilitätsschicht //
                if (presentation != null && presentation.ActionKey == null)
                {
                    // A null or empty action key falls back to the presentation key.
                    presentation.ActionKey = presentation.Key;  // ID-Kompat!!
                }

                // or specially configured HierarchicalCollectionItem 
                if (presentation != null)
                {
                    // WorkItem opens
                    if (string.IsNullOrEmpty(presentation.ActionKey))
                    {
                        presentation.ActionKey = presentation.Key; // ID-Kompat!!
                    }

                    // The open mode and image flag come from the customize presentation, and the
                    // item info key is set to the presentation key.
                    hii = new HierarchicalItemInfo(presentation.ActionKey, hierarchicalCollectionItem, presentation, category, presentation.ForceImage) { OpenModes = presentation.OpenMode };
                    hierarchicalCollectionItem.Data = hii;

                    // kompatibilitätsschicht //
                    hii.Key = presentation.Key;
                }
                else
                {
                    // default HierarchicalCollectionItem known from dataprovider
                    hii = new HierarchicalItemInfo(hierarchicalCollectionItem.Presentation.Key, hierarchicalCollectionItem, hierarchicalCollectionItem.Presentation, category, false) { OpenModes = "e", Visible = true };
                    // Items without a customize presentation use their presentation key as action
                    // key, open mode "e", and are visible.
                    hierarchicalCollectionItem.Presentation = hii;
                }

                // put information to extra class
                hierarchicalCollectionItem.Presentation = hii;

                hierarchicalCollectionItem.Data = hii;

                // recursive configure of child items, reading of settings
                this.ConfigureHc(hierarchicalCollectionItem.Children, category);
            }
        }

        /// <summary>
        /// Returns the user layout only if it holds an entry for the category and its push version
        /// is not lower than the Kanzlei push version. Otherwise it returns the Kanzlei layout or
        /// null. readSettingsContext tells which was used.
        /// </summary>
        private HierarchicalCollection ReadSettings(ApplicationAreaCategory category, string settingsContext, out string readSettingsContext)
        {
            if (this.sMgr == null)
            {
                this.sMgr = this.Services.Get<ISettingsManager>();
            }

            // Absent user settings raise an exception from the settings manager through
            // NotPresentBehavior.Exception.
            this.currentSettings = this.sMgr.ReadSettings<CustomizeSettings>(settingsContext, CustomizeCategorySettingsName, true, FW.SettingsModel.NotPresentBehavior.Exception, false);
            if (this.currentSettings != null)
            {
                // always read Kanzleisettings - Kanzleipushversions must always be untouched
                this.ReadKanzleiSettings(category, out readSettingsContext);

                // Missing push versions count as 0. For example, user 2 and Kanzlei 3 fall back to
                // the Kanzlei layout, while user 3 and Kanzlei 3 keep the user layout.
                int pushVersionAllUsers = this.currentSettings.KanzleiPushVersion ?? 0;
                int actKanzleiPushVersion = this.currentSettingsKanzlei != null && this.currentSettingsKanzlei.KanzleiPushVersion.HasValue ? this.currentSettingsKanzlei.KanzleiPushVersion.Value : 0;

                // The context is taken from the stored settings object, which SaveSettings set to
                // the context it wrote.
                readSettingsContext = this.currentSettings.SettingsContext;
                HierarchicalCollection hCollectionSettingsUser = new HierarchicalCollection();
                CustomizeSettingsCategory item = this.currentSettings.ContainsCategory(category.Key);

                // compare Kanzleipushversion in any case, takes care of a situation if the customer has deactivate an 
                // internal update version
                if (item != null && actKanzleiPushVersion <= pushVersionAllUsers)
                {
                    this.ReadSettingsRecursive(item.Collection, hCollectionSettingsUser);
                    SetToolTip(category, readSettingsContext);
                    return hCollectionSettingsUser;
                }

                return this.ReadKanzleiSettings(category, out readSettingsContext);
            }

            return this.ReadKanzleiSettings(category, out readSettingsContext);
        }

        /// <summary>
        /// Kanzlei settings are created when absent through NotPresentBehavior.CreateNew. The
        /// result is null, with a null context, when they hold no entry for the category.
        /// </summary>
        private HierarchicalCollection ReadKanzleiSettings(ApplicationAreaCategory category, out string readSettingsContext)
        {
            this.currentSettingsKanzlei = this.sMgr.ReadSettings<CustomizeSettings>(CDUserSettings.Kanzlei, CustomizeCategorySettingsName, true, FW.SettingsModel.NotPresentBehavior.CreateNew, false);
            if (this.currentSettingsKanzlei != null)
            {
                readSettingsContext = this.currentSettingsKanzlei.SettingsContext;
                HierarchicalCollection hCollectionSettingsKanzlei = new HierarchicalCollection();
                CustomizeSettingsCategory itemKanzlei = this.currentSettingsKanzlei.ContainsCategory(category.Key);

                if (itemKanzlei != null)
                {
                    this.ReadSettingsRecursive(itemKanzlei.Collection, hCollectionSettingsKanzlei);
                    SetToolTip(category, readSettingsContext);
                    return hCollectionSettingsKanzlei;
                }
            }

            readSettingsContext = null;
            return null;
        }

        /// <summary>
        /// Builds collection items from settings entries, depth first. Each item gets a customize
        /// presentation with a new GUID key and the saved text, open mode, action key and expand
        /// and folder flags.
        /// </summary>
        private void ReadSettingsRecursive(CustomizeSettingsCollection cs, HierarchicalCollection hc)
        {
            // recursively check each standarditem from the settings compare settings with hc
            foreach (CustomizeSettingsItem child in cs.Children)
            {
                HierarchicalCollectionItem item = new HierarchicalCollectionItem(hc);
                CustomizePresentation presentation = new CustomizePresentation(Guid.NewGuid().ToString());
                if (child.ActionKey != null)
                {
                    presentation.ActionKey = child.ActionKey;
                }

                presentation.Text = child.Text;
                presentation.OpenMode = child.OpenMode;

                // A forced image is restored only when a resource reference was saved. The image
                // comes from a presentation lookup that is refreshed when it has no image yet.
                if (child.ForceImage)
                {
                    if (!string.IsNullOrEmpty(child.ForceImageResourceDataHandlerRef))
                    {
                        presentation.ResourceDataHandlerRef = child.ForceImageResourceDataHandlerRef;
                        presentation.ForceImage = child.ForceImage;

                        IPresentation presentationHack = this.GetPresentation(child.ActionKey, child.ForceImageResourceDataHandlerRef);
                        if (presentationHack.Image == null)
                        {
                            presentationHack.Update();
                        }

                        presentation.Image = presentationHack.Image;
                    }
                }

                item.Presentation = presentation;
                item.Expanded = child.Expanded;
                item.IsFolder = child.IsFolder;

                hc.Add(item);

                // recursive
                this.ReadSettingsRecursive(child.Children, item.Children);
            }
        }

        #endregion

        #region Explorer Utilities

        /// <summary>
        /// Binding der Logik an den Actionstatus des Trees
        /// </summary>
        /// <param name="hierarchicalCollectionItem">Item welches ein lokales binding bekommt</param>
        /// <param name="actionKey">der Key für die ausführende Action</param>
        private void AddActionStatusBindingToHierarchicalCollectionItem(HierarchicalCollectionItem hierarchicalCollectionItem, string actionKey)
        {
            // Binds a leaf item to its action's status, creating the action source and action when
            // they do not exist. The adapter is kept on the item info so CheckExecutionAllowed can
            // consult it.
            if (!string.IsNullOrEmpty(actionKey) && !hierarchicalCollectionItem.IsFolder)
            {
                IActionSource actionSource = this.actionSourceHost.GetActionSource(actionKey) ?? this.actionSourceHost.AddNewActionSource(actionKey);
                IAction action = this.actionManager.GetAction(actionKey) ?? this.actionManager.AddNewAction(actionKey);
                ActionStatusAdapterHierarchicalItem actionStatusAdapter = new ActionStatusAdapterHierarchicalItem(hierarchicalCollectionItem, action, KonfigurationsManagerSetup.DefaultStatusTree, actionSource);
                // Forces status updates on every binding of the source, including the new one.
                actionSource.AlwaysForceActionStatusBindingsUpdate = true;
                actionSource.AddNewActionStatusBinding(actionStatusAdapter);
                ((IHierarchicalItemInfo)hierarchicalCollectionItem.Data).ActionStatusAdapter = actionStatusAdapter;
            }
        }

        #endregion

        #region Explorer Status Logic

        /// <summary>
        /// Actionstatus Save Kanzlei bzw. SaveKanzlei&amp;Activate
        /// </summary>
        /// <param name="status"></param>
        [ActionStatus(ActionCustomizeCategorySaveKanzlei)]
        [ActionStatus(ActionCustomizeCategorySaveKanzleiAndActivate)]
        [SuppressMessage("Microsoft.Design", "CA1062:Validate arguments of public methods", MessageId = "0", Justification = "Wird verworfen!!")]
        public void OnActionStatusCustomizeCategorySaveKanzlei(CommandStatusQueryResult status)
        {
            // IAT-3535 ReadOnly durch Rechteprüfung ersetzt // IAT-3538 UseCaseLocking implementiert
            if (status == null)
            {
                return;
            }

            // Visible only for a customizable current category while the panel is attached. The
            // lock manager then sets the status; otherwise it is hidden and disabled. Both save
            // actions share this status.
            if (this.actCategory != null && this.actCategory.CustomizeMode != CustomizeMode.None && this.isToolWindowHostAttached)
            {
                this.useCaseLockingManager.VerfiyLock(ActionCustomizeCategorySaveKanzlei, this.mainContextManager.MainContext, status);
            }
            else
            {
                status.Visible = false;
                status.Executable = false;
            }
        }

        /// <summary>
        /// Actionstatus Reset Category
        /// </summary>
        /// <param name="status"></param>
        [ActionStatus(ActionResetCategoryIndividuell)]
        [SuppressMessage("Microsoft.Design", "CA1062:Validate arguments of public methods", MessageId = "0", Justification = "Wird verworfen!!")]
        public void OnActionStatusResetCategoryIndividuell(CommandStatusQueryResult status)
        {
            // IAT-3535 ReadOnly durch Rechteprüfung ersetzt // IAT-3538 UseCaseLocking implementiert
            if (status == null)
            {
                return;
            }

            // Same rule as the save status, applied to the individual reset key.
            if (this.actCategory != null && this.actCategory.CustomizeMode != CustomizeMode.None && this.isToolWindowHostAttached)
            {
                this.useCaseLockingManager.VerfiyLock(ActionResetCategoryIndividuell, this.mainContextManager.MainContext, status);
            }
            else
            {
                status.Visible = false;
                status.Executable = false;
            }
        }

        /// <summary>
        /// Actionstatus Configure Category
        /// </summary>
        /// <param name="status"></param>
        [ActionStatus(ActionCustomizeCategoryConfigDialog)]
        [SuppressMessage("Microsoft.Design", "CA1062:Validate arguments of public methods", MessageId = "0", Justification = "Wird verworfen!!")]
        public void OnActionStatusConfigDialog(CommandStatusQueryResult status)
        {
            // IAT-3535 ReadOnly durch Rechteprüfung ersetzt // IAT-3538 UseCaseLocking implementiert
            if (status == null)
            {
                return;
            }

            // Same rule for the configuration dialog entry.
            if (this.actCategory != null && this.actCategory.CustomizeMode != CustomizeMode.None && this.isToolWindowHostAttached)
            {
                this.useCaseLockingManager.VerfiyLock(ActionCustomizeCategoryConfigDialog, this.mainContextManager.MainContext, status);
            }
            else
            {
                status.Visible = false;
                status.Executable = false;
            }
        }

        /// <summary>
        /// Actionstatus Tree-NewFolder
        /// </summary>
        /// <param name="status"></param>
        [ActionStatus("Tree.NewFolder")]
        [SuppressMessage("Microsoft.Design", "CA1062:Validate arguments of public methods", MessageId = "0", Justification = "Wird verworfen!!")]
        public void OnActionStatusNewFolder(CommandStatusQueryResult status)
        {
            if (status == null)
            {
                return;
            }

            // Offered for customizable categories when nothing is selected or a folder is
            // selected, which matches where OnActionTargetAddNewFolder inserts. The attach state
            // is not checked here.
            if (this.actCategory != null && this.actCategory.CustomizeMode != CustomizeMode.None && (this.currentSelectedHi == null || this.currentSelectedHi.IsFolder))
            {
                this.useCaseLockingManager.VerfiyLock("Tree.NewFolder", this.mainContextManager.MainContext, status);
            }
            else
            {
                status.Visible = false;
                status.Executable = false;
            }
        }

        /// <summary>
        /// Actionstatus Reset Kanzlei
        /// </summary>
        /// <param name="status"></param>
        [ActionStatus(ActionResetCategoryKanzlei)]
        [SuppressMessage("Microsoft.Design", "CA1062:Validate arguments of public methods", MessageId = "0", Justification = "Wird verworfen!!")]
        public void OnActionStatusResetCategoryKanzlei(CommandStatusQueryResult status)
        {
            // IAT-3535 ReadOnly durch Rechteprüfung ersetzt // IAT-3538 UseCaseLocking implementiert
            if (status == null)
            {
                return;
            }

            // Depends only on the current category being customizable. Unlike the other reset, the
            // attach state is not checked.
            if (this.actCategory != null && this.actCategory.CustomizeMode != CustomizeMode.None)
            {
                this.useCaseLockingManager.VerfiyLock(ActionResetCategoryKanzlei, this.mainContextManager.MainContext, status);
            }
            else
            {
                status.Visible = false;
                status.Executable = false;
            }
        }

        /// <summary>
        /// Actionstatus Rename
        /// </summary>
        /// <param name="status"></param>
        [ActionStatus("Tree.Rename")]
        public void OnActionStatusRename(CommandStatusQueryResult status)
        {
            // IAT-3535 ReadOnly durch Rechteprüfung ersetzt // IAT-3538 UseCaseLocking implementiert
            if (this.currentSelectedHi != null && this.currentSelectedHi.IsFolder && this.currentSelectedItem.Category.CustomizeMode != CustomizeMode.None)
            {
                // Rename is offered only for a selected folder in a customizable category, with
                // the lock manager setting the status.
                this.useCaseLockingManager.VerfiyLock("Tree.Rename", this.mainContextManager.MainContext, status);
            }
            else
            {
                status.Visible = false;
                status.Executable = false;
            }
        }

        /// <summary>
        /// Actionstatus MoveUp
        /// </summary>
        /// <param name="status"></param>
        [ActionStatus("Tree.MoveUp")]
        public void OnActionStatusMoveUpStatus(CommandStatusQueryResult status)
        {
            // Visible for any selection in a customizable category. It is executable when the item
            // explorer reports that moving up is possible, without a lock check.
            if (this.currentSelectedHi != null && this.currentSelectedItem.Category.CustomizeMode != CustomizeMode.None)
            {
                status.Visible = true;
                status.Executable = this.currentSelectedItem.Category.ItemExplorerWorkItem.ControlData.MoveItemUpPossible;
            }
            else
            {
                status.Visible = false;
                status.Executable = false;
            }
        }

        /// <summary>
        /// Actionstatus MoveDown
        /// </summary>
        /// <param name="status"></param>
        [ActionStatus("Tree.MoveDown")]
        public void OnActionStatusMoveDownStatus(CommandStatusQueryResult status)
        {
            // Same rule as move up, using the move-down flag.
            if (this.currentSelectedHi != null && this.currentSelectedItem.Category.CustomizeMode != CustomizeMode.None)
            {
                status.Visible = true;
                status.Executable = this.currentSelectedItem.Category.ItemExplorerWorkItem.ControlData.MoveItemDownPossible;
            }
            else
            {
                status.Visible = false;
                status.Executable = false;
            }
        }

        /// <summary>
        /// Actionstatus CopyTo
        /// </summary>
        /// <param name="status"></param>
        [ActionStatus("Tree.CopyTo")]
        public void OnActionStatusCopyTo(CommandStatusQueryResult status)
        {
            // Visible through the lock manager for any selection in a customizable category.
            // CheckContextMenuItem still removes this entry from the node menu.
            if (this.currentSelectedHi != null && this.currentSelectedItem.Category.CustomizeMode != CustomizeMode.None)
            {
                this.useCaseLockingManager.VerfiyLock("Tree.CopyTo", this.mainContextManager.MainContext, status);
            }
            else
            {
                status.Visible = false;
                status.Executable = false;
            }
        }

        /// <summary>
        /// Actionstatus MoveTo
        /// </summary>
        /// <param name="status"></param>
        [ActionStatus("Tree.MoveTo")]
        public void OnActionStatusMoveTo(CommandStatusQueryResult status)
        {
            // Same rule as copy-to. The menu pruning in CheckContextMenuItem removes this entry
            // too.
            if (this.currentSelectedHi != null && this.currentSelectedItem.Category.CustomizeMode != CustomizeMode.None)
            {
                this.useCaseLockingManager.VerfiyLock("Tree.MoveTo", this.mainContextManager.MainContext, status);
            }
            else
            {
                status.Visible = false;
                status.Executable = false;
            }
        }

        /// <summary>
        /// Actionstatus Delete
        /// </summary>
        /// <param name="status"></param>
        [ActionStatus("Tree.Delete")]
        public void OnActionStatusDelete(CommandStatusQueryResult status)
        {
            // IAT-3535 ReadOnly durch Rechteprüfung ersetzt // IAT-3538 UseCaseLocking implementiert
            if (this.currentSelectedHi != null && this.currentSelectedItem.Category.CustomizeMode != CustomizeMode.None)
            {
                // Offered for any selection in a customizable category, with the lock manager
                // deciding visibility and executability.
                this.useCaseLockingManager.VerfiyLock("Tree.Delete", this.mainContextManager.MainContext, status);
            }
            else
            {
                status.Visible = false;
                status.Executable = false;
            }
        }
        #endregion
    }
}
