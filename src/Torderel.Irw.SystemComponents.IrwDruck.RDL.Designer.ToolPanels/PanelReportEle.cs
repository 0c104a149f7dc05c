/*
 * Shows a tree grid of report building blocks, variables and datasets that the user can drag onto
 * the report or pick by click for insertion. Init wires the grid to the parent view once, then
 * refills it from TreeBuilder on every call. The grid events set row icons, size the control and
 * pass the selected element's description to the parent view. A mouse-up stores the chosen object
 * in the controller's InsertReportItem, a selection drag starts a copy drag-and-drop with it, and
 * Escape clears InsertReportItem. The parent control's name decides the object: the data-element
 * panel yields datasets or fields, the others yield new report elements or text runs holding an
 * expression.
 */
using System;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using Torderel.Framework.PresentationModel;
using Torderel.Framework.PresentationModel.CommandBars;
using Torderel.Framework.Windows.Controls;
using Torderel.Irw.SystemComponents.IrwDruck.Presentation.Properties;
using Torderel.Irw.Windows.Forms.ViewBinding;
using Torderel.Irw.SystemComponents.IrwDruck.Presentation;
using Torderel.Irw.SystemComponents.IrwDruck.RDL.Model;
using Image = System.Drawing.Image;





namespace Torderel.Irw.SystemComponents.IrwDruck.RDL.Designer.ToolPanels
{
    public partial class PanelReportEle : UserControl
    {
        /// <summary>
        /// Bit mask of the tree parts shown: 1 for report elements, 2 for variables, 4 for
        /// datasets; it makes the grid name and the command bar host name distinct per combination.
        /// </summary>
        int m_Typ;
        private ICommandBarHost mCommandBarHost;
        private ICommandBarControlTemplate mContextMenuContainer;
        public PanelReportEle()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Anzahl der ausserhalb des Panels sichbaren Rows.
        /// Dies sind alle Rows, die einfach nur ganz normal von ausserhalb per Code erreichbar sind.
        /// Wenn Rows im Panel_Report aus irgendwelchen Gruenden nicht sichtbar sind, zaehlen die auch nicht mit!
        /// </summary>
        public int RowCount
        {
            get
            {
                // Adds up the rows that GetRows returns for each band, so a grid without bands
                // gives 0.
                int rowCount = 0;
                for (var i = 0; i < m_Grid.BandsCount; i++)
                {
                    rowCount += m_Grid.GetRows(i).Count;
                }
                return rowCount;
            }
        }

        /// <summary>
        /// Releases the designer components first, then detaches the grid handlers and hands the
        /// grid's skin back to the parent view; the grid reference is cleared afterwards.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
            if (m_Grid != null)
            {
                m_Grid.SelectionDrag -= m_Grid_SelectionDrag;
                m_Grid.GridMouseUp -= mGrid_GridMouseUp;
                m_Grid.InitializeLayout -= Grid_InitializeLayout;
                m_Grid.RowInitialize -= Grid_RowInitialize;
                // The grid is a child control of this panel, so base.Dispose may already have
                // disposed it; ReleaseSkin is only called while it is still alive.
                if (!m_Grid.IsDisposed)
                {
                    ParentView.ReleaseSkin(m_Grid);
                }
            }
            m_Grid = null;
            
        }

        /// <summary>
        /// Created with the control, but only parented, skinned and wired in the first Init call.
        /// </summary>
        private ExtendedGrid m_Grid = new ExtendedGrid();
        /// <summary>
        /// Builds the row objects for the grid from the controller's report model and application
        /// set in Init.
        /// </summary>
        private readonly TreeBuilder m_TreeBuilder = new TreeBuilder();

        /// <summary>
        /// Set by the first Init call and used there as the sign that wiring has already been done.
        /// </summary>
        private IParent4Panels ParentView { get; set; }

