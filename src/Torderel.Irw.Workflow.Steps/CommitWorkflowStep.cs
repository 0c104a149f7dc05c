/*
 * Starts a prepared workflow. It reads the WorkflowContainer from the repository and adds the
 * workflow token to the request's results. It then fetches the root activity from the storyboard
 * and places it on the work queue.
 */
using Torderel.Framework.Diagnostics.RealTimeTracing;
using Torderel.Framework.ServiceBus;
using Torderel.Framework.ServiceBus.Attributes;
using Torderel.Framework.ServiceModel;
using Torderel.Framework.WorkItemModel;
using Torderel.Irw.Workflow.ActivityModel;

namespace Torderel.Irw.Workflow.Steps
{
    /// <summary>
    /// This step commits the work done prior to it
    /// </summary>
    [WorkItem("Torderel.Irw.Workflow.Steps.CommitWorkflowStep")]
    [BriefDescription("This step commits the work done prior to it")]
    public class CommitWorkflowStep : BaseWorkflowStep
    {
        [ServiceDependency]
        public IStoryboardService Storyboard { get; set; }

        [ServiceDependency]
        public IWorkQueueService WorkQueue { get; set; }

        protected override void ExecuteInternal(Acknowledgement ticket, Lease? lease)
        {
            using (var scope = new TraceScope(IrwWorkflowEngineTracingOpcodes.CommitWorkflow, "ExecuteInternal"))
            {
                var currentOp = Repository.GetSingularContent<WorkflowContainer>();
                // The container token is the acknowledgement ticket that CreateWorkflowStep
                // assigned, so the request's results carry the token under which the workflow's
                // storyboard and activities are kept.
                var sessionData = new EnqueueOperationResult { Token = currentOp.Token };
                this.CurrentRequest.Result.Add(sessionData);
                // The storyboard lookup needs both the workflow token and the root activity's
                // token, in that order, matching the way CommitStep looks up its activity.
                var currentItem = Storyboard.GetActivity(currentOp.Token, currentOp.Workflow.Token);
                StartRoot(currentItem);
                scope.Done();
            }
        }

        private void StartRoot(Activity activity)
        {
            WorkQueue.EnqueueActivity(new ActivityOperation(activity));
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
