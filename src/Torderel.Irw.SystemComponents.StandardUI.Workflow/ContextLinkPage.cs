using System;
using System.Collections.Generic;
using Torderel.Framework;
using Torderel.Framework.Collections;
using Torderel.Framework.Diagnostics;
using Torderel.Framework.EventModel;
using Torderel.Irw.SystemComponents.StandardUI.Interface;

namespace Torderel.Irw.SystemComponents.StandardUI.Workflow
{
	#region Classes

	/// <summary>
	/// Holds a page's subset of the manager's link groups and its default link. Pages subscribe to
	/// the manager in the constructor and must be disposed to unsubscribe; otherwise the manager
	/// keeps them alive.
	/// </summary>
	internal class ContextLinkPage : IContextLinkPage, IKeyedObject, IDisposable
	{
		#region Init And Destructors

		/// <summary>
		/// Initializes a new instance of the <see cref="ContextLinkPage"/> class.
		/// </summary>
		/// <param name="key">The key.</param>
		/// <param name="manager">The manager.</param>
		public ContextLinkPage(string key, IContextLinkManager manager)
		{
			Guard.ArgumentNotNull(key, "key");
			Guard.ArgumentNotNull(manager, "manager");

			Key = key;
			Manager = manager;

			contextLinkGroups = new Dictionary<string,IContextLinkGroup>();

			// This subscription keeps the page in sync when groups are removed centrally. Dispose
			// undoes it.
			Manager.ContextLinkGroupRemoved += OnContextLinkGroupRemoved;
		}

		#endregion

		#region Properties

		/// <summary>
		/// Gets a value indicating whether this instance is disposed.
		/// </summary>
		/// <value>
		/// 	<c>true</c> if this instance is disposed; otherwise, <c>false</c>.
		/// </value>
		public bool IsDisposed { get; private set; }

		/// <summary>
		/// Gets the key.
		/// </summary>
		/// <value>The key.</value>
		public string Key { get; private set; }

		/// <summary>
		/// Gets or sets the default context link.
		/// </summary>
		/// <value>The default link.</value>
		public DefaultContextLink DefaultContextLink
		{
			get
			{
				return defaultContextLink;
			}

			set
			{
				// Assigning the same value, by reference or by the type's == operator, raises no
				// event.
				if (defaultContextLink == value)
					return;

				defaultContextLink = value;

				OnDefaultContextLinkChanged();
			}
		}

		/// <summary>
		/// Gets the manager.
		/// </summary>
		/// <value>The manager.</value>
		public IContextLinkManager Manager { get; private set; }

		#endregion

		#region Fields

		private Dictionary<string,IContextLinkGroup> contextLinkGroups;

		private DefaultContextLink defaultContextLink;

		#endregion

		#region Events

		/// <summary>
		/// Occurs when [default context link changed].
		/// </summary>
		public event EventHandler DefaultContextLinkChanged;

		/// <summary>
		/// Occurs when the context link group was added.
		/// </summary>
		public event EventHandler<DataEventArgs<IContextLinkGroup>> ContextLinkGroupAdded;

		/// <summary>
		/// Occurs when the context link group was removed.
		/// </summary>
		public event EventHandler<DataEventArgs<IContextLinkGroup>> ContextLinkGroupRemoved;

		#endregion

		#region Methods

		/// <summary>
		/// Adds the context link group.
		/// </summary>
		/// <param name="linkGroupKey">The link group key.</param>
		public void AddContextLinkGroup(string linkGroupKey)
		{
			// The manager indexer throws for an unknown key, so the null check below only covers a
			// key registered with a null group.
			var linkGroup = Manager.GetContextLinkGroup(linkGroupKey);

			if (linkGroup == null)
				return;

			// A group already on this page causes a throw, and no ContextLinkGroupAdded event
			// fires.
			contextLinkGroups.Add(linkGroupKey, linkGroup);

			NotifyContextLinkGroupAdded(linkGroup);
		}

