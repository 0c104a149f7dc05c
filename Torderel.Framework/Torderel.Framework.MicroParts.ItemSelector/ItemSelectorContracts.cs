using System;
using System.Collections.Generic;
using System.ComponentModel;
using Torderel.Framework.Collections;
using Torderel.Framework.PresentationModel.Workspaces;

namespace Torderel.Framework.MicroParts.ItemSelector
{
    /// <summary>
    ///     How the item selector looks and what it allows.
    /// </summary>
    [Flags]
    public enum ItemSelectorOptions
    {
        /// <summary>Nothing set.</summary>
        None = 0,
        /// <summary>Single items (the leaves of the source) can be chosen.</summary>
        EnableSingle = 1,
        /// <summary>The source is shown as a tree.</summary>
        EnableHierarchicSource = 2,
        /// <summary>The chosen items keep the group they were chosen from.</summary>
        EnableHierarchicTarget = 4,
        /// <summary>No button moves a chosen item up.</summary>
        HideButtonUp = 8,
        /// <summary>No button moves a chosen item down.</summary>
        HideButtonDown = 16,
        /// <summary>No links to the selector's settings.</summary>
        HideSettingsLinks = 32,
        /// <summary>The source hides the items already chosen.</summary>
        HideSingleTargetItems = 64,
        /// <summary>No headers above the lists.</summary>
        HideHeader = 128
    }

    /// <summary>
    ///     A change of the chosen items.
    /// </summary>
    public class ItemSelectorCollectionChangeEventArgs : EventArgs
    {
        /// <summary>
        ///     Creates the event data.
        /// </summary>
        /// <param name="changeType">What changed.</param>
        /// <param name="item">The item added or removed, or null.</param>
        public ItemSelectorCollectionChangeEventArgs(ListChangedType changeType, HierarchicalCollectionItem item)
        {
            this.ChangeType = changeType;
            this.Item = item;
        }

        /// <summary>Gets what changed.</summary>
        public ListChangedType ChangeType { get; private set; }

        /// <summary>Gets the item added or removed, or null.</summary>
        public HierarchicalCollectionItem Item { get; private set; }
    }

    /// <summary>
    ///     A column of an item list: a property path read from each collection item.
    /// </summary>
    public class ItemSelectorColumn
    {
        /// <summary>Gets or sets the type of the items' data.</summary>
        public Type DataType { get; set; }

        /// <summary>Gets or sets the property path from the collection item, e.g. "Data.Name".</summary>
        public string Path { get; set; }

        /// <summary>Gets or sets the column caption.</summary>
        public string Caption { get; set; }

        /// <summary>Gets or sets whether the column is hidden.</summary>
        public bool Hidden { get; set; }

        /// <summary>Reads the column's value of an item.</summary>
        /// <param name="item">The item.</param>
        /// <returns>The value, or null where the path ends.</returns>
        public object GetValue(HierarchicalCollectionItem item)
        {
            object value = item;
            foreach (string name in this.Path.Split('.'))
            {
                PropertyDescriptor property = value == null ? null : TypeDescriptor.GetProperties(value).Find(name, false);
                if (property == null)
                {
                    // Private data classes hide their properties from the type descriptor; reflection still finds them.
                    System.Reflection.PropertyInfo info = value == null ? null : value.GetType().GetProperty(name);
                    value = info == null ? null : info.GetValue(value, null);
                    continue;
                }

                value = property.GetValue(value);
            }

            return value;
        }
    }

    /// <summary>
    ///     A list of the item selector with the columns it shows.
    /// </summary>
    public class ItemSelectorCollection : HierarchicalCollection
    {
        private readonly List<ItemSelectorColumn> columns = new List<ItemSelectorColumn>();

        /// <summary>Gets the columns.</summary>
        public IList<ItemSelectorColumn> Columns
        {
            get { return this.columns; }
        }

        /// <summary>Adds a column.</summary>
        /// <param name="dataType">The type of the items' data.</param>
        /// <param name="path">The property path from the collection item, e.g. "Data.Name".</param>
        /// <param name="caption">The caption.</param>
        /// <param name="hidden">Whether the column is hidden.</param>
        public void AddColumn(Type dataType, string path, string caption, bool hidden)
        {
            this.columns.Add(new ItemSelectorColumn { DataType = dataType, Path = path, Caption = caption, Hidden = hidden });
        }
    }

    /// <summary>
    ///     The lists of the item selector.
    /// </summary>
    public interface IItemSelectorDataProvider
    {
        /// <summary>Gets the items to choose from.</summary>
        ItemSelectorCollection SourceItems { get; }

        /// <summary>Gets the chosen items.</summary>
        ItemSelectorCollection TargetItems { get; }

        /// <summary>Gets the columns a search looks at.</summary>
        ItemSelectorCollection SearchItems { get; }
    }

    /// <summary>
    ///     The data and texts of the item selector.
    /// </summary>
    public interface IItemSelectorData
    {
        /// <summary>Raised when the chosen items change.</summary>
        event EventHandler<ItemSelectorCollectionChangeEventArgs> TargetChange;

        /// <summary>Gets or sets the text the source is filtered by.</summary>
        string SearchText { get; set; }

        /// <summary>Gets or sets the header of the source.</summary>
        string SourceHeader { get; set; }

        /// <summary>Gets or sets the header of the chosen items.</summary>
        string TargetHeader { get; set; }

        /// <summary>Gets or sets the status line under the source ({0}: items to choose from, {1}: chosen items).</summary>
        string SourceStatus { get; set; }

        /// <summary>Gets or sets the status line under the chosen items (same placeholders), or null.</summary>
        string TargetStatus { get; set; }

        /// <summary>Gets the lists.</summary>
        IItemSelectorDataProvider DataProvider { get; }
    }

    /// <summary>
    ///     The item selector micro part: two lists side by side, the items to choose from and the chosen ones,
    ///     with buttons that move items between them.
    /// </summary>
    public interface IItemSelectorWorkItem
    {
        /// <summary>Raised when the view is shown and filled.</summary>
        event EventHandler SmartPartReady;

        /// <summary>Gets or sets the key naming the selector's view.</summary>
        string SettingsKey { get; set; }

        /// <summary>Gets or sets the options.</summary>
        ItemSelectorOptions Options { get; set; }

        /// <summary>Gets the data.</summary>
        IItemSelectorData DataItem { get; }

        /// <summary>Shows the selector in the workspace.</summary>
        /// <param name="workspace">The workspace.</param>
        /// <param name="options">The options.</param>
        /// <param name="smartPartKey">The key of the view among the work item's smart parts.</param>
        void Run(IWorkspace workspace, ItemSelectorOptions options, string smartPartKey);

        /// <summary>Shows the items to choose from anew.</summary>
        void DoUpdateSourceUserInterface();

        /// <summary>Shows the chosen items anew.</summary>
        void DoUpdateTargetUserInterface();
    }
}
