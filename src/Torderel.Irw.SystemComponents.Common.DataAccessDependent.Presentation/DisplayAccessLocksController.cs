/*
 * Lets the view ask for its own closing: OnClose raises RequestClose, which is published on the
 * close topic to subscribers within the work item scope.
 */
using System;
using Torderel.Irw.Kernel;

namespace Torderel.Irw.SystemComponents.Common.DataAccessDependent.Presentation
{
    public sealed class DisplayAccessLocksController: ControllerBase
    {
        #region Public events

        /// <summary>
        /// Mit Hilfe dieses Events wird die Shellview 
        /// </summary>
        [Torderel.Framework.EventModel.EventPublication("topic://Torderel.Irw.SystemComponents.Common.DataAccessDependent.SmartParts.RequestClose", Torderel.Framework.EventModel.PublicationScope.WorkItem)]
        public event EventHandler RequestClose;

        #endregion
       
        /// <summary>
        /// Close this smart part
        /// </summary>
        public void OnClose()
        {
            // Raised only when at least one handler is attached; with none, closing does nothing.
            if (RequestClose != null)
            {
                RequestClose(this, EventArgs.Empty);
            }
        }
    }
}
