namespace Torderel.Framework.Windows.Controls
{
    /// <summary>
    ///     Searches the rows of a grid for a text; a grid hands its simple search to it.
    /// </summary>
    public interface ISimpleSearchProvider
    {
        /// <summary>Shows only the rows whose text in the given columns contains the search text.</summary>
        /// <param name="filterText">The search text.</param>
        /// <param name="columnKeys">The keys of the searched columns.</param>
        void SimpleSearch(string filterText, string[] columnKeys);

        /// <summary>Removes the search and shows all rows.</summary>
        void ResetFilter();
    }
}
