namespace Torderel.Irw.SystemComponents.Reports.PrintManager
{
	using System;
	using System.Windows.Forms;
	using System.Diagnostics;
	using System.IO;
	using System.Xml;
	using System.Xml.XPath;

	using Torderel.Framework.Diagnostics.RealTimeTracing;
	using Torderel.Framework.ServiceModel;
	using Torderel.Framework.Messages;
	using Torderel.Framework.Diagnostics;
	using Torderel.Irw.Kernel;

	using Torderel.Irw.SystemComponents.Reports.Interface;
	using System.Collections.Generic;
	using Torderel.Irw.SystemComponents.Reports.Kernel;
	using Torderel.Irw.SystemComponents.AppFrame.Interface;

	/// <summary>
	/// EMail-PrintManager. Auslesen der Variablen,Export als PDF und senden per E-Mail an den im Druckjob vorhandenen Adressaten
	/// </summary>
	[IrwTypeCatalogEntry(PrintManagerType.Email)]
	public class PrintManagerEmail : IPrintManager, IDisposable
	{
		#region Variables

		/// <summary>
		/// NetworkPrintManager (PDFtoPaper im Client).
		/// </summary>
		private PrintManagerPC m_ManagerPC = null;

		/// <summary>
		/// Pfad zur Anwendung AgsSilent
		/// </summary>
		private string m_Program;

		/// <summary>
		/// Report Nodes
		/// </summary>
		private List<string> m_ReportNodes = new List<string>();

		/// <summary>
		/// Umgebungswerte.
		/// </summary>
		private ISpecificEnvironmentService m_EnvironmentService = null;
		#endregion

		#region Konstructor
		/// <summary>
		/// Konstructor
		/// </summary>
		public PrintManagerEmail([ServiceDependency]ISpecificEnvironmentService environmentService)
		{
			m_EnvironmentService = environmentService;
		}
		#endregion // Konstructor

		#region IPrintManager ManagerBase
		/// <summary>
		/// m_ManagerPC
		/// </summary>
		public IPrintManager ManagerBase
		{
			get
			{
				return m_ManagerPC;
			}
			set
			{
				// Any manager that is not a PrintManagerPC yields null here, and every delegating
				// member then fails on use.
				m_ManagerPC = value as PrintManagerPC;
			}
		}
		#endregion // IPrintManager ManagerBase

		#region StartManager
		/// <summary>
		/// StartManager setzt das Programm AGS.
		/// </summary>
		/// <returns>Erfolg</returns>
		public bool StartManager()
		{
			// If the tool executable is missing, false is returned and m_Program stays null.
			// StartPackage then stops at its guard.
			string extern1Path = m_EnvironmentService.GetProgPath("B0002010");
			extern1Path = System.IO.Path.Combine(extern1Path, "Torderel.Ags.V2.AgsSilent.Exe");
			if (File.Exists(extern1Path))
			{
				m_Program = extern1Path;
				return true;
			}
			else
			{
				return false;
			}
		}
		#endregion // StartManager

		#region EndManager
		/// <summary>
		/// EndManager
		/// </summary>
		public void EndManager()
		{			
		}
		#endregion // EndManager

		#region Job
		#region StartJob
		/// <summary>
		/// StartJob setzt als Definition einen Export_PDF Job.
		/// </summary>
		/// <param name="jobDefinition">Jobdefinition</param>
		/// <returns>Erfolg</returns>
		public bool StartJob(IJobDefinition jobDefinition)
		{
            // Um im Pool das Print-Feature zu unterbinden, müssen wir hier austricksen,
            ((JobDefinition)jobDefinition).Job = JobTypes.Export_PDF;
			// The copy is taken before any setting changes, so EndJob can restore exactly the
			// values that were in force before this job.
			m_SaveSettings = m_ManagerPC.Settings.Clone() as PrintManagerSettings;
			// Only this job changes this setting. It is undone in EndJob through
			// CopyFrom(m_SaveSettings).
			Settings.BuildLogicExportFilename = false;
			return m_ManagerPC.StartJob(jobDefinition);
		}
		#endregion // StartJob

        private PrintManagerSettings m_SaveSettings;

