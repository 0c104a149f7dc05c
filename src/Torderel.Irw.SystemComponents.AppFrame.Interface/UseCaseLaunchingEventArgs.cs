/*
 * Carries the action key, work item key and optional action parameter of a use case launch. As a
 * CancelEventArgs, it lets a handler set Cancel. Both constructors reject a null or empty work
 * item key, but the action key is not checked and may end up null despite its empty-string
 * initializer. The fields are readonly, so the values are fixed once constructed.
 */
using Torderel.Framework.Diagnostics;
using Torderel.Irw.Kernel;

namespace Torderel.Irw.SystemComponents.AppFrame.Interface {
    public sealed class UseCaseLaunchingEventArgs : System.ComponentModel.CancelEventArgs {

        readonly IWorkItemBaseActionParam actionParam;
        readonly string actionKey = string.Empty;
        readonly string workItemKey = string.Empty;

        public UseCaseLaunchingEventArgs(string actionKey, string workItemKey) {
            
            Guard.ArgumentNotNullOrEmptyString(workItemKey, "workItemKey");
            
            this.actionKey = actionKey;
            this.workItemKey = workItemKey;
        }

        /// <summary>
        /// Unlike the two-key constructor, this one also requires a non-null parameter, so
        /// ActionParam is null only for instances built by the other constructor.
        /// </summary>
        public UseCaseLaunchingEventArgs(string actionKey, string workItemKey, IWorkItemBaseActionParam actionParam)
        {
            Guard.ArgumentNotNullOrEmptyString(workItemKey, "workItemKey");
            Guard.ArgumentNotNull(actionParam, "actionParam");

            this.actionKey = actionKey;
            this.workItemKey = workItemKey;

            this.actionParam = actionParam;
        }

        /// <summary>
        /// Gets the action key.
        /// </summary>
        /// <value>The action key.</value>
        public string ActionKey {
            get {
                return this.actionKey;
            }
        }

        /// <summary>
        /// Gets the work item key.
        /// </summary>
        /// <value>The work item key.</value>
        public string WorkItemKey {
            get {
                return this.workItemKey;
            }
        }

        public IWorkItemBaseActionParam ActionParam
        {
            get
            {
                return this.actionParam;
            }
        }
    }
}
