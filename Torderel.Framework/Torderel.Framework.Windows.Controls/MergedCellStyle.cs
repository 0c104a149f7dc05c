namespace Torderel.Framework.Windows.Controls
{
    /// <summary>
    ///     How equal neighbouring cells of a column are merged.
    /// </summary>
    public enum MergedCellStyle
    {
        /// <summary>No cells are merged.</summary>
        Never,

        /// <summary>Equal cells are merged within their group.</summary>
        MergeInGroup,

        /// <summary>All equal neighbouring cells are merged.</summary>
        MergeAllCells
    }
}
