/*
 * Collects tree-item status adapters per tree and applies their staged statuses in one batch once
 * the Windows Forms application has been idle a set number of times. Add files an adapter under
 * its category's tree and hooks Application.Idle. OnApplicationIdle counts idle events up to
 * UpdateCounter; Update then unhooks the handler, resets the count and runs UpdateDelayed, unless
 * updates are suspended. UpdateDelayed calls each pending adapter's UpdateDelayed, recomputes
 * folder visibility over the explorer item collection, and empties all lists.
 * CheckExecutionAllowed lets callers gate execution of an adapter that is still pending on its
 * staged executable flag. All state is static and shared by all callers.
 */
namespace Torderel.Irw.SystemComponents.AppFrame.Workflow
{
    using Torderel.Framework.Collections;
    using Torderel.Framework.Diagnostics.RealTimeTracing;
    using Torderel.Framework.Windows.Controls;
    using Infragistics.Win.UltraWinTree;
    using System;
    using System.Collections.Generic;
    using System.Windows.Forms;
    using Torderel.Irw.Kernel;

    internal static class DelayedTreeStatusAdapterUpdater
    {
        /// <summary>
        /// Pending adapters are kept per tree, and each list holds an adapter at most once. The
        /// lists and the dictionary are cleared after each batch.
        /// </summary>
        private static readonly Dictionary<ExtendedTree, List<ActionStatusAdapterHierarchicalItem>> UpdateDictionary = new Dictionary<ExtendedTree, List<ActionStatusAdapterHierarchicalItem>>();

        /// <summary>
        /// Counts idle events since the last batch or resume and is compared with UpdateCounter.
        /// </summary>
        private static int idleCount;

        /// <summary>
        /// While this is set, Update does nothing. The idle handler stays hooked and the pending
        /// adapters are kept for a later batch.
        /// </summary>
        private static bool isSuspendUpdateActive;

        /// <summary>
        /// Gets or sets a value indicating whether [enabled].
        /// </summary>
        /// <value><c>true</c> if [enabled]; otherwise, <c>false</c>.</value>
        public static bool Enabled { get; set; }

        /// <summary>
        /// Gets or sets the update counter.
        /// </summary>
        /// <value>The update counter.</value>
        public static int UpdateCounter { get; set; }

        /// <summary>
        /// Gets a value indicating whether this instance is suspend update active.
        /// </summary>
        /// <value>
        ///   <c>true</c> if this instance is suspend update active; otherwise, <c>false</c>.
        /// </value>
        public static bool IsSuspendUpdateActive
        {
            get
            {
                return isSuspendUpdateActive;
            }
        }

        /// <summary>
        /// Sets, if the update will be suspended. The update is not postponed.
        /// If the update is suspended the delayed adapters will be not updated.
        /// </summary>
        public static void SuspendUpdate()
        {
            // Leaves the idle handler hooked. Each idle event at the threshold then calls Update,
            // which returns without work until ResumeUpdate.
            isSuspendUpdateActive = true;
        }

        /// <summary>
        /// Resumes the update.
        /// </summary>
        /// <param name="updateImmediately">if set to <c>true</c> [update immediatly].</param>
        public static void ResumeUpdate(bool updateImmediately)
        {
            isSuspendUpdateActive = false;

            // When updateImmediately is false, pending adapters wait for the next idle event that
            // reaches the threshold.
            if (updateImmediately)
            {
                Update();
            }
        }

        /// <summary>
        /// Add a ActionStatusAdapterHierarchicalItem object for updating on application idle.
        /// </summary>
        /// <param name="adapter">The adapter.</param>
        public static void Add(ActionStatusAdapterHierarchicalItem adapter)
        {
            if (adapter != null)
            {
                // Adapters whose category has no tree are ignored.
                if (adapter.HierarchicalItemInfo.Category.Tree != null)
                {
                    if (!UpdateDictionary.ContainsKey(adapter.HierarchicalItemInfo.Category.Tree))
                    {
                        UpdateDictionary.Add(adapter.HierarchicalItemInfo.Category.Tree, new List<ActionStatusAdapterHierarchicalItem>());
                    }

                    if (!UpdateDictionary[adapter.HierarchicalItemInfo.Category.Tree].Contains(adapter))
                    {
                        // Unhooking before hooking keeps a single subscription however many
                        // adapters are added. It only happens when the adapter is actually new to
                        // its tree's list.
                        Application.Idle -= OnApplicationIdle;
                        Application.Idle += OnApplicationIdle;
                        UpdateDictionary[adapter.HierarchicalItemInfo.Category.Tree].Add(adapter);
                    }
                }
            }
        }

