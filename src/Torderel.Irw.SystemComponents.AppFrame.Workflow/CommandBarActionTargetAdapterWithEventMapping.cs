/*
 * Connects a named event on any adaptee object to an action from the action manager, so raising
 * that event runs the action. Connect finds the event by reflection and binds a private handler to
 * it, and Execute calls the same handler directly. Before running, the handler refuses the action
 * in three cases: its key is already in the process-wide PendingActionInfo list, its source host
 * is inactive, or the shared DelayedCommandBarStatusAdapterUpdater blocks it. With a parameter
 * provider, an action parameter is registered under a lock on the action manager for the length of
 * the run, then cleared and removed.
 */
using System;
using System.Globalization;
using System.Reflection;

using Torderel.Framework.Collections;
using Torderel.Framework.Diagnostics;
using Torderel.Framework.Diagnostics.RealTimeTracing;
using Torderel.Framework.WorkItemModel;

using Torderel.Framework.ActionModel;
using Torderel.Framework.PresentationModel.CommandBars;

namespace Torderel.Irw.SystemComponents.AppFrame.Workflow
{
    public sealed class CommandBarActionTargetAdapterWithEventMapping : IActionTargetAdapter, IKeyedObject
    {
        #region Fields (9) 

        private readonly string actionKey;
        private readonly IActionManager actionManager;
        private readonly IActionParameterProvider actionParameterProvider;
        private readonly IActionSourceHost actionSourceHost;
        private readonly WorkItem workItem;

        private readonly string eventName;
        /// <summary>
        /// Set only when the adaptee is a command bar control template. When it is null, the
        /// selector requery after execution is skipped.
        /// </summary>
        private readonly ICommandBarControlTemplate adapteeAsCommandBarControlTempate;

        /// <summary>
        /// Stays null until the CommandBarStatusAdapterUpdater property first resolves it.
        /// </summary>
        private DelayedCommandBarStatusAdapterUpdater commandBarStatusAdapterUpdater;
        /// <summary>
        /// Delegate bound in Connect and kept so Disconnect removes the same instance. Null means
        /// Connect attached nothing.
        /// </summary>
        private Delegate handler;
        #endregion Fields 

        #region Constructors (1) 

        /// <param name="workItem">The Workitem that is used to get the delayed Updater</param>
        public CommandBarActionTargetAdapterWithEventMapping(WorkItem workItem, string actionTargetAdapterKey, IActionManager actionManager, IActionSourceHost actionSourceHost,
            string actionKey, object adaptee, IActionParameterProvider parameterProvider, string eventName)
        {
            this.workItem = workItem;
            this.eventName = eventName;

            Guard.ArgumentNotNull(actionManager, "actionManager");

            // With no key supplied, a unique key is built from the type name and a new GUID, e.g.
            // CommandBarActionTargetAdapterWithEventMapping_ followed by the GUID text.
            if (string.IsNullOrEmpty(actionTargetAdapterKey))
            {
                Key = string.Format(CultureInfo.InvariantCulture, "{0}_{1}", GetType().Name, Guid.NewGuid());
            }
            else
            {
                Key = actionTargetAdapterKey;
            }

            this.actionManager = actionManager;
            this.actionSourceHost = actionSourceHost;
            this.actionKey = actionKey;
            Adaptee = adaptee;
            actionParameterProvider = parameterProvider;

            // The action is resolved once here and kept for the adapter's lifetime, since Action
            // has only a private setter.
            Action = this.actionManager.GetAction(this.actionKey);
            Guard.ArgumentNotNull(Action, "action");

            adapteeAsCommandBarControlTempate = adaptee as ICommandBarControlTemplate;
        }
        #endregion Constructors 

        #region Properties (2) 

        public string EventName
        {
            get
            {
                return eventName;
            }
        }

        private DelayedCommandBarStatusAdapterUpdater CommandBarStatusAdapterUpdater
        {
            get
            {
                // On first use the updater is looked up in the root work item's services, and a
                // new one is added there if the lookup returns null, so adapters under the same
                // root share one instance. This needs a non-null workItem; CheckExecutionAllowed
                // reads it only after that check.
                return commandBarStatusAdapterUpdater ?? (commandBarStatusAdapterUpdater = workItem.RootWorkItem.Services.Get<DelayedCommandBarStatusAdapterUpdater>(false)
                    ?? (commandBarStatusAdapterUpdater = workItem.RootWorkItem.Services.AddNew<DelayedCommandBarStatusAdapterUpdater>()));
            }
        }

        #endregion Properties 

        #region Methods (6) 

        #region IActionTargetAdapter Members

        public IAction Action
        {
            get;
            private set;
        }

        public object Adaptee
        {
            get;
            private set;
        }

        public void Connect()
        {
            // Type.GetEvent(string) searches public events only, so a non-public event is treated
            // as missing and nothing is attached.
            var eventInfo = Adaptee.GetType().GetEvent(eventName);

            // Bug 27407 Do nothing if no event with this name exists
            // because it is a serious and fatal error if someone puts
            // a menu item into CommandBars and actions are configured
            // for it. Then we get a exception on startup.
            if (eventInfo != null && (eventInfo.EventHandlerType != null))
            {
                Guard.ArgumentNotNull(eventInfo, "eventName");

                // The private handler is fetched by name. CreateDelegate requires the event's
                // handler type to accept (object, EventArgs)-compatible arguments, such as
                // EventHandler or EventHandler<TArgs> with TArgs deriving from EventArgs;
                // otherwise it throws.
                var method = GetType().GetMethod("OnMappingEventHandler", BindingFlags.Instance | BindingFlags.NonPublic);
                handler = Delegate.CreateDelegate(eventInfo.EventHandlerType, this, method);

                eventInfo.AddEventHandler(Adaptee, handler);
            }
        }

