/*
 * Builds the selector's three-column view and keeps it in step with the work item's source and
 * target lists. The left tree shows source items, filtered by the search text and, when
 * HideSingleTargetItems is set, by what is already chosen; the right list shows the chosen items.
 * The choose, drop and move actions change the work item's TargetItems, and its change handler
 * calls FillTarget, which rebuilds the rows and, when chosen items are hidden, the tree too.
 * Chosen items are clones of source items, tied to them by reference equality of Data.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Windows.Forms;
using Torderel.Framework.Collections;

namespace Torderel.Framework.MicroParts.ItemSelector
{
    /// <summary>
    ///     The horizontal view of the item selector: the items to choose from as a tree on the left, the chosen
    ///     items as a list with the target columns on the right, and between them the buttons that choose the
    ///     selected item (a group: its items), drop the selected chosen items and move them up or down.
    /// </summary>
    public class ItemSelectorSmartPart : UserControl
    {
        private readonly ItemSelectorWorkItem selector;
        private readonly TreeView sourceTree = new TreeView { Dock = DockStyle.Fill, HideSelection = false };
        private readonly ListView targetList = new ListView { Dock = DockStyle.Fill, View = View.Details, FullRowSelect = true, HideSelection = false };
        private readonly Label sourceHeader = new Label { Dock = DockStyle.Top, AutoSize = true };
        private readonly Label targetHeader = new Label { Dock = DockStyle.Top, AutoSize = true };
        private readonly Label sourceStatus = new Label { Dock = DockStyle.Bottom, AutoSize = true };
        private readonly Label targetStatus = new Label { Dock = DockStyle.Bottom, AutoSize = true };

        /// <summary>
        ///     Creates the view of a selector.
        /// </summary>
        /// <param name="selector">The selector.</param>
        public ItemSelectorSmartPart(ItemSelectorWorkItem selector)
        {
            // The Up and Down buttons are decided here from the options, so later changes to
            // Options do not add or remove them; the work item sets Options before it builds this
            // view.
            this.selector = selector;
            var buttons = new FlowLayoutPanel { Dock = DockStyle.Fill, FlowDirection = FlowDirection.TopDown, WrapContents = false };
            buttons.Controls.Add(this.NewButton(">", this.ChooseSelected));
            buttons.Controls.Add(this.NewButton("<", this.DropSelected));
            if ((selector.Options & ItemSelectorOptions.HideButtonUp) == 0)
            {
                buttons.Controls.Add(this.NewButton("\u25B2", () => this.MoveSelected(-1)));
            }

            if ((selector.Options & ItemSelectorOptions.HideButtonDown) == 0)
            {
                buttons.Controls.Add(this.NewButton("\u25BC", () => this.MoveSelected(1)));
            }

            // Two lists share the width equally around a fixed 40-pixel strip for the buttons.
            var layout = new TableLayoutPanel { Dock = DockStyle.Fill, ColumnCount = 3, RowCount = 1 };
            layout.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 50));
            layout.ColumnStyles.Add(new ColumnStyle(SizeType.Absolute, 40));
            layout.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 50));
            layout.Controls.Add(Side(this.sourceTree, this.sourceHeader, this.sourceStatus), 0, 0);
            layout.Controls.Add(buttons, 1, 0);
            layout.Controls.Add(Side(this.targetList, this.targetHeader, this.targetStatus), 2, 0);
            this.Controls.Add(layout);
            this.sourceTree.NodeMouseDoubleClick += (sender, e) => this.ChooseSelected();
            this.targetList.DoubleClick += (sender, e) => this.DropSelected();
        }

        /// <summary>Shows the items to choose from anew (filtered by the search text, without the chosen ones when so set).</summary>
        internal void FillSource()
        {
            // Both headers follow the one HideHeader flag and are given fresh texts on every
            // refill.
            bool showHeader = (this.selector.Options & ItemSelectorOptions.HideHeader) == 0;
            this.sourceHeader.Visible = showHeader;
            this.targetHeader.Visible = showHeader;
            this.sourceHeader.Text = this.selector.SourceHeader;
            this.targetHeader.Text = this.selector.TargetHeader;
            this.sourceTree.BeginUpdate();
            try
            {
                this.sourceTree.Nodes.Clear();
                this.AddSourceNodes(this.sourceTree.Nodes, this.selector.SourceItems);
                // Root lines are shown only for a hierarchical source; the tree is still filled
                // recursively either way.
                this.sourceTree.ShowRootLines = (this.selector.Options & ItemSelectorOptions.EnableHierarchicSource) != 0;
            }
            finally
            {
                this.sourceTree.EndUpdate();
            }

            this.ShowStatus();
        }

        /// <summary>Shows the chosen items anew, a row each with the target columns.</summary>
        internal void FillTarget()
        {
            // Hidden columns are neither shown nor used for the row texts, so each row's texts
            // line up with the visible captions.
            List<ItemSelectorColumn> columns = this.selector.TargetItems.Columns.Where(c => !c.Hidden).ToList();
            this.targetList.BeginUpdate();
            try
            {
                this.targetList.Columns.Clear();
                this.targetList.Items.Clear();
                foreach (ItemSelectorColumn column in columns)
                {
                    this.targetList.Columns.Add(column.Caption, 150);
                }

                // With no visible column, a single column captioned by the target header holds
                // each item's display text.
                if (columns.Count == 0)
                {
                    this.targetList.Columns.Add(this.selector.TargetHeader ?? string.Empty, 300);
                }

                foreach (HierarchicalCollectionItem item in this.selector.TargetItems)
                {
                    string[] texts = columns.Count == 0
                        ? new[] { TextOf(item) }
                        : columns.Select(c => Convert.ToString(c.GetValue(item), CultureInfo.CurrentCulture)).ToArray();
                    this.targetList.Items.Add(new ListViewItem(texts) { Tag = item });
                }
            }
            finally
            {
                this.targetList.EndUpdate();
            }

            // Chosen items are hidden from the source tree under this option, so it is refilled to
            // match; FillSource updates the status as well, so ShowStatus is needed only in the
            // other branch.
            if ((this.selector.Options & ItemSelectorOptions.HideSingleTargetItems) != 0)
            {
                this.FillSource();
            }
            else
            {
                this.ShowStatus();
            }
        }

        /// <summary>
        /// The Fill control is added first so that it is docked last and takes the space left by
        /// the header at the top and the status at the bottom.
        /// </summary>
        private static Control Side(Control list, Label header, Label status)
        {
            var panel = new Panel { Dock = DockStyle.Fill };
            panel.Controls.Add(list);
            panel.Controls.Add(header);
            panel.Controls.Add(status);
            return panel;
        }

        /// <summary>
        /// Uses the presentation text when there is one, and otherwise the data converted with the
        /// current culture.
        /// </summary>
        private static string TextOf(HierarchicalCollectionItem item)
        {
            return item.Presentation == null ? Convert.ToString(item.Data, CultureInfo.CurrentCulture) : item.Presentation.Text;
        }

        /// <summary>
        /// Flattens an item to the items under it that have no children; an item without children
        /// is its own leaf. Example: a group holding A and a subgroup with B and C yields A, B, C.
        /// </summary>
        private static IEnumerable<HierarchicalCollectionItem> Leaves(HierarchicalCollectionItem item)
        {
            return item.Children.Count == 0 ? new[] { item } : item.Children.SelectMany(Leaves);
        }

        private Button NewButton(string text, Action action)
        {
            var button = new Button { Text = text, Width = 30 };
            button.Click += (sender, e) => action();
            return button;
        }

        /// <summary>
        /// Compared by reference on Data, since the target holds clones whose Data is shared with
        /// the source items.
        /// </summary>
        private bool IsChosen(HierarchicalCollectionItem item)
        {
            return this.selector.TargetItems.Any(t => ReferenceEquals(t.Data, item.Data));
        }

        /// <summary>
        /// An empty or null search text matches everything. Otherwise the search columns' values,
        /// or just the display text when there are none, are checked for the text as a substring,
        /// ignoring case in the current culture; null values never match.
        /// </summary>
        private bool Matches(HierarchicalCollectionItem item)
        {
            string search = this.selector.SearchText;
            if (string.IsNullOrEmpty(search))
            {
                return true;
            }

            IEnumerable<string> texts = this.selector.SearchItems.Columns.Count == 0
                ? new[] { TextOf(item) }
                : this.selector.SearchItems.Columns.Select(c => Convert.ToString(c.GetValue(item), CultureInfo.CurrentCulture));
            return texts.Any(t => t != null && t.IndexOf(search, StringComparison.CurrentCultureIgnoreCase) >= 0);
        }

        private void AddSourceNodes(TreeNodeCollection nodes, HierarchicalCollection items)
        {
            bool hideChosen = (this.selector.Options & ItemSelectorOptions.HideSingleTargetItems) != 0;
            foreach (HierarchicalCollectionItem item in items)
            {
                bool leaf = item.Children.Count == 0;
                // An invisible presentation hides any item with its subtree; the chosen and search
                // filters apply only to leaves.
                if (item.Presentation != null && !item.Presentation.Visible || (leaf && ((hideChosen && this.IsChosen(item)) || !this.Matches(item))))
                {
                    continue;
                }

                TreeNode node = new TreeNode(TextOf(item)) { Tag = item };
                this.AddSourceNodes(node.Nodes, item.Children);
                // A group is kept only if at least one child survived filtering, so searches never
                // leave empty groups.
                if (leaf || node.Nodes.Count > 0)
                {
                    nodes.Add(node);
                }
            }
        }

        private void ChooseSelected()
        {
            var item = this.sourceTree.SelectedNode == null ? null : this.sourceTree.SelectedNode.Tag as HierarchicalCollectionItem;
            // A group always chooses all its leaves; a single leaf is chosen only when
            // EnableSingle is set.
            if (item == null || (item.Children.Count == 0 && (this.selector.Options & ItemSelectorOptions.EnableSingle) == 0))
            {
                return;
            }

            // The leaves to add are fixed by ToList before the first Add changes the target list
            // and triggers a refill, and leaves already chosen are skipped, so choosing twice adds
            // nothing.
            foreach (HierarchicalCollectionItem leaf in Leaves(item).Where(l => !this.IsChosen(l)).ToList())
            {
                this.selector.TargetItems.Add(leaf.CloneContentOnly());
            }
        }

        private void DropSelected()
        {
            // The selected rows are copied first because each Remove rebuilds the list through the
            // target change handler, which clears these rows.
            foreach (ListViewItem row in this.targetList.SelectedItems.Cast<ListViewItem>().ToList())
            {
                this.selector.TargetItems.Remove((HierarchicalCollectionItem)row.Tag);
            }
        }

        private void MoveSelected(int step)
        {
            // Moving works on exactly one selected row; none or several do nothing.
            if (this.targetList.SelectedItems.Count != 1)
            {
                return;
            }

            var item = (HierarchicalCollectionItem)this.targetList.SelectedItems[0].Tag;
            // A step of -1 moves up and +1 down; moves past either end are ignored.
            int index = this.selector.TargetItems.IndexOf(item) + step;
            if (index < 0 || index >= this.selector.TargetItems.Count)
            {
                return;
            }

            this.selector.TargetItems.Remove(item);
            this.selector.TargetItems.Insert(index, item);
            // The move rebuilt the rows and lost the selection, so the row at the item's new
            // position is selected again.
            this.targetList.Items[index].Selected = true;
        }

        private void ShowStatus()
        {
            // The source count covers every leaf in the source lists, including ones filtered out
            // of the tree. Both counts go to each status format as {0} source and {1} target; with
            // "{0} left, {1} chosen", 5 leaves and 2 chosen show "5 left, 2 chosen". A null format
            // leaves the label empty.
            int sourceCount = this.selector.SourceItems.SelectMany(Leaves).Count();
            int targetCount = this.selector.TargetItems.Count;
            this.sourceStatus.Text = this.selector.SourceStatus == null ? string.Empty : string.Format(CultureInfo.CurrentCulture, this.selector.SourceStatus, sourceCount, targetCount);
            this.targetStatus.Text = this.selector.TargetStatus == null ? string.Empty : string.Format(CultureInfo.CurrentCulture, this.selector.TargetStatus, sourceCount, targetCount);
        }
    }
}