        /// <summary>
        /// Remove the given ActionStatusAdapterHierarchicalItem object from update dictionary.
        /// </summary>
        /// <param name="adapter">The adapter.</param>
        public static void Remove(ActionStatusAdapterHierarchicalItem adapter)
        {
            // Removing leaves the tree's list, possibly empty, and the idle handler in place. An
            // empty list is skipped in the batch.
            if (adapter != null)
            {
                if (adapter.HierarchicalItemInfo.Category.Tree != null)
                {
                    if (UpdateDictionary.ContainsKey(adapter.HierarchicalItemInfo.Category.Tree) 
                        && UpdateDictionary[adapter.HierarchicalItemInfo.Category.Tree].Contains(adapter))
                    {
                        UpdateDictionary[adapter.HierarchicalItemInfo.Category.Tree].Remove(adapter);
                    }
                }
            }
        }

        /// <summary>
        /// Determines whether the executuion the specified adapter is allowed.
        /// </summary>
        /// <param name="adapter">The adapter.</param>
        /// <returns>
        /// 	<c>true</c> if the specified adapter is executable; otherwise, <c>false</c>.
        /// </returns>
        internal static bool CheckExecutionAllowed(ActionStatusAdapterHierarchicalItem adapter)
        {
            // Null, treeless and non-pending adapters are allowed. Only an adapter still waiting
            // in a list is gated by its staged executable flag.
            if (adapter != null)
            {
                if (adapter.HierarchicalItemInfo.Category.Tree != null)
                {
                    if (UpdateDictionary.ContainsKey(adapter.HierarchicalItemInfo.Category.Tree))
                    {
                        var list = UpdateDictionary[adapter.HierarchicalItemInfo.Category.Tree];

                        if (list != null && list.Contains(adapter))
                        {
                            return adapter.CanExecuteAfterDelayUpdate();
                        }
                    }
                }
            }

            return true;
        }

        private static void OnApplicationIdle(
                                               object sender, 
                                               EventArgs e)
        {
            // The batch runs on the idle event after UpdateCounter increments. For example, with
            // UpdateCounter 2 the count goes 0 to 1, then 1 to 2, and the third idle event runs
            // Update.
            if (idleCount == UpdateCounter)
            {
                Update();
            }
            else
            {
                idleCount++;
            }
        }

        private static void Update()
        {
            if (!IsSuspendUpdateActive)
            {
                // The handler is unhooked before applying, so only a later Add hooks it again for
                // the next batch.
                Application.Idle -= OnApplicationIdle;
                idleCount = 0;
                UpdateDelayed();
            }
        }

