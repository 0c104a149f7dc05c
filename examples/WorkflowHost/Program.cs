using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Runtime.Serialization;
using System.Threading;
using System.Xml.Linq;
using Torderel.ConfigDB;
using Torderel.Framework.Collections;
using Torderel.Framework.Data;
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
using Torderel.Irw.Workflow.Management;
using Torderel.Irw.Workflow.Step;

namespace WorkflowHost
{
    /// <summary>
    /// Does the part of the workflow engine's host program, which is not in the sources: builds the root work item
    /// with the framework's services the engine runs on (configuration with the engine's processes and the host's,
    /// plug-ins, work items, messaging, the local service bus), the XML stores, and loads the plug-in
    /// "Torderel.Irw.Workflow" (storyboard, work queue, logger, the client <see cref="IWorkflowService"/>). Through the
    /// client it enqueues a workflow per booking named on the command line, observes them, cancels and restarts one
    /// more, and tries a workflow whose input nothing puts out and an unknown workflow, printing what it sees.
    /// </summary>
    internal static class Program
    {
        /// <summary>
        /// The processes of the host's activities: an activity's key selects its process (the engine's steps around
        /// the host's; its rollback step hands a failure on to the error process).
        /// </summary>
        private static readonly Dictionary<string, Type> Steps = new Dictionary<string, Type>
        {
            { "Beleg.Pruefen", typeof(BelegPruefenStep) },
            { "Beleg.Freigeben", typeof(BelegFreigebenStep) },
            { "Beleg.Buchen", typeof(BelegBuchenStep) },
        };

        private static readonly object PrintLock = new object();

