using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using Torderel.Framework.WorkItemModel;

namespace Torderel.Framework.Messages
{
    /// <summary>
    /// An answer the user can give to a message.
    /// </summary>
    public enum MessageResult
    {
        /// <summary>No answer.</summary>
        None,
        /// <summary>OK.</summary>
        Ok,
        /// <summary>Cancel.</summary>
        Cancel,
        /// <summary>Abort.</summary>
        Abort,
        /// <summary>Retry.</summary>
        Retry,
        /// <summary>Ignore.</summary>
        Ignore,
        /// <summary>Yes.</summary>
        Yes,
        /// <summary>No.</summary>
        No,
        /// <summary>Yes for this and every further message.</summary>
        YesToAll,
        /// <summary>No for this and every further message.</summary>
        NoToAll,
        /// <summary>An extra yes.</summary>
        XYES,
        /// <summary>An extra OK.</summary>
        XOK,
    }

    /// <summary>
    /// The set of answers a message asks for.
    /// </summary>
    public enum MessageAnswerSet
    {
        /// <summary>OK.</summary>
        Ok,
        /// <summary>OK, Cancel.</summary>
        OkCancel,
        /// <summary>Yes, No.</summary>
        YesNo,
        /// <summary>Yes, No, Cancel.</summary>
        YesNoCancel,
        /// <summary>Retry, Cancel.</summary>
        RetryCancel,
        /// <summary>Abort, Retry, Ignore.</summary>
        AbortRetryIgnore,
        /// <summary>Abort.</summary>
        Abort,
        /// <summary>The extra OK.</summary>
        XOK,
    }

    /// <summary>
    /// A message: its id, texts, severity, category and the answers it asks for.
    /// </summary>
    public interface IMessageObject
    {
        /// <summary>Gets the message id (the key it is found by).</summary>
        string MessageId { get; }

        /// <summary>Gets or sets an identification shown with the message.</summary>
        string Identification { get; set; }

        /// <summary>Gets or sets the title.</summary>
        string Title { get; set; }

        /// <summary>Gets or sets the text; "{0}"... are replaced by the text parameters.</summary>
        string Text { get; set; }

        /// <summary>Gets the text with the parameters put in.</summary>
        string TextWithReplacedParameters { get; }

        /// <summary>Gets or sets the severity ("Error", "Warning", "Information", "Question").</summary>
        string Severity { get; set; }

        /// <summary>Gets or sets the category, which names the listeners that show the message.</summary>
        string Category { get; set; }

        /// <summary>Gets or sets the help key.</summary>
        string HelpKey { get; set; }

        /// <summary>Gets or sets whether equal messages are shown once.</summary>
        bool HideDuplicates { get; set; }

        /// <summary>Gets or sets whether the user turned the message off.</summary>
        bool IsTurnedOff { get; set; }

        /// <summary>Gets the answers (<see cref="MessageResult"/> names) the message asks for.</summary>
        IList<string> Answers { get; }

        /// <summary>Gets additional data.</summary>
        IDictionary<string, object> AdditionalData { get; }

        /// <summary>Gets the messages that belong to this one.</summary>
        IMessageCollection Messages { get; }

        /// <summary>Sets the parameters of the text.</summary>
        void SetTextParams(params object[] parameters);

        /// <summary>Sets the parameters of the title.</summary>
        void SetTitleParams(params object[] parameters);

        /// <summary>Sets the answers to those of the set.</summary>
        void SetAnswers(MessageAnswerSet answerSet);

        /// <summary>Replaces the tokens of title and text.</summary>
        void ReplaceTokens(Utility.ITokenReplacer tokenReplacer, object context);
    }

    /// <summary>
    /// A list of messages.
    /// </summary>
    public interface IMessageCollection : IList<IMessageObject>
    {
        /// <summary>Gets whether a message (or, when deep, one of its inner messages) has the severity.</summary>
        bool ContainsSeverity(string severity, bool deep);
    }

    /// <summary>
    /// Finds messages by id.
    /// </summary>
    public interface IMessageProvider : IDisposable
    {
        /// <summary>Gets the key.</summary>
        string Key { get; }

        /// <summary>Gets the message with the id, or null.</summary>
        IMessageObject GetMessageObject(string messageId);
    }

    /// <summary>
    /// Shows messages to the user and returns the answers.
    /// </summary>
    public interface IMessageListener
    {
        /// <summary>Gets the key.</summary>
        string Key { get; }

