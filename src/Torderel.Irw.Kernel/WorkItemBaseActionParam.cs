using System.Collections.Generic;

namespace Torderel.Irw.Kernel
{
    /// <summary>
    /// What an action hands the work item it starts: the context, where and how the work item
    /// opens, state to put into the work item, and which locks it may ignore.
    /// </summary>
    public interface IWorkItemBaseActionParam
    {
        /// <summary>Key of the action.</summary>
        string ActionKey { get; }

        /// <summary>The context the work item works on, or null for the main context.</summary>
        Context Context { get; set; }

        /// <summary>Key of the workspace the work item shows in; empty for its own choice.</summary>
        string DefaultWorkspaceKey { get; }

        /// <summary>How the work item opens.</summary>
        WorkItemOpenMode OpenMode { get; }

        /// <summary>State put into the work item when it starts.</summary>
        IDictionary<string, object> InjectedState { get; }

        /// <summary>The work item that executed the action, or null.</summary>
        WorkItemBase ActionExecuter { get; set; }

        /// <summary>Whether the locks of the context are ignored.</summary>
        bool IgnoreContextLocks { get; }

        /// <summary>Whether the locks of other work items are ignored.</summary>
        bool IgnoreWorkItemLocks { get; }
    }

    /// <summary>
    /// The parameter of an action that starts a work item (see <see cref="IWorkItemBaseActionParam"/>).
    /// </summary>
    public class WorkItemBaseActionParam : IWorkItemBaseActionParam
    {
        private readonly Dictionary<string, object> injectedState = new Dictionary<string, object>();

        /// <summary>A parameter for the action, opening a new work item in its own workspace.</summary>
        /// <param name="actionKey">Key of the action.</param>
        public WorkItemBaseActionParam(string actionKey)
            : this(actionKey, null, string.Empty, WorkItemOpenMode.New)
        {
        }

        /// <summary>A parameter for the action.</summary>
        /// <param name="actionKey">Key of the action.</param>
        /// <param name="context">The context the work item works on, or null for the main context.</param>
        /// <param name="defaultWorkspaceKey">Key of the workspace the work item shows in; empty for its own choice.</param>
        /// <param name="openMode">How the work item opens.</param>
        public WorkItemBaseActionParam(string actionKey, Context context, string defaultWorkspaceKey, WorkItemOpenMode openMode)
        {
            this.ActionKey = actionKey;
            this.Context = context;
            this.DefaultWorkspaceKey = defaultWorkspaceKey ?? string.Empty;
            this.OpenMode = openMode;
        }

        /// <summary>Key of the action.</summary>
        public string ActionKey { get; set; }

        /// <summary>The context the work item works on, or null for the main context.</summary>
        public Context Context { get; set; }

        /// <summary>Key of the workspace the work item shows in; empty for its own choice.</summary>
        public string DefaultWorkspaceKey { get; set; }

        /// <summary>How the work item opens.</summary>
        public WorkItemOpenMode OpenMode { get; set; }

        /// <summary>State put into the work item when it starts.</summary>
        public IDictionary<string, object> InjectedState
        {
            get { return this.injectedState; }
        }

        /// <summary>The work item that executed the action, or null.</summary>
        public WorkItemBase ActionExecuter { get; set; }

        /// <summary>Whether the locks of the context are ignored.</summary>
        public bool IgnoreContextLocks { get; set; }

        /// <summary>Whether the locks of other work items are ignored.</summary>
        public bool IgnoreWorkItemLocks { get; set; }

        /// <summary>The action key and open mode.</summary>
        public override string ToString()
        {
            return this.ActionKey + " (" + this.OpenMode + ")";
        }
    }
}
