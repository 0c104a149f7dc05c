/*
 * Loads a whole list in one read and serves it through the portionizer interface as a single
 * portion that holds every row. GetInnerList reads the list lazily on first access and caches it
 * in a field. It then registers the list with the custom-property, dataelement and add/remove
 * handlers. ReleaseMemory and Refresh clear that cache, so the next access reads the list again.
 * Add and RemoveAt edit the cached list and report the change to any registered count-changed
 * handler. The property and dataelement settings are passed straight to the handler objects.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.Reflection;
using Torderel.Framework.Data;
using Torderel.Framework.Data.StatementManager;
using Torderel.Framework.Diagnostics;
using Torderel.Framework.Diagnostics.RealTimeTracing;
using Torderel.Framework.Dataelements;
using Torderel.Framework.WorkItemModel;
using Torderel.Irw.Kernel;
using Torderel.Irw.SystemComponents.Common.DataAccessDependent;
using Torderel.Irw.SystemComponents.Common.DataAccessDependent.Business;
using Torderel.Irw.SystemComponents.Common.DataAccessDependent.Interface;
using Torderel.Irw.SystemComponents.Data.Interface;

namespace Torderel.Irw.SystemComponents.Common.Business
{
    /// <summary>
    /// T is the list type passed to the data access read and to the statement provider; the class
    /// wraps such a list rather than deriving from one.
    /// </summary>
    internal class CompletePortionizer<T> : IPortionizer, ICustomProperties, ICustomDataelementSupported, ITypedList, ITemporalDataVersionized
        where T : IBaseList
    {
        /// <summary>
        /// Cache for the list read by GetInnerList; null means not read yet or released. Every
        /// member reaches it through GetInnerList, so the read and the handler registration happen
        /// once per load.
        /// </summary>
        private IBaseList useOnlyInInnerListProperty = null;
        private readonly IPortionsStatementProvider statementProvider;
        private readonly CustomPropertiesHandler customProperties;
        private readonly CustomDataelementSupportedHandler customDeSupported;
        /// <summary>
        /// Add and RemoveAt record their changes here, and GetInnerList passes each newly read list
        /// to its DoActions.
        /// </summary>
        private readonly AddRemoveHandler addedRemovedItemsHandler;
        private readonly ListParam listParam;
        private readonly ICancelManager cancelManager;
        private readonly BaseListInfo<T> listInfo;

        public CompletePortionizer(Context context, StandardServices services,
            IPortionsStatementProvider statementProvider, ListParam listParam, ICancelManager cancelManager)
        {
            // The scope is completed at once, so the trace marks only that construction started.
            using (var rttScope = new TraceScope(DataAccessDependentOPCodes.Portionizer, "CompletePortionizer started"))
            {
                rttScope.Done();
            }
            this.Context = context;
            this.statementProvider = statementProvider;
            this.Services = services;
            this.customProperties = new CustomPropertiesHandler();
            this.customDeSupported = new CustomDataelementSupportedHandler();
            this.addedRemovedItemsHandler = new AddRemoveHandler();
            this.listParam = listParam;
            // No code in this class sets Identifier again, so it stays Guid.Empty.
            this.Identifier = Guid.Empty;
            this.listInfo = new BaseListInfo<T>(services);
            this.cancelManager = cancelManager;
        }

        ///<summary>
        /// Builds up the inner list which contains all items
        ///</summary>
        /// <returns>The inner liste containing all elements</returns>
        private IBaseList GetInnerList()
        {
            // The null check makes the read lazy; after ReleaseMemory or Refresh the next call
            // reads again.
            if (this.useOnlyInInnerListProperty == null)
            {
                ReadParam readParam = new ReadParam();
                // This asks for the same statement that the Statement property caches, but this
                // read requests it again instead of using that cache.
                readParam.SqlInfo.Statement = this.statementProvider.GetStatementForPortions<T>(PortionizerType.Statement, true);
                readParam.SqlInfo.OriginalStatementMustnotbeChanged = false;
                readParam.ListInfo = this.listParam;

                // Without a supplied cancel manager, a standard one is created for this read only.
                this.useOnlyInInnerListProperty = (IBaseList)this.Services.DataAccessService.Read<T>(this.Context, readParam, cancelManager ?? StandardServices.CreateStandardCancelManager());

                // The 'as' casts give null when the list does not implement the interface, and
                // that null is what gets registered.
                this.customDeSupported.AddItemToBeHandled(this.useOnlyInInnerListProperty as ICustomDataelementSupported);
                this.customProperties.AddItemToBeHandled(this.useOnlyInInnerListProperty as ICustomProperties);
                addedRemovedItemsHandler.DoActions(this.useOnlyInInnerListProperty);

                // The Reset event fires only if a handler was added before the load. A read of 250
                // rows reports start 0, count 250 and Reset.
                if (this.countChangedDelegate != null)
                {
                    var args = new VirtualListCountChangedEventArgs(0, useOnlyInInnerListProperty.Count, VirtualListCountChangedAction.Reset);
                    this.countChangedDelegate(this, args);
                }
            }

            return this.useOnlyInInnerListProperty;
        }

        public void BuildPortions()
        {
            //it is not necessary to build portions because there is alway just portion which consists of all rows
        }

        /// <summary>
        /// Both bounds are inclusive, so the array has indexTo - indexFrom + 1 slots: 3 to 5 gives
        /// 3 items. Indices outside the list leave default(TMo) in their slot.
        /// </summary>
        public TMo[] GetPortion<TMo>(int indexFrom, int indexTo)
             where TMo : IBaseObject
        {
            TMo[] portion = new TMo[indexTo - indexFrom + 1];
            for (int i = indexFrom; i <= indexTo; i++)
            {
                portion[i - indexFrom] = GetAt<TMo>(i);
            }
            return portion;
        }

        public TMo GetAt<TMo>(int index)
            where TMo : IBaseObject
        {
            TMo item = default(TMo);
            // The first call loads the list, and the read happens before the range check. A
            // negative or too large index returns default(TMo) instead of throwing.
            if ((index >= 0) && (index < this.GetInnerList().Count))
            {
                item = (TMo)this.GetInnerList()[index];
            }
            return item;
        }

        #region members of IPortionizer

        public int Count
        {
            get
            {
                return this.GetInnerList().Count;
            }
        }

        /// <summary>
        /// The count is always exact because every row is loaded.
        /// </summary>
        public bool IsCountEstimated
        {
            get
            {
                return false;
            }
        }

        /// <summary>
        /// Both accessors load the list first. The cast throws InvalidCastException if the list
        /// does not implement ITemporalDataVersionized.
        /// </summary>
        public TemporalDataVersion TemporalDataVersion
        {
            get
            {
                return ((ITemporalDataVersionized)this.GetInnerList()).TemporalDataVersion;
            }
            set
            {
                ((ITemporalDataVersionized)this.GetInnerList()).TemporalDataVersion = value;
            }
        }

        /// <summary>
        /// This statement cache is separate from the list cache, and ReleaseMemory does not clear
        /// it.
        /// </summary>
        private IExtendedSelectStatement useOnlyInStatementProperty = null;

        public IExtendedSelectStatement Statement
        {
            get
            {
                if (this.useOnlyInStatementProperty == null)
                {
                    this.useOnlyInStatementProperty = statementProvider.GetStatementForPortions<T>(PortionizerType.Statement, true);
                }
                return this.useOnlyInStatementProperty;
            }
        }

        public Context Context { get; private set; }

        public StandardServices Services { get; private set; }

        /// <summary>
        /// The new item is appended, recorded for replay, and then the whole list is re-sorted by
        /// the list's sort fields. After sorting, the item is looked up by primary key and sort
        /// fields to find where it landed.
        /// </summary>
        public void Add(IBaseObject value)
        {
            IBaseList containedItems = this.GetInnerList();
            containedItems.Add(value);
            this.addedRemovedItemsHandler.Add(value);

            DataObjectListSorter.SortList(containedItems, this.listInfo.SortFields(statementProvider));

            if (this.countChangedDelegate != null)
            {
                // possible move and insert
                int index = MappedObjectListHelper.IndexOf(containedItems, value, listInfo.PrimaryKeys(Context.DatabaseInfo, containedItems), this.listInfo.SortFields(statementProvider));
                // If the lookup finds nothing, the event reports the last position, Count - 1.
                if(index < 0)
                {
                    index = containedItems.Count - 1;
                }

                var args = new VirtualListCountChangedEventArgs(index, 1, VirtualListCountChangedAction.Add);
                this.countChangedDelegate(this, args);
            }
        }

        /// <summary>
        /// Removal keeps the remaining order, so no re-sort is needed. The index goes to the
        /// add/remove handler as well, so it refers to the list as it was before the removal.
        /// </summary>
        public void RemoveAt(int index)
        {
            this.GetInnerList().RemoveAt(index);
            this.addedRemovedItemsHandler.RemoveAt(index);

            if (this.countChangedDelegate != null)
            {
                // The event reports the index of the removed item.
                var args = new VirtualListCountChangedEventArgs(index, 1, VirtualListCountChangedAction.Remove);
                this.countChangedDelegate(this, args);
            }
        }

        /// <summary>
        /// The portion argument is ignored. Any item found in the full list counts as within
        /// bounds.
        /// </summary>
        public bool IsItemWithinPortionBounds(IBaseObject item, IPortionizedReaderPortion portion)
        {
            int pos = MappedObjectListHelper.IndexOf(GetInnerList(), item, listInfo.PrimaryKeys(Context.DatabaseInfo, GetInnerList()), this.listInfo.SortFields(statementProvider));
            return pos >= 0;
        }

        /// <summary>
        /// Handler registrations are removed before the field is cleared. If nothing was loaded
        /// yet, null is passed to both handlers.
        /// </summary>
        public void ReleaseMemory()
        {
            this.customProperties.RemoveItemToBeHandled(this.useOnlyInInnerListProperty as ICustomProperties);
            this.customDeSupported.RemoveItemToBeHandled(this.useOnlyInInnerListProperty as ICustomDataelementSupported);
            this.useOnlyInInnerListProperty = null;
        }

        /// <summary>
        /// Only SearchInReadPortionsOnly is supported, and any other mode throws. Since all rows
        /// are read, that mode searches the whole list from startIndex.
        /// </summary>
        public IndexOfResult IndexOf(IDictionary<string, object> keyValuePairs, int startIndex, PortionizerSearchMode portionizerSearchMode)
        {
            var result = new IndexOfResult(IndexOfResult.IndexNotFoundInReadPortion);

            switch (portionizerSearchMode)
            {
                case PortionizerSearchMode.SearchInReadPortionsOnly:
                    // GetInnerList loads the list if needed.
                    if (this.GetInnerList() != null)
                    {
                        int index = MappedObjectListHelper.IndexOf(this.GetInnerList(), keyValuePairs, startIndex);
                        if (index >= 0)
                        {
                            result.Index = index;
                        }
                    }
                    break;

                default:
                    throw new InvalidOperationException("Unknown PortionizerSearchMode " + portionizerSearchMode);
            }

            return result;
        }

        /// <summary>
        /// The lookup needs primary keys; the Guard rejects a list type that has none, with its
        /// type name in the message.
        /// </summary>
        public IndexOfResult IndexOf(IBaseObject value)
        {
            var primaryKeys = listInfo.PrimaryKeys(Context.DatabaseInfo, GetInnerList());

            Guard.ArgumentMatchesCondition(primaryKeys.Count > 0, "No primary key defined for " + GetInnerList().TypeName);

            // A miss leaves the result at IndexNotFoundInReadPortion.
            int index = MappedObjectListHelper.IndexOf(GetInnerList(), value, primaryKeys, listInfo.SortFields(statementProvider));

            var result = new IndexOfResult(IndexOfResult.IndexNotFoundInReadPortion);

            if (index >= 0)
            {
                result.Index = index;
            }
            return result;
        }

        ///<summary>
        ///Get an alternative portionizer. The CompletePortionizer has all the data, so it should never need an alternative portionizer. Throws an InvalidOperationException
        ///</summary>
        public IPortionizer GetAlternativePortionizer(IPortionizedReaderPortion currentPortion) 
        {
            throw new InvalidOperationException("The CompletePortionizer must not require an alternative portionizer");
        }

        public Guid Identifier
        {
            get;
            private set;
        }

        /// <summary>
        /// The context is swapped before the cache is dropped, so the next load reads with
        /// newContext.
        /// </summary>
        public void Refresh(Context newContext)
        {
            this.Context = newContext;
            this.ReleaseMemory();
        }

        #endregion

        #region members of ICustomProperties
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

        public void SetPropertyType(string propertyName, Type propertyType)
        {
            this.customProperties.SetPropertyType(propertyName, propertyType);
        }
        #endregion

        #region members of ITypedList

        /// <summary>
        /// Returns the inner list if it is a <see cref="System.ComponentModel.ITypedList"/>.
        /// </summary>
        private ITypedList InnerTypedList
        {
            // Each access loads the inner list if it is not cached.
            get
            {
                return this.GetInnerList() as ITypedList;
            }
        }

        /// <summary>
        /// Returns null when the inner list is not an ITypedList.
        /// </summary>
        public PropertyDescriptorCollection GetItemProperties(PropertyDescriptor[] listAccessors)
        {
            PropertyDescriptorCollection properties = null;
            if (this.InnerTypedList != null)
            {
                properties = this.InnerTypedList.GetItemProperties(listAccessors);
            }
            return properties;
        }

        /// <summary>
        /// Falls back to an empty name when the inner list is not an ITypedList.
        /// </summary>
        public string GetListName(PropertyDescriptor[] listAccessors)
        {
            string name = string.Empty;
            if (this.InnerTypedList != null)
            {
                name = this.InnerTypedList.GetListName(listAccessors);
            }
            return name;
        }
        #endregion

        #region members of ICanReportCountChanged

        /// <summary>
        /// Combined delegate of all registered handlers, invoked by GetInnerList, Add and RemoveAt;
        /// null when none is registered.
        /// </summary>
        private EventHandler<VirtualListCountChangedEventArgs> countChangedDelegate = null;
        public void AddCountChangedEventHandler(EventHandler<VirtualListCountChangedEventArgs> countChangedHandler)
        {
            this.countChangedDelegate += countChangedHandler;
        }

        public void RemoveCountChangedEventHandler(EventHandler<VirtualListCountChangedEventArgs> countChangedHandler)
        {
            this.countChangedDelegate -= countChangedHandler;
        }
        #endregion

        #region members of ICustomDataelementSupported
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

        /// <summary>
        /// The WorkItem is stored on the dataelement handler, not on this object.
        /// </summary>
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
    }
}
