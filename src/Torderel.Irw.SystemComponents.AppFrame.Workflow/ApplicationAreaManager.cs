using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;
using Torderel.Framework.ActionModel;
using Torderel.Framework.Collections;
using Torderel.Framework.Diagnostics;
using Torderel.Framework.EventModel;
using Torderel.Framework.MicroParts.ItemExplorer;
using Torderel.Framework.PlugInModel;
using Torderel.Framework.PresentationModel;
using Torderel.Framework.PresentationModel.CommandBars;
using Torderel.Framework.PresentationModel.ObjectExplorer;
using Torderel.Framework.ResourceDataModel;
using Torderel.Framework.ServiceModel;
using Torderel.Framework.WorkItemModel;
using Torderel.Framework.Windows.Controls;
using Torderel.Irw.SystemComponents.AppFrame.Interface;
using System;
using Torderel.Irw.Kernel;


namespace Torderel.Irw.SystemComponents.AppFrame.Workflow
{
    /// <summary>
    /// Manager class for application are handling
    /// </summary>
    [Service(typeof(IApplicationAreaManager), AddOnDemand = true)]
    public class ApplicationAreaManager : ServiceBase, IApplicationAreaManager
    {

        #region Members

        /// <summary>
        /// Only OnApplicationAreaSelected changes this value. It is stamped into every item event
        /// the manager raises.
        /// </summary>
        private string currentApplicationAreaKey = string.Empty;

        #endregion
        #region Events

        /// <summary>
        /// Event for select applicaton area 
        /// </summary>
        [EventPublication("topic://Torderel.Irw.Kernel.ApplicationAreaSelect", PublicationScope.Global)]
        public event EventHandler<DataEventArgs<string>> SelectApplicationArea;

        /// <summary>
        /// Occurs when the current application area changed
        /// </summary>
        public event EventHandler CurrentApplicationAreaChanged;

        /// <summary>
        /// Event Before application area expanded
        /// </summary>
        public event EventHandler<ApplicationAreaItemEventArgs> BeforeApplicationAreaItemExpanded;

        /// <summary>
        /// Event after application area item executed
        /// </summary>
        public event EventHandler<ApplicationAreaItemEventArgs> ApplicationAreaItemExecuted;

        /// <summary>
        /// BeforeContextMenuShown event.
        /// </summary>
        public event EventHandler<DataEventArgs<ICommandBarControlTemplate>> BeforeContextMenuShown;

        #endregion Events

        #region Properties

        /// <summary>
        /// Dependency property for IResourceDataManager instance
        /// </summary>
        [ServiceDependency(Type = typeof(IResourceDataManager))]
        public IResourceDataManager ResourceDataManager { get; set; }

        /// <summary>
        /// Dependency property for UIWorkItem instance.
        /// </summary>
        [ServiceDependency(Type = typeof(UIWorkItem))]
        public UIWorkItem WorkItem { get; set; }

        /// <summary>
        /// Gets or sets the presentation manager.
        /// </summary>
        /// <value>The presentation manager.</value>
        [ServiceDependency(Type = typeof(IExtendedPresentationManager))]
        public IExtendedPresentationManager PresentationManager { get; set; }

        /// <summary>
        /// Gets the currently selected key of application area.
        /// </summary>
        /// <value>The currently selected key of application area.</value>
        public string CurrentApplicationArea
        {
            // Holds an empty string until the first area selection arrives.
            get { return this.currentApplicationAreaKey; }
        }
        #endregion Properties

        #region Methodes

        /// <summary>
        /// Sends a broadcast to all application areas to select him self
        /// </summary>
        /// <param name="applicationAreaKey">key of the application area to select</param>
        public void BroadcastSelectApplicationArea(string applicationAreaKey)
        {
            // The broadcast is global. Areas react through the published topic, and the current
            // key changes only when ApplicationAreaSelected comes back.
            Guard.ArgumentNotNullOrEmptyString(applicationAreaKey, "applicationAreaKey");

            Tracer.Information(TraceCategories.Default, "BroadcastSelectApplicationArea {0}", applicationAreaKey);

            // Without subscribers the call only writes a trace line.
            if (SelectApplicationArea != null)
            {
                SelectApplicationArea(this, new DataEventArgs<string>(applicationAreaKey));
            }
        }

