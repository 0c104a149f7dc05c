using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.Linq;
using Torderel.Framework.Diagnostics;
using Torderel.Framework.Windows.Controls;
using Torderel.Irw.Windows.Forms.ViewBinding.SimpleSearchProvider.Helper;
using Infragistics.Win.UltraWinGrid;


namespace Torderel.Irw.Windows.Forms.ViewBinding
{
    /// <summary>
    /// Generic implementation of a simple search provider whose TListObject generic can be set to an application specific type which knows how to return its property which is supposed to be displayed in a cell.
    /// </summary>
    /// <typeparam name="TListObject">an application specific type which knows how to return its property which is supposed to be displayed in a cell</typeparam>
    public abstract class GenericSimpleSearchProvider<TListObject> : ISimpleSearchProvider
    {
        private readonly UltraGrid ultraGrid;

        /// <summary>
        /// Initializes a new instance of the <see cref="GenericSimpleSearchProvider{TListObject}"/> class.
        /// </summary>
        /// <param name="grid">grid for which this search provider should be created.</param>
        [SuppressMessage("Microsoft.Design", "CA1062:Validate arguments of public methods", MessageId = "0")]
        protected GenericSimpleSearchProvider(ExtendedGrid grid)
        {
            Guard.ArgumentNotNull(grid, "grid");
            Grid = grid;
            // Null when the grid's platform object is not an UltraGrid; SimpleSearch and
            // BeginUpdate would then throw.
            ultraGrid = grid.PlatformObject as UltraGrid;
        }

        /// <summary>
        /// Gets the grid for which this search provider has been created.
        /// </summary>
        protected ExtendedGrid Grid
        {
            get;
            private set;
        }

        /// <summary>
        /// Gets the list object value handlers from the underlying data used to create value strings which are compared to the filter text of the simple search.
        /// </summary>
        /// <param name="columnKeys">keys of columns on which the simple search is performed</param>
        /// <returns>list object value handlers from the underlying data</returns>
        protected abstract IList<GetListObjectValueHandler<TListObject>> GetValueHandlers(string[] columnKeys);

        /// <summary>
        /// Method determining whether a list object is a match.
        /// </summary>
        /// <param name="filterText">filter text of the simple search</param>
        /// <param name="columnKeys">keys of columns on which the simple search is performed</param>
        /// <param name="listObject">the underlying data</param>
        /// <returns>True if the value of any value handler set up for the columns has a match on the filter</returns>
        [SuppressMessage("Microsoft.Design", "CA1062:Validate arguments of public methods", MessageId = "0")]
        protected virtual bool Matches(string filterText, string[] columnKeys, TListObject listObject)
        {
            // A row matches if any column value matches; an empty handler list (no columns) means
            // every row matches, so the filter is cleared.
            var valueHandlers = GetValueHandlers(columnKeys);
            return valueHandlers.Count == 0 || valueHandlers.Select(valueHandler => SimpleSearchHelper.Compare(valueHandler(listObject), filterText, Grid.AlphaNumericComparisonMode)).Any(result => result);
        }

        /// <summary>
        /// Method which suspends updating the grid.
        /// </summary>
        protected virtual void BeginUpdate()
        {
            ultraGrid.BeginUpdate();
            ultraGrid.SuspendSummaryUpdates();
            ultraGrid.SuspendRowSynchronization();
            // The calc manager is turned off during filtering and restored in EndUpdate, which
            // resumes in reverse order.
            Grid.UseCalcManager = false;
        }

        /// <summary>
        /// Method which resumes updating the grid.
        /// </summary>
        protected virtual void EndUpdate()
        {
            Grid.UseCalcManager = true;
            ultraGrid.ResumeRowSynchronization();
            ultraGrid.ResumeSummaryUpdates(true);
            ultraGrid.EndUpdate();
        }

        /// <summary>
        /// Clear filter conditions of the grids bands and simple search.
        /// </summary>
        public void ResetFilter()
        {
            if (ultraGrid == null)
            {
                return;
            }
            // An empty filter with no columns reruns the search, and every row is then shown,
            // as Matches returns true.
            SimpleSearch(string.Empty, new string[0]);
            foreach (var band in ultraGrid.DisplayLayout.Bands)
            {
                band.ColumnFilters.ClearAllFilters();
            }
        }

        /// <summary>
        /// Perform a simple search on several columns.
        /// </summary>
        /// <param name="filterText">filter text for which the simple search should be performed</param>
        /// <param name="columnKeys">keys of the columns on which the simple search should be performed</param>
        [SuppressMessage("Microsoft.Design", "CA1062:Validate arguments of public methods", MessageId = "0")]
        public virtual void SimpleSearch(string filterText, string[] columnKeys)
        {
            Guard.ArgumentNotNull(filterText, "filterText");
            try
            {
                BeginUpdate();
                // The filter is uppercased in the current culture and then passed through
                // SubstituteUppercaseCharacters, so the value handlers are expected to return
                // matching text.
                filterText = GotoStrategyHelper.SubstituteUppercaseCharacters(filterText.ToUpper(CultureInfo.CurrentCulture));
                // Group-by rows have no data object and are left alone; rows with a null list
                // object keep their visibility.
                foreach (var row in ultraGrid.Rows.GetAllNonGroupByRows())
                {
                    var listObject = row.ListObject;
                    if (listObject == null)
                    {
                        continue;
                    }
                    row.Hidden = !Matches(filterText, columnKeys, (TListObject)listObject);
                }
            }
            finally
            {
                // Runs even when matching throws, so the grid is never left suspended.
                EndUpdate();
            }
        }
    }
}
