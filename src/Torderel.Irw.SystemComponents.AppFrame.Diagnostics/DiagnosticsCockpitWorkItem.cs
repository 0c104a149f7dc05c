/*
 * Backs the diagnostics cockpit. Running the work item builds a docked tool window that hosts the
 * cockpit smart part, or hides one that is already open. OnRunStarted first collects version and
 * build-date text once, because CreateToolWindow uses it for the window caption. It then either
 * recreates the window, loading the persisted settings first, or toggles the existing one.
 * CreateToolWindow attaches its host to the active modal form or to the shell main window, and
 * remembers the modal form so a later run can rebuild once that form is disposed. The public
 * Run*WorkItem methods each look up one diagnostic work item by key and run it; settings are saved
 * again on termination.
 */
using System;
using System.Globalization;
using System.Windows.Forms;
using Torderel.ConfigDB;
using Torderel.Framework.ObjectBuilder;
using Torderel.Framework.PresentationModel;
using Torderel.Framework.PresentationModel.SmartParts;
using Torderel.Framework.PresentationModel.ToolWindows;
using Torderel.Framework.PresentationModel.Workspaces;
using Torderel.Framework.ServiceModel;
using Torderel.Framework.WorkItemModel;
using Torderel.Irw.Kernel;
using Torderel.Irw.SystemComponents.AppFrame.Interface;
using Win32;

namespace Torderel.Irw.SystemComponents.AppFrame.Diagnostics
{
	/// <summary>
	/// Work item for Diagnostics-Cockpit
	/// </summary>
	[WorkItem("Torderel.Irw.AppFrame.Diagnostics.DiagnosticsCockpitWorkItem", GlobalSingleton = true)]
	public sealed class DiagnosticsCockpitWorkItem : ApplicationWorkItemBase, IDiagnosticsCockpitWorkItem
	{
		/// <summary>
		/// Filled lazily by the ConfigDbManager property; stays null until that property is first
		/// read.
		/// </summary>
		private IConfigDBManager configDbManager = null;
		private readonly IExtendedPresentationManager extendedPresentationManager;
		private readonly IToolWindowManager toolWindowManager;
		private readonly IWorkItemManager workItemManager;
		/// <summary>
		/// Creation date and time of the executing assembly file as text, built once by
		/// SetDiagnosticsInfos and appended to the window caption.
		/// </summary>
		private string diagnosticsAssemblyInfo = null;
		/// <summary>
		/// Window returned by the last CreateToolWindow; OnRunStarted resets it to null when it is
		/// found invisible, so the next run builds a new one instead of toggling.
		/// </summary>
		private IToolWindow diagnosticsCockpitToolWindow = null;
		/// <summary>
		/// Text of the form "&lt;ProductVersion&gt; BV&lt;BuildNumber&gt;"; for example, version
		/// 5.1 with build 42 gives "5.1 BV42". Stays null while the component is not found or not
		/// installed.
		/// </summary>
		private string irwBasisVersionInfo = null;
		/// <summary>
		/// Modal form the host was attached to; null when attached to the main window. If it is
		/// disposed, OnRunStarted rebuilds the window.
		/// </summary>
		private Form lastAttachedForm = null;
		/// <summary>
		/// Host created by the latest CreateToolWindow and used there to attach the cockpit to a
		/// form.
		/// </summary>
		private IToolWindowHost toolWindowHost = null;
		private IWorkspace toolWindowWorkspace = null;

		#region Properties

		/// <summary>
		/// Steuerung der Nutzung des RuntimeObjectExplorers für die Diagnostics-Baum-Ansichten
		/// </summary>
		public static bool UseRuntimeObjectExplorer { get; set; }

		/// <summary>
		/// Steuerung, ob die Einstellungen bereits geladen sind, um nicht mehrfach auf die Datei zugreifen zu müssen
		/// </summary>
		public static bool SettingsLoaded { get; set; }

		/// <summary>
		/// ConfigDBManager für Infrastuktur-Informationen
		/// </summary>
		private IConfigDBManager ConfigDbManager
		{
			// The service is looked up again on every read while the result is null, so a service
			// registered later is still picked up.
			get {
				if (configDbManager == null)
				{
					configDbManager = Services.Get<IConfigDBManager>();
				}
 
				return configDbManager; 
			}
		}

