using System;

namespace Torderel.Framework.ActionModel
{
    /// <summary>
    /// The data of the events by which a view or work item deactivates or removes its action contexts
    /// ("topic://IActionManager/DeactivateActionContext", "topic://IActionManager/RemoveActionContext").
    /// </summary>
    public class ActionContextEventArgs : EventArgs
    {
        /// <summary>
        /// Initializes a new instance for the owner of the contexts.
        /// </summary>
        public ActionContextEventArgs(object owner)
            : this(owner, false, false)
        {
        }

        /// <summary>
        /// Initializes a new instance for the owner of the contexts.
        /// </summary>
        /// <param name="owner">The object whose contexts are meant.</param>
        /// <param name="activate">Whether the contexts are to be activated.</param>
        /// <param name="queryStatus">Whether the status of the actions is to be queried afterwards.</param>
        public ActionContextEventArgs(object owner, bool activate, bool queryStatus)
        {
            this.Owner = owner;
            this.Activate = activate;
            this.QueryStatus = queryStatus;
        }

        /// <summary>Gets the object whose contexts are meant.</summary>
        public object Owner { get; private set; }

        /// <summary>Gets whether the contexts are to be activated.</summary>
        public bool Activate { get; private set; }

        /// <summary>Gets whether the status of the actions is to be queried afterwards.</summary>
        public bool QueryStatus { get; private set; }
    }
}
