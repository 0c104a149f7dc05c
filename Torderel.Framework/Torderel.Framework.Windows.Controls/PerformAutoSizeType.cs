namespace Torderel.Framework.Windows.Controls
{
    /// <summary>
    ///     Which rows or columns the grid sizes to their content.
    /// </summary>
    public enum PerformAutoSizeType
    {
        /// <summary>Columns.</summary>
        Columns,
        /// <summary>Visible.</summary>
        Visible,
        /// <summary>VisibleRows.</summary>
        VisibleRows,
        /// <summary>DisplayedRows.</summary>
        DisplayedRows,
        /// <summary>AllRowsInBand.</summary>
        AllRowsInBand,
        /// <summary>AllRowsAndColumns.</summary>
        AllRowsAndColumns,
        /// <summary>RowsWithBoundedObject.</summary>
        RowsWithBoundedObject,
        /// <summary>RowsWithBoundedText.</summary>
        RowsWithBoundedText,
        /// <summary>SortOrFilter.</summary>
        SortOrFilter,
        /// <summary>Both: every row, as <see cref="AllRowsInBand"/>.</summary>
        Both
    }
}
