using System;

namespace Torderel.Framework.EventModel
{
    /// <summary>
    /// Marks a method the event broker calls when an event of the topic is published in scope.
    /// </summary>
    [AttributeUsage(AttributeTargets.Method, AllowMultiple = true, Inherited = true)]
    public class EventSubscriptionAttribute : Attribute
    {
        /// <summary>Subscribes on the publisher's thread.</summary>
        public EventSubscriptionAttribute(string topicName)
            : this(topicName, ThreadOption.Publisher)
        {
        }

        /// <summary>Subscribes on the given thread.</summary>
        public EventSubscriptionAttribute(string topicName, ThreadOption thread)
        {
            this.Topic = topicName;
            this.ThreadOption = thread;
        }

        /// <summary>Gets the topic name.</summary>
        public string Topic { get; private set; }

        /// <summary>Gets or sets the thread the method is called on.</summary>
        public ThreadOption ThreadOption { get; set; }
    }
}
