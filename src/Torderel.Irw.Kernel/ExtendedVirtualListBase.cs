using System;
using System.Collections;
using System.Collections.Generic;
using Torderel.Framework.Data;
using Torderel.Framework.Data.DataObjects;

namespace Torderel.Irw.Kernel
{
    /// <summary>
    /// Base of the generated virtual lists: the items come from a virtual list
    /// (<see cref="VirtualList"/>) that reads them in portions as they are asked for; the derived
    /// class adds the typed interface of its items. Without a virtual list the list is empty.
    /// </summary>
    /// <typeparam name="T">Type of the items.</typeparam>
    public abstract class ExtendedVirtualListBase<T> : IList, IEnumerable<T>, IVirtualList, ITemporalDataVersionized
        where T : IBaseObject
    {
        private TemporalDataVersion temporalDataVersion;

        /// <summary>An empty list; its items come with <see cref="VirtualList"/>.</summary>
        protected ExtendedVirtualListBase()
        {
        }

        /// <summary>An empty list; the items come with <see cref="VirtualList"/>, which reads them in its own context.</summary>
        /// <param name="context">The data objects context of the derived list's items.</param>
        protected ExtendedVirtualListBase(IDataObjectsContext context)
        {
        }

        /// <summary>The virtual list that reads the items.</summary>
        public IExtendedVirtualList<T> VirtualList { get; set; }

        /// <summary>Number of items; 0 without a virtual list.</summary>
        public int Count
        {
            get { return this.VirtualList == null ? 0 : this.VirtualList.Count; }
        }

        /// <summary>Always false: items are added and removed through the virtual list.</summary>
        public bool IsReadOnly
        {
            get { return false; }
        }

        /// <summary>Always false.</summary>
        public bool IsFixedSize
        {
            get { return false; }
        }

        /// <summary>The data version the items were read at.</summary>
        public TemporalDataVersion TemporalDataVersion
        {
            get { return this.VirtualList == null ? this.temporalDataVersion : this.VirtualList.TemporalDataVersion; }
            set
            {
                this.temporalDataVersion = value;
                if (this.VirtualList != null)
                {
                    this.VirtualList.TemporalDataVersion = value;
                }
            }
        }

        /// <summary>The item at the index, read when needed.</summary>
        public T this[int index]
        {
            get { return this.GetValueAt(index); }
        }

        object IList.this[int index]
        {
            get { return this.GetValueAt(index); }
            set { throw new NotSupportedException("The items of a virtual list are not replaced by index."); }
        }

        object IVirtualList.this[int index]
        {
            get { return this.GetValueAt(index); }
        }

        bool ICollection.IsSynchronized
        {
            get { return false; }
        }

        object ICollection.SyncRoot
        {
            get { return this; }
        }

        private IExtendedVirtualList<T> List
        {
            get
            {
                if (this.VirtualList == null)
                {
                    throw new InvalidOperationException("The list has no virtual list.");
                }
                return this.VirtualList;
            }
        }

        /// <summary>The item at the index, read by the virtual list when needed.</summary>
        /// <param name="index">Index of the item.</param>
        protected T GetValueAt(int index)
        {
            if (index < 0 || index >= this.Count)
            {
                throw new ArgumentOutOfRangeException("index");
            }
            return this.List[index];
        }

        /// <summary>Adds the item to the virtual list; returns its index, or -1 when it must be read anew to be found.</summary>
        public int Add(IBaseObject value)
        {
            return this.List.Add(value);
        }

        /// <summary>Adds a new item through the virtual list and returns it.</summary>
        public object AddNew()
        {
            return this.List.AddNew();
        }

        int IList.Add(object value)
        {
            IBaseObject item = value as IBaseObject;
            if (item == null)
            {
                throw new ArgumentException("The item is no data object.", "value");
            }
            return this.Add(item);
        }

        /// <summary>Inserts the item through the virtual list.</summary>
        public void Insert(int index, object value)
        {
            this.List.Insert(index, value);
        }

        /// <summary>Removes the item at the index from the virtual list.</summary>
        public void RemoveAt(int index)
        {
            ((IList<T>)this.List).RemoveAt(index);
        }

        /// <summary>Removes the item from the virtual list.</summary>
        public void Remove(object value)
        {
            ((IList)this.List).Remove(value);
        }

        /// <summary>Removes every item from the virtual list.</summary>
        public void Clear()
        {
            if (this.VirtualList != null)
            {
                ((IList)this.VirtualList).Clear();
            }
        }

        /// <summary>Index of the item, -1 when it is not in the list.</summary>
        public int IndexOf(IBaseObject value)
        {
            return this.VirtualList == null ? -1 : this.VirtualList.IndexOf(value);
        }

        int IList.IndexOf(object value)
        {
            IBaseObject item = value as IBaseObject;
            return item == null ? -1 : this.IndexOf(item);
        }

        /// <summary>Whether the item is in the list.</summary>
        public bool Contains(object value)
        {
            IBaseObject item = value as IBaseObject;
            return item != null && this.IndexOf(item) >= 0;
        }

        /// <summary>Copies the items into the array from the index on.</summary>
        public void CopyTo(Array array, int index)
        {
            if (array == null)
            {
                throw new ArgumentNullException("array");
            }
            for (int i = 0, count = this.Count; i < count; i++)
            {
                array.SetValue(this.GetValueAt(i), index + i);
            }
        }

        /// <summary>The items in order.</summary>
        public IEnumerator<T> GetEnumerator()
        {
            for (int i = 0; i < this.Count; i++)
            {
                yield return this.GetValueAt(i);
            }
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return this.GetEnumerator();
        }
    }
}
