using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Windows.Forms;
using Infragistics.Win.UltraWinGrid;

namespace Torderel.Irw.Windows.Forms.ViewBinding
{
    /// <summary>
    /// This class compare and sort the columns of the StapelNr.
    /// </summary>
    [SuppressMessage("Microsoft.Naming", "CA1709:IdentifiersShouldBeCasedCorrectly", MessageId = "Nr")]
    public class ComparerStapelNr : IComparer
    {
        private string col;
        private SortOrder sortOrder;

        /// <summary>
        /// Initializes a new instance of the <see cref="ComparerStapelNr"/> class.
        /// </summary>
        /// <param name="column">The column.</param>
        /// <param name="sortOrder">The sort order.</param>
        public ComparerStapelNr(string column, SortOrder sortOrder)
        {
            this.col = column;
            this.sortOrder = sortOrder;
        }

        /// <summary>
        /// Compares two objects and returns a value indicating whether one is less than, equal to, or greater than the other.
        /// </summary>
        /// <param name="x">The first object to compare.</param>
        /// <param name="y">The second object to compare.</param>
        /// <returns>Less than 0 if x is less than y.0 if x equals y. Greater than 0 if x is greater than y.</returns>
        [SuppressMessage("Microsoft.Performance", "CA1800:DoNotCastUnnecessarily")]
        [SuppressMessage("Microsoft.Design", "CA1062:ValidateArgumentsOfPublicMethods")]
        [SuppressMessage("Microsoft.Globalization", "CA1305:SpecifyIFormatProvider", MessageId = "System.Int64.Parse(System.String)")]
        public int Compare(object x, object y)
        {
            int c = 0;

            // Both arguments must be UltraGridCell; any other type throws InvalidCastException.
            UltraGridRow xrow = ((UltraGridCell)x).Row;
            UltraGridRow yrow = ((UltraGridCell)y).Row;

            UltraGridColumn xColumn = xrow.Band.Columns[col];
            UltraGridColumn yColumn = yrow.Band.Columns[col];

            string xText = xrow.GetCellText(xColumn);
            string yText = yrow.GetCellText(yColumn);

            // Empty text sorts before non-empty text in ascending order, and two empty texts are
            // equal.
            if (xText == null || string.IsNullOrEmpty(xText))
            {
                if (yText == null || string.IsNullOrEmpty(yText))
                {
                    c = 0;
                }
                else
                {
                    c = -1;
                }
            }
            else if (yText == null || string.IsNullOrEmpty(yText))
            {
                c = 1;
            }
            else
            {
                char[] separatingChars = { '-', '/' };

                // The text must split into at least three parts on '-' or '/'; fewer parts make
                // the index access throw.
                IList<string> xlist = xText.Split(separatingChars, StringSplitOptions.RemoveEmptyEntries);
                // Example: "12-03-0007" becomes the key "0312/0007". The keys are compared as
                // invariant-culture strings, not numbers, so each part needs a fixed width to
                // order correctly.
                string xDate = xlist[1] + xlist[0] + "/" + xlist[2];
                IList<string> ylist = yText.Split(separatingChars, StringSplitOptions.RemoveEmptyEntries);
                string yDate = ylist[1] + ylist[0] + "/" + ylist[2];

                c = System.Collections.Comparer.DefaultInvariant.Compare(xDate, yDate);
            }

            // Descending flips the sign, which also moves empty cells to the end.
            if (c != 0 && sortOrder == SortOrder.Descending)
            {
                c *= -1;
            }

            return c;
        }
    }
}
