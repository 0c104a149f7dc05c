using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Xml.XPath;
using Torderel.Irw.Kernel;
using Torderel.Irw.SystemComponents.Reports.Interface;
using Torderel.Framework.ObjectBuilder;
using Torderel.Framework.Diagnostics;
using Torderel.Framework.Interface;
using Torderel.Framework.Messages;
using Torderel.Framework.ServiceModel;
using Torderel.Framework.Diagnostics.RealTimeTracing;
using TORDEREL.DruckService.Interop.DVBSPrintSrv;
using Torderel.Irw.SystemComponents.Reports.Kernel;

namespace Torderel.Irw.SystemComponents.Reports.PrintManager {
    /// <summary>
    /// Fax manager that delegates almost everything to a PrintManagerPC. Its own work is choosing
    /// the fax printer, writing the recipient into the registry, and switching the job type to
    /// Print for the duration of a job.
    /// </summary>
    [IrwTypeCatalogEntry(PrintManagerType.Fax)]
    public class PrintManagerFax : IPrintManager, IDisposable {

        #region Members

        private PrintManagerPC m_ManagerPC = null;
        private PrintManagerSettings m_PMSettings = null;
        private IMessageManager m_MessageManager;
        #endregion


        #region Constructor

        /// <summary>
        /// The message manager comes from the container. It is used for the yes/no questions when
        /// no fax is set or the fax is not installed.
        /// </summary>
        [InjectionConstructor]
        public PrintManagerFax([ServiceDependency]IMessageManager messageManager)
        {
            m_MessageManager = messageManager;
        }

        #endregion


        #region Properties

        public IPrintManager ManagerBase {
            get { return m_ManagerPC; }
            set {
                // Only a PrintManagerPC is accepted. Any other IPrintManager becomes null through
                // the "as" cast, so the Guard throws. This must be set before any other member is
                // used, because nearly every member dereferences m_ManagerPC.
                this.m_ManagerPC = value as PrintManagerPC;
                Guard.ArgumentNotNull(this.m_ManagerPC, "no manager");
            }
        }

        #endregion


        #region Methods

        public bool StartManager() {
            using (TraceScope s = new TraceScope(ReportsOPCodes.PrintManagerCommon, "StartManager")) {
                s.Done();
                return true;
            }
        }


        public void EndManager() {

            using (TraceScope s = new TraceScope(ReportsOPCodes.PrintManagerCommon, "EndManager")) {
                s.Done();
            }

        }