        /// <summary>Shows the messages; returns the answers (<see cref="MessageResult"/> values), one per answered message.</summary>
        ReadOnlyCollection<object> Show(WorkItem workItem, IMessageCollection messages);
    }

    /// <summary>
    /// A category names the listeners that show its messages.
    /// </summary>
    public interface IMessageCategory
    {
        /// <summary>Gets the key.</summary>
        string Key { get; }

        /// <summary>Gets the keys of the listeners.</summary>
        IList<string> MessageListenerKeys { get; }
    }

    /// <summary>
    /// Finds messages by id and shows them through the listeners of their category.
    /// </summary>
    public interface IMessageManager
    {
        /// <summary>Gets the providers by key.</summary>
        IDictionary<string, IMessageProvider> MessageProviders { get; }

        /// <summary>Gets the categories by key.</summary>
        IDictionary<string, IMessageCategory> MessageCategories { get; }

        /// <summary>Gets the listeners by key.</summary>
        IDictionary<string, IMessageListener> MessageListeners { get; }

        /// <summary>Gets the message with the id from the providers, or null.</summary>
        IMessageObject GetMessageObject(string messageId);

        /// <summary>Gets the message with the id from the providers; what happens when none knows it is up to <paramref name="notFoundBehaviour"/>.</summary>
        IMessageObject GetMessageObject(string messageId, global::Torderel.Irw.Kernel.MessageNotFoundBehaviour notFoundBehaviour);

        /// <summary>Creates an empty message with the id.</summary>
        IMessageObject CreateMessageObject(string messageId);

        /// <summary>Creates an empty collection.</summary>
        IMessageCollection CreateMessageCollection();

        /// <summary>Creates a listener of the type (a type name) and adds it under the key.</summary>
        IMessageListener AddNewMessageListener(string key, string listenerTypeName, WorkItem workItem, IDictionary<string, object> arguments);

        /// <summary>Removes a listener.</summary>
        void RemoveMessageListener(string key);

        /// <summary>Adds a category whose messages go to the listeners.</summary>
        IMessageCategory AddNewMessageCategory(string key, IList<string> messageListenerKeys);

        /// <summary>Removes a category.</summary>
        void RemoveMessageCategory(string key);

        /// <summary>Gets the category with the key, or null.</summary>
        IMessageCategory GetMessageCategory(string key);

        /// <summary>Shows the message with the id.</summary>
        ReadOnlyCollection<object> Show(string messageId);

        /// <summary>Shows the message with the id for the work item.</summary>
        ReadOnlyCollection<object> Show(WorkItem workItem, string messageId);

        /// <summary>Shows the message.</summary>
        ReadOnlyCollection<object> Show(IMessageObject message);

        /// <summary>Shows the message for the work item.</summary>
        ReadOnlyCollection<object> Show(WorkItem workItem, IMessageObject message);

        /// <summary>Shows the message for the work item and returns the first answer as <typeparamref name="T"/> (the default when there is none).</summary>
        T Show<T>(WorkItem workItem, IMessageObject message);

        /// <summary>Shows the message and returns the first answer as <typeparamref name="T"/> (the default when there is none).</summary>
        T Show<T>(IMessageObject message);

        /// <summary>Shows the message with the id and returns the first answer as <typeparamref name="T"/> (the default when there is none).</summary>
        T Show<T>(string messageId);

        /// <summary>Shows the messages.</summary>
        ReadOnlyCollection<object> Show(IMessageCollection messages);

        /// <summary>Shows the messages for the work item.</summary>
        ReadOnlyCollection<object> Show(WorkItem workItem, IMessageCollection messages);

        /// <summary>Shows the messages through the listeners of the category.</summary>
        ReadOnlyCollection<object> Show(IMessageCollection messages, string categoryKey);

        /// <summary>Shows the messages through the listeners of the category, for the work item.</summary>
        ReadOnlyCollection<object> Show(WorkItem workItem, IMessageCollection messages, string categoryKey);

        /// <summary>Shows the messages through the listeners of the category, for the work item, and returns the first answer as <typeparamref name="T"/> (the default when there is none).</summary>
        T Show<T>(WorkItem workItem, IMessageCollection messages, string categoryKey);

        /// <summary>Shows the messages through the listeners of the category; when <paramref name="showEmpty"/> is false an empty collection is not shown.</summary>
        ReadOnlyCollection<object> Show(IMessageCollection messages, string categoryKey, bool showEmpty);
    }
}
