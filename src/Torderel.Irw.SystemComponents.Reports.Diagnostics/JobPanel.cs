/*
 * Lets a user pick a job type, a data mode and a set of sub-job flags from a tool strip, then runs
 * a print-now work item for the current diagnostics selection and shows its output in a "Preview"
 * workspace hosted in the panel. OnInit fills the controls from the enums and the saved settings,
 * and creates that workspace; its key in m_Workspacekey becomes the default workspace of each run.
 * Start saves the choices back into the settings and calls StartPrint, which hands over to
 * StartPrintNow when the selection is not an XPathNavigatorEx. OnClear and both refresh overloads
 * terminate the work item kept in m_RunWorkItem, and Dispose removes the "Preview" workspace.
 */
namespace Torderel.Irw.SystemComponents.Reports.Diagnostics
{
  using System;
  using System.Collections;
  using System.IO;
  using System.Linq;
  using System.Windows.Forms;
  using System.Xml.XPath;

  using Torderel.Framework.ActionModel;
  using Torderel.Framework.PresentationModel;
  using Torderel.Framework.PresentationModel.SmartParts;
  using Torderel.Framework.PresentationModel.Workspaces;
  using Torderel.Framework.WorkItemModel;
  using Torderel.Irw.Kernel;
  using Torderel.Irw.SystemComponents.Reports.Interface;
  using Torderel.Irw.SystemComponents.Reports.Kernel;

  public class JobPanel : Torderel.Irw.SystemComponents.Reports.Diagnostics.AuswertungenViewPanel
  {
    /// <summary>
    /// Work item of the last StartPrint run. It stays alive only after a print-setup job; otherwise
    /// it is terminated right after Run.
    /// </summary>
    private WorkItem m_RunWorkItem;
    /// <summary>
    /// Previewer smart part created for a "SelectedReports" node; each such run replaces it.
    /// </summary>
    private ISmartPart m_ReportPreviewerView;
    /// <summary>
    /// Key of the "Preview" workspace, set in OnInit; null until then.
    /// </summary>
    private string m_Workspacekey;

    #region Windows Form-Designer generated code

    public JobPanel()
    {
      // This call is required by the Windows Form Designer.
      InitializeComponent();
    }

    /// <summary>
    /// Clean up any resources being used.
    /// </summary>
    protected override void Dispose(bool disposing)
    {
      if (disposing)
      {
        if (components != null)
        {
          components.Dispose();
        }

        // The null check keeps disposal from failing when no diagnostics work item is set.
        if (this.DiagnosticsWorkItem != null)
        {
          // The preview workspace is removed only when disposing is set, not when the object is
          // finalized.
          this.DiagnosticsWorkItem.RemoveWorkspace("Preview");
        }
      }

      base.Dispose(disposing);
    }

    /// <summary>
    /// OnInit
    /// </summary>
    protected override void OnInit()
    {
      // The boxed enum values themselves become the items, so SelectedItem.ToString() yields the
      // member name that CurJobType parses back.
      m_ComboBoxJobTypes.Items.AddRange(new ArrayList(Enum.GetValues(typeof(Torderel.Irw.SystemComponents.Reports.Interface.JobTypes))).ToArray());

      m_ComboBoxDataModes.Items.AddRange(new ArrayList(Enum.GetValues(typeof(Torderel.Irw.SystemComponents.Reports.Interface.DataModes))).ToArray());

      // Drops the first JobTypes value in Enum.GetValues order, so that job type cannot be chosen
      // here.
      m_ComboBoxJobTypes.Items.RemoveAt(0);
      // Restoring works by equality of boxed enum values, since the items are enum values and not
      // strings.
      m_ComboBoxJobTypes.SelectedItem = this.DiagnosticsWorkItem.Settings.JobTypes;
      m_ComboBoxDataModes.SelectedItem = this.DiagnosticsWorkItem.Settings.DataModes;

      // The saved sub-types go in as an int bit mask, so Fill can check the menu item of each flag
      // it contains.
      this.Fill(m_ToolStripDropDownButtonSubJob, typeof(Torderel.Irw.SystemComponents.Reports.Interface.JobSubTypes), (int)this.DiagnosticsWorkItem.Settings.JobSubTypes);

      // The workspace must exist before any start, because its key is the default workspace of
      // every run.
      this.CreateDeckWorkspacePreview();

      this.DiagnosticsWorkItem.Services.Get<IActionSourceHost>().IsActive = true;
    }

