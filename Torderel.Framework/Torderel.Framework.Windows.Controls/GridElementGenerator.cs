using System;
using System.Windows.Forms;
using Infragistics.Win.UltraWinGrid;

namespace Torderel.Framework.Windows.Controls
{
    /// <summary>
    ///     Gets the framework rows and columns (<see cref="GridRow"/>, <see cref="GridColumn"/>) of the rows and
    ///     columns of the grid inside an <see cref="ExtendedGrid"/>.
    /// </summary>
    public static class GridElementGenerator
    {
        /// <summary>Gets the framework row of a grid row, or null when the grid is not inside an extended grid.</summary>
        /// <param name="row">The grid row.</param>
        /// <returns>The framework row.</returns>
        public static GridRow GetGridRow(UltraGridRow row)
        {
            DataGridView view = GetView(row == null ? null : row.Band);
            ExtendedGrid extendedGrid = view == null ? null : view.Parent as ExtendedGrid;
            if (extendedGrid == null || row.ListIndex < 0 || row.ListIndex >= view.Rows.Count)
            {
                return null;
            }

            return extendedGrid.GetGridRow(view.Rows[row.ListIndex]);
        }

        /// <summary>Gets the framework column of a grid column, or null when the grid is not inside an extended grid.</summary>
        /// <param name="column">The grid column.</param>
        /// <returns>The framework column.</returns>
        public static GridColumn GetGridColumn(UltraGridColumn column)
        {
            DataGridView view = GetView(column == null ? null : column.Band);
            ExtendedGrid extendedGrid = view == null ? null : view.Parent as ExtendedGrid;
            if (extendedGrid == null)
            {
                return null;
            }

            foreach (DataGridViewColumn gridColumn in view.Columns)
            {
                if (string.Equals(gridColumn.DataPropertyName, column.Key, StringComparison.OrdinalIgnoreCase)
                    || string.Equals(gridColumn.Name, column.Key, StringComparison.OrdinalIgnoreCase))
                {
                    return extendedGrid.GetGridColumn(gridColumn);
                }
            }

            return null;
        }

        private static DataGridView GetView(UltraGridBand band)
        {
            return band == null || band.Layout == null ? null : band.Layout.Grid;
        }
    }
}
