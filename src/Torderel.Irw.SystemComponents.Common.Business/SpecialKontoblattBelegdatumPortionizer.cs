/*
 * Splits the journal rows of one account into portions bounded by rows of a per-account histogram
 * table, reads each portion's rows on demand through a stored procedure, and maps positions in the
 * whole list onto those portions. BuildPortions must run first: it turns the histogram rows into
 * ordered portions, each with bound values, a row count and an estimated flag. GetAt, IndexOf and
 * Count load portions through ReadDataOfPortion and ReadDataOfRows. That read replaces the stored
 * row count with the real one and tells count-changed listeners about the difference. Add and
 * RemoveAt change loaded portions in place and keep their CountRows and the listeners in step.
 * Refresh drops all portions and rebuilds them for a new context.
 */
namespace Torderel.Irw.SystemComponents.Common.Business
{
    #region Using Directives 

    using System;
    using System.Collections;
    using System.Collections.Generic;
    using System.Collections.Specialized;
    using System.ComponentModel;
    using System.Data;
    using System.Data.SqlTypes;
    using Torderel.Framework.Data;
    using Torderel.Framework.Data.DataObjects;
    using Torderel.Framework.Data.StatementManager;
    using Torderel.Framework.Dataelements;
    using Torderel.Framework.Diagnostics;
    using Torderel.Framework.Diagnostics.RealTimeTracing;
    using Torderel.Framework.WorkItemModel;
    using Torderel.Irw.Kernel;
    using Torderel.Irw.SystemComponents.Common.DataAccessDependent;
    using Torderel.Irw.SystemComponents.Common.DataAccessDependent.Business;
    using Torderel.Irw.SystemComponents.Common.DataAccessDependent.Interface;
    using Torderel.Irw.SystemComponents.Data.Interface;

    #endregion

