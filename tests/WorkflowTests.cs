/*
 * Runs the workflow engine inside the test process and drives it through its client service. Each
 * test gets a fresh root work item with a builder, configuration from a process setup written into
 * its own temporary folder, plug-in, type, work-item, messaging and crosscut services. It also
 * gets an XML workflow store and an XML key-value store, both pointed into that folder. The
 * engine's plug-in is then loaded, and IWorkflowService is taken from the services. The tests
 * enqueue activity graphs whose keys pick processes, including three test steps that record, block
 * or fail. They poll with WaitUntil, and the steps share static state with the tests. Dispose
 * tears the root down and deletes the folder.
 */
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.Serialization;
using System.Threading;
using System.Xml.Linq;
using Torderel.Framework.Collections;
using Torderel.Framework.ConfigurationModel;
using Torderel.Framework.ObjectBuilder;
using Torderel.Framework.PlugInModel;
using Torderel.Framework.RemoteServices.Messaging;
using Torderel.Framework.ServiceBus;
using Torderel.Framework.ServiceBus.Crosscut;
using Torderel.Framework.WorkItemModel;
using Torderel.Irw.Workflow;
using Torderel.Irw.Workflow.ActivityModel;
using Torderel.Irw.Workflow.Client;
using Torderel.Irw.Workflow.Step;
using Xunit;

namespace Irw.Tests
{
    /// <summary>
    /// The workflow client enqueues a workflow, the engine (service bus processes of
    /// src/Torderel.Irw.Workflow/Torderel.Irw.Workflow.ProcessSetup.config, work queue, single thread worker, storyboard
    /// on the XML stores) runs it activity by activity, the client observes, cancels and restarts
    /// it; a failing step and an invalid workflow take their error paths.
    /// </summary>
    public class WorkflowTests : IDisposable
    {
        /// <summary>
        /// A new GUID per instance; xUnit creates a new instance for every test, so each test has a
        /// folder of its own.
        /// </summary>
        private readonly string directory = Path.Combine(Path.GetTempPath(), "WorkflowTests-" + Guid.NewGuid().ToString("N"));
        private readonly WorkItem root = new WorkItem();
        private readonly IWorkflowService client;

