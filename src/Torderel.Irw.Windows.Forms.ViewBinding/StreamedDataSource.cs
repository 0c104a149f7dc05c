using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using Torderel.Framework.Windows.Controls;
using Torderel.Framework.PresentationModel.SmartParts;
using Torderel.Irw.Kernel;
using Torderel.Irw.Kernel.Streaming;

using Infragistics.Shared;
using Infragistics.Win.UltraWinGrid;

namespace Torderel.Irw.Windows.Forms.ViewBinding
{
    /// <summary>
    /// The <see cref="StreamedDataSource{T}"/> class allows the binding of
    /// <see cref="IStreamedList{T}"/> with the specified <see cref="ExtendedGrid"/> control.
    /// </summary>
    /// <typeparam name="T">Specifies the type of the items, contained in the <see cref="StreamedList" />.</typeparam>
    public class StreamedDataSource<T> : ExtendedDataSource, IDisposable where T : IBaseObject
    {
        /// <summary>
        /// An event that notifies if the <see cref="StreamedList" /> was sorted by a grid sort order change (column click).
        /// </summary>
        public event EventHandler<SortChangedEventArgs> SortChanged;


        /// <summary>
        /// Holds the columns last marked unsortable, so their count can be compared with the grid's
        /// unbound column count.
        /// </summary>
        private readonly List<GridColumn> unboundColumns;

        //Store some existing initial settings for restoring
        private GridHeaderClickAction bakGridHeaderClickAction;
        /// <summary>
        /// Saved at attach and restored at detach only if the grid still holds the value set here.
        /// </summary>
        private LoadStyle bakLoadStyle;


        /// <summary>
        /// Initializes a new instance of the <see cref="StreamedDataSource{T}" /> class.
        /// </summary>
        /// <param name="extendedGrid">The extended grid.</param>
        /// <param name="streamedList">The streamed list.</param>
        /// <exception cref="ArgumentNullException"><paramref name="extendedGrid" />/<paramref name="streamedList" /> is <see langword="null" />.</exception>
        public StreamedDataSource(ExtendedGrid extendedGrid, IStreamedList<T> streamedList)
            : base(streamedList)
        {
            if (extendedGrid == null)
            {
                throw new ArgumentNullException("extendedGrid");
            }

            if (streamedList == null)
            {
                throw new ArgumentNullException("streamedList");
            }

            // streamedList could be accesed by an arbitrary thread
            // this writing is threadsafe, because we are in the Gui thread
            this.SynchronizationContext = SynchronizationContext.Current;

            // The SynchronizationContext is only 'Current' in Gui-Thread. It seems, that there are
            // streamed lists, that load there rows from Gui thread. So we need a fallback in this case.
            if (this.SynchronizationContext == null)
            {
                // Without a UI context, Post runs on the thread pool, so row count updates are
                // then not marshalled to the GUI thread.
                this.SynchronizationContext = new SynchronizationContext();
            }

            StreamedList = streamedList;

            // Count changes are coalesced: a burst within 200 ms leads to one SetRowCount.
            DelayEventHandler = new DelayEventHandler<VirtualListCountChangedEventArgs>(DelayEventHandlerTimeout);

            this.unboundColumns = new List<GridColumn>();
            // Sets the initial count synchronously; later changes go through the delay handler and
            // a posted callback.
            SetRowCount(StreamedList.Count);

            StreamedList.AddCountChangedEventHandler(DelayEventHandler.OnEvent);
            StreamedList.ListChanged += OnListChanged;
            DelayEventHandler.DelayedEvent += OnCountChanged;
            // Must run last: it sets Grid.DataSource and applies the grid's sort, which need the
            // list, row count and handlers above.
            AttachToGrid(extendedGrid);
        }

        /// <summary>
        /// Gets the <see cref="IStreamedList{T}" /> bound to <see cref="ExtendedDataSource.DataSource"/>.
        /// </summary>
        public IStreamedList<T> StreamedList { get; private set; }

        private const int DelayEventHandlerTimeout = 200;
        /// <summary>
        /// Get / Set a delay timer, to delay the ItemCountChanged notification.
        /// </summary>
        private DelayEventHandler<VirtualListCountChangedEventArgs> DelayEventHandler { get; set; }

        /// <summary>
        /// Gets the grid we are attached to
        /// </summary>
        private ExtendedGrid Grid { get; set; }