        public void Disconnect()
        {
            // Nothing to remove when Connect attached nothing. The event is looked up again by
            // name on the adaptee's runtime type.
            if (handler != null)
            {
                Guard.ArgumentNotNullOrEmptyString(eventName, "eventName");
                var eventInfo = Adaptee.GetType().GetEvent(eventName);

                Guard.ArgumentNotNull(eventInfo, "eventName");

                eventInfo.RemoveEventHandler(Adaptee, handler);
            }
        }

        public void Execute()
        {
            // Runs the same path as a raised event, with this adapter as sender, so the execution
            // checks and pending-key handling apply as well.
            OnMappingEventHandler(this, EventArgs.Empty);
        }

        #endregion

        #region IKeyedObject Members

        public string Key
        {
            get;
            private set;
        }

        #endregion

        private void OnMappingEventHandler(object sender, EventArgs e)
        {
            // Without a target the call is ignored without any trace.
            if (Action.Target != null)
            {
                if (CheckExecutionAllowed())
                {
                    using (var traceScope = new TraceScope(TracingOpcodes.ExecuteCommandBar, ObjectId.None, ObjectId.None, Action.Key))
                    {
                        if (actionParameterProvider != null)
                        {
                            ActionParameter actionParameter = null;

                            // Lock on ActionManager to ensure that the action parameter
                            // of the right action will be removed
                            lock (actionManager)
                            {
                                // The parameter carries the event sender, the target's bound
                                // object and the provider's current value. The lock is held across
                                // Action.Execute, so other threads locking the action manager wait
                                // until the run ends.
                                actionParameter = actionManager.AddNewActionParameter(Action.Key, sender, Action.Target.BoundTarget, actionParameterProvider.ParameterValue);

                                try
                                {
                                    // Adding the key before Execute makes CheckExecutionAllowed
                                    // refuse a nested run of the same action, e.g. when the event
                                    // fires again during Execute. The finally block removes the
                                    // key even when Execute throws.
                                    PendingActionInfo.PendingActions.Add(Action.Key);
                                    Action.Execute();

                                    // If command bar button is a selector then requery new
                                    // status to prevent invalid selected item
                                    if ((adapteeAsCommandBarControlTempate != null) && (adapteeAsCommandBarControlTempate.Style == CommandBarControlTemplateStyle.Selector))
                                    {
                                        actionManager.QueryStatus(Action);
                                    }
                                }
                                finally
                                {
                                    PendingActionInfo.PendingActions.Remove(Action.Key);
                                    ClearActionParameter(actionParameter);
                                    actionManager.RemoveActionParameter(actionParameter);
                                }
                            }
                        }
                        else
                        {
                            try
                            {
                                PendingActionInfo.PendingActions.Add(Action.Key);
                                Action.Execute();
                            }
                            finally
                            {
                                PendingActionInfo.PendingActions.Remove(Action.Key);
                            }
                        }
                        // Done is reached only when no exception escaped; on failure the scope is
                        // disposed without it.
                        traceScope.Done();
                    }
                }
                else
                {
                    TraceEvent.Trace(TracingOpcodes.ExecuteCommandBar, "Execution NOT ALLOWED " + Action.Key);
                }

            }
        }

        // Fix VL31 for #CUP15-000012662
        private static void ClearActionParameter(ActionParameter actionParameter)
        {
            if (actionParameter != null)
            {
                // Only parameter data of this type is cleared; other data is left untouched.
                var workItemBaseActionParam = actionParameter.Data as Kernel.WorkItemBaseActionParam;
                
                if (workItemBaseActionParam != null)
                {
                    // Bug 21466 [WA] Memory leak Action parameter now stores workitem, too.
                    workItemBaseActionParam.Context = null;
                    workItemBaseActionParam.ActionExecuter = null;

                    workItemBaseActionParam.InjectedState.Clear();
                }
            }
        }

        private bool CheckExecutionAllowed()
        {
            // PendingActionInfo is one static list shared by all adapters, so a run of this key
            // started from any adapter blocks this one.
            if (PendingActionInfo.PendingActions.Contains(Action.Key))
            {
                TraceEvent.Trace(TracingOpcodes.ExecuteCommandBar, "Action-Exceution " + Action.Key + " is pending!");
                return false;
            }

            // A null source host does not block execution.
            if (actionSourceHost != null && !actionSourceHost.IsActive)
            {
                TraceEvent.Trace(TracingOpcodes.ExecuteCommandBar, "Action " + Action.Key + " not executed. ActionSourceHost not active!");
                return false;
            }

            // Execution is allowed with no work item or when delayed updating is disabled.
            // Otherwise the updater decides, and it only consults a queued status adapter for this
            // same adaptee.
            return workItem == null || !CommandBarStatusAdapterUpdater.Enabled || CommandBarStatusAdapterUpdater.CheckExecutionAllowed(this);
        }

        #endregion Methods 
    }
}
