// Stands in for Infragistics.Win.UltraWinGrid (the Infragistics data grid): a grid on the WinForms DataGridView
// whose layout (bands, columns, headers, groups, summaries) and rows (data rows with their cells, the selection,
// the active row) are what the project's grid export, print and search code read.
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows.Forms;
using Infragistics.Shared;

namespace Infragistics.Win.UltraWinGrid
{
    /// <summary>Which scroll bars the grid shows.</summary>
    public enum Scrollbars
    {
        Default = 0,
        None = 1,
        Horizontal = 2,
        Vertical = 3,
        Both = 4,
        Automatic = 5
    }

    /// <summary>The kind of rows an enumeration returns.</summary>
    public enum GridRowType
    {
        DataRow = 0,
        GroupByRow = 1
    }

    /// <summary>How a summary is computed.</summary>
    public enum SummaryType
    {
        Average = 0,
        Count = 1,
        Formula = 2,
        Maximum = 3,
        Minimum = 4,
        Sum = 5,
        Custom = 6
    }

    /// <summary>Where a summary is shown; the values combine.</summary>
    [Flags]
    public enum SummaryDisplayAreas
    {
        None = 0,
        Top = 1,
        TopFixed = 2,
        Bottom = 4,
        BottomFixed = 8,
        GroupByRowsFooter = 16,
        InGroupByRows = 32,
        Default = 64
    }

    /// <summary>The edit style of a column.</summary>
    public enum ColumnStyle
    {
        Default = 0,
        Edit = 1,
        Label = 2
    }

    /// <summary>The sort state of a column.</summary>
    public enum SortIndicator
    {
        None = 0,
        Ascending = 1,
        Descending = 2,
        Disabled = 3
    }

    /// <summary>The grid events that can be switched off for a while.</summary>
    public enum GridEventIds
    {
        AfterSelectChange = 0,
        AfterRowActivate = 1
    }

    /// <summary>Switches grid events off and on.</summary>
    public class GridEventManager
    {
        private readonly HashSet<GridEventIds> disabled = new HashSet<GridEventIds>();

        /// <summary>Switches the event on or off.</summary>
        public void SetEnabled(GridEventIds eventId, bool enabled)
        {
            if (enabled)
            {
                this.disabled.Remove(eventId);
            }
            else
            {
                this.disabled.Add(eventId);
            }
        }

        /// <summary>Whether the event is raised.</summary>
        public bool IsEnabled(GridEventIds eventId)
        {
            return !this.disabled.Contains(eventId);
        }
    }

    /// <summary>The header of a column or of a group.</summary>
    public class HeaderBase
    {
        private readonly Appearance appearance = new Appearance();

        /// <summary>The header text.</summary>
        public string Caption { get; set; }

        /// <summary>Whether the header is fixed while scrolling.</summary>
        public bool Fixed { get; set; }

        /// <summary>The position among the visible headers.</summary>
        public int VisiblePosition { get; set; }

        /// <summary>The appearance of the header.</summary>
        public Appearance Appearance
        {
            get { return this.appearance; }
        }
    }

    /// <summary>The header of a column.</summary>
    public class ColumnHeader : HeaderBase
    {
        private readonly UltraGridColumn column;

        internal ColumnHeader(UltraGridColumn column)
        {
            this.column = column;
        }

        /// <summary>The group the column belongs to, if any.</summary>
        public UltraGridGroup Group
        {
            get { return this.column.Group; }
        }

        /// <summary>The position among the visible headers of the column's band.</summary>
        public int VisiblePositionWithinBand
        {
            get { return this.VisiblePosition; }
        }
    }

    /// <summary>A group of columns under a common header.</summary>
    public class UltraGridGroup
    {
        private readonly HeaderBase header = new HeaderBase();

        /// <summary>Makes a group.</summary>
        public UltraGridGroup(string key)
        {
            this.Key = key;
            this.header.Caption = key;
        }

        /// <summary>The key of the group.</summary>
        public string Key { get; private set; }

        /// <summary>The header of the group.</summary>
        public HeaderBase Header
        {
            get { return this.header; }
        }
    }

    /// <summary>A column of a band.</summary>
    public class UltraGridColumn
    {
        private readonly ColumnHeader header;

        /// <summary>Makes a column with the given key.</summary>
        public UltraGridColumn(string key)
        {
            this.Key = key;
            this.header = new ColumnHeader(this) { Caption = key };
            this.DataType = typeof(string);
            this.Width = 100;
            this.IsBound = true;
        }

