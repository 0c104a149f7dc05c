using System;
using System.Collections.Generic;
using System.IO;
using System.Windows.Forms;
using System.Xml.XPath;
using Torderel.Irw.Kernel;
using Torderel.Irw.SystemComponents.Reports.GlobalShares;
using Torderel.Irw.SystemComponents.Reports.Kernel;
using Torderel.Irw.SystemComponents.Reports.Interface;
using Torderel.Framework.WorkItemModel;
using Torderel.Framework.Messages;
using Torderel.Framework.PresentationModel;
using Torderel.Framework.PresentationModel.SmartParts;
using Torderel.Framework.Diagnostics;
using Torderel.PdfOnline;
using ReportsOPCode = Torderel.Irw.SystemComponents.Reports.ReportsOPCodes;

namespace Torderel.Irw.SystemComponents.Reports.PrintManager
{
    /// <summary>
    /// Printmanager für Auswertungspakete online (JobTypes.PassTo_PDFOnline, die Alternative zur Belegverwaltung in
    /// Fibu und Kost): exportiert die Auswertungen des Pakets als PDF, fragt am Ende des Jobs im PDF-Online-Dialog
    /// (WorkItemConstants.PdfOnlineDialogWorkitem) nach Empfänger, Antwortadresse, Betreff und Anschreiben und stellt
    /// die PDFs mit diesen Daten für den Mandanten online bereit.
    /// </summary>
    [IrwTypeCatalogEntry(PrintManagerType.PDFOnline)]
    public class PrintManagerPdfOnline : IPrintManager, IDisposable
    {
        #region private fields
        /// <summary>
        /// Almost every member delegates to this base manager. It must be set through ManagerBase
        /// before use.
        /// </summary>
        private PrintManagerPC m_ManagerPC = null;
        /// <summary>
        /// The PDFs exported in this job, in the order of the reports.
        /// </summary>
        private List<string> m_ReportFiles = new List<string>();
        private PrintManagerSettings m_SaveSettings = null;
        #endregion
        #region IPrintManager Member

