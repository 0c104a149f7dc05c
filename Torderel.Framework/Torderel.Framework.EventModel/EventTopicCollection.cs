using System.Collections;
using System.Collections.Generic;

namespace Torderel.Framework.EventModel
{
    /// <summary>
    /// The topics of the event broker, by name. Asking for a topic that does not exist yet
    /// creates it. All work items of one root share one collection.
    /// </summary>
    public class EventTopicCollection : IEnumerable<KeyValuePair<string, EventTopic>>
    {
        private readonly Dictionary<string, EventTopic> topics = new Dictionary<string, EventTopic>();

        /// <summary>Gets the topic with the name, creating it when needed.</summary>
        public EventTopic this[string topicName]
        {
            get
            {
                lock (this.topics)
                {
                    EventTopic topic;
                    if (!this.topics.TryGetValue(topicName, out topic))
                    {
                        topic = new EventTopic(topicName);
                        this.topics.Add(topicName, topic);
                    }

                    return topic;
                }
            }
        }

        /// <summary>Gets the number of topics.</summary>
        public int Count
        {
            get
            {
                lock (this.topics)
                {
                    return this.topics.Count;
                }
            }
        }

        /// <summary>Tells whether a topic with the name exists.</summary>
        public bool Contains(string topicName)
        {
            lock (this.topics)
            {
                return this.topics.ContainsKey(topicName);
            }
        }

        /// <summary>Enumerates the name/topic pairs.</summary>
        public IEnumerator<KeyValuePair<string, EventTopic>> GetEnumerator()
        {
            lock (this.topics)
            {
                return new List<KeyValuePair<string, EventTopic>>(this.topics).GetEnumerator();
            }
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return this.GetEnumerator();
        }

        /// <summary>Removes every publication and subscription of the object from all topics.</summary>
        internal void RemoveAll(object target)
        {
            foreach (KeyValuePair<string, EventTopic> pair in this)
            {
                pair.Value.RemoveAll(target);
            }
        }
    }
}
