/*
 * Drives a dialog, run as a work item, for opening, saving under a name, or administering stored
 * RDL report objects of one application, evaluation type and document type. RunInnerWorkItem reads
 * the call parameter from State and fills a one-table DataSet with the reports returned by the
 * report object service. It publishes that table and the dialog settings to State, shows the
 * dialog smart part, and writes the chosen report or name back into the same parameter. The
 * delete, copy, export, import and rename handlers map the GUIDs they receive back to table rows,
 * act on the stored reports and then republish the table. All of these handlers rely on the filter
 * fields and column indexes that RunInnerWorkItem and the lazily built DataSet set up.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using System.Xml;

using Torderel.Framework.ActionModel;
using Torderel.Framework.Diagnostics;
using Torderel.Framework.EventModel;
using Torderel.Framework.ObjectBuilder;
using Torderel.Framework.PresentationModel;
using Torderel.Framework.PresentationModel.SmartParts;
using Torderel.Framework.PresentationModel.Workspaces;
using Torderel.Framework.ServiceModel;
using Torderel.Framework.WorkItemModel;

using Torderel.Irw.Kernel;
using Torderel.Irw.SystemComponents.IrwDruck.Interface;
using Torderel.Irw.SystemComponents.IrwDruck.Kernel;
using Torderel.Irw.SystemComponents.Reports.Interface;
using Torderel.Irw.SystemComponents.Reports.Kernel;

namespace Torderel.Irw.SystemComponents.IrwDruck.Workflow
{
	/// <summary>
	/// Work item behind the RDL file dialog. It owns its own SDI shell workspace, the dialog smart
	/// part and the list DataSet, and it answers view events published under the RdlFileView and
	/// EventTopics names.
	/// </summary>
	[ActionContext("WorkItem")]
	[WorkItem("Torderel.Irw.SystemComponents.IrwDruck.RdlFileWorkItem")]
	public class RdlFileWorkItem : WorkItemBase
	{
		#region ServerReport

		/// <summary>
		/// These column names are used when the table is built, when rows are filled, and again
		/// when they are published to State under ListeSpaltename* keys, so the view addresses the
		/// same columns.
		/// </summary>
		internal const string mstrSplateHk = "Herkunft";
		internal const string mstrSplateName = "Listbildbezeichnung";
		internal const string mstrSplateGuid = "Guid";
		internal const string mstrSplateSize = "Größe";
		/// <summary>
		/// Cached on first use by ServerReport; nothing shown here reads it further.
		/// </summary>
		private IReportServer mServerReport;
		private IRdlReportObjektService mServerRdlReportObjekt;
		/// <summary>
		/// Resolves the report server from Services on first access and reuses the cached instance
		/// afterwards.
		/// </summary>
		private IReportServer ServerReport
		{
			get
			{
				return this.mServerReport ?? (this.mServerReport = this.Services.Get<IReportServer>(true));
			}
		}

		/// <summary>
		/// Resolves the report object service once and caches it. Several handlers instead call
		/// Services.Get directly, which reaches the same service type.
		/// </summary>
		private IRdlReportObjektService ServiceRdlReportObjekt
		{
			get
			{
				return this.mServerRdlReportObjekt ?? (this.mServerRdlReportObjekt = this.Services.Get<IRdlReportObjektService>(true));
			}
		}

		#endregion

		#region Workspaces und SmartParts

		/// <summary>
		/// Both this field and m_shellFrameWorkspace are set to the same SDI workspace in
		/// OnInitialized. It is null there if that workspace does not implement IShellWorkspace.
		/// </summary>
		private IShellWorkspace m_shellWorkspace;
		private IWorkspace m_shellFrameWorkspace;
		/// <summary>
		/// Holds the SDI workspace named "rdlfile" that shows the dialog. RunInnerWorkItem first
		/// uses it to check the default workspace and then overwrites it.
		/// </summary>
		private IWorkspace m_iWorkspace;
		private IWorkspace mWorkspaceTestArea;
		/// <summary>
		/// The dialog smart part. It is registered for settings and termination once the dialog
		/// result has been read.
		/// </summary>
		private ISmartPart mSmartPartDialog;
		private IActionManager m_actionManager;
		private ISmartPartManager m_smartPartManager;
		private IWorkspaceManager m_workspaceManager;
		/// <summary>
		/// Kept as a field so the same delegate instance is attached to SmartPartActivated in
		/// OnInitialized.
		/// </summary>
		private EventHandler<WorkspaceEventArgs> m_smartPartActivated;
		/// <summary>
		/// Only created when a shell view type key was injected; OnRunStarted branches on whether
		/// it is null.
		/// </summary>
		private ISmartPart m_shellView;
		private string m_shellViewTypeKey;

		#endregion

        #region WorkItemManager

	    /// <summary>
	    /// WorkItemManager
	    /// </summary>
	    [ServiceDependency(Type = typeof(IWorkItemManager))]
	    public IWorkItemManager WorkItemManager { get; set; }

        #endregion

        #region ViewAnzeigeDaten

        /// <summary>
        /// Same table as ViewAnzeigeDatenTable. Going through ViewAnzeigeDaten makes sure the table
        /// and the Index* properties exist before any row lookup.
        /// </summary>
        private DataTable DataTable
        {
            get { return this.ViewAnzeigeDaten.Tables[0]; }
        }

        /// <summary>
        /// These four indexes are assigned only when ViewAnzeigeDaten first builds the table. The
        /// column order is Herkunft 0, Guid 1, Name 2, Size 3, which differs from the order of the
        /// constants.
        /// </summary>
        private int IndexHerkunft { get; set; }
        private int IndexName { get; set; }
        private int IndexGuid { get; set; }
        private int IndexDataSize { get; set; }

        /// <summary>
        /// Set from the single-element lists in the call parameter. GetDate returns these for every
        /// row, so all rows count as belonging to this one filter.
        /// </summary>
        private string Anwendung { get; set; }
        private string Auswertungstyp { get; set; }
	    private string Dokumententyp { get; set; }

        private string GetName(DataRow oRow)
        {
            // Relies on IndexName, so it only works after ViewAnzeigeDaten has built the table.
            return (string)oRow[this.IndexName];
        }

        private string GetGuid(DataRow oRow)
        {
            return (string)oRow[this.IndexGuid];
        }

        /// <summary>
        /// The origin column holds a string; only its first character is used as the origin code. A
        /// null or empty cell would make the indexing throw.
        /// </summary>
        private char GetHerkunft(DataRow oRow)
        {
            return ((string)oRow[this.IndexHerkunft])[0];
        }

        /// <summary>
        /// Child work item started only in test mode, from RunInnerWorkItem.
        /// </summary>
        private RdlFileSimpleSelectionWorkItem TestDeckWorkspace { get; set; }

        private DataSet moAnzeigeDatenDataSet;

        /// <summary>
        /// Daten für die Anzeige
        /// </summary>
        private DataSet ViewAnzeigeDaten
        {
            // Builds the DataSet on first access. The table name "ListeReports" must match the
            // lookup in AddListeneintrag.
            get
            {
                if (this.moAnzeigeDatenDataSet == null)
                {
                    // Anzeige Daten erzeugen
                    this.moAnzeigeDatenDataSet = new DataSet();

                    DataTable oTableReports = new DataTable("ListeReports");
                    oTableReports.Columns.Add(mstrSplateHk, Type.GetType("System.String"));
                    // Each index is set right after its column is added, so it equals that
                    // column's ordinal in the new table.
                    this.IndexHerkunft = 0;
                    oTableReports.Columns.Add(mstrSplateGuid, Type.GetType("System.String"));
                    this.IndexGuid = 1;
                    oTableReports.Columns.Add(mstrSplateName, Type.GetType("System.String"));
                    this.IndexName = 2;
                    oTableReports.Columns.Add(mstrSplateSize, Type.GetType("System.String"));
                    this.IndexDataSize = 3;

                    this.moAnzeigeDatenDataSet.Tables.Add(oTableReports);
                }

                return this.moAnzeigeDatenDataSet;
            }
        }

        /// <summary>
        /// Tabelle aus dem DataSet
        /// </summary>
        private DataTable ViewAnzeigeDatenTable
        {
            get { return this.ViewAnzeigeDaten.Tables[0]; }
        }

        /// <summary>
        /// Reportname Übergeben
        /// </summary>
        private string SBasisNameUebergeben
        {
            // Valid only after RunInnerWorkItem has set ParamAufruf; before that the property
            // access would fail on a null parameter.
            get { return this.ParamAufruf.SBasisName; }
        }

        /// <summary>
        /// Read from State in RunInnerWorkItem. The same object receives the dialog results and is
        /// written back to State.
        /// </summary>
        private RdlFileParam ParamAufruf { get; set; }

        #endregion

		[InjectionConstructor]
		public RdlFileWorkItem([ServiceDependency] IActionManager actionManager, 
			[ServiceDependency] ISmartPartManager smartPartManager, 
			[ServiceDependency] IWorkspaceManager workspaceManager,
            [Dependency(NotPresentBehavior = Torderel.Framework.ConfigurationModel.NotPresentBehavior.ReturnNull)] string shellViewTypeKey)
		{
			m_actionManager = actionManager;
			m_smartPartManager = smartPartManager;
			m_workspaceManager = workspaceManager;
			// Stores the handler as a delegate so OnInitialized can subscribe exactly this
			// instance.
			m_smartPartActivated = OnSmartPartActivated;
			m_shellViewTypeKey = shellViewTypeKey;
		}

		/// <summary>
		/// Gets called when [shell workspace activated].
		/// </summary>
		/// <param name="sender">The sender.</param>
		/// <param name="e">The <see cref = "Torderel.Framework.PresentationModel.Workspaces.WorkspaceEventArgs" /> instance containing the event data.</param>
		[EventSubscription("topic://Torderel.Framework.PresentationModel.Workspaces/ShellWorkspace/Activated")]
		public void OnShellWorkspaceActivated(object sender, WorkspaceEventArgs e)
		{
			// The activation topic is published for any shell workspace, so only events from this
			// work item's own shell workspace switch its action source host on.
			if (!object.ReferenceEquals(sender, m_shellWorkspace))
				return;
			m_shellWorkspace.ActionSourceHost.IsActive = true;
		}

		protected override void Dispose(bool disposing)
		{
			base.Dispose(disposing);
		}

		/// <summary>
		/// Runs the dialog, either directly or through the shell view's activation.
		/// </summary>
		protected override void OnRunStarted()
		{
			base.OnRunStarted();

			// Without a context of its own, the work item takes a clone of the main context. Every
			// service call below passes this Context.
			if (this.Context == null)
				this.Context = (Torderel.Irw.Kernel.Context)Services.Get<IMainContextManager>().MainContext.Clone();

			// With a configured shell view, the dialog starts from OnSmartPartActivated once that
			// view is activated; otherwise it starts here directly.
			if (m_shellView != null)
			{
				m_shellWorkspace.Show(m_shellView);
			}
			else
			{
				// den frameworkmäßigen Shellworkspace dürfen wir hier nicht verwenden, da incrementell UI-Elelemente ins Hauptfenster hereingerissen werden. Das können wir verhindern, wenn wir in die Closedhandler einen unsubscribe für die ganzen Close einbauen
				RunInnerWorkItem();
			}
		}

		protected override void OnTerminated()
		{
			Tracer.Information(TraceCategories.Default, "RdlFileWorkItem: OnTerminated");
			base.OnTerminated();
		}

		[EventSubscription("topic://Torderel.Framework.PresentationModel.Workspaces/ShellWorkspace/Deativated")]
		public void OnShellWorkspaceDeactivated(object sender, WorkspaceEventArgs e)
		{
			// Mirrors OnShellWorkspaceActivated: only this work item's own shell workspace
			// deactivates its action source host.
			if (!object.ReferenceEquals(sender, this.m_shellWorkspace))
				return;
			this.m_shellWorkspace.ActionSourceHost.IsActive = false;
		}

		private void OnSmartPartActivated(object sender, WorkspaceEventArgs e)
		{
			// Starts the dialog on shell view activation only while m_shellFrameWorkspace is null.
			if (m_shellFrameWorkspace == null)
			{
				RunInnerWorkItem();
			}
		}

		protected override void OnInitialized()
		{
			base.OnInitialized();
			// Creates an SDI workspace under a fresh GUID key. The as-cast leaves both fields null
			// if the result is not an IShellWorkspace.
			m_shellFrameWorkspace = m_shellWorkspace = m_workspaceManager.AddNewWorkspace(Guid.NewGuid().ToString(), typeof(SdiWorkspace).FullName, this) as IShellWorkspace;

			// The activation handler and the shell view are set up only when a view type key was
			// injected. This is the case OnRunStarted tests through m_shellView.
			if (!string.IsNullOrEmpty(m_shellViewTypeKey))
			{
				m_shellWorkspace.SmartPartActivated += m_smartPartActivated;

				m_shellView = m_smartPartManager.AddNewSmartPart(Guid.NewGuid().ToString(), m_shellViewTypeKey, this);
			}

			// Registers an action source host under a random key; the activation handlers toggle
			// the shell workspace's host.
			m_actionManager.AddNewActionSourceHost(Guid.NewGuid().ToString(), this);
		}

		/// <summary>
		/// Prepares the list and State, shows the dialog, and converts what the dialog left in
		/// State into the result fields of the call parameter. Any exception is logged and
		/// rethrown.
		/// </summary>
		private void RunInnerWorkItem()
		{
			try
			{
				Tracer.Information(TraceCategories.Default, "RdlFileWorkItem: RunInnerWorkItem");

				// The parameter must be placed in State under this key before the work item runs;
				// a missing or wrongly typed value ends the method with an ArgumentException.
				this.ParamAufruf = base.State["Torderel.Irw.SystemComponents.IrwDruck.Presentation.ReportObjekteDBAccess.RdlFileDilaogParam"] as RdlFileParam;
				if (this.ParamAufruf == null)
					throw new ArgumentException("Aussehen des Dilaoges nicht definiert.");

				// Touching ViewAnzeigeDaten here creates the table and sets the Index* properties
				// before any row is added.
				DataSet oDataSet = this.ViewAnzeigeDaten;

				// Parameter
				string[] strsAnwend = ParamAufruf.ListeAnzeigeAnwendung;
				// Each of the three filter lists must hold exactly one entry. An empty list or a
				// list of two throws, so Anwendung, Auswertungstyp and Dokumententyp always hold
				// one value afterwards.
				if (1 != strsAnwend.Length)
					throw new ArgumentException("Es muss eine Anwenung mit gegeben werden.");
				string[] strsTyp = ParamAufruf.ListeAnzeigeAuswertungstyp;
				if (1 != strsTyp.Length)
					throw new ArgumentException("Es muss ein Auswertungstyp mit gegeben werden.");
				string[] strsD = ParamAufruf.ListeAnzeigeDokumententyp;
				if (1 != strsD.Length)
					throw new ArgumentException("Es muss eine Dokuemententyp mit gegeben werden.");

				this.Anwendung = strsAnwend[0];
				this.Auswertungstyp = strsTyp[0];
				this.Dokumententyp = strsD[0];

				string strAnwendung = strsAnwend[0];
				string strAuswertungstyp = strsTyp[0];
				string strOption = strsD[0];

                // For the application "Kost", a proposed origin of 'I' is replaced by 'K' before
                // it is published and used as the save origin.
                if (strAnwendung.Equals("Kost") && 'I' == ParamAufruf.VorschlagsHerkunft)
                    ParamAufruf.VorschlagsHerkunft = 'K';

				// DatenErmitteln
                 DatenErmittelnNichtAusDatenbank(ref oDataSet, strAnwendung, strAuswertungstyp);
				// Adds one row per report object that the service returns for the single
				// application, evaluation type and document type.
				DatenErmitteln(ref oDataSet, strAnwendung, strAuswertungstyp, strOption);
				// View->Anzeige
				UpdateDataSetInDerView();

                // Schließen Button Inaktiv
                base.State["ButtonCloseAktiv"] = false;

                // The title noun depends on the application. For example, Fibu with DialogTyp Open
                // gives "Dokument öffnen/verwalten", and any other application gives "Listbild
                // öffnen/verwalten".
                string listTypeName = "Listbild";
                if (this.Anwendung == "Fibu")
                    listTypeName = "Dokument";

                // State-> View Anzeige
				switch (ParamAufruf.DialogTyp)
				{
					// Only Save allows entering a name, and only Administrate enables the close
					// button. Any other dialog type gets an empty title.
					case RdlFileParam.EnumDialogTyp.Open:
                        base.State["DialogTitel"] = listTypeName + " öffnen/verwalten";
						base.State["DialogNamensvergabeMoeglich"] = false;
						break;
					case RdlFileParam.EnumDialogTyp.Save:
                        base.State["DialogTitel"] = listTypeName + " speichern unter/verwalten";
						base.State["DialogNamensvergabeMoeglich"] = true;
						break;
					case RdlFileParam.EnumDialogTyp.Administrate:
                        base.State["DialogTitel"] = listTypeName + " verwalten";
						base.State["DialogNamensvergabeMoeglich"] = false;
                        base.State["ButtonCloseAktiv"] = true;
						break;
					default:
						base.State["DialogTitel"] = "";
						base.State["DialogNamensvergabeMoeglich"] = false;
						break;
				}
				// Publishes column names, filter and proposal so the dialog view can build its
				// list and preselect an entry.
				base.State["ListeSpaltenameHerkunft"] = mstrSplateHk;
				base.State["ListeSpaltenameName"] = mstrSplateName;
				base.State["ListeSpalteNameId"] = mstrSplateGuid;
				base.State["ListeSpaltenameSize"] = mstrSplateSize;
				base.State["ListeAnzeigeAnwendung"] = this.Anwendung;
				base.State["ListeMultiSelect"] = ParamAufruf.MultiSelect;
				base.State["VorschlagsName"] = ParamAufruf.VorschlagsName;
				base.State["VorschlagsHerkunft"] = ParamAufruf.VorschlagsHerkunft;

                // Trace
				bool bTraceError = false;
				string strVorschlag = "";
                if (string.IsNullOrEmpty(ParamAufruf.VorschlagsName))
                {
					// With no proposed name, a proposed origin other than '\0' is flagged as an
					// error in the trace.
					if ('\0' != ParamAufruf.VorschlagsHerkunft)
					{
						strVorschlag = "!!!Fehler. Report Herkunft ohne Report Namen!!!'" + ParamAufruf.VorschlagsHerkunft + "' ohne Reportname!!!";
						bTraceError = true;
					}
                    else
						strVorschlag = "Kein Vorschlag";
                }
                else
                {
					// Valid origin codes for this check are S, K and I. An origin outside them
					// marks the trace as an error, but the origin-name pair is appended either
					// way.
					string str = "SKI";

					if (-1 == str.IndexOf(ParamAufruf.VorschlagsHerkunft))
					{
						strVorschlag = "!!!Fehler. Keine oder Fehlerhafte Herkunft!!!";
						bTraceError = true;
					}

					// For example, origin 'K' and name "Bilanz" give " 'K-Bilanz'" when no error
					// text was set.
					strVorschlag = strVorschlag + " '" + ParamAufruf.VorschlagsHerkunft + "-" + ParamAufruf.VorschlagsName + "'";
                }

				string strTrace =
					"RdlReportFileDlg Started as: "
					+ (string)base.State["DialogTitel"]
					+ " Vorschlag: " + strVorschlag
					+ " MultiSel:" + (ParamAufruf.MultiSelect ? "Ja" : "Nein");

				// The trace line goes out as an error or as info depending on the proposal checks;
				// both use the WorkflowErrors opcode.
				if (bTraceError)
					Helper.TraceError(ReportsOpcodes.WorkflowErrors, strTrace);
				else
					Helper.TraceInfo(ReportsOpcodes.WorkflowErrors, strTrace);

				// evtl WorkItem-Brunch Normal
				if (this.DefaultWorkspaceKey.Length == 0)
				{
					// An empty or unknown default workspace key aborts the dialog. The workspace
					// found is only checked here, because m_iWorkspace is replaced by the new
					// "rdlfile" SDI workspace right after.
					throw new DefaultWorkspaceKeyEmptyException("RunInnerWorkItem");
				}
				this.m_iWorkspace = base.Workspaces.Get(this.DefaultWorkspaceKey);
				if (this.m_iWorkspace == null)
				{
					throw new DefaultWorkspaceKeyNotExistsException();
				}

				// new Workspace
				m_iWorkspace = this.CreateSdiWorkspace("rdlfile");

				// Smartpart
				mSmartPartDialog = base.SmartPartManager.AddNewSmartPart("ReportOeffnenSpeichernDlg", "Torderel.Irw.SystemComponents.IrwDruck.InternalShares.RdlFileSmartPart", this);

				#region Test Deck
				// Test mode starts a simple selection child work item with fixed sample parameters
				// before the dialog is shown.
				if (ParamAufruf.ModusTest)
				{
					TestDeckWorkspace = (RdlFileSimpleSelectionWorkItem)WorkItemManager.GetWorkItem(this, "Torderel.Irw.SystemComponents.IrwDruck.RdlFileSimpleSelectionWorkItem");
					TestDeckWorkspace.DefaultWorkspaceKey = "deckWorkspaceCurrencyKSV";
					var oParam = RdlFileSimpleSelectionParam.CreateParam("Bilanz", "Deckblatt", "Report", "Neues Dokument anlegen",
						"LableText", 'I', "Test Dokument");
					oParam.SBasisName = "Test Dokument";
					TestDeckWorkspace.State["Torderel.Irw.SystemComponents.IrwDruck.Presentation.ReportObjekteDBAccess.RdlFileComboboxParam"] = oParam;
					TestDeckWorkspace.Run();
				}
				#endregion

				// The result switch below reads ResultListeGuid or ResultName from State
				// immediately after Show returns.
				m_iWorkspace.Show(mSmartPartDialog);

				// Dialog Startwert/Ausgabe setzen
				bool bResult = false;
				switch (ParamAufruf.DialogTyp)
				{
					case RdlFileParam.EnumDialogTyp.Open:
						// Open uses only the first GUID in the result list. An empty list or a
						// GUID without a matching row leaves bResult false, which cancels.
						IList<string> list = (IList<string>)State["ResultListeGuid"];
						#region Ausgabe bestimmen
						if (0 < list.Count)
						{
							// Column ordinals are looked up by name here; they equal IndexGuid,
							// IndexHerkunft and IndexName.
							int numGuid = oDataSet.Tables[0].Columns.IndexOf(mstrSplateGuid);
							int numHk = oDataSet.Tables[0].Columns.IndexOf(mstrSplateHk);
							int numName = oDataSet.Tables[0].Columns.IndexOf(mstrSplateName);

							string strGuid = list[0];
							foreach (DataRow oRow in oDataSet.Tables[0].Rows)
							{
								// string.Equals(object) matches only when the cell holds a string
								// with exactly the same characters. The GUIDs in the table all
								// came from Guid.ToString.
								if (strGuid.Equals(oRow[numGuid]))
								{
									ParamAufruf.ResultAnwendung = strAnwendung;
									ParamAufruf.ResultAuswertungstyp = strAuswertungstyp;
									ParamAufruf.ResultDokumententyp = strOption;
									// The origin is the first character of the row's origin
									// string. An 'S' row therefore returns 'S' with the passed
									// base name.
									ParamAufruf.ResultHerkunft = (oRow[numHk] as string)[0];
									ParamAufruf.ResultName = (string)oRow[numName];
									base.WorkItemResult = WorkItemResult.Succeeded;
									bResult = true;
									break;
								}
							}
						}
						#endregion
						break;
					case RdlFileParam.EnumDialogTyp.Save:
						// Save takes the entered name from State. The origin is the proposed
						// origin, possibly changed to 'K' above, and not taken from any row.
						string strName = State["ResultName"] as string;
						if (!string.IsNullOrEmpty(strName))
						{
							ParamAufruf.ResultAnwendung = strAnwendung;
							ParamAufruf.ResultAuswertungstyp = strAuswertungstyp;
							ParamAufruf.ResultDokumententyp = strOption;
							ParamAufruf.ResultHerkunft = ParamAufruf.VorschlagsHerkunft;
							ParamAufruf.ResultName = strName;
							base.State["Torderel.Irw.SystemComponents.IrwDruck.Presentation.ReportObjekteDBAccess.RdlFileDilaogParam"] = ParamAufruf;
							base.WorkItemResult = WorkItemResult.Succeeded;
							bResult = true;
						}
						break;
				}

				// On cancel, every result field is cleared and the origin is set to char 0, then
				// the parameter is written back so the caller sees the cleared values.
				if (!bResult)
				{
					ParamAufruf.ResultAnwendung = "";
					ParamAufruf.ResultAuswertungstyp = "";
					ParamAufruf.ResultDokumententyp = "";
					ParamAufruf.ResultHerkunft = (char)0;
					ParamAufruf.ResultName = "";
					base.State["Torderel.Irw.SystemComponents.IrwDruck.Presentation.ReportObjekteDBAccess.RdlFileDilaogParam"] = ParamAufruf;
					base.WorkItemResult = WorkItemResult.Cancelled;
				}

				// Trace
				{
					// For example, a successful open of origin 'I' named "Umsatz" traces
					// "RdlReportFileDlg Result: Ok I-Umsatz".
					string strTraceEnde = "RdlReportFileDlg Result: " + (bResult ? "Ok" : "Abbruch")
								+ " " + ParamAufruf.ResultHerkunft + "-" + ParamAufruf.ResultName;
					{
						string strTraceParameter = "   Anwendung:" + ParamAufruf.ResultAnwendung
							+ " - Doctyp:" + ParamAufruf.ResultDokumententyp
							+ " - Auswertungstyp:" + ParamAufruf.ResultAuswertungstyp;
						Tracer.Information(TraceCategories.Default, strTraceEnde);
						Tracer.Information(TraceCategories.Default, strTraceParameter);

						// Settings 
						if (this.mSmartPartDialog != null)
						{
							// Einstellungen Sichern
							base.RegisterSettingsResponsibleSmartPart(this.mSmartPartDialog, "Torderel.Irw.SystemComponents.IrwDruck.InternalShares.RdlFileSmartPart");
						}

						// Schließen Workitem
						if ((this.m_iWorkspace != null) && (this.mSmartPartDialog != null))
						{
							// Ties the dialog workspace and smart part to this work item's
							// termination; this happens only when both exist.
							base.RegisterTerminatingResponsibleItems(this.m_iWorkspace, this.mSmartPartDialog);
						}
					}
				}
			}
			catch (Exception ex)
			{
				// The exception is traced twice, once through Helper and once through Tracer, and
				// then rethrown to the caller.
				Helper.TraceException(ReportsOpcodes.WorkflowErrors, ex);

				Tracer.Error(TraceCategories.Default, "RdlFileWorkItem::RunInnerWorkItem Exception");
				Tracer.Error(TraceCategories.Default, ex.ToString());
				throw;
			}
		}

		/// <summary>
		/// Datenermittler
		/// </summary>
		private void DatenErmitteln(ref DataSet oDataSet, string strAnwendung, string strAuswertungstyp, string strDokumententyp)
		{
			// Reads the filtered report objects through the service and appends each one as a row
			// with its computed size text.
			RdlReportObjektServiceParam oParam;

			oParam = ServiceRdlReportObjekt.CreateServiceParam();
			oParam.Anwendung = strAnwendung;
			oParam.Auswertungstyp = strAuswertungstyp;
			oParam.Dokumententyp = strDokumententyp;

			// The two boolean flags are passed to the service unchanged; their meaning lies in the
			// service.
			IList<RdlReportObjekt> list2 = ServiceRdlReportObjekt.Read(Context, oParam, true, false);

			foreach (RdlReportObjekt oRdlReportObjekt in list2)
			{
				AddListeneintrag(ref oDataSet, oRdlReportObjekt.Herkunft, oRdlReportObjekt.Name, oRdlReportObjekt.Guid.ToString(), GetDataSizeVerySimple(oRdlReportObjekt));
			}
		}

		/// <summary>
		/// Bestimmt die Größe eines Reports
		/// </summary>
		private int GetDataSizeVerySimpleIntern(RdlReportObjekt oReport)
		{
			// The size is measured only when the report has exactly one language and group key.
			// With zero or several keys it returns int.MinValue as a marker.
			IList<RdlReportObjekteSprachKey> list = oReport.GetSrachenMitGruppen();
			if (1 != list.Count)
				return int.MinValue;
			string srt = oReport.GetRdl(list[0].Sprache, list[0].Gruppe1, list[0].Gruppe2, list[0].Gruppe3);
			// The size is the character count of the RDL text for that single key.
			return srt.Length;
		}

		/// <summary>
		/// Bestimmt die Größe eines Reports
		/// </summary>
		private string GetDataSizeVerySimple(RdlReportObjekt oReport)
		{
			int iLaenge = GetDataSizeVerySimpleIntern(oReport);
			// Integer division by 1024 truncates: 3000 characters give "2 KB", 500 give "0 KB".
			// The int.MinValue marker gives an empty string.
			return int.MinValue == iLaenge
				   ? ""
				   : (iLaenge / 1024).ToString() + " KB";
		}

		/// <summary>
		/// Weitere DatenErmitteln
		/// außerhalb der Datenbank
		/// </summary>
		private void DatenErmittelnNichtAusDatenbank(ref DataSet oDataSet, string strAnwendung, string strAuswertungstyp)
		{
			// ein übergeben Report wird immer angezeigt
			if (!string.IsNullOrEmpty(SBasisNameUebergeben))
				AddListeneintrag(ref oDataSet, 'S', SBasisNameUebergeben, Guid.NewGuid().ToString(), "");
		}

		/// <summary>
		/// The table is looked up by its name "ListeReports". The ref parameter is never
		/// reassigned, so the shared DataSet is the one that changes.
		/// </summary>
		private void AddListeneintrag(ref DataSet oDataSet, char chHerkunft, string strName, string strKennung, string strSize)
		{
			// Rows.Add with no values appends an empty row; it is already part of the table when
			// its cells are filled.
			DataRow oRow = oDataSet.Tables["ListeReports"].Rows.Add();

			oRow[mstrSplateName] = strName;
			// The origin character goes into the string column. GetHerkunft and the Open branch
			// read it back by its first character.
			oRow[mstrSplateHk] = chHerkunft;
			oRow[mstrSplateGuid] = strKennung;
			oRow[mstrSplateSize] = strSize;
		}

		private void OnFormClosed(object sender, FormClosedEventArgs e)
		{
			Form oForm = sender as Form;
			if(oForm != null)
				oForm.FormClosed -= OnFormClosed;
		}

		#region Events
		/// <summary>
		/// Es wurden vebindungen geändert, löschen, hinzugefügt
		/// </summary>
		private void UpdateDataSetInDerView()
		{
			// Republishes the same DataSet instance under DatenListe; every handler that changes
			// rows calls this to refresh the view.
			base.State["DatenListe"] = this.ViewAnzeigeDaten;
		}

		/// <summary>
		/// Objekte können gelöscht werden
		/// </summary>
		[EventSubscription("Torderel.Irw.SystemComponents.IrwDruck.Presentation.RdlFileView.LoeschButton", ThreadOption.UserInterface)]
		public void OnDeleteReportObjekte(object sender, DataEventArgs<object> e)
		{
			// Deletes the selected reports from storage, then removes their rows. GUIDs unknown to
			// the table are skipped for the delete.
			if (null == e.Data)
				return;

			// The event data must be a list of GUID strings as stored in the table.
			IList<string> straGuid = (IList<string>)e.Data;
			foreach (string strGuid in straGuid)
			{
				string strAnwendung;
				string strAuswertungstyp;
				string strDokumententyp;
				char chHerkunft;
				string strName;
				if (!GetDate(strGuid, out strAnwendung, out strAuswertungstyp, out strDokumententyp, out chHerkunft, out strName))
					continue;

				// The delete key is built from the dialog's filter plus the row's origin and name.
				RdlReportObjektServiceParam oParam = new RdlReportObjektServiceParam
				{
					Anwendung = strAnwendung,
					Auswertungstyp = strAuswertungstyp,
					Dokumententyp = strDokumententyp,
					Herkunft = chHerkunft,
					Name = strName
				};
				ServiceRdlReportObjekt.Delete(Context, oParam, false);
			}

			// aus dem Dataset bzw. der Anzeige entfernen
			RemoveDatensatzAusDataSet(straGuid);
			// Rows are removed for every listed GUID, including those skipped above; a GUID
			// without a row removes nothing.
			UpdateDataSetInDerView();
		}

		/// <summary>
		/// Objekte können kopiert werden
		/// </summary>
		[EventSubscription("Torderel.Irw.SystemComponents.IrwDruck.Presentation.RdlFileView.ButtonKopieren", ThreadOption.UserInterface)]
		public void OnReportObjekteKopieren(object sender, DataEventArgs<object> e)
		{
			// Copies reports. Each entry maps a source GUID to a new name, and each copy that is
			// created gets a new row.
			if (null == e.Data)
				return;

			DataSet oDataSet = this.ViewAnzeigeDaten;

			SortedList<Guid, string> oa = (SortedList<Guid, string>)e.Data;
			foreach (KeyValuePair<Guid, string> o in oa)
			{
				{
					string strAnwendung;
					string strAuswertungstyp;
					string strDokumententyp;
					char chHerkunft;
					string strName;
					// A GUID without a matching row is skipped before any duplication is
					// attempted.
					if (!GetDate(o.Key.ToString(), out strAnwendung, out strAuswertungstyp, out strDokumententyp, out chHerkunft, out strName))
						continue;
				}
				RdlReportObjekt oReport = ReportDuplizieren(o.Key, o.Value);

				// ReportDuplizieren returns null when the source is unknown or the new name
				// already exists, and then no row is added.
				if (oReport != null)
					AddListeneintrag(ref oDataSet, oReport.Herkunft, oReport.Name, oReport.Guid.ToString(), GetDataSizeVerySimple(oReport));
			}

			UpdateDataSetInDerView();
		}

		/// <summary>
		/// Returns the persisted copy, or null. The copy keeps the source's origin and the dialog's
		/// filter, and only its name changes.
		/// </summary>
		public RdlReportObjekt ReportDuplizieren(Guid oGuidReport, string strNameNeu)
		{
			string strAnwendung;
			string strAuswertungstyp;
			string strDokumententyp;
			char chHerkunft;
			string strName;

			if (!GetDate(oGuidReport.ToString(), out strAnwendung, out strAuswertungstyp, out strDokumententyp, out chHerkunft, out strName))
				return null;

			// A target name that already exists for this filter and origin returns null before
			// anything is read or written. Otherwise the source is read with RDL data, copied by
			// CreateReport and persisted with Write.
			IRdlReportObjektService oService = this.Services.Get<IRdlReportObjektService>(true);

			// bereits vorhanden ?
			if (oService.Exist(Context, Anwendung, Auswertungstyp, Dokumententyp, chHerkunft, strNameNeu))
				return null;

			// Daten holen
			RdlReportObjekt oReport = ReadReport(strAnwendung, strAuswertungstyp, strDokumententyp, chHerkunft, strName);

			// Duplizieren
			RdlReportObjekt oRepNew = oService.CreateReport(Context, oReport,
															Anwendung, Auswertungstyp, Dokumententyp, strNameNeu, chHerkunft);
			// Save
			oService.Write(oRepNew);
			return oRepNew;
		}

		/// <summary>
		/// Maps a GUID string to the dialog filter plus the row's origin and name by a linear scan
		/// of the table.
		/// </summary>
		private bool GetDate(string strGuid, out string strAnwendung, out string strAuswertungstyp, out string strDokumententyp, out char chHerkunft, out string strName)
		{
			// Only the first matching row counts; a miss fills every out value with an empty
			// string or char 0 and returns false.
			foreach (DataRow oRow in DataTable.Rows)
				if (strGuid.Equals(GetGuid(oRow)))
				{
					// The application, evaluation type and document type always come from the
					// dialog filter, not from the row.
					strAnwendung = this.Anwendung;
					strAuswertungstyp = this.Auswertungstyp;
					strDokumententyp = this.Dokumententyp;
					chHerkunft = GetHerkunft(oRow);
					strName = GetName(oRow);
					return true;
				}
			strAnwendung = "";
			strAuswertungstyp = "";
			strDokumententyp = "";
			chHerkunft = (char)0;
			strName = "";
			return false;
		}

		/// <summary>
		/// Returns the row for a GUID, compared as a Guid.ToString string, or null when there is
		/// none.
		/// </summary>
		private DataRow Exist(Guid oGuid)
		{
			string strGuid = oGuid.ToString();

			foreach (DataRow oRow in DataTable.Rows)
				if (strGuid.Equals(GetGuid(oRow)))
					return oRow;
			return null;
		}

		/// <summary>
		/// Removes at most one row per call.
		/// </summary>
		private void RemoveDatensatzAusDataSet(string strGuid)
		{
			foreach (DataRow oRow in DataTable.Rows)
				if (strGuid.Equals(GetGuid(oRow)))
				{
					DataTable.Rows.Remove(oRow);
					// Returning right after Remove stops the foreach, which would otherwise keep
					// enumerating a Rows collection that was just changed.
					return;
				}
		}

		/// <summary>
		/// Calls the single-GUID overload once per entry; duplicate GUIDs remove one row each.
		/// </summary>
		private void RemoveDatensatzAusDataSet(IList<string> straGuid)
		{
			foreach (string str in straGuid)
				RemoveDatensatzAusDataSet(str);
		}
		#endregion

		#region ComboboxSimpleSelectionReport-Interface
		[EventSubscription("topic://Torderel.Irw.SystemComponents.IrwDruck.InternalShares.EventTopics.ComboboxSimpleSelectionReportNew", ThreadOption.UserInterface)]
		public void OnDocumentNew(object sender, DataEventArgs<object> e)
		{
		}

		[EventSubscription("topic://Torderel.Irw.SystemComponents.IrwDruck.InternalShares.EventTopics.ComboboxSimpleSelectionReportChanged", ThreadOption.UserInterface)]
		public void OnDocumentChanged(object sender, DataEventArgs<object> e)
		{
			if (e.Data != null)
			{
				RdlFileSimpleSelectionParam oParam = (RdlFileSimpleSelectionParam)e.Data;
			}
		}
		#endregion

		/// <summary>
		/// Reads one report with RDL data but without image data, identified by filter, origin and
		/// name.
		/// </summary>
		private RdlReportObjekt ReadReport(string strAnwendung, string strAuswertungstyp, string strDokumententyp, char chHerkunft, string strName)
		{
			IRdlReportObjektService oService = this.Services.Get<IRdlReportObjektService>(true);

			RdlReportObjektServiceParam oParam = oService.CreateServiceParam();
			oParam.Anwendung = strAnwendung;
			oParam.Auswertungstyp = strAuswertungstyp;
			oParam.Dokumententyp = strDokumententyp;
			oParam.MitBildDaten = false;
			oParam.MitRdlDaten = true;
			oParam.Herkunft = chHerkunft;
			oParam.Name = strName;
			return oService.ReadOnReport(Context, oParam, true, false);
		}

        ///<summary>
        /// Objekte die über die Guid gefiltert sind aus der Datenbank in Dateien exportieren.
        ///</summary>
        [EventSubscription("Torderel.Irw.SystemComponents.IrwDruck.Presentation.RdlFileView.ButtonExport", ThreadOption.UserInterface)]
        public void OnReportObjekteExportieren(object sender, DataEventArgs<object> e)
        {
            // Exports reports to files. Each entry maps a GUID to a target path, and the extension
            // selects the format.
            if (null == e.Data)
                return;
            DataSet oDataSet = this.ViewAnzeigeDaten;

            // Entries come in GUID order, because the event data is a SortedList.
            SortedList<Guid, string> oFiltered = (SortedList<Guid, string>)e.Data;

            IRdlReportObjektService oService = this.Services.Get<IRdlReportObjektService>(true);

            foreach (KeyValuePair<Guid, string> o in oFiltered)
            {
                RdlReportObjektServiceParam param = new RdlReportObjektServiceParam();

                string strAnwendung;
                string strAuswertungstyp;
                string strDokumententyp;
                char chHerkunft;
                string strName;
                // GUIDs without a row are skipped without any file access.
                if (GetDate(o.Key.ToString(), out strAnwendung, out strAuswertungstyp,
                    out strDokumententyp, out chHerkunft, out strName))
                {
                    param.Anwendung = strAnwendung;
                    param.Auswertungstyp = strAuswertungstyp;
                    param.Dokumententyp = strDokumententyp;
                    param.Herkunft = chHerkunft;
                    param.Name = strName;

                    // Reportaus der DB holen mit Daten
                    RdlReportObjekt oReport = oService.ReadOnReport(Context, param, true, false);
                    // Only the first language and group key of the report is exported.
                    IList<RdlReportObjekteSprachKey> listSpache = oReport.GetSrachenMitGruppen();
                    string strRdl = oReport.GetRdl(listSpache[0].Sprache, listSpache[0].Gruppe1,
                        listSpache[0].Gruppe2, listSpache[0].Gruppe3);

                    string sSend = o.Value;
                    // The target file is deleted only when its name ends in .rbin or .rdl, the
                    // formats that are written below.
                    if (File.Exists(sSend) && (sSend.ToLower().EndsWith(".rbin") || sSend.ToLower().EndsWith(".rdl")))
                        File.Delete(sSend);
                    // nach Rdl exportieren
                    string[] directoryName = new string[0];
                    // The file name is the last path segment after splitting on the directory
                    // separator. A path with no segments ends the whole handler, so later entries
                    // are not exported.
                    directoryName = sSend.Split(new char[] {Path.DirectorySeparatorChar}, StringSplitOptions.RemoveEmptyEntries);
                    if (0 == directoryName.Length) return;
                    string sFileonly = directoryName[directoryName.Length - 1];
                    // For .rbin files, the target was deleted above if it existed, so the
                    // dictionary is opened on a path that no longer holds the old file.
                    if (sFileonly.ToLower().EndsWith(".rbin"))
                    {
                        // Dictonary holen
                        PersistDictionary oPerD = new PersistDictionary();
                        oPerD.Open(sSend);

                        // Dictonary Rdl hinzufügen
                        MemoryStream stream = new MemoryStream();
                        try
                        {
                            // StreamWriter writes UTF-8 by default. Flushing and resetting
                            // Position to 0 lets Add read the full text from the start of the
                            // stream.
                            StreamWriter writer = new StreamWriter(stream);
                            writer.Write(strRdl);
                            writer.Flush();
                            stream.Position = 0;

                            // The RDL is stored under the file name itself as the key, for example
                            // "Bilanz.rbin".
                            oPerD.Add(sFileonly, stream);
                            oPerD.Save();
                        }
                        finally
                        {
                            // Disposing the MemoryStream also covers the writer's data, which was
                            // flushed before Add.
                            if (stream != null)
                                stream.Dispose();
                        }
                        // Test
                        {
                            PersistDictionary pd = new PersistDictionary();
                            pd.Open(sSend);
                            // erste rdl in SendDocBin die als Dictonary
                            PersistDictionary.Header header = oPerD.Values.FirstOrDefault();
                            if (null != header)
                            {
                                {
                                    Stream s = oPerD.GetAsStream(header);
                                    try
                                    {
                                        StreamReader sr = new StreamReader(s);
                                        try
                                        {
                                            string stest = sr.ReadToEnd();
                                            string stest1 = s.ToString();
                                        }
                                        finally
                                        {
                                            if (sr != null)
                                                sr.Dispose();
                                        }

                                    }
                                    finally
                                    {
                                        if (s != null)
                                            s.Dispose();
                                    }
                                }
                                {
                                    MemoryStream stream1 = new MemoryStream();
                                    try
                                    {
                                        StreamWriter writer1 = new StreamWriter(stream1);
                                        try
                                        {
                                            writer1.Write(header.Data);
                                            writer1.Flush();
                                            stream1.Position = 0;

                                            string sfg = stream1.ToString();
                                        }
                                        finally
                                        {
                                            if (writer1 != null)
                                                writer1.Dispose();
                                        }
                                    }
                                    finally
                                    {
                                        if (stream1 != null)
                                            stream1.Dispose();
                                    }
                                }
                            }
                        }

                    }
                    else if (sFileonly.ToLower().EndsWith(".rdl"))
                    {
                        // Dictonary Rdl hinzufügen
                        XmlDocument sendDocument = new XmlDocument();
                        // For .rdl, the text is parsed as XML first; text that is not well-formed
                        // throws here and ends the handler.
                        sendDocument.LoadXml(strRdl);

                        // Writes to the target path with default XmlWriter settings. Close flushes
                        // and releases the file. Paths with other extensions are not written.
                        XmlWriter xmlwriter = XmlWriter.Create(sSend);
                        sendDocument.WriteContentTo(xmlwriter);
                        xmlwriter.Close();
                    }
                }
            }
        }

        /// <summary>
        /// RDL-Dateien von der Festplatte holen und im aktuellen Extendet-Grid anzeigen.
        /// </summary>
        [EventSubscription("Torderel.Irw.SystemComponents.IrwDruck.Presentation.RdlFileView.ButtonImport", ThreadOption.UserInterface)]
        public void OnReportObjekteImport(object sender, DataEventArgs<object> e)
        {
            // Counts reports that were actually created, so the view is refreshed only when at
            // least one was added.
            int iAnzahlNeu = 0;
            try
            {
                // null-Prüfung
                if (null == e.Data)
                    return;
                DataSet oDataSet = this.ViewAnzeigeDaten;

                // The event data is a list of file paths; paths that do not exist are skipped.
                IList<string> oFiltered = (IList<string>)e.Data;

                string strRdl;
                foreach (string o in oFiltered)
                {
                    if (File.Exists(o))
                    {
                        string[] directoryName = new string[0];
                        directoryName = o.Split(new char[] { Path.DirectorySeparatorChar }, StringSplitOptions.RemoveEmptyEntries);
                        if (0 == directoryName.Length) continue;
                        string sFile = directoryName[directoryName.Length - 1];
                        // The name is the file name up to its last dot, for example "Umsatz.rbin"
                        // gives "Umsatz".
                        string sName = sFile.Substring(0, sFile.LastIndexOf('.'));

                        strRdl = "";
                        if (sFile.ToLower().EndsWith(".rbin"))
                        {
                            PersistDictionary oPer = new PersistDictionary();
                            oPer.Open(o);

                            // Only the first entry of a .rbin dictionary is imported, read back as
                            // text.
                            PersistDictionary.Header header = oPer.Values.FirstOrDefault();
                            if (null != header)
                            {
                                Stream s = oPer.GetAsStream(header);
                                try
                                {
                                    StreamReader sr = new StreamReader(s);
                                    try
                                    {
                                        strRdl = sr.ReadToEnd();
                                        // The declaration is stripped so the stored RDL starts
                                        // with the root element.
                                        strRdl = RemoveXmlDeclaration(strRdl);
                                    }
                                    finally
                                    {
                                        if (sr != null)
                                            sr.Dispose();
                                    }
                                }
                                finally
                                {
                                    if (s != null)
                                        s.Dispose();
                                }
                            }
                        }
                        else if (sFile.ToLower().EndsWith(".rdl"))
                        {
                            // For .rdl the name drops the last four characters, so "Umsatz.rdl"
                            // gives "Umsatz".
                            sName = sFile.Substring(0, sFile.Length-4 );

                            XmlDocument oXmlDocument = new XmlDocument();
                            // Without a resolver, loading does not fetch external DTDs or entities
                            // referenced by the file.
                            oXmlDocument.XmlResolver = null;
                            oXmlDocument.Load(o);

                            // InnerXml serializes the whole document, including any declaration,
                            // which the next line removes.
                            strRdl = oXmlDocument.InnerXml;
                            strRdl = RemoveXmlDeclaration(strRdl);
                        }
                        else
                            continue;

                        // Schon vorhanden?
                        if (this.ServiceRdlReportObjekt.Exist(this.Context, Anwendung, Auswertungstyp, Dokumententyp, 'I', sName))
                        {
                            // Imports always use origin 'I'. A name that already exists for the
                            // filter with that origin is reported in a message box, and the file
                            // is skipped.
                            MessageBox.Show("Der Name '" + sName + "' ist bereits vergeben.\nDas Importieren ist daher nicht möglich.",
                                "Import", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                        }
                        else
                        {
                            // The new report gets origin 'I', the culture "de-DE" and the groups
                            // 0, 0, 0; Write persists it before its row is added.
                            RdlReportObjekt oReport = this.ServiceRdlReportObjekt.CreateReport(Context, Anwendung, Auswertungstyp, Dokumententyp, sName, 'I', "de-DE", 0, 0, 0, strRdl);
                            // es muss auch noch geschrieben werden
                            this.ServiceRdlReportObjekt.Write(oReport);

                            iAnzahlNeu++;

                            // nur in Dataset packen wenn es wirklich in der DB ist
                            AddListeneintrag(ref oDataSet, oReport.Herkunft, oReport.Name, oReport.Guid.ToString(), GetDataSizeVerySimple(oReport));
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // Any failure ends the whole import loop here. Rows already added for earlier
                // files stay in the table.
                Helper.TraceException(ReportsOpcodes.WorkflowErrors, ex);

                Tracer.Error(TraceCategories.Default, "RdlFileWorkItem::OnReportObjekteImport Exception");
                Tracer.Error(TraceCategories.Default, ex.ToString());
                // Resetting the count means the view is not republished after a failure, even when
                // some files were imported before it.
                iAnzahlNeu = 0;
            }
            if (0 != iAnzahlNeu)
                this.UpdateDataSetInDerView();
        }

        /// <summary>
        /// Strips a leading XML declaration by returning only the root element's markup. For
        /// example, "&lt;?xml version=\"1.0\"?&gt;&lt;Report/&gt;" gives "&lt;Report/&gt;". Text
        /// without a leading declaration is returned unchanged.
        /// </summary>
        private string RemoveXmlDeclaration(string strXml)
        {
            XmlDocument xDoc = new XmlDocument();
            xDoc.XmlResolver = null;
            // Parsing also rejects text that is not well-formed XML, so a bad import fails here.
            xDoc.LoadXml(strXml);
            XmlNode node = xDoc.FirstChild;

            // Only a declaration that is the very first node is removed. Then only the root
            // element is kept, so comments, doctype or processing instructions around it are
            // dropped.
            if (XmlNodeType.XmlDeclaration == node.NodeType)
            {
                XmlNode nodeNext = xDoc.DocumentElement;
                return nodeNext == null ? "" : nodeNext.OuterXml;
            }
            else
                return strXml;

        }

        /// <summary>
        /// Renames reports. Each entry maps a GUID to a new name, and the table row's display name
        /// follows.
        /// </summary>
        [EventSubscription("Torderel.Irw.SystemComponents.IrwDruck.Presentation.RdlFileView.ButtonRename", ThreadOption.UserInterface)]
        public void OnReportObjekteRename(object sender, DataEventArgs<object> e)
        {
            int iAnzahlNeu = 0;
            try
            {
                // null-Prüfung
                if (null == e.Data)
                    return;

                SortedList<Guid, string> oFiltered = (SortedList<Guid, string>)e.Data;
                string strAnwendung;
                string strAuswertungstyp;
                string strDokumententyp;
                char chHerkunft;
                string strName;
                foreach (KeyValuePair<Guid, string> o in oFiltered)
                {
                    // A rename needs a known row, an existing stored report under the old name,
                    // and no stored report under the new name with the same origin. Otherwise the
                    // entry is skipped silently.
                    if (GetDate(o.Key.ToString(), out strAnwendung, out strAuswertungstyp, out strDokumententyp, out chHerkunft, out strName)
                        && this.ServiceRdlReportObjekt.Exist(this.Context, strAnwendung, strAuswertungstyp, strDokumententyp, chHerkunft, strName)
                        && !this.ServiceRdlReportObjekt.Exist(this.Context, strAnwendung, strAuswertungstyp, strDokumententyp, chHerkunft, o.Value))
                    {
                        RdlReportObjektServiceParam param = this.ServiceRdlReportObjekt.CreateServiceParam();
                            param.Anwendung = strAnwendung;
                            param.Auswertungstyp = strAuswertungstyp;
                            param.Dokumententyp = strDokumententyp;
                            param.Herkunft = chHerkunft;
                            param.Name = strName;
                            // The report is read with both RDL and image data before Rename is
                            // called with the new name and the same origin.
                            param.MitRdlDaten = true;
                            param.MitBildDaten = true;

                            // "echte" Objekt holen
                            RdlReportObjekt oReport = this.ServiceRdlReportObjekt.ReadOnReport(this.Context, param, false, false);

                            // muss auch schon in die Datenbank bevor die andere Rdlobjekte kennt.
                            this.ServiceRdlReportObjekt.Rename(oReport, strAnwendung, strAuswertungstyp, strDokumententyp, o.Value, chHerkunft);

                            iAnzahlNeu++;

                        // Anzeigenname im Dataset anpassen
                        DataRow oRow = Exist(o.Key);
                        // The row is looked up again by GUID and its name cell is set to the new
                        // name; the GUID itself is kept.
                        oRow[IndexName] = o.Value;
                    }
                }
            }
            catch (Exception ex)
            {
                // Failures are logged and swallowed. The count is not reset, so renames done
                // before the failure are still republished.
                Helper.TraceException(ReportsOpcodes.WorkflowErrors, ex);

                Tracer.Error(TraceCategories.Default, "RdlFileWorkItem::OnReportObjekteRename Exception");
                Tracer.Error(TraceCategories.Default, ex.ToString());
            }

            if (0 != iAnzahlNeu)
                this.UpdateDataSetInDerView();
        }
	}
}
