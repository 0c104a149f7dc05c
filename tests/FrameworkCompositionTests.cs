/*
 * Exercises the composition core through a fresh root work item from NewRoot, which every test
 * needs because InitializeRootWorkItem gives the root its builder before any child or item is
 * added. Each test adds services, child work items and attributed helper objects to that tree. It
 * then asserts what the builder injected, which subscribers the event broker reached, or what
 * termination left behind. The nested helper classes carry the attributes the builder reads and
 * keep no state between tests, so every test owns its tree.
 */
using System;
using System.ComponentModel;
using Torderel.Framework.EventModel;
using Torderel.Framework.ObjectBuilder;
using Torderel.Framework.ServiceModel;
using Torderel.Framework.StateModel;
using Torderel.Framework.WorkItemModel;
using Torderel.Framework.DirectStart;
using Torderel.Irw.Kernel.DirectStart;
using Torderel.Irw.Kernel.ProgramLink;
using Xunit;

namespace Irw.Tests
{
    /// <summary>
    /// The composition core: the builder fills a work item's service dependencies (walking
    /// up to the parents), creates [CreateNew] objects and calls [InjectionMethod]s; the work item
    /// manager keeps singletons; the event broker delivers by topic and publication scope; state
    /// changes reach their [StateChanged] handlers; terminating a work item tears down what it holds.
    /// </summary>
    public class FrameworkCompositionTests
    {
        #region Builder and services

        [Fact]
        public void BuiltWorkItemReceivesServicesFromItsAncestorsAndNewObjects()
        {
            // The root holds IGreeter and the middle work item holds ICounter, so the consumer
            // must find each service at a different ancestor level.
            WorkItem root = NewRoot();
            Greeter greeter = new Greeter();
            root.Services.Add<IGreeter>(greeter);
            WorkItem middle = root.WorkItems.AddNew<WorkItem>("middle");
            Counter counter = middle.Services.AddNew<Counter, ICounter>();

            // Adding runs the builder: the constructor gets IGreeter from root, and the properties
            // get Counter and the parent from middle. CreateNew builds a Helper, which itself
            // receives the counter, and the injection method then runs once.
            ConsumerWorkItem consumer = middle.WorkItems.AddNew<ConsumerWorkItem>("consumer");

            Assert.Same(greeter, consumer.GreeterFromConstructor);
            Assert.Same(counter, consumer.Counter);
            // ParentFromService asks for the type WorkItem, which resolves to the containing work
            // item, middle, not to root.
            Assert.Same(middle, consumer.ParentFromService);
            Assert.Same(middle, consumer.Parent);
            Assert.Same(root, consumer.RootWorkItem);
            Assert.NotNull(consumer.Helper);
            Assert.Same(counter, consumer.Helper.Counter);
            Assert.Equal(1, consumer.InjectionMethodCalls);
            // A second AddNew with the same ID "consumer" returns the object already registered
            // under that ID instead of building another.
            Assert.Same(consumer, middle.WorkItems.AddNew<ConsumerWorkItem>("consumer"));
        }

        [Fact]
        public void PartWorkItemIsBuiltWithItsServiceAndWiredToItsTopics()
        {
            WorkItem root = NewRoot();
            // Without an IDirectStartServerManager service the part cannot be built, so the
            // registration below has to come before AddNew.
            Assert.Throws<ServiceMissingException>(() => root.WorkItems.AddNew<LaunchedAsServerWorkItem>());
            DirectStartServerManager manager = new DirectStartServerManager();
            root.Services.Add<IDirectStartServerManager>(manager);

            LaunchedAsServerWorkItem workItem = root.WorkItems.AddNew<LaunchedAsServerWorkItem>();

            // The field is non-public, so reflection reads it; if the name stops matching the
            // field, GetField returns null and GetValue throws NullReferenceException.
            object injected = typeof(LaunchedAsServerWorkItem)
                .GetField("directStartServerManager", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic)
                .GetValue(workItem);
            Assert.Same(manager, injected);
            // Building the part also registers its attributed handler and event with the topics
            // reachable from root, under the names given here.
            Assert.True(root.EventTopics["topic://DirectStart/OnDirectStartStatusChanged"].ContainsSubscription(workItem, "OnDirectStartStatusChanged"));
            Assert.True(root.EventTopics["topic://DirectStart/OnClassifierChanged"].ContainsPublication(workItem, "OnClassifierChanged"));

            // Terminate must unregister the subscription: the check below finds the topic still
            // present but no longer holding the work item.
            workItem.Terminate();
            Assert.False(root.EventTopics["topic://DirectStart/OnDirectStartStatusChanged"].ContainsSubscription(workItem, "OnDirectStartStatusChanged"));
        }

