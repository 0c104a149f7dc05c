using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;

namespace Torderel.Framework.EventModel
{
    /// <summary>
    /// Thrown after an event was delivered to all subscribers when one or more of them threw.
    /// </summary>
    [Serializable]
    public class EventTopicException : Exception
    {
        /// <summary>Creates the exception for the topic with the subscribers' exceptions.</summary>
        public EventTopicException(EventTopic topic, IList<Exception> exceptions)
            : base(string.Format("One or more subscribers of the topic {0} threw an exception.", topic.Name), exceptions.Count > 0 ? exceptions[0] : null)
        {
            this.Topic = topic;
            this.Exceptions = new ReadOnlyCollection<Exception>(exceptions);
        }

        /// <summary>Gets the topic that was fired.</summary>
        [field: NonSerialized]
        public EventTopic Topic { get; private set; }

        /// <summary>Gets the exceptions the subscribers threw.</summary>
        public ReadOnlyCollection<Exception> Exceptions { get; private set; }
    }
}
