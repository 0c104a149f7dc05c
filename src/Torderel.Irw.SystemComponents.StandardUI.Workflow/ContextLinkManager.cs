using System;
using System.Collections.Generic;
using Torderel.Framework;
using Torderel.Framework.EventModel;
using Torderel.Framework.ActionModel;
using Torderel.Framework.PlugInModel;
using Torderel.Framework.ServiceModel;
using Torderel.Irw.SystemComponents.StandardUI.Interface;

namespace Torderel.Irw.SystemComponents.StandardUI.Workflow
{
	#region Classes

	/// <summary>
	/// Registry of context links and link groups, each keyed by a unique string. Every successful
	/// add or remove raises the matching event after the dictionary is updated, so handlers already
	/// see the new state.
	/// </summary>
	[Service(typeof(IContextLinkManager))]
	public class ContextLinkManager : IContextLinkManager
	{
		#region Inits And Destructors

		/// <summary>
		/// Initializes a new instance of the <see cref="ContextLinkManager"/> class.
		/// </summary>

		public ContextLinkManager()
		{
			// Keys are compared with the default ordinal, case-sensitive string comparer, so
			// "Save" and "save" are two separate links.
			contextLinks = new Dictionary<string, IContextLink>();
			contextLinkGroups = new Dictionary<string, IContextLinkGroup>();
		}

		#endregion

		#region Properties

		/// <summary>
		/// Gets or sets the action manager.
		/// </summary>
		/// <value>The action manager.</value>
		[ServiceDependency]
		public IActionManager ActionManager { get; set; }

		/// <summary>
		/// Gets the context link groups.
		/// </summary>
		/// <value>The context link groups.</value>
		public IEnumerable<IContextLinkGroup> ContextLinkGroups
		{
			get
			{
				// This is a live view over the dictionary, not a copy. Adding or removing a group
				// while a caller enumerates it throws InvalidOperationException.
				return contextLinkGroups.Values;
			}
		}

		/// <summary>
		/// Gets the context links.
		/// </summary>
		/// <value>The context links.</value>
		public IEnumerable<IContextLink> ContextLinks
		{
			get
			{
				// This is a live view as well. Removing a link from a ContextLinkAdded or
				// ContextLinkRemoved handler during enumeration makes the enumerator fail.
				return contextLinks.Values;
			}
		}

		#endregion


		#region Events

		/// <summary>
		/// Occurs when [context link added].
		/// </summary>
		public event EventHandler<DataEventArgs<IContextLink>> ContextLinkAdded;

		/// <summary>
		/// Occurs when [context link removed].
		/// </summary>
		public event EventHandler<DataEventArgs<IContextLink>> ContextLinkRemoved;

		/// <summary>
		/// Occurs when [context link group added].
		/// </summary>
		public event EventHandler<DataEventArgs<IContextLinkGroup>> ContextLinkGroupAdded;

		/// <summary>
		/// Occurs when [context link group removed].
		/// </summary>
		public event EventHandler<DataEventArgs<IContextLinkGroup>> ContextLinkGroupRemoved;

		#endregion

		#region Fields

		private readonly Dictionary<string,IContextLinkGroup> contextLinkGroups;

		private readonly Dictionary<string,IContextLink> contextLinks;

		#endregion

		#region Methods

		/// <summary>
		/// Adds the link.
		/// </summary>
		/// <param name="key">The key.</param>
		/// <param name="resourceDataHandlerKey">The resource data handler key.</param>
		/// <returns></returns>
		public IContextLink AddLink(string key, string resourceDataHandlerKey)
		{
			// The key also serves as the action key and, through the next overload, as the
			// presentation key. For example, AddLink("Print", h) binds to action "Print" with
			// presentation "Print".
			return AddLink(key, key, resourceDataHandlerKey);
		}

