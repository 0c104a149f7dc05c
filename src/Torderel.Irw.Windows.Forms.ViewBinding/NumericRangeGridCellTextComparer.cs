using System;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using Torderel.Framework.Diagnostics;
using Torderel.Framework.Windows.Controls;

namespace Torderel.Irw.Windows.Forms.ViewBinding
{
	/// <summary>
	/// This class provides the numeric range grid cell text comparer.
	/// </summary>
	/// <remarks>
	/// <example>
	/// If the from property has the number 500 and the target 501, it is found, if the user searches by typing 5. Currently this means that only the start of the from property is taken into account. But this should also be true for following values: e.g. if the user input is 55 and the from value is 50 then this value should only be found, if the to value is greater than or equal to 55. Including this second from value, this matching role isn't really a starts with.
	/// TFS TrackingItem ID#176614: Incorrect text matching on ExtendedGrid.
	/// </example>
	/// </remarks>
	public class NumericRangeGridCellTextComparer : DefaultStartsWithGridCoordinateTextComparer
	{
		#region Construction
		/// <summary>
		/// Initializes a new instance of the <see cref="NumericRangeGridCellTextComparer"/> class.
		/// </summary>
		/// <param name="fromPropertyName">Name of the from property.</param>
		/// <param name="toPropertyName">Name of the to property.</param>
		public NumericRangeGridCellTextComparer(string fromPropertyName, string toPropertyName)
		{
			this.fromPropertyName = fromPropertyName;
			this.toPropertyName = toPropertyName;
		}
		#endregion Construction
		#region Methods
		/// <summary>
		/// Compares the specified GridCell with the search text.
		/// </summary>
		/// <param name="gridCell">The grid cell.</param>
		/// <param name="searchText">The seach text.</param>
		/// <returns>
		/// If search text is found within and to the specified grid cell, <c>true</c>; otherwise <c>false</c>.
		/// </returns>
		[SuppressMessage("Microsoft.Design", "CA1062:Validate arguments of public methods", MessageId = "0")]
		public override GridCellTextComparerResult Compare(GridCell gridCell, string searchText)
		{
			Guard.ArgumentNotNull(gridCell, "gridCell");

			try
			{
				// The row and column are stored so the string overload can read the row's data
				// object during this call.
				this.currentGridCoordinate = new GridCoordinate(gridCell.GridRow, gridCell.GridColumn);

				return base.Compare(gridCell, searchText);
			}
			finally
			{
				// The coordinate is cleared in finally, so a later call without a coordinate uses
				// the plain starts-with rule.
				this.currentGridCoordinate = null;
			}
		}

		/// <summary>
		/// Compares the specified grid coordinate.
		/// </summary>
		/// <param name="gridCoordinate">The grid coordinate.</param>
		/// <param name="searchRequest">The search request.</param>
		/// <returns>
		/// The result.
		/// </returns>
		public override GridCoordinateTextComparerResult Compare(GridCoordinate gridCoordinate, IExtendedGotoSearchRequest searchRequest)
		{
			try
			{
				this.currentGridCoordinate = gridCoordinate;

				return base.Compare(gridCoordinate, searchRequest);
			}
			finally
			{
				this.currentGridCoordinate = null;
			}
		}

		/// <summary>
		/// Compares the specified normalized value with the specified normalized search text.
		/// </summary>
		/// <param name="normalizedValue">The normalized value.</param>
		/// <param name="normalizedFormattedValue">The normalized formatted value.</param>
		/// <param name="normalizedSearchText">The normalized search text.</param>
		/// <returns><c>true</c> if the normalized value start with the specified normalized search text, otherwise <c>false</c>.</returns>
		[SuppressMessage("Microsoft.Design", "CA1062:Validate arguments of public methods", MessageId = "0")]
		[SuppressMessage("Microsoft.Design", "CA1062:Validate arguments of public methods", MessageId = "2")]
		public override bool Compare(string normalizedValue, string normalizedFormattedValue, string normalizedSearchText)
		{
			// Handling from properties.
			if (this.currentGridCoordinate != null)
			{
				// Only the from column gets range matching. With a coordinate on any other column,
				// including the to column, the result is always false, so a row matches only
				// through its from cell.
				if (this.currentGridCoordinate.ColumnKey == this.fromPropertyName)
				{
					Guard.ArgumentNotNull(normalizedValue, "normalizedValue");
					Guard.ArgumentNotNull(normalizedSearchText, "normalizedSearchText");

					// A search text longer than the value cannot be a prefix of it.
					if (normalizedValue.Length < normalizedSearchText.Length)
					{
						return false;
					}

					decimal normalizedValueNumber;
					decimal normalizedSearchTextNumber;

					// Both texts are parsed with the invariant culture. If either does not parse,
					// the method falls through to base.Compare. Example: from "500", search "55"
					// gives a prefix of "50", which is 50, and a search value of 55.
					if (Decimal.TryParse(normalizedValue.Substring(0, normalizedSearchText.Length), NumberStyles.Any, CultureInfo.InvariantCulture, out normalizedValueNumber)
						&& Decimal.TryParse(normalizedSearchText, NumberStyles.Any, CultureInfo.InvariantCulture, out normalizedSearchTextNumber))
					{
						// The to value is read from the row's data object through the to column's
						// property descriptor, not from a displayed cell.
						var toPropertyGridColumn = this.currentGridCoordinate.Column.ExtendedGrid.GetColumn(this.currentGridCoordinate.Column.BandIndex, this.toPropertyName);
						var toPropertyValue = toPropertyGridColumn.ResolvedPropertyDescriptor.GetValue(this.currentGridCoordinate.ListObject);

						// A null to value becomes an empty string, so any non-empty search fails
						// the length check below.
						string normalizedToPropertyValue = string.Empty;

						if (toPropertyValue != null)
						{
							normalizedToPropertyValue = toPropertyValue.ToString();
						}

						if (normalizedSearchText.Length > normalizedToPropertyValue.Length)
						{
							return false;
						}

						decimal normalizedToPropertyValueNumber;

						if (normalizedToPropertyValue.Length >= normalizedSearchText.Length
							&& Decimal.TryParse(normalizedToPropertyValue.Substring(0, normalizedSearchText.Length), NumberStyles.Any, CultureInfo.InvariantCulture, out normalizedToPropertyValueNumber))
						{
							// Both bounds are inclusive. With from 500 and to 549, searching "52"
							// gives 50 ≤ 52 ≤ 54 and matches. Searching "55" gives 55 > 54 and
							// does not match.
							return normalizedSearchTextNumber >= normalizedValueNumber && normalizedSearchTextNumber <= normalizedToPropertyValueNumber;
						}
					}
				}
				else
				{
					return false;
				}
			}

			// This line is reached when there is no coordinate, or when a prefix on the from
			// column did not parse.
			return base.Compare(normalizedValue, normalizedFormattedValue, normalizedSearchText);
		}
		#endregion Methods
		#region Private Variables
		/// <summary>
		/// These fields are set only for the duration of one Compare call.
		/// </summary>
		private GridCoordinate currentGridCoordinate;
		private readonly string fromPropertyName;
		private readonly string toPropertyName;
		#endregion Private Variables
	}
}
