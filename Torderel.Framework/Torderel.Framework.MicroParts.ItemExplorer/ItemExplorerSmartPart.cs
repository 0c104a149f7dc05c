/*
 * Shows a HierarchicalCollection as tree nodes and turns actions on the tree into changes on the
 * items. RefillTree rebuilds the whole node tree from the items rather than patching it. Changes
 * to the top list or to any children list queue one refill on the message loop, and Follow keeps
 * exactly one handler on every children list at each depth. The filling flag stops the tree's own
 * select and expand events during a rebuild from being written back to the items. Selection,
 * expansion, execution, label edits and drag-and-drop moves reach the items through the item held
 * in each node's Tag, and a drop rebuilds the tree at once.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using Torderel.Framework.Collections;
using Torderel.Framework.PresentationModel.CommandBars;
using Torderel.Framework.Windows.Controls;

namespace Torderel.Framework.MicroParts.ItemExplorer
{
    /// <summary>
    ///     The view of the item explorer: an <see cref="ExtendedTree"/> showing the items, a node per visible item
    ///     (its presentation's text), kept in step with the items and their children at every depth: selecting,
    ///     expanding and executing a node act on its item; dropping a dragged node moves its item.
    /// </summary>
    public class ItemExplorerSmartPart : UserControl, IItemExplorerSmartPart
    {
        private const string MenuKeyPrefix = "Torderel.Framework.MicroParts.ItemExplorer.";
        private readonly HierarchicalCollection items;
        private readonly ExtendedTree tree;
        private readonly TreeView treeView;
        private readonly CommandBarHost commandBarHost;
        private ItemExplorerOptions options;
        /// <summary>
        /// True while a RefillTree queued through BeginInvoke has not yet run. Further change
        /// notifications are dropped meanwhile, so a burst of changes costs one rebuild.
        /// </summary>
        private bool refillPending;
        /// <summary>
        /// True during RefillTree. List changes and tree events raised by the rebuild itself are
        /// then ignored.
        /// </summary>
        private bool filling;

        /// <summary>
        ///     Creates the view of the items.
        /// </summary>
        /// <param name="items">The items.</param>
        public ItemExplorerSmartPart(HierarchicalCollection items)
        {
            this.items = items;
            this.tree = new ExtendedTree { Dock = DockStyle.Fill, ExecutableNodes = true };
            this.treeView = (TreeView)this.tree.InnerControl;
            this.Controls.Add(this.tree);
            // A fresh GUID in "N" form makes this host key, and with it both menu keys, unique per
            // explorer, so two explorers never share menu templates.
            string hostKey = MenuKeyPrefix + Guid.NewGuid().ToString("N");
            this.commandBarHost = new CommandBarHost(hostKey);
            this.ExplorerNodeContextMenuKey = hostKey + ".NodeContextMenu";
            this.ExplorerContextMenuKey = hostKey + ".ContextMenu";
            this.commandBarHost.AddNewControlTemplate(this.ExplorerNodeContextMenuKey, string.Empty, CommandBarControlTemplateStyle.ContextMenu);
            this.commandBarHost.AddNewControlTemplate(this.ExplorerContextMenuKey, string.Empty, CommandBarControlTemplateStyle.ContextMenu);
            this.tree.CommandBarHost = this.commandBarHost;
            this.treeView.AfterLabelEdit += this.OnTreeViewAfterLabelEdit;
            // Only the top list is watched here; Follow subscribes to the children lists after
            // each refill.
            this.items.ListChanged += this.OnItemsListChanged;
            // A refill skipped while data binding was suspended is made up once binding resumes.
            this.tree.DataBindingResumed += (sender, e) => this.RefillTree();
            this.treeView.AfterSelect += this.OnTreeViewAfterSelect;
            this.treeView.AfterExpand += (sender, e) => SetExpanded(e.Node, true);
            this.treeView.AfterCollapse += (sender, e) => SetExpanded(e.Node, false);
            this.treeView.NodeMouseDoubleClick += (sender, e) => Execute(e.Node);
            this.treeView.KeyDown += this.OnTreeViewKeyDown;
            this.treeView.MouseDown += this.OnTreeViewMouseDown;
            this.treeView.ItemDrag += this.OnTreeViewItemDrag;
            this.treeView.DragOver += this.OnTreeViewDragOver;
            this.treeView.DragDrop += this.OnTreeViewDragDrop;
        }

        /// <summary>Raised before a dragged item is dropped; a handler may cancel the drop.</summary>
        internal event EventHandler<ItemExplorerActionCancelEventArgs> ItemDropping;

        /// <inheritdoc />
        public object ExplorerTree
        {
            get { return this.tree; }
        }

        /// <inheritdoc />
        public ICommandBarHost ExplorerCommandBarHost
        {
            get { return this.commandBarHost; }
        }

        /// <inheritdoc />
        public string ExplorerNodeContextMenuKey { get; private set; }

        /// <inheritdoc />
        public string ExplorerContextMenuKey { get; private set; }

        /// <summary>Gets or sets what the explorer offers.</summary>
        public ItemExplorerOptions Options
        {
            get
            {
                return this.options;
            }

            set
            {
                this.options = value;
                // Dropping is enabled only with CanOrderItems, and check boxes appear only with
                // ShowSelectActionColumn.
                this.treeView.AllowDrop = (value & ItemExplorerOptions.CanOrderItems) != 0;
                this.treeView.CheckBoxes = (value & ItemExplorerOptions.ShowSelectActionColumn) != 0;
            }
        }

        /// <inheritdoc />
        public void BeginEdit(HierarchicalCollectionItem item)
        {
            if (this.refillPending)
            {
                // A just added item gets its node first.
                this.RefillTree();
            }

            // A null item edits the selected node; an item that has no node leads to no edit.
            TreeNode node = item == null ? this.treeView.SelectedNode : this.FindNode(this.treeView.Nodes, item);
            if (node != null)
            {
                // LabelEdit is switched on only for this edit and switched off again in
                // OnTreeViewAfterLabelEdit, so clicking a node never starts an edit by itself.
                this.treeView.LabelEdit = true;
                node.BeginEdit();
            }
        }

        /// <summary>Builds the nodes anew from the items.</summary>
        internal void RefillTree()
        {
            // The flag is cleared first, so any later change queues a new refill. A suspended tree
            // clears it too and waits for DataBindingResumed.
            this.refillPending = false;
            if (this.tree.IsDataBindingSuspended)
            {
                return;
            }

            this.filling = true;
            this.treeView.BeginUpdate();
            try
            {
                // Clearing and re-adding happen inside BeginUpdate so the tree repaints once. The
                // finally resets filling even when adding the nodes throws.
                this.treeView.Nodes.Clear();
                ExtendedTree.AddItemNodes(this.treeView.Nodes, this.items);
                // Subscribing again after every fill also picks up the children lists of items
                // added since the last fill.
                this.Follow(this.items, true);
            }
            finally
            {
                this.treeView.EndUpdate();
                this.filling = false;
            }
        }

        /// <inheritdoc />
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                // Unhooks the top list and every children list, so the collection's events no
                // longer reach this disposed view.
                this.items.ListChanged -= this.OnItemsListChanged;
                this.Follow(this.items, false);
            }

            base.Dispose(disposing);
        }

        private static HierarchicalCollectionItem ItemOf(TreeNode node)
        {
            // A node whose Tag is not an item gives null, and every caller ignores null.
            return node == null ? null : node.Tag as HierarchicalCollectionItem;
        }

        private static void Execute(TreeNode node)
        {
            HierarchicalCollectionItem item = ItemOf(node);
            if (item != null)
            {
                item.Execute();
            }
        }

        private void SetExpanded(TreeNode node, bool expanded)
        {
            HierarchicalCollectionItem item = ItemOf(node);
            // Expand and collapse events raised while filling are not written back to the items.
            if (item != null && !this.filling)
            {
                item.Expanded = expanded;
            }
        }

        /// <summary>Follows (or stops following) the changes of the items' children, at every depth.</summary>
        private void Follow(HierarchicalCollection collection, bool follow)
        {
            foreach (HierarchicalCollectionItem item in collection)
            {
                // Removing before adding keeps exactly one subscription per list, so three refills
                // still leave a single handler. With follow false this only unhooks, and removing
                // a handler that is not attached does nothing.
                item.Children.ListChanged -= this.OnItemsListChanged;
                if (follow)
                {
                    item.Children.ListChanged += this.OnItemsListChanged;
                }

                this.Follow(item.Children, follow);
            }
        }

        private void OnItemsListChanged(object sender, ListChangedEventArgs e)
        {
            // Items are often added with their children filled in afterwards: the nodes are rebuilt once the
            // current message is done.
            if (this.refillPending || this.filling)
            {
                return;
            }

            // An item added and then given three children fires four notifications but causes one
            // rebuild. Without a window handle BeginInvoke cannot be used, so the tree is rebuilt
            // at once.
            if (this.IsHandleCreated)
            {
                this.refillPending = true;
                this.BeginInvoke((MethodInvoker)this.RefillTree);
            }
            else
            {
                this.RefillTree();
            }
        }

        private void OnTreeViewAfterSelect(object sender, TreeViewEventArgs e)
        {
            HierarchicalCollectionItem selected = ItemOf(e.Node);
            if (this.filling || selected == null)
            {
                return;
            }

            // Clears Selected on every other item at any depth, so the clicked node's item ends up
            // as the only selected one.
            foreach (HierarchicalCollectionItem item in SelectedOf(this.items))
            {
                if (item != selected)
                {
                    item.Selected = false;
                }
            }

            selected.Selected = true;
        }

        /// <summary>Gets the selected items of the tree of items.</summary>
        internal static List<HierarchicalCollectionItem> SelectedOf(HierarchicalCollection items)
        {
            // Collects depth-first: each item comes before its children, and siblings keep their
            // list order.
            var selected = new List<HierarchicalCollectionItem>();
            foreach (HierarchicalCollectionItem item in items)
            {
                if (item.Selected)
                {
                    selected.Add(item);
                }

                selected.AddRange(SelectedOf(item.Children));
            }

            return selected;
        }

        private void OnTreeViewKeyDown(object sender, KeyEventArgs e)
        {
            // Enter executes the selected node's item, the same as a double-click.
            if (e.KeyCode == Keys.Enter)
            {
                Execute(this.treeView.SelectedNode);
                e.Handled = true;
            }
        }

        private void OnTreeViewMouseDown(object sender, MouseEventArgs e)
        {
            if (e.Button != MouseButtons.Right)
            {
                return;
            }

            // The node under the pointer becomes selected before the menu is attached, so the
            // menu's handlers see it as the selection. A click on empty space keeps the old
            // selection.
            TreeNode node = this.treeView.GetNodeAt(e.Location);
            if (node != null)
            {
                this.treeView.SelectedNode = node;
            }

            // A folder (or the empty area) shows the folder menu, an item the item menu; the host raises
            // BeforeContextMenuShowing when it opens (where the explorer's owner adds its entries: the overview
            // leaves the options at None and fills them there), and a menu without entries does not open.
            HierarchicalCollectionItem item = ItemOf(node);
            this.commandBarHost.AttachContextMenu(this.treeView, item == null || item.IsFolder ? this.ExplorerContextMenuKey : this.ExplorerNodeContextMenuKey);
        }

        private void OnTreeViewAfterLabelEdit(object sender, NodeLabelEditEventArgs e)
        {
            // Label editing is switched off after every edit, accepted or not.
            this.treeView.LabelEdit = false;
            HierarchicalCollectionItem item = ItemOf(e.Node);
            if (e.Label == null || item == null || item.Presentation == null)
            {
                // A null label means the edit brought no new text, so nothing happens. A new label
                // with no item or presentation to take it is rejected, and the node keeps its old
                // text.
                e.CancelEdit = e.Label != null;
                return;
            }

            item.Presentation.Text = e.Label;
        }

        private TreeNode FindNode(TreeNodeCollection nodes, HierarchicalCollectionItem item)
        {
            foreach (TreeNode node in nodes)
            {
                // Searches depth-first and returns the first node whose item matches.
                TreeNode found = ItemOf(node) == item ? node : this.FindNode(node.Nodes, item);
                if (found != null)
                {
                    return found;
                }
            }

            return null;
        }

        private void OnTreeViewItemDrag(object sender, ItemDragEventArgs e)
        {
            if ((this.Options & ItemExplorerOptions.CanOrderItems) != 0 && e.Item is TreeNode)
            {
                // Only nodes are dragged, and only while ordering is allowed; the node itself is
                // the drag data.
                this.treeView.DoDragDrop(e.Item, DragDropEffects.Move);
            }
        }

        private void OnTreeViewDragOver(object sender, DragEventArgs e)
        {
            // Anything other than a tree node gets the no-drop effect.
            e.Effect = e.Data.GetDataPresent(typeof(TreeNode)) ? DragDropEffects.Move : DragDropEffects.None;
        }

        private void OnTreeViewDragDrop(object sender, DragEventArgs e)
        {
            var dragged = (TreeNode)e.Data.GetData(typeof(TreeNode));
            // Drop coordinates arrive in screen pixels and are converted to the tree's client
            // coordinates before hit-testing.
            Point point = this.treeView.PointToClient(new Point(e.X, e.Y));
            TreeNode target = this.treeView.GetNodeAt(point);
            HierarchicalCollectionItem item = ItemOf(dragged);
            HierarchicalCollectionItem targetItem = ItemOf(target);
            // Drops on empty space, on nodes without an item, on the item itself or on one of its
            // descendants are ignored. A drop on a descendant would make the item its own
            // ancestor.
            if (item == null || targetItem == null || item == targetItem || IsAncestor(item, targetItem))
            {
                return;
            }

            // The upper and lower quarter of a node put the item before or after it, the middle into it.
            int offset = point.Y - target.Bounds.Top;
            // The quarters use integer division. For a node 16 pixels high, offsets 0–3 give
            // Before, 4–11 give On and 12–15 give After.
            ItemPosition position = offset < target.Bounds.Height / 4
                ? ItemPosition.Before
                : offset >= target.Bounds.Height * 3 / 4 ? ItemPosition.After : ItemPosition.On;
            var args = new ItemExplorerActionCancelEventArgs(item, targetItem, position);
            EventHandler<ItemExplorerActionCancelEventArgs> handler = this.ItemDropping;
            if (handler != null)
            {
                handler(this, args);
            }

            // A handler setting Cancel stops the move before any item is changed.
            if (args.Cancel)
            {
                return;
            }

            // Removing first means the target's index is read after the removal, which matters
            // within one list. In [A, B, C], dropping A after C removes A, finds C at 1 and
            // inserts at 2, giving [B, C, A].
            item.Parent.Remove(item);
            if (position == ItemPosition.On)
            {
                targetItem.Children.Add(item);
            }
            else
            {
                int index = targetItem.Parent.IndexOf(targetItem);
                targetItem.Parent.Insert(position == ItemPosition.After ? index + 1 : index, item);
            }

            // The tree is rebuilt right away, so the moved node shows without waiting for the
            // queued refill.
            this.RefillTree();
        }

        private static bool IsAncestor(HierarchicalCollectionItem item, HierarchicalCollectionItem of)
        {
            // Walks up from the target's list through each owning item; the top-level list has no
            // owner, which ends the walk. With A > B > C, IsAncestor(A, C) checks B, then A, and
            // returns true.
            for (HierarchicalCollection parent = of.Parent; parent != null && parent.OwnerItem != null; parent = parent.OwnerItem.Parent)
            {
                if (parent.OwnerItem == item)
                {
                    return true;
                }
            }

            return false;
        }
    }
}
