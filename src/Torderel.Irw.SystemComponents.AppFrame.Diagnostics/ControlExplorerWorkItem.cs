namespace Torderel.Irw.SystemComponents.AppFrame.Diagnostics
{
	using System.Windows.Forms;
	using Torderel.Framework.WorkItemModel;
	using Torderel.Irw.Kernel;
	
	/// <summary>
	///     Worker class for control explorer.
	///     Produce a control explorer form to let the user select another form or control.
	/// </summary>
	[WorkItem("Torderel.Irw.AppFrame.Diagnostics.DiagnosticsControlExplorerWorkItem",
		GlobalSingleton = true)]
	public sealed class ControlExplorerWorkItem : ApplicationWorkItemBase
	{
		/// <summary>
		///     a form used to let the user switch between controls on screen
		/// </summary>
		private ControlExplorerForm controlExplorerForm;

		#region Overrides of WorkItemBase
		
		/// <summary>
		///     Called after this <see cref="T:System.Runtime.InteropServices.ComTypes.IRunnableObject" /> is marked as
		///     <see
		///         cref="WorkItemStatus.Running" />
		/// </summary>
		protected override void OnRunStarted()
		{
			base.OnRunStarted();
			
			// The work item is a global singleton, so running it again only brings the existing
			// explorer form to the front.
			if (this.controlExplorerForm == null)
			{
				//// load settings
				LoadSettings();

				this.controlExplorerForm = new ControlExplorerForm(this);
				this.controlExplorerForm.FormClosed +=
					this.OnControlExplorerFormClosed;
				this.controlExplorerForm.Show();
				this.controlExplorerForm.Activate();
			}
			else
			{
				//// if the form is opened: activate it
				this.controlExplorerForm.Activate();
			}
		}
		
		/// <summary>
		///     Terminates this work item when the control explorer form is closed
		/// </summary>
		private void OnControlExplorerFormClosed(
			object sender, FormClosedEventArgs e)
		{
			// The guard avoids a second Terminate when the form closes because the work item
			// itself is already ending.
			if (Status != WorkItemStatus.Terminated)
			{
				Terminate();
			}
		}

		private static void LoadSettings()
		{
			// The settings are loaded once per process into static state, and that state is then
			// shared with the context locks dialog.
			if (!DiagnosticsCockpitWorkItem.SettingsLoaded)
			{
				var diagnosticsSettings = new DiagnosticsSettings();
				diagnosticsSettings.Load();

				DiagnosticsCockpitWorkItem.UseRuntimeObjectExplorer =
					diagnosticsSettings.UseRuntimeObjectExplorer;
			    
                DiagnosticsCockpitWorkItem.SettingsLoaded = true;
			}
		}

		#endregion
	}
}
