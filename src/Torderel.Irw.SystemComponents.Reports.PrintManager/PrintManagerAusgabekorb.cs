/*
 * Wraps a PC print manager so that a PDF export job also hands its finished files to an output
 * basket, and passes nearly every other call straight to the wrapped manager. StartManager checks
 * that a component is installed. StartJob then loads a plug-in, creates a workspace and a smart
 * part, switches off PDF encryption, forces the job to PDF export and snapshots the settings.
 * Depending on Settings.PDFExportGesamtDoku, the file name of each export is collected at the end
 * of a report, a package or the whole job. EndJob restores encryption and shows the files in a
 * view, or adds them to the last used document container, then restores the settings. ManagerBase
 * must be set before any call that uses the wrapped manager.
 */
using Torderel.DocumentOutputContainer;

using TORDEREL.Crystal.Interop.CRAXDRT11;

using Torderel.Framework.Diagnostics;
using Torderel.Framework.Messages;
using Torderel.Framework.PlugInModel;
using Torderel.Framework.PresentationModel.SmartParts;
using Torderel.Framework.PresentationModel.Workspaces;
using Torderel.Framework.ServiceModel;

using Torderel.Irw.SystemComponents.Reports.Interface;
using Torderel.Irw.SystemComponents.Reports.Kernel;

using Torderel.Irw.SystemComponents.AppFrame.Interface;
using Torderel.Irw.Kernel;


using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Security.Permissions;
using System.Windows.Forms;
using System.Xml.Serialization;
using System.Xml.XPath;

using TORDEREL.DMS.Interop.DVBSTDDDMA001;
using TORDEREL.DruckService.Interop.DVBSPrintSrv;
namespace Torderel.Irw.SystemComponents.Reports.PrintManager
{
    /// <summary>
    /// PrintManager für Ausgabekorb Export
    /// </summary>
    [Torderel.Irw.Kernel.IrwTypeCatalogEntry("Torderel.Irw.SystemComponents.Reports.Interface.PrintManagerType.Ausgabekorb")]
    public class PrintManagerAusgabekorb : Torderel.Irw.SystemComponents.Reports.Interface.IPrintManager, IDisposable
    {
        #region Properties.Member

        /// <summary>
        /// The wrapped manager that does the real work; nearly every member delegates to it, so it
        /// must be set through ManagerBase first.
        /// </summary>
        private PrintManagerPC m_ManagerPC;
        /// <summary>
        /// Set by StartManager; only when it is true does StartJob load the plug-in and create the
        /// workspace and smart part.
        /// </summary>
        private bool m_SuccessfullyInstalled;
        /// <summary>
        /// Reset by StartManager and set in StartJob once setup succeeds; StartPackage refuses to
        /// run while it is false.
        /// </summary>
        private bool m_PlugIn;
        /// <summary>
        /// Full paths of the exported PDF files gathered during one job from the FileNameRunTime
        /// attribute; EndJob hands them on and then clears the list.
        /// </summary>
        private List<string> m_ReportNodes = new List<string>();
        private IMessageManager MessageManager;
        /// <summary>
        /// Remembers that StartJob switched off PDF security, so that EndJob switches it back on
        /// exactly once.
        /// </summary>
        private bool bEncrypted;
        /// <summary>
        /// Opaque security settings captured by GetSecuritySettings when encryption is switched
        /// off, and written back unchanged when it is switched on again.
        /// </summary>
        private object m_sec;

		// Set if print manager shouldnt show user interface views
        bool m_Silent;

        /// <summary>
        /// Smart part, workspace and work item are created per job in StartJob and torn down in
        /// CallAusgabekorbView once files have been handed on.
        /// </summary>
        private ISmartPart m_sp;
        private IWorkspace m_workspace;
        private Torderel.Framework.PresentationModel.UIWorkItem m_WI;
        private ISpecificEnvironmentService m_EnvironmentService;

        /// <summary>
        /// Snapshot of the wrapped manager's settings taken in StartJob; EndJob copies it back so
        /// changes made for this job do not persist.
        /// </summary>
        private Torderel.Irw.SystemComponents.Reports.Interface.PrintManagerSettings m_SaveSettings;