        /// <summary>The key, i.e. the name of the bound property.</summary>
        public string Key { get; set; }

        /// <summary>The band the column belongs to.</summary>
        public UltraGridBand Band { get; internal set; }

        /// <summary>The index in the band's columns.</summary>
        public int Index
        {
            get { return this.Band == null ? -1 : this.Band.Columns.IndexOf(this); }
        }

        /// <summary>The header.</summary>
        public ColumnHeader Header
        {
            get { return this.header; }
        }

        /// <summary>The group the column is shown in, if any.</summary>
        public UltraGridGroup Group { get; set; }

        /// <summary>Whether the column is hidden.</summary>
        public bool Hidden { get; set; }

        /// <summary>Whether the column is hidden itself or through its band.</summary>
        public bool HiddenResolved
        {
            get { return this.Hidden || (this.Band != null && this.Band.Hidden); }
        }

        /// <summary>The width in pixels.</summary>
        public int Width { get; set; }

        /// <summary>The type of the column's values.</summary>
        public Type DataType { get; set; }

        /// <summary>The format the values are shown in.</summary>
        public string Format { get; set; }

        /// <summary>The text shown for empty values, null for none.</summary>
        public string NullText { get; set; }

        /// <summary>Whether cell texts wrap onto several lines.</summary>
        public DefaultableBoolean CellMultiLine { get; set; }

        /// <summary>Whether the rows are grouped by this column.</summary>
        public bool IsGroupByColumn { get; set; }

        /// <summary>The edit style.</summary>
        public ColumnStyle Style { get; set; }

        /// <summary>The list that maps stored values to shown texts, if any.</summary>
        public object ValueList { get; set; }

        /// <summary>The sort state.</summary>
        public SortIndicator SortIndicator { get; set; }

        /// <summary>Whether the column is bound to a property of the data source.</summary>
        public bool IsBound { get; internal set; }
    }

    /// <summary>A summary computed over the rows of a band.</summary>
    public class SummarySettings
    {
        /// <summary>Makes a summary.</summary>
        public SummarySettings(string key, SummaryType summaryType, UltraGridColumn sourceColumn)
        {
            this.Key = key;
            this.SummaryType = summaryType;
            this.SourceColumn = sourceColumn;
            this.SummaryPositionColumn = sourceColumn;
            this.DisplayFormat = "{0}";
            this.SummaryDisplayArea = SummaryDisplayAreas.Bottom;
        }

        /// <summary>The key of the summary.</summary>
        public string Key { get; private set; }

        /// <summary>How the summary is computed.</summary>
        public SummaryType SummaryType { get; set; }

        /// <summary>The column whose values are summed up.</summary>
        public UltraGridColumn SourceColumn { get; set; }

        /// <summary>The column under which the summary is shown.</summary>
        public UltraGridColumn SummaryPositionColumn { get; set; }

        /// <summary>The formula of a formula summary.</summary>
        public string Formula { get; set; }

        /// <summary>The format of the shown value, e.g. "{0:N2}".</summary>
        public string DisplayFormat { get; set; }

        /// <summary>Where the summary is shown.</summary>
        public SummaryDisplayAreas SummaryDisplayArea { get; set; }

        /// <summary>The summary of the given rows.</summary>
        internal object Compute(IEnumerable<UltraGridRow> rows)
        {
            List<object> values = rows.Select(r => r.GetCellValue(this.SourceColumn)).Where(v => v != null && !(v is DBNull)).ToList();
            if (this.SummaryType == SummaryType.Count)
            {
                return values.Count;
            }

            List<decimal> numbers = values.Select(v => Convert.ToDecimal(v, System.Globalization.CultureInfo.CurrentCulture)).ToList();
            switch (this.SummaryType)
            {
                case SummaryType.Sum:
                    return numbers.Sum();
                case SummaryType.Average:
                    return numbers.Count == 0 ? 0m : numbers.Average();
                case SummaryType.Maximum:
                    return numbers.Count == 0 ? (object)null : numbers.Max();
                case SummaryType.Minimum:
                    return numbers.Count == 0 ? (object)null : numbers.Min();
                default:
                    return null;
            }
        }
    }

    /// <summary>The value of a summary over a rows collection.</summary>
    public class SummaryValue
    {
        internal SummaryValue(SummarySettings settings, object value)
        {
            this.SummarySettings = settings;
            this.Value = value;
        }

        /// <summary>The summary that was computed.</summary>
        public SummarySettings SummarySettings { get; private set; }

