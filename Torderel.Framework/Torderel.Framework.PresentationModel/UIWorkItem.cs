using System;
using System.Threading;
using Torderel.Framework.PresentationModel.SmartParts;
using Torderel.Framework.PresentationModel.Workspaces;
using Torderel.Framework.WorkItemModel;

namespace Torderel.Framework.PresentationModel
{
    /// <summary>
    /// A work item with a user interface: it holds smart parts and workspaces.
    /// </summary>
    public class UIWorkItem : WorkItem
    {
        private readonly ReaderWriterLockSlim presentationLock = new ReaderWriterLockSlim(LockRecursionPolicy.SupportsRecursion);

        /// <summary>
        /// Initializes a new instance.
        /// </summary>
        public UIWorkItem()
        {
            this.SmartParts = new KeyedItemCollection<object>();
            this.Workspaces = new KeyedItemCollection<IWorkspace>(() => this.Parent is UIWorkItem ? ((UIWorkItem)this.Parent).Workspaces : null);
        }

        /// <summary>Gets the smart parts (the controls) of the work item by key.</summary>
        public KeyedItemCollection<object> SmartParts { get; private set; }

        /// <summary>Gets the workspaces of the work item by key; a key not found here is looked up in the parent work items.</summary>
        public KeyedItemCollection<IWorkspace> Workspaces { get; private set; }

        /// <summary>Gets the smart part manager of the services.</summary>
        public ISmartPartManager SmartPartManager
        {
            get { return this.Services.Get<ISmartPartManager>(); }
        }

        /// <summary>Gets the workspace manager of the services.</summary>
        public IWorkspaceManager WorkspaceManager
        {
            get { return this.Services.Get<IWorkspaceManager>(); }
        }

        /// <summary>
        /// Creates a window workspace (<see cref="SdiWorkspace"/>) in this work item under a new key.
        /// </summary>
        public IShellWorkspace CreateSdiWorkspace()
        {
            return this.CreateSdiWorkspace(Guid.NewGuid().ToString());
        }

        /// <summary>
        /// Creates a window workspace (<see cref="SdiWorkspace"/>) in this work item under the key.
        /// </summary>
        public IShellWorkspace CreateSdiWorkspace(string key)
        {
            return (IShellWorkspace)this.WorkspaceManager.AddNewWorkspace(key, typeof(SdiWorkspace).FullName, this);
        }

        /// <summary>
        /// Gets the lock that guards the presentation of the work item.
        /// </summary>
        public ReaderWriterLockSlim GetPresentationLock()
        {
            return this.presentationLock;
        }
    }
}
