/*
 * A status message that also collects child messages. Every access to the child list locks on the
 * list itself, so messages can be added from several threads.
 */
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;

namespace Torderel.Irw.Workflow.ActivityModel
{
    [DataContract]
    public class ActivityInfoBusinessObject : ActivityMessage
    {
        [DataMember]
        private readonly List<ActivityMessage> messages;

        public ActivityInfoBusinessObject(Status status, string message) : base(status, message)
        {
            messages = new List<ActivityMessage>();
        }

        public IEnumerable<ActivityMessage> Messages
        {
            get
            {
                // Returns a copy taken under the lock, so callers can enumerate it while other
                // threads keep adding.
                lock (messages)
                {
                    return messages.ToArray();
                }
            }
        }

        public void AddMessage(Status status, string message)
        {
            lock (messages)
            {
                messages.Add(new ActivityMessage(status, message));
            }
        }

        public void AddMessage(ActivityMessage activityMessage)
        {
            lock (messages)
            {
                messages.Add(activityMessage);
            }
        }
    }
}
