using System;
using System.Collections;
using Infragistics.Win.UltraWinGrid;

namespace Torderel.Irw.Windows.Forms.ViewBinding.SortComparer
{
    /// <summary>
    /// Sortierung einer Spalte im UltraWinGrid eines Decimal Typs.
    /// </summary>
    public sealed class GridColumnDecimalComparer : IComparer
    {
        /// <summary>
        /// There is no sort order field, so the result is always the ascending order.
        /// </summary>
        private string col;

        /// <summary>
        /// Initializes a new instance of the <see cref="GridColumnIntComparer"/> class.
        /// </summary>
        /// <param name="column">The column.</param>
        public GridColumnDecimalComparer(string column)
        {
            this.col = column;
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

            UltraGridColumn xCol = xRow.Band.Columns[this.col];
            UltraGridColumn yCol = yRow.Band.Columns[this.col];

            object xValue = xRow.GetCellValue(xCol);
            object yValue = yRow.GetCellValue(yCol);
            // A value of exactly 0 is grouped with null, DBNull and empty text. For example 0 and
            // DBNull compare as equal, and both sort below 0.01 and below -5.
            if (xValue == null || xValue is DBNull || string.IsNullOrEmpty(xValue.ToString()) || Convert.ToDecimal(xValue, System.Globalization.CultureInfo.InvariantCulture.NumberFormat) == 0)
            {
                if (yValue == null || yValue is DBNull || string.IsNullOrEmpty(yValue.ToString()) || Convert.ToDecimal(yValue, System.Globalization.CultureInfo.InvariantCulture.NumberFormat) == 0)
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
                if (yValue == null || yValue is DBNull || string.IsNullOrEmpty(yValue.ToString()) || Convert.ToDecimal(yValue, System.Globalization.CultureInfo.InvariantCulture.NumberFormat) == 0)
                {
                    ret = 1;
                }
                else
                {
                    // Both sides are converted to decimal with the invariant number format, so a
                    // string "1.5" parses as one and a half whatever the UI culture is.
                    ret = Comparer.DefaultInvariant.Compare(Convert.ToDecimal(xValue, System.Globalization.CultureInfo.InvariantCulture.NumberFormat), Convert.ToDecimal(yValue, System.Globalization.CultureInfo.InvariantCulture.NumberFormat));
                }
            }

            // No inversion happens here; the grid's own sort direction must take care of
            // descending order.
            return ret;
        }
    }
}