        private static void UpdateDelayed()
        {
            try
            {
                using (TraceScope updateDelayedTreeTraceScope = new TraceScope(TracingOpcodes.UpdateDelayedTree, "IdleCounter " + UpdateCounter, null))
                {
                    foreach (KeyValuePair<ExtendedTree, List<ActionStatusAdapterHierarchicalItem>> pair in UpdateDictionary)
                    {
                        if (pair.Value.Count > 0)
                        {
                            var tree = pair.Key.NativeObject as UltraTree;

                            if (tree != null)
                            {
                                var endUpdate = false;
                                // Painting is suspended only for more than five pending items and
                                // only if the tree is not already updating. EndUpdate sits in
                                // finally, so the tree is not left suspended if an adapter throws.
                                if (!tree.IsUpdating && pair.Value.Count > 5)
                                {
                                    endUpdate = true;
                                    tree.BeginUpdate();
                                }

                                try
                                {
                                    updateDelayedTreeTraceScope.ExtraTrace(pair.Key.Name + " Count: " + pair.Value.Count);

                                    HierarchicalCollection collection = null;

                                    foreach (ActionStatusAdapterHierarchicalItem actionStatusAdapterHierarchicalItem
                                        in pair.Value)
                                    {
                                        if (collection == null)
                                        {
                                            // The explorer collection is taken from the first
                                            // adapter, and that one collection is used for the
                                            // whole tree's visibility pass.
                                            collection =
                                                actionStatusAdapterHierarchicalItem.HierarchicalItemInfo.Category
                                                    .ItemExplorerWorkItem.DataItem.DataProvider.
                                                    ExplorerItems;
                                        }

                                        actionStatusAdapterHierarchicalItem.UpdateDelayed();
                                    }

                                    if (collection != null)
                                    {
                                        // Folder visibility is recomputed after all item statuses
                                        // are applied, so it reflects the new item visibility.
                                        UpdateTreeNodes(collection);
                                    }
                                }
                                finally
                                {
                                    if (endUpdate)
                                    {
                                        // The tree is not redrawn when it is hidden or not placed
                                        // on a form.
                                        var redraw = true;
                                        var form = tree.FindForm();
                                        if (!tree.Visible || form == null)
                                        {
                                            redraw = false;
                                        }

                                        tree.EndUpdate(redraw);
                                    }
                                }
                            }

                            // The list is cleared even when the native object is not an UltraTree,
                            // so those adapters are dropped without being applied.
                            pair.Value.Clear();
                        }
                    }

                    // The dictionary is cleared after the loop, because clearing it during the
                    // foreach would invalidate the enumeration.
                    UpdateDictionary.Clear();
                    updateDelayedTreeTraceScope.Done();
                }
            }
            catch (InvalidOperationException ex)
            {
                // The exception is traced and swallowed. Since the handler is already unhooked and
                // the dictionary was not cleared, unprocessed entries wait until a later Add hooks
                // the handler again.
                RealTimeTraceHelpers.DumpException(ex);
            }
        }

        /// <summary>
        /// Only the top-level items are handled directly: a parent gets its visibility from
        /// VisibleChildNodesExists, and an empty folder is hidden. Leaf items that are not folders
        /// are left unchanged, and cast or setter exceptions are swallowed per item.
        /// </summary>
        private static void UpdateTreeNodes(IEnumerable<HierarchicalCollectionItem> hierarchicalCollection)
        {
            if (hierarchicalCollection != null)
            {
                foreach (HierarchicalCollectionItem item in hierarchicalCollection)
                {
                    if (item.Children.Count > 0)
                    {
                        try
                        {
                            ((HierarchicalItemInfo)item.Data).Visible = VisibleChildNodesExists(item);                            
                        }
                        catch (Exception)
                        {
                        }
                    }
                    else
                    {
                        if (item.IsFolder)
                        {
                            try
                            {
                                ((HierarchicalItemInfo)item.Data).Visible = false;
                            }
                            catch (Exception)
                            {
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Recursively sets each nested parent visible exactly when its subtree has a visible
        /// non-folder leaf, hides empty folders, and reports whether such a leaf exists. For
        /// example, if folder A holds folder B with one visible leaf and an empty folder C, then B
        /// is made visible, C is hidden and the call for A returns true.
        /// </summary>
        private static bool VisibleChildNodesExists(HierarchicalCollectionItem parentItem)
        {
            bool visibleChildNodesExists = false;

            if (parentItem != null && parentItem.Children.Count > 0)
            {
                foreach (var item in parentItem.Children)
                {
                    if (item.Children.Count > 0)
                    {
                        bool innerVisibleChildNodesExists = VisibleChildNodesExists(item);

                        if (!visibleChildNodesExists)
                        {
                            if (innerVisibleChildNodesExists)
                            {
                                visibleChildNodesExists = true;
                            }
                        }

                        try
                        {
                            ((HierarchicalItemInfo)item.Data).Visible = innerVisibleChildNodesExists;
                        }
                        catch (Exception)
                        {
                        }
                    }

                    // Only leaves count here, because nested parents were already handled above. A
                    // visible empty folder is hidden and does not count, while a visible
                    // non-folder leaf makes the result true.
                    if (item.Children.Count == 0 && ((HierarchicalItemInfo)item.Data).Visible)
                    {
                        if (item.IsFolder)
                        {
                            try
                            {
                                ((HierarchicalItemInfo)item.Data).Visible = false;
                            }
                            catch (Exception)
                            {
                            }
                        }
                        else
                        {
                            visibleChildNodesExists = true;
                        }
                    }
                }
            }

            return visibleChildNodesExists;
        }
    }
}
