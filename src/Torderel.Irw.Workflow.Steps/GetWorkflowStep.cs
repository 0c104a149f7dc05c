/*
 * Answers a workflow lookup. The step reads the single GetWorkflowOperation from its repository
 * and asks the storyboard service for the workflow under that operation's token. It then adds that
 * workflow, wrapped in a GetWorkflowResult, to the current request's results.
 */
using Torderel.Framework.ServiceBus;
using Torderel.Framework.ServiceBus.Attributes;
using Torderel.Framework.ServiceModel;
using Torderel.Framework.WorkItemModel;
using Torderel.Irw.Workflow.Management;

namespace Torderel.Irw.Workflow.Steps
{
    [WorkItem("Torderel.Irw.Workflow.Steps.GetWorkflowStep")]
    public class GetWorkflowStep : BaseProcessStep
    {
        [ServiceDependency]
        public IStoryboardService Storyboard { get; set; }

        protected override void ExecuteInternal(Acknowledgement ticket)
        {
            var operation = Repository.GetSingularContent<GetWorkflowOperation>();

            var workflow = Storyboard.GetWorkflow(operation.WorkflowToken);

            var result = new GetWorkflowResult
            {
                Activity = workflow
            };

            CurrentRequest.Result.Add(result);
        }

        protected override void RollbackInternal(Acknowledgement ticket)
        {
        }
    }
}