        #endregion Properties.Member

        #region Methods.Public

        /// <summary>
        /// Only the services are injected here; the wrapped manager comes later through
        /// ManagerBase.
        /// </summary>
        public PrintManagerAusgabekorb([ServiceDependency]  Torderel.Irw.SystemComponents.AppFrame.Interface.ISpecificEnvironmentService environmentService,
                                       [ServiceDependency]  IMessageManager messageManager)
        {
            m_EnvironmentService = environmentService;
            MessageManager = messageManager;
            m_Silent = false;
        }

        /// <summary>
        /// Setzen und abrufen des Base PrintManagers
        /// <example>
        /// - Setzen:
        ///   <code>ManagerBase = new PrintManagerPC(comment);</code>
        /// - Abrufen:
        ///   <code>object comment =  ManagerBase();</code>
        /// </example>
        /// </summary>
        public Torderel.Irw.SystemComponents.Reports.Interface.IPrintManager ManagerBase
        {
            // Because of the as cast, any manager that is not a PrintManagerPC leaves the field
            // null, and delegating members then throw NullReferenceException.
            set { m_ManagerPC = value as PrintManagerPC; }
            get { return (m_ManagerPC); }
        }

        /// <summary>
        /// EndJob overwrites this from the job's "Silent" variable before choosing the target, so a
        /// value set here does not decide where the files go.
        /// </summary>
        public bool Silent
        {
            get { return m_Silent; }
            set { m_Silent = value; }
        }

        public bool StartManager()
        {
            try
            {
                m_SuccessfullyInstalled = false;
                m_PlugIn = false;

                // check if service is available and lib is installed
                if (m_EnvironmentService != null)
                {
                    // Both flags start false, so a missing environment service or a thrown
                    // exception (traced and swallowed) both make the method return false.
                    m_SuccessfullyInstalled = m_EnvironmentService.IsComponentInstalled("B0001593");
                    if (m_SuccessfullyInstalled == true)
                    {
                        return true;
                    }
                }
            }
            catch (System.Exception Ex)
            {
                // schlucken
                Helper.TraceError(ReportsOPCodes.PrintManagerCommon, Ex);
            }

            return false;
        }

        public void EndManager()
        {
        }

        public bool StartJob(Torderel.Irw.SystemComponents.Reports.Interface.IJobDefinition jobDefinition)
        {
            try
            {
                if (m_SuccessfullyInstalled == true)
                {
                    // The job variable "Workitem" must hold a UIWorkItem or null; when it is null,
                    // no plug-in is loaded and no view is created, but the export still proceeds.
                    m_WI = (Torderel.Framework.PresentationModel.UIWorkItem)jobDefinition.Variablen["Workitem"];
                    if (m_WI != null)
                    {
                        // The plug-in is loaded and plug-ins activated only when it is not yet
                        // loaded, so repeated jobs load it once.
                        IPlugInManager pim = (IPlugInManager)m_WI.Services.Get(typeof(IPlugInManager));
                        Guard.ArgumentNotNull(pim, "IPlugInManager");
                        if (pim.IsPlugInLoaded("Torderel.DocumentOutputContainer.2010.PlugIn") == false)
                        {
                            pim.LoadPlugIn("Torderel.DocumentOutputContainer.2010.PlugIn");
                            pim.ActivatePlugIns();
                        }
                        // A fresh GUID names the workspace and the smart part for each job, so a
                        // new job never collides with a name left over from an earlier one.
                        m_workspace = (IWorkspace)m_WI.Services.Get<Framework.PresentationModel.Workspaces.IWorkspaceManager>().AddNewWorkspace(Guid.NewGuid().ToString(), "Torderel.Framework.PresentationModel.Workspaces.SdiWorkspace", m_WI);
                        m_sp = m_WI.Services.Get<ISmartPartManager>().AddNewSmartPart(Guid.NewGuid().ToString(), "Torderel.Irw.SystemComponents.Reports.AusgabekorbSmartPart", m_WI);
                    }
                }

                // Encryption is switched off before the export starts; bEncrypted records this so
                // EndJob can restore it.
                if (CheckPdfIsEncrypted() == true)
                {
                    bEncrypted = true;
                    ActivatePdfEncryption(false);
                }

                // Set even when the component check failed, so StartPackage is allowed after any
                // StartJob that gets this far.
                m_PlugIn = true;
                (jobDefinition as Torderel.Irw.SystemComponents.Reports.Kernel.JobDefinition).Job = Torderel.Irw.SystemComponents.Reports.Interface.JobTypes.Export_PDF;

                // The snapshot has to be taken before the next line changes the settings;
                // otherwise EndJob's CopyFrom would keep the change.
                m_SaveSettings = m_ManagerPC.Settings.Clone() as Torderel.Irw.SystemComponents.Reports.Interface.PrintManagerSettings;

                m_ManagerPC.Settings.BuildLogicExportFilename = false;

                // The wrapped manager's result is returned; any exception from it, or from the
                // setup above, is traced and rethrown as IrwException.
                return (m_ManagerPC.StartJob(jobDefinition));

            }
            catch (Exception ex)
            {
                Helper.TraceException(ReportsOPCodes.Workflow, ex);
                throw new IrwException("REW04957", "Fehler beim Laden des Ausgabekorb-PlugIn.", ExceptionMessagePriority.High, ex);
            }
        }

