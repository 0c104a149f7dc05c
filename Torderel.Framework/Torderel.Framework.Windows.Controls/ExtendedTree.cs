using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows.Forms;

namespace Torderel.Framework.Windows.Controls
{
    /// <summary>
    ///     The framework's tree: a user control around a <see cref="TreeView"/> (its <see cref="InnerControl"/>)
    ///     whose nodes carry a key and a tag, with select and expand events the handlers can cancel.
    /// </summary>
    public partial class ExtendedTree : UserControl
    {
        private readonly TreeView treeView;
        private readonly ExtendedTreeNodesCollection nodes;
        private readonly Dictionary<TreeNode, ExtendedTreeNode> wrappers = new Dictionary<TreeNode, ExtendedTreeNode>();
        private int dataBindingSuspendCount;

        /// <summary>
        ///     How the selection behaves.
        /// </summary>
        public enum SelectBehavior
        {
            /// <summary>The selection may be empty.</summary>
            Default,

            /// <summary>Once a node is selected, one always stays selected.</summary>
            AlwaysOneSelected
        }

        /// <summary>
        ///     How many nodes can be selected.
        /// </summary>
        public enum SelectType
        {
            /// <summary>One node.</summary>
            Single
        }

        /// <summary>
        ///     Creates the tree.
        /// </summary>
        public ExtendedTree()
        {
            this.treeView = new Infragistics.Win.UltraWinTree.UltraTree { Dock = DockStyle.Fill, HideSelection = false, BorderStyle = System.Windows.Forms.BorderStyle.None };
            this.treeView.BeforeSelect += this.OnTreeViewBeforeSelect;
            this.treeView.AfterSelect += this.OnTreeViewAfterSelect;
            this.treeView.BeforeExpand += this.OnTreeViewBeforeExpand;
            this.Controls.Add(this.treeView);
            this.nodes = new ExtendedTreeNodesCollection(this, this.treeView.Nodes);
        }

        /// <summary>Raised before a node is selected; Cancel keeps the selection.</summary>
        public event EventHandler<ExtendedTreeCancelEventArgs> BeforeSelect;

        /// <summary>Raised after a node was selected.</summary>
        public event EventHandler<ExtendedTreeEventArgs> AfterSelect;

        /// <summary>Raised before a node expands; Cancel keeps it collapsed.</summary>
        public event EventHandler<ExtendedTreeCancelEventArgs> BeforeExpand;

        /// <summary>Gets the inner tree view.</summary>
        [Browsable(false)]
        public Control InnerControl
        {
            get { return this.treeView; }
        }

        /// <summary>Gets the inner tree view.</summary>
        [Browsable(false)]
        public object NativeObject
        {
            get { return this.treeView; }
        }

        /// <summary>
        /// Gets or sets the top-level nodes. Setting a collection of another tree makes copies of its nodes (with their
        /// children); a binding of the nodes (<c>ExtendedTreeViewBinding</c>) fills the tree itself and sets its own
        /// collection, which changes nothing (a binding needs a property it can set).
        /// </summary>
        [Browsable(false)]
        public ExtendedTreeNodesCollection Nodes
        {
            get
            {
                return this.nodes;
            }

            set
            {
                if (value != null && !ReferenceEquals(value, this.nodes))
                {
                    this.treeView.Nodes.Clear();
                    CopyNodes(value, this.nodes);
                }
            }
        }

        /// <summary>Gets the selected nodes.</summary>
        [Browsable(false)]
        public IList<ExtendedTreeNode> SelectedNodes
        {
            get
            {
                TreeNode selected = this.treeView.SelectedNode;
                return selected == null ? new List<ExtendedTreeNode>() : new List<ExtendedTreeNode> { this.GetNode(selected) };
            }
        }

        /// <summary>Gets or sets how the selection behaves.</summary>
        public SelectBehavior SelectionBehavior { get; set; }

        /// <summary>Gets or sets how many nodes can be selected.</summary>
        public SelectType SelectionType { get; set; }

        /// <summary>Gets or sets whether plus and minus signs are shown.</summary>
        [DefaultValue(true)]
        public bool ShowPlusMinus
        {
            get { return this.treeView.ShowPlusMinus; }
            set { this.treeView.ShowPlusMinus = value; }
        }

        /// <summary>Gets or sets whether nodes without an image of their own show the default image.</summary>
        public bool ShowNodeDefaultImages { get; set; }

        /// <summary>Gets or sets whether a node can be executed (by double-click).</summary>
        public bool ExecutableNodes { get; set; }

        /// <summary>Gets or sets whether the tree's actions route updates locally.</summary>
        public bool LocalUpdateActionRoutes { get; set; }

        /// <summary>Gets or sets the command bar key of the tree's context menu.</summary>
        [DefaultValue(null)]
        public string TreeContextMenuKey { get; set; }

