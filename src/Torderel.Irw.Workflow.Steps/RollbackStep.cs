/*
 * Forms a workflow step that does no work on execute; when rollback reaches it after a later step
 * fails, it builds a new ErrorOperation and hands it to the crosscut service to run
 * asynchronously.
 */
using Torderel.Framework.ServiceBus;
using Torderel.Framework.ServiceBus.Attributes;
using Torderel.Framework.ServiceBus.Crosscut;
using Torderel.Framework.ServiceModel;
using Torderel.Framework.WorkItemModel;

namespace Torderel.Irw.Workflow.Steps
{
    /// <summary>
    /// Does nothing on execute; its only work is in rollback, when a later step fails.
    /// </summary>
    [WorkItem("Torderel.Irw.Workflow.Steps.RollbackStep")]
    [BriefDescription("This step intercepts Errors in its succesor steps, creates an ErrorOperation and Enqueues it for further errorhandling")]
    public class RollbackStep : BaseWorkflowStep
    {
        /// <summary>
        /// Injected by the framework; it must be set before rollback runs, because RollbackInternal
        /// calls it.
        /// </summary>
        [ServiceDependency]
        public ICrosscutService XCut { get; set; }

        protected override void ExecuteInternal(Acknowledgement ticket, Lease? lease)
        {
        }

        protected override void RollbackInternal(Acknowledgement ticket)
        {
            var op = Repository.GetSingularContent<BaseWorkflowOperation>();

            var errorOp = new ErrorOperation();
            // ExecuteAsync is called without waiting, so rollback returns without waiting for the
            // error operation to be handled.
            this.XCut.ExecuteAsync(errorOp);
        }
    }
}
