/*
 * Prepares an enqueued workflow for running. It loads the plug-ins named by the workflow's
 * activities that are not loaded yet, then activates plug-ins. Next it stamps every activity with
 * the acknowledgement ticket as its workflow token. Finally it stores a WorkflowContainer and the
 * original operation back in the repository, where later steps read them.
 */
using System;
using System.Linq;
using Torderel.Framework.Diagnostics.RealTimeTracing;
using Torderel.Framework.PlugInModel;
using Torderel.Framework.ServiceBus;
using Torderel.Framework.WorkItemModel;
using Torderel.Irw.Workflow.ActivityModel;

namespace Torderel.Irw.Workflow.Steps
{
    /// <summary>
    /// This step loads the plugins of a workflow and prepares it for execution.
    /// </summary>

    [WorkItem("Torderel.Irw.Workflow.Steps.CreateWorkflowStep")]
    public class CreateWorkflowStep : BaseWorkflowStep
    {
        protected override void ExecuteInternal(Acknowledgement ticket, Lease? lease)
        {
            using (var trace = new TraceScope(IrwWorkflowEngineTracingOpcodes.CreateWfExecute, "ExecuteInternal"))
            {
                var currentOp = Repository.GetSingularContent<EnqueueWorkflowOperation>();

                // Load plugins
                IPlugInManager mng = this.RootWorkItem.Services.Get<IPlugInManager>();
                // Example: descendants naming B, A and an empty id, plus root A, give B, A after
                // Distinct and the empty filter, and any of these already loaded is dropped. The
                // query is lazy, so IsPlugInLoaded runs as the loop enumerates it.
                var plugInsToLoad =
                    currentOp.Workflow.Root.Decendants.Select(x => x.ComponentId)
                        .Concat(new[] { currentOp.Workflow.Root.ComponentId })
                        .Distinct()
                        .Where(x => !String.IsNullOrEmpty(x))
                        .Where(component => !mng.IsPlugInLoaded(component));
                foreach (var component in plugInsToLoad)
                {
                    try
                    {
                        trace.ExtraTrace(String.Format(System.Globalization.CultureInfo.InvariantCulture, "loading plugin {0}", component));
                        mng.LoadPlugIn(component);
                    }
                    catch(Exception ex)
                    {
                        // A failed load is traced and reported as an error result, and the loop
                        // continues with the next plug-in instead of aborting the step.
                        trace.Error(ex);
                        this.CurrentRequest.Result.Add(new EnqueueOperationResult()
                        {
                            ResultType = Torderel.Framework.ServiceBus.Crosscut.ResultType.Error,
                            ResultMessage = ex.Message
                        });
                    }
                }

                mng.ActivatePlugIns(true);

                var activities = new[] { currentOp.Workflow.Root }.Concat(currentOp.Workflow.Root.Decendants);
                // Activity.Workflow now holds the ticket, which CommitStep later uses as the
                // workflow token for storyboard lookups and repository stores.
                activities.Do(a => a.Workflow = ticket.Ticket);
                var wl = new WorkflowContainer()
                {
                    Workflow = currentOp.Workflow.Root,
                    Token = ticket.Ticket,
                    User = currentOp.Username,
                    System = currentOp.System
                };
                this.Repository.Store(wl);
                this.Repository.Store(currentOp);
                trace.Done();
            }
        }

        /// <summary>
        /// Rollback is a user defined operation
        /// </summary>
        /// <param name="ticket">
        /// The ticket.
        /// </param>
        protected override void RollbackInternal(Acknowledgement ticket)
        {
        }
    }
}
