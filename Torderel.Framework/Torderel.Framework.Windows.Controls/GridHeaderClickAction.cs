namespace Torderel.Framework.Windows.Controls
{
    /// <summary>
    ///     What a click on a column header does.
    /// </summary>
    public enum GridHeaderClickAction
    {
        /// <summary>Sort.</summary>
        Sort,
        /// <summary>SortSingle.</summary>
        SortSingle,
        /// <summary>SortSingleAndMove.</summary>
        SortSingleAndMove,
        /// <summary>SortMultiColumnAndRemoveSortIndicatorOnClear.</summary>
        SortMultiColumnAndRemoveSortIndicatorOnClear,
        /// <summary>Group.</summary>
        Group
    }
}