        /// <summary>
        /// Gets or sets the synchronization context.
        /// </summary>
        /// <value>The synchronization context.</value>
        private SynchronizationContext SynchronizationContext { get; set; }

        /// <summary>
        /// Gets whether the object is already disposed
        /// </summary>
        public bool IsDisposed { get; private set; }

        /// <summary>
        /// Releases all resources used by this instance.
        /// </summary>
        public void Dispose()
        {
            this.Dispose(true);
            GC.SuppressFinalize(this);
        }


        /// <summary>
        /// Checks if the object is disposed
        /// </summary>
        private void CheckDisposed()
        {
            if (this.IsDisposed)
            {
                throw new ObjectDisposedException(this.GetType().FullName);
            }
        }

        /// <summary>
        /// Releases the unmanaged resources used by this instance and optionally releases the 
        /// managed resources.
        /// </summary>
        /// <param name="disposing">
        /// <see langword="true" /> to release both managed and unmanaged resources; 
        /// <see langword="false" /> to release only unmanaged resources.
        /// </param>
        protected virtual void Dispose(bool disposing)
        {
            if (disposing && (IsDisposed == false))
            {
                this.IsDisposed = true;

                // StreamedList is set to null below, so the local copy is needed for the lock and
                // for unsubscribing.
                var thisStreamedList = this.StreamedList; // backup reference
                if (thisStreamedList != null)
                {
                    // Locks on the list, the same object the posted SetRowCount callback locks, so
                    // that callback cannot run while handlers are being torn down.
                    lock (thisStreamedList)
                    {
                        SortChanged = null;
                        if (this.DelayEventHandler != null)
                        {
                            this.DelayEventHandler.DelayedEvent -= OnCountChanged;
                            this.DelayEventHandler.Dispose();
                            this.DelayEventHandler = null;
                        }

                        DetachFromGrid();

                        this.StreamedList = null;
                        thisStreamedList.ListChanged -= OnListChanged;
                    }
                }
            }

            // Runs on every call, including repeated ones and disposing false.
            base.Dispose();
        }

        /// <summary>
        /// Converts <see cref="ColumnSort" />s to <see cref="SortField" />s.
        /// </summary>
        /// <param name="columnSorts">The column sorts.</param>
        /// <returns></returns>
        private static IEnumerable<SortField> CreateSortFields(IEnumerable<ColumnSort> columnSorts)
        {
            return columnSorts.Select(columnSort => new SortField(columnSort.ColumnKey,
                                      columnSort.Descending ? ListSortDirection.Descending : ListSortDirection.Ascending));
        }

        /// <summary>
        /// Attaches to grid.
        /// </summary>
        /// <param name="grid">The grid.</param>
        private void AttachToGrid(ExtendedGrid grid)
        {
            if (grid == null)
            {
                throw new ArgumentNullException("grid");
            }

            this.Grid = grid;
            this.Grid.SortChanged += this.OnSortChanged;
            this.Grid.InitializeLayout += this.OnGridInitializeLayout;

            //Backup some initial settings
            this.bakLoadStyle = this.Grid.LoadStyle;
            this.bakGridHeaderClickAction = this.Grid.HeaderClickAction;

            // Saved settings first, then forced: the grid must not load on demand, and header
            // clicks sort multiple columns.
            this.Grid.LoadStyle = LoadStyle.NoLoadOnDemand;
            this.Grid.HeaderClickAction = GridHeaderClickAction.SortMultiColumnAndRemoveSortIndicatorOnClear;

            DisableColumnSortingForUnboundColumns();
            // The list is sorted by whatever sort the grid already shows before the grid is bound
            // to it.
            this.StreamedList.ApplySort(CreateSortFields());


            this.Grid.DataSource = this;
        }


        /// <summary>
        /// Only sorted columns that are bound are passed on; unbound columns have no field in the
        /// list to sort by.
        /// </summary>
        IEnumerable<SortField> CreateSortFields()
        {
            IList<ColumnSort> sortedCols = this.Grid.SortedColumns(0);
            IEnumerable<string> boundColumns = (from col in this.Grid.GetColumns(0)
                                                where col.IsBound
                                                select col.Key);

            return (sortedCols.Count > 0)
                ? CreateSortFields(from col in sortedCols
                                   where boundColumns.Contains(col.ColumnKey)
                                   select col)
                : Enumerable.Empty<SortField>();
        }

