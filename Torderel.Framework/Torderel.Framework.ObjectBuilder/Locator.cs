using System;
using System.Collections.Generic;

namespace Torderel.Framework.ObjectBuilder
{
    /// <summary>
    /// Read access to a locator: a map of keys to objects with an optional parent locator.
    /// </summary>
    public interface IReadableLocator
    {
        /// <summary>Gets the parent locator, or null for a root locator.</summary>
        IReadableLocator ParentLocator { get; }

        /// <summary>Gets the number of entries of this locator (parents not counted).</summary>
        int Count { get; }

        /// <summary>Tells whether the key is registered here or in a parent.</summary>
        bool Contains(object key);

        /// <summary>Tells whether the key is registered, searching as the mode says.</summary>
        bool Contains(object key, SearchMode options);

        /// <summary>Gets the object registered under the key here or in a parent, or null.</summary>
        object Get(object key);

        /// <summary>Gets the object registered under the key, searching as the mode says, or null.</summary>
        object Get(object key, SearchMode options);
    }

    /// <summary>
    /// A locator that can be written to.
    /// </summary>
    public interface IReadWriteLocator : IReadableLocator
    {
        /// <summary>Registers an object under the key, replacing an earlier one.</summary>
        void Add(object key, object value);

        /// <summary>Removes the key; returns whether it was registered.</summary>
        bool Remove(object key);
    }

    /// <summary>
    /// The locator of a work item: its own entries, and its parent work item's locator above it.
    /// </summary>
    public class Locator : IReadWriteLocator
    {
        private readonly Dictionary<object, object> entries = new Dictionary<object, object>();
        private IReadableLocator parentLocator;

        /// <summary>Creates a root locator.</summary>
        public Locator()
            : this(null)
        {
        }

        /// <summary>Creates a locator below the given parent.</summary>
        public Locator(IReadableLocator parentLocator)
        {
            this.parentLocator = parentLocator;
        }

        /// <inheritdoc/>
        public IReadableLocator ParentLocator
        {
            get { return this.parentLocator; }
        }

        /// <summary>Moves the locator below another parent (when its work item gets a parent).</summary>
        internal void SetParentLocator(IReadableLocator parent)
        {
            this.parentLocator = parent;
        }

        /// <inheritdoc/>
        public int Count
        {
            get
            {
                lock (this.entries)
                {
                    return this.entries.Count;
                }
            }
        }

        /// <inheritdoc/>
        public void Add(object key, object value)
        {
            if (key == null)
            {
                throw new ArgumentNullException("key");
            }

            lock (this.entries)
            {
                this.entries[key] = value;
            }
        }

        /// <inheritdoc/>
        public bool Remove(object key)
        {
            lock (this.entries)
            {
                return this.entries.Remove(key);
            }
        }

        /// <inheritdoc/>
        public bool Contains(object key)
        {
            return this.Contains(key, SearchMode.Up);
        }

        /// <inheritdoc/>
        public bool Contains(object key, SearchMode options)
        {
            lock (this.entries)
            {
                if (this.entries.ContainsKey(key))
                {
                    return true;
                }
            }

            return options == SearchMode.Up && this.parentLocator != null && this.parentLocator.Contains(key, options);
        }

        /// <inheritdoc/>
        public object Get(object key)
        {
            return this.Get(key, SearchMode.Up);
        }

        /// <inheritdoc/>
        public object Get(object key, SearchMode options)
        {
            object value;
            lock (this.entries)
            {
                if (this.entries.TryGetValue(key, out value))
                {
                    return value;
                }
            }

            return options == SearchMode.Up && this.parentLocator != null ? this.parentLocator.Get(key, options) : null;
        }
    }
}
