/*
 * Presents one read-only, lazily loaded list of mapped objects over a possibly large result. Until
 * the full result is needed, it reads through two small readers: one for the leading rows and one
 * for the trailing rows. It reports a placeholder count of 10000 instead of the real one. Any
 * operation the small readers cannot answer (an incomplete count, a middle index, edits while data
 * is incomplete, keyed search or refresh) drops both readers for good and builds the full virtual
 * reader on first use. Count-change events from that reader are rewritten so that listeners first
 * see the placeholder corrected into the real count. Property and data-element customisations go
 * to two shared handlers that hold both readers and, once it exists, the virtual reader.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.Threading;
using Torderel.Framework.Data;
using Torderel.Framework.Data.DataObjects;
using Torderel.Framework.Dataelements;
using Torderel.Framework.Diagnostics;
using Torderel.Framework.WorkItemModel;
using Torderel.Irw.Kernel;

namespace Torderel.Irw.SystemComponents.Common.Business
{
    /// <summary>
    /// A virtual list offering the reading of the first few records without causing one big query to the data base—and
    /// then offers to read the rest through a second virtual list.
    /// </summary>
    /// <typeparam name="TList">A type implementing IBaseList providing the context to IDemandDependent DataElements</typeparam>
    /// <typeparam name="TMo">Type of the mapping object implementing IBaseObject to be returned by the reader</typeparam>
    public sealed class VirtualReaderWithTopReader<TList, TMo> : IExtendedVirtualList<TMo>
        where TList : IBaseList where TMo : IBaseObject
    {
        /// <summary>
        /// Placeholder row count reported while only the small readers are in use and the real
        /// total is still unknown.
        /// </summary>
        private const int EstimatedCountConstant = 10000;
        private IToppedListReader topReader;
        private IToppedListReader bottomReader;
        /// <summary>
        /// Portionizer kept only so the virtual reader can be built lazily in VirtualList; nothing
        /// else reads it.
        /// </summary>
        private readonly IPortionizer useOnlyInConstructorAndVirtualList;
        private readonly CustomPropertiesHandler customProperties;
        /// <summary>
        /// Shared handler for data-element settings (format strings, null text and the like); the
        /// readers and the virtual reader are registered with it.
        /// </summary>
        private readonly CustomDataelementSupportedHandler customDeSupported;
        /// <summary>
        /// Backing field for VirtualList; null until the first access that needs the full list, and
        /// reset to null by Dispose.
        /// </summary>
        private VirtualReader<TList, TMo> useOnlyInVirtualListProperty;
        private BackgroundWorker portionBuilder;
        /// <summary>
        /// Combined external count-change listeners; the virtual reader is subscribed to only while
        /// this is non-null.
        /// </summary>
        private EventHandler<VirtualListCountChangedEventArgs> countChangedDelegate;
        /// <summary>
        /// Holds the placeholder until the virtual reader reports completion;
        /// OnVirtualListCountChanged then sets it to null, so later events pass through unchanged.
        /// </summary>
        private int? estimatedCount = EstimatedCountConstant;
        
        /// <summary>
        /// The readers are registered with both handlers here so that customisations set before any
        /// data access also reach them.
        /// </summary>
        internal VirtualReaderWithTopReader(IPortionizer portionizer, IToppedListReader topReader, IToppedListReader bottomReader)
        {
            this.topReader = topReader;
            this.bottomReader = bottomReader;
            useOnlyInConstructorAndVirtualList = portionizer;

            customDeSupported = new CustomDataelementSupportedHandler();
            customDeSupported.AddItemToBeHandled(this.topReader);
            customDeSupported.AddItemToBeHandled(this.bottomReader);
            customProperties = new CustomPropertiesHandler();
            customProperties.AddItemToBeHandled(this.topReader);
            customProperties.AddItemToBeHandled(this.bottomReader);
        }

        /// <summary>
        /// Creates the virtual reader on first access. Reading this property is what switches the
        /// list to full loading, so Count, EstimatedCount and the indexer can trigger the large
        /// query just by touching it.
        /// </summary>
        private VirtualReader<TList, TMo> VirtualList
        {
            get
            {
                if (useOnlyInVirtualListProperty == null)
                {
                    useOnlyInVirtualListProperty = new VirtualReader<TList, TMo>(useOnlyInConstructorAndVirtualList);

                    // The new reader must join both handlers, or settings made earlier through the
                    // Set* methods would not reach the rows it returns.
                    customDeSupported.AddItemToBeHandled(useOnlyInVirtualListProperty);
                    customProperties.AddItemToBeHandled(useOnlyInVirtualListProperty);

                    // When listeners registered before the reader existed,
                    // AddCountChangedEventHandler could not subscribe, so the subscription is made
                    // here instead.
                    if (countChangedDelegate != null)
                    {
                        useOnlyInVirtualListProperty.AddCountChangedEventHandler(
                            OnVirtualListCountChanged);
                    }
                }
                return useOnlyInVirtualListProperty;
            }
        }

        /// <summary>
        /// Translates the virtual reader's events for outside listeners, who were told the
        /// placeholder count before the real one was known.
        /// </summary>
        private void OnVirtualListCountChanged(object sender, VirtualListCountChangedEventArgs e)
        {
            if (countChangedDelegate != null)
            {
                VirtualListCountChangedEventArgs eventArgs;
                // Only the first IncompleteBecameComplete event is rewritten, and only while the
                // placeholder is still held; every other event is forwarded as is.
                if (e.Action == VirtualListCountChangedAction.IncompleteBecameComplete)
                {
                    if (estimatedCount.HasValue)
                    {
                        // The change is reported just after the rows covered by the active small
                        // reader. With no active reader it starts at 1.
                        int? count = AnyActiveTopReader != null ? AnyActiveTopReader.Top : 0;
                        // Example: placeholder 10000 and real count 12345 give Added with 2345
                        // rows. A real count of 800 gives Removed with 9200 rows. Equal counts
                        // give Removed with 0 rows.
                        if (e.RowCount > estimatedCount)
                            eventArgs = new VirtualListCountChangedEventArgs(
                                (int)count + 1, e.RowCount - estimatedCount.GetValueOrDefault(), VirtualListCountChangedAction.Added);
                        else
                            eventArgs = new VirtualListCountChangedEventArgs(
                                (int)count + 1, estimatedCount.GetValueOrDefault() - e.RowCount, VirtualListCountChangedAction.Removed);
                        // Clearing the placeholder ensures the correction is reported only once
                        // and makes EstimatedCount stop returning it.
                        estimatedCount = null;
                    }
                    else
                        eventArgs = e;
                }
                else
                    eventArgs = e;
                countChangedDelegate(this, eventArgs);
            }
        }

        /// <summary>
        /// True once the virtual reader has been built. Unlike VirtualList, checking this does not
        /// build it.
        /// </summary>
        private bool IsVirtualListActive
        {
            get
            {
                return useOnlyInVirtualListProperty != null;
            }
        }

        /// <summary>
        /// Only an active small reader that already holds all data can answer; otherwise the
        /// virtual reader is built and asked, which may start the full load.
        /// </summary>
        public int Count
        {
            get
            {
                Tracer.Information(TraceCategories.VirtualReader, "VirtualReaderT.Count called");
                int retValue;
                IToppedListReader aReader = AnyActiveTopReader;
                if (aReader != null && aReader.IsDataComplete)
                    retValue = aReader.Count;
                else
                    retValue = VirtualList.Count;
                return retValue;
            }
        }

        /// <summary>
        /// Avoids building the virtual reader where possible. It prefers an existing virtual
        /// reader, then a complete active small reader, then the placeholder while any small reader
        /// is set. Only when all of these fail does it build the virtual reader.
        /// </summary>
        public int EstimatedCount
        {
            get
            {
                int retValue;
                if (IsVirtualListActive)
                    retValue = VirtualList.EstimatedCount;
                else
                {
                    IToppedListReader aReader = AnyActiveTopReader;
                    if (aReader != null && aReader.IsDataComplete)
                        retValue = aReader.Count;
                    else if ((topReader != null || bottomReader != null) 
                                && estimatedCount.HasValue)
                        retValue = estimatedCount.Value;
                    else
                        retValue = VirtualList.EstimatedCount;
                }
                return retValue;
            }
        }

        /// <summary>
        /// Portions always come from the virtual reader, so calling this ends the small-reader
        /// phase by building it.
        /// </summary>
        public TMo[] GetPortion(int indexFrom, int indexTo)
        {
            return VirtualList.GetPortion(indexFrom, indexTo);
        }

        [SuppressMessage("Microsoft.Design", "CA1065:DoNotRaiseExceptionsInUnexpectedLocations")]
        [SuppressMessage("Microsoft.Design", "CA1062:Validate arguments of public methods", MessageId = "0", Justification = "Data objects members will not be references, so nulls shouldn't be there anyhow.")]
        [SuppressMessage("Microsoft.Design", "CA1043:UseIntegralOrStringArgumentForIndexers")]
        public TMo this[int index]
        {
            // Routing: indexes below the top reader's Top go to the top reader. Otherwise, if the
            // top reader is inactive or incomplete, an index in the trailing window goes to the
            // bottom reader and any other index goes to the virtual reader.
            get
            {
                Guard.ArgumentMatchesCondition(index >= 0, "index is less than zero");

                TMo resultObject = default(TMo);

                // Without a top reader the bottom reader is never consulted, and the virtual
                // reader serves every index.
                if (topReader != null)
                {
                    int? indexTopReader = GetIndexOfTopReader(index);
                    if (indexTopReader.HasValue)
                        resultObject = (TMo)(object)topReader[indexTopReader.Value];
                    else if (!topReader.IsActive || !topReader.IsDataComplete)
                    {
                        if (bottomReader != null)
                        {
                            int? indexBottomReader = GetIndexOfBottomReader(index);
                            if (indexBottomReader.HasValue)
                                resultObject = (TMo)(object)bottomReader[indexBottomReader.Value];
                            else
                                resultObject = VirtualList[index];
                        }
                        else
                            resultObject = VirtualList[index];
                    }
                }
                else
                    resultObject = VirtualList[index];

                return resultObject;
            }
            set
            {
                throw new NotSupportedException("This list is readonly");
            }
        }

        /// <summary>
        /// The top reader covers positions 0 to Top-1 directly, so its local index equals the list
        /// index.
        /// </summary>
        private int? GetIndexOfTopReader(int index)
        {
            int? indexTopReader = null;
            if (topReader != null && index < topReader.Top)
                indexTopReader = index;
            return indexTopReader;
        }

        /// <summary>
        /// Places the bottom reader's Top rows at the end of the estimated total. Example: total
        /// 10000 and Top 50 give a window start of 9950, so index 9990 maps to local index 40.
        /// Because EstimatedCount is used, the window sits at the placeholder end until a real
        /// count is known.
        /// </summary>
        private int? GetIndexOfBottomReader(int index)
        {
            int? indexBottomReader = null;
            // Reading EstimatedCount here can build the virtual reader when no small reader is
            // active.
            int totalCount = EstimatedCount;
            if (bottomReader != null
                && totalCount - bottomReader.Top < index
                && index < totalCount)
            {
                int bottomListTopIndex = totalCount - bottomReader.Top;
                indexBottomReader = index - bottomListTopIndex;
            }
            return indexBottomReader;
        }

        /// <summary>
        /// The untyped indexer delegates so that routing lives only in the typed indexer.
        /// </summary>
        object IVirtualList.this[int index]
        {
            get
            {
                return this[index];
            }
        }

        /// <summary>
        /// Walks indexes from 0 until the indexer returns null, so the end is found through the
        /// indexer's own routing rather than through Count. This avoids forcing a full count.
        /// </summary>
        public IEnumerator<TMo> GetEnumerator()
        {
            int i = 0;
            TMo obj = this[i];
            while (obj != null)
            {
                yield return obj;
                i++;
                obj = this[i];
            }
        }

        IEnumerator<TMo> IEnumerable<TMo>.GetEnumerator()
        {
            return GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }

        /// <summary>
        /// Called when the background portion builder finishes; it only releases the worker.
        /// </summary>
        private void BuildPortionsCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            Tracer.Information(TraceCategories.VirtualReader, "VirtualReaderT: BuildPortionsCompleted called.");
            DisposePortionsBuilder();
        }

        /// <summary>
        /// Unsubscribes before disposing and nulls the field, so repeated calls do nothing.
        /// </summary>
        private void DisposePortionsBuilder()
        {
            if (portionBuilder != null)
            {
                portionBuilder.RunWorkerCompleted -= BuildPortionsCompleted;
                portionBuilder.Dispose();
                portionBuilder = null;
            }
        }

        /// <summary>
        /// Returns the top reader if it is active, otherwise the bottom reader if it is active,
        /// otherwise null. Callers treat null as meaning the virtual reader must answer.
        /// </summary>
        private IToppedListReader AnyActiveTopReader
        {
            get
            {
                IToppedListReader retValue = null;
                if ((topReader != null) && (topReader.IsActive))
                {
                    retValue = topReader;
                }
                else if ((bottomReader != null) && (bottomReader.IsActive))
                {
                    retValue = bottomReader;
                }
                return retValue;
            }
        }

        /// <summary>
        /// The outer listener chain grows freely, but the virtual reader is subscribed only when
        /// the chain goes from empty to non-empty. This keeps OnVirtualListCountChanged from being
        /// attached twice.
        /// </summary>
        public void AddCountChangedEventHandler(EventHandler<VirtualListCountChangedEventArgs> countChangedHandler)
        {
            bool oldHandlerWasNull = countChangedDelegate == null;
            countChangedDelegate = (EventHandler<VirtualListCountChangedEventArgs>)Delegate.Combine(countChangedDelegate,
                                                                                                                       new EventHandler<VirtualListCountChangedEventArgs>(countChangedHandler));
// ReSharper disable InconsistentNaming
            if (oldHandlerWasNull && useOnlyInVirtualListProperty != null)
            {
                useOnlyInVirtualListProperty.AddCountChangedEventHandler(
                    OnVirtualListCountChanged);
            }
// ReSharper restore InconsistentNaming
        }

        /// <summary>
        /// Delegate.Remove matches on target and method, so the freshly wrapped delegate removes an
        /// earlier registration of the same handler.
        /// </summary>
        public void RemoveCountChangedEventHandler(
            EventHandler<VirtualListCountChangedEventArgs> countChangedHandler)
        {
            countChangedDelegate = (EventHandler<VirtualListCountChangedEventArgs>)Delegate.Remove(countChangedDelegate,
                                                                                                                       new EventHandler<VirtualListCountChangedEventArgs>(countChangedHandler));
// ReSharper disable InconsistentNaming
            if (countChangedDelegate == null && useOnlyInVirtualListProperty != null)
            {
                useOnlyInVirtualListProperty.RemoveCountChangedEventHandler(
                    OnVirtualListCountChanged);
            }
// ReSharper restore InconsistentNaming
        }

        /// <summary>
        /// Reads the version from the active small reader if there is one, otherwise from the
        /// virtual reader, which building it may require.
        /// </summary>
        public TemporalDataVersion TemporalDataVersion
        {
            get
            {
                IToppedListReader aReader = AnyActiveTopReader;
                return aReader != null
                    ? aReader.TemporalDataVersion
                    : VirtualList.TemporalDataVersion;
            }
            set
            {
                if (topReader != null && topReader.IsActive) topReader.TemporalDataVersion = value;
                if (bottomReader != null && bottomReader.IsActive) bottomReader.TemporalDataVersion = value;
                // The virtual reader is updated, and built if needed, only when there is no top
                // reader or the top reader already holds all data.
                if (topReader == null || topReader.IsDataComplete) VirtualList.TemporalDataVersion = value;                
            }
        }

        #region IList implementation

        /// <summary>
        /// Wraps the raw data object so it can take the IBaseObject path.
        /// </summary>
        public int Add(IDataObject value)
        {
            IBaseObject newBaseObject = new ExtendedMappedObject(value);
            return Add(newBaseObject);
        }

        /// <summary>
        /// Always returns -1. An insert position is not reported on either path.
        /// </summary>
        public int Add(IBaseObject value)
        {
            IToppedListReader aReader = AnyActiveTopReader;
            // A complete small reader can take the edit itself. Otherwise both readers are dropped
            // for good, so all later reads and counts come from the virtual reader.
            if (aReader != null && aReader.IsDataComplete)
                aReader.Add(value);
            else
            {
                // New is to come, so freeze this list and switch to VirtualReader
                topReader = null;
                bottomReader = null;

                VirtualList.Add(value);
            }

            return -1;
        }

        /// <summary>
        /// Same rule as Add: edits while data is incomplete permanently switch the list to the
        /// virtual reader.
        /// </summary>
        public void RemoveAt(int index)
        {
            IToppedListReader aReader = AnyActiveTopReader;
            if (aReader != null && aReader.IsDataComplete)
                aReader.RemoveAt(index);
            else
            {
                // delete is to come, so freeze this list and switch to VirtualReader
                topReader = null;
                bottomReader = null;

                VirtualList.RemoveAt(index);
            }
        }

        /// <summary>
        /// Searches the complete active small reader if there is one. Otherwise it permanently
        /// switches to the virtual reader and searches there.
        /// </summary>
        public int IndexOf(IBaseObject value)
        {
            int result;

            IToppedListReader aReader = AnyActiveTopReader;
            if (aReader != null && aReader.IsDataComplete)
                result = aReader.IndexOf(value);
            else
            {
                // New is to come, so freeze this list and switch to VirtualReader
                topReader = null;
                bottomReader = null;

                result = VirtualList.IndexOf(value);
            }

            // A negative raw result becomes a not-found IndexOfResult. When IndexFound is false
            // the method returns -1, so callers only ever see a valid index or -1.
            var indexOfResult = result >= 0 ? new IndexOfResult(result) : new IndexOfResult(IndexOfResult.IndexNotFoundInReadPortion);
            if (indexOfResult.IndexFound == false) indexOfResult.Index = -1;

            return indexOfResult.Index;
        }

        /// <summary>
        /// Keyed search is not supported by the small readers, so it always drops them and searches
        /// the virtual reader from startIndex.
        /// </summary>
        public int IndexOf(IDictionary<string, object> keyValuePairs, int startIndex)
        {
            topReader = null;
            bottomReader = null;
            return VirtualList.IndexOf(keyValuePairs, startIndex);
        }

        /// <summary>
        /// A new context invalidates what the small readers hold, so they are dropped and only the
        /// virtual reader is refreshed.
        /// </summary>
        public void Refresh(Context newContext)
        {
            topReader = null;
            bottomReader = null;
            VirtualList.Refresh(newContext);
        }

        /// <summary>
        /// When the handler reports no items, an empty TList container is created through the
        /// factory and registered. Its property layout can then be returned before any data is
        /// read.
        /// </summary>
        public PropertyDescriptorCollection GetProperties()
        {
            if (customProperties.Count == 0)
            {
// ReSharper disable StaticFieldInGenericType
                IBaseList simpleContainer = (IBaseList)SmartDataObjectListFactory.Create<TList>();
// ReSharper restore StaticFieldInGenericType
                customProperties.AddItemToBeHandled(simpleContainer as ICustomProperties);
            }

            return customProperties.GetProperties();
        }

        /// <summary>
        /// The Set* and Reset members here forward to the shared property handler, so a setting
        /// applies to whichever inner list is serving rows.
        /// </summary>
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

        /// <summary>
        /// Binding metadata comes from the active small reader while one exists, and from the
        /// virtual reader after that.
        /// </summary>
        private ITypedList InnerTypedList
        {
            get
            {
                ITypedList innerTypedList = AnyActiveTopReader;
                return innerTypedList ?? VirtualList;
            }
        }

        public PropertyDescriptorCollection GetItemProperties(PropertyDescriptor[] listAccessors)
        {
            return InnerTypedList.GetItemProperties(listAccessors);
        }

        public string GetListName(PropertyDescriptor[] listAccessors)
        {
            return InnerTypedList.GetListName(listAccessors);
        }

        /// <summary>
        /// An active small reader that is not an IBindingList also falls back to the virtual
        /// reader, which builds it.
        /// </summary>
        private IBindingList InnerBindingList
        {
            get
            {
                IBindingList innerBindingList = null;
                IToppedListReader aReader = AnyActiveTopReader;
                if (aReader != null)
                    innerBindingList = aReader as IBindingList;
                return innerBindingList ?? VirtualList;
            }
        }


        public void AddIndex(PropertyDescriptor property)
        {
            throw new NotImplementedException();
        }

        public object AddNew()
        {
            throw new NotImplementedException();
        }

        public bool AllowEdit
        {
            get { return InnerBindingList.AllowEdit; }
        }

        public bool AllowNew
        {
            get { return InnerBindingList.AllowNew; }
        }

        public bool AllowRemove
        {
            get { return InnerBindingList.AllowRemove; }
        }

        public void ApplySort(PropertyDescriptor property, ListSortDirection direction)
        {
            throw new NotImplementedException();
        }

        public int Find(PropertyDescriptor property, object key)
        {
            throw new NotImplementedException();
        }

        public bool IsSorted
        {
            get { throw new NotSupportedException("Not implemented, yet."); }
        }

        /// <summary>
        /// Backing field for ListChanged, updated only through the lock-free accessors below.
        /// </summary>
        private ListChangedEventHandler _listChanged;

        public event ListChangedEventHandler ListChanged
        {
            // Compare-and-swap loop: it builds the combined chain from a snapshot and retries if
            // another thread replaced the field in between, so concurrent subscriptions are not
            // lost.
            add
            {
                ListChangedEventHandler initialValue;
                ListChangedEventHandler currentValue = _listChanged;
                do
                {
                    initialValue = currentValue;
                    var newValue = (ListChangedEventHandler)Delegate.Combine(initialValue, value);
                    currentValue = Interlocked.CompareExchange(ref _listChanged, newValue, initialValue);
                }
                while (!object.ReferenceEquals(currentValue, initialValue));
            }
            // Same retry loop as add, using Delegate.Remove to build the new chain.
            remove
            {
                ListChangedEventHandler initialValue;
                ListChangedEventHandler currentValue = _listChanged;
                do
                {
                    initialValue = currentValue;
                    var newValue = (ListChangedEventHandler)Delegate.Remove(initialValue, value);
                    currentValue = Interlocked.CompareExchange(ref _listChanged, newValue, initialValue);
                }
                while (!object.ReferenceEquals(currentValue, initialValue));
            }
        }

        public void RemoveIndex(PropertyDescriptor property)
        {
            throw new NotImplementedException();
        }

        public void RemoveSort()
        {
            throw new NotImplementedException();
        }

        public ListSortDirection SortDirection
        {
            get { throw new NotSupportedException("Not implemented, yet."); }
        }

        public PropertyDescriptor SortProperty
        {
            get { throw new NotSupportedException("Not implemented, yet."); }
        }

        public bool SupportsChangeNotification
        {
            get { throw new NotSupportedException("Not implemented, yet."); }
        }

        public bool SupportsSearching
        {
            get { throw new NotSupportedException("Not implemented, yet."); }
        }

        public bool SupportsSorting
        {
            get { throw new NotSupportedException("Not implemented, yet."); }
        }

        /// <summary>
        /// Untyped values must be IBaseObject; any other type is rejected with
        /// InvalidOperationException that names the type.
        /// </summary>
        public int Add(object value)
        {
            Guard.ArgumentNotNull(value, "value");
            IBaseObject baseObject = value as IBaseObject;
            if (baseObject != null) return Add(baseObject);
            throw new InvalidOperationException(value.GetType() + " is not IBaseObject");
        }

        public void Clear()
        {
            throw new NotImplementedException();
        }

        public bool Contains(object value)
        {
            Guard.ArgumentNotNull(value, "value");
            throw new NotImplementedException();
        }

        public bool Contains(TMo value)
        {
            Guard.ArgumentNotNull(value, "value");
            throw new NotImplementedException();
        }

        /// <summary>
        /// Same type rule as the untyped Add; non-IBaseObject values throw instead of returning -1.
        /// </summary>
        public int IndexOf(object value)
        {
            Guard.ArgumentNotNull(value, "value");
            IBaseObject baseObject = value as IBaseObject;
            if (baseObject != null) return IndexOf(baseObject);
            throw new InvalidOperationException(value.GetType() + " is not IBaseObject");
        }

        /// <summary>
        /// The index is not used; the value goes through Add, which decides between a small reader
        /// and the virtual reader.
        /// </summary>
        public void Insert(int index, object value)
        {
            Guard.ArgumentNotNull(value, "value");
            IBaseObject baseData = value as IBaseObject;
            if (baseData != null)
            {
                Add(baseData);
                return;
            }
            throw new InvalidOperationException(value.GetType() + " is not IBaseObject");
        }

        /// <summary>
        /// Checks that index is non-negative but otherwise ignores it and routes the value through
        /// Add.
        /// </summary>
        public void Insert(int index, TMo value)
        {
            Guard.ArgumentNotNull(value, "value");
            Guard.ArgumentMatchesCondition(index >= 0, "index out of range");
            Add((IBaseObject)value);
        }

        public bool IsFixedSize
        {
            get { throw new NotSupportedException("Not implemented, yet."); }
        }

        /// <summary>
        /// Reported as read-only even though Add, Insert and RemoveAt route edits to an inner list.
        /// </summary>
        public bool IsReadOnly
        {
            get { return true; }
        }

        public void Remove(object value)
        {
            throw new NotImplementedException();
        }

        public void Remove(TMo value)
        {
            Guard.ArgumentNotNull(value, "value");
            throw new NotImplementedException();
        }

        object IList.this[int index]
        {
            get { return this[index]; }
            set { throw new NotImplementedException(); }
        }

        /// <summary>
        /// Both CopyTo overloads check their arguments first, so a null array or negative index
        /// fails with the guard's error before NotSupportedException.
        /// </summary>
        public void CopyTo(Array array, int index)
        {
            Guard.ArgumentNotNull(array, "array");
            Guard.ArgumentMatchesCondition(index >= 0, "index out or range");
            throw new NotSupportedException();
        }

        public void CopyTo(TMo[] array, int index)
        {
            Guard.ArgumentNotNull(array, "array");
            Guard.ArgumentMatchesCondition(index >= 0, "index out or range");
            throw new NotSupportedException();
        }

        public bool IsSynchronized
        {
            get { throw new NotSupportedException("Not implemented, yet."); }
        }

        public object SyncRoot
        {
            get { throw new NotSupportedException("Not implemented, yet."); }
        }

        #endregion

        /// <summary>
        /// The data-element Set* methods forward to the shared handler that holds both small
        /// readers and, once built, the virtual reader.
        /// </summary>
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

        public void SetNewDataelement(string propertyName, IDataelement newDataelement)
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
        /// The work item is stored on the data-element handler, not on this list.
        /// </summary>
        public WorkItem WorkItem
        {
            get { return customDeSupported.WorkItem; }
            set { customDeSupported.WorkItem = value; }
        }

        /// <summary>
        /// Only the count-change subscription and the reference to the virtual reader are released.
        /// Accessing VirtualList afterwards would build a new reader.
        /// </summary>
        public void Dispose()
        {
            if (useOnlyInVirtualListProperty != null)
            {
                useOnlyInVirtualListProperty.RemoveCountChangedEventHandler(OnVirtualListCountChanged);
                useOnlyInVirtualListProperty = null;
            }
        }

        #region IList<TMo> Members

        /// <summary>
        /// The explicit IList&lt;TMo&gt; members cast to IBaseObject or forward to the public
        /// overloads, so the rules above apply to them as well.
        /// </summary>
        int IList<TMo>.IndexOf(TMo item)
        {
            return IndexOf((IBaseObject)item);
        }

        void IList<TMo>.Insert(int index, TMo item)
        {
            Insert(index, item);
        }

        void IList<TMo>.RemoveAt(int index)
        {
            RemoveAt(index);
        }

        TMo IList<TMo>.this[int index]
        {
            get
            {
                return this[index];
            }
            set
            {
                throw new NotSupportedException("This list is readonly");
            }
        }

        #endregion

        #region ICollection<TMo> Members

        /// <summary>
        /// Goes through Add(IBaseObject), so adding while data is incomplete switches the list to
        /// the virtual reader.
        /// </summary>
        void ICollection<TMo>.Add(TMo item)
        {
            Add((IBaseObject)item);
        }

        void ICollection<TMo>.Clear()
        {
            Clear();
        }

        bool ICollection<TMo>.Contains(TMo item)
        {
            return Contains(item);
        }

        void ICollection<TMo>.CopyTo(TMo[] array, int arrayIndex)
        {
            CopyTo(array, arrayIndex);
        }

        /// <summary>
        /// Forwards to Count, which may build the virtual reader when no complete small reader is
        /// active.
        /// </summary>
        int ICollection<TMo>.Count
        {
            get
            {
                return Count;
            }
        }

        bool ICollection<TMo>.IsReadOnly
        {
            get
            {
                return IsReadOnly;
            }
        }

        bool ICollection<TMo>.Remove(TMo item)
        {
            Remove(item);
            return true;
        }

        #endregion
    }
}
