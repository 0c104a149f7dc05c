/*
 * Shows an info dialog as a work item: on start it checks that a default workspace key is set,
 * creates an SDI workspace, publishes the global GetTempDir event with an empty string, then
 * creates, registers and shows the info smart part. Both the OK and the Cancel topic only close
 * the shell, so the dialog saves nothing.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using Torderel.Framework.Diagnostics;
using Torderel.Framework.EventModel;
using Torderel.Framework.PresentationModel;
using Torderel.Framework.ServiceModel;
using Torderel.Framework.WorkItemModel;
using Torderel.Framework.PresentationModel.SmartParts;
using Torderel.Framework.PresentationModel.Workspaces;
using Torderel.Irw.BusinessComponents.RWTelemodulPro.Common.Interface;
using Torderel.Irw.Kernel;
using Torderel.Framework.ObjectBuilder;

namespace Torderel.Irw.BusinessComponents.RWTelemodulPro.Common.Workflow
{
	/// <summary>
	/// Implements IEricInfoWorkItem and exposes TempDir as a read/write property backed by a field.
	/// The work item's only state is its workspace, its smart part and that field.
	/// </summary>
	[WorkItem("Torderel.Irw.BusinessComponents.RWTelemodulPro.Common.EricInfoWorkItem")]
	public class EricInfoWorkItem : WorkItemBase, IEricInfoWorkItem
	{
		private string tempDir;

		private IWorkspace workspace;

		private ISmartPart ericInfoSmartPart;

		private IWorkspaceManager workspaceManager;

		private IPresentationManager presentationManager;

		private ISmartPartManager smartpartManager;

		public string TempDir
		{
			get
			{
				return tempDir;
			}
			set
			{
				tempDir = value;
			}
		}

		[InjectionConstructor()]
		public EricInfoWorkItem([ServiceDependency()] IWorkspaceManager workspaceManager, [ServiceDependency()] IPresentationManager presentationManager, [ServiceDependency()] ISmartPartManager smartpartManager)
		{
			this.workspaceManager = workspaceManager;
			this.presentationManager = presentationManager;
			this.smartpartManager = smartpartManager;
		}

		/// <summary>
		/// The smart part reference is cleared only on an explicit dispose that has not already
		/// happened. The base dispose runs in every case.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if (disposing && !base.IsDisposed)
			{
				ericInfoSmartPart = null;
			}
			base.Dispose(disposing);
		}

		protected override void OnRunStarted()
		{
			base.OnRunStarted();
			RunEricInfo();
		}

		protected override void OnTerminated()
		{
			Tracer.Information(TraceCategories.Default, "EricInfoWorkItem: OnTerminated");
			base.OnTerminated();
		}

		private void RunEricInfo()
		{
			Tracer.Information(TraceCategories.Default, "EricInfoWorkItem: RunEricInfo");
			// Throws before anything is created when the default workspace key is empty, so no
			// workspace is left open.
			if (base.DefaultWorkspaceKey.Length == 0)
			{
				throw new DefaultWorkspaceKeyEmptyException(Resource.EricInfoWorkItem_RunEricInfo_RunEricInfoWorkItem);
			}
			workspace = workspaceManager.AddNewWorkspace("Torderel.Irw.BusinessComponents.RWTelemodulPro.Common.InternalShares.EricInfoWorkspace", "Torderel.Framework.PresentationModel.Workspaces.SdiWorkspace", this);
			// A null workspace aborts the run before the event is published or the smart part is
			// created.
			if (workspace == null)
			{
				throw new DefaultWorkspaceKeyNotExistsException();
			}
			// Published with an empty payload after the workspace exists and before the smart part
			// is created.
			GetTempDir(this, new DataEventArgs<string>(string.Empty));
			ericInfoSmartPart = base.SmartPartManager.AddNewSmartPart("Torderel.Irw.BusinessComponents.RWTelemodulPro.Common.InternalShares.EricInfoSmartPart", "Torderel.Irw.BusinessComponents.RWTelemodulPro.Common.InternalShares.EricInfoSmartPart", this);
			base.RegisterTerminatingResponsibleItems(workspace, ericInfoSmartPart);
			workspace.Show(ericInfoSmartPart);
		}

		[EventSubscription("topic://Torderel.Irw.BusinessComponents.RWTelemodulPro.Common.InternalShares.ButtonAbbrechenClicked")]
		public void OnButtonAbbrechenClicked(object sender, EventArgs e)
		{
			presentationManager.CloseShell(workspace as IShellWorkspace);
		}

		[EventSubscription("topic://Torderel.Irw.BusinessComponents.RWTelemodulPro.Common.InternalShares.ExtendedButtonOkClicked")]
		public void OnExtendedButtonOkClicked(object sender, EventArgs e)
		{
			presentationManager.CloseShell(workspace as IShellWorkspace);
		}

		/// <summary>
		/// Published with global scope, so handlers outside this work item's hierarchy can receive
		/// it.
		/// </summary>
		[EventPublication("topic://Torderel.Irw.BusinessComponents.RWTelemodulPro.Common.Interface.EventConstants.GetTempDir", PublicationScope.Global)]
		public event EventHandler<DataEventArgs<string>> GetTempDir;
	}
}
