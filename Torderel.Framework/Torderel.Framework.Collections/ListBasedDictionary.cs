using System;
using System.Collections;
using System.Collections.Generic;

namespace Torderel.Framework.Collections
{
    /// <summary>
    /// A dictionary that keeps its entries in the order they were added (for small sets such as value
    /// lists and operators, shown to the user in that order).
    /// </summary>
    /// <typeparam name="TKey">The type of the keys.</typeparam>
    /// <typeparam name="TValue">The type of the values.</typeparam>
    [Serializable]
    public class ListBasedDictionary<TKey, TValue> : IDictionary<TKey, TValue>
    {
        private readonly List<KeyValuePair<TKey, TValue>> entries = new List<KeyValuePair<TKey, TValue>>();
        private readonly IEqualityComparer<TKey> comparer = EqualityComparer<TKey>.Default;

        /// <summary>Gets the number of entries.</summary>
        public int Count
        {
            get { return this.entries.Count; }
        }

        /// <summary>Gets a value indicating whether the dictionary is read-only (never).</summary>
        public bool IsReadOnly
        {
            get { return false; }
        }

        /// <summary>Gets the keys in the order they were added.</summary>
        public ICollection<TKey> Keys
        {
            get { return this.entries.ConvertAll(e => e.Key); }
        }

        /// <summary>Gets the values in the order they were added.</summary>
        public ICollection<TValue> Values
        {
            get { return this.entries.ConvertAll(e => e.Value); }
        }

        /// <summary>
        /// Gets or sets the value of a key; setting a new key adds it at the end.
        /// </summary>
        /// <param name="key">The key.</param>
        public TValue this[TKey key]
        {
            get
            {
                int index = this.IndexOf(key);
                if (index < 0)
                {
                    throw new KeyNotFoundException(Convert.ToString(key));
                }

                return this.entries[index].Value;
            }

            set
            {
                int index = this.IndexOf(key);
                if (index < 0)
                {
                    this.entries.Add(new KeyValuePair<TKey, TValue>(key, value));
                }
                else
                {
                    this.entries[index] = new KeyValuePair<TKey, TValue>(key, value);
                }
            }
        }

        /// <summary>
        /// Adds an entry at the end; a key that is already held throws <see cref="ArgumentException"/>.
        /// </summary>
        /// <param name="key">The key.</param>
        /// <param name="value">The value.</param>
        public void Add(TKey key, TValue value)
        {
            if (key == null)
            {
                throw new ArgumentNullException("key");
            }

            if (this.IndexOf(key) >= 0)
            {
                throw new ArgumentException("An entry with the same key already exists.", "key");
            }

            this.entries.Add(new KeyValuePair<TKey, TValue>(key, value));
        }

        /// <inheritdoc/>
        public void Add(KeyValuePair<TKey, TValue> item)
        {
            this.Add(item.Key, item.Value);
        }

        /// <summary>Removes every entry.</summary>
        public void Clear()
        {
            this.entries.Clear();
        }

        /// <inheritdoc/>
        public bool Contains(KeyValuePair<TKey, TValue> item)
        {
            int index = this.IndexOf(item.Key);
            return index >= 0 && EqualityComparer<TValue>.Default.Equals(this.entries[index].Value, item.Value);
        }

        /// <summary>Tells whether the key is held.</summary>
        /// <param name="key">The key.</param>
        /// <returns>True when the key is held.</returns>
        public bool ContainsKey(TKey key)
        {
            return this.IndexOf(key) >= 0;
        }

        /// <inheritdoc/>
        public void CopyTo(KeyValuePair<TKey, TValue>[] array, int arrayIndex)
        {
            this.entries.CopyTo(array, arrayIndex);
        }

        /// <summary>Removes the entry of a key.</summary>
        /// <param name="key">The key.</param>
        /// <returns>True when an entry was removed.</returns>
        public bool Remove(TKey key)
        {
            int index = this.IndexOf(key);
            if (index < 0)
            {
                return false;
            }

            this.entries.RemoveAt(index);
            return true;
        }

        /// <inheritdoc/>
        public bool Remove(KeyValuePair<TKey, TValue> item)
        {
            return this.Contains(item) && this.Remove(item.Key);
        }

        /// <inheritdoc/>
        public bool TryGetValue(TKey key, out TValue value)
        {
            int index = this.IndexOf(key);
            value = index < 0 ? default(TValue) : this.entries[index].Value;
            return index >= 0;
        }

        /// <inheritdoc/>
        public IEnumerator<KeyValuePair<TKey, TValue>> GetEnumerator()
        {
            return this.entries.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return this.GetEnumerator();
        }

        private int IndexOf(TKey key)
        {
            return this.entries.FindIndex(e => this.comparer.Equals(e.Key, key));
        }
    }
}
