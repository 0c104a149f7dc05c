/*
 * Gathers the messages passed to Show into a bindable list and reports counts by severity, without
 * asking the user anything. The constructor can put a MessageListView bound to this listener into
 * a workspace of a UI work item. After that, each Show appends to the same Messages list and
 * raises MessagesAdded. Errors and SummaryErrorWarningInfo recount the list on every read.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Globalization;
using System.Linq;
using Torderel.Framework.PresentationModel.SmartParts;
using Torderel.Framework.WorkItemModel;

namespace Torderel.Framework.Messages
{
    /// <summary>
    /// Collects the messages shown to it in a list (for a data quality view); gives no answers. Given the argument
    /// "workspaceKeyRef", it shows the list in a <see cref="MessageListView"/> in that workspace of the work item.
    /// </summary>
    public class ListMessageListener : IListMessageListenerPrint
    {
        /// <summary>
        /// Initializes a new instance.
        /// </summary>
        public ListMessageListener(string key, WorkItem workItem, IDictionary<string, object> arguments)
        {
            this.Key = key;
            this.Messages = new BindingList<IMessageObject>();
            this.AdditionalPrintItems = new Dictionary<string, string>();
            object workspaceKey;
            var uiWorkItem = workItem as PresentationModel.UIWorkItem;
            // The view is shown only when the work item is a UIWorkItem and the arguments hold a
            // string under workspaceKeyRef that names an existing workspace; otherwise the
            // listener only collects messages.
            if (arguments != null && uiWorkItem != null && arguments.TryGetValue("workspaceKeyRef", out workspaceKey) && workspaceKey is string)
            {
                PresentationModel.Workspaces.IWorkspace workspace = uiWorkItem.Workspaces.Get((string)workspaceKey);
                if (workspace != null)
                {
                    workspace.Show(new MessageListView(key, this));
                }
            }
        }

        /// <inheritdoc />
        public event EventHandler MessagesAdded;

        /// <inheritdoc />
        public string Key { get; private set; }

        /// <inheritdoc />
        public BindingList<IMessageObject> Messages { get; private set; }

        /// <inheritdoc />
        public IDictionary<string, string> AdditionalPrintItems { get; private set; }

        /// <inheritdoc />
        public int Errors
        {
            get { return this.Count("Error"); }
        }

        /// <inheritdoc />
        public string SummaryErrorWarningInfo
        {
            get
            {
                // Returns null for an empty list. Otherwise two errors and one warning give "(2
                // Fehler, 1 Warnungen, 0 Hinweise)", and messages of any other severity appear in
                // none of the numbers.
                return this.Messages.Count == 0 ? null
                    : string.Format(CultureInfo.CurrentCulture, "({0} Fehler, {1} Warnungen, {2} Hinweise)", this.Errors, this.Count("Warning"), this.Count("Information"));
            }
        }

        /// <inheritdoc />
        public ReadOnlyCollection<object> Show(WorkItem workItem, IMessageCollection messages)
        {
            foreach (IMessageObject message in messages)
            {
                this.Messages.Add(message);
            }

            // The handler is copied first, so a handler removed between the check and the call
            // cannot turn into a null call. The event is raised once per Show and is not raised
            // for an empty collection.
            var handler = this.MessagesAdded;
            if (handler != null && messages.Count > 0)
            {
                handler(this, EventArgs.Empty);
            }

            // No answers are given, so the result is always empty.
            return new ReadOnlyCollection<object>(new object[0]);
        }

        private int Count(string severity)
        {
            // Severity is matched ignoring case, so "error" and "ERROR" both count as errors.
            return this.Messages.Count(m => string.Equals(m.Severity, severity, StringComparison.OrdinalIgnoreCase));
        }
    }
}