		#region EndJob
		/// <summary>
		/// EndJob beendet im PDFManager ab.
		/// </summary>
		/// <param name="jobDefinition"></param>
		public void EndJob(IJobDefinition jobDefinition)
		{
			// This must run first, so the job-level PDF exists and carries FileNameRunTime before
			// AddReportFile reads it in mode 2.
			m_ManagerPC.EndJob(jobDefinition);
			//Speichern der ReportNodes zum Attachen zur E-Mail
			if (m_ManagerPC.Settings.PDFExportGesamtDoku == 2)
			{
				AddReportFile(jobDefinition);
			}
			
			// This sends every file collected during the job in one mail call. It must come before
			// the list is cleared.
			CallEmail(jobDefinition);

			// The list is cleared after every job, so files from one job never go out with the
			// next.
			m_ReportNodes.Clear();
			// Im Pool brauchen wir das hier zwar nicht aber vorsichtshalber setzen wir es so wieder wie es urprünglich gedacht war.
			// zumal die späeren Funktionen so oder so, wieder dem PassTo-Type auswerten
			((JobDefinition)jobDefinition).Job = JobTypes.PassTo_EMail;
			// Settings are restored last, after the mail call, so the export during this job still
			// uses the changed settings.
			m_ManagerPC.Settings.CopyFrom(m_SaveSettings);
		}
		#endregion //EndJob
		#endregion //Job

		#region Docs
		#region AddDoc
		/// <summary>
		/// AddDoc hat für E-Mail keine Funktion.
		/// </summary>
		/// <param name="reportName">Reportname</param>
		/// <param name="DocTypeDruckService">Doctype</param>
		public void AddDoc(string reportName, string DocTypeDruckService)
		{
		}
		/// <summary>
		/// AddDoc.
		/// </summary>
		/// <param name="navReport">navigator report</param>
		/// <returns>Ergebnis des PC-Managers</returns>
		public object AddDoc(XPathNavigator navReport)
		{
			return m_ManagerPC.AddDoc(navReport);
		}
		#endregion // AddDoc

		#region MoveDoc
		/// <summary>
		/// MoveDoc hat für E-Mail keine Funktion (für andere Manager).
		/// </summary>
		/// <param name="navReport">navigator report</param>		
		/// <param name="offSet">Position des Reportes</param>
		public void MoveDoc(XPathNavigator navReport, int offSet)
		{
		}
		#endregion // MoveDoc

		#region CurrentPrinter
		/// <summary>
		/// CurrentPrinter des PC-Managers.
		/// </summary>
		public object CurrentPrinter
		{
			get
			{
				return m_ManagerPC.CurrentPrinter;
			}
		}
		#endregion //CurrentPrinter

		#region CurrentPrinterName
		/// <summary>
		/// CurrentPrinterName des PC-Managers.
		/// </summary>
		public string CurrentPrinterName
		{
			get
			{
				return m_ManagerPC.CurrentPrinterName;
			}
		}
		#endregion //CurrentPrinterName

		#region StartOriginalDuplicate
		/// <summary>
		/// StartOriginalDuplicate des PC-Managers.
		/// </summary>
		/// <param name="jobDefinition">jobDefinition</param>
		/// <param name="count">count</param>		
		/// <returns>Erfolg</returns>
		public bool StartOriginalDuplicate(IJobDefinition jobDefinition, int count)
		{
			return m_ManagerPC.StartOriginalDuplicate(jobDefinition, count);
		}
		#endregion // StartOriginalDuplicate

		#region EndOriginalDuplicate
		/// <summary>
		/// EndOriginalDuplicate des PC-Managers.
		/// </summary>
		/// <param name="jobDefinition">jobDefinition</param>
		/// <param name="count">count</param>
		public void EndOriginalDuplicate(IJobDefinition jobDefinition, int count)
		{
			m_ManagerPC.EndOriginalDuplicate(jobDefinition, count);
		}
		#endregion // EndOriginalDuplicate

