using System;
using System.Collections.Generic;
using System.ComponentModel;
using Torderel.Framework.Collections;
using Torderel.Framework.EventModel;
using Torderel.Framework.ObjectBuilder;
using Torderel.Framework.RemoteServiceModel;
using Torderel.Framework.StateModel;

namespace Torderel.Framework.WorkItemModel
{
    /// <summary>
    /// A unit of work of the composite application: it holds services, items (objects built in
    /// it, child work items among them) and state, has a parent up to the root work item, and
    /// runs through its lifecycle (Run, Activate, Deactivate, Terminate).
    /// </summary>
    public class WorkItem : IBuilderAware, IDisposable
    {
        #region Fields

        private readonly ServiceCollection services;
        private readonly ManagedObjectCollection<object> items;
        private readonly ManagedObjectCollection<WorkItem> workItems;
        private readonly State state = new State();
        private readonly List<KeyValuePair<string, object>> managedObjects = new List<KeyValuePair<string, object>>();

        private string id = Guid.NewGuid().ToString();
        private WorkItem parent;
        private WorkItem activeChild;
        private Locator locator;
        private Builder builder;
        private EventTopicCollection eventTopics;
        private RemoteServiceCollection remoteServices;
        private WorkItemStatus status = WorkItemStatus.Inactive;
        private bool initialized;
        private bool disposed;

        #endregion

        /// <summary>
        /// Creates a work item; it gets its parent when it is added to (or built in) another one.
        /// </summary>
        public WorkItem()
        {
            this.services = new ServiceCollection(this);
            this.items = new ManagedObjectCollection<object>(this);
            this.workItems = new ManagedObjectCollection<WorkItem>(this);
        }

        #region Events

        /// <summary>Raised by <see cref="Run"/> after <see cref="OnRunStarted"/> ran.</summary>
        public event EventHandler RunStarted;

        /// <summary>Raised before activation; setting Cancel keeps the work item as it is.</summary>
        public event EventHandler<CancelEventArgs> Activating;

        /// <summary>Raised after activation.</summary>
        public event EventHandler Activated;

        /// <summary>Raised before deactivation; setting Cancel keeps the work item active.</summary>
        public event EventHandler<CancelEventArgs> Deactivating;

        /// <summary>Raised after deactivation.</summary>
        public event EventHandler Deactivated;

        /// <summary>Raised before termination; setting Cancel keeps the work item alive.</summary>
        public event EventHandler<CancelEventArgs> Terminating;

        /// <summary>Raised after termination.</summary>
        public event EventHandler Terminated;

        /// <summary>Raised when the work item is disposed.</summary>
        public event EventHandler Disposed;

        #endregion

        #region Properties

        /// <summary>Gets or sets the id of the work item within its parent.</summary>
        public string ID
        {
            get { return this.id; }
            set { this.id = value; }
        }

        /// <summary>Gets the key of the work item: its <see cref="ID"/>.</summary>
        public string Key
        {
            get { return this.id; }
        }

        /// <summary>Gets the parent work item, or null for a root work item.</summary>
        public WorkItem Parent
        {
            get { return this.parent; }
        }

        /// <summary>Gets the topmost work item of the hierarchy.</summary>
        public WorkItem RootWorkItem
        {
            get
            {
                WorkItem root = this;
                while (root.parent != null)
                {
                    root = root.parent;
                }

                return root;
            }
        }

        /// <summary>Gets the lifecycle state.</summary>
        public WorkItemStatus Status
        {
            get { return this.status; }
        }

        /// <summary>Gets the services of this work item (lookups go on to the parents).</summary>
        public ServiceCollection Services
        {
            get { return this.services; }
        }

        /// <summary>Gets all objects held by this work item.</summary>
        public ManagedObjectCollection<object> Items
        {
            get { return this.items; }
        }

        /// <summary>Gets the child work items.</summary>
        public ManagedObjectCollection<WorkItem> WorkItems
        {
            get { return this.workItems; }
        }

