using System;
using System.Collections;
using System.Diagnostics.CodeAnalysis;
using System.Windows.Forms;
using Infragistics.Win.UltraWinGrid;

namespace Torderel.Irw.Windows.Forms.ViewBinding.SortComparer
{
    /// <summary>
    /// Provides a method for sorting two values in an IComparer object.
    /// </summary>
    public sealed class GridColumnDBNullComparer : IComparer
    {
        /// <summary>
        /// The column is looked up by key in each row's own band, so cells of different bands
        /// compare by the same column key.
        /// </summary>
        private string col;
        private SortOrder sortOrder;

        /// <summary>
        ///   Initializes a new instance of the <see cref="GridColumnDBNullComparer"/> class.
        /// </summary>
        /// <param name="column"></param>
        /// <param name="sortOrder">The sort order.</param>
        public GridColumnDBNullComparer(string column, SortOrder sortOrder)
        {
            this.col = column;
            this.sortOrder = sortOrder;
        }

        #region IComparer Members

        /// <summary>
        /// Compares two values returning an indication of their relative sort order.
        /// </summary>
        /// <param name="x">first value to compare</param>
        /// <param name="y">second value to compare</param>
        /// <returns>
        /// LessThanZero - x is less than y.
        /// Zero - x equals y.
        /// GreaterThanZero - x is greater than y.
        /// </returns>
        [SuppressMessage("Microsoft.Design", "CA1062:ValidateArgumentsOfPublicMethods", Justification = "Parameter validated by the UltraGrid")]
        [SuppressMessage("Microsoft.Globalization", "CA1305:SpecifyIFormatProvider", MessageId = "System.Int64.Parse(System.String)"), SuppressMessage("Microsoft.Performance", "CA1800:DoNotCastUnnecessarily")]
        public int Compare(Object x, Object y)
        {
            int result = 0;
            UltraGridRow row1 = ((UltraGridCell)x).Row;
            UltraGridRow row2 = ((UltraGridCell)y).Row;
            UltraGridColumn column1 = row1.Band.Columns[col];
            UltraGridColumn column2 = row2.Band.Columns[col];

            Object value1 = row1.GetCellValue(column1);
            Object value2 = row2.GetCellValue(column2);

            // Null and DBNull sort as equal and below every value, before the direction is
            // applied; descending order puts them last.
            if (value1 == null || value1 is DBNull)
            {
                if (value2 == null || value2 is DBNull)
                {
                    result = 0;
                }
                else
                {
                    result = -1;
                }
            }
            else if (value2 == null || value2 is DBNull)
            {
                result = 1;
            }
            else
            {
                // Unboxing requires byte values; any other non-null type throws
                // InvalidCastException.
                var b1 = (byte)value1;
                var b2 = (byte)value2;

                if (b1 > b2)
                {
                    result = 1;
                }
                else if (b1 < b2)
                {
                    result = -1;
                }
                else
                {
                    result = 0;
                }
            }

            // The grid asks for direction through sortOrder; reversing only non-zero results keeps
            // ties equal.
            if (result != 0 && sortOrder == SortOrder.Descending)
            {
                result *= -1;
            }

            return result;
        }
        #endregion
    }
}