        public void EndJob(Torderel.Irw.SystemComponents.Reports.Interface.IJobDefinition jobDefinition)
        {
            // The wrapped manager finishes the job first, before any file name is collected and
            // before the files are handed on.
            m_ManagerPC.EndJob(jobDefinition);
            // Am Ende des Jobs die Reportnames in den Ausgabekorb legen wenn es ein Gesamtbericht gemacht werden soll
            // weil dann gibts am Anfang nur einen Export
            if (m_ManagerPC.Settings.PDFExportGesamtDoku == 2)
            {
                // PDFExportGesamtDoku selects one collection point: 0 collects in EndReport, 1 in
                // EndPackage at the lowest level, 2 here once per job. Any other value collects
                // nothing, and CallAusgabekorbView then does nothing.
                this.AddReportFile(jobDefinition);
            }

            // PDF-Verschluesselung wieder einschalten
            if (bEncrypted == true)
            {
                // ActivatePdfEncryption(true) writes back the settings saved in m_sec when
                // StartJob switched encryption off.
                ActivatePdfEncryption(bEncrypted);
                bEncrypted = false;
            }

            // Bei Stapeln und Drucken im Hintergrund (keine Maske) nicht in den Ausgabekorb anzeigen
            object comb = jobDefinition.Variablen["Silent"];

            // The "Silent" variable must be absent, null or a boxed int; a value of 1 sends the
            // files to the document container instead of the view.
            if (comb != null && (int)comb == 1)
                m_Silent = true;
            else
                m_Silent = false;
            
            // The list is cleared only after the handoff, so each job passes on exactly the files
            // it collected.
            CallAusgabekorbView(jobDefinition);
            m_ReportNodes.Clear();

            (jobDefinition as Torderel.Irw.SystemComponents.Reports.Kernel.JobDefinition).Job = Torderel.Irw.SystemComponents.Reports.Interface.JobTypes.Export_Ausgabekorb;
            // The job type is changed to Export_Ausgabekorb after the handoff, and the settings
            // snapshot from StartJob is copied back, which undoes BuildLogicExportFilename =
            // false.
            m_ManagerPC.Settings.CopyFrom(m_SaveSettings);
        }

        public void AddDoc(string reportName, string DocTypeDruckService)
        {
        }

        public object AddDoc(XPathNavigator navReport)
        {
            return m_ManagerPC.AddDoc(navReport);
        }

        public void MoveDoc(XPathNavigator navReport, int offSet)
        {
        }

        public object CurrentPrinter
        {
            get
            {
                return m_ManagerPC.CurrentPrinter;
            }
        }

        public string CurrentPrinterName
        {
            get
            {
                return m_ManagerPC.CurrentPrinterName;
            }
        }

        public bool StartOriginalDuplicate(Torderel.Irw.SystemComponents.Reports.Interface.IJobDefinition jobDefinition, int count)
        {
            return m_ManagerPC.StartOriginalDuplicate(jobDefinition, count);
        }

