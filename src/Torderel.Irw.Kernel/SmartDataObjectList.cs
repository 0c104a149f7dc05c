using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;

namespace Torderel.Irw.Kernel
{
    /// <summary>
    /// A list of smart data objects. It holds, finds, adds and removes its items, tells every
    /// change of its count to the handlers added with <see cref="AddCountChangedEventHandler"/>,
    /// and converts to and from a data table.
    /// </summary>
    /// <typeparam name="T">Type of the items.</typeparam>
    [Serializable]
    public abstract partial class SmartDataObjectList<T> : IBaseList, IList<T>
        where T : SmartDataObject, new()
    {
        private readonly List<T> items = new List<T>();
        private readonly string typeName;
        private readonly int propertyCount;

        [NonSerialized]
        private EventHandler<VirtualListCountChangedEventArgs> countChanged;

        /// <summary>Creates the empty list.</summary>
        /// <param name="typeName">Name of the item type (its table alias).</param>
        /// <param name="propertyCount">Number of properties of the items.</param>
        protected SmartDataObjectList(string typeName, int propertyCount)
        {
            this.typeName = typeName;
            this.propertyCount = propertyCount;
        }

        #region Properties
        /// <summary>Name of the item type (its table alias).</summary>
        public string TypeName
        {
            get { return this.typeName; }
        }

        /// <summary>Type of the items.</summary>
        public Type MappedType
        {
            get { return typeof(T); }
        }

        /// <summary>Number of items.</summary>
        public int Count
        {
            get { return this.items.Count; }
        }

        /// <summary>Always false: items may be added and removed.</summary>
        public bool IsReadOnly
        {
            get { return false; }
        }

        /// <summary>The data version the items were read at.</summary>
        public TemporalDataVersion TemporalDataVersion { get; set; }

        /// <summary>The item at the index.</summary>
        public T this[int index]
        {
            get { return this.items[index]; }
            set { this.items[index] = value; }
        }

        IBaseObject IBaseList.this[int index]
        {
            get { return this.items[index]; }
        }

        /// <summary>
        /// The items as a table, a column per property; setting a table replaces the items by its rows.
        /// </summary>
        public DataTable DataContainer
        {
            get
            {
                DataTable table = new DataTable(this.typeName);
                T prototype = new T();
                for (int i = 0; i < this.propertyCount; i++)
                {
                    table.Columns.Add(prototype.NameFromIndex(i), typeof(object));
                }
                foreach (T item in this.items)
                {
                    table.Rows.Add(item.ToArray());
                }
                return table;
            }
            set
            {
                this.FillMappedFromDataTable(value);
            }
        }
        #endregion

        #region Creators
        /// <summary>
        /// Registers how a list of the interface type is created (see <see cref="SmartDataObjectListFactory"/>).
        /// </summary>
        /// <typeparam name="TInterface">The list interface.</typeparam>
        /// <param name="creator">Creates a new list.</param>
        protected static void AddCreator<TInterface>(Func<IBaseList> creator)
        {
            SmartDataObjectListFactory.Register(typeof(TInterface), creator);
        }
        #endregion

        #region Methods
        /// <summary>A new item; it is not added.</summary>
        public virtual IBaseObject NewRow()
        {
            return new T();
        }

        /// <summary>Adds the item at the end; returns its index.</summary>
        public int Add(T item)
        {
            if (item == null)
            {
                throw new ArgumentNullException("item");
            }
            this.items.Add(item);
            int index = this.items.Count - 1;
            this.OnCountChanged(index, 1, VirtualListCountChangedAction.Added);
            return index;
        }

        /// <summary>
        /// Adds a data object; one that is no <typeparamref name="T"/> is copied into a new item by
        /// property name. Returns the index.
        /// </summary>
        public int Add(IBaseObject item)
        {
            T typed = item as T;
            if (typed != null)
            {
                return this.Add(typed);
            }
            return this.Add(CopyFrom(item));
        }

        /// <summary>Adds a data object given as object (see <see cref="Add(IBaseObject)"/>).</summary>
        public int Add(object item)
        {
            IBaseObject baseObject = item as IBaseObject;
            if (baseObject == null)
            {
                throw new ArgumentException("The item is no data object.", "item");
            }
            return this.Add(baseObject);
        }

        /// <summary>Inserts the item at the index.</summary>
        public void Insert(int index, T item)
        {
            if (item == null)
            {
                throw new ArgumentNullException("item");
            }
            this.items.Insert(index, item);
            this.OnCountChanged(index, 1, VirtualListCountChangedAction.Inserted);
        }

        /// <summary>Index of the item, -1 when it is not in the list.</summary>
        public int IndexOf(T item)
        {
            return this.items.IndexOf(item);
        }

        /// <summary>Whether the item is in the list.</summary>
        public bool Contains(T item)
        {
            return this.items.Contains(item);
        }

        /// <summary>The first item that matches, or null.</summary>
        public T Find(Predicate<T> match)
        {
            return this.items.Find(match);
        }

        /// <summary>Removes the item at the index.</summary>
        public void RemoveAt(int index)
        {
            this.items.RemoveAt(index);
            this.OnCountChanged(index, 1, VirtualListCountChangedAction.Removed);
        }

        /// <summary>Removes the item, when it is in the list.</summary>
        public void Remove(object item)
        {
            T typed = item as T;
            int index = typed == null ? -1 : this.items.IndexOf(typed);
            if (index >= 0)
            {
                this.RemoveAt(index);
            }
        }

        /// <summary>Removes every item.</summary>
        public void Clear()
        {
            int count = this.items.Count;
            this.items.Clear();
            this.OnCountChanged(0, count, VirtualListCountChangedAction.Reset);
        }

        /// <summary>Copies the items into the array, from the array index on.</summary>
        public void CopyTo(T[] array, int arrayIndex)
        {
            this.items.CopyTo(array, arrayIndex);
        }

        /// <summary>Sorts the items with the comparer.</summary>
        public void Sort(IComparer<T> comparer)
        {
            this.items.Sort(comparer);
            this.OnCountChanged(0, this.items.Count, VirtualListCountChangedAction.Reset);
        }

        /// <summary>Sorts the items by the sort fields.</summary>
        public virtual void Sort(SortField[] sortFields)
        {
            this.Sort(SmartDataObject.GetComparer<T>(sortFields));
        }

        /// <summary>Replaces the items by the rows of the table, column by property name.</summary>
        public void FillMappedFromDataTable(DataTable table)
        {
            if (table == null)
            {
                throw new ArgumentNullException("table");
            }
            this.items.Clear();
            foreach (DataRow row in table.Rows)
            {
                T item = new T();
                foreach (DataColumn column in table.Columns)
                {
                    object value = row[column];
                    item[column.ColumnName] = value is DBNull ? null : value;
                }
                this.items.Add(item);
            }
            this.OnCountChanged(0, this.items.Count, VirtualListCountChangedAction.Reset);
        }

        /// <summary>Adds an item for every record of the reader; returns the number added.</summary>
        public int FillListFromDataReader(IDataReader reader)
        {
            if (reader == null)
            {
                throw new ArgumentNullException("reader");
            }
            int count = 0;
            while (reader.Read())
            {
                T item = new T();
                item.Init(reader);
                this.Add(item);
                count++;
            }
            return count;
        }

        /// <summary>Adds a handler told about every change of the count.</summary>
        public void AddCountChangedEventHandler(EventHandler<VirtualListCountChangedEventArgs> handler)
        {
            this.countChanged += handler;
        }

        /// <summary>Removes a handler added with <see cref="AddCountChangedEventHandler"/>.</summary>
        public void RemoveCountChangedEventHandler(EventHandler<VirtualListCountChangedEventArgs> handler)
        {
            this.countChanged -= handler;
        }

        /// <summary>The items in order.</summary>
        public IEnumerator<T> GetEnumerator()
        {
            return this.items.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return this.items.GetEnumerator();
        }

        #region IList
        void ICollection<T>.Add(T item)
        {
            this.Add(item);
        }

        bool ICollection<T>.Remove(T item)
        {
            int index = this.items.IndexOf(item);
            if (index < 0)
            {
                return false;
            }
            this.RemoveAt(index);
            return true;
        }

        bool IList.IsFixedSize
        {
            get { return false; }
        }

        bool ICollection.IsSynchronized
        {
            get { return false; }
        }

        object ICollection.SyncRoot
        {
            get { return this.items; }
        }

        object IList.this[int index]
        {
            get { return this.items[index]; }
            set { this.items[index] = (T)value; }
        }

        bool IList.Contains(object value)
        {
            T typed = value as T;
            return typed != null && this.items.Contains(typed);
        }

        int IList.IndexOf(object value)
        {
            return this.items.IndexOf(value as T);
        }

        void IList.Insert(int index, object value)
        {
            this.Insert(index, (T)value);
        }

        void ICollection.CopyTo(Array array, int index)
        {
            ((ICollection)this.items).CopyTo(array, index);
        }
        #endregion

        private static T CopyFrom(IBaseObject source)
        {
            if (source == null)
            {
                throw new ArgumentNullException("item");
            }
            T item = new T();
            var names = source.GetPropertyNames();
            for (int i = 0; i < names.Count; i++)
            {
                item[names[i]] = source[i];
            }
            return item;
        }

        private void OnCountChanged(int startIndex, int rowCount, VirtualListCountChangedAction action)
        {
            EventHandler<VirtualListCountChangedEventArgs> handler = this.countChanged;
            if (handler != null && this.RaiseListChangedEvents)
            {
                handler(this, new VirtualListCountChangedEventArgs(startIndex, rowCount, action));
            }
        }
        #endregion
    }
}
