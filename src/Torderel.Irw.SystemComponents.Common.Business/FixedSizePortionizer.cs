using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Linq;
using Torderel.Framework.Data;
using Torderel.Framework.Data.StatementManager;
using Torderel.Framework.Diagnostics;
using Torderel.Framework.Diagnostics.RealTimeTracing;
using Torderel.Framework.WorkItemModel;
using Torderel.Irw.Kernel;
using Torderel.Irw.SystemComponents.Common.DataAccessDependent;
using Torderel.Irw.SystemComponents.Common.DataAccessDependent.Business;
using Torderel.Irw.SystemComponents.Common.DataAccessDependent.Interface;
using Torderel.Irw.SystemComponents.Data.Interface;
using Torderel.Irw.SystemComponents.Data.MetaData.Interface;

namespace Torderel.Irw.SystemComponents.Common.Business
{
    /// <summary>
    /// Portionizer that are using a fixed portion-sizes.
    /// </summary>
    internal class FixedSizePortionizer<T> : PortionListMemoryHandler, IPortionizer, ICustomProperties, ICustomDataelementSupported, ITypedList, ITemporalDataVersionized
        where T : IBaseList
    {
        /// <summary>
        /// Enty in the internal Portionlist
        /// </summary>
        private sealed class PortionData : ITemporalDataVersionized
        {
            /// <summary>
            /// Rows of the portion
            /// </summary>
            private IBaseList data;
            /// <summary>
            /// First row of the portion
            /// </summary>
            private IBaseObject first;
            private readonly CustomPropertiesHandler customProperties;
            private readonly CustomDataelementSupportedHandler customDeSupported;
            private readonly AddRemoveHandler addRemoveHandler;

            public PortionData(CustomPropertiesHandler customProperties, CustomDataelementSupportedHandler customDeSupported)
            {
                this.customProperties = customProperties;
                this.customDeSupported = customDeSupported;
                addRemoveHandler = new AddRemoveHandler();
            }


            public bool IsComplete { get; private set; }

            /// <summary>
            /// First row of the portion
            /// </summary>
            public IBaseObject First
            {
                get { return first; }
                set
                {
                    // Setting a new first row throws away any rows read for the old one, so the
                    // portion has to be read again.
                    first = value;
                    data = null;
                    IsComplete = false;
                }
            }

            /// <summary>
            /// List of objects in the portion. Objects in this portion are not read untily 
            /// Data is granted.
            /// </summary>
            public IBaseList Data
            {
                get { return data; }
                set
                {
                    data = value;
                    // Register items for flag handling
                    customDeSupported.AddItemToBeHandled(data as ICustomDataelementSupported);
                    customProperties.AddItemToBeHandled(data as ICustomProperties);

                    // Inserts and removals recorded while the portion was unread are applied to
                    // the newly read rows, so those changes survive a late read.
                    addRemoveHandler.DoActions(data);

                    IsComplete = true;
                }
            }

            // If new row inserted to list, but this was set in the meantime for example in context refresh, then the new row will be added.
            public void Add(IBaseObject value)
            {
                // The change is always recorded; it is also applied straight away only when the
                // rows are already in memory, and otherwise it is applied when Data is set.
                addRemoveHandler.Add(value);
                if (IsComplete)
                {
                    data.Add(value);
                }
            }

            // If new row removed from list, but this was set in the meantime for example in context refresh, then the row will be removed.
            public void RemoveAt(int index)
            {
                addRemoveHandler.RemoveAt(index);
                if (IsComplete)
                {
                    data.RemoveAt(index);
                }
            }

            public void ReleaseMemory()
            {
                // Unregister items from flag handling
                customProperties.RemoveItemToBeHandled(data as ICustomProperties);
                customDeSupported.RemoveItemToBeHandled(data as ICustomDataelementSupported);

                data = null;
                IsComplete = false;
            }

            public TemporalDataVersion TemporalDataVersion 
            { 
                get
                {
                    // Null while the portion has not been read or after its memory has been
                    // released.
                    TemporalDataVersion result = null;
                    if (data != null)
                    {
                        result = data.TemporalDataVersion;
                    }
                    return result;
                }
                set 
                { 
                    if(data!=null)
                        data.TemporalDataVersion = value;
                }
            }
        }

        /// <summary>
        /// Read index
        /// </summary>
        private IPortionizedReaderPortionList portionList;

        /// <summary>
        /// Standard services of the application
        /// </summary>
        private readonly StandardServices services;

        /// <summary>
        /// Context
        /// </summary>
        private Context context;

        /// <summary>
        /// Contains the size of the several portions (virtual part size and window size)
        /// </summary>
        private readonly VirtualReaderPortionSetup portionSetup;

        /// <summary>
        /// Provides access to statements that should be used to read the portions.
        /// </summary>
        private readonly IPortionsStatementProvider statementProvider;
        private ITableData TableData
        {
            get
            {
                if (useOnlyInTableDataProperty == null)
                {
                    // The table metadata is looked up on first use with the current context's
                    // database info and then kept, including after Refresh changes the context.
                    useOnlyInTableDataProperty =
                        services.MetadataSpecificService(context.DatabaseInfo).Table<T>();
                }
                return useOnlyInTableDataProperty;
            }
        }
        private ITableData useOnlyInTableDataProperty;

        private bool IsNullableInDatabase(string field)
        {
            bool result = true;
            IFieldData fieldData = TableData[field];
            if (fieldData != null)
            {
                result = fieldData.IsNullable;
            }
            return result;
        }

        /// <summary>
        /// Access to primary key fields
        /// </summary>
        private StringSortInfoCollection PrimKeyFields
        {
            get
            {
                // Built once from the table's primary key fields, in the order the metadata gives
                // them.
                if (useOnlyInPrimKeyFieldsProperty == null)
                {
                    //=================================
                    // primary keys
                    //---------------------------------
                    useOnlyInPrimKeyFieldsProperty = new StringSortInfoCollection();
                    foreach (IFieldData @field in TableData.PrimaryKeyFields)
                    {
                        useOnlyInPrimKeyFieldsProperty.Add(new StringSortInfo(@field));
                    }
                }
                return useOnlyInPrimKeyFieldsProperty;
            }
        }
        private StringSortInfoCollection useOnlyInPrimKeyFieldsProperty;

        /// <summary>
        /// Parameter of list to read
        /// </summary>
        private readonly ListParam listParam;

        /// <summary>
        /// Contains infos about the list, needed during reading.
        /// </summary>
        private readonly BaseListInfo<T> listInfo;

        private readonly ICancelManager cancelManager;
        private readonly object lockBuildPortions = new Object();


        /// <summary>
        /// Create temporal list. Only to be called from PortionListPager.
        /// </summary>
        public FixedSizePortionizer(Context context, StandardServices services, IPortionsStatementProvider statementProvider, VirtualReaderPortionSetup portionSetup, ListParam listParam, ICancelManager cancelManager)
            :base(portionSetup)
        {
            Tracer.Information(TraceCategories.VirtualReader, "FixedSizePortionizer called");

            using (TraceScope ts = new TraceScope(DataAccessDependentOPCodes.Portionizer, "FixedSizePortionizer started"))
            {
                ts.Done();
            }

            this.services = services;
            this.context = context;
            this.portionSetup = portionSetup;
            this.statementProvider = statementProvider;
            this.listParam = listParam;

            customProperties = new CustomPropertiesHandler();
            customDeSupported = new CustomDataelementSupportedHandler();

            // The identifier is always empty.
            Identifier = Guid.Empty;

            listInfo = new BaseListInfo<T>(services);
            this.cancelManager = cancelManager;
        }

        /// <summary>
        /// Fills portion list
        /// </summary>
        public void BuildPortions()
        {
            // The lock and the null check together make sure the portions are built only once,
            // even when several callers start building at the same moment.
            lock (lockBuildPortions)
            {
                using (TraceScope ts = new TraceScope(DataAccessDependentOPCodes.Portionizer, "FixedSizePortionizer::BuildPortions"))
                {
                    if (portionList == null)
                    {
                        //=============================
                        // Read first row of every portion
                        //-----------------------------
                        ReadParam readParamFirst = new ReadParam()
                            {
                                SqlInfo =
                                    {
                                        Statement = BuildFirstRowsStatement(),
                                        OriginalStatementMustnotbeChanged = false
                                    },
                                ListInfo =
                                    {
                                        ListType = listParam.ListType,
                                        AddDeltaInfo = listParam.AddDeltaInfo
                                    }
                            };

                        // Without a cancel manager, a standard one is created just for this read.
                        T firstRows = services.DataAccessService.Read<T>(context, readParamFirst, cancelManager ?? StandardServices.CreateStandardCancelManager());

                        /* first assign VirtualReaderPortionList to ensure flags will be created if not existent.
                         * Don't pull up! */
                        portionList = new PortionizedReaderPortionSmartList { TemporalDataVersion = firstRows.TemporalDataVersion };

                        // Create portion list
                        foreach (IBaseObject row in firstRows)
                        {
                            PortionData data = new PortionData(customProperties, customDeSupported) { First = row };

                            IPortionizedReaderPortion portion = portionList.NewPortionizedReaderPortion();
                            portion.ValueFrom = data.First;
                            // Every portion starts out counted at the full portion size. Only the
                            // last portion is read straight away, so the total is exact after this
                            // method even though the other portions are still unread.
                            portion.CountRows = portionSetup.PortionSize;
                            portion.Data = data;
                            portionList.Add(portion);
                        }

                        //=============================
                        // Set count of portions
                        //-----------------------------
                        int numberOfPortions = portionList.Count;
                        ts.SetIntVal0(numberOfPortions); ts.ExtraTrace("portionList.Count");
                        if (numberOfPortions > 0)
                        {
                            ts.ExtraTrace("Getting the last portion to get the real count");
                            IPortionizedReaderPortion lastPortion = portionList[numberOfPortions - 1];
                            // The last portion is usually shorter than the portion size, so
                            // reading it replaces its assumed count with the real one. With 120
                            // rows and a portion size of 50, the total becomes 50 + 50 + 20 = 120.
                            ReadDataOfPortion(lastPortion); // so we get the real number of rows

                            //============================
                            // Portions Data equals complete list
                            //----------------------------
                            PortionData portionData = lastPortion.Data as PortionData;
                            // When there is only one portion, the last portion holds the whole
                            // list, and its rows serve as the inner list for the ITypedList
                            // members.
                            if (portionData != null && portionData.IsComplete)
                            {
                                InnerList = portionData.Data;
                            }

                            //=====================
                            // Set total count of list
                            //---------------------
                            int totalCount = 0;
                            foreach (IPortionizedReaderPortion portion in portionList)
                            {
                                totalCount += portion.CountRows ?? 0;
                            }
                            ts.SetIntVal0(totalCount); ts.ExtraTrace("Count all rows");
                        }
                        else
                        {
                            // With no rows, the empty result of the first-row read still serves as
                            // the inner list, so GetItemProperties and GetListName can answer.
                            InnerList = firstRows;
                        }
                    }

                    ts.Done();
                }
            }
        }


        /// <summary>
        /// Build statement to read firstRows of every portion
        /// </summary>
        /// <returns>Select statement that reads first row of every portion of the original statement of the portionized list.</returns>
        private IExtendedSelectStatement BuildFirstRowsStatement()
        {
            //=======================
            // Build select statement to read first row of every portion
            //-----------------------
            IExtendedSelectStatement selectStatement = statementProvider.GetStatementForPortions<T>(PortionizerType.FixedSizePortions, true);
            // A portion boundary is only well defined when the statement has a sort order, so a
            // statement without sort fields is rejected.
            Guard.ArgumentMatchesCondition(selectStatement.SortFields.Count > 0, "FixedSizePortionizer - No sortfields specified");
            // Clone statement for futher manipulation
            var copiedSelectStatement = selectStatement.Clone();
            // Mix sortfields from the original statement with the primary keys to avoid problems with non sortable fields like lobs.
            ISortFieldCollection sortFields = MixSortFieldsWithPrimaryKey(selectStatement);
            // Create row number
            IRowNumber rn = services.StatementService.CreateRowNumber(sortFields, "RN");
            // Add row number
            copiedSelectStatement.SelectFields.Add(rn);
            // Clear sortfields to avoid badly sorted subselect
            copiedSelectStatement.SortFields.Clear();

            // Create result statement
            ISubSelectAsTable subSelect = copiedSelectStatement.AsTable("t0902091028");
            IExtendedSelectStatement result = services.StatementService.CreateExtendedSelectStatement();
            result.From = subSelect;
            // Copy selectfields to result statement
            foreach (IForSelect forSelect in selectStatement.SelectFields)
            {
                IForSelect selectField = subSelect.CreateField(forSelect.OutputName, string.Empty);
                result.SelectFields.Add(selectField);
            }

            IField rowNumberField = subSelect.CreateField("RN", string.Empty);
            ICalculate calculateExpr = services.StatementService.CreateCalculateAggregat(rowNumberField,
                                                                                    CalculateOperator.Module,
                                                                                    portionSetup.PortionSize);
            ICompareElement compareElement = services.StatementService.CreateCompareElement(calculateExpr, 1, CompareType.Equal);
            result.Where.And.Add(compareElement);

            // Sorting by the row number keeps the first rows in the same order as the portions,
            // which every index calculation over the portion list depends on.
            result.SortFields.Add(rowNumberField.AsSortField(SortOrder.Asc));

            return result;
        }

        /// <summary>
        /// Mixes the sortfields with the primary keys to avoid problems with non sortable fields like lobs.
        /// </summary>
        /// <param name="baseStatement">Statement</param>
        /// <returns>The sortfields of the statement with the future sortable fields from the primaray key</returns>
        private ISortFieldCollection MixSortFieldsWithPrimaryKey(IExtendedSelectStatement baseStatement)
        {
            // The sort fields are cloned so the primary key fields added below do not change the
            // statement they came from.
            ISortFieldCollection sortFields = baseStatement.SortFields.Clone();
            foreach (StringSortInfo ssi in PrimKeyFields)
            {
                IForSelect selField = baseStatement.SelectFields.GetItemByOutputName(ssi.Value);
                // A primary key field is only appended when the statement selects it under the
                // same output name, because the row number can only sort on selected columns.
                if (selField != null)
                {
                    sortFields.Add(selField.AsSortField(SortOrder.Asc));
                }
            }
            return sortFields;
        }

        /// <summary>
        /// Returns object in list on index.
        /// </summary>
        /// <param name="index">Index of object to find</param>
        /// <typeparam name="TMo">Requested object type</typeparam>
        /// <returns>The index item or null if not existing</returns>
        public TMo GetAt<TMo>(int index) where TMo : IBaseObject
        {
            Guard.ArgumentNotNull(portionList, "Call BuildPortions first");

            TMo result = default(TMo);

            // The portion is located from the counts of the portions in front of it, so counts
            // that are still assumed shift the index of every later row.
            PortionWithStartIndex<PortionData> portionWithStartIndex = GetPortionOfIndex<PortionData>(portionList, index);
            if (portionWithStartIndex.PortionizedReaderPortion != null)
            {
                // A portion whose count has dropped to zero, or whose count is unknown, is not
                // read, and the default value is returned.
                if (portionWithStartIndex.PortionizedReaderPortion.CountRows > 0)
                {
                    PortionData pd = portionWithStartIndex.Data;
                    if (pd != null)
                    {
                        // A portion that is not yet in memory is read on first access, which means
                        // a database query. Reading it also corrects its count.
                        if (!pd.IsComplete)
                        {
                            ReadDataOfPortion(portionWithStartIndex.PortionizedReaderPortion);
                        }

                        int countData = pd.Data.Count;
                        int indexWithinPortionData = index - portionWithStartIndex.StartIndex;
                        // An index beyond the rows actually read gives the default value rather
                        // than an exception.
                        if (indexWithinPortionData >= 0 && indexWithinPortionData < countData)
                        {
                            result = (TMo)pd.Data[indexWithinPortionData];
                        }
                    }
                }
            }

            return result;
        }

        /// <summary>
        /// Returns objects between special portions in list
        /// </summary>
        /// <param name="indexFrom">start index</param>
        /// <param name="indexTo">end index</param>
        TMo[] IPortionizer.GetPortion<TMo>(int indexFrom, int indexTo)
        {
            // Both bounds are inclusive, so 3 to 5 returns three items. Each item comes from
            // GetAt, so the range can trigger portion reads.
            TMo[] result = new TMo[indexTo - indexFrom + 1];

            for (int i = indexFrom; i <= indexTo; ++i)
            {
                result[i - indexFrom] = GetAt<TMo>(i);
            }

            return result;
        }

        /// <summary>
        /// Total count of rows
        /// </summary>
        public int Count
        {
            get
            {
                Guard.ArgumentNotNull(portionList, "Call BuildPortions() first");

                int result = 0;
                int count = portionList.Count;
                for (int i = 0; i < count; ++i)
                {
                    IPortionizedReaderPortion portion = portionList[i];
                    // A portion whose count is still unknown adds nothing to the total.
                    if (portion != null && portion.CountRows != null)
                    {
                        result += portion.CountRows.Value;
                    }
                }

                return result;
            }
        }

        /// <summary>
        /// The count of rows is never estimated
        /// </summary>
        public bool IsCountEstimated
        { 
            get { return false; }
        }

        /// <summary>
        /// Identifier of list
        /// </summary>
        public Guid Identifier { get; private set; }

        /// <summary>
        /// Access to internal version of the underlying list.
        /// </summary>
        public TemporalDataVersion TemporalDataVersion
        {
            // Throws if called before BuildPortions, because the portion list is only created
            // there.
            get { return portionList.TemporalDataVersion; }
            set { portionList.TemporalDataVersion = value; }
        }

        /// <summary>
        /// Release memory of portions
        /// </summary>
        public void ReleaseMemory()
        {
            // Requires BuildPortions to have run; the rows are read again from the database on
            // next access.
            foreach (IPortionizedReaderPortion portion in portionList)
            {
                ReleaseMemoryOfPortion(portion);
            }
        }

        /// <summary>
        /// Release memory of one portion
        /// </summary>
        /// <param name="portion">Holds data to release</param>
        protected override void ReleaseMemoryOfPortion(IPortionizedReaderPortion portion)
        {
            ((PortionData)portion.Data).ReleaseMemory();
        }

        /// <summary>
        /// Add one item to list
        /// </summary>
        /// <param name="value">Value to add</param>
        public void Add(IBaseObject value)
        {
            //=================
            // Find portion of value
            //-----------------
            IPortionizedReaderPortion fittingPortion = null;
            int indexStart = 0;
            // The bounds are checked before the count is added, so indexStart ends up at the
            // start of the matching portion.
            foreach (IPortionizedReaderPortion portion in portionList)
            {
                if (IsItemWithinPortionBounds(value, portion))
                {
                    fittingPortion = portion;
                    break;
                }

                if (portion.CountRows != null)
                {
                    indexStart += portion.CountRows.Value;
                }
            }

            // A row that fits no portion is not added, and no event is raised.
            if (fittingPortion != null)
            {
                //===================
                // Portion exists
                //-------------------
                PortionData portionData = (PortionData)fittingPortion.Data;
                // The new row is only put into portions that are already in memory, and the rows
                // are sorted again. For unread portions the row arrives with the next read from
                // the database.
                if (portionData.IsComplete)
                {
                    // Do not add till it comes from database. It is a seldom case and adding has performance problems with unsorted colums without index e.g. longbinary
                    // Do not change F4138110048 Bug 46: Sonderlaufnr. einer neu erfasster Datensatz wird in Zeile 1 einfuegt!
                    portionData.Add(value);
                    DataObjectListSorter.SortList(portionData.Data, listInfo.SortFields(statementProvider));
                }
                // Mark the portion, so it will be read if called
                fittingPortion.CountRows = (fittingPortion.CountRows == null) ? null : fittingPortion.CountRows + 1;

                if (countChangedDelegate != null)
                {
                    // If the portion is read, a more exact position will be calculated. If nut read, the item is placed at the beginning of the portion.
                    int index = indexStart;
                    if (portionData.IsComplete)
                    {
                        // For a portion in memory, the raised index is the portion's start plus the
                        // row's position inside the sorted portion data.
                        index = indexStart + portionData.Data.IndexOf(value, listInfo.PrimaryKeys(context.DatabaseInfo, portionData.Data), listInfo.SortFields(statementProvider));
                        
                    }

                    VirtualListCountChangedEventArgs virtualListCountChangedEventArgs = new VirtualListCountChangedEventArgs(index, 1, VirtualListCountChangedAction.Inserted);
                    countChangedDelegate(this, virtualListCountChangedEventArgs);
                }
            }
        }

        /// <summary>
        /// Remove one item from list
        /// </summary>
        /// <param name="index">Position to remove item</param>
        public void RemoveAt(int index)
        {
            //=================
            // Find portion of row of value
            //-----------------
            PortionWithStartIndex<PortionData> portionWithStartIndex = GetPortionOfIndex<PortionData>(portionList, index);

            if (portionWithStartIndex.PortionizedReaderPortion != null)
            {
                //===================
                // Portion exists
                //-------------------
                PortionData portionData = portionWithStartIndex.Data;
                if (portionData != null)
                {
                    // Turns the absolute index into a position within the portion, for example
                    // index 57 with a portion starting at 50 becomes 7.
                    portionData.RemoveAt(index - portionWithStartIndex.StartIndex);
                    //reduce number of rows in portion
                    portionWithStartIndex.PortionizedReaderPortion.CountRows = (portionWithStartIndex.PortionizedReaderPortion.CountRows == null) ? null : portionWithStartIndex.PortionizedReaderPortion.CountRows - 1;

                    if (countChangedDelegate != null)
                    {
                        VirtualListCountChangedEventArgs virtualListCountChangedEventArgs = new VirtualListCountChangedEventArgs(index, 1, VirtualListCountChangedAction.Removed);
                        countChangedDelegate(this, virtualListCountChangedEventArgs);
                    }
                }
            }
        }

        /// <summary>
        /// Checks if item in Range of portion
        /// </summary>
        /// <param name="item">Item to check</param>
        /// <param name="portion">Portion to check against</param>
        /// <returns>True if item within portion's range</returns>
        /// <remarks>Torderel.SystemComponents.Common.DataAccessDependent.Interface.PortionList.TableDataInList equals null in statement providers converting sort fields.</remarks>
        public bool IsItemWithinPortionBounds(IBaseObject item, IPortionizedReaderPortion portion)
        {
            bool result = false;
            int countPortions = portionList.Count;
            IExtendedSelectStatement selStatement = statementProvider.GetStatementForPortions<T>(PortionizerType.FixedSizePortions, true);
            ISortFieldCollection sortFieldsOfStatement = selStatement.SortFields;
            StringCollection fieldsToCheck = new StringCollection();
            if (sortFieldsOfStatement != null && sortFieldsOfStatement.Count > 0)
            {
                // use sortfields
                foreach (ISortField sortField in sortFieldsOfStatement)
                {
                    fieldsToCheck.Add(((IField)sortField.Field).OutputName);
                }
            }
            else
            {
                // use primary keys
                foreach (IFieldData field in TableData.PrimaryKeyFields)
                {
                    fieldsToCheck.Add(field.PropertyName);
                }
            }

            // Is primary key already in the next portionss? 
            int i = 0;
            // Looks for the position of the portion's own first row, using the sort fields, or the
            // primary key when there are none. If no match is found, i ends up equal to the number
            // of portions.
            for (; i < countPortions; ++i)
            {
                if (MappedObjectListHelper.AreDataEqual(fieldsToCheck, ((PortionData)portion.Data).First, ((PortionData)portionList[i].Data).First))
                {
                    // Item is next portion, so all rows in this portion have to be greater than this item
                    break;
                }
            }
            // The last portion has no upper bound, so any row fits it.
            if (i + 1 == countPortions)
            {
                // Portion is last, so every item is within its range
                result = true;
            }

            if (!result && sortFieldsOfStatement != null && sortFieldsOfStatement.Count > 0)
            {
                // no duplicate primary key the item is not in the next portions
                // get the portion of the current list, for every portion with the same sortfield layout there has to be an overlapping
                PortionData currentPortion = (PortionData)portionList[i].Data;
                int cmp = ComparePortionDataToItem(currentPortion, item, sortFieldsOfStatement);
                // The item must sort at or after this portion's first row and strictly before the
                // next portion's first row.
                if (cmp > 0 || cmp == 0)
                {
                    // Reaching this line means i + 1 is smaller than the number of portions, so
                    // the next portion exists.
                    PortionData nextPortion = (PortionData)portionList[i + 1].Data;
                    cmp = ComparePortionDataToItem(nextPortion, item, sortFieldsOfStatement);
                    if (cmp < 0)
                    {
                        result = true;
                    }
                }
            }

            return result;
        }

        /// <summary>
        /// Compares every sort field of the statement.
        /// </summary>
        /// <param name="portion">Data of portion</param>
        /// <param name="item">Item that should be tested</param>
        /// <param name="sortFields">Comparison Information</param>
        /// <returns>The result of comparing the item with the first row of the portion, respecting the sort order.</returns>
        private static int ComparePortionDataToItem(PortionData portion, IBaseObject item, IEnumerable<ISortField> sortFields)
        {
            Guard.ArgumentNotNull(portion, "portion");
            Guard.ArgumentNotNull(item, "item");
            Guard.ArgumentNotNull(sortFields, "sortFields");

            int cmp = 0;
            foreach (ISortField sortField in sortFields)
            {
                string fieldName = sortField.Field.OutputName;
                // Values are compared culture-invariantly, so the order does not depend on the
                // current thread's culture. The first sort field that differs decides.
                cmp = Comparer.DefaultInvariant.Compare(item[fieldName], portion.First[fieldName]);
                if (cmp != 0)
                {
                    // The sign is flipped for a descending sort field, so a positive result always
                    // means the item sorts after the first row.
                    cmp = sortField.SortOrder == SortOrder.Desc ? cmp * -1 : cmp;
                    break;
                }
            }
            return cmp;
        }

        /// <summary>
        /// Searches the read portions for rows with the given field values
        /// </summary>
        /// <param name="keyValuePairs">The search arguments by field names and their respective value to search for.</param>
        /// <param name="startIndex">The row -index to begin this search with.</param>
        /// <param name="portionizerSearchMode"></param>
        /// <returns>The first index of the searching result, provides information whether unread portions remain.</returns>
        public IndexOfResult IndexOf(IDictionary<string, object> keyValuePairs, int startIndex, PortionizerSearchMode portionizerSearchMode)
        {
            // Only portions already in memory are searched; any other search mode is rejected.
            Guard.ArgumentMatchesCondition(portionizerSearchMode == PortionizerSearchMode.SearchInReadPortionsOnly, "Unsupported PortionizerSearchMode");
            int result = 0;
            bool found = false;

            foreach (IPortionizedReaderPortion portion in portionList)
            {
                // Portions that end before startIndex are skipped; the running row offset is still
                // added for them further down.
                if (portion != null && portion.CountRows != null && ((result + portion.CountRows.Value) >= startIndex) && portion.Data != null)
                {
                    PortionData pd = (PortionData)portion.Data;
                    // Do not read not read portions. Read data may contain changed informations, get the complete portion is too time consuming, only objects in this portion should be compared.
                    if (pd.IsComplete)
                    {
                        int portionResult = pd.Data.IndexOf(keyValuePairs, startIndex - result);
                        if (portionResult >= 0)
                        {
                            // The returned index is the zero-based position: the running offset
                            // plus the match position.
                            result += portionResult;
                            found = true;
                            break;
                        }
                    }
                }

                if (portion != null && portion.CountRows != null)
                {
                    result+= portion.CountRows.Value;
                }
            }

            // When nothing is found, the result marks that unread portions may still hold a match.
            IndexOfResult indexOfResult = new IndexOfResult(IndexOfResult.IndexNotFoundInUnreadPortion);
            if (found)
            {
                indexOfResult.Index = result;
            }
            return indexOfResult;
        }

        /// <summary>
        /// Searches the index of a given instance
        /// </summary>
        /// <param name="value">The instance to search</param>
        /// <returns>The first index of result</returns>
        public IndexOfResult IndexOf(IBaseObject value)
        {
            IndexOfResult result = new IndexOfResult(IndexOfResult.IndexNotFoundInUnreadPortion);
            IExtendedSelectStatement statement = statementProvider.GetStatementForPortions<T>(PortionizerType.FixedSizePortions, true);
            ISortFieldCollection sortFieldsOfStatement = statement.SortFields;

            int countPortions = portionList.Count;

            // as any new value can not be allocated to portions already read, we need to detect the right portion for indexOf first.
            // The right portion is most likely the next unread portion.
            int indexInList = 0;
            for (int i = 0; i < countPortions; i++)
            {
                IPortionizedReaderPortion portion = portionList[i];
                int cmp = ComparePortionDataToItem((PortionData)portion.Data, value, sortFieldsOfStatement);
                // Only portions whose first row sorts at or before the value are considered. The
                // portion is searched when the next portion's first row sorts at or after the
                // value, or when it is the last portion.
                if (cmp >= 0)
                    // check comparison with after portion, as this portion will not be examined in this iteration.
                {
                    bool examineCurrentPortion = false;
                    if (i + 1 < countPortions)
                    {
                        IPortionizedReaderPortion nextPortion = portionList[i + 1];
                        cmp = ComparePortionDataToItem((PortionData)nextPortion.Data, value, sortFieldsOfStatement);
                        if (cmp <= 0)
                        {
                            examineCurrentPortion = true;
                        }
                    }
                    else
                    {
                        // last portion needs to be read
                        examineCurrentPortion = true;
                    }

                    if (examineCurrentPortion)
                    {
                        // the current portion contains "value" we are looking for...
                        // ...but is it read already?
                        PortionData currentPortion = (PortionData)portion.Data;
                        if (!currentPortion.IsComplete)
                        {
                            // the portion needs to be read
                            ReadDataOfPortion(portion);
                        }

                        // detect the index in the read portion
                        int portionIndexOf = currentPortion.Data.IndexOf(value, listInfo.PrimaryKeys(context.DatabaseInfo), listInfo.SortFields(statementProvider));
                        if (portionIndexOf >= 0)
                        {
                            result.Index = portionIndexOf + indexInList;
                            break;
                        }
                    }

                    // The offset only grows for portions with a first row at or before the value.
                    // Earlier portions that were skipped add nothing.
                    if (portion.CountRows != null)
                    {
                        indexInList += portion.CountRows.Value;
                    }
                }
            }

            return result;
        }

        #region IPortionizer Members
        /// <summary>
        /// Columns to read in every portion
        /// </summary>
        public IExtendedSelectStatement Statement
        {
            get
            {
                if (useOnlyInStatementProperty == null)
                {
                    useOnlyInStatementProperty = statementProvider.GetStatementForPortions<T>(PortionizerType.FixedSizePortions, true);
                }
                return useOnlyInStatementProperty;
            }
        }
        private IExtendedSelectStatement useOnlyInStatementProperty;

        /// <summary>
        /// Context, where portionizer is used
        /// </summary>
        public Context Context
        {
            get { return context; }
        }

        /// <summary>
        /// The services available in the Context
        /// </summary>
        public StandardServices Services
        {
            get { return services; }
        }

        #endregion // IPortionizer Members

        /// <summary>
        /// Read a portion completly with starting row reader
        /// </summary>
        /// <param name="portion">Portion to read</param>
        private void ReadDataOfPortion(IPortionizedReaderPortion portion)
        {
            using (TraceScope ts = new TraceScope(DataAccessDependentOPCodes.Portionizer, "FixedSizePortionizer::ReadDataOfPortion"))
            {
                // Rows are read starting from the portion's first row, including that row, up to
                // the portion size.
                PortionData portionData = (PortionData)portion.Data; ts.ExtraTrace("portion.ValueFrom:" + portion.ValueFrom);

                //========================================
                // Read data with starting row control
                //----------------------------------------
                StartingRowParams startingRowParams = new StartingRowParams
                        {
                            CountRowsToRead    = portionSetup.PortionSize,
                            Direction          = Direction.Forwards,
                            IncludeStartingRow = true,
                            StartingRow        = portionData.First,
                            Statement          = Statement,
                            ListInfo           = listParam
                        };
                // Take over the sortfields of the statement to the columns because the statement can possibly differ from the last statement.
                Dictionary<string, StringSortInfo> checkDuplicatesDictionary = new Dictionary<string, StringSortInfo>();
                IExtendedSelectStatement statementWithSortCols = statementProvider.GetStatementForSortFields<T>(null, true);
                foreach (ISortField sortField in statementWithSortCols.SortFields)
                {
                    // Nullability comes from the table metadata; a field that the metadata does
                    // not know is treated as nullable.
                    StringSortInfo sorter = new StringSortInfo(sortField, IsNullableInDatabase(sortField.Field.OutputName));
                    if (!checkDuplicatesDictionary.ContainsKey(sorter.Value))
                    {
                        checkDuplicatesDictionary.Add(sorter.Value, sorter);
                    }
                }
                // Take over the primary keys
                foreach (StringSortInfo sorter in PrimKeyFields)
                {
                    if (!checkDuplicatesDictionary.ContainsKey(sorter.Value))
                    {
                        checkDuplicatesDictionary.Add(sorter.Value, sorter);
                    }
                }
                // Fill the collection
                foreach (StringSortInfo sorter in checkDuplicatesDictionary.Values)
                {
                    startingRowParams.PrimKeyFields.Add(sorter);
                }
                // Read
                StartingRowReader reader = new StartingRowReader(services.StatementService, services.DataAccessService, services.WorkItem);
                T list = reader.ReadWithStartingRow<T>(context, startingRowParams, cancelManager);

                //========================
                // Put data into portion
                //------------------------
                portionData.Data = list;
                // The count becomes the number of rows actually read, which corrects the assumed
                // full size of the portion.
                portion.CountRows = list.Count;  ts.SetIntVal0(portion.CountRows.Value); ts.ExtraTrace("portion.CountRows");
                
                ts.Done();
            }
        }

        /// <summary>
        /// Statement of portion
        /// </summary>
        /// <param name="currentPortion">Portion to read</param>
        /// <returns>Adapted statement</returns>
        public IPortionsStatementProvider GetStatementOfPortion(IPortionizedReaderPortion currentPortion)
        {
            StartingRowReader reader = new StartingRowReader(services.StatementService, services.DataAccessService, services.WorkItem);
            StartingRowParams startingRowParams = new StartingRowParams
                {
                    CountRowsToRead    = portionSetup.PortionSize,
                    Direction          = Direction.Forwards,
                    IncludeStartingRow = true,
                    StartingRow        = ((PortionData)currentPortion.Data).First,
                    Statement          = Statement
                };
            // The statement starts at this portion's first row, so a portionizer built from it
            // begins at this portion.
            IExtendedSelectStatement result = reader.CreateStatementWithStartingRow<T>(context, startingRowParams);
            return new StandardPortionsStatementProvider(result, null, null);
        }

        /// <summary>
        /// New Portionizer with modified starting situation
        /// </summary>
        /// <param name="currentPortion">The opened portion</param>
        /// <returns>The new portionizer</returns>
        IPortionizer IPortionizer.GetAlternativePortionizer(IPortionizedReaderPortion currentPortion)
        {
            IPortionsStatementProvider bottomStatement = GetStatementOfPortion(currentPortion);
            // The new portionizer has no portions yet until BuildPortions is called on it.
            return new FixedSizePortionizer<T>(context, services, bottomStatement, portionSetup, listParam, cancelManager);
        }

        /// <summary>
        /// Refresh portions
        /// </summary>
        /// <param name="newContext">New Context</param>
        public void Refresh(Context newContext)
        {
            // Memory is released before the list is dropped so the flag handlers no longer hold
            // the old rows; BuildPortions only rebuilds when the list is null.
            context = newContext;
            ReleaseMemory();
            portionList = null;
            BuildPortions();
        }

        public PropertyDescriptorCollection GetProperties()
        {
            return customProperties.GetProperties();
        }

        public void ResetProperties()
        {
            customProperties.ResetProperties();
        }

        public void SetConverter(string propertyName, TypeConverter typeConverter)
        {
            customProperties.SetConverter(propertyName, typeConverter);
        }

        public void SetDisplayIndex(string propertyName, int displayIndex)
        {
            customProperties.SetDisplayIndex(propertyName, displayIndex);
        }

        public void SetDisplayName(string propertyName, string displayName)
        {
            customProperties.SetDisplayName(propertyName, displayName);
        }

        public void SetIsBrowsable(string propertyName, bool isBrowsable)
        {
            customProperties.SetIsBrowsable(propertyName, isBrowsable);
        }

        public void SetIsReadOnly(string propertyName, bool isReadOnly)
        {
            customProperties.SetIsReadOnly(propertyName, isReadOnly);
        }

        public void SetPropertyDescriptor(string propertyName, PropertyDescriptor propertyDescriptor)
        {
            customProperties.SetPropertyDescriptor(propertyName, propertyDescriptor);
        }

        public void SetPropertyType(string propertyName, Type propertyType)
        {
            customProperties.SetPropertyType(propertyName, propertyType);
        }

        private IBaseList InnerList
        {
            get
            {
                return useOnlyInInnerList;
            }
            set
            {
                useOnlyInInnerList = value;
            }
        }
        private IBaseList useOnlyInInnerList;

        private ITypedList InnerTypedList
        {
            get
            {
                ITypedList result = null;
                if (InnerList != null)
                {
                    result = InnerList as ITypedList;
                }

                return result;
            }
        }

        public PropertyDescriptorCollection GetItemProperties(PropertyDescriptor[] listAccessors)
        {
            PropertyDescriptorCollection result = null;
            if (InnerTypedList != null)
            {
                result = InnerTypedList.GetItemProperties(listAccessors);
            }

            return result;
        }

        public string GetListName(PropertyDescriptor[] listAccessors)
        {
            string result = string.Empty;
            if (InnerTypedList != null)
            {
                result = InnerTypedList.GetListName(listAccessors);
            }

            return result;
        }

        public void AddCountChangedEventHandler(EventHandler<VirtualListCountChangedEventArgs> countChangedHandler)
        {
            countChangedDelegate += countChangedHandler;
        }

        public void RemoveCountChangedEventHandler(EventHandler<VirtualListCountChangedEventArgs> countChangedHandler)
        {
            countChangedDelegate -= countChangedHandler;
        }
        
        public void SetDisplayFormatString(string propertyName, string token, bool overwriteExisting)
        {
            customDeSupported.SetDisplayFormatString(propertyName, token, overwriteExisting);
        }

        public void SetFormatString(string propertyName, string formatString)
        {
            customDeSupported.SetFormatString(propertyName, formatString);
        }

        public void SetNationDependency(string propertyName, string nationDependency)
        {
            customDeSupported.SetNationDependency(propertyName, nationDependency);
        }

        public void SetNewDataelement(string propertyName, Framework.Dataelements.IDataelement newDataelement)
        {
            customDeSupported.SetNewDataelement(propertyName, newDataelement);
        }

        public void SetNullText(string propertyName, string nullText)
        {
            customDeSupported.SetNullText(propertyName, nullText);
        }

        public void SetNullValue(string propertyName, object nullValue)
        {
            customDeSupported.SetNullValue(propertyName, nullValue);
        }

        public void SetUseGridConversion(string propertyName, bool useGridConversion)
        {
            customDeSupported.SetUseGridConversion(propertyName, useGridConversion);
        }

        /// <summary>
        /// Called after Load, set Or return the workitem
        /// </summary>
        public WorkItem WorkItem 
        {
            get { return customDeSupported.WorkItem; }
            set { customDeSupported.WorkItem = value; }
        }
        private readonly CustomPropertiesHandler customProperties;
        private readonly CustomDataelementSupportedHandler customDeSupported;
        private EventHandler<VirtualListCountChangedEventArgs> countChangedDelegate;
    }
}