		/// <summary>
		/// Adds the link.
		/// </summary>
		/// <param name="key">The key.</param>
		/// <param name="actionKey">The action key.</param>
		/// <param name="resourceDataHandlerKey">The resource data handler key.</param>
		/// <returns></returns>
		public IContextLink AddLink(string key, string actionKey, string resourceDataHandlerKey)
		{
			// The presentation key defaults to the action key.
			return AddLink(key, actionKey, actionKey, resourceDataHandlerKey);
		}

		/// <summary>
		/// Adds the link.
		/// </summary>
		/// <param name="key">The key.</param>
		/// <param name="actionKey">The action key.</param>
		/// <param name="presentationKey">The presentation key.</param>
		/// <param name="resourceDataHandlerKey">The resource data handler key.</param>
		/// <returns></returns>
		public IContextLink AddLink(string key, string actionKey, string presentationKey, string resourceDataHandlerKey)
		{
			// ActionManager is read here as a service dependency. A link built before injection
			// receives null.
			var link = new ContextLink(key, this, ActionManager, actionKey, presentationKey, resourceDataHandlerKey);
			// A duplicate key throws ArgumentException before any event is raised. The new link is
			// then discarded and the existing one stays in place.
			contextLinks.Add(key, link);
			NotifyContextLinkAdded(link);
			return link;
		}

		/// <summary>
		/// Adds the link.
		/// </summary>
		/// <param name="key">The key.</param>
		/// <param name="actionKey">The action key.</param>
		/// <param name="presentationKey">The presentation key.</param>
		/// <param name="resourceDataHandlerKey">The resource data handler key.</param>
		/// <param name="usePresentationImage">if set to <c>true</c> [use presentation image].</param>
		/// <returns></returns>
		public IContextLink AddLink(string key, string actionKey, string presentationKey, string resourceDataHandlerKey, bool usePresentationImage)
		{
			// This overload differs only by setting UsePresentationImage before the link is stored
			// and announced.
			var link = new ContextLink(key, this, ActionManager, actionKey, presentationKey, resourceDataHandlerKey) { UsePresentationImage = usePresentationImage };
			contextLinks.Add(key, link);
			NotifyContextLinkAdded(link);

			return link;
		}

		/// <summary>
		/// Adds the link group.
		/// </summary>
		/// <param name="key">The key.</param>
		/// <param name="style">The style.</param>
		/// <param name="presentationKey">The presentation key.</param>
		/// <param name="resourceDataHandlerKey">The resource data handler key.</param>
		/// <returns></returns>
		public IContextLinkGroup AddLinkGroup(string key, ContextLinkGroupStyle style, string presentationKey, string resourceDataHandlerKey)
		{
			// A group added without an action key gets null.
			return AddLinkGroup(key, style, presentationKey, resourceDataHandlerKey, null);
		}

		/// <summary>
		/// Adds the link group.
		/// </summary>
		/// <param name="key">The key.</param>
		/// <param name="style">The style.</param>
		/// <param name="presentationKey">The presentation key.</param>
		/// <param name="resourceDataHandlerKey">The resource data handler key.</param>
		/// <param name="actionKey">The action key. (Optional)</param>
		/// <returns></returns>
		public IContextLinkGroup AddLinkGroup(string key, ContextLinkGroupStyle style, string presentationKey, string resourceDataHandlerKey, string actionKey)
		{
			// The constructor order differs from this method's parameters. The action key comes
			// before the resource data handler key.
			var linkGroup = new ContextLinkGroup(key, this, style, presentationKey, actionKey, resourceDataHandlerKey);
			// A duplicate group key throws, and no ContextLinkGroupAdded event is raised.
			contextLinkGroups.Add(key, linkGroup);
			NotifyContextLinkGroupAdded(linkGroup);
			return linkGroup;
		}

		/// <summary>
		/// Determines whether [contains context link] [the specified key].
		/// </summary>
		/// <param name="key"></param>
		/// <returns></returns>
		public bool ContainsContextLink(string key)
		{
			return contextLinks.ContainsKey(key);
		}

