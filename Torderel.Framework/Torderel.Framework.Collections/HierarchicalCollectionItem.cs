using System;
using System.ComponentModel;
using Torderel.Framework.PresentationModel;
using Torderel.Framework.Windows.Controls;

namespace Torderel.Framework.Collections
{
    /// <summary>
    /// An item of a <see cref="HierarchicalCollection"/>: its presentation and data, whether it is a folder,
    /// executable, expanded or selected, and the collection of its children.
    /// </summary>
    public class HierarchicalCollectionItem : INotifyPropertyChanged
    {
        private HierarchicalCollection children;
        private IPresentation presentation;
        private object data;
        private bool? executable;
        private bool isFolder;
        private bool expanded;
        private bool selected;

        /// <summary>
        /// Initializes a new instance of the <see cref="HierarchicalCollectionItem"/> class for a collection;
        /// the item is placed in it when it is added.
        /// </summary>
        /// <param name="parent">The collection the item is meant for, or null.</param>
        public HierarchicalCollectionItem(HierarchicalCollection parent)
        {
            this.Parent = parent;
            this.UniqueKey = Guid.NewGuid();
        }

        /// <summary>
        /// Occurs when a property of the item changes.
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Gets the collection that holds the item.
        /// </summary>
        public HierarchicalCollection Parent { get; internal set; }

        /// <summary>
        /// Gets the children of the item.
        /// </summary>
        public HierarchicalCollection Children
        {
            get
            {
                if (this.children == null)
                {
                    this.children = new HierarchicalCollection(this);
                }

                return this.children;
            }
        }

        /// <summary>
        /// Gets or sets the key that tells the item apart from every other.
        /// </summary>
        public Guid UniqueKey { get; set; }

        /// <summary>
        /// Gets or sets how the item is shown (text, image, hint).
        /// </summary>
        public IPresentation Presentation
        {
            get { return this.presentation; }
            set { this.SetField(ref this.presentation, value, "Presentation"); }
        }

        /// <summary>
        /// Gets or sets the data of the item.
        /// </summary>
        public object Data
        {
            get { return this.data; }
            set { this.SetField(ref this.data, value, "Data"); }
        }

        /// <summary>
        /// Gets or sets a value indicating whether the item is a folder.
        /// </summary>
        public bool IsFolder
        {
            get { return this.isFolder; }
            set { this.SetField(ref this.isFolder, value, "IsFolder"); }
        }

        /// <summary>
        /// Gets or sets a value indicating whether the item can be executed; unless set, an entry can and a folder
        /// cannot.
        /// </summary>
        public bool Executable
        {
            get { return this.executable ?? !this.IsFolder; }
            set { this.executable = value; }
        }

        /// <summary>
        /// Gets or sets the control shown for the item in place of its presentation, or null.
        /// </summary>
        public System.Windows.Forms.Control UIControl { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether the children of the item are shown.
        /// </summary>
        public bool Expanded
        {
            get { return this.expanded; }
            set { this.SetField(ref this.expanded, value, "Expanded"); }
        }

        /// <summary>
        /// Gets or sets a value indicating whether the item is selected; a change raises
        /// <see cref="HierarchicalCollection.SelectionChanged"/>.
        /// </summary>
        public bool Selected
        {
            get
            {
                return this.selected;
            }

            set
            {
                if (this.selected != value)
                {
                    this.selected = value;
                    if (this.Parent != null)
                    {
                        this.Parent.OnSelectionChanged(new SelectionChangedEventArgs(null, this));
                    }
                }
            }
        }

        /// <summary>
        /// Executes the item: raises <see cref="HierarchicalCollection.NodeExecute"/> when it is executable.
        /// </summary>
        public void Execute()
        {
            if (this.Executable && this.Parent != null)
            {
                this.Parent.OnNodeExecute(new CollectionItemExecuteEventArgs(this));
            }
        }

        /// <summary>
        /// Copies the item without its children and without a place in a collection.
        /// </summary>
        /// <returns>The copy.</returns>
        public HierarchicalCollectionItem CloneContentOnly()
        {
            return new HierarchicalCollectionItem(null)
            {
                UniqueKey = this.UniqueKey,
                presentation = this.presentation,
                data = this.data,
                isFolder = this.isFolder,
                expanded = this.expanded,
                Executable = this.Executable,
                UIControl = this.UIControl,
            };
        }

        private void SetField<T>(ref T field, T value, string propertyName)
        {
            if (Equals(field, value))
            {
                return;
            }

            field = value;
            var e = new PropertyChangedEventArgs(propertyName);
            var handler = this.PropertyChanged;
            if (handler != null)
            {
                handler(this, e);
            }

            if (this.Parent != null && this.Parent.Contains(this))
            {
                this.Parent.OnItemPropertyChanged(this, e);
            }
        }
    }

    /// <summary>
    /// The data of <see cref="HierarchicalCollection.NodeExecute"/>: the executed item.
    /// </summary>
    public class CollectionItemExecuteEventArgs : EventArgs
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="CollectionItemExecuteEventArgs"/> class.
        /// </summary>
        /// <param name="item">The executed item.</param>
        public CollectionItemExecuteEventArgs(HierarchicalCollectionItem item)
        {
            this.Item = item;
        }

        /// <summary>
        /// Gets the executed item.
        /// </summary>
        public HierarchicalCollectionItem Item { get; private set; }
    }
}
