namespace Torderel.Irw.SystemComponents.AppFrame.Interface
{
    using Torderel.Framework.WorkItemModel;

    /// <summary>
    /// Starts use cases: creates the work item, applies the action parameters of the action that
    /// started it, puts it into the workspace its open mode names and runs it.
    /// </summary>
    public interface IUseCaseLauncherManager
    {
        /// <summary>
        /// Starts the use case of a work item key with the action parameters of an action.
        /// </summary>
        /// <param name="workItemKey">The key of the work item in the work item manager.</param>
        /// <param name="parentWorkItem">The work item the use case runs under.</param>
        /// <param name="actionParamKey">The key of the action whose parameters are applied.</param>
        void Run(string workItemKey, WorkItem parentWorkItem, string actionParamKey);
    }
}
