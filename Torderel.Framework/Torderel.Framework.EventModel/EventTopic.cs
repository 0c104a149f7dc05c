/*
 * Keeps, for one named topic, the events hooked as publishers and the subscriber methods grouped
 * by work item. It routes each raised event to the subscribers in scope. AddPublication attaches a
 * compiled delegate to the publisher's event, so raising it runs Publication.OnEventRaised. That
 * in turn calls FireCore with the stored work item and scope; Fire enters the same path directly.
 * FireCore copies the entries and their subscriptions, filters entries with InScope, delivers
 * through Subscription.Deliver and gathers returned exceptions. Each list locks on itself, and
 * readers work on copies taken under the lock.
 */
using System;
using System.Collections.Generic;
using System.Linq.Expressions;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using Torderel.Framework.WorkItemModel;

namespace Torderel.Framework.EventModel
{
    /// <summary>
    /// One topic of the event broker: the events that publish to it and the methods that
    /// subscribe to it. Firing delivers to every subscriber whose work item lies within the
    /// publication's scope, on the thread the subscriber asked for.
    /// </summary>
    public class EventTopic
    {
        /// <summary>
        /// Instance members of any visibility; the lookups add DeclaredOnly and walk the base types
        /// themselves, because private members of a base class are not returned through a derived
        /// type.
        /// </summary>
        private const BindingFlags InstanceMembers = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;

        // The names of these two fields are read by reflection (EventTopicsForm): a list of
        // publications, and a list of per-work-item entries each holding a "subscriptions" list.
        private readonly List<Publication> publications = new List<Publication>();
        private readonly List<WorkItemSubscriptions> workItemSubscriptions = new List<WorkItemSubscriptions>();

        /// <summary>Creates the topic with the name.</summary>
        public EventTopic(string name)
        {
            this.Name = name;
            // New topics start enabled; while Enabled is false FireCore returns at once, but
            // publications and subscriptions stay in place.
            this.Enabled = true;
        }

        /// <summary>Gets the topic name.</summary>
        public string Name { get; private set; }

        /// <summary>Gets or sets whether firing delivers anything.</summary>
        public bool Enabled { get; set; }

        /// <summary>Gets the number of publications.</summary>
        public int PublicationCount
        {
            get
            {
                lock (this.publications)
                {
                    return this.publications.Count;
                }
            }
        }

        /// <summary>Gets the number of subscriptions.</summary>
        public int SubscriptionCount
        {
            get
            {
                int count = 0;
                // Sums over a copy of the entries, each counted under its own lock rather than
                // under one lock for the whole total.
                foreach (WorkItemSubscriptions entry in this.SubscriptionEntries())
                {
                    count += entry.Count;
                }

                return count;
            }
        }

        #region Publications

        /// <summary>
        /// Hooks the publisher's event: from now on raising it fires this topic from the work
        /// item within the scope.
        /// </summary>
        public void AddPublication(object publisher, string eventName, WorkItem workItem, PublicationScope scope)
        {
            if (publisher == null)
            {
                throw new ArgumentNullException("publisher");
            }

            // Searches the publisher's whole class hierarchy, so an event declared privately in a
            // base class is found too.
            EventInfo eventInfo = FindEvent(publisher.GetType(), eventName);
            if (eventInfo == null)
            {
                throw new ArgumentException(string.Format("{0} has no event {1}.", publisher.GetType(), eventName), "eventName");
            }

            // A publisher's event is hooked at most once per topic: a repeated call adds no second
            // handler and ignores the work item and scope given this time.
            if (this.ContainsPublication(publisher, eventName))
            {
                return;
            }

            // Constructing the publication already attaches its handler to the event; it joins the
            // list only afterwards.
            Publication publication = new Publication(this, publisher, eventInfo, workItem, scope);
            lock (this.publications)
            {
                this.publications.Add(publication);
            }
        }

        /// <summary>Unhooks the publisher's event.</summary>
        public void RemovePublication(object publisher, string eventName)
        {
            lock (this.publications)
            {
                // Walks backwards so RemoveAt never shifts an unvisited item into the current
                // index; each match is detached from its event before leaving the list, with the
                // publisher compared by reference.
                for (int i = this.publications.Count - 1; i >= 0; i--)
                {
                    Publication publication = this.publications[i];
                    if (publication.Publisher == publisher && publication.EventName == eventName)
                    {
                        publication.Unhook();
                        this.publications.RemoveAt(i);
                    }
                }
            }
        }

