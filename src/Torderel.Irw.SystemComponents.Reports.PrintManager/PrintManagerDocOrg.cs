/*
 * Wraps a PrintManagerPC, set through ManagerBase, and files each exported report into a document
 * management system through the IDvDMS COM interface. Most IPrintManager members only forward to
 * the wrapped manager. StartJob chooses PDF or RTF export. StartPackage loads per-report location
 * settings into GuidDic, keyed by report GUID. Depending on PDFExportGesamtDoku, EndReport,
 * EndPackage or EndJob then calls ExporttoDocOrg, which reads metadata from the job XML and saves
 * or updates the document. Between StartLoop and EndLoop, EndReport only collects file names and
 * EndLoop exports them. The DokOrgRC, DokOrgCanceled, DokOrgException and MeldungAnzeigen fields
 * carry each export's outcome to the message logic, and ManagerBase must be set before any
 * forwarding member is used.
 */
using System;
using System.Xml.XPath;
using Torderel.Framework.Messages;
using System.Windows.Forms;
using Torderel.Irw.SystemComponents.Reports.Interface;
using Torderel.Framework.Diagnostics;
using TORDEREL.DMS.Interop.DVBSTDDDMA001;
using System.Collections.Generic;
using Torderel.Framework.PresentationModel;
using Torderel.Irw.Kernel;

namespace Torderel.Irw.SystemComponents.Reports.PrintManager
{
    /// <summary>
    /// Implementierung eines PrintManagers für die Dokumentenverwaltung. 
    /// </summary>
    [IrwTypeCatalogEntry("Torderel.Irw.SystemComponents.Reports.Interface.PrintManagerType.DocOrg")]
    public class PrintManagerDocOrg : IPrintManager, IDisposable
    {
        /// <summary>
        /// Definition der verwendeten DocOrg-Dateitypen für Berichte.
        /// </summary>
        [Flags]
        public enum DateiTypen
        {
            /// <summary>
            /// Dateityp PDF
            /// </summary>
            pdf = 1,
            /// <summary>
            /// Dateityp RTF
            /// </summary>
            rtf = 2
        }

        /// <summary>
        /// Referenz auf den MessageManager
        /// </summary>
        private IMessageManager MessageManager = null;
        /// <summary>
        /// Beschreibung des Jobs
        /// </summary>
        private IJobDefinition jobDefinition;
        /// <summary>
        /// Referenz auf den normalen PrintManager
        /// </summary>
        private PrintManagerPC managerPC = null;
        /// <summary>
        /// Ein Array für die Settings
        /// </summary>
        private string[] strDokorgSetting = new string[3];
        /// <summary>
        /// Benutzereinstellungen für die Dokumentenverwaltung
        /// </summary>
        private Torderel.Irw.SystemComponents.Common.DataAccessIndependent.Interface.OptionenDokumentenverwaltungUserSettings UserSettingsDokumentenverwaltung;
        /// <summary>
        /// Service für den Zugriff auf die (Benutzer)einstellungen
        /// </summary>
        private Torderel.Irw.SystemComponents.AppFrame.Interface.IProgrammEinstellungenService programmEinstellungenService = null;
        /// <summary>
        /// Referenz auf den AuftragsManager
        /// </summary>
        private IAuftragManager auftragsManager = null;
        /// <summary>
        /// Referenz auf die DMS-COM-Schnittstelle
        /// </summary>
        private IDvDMS DMS = new DvDMSClass();
        /// <summary>
        /// Dictionary dessen Key aus Guids von Berichten und dessen Value aus einem festgelegten Array aus Settings zur DokOrg besteht
        /// </summary>
        private Dictionary<string, string[]> GuidDic = new Dictionary<string, string[]>();
        /// <summary>
        /// Dateityp
        /// </summary>
        private DateiTypen dateiTyp;
        /// <summary>
        /// Die ObjektNummer
        /// </summary>
        private string objektNummer;
        /// <summary>
        /// Firmenkontext
        /// </summary>
        private Context context;
        /// <summary>
        /// Meldung anzeigen
        /// </summary>
        private string MeldungAnzeigen = "Alle";
        /// <summary>
        /// xmlHappyMeldungAnzeigenBeiEndPackage
        /// </summary>
        private string xmlHappyMeldungAnzeigenBeiEndPackage = "";
        /// <summary>
        /// DokOrgRC
        /// </summary>
        private bool DokOrgRC = false;
        /// <summary>
        /// DokOrgCanceled
        /// </summary>
        private bool DokOrgCanceled = true;
        /// <summary>
        /// DokOrgException
        /// </summary>
        private bool DokOrgException = true;
        /// <summary>
        /// Eigene Einstellungen
        /// </summary>
        private PrintManagerSettings m_SaveSettings;
        /// <summary>
        /// Eigener Loop-Modus
        /// </summary>
        private bool meinLoopModus;
        /// <summary>
        /// ExtraLooping
        /// </summary>
        private bool ExtraLooping = false;
        /// <summary>
        /// Liste mit DateiInfos
        /// </summary>
        List<Tuple<string, string>> DateiInfos = new List<Tuple<string, string>>();

        /// <summary>
        /// Konstruktor
        /// </summary>
        /// <param name="progService">Programmeinstellungen-Service</param>
        /// <param name="messageManager">Message-Mananger</param>
        public PrintManagerDocOrg([Torderel.Framework.ServiceModel.ServiceDependency]Torderel.Irw.SystemComponents.AppFrame.Interface.IProgrammEinstellungenService progService, [Torderel.Framework.ServiceModel.ServiceDependency]IMessageManager messageManager)
        {
            // Um IrwProgrammEinstellungenService entsprechend den User/Context-Userkontext zu ziehen, ProgrammEinstellungsService in Konstruktor definieren
            try
            {
                // Kept for StartPackage, which asks this service for the storage location settings
                // of each report GUID.
                programmEinstellungenService = progService;
                // Creates a default instance first. If GetUserSettings on the next line throws,
                // the catch block leaves the field on this default instead of null.
                UserSettingsDokumentenverwaltung = new Torderel.Irw.SystemComponents.Common.DataAccessIndependent.Interface.OptionenDokumentenverwaltungUserSettings();
                // The loaded settings replace the default, so the field can become null if the
                // service returns null. StartJob checks for null; StartPackage and ExporttoDocOrg
                // read members from it directly.
                UserSettingsDokumentenverwaltung = (programmEinstellungenService.GetUserSettings<Torderel.Irw.SystemComponents.Common.DataAccessIndependent.Interface.OptionenDokumentenverwaltungUserSettings>("Torderel.Irw.BusinessComponents.Common.ProgrammEinstellungen.OptionSettingDokumentenverwaltung"));


                // Set after the settings load, so an exception thrown there skips this assignment
                // and MessageManager stays null.
                MessageManager = messageManager; //Normaler Konstruktor - DI wird nachträglich von SysFoundation vollzogen
            }
            catch (Exception ex)
            {
                // Exceptions are traced and not rethrown, so the object is always constructed,
                // possibly with only part of its state set.
                Torderel.Irw.SystemComponents.Reports.Kernel.Helper.TraceError(ReportsOPCodes.Common, ex);
            }
        }

        #region IPrintManager Members

        /// <summary>
        /// Eigenschaft für den PrintManager (PC)
        /// </summary>
        public IPrintManager ManagerBase { get { return managerPC; } set { managerPC = value as PrintManagerPC; } }

        /// <summary>
        /// Eigenschaft für den Dateityp
        /// </summary>
        public DateiTypen DateiTyp { get { return dateiTyp; } set { dateiTyp = value; } }
        /// <summary>
        /// Eigenschaft für die ObjektNummer
        /// </summary>
        public string ObjektNummer { get { return objektNummer; } set { objektNummer = value; } }

        /// <summary>
        /// Eigenschaft für den Auftragsmanager
        /// </summary>
        [Torderel.Framework.ServiceModel.ServiceDependency(Type = typeof(IAuftragManager))]
        public IAuftragManager AuftragsManager { get { return auftragsManager; } set { auftragsManager = value; } }

        #region StartManager
        /// <summary>
        /// StartManager
        /// </summary>
        /// <returns></returns>
        public bool StartManager()
        {
            // Does no setup and does not call the wrapped manager's StartManager; it always
            // reports success.
            return true;
        }
        #endregion

        #region EndManager
        /// <summary>
        /// EndManager
        /// </summary>
        public void EndManager()
        {

        }
        #endregion

        #region StartJob
        /// <summary>
        /// Der Report wird jeweils beim ersten Datum gestartet
        /// </summary>
        /// <param name="jobDefinition">Job</param>
        /// <returns>ob der Report in einem neuen Job angelegt werden soll.</returns>
        public bool StartJob(IJobDefinition jobDefinition)
        {
            // Without a wrapped manager or its settings, the file type choice below is skipped.
            // The call is still forwarded at the end of the method.
            if (managerPC != null && managerPC.Settings != null)
            {
                // Takes a snapshot of the live settings before they are changed. EndJob copies it
                // back with CopyFrom, so the change on the next line lasts only for this job.
                m_SaveSettings = managerPC.Settings.Clone() as PrintManagerSettings;
                // Turns off export file name building in the wrapped manager for this job. The
                // original value comes back from the snapshot in EndJob.
                managerPC.Settings.BuildLogicExportFilename = false;
                if (jobDefinition != null && jobDefinition.Node != null)
                {
                    // Starts as an empty string, not null, so the Trim call in the ForcePDF test
                    // below works when no report node or engine node exists.
                    string forcePDF = "";
                    //Generischer Slot
                    string suffix = String.Empty;

                    //bool Abfrage, ob das XML-Attribut "ForcePDF" vorliegt.
                    bool checkPDF = false;

                    //Rueckgabe des ersten Report-Knoten im Xpath-Ausdruck
                    System.Xml.XPath.XPathNavigator nav = (Torderel.Irw.SystemComponents.Reports.Kernel.ReportNaviUtil.GetFirstReportNode(
                        (Torderel.Irw.SystemComponents.Reports.Kernel.XPathNavigatorEx)jobDefinition.Node.CreateNavigator()));

                    //Rueckgabe des ersten Report-Knoten im Xpath-Ausdruck
                    if (nav != null)
                    {
                        //Rueckgabe des Unterknoten, insofern vorhanden.
                        System.Xml.XPath.XPathNavigator navEngine = nav.SelectSingleNode("Engines/Engine/Dokumentenverwaltung");
                        // ForcePDF is only read when the first report has an
                        // Engines/Engine/Dokumentenverwaltung sub-node; otherwise forcePDF stays
                        // empty.
                        if (navEngine != null)
                        {
                            //Rueckgabe des Besagtes Attributes aus dem Unterknoten auf String-Typ
                            forcePDF = navEngine.GetAttribute("ForcePDF", "");
                        }
                    }

                    //...weiter Abfrage, ob das Attribut "ForcePDF" enthält.
                    if (!(string.IsNullOrEmpty(forcePDF.Trim())) && Boolean.TryParse(forcePDF, out checkPDF))
                    {
                        //Wenn ja, muss PDF als Dateityp herhalten.
                        suffix = "*.pdf";
                    }

                    //Ansonsten, Ermittlung der Anwendung aus der Jobdefinition
                    else
                    {
                        // Reached when ForcePDF is missing, blank or not a boolean. The
                        // application key then chooses which user setting supplies the file
                        // format.
                        string key = "";
                        // An application name set on the job takes precedence over the name found
                        // in the report XML.
                        if(jobDefinition.Application != null)
                        {
                            // Lower-cased so that it matches the lower-case constants in the
                            // switch below, e.g. "Fibu" becomes "fibu".
                            key = jobDefinition.Application.ToLower();
                        }
                        else
                        {
                            //Rueckgabe des ersten Auswertungsnode
                            Kernel.XPathNavigatorEx navKey = jobDefinition.Node.CreateNavigator() as Kernel.XPathNavigatorEx;
                            if(navKey != null)
                            {
                                // Takes the first Reports element under the root Reports element
                                // whose Name attribute differs from the excluded value, so that a
                                // more specific application name is used.
                                System.Xml.XPath.XPathNavigator navApp = navKey.SelectSingleNode("/Reports/Reports[@Name!='Integriertes Rechnungswesen']");
                                if(navApp != null)
                                {
                                    // Lower-cased for the same case-insensitive match as the
                                    // Application branch.
                                    key = navApp.GetAttribute("Name", "").ToLower();
                                }
                            }
                        }


                        // Prüfen ob Einstellungen beim Benutzer vorgenommen wurden
                        if (!String.IsNullOrEmpty(key))
                        {
                            // Each application is matched by a short form and a long form, and
                            // both lead to the same user setting.
                            const string Anlag = "anlag";
                            const string Anlagenbuchfuehrung = "anlagenbuchführung";
                            const string Fibu = "fibu";
                            const string Finanzbuchfuehrung = "finanzbuchführung";
                            const string Bilanz = "bilanz";
                            const string Jahresabschluss = "jahresabschluss";
                            const string Luf = "luf";
                            const string Kost = "kost";
                            const string Kostenrechnung = "kostenrechnung";
                            // A key that matches no case leaves suffix empty, and the type test
                            // below then falls back to PDF. For example, key "lohn" gives suffix
                            // "" and so Export_PDF.
                            switch (key)
                            {
                                case Anlag:
                                case Anlagenbuchfuehrung:
                                    // When the settings object or this combo value is null, suffix
                                    // stays empty and the job becomes PDF.
                                    if (UserSettingsDokumentenverwaltung != null && UserSettingsDokumentenverwaltung.ComboDateiFormatAnlag != null)
                                    {
                                        suffix = UserSettingsDokumentenverwaltung.ComboDateiFormatAnlag;
                                    }
                                    break;
                                case Fibu:
                                case Finanzbuchfuehrung:
                                    // Financial accounting reads the ComboDateiFormatBuchJa
                                    // setting.
                                    if (UserSettingsDokumentenverwaltung != null && UserSettingsDokumentenverwaltung.ComboDateiFormatBuchJa != null)
                                    {
                                        suffix = UserSettingsDokumentenverwaltung.ComboDateiFormatBuchJa;
                                    }
                                    break;
                                case Bilanz:
                                case Jahresabschluss:
                                case Luf:
                                    // Balance sheet, annual accounts and the "luf" key read the
                                    // same ComboDateiFormatBuchJa setting as financial accounting.
                                    if (UserSettingsDokumentenverwaltung != null && UserSettingsDokumentenverwaltung.ComboDateiFormatBuchJa != null)
                                    {
                                        suffix = UserSettingsDokumentenverwaltung.ComboDateiFormatBuchJa;
                                    }
                                    break;
                                case Kost:
                                case Kostenrechnung:
                                    // Cost accounting has its own combo setting,
                                    // ComboDateiFormatKost.
                                    if (UserSettingsDokumentenverwaltung != null && UserSettingsDokumentenverwaltung.ComboDateiFormatKost != null)
                                    {
                                        suffix = UserSettingsDokumentenverwaltung.ComboDateiFormatKost;
                                    }
                                    break;
                            }
                        }
                    }

                    //In Form der If-ElseIf Konstrukte werden den vordefinierten Slots
                    // ihre jeweilige Bedeutung zugewiesen.
                    if (suffix != null)
                    {
                        // The comparison is exact and case-sensitive, so a stored "*.RTF" would
                        // not match the RTF branch and would end up as PDF.
                        if (suffix == "*.pdf")
                        {
                            // DateiTyp is later written as the document's Extensions value via
                            // ToString, so PDF is stored as "pdf".
                            DateiTyp = DateiTypen.pdf;
                            // JobCreation of Basic Object
                            jobDefinition.Job = JobTypes.Export_PDF;
                        }
                        else if (suffix == "*.rtf")
                        {
                            // Sets both the stored file type and the job type that the wrapped
                            // manager uses for its export.
                            DateiTyp = DateiTypen.rtf;
                            // JobCreation of Basic Object
                            jobDefinition.Job = JobTypes.Export_RTF;

                        }
                        else
                        {
                            // Any other suffix, including an empty one, becomes PDF.
                            DateiTyp = DateiTypen.pdf;
                            // JobCreation of Basic Object
                            jobDefinition.Job = JobTypes.Export_PDF;
                        }
                    }
                    //Wenn in der Kette keiner der definierten Typen eingeordnet ist
                    // wird PDF als immanenter Dateityp geführt.
                    else
                    {
                        DateiTyp = DateiTypen.pdf;
                        // JobCreation of Basic Object
                        jobDefinition.Job = JobTypes.Export_PDF;
                    }
                }
            }
            // The job type set above is handed to the wrapped manager together with the job, and
            // its answer is returned unchanged.
            return managerPC.StartJob(jobDefinition);

        }
        #endregion