        [Fact]
        public void MissingRequiredServiceThrowsAndOptionalOneStaysNull()
        {
            WorkItem root = NewRoot();

            // ConsumerWorkItem's constructor needs IGreeter and the root has none, so the build
            // throws before anything is added.
            Assert.Throws<ServiceMissingException>(() => root.WorkItems.AddNew<ConsumerWorkItem>());
            // Get without the flag answers a missing service with null, while Get(true) throws
            // ServiceMissingException.
            Assert.Null(root.Services.Get<IGreeter>());
            Assert.Throws<ServiceMissingException>(() => root.Services.Get<IGreeter>(true));
        }

        [Fact]
        public void WorkItemManagerCreatesByKeyAndKeepsSingletons()
        {
            WorkItem root = NewRoot();
            root.Services.Add<IGreeter>(new Greeter());
            root.Services.Add<ICounter>(new Counter());
            WorkItem parent = root.WorkItems.AddNew<WorkItem>();
            // The manager has no parent of its own; each GetWorkItem call names the parent to
            // create under.
            WorkItemManager manager = new WorkItemManager();

            // The keys match the WorkItem attributes on the nested classes; only the Global one is
            // marked GlobalSingleton.
            WorkItem first = manager.GetWorkItem(parent, "FrameworkCompositionTests.Global");
            WorkItem plain1 = manager.GetWorkItem(parent, "FrameworkCompositionTests.Plain");
            WorkItem plain2 = manager.GetWorkItem(parent, "FrameworkCompositionTests.Plain");

            Assert.IsType<GlobalSingletonWorkItem>(first);
            // Although it was requested under parent, the global singleton is attached to root.
            Assert.Same(root, first.Parent);
            // Asking from a different new child returns the same instance, so the singleton is
            // kept across parents.
            Assert.Same(first, manager.GetWorkItem(root.WorkItems.AddNew<WorkItem>(), "FrameworkCompositionTests.Global"));
            Assert.Same(parent, plain1.Parent);
            // The Plain key is not a singleton, so each call builds a new child of parent.
            Assert.NotSame(plain1, plain2);
            // An unknown key yields null instead of an exception.
            Assert.Null(manager.GetWorkItem(parent, "FrameworkCompositionTests.Unknown"));

            first.Terminate();
            // After termination the manager no longer hands out the old singleton and builds a
            // fresh one.
            Assert.NotSame(first, manager.GetWorkItem(parent, "FrameworkCompositionTests.Global"));
        }

        #endregion

        #region Event broker

        [Fact]
        public void PublishedEventReachesSubscribersWithinItsScopeOnly()
        {
            // The tree is root → publisherWorkItem → child, plus root → sibling; publisher and
            // same share one work item.
            WorkItem root = NewRoot();
            WorkItem publisherWorkItem = root.WorkItems.AddNew<WorkItem>();
            WorkItem child = publisherWorkItem.WorkItems.AddNew<WorkItem>();
            WorkItem sibling = root.WorkItems.AddNew<WorkItem>();
            Publisher publisher = publisherWorkItem.Items.AddNew<Publisher>();
            Subscriber same = publisherWorkItem.Items.AddNew<Subscriber>();
            Subscriber below = child.Items.AddNew<Subscriber>();
            Subscriber aside = sibling.Items.AddNew<Subscriber>();

            // Traced by scope: Local reaches only same, Descendants reaches same and below, and
            // Global reaches all three, which gives the three arrays asserted.
            publisher.RaiseLocal("a");
            publisher.RaiseDescendants("b");
            publisher.RaiseGlobal("c");

            Assert.Equal(new[] { "local:a", "desc:b", "global:c" }, same.Received.ToArray());
            Assert.Equal(new[] { "desc:b", "global:c" }, below.Received.ToArray());
            Assert.Equal(new[] { "global:c" }, aside.Received.ToArray());

            // Removing an item from Items unhooks its subscriptions: same stays at three entries
            // while aside gets "global:d" as its second.
            publisherWorkItem.Items.Remove(same);
            publisher.RaiseGlobal("d");
            Assert.Equal(3, same.Received.Count);
            Assert.Equal("global:d", aside.Received[1]);
        }

