using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

namespace Torderel.Framework.Windows.Controls
{
    /// <summary>
    ///     A row of an <see cref="ExtendedGrid"/>: its bound object, cells, selection and look.
    /// </summary>
    public class GridRow
    {
        private readonly ExtendedGrid grid;
        private readonly DataGridViewRow row;
        private readonly Dictionary<int, Image> cellImages = new Dictionary<int, Image>();
        private IList<GridCell> cells;
        private bool bold;
        private bool italic;
        private bool underline;

        /// <summary>
        ///     Creates the framework row of a data grid row.
        /// </summary>
        /// <param name="grid">The grid owning the row.</param>
        /// <param name="row">The data grid row.</param>
        internal GridRow(ExtendedGrid grid, DataGridViewRow row)
        {
            this.grid = grid;
            this.row = row;
        }

        /// <summary>Gets the grid owning the row.</summary>
        public ExtendedGrid ExtendedGrid
        {
            get { return this.grid; }
        }

        /// <summary>Gets the object of the data source shown in the row (a DataRowView for a table).</summary>
        public object BindedObject
        {
            get { return this.row.Index < 0 ? null : this.row.DataBoundItem; }
        }

        /// <summary>Gets the bound object; a DataRowView is resolved to its DataRow.</summary>
        public object ResolvedBindedObject
        {
            get
            {
                object item = this.BindedObject;
                var view = item as DataRowView;
                return view != null ? view.Row : item;
            }
        }

        /// <summary>Gets whether the row shows data (not a new-row placeholder).</summary>
        public bool IsDataRow
        {
            get { return !this.row.IsNewRow && this.row.Index >= 0; }
        }

        /// <summary>Gets the parent row (null: the grid shows a flat list).</summary>
        public GridRow ParentRow
        {
            get { return null; }
        }

        /// <summary>Gets or sets whether the row's child rows are shown (a flat list has none: setting it only records it).</summary>
        public bool Expanded { get; set; }

        /// <summary>Gets the band of the row (its depth in a hierarchical source).</summary>
        public int BandIndex
        {
            get { return this.grid.GetBandIndex(this.row.Index); }
        }

        /// <summary>Gets the position of the row in the grid.</summary>
        public int Index
        {
            get { return this.row.Index; }
        }

        /// <summary>Gets the position of the row among the visible rows, or -1.</summary>
        public int VisibleIndex
        {
            get
            {
                if (!this.row.Visible || this.row.DataGridView == null)
                {
                    return -1;
                }

                int index = 0;
                foreach (DataGridViewRow other in this.row.DataGridView.Rows)
                {
                    if (other == this.row)
                    {
                        return index;
                    }

                    if (other.Visible)
                    {
                        index++;
                    }
                }

                return -1;
            }
        }

        /// <summary>Gets or sets whether the row is selected.</summary>
        public bool Selected
        {
            get { return this.row.Selected; }
            set { this.row.Selected = value; }
        }

        /// <summary>Gets or sets whether the row is shown.</summary>
        public bool Visible
        {
            get
            {
                return this.row.Visible;
            }

            set
            {
                if (this.row.DataGridView != null && !value && this.row.DataGridView.CurrentRow == this.row)
                {
                    this.row.DataGridView.CurrentCell = null;
                }

                this.row.Visible = value;
            }
        }

        /// <summary>Gets or sets the height in pixels.</summary>
        public int Height
        {
            get { return this.row.Height; }
            set { this.row.Height = Math.Max(value, this.row.MinimumHeight); }
        }

        /// <summary>Gets or sets the background colour.</summary>
        public Color BackColor
        {
            get { return this.row.DefaultCellStyle.BackColor; }
            set { this.row.DefaultCellStyle.BackColor = value; }
        }

        /// <summary>Gets or sets whether the texts are bold.</summary>
        public bool Bold
        {
            get { return this.bold; }
            set { this.bold = value; this.ApplyFont(); }
        }

        /// <summary>Gets or sets whether the texts are italic.</summary>
        public bool Italic
        {
            get { return this.italic; }
            set { this.italic = value; this.ApplyFont(); }
        }