        public void EndOriginalDuplicate(Torderel.Irw.SystemComponents.Reports.Interface.IJobDefinition jobDefinition, int count)
        {
            m_ManagerPC.EndOriginalDuplicate(jobDefinition, count);
        }

        public bool StartPackage(Torderel.Irw.SystemComponents.Reports.Interface.IJobDefinition jobDefinition)
        {
            // Throws unless StartJob has run since StartManager.
            Guard.ArgumentMatchesCondition(m_PlugIn, "Plugin konnte nicht geladen werden");
            bool bResult = m_ManagerPC.StartPackage(jobDefinition);
            return bResult;
        }

        private void CreateTempFilename(XPathNavigatorEx navExport)
        {
        }

        public void EndPackage(Torderel.Irw.SystemComponents.Reports.Interface.IJobDefinition jobDefinition)
        {
            m_ManagerPC.EndPackage(jobDefinition);

            // In per-package mode (1), only packages the wrapped manager reports as lowest level
            // contribute a file, so nested packages do not add extra entries.
            if ((m_ManagerPC.Settings.PDFExportGesamtDoku == 1) && (m_ManagerPC.IsLowestLevel(jobDefinition)))
            {
                this.AddReportFile(jobDefinition);
            }
        }

        public bool StartReport(Torderel.Irw.SystemComponents.Reports.Interface.IJobDefinition jobDefinition)
        {
            bool bResult = false;

            bResult = m_ManagerPC.StartReport(jobDefinition);
            return bResult;
        }

        public bool EndReport(Torderel.Irw.SystemComponents.Reports.Interface.IJobDefinition jobDefinition)
        {
            bool bResult;

            // In per-report mode (0), a file is collected only when the wrapped manager reports
            // success.
            bResult = m_ManagerPC.EndReport(jobDefinition);

            // Am Ende des Reports die Reportnames in den Ausgabekorb legen wenn es keine Gesamtbericht gemacht werden soll
            // weil dann gibts jedes Mal einen Export
            if (bResult && (m_ManagerPC.Settings.PDFExportGesamtDoku == 0))
            {
                this.AddReportFile(jobDefinition);
            }
            return bResult;
        }

        private void AddReportFile(Torderel.Irw.SystemComponents.Reports.Interface.IJobDefinition jobDefinition)
        {
            // Each call appends at most one path: that of the first PDF export node under the job
            // node. If there is no such node or attribute, nothing is added. Duplicate paths are
            // not filtered.
            XPathNavigatorEx navExport = (XPathNavigatorEx)jobDefinition.Node.CreateNavigator();

            //Den ersten Exportknoten finden
            navExport = ReportNaviUtil.GetFirstExportNode(navExport, Torderel.Irw.SystemComponents.Reports.Interface.JobTypes.Export_PDF);

            XPathNavigator navFileNameRuntime = null;

            if (navExport != null)
            {
                navFileNameRuntime = navExport.SelectSingleNode("@FileNameRunTime");
                if ((navFileNameRuntime != null) && (navFileNameRuntime.Value != null))
                {
                    m_ReportNodes.Add(navFileNameRuntime.Value);
                }
            }
        }

