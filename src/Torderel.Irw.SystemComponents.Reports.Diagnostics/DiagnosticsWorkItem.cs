/*
 * Hosts a report diagnostics view in its own shell workspace, keeps a current selection resolved
 * through the report server, and writes report definitions into and removes them from the server's
 * archive. The report server, default-variable service and converter are fetched lazily from
 * Services and cached in fields, which OnTerminated clears after writing the settings back.
 * Archive puts first raise ArchiveChanging, which a handler can cancel, and then ArchiveChanged;
 * putting text also reselects the written href and raises CurrentSelectionChanged. Child property
 * and print work items are created on request, and deck workspaces keyed by the caller are nested
 * in caller-supplied controls.
 */
using System;
using System.Xml;
using System.IO;
using System.Timers;
using System.Windows.Forms;
using System.Collections.Generic;
using System.ComponentModel;
using System.Xml.Serialization;
using System.Xml.XPath;
using System.Text;

using Torderel.Framework.Diagnostics;

using Torderel.Framework.EventModel;


using Torderel.Framework.ObjectBuilder;

using Torderel.Framework.PresentationModel;

using Torderel.Framework.PresentationModel.SmartParts;
using Torderel.Framework.PresentationModel.Workspaces;


using Torderel.Framework.ServiceModel;

using Torderel.Framework.SettingsModel;

using Torderel.Framework.Windows.Forms;
using Torderel.Framework.WorkItemModel;

using Torderel.Irw.SystemComponents.IrwDruck.Kernel.Converter;

namespace Torderel.Irw.SystemComponents.Reports.Diagnostics
{
  [WorkItem("Torderel.Irw.AppFrame.Diagnostics.DiagnosticsReportsWorkItem", GlobalSingleton = true)]
  public class DiagnosticsWorkItem : Torderel.Irw.Kernel.WorkItemBase
  {
    /// <summary>
    /// Suffix appended to the caller's key by both CreateWorkspace and RemoveWorkspace so they
    /// compute the same name, e.g. "left" becomes
    /// "left.Torderel.Framework.Windows.Forms.DeckWorkspace".
    /// </summary>
    const string WorkspaceKey = ".Torderel.Framework.Windows.Forms.DeckWorkspace";
    /// <summary>
    /// Backing field for RdlConvertionService, filled on its first read.
    /// </summary>
    private IConverterBase rdlConvertionService;

    #region private members
    /// <summary>
    /// Disposed and cleared in OnTerminated when set and not already disposed.
    /// </summary>
    private DiagnosticsForm m_DiagnosticsForm;
    /// <summary>
    /// Together with m_Workspace, set by the first OnRunStarted; when both are non-null a later run
    /// only shows the view again.
    /// </summary>
    private ISmartPart m_DiagnosticsView;
    private IWorkspace m_Workspace;
    private Kernel.ReportServer m_ReportServer;
    private Interface.IDefaultVariablenService m_DefaultVariablenService;

    private IWorkItemManager m_WorkItemManager;
    private ISettingsManager m_SettingsManager;

    #endregion

    #region public constructor
    [InjectionConstructor]
    public DiagnosticsWorkItem()
    {
    }
    #endregion

    #region public properties
    public Interface.IReportServer ReportServer
    {
      get
      {
        // The cast uses "as Kernel.ReportServer", so a registered IReportServer of another type
        // leaves the field null and the lookup is repeated on every read.
        if (m_ReportServer == null)
          m_ReportServer = Services.Get(typeof(Interface.IReportServer)) as Kernel.ReportServer;
        return m_ReportServer;
      }
    }

    public Interface.IDefaultVariablenService DefaultVariablenService
    {
      get
      {
        // Looked up once and cached; OnTerminated disposes and clears it, so a read after
        // termination looks it up again.
        if (m_DefaultVariablenService == null)
          m_DefaultVariablenService = Services.Get(typeof(Interface.IDefaultVariablenService)) as Interface.IDefaultVariablenService;
        return m_DefaultVariablenService;
      }
    }