        [Fact]
        public void ProgramLinkHandlerInRootItemsReachesSubscribersUntilRemoved()
        {
            WorkItem root = NewRoot();
            ProgramLinkActionHandler handler = new TestProgramLinkActionHandler();
            // Putting the handler into root's Items lets the builder wire its publications to the
            // root's topics.
            root.Items.Add(handler);
            ProgramLinkSubscriber subscriber = root.WorkItems.AddNew<WorkItem>().Items.AddNew<ProgramLinkSubscriber>();

            // The two calls differ only in the client name and the ninth argument, and only the
            // first client reaches the subscriber.
            handler.BroadcastStart(1, 2, 2024, 0, "Mandant", 0, Guid.Empty, "A", "Profile", "C", "", "", "", "", "");
            handler.BroadcastStart(1, 2, 2024, 0, "Ignored", 0, Guid.Empty, "A", "Basisdienste", "C", "", "", "", "", "");

            Assert.Equal(new[] { "Mandant" }, subscriber.Clients.ToArray());
            // The handler's answer depends on a subscriber being reached: once the handler is
            // removed below, the same call returns false.
            Assert.True(handler.HandleStandardAction(95, "C"));
            Assert.False(handler.HandleStandardAction(90, "C"));

            root.Items.Remove(handler);
            Assert.False(handler.HandleStandardAction(95, "C"));
        }

        [Fact]
        public void SubscriberExceptionsAreCollectedAfterAllSubscribersRan()
        {
            WorkItem root = NewRoot();
            // All three objects share root's Items, with the throwing subscriber added before the
            // recording one.
            Publisher publisher = root.Items.AddNew<Publisher>();
            root.Items.AddNew<ThrowingSubscriber>();
            Subscriber subscriber = root.Items.AddNew<Subscriber>();

            // The broker still calls the remaining subscriber after one throws, and afterwards
            // raises one EventTopicException holding the collected exceptions.
            EventTopicException ex = Assert.Throws<EventTopicException>(() => publisher.RaiseGlobal("x"));

            Assert.IsType<InvalidOperationException>(Assert.Single(ex.Exceptions));
            Assert.Equal(new[] { "global:x" }, subscriber.Received.ToArray());
        }

        #endregion

        #region State and lifecycle

        [Fact]
        public void StateChangeReachesHandlerAndStateIsInjected()
        {
            WorkItem root = NewRoot();
            WorkItem workItem = root.WorkItems.AddNew<WorkItem>();
            // The state is set before the watcher is added, so the State attribute injects
            // "initial" when the watcher is built.
            workItem.State["B1.Key"] = "initial";
            StateWatcher watcher = workItem.Items.AddNew<StateWatcher>();

            workItem.State["B1.Key"] = "changed";
            // B1.Other has no StateChanged handler, so Changes ends up with exactly one entry, for
            // B1.Key.
            workItem.State["B1.Other"] = 1;

            Assert.Equal("initial", watcher.Injected);
            StateChangedEventArgs change = Assert.Single(watcher.Changes);
            Assert.Equal("B1.Key", change.Key);
            Assert.Equal("changed", change.NewValue);
            Assert.Equal("initial", change.OldValue);

            // Removing the watcher unhooks its handler, so the later change is not recorded.
            workItem.Items.Remove(watcher);
            workItem.State["B1.Key"] = "again";
            Assert.Single(watcher.Changes);
        }

