using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Security;

using Torderel.Framework.Diagnostics;
using Torderel.Framework.Data;
using Torderel.Framework.Data.DataObjects;
using Torderel.Irw.Kernel;

using Torderel.Irw.SystemComponents.Common;

namespace Torderel.Irw.SystemComponents.Common.Business
{
    #region Interface IPortionListHandable
    /// <summary>
    /// Provides extended functionality for all <see cref="IPortionizer"/> < - > <see cref="IToppedListReader"/> relations
    ///  concerning portioned data lists. Works together with <see cref="IPortionizer"/> and <see cref="IToppedListReader"/>.
    /// </summary>
    internal interface IPortionListHandable
    {
        /// <summary>
        /// Lets a list switch to another portionizer for the given portion, keeping portion
        /// handling outside the reader.
        /// </summary>
        IPortionizer GetAlternativePortionizer(DataAccessDependent.Interface.IPortionizedReaderPortion currentPortion);
        DataAccessDependent.Interface.IPortionsStatementProvider GetStatementOfPortion(DataAccessDependent.Interface.IPortionizedReaderPortion portion);
        /// <summary>
        /// Decides whether an item belongs to a portion, which is needed after adding or searching
        /// so the item is placed in the right portion.
        /// </summary>
        bool IsItemWithinPortionBounds(IBaseObject item, DataAccessDependent.Interface.IPortionizedReaderPortion portion);
        /// <summary>
        /// Extracts from an item the value that portions are bounded by.
        /// </summary>
        object GetPortionValue(IBaseObject value);
        /// <summary>
        /// Previous and next portion values step across portion borders starting from a known
        /// value.
        /// </summary>
        object GetPrevPortionValue(object value);
        object GetNextPortionValue(object value);
        /// <summary>
        /// Returns a comparison result in the usual sign convention; isValueFrom tells whether
        /// portionValue is the lower or the upper bound, since boundary rows may be treated
        /// differently at each end.
        /// </summary>
        int CompareRowValueToPortionValue(object rowValue, object portionValue, bool isValueFrom);

    }
    #endregion

    #region Interface IPortionizer
    /// <summary>
    /// Provides extended functionality to classes implementing <see cref="IToppedListReader"/> which need to
    /// get, add or remove (big) data portions in certain intervals.
    /// </summary>
    internal interface IPortionizer : ICustomProperties, ICustomDataelementSupported, ITypedList, ITemporalDataVersionized
    {
        /// <summary>
        /// Invokes the portionizer to build portions using the consumer's data.
        /// </summary>
        void BuildPortions();
        /// <summary>
        /// Returns the portion of the data.
        /// </summary>
        /// <param name="indexFrom">The left border index of the portion.</param>
        /// <param name="indexTo">The right border index of the portion.</param>
        TMo[] GetPortion<TMo>(int indexFrom, int indexTo) where TMo : IBaseObject;
        /// <summary>
        /// Returns the item at the position of <paramref name="index"/>.
        /// </summary>
        TMo GetAt<TMo>(int index) where TMo : IBaseObject;
        /// <summary>
        /// Returns the number of items which can be retrieved from the data source.
        /// (Since version v8.0)
        /// </summary>
        int Count { get; }
        /// <summary>
        /// Returns true if CountEst was used to retrieve a count value.
        /// (Since version v8.0)
        /// </summary>
        bool IsCountEstimated { get; }
        /// <summary>
        /// Returns the identifier for the bounded data.
        /// </summary>
        Guid Identifier { get; }
        /// <summary>
        /// Statement the portions are read with; portions are cut out of its result.
        /// </summary>
        Torderel.Irw.SystemComponents.Data.Interface.IExtendedSelectStatement Statement { get; }
        Context Context { get; }
        StandardServices Services { get; }
        /// <summary>
        /// Same check as in IPortionListHandable, exposed here so a reader can ask its portionizer
        /// directly.
        /// </summary>
        bool IsItemWithinPortionBounds(IBaseObject item, DataAccessDependent.Interface.IPortionizedReaderPortion portion);

        #region Add/Remove
        /// <summary>
        /// Add and RemoveAt change Count, which is reported through the CountChanged handlers.
        /// </summary>
        void Add(IBaseObject value);
        void RemoveAt(int index);
        #endregion

        /// <summary>
        /// Drops loaded portion data; the items can be read again from the data source when needed.
        /// </summary>
        void ReleaseMemory();

        #region Search
        /// <summary>
        /// Search by key values from startIndex; the search mode limits which portions are
        /// examined, so a result may depend on which portions are already loaded.
        /// </summary>
        IndexOfResult IndexOf(IDictionary<string, object> keyValuePairs, int startIndex, PortionizerSearchMode portionizerSearchMode);
        IndexOfResult IndexOf(IBaseObject value);
        #endregion

