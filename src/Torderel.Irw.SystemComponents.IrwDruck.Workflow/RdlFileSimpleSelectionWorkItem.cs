/*
 * Backs a simple report-file selection list. It checks the call parameters taken from State,
 * builds a one-table DataSet of (Herkunft, Guid, Name) rows seeded with a temporary row for the
 * requested report, and shows a selection smart part in the default workspace. The view drives it
 * through event subscriptions. UpdateListData merges report objects read from
 * IRdlReportObjektService into the table. DocumentChanged and NewDocument are republished as the
 * ComboboxSimpleSelection topics, and a change of the parameter state key moves the temporary row
 * to a new Herkunft and Name. RunInnerWorkItem must run first, because the other handlers read
 * ParamAufruf and DatenListe, which it sets.
 */
namespace Torderel.Irw.SystemComponents.IrwDruck.Workflow
{
   using Torderel.Framework.ActionModel;
   using Torderel.Framework.Diagnostics;
   using Torderel.Framework.EventModel;
   using Torderel.Framework.ObjectBuilder;
   using Torderel.Framework.PresentationModel.SmartParts;
   using Torderel.Framework.PresentationModel.Workspaces;
   using Torderel.Framework.ServiceModel;
   using Torderel.Framework.StateModel;
   using Torderel.Framework.WorkItemModel;
   using Torderel.Irw.Kernel;
   using Torderel.Irw.SystemComponents.IrwDruck.Interface;
   using Torderel.Irw.SystemComponents.Reports.Interface;
   using Torderel.Irw.SystemComponents.Reports.Kernel;
   using System;
   using System.Collections.Generic;
   using System.Data;
   using System.Windows.Forms;

