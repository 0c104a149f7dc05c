namespace Torderel.Irw.SystemComponents.AppFrame.Diagnostics
{
  using System.Windows.Forms;

  using Torderel.Framework.WorkItemModel;
  using Torderel.Irw.Kernel;

  /// <summary>
  /// Represents the diagnostics settings WorkItem.
  /// Opens a form to show and change settings for van diagnostics module.
  /// </summary>
  [WorkItem("Torderel.Irw.AppFrame.Diagnostics.DiagnosticsSettingsWorkItem", GlobalSingleton = true)]
  public sealed class DiagnosticsSettingsWorkItem : ApplicationWorkItemBase
  {
    /// <summary>
    /// The settings form.
    /// </summary>
    private SettingsForm settingsForm;

    /// <summary>The on run started.</summary>
    protected override void OnRunStarted()
    {
      // The form is created only once; a later run brings the open form to the front instead of
      // opening a second one.
      base.OnRunStarted();

      if (this.settingsForm == null)
      {
        this.settingsForm = new SettingsForm(this);
        // Closing the form ends this WorkItem, so the next run starts with a new form.
        this.settingsForm.FormClosed += this.OnSettingsFormClosed;

        this.settingsForm.Show();
        this.settingsForm.Activate();
      }
      else
      {
        this.settingsForm.Activate();
      }
    }

    /// <summary>
    /// Called when settingsForm is closed.
    /// </summary>
    /// <param name="sender">The sender.</param>
    /// <param name="e">The event arguments.</param>
    private void OnSettingsFormClosed(object sender, FormClosedEventArgs e)
    {
      // The status check avoids terminating again when the form closed because this WorkItem was
      // already terminated.
      if (this.Status != WorkItemStatus.Terminated)
      {
        this.Terminate();
      }
    }
  }
}
