/*
 * A workflow step that takes the enqueued workflow from the step repository, freezes every
 * descendant activity that has no successors, and records one validation result on the current
 * request. On success it adds an Information entry. If anything throws, it adds an Error entry
 * carrying the exception message, traces the error and rethrows. Rollback has nothing to undo.
 */
namespace Torderel.Irw.Workflow.Steps
{
    using System;
    using System.Linq;
    using Torderel.Framework.Diagnostics.RealTimeTracing;
    using Torderel.Framework.ServiceBus;
    using Torderel.Framework.ServiceBus.Attributes;
    using Torderel.Framework.ServiceBus.Crosscut;
    using Torderel.Framework.WorkItemModel;

    using Irw.Workflow.ActivityModel;

    [BriefDescription("Validates the given workflow")]
    [WorkItem("Torderel.Irw.Workflow.Steps.ValidateWorkflowStep")]
    public class ValidateWorkflowStep : BaseWorkflowStep
    {
        protected override void ExecuteInternal(Acknowledgement ticket, Lease? lease)
        {
            // this already has been checked ( in base class )
            var enqueue = Repository.GetSingularContent<EnqueueWorkflowOperation>();

            using (var trace = new TraceScope(IrwWorkflowEngineTracingOpcodes.ValidateExecute))
            {
                try
                {
                    // Only activities with no successors are selected. Where returns a deferred
                    // query, so it is evaluated as the loop below runs.
                    var freezeAbles = enqueue.Workflow.Root.Decendants.Where(x => !x.Successors.Any());
                    foreach (var x in freezeAbles)
                        x.Freeze();

                    CurrentRequest.Result.Add(
                        new WorkflowValidationResult { ResultType = ResultType.Information, ResultMessage = "Workflow validated without errors or warnings" });

                    trace.Done();
                }
                catch (Exception e)
                {
                    CurrentRequest.Result.Add(
                        new WorkflowValidationResult { ResultType = ResultType.Error, ResultMessage = e.Message });
                    trace.Error(e);
                    // Rethrowing after the Error entry is added keeps that entry in the result
                    // while the step still fails.
                    throw;
                }
            }
        }

        protected override void RollbackInternal(Acknowledgement ticket)
        {
        }
    }
}
