using Torderel.Irw.Kernel;
using Torderel.Framework.WorkItemModel;

namespace Torderel.Irw.SystemComponents.AppFrame.Diagnostics {
    [WorkItem("Torderel.Irw.AppFrame.Diagnostics.DiagnosticsPerformanceWorkItem",
        GlobalSingleton = true)]
    public sealed class DiagnosticsPerformanceWorkItem : ApplicationWorkItemBase {
        private PerformanceForm performanceForm;

        /// <summary>
        /// Called when the run is first started. In this method you should define other work items and services, add the
        /// current work item to a parent work item collection and add models and services 
        /// to the current work item's Services, Events, Commands, Editors and other 
        /// collections. Handlers for handled events, commands and presenters should also be added.
        /// </summary>       
        protected override void OnRunStarted() {            
            base.OnRunStarted();

            // The form is created only once per run; a repeated start just brings the open window
            // to the front.
            if (performanceForm == null) {
                performanceForm = new PerformanceForm(this);
                // The handler is attached before Show so a close is always observed, even when it
                // happens immediately.
                performanceForm.FormClosed += OnPerformanceFormClosed;
                performanceForm.Show();
                performanceForm.Activate();
            } else {
                performanceForm.Activate();
            }                        
        }

        /// <summary>
        /// Called if the PerformanceForm is closed.
        /// </summary>
        /// <param name="sender">The PerformanceForm.</param>
        /// <param name="e">The FormClosedEventArgs.</param>
        private void OnPerformanceFormClosed(object sender, System.Windows.Forms.FormClosedEventArgs e) {
            // The status check keeps Terminate from running twice when the work item is already
            // terminated and its closing form raises this event.
            if (this.Status != WorkItemStatus.Terminated) {
                this.Terminate();
            }            
        }
    }
}
