namespace Torderel.Irw.SystemComponents.AppFrame.Diagnostics
{
  using System.Windows.Forms;

  using Torderel.Framework.WorkItemModel;
  using Torderel.Irw.Kernel;

  /// <summary>
  /// Represents the diagnostics work items WorkItem (the cockpit's page "WorkItems").
  /// Opens a form to show the state entries of the root WorkItem, where the work items share their state.
  /// </summary>
  [WorkItem("Torderel.Irw.AppFrame.Diagnostics.DiagnosticsWorkItemsWorkItem", GlobalSingleton = true)]
  public sealed class DiagnosticsWorkItemsWorkItem : ApplicationWorkItemBase
  {
    /// <summary>
    /// The state form.
    /// </summary>
    private StateForm stateForm;

    /// <summary>The on run started.</summary>
    protected override void OnRunStarted()
    {
      // The form is created only once; a later run brings the open form to the front.
      base.OnRunStarted();

      if (this.stateForm == null)
      {
        this.stateForm = new StateForm(this, this.RootWorkItem);
        this.stateForm.FormClosed += this.OnFormClosed;

        this.stateForm.Show();
        this.stateForm.Activate();
      }
      else
      {
        this.stateForm.Activate();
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
