using System;
using Torderel.Framework.EventModel;
using Torderel.Framework.WorkItemModel;
using Torderel.Irw.Kernel;

namespace Torderel.Irw.BusinessComponents.RWTelemodulPro.Common.Presentation
{
    /// <summary>
    /// Controller of the PIN dialog: hands the entered PIN and the closing button to the work
    /// item that opened the dialog (it accepts only events sent by itself).
    /// </summary>
    public class TmPinDialogController : ControllerBase
    {
        /// <summary>
        /// The PIN entered for the signature.
        /// </summary>
        [EventPublication("topic://Torderel.Irw.BusinessComponents.RWTelemodulPro.Common.Interface.EventConstants.PinDialogPinEntered", PublicationScope.WorkItem)]
        public event EventHandler<DataEventArgs<string>> PinEntered;

        /// <summary>
        /// The dialog was confirmed.
        /// </summary>
        [EventPublication("topic://Torderel.Irw.BusinessComponents.RWTelemodulPro.Common.Interface.EventConstants.PinDialogOkButtonClicked", PublicationScope.WorkItem)]
        public event EventHandler<DataEventArgs<string>> OkButtonClicked;

        /// <summary>
        /// The dialog was cancelled.
        /// </summary>
        [EventPublication("topic://Torderel.Irw.BusinessComponents.RWTelemodulPro.Common.Interface.EventConstants.PinDialogCancelButtonClicked", PublicationScope.WorkItem)]
        public event EventHandler<DataEventArgs<string>> CancelButtonClicked;

        /// <summary>
        /// Publishes the PIN, then the confirmation, which closes the dialog.
        /// </summary>
        internal void BroadcastOk(string pin)
        {
            if (this.WorkItem.Status != WorkItemStatus.Terminated)
            {
                this.PinEntered(this.WorkItem, new DataEventArgs<string>(pin));
                this.OkButtonClicked(this.WorkItem, new DataEventArgs<string>(string.Empty));
            }
        }

        /// <summary>
        /// Publishes the cancellation, which closes the dialog without a PIN.
        /// </summary>
        internal void BroadcastCancel()
        {
            if (this.WorkItem.Status != WorkItemStatus.Terminated)
            {
                this.CancelButtonClicked(this.WorkItem, new DataEventArgs<string>(string.Empty));
            }
        }
    }
}