        /// <summary>
        /// Determines whether the specified application area key is visible.
        /// </summary>
        /// <param name="applicationAreaKey">key of the application area.</param>
        /// <returns>
        /// 	<c>true</c> if the specified application area key is visible; otherwise, <c>false</c>.
        /// </returns>
        public bool IsApplicationAreaVisible(string applicationAreaKey)
        {
            Guard.ArgumentNotNullOrEmptyString(applicationAreaKey, "applicationAreaKey");

            IWorkItemManager workItemManager = WorkItem.Services.Get<IWorkItemManager>();
            if (workItemManager != null)
            {
                // Each query looks up the explorer work item again by its fixed key. When the work
                // item manager or the explorer is missing, this query returns false.
                ApplicationAreaExplorerWorkItem explorerWorkItem =
                    workItemManager.GetWorkItem(WorkItem, "Torderel.Irw.AppFrame.ApplicationAreaExplorerWorkItem") as ApplicationAreaExplorerWorkItem;
                if (explorerWorkItem != null)
                {
                    return explorerWorkItem.IsApplicationAreaVisible(applicationAreaKey);
                }
            }

            return false;
        }

        /// <summary>
        /// Checks if the application area with the passed key is selected.
        /// </summary>
        /// <param name="applicationAreaKey">The application area key.</param>
        /// <returns>true if the application is selecte otherwise false.</returns>
        public bool IsApplicationAreaSelected(string applicationAreaKey)
        {
            Guard.ArgumentNotNullOrEmptyString(applicationAreaKey, "applicationAreaKey");

            IWorkItemManager workItemManager = WorkItem.Services.Get<IWorkItemManager>();
            if (workItemManager != null)
            {
                ApplicationAreaExplorerWorkItem explorerWorkItem =
                    workItemManager.GetWorkItem(WorkItem, "Torderel.Irw.AppFrame.ApplicationAreaExplorerWorkItem") as ApplicationAreaExplorerWorkItem;
                if (explorerWorkItem != null)
                {
                    return explorerWorkItem.IsApplicationAreaSelected(applicationAreaKey);
                }
            }

            return false;
        }

        /// <summary>
        /// Gets the application area host page.
        /// </summary>
        /// <param name="applicationAreaKey">The application area key.</param>
        /// <returns>The specific <see cref="IObjectExplorerHostPage"/>.</returns>
        public IObjectExplorerHostPage GetApplicationAreaHostPage(string applicationAreaKey)
        {
            Guard.ArgumentNotNullOrEmptyString(applicationAreaKey, "applicationAreaKey");

            IWorkItemManager workItemManager = WorkItem.Services.Get<IWorkItemManager>();
            if (workItemManager != null)
            {
                ApplicationAreaExplorerWorkItem explorerWorkItem =
                    workItemManager.GetWorkItem(WorkItem, "Torderel.Irw.AppFrame.ApplicationAreaExplorerWorkItem") as ApplicationAreaExplorerWorkItem;
                if (explorerWorkItem != null)
                {
                    return explorerWorkItem.GetApplicationAreaHostPage(applicationAreaKey);
                }
            }
            return null;
        }

        /// <summary>
        /// Gets the application area key(s) from the given dynamic item key.
        /// </summary>
        /// <param name="dynamicKey">The dynamic key.</param>
        /// <returns>List of application area keys or empty array, if no key is set.</returns>
        public string[] GetApplicationAreaKeysFromDynamicKey(string dynamicKey)
        {
            // A null or empty dynamic key gives an empty array, never null.
            if (!string.IsNullOrEmpty(dynamicKey))
            {
                IWorkItemManager workItemManager = WorkItem.Services.Get<IWorkItemManager>();
                if (workItemManager != null)
                {
                    ApplicationAreaExplorerWorkItem explorerWorkItem =
                        workItemManager.GetWorkItem(WorkItem, "Torderel.Irw.AppFrame.ApplicationAreaExplorerWorkItem") as ApplicationAreaExplorerWorkItem;
                    if (explorerWorkItem != null)
                    {
                        return explorerWorkItem.GetApplicationAreaKeysFromDynamicKey(dynamicKey);
                    }
                }
            }
            // An empty array is also returned when the explorer work item cannot be found.
            return new string[0];
        }

