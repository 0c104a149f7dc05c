/*
 * Connects the shared calculator work item to the form the user was working in. On each run it
 * remembers the active form and its focused control, starts the calculator the first time, and
 * brings it to front on later runs. Results arrive on the CalculatorResultAvailable topic and are
 * pasted back only when they come from the calculator or one of its items. Disposal of the
 * calculator terminates this work item, and every attempt to activate the calculator is cancelled.
 */
using System;
using System.ComponentModel;
using System.Globalization;
using System.Windows.Forms;
using Torderel.Framework.ActionModel;
using Torderel.Framework.Diagnostics;
using Torderel.Framework.Diagnostics.RealTimeTracing;
using Torderel.Framework.EventModel;
using Torderel.Framework.MicroParts.Calculator;
using Torderel.Framework.ServiceModel;
using Torderel.Framework.WorkItemModel;
using Torderel.Framework.Windows.Controls;
using Torderel.Irw.Kernel;
using Torderel.Irw.Windows.Forms.ViewBinding;

namespace Torderel.Irw.SystemComponents.AppFrame.Workflow
{

    /// <summary>
    /// This work item run the calculator from torderel framework.
    /// </summary>
    [WorkItem("Torderel.Irw.AppFrame.CalculatorWorkItem", GlobalSingleton = true)]
    public sealed class CalculatorWorkItem : ApplicationWorkItemBase
    {
        private readonly IWorkItemManager workItemManager;
        /// <summary>
        /// Set by the first run that obtains it; later runs call BringToFront instead of requesting
        /// a new one.
        /// </summary>
        private ICalculatorWorkItem calculatorWorkItem;
        private Form currentForm;
        /// <summary>
        /// Focused control of currentForm at run start; a result is pasted only if this is an
        /// editable TextBox inside a numeric ExtendedTextBox.
        /// </summary>
        private Control currentFormActiveControl;

        public CalculatorWorkItem([ServiceDependency] IWorkItemManager workItemManager)
        {
            this.workItemManager = workItemManager;
        }

        #region overrides

        protected override void OnRunStarted()
        {
            // Drops the handler and references from the previous run, so only the newest form is
            // tracked.
            if (currentForm != null)
            {
                currentForm.Closed -= OnCurrentFormClosed;

                currentForm = null;
                currentFormActiveControl = null;
            }

            currentForm = Form.ActiveForm;

            if (currentForm != null)
            {
                // Removing before adding keeps a single subscription when the same form is
                // captured on two runs.
                currentForm.Closed -= OnCurrentFormClosed;
                currentForm.Closed += OnCurrentFormClosed;

                currentFormActiveControl = UserControlBase.FindFocusedControl(currentForm);
            }

            if (calculatorWorkItem == null)
            {
                calculatorWorkItem = workItemManager.GetWorkItem(this, typeof(ICalculatorWorkItem)) as ICalculatorWorkItem;

                if (calculatorWorkItem != null)
                {
                    // Events are wired only when the calculator is a WorkItem; the remove-then-add
                    // pairs prevent duplicate handlers.
                    var workItem = calculatorWorkItem as WorkItem;
                    if (workItem != null)
                    {
                        workItem.Disposed -= OnCalculatorWorkItemDisposed;
                        workItem.Activating -= OnCalculatorWorkItemActivating;
                        workItem.Disposed += OnCalculatorWorkItemDisposed;
                        workItem.Activating += OnCalculatorWorkItemActivating;
                    }

                    calculatorWorkItem.Run();
                }
            
            }
            else
            {
                calculatorWorkItem.BringToFront();
            }

            // The base call comes after the calculator is started or brought to front.
            base.OnRunStarted();
        }

        /// <summary>
        /// Only detaches itself from the closed form; the stored form and control references stay
        /// until the next run or termination.
        /// </summary>
        private void OnCurrentFormClosed(object sender, EventArgs e)
        {
            var form = sender as Form;
            if (form != null)
            {
                form.Closed -= OnCurrentFormClosed;
            }
        }

        protected override void OnTerminated()
        {
            // Clears the captured form so that a later result has no target left.
            if (currentForm != null)
            {
                currentForm.Closed -= OnCurrentFormClosed;

                currentForm = null;
                currentFormActiveControl = null;
            }

            var workItem = calculatorWorkItem as WorkItem;
            if (workItem != null)
            {
                workItem.Disposed -= OnCalculatorWorkItemDisposed;
                workItem.Activating -= OnCalculatorWorkItemActivating;
            }

            base.OnTerminated();
        }

        /// <summary>
        /// Ends this work item together with the calculator; the status check avoids calling
        /// Terminate when this work item has already terminated.
        /// </summary>
        private void OnCalculatorWorkItemDisposed(object sender, EventArgs e)
        {
            if (Status != WorkItemStatus.Terminated)
            {
                Terminate();
            }
        }

        /// <summary>
        /// Cancels every activation attempt of the calculator work item.
        /// </summary>
        private static void OnCalculatorWorkItemActivating(object sender, CancelEventArgs e)
        {
            e.Cancel = true;
        }

        /// <summary>
        /// Writes only into a selectable, non-read-only TextBox whose parent is a numeric
        /// ExtendedTextBox; other targets get nothing. Example: with a culture that uses a period
        /// as decimal separator, result "12.5" and an empty format string gives "12.50".
        /// </summary>
        private void TakeCalculatorResult(string result)
        {
            if (!string.IsNullOrEmpty(result))
            {
                var textBoxControl = currentFormActiveControl as TextBox;
                if ((textBoxControl != null) && textBoxControl.CanSelect && !textBoxControl.ReadOnly)
                {
                    var extendedBox = textBoxControl.Parent as ExtendedTextBox;
                    if ((extendedBox != null) && (extendedBox.TorderelFormatType == FormatType.Numeric))
                    {
                        var formatString = extendedBox.FormatString;
                        if (string.IsNullOrEmpty(formatString))
                        {
                            formatString = "0.00";
                        }

                        decimal currencyValue;
                        if (decimal.TryParse(result, out currencyValue))
                        {
                            // If parsing fails, the raw result text is pasted without formatting.
                            result = currencyValue.ToString(formatString, CultureInfo.CurrentCulture);
                        }

                        // The whole text is replaced by selecting it and pasting through the
                        // clipboard, so the user's clipboard ends up holding the result.
                        textBoxControl.SelectAll();
                        Clipboard.SetText(result);
                        textBoxControl.Paste();
                        extendedBox.Refresh();
                    }
                }
            }
        }

        #endregion

        #region Event subscribers

        [EventSubscription("topic://CalculatorResultAvailable", ThreadOption.UserInterface)]
        public void OnCalculatorResult(object sender, CalculatorEventArgs e)
        {
            // evaluate if the WorkItem has been terminated or disposed
            // if these conditions are not fulfilled this WorkItem can handle the event
            var workItem = calculatorWorkItem as WorkItem;
            // Ignores results once either work item has terminated, when no calculator exists, or
            // when the event arguments are null.
            if ((Status != WorkItemStatus.Terminated) && (workItem != null) && (workItem.Status != WorkItemStatus.Terminated) && (e != null))
            {
                // Accepts the event only from the calculator itself or from an object in its Items
                // collection; results from other senders are dropped.
                if (workItem.Equals(sender) || workItem.Items.ContainsObject(sender))
                {
                    TakeCalculatorResult(e.CalculationResult);
                }
            }
        }

        #endregion
    }
}
