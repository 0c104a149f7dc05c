/*
 * Handles request events raised by the DPV dialog control and reports through e.fOK whether each
 * request is accepted. The three entry points all forward to one private Request method. Each
 * passes either a controller callback or an execute callback, the latter with a parent work item.
 * For an init request, Request configures the control. For single or full delete requests, it
 * builds a DatapathEventArgs holding the entry's booking number. Those args go to the controller
 * callback when one is given; otherwise they go to the execute callback, and any service errors
 * are shown through the work item.
 */
using AxDPVDIALOGLib;
using DPVDIALOGLib;
using Torderel.Framework.Diagnostics;
using Torderel.Framework.PresentationModel;
using Torderel.Irw.BusinessComponents.RWTelemodulPro.Common.Interface;
using Torderel.Irw.Kernel;

namespace Torderel.Irw.BusinessComponents.RWTelemodulPro.Common.Presentation
{
    /// <summary>
    /// Stellt Methoden zur Integration der in der Access-Datenbank existierenden DPV-Tabellen für den Datevkonferenzdialog
    /// zur Verfügung. 
    /// </summary>
    internal class DPVDialogHelper
    {
        /// <param name="axDPVDialog">Der DPV Dialog.</param>
        /// <param name="e">Ereignisparameter.</param>
        /// <param name="readOnlyDPV">Readonly</param>
        private static void Request(AxDPVDialog axDPVDialog, _DDPVDialogEvents_RequestEvent e, OnDpvRequestControllerEvent onControllerEvent, OnDpvRequestExecute onRequestExecute, UIWorkItem parentWorkItem, bool readOnlyDPV)
        {
            Guard.ArgumentNotNull(axDPVDialog, "axDPVDialog");
            Guard.ArgumentNotNull(e, "e");

            // Only the two delete cases set flags on these args; the init case just configures the
            // control.
            var dpvEventArgs = new DatapathEventArgs();
            switch (e.lEvent)
            {
		        // Init switches the control to input mode and disables the init-dialog action;
		        // read-only mode also disables the DPV_ACT_DISABLE action.
		        case (int)DPVD_Request.DPVDR_INIT:
	                axDPVDialog.WorkMode = DPVD_WorkMode.DPVDW_INPUT;
                    axDPVDialog.ActionEnable((int)DPVD_Action.DPV_ACT_INIT_DIALOG, false);
                    if(readOnlyDPV)
                        axDPVDialog.ActionEnable((int)DPVD_Action.DPV_ACT_DISABLE, false);
                    break;
                case (int)DPVD_Request.DPVDR_DELETESINGLE:
                    dpvEventArgs.CheckForDeleteDatapath = true;
                    break;
                case (int)DPVD_Request.DPVDR_DELETEALL:
                    // Delete-all sets both delete flags through a chained assignment.
                    dpvEventArgs.DeleteDatapath = dpvEventArgs.DeleteLeistungsuebersicht = true;
                    break;
            }

            string currentDatapath = null;
            // Because of the && order, the control is asked for the booking number only when the
            // flags pass. That number belongs to the entry in e.lParam and is read with 100 as the
            // length argument.
            if (dpvEventArgs.HasValidFlags() && axDPVDialog.EntryTextInfo((int)DPVD_TextInfo.DPV_TI_BUCHUNGSNR, 100, e.lParam, ref currentDatapath))
            {
                dpvEventArgs.Datapath = currentDatapath;
                if (dpvEventArgs.IsValid())
                {
                    // The controller callback decides here: it may set Cancel, and fOK reports the
                    // opposite back to the dialog.
                    if (onControllerEvent != null)
                    {
                        onControllerEvent(dpvEventArgs);
                        e.fOK = !dpvEventArgs.Cancel;
                    }
                    else if (parentWorkItem != null)
                    {
                        // Without an execute callback, result stays null and fOK becomes false.
                        ServiceResultValueErrorContainerBase<bool> result = null;
                        if (onRequestExecute != null)
                        {
                            result = onRequestExecute(dpvEventArgs);
                        }

                        // Acceptance needs a result with no errors and a true Value; for example,
                        // Value true with one error gives false.
                        e.fOK = result != null && result.ErrorContainer.Count == 0 && result.Value;

                        if (result != null && result.ErrorContainer.Count > 0)
                        {
                            // Both services are resolved from the parent work item, which is also
                            // passed as the owner when the messages are shown.
                            var messageManager = parentWorkItem.Services.Get<global::Torderel.Framework.Messages.IMessageManager>();
                            var messageMapper = parentWorkItem.Services.Get<global::Torderel.Framework.Validation.IValidationMessageMapper>();

                            var decimalConvertionErrors = messageMapper.ConvertToMessageCollection(result.ErrorContainer);
                            messageManager.Show(parentWorkItem, decimalConvertionErrors);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Verarbeitet ein RequestEvent der DPV-Box, um DPV-Tabellen zu speichern etc.
        /// </summary>
        /// <param name="axDPVDialog">Der DPV Dialog.</param>
        /// <param name="e">Ereignisparameter.</param>
        /// <param name="onControllerEvent">Die Funktion wird aufgerufen, wenn ein DPV-Request hereinkommt.</param>
        /// <param name="readOnlyDPV">Readonly</param>
        internal static void RequestEvent(AxDPVDialog axDPVDialog, _DDPVDialogEvents_RequestEvent e, OnDpvRequestControllerEvent onControllerEvent, bool readOnlyDPV)
        {
            // No execute callback or work item is passed, so only the controller path can run.
            Request(axDPVDialog, e, onControllerEvent, null, null, readOnlyDPV);
        }

        /// <summary>
        /// Verarbeitet ein RequestEvent der DPV-Box, um DPV-Tabellen zu speichern etc.
        /// </summary>
        /// <param name="axDPVDialog">Der DPV Dialog.</param>
        /// <param name="e">Ereignisparameter.</param>
        /// <param name="onControllerEvent">Die Funktion wird aufgerufen, wenn ein DPV-Request hereinkommt.</param>
        internal static void RequestEvent(AxDPVDialog axDPVDialog, _DDPVDialogEvents_RequestEvent e, OnDpvRequestControllerEvent onControllerEvent)
        {
            Request(axDPVDialog, e, onControllerEvent, null, null, false);
        }

        /// <summary>
        /// Verarbeitet ein RequestEvent der DPV-Box, um DPV-Tabellen zu speichern etc.
        /// </summary>
        /// <param name="axDPVDialog">Der DPV Dialog.</param>
        /// <param name="e">Ereignisparameter.</param>
        internal static void RequestExecute(AxDPVDialog axDPVDialog, _DDPVDialogEvents_RequestEvent e, OnDpvRequestExecute onRequestExecute, UIWorkItem parentWorkItem)
        {
            // With no controller callback, Request takes the work-item path; a null parentWorkItem
            // leaves e.fOK unchanged.
            Request(axDPVDialog, e, null, onRequestExecute, parentWorkItem, false);
        }

        /// <summary>
        /// Setting Cancel on the args makes Request reject the request.
        /// </summary>
        internal delegate void OnDpvRequestControllerEvent(DatapathEventArgs e);

        /// <summary>
        /// The returned Value and ErrorContainer decide e.fOK and whether messages are shown.
        /// </summary>
        internal delegate ServiceResultValueErrorContainerBase<bool> OnDpvRequestExecute(DatapathEventArgs dpvParam);
    }
}