        #region EndJob
        /// <summary>
        /// EndJob
        /// </summary>
        /// <param name="jobDefinition">Job</param>
        public void EndJob(IJobDefinition jobDefinition)
        {
            // save for later use
            if (this.jobDefinition == null)
            {
                // Only the first job definition seen is kept. Every later call sees this one, and
                // the message logic reads its SilentJob variable.
                this.jobDefinition = jobDefinition;
            }

            // The wrapped manager finishes the job before the export and before the settings are
            // restored below.
            managerPC.EndJob(jobDefinition);

            // Skipped while a loop is running, because EndLoop then does the export and shows the
            // messages. In that case the settings snapshot is not restored here.
            if (managerPC != null && managerPC.Settings != null && !ExtraLooping)
            {
                // Gesamtdokument am Ende exportieren
                if (
                    jobDefinition.Job == JobTypes.Export_PDF &&
                    (PmPDFExportGesamtDoku)managerPC.Settings.PDFExportGesamtDoku == PmPDFExportGesamtDoku.AmEndeExportieren)
                {
                    // Exports once per job only for PDF jobs set to AmEndeExportieren. Passing
                    // null makes ExporttoDocOrg take the file name from the job XML.
                    ExporttoDocOrg(jobDefinition, null);
                }
                // Messages are shown inside a ComplexWaitingHider scope, the same way as in
                // EndPackage, EndReport and EndLoop.
                using (new Kernel.ComplexWaitingHider())
                {
                    // Messages are shown at job end only when HappyMeldungAnzeigenBeiEndPackage is
                    // not exactly "true". Otherwise EndPackage or EndLoop show them, so each
                    // result is reported in only one place. A value of "True" counts as not "true"
                    // here.
                    if ((string.IsNullOrEmpty(xmlHappyMeldungAnzeigenBeiEndPackage)) || (!(xmlHappyMeldungAnzeigenBeiEndPackage == "true")))
                    {
                        // The mode "Keine" suppresses both the success message and the error
                        // message.
                        if (MeldungAnzeigen != "Keine")
                        {
                            // Success requires no cancel and no error in the most recent export,
                            // plus DokOrgRC. DokOrgRC becomes true after any successful save and
                            // is not reset by any method here.
                            if (!DokOrgCanceled && !DokOrgException && DokOrgRC)
                            {
                                if ((MeldungAnzeigen == "Alle" || MeldungAnzeigen == "Erfolg") && (this.jobDefinition != null && this.jobDefinition.Variablen != null && this.jobDefinition.Variablen["SilentJob"] == null || !Convert.ToBoolean(this.jobDefinition.Variablen["SilentJob"])))
                                {
                                    // Message 22029 is also the success message in EndPackage and
                                    // EndLoop.
                                    IMessageObject message = MessageManager.GetMessageObject("Torderel.Irw.Basis.22029");
                                    MessageManager.Show<MessageResult>((UIWorkItem)Torderel.Irw.Kernel.WorkItemBase.ActiveTopLevelWorkItem, message);
                                }
                            }
                            else if (!DokOrgCanceled && DokOrgException)
                            {
                                // The error message appears only in the modes "Alle" and "Fehler".
                                // A cancelled save shows no message here.
                                if (MeldungAnzeigen == "Alle" || MeldungAnzeigen == "Fehler")
                                {
                                    IMessageObject message = MessageManager.GetMessageObject("Torderel.Irw.Basis.22030");
                                    MessageManager.Show<MessageResult>((UIWorkItem)Torderel.Irw.Kernel.WorkItemBase.ActiveTopLevelWorkItem, message);
                                }
                            }
                        }
                    }
                    // Restores the settings snapshot from StartJob, including
                    // BuildLogicExportFilename. This happens whether or not a message was shown.
                    managerPC.Settings.CopyFrom(m_SaveSettings);
                }
            }
        }
        #endregion

        #region AddDoc
        /// <summary>
        /// Berichtsnamen/Dokumententyp setzen
        /// </summary>
        /// <param name="reportName">der aktuelle Berichtsname.</param>
        /// <param name="DocTypeDruckService">Vereinbarung für die codierten Buchstaben</param>
        public void AddDoc(string reportName, string DocTypeDruckService)
        {

        }
        #endregion

        #region AddDoc
        /// <summary>
        /// AddDoc
        /// </summary>
        /// <param name="navReport">Aktueller Bericht.</param>
        public object AddDoc(System.Xml.XPath.XPathNavigator navReport)
        {
            // Forwards unchanged; no document management work happens when a document is added.
            return (managerPC.AddDoc(navReport));
        }
        #endregion

        #region MoveDoc
        /// <summary>
        /// MoveDoc
        /// </summary>
        /// <param name="navReport">Aktueller Bericht</param>
        /// <param name="offSet">Position</param>
        public void MoveDoc(System.Xml.XPath.XPathNavigator navReport, int offSet)
        {

        }
        #endregion

        #region CurrentPrinter
        /// <summary>
        /// CurrentPrinter
        /// </summary>
        public object CurrentPrinter
        {
            // Reads straight through to the wrapped manager, so it throws if ManagerBase was never
            // set.
            get { return managerPC.CurrentPrinter; }
        }
        #endregion

        #region CurrentPrinterName
        /// <summary>
        /// CurrentPrinterName
        /// </summary>
        public string CurrentPrinterName
        {
            // Forwarded to the wrapped manager.
            get { return managerPC.CurrentPrinterName; }
        }
        #endregion

        #region PdfParamSetID
        /// <summary>
        /// PdfParamSetID
        /// </summary>
        public int PdfParamSetID
        {
            // The PDF parameter set is held only by the wrapped manager; this class stores no
            // copy.
            set { managerPC.PdfParamSetID = value; }
            // Forwarded to the wrapped manager.
            get { return managerPC.PdfParamSetID; }
        }
        #endregion

        #region PdfParamSetName
        /// <summary>
        /// PdfParamSetName
        /// </summary>
        public string PdfParamSetName
        {
            // Forwarded to the wrapped manager.
            get { return managerPC.PdfParamSetName; }
        }
        #endregion

        #region PdfInstalled
        /// <summary>
        /// PdfInstalled
        /// </summary>
        /// <returns></returns>
        public bool PdfInstalled()
        {
            // Forwarded to the wrapped manager.
            return (managerPC.PdfInstalled());
        }
        #endregion

        #region ActivWindowForExportFileDialog
        /// <summary>
        /// ActivWindowForExportFileDialog
        /// </summary>
        public IWin32Window ActivWindowForExportFileDialog
        {
            // The owner window for the export file dialog lives in the wrapped manager.
            get { return managerPC.ActivWindowForExportFileDialog; }
            // Forwarded to the wrapped manager.
            set { managerPC.ActivWindowForExportFileDialog = value; }
        }
        #endregion

        #region Settings
        /// <summary>
        /// Settings
        /// </summary>

        public PrintManagerSettings Settings
        {
            // Returns the live settings object, the one that StartJob changes and EndJob restores.
            get { return managerPC.Settings; }
        }
        #endregion

        #region EndOriginalDuplicate
        /// <summary>
        /// EndOriginalDuplicate
        /// </summary>
        /// <param name="jobDefinition">Job</param>
        /// <param name="count">Anzahl der Kopien des Dokumentes</param>
        public void EndOriginalDuplicate(IJobDefinition jobDefinition, int count)
        {
            // save for later use
            if (this.jobDefinition == null)
            {
                // Same first-wins rule for the stored job definition as in EndJob.
                this.jobDefinition = jobDefinition;
            }

            // Forwarded to the wrapped manager.
            managerPC.EndOriginalDuplicate(jobDefinition, count);
        }
        #endregion

        #region EndPackage
        /// <summary>
        /// EndPackage
        /// </summary>
        /// <param name="jobDefinition"></param>
        public void EndPackage(IJobDefinition jobDefinition)
        {
            // save for later use
            if (this.jobDefinition == null)
            {
                // Same first-wins rule for the stored job definition.
                this.jobDefinition = jobDefinition;
            }

            // The wrapped manager ends the package before any export for this package starts.
            managerPC.EndPackage(jobDefinition);

            // While a loop is running, the package-level export and messages are left to EndLoop.
            if (!ExtraLooping)
            {
                // Gesamtdokument je Paket exportieren
                if (
                    jobDefinition.Job == JobTypes.Export_PDF && (
                    (PmPDFExportGesamtDoku)managerPC.Settings.PDFExportGesamtDoku == PmPDFExportGesamtDoku.JedesPaketAlsEigenesDokument))
                {
                    // Exports once per package only for PDF jobs set to
                    // JedesPaketAlsEigenesDokument.
                    ExporttoDocOrg(jobDefinition, null);
                }
                using (new Kernel.ComplexWaitingHider())
                {
                    // The reverse of the test in EndJob: here messages appear only when
                    // HappyMeldungAnzeigenBeiEndPackage is exactly "true" and the mode is not
                    // "Keine".
                    if (!(string.IsNullOrEmpty(xmlHappyMeldungAnzeigenBeiEndPackage)) && xmlHappyMeldungAnzeigenBeiEndPackage == "true" && MeldungAnzeigen != "Keine")
                    {
                        // A cancelled export falls through both branches, so no message is shown
                        // for it here.
                        if (!DokOrgCanceled && !DokOrgException)
                        {
                            // Checks DokOrgRC, which stays true once any earlier save in this
                            // manager has succeeded.
                            if (DokOrgRC)
                            {
                                // A SilentJob variable that converts to true suppresses only the
                                // success message, not the error message.
                                if ((MeldungAnzeigen == "Alle" || MeldungAnzeigen == "Erfolg") && (((this.jobDefinition.Variablen["SilentJob"] == null || !Convert.ToBoolean(this.jobDefinition.Variablen["SilentJob"])))))
                                {
                                    // Message 22029 is the same success message as at job end.
                                    IMessageObject message = MessageManager.GetMessageObject("Torderel.Irw.Basis.22029");
                                    MessageManager.Show<MessageResult>((UIWorkItem)Torderel.Irw.Kernel.WorkItemBase.ActiveTopLevelWorkItem, message);
                                }
                            }
                        }
                        else if (!DokOrgCanceled && DokOrgException)
                        {
                            if (MeldungAnzeigen == "Alle" || MeldungAnzeigen == "Fehler")
                            {
                                // Message 22030 is the same error message as at job end.
                                IMessageObject message = MessageManager.GetMessageObject("Torderel.Irw.Basis.22030");
                                MessageManager.Show<MessageResult>((UIWorkItem)Torderel.Irw.Kernel.WorkItemBase.ActiveTopLevelWorkItem, message);
                            }

                        }
                    }
                }

            }
        }
        #endregion

