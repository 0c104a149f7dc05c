/*
 * Hosts a report-layout designer, either in a named workspace or in its own modal window. The
 * current report's application, base name, variant name and loaded model live in the shared State
 * dictionary, where the designer view reads them. Running it resolves the workspace, adds the
 * designer smart part and starts a child combo work item seeded with the current report. It then
 * reads the base report's VariablenTableInfo custom property, loads the report if none was preset,
 * and shows the view. Combo and action events then switch, open, create or save reports. Each path
 * that would drop edits first calls SaveReportAsk, which checks the ReportChanged flag. Base files
 * come from the report server (origin 'S') and named variants from the database object service
 * (origin 'I'); after a load or save the combo's State parameter is rewritten so it shows the
 * current report.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using System.Xml;
using System.Xml.Linq;
using System.Xml.XPath;
using Torderel.Framework.ActionModel;
using Torderel.Framework.Collections;
using Torderel.Framework.Diagnostics;
using Torderel.Framework.EventModel;
using Torderel.Framework.Messages;
using Torderel.Framework.ObjectBuilder;
using Torderel.Framework.PresentationModel;
using Torderel.Framework.PresentationModel.SmartParts;
using Torderel.Framework.PresentationModel.Workspaces;
using Torderel.Framework.ServiceModel;
using Torderel.Framework.WorkItemModel;
using Torderel.Framework.Windows.Forms;
using Torderel.Irw.Kernel;
using Torderel.Irw.SystemComponents.IrwDruck.Interface;
using Torderel.Irw.SystemComponents.IrwDruck.Kernel.Converter;
using Torderel.Irw.SystemComponents.IrwDruck.RDL;
using Torderel.Irw.SystemComponents.Reports.Interface;
using Torderel.Irw.SystemComponents.Reports.Kernel;
using Helper = Torderel.Irw.SystemComponents.Reports.Kernel.Helper;

namespace Torderel.Irw.SystemComponents.IrwDruck.Workflow
{
  /// <summary>
  /// WorkItem ErstellungWorkItem
  /// </summary>
  [WorkItem("Torderel.Irw.SystemComponents.IrwDruck.IrwDruckDesignerWorkItem")]
  [ActionContext("WorkItem")]
  public class IrwDruckDesignerWorkItem : WorkItemBase, IIrwDruckDesignerWorkItem
  {
    #region fields and properties

    /// <summary>
    /// Resolved once in RunIrwDruckDesigner: the default workspace when not Modal, otherwise a new
    /// SDI workspace. Dispose unhooks the shell events only when it is an IShellWorkspace.
    /// </summary>
    IWorkspace m_Workspace = null;

    /// <summary>
    /// Created in RunIrwDruckDesigner and owned here. SaveReport casts it to IWindow to reach the
    /// view, so saving relies on it having been created.
    /// </summary>
    ISmartPart m_IrwDruckDesignerSmartPart = null;

    IReportServer m_ReportServer = null;
    /// <summary>
    /// Injected by the object builder. It supplies base reports as XPath navigables and is handed
    /// to each XmlDocumentEx built in LoadRDLDB.
    /// </summary>
    [ServiceDependency(Type = typeof(IReportServer))]
    public IReportServer ReportServer
    {
      get { return m_ReportServer; }
      set { m_ReportServer = value; }
    }


    /// <summary>
    /// modal oder in Workspace anzeigen
    /// </summary>
    public bool Modal
    {
      // Kept in State so the designer view shares the value. RunIrwDruckDesigner reads it before
      // anything else, so it must be set before Run, because a missing entry cannot be unboxed to
      // bool.
      get { return (bool)State["Torderel.Irw.SystemComponents.IrwDruck.Presentation.IrwDruckDesignerView.Modal"]; }
      set { State["Torderel.Irw.SystemComponents.IrwDruck.Presentation.IrwDruckDesignerView.Modal"] = value; }
    }

    /// <summary>
    /// 'Dokument' oder 'Listbild' wird in Überschriften verwendet
    /// </summary>
    public string Label { get; set; }

    /// <summary>
    /// was EditBackgroundImage sagt ist klar
    /// </summary>
    public bool EditBackgroundImage
    {
      // Uses the same State-backed pattern as Modal, and the cast fails the same way if the key
      // was never set.
      get { return (bool)(object)State["Torderel.Irw.SystemComponents.IrwDruck.Presentation.IrwDruckDesignerView.EditBackgroundImage"]; }
      set { State["Torderel.Irw.SystemComponents.IrwDruck.Presentation.IrwDruckDesignerView.EditBackgroundImage"] = value; }
    }


    /// <summary>
    /// der Anwendungskontext
    /// </summary>
    public string Application
    {
      // Part of the key for every load and save. Successful loads and saves overwrite it, so it
      // follows the report being shown.
      get { return (string)(object)State["Torderel.Irw.SystemComponents.IrwDruck.Presentation.IrwDruckDesignerView.Application"]; }
      set { State["Torderel.Irw.SystemComponents.IrwDruck.Presentation.IrwDruckDesignerView.Application"] = value; }
    }

    /// <summary>
    /// Name der Basis im Format Report[_Ref][_Land].rdl
    /// </summary>
    public string BasisName
    {
      // Compared with ReportName throughout. Equal names mean the base file itself is edited,
      // which selects origin 'S' for the combo and forces the dialog in SaveRDLDB.
      get { return (string)(object)State["Torderel.Irw.SystemComponents.IrwDruck.Presentation.IrwDruckDesignerView.BasisName"]; }
      set { State["Torderel.Irw.SystemComponents.IrwDruck.Presentation.IrwDruckDesignerView.BasisName"] = value; }

    }

    /// <summary>
    /// Name der Basis im Format Report
    /// </summary>
    public string BasisNameOhne
    {
      // Derived on each read, so it follows later changes to BasisName.
      get { return Report.ReportNameOhneRDL(this.BasisName); }
    }
    
    /// <summary>
    /// aktueller Reportname
    /// </summary>
    string m_ReportName = null; 
    public string ReportName
    {
      get { return m_ReportName; }
      // Writes both the field and State so the view sees the name. The getter reads only the
      // field, so a State entry written elsewhere is not reflected here.
      set { m_ReportName = value; State["Torderel.Irw.SystemComponents.IrwDruck.Presentation.IrwDruckDesignerView.ReportName"] = value; }
    }

    /// <summary>
    /// aktueller Reportname
    /// </summary>
    public string ReportNameOhne
    {
      get { return Report.ReportNameOhneRDL(this.ReportName); }
    }


    /// <summary>
    /// RDL-Report
    /// </summary>
    public Report RDLReport
    {
      // The loaded report model, null until a report is loaded. RunIrwDruckDesigner loads one only
      // when this is null, so a caller can preset it before Run. SaveReport passes it to SaveRDLDB
      // as an IXPathNavigable.
      get { return State["Torderel.Irw.SystemComponents.IrwDruck.InternalShares.State.Report"] as Report; }
      set { State["Torderel.Irw.SystemComponents.IrwDruck.InternalShares.State.Report"] = value; }
    }

    /// <summary>
    /// Hintergrundbild der aktuellen Seite
    /// </summary>
    public Image PageBackGroundImage
    {
      get { return State["Torderel.Irw.SystemComponents.IrwDruck.Presentation.IrwDruckDesignerView.PageBackgroundImage"] as Image; }
      set { State["Torderel.Irw.SystemComponents.IrwDruck.Presentation.IrwDruckDesignerView.PageBackgroundImage"] = value; }
    }

    /// <summary>
    /// get Modified vom Report
    /// </summary>
    bool ReportChanged
    {
      // RunIrwDruckDesigner resets this to false. A missing or null entry, or a null State, counts
      // as unchanged.
      get { return State != null ? Convert.ToBoolean(State["Torderel.Irw.SystemComponents.IrwDruck.Presentation.IrwDruckDesignerView.ReportChanged"] ?? false) : false; } 
    }

    IVariablen m_Variablen = null;
    /// <summary>
    /// Write-only. It is attached only to the report that RunIrwDruckDesigner creates when none was
    /// preset; reports loaded later through the combo or LoadRDLDB do not receive it.
    /// </summary>
    public IVariablen Variablen { set { m_Variablen = value; } }

    IRdlReportObjektService m_RdlReportObjektService = null;
    IRdlReportObjektService RdlReportObjektService
    {
      get
      {
        // Fetched on first use and cached for all later database reads, writes and deletes.
        if (m_RdlReportObjektService == null)
          m_RdlReportObjektService = Services.Get<IRdlReportObjektService>(true);
        return m_RdlReportObjektService;
      }
    }

    IActionManager m_Actionmanager = null;
    IActionManager Actionmanager
    {
      get
      {
        if (m_Actionmanager == null)
        {
          m_Actionmanager = Services.Get<IActionManager>();
          // Throws when the service is missing, so callers never get null from this property.
          Guard.ArgumentNotNull(m_Actionmanager, "no ActionManager");
        }
        return m_Actionmanager;
      }
    }

    IWorkItemManager m_WorkItemManager = null;
    [ServiceDependency(Type = typeof(IWorkItemManager))]
    public IWorkItemManager WorkItemManager
    {
      get
      {
        return m_WorkItemManager;
      }
      set {
        // Rejects null, so later GetWorkItem calls can rely on a manager being present.
        Guard.ArgumentNotNull(value, "WorkItemManager");
        m_WorkItemManager = value;
      }
    }

    /// <summary>
    /// Child work item running the report-selection combo. Its RdlFileComboboxParam State entry is
    /// rewritten after switches and saves so the combo displays the current report.
    /// </summary>
    WorkItemBase m_WiCombo = null;

    #endregion

    /// <summary>
    /// Parameterless constructor for the object builder. Dependencies arrive through the
    /// ServiceDependency properties and State.
    /// </summary>
    [InjectionConstructor]
    public IrwDruckDesignerWorkItem()
    {
    }

    #region override WorkItemBase

    /// <summary>
    /// Dispose workitem
    /// </summary>
    /// <param name="disposing"> true if disposing, false if called from finalizer.   </param>
    protected override void Dispose(bool disposing)
    {
      // Managed cleanup runs only once and only on explicit disposal; base disposal still runs on
      // every call.
      if (disposing && !IsDisposed)
      {
        // Only an IShellWorkspace had ShellWorkspaceClosing attached, which happens in the modal
        // branch.
        IShellWorkspace Ws = m_Workspace as IShellWorkspace;
        if (Ws != null)
        {
          Ws.ShellWorkspaceClosing -= new EventHandler<WorkspaceCancelEventArgs>(ShellWorkspaceClosing);
          Ws.SmartPartClosing -= new EventHandler<WorkspaceCancelEventArgs>(ShellWorkspaceSmartPartClosing);
        }
        Helper.DisposeIDisposable(m_IrwDruckDesignerSmartPart);
        m_IrwDruckDesignerSmartPart = null;

        m_Workspace = null;

        m_ReportServer = null;
        m_WorkItemManager = null;

        m_RdlReportObjektService = null;

        m_WiCombo = null;
      }
      base.Dispose(disposing);

    }

    /// <summary>
    /// handle OnRunStarted - 		/// </summary>
    protected override void OnRunStarted()
    {
      base.OnRunStarted();

      // The designer is built only after the base run logic has completed.
      RunIrwDruckDesigner();
    }


    /// <summary>
    /// Handle OnTermnated
    /// </summary>
    protected override void OnTerminated()
    {
      Tracer.Information(TraceCategories.Default, "IrwDruckDesignerWorkItem: OnTerminated");
      base.OnTerminated();
    }


    /// <summary>
    /// IrwDruck-Designer oeffnen
    /// </summary>
    private void RunIrwDruckDesigner()
    {
      Tracer.Information(TraceCategories.Default, "IrwDruckDesignerWorkItem: RunIrwDruckDesigner");
      // The designer refuses to open when no IConverterBase service is registered; the Guard
      // throws with the message "Lizenz".
      Guard.ArgumentNotNull(Services.Get<IConverterBase>(true), "Lizenz");

      // ggf. workspace besorgen
      if(m_Workspace == null)
      {
        // Non-modal use needs a DefaultWorkspaceKey and throws when it is empty.
        if (!Modal)
        {
          if(this.DefaultWorkspaceKey.Length == 0)
            throw new DefaultWorkspaceKeyEmptyException("RunErstellungWorkItem");
          
          m_Workspace = this.Workspaces.Get(this.DefaultWorkspaceKey);
          m_Workspace.SmartPartClosing += new EventHandler<WorkspaceCancelEventArgs>(ShellWorkspaceSmartPartClosing);
        }
        else
        {
          // Modal use gets its own SDI workspace titled "Designer", with both closing events
          // hooked.
          m_Workspace = this.CreateSdiWorkspace();

          (m_Workspace as IShellWorkspace).Title = "Designer";
          (m_Workspace as IShellWorkspace).ShellWorkspaceClosing += new EventHandler<WorkspaceCancelEventArgs>(ShellWorkspaceClosing);
          m_Workspace.SmartPartClosing += new EventHandler<WorkspaceCancelEventArgs>(ShellWorkspaceSmartPartClosing);
        }
        
      }
      // Also covers Workspaces.Get returning nothing for an unknown key.
      if(m_Workspace == null)
        throw new DefaultWorkspaceKeyNotExistsException();

      // wird im IrwDruckDesignerView ausgewertet ob eine Menuleiste angezeigt wird
      State["Torderel.Irw.SystemComponents.IrwDruck.Presentation.IrwDruckDesignerView.WithLinkbar"] = (Parent is IrwDruckWorkItem) ? true : false;


      // Fertig-Changed zurcuksetzen
      State["Torderel.Irw.SystemComponents.IrwDruck.Presentation.IrwDruckDesignerView.ReportChanged"] = false;

      // The view reads "Label" to build its headings.
      State["Label"] = Label;
      m_IrwDruckDesignerSmartPart = SmartPartManager.AddNewSmartPart("Torderel.Irw.SystemComponents.IrwDruck.InternalShares.IrwDruckDesignerSmartPart",
        "Torderel.Irw.SystemComponents.IrwDruck.InternalShares.IrwDruckDesignerSmartPart", this);

      // Settings and termination are registered only when the smart part was actually created.
      if (m_IrwDruckDesignerSmartPart != null)
      {
        RegisterSettingsResponsibleSmartPart( m_IrwDruckDesignerSmartPart, "IrwDruckDesignerView");
        RegisterTerminatingResponsibleItems(m_Workspace, m_IrwDruckDesignerSmartPart);
      }

      // combo-Box besorgen
      IWorkspace wspace = Workspaces.Get("DeckWorkspaceRDLFile");

      // Cast to WorkItemBase so the combo can be pointed at the "DeckWorkspaceRDLFile" workspace
      // before it runs.
      m_WiCombo = (WorkItemBase)WorkItemManager.GetWorkItem(this, "Torderel.Irw.SystemComponents.IrwDruck.RdlFileSimpleSelectionWorkItem");
      m_WiCombo.DefaultWorkspaceKey = wspace.Key;

      // Origin follows the same equality rule used elsewhere. With BasisName "A.rdl" and
      // ReportName "A.rdl" it is 'S'; with ReportName "Var1" it is 'I'. With Label "Dokument" the
      // new-entry text becomes "Neues Dokument anlegen" and the caption "Dokument:".
      RdlFileSimpleSelectionParam p = RdlFileSimpleSelectionParam.CreateParam(Application, BasisName, "Report", "Neues "+Label+" anlegen", Label + ":",
        (BasisName == ReportName) ? 'S' : 'I', ReportNameOhne);
      p.SBasisName = BasisNameOhne;

      // falls MahnwesenHintergrundDokument: alle suchen
      if ("MahnwesenHintergrundDokument.rdl".Equals(this.BasisName))
      {
        p.SBasisName = null;
      }

      // VariablenTableInfo aus der Basis lesen
      IXPathNavigable navigable = ReportServer.GetReportNavigable(Application, BasisName);
      XPathNavigator nav = navigable.CreateNavigator();
      if (nav != null)
      {
        XmlReader reader = nav.ReadSubtree();
        RDL.Model.Report r = RDL.Model.Report.Load(reader);
        if (r != null && r.CustomProperties != null)
        {
          string vtinfo = r.CustomProperties.Get("VariablenTableInfo");
          if (vtinfo != null)
          {
            State["Torderel.Irw.SystemComponents.IrwDruck.Presentation.IrwDruckDesignerView.CustompropVariablenTableInfo"] = vtinfo;
          }
        }
      }

      // Handed over through State before Run so the combo starts on the current report.
      m_WiCombo.State["Torderel.Irw.SystemComponents.IrwDruck.Presentation.ReportObjekteDBAccess.RdlFileComboboxParam"] = p;

      m_WiCombo.Run();

      // Fallback example: Application "App", BasisName "A.rdl" and ReportNameOhne "Var1" give
      // "App/A.rdl/Var1", a database lookup. If that finds nothing, "App/A.rdl" is loaded from the
      // report server. An empty ReportNameOhne already splits into two parts and goes straight to
      // the server.
      if (RDLReport == null)
      {
        IXPathNavigable rdlnavi = GetReport(this.Application + "/" + this.BasisName + "/" + this.ReportNameOhne);
        if (rdlnavi == null)
          rdlnavi = GetReport(this.Application + "/" + this.BasisName);
        RDLReport = Report.Create(rdlnavi, false);
        RDLReport.Variablen = m_Variablen;
      }

      // Designer anzeigen
      m_Workspace.Show(m_IrwDruckDesignerSmartPart);

      // Action routes are refreshed after the view is shown so menu states match the loaded
      // report.
      OnUpdateActionTargetAndActionStatusRoutes();
    }


    /// <summary>
    /// smartpart-ShellWorkspaceSmartPartClosing - wieder zulassen
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="e"></param>
    void ShellWorkspaceSmartPartClosing(object sender, WorkspaceCancelEventArgs e)
    {
    }


    /// <summary>
    /// Workspace mit X geschlossen
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="e"></param>
    void ShellWorkspaceClosing(object sender, WorkspaceCancelEventArgs e)
    {
    }

    /// <summary>
    /// Seitenansicht geöffnet - Seitenanszeige schliessen
    /// </summary>
    private void CloseSeitenansicht()
    {
      // Runs the globally registered ClosePreview action if one exists. It is used after "Zurück
      // zur Liste" has terminated the designer.
      IAction SaveCloseAction = Actionmanager.GetAction("Torderel.Irw.Common.Report.ClosePreview");
      if (SaveCloseAction != null)
        SaveCloseAction.Execute();
    }
    #endregion

    #region EventHandling

    /// <summary>
    /// handling des ReportChanged-Event von smartpart IrwDruckDesignerView
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="e"></param>
    [EventSubscription("Torderel.Irw.SystemComponents.IrwDruck.InternalShares.EventTopics.ReportChanged")]
    public void OnComboboxReportChanged(object sender, EventArgs e)
    {
    }

    /// <summary>
    /// handling von ComboBoxChanged
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="e"></param>
    [EventSubscription("topic://Torderel.Irw.SystemComponents.IrwDruck.InternalShares.EventTopics.ComboboxSimpleSelectionReportChanged")]
    public void OnComboboxSimpleSelectionReportChanged(object sender, DataEventArgs<object> e)
    {
      // Failures are traced and shown in a dialog instead of propagating back to the event
      // publisher.
      try
      {
        // A cancelled prompt keeps the current report and skips the switch.
        if (!SaveReportAsk())
          return;

        // A payload of any other type makes the Guard throw, which the catch below turns into a
        // dialog.
        RdlFileSimpleSelectionParam p = e.Data as RdlFileSimpleSelectionParam;
        Guard.ArgumentNotNull(p, "DataEventArgs is no RdlFileSimpleSelectionParam");
        // Origin 'S' loads the base file from the server. Other origins load the named variant
        // from the database, and LoadRDLDB updates Application, BasisName, ReportName and
        // RDLReport itself.
        if (p.SelectHerkunft == 'S')
        {
          IXPathNavigable navigable = ReportServer.GetReportNavigable(p.Anwendung, p.Auswertungstyp);
          Guard.ArgumentNotNull(navigable, "GetReportNavigable returns null" + string.Format("{0} {1} {2}", p.Anwendung, p.Auswertungstyp, p.SelectName));
          ((XmlDocumentEx)navigable).ResolveMode = XmlDocumentEx.ResolveModes.Default;
          this.Application = p.Anwendung;
          // BasisName and ReportName become equal, which marks the loaded report as the base file.
          this.ReportName = this.BasisName = p.Auswertungstyp;
          this.RDLReport = Report.Create(navigable, false);

        }
        else
        {
          LoadRDLDB(p.Anwendung, p.Auswertungstyp, p.SelectName);
        }
      }
      catch (Exception ex)
      {
        Helper.TraceException(ReportsOpcodes.WorkflowErrors, ex);
        ExceptionInfoDialog.Show("Fehler", null, ex);
      }
    }

    [EventSubscription("topic://Torderel.Irw.SystemComponents.IrwDruck.InternalShares.EventTopics.ComboboxSimpleSelectionReportNew")]
    public void OnComboboxSimpleSelectionReportNew(object sender, DataEventArgs<object> e)
    {
      try
      {
        // Reloads the base file as a new, unnamed report. Because ReportName now equals BasisName,
        // a later Save goes through the save dialog rather than overwriting a variant.
        if (SaveReportAsk())
        {
          IXPathNavigable navigable = ReportServer.GetReportNavigable(Application, BasisName);
          Guard.ArgumentNotNull(navigable, "GetReportNavigable returns null" + string.Format("{0}/{1}", this.Application, this.BasisName));
          ((XmlDocumentEx)navigable).ResolveMode = XmlDocumentEx.ResolveModes.Default;
          this.ReportName = this.BasisName;
          this.RDLReport = Report.Create(navigable, false);

          // als '<Neuer report>' setzen 
          RdlFileSimpleSelectionParam p0 = RdlFileSimpleSelectionParam.CreateParam("", "", "", "", "", 'I', "<Neues Dokument>");

          // The placeholder parameter makes the combo show "<Neues Dokument>" until the report is
          // saved under a name.
          m_WiCombo.State["Torderel.Irw.SystemComponents.IrwDruck.Presentation.ReportObjekteDBAccess.RdlFileComboboxParam"] = p0;

        }
      }
      catch (Exception ex)
      {
        Helper.TraceException(ReportsOpcodes.WorkflowErrors, ex);
        ExceptionInfoDialog.Show("Fehler", null, ex);
      }
    }

    
    /// <summary>
    /// publish-event
    /// </summary>
    [EventPublication("TG_ButtonShowRDL_Click", PublicationScope.Global)]
    public event EventHandler<EventArgs> ReportShowClicked;

    [EventSubscription("Torderel.Irw.SystemComponents.IrwDruck.InternalShares.EventTopics.ActionEdit")]
    public void OnActionEdit(object sender, DataEventArgs<string> e)
    {
      try
      {
        // The Actionmanager getter already throws when the service is missing.
        Guard.ArgumentNotNull(Actionmanager, "Actionmanager");

        // Branches that return skip the combo refresh at the end. Open, Save and SaveAs break so
        // the combo shows the newly loaded name.
        switch (e.Data)
        {
          case "SaveClose":
            // Terminates with Ok only when the prompt was not cancelled and any requested save
            // succeeded; otherwise the designer stays open.
            if (SaveReportAsk())
            {
              WorkItemResult = WorkItemResult.Ok;
              this.Terminate();
            }
            return;
          case "Cancel":
            // Terminates without asking, so unsaved edits are dropped.
            WorkItemResult = WorkItemResult.Cancel;
            this.Terminate();
            return;
          case "Open":
            string name = OpenReportDlg(Application, BasisName, ReportName);
            // A null or blank result means the open dialog was cancelled.
            if (string.IsNullOrWhiteSpace(name))
              return;
            LoadRDLDB(Application, BasisName, name);
            break;
          case "Save":
            // False means the save dialog was cancelled. Otherwise the variant is reloaded from
            // the database under the ReportName set by SaveRDLDB, so RDLReport matches the stored
            // text.
            if (!SaveReport(false))
              return;
            LoadRDLDB(Application, BasisName, ReportName);
            break;
          case "SaveAs":
            if (!SaveReport(true))
              return;
            LoadRDLDB(Application, BasisName, ReportName);
            break;
          case "New":
            // Reuses the combo's "new" handler, which ignores the payload.
            OnComboboxSimpleSelectionReportNew(this, new DataEventArgs<object>(""));
            return;
          case "ListbildGestalten":
            return;
          case "Seitenansicht":
            if (ReportShowClicked != null)
              ReportShowClicked(this, e);
            // The global event fires before SaveClose, so subscribers are notified even if the
            // user then cancels the save prompt.
            OnActionEdit(this, new DataEventArgs<string>("SaveClose"));
            return;
          case "Zurück zur Liste":
            if (ReportShowClicked != null)
              ReportShowClicked(this, e);
            OnActionEdit(this, new DataEventArgs<string>("SaveClose"));
            // The preview is closed only when SaveClose actually terminated the work item.
            if(Status == WorkItemStatus.Terminated)
              CloseSeitenansicht();
            return;
          default:
            break;
        }

        // Combobox anzuzeigenden Bericht setzen
        RdlFileSimpleSelectionParam p = 
          RdlFileSimpleSelectionParam.CreateParam("", "", "", "", "", 
            (BasisName == ReportName) ? 'S' : 'I', ReportNameOhne);

        // Example: after SaveAs stores "Var2" under BasisName "A.rdl", the names differ, so the
        // combo receives origin 'I' and the name without extension.
        m_WiCombo.State["Torderel.Irw.SystemComponents.IrwDruck.Presentation.ReportObjekteDBAccess.RdlFileComboboxParam"] = p;

      }
      catch (Exception ex)
      {
        Helper.TraceException(ReportsOpcodes.WorkflowErrors, ex);
        ExceptionInfoDialog.Show("Fehler", null, ex);
      }
    }

    /// <summary>
    /// wenn modified: speichern wollen?
    /// </summary>
    /// <returns></returns>
    private bool SaveReportAsk()
    {
      // An unchanged report needs no prompt and returns true.
      if(ReportChanged)
      {
        // The wording follows Modal, not Label.
        string typ = (Modal) ? "Dokument " : "Listbild ";
        string titel = typ + "'" + ReportNameOhne + "'";
        // Throws if the message is not defined.
        IMessageObject msgObj = MessageManager.GetMessageObject("Torderel.Irw.Basis.44043", MessageNotFoundBehaviour.Throw);
        msgObj.SetTitleParams(new object[] { typ });
        msgObj.SetTextParams(new object[] { titel });

        // Cancel aborts the caller's action. Yes saves and aborts if that save is cancelled. No
        // returns true and drops the edits.
        MessageResult r = MessageManager.Show<MessageResult>(msgObj);
        if(r == MessageResult.Cancel)
          return false;
        if (r == MessageResult.Yes && !SaveReport(false))
          return false;
      }
      return true;
    }

    private bool SaveReport(bool savedlg)
    {
      // The view first flushes its edits into the report model. When the platform object is not
      // the designer view, no flush happens.
      IIrwDruckDesginerView view = ((IWindow)m_IrwDruckDesignerSmartPart).PlatformObject as IIrwDruckDesginerView;
      if (view != null)
        view.Save();
      // With nothing loaded there is nothing to save, and that counts as success.
      if (RDLReport == null)
        return true;

      return SaveRDLDB(savedlg, Application, BasisName, ReportName, RDLReport);
    }

    private string OpenReportDlg(string appl, string reportbasis, string name)
    {
      // Dateipfad besorgen
      WorkItem wiRdlFile = WorkItemManager.GetWorkItem(this, "Torderel.Irw.SystemComponents.IrwDruck.RdlFileWorkItem");
      RdlFileParam p = RdlFileParam.CreateDialogAdministrate(appl, reportbasis, "Report", new char[] {'S','K','I'});
      // Strips the extension case-insensitively, so "Var1.RDL" becomes the suggestion "Var1".
      if (name.ToUpper().EndsWith(".RDL"))
        p.VorschlagsName = name.Substring(0, name.Length - ".RDL".Length);
      else
        p.VorschlagsName = name;
      // Suggests origin 'S' when the base file itself is being edited.
      p.VorschlagsHerkunft = (reportbasis.Equals(name)) ? 'S' : 'I';
      int  lastBindestrich =  reportbasis.LastIndexOf('.');
      // Cuts at the last dot, so "A.b.rdl" gives "A.b". A name without a dot, or whose only dot is
      // at index 0, is kept whole.
      p.SBasisName = (lastBindestrich > 0) ? reportbasis.Substring(0, lastBindestrich) : reportbasis;

      wiRdlFile.State["Torderel.Irw.SystemComponents.IrwDruck.Presentation.ReportObjekteDBAccess.RdlFileDilaogParam"] = p;
        
      // Runs the dialog, which writes its result back into the same State entry read next.
      wiRdlFile.Run();
      p = wiRdlFile.State["Torderel.Irw.SystemComponents.IrwDruck.Presentation.ReportObjekteDBAccess.RdlFileDilaogParam"] as RdlFileParam;
      Guard.ArgumentNotNull(p, "RdlFileWorkItem has no Result");

      p = wiRdlFile.State["Torderel.Irw.SystemComponents.IrwDruck.Presentation.ReportObjekteDBAccess.RdlFileDilaogParam"] as RdlFileParam;

      // A dialog that was not confirmed returns null, which callers treat as cancel.
      if(p.IsResultOk)
        return p.ResultName;
      else
        return null;
    }

    private IXPathNavigable GetReport(string href)
    {
      try
      {
        IXPathNavigable doc = null;
        // Empty segments are dropped. "App/A.rdl" gives two parts and is read from the report
        // server; "App/A.rdl/Var1" gives three and is read from the database. Any other count
        // fails the Guard.
        string[] parts = href.Split(new char[] { '/' }, StringSplitOptions.RemoveEmptyEntries);
        if (parts.Length == 2)
        {
          doc = ReportServer.GetReportNavigable(href);
          ((XmlDocumentEx)doc).ResolveMode = XmlDocumentEx.ResolveModes.Default;
        }
        else if (parts.Length == 3)
        {
          doc = LoadRDLDB(parts[0], parts[1], parts[2]);
        }
        else
        {
          Guard.ArgumentMatchesCondition(false, "href has to be 'appname/reportname[/iname]'");
          doc = null;
        }
        return doc;

      }
      catch (Exception ex)
      {
        // Errors from either source are shown and traced, and the caller receives null.
        Helper.TraceException(ReportsOpcodes.WorkflowErrors, ex);
        ExceptionInfoDialog.Show("Fehler", null, ex);
      }
      return null;
    }

    /// <summary>
    /// load rdl from database
    /// </summary>
    /// <param name="name"></param>
    /// <returns></returns>
    private IXPathNavigable LoadRDLDB(string appl, string reportbasis, string name)
    {
      RdlReportObjektServiceParam param = RdlReportObjektService.CreateServiceParam();
      param.Anwendung = appl;
      param.Auswertungstyp = reportbasis;
      param.Dokumententyp = "Report";
      // Only origin 'I' variants are read here; base files come from the report server instead.
      param.Herkunft = 'I';
      param.Name = name;
      IList<RdlReportObjekt> objs = RdlReportObjektService.Read(Context, param, false, true);
      if (objs != null && objs.Count > 0)
      { 
        // Only the first match is used.
        string rdl = objs[0].GetRdl("de-DE", 0, 0, 0);
        // The report server is passed to the document before it loads the RDL text.
        XmlDocumentEx doc = new XmlDocumentEx(ReportServer);

        doc.ResolveMode = XmlDocumentEx.ResolveModes.Default;
        doc.LoadXml(rdl);
        // The properties change only after a match has loaded. No match returns null and leaves
        // the current state untouched.
        this.Application = param.Anwendung;
        this.BasisName = param.Auswertungstyp;
        this.ReportName = param.Name;

        Guard.ArgumentNotNull(doc, "LoadRDLDB returns null" + string.Format("{0} {1} {2}", Application, BasisName, name));

        RDLReport = Report.Create(doc, false);

        return doc;
      }
      return null;
    }


    /// <summary>
    /// rdl in Datenbank speichern
    /// </summary>
    private bool SaveRDLDB(bool savedlg, string appl, string reportbasis, string name, IXPathNavigable rdlnavi)
    {
      Guard.ArgumentNotNull(rdlnavi, "no RDL");
      // The navigable is copied into an XDocument and repaired before serializing. The stored text
      // is therefore the repaired copy, while RDLReport itself is not modified here.
      XNode node = XDocument.Load(rdlnavi.CreateNavigator().ReadSubtree());
      RDL.Model.ReportCreator.RepairReport(((XDocument)node).Root);
      String rdl = ((XDocument)node).ToString(SaveOptions.None);

      // A dialog is shown for SaveAs and whenever the base file itself is being edited. A plain
      // Save of the base therefore asks where to store the report.
      if (reportbasis == name || savedlg)
      {
        WorkItem wiSaveRdlDb = WorkItemManager.GetWorkItem(this, "Torderel.Irw.SystemComponents.IrwDruck.RdlFileWorkItem");
        // Save-Dialog wird in demselben antries durchlaufen wie bei sichern unter
        RdlFileParam p = RdlFileParam.CreateDialogSaveOhneBasis(appl, reportbasis, "Report", new char[] {'S','K','I'},
          "", 'I');
        wiSaveRdlDb.State["Torderel.Irw.SystemComponents.IrwDruck.Presentation.ReportObjekteDBAccess.RdlFileDilaogParam"] = p;
        wiSaveRdlDb.Run();

        p =  wiSaveRdlDb.State["Torderel.Irw.SystemComponents.IrwDruck.Presentation.ReportObjekteDBAccess.RdlFileDilaogParam"] as RdlFileParam;
        Guard.ArgumentNotNull(p, "RdlFileWorkItem has no Result");
    
        if(p.IsResultOk)
        {
          // An existing entry with the chosen key is deleted and then recreated, which gives
          // overwrite semantics.
          if (RdlReportObjektService.Exist(Context, p.ResultAnwendung, p.ResultAuswertungstyp, p.ResultDokumententyp, p.ResultHerkunft, p.ResultName))
          {
            // name ist vorhanden: alten Eintrag löschen
            RdlReportObjektServiceParam pi = RdlReportObjektService.CreateServiceParam(); 
            pi.Anwendung = p.ResultAnwendung;
            pi.Auswertungstyp = p.ResultAuswertungstyp;
            pi.Dokumententyp = p.ResultDokumententyp;
            pi.Herkunft = p.ResultHerkunft;
            pi.Name = p.ResultName;
            RdlReportObjektService.Delete(Context, pi, false);
          }
          RdlReportObjekt obj = RdlReportObjektService.CreateReport(Context, p.ResultAnwendung, p.ResultAuswertungstyp, p.ResultDokumententyp, p.ResultName, p.ResultHerkunft,
            "de-DE", 0, 0, 0, rdl);
          RdlReportObjektService.Write(obj);

          // Only Application and ReportName follow the dialog result; BasisName keeps its previous
          // value.
          this.Application = p.ResultAnwendung;
          this.ReportName = p.ResultName;

          return true;
        }
      }
      else
      {
        // This is a plain save of a named variant. It looks up exactly the entry with origin 'I',
        // independent of the fiscal year. If exactly one hit exists, its RDL is replaced. No hit, or
        // several, creates a fresh object in the same year-independent context as the read.
        RdlReportObjektServiceParam p = RdlReportObjektService.CreateServiceParam();
        p.Anwendung = appl;
        p.Auswertungstyp = reportbasis;
        p.Dokumententyp = "Report";
        p.Herkunft = 'I';
        p.Name = name;
        IList<RdlReportObjekt> lst = RdlReportObjektService.Read(Context, p, false, true);
        if (lst != null && lst.Count == 1)
        {
          lst[0].SetRdl("de-DE", 0, 0, 0, rdl);
          RdlReportObjektService.Write(lst[0]);
        }
        else
        {
          RdlReportObjekt obj = RdlReportObjektService.CreateReport(Torderel.Irw.SystemComponents.IrwDruck.Interface.RdlReportObjektService.LeseContext(Context, true),
            appl, reportbasis, "Report", name, 'I', "de-DE", 0, 0, 0, rdl);
          RdlReportObjektService.Write(obj);
        }

        this.Application = p.Anwendung;
        this.ReportName = p.Name;

        return true;
      }

      // Reached only when the save dialog was not confirmed; callers treat false as a cancelled
      // save.
      return false;

    }
    #endregion  // private members
  }
}
