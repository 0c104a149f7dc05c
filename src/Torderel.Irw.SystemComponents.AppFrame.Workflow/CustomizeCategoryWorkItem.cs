/*
 * Runs a customizing dialog in which the user builds a category's navigation tree by copying
 * entries from two source trees into an item explorer. Run copies the given collection into the
 * item explorer, starts two background workers that build the source trees, and shows the dialog.
 * One tree comes from the navigation categories and the other from the main menu command bar, both
 * filtered to the actions in TreeCustomizableActions. Selection handlers on both source trees and
 * on the item explorer keep the selected and itemExplorerSelected fields current, and Add, the
 * Tree.* action targets and their status handlers all read those two fields. Search hides
 * non-matching leaves in whichever source tree is current (the main menu tree once loaded, then
 * whatever TabChanged supplies). Ok stores the item explorer's items as the result and closes the
 * shell.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;
using Torderel.Framework;
using Torderel.Framework.ActionModel;
using Torderel.Framework.Collections;
using Torderel.Framework.Diagnostics;
using Torderel.Framework.EventModel;
using Torderel.Framework.MicroParts.ItemExplorer;
using Torderel.Framework.ObjectBuilder;
using Torderel.Framework.PresentationModel;
using Torderel.Framework.PresentationModel.CommandBars;
using Torderel.Framework.PresentationModel.SmartParts;
using Torderel.Framework.PresentationModel.Workspaces;
using Torderel.Framework.ServiceModel;
using Torderel.Framework.WorkItemModel;
using Torderel.Irw.Kernel;
using Torderel.Irw.SystemComponents.AppFrame.Interface;
using Torderel.Irw.SystemComponents.AppFrame.InternalShares;
using Torderel.Irw.SystemComponents.AppFrame.Workflow.Properties;
using Torderel.Framework.Windows.Controls;

namespace Torderel.Irw.SystemComponents.AppFrame.Workflow
{
    /// <summary>
    /// The ActionTarget and ActionStatus methods of this class are picked up by the action manager
    /// when UpdateActions registers this work item's routes, so the Tree.* commands of the item
    /// explorer's menus land here.
    /// </summary>
    [WorkItem("Torderel.Irw.AppFrame.CustomizeCategoryWorkItem")]
    [ActionContext("WorkItem")]
    public class CustomizeCategoryWorkItem : WorkItemBase, ICustomizeCategoryWorkItem
    {
        /// <summary>
        /// SDI Workspace
        /// </summary>
        private IWorkspace workspace;

        /// <summary>
        /// Instance of SmartPart used to handle Hosts.
        /// </summary>
        private ISmartPart customizeCategorySmartPart;

        /// <summary>
        /// Used to register this work item's action routes and to re-query command status whenever
        /// the item explorer's selection or order changes.
        /// </summary>
        private readonly IActionManager actionManager;

        /// <summary>
        /// Holds the injected service cast to its internal interface; its TreeCustomizableActions
        /// dictionary decides which actions may appear in either source tree.
        /// </summary>
        private readonly IKonfigurationsManagerInternal konfigurationsManager;

        /// <summary>
        /// Supplies the item explorer child work item in RunItemExplorer.
        /// </summary>
        private readonly IWorkItemManager workItemManager;

        /// <summary>
        /// Builds the main menu source tree off the UI thread; its completed handler publishes the
        /// tree and hooks its selection.
        /// </summary>
        private readonly BackgroundWorker workerMainMenu;

        /// <summary>
        /// Builds the navigation category source tree off the UI thread from
        /// availableNavigationCategories.
        /// </summary>
        private readonly BackgroundWorker workerTree;

        /// <summary>
        /// Source tree that Search filters: set to the main menu tree when that worker completes
        /// and replaced by each TabChanged event; null until one of those happens.
        /// </summary>
        private HierarchicalCollection actualHc;

        /// <summary>
        /// Set by Run before workerTree starts and read by WorkerTreeDoWork on the worker thread.
        /// </summary>
        private IDictionary<string, ApplicationAreaCategory> availableNavigationCategories;

        /// <summary>
        /// Main menu source tree, kept so Dispose can unhook its SelectionChanged handler.
        /// </summary>
        private HierarchicalCollection hcMainMenu;

        /// <summary>
        /// Navigation category source tree, kept so Dispose can unhook its SelectionChanged
        /// handler.
        /// </summary>
        private HierarchicalCollection hcTree;

        /// <summary>
        /// Selected node of the item explorer, or null when nothing is selected; it decides where
        /// Add and Tree.NewFolder insert and which Tree.* commands are enabled.
        /// </summary>
        private HierarchicalCollectionItem itemExplorerSelected;

        /// <summary>
        /// Assigned only in Ok, so it stays null unless the user confirmed.
        /// </summary>
        private HierarchicalCollection result;

        /// <summary>
        /// Last node reported by either source tree's SelectionChanged, whatever its selected
        /// state; Add copies it.
        /// </summary>
        private HierarchicalCollectionItem selected;

        /// <summary>
        /// Becomes true once the tree context menu has been pruned by CustomizeContextMenu.
        /// </summary>
        private bool treeContextMenuInit;

        /// <summary>
        /// Becomes true once the tree node context menu has been pruned; together with the flag
        /// above it ends the pruning.
        /// </summary>
        private bool treeNodeContextMenuInit;

        /// <summary>
        /// Gets the item explorer work item.
        /// </summary>
        /// <value>The item explorer work item.</value>
        public IItemExplorerWorkItem ItemExplorerWorkItem { get; private set; }

        /// <summary>
        /// Initializes a new instance of the <see cref="CustomizeCategoryWorkItem"/> class.
        /// </summary>
        /// <param name="konfigurationsManager">The Customize Manager.</param>
        /// <param name="workItemManager">The work item manager.</param>
        /// <param name="actManager">The act manager.</param>
        [InjectionConstructor]
        public CustomizeCategoryWorkItem(
            [ServiceDependency] IKonfigurationsManager konfigurationsManager,
            [ServiceDependency] IWorkItemManager workItemManager,
            [ServiceDependency] IActionManager actManager)
        {
            // The injected service must also implement IKonfigurationsManagerInternal, otherwise
            // this cast throws InvalidCastException while the work item is built.
            this.konfigurationsManager = (IKonfigurationsManagerInternal) konfigurationsManager;
            this.workItemManager = workItemManager;

            this.actionManager = actManager;

            // Each worker is wired once here and started once in Run; starting a BackgroundWorker
            // again while it is still busy throws InvalidOperationException.
            this.workerTree = new BackgroundWorker();
            this.workerTree.DoWork += this.WorkerTreeDoWork;
            this.workerTree.RunWorkerCompleted += this.WorkerTreeRunWorkerCompleted;

            // Completed handlers of a BackgroundWorker are raised through the synchronization
            // context captured at start, so when Run is called on the UI thread they write State
            // and hook events on that thread.
            this.workerMainMenu = new BackgroundWorker();
            this.workerMainMenu.DoWork += this.WorkerMainMenuDoWork;
            this.workerMainMenu.RunWorkerCompleted += this.WorkerMainMenuRunWorkerCompleted;
        }

        /// <summary>
        /// Releases unmanaged and - optionally - managed resources.
        /// </summary>
        /// <param name="disposing"><c>true</c> to release both managed and unmanaged resources; <c>false</c> to release only unmanaged resources.</param>
        protected override void Dispose(bool disposing)
        {
            // Handlers are unhooked only on explicit disposal and only once, so the item explorer
            // collection and the source trees stop calling into this work item.
            if (disposing && !this.IsDisposed)
            {
                this.customizeCategorySmartPart = null;
                this.availableNavigationCategories = null;

                if (this.ItemExplorerWorkItem != null)
                {
                    // Every link in the chain is checked before unhooking so that disposal does
                    // not throw when any of them is null.
                    if (this.ItemExplorerWorkItem.DataItem != null && this.ItemExplorerWorkItem.DataItem.DataProvider != null && this.ItemExplorerWorkItem.DataItem.DataProvider.ExplorerItems != null)
                    {
                        this.ItemExplorerWorkItem.DataItem.DataProvider.ExplorerItems.SelectionChanged -= this.ItemExplorerSelectionChanged;
                    }

                    this.ItemExplorerWorkItem = null;
                }

                this.workspace = null;

                if (this.hcTree != null)
                {
                    this.hcTree.SelectionChanged -= this.HcTreeSelectionChanged;
                }

                if (this.hcMainMenu != null)
                {
                    this.hcMainMenu.SelectionChanged -= this.CollectionSelectionChanged;
                }

                // The workers are disposed here but the handlers wired in the constructor are left
                // attached.
                this.workerMainMenu.Dispose();
                this.workerTree.Dispose();
            }

            // The base class is called on every path, including repeated and finalizer calls.
            base.Dispose(disposing);
        }

        /// <summary>
        /// Runs the customize category.
        /// </summary>
        /// <param name="collection">The collection.</param>
        /// <param name="currentCategory">The current category.</param>
        /// <param name="availableCategories">The available categories.</param>
        /// <returns>The result.</returns>
        HierarchicalCollection ICustomizeCategoryWorkItem.Run(
            HierarchicalCollection collection,
            ApplicationAreaCategory currentCategory,
            IDictionary<string, ApplicationAreaCategory> availableCategories)
        {
            // Only currentCategory is checked; availableCategories is stored as given and first
            // read later by WorkerTreeDoWork.
            Guard.ArgumentNotNull(currentCategory, "currentCategory");
            this.availableNavigationCategories = availableCategories;

            this.OnRunStarted();

            Tracer.Information(TraceCategories.Default, "CustomizeCategoryWorkItem: RunCustomizeCategory");

            // The dialog shell; Ok later casts it to IShellWorkspace to close it.
            this.workspace = this.CreateSdiWorkspace("Torderel.Irw.AppFrame.CustomizeCategoryWorkspace");

            // The same string serves as both identifier and type name of the smart part, and this
            // work item is passed as its owner.
            this.customizeCategorySmartPart =
                this.SmartPartManager.AddNewSmartPart(
                    "Torderel.Irw.SystemComponents.AppFrame.InternalShares.CustomizeCategorySmartPart",
                    "Torderel.Irw.SystemComponents.AppFrame.InternalShares.CustomizeCategorySmartPart", this);

            // Looked up by name in this work item's Workspaces; RunItemExplorer shows the item
            // explorer inside it.
            IWorkspace explorerWorkspace =
                this.Workspaces.Get(
                    "Torderel.Irw.AppFrame.InternalShares.CustomizeCategoryItemExplorerWorkspace");

            // The category's host page text is published in State under the key Category.
            State["Category"] = currentCategory.ObjectExplorerHostPage.Text;
            // The item explorer is filled with a copy of collection before either worker starts.
            this.RunItemExplorer(explorerWorkspace, collection);

            // Both source trees are built in parallel; until their completed handlers run, State
            // has no tree data and selected and actualHc remain null.
            this.workerTree.RunWorkerAsync();
            this.workerMainMenu.RunWorkerAsync();

            // Shows the smart part in the SDI workspace.
            this.workspace.Show(this.customizeCategorySmartPart);

            // Returns the result field as it stands when Show returns; only Ok assigns it, so a
            // dialog closed another way yields null.
            return this.result;
        }

        /// <summary>
        /// Runs the item explorer.
        /// </summary>
        /// <param name="itemExplorerWorkspace">The item explorer workspace.</param>
        /// <param name="hc">The hc.</param>
        private void RunItemExplorer(IWorkspace itemExplorerWorkspace, IEnumerable<HierarchicalCollectionItem> hc)
        {
            // The item explorer is obtained from the work item manager with this work item as
            // parent; the cast requires the returned object to implement IItemExplorerWorkItem.
            this.ItemExplorerWorkItem =
                (IItemExplorerWorkItem) this.workItemManager.GetWorkItem(
                    this,
                    typeof (IItemExplorerWorkItem));

            // Enables the context menu, the select column, reordering and folder creation in the
            // item explorer.
            this.ItemExplorerWorkItem.Options =
                ItemExplorerOptions.HasContextMenu |
                ItemExplorerOptions.ShowSelectActionColumn |
                ItemExplorerOptions.CanOrderItems |
                ItemExplorerOptions.NewFolder;

            // Drag and drop is vetoed for drops onto leaves by the static handler below.
            this.ItemExplorerWorkItem.ItemExplorerDragDropped += ItemExplorerWorkItemItemExplorerDragDropping;

            // The copy into ExplorerItems happens before SelectionChanged is hooked, so selection
            // changes raised while filling are not handled here.
            CopyHc(hc, this.ItemExplorerWorkItem.DataItem.DataProvider.ExplorerItems);

            this.ItemExplorerWorkItem.DataItem.DataProvider.ExplorerItems.SelectionChanged += this.ItemExplorerSelectionChanged;

            // Shown in the explorer workspace; the Activating hook added afterwards sets up action
            // routes and context menu pruning each time it activates.
            this.ItemExplorerWorkItem.Run(itemExplorerWorkspace);

            ((WorkItem) this.ItemExplorerWorkItem).Activating += OnItemExplorerWorkItemActivating;
        }

        /// <summary>
        /// Cancels a drop whose position is On a non-folder item, so entries can only be nested
        /// inside folders; for example dropping onto leaf Print with position On is refused, while
        /// other positions relative to Print are left as they are.
        /// </summary>
        private static void ItemExplorerWorkItemItemExplorerDragDropping(object sender, ItemExplorerActionCancelEventArgs e)
        {
            if (!e.TargetPositionItem.IsFolder && e.ItemPosition == ItemPosition.On)
            {
                e.Cancel = true;
            }
        }

        /// <summary>
        /// Builds a source tree from the command bar named by shellConstant: one top-level item per
        /// control that has a presentation and at least one customizable action below it. Example:
        /// a menu holding Open (customizable) and Exit (not) becomes one item with the single child
        /// Open; a menu with neither is dropped. An empty collection comes back when there is no
        /// command bar manager or no standard host.
        /// </summary>
        private HierarchicalCollection GetHcFromAppFrame(string shellConstant)
        {
            // A missing command bar manager leaves the collection empty instead of throwing.
            ICommandBarManager cbManager = Services.Get<ICommandBarManager>();
            HierarchicalCollection hc = new HierarchicalCollection();

            if (cbManager != null)
            {
                ICommandBarHost host = cbManager.GetHost("Torderel.Irw.StandardCommandBarHost", RootWorkItem);

                if (host != null)
                {
                    ICommandBar commandBar = host.GetCommandBar(shellConstant);

                    foreach (ICommandBarControl ctrl in commandBar.Controls)
                    {
                        // The item is created with hc as its owner but is only added when its
                        // control qualifies below.
                        HierarchicalCollectionItem item = new HierarchicalCollectionItem(hc);

                        // The presentation is looked up by the control template's key; controls
                        // without one are skipped along with their subtree.
                        IPresentation presentation = PresentationManager.GetPresentation(ctrl.ControlTemplate.Key, this);

                        if (presentation != null)
                        {
                            CustomizePresentation cp =
                                new CustomizePresentation(presentation.Key)
                                    {
                                        ActionKey = presentation.Key,
                                        Text = presentation.Text,
                                        Visible = presentation.Visible,
                                        ResourceDataHandlerRef =
                                            presentation.ResourceDataHandlerRef
                                    };


                            // CopyCtToHc fills the item's children and returns true only when a
                            // customizable leaf was found in that subtree.
                            if (CopyCtToHc(ctrl.ControlTemplate, item.Children))
                            {
                                item.Presentation = cp;
                                hc.Add(item);
                            }
                        }
                    }
                }
            }

            return hc;
        }

        /// <summary>
        /// Handles the Activating event of the item explorer work item.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="System.ComponentModel.CancelEventArgs"/> instance containing the event data.</param>
        private void OnItemExplorerWorkItemActivating(object sender, CancelEventArgs e)
        {
            ((ExtendedTree) this.ItemExplorerWorkItem.ItemExplorerSmartPart.ExplorerTree).LocalUpdateActionRoutes = true;

            // Removing before adding keeps exactly one subscription no matter how often Activating
            // fires; after both menus are pruned the handler detaches itself and, if re-added
            // here, returns at once.
            this.ItemExplorerWorkItem.ItemExplorerSmartPart.ExplorerCommandBarHost.BeforeContextMenuShowing -= this.OnItemExplorerCommandBarHostBeforeContextMenuShowing;
            this.ItemExplorerWorkItem.ItemExplorerSmartPart.ExplorerCommandBarHost.BeforeContextMenuShowing += this.OnItemExplorerCommandBarHostBeforeContextMenuShowing;

            // Routes are refreshed before querying status so the explorer's commands reflect the
            // current selection.
            this.UpdateActions();
            this.actionManager.QueryStatus(this);
        }

        /// <summary>
        /// Updates the action target and status routes of the explorer tree, the item explorer and this work item.
        /// </summary>
        private void UpdateActions()
        {
            // Registers action targets and status handlers in turn for the explorer tree, the item
            // explorer and this work item.
            this.actionManager.UpdateActionTargetRoutes(this.ItemExplorerWorkItem.ItemExplorerSmartPart.ExplorerTree);
            this.actionManager.UpdateActionStatusRoutes(this.ItemExplorerWorkItem.ItemExplorerSmartPart.ExplorerTree);
            this.actionManager.UpdateActionTargetRoutes(this.ItemExplorerWorkItem);
            this.actionManager.UpdateActionStatusRoutes(this.ItemExplorerWorkItem);
            this.actionManager.UpdateActionTargetRoutes(this);
            this.actionManager.UpdateActionStatusRoutes(this);
        }

        /// <summary>
        /// Handles the BeforeContextMenuShowing event of the itemExplorerCommandBarHost control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="Torderel.Framework.EventModel.DataEventArgs&lt;Torderel.Framework.PresentationModel.CommandBars.ICommandBarControlTemplate&gt;"/> instance containing the event data.</param>
        private void OnItemExplorerCommandBarHostBeforeContextMenuShowing(object sender, DataEventArgs<ICommandBarControlTemplate> e)
        {
            // Once both tree menus have been pruned nothing is left to do.
            if (this.treeContextMenuInit && this.treeNodeContextMenuInit)
            {
                return;
            }

            // Removes the blocked Tree.* entries from the menu that is about to show.
            CustomizeContextMenu(this.ItemExplorerWorkItem, e.Data);

            // The pruned menu's commands need fresh routes and status before it appears.
            this.UpdateActions();
            this.actionManager.QueryStatus(this);

            // Only these two menu names set a flag; any other menu is pruned on every showing.
            if (e.Data.Name == "Torderel.Framework.Windows.Controls.TreeContextMenu")
            {
                this.treeContextMenuInit = true;
            }
            else if (e.Data.Name == "Torderel.Framework.Windows.Controls.TreeNodeContextMenu")
            {
                this.treeNodeContextMenuInit = true;
            }

            // With both menus pruned the handler unhooks itself so later showings cost nothing.
            if (this.treeContextMenuInit && this.treeNodeContextMenuInit)
            {
                this.ItemExplorerWorkItem.ItemExplorerSmartPart.ExplorerCommandBarHost.BeforeContextMenuShowing -= this.OnItemExplorerCommandBarHostBeforeContextMenuShowing;
            }
        }

        /// <summary>
        /// Removes from template every child control whose key CheckContextMenuItem rejects;
        /// nothing happens when the work item, its smart part or its command bar host is null.
        /// </summary>
        private static void CustomizeContextMenu(IItemExplorerWorkItem workItem, ICommandBarControlTemplate template)
        {
            if (workItem != null
                && workItem.ItemExplorerSmartPart != null
                && workItem.ItemExplorerSmartPart.ExplorerCommandBarHost != null)
            {
                // The children are copied into an array first because removing from the live
                // collection while enumerating it would break the enumeration.
                ICommandBarControlTemplate[] list = new ICommandBarControlTemplate[template.ControlTemplates.Count];
                template.ControlTemplates.CopyTo(list, 0);

                foreach (ICommandBarControlTemplate ctrl in list)
                {
                    // The Contains check avoids removing a control that is already gone from the
                    // collection.
                    if (!CheckContextMenuItem(ctrl.Key) && template.ControlTemplates.Contains(ctrl))
                    {
                        template.RemoveControlTemplate(ctrl);
                    }
                }
            }
        }

        /// <summary>
        /// Returns false for the twelve listed Tree.* keys so they are removed from the menus, and
        /// true for every other key, including null and empty keys.
        /// </summary>
        private static bool CheckContextMenuItem(string key)
        {
            if (!string.IsNullOrEmpty(key))
            {
                if (key == "Tree.NewLeaf"
                    || key == "Tree.Copy"
                    || key == "Tree.Cut"
                    || key == "Tree.Paste"
                    || key == "Tree.VisibilityDialog"
                    || key == "Tree.Sheet"
                    || key == "Tree.Settings"
                    || key == "Tree.Reset"
                    || key == "Tree.Hide"
                    || key == "Tree.CopyTo"
                    || key == "Tree.MoveTo"
                    || key == "Tree.Execute")
                {
                    return false;
                }
            }

            return true;
        }

        /// <summary>
        /// Deep copies the item tree original into copy; each copy gets a new UniqueKey and a
        /// visible CustomizePresentation built from the item's presentation. The action key comes
        /// from an existing CustomizePresentation; otherwise it is the presentation's key, with
        /// open mode and force image taken from a HierarchicalItemInfo presentation when there is
        /// one.
        /// </summary>
        private void CopyHc(IEnumerable<HierarchicalCollectionItem> original, HierarchicalCollection copy)
        {
            foreach (HierarchicalCollectionItem item in original)
            {
                HierarchicalCollectionItem child;
                
                // Only the content is cloned; children are added by the recursive call at the end
                // of the loop.
                child = item.CloneContentOnly();
                child.IsFolder = item.IsFolder;

                // A new key keeps the copy from sharing its identity with the source item.
                child.UniqueKey = Guid.NewGuid();
                child.Expanded = item.Expanded;

                // Visible is forced to true, so items hidden in the source appear in the explorer.
                CustomizePresentation cp = new CustomizePresentation(child.Presentation.Key)
                                               {
                                                   Text = child.Presentation.Text,
                                                   Image = child.Presentation.Image,
                                                   Hint = child.Presentation.Hint,
                                                   ResourceDataHandlerRef = child.Presentation.ResourceDataHandlerRef,
                                                   Visible = true
                                               };
                
                // An item that already carries a CustomizePresentation keeps its action key, open
                // mode and forced image unchanged.
                CustomizePresentation cp2 = item.Presentation as CustomizePresentation;
                if (cp2 != null)
                {
                    cp.ActionKey = cp2.ActionKey;
                    cp.OpenMode = cp2.OpenMode;
                    cp.ForceImage = cp2.ForceImage;
                }              
                else
                {
                    HierarchicalItemInfo preExploreItem = item.Presentation as HierarchicalItemInfo;
                    if (preExploreItem != null)
                    {
                        cp.OpenMode = preExploreItem.OpenModes;
                        cp.ForceImage = preExploreItem.ForceImage;
                    }
                    cp.ActionKey = item.Presentation.Key;
                }

                child.Presentation = cp;
                copy.Add(child);

                if (item.Children.Count > 0)
                {
                    item.IsFolder = true;
                }

                // Children are copied into the child's own collection, preserving the hierarchy.
                CopyHc(item.Children, child.Children);
            }
        }

        /// <summary>
        /// Builds a filtered copy of a category's standard items, keeping an item when its
        /// HierarchicalItemInfo data names an action in TreeCustomizableActions, or when a
        /// descendant was kept. Returns true once a kept leaf or a non-empty subtree was found at
        /// this level. Example: folder F (no info) holding customizable leaf A and non-customizable
        /// B yields F with child A and returns true; a folder holding only B is left out.
        /// </summary>
        private bool CopyHcFilter(IEnumerable<HierarchicalCollectionItem> original, HierarchicalCollection copy)
        {
            IDictionary<string, CustomizeItem> customizedCategory = this.konfigurationsManager.TreeCustomizableActions;

            bool nonempty = false;

            foreach (HierarchicalCollectionItem item in original)
            {
                // Data is cleared on the clone; the info it held is copied into the
                // CustomizePresentation below instead.
                HierarchicalCollectionItem child = item.CloneContentOnly();
                child.Data = null;

                IPresentation presentation;

                HierarchicalItemInfo hInfo = item.Data as HierarchicalItemInfo;

                if (hInfo != null)
                {
                    // The current presentation for the action key is preferred, falling back to
                    // the item's own presentation when none is registered.
                    presentation = this.PresentationManager.GetPresentation(hInfo.ActionKey, this);
                    if (presentation == null)
                    {
                        presentation = item.Presentation;
                    }
                }
                else
                {
                    presentation = item.Presentation;
                }

                CustomizePresentation cp =
                        new CustomizePresentation(presentation.Key)
                            {
                                Text = presentation.Text,
                                Visible = presentation.Visible,
                                ActionKey = presentation.Key,
                                ResourceDataHandlerRef = presentation.ResourceDataHandlerRef
                            };

                child.Presentation = cp;

                bool elementAdded = false;

                // Only customizable actions bring over open mode and forced image from the item
                // info.
                if (hInfo != null && customizedCategory.ContainsKey(hInfo.ActionKey))
                {
                    cp.OpenMode = hInfo.OpenModes;
                    cp.ForceImage = hInfo.ForceImage;
                    copy.Add(child);
                    elementAdded = true;

                    // A kept item with children counts as a hit only through its children, handled
                    // below.
                    if (item.Children.Count == 0)
                    {
                        nonempty = true;
                    }
                }

                // Recursion fills the child's collection even when the child itself has not been
                // added yet.
                bool elementChildAdded = this.CopyHcFilter(item.Children, child.Children);

                // A subtree with hits forces its parent into the copy, unless it was already added
                // above.
                if (elementChildAdded)
                {
                    if (!elementAdded)
                    {
                        copy.Add(child);
                    }

                    nonempty = true;
                }
                else if (!nonempty)
                {
                    // Clears the partial subtree of an item without hits, as long as no earlier
                    // sibling produced a hit.
                    child.Children.Clear();
                }
            }

            return nonempty;
        }

        /// <summary>
        /// Same filtering as CopyHcFilter but over command bar control templates, keyed by control
        /// key, with open mode taken from the matching CustomizeItem. Controls without a
        /// presentation are skipped together with their subtree. Example: a template with
        /// customizable leaf Save and uncustomizable Exit adds only Save and returns true.
        /// </summary>
        private bool CopyCtToHc(ICommandBarControlTemplate ct, HierarchicalCollection copy)
        {
            IDictionary<string, CustomizeItem> customizedCategory = this.konfigurationsManager.TreeCustomizableActions;

            bool nonempty = false;

            foreach (ICommandBarControlTemplate ctrl in ct.ControlTemplates)
            {
                HierarchicalCollectionItem item = new HierarchicalCollectionItem(copy);

                IPresentation presentation = this.PresentationManager.GetPresentation(ctrl.Key, this);

                if (presentation != null)
                {
                    CustomizePresentation cp =
                        new CustomizePresentation(presentation.Key)
                            {
                                Text = presentation.Text,
                                Visible = presentation.Visible,
                                ActionKey = presentation.Key,
                                ResourceDataHandlerRef = presentation.ResourceDataHandlerRef
                            };

                    item.Presentation = cp;

                    // A customizable control is added directly; the Contains check below keeps it
                    // from being added a second time.
                    if (customizedCategory.ContainsKey(ctrl.Key))
                    {
                        copy.Add(item);
                        cp.OpenMode = customizedCategory[ctrl.Key].OpenModes;

                        // Only a customizable leaf marks this level as non-empty by itself.
                        if (ctrl.ControlTemplates.Count == 0)
                        {
                            nonempty = true;
                        }
                    }

                    // Descendants are collected into the item's children whether or not the item
                    // itself was added.
                    bool elementAdded = this.CopyCtToHc(ctrl, item.Children);

                    if (elementAdded)
                    {
                        if (!copy.Contains(item))
                        {
                            copy.Add(item);
                        }

                        nonempty = true;
                    }
                    else if (!nonempty)
                    {
                        // Clears the partial subtree of a control without hits, as long as nothing
                        // earlier at this level produced a hit.
                        item.Children.Clear();
                    }
                }
            }

            return nonempty;
        }

        /// <summary>
        /// Sets Visible on every node of hc: a node without children is shown when its text
        /// contains the search text, compared lowercase in the current culture; a node with
        /// children is shown and expanded only when some descendant matched. Example: searching pr
        /// below File with leaves Print and Open shows Print, hides Open, shows and expands File.
        /// An empty search matches every leaf.
        /// </summary>
        private bool SearchRecursive(IEnumerable<HierarchicalCollectionItem> hc, string search)
        {
            bool elementAddedAtAll = false;

            foreach (HierarchicalCollectionItem item in hc)
            {
                if (item.Children.Count > 0)
                {
                    bool elementAdded = this.SearchRecursive(item.Children, search);

                    if (elementAdded)
                    {
                        elementAddedAtAll = true;
                        item.Presentation.Visible = true;
                        item.Expanded = true;
                    }
                    else
                    {
                        item.Presentation.Visible = false;
                        item.Expanded = false;
                    }
                }
                else
                {
                    // Nodes with no children, including empty folders, are matched on their own
                    // text.
                    string s1 = item.Presentation.Text.ToLower(System.Globalization.CultureInfo.CurrentCulture);
                    string s2 = search.ToLower(System.Globalization.CultureInfo.CurrentCulture);
                    if (s1.Contains(s2))
                    {
                        elementAddedAtAll = true;
                        item.Presentation.Visible = true;
                    }
                    else
                    {
                        item.Presentation.Visible = false;
                    }
                }
            }

            return elementAddedAtAll;
        }

        /// <summary>
        /// Copies into target only the visible nodes of hc with fresh keys, so entries hidden by
        /// Search are not added; a hidden node's whole subtree is skipped.
        /// </summary>
        private void RecursiveAdd(IEnumerable<HierarchicalCollectionItem> hc, HierarchicalCollection target)
        {
            foreach (HierarchicalCollectionItem item in hc)
            {
                if (item.Presentation.Visible)
                {
                    HierarchicalCollectionItem child = item.CloneContentOnly();
                    child.UniqueKey = Guid.NewGuid();

                    target.Add(child);

                    this.RecursiveAdd(item.Children, child.Children);
                }
            }
        }

        /// <summary>
        /// Events the Tab Changed.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="hc">The hc.</param>
        [EventSubscription("Torderel.Irw.SystemComponents.AppFrame.CustomizeCategoryTabChanged", ThreadOption = ThreadOption.UserInterface)]
        public void TabChanged(object sender, DataEventArgs<HierarchicalCollection> hc)
        {
            // The tab's collection becomes the tree Search works on.
            Guard.ArgumentNotNull(hc, "hc");
            this.actualHc = hc.Data;
        }

        /// <summary>
        /// Events the OK.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The <see cref="System.EventArgs"/> instance containing the event data.</param>
        [EventSubscription("Torderel.Irw.SystemComponents.AppFrame.CustomizeCategoryOk", ThreadOption = ThreadOption.UserInterface)]
        public void Ok(object sender, EventArgs e)
        {
            // The result is the explorer's own collection, not a copy, so later edits to it remain
            // visible to the caller.
            this.result = this.ItemExplorerWorkItem.DataItem.DataProvider.ExplorerItems;
            // Closing the shell ends the dialog that Run showed.
            this.PresentationManager.CloseShell((IShellWorkspace) this.workspace);
        }

        /// <summary>
        /// Events the Search.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The string.</param>
        [EventSubscription("Torderel.Irw.SystemComponents.AppFrame.CustomizeCategorySearch", ThreadOption = ThreadOption.UserInterface)]
        public void Search(object sender, DataEventArgs<string> e)
        {
            Guard.ArgumentNotNull(e, "e");
            // Only visibility flags change; the Boolean result is not needed.
            this.SearchRecursive(this.actualHc, e.Data);
        }

        /// <summary>
        /// Adds the selected item to the item explorer.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The <see cref="System.EventArgs"/> instance containing the event data.</param>
        [EventSubscription("Torderel.Irw.SystemComponents.AppFrame.CustomizeCategoryAdd", ThreadOption = ThreadOption.UserInterface)]
        public void Add(object sender, EventArgs e)
        {
            // Adds a copy of the last source selection, with its visible descendants, to the item
            // explorer: at the root when nothing is selected there, inside the selected folder, or
            // right after the selected leaf in its parent. The selected node itself is copied even
            // if Search hid it.
            if (this.selected != null)
            {
                HierarchicalCollectionItem item = this.selected.CloneContentOnly();
                item.UniqueKey = Guid.NewGuid();

                if (this.itemExplorerSelected == null)
                {
                    this.ItemExplorerWorkItem.DataItem.DataProvider.ExplorerItems.Add(item);
                    this.RecursiveAdd(this.selected.Children, item.Children);
                }
                else if (this.itemExplorerSelected.IsFolder)
                {
                    this.itemExplorerSelected.Children.Add(item);
                    this.RecursiveAdd(this.selected.Children, item.Children);
                }
                else
                {
                    // Example: a selected leaf at index 2 of five siblings receives the new item
                    // at index 3.
                    int index = this.itemExplorerSelected.Parent.IndexOf(this.itemExplorerSelected);
                    if (this.itemExplorerSelected.Parent.Count > index)
                    {
                        this.itemExplorerSelected.Parent.Insert(index + 1, item);
                    }
                    else
                    {
                        this.itemExplorerSelected.Parent.Add(item);
                    }

                    this.RecursiveAdd(this.selected.Children, item.Children);
                }
            }
        }

        private void WorkerTreeRunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            // The navigation tree is published in State for the smart part; unlike the main menu
            // tree it becomes the search target only through TabChanged.
            this.hcTree = (HierarchicalCollection) e.Result;
            this.hcTree.SelectionChanged += this.HcTreeSelectionChanged;
            this.State["ExtendedTreeDataSourceTree"] = this.hcTree;
        }

        /// <summary>
        /// Runs on a worker thread: creates one top-level item per category titled with its host
        /// page text and fills it with that category's filtered standard items.
        /// </summary>
        private void WorkerTreeDoWork(object sender, DoWorkEventArgs e)
        {
            HierarchicalCollection outhc = new HierarchicalCollection();

            foreach (ApplicationAreaCategory ct in this.availableNavigationCategories.Values)
            {
                HierarchicalCollectionItem item = new HierarchicalCollectionItem(outhc);

                // The category node's presentation has a null key and no action key, and only
                // carries the title.
                CustomizePresentation cp =
                    new CustomizePresentation(null) {Text = ct.ObjectExplorerHostPage.Text};

                item.Presentation = cp;

                outhc.Add(item);

                // The Boolean result is ignored, so a category with no customizable items still
                // appears as an empty node.
                this.CopyHcFilter(ct.StandardItems, item.Children);
            }

            e.Result = outhc;
        }

        private void WorkerMainMenuRunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            // The as cast leaves State, actualHc and hcMainMenu null when the worker produced no
            // collection, and then no handler is hooked.
            State["ExtendedTreeDataSourceMainMenu"] = e.Result as HierarchicalCollection;
            // The main menu tree becomes the initial target of Search.
            actualHc = hcMainMenu = e.Result as HierarchicalCollection;

            if (hcMainMenu != null)
            {
                hcMainMenu.SelectionChanged += this.CollectionSelectionChanged;
            }
        }

        /// <summary>
        /// Builds the source tree from the standard menu bar on a worker thread.
        /// </summary>
        private void WorkerMainMenuDoWork(object sender, DoWorkEventArgs e)
        {
            HierarchicalCollection hc =
                this.GetHcFromAppFrame("Torderel.Irw.StandardMenuBar");

            e.Result = hc;
        }

        /// <summary>
        /// Both source trees feed the same field, so the last selection in either tree is what Add
        /// copies.
        /// </summary>
        private void CollectionSelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            this.selected = e.Source;
        }

        private void HcTreeSelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            this.selected = e.Source;
        }

        /// <summary>
        /// A deselect event clears the field, and a status query follows so the Tree.* commands
        /// follow the new selection.
        /// </summary>
        private void ItemExplorerSelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (e.Source.Selected)
            {
                this.itemExplorerSelected = e.Source;
            }
            else
            {
                this.itemExplorerSelected = null;
            }

            this.actionManager.QueryStatus(this);
        }

        /// <summary>
        /// Creates the new folder presentation.
        /// </summary>
        /// <param name="item">The item.</param>
        public static void CreateNewFolderPresentation(HierarchicalCollectionItem item)
        {
            // Turns item into a folder with a new GUID string as both key and action key and the
            // localized new folder text.
            Guard.ArgumentNotNull(item, "item");

            CustomizePresentation cp =
                new CustomizePresentation(Guid.NewGuid().ToString());
            cp.ActionKey = cp.Key;
            cp.Text = Resource.NewFolder;
            cp.Visible = true;

            item.IsFolder = true;
            
            item.Presentation = cp;
        }

        /// <summary>
        /// Called when <see cref="IActionManager.UpdateActionTargetRoutes"/> is called and action manager has found [ActionTarget("Tree.NewFolder")] field or property.
        /// </summary>
        [ActionTarget("Tree.NewFolder")]
        public void OnActionTargetAddNewFolder()
        {
            HierarchicalCollectionItem item;

            // The new folder goes into the selected folder; otherwise it is appended at the root,
            // including when a leaf is selected.
            if (this.itemExplorerSelected != null && this.itemExplorerSelected.IsFolder)
            {
                item = new HierarchicalCollectionItem(this.itemExplorerSelected.Children);
                   
                CreateNewFolderPresentation(item);

                this.itemExplorerSelected.Children.Add(item);
            }
            else
            {
                item = new HierarchicalCollectionItem(this.ItemExplorerWorkItem.DataItem.DataProvider.ExplorerItems);

                CreateNewFolderPresentation(item);

                this.ItemExplorerWorkItem.DataItem.DataProvider.ExplorerItems.Add(item);
            }

            item.IsFolder = true;
            // Editing starts at once so the user can name the folder.
            this.ItemExplorerWorkItem.ItemExplorerSmartPart.BeginEdit(item);
        }

        /// <summary>
        /// Called when <see cref="IActionManager.UpdateActionTargetRoutes"/> is called and action manager has found [ActionTarget("Tree.Rename")] field or property.
        /// </summary>
        [ActionTarget("Tree.Rename")]
        public void OnActionTargetRename()
        {
            // Only folders can be renamed; other selections are ignored.
            if (this.itemExplorerSelected != null && this.itemExplorerSelected.IsFolder)
            {
                this.ItemExplorerWorkItem.ItemExplorerSmartPart.BeginEdit(this.itemExplorerSelected);
            }
        }

        /// <summary>
        /// Called when <see cref="IActionManager.UpdateActionTargetRoutes"/> is called and action manager has found [ActionTarget("Tree.MoveUp")] field or property.
        /// </summary>
        [ActionTarget("Tree.MoveUp")]
        public void OnActionTargetMoveUp()
        {
            // Looks up the non-public instance method MoveItemsOneStep on the item explorer's
            // runtime type and passes true to move up; when the method is not found nothing moves,
            // but the status is still refreshed.
            var x = this.ItemExplorerWorkItem.GetType().GetMethod("MoveItemsOneStep",  System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance);
            if (x != null)
            {
                x.Invoke(this.ItemExplorerWorkItem ,new object[] { true });
            }
            this.actionManager.QueryStatus(this);
        }

        /// <summary>
        /// Called when <see cref="IActionManager.UpdateActionTargetRoutes"/> is called and action manager has found [ActionTarget("Tree.MoveDown")] field or property.
        /// </summary>
        [ActionTarget("Tree.MoveDown")]
        public void OnActionTargetMoveDown()
        {
            // Same reflective call as for moving up, passing false to move down.
            var x = this.ItemExplorerWorkItem.GetType().GetMethod("MoveItemsOneStep", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance);
            if (x != null)
            {
                x.Invoke(this.ItemExplorerWorkItem, new object[] { false });
            }
            this.actionManager.QueryStatus(this);
        }

        /// <summary>
        /// Called when <see cref="IActionManager.UpdateActionTargetRoutes"/> is called and action manager has found [ActionTarget("Tree.Delete")] field or property.
        /// </summary>
        [ActionTarget("Tree.Delete")]
        public void OnActionTargetDelete()
        {
            // After RemoveItem the item that took the deleted one's index, its former next
            // sibling, is selected. Example: deleting index 1 of three selects the old index 2;
            // deleting the last item leaves no sibling selected.
            if (this.itemExplorerSelected != null)
            {
                HierarchicalCollection parent = this.itemExplorerSelected.Parent;

                int index = parent.IndexOf(this.itemExplorerSelected);

                this.ItemExplorerWorkItem.RemoveItem(this.itemExplorerSelected);

                if (index < parent.Count)
                {
                    parent[index].Selected = true;
                }
            }
        }

        /// <summary>
        /// Called when <see cref="IActionManager.UpdateActionStatusRoutes"/> is called and action manager has found [ActionStatus("Tree.NewFolder")] field or property.
        /// </summary>
        /// <param name="status">The status query result.</param>
        [ActionStatus("Tree.NewFolder")]
        public void OnActionStatusNewFolder(CommandStatusQueryResult status)
        {
            // New folder is offered when nothing is selected in the explorer or a folder is
            // selected; a null status is ignored.
            if (status != null)
            {   
                if (this.itemExplorerSelected == null || this.itemExplorerSelected.IsFolder)
                {
                    status.Visible = true;
                    status.Executable = true;
                }
                else
                {
                    status.Visible = false;
                    status.Executable = false;
                }
            }
        }

        /// <summary>
        /// Called when <see cref="IActionManager.UpdateActionStatusRoutes"/> is called and action manager has found [ActionStatus("Tree.Rename")] field or property.
        /// </summary>
        /// <param name="status">The status query result.</param>
        [ActionStatus("Tree.Rename")]
        public void OnActionStatusRename(CommandStatusQueryResult status)
        {
            // Rename is shown and enabled only for a selected folder.
            if (this.itemExplorerSelected != null && this.itemExplorerSelected.IsFolder)
            {
                status.Visible = true;
                status.Executable = true;
            }
            else
            {
                status.Visible = false;
                status.Executable = false;
            }
        }

        /// <summary>
        /// Called when <see cref="IActionManager.UpdateActionStatusRoutes"/> is called and action manager has found [ActionStatus("Tree.MoveUp")] field or property.
        /// </summary>
        /// <param name="status">The status query result.</param>
        [ActionStatus("Tree.MoveUp")]
        public void OnActionStatusMoveUpStatus(CommandStatusQueryResult status)
        {
            // With a selection, the command is shown and enablement comes from the item explorer's
            // MoveItemUpPossible.
            if (this.itemExplorerSelected != null)
            {
                status.Visible = true;
                status.Executable = this.ItemExplorerWorkItem.ControlData.MoveItemUpPossible;
            }
            else
            {
                status.Visible = false;
                status.Executable = false;
            }
        }

        /// <summary>
        /// Called when <see cref="IActionManager.UpdateActionStatusRoutes"/> is called and action manager has found [ActionStatus("Tree.MoveDown")] field or property.
        /// </summary>
        /// <param name="status">The status query result.</param>
        [ActionStatus("Tree.MoveDown")]
        public void OnActionStatusMoveDownStatus(CommandStatusQueryResult status)
        {
            // With a selection, the command is shown and enablement comes from the item explorer's
            // MoveItemDownPossible.
            if (this.itemExplorerSelected != null)
            {
                status.Visible = true;
                status.Executable = this.ItemExplorerWorkItem.ControlData.MoveItemDownPossible;
            }
            else
            {
                status.Visible = false;
                status.Executable = false;
            }
        }

        /// <summary>
        /// Called when <see cref="IActionManager.UpdateActionStatusRoutes"/> is called and action manager has found [ActionStatus("Tree.Delete")] field or property.
        /// </summary>
        /// <param name="status">The status query result.</param>
        [ActionStatus("Tree.Delete")]
        public void OnActionStatusDelete(CommandStatusQueryResult status)
        {
            // Delete is available for any selected item, leaf or folder.
            if (this.itemExplorerSelected != null)
            {
                status.Visible = true;
                status.Executable = true;
            }
            else
            {
                status.Visible = false;
                status.Executable = false;
            }
        }
    }
}