        /// <summary>
        /// Detaches from grid.
        /// </summary>
        private void DetachFromGrid()
        {
            if (this.Grid == null)
            {
                return;
            }

            this.Grid.InitializeLayout -= this.OnGridInitializeLayout;
            this.Grid.SortChanged -= this.OnSortChanged;

            if (this.ultraGridBand != null)
            {
                // This should not happen, because at this point, we should already have unsubscribed from this event
                // but when the Dispose is called from onCountChanged-Event, then we run into this.

                //It is not clear right now, why losing the callbacks doesnt provoke problems.
                //So keep on mind, maybe the InitializeLayout may be sent, eventhough we are already unsubscribed and nothing sets up.
                this.ultraGridBand.Columns.SubObjectPropChanged -= this.OnColumnsSubObjectPropChanged;
            }

            if (ReferenceEquals(this.Grid.DataSource, this))
            {
                // This clears the data source, so the grid no longer stays bound to this object.
                this.Grid.DataSource = null;
            }

            // Settings are restored only if still at the values forced in AttachToGrid, so changes
            // made elsewhere in between are kept.
            if (this.Grid.LoadStyle == LoadStyle.NoLoadOnDemand)
            {
                this.Grid.LoadStyle = this.bakLoadStyle;
            }

            if (this.Grid.HeaderClickAction == GridHeaderClickAction.SortMultiColumnAndRemoveSortIndicatorOnClear)
            {
                this.Grid.HeaderClickAction = this.bakGridHeaderClickAction;
            }

            this.Grid = null;
        }

        /// <summary>
        /// In Groupingmode, the unbound columns messes up the calculation.
        /// That's why we disable sort for them.
        /// </summary>
        private void DisableColumnSortingForUnboundColumns()
        {
            try
            {
                // Changing AllowSort can raise SortChanged; this flag makes OnSortChanged ignore
                // it while the loop runs.
                this.supressApplySort = true;

                this.unboundColumns.Clear();

                foreach (GridColumn column in this.Grid.GetColumns(0).Where(col => !col.IsBound))
                {
                    this.unboundColumns.Add(column);
                    column.AllowSort = false;
                    column.AllowGroupBy = false;
                }
            }
            finally
            {
                this.supressApplySort = false;
            }
        }

        /// <summary>
        /// Notifies the <see cref="SortChanged" />
        /// </summary>
        /// <param name="e">The <see cref="Torderel.Framework.Windows.Controls.SortChangedEventArgs" /> instance containing the event data.</param>
        private void NotifySortChanged(SortChangedEventArgs e)
        {
            EventHandler<SortChangedEventArgs> sortChangedHandler = SortChanged;
            if (sortChangedHandler != null)
            {
                sortChangedHandler(this, e);
            }
        }

        /// <summary>
        /// This is relevant for re-binding unbound columns.
        /// </summary>
        /// <param name="propchange">The <see cref="Infragistics.Shared.PropChangeInfo" /> instance containing the event data.</param>
        private void OnColumnsSubObjectPropChanged(PropChangeInfo propchange)
        {
            CheckDisposed();

            ColumnsCollection columns = ((UltraGrid)this.Grid.PlatformObject).DisplayLayout.Bands[0].Columns;

            // Reacts only to changes of band 0's own column collection, and only when the unbound
            // column count differs from the cached list.
            if (ReferenceEquals(propchange.Source, columns) && this.unboundColumns.Count != columns.UnboundColumnsCount)
            {
                DisableColumnSortingForUnboundColumns();
            }
        }

        /// <summary>
        /// Called when [count changed].
        /// </summary>
        /// <param name="source">The source.</param>
        /// <param name="e">The <see cref="Torderel.Irw.Kernel.VirtualListCountChangedEventArgs" /> instance containing the event data.</param>
        private void OnCountChanged(object source, VirtualListCountChangedEventArgs e)
        {
            // Runs on the timer thread; SetRowCount posts the actual update to the stored context.
            SetRowCount();
        }


        // Used to store the columns of the grid.
        // Note: We cant use another variable here (like GridDisplayLayout)
        //       because the columns will be replaced many times during design/runtime (eg. through TorderelSt dialog)
        //       We actually really need the exact instance of Columns, for the SubObjectPropChanged event.
        private UltraGridBand ultraGridBand;

