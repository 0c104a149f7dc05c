using System;
using System.Collections.Generic;
using System.Linq;

using Torderel.Framework.Collections;
using Torderel.Framework.Diagnostics;
using Torderel.Framework.EventModel;

using Torderel.Irw.SystemComponents.StandardUI.Interface;

namespace Torderel.Irw.SystemComponents.StandardUI.Workflow
{
    /// <summary>
    /// A keyed set of links owned by one manager; the group follows the manager's link and group
    /// removals and unsubscribes itself when it is removed.
    /// </summary>
    internal class ContextLinkGroup : IContextLinkGroup
    {
        #region events

        /// <summary>
        /// Notifies of state changes.
        /// </summary>
        public event EventHandler StateChanged;

        /// <summary>
        /// Notifies when a context link has been added.
        /// </summary>
        public event EventHandler<DataEventArgs<IContextLink>> ContextLinkAdded;

        /// <summary>
        /// Notifies when a context link has been removed.
        /// </summary>
        public event EventHandler<DataEventArgs<IContextLink>> ContextLinkRemoved;

        #endregion //events

        #region fields

        /// <summary>
        /// The context links of this group.
        /// </summary>
        readonly Dictionary<string, IContextLink> contextLinks;

        /// <summary>
        /// The default state of a context link group. <see cref="ContextLinkGroupState"/>.
        /// </summary>
        const ContextLinkGroupState DefaultState = ContextLinkGroupState.Valid;

        /// <summary>
        /// The state of the context link group.
        /// </summary>
        ContextLinkGroupState state;

        #endregion //fields


        #region construction and termination

        /// <summary>
        /// Initializes a new instance of <see cref="ContextLinkGroup"/>.
        /// </summary>
        /// <param name="key">The key of the context link group.</param>
        /// <param name="manager">The corresponding context link manager</param>
        /// <param name="style">The group style. <see cref="ContextLinkGroupStyle"/>.</param>
        /// <param name="presentationKey">The presentation key.</param>
        /// <param name="actionKey">The action key of the group.</param>
        /// <param name="resourceDataHandlerKey">Presentation resource data key.</param>
        public ContextLinkGroup(
            string key,
            ContextLinkManager manager,
            ContextLinkGroupStyle style,
            string presentationKey,
            string actionKey,
            string resourceDataHandlerKey)
        {
            // Only key and manager are required; style, the keys and resource key may be null.
            Guard.ArgumentNotNull(key, nameof(key));
            Guard.ArgumentNotNull(manager, nameof(manager));

            Key = key;
            Manager = manager;

            Style = style;
            // State starts as Valid, and no StateChanged event is raised for this initial value.
            state = DefaultState;

            PresentationKey = presentationKey;
            ActionKey = actionKey;
            PresentationResourceDataKey = resourceDataHandlerKey;

            contextLinks = new Dictionary<string, IContextLink>();

            // The subscriptions keep the group reachable from the manager until CleanUp runs when
            // the manager removes this group.
            Manager.ContextLinkRemoved += OnContextLinkRemoved;
            Manager.ContextLinkGroupRemoved += OnContextLinkGroupRemoved;
        }
        #endregion //construction and termination

        #region methods

        /// <summary>
        /// Adds a context link to the group
        /// </summary>
        /// <param name="contextLinkKey">The key of the context link to add</param>
        public void AddContextLink(string contextLinkKey)
        {
            // Keys the manager does not know are silently ignored, and adding a key that is
            // already in the group throws ArgumentException.
            var link = Manager.GetContextLink(contextLinkKey);
            if (link == null) return;
            // Throws ArgumentException if the key is already in the group, and in that case no
            // event is raised.
            contextLinks.Add(contextLinkKey, link);
            NotifyContextLinkAdded(link);
        }

        /// <summary>
        /// Removes a context link from the group
        /// </summary>
        /// <param name="contextLinkKey">The key of the context link to remove</param>
        public void RemoveContextLink(string contextLinkKey)
        {
            // An unknown key is a no-op, and ContextLinkRemoved is raised only when a link was
            // actually removed.
            var link = contextLinks.ContainsKey(contextLinkKey) ? contextLinks[contextLinkKey] : null;
            if (link == null) return;
            contextLinks.Remove(contextLinkKey);
            NotifyContextLinkRemoved(link);
        }

