using System.Collections.Generic;
using System.Linq;
using Torderel.Framework.ServiceModel;
using Torderel.Irw.Workflow.ActivityModel;

namespace Torderel.Irw.Workflow.Steps
{
    /// <summary>
    /// The restart command of the control step.
    /// </summary>
    public partial class ControlWorflowStep
    {
        /// <summary>
        /// Gets or sets the storyboard the workflow is read from and its states are written to.
        /// </summary>
        [ServiceDependency]
        public IStoryboardService Storyboard { get; set; }

        /// <summary>
        /// Sets every activity that is not Finished to Restarting (the one state a Canceled activity
        /// may change to) and queues the first of them again; its successors follow as each one is
        /// committed.
        /// </summary>
        /// <param name="workflowToken">Workflow identifier.</param>
        private void RestartWorkflow(string workflowToken)
        {
            Activity workflow = Storyboard.GetWorkflow(workflowToken);
            List<Activity> unfinished = workflow.ToLiniarGraph().Where(a => a.State != StoryboardState.Finished).ToList();
            unfinished.Do(a => Storyboard.UpdateStoryboard(workflowToken, a.Token, StoryboardState.Restarting));

            Activity first = unfinished.FirstOrDefault();
            if (first != null)
            {
                WorkQueue.EnqueueActivity(new ActivityOperation(first));
            }
        }

        /// <summary>
        /// Takes the paused activities of the workflow back to Created and queues those whose predecessor has
        /// finished (or the paused root); the others follow as their predecessors are committed.
        /// </summary>
        /// <param name="workflowToken">Workflow identifier.</param>
        private void ContinueWorkflow(string workflowToken)
        {
            Activity workflow = Storyboard.GetWorkflow(workflowToken);
            List<Activity> all = workflow.Flatten().ToList();
            List<Activity> paused = all.Where(a => a.State == StoryboardState.Paused).ToList();
            paused.Do(a => Storyboard.UpdateStoryboard(workflowToken, a.Token, StoryboardState.Created));
            paused.Where(a => a == workflow || all.Any(p => p.State == StoryboardState.Finished && p.Successors.Contains(a)))
                .Do(a => WorkQueue.EnqueueActivity(new ActivityOperation(a)));
        }
    }
}
