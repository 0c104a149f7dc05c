using System;
using System.Collections.Generic;

namespace Torderel.Irw.Kernel
{
    /// <summary>
    /// A collection that holds its items weakly: an item that is collected by the garbage
    /// collector drops out of the collection at the next <see cref="CleanUp"/>. Not thread safe.
    /// </summary>
    /// <typeparam name="T">Type of the items.</typeparam>
    public class WeakRefCollection<T> where T : class
    {
        private readonly List<WeakReference> references = new List<WeakReference>();

        /// <summary>Number of entries, including those collected since the last <see cref="CleanUp"/>.</summary>
        public int Count
        {
            get { return this.references.Count; }
        }

        /// <summary>Adds the item, held weakly.</summary>
        /// <param name="item">The item.</param>
        public void Add(T item)
        {
            if (item == null)
            {
                throw new ArgumentNullException("item");
            }
            this.references.Add(new WeakReference(item));
        }

        /// <summary>Whether the item is held and still alive.</summary>
        /// <param name="item">The item.</param>
        public bool Contains(T item)
        {
            return item != null && this.references.Exists(reference => ReferenceEquals(reference.Target, item));
        }

        /// <summary>Removes the entries whose items were collected.</summary>
        public void CleanUp()
        {
            this.references.RemoveAll(reference => !reference.IsAlive);
        }
    }
}