		/// <summary>
		/// Determines whether [contains context link group] [the specified key].
		/// </summary>
		/// <param name="key"></param>
		/// <returns></returns>
		public bool ContainsContextLinkGroup(string key)
		{
			return contextLinkGroups.ContainsKey(key);
		}

		/// <summary>
		/// Gets the IContextLink for the given key
		/// </summary>
		/// <param name="key">The key.</param>
		/// <returns></returns>
		public IContextLink GetContextLink(string key)
		{
			// An unknown key throws KeyNotFoundException instead of returning null. Check
			// ContainsContextLink first.
			return contextLinks[key];
		}

		/// <summary>
		/// Gets the IContextLinkGroup for the given key
		/// </summary>
		/// <param name="key">The key.</param>
		/// <returns></returns>
		public IContextLinkGroup GetContextLinkGroup(string key)
		{
			// An unknown key throws KeyNotFoundException. ContextLinkPage.AddContextLinkGroup
			// relies on this call.
			return contextLinkGroups[key];
		}

		/// <summary>
		/// Removes the context link.
		/// </summary>
		/// <param name="contextLinkKey">The context link key.</param>
		public void RemoveContextLink(string contextLinkKey)
		{
			IContextLink contextLink = null;
			if (contextLinks.ContainsKey(contextLinkKey))
			{
				contextLink = contextLinks[contextLinkKey];
			}

			// A missing key is ignored silently, and no event fires. A key stored with a null
			// value is also left in place.
			if (contextLink == null)
				return;

			// The entry is removed before notification, so handlers that query the manager no
			// longer find the link.
			contextLinks.Remove(contextLinkKey);
			NotifyContextLinkRemoved(contextLink);
		}

		/// <summary>
		/// Removes the context link group.
		/// </summary>
		/// <param name="key">The key.</param>
		public void RemoveContextLinkGroup(string key)
		{
			IContextLinkGroup linkGroup = null;
			if (contextLinkGroups.ContainsKey(key))
			{
				linkGroup = contextLinkGroups[key];
			}

			if (linkGroup == null)
				return;

			// Pages subscribe to this event and drop their own reference to the group, so removal
			// here also clears the group from every live page.
			contextLinkGroups.Remove(key);
			NotifyContextLinkGroupRemoved(linkGroup);
		}

		/// <summary>
		/// Notifies the context link added.
		/// </summary>
		/// <param name="link">The link.</param>
		private void NotifyContextLinkAdded(IContextLink link)
		{
			// Copying the delegate keeps the null check and the call consistent if a handler
			// unsubscribes in between.
			var handler = ContextLinkAdded;
			if (handler != null)
				handler(this, new DataEventArgs<IContextLink>(link));
		}

		/// <summary>
		/// Notifies the context link removed.
		/// </summary>
		/// <param name="link">The link.</param>
		private void NotifyContextLinkRemoved(IContextLink link)
		{
			var handler = ContextLinkRemoved;
			if (handler != null)
				handler(this, new DataEventArgs<IContextLink>(link));
		}

		/// <summary>
		/// Notifies the context link group added.
		/// </summary>
		/// <param name="linkGroup">The link group.</param>
		private void NotifyContextLinkGroupAdded(IContextLinkGroup linkGroup)
		{
			var handler = ContextLinkGroupAdded;
			if (handler != null)
				handler(this, new DataEventArgs<IContextLinkGroup>(linkGroup));
		}

		/// <summary>
		/// Notifies the context link group removed.
		/// </summary>
		/// <param name="linkGroup">The link group.</param>
		private void NotifyContextLinkGroupRemoved(IContextLinkGroup linkGroup)
		{
			var handler = ContextLinkGroupRemoved;
			if (handler != null)
				handler(this, new DataEventArgs<IContextLinkGroup>(linkGroup));
		}

		#endregion
	}
	#endregion
}
