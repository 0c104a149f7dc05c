using System;
using System.Windows.Forms;
using Torderel.Framework.Collections;
using Torderel.Framework.Windows.Controls;

namespace Torderel.Framework.Windows.Forms.Binding
{
    /// <summary>
    ///     Binds the nodes of an <see cref="ExtendedTree"/> to a <see cref="HierarchicalCollection"/> of the data
    ///     source: each push of the value fills the tree anew, a node per visible item (its presentation's text,
    ///     the item as the node's tag).
    /// </summary>
    public class ExtendedTreeViewBinding : System.Windows.Forms.Binding, IDisposable
    {
        private bool refreshed;

        /// <summary>
        ///     Creates the binding.
        /// </summary>
        /// <param name="propertyName">The tree's property ("Nodes").</param>
        /// <param name="dataSource">The data source.</param>
        /// <param name="dataMember">The member of the data source holding the items.</param>
        public ExtendedTreeViewBinding(string propertyName, object dataSource, string dataMember)
            : base(propertyName, dataSource, dataMember)
        {
        }

        /// <summary>Gets or sets whether only the first push fills the tree.</summary>
        public bool InitialRefreshOnly { get; set; }

        /// <summary>Takes the binding off its tree.</summary>
        public void Dispose()
        {
            if (this.Control != null)
            {
                this.Control.DataBindings.Remove(this);
            }
        }

        /// <inheritdoc />
        protected override void OnFormat(ConvertEventArgs cevent)
        {
            base.OnFormat(cevent);
            var tree = this.Control as ExtendedTree;
            var items = cevent.Value as HierarchicalCollection;
            if (tree != null && (!this.InitialRefreshOnly || !this.refreshed))
            {
                this.refreshed = true;
                var treeView = (TreeView)tree.InnerControl;
                treeView.BeginUpdate();
                try
                {
                    treeView.Nodes.Clear();
                    if (items != null)
                    {
                        ExtendedTree.AddItemNodes(treeView.Nodes, items);
                    }
                }
                finally
                {
                    treeView.EndUpdate();
                }
            }

            // The tree's own node collection stands for the value: setting it back changes nothing.
            cevent.Value = tree == null ? cevent.Value : tree.Nodes;
        }
    }
}
