using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using Torderel.Framework.Diagnostics;

namespace Torderel.Framework.RemoteServices.Messaging
{
    /// <summary>
    /// The kind of a message.
    /// </summary>
    public enum MessageType
    {
        /// <summary>A message to the subscribers of a topic.</summary>
        TopicMessage
    }

    /// <summary>
    /// A message published under a topic.
    /// </summary>
    public interface ITopicMessage
    {
        /// <summary>Gets the kind of the message.</summary>
        MessageType MessageType { get; }

        /// <summary>Gets the topic, e.g. "WST:/Torderel/Irw/Workflow/{token}".</summary>
        string TopicName { get; }

        /// <summary>Gets the content.</summary>
        string Content { get; }
    }

    /// <summary>
    /// Publishes topic messages and hands them to the subscribers of matching topics.
    /// </summary>
    public interface IMessagingService
    {
        /// <summary>Publishes the message.</summary>
        void PublishMessage(ITopicMessage message);

        /// <summary>
        /// Returns the messages of the topics that match the pattern, in which "*" stands for any text.
        /// </summary>
        IObservable<ITopicMessage> CreateObservable(string topicPattern);
    }

    /// <summary>
    /// Makes messages.
    /// </summary>
    public static class MessagingServiceFactory
    {
        /// <summary>Returns a message with text content.</summary>
        public static ITopicMessage CreateStringTopicMessage(MessageType messageType, string topicName, string content)
        {
            Guard.ArgumentNotNullOrEmptyString(topicName, "topicName");
            return new StringTopicMessage(messageType, topicName, content);
        }

        private sealed class StringTopicMessage : ITopicMessage
        {
            public StringTopicMessage(MessageType messageType, string topicName, string content)
            {
                this.MessageType = messageType;
                this.TopicName = topicName;
                this.Content = content;
            }

            public MessageType MessageType { get; private set; }

            public string TopicName { get; private set; }

            public string Content { get; private set; }
        }
    }

    /// <summary>
    /// The messaging service of the process: messages reach the subscribers in this process, on the
    /// publishing thread.
    /// </summary>
    public class MessagingService : IMessagingService
    {
        private readonly List<Subscription> subscriptions = new List<Subscription>();

        /// <inheritdoc/>
        public void PublishMessage(ITopicMessage message)
        {
            Guard.ArgumentNotNull(message, "message");
            List<Subscription> matching;
            lock (this.subscriptions)
            {
                matching = this.subscriptions.Where(s => s.Pattern.IsMatch(message.TopicName)).ToList();
            }

            foreach (Subscription subscription in matching)
            {
                subscription.Observer.OnNext(message);
            }
        }

        /// <inheritdoc/>
        public IObservable<ITopicMessage> CreateObservable(string topicPattern)
        {
            Guard.ArgumentNotNullOrEmptyString(topicPattern, "topicPattern");
            var pattern = new Regex("^" + Regex.Escape(topicPattern).Replace("\\*", ".*") + "$");
            return new Topic(this, pattern);
        }

        private sealed class Subscription : IDisposable
        {
            private readonly MessagingService owner;

            public Subscription(MessagingService owner, Regex pattern, IObserver<ITopicMessage> observer)
            {
                this.owner = owner;
                this.Pattern = pattern;
                this.Observer = observer;
            }

            public Regex Pattern { get; private set; }

            public IObserver<ITopicMessage> Observer { get; private set; }

            public void Dispose()
            {
                lock (this.owner.subscriptions)
                {
                    this.owner.subscriptions.Remove(this);
                }
            }
        }

        private sealed class Topic : IObservable<ITopicMessage>
        {
            private readonly MessagingService owner;
            private readonly Regex pattern;

            public Topic(MessagingService owner, Regex pattern)
            {
                this.owner = owner;
                this.pattern = pattern;
            }

            public IDisposable Subscribe(IObserver<ITopicMessage> observer)
            {
                Guard.ArgumentNotNull(observer, "observer");
                var subscription = new Subscription(this.owner, this.pattern, observer);
                lock (this.owner.subscriptions)
                {
                    this.owner.subscriptions.Add(subscription);
                }

                return subscription;
            }
        }
    }
}
