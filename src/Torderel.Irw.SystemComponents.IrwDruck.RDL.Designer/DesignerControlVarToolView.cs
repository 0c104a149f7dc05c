/*
 * Shows the report of an IrwDruckDesignerController as a tree in a grid, with a context menu to
 * expand or collapse all nodes. The constructor places the grid in the panel and hooks its events.
 * On Load, the controller's report and Anwendung go to the TreeBuilder, the grid is filled, and
 * the context menu is built. A report-model-changed event rebuilds the grid from the controller's
 * new report. Dispose unhooks the grid's drag handler, detaches the command bar host and drops the
 * references.
 */
using System;
using System.Linq;
using System.ComponentModel;
using System.Windows.Forms;
using Torderel.Framework.EventModel;
using Torderel.Framework.ActionModel;
using Torderel.Framework.PresentationModel.CommandBars;
using Torderel.Framework.Collections;
using Torderel.Framework.PresentationModel.SmartParts;
using Torderel.Framework.Windows.Controls;
using Torderel.Irw.Windows.Forms.ViewBinding;
using Torderel.Irw.SystemComponents.IrwDruck.Presentation;
using Torderel.Irw.SystemComponents.IrwDruck.RDL.Model;

namespace Torderel.Irw.SystemComponents.IrwDruck.RDL.Designer
{
    using Report = Torderel.Irw.SystemComponents.IrwDruck.RDL.Model.Report;
    [SmartPart("Torderel.Irw.SystemComponents.IrwDruck.InternalShares.DesignerControlVarToolSmartPart")]
    [ActionContext("View")]
    public partial class DesignerControlVarToolView : UserControlBase, IDesignerObserver, IDesignerControlVarTool, ISmartPartInfoProvider
    {

        /// <summary>
        /// Key under which the command bar host for this view's context menu is registered with the
        /// CommandBarManager.
        /// </summary>
        private const string m_CommandBarHostKey = "DesignerControlView.DesignView.ReportData.ContextMenue";
        public int ContentTyp { get; set; }

        public IrwDruckDesignerController Controller { get; set; }
        /// <summary>
        /// Set from Controller.ModelReport on Load and on each report-model change, and cleared in
        /// Dispose.
        /// </summary>
        private Report m_ViewReport;
        private ExtendedGrid m_Grid = new ExtendedGrid();
        private TreeBuilder m_TreeBuilder = new TreeBuilder();
        private ICommandBarHost m_CommandBarHost = null;
        private ICommandBarControlTemplate m_ContextMenuContainer = null;

        /// <summary>
        /// InitializeComponent must run first, because Init parents the grid to extendedPanel1,
        /// which only exists after InitializeComponent.
        /// </summary>
        public DesignerControlVarToolView()
        {
            this.InitializeComponent();
            this.Init();
        }