		#region StartPackage
		/// <summary>
		/// StartPackage.
		/// </summary>
		/// <param name="jobDefinition">jobDefinition</param>		
		/// <returns>
		/// In Loopmodus:
		///    true  = setze Report-Service PackageFromStart im Loop-Modus auf true; 
		///    false = interne Ausfuehrung zur Nachverarbeitung im Loop-Modus; wird in StepPDFReport-Package erkannt.
		/// Eigentliches StartPackag():
		///   true = Zielformat PDF-Dokument bereits erstellen
		///   false = für interne Methodenfolge sinnlos.
		/// </returns>
		public bool StartPackage(IJobDefinition jobDefinition)
		{
			// The guard makes sure StartManager found the tool before any package is exported.
			Guard.MemberNotNull(m_Program, "kein Programm hinterlegt");
			return m_ManagerPC.StartPackage(jobDefinition);
		}

		private void CreateTempFilename(XPathNavigatorEx navExport)
		{
		}
		#endregion // StartPackage

		#region EndPackage
		/// <summary>
		/// EndPackage.
		/// </summary>
		/// <param name="jobDefinition">jobDefinition</param>		
		public void EndPackage(IJobDefinition jobDefinition)
		{
			m_ManagerPC.EndPackage(jobDefinition);
			//Speichern der ReportNodes zum Attachen zur E-Mail
			if ((m_ManagerPC.Settings.PDFExportGesamtDoku == 1) && (m_ManagerPC.IsLowestLevel(jobDefinition)))
			{
				AddReportFile(jobDefinition);
			}
		}
		#endregion // EndPackage
		#endregion //Docs

		#region Report

		#region StartReport 
		/// <summary>
		/// StartReport des PC-Managers.
		/// </summary>
		/// <param name="jobDefinition">jobDefinition</param>
		public bool StartReport(IJobDefinition jobDefinition)
		{
			return m_ManagerPC.StartReport(jobDefinition);
		}
		#endregion // StartReport

		#region EndReport
		/// <summary>
		/// EndReport.
		/// </summary>
		/// <param name="jobDefinition">jobDefinition</param>
		/// <returns>Erfolg</returns>
		public bool EndReport(IJobDefinition jobDefinition)
		{
			// The address is checked only after a successful report end. An invalid address turns
			// the result to false.
			bool result = m_ManagerPC.EndReport(jobDefinition);
			if (result)
			{
				//Speichern der ReportNodes zum Attachen zur E-Mail
				if (m_ManagerPC.Settings.PDFExportGesamtDoku == 0)
				{
					AddReportFile(jobDefinition);
				}
				
				result = SetEmail(jobDefinition);
			}
			return result;
		}

		private void AddReportFile(IJobDefinition jobDefinition)
		{
			XPathNavigatorEx nav = (XPathNavigatorEx)jobDefinition.Node.CreateNavigator();
			nav = ReportNaviUtil.GetFirstExportNode( nav, JobTypes.Export_PDF);
			XPathNavigator filena = null;
			if (nav != null)
			{
				filena = nav.SelectSingleNode("@FileNameRunTime");
			}
			if (filena != null)
			{
				m_ReportNodes.Add(filena.Value);
			}
		}