        public WorkflowTests()
        {
            // Must come first: WriteProcessSetup saves into this folder, and the stores below use
            // it.
            Directory.CreateDirectory(this.directory);
            this.root.InitializeRootWorkItem(new Builder());
            // The configuration manager reads the process setup written for this test, which adds
            // the test operations.
            this.root.Services.Add<IConfigurationManager>(new ConfigurationManager(this.WriteProcessSetup()));
            this.root.Services.Add<IPlugInManager>(new PlugInManager(this.root, typeof(WorkflowService).Assembly));
            this.root.Services.Add<ITypeCatalog>(new TypeCatalog());
            this.root.Services.AddNew<WorkItemManager, IWorkItemManager>();
            this.root.Services.AddNew<MessagingService, IMessagingService>();
            this.root.Services.AddNew<LocalCrosscutService, ICrosscutService>();

            // The store keeps its files in the machine's temp folder (the store's own choice), which other runs
            // share: the test gives it a folder of its own.
            typeof(XmlWorkflowStore).GetField("rootDir", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(
                this.root.Services.AddNew<XmlWorkflowStore, IWorkflowStore>(), Directory.CreateDirectory(Path.Combine(this.directory, "store")));

            // The key-value store lies in the "Einstellungen" folder of component IRW20000 in the ConfigDB.
            string configDb = Path.Combine(this.directory, "ConfigDB.xml");
            // The Einstellungen category's active directory is the test folder, so the key-value
            // store's files land there.
            new XElement("ConfigDB", new XElement("Component", new XAttribute("Id", "IRW20000"),
                new XElement("DataCategory", new XAttribute("Name", "Einstellungen"),
                    new XElement("Directory", new XAttribute("Path", this.directory), new XAttribute("Active", "true"))))).Save(configDb);
            // The variable is changed only while the key-value store is created and is restored in
            // finally, even if creation throws.
            string previous = Environment.GetEnvironmentVariable("TORDEREL_CONFIGDB");
            Environment.SetEnvironmentVariable("TORDEREL_CONFIGDB", configDb);
            try
            {
                this.root.Services.AddNew<XmlKeyValueStore, IPersistentKeyValueStore>();
            }
            finally
            {
                Environment.SetEnvironmentVariable("TORDEREL_CONFIGDB", previous);
            }

            // The engine's plug-in as its host loads it (examples/WorkflowHost): its SQL stores are left out.
            this.root.Services.Get<IPlugInManager>().LoadPlugIn("Torderel.Irw.Workflow");
            // The client is registered by the plug-in loaded above, so it is taken only after
            // LoadPlugIn.
            this.client = this.root.Services.Get<IWorkflowService>();
        }

        public void Dispose()
        {
            // The root is disposed before the folder is deleted, so the engine and stores have
            // stopped before their files are removed.
            this.root.Dispose();
            Directory.Delete(this.directory, true);
        }

        [Fact]
        public void AnEnqueuedWorkflowRunsEveryActivityInOrderHandingOnItsOutputAndEndsCompleted()
        {
            // Received is static and outlives each test instance, so it is cleared before the run.
            WorkflowRecordingStep.Received = null;
            var start = new Activity("Beleg.Erfassen");
            start.AddOutput(new ActivityData(new WorkflowBeleg { Nummer = 4711 }));
            // Beleg.Pruefen takes a WorkflowBeleg as input, which the first activity puts out; its
            // process runs WorkflowRecordingStep.
            var check = start.AddSuccessor(new Activity("Beleg.Pruefen"));
            check.AddInput(typeof(WorkflowBeleg).AsActivityData());
            // Checkpoint inserts a special activity between Pruefen and Buchen, which is why the
            // expected key list has four entries.
            check.Checkpoint().AddSuccessor(new Activity("Beleg.Buchen"));

            string token = this.client.EnqueueWorkflow(start, "Anwender", "RW");

            // HasWorkflowEnded is polled first; IsWorkflowCompleted then tells a successful end
            // from other ends.
            Assert.True(this.WaitUntil(() => this.client.HasWorkflowEnded(token)));
            Assert.True(this.client.IsWorkflowCompleted(token));
            Activity workflow = this.client.GetWorkflow(token);
            Assert.Equal(
                new[] { "Beleg.Erfassen", "Beleg.Pruefen", ActivitySpecialNames.Checkpoint, "Beleg.Buchen" },
                workflow.ToLiniarGraph().Select(a => a.Key));
            Assert.All(workflow.ToLiniarGraph(), a => Assert.Equal(StoryboardState.Finished, a.State));

            // The output of the first activity reached the second one through the key-value store.
            Assert.Equal(4711, WorkflowRecordingStep.Received);
        }

        [Fact]
        public void ACancelledWorkflowRunsNoFurtherActivityHasEndedAndCompletesWhenRestarted()
        {
            // The events are static and shared by all tests, so they are reset before each use.
            WorkflowBlockingStep.Entered.Reset();
            WorkflowBlockingStep.Release.Reset();
            var start = new Activity("Test.Blockieren");
            start.AddSuccessor(new Activity("Beleg.Buchen"));
            string token = this.client.EnqueueWorkflow(start);
            // Waiting for Entered ensures the blocking step is running when the cancel arrives.
            Assert.True(WorkflowBlockingStep.Entered.Wait(TimeSpan.FromSeconds(30)));

            // Cancelled before the release, so the cancel is recorded while the first activity is
            // still inside its step.
            this.client.CancelWorkflow(token);
            WorkflowBlockingStep.Release.Set();

            Assert.True(this.WaitUntil(() => this.client.HasWorkflowEnded(token)));
            // Extra time in which a successor would have started if cancelling did not stop it,
            // which makes the Created check below meaningful.
            Thread.Sleep(500);
            Activity workflow = this.client.GetWorkflow(token);
            Assert.Equal(StoryboardState.Canceled, workflow.State);
            // The successor never ran.
            Assert.Equal(StoryboardState.Created, workflow.ToLiniarGraph().Last().State);
            Assert.False(this.client.IsWorkflowCompleted(token));

            // Restarting is the one way out of Canceled: the activity runs again and its successor follows.
            this.client.ForceRestartWorkflow(token);
            // Polls until the workflow completes, that is, until the first activity has run again
            // and its successor has followed.
            Assert.True(this.WaitUntil(() => this.client.IsWorkflowCompleted(token)));
        }

        [Fact]
        public void AnObserverOfAWorkflowSeesItsActivitiesChangeStateUntilAllAreFinished()
        {
            WorkflowBlockingStep.Entered.Reset();
            WorkflowBlockingStep.Release.Reset();
            var start = new Activity("Test.Blockieren");
            start.AddSuccessor(new Activity("Beleg.Buchen"));
            string token = this.client.EnqueueWorkflow(start);
            Assert.True(WorkflowBlockingStep.Entered.Wait(TimeSpan.FromSeconds(30)));

            // Activity topics carry the workflow token before the activity's: each update is the workflow read again.
            var observed = new System.Collections.Concurrent.ConcurrentQueue<Activity>();
            // Subscribed while the step still blocks, so the updates from finishing both
            // activities are observed.
            this.client.SubscribeToWorkflow(token).Subscribe(new WorkflowObserver(observed.Enqueue));
            WorkflowBlockingStep.Release.Set();

            // Flatten covers every activity, so this waits for an update in which all of them are
            // Finished.
            Assert.True(this.WaitUntil(() => observed.Any(a => a.Flatten().All(x => x.State == StoryboardState.Finished))));
            // Every update is the same workflow, as its token shows.
            Assert.All(observed, a => Assert.Equal(token, a.Workflow));
        }

        [Fact]
        public void AFailingStepFaultsItsActivityWithTheMessageAndAnInvalidWorkflowIsRefused()
        {
            var start = new Activity("Test.Scheitern");
            start.AddSuccessor(new Activity("Beleg.Buchen"));
            // Test.Scheitern is mapped to WorkflowFailingStep in the written process setup.
            string token = this.client.EnqueueWorkflow(start);

            Assert.True(this.WaitUntil(() => this.client.GetWorkflow(token).State == StoryboardState.Faulted));
            Activity workflow = this.client.GetWorkflow(token);
            // Messages are pairs of status and text; the text of the step's exception is among the
            // failures.
            Assert.Contains(workflow.Messages, m => m.Item1 == Status.Fail && m.Item2.Contains("Beleg 4711 fehlt"));
            Assert.Equal(StoryboardState.Created, workflow.ToLiniarGraph().Last().State);
            // A faulted workflow does not count as ended.
            Assert.False(this.client.HasWorkflowEnded(token));

            // An input that no earlier activity puts out is refused before anything is stored.
            var invalid = new Activity("Beleg.Erfassen");
            invalid.AddSuccessor(new Activity("Beleg.Pruefen")).AddInput(typeof(WorkflowBeleg).AsActivityData());
            // The client wraps the validation error; its inner exception carries the reason.
            var refused = Assert.Throws<EnqueueWorkflowException>(() => this.client.EnqueueWorkflow(invalid));
            Assert.Contains("not satisfied", refused.InnerException.Message);
        }

        private bool WaitUntil(Func<bool> condition)
        {
            // 600 tries 50 ms apart, about 30 seconds; false on timeout, which makes the calling
            // Assert.True fail.
            for (int i = 0; i < 600; i++)
            {
                if (condition())
                {
                    return true;
                }

                Thread.Sleep(50);
            }

            return false;
        }

        /// <summary>
        /// The product's processes plus those of the test activities (an activity's key selects its process).
        /// </summary>
        private string WriteProcessSetup()
        {
            string folder = AppDomain.CurrentDomain.BaseDirectory;
            // Climbs from the test's base directory to the folder holding Irw.sln, so the
            // product's config is read from the source tree.
            while (!File.Exists(Path.Combine(folder, "Irw.sln")))
            {
                folder = Path.GetDirectoryName(folder.TrimEnd(Path.DirectorySeparatorChar));
            }

            XDocument setup = XDocument.Load(Path.Combine(folder, "src", "Torderel.Irw.Workflow", "Torderel.Irw.Workflow.ProcessSetup.config"));
            // The processes sit in the ProcessSetup element of the first section element.
            XElement processes = setup.Root.Element("section").Element("ProcessSetup");
            // Three test operations, each with its own middle step between the
            // repository-preparing step and the commit step.
            foreach (var process in new[] { Tuple.Create("Beleg.Pruefen", typeof(WorkflowRecordingStep)), Tuple.Create("Test.Blockieren", typeof(WorkflowBlockingStep)), Tuple.Create("Test.Scheitern", typeof(WorkflowFailingStep)) })
            {
                processes.Add(new XElement("Process", new XAttribute("Operation", process.Item1),
                    new XElement("Step", "Torderel.Irw.Workflow.Steps.PrepareRepositoryStep"),
                    new XElement("Step", process.Item2.FullName),
                    new XElement("Step", "Torderel.Irw.Workflow.Steps.CommitStep")));
            }

            string file = Path.Combine(this.directory, "ProcessSetup.config");
            // Written into the test folder, and the path goes to the configuration manager.
            setup.Save(file);
            return file;
        }
    }

