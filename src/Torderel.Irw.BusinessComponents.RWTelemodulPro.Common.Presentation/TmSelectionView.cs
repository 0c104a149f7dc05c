/*
 * Shows cases in two list-browser grids on separate tabs, sent and unsent, and passes the user's
 * choice to TmSelectionController. The Load handler gets each browser from a helper work item,
 * docks it in its tab's deck workspace and binds the controller's collections through two
 * BindingSources. CreateControlComplete then subscribes to controller property changes and builds
 * the context menus, and OnLoaded restores grid layouts that OnParentFormClosed writes back. Two
 * flags set on tab selection decide which grid OK, double-click, delete and reprint read; each
 * turns the selected rows into TMCase objects for a controller Broadcast method. OK, cancel and
 * double-click act only while the controller's work item or a child of it is active.
 */
namespace Torderel.Irw.BusinessComponents.RWTelemodulPro.Common.Presentation
{
    using System;
    using System.Collections.Generic;
    using System.Collections.ObjectModel;
    using System.ComponentModel;
    using System.Windows.Forms;

    using Torderel.Framework.ActionModel;
    using Torderel.Framework.Diagnostics;
    using Torderel.Framework.ObjectBuilder;
    using Torderel.Framework.PresentationModel;
    using Torderel.Framework.PresentationModel.CommandBars;
    using Torderel.Framework.PresentationModel.SmartParts;
    using Torderel.Framework.ResourceDataModel;
    using Torderel.Framework.ServiceModel;
    using Torderel.Framework.SettingsModel;
    using Torderel.Framework.Windows.Controls;
    using Torderel.Framework.Windows.Forms;
    using Torderel.Framework.WorkItemModel;
    using Torderel.Irw.Application.RWTelemodulPro.Launcher;
    using Torderel.Irw.BusinessComponents.Telemodul.Common.Interface;
    using Torderel.Irw.BusinessComponents.RWTelemodulPro.Common.Interface;
    using Torderel.Irw.Kernel;
    using Torderel.Irw.SystemComponents.AppFrame.Interface;
    using Torderel.Irw.Windows.Forms.ViewBinding;

    [SmartPart("Torderel.Irw.BusinessComponents.RWTelemodulPro.Common.InternalShares.TmSelectionSmartPart")]
    [ActionContext("View")]
    public partial class TmSelectionView : UserControlBase, ISmartPartInfoProvider
    {
        /// <summary>
        /// UserControl that shows the list of TM files to choose from (Part of HandoverWindow).
        /// </summary>
        /// <param name="smartPartManager">
        /// the smart part manager service
        /// </param>
        /// <param name="uiWorkItem">
        /// ui workitem
        /// </param>
        /// <param name="konfigurationsManager">
        /// userfunction service
        /// </param>
        /// <param name="resourceDataManager"> Ressource manager service</param>
        /// <param name="extendedPresentationManager"> Extended Presentation Manager</param>
        [InjectionConstructor]
        public TmSelectionView([ServiceDependency] ISmartPartManager smartPartManager,
            [ServiceDependency] UIWorkItem uiWorkItem,
            [ServiceDependency] IKonfigurationsManager konfigurationsManager,
            [ServiceDependency] IExtendedPresentationManager extendedPresentationManager,
            [ServiceDependency] IResourceDataManager resourceDataManager)
        {
            // The injected services go into fields before InitializeComponent, which wires the
            // Load, CreateControlComplete, button and tab-selecting handlers. The two grid fields
            // are not created there; they are first assigned in the Load handler from the list
            // browsers' PlatformGrid.
            Tracer.Information(TraceCategories.Default, "TmSelectionView: ctor");
            this.smartPartManager = smartPartManager;
            this.uiWorkItem = uiWorkItem;
            this.konfigurationsManager = konfigurationsManager;
            this.extendedPresentationManager = extendedPresentationManager;
            this.resourceDataManager = resourceDataManager;
            // Must stay the last step of the constructor. The handlers it attaches read the
            // service fields, and Dispose later detaches the same handlers again.
            this.InitializeComponent();
        }

        /// <summary>
        /// Controller for user control "TmSelectionView".
        /// </summary>
        [CreateNew]
        public TmSelectionController Controller { get; set; }

        /// <summary>
        /// listBrowserSmartPart
        /// </summary>
        private IListBrowserSmartPart listBrowserNichtGesendeteFaelle;

        /// <summary>
        /// listBrowserSmartPart
        /// </summary>
        private IListBrowserSmartPart listBrowserGesendeteFaelle;

        /// <summary>
        /// binding source for grid
        /// </summary>
        private BindingSource bindingSourceNichtGesendeteFaelle = new BindingSource();

        /// <summary>
        /// binding source for grid
        /// </summary>
        private BindingSource bindingSourceGesendeteFaelle = new BindingSource();

        /// <summary>
        /// Attached Individual context menu
        /// </summary>
        private bool bAttachGridBodyContextMenu = false;

        /// <summary>
        /// Work item.
        /// </summary>
        private UIWorkItem uiWorkItem;

        /// <summary>
        /// konfigurationsManager.
        /// </summary>
        private IKonfigurationsManager konfigurationsManager;

        /// <summary>
        /// ExtendendedPresentationManager
        /// </summary>
        private IExtendedPresentationManager extendedPresentationManager;

        /// <summary>
        /// resourceDataManager
        /// </summary>
        private IResourceDataManager resourceDataManager;

        /// <summary>
        /// Context menu entry to delete unsent cases
        /// </summary>
        private ICommandBarControlTemplate m_LoeschenUngesendet;

        /// <summary>
        /// Context menu entry to delete sent cases
        /// </summary>
        private ICommandBarControlTemplate m_LoeschenGesendet;

        /// <summary>
        /// Context menu entry to reprint sent cases
        /// </summary>
        private ICommandBarControlTemplate m_RePrint;

        /// <summary>
        /// Settings manager
        /// </summary>
        private ISettingsManager settingsManager;

        /// <summary>
        /// Indicates whether gesendeteFaelle grid is visible
        /// </summary>
        private bool gesendeteFaelleVisible = false;

        /// <summary>
        /// Indicates whether nichtgesendeteFaelle grid is visible
        /// </summary>
        private bool nichtgesendeteFaelleVisible = true;

        /// <summary>
        /// The smart part manager service
        /// </summary>
        private ISmartPartManager smartPartManager;

        /// <summary>
        /// Typed service dependency for the service that manages locking of user cases and User Functions
        /// </summary>
        /// <value>The use case locking manager.</value>
        [ServiceDependency(Type = typeof(IUseCaseLockingManager))]
        public IUseCaseLockingManager UseCaseLockingManager
        {
            // The lock manager is read directly by AttachIndividualContextMenu when it decides
            // whether the delete and reprint entries are offered. TmSelectionView_Load replaces
            // the injected instance with the one from the controller work item's services.
            get { return this.useCaseLockingManager; }
            set { this.useCaseLockingManager = value; }
        }

        /// <summary>
        /// Typed service dependency for the work item manager
        /// </summary>
        /// <value>The work item manager.</value>
        [ServiceDependency(Type = typeof(IWorkItemManager))]
        public IWorkItemManager WorkItemManager
        {
            // Used to look up the helper work item by its string id, both when the list browsers
            // are created and when each grid's OwnerWorkItem is assigned.
            get { return this.workItemManager; }
            set { this.workItemManager = value; }
        }

