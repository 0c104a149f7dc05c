using System;
using Torderel.Framework.EventModel;
using Torderel.Framework.WorkItemModel;
using Torderel.Irw.Kernel;

namespace Torderel.Irw.BusinessComponents.RWTelemodulPro.Common.Presentation
{
	public class EricInfoController : ControllerBase
	{
		/// <summary>
		/// Publication is scoped to the work item.
		/// </summary>
		[EventPublication("topic://Torderel.Irw.BusinessComponents.RWTelemodulPro.Common.InternalShares.ExtendedButtonOkClicked", PublicationScope.WorkItem)]
		public event EventHandler<EventArgs> ExtendedButtonOkClicked;

		[EventPublication("topic://Torderel.Irw.BusinessComponents.RWTelemodulPro.Common.InternalShares.ButtonAbbrechenClicked", PublicationScope.WorkItem)]
		public event EventHandler<EventArgs> ButtonAbbrechenClicked;

		protected override void Dispose(bool disposing)
		{
			base.Dispose(disposing);
		}

		internal void BroadcastButtonOk(EventArgs e)
		{
			// Publishing is skipped once the work item is terminating, so subscribers in a context
			// being torn down never receive the click.
			if (((WorkItem)base.WorkItem).Status != WorkItemStatus.Terminating)
			{
				// The event is raised without a null check, so it relies on a subscriber having
				// been wired to the topic.
				this.ExtendedButtonOkClicked(base.WorkItem, e);
			}
		}

		internal void BroadcastButtonAbbrechen(EventArgs e)
		{
			if (((WorkItem)base.WorkItem).Status != WorkItemStatus.Terminating)
			{
				this.ButtonAbbrechenClicked(base.WorkItem, e);
			}
		}
	}
}