		/// <summary>
		/// Determines whether [contains context link group] [the specified link group key].
		/// </summary>
		/// <param name="linkGroupKey">The link group key.</param>
		/// <returns></returns>
		public bool ContainsContextLinkGroup(string linkGroupKey)
		{
			return contextLinkGroups.ContainsKey(linkGroupKey);
		}

		/// <summary>
		/// Gets the context link group.
		/// </summary>
		/// <param name="linkGroupKey">The link group key.</param>
		/// <returns></returns>
		public IContextLinkGroup GetContextLinkGroup(string linkGroupKey)
		{
			// An unknown key throws KeyNotFoundException.
			return contextLinkGroups[linkGroupKey];
		}

		/// <summary>
		/// Removes the context link group.
		/// </summary>
		/// <param name="linkGroupKey">The link group key.</param>
		public void RemoveContextLinkGroup(string linkGroupKey)
		{
			IContextLinkGroup linkGroup = null;
			if (contextLinkGroups.ContainsKey(linkGroupKey))
			{
				linkGroup = contextLinkGroups[linkGroupKey];
			}

			// A missing key is ignored and no event is raised.
			if (linkGroup == null)
				return;

			contextLinkGroups.Remove(linkGroupKey);
			NotifyContextLinkGroupRemoved(linkGroup);
		}

		/// <summary>
		/// Notifies the default context link changed.
		/// </summary>
		private void NotifyDefaultContextLinkChanged()
		{
			var handler = DefaultContextLinkChanged;
			if (handler != null)
				handler(this, EventArgs.Empty);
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

		/// <summary>
		/// Releases unmanaged and - optionally - managed resources
		/// </summary>
		/// <param name="disposing">
		/// 	<c>true</c> to release both managed and unmanaged resources; <c>false</c> to release only unmanaged resources.
		/// </param>
		private void Dispose(bool disposing)
		{
			// Repeated Dispose calls are no-ops. After disposal the collection is null, so most
			// members throw NullReferenceException.
			if (IsDisposed)
				return;

			if (disposing)
			{
				// Clearing the page's own events releases its subscribers before the manager link
				// is cut.
				DefaultContextLinkChanged = null;
				ContextLinkGroupAdded = null;
				ContextLinkGroupRemoved = null;

				if (Manager != null)
				{
					// Unsubscribing stops the manager from calling into a disposed page, whose
					// collection would be null.
					Manager.ContextLinkGroupRemoved -= OnContextLinkGroupRemoved;
					Manager = null;
				}

				defaultContextLink = null;
				contextLinkGroups.Clear();
				contextLinkGroups = null;
			}

			IsDisposed = true;
		}

		/// <summary>
		/// Called when [default context link changed].
		/// </summary>
		private void OnDefaultContextLinkChanged()
		{
			NotifyDefaultContextLinkChanged();
		}

		/// <summary>
		/// Called when [context link group removed].
		/// </summary>
		/// <param name="sender">The sender.</param>
		/// <param name="e">The <see cref="Torderel.Framework.EventModel.DataEventArgs`1"/> instance containing the event data.</param>
		private void OnContextLinkGroupRemoved(object sender, DataEventArgs<IContextLinkGroup> e)
		{
			// The key check keeps central removals of groups this page never held from raising the
			// page's ContextLinkGroupRemoved event.
			if (ContainsContextLinkGroup(e.Data.Key))
				RemoveContextLinkGroup(e.Data.Key);
		}

		#endregion

		#region IContextLinkPage Members

		public IEnumerable<IContextLinkGroup> ContextLinkGroups
		{
			get
			{
				// This is a live view. A group removed by the manager during enumeration also
				// leaves this dictionary and breaks the enumerator.
				return contextLinkGroups.Values;
			}
		}

		#endregion

		#region IDisposable Members

		public void Dispose()
		{
			Dispose(true);
			GC.SuppressFinalize(this);
		}

		#endregion
	}

	#endregion
}
