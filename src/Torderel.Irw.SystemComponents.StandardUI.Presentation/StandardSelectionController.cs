/*
 * Carries a selection dialog's result to subscribers of a published closing event, with the
 * dialog's setup held in a named state entry. Callers set DialogResult, then call
 * OnStandardSelectionDialogClosing, which raises the event with that result.
 */
using System;
using Torderel.Framework.EventModel;
using Torderel.Framework.StateModel;
using Torderel.Irw.Kernel;
using Torderel.Irw.SystemComponents.StandardUI.Interface;

namespace Torderel.Irw.SystemComponents.StandardUI.Presentation
{
	public class StandardSelectionController : ControllerBase
	{
		public StandardSelectionDialogResult DialogResult { get; set; }

		[EventPublication("Torderel.Irw.SystemComponents.StandardUI.StandardSelection.DialogClosing", PublicationScope.WorkItem)]
		public event EventHandler<DataEventArgs<StandardSelectionDialogResult>>
			StandardSelectionDialogClosing;

		protected override void Dispose(bool disposing)
		{
			base.Dispose(disposing);
		}

		[State("Torderel.Irw.SystemComponents.StandardUI.StandardSelectionDialogSetup")]
		public StandardSelectionDialogSetup DialogSetup { get; set; }


		public void OnStandardSelectionDialogClosing()
		{
			// With no subscribers attached, nothing is raised.
			if (StandardSelectionDialogClosing == null)
			{
				return;
			}
			// The event carries whatever DialogResult holds at this moment, so it must be assigned
			// first.
			StandardSelectionDialogClosing(this,
				new DataEventArgs<StandardSelectionDialogResult>(DialogResult));
		}
	}
}
