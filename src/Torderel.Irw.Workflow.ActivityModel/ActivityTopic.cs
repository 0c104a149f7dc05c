/*
 * Records the progress of one keyed topic: timestamped info entries and messages, a description
 * and a state. Each setter and Add method calls the callback registered with Init, so an owner can
 * react to every change. The reported State is the stored one, except that a stored Finished
 * becomes Error or Warning when a collected message says so.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;

namespace Torderel.Irw.Workflow.ActivityModel
{
    [DataContract]
    public class ActivityTopic
    {
        [DataMember]
        private List<Tuple<DateTime, ActivityInfo>> infos = new List<Tuple<DateTime,ActivityInfo>>();

        [DataMember]
        private List<Tuple<DateTime, ActivityMessage>> messages = new List<Tuple<DateTime,ActivityMessage>>();

        [DataMember]
        private string discription;

        [DataMember]
        private StoryboardState state;

        public ActivityTopic(string key)
        {
            Key = key;
        }

        public string Discription
        {
            get
            {
                return discription;
            }

            set
            {
                discription = value;
                if (dataChangedCallback != null)
                {
                    dataChangedCallback(this);
                }
            }
        }

        public IEnumerable<Tuple<DateTime, ActivityInfo>> Infos { get { return infos; } }

        [DataMember]
        public string Key { get; private set; }

        public IEnumerable<Tuple<DateTime, ActivityMessage>> Messages { get { return messages; } }

        /// <summary>
        /// Example: a stored Finished with one Warning and one Error message yields Error, because
        /// Error is checked first. With only Canceled messages it yields Warning. Any stored state
        /// other than Finished is returned unchanged.
        /// </summary>
        public StoryboardState State
        {
            get
            {
                if (state != StoryboardState.Finished)
                {
                    return state;
                }

                // Counts only the infos whose GetValue result is an ActivityMessage, together with
                // all directly added messages.
                List<ActivityMessage> list = Infos.Select(a => a.Item2.GetValue()).OfType<ActivityMessage>() .Concat(Messages.Select(a => a.Item2)).ToList();

                if (list.Any(a => a.Status == Status.Error))
                {
                    return StoryboardState.Error;
                }

                if (list.Any(a => a.Status == Status.Warning || a.Status == Status.Canceled))
                {
                    return StoryboardState.Warning;
                }

                return state;
            }

            set
            {
                state = value;
                if (dataChangedCallback != null)
                {
                    dataChangedCallback(this);
                }
            }
        }

        public void AddInfo(ActivityInfoBusinessObject info, string plugin)
        {
            // Timestamps use local time from DateTime.Now.
            infos.Add(Tuple.Create(DateTime.Now, new ActivityInfo(info, plugin)));
            if (dataChangedCallback != null)
            {
                dataChangedCallback(this);
            }
        }

        public void AddMessage(Status status, string message)
        {
            AddMessage(new ActivityMessage(status, message));
        }

        public void AddMessage(ActivityMessage message)
        {
            messages.Add(Tuple.Create(DateTime.Now, message));
            if (dataChangedCallback != null)
            {
                dataChangedCallback(this);
            }
        }

        /// <summary>
        /// Not a data member, so it is absent after deserialization. Updates stay silent until Init
        /// is called again.
        /// </summary>
        [NonSerialized]
        private Action<ActivityTopic> dataChangedCallback;

        public void Init(Action<ActivityTopic> changedCallback)
        {
            dataChangedCallback = changedCallback;
        }
    }
}