        /// <summary>
        /// Usage: WorkflowHost [--sql] NUMMER:BETRAG [NUMMER:BETRAG ...], e.g. 4711:119.00 4712:0; with --sql the
        /// engine keeps its workflows and values in the SQL stores (database RWMisc on the server that the app
        /// setting TorderelSqlServer or TORDEREL_SQLSERVER names).
        /// </summary>
        private static int Main(string[] args)
        {
            bool sql = args.FirstOrDefault() == "--sql";
            List<Beleg> belege;
            try
            {
                belege = args.Skip(sql ? 1 : 0).Select(Beleg.Parse).ToList();
            }
            catch (FormatException)
            {
                belege = null;
            }

            if (belege == null || belege.Count == 0)
            {
                Console.Error.WriteLine("Usage: WorkflowHost [--sql] NUMMER:BETRAG [NUMMER:BETRAG ...]");
                return 2;
            }

            using (WorkItem root = StartEngine(sql))
            {
                IWorkflowService client = root.Services.Get<IWorkflowService>();
                client.SubscribeToWorkflowCreation().Subscribe(new Observer("alle"));

                // A workflow per booking: record it (its value is the activity's output), check it, book it.
                foreach (Beleg beleg in belege)
                {
                    var erfassen = new Activity("Beleg.Erfassen");
                    erfassen.AddOutput(new ActivityData(beleg));
                    var pruefen = erfassen.AddSuccessor(new Activity("Beleg.Pruefen"));
                    pruefen.AddInput(typeof(Beleg).AsActivityData());
                    pruefen.Checkpoint().AddSuccessor(new Activity("Beleg.Buchen")).AddInput(typeof(Beleg).AsActivityData());
                    beleg.Token = client.EnqueueWorkflow(erfassen, Environment.UserName, "WorkflowHost");
                    Print("enqueued Beleg {0}: workflow {1}", beleg.Nummer, beleg.Token);
                }

                foreach (Beleg beleg in belege)
                {
                    WaitUntil(() => client.HasWorkflowEnded(beleg.Token) || client.GetWorkflow(beleg.Token).Flatten().Any(a => a.State == StoryboardState.Faulted));
                    Activity workflow = client.GetWorkflow(beleg.Token);
                    Print("Beleg {0}: {1}, completed {2}{3}", beleg.Nummer, Describe(workflow), client.IsWorkflowCompleted(beleg.Token),
                        string.Concat(workflow.Flatten().SelectMany(a => a.Messages).Select(m => " [" + m.Item1 + ": " + m.Item2.Trim() + "]")));
                }

                // One more waits for its approval: it is cancelled while it waits, then restarted.
                var freigabe = new Beleg { Nummer = belege[0].Nummer + 1000, Betrag = belege[0].Betrag };
                var freigeben = new Activity("Beleg.Freigeben");
                freigeben.AddOutput(new ActivityData(freigabe));
                freigeben.AddSuccessor(new Activity("Beleg.Buchen")).AddInput(typeof(Beleg).AsActivityData());
                string token = client.EnqueueWorkflow(freigeben);
                client.SubscribeToWorkflow(token).Subscribe(new Observer("Freigabe"));
                Print("enqueued Freigabe of Beleg {0}: workflow {1}", freigabe.Nummer, token);
                BelegFreigebenStep.Entered.Wait(TimeSpan.FromSeconds(30));
                client.CancelWorkflow(token);
                BelegFreigebenStep.Approved.Set();
                WaitUntil(() => client.HasWorkflowEnded(token));
                Thread.Sleep(500);
                Print("cancelled: {0}, ended {1}, completed {2}", Describe(client.GetWorkflow(token)), client.HasWorkflowEnded(token), client.IsWorkflowCompleted(token));
                client.ForceRestartWorkflow(token);
                WaitUntil(() => client.IsWorkflowCompleted(token));
                Print("restarted: {0}, completed {1}", Describe(client.GetWorkflow(token)), client.IsWorkflowCompleted(token));

                // One more is paused while it waits for its approval: its booking stays paused after the approval until
                // the workflow is continued (the control operation's command Continue, which the client has no call
                // for); then a note is logged to it and its graph written as DGML.
                BelegFreigebenStep.Entered.Reset();
                BelegFreigebenStep.Approved.Reset();
                var pause = new Beleg { Nummer = belege[0].Nummer + 2000, Betrag = belege[0].Betrag };
                var pausieren = new Activity("Beleg.Freigeben");
                pausieren.AddOutput(new ActivityData(pause));
                pausieren.AddSuccessor(new Activity("Beleg.Buchen")).AddInput(typeof(Beleg).AsActivityData());
                string paused = client.EnqueueWorkflow(pausieren);
                Print("enqueued Freigabe of Beleg {0}: workflow {1}", pause.Nummer, paused);
                BelegFreigebenStep.Entered.Wait(TimeSpan.FromSeconds(30));
                client.PauseWorkflowAsync(paused).Wait();
                BelegFreigebenStep.Approved.Set();
                WaitUntil(() => client.GetWorkflowAsync(paused).Result.Flatten().All(a => a.State == StoryboardState.Finished || a.State == StoryboardState.Paused));
                Print("paused: {0}", Describe(client.GetWorkflow(paused)));
                Helper.Check(root.Services.Get<ICrosscutService>().Execute(new ControlWorkflowOperation { Command = Command.Continue, WorkflowToken = paused }));
                WaitUntil(() => client.IsWorkflowCompleted(paused));
                Print("continued: {0}, completed {1}", Describe(client.GetWorkflow(paused)), client.IsWorkflowCompleted(paused));
                client.LogAsync(paused, "Beleg.Freigeben", new ActivityMessage(Status.Information, "freigegeben von " + Environment.UserName)).Wait();
                Activity logged = client.GetWorkflowAsync(paused).Result;
                Print("logged: {0}", string.Join(", ", logged.Flatten().SelectMany(a => a.Topics).SelectMany(t => t.Messages.Select(m => t.Key + ": " + m.Item2.Description))));
                string dgml = Path.Combine(Path.GetTempPath(), "WorkflowHost-" + paused + ".dgml");
                File.WriteAllText(dgml, logged.ToDGML());
                Print("graph: {0}", dgml);
                try
                {
                    // The control step's failure on a workflow it does not find is recorded as an exception, which the
                    // client's check (errors and warnings only) lets pass.
                    client.PauseWorkflow("unbekannt");
                    Print("PauseWorkflow(unbekannt): done, nothing paused");
                }
                catch (Exception ex)
                {
                    Print("PauseWorkflow(unbekannt): {0}", ex.Message.Trim());
                }

                try
                {
                    // Booking needs a Beleg that no activity before it puts out.
                    var leer = new Activity("Beleg.Erfassen");
                    leer.AddSuccessor(new Activity("Beleg.Buchen")).AddInput(typeof(Beleg).AsActivityData());
                    client.EnqueueWorkflow(leer);
                }
                catch (EnqueueWorkflowException ex)
                {
                    Print("EnqueueWorkflow refused: {0}", (ex.InnerException ?? ex).Message.Trim());
                }

                try
                {
                    client.GetWorkflow("unbekannt");
                }
                catch (Exception ex)
                {
                    Print("GetWorkflow(unbekannt): {0}", ex.Message.Trim());
                }

                Thread.Sleep(500);
            }

            return 0;
        }

