using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using Torderel.Framework.ActionModel;
using Torderel.Framework.Diagnostics.RealTimeTracing;
using Torderel.Framework.EventModel;
using Torderel.Framework.Messages;
using Torderel.Framework.PresentationModel;
using Torderel.Framework.PresentationModel.SmartParts;
using Torderel.Framework.PresentationModel.Workspaces;
using Torderel.Framework.ServiceModel;
using Torderel.Framework.WorkItemModel;

namespace Torderel.Irw.Kernel
{
    /// <summary>
    /// Base of the program's work items: it carries the <see cref="Context"/> the work item works
    /// on, publishes its start (<c>topic://Torderel.Irw.Kernel.WorkItemRunStarted</c>), tracks
    /// whether its use case (the top-level work item and its children) is the active one, ends
    /// itself when its responsible smart part is closed, and passes context and inventory
    /// refreshes on to its child work items.
    /// </summary>
    public class WorkItemBase : UIWorkItem
    {
        #region Fields
        /// <summary>Topic published when a use case becomes the active one.</summary>
        public const string UseCaseActivatedTopic = "topic://Torderel.Irw.Kernel.UseCaseActivated";

        /// <summary>Topic published when a use case stops being the active one.</summary>
        public const string UseCaseDeactivatedTopic = "topic://Torderel.Irw.Kernel.UseCaseDeactivated";

        private readonly ObjectId objectId = ObjectId.New();
        private readonly Dictionary<object, string> settingsResponsibleSmartParts = new Dictionary<object, string>();
        private readonly Dictionary<IWorkspace, object> terminatingResponsibleItems = new Dictionary<IWorkspace, object>();
        private readonly Dictionary<string, object> injectedState = new Dictionary<string, object>();
        private Context context;
        private bool isUseCaseActive;
        private bool isDisposed;
        private bool firstUseCaseActivationDone;
        private int suspendUseCaseActionsCount;
        private ISmartPartManager smartPartManager;
        private IWorkspaceManager workspaceManager;
        private IPresentationManager presentationManager;
        private IMessageManager messageManager;
        #endregion

        #region Events
        /// <summary>
        /// Published when the work item was started; the sender is the work item.
        /// </summary>
        [EventPublication("topic://Torderel.Irw.Kernel.WorkItemRunStarted", PublicationScope.Global)]
        public event EventHandler WorkItemRunStarted;

        /// <summary>Raised on the top-level work item when its use case became the active one.</summary>
        public event EventHandler UseCaseActivated;

        /// <summary>Raised on the top-level work item when its use case stopped being the active one.</summary>
        public event EventHandler UseCaseDeactivated;

        /// <summary>Raised when a responsible smart part is being closed, before the work item terminates; may cancel.</summary>
        public event EventHandler<WorkspaceCancelEventArgs> TerminatingResponsibleSmartPartClosing;
        #endregion

        #region Properties
        /// <summary>The context the work item works on.</summary>
        public Context Context
        {
            get
            {
                // Unset, the work item works on a copy of the application's main context.
                if (this.context == null)
                {
                    IMainContextManager main = this.Services.Get<IMainContextManager>();
                    if (main != null && main.MainContext != null)
                    {
                        this.context = (Context)main.MainContext.Clone();
                    }
                }

                return this.context;
            }
            set { this.context = value; }
        }

        /// <summary>The action manager of the application.</summary>
        [ServiceDependency]
        public IActionManager ActionManager { get; set; }

        /// <summary>Identifies the work item in the real-time trace.</summary>
        public ObjectId ObjectId
        {
            get { return this.objectId; }
        }

        /// <summary>Key of the <see cref="WorkItemAttribute"/> the work item class was registered with, or null.</summary>
        public string WorkItemAttributeKey
        {
            get
            {
                WorkItemAttribute attribute = (WorkItemAttribute)Attribute.GetCustomAttribute(this.GetType(), typeof(WorkItemAttribute), false);
                return attribute == null ? null : attribute.RegistrationKey;
            }
        }

