/*
 * Runs a Crystal report job inside a docked user control. It loads the report file named in the
 * job definition's XML, rewrites its connections, parameters, formulas, selection and SQL, and
 * hands it to a print document for preview, print or export. Execute calls ShowData, which
 * processes the main report as number 0 and each subreport as 1, 2 and so on through
 * MakeReportandSubreport, then sets the page-number formulas and produces the output. Data lists,
 * printer name, data context and culture reach CrystalTabellen through its static fields. One GUID
 * per view links StartReport, the rewritten Variable( calls and EndReport, and Dispose releases
 * the document, the held data and that GUID.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Runtime.InteropServices;
using System.Text;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using System.Xml.XPath;
using TORDEREL.Crystal.Interop.CRAXDRT11;
using Torderel.Framework.ActionModel;
using Torderel.Framework.Dataelements;
using Torderel.Framework.Diagnostics;
using Torderel.Framework.ObjectBuilder;
using Torderel.Framework.PresentationModel.SmartParts;
using Torderel.Framework.ServiceModel;
using Torderel.Framework.StateModel;
using Torderel.Framework.WorkItemModel;
using Torderel.Irw.Kernel;
using Torderel.Irw.Kernel.Misc;
using Torderel.Irw.SystemComponents.Data.MetaData.Interface;
using Torderel.Irw.SystemComponents.Reports.Engines.Crystal.CrystalInterface;
using Torderel.Irw.SystemComponents.Reports.Interface;
using Torderel.Irw.SystemComponents.Reports.Kernel;
using Torderel.Irw.SystemComponents.Reports.PrintManager;
using Torderel.Irw.Windows.Forms.ViewBinding;

namespace Torderel.Irw.SystemComponents.Reports.Engines.Crystal
{
	/// <summary>
	/// Smart part that shows one report job. The JobDefinition state must be injected before
	/// Execute, because ShowData, the page formula code and Dispose all read it without a null
	/// check.
	/// </summary>
	[ActionContext("View")]
	[SmartPart("Torderel.Irw.SystemComponents.Reports.CrystalSmartPart")]
	[UserControlBaseAttribute(SetDataElementProperties=false)]
	public class CrystalView : UserControlBase, ISmartPartInfoProvider, IOutput
	{
		#region Constants

		/// <summary>
		/// Matches a Variable( call in any letter case, with optional spaces before the
		/// parenthesis, that starts the text or follows a non-word character. The pre group keeps
		/// that character so InsertGuidToVariable can write it back. MyVariable( does not match,
		/// because the character before Variable is a word character.
		/// </summary>
		static Regex VariableReplace = new Regex(
			@"(?<pre>\W|^)(?<var>Variable\s*\()",
			RegexOptions.IgnoreCase
			| RegexOptions.ExplicitCapture
			| RegexOptions.Compiled
			| RegexOptions.Singleline
			| RegexOptions.IgnorePatternWhitespace);

		/// <summary>
		/// Culture names returned by GetSprache. They select the language of the page and appendix
		/// texts in SetSeitenformel and are compared with the AuswertSprache and AuswertungsSprache
		/// settings.
		/// </summary>
		private const string SpracheEnglisch = "en-GB";
		private const string SpracheItalien = "it-IT";
		private const string SpracheFrankreich = "fr-FR";
		private const string SpracheDeutsch = "de-DE";

		/// <summary>
		/// Values of the SpracheFixtxt setting; GetSprache maps each one to the culture constant of
		/// the same language above.
		/// </summary>
		private const string SpracheEnglischFixtxt = "5";
		private const string SpracheItalienFixtxt = "9";
		private const string SpracheFrankreichFixtxt = "7";
		private const string SpracheDeutschFixtxt = "1";

		#endregion Constants

		/// <summary>
		/// Used by WndProc to post message 7 to this control's own handle when a child window is
		/// clicked.
		/// </summary>
		[DllImport("user32.dll", CharSet = CharSet.Auto)]
		public static extern IntPtr PostMessage(IntPtr hWnd, int msg, int wParam, int lParam);

		/// <summary>
		/// SetFocus and GetWindow are used only by CrystalView_Enter on Windows to hand the focus
		/// to a nested child window.
		/// </summary>
		[DllImport("user32.dll", CharSet = CharSet.Auto)]
		public static extern IntPtr SetFocus(IntPtr hWnd);

		[DllImport("user32.dll", CharSet = CharSet.Auto)]
		public static extern IntPtr GetWindow(IntPtr hWnd, int cmd);

		#region Member Variables

		/// <summary>
		/// Print document cloned for this job in ShowData. It is null before that and after a
		/// failed preparation, and Dispose uses null to skip document removal and EndReport.
		/// </summary>
		private PrintDocumentPC myPsDocInfo = null;

		/// <summary>
		/// Job variables that rewrite formula and selection texts through ReplaceCrystal; ShowData
		/// sets them before any report is processed.
		/// </summary>
		private BaseVariablen myvars;

		/// <summary>
		/// Key under which the variables are registered with CrystalProxy. ShowData may switch it
		/// to Guid.Empty before StartReport, and the same value goes into every Variable( call and
		/// into EndReport.
		/// </summary>
		private Guid m_VarsGuid = Guid.NewGuid();

		private IDataelementManager dataelementManager;

		/// <summary>
		/// Temporary EMF files written by MakeImages; ShowData deletes them after output.
		/// </summary>
		private List<string> m_ImageFiles;

		/// <summary>
		/// When true, ShowData leaves CrystalTabellen.m_Data in place and Dispose clears it; when
		/// false, ShowData clears it right after output.
		/// </summary>
		private bool m_HoldBindings = false;

		private IJobDefinition m_JobDefinition;
		private PrintController	m_Controller;
		/// <summary>
		/// Resolved lazily by GetAction from the work item's services and then reused.
		/// </summary>
		private IActionManager	m_Actionmanager = null;

		/// <summary>
		/// Re-entry guard while WndProc handles SC_CLOSE; while it is set, CrystalView_Resize also
		/// stops forwarding sizes to the preview.
		/// </summary>
		private bool m_Inside_SCClose = false;

		private System.ComponentModel.IContainer components = null;
		private SmartPartInfo smartPartInfo1;
		private SmartPartInfoProvider infoProvider;

		#endregion Member Variables

		#region CTOR/DTOR/Init

		public CrystalView() : base()
		{
			InitializeComponent();

			// Placeholder caption until the JobDefinition setter replaces it with the report name.
			smartPartInfo1.Description = "Crystal_XI_RDC";
			smartPartInfo1.Title       = "Crystal_XI_RDC";

			this.Dock = DockStyle.Fill;
		}

		/// <summary>
		/// Designer layout; the Resize and Enter handlers wired here keep the embedded preview
		/// sized and focused.
		/// </summary>
		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(CrystalView));
			this.smartPartInfo1 = new SmartPartInfo();
			this.infoProvider = new SmartPartInfoProvider();
			this.SuspendLayout();
			//
			// smartPartInfo1
			//
			this.smartPartInfo1.Description = "";
			this.smartPartInfo1.Title = "";
			//
			// infoProvider
			//
			this.infoProvider.Items.Add(this.smartPartInfo1);
			//
			// CrystalView
			//
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.Name = "CrystalView";
			this.Size = new System.Drawing.Size(774, 700);
			this.Resize += new System.EventHandler(this.CrystalView_Resize);
			this.Enter += new System.EventHandler(this.CrystalView_Enter);
			this.ResumeLayout(false);
		}

		#endregion CTOR/DTOR/Init

		#region Public Methods

		/// <summary>
		/// Injected from work item state. The setter dereferences the value, so null throws. The
		/// caption comes from the node's Name attribute and falls back to the job's Name when that
		/// attribute is missing or empty, because GetAttribute then returns an empty string.
		/// </summary>
		[State("Torderel.Irw.SystemComponents.Reports.JobDefinition")]
		public IJobDefinition JobDefinition
		{
			get { return m_JobDefinition; }

			set
			{
				m_JobDefinition = value;
				if (m_JobDefinition.Node != null)
				{
					smartPartInfo1.Description = m_JobDefinition.Node.CreateNavigator().GetAttribute("Name", String.Empty);
					if(smartPartInfo1.Description.Length == 0)
					{
						smartPartInfo1.Description = m_JobDefinition.Name;
					}
					smartPartInfo1.Title = smartPartInfo1.Description;
				}
			}
		}

		[ServiceDependency]
		public IDataelementManager DataelementManager
		{
			get { return dataelementManager; }
			// Framework service that MakeReportandSubreport passes on to
			// CrystalDynamisch.MakeDynReport for dynamic layouts.
			set { dataelementManager = value; }
		}

		/// <summary>
		/// Created for this view; MakeReportandSubreport asks it for the connection values of XML
		/// tables.
		/// </summary>
		[CreateNew]
		public PrintController Controller
		{
			get { return m_Controller; }
			set { m_Controller = value; }
		}

		/// <summary>
		/// Liefert das entsprechende ISmartPartInfo-Objekt des gewünschten Typs zurück.
		/// </summary>
		/// <param name="smartPartInfoType"></param>
		/// <returns></returns>
		public ISmartPartInfo GetSmartPartInfo(Type smartPartInfoType)
		{
			return infoProvider.GetSmartPartInfo(smartPartInfoType);
		}

		protected override void OnLoad(EventArgs e)
		{
			base.OnLoad(e);
		}

		/// <summary>
		/// Entry point of the view: calls PrepareU2LNet.LoadU2LNet and then builds and outputs the
		/// report. Call it only after JobDefinition has been set.
		/// </summary>
		public void Execute()
		{
			CrystalInterface.PrepareU2LNet.LoadU2LNet();

			ShowData();
		}

		private void ShowData()
		{
			// Everything up to the deletion of the temporary images runs inside the
			// DisableAllActiveForms scope, which is disposed even when an exception escapes.
			using (var disableAllForms = new DisableAllActiveForms())
			{
				XPathNavigator navReport     = this.JobDefinition.Node.CreateNavigator();
				// Only the engine element named Crystal is read. If it or its Layout/Report text
				// is missing, the next dereference throws before any report is opened.
				XPathNavigator navEngine     = navReport.SelectSingleNode("./Engines/Engine[@Name='Crystal']");
				XPathNavigator navLayReport  = navEngine.SelectSingleNode("./Layout/Report/text()");
				string reportFile            = navLayReport.Value;
				// The Layout/Report text is a file name; the job's server resolves it to the full
				// path that is given to the print document.
				string fullReportFile        = JobDefinition.Server.GetReportFile(reportFile);

				string titel                 = navReport.GetAttribute("Name", String.Empty);


				Report main;
				using (new TimerHelper("Crystal Init: " + titel + " " + reportFile))
				{
					// Only these steps have a catch. On failure myPsDocInfo is reset to null, so
					// Dispose does not remove a half-prepared document or end a report that never
					// started; the exception is then traced and rethrown.
					try
					{
						this.myvars = m_JobDefinition.Variablen as BaseVariablen;
						// The print manager returns a clone for this report node. A result that is
						// not a PrintDocumentPC becomes null and raises REB22057.
						myPsDocInfo = this.JobDefinition.PrintManager.GetDocInformationAndClone(navReport) as PrintDocumentPC;
						if(myPsDocInfo == null){throw new IrwException("REB22057", "Es trat ein Problem beim Document/PrintService auf.\r\nBitte rufen Sie die Auswertung erneut auf.\r\nProblem bei GetDocInformationAndClone(PsDocInfo ist null) - Titel = " + titel);}

						myPsDocInfo.SetToolFile(fullReportFile);

						object toolInterface = myPsDocInfo.GetToolInterfaceCrystalReport();


						// If the tool interface is not a Report, main is null and setting
						// ReportTitle throws into the catch below.
						main       = toolInterface as Report;

						main.ReportTitle = titel;
					}
					catch(Exception ex)
					{
						myPsDocInfo = null;
						Kernel.Helper.TraceError(ReportsOPCodes.Crystal, ex);
						throw;
					}

					// A non-null 1Data entry in the work item state switches the key to Guid.Empty
					// before StartReport registers the variables under it.
					object o = WorkItem.State["1Data"];
					if (o != null)
						m_VarsGuid = Guid.Empty;

					CrystalProxy.Create().StartReport(m_VarsGuid.ToString(), JobDefinition, WorkItem.State);

					// CrystalTabellen.m_Data is a static table shared by all reports of this run.
					// It is created here when it is missing or is not a Hashtable, and then each
					// processed report fills it.
					Hashtable hashtale = CrystalTabellen.m_Data as Hashtable;
					if(hashtale == null)
						CrystalTabellen.m_Data = new Hashtable();
					hashtale = CrystalTabellen.m_Data as Hashtable;

					Kernel.Helper.TraceInfo(ReportsOPCodes.Crystal, "ShowData - MainReport");

					// The main report gets number 0, and MakeReportandSubreport edits SQL only for
					// that number. Each subreport object that opens, in any section, gets the next
					// number.
					int repNr = 0;
					MakeReportandSubreport(repNr, main, hashtale);

					// Export defaults are set on the main report only; the export branch below
					// overrides some Excel and text settings by job type.
					SetExportOptions(main);

					foreach (Section section in main.Sections)
					{
						foreach (IReportObject reportObject in section.ReportObjects)
						{
							if (reportObject.Kind == CRObjectKind.crSubreportObject)
							{
								SubreportObject subReport = reportObject as SubreportObject;
								if (subReport != null)
								{
									Report mySubReport = subReport.OpenSubreport();
									if (mySubReport != null)
									{
										Kernel.Helper.TraceInfo(ReportsOPCodes.Crystal, "ShowData - SubReport ");
										++repNr;
										MakeReportandSubreport(repNr, mySubReport, hashtale);
									}
								}
							}
						}
					}


					//Seitenformel anlegen das "Seite 1 von 2"
					SetSeitenformel(main, navReport);

					// The SetParameter and SetFormula values have now been applied to the main
					// report and to every subreport. They are cleared only at this point, so later
					// readers of these job variables find null.
					this.JobDefinition.Variablen["Crystal.SetParameter"] = null;
					this.JobDefinition.Variablen["Crystal.SetFormula"] = null;

					// Published through static CrystalTabellen fields before output starts. The
					// culture defaults to the current culture; a Settings/AuswertungsSprache value
					// such as de-DE replaces it, and an unknown culture name makes GetCultureInfo
					// throw.
					CrystalTabellen.m_CurrentPrinterName = myPsDocInfo.DocumentPrinterName;

					IMetaDataSpecificService mds = WorkItem.Services.Get<IMetaDataSpecificService>();
					CrystalTabellen.m_DataObjectsContext = mds.DataObjectsContext;
					CrystalTabellen.m_CultureInfo = System.Globalization.CultureInfo.CurrentCulture;

					XPathNavigator navSettings = navReport.SelectSingleNode("./Settings");
					if (navSettings != null)
					{
						XPathNavigator navAuswertungsSprache = navSettings.SelectSingleNode("./AuswertungsSprache/text()");
						if (navAuswertungsSprache != null)
						{
							CrystalTabellen.m_CultureInfo = System.Globalization.CultureInfo.GetCultureInfo(navAuswertungsSprache.Value);
						}
					}
				}

				using (new TimerHelper("Crystal Out: " + titel + " " + reportFile))
				{
					// With noOutput set, nothing is shown, printed or exported, and the data is
					// held until Dispose.
					if ((m_JobDefinition.JobSub & JobSubTypes.noOutput) != JobSubTypes.noOutput)
					{
        
                        myPsDocInfo.SetOptionsCrystal(m_JobDefinition);

						// Preview and Browse render into this control and fire AfterAusgeben1 only
						// when CloseOnClickClose or CloseWithDesier is set. Print and every export
						// path always fire it.
						if (m_JobDefinition.Job == JobTypes.Preview | m_JobDefinition.Job == JobTypes.Browse)
						{
							myPsDocInfo.AusgebenPreview(this, m_JobDefinition);

							if ((m_JobDefinition.JobSub & (JobSubTypes.CloseOnClickClose | JobSubTypes.CloseWithDesier)) > 0)
								FireAfterAusgeben1();
						}
						else if (m_JobDefinition.Job == JobTypes.Print)
						{
							myPsDocInfo.AusgebenPrint(m_JobDefinition, true);

							FireAfterAusgeben1();
						}
						else
						{
							// Every job that is neither preview, browse nor print is treated as an
							// export. Excel and text exports get their overrides of
							// SetExportOptions before step 1.
							if (m_JobDefinition.Job == JobTypes.Export_XLS || m_JobDefinition.Job == JobTypes.PassTo_Excel)
							{
								main.ExportOptions.ExcelShowGridlines     = true;
								main.ExportOptions.ExcelPageBreaks        = false;
								main.ExportOptions.ExcelUseConstantColumnWidth = false;
								main.ExportOptions.ExcelChopPageHeader = false;
							}
							else if (m_JobDefinition.Job == JobTypes.Export_TXT)
							{
								main.ExportOptions.UseDefaultCharactersPerInch = false;
								main.ExportOptions.UserDefinedCharactersPerInch = 16;
							}

							// AfterAusgeben1 fires between the two export steps, so its handlers
							// run after step 1 and before step 2.
							myPsDocInfo.AusgebenExportStep1(m_JobDefinition, true);

							FireAfterAusgeben1();

							myPsDocInfo.AusgebenExportStep2(m_JobDefinition);
						}
					}
				}

				// Bindings are held in two cases: a noOutput job, or a preview whose engine has
				// HoldBindingsForPreview set to true. The engine is matched by a JobType attribute
				// that contains the job name, so JobType Preview,Print matches Preview. In every
				// other case the shared data is cleared right away.
				m_HoldBindings = false;
				if (m_JobDefinition.Job == JobTypes.Preview)
				{
					XPathNavigator navEx = navReport.SelectSingleNode("./Engines/Engine[contains(@JobType,'" + m_JobDefinition.Job + "')]/HoldBindingsForPreview");
					XPathNavigator nav = navEx;
					if (navEx != null)
						if (nav.ValueAsBoolean)
							m_HoldBindings = true;
				}

				if ((m_JobDefinition.JobSub & JobSubTypes.noOutput) == JobSubTypes.noOutput)
					m_HoldBindings = true;

				if (m_HoldBindings == false)
				{
					Hashtable hashtale = CrystalTabellen.m_Data as Hashtable;
					if (hashtale != null)
						hashtale.Clear();
					CrystalTabellen.m_Data = null;
				}

				// Temporary images are removed only after output, because the report formulas
				// point at their paths; File.Delete does nothing for a file that no longer exists.
				if (m_ImageFiles != null && m_ImageFiles.Count > 0)
				{
					foreach (string ts in m_ImageFiles)
						File.Delete(ts);
				}
			}
		}

		#endregion Public Methods

		/// <summary>
		/// Setzt die Seitenformel fuer die Option "Seite 1 von 1"
		/// </summary>
		/// <returns></returns>
		private void SetSeitenformel(Report mainReport, XPathNavigator navReport)
		{
			// Nothing changes unless Settings/Blattnummerierung exists. A true
			// NotIncludeForCalculatePage on the engine for this job type also leaves the formulas
			// alone.
			XPathNavigator navSettings = navReport.SelectSingleNode("./Settings");
			if (navSettings != null)
			{
				XPathNavigator Blattnummerierung = navSettings.SelectSingleNode("./Blattnummerierung/text()");
				if (Blattnummerierung != null)
				{
					XPathNavigator NoNoDefinition = navReport.SelectSingleNode("./Engines/Engine[contains(@JobType,'" + JobDefinition.Job + "')]/Layout/NotIncludeForCalculatePage");
					XPathNavigator nav = NoNoDefinition;
					if (NoNoDefinition != null)
						if (nav.ValueAsBoolean)
							return;
					
					FormulaFieldDefinition fformula;
					string formelname = string.Empty;
					try
					{
						// These two lookups only check that the report defines the formulas.
						// GetItemByName on a missing name throws into the outer catch, which
						// traces the name and leaves every page formula unchanged.
						formelname = "_XML_Page_FirstPageNumber";
						fformula = mainReport.FormulaFields.GetItemByName(formelname);

						formelname = "_XML_Page_AnlageNumber";
						fformula = mainReport.FormulaFields.GetItemByName(formelname);

						string seitenText = string.Empty;
						string seitenformel1 = string.Empty;

						//Einstellungen mit Blattnumerierung und Ausgabe
						string seitenformel2;
						// Default number formula: the first page number plus the running page
						// number minus 1. With a start of 5, pages 1 to 3 print 5, 6 and 7.
						string formel = "totext(({@_XML_Page_FirstPageNumber} + PageNumber - 1), \"#\")";

						// Numbering 0 and browse jobs set the formula to a single space and
						// publish the XX_NoCount_XX marker instead of a prefix.
						if (Blattnummerierung == null || Blattnummerierung.ValueAsInt == 0 || m_JobDefinition.Job == JobTypes.Browse)
						{
							seitenText = "XX_NoCount_XX";
							seitenformel1 = string.Empty;
							seitenformel2 = " ";
						}
						else
						{
							//Text vor der Formel
							//0= Blatt
							//1= Seite
							//2= KeinText
							//3 = eigener Text aus TextSeitennummer
							XPathNavigator AlternativtextBlattnummerierung = navSettings.SelectSingleNode("./AlternativtextBlattnummerierung/text()");
							// GetSprache always returns one of the four culture constants, so
							// modes 0 and 1 always get a localized prefix. Mode 3 uses
							// TextSeitennummer when it is present, and any other mode leaves the
							// prefix empty. A missing AlternativtextBlattnummerierung ends in the
							// outer catch.
							string sprache = GetSprache(navSettings);

							if (AlternativtextBlattnummerierung.ValueAsInt == 0)
							{
								if (sprache == SpracheDeutsch)
								{
									seitenText = "Blatt";
									seitenformel1 = "\"Blatt \" + ";
								}
								else if (sprache == SpracheEnglisch)
								{
									seitenText = "Page";
									seitenformel1 = "\"Page  \" + ";
								}
								else if (sprache == SpracheItalien)
								{
									seitenText = "foglio";
									seitenformel1 = "\"foglio  \" + ";
								}
								else if (sprache == SpracheFrankreich)
								{
									seitenText = "Feuille";
									seitenformel1 = "\"Feuille  \" + ";
								}
							}
							else if (AlternativtextBlattnummerierung.ValueAsInt == 1)
							{
								if (sprache == SpracheDeutsch)
								{
									seitenText = "Seite";
									seitenformel1 = "\"Seite \" + ";
								}
								else if (sprache == SpracheEnglisch)
								{
									seitenText = "Page";
									seitenformel1 = "\"Page \" + ";
								}
								else if (sprache == SpracheItalien)
								{
									seitenText = "pagina";
									seitenformel1 = "\"pagina  \" + ";
								}
								else if (sprache == SpracheFrankreich)
								{
									seitenText = "Page";
									seitenformel1 = "\"Page  \" + ";
								}
							}
							else if (AlternativtextBlattnummerierung.ValueAsInt == 2)
							{
								seitenText = string.Empty;
								seitenformel1 = string.Empty;
							}
							else if (AlternativtextBlattnummerierung.ValueAsInt == 3)
							{
								XPathNavigator navseitenDummy = navSettings.SelectSingleNode("./TextSeitennummer/text()");
								if (navseitenDummy != null)
								{
									seitenText = navseitenDummy.Value;
									seitenformel1 = "\"" + navseitenDummy.Value + " \" + ";
								}
							}

							//Modus 6 = RTF-Datei
							//Modus 7 = Word
							//Modus 8 = Writer
							if (m_JobDefinition.Job == JobTypes.Export_RTF || m_JobDefinition.Job == JobTypes.PassTo_Word || m_JobDefinition.Job == JobTypes.PassTo_Writer)
							{
								// For RTF, Word and Writer the prefix becomes the XX_Seite_XX
								// marker. If rf_AusgabeRTF exists, the number becomes pgnr, the
								// first page number and endpgnr instead of the running page
								// number. If it is missing, the error is traced and the default
								// formula stays.
								seitenformel1 = "\"XX_Seite_XX \" + ";

								try
								{
									formelname = "rf_AusgabeRTF";
									fformula = mainReport.FormulaFields.GetItemByName(formelname);

									formel = "\"pgnr\" + totext(({@_XML_Page_FirstPageNumber}), \"#\") + \"endpgnr\"";
								}
								catch(Exception ex)
								{
									Kernel.Helper.TraceError(ReportsOPCodes.EngineException, ex);
									Kernel.Helper.TraceError(ReportsOPCodes.EngineException, "Formelname " + formelname + " not exists - ");
								}
							}

							// Numbering mode 3 puts the localized appendix label, the appendix
							// number and a slash before the page part. For German with alternate
							// text 1 the result is: "Anlage " + totext({@_XML_Page_AnlageNumber},
							// "#") + " / "  + "Seite " + totext(({@_XML_Page_FirstPageNumber} +
							// PageNumber - 1), "#").
							if (Blattnummerierung != null && Blattnummerierung.ValueAsInt == 3)
							{
								string AnhangTextDummy = "";
								if (sprache == SpracheDeutsch)
								{
									AnhangTextDummy = "\"Anlage \" + ";
								}
								else if (sprache == SpracheEnglisch)
								{
									AnhangTextDummy = "\"Appendix \" + ";
								}
								else if (sprache == SpracheItalien)
								{
									AnhangTextDummy = "\"appendice \" + ";
								}
								else if (sprache == SpracheFrankreich)
								{
									AnhangTextDummy = "\"Annexe \" + ";
								}

								seitenformel2 = AnhangTextDummy + "totext({@_XML_Page_AnlageNumber}, \"#\") + \" / \"  + " + seitenformel1 + formel;
							}
							else
							{
								seitenformel2 = seitenformel1 + formel;
							}

							try
							{
								// TotalPageCount is written unless this report node's parent is a
								// Reports element with exactly one valid child. A missing
								// _XML_Page_TotalPageCount formula is only traced.
								bool gen = true;
								XPathNavigatorEx readXML = navReport.SelectSingleNode("..") as XPathNavigatorEx;
								if (readXML != null && readXML.Name == "Reports")
								{
									XPathNodeIterator validNodes = ReportNaviUtil.GetValidReportChilds(readXML);
									if (validNodes.Count == 1)
									{
										gen = false;
									}
								}
								if (gen)
								{
									formelname = "_XML_Page_TotalPageCount";
									fformula = mainReport.FormulaFields.GetItemByName(formelname);
									fformula.Text = "TotalPageCount;";
								}
							}
							catch(Exception ex)
							{
								Kernel.Helper.TraceError(ReportsOPCodes.EngineException, ex);
								Kernel.Helper.TraceError(ReportsOPCodes.Crystal, "Formelname " + formelname + " not exists - ");
							}
						}

						// The bare prefix is published as the TextOnlySeite job variable, even
						// when writing _XML_Page_Formel fails below.
						this.JobDefinition.Variablen["TextOnlySeite"] = seitenText;

						try
						{
							formelname = "_XML_Page_Formel";
							fformula = mainReport.FormulaFields.GetItemByName(formelname);
							fformula.Text = seitenformel2;
						}
						catch(Exception ex)
						{
							Kernel.Helper.TraceError(ReportsOPCodes.EngineException, ex);
							Kernel.Helper.TraceError(ReportsOPCodes.Crystal, "Formelname " + formelname + " not exists - ");
						}
					}
					catch(Exception ex)
					{
						Kernel.Helper.TraceError(ReportsOPCodes.EngineException, ex);
						Kernel.Helper.TraceError(ReportsOPCodes.Crystal, "Formelname " + formelname + " not exists - ");
					}
				}
			}
		}

		/// <summary>
		/// Chooses the language of the page texts from three settings. English wins whenever any
		/// one of them matches it. Because &amp;&amp; binds tighter than ||, a SpracheFixtxt code
		/// selects Italian or French only together with AuswertungsSprache de-DE, while the culture
		/// names match on their own. Anything else falls back to de-DE.
		/// </summary>
		private string GetSprache(XPathNavigator navSettings)
		{
			// AuswertSprache, AuswertungsSprache, SpracheFixtxt
			XPathNavigator navAuswertSprache = navSettings.SelectSingleNode("./AuswertSprache/text()");
			XPathNavigator navAuswertungsSprache = navSettings.SelectSingleNode("./AuswertungsSprache/text()");
			XPathNavigator navSpracheFixtxt = navSettings.SelectSingleNode("./SpracheFixtxt /text()");

			if (navAuswertSprache != null && navAuswertSprache.Value == SpracheEnglisch ||
				navAuswertungsSprache != null && navAuswertungsSprache.Value == SpracheEnglisch ||
				navSpracheFixtxt != null && navSpracheFixtxt.Value == SpracheEnglischFixtxt)
			{
				return SpracheEnglisch;
			}
			else if (navAuswertSprache != null && navAuswertSprache.Value == SpracheItalien ||
				navAuswertungsSprache != null && navAuswertungsSprache.Value == SpracheItalien ||
				navSpracheFixtxt != null && navSpracheFixtxt.Value == SpracheItalienFixtxt &&
				navAuswertungsSprache != null && navAuswertungsSprache.Value == SpracheDeutsch)
			{
				return SpracheItalien;
			}
			else if (navAuswertSprache != null && navAuswertSprache.Value == SpracheFrankreich ||
				navAuswertungsSprache != null && navAuswertungsSprache.Value == SpracheFrankreich ||
				navSpracheFixtxt != null && navSpracheFixtxt.Value == SpracheFrankreichFixtxt &&
				navAuswertungsSprache != null && navAuswertungsSprache.Value == SpracheDeutsch)
			{
				return SpracheFrankreich;
			}
			else
			{
				return SpracheDeutsch;
			}
		}

		private void MakeReportandSubreport(int repNr, Report oneReport, Hashtable hashtable)
		{
			// Drops the data saved in the report file, so the report reads through the connections
			// set below.
			oneReport.DiscardSavedData();

			// The engine settings come from the job node, not from the report, so the main report
			// and every subreport see the same Layout options. Each option acts on whichever
			// tables, parameters or formulas a given report actually has.
			XPathNavigator navReport     = this.JobDefinition.Node.CreateNavigator();
			XPathNavigator navEngine     = navReport.SelectSingleNode("./Engines/Engine[@Name='Crystal']");
			XPathNavigator navDynamisch  = navEngine.SelectSingleNode("./Layout/Dynamisch");
			XPathNavigator navTabLoc     = navEngine.SelectSingleNode("./Layout/ChangeTableLocations");
			XPathNavigator navLayImages  = navEngine.SelectSingleNode("./Layout/Images");
			XPathNavigator navPrintImages = navEngine.SelectSingleNode("./Layout/PrintImages");
			XPathNavigator navRTF_HTMLS = navEngine.SelectSingleNode("./Layout/RTF_HTMLS");

			// Print images and RTF/HTML texts are loaded before tables and parameters. Print
			// images need myPsDocInfo for the printer name and the page width.
			if (navPrintImages != null)
			{
				MakePrintImages(navEngine, oneReport);
			}

			if (navRTF_HTMLS != null)
			{
				MakeRTF_HTML(navEngine, oneReport);
			}

			bool sqlconnect = false;

			foreach (DatabaseTable table in oneReport.Database.Tables)
			{
				ConnectionProperties connectionProperties = table.ConnectionProperties;

				// ODBC tables are switched to the ADO driver, and ADO tables get their connection
				// properties rebuilt from the ConnectionString job variable, with Provider
				// SQLOLEDB first. Example: Data Source="srv";Initial Catalog=db gives
				// Provider=SQLOLEDB, Data Source=srv and Initial Catalog=db.
				if (table.DllName == "crdb_odbc.dll" || table.DllName == "crdb_ado.dll")
				{
					sqlconnect = true;
					if (table.DllName == "crdb_odbc.dll")
						table.DllName = "crdb_ado.dll";

					if (table.DllName == "crdb_ado.dll")
					{
						connectionProperties.DeleteAll();
						string connString = (string)this.JobDefinition.Variablen["ConnectionString"];

						// Each item must have the form key=value; an item without = makes parts[1]
						// throw, while empty items are skipped.
						string[] items = connString.Split(new char[] { ';' }, StringSplitOptions.RemoveEmptyEntries);

						connectionProperties.Add("Provider", "SQLOLEDB");

						foreach (string si in items)
						{
							// Splitting at the first = keeps any later = signs inside the value.
							// The key is compared with data source case-insensitively but is not
							// trimmed, and only that key loses its surrounding double quotes.
							string[] parts = si.Split(new char[] { '=' }, 2);

							if (parts[0] != null && parts[0].ToLower() == "data source")
								parts[1] = parts[1].Trim('\"');

							connectionProperties.Add(parts[0], parts[1]);
						}
					}
				}
				else if (table.DllName == "crdb_xml.dll")
				{
					// XML tables have their existing connection properties overwritten, in order,
					// with the values the controller returns for the table name, so the array
					// needs at least one entry per property.
					string[] values = Controller.XmlBinding(table.Name);

					int i_v = 0;
					foreach (ConnectionProperty c_p in table.ConnectionProperties)
					{
						c_p.Value = values[i_v];
						i_v++;
					}
				}
				else if (table.DllName == "crdb_com.dll")
				{
					// COM tables get a single Program ID property that names the CrystalTabellen
					// class.
					connectionProperties.DeleteAll();
					connectionProperties.Add("Program ID", "Torderel.Irw.SystemComponents.Reports.Engines.Crystal.CrystalTabellen.3");
				}

				//hier nun die Tabellen ggf. umbasteln
				if (navTabLoc != null)
				{
					// Location replacement runs for every kind of table. The first
					// ChangeTableLocation whose Name equals the current location and whose New
					// differs from it wins.
					XPathNodeIterator xpni_tabloc = navTabLoc.CreateNavigator().Select("./ChangeTableLocation");
					foreach (XPathNavigator nav_tabloc in xpni_tabloc)
					{
						string name_tabloc = nav_tabloc.GetAttribute("Name", string.Empty);
						string new_tabloc = nav_tabloc.GetAttribute("New", string.Empty);

						if (table.Location == name_tabloc && name_tabloc != new_tabloc)
						{
							Kernel.Helper.TraceInfo(ReportsOPCodes.Crystal, "TableReplacer " + name_tabloc + " " + new_tabloc);

							table.Location = new_tabloc;
							break;
						}
					}
				}
			}

			// Crystal SetParameter
			Hashtable crSetParameter = this.JobDefinition.Variablen["Crystal.SetParameter"] as Hashtable;

			// Each parameter field goes through these steps in order. A saved default becomes the
			// current value and is locked, a SetParameter entry overrides it, parDesignMode is
			// forced, and parTableName fields then bind their list. Each step sees the current
			// value left by the steps before it.
			foreach(ParameterFieldDefinition d_formelName in (oneReport.ParameterFields))
			{
				//Die Datenbankfelder bitte ohne $$ eintragen
				// Hack JIRA - DATABASE-40708 IDBT-8105 $$ bleibt auch erhalten muss wohl so kommen...
				string tablename = d_formelName.Name.Substring(2, d_formelName.Name.Length - 3);
				if (d_formelName.IsDefaultValueSet)
				{
					d_formelName.DisallowEditing = true;
					d_formelName.SetCurrentValue(d_formelName.DefaultValue, d_formelName.ValueType);
				}

				if (crSetParameter != null)
				{
					var parameterValue = crSetParameter[tablename];
					if (parameterValue != null)
					{
						d_formelName.DisallowEditing = true;
						d_formelName.SetCurrentValue(parameterValue, d_formelName.ValueType);
					}
				}

				if (tablename == "parDesignMode")
				{
					d_formelName.DisallowEditing = true;
					//muss von Dynamisch umgestellt sein
					//Binding auf Crystal 0= Memory 1= Temp 2= Report 3= Input 4=Transfer
					if (navDynamisch != null)
						d_formelName.SetCurrentValue("2200", d_formelName.ValueType);  // (0 oder 2200)
					else
						d_formelName.SetCurrentValue("0" , d_formelName.ValueType);  // ( 0 oder 2200)

					if (!(((string)d_formelName.CurrentValue) == "0" |
						((string)d_formelName.CurrentValue) == "2200"))
					{
						Kernel.Helper.TraceError(ReportsOPCodes.EngineException, "parDesignMod konnte nicht auf RunModus umgestellt werden - Value: " + ((string)d_formelName.CurrentValue));
					}
				}

				if(tablename.StartsWith("parTableName") && d_formelName.CurrentValue != null)
				{
					// The current value names a list; ListBinding looks it up in the work item
					// state, and a missing list is stored as null.
					object o = CrystalProxy.ListBinding.GetList((string)d_formelName.CurrentValue, WorkItem.State);
					IBindingList bl = null;
					if (o == null)
					{
						bl = null;
						Kernel.Helper.TraceInfo(ReportsOPCodes.Crystal, ((string)d_formelName.CurrentValue) + " in hashtable leer angelegt");
					}
					else
						bl = o as IBindingList;

					// An existing entry is replaced only when it is null or the new list is not
					// null. A subreport whose lookup fails therefore cannot wipe a list the main
					// report already stored.
					if (hashtable.Contains(d_formelName.CurrentValue))
					{
						if (hashtable[d_formelName.CurrentValue] == null)
							hashtable[d_formelName.CurrentValue] = bl;
						else if (bl != null)
							hashtable[d_formelName.CurrentValue] = bl;
					}
					else
					{
						// A new FlexTable entry is built from Layout/FlexReport and from the
						// schema file next to the report file; for example Sales.rpt goes with
						// Sales.xsd.
						if ((string)d_formelName.CurrentValue == "FlexTable")
						{
							XPathNavigator nav_rl = navEngine.SelectSingleNode("./Layout/Report/text()");
							string reportFile = nav_rl.Value;
							string xsdFile = reportFile.Replace(".rpt", ".xsd");
							string fullReportFileXSR = JobDefinition.Server.GetReportFile(xsdFile);

							XPathNavigator navDynDataSchema = navEngine.SelectSingleNode("./Layout/FlexReport");
							bl = CrystalDynamisch.MakeFlexReport(bl, navDynDataSchema, oneReport, fullReportFileXSR);
						}

						hashtable[d_formelName.CurrentValue] = bl;
					}
					
					if (navDynamisch != null)
					{
						if(! ((string)d_formelName.CurrentValue).Contains
						// Hack JIRA - DATABASE-40708 IDBT-8105 Parameterfelder benennen und sie dann nur um dieses Parameterfeld herum dynamisch erstellen.
							("_DatenTabelle")// viele Parameterfelder werden hier mit reichlich zusaetlichen Luecken erstellt.
						)// beim Parameterfeld fuer die Tabellendaten nicht.
						{
							// The dynamic layout gets the page width inside the margins, so
							// myPsDocInfo must already be set.
							int paperwidth = this.GetCrystalWithReportWithoutMargin();
							CrystalDynamisch.MakeDynReport(bl, navDynamisch, oneReport, paperwidth, this.DataelementManager);
						}
					}
				}
			}

			//Bilder MakeImages
			if (navLayImages != null)
			{
				MakeImages(navLayImages, oneReport);
			}

			// Crystal SetFormulat
			var crSetFormula = this.JobDefinition.Variablen["Crystal.SetFormula"] as Hashtable;
 
			//alle Formelfelder auslesen und Formeln auf Crystal Ausdruck aendern.
			//FormelfelderAendern
			var formulafieldDefinitions = oneReport.FormulaFields;
			// A formula may first be replaced by a SetFormula entry keyed by its FormulaFieldName
			// and then checked. After that, any text longer than three characters gets the view
			// GUID and the variable rewrite.
			foreach (FormulaFieldDefinition c_formelName in formulafieldDefinitions)
			{
				if (crSetFormula != null)
				{
					var c_value = crSetFormula[c_formelName.FormulaFieldName] as string;
					if (c_value != null)
					{
						// wert ist in der Hashtable vorhanden
						// ersetzen mit der HashTabelle
						c_formelName.Text = c_value; //funtioniert auch mit sqlExpression-Formeling
						c_formelName.Check(out bool b1, out string s1);
						if (!b1)
						{
							string fehlertext = "Fehler in Formel(VVx): " + c_formelName.FormulaFieldName + " " + s1 + " "  + c_formelName.Text;
							Kernel.Helper.TraceError(ReportsOPCodes.EngineException, fehlertext);
						}
					}
				}

				string formelvalue = c_formelName.Text;
				if (formelvalue.Length > 3)
				{
					// Da die Crystal Engine nur einmalig gestartet werden kann, leider nicht
					// mit unterschiedlichen GUIDs aufeinmal, und die vars dynamisch mit GUiDs erstellt werden
					// kann es passieren, dass mehrere Reports mit der Crystal Engine aufeinmal rechnen wollen,
					// also haengt der Guid aus pragmatischen Gruenden bei den Formeln an die Variable dran,
					// das diese angehaengte Guid wird nun innerhalb des Variable()-Calles erkannt un dher
					// die Werte aus dem Speicher richtig erkannt und ausgelesen.
					// Hier wird jetzt der GUIID dran geknoepft, von der Klasse wird er wieder abgefummelt.
					// Die Zusatzkosten beim Programmablauf halten sich in Grenzen,
					// wenn man bedenkt, das man bei sonst nicht vorhandenen Parallelaufruf sogar 2 Crystal Engine starten muss.

					string formelvalue_ext = InsertGuidToVariable(m_VarsGuid, formelvalue);

					//Formelfelder aendern auf @ = Crystal ausdruck
					string formelvalue_neu = myvars.ReplaceCrystal(formelvalue_ext);

					// The rewritten text is compared with the text before the GUID was inserted,
					// so every formula that contains a Variable( call is written back; the syntax
					// read last is reassigned before the write. Example: Variable("Kunde") first
					// becomes Variable("<guid>","Kunde").
					if (formelvalue_neu != formelvalue)
					{
						Kernel.Helper.TraceInfo(ReportsOPCodes.Crystal, "Formel get " + c_formelName.FormulaFieldName + c_formelName.Text);

						CRFormulaSyntax syntax = c_formelName.Parent.LastGetFormulaSyntax;
						c_formelName.Parent.FormulaSyntax = syntax;
						c_formelName.Text = formelvalue_neu;

						Kernel.Helper.TraceInfo(ReportsOPCodes.Crystal, "Formel set " + c_formelName.FormulaFieldName + formelvalue_neu);

						c_formelName.Check(out bool b1, out string s1);
						if (!b1)
						{
							string fehlertext = "Fehler in Formel: " + c_formelName.FormulaFieldName +  " " + s1 + " "  + c_formelName.Text;
							Kernel.Helper.TraceError(ReportsOPCodes.EngineException, fehlertext);
						}
					}
				}
			}

			// RecordSelectionFormula ersetzen (JIRA DATABASE-52379 IDB-4946)
			var syntaxString = oneReport.RecordSelectionFormula;
			// The record selection is rewritten without inserting the GUID; texts of three
			// characters or fewer are left alone.
			if (syntaxString.Length > 3)
			{
				var value_neu = myvars.ReplaceCrystal(syntaxString);
				if (value_neu != syntaxString)
				{
					Kernel.Helper.TraceInfo(ReportsOPCodes.Crystal, "FormelSelection get " + syntaxString);

					oneReport.RecordSelectionFormula = value_neu;

					Kernel.Helper.TraceInfo(ReportsOPCodes.Crystal, "FormelSelection set " + value_neu);
				}
			}

			// Die Abfrage auf sqlconnect und repNr Hauptreport fuer XXAddOn-Anpassungen.

			if(sqlconnect && repNr == 0)
			{
				// SQL edits apply only to the main report, and only when one of its tables used
				// ODBC or ADO. SQLWhereComplete runs first, and SQLStatementChange then works on
				// its result.
				XPathNavigator navSQLWhereComplete = navEngine.SelectSingleNode("./Layout/SQLWhereComplete/text()");
				XPathNavigator navSQLWhereChange = navEngine.SelectSingleNode("./Layout/SQLStatementChange/text()");
				if(navSQLWhereComplete != null || navSQLWhereChange != null)
				{
					if(navSQLWhereComplete != null)
					{
						string neuWhere = navSQLWhereComplete.Value;
						if(neuWhere != null && neuWhere.Length > 3)
						{
							string oldWhere = oneReport.SQLQueryString;
							// A query that already contains the clause is left alone. Otherwise
							// CRLF becomes two spaces and everything from EXTERNAL JOIN on is cut.
							// The clause is then joined with and when WHERE appears after position
							// 0, else with WHERE. Example: SELECT a FROM t WHERE x=1 plus y=2
							// gives SELECT a FROM t WHERE x=1 and y=2.
							if(! oldWhere.Contains(neuWhere))
							{
								string oldWhere_20 = oldWhere.Replace("\r\n", "  ");
								string oldWhere_20Upper = oldWhere_20.ToUpper();
								int wherepos = oldWhere_20Upper.IndexOf("WHERE ");
								int extpos = oldWhere_20Upper.IndexOf("EXTERNAL JOIN ");
								string oldWhere_10;
								if (extpos > 0)
								{
									oldWhere_10 = oldWhere_20.Substring(0, extpos);
								}
								else
								{
									oldWhere_10 = oldWhere_20;
								}
						
								string oldNew;
								if (wherepos > 0)
								{
									oldNew = oldWhere_10 + " and " + neuWhere;
								}
								else
								{
									oldNew = oldWhere_10 + " WHERE " + neuWhere;
								}
						
								oneReport.SQLQueryString = oldNew;
							}
						}
					}

					if (navSQLWhereChange != null)
					{
						string neuChange = navSQLWhereChange.Value;
						if (neuChange != null && neuChange.Length > 3)
						{
							string oldChange = oneReport.SQLQueryString;
							if (! oldChange.Contains(neuChange))
							{
								// When crystal report file contains "external join" clause lowercase change of SQLWhereComplete fails.
								// Tables from "external join" clause crrupts new SQL statement so: we remove it.
								string oldChange_20 = oldChange.Replace("\r\n", "  ");
								string oldChange_20Upper = oldChange_20.ToUpper();
								int extpos = oldChange_20Upper.IndexOf("EXTERNAL JOIN ");
								string oldChange_10;
								if (extpos > 0)
								{
									oldChange_10 = oldChange_20.Substring(0, extpos);
								}
								else
								{
									oldChange_10 = oldChange_20;
								}

								string oldNew = oldChange_10;
								// Hier fängt der alte Change(SQLStatementChange) an
								string[] aenderung = neuChange.Split(';');

								foreach (string oneChange in aenderung)
								{
									string[] oneItem = oneChange.Split(':');
									if (oneItem.Length == 2)
									{
										oldNew = oldChange_10.Replace(oneItem[0], oneItem[1]);
										oldChange_10 = oldNew;
									}
								}
								oneReport.SQLQueryString = oldNew;
							}
						}
					}
				}
			
				string sqlQ = oneReport.SQLQueryString;
				string sqlQ2 = sqlQ.Replace("\r\n", "  ");
				Kernel.Helper.TraceInfo(ReportsOPCodes.Crystal, "SQLQueryString: " + sqlQ2);
			}

			//Zum xxAddOn im FIBU-Jahresverrechnung
			DoReportAdditional(repNr, oneReport);
		}

		/// <summary>
		/// Called for the main report only: exports go to a disk file, and Excel exports take the
		/// detail area of all pages.
		/// </summary>
		private static void SetExportOptions(Report report)
		{
			report.ExportOptions.DestinationType = CRExportDestinationType.crEDTDiskFile;
			report.ExportOptions.ExcelAreaType = CRAreaKind.crDetail;
			report.ExportOptions.ExcelChopPageHeader = false;
			report.ExportOptions.ExcelExportAllPages = true;
			report.ExportOptions.ExcelExportPageAreaPair = CRExcelExportPageAreaPair.crEEPAPWithPageSideBySide;
			report.ExportOptions.ExcelMaintainColumnAlignment = true;
			report.ExportOptions.ExcelMaintainRelativeObjectPosition = false;
			report.ExportOptions.ExcelUseConstantColumnWidth = false;
			report.ExportOptions.ExcelUseFormatInDataOnly = true;
		}

		public event EventHandler RefreshSmartPartInfo;

		/// <summary>
		/// Raised after a preview only with CloseOnClickClose or CloseWithDesier, after printing,
		/// and between the two export steps.
		/// </summary>
		public event EventHandler AfterAusgeben1;

		/// <summary>
		/// Handles each Layout/Images/Image that has a Component. The component's chart is rendered
		/// as an EMF sized to the report's OLE object with the same Name, and the
		/// FormelNameLocation formula is set to the quoted temporary path. The component is removed
		/// right afterwards, and also in the catch when creation or export fails.
		/// </summary>
		private void MakeImages(XPathNavigator navLayImages, Report oneReport)
		{
			object toClose = null;
			try
			{
				foreach (XPathNavigator navImageRef in navLayImages.Select("./Image"))
				{
					XPathNavigator navComponent = navImageRef.SelectSingleNode("./Component");

					if (navComponent != null)
					{
						string imageFile = System.IO.Path.GetTempFileName();

						toClose = ComponentCreater.Create(navComponent, WorkItem, false, "ImageComponent");

						ISmartPart smartPart = toClose as ISmartPart;
						ChartView chartView = smartPart.PlatformObject as ChartView;

						String reportfieldname = navImageRef.GetAttribute("Name", string.Empty);

						// ermitteln der Groesse der BildPlatzers im Report, wird gebraucht fuer Resize des Images.
						int hoehe = 0, breite = 0;

						// Stops at the first OLE object with that name; the outer check then ends
						// the section loop, because a height was found.
						foreach (Section oneSection in oneReport.Sections)
						{
							if (hoehe != 0)
								break;

							foreach (IReportObject obj2 in oneSection.ReportObjects)
							{
								ICROleObject roleObject = obj2 as ICROleObject;
								if (roleObject != null && roleObject.Name == reportfieldname)
								{
									hoehe = roleObject.Height;
									breite = roleObject.Width;
									break;
								}
							}
						}

						if (hoehe != 0 && breite != 0)
						{
							// The object size is divided by 56.7 and truncated, so a height of
							// 5670 and a width of 11340 give Size(200, 100).
							double heightImage = (int)(hoehe / 56.7);
							double widthImage = (int)(breite / 56.7);
								
							Size imageSize = new Size((int)widthImage, (int)heightImage);

							XPathNavigator iPr = navComponent.SelectSingleNode("./Properties");
							if (iPr != null)
							{
								ComponentCreater.AssignStdProperties(chartView, iPr);
							}

							chartView.ExportEmf(imageFile, imageSize);

							if (m_ImageFiles == null)
								m_ImageFiles = new List<string>();
							// Recorded so that ShowData deletes the file after output.
							m_ImageFiles.Add(imageFile);

							string formelvalue = navImageRef.GetAttribute("FormelNameLocation", string.Empty);
								 
							try
							{
								FormulaFieldDefinition pfd = oneReport.FormulaFields.GetItemByName(formelvalue);
								pfd.Text = "\"" + imageFile + "\"";
							}
							catch(Exception ex)
							{
								Kernel.Helper.TraceError(ReportsOPCodes.EngineException, ex);
								Kernel.Helper.TraceError(ReportsOPCodes.Crystal, "Formelname " + formelvalue + " not exists");

								// A missing formula name aborts the whole report after tracing,
								// unlike the page formulas, which are only traced.
								throw;
							}
						}

						if (toClose != null)
						{
							ISmartPartManager smartPartManager = WorkItem.Services.Get <ISmartPartManager>();
							if (smartPartManager != null)
							{
								smartPartManager.RemoveSmartPart (toClose as ISmartPart, WorkItem);
							}

							toClose = null;
						}
					}
				}
			}
			catch (Exception ex)
			{
				if (toClose != null)
				{
					ISmartPartManager smartPartManager = WorkItem.Services.Get <ISmartPartManager>();
					if (smartPartManager != null)
					{
						smartPartManager.RemoveSmartPart (toClose as ISmartPart, WorkItem);
					}
				}
				Kernel.Helper.TraceError(ReportsOPCodes.Crystal, ex);
				throw;
			}
		}

		#region PrintImages
		/// <summary>
		/// Builds one print image list per Layout/PrintImages element. The list is stored in
		/// CrystalTabellen.m_Data under the element's parTableName attribute, or under PrintImage
		/// when that attribute is empty. Each Image is either loaded from ImageFile or rendered
		/// from a chart Component through GetStreamToPrint, and its ImageKey must parse as a 16-bit
		/// number.
		/// </summary>
		private void MakePrintImages(XPathNavigator navEngineCrystal, Report oneReport)
		{
			object toClose = null;
			try
			{
				string tablename = string.Empty;

				foreach (XPathNavigator navPrintImages in navEngineCrystal.Select("./Layout/PrintImages"))
				{
					IMetaDataSpecificService mds = WorkItem.Services.Get<IMetaDataSpecificService>();
					IPrintImageList printImageList = new PrintImageList(mds.DataObjectsContext);

					foreach (XPathNavigator navImageRef in navPrintImages.Select("./Image"))
					{
						// tablename is read only inside the Image loop, so an element without
						// Image children keeps the previous element's name, or empty for the first
						// element.
						tablename = navPrintImages.GetAttribute("parTableName", string.Empty);

						string height = navImageRef.GetAttribute("Height", string.Empty);
						string width = navImageRef.GetAttribute("Width", string.Empty);
						// Defaults to 255 by 150; Height and Width override it and must fit into a
						// 16-bit integer.
						Size imageSize = new Size(255, 150);

						if (height != string.Empty)
							imageSize.Height = (int)Convert.ToInt16(height);

						if (width != string.Empty)
							imageSize.Width = (int)Convert.ToInt16(width);

						string key = navImageRef.GetAttribute("ImageKey", string.Empty);

						string imageFile = navImageRef.GetAttribute("ImageFile", string.Empty);

						string alignment = navImageRef.GetAttribute("Alignment", string.Empty).ToLower();

						String reportfieldname = navImageRef.GetAttribute("ReportFieldName", string.Empty);


						// Pfad des Images vorhanden, state State laden.
						if (imageFile != string.Empty)
						{
							double crystalWidthImage;
							object imageData = ReadImageToState(imageFile, out crystalWidthImage);

							IPrintImage prImage = printImageList.NewPrintImage();
							prImage.ImageKey = Convert.ToInt16(key);
							prImage.ImageValue = imageData;
							printImageList.Add(prImage);

							// Every blob object whose name equals ReportFieldName is moved. Right
							// puts it at page width minus image width minus 20, center at half of
							// each minus 20, and any other value keeps its position. Example: page
							// width 6236 and image width 1455 give 4761 for right and 2371 for
							// center.
							foreach (Section oneSection in oneReport.Sections)
							{
								foreach (IReportObject obj2 in oneSection.ReportObjects)
								{
									IBlobFieldObject blobObject = obj2 as IBlobFieldObject;
									if (blobObject != null && blobObject.Name == reportfieldname)
									{
										int paperwidth = this.GetCrystalWithReportWithoutMargin();
										if (alignment == "right")
											blobObject.Left = paperwidth - (int)crystalWidthImage - 20;
										else if (alignment == "center")
											blobObject.Left = (paperwidth / 2) - ((int)crystalWidthImage / 2) - 20;
									}
								}
							}

							// An Image that has a file never uses its Component.
							continue;
						}


						XPathNavigator navImageComponent = navImageRef.SelectSingleNode("./Component");

						if (navImageComponent != null)
						{
							toClose = ComponentCreater.Create(navImageComponent, WorkItem, false, "ImageComponent");

							ISmartPart smartPart = toClose as ISmartPart;
							ChartView chartView = smartPart.PlatformObject as ChartView;

							//nun noch die Properties der Komponente
							XPathNavigator iPr = navImageComponent.SelectSingleNode("./Properties");
							if (iPr != null)
							{
								ComponentCreater.AssignStdProperties(chartView, iPr);
							}

							IPrintImage prImage = printImageList.NewPrintImage();
							prImage.ImageKey = Convert.ToInt16(key);
							prImage.ImageValue = chartView.GetStreamToPrint(imageSize, myPsDocInfo.DocumentPrinterName);

							printImageList.Add(prImage);

							if (toClose != null)
							{
								ISmartPartManager smartPartManager = WorkItem.Services.Get<ISmartPartManager>();
								if (smartPartManager != null)
								{
									smartPartManager.RemoveSmartPart(toClose as ISmartPart, WorkItem);
								}

								toClose = null;
							}
						}
					}

					// m_Data was created in ShowData before any report was processed, so this cast
					// finds the shared table.
					if (WorkItem.State != null && printImageList != null)
					{
						if (tablename != string.Empty)
							((Hashtable)CrystalTabellen.m_Data)[tablename] = printImageList;
						else
							((Hashtable)CrystalTabellen.m_Data)["PrintImage"] = printImageList;
					}
				}
			}
			catch (Exception ex)
			{
				if (toClose != null)
				{
					ISmartPartManager smartPartManager = WorkItem.Services.Get<ISmartPartManager>();
					if (smartPartManager != null)
					{
						smartPartManager.RemoveSmartPart(toClose as ISmartPart, WorkItem);
					}
				}
				Kernel.Helper.TraceError(ReportsOPCodes.Crystal, ex);
				throw;
			}
		}
		#endregion PrintImages


        /// <summary>
        /// Handles each RTF_HTML entry. The whole Filename text is read with its lines joined
        /// without separators, every double quote is doubled, and the Formelname formula becomes
        /// that quoted string. Example: the lines a "b" and c give "a ""b""c". A read or lookup
        /// failure for one entry is only written to the console, and the next entry is processed.
        /// </summary>
        private void MakeRTF_HTML(XPathNavigator navEngineCrystal, Report oneReport)
        {
            try
            {
                foreach (XPathNavigator navRTF_HTMLS in navEngineCrystal.Select("./Layout/RTF_HTMLS"))
                {
                    foreach (XPathNavigator navimage in navRTF_HTMLS.Select("./RTF_HTML"))
                    {
						string dateiname = navimage.GetAttribute("Filename", "");
						string formel = navimage.GetAttribute("Formelname", "");


                        System.Text.StringBuilder sb_string = new System.Text.StringBuilder(300000);
                        bool for1 = true;
                        string for1s = string.Empty;
                        string line;
                        try
                        {
                            using (System.IO.StreamReader sr = new System.IO.StreamReader(dateiname))
                            {
                                while ((line = sr.ReadLine ())  != null)
                                {
                                    if (for1)
                                        for1 = false;
                                    else
                                        for1s += " & ";

                                    for1s += "\"";
                                    for1s += line;
                                    for1s += "\"";
                                    
									sb_string.Append(line);
                                }

                                FormulaFieldDefinition pfd = oneReport.FormulaFields.GetItemByName(formel);
                                string value = sb_string.ToString();
                                string x = value.Replace("\"", "\"\"");
                                string Params = "\"" + x  + "\"";
                                pfd.Text = Params;
                            }
                        }
                        catch (Exception e)
                        {
                            Console.WriteLine("The file could not be read:");
                            Console.WriteLine(e);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                Kernel.Helper.TraceError(ReportsOPCodes.Crystal, ex);
                throw;
            }
        }


		/// <summary>
		/// Extension point for derived views, called last for every report with its number, 0 for
		/// the main report; the base does nothing.
		/// </summary>
		public virtual void DoReportAdditional(int reportNr, Report report)
		{
		}

		#region GUIDScheisse
		/// <summary>
		/// Puts the GUID as a new first argument into every matching call and keeps the character
		/// before it. Example: x + Variable("Datum") becomes x + Variable("&lt;guid&gt;","Datum"),
		/// with the GUID in its default hyphenated form.
		/// </summary>
		private static string InsertGuidToVariable(Guid guid, string formelvalue)
		{
			return VariableReplace.Replace(formelvalue,"${pre}${var}\"" + guid +"\",");
		}
#endregion GUIDScheisse

		/// <summary>
		/// Forwards this control's client size to the embedded preview window, but not before the
		/// job and the print document exist, and not while SC_CLOSE is being handled.
		/// </summary>
		private void CrystalView_Resize(object sender, EventArgs e)
		{
			if (this.JobDefinition != null)
			{
				Control view = sender as Control;

				if (view != null && myPsDocInfo != null)
				{
					if(! m_Inside_SCClose)
						myPsDocInfo.ResizePreviewWindow(0, view.ClientSize.Width, view.ClientSize.Height);
				}
			}
		}

		/// <summary>
		/// Caches the action manager on first use. Guard throws when the work item has none, and
		/// without a work item null is returned.
		/// </summary>
		private IAction GetAction(string name)
		{
			IAction action = null;
			if (m_Actionmanager == null)
			{
				if (WorkItem != null)
				{
					m_Actionmanager = WorkItem.Services.Get<IActionManager>();
					Guard.ArgumentNotNull(m_Actionmanager, "no ActionManager");
				}
			}

			if (m_Actionmanager != null)
			{
				action = m_Actionmanager.GetAction(name);
			}
			return action;
		}

		/// <summary>
		/// WM_CLOSE is swallowed and WM_DESTROY disposes the view. A left or right click in a child
		/// posts message 7 to this control. SC_CLOSE runs the ClosePreview action for a preview
		/// with output and never reaches the base class, while other system commands do.
		/// </summary>
		protected override void WndProc(ref Message m)
		{
			if (m.Msg == 0x10) // WM_CLOSE
			{
								// Do nothing - so nothing happens
				return;
			}

			// Not while the view is being disposed: Mono destroys the handle inside Dispose and sends
			// WM_DESTROY at once, so disposing again would recurse.
			if (m.Msg == 0x0002/*WM_DESTROY*/ && !this.Disposing)
			{
				base.Dispose();
			}

			if (m.Msg == 0x0210 /* WM_PARENTNOTIFY */)
			{
				if (m.WParam.ToInt32() == 0x0201/* WM_LBUTTONDOWN*/ || m.WParam.ToInt32() == 0x0204 /* WM_RBUTTONDOWN */)
				{
					PostMessage(base.Handle, 7, 0, 0);
				}
			}

			//Waer schoen, wenn die Preview sich mit dem Schließen-Button schliessen liesse.
			if (m.Msg == 0x0112)
			{
				if (m.WParam.ToInt32() == 0xF060)
				{
					// A second SC_CLOSE that arrives while ClosePreview is running is dropped.
					if (m_Inside_SCClose == true)
					{
					}
					else
					{
						try
						{
							m_Inside_SCClose = true;

							// The action is skipped when the view is disposed, when the job is not
							// a preview or has noOutput, or when the work item is already closed.
							if (!IsDisposed && this.JobDefinition.Job == JobTypes.Preview &&
								(this.JobDefinition.JobSub & JobSubTypes.noOutput) != JobSubTypes.noOutput)
							{
								IAction action = GetAction("Torderel.Irw.Common.Report.ClosePreview");
								if (action != null)
								{
									if (WorkItem.Status != WorkItemStatus.Closed)
									{
										action.Execute();
									}
								}
								m.Result = IntPtr.Zero;
							}
						}
						finally
						{
							m_Inside_SCClose = false;
						}
					}
				}
				else
				{
					base.WndProc(ref m);
				}

				return;
			}

			base.WndProc(ref m);
		}

		/// <summary>
		/// TAB and Enter key-downs are consumed and only move the focus to this control; SC_CLOSE
		/// system commands are consumed here as well.
		/// </summary>
		public override bool PreProcessMessage(ref Message msg)
		{
			if (msg.Msg == 0x0100) // keyDown-Eintrag im Messages-Array
			{
				if (msg.WParam.ToInt32() == 0x9 || msg.WParam.ToInt32() == 13) // TAB/Enter
				{
					this.Focus();
					return true;
				}
			}

			//Waer schoen, wenn die Preview sich mit dem Schließen-Button schliessen liesse.
			if (msg.Msg == 0x0112) // 0x0112 WM_SYSCOMMAND
			{
				if (msg.WParam.ToInt32() == 0xF060) // SC_CLOSE
				{
					return true;
				}
			}

			return base.PreProcessMessage(ref msg);
		}

		/// <summary>
		/// Cleanup runs only when ShowData got as far as a print document. The document is removed
		/// from the print manager, with RemoveSaveDoc for a PrintManagerPC preview, RemoveDoc
		/// otherwise, and errors ignored. Held data is cleared, and the report is ended under the
		/// same GUID passed to StartReport. Any exception, including one from base.Dispose, is
		/// traced instead of thrown.
		/// </summary>
		protected override void Dispose (bool disposing)
		{
			try
			{
				if (disposing)
				{
					if (components != null)
					{
						components.Dispose();
						components = null;
					}

					if (myPsDocInfo != null)
					{
						XPathNavigator myReport = this.JobDefinition.Node.CreateNavigator();
						try
						{
							if ((m_JobDefinition.PrintManager as PrintManagerPC) != null && this.JobDefinition.Job == JobTypes.Preview)
								(this.JobDefinition.PrintManager as PrintManagerPC).RemoveSaveDoc(myReport);
							else
								this.JobDefinition.PrintManager.RemoveDoc(myReport);
						}
						catch (Exception)
						{
						}

						if (m_HoldBindings)
						{
							//Die Datenhaltung wegmachen
							Hashtable hashtale = CrystalTabellen.m_Data as Hashtable;
							if (hashtale != null)
								hashtale.Clear();
							CrystalTabellen.m_Data = null;
						}


						string guid = m_VarsGuid.ToString();
						CrystalProxy.Create().EndReport(guid);

						myPsDocInfo = null;
					}

					myvars = null;
				}

				base.Dispose (disposing);
			}
			catch(Exception ex)
			{
				Kernel.Helper.TraceError(ReportsOPCodes.EnginesCommon, ex);
			}
		}

		private void FireAfterAusgeben1()
		{
			if (AfterAusgeben1 !=null)
				AfterAusgeben1(this, EventArgs.Empty);
		}

		private void FireRefreshSmartPartInfo()
		{
			EventHandler eh = RefreshSmartPartInfo;
			if(eh != null)
				eh(this, EventArgs.Empty);
		}

		private void CrystalView_Enter(object sender, EventArgs e)
		{
			// Mono has no user32: there the preview control that the print service put into this view
			// gets the focus.
			if (Environment.OSVersion.Platform != PlatformID.Win32NT)
			{
				if (this.Controls.Count > 0)
					this.Controls[this.Controls.Count - 1].Focus();
				return;
			}

			// On Windows the focus follows the window chain: from this handle to the last window
			// at its level, then to that window's first child, then twice to the last window at
			// that level, and SetFocus goes to the result.
			IntPtr childHwnd = GetWindow(this.Handle,(int)GWCmd.GW_HWNDLAST);
			childHwnd = GetWindow(childHwnd,(int)GWCmd.GW_CHILD);
			childHwnd = GetWindow(childHwnd,(int)GWCmd.GW_HWNDLAST);
			childHwnd = GetWindow(childHwnd,(int)GWCmd.GW_HWNDLAST);
			SetFocus(childHwnd);
		}

		/// <summary>
		/// Returns the image bytes in the image's own raw format, together with its width in report
		/// units: the width in cm times the 5668 factor of the comment, divided by 10, plus 1.1
		/// percent. Example: 960 pixels at 96 dpi give 25.4 cm, then 25.4 × 5668 / 10 = 14396.72,
		/// and times 1.011 about 14555.
		/// </summary>
		private object ReadImageToState(string fullFileName, out double crystalWidthImage)
		{
			//              0.3937 inch = 1 cm    --- CrystalWidth geht von 15.876 cm (9524/6000) Breite aus (1 / 6000 = 1.6666 mm) bzw. 5.668 crystal-Punkte je mm.
			// Bild-Anzeigen - Crystal rechnet mit 5668 pro 10mm * Breite (für die Ausmaße im Report)
			// je kleiner die Zahl, desto kleiner die Breite, desto niedriger im Report

			// Aufloesung 96 * 10 * 1/0.3937 = 2435
			//
			// ______ Die Höhe wird explizit nicht angegeben, da sonst das Bild verzerrt wird.

			Image imageSI = Kernel.Helper.LoadImage(fullFileName, true);

			double crystalWidthCm = (imageSI.Width * 25.4/ imageSI.HorizontalResolution / 10);
			crystalWidthImage = crystalWidthCm * 5668 / 10;

			crystalWidthImage = crystalWidthImage * 1.011; // Addition, im Juni 2010 hat das Bild nicht gestimmt.

			using (MemoryStream m = new MemoryStream())
			{
				imageSI.Save( m, imageSI.RawFormat );
				return m.GetBuffer();
			}
		}

		/// <summary>
		/// Page width inside the margins for the current orientation. Portrait starts from 11904,
		/// any other orientation from 16834, and each margin is scaled by 5668/1000 with integer
		/// division. Example: portrait with margins of 500 and 500 gives 11904 − 2834 − 2834 =
		/// 6236.
		/// </summary>
		private int GetCrystalWithReportWithoutMargin()
		{
			int paperheight;

			if (myPsDocInfo.Orientation == (int)ReportOrientation.Portrait)
			{
				paperheight = 11904;
			}
			else
			{
				paperheight = 16834;
			}

			int rest = paperheight - (myPsDocInfo.MarginLeft * 5668 / 1000) - (myPsDocInfo.MarginRight * 5668 / 1000);

			return rest;
		}
	}
}