        public bool StartJob(IJobDefinition jobDefinition) {

            using (TraceScope s = new TraceScope(ReportsOPCodes.PrintManagerCommon, "StartJob")) {

                //Version 10.4 : Wert an gewünschte Stelle in Helper-Klasse laden
                this.Settings.GeneralPrinterName = (jobDefinition.Variablen["FaxSoftwareName"] as string);

                // The snapshot is taken after GeneralPrinterName has been set to the fax software
                // name, but before it may be replaced by the printer's SettingName below. EndJob
                // copies this snapshot back into the shared settings, so those later changes only
                // last until EndJob.
                m_PMSettings = this.Settings.Clone() as PrintManagerSettings;

                string strDebitor = (string)(jobDefinition.Variablen["Faxnr"] as String);
                string faxDebitor = (string)(jobDefinition.Variablen["FaxDebitor"] as String);
                string strFaxtreiber = (string)(jobDefinition.Variablen["Faxtreiber"] as String);
                // Unboxing cast: a missing or null "FaxWithPrefix" variable throws here, before
                // any message is shown.
                bool bFaxWithPrefix = (bool)(jobDefinition.Variablen["FaxWithPrefix"]);

                Helper.TraceError(ReportsOPCodes.PrintManagerCommon, "Debitor: " + faxDebitor + ", " + strDebitor);
                Helper.TraceError(ReportsOPCodes.PrintManagerCommon, "FaxSoftwareName: " + this.Settings.GeneralPrinterName);
                Helper.TraceError(ReportsOPCodes.PrintManagerCommon, "Faxtreiber: " + strFaxtreiber);

                // A name containing "Keine Angabe" counts as "not configured", the same as an
                // empty name. Both lead to the question in the else branch.
                if (!string.IsNullOrEmpty(this.Settings.GeneralPrinterName) && !(this.Settings.GeneralPrinterName.Contains("Keine Angabe"))) {

                    // The registry hand-off only runs when no prefix is used, number, FaxDebitor
                    // and driver name are all non-empty, and the driver name contains "fritz" in
                    // any case. In every other case nothing is written, and the job still
                    // continues.
                    if (!bFaxWithPrefix && !string.IsNullOrEmpty(strDebitor) && !string.IsNullOrEmpty(faxDebitor) && !string.IsNullOrEmpty(strFaxtreiber) && strFaxtreiber.ToLower().IndexOf("fritz", 0, StringComparison.OrdinalIgnoreCase) != -1) {

                        // SetFaxnr returns true on every path it has, including after a caught
                        // exception, so the job goes on even when the registry write failed.
                        if (!SetFaxnr(faxDebitor, strDebitor, jobDefinition)) {
                            return false;
                        }


                    }
                    else if (string.IsNullOrEmpty(strDebitor)) {

                        Helper.TraceError(ReportsOPCodes.PrintManagerCommon, "Es ist keine Faxnummer eingetragen.");
                    }

                    List<Torderel.Irw.SystemComponents.Reports.Kernel.Printer> listPrinter = m_ManagerPC.PrinterList;
                    Torderel.Irw.SystemComponents.Reports.Kernel.Printer print = null;
                    // Partial match. The first printer in list order whose DisplayName contains
                    // the configured name wins, so a short name can match a different printer than
                    // intended.
                    print = listPrinter.Find(printer1 => printer1.DisplayName.Contains(this.Settings.GeneralPrinterName));

                    //Nur wenn anderer Name gefunden wird, Printer als eingestellten Drucker nehmen
                    if (print != null && print.SettingName != this.Settings.GeneralPrinterName) {

                        // Switches to the printer's SettingName, which the general printing
                        // component uses. The value from before this switch is restored in EndJob
                        // through m_PMSettings.
                        this.Settings.GeneralPrinterName = print.SettingName; ;

                        Helper.TraceError(ReportsOPCodes.PrintManagerCommon, "Faxdrucker: " + this.Settings.GeneralPrinterName);

                    }
                    else if (print == null) {

                        Helper.TraceError(ReportsOPCodes.PrintManagerCommon, "Fax nicht installiert: " + this.Settings.GeneralPrinterName);

                        IMessageObject messageObject = m_MessageManager.GetMessageObject("Torderel.Irw.Basis.91332");
                        messageObject.SetTextParams(this.Settings.GeneralPrinterName);

                        MessageResult messageResult = m_MessageManager.Show<MessageResult>(messageObject);
                        // Only an explicit No cancels the job. Any other answer goes on printing
                        // under the configured name, even though no printer matched it.
                        if (messageResult == MessageResult.No) {
                            return false;
                        }

                    }


                }
                else {

                    Helper.TraceError(ReportsOPCodes.PrintManagerCommon, "Kein Fax eingestellt");

                    IMessageObject messageObject = m_MessageManager.GetMessageObject("Torderel.Irw.Basis.91330");

                    MessageResult messageResult = m_MessageManager.Show<MessageResult>(messageObject);
                    // As above, only No cancels. Otherwise the job is printed with whatever
                    // GeneralPrinterName holds, which may be empty.
                    if (messageResult == MessageResult.No) {
                        return false;
                    }
                }

                Helper.TraceError(ReportsOPCodes.PrintManagerCommon, string.Concat("Fax vorhanden: ", this.Settings.GeneralPrinterName));
                
                (jobDefinition as Torderel.Irw.SystemComponents.Reports.Kernel.JobDefinition).Job = JobTypes.Print;

                // The job type is Print while the general component handles it. EndJob sets it
                // back to Fax. The cast assumes the concrete JobDefinition; another implementation
                // makes this throw a NullReferenceException.
                s.Done();

                return m_ManagerPC.StartJob(jobDefinition);
            }
        }

