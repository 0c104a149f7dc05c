namespace Torderel.Framework.Windows.Controls
{
    /// <summary>
    ///     How rows and cells of the grid are selected.
    /// </summary>
    public enum GridSelectionMode
    {
        /// <summary>FullRow.</summary>
        FullRow,
        /// <summary>Extended.</summary>
        Extended
    }
}