        /// <summary>Gets the remote services of this work item (created at first use).</summary>
        public RemoteServiceCollection RemoteServices
        {
            get
            {
                if (this.remoteServices == null)
                {
                    this.remoteServices = new RemoteServiceCollection(this);
                }

                return this.remoteServices;
            }
        }

        /// <summary>Gets the state values of this work item.</summary>
        public State State
        {
            get { return this.state; }
        }

        /// <summary>Gets the event topics; all work items of one root share them.</summary>
        public EventTopicCollection EventTopics
        {
            get
            {
                WorkItem root = this.RootWorkItem;
                if (root.eventTopics == null)
                {
                    root.eventTopics = new EventTopicCollection();
                }

                return root.eventTopics;
            }
        }

        /// <summary>
        /// Gets the locator of this work item: the objects built in it by type and id, and the
        /// parent's locator above.
        /// </summary>
        public IReadWriteLocator Locator
        {
            get
            {
                if (this.locator == null)
                {
                    this.locator = new Locator(this.parent == null ? null : this.parent.Locator);
                }

                return this.locator;
            }
        }

        /// <summary>Gets the builder of the hierarchy (kept by the root work item).</summary>
        public Builder Builder
        {
            get
            {
                WorkItem root = this.RootWorkItem;
                if (root.builder == null)
                {
                    root.builder = new Builder();
                }

                return root.builder;
            }
        }

        #endregion

        #region Initialization

        /// <summary>
        /// Makes this work item a root that builds with <paramref name="rootBuilder"/>.
        /// </summary>
        public void InitializeRootWorkItem(Builder rootBuilder)
        {
            if (this.parent != null)
            {
                throw new InvalidOperationException("Only a work item without parent can be a root work item.");
            }

            this.builder = rootBuilder;
            this.InitializeWorkItem();
        }

        /// <summary>
        /// Registers this work item in its locator and runs <see cref="OnInitialized"/>; called by
        /// the builder once the parent and the dependencies are set. Runs only once.
        /// </summary>
        public void InitializeWorkItem()
        {
            if (this.initialized)
            {
                return;
            }

            this.initialized = true;
            this.Locator.Add(new DependencyResolutionLocatorKey(typeof(WorkItem), null), this);
            this.OnInitialized();
        }

        /// <summary>
        /// Builds up this work item in itself: its dependencies come from its own services, its
        /// events and state handlers are wired. Used for a root work item.
        /// </summary>
        public void BuildUp()
        {
            this.Builder.BuildUp(this, this.GetType(), this, this.id, false);
        }

        /// <summary>Sets the parent; called by the builder when the work item is built in another one.</summary>
        internal void SetParent(WorkItem newParent)
        {
            if (newParent == this || newParent == this.parent)
            {
                return;
            }

            this.parent = newParent;
            if (this.locator != null)
            {
                this.locator.SetParentLocator(newParent == null ? null : newParent.Locator);
            }
        }

        #endregion

        #region Lifecycle

        /// <summary>Runs the work item: calls <see cref="OnRunStarted"/> and raises <see cref="RunStarted"/>.</summary>
        public void Run()
        {
            this.ThrowIfTerminated();
            this.OnRunStarted();
        }

        /// <summary>
        /// Activates the work item unless an Activating handler cancels; the sibling that was
        /// active before is deactivated.
        /// </summary>
        public void Activate()
        {
            this.ThrowIfTerminated();
            if (this.status == WorkItemStatus.Active)
            {
                return;
            }

            CancelEventArgs args = new CancelEventArgs();
            this.OnActivating(args);
            if (args.Cancel)
            {
                return;
            }

            if (this.parent != null)
            {
                WorkItem sibling = this.parent.activeChild;
                if (sibling != null && sibling != this && sibling.status == WorkItemStatus.Active)
                {
                    sibling.Deactivate();
                }

                this.parent.activeChild = this;
            }

            this.status = WorkItemStatus.Active;
            this.OnActivated();
        }

