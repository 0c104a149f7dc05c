using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

namespace Torderel.Framework.Windows.Controls
{
    /// <summary>
    ///     The framework's list control: a user control around a data grid (its first child control, also
    ///     reachable as <see cref="PlatformObject"/>) that binds a data source, reports selection, double-click,
    ///     row-initialize and cell changes as framework events and saves and restores its column layout.
    /// </summary>
    public partial class ExtendedGrid : UserControl, ISettingsAware
    {
        #region Fields

        private readonly DataGridView grid;
        private readonly Dictionary<DataGridViewRow, GridRow> gridRows = new Dictionary<DataGridViewRow, GridRow>();
        private readonly Dictionary<DataGridViewColumn, GridColumn> gridColumns = new Dictionary<DataGridViewColumn, GridColumn>();
        private object dataSource;
        private int updateCount;
        private bool multiSelect = true;
        private bool readOnly = true;
        private bool exitingEditMode;
        private string valueMember;
        private GridHeaderClickAction headerClickAction;
        private Color rowAlternateBackColor = Color.Empty;
        private Color selectionBackColor = Color.Empty;
        private Color selectionForeColor = Color.Empty;
        private bool useDefaultColors = true;
        private bool raiseSelectionChanged = true;
        private string bodyContextMenuKey;

        #endregion

        #region Constructor

        /// <summary>
        ///     Creates the grid with its inner data grid.
        /// </summary>
        public ExtendedGrid()
        {
            this.grid = this.CreatePlatformGrid();
            this.grid.Dock = DockStyle.Fill;
            this.grid.AllowUserToAddRows = false;
            this.grid.AllowUserToDeleteRows = false;
            this.grid.AutoGenerateColumns = true;
            this.grid.RowHeadersVisible = false;
            this.grid.SelectionMode = DataGridViewSelectionMode.FullRowSelect;
            this.grid.MultiSelect = this.multiSelect;
            this.grid.BackgroundColor = SystemColors.Window;
            this.grid.SelectionChanged += this.OnGridSelectionChanged;
            this.grid.CellDoubleClick += this.OnGridCellDoubleClick;
            this.grid.ColumnAdded += (sender, e) => e.Column.ReadOnly = this.readOnly && e.Column.Name != CheckBoxColumnName;
            this.grid.KeyDown += this.OnGridKeyDown;
            this.grid.KeyPress += this.OnGridKeyPress;
            this.grid.DataBindingComplete += this.OnGridDataBindingComplete;
            this.grid.CellValueChanged += this.OnGridCellValueChanged;
            this.grid.CurrentCellDirtyStateChanged += this.OnGridCurrentCellDirtyStateChanged;
            this.grid.CellValidating += this.OnGridCellValidating;
            this.grid.MouseUp += this.OnGridMouseUp;
            this.grid.ColumnHeaderMouseClick += this.OnGridColumnHeaderMouseClick;
            this.grid.DataError += (sender, e) => e.ThrowException = false;
            this.grid.EditingControlShowing += this.OnGridEditingControlShowing;
            this.grid.CellFormatting += this.OnGridCellFormatting;
            this.grid.CellPainting += this.OnGridCellPainting;
            this.Controls.Add(this.grid);
        }

        #endregion

        #region Events

        /// <summary>Raised when the selected rows change.</summary>
        public event EventHandler<SelectionChangedEventArgs> SelectionChanged;

        /// <summary>Raised before <see cref="SelectionChanged"/>; a handler may cancel the notification.</summary>
        public event EventHandler<SelectionChangingEventArgs> SelectionChanging;

        /// <summary>Raised when a data row is double-clicked.</summary>
        public event EventHandler<DoubleClickEventArgs> DoubleClickSelectedRow;

        /// <summary>Raised when the Enter key is pressed on a selected row.</summary>
        public event EventHandler<KeyCodeEnterEventArgs> KeyCodeEnterSelectedRow;

        /// <summary>Raised when the Enter key is pressed on the active cell.</summary>
        public event EventHandler<KeyCodeEnterEventArgs> KeyCodeEnterSelectedCell;

        /// <summary>Raised for every row the grid shows after binding.</summary>
        public event EventHandler<RowInitializeEventArgs> RowInitialize;

        /// <summary>Raised after the columns were created for a new data source.</summary>
        public event EventHandler<EventArgs> InitializeLayout;

        /// <summary>Raised after the data source changed.</summary>
        public event EventHandler DataSourceChanged;

        /// <summary>Raised while a cell's editor text changes.</summary>
        public event EventHandler<CellEventArgs> CellChange;

        /// <summary>Raised after a cell's value was written to the data source.</summary>
        public event EventHandler<CellUpdateEventArgs> CellUpdate;

        /// <summary>Raised before a cell leaves edit mode; setting Cancel keeps it in edit mode.</summary>
        public event EventHandler<BeforeExitEditModeEventArgs> BeforeExitEditMode;

        /// <summary>Raised before a row of a hierarchical source expands; a flat list never raises it.</summary>
        public event EventHandler<RowCancelEventArgs> RowExpanding;

        /// <summary>Raised after a row of a hierarchical source expanded; a flat list never raises it.</summary>
        public event EventHandler<RowEventArgs> RowExpanded;

        /// <summary>Raised when a cell's editor control is shown.</summary>
        public event EventHandler<EditorInitializationEventArgs> EditorInitialization;

        /// <summary>Raised when the mouse is released over the grid.</summary>
        public event EventHandler<MouseEventArgs> GridMouseUp;

        /// <summary>Raised when the sort order changes.</summary>
        public event EventHandler<SortChangedEventArgs> SortChanged;

        /// <summary>Raised when the filter changes.</summary>
        public event EventHandler<EventArgs> FilterChanged;

        /// <summary>Raised when one of the grid's settings properties changes.</summary>
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>Raised before the selected rows are dragged; setting Cancel stops the drag.</summary>
        public event EventHandler<CancelEventArgs> SelectionDrag;

        /// <summary>Raised after cells of the check box column were changed.</summary>
        public event EventHandler<EventArgs> CheckBoxColumnCellsUpdated;

        #endregion

        #region Properties

        /// <summary>Gets the inner data grid.</summary>
        [Browsable(false)]
        public object PlatformObject
        {
            get { return this.grid; }
        }

        /// <summary>Gets or sets the bound data: a list, a binding source, a data table, view or set.</summary>
        [DefaultValue(null)]
        public object DataSource
        {
            get
            {
                return this.dataSource;
            }

