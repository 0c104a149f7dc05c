/*
 * Opens one trace listener window when the work item runs and ties the work item's lifetime to
 * that window. A second run brings the existing form to the front instead of creating another one.
 * Closing the form terminates the work item unless it is already terminated.
 */
#region

using Torderel.Framework.WorkItemModel;
using Torderel.Irw.Kernel;
using System.Windows.Forms;

#endregion

namespace Torderel.Irw.SystemComponents.AppFrame.Diagnostics
{
    [WorkItem("Torderel.Irw.AppFrame.Diagnostics.DiagnosticsTraceListenerWorkItem", GlobalSingleton = true)]
    public sealed class DiagnosticsTraceListenerWorkItem : ApplicationWorkItemBase
    {
        #region Fields

        private TraceListenerForm traceListenerForm;

        #endregion Fields

        #region Overrides

        protected override void OnRunStarted()
        {
            base.OnRunStarted();

            if (this.traceListenerForm == null)
            {
                this.traceListenerForm = new TraceListenerForm(this);
                this.traceListenerForm.FormClosed += OnTraceListenerFormClosed;
                this.traceListenerForm.Show();
                this.traceListenerForm.Activate();
            }
            else
            {
                this.traceListenerForm.Activate();
            }
        }

        private void OnTraceListenerFormClosed(object sender, FormClosedEventArgs e)
        {
            // Skipped when the work item is already terminated, so Terminate is not called a
            // second time.
            if (this.Status != WorkItemStatus.Terminated)
            {
                this.Terminate();
            }
        }

        #endregion Overrides
    }
}