        /// <summary>The smart part manager; by default the one among the services.</summary>
        public ISmartPartManager SmartPartManager
        {
            get { return this.smartPartManager ?? (this.smartPartManager = this.Services.Get<ISmartPartManager>()); }
            set { this.smartPartManager = value; }
        }

        /// <summary>The workspace manager; by default the one among the services.</summary>
        public IWorkspaceManager WorkspaceManager
        {
            get { return this.workspaceManager ?? (this.workspaceManager = this.Services.Get<IWorkspaceManager>()); }
            set { this.workspaceManager = value; }
        }

        /// <summary>The presentation manager; by default the one among the services.</summary>
        public IPresentationManager PresentationManager
        {
            get { return this.presentationManager ?? (this.presentationManager = this.Services.Get<IPresentationManager>()); }
            set { this.presentationManager = value; }
        }

        /// <summary>The message manager; by default the one among the services.</summary>
        public IMessageManager MessageManager
        {
            get { return this.messageManager ?? (this.messageManager = this.Services.Get<IMessageManager>()); }
            set { this.messageManager = value; }
        }

        /// <summary>The shell work item, from the services.</summary>
        public IShellWorkItem ShellWorkItem
        {
            get { return this.Services.Get<IShellWorkItem>(); }
        }

        /// <summary>The top-level work item of the use case (see <see cref="GetTopLevelWorkItem"/>).</summary>
        public WorkItemBase TopLevelWorkItem
        {
            get { return GetTopLevelWorkItem(this) as WorkItemBase; }
        }

        /// <summary>Whether the use case of this work item (that of its top-level work item) is the active one.</summary>
        public bool IsUseCaseActive
        {
            get
            {
                WorkItemBase top = this.TopLevelWorkItem;
                return top != null && top != this ? top.IsUseCaseActive : this.isUseCaseActive;
            }

            private set
            {
                this.isUseCaseActive = value;
            }
        }

        /// <summary>The top-level work item of the active use case, or null.</summary>
        public static WorkItemBase ActiveTopLevelWorkItem { get; private set; }

        /// <summary>Whether the work item or one of its child work items (at any depth) is active.</summary>
        public bool IsActiveOrContainsActiveChildWorkItem
        {
            get { return IsActiveOrHasActiveChild(this); }
        }

        /// <summary>How the action opened the work item.</summary>
        public WorkItemOpenMode OpenMode { get; set; }

        /// <summary>Whether a change of the inventory leaves the data version of the work item's context as it is.</summary>
        public bool IgnoreTemporalDataVersionRefresh { get; set; }

        /// <summary>State put into the work item's <see cref="WorkItem.State"/> when it starts.</summary>
        public IDictionary<string, object> InjectedState
        {
            get { return this.injectedState; }
        }

        /// <summary>Whether the locks of the context are ignored.</summary>
        public bool IgnoreContextLocks { get; set; }

        /// <summary>Whether the work item starts without the access permit check (<see cref="OnVerifyAccessPermit"/>).</summary>
        public bool PreventAccessPermit { get; set; }

        /// <summary>Whether the locks of other work items are ignored.</summary>
        public bool IgnoreWorkItemLocks { get; set; }

        /// <summary>The work item of the use case that was activated last (set on the top-level work item).</summary>
        public WorkItemBase LastActiveUseCaseWorkItem { get; private set; }

        /// <summary>The smart parts that save their own settings, with their settings keys.</summary>
        public IDictionary<object, string> SettingsResponsibleSmartParts
        {
            get { return this.settingsResponsibleSmartParts; }
        }

        /// <summary>The work item that executed the action which started this one, or null.</summary>
        public WorkItemBase ActionExecuter { get; set; }

        /// <summary>Key of the action that started the work item.</summary>
        public string ActionKey { get; set; }

        /// <summary>Key of the workspace the work item shows its smart parts in.</summary>
        public string DefaultWorkspaceKey
        {
            // Unset (the startup action runs without an action parameter), the shell's workspace is used.
            get { return this.defaultWorkspaceKey ?? (this.ShellWorkItem != null && this.ShellWorkItem.Shell != null ? this.ShellWorkItem.Shell.Key : null); }
            set { this.defaultWorkspaceKey = value; }
        }

        private string defaultWorkspaceKey;

