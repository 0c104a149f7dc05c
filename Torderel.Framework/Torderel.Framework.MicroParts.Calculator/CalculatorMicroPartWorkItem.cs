/*
 * Ties a calculator window to the work item's run. Starting the run creates and shows the form,
 * each result taken in it is republished as a global event, and closing the form ends the work
 * item. Termination unhooks, closes and disposes the form.
 */
using System;
using System.Windows.Forms;
using Torderel.Framework.EventModel;
using Torderel.Framework.WorkItemModel;

namespace Torderel.Framework.MicroParts.Calculator
{
    /// <summary>
    ///     The work item of the calculator micro part: it shows the calculator window while it runs, publishes the
    ///     result the user takes and ends when the window closes.
    /// </summary>
    [WorkItem("Torderel.Framework.MicroParts.Calculator.CalculatorWorkItem")]
    public class CalculatorMicroPartWorkItem : WorkItem, ICalculatorWorkItem
    {
        private CalculatorForm form;

        /// <summary>Raised when the user takes the calculator's result.</summary>
        [EventPublication("topic://CalculatorResultAvailable", PublicationScope.Global)]
        public event EventHandler<CalculatorEventArgs> CalculatorResultAvailable;

        /// <inheritdoc />
        public void BringToFront()
        {
            if (this.form != null && !this.form.IsDisposed)
            {
                this.form.Activate();
            }
        }

        /// <inheritdoc />
        protected override void OnRunStarted()
        {
            this.form = new CalculatorForm();
            this.form.ResultTaken += this.OnResultTaken;
            this.form.FormClosed += this.OnFormClosed;
            // Form.ActiveForm is null when no form of the application is active, and then the
            // calculator shows without an owner.
            this.form.Show(Form.ActiveForm);
            base.OnRunStarted();
        }

        /// <inheritdoc />
        protected override void OnTerminated()
        {
            if (this.form != null)
            {
                // Unhooking FormClosed before Close keeps OnFormClosed from running during
                // termination and calling Terminate and Dispose again.
                this.form.FormClosed -= this.OnFormClosed;
                this.form.ResultTaken -= this.OnResultTaken;
                this.form.Close();
                this.form.Dispose();
                this.form = null;
            }

            base.OnTerminated();
        }

        private void OnResultTaken(object sender, CalculatorEventArgs e)
        {
            // Copying the handler first means a subscriber leaving between the null check and the
            // call cannot cause a null call.
            EventHandler<CalculatorEventArgs> handler = this.CalculatorResultAvailable;
            if (handler != null)
            {
                handler(this, e);
            }
        }

        private void OnFormClosed(object sender, FormClosedEventArgs e)
        {
            // Reached when the user closes the window; Terminate runs only if the work item has
            // not already ended.
            if (this.Status != WorkItemStatus.Terminated)
            {
                this.Terminate();
            }

            this.Dispose();
        }
    }
}
