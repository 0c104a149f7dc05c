namespace Torderel.Framework.Windows.Controls
{
    /// <summary>
    ///     A column of a grid's sort (or group-by) order and its direction.
    /// </summary>
    public class ColumnSort
    {
        /// <summary>
        ///     Creates an ascending sort by the column.
        /// </summary>
        /// <param name="columnKey">The key of the column.</param>
        public ColumnSort(string columnKey)
            : this(columnKey, false)
        {
        }

        /// <summary>
        ///     Creates a sort by the column.
        /// </summary>
        /// <param name="columnKey">The key of the column.</param>
        /// <param name="descending">True to sort descending.</param>
        public ColumnSort(string columnKey, bool descending)
        {
            this.ColumnKey = columnKey;
            this.Descending = descending;
        }

        /// <summary>Gets the key of the column.</summary>
        public string ColumnKey { get; private set; }

        /// <summary>Gets whether the column sorts descending.</summary>
        public bool Descending { get; private set; }
    }
}