        /// <summary>Gets or sets the command bar key of the nodes' context menu.</summary>
        [DefaultValue(null)]
        public string TreeNodeContextMenuKey { get; set; }

        /// <summary>Gets or sets the question asked before a node is deleted.</summary>
        [DefaultValue(null)]
        public string DeleteQuestionMessage { get; set; }

        /// <summary>Expands every node.</summary>
        public void ExpandAll()
        {
            this.treeView.ExpandAll();
        }

        /// <summary>Collapses every node.</summary>
        public void CollapseAll()
        {
            this.treeView.CollapseAll();
        }

        /// <summary>Gets the framework node of a tree node.</summary>
        /// <summary>Stops showing changes of the bound data until <see cref="ResumeDataBinding"/>.</summary>
        public void SuspendDataBinding()
        {
            this.dataBindingSuspendCount++;
            this.treeView.BeginUpdate();
        }

        /// <summary>Shows the bound data again, with the changes made while suspended.</summary>
        public void ResumeDataBinding()
        {
            if (this.dataBindingSuspendCount == 0)
            {
                return;
            }

            this.treeView.EndUpdate();
            this.dataBindingSuspendCount--;
            EventHandler handler = this.DataBindingResumed;
            if (this.dataBindingSuspendCount == 0 && handler != null)
            {
                handler(this, EventArgs.Empty);
            }
        }

        /// <summary>Gets whether changes of the bound data are not shown now.</summary>
        internal bool IsDataBindingSuspended
        {
            get { return this.dataBindingSuspendCount > 0; }
        }

        /// <summary>Raised when the tree shows its bound data again; the binder refills the nodes.</summary>
        internal event EventHandler DataBindingResumed;

        /// <summary>Adds copies of the nodes (key, text, tag and children) to a collection.</summary>
        private static void CopyNodes(ExtendedTreeNodesCollection from, ExtendedTreeNodesCollection to)
        {
            foreach (ExtendedTreeNode node in from.ToList())
            {
                ExtendedTreeNode copy = to.Add(node.Key, node.Text);
                copy.Tag = node.Tag;
                CopyNodes(node.Nodes, copy.Nodes);
            }
        }

        /// <summary>
        ///     Adds a node per visible item of a hierarchical collection (its presentation's text, the item as the
        ///     node's tag), with the item's children below it, expanded and selected as the item is.
        /// </summary>
        internal static void AddItemNodes(TreeNodeCollection nodes, Collections.HierarchicalCollection items)
        {
            foreach (Collections.HierarchicalCollectionItem item in items)
            {
                if (item.Presentation != null && !item.Presentation.Visible)
                {
                    continue;
                }

                TreeNode node = nodes.Add(item.UniqueKey.ToString(), item.Presentation == null ? Convert.ToString(item.Data) : item.Presentation.Text);
                node.Tag = item;
                AddItemNodes(node.Nodes, item.Children);
                if (item.Expanded)
                {
                    node.Expand();
                }

                if (item.Selected && node.TreeView != null)
                {
                    node.TreeView.SelectedNode = node;
                }
            }
        }

        internal ExtendedTreeNode GetNode(TreeNode node)
        {
            ExtendedTreeNode wrapper;
            if (!this.wrappers.TryGetValue(node, out wrapper))
            {
                wrapper = new ExtendedTreeNode(this, node);
                this.wrappers[node] = wrapper;
            }

            return wrapper;
        }

        private void OnTreeViewBeforeSelect(object sender, TreeViewCancelEventArgs e)
        {
            if (e.Node == null)
            {
                e.Cancel = this.SelectionBehavior == SelectBehavior.AlwaysOneSelected && this.treeView.SelectedNode != null;
                return;
            }

            EventHandler<ExtendedTreeCancelEventArgs> handler = this.BeforeSelect;
            if (handler != null)
            {
                var args = new ExtendedTreeCancelEventArgs(this.GetNode(e.Node));
                handler(this, args);
                e.Cancel = args.Cancel;
            }
        }

        private void OnTreeViewAfterSelect(object sender, TreeViewEventArgs e)
        {
            EventHandler<ExtendedTreeEventArgs> handler = this.AfterSelect;
            if (handler != null && e.Node != null)
            {
                handler(this, new ExtendedTreeEventArgs(this.GetNode(e.Node)));
            }
        }

        private void OnTreeViewBeforeExpand(object sender, TreeViewCancelEventArgs e)
        {
            EventHandler<ExtendedTreeCancelEventArgs> handler = this.BeforeExpand;
            if (handler != null && e.Node != null)
            {
                var args = new ExtendedTreeCancelEventArgs(this.GetNode(e.Node));
                handler(this, args);
                e.Cancel = args.Cancel;
            }
        }
    }

    /// <summary>
    ///     A node of an <see cref="ExtendedTree"/>.
    /// </summary>
    public class ExtendedTreeNode
    {
        private readonly ExtendedTree tree;
        private readonly TreeNode node;