    [ServiceDependency(Type = typeof(IWorkItemManager))]
    public IWorkItemManager WorkItemManager
    {
      get
      {
        return m_WorkItemManager;
      }
      set
      {
        // A null injection is only traced, not rejected, and is still stored.
        if (value == null)
        {
          Kernel.Helper.TraceInfo(ReportsOPCodes.Common, "PrintTestWorkItem.WorkItemManager.Set: Null injected.");
        }
        m_WorkItemManager = value;
      }
    }

    [ServiceDependency(Type = typeof(ISettingsManager))]
    public ISettingsManager SettingsManager
    {
      get
      {
        return m_SettingsManager;
      }
      set
      {
        // Same as WorkItemManager: null is traced and stored anyway.
        if (value == null)
        {
          Kernel.Helper.TraceInfo(ReportsOPCodes.Common, "PrintTestWorkItem.WorkItemManager.Set: Null injected.");
        }
        m_SettingsManager = value;
      }
    }

    internal IConverterBase RdlConvertionService
    {
      // The setter lets a caller supply a converter; assigning null makes the next read fetch one
      // from Services again.
      get { return this.rdlConvertionService ?? (this.rdlConvertionService = this.Services.Get<IConverterBase>()); }
      set { this.rdlConvertionService = value; }
    }
    #endregion

    #region internal stuff
    public event EventHandler CurrentSelectionChanged;
    public event EventHandler CurrentStateChanged;
    /// <summary>
    /// Raised before each archive put, not before removals; a handler that sets Cancel stops the
    /// put, and no ArchiveChanged follows.
    /// </summary>
    public event CancelEventHandler ArchiveChanging;
    /// <summary>
    /// Carries the href after a put or removal; for the FileInfo overload it is raised even when
    /// the put threw.
    /// </summary>
    public event EventHandler<DataEventArgs<string>> ArchiveChanged;

    Interface.IVariablen m_Variablen;
    internal Interface.IVariablen Variablen
    {
      get
      {
        if (m_Variablen == null)
        {
          // Created on first read with a null argument and then filled by the default-variable
          // service for this work item's Context.
          m_Variablen = new Kernel.BaseVariablen(null);
          DefaultVariablenService.Get(Context, m_Variablen, this);
        }
        return m_Variablen;
      }
    }

    #region current
    /// <summary>
    /// The string last passed to SetNewCurrent, even when loading it failed; null when the
    /// selection was set to a non-string.
    /// </summary>
    string m_CurrentHRef = null;
    public string CurrentHRef
    {
      get { return m_CurrentHRef; }
    }
    object m_CurrentSelection = null;
    public object CurrentSelection
    {
      get { return m_CurrentSelection; }
      set
      {
        string hrefvalue = value as string;
        // A string equal to the current href ignoring case, e.g. "common/x.xml" after
        // "Common/X.xml", neither reloads nor raises an event; non-string values always go through
        // SetNewCurrent.
        if (hrefvalue != null && string.Compare(m_CurrentHRef, value as string, StringComparison.OrdinalIgnoreCase) == 0)
          return;
        SetNewCurrent(value, true);
      }
    }
    object m_CurrentState = null;
    public object CurrentState
    {
      get { return m_CurrentState; }
      set
      {
        // On object this is reference comparison, so a newly boxed value equal to the old one
        // still counts as a change and raises the event.
        if (m_CurrentState != value)
        {
          m_CurrentState = value;
          if (CurrentStateChanged != null)
            CurrentStateChanged(this, EventArgs.Empty);
        }
      }
    }
    /// <summary>
    /// Resolves value into m_CurrentSelection: report hrefs become an XPath navigator, other hrefs
    /// a FileInfo from the report server, and non-strings are stored as given; withevent controls
    /// whether CurrentSelectionChanged is raised.
    /// </summary>
    void SetNewCurrent(object value, bool withevent)
    {
      string href = value as string;
      Kernel.XPathNavigatorEx navigablereport = null;
      if (!string.IsNullOrEmpty(href))
      {
        // EndsWith here is case-sensitive, so "Common/a.XML" is not loaded as a report and falls
        // through to the FileInfo branch.
        if (href.EndsWith(".xml") || href.EndsWith(".rdlc") || href.EndsWith(".rdl"))
        {
          try
          {
            navigablereport = ReportServer.GetReportNavigable(href).CreateNavigator() as Kernel.XPathNavigatorEx;
            // A navigator at the root is moved onto the document element so the selection is the
            // report's top element.
            if (navigablereport.NodeType == XPathNodeType.Root)
              navigablereport.MoveToFirstChild();
            m_CurrentSelection = navigablereport;
          }
          catch (Exception ex)
          {
            // If the failure happens before navigablereport is assigned, it stays null and the
            // block below replaces the cleared selection with a FileInfo.
            Kernel.Helper.TraceError(ReportsOPCodes.Common, ex);
            m_CurrentSelection = null;
          }
        }
      }
      if (navigablereport == null)
      {
        // An empty string is also non-null here, so it is passed to GetReportFile.
        if (href != null)
          m_CurrentSelection = new FileInfo(ReportServer.GetReportFile(href));
        else
          m_CurrentSelection = value;
      }
      m_CurrentHRef = href;
      // The event's sender is the new selection, not this work item.
      if (withevent)
      {
        if (CurrentSelectionChanged != null)
          CurrentSelectionChanged(m_CurrentSelection, EventArgs.Empty);
      }
    }
    #endregion

