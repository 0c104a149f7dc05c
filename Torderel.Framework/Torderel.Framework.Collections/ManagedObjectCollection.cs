using System;
using System.Collections;
using System.Collections.Generic;
using Torderel.Framework.EventModel;
using Torderel.Framework.WorkItemModel;

namespace Torderel.Framework.Collections
{
    /// <summary>
    /// A view of the objects a work item holds (its Items), limited to the objects of type
    /// <typeparamref name="TItem"/>. Objects are kept by id; an object added is built up in the
    /// work item (dependencies, events, state), an object removed is torn down.
    /// Enumerating with foreach gives id/object pairs; the non-generic enumerator (used by
    /// OfType and Cast) gives the objects themselves. A collection made from another one holds
    /// only the objects added through it.
    /// </summary>
    public class ManagedObjectCollection<TItem> : IEnumerable<KeyValuePair<string, TItem>>
        where TItem : class
    {
        private readonly WorkItem owner;

        private readonly List<TItem> own;

        /// <summary>
        /// Creates the view of <paramref name="owner"/>'s objects of type <typeparamref name="TItem"/>.
        /// </summary>
        public ManagedObjectCollection(WorkItem owner)
        {
            this.owner = owner;
        }

        /// <summary>
        /// Creates a collection in the same work item as <paramref name="source"/> that holds, and
        /// removes, only the objects added through it.
        /// </summary>
        public ManagedObjectCollection(ManagedObjectCollection<TItem> source)
            : this(source.owner)
        {
            this.own = new List<TItem>();
        }

        /// <summary>Raised after an object was added.</summary>
        public event EventHandler<DataEventArgs<TItem>> Added;

        /// <summary>Raised after an object was removed.</summary>
        public event EventHandler<DataEventArgs<TItem>> Removed;

        /// <summary>Gets the number of objects of this view.</summary>
        public int Count
        {
            get { return this.Snapshot().Count; }
        }

        /// <summary>Gets the object with the id, or null.</summary>
        public TItem this[string id]
        {
            get { return this.Get(id); }
        }

        /// <summary>Adds an existing object under a new id.</summary>
        public TItem Add(TItem item)
        {
            return this.Add(item, null);
        }

        /// <summary>
        /// Adds an existing object under the id (a new one when null) and builds it up in the
        /// work item. Adding an object twice does nothing.
        /// </summary>
        public TItem Add(TItem item, string id)
        {
            if (item == null)
            {
                throw new ArgumentNullException("item");
            }

            if (this.owner.ContainsItem(item))
            {
                return item;
            }

            this.owner.AddItem(item, id);
            this.Keep(item);
            return item;
        }

        /// <summary>Builds a new object of <typeparamref name="TTypeToBuild"/> in the work item and adds it.</summary>
        public TTypeToBuild AddNew<TTypeToBuild>()
            where TTypeToBuild : TItem
        {
            return (TTypeToBuild)this.AddNew(typeof(TTypeToBuild), null);
        }

        /// <summary>Builds a new object of <typeparamref name="TTypeToBuild"/> in the work item and adds it under the id.</summary>
        public TTypeToBuild AddNew<TTypeToBuild>(string id)
            where TTypeToBuild : TItem
        {
            return (TTypeToBuild)this.AddNew(typeof(TTypeToBuild), id);
        }

        /// <summary>Builds a new object of the type in the work item and adds it.</summary>
        public TItem AddNew(Type typeToBuild)
        {
            return this.AddNew(typeToBuild, null);
        }

        /// <summary>
        /// Builds a new object of the type in the work item and adds it under the id (a new one
        /// when null). An object already added under the same type and id is returned instead.
        /// </summary>
        public TItem AddNew(Type typeToBuild, string id)
        {
            if (typeToBuild == null)
            {
                throw new ArgumentNullException("typeToBuild");
            }

            object held = id == null ? null : this.owner.GetItem(id);
            TItem item = (TItem)this.owner.AddNewItem(typeToBuild, id);
            if (!ReferenceEquals(item, held))
            {
                this.Keep(item);
            }

            return item;
        }

        /// <summary>Gets the object with the id, or null.</summary>
        public TItem Get(string id)
        {
            TItem item = this.owner.GetItem(id) as TItem;
            return this.Holds(item) ? item : null;
        }

        /// <summary>Gets the object with the id as <typeparamref name="TTypeToGet"/>, or null.</summary>
        public TTypeToGet Get<TTypeToGet>(string id)
            where TTypeToGet : TItem
        {
            object item = this.Get(id);
            return item is TTypeToGet ? (TTypeToGet)item : default(TTypeToGet);
        }

        /// <summary>Tells whether an object with the id is held.</summary>
        public bool Contains(string id)
        {
            return this.Get(id) != null;
        }

        /// <summary>Tells whether the object is held.</summary>
        public bool ContainsObject(TItem item)
        {
            return item != null && this.Holds(item) && this.owner.ContainsItem(item);
        }

        /// <summary>Tells whether the object is held.</summary>
        public bool Contains(TItem item)
        {
            return this.ContainsObject(item);
        }

        /// <summary>Gets the first object that matches, or null.</summary>
        public TItem Find(Predicate<TItem> match)
        {
            foreach (KeyValuePair<string, TItem> pair in this.Snapshot())
            {
                if (match(pair.Value))
                {
                    return pair.Value;
                }
            }

            return null;
        }

        /// <summary>Gets the objects of this view that are of <typeparamref name="TSearchType"/>.</summary>
        public ICollection<TSearchType> FindByType<TSearchType>()
            where TSearchType : TItem
        {
            List<TSearchType> found = new List<TSearchType>();
            foreach (KeyValuePair<string, TItem> pair in this.Snapshot())
            {
                if (pair.Value is TSearchType)
                {
                    found.Add((TSearchType)pair.Value);
                }
            }

            return found;
        }

        /// <summary>Gets the objects of this view that are of the type.</summary>
        public ICollection<TItem> FindByType(Type searchType)
        {
            List<TItem> found = new List<TItem>();
            foreach (KeyValuePair<string, TItem> pair in this.Snapshot())
            {
                if (searchType.IsInstanceOfType(pair.Value))
                {
                    found.Add(pair.Value);
                }
            }

            return found;
        }

        /// <summary>Removes the object from the work item and tears it down.</summary>
        public void Remove(TItem item)
        {
            if (item != null && this.Holds(item))
            {
                this.owner.RemoveItem(item);
                this.Drop(item);
            }
        }

        /// <summary>Enumerates the id/object pairs.</summary>
        public IEnumerator<KeyValuePair<string, TItem>> GetEnumerator()
        {
            return this.Snapshot().GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            foreach (KeyValuePair<string, TItem> pair in this.Snapshot())
            {
                yield return pair.Value;
            }
        }

        private List<KeyValuePair<string, TItem>> Snapshot()
        {
            List<KeyValuePair<string, TItem>> list = new List<KeyValuePair<string, TItem>>();
            foreach (KeyValuePair<string, object> pair in this.owner.ItemsSnapshot())
            {
                TItem item = pair.Value as TItem;
                if (item != null && this.Holds(item))
                {
                    list.Add(new KeyValuePair<string, TItem>(pair.Key, item));
                }
            }

            return list;
        }

        /// <summary>Tells whether the object belongs to this collection (any of the owner's, unless made from a source).</summary>
        private bool Holds(TItem item)
        {
            if (this.own == null)
            {
                return true;
            }

            lock (this.own)
            {
                return this.own.Exists(o => ReferenceEquals(o, item));
            }
        }

        /// <summary>Notes an object added through a collection made from a source.</summary>
        private void Keep(TItem item)
        {
            if (this.own != null)
            {
                lock (this.own)
                {
                    this.own.Add(item);
                }
            }
        }

        /// <summary>Forgets an object removed through a collection made from a source.</summary>
        private void Drop(TItem item)
        {
            if (this.own != null)
            {
                lock (this.own)
                {
                    this.own.RemoveAll(o => ReferenceEquals(o, item));
                }
            }
        }

        /// <summary>Raises <see cref="Added"/> when the object belongs to this view.</summary>
        internal void RaiseAdded(object item)
        {
            TItem typed = item as TItem;
            EventHandler<DataEventArgs<TItem>> handler = this.Added;
            if (typed != null && handler != null)
            {
                handler(this, new DataEventArgs<TItem>(typed));
            }
        }

        /// <summary>Raises <see cref="Removed"/> when the object belongs to this view.</summary>
        internal void RaiseRemoved(object item)
        {
            TItem typed = item as TItem;
            EventHandler<DataEventArgs<TItem>> handler = this.Removed;
            if (typed != null && handler != null)
            {
                handler(this, new DataEventArgs<TItem>(typed));
            }
        }
    }
}