        /// <summary>
        /// Returns null when the work item manager or the explorer work item is missing.
        /// </summary>
        private ApplicationAreaExplorerWorkItem GetCurrentApplicationAreaWorkItem()
        {
            IWorkItemManager workItemManager = WorkItem.Services.Get<IWorkItemManager>();
            if (workItemManager != null)
            {
                ApplicationAreaExplorerWorkItem explorerWorkItem =
                    workItemManager.GetWorkItem(WorkItem, "Torderel.Irw.AppFrame.ApplicationAreaExplorerWorkItem") as ApplicationAreaExplorerWorkItem;
                if (explorerWorkItem != null)
                {
                    return explorerWorkItem;
                }
            }
            return null;
        }

        /// <summary>
        /// Remove dynamic application area.
        /// </summary>
        /// <param name="dynamicKey">Key of the dynamic application area.</param>
        public void RemoveDynamicApplicationArea(string dynamicKey)
        {
            // A null or empty key, or a missing explorer, is silently ignored.
            if (!string.IsNullOrEmpty(dynamicKey))
            {
                IWorkItemManager workItemManager = WorkItem.Services.Get<IWorkItemManager>();
                if (workItemManager != null)
                {
                    ApplicationAreaExplorerWorkItem explorerWorkItem =
                        workItemManager.GetWorkItem(WorkItem, "Torderel.Irw.AppFrame.ApplicationAreaExplorerWorkItem") as ApplicationAreaExplorerWorkItem;
                    if (explorerWorkItem != null)
                    {
                        explorerWorkItem.RemoveDynamicApplicationArea(dynamicKey);
                    }
                }
            }
        }

        private IItemExplorerWorkItem GetItemExplorerWorkItemPerKey(string applicationAreaKey)
        {
            ApplicationAreaExplorerWorkItem workItem;
            ApplicationAreaCategory category;

            return GetItemExplorerWorkItemPerKey(applicationAreaKey, out workItem, out category);
        }

        /// <summary>
        /// Every item operation goes through here. An area whose item explorer has not been created
        /// yet is selected on the explorer work item first, so that ItemExplorerWorkItem can be
        /// filled in. The property is read again afterwards and may still be null, which callers
        /// treat as "area not available".
        /// </summary>
        private IItemExplorerWorkItem GetItemExplorerWorkItemPerKey(string applicationAreaKey, out ApplicationAreaExplorerWorkItem workItem, out ApplicationAreaCategory category)
        {
            workItem = GetCurrentApplicationAreaWorkItem();
            category = null;
            if (workItem == null)
            {
                return null;
            }
            // Returns null for an unknown area key, and the caller then gets null as well.
            category = workItem.GetApplicationAreaPerKey(applicationAreaKey);
            if (category == null)
            {
                return null;
            }
            if (category.ItemExplorerWorkItem == null)
            {
                // Selecting the area here is a side effect of item operations such as AddItems or
                // ExpandNode, not only of user navigation.
                workItem.SelectApplicationArea(applicationAreaKey);
            }
            return category.ItemExplorerWorkItem;
        }

        private static HierarchicalCollectionItem GetItem(IEnumerable<HierarchicalCollectionItem> explorerItems, String itemKey)
        {
            return GetItemFromHc(explorerItems, itemKey);
        }

        private HierarchicalCollectionItem GetItem(string applicationAreaKey, String itemKey)
        {
            IItemExplorerWorkItem itemExplorerWorkItem = GetItemExplorerWorkItemPerKey(applicationAreaKey);
            if (itemExplorerWorkItem == null)
            {
                return null;
            }
            return ApplicationAreaManager.GetItem(itemExplorerWorkItem.DataItem.DataProvider.ExplorerItems, itemKey);
        }