        [Fact]
        public void TerminateCanBeCancelledAndOtherwiseEndsChildrenAndItems()
        {
            WorkItem root = NewRoot();
            LifecycleWorkItem workItem = root.WorkItems.AddNew<LifecycleWorkItem>();
            WorkItem child = workItem.WorkItems.AddNew<WorkItem>();
            Subscriber subscriber = workItem.Items.AddNew<Subscriber>();
            Publisher publisher = root.Items.AddNew<Publisher>();
            bool terminated = false;
            workItem.Terminated += (s, e) => terminated = true;

            // Run triggers OnRunStarted, and Activate makes the status Active, which the cancelled
            // attempt must leave unchanged.
            workItem.Run();
            workItem.Activate();
            // OnTerminating copies this flag into args.Cancel, so this Terminate call stops early
            // and the work item stays active and in its parent.
            workItem.CancelTermination = true;
            workItem.Terminate();
            Assert.Equal(WorkItemStatus.Active, workItem.Status);

            workItem.CancelTermination = false;
            // The second attempt ends the child, removes the work item from root and unhooks the
            // subscriber in its Items.
            workItem.Terminate();

            Assert.True(workItem.RunStartedCalled);
            Assert.True(terminated);
            Assert.Equal(WorkItemStatus.Terminated, workItem.Status);
            Assert.Equal(WorkItemStatus.Terminated, child.Status);
            Assert.False(root.WorkItems.ContainsObject(workItem));
            // The publisher at root publishes with global scope, so the subscriber would record
            // "global:late" if it were still wired.
            publisher.RaiseGlobal("late");
            Assert.Empty(subscriber.Received);
        }

        #endregion

        #region Helpers

        /// <summary>
        /// A bare WorkItem becomes a root only through InitializeRootWorkItem with a new Builder;
        /// each test calls this for its own tree.
        /// </summary>
        private static WorkItem NewRoot()
        {
            WorkItem root = new WorkItem();
            root.InitializeRootWorkItem(new Builder());
            return root;
        }

        public interface IGreeter
        {
        }

        public interface ICounter
        {
        }

        public class Greeter : IGreeter
        {
        }

        public class Counter : ICounter
        {
        }

        /// <summary>
        /// Created through CreateNew on the consumer; its own dependency is resolved as well, and
        /// the consumer test expects the counter from middle.
        /// </summary>
        public class Helper
        {
            [ServiceDependency]
            public ICounter Counter { get; set; }
        }

        /// <summary>
        /// InjectionConstructor selects this constructor and resolves its parameter; property
        /// injection, CreateNew and the injection method follow during the same build.
        /// </summary>
        public class ConsumerWorkItem : WorkItem
        {
            [InjectionConstructor]
            public ConsumerWorkItem([ServiceDependency] IGreeter greeter)
            {
                this.GreeterFromConstructor = greeter;
            }

            public IGreeter GreeterFromConstructor { get; private set; }

            [ServiceDependency]
            public ICounter Counter { get; set; }

            [ServiceDependency(Type = typeof(WorkItem))]
            public WorkItem ParentFromService { get; set; }

            [CreateNew]
            public Helper Helper { get; set; }

            public int InjectionMethodCalls { get; private set; }

            /// <summary>
            /// Runs after property injection, because it asserts that Counter is already set to the
            /// same counter it receives; the count shows it ran once.
            /// </summary>
            [InjectionMethod]
            public void Initialize([ServiceDependency] ICounter counter)
            {
                Assert.Same(this.Counter, counter);
                this.InjectionMethodCalls++;
            }
        }

        /// <summary>
        /// GlobalSingleton = true makes WorkItemManager keep one instance, parented to root, for
        /// this key.
        /// </summary>
        [WorkItem("FrameworkCompositionTests.Global", GlobalSingleton = true)]
        public class GlobalSingletonWorkItem : WorkItem
        {
        }

        [WorkItem("FrameworkCompositionTests.Plain")]
        public class PlainWorkItem : WorkItem
        {
        }

        /// <summary>
        /// The raise methods call the events without a null check, so the object must first be
        /// built into a work item, which attaches the broker; raising on an unbuilt Publisher
        /// throws NullReferenceException.
        /// </summary>
        public class Publisher
        {
            /// <summary>
            /// WorkItem scope reaches only subscribers in the publisher's own work item.
            /// </summary>
            [EventPublication("topic://FrameworkCompositionTests/Local", PublicationScope.WorkItem)]
            public event EventHandler<DataEventArgs<string>> Local;

            /// <summary>
            /// Descendants scope reaches the publisher's work item and the work items below it.
            /// </summary>
            [EventPublication("topic://FrameworkCompositionTests/Descendants", PublicationScope.Descendants)]
            public event EventHandler<DataEventArgs<string>> Descendants;

            /// <summary>
            /// Global scope reaches subscribers anywhere in the tree.
            /// </summary>
            [EventPublication("topic://FrameworkCompositionTests/Global", PublicationScope.Global)]
            public event EventHandler<DataEventArgs<string>> Global;

