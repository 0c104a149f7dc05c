namespace Torderel.Framework.Windows.Controls
{
    /// <summary>
    ///     A grid data source that reads its rows from a virtual list; whoever needs all rows at once (a print, an
    ///     export) takes them from the list itself.
    /// </summary>
    public interface IExtendedDataSource
    {
        /// <summary>Gets the list the rows are read from.</summary>
        object VirtualList { get; }
    }
}