        /// <summary>The key of the summary.</summary>
        public string Key
        {
            get { return this.SummarySettings.Key; }
        }

        /// <summary>The computed value.</summary>
        public object Value { get; private set; }

        /// <summary>The value formatted with the summary's display format.</summary>
        public string SummaryText
        {
            get { return string.Format(System.Globalization.CultureInfo.CurrentCulture, this.SummarySettings.DisplayFormat ?? "{0}", this.Value); }
        }
    }

    /// <summary>The summary values of a rows collection.</summary>
    public class SummaryValuesCollection : IEnumerable
    {
        private readonly List<SummaryValue> values;

        internal SummaryValuesCollection(List<SummaryValue> values)
        {
            this.values = values;
        }

        /// <summary>The number of summary values.</summary>
        public int Count
        {
            get { return this.values.Count; }
        }

        /// <summary>Enumerates the summary values.</summary>
        public IEnumerator GetEnumerator()
        {
            return this.values.GetEnumerator();
        }
    }

    /// <summary>The summaries of a band.</summary>
    public class SummarySettingsCollection : IEnumerable
    {
        private readonly List<SummarySettings> items = new List<SummarySettings>();

        /// <summary>The number of summaries.</summary>
        public int Count
        {
            get { return this.items.Count; }
        }

        /// <summary>Adds a summary.</summary>
        public SummarySettings Add(string key, SummaryType summaryType, UltraGridColumn sourceColumn)
        {
            var settings = new SummarySettings(key, summaryType, sourceColumn);
            this.items.Add(settings);
            return settings;
        }

        /// <summary>Enumerates the summaries.</summary>
        public IEnumerator GetEnumerator()
        {
            return this.items.GetEnumerator();
        }
    }

    /// <summary>The columns of a band.</summary>
    public class ColumnsCollection : IEnumerable
    {
        private readonly List<UltraGridColumn> items = new List<UltraGridColumn>();
        private readonly UltraGridBand band;

        internal ColumnsCollection(UltraGridBand band)
        {
            this.band = band;
        }

        /// <summary>Raised when a column was added or removed.</summary>
        public event SubObjectPropChangeEventHandler SubObjectPropChanged;

        /// <summary>The number of columns.</summary>
        public int Count
        {
            get { return this.items.Count; }
        }

        /// <summary>The number of columns not bound to the data source.</summary>
        public int UnboundColumnsCount
        {
            get { return this.items.Count(c => !c.IsBound); }
        }

        /// <summary>The column at the index.</summary>
        public UltraGridColumn this[int index]
        {
            get { return this.items[index]; }
        }

        /// <summary>The column with the key; throws if there is none.</summary>
        public UltraGridColumn this[string key]
        {
            get
            {
                UltraGridColumn column = this.items.FirstOrDefault(c => string.Equals(c.Key, key, StringComparison.OrdinalIgnoreCase));
                if (column == null)
                {
                    throw new ArgumentException("Key not found: " + key, "key");
                }

                return column;
            }
        }

        /// <summary>Whether a column has the key.</summary>
        public bool Exists(string key)
        {
            return this.items.Any(c => string.Equals(c.Key, key, StringComparison.OrdinalIgnoreCase));
        }

        /// <summary>The index of the column, -1 if it is not here.</summary>
        public int IndexOf(UltraGridColumn column)
        {
            return this.items.IndexOf(column);
        }

        /// <summary>Adds an unbound column.</summary>
        public UltraGridColumn Add(string key)
        {
            return this.AddColumn(key, false);
        }

        internal UltraGridColumn AddColumn(string key, bool bound)
        {
            var column = new UltraGridColumn(key) { Band = this.band, IsBound = bound };
            column.Header.VisiblePosition = this.items.Count;
            this.items.Add(column);
            this.NotifyChanged();
            return column;
        }

        internal void Clear()
        {
            this.items.Clear();
            this.NotifyChanged();
        }

        private void NotifyChanged()
        {
            SubObjectPropChangeEventHandler handler = this.SubObjectPropChanged;
            if (handler != null)
            {
                handler(new PropChangeInfo(this, "Columns"));
            }
        }

        /// <summary>Enumerates the columns.</summary>
        public IEnumerator GetEnumerator()
        {
            return this.items.GetEnumerator();
        }
    }

    /// <summary>A band: one level of the bound data with its columns and summaries.</summary>
    public class UltraGridBand
    {
        private readonly ColumnsCollection columns;
        private readonly SummarySettingsCollection summaries = new SummarySettingsCollection();

