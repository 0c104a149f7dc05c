/*
 * Finishes one workflow activity and starts whatever comes after it. ExecuteInternal reads the
 * current BaseWorkflowOperation from the repository, looks up its activity in the storyboard and
 * hands it to StartNext. StartNext stores the activity's outputs under the workflow token, marks
 * the activity finished and places its successors on the work queue. Checkpoint successors are not
 * run themselves: they are marked finished at once, and their own successors are queued in their
 * place.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using Torderel.Framework.Diagnostics.RealTimeTracing;
using Torderel.Framework.ServiceBus;
using Torderel.Framework.ServiceBus.Attributes;
using Torderel.Framework.ServiceBus.Crosscut;
using Torderel.Framework.ServiceModel;
using Torderel.Framework.WorkItemModel;
using Torderel.Irw.Workflow.ActivityModel;

namespace Torderel.Irw.Workflow.Steps
{
    /// <summary>
    /// This step commits the work done prior to it
    /// </summary>

    [WorkItem("Torderel.Irw.Workflow.Steps.CommitStep")]
    [BriefDescription("This step commits the work done prior to it")]
    public class CommitStep : BaseWorkflowStep
    {
        [ServiceDependency]
        public IStoryboardService Storyboard { get; set; }

        [ServiceDependency]
        public IWorkQueueService WorkQueue { get; set; }

        protected override void ExecuteInternal(Acknowledgement ticket, Lease? lease)
        {
            using (var scope = new TraceScope(IrwWorkflowEngineTracingOpcodes.CommitExecute, "ExecuteInternal"))
            {
                var currentOp = Repository.GetSingularContent<BaseWorkflowOperation>();
                // The operation's activity supplies only the lookup keys; the outputs and
                // successors used below come from the storyboard's copy.
                var current = Storyboard.GetActivity(currentOp.Activity.Workflow, currentOp.Activity.Token);
                StartNext(current, currentOp.Activity.Workflow);
                scope.Done();
            }
        }

        protected void StartNext(Activity currentItem, string workflowToken)
        {
            // A cancelled step returns before anything is written, so no outputs are stored, no
            // finished state is recorded and no successor is queued.
            if (this.CancellationToken.IsCancellationRequested)
            {
                return;
            }

            foreach (var outputData in currentItem.Output)
            {
                // An output that carries a value is stored as is; any other output takes the
                // repository's single item of its declared type. An unnamed output is stored
                // without a name.
                var value = outputData.HasValue ? outputData.GetValue() : Repository.GetSingularContent(outputData.Type);
                if (String.IsNullOrEmpty(outputData.Name))
                {
                    Storyboard.StoreInRepository(workflowToken, value);
                }
                else
                {
                    Storyboard.StoreInRepository(workflowToken, value, outputData.Name);
                }
            }

            // A cancellation while marking the activity finished is only logged as a warning, and
            // the successors are still queued.
            try
            {
                Storyboard.UpdateStoryboard(currentItem.Workflow, currentItem.Token, StoryboardState.Finished);
            }
            catch (OperationCanceledException ex)
            {
                Storyboard.Log(currentItem.Workflow, currentItem.Token, Torderel.Irw.Workflow.Status.Warning, String.Format(CultureInfo.InvariantCulture, "Operation allread cancelded message: {0}", ex.Message));
            }

            // Paused successors are neither completed nor queued.
            var activeSuccesors = currentItem.Successors.Where(a => a.State != StoryboardState.Paused).ToList();

            IEnumerable<Activity> realSuccesors = activeSuccesors.Where(a => !a.IsCheckpoint).ToList();

            // Example: with successors B (checkpoint), C (paused) and D, the queue receives D plus
            // B's successors, B is marked finished in the storyboard, and C is left untouched.
            var checkpointSuccesors = activeSuccesors.Where(a => a.IsCheckpoint).ToList();
            checkpointSuccesors.Do(a =>
            {
                a.State = StoryboardState.Finished;
                Storyboard.UpdateStoryboard(currentItem.Workflow, a.Token, StoryboardState.Finished);
            });

            // Only one level of checkpoints is flattened, and the paused and checkpoint filters
            // above are not applied to a checkpoint's own successors.
            checkpointSuccesors.Do(a => realSuccesors = realSuccesors.Concat(a.Successors));

            realSuccesors.Do(
                item => WorkQueue.EnqueueActivity(new ActivityOperation(item)));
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