        /// <summary>
        /// Depth-first, parents before children. The first item whose ActionKey equals itemKey
        /// wins, so duplicate keys further down the tree can never be reached through this lookup.
        /// </summary>
        private static HierarchicalCollectionItem GetItemFromHc(IEnumerable<HierarchicalCollectionItem> explorerItems, String itemKey)
        {
            foreach (HierarchicalCollectionItem explorerItem in explorerItems)
            {
                // Items whose Data is not a HierarchicalItemInfo never match, but their children
                // are still searched.
                var hierarchicalItemInfo = explorerItem.Data as HierarchicalItemInfo;
                if (hierarchicalItemInfo != null && hierarchicalItemInfo.ActionKey == itemKey)
                {
                    return explorerItem;
                }
                HierarchicalCollectionItem explorerChildItem = GetItemFromHc(explorerItem.Children, itemKey);
                if (explorerChildItem != null)
                    return explorerChildItem;
            }

            return null;
        }

        private void AddActionStatusBindingToHierarchicalCollectionItem(HierarchicalCollectionItem hierarchicalCollectionItem, ApplicationAreaItemParams itemParams)
        {
            if (!String.IsNullOrEmpty(itemParams.ItemKey) && !hierarchicalCollectionItem.IsFolder)
            {
                IActionSourceHost actionSourceHost = WorkItem.Services.Get<IActionSourceHost>();

                //get action source (if we do not find one with our name, we add a new one)
                IActionSource actionSource = actionSourceHost.GetActionSource(itemParams.ItemKey) ?? actionSourceHost.AddNewActionSource(itemParams.ItemKey);

                IAction action = actionSourceHost.ActionManager.GetAction(itemParams.ItemKey) ?? actionSourceHost.ActionManager.AddNewAction(itemParams.ItemKey);

                if (itemParams.PerformActionStatusBinding)
                {
                    var actionStatusAdapterHierarchicalItem = new ActionStatusAdapterHierarchicalItem(hierarchicalCollectionItem, action,
                                                                                                      KonfigurationsManagerSetup.DefaultStatusTree, actionSource);

                    // Forces status updates on this source even when the status seems unchanged,
                    // so the bound tree item always follows the action status.
                    actionSource.AlwaysForceActionStatusBindingsUpdate = true;
                    actionSource.AddNewActionStatusBinding(actionStatusAdapterHierarchicalItem);

                    ((IHierarchicalItemInfo)hierarchicalCollectionItem.Data).ActionStatusAdapter = actionStatusAdapterHierarchicalItem;
                }
            }
        }

        private void InternalAddItem(ApplicationAreaItemParams itemParams, ApplicationAreaCategory category, HierarchicalCollectionItem predecessorItem, HierarchicalCollectionItem newItem)
        {
            // The ActionKey of the new item is the ItemKey. This is the key that GetItem,
            // RemoveItem and the tag methods look items up by later.
            var hierarchicalItemInfo = new HierarchicalItemInfo(itemParams.ItemKey, newItem, itemParams.Presentation, category, itemParams.ShowImage);
            hierarchicalItemInfo.Tag = itemParams.ExtendedTag;
            hierarchicalItemInfo.OpenModes = "e";

            newItem.Presentation = itemParams.Presentation;
            newItem.Data = hierarchicalItemInfo;
            newItem.IsFolder = itemParams.IsFolder;
            // Every added item is marked executable, folders included, so executing one raises
            // NodeExecute and ApplicationAreaItemExecuted.
            newItem.Executable = true;

            // The binding is set up before the item is placed in the tree. The called method
            // checks the flag again and also skips folders and items without a key.
            if (itemParams.PerformActionStatusBinding)
            {
                AddActionStatusBindingToHierarchicalCollectionItem(newItem, itemParams);
            }

            // A missing or unknown predecessor key appends the item at the root level of the
            // area's tree.
            if (predecessorItem == null)
            {
                category.ItemExplorerWorkItem.DataItem.DataProvider.ExplorerItems.Add(newItem);
            }
            else
            {
                if (itemParams.AddAsChild)
                {
                    //add children
                    predecessorItem.Children.Add(newItem);
                }
                else
                {
                    //add at requested position
                    var indexOfPredecessor = predecessorItem.Parent.IndexOf(predecessorItem);

                    // just add the item if the predecessor is the last item
                    if (indexOfPredecessor == predecessorItem.Parent.Count)
                    {
                        predecessorItem.Parent.Add(newItem);
                    }
                    else
                    {
                        // Example: a predecessor at index 2 puts the new item at index 3. AddItems
                        // passes the same predecessor for every entry, so A then B end up as
                        // predecessor, B, A.
                        indexOfPredecessor++;
                        predecessorItem.Parent.Insert(indexOfPredecessor, newItem);
                    }
                }
            }
        }

