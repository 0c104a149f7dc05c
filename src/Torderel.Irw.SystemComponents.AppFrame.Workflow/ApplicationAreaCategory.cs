/*
 * Holds the parts that make up one application area category: its key and dynamic key, customize
 * mode, item explorer work item, object explorer page, workspace and standard items collection.
 * All values come from the constructor, and only ItemExplorerWorkItem can be replaced afterwards.
 * Tree follows the chain from the work item to its explorer tree on each read. Dispose tears down
 * and clears the standard items and then drops the object references.
 */
using System;
using Torderel.Framework.Collections;
using Torderel.Framework.MicroParts.ItemExplorer;
using Torderel.Framework.PresentationModel.ObjectExplorer;
using Torderel.Framework.PresentationModel.Workspaces;
using Torderel.Framework.Windows.Controls;

namespace Torderel.Irw.SystemComponents.AppFrame.Workflow
{
    internal sealed class ApplicationAreaCategory : IDisposable
    {
        public ApplicationAreaCategory(string key, string dynamicKey, CustomizeMode customizeMode, IItemExplorerWorkItem itemExplorerWorkItem,
                                       IObjectExplorerHostPage objectExplorerHostPage, IWorkspace workspace, HierarchicalCollection standardItems)
        {
            Key = key;
            DynamicKey = dynamicKey;
            this.CustomizeMode = customizeMode;
            ItemExplorerWorkItem = itemExplorerWorkItem;
            ObjectExplorerHostPage = objectExplorerHostPage;
            Workspace = workspace;
            StandardItems = standardItems;
        }

        public string Key { get; private set; }

        public string DynamicKey { get; private set; }

        public CustomizeMode CustomizeMode { get; private set; }

        /// <summary>
        /// This is the only property with a public setter, and Tree reads it again on every access,
        /// so replacing it changes what Tree returns.
        /// </summary>
        public IItemExplorerWorkItem ItemExplorerWorkItem { get; set; }

        public IObjectExplorerHostPage ObjectExplorerHostPage { get; private set; }

        public IWorkspace Workspace { get; private set; }

        public HierarchicalCollection StandardItems { get; private set; }

        public ExtendedTree Tree
        {
            get
            {
                // Each link in the chain is checked, so a missing smart part or tree gives null
                // instead of throwing. The 'as' cast also gives null when the tree is not an
                // ExtendedTree.
                if (ItemExplorerWorkItem != null && ItemExplorerWorkItem.ItemExplorerSmartPart != null &&
                    ItemExplorerWorkItem.ItemExplorerSmartPart.ExplorerTree != null)
                {
                    return ItemExplorerWorkItem.ItemExplorerSmartPart.ExplorerTree as ExtendedTree;
                }
                return null;
            }
        }

        #region IDisposable Members

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        private void Dispose(bool disposing)
        {
            // The IsDisposed check makes a second Dispose call do nothing.
            if (disposing && !IsDisposed)
            {
                if (StandardItems != null)
                {
                    // Teardown runs before Clear, while the items are still in the collection.
                    ApplicationAreaExplorerWorkItem.TearDownHierarchicalCollection(StandardItems);
                    StandardItems.Clear();
                    StandardItems = null;
                }

                // After these references are cleared, Tree returns null. Key, DynamicKey and
                // CustomizeMode keep their values.
                ItemExplorerWorkItem = null;
                Workspace = null;
                ObjectExplorerHostPage = null;
                IsDisposed = true;
            }
        }

        public bool IsDisposed { get; private set; }

        #endregion
    }
}