    Settings m_Settings;
    /// <summary>
    /// Read in OnRunStarted under the assembly's name and written back under the same name in
    /// OnTerminated.
    /// </summary>
    public Settings Settings
    {
      get { return m_Settings; }
    }
    #endregion

    #region public methods
    protected override void OnRunStarted()
    {
      // A repeated run skips base.OnRunStarted and all setup, reshowing the existing view.
      if (m_Workspace != null && m_DiagnosticsView != null)
      {
        m_Workspace.Show(m_DiagnosticsView);
        return;
      }
      base.OnRunStarted();

      m_Settings = SettingsManager.ReadSettings<Settings>(this.GetType().Assembly.GetName().Name);

      m_Workspace = CreateSdiWorkspace("Torderel.Irw.SystemComponents.Reports.Diagnostics.DiagnosticsWorkitem");
      ((IShellWorkspace)m_Workspace).Title = "Diagnose";
      ((IShellWorkspace)m_Workspace).ShellWorkspaceClosed += ShellWorkspaceClosed;
      m_Workspace.SmartPartClosed += PrintPackageWorkItem_SmartPartClosed;

      // A fresh GUID is used as the smart part's id, so each created view has a distinct id.
      m_DiagnosticsView = Services.Get<ISmartPartManager>().AddNewSmartPart(Guid.NewGuid().ToString(), "Torderel.Irw.SystemComponents.Reports.Diagnostics.DiagnosticsView", this);
      RegisterTerminatingResponsibleItems(m_Workspace, m_DiagnosticsView);

      RegisterSettingsResponsibleSmartPart(m_DiagnosticsView, "Diagnose");

      m_Workspace.Show(m_DiagnosticsView);
    }

    private void PrintPackageWorkItem_SmartPartClosed(object sender, WorkspaceEventArgs e)
    {
    }

    void ShellWorkspaceClosed(object sender, WorkspaceEventArgs e)
    {
      // Returns without terminating when no workspace has been created yet.
      if (m_Workspace == null)
        return;
      Terminate();
    }
    #endregion

    #region private methods

