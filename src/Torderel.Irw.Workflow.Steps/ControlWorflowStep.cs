using Torderel.Framework.ServiceBus;
using Torderel.Framework.ServiceBus.Attributes;
using Torderel.Framework.ServiceModel;
using Torderel.Framework.WorkItemModel;
using Torderel.Irw.Workflow.Management;

namespace Torderel.Irw.Workflow.Steps
{
    /// <summary>
    /// This step restarts, pauses, continues or cancels a workflow.
    /// </summary>
    [WorkItem("Torderel.Irw.Workflow.Steps.ControlWorflowStep")]
    [BriefDescription("This step commits the work done prior to it")]
    public partial class ControlWorflowStep : BaseProcessStep
    {
        [ServiceDependency]
        public IWorkQueueService WorkQueue { get; set; }

        protected override void ExecuteInternal(Acknowledgement ticket)
        {
            var currentOp = Repository.GetSingularContent<ControlWorkflowOperation>();
            // Restart and Continue are handled in this class, Pause and Cancel by the work queue.
            switch (currentOp.Command)
            {
                case Command.Restart:
                    // Restart is handled in this class, Pause and Cancel are delegated to the work
                    // queue.
                    RestartWorkflow(currentOp.WorkflowToken);
                    break;
                    case Command.Pause:
                    WorkQueue.PauseWorkflow(currentOp.WorkflowToken);
                    break;
                    case Command.Cancel:
                    WorkQueue.CancelWorkflow(currentOp.WorkflowToken);
                    break;
                    case Command.Continue:
                    ContinueWorkflow(currentOp.WorkflowToken);
                    break;
            }

            return;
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