        #region EndReport
        /// <summary>
        /// EndReport
        /// </summary>
        /// <param name="jobDefinition">Job</param>
        /// <returns>Gibt an, ob die Druckoperation abgebrochen werden soll.</returns>
        public bool EndReport(IJobDefinition jobDefinition)
        {
            // save for later use
            if (this.jobDefinition == null)
            {
                // Same first-wins rule for the stored job definition.
                this.jobDefinition = jobDefinition;
            }
            // The wrapped manager's result is the default return value; the cancel question below
            // can only turn it to false.
            bool isDialogOk = managerPC.EndReport(jobDefinition);

            // Holds the answer to the cancel question below.
            MessageResult result;
            // Outside a loop, each report can be exported as soon as it ends.
            if (!ExtraLooping)
            {
                // Exports every non-PDF job, for example RTF, at each report end whatever the PDF
                // setting is. PDF jobs are exported here only when set to
                // JederBerichtAlsEigenesDokument.
                if ((jobDefinition.Job != JobTypes.Export_PDF) ||
                     (jobDefinition.Job == JobTypes.Export_PDF &&
                     (PmPDFExportGesamtDoku)managerPC.Settings.PDFExportGesamtDoku == PmPDFExportGesamtDoku.JederBerichtAlsEigenesDokument))
                {
                    // Passing null makes the export read the file name from the job XML.
                    ExporttoDocOrg(jobDefinition, null);
                }
                using (new Kernel.ComplexWaitingHider())
                {
                    // DokOrgCanceled is set to true when the save dialog returns
                    // CstStdDrag_Err_SaveCancel. It is cleared only in StartPackage and in some
                    // export outcomes, so it can carry over from earlier calls.
                    if (DokOrgCanceled)
                    {
                        // Message 22044 is the question shown after a cancelled save.
                        IMessageObject message = MessageManager.GetMessageObject("Torderel.Irw.Basis.22044");
                        result = MessageManager.Show<MessageResult>((UIWorkItem)Torderel.Irw.Kernel.WorkItemBase.ActiveTopLevelWorkItem, message);

                        // A Yes answer turns the return value to false; any other answer keeps the
                        // wrapped manager's result.
                        if (result == MessageResult.Yes)
                        {
                            isDialogOk = false;
                        }
                    }
                    // Returned inside the using block, so the ComplexWaitingHider is disposed on
                    // the way out.
                    return isDialogOk;
                }
            }
            else
            {
                // In loop mode nothing is exported yet. The file name and description are stored
                // for EndLoop.
                string DocTypeDruckService = "";
                string FileDescriptionRunTime = "";
                // Reads the first Export node matching the job type, the same lookup
                // ExporttoDocOrg does when it gets no tuple.
                System.Xml.XPath.XPathNavigator navExport = Torderel.Irw.SystemComponents.Reports.Kernel.ReportNaviUtil.GetFirstExportNode((Kernel.XPathNavigatorEx)jobDefinition.Node.CreateNavigator(), jobDefinition.Job);
                if (navExport != null)
                {
                    // A missing attribute gives an empty description.
                    FileDescriptionRunTime = navExport.GetAttribute("FileDescriptionRunTime", "");
                    // The file name attribute is held in a variable named DocTypeDruckService.
                    DocTypeDruckService = navExport.GetAttribute("FileNameRunTime", "");
                }
                // Reports without a file name are not collected, so EndLoop never tries to export
                // them.
                if (!string.IsNullOrEmpty(DocTypeDruckService))
                {
                    // Item1 is the file name and Item2 the description, the order that
                    // ExporttoDocOrg reads.
                    Tuple<string, string> fileInfos = new Tuple<string, string>(DocTypeDruckService, FileDescriptionRunTime);
                    DateiInfos.Add(fileInfos);
                }
                // In loop mode the cancel question is never asked, so the wrapped manager's result
                // is returned unchanged.
                return isDialogOk;

            }
        }

        #endregion

        #region Abort
        /// <summary>
        /// Abort
        /// </summary>
        /// <param name="jobDefinition">Job</param>
        public void Abort(IJobDefinition jobDefinition)
        {
            // save for later use
            if (this.jobDefinition == null)
            {
                // Only records the job definition. Nothing is forwarded to the wrapped manager and
                // no flag is reset.
                this.jobDefinition = jobDefinition;
            }
        }
        #endregion

        #region AddFileOutputUnit
        /// <summary>
        /// AddFileOutputUnit
        /// </summary>
        /// <param name="jobDefinition">Job</param>
        /// <param name="fullFileName">Vollqualifizierter Dateiname inclusive Extension für den Ausgabeort.</param>
        /// <param name="printerName">Aktueller Drucker</param>
        public void AddFileOutputUnit(IJobDefinition jobDefinition, string fullFileName, string printerName)
        {
            // Forwarded to the wrapped manager.
            managerPC.AddFileOutputUnit(jobDefinition, fullFileName, printerName);
        }
        #endregion

        #region SetExportFileDialogShow
        /// <summary>
        /// SetExportFileDialogShow
        /// </summary>
        /// <param name="showFileDialog">zu unterdrückender Dateiname.</param>
        /// <param name="activWindow">Referenz auf das beteiligte Fenster (owner)</param>
        public void SetExportFileDialogShow(bool showFileDialog, IWin32Window activWindow)
        {

        }
        #endregion

        #region GetAllExtAttributes
        /// <summary>
        /// GetAllExtAttributes
        /// </summary>
        /// <param name="navReport">Aktueller Bericht.</param>
        /// <returns></returns>
        public string GetAllExtAttributes(System.Xml.XPath.XPathNavigator navReport)
        {
            // Forwarded to the wrapped manager.
            return (managerPC.GetAllExtAttributes(navReport));
        }
        #endregion

        #region IsToolInstalled
        /// <summary>
        /// IsToolInstalled
        /// </summary>
        /// <param name="jobTyp">der angeforderte Dokumententyp.</param>
        /// <returns></returns>
        public bool IsToolInstalled(JobTypes jobTyp)
        {
            // Forwarded to the wrapped manager.
            return (managerPC.IsToolInstalled(jobTyp));
        }
        #endregion

        #region GetDocInformation
        /// <summary>
        /// GetDocInformation
        /// </summary>
        /// <param name="navReport">Aktueller Bericht.</param>
        /// <returns>ein IPrintDocument für den angeforderten Bericht zurück.</returns>
        public IPrintDocument GetDocInformation(System.Xml.XPath.XPathNavigator navReport)
        {
            // A report node carries RuntimeGUID. When the given node has none, the report is taken
            // to be its first child.
            string ReportGUID = navReport.GetAttribute("RuntimeGUID", "");
            // MoveToFirstChild moves the caller's navigator itself, not a copy. If there is no
            // child it returns false and the navigator stays where it was.
            if (string.IsNullOrEmpty(ReportGUID))
                navReport.MoveToFirstChild();
            // Forwarded to the wrapped manager with the possibly moved navigator.
            return (managerPC.GetDocInformation(navReport));
        }
        #endregion

        #region GetDocInformationAndClone
        /// <summary>
        /// GetDocInformationAndClone
        /// </summary>
        /// <param name="navReport">Aktueller Bericht.</param>
        /// <returns>ein IPrintDocument für den angeforderten Bericht zurück und erstellt eine Kopie (Klon) aus diesem</returns>
        public IPrintDocument GetDocInformationAndClone(System.Xml.XPath.XPathNavigator navReport)
        {
            // Forwarded to the wrapped manager without the RuntimeGUID adjustment that
            // GetDocInformation makes.
            return (managerPC.GetDocInformationAndClone(navReport));
        }
        #endregion

        #region RefreshDoc
        /// <summary>
        /// RefreshDoc
        /// </summary>
        /// <param name="navReport">Aktueller Bericht.</param>
        /// <returns></returns>
        public object RefreshDoc(System.Xml.XPath.XPathNavigator navReport)
        {
            // Forwarded to the wrapped manager.
            return (managerPC.RefreshDoc(navReport));
        }
        #endregion

        #region RemoveAllDocs
        /// <summary>
        /// RemoveAllDocs
        /// </summary>
        public void RemoveAllDocs()
        {
            // Guarded, unlike most forwards, because Dispose calls this and a repeated call must
            // not fail once managerPC is null.
            if (managerPC != null)
            {
                // Forwarded to the wrapped manager.
                managerPC.RemoveAllDocs();
            }
        }
        #endregion

        #region RemoveDoc
        /// <summary>
        /// RemoveDoc
        /// </summary>
        /// <param name="navReport">Aktueller Bericht.</param>
        public void RemoveDoc(System.Xml.XPath.XPathNavigator navReport)
        {
            // Same null guard as RemoveAllDocs.
            if (managerPC != null)
            {
                // Forwarded to the wrapped manager.
                managerPC.RemoveDoc(navReport);
            }
        }
        #endregion

        #region ShowProperties
        /// <summary>
        /// ShowProperties
        /// </summary>
        /// <param name="permanent">mit dem Aktivierungsparameter Permanent = false.</param>
        /// <returns></returns>
        public bool ShowProperties(bool permanent)
        {
            // Always passes false to the wrapped manager, whatever the caller passed for
            // permanent.
            return (managerPC.ShowProperties(false));
        }
        #endregion

        #region StartOriginalDuplicate
        /// <summary>
        /// StartOriginalDuplicate
        /// </summary>
        /// <param name="jobDefinition">Job</param>
        /// <param name="count">Anzahl der Kopien des Dokumentes</param>
        /// <returns>ob die Kopien im gleichen Job abgelegt werden dürfen.</returns>
        public bool StartOriginalDuplicate(IJobDefinition jobDefinition, int count)
        {
            // save for later use
            if (this.jobDefinition == null)
            {
                // Same first-wins rule for the stored job definition.
                this.jobDefinition = jobDefinition;
            }

            // Forwarded to the wrapped manager.
            return (managerPC.StartOriginalDuplicate(jobDefinition, count));
        }
        #endregion

        #region StartPackage
        /// <summary>
        /// StartPackage
        /// </summary>
        /// <param name="jobDefinition">Job</param>
        /// <returns>ob ein Paket angelegt werden soll.</returns>
        public bool StartPackage(IJobDefinition jobDefinition)
        {
            // Both flags are cleared at the start of each package so that the end-of-package
            // messages reflect only this package's exports. DokOrgRC is not cleared.
            DokOrgCanceled = false;
            // Cleared for the same reason as DokOrgCanceled.
            DokOrgException = false;


            // save for later use
            if (this.jobDefinition == null)
            {
                // Same first-wins rule for the stored job definition.
                this.jobDefinition = jobDefinition;
            }

            // Holds the GUID of the report whose settings are being read.
            string key = string.Empty;


            // Navigator aus Job-Definition holen
            System.Xml.XPath.XPathNavigator nav;
            // The job node is expected to be a Reports element holding several Report children, or
            // a single Report element.
            nav = jobDefinition.Node.CreateNavigator();
            // Stays null unless the job node is a Reports or Report element.
            System.Xml.XPath.XPathNavigator navClone = null;

            // Unterknoten mit dem Report-Namen holen.
            System.Xml.XPath.XPathNodeIterator iterator = null;

            #region Entscheindung ob XP oder NON XP-DMS
            // The type of the installed document management system becomes a source number for
            // GetDokorgSettings: 3, 2 or 1 for the three recognized types, and 0 for any other
            // type.
            int Quelle = 0;
            // Reads the system type from the DMS field, the COM object created when this manager
            // was constructed.
            EnumDMSType retVendor = DMS.GetTypeEnum();

            if (retVendor == EnumDMSType.dmsKisDokuware)
            {
                Quelle = 3;
            }
            else if (retVendor == EnumDMSType.dmsXpIrwDokuInhaltsverzeichnis)
            {
                Quelle = 2;
            }
            else if (retVendor == EnumDMSType.dmsKisCompuSoftDvDMS)
            {
                Quelle = 1;
            }
            #endregion


            #region Default-Aufruf - xmls ermitteln + xml-node + jobfilter unterscheiden
                

            // For a Reports node the Report children are iterated, and navClone is also set so
            // that the single-report branch has a node.
            if ((nav.Name == "Reports"))
            {
                // A clone is taken before the selection runs.
                navClone = nav.Clone();
                // Selects the direct Report children of the cloned Reports node.
                iterator = navClone.SelectChildren("Report", "");
            }
                
            else if ((nav.Name == "Report"))
            {
                // A single Report node leaves iterator null, so the else branch below handles it.
                navClone = nav.Clone();
            }

            // Any other element name leaves navClone null and reaches the Guard call with a false
            // condition.
            if (navClone == null)
            {
                // The Guard call is made with a false condition and the message "no Report".
                Guard.ArgumentMatchesCondition(false, "no Report");
            }
            
            #endregion

            // With CheckAlleAuswertungsgruppen on, one call with group 0 and no GUID fills the
            // shared strDokorgSetting array, and every report of the package uses it.
            if (UserSettingsDokumentenverwaltung.CheckAlleAuswertungsgruppen)
            {
                //Rueckgabe der Jobeinstellungen zur Dokumentenverwaltung mit Hardwaerte-Quelle (Nur Zeigermodus)
                programmEinstellungenService.GetDokorgSettings(Quelle, 0, null, strDokorgSetting);
            }

            // iterator is only non-null for a Reports node. A Reports node with no Report children
            // falls to the single-report branch using the Reports node's own GUID.
            if ((iterator != null) && (iterator.Count >= 1))
            {
                // Visits each Report child in document order.
                while (iterator.MoveNext())
                {
                    // A fresh three-element array per report, holding the Bereich, Ordner and
                    // Register values later read at indexes 0, 1 and 2.
                    string[] strD1 = new string[3] { "", "", "" };

                    // A missing GUID attribute gives "", which is then used as the key.
                    key = iterator.Current.GetAttribute("GUID", "");


                        // In per-report mode each GUID gets its own settings, filled by
                        // GetDokorgSettings with group -1.
                        if (!UserSettingsDokumentenverwaltung.CheckAlleAuswertungsgruppen)
                        {
                            //Rueckgabe der Jobeinstellungen zur Dokumentenverwaltung mit Datenzugriff auf DDMA-Reports mit Hardwaerte-Quelle (Zeigermodus)
                            programmEinstellungenService.GetDokorgSettings(Quelle, -1, key, strD1);
                        }
                        else
                        {
                            // In all-groups mode every entry refers to the same array instance,
                            // not a copy.
                            strD1 = strDokorgSetting;
                        }

                    // The first settings stored for a GUID are kept for this manager's whole
                    // lifetime, because GuidDic is never cleared or overwritten here.
                    if (!GuidDic.ContainsKey(key))
                    {
                        // Stored before related reports are handled, so the related reports get
                        // the same array reference.
                        GuidDic.Add(key, strD1);

                        //hier unten Aufruf für abhängige geoffnete Reports - gibt es einen geoeffneten Schwesterreport bzgl. BIL 99D3BDC2-57A0-4db3-B4ED-43A27FB8C902Anlagevermögensliste, 578B9DAE-B857-4042-BE81-B3B823948DF8 - Anlagenverzeichnis - dann Einstellungen aus betreffendem Report auch für diesen Report
                        ManipulateGeoeffneteAuswertungen(key, strD1);
                    }
                }
            }
            else
            {
                // Single Report node, or a Reports node without Report children.
                key = navClone.GetAttribute("GUID", "");

                // In all-groups mode the array filled at the start of this method is used
                // unchanged.
                if (!UserSettingsDokumentenverwaltung.CheckAlleAuswertungsgruppen)
                {
                    //Rueckgabe der Jobeinstellungen zur Dokumentenverwaltung mit Datenzugriff auf DDMA-Reports mit Hardwaerte-Quelle (Zeigermodus)
                    strDokorgSetting = new string[3];
                    // The field is given a new array before it is filled, so arrays already stored
                    // in GuidDic for earlier GUIDs are not overwritten.
                    programmEinstellungenService.GetDokorgSettings(Quelle, -1, key, strDokorgSetting);
                }

                // As in the loop, an existing entry for this GUID is kept.
                if (!GuidDic.ContainsKey(key))
                {
                    // Stores a reference to the field's current array. Later reassignments of the
                    // field do not change the stored entry.
                    GuidDic.Add(key, strDokorgSetting);

                    //hier unten Aufruf für abhängige geöffnete Reports - gibt es einen geöffneten Schwesterreport bzgl. BIL 99D3BDC2-57A0-4db3-B4ED-43A27FB8C902Anlagevermögensliste, 578B9DAE-B857-4042-BE81-B3B823948DF8 - Anlagenverzeichnis - dann Einstellungen aus betreffendem Report auch für diesen Report

                    ManipulateGeoeffneteAuswertungen(key, strDokorgSetting);
                }
            }
            // The settings lookup runs before the wrapped manager starts the package.
            return (managerPC.StartPackage(jobDefinition));
        }

