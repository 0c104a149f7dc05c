/*
 * Sorts UltraWinGrid cells with IComparer classes that read a column value from each cell's row
 * and return a signed result. The internal-value comparer unwraps ISingleValue data elements to
 * their typed internal value and ranks null and DBNull below any value. It compares the rest with
 * the invariant comparer and negates the result for descending order. The month-name and
 * short-value comparers unbox the value as short and choose the direction from the sort order. The
 * image comparer subtracts the Int32 conversions of the cells' own values and treats any failure
 * as equal.
 */
using System;
using System.Collections;
using System.Diagnostics.CodeAnalysis;
using Torderel.Framework.Dataelements;
using Infragistics.Win.UltraWinGrid;

namespace Torderel.Irw.Windows.Forms.ViewBinding.SortComparer
{
    /// <summary>
    /// Vergleicht die InternalValueProperties der Datenelementklassen
    /// </summary>
    public class GridColumnInternalValueComparer : IComparer
    {
        /// <summary>
        /// Only Descending changes the result; Ascending and None both keep the natural order.
        /// </summary>
        System.Windows.Forms.SortOrder sortOrder;
        /// <summary>
        /// The key is looked up in each row's band, so the compared values come from this column
        /// even when the passed cells belong to another column.
        /// </summary>
        private string col;

        /// <summary>
        /// Initializes a new instance of the <see cref="GridColumnIntComparer"/> class.
        /// </summary>
        /// <param name="column">The column.</param>
        /// <param name="sortOrder">The sort order.</param>
        public GridColumnInternalValueComparer(string column, System.Windows.Forms.SortOrder sortOrder)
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
        [SuppressMessage("Microsoft.Performance", "CA1800:DoNotCastUnnecessarily")]
        [SuppressMessage("Microsoft.Globalization", "CA1305:SpecifyIFormatProvider", MessageId = "System.Int64.Parse(System.String)")]
        [SuppressMessage("Microsoft.Design", "CA1062:ValidateArgumentsOfPublicMethods")]
        public int Compare(object x, object y)
        {
            int ret = 0;
            UltraGridRow xRow = ((UltraGridCell)x).Row;
            UltraGridRow yRow = ((UltraGridCell)y).Row;

            // Each row resolves the key in its own band, so rows from different bands can be
            // compared as long as both bands have this column.
            UltraGridColumn xCol = xRow.Band.Columns[this.col];
            UltraGridColumn yCol = yRow.Band.Columns[this.col];

            object xValue = xRow.GetCellValue(xCol);
            object yValue = yRow.GetCellValue(yCol);

            // Datenelement -> zugehöriges InternalValue nehmen
            ISingleValue valElemX = xValue as ISingleValue;
            // Unwrapping before the null test lets a data element whose internal value is null
            // sort together with empty cells.
            if (valElemX != null) { xValue = valElemX.TypedInternalValue; }

            ISingleValue valElemY = yValue as ISingleValue;
            if (valElemY != null) { yValue = valElemY.TypedInternalValue; }

            // Empty values sort first: x null and y 5 gives -1, and two empty cells compare equal.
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
                    // Strings compare under invariant-culture rules; other values go through their
                    // IComparable implementation.
                    ret = Comparer.DefaultInvariant.Compare(xValue, yValue);
                }
            }

            // Skipping zero keeps equal rows equal. The results of the null branches are flipped
            // too, which moves empty cells to the end in descending order, e.g. x null and y 5
            // becomes 1.
            if (ret != 0 && sortOrder == System.Windows.Forms.SortOrder.Descending)
            {
                ret = ret * -1;
            }

