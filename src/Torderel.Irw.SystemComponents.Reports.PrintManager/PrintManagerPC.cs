/*
 * Wraps a COM print service so that a report job can run through it. The constructor reads the
 * user's output options and creates the service. StartJob, StartPackage and StartReport, with
 * their End counterparts, then open and close output units, set page numbering and choose export
 * files. EndManager or Dispose removes the documents and terminates the service. Each report node
 * is tied to print documents through its RuntimeGUID attribute, which keys m_HashtableRGUID to a
 * MyStructDocs stack; AddDoc pushes onto it, RemoveDoc pops it, and GetDoc and GetDocInformation
 * read it. Output units are shared state that InitOutputUnit opens and EndOleOutputUnit closes, so
 * calls must come in matching pairs.
 */
using System;
using System.IO;
using System.Collections.Generic;
using System.Collections;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Xml;
using System.Xml.XPath;

using Torderel.Irw.Kernel;

using System.Windows.Forms;

using Torderel.Framework.ServiceModel;
using Torderel.Framework.Diagnostics;
using Torderel.Framework.Diagnostics.Exceptions;
using Torderel.Framework.Messages;

using Torderel.Irw.SystemComponents.Common.DataAccessIndependent.Interface;
using Torderel.Irw.SystemComponents.AppFrame.Interface;
using Torderel.Irw.SystemComponents.Reports.Kernel;
using Torderel.Irw.SystemComponents.Reports.Interface;

using TORDEREL.PDFIntegration.Interop.PDFDirectorBase;
using TORDEREL.DruckService.Interop.DVBSPrintSrv;

using Torderel.Framework.Diagnostics.RealTimeTracing;

using Torderel.Irw.SystemComponents.StandardUI.Interface;
using Torderel.Irw.SystemComponents.Goal.Interface;
using System.Drawing;

namespace Torderel.Irw.SystemComponents.Reports.PrintManager
{
    /// <summary>
    /// Registered in the type catalog under PrintManagerType.PC. The class is its own base manager,
    /// so GetPrintManagerBase stops as soon as it reaches an instance of it.
    /// </summary>
    [IrwTypeCatalogEntry(PrintManagerType.PC)]
    public class PrintManagerPC : IPrintManager, IDisposable, IPrintManagerBase, System.Xml.Serialization.IXmlSerializable
    {
        #region member variables
        /// <summary>
        /// Services stored by the constructor, which rejects null for each of them.
        /// m_ExtendedGridExporter is the exception: ExportFileDefaultExtension creates it on first
        /// use for spreadsheet jobs.
        /// </summary>
        private ISpecificEnvironmentService m_EnvironmentService;
        private IUseCaseLockingManager m_UseCaseLockingManager;
        private IMainContextManager m_MainContext;
        private IExtendedGridExportService m_ExtendedGridExportService;
        private IExtendedGridExporter m_ExtendedGridExporter;
        private IMessageManager m_MessageManager;

        /// <summary>
        /// The COM print service, created once in CreatePrintService and never recreated.
        /// EndManager and Dispose terminate it and set it to null. Many methods use it without a
        /// check, so they must run between construction and EndManager or Dispose.
        /// </summary>
        private IOlePrintService m_PrintService = null;
        /// <summary>
        /// The shareable output unit that bundles documents. InitOutputUnit creates it on demand
        /// through CreateOutputUnit, and EndOleOutputUnit ends it and sets it back to null.
        /// AddFileOutputUnit uses it when it is open, or else opens and closes one around a single
        /// file.
        /// </summary>
        private IOleOutputUnit m_OleOutputUnit = null;
        // Our Printdocs
        private Hashtable m_HashtableRGUID = new Hashtable();

        // Open Pages
        private List<IOlePropertyPage> m_Pages2Remove = new List<IOlePropertyPage>();

        // Our Outputunit
        private int psOutputUnit = 0;

        // Has crystal engine a button
        private bool buttonHook = false;

        // External Workflow
        private bool m_IsZusammenhaltenPDF = false;
        /// <summary>
        /// Set when the first package of a job has opened the whole-document PDF unit in
        /// PDFExportGesamtDoku mode 2. Later packages of the same job then write into that unit
        /// instead of asking for a new file. StartJob clears it.
        /// </summary>
        private bool m_PDFExportFirstTogetherJobDone = false;
        /// <summary>
        /// Target path of a bundled PDF. While it is non-empty, ExportFileSaveAs builds no name and
        /// only writes this path into each report's Export node. StartJob and EndJob clear it, as
        /// do EndPackage and StartPackage in mode 1.
        /// </summary>
        private string m_FileNameZusammenhaltenPDF = string.Empty;
        /// <summary>
        /// Description later written as FileDescriptionRunTime. ExportFileSaveAs sets it from the
        /// job title or from the parent and report names, and reuses it for later reports of a
        /// bundle.
        /// </summary>
        private string m_FileDescription = string.Empty;
        /// <summary>
        /// Temp subfolder that ReportTempFiles returned for the first file while
        /// BuildLogicExportFilename is off. It is passed back on later calls so that every temp
        /// file of the job lands in the same folder. StartJob resets it.
        /// </summary>
        private string m_TempDirInSubDir = string.Empty;

        private IProgrammEinstellungenService m_ProgrammEinstellungenService;
        private IReportServer m_ReportServer;

        /// <summary>
        /// Layouts read by ReadXml, keyed by RuntimeGUID, that wait until their document exists.
        /// AddDoc applies a matching entry to the new document and then removes it, so each saved
        /// layout is used exactly once.
        /// </summary>
        private Dictionary<string, PrintDocumentPC.LayoutSettings> m_SavedPrintLayouts = new Dictionary<string, PrintDocumentPC.LayoutSettings>();

        // Clientreport. Paketbildung
        private bool m_InitOutputUnitForOneReport = false;
        /// <summary>
        /// Copy of DruckAuftraegeZusammmenhalten taken in StartPackage. StartPackage may force
        /// bundling on when more than one copy is printed, and EndPackage restores the setting from
        /// this copy.
        /// </summary>
        private bool m_DruckAuftraegeZusammmenhalten_SAV = false;

        // Die Anzahl der auszugebenden Docs wird über Crystal gekapselt (Selektoren).
        // Die Anzahl der Druckexemple oder Ziele wird von diesem Programmteil vorgegeben.
        private int m_AnzahlDruck = 1;

        // Anzahl der Reports innerhalb einer Schleife
        private int? m_ReportCount = null;

        // pdf security variables
        private int m_PdfParamSetID;
        /// <summary>
        /// Set only by Abort, cleared by StartJob, and read through isAborted.
        /// </summary>
        private bool m_Abort = false;
        /// <summary>
        /// Message collections for loop runs. They are only stored here, and StartLoop and EndLoop
        /// reset both to null.
        /// </summary>
        private IMessageCollection m_MessageCollectionLoop = null;
        private IMessageCollection m_CommonMessageCollectionLoop = null;

        /// <summary>
        /// True between StartLoop and EndLoop. In that window a single-document PDF export with
        /// SeparateLoopDocs off writes into the one unit that StartLoop opened, instead of into one
        /// unit per report.
        /// </summary>
        private bool m_IsLoopModus = false;
        /// <summary>
        /// Security settings of the current PDF parameter set, captured by RestorePDFParams before
        /// it completes them. RestoreSavedEmptySecuritySettings writes them back and clears the
        /// field. A non-null value means a capture is waiting to be restored.
        /// </summary>
        private object m_SaveEmptySecuritySettings = null;

        // Seitenbreitenformat für PDF
        private int PageMarginsID = 1 + 10;         // CSPAGEMARG.VBD+10 COMMDLG_PAGESETUP_PAGEMARGINS
        /// <summary>
        /// PageMarginsID and PageFormatID are the numbers of built-in pages 1 and 2 plus 10.
        /// AddPages inserts its own pages under these numbers and removes the built-in pages 1 and
        /// 2.
        /// </summary>
        private int PageFormatID = 2 + 10;          // CSPAGEFORM.VBD+10 COMMDLG_PAGESETUP_PAPERPROPERTIES
        /// <summary>
        /// Page numbers under which AddPages inserts the custom property pages and RemovePages
        /// takes them out again. Each page must use the same number in both methods, or it stays in
        /// the document's dialog.
        /// </summary>
        private int PageHeatFootID = 13;
        private int PageHeatFootExID = 14;
        private int PageLineID = 15;
        private int PageExtrasID = 16;
        private int PageHeatFootAnlagID = 17;       // Anlagenkettenspiegel
        private int PageHeatFootIDBKB = 18;         // Kopf/Fuß BKB

        #endregion

        /// <summary>
        /// Rejects null for every injected service, seeds the settings from the user's output
        /// options and the marker file, and finally creates the print service. If both creation
        /// attempts in CreatePrintService fail, that exception leaves the constructor, so no
        /// instance exists without a service.
        /// </summary>
        public PrintManagerPC([ServiceDependency] IProgrammEinstellungenService progService,
                              [ServiceDependency] ISpecificEnvironmentService environmentservice,
                              [ServiceDependency] IReportServer reportServer,
                              [ServiceDependency] IUseCaseLockingManager useCaseLockingManager,
                              [ServiceDependency] IMainContextManager mainContext,
                              [ServiceDependency] IExtendedGridExportService extendedGridExportService,
                              [ServiceDependency] IMessageManager messageManager)
        {
            Guard.ArgumentNotNull(progService, "progService");
            Guard.ArgumentNotNull(environmentservice, "environmentservice");
            Guard.ArgumentNotNull(reportServer, "reportServer");
            Guard.ArgumentNotNull(useCaseLockingManager, "useCaseLockingManager");
            Guard.ArgumentNotNull(mainContext, "mainContext");
            Guard.ArgumentNotNull(extendedGridExportService, "extendedGridExportService");
            Guard.ArgumentNotNull(messageManager, "messageManager");

            this.m_ProgrammEinstellungenService = progService;
            this.m_EnvironmentService = environmentservice;
            this.m_UseCaseLockingManager = useCaseLockingManager;
            this.m_MainContext = mainContext;
            this.m_ExtendedGridExportService = extendedGridExportService;
            this.m_ReportServer = reportServer;
            this.m_MessageManager = messageManager;

            // The output options are required: a null result fails the guard and stops
            // construction before the print service is created.
            OptionenAusgebenUserSettings userSettingsOptAusgeben = m_ProgrammEinstellungenService.GetUserSettings<OptionenAusgebenUserSettings>("Torderel.Irw.BusinessComponents.Common.ProgrammEinstellungen.OptionSettingAusgeben");
            Guard.ArgumentNotNull(userSettingsOptAusgeben, "userSettingsOptionAusgeben");
            m_PrintManagerSettings.PDFExportGesamtDoku = userSettingsOptAusgeben.ComboBoxPdfexportGesamtDoku;
            m_PrintManagerSettings.SeparateLoopDocs = userSettingsOptAusgeben.CheckEinzeldokumentKostenstelle;
            m_PrintManagerSettings.BuildLogicExportFilename = true; // Programmlogik baut den ExportFileName zusammen. Muss bei FixFullFileName abgeschaltet werden um den gewünschten Filenamen in FixFullFilename nicht zu zerstören

            // Name of our DBase
            string componentIDBasis = m_EnvironmentService.GetComponentIdBasis();

            // ZoomSeitenansicht: Die PrintEngine hat intern mit 96 DPI gearbeitet. In der Vorschau wurde nur der Zoomfaktor 100% unterstützt.
            // CypDruck kann mit verschiedenen DPI-Werten arbeiten (72, 96, 300). Dies setzt aber voraus dass die Zoomwerte von der alten
            // PrintEngine im Fenster Einrichtung/Ausgeben/Format gesetzt werden. Bis alles umgestellt ist, wird in der Vorschau ein Zoomfaktor von 100% verwendet.
            m_PrintManagerSettings.ZoomLevelSeitenansicht = 1; // = Zoomfaktor 100%
            // Optionsschalter, der die Werkzeugleiste für die Exportengene der Crystal-Preview einschaltet, wird vorerst nicht in Zentrale eingebunden!
            m_PrintManagerSettings.ShowCrystalToolbarExport = 0;
            // The export toolbar of the preview is switched on only by the presence of
            // ShowCrystalToolbarExport.ini in the print service folder, and the file's content is
            // never read. Init4Crystal can switch it off again when no export use case is
            // unlocked.
            string strIniFileName = m_EnvironmentService.GetPrintServicePath();
            strIniFileName += @"\ShowCrystalToolbarExport.ini";
            if (File.Exists(strIniFileName))
                m_PrintManagerSettings.ShowCrystalToolbarExport = 1;

            // The two layout database values are passed with the component ID to
            // CreatePrintService, which opens the layout store with them.
            string mdbVersion = m_EnvironmentService.GetPrintServiceMdbVersion();
            string mdbName = m_EnvironmentService.GetPrintServiceMdbName();

            // Created last, so that every setting above is in place before the service exists.
            CreatePrintService(componentIDBasis, mdbVersion, mdbName);
        }

        #region IPrintManagerBase Members
        /// <summary>
        /// Always returns null, and the setter ignores the value. This ends the recursion in
        /// GetPrintManagerBase. XmlIgnore keeps the property out of XML serialization.
        /// </summary>
        [System.Xml.Serialization.XmlIgnore]
        public IPrintManager ManagerBase
        {
            get { return null; }
            set { }
        }
        #endregion

        /// <summary>
        /// returns the BasePrintManager
        /// </summary>
        /// <param name="mb">PrintManagerPC</param>
        /// <returns></returns>
        public static PrintManagerPC GetPrintManagerBase(IPrintManager mb)
        {
            // Follows ManagerBase links from a wrapping manager until it reaches a PrintManagerPC.
            // It returns null for null input, or when a chain ends in a null ManagerBase. For
            // example, a wrapper whose ManagerBase is a PrintManagerPC returns that instance after
            // one recursive step.
            if (mb == null)
                return null;
            PrintManagerPC pm = mb as PrintManagerPC;
            if (pm != null)
                return pm;
            return GetPrintManagerBase(mb.ManagerBase);
        }

        /// <summary>
        /// True after Abort until the next StartJob.
        /// </summary>
        public bool isAborted
        {
            get { return m_Abort; }
        }

        /// <summary>
        /// Dispose() calls the Garbage Collector.
        /// GC will remove our printdoc(s).
        /// </summary>
        public void Dispose()
        {
            // Tears down in a fixed order: documents first, then the output unit, then the
            // service. RemoveAllDocs skips removal when m_PrintService is null, so documents must
            // be removed while the service still exists. After this, both m_HashtableRGUID and
            // m_PrintService are null.
            RemoveAllDocs();
            EndOleOutputUnit(null);

            if (m_PrintService != null)
                m_PrintService.Terminate();
            m_PrintService = null;

            // Dropping the owner window means any later export dialog fails its guard in
            // ExportFileDialog.
            this.ActivWindowForExportFileDialog = null;
            if (m_HashtableRGUID != null)
                m_HashtableRGUID.Clear();
            m_HashtableRGUID = null;

            this.m_ProgrammEinstellungenService = null;
            this.m_ExtendedGridExportService = null;
            this.m_ExtendedGridExporter = null;
            this.m_ReportServer = null;
        }

        /// <summary>
        /// Adding Doc via ClassName and DocType
        /// </summary>
        /// <param name="reportName"></param>
        /// <param name="DocTypeDruckService"></param>
        public void AddDoc(string reportName, string DocTypeDruckService)
        {
            // no validation
            if (DocTypeDruckService.Length > 0)
                m_PrintService.AddDoc(reportName, DocTypeDruckService);
        }

        /// <summary>
        /// Adding a Doc via Reportstructure
        /// </summary>
        /// <param name="navReport"></param>
        /// <returns>the Doc is OlePrintDoc</returns>
        public object AddDoc(XPathNavigator navReport)
        {
            // Returns null with no side effects unless the navigator is on a Report element. For
            // the first use of a RuntimeGUID it creates the print document and a container for it.
            // For a repeated use it pushes a null placeholder onto the existing container and
            // returns null, so that RemoveDoc can later pop the placeholder without touching the
            // shared document.
            IOlePrintDoc printdoc = null;

            if (navReport.Name != "Report")
                return null;

            // Att <Report Name
            string strName = navReport.GetAttribute("Name", "");
            // Att <Report RuntimeGUID
            string strRuntimeGUID = navReport.GetAttribute("RuntimeGUID", "");
            if (strRuntimeGUID.Length == 0)
            {
                // A missing RuntimeGUID is created on the report node itself, so later calls with
                // the same node find the same container. The attribute is read back on the next
                // line rather than keeping the generated string.
                navReport.CreateAttribute("", "RuntimeGUID", "", Guid.NewGuid().ToString("D"));
            }
            strRuntimeGUID = navReport.GetAttribute("RuntimeGUID", "");

            // Doctype der DruckService-DB
            XPathNavigator nav = navReport.SelectSingleNode(".//Layout/DruckService");
            // Without a Layout/DruckService node the doc type stays empty. No document is then
            // created, and a null entry is stored for the GUID.
            string strDocType = "";
            string strDocName = "";
            if (nav != null)
            {
                strDocType = nav.GetAttribute("DocType", "");
                // DocName überschreibt den Reportnamen.
                strDocName = nav.GetAttribute("DocName", "");
                if (strDocName.Length > 0)
                    strName = strDocName;

                // The service is checked only when a DruckService node exists, because only then
                // can a document be created.
                Guard.ArgumentNotNull(m_PrintService, "No valid Printservice.");

            }

            // Gleiche Report wird in einem Job x-mal ausgegeben, dann bleibt dieser Report in Basis.
            // Einfach die gleiche PrintDoc fuer dieses GUID weiter verwenden
            // am Ende wieder removen
            // Wir brauchen eine Referenze auf die Docs
            MyStructDocs myDocs = (MyStructDocs)m_HashtableRGUID[strRuntimeGUID];
            // First use of this GUID. The else branch below handles reuse of an existing
            // container.
            if (myDocs == null)
            {
                myDocs = new MyStructDocs();
                // the Doc itself
                try
                {
                    // An empty doc type skips creation, and printdoc stays null for the
                    // container's first entry.
                    if (strDocType.Length > 0)
                    {
                        // Es soll ein Dokument erzeugt werden
                        // Printdokument wird geerbt

                        printdoc = m_PrintService.AddDoc(strName, strDocType) as IOlePrintDoc;

                        // A result that is not an IOlePrintDoc becomes an IrwException here. That
                        // exception is not a COMException, so it passes through the catch below
                        // unchanged.
                        if (printdoc == null)
                        {
                            // REB22056 - Problem beim Anlegen eines Documents mit dem PrintService
                            string errorMessage = "Es trat ein Problem beim Anlegen eines Documents mit dem PrintService auf." +
                                "\r\nBitte rufen Sie die Auswertung erneut auf.\r\nProblem bei AddDoc(PrintDoc ist null)" +
                                " - DocType = " + strDocType + " Name = " + strName;
                            throw new IrwException(
                                "REB22056",
                                errorMessage,
                                ExceptionMessagePriority.High
                                );
                        }
                    }
                }
                catch (COMException ex)
                {
                    // A COM failure is traced and rethrown as an IrwException, with a code taken
                    // from the message. A message shorter than 8 characters is used whole; a
                    // longer one gives the 7 characters after the first. For example, a
                    // 20-character message yields characters 1 through 7.
                    printdoc = null;

                    Helper.TraceError(ReportsOPCodes.PrintManagerCommon, ex);
                    String errorNumberAsString = "";
                    if (ex.Message.Length < 8)
                        errorNumberAsString = ex.Message;
                    else
                        errorNumberAsString = ex.Message.Substring(1, 7);

                    throw new Torderel.Irw.Kernel.IrwException(errorNumberAsString, ex.Message, ex);
                }

                // Table for documents and reports
                try
                {
                    // The container enters the table only after creation succeeded, so a failed
                    // creation leaves no entry behind. A layout saved by ReadXml under this GUID
                    // is applied once to the new document and then dropped.
                    myDocs.Add(printdoc);
                    m_HashtableRGUID.Add(strRuntimeGUID, myDocs);

                    // ursprünglich mal gelöscht, ist aber wichtig fuer das Einrichten
                    PrintDocumentPC.LayoutSettings savedPrintLayouts;
                    if (m_SavedPrintLayouts.TryGetValue(strRuntimeGUID, out savedPrintLayouts))
                    {
                        PrintDocumentPC.SetPrintLayout(printdoc, savedPrintLayouts);
                        m_SavedPrintLayouts.Remove(strRuntimeGUID);
                    }
                }
                catch (Exception ex)
                {
                    Helper.TraceError(ReportsOPCodes.PrintManagerCommon, ex);
                    // REB22055 - Problem bei SetPrintLayout in AddDoc
                    throw new IrwException("REB22055","Problem bei SetPrintLayout in AddDoc - " +
                        "Es trat ein Problem beim Anlegen eines Documents mit dem PrintService auf. " +
                        "DocType = " + strDocType, ExceptionMessagePriority.High, ex
                        );
                }
            }
            else
            {
                // the Doc itself
                ((MyStructDocs)m_HashtableRGUID[strRuntimeGUID]).Add(null);
            }
            // On reuse printdoc is still null. Callers therefore get null for a repeated report
            // and must reach the shared document through GetDoc or GetDocInformation.
            return printdoc;
        }