        /// <summary>
        /// The use case locking manager.
        /// </summary>
        private IUseCaseLockingManager useCaseLockingManager;

        /// <summary>
        /// The work item manager.
        /// </summary>
        private IWorkItemManager workItemManager;

        /// <summary>
        /// The search is active.
        /// </summary>
        private bool searchIsActive = true;

        /// <summary>
        /// Event to indicate an external requirement for "SmartPartInfo" update.
        /// </summary>
        public event EventHandler RefreshSmartPartInfo;

        /// <summary>
        /// Gets part of relevant smart part info
        /// </summary>
        /// <param name="smartPartInfoType">
        /// type of smart part info to return
        /// </param>
        /// <returns>
        /// Smart part info descriptor
        /// </returns>
        public ISmartPartInfo GetSmartPartInfo(Type smartPartInfoType)
        {
            // The answer comes from the designer-built infoProvider. It holds an empty
            // SmartPartInfo and a modal window description titled "Öffnen", with OK as accept
            // button, Abbrechen as cancel button, no minimize or maximize box and a fixed 909x689
            // starting and minimum size.
            return this.infoProvider.GetSmartPartInfo(smartPartInfoType);
        }

        /// <summary>
        /// To Send the Event Signal to Update SmartPartInfo.
        /// </summary>
        private void FireRefreshSmartPartInfo()
        {
            // If there are any subscribers, fire the event
            if (this.RefreshSmartPartInfo != null)
            {
                // The null check skips raising the event when no handler is attached. The sender
                // is this view and no data is passed, so subscribers must call GetSmartPartInfo
                // again to see what changed.
                this.RefreshSmartPartInfo(this, EventArgs.Empty);
            }
        }

        /// <summary>
        /// Toggles the search panel.
        /// </summary>
        [ActionTarget("Torderel.Irw.Common.Bearbeiten.SuchenToolItem")]
        [ActionTarget("View.SearchPanel")]
        public void OnClickSearch()
        {
            // Flips each browser's search panel on its own instead of setting both to one value.
            // If one panel is shown and the other hidden, both flip, and they stay opposite.
            // searchIsActive is left untouched here.
            if (this.listBrowserNichtGesendeteFaelle.IsSearchVisible)
            {
                this.listBrowserNichtGesendeteFaelle.IsSearchVisible = false;
            }
            else
            {
                this.listBrowserNichtGesendeteFaelle.IsSearchVisible = true;
            }

            if (this.listBrowserGesendeteFaelle.IsSearchVisible)
            {
                this.listBrowserGesendeteFaelle.IsSearchVisible = false;
            }
            else
            {
                this.listBrowserGesendeteFaelle.IsSearchVisible = true;
            }

            // Re-runs the status queries so that SearchActionStatus refreshes the checked state of
            // the search tool item after the toggle.
            this.ActionManager.QueryStatus(this);
        }

        /// <summary>
        /// Action status of this view
        /// </summary>
        /// <param name="result">
        /// the result of the status query
        /// </param>
        [ActionStatus("View.SearchPanel")]
        [ActionStatus("Torderel.Irw.Common.Bearbeiten.SuchenToolItem")]
        public void SearchActionStatus(CommandStatusQueryResult result)
        {
            // The same result object is written by both browser blocks below, so when both
            // browsers exist the second block decides. For example, a visible search on the unsent
            // browser and a hidden one on the sent browser ends with IsChecked false.
            Guard.ArgumentNotNull(result, "result");

            // When the use case is not active the result is left as the caller passed it, neither
            // activated nor deactivated.
            if (this.Controller.WorkItemBase != null && this.Controller.WorkItemBase.IsUseCaseActive)
            {
                if (this.listBrowserNichtGesendeteFaelle != null)
                {
                    ActionStatusDefault.SetActive(result);

                    // Errors from reading IsSearchVisible are swallowed. The entry stays active
                    // and IsChecked keeps whatever it had before.
                    try
                    {
                        if (this.listBrowserNichtGesendeteFaelle.IsSearchVisible)
                        {
                            result.IsChecked = true;
                        }
                        else
                        {
                            result.IsChecked = false;
                        }
                    }
                    catch (Exception)
                    {
                        // ignore
                    }
                }
                else
                {
                    ActionStatusDefault.SetInactive(result);
                }

                // Repeats the check for the sent-cases browser. A missing second browser sets the
                // result inactive even if the first one made it active.
                if (this.listBrowserGesendeteFaelle != null)
                {
                    ActionStatusDefault.SetActive(result);

                    try
                    {
                        if (this.listBrowserGesendeteFaelle.IsSearchVisible)
                        {
                            result.IsChecked = true;
                        }
                        else
                        {
                            result.IsChecked = false;
                        }
                    }
                    catch (Exception)
                    {
                        // ignore
                    }
                }
                else
                {
                    ActionStatusDefault.SetInactive(result);
                }
            }
        }

        /// <summary>
        /// Toggles the search panel.
        /// </summary>
        [ActionTarget("View.SearchPanel")]
        public void OnClickStandardSearch()
        {
            // Uses searchIsActive as the single source of truth, unlike OnClickSearch. The flag
            // starts true, so the first call hides the unsent browser's search and stores false,
            // and the next call shows it again and stores true.
            if (this.Controller.WorkItemBase != null && this.Controller.WorkItemBase.IsUseCaseActive)
            {
                switch (this.searchIsActive)
                {
                    case true:
                        this.listBrowserNichtGesendeteFaelle.IsSearchVisible = false;
                        this.searchIsActive = false;
                        break;
                    case false:
                        this.listBrowserNichtGesendeteFaelle.IsSearchVisible = true;
                        this.searchIsActive = true;
                        break;
                }
            }

            if (this.Controller.WorkItemBase != null && this.Controller.WorkItemBase.IsUseCaseActive)
            {
                // Copies the just-flipped flag onto the second browser so both panels end in the
                // same state, whatever each showed before. The same flag also decides the initial
                // state when the browsers are created.
                this.listBrowserGesendeteFaelle.IsSearchVisible = this.searchIsActive;
            }
        }

        /// <summary>
        /// Disable settings loading (size, position), until the control is shown the first time.
        /// </summary>
        protected override void OnCreateControl()
        {
            // Runs the base creation first, then switches off stored-settings loading and saving
            // for both grid fields. The layouts are instead read explicitly in OnLoaded under keys
            // built there, and written back in OnParentFormClosed.
            base.OnCreateControl();

            this.SetSettingsLoadingEnabled(false, this.gesendeteFaelle);
            this.SetSettingsSavingEnabled(false, this.gesendeteFaelle);
            this.SetSettingsLoadingEnabled(false, this.nichtGesendeteFaelle);
            this.SetSettingsSavingEnabled(false, this.nichtGesendeteFaelle);
        }

