/*
 * Owns the selector's source, target and search lists and the view over them, and shows that view
 * in the workspace given to Run. Run stores the options before creating the view, whose
 * constructor reads them, then starts the work item; OnRunStarted shows the view and raises
 * SmartPartReady. Every change to the target list is reported as TargetChange and redrawn on the
 * view, so callers change TargetItems rather than the view. Termination closes and disposes the
 * view, after which the update methods do nothing.
 */
using System;
using System.ComponentModel;
using Torderel.Framework.PresentationModel;
using Torderel.Framework.PresentationModel.Workspaces;
using Torderel.Framework.WorkItemModel;

namespace Torderel.Framework.MicroParts.ItemSelector
{
    /// <summary>
    ///     The work item of the item selector: it owns the lists and shows its view in the workspace it runs in.
    /// </summary>
    [WorkItem("Torderel.Framework.MicroParts.ItemSelector.ItemSelectorWorkItem")]
    public class ItemSelectorWorkItem : UIWorkItem, IItemSelectorWorkItem, IItemSelectorData, IItemSelectorDataProvider
    {
        private readonly ItemSelectorCollection sourceItems = new ItemSelectorCollection();
        private readonly ItemSelectorCollection targetItems = new ItemSelectorCollection();
        private readonly ItemSelectorCollection searchItems = new ItemSelectorCollection();
        private ItemSelectorSmartPart smartPart;
        private IWorkspace workspace;

        /// <summary>
        ///     Creates the work item with empty lists.
        /// </summary>
        public ItemSelectorWorkItem()
        {
            // Subscribed for the whole life of the work item, so target changes made before Run
            // still raise TargetChange, even though no view exists to redraw.
            this.targetItems.ListChanged += this.OnTargetItemsListChanged;
        }

        /// <inheritdoc />
        public event EventHandler SmartPartReady;

        /// <inheritdoc />
        public event EventHandler<ItemSelectorCollectionChangeEventArgs> TargetChange;

        /// <inheritdoc />
        public string SettingsKey { get; set; }

        /// <inheritdoc />
        public ItemSelectorOptions Options { get; set; }

        /// <inheritdoc />
        public IItemSelectorData DataItem
        {
            get { return this; }
        }

        /// <inheritdoc />
        public string SearchText { get; set; }

        /// <inheritdoc />
        public string SourceHeader { get; set; }

        /// <inheritdoc />
        public string TargetHeader { get; set; }

        /// <inheritdoc />
        public string SourceStatus { get; set; }

        /// <inheritdoc />
        public string TargetStatus { get; set; }

        /// <inheritdoc />
        public IItemSelectorDataProvider DataProvider
        {
            get { return this; }
        }

        /// <inheritdoc />
        public ItemSelectorCollection SourceItems
        {
            get { return this.sourceItems; }
        }

        /// <inheritdoc />
        public ItemSelectorCollection TargetItems
        {
            get { return this.targetItems; }
        }

        /// <inheritdoc />
        public ItemSelectorCollection SearchItems
        {
            get { return this.searchItems; }
        }

        /// <inheritdoc />
        public void Run(IWorkspace workspace, ItemSelectorOptions options, string smartPartKey)
        {
            this.workspace = workspace;
            this.Options = options;
            // The view is named by SettingsKey when one is set, and otherwise by the key it is
            // added under.
            this.smartPart = new ItemSelectorSmartPart(this) { Name = this.SettingsKey ?? smartPartKey };
            this.SmartParts.Add(this.smartPart, smartPartKey);
            // Run leads to OnRunStarted, which needs the workspace and view stored above.
            this.Run();
        }

        /// <inheritdoc />
        public void DoUpdateSourceUserInterface()
        {
            // Does nothing before Run or after termination, when there is no view.
            if (this.smartPart != null)
            {
                this.smartPart.FillSource();
            }
        }

        /// <inheritdoc />
        public void DoUpdateTargetUserInterface()
        {
            if (this.smartPart != null)
            {
                this.smartPart.FillTarget();
            }
        }

        /// <inheritdoc />
        protected override void OnRunStarted()
        {
            base.OnRunStarted();
            // Without a view and a workspace, SmartPartReady is never raised.
            if (this.smartPart == null || this.workspace == null)
            {
                return;
            }

            // The view is shown before SmartPartReady, so handlers can rely on it being on screen.
            this.workspace.Show(this.smartPart);
            EventHandler handler = this.SmartPartReady;
            if (handler != null)
            {
                handler(this, EventArgs.Empty);
            }
        }

        /// <inheritdoc />
        protected override void OnTerminated()
        {
            if (this.smartPart != null)
            {
                // The view is closed only if the workspace still holds it, so one already closed
                // elsewhere is not closed twice.
                if (this.workspace != null && this.workspace.SmartParts.Contains(this.smartPart))
                {
                    this.workspace.Close(this.smartPart);
                }

                this.smartPart.Dispose();
                // Clearing the field turns later update calls and list changes into no-ops instead
                // of touching a disposed control.
                this.smartPart = null;
            }

            base.OnTerminated();
        }

        private void OnTargetItemsListChanged(object sender, ListChangedEventArgs e)
        {
            EventHandler<ItemSelectorCollectionChangeEventArgs> handler = this.TargetChange;
            if (handler != null)
            {
                // Only added and changed entries pass the item at NewIndex, as that index names an
                // item in the list; other changes pass null.
                bool hasItem = e.ListChangedType == ListChangedType.ItemAdded || e.ListChangedType == ListChangedType.ItemChanged;
                handler(this, new ItemSelectorCollectionChangeEventArgs(e.ListChangedType, hasItem ? this.targetItems[e.NewIndex] : null));
            }

            if (this.smartPart != null)
            {
                // Every target change redraws the target side, and with HideSingleTargetItems the
                // source tree as well.
                this.smartPart.FillTarget();
            }
        }
    }
}