        /// <summary>
        ///     Creates the framework node of a tree node.
        /// </summary>
        internal ExtendedTreeNode(ExtendedTree tree, TreeNode node)
        {
            this.tree = tree;
            this.node = node;
            this.Nodes = new ExtendedTreeNodesCollection(tree, node.Nodes);
        }

        /// <summary>Gets the node's key.</summary>
        public string Key
        {
            get { return this.node.Name; }
        }

        /// <summary>Gets or sets the node's text.</summary>
        public string Text
        {
            get { return this.node.Text; }
            set { this.node.Text = value; }
        }

        /// <summary>Gets or sets the object the node stands for.</summary>
        public object Tag
        {
            get { return this.node.Tag; }
            set { this.node.Tag = value; }
        }

        /// <summary>Gets the child nodes.</summary>
        public ExtendedTreeNodesCollection Nodes { get; private set; }

        /// <summary>Gets the parent node, or null for a top-level node.</summary>
        public ExtendedTreeNode Parent
        {
            get { return this.node.Parent == null ? null : this.tree.GetNode(this.node.Parent); }
        }

        /// <summary>Gets or sets whether the node is selected.</summary>
        public bool Selected
        {
            get
            {
                return this.node.TreeView != null && this.node.TreeView.SelectedNode == this.node;
            }

            set
            {
                TreeView view = this.node.TreeView;
                if (view != null && value)
                {
                    view.SelectedNode = this.node;
                }
                else if (view != null && view.SelectedNode == this.node)
                {
                    view.SelectedNode = null;
                }
            }
        }

        /// <summary>Gets or sets whether the node is a folder (by default: whether it has child nodes).</summary>
        public bool IsFolder
        {
            get { return this.isFolder ?? this.node.Nodes.Count > 0; }
            set { this.isFolder = value; }
        }

        private bool? isFolder;

        /// <summary>Gets or sets whether the node is offered to the user.</summary>
        public bool Visible { get; set; } = true;

        /// <summary>Gets or sets whether the node's action can be executed.</summary>
        public bool Executable { get; set; } = true;

        /// <summary>Gets or sets whether the node is expanded.</summary>
        public bool Expanded
        {
            get
            {
                return this.node.IsExpanded;
            }

            set
            {
                if (value)
                {
                    this.node.Expand();
                }
                else
                {
                    this.node.Collapse();
                }
            }
        }
    }

    /// <summary>
    ///     The child nodes of an <see cref="ExtendedTree"/> or of one of its nodes.
    /// </summary>
    public class ExtendedTreeNodesCollection : IEnumerable<ExtendedTreeNode>
    {
        private readonly ExtendedTree tree;
        private readonly TreeNodeCollection nodes;

        /// <summary>
        ///     Creates the collection over tree nodes.
        /// </summary>
        internal ExtendedTreeNodesCollection(ExtendedTree tree, TreeNodeCollection nodes)
        {
            this.tree = tree;
            this.nodes = nodes;
        }

        /// <summary>Gets the number of nodes.</summary>
        public int Count
        {
            get { return this.nodes.Count; }
        }

        /// <summary>Gets the node at a position.</summary>
        public ExtendedTreeNode this[int index]
        {
            get { return this.tree.GetNode(this.nodes[index]); }
        }

        /// <summary>Adds a node.</summary>
        /// <param name="key">The node's key.</param>
        /// <param name="text">The node's text.</param>
        /// <returns>The new node.</returns>
        public ExtendedTreeNode Add(string key, string text)
        {
            return this.tree.GetNode(this.nodes.Add(key, text));
        }

        /// <summary>Removes every node.</summary>
        public void Clear()
        {
            this.nodes.Clear();
        }

        /// <inheritdoc />
        public IEnumerator<ExtendedTreeNode> GetEnumerator()
        {
            return this.nodes.Cast<TreeNode>().Select(n => this.tree.GetNode(n)).GetEnumerator();
        }

        /// <inheritdoc />
        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
        {
            return this.GetEnumerator();
        }
    }

    /// <summary>
    ///     The data of an event about a tree node.
    /// </summary>
    public class ExtendedTreeEventArgs : EventArgs
    {
        /// <summary>
        ///     Creates the event data.
        /// </summary>
        public ExtendedTreeEventArgs(ExtendedTreeNode node)
        {
            this.Node = node;
        }

        /// <summary>Gets the node.</summary>
        public ExtendedTreeNode Node { get; private set; }
    }

    /// <summary>
    ///     The data of a cancelable event about a tree node.
    /// </summary>
    public class ExtendedTreeCancelEventArgs : CancelEventArgs
    {
        /// <summary>
        ///     Creates the event data.
        /// </summary>
        public ExtendedTreeCancelEventArgs(ExtendedTreeNode node)
        {
            this.Node = node;
        }

        /// <summary>Gets the node.</summary>
        public ExtendedTreeNode Node { get; private set; }
    }
}