        /// <summary>
        /// Clears the internal data structures.
        /// </summary>
        void CleanUp()
        {
            // Only the local membership is cleared; the links stay with the manager, and no
            // removal events are raised.
            contextLinks.Clear();

            Manager.ContextLinkRemoved -= OnContextLinkRemoved;
            Manager.ContextLinkGroupRemoved -= OnContextLinkGroupRemoved;
        }

        /// <summary>
        /// Notifies the initial status change.
        /// </summary>
        void NotifyStateChanged()
        {
            StateChanged?.Invoke(this, EventArgs.Empty);
        }

        /// <summary>
        /// Notifies that a context link has been added.
        /// </summary>
        /// <param name="link">The added context link</param>
        void NotifyContextLinkAdded(IContextLink link)
        {
            ContextLinkAdded?.Invoke(this, new DataEventArgs<IContextLink>(link));
        }

        /// <summary>
        /// Notifies that a context link has been removed.
        /// </summary>
        /// <param name="link">The removed context link.</param>
        void NotifyContextLinkRemoved(IContextLink link)
        {
            ContextLinkRemoved?.Invoke(this, new DataEventArgs<IContextLink>(link));
        }

        #endregion //methods

        #region event handling

        /// <summary>
        /// Called when the state of the group has changed.
        /// </summary>
        void OnStateChanged()
        {
            NotifyStateChanged();
        }

        /// <summary>
        /// Handles the ContextLinkRemoved event of the manager.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="DataEventArgs{IContextLink}"/> instance containing the event data.</param>
        void OnContextLinkRemoved(object sender, DataEventArgs<IContextLink> e)
        {
            // Removals of links the group never held are ignored, so the group's own
            // ContextLinkRemoved only fires for members.
            if (contextLinks.ContainsKey(e.Data.Key))
            {
                RemoveContextLink(e.Data.Key);
            }
        }

        /// <summary>
        /// Handles the <see cref="IContextLinkManager.ContextLinkGroupRemoved"/> event of the manager.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="DataEventArgs{IContextLinkGroup}"/> instance containing the event data.</param>
        void OnContextLinkGroupRemoved(object sender, DataEventArgs<IContextLinkGroup> e)
        {
            // Every group receives every group-removal event, so a group only reacts when the
            // removed key matches its own.
            if (e.Data.Key.Equals(Key))
            {
                CleanUp();
            }
        }

        #endregion //event handling


        #region properties

        /// <summary>
        /// Gets the key of the context link group.
        /// </summary>
        /// <value>The key of the context link.</value>
        public string Key { get; private set; }

        /// <summary>
        /// Gets the corresponding <see cref="IContextLinkManager"/>
        /// </summary>
        /// <value>The manager that added this group.</value>
        public IContextLinkManager Manager { get; private set; }

        /// <summary>
        /// Gets the style of the group. <see cref="ContextLinkGroupStyle"/>
        /// </summary>
        /// <value>The style of the context link group.</value>
        public ContextLinkGroupStyle Style { get; private set; }

        /// <summary>
        /// Gets or sets the state of the group. <see cref="ContextLinkGroupState"/>.
        /// </summary>
        /// <value>The state of the group.</value>
        public ContextLinkGroupState State
        {
            get { return state; }
            set
            {
                // StateChanged is only raised when the value actually changes, so setting the same
                // state again is silent.
                if (state != value)
                {
                    state = value;
                    OnStateChanged();
                }
            }
        }

        /// <summary>
        /// Gets the key of the action associated with this context link group.
        /// </summary>
        public string ActionKey { get; private set; }

        /// <summary>
        /// Gets the presentation key of the group.
        /// </summary>
        /// <value>The presentation key.</value>
        public string PresentationKey { get; private set; }

        /// <summary>
        /// Gets the presentation resource data key.
        /// </summary>
        /// <value>The presentation resource data key.</value>
        public string PresentationResourceDataKey { get; private set; }

        /// <summary>
        /// Gets an enumerator of all context links, that belong to this context link group.
        /// </summary>
        /// <value>A collection of all context links of the group.</value>
        public IEnumerable<IContextLink> ContextLinks => contextLinks.Values;

        #endregion //properties
    }
}