        internal UltraGridBand(UltraGridLayout layout, string key, int index)
        {
            this.Layout = layout;
            this.Key = key;
            this.Index = index;
            this.columns = new ColumnsCollection(this);
        }

        /// <summary>The layout the band belongs to.</summary>
        public UltraGridLayout Layout { get; private set; }

        /// <summary>The key of the band.</summary>
        public string Key { get; private set; }

        /// <summary>The index among the layout's bands.</summary>
        public int Index { get; private set; }

        /// <summary>Whether the band is hidden.</summary>
        public bool Hidden { get; set; }

        /// <summary>Whether the column headers are shown.</summary>
        public bool ColHeadersVisible
        {
            get { return this.Layout.Grid.ColumnHeadersVisible; }
            set { this.Layout.Grid.ColumnHeadersVisible = value; }
        }

        /// <summary>The columns.</summary>
        public ColumnsCollection Columns
        {
            get { return this.columns; }
        }

        /// <summary>The columns the rows are sorted or grouped by, in order.</summary>
        public IEnumerable<UltraGridColumn> SortedColumns
        {
            get { return this.columns.Cast<UltraGridColumn>().Where(c => c.SortIndicator == SortIndicator.Ascending || c.SortIndicator == SortIndicator.Descending).ToList(); }
        }

        /// <summary>The summaries.</summary>
        public SummarySettingsCollection Summaries
        {
            get { return this.summaries; }
        }

        /// <summary>The column filters of the band: the filter of the bound list view.</summary>
        public ColumnFiltersCollection ColumnFilters
        {
            get { return new ColumnFiltersCollection(this); }
        }
    }

    /// <summary>The column filters of a band, kept by the bound list view (<see cref="IBindingListView.Filter"/>).</summary>
    public class ColumnFiltersCollection
    {
        private readonly UltraGridBand band;

        internal ColumnFiltersCollection(UltraGridBand band)
        {
            this.band = band;
        }

        /// <summary>Removes every filter condition: the bound list view shows all its items again.</summary>
        public void ClearAllFilters()
        {
            object source = this.band.Layout.Grid.DataSource;
            var view = source as IBindingListView ?? (source as IListSource)?.GetList() as IBindingListView;
            if (view != null && view.SupportsFiltering && !string.IsNullOrEmpty(view.Filter))
            {
                view.RemoveFilter();
            }
        }
    }

    /// <summary>The bands of a layout.</summary>
    public class BandsCollection : IEnumerable<UltraGridBand>
    {
        private readonly List<UltraGridBand> items = new List<UltraGridBand>();

        /// <summary>The number of bands.</summary>
        public int Count
        {
            get { return this.items.Count; }
        }

        /// <summary>The band at the index.</summary>
        public UltraGridBand this[int index]
        {
            get { return this.items[index]; }
        }

        internal void Add(UltraGridBand band)
        {
            this.items.Add(band);
        }

        internal void Clear()
        {
            this.items.Clear();
        }

        /// <summary>Enumerates the bands.</summary>
        public IEnumerator<UltraGridBand> GetEnumerator()
        {
            return this.items.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return this.GetEnumerator();
        }
    }

    /// <summary>The layout of a grid: its bands and display settings.</summary>
    public class UltraGridLayout
    {
        private readonly BandsCollection bands = new BandsCollection();
        private Scrollbars scrollbars;

        internal UltraGridLayout(UltraGridBase grid)
        {
            this.Grid = grid;
        }

        /// <summary>The grid the layout belongs to.</summary>
        public UltraGridBase Grid { get; private set; }

        /// <summary>The bands.</summary>
        public BandsCollection Bands
        {
            get
            {
                this.Grid.SyncBands();
                return this.bands;
            }
        }

        internal BandsCollection BandsWithoutSync
        {
            get { return this.bands; }
        }

        /// <summary>Which scroll bars are shown.</summary>
        public Scrollbars Scrollbars
        {
            get { return this.scrollbars; }
            set
            {
                this.scrollbars = value;
                switch (value)
                {
                    case Scrollbars.None:
                        this.Grid.ScrollBars = ScrollBars.None;
                        break;
                    case Scrollbars.Horizontal:
                        this.Grid.ScrollBars = ScrollBars.Horizontal;
                        break;
                    case Scrollbars.Vertical:
                        this.Grid.ScrollBars = ScrollBars.Vertical;
                        break;
                    default:
                        this.Grid.ScrollBars = ScrollBars.Both;
                        break;
                }
            }
        }
    }

