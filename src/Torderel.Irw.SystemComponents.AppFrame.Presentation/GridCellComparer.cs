/*
 * Orders grid cells by the values in their rows. It walks the sort columns in dictionary
 * enumeration order, and the first column whose values differ decides the result, negated when
 * that column is descending. Values wrapped in ISingleValue are unwrapped first. Null and DBNull
 * rank below every other value.
 */
namespace Torderel.Irw.SystemComponents.AppFrame.Presentation
{
    using System;
    using System.Collections;
    using System.Collections.Generic;
    using System.ComponentModel;
    using Infragistics.Win.UltraWinGrid;
    using Torderel.Framework.Dataelements;

    public class GridCellComparer : IComparer
    {
        private readonly IDictionary<string, ListSortDirection> sortInfo;

        public GridCellComparer(IDictionary<string, ListSortDirection> sortFields)
        {
            this.sortInfo = sortFields;
        }

        public int Compare(object x, object y)
        {
            int result = 0;
            // Both arguments must be UltraGridCell instances, because any other type fails this
            // cast.
            UltraGridRow xRow = ((UltraGridCell)x).Row;
            UltraGridRow yRow = ((UltraGridCell)y).Row;

            // An empty sort dictionary skips the loop, so every pair compares as 0.
            foreach (string key in this.sortInfo.Keys)
            {
                UltraGridColumn xColumn = xRow.Band.Columns[key];
                UltraGridColumn yColumn = yRow.Band.Columns[key];

                object value1 = xRow.GetCellValue(xColumn);
                object value2 = yRow.GetCellValue(yColumn);

                // Unwrapping means two wrappers are compared by their typed contents rather than
                // by the wrapper objects.
                ISingleValue sv = value1 as ISingleValue;
                if (sv != null)
                {
                    value1 = sv.TypedInternalValue;
                }

                sv = value2 as ISingleValue;
                if (sv != null)
                {
                    value2 = sv.TypedInternalValue;
                }

                // Null and DBNull are equal to each other and rank below any real value. Ascending
                // order therefore puts empty cells first, and the descending flip below moves them
                // last.
                if ((value1 == null) || (value1 == DBNull.Value))
                {
                    if ((value2 == null) || (value2 == DBNull.Value))
                    {
                        result = 0;
                    }
                    else
                    {
                        result = -1;
                    }
                }
                else
                {
                    if ((value2 == null) || (value2 == DBNull.Value))
                    {
                        result = 1;
                    }
                    else
                    {
                        // The invariant comparer relies on the first value's IComparable. Values
                        // of mismatched types can make it throw ArgumentException.
                        result = Comparer.DefaultInvariant.Compare(value1, value2);
                    }
                }

                if (result != 0)
                {
                    if (this.sortInfo[key] == ListSortDirection.Descending)
                    {
                        result *= -1;
                    }

                    // Stopping at the first non-zero result makes later columns act only as
                    // tie-breakers. If every column ties, the result stays 0.
                    break;
                }
            }

            return result;
        }
    }
}