        /// <summary>How the work item ended.</summary>
        public WorkItemResult WorkItemResult { get; set; }

        /// <summary>Whether <see cref="WorkItem.Run"/> has started the work item.</summary>
        public bool IsRunStarted { get; protected set; }

        /// <summary>Whether the work item was disposed.</summary>
        public bool IsDisposed
        {
            get { return this.isDisposed; }
        }

        /// <summary>The parent work item, when it is a <see cref="WorkItemBase"/>.</summary>
        public WorkItemBase ParentAsWorkItemBase
        {
            get { return this.Parent as WorkItemBase; }
        }

        /// <summary>
        /// Whether the work item is the top of its use case: its parent is no <see cref="WorkItemBase"/>,
        /// or a work item of the application frame (see <see cref="GetTopLevelWorkItem"/>).
        /// </summary>
        public bool IsTopLevelWorkItem
        {
            get { return !(this.Parent is WorkItemBase) || IsFrameWorkItem(this.Parent); }
        }
        #endregion

        #region Methods
        /// <summary>
        /// The top-level work item above (or equal to) the given one: the last
        /// <see cref="WorkItemBase"/> on the way up below a work item of the application frame (an
        /// <see cref="ApplicationWorkItemBase"/> or an entry point, whose children are use cases of
        /// their own), or the given work item when it is none.
        /// </summary>
        /// <param name="workItem">The work item to start from.</param>
        public static WorkItem GetTopLevelWorkItem(WorkItem workItem)
        {
            WorkItem result = workItem;
            WorkItemBase current = workItem as WorkItemBase;
            while (current != null)
            {
                result = current;
                current = IsFrameWorkItem(current.Parent) ? null : current.Parent as WorkItemBase;
            }
            return result;
        }

        /// <summary>Whether the work item belongs to the application frame: an
        /// <see cref="ApplicationWorkItemBase"/> or an <see cref="EntryPointWorkItemAttribute"/> work item.</summary>
        private static bool IsFrameWorkItem(WorkItem workItem)
        {
            return workItem is ApplicationWorkItemBase
                || (workItem != null && Attribute.IsDefined(workItem.GetType(), typeof(EntryPointWorkItemAttribute), true));
        }

        /// <summary>
        /// Registers a smart part that saves its own settings under the key (an adapter by the
        /// control it stands for, which is what the views look for).
        /// </summary>
        /// <param name="smartPart">The smart part.</param>
        /// <param name="settingsKey">Key of its settings.</param>
        public void RegisterSettingsResponsibleSmartPart(object smartPart, string settingsKey)
        {
            this.settingsResponsibleSmartParts[PlatformObject(smartPart)] = settingsKey;
        }

        /// <summary>
        /// Removes a smart part registered with <see cref="RegisterSettingsResponsibleSmartPart"/>.
        /// </summary>
        /// <param name="smartPart">The smart part.</param>
        public void UnregisterSettingsResponsibleSmartPart(object smartPart)
        {
            this.settingsResponsibleSmartParts.Remove(PlatformObject(smartPart));
        }

        private static object PlatformObject(object smartPart)
        {
            ISmartPart adapter = smartPart as ISmartPart;
            return adapter != null && adapter.IsAdapter ? adapter.PlatformObject : smartPart;
        }

        /// <summary>
        /// Makes the smart part in the workspace responsible for the work item: when it is closed,
        /// <see cref="OnTerminatingResponsibleSmartPartClosing"/> runs, which terminates the work item.
        /// </summary>
        /// <param name="workspace">The workspace that shows the smart part.</param>
        /// <param name="smartPart">The smart part.</param>
        public void RegisterTerminatingResponsibleItems(IWorkspace workspace, object smartPart)
        {
            if (workspace == null)
            {
                throw new ArgumentNullException("workspace");
            }
            if (!this.terminatingResponsibleItems.ContainsKey(workspace))
            {
                workspace.SmartPartClosing += this.OnResponsibleWorkspaceSmartPartClosing;
            }
            this.terminatingResponsibleItems[workspace] = smartPart;
        }