        /// <summary>
        /// Handles the Load event TmSelectionView
        /// </summary>
        /// <param name="sender">Sender of the event</param>
        /// <param name="e">Event parameter object</param>
        private void TmSelectionView_Load(object sender, EventArgs e)
        {
            // The lock manager must be set before CreateControlComplete builds the context menus,
            // which call VerifyLock on it.
            this.UseCaseLockingManager = this.Controller.WorkItem.Services.Get<IUseCaseLockingManager>();

            // Create the grid inside browser.
            this.CreatelistBrowserNichtGesendeteFaelle();

            // Databind grid.
            this.BindData();
        }

        /// <summary>
        /// Creates the listBrowserSmartPart.
        /// </summary>
        private void CreatelistBrowserNichtGesendeteFaelle()
        {
            // Create workitems for both grid
            this.listBrowserGesendeteFaelle = this.GetListBrowserFromGesendeteFaelleWorkItem();
            // The cast throws InvalidCastException if the browser's platform grid is not an
            // ExtendedGrid. Every later step in this view, including selection reading and
            // settings keys, uses the grid through this field.
            this.gesendeteFaelle = (ExtendedGrid)this.listBrowserGesendeteFaelle.PlatformGrid;

            this.gesendeteFaelle.SupportGotoDialogAction = false;

            // Multi-selection lets one OK, delete or reprint carry several cases; GetSelection and
            // OkClicked iterate all selected rows.
            this.gesendeteFaelle.MultiSelect = true;
            this.gesendeteFaelle.AutoFitStyle = AutoFitStyle.ExtendLastColumn;

            // Assigns the control names at runtime after the browser is obtained, so the grid can
            // be told apart from the unsent-cases grid.
            this.deckWorkspaceGesendeteFaelle.Name = "deckWorkspaceGesendeteFaelle";
            this.gesendeteFaelle.Name = "gesendeteFaelleGrid";

            // for search
            this.listBrowserGesendeteFaelle.IsSearchVisible = true;
            this.listBrowserGesendeteFaelle.AllowComplexSearch = true;
            // Places the browser in the deck workspace on tabPage2, the second tab, which is not
            // selected when the dialog opens.
            this.deckWorkspaceGesendeteFaelle.Show(this.listBrowserGesendeteFaelle);

            // data binding
            this.gesendeteFaelle.DataSourceChangedOption = DataSourceChangedOptions.SetDataBindingsEnabled;

            this.gesendeteFaelle.DisableSetDataBindingNull = true;

            if (this.listBrowserGesendeteFaelle != null)
            {
                // Double-clicking a selected row runs the same path as OK. Dispose removes this
                // subscription again.
                this.gesendeteFaelle.DoubleClickSelectedRow += this.deckWorkspaceGesendeteFaelle_DoubleClick;
            }

            // Restore search last state
            switch (this.searchIsActive)
            {
                // Replaces the unconditional true set above with the stored searchIsActive state,
                // so a browser always starts with its search panel in that state.
                case false:
                    this.listBrowserGesendeteFaelle.IsSearchVisible = false;
                    break;
                case true:
                    this.listBrowserGesendeteFaelle.IsSearchVisible = true;
                    break;
            }

            // Create workitems for both grid
            this.listBrowserNichtGesendeteFaelle = this.GetListBrowserFromNichtGesendeteFaelleWorkItem();
            // Same setup for the unsent-cases browser, which is docked on tabPage1, the tab
            // selected by default. The helper work item is requested and run again for this second
            // browser.
            this.nichtGesendeteFaelle = (ExtendedGrid)this.listBrowserNichtGesendeteFaelle.PlatformGrid;

            this.nichtGesendeteFaelle.SupportGotoDialogAction = false;

            this.nichtGesendeteFaelle.MultiSelect = true;
            this.nichtGesendeteFaelle.AutoFitStyle = AutoFitStyle.ExtendLastColumn;

            this.deckWorkspaceNichtGesendeteFaelle.Name = "deckWorkspaceNichtGesendeteFaelle";
            this.nichtGesendeteFaelle.Name = "nichtGesendeteFaelleGrid";

            // for search
            this.listBrowserNichtGesendeteFaelle.IsSearchVisible = true;
            this.listBrowserNichtGesendeteFaelle.AllowComplexSearch = true;
            this.deckWorkspaceNichtGesendeteFaelle.Show(this.listBrowserNichtGesendeteFaelle);

            // data binding
            this.nichtGesendeteFaelle.DataSourceChangedOption = DataSourceChangedOptions.SetDataBindingsEnabled;

            this.nichtGesendeteFaelle.DisableSetDataBindingNull = true;

            if (this.listBrowserNichtGesendeteFaelle != null)
            {
                this.nichtGesendeteFaelle.DoubleClickSelectedRow += this.deckWorkspaceNichtGesendeteFaelle_DoubleClick;
            }

            // Restore search last state
            switch (this.searchIsActive)
            {
                case false:
                    this.listBrowserNichtGesendeteFaelle.IsSearchVisible = false;
                    break;
                case true:
                    this.listBrowserNichtGesendeteFaelle.IsSearchVisible = true;
                    break;
            }
        }

        /// <summary>
        /// Creates a new list browser workitem and returns the list browser smart part.
        /// </summary>
        /// <returns>List browser smart part.</returns>
        private IListBrowserSmartPart GetListBrowserFromGesendeteFaelleWorkItem()
        {
            // Requests the work item with the fixed id under uiWorkItem, runs it and returns its
            // ListBrowserFaelle. The cast throws InvalidCastException if the returned work item
            // does not implement ITmSelectionHelperWorkitem.
            ITmSelectionHelperWorkitem helperWorkitem =
                (ITmSelectionHelperWorkitem)this.workItemManager.GetWorkItem(this.uiWorkItem, "Torderel.Irw.ApplicationComponents.RWTelemodulPro.Common.ITmSelectionHelperWorkitem");
            helperWorkitem.Run();

            return helperWorkitem.ListBrowserFaelle();
        }

        /// <summary>
        /// Creates a new list browser workitem and returns the list browser smart part.
        /// </summary>
        /// <returns>List browser smart part.</returns>
        private IListBrowserSmartPart GetListBrowserFromNichtGesendeteFaelleWorkItem()
        {
            // Has the same body as GetListBrowserFromGesendeteFaelleWorkItem. Which cases the
            // returned browser shows is decided by the collection later bound to its grid, not by
            // anything here.
            ITmSelectionHelperWorkitem helperWorkitem =
                (ITmSelectionHelperWorkitem)this.workItemManager.GetWorkItem(this.uiWorkItem, "Torderel.Irw.ApplicationComponents.RWTelemodulPro.Common.ITmSelectionHelperWorkitem");
            helperWorkitem.Run();

            return helperWorkitem.ListBrowserFaelle();
        }

        /// <summary>
        /// Raises the <see cref="Control.Load"></see> event.
        /// </summary>
        /// <param name="e">An <see cref="EventArgs"></see> that contains the event data.</param>
        protected override void OnLoad(EventArgs e)
        {
            // Adds nothing to the base behaviour. Removing the base call would stop the Load event
            // that TmSelectionView_Load relies on to create the grids.
            base.OnLoad(e);
        }

