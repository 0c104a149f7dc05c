using System;

using Torderel.Framework.ActionModel;
using Torderel.Framework.Diagnostics;
using Torderel.Framework.PresentationModel.CommandBars;
using Torderel.Framework.ServiceModel;
using Torderel.Framework.WorkItemModel;

using Torderel.Irw.Kernel;
using Torderel.Irw.SystemComponents.AppFrame.Interface;

namespace Torderel.Irw.SystemComponents.AppFrame.Workflow
{
  /// <summary>
  /// This <see cref="WorkItem"/> is responsible for building and refreshing the menustructure.
  /// This workitem is a 'global' actioncontext.
  /// </summary>
  [WorkItem("Torderel.Irw.AppFrame.ToolBarWorkItem", GlobalSingleton = true)]
  [ActionContext("Application")]
  public sealed class ToolBarWorkItem : ApplicationWorkItemBase
  {
    readonly ICommandBarManager commandBarManager;
    readonly IKonfigurationsManager konfigurationsManager;

    /// <summary>
    /// This stays null until OnRunStarted has run; both handlers check it so that early calls do
    /// nothing.
    /// </summary>
    ICommandBar standardToolbar;

    /// <summary>
    /// This <see cref="ToolBarWorkItem"/> is responsible for building and refreshing the <see cref="ICommandBar"/>.
    /// </summary>
    /// <param name="konfigurationsManager">Gets injected at runtime.</param>
    /// <param name="commandBarManager"> Gets injected at runtime.</param>
    public ToolBarWorkItem([ServiceDependency] IKonfigurationsManager konfigurationsManager, [ServiceDependency] ICommandBarManager commandBarManager)
    {
      this.konfigurationsManager = konfigurationsManager;
      this.commandBarManager = commandBarManager;
    }

    protected override void OnRunStarted()
    {
      base.OnRunStarted();

      //Clear and build the toolbar 
      this.konfigurationsManager.BuildToolbarTemplate();

      //Request the Toolbars
      this.standardToolbar = this.commandBarManager.GetHost(
        "Torderel.Irw.StandardCommandBarHost", this).GetCommandBar(
          "Torderel.Irw.StandardToolBar");

      // Update the action status
      this.ActionManager.UpdateActionStatusRoutes(this);
    }

    [ActionTarget("View.StandardToolBar")]
    public void OnActionTargetStandardToolBar()
    {
      if (this.standardToolbar != null)
      {
        if (this.standardToolbar.Visible)
        {
          this.standardToolbar.Visible = false;
        }
        else
        {
          // If the standardbarmenu is not visible at application start, the visible properties are false, the location is 0 (undocked)
          // That means we cannot toggle it to visible. This case will be cleared
          try
          {
            // No location? This causes access exception at property setting, but it seems to be a mystery why this is happening. Therefore it's catched here!
            if (this.standardToolbar.DockedColumn == 0)
            {
              // The setter can throw at this point, so it is wrapped, and the toolbar is still
              // made visible afterwards.
              this.standardToolbar.DockedColumn = 2;
            }
          }
          catch (Exception ex)
          {
            // The error is logged and not rethrown, so the menu command always completes.
            Tracer.Error(TraceCategories.Default, ex);
          }
          this.standardToolbar.Visible = true;
        }
      }
    }

    [ActionStatus("View.StandardToolBar")]
    public void OnActionStatusStandardToolBar(CommandStatusQueryResult status)
    {
      if (status != null)
      {
        // The command is always enabled; only its check mark follows whether the toolbar is
        // visible, and it stays unchecked while the toolbar does not exist yet.
        if (this.standardToolbar != null && this.standardToolbar.Visible)
        {
          ActionStatusDefault.SetActive(status);
          status.IsChecked = true;
        }
        else
        {
          ActionStatusDefault.SetActive(status);
          status.IsChecked = false;
        }
      }
    }
  }
}
