namespace Torderel.Framework.Windows.Controls
{
    /// <summary>
    ///     Which columns <see cref="ExtendedGrid.GetColumns(GridColumnListType)"/> lists.
    /// </summary>
    public enum GridColumnListType
    {
        /// <summary>The columns bound to a field of the data source.</summary>
        DataColumns,
    }
}