        /// <summary>
        /// Ereignishandler fuer Design-Event CreateControlComplete.
        /// </summary>
        /// <param name="sender">Ereignissender.</param>
        /// <param name="e">Ereignisparameter.</param>
        private void TmSelectionView_CreateControlComplete(object sender, EventArgs e)
        {
            // ISupportInitialize.EndInit wird erst nach dieser Methode aufgerufen, daher wird die
            // Eigenschaftsaenderung hier registriert.
            this.Controller.PropertyChanged += this.OnControllerPropertyChanged;
            // Returns at once if the grids do not exist yet or the menus were already built;
            // bAttachGridBodyContextMenu prevents a second build.
            this.AttachIndividualContextMenu();
        }

        /// <summary>
        /// Raises the Loaded event.
        /// </summary>
        /// <param name="e">The <see cref="EventArgs"/> instance containing the event data.</param>
        protected override void OnLoaded(EventArgs e)
        {
            // The handlers below require the Load handler to have created both list browsers,
            // because the settings keys are built from their platform grids.
            base.OnLoaded(e);

            if (this.ParentForm != null)
            {
                // Without this subscription grid layout changes would never be written back.
                // Dispose removes the handler.
                this.ParentForm.FormClosed += this.OnParentFormClosed;
            }

            this.settingsManager = this.uiWorkItem.Services.Get<ISettingsManager>();

            // The key combines the work item, the grid control and a fixed suffix that differs
            // between the two grids, so each grid keeps its own stored layout.
            string key = this.CreateIrwControlSettingsKey((Torderel.Irw.Kernel.WorkItemBase)this.uiWorkItem, (Control)this.listBrowserNichtGesendeteFaelle.PlatformGrid, "Torderel.Irw.BusinessComponents.RWTelemodulPro.Common.InternalShares.TmSelectionSmartPartnicht");
            this.nichtGesendeteFaelle = (ExtendedGrid)this.listBrowserNichtGesendeteFaelle.PlatformGrid;
            this.nichtGesendeteFaelle.Key = key;

            string keyDefault = key;
            // The default context key is set both before and after LoadSettings, so it is in place
            // again once the stored layout has been applied.
            SettingsControl.SetGridDefaultSettingsContextKey(this.settingsManager, this.nichtGesendeteFaelle, keyDefault);

            // With an empty key nothing is read and the grid keeps the layout it got from the list
            // browser.
            if (!string.IsNullOrEmpty(this.nichtGesendeteFaelle.Key))
            {
                GridSettings readSettings = this.settingsManager.ReadSettings<GridSettings>(this.nichtGesendeteFaelle.Key);
                this.nichtGesendeteFaelle.LoadSettings(this.nichtGesendeteFaelle, readSettings);
            }

            SettingsControl.SetGridDefaultSettingsContextKey(this.settingsManager, this.nichtGesendeteFaelle, keyDefault);

            // Same key, read and default steps for the sent-cases grid, with its own suffix.
            string keyshow = this.CreateIrwControlSettingsKey((Torderel.Irw.Kernel.WorkItemBase)this.uiWorkItem, (Control)this.listBrowserGesendeteFaelle.PlatformGrid, "Torderel.Irw.BusinessComponents.RWTelemodulPro.Common.InternalShares.TmSelectionSmartPartgesendet");
            this.gesendeteFaelle.Key = keyshow;

            string keyDefaultshow = keyshow;
            SettingsControl.SetGridDefaultSettingsContextKey(this.settingsManager, this.gesendeteFaelle, keyDefaultshow);

            if (!string.IsNullOrEmpty(this.gesendeteFaelle.Key))
            {
                GridSettings readSettings = this.settingsManager.ReadSettings<GridSettings>(this.gesendeteFaelle.Key);
                this.gesendeteFaelle.LoadSettings(this.gesendeteFaelle, readSettings);
            }

            SettingsControl.SetGridDefaultSettingsContextKey(this.settingsManager, this.gesendeteFaelle, keyDefaultshow);
        }

        /// <summary>
        /// Handles the Parent Form Closed Event.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The <see cref="FormClosedEventArgs"/> instance containing the event data.</param>
        private void OnParentFormClosed(object sender, FormClosedEventArgs e)
        {
            // Saves each grid's current layout under its Key in the active settings context, where
            // OnLoaded reads it on the next open. A grid is skipped when it is null or when
            // settingsManager is null, which is the case if OnLoaded never ran.
            if (this.gesendeteFaelle != null && this.settingsManager != null)
            {
                GridSettings settings = (GridSettings)this.gesendeteFaelle.SaveSettings(this.gesendeteFaelle);
                this.SettingsManager.WriteSettings(this.SettingsManager.ActiveSettingsContextKey, settings, this.gesendeteFaelle.Key);
            }

            if (this.nichtGesendeteFaelle != null && this.settingsManager != null)
            {
                GridSettings settings = (GridSettings)this.nichtGesendeteFaelle.SaveSettings(this.nichtGesendeteFaelle);
                this.SettingsManager.WriteSettings(this.SettingsManager.ActiveSettingsContextKey, settings, this.nichtGesendeteFaelle.Key);
            }
        }

