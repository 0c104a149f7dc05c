using System;
using System.Collections;
using System.Collections.Generic;
using Torderel.Irw.Kernel;

namespace Torderel.Irw.SystemComponents.Common.DataAccessDependent.Interface
{
    /// <summary>
    /// Contains a set of values for a sorting
    /// </summary>
    [Serializable]
    public class StringSortInfoCollection : ICollection, IList<StringSortInfo>
    {
        /// <summary>
        /// Contains SortFields
        /// </summary>
        private List<StringSortInfo> innerList = new List<StringSortInfo>();

        /// <summary>
        /// Determines whether the PropertyName exists as any element of the collection
        /// </summary>
        /// <param name="value">Value to test</param>
        /// <returns>True, if value is contained</returns>
        public bool ContainsValue(string value)
        {
            bool contains = false;
            // Stops at the first match; comparison is ordinal and case-sensitive via string
            // equality.
            for (int i = 0, length = this.innerList.Count; i < length && !contains; i++)
            {
                if (this.innerList[i].Value == value)
                {
                    contains = true;
                }
            }

            return contains;
        }

        /// <summary>
        /// Creates SortField array from this list
        /// </summary>
        public SortField[] ToSortFieldArray()
        {
            // The array is sized from Count and filled in list order, so the sort priority of the
            // fields is kept.
            SortField[] retval = new SortField[this.Count];

            int i = 0;
            foreach (StringSortInfo si in this.innerList)
            {
                retval[i] = si.ToSortField();
                i++;
            }

            return retval;
        }

        #region ICollection Members
        /// <summary>
        /// Copies all the elements of the current StringSortInfocollection to the specified one-dimensional Array starting at the specified destination Array index.
        /// </summary>
        /// <param name="array">The one-dimensional Array that is the destination of the elements copied from StringSortInfoCollection. The Array must have zero-based indexing.</param>
        /// <param name="index">The zero-based index in array at which copying begins.</param>
        public void CopyTo(Array array, int index)
        {
            ((ICollection)this.innerList).CopyTo(array, index);
        }

        /// <summary>
        /// Gets the number of elements contained in the StringSortInfoCollection.
        /// </summary>
        public int Count
        {
            get
            {
                return this.innerList.Count;
            }
        }

        /// <summary>
        /// Gets a value indicating whether access to the StringSortInfoCollection is synchronized (thread-safe).
        /// </summary>
        public bool IsSynchronized
        {
            get { return false; }
        }

        /// <summary>
        /// Gets an object that can be used to synchronize access to the StringSortInfoCollection.
        /// </summary>
        public object SyncRoot
        {
            // Returns null although IsSynchronized is false; code that locks on SyncRoot gets an
            // ArgumentNullException.
            get { return null; }
        }
        #endregion
        #region IEnumerable Members
        /// <summary>
        /// Returns an enumerator that can iterate through the StringSortInfoCollection.
        /// </summary>
        public IEnumerator GetEnumerator()
        {
            // Returns the non-generic enumerator; foreach over the collection yields object unless
            // the variable is typed as StringSortInfo.
            return this.innerList.GetEnumerator();
        }

        /// <summary>
        /// Returns an enumerator that can iterate through the StringSortInfoCollection.
        /// </summary>
        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }
        #endregion
        #region IList Members

        /// <summary>
        /// Determines the index of a specific item in the StringSortInfoCollection.
        /// </summary>
        /// <param name="item">The object to locate in the StringSortInfoCollection.</param>
        /// <returns>The index of value if found in the list; otherwise, -1.</returns>
        public int IndexOf(StringSortInfo item)
        {
            // Contains, IndexOf and Remove compare by reference, since StringSortInfo does not
            // override Equals; a copy with equal values is not found.
            return this.innerList.IndexOf(item);
        }

        /// <summary>
        /// Inserts an item to the StringSortInfoCollection at the specified position.
        /// </summary>
        /// <param name="index">The zero-based index at which value should be inserted.</param>
        /// <param name="item">The object to insert into the StringSortInfoCollection.</param>
        public void Insert(int index, StringSortInfo item)
        {
            this.innerList.Insert(index, item);
        }

        /// <summary>
        /// Removes the StringSortInfoCollection item at the specified index.
        /// </summary>
        /// <param name="index">The zero-based index of the item to remove.</param>
        public void RemoveAt(int index)
        {
            this.innerList.RemoveAt(index);
        }

        /// <summary>
        /// Gets or sets the item at the specified index.
        /// </summary>
        /// <param name="index">The zero-based index of the element to get or set.</param>
        /// <value>The item at the specified index.</value>
        public StringSortInfo this[int index]
        {
            get
            {
                return this.innerList[index];
            }
            set
            {
                this.innerList[index] = value;
            }
        }
        #endregion
        #region ICollection<StringSortInfo> Members

        /// <summary>
        /// Adds an item to the StringSortInfoCollection.
        /// </summary>
        /// <param name="item">The object to add to the StringSortInfoCollection.</param>
        public void Add(StringSortInfo item)
        {
            // Duplicates and null are accepted; nothing prevents the same field appearing twice.
            this.innerList.Add(item);
        }

        /// <summary>
        /// Removes all items from the StringSortInfoCollection.
        /// </summary>
        public void Clear()
        {
            this.innerList.Clear();
        }

        /// <summary>
        /// Determines whether the StringSortInfoCollection contains a specific value.
        /// </summary>
        /// <param name="item">The object to locate in the StringSortInfoCollection.</param>
        /// <returns>True if item is found in the StringSortInfoCollection; otherwise, false.</returns>
        public bool Contains(StringSortInfo item)
        {
            return this.innerList.Contains(item);
        }


        /// <summary>
        /// Copies the elements of the StringSortInfoCollection to an Array, starting at a particular Array index.
        /// </summary>
        /// <param name="array">The one-dimensional Array that is the destination of the elements copied from StringSortInfoCollection. The Array must have zero-based indexing.</param>
        /// <param name="arrayIndex">The zero-based index in array at which copying begins.</param>
        public void CopyTo(StringSortInfo[] array, int arrayIndex)
        {
            this.innerList.CopyTo(array, arrayIndex);
        }

        /// <summary>
        /// Gets a value indicating whether the StringSortInfoCollection is read-only.
        /// </summary>
        public bool IsReadOnly
        {
            get { return false; }
        }

        /// <summary>
        /// Removes the first occurrence of a specific object from the StringSortInfoCollection.
        /// </summary>
        /// <param name="item">The object to remove from the StringSortInfoCollection.</param>
        /// <returns></returns>
        public bool Remove(StringSortInfo item)
        {
            return this.innerList.Remove(item);
        }

        #endregion
        #region IEnumerable<StringSortInfo> Members

        /// <summary>
        /// Returns an enumerator that iterates through the StringSortInfoCollection.
        /// </summary>
        /// <returns></returns>
        IEnumerator<StringSortInfo> IEnumerable<StringSortInfo>.GetEnumerator()
        {
            return innerList.GetEnumerator();
        }

        #endregion
    }
}