        private void OnGridInitializeLayout(object sender, EventArgs e)
        {
            CheckDisposed();

            DisableColumnSortingForUnboundColumns();

            // The previous band's handler is removed first so a rebuilt layout never leaves two
            // subscriptions.
            if (this.ultraGridBand != null)
            {
                this.ultraGridBand.Columns.SubObjectPropChanged -= this.OnColumnsSubObjectPropChanged;
            }

            var layout = ((UltraGrid)this.Grid.PlatformObject).DisplayLayout;

            // With no bands there are no columns to watch; a null band tells DetachFromGrid to
            // skip unsubscribing.
            if (layout.Bands.Count <= 0)
            {
                this.ultraGridBand = null;
                return;
            }

            this.ultraGridBand = layout.Bands[0];
            this.ultraGridBand.Columns.SubObjectPropChanged += this.OnColumnsSubObjectPropChanged;
        }

        /// <summary>
        /// Called when list changed.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The event data.</param>
        private void OnListChanged(object sender, ListChangedEventArgs e)
        {
            CheckDisposed();
            SetRowCount();
        }

        /// <summary>
        /// Raises the <see cref="SortChanged" /> event.
        /// </summary>
        /// <param name="s">The sender.</param>
        /// <param name="e">The <see cref="Torderel.Framework.Windows.Controls.SortChangedEventArgs" /> instance containing the event data.</param>
        private void OnSortChanged(object s, SortChangedEventArgs e)
        {
            CheckDisposed();

            // Set while DisableColumnSortingForUnboundColumns changes AllowSort, which can raise
            // this event again.
            if (this.supressApplySort)
            {
                return;
            }

            var extendedGrid = this.Grid;

            //support two gui updates on async fetch:
            // use layout suspension while sorting the list
            // and restoring all their values after that and / or
            // not removing the existing grid rows when switching DataSource to null vice versa
            extendedGrid.BeginUpdate();
            // Suspend calls are matched by the Resume calls below; an exception in between leaves
            // the grid suspended.
            extendedGrid.SuspendCalc();
            extendedGrid.SuspendLayout();
            extendedGrid.SuspendRowSynchronization();

            // Empty sorted columns means the user cleared sorting, so the list returns to its
            // unsorted order.
            if (e.SortedColumns.Count > 0)
            {
                //We donÄt use the ApplySort(ICollection<SortField>) overload right now, because it will not work async.
                //Seems, Binding Collection cuts the ordering for performanced reason.
                this.StreamedList.ApplySort(CreateSortFields());
            }
            else
            {
                this.StreamedList.RemoveSort();
            }

            ResetCachedValues();
            RefreshSearch();

            NotifySortChanged(e);

            extendedGrid.ResumeCalc();
            extendedGrid.ResumeLayout();
            extendedGrid.ResumeRowSynchronization();
            extendedGrid.EndUpdate();


            // Keep Selection on sort.
            // Currently this is done by
            // - clearing the current selection
            // - and possibly activate and select the visible index row. 
            // We cant preserve the selection by using a bookmark mechanism,
            // because the internal grid update manager will mess up our mechanism and
            // make the selection weird.

            UltraGrid ultraGrid = (UltraGrid) extendedGrid.PlatformObject;

            // Clear selection
            List<GridRow> selected = extendedGrid.Selection.Rows.ToList();
            if (selected.Count > 0)
            {
                // Selection and activation events are muted while clearing, so handlers do not see
                // the transient empty selection.
                ultraGrid.EventManager.SetEnabled(GridEventIds.AfterSelectChange, false);
                ultraGrid.EventManager.SetEnabled(GridEventIds.AfterRowActivate, false);

                ultraGrid.Selected.Rows.Clear();

                ultraGrid.EventManager.SetEnabled(GridEventIds.AfterSelectChange, true);
                ultraGrid.EventManager.SetEnabled(GridEventIds.AfterRowActivate, true);
            }

            //If row(s) were selected before sorting, set the new selection to the new row position
            int selectedVisibleIndex = -1;
            if (selected.Count > 0)
            {
                // Only the first selected row's visible index is used; with several selected, the
                // others are lost after sorting.
                selectedVisibleIndex = selected[0].VisibleIndex;
            }

            // Index -1 is passed when nothing was selected, and the null check below covers that
            // case.
            GridRow newSelectedRow = extendedGrid.GetRowAtVisibleIndex(selectedVisibleIndex);
            if (newSelectedRow != null)
            {
                if (newSelectedRow.GridCells.Count > 0)
                { // current re-sort keeps row if the first value equal the older one, which is makes no sense anymore after re-sorting
                    var val = newSelectedRow.GetCellValue(newSelectedRow.GridCells[0].GridColumn);
                }
                
                newSelectedRow.Activate();
                newSelectedRow.Selected = true;
            }
        }

