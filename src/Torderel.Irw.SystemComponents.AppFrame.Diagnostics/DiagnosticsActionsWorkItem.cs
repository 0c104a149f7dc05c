namespace Torderel.Irw.SystemComponents.AppFrame.Diagnostics
{
  using System.Windows.Forms;

  using Torderel.Framework.WorkItemModel;
  using Torderel.Irw.Kernel;

  /// <summary>
  /// Represents the diagnostics actions WorkItem (the cockpit's page "Actions").
  /// Opens a form to show the actions registered at the action manager.
  /// </summary>
  [WorkItem("Torderel.Irw.AppFrame.Diagnostics.DiagnosticsActionsWorkItem", GlobalSingleton = true)]
  public sealed class DiagnosticsActionsWorkItem : ApplicationWorkItemBase
  {
    /// <summary>
    /// The action form.
    /// </summary>
    private ActionForm actionForm;

    /// <summary>The on run started.</summary>
    protected override void OnRunStarted()
    {
      // The form is created only once; a later run brings the open form to the front.
      base.OnRunStarted();

      if (this.actionForm == null)
      {
        this.actionForm = new ActionForm(this);
        this.actionForm.FormClosed += this.OnFormClosed;

        this.actionForm.Show();
        this.actionForm.Activate();
      }
      else
      {
        this.actionForm.Activate();
      }
    }

    /// <summary>
    /// Called when the form is closed: ends this WorkItem, unless its termination closed the form.
    /// </summary>
    /// <param name="sender">The sender.</param>
    /// <param name="e">The event arguments.</param>
    private void OnFormClosed(object sender, FormClosedEventArgs e)
    {
      if (this.Status != WorkItemStatus.Terminated && this.Status != WorkItemStatus.Terminating)
      {
        this.Terminate();
      }
    }
  }
}
