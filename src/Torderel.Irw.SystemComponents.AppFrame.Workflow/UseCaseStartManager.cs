using System;
using Torderel.Framework.Collections;
using Torderel.Framework.Diagnostics;
using Torderel.Framework.Diagnostics.RealTimeTracing;
using Torderel.Framework.EventModel;
using Torderel.Framework.PlugInModel;
using Torderel.Framework.WorkItemModel;
using Torderel.Irw.Kernel;
using Torderel.Irw.SystemComponents.AppFrame.Interface;
using Torderel.Framework.ActionModel;
using Torderel.Framework.ObjectBuilder;

namespace Torderel.Irw.SystemComponents.AppFrame.Workflow
{
  /// <summary>
  /// A service for starting the uses cases set by configuration file
  /// </summary>
  [Service(typeof(IUseCaseStartManager))]
  public sealed class UseCaseStartManager : IUseCaseStartManager
  {
    /// <summary>
    /// The action manager.
    /// </summary>
    private readonly IActionManager actionManager;
    private readonly IMainContextManager mainContextManager;
    private readonly IUseCaseLockingManager useCaseLockingManager;
    /// <summary>
    /// Filled by OnWorkItemRunStarted while a start is running and read back right after
    /// action.Execute.
    /// </summary>
    private WorkItem startUseCaseWorkItem;
    /// <summary>
    /// Non-empty only during action.Execute; OnWorkItemRunStarted ignores events while it is empty.
    /// </summary>
    private string startUseCaseActionKey = string.Empty;

    /// <summary>
    /// Initializes a new instance of the <see cref="UseCaseStartManager" /> class.
    /// </summary>
    /// <param name="actionManager">The action manager.</param>
    /// <param name="useCaseLockingManager">The use case locking manager.</param>
    /// <param name="mainContextManager">The main context manager.</param>
    [InjectionConstructor]
    public UseCaseStartManager(IActionManager actionManager, IUseCaseLockingManager useCaseLockingManager, IMainContextManager mainContextManager)
    {
      this.actionManager = actionManager;
      this.useCaseLockingManager = useCaseLockingManager;
      this.mainContextManager = mainContextManager;
    }

    #region IUseCaseStartManager Members

    /// <summary>
    /// Starts a use case, defined in AppFrame config file
    /// and raise any exception occurred
    /// </summary>
    /// <param name="starterWorkItem"><see cref="WorkItem"/> who is starting the use case.</param>
    /// <param name="useCaseActionKey">The use case action key.</param>
    /// <returns>Returns the started use case or null, if there is no use case found (or locked).</returns>
    public WorkItem StartUseCase(WorkItem starterWorkItem, string useCaseActionKey)
    {
      Guard.ArgumentNotNull(starterWorkItem, "starterWorkItem");
      Guard.ArgumentNotNullOrEmptyString(useCaseActionKey, "useCaseActionKey");

      WorkItem workItem = null;

      // Lock check against the main context with the default lock options; when the check blocks,
      // null is returned and no action is run.
      if (!useCaseLockingManager.VerifyLock(useCaseActionKey, mainContextManager.MainContext))
      {
        IAction action = actionManager.GetAction(useCaseActionKey);

        if (action != null)
        {
          // The starter becomes the executer only when it derives from WorkItemBase; otherwise
          // ActionExecuter stays null.
          var actionParam = new WorkItemBaseActionParam(useCaseActionKey)
                            {
                              ActionExecuter = starterWorkItem as WorkItemBase
                            };

          // The parameter is registered before Execute so the action target can read it, and is
          // removed in the finally block.
          var actionParameter = this.actionManager.AddNewActionParameter(useCaseActionKey, this, action.Target, actionParam);

          try
          {
            // Setting the key just before Execute makes the event handler catch only the top-level
            // work item started by this action.
            this.startUseCaseActionKey = useCaseActionKey;
            action.Execute();

            if (this.startUseCaseWorkItem != null)
            {
              workItem = this.startUseCaseWorkItem;
            }
          }
          finally
          {
            // Resetting both fields in finally keeps a failed or empty start from leaking its work
            // item into the next call.
            this.startUseCaseActionKey = string.Empty;
            this.startUseCaseWorkItem = null;

            this.actionManager.RemoveActionParameter(actionParameter);
          }
        }
      }
      return workItem;
    }

    /// <summary>
    /// Starts the use case.
    /// </summary>
    /// <param name="starterWorkItem">The starter work item.</param>
    /// <param name="useCaseActionKey">The use case action key.</param>
    /// <param name="actionParam">The additional use case action param.</param>
    /// <returns>Returns the started use case or null, if there is no use case found (or locked).</returns>
    public WorkItem StartUseCase(WorkItem starterWorkItem, string useCaseActionKey, WorkItemBaseActionParam actionParam)
    {
      Guard.ArgumentNotNull(starterWorkItem, "starterWorkItem");
      Guard.ArgumentNotNullOrEmptyString(useCaseActionKey, "useCaseActionKey");
      Guard.ArgumentNotNull(actionParam,"actionParam");

      WorkItem workItem = null;

      // A context on the parameter overrides the main context, and the parameter decides whether
      // context and work item locks are ignored.
      if (!useCaseLockingManager.VerifyLock(useCaseActionKey, actionParam.Context??mainContextManager.MainContext, actionParam.IgnoreContextLocks, actionParam.IgnoreWorkItemLocks))
      {
        IAction action = actionManager.GetAction(useCaseActionKey);

        if (action != null)
        {
          // An executer already set by the caller is kept.
          if (actionParam.ActionExecuter == null)
          {
            actionParam.ActionExecuter = starterWorkItem as WorkItemBase;
          }

          if (string.IsNullOrEmpty(actionParam.ActionKey))
          {
            actionParam.ActionKey = useCaseActionKey;
          }

          var actionParameter = actionManager.AddNewActionParameter(useCaseActionKey, this, action.Target, actionParam);

          try
          {
            this.startUseCaseActionKey = useCaseActionKey;
            action.Execute();

            if (this.startUseCaseWorkItem != null)
            {
              workItem = this.startUseCaseWorkItem;
            }
          }
          finally
          {
            this.startUseCaseActionKey = string.Empty;
            this.startUseCaseWorkItem = null;

            actionManager.RemoveActionParameter(actionParameter);
          }
        }
      }
      
      return workItem;
    }

    /// <summary>
    /// Called when [work item run started].
    /// </summary>
    /// <param name="sender">The sender.</param>
    /// <param name="e">The <see cref="System.EventArgs" /> instance containing the event data.</param>
    [EventSubscription("topic://Torderel.Irw.Kernel.WorkItemRunStarted", ThreadOption.UserInterface)]
    public void OnWorkItemRunStarted(object sender, EventArgs e)
    {
      // Run-start events raised outside a StartUseCase call are ignored.
      if (!string.IsNullOrEmpty(this.startUseCaseActionKey))
      {
        WorkItemBase workItem = sender as WorkItemBase;
        if (workItem != null && workItem.IsTopLevelWorkItem)
        {
          // Only a top-level work item with the exact action key that is not terminated counts as
          // the started use case; the last matching event wins.
          if ((workItem.ActionKey == this.startUseCaseActionKey) && (workItem.Status != WorkItemStatus.Terminated))
          {
            this.startUseCaseWorkItem = workItem;
          }
        }
      }
    }

    #endregion
  }
}