        /// <summary>Tells whether the publisher's event publishes to this topic.</summary>
        public bool ContainsPublication(object publisher, string eventName)
        {
            lock (this.publications)
            {
                return this.publications.Exists(p => p.Publisher == publisher && p.EventName == eventName);
            }
        }

        #endregion

        #region Subscriptions

        /// <summary>Subscribes the subscriber's method (found by name) for the work item.</summary>
        public void AddSubscription(object subscriber, string handlerMethodName, WorkItem workItem, ThreadOption threadOption)
        {
            // Null parameter types mean the method is matched by name alone.
            this.AddSubscription(subscriber, handlerMethodName, null, workItem, threadOption);
        }

        /// <summary>Subscribes the subscriber's method (found by name and parameter types) for the work item.</summary>
        public void AddSubscription(object subscriber, string handlerMethodName, Type[] parameterTypes, WorkItem workItem, ThreadOption threadOption)
        {
            if (subscriber == null)
            {
                throw new ArgumentNullException("subscriber");
            }

            MethodInfo method = FindMethod(subscriber.GetType(), handlerMethodName, parameterTypes);
            if (method == null)
            {
                throw new ArgumentException(string.Format("{0} has no method {1}.", subscriber.GetType(), handlerMethodName), "handlerMethodName");
            }

            this.AddSubscription(subscriber, method, workItem, threadOption);
        }

        /// <summary>Subscribes the subscriber's method for the work item.</summary>
        public void AddSubscription(object subscriber, MethodInfo method, WorkItem workItem, ThreadOption threadOption)
        {
            // Duplicates are judged by subscriber and method name over all work items. The same
            // method subscribed again under another work item, thread option or overload is
            // therefore ignored.
            if (this.ContainsSubscription(subscriber, method.Name))
            {
                return;
            }

            WorkItemSubscriptions entry;
            // The entry for the work item is found or created under the list lock, a null work
            // item included; the subscription itself is then added under the entry's own lock.
            lock (this.workItemSubscriptions)
            {
                entry = this.workItemSubscriptions.Find(w => w.WorkItem == workItem);
                if (entry == null)
                {
                    entry = new WorkItemSubscriptions(workItem);
                    this.workItemSubscriptions.Add(entry);
                }
            }

            entry.Add(new Subscription(subscriber, method, threadOption));
        }

        /// <summary>Removes the subscriber's method from this topic.</summary>
        public void RemoveSubscription(object subscriber, string handlerMethodName)
        {
            // Removes the method from every work item's entry, then drops entries left empty so
            // FireCore no longer visits them.
            foreach (WorkItemSubscriptions entry in this.SubscriptionEntries())
            {
                entry.Remove(subscriber, handlerMethodName);
            }

            lock (this.workItemSubscriptions)
            {
                this.workItemSubscriptions.RemoveAll(w => w.Count == 0);
            }
        }

        /// <summary>Tells whether the subscriber's method is subscribed to this topic.</summary>
        public bool ContainsSubscription(object subscriber, string handlerMethodName)
        {
            // True if any work item's entry holds this subscriber with a method of that name.
            foreach (WorkItemSubscriptions entry in this.SubscriptionEntries())
            {
                if (entry.Contains(subscriber, handlerMethodName))
                {
                    return true;
                }
            }

            return false;
        }

        #endregion

        #region Fire

        /// <summary>
        /// Delivers the event to every subscriber whose work item lies within the scope seen from
        /// <paramref name="workItem"/>. Exceptions of subscribers called on this thread are
        /// collected and thrown together as an <see cref="EventTopicException"/> after all
        /// subscribers were called.
        /// </summary>
        public void Fire(object sender, EventArgs e, WorkItem workItem, PublicationScope scope)
        {
            // FireCore takes the arguments as object because handlers compiled by Publication pass
            // whatever type the event's last parameter has.
            this.FireCore(sender, e, workItem, scope);
        }

