using System.Collections.Generic;

namespace Torderel.Irw.SystemComponents.Common.Business
{
    /// <summary>
    /// Forwards settings to several components at once: every setting is recorded as an
    /// <see cref="Action"/>, applied to all components registered so far and replayed on components
    /// registered later, in the order the settings were made.
    /// </summary>
    /// <typeparam name="T">The kind of component handled.</typeparam>
    internal abstract class HandlerBase<T>
        where T : class
    {
        private readonly List<T> items = new List<T>();
        private readonly List<Action> actions = new List<Action>();
        private readonly object lockCollection = new object();

        /// <summary>
        /// Gets the object to lock while reading <see cref="InnerCollection"/>.
        /// </summary>
        protected object LockCollection
        {
            get { return this.lockCollection; }
        }

        /// <summary>
        /// Gets the components registered, in the order of registration.
        /// </summary>
        protected ICollection<T> InnerCollection
        {
            get { return this.items; }
        }

        /// <summary>
        /// Registers a component and applies the settings made so far to it; null and a component
        /// registered already are ignored.
        /// </summary>
        /// <param name="item">The component.</param>
        public void AddItemToBeHandled(T item)
        {
            lock (this.lockCollection)
            {
                if (item == null || this.items.Contains(item))
                {
                    return;
                }

                this.items.Add(item);
                foreach (Action action in this.actions)
                {
                    this.ExecuteAction(item, action);
                }
            }
        }

        /// <summary>
        /// Unregisters a component; it keeps the settings it got.
        /// </summary>
        /// <param name="item">The component.</param>
        public void RemoveItemToBeHandled(T item)
        {
            lock (this.lockCollection)
            {
                this.items.Remove(item);
            }
        }

        /// <summary>
        /// Records a setting and applies it to every registered component.
        /// </summary>
        /// <param name="methodId">Tells <see cref="ExecuteAction"/> which setting it is.</param>
        /// <param name="parameters">The values of the setting, in the order ExecuteAction reads them.</param>
        protected void AddSettingAction(int methodId, params object[] parameters)
        {
            Action action = new Action(methodId, parameters);
            lock (this.lockCollection)
            {
                this.actions.Add(action);
                foreach (T item in this.items.ToArray())
                {
                    this.ExecuteAction(item, action);
                }
            }
        }

        /// <summary>
        /// Applies a recorded setting to a component.
        /// </summary>
        /// <param name="item">The component.</param>
        /// <param name="action">The setting.</param>
        protected abstract void ExecuteAction(T item, Action action);

        /// <summary>
        /// A recorded setting: which one, and its values.
        /// </summary>
        protected sealed class Action
        {
            /// <summary>
            /// Initializes a new setting.
            /// </summary>
            /// <param name="methodId">Which setting it is.</param>
            /// <param name="parameters">Its values.</param>
            public Action(int methodId, object[] parameters)
            {
                this.MethodId = methodId;
                this.Parameters = parameters;
            }

            /// <summary>
            /// Gets which setting it is.
            /// </summary>
            public int MethodId { get; private set; }

            /// <summary>
            /// Gets the values of the setting.
            /// </summary>
            public object[] Parameters { get; private set; }
        }
    }
}
