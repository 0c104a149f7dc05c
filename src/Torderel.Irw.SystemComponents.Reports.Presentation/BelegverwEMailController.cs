/*
 * Controller that carries one EMail string; apart from that auto-property it only forwards
 * disposal to ControllerBase.
 */
using Torderel.Framework.Diagnostics.RealTimeTracing;
using Torderel.Framework.Windows.Forms;
using Torderel.Irw.Kernel;
using Torderel.Irw.SystemComponents.Reports.Kernel;

namespace Torderel.Irw.SystemComponents.Reports.Presentation
{
    public class BelegverwEMailController : ControllerBase
    {
        #region Properties

        /// <summary>
        /// Stored exactly as given, with no validation; null or empty values are accepted.
        /// </summary>
        public string EMail
        {
            get;
            set;
        }

        #endregion

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                bool isDisposed = this.IsDisposed;
            }
            base.Dispose(disposing);
        }
    }
}