        /// <summary>
        /// Hands the recipient to the fax program through HKCU. The value name is "filename" (the
        /// FaxDebitor value), with data "1" under Serienbrief and the fax number under Print. Both
        /// values always share the same value name, so they belong together.
        /// </summary>
        private bool SetFaxnr(string filename, string Faxnr, IJobDefinition jobDefinition) {

            using (TraceScope s = new TraceScope(ReportsOPCodes.PrintManagerCommon, "SetFaxnr in Registry")) {

                try {

                    string pathsendletter = @"Software\VB and VBA Program Settings\FRITZ!fax\Serienbrief";
                    string pathfaxnr = @"Software\VB and VBA Program Settings\FRITZ!fax\Print";

                    Microsoft.Win32.RegistryKey myreg = Microsoft.Win32.Registry.CurrentUser;

                    //Einträge in Serienbrief löschen
                    Microsoft.Win32.RegistryKey myregkey = myreg.OpenSubKey(pathsendletter, true);
                    long count = 0;
                    if (myregkey != null && myregkey.ValueCount > 0) {
                        // Waits for leftover Serienbrief values to disappear, checking every 1.5
                        // s, up to 16 passes: 16 × 1500 ms = 24 s at most. If values are still
                        // there on the 16th pass, all of them are deleted, and the Print key is
                        // cleared as well so that no stale number is paired with the new entry.
                        while (myregkey.ValueCount > 0 && count < 16) {
                            count += 1;
                            System.Threading.Thread.Sleep(1500);
                            // Deletion only happens on the last pass. Values that vanish earlier
                            // end the loop without anything being deleted here.
                            if (count == 16) {

                                Helper.TraceError(ReportsOPCodes.PrintManagerCommon, "RegistryKey " + pathsendletter + " vorhanden");
                                string[] values = myregkey.GetValueNames();
                                foreach (string value in values) {
                                    myregkey.DeleteValue(value);
                                    Helper.TraceError(ReportsOPCodes.PrintManagerCommon, "RegistryKey " + pathsendletter + " löschen");
                                }
                                //Einträge in Rufnummer löschen
                                Microsoft.Win32.RegistryKey myregkeyRN = myreg.OpenSubKey(pathfaxnr, true);
                                if (myregkeyRN != null && myregkeyRN.ValueCount > 0) {
                                    string[] valueRN = myregkeyRN.GetValueNames();
                                    foreach (string value in valueRN) {
                                        myregkeyRN.DeleteValue(value);
                                        Helper.TraceError(ReportsOPCodes.PrintManagerCommon, "RegistryKey " + pathfaxnr + " löschen");
                                    }
                                }
                                if (myregkeyRN != null) {
                                    myregkeyRN.Close();
                                }
                            }
                        }
                    }
                    if (myregkey != null) {
                        myregkey.Close();
                    }
                    //Eintrag Serienbrief setzen
                    myregkey = myreg.CreateSubKey(pathsendletter, Microsoft.Win32.RegistryKeyPermissionCheck.ReadWriteSubTree);
                    if (myregkey != null) {
                        myregkey.SetValue(filename, "1");
                        myregkey.Close();
                        Helper.TraceError(ReportsOPCodes.PrintManagerCommon, "RegistryKey " + pathsendletter + " setzen: " + filename + ", 1");
                    }
                    //Einträge in Rufnummer löschen
                    myregkey = myreg.OpenSubKey(pathfaxnr, true);
                    count = 0;
                    if (myregkey != null && myregkey.ValueCount > 0) {
                        // Unlike the first loop, this one does not sleep. It runs its 16 passes at
                        // once and, if values remain, deletes them on the 16th, so leftover
                        // numbers are cleared right away.
                        while (myregkey.ValueCount > 0 && count < 16) {
                            count += 1;
                            Helper.TraceError(ReportsOPCodes.PrintManagerCommon, "RegistryKey " + pathfaxnr + " vorhanden");
                            
                            if (count == 16) {
                                string[] values = myregkey.GetValueNames();
                                foreach (string value in values) {
                                    myregkey.DeleteValue(value);
                                    Helper.TraceError(ReportsOPCodes.PrintManagerCommon, "RegistryKey " + pathfaxnr + " löschen");
                                }
                            }
                        }
                    }
                    if (myregkey != null) {
                        myregkey.Close();
                    }
                    //Eintrag Rufnummer setzen
                    myregkey = myreg.CreateSubKey(pathfaxnr, Microsoft.Win32.RegistryKeyPermissionCheck.ReadWriteSubTree);
                    if (myregkey != null) {
                        myregkey.SetValue(filename, Faxnr);
                        myregkey.Close();
                        Helper.TraceError(ReportsOPCodes.PrintManagerCommon, "RegistryKey " + pathfaxnr + " setzen: " + filename + ", " + Faxnr);
                    }
                }
                catch (Exception ex) {

                    Helper.TraceException(ReportsOPCodes.PrintManagerCommon, ex);

                    // Failures are not thrown to the caller. They become an error message in the
                    // job's MessageCollection, and only when that collection exists; otherwise the
                    // only trace is the log.
                    IMessageObject messageObjListError = jobDefinition.MessageManager.CreateMessageObject(string.Empty);
                    messageObjListError.Text = string.Format("Es ist ein Fehler beim Erstellen eines Registry-Keys aufgetreten.\n\r\n\r Details:{0}", ex.ToString());
                    messageObjListError.Severity = "Error";
                    if (jobDefinition.MessageCollection != null) {
                        jobDefinition.MessageCollection.Add(messageObjListError);
                    }

                }
                s.Done();

                return true;

            }
        }