            set
            {
                if (value == null && this.DisableSetDataBindingNull && this.dataSource != null)
                {
                    return;
                }

                // A binding source whose own data source changes later (a list read after the grid was bound) binds again.
                BindingSource oldSource = this.dataSource as BindingSource;
                if (oldSource != null)
                {
                    oldSource.DataSourceChanged -= this.OnBindingSourceDataSourceChanged;
                }

                this.dataSource = value;
                BindingSource newSource = value as BindingSource;
                if (newSource != null)
                {
                    newSource.DataSourceChanged += this.OnBindingSourceDataSourceChanged;
                }

                this.Rebind();
            }
        }

        private void OnBindingSourceDataSourceChanged(object sender, EventArgs e)
        {
            this.Rebind();
        }

        /// <summary>Gets or sets the table or list of the data source that is bound.</summary>
        [DefaultValue(null)]
        public string DataMember { get; set; }

        /// <summary>Gets or sets what the grid keeps when the data source changes.</summary>
        public DataSourceChangedOptions DataSourceChangedOption { get; set; }

        /// <summary>Gets or sets whether setting a null data source is ignored.</summary>
        public bool DisableSetDataBindingNull { get; set; }

        /// <summary>Gets the selected rows.</summary>
        [Browsable(false)]
        public GridSelection Selection
        {
            get { return new GridSelection(this.CollectSelectedRows()); }
        }

        /// <summary>Gets the rows whose check box column cell is checked.</summary>
        [Browsable(false)]
        public GridSelection CheckedData
        {
            get
            {
                var checkedRows = new List<GridRow>();
                if (this.grid.Columns.Contains(CheckBoxColumnName))
                {
                    foreach (DataGridViewRow row in this.grid.Rows)
                    {
                        if (true.Equals(row.Cells[CheckBoxColumnName].Value))
                        {
                            checkedRows.Add(this.GetGridRow(row));
                        }
                    }
                }

                return new GridSelection(checkedRows);
            }
        }

        /// <summary>Gets whether any row is selected.</summary>
        [Browsable(false)]
        public bool HasSelectedData
        {
            get { return this.grid.SelectedRows.Count > 0 || this.grid.SelectedCells.Count > 0; }
        }

        /// <summary>Gets or sets the name of the property whose value <see cref="SelectedValue"/> holds.</summary>
        [DefaultValue(null)]
        public string ValueMember
        {
            get { return this.valueMember; }
            set { this.valueMember = value; }
        }

        /// <summary>
        ///     Gets the <see cref="ValueMember"/> value of the active row (the bound object itself when no value
        ///     member is set), or selects the first row holding the given value.
        /// </summary>
        [Browsable(false)]
        [DefaultValue(null)]
        public object SelectedValue
        {
            get
            {
                GridRow row = this.ActiveRow ?? this.CollectSelectedRows().FirstOrDefault();
                return row == null ? null : this.GetMemberValue(row);
            }

            set
            {
                if (value == null)
                {
                    this.ClearSelection();
                    return;
                }

                foreach (GridRow row in this.GetRows())
                {
                    if (Equals(this.GetMemberValue(row), value))
                    {
                        this.ClearSelection();
                        row.Selected = true;
                        row.Activate();
                        this.ScrollGridRowIntoView(row);
                        return;
                    }
                }
            }
        }

        /// <summary>Gets or sets the active (current) row.</summary>
        [Browsable(false)]
        [DefaultValue(null)]
        public GridRow ActiveRow
        {
            get
            {
                DataGridViewRow row = this.grid.CurrentRow;
                return row == null ? null : this.GetGridRow(row);
            }

            set
            {
                if (value == null)
                {
                    this.grid.CurrentCell = null;
                }
                else
                {
                    value.Activate();
                }
            }
        }

        /// <summary>Gets or sets the active cell.</summary>
        [Browsable(false)]
        [DefaultValue(null)]
        public GridCell ActiveCell
        {
            get
            {
                DataGridViewCell cell = this.grid.CurrentCell;
                return cell == null || cell.RowIndex < 0 ? null : this.GetGridRow(this.grid.Rows[cell.RowIndex]).GridCells[cell.ColumnIndex];
            }

            set
            {
                this.grid.CurrentCell = value == null ? null : value.PlatformCell;
            }
        }

        /// <summary>Gets or sets whether more than one row may be selected.</summary>
        [DefaultValue(true)]
        public bool MultiSelect
        {
            get
            {
                return this.multiSelect;
            }

            set
            {
                this.multiSelect = value;
                this.grid.MultiSelect = value;
            }
        }

        /// <summary>Gets or sets whether the cells of the data columns can not be edited (the check box column
        /// stays editable); the callers that edit in place allow it for the time of the editing.</summary>
        [DefaultValue(true)]
        public bool ReadOnly
        {
            get
            {
                return this.readOnly;
            }

            set
            {
                this.readOnly = value;
                foreach (DataGridViewColumn column in this.grid.Columns)
                {
                    column.ReadOnly = value && column.Name != CheckBoxColumnName;
                }
            }
        }

        /// <summary>Gets or sets how rows and cells are selected.</summary>
        public GridSelectionMode SelectionMode
        {
            get
            {
                return this.grid.SelectionMode == DataGridViewSelectionMode.FullRowSelect ? GridSelectionMode.FullRow : GridSelectionMode.Extended;
            }

            set
            {
                this.grid.SelectionMode = value == GridSelectionMode.FullRow ? DataGridViewSelectionMode.FullRowSelect : DataGridViewSelectionMode.RowHeaderSelect;
            }
        }

        /// <summary>Gets or sets what a click on a column header does.</summary>
        public GridHeaderClickAction HeaderClickAction
        {
            get
            {
                return this.headerClickAction;
            }

            set
            {
                this.headerClickAction = value;
                this.ApplySortModes();
            }
        }

        /// <summary>Gets or sets whether the columns can be sorted.</summary>
        [DefaultValue(true)]
        public bool AllowSort { get; set; } = true;

        /// <summary>Gets or sets whether rows can be grouped by columns.</summary>
        public bool AllowGroupBy { get; set; }

        /// <summary>Gets or sets the key under which the grid's settings are stored.</summary>
        [DefaultValue(null)]
        public string Key { get; set; }

        /// <summary>Gets or sets the settings context key of the grid's default layout.</summary>
        [DefaultValue(null)]
        public string DefaultSettingsContextKey { get; set; }

        /// <summary>Gets or sets whether the grid's settings changed since they were stored.</summary>
        [Browsable(false)]
        public bool GridSettingsChanged { get; set; }

        /// <summary>Gets or sets the number of the band the grid works on.</summary>
        [Browsable(false)]
        public int CurrentBandIndex { get; set; }