        /// <summary>
        /// Überträgt die Einstellungen eines Berichts auf die zusammengehörigen Berichte (Anlagenbuchführung, GuV, Betriebsvergleich, BWA).
        /// </summary>
        /// <param name="Guid"></param>
        /// <param name="setting"></param>

        private void ManipulateGeoeffneteAuswertungen(string Guid, string[] setting)
        {
            // Copies one report's settings array to the reports that belong with it, without
            // overwriting entries that already exist. The six GUIDs checked in the first blocks
            // form one group: any member adds the other five, for example the first GUID adds up
            // to five entries that all share its array. The last three blocks link pairs the same
            // way in both directions.
            if (Guid == "99D3BDC2-57A0-4db3-B4ED-43A27FB8C902")
            {
                // Anlagevermögensliste
                if (!GuidDic.ContainsKey("578B9DAE-B857-4042-BE81-B3B823948DF8"))
                    GuidDic.Add("578B9DAE-B857-4042-BE81-B3B823948DF8", setting);

                // Anlagezugangsliste
                if (!GuidDic.ContainsKey("D4D4752C-13FE-4cf6-9F40-2163468F6F4B"))
                    GuidDic.Add("D4D4752C-13FE-4cf6-9F40-2163468F6F4B", setting);

                // Anlagenabschreibungsliste
                if (!GuidDic.ContainsKey("6C3B8272-3624-4fc3-9DAF-A77E36995750"))
                    GuidDic.Add("6C3B8272-3624-4fc3-9DAF-A77E36995750", setting);

                // Anlagenabgangsliste
                if (!GuidDic.ContainsKey("F810AFFC-648D-4985-A027-8531353A373A"))
                    GuidDic.Add("F810AFFC-648D-4985-A027-8531353A373A", setting);

                // Anlagenausbuchungsliste
                if (!GuidDic.ContainsKey("0F8E4914-C53D-4daa-B9D7-5ABD26AAA42F"))
                    GuidDic.Add("0F8E4914-C53D-4daa-B9D7-5ABD26AAA42F", setting);
            }

            // Same pattern for the second group member: the other five members are added if
            // missing.
            if (Guid == "578B9DAE-B857-4042-BE81-B3B823948DF8")
            {
                // Anlagevermögen
                if (!GuidDic.ContainsKey("99D3BDC2-57A0-4db3-B4ED-43A27FB8C902"))
                    GuidDic.Add("99D3BDC2-57A0-4db3-B4ED-43A27FB8C902", setting);

                // Anlagezugangsliste
                if (!GuidDic.ContainsKey("D4D4752C-13FE-4cf6-9F40-2163468F6F4B"))
                    GuidDic.Add("D4D4752C-13FE-4cf6-9F40-2163468F6F4B", setting);

                // Anlagenabschreibungsliste
                if (!GuidDic.ContainsKey("6C3B8272-3624-4fc3-9DAF-A77E36995750"))
                    GuidDic.Add("6C3B8272-3624-4fc3-9DAF-A77E36995750", setting);

                // Anlagenabgangsliste
                if (!GuidDic.ContainsKey("F810AFFC-648D-4985-A027-8531353A373A"))
                    GuidDic.Add("F810AFFC-648D-4985-A027-8531353A373A", setting);

                // Anlagenausbuchungsliste
                if (!GuidDic.ContainsKey("0F8E4914-C53D-4daa-B9D7-5ABD26AAA42F"))
                    GuidDic.Add("0F8E4914-C53D-4daa-B9D7-5ABD26AAA42F", setting);
            }

            // Same pattern for the third group member.
            if (Guid == "D4D4752C-13FE-4cf6-9F40-2163468F6F4B")
            {
                // Anlagevermögen
                if (!GuidDic.ContainsKey("99D3BDC2-57A0-4db3-B4ED-43A27FB8C902"))
                    GuidDic.Add("99D3BDC2-57A0-4db3-B4ED-43A27FB8C902", setting);

                // Anlagenvermögensliste
                if (!GuidDic.ContainsKey("578B9DAE-B857-4042-BE81-B3B823948DF8"))
                    GuidDic.Add("578B9DAE-B857-4042-BE81-B3B823948DF8", setting);

                // Anlagenabschreibungsliste
                if (!GuidDic.ContainsKey("6C3B8272-3624-4fc3-9DAF-A77E36995750"))
                    GuidDic.Add("6C3B8272-3624-4fc3-9DAF-A77E36995750", setting);

                // Anlagenabgangsliste
                if (!GuidDic.ContainsKey("F810AFFC-648D-4985-A027-8531353A373A"))
                    GuidDic.Add("F810AFFC-648D-4985-A027-8531353A373A", setting);

                // Anlagenausbuchungsliste
                if (!GuidDic.ContainsKey("0F8E4914-C53D-4daa-B9D7-5ABD26AAA42F"))
                    GuidDic.Add("0F8E4914-C53D-4daa-B9D7-5ABD26AAA42F", setting);
            }

            // Same pattern for the fourth group member.
            if (Guid == "6C3B8272-3624-4fc3-9DAF-A77E36995750")
            {
                // Anlagenvermögen
                if (!GuidDic.ContainsKey("99D3BDC2-57A0-4db3-B4ED-43A27FB8C902"))
                    GuidDic.Add("99D3BDC2-57A0-4db3-B4ED-43A27FB8C902", setting);

                // Anlagevermögensliste
                if (!GuidDic.ContainsKey("578B9DAE-B857-4042-BE81-B3B823948DF8"))
                    GuidDic.Add("578B9DAE-B857-4042-BE81-B3B823948DF8", setting);

                // Anlagenzugangsliste
                if (!GuidDic.ContainsKey("D4D4752C-13FE-4cf6-9F40-2163468F6F4B"))
                    GuidDic.Add("D4D4752C-13FE-4cf6-9F40-2163468F6F4B", setting);

                // Anlagenabgangsliste
                if (!GuidDic.ContainsKey("F810AFFC-648D-4985-A027-8531353A373A"))
                    GuidDic.Add("F810AFFC-648D-4985-A027-8531353A373A", setting);

                // Anlagenausbuchungsliste
                if (!GuidDic.ContainsKey("0F8E4914-C53D-4daa-B9D7-5ABD26AAA42F"))
                    GuidDic.Add("0F8E4914-C53D-4daa-B9D7-5ABD26AAA42F", setting);
            }

            // Same pattern for the fifth group member.
            if (Guid == "F810AFFC-648D-4985-A027-8531353A373A")
            {
                // Anlagenvermögen
                if (!GuidDic.ContainsKey("99D3BDC2-57A0-4db3-B4ED-43A27FB8C902"))
                    GuidDic.Add("99D3BDC2-57A0-4db3-B4ED-43A27FB8C902", setting);

                // Anlagevermögensliste
                if (!GuidDic.ContainsKey("578B9DAE-B857-4042-BE81-B3B823948DF8"))
                    GuidDic.Add("578B9DAE-B857-4042-BE81-B3B823948DF8", setting);

                // Anlagenzugangsliste
                if (!GuidDic.ContainsKey("D4D4752C-13FE-4cf6-9F40-2163468F6F4B"))
                    GuidDic.Add("D4D4752C-13FE-4cf6-9F40-2163468F6F4B", setting);

                // Anlagenabschreibungsliste
                if (!GuidDic.ContainsKey("6C3B8272-3624-4fc3-9DAF-A77E36995750"))
                    GuidDic.Add("6C3B8272-3624-4fc3-9DAF-A77E36995750", setting);

                // Anlagenausbuchungsliste
                if (!GuidDic.ContainsKey("0F8E4914-C53D-4daa-B9D7-5ABD26AAA42F"))
                    GuidDic.Add("0F8E4914-C53D-4daa-B9D7-5ABD26AAA42F", setting);
            }

            // Same pattern for the sixth group member, which completes the symmetric group.
            if (Guid == "0F8E4914-C53D-4daa-B9D7-5ABD26AAA42F")
            {
                // Anlagevermögen
                if (!GuidDic.ContainsKey("99D3BDC2-57A0-4db3-B4ED-43A27FB8C902"))
                    GuidDic.Add("99D3BDC2-57A0-4db3-B4ED-43A27FB8C902", setting);

                // Anlagenvermögensliste
                if (!GuidDic.ContainsKey("578B9DAE-B857-4042-BE81-B3B823948DF8"))
                    GuidDic.Add("578B9DAE-B857-4042-BE81-B3B823948DF8", setting);

                // Anlagenzugangsliste
                if (!GuidDic.ContainsKey("D4D4752C-13FE-4cf6-9F40-2163468F6F4B"))
                    GuidDic.Add("D4D4752C-13FE-4cf6-9F40-2163468F6F4B", setting);

                // Anlagenabschreibungsliste
                if (!GuidDic.ContainsKey("6C3B8272-3624-4fc3-9DAF-A77E36995750"))
                    GuidDic.Add("6C3B8272-3624-4fc3-9DAF-A77E36995750", setting);

                // Anlagenabgangsliste
                if (!GuidDic.ContainsKey("F810AFFC-648D-4985-A027-8531353A373A"))
                    GuidDic.Add("F810AFFC-648D-4985-A027-8531353A373A", setting);
            }



            // Berichte GuV und GuV-SOLL-IST

            if (Guid == "BFDAEA14-F753-43e3-BD0E-5C9A29A90BEE")
                if (!GuidDic.ContainsKey("74DF7291-E966-4c35-99C0-3A2720D88A81"))
                    GuidDic.Add("74DF7291-E966-4c35-99C0-3A2720D88A81", setting);

            // The reverse direction of the pair above, so either report passes its settings to the
            // other.
            if (Guid == "74DF7291-E966-4c35-99C0-3A2720D88A81")
                if (!GuidDic.ContainsKey("BFDAEA14-F753-43e3-BD0E-5C9A29A90BEE"))
                    GuidDic.Add("BFDAEA14-F753-43e3-BD0E-5C9A29A90BEE", setting);


            // Berichte Betriebsvergleich Ist-Ist und Ist-Soll

            if (Guid == "C81BF930-6235-427d-B00C-E9C5820B0FFB")
                if (!GuidDic.ContainsKey("BD5D18C0-6E41-435e-AE75-B81FB09AD964"))
                    GuidDic.Add("BD5D18C0-6E41-435e-AE75-B81FB09AD964", setting);

            // The reverse direction of the pair above.
            if (Guid == "BD5D18C0-6E41-435e-AE75-B81FB09AD964")
                if (!GuidDic.ContainsKey("C81BF930-6235-427d-B00C-E9C5820B0FFB"))
                    GuidDic.Add("C81BF930-6235-427d-B00C-E9C5820B0FFB", setting);

            // Berichte BWA und BWA Soll-Ist

            if (Guid == "9AFD47D3-7B7E-4c88-ADF2-0928E2654CF9")
                if (!GuidDic.ContainsKey("99524E3E-4913-41d9-A1D2-A10F20523075"))
                    GuidDic.Add("99524E3E-4913-41d9-A1D2-A10F20523075", setting);

            // The reverse direction of the pair above. A GUID in none of these groups adds
            // nothing.
            if (Guid == "99524E3E-4913-41d9-A1D2-A10F20523075")
                if (!GuidDic.ContainsKey("9AFD47D3-7B7E-4c88-ADF2-0928E2654CF9"))
                    GuidDic.Add("9AFD47D3-7B7E-4c88-ADF2-0928E2654CF9", setting);
        }
        #endregion

        #region StartReport
        /// <summary>
        /// StartReport
        /// </summary>
        /// <param name="jobDefinition">Job</param>
        /// <returns>Gibt an, ob die Druckoperation abgebrochen werden soll.</returns>
        public bool StartReport(IJobDefinition jobDefinition)
        {
            // save for later use
            if (this.jobDefinition == null) 
            {
                // Same first-wins rule for the stored job definition.
                this.jobDefinition = jobDefinition;
            }

            // Forwarded to the wrapped manager.
            return (managerPC.StartReport(jobDefinition));
        }
        #endregion

        /// <summary>
        /// Vergleich der DDMA-Version.
        /// </summary>
        /// <param name="version">DDMA-Version lokal vorhanden</param>
        /// <param name="minVersion">Minimale DDMA-Version benötigt</param>
        /// <returns>true wenn DDMA gefunden wurde und Version >= minVersion</returns>
        public bool CheckDdmaVersion(String version, Double minVersion)
        {
            // A null or empty version string counts as a version that was not found.
            if (String.IsNullOrEmpty(version))
            {
                return false;
            }

            // Holds the parsed version as a decimal number.
            Double ddmaVersion;
            // Strips trailing upper-case letters and parses the rest with the invariant culture.
            // For example "5.3B" becomes 5.3. A lower-case suffix such as "5.3b" or a comma such
            // as "5,3" fails to parse and gives false.
            if (!Double.TryParse(version.TrimEnd("ABCDEFGHIJKLMNOPQRSTUVWXYZ".ToCharArray()), System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out ddmaVersion))
            {
                // An unparseable version counts as not meeting the minimum.
                return false;
            }

            // The comparison is numeric, not part by part, so "5.10" parses as 5.1 and is treated
            // as lower than 5.2.
            return ddmaVersion >= minVersion;
        }

