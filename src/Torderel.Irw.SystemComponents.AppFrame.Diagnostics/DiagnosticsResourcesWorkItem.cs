namespace Torderel.Irw.SystemComponents.AppFrame.Diagnostics
{
  using System.Windows.Forms;

  using Torderel.Framework.WorkItemModel;
  using Torderel.Irw.Kernel;

  /// <summary>
  /// Represents the diagnostics resources WorkItem (the cockpit's page "Resources").
  /// Opens a form to show the resources of the resource data manager.
  /// </summary>
  [WorkItem("Torderel.Irw.AppFrame.Diagnostics.DiagnosticsResourcesWorkItem", GlobalSingleton = true)]
  public sealed class DiagnosticsResourcesWorkItem : ApplicationWorkItemBase
  {
    /// <summary>
    /// The resources form.
    /// </summary>
    private ResourcesForm resourcesForm;

    /// <summary>The on run started.</summary>
    protected override void OnRunStarted()
    {
      // The form is created only once; a later run brings the open form to the front.
      base.OnRunStarted();

      if (this.resourcesForm == null)
      {
        this.resourcesForm = new ResourcesForm(this);
        this.resourcesForm.FormClosed += this.OnFormClosed;

        this.resourcesForm.Show();
        this.resourcesForm.Activate();
      }
      else
      {
        this.resourcesForm.Activate();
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
