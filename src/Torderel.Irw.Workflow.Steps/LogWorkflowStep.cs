/*
 * Records messages under a named topic of a workflow. The step reads the single
 * LogWorkflowOperation from its repository, then gets or creates the topic for the operation's
 * workflow token and topic name. It appends the operation's messages to that topic in the order
 * they are listed.
 */
using Torderel.Framework.ServiceBus;
using Torderel.Framework.ServiceModel;
using Torderel.Framework.WorkItemModel;

namespace Torderel.Irw.Workflow.Steps
{
    [WorkItem(typeof(LogWorkflowStep))]
    public class LogWorkflowStep : BaseWorkflowStep
    {
        [ServiceDependency]
        public IStoryboardService Storyboard { get; set; }

        protected override void RollbackInternal(Acknowledgement ticket)
        {
        }

        protected override void ExecuteInternal(Acknowledgement ticket, Lease? lease)
        {
            var operation = Repository.GetSingularContent<LogWorkflowOperation>();

            var topic = Storyboard.CreateOrGetTopic(operation.WorkflowToken, operation.Topic);
            foreach (var am in operation.Messages)
            {
                topic.AddMessage(am);
            }
        }
    }
}