    /// <summary>A cell of a row.</summary>
    public class UltraGridCell
    {
        internal UltraGridCell(UltraGridRow row, UltraGridColumn column)
        {
            this.Row = row;
            this.Column = column;
        }

        /// <summary>The row of the cell.</summary>
        public UltraGridRow Row { get; private set; }

        /// <summary>The column of the cell.</summary>
        public UltraGridColumn Column { get; private set; }

        /// <summary>The value of the cell.</summary>
        public object Value
        {
            get { return this.Row.GetCellValue(this.Column); }
            set { this.Row.SetCellValue(this.Column, value); }
        }

        /// <summary>The shown text of the cell.</summary>
        public string Text
        {
            get { return this.Row.GetCellText(this.Column); }
        }
    }

    /// <summary>The cells of a row.</summary>
    public class CellsCollection : IEnumerable
    {
        private readonly UltraGridRow row;

        internal CellsCollection(UltraGridRow row)
        {
            this.row = row;
        }

        /// <summary>The cell in the column with the key.</summary>
        public UltraGridCell this[string key]
        {
            get { return new UltraGridCell(this.row, this.row.Band.Columns[key]); }
        }

        /// <summary>The cell in the column.</summary>
        public UltraGridCell this[UltraGridColumn column]
        {
            get { return new UltraGridCell(this.row, column); }
        }

        /// <summary>The cell in the column at the index.</summary>
        public UltraGridCell this[int index]
        {
            get { return new UltraGridCell(this.row, this.row.Band.Columns[index]); }
        }

        /// <summary>The number of cells.</summary>
        public int Count
        {
            get { return this.row.Band.Columns.Count; }
        }

        /// <summary>Enumerates the cells.</summary>
        public IEnumerator GetEnumerator()
        {
            foreach (UltraGridColumn column in this.row.Band.Columns)
            {
                yield return new UltraGridCell(this.row, column);
            }
        }
    }

    /// <summary>A row of the grid, standing for one item of the bound list.</summary>
    public class UltraGridRow
    {
        private readonly UltraGridBase grid;

        internal UltraGridRow(UltraGridBase grid, UltraGridBand band, int listIndex)
        {
            this.grid = grid;
            this.Band = band;
            this.ListIndex = listIndex;
        }

        /// <summary>The band of the row.</summary>
        public UltraGridBand Band { get; private set; }

        /// <summary>The index of the row's item in the bound list.</summary>
        public int ListIndex { get; private set; }

        /// <summary>The index of the row in the grid.</summary>
        public int Index
        {
            get { return this.ListIndex; }
        }

        /// <summary>The index among the shown rows, -1 if the row is not shown.</summary>
        public int VisibleIndex
        {
            get
            {
                DataGridViewRow row = this.GridRow;
                return row == null || !row.Visible ? -1 : this.grid.Rows.Cast<UltraGridRow>().Where(r => !r.HiddenResolved).ToList().IndexOf(this);
            }
        }

        /// <summary>The item of the bound list the row stands for.</summary>
        public object ListObject
        {
            get
            {
                DataGridViewRow row = this.GridRow;
                return row == null ? null : row.DataBoundItem;
            }
        }

        /// <summary>The cells.</summary>
        public CellsCollection Cells
        {
            get { return new CellsCollection(this); }
        }

        /// <summary>Whether the row is a group-by row.</summary>
        public virtual bool IsGroupByRow
        {
            get { return false; }
        }

        /// <summary>Whether the row is a data row.</summary>
        public virtual bool IsDataRow
        {
            get { return true; }
        }

        /// <summary>Whether the row is hidden.</summary>
        public bool Hidden
        {
            get
            {
                DataGridViewRow row = this.GridRow;
                return row != null && !row.Visible;
            }
            set
            {
                DataGridViewRow row = this.GridRow;
                if (row == null)
                {
                    return;
                }

                // The grid cannot hide its current row: the current cell moves to the next shown row first (or away).
                DataGridView view = row.DataGridView;
                if (value && view != null && view.CurrentCell != null && view.CurrentCell.RowIndex == row.Index)
                {
                    DataGridViewRow next = view.Rows.Cast<DataGridViewRow>().FirstOrDefault(r => r.Index != row.Index && r.Visible);
                    int column = view.CurrentCell.ColumnIndex;
                    view.CurrentCell = next == null ? null : next.Cells[column];
                }

                row.Visible = !value;
            }
        }

        /// <summary>Whether the row is hidden itself or through its band.</summary>
        public bool HiddenResolved
        {
            get { return this.Hidden || this.Band.Hidden; }
        }