    /// <summary>
    /// Serializes a JobDefinition with XmlSerializer into a string and deserializes it into jd2;
    /// jd2 is not used afterwards and every exception is swallowed.
    /// </summary>
    private void TestSerial()
    {
      try
      {
        Kernel.JobDefinition jd = new Kernel.JobDefinition();
        jd.Application = "bilanz";
        jd.Job = Interface.JobTypes.Editor;
        jd.JobSub = Interface.JobSubTypes.Editor_HGBM1etc;
        jd.DataMode = Interface.DataModes.Variable;
        jd.Server = ReportServer;
        jd.Variablen = Variablen;
        jd.Node = ReportServer.GetReportNavigable("Common/irw_luf");

        Kernel.JobDefinition jd2;
        StringBuilder data = new StringBuilder();
        using (XmlWriter xmlwriter = XmlWriter.Create(data))
        {
          XmlSerializer serializer = new XmlSerializer(jd.GetType());
          serializer.Serialize(xmlwriter, jd);
        }
        using (StringReader sr = new StringReader(data.ToString()))
        {
          XmlSerializer serializer = new XmlSerializer(jd.GetType());
          jd2 = serializer.Deserialize(sr) as Kernel.JobDefinition;
        }
      }
      catch (Exception)
      {
      }
    }

    private void DiagnosticsForm_FormClosing(object sender, FormClosingEventArgs e)
    {
      // The status check keeps Terminate from being called on an already terminated work item.
      if (Status != WorkItemStatus.Terminated)
        Terminate();
    }

    protected override void OnTerminated()
    {
      // The base runs first, before the fields below are released.
      base.OnTerminated();

      if (m_DiagnosticsForm != null && !m_DiagnosticsForm.IsDisposed)
      {
        Kernel.Helper.DisposeIDisposable(m_DiagnosticsForm);
      }
      m_DiagnosticsForm = null;

      // Settings are written before m_Settings is disposed and before SettingsManager is cleared,
      // since both are needed here.
      SettingsManager.WriteSettings(SettingsManager.ActiveSettingsContextKey, m_Settings, this.GetType().Assembly.GetName().Name);

      m_CurrentSelection = null;

      // With these caches cleared, later reads of ReportServer, DefaultVariablenService or
      // Variablen fetch or build new instances.
      Kernel.Helper.DisposeIDisposable(m_DefaultVariablenService);
      m_DefaultVariablenService = null;
      m_ReportServer = null;
      Kernel.Helper.DisposeIDisposable(m_Settings);
      m_Settings = null;
      m_SettingsManager = null;
      Kernel.Helper.DisposeIDisposable(m_Variablen);
      m_Variablen = null;
      m_WorkItemManager = null;
    }

    public Interface.IPropertyWorkItem CreatePropertyWorkitem(string wskey)
    {

      // The child is configured and run before it is returned, so callers get a running property
      // work item with one open property count.
      Torderel.Irw.Kernel.WorkItemBase propertyWorkItem = WorkItemManager.GetWorkItem(this, "Torderel.Irw.SystemComponents.Reports.PropertyWorkItem") as Torderel.Irw.Kernel.WorkItemBase;
      propertyWorkItem.DefaultWorkspaceKey = wskey;
      (propertyWorkItem as Interface.IPropertyWorkItem).OpenPropsCount = 1;
      (propertyWorkItem as WorkItem).Run();
      return propertyWorkItem as Interface.IPropertyWorkItem;
    }

    internal Interface.IPrintNowWorkItem CreatePrintWorkitem(string key)
    {
      Interface.IPrintNowWorkItem PrintWorkItem = (Interface.IPrintNowWorkItem)WorkItemManager.GetWorkItem(this, "Torderel.Irw.SystemComponents.Reports.PrintNowWorkItem");
      // A null or empty key falls back to this work item's own DefaultWorkspaceKey.
      if (string.IsNullOrEmpty(key))
        (PrintWorkItem as Torderel.Irw.Kernel.WorkItemBase).DefaultWorkspaceKey = DefaultWorkspaceKey;
      else
        (PrintWorkItem as Torderel.Irw.Kernel.WorkItemBase).DefaultWorkspaceKey = key;
      PrintWorkItem.Job = Interface.JobTypes.View;
      (PrintWorkItem as Torderel.Irw.Kernel.WorkItemBase).Context = Context;
      // A View job in Copy data mode is stored in the child's State under the JobDefinition key;
      // unlike the property work item, this one is returned without being run.
      Kernel.JobDefinition jd = new Kernel.JobDefinition();
      jd.Application = "bilanz";
      jd.Job = Interface.JobTypes.View;
      jd.JobSub = Interface.JobSubTypes.View_None;
      jd.DataMode = Interface.DataModes.Copy;
      jd.Server = ReportServer;
      jd.Variablen = Variablen;
      (PrintWorkItem as WorkItem).State["Torderel.Irw.SystemComponents.Reports.JobDefinition"] = jd;
      return PrintWorkItem;
    }