        /// <summary>
        /// The engine in a root work item of its own. Its processes are the engine's
        /// (Torderel.Irw.Workflow.ProcessSetup.config beside the program) and the host's; its configuration database
        /// is WorkflowHost.ConfigDB.xml unless TORDEREL_CONFIGDB names another. Its stores are the XML stores, or
        /// with <paramref name="sql"/> the plug-in's SQL stores on the connection manager and SQL admin of the host.
        /// </summary>
        private static WorkItem StartEngine(bool sql)
        {
            string folder = AppDomain.CurrentDomain.BaseDirectory;
            if (string.IsNullOrEmpty(Environment.GetEnvironmentVariable(ConfigDBFactory.FileVariable)))
            {
                Environment.SetEnvironmentVariable(ConfigDBFactory.FileVariable, Path.Combine(folder, "WorkflowHost.ConfigDB.xml"));
            }

            XDocument setup = XDocument.Load(Path.Combine(folder, "Torderel.Irw.Workflow.ProcessSetup.config"));
            foreach (KeyValuePair<string, Type> step in Steps)
            {
                setup.Root.Element("section").Element("ProcessSetup").Add(new XElement("Process", new XAttribute("Operation", step.Key),
                    new XElement("Step", "Torderel.Irw.Workflow.Steps.PrepareRepositoryStep"),
                    new XElement("Step", "Torderel.Irw.Workflow.Steps.RollbackStep"),
                    new XElement("Step", step.Value.FullName),
                    new XElement("Step", "Torderel.Irw.Workflow.Steps.CommitStep")));
            }

            // When a host's step fails, the rollback step puts out an error operation, which is logged to the console.
            setup.Root.Element("section").Element("ProcessSetup").Add(new XElement("Process", new XAttribute("Operation", typeof(ErrorOperation).FullName),
                new XElement("Step", "Torderel.Irw.Workflow.Steps.LogToConsoleStep")));

            string setupFile = Path.Combine(folder, "WorkflowHost.ProcessSetup.config");
            setup.Save(setupFile);

            var root = new WorkItem();
            root.InitializeRootWorkItem(new Builder());
            root.Services.Add<IConfigurationManager>(new ConfigurationManager(setupFile));
            root.Services.Add<ITypeCatalog>(new TypeCatalog());
            root.Services.Add<IPlugInManager>(new PlugInManager(root, typeof(WorkflowService).Assembly));
            root.Services.AddNew<WorkItemManager, IWorkItemManager>();
            root.Services.AddNew<MessagingService, IMessagingService>();
            root.Services.AddNew<LocalCrosscutService, ICrosscutService>();

            if (sql)
            {
                root.Services.AddNew<ConnectionManager, IConnectionManager>();
                root.Services.AddNew<SqlAdmin, ISqlAdmin>();
            }
            else
            {
                // The XML stores before the plug-in, whose SQL stores are then left out.
                root.Services.AddNew<XmlWorkflowStore, IWorkflowStore>();
                root.Services.AddNew<XmlKeyValueStore, IPersistentKeyValueStore>();
            }


            root.Services.Get<IPlugInManager>().LoadPlugIn("Torderel.Irw.Workflow");
            return root;
        }

