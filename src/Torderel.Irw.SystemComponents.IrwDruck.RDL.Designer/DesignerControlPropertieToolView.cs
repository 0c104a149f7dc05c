/*
 * Shows a drop-down of report elements above a property grid and keeps three things in step: the
 * grid's selected objects, the combo's selected element and the controller's
 * SelectedReportElements. On load and on report-change events, GetEles walks the controller's
 * report model depth-first into indented (label, element) pairs, and FillEleCombo binds them to
 * the combo. Selection events from the designer update the grid first, and SelectEleCombo then
 * mirrors the grid in the combo. A user pick in the combo goes back to the grid and the
 * controller. The combo handler is detached whenever the code sets the combo itself, so that
 * rebinding or reselecting does not send a selection back to the controller. Controller must be
 * set before OnLoad, because OnLoad reads its ModelReport. Property designer controls are opened
 * as separate smart parts in their own SDI workspace and torn down when that workspace closes.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using Torderel.Framework.ActionModel;
using Torderel.Framework.EventModel;
using Torderel.Framework.PresentationModel.SmartParts;
using Torderel.Framework.PresentationModel.Workspaces;
using Torderel.Irw.SystemComponents.Reports.Kernel;
using Torderel.Irw.SystemComponents.IrwDruck.RDL.Model;
using Torderel.Irw.SystemComponents.IrwDruck.Presentation;
using Torderel.Irw.Kernel;
using System.ComponentModel;
using Torderel.Irw.SystemComponents.IrwDruck.Presentation.Designer.PropertyDesigner;
using Torderel.Irw.Windows.Forms.ViewBinding;

namespace Torderel.Irw.SystemComponents.IrwDruck.RDL.Designer
{
    using Report = Torderel.Irw.SystemComponents.IrwDruck.RDL.Model.Report;
    [SmartPart("Torderel.Irw.SystemComponents.IrwDruck.InternalShares.DesignerControlPropertieToolVSmartPart")]
    [ActionContext("View")]
    public partial class DesignerControlPropertieToolView : UserControlBase, IDesignerObserver, IDesignerControlProbTool, ISmartPartInfoProvider
    {
        public class GridTreeTyp
        {
            public string Name { get; set; }
            public List<GridTreeTypElement> Value { get; set; }
            public List<GridTreeTyp> List { get; set; }
        }

        public class GridTreeTypElement
        {
            public GridTreeTypElement() { }

            public GridTreeTypElement(string display)
            {
                DisplayMember = display;
            }

            public string DisplayMember { get; set; }

            /// <summary>
            /// Browsable(false) hides Value and Format when an instance is shown in a PropertyGrid,
            /// so only DisplayMember appears.
            /// </summary>
            [Browsable(false)]
            public Object Value { get; set; }

            [Browsable(false)]
            public string Format { get; set; }
        }

        #region Felder

        /// <summary>
        /// Created with the view and placed into row 1 of the table panel by Init, below the combo
        /// in row 0.
        /// </summary>
        private ReportItemsPropertyGrid m_PropertyGrid = new ReportItemsPropertyGrid();
        /// <summary>
        /// Root of the element tree listed in the combo and the grid's fallback object; it is
        /// reloaded from Controller.ModelReport in OnLoad and OnReportModelChangedEvent.
        /// </summary>
        private Report m_ViewReport;
        /// <summary>
        /// Set together with m_Workspace by EditProprertyDesignerControl and cleared by
        /// workspace_ShellWorkspaceClosed; each new edit call overwrites both fields.
        /// </summary>
        private ISmartPart m_SmartPartPropertyDesignerControls;
        private IShellWorkspace m_Workspace;
        #endregion

        #region Eigenschaften
        public int ContentTyp { get; set; }

        #endregion

        public DesignerControlPropertieToolView()
        {
            InitializeComponent();
            // Init must follow InitializeComponent, because it adds the grid to the table panel
            // that InitializeComponent creates.
            Init();
        }

        protected override void Dispose(bool disposing)
        {
            // The IsDisposed check keeps a second Dispose call from disposing the owned grid,
            // smart part and workspace again.
            if (disposing && !base.IsDisposed)
            {
                Helper.DisposeIDisposable(m_PropertyGrid);
                m_PropertyGrid = null;
                Helper.DisposeIDisposable(m_SmartPartPropertyDesignerControls);
                m_SmartPartPropertyDesignerControls = null;
                Helper.DisposeIDisposable(m_Workspace);
                m_Workspace = null;

                if (m_ComboBoxReportElemente != null)
                {
                    m_ComboBoxReportElemente.SelectedValueChanged -= new EventHandler(m_ComboBoxReportElemente_SelectedValueChanged);
                }
            }

            if (disposing && components != null)
            {
                components.Dispose();
            }


            base.Dispose(disposing);
        }


        #region IDesignerObserver Member

       public Torderel.Irw.SystemComponents.IrwDruck.Presentation.IrwDruckDesignerController Controller
        { get; set; }

        #endregion

        #region ISmartPartInfoProvider Member

        /// <summary>
        /// Delegates to infoProvider, which holds the SmartPartInfo carrying the view's title set
        /// in InitializeComponent.
        /// </summary>
        public Torderel.Framework.PresentationModel.SmartParts.ISmartPartInfo GetSmartPartInfo(Type smartPartInfoType)
        {
            return infoProvider.GetSmartPartInfo(smartPartInfoType);
        }


       public event EventHandler RefreshSmartPartInfo;

        private void FireRefreshSmartPartInfo()
        {
            if (RefreshSmartPartInfo != null)
            {
                RefreshSmartPartInfo(this, EventArgs.Empty);
            }
        }

        #endregion

        #region  Events
        protected override void OnSizeChanged(EventArgs e)
        {
            base.OnSizeChanged(e);
            Invalidate();
        }
        /// <summary>
        /// On a fresh grid, SelectEleCombo falls back to m_ViewReport, the first combo entry, so
        /// the controller starts with the report itself as its only selected element.
        /// </summary>
        protected override void OnLoad(EventArgs e)
        {
            m_ViewReport = Controller.ModelReport;
            FillEleCombo();
            Controller.SelectedReportElements = new ReportBase[] { m_ComboBoxReportElemente.SelectedValue as ReportBase };
            base.OnLoad(e);
        }

        #endregion Events

        #region Methoden
        private void Init()
        {
            m_TableLayoutPanelPropertyGrid.Controls.Add(m_PropertyGrid, 0, 1);
            m_PropertyGrid.Dock = DockStyle.Fill;
            m_PropertyGrid.Visible = true;
        }

        /// <summary>
        /// The label is indented by two spaces per level so the flat combo reads as a tree; for
        /// example, indent 2 with Name "Text1" and DisplayName "Textbox" gives "    Text1
        /// (Textbox)", and a blank Name gives just "    Textbox".
        /// </summary>
        private string BuildName(ReportBase ele, int indent)
        {
            if (String.IsNullOrWhiteSpace(ele.Name))
            {
                return string.Format("{0}",
                    new string(' ', 2 * indent) + ele.DisplayName
                    );
            }
            else
            {
                return string.Format("{0} ({1})",
                    new string(' ', 2 * indent) + ele.Name,
                    ele.DisplayName
                    );
            }
        }

        /// <summary>
        /// Produces a lazy depth-first sequence of (label, element) pairs, each parent listed
        /// before its children. A null parent yields nothing, so a null m_ViewReport leaves the
        /// combo empty. Because evaluation is deferred, an exception thrown during the walk
        /// surfaces in the ToList call inside FillEleCombo.
        /// </summary>
        private IEnumerable<Tuple<string, ReportBase>> GetEles(ReportBase parent, int indent)
        {
            if (parent != null)
            {
                if (parent is Report)
                {
                    // The Report branch lists m_ViewReport and its first section, not the passed
                    // parent. The order is report, page header, body, then page footer, each one
                    // level deeper.
                    var rep = m_ViewReport;
                    yield return new Tuple<string, ReportBase>(BuildName(rep, indent), rep);
                    ReportElement ele;
                    ele = m_ViewReport.FirstSection().Page.PageHeader;
                    if (ele != null)
                    {
                        foreach (var item in GetEles(ele, indent + 1))
                            yield return item;
                    }
                    ele = m_ViewReport.FirstSection().Body;
                    if (ele != null)
                    {
                        foreach (var item in GetEles(ele, indent + 1))
                            yield return item;
                    }
                    ele = m_ViewReport.FirstSection().Page.PageFooter;
                    if (ele != null)
                    {
                        foreach (var item in GetEles(ele, indent + 1))
                            yield return item;
                    }

                }
                else if (parent is Tablix)
                {
                    var tab = parent as Tablix;
                    yield return new Tuple<string, ReportBase>(BuildName(parent, indent), parent);
                    // Rows, the corner and both hierarchies sit one level below the tablix, and
                    // the report items inside their CellContents sit two levels below it.
                    indent++;
                    foreach (TablixRow row in tab.Descendants<TablixRow>())
                    {
                        yield return new Tuple<string, ReportBase>(BuildName(row, indent), row);
                        // Each CellContents found below the row is recursed through its
                        // ReportItem, so nested containers are expanded in turn.
                        foreach (var cellRow in (row as ReportBase).Descendants<CellContents>())
                        {
                            foreach (var item in GetEles(cellRow.ReportItem, indent + 1))
                                yield return item;
                        }
                    }
                    if (tab.TablixCorner != null)
                    {
                        yield return new Tuple<string, ReportBase>(BuildName(tab.TablixCorner, indent), tab.TablixCorner);
                        foreach (var cellRow in (tab.TablixCorner as ReportBase).Descendants<CellContents>())
                        {
                            foreach (var item in GetEles(cellRow.ReportItem, indent + 1))
                                yield return item;
                        }
                    }
                    if (tab.TablixRowHierarchy != null)
                    {
                        yield return new Tuple<string, ReportBase>(BuildName(tab.TablixRowHierarchy, indent), tab.TablixRowHierarchy);
                        foreach (var cellRow in (tab.TablixRowHierarchy as ReportBase).Descendants<CellContents>())
                        {
                            foreach (var item in GetEles(cellRow.ReportItem, indent + 1))
                                yield return item;
                        }
                    }
                    if (tab.TablixColumnHierarchy != null)
                    {
                        yield return new Tuple<string, ReportBase>(BuildName(tab.TablixColumnHierarchy, indent), tab.TablixColumnHierarchy);
                        foreach (var cellRow in (tab.TablixColumnHierarchy as ReportBase).Descendants<CellContents>())
                        {
                            foreach (var item in GetEles(cellRow.ReportItem, indent + 1))
                                yield return item;
                        }
                    }

                }
                else
                {
                    yield return new Tuple<string, ReportBase>(BuildName(parent, indent), parent);
                    // Only elements flagged hasReportItems are searched for children, and a
                    // missing ReportItems property is treated as having no children.
                    if (parent.hasReportItems)
                    {
                        ReportItems its = parent.GetProperty<ReportItems>("ReportItems");
                        if (its != null)
                        {
                            foreach (var item in its.Children)
                            {
                                foreach (var eleItem in GetEles(item, indent + 1))
                                    yield return eleItem;
                            }
                        }
                    }

                }
            }
        }

        /// <summary>
        /// Mirrors the grid's selection in the combo without raising the combo handler. The handler
        /// is detached while SelectedValue or SelectedIndex is set and reattached once at the end.
        /// </summary>
        private void SelectEleCombo()
        {
            m_ComboBoxReportElemente.SelectedValueChanged -= new EventHandler(m_ComboBoxReportElemente_SelectedValueChanged);
            m_ComboBoxReportElemente.SelectedValueChanged -= new EventHandler(m_ComboBoxReportElemente_SelectedValueChanged);
            // An empty grid falls back to the report root, so the combo never shows nothing merely
            // because nothing was selected yet.
            if (m_PropertyGrid.SelectedObject == null)
            {
                m_PropertyGrid.SelectedObject = m_ViewReport;
            }
            // The combo holds a single value, so only a one-object selection can be shown. A
            // multiple selection clears the combo with index -1 while the grid keeps all the
            // objects.
            if (m_PropertyGrid.SelectedObjects.Length == 1)
            {
                m_ComboBoxReportElemente.SelectedValue = m_PropertyGrid.SelectedObjects[0];
            }
            else
            {
                m_ComboBoxReportElemente.SelectedIndex = -1;
            }


            m_ComboBoxReportElemente.SelectedValueChanged += new EventHandler(m_ComboBoxReportElemente_SelectedValueChanged);
        }

        /// <summary>
        /// Rebinds the combo to a fresh list from GetEles. The list is materialized with ToList so
        /// that traversal errors happen inside the try block. On an error, a message box shows the
        /// text and the previous DataSource stays bound. Item1 supplies the label and Item2 the
        /// element returned as SelectedValue. SelectEleCombo then reselects whatever the grid
        /// currently shows.
        /// </summary>
        public void FillEleCombo()
        {
            m_ComboBoxReportElemente.SelectedValueChanged -= new EventHandler(m_ComboBoxReportElemente_SelectedValueChanged);
            try
            {
                m_ComboBoxReportElemente.DataSource = GetEles(m_ViewReport, 0).ToList();
            }
            catch (Exception e)
            {
                MessageBox.Show(e.Message, "Error");
            }
            m_ComboBoxReportElemente.DisplayMember = "Item1";
            m_ComboBoxReportElemente.ValueMember = "Item2";
            m_ComboBoxReportElemente.SelectedValueChanged += new EventHandler(m_ComboBoxReportElemente_SelectedValueChanged);
            SelectEleCombo();
        }

        #endregion Methoden

        #region Events


        /// <summary>
        /// Refreshes the grid's displayed values and rebuilds the element list. The handler is
        /// detached during the rebuild so the refill does not push a selection to the controller.
        /// </summary>
        [EventSubscription("Torderel.Irw.SystemComponents.IrwDruck.Presentation.IrwDruckDesignerView.DesignerControl_ReportChangedEvent")]
        public void OnDesignerControl_ReportChangedEvent(object sender, EventArgs e)
        {
            m_ComboBoxReportElemente.SelectedValueChanged -= new EventHandler(m_ComboBoxReportElemente_SelectedValueChanged);
            m_PropertyGrid.Refresh();
            FillEleCombo();
            m_ComboBoxReportElemente.SelectedValueChanged += new EventHandler(m_ComboBoxReportElemente_SelectedValueChanged);
        }

        /// <summary>
        /// The model object itself has been replaced. The grid is pointed at the new root before
        /// the refill, so SelectEleCombo selects that root rather than an element of the old model.
        /// </summary>
        [EventSubscription("Torderel.Irw.SystemComponents.IrwDruck.Presentation.DesignerControl.ReportModelChanged")]
        public void OnReportModelChangedEvent(object sender, EventArgs e)
        {
            m_ViewReport = Controller.ModelReport;
            m_PropertyGrid.SelectedObject = m_ViewReport;
            FillEleCombo();
            m_PropertyGrid.Refresh();
        }

        [EventSubscription("Torderel.Irw.SystemComponents.IrwDruck.Presentation.DesignerControl.SelectedReportElementsChanged")]
        public void OnSelectedReportElementsChanged(object sender, EventArgs e)
        {
            m_ComboBoxReportElemente.SelectedValueChanged -= new EventHandler(m_ComboBoxReportElemente_SelectedValueChanged);
            m_ComboBoxReportElemente.SelectedValueChanged -= new EventHandler(m_ComboBoxReportElemente_SelectedValueChanged);
            // With no selected elements the grid shows the report. Otherwise it receives the
            // controller's selection as is, including multiple elements.
            if (Controller.SelectedReportElements.Any() == false)
            {
                m_PropertyGrid.SelectedObject = m_ViewReport;
            }
            else
            {
                m_PropertyGrid.SelectedObjects = Controller.SelectedReportElements;
            }

            SelectEleCombo();
            m_ComboBoxReportElemente.SelectedValueChanged += new EventHandler(m_ComboBoxReportElemente_SelectedValueChanged);
        }

        private void m_ComboBoxReportElemente_SelectedValueChanged(object sender, EventArgs e)
        {
            // Compares by reference and only acts when the combo's element differs from the
            // grid's. The new element is then shown in the grid and becomes the controller's only
            // selected element.
            if (m_PropertyGrid.SelectedObject != m_ComboBoxReportElemente.SelectedValue)
            {
                m_PropertyGrid.SelectedObject = m_ComboBoxReportElemente.SelectedValue;
                Controller.SelectedReportElements = new ReportBase[] { m_ComboBoxReportElemente.SelectedValue as ReportBase };
            }

        }

        #endregion Events


        #region IDesignerControlProbTool Member

        /// <summary>
        /// Creates the named smart part, hands it this view's controller through
        /// IDesignerObserver.ControllerIrwDruck and shows it in a new SDI workspace. Closing that
        /// workspace runs workspace_ShellWorkspaceClosed.
        /// </summary>
        public void EditProprertyDesignerControl(string proprertyDesignerControl)
        {
            m_SmartPartPropertyDesignerControls = WorkItem.Services.Get<ISmartPartManager>().AddNewSmartPart(proprertyDesignerControl, proprertyDesignerControl, WorkItem);
            ((IDesignerObserver)m_SmartPartPropertyDesignerControls.PlatformObject).ControllerIrwDruck = Controller;
            m_Workspace = WorkItem.CreateSdiWorkspace();
            m_Workspace.ShellWorkspaceClosed += workspace_ShellWorkspaceClosed;
            m_Workspace.Show(m_SmartPartPropertyDesignerControls);
        }

        /// <summary>
        /// Same flow as the overload above, but the control gets the type-descriptor context,
        /// service provider and current value through IPropertyDesignerControls.EditValue instead
        /// of the controller.
        /// </summary>
        public void EditProprertyDesignerControl(string proprertyDesignerControl, ITypeDescriptorContext context, IServiceProvider provider, Object value)
        {
            m_SmartPartPropertyDesignerControls = WorkItem.Services.Get<ISmartPartManager>().AddNewSmartPart(proprertyDesignerControl, proprertyDesignerControl, WorkItem);
            ((IPropertyDesignerControls)m_SmartPartPropertyDesignerControls.PlatformObject).EditValue(context, provider, value);
            m_Workspace = WorkItem.CreateSdiWorkspace();
            m_Workspace.ShellWorkspaceClosed += workspace_ShellWorkspaceClosed;
            m_Workspace.Show(m_SmartPartPropertyDesignerControls);
        }
        /// <summary>
        /// Teardown order: close the smart part in the workspace if it is still there, remove it
        /// from the smart part manager, drop the reference, then remove the workspace and
        /// unsubscribe this handler. Any exception goes to UnhandledExceptionHandler with false and
        /// is not rethrown.
        /// </summary>
        private void workspace_ShellWorkspaceClosed(object sender, WorkspaceEventArgs e)
        {
            try
            {
                if (m_Workspace != null)
                {
                    if (m_Workspace.SmartParts.Contains(m_SmartPartPropertyDesignerControls))
                    {
                        m_Workspace.Close(m_SmartPartPropertyDesignerControls);
                    }
                }

                if (WorkItem.Services.Get<ISmartPartManager>() != null)
                {
                    if (m_SmartPartPropertyDesignerControls != null)
                    {
                        WorkItem.Services.Get<ISmartPartManager>().RemoveSmartPart(m_SmartPartPropertyDesignerControls, WorkItem);
                    }
                }

                if (m_SmartPartPropertyDesignerControls != null)
                {
                    m_SmartPartPropertyDesignerControls = null;
                }

                if (m_Workspace != null)
                {
                    WorkItem.WorkspaceManager.RemoveWorkspace(m_Workspace, WorkItem);
                    m_Workspace.ShellWorkspaceClosed -= workspace_ShellWorkspaceClosed;
                    m_Workspace = null;
                }
            }
            catch (Exception ex)
            {
                UnhandledExceptionHandler.HandleException(ex, false);
            }
        }
        #endregion

        #region IDesignerObserver Member

        /// <summary>
        /// Untyped bridge to Controller. Because of the "as" cast, assigning an object that is not
        /// an IrwDruckDesignerController sets Controller to null.
        /// </summary>
        public Object ControllerIrwDruck
        {
            get
            {
                return Controller;
            }
            set
            {
                Controller = value as IrwDruckDesignerController;
            }
        }

        #endregion
    }

}