    /// <summary>
    /// Adds one checkable text item per enum value. The loop unboxes each value as JobSubTypes, so
    /// enumtype is expected to be that enum.
    /// </summary>
    private void Fill(ToolStripDropDownButton toolStripDropDownButton, System.Type enumtype, int initval)
    {
      ToolStripMenuItem item;
      foreach (JobSubTypes tp in Enum.GetValues(enumtype))
      {
        item = new ToolStripMenuItem(tp.ToString());
        item.CheckOnClick = true;
        item.DisplayStyle = ToolStripItemDisplayStyle.Text;
        // Checked when all bits of the value are set in initval. With initval 5 (binary 101),
        // values 1, 4 and 5 are checked and 2 is not; a zero value is always checked.
        item.Checked = (initval & (int)tp) == (int)tp;
        toolStripDropDownButton.DropDownItems.Add(item);
      }

      // Subscribes on each call; OnInit calls Fill once.
      toolStripDropDownButton.DropDown.Closing += new ToolStripDropDownClosingEventHandler(DropDown_Closing);
    }

    /// <summary>
    /// Keeps the menu open so several flags can be toggled in one go; any other close reason still
    /// closes it.
    /// </summary>
    private static void DropDown_Closing(object sender, ToolStripDropDownClosingEventArgs e)
    {
      // If click appears on item prevent drop-down being closed
      if (e.CloseReason == ToolStripDropDownCloseReason.ItemClicked)
        e.Cancel = true;
    }

    /// <summary>
    /// Ends a run left open, such as a print-setup job from StartPrint.
    /// </summary>
    protected override void OnClear()
    {
      if (m_RunWorkItem != null)
      {
        m_RunWorkItem.Terminate();
        m_RunWorkItem = null;
      }
    }

    /// <summary>
    /// App and file names come from CurrentHRef, not from fi; only the extension of fi is checked.
    /// For .xml the file is exported once as a single report in variant mode, with the panel as
    /// owner of the export file dialog; other files are only cleared.
    /// </summary>
    protected override void OnRefresh(FileInfo fi)
    {
      this.OnClear();

      string appname;
      string filename;
      ReportServer.MakeApplicationNameFromHRef(this.DiagnosticsWorkItem.CurrentHRef, out appname, out filename);

      if (string.Compare(".xml", fi.Extension, StringComparison.OrdinalIgnoreCase) == 0)
      {
        IPrintNowWorkItem jobWorkItem = (IPrintNowWorkItem)this.DiagnosticsWorkItem.WorkItemManager.GetWorkItem(this.DiagnosticsWorkItem, "Torderel.Irw.SystemComponents.Reports.PrintNowWorkItem");
        jobWorkItem.DataMode = Torderel.Irw.SystemComponents.Reports.Interface.DataModes.Variant;
        jobWorkItem.Job = Torderel.Irw.SystemComponents.Reports.Interface.JobTypes.SaveExportFile;
        jobWorkItem.JobSub = JobSubTypes.SingleReportJob;
        jobWorkItem.ReportApplication = appname;
        jobWorkItem.ReportName = filename;
        jobWorkItem.JobDefinition.PrintManager.Settings.BuildLogicExportFilename = false;
        jobWorkItem.JobDefinition.PrintManager.ActivWindowForExportFileDialog = this;
          ((Torderel.Irw.Kernel.WorkItemBase)jobWorkItem).DefaultWorkspaceKey = m_Workspacekey;
        (jobWorkItem as WorkItem).Run();
        XPathNavigator nav = jobWorkItem.JobDefinition.Node.CreateNavigator();
        // Reads the run-time export file name that the run wrote into the Crystal engine layout; a
        // missing attribute leaves pathNav null.
        XPathNavigator pathNav = nav.SelectSingleNode("./Engines/Engine[@Name='Crystal']/Layout/Export/@FileNameRunTime");
        if (pathNav != null)
        {
          string exportPath = pathNav.Value;
        }

        // State is copied before Terminate, so the diagnostics work item keeps the result of the
        // run.
        this.DiagnosticsWorkItem.CurrentState = (jobWorkItem as WorkItem).State;

        (jobWorkItem as WorkItem).Terminate();
      }
    }

