using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Threading.Tasks;
using System.Xml.Serialization;
using Torderel.Framework.ConfigurationModel;
using Torderel.Framework.Diagnostics;
using Torderel.Framework.ServiceBus.Crosscut;
using Torderel.Framework.ServiceModel;
using Torderel.Framework.WorkItemModel;

namespace Torderel.Framework.ServiceBus
{
    /// <summary>
    /// The processes of the service bus, read from the section
    /// "Torderel.Framework.ServiceBus.ProcessSetup" of the configuration, e.g.
    /// <c>&lt;ProcessSetup&gt;&lt;Process Operation="Ns.EnqueueWorkflowOperation"&gt;&lt;Step&gt;Ns.ValidateWorkflowStep&lt;/Step&gt;...&lt;/Process&gt;&lt;/ProcessSetup&gt;</c>.
    /// </summary>
    [XmlRoot("ProcessSetup")]
    public class ProcessSetup
    {
        /// <summary>Gets the processes.</summary>
        [XmlElement("Process")]
        public List<ProcessDefinition> Processes { get; } = new List<ProcessDefinition>();
    }

    /// <summary>
    /// The steps that execute an operation, in order.
    /// </summary>
    public class ProcessDefinition
    {
        /// <summary>Gets or sets the full name of the operation class (derived operations use it too).</summary>
        [XmlAttribute]
        public string Operation { get; set; }

        /// <summary>Gets the full names of the step classes.</summary>
        [XmlElement("Step")]
        public List<string> Steps { get; } = new List<string>();
    }

    /// <summary>
    /// The service bus of this process: an operation is executed by the steps of its process (see
    /// <see cref="ProcessSetup"/>): the process whose Operation is the operation's
    /// <see cref="Operation.OperationSelector"/> when there is one, else the process of its type.
    /// Each step is built as a child work item that shares the request's repository; the first
    /// step that fails or stops the request ends it. When a step throws, the steps completed before
    /// it are rolled back in reverse order.
    /// </summary>
    public class LocalCrosscutService : ICrosscutService
    {
        private readonly Dictionary<string, Task<OperationResult>> pending = new Dictionary<string, Task<OperationResult>>();
        private ProcessSetup setup;

        /// <summary>Gets or sets the work item the steps are built in.</summary>
        [ServiceDependency]
        public WorkItem WorkItem { get; set; }

        /// <inheritdoc/>
        public OperationResult Execute(Operation toBeExecuted)
        {
            Guard.ArgumentNotNull(toBeExecuted, "toBeExecuted");
            if (string.IsNullOrEmpty(toBeExecuted.Ticket))
            {
                toBeExecuted.Ticket = Guid.NewGuid().ToString("N");
            }

            var result = new OperationResult { Ticket = toBeExecuted.Ticket };
            ProcessDefinition process = this.FindProcess(toBeExecuted);
            if (process == null)
            {
                result.Results.Add(new Result
                {
                    ResultType = ResultType.Fatal,
                    ResultMessage = string.Format(CultureInfo.InvariantCulture, "No process executes {0}.", toBeExecuted.GetType().FullName)
                });
                return result;
            }

            var request = new Request(toBeExecuted.Ticket);
            var repository = new Repository();
            repository.Store(toBeExecuted);
            var completed = new List<BaseProcessStep>();
            try
            {
                foreach (string stepName in process.Steps)
                {
                    Type stepType = FindType(stepName);
                    if (stepType == null || !typeof(BaseProcessStep).IsAssignableFrom(stepType))
                    {
                        request.SetStopped("Unknown process step " + stepName + ".");
                        break;
                    }

                    var step = (BaseProcessStep)this.WorkItem.WorkItems.AddNew(stepType);
                    completed.Add(step);
                    if (!step.Execute(request, repository))
                    {
                        completed.Remove(step);
                        step.Terminate();
                        if (!request.IsStopped)
                        {
                            RollBack(completed, request);
                        }

                        break;
                    }
                }
            }
            finally
            {
                completed.ForEach(s => s.Terminate());
            }

            result.Results.AddRange(request.Result);
            return result;
        }

        /// <inheritdoc/>
        public void ExecuteAsync(Operation toBeExecuted)
        {
            Guard.ArgumentNotNull(toBeExecuted, "toBeExecuted");
            if (string.IsNullOrEmpty(toBeExecuted.Ticket))
            {
                toBeExecuted.Ticket = Guid.NewGuid().ToString("N");
            }

            lock (this.pending)
            {
                this.pending[toBeExecuted.Ticket] = Task.Factory.StartNew(() => this.Execute(toBeExecuted));
            }
        }

        /// <inheritdoc/>
        public OperationResult RequestAsyncResult(Operation formerlyExecuted)
        {
            Guard.ArgumentNotNull(formerlyExecuted, "formerlyExecuted");
            Task<OperationResult> task;
            lock (this.pending)
            {
                if (formerlyExecuted.Ticket == null || !this.pending.TryGetValue(formerlyExecuted.Ticket, out task))
                {
                    throw new InvalidOperationException("The operation was not started with ExecuteAsync.");
                }

                this.pending.Remove(formerlyExecuted.Ticket);
            }

            return task.Result;
        }

        /// <summary>
        /// Undoes the completed steps of a request whose step threw, the last first; a rollback that throws is
        /// recorded as a result and the steps before it are still undone.
        /// </summary>
        private static void RollBack(List<BaseProcessStep> completed, Request request)
        {
            for (int i = completed.Count - 1; i >= 0; i--)
            {
                try
                {
                    completed[i].Rollback();
                }
                catch (Exception ex)
                {
                    request.Result.Add(new Result { ResultType = ResultType.Exception, ResultMessage = ex.Message });
                }
            }
        }

        private ProcessDefinition FindProcess(Operation operation)
        {
            if (this.setup == null)
            {
                var configurationManager = this.WorkItem.Services.Get<IConfigurationManager>();
                ProcessSetup read = null;
                if (configurationManager != null)
                {
                    configurationManager.TryRead(out read, null);
                }

                this.setup = read ?? new ProcessSetup();
            }

            if (!string.IsNullOrEmpty(operation.OperationSelector))
            {
                ProcessDefinition selected = this.setup.Processes.FirstOrDefault(p => p.Operation == operation.OperationSelector);
                if (selected != null)
                {
                    return selected;
                }
            }

            for (Type type = operation.GetType(); type != null; type = type.BaseType)
            {
                ProcessDefinition process = this.setup.Processes.FirstOrDefault(p => p.Operation == type.FullName);
                if (process != null)
                {
                    return process;
                }
            }

            return null;
        }

        private static Type FindType(string typeName)
        {
            return Type.GetType(typeName) ?? AppDomain.CurrentDomain.GetAssemblies()
                .Where(a => !a.IsDynamic)
                .Select(a => a.GetType(typeName))
                .FirstOrDefault(t => t != null);
        }
    }
}
