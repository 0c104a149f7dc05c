namespace Torderel.Framework.Windows.Controls
{
    /// <summary>
    ///     A filter of a grid column: rows whose cell text does not contain the filter text are hidden.
    /// </summary>
    public class ColumnFilter
    {
        /// <summary>
        ///     Creates a filter.
        /// </summary>
        /// <param name="columnKey">The key of the filtered column.</param>
        /// <param name="filterText">The text the cells must contain.</param>
        public ColumnFilter(string columnKey, string filterText)
        {
            this.ColumnKey = columnKey;
            this.FilterText = filterText;
        }

        /// <summary>Gets the key of the filtered column.</summary>
        public string ColumnKey { get; private set; }

        /// <summary>Gets the text the cells must contain.</summary>
        public string FilterText { get; private set; }
    }
}