        /// <summary>Gets the number of bands (one for a flat list).</summary>
        [Browsable(false)]
        public int BandsCount
        {
            get { return 1; }
        }

        /// <summary>Gets or sets how many bands deep a hierarchical source is shown.</summary>
        public int MaxBandDepth { get; set; }

        /// <summary>Gets or sets whether only the first band is shown.</summary>
        public bool SingleBand { get; set; }

        /// <summary>Gets the number of visible data rows.</summary>
        [Browsable(false)]
        public int VisibleDataRowCount
        {
            get { return this.grid.Rows.Cast<DataGridViewRow>().Count(r => r.Visible && !r.IsNewRow); }
        }

        /// <summary>Gets or sets the background colour of the rows.</summary>
        public Color RowBackColor
        {
            get { return this.grid.DefaultCellStyle.BackColor; }
            set { this.grid.DefaultCellStyle.BackColor = value; }
        }

        /// <summary>Gets or sets the background colour of every second row (used unless default colours apply).</summary>
        public Color RowAlternateBackColor
        {
            get
            {
                return this.rowAlternateBackColor;
            }

            set
            {
                this.rowAlternateBackColor = value;
                this.ApplyColors();
            }
        }

        /// <summary>Gets or sets the background colour of selected rows (used unless default colours apply).</summary>
        public Color SelectionBackColor
        {
            get
            {
                return this.selectionBackColor;
            }

            set
            {
                this.selectionBackColor = value;
                this.ApplyColors();
            }
        }

        /// <summary>Gets or sets the text colour of selected rows (used unless default colours apply).</summary>
        public Color SelectionForeColor
        {
            get
            {
                return this.selectionForeColor;
            }

            set
            {
                this.selectionForeColor = value;
                this.ApplyColors();
            }
        }

        /// <summary>Gets or sets whether the system colours are used instead of the row and selection colours.</summary>
        [DefaultValue(true)]
        public bool UseDefaultColors
        {
            get
            {
                return this.useDefaultColors;
            }

            set
            {
                this.useDefaultColors = value;
                this.ApplyColors();
            }
        }

        /// <summary>Gets or sets the background colour of the column headers.</summary>
        public Color HeadersBackColor
        {
            get { return this.grid.ColumnHeadersDefaultCellStyle.BackColor; }
            set { this.grid.ColumnHeadersDefaultCellStyle.BackColor = value; }
        }

        /// <summary>Gets or sets the text colour of the column headers.</summary>
        public Color HeadersForeColor
        {
            get { return this.grid.ColumnHeadersDefaultCellStyle.ForeColor; }
            set { this.grid.ColumnHeadersDefaultCellStyle.ForeColor = value; }
        }

        /// <summary>Gets or sets the colour of the grid lines.</summary>
        public Color GridLinesColor
        {
            get { return this.grid.GridColor; }
            set { this.grid.GridColor = value; }
        }

        /// <summary>Gets or sets the colour of the border around the grid.</summary>
        public Color BorderColor { get; set; }

        /// <summary>Gets or sets the look of the column headers.</summary>
        public GridHeadersStyle HeadersStyle { get; set; }

        /// <summary>Gets or sets which context menu the grid offers.</summary>
        public MenuStyle MenuStyle { get; set; }

        /// <summary>
        /// Gets or sets the command bar key of the context menu of the rows: the template of that key in the
        /// grid's <see cref="CommandBarHost"/> is the grid's context menu.
        /// </summary>
        [DefaultValue(null)]
        public string BodyContextMenuKey
        {
            get
            {
                return this.bodyContextMenuKey;
            }

            set
            {
                this.bodyContextMenuKey = value;
                if (this.CommandBarHost != null && !string.IsNullOrEmpty(value))
                {
                    this.CommandBarHost.AttachContextMenu(this.grid, value);
                }
            }
        }

        /// <summary>Gets or sets the command bar key of the context menu of the column headers.</summary>
        [DefaultValue(null)]
        public string HeaderContextMenuKey { get; set; }

        /// <summary>Gets or sets the command bar key of the context menu of group-by rows.</summary>
        [DefaultValue(null)]
        public string GroupByRowContextMenuKey { get; set; }

        /// <summary>Gets or sets whether the header context menu is offered.</summary>
        public bool ShowContextMenuHeaders { get; set; }

        /// <summary>Gets or sets whether the filter row is shown.</summary>
        public bool FilterVisible { get; set; }

        /// <summary>Gets or sets whether the group-by box is shown.</summary>
        public bool GroupByBoxVisible { get; set; }

        /// <summary>Gets or sets whether grouped columns stay visible.</summary>
        public bool ShowGroupByColumns { get; set; }

        /// <summary>Gets or sets whether the row under the mouse is highlighted.</summary>
        public bool MouseHoverEffectRows { get; set; }

        /// <summary>Gets or sets how sorted columns are marked.</summary>
        public SortedColumnsEffect SortedColumnsEffect { get; set; }

        /// <summary>Gets or sets how cell texts are compared when sorting.</summary>
        public AlphaNumericComparisonMode AlphaNumericComparisonMode { get; set; }

        /// <summary>Gets or sets when summaries are calculated.</summary>
        public CalcFrequency CalcFrequency { get; set; }

        /// <summary>Gets or sets whether a calculation manager computes formula columns.</summary>
        public bool UseCalcManager { get; set; }

        /// <summary>Gets or sets whether calculations are deferred.</summary>
        public bool DeferredCalculationsEnabled { get; set; }

        /// <summary>Gets or sets whether the grid holds all rows or loads them on demand.</summary>
        public GridMode GridMode { get; set; }

        /// <summary>Gets or sets how a virtual grid loads its rows.</summary>
        public LoadStyle LoadStyle { get; set; }

        /// <summary>Gets or sets whether column captions are reset to the property names on rebinding.</summary>
        public bool ResetColumnCaption { get; set; }

        /// <summary>Gets or sets whether the goto dialog action is offered.</summary>
        public bool SupportGotoDialogAction { get; set; }

        /// <summary>Gets or sets the text shown when the grid holds no rows.</summary>
        [DefaultValue(null)]
        public string NoDataPrompt { get; set; }

        /// <summary>Gets or sets the text asking the user for a filter.</summary>
        [DefaultValue(null)]
        public string InputDataPrompt { get; set; }

        /// <summary>Gets or sets whether <see cref="NoDataPrompt"/> is shown for an empty grid.</summary>
        public bool ShowNoDataPrompt { get; set; }

        /// <summary>Gets or sets whether a prompt warns before a large amount of data is shown.</summary>
        public bool ShowPromptLargeAmountOfData { get; set; }

