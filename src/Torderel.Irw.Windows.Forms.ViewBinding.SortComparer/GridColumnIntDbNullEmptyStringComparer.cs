using System;
using System.Collections;
using System.Diagnostics.CodeAnalysis;
using Infragistics.Win.UltraWinGrid;

namespace Torderel.Irw.Windows.Forms.ViewBinding.SortComparer
{
    /// <summary>
    /// Sortiert Int Werte, berücksichtigt NULL und Leerstrings
    /// </summary>
    public sealed class GridColumnIntDbNullEmptyStringComparer : IComparer
    {
        private System.Windows.Forms.SortOrder sortOrder;
        private string col;

        /// <summary>
        /// Initializes a new instance of the <see cref="GridColumnIntComparer"/> class.
        /// </summary>
        /// <param name="column">The column.</param>
        /// <param name="sortOrder">The sort order.</param>
        public GridColumnIntDbNullEmptyStringComparer(string column, System.Windows.Forms.SortOrder sortOrder)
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
        [SuppressMessage("Microsoft.Globalization", "CA1305:SpecifyIFormatProvider", MessageId = "System.Int64.Parse(System.String)")]
        [SuppressMessage("Microsoft.Performance", "CA1800:DoNotCastUnnecessarily")]
        [SuppressMessage("Microsoft.Design", "CA1062:ValidateArgumentsOfPublicMethods")]
        public int Compare(object x, object y)
        {
            int ret = 0;
            UltraGridRow xRow = ((UltraGridCell)x).Row;
            UltraGridRow yRow = ((UltraGridCell)y).Row;

            UltraGridColumn xCol = xRow.Band.Columns[this.col];
            UltraGridColumn yCol = yRow.Band.Columns[this.col];

            object xValue = xRow.GetCellValue(xCol);
            object yValue = yRow.GetCellValue(yCol);
            // An empty ToString() result counts as empty, just like null and DBNull, so blank text
            // cells sort together with missing values.
            if (xValue == null || xValue is DBNull || string.IsNullOrEmpty(xValue.ToString()))
            {
                if (yValue == null || yValue is DBNull || string.IsNullOrEmpty(yValue.ToString()))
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
                if (yValue == null || yValue is DBNull || string.IsNullOrEmpty(yValue.ToString()))
                {
                    ret = 1;
                }
                else
                {
                    // Both values are parsed as Int64 from their text, so numeric strings
                    // compare by value, where "9" sorts before "10".
                    ret = long.Parse(xValue.ToString()).CompareTo(long.Parse(yValue.ToString()));
                }
            }

            // Descending inverts only non-zero results, so empty cells end up last while ties stay
            // ties.
            if (ret != 0 && sortOrder == System.Windows.Forms.SortOrder.Descending)
            {
                ret = ret * -1;
            }

            return ret;
        }
    }
}