        private bool CallAusgabekorbView(Torderel.Irw.SystemComponents.Reports.Interface.IJobDefinition jobDefinition)
        {
            // The job variable "Context" must hold a Context; it is read before the try block, so
            // a missing one throws without being wrapped.
            int ClientID;
            Context context = jobDefinition.Variablen["Context"] as Context;
            ClientID = context.ZmsdNumber;

            try
            {
                // Nothing happens when StartJob created no work item or no file was collected. In
                // that case the smart part and the workspace are also left in place.
                if (m_WI != null)
                {
                    if (m_ReportNodes.Count > 0)
                    {
                        // Export in den Ausgabekorb nur bei interaktiven Aufrufen
                        if (!m_Silent && m_sp != null)
                        {
                            // The smart part's platform object must implement IAusgabekorbView;
                            // ClientId comes from the context's ZmsdNumber.
                            Torderel.Irw.SystemComponents.Reports.Interface.IAusgabekorbView ausgabekorbView = ((Torderel.Framework.PresentationModel.IWindow)m_sp).PlatformObject as Torderel.Irw.SystemComponents.Reports.Interface.IAusgabekorbView;
							Torderel.Framework.Diagnostics.Guard.ArgumentNotNull(ausgabekorbView, "IAusgabekorbView");
                            ausgabekorbView.ClientId = ClientID;

                            foreach (string reportFilename in m_ReportNodes)
                            {
                                // A path whose file no longer exists is not added; a message
                                // naming the file is shown instead, and the loop carries on with
                                // the next path.
                                if (File.Exists(reportFilename))
                                {
                                    ausgabekorbView.FilenameList.Add(reportFilename);
                                }
                                else
                                {
                                    // Fehlermeldung, dass zu Exportierende File nicht gefunden wurde
                                    Torderel.Framework.Messages.IMessageObject messageObject = MessageManager.GetMessageObject("Torderel.Irw.Basis.22041");
                                    messageObject.SetTextParams(new object[] { reportFilename });
                                    messageObject.Text = messageObject.TextWithReplacedParameters;
                                    messageObject.Category = "System";
                                    MessageManager.Show<Torderel.Framework.Messages.MessageResult>((Torderel.Framework.PresentationModel.UIWorkItem)Torderel.Irw.Kernel.WorkItemBase.ActiveTopLevelWorkItem, messageObject);
                                }
                            }
                            if (m_sp != null)
                            {
                                // The workspace shows the smart part only after every existing
                                // file has been added to its list.
                                m_workspace.Show(m_sp);
                            }
                        }
                        else
                        {
                            // Each collected file becomes one item in the last used document
                            // container, tagged with the client id; the container is then marked
                            // as last used again.
                            Torderel.DocumentOutputContainer.IDocumentContainerManager docMan = m_WI.Services.Get<Torderel.DocumentOutputContainer.IDocumentContainerManager>();
                            Torderel.DocumentOutputContainer.IDocumentContainer documentContainer = docMan.GetDocumentContainer("Torderel.DocumentOutputContainer.LastUsedDocumentContainer");
                            foreach (string filename in m_ReportNodes)
                            {
                                int p = 0;
                                string sName;
                                // The item name is the file name without folder and is cut at the
                                // first dot. For "C:\out\Rechnung.A.pdf" this gives "Rechnung". If
                                // there is no separator, LastIndexOf returns -1 and Substring(0)
                                // keeps the whole name.
                                p = filename.LastIndexOf(Path.DirectorySeparatorChar);
                                sName = filename.Substring(p + 1);
                                string[] sArrayDocName = sName.Split('.');
                                // The document item holds the full path as a filename-type
                                // document, while its name is only the part cut from the path
                                // above.
                                Torderel.DocumentOutputContainer.IDocumentItem documentItem = documentContainer.CreateDocumentItem(sArrayDocName[0]);
                                documentItem.SetDocument(filename, Torderel.DocumentOutputContainer.DocumentType.Filename);
                                Torderel.DocumentOutputContainer.IDocumentItemProperty zmsdNumber = documentItem.GetDocumentItemProperty("Torderel.DocumentOutputContainer.ClientId");
                                zmsdNumber.Value = ClientID;
                                documentContainer.AddDocumentItem(documentItem);
                            }

                            docMan.SetLastUsedDocumentContainer(documentContainer.ObjectId);
                        }
                        // Teardown runs after either branch: the smart part is removed and
                        // cleared, and the workspace is removed from the work item and, if still
                        // registered, from the workspace manager.
                        m_WI.Services.Get<Torderel.Framework.PresentationModel.SmartParts.ISmartPartManager>().RemoveSmartPart(m_sp, m_WI);
                        m_sp = null;
                        if (m_workspace != null)
                        {
                            m_WI.Workspaces.Remove(m_workspace); // sofern die Funktion Show nach einer Zeit selbst löscht
                        }
                        if (m_WI.Services.Get<Torderel.Framework.PresentationModel.Workspaces.IWorkspaceManager>().Workspaces.Contains(m_workspace))
                        {
                            m_WI.Services.Get<Torderel.Framework.PresentationModel.Workspaces.IWorkspaceManager>().RemoveWorkspace(m_workspace, m_WI);
                        }
                    }
                }
            }
            catch (NullReferenceException innerEx)
            {
                Helper.TraceException(ReportsOPCodes.Workflow, innerEx);
                throw new IrwException("REW04957", "Fehler beim Export in den Ausgabekorb.", ExceptionMessagePriority.High, innerEx);
            }
            return true;
        }

