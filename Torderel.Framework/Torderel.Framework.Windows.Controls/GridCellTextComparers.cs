using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;

namespace Torderel.Framework.Windows.Controls
{
    /// <summary>
    ///     Compares a grid cell's text with a search text (the goto search).
    /// </summary>
    public interface IGridCellTextComparer
    {
        /// <summary>Compares the cell with the search text.</summary>
        /// <param name="gridCell">The cell.</param>
        /// <param name="searchText">The search text.</param>
        /// <returns>Whether and how closely the cell matches.</returns>
        GridCellTextComparerResult Compare(GridCell gridCell, string searchText);
    }

    /// <summary>
    ///     Supplies the comparer for the columns it knows; the factory asks its providers in turn.
    /// </summary>
    public interface IGridCellTextComparerProvider
    {
        /// <summary>Creates the comparer for the column.</summary>
        /// <param name="column">The column.</param>
        /// <returns>The comparer, or null when the provider does not know the column.</returns>
        IGridCellTextComparer CreateGridCellTextComparer(GridColumn column);
    }

    /// <summary>
    ///     A goto search: the text searched for.
    /// </summary>
    public interface IExtendedGotoSearchRequest
    {
        /// <summary>Gets the search text.</summary>
        string SearchText { get; }
    }

    /// <summary>
    ///     The result of comparing a cell with a search text.
    /// </summary>
    public class GridCellTextComparerResult
    {
        /// <summary>
        ///     Creates a result.
        /// </summary>
        /// <param name="isMatch">Whether the cell matches.</param>
        /// <param name="difference">How far the cell is from the search text (0: equal).</param>
        public GridCellTextComparerResult(bool isMatch, int difference)
        {
            this.IsMatch = isMatch;
            this.Difference = difference;
        }

        /// <summary>Gets whether the cell matches.</summary>
        public bool IsMatch { get; private set; }

        /// <summary>Gets how far the cell is from the search text (0: equal).</summary>
        public int Difference { get; private set; }
    }

    /// <summary>
    ///     The result of comparing a grid coordinate with a goto search.
    /// </summary>
    public class GridCoordinateTextComparerResult : GridCellTextComparerResult
    {
        /// <summary>
        ///     Creates a result.
        /// </summary>
        /// <param name="isMatch">Whether the coordinate matches.</param>
        /// <param name="difference">How far its text is from the search text (0: equal).</param>
        public GridCoordinateTextComparerResult(bool isMatch, int difference)
            : base(isMatch, difference)
        {
        }
    }

    /// <summary>
    ///     A cell of a grid given by its row and column.
    /// </summary>
    public class GridCoordinate
    {
        /// <summary>
        ///     Creates the coordinate.
        /// </summary>
        /// <param name="row">The row.</param>
        /// <param name="column">The column.</param>
        public GridCoordinate(GridRow row, GridColumn column)
        {
            this.Row = row;
            this.Column = column;
        }

        /// <summary>Gets the row.</summary>
        public GridRow Row { get; private set; }

        /// <summary>Gets the column.</summary>
        public GridColumn Column { get; private set; }

        /// <summary>Gets the key of the column.</summary>
        public string ColumnKey
        {
            get { return this.Column == null ? null : this.Column.Key; }
        }

        /// <summary>Gets the object the row shows.</summary>
        public object ListObject
        {
            get { return this.Row == null ? null : this.Row.BindedObject; }
        }
    }

    /// <summary>
    ///     The default comparer: a cell matches when its value or its shown text starts with the search text,
    ///     compared without case and with the German special letters spelled out.
    /// </summary>
    public class DefaultStartsWithGridCoordinateTextComparer : IGridCellTextComparer
    {
        /// <summary>Gets or sets whether a non-matching cell reports how far its text is from the search text.</summary>
        public bool UseDifferenceMatching { get; set; }

        /// <inheritdoc />
        public virtual GridCellTextComparerResult Compare(GridCell gridCell, string searchText)
        {
            if (gridCell == null)
            {
                throw new ArgumentNullException("gridCell");
            }

            object value = gridCell.Value;
            return this.CompareTexts(value == null || value == DBNull.Value ? string.Empty : Convert.ToString(value, CultureInfo.InvariantCulture), gridCell.Text, searchText);
        }

