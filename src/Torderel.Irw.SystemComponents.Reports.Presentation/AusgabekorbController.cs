/*
 * Controller for the Ausgabekorb dialog. It adds no behavior beyond ControllerBase, and its
 * Dispose override only reads IsDisposed when disposing before handing off to the base class.
 */
using Torderel.Framework.Diagnostics.RealTimeTracing;
using Torderel.Framework.Windows.Forms;
using Torderel.Irw.Kernel;
using Torderel.Irw.SystemComponents.Reports.Kernel;
using Torderel.Framework.PresentationModel.SmartParts;
using System.Windows.Forms;
using Torderel.Framework.SettingsModel;
using Torderel.Framework.EventModel;
using Torderel.Framework.WorkItemModel;
using Torderel.Framework.PresentationModel;

namespace Torderel.Irw.SystemComponents.Reports.Presentation
{
    public class AusgabekorbController : ControllerBase
    {
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                bool isDisposed = this.IsDisposed;
            }
            // The base Dispose runs on both the disposing and the finalizing path, whichever way
            // this override was reached.
            base.Dispose(disposing);
        }
    }
}
