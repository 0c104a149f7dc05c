using System;
using System.Collections.Generic;
using Torderel.Irw.Workflow.ActivityModel;
using System.Threading.Tasks;
using System.Threading;

namespace Torderel.Irw.Workflow
{
    /// <summary>
    /// Interface representing a workflow service.
    /// </summary>
    public interface IWorkflowService
    {
        /// <summary>
        /// Cancels a workflow.
        /// </summary>
        /// <param name="workflowToken">Workflow identifier.</param>
        void CancelWorkflow(string workflowToken);

        /// <summary>
        /// Async version of <see cref="CancelWorkflow"/>.
        /// </summary>
        /// <param name="workflowToken">Workflow identifier.</param>
        /// <returns>Returns a <see cref="Task"/> representing the asynchron operation.</returns>
        Task CancelWorkflowAsync(string workflowToken);

        /// <summary>
        /// Async version of <see cref="CancelWorkflow"/>.
        /// </summary>
        /// <param name="workflowToken">Workflow identifier.</param>
        /// <returns>Returns a <see cref="Task"/> representing the asynchron operation.</returns>
        Task CancelWorkflowAsync(string workflowToken, CancellationToken cancellationToken);

        /// <summary>
        /// Queues a <see cref="Activity"/> for execution.
        /// </summary>
        /// <param name="root">Workflow to be queued.</param>
        /// <returns>Workflow token.</returns>
        string EnqueueWorkflow(Activity root);

        /// <summary>
        /// Queues a <see cref="Activity"/> for execution.
        /// </summary>
        /// <param name="root">Workflow to be queued.</param>
        /// <param name="user">User</param>
        /// <param name="system">System</param>
        /// <returns>Workflow token.</returns>
        string EnqueueWorkflow(Activity root, string user, string system);

        /// <summary>
        /// Force the restart of a workflow.
        /// </summary>
        /// <param name="token">Workflow token of the workflow.</param>
        void ForceRestartWorkflow(string token);

        /// <summary>
        /// Async version of <see cref="ForceRestartWorkflow"/>
        /// </summary>
        /// <param name="token">Workflow token of the workflow.</param>
        /// <returns>Returns a <see cref="Task"/> representing the asynchron operation.</returns>
        Task ForceRestartWorkflowAsync(string token);

        /// <summary>
        /// Async version of <see cref="ForceRestartWorkflow"/>
        /// </summary>
        /// <param name="token">Workflow token of the workflow.</param>
        /// <returns>Returns a <see cref="Task"/> representing the asynchron operation.</returns>
        Task ForceRestartWorkflowAsync(string token, CancellationToken cancellationToken);

        /// <summary>
        /// Returns a <see cref="Activity"/> from the storyboard in the repository. The returned instance can be used for modifications during execution.
        /// </summary>
        /// <param name="workflowToken">Workflow identifier.</param>
        /// <returns>Returns the <see cref="Activity"/> for the workflow found in the repository.</returns>
        Activity GetWorkflow(string workflowToken);

        /// <summary>
        /// Async version of <see cref="GetWorkflow"/>.
        /// </summary>
        /// <param name="workflowToken">Workflow identifier.</param>
        /// <returns>Returns a <see cref="Task"/> representing the asynchron operation.</returns>
        Task<Activity> GetWorkflowAsync(string workflowToken);

        /// <summary>
        /// Async version of <see cref="GetWorkflow"/>.
        /// </summary>
        /// <param name="workflowToken">Workflow identifier.</param>
        /// <returns>Returns a <see cref="Task"/> representing the asynchron operation.</returns>
        Task<Activity> GetWorkflowAsync(string workflowToken, CancellationToken cancellationToken);

        /// <summary>
        /// Indicates whether a specific workflow has been executed.
        /// </summary>
        /// <param name="workflowToken">Workflow identifier.</param>
        /// <returns>Returns <c>true</c> , if workflow has been executed, <c>false</c> otherwise.</returns>
        /// <exception cref="ArgumentNullException">workflowToken is <c>null</c>.</exception>
        bool IsWorkflowCompleted(string workflowToken);