		/// <summary>
		/// Erstellen der XML-Datei für den AGS-Call
		/// </summary>
		/// <param name="jobDefinition">jobDefinition</param>
		private bool CreateXMLFile(IJobDefinition jobDefinition, string tempxmlname)
		{
			// An aborted job, or one that produced no file, gets no XML file. CallEmail then
			// starts no process and shows no message.
			if (m_ManagerPC.isAborted == true || m_ReportNodes.Count == 0)
			{
				return false;
			}

			XPathNavigatorEx nav = jobDefinition.Node.CreateNavigator() as XPathNavigatorEx;

			XPathNavigatorEx navAGS = nav.DocEx.ReportServer.GetReportNavigable("Common", "AGS_Email").CreateNavigator() as XPathNavigatorEx;
			navAGS.DocEx.Variablen = (jobDefinition.Variablen as BaseVariablen).CloneHierarchically();
			XPathNavigator agstempl = navAGS.SelectSingleNode("/job-list/templates");
			// The reference counter starts at 1 and advances for every collected name, even when
			// DoOneReport skips a missing file. With three names and the second file missing, the
			// refs are 1 and 3.
			int counter = 1;
			foreach (string filename in m_ReportNodes)
			{
				DoOneReport(filename, navAGS, agstempl, counter);
				counter++;
			}
			// The templates node is only the source for the copies. It is removed so it does not
			// end up in the written job file.
			agstempl.DeleteSelf();
			// The address is checked again because the variables may have been cleared since
			// EndReport. An invalid address stops the mail before any file is written.
			if (SetEmail(jobDefinition) == false)
			{
				return false;
			}
			// Nonsilent defaults to "true" when it is not set.
			if (String.IsNullOrEmpty((string)jobDefinition.Variablen.Get("Nonsilent")))
			{
				jobDefinition.Variablen["Nonsilent"] = "true";
			}
			XmlWriter writer = System.Xml.XmlWriter.Create(tempxmlname);
			try
			{
				navAGS.WriteSubtree(writer);
			}
			finally
			{
				// The writer is disposed even when WriteSubtree throws, so the temp file is not
				// left locked.
				writer.Dispose();
			}
			// The mail variables are cleared after writing, so a later report in the same job does
			// not reuse this recipient, subject or body.
			EmptyEmailVariablen(jobDefinition);

			return true;
		}

		/// <summary>
		/// Variablen für email besetzen; falls diese fehlen, aus der globalen Variable besetzen ("Email2")
		/// </summary>
		/// <param name="jobDefinition">jobDefinition</param>
		private bool SetEmail(IJobDefinition jobDefinition)
		{
			bool result = true;
			// Email2 takes precedence. Email is only the fallback when Email2 is null or empty.
			string sendEmail = (string)jobDefinition.Variablen.Get("Email2");
			if (String.IsNullOrEmpty(sendEmail))
			{
				jobDefinition.Variablen["Email2"] = jobDefinition.Variablen.Get("Email");
			}
			
			// An empty address passes and returns true. Only a non-empty address that fails the
			// syntax check is rejected.
			if (String.IsNullOrEmpty( (string)jobDefinition.Variablen.Get("Email2")) == false && Helper.CheckEmailSyntax((string)jobDefinition.Variablen.Get("Email2")) == false)
			{
				// The message is shown only when a work item with a message manager is present.
				// Clearing and the false result happen either way.
				WorkItemBase workitem = (WorkItemBase)jobDefinition.Variablen.Get("Workitem");
				// workitem kann null sein, falls z.B. aus dem internen Leseclient db-client-job zum PDFPrintserver gesendet wurde.
				if (workitem != null && workitem.MessageManager != null)
				{
					IMessageCollection msgCol = workitem.MessageManager.CreateMessageCollection();
					IMessageObject msgObj = workitem.MessageManager.GetMessageObject("Torderel.Irw.Basis.22310");
					msgCol.Add(msgObj);
					workitem.MessageManager.Show(msgCol);

				}
					
				EmptyEmailVariablen(jobDefinition);

				result = false;
			}
			return result;
		}
		
		
		/// <summary>
		/// Setzt die E-Mail-Variablen zurück.
		/// </summary>
		/// <param name="jobDefinition"></param>
		private void EmptyEmailVariablen(IJobDefinition jobDefinition)
		{
			// Only non-empty values are overwritten, so variables that were never set are not
			// created here.
			if (String.IsNullOrEmpty((string)jobDefinition.Variablen.Get("Email2")) == false)
			{
				jobDefinition.Variablen["Email2"] = String.Empty;
			}
			if (String.IsNullOrEmpty((string)jobDefinition.Variablen.Get("Subject")) == false)
			{
				jobDefinition.Variablen["Subject"] = String.Empty;
			}
			if (String.IsNullOrEmpty((string)jobDefinition.Variablen.Get("Body")) == false)
			{
				jobDefinition.Variablen["Body"] = String.Empty;
			}
			if (String.IsNullOrEmpty((string)jobDefinition.Variablen.Get("Signature")) == false)
			{
				jobDefinition.Variablen["Signature"] = String.Empty;
			}
			if (String.IsNullOrEmpty((string)jobDefinition.Variablen.Get("Nonsilent")) == false)
			{
				// Nonsilent is reset to "true", not emptied, which matches the default set in
				// CreateXMLFile.
				jobDefinition.Variablen["Nonsilent"] = "true";
			}
		}

