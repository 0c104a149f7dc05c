using System;
using System.IO;
using System.Xml.XPath;
using System.Diagnostics;
using Torderel.Irw.Kernel;
using Torderel.Irw.SystemComponents.Reports.Kernel;
using Torderel.Irw.SystemComponents.Reports.Interface;
using Torderel.Framework.WorkItemModel;
using Torderel.Framework.Messages;
using Torderel.Framework.ServiceModel;
using Torderel.Framework.PresentationModel.Workspaces;
using Torderel.Framework.PresentationModel.SmartParts;
using Torderel.Framework.Diagnostics;
using Torderel.Framework.Diagnostics.RealTimeTracing;
using ReportsOPCode = Torderel.Irw.SystemComponents.Reports.ReportsOPCodes;
using Torderel.Irw.SystemComponents.AppFrame.Interface;

namespace Torderel.Irw.SystemComponents.Reports.PrintManager
{
    /// <summary>
    /// Printmanager für Belegverwaltung
    /// </summary>
    [IrwTypeCatalogEntry("Torderel.Irw.SystemComponents.Reports.Interface.PrintManagerType.Belegverwaltung")]
    public class PrintManagerBelegverwaltung : IPrintManager, IDisposable
    {
        #region private fields
        /// <summary>
        /// Almost every member delegates to this base manager. It must be set through ManagerBase
        /// before use.
        /// </summary>
        private PrintManagerPC m_ManagerPC = null;
        private string m_Program;
        private Boolean m_First;
        private ISpecificEnvironmentService m_EnvironmentService = null;
        private PrintManagerSettings m_SaveSettings = null;
        #endregion
        #region constructor
        /// <summary>
        /// constructor
        /// </summary>
        /// <param name="environmentService"></param>
        public PrintManagerBelegverwaltung([ServiceDependency] ISpecificEnvironmentService environmentService)
        {
            m_EnvironmentService = environmentService;
        }
        #endregion
        #region IPrintManager Member