        internal void FireCore(object sender, object e, WorkItem workItem, PublicationScope scope)
        {
            // A disabled topic neither delivers nor throws.
            if (!this.Enabled)
            {
                return;
            }

            List<Exception> exceptions = new List<Exception>();
            // Iterates a copy of the entries and, per entry, a snapshot of its subscriptions, so
            // handlers may subscribe or unsubscribe while firing. Such changes take effect from
            // the next firing; a subscription removed meanwhile is still called this time.
            foreach (WorkItemSubscriptions entry in this.SubscriptionEntries())
            {
                if (!InScope(entry.WorkItem, workItem, scope))
                {
                    continue;
                }

                foreach (Subscription subscription in entry.Snapshot())
                {
                    // Deliver returns null when there is nothing to report, including when no
                    // argument list could be built. Any returned exception is kept and the loop
                    // goes on, so one failing subscriber does not stop the later ones.
                    Exception ex = subscription.Deliver(sender, e);
                    if (ex != null)
                    {
                        exceptions.Add(ex);
                    }
                }
            }

            if (exceptions.Count > 0)
            {
                // Raised once, after every in-scope subscriber was called; when the topic was
                // fired by a hooked event, it reaches the code that raised that event.
                throw new EventTopicException(this, exceptions);
            }
        }

        #endregion

        /// <summary>Removes every publication and subscription of the object.</summary>
        internal void RemoveAll(object target)
        {
            // Detaches every event the object publishes, then strips every method it subscribed,
            // since a null method name matches all of them, and finally prunes the entries left
            // empty.
            lock (this.publications)
            {
                for (int i = this.publications.Count - 1; i >= 0; i--)
                {
                    if (this.publications[i].Publisher == target)
                    {
                        this.publications[i].Unhook();
                        this.publications.RemoveAt(i);
                    }
                }
            }

            foreach (WorkItemSubscriptions entry in this.SubscriptionEntries())
            {
                entry.Remove(target, null);
            }

            lock (this.workItemSubscriptions)
            {
                this.workItemSubscriptions.RemoveAll(w => w.Count == 0);
            }
        }

        private static bool InScope(WorkItem subscriberWorkItem, WorkItem publisherWorkItem, PublicationScope scope)
        {
            switch (scope)
            {
                case PublicationScope.WorkItem:
                    // Reference comparison of the two work items, so a null subscriber work item
                    // matches a null publisher work item.
                    return subscriberWorkItem == publisherWorkItem;
                case PublicationScope.Descendants:
                    // Walks from the subscriber's work item up through Parent: a subscriber under
                    // A.B.C receives a publication from A, A.B or A.B.C, but one under A receives
                    // nothing from A.B. A null subscriber work item never matches.
                    for (WorkItem current = subscriberWorkItem; current != null; current = current.Parent)
                    {
                        if (current == publisherWorkItem)
                        {
                            return true;
                        }
                    }

                    return false;
                default:
                    // Every other scope value delivers to all entries, whatever their work item.
                    return true;
            }
        }

        private static EventInfo FindEvent(Type type, string eventName)
        {
            for (Type current = type; current != null; current = current.BaseType)
            {
                // DeclaredOnly per level returns the most derived declaration first; the loop ends
                // after object, whose BaseType is null.
                EventInfo eventInfo = current.GetEvent(eventName, InstanceMembers | BindingFlags.DeclaredOnly);
                if (eventInfo != null)
                {
                    return eventInfo;
                }
            }

            return null;
        }

        private static MethodInfo FindMethod(Type type, string name, Type[] parameterTypes)
        {
            for (Type current = type; current != null; current = current.BaseType)
            {
                foreach (MethodInfo method in current.GetMethods(InstanceMembers | BindingFlags.DeclaredOnly))
                {
                    // The first method with that name wins, searching the most derived type first;
                    // given parameter types must match exactly, which is how overloads are told
                    // apart.
                    if (method.Name == name && (parameterTypes == null || SameParameters(method, parameterTypes)))
                    {
                        return method;
                    }
                }
            }

            return null;
        }

