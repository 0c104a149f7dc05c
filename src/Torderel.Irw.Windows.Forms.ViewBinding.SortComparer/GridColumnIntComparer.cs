using System;
using System.Collections;
using Infragistics.Win.UltraWinGrid;

namespace Torderel.Irw.Windows.Forms.ViewBinding.SortComparer
{
    /// <summary>
    /// Sortierung einer Spalte im UltraWinGrid eines Int Typs.
    /// </summary>
    public sealed class GridColumnIntComparer : IComparer
    {
        /// <summary>
        /// Only Descending flips the result; Ascending and None both leave it as computed.
        /// </summary>
        private System.Windows.Forms.SortOrder sortOrder;
        private string col;

        /// <summary>
        /// Initializes a new instance of the <see cref="GridColumnIntComparer"/> class.
        /// </summary>
        /// <param name="column">The column.</param>
        /// <param name="sortOrder">The sort order.</param>
        public GridColumnIntComparer(string column, System.Windows.Forms.SortOrder sortOrder)
        {
            this.col = column;
            this.sortOrder = sortOrder;
        }

        /// <summary>
        /// Compares two objects and returns a value indicating whether one is less than, equal to, or greater than the other.
        /// </summary>
        /// <param name="x">The first object to compare.</param>
        /// <param name="y">The second object to compare.</param>
        /// <returns>
        /// 	<para>Value</para>
        /// 	<para>Meaning</para>
        ///     <para>Less than zero</para>
        /// 	<para><paramref name="x"/> is less than <paramref name="y"/>. </para>
        /// 	<para>Zero</para>
        /// 	<para><paramref name="x"/> equals <paramref name="y"/>. </para>
        /// 	<para>Greater than zero</para>
        /// 	<para><paramref name="x"/> is greater than <paramref name="y"/>. </para>
        /// </returns>
        public int Compare(object x, object y)
        {
            int ret = 0;
            UltraGridRow xRow = ((UltraGridCell)x).Row;
            UltraGridRow yRow = ((UltraGridCell)y).Row;

            // The column is looked up by key in each row's own band, so both cells must come from
            // bands that contain this key.
            UltraGridColumn xCol = xRow.Band.Columns[this.col];
            UltraGridColumn yCol = yRow.Band.Columns[this.col];

            object xValue = xRow.GetCellValue(xCol);
            object yValue = yRow.GetCellValue(yCol);
            // Null and DBNull count as equal to each other and as smaller than any number, so
            // empty cells come first in ascending order.
            if (xValue == null || xValue is DBNull)
            {
                if (yValue == null || yValue is DBNull)
                {
                    ret = 0;
                }
                else
                {
                    ret = -1;
                }
            }
            else
            {
                if (yValue == null || yValue is DBNull)
                {
                    ret = 1;
                }
                else
                {
                    // Unboxing requires the cell value to be a boxed int; a long or short value
                    // here throws InvalidCastException.
                    int x1 = (int)xValue;
                    int y1 = (int)yValue;
                    if (x1 > y1)
                    {
                        ret = 1;
                    }
                    else if (x1 < y1)
                    {
                        ret = -1;
                    }
                    else
                    {
                        ret = 0;
                    }
                }
            }

            // Inverting only non-zero results keeps equal rows equal, and empty cells move to the
            // end when sorting descending.
            if (ret != 0 && sortOrder == System.Windows.Forms.SortOrder.Descending)
            {
                ret = ret * -1;
            }

            return ret;
        }
    }
}
