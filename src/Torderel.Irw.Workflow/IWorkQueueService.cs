using System;

namespace Torderel.Irw.Workflow
{
    /// <summary>
    /// Interface representing a service for the work queue.
    /// </summary>
    public interface IWorkQueueService
    {
        /// <summary>
        /// Adds an activity to queue.
        /// </summary>
        /// <param name="op">Worfklow activity to be enqueued.</param>
        void EnqueueActivity(BaseWorkflowOperation op);

        /// <summary>
        /// Adds an activity to queue and executes it after specified time has elapsed.
        /// </summary>
        /// <param name="op">Worfklow activity to be enqueued.</param>
        /// <param name="time">Timespan after which the activity will be enqueued.</param>
        void EnqueueActivity(BaseWorkflowOperation op, TimeSpan time);

        /// <summary>
        /// Adds an activity to queue and executes it when the observer passes a value.
        /// </summary>
        /// <param name="op">Worfklow activity to be enqueued.</param>
        /// <param name="trigger">Observable boolean value that acts like a trigger for the activity.</param>
        void EnqueueActivity(BaseWorkflowOperation op, IObservable<bool> trigger);

        /// <summary>
        /// Cancels a workflow.
        /// </summary>
        /// <param name="workflowToken">Workflow identifier.</param>
        void CancelWorkflow(string workflowToken);

        /// <summary>
        /// Pauses a workflow.
        /// </summary>
        /// <param name="workflowToken">Workflow identifier.</param>
        void PauseWorkflow(string workflowToken);
    }
}
