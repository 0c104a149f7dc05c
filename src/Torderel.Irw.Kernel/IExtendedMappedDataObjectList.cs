using System;
using System.Collections.Generic;
using System.Data;
using Torderel.Framework.Data.DataObjects;

namespace Torderel.Irw.Kernel
{
    /// <summary>
    /// A list of mapped data objects kept in a data table (<see cref="DataContainer"/>), filled
    /// from the database and written back to it.
    /// </summary>
    public interface IExtendedMappedDataObjectList : IBaseList
    {
        /// <summary>The table that holds the rows of the items.</summary>
        DataTable DataContainer { get; set; }

        /// <summary>The item at the index.</summary>
        /// <param name="index">Index of the item.</param>
        new IDataObject this[int index] { get; }

        /// <summary>Adds the item; returns its index.</summary>
        int Add(IDataObject value);

        /// <summary>Adds a new item of the list's type and returns it.</summary>
        object AddNew();

        /// <summary>Removes the item.</summary>
        void Remove(IDataObject value);

        /// <summary>Index of the item, -1 when it is not in the list.</summary>
        int IndexOf(IDataObject value);

        /// <summary>Adds a row for every record of the reader; returns the number added.</summary>
        int FillListFromDataReader(IDataReader reader);

        /// <summary>Takes the rows of the table as items.</summary>
        void FillMappedFromDataTable(DataTable table);
    }

    /// <summary>
    /// A list of mapped data objects typed by their interface.
    /// </summary>
    /// <typeparam name="T">Interface of the items.</typeparam>
    public interface IExtendedMappedDataObjectList<T> : IExtendedMappedDataObjectList, IList<T>
    {
        /// <summary>The item at the index.</summary>
        /// <param name="index">Index of the item.</param>
        new T this[int index] { get; set; }

        /// <summary>Number of items in the list.</summary>
        new int Count { get; }

        /// <summary>Whether items may not be added or removed.</summary>
        new bool IsReadOnly { get; }

        /// <summary>Removes the item at the index.</summary>
        new void RemoveAt(int index);

        /// <summary>Removes every item.</summary>
        new void Clear();
    }
}