            public void RaiseLocal(string data)
            {
                this.Local(this, new DataEventArgs<string>(data));
            }

            public void RaiseDescendants(string data)
            {
                this.Descendants(this, new DataEventArgs<string>(data));
            }

            public void RaiseGlobal(string data)
            {
                this.Global(this, new DataEventArgs<string>(data));
            }
        }

        /// <summary>
        /// Each handler adds a prefix that marks which topic delivered the data, so Received shows
        /// both the source and the order of delivery.
        /// </summary>
        public class Subscriber
        {
            public System.Collections.Generic.List<string> Received { get; } = new System.Collections.Generic.List<string>();

            [EventSubscription("topic://FrameworkCompositionTests/Local")]
            public void OnLocal(object sender, DataEventArgs<string> e)
            {
                this.Received.Add("local:" + e.Data);
            }

            [EventSubscription("topic://FrameworkCompositionTests/Descendants", ThreadOption.UserInterface)]
            public void OnDescendants(object sender, DataEventArgs<string> e)
            {
                this.Received.Add("desc:" + e.Data);
            }

            [EventSubscription("topic://FrameworkCompositionTests/Global", ThreadOption = ThreadOption.Publisher)]
            public void OnGlobal(object sender, DataEventArgs<string> e)
            {
                this.Received.Add("global:" + e.Data);
            }
        }

        /// <summary>
        /// The smallest service that meets the part's dependency: an empty handler dictionary.
        /// </summary>
        public class DirectStartServerManager : IDirectStartServerManager
        {
            public System.Collections.Generic.IDictionary<string, IDirectStartHandler> DirectStartHandlers { get; } = new System.Collections.Generic.Dictionary<string, IDirectStartHandler>();
        }

        public class TestProgramLinkActionHandler : ProgramLinkActionHandler
        {
        }

        /// <summary>
        /// Records client names from start notifications and sets Iconic on the action event data
        /// it receives.
        /// </summary>
        public class ProgramLinkSubscriber
        {
            public System.Collections.Generic.List<string> Clients { get; } = new System.Collections.Generic.List<string>();

            [EventSubscription("topic://Torderel.Irw.Application.ProgramLinkStart/Notified", ThreadOption.UserInterface)]
            public void OnProgramLinkStart(object sender, DataEventArgs<ProgramLinkStartEventArgs> e)
            {
                this.Clients.Add(e.Data.ClientName);
            }

            [EventSubscription("topic://Torderel.Irw.Application.ProgramLinkAction/Notified")]
            public void OnProgramLinkAction(object sender, DataEventArgs<ProgramLinkActionEventArgs> e)
            {
                e.Data.Iconic = e.Data.Action == ProgramLinkActionEventArgs.ProgramLinkAction.IsIconic;
            }
        }

        /// <summary>
        /// Uses the event data as the exception message, so the collected exception can be traced
        /// to this raise.
        /// </summary>
        public class ThrowingSubscriber
        {
            [EventSubscription("topic://FrameworkCompositionTests/Global")]
            public void OnGlobal(object sender, DataEventArgs<string> e)
            {
                throw new InvalidOperationException(e.Data);
            }
        }

        /// <summary>
        /// The State property is injected once at build time, and the StateChanged handler records
        /// every later change to B1.Key.
        /// </summary>
        public class StateWatcher
        {
            public System.Collections.Generic.List<StateChangedEventArgs> Changes { get; } = new System.Collections.Generic.List<StateChangedEventArgs>();

            [State("B1.Key")]
            public string Injected { get; set; }

            [StateChanged("B1.Key", ThreadOption.UserInterface)]
            public void OnKeyChanged(object sender, StateChangedEventArgs e)
            {
                this.Changes.Add(e);
            }
        }

        public class LifecycleWorkItem : WorkItem
        {
            public bool CancelTermination { get; set; }

            public bool RunStartedCalled { get; private set; }

            /// <summary>
            /// The base runs first, then the flag records that the run-started step was reached.
            /// </summary>
            protected override void OnRunStarted()
            {
                base.OnRunStarted();
                this.RunStartedCalled = true;
            }

            protected override void OnTerminating(CancelEventArgs args)
            {
                // Cancel is set before the base call, so the base handling sees the decision in
                // the same args.
                args.Cancel = this.CancelTermination;
                base.OnTerminating(args);
            }
        }

        #endregion
    }
}