        /// <summary>Whether the row is selected.</summary>
        public bool Selected
        {
            get
            {
                DataGridViewRow row = this.GridRow;
                return row != null && row.Selected;
            }
            set
            {
                DataGridViewRow row = this.GridRow;
                if (row != null)
                {
                    row.Selected = value;
                }
            }
        }

        internal DataGridViewRow GridRow
        {
            get { return this.ListIndex >= 0 && this.ListIndex < this.grid.RowCount ? this.grid.GridRows[this.ListIndex] : null; }
        }

        /// <summary>The value in the column.</summary>
        public object GetCellValue(UltraGridColumn column)
        {
            DataGridViewRow row = this.GridRow;
            if (row == null)
            {
                return null;
            }

            DataGridViewColumn gridColumn = this.grid.FindGridColumn(column.Key);
            if (gridColumn != null)
            {
                return row.Cells[gridColumn.Index].Value;
            }

            object item = row.DataBoundItem;
            PropertyDescriptor property = item == null ? null : TypeDescriptor.GetProperties(item).Find(column.Key, true);
            return property == null ? null : property.GetValue(item);
        }

        internal void SetCellValue(UltraGridColumn column, object value)
        {
            DataGridViewColumn gridColumn = this.grid.FindGridColumn(column.Key);
            DataGridViewRow row = this.GridRow;
            if (gridColumn != null && row != null)
            {
                row.Cells[gridColumn.Index].Value = value;
            }
        }

        /// <summary>The value in the column as shown, formatted with the column's format.</summary>
        public string GetCellText(UltraGridColumn column)
        {
            object value = this.GetCellValue(column);
            if (value == null || value is DBNull)
            {
                return string.Empty;
            }

            var formattable = value as IFormattable;
            return formattable != null && !string.IsNullOrEmpty(column.Format) ? formattable.ToString(column.Format, System.Globalization.CultureInfo.CurrentCulture) : Convert.ToString(value, System.Globalization.CultureInfo.CurrentCulture);
        }

        /// <summary>The value in the column as it is exported: the value itself, or the shown text where a value list maps it.</summary>
        public object GetExportValue(UltraGridColumn column)
        {
            return column.ValueList != null ? this.GetCellText(column) : this.GetCellValue(column);
        }
    }

    /// <summary>A row that heads a group of rows with the same value in a column.</summary>
    public class UltraGridGroupByRow : UltraGridRow
    {
        internal UltraGridGroupByRow(UltraGridBase grid, UltraGridBand band, UltraGridColumn column, object value, RowsCollection rows)
            : base(grid, band, -1)
        {
            this.Column = column;
            this.Value = value;
            this.Rows = rows;
        }

        /// <summary>The column the rows are grouped by.</summary>
        public UltraGridColumn Column { get; private set; }

        /// <summary>The common value of the group.</summary>
        public object Value { get; private set; }

        /// <summary>The rows of the group.</summary>
        public RowsCollection Rows { get; private set; }

        /// <summary>The text of the group row: the column caption, the value and the number of rows.</summary>
        public string Description
        {
            get { return string.Format(System.Globalization.CultureInfo.CurrentCulture, "{0}: {1} ({2})", this.Column.Header.Caption, this.Value, this.Rows.Count); }
        }

        /// <inheritdoc />
        public override bool IsGroupByRow
        {
            get { return true; }
        }

        /// <inheritdoc />
        public override bool IsDataRow
        {
            get { return false; }
        }
    }

    /// <summary>A collection of rows: the grid's top rows or the rows of a group.</summary>
    public class RowsCollection : IEnumerable
    {
        private readonly Func<List<UltraGridRow>> source;
        private readonly UltraGridBand band;

        internal RowsCollection(UltraGridBand band, Func<List<UltraGridRow>> source)
        {
            this.band = band;
            this.source = source;
        }

        /// <summary>The number of rows.</summary>
        public int Count
        {
            get { return this.source().Count; }
        }

        /// <summary>The row at the index.</summary>
        public UltraGridRow this[int index]
        {
            get { return this.source()[index]; }
        }

        /// <summary>The band summaries computed over the data rows of this collection.</summary>
        public SummaryValuesCollection SummaryValues
        {
            get
            {
                var values = new List<SummaryValue>();
                if (this.band != null)
                {
                    UltraGridRow[] dataRows = this.GetAllNonGroupByRows();
                    foreach (SummarySettings settings in this.band.Summaries)
                    {
                        values.Add(new SummaryValue(settings, settings.Compute(dataRows)));
                    }
                }

                return new SummaryValuesCollection(values);
            }
        }