        /// <summary>Gets or sets the delay in milliseconds before a prompt is shown.</summary>
        public int PromptInterval { get; set; }

        /// <summary>Gets or sets which rows or columns <see cref="PerformAutoSize()"/> sizes.</summary>
        public PerformAutoSizeType PerformAutoSizeType { get; set; }

        /// <summary>Gets or sets whether the header texts count when sizing columns.</summary>
        public bool PerformAutoSizeIncludeHeaders { get; set; } = true;

        /// <summary>Gets or sets whether a check box column is shown in front of the data columns.</summary>
        public bool ShowCheckBoxColumn
        {
            get
            {
                return this.grid.Columns.Contains(CheckBoxColumnName);
            }

            set
            {
                if (value && !this.grid.Columns.Contains(CheckBoxColumnName))
                {
                    var column = new DataGridViewCheckBoxColumn { Name = CheckBoxColumnName, HeaderText = string.Empty, Width = 24, ReadOnly = false };
                    this.grid.Columns.Insert(0, column);
                }
                else if (!value && this.grid.Columns.Contains(CheckBoxColumnName))
                {
                    this.grid.Columns.Remove(CheckBoxColumnName);
                }
            }
        }

        /// <summary>Gets or sets the value that new check box cells get.</summary>
        public bool ValueCheckBoxColumn { get; set; }

        /// <summary>Gets or sets whether the page header is printed.</summary>
        public bool PrintHeader { get; set; }

        /// <summary>Gets or sets whether the page footer is printed.</summary>
        public bool PrintFooter { get; set; }

        /// <summary>Gets or sets whether pages are printed in landscape.</summary>
        public bool PrintOrientationLandscape { get; set; }

        /// <summary>Gets or sets whether the maker's icon is printed.</summary>
        public bool PrintTorderelIcon { get; set; }

        /// <summary>Gets or sets the keys of the columns that are printed (all visible ones when null).</summary>
        [DefaultValue(null)]
        public IList<string> ColumnKeysToPrint { get; set; }

        /// <summary>Gets or sets the caption written above copied data.</summary>
        [DefaultValue(null)]
        public string ClipboardCaption { get; set; }

        /// <summary>Gets or sets the program name used in authorisation checks of the grid's actions.</summary>
        [DefaultValue(null)]
        public string NameOfProgram { get; set; }

        /// <summary>Gets or sets the identifier name used in authorisation checks of the grid's actions.</summary>
        [DefaultValue(null)]
        public string NameOfIdentifier { get; set; }

        /// <summary>Gets or sets the result name used in authorisation checks of the grid's actions.</summary>
        [DefaultValue(null)]
        public string NameOfResult { get; set; }

        /// <summary>Gets or sets the provider of the simple search.</summary>
        [DefaultValue(null)]
        public ISimpleSearchProvider SimpleSearchProvider { get; set; }

        /// <summary>Gets or sets the strategy of the goto search (null for the default).</summary>
        [DefaultValue(null)]
        public object GotoSearchStrategy { get; set; }

        /// <summary>Gets or sets the layout settings shared by the grids of the program.</summary>
        [DefaultValue(null)]
        public object UniversalLayoutGridSettings { get; set; }

        /// <summary>Gets or sets the settings context of <see cref="UniversalLayoutGridSettings"/>.</summary>
        [DefaultValue(null)]
        public object UniversalLayoutGridSettingsContext { get; set; }

        /// <summary>Gets or sets how cells are merged.</summary>
        public MergedCellStyle MergedCellStyle { get; set; }

        #endregion

        #region Methods

        /// <summary>Suspends painting until <see cref="EndUpdate"/>.</summary>
        public void BeginUpdate()
        {
            if (this.updateCount++ == 0)
            {
                this.grid.SuspendLayout();
            }
        }

        /// <summary>Resumes painting suspended by <see cref="BeginUpdate"/>.</summary>
        public void EndUpdate()
        {
            if (this.updateCount > 0 && --this.updateCount == 0)
            {
                this.grid.ResumeLayout();
                this.grid.Invalidate();
            }
        }

        /// <summary>Gets the data rows in display order.</summary>
        public IList<GridRow> GetRows()
        {
            return this.grid.Rows.Cast<DataGridViewRow>().Where(r => !r.IsNewRow).Select(this.GetGridRow).ToList();
        }

        /// <summary>Gets the data rows of a band in display order.</summary>
        public IList<GridRow> GetRows(int bandIndex)
        {
            return this.GetRows();
        }

        /// <summary>Gets the visible data rows of a band.</summary>
        public IList<GridRow> GetVisibleRows(int bandIndex)
        {
            return this.grid.Rows.Cast<DataGridViewRow>().Where(r => !r.IsNewRow && r.Visible).Select(this.GetGridRow).ToList();
        }

        /// <summary>Gets the first visible data row, or null.</summary>
        public GridRow GetFirstVisibleRow()
        {
            return this.GetVisibleRows(0).FirstOrDefault();
        }

        /// <summary>Gets the visible row at the given visible position, or null.</summary>
        public GridRow GetRowAtVisibleIndex(int visibleIndex)
        {
            IList<GridRow> rows = this.GetVisibleRows(0);
            return visibleIndex >= 0 && visibleIndex < rows.Count ? rows[visibleIndex] : null;
        }

        /// <summary>Gets the row under a point given in screen coordinates, or null.</summary>
        public GridRow GetRowFromPoint(Point point)
        {
            Point client = this.grid.PointToClient(point);
            DataGridView.HitTestInfo hit = this.grid.HitTest(client.X, client.Y);
            return hit.RowIndex >= 0 ? this.GetGridRow(this.grid.Rows[hit.RowIndex]) : null;
        }

        /// <summary>Gets the columns of a band (the check box column excluded).</summary>
        public IList<GridColumn> GetColumns(int bandIndex)
        {
            return this.grid.Columns.Cast<DataGridViewColumn>()
                .Where(c => c.Name != CheckBoxColumnName)
                .Select(this.GetGridColumn)
                .ToList();
        }

        /// <summary>Gets the columns of the kind: the data columns are those bound to a field of the data source.</summary>
        public IList<GridColumn> GetColumns(GridColumnListType listType)
        {
            return this.GetColumns(0).Where(c => !string.IsNullOrEmpty(c.PlatformColumn.DataPropertyName)).ToList();
        }

        /// <summary>Gets a column of a band by its key, or null.</summary>
        public GridColumn GetColumn(int bandIndex, string key)
        {
            return this.GetColumns(bandIndex).FirstOrDefault(c => string.Equals(c.Key, key, StringComparison.OrdinalIgnoreCase));
        }

