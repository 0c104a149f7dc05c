using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;
using Torderel.Framework.PresentationModel.SmartParts;

namespace Torderel.Framework.MicroParts.Interface
{
    /// <summary>
    ///     What the user may do with an entry of an item list.
    /// </summary>
    [Flags]
    public enum ItemActions
    {
        /// <summary>Nothing: the entry stays.</summary>
        None = 0,
        /// <summary>The entry may be cut out of the list.</summary>
        ActionCut = 1,
        /// <summary>The entry may be deleted.</summary>
        ActionDelete = 2
    }

    /// <summary>
    ///     An entry of the filter list: a stored filter by key, with its name and comment.
    /// </summary>
    public interface IFilterInfo
    {
        /// <summary>Gets or sets the key of the filter.</summary>
        string Key { get; set; }

        /// <summary>Gets or sets the name shown.</summary>
        string DisplayName { get; set; }

        /// <summary>Gets or sets the comment shown beside the name.</summary>
        string Comment { get; set; }

        /// <summary>Gets or sets what the user may do with the entry.</summary>
        ItemActions AllowedItemActions { get; set; }
    }

    /// <summary>
    ///     The list of the stored filters, in which the user picks, opens (double-click) or deletes one, or asks
    ///     for a new one.
    /// </summary>
    public interface IFilterListControl
    {
        /// <summary>Raised when the user asks for a new filter.</summary>
        event EventHandler NewFilterClicked;

        /// <summary>Raised when the user double-clicks an entry.</summary>
        event EventHandler FilterInfoDoubleClick;

        /// <summary>Raised after the user deleted an entry (it is gone from <see cref="FilterInfoList"/>).</summary>
        event EventHandler FilterInfoDeleted;

        /// <summary>Gets the entries.</summary>
        IList<IFilterInfo> FilterInfoList { get; }

        /// <summary>Gets the selected entry, or null.</summary>
        IFilterInfo Selection { get; }

        /// <summary>Creates an entry, not yet in the list.</summary>
        /// <returns>The entry.</returns>
        IFilterInfo CreateNewFilterInfo();
    }

    /// <summary>
    ///     The filter list of the framework: a list view of the entries (name, comment), a link for a new filter;
    ///     Delete removes the selected entry where it allows deleting.
    /// </summary>
    [SmartPart("Torderel.Framework.MicroParts.Interface.FilterListControl")]
    public class FilterListControl : UserControl, IFilterListControl
    {
        private readonly BindingList<IFilterInfo> entries = new BindingList<IFilterInfo>();
        private readonly ListView list = new ListView { Dock = DockStyle.Fill, View = View.Details, FullRowSelect = true, MultiSelect = false, HideSelection = false };

        /// <summary>
        ///     Creates the empty list.
        /// </summary>
        public FilterListControl()
        {
            this.list.Columns.Add("Filter", 200);
            this.list.Columns.Add("Kommentar", 300);
            var newLink = new LinkLabel { Text = "Neuer Filter", Dock = DockStyle.Bottom, AutoSize = true };
            newLink.LinkClicked += (sender, e) => Raise(this.NewFilterClicked, this);
            this.list.DoubleClick += (sender, e) => Raise(this.FilterInfoDoubleClick, this);
            this.list.KeyDown += this.OnListKeyDown;
            this.entries.ListChanged += (sender, e) => this.Fill();
            this.Controls.Add(this.list);
            this.Controls.Add(newLink);
        }

        /// <inheritdoc />
        public event EventHandler NewFilterClicked;

        /// <inheritdoc />
        public event EventHandler FilterInfoDoubleClick;

        /// <inheritdoc />
        public event EventHandler FilterInfoDeleted;

        /// <inheritdoc />
        public IList<IFilterInfo> FilterInfoList
        {
            get { return this.entries; }
        }

        /// <inheritdoc />
        public IFilterInfo Selection
        {
            get { return this.list.SelectedItems.Count == 0 ? null : (IFilterInfo)this.list.SelectedItems[0].Tag; }
        }

        /// <inheritdoc />
        public IFilterInfo CreateNewFilterInfo()
        {
            return new FilterInfo();
        }

        private static void Raise(EventHandler handler, object sender)
        {
            if (handler != null)
            {
                handler(sender, EventArgs.Empty);
            }
        }

        private void Fill()
        {
            IFilterInfo selected = this.Selection;
            this.list.BeginUpdate();
            this.list.Items.Clear();
            foreach (IFilterInfo entry in this.entries)
            {
                var item = new ListViewItem(new[] { entry.DisplayName, entry.Comment }) { Tag = entry };
                this.list.Items.Add(item);
                item.Selected = entry == selected;
            }

            this.list.EndUpdate();
        }

        private void OnListKeyDown(object sender, KeyEventArgs e)
        {
            IFilterInfo selected = this.Selection;
            if (e.KeyCode != Keys.Delete || selected == null || (selected.AllowedItemActions & ItemActions.ActionDelete) == 0)
            {
                return;
            }

            this.entries.Remove(selected);
            e.Handled = true;
            Raise(this.FilterInfoDeleted, this);
        }

        /// <summary>
        ///     An entry of the list.
        /// </summary>
        private class FilterInfo : IFilterInfo
        {
            public string Key { get; set; }

            public string DisplayName { get; set; }

            public string Comment { get; set; }

            public ItemActions AllowedItemActions { get; set; }
        }
    }
}
