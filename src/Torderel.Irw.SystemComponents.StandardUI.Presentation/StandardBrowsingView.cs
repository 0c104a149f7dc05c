/*
 * Hosts a list browser grid that shows a list supplied by an injected StandardBrowsingController,
 * with optional filter, top and bottom user workspaces around it. The controller setter runs
 * first, CreateCompleted then reads the setup and creates the list browser smart part, OnLoad
 * configures the browser, grid, context menu and extensions and binds the list, and OnLoaded moves
 * the focus. Grid events become controller broadcasts for selection, double-click or Enter, delete
 * and add-new, while the action status and target methods decide how delete, refresh, copy, cut
 * and paste appear. Controller PropertyChanged notifications swap the setup or rebind the list,
 * restoring the stored primary-key value of the last accepted selection.
 */
namespace Torderel.Irw.SystemComponents.StandardUI.Presentation
{
    #region Using Directives

    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Drawing;
    using System.Linq;
    using System.Windows.Forms;

    using global::Torderel.Framework.ActionModel;
    using global::Torderel.Framework.Diagnostics;
    using global::Torderel.Framework.EventModel;
    using global::Torderel.Framework.ObjectBuilder;
    using global::Torderel.Framework.PresentationModel;
    using global::Torderel.Framework.PresentationModel.CommandBars;
    using global::Torderel.Framework.PresentationModel.SmartParts;
    using global::Torderel.Framework.ServiceModel;
    using global::Torderel.Framework.Windows.Controls;
    using global::Torderel.Framework.Windows.Forms;
    using global::Torderel.Framework.WorkItemModel;
    using global::Torderel.Irw.Kernel;
    using global::Torderel.Irw.SystemComponents.AppFrame.Interface;
    using global::Torderel.Irw.SystemComponents.StandardUI.InternalShares;
    using global::Torderel.Irw.SystemComponents.StandardUI.Interface;
    using global::Torderel.Irw.Windows.Forms.ViewBinding;

    #endregion

    /// <summary>
    /// The SmartPart name here is the same prefix that CreateCompleted uses for Name, to which it
    /// appends SetupSettings.ViewNameExtension.
    /// </summary>
    [SmartPart("Torderel.Irw.SystemComponents.StandardUI.InternalShares.StandardBrowsingSmartPart")]
    [TypeOptimizer]
    [ActionContext("View")]
    public class StandardBrowsingView : UserControlBase, ISmartPartInfoProvider
    {
        #region Fields

        /// <summary>
        /// The three service fields are filled lazily by the properties below on first access and
        /// then reused.
        /// </summary>
        private ISmartPartManager smartPartManagerFld;
        private IKonfigurationsManager konfigurationsManagerFld;
        private IUseCaseLockingManager useCaseLockingManager;
        /// <summary>
        /// Created in CreateCompleted and null before that, so OnLoad, the grid handlers and the
        /// ListChanged branch all depend on CreateCompleted having run.
        /// </summary>
        private IListBrowserSmartPart listBrowser;
        private readonly IExtendedPresentationManager extendedPresentationManager;
        /// <summary>
        /// Set in OnLoad only when listBrowser.PlatformGrid is an ExtendedGrid; it stays null
        /// otherwise, which is why Dispose and several status methods check it.
        /// </summary>
        private ExtendedGrid extendedGrid;
        /// <summary>
        /// Primary-key value of the last accepted single-row selection. A cancelled selection
        /// change restores it, and it is reselected after each rebind.
        /// </summary>
        private object storedSelectedValue;
        /// <summary>
        /// Created in OnLoad by ConfigureGlbExtensions and disposed, then nulled, in Dispose.
        /// </summary>
        private GridListBrowserExtensions glbExtensions;
        private StandardBrowsingController controller;
        private IContainer components;
        private TableLayoutPanel tableLayoutPanel1;
        private DeckWorkspace deckWorkspace;
        private DeckWorkspace dwsForFilter;
        private BindingSource bindingSourceList;
        private WindowSmartPartInfo windowSmartPartInfo1;
        private SmartPartInfo smartPartInfo1;
        private TabSmartPartInfo tabSmartPartInfo1;
        private DeckWorkspace dwsForUser;
        private PanelBugFix panelBugFix;
        private DeckWorkspace dwsForUserBottom;
        private SmartPartInfoProvider infoProvider;
        /// <summary>
        /// Only read in ChangeToOptimalDeckworkspaceSize, where it scales the default sizes before
        /// the DPI transform; at 1 the defaults pass through unchanged.
        /// </summary>
        private double faktorForFontSize = 1d;
        /// <summary>
        /// Pairs of user workspace and the first control added to it, collected by
        /// DeckWorkspaceUserControlAdded and read once in OnLoad.
        /// </summary>
        private List<Tuple<DeckWorkspace, Control>> listDeckworkspaceControls = new List<Tuple<DeckWorkspace, Control>>();

        #endregion

        #region Constructor
        /// <summary>
        /// Standard ctor der Standardbrowsing View
        /// </summary>
        [InjectionConstructor]
        public StandardBrowsingView([ServiceDependency] IExtendedPresentationManager extendedPresentationManager)
        {
            // Logged when the view is constructed.
            Tracer.Information(TraceCategories.Default, "StandardBrowsingView: ctor");
            // Must come first, because the workspaces renamed and subscribed below are created
            // there.
            InitializeComponent();

            this.extendedPresentationManager = extendedPresentationManager;

            // These names replace the designer names given in InitializeComponent.
            deckWorkspace.Name = "Torderel.Irw.SystemComponents.StandardUI.InternalShares.DeckWorkspaceForStandardBrowsing";
            dwsForFilter.Name = "Torderel.Irw.SystemComponents.StandardUI.InternalShares.DeckWorkspaceForFilterInStandardBrowsing";
            dwsForUser.Name = "Torderel.Irw.SystemComponents.StandardUI.InternalShares.DeckWorkspaceForUserInStandardBrowsing";
            // Only the two user workspaces are watched; the handler detaches itself after its
            // first call, so one control per workspace is recorded.
            dwsForUser.ControlAdded += DeckWorkspaceUserControlAdded;

            dwsForUserBottom.Name = "Torderel.Irw.SystemComponents.StandardUI.InternalShares.DeckWorkspaceForUserBottomInStandardBrowsing";
            dwsForUserBottom.ControlAdded += DeckWorkspaceUserControlAdded;
        }
        #endregion

        #region Dispose
        /// <summary>
        /// Die Methode Dispose ist überschrieben, da der EventHandler abgemeldet wird, und in unserem Fall das dipose hier   passieren muss bevor der Kehrt auf base
        /// </summary>
        /// <param name="disposing"></param>
        protected override void Dispose(bool disposing)
        {
            // The IsDisposed check keeps a repeated Dispose call from unhooking the handlers
            // again.
            if (disposing && !IsDisposed)
            {
                dwsForUser.ControlAdded -= DeckWorkspaceUserControlAdded;
                dwsForUserBottom.ControlAdded -= DeckWorkspaceUserControlAdded;

                // The handler was attached in the Controller setter.
                controller.PropertyChanged -= ControllerPropertyChanged;

                // The grid is null when PlatformGrid was not an ExtendedGrid or OnLoad never ran,
                // and then there are no grid handlers to remove.
                if (this.extendedGrid != null)
                {
                    this.extendedGrid.InitializeLayout -= this.ExtendedGridInitializeLayout;
                    this.extendedGrid.KeyDown -= this.ExtendedGridKeyDown;
                    this.extendedGrid.Leave -= this.ExtendedGridLeave;
                    this.extendedGrid.Enter -= this.ExtendedGridEnter;
                    this.extendedGrid.DoubleClickSelectedRow -= this.ExtendedGridDoubleClickSelectedRow;
                    this.extendedGrid.KeyCodeEnterSelectedRow -= this.ExtendedGridKeyCodeEnterSelectedRow;
                    this.extendedGrid.SelectionChanged -= this.ExtendedGridSelectionChanged;
                }

                if (this.listDeckworkspaceControls != null)
                {
                    this.listDeckworkspaceControls.Clear();
                }
            }
            if (disposing && components != null)
            {
                components.Dispose();
            }

            // Nulling the field after disposal makes a later Dispose call skip it.
            if (glbExtensions != null)
            {
                glbExtensions.Dispose();
                glbExtensions = null;
            }

            base.Dispose(disposing);
        }
        #endregion
        #region Properties