        /// <summary>Whether the updates of the use case's action routes are suspended.</summary>
        public bool IsSuspendUseCaseActionsActive()
        {
            return this.suspendUseCaseActionsCount > 0;
        }

        /// <summary>Suspends the updates of the use case's action routes (calls nest).</summary>
        public void SuspendUpdateUseCaseActions()
        {
            this.suspendUseCaseActionsCount++;
        }

        /// <summary>
        /// Ends one <see cref="SuspendUpdateUseCaseActions"/>; when the last one ends and an update
        /// is asked for, the routes are updated.
        /// </summary>
        /// <param name="performUpdate">Whether the routes are updated when the suspension ends.</param>
        public void ResumeUpdateUseCaseActions(bool performUpdate)
        {
            if (this.suspendUseCaseActionsCount > 0)
            {
                this.suspendUseCaseActionsCount--;
            }
            if (this.suspendUseCaseActionsCount == 0 && performUpdate)
            {
                this.UpdateUseCaseActionTargetAndStatusRoutes();
            }
        }

        /// <summary>
        /// Routes the actions to the [ActionTarget] and [ActionStatus] methods of the work item and
        /// its child work items, and queries their status; nothing happens while suspended.
        /// </summary>
        public void UpdateUseCaseActionTargetAndStatusRoutes()
        {
            if (this.IsSuspendUseCaseActionsActive() || this.ActionManager == null)
            {
                return;
            }
            this.ActionManager.UpdateActionTargetRoutes(this);
            this.ActionManager.UpdateActionStatusRoutes(this);
            this.ActionManager.QueryStatus(this);
        }

        /// <summary>
        /// Routes the actions of the work item anew, as <see cref="UpdateUseCaseActionTargetAndStatusRoutes"/> does.
        /// </summary>
        protected void OnUpdateActionTargetAndActionStatusRoutes()
        {
            this.UpdateUseCaseActionTargetAndStatusRoutes();
        }

        /// <summary>
        /// Creates a message manager of the work item's own that knows the providers, categories and listeners of
        /// the work item's message manager service, so that what the use case adds stays with it; null when the
        /// work item has no message manager service.
        /// </summary>
        protected IMessageManager CreateMessageManager()
        {
            IMessageManager shared = this.Services.Get<IMessageManager>();
            if (shared == null)
            {
                return null;
            }

            MessageManager manager = new MessageManager();
            manager.MessageListeners.Clear();
            foreach (KeyValuePair<string, IMessageProvider> provider in shared.MessageProviders)
            {
                manager.MessageProviders[provider.Key] = provider.Value;
            }
            foreach (KeyValuePair<string, IMessageCategory> category in shared.MessageCategories)
            {
                manager.MessageCategories[category.Key] = category.Value;
            }
            foreach (KeyValuePair<string, IMessageListener> listener in shared.MessageListeners)
            {
                manager.MessageListeners[listener.Key] = listener.Value;
            }
            return manager;
        }

        /// <summary>
        /// Takes back a registration of <see cref="RegisterTerminatingResponsibleItems"/>: the item
        /// may be the workspace or the smart part.
        /// </summary>
        /// <param name="item">The workspace or the smart part.</param>
        public void UnregisterTerminatingResponsibleItems(object item)
        {
            foreach (var entry in this.terminatingResponsibleItems.Where(e => Equals(e.Key, item) || Equals(WorkspaceComposer.Unwrap(e.Value), WorkspaceComposer.Unwrap(item))).ToList())
            {
                entry.Key.SmartPartClosing -= this.OnResponsibleWorkspaceSmartPartClosing;
                this.terminatingResponsibleItems.Remove(entry.Key);
            }
        }

        /// <summary>
        /// The presentation (caption, icon) of the key in the work item, read from the resource
        /// data handler when the work item has none yet.
        /// </summary>
        /// <param name="presentationKey">Key of the presentation.</param>
        /// <param name="resourceDataHandlerKey">Resource data handler the texts come from.</param>
        public IPresentation GetPresentation(string presentationKey, string resourceDataHandlerKey)
        {
            return this.PresentationManager.GetPresentation(presentationKey, resourceDataHandlerKey, this);
        }

