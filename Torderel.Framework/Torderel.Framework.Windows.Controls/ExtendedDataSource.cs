using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using Torderel.Framework.Data;

namespace Torderel.Framework.Windows.Controls
{
    /// <summary>
    ///     A grid data source over a virtual list: it shows a set number of rows and reads each item from the list
    ///     only when the grid asks for it, keeping what it read until the cached values are reset.
    /// </summary>
    public class ExtendedDataSource : IBindingList, IExtendedDataSource, IDisposable
    {
        private readonly Dictionary<int, object> cache = new Dictionary<int, object>();
        private int rowCount;
        private bool disposed;

        /// <summary>
        ///     Creates the data source over a virtual list (an <see cref="IVirtualList"/> or any list).
        /// </summary>
        /// <param name="virtualList">The list the items are read from.</param>
        public ExtendedDataSource(object virtualList)
        {
            this.VirtualList = virtualList;
        }

        /// <summary>Raised when rows are added, removed or the whole list changes.</summary>
        public event ListChangedEventHandler ListChanged;

        /// <summary>Gets the list the items are read from.</summary>
        public object VirtualList { get; private set; }

        /// <summary>Gets the list the items are read from (the same as <see cref="VirtualList"/>).</summary>
        public object DataSource
        {
            get { return this.VirtualList; }
        }

        /// <inheritdoc />
        public int Count
        {
            get { return this.rowCount; }
        }

        /// <inheritdoc />
        public object this[int index]
        {
            get
            {
                if (index < 0 || index >= this.rowCount)
                {
                    throw new ArgumentOutOfRangeException("index");
                }

                object item;
                if (!this.cache.TryGetValue(index, out item))
                {
                    item = this.ReadItem(index);
                    this.cache[index] = item;
                }

                return item;
            }

            set
            {
                throw new NotSupportedException("The rows of a virtual list are read only.");
            }
        }

        /// <summary>Gets the number of rows shown.</summary>
        /// <returns>The row count.</returns>
        public int GetRowCount()
        {
            return this.rowCount;
        }

        /// <summary>Sets the number of rows shown; the grid reads them again.</summary>
        /// <param name="count">The row count.</param>
        public void SetRowCount(int count)
        {
            this.rowCount = Math.Max(0, count);
            this.cache.Clear();
            this.OnListChanged(new ListChangedEventArgs(ListChangedType.Reset, -1));
        }

        /// <summary>Drops every row read and has the grid request all rows again; the row count stays.</summary>
        public void PerformRequestRows()
        {
            this.SetRowCount(this.rowCount);
        }

        /// <summary>Inserts a row at the position; the rows behind it move down.</summary>
        /// <param name="index">The position, at most the row count.</param>
        public void Insert(int index)
        {
            if (index < 0 || index > this.rowCount)
            {
                throw new ArgumentOutOfRangeException("index");
            }

            this.Shift(index, 1);
            this.rowCount++;
            this.OnListChanged(new ListChangedEventArgs(ListChangedType.ItemAdded, index));
        }

        /// <summary>Removes the row at the position; the rows behind it move up.</summary>
        /// <param name="index">The position.</param>
        public void RemoveDataRowAt(int index)
        {
            if (index < 0 || index >= this.rowCount)
            {
                throw new ArgumentOutOfRangeException("index");
            }

            this.cache.Remove(index);
            this.Shift(index + 1, -1);
            this.rowCount--;
            this.OnListChanged(new ListChangedEventArgs(ListChangedType.ItemDeleted, index));
        }

        /// <summary>Forgets the items read so far, so that the grid reads them again.</summary>
        public void ResetCachedValues()
        {
            this.cache.Clear();
            if (this.rowCount > 0)
            {
                this.OnListChanged(new ListChangedEventArgs(ListChangedType.Reset, -1));
            }
        }

        /// <summary>Forgets the items read and stops notifying.</summary>
        public void Dispose()
        {
            if (!this.disposed)
            {
                this.disposed = true;
                this.cache.Clear();
                this.ListChanged = null;
            }
        }

        #region IList, IBindingList