        public void Abort(Torderel.Irw.SystemComponents.Reports.Interface.IJobDefinition jobDefinition)
        {
            m_ManagerPC.Abort(jobDefinition);
        }

        public void AddFileOutputUnit(Torderel.Irw.SystemComponents.Reports.Interface.IJobDefinition jobDefinition, string fullFileName, string printerName)
        {
            m_ManagerPC.AddFileOutputUnit(jobDefinition, fullFileName, printerName);
        }

        public void SetExportFileDialogShow(bool showFileDialog, System.Windows.Forms.IWin32Window activWindow)
        {
        }

        public string GetAllExtAttributes(XPathNavigator navReport)
        {
            return m_ManagerPC.GetAllExtAttributes(navReport);
        }

        public bool IsToolInstalled(Torderel.Irw.SystemComponents.Reports.Interface.JobTypes jobTyp)
        {
            return m_ManagerPC.IsToolInstalled(jobTyp);
        }

        /// <summary>
        /// Setzt Pointer auf KnotenXML\\Daten\\Bericht\\ExtAttribute
        /// und fragt von da die Attribute ab
        /// </summary>
        /// <param name="navReport">Report-XPathNavigator im XML-File.</param>
        /// <returns>IPrintDocument</returns>
        public Torderel.Irw.SystemComponents.Reports.Interface.IPrintDocument GetDocInformation(XPathNavigator navReport)
        {
            // XPathNavigator.GetAttribute returns an empty string when the attribute is missing;
            // in that case the caller's navigator itself is moved to its first child before the
            // lookup.
            string sRuntimeGUID = navReport.GetAttribute("RuntimeGUID", "");
            // schaue ob es dieses Attribute schon gibt
            if (String.IsNullOrEmpty(sRuntimeGUID) == true)
            {
                navReport.MoveToFirstChild();
            }

            return (m_ManagerPC.GetDocInformation(navReport));
        }

        public Torderel.Irw.SystemComponents.Reports.Interface.IPrintDocument GetDocInformationAndClone(XPathNavigator navReport)
        {
            return m_ManagerPC.GetDocInformationAndClone(navReport);
        }

        public object RefreshDoc(XPathNavigator navReport)
        {
            return m_ManagerPC.RefreshDoc(navReport);
        }

        public void RemoveAllDocs()
        {
            m_ManagerPC.RemoveAllDocs();
        }

        public void RemoveDoc(XPathNavigator navReport)
        {
            m_ManagerPC.RemoveDoc(navReport);
        }

        #endregion Methods.Public

        #region Properties.Public

        public bool ShowProperties(bool permanent)
        {
            return m_ManagerPC.ShowProperties(permanent);
        }

        public int PdfParamSetID
        {
            get
            {
                return m_ManagerPC.PdfParamSetID;
            }
            set
            {
                m_ManagerPC.PdfParamSetID = value;
            }
        }

        public string PdfParamSetName
        {
            get
            {
                return m_ManagerPC.PdfParamSetName;
            }
        }

        public bool PdfInstalled()
        {
            return m_ManagerPC.PdfInstalled();
        }

        #endregion Properties.Public

        #region Methods.Internal

        private bool CheckPdfIsEncrypted()
        {
            bool bResult = false;
            // The wrapped manager viewed as IPrintManagerBase; when ManagerBase is unset this is
            // null and the method reports no encryption.
            Torderel.Irw.SystemComponents.Reports.Interface.IPrintManagerBase printManagerBase = m_ManagerPC;
            if (printManagerBase != null)
            {
                if (printManagerBase.PDFSecurityEnabled == true)
                {
                    bResult = true;
                }
            }
            return (bResult);
        }