        /// <summary>
        /// A new SDI shell workspace (its own window) of the work item.
        /// </summary>
        /// <param name="key">Key of the workspace; a new one when empty.</param>
        public IShellWorkspace CreateSdiWorkspace(string key)
        {
            SdiWorkspace workspace = new SdiWorkspace();
            if (!string.IsNullOrEmpty(key))
            {
                workspace.Key = key;
            }
            this.Workspaces.Add(workspace, workspace.Key);
            return workspace;
        }

        /// <summary>A new SDI shell workspace with a new key.</summary>
        public IShellWorkspace CreateSdiWorkspace()
        {
            return this.CreateSdiWorkspace(null);
        }

        /// <summary>
        /// Closes the shell workspace and forgets it.
        /// </summary>
        /// <param name="workspace">The workspace; nothing happens when null.</param>
        public void CloseShellWorkspace(IShellWorkspace workspace)
        {
            this.CloseShellWorkspace(workspace, false);
        }

        /// <summary>
        /// Closes the shell workspace and forgets it.
        /// </summary>
        /// <param name="workspace">The workspace; nothing happens when null.</param>
        /// <param name="ignoreResponsibleItems">Whether closing its responsible smart part may not terminate the work item.</param>
        public void CloseShellWorkspace(IShellWorkspace workspace, bool ignoreResponsibleItems)
        {
            if (workspace == null)
            {
                return;
            }
            if (ignoreResponsibleItems && this.terminatingResponsibleItems.Remove(workspace))
            {
                workspace.SmartPartClosing -= this.OnResponsibleWorkspaceSmartPartClosing;
            }
            workspace.CloseShell();
            if (this.Workspaces.Contains(workspace))
            {
                this.Workspaces.Remove(workspace);
            }
        }

        /// <summary>
        /// Whether the item is the work item itself, one of its items, or lies in one of its
        /// child work items (at any depth).
        /// </summary>
        /// <param name="workItem">The work item searched.</param>
        /// <param name="item">The item looked for.</param>
        public static bool IsOrContainsItem(WorkItem workItem, object item)
        {
            if (workItem == null || item == null)
            {
                return false;
            }
            if (ReferenceEquals(workItem, item) || workItem.Items.ContainsObject(item))
            {
                return true;
            }
            foreach (var child in workItem.WorkItems)
            {
                if (IsOrContainsItem(child.Value, item))
                {
                    return true;
                }
            }
            return false;
        }