        /// <summary>Gets a column of a band by its position among the band's columns, or null.</summary>
        public GridColumn GetColumn(int bandIndex, int columnIndex)
        {
            IList<GridColumn> columns = this.GetColumns(bandIndex);
            return columnIndex >= 0 && columnIndex < columns.Count ? columns[columnIndex] : null;
        }

        /// <summary>Adds an unbound column to a band and returns it.</summary>
        public GridColumn AddNewGridColumn(int bandIndex, string key)
        {
            DataGridViewColumn column = this.grid.Columns.Contains(key) ? this.grid.Columns[key] : null;
            if (column == null)
            {
                column = new DataGridViewTextBoxColumn { Name = key, HeaderText = key };
                this.grid.Columns.Add(column);
            }

            return this.GetGridColumn(column);
        }

        /// <summary>Shows or hides the header of every column.</summary>
        public void SetAllColumnHeadersVisible(bool visible)
        {
            this.grid.ColumnHeadersVisible = visible;
        }

        /// <summary>Shows or hides the column headers of a band.</summary>
        public void SetColumnHeadersVisible(int bandIndex, bool visible)
        {
            this.grid.ColumnHeadersVisible = visible;
        }

        /// <summary>Clears the selection.</summary>
        public void ClearSelection()
        {
            this.grid.ClearSelection();
        }

        /// <summary>Scrolls the grid so that the row is shown.</summary>
        public void ScrollGridRowIntoView(GridRow row)
        {
            if (row != null && row.PlatformRow.Index >= 0 && row.PlatformRow.Visible)
            {
                try
                {
                    this.grid.FirstDisplayedScrollingRowIndex = row.PlatformRow.Index;
                }
                catch (InvalidOperationException)
                {
                    // The grid has no room to scroll yet (not laid out).
                }
            }
        }

        /// <summary>Sorts a band by the given column keys (ascending, the first key sorting last).</summary>
        public void AddSortedColumns(int bandIndex, params string[] columnKeys)
        {
            if (columnKeys == null || columnKeys.Length == 0)
            {
                return;
            }

            this.SortBy(columnKeys.Select(k => new ColumnSort(k)).ToList());
        }

        /// <summary>Sorts a band by the given columns, the first one first.</summary>
        public void AddSortedColumns(int bandIndex, params ColumnSort[] columnSorts)
        {
            if (columnSorts != null && columnSorts.Length > 0)
            {
                this.SortBy(columnSorts);
            }
        }

        /// <summary>Groups a band by the given columns: the rows are ordered by them, so that equal values stand together.</summary>
        public void AddGroupByColumns(int bandIndex, ColumnSort[] columnSorts)
        {
            if (columnSorts != null && columnSorts.Length > 0)
            {
                this.SortBy(columnSorts);
            }
        }

        /// <summary>Repaints the active row, or all rows, with the current values of the data source.</summary>
        /// <param name="refreshRow">Which rows are repainted.</param>
        /// <param name="readValues">Whether the values are read again from the data source.</param>
        public void RefreshRows(RefreshRow refreshRow, bool readValues)
        {
            if (readValues && this.grid.DataSource != null)
            {
                var manager = this.BindingContext[this.grid.DataSource, this.grid.DataMember] as CurrencyManager;
                if (manager != null && refreshRow == RefreshRow.Current && manager.Position >= 0 && manager.Position < manager.Count)
                {
                    manager.Refresh();
                }
            }

            if (refreshRow == RefreshRow.Current && this.grid.CurrentRow != null)
            {
                this.grid.InvalidateRow(this.grid.CurrentRow.Index);
            }
            else
            {
                this.grid.Invalidate();
            }
        }

        /// <summary>Gets the sort order of a band.</summary>
        public IList<ColumnSort> SortedColumns(int bandIndex)
        {
            return new List<ColumnSort>(this.sortedColumns);
        }

        /// <summary>Sizes the columns to their content.</summary>
        public void PerformAutoSize()
        {
            this.PerformAutoSize(0);
        }

        /// <summary>Sizes the columns of a band to their content.</summary>
        public void PerformAutoSize(int bandIndex)
        {
            this.PerformAutoSize(bandIndex, this.PerformAutoSizeType, false);
        }

        /// <summary>Sizes the visible columns of a band to the rows of the given kind, or to all rows of the band
        /// when <paramref name="allRows"/> is true; the header counts as <see cref="PerformAutoSizeIncludeHeaders"/> says.</summary>
        public void PerformAutoSize(int bandIndex, PerformAutoSizeType type, bool allRows)
        {
            foreach (GridColumn column in this.GetColumns(bandIndex))
            {
                if (column.Visible)
                {
                    column.PerformAutoSize(allRows ? PerformAutoSizeType.AllRowsInBand : type, this.PerformAutoSizeIncludeHeaders);
                }
            }
        }

        /// <summary>
        ///     Ends editing of the active cell, writing its value to the data source; within a BeforeExitEditMode
        ///     handler, the editing ends (and the value is written) once the handler returned.
        /// </summary>
        public void StopEditMode()
        {
            if (this.grid.IsCurrentCellInEditMode && !this.exitingEditMode)
            {
                this.grid.EndEdit();
            }
        }

        /// <summary>Makes the cell active and starts editing it.</summary>
        public void StartEditMode(GridCell cell)
        {
            if (cell == null)
            {
                return;
            }

            this.grid.CurrentCell = cell.PlatformCell;
            this.grid.BeginEdit(true);
        }

        /// <summary>Expands every row (a flat list has nothing to expand).</summary>
        public void ExpandAll()
        {
            this.grid.Refresh();
        }

        /// <summary>Collapses every row (a flat list has nothing to collapse).</summary>
        public void CollapseAll()
        {
            this.grid.Refresh();
        }

        /// <summary>Gets the type of the grid's settings.</summary>
        /// <returns>The type of <see cref="GridSettings"/>.</returns>
        public Type GetSettingsType()
        {
            return typeof(GridSettings);
        }

        /// <summary>Saves the column layout of the grid.</summary>
        public object SaveSettings(Control control)
        {
            var settings = new GridSettings { Key = this.Key, FilterVisible = this.FilterVisible };
            foreach (GridColumn column in this.GetColumns(0))
            {
                settings.Columns.Add(new GridColumnSettings
                {
                    Key = column.Key,
                    Caption = column.Caption,
                    Width = column.Width,
                    Visible = column.Visible,
                    DisplayIndex = column.DisplayIndex
                });
            }

            for (int i = 0; i < this.sortedColumns.Count; i++)
            {
                GridColumnSettings sorted = settings.Columns.FirstOrDefault(c => c.Key == this.sortedColumns[i].ColumnKey);
                if (sorted != null)
                {
                    sorted.SortIndex = i;
                    sorted.SortDescending = this.sortedColumns[i].Descending;
                }
            }