    internal void RemoveWorkspace(string key)
    {
      key = key + WorkspaceKey;
      // An unknown key is a no-op; otherwise the workspace is unregistered from the manager,
      // removed from the collection, detached and disposed.
      IWorkspace workspace = Workspaces.Get(key);
      if (workspace != null)
      {
        WorkspaceManager.RemoveWorkspace(workspace, this);
        Workspaces.Remove<IWorkspace>(workspace);
        (workspace as Control).Parent = null;
        (workspace as Control).Dispose();
      }
    }
    internal IWorkspace CreateWorkspace(Control parent, string key)
    {
      key = key + WorkspaceKey;
      IWorkspace retVal = Workspaces.Get(key);
      if (retVal == null)
      {
        DeckWorkspace ws = new DeckWorkspace();
        // The workspace's key is its name: setting the work item adds it to the workspaces under it.
        ws.Name = key;
        ws.Dock = DockStyle.Fill;
        ws.WorkItem = this;
        ws.WorkspaceManager = WorkspaceManager;
        Workspaces.Add(ws, key);
        retVal = ws;
      }
      (retVal as Control).Parent = parent;
      return retVal;
    }
    /// <summary>
    /// nimmt den Text unter href in das Archiv auf
    /// </summary>
    internal void PutIntoArchiv(string href, string text)
    {
      // Handlers get a fresh CancelEventArgs; any one setting Cancel aborts the whole put.
      if (ArchiveChanging != null)
      {
        CancelEventArgs e = new CancelEventArgs();
        ArchiveChanging(this, e);
        if (e.Cancel)
          return;
      }

      string application;
      string name;
      // For an existing file path the parent folder becomes the application, e.g.
      // "d:\lib\bilanz\a.xml" gives application "bilanz" and name "a.xml", and href is rebuilt
      // from them; otherwise href is parsed as an href.
      if (File.Exists(href))
      {
        //  c:\progdata\torderel\irw\reports\workitem\library\natuerliches datenmaterial\bilanz\berichte_extern\anzeige_luf\anzeige_luf.xml
        int hrefpos = href.LastIndexOf('\\');
        application = href.Substring(0, hrefpos);
        name = href.Remove(0, hrefpos + 1);
        hrefpos = application.LastIndexOf('\\');
        if (hrefpos >= 0)
          application = application.Substring(hrefpos + 1);

        href = Kernel.ReportServer.MakeHRef(application, name);
      }
      else
        Kernel.ReportServer.MakeApplicationNameFromHRef(href, out application, out name);
      // The text is written to a new temp file, and the archive receives that file rather than the
      // string.
      using (StringReader sr = new StringReader(text))
      {
        FileInfo description = Kernel.ReportTempFiles.CreateTempFile();
        using (FileStream definition = description.OpenWrite())
        {
          using (StreamWriter sw = new StreamWriter(definition))
            sw.Write(sr.ReadToEnd());
        }

        m_ReportServer.Archive.PutIntoArchiv(application, name, description);
      }
      if (ArchiveChanged != null)
        ArchiveChanged(this, new DataEventArgs<string>(href));

      // Selects the archived href and raises CurrentSelectionChanged, after ArchiveChanged.
      SetNewCurrent(href, true);
    }
    /// <summary>
    /// nimmt die Datei unter href in das Archiv auf
    /// </summary>
    internal void PutIntoArchiv(string href, FileInfo file)
    {
      if (ArchiveChanging != null)
      {
        CancelEventArgs e = new CancelEventArgs();
        ArchiveChanging(this, e);
        if (e.Cancel)
          return;
      }

      string application;
      string name;

      // Unlike the text overload, href is always parsed as an href, never as a file path.
      Kernel.ReportServer.MakeApplicationNameFromHRef(href, out application, out name);
      try
      {
        m_ReportServer.Archive.PutIntoArchiv(application, name, file);
        // Reselects the current href, or the current selection when there is none, without raising
        // an event, so it is reloaded from the server after the put.
        SetNewCurrent(m_CurrentHRef ?? m_CurrentSelection, false);
      }
      catch (Exception ex)
      {
        // Failure is shown in a dialog instead of propagating, and ArchiveChanged below is still
        // raised.
        ExceptionInfoDialog.Show(null, "PutIntoArchiv fehlgeschlagen", null, ex);
      }
      if (ArchiveChanged != null)
        ArchiveChanged(this, new DataEventArgs<string>(href));
    }

