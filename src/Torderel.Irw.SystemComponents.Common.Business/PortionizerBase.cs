/*
 * Splits a sorted list into portions keyed by one sort column and serves rows from those portions
 * by index. A derived class builds the PortionListHandler in its BuildPortions, usually after
 * merging small portions with TightenUpList. Until then, Count, GetAt and the delegating members
 * have no list to work on. The handler reads rows and calls back into this object as IPortionizer
 * for bounds checks and per-portion statements. When a portion holds only one sort value,
 * GetPortionizerBySortFields moves to the next sort field, with a fixed-size portionizer as the
 * last fallback. Count-change events and the typed-list and property setters are forwarded to the
 * handler.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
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
using Torderel.Irw.SystemComponents.Data.Interface;
using Torderel.Irw.SystemComponents.Common.DataAccessDependent.Interface;

namespace Torderel.Irw.SystemComponents.Common.Business
{
    /// <summary>
    ///     Diese Klasse stellt die Basis zur Berechnung von Portionen dar.
    ///     Ihre Aufgabe ist es, den jeweiligen Portionierer ermitteln.
    /// </summary>
    internal abstract class PortionizerBase<T> : IPortionListHandable, ICustomProperties, ICustomDataelementSupported, ITypedList
        where T : IBaseList
    {
        protected StandardServices services;
        protected VirtualReaderSetup virtualReaderSetup;
        protected IPortionsStatementProvider statementProvider;
        protected PortionListHandler<T> portionList;
        protected Context context;
        protected ListParam listParam;
        protected ICancelManager CancelManager;
        /// <summary>
        /// Position in Statement.SortFields of the column this portionizer splits on. A nested
        /// portionizer for the next column gets this value plus one.
        /// </summary>
        protected int sortFieldIndex;
        private ISortField sortedField;
        /// <summary>
        /// Cache for the Statement property. Read it only through Statement, so the provider is
        /// asked once.
        /// </summary>
        private IExtendedSelectStatement useOnlyInStatementProperty;
        /// <summary>
        /// Combined outside subscribers. OnPortionListCountChanged re-raises the portion list's
        /// events to them.
        /// </summary>
        protected EventHandler<VirtualListCountChangedEventArgs> countChangedDelegate;

        public abstract IPortionsStatementProvider GetStatementOfPortion(IPortionizedReaderPortion portion);

        public abstract object GetPrevPortionValue(object value);

        public abstract object GetNextPortionValue(object value);

        public abstract int CompareRowValueToPortionValue(object rowValue, object portionValue, bool isValueFrom);

        protected PortionizerBase(Context context, StandardServices services,
            IPortionsStatementProvider statementProvider,
            VirtualReaderSetup virtualReaderSetup, ListParam listParam, ICancelManager cancelManager,
            int sortFieldIndex)
        {
            this.context = context;
            this.services = services;
            this.statementProvider = statementProvider;
            this.virtualReaderSetup = virtualReaderSetup;
            this.listParam = listParam;
            // Falls back to a standard cancel manager when none is passed, so later reads and
            // nested portionizers always receive one.
            CancelManager = cancelManager ?? StandardServices.CreateStandardCancelManager();
            this.sortFieldIndex = sortFieldIndex;

            Identifier = new Guid();
        }

        public IExtendedSelectStatement Statement
        {
            get
            {
                // Fetched from the provider on first access and then kept for the object's
                // lifetime.
                if (useOnlyInStatementProperty == null)
                {
                    useOnlyInStatementProperty =
                        statementProvider.GetStatementForPortions<T>(PortionizerType.Statement, true);
                }
                return useOnlyInStatementProperty;
            }
        }

        public Context Context
        {
            get { return context; }
        }

        public StandardServices Services
        {
            get { return services; }
        }

        /// <summary>
        ///     get's the data access service
        /// </summary>
        public IDataAccessService DataAccessService
        {
            get { return services.DataAccessService; }
        }

        public IExtendedSqlStatementService StatementService
        {
            get { return services.StatementService; }
        }

        /// <summary>
        ///     Die Gesamtanzahl der Zeilen aller Portionen.
        /// </summary>
        public int Count
        {
            get
            {
                // Guard rejects access while the portion list is still unset, that is, before the
                // derived BuildPortions has created it.
                Guard.ArgumentNotNull(portionList, "Call BuildPortions() first");
                return portionList.CountAllRows;
            }
        }

        public bool IsCountEstimated
        {
            get
            {
                // Reads straight from the portion list, so BuildPortions must have run first.
                return portionList.IsCountEstimated;
            }
        }

        public TemporalDataVersion TemporalDataVersion
        {
            get
            {
                return portionList.TemporalDataVersion;
            }
            set
            {
                portionList.TemporalDataVersion = value;
            }
        }

        /// <summary>
        ///     Vorgabe des Statements, das zur Ermittlung der Portioninformationen verwendet wird.
        ///     Das Statement wird for den vollstaendigen Lesezugriff mit dem Lazyreader verwendet wird,
        ///     es dient nur der Portionierung.
        ///     Einschraenkungen im Zugriff auf die Ergebnisdatenbank koennen in ein Statement projeziert werden und der Read Methode fuer den Lazyreader als Parameter
        ///     uebergeben werden, somit werden auch bei einer Portionierung diese Auswirkungen respektiert.
        /// </summary>
        public ISortField SortedField
        {
            // Resolved lazily from the cached Statement at sortFieldIndex, then kept for later
            // calls.
            get { return sortedField ?? (sortedField = Statement.SortFields[sortFieldIndex]); }
        }


        /// <summary>
        ///     Gibt die ID der aktuellen Liste zurck.
        /// </summary>
        public Guid Identifier { get; private set; }

        /// <summary>
        ///     Sucht nach der verwendeten Sortierspalte.
        ///     Berechnet die Portionsdaten und gibt sie zurck.
        /// </summary>
        /// <returns></returns>
        public virtual void BuildPortions()
        {
        }

        /// <summary>
        ///     Liefert den Datensatz am gewauenschten Index
        /// </summary>
        /// <param name="index"></param>
        /// <returns></returns>
        public object GetAt(int index)
        {
            Guard.ArgumentNotNull(portionList, "Call BuildPortions() first");
            // Passes itself so the handler can use this portionizer's statements and bounds when
            // it has to load the portion holding the index.
            var item = portionList.GetDataOfIndex(index, (IPortionizer)this);
          
            return item;
        }
		
		/// <summary>
		/// Liefert einen bereich der Menge in einen angegebenen Typ
		/// 
		/// LazyReader2 Ersatz fuer GetPortion
		/// </summary>
		/// <param name="indexFrom"></param>
		/// <param name="indexTo"></param>
		/// <returns></returns>
        public virtual TMo[] GetPortion<TMo>(int indexFrom, int indexTo) where TMo : IBaseObject
        {
            // Both bounds are inclusive: indexFrom 10 and indexTo 14 give an array of 5 rows. Each
            // row is fetched one by one through GetAt and cast to TMo.
            TMo[] retList = new TMo[indexTo - indexFrom + 1];
            for (int n = indexFrom; n <= indexTo; n++)
            {
                retList[n - indexFrom] = (TMo)GetAt(n);
            }
            return retList;
        }

        /// <summary>
        ///     Sucht eine automatische Portionierung für den gewünschten Index
        ///     Genaue Info über den Sonderfall siehe Methode GetPortionizerBySortFields()
        /// </summary>
        /// <param name="currentPortion">die aktuelle Portion im Spezialfall MarkCondition</param>
        /// <returns></returns>
        public IPortionizer GetPortionizerBySortFields(IPortionizedReaderPortion currentPortion)
        {
            using (var traceScope = new TraceScope(DataAccessDependentOPCodes.Portionizer,
                "PortionizerBase.GetPortionizerBySortFields"))
            {
                IPortionizer portionizer = null;
                // Only a portion whose ValueFrom equals ValueTo (or whose bounds are both null) is
                // split further, because the current column cannot separate its rows. Such a
                // portion goes to a portionizer for the next sort field, limited by this portion's
                // statements.
                if (ArePortionValuesEqual(currentPortion))
                {
                    // Needs a further sort field. With three sort fields and sortFieldIndex 2, no
                    // deeper portionizer exists and null is returned.
                    if ((Statement.SortFields.Count > sortFieldIndex + 1))
                    {
                        var portionizerChooser = new PortionizerChooser(services, virtualReaderSetup);
                        var statementOfPortion = GetStatementOfPortion(currentPortion);
                        portionizer = portionizerChooser.GetPortionizerBySortFields<T>(context, statementOfPortion,
                            listParam, CancelManager, sortFieldIndex + 1);
                    }
                    else
                    {
                        // Traces the sort field count and the index that was not available.
                        traceScope.SetIntVal0(Statement.SortFields.Count);
                        traceScope.SetIntVal1(sortFieldIndex + 1);
                        traceScope.ExtraTrace("no more sortfield (sortfield.count) (sortFieldIndex + 1)");
                    }
                }
                if (portionizer != null)
                {
                    traceScope.ExtraTrace("Found " + portionizer);
                }
                else
                {
                    traceScope.ExtraTrace("Found no Portionizer by sortfields");
                }

                traceScope.Done();
                return portionizer;
            }
        }

        /// <summary>
        ///     Default Portionizer wenn gar keine Sortfelder vorhanden sind.
        /// </summary>
        /// <param name="currentPortion">die aktuelle Portion im Spezialfall MarkCondition</param>
        /// <returns></returns>
        public virtual IPortionizer GetAlternativePortionizer(IPortionizedReaderPortion currentPortion)
        {
            using (var traceScope = new TraceScope(DataAccessDependentOPCodes.Portionizer,
                "PortionizerBase.GetAlternativePortionizer"))
            {
                // Prefers a split on the next sort field. When that yields null (a range portion,
                // or no further sort field), the portion is cut into fixed-size pieces using the
                // configured portion info.
                var portionizer = GetPortionizerBySortFields(currentPortion);

                if (portionizer == null)
                {
                    var statementOfPortion = GetStatementOfPortion(currentPortion);
                    portionizer = new FixedSizePortionizer<T>(context, services, statementOfPortion,
                        virtualReaderSetup.PortionInfo, listParam, CancelManager);
                }

                traceScope.Done();
                return portionizer;
            }
        }

        public void ReleaseMemory()
        {
            portionList.ReleaseMemory();
        }

        public IndexOfResult IndexOf(IDictionary<string, object> keyValuePairs, int startIndex,
            PortionizerSearchMode portionizerSearchMode)
        {
            return portionList.IndexOf(keyValuePairs, startIndex, portionizerSearchMode);
        }

        public IndexOfResult IndexOf(IBaseObject value)
        {
            // Passes itself as IPortionizer so the handler can call back into this portionizer
            // while searching.
            return portionList.IndexOf<T>((IPortionizer)this, value);
        }

        public void Refresh(Context newContext)
        {
            // Stores the new context for later statements and portionizers, then refreshes the
            // existing handler instead of building a new one.
            context = newContext;
            portionList.Refresh();
        }

        #region static functions

        /// <summary>
        /// Both bounds null counts as equal, and exactly one null is unequal. Otherwise
        /// object.Equals decides, so the two values must also be of the same type to match.
        /// </summary>
        public static bool ArePortionValuesEqual(IPortionizedReaderPortion portion)
        {
            bool areEqual = false;
            if (portion.ValueFrom == null)
            {
                //from = null  und to == null
                if (portion.ValueTo == null)
                {
                    areEqual = true;
                }
            }
            else
            {
                if (portion.ValueTo != null)
                {
                    //from != null und to == null NICHT GLEICH
                    //from != null und to != null
                    areEqual = portion.ValueFrom.Equals(portion.ValueTo);
                }
            }
            return areEqual;
        }
        #endregion

        public void AddCountChangedEventHandler(EventHandler<VirtualListCountChangedEventArgs> countChangedHandler)
        {
            // Subscribes to the handler only for the first outside handler, so the handler holds
            // at most one subscription however many are added. If the portion list does not exist
            // yet, the derived BuildPortions (as in BooleanPortionizer) subscribes once it creates
            // the list.
            bool subscribeToPortionListCountChanged = (countChangedDelegate == null);
            countChangedDelegate += countChangedHandler;
            if (subscribeToPortionListCountChanged
                && portionList != null)
            {
                portionList.AddCountChangedEventHandler(OnPortionListCountChanged);
            }
        }

        public void RemoveCountChangedEventHandler(EventHandler<VirtualListCountChangedEventArgs> countChangedHandler)
        {
            countChangedDelegate -= countChangedHandler;
            // Unsubscribes from the handler only after the last outside handler has been removed.
            if (countChangedDelegate == null
                && portionList != null)
            {
                portionList.RemoveCountChangedEventHandler(OnPortionListCountChanged);
            }
        }

        protected void OnPortionListCountChanged(object sender, VirtualListCountChangedEventArgs e)
        {
            if (countChangedDelegate != null)
            {
                // Re-raises with this portionizer as sender and the handler's event arguments
                // unchanged.
                countChangedDelegate(this, e);
            }
        }

        /// <summary>
        ///     Iteriert über die PortionSets und fasst dabei Portionen
        ///     deren Größe kleiner der Portionszielgröße ist zusammen.
        /// </summary>
        /// <param name="baseList"></param>
        /// <param name="sortInfo">AkSortorder for Sorting the several portions</param>
        /// <returns></returns>
        protected IPortionizedReaderPortionList TightenUpList(IPortionizedReaderPortionList baseList,
            SortOrder? sortInfo)
        {
            // The merged list keeps the source list's temporal data version. The source must
            // implement ITemporalDataVersionized, or the cast fails.
            IPortionizedReaderPortionList tightenList = new PortionizedReaderPortionSmartList()
            {
                TemporalDataVersion = ((ITemporalDataVersionized)baseList).TemporalDataVersion
            };
            //nachsortierung ist paranoid wenn der user den vertrag einhaelt  aber es genauer macht den portionierer einzusetzen
            if (sortInfo != null)
            {
                // Re-sorts the raw portions by ValueFrom in the sort direction, so the merge below
                // only joins neighbours in sort order. A null sortInfo keeps the order as read.
                ListSortDirection direction = sortInfo.Value == SortOrder.Ascending
                    ? ListSortDirection.Ascending
                    : ListSortDirection.Descending;

                SortField[] sortFields = new SortField[] { new SortField("ValueFrom", direction) };
                DataObjectListSorter.SortList(baseList, sortFields);
            }

            //Die Logik kann vereinfacht werden, 
            //Beim einem ASC das FROM und ToV nehmen, gibt es nur bei MARKIND, ACCdAr
            //Bei einem DSC von From den Valueto und von To den erste Value
            IPortionizedReaderPortion prev = null;
            // Grows prev while the combined row count stays below PortionSize. With PortionSize
            // 100 and counts 30, 40, 50: 30+40=70 merges into one portion. Then 70+50=120 is not
            // below 100, so the 70-row portion is added and the 50-row portion starts anew. The
            // final add appends it, giving counts 70 and 50.
            int countOfResultPortions = baseList.Count;
            for (int n = 0; n < countOfResultPortions; n++)
            {
                if (n == 0)
                {
                    //Initialisierung, die erste gelesene Portion ist der Startwert für prev                    
                    prev = baseList[n];
                }
                else
                {
                    if (prev != null)
                    {
                        var matchCountRows = prev.CountRows + baseList[n].CountRows;
                        if (matchCountRows < virtualReaderSetup.PortionInfo.PortionSize)
                        {
                            // The merge happens in the prev portion object itself: its count grows
                            // and its ValueTo becomes the absorbed portion's ValueTo, while its
                            // ValueFrom stays.
                            prev.CountRows = prev.CountRows + baseList[n].CountRows;
                            prev.ValueTo = baseList[n].ValueTo;
                        }
                        else
                        {
                            tightenList.Add(prev);
                            prev = baseList[n];
                        }
                    }
                }
            }

            //Falls prev noch Reste hat, müssen diese angehangen werden
            if (prev != null)
            {
                // Appends the last open portion. On an empty source list prev stays null and the
                // result is empty.
                tightenList.Add(prev);
            }

            return tightenList;
        }


        public void Add(IBaseObject value)
        {
            // Looks up the portion whose range should hold the value. If its rows are not loaded,
            // reading its start index through GetAt gives the handler a chance to load them. Data
            // is checked again, so the value is added only when the portion data exists.
            PortionWithStartIndex<IPortionizer> portion = portionList.GetPortionOfValue(this, value, true);
            if (portion.Data == null)
            {
                GetAt(portion.StartIndex);
            }
            if (portion.Data != null)
            {
                portion.Data.Add(value);
            }
        }

        #region removeat

        public void RemoveAt(int index)
        {
            portionList.RemoveItemAt(index);
        }

        #endregion

        #region PortionChecks

        /// <summary>
        ///     Liefert den Wert der Sortierspalte des als Parameter angegebenen Datensatzes.
        /// </summary>
        /// <param name="item">Datensatz/Datensatz</param>
        /// <returns></returns>
        public object GetPortionValue(IBaseObject item)
        {
            // Reads the sort column from the row by its output name, so the row must carry that
            // column.
            return item[SortedField.Field.OutputName];
        }

        /// <summary>
        ///     Liefert true, wenn der als Parameter übergeben Datensatz innerhalb der Werte des ebenfalls als Parameter
        ///     übergebenen Portionsebounds liegt, ansonsten false.
        /// </summary>
        /// <param name="item"></param>
        /// <param name="portion"></param>
        /// <returns></returns>
        public bool IsItemWithinPortionBounds(IBaseObject item, IPortionizedReaderPortion portion)
        {
            object rowPortionValue = GetPortionValue(item);
            bool isWithinPortion = false;
            object valueFrom = portion.ValueFrom;
            object valueTo = portion.ValueTo;
            // In descending order a portion's ValueFrom is the higher end, so the bounds are
            // swapped to keep the lower one first. Both ends are inclusive: with bounds 3 and 7,
            // rows holding 3, 5 or 7 are inside, as judged by the derived class's comparison.
            if (SortedField.SortOrder == SortOrder.Descending)
            {
                valueFrom = portion.ValueTo;
                valueTo = portion.ValueFrom;
            }

            if (CompareRowValueToPortionValue(rowPortionValue, valueFrom, true) >= 0 &&
                CompareRowValueToPortionValue(rowPortionValue, valueTo, false) <= 0)
            {
                isWithinPortion = true;
            }

            return isWithinPortion;
        }

        #endregion

        #region Portionize-Statement-Functions

        protected virtual IExtendedSelectStatement GetStatementOfPortion(IExtendedSelectStatement baseStatement,
            IPortionizedReaderPortion portion)
        {
            IExtendedSelectStatement portionStatement = null;
            // A null base statement yields null.
            if (baseStatement != null)
            {
                // The portion conditions are added to the result of Clone, not to baseStatement
                // itself.
                portionStatement = baseStatement.Clone();
                // Prefers the clone's own select field with the sort column's output name, so the
                // condition refers to the field as the clone selects it. Otherwise the sort
                // field's definition is used.
                var sortedField = portionStatement.SelectFields.GetItemByOutputName(SortedField.Field.OutputName) ??
                                  SortedField.Field;

                // A single-value portion becomes an equality test. When both bounds are null, it
                // becomes the null check built by CreateIsNullTemporary.
                if (ArePortionValuesEqual(portion))
                {
                    ICondition condition;
                    if (portion.ValueFrom != null)
                    {
                        condition = StatementService.CreateCompareElement(sortedField, portion.ValueFrom,
                            CompareType.Equal);
                    }
                    else
                    {
                        //ValueFrom == ValueTo == null
                        condition = StatementService.CreateIsNullTemporary(sortedField, false);
                    }
                    portionStatement.Where.And.Add(condition);
                }
                else
                {
                    // Ranges become from/to conditions. In descending order ValueTo is passed as
                    // the lower bound, matching the swap in IsItemWithinPortionBounds.
                    if (SortedField.SortOrder == SortOrder.Ascending)
                    {
                        ICondition condition = CreateFromToCondition(StatementService, sortedField, portion.ValueFrom, portion.ValueTo);
                        portionStatement.Where.And.Add(condition);
                    }
                    else
                    {
                        //achtung hier sind die from-to values vertauscht
                        ICondition condition = CreateFromToCondition(StatementService, sortedField, portion.ValueTo, portion.ValueFrom);
                        portionStatement.Where.And.Add(condition);
                    }
                }
            }
            return portionStatement;
        }

        private static ICondition CreateFromToCondition(IExtendedSqlStatementService statementService, IForSelect sortedField, object valueFrom, object valueTo)
        {
            // At least one bound is required. The case of both bounds null is handled by the
            // equality branch of GetStatementOfPortion.
            Guard.ArgumentMatchesCondition(valueFrom != null || valueTo != null, "Either valueFrom or valueTo must not be null");

            ICondition condition;
            ICondition conditionFrom;
            ICondition conditionTo;

            //2. Where-Element anlegen
            if (valueFrom != null)
            {
                //ValueFrom != null, ValueTo egal
                conditionFrom = statementService.CreateCompareElement(sortedField, valueFrom, CompareType.GreatherEqual);
            }
            else
            {
                //ValueFrom == null, ValueTo egal
                conditionFrom = statementService.CreateIsNullTemporary(sortedField, false);
            }

            //1. Where-Element anlegen
            if (valueTo != null)
            {
                //ValueFrom egal, ValueTo != null
                conditionTo = statementService.CreateCompareElement(sortedField, valueTo, CompareType.LessEqual);
            }
            else
            {
                //ValueFrom egal, ValueTo == null
                conditionTo = statementService.CreateIsNullTemporary(sortedField, false);
            }

            //beiden Where Elementen mit den Where-Sort abspeichern
            if ((valueFrom != null) && (valueTo != null))
            {
                // With both bounds present, the field must lie in the inclusive range: greater or
                // equal to the lower bound AND less or equal to the upper bound.
                var andCondition = statementService.CreateAndCondition();
                andCondition.Add(conditionFrom);
                andCondition.Add(conditionTo);

                condition = andCondition;
            }
            else
            {
                // With one bound missing, the compare and the null check are ORed. Bounds null and
                // 5 give the null check OR field less or equal to 5, so rows matched by the null
                // check join those up to 5.
                var orCondition = statementService.CreateOrCondition();
                orCondition.Add(conditionFrom);
                orCondition.Add(conditionTo);

                condition = orCondition;
            }

            return condition;
        }

        #endregion

        #region ITypedList Members

        public PropertyDescriptorCollection GetProperties()
        {
            // These members delegate without a null check, so BuildPortions must have created the
            // portion list first.
            return portionList.GetProperties();
        }
        public void ResetProperties()
        {
            portionList.ResetProperties();
        }

        #region Setter
        public void SetConverter(string propertyName, TypeConverter typeConverter)
        {
            portionList.SetConverter(propertyName, typeConverter);
        }

        public void SetDisplayIndex(string propertyName, int displayIndex)
        {
            portionList.SetDisplayIndex(propertyName, displayIndex);
        }

        public void SetDisplayName(string propertyName, string displayName)
        {
            portionList.SetDisplayName(propertyName, displayName);
        }

        public void SetIsBrowsable(string propertyName, bool isBrowsable)
        {
            portionList.SetIsBrowsable(propertyName, isBrowsable);
        }

        public void SetIsReadOnly(string propertyName, bool isReadOnly)
        {
            portionList.SetIsReadOnly(propertyName, isReadOnly);
        }

        public void SetPropertyDescriptor(string propertyName, PropertyDescriptor propertyDescriptor)
        {
            portionList.SetPropertyDescriptor(propertyName, propertyDescriptor);
        }

        public void SetPropertyType(string propertyName, Type propertyType)
        {
            portionList.SetPropertyType(propertyName, propertyType);
        }


        #endregion

        #region inner typed list helpers
        /// <summary>
        /// Gets the inner typed list.
        /// </summary>        
        /// <value>
        /// The inner typed list.
        /// </value>
        private ITypedList InnerTypedList
        {
            get { return portionList; }
        }

        public PropertyDescriptorCollection GetItemProperties(PropertyDescriptor[] listAccessors)
        {
            // Unlike the other delegating members, these two check for a missing portion list and
            // answer null or an empty name instead.
            PropertyDescriptorCollection properties = null;
            if (InnerTypedList != null)
                properties = InnerTypedList.GetItemProperties(listAccessors);
            return properties;
        }

        public string GetListName(PropertyDescriptor[] listAccessors)
        {
            string name = string.Empty;
            if (InnerTypedList != null)
                name = InnerTypedList.GetListName(listAccessors);
            return name;
        }
        #endregion

        #endregion

        public void SetDisplayFormatString(string propertyName, string token, bool overwriteExisting)
        {
            portionList.SetDisplayFormatString(propertyName, token, overwriteExisting);
        }

        public void SetFormatString(string propertyName, string formatString)
        {
            portionList.SetFormatString(propertyName, formatString);
        }

        public void SetNationDependency(string propertyName, string nationDependency)
        {
            portionList.SetNationDependency(propertyName, nationDependency);
        }

        public void SetNewDataelement(string propertyName, IDataelement newDataelement)
        {
            portionList.SetNewDataelement(propertyName, newDataelement);
        }

        public void SetNullText(string propertyName, string nullText)
        {
            portionList.SetNullText(propertyName, nullText);
        }

        public void SetNullValue(string propertyName, object nullValue)
        {
            portionList.SetNullValue(propertyName, nullValue);
        }

        public void SetUseGridConversion(string propertyName, bool useGridConversion)
        {
            portionList.SetUseGridConversion(propertyName, useGridConversion);
        }

        public WorkItem WorkItem
        {
            // Passes straight through to the portion list, which must already exist.
            get { return portionList.WorkItem; }
            set { portionList.WorkItem = value; }
        }

    }
}