        /// <summary>Deactivates an active work item unless a Deactivating handler cancels.</summary>
        public void Deactivate()
        {
            if (this.status != WorkItemStatus.Active)
            {
                return;
            }

            this.status = WorkItemStatus.Deactivating;
            CancelEventArgs args = new CancelEventArgs();
            this.OnDeactivating(args);
            if (args.Cancel)
            {
                this.status = WorkItemStatus.Active;
                return;
            }

            if (this.parent != null && this.parent.activeChild == this)
            {
                this.parent.activeChild = null;
            }

            this.status = WorkItemStatus.Inactive;
            this.OnDeactivated();
        }

        /// <summary>
        /// Terminates the work item unless a Terminating handler cancels: the child work items
        /// are terminated, <see cref="OnTerminated"/> runs while the work item still holds its
        /// items (its status still Terminating), then the items and services are torn down, the
        /// work item leaves its parent and is disposed.
        /// </summary>
        public void Terminate()
        {
            if (this.status == WorkItemStatus.Terminated || this.status == WorkItemStatus.Terminating)
            {
                return;
            }

            WorkItemStatus before = this.status;
            this.status = WorkItemStatus.Terminating;
            CancelEventArgs args = new CancelEventArgs();
            this.OnTerminating(args);
            if (args.Cancel)
            {
                this.status = before;
                return;
            }

            foreach (KeyValuePair<string, WorkItem> child in this.workItems)
            {
                child.Value.Terminate();
            }

            this.OnTerminated();
            List<KeyValuePair<string, object>> remaining = this.ItemsSnapshot();
            for (int i = remaining.Count - 1; i >= 0; i--)
            {
                this.RemoveItem(remaining[i].Value);
            }

            this.services.Clear();
            if (this.parent != null)
            {
                if (this.parent.activeChild == this)
                {
                    this.parent.activeChild = null;
                }

                this.parent.RemoveItem(this);
            }

            this.status = WorkItemStatus.Terminated;
            this.Dispose();
        }

