namespace Torderel.Irw.SystemComponents.AppFrame.Diagnostics
{
  using System.Windows.Forms;

  using Torderel.Framework.WorkItemModel;
  using Torderel.Irw.Kernel;

  /// <summary>
  /// Represents the diagnostics services WorkItem.
  /// Opens a form to show all registered services at WorkItem.
  /// </summary>
  [WorkItem("Torderel.Irw.AppFrame.Diagnostics.DiagnosticsServicesWorkItem", GlobalSingleton = true)]
  public sealed class ServicesWorkItem : ApplicationWorkItemBase
  {
    /// <summary>
    /// The services form.
    /// </summary>
    private ServicesForm servicesForm;

    /// <summary>The on run started.</summary>
    protected override void OnRunStarted()
    {
      // The form is created only once; a later run brings the open form to the front instead of
      // opening a second one.
      base.OnRunStarted();

      if (this.servicesForm == null)
      {
        // This WorkItem is the parent, so terminating it closes the form; the root WorkItem is the
        // collection listed.
        this.servicesForm = new ServicesForm(this, this.RootWorkItem);
        this.servicesForm.FormClosed += this.OnFormClosed;

        this.servicesForm.Show();
        this.servicesForm.Activate();
      }
      else
      {
        this.servicesForm.Activate();
      }
    }

    /// <summary>
    /// Called when servicesForm is closed.
    /// </summary>
    /// <param name="sender">
    /// The sender.
    /// </param>
    /// <param name="e">
    /// The event arguments.
    /// </param>
    private void OnFormClosed(object sender, FormClosedEventArgs e)
    {
      // Closing the form ends this WorkItem. The status check avoids terminating again when the
      // close came from termination itself.
      if (this.Status != WorkItemStatus.Terminated)
      {
        this.Terminate();
      }
    }
  }
}