        /// <summary>All data rows below this collection, group-by rows left out.</summary>
        public UltraGridRow[] GetAllNonGroupByRows()
        {
            var result = new List<UltraGridRow>();
            foreach (UltraGridRow row in this.source())
            {
                var groupByRow = row as UltraGridGroupByRow;
                if (groupByRow != null)
                {
                    result.AddRange(groupByRow.Rows.GetAllNonGroupByRows());
                }
                else
                {
                    result.Add(row);
                }
            }

            return result.ToArray();
        }

        /// <summary>The rows of the given type in the bands from <paramref name="lowestLevelBand" /> to <paramref name="highestLevelBand" />.</summary>
        public IEnumerable GetRowEnumerator(GridRowType rowType, UltraGridBand lowestLevelBand, UltraGridBand highestLevelBand)
        {
            if (rowType == GridRowType.DataRow)
            {
                return this.GetAllNonGroupByRows().Where(r => lowestLevelBand == null || r.Band.Index >= lowestLevelBand.Index && r.Band.Index <= highestLevelBand.Index).ToList();
            }

            return this.source().Where(r => r.IsGroupByRow).ToList();
        }

        /// <summary>Enumerates the rows.</summary>
        public IEnumerator GetEnumerator()
        {
            return this.source().GetEnumerator();
        }
    }

    /// <summary>The selected rows.</summary>
    public class SelectedRowsCollection : IEnumerable
    {
        private readonly UltraGridBase grid;

        internal SelectedRowsCollection(UltraGridBase grid)
        {
            this.grid = grid;
        }

        /// <summary>The number of selected rows.</summary>
        public int Count
        {
            get { return this.grid.SelectedRows.Count; }
        }

        /// <summary>Unselects all rows.</summary>
        public void Clear()
        {
            this.grid.ClearSelection();
        }

        /// <summary>Enumerates the selected rows in grid order.</summary>
        public IEnumerator GetEnumerator()
        {
            return this.grid.Rows.Cast<UltraGridRow>().Where(r => r.Selected).ToList().GetEnumerator();
        }
    }

    /// <summary>What is selected in the grid.</summary>
    public class Selected
    {
        internal Selected(UltraGridBase grid)
        {
            this.Rows = new SelectedRowsCollection(grid);
        }

        /// <summary>The selected rows.</summary>
        public SelectedRowsCollection Rows { get; private set; }
    }

    /// <summary>The grid: a DataGridView bound to a list, described by its layout.</summary>
    public class UltraGridBase : DataGridView
    {
        private readonly UltraGridLayout displayLayout;
        private readonly GridEventManager eventManager = new GridEventManager();
        private readonly Selected selected;
        private readonly Dictionary<int, UltraGridRow> rowCache = new Dictionary<int, UltraGridRow>();
        private RowsCollection rows;
        private int updateCount;
        private int syncSuspended;

        /// <summary>Makes the grid.</summary>
        public UltraGridBase()
        {
            this.displayLayout = new UltraGridLayout(this);
            this.selected = new Selected(this);
            this.SelectionMode = DataGridViewSelectionMode.FullRowSelect;
            this.AllowUserToAddRows = false;
        }

        /// <summary>The layout.</summary>
        public UltraGridLayout DisplayLayout
        {
            get { return this.displayLayout; }
        }

        /// <summary>Switches grid events off and on.</summary>
        public GridEventManager EventManager
        {
            get { return this.eventManager; }
        }

        /// <summary>What is selected.</summary>
        public Selected Selected
        {
            get { return this.selected; }
        }

        /// <summary>The rows of the first band.</summary>
        public new RowsCollection Rows
        {
            get
            {
                this.SyncBands();
                return this.rows;
            }
        }

        /// <summary>The row that has the focus.</summary>
        public UltraGridRow ActiveRow
        {
            get
            {
                DataGridViewRow current = this.CurrentRow;
                return current == null ? null : this.GetRow(current.Index);
            }
            set
            {
                if (value == null || value.GridRow == null)
                {
                    this.CurrentCell = null;
                }
                else
                {
                    DataGridViewCell cell = value.GridRow.Cells.Cast<DataGridViewCell>().FirstOrDefault(c => c.Visible);
                    if (cell != null)
                    {
                        this.CurrentCell = cell;
                    }
                }
            }
        }

        /// <summary>Stops drawing until EndUpdate.</summary>
        public void BeginUpdate()
        {
            this.SuspendLayout();
            this.updateCount++;
        }