		/// <summary>
		/// Fügt Dok xml (aus Template-Report) und Attachment xml (aus Template-Report) in die von Ags zu sendende XML-Datei ein.
		/// </summary>
		/// <param name="filename">PDF-Datei</param>
		/// <param name="agsemail">Gesamte Ags-Node</param>
		/// <param name="agstempl">AGS-Templates Node</param>
		/// <param name="counter">Dokument-Referenz</param>
		private void DoOneReport(string filename, XPathNavigatorEx agsemail, XPathNavigator agstempl, int counter)
		{
			// Names that are empty or point to missing files are skipped silently, with no entry
			// in documents or attachments.
			if ( !String.IsNullOrEmpty(filename) && File.Exists(filename))
			{
				XPathNavigator agsdoc = agsemail.SelectSingleNode("/job-list/documents");
				XPathNavigator agsatt = agsemail.SelectSingleNode("/job-list/jobs/EMail/attachments");

				XPathNavigator donode = agstempl.SelectSingleNode("doc");
				XPathNavigator agsnode = agstempl.SelectSingleNode("file");

				// The AGS variables are set to this file before the template nodes are appended.
				agsemail.DocEx.Variablen["AGS.FilePath"] = filename;
				agsemail.DocEx.Variablen["AGS.FileName"] = Path.GetFileName(filename);
				agsemail.DocEx.Variablen["AGS.ref"] = counter;

				// The templates are copied through OuterXml, so they stay unchanged for the next
				// file.
				agsdoc.AppendChild(XmlReader.Create(new StringReader(donode.OuterXml)));
				agsatt.AppendChild(XmlReader.Create(new StringReader(agsnode.OuterXml)));
			}
		}

