using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;

namespace Torderel.Framework.ActionModel
{
    /// <summary>
    /// A host of action sources (a shell's command bars, a view's buttons).
    /// </summary>
    public interface IActionSourceHost
    {
        /// <summary>Gets the key.</summary>
        string Key { get; }

        /// <summary>Gets the action manager.</summary>
        IActionManager ActionManager { get; }

        /// <summary>Gets the object the host belongs to.</summary>
        object Owner { get; }

        /// <summary>Gets or sets whether the host's bindings are updated.</summary>
        bool IsActive { get; set; }

        /// <summary>Gets whether the host is attached to an owner.</summary>
        bool IsAttached { get; }

        /// <summary>Gets the action sources.</summary>
        ReadOnlyCollection<IActionSource> ActionSources { get; }

        /// <summary>Adds an action source for the action key.</summary>
        IActionSource AddNewActionSource(string actionKey);

        /// <summary>Gets the action source for the action key, or null.</summary>
        IActionSource GetActionSource(string actionKey);

        /// <summary>Removes an action source.</summary>
        void RemoveActionSource(IActionSource actionSource);
    }

    /// <summary>
    /// The UI side of an action: the elements that fire it and the elements that show its status.
    /// </summary>
    public interface IActionSource
    {
        /// <summary>Gets the action key.</summary>
        string Key { get; }

        /// <summary>Gets the action key (the same as <see cref="Key"/>).</summary>
        string ActionKey { get; }

        /// <summary>Gets the host.</summary>
        IActionSourceHost ActionSourceHost { get; }

        /// <summary>Gets or sets whether the status bindings are updated even when the status did not change.</summary>
        bool AlwaysForceActionStatusBindingsUpdate { get; set; }

        /// <summary>Gets the target bindings.</summary>
        IList<IActionTargetBinding> ActionTargetBindings { get; }

        /// <summary>Gets the status bindings.</summary>
        IList<IActionStatusBinding> ActionStatusBindings { get; }

        /// <summary>Binds an adapter that fires the action.</summary>
        IActionTargetBinding AddNewActionTargetBinding(IActionTargetAdapter adapter);

        /// <summary>Binds the event of the object (e.g. a button's "Click") so that raising it fires the action.</summary>
        IActionTargetBinding AddNewActionTargetBinding(object adaptee, string eventName);

        /// <summary>Binds an adapter that shows the status of the action.</summary>
        IActionStatusBinding AddNewActionStatusBinding(IActionStatusAdapter adapter);

        /// <summary>Binds a property of an object to a property of the action's status.</summary>
        IActionStatusBinding AddNewActionStatusBinding(object target, string targetProperty, string statusProperty);

        /// <summary>Removes a target binding.</summary>
        void RemoveActionTargetBinding(IActionTargetBinding binding);

        /// <summary>Removes a status binding.</summary>
        void RemoveActionStatusBinding(IActionStatusBinding binding);

        /// <summary>Updates every status binding.</summary>
        void UpdateStatusBindings();
    }

    /// <summary>
    /// Binds an <see cref="IActionTargetAdapter"/> to an action source.
    /// </summary>
    public interface IActionTargetBinding
    {
        /// <summary>Gets the adapter.</summary>
        IActionTargetAdapter Adapter { get; }

        /// <summary>Disconnects the adapter from its adaptee.</summary>
        void Unbind();
    }

    /// <summary>
    /// Binds a status display to an action source.
    /// </summary>
    public interface IActionStatusBinding
    {
        /// <summary>Gets the adapter, or null for a property binding.</summary>
        IActionStatusAdapter Adapter { get; }

        /// <summary>Shows the current status of the action.</summary>
        void Update();
    }

    /// <summary>
    /// Fires an action when something happens to the adaptee.
    /// </summary>
    public interface IActionTargetAdapter
    {
        /// <summary>Gets the action.</summary>
        IAction Action { get; }

        /// <summary>Gets the adapted object.</summary>
        object Adaptee { get; }

        /// <summary>Starts listening to the adaptee.</summary>
        void Connect();

        /// <summary>Stops listening to the adaptee.</summary>
        void Disconnect();

        /// <summary>Fires the action.</summary>
        void Execute();
    }

    /// <summary>
    /// Shows the status of an action on the adaptee.
    /// </summary>
    public interface IActionStatusAdapter
    {
        /// <summary>Gets the action.</summary>
        IAction Action { get; }

        /// <summary>Gets the adapted object.</summary>
        object Adaptee { get; }