        /// <summary>
        /// setzet/ ruft den Basispersistence
        /// PrintManagerBelegverwaltung und PrintManagerPC werden in einer Instanz eingesetzt
        /// </summary>
        public IPrintManager ManagerBase
        {
            get
            {
                return m_ManagerPC;
            }
            set
            {
                // Only a PrintManagerPC is kept. Any other IPrintManager becomes null, and every
                // delegating member then fails.
                m_ManagerPC = value as PrintManagerPC;
            }
        }
        /// <summary>
        /// Starten des Printmanagers
        /// </summary>
        /// <returns></returns>
        public bool StartManager()
        {
            // StartManager also resets the first-report flag, so the e-mail dialog is shown again
            // for the next run.
            m_First = true;
            string path = m_EnvironmentService.GetProgPath("K0000183");
            path = Path.Combine(path, "TORDEREL.BEDI.FileTransfer.exe");
            // Without the transfer tool, the manager cannot start. EndReport relies on m_Program
            // being set here.
            if (File.Exists(path))
            {
                m_Program = path;
                return true;
            }
            else
            {
                return false;
            }
        }
        /// <summary>
        /// Beenden des Printmanagers
        /// </summary>
        public void EndManager()
        {
        }
        /// <summary>
        /// Starten des Jobs
        /// </summary>
        /// <param name="jobDefinition"></param>
        /// <returns></returns>
        public bool StartJob(IJobDefinition jobDefinition)
        {
            m_First = true;
            ((JobDefinition)jobDefinition).Job = JobTypes.Export_PDF;
            // The settings are copied before any change, so EndJob can restore them.
            // BuildLogicExportFilename is switched off for this job type only.
            this.m_SaveSettings = this.m_ManagerPC.Settings.Clone() as PrintManagerSettings;
            this.m_ManagerPC.Settings.BuildLogicExportFilename = false;
            return this.m_ManagerPC.StartJob(jobDefinition);
        }
        /// <summary>
        /// Beenden eines Jobs
        /// </summary>
        /// <param name="jobDefinition"></param>
        /// <returns></returns>
        public void EndJob(IJobDefinition jobDefinition)
        {
            ((JobDefinition)jobDefinition).Job = JobTypes.PassTo_Belegverwaltung;
            this.m_ManagerPC.EndJob(jobDefinition);
            // This restores the settings copied in StartJob. It assumes StartJob ran first on this
            // instance, because otherwise the copy is null.
            this.m_ManagerPC.Settings.CopyFrom(this.m_SaveSettings);
        }
        /// <summary>
        /// Hinzufuegen eines Auswertung
        /// </summary>
        /// <param name="reportName"> Name und GUID vom Report</param>
        /// <param name="DocTypeDruckService"> DocType</param>
        /// <returns></returns>
        public void AddDoc(string reportName, string DocTypeDruckService)
        {
        }
        /// <summary>
        /// Hinzufuegen eines Auswertung
        /// </summary>
        /// <param name="navReport"></param>
        /// <returns></returns>
        public Object AddDoc(XPathNavigator navReport)
        {
            return m_ManagerPC.AddDoc(navReport);
        }
        /// <summary>
        /// Verschiebt einen Bericht in der Liste um den offSet(kann negativ sein,0 und positiv sein)
        /// </summary>
        /// <param name="navReport"></param>
        /// <param name="offSet"></param>
        public void MoveDoc(XPathNavigator navReport, Int32 offSet)
        {
        }
        /// <summary>
        /// Holt die CurrentPrinter
        /// </summary>
        public object CurrentPrinter
        {
            get { return m_ManagerPC.CurrentPrinter; }
        }
        /// <summary>
        /// Holt den CurrentPrinterName
        /// </summary>
        public string CurrentPrinterName
        {
            get { return this.m_ManagerPC.CurrentPrinterName; }
        }
        /// <summary>
        /// Start der Original/Duplikat Auswertung
        /// </summary>
        /// <param name="jobDefinition"></param>
        /// <param name="count"></param>
        public bool StartOriginalDuplicate(IJobDefinition jobDefinition, int count)
        {
            // Each original/duplicate run asks for the e-mail address again on its first report.
            this.m_First = true;
            return this.m_ManagerPC.StartOriginalDuplicate(jobDefinition, count);
        }
        /// <summary>
        /// Ende der Original/Duplikat Auswertung
        /// </summary>
        /// <param name="jobDefinition"></param>
        /// <param name="count"></param>
        public void EndOriginalDuplicate(IJobDefinition jobDefinition, int count)
        {
            this.m_ManagerPC.EndOriginalDuplicate(jobDefinition, count);
        }
        /// <summary>
        /// Small one(StartPackage) die einzelnen Reports im Paket werden nicht mehr im UI erzeugt, nur bei Einzelexport
        /// </summary>
        /// <param name="jobDefinition"></param>
        /// <returns>true wenn weitergemacht werden kann, false wenn abgebrochen wurde</returns>
        public bool StartPackage(IJobDefinition jobDefinition)
        {
            // The combined PDF document is switched off for packages, so each report in the
            // package gets its own PDF for the hand-over.
            this.m_ManagerPC.Settings.PDFExportGesamtDoku = 0;
            return this.m_ManagerPC.StartPackage(jobDefinition);
        }
        /// <summary>
        /// Small one(EndPackage) die einzelnen Reports im Paket werden nicht mehr im UI erzeugt, nur bei Einzelexport
        /// </summary>
        /// <param name="jobDefinition"></param>
        public void EndPackage(IJobDefinition jobDefinition)
        {
            this.m_ManagerPC.EndPackage(jobDefinition);
        }
        /// <summary>
        /// Start eines Reportes im Paket
        /// </summary>
        /// <param name="jobDefinition"></param>
        /// <returns>true wenn Report weiter geht sonst false</returns>
        public bool StartReport(IJobDefinition jobDefinition)
        {
            return this.m_ManagerPC.StartReport(jobDefinition);
        }
        /// <summary>
        /// Ende eines Reportes im Paket
        /// </summary>
        /// <param name="jobDefinition"></param>
        /// <returns>True wenn alles okay ist</returns>
        public bool EndReport(IJobDefinition jobDefinition)
        {
            // This throws if StartManager has not found the transfer tool.
            Guard.MemberNotNull(m_Program, "kein Programm hinterlegt");
            // The base manager finishes the report first, because that writes the PDF whose file
            // name is read afterwards.
            this.m_ManagerPC.EndReport(jobDefinition);
            // The return value tells the caller whether to go on with the next report.
            return this.CallBelegVerwaltung(jobDefinition);
        }
        /// <summary>
        /// erzeuge das XML-File Transfer-Elemente
        /// </summary>
        /// <param name="jobDefinition"></param>
        /// <param name="tempxmlname"></param>
        /// <param name="filename"></param>
        /// <param name="emailstr"></param>
        private void CreateXMLFile(IJobDefinition jobDefinition, string tempxmlname, string filename, string emailstr)
        {
            XPathNavigatorEx clone = jobDefinition.Node.CreateNavigator() as XPathNavigatorEx;
            clone.DocEx.Variablen = jobDefinition.Variablen;
            //- Data merging
            clone.AppendChild("<xi:include href=\"Common/bediFileTransfer\" xpointer=\"xpointer(./bediFileTransfer)\"/>");
            // If the include does not produce the node, the selections below fail. The finally
            // block skips the cleanup in that case.
            XPathNavigator HelpFolderNode = clone.SelectSingleNode("bediFileTransfer");
            try
            {
                // MAIL
                XPathNavigator nodeMail = HelpFolderNode.SelectSingleNode("documentList/kategorie/ordner/register/document/@email");
                // Each target attribute is set only if the template contains it. A missing
                // attribute is skipped silently.
                if (nodeMail != null)
                {
                    nodeMail.SetValue(emailstr);
                }
                // Datei
                XPathNavigator nodeDatei = HelpFolderNode.SelectSingleNode("documentList/kategorie/ordner/register/document/@filename");
                if (nodeDatei != null)
                {
                    nodeDatei.SetValue(filename);
                }

                string teilApplication = ((JobDefinition)jobDefinition).TeilAnwendung;
                // TeilAnwendung
                XPathNavigator nodeTeilAnw = HelpFolderNode.SelectSingleNode("documentList/kategorie/ordner/@name");
                if (nodeTeilAnw != null)
                {
                    nodeTeilAnw.SetValue(teilApplication);
                }

                // create XML-Temp-File
                XPathNavigator noHref = HelpFolderNode.Clone();
                if (noHref.MoveToAttribute("href", ""))
                {
                    noHref.DeleteSelf();
                }
                // Any existing file with this name is overwritten. The writer is disposed before
                // the tool starts, so the file is complete on disk.
                using (System.Xml.XmlWriter xw = System.Xml.XmlWriter.Create(tempxmlname))
                {
                    HelpFolderNode.WriteSubtree(xw);
                }
            }
            finally
            {
                // wieder aufräumen
                if (HelpFolderNode != null)
                {
                    // The merged node is removed even when writing fails, so the job definition
                    // does not collect one bediFileTransfer copy per report.
                    HelpFolderNode.DeleteSelf();
                }
            }
        }