        public void EndJob(IJobDefinition jobDefinition) {

            using (TraceScope s = new TraceScope(ReportsOPCodes.PrintManagerCommon, "EndJob")) {

                // The general component finishes first. After that, the job type and the settings
                // captured in StartJob are restored, so a following job starts from the state
                // before this one. m_PMSettings is null if StartJob was never called.
                m_ManagerPC.EndJob(jobDefinition);
                
                (jobDefinition as Torderel.Irw.SystemComponents.Reports.Kernel.JobDefinition).Job = JobTypes.Fax;

                m_ManagerPC.Settings.CopyFrom(m_PMSettings);
                s.Done();
            }
        }

        public bool StartOriginalDuplicate(IJobDefinition jobDefinition, int count) {

            using (TraceScope s = new TraceScope(ReportsOPCodes.PrintManagerCommon, "StartOriginalDuplicate")) {
                
                s.Done();

                return m_ManagerPC.StartOriginalDuplicate(jobDefinition, count);

            }
        }


        public void EndOriginalDuplicate(IJobDefinition jobDefinition, int count) {
            using (TraceScope s = new TraceScope(ReportsOPCodes.PrintManagerCommon, "EndOriginalDuplicate")) {
                m_ManagerPC.EndOriginalDuplicate(jobDefinition, count);
                s.Done();
            }
        }


        public bool StartPackage(IJobDefinition jobDefinition) {
            using (TraceScope s = new TraceScope(ReportsOPCodes.PrintManagerCommon, "StartPackage")) {

                // Print jobs are not kept together for faxes, so each package goes out as its own
                // job.
                this.Settings.DruckAuftraegeZusammmenhalten = false;

                // The document is named after the same FaxDebitor value that SetFaxnr uses as the
                // registry value name. An empty value leaves the name unchanged.
                string faxDebitor = (string)(jobDefinition.Variablen["FaxDebitor"] as String);
                if (!string.IsNullOrEmpty(faxDebitor)) {
                    // GetDoc may return null, for example when no document belongs to this node.
                    // In that case the package starts without renaming.
                    IOlePrintDoc outdoc = m_ManagerPC.GetDoc(jobDefinition.Node.CreateNavigator());
                    if (outdoc != null) {
                        outdoc.SetName(faxDebitor);
                    }
                }

                s.Done();
                // Only the renaming and the setting above are fax-specific. Everything else in the
                // package is handled by the general component.
                return m_ManagerPC.StartPackage(jobDefinition);
            }
        }

        public void EndPackage(IJobDefinition jobDefinition) {
            using (TraceScope s = new TraceScope(ReportsOPCodes.PrintManagerCommon, "EndPackage")) {
                m_ManagerPC.EndPackage(jobDefinition);
                s.Done();
            }
        }

        public bool StartReport(IJobDefinition jobDefinition) {

            using (TraceScope s = new TraceScope(ReportsOPCodes.PrintManagerCommon, "StartReport")) {
                s.Done();
                return m_ManagerPC.StartReport(jobDefinition);
            }
        }

