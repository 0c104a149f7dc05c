using System;
using System.Collections.Generic;
using System.ComponentModel;
using Torderel.Framework.Data;

namespace Torderel.Irw.Kernel
{
    /// <summary>
    /// A list that reads its items in portions as they are asked for: its count may be estimated
    /// until all is read, it tells every change of its count, finds items by key values and is
    /// read anew for another context.
    /// </summary>
    public interface IExtendedVirtualList : IVirtualList, ICustomProperties, ITemporalDataVersionized
    {
        /// <summary>The count known so far (an estimate until the list is read completely).</summary>
        int EstimatedCount { get; }

        /// <summary>Adds a handler told about every change of the count.</summary>
        void AddCountChangedEventHandler(EventHandler<VirtualListCountChangedEventArgs> countChangedHandler);

        /// <summary>Removes a handler added with <see cref="AddCountChangedEventHandler"/>.</summary>
        void RemoveCountChangedEventHandler(EventHandler<VirtualListCountChangedEventArgs> countChangedHandler);

        /// <summary>Adds the item; returns its index, or -1 when it must be read anew to be found.</summary>
        int Add(IBaseObject value);

        /// <summary>Index of the item, -1 when it is not in the list.</summary>
        int IndexOf(IBaseObject value);

        /// <summary>
        /// Index of the first item at or after the start index whose properties (the keys) have
        /// the given values, -1 when there is none.
        /// </summary>
        int IndexOf(IDictionary<string, object> keyValuePairs, int startIndex);

        /// <summary>Reads the list anew for the context.</summary>
        void Refresh(Context newContext);
    }

    /// <summary>
    /// A virtual list of items of one type, bindable to grids.
    /// </summary>
    /// <typeparam name="TMo">Type of the items.</typeparam>
    public interface IExtendedVirtualList<TMo> : IExtendedVirtualList, IList<TMo>, IBindingList, ITypedList, ICustomDataelementSupported, IDisposable
    {
        /// <summary>Number of items (read completely when needed).</summary>
        new int Count { get; }

        /// <summary>The item at the index, read when needed.</summary>
        /// <param name="index">Index of the item.</param>
        new TMo this[int index] { get; set; }

        /// <summary>The items from the first to the last index (both included).</summary>
        TMo[] GetPortion(int indexFrom, int indexTo);
    }
}
