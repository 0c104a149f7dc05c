using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Reflection;
using Torderel.Framework.EventModel;
using Torderel.Framework.PlugInModel;
using Torderel.Framework.WorkItemModel;

namespace Torderel.Framework.ActionModel
{
    /// <summary>
    /// Routes an action key to the action targets registered for it. The levels are searched from the most
    /// specific ("Control") to the most general ("Application"); the first level whose active contexts hold a
    /// target for the key gets the action, and its first target for the key runs.
    /// </summary>
    [Service(typeof(IActionManager))]
    public class ActionManager : IActionManager, IActionCategory
    {
        /// <inheritdoc />
        IActionManager IActionCategory.ActionManager
        {
            get { return this; }
        }

        /// <summary>
        /// The level that takes the targets of a class without [ActionContext].
        /// </summary>
        public const string DefaultActionContextLevel = "WorkItem";

        /// <summary>The levels from the narrowest to the widest: a use case holds work items, so its defaults come after them.</summary>
        private static readonly string[] LevelKeys = { "Control", "View", "WorkItem", "UseCase", "EntryPoint", "Application" };

        private readonly List<IActionContextLevel> levels = new List<IActionContextLevel>();
        private readonly Dictionary<string, ManagedAction> actions = new Dictionary<string, ManagedAction>();
        private readonly List<ActionParameter> parameters = new List<ActionParameter>();
        private readonly List<IActionSourceHost> sourceHosts = new List<IActionSourceHost>();
        private readonly List<object> scannedItems = new List<object>();

        /// <summary>
        /// Initializes a new instance with the standard levels.
        /// </summary>
        public ActionManager()
        {
            foreach (string key in LevelKeys)
            {
                this.levels.Add(new ManagedActionContextLevel(this, key));
            }
        }

        /// <inheritdoc />
        public ReadOnlyCollection<IAction> Actions
        {
            get { return this.actions.Values.Cast<IAction>().ToList().AsReadOnly(); }
        }

        /// <inheritdoc />
        public ReadOnlyCollection<IActionContextLevel> ActionContextLevels
        {
            get { return this.levels.AsReadOnly(); }
        }

        /// <inheritdoc />
        public ReadOnlyCollection<IActionSourceHost> ActionSourceHosts
        {
            get { return this.sourceHosts.AsReadOnly(); }
        }

        /// <inheritdoc />
        public IAction GetAction(string actionKey)
        {
            ManagedAction action;
            return actionKey != null && this.actions.TryGetValue(actionKey, out action) ? action : null;
        }

        /// <inheritdoc />
        public IAction AddNewAction(string actionKey)
        {
            ManagedAction action;
            if (!this.actions.TryGetValue(actionKey, out action))
            {
                action = new ManagedAction(this, actionKey);
                this.actions.Add(actionKey, action);
            }

            return action;
        }

        /// <inheritdoc />
        public void RemoveAction(IAction action)
        {
            if (action != null)
            {
                this.actions.Remove(action.Key);
            }
        }

        /// <inheritdoc />
        public IActionContextLevel GetActionContextLevel(string key)
        {
            return this.levels.FirstOrDefault(l => l.Key == key);
        }

        /// <inheritdoc />
        public void QueryStatus(object item = null)
        {
            IAction single = item as IAction ?? (item is string ? this.GetAction((string)item) : null);
            IEnumerable<IAction> toQuery = single != null ? new[] { single } : (IEnumerable<IAction>)this.actions.Values.ToList();
            foreach (IAction action in toQuery)
            {
                action.QueryStatus();
                foreach (IActionSourceHost host in this.sourceHosts.ToList())
                {
                    IActionSource source = host.IsActive ? host.GetActionSource(action.Key) : null;
                    if (source != null)
                    {
                        source.UpdateStatusBindings();
                    }
                }
            }
        }

        /// <inheritdoc />
        public void UpdateActionTargetRoutes(object item = null)
        {
            this.ScanRoutes(item, true);
        }

        /// <inheritdoc />
        public void UpdateActionStatusRoutes(object item = null)
        {
            this.ScanRoutes(item, false);
        }