        /// <summary>Gets or sets whether the texts are underlined.</summary>
        public bool Underline
        {
            get { return this.underline; }
            set { this.underline = value; this.ApplyFont(); }
        }

        /// <summary>Gets or sets the border style (used when printing).</summary>
        public BorderStyle BorderStyle { get; set; }

        /// <summary>Gets or sets the border colour (used when printing).</summary>
        public Color BorderColor { get; set; }

        /// <summary>Gets or sets the sides that have a border (used when printing).</summary>
        public Border3DSide BorderArea { get; set; }

        /// <summary>Gets or sets the tool tip of the row's cells.</summary>
        public string ToolTipText
        {
            get
            {
                return this.toolTipText;
            }

            set
            {
                this.toolTipText = value;
                foreach (DataGridViewCell cell in this.row.Cells)
                {
                    cell.ToolTipText = value;
                }
            }
        }

        private string toolTipText;

        /// <summary>Gets the cells, by column index.</summary>
        public IList<GridCell> GridCells
        {
            get
            {
                if (this.cells == null || this.cells.Count != this.row.Cells.Count)
                {
                    this.cells = this.row.Cells.Cast<DataGridViewCell>().Select(c => new GridCell(this, c)).ToList();
                }

                return this.cells;
            }
        }

        /// <summary>Gets the cells by column key.</summary>
        public GridCellsByKey GridCellsEx
        {
            get { return new GridCellsByKey(this); }
        }

        /// <summary>Gets the data grid row.</summary>
        internal DataGridViewRow PlatformRow
        {
            get { return this.row; }
        }

        /// <summary>Makes the row the active row.</summary>
        public void Activate()
        {
            DataGridView view = this.row.DataGridView;
            if (view == null || this.row.Index < 0 || !this.row.Visible)
            {
                return;
            }

            DataGridViewCell first = this.row.Cells.Cast<DataGridViewCell>().FirstOrDefault(c => c.Visible);
            if (first != null)
            {
                bool selected = this.row.Selected;
                view.CurrentCell = first;
                this.row.Selected = selected || view.SelectionMode == DataGridViewSelectionMode.FullRowSelect;
            }
        }

        /// <summary>Gets the value of the row's cell in the column.</summary>
        /// <param name="column">The column.</param>
        /// <returns>The value.</returns>
        public object GetCellValue(GridColumn column)
        {
            return column == null ? null : this.row.Cells[column.Index].Value;
        }

        /// <summary>Gets the image shown in a cell, or null.</summary>
        internal Image GetCellImage(int columnIndex)
        {
            Image image;
            return this.cellImages.TryGetValue(columnIndex, out image) ? image : null;
        }

        /// <summary>Sets the image shown in a cell.</summary>
        internal void SetCellImage(int columnIndex, Image image)
        {
            this.cellImages[columnIndex] = image;
            if (this.row.DataGridView != null && this.row.Index >= 0)
            {
                this.row.DataGridView.InvalidateCell(columnIndex, this.row.Index);
            }
        }

        private void ApplyFont()
        {
            FontStyle style = (this.bold ? FontStyle.Bold : FontStyle.Regular)
                | (this.italic ? FontStyle.Italic : FontStyle.Regular)
                | (this.underline ? FontStyle.Underline : FontStyle.Regular);
            this.row.DefaultCellStyle.Font = style == FontStyle.Regular ? null : new Font(this.grid.Font, style);
        }
    }

    /// <summary>
    ///     The cells of a grid row, by column key.
    /// </summary>
    public class GridCellsByKey
    {
        private readonly GridRow row;

        /// <summary>
        ///     Creates the lookup for the row.
        /// </summary>
        /// <param name="row">The row.</param>
        internal GridCellsByKey(GridRow row)
        {
            this.row = row;
        }

        /// <summary>Gets the cell of the column with the key, or null.</summary>
        /// <param name="columnKey">The column key.</param>
        public GridCell this[string columnKey]
        {
            get
            {
                GridColumn column = this.row.ExtendedGrid.GetColumn(this.row.BandIndex, columnKey);
                return column == null ? null : this.row.GridCells[column.Index];
            }
        }
    }
}