		#endregion

		#region Public Methods

		/// <summary>
		/// Button für TraceViewer 
		/// </summary>
		public void RunTraceViewer()
		{
			// The 32-bit Program Files folder is tried first, then the regular one; the first path
			// that exists is launched.
			string rttViewerFullFileName = System.IO.Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ProgramFilesX86), @"TORDEREL\DFL7SDK\v4.0\Bin\RttTraceViewer.exe");
			if (System.IO.File.Exists(rttViewerFullFileName))
			{
				RunTraceViewerExe(rttViewerFullFileName);

				return;
			}

			rttViewerFullFileName = System.IO.Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ProgramFiles), @"TORDEREL\DFL7SDK\v4.0\Bin\RttTraceViewer.exe");
			if (System.IO.File.Exists(rttViewerFullFileName))
			{
				RunTraceViewerExe(rttViewerFullFileName);

				return;
			}
			else
			{
				// Reached only when neither folder holds the viewer; the message shows the
				// relative install path, not either full path.
				System.Windows.Forms.MessageBox.Show(string.Format(CultureInfo.InvariantCulture, Properties.Resources.RunTraceViewerFormat, @"TORDEREL\DFL7SDK\v4.0\Bin\RttTraceViewer.exe"),
					Properties.Resources.RealTimeTraceViewer_starten, MessageBoxButtons.OK, MessageBoxIcon.Information);
			}
		}

		/// <summary>
		/// Dump the trace to a file
		/// </summary>
		public void DumpTrace()
		{
			// The folder is created first so the save dialog can open in it; CreateDirectory also
			// creates any missing parent folders.
			string defaultLogPath = Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData) + @"\TORDEREL\LOG\IRW12100\";
			if (!System.IO.Directory.Exists(defaultLogPath))
			{
				System.IO.Directory.CreateDirectory(defaultLogPath);
			}

			using (SaveFileDialog saveFileDialog = new SaveFileDialog())
			{
				saveFileDialog.RestoreDirectory = false;
				saveFileDialog.Title = @"Dump Trace";
				saveFileDialog.SupportMultiDottedExtensions = true;
				saveFileDialog.Filter = "Trace-Files (*.prot)|*.prot";

				saveFileDialog.FilterIndex = 1;
				saveFileDialog.InitialDirectory = defaultLogPath;
				saveFileDialog.ValidateNames = true;

				// Cancelling the dialog, or an empty file name, writes nothing.
				if ((saveFileDialog.ShowDialog() == DialogResult.OK) && (!String.IsNullOrEmpty(saveFileDialog.FileName)))
				{
					// The writer is disposed by the using block right after WriteToEnd, whether or
					// not that call throws.
					using (Torderel.Framework.Diagnostics.RealTimeTracing.Tools.FileTraceWriter traceWriter = new Torderel.Framework.Diagnostics.RealTimeTracing.Tools.FileTraceWriter(saveFileDialog.FileName))
					{
						traceWriter.WriteToEnd();
					}
				}
			}
		}

		/// <summary>
		/// Button für TraceListener
		/// </summary>
		public void RunTraceListenerWorkItem()
		{
			// Every Run*WorkItem method follows this pattern: the target is fetched by key with
			// this work item as parent and run. If the key is not found, or the result is not a
			// WorkItemBase, the call does nothing and raises no error.
			WorkItemBase workItem = workItemManager.GetWorkItem(this, "Torderel.Irw.AppFrame.Diagnostics.DiagnosticsTraceListenerWorkItem") as WorkItemBase;
			if (workItem != null)
			{
				workItem.Run();
			}
		}

		/// <summary>
		/// Button für Action-Registry
		/// </summary>
		public void RunActionsWorkItem()
		{
			WorkItemBase workItem = workItemManager.GetWorkItem(this, "Torderel.Irw.AppFrame.Diagnostics.DiagnosticsActionsWorkItem") as WorkItemBase;
			if (workItem != null)
			{
				workItem.Run();
			}
		}

		/// <summary>
		/// Button für Presentations-Registry
		/// </summary>
		public void RunPresentationsWorkItem()
		{
			WorkItemBase workItem = workItemManager.GetWorkItem(this, "Torderel.Irw.AppFrame.Diagnostics.DiagnosticsPresentationsWorkItem") as WorkItemBase;
			if (workItem != null)
			{
				workItem.Run();
			}
		}

		/// <summary>
		/// Button für Resource-Registry
		/// </summary>
		public void RunResourcesWorkItem()
		{
			WorkItemBase workItem = workItemManager.GetWorkItem(this, "Torderel.Irw.AppFrame.Diagnostics.DiagnosticsResourcesWorkItem") as WorkItemBase;
			if (workItem != null)
			{
				workItem.Run();
			}
		}

		/// <summary>
		/// Button für Workitem-Register
		/// </summary>
		public void RunWorkItemsWorkItem()
		{
			WorkItemBase workItem = workItemManager.GetWorkItem(this, "Torderel.Irw.AppFrame.Diagnostics.DiagnosticsWorkItemsWorkItem") as WorkItemBase;
			if (workItem != null)
			{
				workItem.Run();
			}
		}

		/// <summary>
		/// Button für Plugin-Loader
		/// </summary>
		public void RunPlugInLoaderWorkItem()
		{
			WorkItemBase workItem = workItemManager.GetWorkItem(this, "Torderel.Irw.AppFrame.Diagnostics.DiagnosticsPlugInLoaderWorkItem") as WorkItemBase;
			if (workItem != null)
			{
				workItem.Run();
			}
		}

		/// <summary>
		/// Button für IAM
		/// </summary>
		public void RunIamWorkItem()
		{
			WorkItemBase workItem = workItemManager.GetWorkItem(this, "Torderel.Irw.AppFrame.Diagnostics.DiagnosticsIAMWorkItem") as WorkItemBase;
			if (workItem != null)
			{
				workItem.Run();
			}
		}

		/// <summary>
		/// Button für Access locks 
		/// </summary>
		public void RunAccessLocksWorkItem()
		{
			// Unlike most of its neighbours, this key and the next one point outside the
			// Diagnostics namespace, to the data-access workflow work items.
			WorkItemBase workItem = workItemManager.GetWorkItem(this, "Torderel.Irw.SystemComponents.Common.DataAccessDependent.Workflow.DisplayAccessLocksWorkItem") as WorkItemBase;
			if (workItem != null)
			{
				workItem.Run();
			}
		}

		/// <summary>
		/// Button für unlock access locks 
		/// </summary>
		public void RunUnlockAccessLocksWorkItem()
		{
			WorkItemBase workItem = workItemManager.GetWorkItem(this, "Torderel.Irw.SystemComponents.Common.DataAccessDependent.Workflow.UnlockAccessLocksWorkItem") as WorkItemBase;
			if (workItem != null)
			{
				workItem.Run();
			}
		}

		/// <summary>
		/// Button für Available Locks
		/// </summary>
		public void RunAvailableLocksWorkItem()
		{
			WorkItemBase workItem = workItemManager.GetWorkItem(this, "Torderel.Irw.AppFrame.Diagnostics.DiagnosticsAvailableLocksWorkItem") as WorkItemBase;
			if (workItem != null)
			{
				workItem.Run();
			}
		}

		/// <summary>
		/// Button für Derivat Locks
		/// </summary>
		public void RunDerivatLocksWorkItem()
		{
			WorkItemBase workItem = workItemManager.GetWorkItem(this, "Torderel.Irw.AppFrame.Diagnostics.DiagnosticsDerivatLocksWorkItem") as WorkItemBase;
			if (workItem != null)
			{
				workItem.Run();
			}
		}

		/// <summary>
		/// Button fuer WorkItem-Locks
		/// </summary>
		public void RunWorkItemLocksWorkItem()
		{
			WorkItemBase workItem = workItemManager.GetWorkItem(this, "Torderel.Irw.AppFrame.Diagnostics.DiagnosticsWorkItemLocksWorkItem") as WorkItemBase;
			if (workItem != null)
			{
				workItem.Run();
			}
		}

		/// <summary>
		/// Button fuer Context-Locks
		/// </summary>
		public void RunContextLocksWorkItem()
		{
			WorkItemBase workItem = workItemManager.GetWorkItem(this, "Torderel.Irw.AppFrame.Diagnostics.DiagnosticsContextLocksWorkItem") as WorkItemBase;
			if (workItem != null)
			{
				workItem.Run();
			}
		}

		/// <summary>
		/// Button fuer Settings-Infos
		/// </summary>
		public void RunSettingsWorkItem()
		{
			WorkItemBase workItem = workItemManager.GetWorkItem(this, "Torderel.Irw.AppFrame.Diagnostics.DiagnosticsSettingsWorkItem") as WorkItemBase;
			if (workItem != null)
			{
				workItem.Run();
			}
		}

		/// <summary>
		/// Button fuer Typkatalog-Infos
		/// </summary>
		public void RunTypeCatalogWorkItem()
		{
			WorkItemBase workItem = workItemManager.GetWorkItem(this, "Torderel.Irw.AppFrame.Diagnostics.DiagnosticsTypeCatalogWorkItem") as WorkItemBase;
			if (workItem != null)
			{
				workItem.Run();
			}
		}

		/// <summary>
		/// Button fuer GetPlugIns-Infos
		/// </summary>
		public void RunPlugInsWorkItem()
		{
			WorkItemBase workItem = workItemManager.GetWorkItem(this, "Torderel.Irw.AppFrame.Diagnostics.DiagnosticsPlugInsWorkItem") as WorkItemBase;
			if (workItem != null)
			{
				workItem.Run();
			}
		}

		/// <summary>
		/// Button fuer EventTopic-Infos
		/// </summary>
		public void RunEventTopicsWorkItem()
		{
			WorkItemBase workItem = workItemManager.GetWorkItem(this, "Torderel.Irw.AppFrame.Diagnostics.DiagnosticsEventTopicsWorkItem") as WorkItemBase;
			if (workItem != null)
			{
				workItem.Run();
			}
		}

		/// <summary>
		/// Button für Performance
		/// </summary>
		public void RunPerformanceWorkItem()
		{
			WorkItemBase workItem = workItemManager.GetWorkItem(this, "Torderel.Irw.AppFrame.Diagnostics.DiagnosticsPerformanceWorkItem") as WorkItemBase;
			if (workItem != null)
			{
				workItem.Run();
			}
		}

		/// <summary>
		/// Button für Environment-Infos
		/// </summary>
		public void RunEnvironmentWorkItem()
		{
			WorkItemBase workItem = workItemManager.GetWorkItem(this, "Torderel.Irw.AppFrame.Diagnostics.DiagnosticsEnvironmentWorkItem") as WorkItemBase;
			if (workItem != null)
			{
				workItem.Run();
			}
		}

		/// <summary>
		/// Button für Control-Explorer
		/// </summary>
		public void RunControlExplorerWorkItem()
		{
			WorkItemBase workItem = workItemManager.GetWorkItem(this, "Torderel.Irw.AppFrame.Diagnostics.DiagnosticsControlExplorerWorkItem") as WorkItemBase;
			if (workItem != null)
			{
				workItem.Run();
			}
		}

		/// <summary>
		/// Button für Dataelements
		/// </summary>
		public void RunDataelementsWorkItem()
		{
			WorkItemBase workItem = workItemManager.GetWorkItem(this, "Torderel.Irw.AppFrame.Diagnostics.DiagnosticsDataelementsWorkItem") as WorkItemBase;
			if (workItem != null)
			{
				workItem.Run();
			}
		}

		/// <summary>
		/// Button für TokenProvider
		/// </summary>
		public void RunTokenProviderWorkItem()
		{
			WorkItemBase workItem = workItemManager.GetWorkItem(this, "Torderel.Irw.AppFrame.Diagnostics.DiagnosticsTokenProviderWorkItem") as WorkItemBase;
			if (workItem != null)
			{
				workItem.Run();
			}
		}

		/// <summary>
		/// Button für ConfigurationContext
		/// </summary>
		public void RunConfigContextWorkItem()
		{
			WorkItemBase workItem = workItemManager.GetWorkItem(this, "Torderel.Irw.AppFrame.Diagnostics.DiagnosticsConfContextWorkItem") as WorkItemBase;
			if (workItem != null)
			{
				workItem.Run();
			}
		}

		/// <summary>
		/// Button für Message-Registry
		/// </summary>
		public void RunMessagesWorkItem()
		{
			WorkItemBase workItem = workItemManager.GetWorkItem(this, "Torderel.Irw.AppFrame.Diagnostics.DiagnosticsMessagesWorkItem") as WorkItemBase;
			if (workItem != null)
			{
				workItem.Run();
			}
		}

		/// <summary>
		/// Button für Validierung
		/// </summary>
		public void RunValidationWorkItem()
		{
			WorkItemBase workItem = workItemManager.GetWorkItem(this, "Torderel.Irw.AppFrame.Diagnostics.DiagnosticsValidationWorkItem") as WorkItemBase;
			if (workItem != null)
			{
				workItem.Run();
			}
		}

		/// <summary>
		/// Button fuer Services-Infos
		/// </summary>
		public void RunServicesWorkItem()
		{
			WorkItemBase workItem = workItemManager.GetWorkItem(this, "Torderel.Irw.AppFrame.Diagnostics.DiagnosticsServicesWorkItem") as WorkItemBase;
			if (workItem != null)
			{
				workItem.Run();
			}
		}

		/// <summary>
		/// Button für IntegrationContext
		/// </summary>
		public void RunIntegrationContextWorkItem()
		{
			WorkItemBase workItem = workItemManager.GetWorkItem(this, "Torderel.Irw.AppFrame.Diagnostics.DiagnosticsIntegrationContextWorkItem") as WorkItemBase;
			if (workItem != null)
			{
				workItem.Run();
			}
		}

		/// <summary>
		/// Button für Wmi-Information
		/// </summary>
		public void RunWmiInformationWorkItem()
		{
			WorkItemBase workItem = workItemManager.GetWorkItem(this, "Torderel.Irw.AppFrame.Diagnostics.DiagnosticsWmiInfoWorkItem") as WorkItemBase;
			if (workItem != null)
			{
				workItem.Run();
			}
		}

		/// <summary>
		/// Button für Reports
		/// </summary>
		public void RunReportsWorkItem()
		{
			WorkItemBase workItem = workItemManager.GetWorkItem(this, "Torderel.Irw.AppFrame.Diagnostics.DiagnosticsReportsWorkItem") as WorkItemBase;
			if (workItem != null)
			{
				workItem.Run();
			}
		}
		#endregion

		#region Private Methods

		/// <summary>
		/// Starts the viewer with no arguments. Process.Start can return null, for example when an
		/// existing process is reused. MainWindowHandle is zero while the new process has not yet
		/// created its main window.
		/// </summary>
		private static void RunTraceViewerExe(string rttViewerFullFileName)
		{
			System.Diagnostics.Process p = System.Diagnostics.Process.Start(rttViewerFullFileName, String.Empty);

			if (p != null)
			{
				NativeMethods.SetForegroundWindow(p.MainWindowHandle.ToInt32());
			}
		}

		/// <summary>
		/// Button für Search-Bar
		/// </summary>
		private void RunSearchBarWorkItem()
		{
			// Called at the end of every OnRunStarted, both when the window is created and when it
			// is toggled.
			WorkItemBase workItem = workItemManager.GetWorkItem(this, "Torderel.Irw.AppFrame.Diagnostics.DiagnosticsSearchBarWorkItem") as WorkItemBase;
			if (workItem != null)
			{
				workItem.Run();
			}
		}

		#region Diagnostics Settings 
		/// <summary>
		/// Laden der Einstellungen 
		/// </summary>
		private static void LoadSettings()
		{
			// Any exception is swallowed and leaves both static properties unchanged.
			// DiagnosticsSettings.Load handles its own I/O errors, and with no settings file it
			// keeps its default of true.
			try
			{
				// Load settings.
				DiagnosticsSettings diagnosticsSettings = new DiagnosticsSettings();
				diagnosticsSettings.Load();
				UseRuntimeObjectExplorer = diagnosticsSettings.UseRuntimeObjectExplorer;
				// Set only after a load that did not throw.
				SettingsLoaded = true;

			}
			catch (Exception)
			{
				// ignore
			}
		}

		/// <summary>
		/// Speichern der Einstellungen 
		/// </summary>
		private static void SaveSettings()
		{
			// Errors are ignored here as well. Because a fresh instance starts at Revision 0 and
			// Save increments once, the file written from here always carries Revision 1.
			try
			{
				DiagnosticsSettings diagnosticsSettings = new DiagnosticsSettings
				{
					UseRuntimeObjectExplorer = UseRuntimeObjectExplorer
				};
				diagnosticsSettings.Save();
			}
			catch (Exception)
			{
				// ignore
			}
		}

		#endregion 
		#endregion

		#region Constructors 
		/// <summary>
		/// Constructor fuer den Diagnostics-WorkItem
		/// </summary>
		[InjectionConstructor]
		public DiagnosticsCockpitWorkItem([ServiceDependency] IWorkItemManager workItemManager, [ServiceDependency] IToolWindowManager toolWindowManager, [ServiceDependency] IExtendedPresentationManager extendedPresentationManager)
		{
			// The framework's injection constructor supplies these services; the parameters are
			// marked as service dependencies.
			this.workItemManager = workItemManager;
			this.toolWindowManager = toolWindowManager;
			this.extendedPresentationManager = extendedPresentationManager;
		}
		#endregion

		#region Protected Methods

		/// <summary>
		/// Called when the work item is run.
		/// </summary>
		protected override void OnRunStarted()
		{
			base.OnRunStarted();

			// Must run before CreateToolWindow, which appends both info strings to the caption.
			SetDiagnosticsInfos();

			// Sind alle Texte unsichtbar ist Cockpit geschlossen 
			if ((diagnosticsCockpitToolWindow != null) && (!diagnosticsCockpitToolWindow.Visible))
			{
				// A closed cockpit is treated as gone, so it is rebuilt below instead of being
				// toggled back to visible.
				diagnosticsCockpitToolWindow = null;
			}

			// Toolwindow nicht da oder das vorherige applicationmodale UI existiert nicht mehr 
			//   -> dann Toolwindow erzeugen, ansonsten die Sichtbarkeit umschalten 
			if (diagnosticsCockpitToolWindow == null || (lastAttachedForm != null && lastAttachedForm.IsDisposed))
			{
				// Settings are loaded before the window and its smart part are built, so
				// UseRuntimeObjectExplorer already holds the persisted value.
				LoadSettings();
				// Cleared so that CreateToolWindow records a modal form only if it attaches to one
				// this time.
				lastAttachedForm = null;
				diagnosticsCockpitToolWindow = CreateToolWindow();
			}
			else
			{
				// Any window that reaches this point is visible, because invisible ones were
				// nulled above, so in practice this hides the cockpit. The next run then finds it
				// invisible and recreates it.
				diagnosticsCockpitToolWindow.Visible = !diagnosticsCockpitToolWindow.Visible;
			}

			//Einmalig SearchBar ausführen
			RunSearchBarWorkItem();
		}

		protected override void OnTerminated()
		{
			// Settings are persisted before the base termination runs.
			SaveSettings();
			base.OnTerminated();
		}

		#endregion

		#region Private Methods

		/// <summary>
		/// Erzeugt das ToolWindow
		/// </summary>
		/// <returns></returns>
		private IToolWindow CreateToolWindow()
		{
			// A new host is added on every creation. The zone and group below are fetched first
			// and added only if missing, so repeated creations reuse them.
			toolWindowHost = toolWindowManager.AddNewHost(this);

			IToolWindowZone zone = toolWindowHost.GetZone(Constants.DiagnosticsCockpitToolWindowZoneKey);
			if (zone == null)
			{
				zone = toolWindowHost.AddNewZone(Constants.DiagnosticsCockpitToolWindowZoneKey, "Torderel.Irw.Application.Diagnostics.DiagnosticsCockpitToolWindowZoneName", ToolWindowZoneLocation.DockableTop);
			}

			IToolWindowGroup group = zone.GetGroup("Torderel.Irw.Application.Diagnostics.DiagnosticsCockpitToolWindowGroupKey");
			if (group == null)
			{
				group = zone.AddNewGroup("Torderel.Irw.Application.Diagnostics.DiagnosticsCockpitToolWindowGroupKey", "Torderel.Irw.Application.Diagnostics.DiagnosticsCockpitToolWindowGroupName", ToolWindowGroupStyle.Tabbed);
			}

			// Falls Workspace existiert muss sie alt sein (ansonsten ware die Sichtbarkeit nicht false)
			if (Workspaces.Contains("Torderel.Irw.Application.Diagnostics.DiagnosticsCockpitToolWindowWorkspaceKey"))
			{
				// The window added below uses this same key, so a workspace left over from an
				// earlier window is removed from the workspace manager and from this work item's
				// collection first.
				WorkspaceManager.RemoveWorkspace(Workspaces["Torderel.Irw.Application.Diagnostics.DiagnosticsCockpitToolWindowWorkspaceKey"], this);
				Workspaces.Remove(Workspaces["Torderel.Irw.Application.Diagnostics.DiagnosticsCockpitToolWindowWorkspaceKey"]);
			}
			// The workspace lookup further down uses this same key. If no presentation is found,
			// the caption stays "Diagnostics-Cockpit" and the window is not pinned.
			IToolWindow window = group.AddNewWindow("Torderel.Irw.Application.Diagnostics.DiagnosticsCockpitToolWindowWorkspaceKey", "Diagnostics-Cockpit");
			window.Visible = true;

			// Farbigkeit: System- oder neue IRW-Aktuell Controls der Toolwindow-Titelzeilen anpassen 
			Infragistics.Win.UltraWinDock.DockableControlPane ucp = window.PlatformObject as Infragistics.Win.UltraWinDock.DockableControlPane;
			// Colours are applied only when the platform object is a DockableControlPane. Both
			// gradient colours are set to the same value, so each caption is a flat fill.
			if (ucp != null)
			{
				LifeIsColorful colors = LifeIsColorful.GetColors();
				ucp.Settings.ActiveCaptionAppearance.BackColor = colors.ActiveCaptionColor;
				ucp.Settings.ActiveCaptionAppearance.BackColor2 = colors.ActiveCaptionColor;
				ucp.Settings.ActiveCaptionAppearance.ForeColor = colors.ActiveCaptionTextColor;
				ucp.Settings.CaptionAppearance.BackColor = colors.InactiveCaptionColor;
				ucp.Settings.CaptionAppearance.BackColor2 = colors.InactiveCaptionColor;
				ucp.Settings.CaptionAppearance.ForeColor = colors.InactiveCaptionTextColor;
			}

			// Caption example: presentation text "Cockpit", assembly info "A" and version info "V"
			// give "Cockpit, A, V"; empty info parts are skipped with their separator.
			IPresentation presentation = extendedPresentationManager.GetPresentation("Torderel.Irw.Application.DiagnosticsCockpit", "Torderel.Irw.Basis.AppFrame", this);
			if (presentation != null)
			{
				// Wichtig! Den Text zweimalig setzen, erst mit dem Text von der Präsentation, dann mit den Diagnostic-Infos zusammenfügen. 
				window.Text = presentation.Text;
				if (!string.IsNullOrEmpty(diagnosticsAssemblyInfo))
				{
					window.Text += ", " + diagnosticsAssemblyInfo;
				}
				if (!string.IsNullOrEmpty(irwBasisVersionInfo))
				{
					window.Text += ", " + irwBasisVersionInfo;
				}
				window.Image = presentation.Image;
				window.Pinned = true;
			}

			toolWindowWorkspace = Workspaces.Get("Torderel.Irw.Application.Diagnostics.DiagnosticsCockpitToolWindowWorkspaceKey");
			if (toolWindowWorkspace != null)
			{
				// An existing smart part is reused unless its control is disposed; a disposed one
				// is unregistered first so that a new one can be added under the same key.
				ISmartPart smartPart = SmartPartManager.GetSmartPart("Torderel.Irw.Application.DiagnosticsCockpitSmartPart", this);
				if (smartPart != null && IsSmartPartDisposed(smartPart))
				{
					SmartPartManager.RemoveSmartPart("Torderel.Irw.Application.DiagnosticsCockpitSmartPart", this);
					smartPart = null;
				}

				if (smartPart == null)
				{
					// A search deck workspace left from an earlier cockpit is removed before the
					// new smart part is created.
					RemoveSearchDeckWorkspace();
					smartPart = SmartPartManager.AddNewSmartPart("Torderel.Irw.Application.DiagnosticsCockpitSmartPart", "Torderel.Irw.Application.DiagnosticsCockpitSmartPart", this);
				}

				if (smartPart != null)
				{
					toolWindowWorkspace.Show(smartPart);
				}
			}

			// The host attaches to the active form only if it is modal, and that form is
			// remembered. Layout stays suspended during the attach, and the finally block resumes
			// it even if the attach throws.
			if (Form.ActiveForm != null && Form.ActiveForm.Modal)
			{
				lastAttachedForm = Form.ActiveForm;
				try
				{
					Form.ActiveForm.SuspendLayout();
					toolWindowHost.Attach(Form.ActiveForm);
				}
				finally
				{
					Form.ActiveForm.ResumeLayout();
				}
			}
			else
			{
				// With no modal form active, the host goes onto the shell main window, whose
				// platform object is cast to a Form for the layout calls.
				try
				{
					((Form)ShellWorkItem.Shell.MainWindow.PlatformObject).SuspendLayout();
					toolWindowHost.Attach(ShellWorkItem.Shell.MainWindow.PlatformObject);
				}
				finally
				{
					((Form)ShellWorkItem.Shell.MainWindow.PlatformObject).ResumeLayout();
				}
			}

			return window;
		}

		/// <summary>
		/// Entfernt den Suchdeck, falls schon ein Suchdeck vorhanden ist.
		/// </summary>
		private void RemoveSearchDeckWorkspace()
		{
			// Ist eventuell ein vorher vorhandene Cockpit-Suchdeck noch vorhanden?
			if (this.Workspaces.Contains("deckWorkspaceSearch"))
			{
				// The workspace is taken out of this work item's collection, and out of the
				// manager only if the manager still lists it.
				IWorkspace actualSearchWorkspace = this.Workspaces.Get("deckWorkspaceSearch");
				if (actualSearchWorkspace != null)
				{
					this.Workspaces.Remove(actualSearchWorkspace);
					if (this.WorkspaceManager.Workspaces.Contains(actualSearchWorkspace))
					{
						this.WorkspaceManager.RemoveWorkspace(actualSearchWorkspace, this);
					}
				}
			}
		}

		private static bool IsSmartPartDisposed(ISmartPart smartPart)
		{
			if (smartPart != null)
			{
				// Adapters are judged by their wrapped platform object and other smart parts by
				// themselves. Null, or anything that is not a UserControl, counts as disposed.
				UserControl userControl = (smartPart.IsAdapter ? smartPart.PlatformObject : smartPart) as UserControl;
				if ((userControl != null) && (!userControl.IsDisposed))
				{
					return false;
				}
			}

			return true;
		}

		/// <summary>
		/// Diagnostic - Infos. 
		/// </summary>
		private void SetDiagnosticsInfos()
		{
			// Infrastructure-Informationen als Text aus dem ConfigDB-ConfigContext bestimmen 
			if (string.IsNullOrEmpty(irwBasisVersionInfo) && ConfigDbManager != null && ConfigDbManager.ConfigDB != null)
			{
				// Retried on each run until it succeeds; nothing is set if the component is
				// missing or not successfully installed.
				IConfigComponent irwBasis = ConfigDbManager.ConfigDB.GetComponent("IRW12100");
				if (irwBasis != null && irwBasis.IsSuccessfullyInstalled())
				{
					irwBasisVersionInfo = irwBasis.ProductVersion + " BV" + irwBasis.BuildNumber.ToString(CultureInfo.InvariantCulture);
				}
			}

			// Assembly-Erstelldatum aus 
			if (String.IsNullOrEmpty(diagnosticsAssemblyInfo))
			{
				// Uses the file-system creation time of the assembly file, formatted in the
				// current culture. An assembly with an empty Location, such as one loaded from
				// bytes, leaves the info empty.
				System.Reflection.Assembly diagnsticsAssembly = System.Reflection.Assembly.GetExecutingAssembly();
				if (!String.IsNullOrEmpty(diagnsticsAssembly.Location))
				{
					DateTime creationTime = System.IO.File.GetCreationTime(diagnsticsAssembly.Location);
					diagnosticsAssemblyInfo = creationTime.ToShortDateString() + ", " + creationTime.ToShortTimeString();
				}
			}

		}

		#endregion
	}
}
