/*
 * Prints or exports the rows of an ExtendedGrid as a generated report, using a separate
 * print-helper work item as the report engine. DoPreview is the action entry point: it blocks
 * re-entry, checks the workspace, context and lock, lets BeforePrint veto, then calls DoJob. DoJob
 * copies the parent's State into its own State, reads the saved settings and group layout, loads
 * the helper and shows the settings dialog. If the pressed button stored in State is a JobTypes
 * value, RunPrintNow copies settings and flags to the helper's job, writes the settings XML into
 * the job definition, and runs DoOneJob once or per RepeatGrid repetition. SetExtendedGrid must
 * run before DoPreview, because almost every step reads the grid through State.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing.Printing;
using System.IO;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using System.Xml;
using System.Xml.Serialization;
using System.Xml.XPath;

using Torderel.Framework.ActionModel;
using Torderel.Framework.Diagnostics;
using Torderel.Framework.EventModel;
using Torderel.Framework.Messages;
using Torderel.Framework.ObjectBuilder;
using Torderel.Framework.PresentationModel;
using Torderel.Framework.PresentationModel.SmartParts;
using Torderel.Framework.PresentationModel.Workspaces;
using Torderel.Framework.ServiceModel;
using Torderel.Framework.SettingsModel;
using Torderel.Framework.StateModel;
using Torderel.Framework.Windows;
using Torderel.Framework.Windows.Controls;
using Torderel.Framework.Windows.Forms;
using Torderel.Framework.WorkItemModel;
using Torderel.Irw.Kernel;
using Torderel.Irw.SystemComponents.AppFrame.Interface;
using Torderel.Irw.SystemComponents.IrwDruck.Interface;
using Torderel.Irw.SystemComponents.Reports.Interface;
using Torderel.Irw.SystemComponents.Reports.Kernel;
using Torderel.Irw.SystemComponents.StandardUI.Interface;
using TraceCategories = Torderel.Framework.Diagnostics.TraceCategories;

namespace Torderel.Irw.SystemComponents.IrwDruck.Workflow
{
	/// <summary>
	/// A work item that owns the settings dialog, the optional separate preview window and one
	/// print-helper work item at a time, and drives them through the print flow.
	/// </summary>
	[ActionContext("WorkItem")]
	[WorkItem("Torderel.Irw.SystemComponents.IrwDruck.TabDirektDruckWorkItem")]
	public class TabDirektDruckWorkItem : WorkItemBase, ITabDirektDruckWorkItem, ISupportContextRefresh, ISupportBestandRefresh
	{
		#region Felder...
		private IShellWorkspace m_ShellWsSettingDialog;
		private ISmartPart m_TabDirektDruckSettingSmartPart;
		private IDeckWorkspaceView m_DeckWsViewSDIPreviewDialog;
		private IShellWorkspace m_ShellWsSDIPreviewDialog;
		// Zuletzt aktiver Workspace im Äußeren.
		private IWorkspace m_Workspace;
		/// <summary>
		/// Created by LoadPrintHelperWorkItem and set back to null each time it is terminated, so a
		/// non-null value means a print run is still active.
		/// </summary>
		private IPrintHelperWorkItem m_PrintHelperWorkItem;
		/// <summary>
		/// Counts the reports DoOneJob built during one RunPrintNow; a value of zero afterwards
		/// makes RunPrintNow show message 22303.
		/// </summary>
		private int m_ReportsSucceeded = 0;
		/// <summary>
		/// Set from GroupSortInformation in DoJob; an empty list with groups skips the report,
		/// while an empty list without groups still prints.
		/// </summary>
		private bool m_HasGroups = false;
		private List<ImageInformation> m_ImageInformationList;
		/// <summary>
		/// Name/value pairs from SetValue; DoOneJob copies every entry into the job definition's
		/// Variablen before each build.
		/// </summary>
		private Dictionary<string, object> m_Variables = new Dictionary<string, object>();
		private ExtendedGrid m_ExtendedGrid = null;
		/// <summary>
		/// Given to the helper as ReportApplication and to the RDL generator in DoOneJob.
		/// </summary>
		private string m_ReportApplicationOnlyIfNotIRW = "Common";
		// A synchronous report generation?
		private bool m_ForceSync = false;
		private bool m_PreviewHideClose = false;
		private bool m_ShowPreviewInSDI = false;
		private bool m_NoWaitDialog = false;
		private bool m_PreviewAlleAusgabeZiele = false;

		/// <summary>
		/// When true and the job is not PrintOrPreview, RunPrintNow hands repetition to the helper
		/// through OnRepeatJob instead of building one job up front.
		/// </summary>
		private bool m_DoGridRepeat = false;
		private bool m_AllNegativValuesInRed = false;
		private bool m_HideDataRows = false;
		private bool m_HideTotalRow = false;
		/// <summary>
		/// No getter; the list reaches GroupSortInformation in DoJob and the generator in DoOneJob.
		/// </summary>
		private List<List<string>> m_MergeGroupList;

		private SpecificColumnSettings m_SpecificColumnSettings;
		private string m_DefaultSettingsContextKey = null;
		private EnumTabDirektDruckExportType m_ExportTypes = EnumTabDirektDruckExportType.None;
		private IWorkItemManager m_WorkItemManager = null;

		private IUseCaseLockingManager m_UseCaseLockingManager;
		private IMessageManager m_MessageManager;
		#endregion

		#region Properties... 
		/// <summary>
		/// State is the store that counts; the getter copies the State entry back into
		/// m_ExtendedGrid, so reading this property also refreshes the field that most other
		/// methods use.
		/// </summary>
		private ExtendedGrid ExtendedGrid
		{
			set
			{
				// SmartPart2 verwendet auch diesen Workitem. Daher den Grid im richtigen Kontext ablegen.
				State["TabellenDirektDruckGrid"] = value;
				this.m_ExtendedGrid = value;
			}
			get
			{
				// SmartPart2 verwendet auch diesen Workitem. Daher den Grid im richtigen Kontext holen.
				object obj = State["TabellenDirektDruckGrid"];
				this.m_ExtendedGrid = obj as ExtendedGrid;
				return this.m_ExtendedGrid;
			}
		}
		public bool ForceSync
		{
			set
			{
				m_ForceSync = value;
			}
			get
			{
				return m_ForceSync;
			}
		}
		public bool PreviewHideClose
		{
			set
			{
				m_PreviewHideClose = value;
			}
			get
			{
				return m_PreviewHideClose;
			}
		}
		public bool ShowPreviewInSDI
		{
			set
			{
				m_ShowPreviewInSDI = value;
			}
			get
			{
				return m_ShowPreviewInSDI;
			}
		}
		public bool NoWaitDialog
		{
			set
			{
				m_NoWaitDialog = value;
			}
			get
			{
				return m_NoWaitDialog;
			}
		}
		public bool PreviewAlleAusgabeZiele
		{
			set
			{
				m_PreviewAlleAusgabeZiele = value;
			}
			get
			{
				return m_PreviewAlleAusgabeZiele;
			}
		}
		public bool DoGridRepeat
		{
			set
			{
				m_DoGridRepeat = value;
			}
			get
			{
				return m_DoGridRepeat;
			}
		}
		public bool AllNegativValuesInRed
		{
			set
			{
				m_AllNegativValuesInRed = value;
			}
			get
			{
				return m_AllNegativValuesInRed;
			}
		}
		public bool HideDataRows
		{
			set
			{
				m_HideDataRows = value;
			}
			get
			{
				return m_HideDataRows;
			}
		}
		public bool HideTotalRow
		{
			set
			{
				m_HideTotalRow = value;
			}
			get
			{
				return m_HideTotalRow;
			}
		}
		public List<List<string>> MergeGroupList
		{
			set
			{
				m_MergeGroupList = value;
			}
		}
		public string ReportApplicationOnlyIfNotIRW
		{
			set
			{
				m_ReportApplicationOnlyIfNotIRW = value;
			}
			get
			{
				return m_ReportApplicationOnlyIfNotIRW;
			}
		}

		/// <summary>
		/// Built lazily from the m_ExtendedGrid field as it stands on first access; DoOneJob and
		/// DoJob set the field to null, so the next access builds a fresh instance.
		/// </summary>
		public SpecificColumnSettings SpecificColumnSettings
		{
			get
			{
				if (null == m_SpecificColumnSettings)
				{
					m_SpecificColumnSettings = new SpecificColumnSettings(this.m_ExtendedGrid);
				}
				return m_SpecificColumnSettings;
			}
		}

		public string DefaultSettingsContextKey
		{
			set
			{
				m_DefaultSettingsContextKey = value;
			}
			get
			{
				return m_DefaultSettingsContextKey;
			}
		}

		public EnumTabDirektDruckExportType ExportTypes
		{
			set
			{
				m_ExportTypes = value;
			}
			get
			{
				return m_ExportTypes;
			}
		}

		[ServiceDependency(Type = typeof(IWorkItemManager))]
		public IWorkItemManager WorkItemManager
		{
			set
			{
				m_WorkItemManager = value;
			}
			get
			{
				return m_WorkItemManager;
			}
		}

		public IUseCaseLockingManager UseCaseLockingManager
		{
			get
			{
				if (null == this.m_UseCaseLockingManager)
				{
					this.m_UseCaseLockingManager = this.Services.Get<IUseCaseLockingManager>();
				}
				return this.m_UseCaseLockingManager;
			}
		}
		/// <summary>
		/// Prefers a work-item-local message manager from CreateMessageManager and falls back to
		/// the service; OnTerminated clears the cache so it is rebuilt on next use.
		/// </summary>
		public IMessageManager MessageManager
		{
			get
			{
				if (null == this.m_MessageManager)
				{
					this.m_MessageManager = this.CreateMessageManager();
					if (null == m_MessageManager)
					{
						m_MessageManager = this.Services.Get<IMessageManager>();
					}
				}
				return this.m_MessageManager;
			}
		}
		#endregion

		#region Konstruktor und Destruktor
		/// <summary>
		/// Initializes a new instance of the TabDirektDruckWorkItem class.
		/// </summary>
		[InjectionConstructor]
		public TabDirektDruckWorkItem()
		{
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing && !this.IsDisposed)
			{
				//die beiden folgenden Zeilen nicht nach OnTerminated verschieben, das macht leider das
				//Protokoll kaputt.
				RemoveSmartpartSettingDialog();
				RemoveSmartpartSDIPreviewDialog();
			}
			base.Dispose(disposing);
		}

		/// <summary>
		/// Re-queries action status and asks the shell to update the main popup, only when an
		/// IShellManager service is present.
		/// </summary>
		protected override void OnRunStarted()
		{
			base.OnRunStarted();
			// SmartParts mit dem Workitem verbinden
			IShellManager shellManager = Services.Get<IShellManager>();
			if (null != shellManager)
			{
				ActionManager.QueryStatus(this);
				shellManager.PublishRequestUpdateMainPopUpEvent();
			}
		}

		protected override void OnTerminated()
		{
			Tracer.Information(TraceCategories.Default, "TabDirektDruckWorkItem: OnTerminated");
			m_MessageManager = null;
			base.OnTerminated();
		}
		#endregion

		#region Skripting Methoden...
		/// <summary>
		/// Die Liste direkt drucken.
		/// </summary>
		/// <param name="jobType">Der Jobtyp für das Printmanagement.</param>
		void DoJob(JobTypes jobType)
		{
			Tracer.Information(TraceCategories.Default, "TabDirektDruckWorkItem: DoJob");

			// A new SDI workspace is made on every call; its three handlers are removed again in
			// RemoveSmartpartSettingDialog.
			m_ShellWsSettingDialog = CreateSdiWorkspace();
			m_ShellWsSettingDialog.ShellWorkspaceActivated += OnSdiWorkspaceActivated;
			m_ShellWsSettingDialog.ShellWorkspaceDeactivated += OnSdiWorkspaceDeactivated;
			m_ShellWsSettingDialog.ShellWorkspaceClosed += OnSdiWorkspaceClosed;

			// Published in State before the settings smart part is created, so the value set by
			// the caller (DoPreview sets all six types) is in place when the dialog is built.
			State["TabDirektDruckExportTypes"] = m_ExportTypes;

			// RemoveSmartpartSettingDialog sets this field to null, so normally each DoJob creates
			// a fresh settings smart part.
			if (null == m_TabDirektDruckSettingSmartPart)
			{
				m_TabDirektDruckSettingSmartPart = SmartPartManager.AddNewSmartPart("Torderel.Irw.SystemComponents.IrwDruck.InternalShares.TabDirektDruckSettingSmartPart", "Torderel.Irw.SystemComponents.IrwDruck.InternalShares.TabDirektDruckSettingSmartPart", this);
			}

			State state = Parent.State;
			// This copy also refreshes m_ExtendedGrid from State (through the ExtendedGrid getter
			// in the guard); the m_ExtendedGrid.Key access below depends on it.
			GetParentStateToThisState(state);

			ISettingsManager settingsManager = Services.Get<ISettingsManager>();
			Guard.MemberNotNull(settingsManager, "settingsManager is null");

			// Bevorzugt aus dem Setting lesen
			if (!string.IsNullOrEmpty(m_ExtendedGrid.Key))
			{
				TabellenDirektDruckSettings tabellenDirektDruckSettings = settingsManager.ReadSettings<TabellenDirektDruckSettings>(settingsManager.ActiveSettingsContextKey, m_ExtendedGrid.Key, false, NotPresentBehavior.Default);
				TabellenDirektDruckSettings defaultTabellenDirektDruckSettings = GetStandardSettings(settingsManager);

				// A missing setting in the active context falls back to the default context, and
				// then to new TabellenDirektDruckSettings(true).
				if (null == tabellenDirektDruckSettings)
				{
					tabellenDirektDruckSettings = defaultTabellenDirektDruckSettings;
				}
				if (tabellenDirektDruckSettings.PdfParamSetID == 0)
				{
					tabellenDirektDruckSettings.PdfParamSetName = "SkyPDF Pro Driver (*.pdf)";
				}
				State["TabellenDirektDruckSettings"] = tabellenDirektDruckSettings;
			}

			// Keys der Gruppengitter von oben nach unten ermitteln
			GroupSortInformation groupSortInformation = new GroupSortInformation(ExtendedGrid, m_MergeGroupList, null);
			m_HasGroups = groupSortInformation.HasGroups;
			List<String> groupTextArray = groupSortInformation.GetGroupsTextArrayForPageBreak(m_DoGridRepeat);
			State["TabellenDirektDruckGroupInfo"] = groupTextArray;
			State["TabellenDirektDruckAllowGroupBy"] = m_ExtendedGrid.AllowGroupBy;
			State["DoGridRepeat"] = m_DoGridRepeat;

			// The helper must exist before its JobDefinition can be put in State for the dialog.
			LoadPrintHelperWorkItem();

			// Um den Report unterdrücken zu können muß die JobDefinition bekannt sein. (Hierfür muß initialisiert werden)
			State["Torderel.Irw.SystemComponents.Reports.JobDefinition"] = m_PrintHelperWorkItem.JobDefinition;

			// Jetzt gehts los: Dialog anzeigen...
			m_ShellWsSettingDialog.Show(m_TabDirektDruckSettingSmartPart);
			// Aufräumen
			RemoveSmartpartSettingDialog();

			// Wurde gedrückt und kommt dann sofort raus
			object defaultPushButton = State["TabellenDirektDruckSettingsButton"];
			Type tp = defaultPushButton.GetType();
			if (tp.Name == "JobTypes")
			{
				jobType = (JobTypes)defaultPushButton;
				RunPrintNow(jobType);
			}
			else
			{
				// No print requested: the helper is terminated and column settings dropped, so the
				// next run starts from fresh objects.
				if (null != m_PrintHelperWorkItem)
				{
					((WorkItem)m_PrintHelperWorkItem).Terminate();
					m_PrintHelperWorkItem = null;
					if (null != m_SpecificColumnSettings)
					{
						m_SpecificColumnSettings = null;
					}
				}
			}
		}

		/// <summary>
		/// Copies only non-null entries, so a null in the parent's State never erases a value this
		/// work item already holds.
		/// </summary>
		private void GetParentStateToThisState(State state)
		{
			foreach (string key in state)
			{
				// Nur den eigenen Context füllen
				if (null != state[key])
				{
					// Owned object --> ownership gegenstand verschieben
					State[key] = state[key];
				}
			}
			// Besides checking that a grid was set, the property read syncs the m_ExtendedGrid
			// field from State.
			Guard.MemberNotNull(ExtendedGrid, "extendedGrid is null");
		}

		/// <summary>
		/// Events from other workspaces are ignored; the action host is switched only while it is
		/// attached.
		/// </summary>
		private void OnSdiWorkspaceActivated(object sender, WorkspaceEventArgs e)
		{
			if (sender.Equals(m_ShellWsSettingDialog))
			{
				if (m_ShellWsSettingDialog != null)
				{
					if ((null != m_ShellWsSettingDialog.ActionSourceHost) && m_ShellWsSettingDialog.ActionSourceHost.IsAttached)
					{
						m_ShellWsSettingDialog.ActionSourceHost.IsActive = true;
					}
				}
			}
		}

		private void OnSdiWorkspaceDeactivated(object sender, WorkspaceEventArgs e)
		{
			if (sender.Equals(m_ShellWsSettingDialog))
			{
				if (m_ShellWsSettingDialog != null)
				{
					if ((null != m_ShellWsSettingDialog.ActionSourceHost) && m_ShellWsSettingDialog.ActionSourceHost.IsAttached)
					{
						m_ShellWsSettingDialog.ActionSourceHost.IsActive = false;
					}
				}
			}
		}

		/// <summary>
		/// Closing is handled like deactivation: the action host becomes inactive.
		/// </summary>
		private void OnSdiWorkspaceClosed(object sender, WorkspaceEventArgs e)
		{
			if (sender.Equals(m_ShellWsSettingDialog))
			{
				if (m_ShellWsSettingDialog != null)
				{
					if ((null != m_ShellWsSettingDialog.ActionSourceHost) && m_ShellWsSettingDialog.ActionSourceHost.IsAttached)
					{
						m_ShellWsSettingDialog.ActionSourceHost.IsActive = false;
					}
				}
			}
		}

		/// <summary>
		/// Does nothing once m_ShellWsSettingDialog is null, and sets it to null at the end, so
		/// calling it from both DoJob and Dispose is harmless.
		/// </summary>
		private void RemoveSmartpartSettingDialog()
		{
			if (null != m_ShellWsSettingDialog)
			{
				SmartPartManager.RemoveSmartPart(m_TabDirektDruckSettingSmartPart, this);

				// The smart part is disposed directly if it is IDisposable, otherwise through the
				// platform object of its IWindow.
				IDisposable disposeable = m_TabDirektDruckSettingSmartPart as IDisposable;
				if (null != disposeable)
				{
					disposeable.Dispose();
				}
				else
				{
					disposeable = ((IWindow)m_TabDirektDruckSettingSmartPart).PlatformObject as IDisposable;
					if (null != disposeable)
					{
						disposeable.Dispose();
					}
				}

				m_ShellWsSettingDialog.ShellWorkspaceActivated -= OnSdiWorkspaceActivated;
				m_ShellWsSettingDialog.ShellWorkspaceDeactivated -= OnSdiWorkspaceDeactivated;
				m_ShellWsSettingDialog.ShellWorkspaceClosed -= OnSdiWorkspaceClosed;

				m_TabDirektDruckSettingSmartPart = null;
				// The workspace is removed from both the local collection and the
				// WorkspaceManager, each only if still present there.
				if (Workspaces.Contains(m_ShellWsSettingDialog.Key))
				{
					Workspaces.Remove(m_ShellWsSettingDialog);
				}

				if (WorkspaceManager.Workspaces.Contains(m_ShellWsSettingDialog))
				{
					WorkspaceManager.RemoveWorkspace(m_ShellWsSettingDialog, this);
				}
				m_ShellWsSettingDialog = null;
			}
		}

		/// <summary>
		/// Same teardown as the settings dialog, for the preview window and its deck view; guarded
		/// by m_ShellWsSDIPreviewDialog in the same way.
		/// </summary>
		void RemoveSmartpartSDIPreviewDialog()
		{
			if ((null != m_ShellWsSDIPreviewDialog))
			{
				SmartPartManager.RemoveSmartPart(m_DeckWsViewSDIPreviewDialog, this);
				IDisposable disposeable = m_DeckWsViewSDIPreviewDialog as IDisposable;
				if (null != disposeable)
				{
					disposeable.Dispose();
				}
				else
				{
					disposeable = ((IWindow)m_DeckWsViewSDIPreviewDialog).PlatformObject as IDisposable;
					if (null != disposeable)
					{
						disposeable.Dispose();
					}
				}

				m_ShellWsSDIPreviewDialog.ShellWorkspaceClosed -= WsSDIPreviewDialog_ShellWorkspaceClosed;

				m_DeckWsViewSDIPreviewDialog = null;
				if (Workspaces.Contains(m_ShellWsSDIPreviewDialog.Key))
				{
					Workspaces.Remove(m_ShellWsSDIPreviewDialog);
				}

				if (WorkspaceManager.Workspaces.Contains(m_ShellWsSDIPreviewDialog))
				{
					WorkspaceManager.RemoveWorkspace(m_ShellWsSDIPreviewDialog, this);
				}
				m_ShellWsSDIPreviewDialog = null;
			}
		}

		/// <summary>
		/// Runs one print/export with the helper: configure, build report(s), run the helper's job,
		/// report the outcome, then decide when the helper is terminated.
		/// </summary>
		private void RunPrintNow(JobTypes jobType)
		{
			m_ReportsSucceeded = 0;
			if (null != BeforePrintNow)
			{
				// BeforePrintNow is raised only for PrintOrPreview jobs.
				if (jobType == JobTypes.PrintOrPreview)
				{
					BeforePrintNow.Invoke();
				}
			}
			WorkItemBase workitem = m_PrintHelperWorkItem as WorkItemBase;
			if (null != m_PrintHelperWorkItem && null != workitem)
			{
				// With SDI preview, output goes to the deck view of a separate modal window;
				// otherwise the helper uses this work item's default workspace.
				if (ShowPreviewInSDI && (jobType == JobTypes.PrintOrPreview))
				{
					CreateSDIPreviewDialog(workitem);
				}
				else
				{
					workitem.DefaultWorkspaceKey = DefaultWorkspaceKey;
				}

				m_PrintHelperWorkItem.Job = jobType;

				// Printer name, copy count, PDF-export option and PDF parameter set are taken from
				// the settings stored in State, if any.
				object torderelArt = State["TabellenDirektDruckSettings"];
				if (null != torderelArt)
				{
					TabellenDirektDruckSettings tabellenDirektDruckSettings = (TabellenDirektDruckSettings)torderelArt;
					m_PrintHelperWorkItem.JobDefinition.PrintManager.Settings.GeneralPrinterName = tabellenDirektDruckSettings.PrinterName;
					m_PrintHelperWorkItem.JobDefinition.PrintManager.Settings.AnzahlDruck = tabellenDirektDruckSettings.Exemplare;
					m_PrintHelperWorkItem.JobDefinition.PrintManager.Settings.PDFExportGesamtDoku = tabellenDirektDruckSettings.PdfExportGesamtDoku;
					m_PrintHelperWorkItem.JobDefinition.PrintManager.Settings.PdfParamSetID = tabellenDirektDruckSettings.PdfParamSetID;
				}

				SetJobEinstellungen();

				XPathNavigator nav = m_PrintHelperWorkItem.JobDefinition.Node.CreateNavigator().SelectSingleNode("Engines/Engine/Layout");
				Guard.ArgumentNotNull(nav, "enginelayout");
				// Settings XML is written into the Layout node before DoOneJob or any repetition
				// reads the job definition.
				WriteTabellenDirektDruckSettings(nav, m_ExtendedGrid);

				// PrintOrPreview always builds exactly one report here, whatever DoGridRepeat
				// says; only other job types use the repeat callback.
				if ((jobType == JobTypes.PrintOrPreview) || (false == m_DoGridRepeat))
				{
					// Aufruf des PrintHelper's
					Cursor.Current = Cursors.WaitCursor;
					DoOneJob(((WorkItemBase)m_PrintHelperWorkItem).State);

					// Nur bei PrintType == PrintOrPreview dürfen schon Dialoge geöffnet werden.
					m_PrintHelperWorkItem.DoJob(jobType);
				}
				else
				{
					// In the repeat case no report is built here; the helper calls OnRepeatJob,
					// and each true return builds one more report into the helper's State.
					m_PrintHelperWorkItem.RepeatJob = this.OnRepeatJob;
					m_PrintHelperWorkItem.DoJob(jobType);
				}
				if (null != this.FinishedPrintNow)
				{
					this.FinishedPrintNow();
				}
				// Zero means no report got past the skip checks in DoOneJob, so the user gets
				// message 22303 instead of output.
				if (m_ReportsSucceeded == 0)
				{
					IMessageObject messageObject = this.MessageManager.GetMessageObject("Torderel.Irw.Basis.22303");
					this.MessageManager.Show(messageObject);
				}
				else
				{
					// The preview window is shown only for an SDI PrintOrPreview run whose window
					// exists and whose helper result compares at or below
					// WorkItemResult.Exception.
					if ((workitem.WorkItemResult <= WorkItemResult.Exception) && (ShowPreviewInSDI && (jobType == JobTypes.PrintOrPreview)) && (null != m_ShellWsSDIPreviewDialog))
					{
						m_ShellWsSDIPreviewDialog.Show(m_DeckWsViewSDIPreviewDialog);
					}
				}
			}

			// Non-preview jobs end the helper at once. A preview without SDI ends it when the
			// nested IrwDruckWorkItem terminates, and an SDI preview ends it when its window
			// closes.
			if (jobType != JobTypes.PrintOrPreview)
			{
				((WorkItem)m_PrintHelperWorkItem).Terminate();
				m_PrintHelperWorkItem = null;
			}
			else
			{
				if (false == ShowPreviewInSDI)
				{
					// Ist der IrwDruck-Workitem bereits terminiert
					WorkItem irwDruckWorkIem = FindIrwDruckWorkItem(m_PrintHelperWorkItem as WorkItem);
					if (null != irwDruckWorkIem)
					{
						irwDruckWorkIem.Terminated += OnIrwDruckWorkItemTerminated;
					}
				}
			}
		}

		/// <summary>
		/// Builds the modal preview window (at least 800 by 800, centred on its parent) and points
		/// the helper's default workspace at its deck view.
		/// </summary>
		private void CreateSDIPreviewDialog(WorkItemBase workitem)
		{
			WindowSmartPartInfo wsp = new WindowSmartPartInfo();
			wsp.AcceptButton = null;
			wsp.ApplicationTopMost = true;
			wsp.CancelButton = null;
			wsp.Description = "";
			wsp.MinimizeBox = true;
			wsp.MaximizeBox = true;
			wsp.MinimumSize = new System.Drawing.Size(800, 800);
			wsp.Modal = true;
			wsp.ShowIcon = true;
			wsp.ShowInTaskbar = true;
			wsp.StartPosition = FormStartPosition.CenterParent;
			wsp.Title = "Seitenansicht";

			m_PrintHelperWorkItem.JobSub &= ~JobSubTypes.NoOutputTarget;

			// falls er bereits exsistiert -->löschen 
			if (null != WorkspaceManager.GetWorkspace("TabDirektDruckWorkItemSDIPreviewDialog", this))
			{
				WorkspaceManager.RemoveWorkspace("TabDirektDruckWorkItemSDIPreviewDialog", this);
			}

			m_ShellWsSDIPreviewDialog = CreateSdiWorkspace("TabDirektDruckWorkItemSDIPreviewDialog");
			// A new GUID gives each deck view its own smart part id.
			m_DeckWsViewSDIPreviewDialog = SmartPartManager.AddNewSmartPart<IDeckWorkspaceView>(System.Guid.NewGuid().ToString(), this);
			m_ShellWsSDIPreviewDialog.ShellWorkspaceClosed += WsSDIPreviewDialog_ShellWorkspaceClosed;

			SmartPartInfoProvider smartPartInfoProvider = new SmartPartInfoProvider();

			smartPartInfoProvider.Items.Add(wsp);
			m_DeckWsViewSDIPreviewDialog.SmartPartInfoProvider = smartPartInfoProvider;

			workitem.DefaultWorkspaceKey = m_DeckWsViewSDIPreviewDialog.WorkspaceKey;

		}

		/// <summary>
		/// Closing the preview window ends the run: the helper is terminated and the window torn
		/// down.
		/// </summary>
		private void WsSDIPreviewDialog_ShellWorkspaceClosed(object sender, WorkspaceEventArgs e)
		{
			((WorkItem)m_PrintHelperWorkItem).Terminate();
			m_PrintHelperWorkItem = null;
			RemoveSmartpartSDIPreviewDialog();
		}

		/// <summary>
		/// Depth-first search through child work items for one whose type is exactly
		/// IrwDruckWorkItem (subclasses do not match); returns the first match, or null for a null
		/// start.
		/// </summary>
		private WorkItem FindIrwDruckWorkItem(WorkItem wi)
		{
			if (null != wi)
			{
				foreach (var item in wi.WorkItems)
				{
					if ((null != item.Value) && (item.Value.GetType() == typeof(IrwDruckWorkItem)))
					{
						return item.Value;
					}
					WorkItem resultworkItem = FindIrwDruckWorkItem(item.Value);
					if (null != resultworkItem)
					{
						return resultworkItem;
					}
				}
			}
			return null;
		}

		/// <summary>
		/// Unsubscribes first, so the handler runs only once per subscription, then terminates the
		/// helper if one is still held.
		/// </summary>
		private void OnIrwDruckWorkItemTerminated(object sender, EventArgs e)
		{
			WorkItem workItem = sender as WorkItem;
			if (null != workItem)
			{
				workItem.Terminated -= OnIrwDruckWorkItemTerminated;
			}
			WorkItem responseWorkItem = m_PrintHelperWorkItem as WorkItem;
			if (null != responseWorkItem)
			{
				responseWorkItem.Terminate();
				m_PrintHelperWorkItem = null;
			}
		}

		private void SetJobEinstellungen()
		{
			// The assignment starts JobSub from OutputTargetAusgabe and OnDemand, so every flag
			// below is set or cleared explicitly from this work item's properties.
			m_PrintHelperWorkItem.JobSub = JobSubTypes.OutputTargetAusgabe;
			m_PrintHelperWorkItem.JobSub |= JobSubTypes.OnDemand;
			m_PrintHelperWorkItem.NoAusgabesteuerung = true;
			// Sync / ASync ausgabe
			if (m_ForceSync)
			{
				m_PrintHelperWorkItem.JobSub |= JobSubTypes.Sync;
			}
			else
			{
				m_PrintHelperWorkItem.JobSub &= ~JobSubTypes.Sync;
			}

			// Preview.HideClose
			m_PrintHelperWorkItem.PreviewHideClose = m_PreviewHideClose;

			// AlleAusgabeZiele
			if (m_PreviewAlleAusgabeZiele)
			{
				m_PrintHelperWorkItem.JobSub |= JobSubTypes.PreviewAlleAusgabeZiele;
			}
			else
			{
				m_PrintHelperWorkItem.JobSub &= ~JobSubTypes.PreviewAlleAusgabeZiele;
			}

			if (m_NoWaitDialog)
			{
				m_PrintHelperWorkItem.JobSub |= JobSubTypes.NoWaitDialog;
			}
			else
			{
				m_PrintHelperWorkItem.JobSub &= ~JobSubTypes.NoWaitDialog;
			}
		}

		/// <summary>
		/// Returns false when no RepeatGrid delegate is set; a report is built only for a true
		/// return.
		/// </summary>
		private bool OnRepeatJob(IPrintWorkItem printWorkItem)
		{
			bool result = false;
			if (null != RepeatGrid)
			{
				result = RepeatGrid();
			}
			if (result)
			{
				DoOneJob(((WorkItemBase)printWorkItem).State);
			}
			return result;
		}

		/// <summary>
		/// Builds one report into the given helper State: it copies variables, produces the RDL
		/// layout from the grid and the print data records, and marks the job as skipped when there
		/// is nothing to print.
		/// </summary>
		private bool DoOneJob(State state)
		{
			IrwDruckGenerateRdlTabDirektDruck irwDruckGenerateRdlTabDirektDruck = new IrwDruckGenerateRdlTabDirektDruck();

			if (null != m_PrintHelperWorkItem.JobDefinition)
			{
				// Later values win: an entry set with SetValue overwrites the same key already in
				// Variablen.
				foreach (KeyValuePair<string, object> entry in this.m_Variables)
				{
					m_PrintHelperWorkItem.JobDefinition.Variablen[entry.Key] = entry.Value;
				}
			}

			XPathNavigatorEx navex = (XPathNavigatorEx)m_PrintHelperWorkItem.JobDefinition.Node.CreateNavigator().SelectSingleNode("Engines/Engine/Layout");

			irwDruckGenerateRdlTabDirektDruck.GenerateRdlDocTabDirektDruck.AllNegativValuesInRed = m_AllNegativValuesInRed;
			irwDruckGenerateRdlTabDirektDruck.GenerateRdlDocTabDirektDruck.HideDataRows = m_HideDataRows;
			irwDruckGenerateRdlTabDirektDruck.GenerateRdlDocTabDirektDruck.HideTotalRow = m_HideTotalRow;
			irwDruckGenerateRdlTabDirektDruck.GenerateRdlDocTabDirektDruck.ReportApplicationOnlyIfNotIRW = this.m_ReportApplicationOnlyIfNotIRW;
			irwDruckGenerateRdlTabDirektDruck.GenerateRdlDocTabDirektDruck.ImageInformationList = m_ImageInformationList;

			irwDruckGenerateRdlTabDirektDruck.MergeGroupList = m_MergeGroupList;

			irwDruckGenerateRdlTabDirektDruck.SpecificColumnSettings = m_SpecificColumnSettings;

			using (TimerHelper timerHelper = new TimerHelper("TabDirektDruck - DoOneJob"))
			{
				// Text measurement uses the default printer's graphics, so the column widths
				// depend on that printer. Mono makes no measurement graphics of a printer: there
				// the screen's measures the texts.
				PrinterSettings printerSettings = new PrinterSettings();
				using (System.Drawing.Graphics graphics = Environment.OSVersion.Platform == PlatformID.Win32NT ? printerSettings.CreateMeasurementGraphics() : System.Drawing.Graphics.FromHwnd(IntPtr.Zero))
				{
					// Liste kopieren
					System.Collections.IList listCopy = GetDataSource();

					irwDruckGenerateRdlTabDirektDruck.RunGridModusDirectExtendedGrid(navex, m_PrintHelperWorkItem.JobDefinition, m_ExtendedGrid, graphics, listCopy);

					// Jetzt das LookupGroup fachlich befüllen und melden.
					DataTable lookupGroupTable = irwDruckGenerateRdlTabDirektDruck.GenerateDataListsTabDirektDruck.GenerateLookupGroupRecord();
					if (null != lookupGroupTable)
					{
						// Stored in the helper's State passed in, not in this work item's State.
						state["Torderel.Irw.SystemComponents.IrwDruck.Workflow.TabDirektDruckLookupGroup"] = lookupGroupTable.DefaultView;
					}
					// Keine Liste da also auch keine Daten da..mit einem Leerreport werden wir auch nichts anfangen können.
					IList<PrintDataRecord> printDataRecord = new List<PrintDataRecord>();
					// A list that is not an IList (null here) marks the job Skip and counts no
					// report.
					if (null == listCopy)
					{
						// leere Liste --> nichts zu machen
						SetSkipReport(true);
						return false;
					}

					if ((0 == listCopy.Count) && m_HasGroups)
					{
						// leere Liste --> nichts zu machen
						SetSkipReport(true);
						return false;
					}
					printDataRecord.Clear();
					printDataRecord = irwDruckGenerateRdlTabDirektDruck.GenerateDataListsTabDirektDruck.GeneratePrintDataRecord(listCopy);
					if (printDataRecord.Count > 0)
					{
						StringBuilder generatedFields = new StringBuilder(100);
						// Only the first record's property descriptors are scanned. Example: names
						// A_AttrGrid_1 and B_AttrGrid_2 give "A_AttrGrid_1;B_AttrGrid_2;", and the
						// trailing semicolon is cut below.
						foreach (PropertyDescriptor pd in printDataRecord[0].PrintDataRecordManager.PropertyDescriptorCollection)
						{
							if (pd.Name.Contains("_AttrGrid_"))
							{
								generatedFields.Append(pd.Name+";");
							}
						}
						XPathNavigator navDataFields = ((XPathNavigator)navex).SelectSingleNode("DataFields");
						if (navDataFields != null)
						{
							// The old DataFields node is always removed; a new one is added only
							// when at least one matching name was found.
							navDataFields.DeleteSelf();
						}
						if (generatedFields.Length > 0)
						{
							XPathNavigator navDataFieldsEx = navex.AppendChilds("DataFields");
							if (navDataFieldsEx.MoveToAttribute("AttrGrid_Fields", ""))
							{
								navDataFieldsEx.SetValue(generatedFields.ToString(0, generatedFields.Length-1));
							}
							else
							{
								navDataFieldsEx.CreateAttribute("", "AttrGrid_Fields", "", generatedFields.ToString(0, generatedFields.Length-1));
							}
						}
					}
					
					// Datenquelle steht nun fest. Wird auch für die Wasserzeichenvorlagen benötigt.
					// Falls kein Ergebnis vorliegt, wird der View des initial übergebenen Grids verwendet.
					state["Torderel.Irw.SystemComponents.IrwDruck.Workflow.TabDirektDruckDataSource"] = printDataRecord != null ? printDataRecord : (object)this.m_ExtendedGrid.DataSource;

					// Da alles was in der CIS errechnet und generiert wurde jetzt in IRWDruck läuft,
					// kann an dieser Stelle die Spaltenanzahl und noch einiges mehr korrekt bestimmt werden.
					bool skipReport = irwDruckGenerateRdlTabDirektDruck.MakeColumnInfoReady(lookupGroupTable, graphics, printDataRecord.Count);
					SetSkipReport(skipReport);

					if (skipReport)
					{
						return false;
					}

					// und jetzt die RDL bauen.
					irwDruckGenerateRdlTabDirektDruck.GenerateRdlDocTabDirektDruck.GenerateRdl(navex, graphics);
					// Column settings are dropped after a successful build so the next access
					// rebuilds them from the grid.
					if (null != m_SpecificColumnSettings)
					{
						m_SpecificColumnSettings = null;
					}
					m_ReportsSucceeded++;
				}
			}

			return true;
		}

		/// <summary>
		/// Writes Skip="true" or "false" on the job definition's root node, creating the attribute
		/// if it is missing.
		/// </summary>
		private void SetSkipReport(bool skip)
		{
			XPathNavigator nav = null;
			nav = (XPathNavigator)m_PrintHelperWorkItem.JobDefinition.Node.CreateNavigator();
			if (nav != null)
			{
				// Das Attribut ist sowohl bei den Settings als auch für den Report da und somit irgendwo vorhanden...
				if (nav.MoveToAttribute("Skip", ""))
				{
					nav.SetValue(skip.ToString().ToLower());
				}
				else
				{
					nav.CreateAttribute("", "Skip", "", skip.ToString().ToLower());
				}
			}
		}

		/// <summary>
		/// Unwraps a BindingSource; a DataSet yields its first table's DefaultView, an
		/// IExtendedDataSource inside a BindingSource yields its VirtualList, and anything that is
		/// not an IList yields null.
		/// </summary>
		private System.Collections.IList GetDataSource()
		{
			System.Collections.IList resultDataSource = null;
			if (null == m_ExtendedGrid.DataSource)
			{
				throw new Exception("REB22302 - Es wurde noch keine Liste ausgewählt.");
			}

			BindingSource bindingSource = m_ExtendedGrid.DataSource as BindingSource;
			object dataSource = null != bindingSource ? bindingSource.DataSource : m_ExtendedGrid.DataSource;

			System.Data.DataSet ds = dataSource as System.Data.DataSet;
			if (null != ds)
			{
				dataSource = ds.Tables[0].DefaultView;
			}
			else if (null != bindingSource)
			{
				IExtendedDataSource eds = bindingSource.DataSource as IExtendedDataSource;
				if (null != eds)
				{
					dataSource = eds.VirtualList;
				}
			}
			resultDataSource = dataSource as System.Collections.IList;
			return resultDataSource;

		}

		private void WriteTabellenDirektDruckSettings(XPathNavigator nav, ExtendedGrid extGrid)
		{
			// WriteDruckerartAuswahl
			object torderelArt = State["TabellenDirektDruckSettings"];
			if (null != torderelArt)
			{
				TabellenDirektDruckSettings tabellenDirektDruckSettings = (TabellenDirektDruckSettings)torderelArt;
				// Setting wegschreiben falls vorhanden
				if (!String.IsNullOrEmpty(extGrid.Key))
				{
					ISettingsManager settingsManager = Services.Get<ISettingsManager>();
					if (!String.IsNullOrEmpty(settingsManager.ActiveSettingsContextKey))
					{
						settingsManager.WriteSettings(tabellenDirektDruckSettings, extGrid.Key);
					}
				}

				object settingsobj = torderelArt;
				// The settings object is XML-serialized into memory and placed as the content of a
				// fresh DruckLayout child of the Layout node, replacing any earlier one.
				using (MemoryStream str = new MemoryStream())
				{
					using (XmlWriter writer = XmlWriter.Create(str))
					{
						XmlSerializer serializer = new XmlSerializer(settingsobj.GetType());
						serializer.Serialize(writer, settingsobj);
					}
					// Rewinds the stream so the reader starts from the serialized document.
					str.Position = 0;
					// A clone is moved so the caller's navigator stays on the Layout node.
					XPathNavigator nav2 = nav.Clone();
					XPathNavigator navToAlt = nav2.SelectSingleNode("DruckLayout");
					if (null != navToAlt)
					{
						navToAlt.DeleteSelf();
					}

					nav2.AppendChildElement("", "DruckLayout", "", "");
					nav2 = nav2.SelectSingleNode("DruckLayout");
					using (XmlReader reader = XmlReader.Create(str))
					{
						nav2.AppendChild(reader);
					}
					str.Close();
				}
			}
		}

		/// <summary>
		/// Only creates a helper when none is held; the helper is run before ReportApplication and
		/// ReportName are set on it.
		/// </summary>
		private void LoadPrintHelperWorkItem()
		{
			if (null == m_PrintHelperWorkItem)
			{
				m_PrintHelperWorkItem = m_WorkItemManager.GetWorkItem(this, "Torderel.Irw.SystemComponents.Reports.PrintHelperWorkItem") as IPrintHelperWorkItem;

				((WorkItemBase)m_PrintHelperWorkItem).DefaultWorkspaceKey = DefaultWorkspaceKey;
				m_PrintHelperWorkItem.PropertyWorkspace = null;
				((WorkItemBase)m_PrintHelperWorkItem).Context = this.Context;

				((WorkItemBase)m_PrintHelperWorkItem).Run();

				// Anwendung nutzen...
				m_PrintHelperWorkItem.ReportApplication = m_ReportApplicationOnlyIfNotIRW;

				m_PrintHelperWorkItem.ReportName = "TabellenDirektDruck";

				// JobDefinition muss hier erzeugt werden, andernfalls gibt es OutOfMemoryExceptions!
				((WorkItemBase)m_PrintHelperWorkItem).State["Torderel.Irw.SystemComponents.Reports.JobDefinition"] = m_PrintHelperWorkItem.JobDefinition;

				IList<Printer> printer = ((IPrintManagerBase)m_PrintHelperWorkItem.JobDefinition.PrintManager).PrinterList;
				// The helper's printer list is published in this work item's State.
				State["PrinterList"] = printer;
				ActionManager.QueryStatus(m_PrintHelperWorkItem);
			}
		}

		/// <summary>
		/// Reads the default context only when DefaultSettingsContextKey is set; otherwise, or when
		/// nothing is found there, returns new TabellenDirektDruckSettings(true).
		/// </summary>
		TabellenDirektDruckSettings GetStandardSettings(ISettingsManager settingsManager)
		{
			TabellenDirektDruckSettings result = null;
			if (!string.IsNullOrEmpty(m_DefaultSettingsContextKey))
			{
				result = settingsManager.ReadSettings<TabellenDirektDruckSettings>(m_DefaultSettingsContextKey, m_ExtendedGrid.Key, false, NotPresentBehavior.Default);
			}
			if (null == result)
			{
				result = new TabellenDirektDruckSettings(true);
			}
			return result;
		}

		public void SetExtendedGrid(object extendedGrid)
		{
			Guard.ArgumentNotNull(extendedGrid, "extendedGrid");
			if (null != extendedGrid)
			{
				// An object that is not an ExtendedGrid is stored as null, and the guard in
				// GetParentStateToThisState then stops DoJob.
				this.ExtendedGrid = extendedGrid as ExtendedGrid;
			}
			Guard.MemberNotNull(extendedGrid, "SetExtendedGrid - extendedGrid");
		}
		/// <summary>
		/// Values wait in m_Variables until the next DoOneJob copies them into the job definition;
		/// they are kept for later runs.
		/// </summary>
		public void SetValue(string name, object value)
		{
			m_Variables[name] = value;
		}

		/// <summary>
		/// Stores the title, 30 header cells (five rows with Left, Center and Right in two slots
		/// each) and five full-width rows as empty strings, and their five font styles as null; 41
		/// values in all, which overwrite older values on the next build.
		/// </summary>
		public void ResetPageHeaderExtra()
		{
			SetValue("Titel", string.Empty);
			SetValue("PageHeaderExtraRow1Left1", string.Empty);
			SetValue("PageHeaderExtraRow1Left2", string.Empty);
			SetValue("PageHeaderExtraRow1Center1", string.Empty);
			SetValue("PageHeaderExtraRow1Center2", string.Empty);
			SetValue("PageHeaderExtraRow1Right1", string.Empty);
			SetValue("PageHeaderExtraRow1Right2", string.Empty);

			SetValue("PageHeaderExtraRow2Left1", string.Empty);
			SetValue("PageHeaderExtraRow2Left2", string.Empty);
			SetValue("PageHeaderExtraRow2Center1", string.Empty);
			SetValue("PageHeaderExtraRow2Center2", string.Empty);
			SetValue("PageHeaderExtraRow2Right1", string.Empty);
			SetValue("PageHeaderExtraRow2Right2", string.Empty);

			SetValue("PageHeaderExtraRow3Left1", string.Empty);
			SetValue("PageHeaderExtraRow3Left2", string.Empty);
			SetValue("PageHeaderExtraRow3Center1", string.Empty);
			SetValue("PageHeaderExtraRow3Center2", string.Empty);
			SetValue("PageHeaderExtraRow3Right1", string.Empty);
			SetValue("PageHeaderExtraRow3Right2", string.Empty);

			SetValue("PageHeaderExtraRow4Left1", string.Empty);
			SetValue("PageHeaderExtraRow4Left2", string.Empty);
			SetValue("PageHeaderExtraRow4Center1", string.Empty);
			SetValue("PageHeaderExtraRow4Center2", string.Empty);
			SetValue("PageHeaderExtraRow4Right1", string.Empty);
			SetValue("PageHeaderExtraRow4Right2", string.Empty);

			SetValue("PageHeaderExtraRow5Left1", string.Empty);
			SetValue("PageHeaderExtraRow5Left2", string.Empty);
			SetValue("PageHeaderExtraRow5Center1", string.Empty);
			SetValue("PageHeaderExtraRow5Center2", string.Empty);
			SetValue("PageHeaderExtraRow5Right1", string.Empty);
			SetValue("PageHeaderExtraRow5Right2", string.Empty);

			SetValue("PageHeaderExtraRow1FullCanGrow", string.Empty);
			SetValue("PageHeaderExtraRow2FullCanGrow", string.Empty);
			SetValue("PageHeaderExtraRow3FullCanGrow", string.Empty);
			SetValue("PageHeaderExtraRow4FullCanGrow", string.Empty);
			SetValue("PageHeaderExtraRow5FullCanGrow", string.Empty);

			SetValue("PageHeaderExtraRow1FullCanGrowFontStyle", null);
			SetValue("PageHeaderExtraRow2FullCanGrowFontStyle", null);
			SetValue("PageHeaderExtraRow3FullCanGrowFontStyle", null);
			SetValue("PageHeaderExtraRow4FullCanGrowFontStyle", null);
			SetValue("PageHeaderExtraRow5FullCanGrowFontStyle", null);

		}

		/// <summary>
		/// The list is created on first use; a width of 0 is stored as given.
		/// </summary>
		public void AddImage(string fileName, float height, float width = 0)
		{
			if (null == m_ImageInformationList)
			{
				m_ImageInformationList = new List<ImageInformation>();
			}

			ImageInformation imageInformation = new ImageInformation();
			imageInformation.Filename = fileName;
			imageInformation.Height = height;
			imageInformation.Width = width;

			m_ImageInformationList.Add(imageInformation);
		}


		/// <summary>
		/// Empties the list but keeps the instance; nothing happens before the first AddImage.
		/// </summary>
		public void ClearImageList()
		{
			if (null != m_ImageInformationList)
			{
				m_ImageInformationList.Clear();
			}
		}

		/// <summary>
		/// DoPreview runs DoJob only when this returns true; with no delegate set, printing always
		/// goes ahead.
		/// </summary>
		public BeforePrintDelegate BeforePrint
		{
			get;
			set;
		}

		public BeforePrintNowDelegate BeforePrintNow
		{
			get;
			set;
		}

		public FinishedPrintNowDelegate FinishedPrintNow
		{
			get;
			set;
		}

		public RepeatGridDelegate RepeatGrid
		{
			get;
			set;
		}

		public ShowSelectionDelegate ShowSelection
		{
			get;
			set;
		}

		/// <summary>
		/// Both refresh callbacks only check their argument and do nothing else.
		/// </summary>
		public void RefreshBecauseOfContextChanged(ContextChangeInfo contextChangeInfo)
		{
			Guard.ArgumentNotNull(contextChangeInfo, "contextChangeInfo");
		}
		public void RefreshBecauseOfBestandChanged(RefreshInfo refreshInfo)
		{
			Guard.ArgumentNotNull(refreshInfo, "refreshInfo");
		}
		#endregion

		#region Actions

		[ActionStatus("Torderel.Irw.Common.PrintTable")]
		public void OnActionStatusPrintTable(CommandStatusQueryResult result)
		{
			result.Executable = true;
		}

		#region Print
		[ActionStatus("File.Print")]
		public void OnActionStatusPrint(CommandStatusQueryResult result)
		{
			// While a helper exists its own status logic decides; without one the action is always
			// enabled.
			IPrintActionTarget printWorkItem = m_PrintHelperWorkItem as IPrintActionTarget;
			if (null != printWorkItem)
			{
				printWorkItem.OnActionStatusPrint(result);
			}
			else
			{
				result.Executable = true;
			}
		}
		#endregion
		#region PrintTable
		[ActionTarget("Torderel.Irw.Common.PrintTable")]
		public void DoPreview()
		{
			// The flag is static, so a print started from any instance blocks this action on all
			// instances until it is reset.
			if (m_PreventDouble)
				return;

			m_PreventDouble = true;
			try
			{
				// falls noch keiner da ist: hole den zuletzt verwendeten...
				if (m_Workspace == null)
				{
					// The workspace is looked up once and cached; a missing default workspace
					// throws, and the catch below handles it.
					m_Workspace = Workspaces.Get(DefaultWorkspaceKey);
					if (m_Workspace == null)
					{
						throw new DefaultWorkspaceKeyNotExistsException();
					}
				}
				// Befindet sich das Workitem im abgeräumten-Zustand ist der Preview-Call vom ALT-Payroll auszuführen.
				// nicht ausführen
				if (Status == WorkItemStatus.Terminated || null == Context)
				{
					m_PreventDouble = false;
					return;
				}
				// Throws when the use case lock check fails; the catch below shows the error.
				UseCaseLockingManager.VerifyIAMLockWithException("Torderel.Irw.Common.PrintTable", this.Context);

				bool blockCall = true;
				// All six export types are set on each call, replacing any value set through
				// ExportTypes earlier.
				this.ExportTypes = EnumTabDirektDruckExportType.Drucken
					| EnumTabDirektDruckExportType.ExcelTabelle
					| EnumTabDirektDruckExportType.PdfDatei
					| EnumTabDirektDruckExportType.PdfEmail
					| EnumTabDirektDruckExportType.TextDatei
					| EnumTabDirektDruckExportType.WordTabelle;

				if (null != BeforePrint)
				{
					// The parent's State is copied before BeforePrint so the delegate can read the
					// current grid and settings.
					State state = Parent.State;
					GetParentStateToThisState(state);
					blockCall = BeforePrint();
				}
				if (blockCall)
				{
					DoJob(JobTypes.PrintOrPreview);
					ActionManager.QueryStatus();
				}
			}
			catch (Exception exception)
			{
				// FinishedPrintNow is raised on failure as well, so callers see the end of the
				// attempt either way.
				if (null != FinishedPrintNow)
				{
					FinishedPrintNow();
				}

				// Messages that start with REB22300, REB22301 or REB22302 map to user messages;
				// any other exception is traced and shown in a dialog over the active top window
				// of the cached workspace.
				if (exception.Message.StartsWith("REB22300"))
				{
					IMessageObject messageObject = this.MessageManager.GetMessageObject("Torderel.Irw.Basis.22300");
					this.MessageManager.Show(messageObject);
				}
				else if (exception.Message.StartsWith("REB22301"))
				{
					IMessageObject messageObject = this.MessageManager.GetMessageObject("Torderel.Irw.Basis.22301");
					this.MessageManager.Show(messageObject);
				}
				else if (exception.Message.StartsWith("REB22302"))
				{
					IMessageObject messageObject = this.MessageManager.GetMessageObject("Torderel.Irw.Basis.22302");
					this.MessageManager.Show(messageObject);
				}
				else
				{
					Helper.TraceException(ReportsOpcodes.WorkflowErrors, exception);
					ExceptionInfoDialog.Show(Helper.GetActiveTopWindow(m_Workspace), "Liste drucken - Fehler bei der Ausgabe", null, exception);
				}
			}
			// This reset sits after the catch, so it runs after both a normal return and a handled
			// exception. The early return inside the try resets the flag itself before leaving.
			m_PreventDouble = false;
		}

		/// <summary>
		/// Shared across all instances of this work item.
		/// </summary>
		static bool m_PreventDouble = false;
		#endregion
		#endregion

		#region EventHandling
		/// <summary>
		/// Show Selection in den Tabellendruck Optionen durch Event anzeigen.
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		[EventSubscription("Torderel.Irw.SystemComponents.IrwDruck.Presentation.TabDirektDruck.ShowSelection", ThreadOption.UserInterface)]
		public void OnShowSelectionEvent(object sender, CancelEventArgs e)
		{
			// Ignored unless the use case is active and the run has started.
			if (false == IsUseCaseActive)
			{
				return;
			}
			if (false == IsRunStarted)
			{
				return;
			}
			if (null != ShowSelection)
			{
				bool result = ShowSelection();
				// bei false - Event kanceln
				if (false == result)
				{
					// A false result from ShowSelection cancels the event.
					e.Cancel = true;
				}
			}
		}
		#endregion
	}
}