        #endregion

        #region ExporttoDocOrg
        /// <summary>
        /// Exportieren An DocOrg
        /// </summary>
        /// <param name="jobDefinition">Beschreibung des Jobs</param>
        /// <param name="DateiInfos">Dateiname und Dateibeschreibung oder null</param>
        /// <returns>true wenn erfolgreich ansonsten false</returns>
        private bool ExporttoDocOrg(IJobDefinition jobDefinition, Tuple<string, string> DateiInfos)
        {
            // The whole export is wrapped in a catch-all. Any exception is traced and gives false
            // without changing the outcome flags.
            try
            {
                // Lets pending window messages be processed before the COM calls start.
                System.Windows.Forms.Application.DoEvents();
                // The Context variable supplies the company number. It is null when missing or of
                // another type, and several branches below check for that.
                context = jobDefinition.Variablen["Context"] as Context;


                // The key is the GUID used to look up the settings that StartPackage stored.
                string key = string.Empty;

                //Rueckgabe des ersten Report-Knoten im Xpath-Ausdruck (hier nicht nochmal extra unterteilen, da Auszug)
                System.Xml.XPath.XPathNavigator nav = Torderel.Irw.SystemComponents.Reports.Kernel.ReportNaviUtil.GetFirstReportNode(
                        (Torderel.Irw.SystemComponents.Reports.Kernel.XPathNavigatorEx)jobDefinition.Node.CreateNavigator());

                // A job without a report node reaches the Guard call with a false condition.
                if (nav == null) { Guard.ArgumentMatchesCondition(false, "no Report"); };

                // A missing GUID gives "", which finds no GuidDic entry unless "" was stored as a
                // key.
                key = nav.GetAttribute("GUID", "");

                string FileDescriptionRunTime = String.Empty;
                string ddmaFilename = String.Empty;
                // A tuple comes from EndLoop, which passes the file name and description that
                // EndReport collected.
                if (DateiInfos != null)
                {
                    // Item1 is the file name.
                    ddmaFilename = DateiInfos.Item1;
                    // Item2 is the description.
                    FileDescriptionRunTime = DateiInfos.Item2;
                }
                else
                {
                    // Without a tuple, the first Export node matching the job type supplies the
                    // file name.
                    System.Xml.XPath.XPathNavigator navExport = Torderel.Irw.SystemComponents.Reports.Kernel.ReportNaviUtil.GetFirstExportNode((Torderel.Irw.SystemComponents.Reports.Kernel.XPathNavigatorEx)jobDefinition.Node.CreateNavigator(), jobDefinition.Job);
                    if (navExport != null)
                    {
                        // A missing attribute gives an empty description.
                        FileDescriptionRunTime = navExport.GetAttribute("FileDescriptionRunTime", "");
                        // A missing attribute gives an empty file name, which triggers the
                        // fallback search below.
                        ddmaFilename = navExport.GetAttribute("FileNameRunTime", "");
                    }

                }





                // Fallback when no file name was found yet.
                if (ddmaFilename == String.Empty)
                {
                    // Starts the search from the job node.
                    System.Xml.XPath.XPathNavigator docNode = jobDefinition.Node.CreateNavigator();

                    // Searches the parent and all its descendants for any Export element with a
                    // non-empty FileNameRunTime, taking the first one in document order.
                    System.Xml.XPath.XPathNavigator exp = (docNode.SelectSingleNode("..//Export[@FileNameRunTime!='']"));
                    // When nothing is found the file name stays empty.
                    if (exp != null)
                    {
                        // The fallback also replaces the description with the one from the node it
                        // found.
                        ddmaFilename = exp.GetAttribute("FileNameRunTime", "");
                        FileDescriptionRunTime = exp.GetAttribute("FileDescriptionRunTime", "");
                    }
                }
                // Without a file name there is nothing to save. It returns false without a message
                // and without touching the flags.
                if (ddmaFilename == String.Empty) { return false; }
                //Beim Massendruck den Namen der Auswertung am Anfang der Dateibeschreibung entfernen
                if ((!UserSettingsDokumentenverwaltung.CheckPaketname))
                {
                    // With CheckPaketname off, and unless this is a PDF job set to
                    // AmEndeExportieren, a leading "Name - " prefix is removed from the
                    // description.
                    if ((jobDefinition.Job != JobTypes.Export_PDF) ||
                         (jobDefinition.Job == JobTypes.Export_PDF &&
                        (PmPDFExportGesamtDoku)managerPC.Settings.PDFExportGesamtDoku != PmPDFExportGesamtDoku.AmEndeExportieren))
                    {
                        // Reads the Name attribute of the job node's parent.
                        System.Xml.XPath.XPathNavigator nameAuswertung = (jobDefinition.Node.CreateNavigator().SelectSingleNode("../@Name"));
                        // No parent Name attribute leaves the description unchanged.
                        if (nameAuswertung != null)
                        {
                            // Holds the parent's name for the prefix test.
                            string sNameAuswertung = nameAuswertung.Value;
                            // The prefix must match exactly, including the separator " - ".
                            if (FileDescriptionRunTime.StartsWith(sNameAuswertung + " - "))
                            {
                                // Removes the name plus its three-character separator. For
                                // example, Name "Liste" and description "Liste - Teil A" give
                                // "Teil A".
                                FileDescriptionRunTime = FileDescriptionRunTime.Remove(0, sNameAuswertung.Length + 3);
                            }
                        }
                    }
                }

                #region Rueckmeldungen in den Report-Node vermerken im XML-File
                // The same sub-node StartJob reads for ForcePDF. Its attributes carry all the
                // metadata for the stored document.
                System.Xml.XPath.XPathNavigator DienstNav =
                    nav.SelectSingleNode("Engines/Engine/Dokumentenverwaltung");

                // Year and month stay empty when the sub-node is missing.
                string strjahr = String.Empty;
                string strMonat = String.Empty;
                // A non-empty Guid attribute switches to updating an existing document instead of
                // saving a new one.
                string strGUID = "";

                // The application name decides the Register source and the special Mahnwesen
                // handling below.
                string strAnwendung = "";
                // The transaction number and text, read from the sub-node below.
                string strVorgangNr = "";
                // The transaction text, written from DDMA version 5 on.
                string strVorgangText = "";
                // The customer number decides ObjektNummer and GeschPartnerNummer below.
                string strKundennr = "";
                // Read below but not written to the document in this method.
                string strKundenname = "";
                // Dokumentbeschreibung, which takes precedence over the runtime file description.
                string strArt = "";
                // The additional description appended after the main description.
                string strZusBeschr = "";
                // The document number, written from DDMA version 5 on.
                string strBelegNr = "";
                // The document date, parsed with DateTime.TryParse from DDMA version 5 on.
                string strDatum = "";
                // Only the values "zu buchen" and "gebucht" are passed on to the document.
                string strAenderungsstatus = "";
                // The write-protection value, mapped to the Attribut field below.
                string strSchreibschutz = "";
                // The business partner name, set as a custom property from DDMA version 5.1 on.
                string strGeschPartnerName = "";
                // The business partner number, set as a custom property from DDMA version 5.1 on.
                string strGeschPartnerNr = "";
                // Keywords, copied to Stichworte when not empty.
                string strStichworte = "";
                // The cost fields, written only from DDMA version 5.3 on.
                string strKost1 = "";
                // The second cost field, written only from DDMA version 5.3 on.
                string strKost2 = "";
                // The cost quantity, written only from DDMA version 5.3 on.
                string strKostMenge = "";
                // Parsed with XmlConvert, so it must be in XML date format.
                string strKostDatum = "";
                // The amount, written only from DDMA version 5.3 on.
                string strBetrag = "";
                // The project fields, written only from DDMA version 5.3 on.
                string strProjektGuid = "";
                // The project number, written only from DDMA version 5.3 on.
                string strProjektNr = "";
                // The project name, written only from DDMA version 5.3 on.
                string strProjektBezeichnung = "";
                // An external unique document id. When empty, the DMS generates one.
                string strUniqueDokIDExtern = "";
                // Empty means the user setting decides whether the dialog is shown.
                string strDDMADialogAnzeigen = "";
                // The message mode read from the XML, copied into the MeldungAnzeigen field.
                string strRueckmeldungAnzeigen = "";
                // The Mahnwesen-only values start at "-1". That value means "not given", and the
                // Mahnwesen block below skips such values.
                string strAuftrag = "-1";
                // Same "-1" default as strAuftrag.
                string strNumzusAnwendungskuerzel = "-1";
                // Same "-1" default as strAuftrag.
                string strNumzusOrdnungsbegriff = "-1";
                // Same "-1" default as strAuftrag.
                string strVorlagentyp = "-1";
                // Same "-1" default; note that a missing attribute read later gives "", not "-1".
                string strFirmanummer = "-1";
                // Same "-1" default as strAuftrag.
                string strObjektnummer = "-1";

                // Explicit storage location from the XML. When empty, the settings stored by
                // StartPackage are used.
                string strBereich = "";
                // Explicit folder; when empty, index 1 of the stored settings is used.
                string strOrdner = "";
                // Explicit register; used only for the Auftragswesen application.
                string strRegister = "";
                // Explicit compartment; when empty, Id 0 is used.
                string strFach = "";

                // Without the sub-node every value keeps its default, and MeldungAnzeigen keeps
                // the value from an earlier export.
                if (DienstNav != null)
                {
                    //Rueckgabe des Attributs im gefilterten Unterknoten
                    strjahr = DienstNav.GetAttribute("Year", "");
                    // The month or quarter, written to Monat unchanged.
                    strMonat = DienstNav.GetAttribute("MonthQuarter", "");
                    // Appended to the description later unless this is a PDF job set to
                    // AmEndeExportieren.
                    strZusBeschr = DienstNav.GetAttribute("ZusatzBeschreibung", "");

                    // The document number, written only from DDMA version 5 on.
                    strBelegNr = DienstNav.GetAttribute("Belegnummer", "");
                    // The document date.
                    strDatum = DienstNav.GetAttribute("Belegdatum", "");
                    // Must be a whole number to be used; otherwise it is ignored.
                    strVorgangNr = DienstNav.GetAttribute("Vorgangsnummer", "");
                    // The transaction text.
                    strVorgangText = DienstNav.GetAttribute("Vorgangsbezeichnung", "");

                    // The customer number.
                    strKundennr = DienstNav.GetAttribute("Kundennummer", "");
                    // The customer name.
                    strKundenname = DienstNav.GetAttribute("Kundenname", "");
                    // The application name.
                    strAnwendung = DienstNav.GetAttribute("Anwendung", "");
                    // The document description.
                    strArt = DienstNav.GetAttribute("Dokumentbeschreibung", "");
                    // The change status.
                    strAenderungsstatus = DienstNav.GetAttribute("Aenderungsstatus", "");
                    // The external unique document id.
                    strUniqueDokIDExtern = DienstNav.GetAttribute("UniqueDokIDExtern", "");

                    // The business partner name.
                    strGeschPartnerName = DienstNav.GetAttribute("GeschPartnerName", "");
                    // The business partner number.
                    strGeschPartnerNr = DienstNav.GetAttribute("GeschPartnerNummer", "");
                    // Keywords.
                    strStichworte = DienstNav.GetAttribute("Stichwort", "");

                    // First cost field.
                    strKost1 = DienstNav.GetAttribute("Kost1", "");
                    // Second cost field.
                    strKost2 = DienstNav.GetAttribute("Kost2", "");
                    // Cost quantity, passed on as text.
                    strKostMenge = DienstNav.GetAttribute("KostMenge", "");
                    // Cost date.
                    strKostDatum = DienstNav.GetAttribute("KostDatum", "");
                    // Amount, passed on as text.
                    strBetrag = DienstNav.GetAttribute("Betrag", "");

                    // Project GUID.
                    strProjektGuid = DienstNav.GetAttribute("ProjektGuid", "");
                    // Project number.
                    strProjektNr = DienstNav.GetAttribute("ProjektNummer", "");
                    // Project name.
                    strProjektBezeichnung = DienstNav.GetAttribute("ProjektBezeichnung", "");

                    // Write protection.
                    strSchreibschutz = DienstNav.GetAttribute("Schreibschutz", "");
                    // Whether to show the DMS dialog.
                    strDDMADialogAnzeigen = DienstNav.GetAttribute("DDMADialogAnzeigen", "");
                    //
                    //BEGIN: Es gibt 4 mögliche Werte für das DokOrg-Dialog-Verhalten
                    // 
                    // 1. "Alle"         = Informationsdialog anzeigen, wenn die Dateiablage erfolgreich beendet wurde
                    // 2. "Keine"        = Bei keinem Dateiablage-Ergebnis sollen keine Meldungen angezeigt werden (auch keine Fehlermeldung)
                    // 3. "Fehler"       = nur bei Fehler in der Dateiablage eine Meldung anzeigen
                    // 4. "Erfolg"       = nur bei Erfolg in der Dateiablage eine Meldung anzeigen
                    //
                    strRueckmeldungAnzeigen = DienstNav.GetAttribute("RückmeldungAnzeigen", "");
                    // A missing mode falls back to "Alle", so both success and error messages are
                    // shown.
                    if (string.IsNullOrEmpty(strRueckmeldungAnzeigen))
                    {
                        // Default mode when the XML gives none.
                        MeldungAnzeigen = "Alle";
                    }
                    else
                    {
                        // Any other string is taken as it is. A value outside the four listed
                        // modes matches none of the later mode checks except the test for "Keine".
                        MeldungAnzeigen = strRueckmeldungAnzeigen;
                    }
                    // Stored in a field, so EndJob, EndPackage and EndLoop decide where messages
                    // appear based on the most recent export.
                    xmlHappyMeldungAnzeigenBeiEndPackage = DienstNav.GetAttribute("HappyMeldungAnzeigenBeiEndPackage", "");
                    //END: Es gibt 4 mögliche Werte für das DokOrg-Dialog-Verhalten

                    #region Ablageort
                    strBereich = DienstNav.GetAttribute("Bereich", "");
                    // An empty folder falls back to the stored settings.
                    strOrdner = DienstNav.GetAttribute("Ordner", "");
                    // Read here, but used only for Auftragswesen and Mahnwesen.
                    strRegister = DienstNav.GetAttribute("Register", "");
                    // A missing register becomes "0", so both the TryParse in the Auftragswesen
                    // branch and the Convert.ToInt32 in the Mahnwesen block get a number.
                    if (string.IsNullOrEmpty(strRegister)) { strRegister = "0"; }
                    // An empty compartment becomes Id 0 later.
                    strFach = DienstNav.GetAttribute("Fach", "");
                    #endregion

                    // The GUID of an existing document to update.
                    strGUID = DienstNav.GetAttribute("Guid", "");
                    #region Mahnwesen
                    // Exact, case-sensitive match. Mahnwesen jobs also read their extra values and
                    // turn off every message for this export.
                    if (strAnwendung == @"Mahnwesen/Zahlungsvorschlag")
                    {
                        // From here the Mahnwesen-only values replace their "-1" defaults; a
                        // missing attribute gives "".
                        strAuftrag = DienstNav.GetAttribute("Auftrag", "");
                        // The numbering application code.
                        strNumzusAnwendungskuerzel = DienstNav.GetAttribute("NumzusAnwendungskuerzel", "");
                        // The numbering key.
                        strNumzusOrdnungsbegriff = DienstNav.GetAttribute("NumzusOrdnungsbegriff", "");
                        // The template type.
                        strVorlagentyp = DienstNav.GetAttribute("Vorlagentyp", "");
                        // Rereads values that were already read above, so they hold the same
                        // values.
                        strSchreibschutz = DienstNav.GetAttribute("Schreibschutz", "");
                        // Same reread as the line above.
                        strAnwendung = DienstNav.GetAttribute("Anwendung", "");
                        // Same reread.
                        strjahr = DienstNav.GetAttribute("Year", "");
                        // Same reread.
                        strMonat = DienstNav.GetAttribute("MonthQuarter", "");
                        // Same reread.
                        strArt = DienstNav.GetAttribute("Dokumentbeschreibung", "");
                        // Same reread.
                        strStichworte = DienstNav.GetAttribute("Stichwort", "");
                        // A missing FirmaNummer gives "", not "-1".
                        strFirmanummer = DienstNav.GetAttribute("FirmaNummer", "");
                        // The object number used in the Mahnwesen block.
                        strObjektnummer = DienstNav.GetAttribute("ObjektNummer", "");
                        // The business partner number used in the Mahnwesen block.
                        strGeschPartnerNr = DienstNav.GetAttribute("GeschPartnerNummer", "");
                        // The mode "Keine" suppresses all messages for this export and for the
                        // job-end and package-end messages that follow it.
                        MeldungAnzeigen = "Keine";
                    }
                    #endregion

                }
                #endregion

                // Stays null unless the exported file exists.
                IDvDMSDokument docToSave = null;
                // Becomes true only when an existing document was found and checked out. It then
                // selects CheckInDocument instead of SaveDokument.
                bool isDocumentUniqueIDGiven = false;
                // The bare file name, used as the parameter of the error message.
                string filenameDisplay = "";


                // The exported file must exist on disk; otherwise the method shows an error and
                // stops.
                if (System.IO.File.Exists(ddmaFilename))
                {
                    // Used only to get the bare name and the full path.
                    System.IO.FileInfo fi = new System.IO.FileInfo(ddmaFilename);
                    // The file name without its directory.
                    filenameDisplay = fi.Name;

                    // A separate COM instance for the lookup. The save itself uses the DMS field.
                    IDvDMS dms = new DvDMSClass();
                    // A new document object is the default when no existing document is found.
                    docToSave = new DvDMSDokumentClass();

                    // A GUID from the XML asks for an update of an existing document.
                    if (!String.IsNullOrEmpty(strGUID))
                    {
                        // Bestehendes Dokument suchen, wenn die Aktualisierung unterstützt wird
                        if (!String.IsNullOrEmpty(strGUID) && IsUpdateSupported(dms))
                        {
                            // A search template holding only the GUID.
                            IDvDMSDokument searchDoc = new DvDMSDokumentClass();
                            // The search key for GetDokument.
                            searchDoc.UniqueDokID = strGUID;
                            // This looks up an existing document by the GUID from the job XML. If
                            // the lookup returns null, a new document object is used and it is
                            // not checked out. It is then treated as new, even though the GUID was
                            // given.
                            docToSave = (DvDMSDokument)dms.GetDokument(searchDoc, null, null, null, null, 0);
                            // A null result for a GUID that is in use only writes DDMAError to the
                            // report node; the export still continues with a new document.
                            if (docToSave == null && dms.IsUniqueDocIDUsed(strGUID))
                            {
                                WriteErrorToXml("Dokument mit der GUID " + strGUID + " existiert, aber kein Zugriff möglich", nav);
                            }
                        }

                        // Found documents are checked out and their cached file is replaced before
                        // the metadata is updated.
                        if (docToSave != null)
                        {
                            // On failure the error is recorded by CheckOutDocument. This method
                            // then sets the exception flag and returns false without saving.
                            // DokOrgCanceled keeps its value.
                            if (!CheckOutDocument(strGUID, fi.FullName, nav, docToSave))
                            {
                                DokOrgException = true;
                                return false;
                            }
                            // Selects the update path: the description is replaced instead of
                            // appended, and CheckInDocument runs instead of SaveDokument.
                            isDocumentUniqueIDGiven = true;
                        }
                        else
                        {
                            // No usable existing document, so a new document object is used.
                            docToSave = new DvDMSDokumentClass();
                        }
                    }
                }
                else
                {

                    // A missing file shows message 22041 only in the modes "Alle" and "Fehler".
                    if (MeldungAnzeigen == "Alle" || MeldungAnzeigen == "Fehler")
                    {
                        IMessageObject message = MessageManager.GetMessageObject("Torderel.Irw.Basis.22041");
                        message.SetTextParams(new Object[] { filenameDisplay });
                        message.Text = message.TextWithReplacedParameters;
                        message.Category = "System";
                        MessageManager.Show<MessageResult>((UIWorkItem)Torderel.Irw.Kernel.WorkItemBase.ActiveTopLevelWorkItem, message);
                    }
                    // Returns false without setting DokOrgException, so the job-end error message
                    // does not report this case.
                    return false;
                }

                #region Dokument in DocOrg sichern
                // Location objects start with their default Ids, which the lines below override
                // when values are available.
                IDvBereich pBereich = new DvBereichClass();
                // Folder object for the save.
                IDvOrdner pOrdner = new DvOrdnerClass();
                // Register object for the save.
                IDvRegister pRegister = new DvRegisterClass();
                // Compartment object for the save.
                IDvFach pFach = new DvFachClass();
                // Replaced by the result of SaveDokument when a new document is saved.
                IDvDMSDokument savedDoc = new DvDMSDokumentClass();


                // Wenn das aktuelle COM-Objekt (DvDMS) die Funktion "DVBSTDDDMA.SupportThisVersionOfDDMA()" nicht unterstützt
                // dann ist ein Standard DDMA Version vorhanden
                if (DMS.SupportThisVersionOfDDMA() == 1)
                {
                    // Runs only when SupportThisVersionOfDDMA returns 1. TryGetValue writes into
                    // the strDokorgSetting field: the array stored for this GUID, or null when
                    // there is none.
                    GuidDic.TryGetValue(key, out strDokorgSetting);
                    #region Ablageort bestimmen

                    // An explicit Bereich in the XML takes precedence over index 0 of the stored
                    // settings.
                    if (!string.IsNullOrEmpty(strBereich))
                    {
                        // Holds the parsed Bereich value.
                        int nNumber = -1;
                        // A non-numeric value leaves the default Id unchanged.
                        if (Int32.TryParse(strBereich, out nNumber))
                        {
                            // Explicit location from the XML.
                            pBereich.Id = nNumber;
                        }
                    }
                    else
                        if (strDokorgSetting != null && strDokorgSetting[0] != null)
                        {
                            // Holds the parsed stored value.
                            int nNumber = -1;
                            // Index 0 of the stored settings holds the Bereich value.
                            if (Int32.TryParse(strDokorgSetting[0], out nNumber))
                            {
                                // Location taken from the stored settings.
                                pBereich.Id = nNumber;
                            }
                        }

                    // Same precedence for Ordner: the XML first, then index 1 of the stored
                    // settings.
                    if (!string.IsNullOrEmpty(strOrdner))
                    {
                        // Holds the parsed Ordner value.
                        int nNumber = -1;
                        // A non-numeric value leaves the default Id unchanged.
                        if (Int32.TryParse(strOrdner, out nNumber))
                        {
                            // Explicit folder from the XML.
                            pOrdner.Id = nNumber;
                        }
                    }
                    else
                        if (strDokorgSetting != null && strDokorgSetting[1] != null)
                        {
                            // Holds the parsed stored value.
                            int nNumber = -1;
                            // Index 1 of the stored settings holds the Ordner value.
                            if (Int32.TryParse(strDokorgSetting[1], out nNumber))
                            {
                                // Folder taken from the stored settings.
                                pOrdner.Id = nNumber;
                            }
                        }

                    // The Register attribute is used only for the Auftragswesen application,
                    // matched case-insensitively. Every other application takes index 2 of the
                    // stored settings, even when the XML names a register.
                    if (!string.IsNullOrEmpty(strAnwendung) && string.Compare(strAnwendung, @"Auftragswesen", true) == 0)
                    {
                        // Holds the parsed Register value.
                        int nNumber = -1;
                        // strRegister is at least "0", so a missing Register attribute gives Id 0.
                        if (Int32.TryParse(strRegister, out nNumber))
                        {
                            // Register from the XML.
                            pRegister.Id = nNumber;
                        }
                    }
                    else
                        if (strDokorgSetting != null && strDokorgSetting[2] != null)
                        {
                            // Holds the parsed stored value.
                            int nNumber = -1;
                            // Index 2 of the stored settings holds the Register value.
                            if (Int32.TryParse(strDokorgSetting[2], out nNumber))
                            {
                                // Register taken from the stored settings.
                                pRegister.Id = nNumber;
                            }
                        }

                    // Fach has no stored fallback: the XML value, or 0.
                    if (!string.IsNullOrEmpty(strFach))
                    {
                        // Holds the parsed Fach value.
                        int nNumber = -1;
                        // A non-numeric Fach leaves the default Id.
                        if (Int32.TryParse(strFach, out nNumber))
                        {
                            // Compartment from the XML.
                            pFach.Id = nNumber;
                        }
                    }
                    else
                    {
                        // No Fach given means compartment 0.
                        pFach.Id = 0;
                    }

                    // The order number is optional, so any error while reading it is only traced.
                    try
                    {
                        // The AuftragsManager property is set by dependency injection, so it may
                        // be null.
                        if (auftragsManager != null)
                        {
                            // The current order number from the order manager.
                            docToSave.Auftrag = auftragsManager.GetAuftragsnummer();
                        }
                    }
                    catch (Exception ex)
                    {
                        // The export goes on without an order number.
                        Torderel.Irw.SystemComponents.Reports.Kernel.Helper.TraceError(ReportsOPCodes.PrintManagerCommon, ex);
                    }
                    #endregion
                    #region Prüfen, welche Version der DDMA (neue DDMA-Features, usw.)

                    // Prüfen, welche Version der DDMA (neue DDMA-Features, usw.)
                    string ddmaVersionStr = DMS.GetDDMAVersion();

                    // Belegnummer, Belegdatum, Vorgangsnummer, Vorgangsbezeichnung in 5.0
                    if (CheckDdmaVersion(ddmaVersionStr, 5))
                    {
                        // The version-5 fields are set only when a value is present, so empty XML
                        // attributes never clear existing values of an updated document.
                        if (!String.IsNullOrEmpty(strBelegNr))
                        {
                            // The document number as text.
                            docToSave.Belegnummer = strBelegNr;
                        }
                        if (!String.IsNullOrEmpty(strDatum))
                        {
                            // Holds the parsed document date.
                            DateTime tmpBelegDatum = new DateTime();
                            // Parsed with the current culture; a date that cannot be parsed is
                            // ignored.
                            if (DateTime.TryParse(strDatum, out tmpBelegDatum))
                            {
                                // The parsed document date.
                                docToSave.Belegdatum = tmpBelegDatum;
                            }
                        }
                        if (!String.IsNullOrEmpty(strVorgangNr))
                        {
                            // Holds the parsed transaction number.
                            int tmpVorgangsnummer = -1;
                            // A transaction number that isn't an integer is ignored.
                            if (Int32.TryParse(strVorgangNr, out tmpVorgangsnummer))
                            {
                                // The parsed transaction number.
                                docToSave.Vorgangsnummer = tmpVorgangsnummer;
                            }
                        }
                        if (!String.IsNullOrEmpty(strVorgangText))
                        {
                            // The transaction text.
                            docToSave.Vorgangsbezeichnung = strVorgangText;
                        }

                        // FirmaNummer
                        if (context != null && context.ZmsdNumber > 0)
                        {
                            // The company number is set only when it is positive.
                            docToSave.FirmaNummer = context.ZmsdNumber;
                        }
                    }
                    // "Anwendung" zu bezeichnung.
                    if (!String.IsNullOrEmpty(strAnwendung))
                    {
                        // An explicit application from the XML wins; otherwise the job variable
                        // Anwendungskuerzel is used if present.
                        docToSave.Anwendung = strAnwendung;
                    }
                    else if (jobDefinition.Variablen["Anwendungskuerzel"] != null)
                    {
                        // Taken from the job variables as text.
                        docToSave.Anwendung = jobDefinition.Variablen["Anwendungskuerzel"].ToString();
                    }

                    // DokumentAenderungsStatus
                    if (!String.IsNullOrEmpty(strAenderungsstatus))
                    {
                        // Only these two exact values are passed on; any other value is ignored.
                        if (strAenderungsstatus == "zu buchen" || strAenderungsstatus == "gebucht")
                        {
                            // One of the two accepted change states.
                            docToSave.DokumentAenderungsStatus = strAenderungsstatus;
                        }
                    }

                    // ObjektNummer ab Version 5.3 im Parametertyp nur noch GeschPartnerNummer
                    if (!String.IsNullOrEmpty(strKundennr))
                    {
                        // Below version 5.3, or for Bereich Id 37 or 38, the customer number
                        // becomes ObjektNummer. Otherwise ObjektNummer is the company number and
                        // the customer number moves to GeschPartnerNummer. For example, version
                        // "5.3B", Bereich 10 and customer "1000" give ObjektNummer = ZmsdNumber
                        // and GeschPartnerNummer "1000".
                        if (!(CheckDdmaVersion(ddmaVersionStr, 5.3)) || (pBereich.Id == 37 ||
                            pBereich.Id == 38))
                        {
                            // The customer number becomes the object number.
                            ObjektNummer = strKundennr;
                        }
                        else
                        {
                            // The company number becomes the object number.
                            ObjektNummer = context.ZmsdNumber.ToString();
                            // The customer number is stored as business partner number.
                            docToSave.DMSFinancialAccountingParam.GeschPartnerNummer = strKundennr;
                        }
                    }
                    else if (context != null)
                    {
                        // Without a customer number the company number is used. When context is
                        // null too, ObjektNummer keeps the value from an earlier export, because
                        // it is a field.
                        ObjektNummer = context.ZmsdNumber.ToString();
                    }


                    // Kost1, Kost2, KostMenge, KostDatum, Betrag ab Version 5.3
                    if (CheckDdmaVersion(ddmaVersionStr, 5.3))
                    {
                        // The cost and project fields are set only from version 5.3 on, and only
                        // when not empty.
                        if (!String.IsNullOrEmpty(strKost1))
                        {
                            // First cost field.
                            docToSave.DMSFinancialAccountingParam.Kost1 = strKost1;
                        }
                        // Empty cost fields are skipped.
                        if (!String.IsNullOrEmpty(strKost2))
                        {
                            // Second cost field.
                            docToSave.DMSFinancialAccountingParam.Kost2 = strKost2;
                        }
                        // Empty cost quantity is skipped.
                        if (!String.IsNullOrEmpty(strKostMenge))
                        {
                            // Cost quantity as text.
                            docToSave.DMSFinancialAccountingParam.KostMenge = strKostMenge;
                        }
                        // Empty cost date is skipped.
                        if (!String.IsNullOrEmpty(strKostDatum))
                        {
                            // XmlConvert.ToDateTime throws on a value not in XML date format. The
                            // outer catch then makes the whole export return false.
                            DateTime tmpKostDatum = System.Xml.XmlConvert.ToDateTime(strKostDatum, System.Xml.XmlDateTimeSerializationMode.Local);
                            // The parsed cost date.
                            docToSave.DMSFinancialAccountingParam.KostDatum = tmpKostDatum;
                        }
                        // Empty amount is skipped.
                        if (!String.IsNullOrEmpty(strBetrag))
                        {
                            // Amount as text.
                            docToSave.Betrag = strBetrag;
                        }
                        // Empty project GUID is skipped.
                        if (!String.IsNullOrEmpty(strProjektGuid))
                        {
                            // Project GUID.
                            docToSave.ProjektGuid = strProjektGuid;
                        }
                        // Empty project name is skipped.
                        if (!String.IsNullOrEmpty(strProjektBezeichnung))
                        {
                            // Project name.
                            docToSave.ProjektBezeichnung = strProjektBezeichnung;
                        }
                        // Empty project number is skipped.
                        if (!String.IsNullOrEmpty(strProjektNr))
                        {
                            // Project number.
                            docToSave.ProjektNummer = strProjektNr;
                        }
                    }

                    // ObjektNummer
                    if (ObjektNummer != null)
                    {
                        // Written whenever the ObjektNummer field is set, from this export or an
                        // earlier one.
                        docToSave.ObjektNummer = ObjektNummer.ToString();
                    }

                    // Dateiendung wird als Dokumententyp gesichert
                    docToSave.Extensions = DateiTyp.ToString();
                    #endregion
                    #region Dokumentenbeschreibung
                    // A new document appends the description to whatever the document object
                    // already holds.
                    if (!isDocumentUniqueIDGiven)
                    {
                        // Dokumentbeschreibung from the XML takes precedence over the runtime file
                        // description.
                        if (!string.IsNullOrEmpty(strArt))
                        {
                            // Appends the XML description.
                            docToSave.Dokumentbeschreibung += strArt;
                        }
                        else
                        {
                            // Appends the runtime file description, which may have lost its
                            // report-name prefix above.
                            docToSave.Dokumentbeschreibung += FileDescriptionRunTime;
                        }

                        // The additional description is appended only when not empty.
                        if (!String.IsNullOrEmpty(strZusBeschr))
                        {
                            // The additional description is left out for PDF jobs set to
                            // AmEndeExportieren; every other job appends it.
                            if ((jobDefinition.Job != JobTypes.Export_PDF) ||
                                 (jobDefinition.Job == JobTypes.Export_PDF &&
                                 (PmPDFExportGesamtDoku)managerPC.Settings.PDFExportGesamtDoku != PmPDFExportGesamtDoku.AmEndeExportieren))
                            {
                                // A leading "-" gets only a space; otherwise " - " is put in
                                // between. For example "Nachtrag" gives "Bericht - Nachtrag",
                                // while "-Nachtrag" gives "Bericht -Nachtrag".
                                if (strZusBeschr.StartsWith("-"))
                                { docToSave.Dokumentbeschreibung += " " + strZusBeschr; }
                                else
                                { docToSave.Dokumentbeschreibung += " - " + strZusBeschr; }
                            }
                        }
                    }
                    else
                    {
                        // For an updated document the description is replaced rather than
                        // appended, so repeated updates do not pile up text.
                        if (!string.IsNullOrEmpty(strArt))
                        {
                            // Replaces the description with the XML value.
                            docToSave.Dokumentbeschreibung = strArt;
                        }
                        else
                        {
                            // Replaces the description with the runtime file description.
                            docToSave.Dokumentbeschreibung = FileDescriptionRunTime;
                        }

                        // Same rule for the additional description as for a new document.
                        if (!String.IsNullOrEmpty(strZusBeschr))
                        {
                            // The same PDF AmEndeExportieren exclusion as for a new document.
                            if ((jobDefinition.Job != JobTypes.Export_PDF) ||
                                 (jobDefinition.Job == JobTypes.Export_PDF &&
                                (PmPDFExportGesamtDoku)managerPC.Settings.PDFExportGesamtDoku != PmPDFExportGesamtDoku.AmEndeExportieren))
                            {
                                // Same separator rule as for a new document.
                                if (strZusBeschr.StartsWith("-"))
                                { docToSave.Dokumentbeschreibung += " " + strZusBeschr; }
                                else
                                { docToSave.Dokumentbeschreibung += " - " + strZusBeschr; }
                            }
                        }
                    }

                    // Stichworte
                    if (!String.IsNullOrEmpty(strStichworte))
                    {
                        // Empty keywords are skipped.
                        docToSave.Stichworte = strStichworte;
                    }
                    #endregion
                    #region UniqueDokID vergeben
                    // UniqueDokID vergeben
                    if (!string.IsNullOrEmpty(strUniqueDokIDExtern))
                    {
                        // An external id from the XML takes precedence.
                        docToSave.UniqueDokID = strUniqueDokIDExtern;
                    }
                    else
                    {
                        // Without an external id the DMS generates a new unique id. The update
                        // path gets this assignment too.
                        docToSave.UniqueDokID = DMS.GetUniqueDocID();
                    }


                    // GeschPartnerNummer & GeschPartnerName von Custom-Fields in neue Standardproperties verschieben,
                    // wenn DDMA Version >= 5.1 (mit Standardproperties GeschPartner...)
                    if (CheckDdmaVersion(ddmaVersionStr, 5.1))
                    {
                        // Custom properties are set only from version 5.1 on, and only for
                        // non-empty values.
                        if (!String.IsNullOrEmpty(strGeschPartnerNr))
                        {
                            // Business partner number as a custom property.
                            docToSave.SetCustomProperty("GeschPartnerNummer", strGeschPartnerNr);
                        }
                        // Empty business partner names are skipped.
                        if (!String.IsNullOrEmpty(strGeschPartnerName))
                        {
                            // Business partner name as a custom property.
                            docToSave.SetCustomProperty("GeschPartnerName", strGeschPartnerName);
                        }
                    }
                    #endregion
                    #region Attribute
                    //Attribut
                    if (!String.IsNullOrEmpty(strSchreibschutz))
                    {
                        // "true" or "ja", in any letter case, sets write protection to "1"; any
                        // other explicit value clears it. Only a missing value falls back to the
                        // user setting.
                        if (strSchreibschutz.ToLower() == "true" || strSchreibschutz.ToLower() == "ja")
                            docToSave.Attribut = "1";
                        else
                            docToSave.Attribut = "";
                    }
                    else if (UserSettingsDokumentenverwaltung.CheckSchreibschutzAlleDoks)
                    {
                        // The user setting protects every document when the XML gives no value.
                        docToSave.Attribut = "1";
                    }
                    else
                    {
                        // No protection requested.
                        docToSave.Attribut = "";
                    }
                    #endregion
                    #region Year + Quarter
                    //Year
                    docToSave.Jahr = strjahr;
                    // Year and month are copied as they are, including empty strings.
                    docToSave.Monat = strMonat;
                    #endregion
                    // The dialog option passed to SaveDokument.
                    Int32 aufZurDDMA;
                    #region DlgOptionen
                    if (String.IsNullOrEmpty(strDDMADialogAnzeigen))
                    {
                        // Without an XML value, the user setting CheckDialogDokverwAnzeigen
                        // chooses between the two option constants.
                        if (UserSettingsDokumentenverwaltung.CheckDialogDokverwAnzeigen)
                        {
                            // Setting on selects NoRun.
                            aufZurDDMA = (int)Dvbstddma_Const_Opt.CstStdDrag_DlgOption_NoRun;
                        }
                        else
                        {
                            // Setting off selects UltraRun.
                            aufZurDDMA = (int)Dvbstddma_Const_Opt.CstStdDrag_DlgOption_UltraRun;
                        }
                    }
                    else
                        if (strDDMADialogAnzeigen.ToLower() == "true")
                        {
                            // "true", in any letter case, selects NoRun.
                            aufZurDDMA = (int)Dvbstddma_Const_Opt.CstStdDrag_DlgOption_NoRun;
                        }
                        else
                            if (strDDMADialogAnzeigen.ToLower() == "false")
                            {
                                // "false", in any letter case, selects UltraRun.
                                aufZurDDMA = (int)Dvbstddma_Const_Opt.CstStdDrag_DlgOption_UltraRun;
                            }
                            else
                            {
                                // Any other value is treated like "true".
                                aufZurDDMA = (int)Dvbstddma_Const_Opt.CstStdDrag_DlgOption_NoRun;
                            }
                    #endregion
                    #region Mahnwesen/Zahlungsvorschlag
                    // Mahnwesen jobs overwrite several fields with their own values. Each "-1"
                    // default means not given and is skipped.
                    if (strAnwendung == @"Mahnwesen/Zahlungsvorschlag")
                    {
                        if (docToSave.Auftrag != "" && strAuftrag != "-1" && strAuftrag != "")
                        {
                            // The order number from the XML.
                            docToSave.Auftrag = strAuftrag;
                        }
                        if (strNumzusAnwendungskuerzel != "-1")
                        {
                            // The numbering application code.
                            docToSave.NumzusAnwendungskuerzel = strNumzusAnwendungskuerzel;
                        }
                        if (strNumzusOrdnungsbegriff != "-1")
                        {
                            // The numbering key.
                            docToSave.NumzusOrdnungsbegriff = strNumzusOrdnungsbegriff;
                        }
                        if (strVorlagentyp != "-1")
                        {
                            // The template type.
                            docToSave.Vorlagentyp = strVorlagentyp;
                        }
                        // Overwrites the "1"/"" mapping above with the raw Schreibschutz string.
                        if (strSchreibschutz != "-1")
                        {
                            // The raw Schreibschutz value.
                            docToSave.Attribut = strSchreibschutz;
                        }
                        if (strAnwendung != "-1")
                        {
                            // The application name.
                            docToSave.Anwendung = strAnwendung;
                        }
                        if (strMonat != "-1")
                        {
                            // The month or quarter.
                            docToSave.Monat = strMonat;
                        }
                        if (strjahr != "-1")
                        {
                            // The year.
                            docToSave.Jahr = strjahr;
                        }
                        // The description is replaced only when a non-empty value is given.
                        if (strArt != "-1" && strArt != "")
                        {
                            // Replaces the description with the XML value.
                            docToSave.Dokumentbeschreibung = strArt;
                        }
                        if (strStichworte != "-1")
                        {
                            // Keywords.
                            docToSave.Stichworte = strStichworte;
                        }
                        if (strFirmanummer != "-1")
                        {
                            // The company number parsed from text.
                            docToSave.FirmaNummer = Convert.ToInt32(strFirmanummer);
                        }
                        if (strObjektnummer != "-1")
                        {
                            // The object number from the XML.
                            docToSave.ObjektNummer = strObjektnummer;
                        }
                        if (strGeschPartnerNr != "-1")
                        {
                            // The business partner number.
                            docToSave.DMSFinancialAccountingParam.GeschPartnerNummer = strGeschPartnerNr;
                        }
                        // Mahnwesen jobs must supply numeric Bereich and Ordner attributes. An
                        // empty or non-numeric value makes Convert.ToInt32 throw, and the outer
                        // catch returns false.
                        pBereich.Id = Convert.ToInt32(strBereich);
                        // Same requirement as Bereich.
                        pOrdner.Id = Convert.ToInt32(strOrdner);
                        // strRegister is at least "0" after the earlier default, so an empty
                        // attribute gives register 0.
                        pRegister.Id = Convert.ToInt32(strRegister);

                    }
                    #endregion
                    #region Dokument in DocOrg sichern
                    // The save or update runs inside a ComplexWaitingHider scope.
                    using (new Kernel.ComplexWaitingHider())
                    {
                        if (!isDocumentUniqueIDGiven)
                        {
                            // A new document is saved with its location, the dialog option and the
                            // path of the exported file. The returned document carries the dialog
                            // result in ST_DlgErg.
                            savedDoc = (IDvDMSDokument)DMS.SaveDokument((object)docToSave, pBereich, pOrdner, pRegister, pFach, aufZurDDMA, ddmaFilename);
                        }
                        else
                        {
                            // Cleared first, because CheckInDocument sets it only on failure.
                            DokOrgException = false;
                            // Updates metadata and checks in the file that CheckOutDocument
                            // already copied into the checked-out cache.
                            CheckInDocument(docToSave, nav, strGUID);
                        }

                        // The exported file is deleted after the save or update whatever the
                        // outcome. A failed delete is silently ignored.
                        try
                        {
                            // Removes the exported file.
                            System.IO.File.Delete(ddmaFilename);
                        }
                        catch { }

                        // A failed update clears DokOrgCanceled so that the error branch of the
                        // end messages applies.
                        if (isDocumentUniqueIDGiven && DokOrgException)
                        {
                            // The update was not cancelled, only failed.
                            DokOrgCanceled = false;
                            // Clears the document object before leaving.
                            docToSave.Clear();
                            // Returns false for the failed update.
                            return false;
                        }

                        // Only a new save returns a dialog result to evaluate. A successful update
                        // leaves all three flags as they were.
                        if (!isDocumentUniqueIDGiven)
                        { //Auswertung der DDMA-Rückmeldungscodes
                            // The dialog result is converted to a number and compared with the
                            // feedback constants.
                            if (Convert.ToInt32(savedDoc.ST_DlgErg) == (int)Dvbstddma_Const_Feedback.CstStdDrag_Right_OK)
                            {
                                // The report node records the unique id of the stored document in
                                // DDMAUniqueDocID.
                                String strInfo = nav.GetAttribute("DDMAUniqueDocID", "");

                                // An attribute that is missing or empty is created; an existing
                                // one is overwritten through XPathNavigatorEx.
                                if (String.IsNullOrEmpty(strInfo))
                                { nav.CreateAttribute("", "DDMAUniqueDocID", "", docToSave.UniqueDokID); }
                                else
                                { (nav as Kernel.XPathNavigatorEx).SetAttribute("DDMAUniqueDocID", "", docToSave.UniqueDokID); }

                                // Success clears both failure flags and sets DokOrgRC, which no
                                // method here resets.
                                DokOrgCanceled = false;
                                // No error for this save.
                                DokOrgException = false;
                                // Marks that a save has succeeded.
                                DokOrgRC = true;
                            }
                            else if (Convert.ToInt32(savedDoc.ST_DlgErg) == (int)Dvbstddma_Const_Feedback.CstStdDrag_Err_SaveCancel)
                            {
                                // A cancelled save sets only the cancel flag. EndReport then asks
                                // message 22044, and the end messages show nothing.
                                DokOrgCanceled = true;
                                // A cancel is not counted as an error.
                                DokOrgException = false;
                                // Clears the document object before leaving.
                                docToSave.Clear();
                                // Returns false for the cancelled save.
                                return false;
                            }
                            else
                            {
                                // Any other feedback code counts as an error.
                                DokOrgCanceled = false;
                                // Drives the error message at package or job end.
                                DokOrgException = true;
                                // Clears the document object before leaving.
                                docToSave.Clear();
                                // Returns false for the failed save.
                                return false;
                            }
                        }
                    }
                    #endregion

                    // Clears the COM document after a successful save or update.
                    docToSave.Clear();
                }
                else
                {
                    //Hier kommt man, wenn auf dem Arbeitsplatz keine DocOrg installiert ist
                }
                #endregion

                // Also returned when SupportThisVersionOfDDMA is not 1. In that case nothing is
                // saved, the flags are unchanged and the exported file is not deleted.
                return true;
            }
            catch (Exception ex)
            {
                // Traced under the Common code.
                Kernel.Helper.TraceError(ReportsOPCodes.Common, ex);
                // The flags keep their earlier values.
                return (false);
            }
        }
        #endregion