        /// <summary>
        /// Indicates whether a specific workflow has ended its execution by itself or by cancellation.
        /// </summary>
        /// <param name="workflowToken">Workflow identifier.</param>
        /// <returns>Returns <c>true</c> , if the workflow has been cancelled or the storyboard flagged as "HasEnded", <c>false</c> otherwise.</returns>
        /// <exception cref="ArgumentNullException">workflowToken is <c>null</c>.</exception>
        bool HasWorkflowEnded(string workflowToken);

        /// <summary>
        /// Pauses a workflow.
        /// </summary>
        /// <param name="token">Workflow identifier.</param>
        void PauseWorkflow(string token);

        /// <summary>
        /// Async version of <see cref="PauseWorkflow"/>.
        /// </summary>
        /// <param name="token">Workflow identifier.</param>
        /// <returns>Returns a <see cref="Task"/> representing the asynchron operation.</returns>
        Task PauseWorkflowAsync(string token);

        /// <summary>
        /// Returns on obeservable on the workflow field of a <see cref="Activity"/>.
        /// </summary>
        /// <param name="workflowToken">Workflow identifier.</param>
        /// <returns>Returns an <see cref="IObservable{T}"/> of <see cref="Activity"/>.</returns>
        IObservable<Activity> SubscribeToWorkflow(string workflowToken);

        /// <summary>
        /// Returns an observable on the creation of workflows.
        /// </summary>
        /// <returns>Returns an <see cref="IObservable{T}"/> of <see cref="Activity"/>.</returns>
        IObservable<Activity> SubscribeToWorkflowCreation();

        /// <summary>
        /// Adds a workflow topic message for a specific workflow invocation.
        /// </summary>
        /// <param name="workflowToken">Workflow identifier.</param>
        /// <param name="topic">Topic key.</param>
        /// <param name="message">Message to be logged.</param>
        void Log(string workflowToken, string topic, ActivityMessage message);

        /// <summary>
        /// Adds workflow topic messages for a specific workflow invocation.
        /// </summary>
        /// <param name="workflowToken">Workflow identifier.</param>
        /// <param name="topic">Topic key.</param>
        /// <param name="messages">Messages to be logged.</param>
        void Log(string workflowToken, string topic, IEnumerable<ActivityMessage> messages);

        /// <summary>
        /// Async version of <see cref="Log"/>.
        /// </summary>
        /// <param name="workflowToken">Workflow identifier.</param>
        /// <param name="topic">Topic key.</param>
        /// <param name="message">Message to be logged.</param>
        /// <returns>Returns a <see cref="Task"/> representing the asynchron operation.</returns>
        Task LogAsync(string workflowToken, string topic, ActivityMessage message);

        /// <summary>
        /// Async version of <see cref="Log"/>.
        /// </summary>
        /// <param name="workflowToken">Workflow identifier.</param>
        /// <param name="topic">Topic key.</param>
        /// <param name="message">Message to be logged.</param>
        /// <returns>Returns a <see cref="Task"/> representing the asynchron operation.</returns>
        Task LogAsync(string workflowToken, string topic, ActivityMessage message, CancellationToken cancellationToken);

        /// <summary>
        /// Async version of <see cref="Log"/>.
        /// </summary>
        /// <param name="workflowToken">Workflow identifier.</param>
        /// <param name="topic">Topic key.</param>
        /// <param name="messages">Messages to be logged.</param>
        /// <returns>Returns a <see cref="Task"/> representing the asynchron operation.</returns>
        Task LogAsync(string workflowToken, string topic, IEnumerable<ActivityMessage> messages);

        /// <summary>
        /// Async version of <see cref="Log"/>.
        /// </summary>
        /// <param name="workflowToken">Workflow identifier.</param>
        /// <param name="topic">Topic key.</param>
        /// <param name="messages">Messages to be logged.</param>
        /// <returns>Returns a <see cref="Task"/> representing the asynchron operation.</returns>
        Task LogAsync(string workflowToken, string topic, IEnumerable<ActivityMessage> messages, CancellationToken cancellationToken);
    }
}
