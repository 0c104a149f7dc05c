using Torderel.Framework.WorkItemModel;
using Torderel.Irw.Kernel;


namespace Torderel.Irw.SystemComponents.AppFrame.Diagnostics
{
  using System.Windows.Forms;

  /// <summary>
  /// Diagnostics cockpit's token providers work item implementation.
  /// </summary>
  [WorkItem("Torderel.Irw.AppFrame.Diagnostics.DiagnosticsTokenProviderWorkItem", GlobalSingleton = true)]
  public sealed class TokenProviderWorkItem : ApplicationWorkItemBase
  {
    private TokenProvidersForm tokenProviderForm;

    /// <summary>
    /// Shows the token providers window, or activates it if it is already open.
    /// </summary>
    protected override void OnRunStarted()
    {
      base.OnRunStarted();

      // A global singleton work item may be run again while its window is open; the existing form
      // is then only brought to front.
      if (this.tokenProviderForm == null)
      {
        this.tokenProviderForm = new TokenProvidersForm(this);
        // Closing the window terminates the work item so the next run builds a fresh form.
        this.tokenProviderForm.FormClosed += this.OnFormClosed;
        this.tokenProviderForm.Show();
        this.tokenProviderForm.Activate();
      }
      else
      {
        this.tokenProviderForm.Activate();
      }
    }

    private void OnFormClosed(object sender, FormClosedEventArgs e)
    {
      // Skipped when termination started it, since the form's Terminated handler calls Close,
      // which raises FormClosed again.
      if (this.Status != WorkItemStatus.Terminated)
      {
        this.Terminate();
      }
    }
  }
}