        /// <summary>
        /// Attaches the Individual ContextMenu(s) for the Grids
        /// </summary>
        private void AttachIndividualContextMenu()
        {
            // Builds one context menu per grid from the standard grid menu, adding custom delete
            // and reprint entries, and then sets the status column display. It works in two
            // halves, unsent grid first, and the flag set at the very end makes later calls return
            // at once.
            if (this.nichtGesendeteFaelle == null)
            {
                return;
            }

            ICommandBarHost host = this.nichtGesendeteFaelle.CommandBarHost;

            if (this.bAttachGridBodyContextMenu || host == null)
            {
                return;
            }

            // The standard menu offers configure, context links, copy all or selected rows, help,
            // knowledge navigator, print list, refresh and select all. The built-in delete, paste,
            // edit and goto items are all off, so deleting only happens through the custom
            // Loeschen entry added below.
            ContextMenuGridParam gridParam = new ContextMenuGridParam(
                this.nichtGesendeteFaelle.OwnerWorkItem,
                this.ActionSourceHost,
                host,
                this.nichtGesendeteFaelle);
            gridParam.IncludeCheckAll = false;
            gridParam.IncludeConfigure = true;
            gridParam.IncludeContextLinks = true;
            gridParam.IncludeCopyAllRows = true;
            gridParam.IncludeCopyRow = false;
            gridParam.IncludeCopySelectedRows = true;
            gridParam.IncludeDataQuality = false;
            gridParam.IncludeDeleteAllRows = false;
            gridParam.IncludeDeleteRow = false;
            gridParam.IncludeDeleteSelectedRows = false;
            gridParam.IncludeDetails = false;
            gridParam.IncludeDetailsStammdaten = false;
            gridParam.IncludeEditNote = false;
            gridParam.IncludeGoto = false;
            gridParam.IncludeGotoNext = false;
            gridParam.IncludeGroupCollapse = false;
            gridParam.IncludeGroupExpand = false;
            gridParam.IncludeHelp = true;
            gridParam.IncludeHistory = false;
            gridParam.IncludeKnowledgeNavigator = true;
            gridParam.IncludeNote = false;
            gridParam.IncludePaste = false;
            gridParam.IncludePrintList = true;
            gridParam.IncludeProperties = false;
            gridParam.IncludeRefreshList = true;
            gridParam.IncludeSelectAll = true;
            gridParam.IncludeUncheckAll = false;

            try
            {
                // Any error while building the menu is swallowed. The grid then keeps whatever
                // menu state was reached, and the method goes on with the second grid.
                ICommandBarControlTemplate individualContextMenu = this.konfigurationsManager.CreateStandardGridContextMenu(gridParam);

                individualContextMenu.BeginGroup = true;

                // The delete entry is added only when the context is writable and VerifyLock
                // returns false for the delete user function.
                if (!this.Controller.WorkItemBase.Context.ReadOnly && !this.useCaseLockingManager.VerifyLock("Torderel.Irw.RWTelemodulPro.User.Delete", this.Controller.WorkItemBase.Context))
                {
                    this.m_LoeschenUngesendet = host.AddNewControlTemplate(
                        "Torderel.Irw.BusinessComponents.RWTelemodulPro.Common.InternalShares.Loeschen",
                        "Torderel.Irw.BusinessComponents.RWTelemodulPro.Common.InternalShares.Loeschen",
                        CommandBarControlTemplateStyle.IconAndCaption);

                    // Registers the action source and action under the template key and sets its
                    // caption, so the ActionTarget and ActionStatus methods for Loeschen can serve
                    // it.
                    this.AddActionsAuswertung(this.m_LoeschenUngesendet);
                    ICommandBarControlTemplate editMenu;
                    // The custom entry is inserted in front of the edit extender point of the
                    // standard menu.
                    editMenu = individualContextMenu.Host.GetControlTemplate("Torderel.Irw.Common.FirstEditExtenderPointIndividual");
                    individualContextMenu.AddControlTemplateBefore(this.m_LoeschenUngesendet, editMenu);
                }
            }
            catch (Exception)
            {
            }

            // Refreshes the browser's action routes after the entries were added, so the new
            // Loeschen target and status reach this view.
            this.listBrowserNichtGesendeteFaelle.UpdateActionTargetAndStatusRoutes();
            // Both grids get the helper work item as owner. The first menu was built with the
            // unsent grid's earlier owner, while the second menu below is built with this newly
            // assigned one.
            this.nichtGesendeteFaelle.OwnerWorkItem = (UIWorkItem)this.workItemManager.GetWorkItem(this.uiWorkItem, "Torderel.Irw.ApplicationComponents.RWTelemodulPro.Common.ITmSelectionHelperWorkitem");
            this.gesendeteFaelle.OwnerWorkItem = (UIWorkItem)this.workItemManager.GetWorkItem(this.uiWorkItem, "Torderel.Irw.ApplicationComponents.RWTelemodulPro.Common.ITmSelectionHelperWorkitem");

            host = this.gesendeteFaelle.CommandBarHost;

            if (this.gesendeteFaelle == null)
            {
                return;
            }

            // Returning here leaves bAttachGridBodyContextMenu false, so the status column
            // settings and the second grid's route update are skipped.
            if (this.bAttachGridBodyContextMenu || host == null)
            {
                return;
            }

            // Uses the same standard-menu choices as the unsent grid.
            ContextMenuGridParam gridParam2 = new ContextMenuGridParam(
                this.gesendeteFaelle.OwnerWorkItem,
                this.ActionSourceHost,
                host,
                this.gesendeteFaelle);
            gridParam2.IncludeCheckAll = false;
            gridParam2.IncludeConfigure = true;
            gridParam2.IncludeContextLinks = true;
            gridParam2.IncludeCopyAllRows = true;
            gridParam2.IncludeCopyRow = false;
            gridParam2.IncludeCopySelectedRows = true;
            gridParam2.IncludeDataQuality = false;
            gridParam2.IncludeDeleteAllRows = false;
            gridParam2.IncludeDeleteRow = false;
            gridParam2.IncludeDeleteSelectedRows = false;
            gridParam2.IncludeDetails = false;
            gridParam2.IncludeDetailsStammdaten = false;
            gridParam2.IncludeEditNote = false;
            gridParam2.IncludeGoto = false;
            gridParam2.IncludeGotoNext = false;
            gridParam2.IncludeGroupCollapse = false;
            gridParam2.IncludeGroupExpand = false;
            gridParam2.IncludeHelp = true;
            gridParam2.IncludeHistory = false;
            gridParam2.IncludeKnowledgeNavigator = true;
            gridParam2.IncludeNote = false;
            gridParam2.IncludePaste = false;
            gridParam2.IncludePrintList = true;
            gridParam2.IncludeProperties = false;
            gridParam2.IncludeRefreshList = true;
            gridParam2.IncludeSelectAll = true;
            gridParam2.IncludeUncheckAll = false;

            try
            {
                ICommandBarControlTemplate individualContextMenu = this.konfigurationsManager.CreateStandardGridContextMenu(gridParam2);

                individualContextMenu.BeginGroup = true;

                // Reprint is offered only on the sent-cases grid, under its own user-function lock
                // check.
                if (!this.Controller.WorkItemBase.Context.ReadOnly && !this.useCaseLockingManager.VerifyLock("Torderel.Irw.RWTelemodulPro.User.RePrint", this.Controller.WorkItemBase.Context))
                {
                    this.m_RePrint = host.AddNewControlTemplate(
                        "Torderel.Irw.BusinessComponents.RWTelemodulPro.Common.InternalShares.RePrint",
                        "Torderel.Irw.BusinessComponents.RWTelemodulPro.Common.InternalShares.RePrint",
                        CommandBarControlTemplateStyle.IconAndCaption);

                    this.AddActionsAuswertung(this.m_RePrint);
                    ICommandBarControlTemplate editMenu;
                    editMenu = individualContextMenu.Host.GetControlTemplate("Torderel.Irw.Common.FirstEditExtenderPointIndividual");
                    individualContextMenu.AddControlTemplateBefore(this.m_RePrint, editMenu);
                }

                // Uses the same template key as the unsent grid's delete entry.
                // AddActionsAuswertung creates the action source and action only if they are
                // missing, so both entries share one action and one status method.
                if (!this.Controller.WorkItemBase.Context.ReadOnly && !this.useCaseLockingManager.VerifyLock("Torderel.Irw.RWTelemodulPro.User.Delete", this.Controller.WorkItemBase.Context))
                {
                    this.m_LoeschenGesendet = host.AddNewControlTemplate(
                        "Torderel.Irw.BusinessComponents.RWTelemodulPro.Common.InternalShares.Loeschen",
                        "Torderel.Irw.BusinessComponents.RWTelemodulPro.Common.InternalShares.Loeschen",
                        CommandBarControlTemplateStyle.IconAndCaption);

                    this.AddActionsAuswertung(this.m_LoeschenGesendet);
                    ICommandBarControlTemplate editMenu;
                    editMenu = individualContextMenu.Host.GetControlTemplate("Torderel.Irw.Common.FirstEditExtenderPointIndividual");
                    individualContextMenu.AddControlTemplateBefore(this.m_LoeschenGesendet, editMenu);
                }
            }
            catch (Exception)
            {
            }

            // Runs only after both menus are built. The column settings apply to whatever columns
            // the grids already have at this point.
            this.AddStatusColumnSettings();

            this.listBrowserGesendeteFaelle.UpdateActionTargetAndStatusRoutes();
            // Set only after both grids are fully handled, so an early return above allows a later
            // call to try again.
            this.bAttachGridBodyContextMenu = true;
        }

