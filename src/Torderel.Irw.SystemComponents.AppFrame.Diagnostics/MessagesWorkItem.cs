/*
 * Creates and shows a messages form on the first run and re-activates it on later runs; closing
 * the form terminates the work item.
 */
using Torderel.Framework.WorkItemModel;
using System.Windows.Forms;

namespace Torderel.Irw.SystemComponents.AppFrame.Diagnostics
{
	[WorkItem("Torderel.Irw.AppFrame.Diagnostics.DiagnosticsMessagesWorkItem", GlobalSingleton = true)]
	public sealed class MessagesWorkItem : Kernel.ApplicationWorkItemBase
	{
		private MessagesForm messagesForm;

		protected override void OnRunStarted()
		{
			base.OnRunStarted();

			if (messagesForm == null) {
				messagesForm = new MessagesForm(this);
				messagesForm.FormClosed += OnFormClosed;
				messagesForm.Show();
				messagesForm.Activate();
			}
			else {
				messagesForm.Activate();
			}
		}

		private void OnFormClosed(object sender, FormClosedEventArgs e)
		{
			// Terminate is called only when the work item is not already terminating, so a close
			// during termination does not start it again.
			if (Status != WorkItemStatus.Terminating) {
				Terminate();
			}
		}
	}
}