        #region Event Hookups

        /// <summary>
        /// Handles the selection of an application area.
        /// </summary>
        /// <param name="sender">
        /// The sender.
        /// </param>
        /// <param name="e">
        /// The e.
        /// </param>
        [EventSubscription("topic://Torderel.Irw.Kernel.ApplicationAreaSelected", ThreadOption.UserInterface)]
        public void OnApplicationAreaSelected(object sender, DataEventArgs<string> e)
        {
            Guard.ArgumentNotNull(e, "e");
            // The area key is formatted with the invariant culture, so the trace text does not
            // depend on the user's locale.
            Tracer.Information(TraceCategories.Default, string.Format(CultureInfo.InvariantCulture,
                "OnApplicationAreaSelected: newApplicationArea = {0}", e.Data));

            // Reselecting the current area does nothing. The key is stored before the lookup, so
            // an area without an item explorer still becomes current, but no change event is
            // raised for it.
            if (e.Data != this.currentApplicationAreaKey)
            {
                this.currentApplicationAreaKey = e.Data;
                IItemExplorerWorkItem selectedItemExplorerWorkItem = GetItemExplorerWorkItemPerKey(this.currentApplicationAreaKey);
                if (selectedItemExplorerWorkItem == null)
                {
                    return;
                }

                var tree = (ExtendedTree)selectedItemExplorerWorkItem.ItemExplorerSmartPart.ExplorerTree;
                // The handler is removed before it is added, so selecting the same area several
                // times never attaches it twice. The same applies to the handlers below.
                tree.BeforeExpand -= this.TreeBeforeExpand;
                tree.BeforeExpand += this.TreeBeforeExpand;

                //We need this event for calling action
                selectedItemExplorerWorkItem.DataItem.DataProvider.ExplorerItems.NodeExecute -= this.ExplorerItemsNodeExecute;
                selectedItemExplorerWorkItem.DataItem.DataProvider.ExplorerItems.NodeExecute += this.ExplorerItemsNodeExecute;

                selectedItemExplorerWorkItem.ItemExplorerSmartPart.ExplorerCommandBarHost.BeforeContextMenuShowing -=
                    this.ExplorerCommandBarHostBeforeContextMenuShowing;

                selectedItemExplorerWorkItem.ItemExplorerSmartPart.ExplorerCommandBarHost.BeforeContextMenuShowing +=
                    this.ExplorerCommandBarHostBeforeContextMenuShowing;

                // The item explorer work item is subscribed as a WorkItem so that its Terminating
                // event can detach these handlers when it ends.
                WorkItem workItemFromSelectedExplorerWorkItem = (WorkItem)selectedItemExplorerWorkItem;

                workItemFromSelectedExplorerWorkItem.Terminating -= this.ApplicationAreaManager_Terminating;

                workItemFromSelectedExplorerWorkItem.Terminating += this.ApplicationAreaManager_Terminating;

                // Raised only after all handlers are attached to the newly selected area.
                if (this.CurrentApplicationAreaChanged != null)
                {
                    this.CurrentApplicationAreaChanged(this, EventArgs.Empty);
                }
            }
        }

        private void ExplorerCommandBarHostBeforeContextMenuShowing(object sender, DataEventArgs<ICommandBarControlTemplate> e)
        {
            if (this.BeforeContextMenuShown != null)
            {
                this.BeforeContextMenuShown(sender, e);
            }
        }

        private void ExplorerItemsNodeExecute(object sender, CollectionItemExecuteEventArgs e)
        {
            // Assumes every executed node carries a HierarchicalItemInfo, as InternalAddItem
            // always sets.
            var hierarchicalItemInfo = (HierarchicalItemInfo)e.Item.Data;

            // The event carries the area that is current now, together with the item's ActionKey
            // and its extended tag.
            var applicationAreaItemEventArgs = new ApplicationAreaItemEventArgs(this.currentApplicationAreaKey, hierarchicalItemInfo.ActionKey, hierarchicalItemInfo.Tag);

            if (this.ApplicationAreaItemExecuted != null)
            {
                // Passes the original sender on, while the expand event below uses this manager as
                // its sender.
                this.ApplicationAreaItemExecuted(sender, applicationAreaItemEventArgs);
            }
        }