            this.GridSettingsChanged = false;
            return settings;
        }

        /// <summary>Restores a column layout saved by <see cref="SaveSettings"/>; null leaves the layout as it is.</summary>
        public void LoadSettings(Control control, object settings)
        {
            var gridSettings = settings as GridSettings;
            if (gridSettings == null)
            {
                return;
            }

            this.loadedSettings = gridSettings;
            this.ApplySettings(gridSettings);
        }

        #endregion

        #region Internal

        /// <summary>The name of the check box column.</summary>
        internal const string CheckBoxColumnName = "__ExtendedGridCheckBox";

        private readonly List<ColumnSort> sortedColumns = new List<ColumnSort>();
        private GridSettings loadedSettings;

        /// <summary>Gets the inner data grid.</summary>
        internal DataGridView PlatformGrid
        {
            get { return this.grid; }
        }

        /// <summary>Creates the inner data grid.</summary>
        protected virtual DataGridView CreatePlatformGrid()
        {
            return new Infragistics.Win.UltraWinGrid.UltraGrid();
        }

        /// <summary>Lets the framework ties adjust the new columns after binding.</summary>
        partial void OnRebound();

        /// <summary>Lets the framework ties act on a double-clicked row.</summary>
        partial void OnRowDoubleClicked();

        /// <summary>Lets the framework ties format a cell by the column's conditions.</summary>
        partial void OnConditionalCellFormatting(GridColumn column, GridRow row, DataGridViewCellFormattingEventArgs e);

        /// <summary>Lets the framework ties give a cell the image of a column condition it meets.</summary>
        partial void GetConditionalCellImage(GridColumn column, GridRow row, ref Image image, ref Alignment imageAlignment);

        /// <summary>Gets the framework row of a data grid row.</summary>
        internal GridRow GetGridRow(DataGridViewRow row)
        {
            GridRow gridRow;
            if (!this.gridRows.TryGetValue(row, out gridRow))
            {
                gridRow = new GridRow(this, row);
                this.gridRows[row] = gridRow;
            }

            return gridRow;
        }

        /// <summary>Gets the framework column of a data grid column.</summary>
        internal GridColumn GetGridColumn(DataGridViewColumn column)
        {
            GridColumn gridColumn;
            if (!this.gridColumns.TryGetValue(column, out gridColumn))
            {
                gridColumn = new GridColumn(this, column);
                this.gridColumns[column] = gridColumn;
            }

            return gridColumn;
        }

        /// <summary>Raises <see cref="CellUpdate"/>.</summary>
        internal void OnCellUpdate(GridCell cell)
        {
            EventHandler<CellUpdateEventArgs> handler = this.CellUpdate;
            if (handler != null)
            {
                handler(this, new CellUpdateEventArgs(cell));
            }
        }

        /// <summary>Raises <see cref="PropertyChanged"/>.</summary>
        protected void OnPropertyChanged(string propertyName)
        {
            PropertyChangedEventHandler handler = this.PropertyChanged;
            if (handler != null)
            {
                handler(this, new PropertyChangedEventArgs(propertyName));
            }
        }

        /// <summary>Raises <see cref="FilterChanged"/>.</summary>
        protected void OnFilterChanged()
        {
            EventHandler<EventArgs> handler = this.FilterChanged;
            if (handler != null)
            {
                handler(this, EventArgs.Empty);
            }
        }

        private List<GridRow> CollectSelectedRows()
        {
            var rows = new List<DataGridViewRow>();
            foreach (DataGridViewRow row in this.grid.SelectedRows)
            {
                rows.Add(row);
            }

            if (rows.Count == 0)
            {
                foreach (DataGridViewCell cell in this.grid.SelectedCells)
                {
                    DataGridViewRow row = cell.OwningRow;
                    if (row != null && row.Index >= 0 && !rows.Contains(row))
                    {
                        rows.Add(row);
                    }
                }
            }

            return rows.Where(r => !r.IsNewRow).OrderBy(r => r.Index).Select(this.GetGridRow).ToList();
        }

        private object GetMemberValue(GridRow row)
        {
            object item = row.BindedObject;
            if (string.IsNullOrEmpty(this.valueMember) || item == null)
            {
                return item;
            }

            PropertyDescriptor descriptor = TypeDescriptor.GetProperties(item).Find(this.valueMember, true);
            return descriptor == null ? null : descriptor.GetValue(item);
        }

        private void Rebind()
        {
            bool keepLayout = (this.DataSourceChangedOption & (DataSourceChangedOptions.KeepLayout | DataSourceChangedOptions.RetainLayout | DataSourceChangedOptions.KeepSettings)) != 0;
            GridSettings layout = keepLayout && this.grid.Columns.Count > 0 ? (GridSettings)this.SaveSettings(this) : this.loadedSettings;
            bool hadCheckBoxColumn = this.ShowCheckBoxColumn;
            bool hadSelection = this.CollectSelectedRows().Count > 0;

            this.raiseSelectionChanged = false;
            try
            {
                this.gridRows.Clear();
                this.gridColumns.Clear();
                this.grid.DataSource = null;
                this.grid.Columns.Clear();
                // A data set without a member shows its first table, as the first band. The member is set after the
                // source: Mono's grid binds no member that was set before its source.
                System.Data.DataSet dataSet = this.dataSource as System.Data.DataSet;
                this.grid.DataMember = string.Empty;
                this.grid.DataSource = this.GetBandRows(this.dataSource);
                this.grid.DataMember = string.IsNullOrEmpty(this.DataMember) && dataSet != null && dataSet.Tables.Count > 0 ? dataSet.Tables[0].TableName : this.DataMember ?? string.Empty;
                foreach (DataGridViewColumn column in this.grid.Columns.Cast<DataGridViewColumn>().Where(c => typeof(Image).IsAssignableFrom(c.ValueType) && !(c is DataGridViewImageColumn)).ToList())
                {
                    // Mono's grid generates a text column, showing the type's name, for a field of images.
                    int index = column.Index;
                    this.grid.Columns.Remove(column);
                    this.grid.Columns.Insert(index, new DataGridViewImageColumn { Name = column.Name, DataPropertyName = column.DataPropertyName, HeaderText = column.HeaderText });
                }

                if (hadCheckBoxColumn)
                {
                    this.ShowCheckBoxColumn = true;
                }

                this.ApplySortModes();
                if (layout != null)
                {
                    this.ApplySettings(layout);
                }

                this.ApplyColors();
                this.OnRebound();
            }
            finally
            {
                this.raiseSelectionChanged = true;
            }

            EventHandler<EventArgs> layoutHandler = this.InitializeLayout;
            if (layoutHandler != null)
            {
                layoutHandler(this, EventArgs.Empty);
            }

            this.RaiseRowInitialize();

            EventHandler changedHandler = this.DataSourceChanged;
            if (changedHandler != null)
            {
                changedHandler(this, EventArgs.Empty);
            }

            if ((this.DataSourceChangedOption & DataSourceChangedOptions.ClearSelection) != 0)
            {
                this.grid.ClearSelection();
            }

            // The selection changed unless it was empty and stays empty (a handler may then rebind the grid).
            if (hadSelection || this.CollectSelectedRows().Count > 0)
            {
                this.OnGridSelectionChanged(this, EventArgs.Empty);
            }
        }