    /// <summary>
    /// Builds an href from the file path when none is given: the parent folder and the file name,
    /// skipping a folder named "reports" in any case, e.g. "c:\x\bilanz\reports\a.xml" gives
    /// "bilanz/a.xml"; filename must contain a backslash.
    /// </summary>
    static string GetCorrectHRef(string href, string filename)
    {
      if (string.IsNullOrEmpty(href))
      {
        //  c:\ProgData\TORDEREL\IRW\Reports\WorkItem\Library\nat_Datenmaterial\Bilanz\BilanzeBesonderheiten\Berichte_allgemein\irw_anzeigekonsolidierung.xml
        int pos = filename.LastIndexOf('\\');
        string name = filename.Substring(pos + 1);
        string path = filename.Substring(0, pos);
        // Reports verschieben, wenn kein extra MutterVerzeichnis vorhanden ist
        // xml,Reportsverzeichnis
        pos = path.LastIndexOf('\\');
        href = path.Substring(pos + 1);
        if (string.Compare(href, "reports", StringComparison.OrdinalIgnoreCase) == 0)
        {
          path = path.Substring(0, pos);
          pos = path.LastIndexOf('\\');
          href = path.Substring(pos + 1);
        }
        href += "/" + name;
      }
      // A built href always contains "/", so this only applies to a given href such as "bilanz",
      // which is joined with the file's name.
      if (!href.Contains("/"))
        href = Kernel.ReportServer.MakeHRef(href, new FileInfo(filename).Name);
      return href;
    }

    /// <summary>
    /// nimmt die Datei auf filename unter href in das Archiv auf
    /// </summary>
    internal void PutFileIntoArchiv(string href, string filename)
    {
      // A null or empty filename means removal of href instead of a put.
      if (string.IsNullOrEmpty(filename))
      {
        RemoveFromArchiv(href);
        return;
      }
      href = GetCorrectHRef(href, filename);
      FileInfo file = new FileInfo(filename);
      PutIntoArchiv(href, file);
    }

    internal void RemoveFromArchiv(string href, string filename)
    {
      href = GetCorrectHRef(href, filename);
      RemoveFromArchiv(href);
    }
    /// <summary>
    /// Removals raise no ArchiveChanging, so they cannot be cancelled, and the current selection is
    /// not refreshed.
    /// </summary>
    internal void RemoveFromArchiv(string href)
    {
      string application;
      string name;
      Kernel.ReportServer.MakeApplicationNameFromHRef(href, out application, out name);
      m_ReportServer.Archive.RemoveFromArchiv(application, name);
      if (ArchiveChanged != null)
        ArchiveChanged(this, new DataEventArgs<string>(href));
    }

    internal XPathNavigator GetDocument()
    {
      // Defaults to the "IrwAll" application.
      return GetDocument("IrwAll");
    }
    internal XPathNavigator GetDocument(string application)
    {
      Kernel.XmlDocumentEx xmldoc = ReportServer.GetReportNavigable("Common", application) as Kernel.XmlDocumentEx;
      xmldoc.Variablen = Variablen;
      Kernel.XPathNavigatorEx document = xmldoc.CreateNavigator() as Kernel.XPathNavigatorEx;
      (xmldoc.Variablen as Kernel.BaseVariablen).Node = document;
      document.AppendChilds("/Reports/Selection");
      return document;
    }

    #endregion
  }

}
