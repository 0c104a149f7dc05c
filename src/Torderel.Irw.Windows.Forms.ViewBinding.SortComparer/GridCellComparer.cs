/*
 * Orders grid cells by values read from each cell's row, not from the cell itself, walking the
 * sort fields in the order the dictionary enumerates its keys. The first field whose values differ
 * decides the result, negated when that field sorts descending. Null and DBNull values sort before
 * any other value, and ISingleValue wrappers are compared by their typed inner value.
 */
using Torderel.Framework.Dataelements;
using Infragistics.Win.UltraWinGrid;
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;

namespace Torderel.Irw.Windows.Forms.ViewBinding.SortComparer
{
	public class GridCellComparer : IComparer
	{
		public GridCellComparer(IDictionary<string, ListSortDirection> sortFields)
		{
			sortInfo = sortFields;
		}

		private IDictionary<string, ListSortDirection> sortInfo;

		[SuppressMessage("Microsoft.Performance", "CA1800:DoNotCastUnnecessarily", Justification = "The same casts are in different if-branches.")]
		public int Compare(Object x, Object y)
		{
			int result = 0;

			// Both arguments must be UltraGridCell instances; only their rows matter, so any cell
			// of a row gives the same ordering.
			UltraGridRow xRow = ((UltraGridCell)x).Row;
			UltraGridRow yRow = ((UltraGridCell)y).Row;
			foreach (string key in sortInfo.Keys)
			{
				UltraGridColumn xColumn = xRow.Band.Columns[key];
				UltraGridColumn yColumn = yRow.Band.Columns[key];


				object xVal = xRow.GetCellValue(xColumn);
				object yVal = yRow.GetCellValue(yColumn);
				// Unwrapping lets wrapped values compare as their underlying typed values rather
				// than as wrapper objects.
				var xSingleVal = xVal as ISingleValue;
				if (xSingleVal != null)
				{
					xVal = xSingleVal.TypedInternalValue;
				}
				var ySingleVal = yVal as ISingleValue;
				if (ySingleVal != null)
				{
					yVal = ySingleVal.TypedInternalValue;
				}

				// A null or DBNull side is always smaller, so null against 5 gives -1 and 5
				// against null gives 1.
				if (xVal == null || xVal == DBNull.Value)
				{
					if (yVal == null || yVal == DBNull.Value)
					{
						result = 0;			// Both null
					}
					else
					{
						result = -1;		// xval is null, so it is less
					}
				}
				else
				{
					if (yVal == null || yVal == DBNull.Value)
					{
						result = 1;  		// yval is null, so it is less
					}
					else
					{
						result = Comparer.DefaultInvariant.Compare(xVal, yVal);
					}
				}

				// With fields A then B, rows (1,9) and (1,3) tie on A and B decides 1; if B is
				// descending the result becomes -1. All ties return 0.
				if (result != 0)
				{
					if (sortInfo[key] == ListSortDirection.Descending)
					{
						result = -result;
					}
					break;
				}
			}
			return result;
		}
	}
}