        public bool EndReport(IJobDefinition jobDefinition) {
            using (TraceScope s = new TraceScope(ReportsOPCodes.PrintManagerCommon, "EndReport")) {
                bool b = m_ManagerPC.EndReport(jobDefinition);
                s.Done();
                return b;
            }
        }

        /// <summary>
        /// Ermöglicht dem Aufrufer, den im Augenblick laufenden Druckvorgang zu beenden.
        /// </summary>
        /// <param name="jobDefinition">Der definierte Job</param>
        public void Abort(IJobDefinition jobDefinition) {

            using (TraceScope s = new TraceScope(ReportsOPCodes.PrintManagerCommon, "EndReport")) {
                s.Done();
                m_ManagerPC.Abort(jobDefinition);
            }
        }


        /// <summary>
        /// Hinzufügen eines neuen FileOutputUnit
        /// </summary>
        /// <param name="jobDefinition">der Auftrag der diese Anforderung stellt</param>
        /// <param name="fullFileName">der Dateiname und Ablageort</param>
        /// <param name="printerName">der Name des Druckers der diese Datei erzeugt hat</param>
        public void AddFileOutputUnit(IJobDefinition jobDefinition, string fullFileName, string printerName) {
            using (TraceScope s = new TraceScope(ReportsOPCodes.PrintManagerCommon, "AddFileOutputUnit")) {
                s.Done();
                m_ManagerPC.AddFileOutputUnit(jobDefinition, fullFileName, printerName);
            }
        }


        /// <summary>
        /// Setzen des Anzeigeflags fuer den DateiDialog.
        /// Ermoeglicht den Druck ohne den DateiDialog anzuzeigen.
        /// </summary>
        /// <param name="showFileDialog">bool</param>
        public void SetExportFileDialogShow(bool showFileDialog, IWin32Window activWindow) {
        }

        /// <summary>
        /// Start eines Modalen Dialoges in dem die Druckereinstellungen verändert werden können.
        /// Ob eine Veraenderung moeglich ist haengt davon ab, ob der Administrationsschalter gedrueckt ist
        /// und der aktuell eingestellte Druckertreiber für einen solchen Dialog geeignet ist.
        /// </summary>
        /// <param name="permanent">legt fest ob die Änderung nur für diesen Auftrag oder permanent gitl.</param>
        /// <returns>
        /// true: wenn nicht gueltige Daten im Dialog eingegeben wurden.
        /// Zum Beispiel: Nach aussen gefuertes Papierfach im Currymodus.
        /// Somit kann sofort mit der Fehlerueberpruefung fortgefahren werden, und eventuell ein weiterer Start erfolgen.
        /// false: wenn die Eingaben oder der Dialog abgelehnt wurden oder ein Schwerer Fehler aufgetreten ist
        /// </returns>
        public bool ShowProperties(bool permanent) {

            using (TraceScope s = new TraceScope(ReportsOPCodes.PrintManagerCommon, "ShowProperties")) {
                s.Done();
                return m_ManagerPC.ShowProperties(permanent);
            }
        }

        /// <summary>
        /// Hinzufügen des Dokuments, welches den übergebenen Report enthaelt, zur Liste der zu druckenden Dokumente.
        /// </summary>
        /// <param name="navReport">Position im Prozessbaum des Reportkopfs, der für die Analyse der report. benötigt wird.</param>
        public object AddDoc(XPathNavigator navReport) {

            using (TraceScope s = new TraceScope(ReportsOPCodes.PrintManagerCommon, "AddDoc")) {
                s.Done();
                return m_ManagerPC.AddDoc(navReport);
            }
        }

        public void MoveDoc(XPathNavigator navReport, int offSet) {
        }

        /// <summary>
        /// Behandeln eines Sonderausdrucks, der seinen Namen und Dokumenttyp übergibt, zur Liste der zu druckenden Dokumente.
        /// </summary>
        public void AddDoc(string reportName, string DocTypeDruckService) {
        }

        /// <summary>
        /// Aktualisiert die Dokumentinformationen des gelieferten Dokuments gegenüber dem Druckservice.
        /// Wird benötigt wenn die Sortierung auf einem Varianten-Druckertreiber geändert und der Name des Dokumentes geändert wird.
        /// </summary>
        /// <param name="navReport">Position im Prozessbaum des Reportkopfs, der für die Analyse der report. benötigt wird.</param>
        ///  <returns>Object</returns>
        public object RefreshDoc(XPathNavigator navReport) {

