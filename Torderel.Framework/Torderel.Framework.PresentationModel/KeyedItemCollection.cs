using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Torderel.Framework.EventModel;

namespace Torderel.Framework.PresentationModel
{
    /// <summary>
    /// The smart parts or workspaces of a work item, by key.
    /// </summary>
    /// <typeparam name="T">The type of the items.</typeparam>
    public class KeyedItemCollection<T> : IEnumerable<KeyValuePair<string, T>>
        where T : class
    {
        private readonly List<KeyValuePair<string, T>> items = new List<KeyValuePair<string, T>>();
        private readonly System.Func<KeyedItemCollection<T>> parent;

        /// <summary>
        /// Initializes a new instance without a parent.
        /// </summary>
        public KeyedItemCollection()
        {
        }

        /// <summary>
        /// Initializes a new instance whose <see cref="Get"/> falls back to the parent's collection.
        /// </summary>
        /// <param name="parent">Gives the parent's collection, or null.</param>
        public KeyedItemCollection(System.Func<KeyedItemCollection<T>> parent)
        {
            this.parent = parent;
        }

        /// <summary>Raised when an item was added.</summary>
        public event System.EventHandler<DataEventArgs<T>> Added;

        /// <summary>Raised when an item was removed.</summary>
        public event System.EventHandler<DataEventArgs<T>> Removed;

        /// <summary>Gets the number of items.</summary>
        public int Count
        {
            get { return this.items.Count; }
        }

        /// <summary>Gets the item with the key (see <see cref="Get"/>).</summary>
        public T this[string key]
        {
            get { return this.Get(key); }
        }

        /// <summary>Adds an item under a key; an item with the same key is replaced.</summary>
        public void Add(T item, string key)
        {
            this.items.RemoveAll(p => p.Key == key);
            this.items.Add(new KeyValuePair<string, T>(key, item));
            if (this.Added != null)
            {
                this.Added(this, new DataEventArgs<T>(item));
            }
        }

        /// <summary>Gets the item with the key here or, failing that, in the parent's collection; or null.</summary>
        public T Get(string key)
        {
            T item = this.items.FirstOrDefault(p => p.Key == key).Value;
            var parentItems = item == null && this.parent != null ? this.parent() : null;
            return parentItems != null && parentItems != this ? parentItems.Get(key) : item;
        }

        /// <summary>Gets whether an item has the key.</summary>
        public bool Contains(string key)
        {
            return this.items.Any(p => p.Key == key);
        }

        /// <summary>Gets whether the collection holds the item.</summary>
        public bool Contains(T item)
        {
            return this.items.Any(p => ReferenceEquals(p.Value, item));
        }

        /// <summary>Removes the item.</summary>
        public void Remove(T item)
        {
            if (this.items.RemoveAll(p => ReferenceEquals(p.Value, item)) > 0 && this.Removed != null)
            {
                this.Removed(this, new DataEventArgs<T>(item));
            }
        }

        /// <summary>Removes the item, given as one of the item type's kinds.</summary>
        public void Remove<TItem>(TItem item) where TItem : T
        {
            this.Remove((T)item);
        }

        /// <summary>Gets the first item that matches, or null.</summary>
        public T Find(System.Predicate<T> match)
        {
            return this.items.Select(p => p.Value).FirstOrDefault(v => match(v));
        }

        /// <summary>Gets the items of a type.</summary>
        public ICollection<TSearchType> FindByType<TSearchType>()
            where TSearchType : T
        {
            return this.items.Select(p => p.Value).OfType<TSearchType>().ToList();
        }

        /// <summary>Gets the key of the item, or null.</summary>
        public string KeyOf(T item)
        {
            return this.items.FirstOrDefault(p => ReferenceEquals(p.Value, item)).Key;
        }

        /// <inheritdoc />
        public IEnumerator<KeyValuePair<string, T>> GetEnumerator()
        {
            return this.items.ToList().GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return this.GetEnumerator();
        }
    }
}
