/*
 * Carries the values collected by the configuration view out to the work item. The view hands them
 * to BroadcastbtnToApply, which raises ToApplyEvent in work-item publication scope. The Report
 * property is filled from work-item state for the view to read.
 */
using Torderel.Framework.EventModel;
using Torderel.Framework.StateModel;
using Torderel.Framework.WorkItemModel;
using Torderel.Irw.Kernel;
using Torderel.Irw.SystemComponents.IrwDruck.RDL;
using System;
using System.Collections.Generic;

namespace Torderel.Irw.SystemComponents.IrwDruck.Presentation
{
	public class ConfigToolController : ControllerBase
	{
		public ConfigToolController()
		{
		}

		#region Members

		[EventPublication("Torderel.Irw.SystemComponents.IrwDruck.InternalShares.ConfigTool.ToApply", PublicationScope.WorkItem)]
		public event EventHandler<DataEventArgs<IEnumerable<Tuple<string, object>>>> ToApplyEvent;

		#endregion

		public void BroadcastbtnToApply(DataEventArgs<IEnumerable<Tuple<string, object>>> e)
		{
			// Publishing is skipped once the work item is terminated, so a click after shutdown
			// raises nothing.
			if (this.WorkItem.Status != WorkItemStatus.Terminated)
				this.ToApplyEvent( this.WorkItem, e);
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				bool isDisposed = this.IsDisposed;
			}

			base.Dispose(disposing);
		}

		#region Properties

		[State("Torderel.Irw.SystemComponents.IrwDruck.InternalShares.State.Report")]
		public Report Report
		{
			get { return this.mReport; }
			set { this.mReport = value; }
		}
		
		#endregion

		#region Felder

		private Report mReport;
		
		#endregion
	}
}
