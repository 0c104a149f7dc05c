using System;

namespace Torderel.Framework.EventModel
{
    /// <summary>
    /// Marks an event whose raising the event broker delivers to the subscribers of the topic.
    /// </summary>
    [AttributeUsage(AttributeTargets.Event, AllowMultiple = true, Inherited = true)]
    public sealed class EventPublicationAttribute : Attribute
    {
        /// <summary>Publishes to every subscriber of the topic.</summary>
        public EventPublicationAttribute(string topic)
            : this(topic, PublicationScope.Global)
        {
        }

        /// <summary>Publishes to the subscribers of the topic within the scope.</summary>
        public EventPublicationAttribute(string topic, PublicationScope scope)
        {
            this.Topic = topic;
            this.Scope = scope;
        }

        /// <summary>Gets the topic name.</summary>
        public string Topic { get; private set; }

        /// <summary>Gets or sets the scope of the publication.</summary>
        public PublicationScope Scope { get; set; }
    }
}
