using System;

namespace Torderel.Irw.Kernel
{
    /// <summary>
    /// The members of <see cref="SmartDataObjectList{T}"/> for adding new items and for filling
    /// the list without telling every change.
    /// </summary>
    public abstract partial class SmartDataObjectList<T>
    {
        [NonSerialized]
        private bool countChangedSuppressed;

        /// <summary>
        /// Whether the handlers added with <see cref="AddCountChangedEventHandler"/> are told about
        /// the changes (true, the default); switched on again, they are told that the list was filled anew.
        /// </summary>
        public bool RaiseListChangedEvents
        {
            get
            {
                return !this.countChangedSuppressed;
            }
            set
            {
                bool resumed = value && this.countChangedSuppressed;
                this.countChangedSuppressed = !value;
                if (resumed)
                {
                    this.OnCountChanged(0, this.items.Count, VirtualListCountChangedAction.Reset);
                }
            }
        }

        /// <summary>Adds a new item at the end and returns it.</summary>
        public object AddNew()
        {
            T item = new T();
            this.Add(item);
            return item;
        }
    }
}
