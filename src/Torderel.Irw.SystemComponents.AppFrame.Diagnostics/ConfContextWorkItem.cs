/*
 * Runs as a global singleton work item that opens the configuration-context diagnostics form once
 * and brings it to the front on later runs. The form and the work item end together: closing the
 * form terminates the work item, and the form listens for the work item's Terminated event to
 * close itself.
 */
using System.Windows.Forms;

using Torderel.Irw.Kernel;

using Torderel.Framework;
using Torderel.Framework.WorkItemModel;

namespace Torderel.Irw.SystemComponents.AppFrame.Diagnostics
{
    /// <summary>
    /// Zeigt Informationen über die registrierten ConfigurationContexts an.
    /// </summary>
	[WorkItem("Torderel.Irw.AppFrame.Diagnostics.DiagnosticsConfContextWorkItem", GlobalSingleton=true)]
    public sealed class ConfContextWorkItem : ApplicationWorkItemBase
	{
		#region Member
		ConfContextForm confContextForm;
		#endregion

		#region protected members

        /// <summary>
        /// Öffnet die ConfContextForm, sofern sie noch nicht geöffnet ist.
        /// </summary>
        protected override void OnRunStarted()
        {
            base.OnRunStarted();

			// The first run creates and shows the form; any later run while the field is set only
			// activates it.
			if (confContextForm == null)
			{
				confContextForm = new ConfContextForm(this);

				confContextForm.FormClosed += new FormClosedEventHandler(this.OnFormClosed);

				confContextForm.Show();
				confContextForm.Activate();
			}
			else
			{
				confContextForm.Activate();
			}
        }

		void OnFormClosed(object sender, FormClosedEventArgs e)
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