        private void ApplySettings(GridSettings settings)
        {
            this.FilterVisible = settings.FilterVisible;
            foreach (GridColumnSettings columnSettings in settings.Columns)
            {
                GridColumn column = this.GetColumn(0, columnSettings.Key);
                if (column == null)
                {
                    continue;
                }

                if (columnSettings.Width > 0)
                {
                    column.Width = columnSettings.Width;
                }

                column.Visible = columnSettings.Visible;
                if (columnSettings.DisplayIndex >= 0 && columnSettings.DisplayIndex < this.grid.Columns.Count)
                {
                    column.DisplayIndex = columnSettings.DisplayIndex;
                }
            }

            List<ColumnSort> sorts = settings.Columns
                .Where(c => c.SortIndex >= 0)
                .OrderBy(c => c.SortIndex)
                .Select(c => new ColumnSort(c.Key, c.SortDescending))
                .ToList();
            if (sorts.Count > 0)
            {
                this.SortBy(sorts);
            }
        }

        private void SortBy(IList<ColumnSort> sorts)
        {
            var keys = sorts.Where(s => this.GetColumn(0, s.ColumnKey) != null).ToList();
            this.sortedColumns.Clear();
            this.sortedColumns.AddRange(keys);
            if (keys.Count == 0)
            {
                return;
            }

            IBindingList bindingList = this.grid.DataSource as IBindingList;
            var bindingSource = this.grid.DataSource as BindingSource;
            if (bindingSource != null && bindingSource.SupportsSorting)
            {
                bindingSource.Sort = string.Join(", ", keys.Select(k => this.GetColumn(0, k.ColumnKey).PlatformColumn.DataPropertyName + (k.Descending ? " DESC" : string.Empty)));
            }
            else if (this.grid.DataSource is System.Data.DataTable || this.grid.DataSource is System.Data.DataView)
            {
                System.Data.DataView view = this.grid.DataSource as System.Data.DataView ?? ((System.Data.DataTable)this.grid.DataSource).DefaultView;
                view.Sort = string.Join(", ", keys.Select(k => "[" + this.GetColumn(0, k.ColumnKey).PlatformColumn.DataPropertyName + "]" + (k.Descending ? " DESC" : string.Empty)));
            }
            else if (bindingList != null && bindingList.SupportsSorting)
            {
                DataGridViewColumn column = this.GetColumn(0, keys[0].ColumnKey).PlatformColumn;
                this.grid.Sort(column, keys[0].Descending ? ListSortDirection.Descending : ListSortDirection.Ascending);
            }

            EventHandler<SortChangedEventArgs> handler = this.SortChanged;
            if (handler != null)
            {
                handler(this, new SortChangedEventArgs(this.SortedColumns(0)));
            }
        }

        private void ApplySortModes()
        {
            DataGridViewColumnSortMode mode = this.AllowSort ? DataGridViewColumnSortMode.Automatic : DataGridViewColumnSortMode.NotSortable;
            foreach (DataGridViewColumn column in this.grid.Columns)
            {
                if (!(column is DataGridViewCheckBoxColumn) || column.Name != CheckBoxColumnName)
                {
                    column.SortMode = mode;
                }
            }
        }

        private void ApplyColors()
        {
            bool own = !this.useDefaultColors;
            this.grid.AlternatingRowsDefaultCellStyle.BackColor = own ? this.rowAlternateBackColor : Color.Empty;
            this.grid.DefaultCellStyle.SelectionBackColor = own && !this.selectionBackColor.IsEmpty ? this.selectionBackColor : SystemColors.Highlight;
            this.grid.DefaultCellStyle.SelectionForeColor = own && !this.selectionForeColor.IsEmpty ? this.selectionForeColor : SystemColors.HighlightText;
        }

        private void RaiseRowInitialize()
        {
            EventHandler<RowInitializeEventArgs> handler = this.RowInitialize;
            if (handler == null)
            {
                return;
            }

            foreach (GridRow row in this.GetRows())
            {
                handler(this, new RowInitializeEventArgs(row));
            }
        }

        private void OnGridDataBindingComplete(object sender, DataGridViewBindingCompleteEventArgs e)
        {
            if (e.ListChangedType == ListChangedType.ItemAdded || e.ListChangedType == ListChangedType.Reset && this.grid.Columns.Count > 0 && this.gridRows.Count > 0)
            {
                // Rows were added to or reset in the bound list after binding: drop the stale row wrappers.
                foreach (DataGridViewRow stale in this.gridRows.Keys.Where(r => r.Index < 0).ToList())
                {
                    this.gridRows.Remove(stale);
                }
            }
        }

        private void OnGridSelectionChanged(object sender, EventArgs e)
        {
            if (!this.raiseSelectionChanged)
            {
                return;
            }

            GridSelection selection = this.Selection;
            EventHandler<SelectionChangingEventArgs> changing = this.SelectionChanging;
            if (changing != null)
            {
                var args = new SelectionChangingEventArgs(selection);
                changing(this, args);
                if (args.Cancel)
                {
                    return;
                }
            }

            EventHandler<SelectionChangedEventArgs> handler = this.SelectionChanged;
            if (handler != null)
            {
                handler(this, new SelectionChangedEventArgs(selection, null));
            }
        }

        private void OnGridCellDoubleClick(object sender, DataGridViewCellEventArgs e)
        {
            if (e.RowIndex < 0)
            {
                return;
            }

            EventHandler<DoubleClickEventArgs> handler = this.DoubleClickSelectedRow;
            if (handler != null)
            {
                handler(this, new DoubleClickEventArgs(this.GetGridRow(this.grid.Rows[e.RowIndex])));
            }

            this.OnRowDoubleClicked();
        }

