/*
 * Runs one print job described by an injected job definition. When the work item starts, it builds
 * a report from RDL that is either embedded in the job XML or fetched by href from the report
 * server or the report database. It fills that report with data sources and parameters taken from
 * the job's Bindings and the work item State, and lets preprocessor services named in the RDL
 * rewrite it. It then attaches background images and conditional extra pages before it either
 * shows a preview or prints or exports. The built report lives in State under Report.State_Report,
 * so LoadReport has to run before CreateBackgrounds and CreateAdditionalPages, which both attach
 * their images to that stored report. Refresh events and the end of a designer session rerun those
 * three steps in the same order, and termination cancels and disposes the stored report.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml;
using System.Xml.Linq;
using System.Xml.XPath;
using System.Data;
using System.Reflection;
using System.Windows.Forms;
using System.Globalization;
using System.Drawing;
using System.Drawing.Imaging;
using Torderel.Irw.Basis;
using Torderel.Irw.SystemComponents.StandardUI;
using Torderel.Irw.SystemComponents.StandardUI.Interface;
using Torderel.Irw.SystemComponents.Reports;
using Torderel.Irw.SystemComponents.IrwDruck.RDL;
using Torderel.Irw.SystemComponents.IrwDruck.Interface;
using Torderel.Irw.SystemComponents.AppFrame.Interface;
using Torderel.Irw.SystemComponents.IrwDruck.Kernel.Converter;
using Torderel.Irw.SystemComponents.Reports.Kernel;
using Torderel.Irw.SystemComponents.Reports.Interface;
using Torderel.Irw.SystemComponents.IrwDruck.RDL.Model;
using Torderel.Framework.ActionModel;
using Torderel.Framework.Diagnostics;
using Torderel.Framework.EventModel;
using Torderel.Framework.ObjectBuilder;
using Torderel.Framework.PresentationModel;
using Torderel.Framework.PresentationModel.SmartParts;
using Torderel.Framework.PresentationModel.ToolWindows;
using Torderel.Framework.PresentationModel.Workspaces;
using Torderel.Framework.WorkItemModel;
using Torderel.Framework.ServiceModel;
using Torderel.Framework.StateModel;
using Torderel.Framework;
using Torderel.Irw.Kernel;
using Microsoft.Reporting.WinForms;
using TraceCategories = Torderel.Framework.Diagnostics.TraceCategories;
using Report = Torderel.Irw.SystemComponents.IrwDruck.RDL.Report;
using Image = System.Drawing.Image;
using RDLBase = Torderel.Irw.SystemComponents.IrwDruck.RDL;
using Helper = Torderel.Irw.SystemComponents.Reports.Kernel.Helper;

namespace Torderel.Irw.SystemComponents.IrwDruck.Workflow
{
    /// <summary>
    /// The framework supplies JobDefinition from the State entry named in its attribute and the
    /// services through the ServiceDependency setters; RunIrwDruck reads all of them, so they must
    /// be set before the run starts.
    /// </summary>
    [WorkItem("Torderel.Irw.SystemComponents.IrwDruck.IrwDruckWorkItem")]
    public class IrwDruckWorkItem : WorkItemBase, IIrwDruckWorkitem
    {
        #region Properties
        /// <summary>
        /// Read once per instance from the "DontCacheTheRDL" config value on the first LoadReport
        /// call; null means it has not been read yet.
        /// </summary>
        private bool? m_DontCacheTheRDL;
        /// <summary>
        /// Resolved from DefaultWorkspaceKey in RunIrwDruck; the preview smart part is shown in
        /// this workspace.
        /// </summary>
        private IWorkspace m_Workspace;
        /// <summary>
        /// Set only for View jobs that have no preview callback; GetPage reaches the preview view
        /// through it, and Dispose clears it.
        /// </summary>
        private ISmartPart m_IrwDruckSmartPart;
        private IJobDefinition m_JobDefinition;
        /// <summary>
        /// Assigned only by LoadToolSmartPart and then shown by LoadToolWindowConfig.
        /// </summary>
        private ISmartPart mSmartPartConfigTool;
        private IToolWindowExplorerWorkItem mToolWindowConfig;
        private IReportServer m_ReportServer;
        private IWorkItemManager m_WorkItemManager;

        /// <summary>
        /// The job XML in Node carries Engines, Layout and Bindings, and its Variablen are handed
        /// to every report and RDL document built here.
        /// </summary>
        [State("Torderel.Irw.SystemComponents.Reports.JobDefinition")]
        public IJobDefinition JobDefinition
        {
            get { return m_JobDefinition; }
            set { m_JobDefinition = value; }
        }

        [ServiceDependency(Type = typeof(ISpecificEnvironmentService))]
        ///<summary>Umgebungsservice Für konkrete Daten im iRW 5</summary>
        public ISpecificEnvironmentService EnvServ { get; set; }

        [ServiceDependency(Type = typeof(IReportServer))]
        public IReportServer ReportServer
        {
            set { m_ReportServer = value; }
            get { return m_ReportServer; }
        }

        /// <summary>
        /// Fetched from Services on first access and reused by every later LoadRDLDB call.
        /// </summary>
        IRdlReportObjektService reportobjektservice;
        private IRdlReportObjektService RdlReportObjektService
        {
            get
            {
                if (reportobjektservice == null)
                {
                    reportobjektservice = Services.Get<IRdlReportObjektService>(true);
                }

                return reportobjektservice;
            }
        }

        [ServiceDependency(Type = typeof(IWorkItemManager))]
        ///<summary>Der Global.WorkItemManager</summary>
        public IWorkItemManager WorkItemManager
        {
            get { return m_WorkItemManager; }
            set { m_WorkItemManager = value; }
        }
        #endregion

        #region Converter
        /// <summary>
        /// Fetched lazily like the report object service; the Word jobs only guard that it is
        /// non-null before they render.
        /// </summary>
        IConverterBase m_AsposeConverterBase;
        public IConverterBase AsposeConverterBase
        {
            get
            {
                if (m_AsposeConverterBase == null)
                {
                    m_AsposeConverterBase = Services.Get<IConverterBase>(true);
                }

                return m_AsposeConverterBase;
            }
        }
        #endregion


        #region Standard-Konstruktor
        [InjectionConstructor]
        public IrwDruckWorkItem()
		{
        }
        #endregion

        #region Implementation of IDisposable
        /// <summary>
        /// Drops the preview smart part reference on the first explicit dispose, then lets the base
        /// class finish.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            // did the application code call dispose?
            if (disposing)
            {
                if (!IsDisposed)
                {
                    m_IrwDruckSmartPart = null;
                }
            }
            base.Dispose(disposing);
        }
        #endregion

        #region RunIrwDruck
        /// <summary>
        /// Starting the run is what triggers the whole preview, print or export job.
        /// </summary>
        protected override void OnRunStarted()
        {
            base.OnRunStarted();

            RunIrwDruck();
        }

        /// <summary>
        /// The State entry is cleared before Cancel and Dispose so that code reading State cannot
        /// pick up a report that is being disposed.
        /// </summary>
        protected override void OnTerminated()
        {
            Tracer.Information(TraceCategories.Default, "IrwDruckWorkItem: OnTerminated");
            var report = State[Report.State_Report] as Report;
            if (report != null)
            {
                State[Report.State_Report] = null;
                report.Cancel();
                report.Dispose();
            }
            base.OnTerminated();
        }

        /// <summary>
        /// Static, so the correction factor is read from configuration once and shared by all
        /// instances; if the read throws, it stays null and the next run tries again.
        /// </summary>
        private static float? m_CorrectFactorPrint;
        private void RunIrwDruck()
        {
            using (TimerHelper tr = new TimerHelper("IrwDruckWorkItem: RunIrwDruck"))
            {
                try
                {
                    if (!m_CorrectFactorPrint.HasValue)
                    {
                        m_CorrectFactorPrint = ReportServer.GetConfigValue<float>("CorrectFactorPrint");
                    }

                    // The factor is applied through the static Report.SetCorrectionNeeded only
                    // when Nearby with tolerance 0.1 says it is not near zero; for example, 0.98
                    // is applied and 0.05 is not.
                    if (m_CorrectFactorPrint.HasValue && !m_CorrectFactorPrint.Value.Nearby(0.0f, 0.1f))
                    {
                        Report.SetCorrectionNeeded(m_CorrectFactorPrint.Value);
                    }
                }
                catch
                {

                }

                // A workspace key is required even for print and export jobs, because the
                // workspace is resolved before the job type is looked at.
                if (this.DefaultWorkspaceKey.Length == 0)
                {
                    throw new DefaultWorkspaceKeyEmptyException("RunIrwDruckWorkItem");
                }

                m_Workspace = Workspaces.Get(DefaultWorkspaceKey);
                if (m_Workspace == null)
                {
                    throw new DefaultWorkspaceKeyNotExistsException();
                }

                // Resetting these two variables before loading gives every run an empty duplicate
                // text list and a zero duplicate counter in the shared Variablen.
                JobDefinition.Variablen["DuplicateTextList"] = "";
                JobDefinition.Variablen["OriginalDuplicate"] = 0;

                LoadReport();

                // Backgrounds are built only after LoadReport has stored the new report, because
                // CreateBackgrounds attaches its images to that report.
                var backgroundsfailed = !CreateBackgrounds(); // true, wenn die Hintergrundseiten nicht erzeugt werden konnten
                
                // The return value is not checked, so a missing extra-page report does not stop
                // the job; the report then gets no additional images from this call.
                this.CreateAdditionalPages();
                

                var report = State[Report.State_Report] as Report;
                // ForceSync follows the SyncLayouting flag in JobSub.
                report.ForceSync = (JobDefinition.JobSub & JobSubTypes.SyncLayouting) == JobSubTypes.SyncLayouting;
                if (report != null)
                {
                    if (JobDefinition.Job == JobTypes.View)
                    {
                        Action<EMFStream> previewevent = null;
                        // In preview, a background failure stops the job only when
                        // State["createBackgroundsError"] holds a value; otherwise the preview
                        // runs on without the failed backgrounds.
                        if (backgroundsfailed && State["createBackgroundsError"] != null)
                        {
                            MessageManager.Show("Torderel.Irw.Basis.44044");
                            WorkItemResult = Torderel.Irw.Kernel.WorkItemResult.InvalidXPathNaviResult;
                            return;
                        }

                        // Whether JobSub carries RDLEditHide is stored in State, where the preview
                        // can read it.
                        State[Report.State_RDLEditHide] = ((JobDefinition.JobSub & JobSubTypes.RDLEditHide) == JobSubTypes.RDLEditHide);

                        // Preview rendering uses 600 DPI in both directions.
                        report.DPIX = report.DPIY = 600;
                        // When State holds an Action<EMFStream> under "previewCallback", no window
                        // is shown: the report renders synchronously as 600 DPI metafiles, and
                        // each RenderedReportStreamsChanged event passes its sender, cast to
                        // EMFStream, to that callback.
                        if ((previewevent = State["previewCallback"] as Action<EMFStream>) != null)
                        {
                            report.RenderedReportStreamsChanged += delegate(object sender, EventArgs e) { previewevent(sender as EMFStream); };
                            report.RenderSync(Report.ImageType.Metafile600);
                        }
                        else
                        {
                            JobDefinition.JobSub &= ~JobSubTypes.DesignerHide;//auch für Teamviewer free lassen
                            // Creates the preview smart part with this work item as its owner and
                            // registers it together with the workspace through
                            // RegisterTerminatingResponsibleItems.
                            m_IrwDruckSmartPart = SmartPartManager.AddNewSmartPart("Torderel.Irw.SystemComponents.IrwDruck.InternalShares.IrwDruckSmartPart", "Torderel.Irw.SystemComponents.IrwDruck.InternalShares.IrwDruckSmartPart", this);
                            RegisterTerminatingResponsibleItems(m_Workspace, m_IrwDruckSmartPart);
                            // Preview margins come from the print manager's document information
                            // for the job node, with every stored value divided by 10 (for
                            // example, a left margin of 250 becomes 25); without document
                            // information a default MarginsF is used.
                            IPrintDocument psc = JobDefinition.PrintManager.GetDocInformation(JobDefinition.Node.CreateNavigator());
                            //Set Margins to set margins on the right side in the preview window
                            var pw = (m_IrwDruckSmartPart as IWindow).PlatformObject as IIrwDruckView;
                            // The smart part's platform object must implement IIrwDruckView,
                            // otherwise the guard throws before anything is shown.
                            Guard.ArgumentNotNull(pw, "m_IrwDruckSmartPart.PlatformObject");
                            MarginsF pmargin;
                            if (psc != null)
                            {
                                pmargin = new MarginsF(psc.MarginLeft / 10f, psc.MarginRight / 10f, psc.MarginTop / 10f, psc.MarginBottom / 10f);
                            }
                            else
                            {
                                pmargin = new MarginsF();
                            }

                            pw.PrintMargin = pmargin;
                            // The preview view receives its margins before the workspace shows it.
                            m_Workspace.Show(m_IrwDruckSmartPart);
                        }
                    }
                    else
                    {
                        // Print and export stop on any background failure. The result becomes
                        // InvalidXPathNaviResult, and when the job node is a Report element,
                        // Error="True" and the numeric WorkItemResult are written as attributes on
                        // it, so the failure is recorded in the job XML.
                        if (backgroundsfailed)
                        {
                            MessageManager.Show("Torderel.Irw.Basis.44044");
                            WorkItemResult = Torderel.Irw.Kernel.WorkItemResult.InvalidXPathNaviResult;
                            XPathNavigator xn = m_JobDefinition.Node.CreateNavigator();
                            if (xn != null)
                            {
                                if (xn.Name == "Report")
                                {
                                    xn.CreateAttribute("", "Error", "", true.ToString());
                                    xn.CreateAttribute("", "WorkItemResult", "", ((int)WorkItemResult).ToString());
                                }
                            }
                            return;
                        }
                        //Lesen aus den Reports
                        var rdlUseMS_Renderer4Word = ReportServer.GetConfigValue<bool>("RDL_useMS_Renderer4Word");
                        // This lookup appends a comma to the job name, so the engine's JobType
                        // list must contain the name followed by a comma; for example, "Word,"
                        // does not match inside "WordDLL,". The engine lookups elsewhere use no
                        // comma.
                        var nodeLayout = m_JobDefinition.Node.CreateNavigator().SelectSingleNode("Engines/Engine[contains(@JobType,\"" + m_JobDefinition.Job + ",\")]/Layout");
                        string exportpath = null;
                        if (nodeLayout != null)
                        {
                            // The export file is Export/@FileNameRunTime when that is non-empty.
                            // Otherwise it is Export/@FileName combined with the
                            // "CurrentExportPath" variable, with each missing part taken as "";
                            // for example, "C:\out" and "a.pdf" give "C:\out\a.pdf".
                            XPathNavigator n = nodeLayout.SelectSingleNode("Export/@FileNameRunTime");
                            if (n != null)
                            {
                                exportpath = n.Value;
                            }

                            if (string.IsNullOrEmpty(exportpath))
                            {
                                n = nodeLayout.SelectSingleNode("Export/@FileName");
                                exportpath = Path.Combine(m_JobDefinition.Variablen["CurrentExportPath"] as string ?? "", n != null ? n.Value : "");
                            }

                            var key = nodeLayout.SelectSingleNode("../RDL_useMS_Renderer4Word/text()");
                            if (key != null)
                            {
                                try
                                {
                                    rdlUseMS_Renderer4Word = key.ValueAsBoolean;
                                }
                                catch
                                {
                                }
                            }
                        }

                        // With no usable export path (no Layout, or both parts empty), the export
                        // goes to a new temporary file created by Path.GetTempFileName.
                        if (string.IsNullOrWhiteSpace(exportpath))
                        {
                            exportpath = Path.GetTempFileName();
                        }


                        // RDLDruck produces the actual output for the report stored in State and
                        // reads its settings from the server and the job definition.
                        var rdldruck = new RDLDruck(report);
                        rdldruck.ReportServer = ReportServer;
                        rdldruck.JobDefinition = JobDefinition;
                        // Each job type picks one output. Word, WordDLL and WordMainDLL choose
                        // between WordMS and Word by the renderer setting, while WordMain always
                        // uses Word. The WordMain, WordMainDLL, ExcelMain and ExcelMainDLL
                        // variants also open the written file afterwards.
                        switch (this.JobDefinition.Job)
                        {
                            case JobTypes.Print: //print
                                rdldruck.Print();
                                break;
                            case JobTypes.PDF:
                            case JobTypes.PpPDF:
                                rdldruck.PDF(exportpath);
                                break;
                            case JobTypes.WordMain:
                                // Word exports stop here when the converter service property
                                // yields null.
                                Guard.ArgumentNotNull(this.AsposeConverterBase, "AsposeConverterBase");
                                rdldruck.Word(exportpath, true);
                                // The shell opens the exported file with the program registered
                                // for its type.
                                System.Diagnostics.Process.Start(exportpath);
                                break;
                            case JobTypes.WordMainDLL:
                                Guard.ArgumentNotNull(this.AsposeConverterBase, "AsposeConverterBase");
                                if (rdlUseMS_Renderer4Word)
                                {
                                    rdldruck.WordMS(exportpath, false);
                                }
                                else
                                {
                                    rdldruck.Word(exportpath, false);
                                }

                                System.Diagnostics.Process.Start(exportpath);
                                break;
                            case JobTypes.Word:
                                Guard.ArgumentNotNull(this.AsposeConverterBase, "AsposeConverterBase");
                                if (rdlUseMS_Renderer4Word)
                                {
                                    rdldruck.WordMS(exportpath, false);
                                }
                                else
                                {
                                    rdldruck.Word(exportpath, false);
                                }

                                break;
                            case JobTypes.WordDLL:
                                Guard.ArgumentNotNull(this.AsposeConverterBase, "AsposeConverterBase");
                                if (rdlUseMS_Renderer4Word)
                                {
                                    rdldruck.WordMS(exportpath, true);
                                }
                                else
                                {
                                    rdldruck.Word(exportpath, true);
                                }
                                break;
                            case JobTypes.ExcelMain:
                            case JobTypes.ExcelMainDLL:
                                // ExcelMain and ExcelMainDLL share the same export and only differ
                                // from ExcelDLL by opening the file afterwards.
                                rdldruck.Excel(exportpath);
                                // Off Windows the desktop's opener starts the program for the file (Mono's shell
                                // execute of a document answers "Access denied").
                                if (Environment.OSVersion.Platform == PlatformID.Win32NT)
                                {
                                    System.Diagnostics.Process.Start(exportpath);
                                }
                                else
                                {
                                    System.Diagnostics.Process.Start("xdg-open", "\"" + exportpath + "\"");
                                }
                                break;
                            case JobTypes.ExcelDLL:
                                rdldruck.Excel(exportpath);
                                break;
                            default:
                                // Job types that have no output branch here, including View when
                                // it reaches this switch, throw ArgumentException.
                                throw new ArgumentException(this.JobDefinition.Job + "not supported");
                        }
                    }
                }
            }
        }
        #endregion

        /// <summary>
        /// Runs the report viewer version check at most once per top-level work item tree: after a
        /// completed check, the version string sits in the root's State under
        /// Report.StateRDLFileVersion, and later calls skip the whole body.
        /// </summary>
        public void CheckReportViewerVersion()
        {
            {
                var rootwi = WorkItemBase.GetTopLevelWorkItem(this);
                if (rootwi.State[Report.StateRDLFileVersion] == null || string.IsNullOrWhiteSpace(rootwi.State[Report.StateRDLFileVersion].ToString()))
                {
                    // The limit is read from "RDL_MaxValidFileVersion". An empty or unparsable
                    // value returns without storing anything, so the check runs again on the next
                    // load.
                    var minversionstring = ReportServer.GetConfigValue<string>("RDL_MaxValidFileVersion");
                    if (string.IsNullOrWhiteSpace(minversionstring))
                    {
                        return;
                    }

                    Version minversion;
                    try
                    {
                        minversion = Version.Parse(minversionstring);
                    }
                    catch
                    {
                        return;
                    }

                    // The installed version is the AssemblyFileVersion of the
                    // Microsoft.Reporting.WinForms assembly. If the full string does not parse,
                    // the part before the first space is tried, and if that fails too, 9999.9999
                    // is used.
                    var fileversionattrib = (AssemblyFileVersionAttribute)(typeof(Microsoft.Reporting.WinForms.Report).Assembly.GetCustomAttributes(typeof(AssemblyFileVersionAttribute), true).FirstOrDefault());
                    Version currversion;
                    if (!Version.TryParse(fileversionattrib.Version, out currversion))
                    {
                        if (!Version.TryParse(fileversionattrib.Version.Split(' ')[0], out currversion))
                        {
                            currversion = new Version(9999, 9999);//mögliche Exception im Parse
                        }
                    }

                    // The message appears only when the installed version is strictly greater than
                    // the limit; for example, a limit of "15.0" and a file version of
                    // "15.0.1404.0" compare greater because the limit has no build part.
                    if (currversion.CompareTo(minversion) > 0)
                    {
                        MessageManager.Show("Torderel.Irw.Basis.44055");
                    }

                    // The version is stored whether or not the message was shown, which is what
                    // stops later calls from checking again.
                    rootwi.State[Report.StateRDLFileVersion] = currversion.ToString();
                }
            }
        }

        #region Load report/s and datasources from/to state
        /// <summary>
        /// Builds the report for the current job type and stores it in State. The steps are: load
        /// the RDL, split the bindings, preprocess, adjust fonts, create the Report, add parameters
        /// and subreports, and finally swap out the previous report.
        /// </summary>
        private void LoadReport()
        {
            XPathNodeIterator itBinding = m_JobDefinition.Node.CreateNavigator().Select("./Bindings/Binding");
            // The engine is found with contains on JobType, so any engine whose list contains the
            // job name as a substring matches, and the first one in document order is used.
            XPathNavigator enginenavi = m_JobDefinition.Node.CreateNavigator().SelectSingleNode("Engines/Engine[contains(@JobType,'" + m_JobDefinition.Job + "')]");
            IXPathNavigable reportdefault = null;
            // An RDL embedded under Layout/Report wins. Otherwise the href from GetReportHRef is
            // loaded, and an href chosen in the designer comes ahead of the job XML there.
            var default1 = enginenavi.SelectSingleNode("Layout/Report/rdl:Report", ReportBase.DefaultNamespaceResolver);
            if (default1 != null)
            {
                reportdefault = default1;
            }
            else
            {
                var href = GetReportHRef(enginenavi);
                reportdefault = this.GetReport(href);
                (reportdefault as XmlDocumentEx).Variablen = this.JobDefinition.Variablen;
            }

            // Called on every load, but the version check only acts the first time per root work
            // item.
            this.CheckReportViewerVersion();

            Guard.ArgumentNotNull(reportdefault, "no RDL found");

            Dictionary<string, object> dsortext = new Dictionary<string, object>();
            Dictionary<string, object> repparams = new Dictionary<string, object>();
            Dictionary<string, object> oridsandrepparams = new Dictionary<string, object>();

            // Each Binding becomes a data source or a parameter under its Name. When RDLBinding
            // returns a list, it becomes a data source with a row-number column; otherwise State
            // is read under the Source attribute with surrounding colons trimmed, so
            // Source=":Kunde:" reads State["Kunde"]. A repeated Name makes Dictionary.Add throw.
            foreach (XPathNavigator node in itBinding)
            {
                string name = node.GetAttribute("Name", "");
                var binding = RDLBinding.GetListFromBinding(this.JobDefinition.Node.CreateNavigator(), name, this.State, this.Context);
                if (binding != null)
                {
                    binding.AddRownumberColumn = true;
                    dsortext.Add(name, binding);
                    oridsandrepparams.Add(name, binding);
                }
                else
                {
                    string source = node.GetAttribute("Source", "");
                    source = source.Trim(':');
                    var parvalue = this.State[source];
                    repparams.Add(name, parvalue);
                    oridsandrepparams.Add(name, parvalue);
                }
            }

            // Preprocessing runs before the fonts are changed and the model is loaded, so the
            // services see the RDL as delivered and their changes reach the built report.
            reportdefault = this.PreprocessRDL(reportdefault, oridsandrepparams);

            // Optional Layout/FontFamily and Layout/FontFactor adjust the fonts in the loaded
            // model. The factor defaults to 1, which leaves sizes alone, and a non-numeric
            // FontFactor throws from ValueAsDouble.
            string fontFamily = null;
            float? fontFactor = 1;
            XPathNavigator mynode = enginenavi.SelectSingleNode("Layout/FontFamily");
            if (mynode != null)
            {
                fontFamily = mynode.Value;
            }

            mynode = enginenavi.SelectSingleNode("Layout/FontFactor");
            if (mynode != null)
            {
                fontFactor = (float)mynode.ValueAsDouble;
            }

            // The model is loaded from a subtree reader over the preprocessed document; later font
            // changes act on this model and not on the source XML.
            var reportxx = RDLBase.Model.Report.Load(reportdefault.CreateNavigator().ReadSubtree());
            if (!string.IsNullOrWhiteSpace(fontFamily))
            {
                ReportCreator.SetFontFamily(reportxx, fontFamily);
            }

            if (fontFactor != 1)
            {
                ReportCreator.MultiplyFontSize(reportxx, fontFactor.Value);
            }

            // Report.Create receives the negation of this setting, so caching is on unless
            // "DontCacheTheRDL" is true.
            if (!m_DontCacheTheRDL.HasValue)
            {
                m_DontCacheTheRDL = ReportServer.GetConfigValue<bool>("DontCacheTheRDL");
            }

            var report = Report.Create(reportxx.XEle.CreateNavigator(), !m_DontCacheTheRDL.Value);
            // Only list bindings go in as data sources; State values go in as report parameters.
            report.SetDataSources(dsortext);
            report.AddParameter(repparams);
            report.Variablen = this.JobDefinition.Variablen;
            try
            {
                // A missing "PageNumber" variable, or one that does not unbox to int, is ignored
                // and the report keeps its default start page.
                report.StartPageNumber = (int)this.m_JobDefinition.Variablen["PageNumber"];
            }
            catch
            {
            }


            // Subreports----------------------------
            var subrepDict = new Dictionary<string, object>();
            // Each Subreport in the model is loaded through GetReport by its ReportName, and load
            // failures or missing reports are skipped. Two Subreport items with the same
            // ReportName make Add throw.
            foreach (var sub in reportxx.Descendants<Subreport>())
            {
                IXPathNavigable subreport = null;
                try
                {
                    subreport = GetReport(sub.ReportName);
                }
                catch
                {
                }

                if (subreport != null)
                {
                    (subreport as XmlDocumentEx).Variablen = this.JobDefinition.Variablen;
                    subrepDict.Add(sub.ReportName, subreport);
                }
            }


            if (subrepDict.Any())
            {
                report.AddSubReports(subrepDict);
            }

            // Subreports----------------------------

            var oldreport = State[Report.State_Report] as Report;
            // The new report is stored before the old one is cancelled and disposed, and the
            // reference check keeps a report from disposing itself.
            State[Report.State_Report] = report;
            if (oldreport != null && !ReferenceEquals(oldreport, report))
            {
                oldreport.Cancel();
                oldreport.Dispose();
            }
        }
        #endregion

        #region Preprocessor
        /// <summary>
        /// Runs the RDL's preprocessor service calls until none is left unhandled and returns the
        /// resulting document. When the RDL has no preprocessor section, the input object is
        /// returned unchanged.
        /// </summary>
        private IXPathNavigable PreprocessRDL(IXPathNavigable rdl, Dictionary<string, object> datasources)
        {
            XmlDocument rdlDoc = new RDLDocument(rdl);
            XmlElement pref = (rdlDoc as RDLDocument).SelectPreprocessors();
            if (pref == null)
            {
                return rdl;
            }

            XmlNode service;
            // Each call's text names the method that InvokeServices runs with the work item
            // Context and a parameter object. That object carries this same document, the shared
            // bindings dictionary and the job definition, so every service works on the document
            // the loop continues with.
            while ((service = (rdlDoc as RDLDocument).GetUnHandledServiceCalls(pref)) != null)
            {
                InvokeServices invoker = new InvokeServices(this.Services);
                var context = this.Context;

                var param = new IrwDruckPreprocessParams()
                {
                    Report = rdlDoc as XmlDocumentEx,
                    DataSources = datasources,
                    ReportDefinition = this.JobDefinition.Node,
                    JobDefinition = this.JobDefinition
                };

                // The service result must be a ServiceResultValueBase<XmlDocument>, otherwise the
                // cast throws.
                var result = (ServiceResultValueBase<XmlDocument>)invoker.ExecuteMethod(service.InnerText, new object[] { context, param });

                (rdlDoc as RDLDocument).SetHandled(service.SelectSingleNode(@"ancestor::dr:Preprocess", (rdlDoc as RDLDocument).NamespaceManager));
            }

            return rdlDoc as XmlDocumentEx;
        }
        #endregion

        #region Backgrounds
        //gibt false zurück, wenn ein Hintergrundreport nicht geladen oder ausgewertet werden konnte
        private bool CreateBackgrounds()
        {
            // Each Layout/HintergrundImages/HintergrundImage href yields one background image for
            // the report in State. An empty href adds a null entry to the list in its place and is
            // not counted.
            XPathNodeIterator itBinding = m_JobDefinition.Node.CreateNavigator().Select("./Bindings/Binding");
            XPathNavigator enginenavi = m_JobDefinition.Node.CreateNavigator().SelectSingleNode("Engines/Engine[contains(@JobType,'" + m_JobDefinition.Job + "')]");
            var rreport = State[Report.State_Report] as Report;
            IXPathNavigable reportbackground = null;
            List<Image> backgrounds = new List<Image>();
            // The count string gets one "n," per background report, with n being its page count;
            // for example, a three-page and a one-page background give "3,1,".
            State["IrwDruck.PageBackgroundImageCount"] = "";
            foreach (XPathNavigator nav in enginenavi.Select("Layout/HintergrundImages/HintergrundImage"))
            {
                string href = nav.Value;
                if (string.IsNullOrWhiteSpace(href))
                {
                    backgrounds.Add(null);
                    continue;
                }

                // A background that cannot be loaded ends the method with false before any image
                // reaches the report.
                reportbackground = this.GetReport(href);
                if (reportbackground == null)
                {
                    return false;
                }

                (reportbackground as XmlDocumentEx).Variablen = this.JobDefinition.Variablen;
                Dictionary<string, object> dsortext = new Dictionary<string, object>();
                Dictionary<string, object> repparams = new Dictionary<string, object>();
                Dictionary<string, object> oridsandrepparams = new Dictionary<string, object>();

                // The same binding split as in LoadReport is rebuilt for every background, so each
                // background report gets its own dictionaries.
                foreach (XPathNavigator node in itBinding)
                {
                    string name = node.GetAttribute("Name", "");
                    var binding = RDLBinding.GetListFromBinding(this.JobDefinition.Node.CreateNavigator(), name, this.State, this.Context);
                    if (binding != null)
                    {
                        binding.AddRownumberColumn = true;
                        dsortext.Add(name, binding);
                        oridsandrepparams.Add(name, binding);
                    }
                    else
                    {
                        string source = node.GetAttribute("Source", "");
                        source = source.Trim(':');
                        var parvalue = this.State[source];
                        repparams.Add(name, parvalue);
                        oridsandrepparams.Add(name, parvalue);
                    }
                }

                reportbackground = this.PreprocessRDL(reportbackground, oridsandrepparams);
                if (reportbackground != null)
                {
                    try
                    {
                        // CanGrow and CanShrink are forced to false so that background items keep
                        // their designed size; errors while setting them are ignored.
                        foreach (XPathNavigator n in reportbackground.CreateNavigator().Select("//rdl:CanGrow", ReportBase.DefaultNamespaceResolver))
                        {
                            n.SetValue("false");
                        }

                        foreach (XPathNavigator n in reportbackground.CreateNavigator().Select("//rdl:CanShrink", ReportBase.DefaultNamespaceResolver))
                        {
                            n.SetValue("false");
                        }
                    }
                    catch
                    {
                    }
                }

                Image[] pictures = null;
                try
                {
                    var report = RDLBase.Model.Report.Load(reportbackground.CreateNavigator().ReadSubtree());

                    // The page size starts as A4 in millimetres (210 x 297), and each side is
                    // replaced from the first section's page when that read succeeds.
                    var pagesize = new SizeF(210f, 297f);
                    try
                    {
                        pagesize.Height = report.FirstSection().Page.PageHeight.ToMM();
                    }
                    catch
                    {
                    }

                    try
                    {
                        pagesize.Width = report.FirstSection().Page.PageWidth.ToMM();
                    }
                    catch
                    {
                    }

                    //Hier kann getestet werden ob die Pagemargin berücksichtigt werden
                    try
                    {
                        // Whether the background honours the page margin comes from the
                        // "Hintergrunddoc" custom property, an XML text whose root Scale element
                        // holds a boolean; any failure sets false.
                        rreport.EnableBackgroundImageMargin = Convert.ToBoolean(XDocument.Parse(report.CustomProperties.Get("Hintergrunddoc")).Element("Scale").Value);
                    }
                    catch
                    {
                        rreport.EnableBackgroundImageMargin = false;
                    }

                    // Shortcut: a body whose only item is a database image at the origin (within
                    // 1) and larger than 200 by 290 is taken as a full-page picture without
                    // rendering the report.
                    if (report != null && report.Body.ReportItems.Count == 1 && report.Body.ReportItems[0] is Torderel.Irw.SystemComponents.IrwDruck.RDL.Model.Image)
                    {
                        var image = report.Body.ReportItems[0] as RDLBase.Model.Image;
                        if (image != null && image.Source == Torderel.Irw.SystemComponents.IrwDruck.RDL.Model.Image.SourceEnum.Database)
                        {
                            var recti = image.GetRect();
                            if (recti.Location.X.Nearby(0f, 1f))
                            {
                                if (recti.Location.Y.Nearby(0f, 1f) && recti.Width > 200f && recti.Height > 290f)
                                {
                                    // A metafile is rescaled through EMFStream to the page size at
                                    // 300 DPI; any other non-null image is cloned.
                                    var bild = image.GetImage();
                                    var metafile = bild as System.Drawing.Imaging.Metafile;
                                    if (metafile != null)
                                    {
                                        var esback = EMFStream.Create(metafile);
                                        esback.EnsureStream();
                                        //so wird der Hintergrund skaliert
                                        esback.SetDPIsPage((SizeF)pagesize, 300, 300);
                                        pictures = new Image[1] { esback.Metafile() };
                                    }
                                    else
                                    {
                                        if (bild != null)
                                        {
                                            pictures = new Image[1] { bild.Clone() as Image };
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
                catch (Exception ex)
                {
                    Helper.TraceException(ReportsOpcodes.WorkflowErrors, ex);
                }

                // Without a picture from the shortcut, the whole background report is rendered to
                // 300 DPI metafiles with its own data sources; Word, WordDLL and WordMainDLL jobs
                // set the report to 96 DPI first.
                if (pictures == null)
                {
                    var repback = Report.Create(reportbackground, false);

                    if (this.JobDefinition.Job == JobTypes.Word
                        || this.JobDefinition.Job == JobTypes.WordDLL
                        || this.JobDefinition.Job == JobTypes.WordMainDLL)
                    {
                        repback.DPIX = repback.DPIY = 96;
                    }

                    repback.SetDataSources(dsortext);
                    repback.AddParameter(repparams);
                    if (this.JobDefinition != null)
                    {
                        repback.Variablen = this.JobDefinition.Variablen;
                    }

                    pictures = repback.Render2Pict(Report.ImageType.Metafile300).Select(es => es.Metafile()).ToArray();
                }

                try
                {
                    // Only the first page image of each background report goes into the list,
                    // while the count string records every page it produced; an exception here
                    // returns false.
                    if (pictures.Any())
                    {
                        State["IrwDruck.PageBackgroundImageCount"] += pictures.Count().ToString(CultureInfo.InvariantCulture) + ",";
                        var one = pictures.FirstOrDefault();
                        if (one != null)
                        {
                            backgrounds.Add(one);
                        }
                    }
                    else
                    {
                        State["IrwDruck.PageBackgroundImageCount"] += "0,";
                    }
                }
                catch (Exception ex)
                {
                    Helper.TraceException(ReportsOpcodes.WorkflowErrors, ex);
                    return false;
                }
            }


            // An empty list clears the report's background images instead of assigning an empty
            // array.
            if (rreport != null)
            {
                if (backgrounds.Count > 0)
                {
                    rreport.PageBackgroundImages = backgrounds.ToArray();
                }
                else
                {
                    rreport.PageBackgroundImages = null;
                }
            }

            return true;
        }

        /// <summary>
        /// Renders each Layout/AdditionalPages/AdditionalPage report and tags every page image with
        /// the element's Condition attribute, or "" when the attribute is absent. Unlike
        /// backgrounds, all pages are kept and empty hrefs are skipped without a placeholder. The
        /// method returns false as soon as a report cannot be loaded, leaving AdditionalImages
        /// untouched.
        /// </summary>
        private bool CreateAdditionalPages()
        {
            XPathNodeIterator itBinding = m_JobDefinition.Node.CreateNavigator().Select("./Bindings/Binding");
            XPathNavigator enginenavi = m_JobDefinition.Node.CreateNavigator().SelectSingleNode("Engines/Engine[contains(@JobType,'" + m_JobDefinition.Job + "')]");
            IXPathNavigable reportback = null;

            List<ConditionalImage> conditions = new List<ConditionalImage>();
            foreach (XPathNavigator nav in enginenavi.Select("Layout/AdditionalPages/AdditionalPage"))
            {
                string href = nav.Value;
                if (string.IsNullOrWhiteSpace(href))
                {
                    continue;
                }

                string condition = nav.GetAttribute("Condition", "");
                reportback = this.GetReport(href);
                if (reportback == null)
                {
                    return false;
                }

                (reportback as XmlDocumentEx).Variablen = this.JobDefinition.Variablen;
                Dictionary<string, object> dsortext = new Dictionary<string, object>();
                Dictionary<string, object> repparams = new Dictionary<string, object>();
                Dictionary<string, object> oridsandrepparams = new Dictionary<string, object>();

                foreach (XPathNavigator node in itBinding)
                {
                    string name = node.GetAttribute("Name", "");
                    var binding = RDLBinding.GetListFromBinding(this.JobDefinition.Node.CreateNavigator(), name, this.State, this.Context);
                    if (binding != null)
                    {
                        binding.AddRownumberColumn = true;
                        dsortext.Add(name, binding);
                        oridsandrepparams.Add(name, binding);
                    }
                    else
                    {
                        string source = node.GetAttribute("Source", "");
                        source = source.Trim(':');
                        var parvalue = this.State[source];
                        repparams.Add(name, parvalue);
                        oridsandrepparams.Add(name, parvalue);
                    }
                }

                reportback = this.PreprocessRDL(reportback, oridsandrepparams);

                // The extra-page report is created with the same false flag as the background
                // reports, and Word, WordDLL and WordMainDLL jobs again switch it to 96 DPI.
                var repback = Report.Create(reportback, false);

                if (this.JobDefinition.Job == JobTypes.Word
                    || this.JobDefinition.Job == JobTypes.WordDLL
                    || this.JobDefinition.Job == JobTypes.WordMainDLL)
                {
                    repback.DPIX = repback.DPIY = 96;
                }

                repback.SetDataSources(dsortext);
                repback.AddParameter(repparams);
                if (this.JobDefinition != null)
                {
                    repback.Variablen = this.JobDefinition.Variablen;
                }

                // Select is lazy; AddRange enumerates it at once, so each page's Metafile is taken
                // here.
                var pictures = repback.Render2Pict(Report.ImageType.Metafile300).Select(es => new ConditionalImage { Image = es.Metafile(), Condition = condition });
                conditions.AddRange(pictures);
            }


            var report = State[Report.State_Report] as Report;
            if (report != null)
            {
                if (conditions.Count > 0)
                {
                    // An empty list clears AdditionalImages instead of assigning an empty array.
                    report.AdditionalImages = conditions.ToArray();
                }
                else
                {
                    report.AdditionalImages = null;
                }
            }

            return true;
        }
        #endregion

        #region Events
        [EventSubscription("Torderel.Irw.SystemComponents.IrwDruck.InternalShares.ConfigTool.ToApply")]
        public void OnExtendedButtonToApply(object sender, DataEventArgs<IEnumerable<Tuple<string, object>>> e)
        {
            // Applies each name/value pair from the config tool to the job Variablen, then
            // refreshes the stored report and writes the same object back into State.
            foreach (var par in e.Data)
            {
                JobDefinition.Variablen.Set(par.Item1, par.Item2);
            }

            var report = State[Report.State_Report] as Report;

            report.Refresh();
            State[Report.State_Report] = report;
        }

        [EventSubscription("Torderel.Irw.SystemComponents.IrwDruck.InternalShares.EventTopics.PreviewRefresh")]
        public void DoRefresh(object sender, EventArgs e)
        {
            // Rebuilds the report, the backgrounds and the extra pages in this order, because the
            // latter two attach to the report that LoadReport stores; the Variablen are then set
            // on the new report again.
            LoadReport();
            CreateBackgrounds();
            CreateAdditionalPages();
            var report = State[Report.State_Report] as Report;

            if (report != null)
            {
                report.Variablen = this.JobDefinition.Variablen;
            }
        }

        [EventSubscription("Torderel.Irw.SystemComponents.IrwDruck.InternalShares.EventTopics.ReportChanged")]
        public void DoReportChanged(object sender, EventArgs e)
        {
            // Reads the current engine's Layout/Report text and splits that href into application
            // and name through ReportServer.MakeApplicationNameFromHRef.
            var enginenavi = this.m_JobDefinition.Node.CreateNavigator().SelectSingleNode("Engines/Engine[contains(@JobType,'" + this.m_JobDefinition.Job + "')]");
            var node = enginenavi.SelectSingleNode("Layout/Report/text()");
            if (node != null)
            {
                var href = node.Value;
                string name;
                string app;
                Torderel.Irw.SystemComponents.Reports.Kernel.ReportServer.MakeApplicationNameFromHRef(href, out app, out name);
            }
        }

        [EventSubscription("Torderel.Irw.SystemComponents.IrwDruck.InternalShares.EventTopics.GiveOut")]
        public void OnGiveOutClicked(object sender, DataEventArgs<string> e)
        {
            // The event data is an action id looked up in the root work item's IActionManager; an
            // unknown id does nothing.
            var actionManager = RootWorkItem.Services.Get<IActionManager>();
            var action = actionManager.GetAction(e.Data);
            if (action != null)
            {
                action.Execute();
            }
        }

        [EventSubscription("Torderel.Irw.SystemComponents.IrwDruck.InternalShares.EventTopics.DoEdit")]
        public void DoEdit(object sender, EventArgs e)
        {
            // Opens the report designer as a non-modal child with this work item's context and
            // workspace key.
            var designerwi = this.WorkItemManager.GetWorkItem(this, "Torderel.Irw.SystemComponents.IrwDruck.IrwDruckDesignerWorkItem") as WorkItemBase;
            designerwi.Context = Context;
            designerwi.DefaultWorkspaceKey = DefaultWorkspaceKey;
            var d = designerwi as IIrwDruckDesignerWorkItem;
            d.Modal = false;
            d.Label = "Listbild";
            var enginenavi = this.m_JobDefinition.Node.CreateNavigator().SelectSingleNode("Engines/Engine[contains(@JobType,'" + this.m_JobDefinition.Job + "')]");
            IXPathNavigable rdlx = null;
            // For embedded RDL, the job's Application and Name fill the designer names. For an
            // href, its parts fill them, and a two-part href also uses the base name as the report
            // name: "App/Base" gives Base/Base, while "App/Base/Variant" gives Base/Variant.
            var default1 = enginenavi.SelectSingleNode("Layout/Report/rdl:Report", ReportBase.DefaultNamespaceResolver);
            if (default1 != null)
            {
                d.Application = this.m_JobDefinition.Application;
                d.BasisName = this.m_JobDefinition.Name;
                d.ReportName = this.m_JobDefinition.Name;
                rdlx = default1;
            }
            else
            {
                var href = GetReportHRef(enginenavi);
                Guard.ArgumentNotNull(href, "DoEdit: no href-Node");
                var hrefmade = MakeHref(href);
                d.Application = hrefmade[0];
                d.BasisName = hrefmade[1];
                d.ReportName = hrefmade.Length == 3 ? hrefmade[2] : hrefmade[1];
                // The document loaded from the href is switched to ResolveModes.AlwaysIgnore
                // before it is handed to the designer.
                rdlx = this.GetReport(href);
                (rdlx.CreateNavigator() as XPathNavigatorEx).DocEx.ResolveMode = XmlDocumentEx.ResolveModes.AlwaysIgnore;
            }
            // The print helper's navigator stays disabled while the designer is open;
            // designerwi_Terminated enables it again.
            this.SetDesignerActive(true);

            var report = State[Report.State_Report] as Report;
            if (report != null)
            {
                // The designer gets a fresh Report built from the RDL, carrying the current
                // report's data sources, parameters and Variablen. Both casts need the stored
                // collections to be Dictionary<string, object>.
                d.RDLReport = Report.Create(rdlx, false);
                d.RDLReport.SetDataSources((Dictionary<string, object>)report.DataSources);
                d.RDLReport.Variablen = JobDefinition.Variablen;
                d.RDLReport.AddParameter((Dictionary<string, object>)report.Reportparams);
            }
                        
            // Terminated is hooked after Run, and the handler unhooks itself when it fires.
            designerwi.Run();
            designerwi.Terminated += designerwi_Terminated;
        }

        /// <summary>
        /// Looks for the nearest work item, starting with this one and then each parent, that
        /// implements IPrintHelperWorkItem, and sets its navigator flag there; when there is none,
        /// nothing happens.
        /// </summary>
        private void SetDesignerActive(bool active)
        {
            //wird für den Fusionierer wieder gebraucht
            var parent = this.GetParents(this).FirstOrDefault(wi => wi is IPrintHelperWorkItem);
            if (parent != null)
            {
                parent.State[PrintHelperConstants.State_CurrentNode_NavigatorEnabled] = active;
            }
        }

        void designerwi_Terminated(object sender, EventArgs e)
        {
            try
            {
                var d = sender as IIrwDruckDesignerWorkItem;
                if (d != null)
                {
                    ((WorkItem)d).Terminated -= designerwi_Terminated;//Wichtig auseinander sonst Schleife bis Stack-Overflow
                    // No reload is done while this work item is itself terminating.
                    if (this.Status != WorkItemStatus.Terminating)
                    {
                        // The designer names become m_TempHRef in the two- or three-part form that
                        // MakeHref accepts, "App/Base" or "App/Base/Variant". GetReportHRef then
                        // returns it ahead of the job XML, so the reload picks up the edited
                        // report.
                        if (d.BasisName == d.ReportName)
                        {
                            m_TempHRef = String.Format("{0}/{1}", d.Application, d.BasisName);
                        }
                        else
                        {
                            m_TempHRef = String.Format("{0}/{1}/{2}", d.Application, d.BasisName, d.ReportName);
                        }

                        // The same LoadReport, CreateBackgrounds, CreateAdditionalPages order as
                        // in DoRefresh, since the last two attach to the report stored by the
                        // first.
                        LoadReport();
                        CreateBackgrounds();
                        CreateAdditionalPages();
                    }
                }
            }
            catch (Exception ex)
            {
                // Exceptions are traced rather than rethrown, and the finally block enables the
                // navigator again in every case.
                Helper.TraceException(ReportsOpcodes.WorkflowErrors, ex);
            }
            finally
            {
                SetDesignerActive(false);
            }

        }
        #endregion


        #region Toolfenster für IrwDrucken

        private void LoadToolSmartPart()
        {
            // Must run before LoadToolWindowConfig, which shows mSmartPartConfigTool in the tool
            // window it creates.
            mSmartPartConfigTool = SmartPartManager.AddNewSmartPart("Torderel.Irw.SystemComponents.IrwDruck.InternalShares.ConfigToolView", "Torderel.Irw.SystemComponents.IrwDruck.InternalShares.ConfigToolView", this);
        }

        /// <summary>
        /// Erzeugt das Toolfenster für die Konfiguration und zeigt darin das Konfigurations-SmartPart an.
        /// </summary>
        private void LoadToolWindowConfig()
        {
            mToolWindowConfig = m_WorkItemManager.GetWorkItem(this, "Torderel.Irw.SystemComponents.StandardUI.SimpleToolWindowWorkItem") as IToolWindowExplorerWorkItem;//werkelt sonst mit den gemeinsamen IToolWindowWorkItem
            // The tool window is created for m_IrwDruckSmartPart, so the preview smart part has to
            // exist first; the workspace key, its own host, the right-hand zone and the unpinned
            // start are fixed here.
            mToolWindowConfig.ToolWindowWorkspaceKey = "mTollWindowConfig";
            mToolWindowConfig.CreateOwnToolWindowHost = true;
            mToolWindowConfig.ToolWindowGroupStyle = ToolWindowGroupStyle.Normal;
            mToolWindowConfig.InitialToolWindowZoneLocation = ToolWindowZoneLocation.Right;
            mToolWindowConfig.IsToolWindowInitialPinned = false;
            mToolWindowConfig.CreateToolWindow(m_IrwDruckSmartPart);
            mToolWindowConfig.ToolWindow.Text = "Eigenschaften";
            mToolWindowConfig.ToolWindow.Show(mSmartPartConfigTool);
        }
        #endregion

        #region Report laden

        private IXPathNavigable GetReport(string href)
        {
            IXPathNavigable reportnavi = null;
            // Two parts load from the report server with the whole href; three parts load from the
            // report database as application, report type and name.
            var members = this.MakeHref(href);

            if (members.Length == 2)
            {
                reportnavi = this.ReportServer.GetReportNavigable(href);
            }
            else if (members.Length == 3)
            {
                reportnavi = this.LoadRDLDB(members[0], members[1], members[2]);
            }
            else
            {
                Guard.ArgumentMatchesCondition(false, "href has to be 'appname/reportname[/iname]'");
            }

            return reportnavi;
        }

        private string[] MakeHref(string href = null)
        {
            // An empty argument falls back to GetReportHRef, and null is returned when no href can
            // be found at all.
            if (string.IsNullOrEmpty(href))
            {
                href = GetReportHRef();
            }

            if (string.IsNullOrEmpty(href))
            {
                return null;
            }

            // Empty segments are dropped, so "App//Base/" gives two parts; any count other than 2
            // or 3 fails the guard.
            var members = href.Split(new char[] { '/' }, StringSplitOptions.RemoveEmptyEntries);
            Guard.ArgumentMatchesCondition(members.Length == 2 || members.Length == 3, "href has to be 'appname/reportname[/iname]'");
            return members;
        }

        /// <summary>
        /// Set after a designer session; once non-blank, it overrides the href in the job XML for
        /// every later load.
        /// </summary>
        private string m_TempHRef;
        private string GetReportHRef(XPathNavigator enginenavi = null)
        {
            // A designer-chosen href wins over the job XML. After that, Layout/ReportOrg text is
            // preferred over Layout/Report text, with null when neither exists and a guard failure
            // when no engine matches.
            if (!string.IsNullOrWhiteSpace(m_TempHRef))
            {
                return m_TempHRef;
            }

            if (enginenavi == null)
            {
                enginenavi = this.m_JobDefinition.Node.CreateNavigator().SelectSingleNode("Engines/Engine[contains(@JobType,'" + this.m_JobDefinition.Job + "')]");
            }

            Guard.ArgumentNotNull(enginenavi, "no Engine for href");

            var node = enginenavi.SelectSingleNode("Layout/ReportOrg/text()");
            if (node == null)
            {
                node = enginenavi.SelectSingleNode("Layout/Report/text()");
            }

            if (node == null)
            {
                return null;
            }

            var href = node.Value;
            return href;
        }
        private IXPathNavigable LoadRDLDB(string appl, string reporttyp, string name)
        {
            try
            {
                // Queries the report object service for a "Report" document of origin 'I' with the
                // given application, report type and name.
                var services = RdlReportObjektService;
                var serviceparam = services.CreateServiceParam();
                serviceparam.Anwendung = appl;
                serviceparam.Auswertungstyp = reporttyp;
                serviceparam.Dokumententyp = "Report";
                serviceparam.Herkunft = 'I';
                serviceparam.Name = name;
                var queryResult = services.Read(Context, serviceparam, false, true);
                // When the query finds nothing, null is returned and GetReport's callers treat the
                // report as missing.
                if (!queryResult.Any())
                {
                    return null;
                }
                // Only the first hit is used; its RDL text is loaded into an XmlDocumentEx bound
                // to the report server and the job Variablen.
                var rdl = queryResult[0].GetRdl("de-DE", 0,0,0);
                var xdoc = new XmlDocumentEx(this.ReportServer, this.JobDefinition.Variablen);
                xdoc.LoadXml(rdl);
                return xdoc;
            }
            catch (Exception ex)
            {
                // Any failure is traced and ends in null, the same result as no hit.
                Helper.TraceException(ReportsOpcodes.WorkflowErrors, ex);
            }

            return null;
        }



        public Metafile GetPage(int nr)
        {
            // Forwards to the preview view; the result is null when the smart part's platform
            // object is not an IIrwDruckView.
            var pw = (m_IrwDruckSmartPart as IWindow).PlatformObject as IIrwDruckView;
            if (pw == null)
            {
                return null;
            }

            return pw.GetPage(nr);
        }
        #endregion

        #region Private Members

        private IEnumerable<WorkItem> GetParents(WorkItem wib)
        {
            // Lazily yields the given work item first and then each Parent up to the root.
            while (wib != null)
            {
                yield return wib;
                wib = wib.Parent;
            }
        }
        #endregion
    }
}
