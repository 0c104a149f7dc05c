using Torderel.Framework.ServiceBus;
using Torderel.Irw.Workflow.ActivityModel;
using System;
using System.Collections.Generic;

namespace Torderel.Irw.Workflow
{
    /// <summary>
    /// Interface representing a service for storyboard operations.
    /// </summary>
    public interface IStoryboardService
    {
        /// <summary>
        /// Creates a new storyboard.
        /// </summary>
        /// <param name="workflowToken">Workflow identifier.</param>
        /// <param name="root">Workflow to be executed.</param>
        /// <param name="user">User</param>
        /// <param name="system">System</param>
        void CreateStoryboard(string workflowToken, Activity root, string user, string system);

        /// <summary>
        /// These overloads resolve the stored object by type alone. The keyed overloads below add a
        /// key to tell apart several objects under the same workflow token.
        /// </summary>
        BusinessObject GetFromRepository(string workflowToken, Type type);

        BusinessObject GetFromRepository(string workflowToken, string key, Type type);

        /// <summary>
        /// The generic forms require T to derive from BusinessObject and return it already typed.
        /// </summary>
        T GetFromRepository<T>(string workflowToken)
            where T : BusinessObject;

        T GetFromRepository<T>(string workflowToken, string key)
            where T : BusinessObject;

        /// <summary>
        /// Genarates a log message for a specific activity and workflow topic and stores it in the repository.
        /// </summary>
        /// <param name="workflow">Workflow identifier.</param>
        /// <param name="activityToken">Activity identifier</param>
        /// <param name="status">Message status.</param>
        /// <param name="msg">Log message.</param>
        void Log(string workflow, string activityToken, Status status, string msg);

        /// <summary>
        /// GetWorkflow takes only the workflow token. GetActivity also needs the activity token to
        /// address one activity inside that workflow.
        /// </summary>
        Activity GetWorkflow(string workflowToken);
        Activity GetActivity(string workflowToken, string activityToken);

        void StoreInRepository(string workflowToken, BusinessObject data);

        /// <summary>
        /// The key passed here is the key the keyed GetFromRepository overloads take.
        /// </summary>
        void StoreInRepository(string workflowToken, BusinessObject data, string key);

        /// <summary>
        /// Changes the state of the storyboard for a specific workflow invocation.
        /// </summary>
        /// <param name="workflowToken">Workflow identifier.</param>
        void UpdateStoryboard(string workflowToken, string activityToken, StoryboardState state);

        /// <summary>
        /// Returns the workflows that are to be restarted.
        /// </summary>
        /// <returns>Returns an <see cref="IEnumerable{T}"/> of <see cref="Activity"/></returns>
        IEnumerable<Activity> GetAllWorkflowsToRestart();

        /// <summary>
        /// The key argument is the topic key under the given workflow.
        /// </summary>
        ActivityTopic CreateOrGetTopic(string workflow, string key);
    }
}