		/// <summary>
		/// Call Ags-Presenter als Process. Symbol direkt beim Start einblenden.
		/// </summary>
		/// <param name="jobDefinition">Informationen über den zu druckenden Job.</param>
		/// <returns>Erfolg</returns>
		private bool CallEmail(IJobDefinition jobDefinition)
		{
			bool result = false;
			using (TraceScope traceScope = new TraceScope(ReportsOPCodes.PrintManagerCommon, "CallEmail", new int[0]))
			{
				// The XML file name is created before CreateXMLFile, which writes the job into it.
				string tempxmlname = ReportTempFiles.CreateTempFileExtention(".xml", true).FullName;

				string templog = "";
				if (CreateXMLFile(jobDefinition, tempxmlname))
				{
					try
					{
						bool wait = false;
						// AgsWait is compared without regard to case. Any other value starts the
						// tool without waiting.
						if (String.IsNullOrEmpty((string)jobDefinition.Variablen.Get("AgsWait")) == false && jobDefinition.Variablen.Get("AgsWait").ToString().ToLower() == "true")
						{
							wait = true;
							templog = ReportTempFiles.CreateTempFileExtention(".xml", true).FullName;
						}
						ProcessStartInfo tempInfo = new ProcessStartInfo();
						tempInfo.UseShellExecute = false;
						if (wait == true)
						{
							// In wait mode the log file path is passed as a second quoted
							// argument. Otherwise templog is empty and only the quoted XML path is
							// passed.
							tempInfo.Arguments = "\"" + tempxmlname + "\" \"" + templog + "\"";
						}
						else
						{
							tempInfo.Arguments = "\"" + tempxmlname + "\"" + templog;
						}

						tempInfo.FileName = m_Program;
						tempInfo.WindowStyle = ProcessWindowStyle.Hidden;
						tempInfo.CreateNoWindow = true;
						Helper.TraceInfo(ReportsOPCodes.PrintManagerCommon, "EMail: " + tempInfo.FileName + tempInfo.Arguments);
						Process process = Process.Start(tempInfo);
						if (wait == true)
						{
							// This blocks until the tool exits, so the log file is complete before
							// it is read.
							process.WaitForExit();
							XmlDocument doc = new XmlDocument();
							if (File.Exists(templog) == false)
							{
								// Every outcome in wait mode stores a status in AgsStatus, so
								// callers can read why the send failed.
								jobDefinition.Variablen["AgsStatus"] = "NoLogFile - " + templog;
								Helper.TraceError(ReportsOPCodes.PrintManagerCommon, (string)jobDefinition.Variablen["AgsStatus"]);
							}
							else
							{
								doc.Load(templog);
								XmlNode state = doc.SelectSingleNode("//ags-log/joblist/state");
								if (state == null)
								{
									jobDefinition.Variablen["AgsStatus"] = "NoState";
									Helper.TraceError(ReportsOPCodes.PrintManagerCommon, (string)jobDefinition.Variablen["AgsStatus"]);
								}
								else
								{
									string tempState = state.InnerText;
									if (String.IsNullOrEmpty(tempState))
									{
										jobDefinition.Variablen["AgsStatus"] = "NoStatus";
									}
									else
									{
										jobDefinition.Variablen["AgsStatus"] = tempState;
										// Only a state of "done", in any case, counts as success.
										// Any other state leaves result false.
										if (tempState.ToLower() == "done")
										{
											result = true;
										}
									}
								}
							}
						}
						else
						{
							// Without waiting, a successful process start counts as success. The
							// real send result is not known here.
							result = true;
						}
					}
					catch (Exception ex)
					{
						Helper.TraceError(ReportsOPCodes.PrintManagerCommon, ex);
						// An exception is turned into a job message and result stays false. The
						// generic message 22025 below is then shown as well.
						IMessageObject msgObj = jobDefinition.MessageManager.CreateMessageObject(String.Empty);
						msgObj.Text = String.Format("Die Auswertungen können nicht weitergegeben werden.\n\r\n\r Details:{0}", ex.ToString());
						msgObj.Severity = "Error";
						if (jobDefinition.MessageCollection != null)
						{
							jobDefinition.MessageCollection.Add(msgObj);
						}
					}
					// This runs only when an XML file was written, so a job with no files or an
					// invalid address shows no 22025.
					if (result == false)
					{
						if (jobDefinition.MessageManager != null)
						{
							IMessageCollection msgCol = jobDefinition.MessageManager.CreateMessageCollection();
							IMessageObject msgObj = jobDefinition.MessageManager.GetMessageObject("22025");
							msgCol.Add(msgObj);
							jobDefinition.MessageManager.Show(msgCol);
						}
					}
				}
				traceScope.Done();
				return result;
			}
		}
		#endregion // EndReport

		#endregion // Report

		#region Abort
		public void Abort(IJobDefinition jobDefinition)
		{
			m_ManagerPC.Abort(jobDefinition);
		}
		#endregion // Abort

		/// <summary>
		/// Überschreibt Settings.OutputFileName oder Settings.PrinterName.
		/// </summary>
		/// <param name="jobDefinition">Job-Defintion</param>
		/// <param name="fullFileName">Export-Dateiname</param>
		/// <param name="printerName">Druckername</param>
		public void AddFileOutputUnit(IJobDefinition jobDefinition, string fullFileName, string printerName)
		{
			m_ManagerPC.AddFileOutputUnit(jobDefinition, fullFileName, printerName);
		}

		#region SetExportFileDialogShow
		public void SetExportFileDialogShow(bool showFileDialog, IWin32Window activWindow)
		{
			// keine Funktion
		}
		#endregion // SetExportFileDialogShow

		#region GetAllExtAttributes
		public string GetAllExtAttributes(XPathNavigator navReport)
		{
			return m_ManagerPC.GetAllExtAttributes(navReport);
		}
		#endregion // GetAllExtAttributes

		#region IsToolInstalled
		public bool IsToolInstalled(JobTypes jobTyp)
		{
			return m_ManagerPC.IsToolInstalled(jobTyp);
		}
		#endregion // IsToolInstalled