        /// <summary>
        /// Checkt das bestehende Dokument in der Dokumentenverwaltung aus und ersetzt die ausgecheckte Datei durch die neue Datei.
        /// </summary>
        /// <returns>true wenn das Auschecken und Ersetzen erfolgreich war, ansonsten false</returns>
        private bool CheckOutDocument(string guid, string filename, System.Xml.XPath.XPathNavigator navireport, IDvDMSDokument documentToUpdate)
        {
            // CheckOut fills this status by reference.
            EnumErrorCodesCheckoutCheckin checkoutStatus = default(EnumErrorCodesCheckoutCheckin);
            // Any exception during checkout is recorded on the report node.
            try
            {
                // CheckOut returns the path of the locally cached copy of the stored document and
                // fills the status by reference.
                string cache = documentToUpdate.CheckOut(ref checkoutStatus);
                // The Empty status means no error; any other code is recorded on the report node
                // and ends the update.
                if (checkoutStatus != EnumErrorCodesCheckoutCheckin.cstErrCheckoutCheckin_Empty)
                {
                    // Records the checkout error code.
                    WriteErrorToXml("Fehler beim Auschecken: " + checkoutStatus, navireport);
                    // Returns false for the failed checkout.
                    return false;
                }
                // The cached copy must exist, because it is overwritten below.
                if (!System.IO.File.Exists(cache))
                {
                    // Records the missing cache path.
                    WriteErrorToXml("Ausgecheckte Datei existiert nicht: " + cache, navireport);
                    // Returns false for the missing cache file.
                    return false;
                }
                // The new file must keep the stored file type; extensions are compared
                // case-insensitively. ".pdf" and ".PDF" match, while ".rtf" and ".pdf" do not.
                if (!System.IO.Path.GetExtension(filename).Equals(System.IO.Path.GetExtension(cache), StringComparison.OrdinalIgnoreCase))
                {
                    // Records the file type mismatch.
                    WriteErrorToXml("Update mit abweichendem Dateityp nicht unterstützt", navireport);
                    // Returns false for the mismatched file type.
                    return false;
                }

                // Overwrites the cached copy with the newly exported file, so the following
                // CheckIn stores the new content.
                System.IO.File.Copy(filename, cache, true);
                // Checkout and replacement succeeded.
                return true;
            }
            catch (Exception e)
            {
                // The exception message is stored on the report node as DDMAError.
                WriteErrorToXml(e.Message, navireport);
                // Returns false for the exception.
                return false;
            }
        }
        /// <summary>
        /// The metadata is written first and the file is checked in afterwards. On either failure
        /// DokOrgException is set, and ExporttoDocOrg then returns false.
        /// </summary>
        private void CheckInDocument(IDvDMSDokument documentToUpdate, System.Xml.XPath.XPathNavigator navireport, string guid)
        {
            // Writes the changed metadata of the checked-out document.
            documentToUpdate.Update();
            // A dialog result of "1" or empty counts as success; any other value stops before
            // check-in.
            if (documentToUpdate.ST_DlgErg != "1" && documentToUpdate.ST_DlgErg != string.Empty)
            {
                // Records the metadata error.
                WriteErrorToXml("Fehler beim Update der Metadaten: " + documentToUpdate.ST_DlgErg, navireport);
                // Marks the update as failed.
                DokOrgException = true;
                // Stops before check-in.
                return;
            }

            // Check-in returns the same error enum as checkout, with Empty meaning success.
            EnumErrorCodesCheckoutCheckin checkinStatus = documentToUpdate.CheckIn();
            if (checkinStatus != EnumErrorCodesCheckoutCheckin.cstErrCheckoutCheckin_Empty)
            {
                // Records the check-in error.
                WriteErrorToXml("Fehler beim Einchecken: " + checkinStatus, navireport);
                // Marks the update as failed.
                DokOrgException = true;
                // Stops after the failed check-in.
                return;
            }

            // Called with the unique id after a successful check-in.
            WriteGuidToXml(documentToUpdate.UniqueDokID);
        }