        bool IList.IsReadOnly
        {
            get { return true; }
        }

        bool IList.IsFixedSize
        {
            get { return true; }
        }

        bool ICollection.IsSynchronized
        {
            get { return false; }
        }

        object ICollection.SyncRoot
        {
            get { return this; }
        }

        bool IBindingList.AllowNew
        {
            get { return false; }
        }

        bool IBindingList.AllowEdit
        {
            get { return false; }
        }

        bool IBindingList.AllowRemove
        {
            get { return false; }
        }

        bool IBindingList.SupportsChangeNotification
        {
            get { return true; }
        }

        bool IBindingList.SupportsSearching
        {
            get { return false; }
        }

        bool IBindingList.SupportsSorting
        {
            get { return false; }
        }

        bool IBindingList.IsSorted
        {
            get { return false; }
        }

        PropertyDescriptor IBindingList.SortProperty
        {
            get { return null; }
        }

        ListSortDirection IBindingList.SortDirection
        {
            get { return ListSortDirection.Ascending; }
        }

        /// <inheritdoc />
        public IEnumerator GetEnumerator()
        {
            for (int i = 0; i < this.rowCount; i++)
            {
                yield return this[i];
            }
        }

        int IList.IndexOf(object value)
        {
            foreach (KeyValuePair<int, object> pair in this.cache)
            {
                if (Equals(pair.Value, value))
                {
                    return pair.Key;
                }
            }

            return -1;
        }

        bool IList.Contains(object value)
        {
            return ((IList)this).IndexOf(value) >= 0;
        }

        void ICollection.CopyTo(Array array, int index)
        {
            for (int i = 0; i < this.rowCount; i++)
            {
                array.SetValue(this[i], index + i);
            }
        }

        int IList.Add(object value)
        {
            throw new NotSupportedException("The rows of a virtual list are read only.");
        }

        void IList.Clear()
        {
            throw new NotSupportedException("The rows of a virtual list are read only.");
        }

        void IList.Insert(int index, object value)
        {
            throw new NotSupportedException("The rows of a virtual list are read only.");
        }

        void IList.Remove(object value)
        {
            throw new NotSupportedException("The rows of a virtual list are read only.");
        }

        void IList.RemoveAt(int index)
        {
            throw new NotSupportedException("The rows of a virtual list are read only.");
        }

        object IBindingList.AddNew()
        {
            throw new NotSupportedException("The rows of a virtual list are read only.");
        }

        void IBindingList.AddIndex(PropertyDescriptor property)
        {
        }

        void IBindingList.ApplySort(PropertyDescriptor property, ListSortDirection direction)
        {
            throw new NotSupportedException("A virtual list is sorted by its source.");
        }

        int IBindingList.Find(PropertyDescriptor property, object key)
        {
            throw new NotSupportedException("A virtual list is searched by its source.");
        }

        void IBindingList.RemoveIndex(PropertyDescriptor property)
        {
        }

        void IBindingList.RemoveSort()
        {
        }

        #endregion

        /// <summary>Raises <see cref="ListChanged"/>.</summary>
        /// <param name="e">The change.</param>
        protected virtual void OnListChanged(ListChangedEventArgs e)
        {
            ListChangedEventHandler handler = this.ListChanged;
            if (handler != null)
            {
                handler(this, e);
            }
        }

        private object ReadItem(int index)
        {
            var virtualList = this.VirtualList as IVirtualList;
            if (virtualList != null)
            {
                return index < virtualList.Count ? virtualList[index] : null;
            }

            var list = this.VirtualList as IList;
            return list != null && index < list.Count ? list[index] : null;
        }

        private void Shift(int from, int by)
        {
            var moved = new Dictionary<int, object>();
            foreach (KeyValuePair<int, object> pair in this.cache)
            {
                moved[pair.Key >= from ? pair.Key + by : pair.Key] = pair.Value;
            }

            this.cache.Clear();
            foreach (KeyValuePair<int, object> pair in moved)
            {
                this.cache[pair.Key] = pair.Value;
            }
        }
    }
}
