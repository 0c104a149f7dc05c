using System;
using System.ComponentModel;
using Torderel.Framework.Windows.Controls;

namespace Torderel.Framework.Collections
{
    /// <summary>
    /// A bindable list of <see cref="HierarchicalCollectionItem"/>s whose items hold child collections of
    /// their own, so that it forms a tree (the items of the item explorer). Execution, selection and property
    /// changes of any item are raised by the collection that holds the item and by every collection above it.
    /// </summary>
    public class HierarchicalCollection : BindingList<HierarchicalCollectionItem>
    {
        private int updateCount;

        /// <summary>
        /// Initializes a new instance of the <see cref="HierarchicalCollection"/> class, a root collection.
        /// </summary>
        public HierarchicalCollection()
            : this(null)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="HierarchicalCollection"/> class.
        /// </summary>
        /// <param name="ownerItem">The item whose children the collection holds, or null for a root collection.</param>
        internal HierarchicalCollection(HierarchicalCollectionItem ownerItem)
        {
            this.OwnerItem = ownerItem;
        }

        /// <summary>
        /// Occurs when an item in the collection or below it is executed.
        /// </summary>
        public event EventHandler<CollectionItemExecuteEventArgs> NodeExecute;

        /// <summary>
        /// Occurs when an item in the collection or below it is selected or deselected.
        /// </summary>
        public event EventHandler<SelectionChangedEventArgs> SelectionChanged;

        /// <summary>
        /// Occurs when a property of an item in the collection or below it changes.
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Gets the item whose children the collection holds; null for a root collection.
        /// </summary>
        public HierarchicalCollectionItem OwnerItem { get; private set; }

        /// <summary>
        /// Stops the list-changed events until the matching <see cref="EndUpdate"/>; calls may nest.
        /// </summary>
        public void BeginUpdate()
        {
            this.updateCount++;
            this.RaiseListChangedEvents = false;
        }

        /// <summary>
        /// Ends an update begun by <see cref="BeginUpdate"/>; the last one raises the events again and tells the
        /// bound controls to read the whole list (a reset).
        /// </summary>
        public void EndUpdate()
        {
            if (this.updateCount == 0)
            {
                return;
            }

            this.updateCount--;
            if (this.updateCount == 0)
            {
                this.RaiseListChangedEvents = true;
                this.ResetBindings();
            }
        }

        /// <summary>
        /// Places an added item in this collection.
        /// </summary>
        protected override void InsertItem(int index, HierarchicalCollectionItem item)
        {
            Diagnostics.Guard.ArgumentNotNull(item, "item");
            if (item.Parent != null && item.Parent != this && item.Parent.Contains(item))
            {
                item.Parent.Remove(item);
            }

            item.Parent = this;
            base.InsertItem(index, item);
        }

        /// <summary>
        /// Places a replacing item in this collection.
        /// </summary>
        protected override void SetItem(int index, HierarchicalCollectionItem item)
        {
            Diagnostics.Guard.ArgumentNotNull(item, "item");
            item.Parent = this;
            base.SetItem(index, item);
        }

        /// <summary>
        /// Raises <see cref="NodeExecute"/> here and in every collection above.
        /// </summary>
        /// <param name="e">The item executed.</param>
        internal void OnNodeExecute(CollectionItemExecuteEventArgs e)
        {
            for (HierarchicalCollection c = this; c != null; c = c.OwnerItem == null ? null : c.OwnerItem.Parent)
            {
                var handler = c.NodeExecute;
                if (handler != null)
                {
                    handler(c, e);
                }
            }
        }

        /// <summary>
        /// Raises <see cref="SelectionChanged"/> here and in every collection above.
        /// </summary>
        /// <param name="e">The item whose selection changed.</param>
        internal void OnSelectionChanged(SelectionChangedEventArgs e)
        {
            for (HierarchicalCollection c = this; c != null; c = c.OwnerItem == null ? null : c.OwnerItem.Parent)
            {
                var handler = c.SelectionChanged;
                if (handler != null)
                {
                    handler(c, e);
                }
            }
        }

        /// <summary>
        /// Raises <see cref="PropertyChanged"/> here and in every collection above.
        /// </summary>
        /// <param name="item">The item whose property changed.</param>
        /// <param name="e">The property.</param>
        internal void OnItemPropertyChanged(HierarchicalCollectionItem item, PropertyChangedEventArgs e)
        {
            for (HierarchicalCollection c = this; c != null; c = c.OwnerItem == null ? null : c.OwnerItem.Parent)
            {
                var handler = c.PropertyChanged;
                if (handler != null)
                {
                    handler(item, e);
                }
            }
        }
    }
}