        /// <summary>
        /// An update needs a non-null DMS and either the DMS type checked on the next line, or DDMA
        /// version 5.2 or later with the "DOKREV" feature.
        /// </summary>
        private bool IsUpdateSupported(IDvDMS dms)
        {
            // No DMS object means no update.
            if (dms == null)
                return false;

            // This DMS type supports updates without any version or feature check.
            if (dms.GetTypeEnum() == EnumDMSType.dmsKisCompuSoftDvDMS)
              return true;            

            // Reads the version string for the 5.2 check.
            String ddmaVersionStr = dms.GetDDMAVersion();
            // Older or unparseable versions never update.
            if ((!CheckDdmaVersion(ddmaVersionStr, 5.2)))
                return false;

            // The feature flag decides for version 5.2 and later.
            return dms.IsFeatureSupported("DOKREV");
        }
        /// <summary>
        /// Stores one error text on the report node. A later error replaces an earlier one, so only
        /// the last error is kept.
        /// </summary>
        private void WriteErrorToXml(string text, System.Xml.XPath.XPathNavigator navireport)
        {
            // Reads the current error text.
            String strInfo = navireport.GetAttribute("DDMAError", "");
            // A missing or empty attribute is created; otherwise it is overwritten.
            if (String.IsNullOrEmpty(strInfo))
            {
                // Creates the DDMAError attribute.
                navireport.CreateAttribute("", "DDMAError", "", text);
                // Done after creating it.
                return;
            }
            (navireport as Kernel.XPathNavigatorEx).SetAttribute("DDMAError", "", text);
        }
        /// <summary>
        /// Has an empty body, so the unique id passed from CheckInDocument is not written anywhere.
        /// </summary>
        private void WriteGuidToXml(string guid)
        {
        }
        #region IDisposable-Support
        /// <summary>
        /// Clears the wrapped manager's documents and drops the reference. A second call does
        /// nothing, and forwarding members throw afterwards.
        /// </summary>
        public void Dispose()
        {
            // Guarded so repeated Dispose calls do nothing.
            if (managerPC != null)
            {
                // Must run before the reference is cleared, because RemoveAllDocs goes through
                // managerPC.
                RemoveAllDocs();
                // Drops the wrapped manager.
                managerPC = null;
            }
        }
        #endregion

