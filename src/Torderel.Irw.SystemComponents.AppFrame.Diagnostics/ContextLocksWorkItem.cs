/*
 * Runs as a global singleton work item that opens the context-locks form once and brings it to the
 * front on later runs. Closing the form terminates the work item unless it is already terminated.
 */
using System.Windows.Forms;

using Torderel.Irw.Kernel;

using Torderel.Framework;
using Torderel.Framework.WorkItemModel;

namespace Torderel.Irw.SystemComponents.AppFrame.Diagnostics
{
    /// <summary>
    /// Zeigt Informationen über die registrierten ContextLocks an.
    /// </summary>
	[WorkItem("Torderel.Irw.AppFrame.Diagnostics.DiagnosticsContextLocksWorkItem", GlobalSingleton=true)]
    public sealed class ContextLocksWorkItem : ApplicationWorkItemBase
	{
		#region Member
		ContextLocksObjectsForm contextLocksForm;
		#endregion

		#region protected members

        /// <summary>
        /// Öffnet die ContextLocksObjectsForm, sofern sie noch nicht geöffnet ist.
        /// </summary>
        protected override void OnRunStarted()
        {
            base.OnRunStarted();

			// The form is created, hooked and shown only on the first run; later runs reuse the
			// stored instance and just activate it.
			if (contextLocksForm == null)
			{
				contextLocksForm = new ContextLocksObjectsForm(this);

				contextLocksForm.FormClosed += new FormClosedEventHandler(this.OnContextLocksFormClosed);

				contextLocksForm.Show();
				contextLocksForm.Activate();
			}
			else
			{
				contextLocksForm.Activate();
			}
		}

		void OnContextLocksFormClosed(object sender, FormClosedEventArgs e)
		{
			// The status check skips Terminate when the work item already reports Terminated.
			if (this.Status != WorkItemStatus.Terminated)
			{
				this.Terminate();
			}
		}

		#endregion
	}
}