        protected override void Dispose(bool disposing)
        {
            // The IsDisposed check keeps a second Dispose call from unhooking and detaching again.
            if (disposing && !this.IsDisposed)
            {
                if (this.m_Grid != null)
                {
                    this.m_Grid.SelectionDrag -= new EventHandler<CancelEventArgs>(this.m_Grid_SelectionDrag);
                }

                this.m_ViewReport = null;
                this.m_TreeBuilder = null;
                if (this.m_CommandBarHost != null)
                {
                    // Detaching the host removes the context menu that LoadContextMenu attached to
                    // this control.
                    this.m_CommandBarHost.Detach();
                }
                this.m_CommandBarHost = null;
                this.m_ContextMenuContainer = null;
                this.m_Grid = null;
            }

            if (disposing && this.components != null)
            {
                this.components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Item holding the information about the smart part.
        /// </summary>
        public ISmartPartInfo GetSmartPartInfo(Type smartPartInfoType)
        {
            // Delegates to infoProvider, which holds smartPartInfo1 with the title set in
            // InitializeComponent.
            return this.infoProvider.GetSmartPartInfo(smartPartInfoType);
        }

        public event EventHandler RefreshSmartPartInfo;

        private void FireRefreshSmartPartInfo()
        {
            if (this.RefreshSmartPartInfo != null)
            {
                this.RefreshSmartPartInfo(this, EventArgs.Empty);
            }
        }

        private void Form1_Load(object sender, EventArgs e)
        {
            // Controller must be assigned before the control loads, because it is dereferenced
            // here without a null check.
            this.m_ViewReport = this.Controller.ModelReport;
            this.m_TreeBuilder.Report = this.Controller.ModelReport;
            // Anwendung is handed to the builder before PopulateGrid, so the first tree is built
            // with it.
            this.m_TreeBuilder.Anwendung = this.Anwendung;
            this.PopulateGrid();
            LoadContextMenu();
        }

        private void Init()
        {
            this.m_Grid.Parent = this.extendedPanel1;
            this.m_Grid.Dock = DockStyle.Fill;
            this.m_Grid.Visible = true;
            this.m_Grid.SelectionDrag += new EventHandler<CancelEventArgs>(this.m_Grid_SelectionDrag);
            this.m_Grid.GridMouseUp += new EventHandler<MouseEventArgs>(this.mGrid_GridMouseUp);
            // CreateControl forces the grid's handle to be created, so the grid exists as a window
            // before data is bound to it on Load.
            this.m_Grid.CreateControl();
            // Double-clicking a row toggles it, which matches the two context-menu commands for
            // all rows.
            this.m_Grid.DoubleClickRowAction = DoubleClickRowAction.ExpandOrCollapseRow;
        }

        /// <summary>
        /// Die Anwendung des im Grid befindlichen Reportes; Übergabe weiter an Builder
        /// </summary>
        public string Anwendung { get; set; }

        private void PopulateGrid()
        {
            // Limits the displayed hierarchy to four band levels, however deep the built tree is.
            this.m_Grid.MaxBandDepth = 4;
            // The tree is built on Load and again when the report model changes. ToList copies the
            // builder's result, so the grid is bound to a fixed list until it is rebuilt.
            this.m_Grid.DataSource = this.m_TreeBuilder.CreateDataSource(true, true, true).ToList();
            this.m_Grid.MultiSelect = false;
            this.m_Grid.PerformAutoSizeIncludeHeaders = false;
            this.m_Grid.PerformAutoSizeType = PerformAutoSizeType.AllRowsAndColumns;
            this.m_Grid.AutoFitStyle = AutoFitStyle.ResizeAllColumns;
            // Headers are hidden and sizing excludes them, so the columns are sized to the row
            // content only.
            this.m_Grid.SetAllColumnHeadersVisible(false);
            this.m_Grid.PerformAutoSize(0);
        }

        private void LoadContextMenu()
        {
            // Command Bar holen
            this.m_CommandBarHost = this.CommandBarManager.AddNewHost(m_CommandBarHostKey, this.WorkItem);
            // Removing the handler before adding it keeps OnToolButtonClicked from being
            // subscribed twice if the manager returns a host that already has the handler.
            this.m_CommandBarHost.CommandBarHostEvent -= new EventHandler<CommandBarHostEventArgs>(this.OnToolButtonClicked);
            this.m_CommandBarHost.CommandBarHostEvent += new EventHandler<CommandBarHostEventArgs>(this.OnToolButtonClicked);

            if (this.m_CommandBarHost != null)
            {
                // A menu template is created, both button templates are added to it, and
                // AttachContextMenu then binds that menu to this control by the key
                // "ReportDataMenue".
                this.m_ContextMenuContainer = this.m_CommandBarHost.AddNewControlTemplate("ReportDataMenue", "ReportDataMenue", CommandBarControlTemplateStyle.Menu);

                if (this.m_ContextMenuContainer != null)
                {
                    ICommandBarControlTemplate loginButton = this.m_CommandBarHost.AddNewControlTemplate("ReportDataMenue.Collapse", "Alle Knoten zuklappen", CommandBarControlTemplateStyle.ButtonText);
                    if (loginButton != null)
                    {
                        this.m_ContextMenuContainer.AddControlTemplate(loginButton);
                    }
                    ICommandBarControlTemplate loginButton2 = this.m_CommandBarHost.AddNewControlTemplate("ReportDataMenue.ExpandAll", "Alle Knoten aufklappen", CommandBarControlTemplateStyle.ButtonText);
                    if (loginButton2 != null)
                    {
                        this.m_ContextMenuContainer.AddControlTemplate(loginButton2);
                    }
                }
                this.m_CommandBarHost.AttachContextMenu(this, "ReportDataMenue");
            }
        }

        private void OnToolButtonClicked(object sender, CommandBarHostEventArgs e)
        {
            // The key compared here is the first argument passed to AddNewControlTemplate; any
            // other key is ignored.
            switch (e.ControlTemplate.Key)
            {
                case "ReportDataMenue.Collapse":
                    m_Grid.CollapseAll();
                    break;
                case "ReportDataMenue.ExpandAll":
                    m_Grid.ExpandAll();
                    break;
            }
        }

        #region Events
        /// <summary>
        /// Übernimmt das geänderte Reportmodell des Controllers.
        /// </summary>
        [EventSubscription("Torderel.Irw.SystemComponents.IrwDruck.Presentation.DesignerControl.ReportModelChanged")]
        public void OnReportModelChangedEvent(object sender, EventArgs e)
        {
            // The cached report and the tree builder take the new report, and the grid is
            // repopulated.
            m_ViewReport = this.Controller.ModelReport;
            this.m_TreeBuilder.Report = this.Controller.ModelReport;
            this.PopulateGrid();
        }
        #endregion

        public object ControllerIrwDruck
        {
            get
            {
                return this.Controller;
            }

            set
            {
                // Because of the as cast, assigning an object of any other type sets Controller to
                // null instead of throwing.
                this.Controller = value as IrwDruckDesignerController;
            }
        }
    }
}