        private void TreeBeforeExpand(object sender, ExtendedTreeCancelEventArgs e)
        {
            // The tree node's Tag is expected to hold the HierarchicalCollectionItem that backs
            // the node.
            var currentItem = (HierarchicalCollectionItem)e.Node.Tag;
            var hierarchicalItemInfo = (HierarchicalItemInfo)currentItem.Data;

            var applicationAreaItemEventArgs = new ApplicationAreaItemEventArgs(this.currentApplicationAreaKey, hierarchicalItemInfo.ActionKey, hierarchicalItemInfo.Tag);

            if (this.BeforeApplicationAreaItemExpanded != null)
            {
                this.BeforeApplicationAreaItemExpanded(this, applicationAreaItemEventArgs);
            }
        }

        /// <summary>
        /// Runs when an item explorer work item terminates. It detaches what
        /// OnApplicationAreaSelected attached, so the manager no longer receives tree, execute or
        /// context-menu events from it.
        /// </summary>
        private void ApplicationAreaManager_Terminating(object sender, CancelEventArgs e)
        {
            var itemExplorerWorkItem = sender as IItemExplorerWorkItem;
            var tree = (ExtendedTree)itemExplorerWorkItem.ItemExplorerSmartPart.ExplorerTree;
            tree.BeforeExpand -= this.TreeBeforeExpand;

            // The collection and the command bar host are checked for null before detaching. The
            // tree is not checked.
            if (itemExplorerWorkItem.DataItem.DataProvider.ExplorerItems != null)
            {
                itemExplorerWorkItem.DataItem.DataProvider.ExplorerItems.NodeExecute -= this.ExplorerItemsNodeExecute;
            }

            if (itemExplorerWorkItem.ItemExplorerSmartPart.ExplorerCommandBarHost != null)
            {
                itemExplorerWorkItem.ItemExplorerSmartPart.ExplorerCommandBarHost.BeforeContextMenuShowing -=
                    this.ExplorerCommandBarHostBeforeContextMenuShowing;
            }
        }

        #endregion EventHooksups

        #region Begin Update

        /// <summary>
        /// Begin updating the application area items
        /// </summary>
        /// <param name="applicationAreaKey">key of the application area</param>
        public void BeginUpdate(string applicationAreaKey)
        {
            IItemExplorerWorkItem currentItemExplorerWorkItem = GetItemExplorerWorkItemPerKey(applicationAreaKey);
            if (currentItemExplorerWorkItem == null)
            {
                return;
            }
            // Must be paired with EndUpdate for the same area key. Both do nothing when the area
            // has no item explorer.
            currentItemExplorerWorkItem.DataItem.DataProvider.ExplorerItems.BeginUpdate();
        }

        #endregion

        #region End Update

        /// <summary>
        /// End updating the application area items
        /// </summary>
        /// <param name="applicationAreaKey">key of the application area</param>
        public void EndUpdate(string applicationAreaKey)
        {
            IItemExplorerWorkItem currentItemExplorerWorkItem = GetItemExplorerWorkItemPerKey(applicationAreaKey);
            if (currentItemExplorerWorkItem == null)
            {
                return;
            }
            currentItemExplorerWorkItem.DataItem.DataProvider.ExplorerItems.EndUpdate();
        }

        #endregion

        #region Expand node

        /// <summary>
        /// Expands the node.
        /// </summary>
        /// <param name="applicationAreaKey">The application area key.</param>
        /// <param name="nodeKey">The node key.</param>
        /// <returns>true if the requested node is expanded otherwise false.</returns>
        public bool ExpandNode(string applicationAreaKey, String nodeKey)
        {
            if (!string.IsNullOrEmpty(applicationAreaKey) && !string.IsNullOrEmpty(nodeKey))
            {
                var explorerItem = this.GetItem(applicationAreaKey, nodeKey);
                if (explorerItem != null)
                {
                    explorerItem.Expanded = true;
                    // Returns the value read back, so this is false if the item did not accept
                    // being expanded.
                    return explorerItem.Expanded;
                }
            }

            return false;
        }

