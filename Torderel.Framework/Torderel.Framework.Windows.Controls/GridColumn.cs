using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

namespace Torderel.Framework.Windows.Controls
{
    /// <summary>
    ///     A column of an <see cref="ExtendedGrid"/>: its key, caption, format, layout and value list.
    /// </summary>
    public class GridColumn
    {
        private readonly DataGridViewColumn column;
        private Alignment captionAlignment;
        private Alignment dataAlignment;
        private string formulaAbsoluteName;
        private bool bold;
        private bool italic;
        private bool underline;

        /// <summary>
        ///     Creates the framework column of a data grid column.
        /// </summary>
        /// <param name="grid">The grid owning the column.</param>
        /// <param name="column">The data grid column.</param>
        internal GridColumn(ExtendedGrid grid, DataGridViewColumn column)
        {
            this.ExtendedGrid = grid;
            this.column = column;
            this.BorderStyle = BorderStyle.None;
            this.ImageAlignment = Alignment.Left;
            this.ImageVAlignment = VerticalAlignment.Middle;
        }

        /// <summary>Gets the grid owning the column.</summary>
        public ExtendedGrid ExtendedGrid { get; private set; }

        /// <summary>Gets the key: the name of the bound property, or the column's name.</summary>
        public string Key
        {
            get { return string.IsNullOrEmpty(this.column.DataPropertyName) ? this.column.Name : this.column.DataPropertyName; }
        }

        /// <summary>Gets the key (the same as <see cref="Key"/>).</summary>
        public string ColumnKey
        {
            get { return this.Key; }
        }

        /// <summary>Gets the band of the column.</summary>
        public int BandIndex
        {
            get { return 0; }
        }

        /// <summary>Gets the position of the column among the grid's cells.</summary>
        public int Index
        {
            get { return this.column.Index; }
        }

        /// <summary>Gets or sets the header text.</summary>
        public string Caption
        {
            get { return this.column.HeaderText; }
            set { this.column.HeaderText = value; }
        }

        /// <summary>Gets or sets the caption shown in the settings dialog (the header text when not set).</summary>
        public string SettingsCaption
        {
            get { return this.settingsCaption ?? this.Caption; }
            set { this.settingsCaption = value; }
        }

        private string settingsCaption;

        /// <summary>Gets or sets the format string of the cells.</summary>
        public string Format
        {
            get { return this.column.DefaultCellStyle.Format; }
            set { this.column.DefaultCellStyle.Format = value; }
        }

        /// <summary>Gets or sets the width in pixels.</summary>
        public int Width
        {
            get { return this.column.Width; }
            set { this.column.Width = Math.Max(value, this.column.MinimumWidth); }
        }

        /// <summary>Gets or sets the minimum width in pixels.</summary>
        public int MinWidth
        {
            get { return this.column.MinimumWidth; }
            set { this.column.MinimumWidth = Math.Max(2, value); }
        }

        /// <summary>Gets or sets the maximum width in pixels (0 for none).</summary>
        public int MaxWidth { get; set; }

        /// <summary>Gets or sets whether the column is shown.</summary>
        public bool Visible
        {
            get { return this.column.Visible; }
            set { this.column.Visible = value; }
        }

        /// <summary>Gets or sets the display position.</summary>
        public int DisplayIndex
        {
            get
            {
                return this.column.DisplayIndex;
            }

            set
            {
                int max = this.column.DataGridView == null ? 0 : this.column.DataGridView.Columns.Count - 1;
                this.column.DisplayIndex = Math.Max(0, Math.Min(value, max));
            }
        }

        /// <summary>Gets or sets whether the column stays in place when the grid scrolls horizontally.</summary>
        public bool Fixed
        {
            get { return this.column.Frozen; }
            set { this.column.Frozen = value; }
        }

        /// <summary>Gets or sets whether the column can be sorted.</summary>
        public bool AllowSort
        {
            get { return this.column.SortMode != DataGridViewColumnSortMode.NotSortable; }
            set { this.column.SortMode = value ? DataGridViewColumnSortMode.Automatic : DataGridViewColumnSortMode.NotSortable; }
        }

        /// <summary>Gets or sets whether rows can be grouped by the column.</summary>
        public bool AllowGroupBy { get; set; }

        /// <summary>Gets or sets whether the user may change the alignment.</summary>
        public bool AllowAlignmentByUser { get; set; }

        /// <summary>Gets or sets the type of the column's values.</summary>
        public Type DataType
        {
            get { return this.column.ValueType; }
            set { this.column.ValueType = value; }
        }

        /// <summary>Gets the descriptor of the bound property, or null for an unbound column.</summary>
        public PropertyDescriptor ResolvedPropertyDescriptor
        {
            get
            {
                if (string.IsNullOrEmpty(this.column.DataPropertyName))
                {
                    return null;
                }

                GridRow row = this.ExtendedGrid.GetRows().FirstOrDefault();
                if (row != null && row.BindedObject != null)
                {
                    return TypeDescriptor.GetProperties(row.BindedObject).Find(this.column.DataPropertyName, true);
                }

                var typedList = this.ExtendedGrid.DataSource as ITypedList;
                return typedList == null ? null : typedList.GetItemProperties(null).Find(this.column.DataPropertyName, true);
            }
        }