    /// <summary>
    /// A refresh from a navigator only ends the pending run.
    /// </summary>
    protected override void OnRefresh(XPathNavigatorEx navi)
    {
      this.OnClear();
    }

    private void CreateDeckWorkspacePreview()
    {
      IWorkspace ws;
      // Dispose removes this workspace by the same name.
      ws = this.DiagnosticsWorkItem.CreateWorkspace(m_PanelPreview, "Preview");
      m_Workspacekey = ws.Key;
    }

    private void m_ToolStripButtonStart_Click(object sender, EventArgs e)
    {
      // The choices persist in the settings that OnInit reads to preset the controls.
      this.DiagnosticsWorkItem.Settings.JobTypes = this.CurJobType;
      this.DiagnosticsWorkItem.Settings.DataModes = this.CurDataMode;
      this.DiagnosticsWorkItem.Settings.JobSubTypes = this.CurJobSubType;

      this.StartPrint();
    }

    private JobTypes CurJobType
    {
      get
      {
        // Default when nothing is selected (SelectedItem null throws, and the catch swallows it)
        // or the name fails to parse.
        JobTypes curJobType = Torderel.Irw.SystemComponents.Reports.Interface.JobTypes.TryPrintToScreen;
        try
        {
          curJobType = (Torderel.Irw.SystemComponents.Reports.Interface.JobTypes)Enum.Parse(typeof(Torderel.Irw.SystemComponents.Reports.Interface.JobTypes), m_ComboBoxJobTypes.SelectedItem.ToString());
        }
        catch
        { }

        return curJobType;
      }
    }

    private JobSubTypes CurJobSubType
    {
      get
      {
        JobSubTypes curSubType = Torderel.Irw.SystemComponents.Reports.Interface.JobSubTypes.Normal;
        try
        {
          // ORs the flag of every checked item onto Normal. The result is assigned only after
          // Aggregate completes, so one unparsable item text leaves the whole value at Normal.
          curSubType = m_ToolStripDropDownButtonSubJob.DropDownItems.Cast<ToolStripMenuItem>()
            .Where(item => item.Checked)
            .Aggregate(curSubType, (current, item) => current | (JobSubTypes)Enum.Parse(typeof(JobSubTypes), item.Text));
        }
        catch
        { }

        return curSubType;
      }
    }

    private DataModes CurDataMode
    {
      get
      {
        // Default when no data mode is selected or the parse fails.
        DataModes curDataMode = Torderel.Irw.SystemComponents.Reports.Interface.DataModes.Normal;

        try
        {
          curDataMode = (Torderel.Irw.SystemComponents.Reports.Interface.DataModes)Enum.Parse(typeof(Torderel.Irw.SystemComponents.Reports.Interface.DataModes), m_ComboBoxDataModes.SelectedItem.ToString());
        }
        catch
        { }

        return curDataMode;
      }
    }

