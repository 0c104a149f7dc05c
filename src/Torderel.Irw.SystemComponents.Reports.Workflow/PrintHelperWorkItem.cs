/*
 * Drives report output for a parent work item. When the run starts it creates a PrintNow work item
 * for previewing and, if configured, a property tool window with a PrintPropertyWorkItem; it then
 * handles the preview, print, export and pass-on commands. Preview requests go to the PrintNow
 * work item, sometimes inside a separate previewer view for multi-report documents. Every other
 * job type runs in DoJob on a copied job definition, through a fresh PrintWorkItem and a print
 * manager that the factory may create for that job. Before each child runs, state entries from the
 * source work item and then from this helper are copied into it, so this helper's values win; most
 * public members forward to the PrintNow work item and therefore need OnRunStarted to have run
 * first.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using System.Xml.XPath;

using Torderel.Framework.ActionModel;
using Torderel.Framework.Diagnostics;
using Torderel.Framework.EventModel;
using Torderel.Framework.Messages;
using Torderel.Framework.PresentationModel;
using Torderel.Framework.PresentationModel.SmartParts;
using Torderel.Framework.PresentationModel.ToolWindows;
using Torderel.Framework.PresentationModel.Workspaces;
using Torderel.Framework.ServiceModel;
using Torderel.Framework.StateModel;
using Torderel.Framework.WorkItemModel;

using Torderel.Irw.Kernel;
using Torderel.Irw.SystemComponents.AppFrame.Interface;
using Torderel.Irw.SystemComponents.Reports.Interface;
using Torderel.Irw.SystemComponents.Reports;
using Torderel.Irw.SystemComponents.Reports.Kernel;
using Torderel.Irw.SystemComponents.Reports.Presentation;
using Torderel.Irw.SystemComponents.Reports.PrintManager;
using Torderel.Irw.SystemComponents.StandardUI.Interface;
using PrintManagerClasses = Torderel.Irw.SystemComponents.Reports.PrintManager;
using Torderel.Framework.Windows.Controls;

namespace Torderel.Irw.SystemComponents.Reports.Workflow
{
    /// <summary>
    /// The ActionTarget and ActionStatus attributes on the methods below map command names to
    /// handlers: each status handler fills the CommandStatusQueryResult it is given, and each
    /// target carries out its command.
    /// </summary>
    [ActionContext("WorkItem")]
    [WorkItem( "Torderel.Irw.SystemComponents.Reports.PrintHelperWorkItem" )]
    public class PrintHelperWorkItem : WorkItemBase, IPrintHelperWorkItem, IPrintNowWorkItem, IPrintActionTarget, ISupportContextRefresh, ISupportBestandRefresh
    {
        /// <summary>
        /// Injected through WorkItemManager; every child work item (PrintNow, PrintWorkItem,
        /// property and tool window work items) is obtained through it.
        /// </summary>
        private IWorkItemManager m_WorkItemManager = null;
        private IProgrammEinstellungenService m_ProgrammEinstellungenService = null;
        private ISpecificEnvironmentService m_SpecificEnvironmentService = null;
        private IUseCaseLockingManager m_UseCaseLockingManager = null;
        private IWorkspace m_Workspace = null;
        private IMessageManager m_MessageManager = null;
        private IPrintManagerFactory m_PrintManagerFactory = null;
        private bool m_ShowAllMessagesModal = false;
        /// <summary>
        /// Starts as DefaultWorkspaceKey; CreatePreviewer may replace it with the previewer's own
        /// viewer workspace key, which the preview branch of DoJob then hands to the PrintNow work
        /// item.
        /// </summary>
        private string m_WorkspaceKey = null;
        /// <summary>
        /// Set once by CreatePrintProperties when a property workspace exists; while it is null the
        /// panel commands report inactive and OnPrintPropertyChanged does nothing.
        /// </summary>
        private WorkItemBase m_PrintPropertyWorkItem = null;
        /// <summary>
        /// Created in RunPrintHelper and cleared in OnTerminated; nearly every forwarding member
        /// dereferences it without a check, so they are only usable in between.
        /// </summary>
        private PrintNowWorkItem m_PrintNowWorkItem = null;
        /// <summary>
        /// Per-instance reentrancy flag for OnActionStatusPrint: set for the length of one status
        /// query and cleared in its finally block, so a nested query during that time returns
        /// without touching its result.
        /// </summary>
        private bool PrevendDoubleExec = false;
        /// <summary>
        /// Static, so it is shared by all instances: while one DoJob call is running, any further
        /// DoJob call on this or any other helper returns at once and does nothing.
        /// </summary>
        internal static bool s_PreventDoJobDoubleExec = false;
        /// <summary>
        /// Only set when CreatePreviewer finds more than one valid report under a "Reports" root;
        /// otherwise null, and the preview renders directly in the default workspace.
        /// </summary>
        private ISmartPart m_ReportPreviewerView = null;
        /// <summary>
        /// Optional hook called before a preview, before non-preview output, in DoExternalJob and
        /// in ShowLayoutUndDrucker; when it returns false, that operation stops without output.
        /// </summary>
        private JobPreProccessDelegate m_JobPreProccessDelegate = null;
        /// <summary>
        /// Optional hook called at the start of DoJob with the requested job type; returning false
        /// cancels the job before any print manager work.
        /// </summary>
        private PreDoJobDelegate m_PreDoJobDelegate = null;
        /// <summary>
        /// Optional hook called first in OnActionStatusPrint; if it leaves the result not
        /// executable, no further status logic runs for that command.
        /// </summary>
        private PreActionStatusDelegate m_PreActionStatus = null;
        /// <summary>
        /// When set, DoJob repeats output with a new PrintWorkItem for as long as this returns
        /// true, and it also enables StartLoop/EndLoop and the package calls for "Reports" roots.
        /// </summary>
        private RepeatJobDelegate m_RepeatJobDelegate = null;
        /// <summary>
        /// The tool window work item that hosts the property panel; it exists only if
        /// CreatePrintProperties built its own tool window, so the show/hide commands do nothing
        /// while it is null.
        /// </summary>
        private IToolWindowExplorerWorkItem m_ToolEigenschaftenWi = null;

        #region Properties

        /// <summary>
        /// A null injection is traced but still stored; RunPrintHelper and DoJob then fail on their
        /// first GetWorkItem call.
        /// </summary>
        [ServiceDependency(Type = typeof(IWorkItemManager))]
        public IWorkItemManager WorkItemManager 
        {
            get
            {
                return m_WorkItemManager;
            }
            set
            {
                if (value == null)
                {
                    Helper.TraceInfo(ReportsOPCodes.Common, "PrintTestWorkItem.WorkItemManager.Set: Null injected.");
                }
                m_WorkItemManager = value;
            }
        }

        /// <summary>
        /// Read by Idle_SetPDFProfileName to get the user's stored PDF selection.
        /// </summary>
        [ServiceDependency(Type = typeof(IProgrammEinstellungenService))]
        public IProgrammEinstellungenService ProgrammEinstellungenService
        {
           get
           {
               return m_ProgrammEinstellungenService;
           }
           set
           {
                m_ProgrammEinstellungenService = value;
           }
        }

        #region SpecificEnvironmentService
        /// <summary>
        /// SpecificEnvironmentService
        /// </summary>
        [ServiceDependency(Type = typeof(ISpecificEnvironmentService))]
        public ISpecificEnvironmentService SpecificEnvironmentService
        {
            get
            {
                return m_SpecificEnvironmentService;
            }
            set { m_SpecificEnvironmentService = value; }
        }
        #endregion SpecificEnvironmentService

        /// <summary>
        /// Resolved lazily from Services on first use and cached; every command handler uses it for
        /// its IAM lock check.
        /// </summary>
        public IUseCaseLockingManager UseCaseLockingManager
        {
            get
            {
                if (m_UseCaseLockingManager == null)
                {
                    m_UseCaseLockingManager =  Services.Get<IUseCaseLockingManager>();
                }
                return m_UseCaseLockingManager;
            }
        }
        #endregion Properties
        

        #region Konstruktoren

        /// <summary>
        /// An empty PropertyWorkspace makes CreatePrintProperties build its own tool window, while
        /// null suppresses the property panel entirely; PreviewHideClose starts false so the
        /// preview keeps the HideClose state computed in DoJob.
        /// </summary>
        [Torderel.Framework.ObjectBuilder.InjectionConstructor]
        public PrintHelperWorkItem()
        {
            PropertyWorkspace = "";
            AllowPackagePrint = true;
            PreviewHideClose = false;
        }

        /// <summary>
        /// Returns the base MessageManager whenever it is non-null; only otherwise does it resolve
        /// one from Services, caching that for later calls.
        /// </summary>
        private IMessageManager MessageManager
        {
            get
            {
                if (base.MessageManager != null)
                {
                    return base.MessageManager;
                }
                if (m_MessageManager == null)
                {
                    m_MessageManager = Services.Get<IMessageManager>();
                }
                return m_MessageManager;
            }
        }

        /// <summary>
        /// Lazily resolved; DoJob and BeforePopup go through this property, while
        /// OnActionStatusPrint reads the backing field directly.
        /// </summary>
        public IPrintManagerFactory PrintManagerFactory
        {
            get
            {
                if (m_PrintManagerFactory == null)
                {
                    m_PrintManagerFactory = Services.Get<IPrintManagerFactory>();
                }
                return m_PrintManagerFactory;
            }
        }

        public bool ShowAllMessagesModal
        {
            get
            {
                return m_ShowAllMessagesModal;
            }
            set
            {
                m_ShowAllMessagesModal = value;
            }
        }

        /// <summary>
        /// When true, the preview branch of DoJob does not add AusgabeSteuerungArgabeParameter to
        /// the PrintNow job sub flags.
        /// </summary>
        public bool NoAusgabesteuerung { get; set; }

        #endregion Konstruktoren

        #region IWorkItem Member

        #region IDispose

        protected override void Dispose(bool disposing)
        {
            base.Dispose(disposing);
        }

        #endregion IDispose

        #region IWorkItem-Methoden

        /// <summary>
        /// All setup in RunPrintHelper happens here, so command handlers and forwarding members
        /// depend on the run having started.
        /// </summary>
        protected override void OnRunStarted()
        {
            base.OnRunStarted();
            RunPrintHelper();
        }

        /// <summary>
        /// Detaches the CleanJobNotify handler attached in RunPrintHelper so the PrintNow work item
        /// stops calling RemoveDSDocs on this helper, then drops the reference.
        /// </summary>
        protected override void OnTerminated()
        {

            Helper.TraceInfo(ReportsOPCodes.Common, "PrintHelperWorkItem: OnTerminated");
            m_PrintNowWorkItem.CleanJobNotify -= new EventHandler<Framework.EventModel.DataEventArgs<JobDefinition>>(PrintNowWorkItem_CleanJobNotify); 
          
            m_PrintNowWorkItem = null;
            base.OnTerminated();
        }

      


        /// <summary>
        /// Initialisiert und startet den PrintNowWorkitem. 
        /// </summary>
        private void RunPrintHelper()
        {
            // Without an assigned context, the Clone() of the main context is used; DoJob,
            // DoExternalJob and ShowLayoutUndDrucker apply the same fallback.
            if (Context == null)
                Context = (Context)Services.Get<IMainContextManager>().MainContext.Clone();
  
            Helper.TraceInfo(ReportsOPCodes.Common, "PrintHelperWorkItem: RunPrintHelper");

            // The default workspace key must be non-empty and must resolve to an existing
            // workspace; either failure throws before any child work item is created.
            if( DefaultWorkspaceKey.Length == 0 )
                throw new DefaultWorkspaceKeyEmptyException( "RunPrintNowWorkItem" );
            
            m_WorkspaceKey = DefaultWorkspaceKey;          
            m_Workspace = Workspaces.Get( m_WorkspaceKey );
            if ( m_Workspace == null )
                throw new DefaultWorkspaceKeyNotExistsException();

            // The PrintNow work item starts in preview mode, and after every non-preview job DoJob
            // resets it to preview; it shares this helper's Context object.
            m_PrintNowWorkItem = (PrintNowWorkItem)m_WorkItemManager.GetWorkItem(this, "Torderel.Irw.SystemComponents.Reports.PrintNowWorkItem");
            m_PrintNowWorkItem.Job = JobTypes.JobPreview;
            m_PrintNowWorkItem.CleanJobNotify += new EventHandler<Framework.EventModel.DataEventArgs<JobDefinition>>(PrintNowWorkItem_CleanJobNotify); 
            
            m_PrintNowWorkItem.Context = Context;        

            // If a shell manager is available, command states are queried against this helper and
            // the main popup update is requested, so the menu reflects the status handlers below.
            IShellManager shellmanager = Services.Get<IShellManager>();
            if( shellmanager != null )
            {
                ActionManager.QueryStatus(this);
                shellmanager.PublishRequestUpdateMainPopUpEvent();
            }
            
            // The property panel is built now, but the PDF menu label is only set once the
            // application becomes idle.
            CreatePrintProperties();
            Start_SetPDFProfileName();
        }

        private void Start_SetPDFProfileName()
        {
            // The label is computed in Idle_SetPDFProfileName on the next idle pass, not during
            // startup.
            System.Windows.Forms.Application.Idle += new EventHandler(Idle_SetPDFProfileName);
        }

        private void Idle_SetPDFProfileName(object sender, EventArgs e)
        {
            // The handler removes itself before doing any work, so each subscription runs only
            // once; any error while reading the setting is traced and otherwise ignored.
            System.Windows.Forms.Application.Idle -= new EventHandler(Idle_SetPDFProfileName);
            System.Windows.Forms.Application.Idle -= new EventHandler(Idle_SetPDFProfileName);
            try
            {
                using (TimerHelper th = new TimerHelper("Idle_SetPDFProfileName"))
                {
                    #region lesen und setzen
                    // Reads the stored user option and maps its PDF selection id to a display text
                    // through PrintManagerPC before applying it as the menu label.
                    Torderel.Irw.SystemComponents.Common.DataAccessIndependent.Interface.OptionenAusgebenUserSettings optiAusgeben = ProgrammEinstellungenService.GetUserSettings<Torderel.Irw.SystemComponents.Common.DataAccessIndependent.Interface.OptionenAusgebenUserSettings>("Torderel.Irw.BusinessComponents.Common.ProgrammEinstellungen.OptionSettingAusgeben");

                    SetPDFParamsetName(Torderel.Irw.SystemComponents.Reports.PrintManager.PrintManagerPC.PDFGetParamDisplayFromID(optiAusgeben.BtnPdfAuswahlId));
                    #endregion
                }
            }
            catch (Exception ex)
            {
                Helper.TraceException(ReportsOPCodes.Workflow, ex);
            }
        }

        /// <summary>
        /// Sets the ExportPDF command text: an empty or blank name falls back to a fixed default
        /// label, and a name not ending in "." gets "..." appended, so "Export" becomes "Export..."
        /// while "Export." stays as it is.
        /// </summary>
        private void SetPDFParamsetName(string pdfparamsetname)
        {
            if (string.IsNullOrWhiteSpace(pdfparamsetname))
            {
                pdfparamsetname = "SkyPDF Pro Driver (*.pdf)";
            }

            // Looked up under the root work item; the text is written only when the presentation
            // exists and its text actually differs.
            IPresentation p = PresentationManager.GetPresentation("Torderel.Irw.Common.Report.ExportPDF", RootWorkItem);

            if( !pdfparamsetname.EndsWith(".") )
                pdfparamsetname += "...";

            if ( p != null && !string.IsNullOrWhiteSpace(pdfparamsetname) && p.Text != pdfparamsetname)
            {
                p.Text = pdfparamsetname;
            }
        }


        /// <summary>
        /// Runs on the UI thread whenever print properties change and relabels the PDF command from
        /// the property work item's print manager; errors are only traced.
        /// </summary>
        [EventSubscription("topic://Torderel.Irw.SystemComponents.Reports.PrintPropertyChanged", ThreadOption.UserInterface)]
        public void OnPrintPropertyChanged(object sender, EventArgs e)
        {
            try
            {
                if (m_PrintPropertyWorkItem != null)
                {
                    IJobDefinition jd = ((PrintPropertyWorkItem)m_PrintPropertyWorkItem).JobDefinition;
                    if (jd.PrintManager != null)
                    {
                        SetPDFParamsetName(jd.PrintManager.PdfParamSetName);
                    }
                }
            }
            catch (Exception ex)
            {
                Helper.TraceException(ReportsOPCodes.Workflow, ex);
            }
        }

        /// <summary>
        /// Only validates the argument; a context change triggers no refresh in this helper.
        /// </summary>
        public void RefreshBecauseOfContextChanged(Torderel.Irw.Kernel.ContextChangeInfo contextChangeInfo)
        {
            Guard.ArgumentNotNull(contextChangeInfo, "contextChangeInfo");
        }
        /// <summary>
        /// Only validates the argument; a Bestand change triggers no refresh in this helper.
        /// </summary>
        public void RefreshBecauseOfBestandChanged(Torderel.Irw.Kernel.RefreshInfo refreshInfo)
        {
            Guard.ArgumentNotNull(refreshInfo, "refreshInfo");
        }

        #region Actions

        /// <summary>
        /// The three popup handlers share BeforePopup: before a submenu opens, the installed output
        /// tools are determined again and command states are re-queried against this helper.
        /// </summary>
        [ActionTarget( "File.WindowContentExport" ) ]
        public void OnActionMenuPopUpWindowContentExport()
        {
            BeforePopup();
        }

        [ActionTarget( "File.WindowContent" ) ]
        public void OnActionMenuPopUpWindowContent()
        {
            BeforePopup();
        }

        [ActionTarget( "File.PassOn" ) ]
        public void OnActionMenuPopUpPassOn()
        {
            BeforePopup();
        }

        void BeforePopup()
        {
            PrintManagerFactory.DetermineInstalledTools();
            ActionManager.QueryStatus(this);
        }

        /// <summary>
        /// One status handler serves every output command; the command is identified by
        /// result.CommandName.
        /// </summary>
        [ActionStatus("Torderel.Irw.Common.Report.ReportPassToStarWriter")]
        [ActionStatus("Torderel.Irw.Common.Report.ExportExcel")]
        [ActionStatus("Torderel.Irw.Common.Report.PassToStarWriter")]
        [ActionStatus("Torderel.Irw.Common.Report.PassToExcel")]
        [ActionStatus("Torderel.Irw.Common.Report.ExportRTF")]        
        [ActionStatus( "Torderel.Irw.Common.Report.PassToWord" ) ]
        [ActionStatus("Torderel.Irw.Common.Report.Email")]
        [ActionStatus("Torderel.Irw.Common.Report.ExportTxt")]
        [ActionStatus("Torderel.Irw.Common.Report.ExportDokOrg")]
        [ActionStatus("Torderel.Irw.Common.Report.ExportBelegverwaltung")]
        [ActionStatus("Torderel.Irw.Common.Report.ExportAusgabekorb")]
        [ActionStatus( "Torderel.Irw.Common.Report.ExportPDFOnline" )]
        [ActionStatus("File.Print")]
        [ActionStatus("File.Preview")]
        [ActionStatus("Torderel.Irw.Common.Report.ExportPDF")]
        public void OnActionStatusPrint( CommandStatusQueryResult result )
        {
            // A terminated helper or a missing context leaves the result exactly as the caller
            // supplied it.
            if (Status == WorkItemStatus.Terminated || Context == null)
                return;
			
            if (PrevendDoubleExec == true)
                return;
			
            // The flag is cleared in finally, so early returns and exceptions inside the try block
            // still re-enable status queries.
            PrevendDoubleExec = true;

            try
            {

                Guard.ArgumentNotNull(result, "result is null");

                // The caller's hook sees the PrintNow work item and the result first and can veto
                // the command by marking it not executable.
                if (m_PreActionStatus != null)
                {
                    m_PreActionStatus(m_PrintNowWorkItem, result);
                    if (!result.Executable)
                        return;
                }

                // While a PrintWorkItem is active, it alone decides the status; the IAM lock and
                // visibility rules below apply only when none is active.
                PrintWorkItem pwi = PrintWorkItem.FindActivePrintworkItem(this);
                if (pwi != null)
                {
                    pwi.OnActionStatusPrint(result);
                }
                else
                {
                    //IAM-Lock beachten
                    UseCaseLockingManager.VerifyIAMLock(result.CommandName, Context, result);

                    // Uses the backing field, so nothing is resolved here: until BeforePopup or
                    // DoJob has read PrintManagerFactory, status handling ends at this point after
                    // the IAM lock check.
                    if (m_PrintManagerFactory == null)
                        return;
                    // The factory sets the base status for pass-to and export commands; the lines
                    // below only adjust visibility.
                    PrintWorkItem.OnActionStatus4PassTo(m_PrintManagerFactory, result);
                    if (m_PrintNowWorkItem != null)
                    {
                        // Visibility rules: for the applications "fibu" and "kost",
                        // ExportBelegverwaltung is visible only while the report server flag
                        // isBelegverwaltungActive is true, and ExportPDFOnline only while it is
                        // false; for any other or empty application, ExportPDFOnline is hidden.
                        if (!string.IsNullOrWhiteSpace(m_PrintNowWorkItem.ReportApplication))
                        {
                            if (m_PrintNowWorkItem.ReportApplication.ToLower() == "fibu" || m_PrintNowWorkItem.ReportApplication.ToLower() == "kost")
                            {
                                bool belegverwaltungActive = m_PrintNowWorkItem.ReportServer.GetConfigValue<bool>("isBelegverwaltungActive");
                                //PKMS - Belegverwaltung vs Online bearbeiten
                                if (result.CommandName == "Torderel.Irw.Common.Report.ExportBelegverwaltung")
                                {
                                    result.Visible = belegverwaltungActive;
                                }
                                else if (result.CommandName == "Torderel.Irw.Common.Report.ExportPDFOnline")
                                {
                                    result.Visible = !belegverwaltungActive;
                                }
                            }
                            else
                            {
                                if (result.CommandName == "Torderel.Irw.Common.Report.ExportPDFOnline")
                                {
                                    result.Visible = false;
                                }
                            }
                        }
                        else
                        {
                            if (result.CommandName == "Torderel.Irw.Common.Report.ExportPDFOnline")
                            {
                                result.Visible = false;
                            }
                        }
                    }


                }

            }
            finally
            {
                PrevendDoubleExec = false;
            }

        }

        /// <summary>
        /// Every output target follows the same pattern: ignore the call when terminated or without
        /// context, verify the IAM lock for its command name (which throws when locked), then run
        /// DoJob with the matching job type.
        /// </summary>
        [ActionTarget( "File.Preview" ) ]
        public void DoPreview()
        {
			if (Status == WorkItemStatus.Terminated || Context == null)
                return;

            UseCaseLockingManager.VerifyIAMLockWithException("File.Preview", Context);
            
            DoJob(JobTypes.JobPreview);
        }

        [ActionTarget( "File.Print" ) ]
        public void DoPrint()
        {
			if (Status == WorkItemStatus.Terminated || Context == null)
                return;

            UseCaseLockingManager.VerifyIAMLockWithException("File.Print", Context);
            DoJob(JobTypes.JobPrint);
        }

        [ActionTarget( "Torderel.Irw.Common.Report.ExportPDF" ) ]
        public void DoExportPDF()
        {
			if (Status == WorkItemStatus.Terminated || Context == null)
                return;
            
            UseCaseLockingManager.VerifyIAMLockWithException("Torderel.Irw.Common.Report.ExportPDF", Context);
            DoJob(JobTypes.JobExportPDF);
        }

        [ActionTarget( "Torderel.Irw.Common.Report.ExportAusgabekorb" ) ]
        public void DoExportAusgabekorb()
        {
			if (Status == WorkItemStatus.Terminated || Context == null)
                return;
            
            UseCaseLockingManager.VerifyIAMLockWithException("Torderel.Irw.Common.Report.ExportAusgabekorb", Context);
            DoJob(JobTypes.JobExportAusgabekorb);
        }

        [ActionTarget( "Torderel.Irw.Common.Report.PassToWord" ) ]
        public void DoPassToWord()
        {
			if (Status == WorkItemStatus.Terminated || Context == null)
                return;

            UseCaseLockingManager.VerifyIAMLockWithException("Torderel.Irw.Common.Report.PassToWord", Context);
            DoJob(JobTypes.JobExportWord);
        }

        /// <summary>
        /// Both command names land here, but the lock is always verified under the
        /// ReportPassToStarWriter name.
        /// </summary>
        [ActionTarget( "Torderel.Irw.Common.Report.PassToStarWriter" ) ]
        [ActionTarget("Torderel.Irw.Common.Report.ReportPassToStarWriter")] //Redundant
        public void DoPassToStarWriter()
        {
			if (Status == WorkItemStatus.Terminated || Context == null)
                return;

            UseCaseLockingManager.VerifyIAMLockWithException("Torderel.Irw.Common.Report.ReportPassToStarWriter", Context);
            DoJob(JobTypes.JobExportStarWriter);
        }

        [ActionTarget("Torderel.Irw.Common.Report.ExportRTF")]
        public void DoExportRTF()
        {
			if (Status == WorkItemStatus.Terminated || Context == null)
                return;

            UseCaseLockingManager.VerifyIAMLockWithException("Torderel.Irw.Common.Report.ExportRTF", Context);
            DoJob(JobTypes.JobExportRTF);
        }

        [ActionTarget("Torderel.Irw.Common.Report.ExportTxt")]
        public void DoExportTxt()
        {
			if (Status == WorkItemStatus.Terminated || Context == null)
                return;

            UseCaseLockingManager.VerifyIAMLockWithException("Torderel.Irw.Common.Report.ExportTxt", Context);
            DoJob(JobTypes.JobExportTxt);
        }

        [ActionTarget("Torderel.Irw.Common.Report.ExportDokOrg")]
        public void DoExportDokOrg()
        {
			if (Status == WorkItemStatus.Terminated || Context == null)
                return;

            UseCaseLockingManager.VerifyIAMLockWithException("Torderel.Irw.Common.Report.ExportDokOrg", Context);
            DoJob(JobTypes.JobExportDokOrg);
        }

        [ActionTarget("Torderel.Irw.Common.Report.ExportBelegverwaltung")]
        public void DoExportBelegverwaltung()
        {
			if (Status == WorkItemStatus.Terminated || Context == null)
                return;

            UseCaseLockingManager.VerifyIAMLockWithException("Torderel.Irw.Common.Report.ExportBelegverwaltung", Context);
            DoJob(Torderel.Irw.SystemComponents.Reports.Interface.JobTypes.JobExportBelegverwaltung);
        }

        [ActionTarget("Torderel.Irw.Common.Report.Email")]
        public void DoExportEmail()
        {
			if (Status == WorkItemStatus.Terminated || Context == null)
                return;

            UseCaseLockingManager.VerifyIAMLockWithException("Torderel.Irw.Common.Report.Email", Context);
            DoJob(JobTypes.JobEmail);
        }

        /// <summary>
        /// ExportExcel maps to JobExportExcel, while PassToExcel below maps to JobExportExcelFile.
        /// </summary>
        [ActionTarget("Torderel.Irw.Common.Report.ExportExcel")]
        public void DoExportXLS()
        {
			if (Status == WorkItemStatus.Terminated || Context == null)
                return;

            UseCaseLockingManager.VerifyIAMLockWithException("Torderel.Irw.Common.Report.ExportExcel", Context);
            DoJob(JobTypes.JobExportExcel);
        }

        [ActionTarget("Torderel.Irw.Common.Report.PassToExcel")]
        public void DoExportExcel()
        {
			if (Status == WorkItemStatus.Terminated || Context == null)
                return;

            UseCaseLockingManager.VerifyIAMLockWithException("Torderel.Irw.Common.Report.PassToExcel", Context);
            DoJob(JobTypes.JobExportExcelFile);
        }

        [ActionTarget("Torderel.Irw.Common.Report.ExportPDFOnline")]
        public void DoPdfOnline()
        {
			if (Status == WorkItemStatus.Terminated || Context == null)
                return;

            UseCaseLockingManager.VerifyIAMLockWithException("Torderel.Irw.Common.Report.ExportPDFOnline", Context);
            DoJob(JobTypes.JobExportPDFOnline);
        }

        #endregion Actions

        /// <summary>
        /// Startet die Datenausgabe. Instanziiert den entsprechenden PrintManager. Startet die Ausgabe-Schleife, indem folgende Methoden aufgerufen werden:
        /// - StartPrintJob
        /// - StartPackage,
        /// - Ggf. Reportparameter-Dialog,
        /// - PrintEngine,
        /// - StartAfterConvert.Schleife wird verlassen, wenn die Datenmenge(bzw. Datensatz) leer ist. EndPackage am PrintManager wird  aufgerufen
        /// - EndPrintJob am PrintManager
        /// Anschließend werden die dem PrintManager hinzugefügten Datensätze wieder entfernt.        
        /// Unabhängig vom erfolgreichen oder fehlerhaften Verlauf der vorstehend beschriebenen Vorgänge
        /// werden PrintWorkItem beendet (Methode Termminate).
        /// </summary>
        /// <param name="jobtype">String-Konstante der Seite: Druck, Vorschau, Export nach Excel, RTF</param>
        public void DoJob(JobTypes jobtype) 
        {
            // Because the flag is reset in the finally block, every early return inside the try
            // block also releases it for the next call.
            if (s_PreventDoJobDoubleExec == true)
                return;

            s_PreventDoJobDoubleExec = true;
            try
            {
                #region Vorbereitungen treffen

                // JobDefinition is the PrintNow work item's definition; the requested job type is
                // recorded in its Variablen before the caller's veto hook runs.
                Guard.ArgumentNotNull(JobDefinition, "JobDefinition1");
                JobDefinition.Variablen["JobType"] = jobtype;

                if (m_PreDoJobDelegate != null)
                {
                    if (!m_PreDoJobDelegate(jobtype))
                        return;
                }

                // Without a print manager on the job definition, the job ends silently with no
                // message.
                if (JobDefinition.PrintManager == null)
                {
                    return;
                }

                if (Context == null)
                    Context = (Context)Services.Get<IMainContextManager>().MainContext.Clone();

                Guard.ArgumentNotNull(m_PrintNowWorkItem, "m_PrintNowWorkItem1");
                m_PrintNowWorkItem.Context = Context;

                // The property work item receives the current job definition in its state so that
                // it edits the same definition used for output.
                if (m_PrintPropertyWorkItem != null) 
                {
                    m_PrintPropertyWorkItem.State["Torderel.Irw.SystemComponents.Reports.JobDefinition"] = JobDefinition;
                }

                JobDefinition.Job = jobtype;
                #endregion

                #region Vorschau
                // Preview is handled entirely by the PrintNow work item and returns at the end of
                // this block; the PrintWorkItem path below is for all other job types.
                if (jobtype == JobTypes.JobPreview)
                {
                    bool isNew = false;

                    m_PrintNowWorkItem.Context = Context;
                    // Preview always asks the PrintNow work item to refresh from print options;
                    // the output-parameter flag is added only when NoAusgabesteuerung is false.
                    m_PrintNowWorkItem.JobSub |= JobSubTypes.RefreshFromPrintOptions;
                    //Ausgabeparameter
                    if (!NoAusgabesteuerung)
                    {
                        m_PrintNowWorkItem.JobSub |= JobSubTypes.AusgabeSteuerungArgabeParameter;
                    }
                    //Hier sind extern Koppelparameter setzbar; zum Bsp.; das PrintNow über DoRefresh einmal geschlossen werden soll, 
                    //hier muss das Programmierdelegate gesetzt werden
                    if( m_JobPreProccessDelegate != null )
                    {
                        // The hook may prepare or veto the preview; only when it runs is IsNew
                        // read, so without a hook an already started PrintNow work item is always
                        // refreshed, not run again.
                        if( !m_JobPreProccessDelegate(m_PrintNowWorkItem) )
                            return;

                        isNew = m_PrintNowWorkItem.IsNew;
                    }
                
                    // HideClose rules: with no previewer the flag is set; with a previewer it is
                    // set only when the job definition contains an IrwDruckWorkItem component,
                    // which also removes the previewer's close button; afterwards a true
                    // PreviewHideClose clears it regardless.
                    CreatePreviewer();
                    if ( m_ReportPreviewerView == null )
                    {
                        m_PrintNowWorkItem.JobSub |= JobSubTypes.HideClose;
                    }
                    else
                    {
                        XPathNodeIterator childs = m_PrintNowWorkItem.JobDefinition.Node.CreateNavigator().Select(".//Component[@Name='Torderel.Irw.SystemComponents.IrwDruck.IrwDruckWorkItem']");
                        if (childs.Count == 0)
                            m_PrintNowWorkItem.JobSub &= ~JobSubTypes.HideClose;
                        else
                        {
                            m_PrintNowWorkItem.JobSub |= JobSubTypes.HideClose;
                            ((IReportPreviewer)((IWindow)m_ReportPreviewerView).PlatformObject).NoClosebutton = true;
                        }
                    }

                    //PrintHelper Extension on IrwDruck: PreviewHideClose   standardmäßig auf false
                    if( PreviewHideClose )
                        m_PrintNowWorkItem.JobSub &= ~JobSubTypes.HideClose;


                    //IDS state übergeben
                    State workitem = (m_PrintNowWorkItem.WorkItem == null ? Parent.State : m_PrintNowWorkItem.WorkItem.State);
                    // The source work item's state is copied first and this helper's state second,
                    // so this helper's value wins for any shared key; null values are skipped and
                    // never overwrite an existing entry.
                    foreach (string key in workitem)
                    {
                        if (workitem[key] != null)
                            m_PrintNowWorkItem.State[key] = workitem[key];
                    }

                    //PrintHelper state übergeben
                    foreach (string key in State)
                    {
                        if (State[key] != null)
                            m_PrintNowWorkItem.State[key] = State[key];
                    }

                    // When a previewer was created, this is the previewer's viewer workspace, so
                    // the PrintNow output appears inside it.
                    m_PrintNowWorkItem.DefaultWorkspaceKey = m_WorkspaceKey;
                    // The print manager must know the current documents before the PrintNow work
                    // item runs or refreshes.
                    RefreshDSDocs();

                    // A started PrintNow work item is refreshed in place; a new or not yet started
                    // one is run.
                    if (!isNew && m_PrintNowWorkItem.IsRunStarted)
                    {
                        m_PrintNowWorkItem.Refresh();
                    }  
                    else
                    {
                        m_PrintNowWorkItem.Run();
                    }

                    // Closes the preview if no PrintWorkItem remains running under it.
                    DestroyEvtlPWI();
                    
                    return;
                }
                #endregion


                /** ownerform im workspace holen */
                IWin32Window activeTopWindow = null;
                JobDefinition jd = null;
                PrintWorkItem printwi = null;
                IPrintManager localprintmanager = null;
                IPrintManager printmanager = null;
                bool isReports = false;

                #region ActiveMDIChild holen
               
                try
                {
                    // The hook also runs for non-preview jobs; returning false ends the job before
                    // a PrintWorkItem is created.
                    if (m_JobPreProccessDelegate != null)
                    {
                        if (!m_JobPreProccessDelegate(m_PrintNowWorkItem))
                            return;
                    }

                    // Output works on a copy so that the PrintNow definition used by the preview
                    // is not changed; only the job type and message manager differ from the
                    // source.
                    jd = new JobDefinition();
                    Guard.ArgumentNotNull(JobDefinition, "JobDefinition2");
                    jd.Copy(JobDefinition);
                    jd.Job = jobtype;

                    jd.MessageManager = MessageManager; //übersteuert die Vorbelegung Context.MessageCollection
                    // These flags only make sense for the preview and are cleared on the copy so
                    // that they do not affect printing or export.
                    jd.JobSub &= ~(JobSubTypes.RefreshFromPrintOptions | JobSubTypes.AusgabeSteuerungArgabeParameter | JobSubTypes.HideClose);

                    Guard.ArgumentNotNull(m_WorkItemManager, "m_WorkItemManager");
                    // The first PrintWorkItem shows all messages modally; repeated ones created in
                    // the loop below do not.
                    printwi = (PrintWorkItem)m_WorkItemManager.GetWorkItem(this, "Torderel.Irw.SystemComponents.Reports.PrintWorkItem");
                    printwi.ShowAllMessagesModal = true;
                    printwi.DefaultWorkspaceKey = DefaultWorkspaceKey;
                    printwi.Context = Context;
                    State stateCopy = (m_PrintNowWorkItem.WorkItem == null ? Parent.State : m_PrintNowWorkItem.WorkItem.State);
                    foreach (string key in stateCopy)
                    {
                        if (stateCopy[key] != null)
                            printwi.State[key] = stateCopy[key];
                    }

                    State thisCopy = State;
                    foreach (string key in thisCopy)
                    {
                        if (thisCopy[key] != null)
                            printwi.State[key] = thisCopy[key];
                    }

                    // An owner window is required, and it is later passed to the print manager as
                    // the parent of the export file dialog.
                    activeTopWindow = Helper.GetActiveTopWindow(m_Workspace);
                    Guard.ArgumentNotNull(activeTopWindow, "activWindow");
                }
                catch (NullReferenceException ex)
                {
                    // Each stage wraps a NullReferenceException in an IrwException with code
                    // REW04957 and its own stage text, which tells where output failed.
                    throw new IrwException("REW04957", "Fehler beim Fensterinhalt ausgeben (Init)", Framework.Diagnostics.ExceptionMessagePriority.High, ex);
                }
                #endregion

                try
                {
                    #region Spezielle Behandlung bei Export-Typen
                    // The test uses the text of the job type name: only names starting with
                    // "Export" or "PassTo" qualify. Outside the "kommunal" application, message
                    // 22023 is shown for every non-PDF type, and for a PDF type only when its
                    // print manager has PDF security disabled and the job is not
                    // JobExportPDFOnline.
                    if ((jobtype.ToString().StartsWith("Export")) || (jobtype.ToString().StartsWith("PassTo")))
                    {
                        IPrintManagerBase printmanagerBase = jd.PrintManager as IPrintManagerBase;
                        if (!JobDefinition.Application.Equals("kommunal", StringComparison.InvariantCultureIgnoreCase))
                        {
                            if ((!jobtype.ToString().Contains("PDF")) || (printmanagerBase != null && !printmanagerBase.PDFSecurityEnabled && jobtype != JobTypes.JobExportPDFOnline))
                            {
                                IMessageCollection printsecurity = MessageManager.CreateMessageCollection();
                                IMessageObject secmsg = MessageManager.GetMessageObject("22023");
                                printsecurity.Add(secmsg);
                                MessageManager.Show(printsecurity);
                            }
                        }
                    }
                    #endregion

                    #region PrintManager erzeugen
                    // The original manager is kept so that it can be put back after the job; if
                    // the factory creates a new one and it comes back null, the job ends without
                    // output.
                    localprintmanager = jd.PrintManager;
                    if ((PrintManagerFactory.IsCreateNecessary(jd.Job, localprintmanager)))
                    {
                        jd.PrintManager = PrintManagerFactory.Create(jd.Job, jd);

                        if (jd.PrintManager == null)
                        {
                            return;
                        }
                        jd.PrintManager.StartManager();
                    }
                    else
                    {
                        // Nulling this marks that no manager was replaced, so the cleanup below
                        // has nothing to restore.
                        localprintmanager = null;
                    }
                    jd.PrintManager.ActivWindowForExportFileDialog = activeTopWindow;
                    jd.PrintManager.Settings.SeparateLoopDocs = true;
                    #endregion

                    #region geschachteltem Dokument zur Ausgabe von IDS-Gruppierungsdokument
                    // A "Reports" root registers each "Report" child as its own document; any
                    // other root is registered as one document, and the cleanup later removes the
                    // same set.
                    isReports = (jd.Node.CreateNavigator().Name == "Reports");
                    if (isReports)
                    {
                        foreach (XPathNavigatorEx navi in jd.Node.CreateNavigator().SelectChildren("Report", ""))
                        {
                            jd.PrintManager.AddDoc(navi);
                        }
                    }
                    else
                        jd.PrintManager.AddDoc(jd.Node.CreateNavigator());
                    #endregion
                }
                catch (NullReferenceException ex)
                {
                    throw new IrwException("REW04957", "Fehler beim Fensterinhalt ausgeben (Start der Ausgabe)", Framework.Diagnostics.ExceptionMessagePriority.High, ex);
                }

                #region Standard-Ausgabe
                try
                {
                    // StartJob and StartOriginalDuplicate(jd, 0) are paired with
                    // EndOriginalDuplicate and EndJob after the loop.
                    jd.PrintManager.StartJob(jd);
                    jd.PrintManager.StartOriginalDuplicate(jd, 0);
                    bool manualPrintAbort = false;

                    // StartPackage runs only for a single report or when repeating is enabled; a
                    // false result counts as a manual abort, and then no PrintWorkItem runs.
                    if (!isReports || (m_RepeatJobDelegate != null))
                        manualPrintAbort = !jd.PrintManager.StartPackage(jd);

                    printmanager = null;

                    if (!manualPrintAbort)//ParamDialogAbort
                    {
                        printwi.JobDefinition = jd;

                        printwi.WorkItemResult = WorkItemResult.Active;

                        bool firstTime = true;
                        // The loop-level calls and the collected loop messages are used only when
                        // a repeat delegate is set.
                        printmanager = m_RepeatJobDelegate != null ? jd.PrintManager : null;
                        try
                        {
                            if (printmanager != null)
                                printmanager.StartLoop(printwi.JobDefinition);

                            printwi.WorkItemResult = WorkItemResult.Active;

                            // Without a repeat delegate this runs once. With one, for example a
                            // delegate answering true, true, false, runs 1 and 2 execute, and in
                            // the third pass a new PrintWorkItem is created but the delegate stops
                            // the loop before it runs.
                            while (printwi.WorkItemResult == WorkItemResult.Active)
                            {
                                if ((!firstTime) && (m_RepeatJobDelegate == null))
                                {
                                    break;
                                }

                                // Each repeat terminates the previous PrintWorkItem, builds a
                                // fresh one on the same job definition and asks the delegate
                                // before copying state into it.
                                if (!firstTime)
                                {
                                    printwi.Terminate();
                                    printwi = (PrintWorkItem)m_WorkItemManager.GetWorkItem(this, "Torderel.Irw.SystemComponents.Reports.PrintWorkItem");
                                    printwi.ShowAllMessagesModal = false;
                                    printwi.DefaultWorkspaceKey = DefaultWorkspaceKey;
                                    printwi.Context = Context;
                                    printwi.JobDefinition = jd;

                                    if ((m_RepeatJobDelegate != null) && (!m_RepeatJobDelegate(printwi)))
                                    {
                                        break;
                                    }
                                    State stateCopyTmp = (m_PrintNowWorkItem.WorkItem == null ? Parent.State : m_PrintNowWorkItem.WorkItem.State);
                                    foreach (string key in stateCopyTmp)
                                    {
                                        if (stateCopyTmp[key] != null)
                                            printwi.State[key] = stateCopyTmp[key];
                                    }

                                    State thisCopyTmp = State;
                                    foreach (string key in thisCopyTmp)
                                    {
                                        if (thisCopyTmp[key] != null)
                                            printwi.State[key] = thisCopyTmp[key];
                                    }
                                }
                                else
                                {
                                    // On the first pass the delegate may still cancel; jd is then
                                    // taken back from the PrintWorkItem in case the delegate
                                    // replaced its definition.
                                    if ((m_RepeatJobDelegate != null) && (!m_RepeatJobDelegate(printwi)))
                                    {
                                        break;
                                    }
                                    jd = (JobDefinition)printwi.JobDefinition;
                                }

                                if (m_RepeatJobDelegate != null)
                                {
                                    printwi.JobDefinition.JobSub |= JobSubTypes.NoWPForRepeat;
                                }
                                printwi.Run();
                                // A Repeat result is turned back into Active so that the loop
                                // continues; any other result ends it.
                                if (printwi.WorkItemResult == WorkItemResult.Repeat)
                                {
                                    printwi.WorkItemResult = WorkItemResult.Active;
                                }
                                firstTime = false;
                            }
                            if (printmanager != null)
                                printmanager.EndLoop(jd);
                        }
                        catch (PrintAbortException)
                        {
                            //Hint: here is a thread abort; no logging needed or wanted
                            WorkItemResult = WorkItemResult.Cancelled;
                        }

                        // EndPackage uses the same condition as StartPackage, so the two calls
                        // always pair up.
                        if ((!isReports) || (m_RepeatJobDelegate != null))
                            jd.PrintManager.EndPackage(jd);
                    }
                }
                catch (NullReferenceException ex)
                {
                    throw new IrwException("REW04957", "Fehler beim Fensterinhalt ausgeben (Ausgabe)", Framework.Diagnostics.ExceptionMessagePriority.High, ex);
                }
                #endregion

                try
                {
                    jd.PrintManager.EndOriginalDuplicate(jd, 0);
                    jd.PrintManager.EndJob(jd);
                }
                catch (NullReferenceException ex)
                {
                    throw new IrwException("REW04957", "Fehler beim Fensterinhalt ausgeben (Beenden)", Framework.Diagnostics.ExceptionMessagePriority.High, ex);
                }

                // einmal Warn-, Fehler- oder Hinweismeldungen anzeigen
                try
                {
                    // Warnings and errors collected across all loop runs are shown once at the
                    // end, only in repeat mode.
                    if (printmanager != null)
                    {
                        PrintWorkItem.ShowSammelMeldungLoopManager(this, MessageManager, printmanager.MessageCollectionLoop, printmanager.CommonMessageCollectionLoop, "ModalListMessageListener");
                    }
                    if (isReports)
                    {
                        foreach (XPathNavigatorEx navi in jd.Node.CreateNavigator().SelectChildren("Report", ""))
                        {
                            jd.PrintManager.RemoveDoc(navi);
                        }
                    }
                    else
                        jd.PrintManager.RemoveDoc(jd.Node.CreateNavigator());
                }
                catch (NullReferenceException ex)
                {
                    throw new IrwException("REW04957", "Fehler beim Fensterinhalt ausgeben (Beenden1)", Framework.Diagnostics.ExceptionMessagePriority.High, ex);
                }
                try
                {
                    // Only when a previously assigned manager existed and the factory made a new
                    // one is the new manager ended and the original put back on the copy.
                    if (jd != null && localprintmanager != jd.PrintManager)
                    {
                        if (localprintmanager != null && jd.PrintManager != null)
                        {
                            jd.PrintManager.EndManager();
                            jd.PrintManager = localprintmanager;
                        }
                    }

                    // The last PrintWorkItem, including one built for a repeat that the delegate
                    // then stopped, is terminated here if it is still alive.
                    if (printwi != null && printwi.Status != WorkItemStatus.Terminated)
                    {
                        printwi.Terminate();
                    }
                    if (m_PrintNowWorkItem != null)
                    {
                        // The PrintNow work item goes back to preview mode after every non-preview
                        // job.
                        m_PrintNowWorkItem.Job = JobTypes.JobPreview;
                    }

                }
                catch (NullReferenceException ex)
                {
                    throw new IrwException("REW04957", "Fehler beim Fensterinhalt ausgeben (Bereinigen)", Framework.Diagnostics.ExceptionMessagePriority.High, ex);
                }
            }
            catch (System.Exception ex)
            {
                // A message starting with "#PS" and longer than seven characters is wrapped with
                // the seven characters after the "#" as its code, so "#PS12345 failed" yields code
                // "PS12345".
                if (ex.Message.Length > 7)
                {
                    if (ex.Message.StartsWith("#PS"))
                        ex = new IrwException(ex.Message.Substring(1, 7), ex.Message, ex);
                }
                // Exceptions whose message starts with REB2230 propagate to the caller; all others
                // are traced and shown in a dialog owned by the workspace's top window, so they do
                // not leave DoJob.
                if (ex.Message.StartsWith("REB2230"))
                {
                    throw ex; //trotz Trace wird der Handler teminate getriggert
                }

                Helper.TraceException(ReportsOPCodes.Workflow, ex); // hier wird nur die Exception geloggt
                Framework.Windows.Forms.ExceptionInfoDialog.Show(Helper.GetActiveTopWindow(m_Workspace), "Fehler bei der Ausgabe", null, this, ex);
            }
            finally
            {
                s_PreventDoJobDoubleExec = false;
            }
        }

        /// <summary>
        /// Runs a job requested from outside: with an empty workspace key it only refreshes the
        /// PrintNow documents against the caller's print manager and returns null; otherwise it
        /// returns a running PrintWorkItem created under the given parent in the given workspace.
        /// </summary>
        public Framework.WorkItemModel.WorkItem DoExternalJob(Framework.WorkItemModel.WorkItem parent, IJobDefinition jobdefinition, string workspacekey)
        {
            /// IAM-Lock wird von ReportViewClass beachtet
            /// PrintManager im PrintNow setzen, ohne diesen wird der XML-View nicht erzeugt.

            if (Context == null)
                Context = (Context)Services.Get<IMainContextManager>().MainContext.Clone();

            if (m_PrintNowWorkItem.Context == null)
                m_PrintNowWorkItem.Context = Context;
            
            m_PrintNowWorkItem.JobDefinition.Job = jobdefinition.Job;
            // UpdateRefresh is set only while the pre-process hook runs; the finally block removes
            // it even when the hook vetoes or throws.
            m_PrintNowWorkItem.JobDefinition.JobSub |= JobSubTypes.UpdateRefresh;

            try
            {
                if (m_JobPreProccessDelegate != null)
                {
                    if (!m_JobPreProccessDelegate(m_PrintNowWorkItem))
                        return null;
                }
            }
            finally
            {
                m_PrintNowWorkItem.JobDefinition.JobSub &= ~JobSubTypes.UpdateRefresh;
            }

            // The caller's print manager is swapped in only for the refresh and is put back in
            // finally, so the PrintNow definition keeps its own manager.
            if (string.IsNullOrEmpty(workspacekey))
            {
                IPrintManager saveman = m_PrintNowWorkItem.JobDefinition.PrintManager;
                try
                {
                    ((JobDefinition)m_PrintNowWorkItem.JobDefinition).PrintManager = jobdefinition.PrintManager;
                    RefreshDSDocs();
                }
                finally
                {
                    ((JobDefinition)m_PrintNowWorkItem.JobDefinition).PrintManager = saveman;
                }
                return null;
            }

            JobDefinition jobdef = new JobDefinition();
            jobdef.Copy(JobDefinition);
            jobdef.Job = jobdefinition.Job;
            // JobSub is replaced, not extended, so flags from the copied definition are dropped in
            // favour of exactly Extern and UpdateRefresh.
            jobdef.JobSub = JobSubTypes.Extern | JobSubTypes.UpdateRefresh;
            jobdef.MessageCollection = jobdefinition.MessageCollection;
            jobdef.MessageManager = jobdefinition.MessageManager;
            jobdef.PrintManager = jobdefinition.PrintManager;

            PrintWorkItem printwi = (PrintWorkItem)m_WorkItemManager.GetWorkItem(parent, "Torderel.Irw.SystemComponents.Reports.PrintWorkItem");
            printwi.DefaultWorkspaceKey = workspacekey;
            printwi.Context = Context;
            printwi.ShowAllMessagesModal = true;

            State stateCopyTmp = (m_PrintNowWorkItem.WorkItem == null ? Parent.State : m_PrintNowWorkItem.WorkItem.State);
            foreach (string key in stateCopyTmp)
            {
                if (stateCopyTmp[key] != null)
                    printwi.State[key] = stateCopyTmp[key];
            }
            foreach (string key in State)
            {
                if (State[key] != null)
                    printwi.State[key] = State[key];
            }

            printwi.JobDefinition = jobdef;
            printwi.Run();
            // The caller gets the running PrintWorkItem and is responsible for it from here on;
            // this helper does not terminate it.
            return printwi;
        }

        /// <summary>
        /// Wird von NowViewClass verwendet zum Setzen und Aufräumen der NODE
        /// </summary>
        /// <param name="sender">PrintNowView</param>
        /// <param name="e">JobDefinition</param>
        void PrintNowWorkItem_CleanJobNotify(object sender, Framework.EventModel.DataEventArgs<JobDefinition> e)
        {
            // Raised by the PrintNow work item; it removes the job definition's documents from
            // that definition's print manager.
            RemoveDSDocs(e.Data);
        }

        /// <summary>
        /// Re-validates the default workspace and resets m_WorkspaceKey to it, so a previous
        /// previewer's key is not reused when no new previewer is created.
        /// </summary>
        private void CreatePreviewer()
        {
            if (DefaultWorkspaceKey.Length == 0)
                throw new DefaultWorkspaceKeyEmptyException("CreatePreviewer");

            m_WorkspaceKey = DefaultWorkspaceKey;
            m_Workspace = Workspaces.Get(m_WorkspaceKey);
            if (m_Workspace == null)
                throw new DefaultWorkspaceKeyNotExistsException();

            XPathNavigatorEx navi = m_PrintNowWorkItem.JobDefinition.Node.CreateNavigator() as XPathNavigatorEx;
            if (navi.Name == "Reports")
            {
                // Sammeldruckvorschau
                XPathNodeIterator childs = ReportNaviUtil.GetValidReportChilds(navi);
                // A separate previewer is created only for a "Reports" root with more than one
                // valid report; a single report previews directly in the default workspace.
                if (childs.Count > 1)
                {
                    m_ReportPreviewerView = base.SmartPartManager.AddNewSmartPart(Guid.NewGuid().ToString(), "Torderel.Irw.SystemComponents.Reports.ReportPreviewerView", this);
                    m_Workspace.Show(m_ReportPreviewerView);
                    // From here on, preview output is directed into the previewer's own workspace
                    // rather than the default one.
                    m_WorkspaceKey = (((IWindow)m_ReportPreviewerView).PlatformObject as IReportPreviewer).GetViewerWorkspaceKey();
                }
            }
        }

        /// <summary>
        /// Bereinigung Historienansicht im aktiven oder geöffneten Fenster: muss angepasst werden!!!
        /// </summary>
        private void DestroyEvtlPWI()
        {
            // With a previewer, the preview closes when at most one child PrintWorkItem of the
            // PrintNow work item is still Active; without one, it closes when the active
            // PrintWorkItem has exactly one child PrintWorkItem that is no longer Active.
            if (m_ReportPreviewerView != null)
            {
                XPathNavigatorEx navi = m_PrintNowWorkItem.JobDefinition.Node.CreateNavigator() as XPathNavigatorEx;
                if (navi.Name == "Reports")
                {
                    XPathNodeIterator childs = ReportNaviUtil.GetValidReportChilds(navi);
                    int laufend = 0;
                    int done = 0;
                    foreach (WorkItemBase printPreviewWi in PrintWorkItem.GetAllChildWorkitems(m_PrintNowWorkItem).Where(wib => wib is PrintWorkItem))
                    {
                        if (printPreviewWi.WorkItemResult == WorkItemResult.Repeat)
                            done++;
                        if (printPreviewWi.WorkItemResult == WorkItemResult.Active)
                            laufend++;
                    }
                    if (laufend <= 1)
                    {
                        OnClosePreview();
                        return;
                    }
                }
            }
            else
            {
                PrintWorkItem pwi = PrintWorkItem.FindActivePrintworkItem(m_PrintNowWorkItem);
                if (pwi != null)
                {
                    ICollection<PrintWorkItem> childs = pwi.WorkItems.FindByType<PrintWorkItem>();
                    PrintWorkItem pwfirst = childs.FirstOrDefault();
                    if (childs.Count == 1 && pwfirst != null && pwfirst.WorkItemResult != WorkItemResult.Active)
                    {
                        OnClosePreview();
                    }
                }
            }
        }

        /// <summary>
        /// Terminates the active PrintWorkItem, closes the previewer and focuses the first MDI
        /// container form; errors are only traced, and command states are then re-queried if the
        /// use case is active and the helper is alive.
        /// </summary>
        [ActionTarget("Torderel.Irw.Common.Report.ClosePreview")]
        public void OnClosePreview()
        {
            try
            {
                PrintWorkItem pwi = PrintWorkItem.FindActivePrintworkItem(m_PrintNowWorkItem);
                if (pwi != null)
                {
                    pwi.Terminate();
                }            
                CloseReportPreviewer();

                // Fokus auf MDI-Formular setzen
                Form form = System.Windows.Forms.Application.OpenForms.Cast<Form>().FirstOrDefault(f => f.IsMdiContainer);
                if (form != null)
                    form.Focus();

            }
            catch (Exception ex)
            {
                Helper.TraceError(ReportsOPCodes.Workflow, ex);
            }

            if (!IsUseCaseActive)
                return;

            if (Status != WorkItemStatus.Terminated)
            {
                ActionManager.QueryStatus(this);
            }
        }

        /// <summary>
        /// The extra CloseReportPreviewer still closes the previewer when OnClosePreview failed
        /// before reaching it; otherwise the field is already null and the call does nothing.
        /// </summary>
        [ActionTarget("Torderel.Irw.Common.Report.GoBack")]
        public void GoBack()
        {
            if (!IsUseCaseActive)
                return;

            if (Status != WorkItemStatus.Terminated)
            {
                OnClosePreview();
                CloseReportPreviewer();
            }
        }

        /// <summary>
        /// Disposes the smart part itself when possible, otherwise its platform object, then clears
        /// the field so that repeated calls have no effect.
        /// </summary>
        private void CloseReportPreviewer()
        {
            if (m_ReportPreviewerView != null)
            {
                m_Workspace.Close(m_ReportPreviewerView);
                IDisposable toClose = m_ReportPreviewerView as IDisposable;

                if (toClose != null)
                    toClose.Dispose();
                else
                {
                    toClose = ((IWindow)m_ReportPreviewerView).PlatformObject as IDisposable;
                    if (toClose != null)
                        toClose.Dispose();
                }
                m_ReportPreviewerView = null;
            }
        }
        
        #endregion IWorkItem-Methoden

        #endregion IWorkItem-Member

        #region IPrintNowWorkItem-Member

        #region IPrintNowWorkItem-Eigenschaften

        /// <summary>
        /// These IPrintNowWorkItem members pass straight through to the PrintNow work item and are
        /// valid only after OnRunStarted.
        /// </summary>
        public DataModes DataMode
        {
            get { return m_PrintNowWorkItem.DataMode; }
            set { m_PrintNowWorkItem.DataMode = value; }
        }

        public JobTypes Job
        {
            get { return m_PrintNowWorkItem.Job; }
            set { m_PrintNowWorkItem.Job = value; }
        }

        public IJobDefinition JobDefinition
        {
            get { return m_PrintNowWorkItem.JobDefinition; }
        }

        public JobSubTypes JobSub
        {
            get { return m_PrintNowWorkItem.JobSub; }
            set { m_PrintNowWorkItem.JobSub = value; }
        }

        public string ReportApplication
        {
            get { return m_PrintNowWorkItem.ReportApplication; }
            set { m_PrintNowWorkItem.ReportApplication = value; }
        }

        public string ReportName
        {
            get { return m_PrintNowWorkItem.ReportName; }
            set { m_PrintNowWorkItem.ReportName = value; }
        }

        public WorkItemBase WorkItem
        {
            get { return m_PrintNowWorkItem.WorkItem; }
            set { m_PrintNowWorkItem.WorkItem = value; }
        }
        #endregion IPrintNowWorkItem-Eigenschaften

        #region IPrintNowWorkItem-Methoden

        /// <summary>
        /// The guard turns a missing PrintNow work item into a framework error instead of a null
        /// dereference.
        /// </summary>
        public void SetSetting(String name, Object val)
        {
            Guard.MemberNotNull(m_PrintNowWorkItem, "Das PrintNow ist nicht gesetzt");
            m_PrintNowWorkItem.SetSetting(name, val);
        }

        public String GetSetting(String name)
        {
            Guard.MemberNotNull(m_PrintNowWorkItem, "Das PrintNow ist nicht gesetzt");
            return m_PrintNowWorkItem.GetSetting(name);
        }

        public void Refresh()
        {
            Guard.MemberNotNull(m_PrintNowWorkItem, "Das PrintNow ist nicht gesetzt");
            m_PrintNowWorkItem.Refresh();

        }

        public void Refresh(JobTypes job)
        {
            Guard.MemberNotNull(m_PrintNowWorkItem, "Das PrintNow ist nicht gesetzt");
            m_PrintNowWorkItem.Refresh(job);
        }

        #endregion IPrintNowWorkItem-Methoden

        #endregion IPrintNowWorkItem -Member

        #region Print Helper Extensions

        /// <summary>
        /// An empty string makes CreatePrintProperties create a tool window and replace this with
        /// its workspace key; a non-empty key uses that workspace directly; null disables the
        /// property panel.
        /// </summary>
        public string PropertyWorkspace
        {
            get;
            set;
        }

        //ist für jeden Ausgabevorgang zu setzen
        public bool PreviewHideClose
        {
            // Read only in the preview branch of DoJob: when true, HideClose is cleared for that
            // preview.
            get;
            set;
        }

        public JobPreProccessDelegate JobPreProccess
        {
            get { return m_JobPreProccessDelegate; }
            set { m_JobPreProccessDelegate = value; }
        }

        /// <summary>
        /// PreJobDelegates
        /// </summary>
        public PreDoJobDelegate PreDoJobDelegate
        {
            get { return m_PreDoJobDelegate; }
            set { m_PreDoJobDelegate = value; }
        }

        public PreActionStatusDelegate PreActionStatus
        {
            get { return m_PreActionStatus; }
            set { m_PreActionStatus = value; }
        }

        public RepeatJobDelegate RepeatJob
        {
            get { return m_RepeatJobDelegate; }
            set { m_RepeatJobDelegate = value; }
        }

        public bool AllowPackagePrint
        {
            get;
            set;
        }


        /// <summary>
        /// Reports are added to the PrintNow job definition; RefreshDSDocs registers them with the
        /// print manager before the next preview.
        /// </summary>
        public void AddReport(System.Xml.XPath.IXPathNavigable report)
        {
            m_PrintNowWorkItem.AddReport(report);
        }

        public void AddReport(string application, string name)
        {
            m_PrintNowWorkItem.AddReport(application, name);
        }
        
        public void ResetJob()
        {
            m_PrintNowWorkItem.ResetJob();
        }

        /// <summary>
        /// Predicate matching tool window groups whose key contains the explorer host key.
        /// </summary>
        private static bool compareToolWindowGroup(IToolWindowGroup g)
        {
            if (g.Key.Contains("Torderel.Irw.Kernel.ToolWindowHostForExplorerWorkItem"))
                return true;
            return false;
        }

        /// <summary>
        /// Like compareToolWindowGroup, but it also requires the zone to sit on the right.
        /// </summary>
        private static bool compareToolWindowZone(IToolWindowZone g)
        {
            if (g.Key.Contains("Torderel.Irw.Kernel.ToolWindowHostForExplorerWorkItem") && g.Location == ToolWindowZoneLocation.Right)
                return true;
            return false;
        }

        /// <summary>
        /// Creates the tool window only when PropertyWorkspace is exactly "", and creates the
        /// PrintPropertyWorkItem only once and only when a non-empty workspace key results; with
        /// null neither is created.
        /// </summary>
        private void CreatePrintProperties()
        {
            if (String.IsNullOrEmpty(PropertyWorkspace) && PropertyWorkspace != null)
            {
                m_ToolEigenschaftenWi = (IToolWindowExplorerWorkItem)
                   m_WorkItemManager.GetWorkItem(this, "Torderel.Irw.SystemComponents.StandardUI.SimpleToolWindowWorkItem");

                m_ToolEigenschaftenWi.CreateOwnToolWindowHost = false;

                IToolWindowManager toolWindowManager = Services.Get<IToolWindowManager>();

                // A tool window host is assigned only if the top-level work item stores a host
                // key; otherwise the tool window work item decides where the window goes.
                WorkItem topLevelWorkItem = GetTopLevelWorkItem(this);
                // check if the toplevel-workitem is the application: Only in this case a tool window host is created.
                string hostKey = topLevelWorkItem.State["Torderel.Irw.Kernel.ToolWindowExplorerHostKey"] as String;
                if (!String.IsNullOrEmpty(hostKey))
                {
                    IToolWindowHost cockpitHost = toolWindowManager.GetHost(hostKey, (UIWorkItem)topLevelWorkItem);
                    m_ToolEigenschaftenWi.ToolWindowHost = cockpitHost;
                }

                m_ToolEigenschaftenWi.ToolWindowGroupStyle =
                    ToolWindowGroupStyle.FloatingOrDockMixed;
                m_ToolEigenschaftenWi.InitialToolWindowZoneLocation = ToolWindowZoneLocation.Right;
                m_ToolEigenschaftenWi.IsToolWindowInitialPinned = false;
                // The window starts unpinned at the right with width 210; widths below 5 reported
                // after creation are also reset to 210.
                m_ToolEigenschaftenWi.InitialToolWindowZoneWidth = 210;
                m_ToolEigenschaftenWi.ToolWindowWorkspaceKeyExtension = "Ausgabesteuerung";


                // The tool window is created relative to the first smart part of the parent work
                // item, so the parent must already have one.
                m_ToolEigenschaftenWi.CreateToolWindow(((UIWorkItem)ParentAsWorkItemBase)
                    .SmartParts.FirstOrDefault().Value);
                m_ToolEigenschaftenWi.ToolWindow.Text = "Ausgabesteuerung";
                if (m_ToolEigenschaftenWi.ToolWindow.Width < 5)
                    m_ToolEigenschaftenWi.ToolWindow.Width = 210;
                if (m_ToolEigenschaftenWi.ToolWindow.FlyoutWidth < 5)
                    m_ToolEigenschaftenWi.ToolWindow.FlyoutWidth = 210;
                // The property work item below is shown in this new tool window's workspace.
                PropertyWorkspace = m_ToolEigenschaftenWi.ToolWindowWorkspaceKey;
            }

            if (!string.IsNullOrEmpty(PropertyWorkspace) && m_PrintPropertyWorkItem == null)
            { 
                m_PrintPropertyWorkItem = WorkItemManager.GetWorkItem(this, "Torderel.Irw.SystemComponents.Reports.PrintPropertyWorkItem") as WorkItemBase;
                m_PrintPropertyWorkItem.DefaultWorkspaceKey = PropertyWorkspace;
                m_PrintPropertyWorkItem.Run();
            }
        }

        #region nicht unterstützt
        /// <summary>
        /// Not supported: both reading and writing throw NotSupportedException.
        /// </summary>
        public RefreshDelegate RefreshCallback
        { 
            get { throw new NotSupportedException(); }
            set { throw new NotSupportedException(); }
        }
        #endregion

        /// <summary>
        /// When an active PrintWorkItem's engine runs, it decides the status; otherwise the command
        /// is active exactly when a property work item exists, subject to the IAM lock.
        /// </summary>
        [ActionStatus( "Torderel.Irw.View.AusgabesteuerungPanel" )]
        public void OnActionStatusProperties(CommandStatusQueryResult status)
        {
            if (Status == WorkItemStatus.Terminated || Context == null)
                return;
            PrintWorkItem pwi = PrintWorkItem.FindActivePrintworkItem(m_PrintNowWorkItem);
            if (pwi != null && pwi.IsEngineActive)
            {
                pwi.OnActionStatusProperties(status);
            }
            else
            {   //IAM-Lock beachten
                UseCaseLockingManager.VerifyIAMLock(status.CommandName, Context, status);

                if (m_PrintPropertyWorkItem != null)
                {
                    ActionStatusDefault.SetActive(status);
                }
                else
                {
                    ActionStatusDefault.SetInactive(status);
                }
            }

        }

        /// <summary>
        /// Shows the tool window only when the use case is active, the lock check passes and this
        /// helper created its own tool window.
        /// </summary>
        [ActionTarget( "Torderel.Irw.View.AusgabesteuerungPanel" )]
        public void OnShowProperties()
        {
            if (Status == WorkItemStatus.Terminated || Context == null)
                return;
            PrintWorkItem pwi = PrintWorkItem.FindActivePrintworkItem(m_PrintNowWorkItem);
            if (pwi != null && pwi.IsEngineActive)
            {
                pwi.OnShowProperties();
            }
            else
            {
                if (!IsUseCaseActive)
                    return;
                //IAM-Lock beachten
                UseCaseLockingManager.VerifyIAMLockWithException("Torderel.Irw.View.AusgabesteuerungPanel", Context);

                if (Status != WorkItemStatus.Terminated && m_ToolEigenschaftenWi != null && m_ToolEigenschaftenWi.ToolWindow != null)
                {
                    m_ToolEigenschaftenWi.ToolWindow.Show();
                }
            }
        }

        /// <summary>
        /// Returns without touching the status when no own tool window exists; otherwise the
        /// checked state mirrors the window's visibility.
        /// </summary>
        [ActionStatus("Torderel.Irw.View.ShowOrHideAusgabesteuerungPanel")]
        public void OnShowOrHideAusgabesteuerungPanel(CommandStatusQueryResult status)
        {
            if (m_ToolEigenschaftenWi == null || m_ToolEigenschaftenWi.ToolWindow == null)
                return;
            if (Status == WorkItemStatus.Terminated || Context == null)
                return;
            PrintWorkItem pwi = PrintWorkItem.FindActivePrintworkItem(m_PrintNowWorkItem);
            if (pwi != null && pwi.IsEngineActive)
            {
                pwi.OnShowOrHideAusgabesteuerungPanel(status);
            }
            else
            {
                //IAM-Lock beachten
                UseCaseLockingManager.VerifyIAMLock(status.CommandName, Context, status);
                if (m_PrintPropertyWorkItem != null)
                {
                    ActionStatusDefault.SetActive(status);
                    status.IsChecked = m_ToolEigenschaftenWi.ToolWindow.Visible ? true : false;
                }
                else
                {
                    ActionStatusDefault.SetInactive(status);
                }
            }
        }

        /// <summary>
        /// Toggles the panel: a visible window is hidden, and a hidden one is shown and pinned.
        /// </summary>
        [ActionTarget("Torderel.Irw.View.ShowOrHideAusgabesteuerungPanel")]
        public void OnShowOrHideAusgabesteuerungPanel()
        {
            if (Status == WorkItemStatus.Terminated || Context == null)
                return;
            PrintWorkItem pwi = PrintWorkItem.FindActivePrintworkItem(m_PrintNowWorkItem);
            if (pwi != null && pwi.IsEngineActive)
            {
                pwi.OnShowOrHideAusgabesteuerungPanel();
            }
            else 
            {
                if (!IsUseCaseActive)
                    return;

                //IAM-Lock beachten
                UseCaseLockingManager.VerifyIAMLockWithException("Torderel.Irw.View.ShowOrHideAusgabesteuerungPanel", Context);

                if (Status != WorkItemStatus.Terminated && m_ToolEigenschaftenWi != null && m_ToolEigenschaftenWi.ToolWindow != null)
                {
                    if (m_ToolEigenschaftenWi.ToolWindow.Visible == true)
                        m_ToolEigenschaftenWi.ToolWindow.Visible = false;
                    else
                    {
                        m_ToolEigenschaftenWi.ToolWindow.Show();
                        m_ToolEigenschaftenWi.ToolWindow.Pinned = true;
                    }
                }
            }
        }

        /// <summary>
        /// Ignored while the use case is inactive.
        /// </summary>
        [ActionTarget("Torderel.Irw.SystemComponents.Reports.ShowLayoutUndDrucker")]
        public void ShowLayoutUndDruckerAction()
        {
            if (!IsUseCaseActive)
                return;

            ShowLayoutUndDrucker();
        }
        /// <summary>
        /// With an active PrintWorkItem the PrintNow work item shows the layout and printer dialog;
        /// otherwise the properties are shown through the job definition's print manager after
        /// refreshing its documents.
        /// </summary>
        private void ShowLayoutUndDrucker()
        {
            PrintWorkItem pwi = PrintWorkItem.FindActivePrintworkItem(m_PrintNowWorkItem);
            if (pwi != null)
            {
                m_PrintNowWorkItem.ShowLayoutUndDrucker(true);
            }
            else
            {
                if (Context == null)
                    Context = (Context)Services.Get<IMainContextManager>().MainContext.Clone();

                m_PrintNowWorkItem.Context = Context;

                try
                {
                    if (m_JobPreProccessDelegate != null)
                    {
                        // The job is JobNothing only while the hook runs and is restored in
                        // finally, but the outer finally then sets JobPreview, so the PrintNow
                        // work item always leaves here in preview mode.
                        JobTypes jt = m_PrintNowWorkItem.Job;
                        try
                        {
                            // verhindern, dass ein Doppel-StartJob durchgeführt wird (das erste StartJob ist beim Reparameterisieren bereits durchgeführt) 
                            m_PrintNowWorkItem.Job = JobTypes.JobNothing;

                            // abfrage, ob die ausgaberelevanten Eigenschaften vorhanden sind -> sonst wird ein Kernel-PrintManager erzeugt -> was nicht passieren darf
                            if (!m_JobPreProccessDelegate(m_PrintNowWorkItem))
                                return;
                        }
                        finally
                        {
                            m_PrintNowWorkItem.Job = jt;
                        }
                    }
                    // Documents must be registered with the print manager before ShowProperties is
                    // called.
                    RefreshDSDocs();

                    //Wenn die Properties extern angezeigt werden, wird an dieser Stelle (ohne optimize auf kernel-code, also nur im tpcode)
                    //ein Text gesetzt, wie sich herausgestellt hat, dürfen hier keine zusätzlichen Aufrufe erfolgen.
                    JobDefinition.PrintManager.ShowProperties(false);

                    m_PrintNowWorkItem.JobSub |= JobSubTypes.RefreshFromPrintOptions;
                }
                finally
                {
                    m_PrintNowWorkItem.Job = JobTypes.JobPreview;
                }
            }
        }

        /// <summary>
        /// Registers the current PrintNow documents with its print manager: each "Report" child
        /// under a "Reports" root, otherwise the root node itself.
        /// </summary>
        private void RefreshDSDocs()
        {
            if (m_PrintNowWorkItem.JobDefinition.Node.CreateNavigator().Name == "Reports")
            {
                foreach (XPathNavigatorEx navi in m_PrintNowWorkItem.JobDefinition.Node.CreateNavigator().SelectChildren("Report", ""))
                {
                    m_PrintNowWorkItem.JobDefinition.PrintManager.RefreshDoc(navi);
                }
            }
            else
                m_PrintNowWorkItem.JobDefinition.PrintManager.RefreshDoc(JobDefinition.Node.CreateNavigator());
        }
        /// <summary>
        /// Mirrors RefreshDSDocs for the given definition, removing the same set of documents from
        /// its own print manager.
        /// </summary>
        private void RemoveDSDocs(JobDefinition jobdefinition)
        {
            if (jobdefinition.Node.CreateNavigator().Name == "Reports")
            {
                foreach (XPathNavigatorEx navi in jobdefinition.Node.CreateNavigator().SelectChildren("Report", ""))
                {
                    jobdefinition.PrintManager.RemoveDoc(navi);
                }
            }
            else
                jobdefinition.PrintManager.RemoveDoc(jobdefinition.Node.CreateNavigator());
        }

        /// <summary>
        /// Not supported on this helper; it always throws NotSupportedException.
        /// </summary>
        public void StartDoJob(JobTypes typ)
        {
            throw new NotSupportedException();
        }


        /// <summary>
        /// False when no PrintWorkItem is active; otherwise the active one's engine state.
        /// </summary>
        public bool IsEngineActive
        {
            get 
            {
                PrintWorkItem pwi = PrintWorkItem.FindActivePrintworkItem(m_PrintNowWorkItem);
                if (pwi != null)
                    return pwi.IsEngineActive;
                return false;
            }
        }
        #endregion Print Helper Extensions
    }
}
