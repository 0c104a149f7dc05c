/*
 * Provides a portionizer for a list with no rows. It reports a count of zero and exact counts,
 * returns empty arrays or defaults from lookups, and throws on every attempt to add, insert,
 * remove or clear. Its only real state is an empty list of T created by BuildPortions. That list
 * is registered with a custom-properties handler and a custom-dataelement handler, and
 * ReleaseMemory unregisters it. Property and dataelement settings are passed on to those two
 * handlers. ITypedList calls, CopyTo and GetEnumerator use the inner list only after BuildPortions
 * has run. Before that they return null, an empty string or do nothing.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using Torderel.Framework.Data;
using Torderel.Framework.Dataelements;
using Torderel.Framework.Diagnostics;
using Torderel.Framework.WorkItemModel;
using Torderel.Irw.Kernel;
using Torderel.Irw.SystemComponents.Common.DataAccessDependent;
using Torderel.Irw.SystemComponents.Common.DataAccessDependent.Interface;
using Torderel.Irw.SystemComponents.Data.Interface;

namespace Torderel.Irw.SystemComponents.Common.Business
{
    /// <summary>(Als interne Klasse ausgelegtes) Portionizing-Objekt (Portionierer) für leere Listen.</summary>
    internal class EmptyPortionizer<T> : IPortionizer where T : IBaseList
    {

        /// <summary>
        /// Kept only so that Services and GetAlternativePortionizer can hand it on.
        /// </summary>
        readonly StandardServices          services;
        /// <summary>
        /// Receives every ICustomProperties call made on this object and the list registered in
        /// BuildPortions.
        /// </summary>
        readonly CustomPropertiesHandler         customProperties;
        /// <summary>
        /// Receives the dataelement formatting calls and holds the WorkItem.
        /// </summary>
        readonly CustomDataelementSupportedHandler customDeSupported;

        /// <summary>
        /// Null until BuildPortions runs. Every member that uses it checks for null first.
        /// </summary>
        private IBaseList InnerList { get; set; }

        public EmptyPortionizer(StandardServices services)
        {
            using (var traceScope = new Torderel.Framework.Diagnostics.RealTimeTracing.TraceScope(DataAccessDependentOPCodes.Portionizer, "EmptyPortionizer started", null))
            {
                traceScope.Done();
            }
            this.services = services;
            customProperties = new CustomPropertiesHandler();
            customDeSupported = new CustomDataelementSupportedHandler();
            // Identifier is set here to Guid's default, and no other member of this class assigns
            // it.
            Identifier = default(Guid);
        }

        
        #region Basic implementations for interfaces (most of them)

        #region IPortionizer
        /// <summary>
        /// Each call creates a new empty list and registers it with both handlers. The as-casts
        /// yield null when the list lacks an interface.
        /// </summary>
        public void BuildPortions()
        {
            var tmpBaseList = SmartDataObjectListFactory.Create<T>();
            customDeSupported.AddItemToBeHandled(tmpBaseList as ICustomDataelementSupported);
            customProperties.AddItemToBeHandled(tmpBaseList as ICustomProperties);
            InnerList = tmpBaseList;
        }

        /// <summary>
        /// The indices are ignored, because there is never anything to return.
        /// </summary>
        public TMo[] GetPortion<TMo>(int indexFrom, int indexTo) where TMo : IBaseObject
        {
            return new TMo[0];
        }

        /// <summary>
        /// Returns null for reference types and the zero value for value types, for any index.
        /// </summary>
        public TMo GetAt<TMo>(int index) where TMo : IBaseObject
        {
#pragma warning disable SCT001 // Dead code
            return default(TMo);
#pragma warning restore SCT001 // Dead code
        }

        public Guid Identifier
        {
            get;
            private set;
        }

        /// <summary>
        /// Adding is rejected, because this portionizer only ever represents an empty list.
        /// </summary>
        public void Add(IBaseObject value)
        {
            throw new InvalidOperationException();
        }

        public void RemoveAt(int index)
        {
            throw new InvalidOperationException();
        }

        /// <summary>
        /// A fixed zero, and IsCountEstimated below says it is exact, so callers need not wait for
        /// a real count.
        /// </summary>
        public int Count
        {
            get { return 0; }
        }

        public bool IsCountEstimated
        {
            get { return false; }
        }

        #region Refresh for ContextOriented
        /// <summary>
        /// There is no data to reload when the context changes.
        /// </summary>
        public void Refresh(Context newContext)
        {
        }
        #endregion
        #region Refresh for TemporalData
        /// <summary>
        /// Always null. Values set here are discarded.
        /// </summary>
        public TemporalDataVersion TemporalDataVersion
        {
            get { return null; }
            set { }
        }
        #endregion

        /// <summary>
        /// Unregisters the list from both handlers. InnerList itself stays referenced, so the
        /// ITypedList members and enumeration still work afterwards.
        /// </summary>
        public void ReleaseMemory()
        {
            customProperties.RemoveItemToBeHandled(InnerList as ICustomProperties);
            customDeSupported.RemoveItemToBeHandled(InnerList as ICustomDataelementSupported);
        }

        /// <summary>
        /// No item can lie inside a portion of an empty list.
        /// </summary>
        public bool IsItemWithinPortionBounds(IBaseObject item, IPortionizedReaderPortion portion)
        {
#pragma warning disable SCT001 // Property accessor is always false
            return false;
#pragma warning restore SCT001 // Property accessor is always false
        }
        /// <summary>
        /// Both IndexOf overloads report not found via IndexOfResult.IndexNotFoundInReadPortion,
        /// whatever the search mode or start index.
        /// </summary>
        public IndexOfResult IndexOf(IDictionary<string, object> keyValuePairs, int startIndex, PortionizerSearchMode portionizerSearchMode)
        {
            return new IndexOfResult(IndexOfResult.IndexNotFoundInReadPortion);
        }

        public IndexOfResult IndexOf(IBaseObject value)
        {
            return new IndexOfResult(IndexOfResult.IndexNotFoundInReadPortion);
        }

        /// <summary>
        /// Statement and Context are always null, because no query runs for an empty list.
        /// </summary>
        public IExtendedSelectStatement Statement
        {
#pragma warning disable SCT001 // Dead code
            get { return null; }
#pragma warning restore SCT001 // Dead code
        }
        public Context Context
        {
#pragma warning disable SCT001 // Dead code
            get { return null; }
#pragma warning restore SCT001 // Dead code
        }

        public StandardServices Services
        {
            get { return services; }
        }

        /// <summary>
        /// Returns a new, unbuilt empty portionizer with the same services. Its BuildPortions must
        /// be called before its inner list exists.
        /// </summary>
        public IPortionizer GetAlternativePortionizer(IPortionizedReaderPortion currentPortion)
        {
            return new EmptyPortionizer<T>(services);
        }
        #endregion

        #region ICustomProperties
        /// <summary>
        /// The ICustomProperties members below all pass straight to customProperties.
        /// </summary>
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

        public void SetPropertyType(string propertyName, System.Type propertyType)
        {
            customProperties.SetPropertyType(propertyName, propertyType);
        }
        #endregion

        #region ITypedList
        /// <summary>
        /// Null before BuildPortions, and also when the factory list does not implement ITypedList.
        /// </summary>
        ITypedList InnerTypedList
        {
            get { return InnerList as ITypedList; }
        }

        /// <summary>
        /// Returns null when there is no typed inner list; otherwise it returns the item properties
        /// of the empty list of T.
        /// </summary>
        public PropertyDescriptorCollection GetItemProperties(PropertyDescriptor[] listAccessors)
        {
            PropertyDescriptorCollection result = null;
            if (InnerTypedList != null)
            {
                result = InnerTypedList.GetItemProperties(listAccessors);
            }
            return result;
        }

        /// <summary>
        /// Returns an empty string when there is no typed inner list.
        /// </summary>
        public string GetListName(PropertyDescriptor[] listAccessors)
        {
            string result = String.Empty;
            if (InnerTypedList != null)
            {
                result = InnerTypedList.GetListName(listAccessors);
            }
            return result;
        }
        #endregion

        /// <summary>
        /// Both handler methods do nothing, because the count never changes and so no event is
        /// raised.
        /// </summary>
        public void AddCountChangedEventHandler(EventHandler<VirtualListCountChangedEventArgs> countChangedHandler)
        {

        }

        public void RemoveCountChangedEventHandler(EventHandler<VirtualListCountChangedEventArgs> countChangedHandler)
        {

        }

        /// <summary>
        /// The IList mutators throw NotSupportedException, unlike the IPortionizer Add and
        /// RemoveAt, which throw InvalidOperationException.
        /// </summary>
        public int Add(object value)
        {
            throw new NotSupportedException();
        }

        public void Clear()
        {
            throw new NotSupportedException();
        }

        public bool Contains(object value)
        {
#pragma warning disable SCT001 // Dead code
            return false;
#pragma warning restore SCT001 // Dead code
        }

        public int IndexOf(object value)
        {
#pragma warning disable SCT001 // Dead code
            return -1;
#pragma warning restore SCT001 // Dead code
        }

        public void Insert(int index, object value)
        {
            throw new NotSupportedException();
        }

        /// <summary>
        /// The list is reported as fixed-size and read-only, which matches the mutators that throw.
        /// </summary>
        public bool IsFixedSize
        {
#pragma warning disable SCT001 // Dead code
            get { return true; }
#pragma warning restore SCT001 // Dead code
        }

        public bool IsReadOnly
        {
#pragma warning disable SCT001 // Dead code
            get { return true; }
#pragma warning restore SCT001 // Dead code
        }

        public void Remove(object value)
        {
            throw new NotSupportedException();
        }

        /// <summary>
        /// Reading any index gives null, and writing throws.
        /// </summary>
        public object this[int index]
        {
#pragma warning disable SCT001 // Dead code
            get { return null; }
#pragma warning restore SCT001 // Dead code
            set { throw new NotSupportedException(); }
        }

        /// <summary>
        /// Does nothing before BuildPortions. Afterwards it casts the inner list to ICollection,
        /// which throws InvalidCastException if the list does not implement it.
        /// </summary>
        public void CopyTo(Array array, int index)
        {
            if (InnerList != null)
            {
                ((ICollection)InnerList).CopyTo(array, index);
            }
        }

        public bool IsSynchronized
        {
#pragma warning disable SCT001 // Dead code
            get { return false; }
#pragma warning restore SCT001 // Dead code
        }

        /// <summary>
        /// Accessing SyncRoot throws, so callers cannot lock on this list.
        /// </summary>
        public object SyncRoot
        {
#pragma warning disable SCT001 // Dead code
            get { throw new NotSupportedException(); }
#pragma warning restore SCT001 // Dead code
        }

        /// <summary>
        /// Returns null until BuildPortions has created the inner list. After that it enumerates
        /// the empty inner list.
        /// </summary>
        public IEnumerator GetEnumerator()
        {
            IEnumerator result = null;
            if (InnerList != null)
            {
                result = ((IEnumerable)InnerList).GetEnumerator();
            }
            return result;
        }

        #region ICustomDataelementSupported
        /// <summary>
        /// The ICustomDataelementSupported members below all pass straight to customDeSupported.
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
        #endregion

        /// <summary>
        /// The WorkItem is stored in and read from the dataelement handler, not in a field of this
        /// class.
        /// </summary>
        public WorkItem WorkItem
        {
            get { return customDeSupported.WorkItem; }
            set { customDeSupported.WorkItem = value; }
        }
        #endregion
    }
}