        /// <summary>Terminates (if still alive) and disposes the work item.</summary>
        public virtual void Dispose()
        {
            this.Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>Terminates the work item if needed and raises <see cref="Disposed"/> once.</summary>
        protected virtual void Dispose(bool disposing)
        {
            if (this.disposed || !disposing)
            {
                return;
            }

            this.disposed = true;
            if (this.status != WorkItemStatus.Terminated)
            {
                this.Terminate();
            }

            this.OnDisposed();
        }

        #endregion

        #region Hooks

        /// <summary>Called once the work item is initialized in its parent.</summary>
        protected virtual void OnInitialized()
        {
        }

        /// <summary>Called by <see cref="Run"/>; derived work items start their work here.</summary>
        protected virtual void OnRunStarted()
        {
            EventHandler handler = this.RunStarted;
            if (handler != null)
            {
                handler(this, EventArgs.Empty);
            }
        }

        /// <summary>Raises <see cref="Activating"/>.</summary>
        protected virtual void OnActivating(CancelEventArgs args)
        {
            EventHandler<CancelEventArgs> handler = this.Activating;
            if (handler != null)
            {
                handler(this, args);
            }
        }

        /// <summary>Raises <see cref="Activated"/>.</summary>
        protected virtual void OnActivated()
        {
            EventHandler handler = this.Activated;
            if (handler != null)
            {
                handler(this, EventArgs.Empty);
            }
        }

        /// <summary>Raises <see cref="Deactivating"/>.</summary>
        protected virtual void OnDeactivating(CancelEventArgs args)
        {
            EventHandler<CancelEventArgs> handler = this.Deactivating;
            if (handler != null)
            {
                handler(this, args);
            }
        }

        /// <summary>Raises <see cref="Deactivated"/>.</summary>
        protected virtual void OnDeactivated()
        {
            EventHandler handler = this.Deactivated;
            if (handler != null)
            {
                handler(this, EventArgs.Empty);
            }
        }

        /// <summary>Raises <see cref="Terminating"/>.</summary>
        protected virtual void OnTerminating(CancelEventArgs args)
        {
            EventHandler<CancelEventArgs> handler = this.Terminating;
            if (handler != null)
            {
                handler(this, args);
            }
        }

        /// <summary>Raises <see cref="Terminated"/>.</summary>
        protected virtual void OnTerminated()
        {
            EventHandler handler = this.Terminated;
            if (handler != null)
            {
                handler(this, EventArgs.Empty);
            }
        }

        /// <summary>Raises <see cref="Disposed"/>.</summary>
        protected virtual void OnDisposed()
        {
            EventHandler handler = this.Disposed;
            if (handler != null)
            {
                handler(this, EventArgs.Empty);
            }
        }

        /// <summary>Called by the builder after all injection is done.</summary>
        public virtual void OnBuiltUp(string id)
        {
        }

        /// <summary>Called by the builder when the work item is torn down.</summary>
        public virtual void OnTearingDown()
        {
        }

        #endregion

        #region Items

        internal void AddItem(object item, string itemId)
        {
            this.ThrowIfTerminated();
            itemId = itemId ?? Guid.NewGuid().ToString();
            WorkItem child = item as WorkItem;
            if (child != null)
            {
                child.SetParent(this);
                child.ID = itemId;
            }

            this.Builder.BuildUp(this, item.GetType(), item, itemId, true);
            this.Register(item, itemId);
        }

        internal object AddNewItem(Type typeToBuild, string itemId)
        {
            this.ThrowIfTerminated();
            if (itemId != null)
            {
                object existing = this.GetItem(itemId);
                if (existing != null && typeToBuild.IsInstanceOfType(existing))
                {
                    return existing;
                }
            }

            itemId = itemId ?? Guid.NewGuid().ToString();
            object item = this.Builder.BuildUp(this, typeToBuild, null, itemId, true);
            WorkItem child = item as WorkItem;
            if (child != null)
            {
                child.ID = itemId;
            }

            if (!this.ContainsItem(item))
            {
                this.Register(item, itemId);
            }

            return item;
        }

        internal object GetItem(string itemId)
        {
            lock (this.managedObjects)
            {
                KeyValuePair<string, object> found = this.managedObjects.Find(p => p.Key == itemId);
                return found.Value;
            }
        }

        internal bool ContainsItem(object item)
        {
            lock (this.managedObjects)
            {
                return this.managedObjects.Exists(p => ReferenceEquals(p.Value, item));
            }
        }

        /// <summary>Removes the object from the items, takes it out of the locator and tears it down.</summary>
        internal bool RemoveItem(object item)
        {
            string itemId = null;
            lock (this.managedObjects)
            {
                int index = this.managedObjects.FindIndex(p => ReferenceEquals(p.Value, item));
                if (index < 0)
                {
                    return false;
                }

                itemId = this.managedObjects[index].Key;
                this.managedObjects.RemoveAt(index);
            }

            this.Locator.Remove(new DependencyResolutionLocatorKey(item.GetType(), itemId));
            this.Builder.TearDown(this, item);
            this.items.RaiseRemoved(item);
            this.workItems.RaiseRemoved(item);
            return true;
        }

        internal List<KeyValuePair<string, object>> ItemsSnapshot()
        {
            lock (this.managedObjects)
            {
                return new List<KeyValuePair<string, object>>(this.managedObjects);
            }
        }

        private void Register(object item, string itemId)
        {
            lock (this.managedObjects)
            {
                this.managedObjects.Add(new KeyValuePair<string, object>(itemId, item));
            }

            this.items.RaiseAdded(item);
            this.workItems.RaiseAdded(item);
        }

        #endregion

        private void ThrowIfTerminated()
        {
            if (this.status == WorkItemStatus.Terminated)
            {
                throw new ObjectDisposedException(this.GetType().FullName, "The work item is terminated.");
            }
        }
    }
}