        /// <summary>
        /// Programmatically adds action source and action for user function.
        /// </summary>
        /// <param name="item">The item.</param>
        private void AddActionsAuswertung(ICommandBarControlTemplate item)
        {
            // A null template is ignored. The action source and action are keyed by the template
            // key and created only if missing, so repeated calls with the same key add nothing.
            // The caption comes from the "Common.ResourceData" resources under that key.
            if (item != null)
            {
                if (this.ActionSourceHost.GetActionSource(item.Key) == null)
                {
                    this.ActionSourceHost.AddNewActionSource(item.Key);
                }

                if (this.ActionManager.GetAction(item.Key) == null)
                {
                    this.ActionManager.AddNewAction(item.Key);
                }

                item.Text = this.resourceDataManager.Get<string>(item.Key, "Common.ResourceData");
            }
        }

        /// <summary>
        /// Action status of this view
        /// </summary>
        /// <param name="result">
        /// the result of the status query
        /// </param>
        [ActionStatus("Torderel.Irw.BusinessComponents.RWTelemodulPro.Common.InternalShares.Loeschen")]
        public void AnmerkungActionStatus(CommandStatusQueryResult result)
        {
            // The Loeschen entry is active when the use case is active and either collection holds
            // a case, independent of the selected tab or rows. For example, 0 sent and 3 unsent
            // cases keep it active even on the sent tab.
            Guard.ArgumentNotNull(result, "result");

            if (this.Controller.WorkItemBase != null && this.Controller.WorkItemBase.IsUseCaseActive)
            {
                if (this.Controller.TmVerwaltungGesendeteFaelle.Count != 0 || this.Controller.TmVerwaltungNichtGesendeteFaelle.Count != 0)
                {
                    ActionStatusDefault.SetActive(result);
                }
                else
                {
                    ActionStatusDefault.SetInactive(result);
                }
            }
            else
            {
                ActionStatusDefault.SetInactive(result);
            }
        }

        /// <summary>
        /// Action status of this view
        /// </summary>
        /// <param name="result">
        /// the result of the status query
        /// </param>
        [ActionStatus("Torderel.Irw.BusinessComponents.RWTelemodulPro.Common.InternalShares.RePrint")]
        public void RePrintActionStatus(CommandStatusQueryResult result)
        {
            // Uses the same rule as the delete status. Unsent cases alone also enable reprint.
            Guard.ArgumentNotNull(result, "result");

            if (this.Controller.WorkItemBase != null && this.Controller.WorkItemBase.IsUseCaseActive)
            {
                if (this.Controller.TmVerwaltungGesendeteFaelle.Count != 0 || this.Controller.TmVerwaltungNichtGesendeteFaelle.Count != 0)
                {
                    ActionStatusDefault.SetActive(result);
                }
                else
                {
                    ActionStatusDefault.SetInactive(result);
                }
            }
            else
            {
                ActionStatusDefault.SetInactive(result);
            }
        }

        /// <summary>
        /// Context menu Loeschen option.
        /// </summary>
        [ActionTarget("Torderel.Irw.BusinessComponents.RWTelemodulPro.Common.InternalShares.Loeschen")]
        public void OnClickContextLoeschen()
        {
            // Collects the selected cases and broadcasts them to the controller. Nothing is
            // checked first, so an empty selection is broadcast as an empty collection.
            ICollection<TMCase> fallSelection = new Collection<TMCase>();
            this.GetSelection(fallSelection);
            this.Controller.BroadcastLoeschenClickEvent(fallSelection);
        }

        /// <summary>
        /// Context menu RePrint option.
        /// </summary>
        [ActionTarget("Torderel.Irw.BusinessComponents.RWTelemodulPro.Common.InternalShares.RePrint")]
        public void OnClickContextRePrint()
        {
            // Same collection step as delete; the controller receives the cases through its
            // reprint broadcast instead.
            ICollection<TMCase> fallSelection = new Collection<TMCase>();
            this.GetSelection(fallSelection);
            this.Controller.BroadcastRePrintClickEvent(fallSelection);
        }