        #endregion

        #region Collapse node

        /// <summary>
        /// Collapses the node.
        /// </summary>
        /// <param name="applicationAreaKey">The application area key.</param>
        /// <param name="nodeKey">The node key.</param>
        /// <returns>
        /// true if the requested node is collapsed otherwise false.
        /// </returns>
        public bool CollapseNode(string applicationAreaKey, String nodeKey)
        {
            if (!string.IsNullOrEmpty(applicationAreaKey) && !string.IsNullOrEmpty(nodeKey))
            {
                var explorerItem = this.GetItem(applicationAreaKey, nodeKey);
                if (explorerItem != null)
                {
                    explorerItem.Expanded = false;
                    // Returns true only when the item reads back as collapsed.
                    return !explorerItem.Expanded;
                }
            }

            return false;
        }

        #endregion

        #region Add Item

        /// <summary>
        /// Adds a menu item to applicationArea.      
        /// </summary>
        /// <param name="applicationAreaKey">key of the application area</param>
        /// <param name="applicationAreaItemParams">The data used to create a menu item.</param>
        /// <param name="predecessorItemKey">predecessor item</param>
        public bool AddItem(String applicationAreaKey, String predecessorItemKey, ApplicationAreaItemParams applicationAreaItemParams)
        {
            return this.AddItems(applicationAreaKey, predecessorItemKey, new[] { applicationAreaItemParams });
        }

        /// <summary>
        /// Adds a menu item to applicationArea.      
        /// </summary>
        /// <param name="applicationAreaKey">key of the application area</param>
        /// <param name="applicationAreaItemParams">The data used to create menu items.</param>
        /// <param name="predecessorItemKey">predecessor item</param>
        public bool AddItems(String applicationAreaKey, String predecessorItemKey, ApplicationAreaItemParams[] applicationAreaItemParams)
        {
            if (applicationAreaItemParams == null)
            {
                // A null array adds nothing and returns false. An empty array still suspends and
                // resumes binding and returns true.
                return false;
            }
            ApplicationAreaExplorerWorkItem workItem;
            ApplicationAreaCategory category;
            IItemExplorerWorkItem itemExplorerWorkItem = GetItemExplorerWorkItemPerKey(applicationAreaKey, out workItem, out category);
            if (itemExplorerWorkItem == null)
            {
                return false;
            }

            HierarchicalCollection explorerItems = itemExplorerWorkItem.DataItem.DataProvider.ExplorerItems;
            // Returns null when no item carries predecessorItemKey, which makes every new item a
            // root item.
            HierarchicalCollectionItem predecessorItem = ApplicationAreaManager.GetItem(explorerItems, predecessorItemKey);

            ((ExtendedTree)itemExplorerWorkItem.ItemExplorerSmartPart.ExplorerTree).SuspendDataBinding();

            //switch off data - events
            itemExplorerWorkItem.DataItem.DataProvider.ExplorerItems.RaiseListChangedEvents = false;

            // Each entry gets its own new item. Entries are added in array order relative to the
            // same predecessor.
            foreach (var itemParams in applicationAreaItemParams)
            {
                var newItem = new HierarchicalCollectionItem(null);

                this.InternalAddItem(itemParams, category, predecessorItem, newItem);
            }

            //switch data - events back on
            itemExplorerWorkItem.DataItem.DataProvider.ExplorerItems.RaiseListChangedEvents = true;


            ((ExtendedTree)itemExplorerWorkItem.ItemExplorerSmartPart.ExplorerTree).ResumeDataBinding();

            return true;
        }

        #endregion

        #region Remove all child items

        /// <summary>
        /// Removes all child items from a given folder.
        /// </summary>
        /// <param name="applicationAreaKey">key of the application area</param>
        /// <param name="nodeKey">folder ActionKey</param>
        /// <returns>true if the all child item are removed otherwise false.</returns>
        public bool RemoveAllChildItems(String applicationAreaKey, String nodeKey)
        {
            if (!string.IsNullOrEmpty(applicationAreaKey) && !string.IsNullOrEmpty(nodeKey))
            {
                HierarchicalCollectionItem explorerItem = this.GetItem(applicationAreaKey, nodeKey);
                if (explorerItem != null && explorerItem.Children != null)
                {
                    // Clears the whole child collection. The item itself stays in place.
                    explorerItem.Children.Clear();
                    return true;
                }
            }
            return false;
        }
        #endregion Remove all child items

