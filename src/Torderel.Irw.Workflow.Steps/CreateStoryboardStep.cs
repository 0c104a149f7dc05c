/*
 * Creates the storyboard for a newly prepared workflow from the WorkflowContainer in the
 * repository, keyed by the container's token and holding its root activity, user and system.
 */
using Torderel.Framework.Diagnostics.RealTimeTracing;
using Torderel.Framework.ServiceBus;
using Torderel.Framework.ServiceBus.Attributes;
using Torderel.Framework.ServiceModel;
using Torderel.Framework.WorkItemModel;

namespace Torderel.Irw.Workflow.Steps
{
    /// <summary>
    /// This step creates the storyboard of a workflow.
    /// </summary>
    [WorkItem("Torderel.Irw.Workflow.Steps.CreateStoryboardStep")]
    [BriefDescription("This step commits the work done prior to it")]
    public class CreateStoryboardStep : BaseWorkflowStep
    {
        [ServiceDependency]
        public IStoryboardService Storyboard { get; set; }

        protected override void ExecuteInternal(Acknowledgement ticket, Lease? lease)
        {
            using (var scope = new TraceScope(IrwWorkflowEngineTracingOpcodes.CreateSbExecute, "ExecuteInternal"))
            {
                // This is the container that CreateWorkflowStep stored, whose token is the
                // acknowledgement ticket, so the storyboard is keyed by the same token that
                // CommitWorkflowStep later uses to find the root activity.
                var current = Repository.GetSingularContent<WorkflowContainer>();
                Storyboard.CreateStoryboard(current.Token, current.Workflow, current.User, current.System);
                scope.Done();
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
