/*
 * Opens the event topics diagnostics form when this work item runs, and ends the work item when
 * that form closes. The form is built, shown and activated only on the first run. Any later run
 * just activates the existing form, so one window serves every run.
 */
using System.Windows.Forms;

using Torderel.Framework.WorkItemModel;
using Torderel.Irw.Kernel;

namespace Torderel.Irw.SystemComponents.AppFrame.Diagnostics
{
    /// <summary>
    /// WorkItem for Diagnostics for EventTopics - present on one Form
    /// </summary>
     [WorkItem("Torderel.Irw.AppFrame.Diagnostics.DiagnosticsEventTopicsWorkItem", GlobalSingleton = true)]
    public sealed class EventTopicsWorkItem : ApplicationWorkItemBase
    {
        #region Fields
        private EventTopicsForm eventTopicsForm;
        #endregion 

        #region WorkItem-Methods
        /// <summary>
        /// When the WorkItem is started, the form must be called
        /// </summary>
        protected override void OnRunStarted()
        {
            base.OnRunStarted();
            if (eventTopicsForm == null)
            {
                eventTopicsForm = new EventTopicsForm(this);
                eventTopicsForm.FormClosed += OnEventTopicsFormClosed;
                eventTopicsForm.Show();
                eventTopicsForm.Activate();
            }
            else
            {
                eventTopicsForm.Activate();
            }
        }

        private void OnEventTopicsFormClosed(object sender, FormClosedEventArgs e)
        {
            // A close that happens while the work item is already terminating must not call
            // Terminate a second time.
            if (Status != WorkItemStatus.Terminating)
            {
                Terminate();
            }
        }
        #endregion
    }
}
