using Torderel.Framework.Diagnostics;
using Torderel.Framework.PresentationModel.SmartParts;
using Torderel.Framework.PresentationModel.Workspaces;
using Torderel.Framework.WorkItemModel;
using Torderel.Irw.Kernel;

namespace Torderel.Irw.SystemComponents.Reports.Workflow
{
	[WorkItem("Torderel.Irw.SystemComponents.Reports.PrintReportsWorkItem")]
	public class PrintReportsWorkItem : WorkItemBase
	{
		private ISmartPart printSmartPart;
		private IWorkspace workspace;

		/// <summary>
		/// Zu diesem Zeitpunkt kann im Gegensatz zum Konstruktor auch Services geholt, neue Workitems angelegt, neue SmartParts adden, ValueChanged erstellen ...
		///  </summary>
		protected override void OnRunStarted()
		{
			// The base run-start logic comes first so workspaces and services are available before
			// RunPrint looks up the default workspace.
			base.OnRunStarted();
			RunPrint();
		}

		private void RunPrint()
		{
			// An empty key is rejected before the lookup, so a missing configuration gets its own
			// error instead of a failed lookup.
			if (DefaultWorkspaceKey.Length == 0)
			{
				throw new DefaultWorkspaceKeyEmptyException("RunPrintWorkItem");
			}

			workspace = Workspaces.Get(DefaultWorkspaceKey);
			// A key that is set but names no registered workspace fails here, so later steps can
			// rely on workspace being non-null.
			if (workspace == null)
			{
				throw new DefaultWorkspaceKeyNotExistsException();
			}
		}
	}
}