        /// <summary>
        /// MoveDoc. DruckService intern.
        /// The Position of a Doc will be changed with offSet.
        /// </summary>
        /// <param name="navReport"></param>
        /// <param name="offSet"></param>
        public void MoveDoc(XPathNavigator navReport, int offSet)
        {
            // Does nothing for a non-Report node, a missing RuntimeGUID or an unknown GUID.
            // Otherwise it moves the container's newest non-null document by offSet within the
            // service's document order.
            if (navReport.Name != "Report")
                return;

            // Att <Report RuntimeGUID
            string strRuntimeGUID = navReport.GetAttribute("RuntimeGUID", "");
            if (strRuntimeGUID.Length == 0)
                return;

            // Doccontainer. Es kann mehrere DruckService-Docs geben. Sie stecken im DocsContainer
            MyStructDocs myDocs = (MyStructDocs)m_HashtableRGUID[strRuntimeGUID];
            if (myDocs == null)
                return;

            // PrintDoc skips null placeholders, so the move applies to a real document unless
            // every entry is null.
            m_PrintService.MoveDoc(myDocs.PrintDoc, offSet);
        }

        /// <summary>
        /// RefreshDoc
        /// Es kann mehrere DruckService-Docs geben. Sie stecken im DocsContainer.
        /// Ändert sich der DocType, wird ein neuer Doc angelegt und der alte Doc im DruckService entfernt.
        /// </summary>
        /// <param name="navReport"></param>
        public object RefreshDoc(XPathNavigator navReport)
        {
            // DruckDokument als CypPrintDoc
            IOlePrintDoc printdoc = null;