            return ret;
        }
    }
    /// <summary>
    /// Compares short values of the named column, read straight from the row's cells. The sort
    /// order is applied inside the comparison, not by negating a result.
    /// </summary>
    public class GridColumnMonthNameComparer : IComparer
    {
        private string col;
        private System.Windows.Forms.SortOrder sortOrder;

        public GridColumnMonthNameComparer(string column, System.Windows.Forms.SortOrder sortOrder)
        {
            this.col = column;
            this.sortOrder = sortOrder;
        }

        [SuppressMessage("Microsoft.Design", "CA1062:ValidateArgumentsOfPublicMethods")]
        [SuppressMessage("Microsoft.Globalization", "CA1305:SpecifyIFormatProvider", MessageId = "System.Int64.Parse(System.String)")]
        [SuppressMessage("Microsoft.Performance", "CA1800:DoNotCastUnnecessarily")]
        public int Compare(object x, object y)
        {
            var xCell = (UltraGridCell)x;
            var yCell = (UltraGridCell)y;

            UltraGridRow xRow = xCell.Row;
            UltraGridRow yRow = yCell.Row;

            // The unboxing cast needs a boxed Int16; an Int32, a DBNull or a null value throws
            // instead of sorting.
            short xValue = (short)xRow.Cells[this.col].Value;
            short yValue = (short)yRow.Cells[this.col].Value;

            // Ascending returns -1 when y is larger and otherwise x.CompareTo(y), so x 3, y 7
            // gives -1 and x 7, y 3 gives a positive value. Any other order, None included,
            // mirrors this, so x 3, y 7 gives 1.
            if (this.sortOrder == System.Windows.Forms.SortOrder.Ascending)
            {
                if (yValue.CompareTo(xValue) > 0)
                {
                    return -1;
                }
                else
                {
                    return xValue.CompareTo(yValue);
                }
            }
            else
            {
                if (yValue.CompareTo(xValue) > 0)
                {
                    return 1;
                }
                else
                {
                    return yValue.CompareTo(xValue);
                }
            }
        }
    }


    /// <summary>
    /// Kurznamen MIT Codewert
    /// "Shortvalue" für MonatCombobox
    /// </summary>
    public sealed class GridColumnShotValueComparer : IComparer
    {
        private string col;
        private System.Windows.Forms.SortOrder sortOrder;

        public GridColumnShotValueComparer(string column, System.Windows.Forms.SortOrder sortOrder)
        {
            this.col = column;
            this.sortOrder = sortOrder;
        }

        [SuppressMessage("Microsoft.Design", "CA1062:ValidateArgumentsOfPublicMethods")]
        [SuppressMessage("Microsoft.Globalization", "CA1305:SpecifyIFormatProvider", MessageId = "System.Int64.Parse(System.String)")]
        [SuppressMessage("Microsoft.Performance", "CA1800:DoNotCastUnnecessarily")]
        public int Compare(object x, object y)
        {
            var xCell = (UltraGridCell)x;
            var yCell = (UltraGridCell)y;

            UltraGridRow xRow = xCell.Row;
            UltraGridRow yRow = yCell.Row;

            // Same logic as GridColumnMonthNameComparer: values must be boxed shorts, and any
            // order but Ascending sorts the largest first.
            short xValue = (short)xRow.Cells[col].Value;
            short yValue = (short)yRow.Cells[col].Value;

            if (sortOrder == System.Windows.Forms.SortOrder.Ascending)
            {
                if (yValue.CompareTo(xValue) > 0)
                {
                    return -1;
                }
                else
                {
                    return xValue.CompareTo(yValue);
                }
            }
            else
            {
                if (yValue.CompareTo(xValue) > 0)
                {
                    return 1;
                }
                else
                {
                    return yValue.CompareTo(xValue);
                }
            }
        }
    }
    #region Sortmethode ValueList - Image
    /// <summary>
    /// Sortierung der DropDownList wenn nur die Bilder angezeigt wiorden
    /// </summary>
    public class GridColumnValueListImageComparer : IComparer
    {
        #region IComparer Members

        /// <summary>
        /// Sortiert nach zugrunde liegenden Zahlenwerte
        /// </summary>
        /// <param name="x"></param>
        /// <param name="y"></param>
        /// <returns></returns>
        public int Compare(object x, object y)
        {
            var _return = 0;

            // Any exception, such as a null cell left by the as-cast or a value Convert.ToInt32
            // rejects, leaves the result at 0, so the pair counts as equal.
            try
            {
                var cellX = x as UltraGridCell;
                var cellY = y as UltraGridCell;
                // The cells' own values are used, not a named column; a null value converts to 0
                // and sorts with zero.
                var val1 = Convert.ToInt32(cellX.Value);
                var val2 = Convert.ToInt32(cellY.Value);
                // The sign of the difference gives the order, e.g. 2 and 5 give -3; this comparer
                // has no sort-order setting.
                _return = val1 - val2;
            }
            catch (Exception)
            {
            }

            return _return;
        }

        #endregion
    }
    #endregion Sortmethode ValueList - Image
}