        /// <summary>Draws again after BeginUpdate.</summary>
        public void EndUpdate()
        {
            if (this.updateCount > 0)
            {
                this.updateCount--;
            }

            this.ResumeLayout();
            if (this.updateCount == 0)
            {
                this.Invalidate();
            }
        }

        /// <summary>Stops recomputing summaries while rows change.</summary>
        public void SuspendSummaryUpdates()
        {
            // Summaries are computed when they are read (RowsCollection.SummaryValues), so none is pending here.
        }

        /// <summary>Computes summaries again.</summary>
        public void ResumeSummaryUpdates(bool recalculate)
        {
            // See SuspendSummaryUpdates: the next read computes them from the current rows.
        }

        /// <summary>Stops following changes of the bound list until resumed.</summary>
        public void SuspendRowSynchronization()
        {
            this.syncSuspended++;
        }

        /// <summary>Follows the bound list again and takes over the changes made meanwhile.</summary>
        public void ResumeRowSynchronization()
        {
            if (this.syncSuspended > 0 && --this.syncSuspended == 0)
            {
                this.rowCache.Clear();
                this.Refresh();
            }
        }

        internal DataGridViewRowCollection GridRows
        {
            get { return base.Rows; }
        }

        internal DataGridViewColumn FindGridColumn(string key)
        {
            foreach (DataGridViewColumn column in this.Columns)
            {
                if (string.Equals(column.DataPropertyName, key, StringComparison.OrdinalIgnoreCase) || string.Equals(column.Name, key, StringComparison.OrdinalIgnoreCase))
                {
                    return column;
                }
            }

            return null;
        }

        internal UltraGridRow GetRow(int index)
        {
            UltraGridRow row;
            if (!this.rowCache.TryGetValue(index, out row))
            {
                row = new UltraGridRow(this, this.displayLayout.BandsWithoutSync[0], index);
                this.rowCache[index] = row;
            }

            return row;
        }

        /// <summary>Keeps band 0 in step with the grid's columns.</summary>
        internal void SyncBands()
        {
            BandsCollection bands = this.displayLayout.BandsWithoutSync;
            if (bands.Count == 0)
            {
                bands.Add(new UltraGridBand(this.displayLayout, this.DataMember ?? string.Empty, 0));
                this.rows = new RowsCollection(bands[0], () => Enumerable.Range(0, this.RowCount).Select(this.GetRow).ToList());
            }

            ColumnsCollection columns = bands[0].Columns;
            foreach (DataGridViewColumn gridColumn in this.Columns)
            {
                string key = string.IsNullOrEmpty(gridColumn.DataPropertyName) ? gridColumn.Name : gridColumn.DataPropertyName;
                if (!columns.Exists(key))
                {
                    UltraGridColumn column = columns.AddColumn(key, !string.IsNullOrEmpty(gridColumn.DataPropertyName));
                    column.Header.Caption = gridColumn.HeaderText;
                    column.DataType = gridColumn.ValueType ?? typeof(string);
                    column.Format = gridColumn.DefaultCellStyle.Format;
                }

                UltraGridColumn known = columns[key];
                known.Hidden = !gridColumn.Visible;
                known.Width = gridColumn.Width;
                known.Header.VisiblePosition = gridColumn.DisplayIndex;
                known.SortIndicator = gridColumn.HeaderCell.SortGlyphDirection == SortOrder.Ascending ? SortIndicator.Ascending : gridColumn.HeaderCell.SortGlyphDirection == SortOrder.Descending ? SortIndicator.Descending : SortIndicator.None;
            }
        }

        /// <inheritdoc />
        protected override void OnDataSourceChanged(EventArgs e)
        {
            this.rowCache.Clear();
            if (this.displayLayout.BandsWithoutSync.Count > 0)
            {
                this.displayLayout.BandsWithoutSync[0].Columns.Clear();
            }

            base.OnDataSourceChanged(e);
        }

        /// <inheritdoc />
        protected override void OnRowsRemoved(DataGridViewRowsRemovedEventArgs e)
        {
            this.rowCache.Clear();
            base.OnRowsRemoved(e);
        }

        /// <inheritdoc />
        protected override void OnSelectionChanged(EventArgs e)
        {
            if (this.eventManager.IsEnabled(GridEventIds.AfterSelectChange))
            {
                base.OnSelectionChanged(e);
            }
        }
    }

    /// <summary>The grid control.</summary>
    public class UltraGrid : UltraGridBase
    {
    }
}