        /// <summary>Shows the status.</summary>
        void Update();
    }

    /// <summary>
    /// Gives the parameter an adapter passes with its action.
    /// </summary>
    public interface IActionParameterProvider
    {
        /// <summary>Gets the parameter value.</summary>
        object ParameterValue { get; }
    }

    /// <summary>
    /// Gives a fixed parameter value.
    /// </summary>
    /// <typeparam name="T">The type of the value.</typeparam>
    public class ActionParameterProvider<T> : IActionParameterProvider
    {
        private readonly T value;

        /// <summary>
        /// Initializes a new instance with the value.
        /// </summary>
        public ActionParameterProvider(T value)
        {
            this.value = value;
        }

        /// <summary>Gets the value.</summary>
        public object ParameterValue
        {
            get { return this.value; }
        }
    }

    /// <summary>
    /// A parameter stored for the next execution of an action.
    /// </summary>
    public class ActionParameter
    {
        /// <summary>
        /// Initializes a new instance.
        /// </summary>
        public ActionParameter(string actionKey, object sender, object target, object data)
        {
            this.ActionKey = actionKey;
            this.Sender = sender;
            this.Target = target;
            this.Data = data;
        }

        /// <summary>Gets the action key.</summary>
        public string ActionKey { get; private set; }

        /// <summary>Gets the object that fired the action.</summary>
        public object Sender { get; private set; }

        /// <summary>Gets the object the action is routed to.</summary>
        public object Target { get; private set; }

        /// <summary>Gets the data.</summary>
        public object Data { get; private set; }
    }

    /// <summary>
    /// Fires an action when the adaptee raises the named event (once bound to an action source).
    /// </summary>
    public class ActionTargetAdapterWithEventMapping : IActionTargetAdapter
    {
        private readonly IActionManager actionManager;
        private readonly IActionParameterProvider parameterProvider;
        private readonly string eventName;
        private Delegate handler;

        /// <summary>
        /// Initializes a new instance without a parameter provider (the action gets no parameter).
        /// </summary>
        public ActionTargetAdapterWithEventMapping(IActionManager actionManager, string actionKey, object adaptee, string eventName)
            : this(actionManager, actionKey, adaptee, null, eventName)
        {
        }

        /// <summary>
        /// Initializes a new instance and connects it to the adaptee's event.
        /// </summary>
        public ActionTargetAdapterWithEventMapping(IActionManager actionManager, string actionKey, object adaptee,
            IActionParameterProvider parameterProvider, string eventName)
        {
            this.actionManager = actionManager;
            this.Adaptee = adaptee;
            this.parameterProvider = parameterProvider;
            this.eventName = eventName;
            this.Action = actionManager.GetAction(actionKey) ?? actionManager.AddNewAction(actionKey);
        }

        /// <summary>Gets the action.</summary>
        public IAction Action { get; private set; }

        /// <summary>Gets the adaptee.</summary>
        public object Adaptee { get; private set; }

        /// <summary>Hooks the adaptee's event.</summary>
        public void Connect()
        {
            var eventInfo = this.Adaptee == null ? null : this.Adaptee.GetType().GetEvent(this.eventName);
            if (eventInfo != null && this.handler == null)
            {
                var method = this.GetType().GetMethod("OnEvent", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic);
                this.handler = Delegate.CreateDelegate(eventInfo.EventHandlerType, this, method);
                eventInfo.AddEventHandler(this.Adaptee, this.handler);
            }
        }

        /// <summary>Unhooks the adaptee's event.</summary>
        public void Disconnect()
        {
            if (this.handler != null)
            {
                this.Adaptee.GetType().GetEvent(this.eventName).RemoveEventHandler(this.Adaptee, this.handler);
                this.handler = null;
            }
        }

        /// <summary>Fires the action.</summary>
        public void Execute()
        {
            this.OnEvent(this.Adaptee, EventArgs.Empty);
        }

        private void OnEvent(object sender, EventArgs e)
        {
            if (this.Action.Target == null)
            {
                return;
            }

            ActionParameter parameter = null;
            if (this.parameterProvider != null)
            {
                parameter = this.actionManager.AddNewActionParameter(this.Action.Key, sender, this.Action.Target.BoundTarget, this.parameterProvider.ParameterValue);
            }

            try
            {
                this.Action.Execute();
            }
            finally
            {
                if (parameter != null)
                {
                    this.actionManager.RemoveActionParameter(parameter);
                }
            }
        }
    }
}