    private void StartPrint()
    {
      try
      {
        XPathNavigatorEx hrefNav = this.DiagnosticsWorkItem.CurrentSelection as XPathNavigatorEx;
        if (hrefNav == null)
        {
          this.StartPrintNow();
          return; 
        }

        string applicationURI = m_Workspacekey;

        // A previous run still open, for example from a print-setup job, is ended before a new one
        // starts.
        if (m_RunWorkItem != null && m_RunWorkItem.Status != WorkItemStatus.Terminated)
        {
          m_RunWorkItem.Terminate();
        }

        m_RunWorkItem = this.DiagnosticsWorkItem.WorkItemManager.GetWorkItem(this.DiagnosticsWorkItem, "Torderel.Irw.SystemComponents.Reports.PrintNowWorkItem");
        
        // A "Reports" node, or any node with exactly one Report child, is narrowed to its first
        // Report child.
        if (hrefNav.Name == "Reports" || hrefNav.SelectChildren("Report", "").Count == 1)
        {
          hrefNav = hrefNav.SelectSingleNode("Report") as XPathNavigatorEx;
        }
        else if (hrefNav.Name == "SelectedReports")
        {
          // For selected reports, a previewer view is created under the new work item and shown in
          // the preview workspace. Its viewer workspace key replaces the default key, and the node
          // narrows to its Reports child.
          IWorkspace buttonsWorkspace = this.DiagnosticsWorkItem.Workspaces.Get(m_Workspacekey);
          m_ReportPreviewerView = this.DiagnosticsWorkItem.SmartPartManager.AddNewSmartPart(Guid.NewGuid().ToString(), "Torderel.Irw.SystemComponents.Reports.ReportPreviewerView", m_RunWorkItem as UIWorkItem);
          buttonsWorkspace.Show(m_ReportPreviewerView);
          IReportPreviewer reportPreview = (IReportPreviewer)((IWindow)m_ReportPreviewerView).PlatformObject;
          applicationURI = reportPreview.GetViewerWorkspaceKey();

          hrefNav = hrefNav.SelectSingleNode("Reports") as XPathNavigatorEx;
        }
        else if (hrefNav.Name != "Report")
        {
          // Any other node name returns after the old run was terminated, leaving the newly
          // fetched work item unused.
          return;
        }

        // Built from the current controls rather than the stored settings; both agree after a
        // Start click.
        JobDefinition jobdefinition = new JobDefinition();
        jobdefinition.Server = ReportServer;
        jobdefinition.Variablen = this.DiagnosticsWorkItem.Variablen;
        jobdefinition.Job = this.CurJobType;
        jobdefinition.Application = "bilanz";
        jobdefinition.DataMode = this.CurDataMode;
        jobdefinition.JobSub = this.CurJobSubType;
        jobdefinition.Node = hrefNav;

        // The job definition reaches the work item through its State, under the full type name as
        // key.
        m_RunWorkItem.State["Torderel.Irw.SystemComponents.Reports.JobDefinition"] = jobdefinition;

        ((Torderel.Irw.Kernel.WorkItemBase)m_RunWorkItem).DefaultWorkspaceKey = applicationURI;

        m_RunWorkItem.Run();

        this.DiagnosticsWorkItem.CurrentState = m_RunWorkItem.State;

        // Print-setup jobs keep m_RunWorkItem running; the next start or OnClear terminates it.
        if (jobdefinition.Job == JobTypes.ShowPrintSetup || jobdefinition.Job == JobTypes.PrintSetup)
        {
          return;
        }

        m_RunWorkItem.Terminate();
      }
      catch (Exception ex)
      {
        // Errors are traced and swallowed, so the action host below is still reactivated.
        Kernel.Helper.TraceError(ReportsOPCodes.Common, ex);
      }

      this.DiagnosticsWorkItem.Services.Get<IActionSourceHost>().IsActive = true;
    }