        /// <summary>Gets or sets the absolute name of the column in formulas (by default its key).</summary>
        public string FormulaAbsoluteName
        {
            get { return this.formulaAbsoluteName ?? this.Key; }
            set { this.formulaAbsoluteName = value; }
        }

        /// <summary>Gets or sets the maximum text length of the cells (0 for none).</summary>
        public int MaxLength
        {
            get
            {
                var textColumn = this.column as DataGridViewTextBoxColumn;
                return textColumn == null ? 0 : textColumn.MaxInputLength;
            }

            set
            {
                var textColumn = this.column as DataGridViewTextBoxColumn;
                if (textColumn != null)
                {
                    textColumn.MaxInputLength = value > 0 ? value : 32767;
                }
            }
        }

        /// <summary>Gets or sets whether the cells wrap their text over several lines.</summary>
        public bool CellMultiLine
        {
            get { return this.column.DefaultCellStyle.WrapMode == DataGridViewTriState.True; }
            set { this.column.DefaultCellStyle.WrapMode = value ? DataGridViewTriState.True : DataGridViewTriState.NotSet; }
        }

        /// <summary>Gets or sets the number of text lines of the header.</summary>
        public int ColHeaderLines
        {
            get
            {
                return this.colHeaderLines;
            }

            set
            {
                this.colHeaderLines = value;
                this.column.HeaderCell.Style.WrapMode = value > 1 ? DataGridViewTriState.True : DataGridViewTriState.NotSet;
            }
        }

        private int colHeaderLines = 1;

        /// <summary>Gets or sets the alignment of the header text.</summary>
        public Alignment CaptionAlignment
        {
            get
            {
                return this.captionAlignment;
            }

            set
            {
                this.captionAlignment = value;
                this.column.HeaderCell.Style.Alignment = ToContentAlignment(value, VerticalAlignment.Middle);
            }
        }

        /// <summary>Gets or sets whether the header text is bold.</summary>
        public bool CaptionBold { get; set; }

        /// <summary>Gets or sets the alignment of the cell texts.</summary>
        public Alignment DataAlignment
        {
            get
            {
                return this.dataAlignment;
            }

            set
            {
                this.dataAlignment = value;
                this.column.DefaultCellStyle.Alignment = ToContentAlignment(value, VerticalAlignment.Middle);
            }
        }

        /// <summary>Gets or sets the horizontal alignment of the cell images.</summary>
        public Alignment ImageAlignment { get; set; }

        /// <summary>Gets or sets the vertical alignment of the cell images.</summary>
        public VerticalAlignment ImageVAlignment { get; set; }

        /// <summary>Gets or sets the background colour of the cells.</summary>
        public Color BackColor
        {
            get { return this.column.DefaultCellStyle.BackColor; }
            set { this.column.DefaultCellStyle.BackColor = value; }
        }

        /// <summary>Gets or sets whether the cell texts are bold.</summary>
        public bool Bold
        {
            get { return this.bold; }
            set { this.bold = value; this.ApplyFont(); }
        }

        /// <summary>Gets or sets whether the cell texts are italic.</summary>
        public bool Italic
        {
            get { return this.italic; }
            set { this.italic = value; this.ApplyFont(); }
        }

        /// <summary>Gets or sets whether the cell texts are underlined.</summary>
        public bool Underline
        {
            get { return this.underline; }
            set { this.underline = value; this.ApplyFont(); }
        }

        /// <summary>Gets or sets the border style of the cells (used when printing).</summary>
        public BorderStyle BorderStyle { get; set; }

        /// <summary>Gets or sets the border colour of the cells (used when printing).</summary>
        public Color BorderColor { get; set; }

        /// <summary>Gets or sets the sides of the cells that have a border (used when printing).</summary>
        public Border3DSide BorderArea { get; set; }

        /// <summary>Gets or sets how equal neighbouring cells are merged.</summary>
        public MergedCellStyle MergedCellStyle { get; set; }

        /// <summary>Gets or sets the tool tip of the header.</summary>
        public string ToolTipText
        {
            get { return this.column.ToolTipText; }
            set { this.column.ToolTipText = value; }
        }

        /// <summary>Gets or sets data of the caller.</summary>
        public object Tag { get; set; }

        /// <summary>Gets the value list that replaces cell values by texts and images, or null.</summary>
        public IList<ValueListItem> ValueList { get; private set; }

        /// <summary>Gets how the value list shows its items.</summary>
        public GridValueListDisplayStyle ValueListDisplayStyle { get; private set; }

