using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Data;

namespace Torderel.Irw.Kernel
{
    /// <summary>
    /// Base of the plain data objects ("smart" objects): their values live in fields, are reached
    /// by position and name, and each change raises <see cref="PropertyChanged"/>.
    /// </summary>
    [Serializable]
    public abstract class SmartDataObject : IBaseObject, INotifyPropertyChanged
    {
        /// <summary>Raised when a property got a new value.</summary>
        [field: NonSerialized]
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>The value of the property at the position.</summary>
        /// <param name="index">Position of the property.</param>
        public abstract object this[int index] { get; set; }

        /// <summary>The value of the named property.</summary>
        /// <param name="index">Name of the property.</param>
        public abstract object this[string index] { get; set; }

        /// <summary>Name of the property at the position.</summary>
        public abstract string NameFromIndex(int propertyIndex);

        /// <summary>The values of all properties, by position.</summary>
        public abstract object[] ToArray();

        /// <summary>Takes the values of the reader's current record, column by property name.</summary>
        public abstract void Init(IDataReader reader);

        /// <summary>Takes the values of the reader's current record; the array gives each property's column.</summary>
        public abstract void Init(IDataReader reader, int[] fieldArray);

        /// <summary>Names of the properties, by position.</summary>
        public StringCollection GetPropertyNames()
        {
            StringCollection names = new StringCollection();
            for (int i = 0, count = this.ToArray().Length; i < count; i++)
            {
                names.Add(this.NameFromIndex(i));
            }
            return names;
        }

        /// <summary>
        /// A comparer that orders data objects by the sort fields, the first field first; null
        /// values come first.
        /// </summary>
        /// <typeparam name="T">Type of the data objects.</typeparam>
        /// <param name="sortFields">The fields to sort by; at least one.</param>
        public static IComparer<T> GetComparer<T>(SortField[] sortFields) where T : SmartDataObject
        {
            if (sortFields == null || sortFields.Length == 0)
            {
                throw new ArgumentException("At least one sort field is needed.", "sortFields");
            }
            return Comparer<T>.Create((x, y) =>
            {
                foreach (SortField field in sortFields)
                {
                    int result = Comparer.Default.Compare(x[field.PropertyName], y[field.PropertyName]);
                    if (result != 0)
                    {
                        return field.Direction == ListSortDirection.Descending ? -result : result;
                    }
                }
                return 0;
            });
        }

        /// <summary>Raises <see cref="PropertyChanged"/> for the property.</summary>
        /// <param name="propertyName">Name of the property that changed.</param>
        protected void NotifyPropertyChanged(string propertyName)
        {
            PropertyChangedEventHandler handler = this.PropertyChanged;
            if (handler != null)
            {
                handler(this, new PropertyChangedEventArgs(propertyName));
            }
        }
    }
}
