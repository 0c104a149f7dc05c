/*
 * Opens the IAM diagnostics form when this work item runs and ties the form's lifetime to the work
 * item. The first run creates, shows and activates the form, and later runs only activate that
 * same form. Closing the form terminates the work item.
 */
using System.Windows.Forms;

using Torderel.Framework.WorkItemModel;
using Torderel.Irw.Kernel;

namespace Torderel.Irw.SystemComponents.AppFrame.Diagnostics
{
    /// <summary>
    /// WorkItem for Diagnostics for IAM - Hold on one Form
    /// </summary>
    [WorkItem("Torderel.Irw.AppFrame.Diagnostics.DiagnosticsIAMWorkItem", GlobalSingleton = true)]
    public sealed class DiagnosticsIamWorkItem : ApplicationWorkItemBase
    {
        #region Fields
        private IamForm iamForm;

        #endregion 

        #region WorkItem-Methods
        /// <summary>
        /// When the WorkItem is started, the form must be called
        /// </summary>
        protected override void OnRunStarted()
        {
            base.OnRunStarted();
            if (iamForm == null)
            {
                iamForm = new IamForm(this);
                iamForm.FormClosed += OnIamFormClosed;
                iamForm.Show();
                iamForm.Activate();
            }
            else
            {
                iamForm.Activate();
            }
        }

        private void OnIamFormClosed(object sender, FormClosedEventArgs e)
        {
            // Skipped when the close was itself caused by termination, which closes the form
            // through its Terminated handler, so Terminate is not entered a second time.
            if (Status != WorkItemStatus.Terminating)
            {
                Terminate();
            }
        }
        #endregion
    }
}