        /// <summary>
        /// setzet/ ruft den Basispersistence
        /// PrintManagerPdfOnline und PrintManagerPC werden in einer Instanz eingesetzt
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
        /// Starten des Printmanagers. The online provision needs no program of its own; whether PDFs can be
        /// exported at all is the factory's tool check (IsToolInstalled(PassTo_PDFOnline)).
        /// </summary>
        /// <returns></returns>
        public bool StartManager()
        {
            m_ReportFiles.Clear();
            return true;
        }
        /// <summary>
        /// Beenden des Printmanagers
        /// </summary>
        public void EndManager()
        {
        }
        /// <summary>
        /// Starten des Jobs: the reports are exported as PDF.
        /// </summary>
        /// <param name="jobDefinition"></param>
        /// <returns></returns>
        public bool StartJob(IJobDefinition jobDefinition)
        {
            m_ReportFiles.Clear();
            ((JobDefinition)jobDefinition).Job = JobTypes.Export_PDF;
            // The settings are copied before any change, so EndJob can restore them.
            this.m_SaveSettings = this.m_ManagerPC.Settings.Clone() as PrintManagerSettings;
            this.m_ManagerPC.Settings.BuildLogicExportFilename = false;
            return this.m_ManagerPC.StartJob(jobDefinition);
        }
        /// <summary>
        /// Beenden eines Jobs: the PDFs of the job go online with the data the user confirms in the dialog.
        /// </summary>
        /// <param name="jobDefinition"></param>
        /// <returns></returns>
        public void EndJob(IJobDefinition jobDefinition)
        {
            ((JobDefinition)jobDefinition).Job = JobTypes.PassTo_PDFOnline;
            this.m_ManagerPC.EndJob(jobDefinition);
            this.m_ManagerPC.Settings.CopyFrom(this.m_SaveSettings);
            if (m_ReportFiles.Count > 0)
            {
                this.CallPdfOnline(jobDefinition);
            }
            m_ReportFiles.Clear();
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
        /// Start eines Pakets: each report of the package gets its own PDF for the online package.
        /// </summary>
        /// <param name="jobDefinition"></param>
        /// <returns>true wenn weitergemacht werden kann, false wenn abgebrochen wurde</returns>
        public bool StartPackage(IJobDefinition jobDefinition)
        {
            this.m_ManagerPC.Settings.PDFExportGesamtDoku = 0;
            return this.m_ManagerPC.StartPackage(jobDefinition);
        }
        /// <summary>
        /// Ende eines Pakets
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
        /// Ende eines Reportes im Paket: the base manager writes the PDF, whose file is kept for the package.
        /// </summary>
        /// <param name="jobDefinition"></param>
        /// <returns>True wenn alles okay ist</returns>
        public bool EndReport(IJobDefinition jobDefinition)
        {
            bool result = this.m_ManagerPC.EndReport(jobDefinition);
            XPathNavigator nav = jobDefinition.Node.CreateNavigator().SelectSingleNode("./Engines/Engine[contains(@JobType,'" + JobTypes.Export_PDF + "')]/Layout/Export");
            string filename = nav == null ? string.Empty : nav.GetAttribute("FileNameRunTime", "");
            if (result && File.Exists(filename) && !m_ReportFiles.Contains(filename))
            {
                m_ReportFiles.Add(filename);
            }
            return result;
        }

        /// <summary>
        /// Shows the PDF-online dialog for the package and hands its PDFs with the confirmed data (recipient, reply
        /// address, subject, letter, with or without notification) to the online provision. Cancelled, nothing
        /// goes online.
        /// </summary>
        /// <param name="jobDefinition"></param>
        private void CallPdfOnline(IJobDefinition jobDefinition)
        {
            WorkItemBase workItem = WorkItemBase.ActiveTopLevelWorkItem;
            if (workItem == null)
            {
                workItem = (WorkItemBase)jobDefinition.Variablen["Workitem"];
            }
            Guard.MemberNotNull(workItem, "no workitem defined");
            Context context = jobDefinition.Variablen["Context"] as Context ?? workItem.Context;
            // The package is the job's node (Reports or a single Report).
            string paket = jobDefinition.Node.CreateNavigator().GetAttribute("Name", "");
            if (string.IsNullOrEmpty(paket))
            {
                paket = jobDefinition.Name;
            }
            string mailDaten = null;
            using (new ComplexWaitingHider())
            {
                var dialog = (IPdfOnlineDialogWorkitem)workItem.Services.Get<IWorkItemManager>().GetWorkItem(workItem, WorkItemConstants.PdfOnlineDialogWorkitem);
                dialog.WorkItem = workItem;
                dialog.Fachbereich = jobDefinition.Application;
                dialog.Paketname = paket;
                dialog.Email = Convert.ToString(jobDefinition.Variablen["Email"]);
                dialog.Auswertungsliste = new List<string>(m_ReportFiles);
                // The dialog is modal: Run returns when it closed. Its view hands the confirmed data back through
                // its Tag (empty when cancelled).
                ((WorkItem)dialog).Run();
                foreach (KeyValuePair<string, ISmartPart> part in ((UIWorkItem)dialog).SmartParts)
                {
                    Control view = part.Value.PlatformObject as Control;
                    if (view != null && view.Tag != null)
                    {
                        mailDaten = view.Tag.ToString();
                    }
                }
                ((WorkItem)dialog).Terminate();
            }
            if (mailDaten == null)
            {
                return;
            }
            try
            {
                OnlineBereitstellung.Bereitstellen(context.Consult, context.Client, jobDefinition.Application, m_ReportFiles, mailDaten);
            }
            catch (Exception ex)
            {
                Helper.TraceError(ReportsOPCode.PrintManagerCommon, ex);
                if (jobDefinition.MessageManager != null)
                {
                    IMessageObject item = jobDefinition.MessageManager.CreateMessageObject(String.Empty);
                    item.Text = String.Format("Das Paket {0} kann nicht online bereitgestellt werden.\n\r\n\r Details: {1}", paket, ex.Message);
                    item.Severity = "Error";
                    using (new ComplexWaitingHider())
                    {
                        jobDefinition.MessageManager.Show(item);
                    }
                }
            }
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