        /// <summary>
        /// Parameter name differs from IPortionListHandable.GetAlternativePortionizer, but the
        /// contract is the same.
        /// </summary>
        IPortionizer GetAlternativePortionizer(DataAccessDependent.Interface.IPortionizedReaderPortion currentPortion);

        #region Refresh

        /// <summary>
        /// (Re-)Sets all references previously added with DataChangedEvent to NULL.
        /// </summary>
        void Refresh(Context newContext);

        #endregion

        /// <summary>
        /// Adds an CountChanged-Eventhandler on the IPortionizer.
        /// </summary>
        void AddCountChangedEventHandler(EventHandler<VirtualListCountChangedEventArgs> countChangedHandler);

        /// <summary>
        /// Removes an CountChanged-Eventhandler from the IPortionizer.
        /// </summary>
        void RemoveCountChangedEventHandler(EventHandler<VirtualListCountChangedEventArgs> countChangedHandler);

    }
    #endregion

    #region Interface IToppedListReader
    /// <summary>
    /// Provides list functionality for usage as data base for data bindings with listview like controls.
    /// Improves list access performance and list loading performance compared to a common list.
    /// Connects IPortionizer with control's list support functions.
    /// </summary>
    internal interface IToppedListReader : ICustomProperties, ICustomDataelementSupported, ITypedList, ITemporalDataVersionized
    {
        /// <summary>
        /// Return the real number of rows. This is sum of the number of rows for all portions
        /// which haven't been released and the number of newly added rows.
        /// </summary>
        int Top { get; }

        /// <summary>
        /// Returns the number of items.
        /// </summary>
        int Count { get; }

        /// <summary>
        /// If false there are items which should be added (lazy loaded). This is sign that the indexer or one of the
        /// interface methods was called with an index within a not already loaded portion.
        /// </summary>
        bool IsDataComplete { get; }

        /// <summary>
        /// Gets a value indicating whether the list is active and contains rows.
        /// </summary>
        bool IsActive { get; }

        /// <summary>
        /// Accessing an index inside a portion that is not loaded yet marks the list as incomplete,
        /// as described at IsDataComplete.
        /// </summary>
        IBaseObject this[int index] { get; }

        #region Add/Remove
        /// <summary>
        /// Adds an object to the end of the list.
        /// </summary>
        /// <param name="value">The object that is being added to the end/last position of this instance.</param>
        /// <returns>The index where value was inserted.</returns>
        int Add(IBaseObject value);

        /// <summary>
        /// Removes the element at the specified index.
        /// </summary>
        /// <param name="index">Specifies the position of the element which should be removed from this instance.</param>
        void RemoveAt(int index);
        #endregion

        #region Search
        /// <summary>
        /// Retrieves the index of an item in this <see cref="IToppedListReader"/>.
        /// </summary>
        /// <param name="value">
        /// An item that is searched for in this instance.
        /// The value parameter can be <see langword="null"/>.
        /// </param>
        /// <returns>
        /// the index of an item in this <see cref="IToppedListReader"/>.
        /// </returns>
        /// <seealso cref="IList.Insert"/>
        /// <seealso cref="IList.IndexOf"/>
        int IndexOf(IBaseObject value);
        #endregion
    }
    #endregion

    #region Enums & Constants
    /// <summary>
    /// Granularity of portions when portions are cut by a date value.
    /// </summary>
    internal enum DateTimePortionizerPortionType
    {
        Month,
        Day
    }

    /// <summary>
    /// The only search mode restricts IndexOf to portions already read, so no further data is
    /// loaded during a search.
    /// </summary>
    public enum PortionizerSearchMode
    {
        SearchInReadPortionsOnly,
    }

    /// <summary>
    /// Tells whether a reader serves the top or the bottom part of a list; Undefined when neither
    /// is set.
    /// </summary>
    internal enum ToppedReaderType
    {
        TopReader,
        BottomReader,
        Undefined
    }

    /// <summary>
    /// Kind of change that is reported for a list entry.
    /// </summary>
    internal enum AddRemoveAction
    {
        Add,
        Remove
    }

    /// <summary>
    /// Fixed messages written to the trace.
    /// </summary>
    internal static class TraceConstants
    {
        internal const string Call = "Call.";
        internal const string CallWithValidParms = "Call with valid parameters.";
        internal const string CallCompleted = "Call completed.";
        internal const string CallWithNullValue = "Call with null value.";
        internal const string CallIsValid = "Valid call.";
    }

    #endregion
}