        /// <inheritdoc />
        public ActionParameter AddNewActionParameter(string actionKey, object sender, object target, object data)
        {
            var parameter = new ActionParameter(actionKey, sender, target, data);
            this.parameters.Add(parameter);
            return parameter;
        }

        /// <inheritdoc />
        public ActionParameter GetActionParameter(string actionKey)
        {
            return this.parameters.LastOrDefault(p => p.ActionKey == actionKey);
        }

        /// <inheritdoc />
        public void RemoveActionParameter(ActionParameter actionParameter)
        {
            this.parameters.Remove(actionParameter);
        }

        /// <inheritdoc />
        public IActionSourceHost AddNewActionSourceHost(string key, object owner)
        {
            var host = new ManagedActionSourceHost(this, key, owner);
            this.sourceHosts.Add(host);
            return host;
        }

        /// <inheritdoc />
        public IActionSourceHost GetActionSourceHost(string key, object owner)
        {
            return this.sourceHosts.FirstOrDefault(h => h.Key == key) ?? this.AddNewActionSourceHost(key, owner);
        }

        /// <summary>
        /// Takes the contexts of the owner out of the routing (or puts them back when the event asks so).
        /// </summary>
        [EventSubscription("topic://IActionManager/DeactivateActionContext")]
        public void OnDeactivateActionContext(object sender, EventArgs e)
        {
            var args = e as ActionContextEventArgs;
            object owner = args != null && args.Owner != null ? args.Owner : sender;
            foreach (IActionContext context in this.ContextsOf(owner))
            {
                if (args != null && args.Activate)
                {
                    context.Activate();
                }
                else
                {
                    context.Deactivate();
                }
            }

            if (args != null && args.QueryStatus)
            {
                this.QueryStatus(null);
            }
        }

        /// <summary>
        /// Removes the contexts of the owner.
        /// </summary>
        [EventSubscription("topic://IActionManager/RemoveActionContext")]
        public void OnRemoveActionContext(object sender, EventArgs e)
        {
            var args = e as ActionContextEventArgs;
            object owner = args != null && args.Owner != null ? args.Owner : sender;
            foreach (IActionContext context in this.ContextsOf(owner))
            {
                context.ActionContextLevel.RemoveActionContext(context);
            }
        }

        private IEnumerable<IActionContext> ContextsOf(object owner)
        {
            return this.levels.SelectMany(l => l.ActionContexts).Where(c => ReferenceEquals(c.Owner, owner)).ToList();
        }

        /// <summary>
        /// Makes sure an action exists for a key that got a target or a status.
        /// </summary>
        internal void EnsureAction(string actionKey)
        {
            this.AddNewAction(actionKey);
        }

        /// <summary>
        /// The targets an action key is routed to: those of the first level whose active contexts hold any.
        /// </summary>
        internal List<IActionTarget> RouteTargets(string actionKey)
        {
            foreach (IActionContextLevel level in this.levels)
            {
                var found = level.ActionContexts.Where(c => c.IsActive)
                    .SelectMany(c => c.ActionTargets).Where(t => t.ActionKey == actionKey).ToList();
                if (found.Count > 0)
                {
                    return found;
                }
            }

            return new List<IActionTarget>();
        }

        /// <summary>
        /// The statuses an action key is routed to: those of the first level whose active contexts hold any.
        /// </summary>
        internal List<IActionStatus> RouteStatuses(string actionKey)
        {
            foreach (IActionContextLevel level in this.levels)
            {
                var found = level.ActionContexts.Where(c => c.IsActive)
                    .SelectMany(c => c.ActionStatuses).Where(s => s.ActionKey == actionKey).ToList();
                if (found.Count > 0)
                {
                    return found;
                }
            }

            return new List<IActionStatus>();
        }

        private void ScanRoutes(object item, bool targets)
        {
            var seen = new HashSet<object>();
            if (item != null)
            {
                if (!this.scannedItems.Contains(item))
                {
                    this.scannedItems.Add(item);
                }

                this.Scan(item, targets, seen);
                return;
            }

            foreach (object scanned in this.scannedItems.ToList())
            {
                var workItem = scanned as WorkItem;
                if (workItem != null && workItem.Status == WorkItemStatus.Terminated)
                {
                    this.scannedItems.Remove(scanned);
                    continue;
                }

                this.Scan(scanned, targets, seen);
            }
        }