    private void StartPrintNow()
    {
      try
      {
        // Used when the selection is no XPathNavigatorEx. For an .xml href the report document is
        // loaded from the server instead.
        XPathNavigatorEx naviReport = this.DiagnosticsWorkItem.CurrentSelection as XPathNavigatorEx;
        string appname = "";
        string filename = "";
        ReportServer.MakeApplicationNameFromHRef(this.DiagnosticsWorkItem.CurrentHRef, out appname, out filename);

        if (string.Compare(".xml", Path.GetExtension(filename), StringComparison.OrdinalIgnoreCase) == 0)
        {
            var naviDoc = ReportServer.GetReportNavigable(appname, filename);
            naviReport = naviDoc.CreateNavigator() as XPathNavigatorEx;
        }

        // Returns when there is neither a navigable selection nor an .xml report.
        if (naviReport == null)
        {
            return;
        }

        // Same fallback as CurJobType: TryPrintToScreen when nothing is selected or parsing fails.
        Torderel.Irw.SystemComponents.Reports.Interface.JobTypes curJob = Torderel.Irw.SystemComponents.Reports.Interface.JobTypes.TryPrintToScreen;
        try
        {
          curJob = (Torderel.Irw.SystemComponents.Reports.Interface.JobTypes)Enum.Parse(typeof(Torderel.Irw.SystemComponents.Reports.Interface.JobTypes), m_ComboBoxJobTypes.SelectedItem.ToString());
        }
        catch
        {}

        IPrintNowWorkItem jobWorkItem = (IPrintNowWorkItem)this.DiagnosticsWorkItem.WorkItemManager.GetWorkItem(this.DiagnosticsWorkItem, "Torderel.Irw.SystemComponents.Reports.PrintNowWorkItem");

        // Non-Report nodes: a previewer view is shown for selected reports; for other names, the
        // run stops unless an application name was derived.
        if (naviReport.Name != "Report")
        {
          if (naviReport.Name == "SelectedReports")
          {
            IWorkspace buttonsWorkspace = this.DiagnosticsWorkItem.Workspaces.Get(m_Workspacekey);
            m_ReportPreviewerView = this.DiagnosticsWorkItem.SmartPartManager.AddNewSmartPart(Guid.NewGuid().ToString(), "Torderel.Irw.SystemComponents.Reports.ReportPreviewerView", jobWorkItem as UIWorkItem);
            buttonsWorkspace.Show(m_ReportPreviewerView);
            IReportPreviewer reportPreview = (IReportPreviewer)((IWindow)m_ReportPreviewerView).PlatformObject;
            string applicationURI = reportPreview.GetViewerWorkspaceKey();
          }
          else if (string.IsNullOrEmpty(appname))
          {
            return;
          }
        }

        jobWorkItem.DataMode = Torderel.Irw.SystemComponents.Reports.Interface.DataModes.Variant;
        jobWorkItem.Job = curJob;
        jobWorkItem.JobSub = JobSubTypes.SingleReportJob;
        
        // Report application and name are set only when CurrentHRef yielded an application name.
        if (!string.IsNullOrEmpty(appname))
        {
          jobWorkItem.ReportApplication = appname;
          jobWorkItem.ReportName = filename;
        }

        ((Torderel.Irw.Kernel.WorkItemBase)jobWorkItem).DefaultWorkspaceKey = m_Workspacekey;

        (jobWorkItem as WorkItem).Run();

        jobWorkItem.Refresh();

        // Print-setup jobs return before the state is copied and the work item is terminated.
        if (curJob == JobTypes.ShowPrintSetup || curJob == JobTypes.PrintSetup)
        {
          return;
        }

        this.DiagnosticsWorkItem.CurrentState = (jobWorkItem as WorkItem).State;

        (jobWorkItem as WorkItem).Terminate();
        jobWorkItem = null;
      }
      catch (Exception ex)
      {
        Kernel.Helper.TraceError(ReportsOPCodes.Common, ex);
      } 

      this.DiagnosticsWorkItem.Services.Get<IActionSourceHost>().IsActive = true;
    }

    #region Windows Form-Designer generated code

    /// <summary>
    /// Stays null because InitializeComponent creates no container; Dispose checks for that.
    /// </summary>
    private System.ComponentModel.IContainer components = null;
    private System.Windows.Forms.ToolStrip m_ToolStrip;
    private System.Windows.Forms.ToolStripButton m_ToolStripButtonStart;
    private System.Windows.Forms.Panel m_PanelPreview;
    private System.Windows.Forms.ToolStripComboBox m_ComboBoxJobTypes;
    private System.Windows.Forms.ToolStripComboBox m_ComboBoxDataModes;
    private System.Windows.Forms.ToolStripDropDownButton m_ToolStripDropDownButtonSubJob;

