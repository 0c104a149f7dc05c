using Torderel.Framework.PresentationModel.SmartParts;

namespace Torderel.Framework.Windows.Controls
{
    /// <summary>
    ///     The grid's ties to the smart parts: double-click action and formatting conditions.
    /// </summary>
    public partial class ExtendedGrid
    {
        private readonly System.Collections.Generic.List<GridColumnCondition> columnConditions = new System.Collections.Generic.List<GridColumnCondition>();

        /// <summary>Gets or sets what a double-click on a row does besides raising <see cref="DoubleClickSelectedRow"/>.</summary>
        public DoubleClickRowAction DoubleClickRowAction { get; set; }

        partial void OnRowDoubleClicked()
        {
            System.Windows.Forms.Form form = this.FindForm();
            if (this.DoubleClickRowAction == DoubleClickRowAction.AcceptDialog && form != null && form.Modal)
            {
                // The double-clicked row is the choice: the dialog closes as accepted.
                form.DialogResult = System.Windows.Forms.DialogResult.OK;
            }
        }

        /// <summary>Adds a condition that formats the cells of a column.</summary>
        /// <param name="condition">The condition.</param>
        public void AddColumnCondition(GridColumnCondition condition)
        {
            this.columnConditions.Add(condition);
            this.grid.Invalidate();
        }
    }
}
