using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;

namespace Torderel.Irw.Kernel.Streaming
{
    /// <summary>
    /// A list whose rows arrive while it is already shown: its count grows (or is corrected) and
    /// every change of the count is told to the handlers added.
    /// </summary>
    public interface IStreamedList : IEnumerable
    {
        /// <summary>Number of rows known so far.</summary>
        int Count { get; }

        /// <summary>Adds a handler told about every change of the count.</summary>
        void AddCountChangedEventHandler(EventHandler<VirtualListCountChangedEventArgs> handler);

        /// <summary>Removes a handler added with <see cref="AddCountChangedEventHandler"/>.</summary>
        void RemoveCountChangedEventHandler(EventHandler<VirtualListCountChangedEventArgs> handler);
    }

    /// <summary>
    /// A streamed list of typed rows that can be sorted while it streams.
    /// </summary>
    /// <typeparam name="T">Type of the rows.</typeparam>
    public interface IStreamedList<T> : IStreamedList, IEnumerable<T>
    {
        /// <summary>Raised when rows changed (e.g. after a sort).</summary>
        event ListChangedEventHandler ListChanged;

        /// <summary>Sorts the rows by the fields, the first field first.</summary>
        void ApplySort(IEnumerable<SortField> sortFields);

        /// <summary>Returns to the order the rows arrived in.</summary>
        void RemoveSort();

        /// <summary>Shows only the rows (those known and those still arriving) that match the predicate.</summary>
        void Where(System.Linq.Expressions.Expression<Func<T, bool>> predicate);

        /// <summary>Shows all rows again.</summary>
        void ResetFilter();
    }
}
