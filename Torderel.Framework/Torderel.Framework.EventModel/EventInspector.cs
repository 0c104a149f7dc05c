using System;
using System.Reflection;
using Torderel.Framework.Diagnostics;
using Torderel.Framework.WorkItemModel;

namespace Torderel.Framework.EventModel
{
    /// <summary>
    /// Wires an object that the builder did not create to the event topics of a work item: its
    /// [EventPublication] events and [EventSubscription] methods, as the builder does for the objects it builds.
    /// </summary>
    public static class EventInspector
    {
        private const BindingFlags InstanceMembers = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;

        /// <summary>
        /// Adds the publications and subscriptions of <paramref name="item"/> to the topics of <paramref name="workItem"/>.
        /// </summary>
        public static void Register(object item, WorkItem workItem)
        {
            Guard.ArgumentNotNull(item, "item");
            Guard.ArgumentNotNull(workItem, "workItem");
            for (Type type = item.GetType(); type != null && type != typeof(object); type = type.BaseType)
            {
                foreach (EventInfo eventInfo in type.GetEvents(InstanceMembers | BindingFlags.DeclaredOnly))
                {
                    foreach (EventPublicationAttribute attribute in eventInfo.GetCustomAttributes(typeof(EventPublicationAttribute), true))
                    {
                        EventTopic topic = workItem.EventTopics[attribute.Topic];
                        if (!topic.ContainsPublication(item, eventInfo.Name))
                        {
                            topic.AddPublication(item, eventInfo.Name, workItem, attribute.Scope);
                        }
                    }
                }

                foreach (MethodInfo method in type.GetMethods(InstanceMembers | BindingFlags.DeclaredOnly))
                {
                    foreach (EventSubscriptionAttribute attribute in method.GetCustomAttributes(typeof(EventSubscriptionAttribute), true))
                    {
                        EventTopic topic = workItem.EventTopics[attribute.Topic];
                        topic.RemoveSubscription(item, method.Name);
                        topic.AddSubscription(item, method, workItem, attribute.ThreadOption);
                    }
                }
            }
        }

        /// <summary>
        /// Removes every publication and subscription of <paramref name="item"/> from the topics of <paramref name="workItem"/>.
        /// </summary>
        public static void Unregister(object item, WorkItem workItem)
        {
            Guard.ArgumentNotNull(item, "item");
            Guard.ArgumentNotNull(workItem, "workItem");
            workItem.EventTopics.RemoveAll(item);
        }
    }
}
