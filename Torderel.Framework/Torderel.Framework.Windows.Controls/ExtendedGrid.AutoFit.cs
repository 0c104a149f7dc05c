/*
 * Keeps the inner DataGridView's column sizing in step with the chosen AutoFitStyle. Setting the
 * property switches grid-wide fill on or off and then reapplies the per-column rule. OnRebound
 * reapplies that rule after a rebind, and ApplyAutoFit acts only for ExtendLastColumn, where the
 * last visible column absorbs the spare width.
 */
namespace Torderel.Framework.Windows.Controls
{
    /// <summary>
    ///     How the grid's columns fill its width.
    /// </summary>
    public partial class ExtendedGrid
    {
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
                // Only ResizeAllColumns turns on grid-wide Fill; every other style sets None,
                // which leaves ExtendLastColumn to ApplyAutoFit.
                this.grid.AutoSizeColumnsMode = value == AutoFitStyle.ResizeAllColumns
                    ? System.Windows.Forms.DataGridViewAutoSizeColumnsMode.Fill
                    : System.Windows.Forms.DataGridViewAutoSizeColumnsMode.None;
                this.ApplyAutoFit();
            }
        }

        private AutoFitStyle autoFitStyle;

        partial void OnRebound()
        {
            // Reapplying after a rebind makes the fill mode reach the last visible column of the
            // columns present now.
            this.ApplyAutoFit();
        }

        private void ApplyAutoFit()
        {
            if (this.autoFitStyle == AutoFitStyle.ExtendLastColumn)
            {
                // Including Visible and excluding nothing picks the rightmost visible column in
                // display order; the result is null when no column is visible.
                System.Windows.Forms.DataGridViewColumn last = this.grid.Columns.GetLastColumn(System.Windows.Forms.DataGridViewElementStates.Visible, System.Windows.Forms.DataGridViewElementStates.None);
                if (last != null)
                {
                    last.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
                }
            }
        }
    }
}