            using (TraceScope s = new TraceScope(ReportsOPCodes.PrintManagerCommon, "RefreshDoc")) {
                s.Done();
                return m_ManagerPC.RefreshDoc(navReport);
            }
        }

        /// <summary>
        /// Liefert die erweiterten Informationen zu eine Report
        /// </summary>
        /// <param name="navReport">Position im Prozessbaum des Reportkopfs, der für die Analyse der report. benötigt wird.</param>
        /// <returns>IPrintDocument.IPrintDocument</returns>
        public IPrintDocument GetDocInformation(XPathNavigator navReport) {

            using (TraceScope s = new TraceScope(ReportsOPCodes.PrintManagerCommon, "GetDocInformation")) {

                // A node without a RuntimeGUID attribute is taken as a parent, and the navigator
                // moves to its first child. This moves the caller's navigator too, since the same
                // instance is passed on.
                string rguid = navReport.GetAttribute("RuntimeGUID", "");
                if (string.IsNullOrEmpty(rguid))
                    navReport.MoveToFirstChild();

                s.Done();
                return m_ManagerPC.GetDocInformation(navReport);
            }
        }


        /// <summary>
        /// Liefert die erweiterten Informationen zu eine Report
        /// </summary>
        /// <param name="navReport">Position im Prozessbaum des Reportkopfs, der für die Analyse der report. benötigt wird.</param>
        /// <returns>IPrintDocument.IPrintDocument</returns>
        public IPrintDocument GetDocInformationAndClone(XPathNavigator navReport) {

            using (TraceScope s = new TraceScope(ReportsOPCodes.PrintManagerCommon, "GetDocInformationAndClone")) {
                s.Done();
                return m_ManagerPC.GetDocInformationAndClone(navReport);
            }
        }


        /// <summary>
        /// Liefert die erweiterten Attribute zu einem Report in einem String zurück
        /// </summary>
        /// <param name="navReport">der Report für den die Daten ermittelt werden sollen</param>
        /// <returns>die Attribute als String</returns>
        public string GetAllExtAttributes(XPathNavigator navReport) {

            using (TraceScope s = new TraceScope(ReportsOPCodes.PrintManagerCommon, "GetAllExtAttributes")) {
                s.Done();
                return m_ManagerPC.GetAllExtAttributes(navReport);
            }
        }


        /// <summary>
        /// Ist das Tool installiert oder nicht.
        /// </summary>
        /// <param name="jobTyp">DruckAuftrag, Klassische PDF-Erzeugung, interaktive PDF-Erzeugung, Fax, Registerfax</param>
        /// <returns>Existiert das Tool auf der lokalen Maschine, bzw. ist es lizensiert</returns>
        public bool IsToolInstalled(JobTypes jobTyp) {

            using (TraceScope s = new TraceScope(ReportsOPCodes.PrintManagerCommon, "IsToolInstalled")) {
                s.Done();
                return m_ManagerPC.IsToolInstalled(jobTyp);
            }
        }


        /// <summary>
        /// Entfernen des Dokuments, welches den übergebenen Report enthält, aus der Liste der zu druckenden Dokumente.
        /// </summary>
        /// <param name="navReport">Position im Prozessbaum des Reportkopfs, der für die Analyse der report. benötigt wird.</param>
        public void RemoveDoc(XPathNavigator navReport) {

            using (TraceScope s = new TraceScope(ReportsOPCodes.PrintManagerCommon, "RemoveDoc")) {
                s.Done();
                m_ManagerPC.RemoveDoc(navReport);
            }
        }


        /// <summary>
        /// Entfernen aller Dokument aus dem Print Job.
        /// </summary>
        public void RemoveAllDocs() {

            using (TraceScope s = new TraceScope(ReportsOPCodes.PrintManagerCommon, "RemoveAllDocs")) {
                s.Done();
                m_ManagerPC.RemoveAllDocs();
            }
        }


        /// <summary>
        /// Liefert den aktuell eingestellten Drucker bzw. das aktuell eingestellte Fax zurück.
        /// </summary>
        public object CurrentPrinter {
            get { return m_ManagerPC.CurrentPrinter; }
        }


