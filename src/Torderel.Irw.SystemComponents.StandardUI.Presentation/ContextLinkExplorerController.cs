/*
 * Republishes a link click as a work-item-scoped event carrying the clicked action key, and holds
 * the current context-link page injected as shared state. Disposing drops all subscribers.
 */
using System;
using Torderel.Framework.EventModel;
using Torderel.Framework.StateModel;
using Torderel.Irw.SystemComponents.StandardUI.Interface;
using Torderel.Irw.Kernel;

namespace Torderel.Irw.SystemComponents.StandardUI.Presentation
{
    public class ContextLinkExplorerController : ControllerBase
    {
        [EventPublication("topic://Torderel.Irw.SystemComponents.StandardUI.InternalShares.ContextLinkExplorer.BeforeActionExecuted", PublicationScope.WorkItem)]
        public event EventHandler<DataEventArgs<String>> BeforeActionExecuted;

        public void NotifyBeforeActionExecuted(String actionKey)
        {
            // The local copy keeps the null check and the call on the same delegate, even if
            // subscribers change in between.
            var handler = BeforeActionExecuted;

            if (handler != null)
            {
                handler(this, new DataEventArgs<String>(actionKey));
            }
        }

        [State("Torderel.Irw.SystemComponents.StandardUI.InternalShares.ContextLinkPage")]
        public IContextLinkPage Page { get; set; }

        protected override void Dispose(Boolean disposing)
        {
            if (disposing)
            {
                // Clears the subscriber list so later notifications reach no one.
                BeforeActionExecuted = null;
            }
            base.Dispose(disposing);
        }
    }
}