        /// <summary>Compares the cell at the coordinate with the goto search.</summary>
        /// <param name="gridCoordinate">The coordinate.</param>
        /// <param name="searchRequest">The search.</param>
        /// <returns>Whether and how closely the cell matches.</returns>
        public virtual GridCoordinateTextComparerResult Compare(GridCoordinate gridCoordinate, IExtendedGotoSearchRequest searchRequest)
        {
            if (gridCoordinate == null || searchRequest == null)
            {
                throw new ArgumentNullException(gridCoordinate == null ? "gridCoordinate" : "searchRequest");
            }

            GridCell cell = gridCoordinate.Row.GridCells[gridCoordinate.Column.Index];
            GridCellTextComparerResult result = this.Compare(cell, searchRequest.SearchText);
            return new GridCoordinateTextComparerResult(result.IsMatch, result.Difference);
        }

        /// <summary>Compares normalized texts: a match when the value or the shown text starts with the search text.</summary>
        /// <param name="normalizedValue">The cell's value, normalized.</param>
        /// <param name="normalizedFormattedValue">The cell's shown text, normalized.</param>
        /// <param name="normalizedSearchText">The search text, normalized.</param>
        /// <returns>Whether the cell matches.</returns>
        public virtual bool Compare(string normalizedValue, string normalizedFormattedValue, string normalizedSearchText)
        {
            return (normalizedValue ?? string.Empty).StartsWith(normalizedSearchText, StringComparison.Ordinal)
                || (normalizedFormattedValue ?? string.Empty).StartsWith(normalizedSearchText, StringComparison.Ordinal);
        }

        private static string Normalize(string text)
        {
            return GotoStrategyHelper.SubstituteUppercaseCharacters((text ?? string.Empty).Trim().ToUpper(CultureInfo.CurrentCulture));
        }

        private GridCellTextComparerResult CompareTexts(string value, string formattedValue, string searchText)
        {
            string search = Normalize(searchText);
            string normalizedValue = Normalize(value);
            string normalizedFormatted = Normalize(formattedValue);
            if (this.Compare(normalizedValue, normalizedFormatted, search))
            {
                return new GridCellTextComparerResult(true, normalizedFormatted.Length - search.Length);
            }

            int difference = int.MaxValue;
            if (this.UseDifferenceMatching)
            {
                int common = 0;
                while (common < search.Length && common < normalizedFormatted.Length && search[common] == normalizedFormatted[common])
                {
                    common++;
                }

                difference = search.Length - common;
            }

            return new GridCellTextComparerResult(false, difference);
        }
    }

    /// <summary>
    ///     Hands out the comparer of a column: the first registered provider that knows the column supplies it,
    ///     otherwise the default starts-with comparer is used.
    /// </summary>
    public sealed class DefaultGridCellTextComparerFactory
    {
        private static readonly DefaultGridCellTextComparerFactory Default = new DefaultGridCellTextComparerFactory();
        private readonly List<IGridCellTextComparerProvider> providers = new List<IGridCellTextComparerProvider>();

        private DefaultGridCellTextComparerFactory()
        {
        }

        /// <summary>Gets the factory.</summary>
        public static DefaultGridCellTextComparerFactory Instance
        {
            get { return Default; }
        }

        /// <summary>Registers a provider.</summary>
        /// <param name="provider">The provider.</param>
        public void AddProvider(IGridCellTextComparerProvider provider)
        {
            lock (this.providers)
            {
                if (provider != null && !this.providers.Contains(provider))
                {
                    this.providers.Add(provider);
                }
            }
        }

        /// <summary>Removes a provider.</summary>
        /// <param name="provider">The provider.</param>
        public void RemoveProvider(IGridCellTextComparerProvider provider)
        {
            lock (this.providers)
            {
                this.providers.Remove(provider);
            }
        }

        /// <summary>Gets the comparer for the column.</summary>
        /// <param name="column">The column.</param>
        /// <returns>A provider's comparer, or the default one.</returns>
        public IGridCellTextComparer CreateGridCellTextComparer(GridColumn column)
        {
            IGridCellTextComparerProvider[] current;
            lock (this.providers)
            {
                current = this.providers.ToArray();
            }

            return current.Select(p => p.CreateGridCellTextComparer(column)).FirstOrDefault(c => c != null)
                ?? new DefaultStartsWithGridCoordinateTextComparer();
        }
    }
}
