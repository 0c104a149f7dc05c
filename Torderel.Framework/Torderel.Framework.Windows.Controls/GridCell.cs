using System.Drawing;
using System.Windows.Forms;

namespace Torderel.Framework.Windows.Controls
{
    /// <summary>
    ///     A cell of an <see cref="ExtendedGrid"/>.
    /// </summary>
    public class GridCell
    {
        private readonly DataGridViewCell cell;

        /// <summary>
        ///     Creates the framework cell of a data grid cell.
        /// </summary>
        /// <param name="row">The row of the cell.</param>
        /// <param name="cell">The data grid cell.</param>
        internal GridCell(GridRow row, DataGridViewCell cell)
        {
            this.GridRow = row;
            this.cell = cell;
        }

        /// <summary>Gets the row of the cell.</summary>
        public GridRow GridRow { get; private set; }

        /// <summary>Gets the column of the cell.</summary>
        public GridColumn GridColumn
        {
            get { return this.GridRow.ExtendedGrid.GetGridColumn(this.cell.OwningColumn); }
        }

        /// <summary>Gets the key of the cell's column.</summary>
        public string ColumnKey
        {
            get { return this.GridColumn.Key; }
        }

        /// <summary>Gets or sets the value.</summary>
        public object Value
        {
            get { return this.cell.Value; }
            set { this.cell.Value = value; }
        }

        /// <summary>Gets the text shown in the cell (while it is edited, the edited text).</summary>
        public string Text
        {
            get
            {
                object formatted = this.cell.EditedFormattedValue;
                return formatted == null ? string.Empty : formatted.ToString();
            }
        }

        /// <summary>Gets whether the cell belongs to the filter row (the grid filters elsewhere: never).</summary>
        public bool IsFilterRowCell
        {
            get { return false; }
        }

        /// <summary>Gets or sets the image shown in the cell.</summary>
        public Image Image
        {
            get { return this.GridRow.GetCellImage(this.cell.ColumnIndex); }
            set { this.GridRow.SetCellImage(this.cell.ColumnIndex, value); }
        }

        /// <summary>Gets or sets the name of the cell's font.</summary>
        public string FontName
        {
            get
            {
                Font font = this.cell.Style.Font ?? this.cell.InheritedStyle.Font;
                return font == null ? null : font.Name;
            }

            set
            {
                Font font = this.cell.InheritedStyle.Font ?? Control.DefaultFont;
                this.cell.Style.Font = new Font(value, font.Size, font.Style);
            }
        }

        /// <summary>Gets or sets the tool tip of the cell.</summary>
        public string ToolTipText
        {
            get { return this.cell.ToolTipText; }
            set { this.cell.ToolTipText = value; }
        }

        /// <summary>Gets the cell's area in the grid's client coordinates (empty when it is not shown).</summary>
        public Rectangle Rect
        {
            get
            {
                DataGridView view = this.cell.DataGridView;
                return view == null || this.cell.RowIndex < 0 ? Rectangle.Empty : view.GetCellDisplayRectangle(this.cell.ColumnIndex, this.cell.RowIndex, false);
            }
        }

        /// <summary>Gets the data grid cell.</summary>
        internal DataGridViewCell PlatformCell
        {
            get { return this.cell; }
        }
    }
}