        /// <summary>
        /// Starts the loop in the wrapped manager and switches this manager into collecting mode.
        /// From then on EndReport only records file names, and EndPackage and EndJob skip their
        /// export and messages.
        /// </summary>
        public void StartLoop(IJobDefinition jobDefinition)
        {
            // The wrapped manager starts its loop first.
            managerPC.StartLoop(jobDefinition);
            // Copies the wrapped manager's loop flag into meinLoopModus.
            meinLoopModus = managerPC.IsLoopModus;
            // Turns on collecting mode.
            ExtraLooping = true;
        }
        /// <summary>
        /// Exports every file collected since StartLoop, shows the success or error message based
        /// on the resulting flags, then leaves collecting mode.
        /// </summary>
        public void EndLoop(IJobDefinition jobDefinition)
        {
            // The wrapped manager ends its loop before the collected files are exported.
            managerPC.EndLoop(jobDefinition);
            // Only a loop started through StartLoop exports here.
            if (ExtraLooping)
            {
                // Same condition as EndReport: every non-PDF job, or a PDF job set to
                // JederBerichtAlsEigenesDokument.
                if ((jobDefinition.Job != JobTypes.Export_PDF) ||
                    (jobDefinition.Job == JobTypes.Export_PDF &&
                    (PmPDFExportGesamtDoku)managerPC.Settings.PDFExportGesamtDoku == PmPDFExportGesamtDoku.JederBerichtAlsEigenesDokument))
                {
                    // Nothing is exported when no file names were collected.
                    if (DateiInfos != null && DateiInfos.Count > 0)
                    {
                        // Files are exported in the order EndReport collected them.
                        foreach (Tuple<string, string> item in DateiInfos)
                        {
                            // Each export updates the outcome flags, so the message below reflects
                            // the last file. DokOrgRC stays true once any save has succeeded.
                            ExporttoDocOrg(jobDefinition, item);
                        }
                    }
                }
                // Messages are shown inside a ComplexWaitingHider scope.
                using (new Kernel.ComplexWaitingHider())
                {
                    // Same message rule as EndPackage: only when HappyMeldungAnzeigenBeiEndPackage
                    // is exactly "true" and the mode is not "Keine".
                    if (!(string.IsNullOrEmpty(xmlHappyMeldungAnzeigenBeiEndPackage)) && xmlHappyMeldungAnzeigenBeiEndPackage == "true" && MeldungAnzeigen != "Keine")
                    {
                        // A cancelled last export shows no message here.
                        if (!DokOrgCanceled && !DokOrgException)
                        {
                            // Checks DokOrgRC.
                            if (DokOrgRC)
                            {
                                // A SilentJob variable that converts to true suppresses only the
                                // success message.
                                if ((MeldungAnzeigen == "Alle" || MeldungAnzeigen == "Erfolg") && (((this.jobDefinition.Variablen["SilentJob"] == null || !Convert.ToBoolean(this.jobDefinition.Variablen["SilentJob"])))))
                                {
                                    // The same success message as at package and job end.
                                    IMessageObject message = MessageManager.GetMessageObject("Torderel.Irw.Basis.22029");
                                    MessageManager.Show<MessageResult>((UIWorkItem)Torderel.Irw.Kernel.WorkItemBase.ActiveTopLevelWorkItem, message);
                                }
                            }
                        }
                        else if (!DokOrgCanceled && DokOrgException)
                        {
                            // The error message appears only in the modes "Alle" and "Fehler".
                            if (MeldungAnzeigen == "Alle" || MeldungAnzeigen == "Fehler")
                            {
                                // The same error message as at package and job end.
                                IMessageObject message = MessageManager.GetMessageObject("Torderel.Irw.Basis.22030");
                                MessageManager.Show<MessageResult>((UIWorkItem)Torderel.Irw.Kernel.WorkItemBase.ActiveTopLevelWorkItem, message);
                            }

                        }
                    }
                }
            }
            // Always cleared, even without a running loop, so a later loop starts with an empty
            // list.
            DateiInfos.Clear();
            // Leaves collecting mode, so later EndReport, EndPackage and EndJob calls export
            // directly again.
            ExtraLooping = false;
        }
        /// <summary>
        /// Loop messages are held only by the wrapped manager.
        /// </summary>
        public IMessageCollection MessageCollectionLoop { get { return managerPC.MessageCollectionLoop; } set { managerPC.MessageCollectionLoop = value; } }
        /// <summary>
        /// Forwarded to the wrapped manager.
        /// </summary>
        public IMessageCollection CommonMessageCollectionLoop { get { return managerPC.CommonMessageCollectionLoop; } set { managerPC.CommonMessageCollectionLoop = value; } }
        /// <summary>
        /// Reads and writes the wrapped manager's flag. It is separate from ExtraLooping, which
        /// only StartLoop and EndLoop change.
        /// </summary>
        public bool IsLoopModus { get { return managerPC.IsLoopModus; } set { managerPC.IsLoopModus = value; } }

    }
}