        /// <summary>
        /// Push the new row count into the SynchronizationContext
        /// </summary>
        private void SetRowCount()
        {
            // Count is read on the calling thread; the posted callback sets this captured value
            // even if the list has changed again.
            int count = StreamedList.Count;

            // On setting rowcount while GUIs EventManager is blocked, we end up with a Gui deadlock.
            //#13367: Aus anderem Thread mit PM interagieren geht nicht
            //This is a bad fix!
            this.SynchronizationContext.Post((state) =>
            {
                var streamedList = this.StreamedList;
                // The callback may run after Dispose, when StreamedList is null; it then does
                // nothing.
                if (streamedList != null)
                {
                    lock (streamedList)
                    {
                        SetRowCount(count);
                    }
                }
            }, null);
        }

        /// <summary>
        /// Performs a request rows if grid is searching or filtering. Necessary
        /// to refresh the search.
        /// </summary>
        private void RefreshSearch()
        {
            CheckDisposed();

            IGridSearchSmartPart gridSearchSmartPart = GetGridSearchSmartPart();
            bool isSimpleSearch = IsSimpleSearchActive(gridSearchSmartPart);

            // Rows are only requested again when a search or filter must be re-evaluated against
            // the new order.
            if (isSimpleSearch || this.IsGridFilterActive)
            {
                PerformRequestRows();

                if (isSimpleSearch)
                {
                    //refresh search result (searchtext and searchcolumnkeys)
                    this.Grid.SimpleSearch(gridSearchSmartPart.SearchText, gridSearchSmartPart.GetSearchColumnKeys());
                }
            }
        }


        /// <summary>
        /// Gets the instance of the smart part, that holds the corresponding column control regarding
        /// to this grids owning the GetGridSearchSmartPart method.
        /// Only one instance is expected.
        /// </summary>
        /// <returns></returns>
        private IGridSearchSmartPart GetGridSearchSmartPart()
        {
            if (this.Grid.OwnerWorkItem == null)
            {
                return null;
            }

            IEnumerable<IGridSearchSmartPart> gridSearchSmartParts = this.Grid.OwnerWorkItem.SmartParts.FindByType<IGridSearchSmartPart>();
            // With several search smart parts, the first one found is used.
            return gridSearchSmartParts.FirstOrDefault();
        }

        /// <summary>
        /// Determines whether given <see cref="IGridSearchSmartPart" /> [is simple search active] (not search by column).
        /// </summary>
        /// <param name="gridSearchSmartPart">The grid search smart part.</param>
        /// <returns>
        ///   <c>true</c> if [is simple search active] [the specified grid search smart part]; otherwise, <c>false</c>.
        /// </returns>
        private static bool IsSimpleSearchActive(IGridSearchSmartPart gridSearchSmartPart)
        {
            // get search text
            return (gridSearchSmartPart != null) && !string.IsNullOrEmpty(gridSearchSmartPart.SearchText) &&
                         (string.Compare(gridSearchSmartPart.SearchText, gridSearchSmartPart.Prompt, StringComparison.Ordinal) != 0);
        }

        /// <summary>
        /// Determines whether the grid filter is active
        /// </summary>
        /// <value>
        ///   <c>true</c> if the grid filter is active; otherwise, <c>false</c>.
        /// </value>
        private bool IsGridFilterActive
        {
            get
            {
                IList<ColumnFilter> filter = this.Grid.GetFilter();
                return (filter != null) && filter.Count > 0;
            }
        }

        // needed to prevent illegal re-entrance inside col.Reset() if OnSortChanged triggers OnGridLayoutInitialized to disable sort
        bool supressApplySort = false;
    }
}