        /// <summary>
        /// lade CallBelegVerwaltung falls ein Export als PDF vorhanden ist
        /// </summary>
        /// <param name="jobDefinition"></param>
        /// <returns>true wenn weitergemacht werden kann, false wenn abgebrochen wurde</returns>
        private bool CallBelegVerwaltung(IJobDefinition jobDefinition)
        {
            // The export node of the PDF engine holds the runtime file name written during export.
            // This relies on StartJob having set the job type to Export_PDF.
            XPathNavigator nav = jobDefinition.Node.CreateNavigator().SelectSingleNode("./Engines/Engine[contains(@JobType,'" + JobTypes.Export_PDF + "')]/Layout/Export");
            string filename = nav.GetAttribute("FileNameRunTime", "");
            // No PDF file means there is nothing to hand over. That counts as success, so the job
            // goes on without a dialog or a transfer.
            if (!File.Exists(filename))
            {
                return true;
            }
            bool success = false;

            //- Email für Daten-Import ermitteln
            string email = "";
            // The active top-level work item is preferred. The one stored in the job variables is
            // used only when no work item is active.
            WorkItemBase workItem = WorkItemBase.ActiveTopLevelWorkItem;
            if (workItem == null)
            {
                workItem = (WorkItemBase)jobDefinition.Variablen["Workitem"];
            }
            // The e-mail dialog appears only for the first report after StartManager, StartJob or
            // StartOriginalDuplicate. Later reports in the same job get an empty e-mail string.
            if (m_First)
            {
                using (new ComplexWaitingHider())
                {
                    // The flag is cleared before the dialog opens, so a failure while building or
                    // showing the dialog does not make the next report ask again.
                    m_First = false;
                    Guard.MemberNotNull(workItem, "no workitem defined");
                    IWorkspace ws = workItem.CreateSdiWorkspace();
                    ISmartPartManager SmartPartManager = workItem.Services.Get<ISmartPartManager>();
                    Guid guid = Guid.NewGuid();
                    // SmartPart SmartPartBelegverwEMail
                    ISmartPart SmartPartBelegverwEMail = SmartPartManager.AddNewSmartPart(guid.ToString(), "Torderel.Irw.SystemComponents.Reports.InternalShares.BelegverwEMailSmartPart", workItem);
                    var control = SmartPartBelegverwEMail.PlatformObject as System.Windows.Forms.Control;
                    if (control != null)
                    {
                        // The control's Tag carries the proposed address into the dialog and the
                        // entered address back out. If the smart part is not a Windows Forms
                        // control, the e-mail stays empty.
                        control.Tag = jobDefinition.Variablen["Email"];
                    }
                    // This call is expected to block until the dialog closes, because Tag is read
                    // right after it.
                    ws.Show(SmartPartBelegverwEMail);
                    if (control != null)
                    {
                        if (control.Tag != null)
                        {
                            email = control.Tag.ToString();
                        }
                    }
                }
            }
            string param = "";
            // Transfer Filename
            string tempxmlname = filename.Replace(".pdf", ".xml");
            CreateXMLFile(jobDefinition, tempxmlname, filename, email);
            // The arguments passed to the transfer tool are the Consult and Client variables
            // followed by the quoted PDF path. The PDF path is quoted so that a path containing
            // spaces stays one argument.
            param = String.Format("{0} {1} \"{2}\"", jobDefinition.Variablen["Consult"], jobDefinition.Variablen["Client"], filename, tempxmlname);
            try
            {
                Process myAWS = Process.Start(m_Program, param);
                // The call blocks until the transfer tool exits, so each report is handed over
                // before the next one starts. Only exit code 0 counts as success.
                myAWS.WaitForExit();
                success = myAWS.ExitCode == 0;
            }
            catch (Exception ex)
            {
                Helper.TraceError(ReportsOPCode.PrintManagerCommon, ex);
                IMessageObject item = jobDefinition.MessageManager.CreateMessageObject(String.Empty);
                item.Text = String.Format("Die Auswertung {0} kann nicht weitergegeben werden.\n\r\n\r Details: {1}", jobDefinition.Name, ex.ToString());
                item.Severity = "Error";
                if (jobDefinition.MessageCollection != null)
                {
                    jobDefinition.MessageCollection.Add(item);
                }
            }
            // Every failed hand-over, whether from a nonzero exit code or an exception, shows the
            // same stored message when a message manager exists.
            if (!success)
            {
                // IBasisMessageService
                if (jobDefinition.MessageManager != null)
                {
                    IMessageObject messageObjekt = jobDefinition.MessageManager.GetMessageObject("22017");
                    using (new ComplexWaitingHider())
                    {
                        jobDefinition.MessageManager.Show(messageObjekt);
                    }
                }
            }
            return success;
        }
        /// <summary>
        /// Abbrechen des Jobs
        /// </summary>
        /// <param name="jobDefinition"></param>
        public void Abort(IJobDefinition jobDefinition)
        {
            m_ManagerPC.Abort(jobDefinition);
        }
        /// <summary>
        /// Add ein FileOutputUnit (für "FileOutput")
        /// </summary>
        /// <param name="jobDefinition"></param>
        /// <param name="fullFileName"></param>
        /// <param name="printerName"></param>
        public void AddFileOutputUnit(IJobDefinition jobDefinition, string fullFileName, string printerName)
        {
            m_ManagerPC.AddFileOutputUnit(jobDefinition, fullFileName, printerName);
        }
        /// <summary>
        /// für Export: Einstellung ob `save as` Dialog angezeigt werden soll oder nicht
        /// </summary>
        /// <param name="showFileDialog"></param>
        /// <param name="activWindow"></param>
        public void SetExportFileDialogShow(bool showFileDialog, System.Windows.Forms.IWin32Window activWindow)
        {
        }
        /// <summary>
        /// alle Tupel mit der Id "PrintmanagerExt" als formatierterString
        /// </summary>
        /// <param name="navReport"></param>
        /// <returns></returns>
        public string GetAllExtAttributes(XPathNavigator navReport)
        {
            return m_ManagerPC.GetAllExtAttributes(navReport);
        }
        /// <summary>
        /// testet ob das angeforderte Tool (Jobtyp) auch installiert ist
        /// </summary>
        /// <param name="jobTyp"></param>
        /// <returns></returns>
        public bool IsToolInstalled(JobTypes jobTyp)
        {
            return m_ManagerPC.IsToolInstalled(jobTyp);
        }
        /// <summary>
        /// Druckauftragsdefinition aus XMLReport, ohne Cloning
        /// </summary>
        /// <param name="navReport"></param>
        /// <returns></returns>
        public IPrintDocument GetDocInformation(XPathNavigator navReport)
        {
            string runtimeGUID = navReport.GetAttribute("RuntimeGUID", "");
            // A navigator without RuntimeGUID is taken to point at a wrapper. It is moved to its
            // first child, which changes the caller's navigator position.
            if (String.IsNullOrEmpty(runtimeGUID))
            {
                navReport.MoveToFirstChild();
            }
            return m_ManagerPC.GetDocInformation(navReport);
        }
        /// <summary>
        /// Druckauftragsdefinition aus XMLReport, mit Cloning
        /// </summary>
        /// <param name="navReport"></param>
        /// <returns></returns>
        public IPrintDocument GetDocInformationAndClone(XPathNavigator navReport)
        {
            return m_ManagerPC.GetDocInformationAndClone(navReport);
        }
        /// <summary>
        /// RefreshDoc, holt die Information von IJobDefintion 
        /// </summary>
        /// <param name="navReport"></param>
        /// <returns></returns>
        public Object RefreshDoc(XPathNavigator navReport)
        {
            return m_ManagerPC.RefreshDoc(navReport);
        }
        /// <summary>
        /// Entfernen aller Druckaufträge aus dem Erzeuger
        /// </summary>
        public void RemoveAllDocs()
        {
            m_ManagerPC.RemoveAllDocs();
        }
        /// <summary>
        /// Entfernen eines Druckauftrages aus dem Erzeuger
        /// </summary>
        /// <param name="navReport"></param>
        public void RemoveDoc(XPathNavigator navReport)
        {
            m_ManagerPC.RemoveDoc(navReport);
        }
        /// <summary>
        /// zeige die Eileniste
        /// </summary>
        /// <param name="permanent">zeige Properties permanent an oder nach der Aktion</param>
        /// <returns>true ok, false cancel</returns>
        public bool ShowProperties(bool permanent)
        {
            return m_ManagerPC.ShowProperties(permanent);
        }
        /// <summary>
        /// PdfParamSetID für hardgecodete Prints
        /// </summary>
        public Int32 PdfParamSetID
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
        /// <summary>
        /// PdfParamSetName für hardgecodete Prints
        /// </summary>
        public string PdfParamSetName
        {
            get
            {
                return m_ManagerPC.PdfParamSetName;
            }
        }
        /// <summary>
        /// PdfInstalled für hardgecodete Prints
        /// </summary>
        public bool PdfInstalled()
        {
            return m_ManagerPC.PdfInstalled();
        }