        /// <summary>Gets whether the column shows a property of the data source (not an added column).</summary>
        public bool IsBound
        {
            get { return !string.IsNullOrEmpty(this.column.DataPropertyName); }
        }

        /// <summary>Gets the grid layout's column of the same key, or null.</summary>
        public object PlatformObject
        {
            get
            {
                var platformGrid = this.column.DataGridView as Infragistics.Win.UltraWinGrid.UltraGridBase;
                if (platformGrid == null || platformGrid.DisplayLayout.Bands.Count == 0)
                {
                    return null;
                }

                Infragistics.Win.UltraWinGrid.ColumnsCollection columns = platformGrid.DisplayLayout.Bands[0].Columns;
                return columns.Exists(this.Key) ? columns[this.Key] : null;
            }
        }

        /// <summary>Gets the data grid column.</summary>
        internal DataGridViewColumn PlatformColumn
        {
            get { return this.column; }
        }

        /// <summary>Sets the value list: a cell whose value equals an item's data value shows the item's text and image.</summary>
        /// <param name="items">The items.</param>
        public void SetValueList(IList<ValueListItem> items)
        {
            this.SetValueList(items, GridValueListDisplayStyle.DisplayText);
        }

        /// <summary>Sets the value list and how it shows its items.</summary>
        /// <param name="items">The items.</param>
        /// <param name="displayStyle">How the items are shown.</param>
        public void SetValueList(IList<ValueListItem> items, GridValueListDisplayStyle displayStyle)
        {
            this.ValueList = items;
            this.ValueListDisplayStyle = displayStyle;
            if (this.column.DataGridView != null)
            {
                this.column.DataGridView.InvalidateColumn(this.column.Index);
            }
        }

        /// <summary>Gets the value list item of a cell value, or null.</summary>
        /// <param name="value">The cell value.</param>
        /// <returns>The item.</returns>
        public ValueListItem FindValueListItem(object value)
        {
            if (this.ValueList == null)
            {
                return null;
            }

            object key = value == DBNull.Value ? null : value;
            return this.ValueList.FirstOrDefault(i => i != null && (Equals(i.DataValue, key) || (i.DataValue != null && key != null && i.DataValue.ToString() == key.ToString())));
        }

        /// <summary>Sizes the column to its visible cells and header.</summary>
        public void PerformAutoSize()
        {
            this.PerformAutoSize(this.ExtendedGrid.PerformAutoSizeType, this.ExtendedGrid.PerformAutoSizeIncludeHeaders);
        }

        /// <summary>Sizes the column to the rows of the given kind.</summary>
        /// <param name="type">Which rows count.</param>
        /// <param name="includeHeader">Whether the header text counts.</param>
        public void PerformAutoSize(PerformAutoSizeType type, bool includeHeader)
        {
            if (this.column.DataGridView == null)
            {
                return;
            }

            bool displayedOnly = type == PerformAutoSizeType.DisplayedRows || type == PerformAutoSizeType.VisibleRows || type == PerformAutoSizeType.Visible;
            DataGridViewAutoSizeColumnMode mode = includeHeader
                ? (displayedOnly ? DataGridViewAutoSizeColumnMode.DisplayedCells : DataGridViewAutoSizeColumnMode.AllCells)
                : (displayedOnly ? DataGridViewAutoSizeColumnMode.DisplayedCellsExceptHeader : DataGridViewAutoSizeColumnMode.AllCellsExceptHeader);
            this.column.DataGridView.AutoResizeColumn(this.column.Index, mode);
            if (this.MaxWidth > 0 && this.column.Width > this.MaxWidth)
            {
                this.column.Width = this.MaxWidth;
            }
        }

        /// <summary>Maps an alignment to a content alignment.</summary>
        internal static DataGridViewContentAlignment ToContentAlignment(Alignment alignment, VerticalAlignment vertical)
        {
            bool top = vertical == VerticalAlignment.Top;
            switch (alignment)
            {
                case Alignment.Center:
                case Alignment.MiddleCenter:
                    return top ? DataGridViewContentAlignment.TopCenter : DataGridViewContentAlignment.MiddleCenter;
                case Alignment.Right:
                case Alignment.MiddleRight:
                    return top ? DataGridViewContentAlignment.TopRight : DataGridViewContentAlignment.MiddleRight;
                case Alignment.TopRight:
                    return DataGridViewContentAlignment.TopRight;
                default:
                    return top ? DataGridViewContentAlignment.TopLeft : DataGridViewContentAlignment.MiddleLeft;
            }
        }

        private void ApplyFont()
        {
            FontStyle style = (this.bold ? FontStyle.Bold : FontStyle.Regular)
                | (this.italic ? FontStyle.Italic : FontStyle.Regular)
                | (this.underline ? FontStyle.Underline : FontStyle.Regular);
            Font baseFont = this.ExtendedGrid.Font;
            this.column.DefaultCellStyle.Font = style == FontStyle.Regular ? null : new Font(baseFont, style);
        }
    }
}