        private void ActivatePdfEncryption(bool enable)
        {
            try
            {
                Torderel.Irw.SystemComponents.Reports.Interface.IPrintManagerBase printManagerBase = m_ManagerPC;
                if (printManagerBase != null)
                {
                   
                    // Nothing changes unless the wrapped manager exposes an IPDFParamManager.
                    TORDEREL.PDFIntegration.Interop.PDFDirectorBase.IPDFParamManager pdfParamManger = printManagerBase.PDFParamManager as
                                                                              TORDEREL.PDFIntegration.Interop.PDFDirectorBase.IPDFParamManager;
                    if (pdfParamManger != null)
                    {
                        // The parameter set is chosen by Settings.PdfParamSetID, which reads the
                        // wrapped manager's current settings.
                        object paramObj= pdfParamManger.GetParamSetFromID(Settings.PdfParamSetID);
                        TORDEREL.PDFIntegration.Interop.PDFDirectorBase.IPDFParamset paramSet =
                        (TORDEREL.PDFIntegration.Interop.PDFDirectorBase.IPDFParamset)paramObj;
                        TORDEREL.PDFIntegration.Interop.PDFDirectorBase.PDFSecuritySettings pdfSecuritySetting = (TORDEREL.PDFIntegration.Interop.PDFDirectorBase.PDFSecuritySettings)paramSet.SecuritySettings;
                        
                        // Switching off must come first: it fills m_sec through
                        // GetSecuritySettings before setting Enabled to false, and switching on
                        // writes that same object back. The changed set is then stored with
                        // SetParamSet.
                        if (enable)
                        {
                            pdfSecuritySetting.SetSecuritySettings(m_sec);
                        }
                        else
                        {
                            pdfSecuritySetting.GetSecuritySettings(ref m_sec);
                            pdfSecuritySetting.Enabled = enable;
                        }
                        pdfParamManger.SetParamSet(paramSet);
                    }
                }
            }
            catch (Exception Ex)
            {
                // schlucken
                Helper.TraceError(ReportsOPCodes.PrintManagerCommon, Ex);
            }
        }

        #endregion Methods.Internal

        #region IPrintManager Members

        /// <summary>
        /// Das aktive Form für den Fileexport
        /// </summary>
        public System.Windows.Forms.IWin32Window ActivWindowForExportFileDialog
        {
            get
            {
                return m_ManagerPC.ActivWindowForExportFileDialog;
            }
            set
            {
                m_ManagerPC.ActivWindowForExportFileDialog = value;
            }
        }

        public Torderel.Irw.SystemComponents.Reports.Interface.PrintManagerSettings Settings
        {
            // This is the wrapped manager's own settings object, so changes made through it last
            // until EndJob copies the snapshot back.
            get { return m_ManagerPC.Settings; }
        }

        #endregion IPrintManager Members

        #region IDisposable Members

        public void Dispose()
        {
            // Disposes the wrapped manager and clears the field; a second call does nothing, and
            // delegating members throw after disposal. The workspace and smart part are not
            // touched here.
            if (m_ManagerPC != null)
            {
                m_ManagerPC.Dispose();
            }
            m_ManagerPC = null;
        }

        #endregion

        public void StartLoop(IJobDefinition jobDefinition)
        {
            // Loop mode is handled entirely by the wrapped manager; this class adds no state of
            // its own for loops.
            m_ManagerPC.StartLoop(jobDefinition);
        }

        public void EndLoop(IJobDefinition jobDefinition)
        {
            m_ManagerPC.EndLoop(jobDefinition);
        }

        public Framework.Messages.IMessageCollection MessageCollectionLoop
        {
            get
            {
                return m_ManagerPC.MessageCollectionLoop;
            }
            set
            {
                m_ManagerPC.MessageCollectionLoop = value;
            }
        }

        public Framework.Messages.IMessageCollection CommonMessageCollectionLoop
        {
            get
            {
                return m_ManagerPC.CommonMessageCollectionLoop;
            }
            set
            {
                m_ManagerPC.CommonMessageCollectionLoop = value;
            }
        }

        public bool IsLoopModus
        {
            get
            {
                return m_ManagerPC.IsLoopModus;
            }
            set
            {
                m_ManagerPC.IsLoopModus = value;
            }
        }
    }
}
