/*
 * Keeps, per owner, the action sources of each action key and the bindings that either fire an
 * action or show its status. A host holds its sources in a list. Each source holds target
 * bindings, whose adapters are connected when added and disconnected when removed. It also holds
 * status bindings, which UpdateStatusBindings refreshes. A status binding either defers to its
 * adapter or looks up the action by the source's key in the host's action manager, then copies one
 * property of its status onto a target object by reflection.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;

namespace Torderel.Framework.ActionModel
{
    /// <summary>
    /// The action sources of one owner (a shell, a view).
    /// </summary>
    internal sealed class ManagedActionSourceHost : IActionSourceHost
    {
        /// <summary>
        /// Keeps insertion order and does not check keys for duplicates, so GetActionSource returns
        /// the earliest source added for a key.
        /// </summary>
        private readonly List<IActionSource> sources = new List<IActionSource>();

        public ManagedActionSourceHost(IActionManager manager, string key, object owner)
        {
            this.ActionManager = manager;
            this.Key = key;
            this.Owner = owner;
            this.IsActive = true;
        }

        public string Key { get; private set; }

        public IActionManager ActionManager { get; private set; }

        public object Owner { get; private set; }

        public bool IsActive { get; set; }

        public bool IsAttached
        {
            // Depends only on the owner given to the constructor, the only place Owner is set.
            get { return this.Owner != null; }
        }

        public ReadOnlyCollection<IActionSource> ActionSources
        {
            // Returns a copy, so callers can enumerate it while sources are added or removed.
            get { return this.sources.ToList().AsReadOnly(); }
        }

        public IActionSource AddNewActionSource(string actionKey)
        {
            var source = new ManagedActionSource(this, actionKey);
            this.sources.Add(source);
            return source;
        }

        public IActionSource GetActionSource(string actionKey)
        {
            // Keys compare with ordinal, case-sensitive string equality; the result is null when
            // no source has the key.
            return this.sources.FirstOrDefault(s => s.Key == actionKey);
        }

        public void RemoveActionSource(IActionSource actionSource)
        {
            this.sources.Remove(actionSource);
        }
    }

    /// <summary>
    /// The bindings of one action key in a host.
    /// </summary>
    internal sealed class ManagedActionSource : IActionSource
    {
        public ManagedActionSource(IActionSourceHost host, string key)
        {
            this.ActionSourceHost = host;
            this.Key = key;
            this.ActionTargetBindings = new List<IActionTargetBinding>();
            this.ActionStatusBindings = new List<IActionStatusBinding>();
        }

        public string Key { get; private set; }

        public string ActionKey
        {
            get { return this.Key; }
        }

        public IActionSourceHost ActionSourceHost { get; private set; }

        public bool AlwaysForceActionStatusBindingsUpdate { get; set; }

        public IList<IActionTargetBinding> ActionTargetBindings { get; private set; }

        public IList<IActionStatusBinding> ActionStatusBindings { get; private set; }

        public IActionTargetBinding AddNewActionTargetBinding(IActionTargetAdapter adapter)
        {
            var binding = new ManagedActionTargetBinding(adapter);
            this.ActionTargetBindings.Add(binding);
            // The binding is listed before the adapter starts listening; from then on the adaptee
            // can fire the action.
            adapter.Connect();
            return binding;
        }

        public IActionTargetBinding AddNewActionTargetBinding(object adaptee, string eventName)
        {
            // The adapter is built from the host's manager and this source's key, and its
            // constructor gets or adds the action, so binding to an unknown key creates that
            // action.
            return this.AddNewActionTargetBinding(new ActionTargetAdapterWithEventMapping(this.ActionSourceHost.ActionManager, this.Key, adaptee, eventName));
        }

        public IActionStatusBinding AddNewActionStatusBinding(IActionStatusAdapter adapter)
        {
            // Adapter bindings get null target and property names, which Update never reads
            // because it returns once the adapter has updated.
            var binding = new ManagedActionStatusBinding(this, adapter, null, null, null);
            this.ActionStatusBindings.Add(binding);
            return binding;
        }

        public IActionStatusBinding AddNewActionStatusBinding(object target, string targetProperty, string statusProperty)
        {
            var binding = new ManagedActionStatusBinding(this, null, target, targetProperty, statusProperty);
            this.ActionStatusBindings.Add(binding);
            return binding;
        }

        public void RemoveActionTargetBinding(IActionTargetBinding binding)
        {
            // Only a binding that was actually in this source is unbound, so a foreign or already
            // removed binding is not disconnected again.
            if (this.ActionTargetBindings.Remove(binding))
            {
                binding.Unbind();
            }
        }

        public void RemoveActionStatusBinding(IActionStatusBinding binding)
        {
            // Status bindings hold no connection, so removing one only drops it from the list.
            this.ActionStatusBindings.Remove(binding);
        }

        public void UpdateStatusBindings()
        {
            // Iterates over a copy so that a binding whose Update adds or removes status bindings
            // does not break the enumeration.
            foreach (IActionStatusBinding binding in this.ActionStatusBindings.ToList())
            {
                binding.Update();
            }
        }
    }

    internal sealed class ManagedActionTargetBinding : IActionTargetBinding
    {
        public ManagedActionTargetBinding(IActionTargetAdapter adapter)
        {
            this.Adapter = adapter;
        }

        public IActionTargetAdapter Adapter { get; private set; }

        public void Unbind()
        {
            this.Adapter.Disconnect();
        }
    }

    /// <summary>
    /// Shows the status through an adapter, or copies a property of the routed status (Executable, Visible,
    /// IsChecked, Locked, AccessDenied) to a property of the target object.
    /// </summary>
    internal sealed class ManagedActionStatusBinding : IActionStatusBinding
    {
        private readonly ManagedActionSource source;
        private readonly object target;
        private readonly string targetProperty;
        private readonly string statusProperty;

        public ManagedActionStatusBinding(ManagedActionSource source, IActionStatusAdapter adapter, object target, string targetProperty, string statusProperty)
        {
            this.source = source;
            this.Adapter = adapter;
            this.target = target;
            this.targetProperty = targetProperty;
            this.statusProperty = statusProperty;
        }

        public IActionStatusAdapter Adapter { get; private set; }

        public void Update()
        {
            if (this.Adapter != null)
            {
                this.Adapter.Update();
                return;
            }

            // The action is looked up again on every update, so a binding made before its action
            // exists starts working once the action is added.
            IAction action = this.source.ActionSourceHost.ActionManager.GetAction(this.source.Key);
            if (action == null || this.target == null)
            {
                return;
            }

            // Prefers the routed IActionStatus, whose properties hold the last query; without one,
            // it queries afresh and reads the CommandStatusQueryResult. Both expose Executable,
            // Visible, IsChecked, Locked and AccessDenied.
            object status = (object)action.Status ?? action.QueryStatus();
            var statusInfo = status.GetType().GetProperty(this.statusProperty);
            var targetInfo = this.target.GetType().GetProperty(this.targetProperty);
            // Unmatched names are skipped silently. For example, with statusProperty "Executable"
            // and targetProperty "Enabled", target.Enabled receives the status's Executable value
            // only if both public properties exist and Enabled has a setter.
            if (statusInfo != null && targetInfo != null && targetInfo.CanWrite)
            {
                targetInfo.SetValue(this.target, statusInfo.GetValue(status, null), null);
            }
        }
    }
}