        private static bool SameParameters(MethodInfo method, Type[] parameterTypes)
        {
            ParameterInfo[] parameters = method.GetParameters();
            if (parameters.Length != parameterTypes.Length)
            {
                return false;
            }

            for (int i = 0; i < parameters.Length; i++)
            {
                // Exact equality, not assignability: a handler taking object does not match a
                // requested string, and a length mismatch never gets here.
                if (parameters[i].ParameterType != parameterTypes[i])
                {
                    return false;
                }
            }

            return true;
        }

        private List<WorkItemSubscriptions> SubscriptionEntries()
        {
            lock (this.workItemSubscriptions)
            {
                // Callers get a copy so they can iterate, and call into entries and handlers,
                // without holding this lock.
                return new List<WorkItemSubscriptions>(this.workItemSubscriptions);
            }
        }

        #region Nested types

        /// <summary>
        /// An event of a publisher hooked to the topic.
        /// </summary>
        private sealed class Publication
        {
            /// <summary>
            /// The handler target is looked up by its name string, so renaming OnEventRaised breaks
            /// CreateHandler for every publication.
            /// </summary>
            private static readonly MethodInfo HandlerMethod = typeof(Publication).GetMethod("OnEventRaised", BindingFlags.Instance | BindingFlags.NonPublic);

            private readonly EventTopic topic;
            private readonly EventInfo eventInfo;
            /// <summary>
            /// Kept so Unhook passes the very delegate that was added, which the event's remove
            /// accessor needs to find it.
            /// </summary>
            private readonly Delegate handler;

            public Publication(EventTopic topic, object publisher, EventInfo eventInfo, WorkItem workItem, PublicationScope scope)
            {
                this.topic = topic;
                this.Publisher = publisher;
                this.eventInfo = eventInfo;
                this.WorkItem = workItem;
                this.Scope = scope;
                this.handler = this.CreateHandler(eventInfo.EventHandlerType);
                // Attaches through the add accessor, non-public ones allowed, so the publication
                // is live as soon as it is constructed.
                eventInfo.GetAddMethod(true).Invoke(publisher, new object[] { this.handler });
            }

            public object Publisher { get; private set; }

            public string EventName
            {
                get { return this.eventInfo.Name; }
            }

            public WorkItem WorkItem { get; private set; }

            public PublicationScope Scope { get; private set; }

            public void Unhook()
            {
                this.eventInfo.GetRemoveMethod(true).Invoke(this.Publisher, new object[] { this.handler });
            }

            public override string ToString()
            {
                return this.Publisher.GetType().FullName + "." + this.EventName;
            }

            private void OnEventRaised(object sender, object e)
            {
                // Every raise fires with the work item and scope stored when the event was hooked.
                this.topic.FireCore(sender, e, this.WorkItem, this.Scope);
            }

            /// <summary>
            /// Builds a delegate of the event's type that fires the topic: the first parameter is
            /// passed on as sender, the last one as event arguments.
            /// </summary>
            private Delegate CreateHandler(Type delegateType)
            {
                // Invoke gives the delegate type's parameter list and return type, which the
                // compiled lambda must reproduce.
                MethodInfo invoke = delegateType.GetMethod("Invoke");
                List<ParameterExpression> parameters = new List<ParameterExpression>();
                foreach (ParameterInfo parameter in invoke.GetParameters())
                {
                    parameters.Add(Expression.Parameter(parameter.ParameterType, parameter.Name));
                }

                // For EventHandler(object, EventArgs) the first parameter becomes sender and the
                // second args. Action<int>, with one parameter, gets the publisher as sender and
                // the boxed int as args. A parameterless delegate gets the publisher and null.
                // Middle parameters of a delegate with three or more are dropped.
                Expression sender = parameters.Count > 1 ? (Expression)Expression.Convert(parameters[0], typeof(object)) : Expression.Constant(this.Publisher, typeof(object));
                Expression args = parameters.Count > 0 ? (Expression)Expression.Convert(parameters[parameters.Count - 1], typeof(object)) : Expression.Constant(null, typeof(object));
                Expression body = Expression.Call(Expression.Constant(this), HandlerMethod, sender, args);
                // A delegate with a return value gets its type's default back after the topic
                // fired, for example false for Func<bool>.
                if (invoke.ReturnType != typeof(void))
                {
                    body = Expression.Block(body, Expression.Default(invoke.ReturnType));
                }

                // Compiled once per publication, with this publication embedded as a constant
                // target.
                return Expression.Lambda(delegateType, body, parameters).Compile();
            }
        }