    /// <summary>
    /// Portionizes all Journalrows of a spezific Account ordered by Belegdatum fields in several portions
    /// </summary>
    /// <typeparam name="T">Type of list of portion</typeparam>
    internal class SpecialKontoblattBelegdatumPortionizer<T> : PortionListMemoryHandler, IPortionizer, ICustomProperties, ICustomDataelementSupported, ITypedList, ITemporalDataVersionized
        where T : class,IBaseList
    {
        #region Fields 

        /// <summary>
        /// Ordered portions of the whole list, null until BuildPortions runs. Every global index in
        /// this class is found by summing CountRows over this list in order, so a wrong count in
        /// one portion shifts the index of every later portion.
        /// </summary>
        private IPortionizedReaderPortionList portionList;

        /// <summary>
        /// Only BuildPortions takes this lock; the other members read portionList without it.
        /// </summary>
        private readonly object lockBuildPortions = new object();

        /// <summary>
        /// Account number that filters the histogram query in BuildPortions and is passed as
        /// Kontonr to the portion procedure in ReadDataOfRows.
        /// </summary>
        private readonly int account;

        private readonly StandardServices services;

        /// <summary>
        /// ListType selects the read method in ReadDataOfRows, which throws for any other type;
        /// AddDeltaInfo decides whether each read list gets a temporal data version.
        /// </summary>
        private readonly ListParam listParam;

        /// <summary>
        /// Collects every list created here, so property settings made through this object also
        /// reach the lists built later.
        /// </summary>
        private readonly CustomPropertiesHandler customProperties;

        private readonly CustomDataelementSupportedHandler customDeSupported;

        private readonly TemporalDataVersionHandler versionHandler;

        /// <summary>
        /// Kept for PortionSize, the row count assumed for a portion before its real count is
        /// known.
        /// </summary>
        private readonly VirtualReaderPortionSetup portionSetup;

        private readonly IPortionsStatementProvider statementProvider;

        private readonly BaseListInfo<T> listInfo;

        /// <summary>
        /// Cache for the Statement property, filled on its first get and then reused.
        /// </summary>
        private IExtendedSelectStatement useOnlyInStatementProperty;

        /// <summary>
        /// Multicast delegate built by AddCountChangedEventHandler and
        /// RemoveCountChangedEventHandler; it is null while no listener is attached, so every raise
        /// first checks for null.
        /// </summary>
        private EventHandler<VirtualListCountChangedEventArgs> countChangedDelegate;

        #endregion

        #region Constructors and Destructors 

        public SpecialKontoblattBelegdatumPortionizer(Context context, StandardServices services, int account, VirtualReaderPortionSetup portionSetup, IPortionsStatementProvider statementProvider, ListParam listParam)
            : base(portionSetup)
        {
            // The trace scope only records that construction started; it is closed at once.
            using (TraceScope traceScope = new TraceScope(DataAccessDependentOPCodes.Portionizer, "SpecialKontoblattBelegdatumPortionizer started"))
            {
                traceScope.Done();
            }
            this.account = account;
            this.services = services;
            this.Context = context;
            this.statementProvider = statementProvider;
            this.listParam = listParam;

            this.customProperties = new CustomPropertiesHandler();
            this.customDeSupported = new CustomDataelementSupportedHandler();
            this.versionHandler = new TemporalDataVersionHandler(context);
            this.portionSetup = portionSetup;

            // Nothing in this class assigns Identifier again, so it stays Guid.Empty.
            this.Identifier = Guid.Empty;

            // Supplies the sort fields and primary keys used to sort a portion and to find an
            // object within it.
            this.listInfo = new BaseListInfo<T>(services);
        }

        #endregion

        #region IPortionizer Members 

        /// <summary>
        /// Does work only while portionList is null, so repeated calls leave the portions
        /// untouched; Refresh clears portionList to force a rebuild.
        /// </summary>
        public void BuildPortions()
        {
            lock (this.lockBuildPortions)
            {
                using (TraceScope traceScope = new TraceScope(DataAccessDependentOPCodes.Portionizer, "SpecialKontoblattBelegdatumPortionizer.BuildPortions"))
                {
                    if (this.portionList == null)
                    {
                        this.portionList = new PortionizedReaderPortionSmartList();

                        ISelectStatement selectStatement = this.services.StatementService.CreateSelectStatement();
                        ITable table = this.services.StatementService.CreateTable("Torderel", "u_irw_hist_kontoblatt_belegdatum", string.Empty);
                        selectStatement.From = table;
                        // Selects the six histogram columns, indexes 0 to 5, and restricts the
                        // query by column name or position.
                        for (int i = 0; i <= 5; i++)
                        {
                            string name = HistogrammKontoblattBelegdatum.NameFromIndex(i);
                            IField field = table.CreateField(name, string.Empty);
                            selectStatement.SelectFields.Add(field);
                            switch (name)
                            {
                                case "MdtId":
                                    selectStatement.Where.And.Add(field.Compare(this.Context.MdtId, CompareType.Equal));
                                    // continue skips the position check below, so a column
                                    // filtered by name is never filtered by account as well.
                                    continue;
                                case "WJ":
                                    selectStatement.Where.And.Add(field.Compare(this.Context.WjBegin, CompareType.Equal));
                                    continue;
                            }
                            // The column at index 2 is compared with the account, which limits the
                            // histogram to this account's rows.
                            if (i == 2)
                            {
                                selectStatement.Where.And.Add(field.Compare(this.account, CompareType.Equal));
                            }
                        }
                        using (IDataReader reader = this.services.DataAccessService.ExecuteReader(this.Context.DatabaseInfo, selectStatement))
                        {
                            try
                            {
                                // The first portion has no ValueFrom, so it is open toward the
                                // start of the account.
                                PortionizedReaderPortionSmart smartPortion = new PortionizedReaderPortionSmart
                                                                                 {
                                                                                     CountRows = this.portionSetup.PortionSize,
                                                                                     Estimated = 1
                                                                                 };
                                // Each histogram row closes the current portion as its ValueTo and
                                // opens the next one with the same row as ValueFrom.
                                while (reader.Read())
                                {
                                    HistogrammKontoblattBelegdatum histogrammKontoblatt = new HistogrammKontoblattBelegdatum(reader);
                                    smartPortion.ValueTo = histogrammKontoblatt;
                                    if (smartPortion.ValueFrom is HistogrammKontoblattBelegdatum)
                                    {
                                        // RowNumber counts cumulatively, so the difference is the
                                        // portion's size; rows at 500 and 1200 give portions of
                                        // 500 and 700 rows.
                                        smartPortion.CountRows = histogrammKontoblatt.RowNumber - ((HistogrammKontoblattBelegdatum)smartPortion.ValueFrom).RowNumber;
                                    }
                                    else
                                    {
                                        // With no lower bound, the row number itself is the count
                                        // of the first portion.
                                        smartPortion.CountRows = histogrammKontoblatt.RowNumber;
                                    }
                                    this.portionList.Add(smartPortion);
                                    // The new portion reuses the row just read as its lower bound,
                                    // so neighbouring portions share a boundary value; its size is
                                    // a PortionSize estimate until the next row or a read corrects
                                    // it.
                                    smartPortion = new PortionizedReaderPortionSmart
                                                       {
                                                           ValueFrom = histogrammKontoblatt,
                                                           CountRows = this.portionSetup.PortionSize,
                                                           Estimated = 1
                                                       };
                                }
                                // Adds the final portion, which has no ValueTo and only the
                                // estimated PortionSize count; when the histogram is empty it is
                                // the only portion and covers the whole account.
                                this.portionList.Add(smartPortion);
                            }
                            finally
                            {
                                reader.Close();
                            }
                        }
                        // An empty list of type T is created only to supply ITypedList metadata
                        // and to be registered with the property handlers.
                        T list = SmartDataObjectListFactory.Create<T>();
                        this.customDeSupported.AddItemToBeHandled(list as ICustomDataelementSupported);
                        this.customProperties.AddItemToBeHandled(list as ICustomProperties);
                        this.InnerTypedList = (list as ITypedList);
                    }
                    traceScope.Done();
                }
            }
        }

        /// <summary>
        /// Returns indexFrom through indexTo inclusive, one GetAt call per index; indexes 10 to 12
        /// give an array of 3.
        /// </summary>
        public TMo[] GetPortion<TMo>(int indexFrom, int indexTo) where TMo : IBaseObject
        {
            TMo[] data = new TMo[indexTo - indexFrom + 1];
            for (int i = indexFrom; i <= indexTo; i++)
            {
                data[i - indexFrom] = GetAt<TMo>(i);
            }
            return data;
        }

        public TMo GetAt<TMo>(int index) where TMo : IBaseObject
        {
            TMo foundObject = default(TMo);
            // Finds the portion holding the index from the summed row counts, together with its
            // start index in the whole list.
            PortionWithStartIndex<PortionData> portion = this.GetPortionOfIndex<PortionData>(this.portionList, index);
            if (portion.PortionizedReaderPortion != null)
            {
                // Reads the portion when it was never read or when ReleaseMemory has dropped its
                // list.
                if (portion.Data == null || portion.Data.Data == null)
                {
                    this.ReadDataOfPortion(portion, index);
                }
                if (portion.Data != null)
                {
                    T list = portion.Data.Data;
                    int indexInPortion = index - portion.StartIndex;
                    if ((indexInPortion >= 0) && (list.Count > indexInPortion))
                    {
                        foundObject = (TMo)list[indexInPortion];
                    }
                    else
                    {
                        // Reading may change the portion's CountRows, so the index can now fall
                        // into another portion; the lookup starts again with the corrected counts.
                        foundObject = GetAt<TMo>(index);
                    }
                }
            }
            return foundObject;
        }

        /// <summary>
        /// Adds the specified item dependent on the read portions.
        /// </summary>
        /// <param name="value">The value to add.</param>
        public void Add(IBaseObject value)
        {
            // Add needs the portions, so BuildPortions must have run.
            Guard.ArgumentNotNull(this.portionList, "Call BuildPortions before.");
            TraceScope traceScope = new TraceScope(DataAccessDependentOPCodes.Portionizer, "SpecialKontoblattBelegdatumPortionizer.Add");
            try
            {
                IPortionizedReaderPortion portion = null;
                // startIndex sums the row counts of the portions before the matching one, so the
                // notification index is a position in the whole list.
                int startIndex = 0;
                // Takes the first portion whose bounds contain the value; because neighbouring
                // portions share a boundary value, an item equal to that value goes to the earlier
                // portion.
                foreach (IPortionizedReaderPortion item in this.portionList)
                {
                    if (this.IsItemWithinPortionBounds(value, item))
                    {
                        portion = item;
                        break;
                    }
                    if (item.CountRows.HasValue)
                    {
                        startIndex += item.CountRows.Value;
                    }
                }
                // When the matching portion was never read, nothing is added and no event is
                // raised; only a trace is written.
                if ((portion != null) && (portion.Data != null))
                {
                    PortionData portionData = portion.Data as PortionData;
                    if (portionData != null)
                    {
                        // PortionData records the item in its add/remove handler and appends it to
                        // the loaded list, if any.
                        portionData.Add(value);
                        if (portionData.Data != null)
                        {
                            // Re-sorts the portion so the new item sits where the portion's sort
                            // fields place it.
                            DataObjectListSorter.SortList(portionData.Data, this.listInfo.SortFields(this.statementProvider));
                        }
                        // Lifted nullable arithmetic: a null CountRows stays null.
                        portion.CountRows = portion.CountRows + 1;
                        if (this.countChangedDelegate != null)
                        {
                            if (portionData.Data != null)
                            {
                                // Finds the item's position after sorting, matching by primary
                                // keys and sort fields.
                                int indexInPortion = portionData.IndexOf(value, this.listInfo.PrimaryKeys(this.Context.DatabaseInfo, portionData.Data.TypeName), this.listInfo.SortFields(this.statementProvider));
                                if (indexInPortion < 0)
                                {
                                    // When the item is not found, the event points at the
                                    // portion's last row, CountRows minus 1, which already counts
                                    // the new item.
                                    if (portion.CountRows != null)
                                    {
                                        // pourtion wurde nie gelesen
                                        indexInPortion = portion.CountRows.Value - 1;
                                    }
                                    else
                                    {
                                        // angegangene Daten wurden nie gelesen
                                        indexInPortion = -1;
                                    }
                                }
                                // startIndex plus the position in the portion gives the index in
                                // the whole list; an item at position 3 of a portion after 1000
                                // rows is reported at 1003.
                                VirtualListCountChangedEventArgs e = new VirtualListCountChangedEventArgs(startIndex + indexInPortion, 1, VirtualListCountChangedAction.Add);
                                this.countChangedDelegate(this, e);
                            }
                        }
                    }
                }
                else
                {
                    traceScope.ExtraTrace("No read portion found to add item.");
                }
                traceScope.Done();
            }
            finally
            {
                traceScope.Dispose();
            }
        }

        public void RemoveAt(int index)
        {
            using (TraceScope traceScope = new TraceScope(DataAccessDependentOPCodes.Portionizer, "SpecialKontoblattBelegdatumPortionizer.RemoveAt"))
            {
                PortionWithStartIndex<PortionData> portion = this.GetPortionOfIndex<PortionData>(this.portionList, index);
                // A portion that was never read is left as it is, and no event is raised.
                if (portion.Data != null)
                {
                    // The local index is the global index minus the portion's start; index 1003 in
                    // a portion starting at 1000 removes position 3.
                    portion.Data.RemoveAt(index - portion.StartIndex);
                    IPortionizedReaderPortion portionizedReaderPortion = portion.PortionizedReaderPortion;
                    // Keeps the summed counts in line with the removal, so later global indexes
                    // move down by one.
                    portionizedReaderPortion.CountRows = portionizedReaderPortion.CountRows - 1;
                    if (this.countChangedDelegate != null)
                    {
                        VirtualListCountChangedEventArgs e = new VirtualListCountChangedEventArgs(index, 1, VirtualListCountChangedAction.Remove);
                        this.countChangedDelegate(this, e);
                    }
                }
                traceScope.Done();
            }
        }
        
        /// <summary>
        /// Gets a value indicating whether this instance is within portion bounds.
        /// </summary>
        /// <param name="item">The item.</param>
        /// <param name="portion"></param>
        /// <returns><c>true</c> if [is within portion bounds] [the specified item]; otherwise, <c>false</c>.
        /// </returns>
        public bool IsItemWithinPortionBounds(IBaseObject item, IPortionizedReaderPortion portion)
        {
            // Starts as true, so a missing bound is treated as open on that side.
            bool isItemWithinPortionBounds = true;

            HistogrammKontoblattBelegdatum from = portion.ValueFrom as HistogrammKontoblattBelegdatum;
            // The lower bound is inclusive: the item is outside only when it compares below
            // ValueFrom.
            if ((from != null) && (HistogrammKontoblattBelegdatum.Compare(from, item) > 0))
            {
                isItemWithinPortionBounds = false;
            }
            else
            {
                HistogrammKontoblattBelegdatum to = portion.ValueTo as HistogrammKontoblattBelegdatum;
                if (to != null)
                {
                    // The upper bound is inclusive too: an item equal to ValueTo is inside.
                    isItemWithinPortionBounds = HistogrammKontoblattBelegdatum.Compare(to, item) >= 0;
                }
            }
            return isItemWithinPortionBounds;
        }

        /// <summary>
        /// Releases the localy stored data of the Strategie and onformes the underlying Strategie to do so.
        /// </summary>
        public void ReleaseMemory()
        {
            // Fails when BuildPortions has not run, because portionList is still null.
            foreach (IPortionizedReaderPortion portion in this.portionList)
            {
                // Only the loaded rows are dropped; each portion keeps its PortionData wrapper,
                // bounds and CountRows.
                ReleaseMemoryOfPortion(portion);
            }
        }

        public IndexOfResult IndexOf(IDictionary<string, object> keyValuePairs, int startIndex, PortionizerSearchMode portionizerSearchMode)
        {
            // Only SearchInReadPortionsOnly is accepted; any other mode fails the guard.
            Guard.ArgumentMatchesCondition(portionizerSearchMode == PortionizerSearchMode.SearchInReadPortionsOnly, "Unsupported PortionizerSearchMode");

            int index = 0;
            bool indexFoundInReadPortion = false;
            foreach (IPortionizedReaderPortion portion in this.portionList)
            {
                // A portion without a count adds nothing to the running index.
                int offset = portion.CountRows.HasValue ? portion.CountRows.Value : 0;
                // Skips portions that end before startIndex; unread portions are passed over
                // without loading them.
                if ((index + offset) >= startIndex)
                {
                    PortionData portionData = portion.Data as PortionData;
                    if (portionData != null)
                    {
                        // startIndex minus index turns the global start into a position inside
                        // this portion.
                        int indexInPortion = portionData.IndexOf(keyValuePairs, startIndex - index);
                        if (indexInPortion >= 0)
                        {
                            index += indexInPortion;
                            indexFoundInReadPortion = true;
                            break;
                        }
                    }
                }
                index += offset;
            }
            // When no read portion contains a match, the result stays
            // IndexNotFoundInUnreadPortion.
            IndexOfResult indexOfResult = new IndexOfResult(IndexOfResult.IndexNotFoundInUnreadPortion);
            if (indexFoundInReadPortion)
            {
                indexOfResult.Index = index;
            }
            return indexOfResult;
        }

        public IndexOfResult IndexOf(IBaseObject value)
        {
            IPortionizedReaderPortion foundPortion = null;
            int startIndex = 0;
            foreach (IPortionizedReaderPortion portion in this.portionList)
            {
                HistogrammKontoblattBelegdatum from = portion.ValueFrom as HistogrammKontoblattBelegdatum;
                // Applies the same inclusive bounds as IsItemWithinPortionBounds, so both methods
                // choose the same portion for a value.
                if ((from == null) || (HistogrammKontoblattBelegdatum.Compare(from, value) <= 0))
                {
                    HistogrammKontoblattBelegdatum to = portion.ValueTo as HistogrammKontoblattBelegdatum;
                    // Here the upper bound is inclusive: Compare(to, value) must be >= 0.
                    if ((to == null) || (HistogrammKontoblattBelegdatum.Compare(to, value) >= 0))
                    {
                        foundPortion = portion;
                        break;
                    }
                }
                if (portion.CountRows.HasValue)
                {
                    startIndex += portion.CountRows.Value;
                }
            }
            IndexOfResult indexOfResult = new IndexOfResult(IndexOfResult.IndexNotFoundInUnreadPortion);
            if (foundPortion != null)
            {
                PortionData portionData = foundPortion.Data as PortionData;
                if (portionData != null)
                {
                    // When the portion is loaded, the object is searched by primary keys and sort
                    // fields; a miss gives IndexNotFoundInReadPortion.
                    int indexInPortion = portionData.IndexOf(value, this.listInfo.PrimaryKeys(this.Context.DatabaseInfo), this.listInfo.SortFields(this.statementProvider));
                    if (indexInPortion >= 0)
                    {
                        startIndex += indexInPortion;
                        indexOfResult.Index = startIndex;
                    }
                    else
                    {
                        indexOfResult.Index = IndexOfResult.IndexNotFoundInReadPortion;
                    }
                }
                else
                {
                    // load data and search for object
                    PortionWithStartIndex<PortionData> portion = new PortionWithStartIndex<PortionData>
                                                                     {
                                                                         PortionizedReaderPortion = foundPortion,
                                                                         StartIndex = startIndex
                                                                     };
                    // Loads the portion with its real start index, so any count-changed event
                    // points at the right positions.
                    this.ReadDataOfPortion(portion, startIndex);
                    portionData = foundPortion.Data as PortionData;
                    if (portionData != null)
                    {
                        int indexInPortion = portionData.IndexOf(value, this.listInfo.PrimaryKeys(Context.DatabaseInfo), this.listInfo.SortFields(this.statementProvider));
                        if (indexInPortion >= 0)
                        {
                            startIndex += indexInPortion;
                            indexOfResult.Index = startIndex;
                        }
                        else
                        {
                            indexOfResult.Index = IndexOfResult.IndexNotFoundInReadPortion;
                        }
                    }
                }
            }
            return indexOfResult;
        }

        /// <summary>
        /// Not supported.
        /// </summary>
        /// <param name="currentPortion">Not relevant for this portionizer type.</param>
        /// <returns>Not supported.</returns>
        public IPortionizer GetAlternativePortionizer(IPortionizedReaderPortion currentPortion)
        {
            // Always throws; this portionizer offers no alternative.
            throw new NotSupportedException();
        }

        public Guid Identifier { get; private set; }

        #endregion

        #region Methods 

        /// <summary>
        /// Loads the rows between the portion's bounds, marks the portion as no longer estimated
        /// and, when the real row count differs from CountRows, corrects it and tells listeners
        /// which positions changed.
        /// </summary>
        private void ReadDataOfPortion(PortionWithStartIndex<PortionData> portion, int index)
        {
            TraceScope traceScope = new TraceScope(DataAccessDependentOPCodes.Portionizer, "SpecialKontoblattBelegdatumPortionizer.ReadDataOfPortion");
            try
            {
                IPortionizedReaderPortion portionizedReaderPortion = portion.PortionizedReaderPortion;
                T data = this.ReadDataOfRows<T>(portionizedReaderPortion.ValueFrom as HistogrammKontoblattBelegdatum, portionizedReaderPortion.ValueTo as HistogrammKontoblattBelegdatum, portionizedReaderPortion.CountRows);
                portionizedReaderPortion.Data = new PortionData(data);
                portionizedReaderPortion.Estimated = 0;
                // For example, a portion with CountRows 500 that reads 480 rows reports a removal
                // of 20, and one that reads 510 rows reports an add of 10.
                if (data.Count != portionizedReaderPortion.CountRows)
                {
                    if (this.countChangedDelegate != null)
                    {
                        int fromIndex = 0;
                        int rowCountChanged = 0;
                        VirtualListCountChangedAction action;
                        // Lifted comparison: with a null CountRows this is false, so the add
                        // branch runs with fromIndex and rowCountChanged left at 0.
                        if (portionizedReaderPortion.CountRows > data.Count)
                        {
                            action = VirtualListCountChangedAction.Remove;
                            if (portionizedReaderPortion.CountRows != null)
                            {
                                rowCountChanged = portionizedReaderPortion.CountRows.Value - data.Count;
                            }
                            // check if the reordered data are in the requested portion
                            if ((portion.StartIndex + rowCountChanged) > index)
                            {
                                fromIndex = portion.StartIndex + data.Count;
                            }
                            else
                            {
                                fromIndex = portion.StartIndex;
                            }
                        }
                        else
                        {
                            action = VirtualListCountChangedAction.Add;
                            if (portionizedReaderPortion.CountRows != null)
                            {
                                // Extra rows are reported after the old end; StartIndex 1000 with
                                // 500 expected and 510 read adds 10 rows starting at 1500.
                                fromIndex = portion.StartIndex + portionizedReaderPortion.CountRows.Value;
                                rowCountChanged = data.Count - portionizedReaderPortion.CountRows.Value;
                            }
                        }
                        VirtualListCountChangedEventArgs e = new VirtualListCountChangedEventArgs(fromIndex, rowCountChanged, action);
                        // CountRows is updated before the handler runs, so a listener that asks
                        // for Count sees the corrected total.
                        portionizedReaderPortion.CountRows = data.Count;
                        this.countChangedDelegate(this, e);
                    }
                    else
                    {
                        portionizedReaderPortion.CountRows = data.Count;
                    }
                }
                traceScope.Done();
            }
            finally
            {
                traceScope.Dispose();
            }
        }

        /// <summary>
        /// Builds the bound parameters from the portion's histogram rows, reads the rows with the
        /// portion procedure using the method chosen by ListType, then sorts the list and registers
        /// it with the property, data-element and version handlers.
        /// </summary>
        private TList ReadDataOfRows<TList>(HistogrammKontoblattBelegdatum from, HistogrammKontoblattBelegdatum to, int? expectedNumberOfRows) where TList : IBaseList
        {
            using (TraceScope traceScope = new TraceScope(DataAccessDependentOPCodes.Portionizer, "SpecialKontoblattBelegdatumPortionizer.ReadDataOfRows"))
            {
                short ebKennzeichenFrom;
                DateTime belegdatumFrom;
                if (from != null)
                {
                    ebKennzeichenFrom = from.EbKennzeichen;
                    belegdatumFrom = from.Belegdatum;
                }
                else
                {
                    // Without a lower bound the range starts at the smallest value SqlDateTime can
                    // hold.
                    ebKennzeichenFrom = 1;
                    belegdatumFrom = SqlDateTime.MinValue.Value;
                }
                short ebKennzeichenTo;
                DateTime belegdatumTo;
                if (to != null)
                {
                    ebKennzeichenTo = to.EbKennzeichen;
                    belegdatumTo = to.Belegdatum;
                }
                else
                {
                    ebKennzeichenTo = 0;
                    // Without an upper bound the range ends one day after the fiscal year's end
                    // date, taken from the context.
                    belegdatumTo = DateTimeHelper.ConvertJJJJMMTTToDateTime(Context.WjEnd, true).AddDays(1);
                }
                // The list alternates parameter names and their values, which is why the optional
                // parameter below is added as two entries.
                List<object> parameters = new List<object>
                                              {
                                                  "MdtID", Context.MdtId,
                                                  "WJ", Context.WjBegin,
                                                  "Kontonr", this.account,
                                                  "bEBKennzeichen", ebKennzeichenFrom,
                                                  "bBelegdatum", belegdatumFrom,
                                                  "tEBKennzeichen", ebKennzeichenTo,
                                                  "tBelegdatum", belegdatumTo,
                                                  "Basiswaehrung", Context.Basiswaehrung,
                                                  "Version", Context.TemporalDataVersion.TransactionNumber,
                                                  "getrennteBearbeitung", Context.GetrennteBearbeitung ? 1 : 0
                                              };
                // An expected count is sent only for portions with an upper bound; the open last
                // portion only has the PortionSize estimate.
                if (expectedNumberOfRows != null && to != null)
                {
                    parameters.Add("expectedNumberOfRecords");
                    parameters.Add(expectedNumberOfRows);
                }
                TList data;
                switch (this.listParam.ListType)
                {
                    case ListType.DataObjectList:
                        data = this.services.DataAccessService.ReadStP<TList>(this.Context.DatabaseInfo, "Torderel.p_irw_getPortion_Kontoblatt_Belegdatum", parameters.ToArray());
                        break;
                    case ListType.SmartList:
                        data = this.services.DataAccessService.ReadStPSmartList<TList>(this.Context.DatabaseInfo, "Torderel.p_irw_getPortion_Kontoblatt_Belegdatum", parameters.ToArray());
                        break;
                    default:
                        throw new InvalidOperationException(this.listParam + " is not supported");
                }
                if (this.listParam.AddDeltaInfo)
                {
                    data.TemporalDataVersion = this.services.DataAccessService.GetTemporalDataVersion(this.Context);
                }
                // The read list is sorted by the list's sort fields, so positions inside a portion
                // follow that order.
                DataObjectListSorter.SortList(data, this.listInfo.SortFields(this.statementProvider));
                this.customDeSupported.AddItemToBeHandled(data as ICustomDataelementSupported);
                this.customProperties.AddItemToBeHandled(data as ICustomProperties);
                // The version handler gets the list as well, so a TemporalDataVersion set on this
                // object reaches it.
                this.versionHandler.AddItemToBeHandled(data);
                
                traceScope.Done();
                return data;
            }
        }

        /// <summary>
        /// Refreshes the specified new context.
        /// </summary>
        /// <param name="newContext">The new context.</param>
        public void Refresh(Context newContext)
        {
            // ReleaseMemory must run while portionList still exists; setting it to null afterwards
            // makes BuildPortions build it again for the new context.
            this.Context = newContext;
            this.ReleaseMemory();
            this.portionList = null;
            this.BuildPortions();
        }
        #endregion

        #region Properties 

        /// <summary>
        /// Reads the open last portion if it has not been read yet, because its PortionSize count
        /// is only an estimate. That read is given the portion's real start as StartIndex and
        /// index. Other unread portions contribute their histogram counts.
        /// </summary>
        public int Count
        {
            get
            {
                int countOfRows = 0;
                foreach (IPortionizedReaderPortion portion in this.portionList)
                {
                    // After ReleaseMemory the wrapper stays in place, so a released last portion
                    // is not read again here and keeps its count from the earlier read.
                    if (portion.Data == null)
                    {
                        if (portion.ValueTo == null)
                        {
                            // read the last portion
                            PortionWithStartIndex<PortionData> p = new PortionWithStartIndex<PortionData>
                                                                       {
                                                                           PortionizedReaderPortion = portion,
                                                                           StartIndex = countOfRows
                                                                       };
                            // Reading the portion here can raise a count-changed event from inside
                            // this getter.
                            this.ReadDataOfPortion(p, countOfRows);
                        }
                    }
                    if (portion.CountRows.HasValue)
                    {
                        countOfRows += portion.CountRows.Value;
                    }
                }
                return countOfRows;
            }
        }

        public bool IsCountEstimated
        {
            get
            {
                // ReadDataOfPortion clears the flag, so the count counts as estimated while at
                // least one portion, including one with a histogram count, has never been read.
                bool isCountEstimated = false;
                foreach (IPortionizedReaderPortion portion in this.portionList)
                {
                    if (portion.Estimated == 1)
                    {
                        isCountEstimated = true;
                        break;
                    }
                }
                return isCountEstimated;
            }
        }

        public TemporalDataVersion TemporalDataVersion
        {
            get
            {
                return this.versionHandler.TemporalDataVersion;
            }
            set
            {
                this.versionHandler.TemporalDataVersion = value;
            }
        }

        public IExtendedSelectStatement Statement
        {
            get
            {
                if (this.useOnlyInStatementProperty == null)
                {
                    // The statement is requested once and reused; a new context from Refresh does
                    // not replace it.
                    this.useOnlyInStatementProperty = this.statementProvider.GetStatementForPortions<T>(PortionizerType.Statement, true);
                }
                return this.useOnlyInStatementProperty;
            }
        }

        public Context Context { get; private set; }

        public StandardServices Services
        {
            get
            {
                return this.services;
            }
        }

        #endregion

        #region ICustomProperties Members 

        public PropertyDescriptorCollection GetProperties()
        {
            return this.customProperties.GetProperties();
        }

        public void ResetProperties()
        {
            this.customProperties.ResetProperties();
        }

        public void SetConverter(string propertyName, TypeConverter typeConverter)
        {
            this.customProperties.SetConverter(propertyName, typeConverter);
        }

        public void SetDisplayIndex(string propertyName, int displayIndex)
        {
            this.customProperties.SetDisplayIndex(propertyName, displayIndex);
        }

        public void SetDisplayName(string propertyName, string displayName)
        {
            this.customProperties.SetDisplayName(propertyName, displayName);
        }

        public void SetIsBrowsable(string propertyName, bool isBrowsable)
        {
            this.customProperties.SetIsBrowsable(propertyName, isBrowsable);
        }

        public void SetIsReadOnly(string propertyName, bool isReadOnly)
        {
            this.customProperties.SetIsReadOnly(propertyName, isReadOnly);
        }

        public void SetPropertyDescriptor(string propertyName, PropertyDescriptor propertyDescriptor)
        {
            this.customProperties.SetPropertyDescriptor(propertyName, propertyDescriptor);
        }

        public void SetPropertyType(string propertyName, System.Type propertyType)
        {
            this.customProperties.SetPropertyType(propertyName, propertyType);
        }

        #endregion

        #region ITypedList Members 

        /// <summary>
        /// Set only by BuildPortions, so GetItemProperties and GetListName need BuildPortions to
        /// have run.
        /// </summary>
        private ITypedList InnerTypedList { get; set; }

        public PropertyDescriptorCollection GetItemProperties(PropertyDescriptor[] listAccessors)
        {
            return this.InnerTypedList.GetItemProperties(listAccessors);
        }

        public string GetListName(PropertyDescriptor[] listAccessors)
        {
            return this.InnerTypedList.GetListName(listAccessors);
        }

        #endregion

        #region PortionListMemoryHandler Members 

        protected override void ReleaseMemoryOfPortion(IPortionizedReaderPortion portion)
        {
            // Drops only the loaded list; the wrapper and its recorded adds and removes stay
            // attached to the portion.
            PortionData portionData = portion.Data as PortionData;
            if (portionData != null)
            {
                portionData.ReleaseMemory();
            }
        }

        #endregion

        /// <summary>
        /// Fügt einen Countchanged Eventhandler hinzu.
        /// </summary>
        /// <param name="countChangedHandler">The handler.</param>
        public void AddCountChangedEventHandler(EventHandler<VirtualListCountChangedEventArgs> countChangedHandler)
        {
            // Handlers are combined, so the same handler added twice is called twice per event.
            this.countChangedDelegate += countChangedHandler;
        }

        /// <summary>
        /// Entfernt einen Countchanged Eventhandler
        /// </summary>
        /// <param name="countChangedHandler">The handler.</param>
        public void RemoveCountChangedEventHandler(EventHandler<VirtualListCountChangedEventArgs> countChangedHandler)
        {
            this.countChangedDelegate -= countChangedHandler;
        }

        public void SetDisplayFormatString(string propertyName, string token, bool overwriteExisting)
        {
            this.customDeSupported.SetDisplayFormatString(propertyName, token, overwriteExisting);
        }

        public void SetFormatString(string propertyName, string formatString)
        {
            this.customDeSupported.SetFormatString(propertyName, formatString);
        }

        public void SetNationDependency(string propertyName, string nationDependency)
        {
            this.customDeSupported.SetNationDependency(propertyName, nationDependency);
        }

        public void SetNewDataelement(string propertyName, IDataelement newDataelement)
        {
            this.customDeSupported.SetNewDataelement(propertyName, newDataelement);
        }

        public void SetNullText(string propertyName, string nullText)
        {
            this.customDeSupported.SetNullText(propertyName, nullText);
        }

        public void SetNullValue(string propertyName, object nullValue)
        {
            this.customDeSupported.SetNullValue(propertyName, nullValue);
        }

        public void SetUseGridConversion(string propertyName, bool useGridConversion)
        {
            this.customDeSupported.SetUseGridConversion(propertyName, useGridConversion);
        }

        #region ICustomDataelementSupported Members

        public WorkItem WorkItem
        {
            get
            {
                return this.customDeSupported.WorkItem;
            }
            set
            {
                this.customDeSupported.WorkItem = value;
            }
        }

        #endregion

        #region Nested Types

        /// <summary>
        /// Holds the loaded list of one portion together with a handler that records Add and
        /// RemoveAt calls; the list can be dropped by ReleaseMemory while the wrapper stays on the
        /// portion.
        /// </summary>
        private sealed class PortionData
        {
            #region Fields 

            private T data;

            /// <summary>
            /// Receives every Add and RemoveAt, whether or not a list is loaded at that time.
            /// </summary>
            private readonly AddRemoveHandler addRemoveHandler = new AddRemoveHandler();

            #endregion

            #region Constructors and Destructors 

            public PortionData(T baseList)
            {
                this.Data = baseList;
            }

            #endregion

            #region Properties 

            public T Data
            {
                get
                {
                    return this.data;
                }
                private set
                {
                    this.data = value;
                    if (this.data != null)
                    {
                        // The recorded actions run against each non-null list assigned here; the
                        // setter is private and used only by the constructor.
                        this.addRemoveHandler.DoActions(this.data);
                    }
                }
            }

            #endregion

            #region Methods 

            public void Add(IBaseObject itemToAdd)
            {
                this.addRemoveHandler.Add(itemToAdd);
                if (this.data != null)
                {
                    // The item is appended at the end; Add in the outer class sorts the list
                    // afterwards.
                    this.data.Add(itemToAdd);
                }
            }

            public void RemoveAt(int index)
            {
                this.addRemoveHandler.RemoveAt(index);
                if (this.data != null)
                {
                    this.data.RemoveAt(index);
                }
            }

            public void ReleaseMemory()
            {
                // Only the list reference is dropped; the add/remove handler keeps its contents.
                this.data = null;
            }

            public int IndexOf(IDictionary<string, object> keyValuePairs, int startIndex)
            {
                int indexInList = -1;
                if (this.data != null)
                {
                    // Returns -1 while no list is loaded, so callers treat a released portion as
                    // having no match.
                    indexInList = MappedObjectListHelper.IndexOf(this.data, keyValuePairs, startIndex);
                }
                return indexInList;
            }

            public int IndexOf(IBaseObject objectToFind, StringCollection properties, SortField[] sortFields)
            {
                int indexInList = -1;
                if (this.data != null)
                {
                    // Matches by the given key properties and sort fields and returns -1 when no
                    // list is loaded.
                    indexInList = MappedObjectListHelper.IndexOf(this.data, objectToFind, properties, sortFields);
                }
                return indexInList;
            }

            #endregion
        }

        #endregion
    }
}