        /// <summary>
        /// Gets the Selection from Grid.
        /// </summary>
        /// <param name="fallSelection">The fall selection.</param>
        private void GetSelection(ICollection<TMCase> fallSelection)
        {
            // Only the grid on the tab marked visible is read. Rows that are not data rows, or
            // whose bound object is not an ITmVerwaltung, are skipped. Each kept case carries only
            // Id from LfdNr, MdtId, and WjBegin from WJ.
            if (this.nichtgesendeteFaelleVisible)
            {
                foreach (GridRow gridRowItem in this.nichtGesendeteFaelle.Selection.Rows)
                {
#pragma warning disable 219

                    // The zero start values are only used after being overwritten from a bound
                    // case, because the copy below runs only when a case was found.
                    int? iMdtId = 0, iId = 0, wjBegin = 0;
#pragma warning restore 219
                    if (gridRowItem.IsDataRow)
                    {
                        IBaseObject fallCandidate = null;

                        TMCase fallItem = new TMCase();

                        fallCandidate = gridRowItem.BindedObject as ITmVerwaltung;

                        if (fallCandidate != null)
                        {
                            ITmVerwaltung tmVeraltungItem = (ITmVerwaltung)fallCandidate;

                            iMdtId = tmVeraltungItem.MdtId;
                            iId = tmVeraltungItem.LfdNr;
                            wjBegin = tmVeraltungItem.WJ;
                        }

                        if (fallCandidate != null)
                        {
                            // The nullable values are unwrapped with Value; a null LfdNr, MdtId or
                            // WJ would throw InvalidOperationException here.
                            fallItem.Id = iId.Value;
                            fallItem.MdtId = iMdtId.Value;
                            fallItem.WjBegin = wjBegin.Value;

                            fallSelection.Add(fallItem);
                        }
                    }
                }

            }

            // The sent grid is read only when nothing was collected yet. Because the two flags are
            // kept exclusive, at most one grid is normally read.
            if (this.gesendeteFaelleVisible == true)
            {
                if (fallSelection.Count == 0)
                {
                    foreach (GridRow gridRowItem in this.gesendeteFaelle.Selection.Rows)
                    {
#pragma warning disable 219

                        int? iMdtId = 0, iId = 0, wjBegin = 0;
#pragma warning restore 219
                        if (gridRowItem.IsDataRow)
                        {
                            IBaseObject fallCandidate = null;

                            TMCase fallItem = new TMCase();

                            fallCandidate = gridRowItem.BindedObject as ITmVerwaltung;

                            if (fallCandidate != null)
                            {
                                ITmVerwaltung tmVeraltungItem = (ITmVerwaltung)fallCandidate;

                                iMdtId = tmVeraltungItem.MdtId;
                                iId = tmVeraltungItem.LfdNr;
                                wjBegin = tmVeraltungItem.WJ;
                            }

                            if (fallCandidate != null)
                            {
                                fallItem.Id = iId.Value;
                                fallItem.MdtId = iMdtId.Value;
                                fallItem.WjBegin = wjBegin.Value;

                                fallSelection.Add(fallItem);
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Event signal whether any controller property change and also to update TmVerwaltungGesendeteFaelle and TmVerwaltungNichtGesendeteFaelle collection
        /// </summary>
        /// <param name="sender">The object which raised the signal</param>
        /// <param name="e">The property name which has changed</param>
        private void OnControllerPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // Reacts only to the three full property-name strings below; any other name does
            // nothing. The hidden-files flag shows or hides the warning label and icon together.
            if (e.PropertyName == "Torderel.Irw.BusinessComponents.RWTelemodulPro.Common.InternalShares.HiddenFiles")
            {
                if (this.Controller.HiddenFiles == true)
                {
                    this.extendedLabelHiddenfiles.Visible = true;
                    this.pictureBoxHiddenfiles.Visible = true;
                }
                else
                {
                    this.extendedLabelHiddenfiles.Visible = false;
                    this.pictureBoxHiddenfiles.Visible = false;
                }

            }

            if (e.PropertyName == "Torderel.Irw.BusinessComponents.RWTelemodulPro.Common.InternalShares.TmGesendeteFaelle")
            {
                // A new collection gets a fresh binding, and the standard format string "g" is
                // reapplied to band 0's column at index 25. The indexer throws if that band has
                // fewer columns.
                this.bindingSourceGesendeteFaelle.DataSource = this.Controller.TmVerwaltungGesendeteFaelle;
                this.gesendeteFaelle.DataSource = this.bindingSourceGesendeteFaelle;

                if (this.gesendeteFaelle != null)
                {
                    this.gesendeteFaelle.GetColumns(0)[25].Format = "g";
                }
            }

            if (e.PropertyName == "Torderel.Irw.BusinessComponents.RWTelemodulPro.Common.InternalShares.TmNichtGesendeteFaelle")
            {
                // Same rebinding for the unsent grid, whose formatted column sits at index 18 of
                // band 0.
                this.bindingSourceNichtGesendeteFaelle.DataSource = this.Controller.TmVerwaltungNichtGesendeteFaelle;
                this.nichtGesendeteFaelle.DataSource = this.bindingSourceNichtGesendeteFaelle;

                if (this.nichtGesendeteFaelle != null)
                {
                    this.nichtGesendeteFaelle.GetColumns(0)[18].Format = "g";
                }
            }
        }
        /// <summary>
        /// Bind data for grid
        /// </summary>
        private void BindData()
        {
            // Skipped when there is no controller or the view is already disposed. Otherwise both
            // grids must already exist, since DataSource is assigned on them directly.
            if (this.Controller != null && !this.IsDisposed)
            {
                // Each BindingSource gets its controller collection before being handed to its
                // grid, and the column formats are set afterwards, when the columns are present.
                this.bindingSourceGesendeteFaelle.DataSource = this.Controller.TmVerwaltungGesendeteFaelle;

                this.bindingSourceNichtGesendeteFaelle.DataSource = this.Controller.TmVerwaltungNichtGesendeteFaelle;

                this.nichtGesendeteFaelle.DataSource = this.bindingSourceNichtGesendeteFaelle;
                this.gesendeteFaelle.DataSource = this.bindingSourceGesendeteFaelle;

                if (this.gesendeteFaelle != null)
                {
                    this.gesendeteFaelle.GetColumns(0)[25].Format = "g";
                }

                if (this.nichtGesendeteFaelle != null)
                {
                    this.nichtGesendeteFaelle.GetColumns(0)[18].Format = "g";
                }

                // The same rule as in OnControllerPropertyChanged sets the warning's initial
                // visibility, so it matches the controller before any change notification arrives.
                if (this.Controller.HiddenFiles == true)
                {
                    this.extendedLabelHiddenfiles.Visible = true;
                    this.pictureBoxHiddenfiles.Visible = true;
                }
                else
                {
                    this.extendedLabelHiddenfiles.Visible = false;
                    this.pictureBoxHiddenfiles.Visible = false;
                }
            }
        }

        /// <summary>
        /// Event Handler for OK Button.
        /// </summary>
        /// <param name="sender">The sender object associated with the event.</param>
        /// <param name="e">Event arguments.</param>
        private void ButtonOK_Click(object sender, EventArgs e)
        {
            // Does nothing while neither the work item nor a child of it is active. OkClicked
            // checks the same condition again.
            if (this.Controller.WorkItemBase.IsActiveOrContainsActiveChildWorkItem)
            {
                this.OkClicked();
            }
        }

        /// <summary>
        /// Okay button actions.
        /// </summary>
        private void OkClicked()
        {
            // Builds the cases handed over on OK. Unlike GetSelection, each case also gets the
            // file name, traffic-light status and, when present, Berater, Mandant and Jahr. Both
            // visible-flag blocks may add rows, and an empty selection still broadcasts an empty
            // list.
            if (this.Controller.WorkItemBase.IsActiveOrContainsActiveChildWorkItem)
            {
                BindingList<TMCase> fallListe = new BindingList<TMCase>();

                if (this.nichtgesendeteFaelleVisible)
                {
                    foreach (GridRow gridRowItem in this.nichtGesendeteFaelle.Selection.Rows)
                    {
                        if (gridRowItem.IsDataRow)
                        {
                            IBaseObject fallCandidate = null;

                            TMCase fallItem = new TMCase();

                            fallCandidate = gridRowItem.BindedObject as ITmVerwaltung;

                            if (fallCandidate != null)
                            {
                                fallItem.Fall = ((ITmVerwaltung)fallCandidate).Dateiname;
                                fallItem.Id = ((ITmVerwaltung)fallCandidate).LfdNr;
                                fallItem.MdtId = ((ITmVerwaltung)fallCandidate).MdtId;
                                fallItem.WjBegin = ((ITmVerwaltung)fallCandidate).WJ;

                                // A null Berater, Mandant or Jahr leaves that TMCase property at
                                // its default instead of throwing.
                                if (((ITmVerwaltung)fallCandidate).Berater != null)
                                {
                                    fallItem.Berater = ((ITmVerwaltung)fallCandidate).Berater.Value;
                                }

                                if (((ITmVerwaltung)fallCandidate).Mandant != null)
                                {
                                    fallItem.Mandant = ((ITmVerwaltung)fallCandidate).Mandant.Value;
                                }

                                if (((ITmVerwaltung)fallCandidate).Jahr != null)
                                {
                                    fallItem.Jahr = ((ITmVerwaltung)fallCandidate).Jahr.Value;
                                }

                                fallItem.VersandstatusAmpel = ((ITmVerwaltung)fallCandidate).VersandstatusAmpel;
                            }

                            if (fallCandidate != null)
                            {
                                fallListe.Add(fallItem);
                            }
                        }
                    }
                }

                // Reads the sent grid whenever its flag is set, without the empty-list condition
                // GetSelection uses.
                if (this.gesendeteFaelleVisible == true)
                {
                    foreach (GridRow gridRowItem in this.gesendeteFaelle.Selection.Rows)
                    {
                        if (gridRowItem.IsDataRow)
                        {
                            IBaseObject fallCandidate = null;

                            TMCase fallItem = new TMCase();

                            fallCandidate = gridRowItem.BindedObject as ITmVerwaltung;

                            if (fallCandidate != null)
                            {
                                fallItem.Fall = ((ITmVerwaltung)fallCandidate).Dateiname;
                                fallItem.Id = ((ITmVerwaltung)fallCandidate).LfdNr;
                                fallItem.MdtId = ((ITmVerwaltung)fallCandidate).MdtId;
                                fallItem.WjBegin = ((ITmVerwaltung)fallCandidate).WJ;

                                if (((ITmVerwaltung)fallCandidate).Berater != null)
                                {
                                    fallItem.Berater = ((ITmVerwaltung)fallCandidate).Berater.Value;
                                }

                                if (((ITmVerwaltung)fallCandidate).Mandant != null)
                                {
                                    fallItem.Mandant = ((ITmVerwaltung)fallCandidate).Mandant.Value;
                                }

                                if (((ITmVerwaltung)fallCandidate).Jahr != null)
                                {
                                    fallItem.Jahr = ((ITmVerwaltung)fallCandidate).Jahr.Value;
                                }

                                fallItem.VersandstatusAmpel = ((ITmVerwaltung)fallCandidate).VersandstatusAmpel;
                            }

                            if (fallCandidate != null)
                            {
                                fallListe.Add(fallItem);
                            }
                        }
                    }
                }

                // The list goes to the controller even when no row was selected.
                this.Controller.BroadcastTmSelectionViewOk(fallListe);
            }
        }

        /// <summary>
        /// Event handler for cancel button.
        /// </summary>
        /// <param name="sender">The sender object associated with the event.</param>
        /// <param name="e">The event information.</param>
        private void ButtonAbbrechen_Click(object sender, EventArgs e)
        {
            // Cancel only broadcasts while the work item or a child is active. The view does not
            // close itself here.
            if (this.Controller.WorkItemBase.IsActiveOrContainsActiveChildWorkItem)
            {
                this.Controller.BroadcastTmSelectionViewCancel();
            }
        }

        /// <summary>
        /// Double click event to select a case.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The <see cref="EventArgs"/> instance containing the event data.</param>
        private void tabWorkspace1_DoubleClick(object sender, EventArgs e)
        {
            if (this.Controller.WorkItemBase.IsActiveOrContainsActiveChildWorkItem)
            {
                this.OkClicked();
            }
        }

        /// <summary>
        /// Double click event to select a case.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The <see cref="Torderel.Framework.Windows.Controls.DoubleClickEventArgs"/> instance containing the event data.</param>
        private void deckWorkspaceNichtGesendeteFaelle_DoubleClick(object sender, DoubleClickEventArgs e)
        {
            // Double-clicking a selected row in the unsent grid acts like OK; OkClicked reads the
            // grid of the tab flagged visible.
            if (this.Controller.WorkItemBase.IsActiveOrContainsActiveChildWorkItem)
            {
                this.OkClicked();
            }
        }

        /// <summary>
        /// Double click event to select a case.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The <see cref="Torderel.Framework.Windows.Controls.DoubleClickEventArgs"/> instance containing the event data.</param>
        private void deckWorkspaceGesendeteFaelle_DoubleClick(object sender, DoubleClickEventArgs e)
        {
            // The same double-click path for the sent grid.
            if (this.Controller.WorkItemBase.IsActiveOrContainsActiveChildWorkItem)
            {
                this.OkClicked();
            }
        }

        /// <summary>
        /// Selecting.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The <see cref="TabControlCancelEventArgs"/> instance containing the event data.</param>
        private void tabWorkspace1_Selecting(object sender, TabControlCancelEventArgs e)
        {
            // Keeps the two visibility flags as an exclusive pair from the tab control's
            // SelectedTab. A sender other than tabWorkspace1, or a tab that is neither page,
            // leaves them unchanged. The flags start with the unsent tab active, matching
            // SelectedIndex 0.
            if (sender == this.tabWorkspace1 && sender != null)
            {
                TabPage currenttab = (sender as TabControl).SelectedTab;

                if (currenttab == this.tabPage2)
                {
                    this.gesendeteFaelleVisible = true;
                    this.nichtgesendeteFaelleVisible = false;
                }

                if (currenttab == this.tabPage1)
                {
                    this.nichtgesendeteFaelleVisible = true;
                    this.gesendeteFaelleVisible = false;
                }
            }
        }

        /// <summary>
        /// Set the status column configurations of DÜ transfer per Grids
        /// </summary>
        private void AddStatusColumnSettings()
        {
            // Only a band 0 that has columns and a column named "Festschreibestatus" is changed.
            // The column gets a fixed caption and tooltip, display position 32, a width of 110 and
            // centered caption alignment.
            if (this.gesendeteFaelle.GetColumns(0).Count > 0)
            {
                GridColumn statusCol = this.gesendeteFaelle.GetColumn(0, "Festschreibestatus");

                if (statusCol != null)
                {
                    statusCol.ToolTipText = "Festschreibung DÜ UStVA";
                    statusCol.DisplayIndex = 32;
                    statusCol.CaptionAlignment = Alignment.Center;
                    statusCol.Width = 110;
                    statusCol.Caption = "Festschreibung DÜ UStVA";
                    ReplaceStatusColumn(statusCol);
                }
            }

            // Same settings for the unsent grid, applied independently, so a missing column in one
            // grid does not affect the other.
            if (this.nichtGesendeteFaelle.GetColumns(0).Count > 0)
            {
                GridColumn statusCol = this.nichtGesendeteFaelle.GetColumn(0, "Festschreibestatus");

                if (statusCol != null)
                {
                    statusCol.ToolTipText = "Festschreibung DÜ UStVA";
                    statusCol.DisplayIndex = 32;
                    statusCol.CaptionAlignment = Alignment.Center;
                    statusCol.Width = 110;
                    statusCol.Caption = "Festschreibung DÜ UStVA";
                    ReplaceStatusColumn(statusCol);
                }
            }
        }

        /// <summary>
        /// Replace the statuscolumns with Images (for readonly)
        /// </summary>
        /// <param name="statusCol">The status col.</param>
        private static void ReplaceStatusColumn(GridColumn statusCol)
        {
            // Shows the status as an image instead of text. 'J' maps to the OK image and 'N' to
            // the warning image, while null, 'X' and a space show a blank entry with no image;
            // every entry's display text is a single space.
            ValueListItem nullInfo = new ValueListItem(null, " ");
            ValueListItem ok = new ValueListItem('J', " ");
            ok.Image = Properties.Resources.FI_FestschreibeStatus_OK_16x16;
            ValueListItem warning = new ValueListItem('X', " ");
            ValueListItem nosend = new ValueListItem(' ', " ");
            ValueListItem error = new ValueListItem('N', " ");
            error.Image = Properties.Resources.FI_FestschreibeStatus_Warnung_16x16;

            statusCol.ImageAlignment = Alignment.Center;
            statusCol.ImageVAlignment = VerticalAlignment.Top;

            // The value list is set on the column after the image alignment, and it holds all five
            // entries: null, 'X', space, 'N' and 'J'.
            statusCol.SetValueList(new ValueListItem[5] { nullInfo, warning, nosend, error, ok});
        }
    }
}
