using Torderel.Framework.PresentationModel.SmartParts;

namespace Torderel.Framework.Windows.Controls
{
    /// <summary>
    ///     The grid's ties to the smart parts: column fitting, double-click action and formatting conditions.
    /// </summary>
    public partial class ExtendedGrid
    {
        private readonly System.Collections.Generic.List<GridColumnCondition> columnConditions = new System.Collections.Generic.List<GridColumnCondition>();

        /// <summary>Gets or sets how the columns fill the grid's width.</summary>
        public AutoFitStyle AutoFitStyle
        {
            get
            {
                return this.autoFitStyle;
            }

            set
            {
                this.autoFitStyle = value;
                this.grid.AutoSizeColumnsMode = value == AutoFitStyle.ResizeAllColumns
                    ? System.Windows.Forms.DataGridViewAutoSizeColumnsMode.Fill
                    : System.Windows.Forms.DataGridViewAutoSizeColumnsMode.None;
                this.ApplyAutoFit();
            }
        }

        private AutoFitStyle autoFitStyle;

        /// <summary>Gets or sets what a double-click on a row does besides raising <see cref="DoubleClickSelectedRow"/>.</summary>
        public DoubleClickRowAction DoubleClickRowAction { get; set; }

        /// <summary>Adds a condition that formats the cells of a column.</summary>
        /// <param name="condition">The condition.</param>
        public void AddColumnCondition(GridColumnCondition condition)
        {
            this.columnConditions.Add(condition);
            this.grid.Invalidate();
        }

        partial void OnRebound()
        {
            this.ApplyAutoFit();
        }

        private void ApplyAutoFit()
        {
            if (this.autoFitStyle == AutoFitStyle.ExtendLastColumn)
            {
                System.Windows.Forms.DataGridViewColumn last = this.grid.Columns.GetLastColumn(System.Windows.Forms.DataGridViewElementStates.Visible, System.Windows.Forms.DataGridViewElementStates.None);
                if (last != null)
                {
                    last.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
                }
            }
        }
    }
}
