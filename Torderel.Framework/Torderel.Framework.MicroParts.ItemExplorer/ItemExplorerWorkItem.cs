/*
 * Holds the explorer's item hierarchy and lazily creates the tree view over it, then shows that
 * view in the workspace handed to Run. The data, data-provider and control-data interfaces are all
 * served by this one object, so callers reach the same items and selection through any of them.
 * Drop requests raised by the view are re-raised as ItemExplorerDragDropped with the view's own
 * event arguments. On termination the view is unsubscribed, closed, disposed and forgotten.
 */
using System;
using System.Collections.Generic;
using Torderel.Framework.Collections;
using Torderel.Framework.PresentationModel.Workspaces;
using Torderel.Framework.WorkItemModel;

namespace Torderel.Framework.MicroParts.ItemExplorer
{
    /// <summary>
    ///     The work item of the item explorer: it owns the items and the tree view and shows the view in the
    ///     workspace it runs in.
    /// </summary>
    [WorkItem("Torderel.Framework.MicroParts.ItemExplorer.ItemExplorerWorkItem")]
    public class ItemExplorerWorkItem : WorkItem, IItemExplorerWorkItem, IItemExplorerData, IItemExplorerDataProvider, IItemExplorerControlData
    {
        /// <summary>
        /// The one item collection for the explorer's whole lifetime; the view is built over this
        /// instance and clearing it empties the items in place instead of replacing the collection.
        /// </summary>
        private readonly HierarchicalCollection explorerItems = new HierarchicalCollection();
        private ItemExplorerSmartPart smartPart;
        private IWorkspace workspace;

        /// <inheritdoc />
        public event EventHandler<ItemExplorerActionCancelEventArgs> ItemExplorerDragDropped;

        /// <inheritdoc />
        public IItemExplorerSmartPart ItemExplorerSmartPart
        {
            get { return this.SmartPart; }
        }

        /// <inheritdoc />
        public ItemExplorerOptions Options
        {
            // Reading or writing Options creates the view if it does not exist yet, because the
            // options are kept on the view.
            get { return this.SmartPart.Options; }
            set { this.SmartPart.Options = value; }
        }

        /// <inheritdoc />
        public IItemExplorerData DataItem
        {
            get { return this; }
        }

        /// <inheritdoc />
        public IItemExplorerDataProvider DataProvider
        {
            get { return this; }
        }

        /// <inheritdoc />
        public HierarchicalCollection ExplorerItems
        {
            get { return this.explorerItems; }
        }

        /// <inheritdoc />
        public IList<HierarchicalCollectionItem> SelectedItems
        {
            // Selection is read from the items' own state through the view type's static helper,
            // so it needs no live view.
            get { return ItemExplorer.ItemExplorerSmartPart.SelectedOf(this.explorerItems); }
        }

        /// <inheritdoc />
        public IItemExplorerControlData ControlData
        {
            get { return this; }
        }

        /// <inheritdoc />
        public bool MoveItemUpPossible
        {
            get { return this.CanMoveOneStep(true); }
        }

        /// <inheritdoc />
        public bool MoveItemDownPossible
        {
            get { return this.CanMoveOneStep(false); }
        }

        /// <summary>
        /// Creates the view on first use and hooks its drop event. After OnTerminated clears the
        /// field, the next access builds a fresh view with a fresh subscription.
        /// </summary>
        private ItemExplorerSmartPart SmartPart
        {
            get
            {
                if (this.smartPart == null)
                {
                    this.smartPart = new ItemExplorerSmartPart(this.explorerItems);
                    this.smartPart.ItemDropping += this.OnItemDropping;
                }

                return this.smartPart;
            }
        }

        /// <inheritdoc />
        public void Run(IWorkspace workspace)
        {
            // The workspace is stored before Run because OnRunStarted shows the view in it;
            // without a workspace the view is refilled but never shown.
            this.workspace = workspace;

            // The entries of the explorer's menus fire the actions of their keys through the work item's action manager.
            ((PresentationModel.CommandBars.CommandBarHost)this.SmartPart.ExplorerCommandBarHost).ActionManager = this.Services.Get<ActionModel.IActionManager>();
            this.Run();
        }

        /// <inheritdoc />
        public void RemoveAllItems()
        {
            this.explorerItems.Clear();
        }

        /// <inheritdoc />
        public void RemoveItem(HierarchicalCollectionItem item)
        {
            // Items with no parent are left in place, and a null item is ignored without an error.
            if (item != null && item.Parent != null)
            {
                // A removed item is no longer selected, as its node leaves the tree.
                item.Selected = false;
                item.Parent.Remove(item);
            }
        }

        /// <inheritdoc />
        protected override void OnRunStarted()
        {
            // The tree is rebuilt from the items before it is shown, so items added before Run
            // appear.
            this.SmartPart.RefillTree();
            if (this.workspace != null)
            {
                this.workspace.Show(this.SmartPart);
            }

            base.OnRunStarted();
        }

        /// <inheritdoc />
        protected override void OnTerminated()
        {
            // Only a view that was actually created is cleaned up; the drop handler is removed
            // first so a disposed view cannot call back into this work item.
            if (this.smartPart != null)
            {
                this.smartPart.ItemDropping -= this.OnItemDropping;
                if (this.workspace != null && this.workspace.SmartParts.Contains(this.smartPart))
                {
                    this.workspace.Close(this.smartPart);
                }

                this.smartPart.Dispose();
                this.smartPart = null;
            }

            base.OnTerminated();
        }

        /// <summary>
        /// Every selected item needs a sibling on the chosen side, or the whole move is refused.
        /// Example: with siblings A, B, C and A and C selected, A at index 0 blocks up and C at
        /// index 2 blocks down. An empty selection also yields false.
        /// </summary>
        private bool CanMoveOneStep(bool up)
        {
            IList<HierarchicalCollectionItem> selected = this.SelectedItems;
            foreach (HierarchicalCollectionItem item in selected)
            {
                int index = item.Parent.IndexOf(item);
                if (up ? index <= 0 : index >= item.Parent.Count - 1)
                {
                    return false;
                }
            }

            return selected.Count > 0;
        }

        /// <summary>Moves the selected items one step up or down among their siblings (called by reflection).</summary>
        /// <param name="up">True to move up.</param>
        private void MoveItemsOneStep(bool up)
        {
            // Re-checked here so a partial move never starts: one blocked item stops all of them.
            if (!this.CanMoveOneStep(up))
            {
                return;
            }

            IList<HierarchicalCollectionItem> selected = this.SelectedItems;
            if (!up)
            {
                // Moving down starts with the lowest item, so that neighbouring selected items keep their order.
                ((List<HierarchicalCollectionItem>)selected).Reverse();
            }

            // Example, moving down with siblings A, B, C, D and B, C selected: reversed, C goes to
            // index 3 giving A, B, D, C, then B goes to index 2 giving A, D, B, C. Moving B first
            // would put it after C, and C would then pass back over it, leaving A, B, C, D.
            foreach (HierarchicalCollectionItem item in selected)
            {
                HierarchicalCollection parent = item.Parent;
                int index = parent.IndexOf(item);
                parent.RemoveAt(index);
                parent.Insert(up ? index - 1 : index + 1, item);
            }

            // Moving items in the collection does not redraw the tree, so it is refilled.
            this.SmartPart.RefillTree();
        }

        private void OnItemDropping(object sender, ItemExplorerActionCancelEventArgs e)
        {
            EventHandler<ItemExplorerActionCancelEventArgs> handler = this.ItemExplorerDragDropped;
            if (handler != null)
            {
                handler(this, e);
            }
        }
    }
}
