/*
 * Publishes the password entered in the checker view as an event to child work items when the user
 * finishes the dialog.
 */
using System;

using Torderel.Framework.ActionModel;
using Torderel.Framework.EventModel;
using Torderel.Framework.PresentationModel;
using Torderel.Framework.PresentationModel.SmartParts;
using Torderel.Framework.ServiceModel;
using Torderel.Irw.Kernel;

namespace Torderel.Irw.SystemComponents.StandardUI.Presentation
{
    public class KrPwdPasswortCheckerController : ControllerBase
    {
        /// <summary>
        /// Scope Children limits delivery under this topic to subscribers in child work items.
        /// </summary>
        [EventPublication("Torderel.Irw.SystemComponents.StandardUI.KrPwdPasswortCheckerBeendenClicked", PublicationScope.Children)]

        public event EventHandler<DataEventArgs<String>> KrPwdPasswortCheckerBeendenClicked;

        protected override void Dispose( bool disposing )
        {
            base.Dispose( disposing );
        }

        /// <summary>
        /// Called by the view's button handler. With no subscribers nothing happens; otherwise the
        /// entered text is sent unchanged as event data.
        /// </summary>
        internal void OnPasswortBeendenClicked(String password)
        {
            if (KrPwdPasswortCheckerBeendenClicked != null)
                KrPwdPasswortCheckerBeendenClicked(this, new DataEventArgs<String>(password));
        }
    }
}