        private void Scan(object item, bool targets, HashSet<object> seen)
        {
            if (item == null || !seen.Add(item))
            {
                return;
            }

            this.Register(item, targets);

            var workItem = item as WorkItem;
            if (workItem != null)
            {
                foreach (object child in (IEnumerable)workItem.WorkItems)
                {
                    object childWorkItem = child is KeyValuePair<string, WorkItem> ? ((KeyValuePair<string, WorkItem>)child).Value : child;
                    this.Scan(childWorkItem, targets, seen);
                }
            }
        }

        /// <summary>
        /// Registers the [ActionTarget] (or [ActionStatus]) methods of one object in its owner context of the
        /// level its [ActionContext] names, and activates that context; methods registered before are not added again.
        /// </summary>
        private void Register(object item, bool targets)
        {
            var methods = new List<KeyValuePair<string, MethodInfo>>();
            for (Type type = item.GetType(); type != null && type != typeof(object); type = type.BaseType)
            {
                foreach (MethodInfo method in type.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    IEnumerable<string> keys = targets
                        ? method.GetCustomAttributes(typeof(ActionTargetAttribute), true).Cast<ActionTargetAttribute>().Select(a => a.ActionKey)
                        : method.GetCustomAttributes(typeof(ActionStatusAttribute), true).Cast<ActionStatusAttribute>().Select(a => a.ActionKey);
                    foreach (string key in keys.Distinct())
                    {
                        if (!methods.Any(m => m.Key == key && m.Value.Name == method.Name))
                        {
                            methods.Add(new KeyValuePair<string, MethodInfo>(key, method));
                        }
                    }
                }
            }

            if (methods.Count == 0)
            {
                return;
            }

            var contextAttribute = (ActionContextAttribute)Attribute.GetCustomAttribute(item.GetType(), typeof(ActionContextAttribute), true);
            IActionContextLevel level = this.GetActionContextLevel(contextAttribute != null ? contextAttribute.ActionContextLevelKey : DefaultActionContextLevel)
                ?? this.GetActionContextLevel(DefaultActionContextLevel);
            IActionContext context = level.ActionContexts.FirstOrDefault(c => ReferenceEquals(c.Owner, item)) ?? level.AddNewActionContext(item);
            context.Activate();

            foreach (var entry in methods)
            {
                if (targets)
                {
                    // A target may also take the event handler form (sender, EventArgs): it gets the target object and no data.
                    var handler = (EventHandler)Delegate.CreateDelegate(typeof(EventHandler), item, entry.Value, false);
                    var executer = (CommandExecuter)Delegate.CreateDelegate(typeof(CommandExecuter), item, entry.Value, false)
                        ?? (handler != null ? () => handler(item, EventArgs.Empty) : (CommandExecuter)null);
                    // A method of the item a generated provider already registered in a context of its own
                    // (bound to the item) is not added again: the action would run it twice.
                    bool registered = level.ActionContexts.SelectMany(c => c.ActionTargets).Any(t => t.ActionKey == entry.Key && ReferenceEquals(t.BoundTarget, item)
                        && t.Commands.OfType<ManagedCommand>().Any(command => command.Executer.Method.MethodHandle == entry.Value.MethodHandle));
                    if (executer != null && !registered && !context.ActionTargets.Any(t => t.ActionKey == entry.Key && t.Name == entry.Value.Name))
                    {
                        context.AddNewActionTarget(entry.Key, entry.Value.Name, item).AddNewCommand(executer);
                    }
                }
                else
                {
                    var executer = (CommandStatusQueryExecuter)Delegate.CreateDelegate(typeof(CommandStatusQueryExecuter), item, entry.Value, false);
                    if (executer != null && !context.ActionStatuses.Any(s => s.ActionKey == entry.Key && s.Name == entry.Value.Name))
                    {
                        context.AddNewActionStatus(entry.Key, entry.Value.Name, item).AddNewCommandStatus(executer);
                    }
                }
            }
        }
    }
}
