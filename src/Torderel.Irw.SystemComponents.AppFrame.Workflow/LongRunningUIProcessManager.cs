/*
 * Runs a caller's action or function synchronously on the calling thread. If the work is still
 * running after ten seconds, it shows a marquee wait dialog and closes the dialog when the work
 * ends. Each Invoke overload checks its arguments and starts a one-shot timer, then runs the work.
 * The timer callback creates the dialog through the injected WaitDialogManager and stores it in a
 * captured local, which the finally block closes if it was set.
 */
using Torderel.Framework.PlugInModel;
using Torderel.Framework.PresentationModel;
using Torderel.Framework.PresentationModel.Workspaces;
using Torderel.Framework.ServiceModel;
using Torderel.Framework.WorkItemModel;
using Torderel.Irw.SystemComponents.AppFrame.Interface;
using Torderel.Irw.SystemComponents.StandardUI.Interface;
using System;
using System.Threading;

namespace Torderel.Irw.SystemComponents.AppFrame.Workflow
{
  [Service(typeof(ILongRunningUIProcessManager))]
  public class LongRunningUIProcessManager : ILongRunningUIProcessManager
  {
    [ServiceDependency]
    public WorkItem WorkItem { get; set; }

    [ServiceDependency]
    public IWaitDialogManager WaitDialogManager { get; set; }

    /// <summary>
    /// Sets the status text before Show, so the dialog opens with it. The owner from FindOwner may
    /// be null.
    /// </summary>
    private IWaitDialogInOwnThread ShowWaitDialog(UIWorkItem workItem, string statusText)
    {
      IWaitDialogInOwnThread waitDialog = WaitDialogManager.CreateWaitDialogInOwnThread(workItem, ProgressStyle.Marquee, false, default(bool), default(bool));
      waitDialog.StatusText = statusText;
      waitDialog.Show(FindOwner(workItem));
      return waitDialog;
    }

    /// <summary>
    /// Returns null when the work item is null or its services hold no IShellWorkItem.
    /// </summary>
    protected static IShellWorkspace FindOwner(WorkItem workItem)
    {
      if (workItem != null)
      {
        var shellWorkItem = workItem.Services.Get<IShellWorkItem>(false);
        if (shellWorkItem != null)
        {
          return shellWorkItem.Shell;
        }
      }

      return null;
    }

    public void Invoke(UIWorkItem ownerWorkItem, Action action)
    {
      // Same as the three-argument overload with a null status text.
      this.Invoke(ownerWorkItem, action, null);
    }

    public void Invoke(UIWorkItem ownerWorkItem, Action action, string statusText)
    {
      if (ownerWorkItem is null)
      {
        throw new ArgumentNullException("ownerWorkItem");
      }
      if (action is null)
      {
        throw new ArgumentNullException("action");
      }

      IWaitDialogInOwnThread waitDialog = null;
      try
      {
        // The timer is due after 10000 ms and has an infinite period, so it fires at most once, on
        // a thread-pool thread. Work that takes 3 s disposes the timer first and shows no dialog.
        // Work that takes 25 s shows a dialog at 10 s and closes it at 25 s.
        using (var waitDialogTimer = new Timer((status) => { waitDialog = ShowWaitDialog(ownerWorkItem, statusText); }, null, 10000, Timeout.Infinite))
        {
          // If the action throws, disposing the timer still runs and the dialog-closing code below
          // still closes an already-shown dialog.
          action();
        }
      }
      finally
      {
        // Still null when the timer never fired.
        if (waitDialog != null)
        {
          waitDialog.Close();
          waitDialog = null;
        }
      }
    }

    public T Invoke<T>(UIWorkItem ownerWorkItem, Func<T> func)
    {
      return this.Invoke(ownerWorkItem, func, null);
    }

    public T Invoke<T>(UIWorkItem ownerWorkItem, Func<T> func, string statusText)
    {
      if (ownerWorkItem is null)
      {
        throw new ArgumentNullException("ownerWorkItem");
      }
      if (func is null)
      {
        throw new ArgumentNullException("func");
      }

      IWaitDialogInOwnThread waitDialog = null;
      T result;
      try
      {
        using (var waitDialogTimer = new Timer((status) => { waitDialog = ShowWaitDialog(ownerWorkItem, statusText); }, null, 10000, Timeout.Infinite))
        {
          result = func();
        }
      }
      finally
      {
        if (waitDialog != null)
        {
          waitDialog.Close();
          waitDialog = null;
        }
      }

      // Only reached when func returned, so result is always assigned here.
      return result;
    }
  }
}
