/*
 * Handles a row double-click and formats cells from a list of column conditions added at run time.
 * A double-click either accepts the modal dialog that holds the grid or toggles the active row's
 * expansion, as DoubleClickRowAction chooses. Both formatting hooks walk every condition in
 * insertion order and overwrite the outputs on each match. So when several met conditions target
 * one column, the last one added wins. Adding a condition invalidates the grid so that cells are
 * repainted with it.
 */
using System.Drawing;
using System.Windows.Forms;

namespace Torderel.Framework.Windows.Controls
{
    /// <summary>
    ///     The grid's ties to the smart parts: double-click action and formatting conditions.
    /// </summary>
    public partial class ExtendedGrid
    {
        /// <summary>
        /// The insertion order matters: the formatting hooks let later met conditions overwrite
        /// earlier ones.
        /// </summary>
        private readonly System.Collections.Generic.List<GridColumnCondition> columnConditions = new System.Collections.Generic.List<GridColumnCondition>();

        /// <summary>Gets or sets what a double-click on a row does besides raising <see cref="DoubleClickSelectedRow"/>.</summary>
        public DoubleClickRowAction DoubleClickRowAction { get; set; }

        partial void OnRowDoubleClicked()
        {
            // FindForm returns null when the grid sits on no form; AcceptDialog then does nothing.
            System.Windows.Forms.Form form = this.FindForm();
            // The Modal test limits this to forms shown as dialogs; a modeless form is left open.
            if (this.DoubleClickRowAction == DoubleClickRowAction.AcceptDialog && form != null && form.Modal)
            {
                // The double-clicked row is the choice: the dialog closes as accepted.
                form.DialogResult = System.Windows.Forms.DialogResult.OK;
            }
            else if (this.DoubleClickRowAction == DoubleClickRowAction.ExpandOrCollapseRow && this.ActiveRow != null)
            {
                GridRow row = this.ActiveRow;
                // The expansion state is flipped on every double-click, so a second double-click
                // collapses the row again.
                row.Expanded = !row.Expanded;
                // The handler is copied to a local, so a handler removed between the null check
                // and the call cannot cause a null call.
                System.EventHandler<RowEventArgs> handler = this.RowExpanded;
                // RowExpanded is raised only when the toggle opened the row; collapsing raises
                // nothing.
                if (row.Expanded && handler != null)
                {
                    handler(this, new RowEventArgs(row));
                }
            }
        }

        /// <summary>Adds a condition that formats the cells of a column.</summary>
        /// <param name="condition">The condition.</param>
        public void AddColumnCondition(GridColumnCondition condition)
        {
            this.columnConditions.Add(condition);
            // Invalidate forces a repaint, so the new condition shows without waiting for other
            // changes.
            this.grid.Invalidate();
        }

        partial void OnConditionalCellFormatting(GridColumn column, GridRow row, DataGridViewCellFormattingEventArgs e)
        {
            foreach (GridColumnCondition condition in this.columnConditions)
            {
                // Only conditions carrying a data alignment take part; the row test comes last, so
                // IsMetBy runs only for this column's conditions. The vertical position is always
                // fixed to middle.
                if (condition.Column == column && condition.FormattingObject.DataAlignment.HasValue && condition.Condition.IsMetBy(row))
                {
                    e.CellStyle.Alignment = GridColumn.ToContentAlignment(condition.FormattingObject.DataAlignment.Value, VerticalAlignment.Middle);
                }
            }
        }

        partial void GetConditionalCellImage(GridColumn column, GridRow row, ref Image image, ref Alignment imageAlignment)
        {
            foreach (GridColumnCondition condition in this.columnConditions)
            {
                // Image and alignment are passed by ref, so they keep the caller's values when no
                // condition matches. The last matching condition with an image sets both.
                if (condition.Column == column && condition.FormattingObject.Image != null && condition.Condition.IsMetBy(row))
                {
                    image = condition.FormattingObject.Image;
                    imageAlignment = condition.FormattingObject.ImageAlignment;
                }
            }
        }
    }
}