   [WorkItem("Torderel.Irw.SystemComponents.IrwDruck.RdlFileSimpleSelectionWorkItem")]
   [ActionContext("WorkItem")]
   public class RdlFileSimpleSelectionWorkItem
      : Torderel.Irw.Kernel.WorkItemBase
   {
      #region Felder
      /// <summary>
      /// Cached service references, filled on first access by ServerReport and
      /// ServiceRdlReportObjekt.
      /// </summary>
      private IReportServer mServerReport = null;
      private IRdlReportObjektService mServerRdlReportObjekt = null;

      /// <summary>
      /// ShellWorkspace.
      /// </summary>
      private IShellWorkspace m_shellWorkspace;

      /// <summary>
      /// ShellFrameWorkspace.
      /// </summary>
      private IWorkspace m_shellFrameWorkspace;
      /// <summary>
      /// Default workspace that RunInnerWorkItem looks up by DefaultWorkspaceKey and shows the
      /// selection smart part in.
      /// </summary>
      private IWorkspace m_iWorkspace;

      /// <summary>
      /// ShellView.
      /// </summary>
      private ISmartPart mSmartPartDialog;

      /// <summary>
      ///  IActionManager.
      /// </summary>
      private IActionManager m_actionManager;

      /// <summary>
      /// ISmartPartManager.
      /// </summary>
      private ISmartPartManager m_smartPartManager;

      /// <summary>
      /// IWorkspaceManager.
      /// </summary>
      private IWorkspaceManager m_workspaceManager;

      /// <summary>
      /// SmartPartActivated EventHandler.
      /// </summary>
      private EventHandler<WorkspaceEventArgs> m_smartPartActivated;

      /// <summary>
      /// ShellViewType.
      /// </summary>
      private ISmartPart m_shellView = null;

      /// <summary>
      /// Name for ShellView.
      /// </summary>
      private string m_shellViewTypeKey = null;

      /// <summary>
      /// Backing field for RdlReportObjektServiceParam; it stays null until that property is first
      /// read.
      /// </summary>
      private RdlReportObjektServiceParam mRdlReportObjektServiceParam;

      /// <summary>
      /// Column names of the list table; CreateNewDataTable stores the matching column ordinals in
      /// IndexHerkunft, IndexGuid and IndexName.
      /// </summary>
      internal const string mstrSplateHk = "Herkunft";
      internal const string mstrSplateName = "Listbildbezeichnung";
      internal const string mstrSplateGuid = "Guid";
      #endregion //Felder

      #region Eigenschaften
      private IReportServer ServerReport
      {
         get
         {
            // Resolved from Services on the first access only and reused afterwards.
            if (mServerReport == null)
               mServerReport = Services.Get<IReportServer>(true);
            return mServerReport;
         }
      }
      private IRdlReportObjektService ServiceRdlReportObjekt
      {
         get
         {
            if (mServerRdlReportObjekt == null)
               mServerRdlReportObjekt = Services.Get<IRdlReportObjektService>(true);
            return mServerRdlReportObjekt;
         }
      }

      /// <summary>
      /// EventTopicsDocumentChanged : Übergabewert ist Guid.
      /// </summary>
      [EventPublication("topic://Torderel.Irw.SystemComponents.IrwDruck.InternalShares.EventTopics.ComboboxSimpleSelectionReportChanged")]
      public event EventHandler<Torderel.Framework.EventModel.DataEventArgs<object>> EventDocumentChanged;

      /// <summary>
      /// EventTopicsNewDocument : Übergabewert ist leerer String.
      /// </summary>
      [EventPublication("topic://Torderel.Irw.SystemComponents.IrwDruck.InternalShares.EventTopics.ComboboxSimpleSelectionReportNew")]
      public event EventHandler<Torderel.Framework.EventModel.DataEventArgs<object>> EventNewDocument;

      /// <summary>
      /// Index Column Herkunft.
      /// </summary>
      private int IndexHerkunft { get; set; }

      /// <summary>
      /// Index Column Name.
      /// </summary>
      private int IndexName { get; set; }

      /// <summary>
      /// Index Column Guid.
      /// </summary>
      private int IndexGuid { get; set; }

      /// <summary>
      /// Initialisierung der Arbeitsstrecke erfolgt.
      /// </summary>
      private bool IsInitCompleted { get; set; }

      /// <summary>
      /// Alle übergebenen Werte.
      /// </summary>
      private RdlFileSimpleSelectionParam ParamAufruf { get; set; }
      /// <summary>
      /// Anwendung.
      /// </summary>
      private string Anwendung
      {
         get
         {
            return ParamAufruf.Anwendung;
         }
      }

      /// <summary>
      /// Auswertungstyp.
      /// </summary>
      private string Auswertungstyp
      {
         get
         {
            return ParamAufruf.Auswertungstyp;
         }
      }

      /// <summary>
      /// Dokumententyp.
      /// </summary>
      private string Dokumententyp
      {
         get
         {
            return ParamAufruf.Dokumententyp;
         }
      }

      /// <summary>
      /// Default Name.
      /// </summary>
      private string DefaultName
      {
         get
         {
            return ParamAufruf.SelectName;
         }
      }

      /// <summary>
      /// Default Herkunft.
      /// </summary>
      private char DefaultHerkunft
      {
         get
         {
            return ParamAufruf.SelectHerkunft;
         }
      }
      /// <summary>
      /// die Liste ist mindetens ein mal mit Daten aktualiseiert worden.
      /// </summary>
      private bool IsDatenMinEinmalAktualsiert { get; set; }

      /// <summary>
      /// Guid.Empty means no temporary row exists, for example after DefaultDatensatzDelete.
      /// </summary>
      private System.Guid mDefaultGuid = System.Guid.Empty;
      /// <summary>
      /// Guid des temporären Datensatzes mit Name und Herkunft.
      /// </summary>
      private System.Guid DefaultGuid
      {
         get
         {
            return mDefaultGuid;
         }
         set
         {
            // The comparison runs before the store. Only a real change resets DefaultGuidReal and
            // DefaultItemHatRichtigeGuidErhalten, because a database Guid matched for the previous
            // temporary row does not belong to a new one. Assigning the same Guid keeps both
            // values.
            if (!DefaultGuid.Equals(value))
               ResetDefaultGuidReal();
            mDefaultGuid = value;
         }
      }

      /// <summary>
      /// Local copy of the selection. AktualisiereDaten reads it to keep the selected row, and
      /// OnDokumentChanged updates it without touching State.
      /// </summary>
      private System.Guid SelektiertItemGuid { get; set; }

      /// <summary>
      /// Gibt die Guid des zu selektierende Item zurück oder setzt sie.
      /// </summary>
      private System.Guid SelectedGuid
      {
         set
         {
            // Writes the selection into State under "SelectedGuid" and into SelektiertItemGuid;
            // this property has no getter, so the work item reads the local copy.
            State["SelectedGuid"] = value; SelektiertItemGuid = value;
         }
      }

      /// <summary>
      /// Guid des sich in der Datenbank bilndet.
      /// </summary>
      private System.Guid DefaultGuidReal { get; set; }

      /// <summary>
      /// Vorhanden, wenn Datensatz nach aktualisierung verschwindet und anderer wieder auftaucht.
      /// </summary>
      private bool DefaultItemHatRichtigeGuidErhalten { get; set; }

      /// <summary>
      /// Lablebezrichnung aus Parameter.
      /// </summary>
      private string LableText
      {
         // The label texts live in State; RunInnerWorkItem copies them from the call parameter.
         get { return (string)State["LableText"]; }
         set
         {
            State["LableText"] = value;
         }
      }

      /// <summary>
      /// Nealinkbezeichnung aus Parameter.
      /// </summary>
      private string NeuLinkText
      {
         get
         {
            return (string)State["NeuLinkText"];
         }
         set
         {
            State["NeuLinkText"] = value;
         }
      }

      /// <summary>
      /// Defaultdatensatz Temporär.
      /// </summary>
      private DataRow DefaultDatensatz
      {
         get
         {
            // Primary-key lookup by DefaultGuid; it returns null once the temporary row has been
            // removed or DefaultGuid is Guid.Empty.
            return Exist(this.ListDokumente, this.DefaultGuid);
         }
      }

      /// <summary>
      /// Datenliste.
      /// </summary>
      private DataSet DatenListe
      {
         get
         {
            return (DataSet)State["DatenListe"];
         }
         set
         {
            State["DatenListe"] = value;
         }
      }

      /// <summary>
      /// ListDokumente.
      /// </summary>
      public DataTable ListDokumente
      {
         // Only the first table is used. DatenListe is null until RunInnerWorkItem stores it, so
         // reading this property earlier throws.
         get { return DatenListe.Tables[0]; }
      }

      /// <summary>
      /// Erzeugt einen leeren Datensatz.
      /// </summary>
      /// <returns>DataTable.</returns>
      private DataTable CreateNewDataTable()
      {
         // The order of the Add calls fixes the ordinals: Herkunft 0, Guid 1, Name 2. The Index
         // properties are set to these literal values, so reordering the columns requires changing
         // them too.
         DataTable Daten = new DataTable("Daten");
         #region Spalten für Herkunft, ReportnameGuid,Reportname
         Daten.Columns.Add(mstrSplateHk, typeof(System.String));
         IndexHerkunft = 0;

         DataColumn col = new DataColumn();
         col.DataType = System.Type.GetType("System.Guid");
         col.ColumnName = mstrSplateGuid;
         Daten.Columns.Add(col);
         IndexGuid = 1;

         Daten.Columns.Add(mstrSplateName, typeof(System.String));
         IndexName = 2;


         #region Primärschlüssel festlegen
         DataColumn[] cols = new DataColumn[1];
         cols[0] = col;
         // Guid is the primary key, so Rows.Find(guid) works, and adding a second row with an
         // existing Guid raises a ConstraintException.
         Daten.PrimaryKey = cols;
         #endregion // Primärschlüssel festlegen
         #endregion // Spalten für Herkunft, ReportnameGuid,Reportname
         return Daten;
      }

      /// <summary>
      /// Parameter für das Lesen der Reportobjekte.
      /// </summary>
      private RdlReportObjektServiceParam RdlReportObjektServiceParam
      {
         get
         {
            // Built once from ParamAufruf's Anwendung, Auswertungstyp and Dokumententyp; later
            // changes to ParamAufruf do not reach the cached object.
            if (mRdlReportObjektServiceParam == null)
            {
               mRdlReportObjektServiceParam = new RdlReportObjektServiceParam()
               {
                  Anwendung = this.Anwendung,
                  Auswertungstyp = this.Auswertungstyp,
                  Dokumententyp = this.Dokumententyp
               };
            }
            return mRdlReportObjektServiceParam;
         }
      }
      #endregion Eigenschaften

      #region Konstruktor
      /// <summary>
      /// Initializes a new instance of the <see cref="WorkItem"/> class.
      /// </summary>
      /// <param name="actionManager">IActionManager.</param>
      /// <param name="smartPartManager">ISmartPartManager.</param>
      /// <param name="workspaceManager">IWorkspaceManager.</param>
      /// <param name="shellViewTypeKey">ShellViewTypeKey.</param>
      [InjectionConstructor]
      public RdlFileSimpleSelectionWorkItem([ServiceDependency] IActionManager actionManager,
                                  [ServiceDependency] ISmartPartManager smartPartManager,
                                  [ServiceDependency] IWorkspaceManager workspaceManager,
                                  [Dependency(NotPresentBehavior = Torderel.Framework.ConfigurationModel.NotPresentBehavior.ReturnDefault)] string shellViewTypeKey)
      {
         // shellViewTypeKey is null when the dependency is not present (ReturnDefault);
         // OnInitialized then creates no shell workspace.
         m_actionManager = actionManager;
         m_smartPartManager = smartPartManager;
         m_workspaceManager = workspaceManager;
         // The handler is created once so that the same delegate instance is attached to the shell
         // workspace in OnInitialized.
         m_smartPartActivated = new EventHandler<WorkspaceEventArgs>(OnSmartPartActivated);
         m_shellViewTypeKey = shellViewTypeKey;
      }
      #endregion // Konstruktor

      #region Events

      /// <summary>
      /// Shells the workspace activated.
      /// </summary>
      /// <param name="sender">The sender.</param>
      /// <param name="e">The Torderel.Framework.PresentationModel.Workspaces.WorkspaceEventArgs instance containing the event data.</param>
      [EventSubscription("topic://Torderel.Framework.PresentationModel.Workspaces/ShellWorkspace/Activated")]

      public void OnShellWorkspaceActivated(object sender, WorkspaceEventArgs e)
      {
         // The activation topic is shared by all shell workspaces, so only the one created in
         // OnInitialized switches its action host on.
         if (!ReferenceEquals(sender, m_shellWorkspace))
            return;

         m_shellWorkspace.ActionSourceHost.IsActive = true;
      }

      /// <summary>
      /// Dispose workitem.
      /// </summary>
      /// <param name="disposing">indicates whether to dispose or not.</param>
      protected override void Dispose(bool disposing)
      {
         // No resources of its own are released here; disposal is left to the base class.
         if (disposing && !IsDisposed)
         {
            #region Aufräumen
            #endregion // Aufräumen
         }

         base.Dispose(disposing);
      }

      /// <summary>
      /// WorkItem wird gestartet.
      /// </summary>
      protected override void OnRunStarted()
      {
         base.OnRunStarted();

         // Without a context of its own, the work item uses a clone of the main context rather
         // than the main context instance.
         if (this.Context == null)
            this.Context = (Torderel.Irw.Kernel.Context)Services.Get<IMainContextManager>().MainContext.Clone();

         // With a shell view, the inner start waits until that view's workspace reports an
         // activation (OnSmartPartActivated); otherwise it starts at once.
         if (m_shellView != null)
            m_shellWorkspace.Show(m_shellView);
         else
            RunInnerWorkItem();
      }

      /// <summary>
      /// WorkItem wird beendet.
      /// </summary>
      protected override void OnTerminated()
      {
         Tracer.Information(TraceCategories.Default, "RdlFileSimpleSelectionWorkItem: OnTerminated");
         base.OnTerminated();
      }
      /// <summary>
      /// Shells the workspace deactivated.
      /// </summary>
      /// <param name="sender">The sender.</param>
      /// <param name="e">The Torderel.Framework.PresentationModel.Workspaces.WorkspaceEventArgs instance containing the event data.</param>
      [EventSubscription("topic://Torderel.Framework.PresentationModel.Workspaces/ShellWorkspace/Deativated")]

      public void OnShellWorkspaceDeactivated(object sender, WorkspaceEventArgs e)
      {
         // Counterpart of OnShellWorkspaceActivated: only the own shell workspace turns its action
         // host off.
         if (!ReferenceEquals(sender, m_shellWorkspace))
            return;

         m_shellWorkspace.ActionSourceHost.IsActive = false;
      }

      /// <summary>
      ///  Smart part activated.
      /// </summary>
      /// <param name="sender">The sender.</param>
      /// <param name="e">The Torderel.Framework.PresentationModel.Workspaces.WorkspaceEventArgs instance containing the event data.</param>
      private void OnSmartPartActivated(object sender, WorkspaceEventArgs e)
      {
         // Starts the inner work when the shell workspace reports an activated smart part,
         // provided m_shellFrameWorkspace is unset.
         if (m_shellFrameWorkspace == null)
            RunInnerWorkItem();
      }

      /// <summary>
      /// WorkItem wird initialisiert.
      /// </summary>
      protected override void OnInitialized()
      {
         base.OnInitialized();
         // A shell workspace and a shell view are created only when a view type key was injected;
         // each is registered under a fresh Guid key.
         if (!string.IsNullOrEmpty(m_shellViewTypeKey))
         {
            m_shellWorkspace = m_workspaceManager.AddNewWorkspace(Guid.NewGuid().ToString(), typeof(SdiWorkspace).FullName, this) as IShellWorkspace;
            m_shellWorkspace.SmartPartActivated += m_smartPartActivated;
            m_shellView = m_smartPartManager.AddNewSmartPart(System.Guid.NewGuid().ToString(), m_shellViewTypeKey, this);
         }

         m_actionManager.AddNewActionSourceHost(Guid.NewGuid().ToString(), this);
      }

      /// <summary>
      /// Startet den WorkItem wenn das MainWorkspace sichtbar ist.
      /// </summary>
      private void RunInnerWorkItem()
      {
         try
         {
            #region Parameterprüfung
            Tracer.Information(TraceCategories.Default, "RdlFileSimpleSelectionWorkItem: RunInnerWorkItem");
            // Marks the list as not yet refreshed from the service.
            IsDatenMinEinmalAktualsiert = false;
            RdlFileSimpleSelectionParam param = State["Torderel.Irw.SystemComponents.IrwDruck.Presentation.ReportObjekteDBAccess.RdlFileComboboxParam"] as RdlFileSimpleSelectionParam;
            string Fehler;
            // Anwendung, Dokumententyp, Auswertungstyp and SelectName must be non-empty, and
            // SelectHerkunft must be 'S', 'K' or 'I'. Anything else is traced and thrown as
            // ArgumentNullException, also when param exists but is incomplete.
            if (param == null || string.IsNullOrEmpty(param.Anwendung) || string.IsNullOrEmpty(param.Dokumententyp) || string.IsNullOrEmpty(param.Auswertungstyp) || string.IsNullOrEmpty(param.SelectName) || ('S' != param.SelectHerkunft && 'K' != param.SelectHerkunft && 'I' != param.SelectHerkunft))
            {
               Fehler = "Es wurden keine bzw. unvollständige Daten an das RdlFileSimpleSelection übergeben.";
               Helper.TraceException(ReportsOpcodes.WorkflowErrors, new System.ArgumentNullException("RdlSimpleSelCombo: " + Fehler));
               throw new System.ArgumentNullException(Fehler);
            }
            // For Anwendung "Kost", an 'I' Herkunft is stored as 'K'. For example ("Kost", 'I',
            // "Liste") becomes ("Kost", 'K', "Liste"). This changes the param object itself.
            if (param.Anwendung.Equals("Kost") && 'I' == param.SelectHerkunft)
               param.SelectHerkunft = 'K';
            ParamAufruf = param;
            // A fresh Guid identifies the temporary row. The setter resets DefaultGuidReal because
            // the value changes, and the next two lines clear both values explicitly.
            DefaultGuid = System.Guid.NewGuid();
            DefaultGuidReal = System.Guid.Empty;
            DefaultItemHatRichtigeGuidErhalten = false;
            // The temporary row starts out selected.
            SelectedGuid = DefaultGuid;
            LableText = ParamAufruf.LableText;
            NeuLinkText = ParamAufruf.NeuLinkText;

            // The list starts with exactly one row, the temporary entry for the requested Herkunft
            // and Name; AktualisiereDaten adds the database rows later.
            DataSet Daten = new DataSet();
            DataTable dtListeEintrag = CreateNewDataTable();
            AddListeneintrag(ref dtListeEintrag, DefaultHerkunft, DefaultName, DefaultGuid);
            Daten.Tables.Add(dtListeEintrag);
            DatenListe = Daten;
            // Diagnostics only: CheckParam traces and swallows its own exceptions.
            CheckParam(true, "Start");
            #endregion //Parameterprüfung

            #region Ausgabe/Anzeige
            // DefaultWorkspaceKey must be non-empty and must name an existing workspace; either
            // failure is thrown and traced again in the catch.
            if (this.DefaultWorkspaceKey.Length == 0)
               throw new DefaultWorkspaceKeyEmptyException("RunInnerWorkItem");
            m_iWorkspace = Workspaces.Get(this.DefaultWorkspaceKey);
            if (m_iWorkspace == null)
               throw new DefaultWorkspaceKeyNotExistsException();

            this.mSmartPartDialog = SmartPartManager.AddNewSmartPart(System.Guid.NewGuid().ToString(), "Torderel.Irw.SystemComponents.IrwDruck.InternalShares.RdlFileSimpleSelectionSmartPart", this);

            // Set before Show, so OnStateChanged, which ignores changes until this flag is true,
            // handles any change raised from here on.
            this.IsInitCompleted = true;

            m_iWorkspace.Show(this.mSmartPartDialog);

            // The smart part is registered for settings and, together with the workspace, for
            // termination; the null checks skip the registration when creation returned null.
            if (this.mSmartPartDialog != null)
               this.RegisterSettingsResponsibleSmartPart(this.mSmartPartDialog, "Torderel.Irw.SystemComponents.IrwDruck.InternalShares.RdlFileSimpleSelectionSmartPart");

            if ((m_iWorkspace != null) && (this.mSmartPartDialog != null))
               RegisterTerminatingResponsibleItems(m_iWorkspace, this.mSmartPartDialog);
            #endregion //Ausgabe/Anzeige
         }
         catch (System.Exception ex)
         {
            // Every failure, including the validation exceptions above, is traced here and
            // rethrown with its stack trace kept by the bare throw.
            Helper.TraceException(ReportsOpcodes.WorkflowErrors, ex);
            throw;
         }
      }

      /// <summary>
      /// Appends one row. The char Herkunft lands in a string column, and readers take its first
      /// character. A Guid that is already in the table makes Rows.Add throw, because Guid is the
      /// primary key.
      /// </summary>
      private static void AddListeneintrag(ref DataTable oData, char chHerkunft, string strName, Guid oGuid)
      {
         DataRow newrow = oData.NewRow();
         newrow[mstrSplateName] = strName;
         newrow[mstrSplateHk] = chHerkunft;
         newrow[mstrSplateGuid] = oGuid;
         oData.Rows.Add(newrow);
      }

      private void OnFormClosed(Object sender, System.Windows.Forms.FormClosedEventArgs e)
      {
         // Detaches this handler from the closed form so it is not called again for that form.
         Form oForm = sender as Form;
         if (oForm != null)
            oForm.FormClosed -= new FormClosedEventHandler(OnFormClosed);
      }

      #endregion
      #region Methoden für die Übergabedaten
#region Operationen
      /// <summary>
      /// Prüft/Sucht ob es ein entsprechenden Datensatz in der Tabelle gibt.
      /// </summary>
      /// <param name="oTable">Zu pürfende Tabelle.</param>
      /// <param name="chHerkunft">Zu pürfende Herkunftlwert.</param>
      /// <param name="strName">Zu pürfende Bezeichnung.</param>
      private DataRow Exist(DataTable oTable, char chHerkunft, string strName)
      {
         // Linear scan that returns the first row whose first Herkunft character and Name both
         // match, or null when none does.
         foreach (DataRow row in oTable.Rows)
         {
            if (chHerkunft.Equals(Convert.ToString(row[IndexHerkunft])[0]) && strName.Equals(Convert.ToString(row[IndexName])))
               return row;
         }
         return null;
      }

      /// <summary>
      /// Prüft/Sucht ob es ein entsprechenden Datensatz in der Tabelle gibt und nicht der Defaultdatensatz.
      /// </summary>
      /// <param name="oTable">Zu pürfende Tabelle.</param>
      /// <param name="chHerkunft">Zu pürfende Herkunftlwert.</param>
      /// <param name="strName">Zu pürfende Bezeichnung.</param>
      private DataRow ExistAndNotDefaulltDatensatz(DataTable oTable, char chHerkunft, string strName)
      {
         // Without a temporary row this behaves like Exist; otherwise the temporary row is skipped
         // even when its Herkunft and Name match.
         DataRow oDefaultDatensatz = DefaultDatensatz;

         if (oDefaultDatensatz == null)
            return Exist(oTable, chHerkunft, strName);

         foreach (DataRow row in oTable.Rows)
         {
            if (chHerkunft.Equals(Convert.ToString(row[IndexHerkunft])[0]) && strName.Equals(Convert.ToString(row[IndexName])) && oDefaultDatensatz != row)
               return row;
         }
         return null;
      }


      /// <summary>
      /// Prüft/Sucht ob es ein entsprechenden Datensatz in der Tabelle gibt.
      /// </summary>
      /// <param name="oTable">Zu pürfende Tabelle.</param>
      /// <param name="oGuid">Zu pürfende Guid.</param>
      private DataRow Exist(DataTable oTable, Guid oGuid)
      {
         // Uses the primary key; returns null when no row has this Guid.
         return oTable.Rows.Find(oGuid);
      }

      /// <summary>
      /// Daten aktualisieren.
      /// </summary>
      private void AktualisiereDaten()
      {
         // Selection at the start of the refresh; its row is kept even if the service no longer
         // returns it.
         System.Guid oOldReportGuid = SelektiertItemGuid;
         // Reportliste aktualiseren
         DataTable dtListeEintrag = ((DataSet)State["DatenListe"]).Tables[0];

         // A non-empty SBasisName gets its own 'S' row with a fresh Guid, unless an 'S' row with
         // that name is already present.
         if (!string.IsNullOrEmpty(ParamAufruf.SBasisName) && Exist(dtListeEintrag, 'S', ParamAufruf.SBasisName) == null)
            AddListeneintrag(ref dtListeEintrag, 'S', ParamAufruf.SBasisName, Guid.NewGuid());

         // Removal candidates are the Guids of all 'K' and 'I' rows. 'S' rows are never
         // candidates, so they survive every refresh.
         IList<System.Guid> oDBGuids = GetGuids(dtListeEintrag, false, true, true); // S

         IList<RdlReportObjekt> Table = ServiceRdlReportObjekt.Read(this.Context, this.RdlReportObjektServiceParam, true, false);
         foreach(RdlReportObjekt rpt in Table)
         {
            // A report whose Guid is already listed is kept by removing it from the candidates.
            if (dtListeEintrag.Rows.Find(rpt.Guid) != null)
               oDBGuids.Remove(rpt.Guid);
            else
            {
               // A new report matching the default Herkunft and Name is not added. Its Guid is
               // recorded as DefaultGuidReal instead, and the temporary row is kept. Example:
               // temporary ('K', "A", g) with reports ('K', "A", r) and ('K', "B", s) gives
               // DefaultGuidReal = r, a new row ('K', "B", s) and no candidates left.
               if (rpt.Herkunft.Equals(DefaultHerkunft) && rpt.Name.Equals(DefaultName))
               {
                  DefaultGuidReal = rpt.Guid;
                  DefaultItemHatRichtigeGuidErhalten = true;
                  oDBGuids.Remove(DefaultGuid);
               }
               else
                  AddListeneintrag(ref dtListeEintrag, rpt.Herkunft, rpt.Name, rpt.Guid);
            }
         }

         // altte Report entfernen
         DataRow DeleteRow;
         DataRow CheckRow;
         // Candidates still left were not returned by the service, and their rows are removed. The
         // row selected at the start stays; if it carries the requested SelectHerkunft and
         // SelectName, an error is traced saying the requested value does not exist.
         foreach (System.Guid Id in oDBGuids)
         {
                        
            if (oOldReportGuid.Equals(Id))
            {
               CheckRow = Exist(dtListeEintrag, Id);
               if (CheckRow != null)
               {
                  if (!String.IsNullOrEmpty(ParamAufruf.SelectName))
                  { // ein Wert wird zu selektieren
                     if (ParamAufruf.SelectHerkunft.Equals(((string)CheckRow[IndexHerkunft])[0]) && ParamAufruf.SelectName.Equals((string)CheckRow[IndexName]))
                     {
                        // übergebener Wert KANN nicht gefunden werden.
                        Helper.TraceError(ReportsOpcodes.WorkflowErrors,"RdlSimpleSelCombo: Übergebener zu selektirender Wert existiert nicht! (Param.SelectedHerkunft + Param.SelectedName)");
                     }
                  }
               }
            }
            else
            {
               DeleteRow = Exist(dtListeEintrag, Id);
               dtListeEintrag.Rows.Remove(DeleteRow);
            }
         }
         // Set only after the whole merge has finished.
         IsDatenMinEinmalAktualsiert = true;
      }
      /// <summary>
      /// Liefert Guids je nach Herkunft.
      /// </summary>
      /// <param name="oDataTable">Zu pürfende Tabelle.</param>
      /// <param name="fMitS">MIt S.</param>
      /// <param name="fMitK">Mit K.</param>
      /// <param name="fMitI">Mit I.</param>  
      private IList<System.Guid> GetGuids(DataTable oDataTable, bool fMitS, bool fMitK, bool fMitI)
      {
         // fMit is the include decision for the current row, taken from the flag that matches its
         // Herkunft. Example: (table, false, true, true) returns the Guids of the 'K' and 'I' rows
         // in table order.
         bool fMit = false;
         IList<System.Guid> oGuids = new List<System.Guid>();
         foreach (DataRow row in oDataTable.Rows)
         {
            switch (((string)row[IndexHerkunft])[0])
            {
               case 'S':
                  fMit = fMitS;
                  break;
               case 'K':
                  fMit = fMitK;
                  break;
               case 'I':
                  fMit = fMitI;
                  break;
            }
            if (fMit)
               oGuids.Add((Guid)row[IndexGuid]);
         }
         return oGuids;
      }
#endregion //Operationen
#endregion //Methoden für die Übergabedaten

      /// <summary>
      /// DefaultGuidReal initialisieren.
      /// </summary>
      private void ResetDefaultGuidReal()
      {
         // Clears the database Guid matched for the temporary row and its flag; the DefaultGuid
         // setter calls this whenever the Guid changes.
         DefaultGuidReal = System.Guid.Empty;
         DefaultItemHatRichtigeGuidErhalten = false;
      }

      #region Ereignisbehandlung
      /// <summary>
      /// Die Liste aktualisieren.
      /// </summary>
      /// <param name="sender"> Wertes des Ereignisverursachen.</param>
      /// <param name="e">Ereignissparameter, z.B.:Daten."EventTopicUpdateListData".</param>
      [EventSubscription("Torderel.Irw.SystemComponents.IrwDruck.Presentation.RdlFileSimpleSelectionView.UpdateListData", Torderel.Framework.EventModel.ThreadOption.UserInterface)]
      public void OnDataListeUpdate(object sender, Torderel.Framework.EventModel.DataEventArgs<object> e)
      {
         // Runs on the UI thread. AktualisiereDaten reads DatenListe and ParamAufruf, so
         // RunInnerWorkItem must have run first.
         this.AktualisiereDaten();
      }

      /// <summary>
      /// Neuen Bericht.
      /// </summary>
      /// <param name="sender">Wertes des Ereignisverursachen.</param>
      /// <param name="e">Ereignissparameter, z.B.:string.Empty, "EventTopicNew".</param>
      [EventSubscription("Torderel.Irw.SystemComponents.IrwDruck.Presentation.RdlFileSimpleSelectionView.NewDocument", Torderel.Framework.EventModel.ThreadOption.UserInterface)]
      public void OnNewDocument(object sender, Torderel.Framework.EventModel.DataEventArgs<object> e)
      {
          Helper.TraceInfo(ReportsOpcodes.WorkflowErrors,"RdlSimpleSelCombo New Event");
         // Republishes the view's request as EventNewDocument with an empty string as payload.
         object dVoid = string.Empty;
         this.EventNewDocument(this, new Torderel.Framework.EventModel.DataEventArgs<object>(dVoid));
      }

      /// <summary>
      /// Editieren.
      /// </summary>
      /// <param name="sender">Wertes des Ereignisverursachen.</param>
      /// <param name="e">Ereignissparameter, z.B.:GUID, "EventTopicChanged".</param>
      [EventSubscription("Torderel.Irw.SystemComponents.IrwDruck.Presentation.RdlFileSimpleSelectionView.DocumentChanged", Torderel.Framework.EventModel.ThreadOption.UserInterface)]
      public void OnDokumentChanged(object sender, Torderel.Framework.EventModel.DataEventArgs<object> e)
      {
         // e.Data must be null or a boxed Guid. Null and Guids not in the list are ignored, and
         // any other type fails the cast.
         if (e.Data == null)
            return;

         System.Guid guid = (System.Guid)e.Data;
         DataRow row = this.Exist(this.ListDokumente, guid);

         if (row == null)
            return;

         char chHk = ((string)row[IndexHerkunft])[0];
         string strName = (string)row[IndexName];

         // Only the local copy changes here; State["SelectedGuid"] keeps its previous value.
         this.SelektiertItemGuid = guid;

         // Subscribers receive a new parameter object carrying the current Anwendung,
         // Auswertungstyp and Dokumententyp plus the chosen row's Herkunft and Name, not its Guid.
         RdlFileSimpleSelectionParam param = new RdlFileSimpleSelectionParam()
         {
            Anwendung = this.Anwendung,
            Auswertungstyp = this.Auswertungstyp,
            Dokumententyp = this.Dokumententyp,
            SelectName = strName,
            SelectHerkunft = chHk
         };
         Helper.TraceInfo(ReportsOpcodes.WorkflowErrors,"RdlSimpleSelCombo ChangedEvent:" + param.ToString());
         object changedDoc = param;
         this.EventDocumentChanged(this, new Torderel.Framework.EventModel.DataEventArgs<object>(changedDoc));
      }

      /// <summary>
      /// Daten über Combobox geändert.
      /// </summary>
      /// <param name="sender">sender.</param>
      /// <param name="e">Torderel.Framework.StateModel.StateChangedEventArgs : z.B.:Key=Torderel.Irw.SystemComponents.IrwDruck.Presentation.ReportObjekteDBAccess.RdlFileComboboxParam, bNormalPreview=false.</param>
      [StateChanged("Torderel.Irw.SystemComponents.IrwDruck.Presentation.ReportObjekteDBAccess.RdlFileComboboxParam", Torderel.Framework.EventModel.ThreadOption.Publisher)]
      public void OnStateChanged(object sender, Torderel.Framework.StateModel.StateChangedEventArgs e)
      {
         // Changes that arrive before RunInnerWorkItem has finished its setup are ignored, as are
         // null event args.
         if (!this.IsInitCompleted || e == null)
            return;
         if (e.Key == "Torderel.Irw.SystemComponents.IrwDruck.Presentation.ReportObjekteDBAccess.RdlFileComboboxParam")
         {
            RdlFileSimpleSelectionParam p_param = State["Torderel.Irw.SystemComponents.IrwDruck.Presentation.ReportObjekteDBAccess.RdlFileComboboxParam"] as RdlFileSimpleSelectionParam;
            // 'I' becomes 'K' when the new Anwendung is "Kost", or when it is empty and the
            // current Anwendung is "Kost"; && binds tighter than ||.
            if (p_param != null && 'I' == p_param.SelectHerkunft)
            {
               if ("Kost".Equals(p_param.Anwendung) || string.IsNullOrEmpty(p_param.Anwendung) && ParamAufruf.Anwendung.Equals("Kost"))
                  p_param.SelectHerkunft = 'K';
            }
            // Rejected when the param is missing, the Herkunft is not 'S', 'K' or 'I', SelectName
            // is empty, or a non-empty Anwendung, Dokumententyp or Auswertungstyp differs from the
            // current one. An empty value means the current one is kept. CheckParam then traces
            // the current ParamAufruf, not the rejected parameter.
            if (p_param == null || ('S' != p_param.SelectHerkunft && 'K' != p_param.SelectHerkunft && 'I' != p_param.SelectHerkunft) || string.IsNullOrEmpty(p_param.SelectName)
               || (!string.IsNullOrEmpty(p_param.Anwendung) && !p_param.Anwendung.Equals(Anwendung) ||(!string.IsNullOrEmpty(p_param.Dokumententyp) && !p_param.Dokumententyp.Equals(Dokumententyp) || 
               (!string.IsNullOrEmpty(p_param.Auswertungstyp) && !p_param.Auswertungstyp.Equals(Auswertungstyp)))))
            {
               CheckParam(true, "SetNew");

               Helper.TraceException(ReportsOpcodes.WorkflowErrors,new System.ArgumentNullException("RdlSimpleSelCombo: Es wurden keine, fehlerhafte oder unvollständige Daten an das RdlFileSimpleSelection übergeben."));
               throw new System.ArgumentNullException("Es wurden keine, fehlerhafte oder unvollständige Daten an das RdlFileSimpleSelection übergeben.");
            }
            // A valid change moves or replaces the temporary row and selects the resulting row.
            this.DefaultDatensatzChange(p_param.SelectHerkunft, p_param.SelectName, true);
            CheckParam(false, "SetNew");
         }
      }
      #endregion // Ereignisbehandlung

      #region Privates
         private void DefaultDatensatzDelete()
      {
         // Removes the temporary row and clears the requested Herkunft and Name in ParamAufruf;
         // without a temporary row nothing changes. Setting DefaultGuid to Empty also resets
         // DefaultGuidReal through the setter.
         DataSet DB = this.DatenListe;
         DataTable dtListeEintrag = DB.Tables[0];
         DataRow TempDatensatz = Exist(dtListeEintrag, DefaultGuid);

         if (TempDatensatz == null)
            return;

         dtListeEintrag.Rows.Remove(TempDatensatz);
         ParamAufruf.SelectHerkunft = '\0';
         ParamAufruf.SelectName = "";
         DefaultGuid = System.Guid.Empty;
      }

      /// <summary>
      /// Change Name und Hernkunf defaulttemporäredatensatz.
      /// </summary>
      private void DefaultDatensatzChange(char chHerkunftNeu, string strNameNeu, bool fSelectDefaultDatensatz)
      {
         // Empty names are ignored. Three cases follow. A listed row with this Herkunft and Name
         // is chosen, and the temporary row is dropped unless it is that row. Otherwise an
         // existing temporary row is renamed in place. Otherwise a new temporary row is added.
         if (String.IsNullOrEmpty(strNameNeu))
            return;
         DataSet DB = this.DatenListe;
         DataTable dtListeEintrag = DB.Tables[0];
         System.Guid oGuidNeuerDatensatz = System.Guid.Empty;
         DataRow TempDatensatz = null;
         if ((TempDatensatz = Exist(dtListeEintrag, chHerkunftNeu, strNameNeu)) != null)
         {
            /* bekannter Datensatz, Default löschen */
            oGuidNeuerDatensatz = (System.Guid)TempDatensatz[IndexGuid];
            if (!oGuidNeuerDatensatz.Equals(DefaultGuid))
               DefaultDatensatzDelete();
         }
         else if ((TempDatensatz = Exist(dtListeEintrag, DefaultGuid)) != null)
         {
            /* Defaultdatensatz */
            oGuidNeuerDatensatz = System.Guid.NewGuid();
            // The renamed row also gets a fresh Guid, so the setter resets any DefaultGuidReal
            // matched for the old name. Example: ('K', "A", g1) changed to ('I', "C") becomes
            // ('I', "C", g2) with DefaultGuid = g2.
            TempDatensatz[IndexHerkunft] = ParamAufruf.SelectHerkunft = chHerkunftNeu;
            TempDatensatz[IndexName] = ParamAufruf.SelectName = strNameNeu;
            TempDatensatz[IndexGuid] = DefaultGuid = oGuidNeuerDatensatz;
         }
         else
         {
            // Reached after the temporary row was deleted, for example when an existing row was
            // chosen earlier and DefaultGuid is Guid.Empty; the new name then gets a new temporary
            // row.
            oGuidNeuerDatensatz = System.Guid.NewGuid();
            AddListeneintrag(ref dtListeEintrag, chHerkunftNeu, strNameNeu, oGuidNeuerDatensatz);
            ParamAufruf.SelectHerkunft = chHerkunftNeu;
            ParamAufruf.SelectName = strNameNeu;
            DefaultGuid = oGuidNeuerDatensatz;

         }

         if (fSelectDefaultDatensatz)
            SelectedGuid = oGuidNeuerDatensatz;
      }

      /// <summary>
      /// Prüft ob alle notwendigen Parameter in ParamAufruf ordentlich gesetzt worden sind.
      /// </summary>
      /// <param name="FVollstaendig">Prüft auf Anwendung, Dokumententyp und Ausgabetyp.</param>
      private void CheckParam(bool FVollstaendig, string strCaption)
      {
         // Any exception, for example while ParamAufruf is still null, is swallowed so that
         // tracing never disturbs the caller.
         try
         {
            // Derives one error text, where the first failing check wins, and traces it at error
            // level, or at info level when there is none. Example: Herkunft 'X', Name "R" and
            // caption "Start" give "RdlSimpleSelCombo Start: !!!Fehler:Herkunft ungültig!!! HK:X
            // Name:R".
            bool fName = !string.IsNullOrEmpty(ParamAufruf.SelectName);
            // '\0' is the value for "no Herkunft", as set by DefaultDatensatzDelete.
            bool fHk = ParamAufruf.SelectHerkunft != '\0';
            string Fehler = "";
            if (!fName && fHk != false)
               Fehler = "!!!Fehler:Herkunft ohne Reportname!!!";
            else if (fName && !fHk)
               Fehler = "!!!Fehler:Herkunft fehlt!!!";
            else if (fHk && "SKI".IndexOf(ParamAufruf.SelectHerkunft) == -1)
               Fehler = "!!!Fehler:Herkunft ungültig!!!";
            else if (FVollstaendig && String.IsNullOrEmpty(Fehler))
            {
               if (string.IsNullOrEmpty(ParamAufruf.Anwendung))
                  Fehler = "!!!Fehler:Anwndung fehlt!!!";
               else if (string.IsNullOrEmpty(ParamAufruf.Dokumententyp))
                  Fehler = "!!!Fehler:Dokumententyp fehlt!!!";
               else if (string.IsNullOrEmpty(ParamAufruf.Auswertungstyp))
                  Fehler = "!!!Fehler:Auswertungstyp fehlt!!!";
            }

            string strText = "RdlSimpleSelCombo " + strCaption + ": " + Fehler + " HK:" + (fHk ? ParamAufruf.SelectHerkunft.ToString() : "-") + " Name:" + (fName ? ParamAufruf.SelectName : "-");

            // With FVollstaendig, the three context values are appended, with "-" for each empty
            // one.
            if (FVollstaendig)
               strText += " Anw:" + (String.IsNullOrEmpty(ParamAufruf.Anwendung) ? "-" : ParamAufruf.Anwendung) + " Doctyp:"+ (String.IsNullOrEmpty(ParamAufruf.Dokumententyp) ? "-" : ParamAufruf.Dokumententyp) + " Auswtyp:" +

                  (string.IsNullOrEmpty(ParamAufruf.Auswertungstyp) ? "-" : ParamAufruf.Auswertungstyp);
            if (String.IsNullOrEmpty(Fehler))
               Helper.TraceInfo(ReportsOpcodes.WorkflowErrors,strText);
            else
               Helper.TraceError(ReportsOpcodes.WorkflowErrors,strText);
         }
         catch (System.Exception )
         {
         }
      }
#endregion // Privates


   }
}
