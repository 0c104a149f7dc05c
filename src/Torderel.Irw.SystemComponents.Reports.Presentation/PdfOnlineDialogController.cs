/*
 * Holds the state of a PDF online dialog: a flag that hides its cancel button, bound through the
 * State attribute to a view key, and an e-mail address.
 */
using Torderel.Framework.StateModel;
using Torderel.Irw.Kernel;

namespace Torderel.Irw.SystemComponents.Reports.Presentation
{
    public class PdfOnlineDialogController: ControllerBase
    {
        protected override void Dispose(bool disposing)
        {
            base.Dispose(disposing);
        }

        [State("Torderel.Irw.SystemComponents.Reports.Presentation.PdfOnlineDialogView.HideCancelButton")]
        public bool HideCancelButton { get; set; }

        public string EMail { get; set; }
    }
}