        #region Set extended tag

        /// <summary>
        /// Sets the extended tag.
        /// </summary>
        /// <param name="applicationAreaKey">The application area key.</param>
        /// <param name="itemKey">key of the item</param>
        /// <param name="extendedTag">The extended tag.</param>
        /// <returns>true if sets the extended tag successfully otherwise false.</returns>
        public bool SetExtendedTag(string applicationAreaKey, String itemKey, object extendedTag)
        {
            if (!string.IsNullOrEmpty(applicationAreaKey) && !string.IsNullOrEmpty(itemKey))
            {
                HierarchicalCollectionItem explorerItem = this.GetItem(applicationAreaKey, itemKey);
                if (explorerItem != null)
                {
                    var hierarchicalItemInfo = (HierarchicalItemInfo)explorerItem.Data;
                    // Overwrites the tag set from ExtendedTag when the item was added. Null is
                    // accepted.
                    hierarchicalItemInfo.Tag = extendedTag;
                    return true;
                }
            }
            return false;
        }

        #endregion Set extended tag

        #region Get extended tag

        /// <summary>
        /// Gets the extended tag.
        /// </summary>
        /// <param name="applicationAreaKey">The application area key.</param>
        /// <param name="itemKey">key of the item</param>
        /// <returns>The extended tag.</returns>
        public object GetExtendedTag(string applicationAreaKey, String itemKey)
        {
            if (!string.IsNullOrEmpty(applicationAreaKey) && !string.IsNullOrEmpty(itemKey))
            {
                HierarchicalCollectionItem explorerItem = this.GetItem(applicationAreaKey, itemKey);
                if (explorerItem != null)
                {
                    var hierarchicalItemInfo = (HierarchicalItemInfo)explorerItem.Data;
                    return hierarchicalItemInfo.Tag;
                }
            }
            return null;
        }
        #endregion Get extended tag

        #region Remove item

        /// <summary>
        /// Removes an menu item.
        /// </summary>
        /// <param name="applicationAreaKey">key of the application area</param>
        /// <param name="itemKey">key of item to remove</param>
        /// <returns>true if the item is removed otherwise false.</returns>
        public bool RemoveItem(string applicationAreaKey, string itemKey)
        {
            if (!string.IsNullOrEmpty(applicationAreaKey) && !string.IsNullOrEmpty(itemKey))
            {
                HierarchicalCollectionItem explorerItem = this.GetItem(applicationAreaKey, itemKey);
                if ((explorerItem != null) && (explorerItem.Parent != null))
                {
                    // Items without a parent collection cannot be removed this way, and false is
                    // returned for them.
                    return explorerItem.Parent.Remove(explorerItem);
                }
            }
            return false;
        }

        #endregion

        #region Show/Hide item

        /// <summary>
        /// Shows  or hides an item with the specified key and application area.
        /// </summary>
        /// <param name="applicationAreaKey">key of the application area</param>
        /// <param name="itemKey">key of the item to show or hide</param>
        /// <param name="showOrHide">if 'true' then item will be shown and if 'false' then item will be hidden</param>
        /// <returns>true if the item is shown otherwise false.</returns>
        public bool ShowOrHideItem(string applicationAreaKey, string itemKey, bool showOrHide)
        {
            if (!string.IsNullOrEmpty(applicationAreaKey) && !string.IsNullOrEmpty(itemKey))
            {
                HierarchicalCollectionItem explorerItem = this.GetItem(applicationAreaKey, itemKey);
                if (explorerItem != null)
                {
                    var hierarchicalItemInfo = (HierarchicalItemInfo)explorerItem.Data;
                    hierarchicalItemInfo.Visible = showOrHide;
                    // Returns true whenever the visibility reads back as requested, so a
                    // successful hide also returns true.
                    if (hierarchicalItemInfo.Visible == showOrHide)
                    {
                        return true;
                    }
                }
            }
            return false;
        }

        #endregion
        #endregion Methodes
    }
}