            // For an unknown GUID this behaves like AddDoc. For a known GUID it keeps the
            // container and compares the DruckService doc type with the type of the first
            // document. When they differ, it creates a document of the new type, swaps it in and
            // removes the old one from the service. An empty doc type leaves everything unchanged
            // and returns null. Every exception, including one from AddDoc, is traced and results
            // in null.
            try
            {
                // Der Auftrag ist nicht leer, also recht method!
                if (navReport.Name != "Report")
                    return null;

                // Att <Report Name
                string strName = navReport.GetAttribute("Name", "");
                string strRuntimeGUID = navReport.GetAttribute("RuntimeGUID", "");
                // Unlike AddDoc, this also treats a null attribute value as missing.
                if (String.IsNullOrEmpty(strRuntimeGUID))
                {
                    navReport.CreateAttribute("", "RuntimeGUID", "", Guid.NewGuid().ToString("D"));
                }
                strRuntimeGUID = navReport.GetAttribute("RuntimeGUID", "");

                // Doctype der DruckService-DB
                XPathNavigator nav = navReport.SelectSingleNode(".//Layout/DruckService");
                string strDocType = "";
                string strDocName = "";
                if (nav != null)
                {
                    strDocType = nav.GetAttribute("DocType", "");
                    // DocName überschreibt den Reportnamen.
                    strDocName = nav.GetAttribute("DocName", "");
                    if (!String.IsNullOrEmpty(strDocName))
                        strName = strDocName;

                    Guard.ArgumentNotNull(m_PrintService, "No valid Printservice.");
                }
                MyStructDocs myDocs = (MyStructDocs)m_HashtableRGUID[strRuntimeGUID];

                // The container is looked up after the GUID was ensured, so a report seen for the
                // first time goes through the full AddDoc path.
                if (myDocs == null)
                    return AddDoc(navReport);
                else
                {
                    // Test ob es verschiedene Print-Doc-Typen zu einem RuntimeGUID im Container haben können.
                    if (!String.IsNullOrEmpty(strDocType))
                    {
                        try
                        {
                            // GetType here is the print service's method, which returns the doc
                            // type as a string; it is not Object.GetType. The comparison uses the
                            // container's first entry, ParentPrintDoc.
                            string docTypeActual = myDocs.ParentPrintDoc.GetType();
                            // Nur wechseln wenn sich der Typ geändert hat. Dann den alten Doc aber aus dem DocsContainer entfernen,
                            // dadurch kommt es zum Release des Doc im DruckService.
                            if ((docTypeActual != strDocType))
                            {
                                // The new document is created before the old one is swapped out,
                                // so a failed creation leaves the container as it was.
                                printdoc = m_PrintService.AddDoc(strName, strDocType) as IOlePrintDoc;
                                // Replace puts the new document at the first non-null position and
                                // returns the displaced one. If every entry is null, nothing is
                                // stored and null comes back, so no removal follows.
                                IOlePrintDoc oldDoc = myDocs.Replace(printdoc);
                                if (oldDoc != null)
                                    m_PrintService.RemoveDoc(oldDoc);
                            }
                            else
                            {
                                // Same type: the existing first document is reused and returned.
                                printdoc = myDocs.ParentPrintDoc;
                            }
                        }
                        catch (Exception ex)
                        {
                            // A failure while switching types returns null and leaves whatever the
                            // container held at that moment.
                            printdoc = null;
                            Helper.TraceError(ReportsOPCodes.PrintManagerCommon, ex);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                Helper.TraceError(ReportsOPCodes.PrintManagerCommon, ex);
            }

            return printdoc;
        }

        /// <summary>
        /// CloneDoc
        /// Lege einen zweiten Doc im PrintService an mit den gleichen Einstellungen wie der Erste Doc.
        /// ACHTUNG! Wird FixFullFileName benutzt dann MUSS CloneDoc genutzt werden, sonst wird es ggf.
        /// bei Dokumenten mit mehreren Einzeldocs eine falsche Datei benutzt bzw. Einstellungen gehen verloren.
        /// This feature was mainly introduce to for page setup 2nd reports.
        /// </summary>
        /// <param name="navReport"></param>
        /// <returns>the cloned doc</returns>
        private object CloneDoc(XPathNavigator navReport)
        {
            // Creates a second service document with the same doc type and name and pushes it onto
            // the existing container. It then copies the document data and the print layout from
            // the container's first document into it. A RuntimeGUID and a container are required.
            // Any failure is traced, and the method returns null or the partly prepared document.
            IOlePrintDoc second = null;

            try
            {
                string strName = navReport.GetAttribute("Name", "");
                string strRuntimeGUID = navReport.GetAttribute("RuntimeGUID", "");
                // The guard throws when the GUID is missing, and the catch below turns that into a
                // null result.
                Guard.MemberNotNullOrEmptyString(strRuntimeGUID, "No valid RuntimeGUID");

                XPathNavigator nav = navReport.SelectSingleNode(".//Layout/DruckService");
                string strDocType = "";
                string strDocName = "";
                if (nav != null)
                {
                    strDocType = nav.GetAttribute("DocType", "");
                    strDocName = nav.GetAttribute("DocName", "");
                    if (strDocName.Length > 0)
                        strName = strDocName;

                    Guard.ArgumentNotNull(m_PrintService, "No valid Printservice.");
                }
                MyStructDocs myDocs = (MyStructDocs)m_HashtableRGUID[strRuntimeGUID];
                // A report never passed to AddDoc has no container, so it cannot be cloned.
                Guard.ArgumentNotNull(myDocs, "No valid runtimeguid in m_HashtableRGUID.");

                IOlePrintDoc first = myDocs.ParentPrintDoc;
                // The first document's layout is taken before the clone exists, because the
                // clone's layout is filled from it below.
                IOlePrintLayout firstPrintLayout = first.GetPrintLayout() as IOlePrintLayout;
                // DruckDokument
                second = m_PrintService.AddDoc(strName, strDocType) as IOlePrintDoc;

                // Pushing before copying makes the clone the container's PrintDoc.
                // GetDocInformationAndClone wraps it, and RemoveDoc or RemoveSaveDoc later pops it
                // again.
                myDocs.Add(second);

                IOlePrintLayout secondPrintLayout = second.GetPrintLayout() as IOlePrintLayout;

                // Daten initialisieren durch 2. Aufruf
                second.Copy(first);
                // The layout is copied separately after the document copy, so the clone ends up
                // with the first document's layout settings as well as its data.
                secondPrintLayout.Copy(firstPrintLayout);
            }
            catch (Exception ex)
            {
                Helper.TraceError(ReportsOPCodes.PrintManagerCommon, ex);
            }
            return second;
        }

        /// <summary>
        /// GetDoc. DruckService intern.
        /// Mehrere Docs kommen im DocsContainer vor.
        /// Es wird die letzte PrintDoc vom DocContainer zurück geliefert.
        /// </summary>
        /// <param name="navReport"></param>
        /// <returns></returns>

        public IOlePrintDoc GetDoc(XPathNavigator navReport)
        {
            // Returns the newest non-null entry of the container for the node's RuntimeGUID, or
            // null when the GUID is unknown or missing. Unlike GetDocInformation, it does not use
            // the first entry.
            IOlePrintDoc printdoc = null;
            try
            {
                // Att <Report RuntimeGUID
                string strRuntimeGUID = navReport.GetAttribute("RuntimeGUID", "");
                // Doccontainer. Es kann mehrere DruckService-Docs geben. Sie stecken im DocsContainer
                MyStructDocs myDocs = (MyStructDocs)m_HashtableRGUID[strRuntimeGUID];
                if (myDocs == null)
                    printdoc = null;
                else
                    printdoc = myDocs.PrintDoc; // letzter nicht entfernter Doc kommt im Container vor.
            }
            catch (Exception myProcError)
            {
                Helper.TraceError(ReportsOPCodes.PrintManagerCommon, myProcError);
            }
            return printdoc;
        }

        /// <summary>
        /// GetDocInformation. Der ParentPrint's werden rausgezogen.
        /// ParentDoc wird in DruckService-Document-Container erzeugt, welcher wiederum als DBasis-Print-Document trägt (und einen Zugriff auf die allg. RBasis.PrintDoc hat).
        /// Wird die betreffende PrintDoc aus der Verwendung entnommen, so wird im DruckService-Document-Container ggf. aufgeräumt.
        /// </summary>
        /// <param name="navReport"></param>
        /// <returns></returns>
        public IPrintDocument GetDocInformation(XPathNavigator navReport)
        {
            // Wraps the container's first document, the one created at the first AddDoc, in a new
            // PrintDocumentPC on every call. It returns null when the GUID is unknown or the first
            // entry is a null placeholder. A failure is wrapped only so it can be traced and sent;
            // nothing leaves the method.
            IPrintDocument printDocumentPC = null;
            try
            {
                string strRuntimeGUID = navReport.GetAttribute("RuntimeGUID", "");
                MyStructDocs myDocs = (MyStructDocs)m_HashtableRGUID[strRuntimeGUID];

                // ParentPrintDoc is null for an empty container or a leading placeholder, and
                // neither case creates a wrapper.
                if (myDocs != null && myDocs.ParentPrintDoc != null)
                    printDocumentPC = new PrintDocumentPC(myDocs.ParentPrintDoc, m_PrintService);
            }
            catch (Exception myProcException)
            {
                try
                {
                    // Throwing and catching at once gives the trace an IrwException with this
                    // code, carrying the original exception as its inner exception.
                    throw new IrwException("REB22058", myProcException.Message, ExceptionMessagePriority.High, myProcException);
                }
                catch (Exception ex)
                {
                    // The exception is both sent through the default exception channel and written
                    // to the component trace.
                    Tracer.ForceDefaultExceptionTraceAndSend(new Torderel.Framework.Diagnostics.Exceptions.ExceptionTraceAndSendInformation() { Exception = ex, Trigger = Torderel.Framework.Diagnostics.Exceptions.TriggerForSendingExceptionInformation.ExceptionOccured });
                    Helper.TraceError(ReportsOPCodes.PrintManagerCommon, ex);
                }
            }
            return printDocumentPC;
        }

        /// <summary>
        /// GetDocInformationAndClone
        /// This feature was mainly introduce to for page setup 2nd reports.
        /// </summary>
        /// <param name="navReport"></param>
        /// <returns>Clone des ParentDocs</returns>
        public IPrintDocument GetDocInformationAndClone(XPathNavigator navReport)
        {
            // Clones the first document and wraps the clone, which is now the container's newest
            // entry. Changes made through the returned object therefore affect only the clone. A
            // missing container fails the guard, ends in the catch and gives null.
            PrintDocumentPC printDocumentPC = null;
            try
            {
                string strRuntimeGUID = navReport.GetAttribute("RuntimeGUID", "");
                MyStructDocs myDocs = (MyStructDocs)m_HashtableRGUID[strRuntimeGUID];
                Guard.ArgumentNotNull(myDocs, "No valid myDocs.");

                // The clone is made only when a first document exists to copy from.
                if (myDocs.ParentPrintDoc != null)
                {
                    CloneDoc(navReport);
                    // The wrapper uses PrintDoc rather than ParentPrintDoc, so it points to the
                    // clone that CloneDoc just pushed.
                    printDocumentPC = new PrintDocumentPC(myDocs.PrintDoc, m_PrintService);
                }
            }
            catch (Exception myProcException)
            {
                try
                {
                    throw new IrwException("REB22059", myProcException.Message, ExceptionMessagePriority.High, myProcException);
                }
                catch (Exception ex)
                {
                    Tracer.ForceDefaultExceptionTraceAndSend(new Torderel.Framework.Diagnostics.Exceptions.ExceptionTraceAndSendInformation() { Exception = ex, Trigger = Torderel.Framework.Diagnostics.Exceptions.TriggerForSendingExceptionInformation.ExceptionOccured });
                    Helper.TraceError(ReportsOPCodes.PrintManagerCommon, ex);
                }
            }

            return printDocumentPC;
        }

        public string GetAllExtAttributes(XPathNavigator navReport)
        {
            try
            {
                // Returns the extended attributes of the report's first document, or an empty
                // string when there is no document or reading fails.
                PrintDocumentPC printDocumentPC = this.GetDocInformation(navReport) as PrintDocumentPC;
                if (printDocumentPC != null)
                    return printDocumentPC.GetAllExtAttributes();
            }
            catch (Exception myProcError)
            {
                Helper.TraceError(ReportsOPCodes.PrintManagerCommon, myProcError);
            }
            return "";
        }

        /// <summary>
        /// RemoveDoc. Das letzte Doc aus dem DocsContainer wird entfernt.
        /// Ganz am Schluß wird der Container komplett entfernt.
        /// Summierungs-Liszen-Tabellen laufen über einen einzigen Cont mit mehreren Docs durch.
        /// Einfach die gleiche PrintDoc für dieses GUID weiter verwenden.
        /// </summary>
        /// <param name="navReport"></param>
        public void RemoveDoc(XPathNavigator navReport)
        {
            // Undoes one AddDoc for the report. With one entry or fewer left, the container leaves
            // the table and its newest non-null document is removed from the service. Otherwise
            // only the top entry is popped, and it is removed from the service only if it is a
            // real document. Example: a report added three times holds [doc, null, null]; two
            // calls pop the nulls, and the third removes doc and the table entry.
            try
            {
                // zumindest ist es ein report
                if (navReport.Name != "Report")
                    return;

                // Att <Report RuntimeGUID
                string strRuntimeGUID = navReport.GetAttribute("RuntimeGUID", "");
                MyStructDocs myDocs = (MyStructDocs)m_HashtableRGUID[strRuntimeGUID];
                if (myDocs != null)
                {
                    // Zaehler counts null placeholders too, so the shared document stays alive
                    // until the last matching call.
                    if (myDocs.Zaehler <= 1)
                    {
                        m_HashtableRGUID.Remove(strRuntimeGUID);
                        // The service may already be null after EndManager; the table entry is
                        // still removed in that case.
                        if (m_PrintService != null && myDocs.PrintDoc != null)
                            m_PrintService.RemoveDoc(myDocs.PrintDoc);
                    }
                    else
                    {
                        // Metode Remove des myDocs gibt den letzen objekt zurück.
                        // Fall es ein Printdoc ist, dann gebe es frei.
                        IOlePrintDoc printDoc = myDocs.Remove();
                        // A popped placeholder is null and needs no release.
                        if (printDoc != null)
                        {
                            m_PrintService.RemoveDoc(printDoc);
                        }
                    }
                }
            }
            catch (Exception myProcError)
            {
                Helper.TraceError(ReportsOPCodes.PrintManagerCommon, myProcError);
            }
        }


        /// <summary>
        /// RemoveSaveDoc. Der letzte Doc des DocsContainers wird stillschweigend entfernt.
        /// </summary>
        /// <param name="navReport"></param>
        public void RemoveSaveDoc(XPathNavigator navReport)
        {
            // Always pops the top entry, even the last one, and never takes the container out of
            // the table. An emptied container can therefore stay keyed by its GUID, and GetDoc and
            // GetDocInformation return null for it.
            try
            {
                if (navReport.Name != "Report")
                    return;

                // Att <Report RuntimeGUID
                string strRuntimeGUID = navReport.GetAttribute("RuntimeGUID", "");
                MyStructDocs myDocs = (MyStructDocs)m_HashtableRGUID[strRuntimeGUID];
                if (myDocs != null)
                {
                    // The popped entry is removed from the service only when it is a real document
                    // and the service still exists.
                    IOlePrintDoc oldDoc = myDocs.Remove();
                    if (m_PrintService != null && oldDoc != null)
                    {
                        // DruckService 5.1 bug workaround
                        oldDoc.SetToolInterfaces(null, null);
                        System.Windows.Forms.Application.DoEvents();
                        m_PrintService.RemoveDoc(oldDoc);
                    }
                }
            }
            catch (Exception myProcError)
            {
                Helper.TraceError(ReportsOPCodes.PrintManagerCommon, myProcError);
            }
        }

        /// <summary>
        /// RemoveAllDocs. Alle Docs der DocsContainer werden im DruckService entfernt.
        /// </summary>
        public void RemoveAllDocs()
        {
            // For each container, removes only its newest non-null document from the service, then
            // clears the table even if some removals failed. Errors are traced per document so the
            // loop continues with the rest.
            try
            {
                foreach (DictionaryEntry DE in m_HashtableRGUID)
                {
                    MyStructDocs myDocs = (MyStructDocs)DE.Value;
                    // Containers holding only placeholders are skipped.
                    if (m_PrintService != null && myDocs.PrintDoc != null)
                    {
                        try
                        {
                            m_PrintService.RemoveDoc(myDocs.PrintDoc);
                        }
                        catch (Exception ex)
                        {
                            Helper.TraceError(ReportsOPCodes.PrintManagerCommon, ex);
                        }
                    }
                }
            }
            catch (Exception myProcError)
            {
                Helper.TraceError(ReportsOPCodes.PrintManagerCommon, myProcError);
            }
            // Cleared outside the try, so the table is empty after every call.
            m_HashtableRGUID.Clear();
        }

        /// <summary>
        /// Show dtabase defined Properties of the Printdoc(s)
        /// </summary>
        /// <returns></returns>
        public bool ShowProperties(bool permanent)
        {
            // Shows the service's document properties dialog and returns true when it returns 1.
            // With permanent set, every document the service holds gets the custom pages.
            // Otherwise only each container's first document gets them, and each container's
            // newest document is hidden while the dialog is open, if it is visible and differs
            // from the first. Afterwards pages are removed, hidden documents are shown again and
            // the page objects are released. Any error is traced, and apply keeps its last value.
            bool apply = false;

            try
            {
                Guard.ArgumentNotNull(m_PrintService, "No valid Printservice.");

                List<IOlePrintDoc> pagesList = new List<IOlePrintDoc>();
                List<IOlePrintDoc> listWithPages = new List<IOlePrintDoc>();

                // The permanent case walks the service's own list by index until GetDoc returns
                // null. This includes documents that are not in the table.
                if (permanent)
                {
                    int i = 0;
                    object printDoc = null;
                    // Wenn es einen Doc mehrfach in einem Report gibt, dann wird der Report als einer dargestellt.
                    // Die mehrfach Docs sind nicht im PrintDocContainer enthalten.
                    while ((printDoc = m_PrintService.GetDoc(i)) != null)
                    {
                        i++;
                        IOlePrintDoc oInterface = printDoc as IOlePrintDoc;
                        if (oInterface != null)
                        {
                            // Pages must be in place before the dialog opens; listWithPages
                            // records the documents that need them removed afterwards.
                            AddPages(oInterface, permanent);
                            listWithPages.Add(oInterface);
                        }
                    }
                }
                else
                {
                    // The non-permanent case works only on documents known to this manager through
                    // the table.
                    foreach (DictionaryEntry DE in m_HashtableRGUID)
                    {
                        MyStructDocs myDocs = (MyStructDocs)DE.Value;
                        // The first document of each container carries the pages.
                        IOlePrintDoc oInterface = myDocs.ParentPrintDoc;
                        if (m_PrintService != null && oInterface != null)
                            AddPages(oInterface, permanent);

                        // Alle Docs hart da wir auch alle Untis brauchen
                        oInterface = myDocs.PrintDoc;
                        // ReferenceEquals keeps the first document itself from being hidden.
                        // Documents that are already hidden are left alone, so the later unhide
                        // only shows documents hidden here.
                        if (!object.ReferenceEquals(myDocs.ParentPrintDoc, oInterface) && !(oInterface.IsHidden()))
                        {
                            oInterface.Hide(true);
                            pagesList.Add(oInterface);
                        }
                    }
                }
                // Eval-Ausgebendialogbox für status
                if (this.ActivWindowForExportFileDialog != null)
                    apply = m_PrintService.DoDlgDocProperties(permanent, this.ActivWindowForExportFileDialog.Handle) == 1;
                else
                    apply = m_PrintService.DoDlgDocProperties(permanent, System.Reflection.Missing.Value) == 1;

                // Cleanup mirrors the setup. The permanent case removes pages from the same
                // documents collected before the dialog, and the other case walks the table again.
                if (permanent)
                {
                    foreach (IOlePrintDoc pdoc in listWithPages)
                    {
                        RemovePages(pdoc);
                    }
                }
                else
                {
                    // The table is walked again because RemovePages needs the same first documents
                    // that AddPages used.
                    foreach (DictionaryEntry DE in m_HashtableRGUID)
                    {
                        MyStructDocs myDocs = (MyStructDocs)DE.Value;
                        IOlePrintDoc oInterface = myDocs.ParentPrintDoc;
                        if (m_PrintService != null && oInterface != null)
                            RemovePages(oInterface);
                        foreach (IOlePrintDoc pdoc in pagesList)
                        {
                            // Unhide nur, wenn es ein Crystal-Report gibt. Interop-Report haben keine Darstellung im Druckdienst, aber peersistieren im Report.
                            pdoc.Hide(false);
                        }
                    }
                }
                // The page objects are released only after every page has been taken out of its
                // document.
                DestroyAllPages();
            }
            catch (Exception ex)
            {
                Helper.TraceError(ReportsOPCodes.PrintManagerCommon, ex);
            }
            return apply;
        }

        /// <summary>
        /// FinalReleaseComObject drops all references the runtime holds to each page at once, so no
        /// page object may be used afterwards. The list is then emptied for the next dialog.
        /// </summary>
        private void DestroyAllPages()
        {
            foreach (IOlePropertyPage page in m_Pages2Remove)
            {
                // Every page created in AddPages is in this list, including pages from documents
                // that later failed.
                Marshal.FinalReleaseComObject(page);
            }

            // Emptied so the next ShowProperties starts with no stale pages.
            m_Pages2Remove.Clear();
        }

        /// <summary>
        /// Removes exactly the pages that AddPages added, using the same ext attribute flags, so
        /// the flags must not change between the two calls. For the extras page it also deletes the
        /// helper file that AddPages wrote to the temp folder and resets the button hook flag.
        /// </summary>
        private void RemovePages(IOlePrintDoc printdoc)
        {
            if (printdoc.GetExtAttributeVal("bRegisterMargins") == 1)
                printdoc.RemovePage(PageMarginsID);
            if (printdoc.GetExtAttributeVal("bRegisterFormat") == 1)
                printdoc.RemovePage(PageFormatID);
            // neue Einstellungen für Anlagenkettenspiegel
            if (printdoc.GetExtAttributeVal("bRegisterAnlagKopfFuss") == 1)
                printdoc.RemovePage(PageHeatFootAnlagID);
            if (printdoc.GetExtAttributeVal("bRegisterKopfUndFuss") == 1)
                printdoc.RemovePage(PageHeatFootID);
            if (printdoc.GetExtAttributeVal("bRegisterKopfUndFussBKB") == 1)
                printdoc.RemovePage(PageHeatFootIDBKB);
            if (printdoc.GetExtAttributeVal("bRegisterKopfUndFussEx") == 1)
                printdoc.RemovePage(PageHeatFootExID);
            if (printdoc.GetExtAttributeVal("bRegisterLineSetup") == 1)
                printdoc.RemovePage(PageLineID);
            if (printdoc.GetExtAttributeVal("bRegisterExtras") == 1)
            {
                printdoc.RemovePage(PageExtrasID);
                IOlePrintLayout layout = printdoc.GetPrintLayout() as IOlePrintLayout;
                // The helper file name comes from the layout's Dateiname: its extension becomes
                // DFM and .ed is appended. For example, a Dateiname of Abc.rpt gives Abc.DFM.ed in
                // the temp folder.
                string valDfm = Path.ChangeExtension(layout.GetExtAttributeText("Dateiname"), "DFM");
                valDfm = Path.Combine(Path.GetTempPath(), valDfm + ".ed");
                if (File.Exists(valDfm))
                    File.Delete(valDfm);
                // Clearing the flag lets the next AddPages register the button hook server again.
                if (buttonHook)
                {
                    buttonHook = false;
                }
            }
        }

        /// <summary>
        /// For each register flag set to 1 in the document's ext attributes, it creates the named
        /// property page, records it for DestroyAllPages and inserts it under its page number. The
        /// margin, format and head/foot pages replace built-in pages 1, 2 and 4; the line and
        /// extras pages are only added. A page that cannot be created fails its guard, which
        /// ShowProperties catches, and later pages are then not added.
        /// </summary>
        private void AddPages(IOlePrintDoc printdoc, bool permanent)
        {
            IOlePropertyPage page;

            if (printdoc.GetExtAttributeVal("bRegisterMargins") == 1)
            {
                page = printdoc.NewPage("Torderel.Irw.SystemComponents.Reports.Engines.OwnDSPages.OwnFibuPageMargins", "Ränder", "PSPAGE.hlp", 0) as IOlePropertyPage;
                Guard.ArgumentNotNull(page, "Torderel.Irw.SystemComponents.Reports.Engines.OwnDSPages.OwnFibuPageMargins");
                m_Pages2Remove.Add(page);
                printdoc.AddPage(page, PageMarginsID);
                // The built-in margin page 1 is taken out once the replacement sits under
                // PageMarginsID.
                printdoc.RemovePage(1);
            }
            if (printdoc.GetExtAttributeVal("bRegisterFormat") == 1)
            {
                page = printdoc.NewPage("Torderel.Irw.SystemComponents.Reports.Engines.OwnDSPages.OwnJaPageFormat", "Format", "PSPAGE.hlp", 0) as IOlePropertyPage;
                Guard.ArgumentNotNull(page, "Torderel.Irw.SystemComponents.Reports.Engines.OwnDSPages.OwnJaPageFormat");
                m_Pages2Remove.Add(page);
                printdoc.AddPage(page, PageFormatID);
                // The built-in format page 2 gives way to the replacement under PageFormatID.
                printdoc.RemovePage(2);
            }
            if (printdoc.GetExtAttributeVal("bRegisterKopfUndFuss") == 1)
            {
                page = printdoc.NewPage("Torderel.Irw.SystemComponents.Reports.Engines.OwnDSPages.OwnFibuPageHeadFoot", "Kopf/Fuß", "PSPAGE.hlp", 0) as IOlePropertyPage;
                Guard.ArgumentNotNull(page, "Torderel.Irw.SystemComponents.Reports.Engines.OwnDSPages.OwnFibuPageHeadFoot");
                m_Pages2Remove.Add(page);
                printdoc.AddPage(page, PageHeatFootID);
                // Each of the head/foot variants replaces built-in page 4.
                printdoc.RemovePage(4);
            }
            if (printdoc.GetExtAttributeVal("bRegisterKopfUndFussBKB") == 1)
            {
                page = printdoc.NewPage("Torderel.Irw.SystemComponents.Reports.Engines.OwnDSPages.OwnFibuPageHeadFootBKB", "Kopf/Fuß", "PSPAGE.hlp", 0) as IOlePropertyPage;
                Guard.ArgumentNotNull(page, "Torderel.Irw.SystemComponents.Reports.Engines.OwnDSPages.OwnFibuPageHeadFootBKB");
                m_Pages2Remove.Add(page);
                printdoc.AddPage(page, PageHeatFootIDBKB);
                printdoc.RemovePage(4);
            }
            if (printdoc.GetExtAttributeVal("bRegisterKopfUndFussEx") == 1)
            {
                page = printdoc.NewPage("Torderel.Irw.SystemComponents.Reports.Engines.OwnDSPages.OwnJaPageHeadFoot", "Kopf/Fuß", "PSPAGE.hlp", 0) as IOlePropertyPage;
                Guard.ArgumentNotNull(page, "Torderel.Irw.SystemComponents.Reports.Engines.OwnDSPages.OwnJaPageHeadFoot");
                m_Pages2Remove.Add(page);
                printdoc.AddPage(page, PageHeatFootExID);
                printdoc.RemovePage(4);
            }
            // neue Einstellungen für Anlagenkettenspiegel
            if (printdoc.GetExtAttributeVal("bRegisterAnlagKopfFuss") == 1)
            {
                page = printdoc.NewPage("Torderel.Irw.SystemComponents.Reports.Engines.OwnDSPages.OwnAnlagPageHeadFoot", "Kopf/Fuß", "PSPAGE.hlp", 0) as IOlePropertyPage;
                Guard.ArgumentNotNull(page, "Torderel.Irw.SystemComponents.Reports.Engines.OwnDSPages.OwnAnlagPageHeadFoot");
                m_Pages2Remove.Add(page);
                printdoc.AddPage(page, PageHeatFootAnlagID);
                printdoc.RemovePage(4);
            }
            // The line page is added without removing any built-in page.
            if (printdoc.GetExtAttributeVal("bRegisterLineSetup") == 1)
            {
                page = printdoc.NewPage("Torderel.Irw.SystemComponents.Reports.Engines.OwnDSPages.OwnPageLine", "Zeile", "PSPAGE.hlp", 0) as IOlePropertyPage;
                Guard.ArgumentNotNull(page, "Torderel.Irw.SystemComponents.Reports.Engines.OwnDSPages.OwnPageLine");
                m_Pages2Remove.Add(page);
                printdoc.AddPage(page, PageLineID);
            }
            if (printdoc.GetExtAttributeVal("bRegisterExtras") == 1)
            {
                page = printdoc.NewPage("Torderel.Irw.SystemComponents.Reports.Engines.OwnDSPages.OwnJaPageExtras", "Extras", "PSPAGE.hlp", 0) as IOlePropertyPage;
                Guard.ArgumentNotNull(page, "Torderel.Irw.SystemComponents.Reports.Engines.OwnDSPages.OwnJaPageExtras");
                m_Pages2Remove.Add(page);
                printdoc.AddPage(page, PageExtrasID);

                // When the installed derivative value is 11, only the extras page is added, with
                // no helper file and no button hook.
                if (m_EnvironmentService.GetInstalledDerivat() != 11)
                {
                    // The helper file and the button hook are set up only for the permanent
                    // dialog.
                    if (permanent)
                    {
                        try
                        {
                            //natürlich bilanz
                            IOlePrintLayout layout = printdoc.GetPrintLayout() as IOlePrintLayout;
                            
                            string dfmFileNameHere = String.Empty;
                            // The layout's Dateiname with extension DFM names both the report file
                            // under BILANZ/ and the temp helper file.
                            string valDfm = Path.ChangeExtension(layout.GetExtAttributeText("Dateiname"), "DFM");
                            dfmFileNameHere = @"BILANZ/" + valDfm;

                            // The display name starts as characters 1 to 6 of the DFM name. It is
                            // replaced by the DisplayName of the DS_Jahr Listbild whose
                            // DruckService DocType equals it, if one exists. Example: XABCDEF.DFM
                            // looks up DocType ABCDEF. The DFM name needs at least 7 characters,
                            // or Substring throws into the catch below.
                            string layoutToFind = valDfm.Substring(1, 6);
                            // directly read the report info to get the name
                            XmlDocumentEx report = (m_ReportServer.GetReportNavigable("Common", "DS_Jahr") as XmlDocumentEx);
                            // The report definition is read directly from the report server,
                            // independent of the job that is running.
                            XPathNavigator nav = report.CreateNavigator().SelectSingleNode(@"./Reports/Reports/Report/Listbilder/Listbild/DruckService" + @"[@DocType='" + layoutToFind + "']");
                            if (nav != null)
                                layoutToFind = nav.GetAttribute("DisplayName", "");
                            // The report server turns the relative BILANZ path into the full file
                            // path written to the helper file.
                            dfmFileNameHere = m_ReportServer.GetReportFile(dfmFileNameHere);
                            // search the fileName
                            valDfm = Path.Combine(Path.GetTempPath(), valDfm + ".ed");
                            // create the file
                            if (!(File.Exists(valDfm)))
                            {
                                // An existing helper file is kept as it is, so its three lines are
                                // written only while none exists. RemovePages deletes it after the
                                // dialog.
                                string[] outputLines = { m_EnvironmentService.GetPrintServicePath(), dfmFileNameHere, layoutToFind };
                                File.WriteAllLines(valDfm, outputLines);
                            }

                            // The button hook server is registered only once, until RemovePages
                            // resets buttonHook; nothing else resets the flag.
                            if (!buttonHook)
                            {
                                m_PrintService.SetButtonHookServer("Torderel.Irw.SystemComponents.Reports.Engines.OwnDSPages.ButtonHooks");
                                buttonHook = true;
                            }
                        }
                        catch (Exception myProcError)
                        {
                            Helper.TraceError(ReportsOPCodes.PrintManagerCommon, myProcError);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// StartManager. Initialisizing Printservice
        /// </summary>
        /// <returns>Info</returns>
        public bool StartManager()
        {
            // Refreshes whole-document PDF mode, PDF parameter set and preview zoom from the
            // user's output options. Errors, including missing settings, are only traced.
            try
            {
                OptionenAusgebenUserSettings userSettingsOptAusgeben = m_ProgrammEinstellungenService.GetUserSettings<OptionenAusgebenUserSettings>("Torderel.Irw.BusinessComponents.Common.ProgrammEinstellungen.OptionSettingAusgeben");
                m_PrintManagerSettings.PDFExportGesamtDoku = userSettingsOptAusgeben.ComboBoxPdfexportGesamtDoku;

                m_PrintManagerSettings.PdfParamSetID = userSettingsOptAusgeben.BtnPdfAuswahlId;

                m_PrintManagerSettings.ZoomLevelSeitenansicht = 1; // = Zoomfaktor 100%
            }
            catch (Exception myProcError)
            {
                Helper.TraceError(ReportsOPCodes.PrintManagerCommon, myProcError);
            }

            // Always true, even when reading the settings failed.
            return true;
        }

        /// <summary>
        /// EndManager
        /// Calling on closing FenserReportdurch
        /// </summary>
        public void EndManager()
        {
            // Removes all documents, ends any output unit and terminates the service. Unlike
            // Dispose, it keeps the table instance and the services. Nothing recreates
            // m_PrintService afterwards, so methods that use it without a check must not run after
            // this.
            RemoveAllDocs();
            EndOleOutputUnit(null);

            if (m_PrintService != null)
                m_PrintService.Terminate();
            m_PrintService = null;
        }

        /// <summary>
        /// Tries up to 10 times to make tool 45 the execution tool for document class 3 and action
        /// 2, sleeping 100 ms and pumping messages between attempts. If every attempt fails, it
        /// shows an error, traces it and throws. It then clears two option bits and, when the
        /// export toolbar is on, offers only the export entries whose use cases are not locked.
        /// </summary>
        private void Init4Crystal()
        {
            bool blnRet;
            int Version = 0;
            // Version counts attempts: after the tenth failure it is 10 and the loop stops.
            // Pumping messages between attempts keeps the UI responsive while the service gets
            // ready.
            do
            {
                blnRet = SetExecutionTool(3, 2, 45);
                Version += 1;
                if (!blnRet)
                {
                    System.Threading.Thread.Sleep(100);
                    System.Windows.Forms.Application.DoEvents();
                }
            } while (!blnRet & (Version < 10));

            // Reached only after ten failed attempts.
            if (!blnRet)
            {
                string text = "Im Paket \"Drucken Basis pro\" scheint die Komponente\n" +
                    "\"Crystal Reports Runtime XI\" nicht korrekt installiert zu sein.\n\n" +
                    "Bitte führen Sie zuerst eine Deinstallation und\n" +
                    "anschließend eine Neuinstallation der Komponente durch.\n\n" +
                    "Möglicherweise hilft jedoch auch nur ein neuer Aufruf der Anwendung.";
                // The error is shown in a message box, traced and thrown as an IrwException.
                // StartJob calls this first, so it stops before any job state is reset.
                MessageBox.Show("REB22046" + "\n\n" + text, "Kanzlei-Rechnungswesen pro", MessageBoxButtons.OK, MessageBoxIcon.Error);
                Helper.TraceError(ReportsOPCodes.PrintManagerCommon, text);
                throw new IrwException("REB22046", text, ExceptionMessagePriority.High);
            }
            // The two bits are cleared with AND NOT, so every other option bit keeps its value.
            // For example, options 0x2F become 0x0E.
            int intValue = m_PrintService.GetOptions();
            intValue = intValue & (~(0x00000001));
            intValue = intValue & (~(0x00000020));
            m_PrintService.SetOptions(intValue);

            // The toolbar flag comes from the marker file read in the constructor.
            if (m_PrintManagerSettings.ShowCrystalToolbarExport == 1)
            {
                int actovieLic = 0;
                // Prüfung ob es innerhalb der PrintEngine Schlüssel gibt diese mal benötigt werden
                if (m_UseCaseLockingManager != null && m_MainContext != null)
                {
                    // actovieLic counts the export use cases that are not locked, that is, where
                    // VerifyIAMLock returns false. It gives the number of entries
                    // InitExportDataList has to reserve: 0, 1 or 2.
                    if (!m_UseCaseLockingManager.VerifyIAMLock("Torderel.Irw.Common.Report.ExportTxt", m_MainContext.MainContext))
                        actovieLic++;
                    if (!m_UseCaseLockingManager.VerifyIAMLock("Torderel.Irw.Common.Report.ExportExcel", m_MainContext.MainContext))
                        actovieLic++;
                }

                // Prüfung ob es innerhalb der Ausgebenparameter Funktionalitäten gibt die von der Datenquelle oder den Schlüsseln zuässig sind
                if (actovieLic > 0)
                {
                    // The list is sized first and then filled. The lock checks are repeated, and
                    // the size matches the entries only if they answer the same way both times.
                    m_PrintService.InitExportDataList(3, actovieLic); // Menü
                    if (!m_UseCaseLockingManager.VerifyIAMLock("Torderel.Irw.Common.Report.ExportTxt", m_MainContext.MainContext))
                    {
                        // Each entry is a fresh COM struct, filled and handed to the service.
                        IPSOleStructExportData oleStructExportDataStruct = new PSOleStructExportDataClass();
                        oleStructExportDataStruct.nExportType = 8; // Text
                        oleStructExportDataStruct.strDisplayText = "Text (*.txt)";
                        m_PrintService.AddToExportDataList(oleStructExportDataStruct);
                    }
                    if (!m_UseCaseLockingManager.VerifyIAMLock("Torderel.Irw.Common.Report.ExportExcel", m_MainContext.MainContext))
                    {
                        IPSOleStructExportData oleStructExportDataStruct = new PSOleStructExportDataClass();
                        // The spreadsheet entry uses export type 32768 with subtype 38 instead of
                        // a single type number.
                        oleStructExportDataStruct.nExportType = 32768;
                        oleStructExportDataStruct.dwExportSubType = 38; // Excel
                        oleStructExportDataStruct.strDisplayText = "Microsoft Excel (*.xls)";
                        m_PrintService.AddToExportDataList(oleStructExportDataStruct);
                    }
                }
                else
                {
                    // With both use cases locked, the toolbar is switched off for the rest of this
                    // manager's life, since only the constructor sets it to 1.
                    m_PrintManagerSettings.ShowCrystalToolbarExport = 0; // alle Funktionen in der Exporttoolbar von Crystal sind deaktiviert
                }
            }
        }
        #region Public Methoden / Interface IBaseReportePrintManager

        /// <summary>
        /// StartJob. Collecting exportsettings.
        /// </summary>
        /// <param name="jobDefinition">JobDefinition</param>
        /// <returns>Job's start was successful</returns>
        public bool StartJob(IJobDefinition jobDefinition)
        {
            // Prepares a job. It binds the execution tool, resets loop and bundling state, applies
            // a stored general printer, clears the abort flag and seeds job variables. It then
            // loads output and export settings that depend on the job's TeilAnwendung and stores
            // the export rows that ExportFileSaveAs reads later. Returns true unless a call
            // throws.
            Init4Crystal();
            // Null makes StartReport skip its counting; only StartLoop sets it to 0.
            m_ReportCount = null;
            m_IsZusammenhaltenPDF = false;
            m_FileNameZusammenhaltenPDF = string.Empty;
            m_TempDirInSubDir = string.Empty;

            // A non-blank GeneralPrinterName replaces and activates the service's general printer.
            // This happens before CurrentPrinterName is copied into the job variables below, so
            // the variable shows the printer the job will use.
            if (!string.IsNullOrWhiteSpace(Settings.GeneralPrinterName)) // its pretested!
            {
                IOlePrinter printer = m_PrintService.GetPrinterClass() as IOlePrinter;
                Guard.ArgumentNotNull(printer, "PrintService.GetPrinterClass()");
                IPSOleStructGeneralPrinter generalPrinter = printer.GetGeneralPrinterObject() as IPSOleStructGeneralPrinter;
                Guard.ArgumentNotNull(generalPrinter, "printer.GetGeneralPrinterObject()");
                generalPrinter.strPrinterName = Settings.GeneralPrinterName;
                printer.SetGeneralPrinterObject(generalPrinter);
                printer.ActivateGeneralPrinter(true);
            }

            // The abort flag is cleared only after the setup above succeeded.
            m_Abort = false;

            // PaketNumber and PackageNumber start at 0. StartPackage adds 1 to PackageNumber per
            // lowest package, and StartOriginalDuplicate sets PaketNumber.
            jobDefinition.Variablen["CurrentPrinter"] = this.CurrentPrinterName;
            jobDefinition.Variablen["PaketNumber"] = 0;
            jobDefinition.Variablen["PackageNumber"] = 0;

            OptionenAusgebenUserSettings userSettingsOptAusgeben = m_ProgrammEinstellungenService.GetUserSettings<OptionenAusgebenUserSettings>("Torderel.Irw.BusinessComponents.Common.ProgrammEinstellungen.OptionSettingAusgeben");
            // Bundling of print jobs is re-read at every job start. StartPackage may change it for
            // the length of a package.
            m_PrintManagerSettings.DruckAuftraegeZusammmenhalten = userSettingsOptAusgeben.CheckDruckauftraegeZusammmenhalten;

            // When the job root is not a SelectedReports node, whole-document mode 2 is lowered to
            // mode 1 for this manager. The change stays in the settings until StartManager or the
            // constructor reads the option again.
            if (jobDefinition.Node.CreateNavigator().Name != "SelectedReports")
            {
                // Fußnoten funktionieren nicht bei PDF-Gesamtdokument für andere Reportauswahl als Datensicherung Jahr
                if (m_PrintManagerSettings.PDFExportGesamtDoku == 2)
                    m_PrintManagerSettings.PDFExportGesamtDoku = 1; 
            }

            // The cast requires the concrete JobDefinition type. Zoom takes the Anlag, Fibu or
            // Jahresabschluss setting by TeilAnwendung, with the letter tests ignoring case; any
            // other value keeps the zoom set earlier.
            string TeilAnwendung = ((JobDefinition)jobDefinition).TeilAnwendung;
            if (TeilAnwendung.StartsWith("A", true, null))
                m_PrintManagerSettings.ZoomLevelSeitenansicht = userSettingsOptAusgeben.ComboBoxSeitenbreiteAnlag;
            else if (TeilAnwendung.StartsWith("F", true, null))
                m_PrintManagerSettings.ZoomLevelSeitenansicht = userSettingsOptAusgeben.ComboBoxSeitenbreiteFibu;
            else if (TeilAnwendung.Contains("Jahresab"))
                m_PrintManagerSettings.ZoomLevelSeitenansicht = userSettingsOptAusgeben.ComboBoxSeitenbreiteJahresabschluss;

            // Werte receives the export item row, and ExportPaketStringarray receives the package
            // row, each with five strings. ExportFileSaveAs reads index 0 as the path setting,
            // index 2 as the folder expression and index 4 as the file name expression.
            string[] Werte = new string[5];

            // Export options are loaded per job, so a change in the options takes effect at the
            // next job.
            m_PrintManagerSettings.ExportAuswertungenUserSettings = m_ProgrammEinstellungenService.GetUserSettings<OptionenExportAuswertungenUserSettings>("Torderel.Irw.BusinessComponents.Common.ProgrammEinstellungen.OptionSettingExport");

            // Sollen die Exporteinstellungen von übergeordneten Paketstufe verwendet werden?
            if (m_PrintManagerSettings.ExportAuswertungenUserSettings.CheckAlleExportAuswertungsgruppen)
            {
                // When all groups share one setting, both rows come from item 0.
                m_ProgrammEinstellungenService.GetExportItem(0, Werte);
                m_PrintManagerSettings.ExportPaketStringarray = new string[5];
                m_ProgrammEinstellungenService.GetExportItem(0, m_PrintManagerSettings.ExportPaketStringarray);
            }
            else
            {
                // Otherwise the item index follows TeilAnwendung: 1 for A, 3 for K, 4 when it
                // contains Jahresab, and 2 otherwise. The package row sits 4 items further on.
                // Example: a TeilAnwendung starting with K reads item 3 for reports and item 7 for
                // packages.
                string auswerungsgruppeErsteKennziffer = ((JobDefinition)jobDefinition).TeilAnwendung;
                int iPaket = 2;
                if (auswerungsgruppeErsteKennziffer.StartsWith("A", true, null))
                    iPaket = 1;
                else if (auswerungsgruppeErsteKennziffer.StartsWith("K", true, null))
                    iPaket = 3;
                else if (auswerungsgruppeErsteKennziffer.Contains("Jahresab"))
                    iPaket = 4;
                // The item row goes into Werte, which becomes ExportItemStringarray below.
                m_ProgrammEinstellungenService.GetExportItem(iPaket, Werte);

                m_PrintManagerSettings.ExportPaketStringarray = new string[5];
                // A fresh array per job, because ExportFileSaveAs writes changed folders and
                // rewritten expressions into it.
                m_ProgrammEinstellungenService.GetExportItem(iPaket + 4, m_PrintManagerSettings.ExportPaketStringarray);
            }

            // Werte is filled in both branches before it is stored.
            m_PrintManagerSettings.ExportItemStringarray = Werte;

            // For PassTo_Word, any output unit still open in the service is ended at job start;
            // EndJob does the same at job end.
            if (jobDefinition.Job == JobTypes.PassTo_Word)
            {
                if (m_PrintService != null)
                    m_PrintService.EndOutputUnit();
            }

            m_PDFExportFirstTogetherJobDone = false; // für den zweiten Job wieder importieren

            return true;
        }

        /// <summary>
        /// EndJob
        /// OllePrinter will be released
        /// EndOutputUnit will be called to finally create a export file
        /// </summary>
        /// <param name="jobDefinition">Jobinfo</param>
        public void EndJob(IJobDefinition jobDefinition)
        {
            // Closes what StartJob and StartPackage left open. That is the Word transfer unit and,
            // in whole-document PDF mode 2, the one unit opened by the first package. The bundle
            // name is then cleared so the next job asks for a file again.
            if (jobDefinition.Job == JobTypes.PassTo_Word)
            {
                if (m_PrintService != null)
                    m_PrintService.EndOutputUnit();
            }
            // beim PDF-Gesamtdokument wird die OutputUnit erst auf EndJob() beendet
            if (jobDefinition.Job == JobTypes.Export_PDF && m_PrintManagerSettings.PDFExportGesamtDoku == 2)
            {
                // Mode 2 keeps one unit across all packages, so it can only end here.
                EndOleOutputUnit(jobDefinition);
                m_IsZusammenhaltenPDF = false;
                m_FileNameZusammenhaltenPDF = string.Empty;
            }
        }

        /// <summary>
        /// StartOriginalDuplicate
        /// Known from CypJob010-StartStep1
        /// </summary>
        /// <param name="jobDefinition"></param>
        /// <param name="count"></param>
        /// <returns>Info</returns>
        public bool StartOriginalDuplicate(IJobDefinition jobDefinition, int count)
        {
            // fuers Summenspiegelblatt
            jobDefinition.Variablen["PaketNumber"] = count + 1;
            // count is zero-based, and both variables get count + 1, so the first original is 1.
            // The method always returns true.
            jobDefinition.Variablen["OriginalDuplicate"] = count + 1;

            bool berg = true;
            return berg;
        }

        /// <summary>
        /// EndOriginalDuplicate
        /// do nothing
        /// </summary>
        /// <param name="jobDefinition"></param>
        /// <param name="count"></param>
        public void EndOriginalDuplicate(IJobDefinition jobDefinition, int count)
        {
        }

        /// <summary>
        /// StartPackage
        /// On Package-Report it creates an OutputUnit und SetPrintLayout.
        /// </summary>
        /// <param name="jobDefinition"></param>
        /// <returns></returns>
        public bool StartPackage(IJobDefinition jobDefinition)
        {
            // Pakete nur durchlaufen, wenn sie unterste Ebene sind. d.h. nicht noch mehr Paketebenen vorhanden sind.
            if (!IsLowestLevel(jobDefinition))
                return true;

            // Acts only for packages whose node is a Report or has Report children; higher package
            // levels return true at once. It resets page counters, counts packages, reads a start
            // page, opens a bundled PDF or print output unit as the settings require, and starts
            // consecutive pagination for EndPackage to end. Returns false only when the save
            // dialog for a bundled PDF is cancelled.
            int startDate = 0;

            startDate++;
            // Both page counters restart at 1 for each lowest-level package.
            jobDefinition.Variablen["PageNumber"] = 1;
            jobDefinition.Variablen["PageNumberNetto"] = 1;

            // Feld was wir in StartOriginalDuplicate nutzen. Paketnummer
            if (jobDefinition.Variablen["PackageNumber"] != null)
                jobDefinition.Variablen["PackageNumber"] = (int)jobDefinition.Variablen["PackageNumber"] + 1;

            // Settings come from the first Report child of a Reports node, or from the Report node
            // itself.
            XPathNavigator nav = jobDefinition.Node.CreateNavigator();
            XPathNavigator navSettings = null;
            if (nav.Name == "Reports")
                navSettings = nav.SelectSingleNode("Report/Settings");
            else if (nav.Name == "Report")
                navSettings = nav.SelectSingleNode("Settings");

            // AbSeiteAnlage sets the start number: with Blattnummerierung 3 it seeds AnlageNumber,
            // otherwise PageNumber. Example: AbSeiteAnlage 5 with Blattnummerierung 1 makes the
            // package start on page 5. A non-numeric value makes Convert.ToInt32 throw.
            if (navSettings != null)
            {
                XPathNavigator abSeiteAnlageNav = navSettings.SelectSingleNode("./AbSeiteAnlage/text()");

                if (abSeiteAnlageNav != null)
                {
                    XPathNavigator numbering = navSettings.SelectSingleNode("./Blattnummerierung/text()");

                    // 3 = Anlagennummerierung
                    if (numbering != null && numbering.ValueAsInt == 3)
                        jobDefinition.Variablen["AnlageNumber"] = Convert.ToInt32(abSeiteAnlageNav.Value);
                    else
                        jobDefinition.Variablen["PageNumber"] = Convert.ToInt32(abSeiteAnlageNav.Value);
                }
            }

            // ZusammenhaltenPDF bzw PDFExportGesamtDocument
            if (jobDefinition.Job == JobTypes.Export_PDF && m_PrintManagerSettings.PDFExportGesamtDoku == 1)
            {
                // Hält einen Job alter PDF-Export zusammen
                m_FileNameZusammenhaltenPDF = string.Empty;
                m_IsZusammenhaltenPDF = false;
            }

            // Gesamtpdf bzw ZusammenhaltenPDF
            if (jobDefinition.Job == JobTypes.Export_PDF)
            {
                // A bundled PDF unit is opened for every package in mode 1, but only for the first
                // package of the job in mode 2. Example: mode 2 with three packages asks for one
                // file and opens one unit, while mode 1 asks three times.
                if (m_PrintManagerSettings.PDFExportGesamtDoku == 1 ||
                    (m_PrintManagerSettings.PDFExportGesamtDoku == 2 && !m_PDFExportFirstTogetherJobDone))
                {
                    // Set before ExportFileSaveAs, which reads it to choose package-level naming
                    // and to store the result as the bundle name.
                    m_IsZusammenhaltenPDF = true;
                    // Dateiname aus AuswPaket holen wenn m_IsZusammenhaltenPDF = true
                    bool result = true;
                    // isFirstZusammenhaltenPDF makes ExportFileSaveAs skip the engine lookup,
                    // because only the bundle name is wanted here.
                    result = ExportFileSaveAs(jobDefinition, true);
                    if (!result) // Dialogbox zur Dateinameneingabe ggf. abgebrochen
                        return result;

                    //OleOutputUnitBegin (Export)
                    InitOutputUnit(16, "Rechnungswesen pro");

                    // Marking the first package done keeps later packages of this job from opening
                    // another unit.
                    if (m_PrintManagerSettings.PDFExportGesamtDoku == 2)
                        m_PDFExportFirstTogetherJobDone = true; // für den zweiten Job wieder importieren
                }
            }

            // wird im EndPaket wieder auf alten Wert zurückgesetzt
            m_DruckAuftraegeZusammmenhalten_SAV = m_PrintManagerSettings.DruckAuftraegeZusammmenhalten;

            // > 1 Kopie init. einmal, 1 Kopie bleibt sauber
            if (jobDefinition.Job == JobTypes.Print)
            {
                // Printing more than one copy forces bundling, so the copies are made by the
                // output unit through SetOutputUnitCopies rather than per report. EndPackage
                // restores the original setting.
                if (m_PrintManagerSettings.AnzahlDruck > 1)
                    m_PrintManagerSettings.DruckAuftraegeZusammmenhalten = true;
            }

            // Mappe Zusammenhalten
            if (jobDefinition.Job == JobTypes.Print && m_PrintManagerSettings.DruckAuftraegeZusammmenhalten)
            {
                //OleOutputUnitBegin (Print)
                InitOutputUnit(2, "Rechnungswesen pro");

                // More as 1 Copies.
                if (m_PrintManagerSettings.AnzahlDruck > 1)
                    m_PrintService.SetOutputUnitCopies(m_PrintManagerSettings.AnzahlDruck);
                else
                    m_PrintService.SetOutputUnitCopies(1);
            }

            // Inner package report.
            BeginConsecutivePagination();

            // BeginConsecutivePagination runs on every successful path, which EndPackage relies on
            // when it ends pagination.
            return true;
        }
        /// <summary>
        /// EndPackage
        /// EndConsecutivePagination endet die Paketzählung
        /// </summary>
        /// <param name="jobDefinition">Printing-Job</param>
        public void EndPackage(IJobDefinition jobDefinition)
        {
            // Mirrors StartPackage for the same lowest-level packages. It stops consecutive
            // pagination, restores the bundling flag and ends the output unit where the package
            // opened one.
            if (!IsLowestLevel(jobDefinition))
                return;

            // Pagination ends before the unit, in the reverse order of StartPackage.
            EndConsecutivePagination();

            // um bei Schleifen immer wieder auf den auf StartPaket abgefragten Zustand setzen zu können.
            m_PrintManagerSettings.DruckAuftraegeZusammmenhalten = m_DruckAuftraegeZusammmenhalten_SAV;

            // PDFExportGesamtDokument
            // There is no file, if there are no reports
            if (jobDefinition.Job == JobTypes.Export_PDF && m_PrintManagerSettings.PDFExportGesamtDoku == 1
                || jobDefinition.Job == JobTypes.Print)
            {
                // Reached for a PDF export in mode 1 or for any print job, because && binds
                // tighter than ||. Mode 2 is left open for EndJob.
                EndOleOutputUnit(jobDefinition);
                m_IsZusammenhaltenPDF = false;
                m_FileNameZusammenhaltenPDF = string.Empty;
            }
        }

        /// <summary>
        /// StartReport. Settings Page-Information that allowing to create thugh a consecutivepagenumbering.
        /// E.g. 4.4 Report end on Page 3, and you will reach jobDefinition.Variablen["PageNumber"]= 4
        /// </summary>
        /// <returns>Info</returns>
        public bool StartReport(IJobDefinition jobDefinition)
        {
            // Prepares one report. It records the first page number on the node, advances the
            // appendix number, copies duplex and duplicate data into job variables, chooses the
            // export file, opens a per-report output unit where needed and stores the paper size
            // in the engine layout. Returns false when the file dialog is cancelled or no engine
            // fits an export.
            bool berg = true;
            m_InitOutputUnitForOneReport = false;

            // In a PDF loop that gathers all reports into one unit, every report after the first
            // only has its export file info removed and skips the rest. That includes the counter
            // increment at the end, so the counter stays at 1.
            if (StartReportSeparateLoopDocs(jobDefinition))
                return true;

            // letzte Seitennummer merken
            IPrintDocument printdoc = GetDocInformation(jobDefinition.Node.CreateNavigator());
            // Only a Settings child of the report node counts here, not the package settings read
            // in StartPackage.
            XPathNavigator setNav = jobDefinition.Node.CreateNavigator().SelectSingleNode("Settings");
            if (setNav != null )
            {
                XPathNavigator numbering = setNav.SelectSingleNode("./Blattnummerierung/text()");

                //wir nummerieren für eine Anlagensammlung die Seiten fortfolgend (3 = Anlagennummerierung)
                if (numbering != null && numbering.ValueAsInt == 3)
                    jobDefinition.Variablen["PageNumber"] = 1;
            }
            // PageNumber falls back to 1 when absent and is written as the FirstPageNumber
            // attribute, either created or overwritten.
            object oFirst = jobDefinition.Variablen["PageNumber"];
            int iFirst = 1;
            if (oFirst != null)
                iFirst = (int)oFirst;

            // first settings (outputinformation)
            if (jobDefinition.Job == JobTypes.PassTo_Word && printdoc != null)
                printdoc.SetOutputInformation(iFirst, iFirst);

            // Wenn der letzte Report für die erste Seitennummer im nächsten genutzt wird, anhand lok. Var.
            string strFirstPage = String.Format("{0:D}", iFirst);

            // The attribute lets report layouts read their first page number from the node.
            XPathNavigator nav = jobDefinition.Node.CreateNavigator();
            if (nav.MoveToAttribute("FirstPageNumber", ""))
                nav.SetValue(strFirstPage);
            else
                nav.CreateAttribute("", "FirstPageNumber", "", strFirstPage);

            // Ist die Nummerierung laufend für den REport-Ausdruck?
            // Das wird über die Variable $AnlageNumber gesteuert.
            oFirst = jobDefinition.Variablen["AnlageNumber"];
            // When AnlageNumber exists and the engine for this job type does not set
            // NotIncludeForCalculatePage to true, the current number is stored on the node and the
            // variable goes up by one. Example: AnlageNumber 4 writes AnlageNumber="4" and leaves
            // 5 for the next report; an excluded report leaves 4 unchanged.
            if (oFirst != null)
            {
                // hole die Dokument-Einstellung
                XPathNavigator layoutEngineNotIncludeForCalculatePage = null;
                nav = jobDefinition.Node.CreateNavigator();
                // The engine is matched with contains on @JobType, so an engine that lists several
                // job types in one attribute matches each of them.
                XPathNavigator printEngineNavigator = nav.SelectSingleNode("./Engines/Engine[contains(@JobType,'" + jobDefinition.Job.ToString() + "')]/Layout/NotIncludeForCalculatePage");
                layoutEngineNotIncludeForCalculatePage = printEngineNavigator;
                if (printEngineNavigator == null || !layoutEngineNotIncludeForCalculatePage.ValueAsBoolean)
                {
                    // The cast assumes the variable holds an int, as StartPackage and this method
                    // store it.
                    int iFirstAnlage = (int)oFirst;

                    strFirstPage = String.Format("{0:D}", iFirstAnlage);
                    nav = jobDefinition.Node.CreateNavigator();
                    if (nav.MoveToAttribute("AnlageNumber", ""))
                        nav.SetValue(strFirstPage);
                    else
                        nav.CreateAttribute("", "AnlageNumber", "", strFirstPage);

                    iFirstAnlage += 1;
                    jobDefinition.Variablen["AnlageNumber"] = iFirstAnlage;
                }
            }

            if (printdoc != null)
            {
                // The duplex enum is stored as an int for the job variables.
                int printExplorerDuplexSetting = (int)printdoc.DuplexSettingCurrentReport;
                jobDefinition.Variablen["DuplexEnumCurrentReport"] = printExplorerDuplexSetting;

                short originals = 0;
                short duplicats = 0;

                object[] oDuplicateTextList = null;  // Array of string

                // The counts and the text list are filled by reference, starting from 0 and null.
                printdoc.GetDuplicateData(ref originals, ref duplicats, ref oDuplicateTextList);

                jobDefinition.Variablen["NumberOfOriginals"] = originals;
                jobDefinition.Variablen["NumberOfDuplicates"] = duplicats;
                jobDefinition.Variablen["DuplicateTextList"] = oDuplicateTextList;
            }

            // Export<?>
            if (jobDefinition.Job == JobTypes.Export_PDF ||
                jobDefinition.Job == JobTypes.Export_RTF ||
                jobDefinition.Job == JobTypes.Export_DOC ||
                jobDefinition.Job == JobTypes.Export_TXT ||
                jobDefinition.Job == JobTypes.Export_XLS)
            {
                // Every file export asks ExportFileSaveAs for a target file. A false result, for
                // example from a cancelled dialog, skips the output unit setup below and is
                // returned.
                berg = ExportFileSaveAs(jobDefinition, false);
            }
            else if (jobDefinition.Job == JobTypes.PassTo_Word ||
                jobDefinition.Job == JobTypes.PassTo_Writer ||
                jobDefinition.Job == JobTypes.PassTo_Excel)
            {
                nav = jobDefinition.Node.CreateNavigator();
                XPathNavigatorEx layoutEngineDoc = nav.SelectSingleNode("./Engines/Engine[contains(@JobType,'" + jobDefinition.Job + "')]") as XPathNavigatorEx;
                if (layoutEngineDoc != null)
                {
                    string engineName = layoutEngineDoc.GetAttribute("Name", "");
                    // Transfers to Word, Writer or Excel also get a file unless the engine is
                    // named Ascona. BuildLogicExportFilename is off during the call, so the name
                    // goes to a temp file without a dialog; the old value is restored afterwards.
                    if (engineName != "Ascona")
                    {
                        // Funktionalität Dateiendung anhängen, Dialogbox anzeigen überspringen
                        bool oldBuildLogicExportFilename = Settings.BuildLogicExportFilename;
                        Settings.BuildLogicExportFilename = false;
                        berg = ExportFileSaveAs(jobDefinition, false);
                        Settings.BuildLogicExportFilename = oldBuildLogicExportFilename;
                    }
                }
            }

            // OlePrintDoc
            if (berg)
            {
                // Only the engine named PDF gets a per-report unit: a PDF export in mode 0 while
                // no loop gathers reports, or a print job without bundling.
                // m_InitOutputUnitForOneReport tells EndReport to end that unit.
                if (jobDefinition.Job == JobTypes.Export_PDF || jobDefinition.Job == JobTypes.Print)
                {
                    nav = jobDefinition.Node.CreateNavigator();
                    XPathNavigatorEx layoutEngineDoc = nav.SelectSingleNode("./Engines/Engine[contains(@JobType,'" + jobDefinition.Job + "')]") as XPathNavigatorEx;
                    if (layoutEngineDoc != null)
                    {
                        string engineName = layoutEngineDoc.GetAttribute("Name", "");
                        if (engineName == "PDF")
                        {
                            // m_IsLoopModus && !SeparateLoopDocs is exactly the case where
                            // StartLoop already opened one unit for the whole loop.
                            if (jobDefinition.Job == JobTypes.Export_PDF && m_PrintManagerSettings.PDFExportGesamtDoku == 0 && !(m_IsLoopModus && !m_PrintManagerSettings.SeparateLoopDocs))
                            {
                                InitOutputUnit(16, "Rechnungswesen pro PDF");
                                m_InitOutputUnitForOneReport = true;
                            }
                            else if (jobDefinition.Job == JobTypes.Print && !m_PrintManagerSettings.DruckAuftraegeZusammmenhalten)
                            {
                                // Problem: Die Überschrift<->Seite-Zuordnung wird für jeden Einzeljob der Mappe auf der PrintManagerPC.EndOutput() gelöscht
                                InitOutputUnit(2, "Rechnungswesen pro PDF");
                                m_InitOutputUnitForOneReport = true;
                            }
                        }
                    }
                }
            }

            #region Settings Page Size
            // Papiergröße des Dokuments im Layout des Reports ablegen
            nav = jobDefinition.Node.CreateNavigator();
            // Paper height and width from the document are appended under Layout/Printer/Paper of
            // the first valid engine.
            if (printdoc != null && nav != null && nav.Name == "Report")
            {
                XPathNodeIterator nodeIterEngInfo = ReportNaviUtil.GetValidEngineNodes((XPathNavigatorEx)nav, jobDefinition.Job);
                if (nodeIterEngInfo.MoveNext())
                {
                    XPathNavigatorEx layoutPageSizeNav = (XPathNavigatorEx)((XPathNavigatorEx)nodeIterEngInfo.Current).AppendChilds("Layout/Printer/Paper");
                    // The cast holds because GetDocInformation always creates a PrintDocumentPC.
                    PrintDocumentPC p = (PrintDocumentPC)printdoc;
                    layoutPageSizeNav.AppendChilds("Height").SetTypedValue(p.PaperHeight);
                    layoutPageSizeNav.AppendChilds("Width").SetTypedValue(p.PaperWidth);
                }
            }
            #endregion

            // Counts started reports only while a loop runs: StartLoop sets the counter to 0,
            // StartJob sets it to null, and incrementing null leaves null.
            if (berg && m_ReportCount != null)
                m_ReportCount++;

            return berg;
        }

        /// <summary>
        /// Returns true, which tells StartReport to skip its normal work, only for a PDF export in
        /// mode 0 with SeparateLoopDocs off, inside a loop and after the first report. For those
        /// reports the Export node loses its FileNameRunTime and FileDescriptionRunTime attributes.
        /// </summary>
        private bool StartReportSeparateLoopDocs(IJobDefinition jobDefinition)
        {
            // Einzeldokument Kostenstelle
            if (jobDefinition.Job == JobTypes.Export_PDF && m_PrintManagerSettings.PDFExportGesamtDoku == 0 && !m_PrintManagerSettings.SeparateLoopDocs)
            {
                // m_ReportCount > 0 is false when the counter is null, so this never holds outside
                // a loop.
                if (m_ReportCount > 0 && m_IsLoopModus)
                {
                    XPathNavigator navDoc = null;
                    XPathNavigatorEx layoutEngineDoc = null;
                    XPathNavigatorEx layoutNav = null;

                    XPathNavigator exportNav = null;

                    // get the print navigator doc
                    navDoc = jobDefinition.Node.CreateNavigator();
                    if (navDoc != null)
                        layoutEngineDoc = navDoc.SelectSingleNode("./Engines/Engine[contains(@JobType,'" + jobDefinition.Job + "')]") as XPathNavigatorEx;

                    if (layoutEngineDoc != null)
                        layoutNav = layoutEngineDoc.SelectSingleNode("./Layout") as XPathNavigatorEx;

                    // fixFullFileName must get into export file information!!! 765165
                    if (layoutNav != null)
                        exportNav = layoutNav.SelectSingleNode("./Export");

                    // Passing null name and description makes ExportFileWriteFileInfoToXml delete
                    // both runtime attributes, if they exist.
                    if (exportNav != null)
                    {
                        // SaveAs and again SaveAs causes that FileDescription2 is not publized. 
                        ExportFileWriteFileInfoToXml(layoutNav, exportNav, null, null);
                    }



                    // The report still prints into the loop-wide unit; only the per-report
                    // preparation is skipped.
                    return true;
                }
            }
            return false;
        }


        /// <summary>
        /// EndReport. Collectiong exportsettings
        /// </summary>
        /// <param name="jobDefinition">Job</param>
        /// <returns>Info</returns>
        public bool EndReport(IJobDefinition jobDefinition)
        {
            // Checks the print state of the report's first document and returns false for states
            // 64 and 32. State 32 first shows a message naming the empty report. Otherwise it ends
            // the output unit that StartReport opened for this report alone.
            int reports = 0;
            IPrintDocument printdoc = GetDocInformation(jobDefinition.Node.CreateNavigator());

            if (printdoc != null)
            {
                // Error-Pruefung auf leere Reports (set documents abort)
                try
                {
                    // A failing query is traced, and reports stays 0, which counts as a normal
                    // end.
                    reports = printdoc.GetPrintState();
                }
                catch (Exception e)
                {
                    Helper.TraceError(ReportsOPCodes.PrintManagerCommon, e);
                }

                // reports = 64 => Abbruch
                // reports = 32 => nicht ausgegeben (leerer Report)
                if (reports == 64)
                    return false;
                if (reports == 32)
                {
                    XPathNavigator nav = jobDefinition.Node.CreateNavigator();
                    // Report parent knows Name Attribute

                    string reportName = "";
                    if (nav != null)
                        reportName = nav.GetAttribute("Name", "");

                    // Without a message manager on the job, the empty report is reported only
                    // through the false result.
                    if (jobDefinition.MessageManager != null)
                    {
                        IMessageObject mo = jobDefinition.MessageManager.GetMessageObject("Torderel.Irw.Basis.22045", MessageNotFoundBehaviour.DefaultErrorMessage);
                        mo.SetTextParams(reportName);
                        using (ComplexWaitingHider ws = new ComplexWaitingHider())
                            jobDefinition.MessageManager.Show(mo);
                    }
                    return false;
                }
            }


            // Set by StartReport only when it opened a unit for this single report.
            if (m_InitOutputUnitForOneReport)
                EndOleOutputUnit(jobDefinition);

            return true;
        }

        /// <summary>
        /// Job Aborting occurs on empty reports
        /// </summary>
        /// <param name="jobDefinition"></param>
        public void Abort(IJobDefinition jobDefinition)
        {
            // Only sets the flag that isAborted reads; StartJob clears it.
            m_Abort = true;
        }

        /// <summary>
        /// Sets for ExportAs the Dialogbox-Visibity and its activy window
        /// </summary>
        /// <param name="showFileDialog">max 1 time for 1 print</param>
        /// <param name="activWindow">main window</param>
        public void SetExportFileDialogShow(bool showFileDialog, IWin32Window activWindow)
        {
            // The flag is stored as BuildLogicExportFilename. True lets ExportFileSaveAs build the
            // path and show its dialog; false sends exports to temp files without a dialog. The
            // window becomes the owner of the save dialog and the properties dialog, and
            // ExportFileDialog rejects a null window.
            Settings.BuildLogicExportFilename = showFileDialog;
            this.ActivWindowForExportFileDialog = activWindow;
        }
        #endregion

        #region properties
        public string CurrentPrinterName
        {
            get
            {
                // Returns the general printer's name, or an empty string when there is no service,
                // printer class or general printer object.
                if (m_PrintService != null)
                {
                    IOlePrinter printer = m_PrintService.GetPrinterClass() as IOlePrinter;
                    if (printer != null)
                    {
                        // Cast to the struct class rather than its interface; a failed cast also
                        // leads to the empty string.
                        PSOleStructGeneralPrinter generalPrinter = printer.GetGeneralPrinterObject() as PSOleStructGeneralPrinter;
                        if (generalPrinter != null)
                            return generalPrinter.strPrinterName;
                    }
                }

                return "";
            }
        }

        public object CurrentPrinter
        {
            get
            {
                // The raw printer object from the service, or null after the service has ended.
                if (m_PrintService != null)
                {
                    return m_PrintService.GetPrinterClass();
                }

                return null;
            }
        }

        /// <summary>
        /// m_IsZusammenhaltenPDF
        /// </summary>
        internal bool IsZusammenhaltenPDF
        {
            get { return m_IsZusammenhaltenPDF; }
        }

        /// <summary>
        /// PDFParamSetID
        /// </summary>
        public int PdfParamSetID
        {
            get { return m_PdfParamSetID; }
            set { m_PdfParamSetID = value; }
        }

        public IWin32Window ActivWindowForExportFileDialog { get; set; }

        /// <summary>
        /// PDFParameter
        /// </summary>
        public string PdfParamSetName
        {
            get
            {
                // Looks up the display name for Settings.PdfParamSetID in the service's PDF
                // parameter manager. It catches nothing, so any failure reaches the caller.
                IPDFParamManager objDsPdfParamManager = PDFParamManager as IPDFParamManager;
                object paramDisplayFromID = objDsPdfParamManager.GetParamDisplayFromID(Settings.PdfParamSetID);
                string parameterSetDisplayName = ((IPDFParamDisplay)paramDisplayFromID).DisplayName;
                return parameterSetDisplayName;
            }
        }

        public string PdfParamSetOwnerName
        {
            get
            {
                try
                {
                    // Any failure in the lookup yields a constant default owner name.
                    return ((IPDFParamDisplay)((IPDFParamManager)this.PDFParamManager).GetParamDisplayFromID(Settings.PdfParamSetID)).OwnerName;
                }
                catch
                {
                    return "torderel";
                }
            }
        }

        /// <summary>
        /// PDFDPI
        /// </summary>
        public int PdfParamSetDPI
        {
            get
            {
                try
                {
                    // Resolution from the compression options of the current parameter set, with
                    // 300 on any failure.
                    return ((IPDFPageSettingSettings)((IPDFParamset)((IPDFParamManager)this.PDFParamManager).GetParamSetFromID(Settings.PdfParamSetID)).CompressOptionSettings).Resolution;
                }
                catch
                {
                    return 300; // default of Printengine
                }
            }
        }

        /// <summary>
        /// PDFParamManager
        /// </summary>
        public object PDFParamManager
        {
            // Fetched from the service on each access, so m_PrintService must still be set.
            get { return m_PrintService.GetPDFParamManager(); }
        }

        /// <summary>
        /// Is pdf security enabled
        /// </summary>
        public bool PDFSecurityEnabled
        {
            get
            {
                try
                {
                    // Any failure along the cast chain, including a missing parameter set, reports
                    // security as disabled.
                    IPDFParamManager objDsPdfParamManager = PDFParamManager as IPDFParamManager;
                    object paramset = objDsPdfParamManager.GetParamSetFromID(Settings.PdfParamSetID);
                    paramset = ((IPDFParamset)paramset).SecuritySettings;
                    return ((IPDFSecuritySettings)(PDFSecuritySettings)paramset).Enabled;
                }
                catch
                {
                }
                return false;
            }

        }

        /// <summary>
        /// PrinterList
        /// </summary>
        public List<Torderel.Irw.SystemComponents.Reports.Kernel.Printer> PrinterList
        {
            get
            {
                // Returns the installed printers sorted by name with indexes from 0, followed by
                // one default-printer entry with index 999 and SettingName Standarddrucker.
                // Without a service or printer class the list is empty. Example: printers B and A
                // with default B give A at 0, B at 1 and Standard (B) at 999.
                List<Torderel.Irw.SystemComponents.Reports.Kernel.Printer> lTemp = new List<Torderel.Irw.SystemComponents.Reports.Kernel.Printer>();
                SortedList<string, string> sortedList = new SortedList<string, string>();

                // sortedList stays empty when the device list is not an object array, and then
                // only the default entry is added.
                if (m_PrintService != null)
                {
                    IOlePrinter printer = m_PrintService.GetPrinterClass() as IOlePrinter;
                    if (printer != null)
                    {
                        int Index = 0;
                        object oDeviceList = null;

                        // Executing with 0 returns a list of known Windows printers.
                        // the parameter nOutputFormat isn't used in DruckService (5.3) 
                        printer.GetPrinterList(ref oDeviceList, 0);

                        // The service returns the names as an object array. SortedList orders them
                        // with the default string comparer, which sets the display order.
                        object[] allDevices = oDeviceList as object[];
                        if (allDevices != null)
                        {
                            // nicht sortierte WindowsDruckerliste
                            //DruckerListe sortieren
                            sortedList = new SortedList<string, string>();
                            foreach (string printerName in allDevices)
                            {
                                sortedList.Add(printerName, printerName);
                                Index++;
                            }
                        }

                        // printers
                        Index = 0;

                        // Index restarts at 0, so indexes follow the sorted order, not the
                        // service's order.
                        foreach (var kvp in sortedList)
                        {
                            Torderel.Irw.SystemComponents.Reports.Kernel.Printer myprinter = new Torderel.Irw.SystemComponents.Reports.Kernel.Printer();
                            myprinter.Index = Index;
                            myprinter.DisplayName = kvp.Value;
                            myprinter.SettingName = kvp.Value;
                            myprinter.IsStandard = false;
                            lTemp.Add(myprinter);
                            Index++;
                        }

                        // Standardprinter verfügbar?
                        string strStandardDrucker = printer.GetDefaultPrinterName();
                        Torderel.Irw.SystemComponents.Reports.Kernel.Printer myfinalprinter = new Torderel.Irw.SystemComponents.Reports.Kernel.Printer();
                        // 999 lies outside the range of the printer entries, which marks the
                        // default entry.
                        myfinalprinter.Index = 999;
                        myfinalprinter.DisplayName = "Standard (" + strStandardDrucker + ")";
                        myfinalprinter.SettingName = "Standarddrucker";
                        myfinalprinter.IsStandard = true;
                        lTemp.Add(myfinalprinter);
                    }
                }

                return lTemp;
            }
        }

        /// <summary>
        /// AnzahlDruck.
        /// Die Anzahl der auszugebenden Docs wird über Crystal gekapselt (Selektor).
        /// Die Anzahl der Druckexemple oder Ziele wird von diesem Programmteil vorgegeben.
        /// </summary>
        public int AnzahlDruck
        {
            get { return m_AnzahlDruck; }
            set { m_AnzahlDruck = value; }
        }
        #endregion

        #region internal properties
        /// <summary>
        /// Is Printer installed.
        /// </summary>
        /// <returns></returns>
        private bool PrinterInstalled()
        {
            // False when the service call fails.
            bool blnRet = false;
            try
            {
                blnRet = m_PrintService.PrintersAvailable();
            }
            catch (Exception myProcError)
            {
                Helper.TraceError(ReportsOPCodes.PrintManagerCommon, myProcError);
            }
            return blnRet;
        }

        /// <summary>
        /// Is Tool installed
        /// </summary>
        /// <returns></returns>
        private bool ToolInstalled()
        {
            // True when any installed class 1 tool has an ID from 2 to 20, or ID 21. A failing or
            // empty query gives false.
            bool blnRet = false;
            try
            {
                object oLists = null;

                oLists = m_PrintService.GetInstalledToolObjects(1);
                Array toolInfo = oLists as Array;

                // The loop does not stop at the first match; any match sets the result.
                foreach (PSOleStructToolInfo myTool in toolInfo)
                {
                    if (myTool.ToolID < 21 && myTool.ToolID > 1) // 1 = ExportToolErsatzPrinter
                    {
                        // wir wollen einfach wissen ob wir Word oder Text drucken können (Writer bleibt bestehen aufgrund SZ25)
                        blnRet = true;
                    }
                    if (myTool.ToolID == 21)
                    {
                        blnRet = true; // Writer kann immer drucken unabhänig vom Drucker
                    }
                }
            }
            catch (Exception myProcError)
            {
                Helper.TraceError(ReportsOPCodes.PrintManagerCommon, myProcError);
            }
            return blnRet;
        }

        /// <summary>
        /// Is Tool installed
        /// </summary>
        /// <returns></returns>
        public bool IsToolInstalled(JobTypes jobTyp)
        {
            // Decides per job type. PassTo_Word needs a class 1 tool with an ID from 2 to 20,
            // PassTo_Writer needs tool 21, and every other type counts as installed. The tool list
            // is queried before the switch, so a failing query gives false even for the types that
            // count as always installed.
            bool blnRet = false;
            try
            {
                object oLists = null;

                oLists = m_PrintService.GetInstalledToolObjects(1);
                Array toolInfo = oLists as Array;
                switch (jobTyp)
                {
                    case JobTypes.PassTo_Word:
                        {
                            foreach (PSOleStructToolInfo myTool in toolInfo)
                            {
                                if (myTool.ToolID < 21 && myTool.ToolID > 1) // 1 = ExportToolErsatzPrinter
                                {
                                    // wir wollen einfach wissen ob wir Word oder Text drucken können (Writer bleibt bestehen aufgrund SZ25)
                                    blnRet = true;
                                }
                            }
                            break;
                        }
                    case JobTypes.PassTo_Writer:
                        {
                            foreach (PSOleStructToolInfo myTool in toolInfo)
                            {
                                if (myTool.ToolID == 21)
                                {
                                    blnRet = true; // Writer kann immer drucken unabhänig vom Drucker
                                }
                            }
                            break;
                        }
                    // No tool lookup is needed for these types.
                    case JobTypes.PassTo_Excel:
                        {
                            // immer installiert
                            blnRet = true;
                            break;
                        }
                    case JobTypes.Export_XLS:
                        {
                            // immer installiert
                            blnRet = true;
                            break;
                        }
                    default:
                        {
                            blnRet = true;
                            break;
                        }
                }   // end switch
            }
            catch (Exception myProcError)
            {
                Helper.TraceError(ReportsOPCodes.PrintManagerCommon, myProcError);
            }
            return blnRet;
        }

        /// <summary>
        /// Is Pdf Installed
        /// </summary>
        /// <returns></returns>
        public bool PdfInstalled()
        {
            // Bei CheckPDFDrucker bekommen wir den Fehler: Ein ByRef-Argument kann nicht konvertiert werden, weil die Argumenttypen inkompatibel sind.
            // also fangen wir selber ab.
            bool blnRet = false;
            try
            {
                // True when the PDF parameter manager reports a tool other than PSPDF_TOOL_NONE. A
                // manager that is not an IPDFParamManager ends in the catch and gives false.
                object oManager = m_PrintService.GetPDFParamManager();

                IPDFParamManager objDsPdfParamManager = oManager as IPDFParamManager;
                if (objDsPdfParamManager.PDFTool == DVBSPDFBASE_PDFTOOL.PSPDF_TOOL_NONE)
                    blnRet = false;
                else
                    blnRet = true;
            }
            catch (Exception myProcError)
            {
                Helper.TraceError(ReportsOPCodes.PrintManagerCommon, myProcError);
            }
            return blnRet;
        }
        #endregion

        #region private methodes
        /// <summary>
        /// Handle returned by IOleOutputUnit.Init and passed to JoinExistingOutputUnit; only
        /// InitOutputUnit writes it.
        /// </summary>
        private int PSOutputUnit
        {
            get { return psOutputUnit; }
            set { psOutputUnit = value; }
        }

        /// <summary>
        /// SetExecutionTool
        /// </summary>
        /// <param name="docClass"></param>
        /// <param name="actionCode"></param>
        /// <param name="executionTool"></param>
        /// <returns></returns>
        private bool SetExecutionTool(int docClass, int actionCode, int executionTool)
        {
            // Looks up the tool with the given ID among the installed tools of docClass and makes
            // it the execution tool for that action. Returns false when the tool is absent or a
            // service call fails, which makes Init4Crystal try again.
            bool blnRet = false;
            try
            {
                object oLists = null;

                oLists = m_PrintService.GetInstalledToolObjects(docClass);
                Array toolInfo = oLists as Array;
                foreach (PSOleStructToolInfo myTool in toolInfo)
                {
                    // Stops at the first tool with this ID.
                    if (myTool.ToolID == executionTool)
                    {
                        m_PrintService.SetExecutionToolObject(docClass, actionCode, myTool);
                        blnRet = true;
                        break;
                    }
                }
            }
            catch (Exception myProcError)
            {
                Helper.TraceError(ReportsOPCodes.PrintManagerCommon, myProcError);
            }
            return blnRet;
        }

        /// <summary>
        /// CreateOutputUnit
        /// </summary>
        private void CreateOutputUnit()
        {
            try
            {
                // m_OleOutputUnit stays null when creation fails or the result is not an
                // IOleOutputUnit. InitOutputUnit then skips Init and the join.
                m_OleOutputUnit = m_PrintService.CreateShareableOutputUnit() as IOleOutputUnit;
            }
            #region catch
            catch (Exception myProcError)
            {
                Helper.TraceError(ReportsOPCodes.PrintManagerCommon, myProcError);
            }
            #endregion
        }

        /// <summary>
        /// CreatePrintService
        /// </summary>
        /// <param name="componentID"></param>
        /// <param name="version"></param>
        /// <param name="nameMdb"></param>
        private void CreatePrintService(string componentID, string version, string nameMdb)
        {
            // Creates the COM service and opens it with the component ID and the layout database.
            // On failure it waits two seconds and tries once more. If the second attempt fails
            // too, the user is told, both errors are traced and the second exception is rethrown
            // to the constructor.
            m_PrintService = new OlePrintServiceClass();

            using (TraceScope ts = new TraceScope(ReportsOPCodes.PrintManagerCommon, "Druckservice erzeugen"))
            {
                try
                {
                    // The same arguments are used in both attempts.
                    m_PrintService.CreateEx(componentID, version, nameMdb, "", true, true);
                }
                catch (Exception ex)
                {
                    Helper.TraceError(ReportsOPCodes.PrintManagerCommon, ex);
                    // retry once before reporting a critical error
                    System.Threading.Thread.Sleep(2000);
                    try
                    {
                        // The second attempt reuses the object created above.
                        m_PrintService.CreateEx(componentID, version, nameMdb, "", true, true);
                    }
                    catch (Exception ex2)
                    {
                        // Without a message manager, the user gets a plain message box instead.
                        if (m_MessageManager != null)
                        {
                            IMessageObject mo = this.m_MessageManager.CreateMessageObject("PrintService");
                            mo.Title = "Fehler";
                            // The identification is characters 1 to 7 of the first attempt's
                            // message, and the text is that message from index 9 on, followed by a
                            // note about network access.
                            mo.Identification = ex.Message.Substring(1, 7);
                            mo.Text = ex.Message.Substring(9) + Environment.NewLine + Environment.NewLine;
                            mo.Text += "Es kam eventuell zu Zugriffsproblemen im Netz. Weitere Informationen finden Sie im Info-DB-Dokument" + Environment.NewLine;
                            mo.Text += "{link(LEXinform.Neu, Zugriffsprobleme im Netz (Dok.-Nr. 1080133))}." + Environment.NewLine;
                            mo.Text += "" + Environment.NewLine + "Die Layout-Datenbank konnte nicht geöffnet werden. Schließen Sie im Anschluss den Bestand und öffnen ihn danach erneut.";
                            mo.Category = "System";
                            mo.Severity = MessageSeverity.ERROR.ToString();
                            mo.SetAnswers(MessageAnswerSet.XOK);
                            this.m_MessageManager.Show<MessageResult>(mo);
                        }
                        else
                        {
                            MessageBox.Show("REW90467\n\n" + "Die Layout-Datenbank konnte nicht geöffnet werden. Schließen Sie im Anschluss den Bestand und öffnen ihn danach erneut.",
                            "Kanzlei-Rechnungswesen pro", MessageBoxButtons.OK, MessageBoxIcon.Error);
                        }

                        // Both lines trace the second failure: one with a note that the user was
                        // asked to reopen, the other with the full exception.
                        Helper.TraceError(ReportsOPCodes.PrintManagerCommon, "2. Versuch" + ex2 + "Meldung, den Mandanten erneut zu öffnen");
                        Helper.TraceError(ReportsOPCodes.PrintManagerCommon, ex2);
                        throw;
                    }

                }

                // Reached only when one of the attempts succeeded.
                ts.Done();
            }

            Helper.TraceError(ReportsOPCodes.PrintManagerCommon, "Druckservice erzeugen hat geklappt");
        }

        /// <summary>
        /// InitOutputUnit
        /// </summary>
        /// <param name="action"></param>
        /// <param name="unitName"></param>
        private void InitOutputUnit(int action, string unitName)
        {
            // Check for any open OUTPUTUNIT
            if (m_PrintService != null)
                m_PrintService.EndOutputUnit();

            // Starts a fresh output unit for an action; callers use 2 for printing and 16 for PDF
            // export. It ends any unit still open in the service, creates the shareable unit if
            // needed, initializes it with the current PDF parameter set and joins the service to
            // it. Documents printed afterwards go into this unit. Errors are only traced.
            if (m_OleOutputUnit == null)
                CreateOutputUnit();

            // outputunit
            try
            {
                //if outputunit already exists, close it!!
                if (m_OleOutputUnit != null && m_PrintService.GetOutputUnit() > 0)
                    EndOleOutputUnit(null);

                // m_OleOutputUnit initialized with CreateShareableOutputUnit();
                if (m_OleOutputUnit != null)
                {
                    // If the service still reported an open unit, EndOleOutputUnit above has ended
                    // the shareable unit and set it to null, and this block is skipped. Init
                    // returns the handle that JoinExistingOutputUnit needs to attach the service
                    // to this unit.
                    PSOutputUnit = m_OleOutputUnit.Init(action, true, unitName, 0, m_PrintManagerSettings.PdfParamSetID);

                    // Nun können die Dokumente zu dieser Unit hinzugefügt werden
                    m_PrintService.JoinExistingOutputUnit(PSOutputUnit, action, true, unitName, "", 0, m_PrintManagerSettings.PdfParamSetID, System.Reflection.Missing.Value);
                }
            }
            catch (Exception myProcError)
            {
                Helper.TraceError(ReportsOPCodes.PrintManagerCommon, myProcError);
            }
        }

        /// <summary>
        /// Adds another File für external PrintService files
        /// </summary>
        /// <param name="jobDefinition"></param>
        /// <param name="fullFileName"></param>
        public void AddFileOutputUnit(IJobDefinition jobDefinition, string fullFileName, string printerName)
        {
            // Queues an external file for output through the shareable unit, with the target
            // printer and, for PDF exports, the report's current FileNameRunTime as output file.
            // When no unit is open, one is opened with action 16 just for this file and ended
            // right away.
            string fileNameRunTime = "";
            // Only PDF exports carry an output file name; other jobs pass an empty one.
            if (jobDefinition.Job == JobTypes.Export_PDF)
            {
                XPathNavigator nav = jobDefinition.Node.CreateNavigator();
                XPathNavigator exportExport = nav.SelectSingleNode(@"./Engines/Engine[contains(@JobType,'" + JobTypes.Export_PDF.ToString() + @"')]/Layout/Export");
                if (exportExport != null)
                {
                    // aktueller Filename
                    fileNameRunTime = exportExport.GetAttribute("FileNameRunTime", "");
                }
            }

            // bPrintToFile is false, so the file goes to the named printer and output file rather
            // than being written out as a print file.
            IPSOleStructSpoolFileInformation oleSpooFile = new PSOleStructSpoolFileInformationClass();
            oleSpooFile.bPrintToFile = false;
            oleSpooFile.strFileName = fullFileName;
            oleSpooFile.strPrinter = printerName; // 779252
            oleSpooFile.strOutputFile = fileNameRunTime; // 754085

            // we want to print on specific output unit
            if (m_OleOutputUnit != null)
            {
                // An open unit is used as is, and whoever opened it also ends it.
                m_OleOutputUnit.AddFile(oleSpooFile);
            }
            else
            {
                // This path depends on InitOutputUnit leaving a unit in place; EndOleOutputUnit
                // then produces the output at once.
                InitOutputUnit(16, "Rechnungswesen pro"); // 816383 Nun können die Dokumente zu dieser Unit hinzugefügt werden.
                m_OleOutputUnit.AddFile(oleSpooFile);
                EndOleOutputUnit(jobDefinition);
                m_OleOutputUnit = null;
            }
        }

        /// <summary>
        /// BeginConsecutivePagination.
        /// Paket berichtsübergreifend nummerieren.
        /// </summary>
        private void BeginConsecutivePagination()
        {
            // Tells the service to number pages across the reports of a package until
            // EndConsecutivePagination. Failures are only traced.
            try
            {
                m_PrintService.BeginConsecutivePagination(true);
            }
            catch (Exception myProcError)
            {
                Helper.TraceError(ReportsOPCodes.PrintManagerCommon, myProcError);
            }
        }

        /// <summary>
        /// EndConsecutivePagination.
        /// Paket beenden um innerhalb und nach dem Paket nicht berichtsübergreifend zu nummerieren.
        /// </summary>
        private void EndConsecutivePagination()
        {
            // Ends the numbering across reports. Failures are only traced, so EndPackage
            // continues.
            try
            {
                this.m_PrintService.EndConsecutivePagination();
            }
            catch (Exception myProcError)
            {
                Helper.TraceError(ReportsOPCodes.PrintManagerCommon, myProcError);
            }
        }

        /// <summary>
        /// ExportFileSaveAs
        /// </summary>
        /// <returns>the specific filename</returns>
        private bool ExportFileSaveAs(IJobDefinition jobDefinition, bool isFirstZusammenhaltenPDF)
        {
            // Chooses the export file for a report or, with isFirstZusammenhaltenPDF, for a
            // bundled PDF. Returns false when no engine or extension fits or the user cancels.
            // When a bundle name already exists, it is only written into this report's Export
            // node. Otherwise the name comes from FixFullFileName or is built from report, job and
            // settings data; the path is then resolved and created, a dialog may confirm it, and
            // the result is stored.
            bool berg = true;
            XPathNavigator nav = null;
            XPathNavigatorEx layoutEngineDoc = null;
            XPathNavigatorEx layoutNav = null;
            XPathNavigator navExport = null;

            // get the print navigator doc
            nav = jobDefinition.Node.CreateNavigator();
            string strFilter = "";
            string strDefaultExt = "";

            // A per-report call needs the engine node for this job type and its Layout, which is
            // created if absent. The first bundled call works on the job node only, so layoutNav
            // stays null and nothing is written to XML in that call.
            if (!isFirstZusammenhaltenPDF)
            {
                layoutEngineDoc = nav.SelectSingleNode("./Engines/Engine[contains(@JobType,'" + jobDefinition.Job + "')]") as XPathNavigatorEx;
                if (layoutEngineDoc == null)
                {
                    berg = false;
                    return berg;
                }

                // Creating a missing Layout gives ExportFileWriteFileInfoToXml a place to store
                // the result.
                layoutNav = layoutEngineDoc.SelectSingleNode("./Layout") as XPathNavigatorEx;
                if (layoutNav == null)
                    layoutNav = layoutEngineDoc.AppendChilds("Layout") as XPathNavigatorEx;

                navExport = layoutNav.SelectSingleNode("./Export");

                // csv-Export ist eigentlich kein Exportformat im Xtreme-Sinne - dadurch wird es nicht in jobDefinition.GetDefaultFileExtension() unterstützt
                if (navExport != null)
                {
                    // An Export node with Extension csv presets filter and extension.
                    // ExportFileDefaultExtension keeps them, because it only fills an empty
                    // extension.
                    string replace = navExport.GetAttribute("Extension", "");
                    if (replace == "csv")
                    {
                        strDefaultExt = "*.csv";
                        strFilter = "CSV (Trennzeichen-getrennt) (*.csv)|*.csv|Alle Dateien (*.*)|*.*";
                    }

                }
            }

            // 1. currentExportPath holen
            berg = ExportFileDefaultExtension(ref strFilter, ref strDefaultExt, nav, jobDefinition.Job);
            if (!berg) // Dialogbox zur Dateinameneingabe ggf. abgebrochen
                return berg;

            // Auf welchem Laufwerk soll die Datei gespeichert werden?
            string strCurPath = "";

            // 2. Create CurrentFileName
            if (m_FileNameZusammenhaltenPDF == String.Empty)
            {
                // Set when a FixFullFileName handled the name completely; the path steps below are
                // then skipped.
                bool blnFixFullFileName = false; // Wenn der FilenameFix schon gefunden wurde dann dafür extra abarbeiten

                string strPath = "";
                string strTag = "";
                string strCurDatei2 = "";
                string strDatei = "";
                string RealPath = "";
                string fn = String.Empty;
                string fileDescription2 = String.Empty;
                XPathNavigatorEx engineLayoutNav = null;
                XPathNavigatorEx generalNav = null;

                // Bundled naming. A FixFullFileName on the first export node wins and becomes the
                // bundle name directly. Otherwise the name is joined with underscores from
                // TeilAnwendung, a title, PackageDetails, Consult, Client and Year, unless the
                // package row's name expression gives a non-empty result.
                if (m_IsZusammenhaltenPDF)
                {
                    // aktueller Filename
                    generalNav = jobDefinition.Node.CreateNavigator() as XPathNavigatorEx;

                    // The folder expression comes from the package row when it exists, otherwise
                    // from the item row.
                    strTag = m_PrintManagerSettings.ExportPaketStringarray != null ? m_PrintManagerSettings.ExportPaketStringarray[2] : m_PrintManagerSettings.ExportItemStringarray[2];

                    // fileDescription um 760002 FileDescription anzupassen
                    string _fileDescription = fileDescription2;
                    // fileDescription2 is still empty here, so this clears the description before
                    // the name is built.
                    m_FileDescription = _fileDescription;

                    // Bundles look at the first export node over all engines, not only the one for
                    // this job type.
                    navExport = ReportNaviUtil.GetFirstExportNode((XPathNavigatorEx)nav, jobDefinition.Job);
                    if (navExport != null)
                    {
                        // FixFullFileName: Das PProg überschreibt den Dateinamen eines Laufjobs.
                        fileDescription2 = navExport.GetAttribute("FixFullFileName", "");

                        // The save dialog for a FixFullFileName runs only when
                        // FixFullFileName_SaveDialogSuppress is set. Its bool value becomes the
                        // showSaveAs argument of ExportFileDialog, where true skips the dialog
                        // unless the file exists and overwriting is off.
                        if (!String.IsNullOrEmpty(fileDescription2))
                        {
                            // Bei FixFullFileName kam der falsche Dateiendung wenn man die Dateiendung unterschlug.
                            object supressDialog = jobDefinition.Variablen["FixFullFileName_SaveDialogSuppress"];

                            // Without the variable, the name is used exactly as the attribute
                            // gives it, with no extension added and no dialog.
                            if (supressDialog != null)
                            {
                                bool skipDialog = (bool)supressDialog;

                                if (!ExportFileFixFullFileName(jobDefinition, nav, skipDialog, ref fileDescription2))
                                    return false;
                            }

                            // The bundle name is set here, and the method returns before the path
                            // steps because blnFixFullFileName is true.
                            m_FileNameZusammenhaltenPDF = fileDescription2;
                            blnFixFullFileName = true;
                        }
                    }

                    if (!blnFixFullFileName) // also der FixFullFileName keinen Wert enthält
                    {
                        // Example: TeilAnwendung F, report Name Abc, no PackageDetails, Consult
                        // 10, Client 20 and Year 5 give F_Abc_10_20_5. Mode 2 gives
                        // F_Gesamtdokument_10_20_5.
                        strDatei = "_"; // Trenner

                        // Fibuantrag 4699 Summenspiegelausdruck oder 4710 Summenlisten
                        strCurDatei2 = "";
                        strCurDatei2 += ((JobDefinition)jobDefinition).TeilAnwendung;

                        string jobTitle = string.Empty;

                        // @Name is read from the navigator the job node gave, relative to it.
                        XPathNavigatorEx reportNode = nav.SelectSingleNode("@Name") as XPathNavigatorEx;
                        // Mode 2 always uses the whole-document title, whatever the report's name.
                        if (Settings.PDFExportGesamtDoku == 2)
                        {
                            jobTitle = "Gesamtdokument";
                            strCurDatei2 += strDatei;
                            strCurDatei2 += jobTitle;
                        }
                        else if (reportNode != null)
                        {
                            jobTitle = reportNode.Value;
                            if (!string.IsNullOrEmpty(jobTitle))
                            {
                                strCurDatei2 = strCurDatei2 + strDatei;
                                strCurDatei2 = strCurDatei2 + jobTitle;
                            }
                        }

                        // A missing or empty report name also falls back to the whole-document
                        // title.
                        if (string.IsNullOrEmpty(jobTitle))
                        {
                            jobTitle = "Gesamtdokument";
                            strCurDatei2 += strDatei;
                            strCurDatei2 += jobTitle;
                        }

                        // PackageDetails is added only when present and non-empty, so no empty
                        // segment appears.
                        string packageDesc = string.Empty;
                        reportNode = nav.SelectSingleNode("@PackageDetails") as XPathNavigatorEx;
                        if (reportNode != null)
                        {
                            packageDesc = reportNode.Value;
                            if (!string.IsNullOrEmpty(packageDesc))
                            {
                                strCurDatei2 = strCurDatei2 + strDatei;
                                strCurDatei2 = strCurDatei2 + packageDesc;
                            }
                        }

                        // Consult, Client and Year are required job variables; ToString on a
                        // missing one throws.
                        strCurDatei2 = strCurDatei2 + strDatei;
                        strCurDatei2 = strCurDatei2 + jobDefinition.Variablen["Consult"].ToString();
                        strCurDatei2 = strCurDatei2 + strDatei;
                        strCurDatei2 = strCurDatei2 + jobDefinition.Variablen["Client"].ToString();
                        strCurDatei2 = strCurDatei2 + strDatei;
                        strCurDatei2 = strCurDatei2 + jobDefinition.Variablen["Year"].ToString();
                        if (jobTitle != null)
                            m_FileDescription = jobTitle;
                        // CurName, SaveAsAuswKurz and PackageDesc are set as XPath variables on
                        // the job node, so the package row's expression at index 4 can use them.
                        generalNav.Variablen["CurName"] = jobTitle; // fuer neue Exportsettings

                        generalNav.Variablen["SaveAsAuswKurz"] = jobTitle;
                        generalNav.Variablen["PackageDesc"] = packageDesc;

                        if (m_PrintManagerSettings.ExportPaketStringarray != null)
                        {
                            // @Name in the expression becomes $CurName. The rewritten text is
                            // stored back into the row, so later calls already see the variable.
                            m_PrintManagerSettings.ExportPaketStringarray[4] = m_PrintManagerSettings.ExportPaketStringarray[4].Replace("@Name", "$CurName");
                            string str = XPathExpressionEx.EvalExpressionToString(generalNav, m_PrintManagerSettings.ExportPaketStringarray[4]);

                            // A null or empty result from the expression keeps the joined name.
                            // Trailing underscores are trimmed afterwards, for example when Year
                            // is empty.
                            if (str != null && str != string.Empty)
                            {
                                strCurDatei2 = str;
                            }
                        }


                        // Der Dateiname wird noch um alle abschließenden Trennzeichen bereinigt
                        strCurDatei2 = strCurDatei2.TrimEnd('_');

                    }


                }
                else
                {
                    // Dateiname des verdichteten Exports wird angepasst an .ini-Datei
                    fn = String.Empty;
                    if (Settings.BuildLogicExportFilename) // Steuerung der Programmlogik zum Zusammenbau des Namens. Bei FixFullFileName kann diese gefüllt werden ohne dass FixFullFilename die Logik des Zusammenbaus des Dateinamens zerstört.
                    {
                        // Without bundling, a FixFullFileName on the Export node is written
                        // directly as FileNameRunTime, after the optional dialog, and the method
                        // returns. This applies only while BuildLogicExportFilename is on; the
                        // case where it is off handles the name further down.
                        if (navExport != null)
                        {
                            // FixFullFileName beginnt
                            fn = navExport.GetAttribute("FixFullFileName", "");

                            if (!String.IsNullOrEmpty(fn))
                            {

                                // Bei FixFullFileName kam der falsche Dateiendung wenn man die Dateiendung unterschlug.
                                object supressDialog = jobDefinition.Variablen["FixFullFileName_SaveDialogSuppress"];

                                if (supressDialog != null)
                                {
                                    bool skipDialog = (bool)supressDialog;

                                    if (!ExportFileFixFullFileName(jobDefinition, nav, skipDialog, ref fn))
                                        return false;
                                }

                                // The description written here is the one left from an earlier
                                // call, because it is not rebuilt on this path.
                                ExportFileWriteFileInfoToXml(layoutNav, navExport, fn, m_FileDescription); // 760002
                                blnFixFullFileName = true; // beende!
                            }
                        }
                    }

                    // The base name falls back from Export@FileName to DruckService@DocName and
                    // then to the report's Name. It is replaced by the item row's name expression
                    // when that yields text, and ExportZusatz is then appended.
                    if (!blnFixFullFileName)
                    {
                        strTag = m_PrintManagerSettings.ExportItemStringarray[2];

                        if (navExport != null)
                            strCurDatei2 = navExport.GetAttribute("FileName", "");
                        if (strCurDatei2.Length == 0)
                        {
                            // wenn navExport keinen Wert für FileName hat, dann nimm den DocName des DruckService
                            XPathNavigator remNode = nav.SelectSingleNode(".//Layout/DruckService");
                            if (remNode != null)
                                strCurDatei2 = remNode.GetAttribute("DocName", "");
                        }

                        if (strCurDatei2.Length == 0)
                        {
                            strCurDatei2 = nav.GetAttribute("Name", "");
                        }

                        // SaveAsAuswKurz holds the base name so that the item row's expression and
                        // the dialog title can use it.
                        engineLayoutNav = jobDefinition.Node.CreateNavigator() as XPathNavigatorEx;

                        // Variable definieren für den SaveAs-Fenstertitel
                        engineLayoutNav.Variablen["SaveAsAuswKurz"] = strCurDatei2;
                        m_FileDescription = "";

                        // A clone is moved to the parent, so nav itself stays on the report.
                        XPathNavigator parentNav = nav.Clone();
                        if (parentNav.MoveToParent())
                        {
                            m_FileDescription = parentNav.GetAttribute("Name", "");
                            if (m_FileDescription != string.Empty)
                                m_FileDescription += " - ";
                        }
                        // The description is the parent's Name, then " - ", then the report's
                        // Name, then ExportZusatz. Example: parent Jahr, report Bilanz and no
                        // ExportZusatz give "Jahr - Bilanz". A missing ExportZusatz adds nothing.
                        m_FileDescription += nav.GetAttribute("Name", "");
                        m_FileDescription = m_FileDescription + jobDefinition.Variablen["ExportZusatz"];


                        // 777292 FileDescription2 vor ExportFileDialog
                        string xFileDescription2 = XPathExpressionEx.EvalExpressionToString(engineLayoutNav, m_PrintManagerSettings.ExportItemStringarray[4]);

                        // ExportZusatz goes on the evaluated name too, so name and description
                        // carry the same suffix.
                        if (xFileDescription2 != null && xFileDescription2 != string.Empty)
                        {
                            // 760002 anhängen
                            xFileDescription2 = xFileDescription2 + jobDefinition.Variablen["ExportZusatz"];
                            strCurDatei2 = xFileDescription2;
                        }
                    }
                }

                // A FixFullFileName was handled completely above.
                if (blnFixFullFileName)
                    return berg;

                // 3.  Dateinameprüfung
                strCurDatei2 = ExportFileCheckFileNameAndReplaceInvalid(strCurDatei2);

                // 4. hole den Pfad oder setzte ihn
                bool isChangedPath = false;
                // Path settings: "Aktiver Datenpfad" means the job's CurrentExportPath; a value
                // starting with "Changed" carries a folder picked in an earlier dialog; anything
                // else is the folder itself. Example: "ChangedC:\Out" gives C:\Out. A bare drive
                // such as "D:" becomes "D:\".
                string strExportPathSetting = "";

                // Only this branch shows a dialog later; the other one writes a temp file.
                if (Settings.BuildLogicExportFilename)
                {
                    // 5. ermittle neuen Pfad
                    if (m_IsZusammenhaltenPDF)
                        strExportPathSetting = m_PrintManagerSettings.ExportPaketStringarray[0];
                    else
                        strExportPathSetting = m_PrintManagerSettings.ExportItemStringarray[0];

                    // Pfad setzen
                    if (strExportPathSetting == "Aktiver Datenpfad")
                        strPath = jobDefinition.Variablen["CurrentExportPath"] as string;
                    else if (strExportPathSetting.StartsWith("Changed"))
                    {
                        // Seven characters, the length of "Changed", are cut off.
                        strPath = strExportPathSetting.Substring(7);
                        isChangedPath = true;
                    }
                    else
                        strPath = strExportPathSetting;

                    // Laufwerkanpassung
                    if (strPath.Length == 2 && strPath.Substring(1) == ":")
                        strPath = strPath + @"\";

                    RealPath = "";

                    // The folder expression from index 2 is evaluated only for paths not marked
                    // Changed, because a chosen folder already holds the full location.
                    if (!isChangedPath)
                        RealPath = XPathExpressionEx.EvalExpressionToString((XPathNavigatorEx)jobDefinition.Node.CreateNavigator(), strTag);

                    // An empty expression result uses the base folder alone.
                    if (string.IsNullOrEmpty(RealPath))
                        strCurPath = strPath;
                    else
                        strCurPath = System.IO.Path.Combine(strPath, RealPath);

                    //6. Pfad aufbereiten
                    strCurPath = ExportFileCheckCreateDirectory(strCurPath);

                    //7. File -> filename.pdf
                    if (m_PrintManagerSettings.ExportAuswertungenUserSettings.CheckFilenameAdd)
                    {
                        #region - Dateiname existiert dann muss eine Zahl angehängt werden -
                        // With CheckFilenameAdd the first free numbered name is used. For base Abc
                        // and extension *.pdf it tries Abc1.pdf, Abc2.pdf and so on until one does
                        // not exist. The counter starts at 1 even when Abc.pdf is free.
                        string sFile = "";
                        bool result = true;
                        int i = 1;
                        while (result)
                        {
                            sFile = System.IO.Path.Combine(strCurPath, strCurDatei2);

                            // Substring(1) drops the "*" of patterns like *.pdf, leaving the dot
                            // and the extension.
                            sFile = sFile + i.ToString();
                            sFile = sFile + strDefaultExt.Substring(1);

                            result = System.IO.File.Exists(sFile);

                            i++;
                        }
                        strCurPath = sFile;
                        #endregion
                    }
                    else
                    {
                        #region - wenn die Datei schon im Verzeichnis liegt wird es ersetzt - keine Nr. am Ende -
                        // Otherwise the plain name is used, and an existing file is deleted later
                        // in ExportFileDialog.
                        strCurPath = System.IO.Path.Combine(strCurPath, strCurDatei2) + strDefaultExt.Substring(1);
                        #endregion
                    }


                }
                else // Nicht der DPProg baut den Exportdateinamen zusammen sondern fixFullFileName.
                {
                    // Without BuildLogicExportFilename the file goes to a temp subfolder that is
                    // reused across calls through m_TempDirInSubDir. Removing the "*" turns *.rtf
                    // into .rtf.
                    string sPluginDateiendung = strDefaultExt.Remove(0, 1);

                    FileInfo fi = null;
                    bool fixFileNameUsed = false;

                    // A FixFullFileName supplies the name and extension through FileNameFix; the
                    // folder part of the attribute is not used here.
                    if (navExport != null)
                    {
                        string fixFullFileName = navExport.GetAttribute("FixFullFileName", "");
                        if(!String.IsNullOrEmpty(fixFullFileName)) {

                            string filterFix;
                            string defaultExtFix;
                            string extOnlyFix;
                            // FileNameFix may complete fixFullFileName with a default extension,
                            // which is then used for the temp file.
                            string filenameFix2 = FileNameFix(jobDefinition, nav, ref fixFullFileName, out filterFix, out defaultExtFix, out extOnlyFix);

                            // Temporäre Dateien werden von AppFrame.TempFiles gesetzt und bei Programmbeginn TempFiles.DeleteFormerFiles() gelöscht.
                            fi = ReportTempFiles.CreateTempFileInSubDir(m_TempDirInSubDir, filenameFix2 + extOnlyFix, false);
                            m_FileDescription = filenameFix2;
                            fixFileNameUsed = true;
                        }
                    }

                    // ohne FixFullFileName wird der zusammengebaute Dateiname verwendet
                    if (!fixFileNameUsed)
                        fi = ReportTempFiles.CreateTempFileInSubDir(m_TempDirInSubDir, strCurDatei2 + sPluginDateiendung, false);

                    // The temp file's full path becomes the export target.
                    strCurPath = fi.FullName;
                    // Remembered so the next temp file of this job lands in the same folder.
                    m_TempDirInSubDir = fi.DirectoryName;
                }

                // 8. Dateidialog
                if (Settings.BuildLogicExportFilename)
                {
                    // overwrite = true turns off the dialog's overwrite prompt. showSaveAs = true
                    // skips the dialog unless the file exists and overwriting is off.
                    bool overwrite = m_PrintManagerSettings.ExportAuswertungenUserSettings.CheckFileWriteOver;
                    bool showSaveAs = m_PrintManagerSettings.ExportAuswertungenUserSettings.CheckDialogSpeichernUnterAnzeigen;
                    // ExportFileDialog may replace strCurPath with the user's choice.
                    if (!ExportFileDialog(jobDefinition, strDefaultExt, strFilter, overwrite, showSaveAs, ref strCurPath))
                        return false;

                    // Takes the folder part of the chosen path.
                    string str = Path.GetDirectoryName(strCurPath);

                    // Wenn der Ordner im SaveDialog geändert wurde übernehmen wir dies
                    if (str != strExportPathSetting)
                    {
                        // A chosen folder that differs from the path setting is stored as
                        // "Changed" plus the folder in the row in use. Later reports of this run
                        // then start there and skip the folder expression.
                        if (m_IsZusammenhaltenPDF)
                            m_PrintManagerSettings.ExportPaketStringarray[0] = "Changed" + str;
                        else
                            m_PrintManagerSettings.ExportItemStringarray[0] = "Changed" + str;

                    }
                }

                // 9. save
                if (m_IsZusammenhaltenPDF)
                    m_FileNameZusammenhaltenPDF = strCurPath;
                else
                    ExportFileWriteFileInfoToXml(layoutNav, navExport, strCurPath, m_FileDescription);
            }
            else
            { // der erste Eintrag wird genommen wenn man m_FileNameZusammenhaltenPDF gefüllt hat.
                //bei  760002 +2 Umhängung
                ExportFileWriteFileInfoToXml(layoutNav, navExport, m_FileNameZusammenhaltenPDF, m_FileDescription);
            }

            // Still true here unless an earlier step returned false.
            return berg;
        }

        /// <summary>
        /// Resolves a FixFullFileName. FileNameFix supplies the base name and extension,
        /// FixFullFileName_Path may replace the folder, and FixFullFileName_CheckFileWriteOver sets
        /// overwriting. ExportFileDialog then confirms the final path into the ref argument.
        /// Returns false when no extension can be found or the dialog is cancelled. Example:
        /// C:\Out\Abc for a PDF job becomes C:\Out\Abc.pdf.
        /// </summary>
        private bool ExportFileFixFullFileName(IJobDefinition jobDefinition, XPathNavigator navReport, bool checkDialogSpeichernUnterAnzeigen, ref string fixFullFileName)
        {
            string filterFix;
            string defaultExtFix;
            string extOnlyFix;
            string filenameFix2 = FileNameFix(jobDefinition, navReport, ref fixFullFileName, out filterFix, out defaultExtFix, out extOnlyFix);
            // Null means the job type has no default extension.
            if (filenameFix2 == null)
                return false;

            string directory = Path.GetDirectoryName(fixFullFileName);

            // A non-empty FixFullFileName_Path replaces the folder of the attribute.
            string SaveIntoNewFolder = jobDefinition.Variablen["FixFullFileName_Path"] as string;
            if (!string.IsNullOrEmpty(SaveIntoNewFolder))
            {
                directory = SaveIntoNewFolder;
            }

            bool overwrite = false;
            // Without the variable, overwriting stays off, so an existing file triggers the
            // overwrite question.
            object SaveOverwriteFixFullFileName = jobDefinition.Variablen["FixFullFileName_CheckFileWriteOver"];
            if (SaveOverwriteFixFullFileName != null)
            {
                overwrite = (bool)SaveOverwriteFixFullFileName;
            }

            // A separator is added unless the folder is empty or a lone backslash. With an empty
            // folder the name stays relative.
            if (!String.IsNullOrEmpty(directory) && directory != @"\")
            {
                directory += @"\";
            }

            // The name part may have been replaced by FixFullFileName_FileName and cleaned in
            // FileNameFix.
            fixFullFileName = directory + filenameFix2 + extOnlyFix;

            // The ref argument receives the path the dialog settled on.
            bool returnValue = ExportFileDialog(jobDefinition, defaultExtFix, filterFix, overwrite, checkDialogSpeichernUnterAnzeigen, ref fixFullFileName);

            return returnValue;
        }

        /// <summary>
        /// Completes fixFullFileName with the engine's default extension when it has none, and
        /// returns the cleaned base name, which FixFullFileName_FileName may override. Filter and
        /// default extension are filled only when no extension was given; otherwise the filter
        /// stays empty and the default becomes "*" plus the given extension. Returns null when the
        /// job type has no default extension.
        /// </summary>
        private string FileNameFix(IJobDefinition jobDefinition, XPathNavigator navReport, ref string fixFullFileName, out string filterFix, out string defaultExtFix, out string extOnlyFix)
        {
            // get filenameFix
            string filenameFix2;

            filterFix = "";
            defaultExtFix = "";

            // get extension
            extOnlyFix = Path.GetExtension(fixFullFileName);

            // No extension, so choose a default extension appropiate to print engine
            if (String.IsNullOrEmpty(extOnlyFix))
            {
                // Filter and default extension start empty, so ExportFileDefaultExtension always
                // fills them here.
                bool success = ExportFileDefaultExtension(ref filterFix, ref defaultExtFix, navReport, jobDefinition.Job);
                if (!success)
                    return null;

                // Example: *.pdf gives .pdf, which is also appended to fixFullFileName.
                extOnlyFix = defaultExtFix.Substring(1);
                fixFullFileName = fixFullFileName + extOnlyFix; // complete the full fixFileName
            }
            else
                defaultExtFix = "*" + extOnlyFix;

            // The base name is taken after the extension was completed, so it never contains the
            // added extension.
            filenameFix2 = Path.GetFileNameWithoutExtension(fixFullFileName);
            object tempFileName = jobDefinition.Variablen["FixFullFileName_FileName"] as string;
            // A non-empty FixFullFileName_FileName replaces the base name but keeps the extension.
            if (!String.IsNullOrEmpty(tempFileName as string))
                filenameFix2 = tempFileName as string;

            // Cleaning here keeps invalid characters out of both the dialog path and the temp file
            // name.
            filenameFix2 = ExportFileCheckFileNameAndReplaceInvalid(filenameFix2);
            return filenameFix2;
        }

        /// <summary>
        /// CheckCreateDirectory.
        /// Bereiten wir Verzeichniv f. Ausgeben vor
        /// </summary>
        /// <param name="fullFileName"></param>
        /// <returns>Directory</returns>
        private static string ExportFileCheckCreateDirectory(string fullFileName)
        {
            // Replaces each invalid path character with x, collapses doubled backslashes after the
            // first two characters, creates the directory and returns the cleaned path. Creation
            // errors are only traced.
            char[] InvalidChars = System.IO.Path.GetInvalidPathChars();
            foreach (char Zeichen in InvalidChars)
                fullFileName = fullFileName.Replace(Zeichen, 'x');

            // The first two characters are kept as they are, so a network prefix such as \\srv
            // survives. Example: \\srv\a\\b becomes \\srv\a\b.
            string tempFullPath = fullFileName.Substring(0, 2);
            tempFullPath = tempFullPath + fullFileName.Substring(2).Replace(@"\\", @"\");
            fullFileName = tempFullPath;

            try
            {
                // CreateDirectory does nothing for an existing folder, so the call is repeated on
                // every export.
                System.IO.Directory.CreateDirectory(fullFileName);
            }
            #region catch
            catch (Exception myprocError)
            {
                Helper.TraceError(ReportsOPCodes.PrintManagerCommon, myprocError);
            }
            #endregion
            // Returned even when creation failed; the later dialog or delete then reports the
            // problem.
            return fullFileName;
        }

        /// <summary>
        /// ExportFileDialog
        /// </summary>
        /// <param name="jobDefinition"></param>
        /// <param name="defaultExt"></param>
        /// <param name="filter"></param>
        /// <param name="checkFileWriteOver"></param>
        /// <param name="checkDialogSpeichernUnterAnzeigen"></param>
        /// <param name="fullFileName"></param>
        /// <returns></returns>
        private bool ExportFileDialog(IJobDefinition jobDefinition, string defaultExt, string filter, bool checkFileWriteOver, bool checkDialogSpeichernUnterAnzeigen, ref string fullFileName)
        {
            // Confirms the target file. With checkDialogSpeichernUnterAnzeigen false, the save
            // dialog always shows. With it true, the dialog shows only when the file exists,
            // overwriting is off, the job has a message manager and the user does not answer yes
            // to the overwrite question. On success the chosen file is deleted so the export
            // starts fresh. Returns false on cancel, a failed delete or a path that is too long.
            string artOfCommunication = "";
            try
            {
                SaveFileDialog sfd = new SaveFileDialog();
                sfd.FilterIndex = 1;
                // A null name presets the dialog with the default extension pattern.
                sfd.FileName = fullFileName == null ? defaultExt : fullFileName;
                sfd.Filter = filter;
                // DefaultExt drops the leading "*".
                sfd.DefaultExt = defaultExt.Substring(1);  // "*.pdf"

                artOfCommunication = fullFileName;
                // A path that is too long throws here and ends in the PathTooLongException handler
                // below.
                sfd.InitialDirectory = System.IO.Path.GetDirectoryName(fullFileName);
                // checkFileWriteOver true turns off the dialog's own overwrite prompt.
                if (checkFileWriteOver)
                    sfd.OverwritePrompt = false;
                else
                    sfd.OverwritePrompt = true;

                // Required even when no dialog is shown, so SetExportFileDialogShow must supply a
                // window before any export.
                Guard.ArgumentNotNull(this.ActivWindowForExportFileDialog, "No valid Activ Window");

                // first set
                if (checkDialogSpeichernUnterAnzeigen == false)
                {
                    // The waiting display is hidden while the modal dialog is open.
                    using (new ComplexWaitingHider())
                    {
                        if (sfd.ShowDialog(this.ActivWindowForExportFileDialog) != DialogResult.OK)
                            return false;
                    }
                }
                else if (checkFileWriteOver == false && File.Exists(fullFileName))
                {
                    using (ComplexWaitingHider ws = new ComplexWaitingHider())
                    {
                        // The overwrite question is asked only through the job's message manager.
                        if (jobDefinition.MessageManager != null)
                        {
                            IMessageObject mo = jobDefinition.MessageManager.GetMessageObject("Torderel.Irw.Basis.30000", MessageNotFoundBehaviour.DefaultErrorMessage);
                            mo.SetTextParams(fullFileName);
                            MessageResult result = jobDefinition.MessageManager.Show<MessageResult>(mo);
                            // Any answer other than yes opens the save dialog with its overwrite
                            // prompt, so the user can pick another name.
                            if (result != MessageResult.XYES)
                            {
                                sfd.OverwritePrompt = true;
                                if (sfd.ShowDialog(this.ActivWindowForExportFileDialog) != DialogResult.OK)
                                    return false;
                            }
                        }
                    }
                }

                /* closed with OK */
                artOfCommunication = "";
                // When no dialog ran, FileName still holds the incoming name, so the path comes
                // back unchanged.
                fullFileName = sfd.FileName;

                // the file may not exist
                try
                {
                    // File.Delete does nothing for a missing file, so this fails only when, for
                    // example, the file is in use or access is denied; the export then stops with
                    // a message.
                    System.IO.File.Delete(fullFileName);
                }
                #region catch
                catch (Exception myProcError)
                {
                    Helper.TraceError(ReportsOPCodes.PrintManagerCommon, myProcError);
                    // The job's message manager is used without a null check on this path.
                    IMessageObject mo = jobDefinition.MessageManager.GetMessageObject("Torderel.Irw.Basis.30004", MessageNotFoundBehaviour.DefaultErrorMessage);
                    mo.SetTextParams(myProcError.Message);
                    jobDefinition.MessageManager.Show(mo);
                    return false;
                }
                #endregion
                return true;
            }
            #region catch
            catch (PathTooLongException myProcError)
            {
                // artOfCommunication holds the requested path until the dialog has closed, so the
                // message can name it.
                Helper.TraceError(ReportsOPCodes.PrintManagerCommon, myProcError);

                IMessageObject mo = jobDefinition.MessageManager.GetMessageObject("Torderel.Irw.Basis.30006", MessageNotFoundBehaviour.DefaultErrorMessage);
                mo.SetTextParams(myProcError.Message + "   " + artOfCommunication);
                jobDefinition.MessageManager.Show(mo);
                return false;
            }
            #endregion
        }

        /// <summary>
        /// ExportFileCheckFileNameAndReplaceInvalid.
        /// Create filename
        /// </summary>
        /// <param name="fileName"></param>
        /// <returns></returns>
        private static string ExportFileCheckFileNameAndReplaceInvalid(string fileName)
        {
            // exceptions
            fileName = fileName.Replace(':', '-');
            // ':' becomes '-', '/' becomes '_' and '*' becomes 'x'; then every remaining invalid
            // file name character becomes 'x'. Example: "Bilanz 1/2: end?" becomes "Bilanz 1_2-
            // endx". An empty result fails the guard.
            fileName = fileName.Replace('/', '_');
            fileName = fileName.Replace('*', 'x');

            char[] invalidChars = System.IO.Path.GetInvalidFileNameChars();
            foreach (char zeichen in invalidChars)
                fileName = fileName.Replace(zeichen, 'x');

            // The guard throws for an empty name, and callers let that propagate.
            Guard.ArgumentNotNullOrEmptyString(fileName, "No valid Export FileName");
            return fileName;
        }

        /// <summary>
        /// ExportFileDefaultExtension. Typischer Wert für Aufruf der Messageboxdialog
        /// SaveAsEvent file name
        /// </summary>
        /// <param name="filter"></param>
        /// <param name="defaultExt"></param>
        /// <param name="navReport"></param>
        /// <param name="job"></param>
        private bool ExportFileDefaultExtension(ref string filter, ref string defaultExt, XPathNavigator navReport, JobTypes job)
        {
            // Fills filter and default extension for the job type only when defaultExt is empty,
            // so presets such as the csv case survive. Returns false, after a trace, for job types
            // without a file format.
            bool retval = true;

            // wenn keine einzelne Seitendatei, dann default
            if (defaultExt == "")
            {
                XPathNavigator engineNav;

                // Writer and Word transfers share the rtf and doc entries of the matching exports.
                switch (job)
                {
                    case JobTypes.Export_PDF:
                        defaultExt = "*.pdf";
                        filter = "Portable Document Format (*.pdf)|*.pdf|Alle Dateien (*.*)|*.*";
                        break;
                    case JobTypes.Export_RTF:
                    case JobTypes.PassTo_Writer:
                        defaultExt = "*.rtf";
                        filter = "Rich Text Format (*.rtf)|*.rtf|Alle Dateien (*.*)|*.*";
                        break;
                    case JobTypes.Export_DOC:
                    case JobTypes.PassTo_Word:
                        defaultExt = "*.doc";
                        filter = "Word-Format (*.doc)|*.doc|Alle Dateien (*.*)|*.*";
                        break;
                    case JobTypes.Export_TXT:
                        defaultExt = "*.txt";
                        filter = "ASCII-Format (*.txt)|*.txt|Alle Dateien (*.*)|*.*";
                        break;
                    case JobTypes.Export_XLS:
                    case JobTypes.PassTo_Excel:
                        //Crystal XI possibilities
                        if (m_ExtendedGridExporter == null && m_ExtendedGridExportService != null)
                            m_ExtendedGridExporter = m_ExtendedGridExportService.CreateExporter();
                        // For spreadsheet jobs the extension comes from the grid exporter when one
                        // can be created, and falls back to xls when its files are not found.
                        if (m_ExtendedGridExporter != null)
                        {
                            try
                            {
                                defaultExt = m_ExtendedGridExporter.GetDefaultFileExtension();
                            }
                            catch (System.IO.FileNotFoundException ex)
                            {
                                // Only a missing file is caught here; other exporter errors
                                // propagate to the caller.
                                Helper.TraceException(ReportsOPCodes.PrintManagerCommon, ex);
                                defaultExt = "*.xls";
                            }
                        }
                        else
                            defaultExt = "*.xls";
                        // only crystal XI r3 is able to create xlsx, on this versions the task is failed
                        if (string.Compare(defaultExt, "xlsx", StringComparison.OrdinalIgnoreCase) == 0)
                        {
                            // An exporter value of exactly xlsx, ignoring case, is lowered to xls
                            // when the engine is named Crystal.
                            engineNav = navReport.SelectSingleNode("./Engines/Engine[contains(@JobType,'" + job + "')]") as XPathNavigatorEx;
                            if (engineNav != null && string.Compare(engineNav.GetAttribute("Name", ""), "Crystal", StringComparison.OrdinalIgnoreCase) == 0)
                                defaultExt = "*.xls";
                        }
                        // Only the exact lower-case value xlsx gets the xlsx filter; every other
                        // value ends as *.xls. Example: xlsx with a non-Crystal engine gives
                        // *.xlsx.
                        if (defaultExt == "xlsx")
                        {
                            filter = "Excel-Format (*.XLSX)|*.xlsx|Alle Dateien (*.*)|*.*";
                            defaultExt = "*.xlsx";
                        }
                        else
                        {
                            filter = "Excel-Format (*.XLS)|*.xls|Alle Dateien (*.*)|*.*";
                            defaultExt = "*.xls";
                        }
                        break;
                    default:
                        Helper.TraceError(ReportsOPCodes.PrintManagerCommon, "ExportFileSaveAs Exportziel nicht unterstützt");
                        retval = false;
                        break;
                } // end switch
            }
            return retval;
        }

        /// <summary>
        /// EndOleOutputUnit. Finishes creating the export
        /// </summary>
        /// <param name="jobDefinition"></param>
        private void EndOleOutputUnit(IJobDefinition jobDefinition)
        {
            // Ends the service's current unit and the shareable unit, then drops the latter, so
            // the next InitOutputUnit creates a new one. jobDefinition is not used and may be
            // null.
            if (m_PrintService != null)
                m_PrintService.EndOutputUnit();

            // End on the shareable unit produces the bundled output of everything added since
            // Init.
            if (m_OleOutputUnit != null)
                m_OleOutputUnit.End();

            m_OleOutputUnit = null;
        }

        /// <summary>
        /// Export file in xml to publize by DBase
        /// </summary>
        /// <param name="navexLayout"></param>
        /// <param name="fullFileName"></param>
        /// <param name="fileDescription"></param>
        private static void ExportFileWriteFileInfoToXml(XPathNavigatorEx navexLayout, XPathNavigator navExport, string fullFileName, string fileDescription)
        {
            // Sets or removes FileNameRunTime and FileDescriptionRunTime on Layout/Export,
            // creating Export if needed. A non-empty value is written; an empty or null value
            // deletes an existing attribute. Does nothing when navexLayout is null.
            if (navexLayout != null)
            {
                // The Export element is created only on demand.
                if (navExport == null)
                    navExport = navexLayout.AppendChilds("Export");
                // current exportpath/name
                if (navExport.MoveToAttribute("FileNameRunTime", ""))
                {
                    // MoveToAttribute leaves navExport on the attribute, so SetValue and
                    // DeleteSelf act on the attribute rather than the element.
                    if (!string.IsNullOrEmpty(fullFileName))
                        navExport.SetValue(fullFileName);
                    else
                        navExport.DeleteSelf();
                }
                else
                {
                    if (!string.IsNullOrEmpty(fullFileName))
                        navExport.CreateAttribute("", "FileNameRunTime", "", fullFileName);
                }

                // current export-file description
                // 760002 Rewrite
                navExport = navexLayout.SelectSingleNode("./Export");

                // Export is selected again because navExport may still be on the attribute handled
                // above.
                if (navExport.MoveToAttribute("FileDescriptionRunTime", ""))
                {
                    if (!string.IsNullOrEmpty(fileDescription))
                        navExport.SetValue(fileDescription);
                    else
                        navExport.DeleteSelf();
                }
                else
                {
                    if (!string.IsNullOrEmpty(fileDescription))
                        navExport.CreateAttribute("", "FileDescriptionRunTime", "", fileDescription);
                }

            }
        }

        #endregion

        #region IPrintManager Members

        /// <summary>
        /// One settings object for the manager's whole life. Settings hands out this reference, so
        /// callers change it directly, and ReadXml and WriteXml persist it.
        /// </summary>
        protected PrintManagerSettings m_PrintManagerSettings = new PrintManagerSettings();
        public PrintManagerSettings Settings
        {
            get { return m_PrintManagerSettings; }
        }

        /// <summary>
        /// IsLowestLevel
        /// </summary>
        /// <param name="jobDefinition"></param>
        /// <returns></returns>
        public bool IsLowestLevel(IJobDefinition jobDefinition)
        {
            // True for a Report node or a node with at least one direct Report child. StartPackage
            // and EndPackage use it to act only for the innermost package level.
            if (jobDefinition.Node.CreateNavigator().Name == "Report" || jobDefinition.Node.CreateNavigator().SelectChildren("Report", "").Count > 0)
                return true;
            else
                return false;
        }
        #endregion

        #region IXmlSerializable Members

        public System.Xml.Schema.XmlSchema GetSchema()
        {
            return null;
        }

        public void ReadXml(System.Xml.XmlReader reader)
        {
            // Reads what WriteXml writes, in the same order: settings, then PrintDocs with one
            // PrintDoc per GUID, then AnzahlDruck, then Printer. Layouts wait in
            // m_SavedPrintLayouts until AddDoc creates the document for that key. A non-blank
            // printer name is activated as the general printer at once, which needs the print
            // service.
            reader.ReadStartElement("PrintManagerSettings");
            m_PrintManagerSettings.ReadXml(reader);
            reader.ReadEndElement();
            reader.ReadStartElement("PrintDocs");
            // Empty PrintDoc elements, which WriteXml writes for containers without a first
            // document, are skipped with a plain Read.
            while (reader.IsStartElement("PrintDoc"))
            {
                // The key is read before ReadStartElement moves past the attributes.
                if (!reader.IsEmptyElement)
                {
                    string key = string.Empty;
                    key = reader.GetAttribute("Key");

                    reader.ReadStartElement("PrintDoc");
                    // A key that repeats in the input, or is still pending from an earlier
                    // ReadXml, makes the Dictionary Add below throw.
                    PrintDocumentPC.LayoutSettings settings = PrintDocumentPC.LayoutSettings.ReadXml(reader);

                    // speichern bis zum Create
                    if (settings != null)
                        m_SavedPrintLayouts.Add(key, settings);

                    reader.ReadEndElement();
                }
                else
                    reader.Read();
            }
            // AnzahlDruck must follow the PrintDocs directly, as WriteXml orders it.
            AnzahlDruck = reader.ReadElementContentAsInt("AnzahlDruck", "");
            reader.ReadStartElement("Printer");
            string strPrinterName = "";
            if (!reader.IsEmptyElement)
            {
                strPrinterName = reader.ReadContentAsString();
                reader.ReadEndElement();
            }

            // Same printer activation as in StartJob, applied directly to the service.
            if (!string.IsNullOrWhiteSpace(strPrinterName)) // its pretested!
            {
                IOlePrinter printer = m_PrintService.GetPrinterClass() as IOlePrinter;
                Guard.ArgumentNotNull(printer, "PrintService.GetPrinterClass()");
                IPSOleStructGeneralPrinter generalPrinter = printer.GetGeneralPrinterObject() as IPSOleStructGeneralPrinter;
                Guard.ArgumentNotNull(generalPrinter, "printer.GetGeneralPrinterObject()");
                generalPrinter.strPrinterName = strPrinterName;
                printer.SetGeneralPrinterObject(generalPrinter);
                printer.ActivateGeneralPrinter(true);
            }

            // Consumes the end tag of the element that wraps the manager's content.
            reader.ReadEndElement();
        }

        public void WriteXml(System.Xml.XmlWriter writer)
        {
            // Writes the settings, then one PrintDoc per container keyed by its RuntimeGUID, with
            // the first document's layout inside when one exists. It then writes the print count
            // and the general printer name, or an empty Printer element when no general printer is
            // activated.
            writer.WriteStartElement("PrintManagerSettings");
            m_PrintManagerSettings.WriteXml(writer);
            writer.WriteEndElement();

            writer.WriteStartElement("PrintDocs");
            // Table order is not defined, so PrintDoc elements appear in no particular order;
            // ReadXml reads them by key.
            foreach (DictionaryEntry item in m_HashtableRGUID)
            {
                MyStructDocs myDocs = (MyStructDocs)item.Value;
                writer.WriteStartElement("PrintDoc");
                writer.WriteAttributeString("Key", item.Key.ToString());
                // Containers without a first document still get an empty element, so the key
                // survives a round trip.
                if (myDocs.ParentPrintDoc != null)
                {
                    PrintDocumentPC printdoc = new PrintDocumentPC(myDocs.ParentPrintDoc, m_PrintService);
                    printdoc.WriteXml(writer);
                }
                writer.WriteEndElement();
            }
            // XmlConvert keeps the number independent of the current culture.
            writer.WriteElementString("AnzahlDruck", XmlConvert.ToString(m_AnzahlDruck));

            IOlePrinter printer = m_PrintService.GetPrinterClass() as IOlePrinter;
            Guard.ArgumentNotNull(printer, "PrintService.GetPrinterClass()");
            // Only an activated general printer is saved; otherwise ReadXml finds an empty name
            // and leaves the printer as it is.
            if (printer.IsGeneralPrinterActivated())
            {
                IPSOleStructGeneralPrinter generalPrinter = printer.GetGeneralPrinterObject() as IPSOleStructGeneralPrinter;
                Guard.ArgumentNotNull(generalPrinter, "printer.GetGeneralPrinterObject()");
                // The name passes through the printer's GetPrinterName with the stored name and
                // true, and its result is what ReadXml later activates.
                writer.WriteElementString("Printer", printer.GetPrinterName(generalPrinter.strPrinterName, true));
            }
            else
            {
                // WriteFullEndElement writes <Printer></Printer> rather than a self-closing tag.
                writer.WriteStartElement("Printer");
                writer.WriteFullEndElement();
            }

            writer.WriteEndElement();
        }
        #endregion

        #region - IPrintManager Members

        /// <summary>
        /// MessageCollection
        /// </summary>
        public IMessageCollection MessageCollectionLoop
        {
            get { return m_MessageCollectionLoop; }
            set { m_MessageCollectionLoop = value; }
        }
        public IMessageCollection CommonMessageCollectionLoop
        {
            get { return m_CommonMessageCollectionLoop; }
            set { m_CommonMessageCollectionLoop = value; }
        }
        public bool IsLoopModus
        {
            get { return m_IsLoopModus; }
            set { m_IsLoopModus = value; }
        }
        public void StartLoop(IJobDefinition jobDefinition)
        {
            // Begins a loop over several runs of a report. In PDF mode 0 without separate loop
            // documents, it opens one PDF unit for the whole loop, which EndLoop ends. It resets
            // loop state, sets the report counter to 0 so StartReport can tell the first report,
            // and for PDF exports captures and completes the security settings through
            // RestorePDFParams.
            if (jobDefinition.Job == JobTypes.Export_PDF && m_PrintManagerSettings.PDFExportGesamtDoku == 0 && !m_PrintManagerSettings.SeparateLoopDocs)
            {
                InitOutputUnit(16, "Rechnungswesen pro");
            }

            // Cleared first so RestorePDFParams captures the current settings for this loop.
            m_SaveEmptySecuritySettings = null;
            m_IsLoopModus = true;
            m_MessageCollectionLoop = null;
            m_CommonMessageCollectionLoop = null;
            // 0 rather than null makes StartReport count reports during the loop.
            m_ReportCount = 0;

            // RestorePDFParams may throw PrintAbortException when the user cancels completing the
            // security settings.
            if (jobDefinition.Job == JobTypes.Export_PDF)
                RestorePDFParams();
        }

        public void EndLoop(IJobDefinition jobDefinition)
        {
            // Clears the loop state and writes back the captured security settings. In PDF mode 0
            // it then ends a unit that is still open.
            m_IsLoopModus = false;
            m_MessageCollectionLoop = null;
            m_CommonMessageCollectionLoop = null;
            // Restored before the unit ends, so the parameter set is back to its captured state
            // even when ending the unit fails.
            RestoreSavedEmptySecuritySettings();

            // In the per-report case EndReport has already ended each unit, so m_OleOutputUnit is
            // null and nothing happens here.
            if (jobDefinition.Job == JobTypes.Export_PDF && m_PrintManagerSettings.PDFExportGesamtDoku == 0)
            {
                if (m_OleOutputUnit != null)
                {
                    EndOleOutputUnit(jobDefinition);
                    m_OleOutputUnit = null;
                }
            }
        }
        /// <summary>
        /// Get current pdf paramset
        /// </summary>
        /// <returns></returns>
        private IPDFParamset GetPDFParamset()
        {
            // Null when the manager is not an IPDFParamManager.
            IPDFParamManager objDsPdfParamManager = this.PDFParamManager as IPDFParamManager;
            if (objDsPdfParamManager == null)
                return null;

            // The set chosen by Settings.PdfParamSetID, or null when the result is not an
            // IPDFParamset.
            IPDFParamset paramset = objDsPdfParamManager.GetParamSetFromID(Settings.PdfParamSetID) as IPDFParamset;
            return paramset;
        }

        /// <summary>
        /// If security settings are saved save them
        /// </summary>
        private void RestoreSavedEmptySecuritySettings()
        {
            //Einstellungen Restaorieren
            if (m_SaveEmptySecuritySettings != null)
            {
                // Writes the captured settings into the current parameter set and stores that set
                // in the manager.
                IPDFParamset paramset = GetPDFParamset();
                if (paramset != null)
                {
                    ((IPDFSecuritySettings)paramset.SecuritySettings).SetSecuritySettings(m_SaveEmptySecuritySettings);
                    ((IPDFParamManager)this.PDFParamManager).SetParamSet(paramset);
                }
            }
            // Cleared in every case, so a second call does nothing.
            m_SaveEmptySecuritySettings = null;
        }

        /// <summary>
        /// Save the defaultsettings from pdf
        /// </summary>
        public object SavePDFParams()
        {
            // Always returns null; the capture happens in RestorePDFParams.
            return null;
        }

        /// <summary>
        /// Restore the defaultsettings from pdf
        /// </summary>
        public void RestorePDFParams()
        {
            // Acts only in PDF mode 0 and only once per capture. It stores the parameter set's
            // current security settings, lets CompleteSecuritySettings complete them and saves the
            // set. A result of 31 throws PrintAbortException and leaves the capture in place, so
            // EndLoop can still write it back.
            if (m_PrintManagerSettings.PDFExportGesamtDoku > 0)
                return;

            // A pending capture blocks a second one, so the first captured state is the one that
            // gets restored.
            if (m_SaveEmptySecuritySettings == null)
            {
                IPDFParamset paramset = GetPDFParamset();
                if (paramset != null)
                {

                    //return empty settings
                    IPDFSecuritySettings settings = (IPDFSecuritySettings)paramset.SecuritySettings;
                    // The current settings are captured by reference before anything changes them.
                    settings.GetSecuritySettings(ref m_SaveEmptySecuritySettings);
                    // Completing may prompt the user; the result decides whether the loop goes on.
                    int complete = settings.CompleteSecuritySettings();
                    // 31 = Abbruch durch den Anwender
                    if (complete == 31)
                    {
                        throw new PrintAbortException();
                    }
                    ((IPDFParamManager)this.PDFParamManager).SetParamSet(paramset);
                }
            }
        }
        /// <summary>
        /// Creates its own parameter manager instead of using the service, so it works without an
        /// instance. It initializes the manager with the constant arguments shown and returns the
        /// display name for the ID.
        /// </summary>
        public static string PDFGetParamDisplayFromID(int pdfparamsetid)
        {
            IPDFParamManager objDsPdfParamManagerD;
            objDsPdfParamManagerD = new PDFParamManagerClass();
            // Every call creates and initializes a new manager.
            objDsPdfParamManagerD.Init("B000000", "");
            object paramDisplayFromID = objDsPdfParamManagerD.GetParamDisplayFromID(pdfparamsetid);
            return ((IPDFParamDisplay)paramDisplayFromID).DisplayName;
        }

        #endregion class MyStructDocs
        /// <summary>
        /// Stack of print documents for one RuntimeGUID. Index 0 holds the document created at the
        /// first AddDoc; later entries are clones or null placeholders for repeated reports.
        /// PrintDoc returns the newest non-null entry, Remove pops the top one, and Zaehler counts
        /// all entries including nulls. Example: [A, null, B] gives ParentPrintDoc A, PrintDoc B
        /// and Zaehler 3.
        /// </summary>
        internal class MyStructDocs
        {
            /// <summary>
            /// Null entries are allowed and stand for repeated uses of a shared document.
            /// </summary>
            private List<IOlePrintDoc> m_PrintDocs = new List<IOlePrintDoc>();

            /// <summary>
            /// Scans from the top down and skips placeholders. Returns null for an empty stack or
            /// one holding only nulls.
            /// </summary>
            public IOlePrintDoc PrintDoc
            {
                get
                {
                    // letzter nicht entfernter Doc im Container
                    for (int i = m_PrintDocs.Count - 1; i >= 0; i--)
                    {
                        IOlePrintDoc prtDoc = m_PrintDocs[i];
                        if (prtDoc != null)
                        {
                            return prtDoc;
                        }
                    }
                    return null;
                }
            }

            /// <summary>
            /// The entry at index 0 as it is, which may be a null placeholder.
            /// </summary>
            public IOlePrintDoc ParentPrintDoc
            {
                get
                {
                    // Doc des 1. Berichts
                    if (m_PrintDocs.Count == 0)
                        return null;

                    return m_PrintDocs[0];
                }
            }


            /// <summary>
            /// Returns null for an empty stack. A popped placeholder also returns null, which
            /// callers take as nothing to release.
            /// </summary>
            public IOlePrintDoc Remove()
            {
                if (m_PrintDocs.Count > 0)
                {
                    IOlePrintDoc prtDoc = m_PrintDocs[m_PrintDocs.Count - 1];
                    m_PrintDocs.RemoveAt(m_PrintDocs.Count - 1);
                    return prtDoc;
                }

                return null;
            }

            /// <summary>
            /// Accepts null, which AddDoc uses as the placeholder for a repeated report.
            /// </summary>
            public void Add(IOlePrintDoc printdoc)
            {
                m_PrintDocs.Add(printdoc);
            }
            /// <summary>
            /// RemoveDoc compares this with 1 to decide when the container leaves the table.
            /// </summary>
            public int Zaehler
            {
                get
                {
                    return m_PrintDocs.Count;
                }
            }

            /// <summary>
            /// Puts the new document at the first non-null position and returns the old one. When
            /// every entry is null, nothing changes and null comes back.
            /// </summary>
            public IOlePrintDoc Replace(IOlePrintDoc printdoc)
            {
                for (int i = 0; i < m_PrintDocs.Count; i++)
                {
                    IOlePrintDoc item = m_PrintDocs[i];
                    if (item != null)
                    {
                        m_PrintDocs[i] = printdoc;
                        return item;
                    }
                }
                return null;
            }
        }
    }
}
