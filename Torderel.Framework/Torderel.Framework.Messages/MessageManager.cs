/*
 * Looks up messages through the registered providers and hands them to listeners chosen by
 * category. Providers, categories and listeners live in three string-keyed dictionaries. Callers
 * fill them through the properties or through the AddNew and Remove methods, and the constructor
 * puts in the message box listener as the fallback for every group whose category yields no
 * registered listener. All Show overloads end in Show(WorkItem, IMessageCollection, string), which
 * drops turned-off messages, groups the rest by category, passes each group to its listeners and
 * keeps the first non-empty answer list. The generic Show overloads reduce that list to its first
 * entry.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using Torderel.Framework.PlugInModel;
using Torderel.Framework.WorkItemModel;

namespace Torderel.Framework.Messages
{
    /// <summary>
    /// Finds messages through the providers and shows them through the listeners their category names; a message
    /// without a category (or one no listener is registered for) goes to the message box listener.
    /// </summary>
    [Service(typeof(IMessageManager))]
    public class MessageManager : IMessageManager
    {
        /// <summary>The key of the listener that shows messages in a message box.</summary>
        public const string MessageBoxListenerKey = "Torderel.Framework.Messages.MessageBoxMessageListener";

        /// <summary>
        /// Initializes a new instance with the message box listener.
        /// </summary>
        public MessageManager()
        {
            this.MessageProviders = new Dictionary<string, IMessageProvider>();
            this.MessageCategories = new Dictionary<string, IMessageCategory>();
            this.MessageListeners = new Dictionary<string, IMessageListener>();
            // ListenersOf reads this entry with the indexer as its fallback, so removing the key
            // makes that lookup throw KeyNotFoundException. Replacing it through
            // AddNewMessageListener changes where uncategorised messages go.
            this.MessageListeners.Add(MessageBoxListenerKey, new MessageBoxMessageListener(MessageBoxListenerKey));
        }

        /// <inheritdoc />
        public IDictionary<string, IMessageProvider> MessageProviders { get; private set; }

        /// <inheritdoc />
        public IDictionary<string, IMessageCategory> MessageCategories { get; private set; }

        /// <inheritdoc />
        public IDictionary<string, IMessageListener> MessageListeners { get; private set; }

        /// <inheritdoc />
        public IMessageObject GetMessageObject(string messageId)
        {
            // Providers are asked in the dictionary's enumeration order and the first non-null
            // answer wins. Because Select is lazy, providers after the first hit are not asked.
            // With no providers the result is null.
            return this.MessageProviders.Values.Select(p => p.GetMessageObject(messageId)).FirstOrDefault(m => m != null);
        }

        /// <inheritdoc />
        public IMessageObject GetMessageObject(string messageId, global::Torderel.Irw.Kernel.MessageNotFoundBehaviour notFoundBehaviour)
        {
            IMessageObject message = this.GetMessageObject(messageId);
            // A found message is returned whatever the behaviour, and ReturnNull passes a miss
            // through as null.
            if (message != null || notFoundBehaviour == global::Torderel.Irw.Kernel.MessageNotFoundBehaviour.ReturnNull)
            {
                return message;
            }

            if (notFoundBehaviour == global::Torderel.Irw.Kernel.MessageNotFoundBehaviour.Throw || notFoundBehaviour == global::Torderel.Irw.Kernel.MessageNotFoundBehaviour.NotFoundException)
            {
                // Throw and NotFoundException both end here, with an ArgumentException naming the
                // id.
                throw new ArgumentException("No message provider knows the message " + messageId, "messageId");
            }

            // Every other behaviour gets a new message whose text is the id itself. For example,
            // id "X1" with DefaultErrorMessage gives text "X1" and severity "Error"; the remaining
            // values give "Information".
            return new MessageObject(messageId)
            {
                Text = messageId,
                Severity = notFoundBehaviour == global::Torderel.Irw.Kernel.MessageNotFoundBehaviour.DefaultErrorMessage ? "Error" : "Information",
            };
        }

        /// <inheritdoc />
        public IMessageObject CreateMessageObject(string messageId)
        {
            return new MessageObject(messageId);
        }

        /// <inheritdoc />
        public IMessageCollection CreateMessageCollection()
        {
            return new MessageCollection();
        }

        /// <inheritdoc />
        public IMessageListener AddNewMessageListener(string key, string listenerTypeName, WorkItem workItem, IDictionary<string, object> arguments)
        {
            // Type.GetType resolves assembly-qualified names and types of the calling assembly or
            // mscorlib. The fallback tries the plain name in every loaded assembly and takes the
            // first match. An unknown name returns null and registers nothing.
            Type type = Type.GetType(listenerTypeName) ?? AppDomain.CurrentDomain.GetAssemblies()
                .Select(a => a.GetType(listenerTypeName, false)).FirstOrDefault(t => t != null);
            if (type == null)
            {
                return null;
            }

            // The (key, work item, arguments) constructor is preferred. Otherwise the one-string
            // constructor gets only the key, and workItem and arguments are dropped. A type with
            // neither constructor, or one that is not an IMessageListener, makes CreateInstance or
            // the cast throw.
            var listener = (IMessageListener)(type.GetConstructor(new[] { typeof(string), typeof(WorkItem), typeof(IDictionary<string, object>) }) != null
                ? Activator.CreateInstance(type, key, workItem, arguments)
                : Activator.CreateInstance(type, key));
            // Indexer assignment replaces any listener already under the key, the message box
            // listener included.
            this.MessageListeners[key] = listener;
            return listener;
        }

        /// <inheritdoc />
        public void RemoveMessageListener(string key)
        {
            this.MessageListeners.Remove(key);
        }

        /// <inheritdoc />
        public IMessageCategory AddNewMessageCategory(string key, IList<string> messageListenerKeys)
        {
            var category = new MessageCategory(key, messageListenerKeys);
            // Re-adding a key replaces the earlier category. Listener keys that have no registered
            // listener are only skipped later, at show time.
            this.MessageCategories[key] = category;
            return category;
        }

        /// <inheritdoc />
        public void RemoveMessageCategory(string key)
        {
            this.MessageCategories.Remove(key);
        }

        /// <inheritdoc />
        public IMessageCategory GetMessageCategory(string key)
        {
            IMessageCategory category;
            // The null check is needed because Dictionary.TryGetValue throws ArgumentNullException
            // on a null key.
            return key != null && this.MessageCategories.TryGetValue(key, out category) ? category : null;
        }

        /// <inheritdoc />
        public ReadOnlyCollection<object> Show(string messageId)
        {
            return this.Show((WorkItem)null, messageId);
        }

        /// <summary>
        /// Shows the message with the id; an id no provider knows is an error.
        /// </summary>
        public ReadOnlyCollection<object> Show(WorkItem workItem, string messageId)
        {
            // Unlike GetMessageObject, an unknown id here is an exception rather than a null.
            IMessageObject message = this.GetMessageObject(messageId);
            if (message == null)
            {
                throw new ArgumentException("No message provider knows the message " + messageId, "messageId");
            }

            return this.Show(workItem, message);
        }

        /// <inheritdoc />
        public ReadOnlyCollection<object> Show(IMessageObject message)
        {
            return this.Show(null, message);
        }

        /// <inheritdoc />
        public ReadOnlyCollection<object> Show(WorkItem workItem, IMessageObject message)
        {
            var messages = new MessageCollection { message };
            // The message's own category becomes the key, so a message without one reaches the
            // fallback. A turned-off message yields an empty list without any listener being
            // asked.
            return this.Show(workItem, messages, message.Category);
        }

        /// <inheritdoc />
        public T Show<T>(WorkItem workItem, IMessageObject message)
        {
            object answer = this.Show(workItem, message).FirstOrDefault();
            // The first answer is returned only if it is a T. Otherwise, and when there is no
            // answer, default(T) is returned, such as null for string or 0 for int.
            return answer is T ? (T)answer : default(T);
        }

        /// <inheritdoc />
        public T Show<T>(IMessageObject message)
        {
            return this.Show<T>(null, message);
        }

        /// <inheritdoc />
        public T Show<T>(string messageId)
        {
            object answer = this.Show(messageId).FirstOrDefault();
            return answer is T ? (T)answer : default(T);
        }

        /// <inheritdoc />
        public T Show<T>(WorkItem workItem, IMessageCollection messages, string categoryKey)
        {
            object answer = this.Show(workItem, messages, categoryKey).FirstOrDefault();
            return answer is T ? (T)answer : default(T);
        }

        /// <inheritdoc />
        public ReadOnlyCollection<object> Show(IMessageCollection messages)
        {
            return this.Show(null, messages, null);
        }

        /// <inheritdoc />
        public ReadOnlyCollection<object> Show(WorkItem workItem, IMessageCollection messages)
        {
            return this.Show(workItem, messages, null);
        }

        /// <inheritdoc />
        public ReadOnlyCollection<object> Show(IMessageCollection messages, string categoryKey)
        {
            return this.Show(null, messages, categoryKey);
        }

        /// <inheritdoc />
        public ReadOnlyCollection<object> Show(IMessageCollection messages, string categoryKey, bool showEmpty)
        {
            // With showEmpty false, a null or empty collection returns an empty list at once and
            // no listener is asked.
            if (!showEmpty && (messages == null || messages.Count == 0))
            {
                return new ReadOnlyCollection<object>(new object[0]);
            }

            return this.Show(null, messages, categoryKey);
        }

        /// <summary>
        /// Shows the messages that are not turned off through the listeners of the category (or of each message's
        /// own category); returns the answers of the first listener that gave any.
        /// </summary>
        public ReadOnlyCollection<object> Show(WorkItem workItem, IMessageCollection messages, string categoryKey)
        {
            var answers = new List<object>();
            var shown = new MessageCollection();
            // Null entries and turned-off messages are dropped before grouping.
            foreach (IMessageObject message in messages.Where(m => m != null && !m.IsTurnedOff))
            {
                shown.Add(message);
            }

            // A given category key puts every message into one group. Without it, messages group
            // by their own category, and those without one share the group "". Example: A in "C1"
            // and B without a category give the groups "C1" and "", so B goes to the message box.
            foreach (var group in shown.GroupBy(m => categoryKey ?? m.Category ?? string.Empty))
            {
                var part = new MessageCollection();
                foreach (IMessageObject message in group)
                {
                    part.Add(message);
                }

                // Every listener of a group is shown that group's part, but only the first result
                // that adds entries is kept. A null or empty result leaves answers empty, so a
                // later listener, even one of a later group, may still supply them.
                foreach (IMessageListener listener in this.ListenersOf(group.Key))
                {
                    ReadOnlyCollection<object> result = listener.Show(workItem, part);
                    if (answers.Count == 0 && result != null)
                    {
                        answers.AddRange(result);
                    }
                }
            }

            return answers.AsReadOnly();
        }

        private IEnumerable<IMessageListener> ListenersOf(string categoryKey)
        {
            IMessageCategory category;
            var listeners = new List<IMessageListener>();
            // Listener keys with no registered listener are skipped silently. For example, a
            // category with the keys "L1" and "Missing" yields only L1.
            if (!string.IsNullOrEmpty(categoryKey) && this.MessageCategories.TryGetValue(categoryKey, out category))
            {
                foreach (string key in category.MessageListenerKeys)
                {
                    IMessageListener listener;
                    if (this.MessageListeners.TryGetValue(key, out listener))
                    {
                        listeners.Add(listener);
                    }
                }
            }

            // An empty or unknown category, or one whose keys match no listener, falls back to the
            // message box listener.
            if (listeners.Count == 0)
            {
                listeners.Add(this.MessageListeners[MessageBoxListenerKey]);
            }

            return listeners;
        }

        private sealed class MessageCategory : IMessageCategory
        {
            public MessageCategory(string key, IList<string> listenerKeys)
            {
                this.Key = key;
                // The key list is copied, so later changes to the caller's list do not reach the
                // category; a null list becomes an empty one.
                this.MessageListenerKeys = new List<string>(listenerKeys ?? new string[0]);
            }

            public string Key { get; private set; }

            public IList<string> MessageListenerKeys { get; private set; }
        }
    }
}