        /// <summary>
        /// ActivWindowForExportFileDialog, für hardgecodete Prints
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
        /// <summary>
        /// Holt die Settings vom Printmanager
        /// </summary>
        public PrintManagerSettings Settings
        {
            get
            {
                return m_ManagerPC.Settings;
            }
        }

        #endregion
        #region IDisposable

        /// <summary>
        /// Dispos-Funktion
        /// </summary>
        public void Dispose()
        {
            // Disposing the wrapper also disposes the shared base manager. Calling Dispose twice
            // is harmless because the field is set to null.
            if (m_ManagerPC != null)
            {
                m_ManagerPC.Dispose();
            }
            m_ManagerPC = null;
        }

        #endregion

        #region Print Loop

        /// <summary>
        /// Start Druckschleife
        /// </summary>
        /// <param name="jobDefinition"></param>
        public void StartLoop(IJobDefinition jobDefinition)
        {
            m_ManagerPC.StartLoop(jobDefinition);
        }

        /// <summary>
        /// Ende Druckschleife
        /// </summary>
        /// <param name="jobDefinition"></param>
        public void EndLoop(IJobDefinition jobDefinition)
        {
            m_ManagerPC.EndLoop(jobDefinition);
        }

        /// <summary>
        /// MessageCollection für Druckschleife
        /// </summary>
        public IMessageCollection MessageCollectionLoop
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

        /// <summary>
        /// MessageCollection für Druckschleife-Common
        /// </summary>
        public IMessageCollection CommonMessageCollectionLoop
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


        /// <summary>
        /// Merker dass Loop aktiv ist
        /// </summary>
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


        #endregion
    }
}