    /// <summary>
    /// Dieser Aufruf ist für den Windows Form-Designer erforderlich.
    /// </summary>
    private void InitializeComponent()
    {
      System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(JobPanel));
      this.m_ToolStrip = new System.Windows.Forms.ToolStrip();
      this.m_ToolStripDropDownButtonSubJob = new System.Windows.Forms.ToolStripDropDownButton();
      this.m_ComboBoxJobTypes = new System.Windows.Forms.ToolStripComboBox();
      this.m_ComboBoxDataModes = new System.Windows.Forms.ToolStripComboBox();
      this.m_ToolStripButtonStart = new System.Windows.Forms.ToolStripButton();
      this.m_PanelPreview = new System.Windows.Forms.Panel();
      this.m_ToolStrip.SuspendLayout();
      this.SuspendLayout();
      // 
      // m_ToolStrip
      // 
      this.m_ToolStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.m_ToolStripDropDownButtonSubJob,
            this.m_ComboBoxJobTypes,
            this.m_ComboBoxDataModes,
            this.m_ToolStripButtonStart});
      this.m_ToolStrip.Location = new System.Drawing.Point(0, 0);
      this.m_ToolStrip.Name = "m_ToolStrip";
      this.m_ToolStrip.Size = new System.Drawing.Size(554, 25);
      this.m_ToolStrip.TabIndex = 0;
      this.m_ToolStrip.Text = "toolStrip1";
      // 
      // m_ToolStripDropDownButtonSubJob
      // 
      this.m_ToolStripDropDownButtonSubJob.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
      this.m_ToolStripDropDownButtonSubJob.Image = ((System.Drawing.Image)(resources.GetObject("m_ToolStripDropDownButtonSubJob.Image")));
      this.m_ToolStripDropDownButtonSubJob.ImageTransparentColor = System.Drawing.Color.Magenta;
      this.m_ToolStripDropDownButtonSubJob.Name = "m_ToolStripDropDownButtonSubJob";
      this.m_ToolStripDropDownButtonSubJob.Size = new System.Drawing.Size(58, 22);
      this.m_ToolStripDropDownButtonSubJob.Text = "JobSub";
      // 
      // m_ComboBoxJobTypes
      // 
      this.m_ComboBoxJobTypes.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
      this.m_ComboBoxJobTypes.Name = "m_ComboBoxJobTypes";
      this.m_ComboBoxJobTypes.Size = new System.Drawing.Size(121, 25);
      // 
      // m_ComboBoxDataModes
      // 
      this.m_ComboBoxDataModes.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
      this.m_ComboBoxDataModes.Name = "m_ComboBoxDataModes";
      this.m_ComboBoxDataModes.Size = new System.Drawing.Size(121, 25);
      // 
      // m_ToolStripButtonStart
      // 
      this.m_ToolStripButtonStart.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
      this.m_ToolStripButtonStart.Image = global::Torderel.Irw.SystemComponents.Reports.Diagnostics.Properties.Resources.FI_Start_16x16;
      this.m_ToolStripButtonStart.ImageTransparentColor = System.Drawing.Color.Magenta;
      this.m_ToolStripButtonStart.Name = "m_ToolStripButtonStart";
      this.m_ToolStripButtonStart.Size = new System.Drawing.Size(23, 22);
      this.m_ToolStripButtonStart.Text = "Start";
      this.m_ToolStripButtonStart.Click += new System.EventHandler(this.m_ToolStripButtonStart_Click);
      // 
      // m_PanelPreview
      // 
      this.m_PanelPreview.Dock = System.Windows.Forms.DockStyle.Fill;
      this.m_PanelPreview.Location = new System.Drawing.Point(0, 25);
      this.m_PanelPreview.Name = "m_PanelPreview";
      this.m_PanelPreview.Size = new System.Drawing.Size(554, 514);
      this.m_PanelPreview.TabIndex = 1;
      // 
      // JobPanel
      // 
      this.Controls.Add(this.m_PanelPreview);
      this.Controls.Add(this.m_ToolStrip);
      this.Name = "JobPanel";
      this.m_ToolStrip.ResumeLayout(false);
      this.m_ToolStrip.PerformLayout();
      this.ResumeLayout(false);
      this.PerformLayout();

    }
    #endregion
    #endregion
  }
}
