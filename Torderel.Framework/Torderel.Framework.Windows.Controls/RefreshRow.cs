namespace Torderel.Framework.Windows.Controls
{
    /// <summary>
    ///     Which rows a grid repaints.
    /// </summary>
    public enum RefreshRow
    {
        /// <summary>All rows.</summary>
        All,

        /// <summary>The active row.</summary>
        Current
    }
}