        #region SmartPartManager
        /// <summary>
        /// ISmartPart Manager
        /// </summary>
        private ISmartPartManager SmartPartManager
        {
            // Fetched from the WorkItem's services on first use; the WorkItem must already be set
            // when this is read.
            get { return this.smartPartManagerFld ?? (this.smartPartManagerFld = this.WorkItem.Services.Get<ISmartPartManager>(true)); }
        }
        #endregion

        #region konfigurationsManager
        /// <summary>
        /// Konfigurationsummanager
        /// </summary>
        private IKonfigurationsManager KonfigurationsManager
        {
            get { return this.konfigurationsManagerFld ?? (this.konfigurationsManagerFld = this.WorkItem.Services.Get<IKonfigurationsManager>(true)); }
        }
        #endregion

        #region useCaseLockingManager
        /// <summary>
        /// Use Case Locking Manager
        /// </summary>
        /// 
        private IUseCaseLockingManager UseCaseLockingManager
        {
            get { return this.useCaseLockingManager ?? (this.useCaseLockingManager = WorkItem.Services.Get<IUseCaseLockingManager>(true)); }
        }
        #endregion
        /// <summary>
        /// GET SETUP.
        /// </summary>
        private StandardBrowsingSetup SetUp { get; set; }

        #endregion

        #region Injection Methods

        [InjectionMethod]
        public void CreateCompleted()
        {
            // The [CreateNew] Controller property is assigned before this injection method runs,
            // so the controller and its setup are available here.
            SetUp = this.controller.StandardBrowsingSetup;
            // With a ViewNameExtension of "A", the name becomes the smart part prefix followed by
            // "A".
            Name = "Torderel.Irw.SystemComponents.StandardUI.InternalShares.StandardBrowsingSmartPart" + SetUp.SetupSettings.ViewNameExtension;

            // The title goes to all three info objects, so each info type that GetSmartPartInfo
            // can return carries the same title.
            if (SetUp.SetupPresentations.SmartPartInfo != null)
            {
                this.smartPartInfo1.Title = SetUp.SetupPresentations.SmartPartInfo.Title;
                this.tabSmartPartInfo1.Title = SetUp.SetupPresentations.SmartPartInfo.Title;
                this.windowSmartPartInfo1.Title = SetUp.SetupPresentations.SmartPartInfo.Title;
            }

            // The list browser is registered under ListBrowserKey in this WorkItem; OnLoad
            // configures it and then shows it in deckWorkspace.
            this.listBrowser = this.SmartPartManager.AddNewSmartPart<IListBrowserSmartPart>(KeyConstants.ListBrowserKey.ToString(), this.WorkItem);
        }

        #endregion

        #region UI Standard Methods
        /// <summary>
        /// Overridden onLoad
        /// </summary>
        /// <param name="e">The Argument e (<see cref="EventArgs"/>)</param>
        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);

            // Runs before binding: it reads the controls recorded by the ControlAdded handlers and
            // leaves Point values in the workspace Tags, which are applied further down in this
            // method.
            this.ChangeToOptimalDeckworkspaceSize();

            // The browser is configured before its PlatformGrid is read below.
            this.ConfigureListBrowser();
            this.extendedGrid = this.listBrowser.PlatformGrid as ExtendedGrid;

            if (this.extendedGrid != null)
            {
                // The grid shows a single band, and after a data source change it selects a row
                // and takes the focus on its own.
                this.extendedGrid.SingleBand = true;
                this.extendedGrid.DataSourceChangedOption = DataSourceChangedOptions.AutoSelectionAndFocus;
                this.extendedGrid.KeyDown += this.ExtendedGridKeyDown;
                this.extendedGrid.Leave += this.ExtendedGridLeave;
                this.extendedGrid.Enter += this.ExtendedGridEnter;
                this.extendedGrid.InitializeLayout += this.ExtendedGridInitializeLayout;
                this.extendedGrid.DoubleClickSelectedRow += this.ExtendedGridDoubleClickSelectedRow;
                this.extendedGrid.KeyCodeEnterSelectedRow += this.ExtendedGridKeyCodeEnterSelectedRow;
                this.extendedGrid.SelectionChanged += this.ExtendedGridSelectionChanged;

                this.extendedGrid.OwnerWorkItem = this.Controller.WorkItem;
                // CreateSettingsKey throws when the setup has no StandardSettingsKey, so loading
                // stops here without one.
                this.extendedGrid.Key = this.CreateSettingsKey();
                this.extendedGrid.LoadStyle = LoadStyle.OnlyOwner;
                // Listeners are told about the grid only after its owner, key and load style are
                // set.
                this.Controller.BroadcastGridCreated(this.extendedGrid);
            }

            // AttachGridContextMenu uses extendedGrid.CommandBarHost directly, so this step relies
            // on the grid being an ExtendedGrid.
            this.AttachGridContextMenu();
            this.ConfigureGlbExtensions();

            // The visibility of each optional workspace follows the setup's include flags.
            this.dwsForFilter.Visible = this.SetUp.SetupIncludings.IncludeFilter;
            this.dwsForUser.Visible = this.SetUp.SetupIncludings.IncludeUserSmartPart;
            this.dwsForUserBottom.Visible = this.SetUp.SetupIncludings.IncludeUserBottomSmartPart;
            if (!this.dwsForFilter.Visible)
            {
                // Row 2 is the fixed 5-pixel spacer under the filter row; with AutoSize and no
                // control in it, the gap collapses when the filter is hidden.
                this.tableLayoutPanel1.RowStyles[2].SizeType = SizeType.AutoSize;
            }

            // The list source has a set order: the controller's list first, then a fresh instance
            // of ConcretListType; if both are null, the BindingSource keeps no data source.
            if (this.controller.StandardBrowsingList != null)
            {
                this.bindingSourceList.DataSource = this.controller.StandardBrowsingList;
            }
            else if (this.SetUp.ConcretListType != null)
            {
                // Applying concrete type
                var instance = Activator.CreateInstance(this.SetUp.ConcretListType);
                this.bindingSourceList.DataSource = instance;
            }

            // The browser is bound through the BindingSource, so ListChanged can later swap the
            // list underneath it.
            this.listBrowser.DataSource = this.bindingSourceList;

            // With a primary-key column configured, the grid selects by that value: the stored
            // value if there is one, otherwise the key of the first visible row.
            if (!string.IsNullOrEmpty(this.SetUp.SetupListBrowserConfiguration.PrimaryKeyColumnName) && this.extendedGrid != null)
            {
                this.extendedGrid.ValueMember = this.SetUp.SetupListBrowserConfiguration.PrimaryKeyColumnName;
                this.extendedGrid.SelectedValue = this.GetStoredValueRow();
            }