		#region GetDocInformation
		/// <summary>
		/// Gibt Informationen über Dokumente zurück: task- und methodenabhängig.
		/// 0 - alle (Standardeinstellung für GetDocInformation(navnavReport) !! Also nicht ändern.
		/// 1 - nur atRW
		/// 2 - nur atTitel
		/// 4 - nur atTask
		/// 8 - nur atBriefende
		/// </summary>
		/// <param name="navReport"></param>
		public IPrintDocument GetDocInformation(XPathNavigator navReport)
		{
			string attName = navReport.GetAttribute("RuntimeGUID", "");
			// Without a RuntimeGUID the navigator is moved to its first child before delegating.
			// This changes the caller's navigator position.
			if (String.IsNullOrEmpty(attName))
			{
				navReport.MoveToFirstChild(); //bei js wird direkt der report als X-navigator uebergeben
			}
			return m_ManagerPC.GetDocInformation(navReport);
		}
		#endregion // GetDocInformation

		#region GetDocInformationAndClone
		/// <summary>
		/// Gibt Informationen zurück nach Übergabe von navReport.
		/// zusätzlich: Task-abhängiges clonen wird aktiviert.
		/// </summary>
		/// <param name="navReport"></param>
		/// <returns></returns>
		public IPrintDocument GetDocInformationAndClone(XPathNavigator navReport)
		{
			return m_ManagerPC.GetDocInformationAndClone(navReport);
		}

		#endregion // GetDocInformationAndClone

		#region RefreshDoc
		public object RefreshDoc(XPathNavigator navReport)
		{
			return m_ManagerPC.RefreshDoc(navReport);
		}
		#endregion // RefreshDoc

		#region RemoveAllDocs
		public void RemoveAllDocs()
		{
			m_ManagerPC.RemoveAllDocs();
		}
		#endregion // RemoveAllDocs

		#region RemoveDoc
		public void RemoveDoc(XPathNavigator navReport)
		{
			m_ManagerPC.RemoveDoc(navReport);
		}
		#endregion // RemoveDoc

		#region ShowProperties
		public bool ShowProperties(bool permanent)
		{
			return m_ManagerPC.ShowProperties(permanent);
		}
		#endregion // ShowProperties

		#region ParamSet_ID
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
		#endregion //ParamSet_ID

		#region ParamSet_Name
		public string PdfParamSetName
		{
			get
			{
				return m_ManagerPC.PdfParamSetName;
			}
		}
		#endregion //ParamSet_Name

		#region PdfInstalled
		public bool PdfInstalled()
		{
			return m_ManagerPC.PdfInstalled();
		}
		#endregion //PdfInstalled

		#region ActivWindowForExportFileDialog
		public IWin32Window ActivWindowForExportFileDialog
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
		#endregion // ActivWindowForExportFileDialog

		#region Settings
		public PrintManagerSettings Settings
		{
			get
			{
				return m_ManagerPC.Settings;
			}
		}
		#endregion Settings

		#region IDisposable Members

		public void Dispose()
		{
			if (m_ManagerPC != null)
			{
				m_ManagerPC.Dispose();
			}
			// The reference is cleared, so a second Dispose does nothing.
			m_ManagerPC = null;
		}

		#endregion

		#region StartLoop
		/// <summary>
		/// StartLoop.
		/// </summary>
		/// <param name="jobDefinition"></param>
		public void StartLoop(IJobDefinition jobDefinition)
		{
			m_ManagerPC.StartLoop(jobDefinition);
		}
		#endregion //StartLoop

		#region EndLoop
		/// <summary>
		/// EndLoop.
		/// </summary>
		/// <param name="jobDefinition">Zu druckende Daten.</param>
		public void EndLoop(IJobDefinition jobDefinition)
		{
			m_ManagerPC.EndLoop(jobDefinition);
		}
		#endregion //EndLoop

		#region MessageCollectionLoop
		public IMessageCollection MessageCollectionLoop
		{
			get
			{
				return m_ManagerPC.MessageCollectionLoop;
			}
			set
			{
				m_ManagerPC.MessageCollectionLoop=value;
			}
		}
		#endregion

		#region CommonMessageCollectionLoop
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
		#endregion

		#region IsLoopModus
		/// <summary>
		/// PrintManagerType kann sich im Report-Package auf den LoopModus einrichten.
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