        private static bool IsActiveOrHasActiveChild(WorkItem workItem)
        {
            if (workItem.Status == WorkItemStatus.Active)
            {
                return true;
            }
            foreach (var child in workItem.WorkItems)
            {
                if (IsActiveOrHasActiveChild(child.Value))
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Passes a change of the main context on to every child work item that supports it.
        /// </summary>
        /// <param name="contextChangeInfo">What changed.</param>
        public void RefreshChildWorkItemsBecauseOfContextChanged(ContextChangeInfo contextChangeInfo)
        {
            foreach (var child in this.WorkItems)
            {
                ISupportContextRefresh refresh = child.Value as ISupportContextRefresh;
                if (refresh != null)
                {
                    refresh.RefreshBecauseOfContextChanged(contextChangeInfo);
                }
            }
        }

        /// <summary>
        /// The key of the message category of the name for this use case: the name with the id of
        /// the top-level work item, so the work items of one use case share it; the bare name when
        /// only a category of that name is registered.
        /// </summary>
        /// <param name="categoryName">Name of the category, e.g. "DataQuality".</param>
        public string GetMessageCategoryKey(string categoryName)
        {
            WorkItem topLevel = GetTopLevelWorkItem(this) ?? this;
            string key = categoryName + "@" + topLevel.ID;
            IMessageManager manager = this.MessageManager;
            if (manager != null && manager.GetMessageCategory(key) == null && manager.GetMessageCategory(categoryName) != null)
            {
                return categoryName;
            }
            return key;
        }

        /// <summary>
        /// Hands the new context to every child work item that supports context refreshes and
        /// refreshes it with what differs from the context it had.
        /// </summary>
        /// <param name="newContext">The new context.</param>
        public void RefreshChildWorkItemsBecauseOfContextChanged(Context newContext)
        {
            foreach (var child in this.WorkItems)
            {
                ISupportContextRefresh refresh = child.Value as ISupportContextRefresh;
                if (refresh == null)
                {
                    continue;
                }
                WorkItemBase childBase = child.Value as WorkItemBase;
                ContextChangeInfo changeInfo = childBase != null && childBase.Context != null && newContext != null
                    ? childBase.Context.GetContextChangeInfo(newContext)
                    : new ContextChangeInfo(true, true, true, true);
                if (childBase != null)
                {
                    childBase.Context = newContext;
                }
                refresh.RefreshBecauseOfContextChanged(changeInfo);
            }
        }

        /// <summary>
        /// Passes a change of the inventory on to every child work item that supports it.
        /// </summary>
        /// <param name="refreshInfo">What the change touched.</param>
        public void RefreshChildWorkItemsBecauseOfBestandChanged(RefreshInfo refreshInfo)
        {
            foreach (var child in this.WorkItems)
            {
                ISupportBestandRefresh refresh = child.Value as ISupportBestandRefresh;
                if (refresh != null)
                {
                    refresh.RefreshBecauseOfBestandChanged(refreshInfo);
                }
            }
        }

        /// <summary>
        /// Checks at the start whether the run mode of the application permits the work item;
        /// work items that may run in any run mode override it with no check.
        /// </summary>
        protected virtual void OnVerifyAccessPermit()
        {
        }

        /// <summary>
        /// Verifies the access permit, puts the injected state into the state, marks the work item
        /// as started and publishes <see cref="WorkItemRunStarted"/>.
        /// </summary>
        protected override void OnRunStarted()
        {
            if (!this.PreventAccessPermit)
            {
                this.OnVerifyAccessPermit();
            }
            foreach (KeyValuePair<string, object> entry in this.injectedState)
            {
                this.State[entry.Key] = entry.Value;
            }
            base.OnRunStarted();
            this.IsRunStarted = true;
            EventHandler handler = this.WorkItemRunStarted;
            if (handler != null)
            {
                handler(this, EventArgs.Empty);
            }
        }

        /// <summary>
        /// Notes the work item as the last active one of its use case and, when the use case was
        /// not active, deactivates the use case active before and activates this one.
        /// </summary>
        protected override void OnActivated()
        {
            base.OnActivated();
            WorkItemBase top = this.TopLevelWorkItem;
            if (top == null)
            {
                return;
            }
            if (top != this)
            {
                top.LastActiveUseCaseWorkItem = this;
            }
            if (!top.IsUseCaseActive)
            {
                WorkItemBase previous = ActiveTopLevelWorkItem;
                if (previous != null && previous != top && previous.IsUseCaseActive)
                {
                    previous.DeactivateUseCase();
                }
                top.IsUseCaseActive = true;
                ActiveTopLevelWorkItem = top;
                top.OnUseCaseActivated();
            }
        }

        /// <summary>
        /// Deactivates the use case of this top-level work item and its active work items, so that
        /// activating one of them again activates the use case again.
        /// </summary>
        private void DeactivateUseCase()
        {
            for (WorkItem item = this.LastActiveUseCaseWorkItem; item != null && item != this; item = item.Parent)
            {
                item.Deactivate();
            }
            this.Deactivate();
            if (this.IsUseCaseActive)
            {
                this.IsUseCaseActive = false;
                if (ActiveTopLevelWorkItem == this)
                {
                    ActiveTopLevelWorkItem = null;
                }
                this.OnUseCaseDeactivated();
            }
        }

        /// <summary>
        /// Deactivates the use case when the top-level work item is deactivated.
        /// </summary>
        protected override void OnDeactivated()
        {
            base.OnDeactivated();
            if (this.IsTopLevelWorkItem && this.IsUseCaseActive)
            {
                this.IsUseCaseActive = false;
                if (ActiveTopLevelWorkItem == this)
                {
                    ActiveTopLevelWorkItem = null;
                }
                this.OnUseCaseDeactivated();
            }
        }

        /// <summary>
        /// The use case became the active one: raises <see cref="UseCaseActivated"/>, publishes
        /// <see cref="UseCaseActivatedTopic"/> and, the first time, calls
        /// <see cref="OnFirstUseCaseActivatedDelayed"/> once the application is idle.
        /// </summary>
        protected virtual void OnUseCaseActivated()
        {
            EventHandler handler = this.UseCaseActivated;
            if (handler != null)
            {
                handler(this, EventArgs.Empty);
            }
            this.EventTopics[UseCaseActivatedTopic].Fire(this, EventArgs.Empty, this, PublicationScope.Global);
            if (!this.firstUseCaseActivationDone)
            {
                this.firstUseCaseActivationDone = true;
                System.Windows.Forms.Application.Idle += this.OnFirstIdleAfterUseCaseActivated;
            }
        }

        /// <summary>
        /// The use case stopped being the active one: raises <see cref="UseCaseDeactivated"/> and
        /// publishes <see cref="UseCaseDeactivatedTopic"/>.
        /// </summary>
        public virtual void OnUseCaseDeactivated()
        {
            EventHandler handler = this.UseCaseDeactivated;
            if (handler != null)
            {
                handler(this, EventArgs.Empty);
            }
            this.EventTopics[UseCaseDeactivatedTopic].Fire(this, EventArgs.Empty, this, PublicationScope.Global);
        }

        /// <summary>
        /// Runs once, when the application is idle after the use case was first activated.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">Empty.</param>
        protected virtual void OnFirstUseCaseActivatedDelayed(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// A responsible smart part (see <see cref="RegisterTerminatingResponsibleItems"/>) is being
        /// closed: unless the closing is cancelled, the work item terminates.
        /// </summary>
        /// <param name="sender">The workspace.</param>
        /// <param name="e">The closing smart part; may cancel.</param>
        protected virtual void OnTerminatingResponsibleSmartPartClosing(object sender, WorkspaceCancelEventArgs e)
        {
            EventHandler<WorkspaceCancelEventArgs> handler = this.TerminatingResponsibleSmartPartClosing;
            if (handler != null && e != null)
            {
                handler(sender, e);
            }
            if (e != null && !e.Cancel && this.Status != WorkItemStatus.Terminated && this.Status != WorkItemStatus.Terminating)
            {
                this.Terminate();
            }
        }

        private void OnResponsibleWorkspaceSmartPartClosing(object sender, WorkspaceCancelEventArgs e)
        {
            IWorkspace workspace = sender as IWorkspace;
            object smartPart;
            if (workspace != null && e != null && this.terminatingResponsibleItems.TryGetValue(workspace, out smartPart) && Equals(WorkspaceComposer.Unwrap(smartPart), WorkspaceComposer.Unwrap(e.SmartPart)))
            {
                this.OnTerminatingResponsibleSmartPartClosing(sender, e);
            }
        }

        private void OnFirstIdleAfterUseCaseActivated(object sender, EventArgs e)
        {
            System.Windows.Forms.Application.Idle -= this.OnFirstIdleAfterUseCaseActivated;
            if (!this.isDisposed)
            {
                this.OnFirstUseCaseActivatedDelayed(sender, e);
            }
        }

        /// <summary>Forgets the responsible items when the work item ends.</summary>
        protected override void OnTerminated()
        {
            foreach (IWorkspace workspace in this.terminatingResponsibleItems.Keys.ToList())
            {
                workspace.SmartPartClosing -= this.OnResponsibleWorkspaceSmartPartClosing;
            }
            this.terminatingResponsibleItems.Clear();
            System.Windows.Forms.Application.Idle -= this.OnFirstIdleAfterUseCaseActivated;
            if (ActiveTopLevelWorkItem == this)
            {
                ActiveTopLevelWorkItem = null;
            }
            base.OnTerminated();
        }

        /// <summary>Marks the work item as disposed.</summary>
        /// <param name="disposing">Whether called from <see cref="WorkItem.Dispose()"/>.</param>
        protected override void Dispose(bool disposing)
        {
            base.Dispose(disposing);
            if (disposing)
            {
                this.isDisposed = true;
            }
        }
        #endregion
    }
}