            // The controller is told that binding is complete only after the data source and
            // selection are in place.
            this.Controller.InvokeRefreshClickedLoadAndBindDataCompleted();

            // Konkreten Größenwert für die callback Controls nach Default Setzen
            if (this.SetUp.SetupIncludings.IncludeUserSmartPart && this.dwsForUser.Visible && this.dwsForUser.Tag is Point)
            {
                this.dwsForUser.Size = new Size((Point)this.dwsForUser.Tag);
            }

            if (this.SetUp.SetupIncludings.IncludeUserBottomSmartPart && this.dwsForUserBottom.Visible && this.dwsForUserBottom.Tag is Point)
            {
                this.dwsForUserBottom.Size = new Size((Point)this.dwsForUserBottom.Tag);
            }

            // The list browser becomes visible only after it is fully configured and bound.
            this.deckWorkspace.Show(this.listBrowser);
            // Raised last, so handlers read the titles set in CreateCompleted.
            this.FireRefreshSmartPartInfo();
        }

        /// <summary>
        /// Overridden OnLoaded
        /// </summary>
        /// <param name="e">The Argument e (<see cref="EventArgs"/>)</param>
        protected override void OnLoaded(EventArgs e)
        {
            base.OnLoaded(e);

            // Focus is set in OnLoaded, after loading has finished, rather than in OnLoad.
            this.SetFocusedControl();
        }

        #endregion

        #region Focus

        /// <summary>
        /// Setzt den Fokus auf das erste wichtige Control.
        /// </summary>
        private void SetFocusedControl()
        {
            //// Wenn ein ViewClose oder Load drin ist, dann sollte der Focus auf das erste wichtige Control gesetzt werden
            if (this.bindingSourceList == null || this.bindingSourceList.DataSource == null || this.bindingSourceList.Count == 0)
            {
                // The add-new link is preferred when it is enabled; otherwise the search bar gets
                // the focus.
                this.listBrowser.ChangeFocusControl(this.listBrowser.AddNewLinkEnabled ? ListBrowserFocusableControls.AddNewLink : ListBrowserFocusableControls.SearchBar, ControlFocusStatus.AutomaticTransferFocus);
            }
            else
            {
                // BeginInvoke posts the Focus call to the message queue, so it runs after the
                // current load processing instead of inside it.
                this.extendedGrid.BeginInvoke(new Action(() => this.extendedGrid.Focus()));
            }
        }

        #endregion

        #region ContextMenü
        /// <summary>
        /// ContextMenü für den ExtendedGrid wird aufgebaut
        /// </summary>
        private void AttachGridContextMenu()
        {
            // The three delete entries are always included; the data quality, details, printing,
            // properties and context link entries follow the setup flags, and the remaining
            // entries are excluded.
            var parameter = new ContextMenuGridParam(this.WorkItem, this.ActionSourceHost, this.extendedGrid.CommandBarHost, this.extendedGrid)
            {
                IncludeDataQuality = this.SetUp.SetupIncludings.IncludeDataQualityExplorer,
                IncludeDetailsStammdaten = false,
                IncludeDetails = this.SetUp.SetupIncludings.IncludeDetailsExplorer,
                IncludeViewAusgabesteuerung = this.SetUp.SetupIncludings.IncludePrinting,
                IncludeHistory = false,
                IncludeProperties = this.SetUp.SetupIncludings.IncludePropertyExplorer,
                IncludeEditNote = false,
                IncludeContextLinks = this.SetUp.SetupIncludings.IncludeContextLinks,
                IncludeNote = false,
                IncludeDeleteRow = true,
                IncludeDeleteAllRows = true,
                IncludeDeleteSelectedRows = true,
            };
            // BeginUpdate and EndUpdate bracket every change to the host, including the templates
            // added below and the broadcast that lets listeners edit the menu.
            this.extendedGrid.CommandBarHost.BeginUpdate();
            var gridContextContainer = this.KonfigurationsManager.CreateStandardGridContextMenu(parameter);

            // ContextMenü bearbeiten
            if (this.SetUp.SetupListBrowserConfiguration.IncludeAddNewLink)
            {
                var item = this.extendedGrid.CommandBarHost.AddNewControlTemplate("Torderel.Irw.SystemComponents.StandardUI.StandardBrowsing.CreateNewItem", "Torderel.Irw.SystemComponents.StandardUI.StandardBrowsing.CreateNewItem", CommandBarControlTemplateStyle.HasPreAndPostSeparator);
                // Ctrl+N is stored as the shortcut text of the template.
                item.Shortcut = System.Windows.Forms.Shortcut.CtrlN.ToString();
                this.AddActions(item, this.SetUp.SetupListBrowserConfiguration.AddNewLinkText);
                AddTemplateToContextAndBearbeitenMenu(gridContextContainer, item);
            }

            // ContextMenü bearbeiten
            if (this.SetUp.ModifyAllowed)
            {
                var item = this.extendedGrid.CommandBarHost.AddNewControlTemplate("Torderel.Irw.SystemComponents.StandardUI.StandardBrowsing.ModifySelected", "Torderel.Irw.SystemComponents.StandardUI.StandardBrowsing.ModifySelected", CommandBarControlTemplateStyle.HasPreAndPostSeparator);
                item.IsDefaultInContextMenu = true;
                this.AddActions(item, this.extendedPresentationManager.GetPresentation("Torderel.Irw.SystemComponents.StandardUI.StandardBrowsing.ModifySelected", "Torderel.Irw.Basis.SystemComponents.StandardUI", this.WorkItem).Text);
                AddTemplateToContextAndBearbeitenMenu(gridContextContainer, item);
            }

            // Listeners receive the container after the built-in entries are inserted, so they can
            // add to it or rearrange it.
            this.Controller.BroadcastContextMenuCreated(gridContextContainer, this.ActionSourceHost);
            this.extendedGrid.CommandBarHost.EndUpdate();
        }

        /// <summary>
        /// Add Actions to Template
        /// </summary>
        /// <param name="item">item to which actions should be added.</param>
        /// <param name="text">Text for template</param>
        private void AddActions(ICommandBarControlTemplate item, string text)
        {
            // Logged when actions are added to a template.
            Tracer.Verbose(TraceCategories.Default, "StandaradBrowsingView: Enter AddActions");

            // Add a new action source to invoke command
            if (this.ActionSourceHost.GetActionSource(item.Key) == null)
            {
                this.ActionSourceHost.AddNewActionSource(item.Key);
            }

            // Add a new action to the action manager to inovke command handler
            if (this.ActionManager.GetAction(item.Key) == null)
            {
                this.ActionManager.AddNewAction(item.Key);
            }

            // The text is applied whether or not the source and action already existed.
            item.Text = text;
        }

        /// <summary>
        /// AddTemplateToContextAndBearbeitenMenu
        /// </summary>
        /// <param name="contextContainer">parameter</param>
        /// <param name="templateToAdd">test</param>
        private static void AddTemplateToContextAndBearbeitenMenu(ICommandBarControlTemplate contextContainer, ICommandBarControlTemplate templateToAdd)
        {
            // New entries are inserted just before this marker template. If the host has no
            // marker, the template is not added to the container.
            var childToAddBeforeOf = contextContainer.Host.GetControlTemplate("Torderel.Irw.Common.FirstEditExtenderPointIndividual");
            if (childToAddBeforeOf != null)
            {
                contextContainer.AddControlTemplateBefore(templateToAdd, childToAddBeforeOf);
            }
        }
        #endregion

        /// <summary>
        /// returns with the response key in case the key is not defined it throws a  
        /// <see cref="InvalidAttributeException"/>
        /// </summary>
        /// <returns>con</returns>
        private string CreateSettingsKey()
        {
            // Both null and empty count as missing.
            if (string.IsNullOrEmpty(this.SetUp.SetupSettings.StandardSettingsKey))
            {
                throw new InvalidAttributeException("StandardSettingsKey im StandardBrowsingSetup muss gesetzt werden!");
            }

            return this.SetUp.SetupSettings.StandardSettingsKey;
        }

        #region GridEvents

        /// <summary>
        ///  event InitializeLayout aufgerufen wird
        /// </summary>
        /// <param name="sender">sender</param>
        /// <param name="e">e</param>
        private void ExtendedGridInitializeLayout(object sender, EventArgs e)
        {
            // The grid's layout event is passed on to the controller unchanged.
            this.controller.BroadcastInitializeLayout(e);
        }

        /// <summary>
        /// ExtendedGrid keydown event
        /// </summary>
        /// <param name="sender">Event sender, the relevant control</param>
        /// <param name="e">The eventargs</param>
        private void ExtendedGridKeyDown(object sender, KeyEventArgs e)
        {
            // Delete needs a writable setup, DeleteAllowed and at least one selected row; Handled
            // keeps the grid from processing the key further.
            if (!this.SetUp.ReadOnly && this.SetUp.DeleteAllowed && e.KeyCode == Keys.Delete && this.extendedGrid.Selection.Rows.Count > 0)
            {
                this.GridRowDelete();
                e.Handled = true;
            }

            // Ctrl+C is handled here only in dialog mode. The lock check runs before the copy, so
            // if it throws, nothing reaches the clipboard.
            if (this.Controller.StandardBrowsingSetup.RunsInDialog && e.KeyCode == Keys.C && e.Control)
            {
                this.UseCaseLockingManager.VerifyIAMLockWithException("Torderel.Irw.Common.CopyRow", Controller.WorkItemBase.Context);
                // Only visible columns are copied.
                this.extendedGrid.Copy(0, ClipboardOperators.TrimAfterClipboardConversion, true, false, true, ClipboardColumnOption.OnlyVisibleColumns);
            }
        }

        /// <summary>
        /// ExtendedGrid leave event
        /// </summary>
        /// <param name="sender">Event sender, the relevant control</param>
        /// <param name="e">The eventargs</param>
        private void ExtendedGridLeave(object sender, System.EventArgs e)
        {
            // The status is queried again on focus changes because several status methods depend
            // on whether the grid contains the focus.
            this.ActionManager.QueryStatus(this);
            listBrowser.UpdateActionTargetAndStatusRoutes();
        }

        /// <summary>
        /// ExtendedGrid enter event
        /// </summary>
        /// <param name="sender">Event sender, the relevant control</param>
        /// <param name="e">The eventargs</param>
        private void ExtendedGridEnter(object sender, EventArgs e)
        {
            this.ActionManager.QueryStatus(this);
            listBrowser.UpdateActionTargetAndStatusRoutes();
        }

        /// <summary>
        /// ExtendedGrid DoubleClickSelectedRow event
        /// </summary>
        /// <param name="sender">Event sender, the relevant control</param>
        /// <param name="e">The DobuleClickEventArgs</param>
        private void ExtendedGridDoubleClickSelectedRow(object sender, DoubleClickEventArgs e)
        {
            // Events raised by a sender that is not a Control are ignored; for a Control sender,
            // Guard rejects null arguments or a null current row.
            Control control = sender as Control;
            if (control != null)
            {
                Tracer.Information(TraceCategories.Default, "StandardBrowsingView: sender is control");

                Guard.ArgumentNotNull(e, "Torderel.Framework.Windows.Controls.DoubleClickEventArgs NULL not allowed");
                Guard.ArgumentNotNull(e.CurrentRow, "Torderel.Framework.Windows.Controls.DoubleClickEventArgs.CurrentRow NULL not allowed");

                // Rows that are not data rows are ignored.
                if (e.CurrentRow.IsDataRow)
                {
                    this.controller.BroadcastSelectedRowDoubleClicked(e.CurrentRow.ResolvedBindedObject);
                }
            }
        }

        /// <summary>
        /// ExtendedGrid KeyCodeEnterSelectedRow event
        /// </summary>
        /// <param name="sender">Event sender, the relevant control</param>
        /// <param name="e">The KeyCodeEnterEventArgs</param>
        private void ExtendedGridKeyCodeEnterSelectedRow(object sender, KeyCodeEnterEventArgs e)
        {
            // The Enter key raises the same controller broadcast as a double-click, so consumers
            // handle both in one place.
            if (e.CurrentRow.IsDataRow)
            {
                this.controller.BroadcastSelectedRowDoubleClicked(e.CurrentRow.ResolvedBindedObject);
            }
        }

        /// <summary>
        /// ExtendedGrid SelectionChanged event
        /// </summary>
        /// <param name="sender">Event sender, the relevant control</param>
        /// <param name="e">The KeyCodeEnterEventArgs</param>
        private void ExtendedGridSelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // Nothing happens while the WorkItem is deactivating.
            if (this.controller.WorkItemBase.Status != WorkItemStatus.Deactivating)
            {
                // Errors while updating actions are traced and swallowed, so the selection
                // handling below still runs.
                try
                {
                    if (this.ActionSourceHost.IsActive)
                    {
                        // Target and status routes are updated only when the grid has the focus;
                        // the status query runs whenever the action source host is active.
                        if (this.extendedGrid.Focused)
                        {
                            this.ActionManager.UpdateActionStatusRoutes(this);
                            this.ActionManager.UpdateActionTargetRoutes(this);
                        }

                        this.ActionManager.QueryStatus(this);
                    }
                }
                catch (Exception ex)
                {
                    Tracer.ErrorException(TraceCategories.Default, ex);
                }

                GridSelection selection = e.Selection;
                // Only a selection of exactly one data row goes through the changing and changed
                // broadcasts; an empty, multi-row or non-data selection clears the selection at
                // the controller.
                if (selection != null && selection.Rows.Count == 1 && selection.Rows[0].IsDataRow)
                {
                    // The previously stored value is taken before SelectionChanging is raised, so
                    // on cancel the grid can be set back to it.
                    object selectedValue = this.storedSelectedValue;
                    // The same bound object is passed for both constructor arguments.
                    SelectionChangingCancelEventArgs args = new SelectionChangingCancelEventArgs(selection.Rows[0].ResolvedBindedObject, selection.Rows[0].ResolvedBindedObject);
                    this.SelectionChanging(this.controller.WorkItem, args);
                    if (args.Cancel)
                    {
                        if (selectedValue != null)
                        {
                            // The handler is detached while the old value is restored, so the
                            // restore does not re-enter this method. Without a stored value the
                            // grid keeps the new selection, but nothing is broadcast.
                            this.extendedGrid.SelectionChanged -= this.ExtendedGridSelectionChanged;
                            this.extendedGrid.ClearSelection();
                            this.extendedGrid.SelectedValue = selectedValue;
                            this.extendedGrid.SelectionChanged += this.ExtendedGridSelectionChanged;
                        }

                        return;
                    }

                    // The key is read from ActiveRow, not from the selected row object.
                    this.storedSelectedValue = this.ExtractSelectedValueFromRow(this.extendedGrid.ActiveRow);
                    // The changed broadcast follows the key update, so handlers that trigger a
                    // rebind see the new key.
                    this.controller.BroadcastSelectionChanged(selection.Rows[0].ResolvedBindedObject);
                }
                else
                {
                    this.controller.BroadcastClearSelection();
                }
            }
        }

        /// <summary>
        /// Die Methode Extrahiert den Wert der ValueMember-Spalte aus der Zeile.
        /// </summary>
        /// <param name="row">Die Zeile</param>
        /// <returns>Der Wert aus der ValueMember-spalte der Zeile oder NULL wenn die Zeile NULL ist oder der Wert nicht gefunden wurde.</returns>
        private object ExtractSelectedValueFromRow(GridRow row)
        {
            // Returns null when the row is null, no primary-key column is configured, or the
            // column is not found in the current band.
            if (row != null && !string.IsNullOrEmpty(this.SetUp.SetupListBrowserConfiguration.PrimaryKeyColumnName))
            {
                var col = this.extendedGrid.GetColumn(this.extendedGrid.CurrentBandIndex, this.SetUp.SetupListBrowserConfiguration.PrimaryKeyColumnName);
                if (col != null)
                {
                    return row.GetCellValue(col);
                }
            }

            return null;
        }

        /// <summary>
        /// event fires when selected items are about to be changed
        /// </summary>
        /// <param name="uiWorkItem">Das UIWorkItem</param>
        /// <param name="cancelArgs">Das SelectionChangingCancelEventArgs</param>
        private void SelectionChanging(UIWorkItem uiWorkItem, SelectionChangingCancelEventArgs cancelArgs)
        {
            // The broadcast is skipped when no UIWorkItem is given.
            if (uiWorkItem != null)
            {
                this.controller.BroadcastSelectionChanging(cancelArgs);
            }
        }


        /// <summary>
        /// Sendet ein GridRowDelete Event
        /// </summary>
        private void GridRowDelete()
        {
            // Collects the bound object of each selected row in selection order; an empty
            // selection sends nothing.
            GridSelection gridSelection = this.extendedGrid.Selection;
            if (gridSelection != null && gridSelection.Rows.Count > 0)
            {
                IList<object> gridRowCollection = new List<object>(gridSelection.Rows.Count);
                foreach (var row in gridSelection.Rows)
                {
                    gridRowCollection.Add(row.ResolvedBindedObject);
                }

                this.controller.BroadcastSelectedRowDeleteClicked(gridRowCollection);
            }
        }

        /// <summary>
        /// Sendet ein AddNewItem Event wenn auf den Link Label NeuAnlegen geklickt wird
        /// </summary>
        /// <param name="sender">Event sender, the relevant control</param>
        /// <param name="e">The eventargs</param>
        private void LilblNeuAnlegenLinkClicked(object sender, System.EventArgs e)
        {
            // The source object for a new item is chosen in a set order: the single selected data
            // row, then the first visible row, then a plain new object. For example, on an empty
            // list the controller receives a new object().
            GridSelection gridSelection = this.extendedGrid.Selection;
            if (gridSelection != null && gridSelection.Rows.Count == 1 && gridSelection.Rows[0].IsDataRow)
            {
                this.controller.BroadcastAddNewItem(gridSelection.Rows[0].ResolvedBindedObject);
            }
            else
            {
                var row = this.extendedGrid.GetFirstVisibleRow();
                if (row != null && row.ResolvedBindedObject != null)
                {
                    this.controller.BroadcastAddNewItem(row.ResolvedBindedObject);
                }
                else
                {
                    object emptyObject = new object();
                    this.controller.BroadcastAddNewItem(emptyObject);
                }
            }
        }

        #endregion

        #region ListBrowser
        /// <summary>
        /// Konfiguriert den ListBrowser
        /// </summary>
        private void ConfigureListBrowser()
        {
            // The search column keys are copied into an array only when there is at least one.
            if (this.SetUp.SetupListBrowserConfiguration.SearchColumnKeys != null && this.SetUp.SetupListBrowserConfiguration.SearchColumnKeys.Count > 0)
            {
                var arrayMapping = new string[this.SetUp.SetupListBrowserConfiguration.SearchColumnKeys.Count];

                this.SetUp.SetupListBrowserConfiguration.SearchColumnKeys.CopyTo(arrayMapping, 0);
                this.listBrowser.SetSearchColumnKeys(arrayMapping);
            }

            this.listBrowser.FormattedSearchPrompt = this.SetUp.SetupListBrowserConfiguration.SearchPromptText;
            this.listBrowser.AddNewLinkCaption = this.SetUp.SetupListBrowserConfiguration.AddNewLinkText;

            // The AddNew link handler is attached only for a writable setup with AddNewAllowed and
            // IncludeAddNewLink set.
            if (!this.SetUp.ReadOnly && this.SetUp.AddNewAllowed && this.SetUp.SetupListBrowserConfiguration.IncludeAddNewLink)
            {
                this.listBrowser.AddNew += this.LilblNeuAnlegenLinkClicked;
            }

            this.listBrowser.AllowComplexSearch = this.SetUp.SetupListBrowserConfiguration.AllowComplexSearch;
            this.listBrowser.AllowGroupBy = this.SetUp.SetupListBrowserConfiguration.AllowGroupBy;

            this.listBrowser.MultiSelect = this.SetUp.SetupListBrowserConfiguration.MultiSelect;
            this.listBrowser.ShowCheckBoxColumn = false;
            // Checkbox column off, with the InitialMultiSelect mode.
            this.listBrowser.SelectionMode = global::Torderel.Framework.PresentationModel.SmartParts.SelectionMode.InitialMultiSelect;

            // Double-click and Enter on a row both map to closing the window with OK.
            this.listBrowser.GridDialogEventActionMappings.RowDoubleClickAction = DialogEventActions.CloseWindowWithOk;
            this.listBrowser.GridDialogEventActionMappings.RowKeyCodeEnterAction = DialogEventActions.CloseWindowWithOk;
        }
        #endregion

        #region ConfigureGlbExtensions
        /// <summary>
        /// Konfiguriert die GridListBrowserExtensions
        /// </summary>
        private void ConfigureGlbExtensions()
        {
            // Status bar text is updated only outside dialog mode. Without SmartPartInfo both
            // titles are empty, and the Rdl print list is used only when AlternativePrintList is
            // set.
            this.glbExtensions = new GridListBrowserExtensions(this.listBrowser)
            {
                UpdateStatusbarText = !this.Controller.StandardBrowsingSetup.RunsInDialog,
                ListTitle = this.SetUp.SetupPresentations.SmartPartInfo != null ? this.SetUp.SetupPresentations.SmartPartInfo.Title : string.Empty,
                PrintTitle = this.SetUp.SetupPresentations.SmartPartInfo != null ? this.SetUp.SetupPresentations.SmartPartInfo.Title : string.Empty,
                GridPrintListType = this.SetUp.SetupListBrowserConfiguration != null && this.SetUp.SetupListBrowserConfiguration.AlternativePrintList
                    ? GridPrintListType.Rdl
                    : GridPrintListType.Default
            };
        }
        #endregion

        #region Change Deckworkspace-Size
        /// <summary>
        /// Fügt in die listDeckworkspaceControls die DeckworkSpace UserControls dazu
        /// </summary>
        /// <param name="sender">Event sender, the relevant control</param>
        /// <param name="e">The eventargs</param>
        private void DeckWorkspaceUserControlAdded(object sender, ControlEventArgs e)
        {
            // Senders that are not DeckWorkspaces are ignored and stay subscribed.
            DeckWorkspace phw = sender as DeckWorkspace;
            if (phw != null)
            {
                // Dieser EventHandler benötigt nur beim aufruf einmal
                phw.ControlAdded -= DeckWorkspaceUserControlAdded;
                // The pair is recorded only when the event carries a control.
                if (e.Control != null)
                {
                    this.listDeckworkspaceControls.Add(new Tuple<DeckWorkspace, Control>(phw, e.Control));
                }
            }
        }

        /// <summary>
        /// Bestimmter DPI-Unabhängiger Wert wird der DeckWorkspace für die UserControl mitgegeben um dort die entsprechende Größe bestimmen zu können
        /// </summary>
        private void ChangeToOptimalDeckworkspaceSize()
        {
            // Runs once from OnLoad over the recorded pairs.
            foreach (var tupleItem in this.listDeckworkspaceControls)
            {
                ISupportEditSize controlSupportEditSize = tupleItem.Item2 as ISupportEditSize;
                if (controlSupportEditSize != null)
                {
                    // Height and width are transformed separately, each in a size with the other
                    // dimension zero. For example, a DefaultHeight of 50 with a factor of 1
                    // transforms Size(0, 50) and keeps its Height.
                    Size optimalHeight = TransformDpiDependentSize(new Size(0, (int)(controlSupportEditSize.DefaultHeight * this.faktorForFontSize)));
                    var optimalHeightWert = optimalHeight.Height;
                    var optimalWidthWert = TransformDpiDependentSize(new Size((int)(controlSupportEditSize.DefaultWidth * this.faktorForFontSize), 0)).Width;

                    // Setzten der temporären Values
                    if (optimalHeightWert != 0 || optimalWidthWert != 0)
                    {
                        // Setzen ist ok, da der konkrete Wert anschließend in OnLoad ausgelesen wird !
                        tupleItem.Item1.Tag = new Point(optimalWidthWert, optimalHeightWert);
                    }
                }

                // Recorded controls are disabled for a read-only setup, whether or not they
                // implement ISupportEditSize.
                if (this.SetUp != null)
                {
                    tupleItem.Item2.Enabled = !this.SetUp.ReadOnly;
                }
            }
        }
        #endregion

        #region Setup and CommandChanged
        /// <summary>
        /// get/set  Controller for the standardbrowsing
        /// </summary>
        [CreateNew]
        public StandardBrowsingController Controller
        {
            get
            {
                return this.controller;
            }

            set
            {
                // Setting the controller also subscribes to its PropertyChanged; Dispose removes
                // that subscription.
                this.controller = value;
                this.controller.PropertyChanged += this.ControllerPropertyChanged;
            }
        }

        /// <summary>
        /// PropertyChanged Event der bei einem neuen Command ausgelöst wird
        /// </summary>
        /// <param name="sender">Event sender, the relevant control</param>
        /// <param name="e">The KeyCodeEnterEventArgs</param>
        private void ControllerPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // Only the two names below have an effect; any other property name is ignored.
            switch (e.PropertyName)
            {
                case "Torderel.Irw.SystemComponents.Presentation.StandardBrowsing.SetupChanged":
                    // SetupChanged only replaces the cached setup; browser, grid and menu settings
                    // applied in OnLoad are not redone.
                    this.SetUp = this.controller.StandardBrowsingSetup;
                    break;
                case "Torderel.Irw.SystemComponents.Presentation.StandardBrowsing.ListChanged":
                    // In dialog mode with no data source yet, the list is only assigned to the
                    // BindingSource.
                    if (this.Controller.StandardBrowsingSetup.RunsInDialog && this.bindingSourceList.DataSource == null)
                    {
                        this.bindingSourceList.DataSource = this.controller.StandardBrowsingList;
                    }
                    else
                    {
                        // Otherwise the browser is unbound first and bound again after the swap,
                        // so it picks up the new list.
                        this.listBrowser.DataSource = null;
                        this.bindingSourceList.DataSource = this.controller.StandardBrowsingList;

                        this.listBrowser.DataSource = this.bindingSourceList;
                    }

                    // The grid reselects the stored value, or else the key of the first visible
                    // row, after each rebind.
                    if (this.extendedGrid != null)
                    {
                        if (!string.IsNullOrEmpty(this.SetUp.SetupListBrowserConfiguration.PrimaryKeyColumnName))
                        {
                            this.extendedGrid.ValueMember = this.SetUp.SetupListBrowserConfiguration.PrimaryKeyColumnName;
                        }

                        this.extendedGrid.SelectedValue = this.GetStoredValueRow();
                    }

                    break;
                default:
                    break;
            }
        }
        #endregion

        #region Selected Value  helper functions

        /// <summary>
        /// GetStoredValueRow gets the value row.
        /// </summary>
        /// <returns>
        /// The value stored or new selected value <see cref="object"/>
        /// </returns>
        private object GetStoredValueRow()
        {
            // The stored value wins; otherwise the key of the first visible row is used, which may
            // be null.
            if (this.storedSelectedValue != null)
            {
                return this.storedSelectedValue;
            }

            return this.ExtractSelectedValueFromRow(this.extendedGrid.GetFirstVisibleRow());
        }
        #endregion

        #region Eventhandler

        /// <summary>
        /// Handles Events from the EvenstsModel mit dem Topic "topic://Torderel.Irw.SystemComponents.StandardUI.StandardBrowsing.GetSelection"
        /// </summary>
        /// <param name="sender">Sender des Ereignisses (<see cref="object"/>).</param>
        /// <param name="e">Das übergebene <see cref="DataEventArgs{T}"/>-Object mit dem Datenobject.</param>
        [EventSubscription("topic://Torderel.Irw.SystemComponents.StandardUI.StandardBrowsing.GetSelection", ThreadOption.Caller)]
        public void OnGetSelection(object sender, DataEventArgs<System.Collections.Generic.ICollection<object>> e)
        {
            // Adds the bound object of each selected row to the collection supplied by the
            // publisher; ThreadOption.Caller runs it on the publisher's thread.
            if (e != null)
            {
                GridSelection gridSelection = this.extendedGrid.Selection;
                if (gridSelection != null)
                {
                    foreach (var row in gridSelection.Rows)
                    {
                        e.Data.Add(row.ResolvedBindedObject);
                    }
                }
            }
        }

        #endregion

        #region QueryActions

        /// <summary>
        /// Event handles status request for delete action (KeyConstants.CommandDeleteRow / TORDERELBreadCrumbRemover$Edit.Delete$0)
        /// </summary>
        /// <param name="result">Command status query results</param>
        [ActionStatus("Torderel.Irw.Common.DeleteRow")]
        [ActionStatus("Edit.Delete")]
        public void QueryDeleteRow(CommandStatusQueryResult result)
        {
            // A controller delegate fully replaces the default logic. Without one, the action is
            // hidden for a read-only setup or when AllowDeleteRow is off, and is active only while
            // the grid has the focus and a selection.
            if (this.Controller.ActionStatusDelegates.Delete == null)
            {
                // With no setup, the visibility check is skipped and only focus and selection
                // decide.
                if (this.SetUp != null)
                {
                    if (this.SetUp.ReadOnly || !this.SetUp.SetupListBrowserConfiguration.AllowDeleteRow)
                    {
                        ActionStatusDefault.SetInvisible(result);
                        return;
                    }
                }

                if (this.extendedGrid != null && this.extendedGrid.ContainsFocus && this.extendedGrid.Selection != null && this.extendedGrid.Selection.Rows.Count > 0)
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
                this.Controller.ActionStatusDelegates.Delete(result);
            }
        }

        /// <summary>
        /// Event handles status request for delete action (KeyConstants.CommandDeleteAllRows)
        /// </summary>
        /// <param name="result">Command status query results</param>
        [ActionStatus("Torderel.Irw.Common.DeleteAllRows")]
        public void QueryDeleteAllRows(CommandStatusQueryResult result)
        {
            // The action stays hidden unless the controller provides a delegate.
            if (this.Controller.ActionStatusDelegates.DeleteAllRows == null)
            {
                ActionStatusDefault.SetInvisible(result);
            }
            else
            {
                this.Controller.ActionStatusDelegates.DeleteAllRows(result);
            }
        }

        /// <summary>
        /// Event handles status request for delete action (KeyConstants.CommandDeleteSelectedRows)
        /// </summary>
        /// <param name="result">Command status query results</param>
        [ActionStatus("Torderel.Irw.Common.DeleteSelectedRows")]
        public void QueryDeleteSelectedRows(CommandStatusQueryResult result)
        {
            // The action stays hidden unless the controller provides a delegate.
            if (this.Controller.ActionStatusDelegates.DeleteSelectedRows == null)
            {
                ActionStatusDefault.SetInvisible(result);
            }
            else
            {
                this.Controller.ActionStatusDelegates.DeleteSelectedRows(result);
            }
        }

        /// <summary>
        /// Event handles status request for modify action (KeyConstants.CommandModifySelected)
        /// </summary>
        /// <param name="result">Command status query results</param>
        [ActionStatus("Torderel.Irw.SystemComponents.StandardUI.StandardBrowsing.ModifySelected")]
        public void QueryModify(CommandStatusQueryResult result)
        {
            // Without a delegate, the result is left unchanged.
            if (this.Controller.ActionStatusDelegates.Modify != null)
            {
                this.Controller.ActionStatusDelegates.Modify(result);
            }
        }

        #endregion

        #region ActionTargetRoutes

        /// <summary>
        /// Context menu click method for delete (KeyConstants.CommandDeleteRow / TORDERELBreadCrumbRemover$Edit.Delete$0)
        /// </summary>
        [ActionTarget("Torderel.Irw.Common.DeleteRow")]
        [ActionTarget("Edit.Delete")]
        public void OnClickContextMenuGridRowDelete()
        {
            // Needs grid focus and a first selected row that is a data row; then all selected rows
            // are passed on.
            if (this.extendedGrid.ContainsFocus && this.extendedGrid.Selection != null && this.extendedGrid.Selection.Rows.Count > 0 && this.extendedGrid.Selection.Rows[0].IsDataRow)
            {
                Tracer.Verbose(TraceCategories.Default, "StandardBrowsingView: Enter OnClickContextMenuGridRowDelete");
                this.GridRowDelete();
            }
        }

        #endregion

        #region Refresh
        /// <summary>
        /// ActionStatus for the Refresh of the Grid
        /// </summary>
        /// <param name="result">Result Status of the Refresh Command</param>
        [ActionStatus("View.Refresh")]
        [ActionStatus("Torderel.Irw.Common.RefreshList")]
        public void RefreshListItemActionStatus(CommandStatusQueryResult result)
        {
            // Guard rejects a null result.
            Guard.ArgumentNotNull(result, "result");

            // Refresh is hidden for a read-only setup and is otherwise always active.
            if (this.SetUp != null && this.SetUp.ReadOnly)
            {
                ActionStatusDefault.SetInvisible(result);
            }
            else
            {
                ActionStatusDefault.SetActive(result);
            }
        }

        /// <summary>
        /// ActionTarget for the Refresh of the Grid
        /// </summary>
        [ActionTarget("Torderel.Irw.Common.RefreshList")]
        [ActionTarget("View.Refresh")]
        public void OnClickContextMenuRefreshList()
        {
            // The controller carries out the refresh; this view only forwards the click.
            this.controller.BroadcastRefreshClicked();
        }
        #endregion

        #region Copy/Cut/Paste Action
        /// <summary>
        /// Action Methode für das Copresult. Wenn das Grid Focus hat, dann
        /// wird die Aktion CopyRow aufgerufen. Wenn nicht dann geht die Action an
        /// die Basis weiter.
        /// </summary>
        protected override void OnActionCopy()
        {
            // While the grid has the focus, the extensions copy the selection; otherwise the base
            // handling applies, for example to controls in the user workspaces.
            if (this.extendedGrid != null && this.extendedGrid.ContainsFocus)
            {
                this.glbExtensions.CopySelection();
            }
            else
            {
                base.OnActionCopy();
            }
        }

        /// <summary>
        /// Statusmethode für die Action Copy. Wenn das Grid Focus hat, dann wird die
        /// Aktion CopyRowStatus ausgeführt. Wenn nicht, wird die Base Methode ausgeführt,
        /// um die Möglichkeit zu geben für die Custom View. Ein Control Bearbeitung Copy
        /// zusätzlich zur Verfügung zu stellen.
        /// </summary>
        /// <param name="result">
        /// The status.
        /// </param>
        protected override void OnActionStatusCopy(CommandStatusQueryResult result)
        {
            // The copy status comes from the same source as the copy itself, so the status and the
            // action stay consistent.
            if (this.extendedGrid != null && this.extendedGrid.ContainsFocus)
            {
                this.glbExtensions.CanCopySelection(result);
            }
            else
            {
                base.OnActionStatusCopy(result);
            }
        }

        /// <summary>
        /// Statusmethode für die Action Cut. Wenn das Grid Focus hat, dann wird auf keinen
        /// Verfügbar gesetzt.
        /// Wenn nicht, wird die Base Methode ausgeführt, um die Möglichkeit zu geben für die Custom View.
        /// Ein Control Bearbeitung Cut zusätzlich zur Verfügung zu stellen.
        /// </summary>
        /// <param name="result">The status.</param>
        protected override void OnActionStatusCut(CommandStatusQueryResult result)
        {
            // Cut is hidden for a read-only setup and inactive while the grid has the focus;
            // otherwise the base handling applies.
            if (this.SetUp != null && this.SetUp.ReadOnly)
            {
                ActionStatusDefault.SetInvisible(result);
            }
            else
            {
                if (this.extendedGrid != null && this.extendedGrid.ContainsFocus)
                {
                    ActionStatusDefault.SetInactive(result);
                }
                else
                {
                    base.OnActionStatusCut(result);
                }
            }
        }

        /// <summary>
        /// Statusmethode für die Action Paste. Wenn das Grid Focus hat, dann wird auf keinen
        /// Verfügbar gesetzt.
        /// Wenn nicht, wird die Base Methode ausgeführt, um die Möglichkeit zu geben für die Custom View.
        /// Ein Control Bearbeitung Einfügen zusätzlich zur Verfügung zu stellen.
        /// </summary>
        /// <param name="result">The status.</param>
        protected override void OnActionStatusPaste(CommandStatusQueryResult result)
        {
            // Paste follows the same rules as cut.
            if (this.SetUp != null && this.SetUp.ReadOnly)
            {
                ActionStatusDefault.SetInvisible(result);
            }
            else
            {
                if (this.extendedGrid != null && this.extendedGrid.ContainsFocus)
                {
                    ActionStatusDefault.SetInactive(result);
                }
                else
                {
                    base.OnActionStatusPaste(result);
                }
            }
        }
        #endregion

        #region Implement ISmartPartInfoProvider

        /// <summary>
        /// GetSmartPartInfo
        /// </summary>
        /// <param name="smartPartInfoType">Type of the smart part info.</param>
        /// <returns><see cref="ISmartPartInfo"/></returns>
        public ISmartPartInfo GetSmartPartInfo(Type smartPartInfoType)
        {
            // The provider holds the window, plain and tab info objects added in
            // InitializeComponent, whose titles are set in CreateCompleted.
            return this.infoProvider.GetSmartPartInfo(smartPartInfoType);
        }

        /// <summary>
        /// RefreshSmartPartInfo
        /// </summary>
        public event EventHandler RefreshSmartPartInfo;

        /// <summary>
        /// FireRefreshSmartPartInfo
        /// </summary>
        private void FireRefreshSmartPartInfo()
        {
            // Copying the delegate to a local means a handler removed between the null check and
            // the call does not cause a null invocation.
            EventHandler handler = this.RefreshSmartPartInfo;
            if (handler != null)
            {
                handler(this, EventArgs.Empty);
            }
        }

        #endregion

        #region Component Designer generated code

        /// <summary>
        /// Required method for Designer support.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.tableLayoutPanel1 = new System.Windows.Forms.TableLayoutPanel();
            this.dwsForFilter = new DeckWorkspace();
            this.dwsForUser = new DeckWorkspace();
            this.panelBugFix = new PanelBugFix();
            this.deckWorkspace = new DeckWorkspace();
            this.dwsForUserBottom = new DeckWorkspace();
            this.bindingSourceList = new System.Windows.Forms.BindingSource(this.components);
            this.windowSmartPartInfo1 = new WindowSmartPartInfo();
            this.infoProvider = new SmartPartInfoProvider();
            this.smartPartInfo1 = new SmartPartInfo();
            this.tabSmartPartInfo1 = new TabSmartPartInfo();
            this.tableLayoutPanel1.SuspendLayout();
            this.panelBugFix.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.bindingSourceList)).BeginInit();
            this.SuspendLayout();
            // 
            // tableLayoutPanel1
            // 
            this.tableLayoutPanel1.ColumnCount = 3;
            this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 10F));
            this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 10F));
            this.tableLayoutPanel1.Controls.Add(this.dwsForFilter, 1, 1);
            this.tableLayoutPanel1.Controls.Add(this.dwsForUser, 1, 3);
            this.tableLayoutPanel1.Controls.Add(this.panelBugFix, 1, 4);
            this.tableLayoutPanel1.Controls.Add(this.dwsForUserBottom, 1, 5);
            this.tableLayoutPanel1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tableLayoutPanel1.Location = new System.Drawing.Point(0, 0);
            this.tableLayoutPanel1.Name = "tableLayoutPanel1";
            this.tableLayoutPanel1.RowCount = 7;
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 10F));
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 5F));
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 10F));
            this.tableLayoutPanel1.Size = new System.Drawing.Size(709, 358);
            this.tableLayoutPanel1.TabIndex = 1;
            // 
            // dwsForFilter
            // 
            this.dwsForFilter.Dock = System.Windows.Forms.DockStyle.Fill;
            this.dwsForFilter.Location = new System.Drawing.Point(10, 10);
            this.dwsForFilter.Margin = new System.Windows.Forms.Padding(0);
            this.dwsForFilter.Name = "dwsForFilter";
            this.dwsForFilter.Size = new System.Drawing.Size(689, 27);
            this.dwsForFilter.TabIndex = 1;
            this.dwsForFilter.TabStop = false;
            this.dwsForFilter.Text = "deckWorkspaceForFilter";
            this.dwsForFilter.WorkItem = null;
            this.dwsForFilter.WorkspaceManager = null;
            // 
            // dwsForUser
            // 
            this.dwsForUser.Dock = System.Windows.Forms.DockStyle.Fill;
            this.dwsForUser.Location = new System.Drawing.Point(10, 42);
            this.dwsForUser.Margin = new System.Windows.Forms.Padding(0);
            this.dwsForUser.Name = "dwsForUser";
            this.dwsForUser.Size = new System.Drawing.Size(689, 23);
            this.dwsForUser.TabIndex = 2;
            this.dwsForUser.TabStop = false;
            this.dwsForUser.Text = "dwsForUser";
            this.dwsForUser.WorkItem = null;
            this.dwsForUser.WorkspaceManager = null;
            // 
            // panelBugFix
            // 
            this.panelBugFix.Controls.Add(this.deckWorkspace);
            this.panelBugFix.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panelBugFix.FixNestedResizing = true;
            this.panelBugFix.Location = new System.Drawing.Point(10, 65);
            this.panelBugFix.Margin = new System.Windows.Forms.Padding(0);
            this.panelBugFix.Name = "panelBugFix";
            this.panelBugFix.Size = new System.Drawing.Size(689, 243);
            this.panelBugFix.TabIndex = 3;
            // 
            // deckWorkspace
            // 
            this.deckWorkspace.Dock = System.Windows.Forms.DockStyle.Fill;
            this.deckWorkspace.Location = new System.Drawing.Point(0, 0);
            this.deckWorkspace.Margin = new System.Windows.Forms.Padding(0);
            this.deckWorkspace.Name = "deckWorkspace";
            this.deckWorkspace.Size = new System.Drawing.Size(689, 243);
            this.deckWorkspace.TabIndex = 0;
            this.deckWorkspace.TabStop = false;
            this.deckWorkspace.Text = "deckWorkspace";
            this.deckWorkspace.WorkItem = null;
            this.deckWorkspace.WorkspaceManager = null;
            // 
            // dwsForUserBottom
            // 
            this.dwsForUserBottom.Dock = System.Windows.Forms.DockStyle.Fill;
            this.dwsForUserBottom.Location = new System.Drawing.Point(13, 311);
            this.dwsForUserBottom.Name = "dwsForUserBottom";
            this.dwsForUserBottom.Size = new System.Drawing.Size(683, 34);
            this.dwsForUserBottom.TabIndex = 4;
            this.dwsForUserBottom.TabStop = false;
            this.dwsForUserBottom.Text = "deckWorkspace1";
            this.dwsForUserBottom.WorkItem = null;
            this.dwsForUserBottom.WorkspaceManager = null;
            // 
            // windowSmartPartInfo1
            // 
            this.windowSmartPartInfo1.AcceptButton = null;
            this.windowSmartPartInfo1.CancelButton = null;
            this.windowSmartPartInfo1.Description = "";
            this.windowSmartPartInfo1.Title = "";
            this.infoProvider.Items.Add(this.windowSmartPartInfo1);
            // 
            // smartPartInfo1
            // 
            this.smartPartInfo1.Description = "";
            this.smartPartInfo1.Title = "";
            this.infoProvider.Items.Add(this.smartPartInfo1);
            // 
            // tabSmartPartInfo1
            // 
            this.tabSmartPartInfo1.Description = "";
            this.tabSmartPartInfo1.Title = "";
            this.infoProvider.Items.Add(this.tabSmartPartInfo1);
            // 
            // StandardBrowsingView
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.tableLayoutPanel1);
            this.Name = "StandardBrowsingView";
            this.Size = new System.Drawing.Size(709, 358);
            this.tableLayoutPanel1.ResumeLayout(false);
            this.panelBugFix.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.bindingSourceList)).EndInit();
            this.ResumeLayout(false);
        }

        #endregion
    }
}