    /// <summary>
    /// Forwards each update to the given action; errors and completion are ignored.
    /// </summary>
    public class WorkflowObserver : IObserver<Activity>
    {
        private readonly Action<Activity> next;

        public WorkflowObserver(Action<Activity> next)
        {
            this.next = next;
        }

        public void OnNext(Activity value)
        {
            this.next(value);
        }

        public void OnError(Exception error)
        {
        }

        public void OnCompleted()
        {
        }
    }

    /// <summary>
    /// The data contract marks Nummer for serialization, so the number survives the trip through
    /// the key-value store between activities.
    /// </summary>
    [DataContract]
    public class WorkflowBeleg : BusinessObject
    {
        [DataMember]
        public int Nummer { get; set; }
    }

    public class WorkflowRecordingStep : ActivityStepBase
    {
        /// <summary>
        /// Static because the engine creates the step itself; the test reads the value after the
        /// workflow has ended.
        /// </summary>
        public static int? Received;

        protected override void ExecuteStep(Acknowledgement ticket)
        {
            // Reads the single WorkflowBeleg the preceding activity put out.
            Received = this.Repository.GetSingularContent<WorkflowBeleg>().Nummer;
        }
    }

    public class WorkflowBlockingStep : ActivityStepBase
    {
        /// <summary>
        /// Set when the step starts, so the test knows the activity is running.
        /// </summary>
        public static readonly ManualResetEventSlim Entered = new ManualResetEventSlim();
        /// <summary>
        /// The test sets it to let the step finish; the 30-second wait keeps the worker from
        /// blocking for good if it is never set.
        /// </summary>
        public static readonly ManualResetEventSlim Release = new ManualResetEventSlim();

        protected override void ExecuteStep(Acknowledgement ticket)
        {
            Entered.Set();
            Release.Wait(TimeSpan.FromSeconds(30));
        }
    }

    public class WorkflowFailingStep : ActivityStepBase
    {
        protected override void ExecuteStep(Acknowledgement ticket)
        {
            // The test looks for this text among the workflow's failure messages.
            throw new InvalidOperationException("Beleg 4711 fehlt");
        }
    }
}