        /// <summary>
        /// The first call (while ParentView is null) stores the parent, sets m_Typ and wires the
        /// grid; every call rebuilds the data source from the three flags. Later calls ignore
        /// parentview and keep the m_Typ of the first call even if the flags differ.
        /// </summary>
        public void Init(IParent4Panels parentview,bool withReportElemente, bool withVariablen, bool withDatasets)
        {
            Dock=DockStyle.Fill;
            if (ParentView == null)
            {
                // Example: report elements and datasets without variables give 1 + 0 + 4 = 5, so
                // the grid is named PanelReportEleGrid5.
                m_Typ = (withReportElemente ? 1 : 0) + (withVariablen ? 2 : 0) + (withDatasets ? 4 : 0);
                ParentView = parentview;
                // The parent view neither loads nor saves layout settings for this grid.
                ParentView.SetSettingsLoadingEnabled(false, m_Grid);
                ParentView.SetSettingsSavingEnabled(false, m_Grid);
                m_TreeBuilder.Report = ParentView.Controller.ModelReport;
                m_TreeBuilder.Anwendung = ParentView.Controller.Application;
                if (withVariablen || withDatasets)
                {
                    // The work item state holds the variable table info as one slash-separated
                    // string; if it is missing or not a string, VariablenTableInfo keeps its
                    // previous value.
                    var state = parentview.WorkItem.State["Torderel.Irw.SystemComponents.IrwDruck.Presentation.IrwDruckDesignerView.CustompropVariablenTableInfo"] as string;
                    if (state != null)
                        m_TreeBuilder.VariablenTableInfo = state.Split('/');
                }
                // Parenting adds the grid to this control's children, which is why base.Dispose
                // can dispose it.
                m_Grid.Parent = this;
                m_Grid.Name = "PanelReportEleGrid" + m_Typ;
                ParentView.ApplySkin(m_Grid);
                this.m_Grid.Dock = System.Windows.Forms.DockStyle.Fill;
                m_Grid.MaxBandDepth = 10;
                m_Grid.AutoFitStyle = Framework.Windows.Controls.AutoFitStyle.ExtendLastColumn;
                m_Grid.SelectionDrag += m_Grid_SelectionDrag;
                m_Grid.GridMouseUp += mGrid_GridMouseUp;
                m_Grid.InitializeLayout += Grid_InitializeLayout;
                m_Grid.RowInitialize += Grid_RowInitialize;
                m_Grid.SelectionChanged += GridOnSelectionChanged;
                m_Grid.RowAlternateBackColor = System.Drawing.Color.White;
                // Runs after m_Typ is set because the command bar host name includes it.
                LoadContextMenu();
            }

            // ToList binds the grid to a fixed list; each Init call replaces the old list with a
            // new one.
            m_Grid.DataSource = m_TreeBuilder.CreateDataSource(withReportElemente, withVariablen, withDatasets).ToList();
            m_Grid.PerformAutoSizeIncludeHeaders = false;
            m_Grid.PerformAutoSizeType = Torderel.Framework.Windows.Controls.PerformAutoSizeType.Visible;
            m_Grid.SetAllColumnHeadersVisible(false);
            // Sizes band 0 only, by its visible columns, with headers hidden and left out of the
            // sizing.
            m_Grid.PerformAutoSize(0);
        }