        /// <summary>
        /// The subscriptions made for one work item.
        /// </summary>
        private sealed class WorkItemSubscriptions
        {
            /// <summary>
            /// Guarded by its own lock, apart from the topic's entry list, so changes to one entry
            /// do not block other entries.
            /// </summary>
            private readonly List<Subscription> subscriptions = new List<Subscription>();

            public WorkItemSubscriptions(WorkItem workItem)
            {
                this.WorkItem = workItem;
            }

            public WorkItem WorkItem { get; private set; }

            public int Count
            {
                get
                {
                    lock (this.subscriptions)
                    {
                        return this.subscriptions.Count;
                    }
                }
            }

            public void Add(Subscription subscription)
            {
                lock (this.subscriptions)
                {
                    this.subscriptions.Add(subscription);
                }
            }

            public void Remove(object subscriber, string methodName)
            {
                lock (this.subscriptions)
                {
                    // A null method name removes every subscription of the subscriber in this
                    // entry; subscribers are compared by reference.
                    this.subscriptions.RemoveAll(s => s.Subscriber == subscriber && (methodName == null || s.Method.Name == methodName));
                }
            }

            public bool Contains(object subscriber, string methodName)
            {
                lock (this.subscriptions)
                {
                    return this.subscriptions.Exists(s => s.Subscriber == subscriber && s.Method.Name == methodName);
                }
            }

            /// <summary>
            /// A copy for FireCore, so delivery runs without this lock while handlers may change
            /// the list.
            /// </summary>
            public List<Subscription> Snapshot()
            {
                lock (this.subscriptions)
                {
                    return new List<Subscription>(this.subscriptions);
                }
            }
        }

        /// <summary>
        /// A method of a subscriber and the thread it wants to be called on.
        /// </summary>
        private sealed class Subscription
        {
            private readonly SynchronizationContext context;

            // Read by reflection (EventTopicsForm): the handler bound to the subscriber.
            private readonly Delegate eventDelegate;

            public Subscription(object subscriber, MethodInfo method, ThreadOption threadOption)
            {
                this.Subscriber = subscriber;
                this.Method = method;
                this.ThreadOption = threadOption;
                // Captures the Windows Forms synchronization context of the subscribing thread, or
                // null if that thread has none; Deliver passes it to HandlerInvoker with the
                // thread option.
                this.context = SynchronizationContext.Current as WindowsFormsSynchronizationContext;
                List<Type> signature = new List<Type>();
                foreach (ParameterInfo parameter in method.GetParameters())
                {
                    signature.Add(parameter.ParameterType);
                }

                // The return type goes last, the order Expression.GetDelegateType expects to
                // produce a matching Func or Action type. With throwOnBindFailure false, a failed
                // bind leaves the delegate null instead of throwing. Deliver does not use the
                // delegate.
                signature.Add(method.ReturnType);
                this.eventDelegate = Delegate.CreateDelegate(Expression.GetDelegateType(signature.ToArray()), subscriber, method, false);
            }

            public string HandlerMethodName
            {
                get { return this.Method.Name; }
            }

            public object Subscriber { get; private set; }

            public MethodInfo Method { get; private set; }

            public ThreadOption ThreadOption { get; private set; }

            public override string ToString()
            {
                return this.Subscriber.GetType().FullName + "." + this.Method.Name;
            }

            /// <summary>
            /// Calls the method as the thread option says; returns the exception of a call made on
            /// this thread, if any.
            /// </summary>
            public Exception Deliver(object sender, object e)
            {
                // When HandlerInvoker.Arguments yields no argument list for this sender and event
                // object, the subscriber is skipped without an error.
                object[] arguments = HandlerInvoker.Arguments(this.Method, sender, e);
                if (arguments == null)
                {
                    return null;
                }

                return HandlerInvoker.Invoke(this.Subscriber, this.Method, arguments, this.ThreadOption, this.context);
            }
        }

        #endregion
    }
}
