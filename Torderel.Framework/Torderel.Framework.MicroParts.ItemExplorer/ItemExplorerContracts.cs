using System;
using System.Collections.Generic;
using System.ComponentModel;
using Torderel.Framework.Collections;
using Torderel.Framework.PresentationModel.CommandBars;
using Torderel.Framework.PresentationModel.Workspaces;

namespace Torderel.Framework.MicroParts.ItemExplorer
{
    /// <summary>
    ///     What the item explorer offers besides showing and executing its items.
    /// </summary>
    [Flags]
    public enum ItemExplorerOptions
    {
        /// <summary>Nothing more.</summary>
        None = 0,
        /// <summary>
        /// The context menu of the item or folder is wanted (a right-click opens it whenever it holds entries,
        /// also those its owner adds before it shows).
        /// </summary>
        HasContextMenu = 1,
        /// <summary>The items can be selected for an action.</summary>
        ShowSelectActionColumn = 2,
        /// <summary>The items can be moved by drag and drop.</summary>
        CanOrderItems = 4,
        /// <summary>New folders can be made.</summary>
        NewFolder = 8
    }

    /// <summary>
    ///     Where a dropped item goes relative to the item it is dropped on.
    /// </summary>
    public enum ItemPosition
    {
        /// <summary>Into the item, as its last child.</summary>
        On,
        /// <summary>Before the item, among its siblings.</summary>
        Before,
        /// <summary>After the item, among its siblings.</summary>
        After
    }

    /// <summary>
    ///     The data of an item explorer action that a handler may cancel (a drop: the item, where it goes).
    /// </summary>
    public class ItemExplorerActionCancelEventArgs : CancelEventArgs
    {
        /// <summary>
        ///     Creates the event data.
        /// </summary>
        /// <param name="item">The item the action moves.</param>
        /// <param name="targetPositionItem">The item it goes on, before or after.</param>
        /// <param name="itemPosition">Where it goes relative to <paramref name="targetPositionItem"/>.</param>
        public ItemExplorerActionCancelEventArgs(HierarchicalCollectionItem item, HierarchicalCollectionItem targetPositionItem, ItemPosition itemPosition)
        {
            this.Item = item;
            this.TargetPositionItem = targetPositionItem;
            this.ItemPosition = itemPosition;
        }

        /// <summary>Gets the item the action moves.</summary>
        public HierarchicalCollectionItem Item { get; private set; }

        /// <summary>Gets the item it goes on, before or after.</summary>
        public HierarchicalCollectionItem TargetPositionItem { get; private set; }

        /// <summary>Gets where it goes relative to <see cref="TargetPositionItem"/>.</summary>
        public ItemPosition ItemPosition { get; private set; }
    }

    /// <summary>
    ///     The items the explorer shows.
    /// </summary>
    public interface IItemExplorerDataProvider
    {
        /// <summary>Gets the items, a tree of hierarchical collections.</summary>
        HierarchicalCollection ExplorerItems { get; }
    }

    /// <summary>
    ///     The data of the item explorer.
    /// </summary>
    public interface IItemExplorerData
    {
        /// <summary>Gets the provider of the items.</summary>
        IItemExplorerDataProvider DataProvider { get; }
    }

    /// <summary>
    ///     What the explorer's controls can do now.
    /// </summary>
    public interface IItemExplorerControlData
    {
        /// <summary>Gets whether the selected items can move one step up among their siblings.</summary>
        bool MoveItemUpPossible { get; }

        /// <summary>Gets whether the selected items can move one step down among their siblings.</summary>
        bool MoveItemDownPossible { get; }
    }

    /// <summary>
    ///     The view of the item explorer: the tree of the items.
    /// </summary>
    public interface IItemExplorerSmartPart
    {
        /// <summary>Gets the tree (an ExtendedTree).</summary>
        object ExplorerTree { get; }

        /// <summary>Gets the host of the context menus (a right-click raises its BeforeContextMenuShowing).</summary>
        ICommandBarHost ExplorerCommandBarHost { get; }

        /// <summary>Gets the key of the context menu template of an item.</summary>
        string ExplorerNodeContextMenuKey { get; }

        /// <summary>Gets the key of the context menu template of a folder.</summary>
        string ExplorerContextMenuKey { get; }

        /// <summary>Lets the user edit the text of an item in the tree.</summary>
        /// <param name="item">The item; null for the selected one.</param>
        void BeginEdit(HierarchicalCollectionItem item);
    }

    /// <summary>
    ///     The item explorer micro part: a tree of hierarchical collection items in a workspace; selecting an item
    ///     raises the collection's SelectionChanged, executing it (double-click, Enter) its NodeExecute.
    /// </summary>
    public interface IItemExplorerWorkItem
    {
        /// <summary>Raised before a dragged item is dropped; a handler may cancel the drop.</summary>
        event EventHandler<ItemExplorerActionCancelEventArgs> ItemExplorerDragDropped;

        /// <summary>Gets the view (there as soon as the work item is).</summary>
        IItemExplorerSmartPart ItemExplorerSmartPart { get; }

        /// <summary>Gets or sets what the explorer offers.</summary>
        ItemExplorerOptions Options { get; set; }

        /// <summary>Gets the data: the items.</summary>
        IItemExplorerData DataItem { get; }

        /// <summary>Gets the selected items.</summary>
        IList<HierarchicalCollectionItem> SelectedItems { get; }

        /// <summary>Gets what the explorer's controls can do now.</summary>
        IItemExplorerControlData ControlData { get; }

        /// <summary>Shows the explorer in the workspace.</summary>
        /// <param name="workspace">The workspace.</param>
        void Run(IWorkspace workspace);

        /// <summary>Removes all items.</summary>
        void RemoveAllItems();

        /// <summary>Removes an item with its children.</summary>
        /// <param name="item">The item.</param>
        void RemoveItem(HierarchicalCollectionItem item);
    }
}
