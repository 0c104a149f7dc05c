/*
 * Lets a running workflow step write to its activity's storyboard entry. The constructor captures
 * the workflow, the activity token and the activity from the step it is created for. Each log
 * method forwards a message with a fixed status to the storyboard service under that workflow and
 * token. CreateOrGetTopic also attaches the topic it gets to the captured activity.
 */
using System;
using Torderel.Framework.PlugInModel;
using Torderel.Framework.ServiceModel;
using Torderel.Framework.WorkItemModel;
using Torderel.Irw.Workflow.ActivityModel;

namespace Torderel.Irw.Workflow
{
    [Service(typeof(IStoryboardLogger))]
    public class StoryboardLogger : IStoryboardLogger
    {
        private readonly string activityToken;
        private readonly Activity activity;
        private readonly string workflow;

        [ServiceDependency]
        public IStoryboardService Storyboard { get; set; }

        public StoryboardLogger([ServiceDependency] WorkItem workItem)
        {
            // Only work items derived from BaseWorkflowStep carry the operation that names the
            // activity, so any other work item is rejected.
            var callersStep = workItem as BaseWorkflowStep;
            if (callersStep == null)
            {
                throw new ArgumentException("Parent is not a BaseWorkflowStep", "workItem");
            }

            activityToken = callersStep.Operation.Activity.Token;
            workflow = callersStep.Operation.Activity.Workflow;
            activity = callersStep.Operation.Activity;
        }

        public void Infomation(string msg)
        {
            // Informational messages are recorded with the Success status.
            Storyboard.Log(workflow, activityToken, Status.Success, msg);
        }

        public void Warning(string msg)
        {
            Storyboard.Log(workflow, activityToken, Status.Warning, msg);
        }

        public ActivityTopic CreateOrGetTopic(string key)
        {
            var topic = Storyboard.CreateOrGetTopic(workflow, key);

            activity.AddTopic(topic);

            return topic;
        }

        public void Error(string msg)
        {
            Storyboard.Log(workflow, activityToken, Status.Error, msg);
        }

        public void Fail(string msg)
        {
            Storyboard.Log(workflow, activityToken, Status.Fail, msg);
        }
    }
}