        private static string Describe(Activity workflow)
        {
            return workflow == null ? "(none)" : string.Join(" ", workflow.ToLiniarGraph().Select(a => (a.IsCheckpoint ? "Checkpoint" : a.Key) + "=" + a.State));
        }

        private static void WaitUntil(Func<bool> condition)
        {
            for (int i = 0; i < 600 && !condition(); i++)
            {
                Thread.Sleep(50);
            }
        }

        private static void Print(string format, params object[] args)
        {
            lock (PrintLock)
            {
                Console.WriteLine(string.Format(CultureInfo.InvariantCulture, format, args));
            }
        }

        /// <summary>
        /// Prints each state of the workflows it observes that differs from the one printed before.
        /// </summary>
        private sealed class Observer : IObserver<Activity>
        {
            private readonly string name;
            private readonly Dictionary<string, string> seen = new Dictionary<string, string>();

            public Observer(string name)
            {
                this.name = name;
            }

            public void OnNext(Activity value)
            {
                if (value == null)
                {
                    return;
                }

                string state = Describe(value);
                string before;
                if (!this.seen.TryGetValue(value.Workflow ?? string.Empty, out before) || before != state)
                {
                    this.seen[value.Workflow ?? string.Empty] = state;
                    Print("  observed ({0}) {1}: {2}", this.name, value.Workflow, state);
                }
            }

            public void OnError(Exception error)
            {
                Print("  observed ({0}) error: {1}", this.name, error.Message);
            }

            public void OnCompleted()
            {
            }
        }
    }

    /// <summary>
    /// A booking handed from activity to activity.
    /// </summary>
    [DataContract]
    public class Beleg : BusinessObject
    {
        [DataMember]
        public int Nummer { get; set; }

        [DataMember]
        public decimal Betrag { get; set; }

        /// <summary>Gets or sets the workflow of the booking (the host's, not handed on).</summary>
        public string Token { get; set; }

        public static Beleg Parse(string text)
        {
            string[] parts = text.Split(':');
            if (parts.Length != 2)
            {
                throw new FormatException(text);
            }

            return new Beleg
            {
                Nummer = int.Parse(parts[0], CultureInfo.InvariantCulture),
                Betrag = decimal.Parse(parts[1], CultureInfo.InvariantCulture)
            };
        }
    }

    /// <summary>
    /// Checks the booking: one without an amount fails its activity; a checked one is logged to it.
    /// </summary>
    public class BelegPruefenStep : ActivityStepBase
    {
        protected override void ExecuteStep(Acknowledgement ticket)
        {
            Beleg beleg = this.Repository.GetSingularContent<Beleg>();
            if (beleg.Betrag <= 0)
            {
                throw new InvalidOperationException(string.Format(CultureInfo.InvariantCulture, "Beleg {0} hat keinen Betrag", beleg.Nummer));
            }

            Console.WriteLine("    step: Beleg {0} geprueft ({1:0.00})", beleg.Nummer, beleg.Betrag);

            // The step's storyboard logger keeps the check with the activity.
            this.Logger.Infomation(string.Format(CultureInfo.InvariantCulture, "Beleg {0} geprueft", beleg.Nummer));
        }
    }

    /// <summary>
    /// Waits until the host approves the booking.
    /// </summary>
    public class BelegFreigebenStep : ActivityStepBase
    {
        public static readonly ManualResetEventSlim Entered = new ManualResetEventSlim();
        public static readonly ManualResetEventSlim Approved = new ManualResetEventSlim();

        protected override void ExecuteStep(Acknowledgement ticket)
        {
            Console.WriteLine("    step: Freigabe abwarten");
            Entered.Set();
            Approved.Wait(TimeSpan.FromSeconds(30));
        }
    }

    /// <summary>
    /// Books the booking.
    /// </summary>
    public class BelegBuchenStep : ActivityStepBase
    {
        protected override void ExecuteStep(Acknowledgement ticket)
        {
            Beleg beleg = this.Repository.GetSingularContent<Beleg>();
            Console.WriteLine("    step: Beleg {0} gebucht ({1:0.00})", beleg.Nummer, beleg.Betrag);
        }
    }
}
