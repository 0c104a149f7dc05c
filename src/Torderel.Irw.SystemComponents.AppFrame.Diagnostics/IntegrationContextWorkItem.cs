/*
 * Opens the integration-context diagnostics form on the first run and only re-activates that form
 * on later runs. Closing the form terminates this work item.
 */
using Torderel.Framework.WorkItemModel;
using System.Windows.Forms;

namespace Torderel.Irw.SystemComponents.AppFrame.Diagnostics
{
	[WorkItem("Torderel.Irw.AppFrame.Diagnostics.DiagnosticsIntegrationContextWorkItem", GlobalSingleton = true)]
	public sealed class IntegrationContextWorkItem : Kernel.ApplicationWorkItemBase
	{
		private IntegrationContextForm integrationContextForm;

		protected override void OnRunStarted()
		{
			base.OnRunStarted();

			if (integrationContextForm == null) {
				this.integrationContextForm = new IntegrationContextForm(this);
				this.integrationContextForm.FormClosed += OnFormClosed;
				this.integrationContextForm.Show();
				this.integrationContextForm.Activate();
			}
			else {
				integrationContextForm.Activate();
			}
		}

		private void OnFormClosed(object sender, FormClosedEventArgs e)
		{
			// The form also closes through its Terminated handler, so this check stops a second
			// Terminate call.
			if (Status != WorkItemStatus.Terminating) {
				Terminate();
			}
		}
	}
}