        /// <summary>
        /// Shows the first selected row's Description in the parent's explanation area, or an empty
        /// text when that row is a group node or another non-element object. Any exception leaves
        /// the text unchanged.
        /// </summary>
        private void GridOnSelectionChanged(object sender, SelectionChangedEventArgs selectionChangedEventArgs)
        {
            try
            {
                var selRow = m_Grid.Selection.Rows[0].ResolvedBindedObject as TreeBuilder.GridTreeTypElement;
                if (selRow != null)
                {
                    ParentView.ChangeExplanationText(selRow.Description);
                }
                else
                {
                    ParentView.ChangeExplanationText("");
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// Initialisierung der Grid, u.a. die Größe des Controls.
        /// </summary>
        private void Grid_InitializeLayout(object sender, EventArgs e)
        {
            // With single selection, Selection.Rows[0] in the drag and selection handlers is the
            // whole selection.
            m_Grid.MultiSelect = false;
            m_Grid.PerformAutoSizeIncludeHeaders = false;
            m_Grid.PerformAutoSizeType = Torderel.Framework.Windows.Controls.PerformAutoSizeType.Visible;
            m_Grid.MouseHoverEffectRows = true;
            m_Grid.SetAllColumnHeadersVisible(false);

            // Each band gets a narrow Image column at display position 0 if it has none yet;
            // Grid_RowInitialize fills its cells.
            for (var i = 0; i < m_Grid.BandsCount; i++)
            {
                var colImage = m_Grid.GetColumn(i, "Image");
                if (colImage == null)
                {
                    colImage = m_Grid.AddNewGridColumn(i, "Image");
                    colImage.DisplayIndex = 0;
                    colImage.Visible = true;
                    colImage.Width = 10;
                    colImage.ImageAlignment = Torderel.Framework.Windows.Controls.Alignment.TopRight;
                }
                m_Grid.PerformAutoSize(i, Torderel.Framework.Windows.Controls.PerformAutoSizeType.Visible, allRows: true);
            }

            int singleGridHeight = 0;
            // The index TakeWhile passes starts at 0 and i++ yields the old value, so indices 0 to
            // 19 pass and at most the first 20 rows are summed.
            foreach (var gridRow in PanelContainsEle.GetAllGridRows(m_Grid).TakeWhile((gr, i) => i++ < 20))
            {
                singleGridHeight += gridRow.Height;
            }
            // The sum is clamped to the grid height minus 40, then replaced by 300 if it is under
            // 30, as with no rows or a very low grid. Example: 20 rows of 22 px give 440; with a
            // 400 px grid this becomes 360 and the control height 370.
            if (singleGridHeight > m_Grid.Height - 40)
            {
                singleGridHeight = m_Grid.Height - 40;
            }
            if (singleGridHeight < 30)
            {
                singleGridHeight = 300;
            }
            this.Size = new Size(this.Width, singleGridHeight + 10);

            // Only the first root row is expanded; if band 0 has no rows, nothing is expanded.
            var firstRow = m_Grid.GetRows(0).FirstOrDefault();

            if (firstRow != null)
            {
                firstRow.Expanded = true;
            }
        }

        /// <summary>
        /// Initialisiert die Grid-Zeilen..
        /// </summary>
        private void Grid_RowInitialize(object sender, RowInitializeEventArgs e)
        {
            // Puts an icon in the row's Image cell: the folder icon for group nodes (GridTreeTyp),
            // otherwise the RDLReportBindingList image whose DisplayText matches the row's
            // first-column text.
            var bandIndex = e.CurrentRow.BandIndex;
            var colText = m_Grid.GetColumn(bandIndex, 0);
            var colImage = m_Grid.GetColumn(bandIndex, "Image");
            if (colImage != null)
            {
                colImage.DisplayIndex = 0;
                var textCellValue = e.CurrentRow.GridCells[colText.Index].Value;
                // Only the lookup text is replaced, not the cell value: in the placeholder panel
                // every element gets the Ausdruck image, and in the data-element panel everything
                // except Tabelle gets the Spalte image.
                if (Parent.Name == Resources.ToolWndElePlatzhalter)
                {
                    textCellValue = "Ausdruck";
                }
                else if (Parent.Name == Resources.ToolWndEleDatenelement && Convert.ToString(textCellValue) != "Tabelle")
                {
                    textCellValue = "Spalte";
                }
                var gridTreeTyp = e.CurrentRow.ResolvedBindedObject as TreeBuilder.GridTreeTyp;
                if (gridTreeTyp != null)
                {
                    var imageFolder = Resources.FI_Ordner_Tree_24x24;
                    e.CurrentRow.GridCells[colImage.Index].Image = imageFolder;
                }
                else if (textCellValue != null)
                {
                    // The match is exact and case-sensitive; without a match, the image at index 1
                    // of the list is used.
                    var imageItem =
                        RDLReportBindingList.Images.FirstOrDefault(v => v.DisplayText == textCellValue.ToString());
                    Image image = null;
                    if (imageItem != null)
                    {
                        image = imageItem.Image;
                    }
                    else
                    {
                        image = RDLReportBindingList.Images[1].Image;
                    }
                    e.CurrentRow.GridCells[colImage.Index].Image = image;
                }
            }
        }

        /// <summary>
        /// Beim DragDrop das aus dem Tree ausgewählte Objekt für den Drag übernehmen.
        /// </summary>
        private void mGrid_GridMouseUp(object sender, MouseEventArgs e)
        {
            // Converts the click position to screen coordinates before asking the grid for the row
            // under it.
            var loc = PointToScreen(e.Location);
            try
            {
                var selRow = m_Grid.GetRowFromPoint(loc).ResolvedBindedObject as TreeBuilder.GridTreeTypElement;
                var selRowParentObject = m_Grid.GetRowFromPoint(loc).ResolvedBindedObject;
                string parentTreeEleName = string.Empty;
                // parentTreeEleName holds the name of the enclosing group node, or stays empty
                // when the row has no parent row or the parent is not a group.
                if (m_Grid.GetRowFromPoint(loc).ParentRow != null)
                {
                    var parentTyp = m_Grid.GetRowFromPoint(loc).ParentRow.ResolvedBindedObject as TreeBuilder.GridTreeTyp;
                    if (parentTyp != null)
                    {
                        parentTreeEleName = parentTyp.Name;
                    }
                }

                object dragobject = null;
                if (selRow != null)
                {
                    var eleDisplayName = selRow.DisplayMember;
                    var eleValue = selRow.Value;
                    // In the data-element panel a click only yields a dataset, and only for
                    // Tabelle rows; the dataset is matched by name, ignoring case under the
                    // current culture. Field rows give nothing on click.
                    if (Parent.Name == Resources.ToolWndEleDatenelement)
                    {
                        if (selRow.DisplayMember == "Tabelle")
                        {
                            var datasetName = selRow.Value as string;
                            var ds = ParentView.Controller.ModelReport.DataSets.FirstOrDefault(ds1 => String.Compare(ds1.Name, datasetName, StringComparison.CurrentCultureIgnoreCase) == 0);
                            if (ds != null)
                            {
                                dragobject = ds;
                            }
                        }
                    }
                    else
                    {
                        // The other panels get a new report element or a text run built from the
                        // row.
                        dragobject = SetDragOrInsertItem(eleDisplayName, dragobject, selRow, parentTreeEleName);
                    }
                    ParentView.ChangeExplanationText(selRow.Description);
                }
                // InsertReportItem is only overwritten when an object was produced, so clicking a
                // group node keeps the previous pending item.
                if (dragobject != null)
                {
                    ParentView.Controller.InsertReportItem = dragobject;
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// Multiple Select im Grid unterfinden, dann nur das erste Objeckt.
        /// </summary>
        private void m_Grid_SelectionDrag(object sender, System.ComponentModel.CancelEventArgs e)
        {
            // Builds the same object as a click from the first selected row, also resolves field
            // rows in the data-element panel, and starts a copy drag with it. An exception ends
            // the handler without a drag.
            try
            {
                var selRow = m_Grid.Selection.Rows[0].ResolvedBindedObject as TreeBuilder.GridTreeTypElement;
                var selRowParentObject = m_Grid.Selection.Rows[0].ResolvedBindedObject;
                string parentTreeEleName = string.Empty;
                if (m_Grid.Selection.Rows[0].ParentRow != null)
                {
                    var parentTyp = m_Grid.Selection.Rows[0].ParentRow.ResolvedBindedObject as TreeBuilder.GridTreeTyp;
                    if (parentTyp != null)
                    {
                        parentTreeEleName = parentTyp.Name;
                    }
                }

                object dragobject = null;
                if (selRow != null)
                {
                    var eleDisplayName = selRow.DisplayMember;
                    if (Parent.Name == Resources.ToolWndEleDatenelement)
                    {
                        if (selRow.DisplayMember == "Tabelle")
                        {
                            var datasetName = selRow.Value as string;
                            var ds = ParentView.Controller.ModelReport.DataSets.FirstOrDefault(ds1 => String.Compare(ds1.Name, datasetName, StringComparison.CurrentCultureIgnoreCase) == 0);
                            if (ds != null)
                            {
                                dragobject = ds;
                            }
                        }
                        else
                        {
                            // The row's Value names the field; the datasets are searched in report
                            // order.
                            var datafieldName = selRow.Value as string;

                            // Takes the result of the first dataset in which the field is found.
                            var field = ParentView.Controller.ModelReport.DataSets.Select(dataSet => dataSet.Fields.FindElementByName(datafieldName)).FirstOrDefault(f => f != null);
                            if (field != null)
                            {
                                dragobject = field as Field;
                            }
                        }
                    }
                    else
                    {
                        dragobject = SetDragOrInsertItem(eleDisplayName, dragobject, selRow, parentTreeEleName);
                    }
                }
                if (dragobject != null)
                {
                    // DoDragDrop blocks until the drop finishes or is cancelled; the payload is
                    // the model object itself.
                    this.DoDragDrop(dragobject, DragDropEffects.Copy);
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// The four names Textfeld, Bild, Rechteck and Linie get a new element from ReportCreator
        /// for the controller's report. Any other row becomes a TextRun: its Text is the expression
        /// ReportCreator builds for the row value as a variable or parameter name, and its Label is
        /// the corrected display name.
        /// </summary>
        private object SetDragOrInsertItem(string eleDisplayName, object dragobject, TreeBuilder.GridTreeTypElement ele, string parentTreeEleName)
        {
            if (eleDisplayName == "Textfeld" || eleDisplayName == "Bild" || eleDisplayName == "Rechteck" || eleDisplayName == "Linie")
            {
                dragobject = ReportCreator.CreateElement(ParentView.Controller.ModelReport, eleDisplayName);
            }
            else
            {
                // A null Value makes ToString throw here, and the calling handlers swallow that
                // exception.
                var name = ele.Value.ToString();
                var nameNice = ReportCreator.CorrectName(ele.DisplayMember);
                var exp = ReportCreator.CreateExpressionForVarOrPara(name, ParentView.Controller.ModelReport);
                var tr = (TextRun)TextRun.Create();
                tr.Text = exp;
                tr.Label = nameNice;
                dragobject = tr;
            }
            return dragobject;
        }

        /// <summary>
        /// Escape cancels a pending click insertion by clearing InsertReportItem; other keys change
        /// nothing. The method always returns true.
        /// </summary>
        internal bool ProcessKey(KeyEventArgs keydata)
        {

            if (keydata.KeyCode == Keys.Escape)
            {
                ParentView.Controller.InsertReportItem = null;
            }
            return true;
        }

        protected override bool ProcessCmdKey(ref Message msg, Keys keyData)
        {
            // After the Escape check, every command key still goes on to the base handling, so it
            // is not consumed here.
            ProcessKey(new KeyEventArgs(keyData));
            return base.ProcessCmdKey(ref msg, keyData);
        }

        private static Func<GridRow, int, bool> lw;

        /// <summary>
        /// Creates one command bar host per m_Typ and attaches a popup menu with collapse-all and
        /// expand-all buttons to this control. An exception while building the menu is swallowed,
        /// leaving the panel without a context menu.
        /// </summary>
        private void LoadContextMenu()
        {
            try
            {
                mCommandBarHost = ParentView.CommandBarManager.AddNewHost("PanelReportEle" + m_Typ, ParentView.WorkItem);
                // Removing the handler before adding it keeps it from being attached twice if the
                // returned host already had it.
                mCommandBarHost.CommandBarHostEvent -= OnToolButtonClicked;
                mCommandBarHost.CommandBarHostEvent += OnToolButtonClicked;
                if (mCommandBarHost != null)
                {
                    mContextMenuContainer = mCommandBarHost.AddNewControlTemplate("ReportDataMenue", "ReportDataMenue", CommandBarControlTemplateStyle.PopupMenu);
                    if (mContextMenuContainer != null)
                    {
                        var mitem2 = mCommandBarHost.AddNewControlTemplate("ReportDataMenue.Collapse",
                            "Alle Knoten zuklappen", CommandBarControlTemplateStyle.Button);
                        if (mitem2 != null)
                        {
                            mContextMenuContainer.AddControlTemplate(mitem2);
                        }
                        var mitem3 = mCommandBarHost.AddNewControlTemplate("ReportDataMenue.ExpandAll",
                            "Alle Knoten aufklappen", CommandBarControlTemplateStyle.Button);
                        if (mitem3 != null)
                        {
                            mContextMenuContainer.AddControlTemplate(mitem3);
                        }
                    }
                    // The menu is attached by its template key even when no buttons could be
                    // added.
                    mCommandBarHost.AttachContextMenu(this, "ReportDataMenue");
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// Dispatches on the template keys set up in LoadContextMenu; any other key is ignored.
        /// </summary>
        private void OnToolButtonClicked(object sender, CommandBarHostEventArgs e)
        {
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
    }
}