        /// <summary>
        /// Liefert den aktuell eingestellten Druckernamen
        /// </summary>
        public String CurrentPrinterName {
            get { return m_ManagerPC.CurrentPrinterName; }
        }


        /// <summary>
        /// Ist der PDF-Printmanager installiert.
        /// Für die Installation muß das PDFIntegration.TorderelPDFViewer.dll vorhanden sein.
        /// </summary>
        /// <returns>true: wenn die Datei vorhanden ist. false: wenn die Datei nicht vorhanden ist.</returns>
        public bool PdfInstalled() {

            using (TraceScope s = new TraceScope(ReportsOPCodes.PrintManagerCommon, "PdfInstalled")) {
                s.Done();
                return m_ManagerPC.PdfInstalled();
            }
        }


        /// <summary>
        /// Liefert den Namen des aktuell eingestellten PDF-Parametersatzes für den 
        /// klassischen Ausgabeweg zurück.
        /// </summary>
        public string PdfParamSetName {
            get { return m_ManagerPC.PdfParamSetName; }
        }

        /// <summary>
        /// Übergeben des aktiven Fensters (z.B. des Dialogs der den Ausdruck gestartet
        /// hat), da sonst die Standardnachrichten zum Druck etc. auftauchen, und damit
        /// der FileDialog für den PDF Ausdruck in den Hintergrund rutscht bzw. unfokusiert
        /// ist. Das Property hat nur eine Bedeutung für den PDF Printmanager.
        /// </summary>
        public IWin32Window ActivWindowForExportFileDialog {
            get { return m_ManagerPC.ActivWindowForExportFileDialog; }
            set { m_ManagerPC.ActivWindowForExportFileDialog = value; }
        }

        /// <summary>
        /// These are the general component's own settings object, not a copy, so changes made here
        /// in StartJob are seen by it directly.
        /// </summary>
        public PrintManagerSettings Settings {
            get { return m_ManagerPC.Settings; }
        }

        /// <summary>
        /// GarbageCollector
        /// </summary>
        public void Dispose() {

            using (TraceScope s = new TraceScope(ReportsOPCodes.PrintManagerCommon, "Dispose")) {
                s.Done();

                // Setting the field to null after disposing makes a second call do nothing.
                // Members that forward to m_ManagerPC throw afterwards.
                if (m_ManagerPC != null)
                    m_ManagerPC.Dispose();

                m_ManagerPC = null;
            }
        }


        private void InitializeComponents() {

        }

        /// <summary>
        /// 
        /// Start der "LoopModus"-Umschaltung
        ///
        /// Umschaltung der MessageCollections
        /// </summary>

        public void StartLoop(IJobDefinition jobDefinition) {

            using (TraceScope s = new TraceScope(ReportsOPCodes.PrintManagerCommon, "StartLoop")) {
                s.Done();
                m_ManagerPC.StartLoop(jobDefinition);
            }
        }

        /// <summary>
        /// Ende der "LoopModus"-Umschaltung
        ///
        /// Umschaltung der MessageCollections
        /// </summary>

        public void EndLoop(IJobDefinition jobDefinition) {

            using (TraceScope s = new TraceScope(ReportsOPCodes.PrintManagerCommon, "EndLoop")) {
                s.Done();
                m_ManagerPC.EndLoop(jobDefinition);
            }
        }

        /// <summary>
        /// Erstellt ein Property für die LoopModusMessageCollections
        /// </summary>
        public IMessageCollection MessageCollectionLoop {
            get { return m_ManagerPC.MessageCollectionLoop; }
            set { m_ManagerPC.MessageCollectionLoop = value; }
        }

        /// <summary>
        /// Erstellt ein Property für die LoopModus- CommonMessageCollections 
        /// </summary>
        public IMessageCollection CommonMessageCollectionLoop {
            get { return m_ManagerPC.CommonMessageCollectionLoop; }
            set { m_ManagerPC.CommonMessageCollectionLoop = value; }
        }

        /// <summary>
        /// Liefert den aktuell eingestellten LoopModus
        /// </summary>
        public bool IsLoopModus {
            get { return m_ManagerPC.IsLoopModus; }
            set { m_ManagerPC.IsLoopModus = value; }
        }

        #endregion
    }
}