        private void OnGridKeyDown(object sender, KeyEventArgs e)
        {
            this.OnKeyDown(e);
            if (e.Handled)
            {
                return;
            }

            if (e.KeyCode != Keys.Enter || this.grid.CurrentRow == null)
            {
                return;
            }

            GridRow row = this.GetGridRow(this.grid.CurrentRow);
            EventHandler<KeyCodeEnterEventArgs> rowHandler = this.KeyCodeEnterSelectedRow;
            if (rowHandler != null)
            {
                rowHandler(this, new KeyCodeEnterEventArgs(row));
                e.Handled = true;
            }

            EventHandler<KeyCodeEnterEventArgs> cellHandler = this.KeyCodeEnterSelectedCell;
            if (cellHandler != null && this.ActiveCell != null)
            {
                cellHandler(this, new KeyCodeEnterEventArgs(row));
                e.Handled = true;
            }
        }

        private void OnGridCurrentCellDirtyStateChanged(object sender, EventArgs e)
        {
            if (!this.grid.IsCurrentCellDirty || this.ActiveCell == null)
            {
                return;
            }

            EventHandler<CellEventArgs> handler = this.CellChange;
            if (handler != null)
            {
                handler(this, new CellEventArgs(this.ActiveCell));
            }

            if (this.grid.CurrentCell is DataGridViewCheckBoxCell)
            {
                // Check boxes take their new value at once.
                this.grid.CommitEdit(DataGridViewDataErrorContexts.Commit);
            }
        }

        private void OnGridCellValidating(object sender, DataGridViewCellValidatingEventArgs e)
        {
            // A handler that ends the editing itself (StopEditMode) leaves that to the grid, after it returned; the data
            // source keeps the committed value meanwhile. It is not raised again by a validation the handler causes.
            EventHandler<BeforeExitEditModeEventArgs> handler = this.BeforeExitEditMode;
            if (handler != null && !this.exitingEditMode && this.grid.IsCurrentCellInEditMode && e.RowIndex >= 0)
            {
                var args = new BeforeExitEditModeEventArgs(this.GetGridRow(this.grid.Rows[e.RowIndex]).GridCells[e.ColumnIndex]);
                this.exitingEditMode = true;
                try
                {
                    handler(this, args);
                }
                finally
                {
                    this.exitingEditMode = false;
                }

                e.Cancel = args.Cancel;
            }
        }

        private void OnGridCellValueChanged(object sender, DataGridViewCellEventArgs e)
        {
            if (e.RowIndex < 0 || e.ColumnIndex < 0)
            {
                return;
            }

            if (this.grid.Columns[e.ColumnIndex].Name == CheckBoxColumnName)
            {
                EventHandler<EventArgs> checkHandler = this.CheckBoxColumnCellsUpdated;
                if (checkHandler != null)
                {
                    checkHandler(this, EventArgs.Empty);
                }

                return;
            }

            this.OnCellUpdate(this.GetGridRow(this.grid.Rows[e.RowIndex]).GridCells[e.ColumnIndex]);
        }

        private void OnGridEditingControlShowing(object sender, DataGridViewEditingControlShowingEventArgs e)
        {
            EventHandler<EditorInitializationEventArgs> handler = this.EditorInitialization;
            if (handler != null && this.grid.CurrentRow != null)
            {
                handler(this, new EditorInitializationEventArgs(this.GetGridRow(this.grid.CurrentRow), e.Control));
            }
        }

        private void OnGridCellFormatting(object sender, DataGridViewCellFormattingEventArgs e)
        {
            if (e.RowIndex < 0 || e.ColumnIndex < 0)
            {
                return;
            }

            GridColumn column = this.GetGridColumn(this.grid.Columns[e.ColumnIndex]);
            ValueListItem item = column.FindValueListItem(e.Value);
            if (item != null)
            {
                e.Value = item.DisplayText;
                e.FormattingApplied = true;
            }

            this.OnConditionalCellFormatting(column, this.GetGridRow(this.grid.Rows[e.RowIndex]), e);
        }

        private void OnGridCellPainting(object sender, DataGridViewCellPaintingEventArgs e)
        {
            if (e.RowIndex < 0 || e.ColumnIndex < 0)
            {
                return;
            }

            GridColumn column = this.GetGridColumn(this.grid.Columns[e.ColumnIndex]);
            GridRow row = this.GetGridRow(this.grid.Rows[e.RowIndex]);
            Image image = row.GetCellImage(e.ColumnIndex);
            Alignment imageAlignment = column.ImageAlignment;
            if (image == null)
            {
                ValueListItem item = column.FindValueListItem(e.Value);
                image = item == null ? null : item.Image;
            }

            if (image == null)
            {
                this.GetConditionalCellImage(column, row, ref image, ref imageAlignment);
            }

            if (image == null)
            {
                return;
            }

            e.Paint(e.ClipBounds, DataGridViewPaintParts.All);
            Rectangle bounds = e.CellBounds;
            int x;
            switch (imageAlignment)
            {
                case Alignment.Center:
                case Alignment.MiddleCenter:
                    x = bounds.Left + ((bounds.Width - image.Width) / 2);
                    break;
                case Alignment.Right:
                case Alignment.MiddleRight:
                case Alignment.TopRight:
                    x = bounds.Right - image.Width - 2;
                    break;
                default:
                    x = bounds.Left + 2;
                    break;
            }

            int y = column.ImageVAlignment == VerticalAlignment.Top || imageAlignment == Alignment.TopRight
                ? bounds.Top + 1
                : bounds.Top + ((bounds.Height - image.Height) / 2);
            e.Graphics.DrawImage(image, x, y, Math.Min(image.Width, bounds.Width), Math.Min(image.Height, bounds.Height));
            e.Handled = true;
        }

        private void OnGridMouseUp(object sender, MouseEventArgs e)
        {
            EventHandler<MouseEventArgs> handler = this.GridMouseUp;
            if (handler != null)
            {
                handler(this, e);
            }
        }

        private void OnGridColumnHeaderMouseClick(object sender, DataGridViewCellMouseEventArgs e)
        {
            if (e.ColumnIndex < 0 || this.grid.SortedColumn == null)
            {
                return;
            }

            // The data grid sorted by the clicked column itself; record the new order.
            GridColumn column = this.GetGridColumn(this.grid.SortedColumn);
            this.sortedColumns.Clear();
            this.sortedColumns.Add(new ColumnSort(column.Key, this.grid.SortOrder == SortOrder.Descending));
            this.GridSettingsChanged = true;
            EventHandler<SortChangedEventArgs> handler = this.SortChanged;
            if (handler != null)
            {
                handler(this, new SortChangedEventArgs(this.SortedColumns(0)));
            }
        }

        #endregion
    }
}
