using Torderel.Framework.Collections;

namespace Torderel.Framework.ActionModel
{
    /// <summary>
    /// The base of status adapters: <see cref="Update"/> hands the action's routed status (null when no status
    /// answers for the action) to <see cref="ApplyStatus"/>.
    /// </summary>
    public abstract class ActionStatusAdapter : IActionStatusAdapter, IKeyedObject
    {
        /// <summary>
        /// Initializes a new instance.
        /// </summary>
        /// <param name="key">The key of the adapter.</param>
        /// <param name="adaptee">The element that shows the status.</param>
        /// <param name="action">The action.</param>
        protected ActionStatusAdapter(string key, object adaptee, IAction action)
        {
            this.Key = key;
            this.Adaptee = adaptee;
            this.Action = action;
        }

        /// <inheritdoc />
        public string Key { get; private set; }

        /// <inheritdoc />
        public object Adaptee { get; private set; }

        /// <inheritdoc />
        public IAction Action { get; private set; }

        /// <inheritdoc />
        public void Update()
        {
            this.ApplyStatus(this.Action == null ? null : this.Action.Status);
        }

        /// <summary>
        /// Shows the status on the adaptee.
        /// </summary>
        /// <param name="actionStatus">The routed status, or null.</param>
        protected abstract void ApplyStatus(IActionStatus actionStatus);
    }
}
