/*
 * Drives one print-service COM document through preview, printing, export and RTF conversion for a
 * job definition. The constructor stores the document and service, then ReadDocumentFields fetches
 * the layout, printer class and the margin, duplex-form, head/foot and format structs once. The
 * public margin and format properties edit those cached structs, and the layout sees the edits
 * only after WriteDocumentFields hands them back. Each output method picks an execution tool from
 * those installed for rich text and fills option, PDF or export data from the job's XML node. It
 * then calls Execute, and on success CalculatePage reads the page count back into the job
 * definition. Export runs in two steps: step 1 writes the file, and step 2 converts image or email
 * output through a temporary document or opens the result with the shell.
 */
#define ERROR_TRACE
using System;
using System.Windows.Forms;
using System.Diagnostics;
using System.Runtime.InteropServices;
using System.IO;
using System.Xml;
using System.Xml.XPath;

using TORDEREL.DruckService.Interop.DVBSPrintSrv;


using Torderel.Framework.Diagnostics;
using Torderel.Irw.BusinessComponents.RWTelemodulPro.Common.Interface;

using Torderel.PDFIntegration.PDFPrintmanager;

namespace Torderel.Irw.BusinessComponents.RWTelemodulPro.Common.Business
{
    /// <summary>
    /// This component implements IPrintDocument 
    /// </summary>
	public class PrintDocumentPC : IPrintDocument
    {

		/// <summary>
		/// Names of layout extended attributes that GetAllExtAttributes reads, split into
		/// integer-valued names and string-valued names; empty names are skipped there.
		/// </summary>
		public struct ExtAttributes
		{
			/// <summary>
			/// Each of these twelve names is read with GetExtAttributeVal and becomes one child
			/// element of the XML produced by GetAllExtAttributes.
			/// </summary>
			internal static string[] AttributVal = 
				new string[] {"bKopf", "bBMJText", "bProduktName", "bDatum", "bZeit", 
								"bMandant", "bListenName", "bSeitenNr", "bFuss", "bLogo", "bVerarbStatus", "Numerierung"};
			/// <summary>
			/// Its only entry is empty, and GetAllExtAttributes skips empty names, so the string
			/// loop adds no elements.
			/// </summary>
			internal static string[] AttributText = new string[] {""};
		}

		/// <summary>
		/// HRESULT values as defined for Windows COM: success, success returning false, operation
		/// aborted, and missing security credentials.
		/// </summary>
		private const int S_OK = 0; //from winerror.h 
		private const int S_FALSE = 1; //from winerror.h 
		private const int E_ABORT = -2147467260; //from winerror.h 
		private const int SEC_E_NO_CREDENTIALS = -2146893042; //from winerror.h 


		/// <summary>
		/// The COM document every preview, print and export call goes through; it is set once in
		/// the constructor and never replaced.
		/// </summary>
		private IOlePrintDoc printDoc = null;
		/// <summary>
		/// Service that supplies the printer class, the installed tool list, execution tool
		/// selection and temporary documents (AddDoc/RemoveDoc).
		/// </summary>
		private IOlePrintService printService = null;
		/// <summary>
		/// Layout of printDoc, fetched in ReadDocumentFields; the margin, duplex-form, head/foot
		/// and format structs below are read from it.
		/// </summary>
		private IOlePrintLayout printLayout = null;
		private IOlePrinter printer = null;
		/// <summary>
		/// Margin struct from the layout; edits through MarginLeft and the other margin properties
		/// reach the layout only when WriteDocumentFields passes it to SetMarginsObject.
		/// </summary>
		private IPSOleStructMargins printMargins = null;
		private IPSOleStructFormat paperFormat = null;
		/// <summary>
		/// Duplex-form struct holding Bundsteg; written back through SetDuplexFormObject in
		/// WriteDocumentFields.
		/// </summary>
		private IPSOleStructDuplexForm duplexForm = null;
		/// <summary>
		/// Head and footer struct holding HeadMargin, FootMargin and the bOddEven and bFirstPage
		/// bytes; written back through SetHeadAndFootObject.
		/// </summary>
		private IPSOleStructHeadAndFoot headAndFoot = null;

		private IOlePrintService PrintService
		{
			get { return printService; }
			set { printService = value; }
		}

		private IOlePrintLayout PrintLayout
		{
			get { return printLayout; }
		}

		private IOlePrinter Printer
		{
			get { return printer; }
		}

		private IPSOleStructMargins PrintMargins
		{
			get { return printMargins; }
		}

		/// <summary>
		/// The margin properties read and write the cached margins struct directly, with no null
		/// check, so they depend on ReadDocumentFields having obtained a margins object from the
		/// layout.
		/// </summary>
		public short MarginRight
		{
			get { return PrintMargins.nRight; }
			set { PrintMargins.nRight = value; }
		}

		public short MarginLeft
		{
			get { return PrintMargins.nLeft; }
			set { PrintMargins.nLeft = value; }
		}

		public short MarginTop
		{
			get { return PrintMargins.nTop; }
			set { PrintMargins.nTop = value; }
		}

		public short MarginBottom
		{
			get { return PrintMargins.nBottom; }
			set { PrintMargins.nBottom = value; }
		}

		private IPSOleStructFormat PaperFormat
		{
			get { return paperFormat; }
			set { paperFormat = value; }
		}

		/// <summary>
		/// AusgebenExportStep2 compares this value with Orientation.Querformat to choose a
		/// landscape or portrait print type for the temporary document.
		/// </summary>
		public short Orientation
		{
			get { return PaperFormat.nOrientation; }
			set { PaperFormat.nOrientation = value; }
		}

		public short PaperSize
		{
			get { return PaperFormat.nPaperSize; }
			set { PaperFormat.nPaperSize = value; }
		}

		private IPSOleStructDuplexForm DuplexForm
		{
			get { return duplexForm; }
		}

		/// <summary>
		/// Stored in the duplex-form struct; ExecuteRtfUndefined temporarily sets it to -1 and
		/// restores it afterwards.
		/// </summary>
		public short Bundsteg
		{
			get { return DuplexForm.nBundsteg; }
			set { DuplexForm.nBundsteg = value; }
		}

		private IPSOleStructHeadAndFoot HeadAndFoot
		{
			get { return headAndFoot; }
		}

		public short HeadMargin
		{
			get { return HeadAndFoot.nHeadMargin; }
			set { HeadAndFoot.nHeadMargin = value; }
		}

		public short FootMargin
		{
			get { return HeadAndFoot.nFootMargin; }
			set { HeadAndFoot.nFootMargin = value; }
		}

		/// <summary>
		/// DocumentPrinterName is the target printer for PDFAusgebenPrint and for the output units
		/// of both PDF output methods.
		/// </summary>
		public string DocumentPrinterName
		{
			// den tatsächlichen Druckernamen ermitteln, er kann deutlich von dem
			// unterschieden, den wir brauchen
			get
			{
				IPSOleStructPrinter pPrinter = null;
				try
				{
					// The layout's printer name is the starting value; GetPSPrinterData receives
					// it by ref and may overwrite it, and whatever it leaves there is returned.
					pPrinter = PrintLayout.GetPSPrinterObject() as IPSOleStructPrinter;
					string printerName = pPrinter.strPrinterName, driver = "", port = "";
					bool bPrintToFile = false;
					object devMode = null;
					GetPSPrinterData(ref printerName, ref driver, ref port, ref bPrintToFile, ref devMode);
					return printerName;
				}
				finally
				{
					// Only the local reference is cleared; no COM release call is made on the
					// struct.
					if (pPrinter != null)
						pPrinter = null;
				}
			}
		}

		/// <summary>
		/// Asks the printer class to resolve the layout's stored printer name (flag true);
		/// PrinterDuplexSettings uses this resolved name to test duplex capability.
		/// </summary>
		public string RealPrinterName
		{
			// den tatsächlichen Druckernamen ermitteln, er kann deutlich von dem
			// unterschieden, den wir brauchen
			get
			{
				IPSOleStructPrinter pPrinter = null;
				try
				{
					pPrinter = PrintLayout.GetPSPrinterObject() as IPSOleStructPrinter;

					return Printer.GetPrinterName(pPrinter.strPrinterName, true);
				}
				finally
				{
					if (pPrinter != null)
						pPrinter = null;
				}
			}
		}


		/// <summary>
		/// Same resolution as RealPrinterName, but it starts from the printer class's general
		/// printer object instead of the layout's printer struct.
		/// </summary>
		public string GeneralPrinterName
		{
			// wie RealPrinterName, aber für Softwareeigenen Druckernamen
			get
			{
				IPSOleStructGeneralPrinter pGeneralPrinter = null;
				try
				{
					pGeneralPrinter = Printer.GetGeneralPrinterObject() as IPSOleStructGeneralPrinter;
					return Printer.GetPrinterName(pGeneralPrinter.strPrinterName, true);
				}
				finally
				{
					if (pGeneralPrinter != null)
						pGeneralPrinter = null;
				}
			}
		}

		/// <summary>
		/// The duplex value stored in the layout; DuplexSettingCurrentReport treats 0 as "not set"
		/// and then falls back to the printer's own setting.
		/// </summary>
		public int DocumentDuplexSettings // hier wird der Drucktreiber überschrieben, so dass die Einstellung im Drucker uninteressant wird !!!
		{
			get
			{ 
				return PrintLayout.GetDuplexPrint();
			}
		}

		/// <summary>
		/// Resolution order: with the general printer active, its duplex value is used; otherwise
		/// the layout value, and if that is 0, the printer value. Example: layout 0 on a printer
		/// that is not duplex-capable gives PrinterDuplexSettings = 1.
		/// </summary>
		public int DuplexSettingCurrentReport
		{
			get
			{
				int nDuplex = 0;
				if (IsGeneralPrinterActivated())
				{
					nDuplex = GeneralPrinterDuplexSettings;
				}
				else
				{
					nDuplex = DocumentDuplexSettings;
					if (nDuplex == 0)
						nDuplex =  PrinterDuplexSettings;
				}
				return nDuplex;
			}
		}


		public int PrinterDuplexSettings
		{
			// mit Berücksichtigung von Ex und In
			get 
			{ 
				// Capability is tested on the resolved RealPrinterName, while the duplex value is
				// queried with the layout's raw printer name.
				if (Printer.IsDuplexPrinter(RealPrinterName))
				{
					IPSOleStructPrinter pPrinter = null; 
					try
					{
						pPrinter = PrintLayout.GetPSPrinterObject() as IPSOleStructPrinter;
						return Printer.GetDuplex(pPrinter.strPrinterName);
					}
					finally
					{
						if (pPrinter != null)
							pPrinter = null;
					}
				}
				else
				{
					// Any printer that is not duplex-capable reports 1 without asking GetDuplex.
					return 1; // simplex
				}
			}
		}


		public int GeneralPrinterDuplexSettings
		{
			// mit Berücksichtigung von Ex und In
			// hier wird der GeneralPrinterName benutzt
			get 
			{ 
				// Reads GeneralPrinterName again for each use, so both the capability test and
				// GetDuplex resolve the general printer name through the printer class separately.
				if (Printer.IsDuplexPrinter(GeneralPrinterName))
				{
					IPSOleStructPrinter pPrinter = null; 
					try
					{
						pPrinter = PrintLayout.GetPSPrinterObject() as IPSOleStructPrinter;
						return Printer.GetDuplex(GeneralPrinterName);
					}
					finally
					{
						if (pPrinter != null)
							pPrinter = null;
					}
				}
				else
				{
					return 1; // simplex
				}
			}
		}


		/// <summary>
		/// Only the first data source is exposed: the getter returns element 0 of the array from
		/// GetDataSources as a string, and the setter replaces all sources with a one-element
		/// array.
		/// </summary>
		public string DataSources
		{
			get
			{
                System.Array dataSourcesArray = null;
				dataSourcesArray = printDoc.GetDataSources() as System.Array;
                return dataSourcesArray.GetValue(0) as string;
			}
			set 
			{
				Guard.ArgumentNotNullOrEmptyString(value, "Empty String DataSources.");
                System.Array	dataSourcesArray = null;

				// A one-element array of element type object is built to hold the single source
				// passed to SetDataSources.
				dataSourcesArray = System.Array.CreateInstance(typeof(object), 1);
				dataSourcesArray.SetValue(value, 0);
				printDoc.SetDataSources(dataSourcesArray);
			}
		}

		/// <summary>
		/// Returns the file name held in the document's PDF data struct, as set by
		/// SetPdfDataSources, PreviewRtf or ExportRtfToPdf.
		/// </summary>
		public string GetPdfDataSources()
		{
			PSOleStructPDFData pdfStruct = printDoc.GetPDFDataObject() as PSOleStructPDFData;
			return pdfStruct.strFileName;
		}

		/// <summary>
		/// Setzen der PDF - Quelle zur Qualitätserhöhung auf Engines ab
		/// 4.1.0.107 (Classic,Ascona,Report220,Report230) ergänzte Parameterset
		/// </summary>
		/// <param name="value"></param>
		public void SetPdfDataSources(string value, IJobDefinition JobDefinition)
		{
			// With a null JobDefinition only this guard runs and the PDF struct is left unchanged.
			Guard.ArgumentNotNullOrEmptyString(value, "Empty String PdfDataSources.");
			if (JobDefinition != null)
			{
				PSOleStructPDFData pdfStruct = printDoc.GetPDFDataObject() as PSOleStructPDFData;
				pdfStruct.strFileName = value;
				// The parameter set ID comes from the print manager's settings; the struct is then
				// passed back with SetPDFDataObject so the document receives both fields.
				pdfStruct.ulParametersetID = JobDefinition.PrintManager.Settings.PdfParamSetID;
				printDoc.SetPDFDataObject((TORDEREL.DruckService.Interop.DVBSPrintSrv.PSOleStructPDFData)pdfStruct);
			}
		}
   

		public PrintDocumentPC(TORDEREL.DruckService.Interop.DVBSPrintSrv.IOlePrintDoc psPrintDoc, TORDEREL.DruckService.Interop.DVBSPrintSrv.IOlePrintService psPrintService)
		{

			// The service is checked before the document; both must be present because
			// ReadDocumentFields immediately dereferences both.
			Guard.ArgumentNotNull(psPrintService, "No valid Printservice.");
			Guard.ArgumentNotNull(psPrintDoc, "No valid PrintDoc.");
			
			printDoc = psPrintDoc;
			PrintService = psPrintService;
			// Every layout-dependent property and output method relies on the fields this call
			// fills.
			ReadDocumentFields();

		}

		private void ReadDocumentFields()
		{

			// The layout must be fetched first, because the margins, duplex-form, head/foot and
			// format structs are all read from it.
			printLayout = printDoc.GetPrintLayout() as IOlePrintLayout;

			printer = PrintService.GetPrinterClass() as IOlePrinter;
			printMargins = PrintLayout.GetMarginsObject() as IPSOleStructMargins;
			duplexForm = PrintLayout.GetDuplexFormObject() as IPSOleStructDuplexForm;
			headAndFoot = PrintLayout.GetHeadAndFootObject() as IPSOleStructHeadAndFoot;
			PaperFormat = PrintLayout.GetFormatObject() as IPSOleStructFormat;

		}

		/// <summary>
		/// Must follow any change made through the margin, format, Bundsteg or head/foot
		/// properties; RtfDoctypeUndefined and ExecuteRtfUndefined call it themselves.
		/// </summary>
		public void WriteDocumentFields()
		{
			PrintLayout.SetMarginsObject(PrintMargins);
			PrintLayout.SetDuplexFormObject(DuplexForm);
			PrintLayout.SetHeadAndFootObject(HeadAndFoot);
			PrintLayout.SetFormatObject(PaperFormat);
		}

		public bool IsGeneralPrinterActivated()
		{
			return Printer.IsGeneralPrinterActivated();
		}


		public string GetDefaultPrinter()
		{
			return Printer.GetDefaultPrinterName();
		}


		public void GetPSPrinterData(ref string printerName, ref string driver, ref string port, ref bool printToFile, ref object devMode)
		{
			IOlePrinter pPrinter = null;
 			// The printer class is fetched fresh from the service here rather than taken from the
 			// cached printer field; all five arguments are passed through by ref.
 			pPrinter = PrintService.GetPrinterClass() as IOlePrinter;
            pPrinter.GetPSPrinterData(ref printerName, ref driver, ref port, ref printToFile, ref devMode);
		}


		/// <summary>
		/// read attribute of integer from layout
		/// </summary>
		/// <param name="AttributeName">Name of integer</param>
		/// <returns></returns>
		public int GetExtAttributeVal(string AttributeName)
		{
			// Integer attribute read straight from the layout by name; GetAllExtAttributes calls
			// it once per name in ExtAttributes.AttributVal.
			Guard.ArgumentNotNullOrEmptyString(AttributeName, "Empty String AttributeName.");
			return PrintLayout.GetExtAttributeVal(AttributeName);
		}

		/// <summary>
		/// read attribute of string from layout
		/// </summary>
		/// <param name="AttributeName">Name of string</param>
		/// <returns></returns>
		public string GetExtAttributeText(string AttributeName)
		{
			Guard.ArgumentNotNullOrEmptyString(AttributeName, "Empty String AttributeName.");
			return PrintLayout.GetExtAttributeText(AttributeName);
		}

		/// <summary>
		/// returns all external attributes in XML format 		
		/// </summary>
		/// <returns></returns>
		public string GetAllExtAttributes()
		{
			// Builds an ExtAttributes root element with one child per non-empty attribute name.
			// Example: if bKopf reads 1, the result contains <bKopf>1</bKopf>.
			XmlDocument xmlDoc = new XmlDocument();
			XmlNode rootNode;
			rootNode = xmlDoc.CreateNode(XmlNodeType.Element, "ExtAttributes", "");
			rootNode = xmlDoc.AppendChild(rootNode);
			
			// read integers
			foreach (string attributName in PrintDocumentPC.ExtAttributes.AttributVal)
			{
				if (attributName != "")
				{
					XmlElement extVal = xmlDoc.CreateElement(attributName);
					extVal.InnerXml = GetExtAttributeVal(attributName).ToString();
					rootNode.AppendChild(extVal);
				}
			}
            // read strings
			foreach (string attributName in PrintDocumentPC.ExtAttributes.AttributText)
			{
				if (attributName != "")
				{
					XmlElement extVal = xmlDoc.CreateElement(attributName);
					extVal.InnerXml = GetExtAttributeText(attributName);
					rootNode.AppendChild(extVal);
				}
			}

			// Returns the whole document serialized as a string, with ExtAttributes as the root
			// element.
			return xmlDoc.InnerXml;
		}


		/// <summary>
		/// Single entry point to printDoc.Execute; callers pass a boolean for rvarSync, which is
		/// boxed into the object parameter.
		/// </summary>
		private bool Execute(int lAction, object rvarWnd, object rvarSync)
		{
			return printDoc.Execute(lAction, rvarWnd, rvarSync);
		}


		public void ResizePreviewWindow(int lType, int cx, int cy)
		{
			printDoc.ResizePreviewWindow(lType, cx, cy);
		}


		/// <summary>
		/// 
		/// </summary>
		/// <param name="parentobject">parent window of the report viewer</param>
		/// <param name="jobdefinition">interface of IJobinfo</param>
		public void PreviewRtf(object parentobject, IJobDefinition jobdefinition)
		{
			// A null jobdefinition makes the whole method a no-op. A parentobject that is not a
			// WinForms Control becomes null here and is handed to Guard.ArgumentNotNull.
			if (jobdefinition != null)
			{
				Control parentWindow = parentobject as System.Windows.Forms.Control;
				Guard.ArgumentNotNull((object) parentWindow, "No valid ParentWindow.");
				//erstmal RTF-Exporter auswählen und CreatePdf setzen
				// select tool export for rtf to pdf
				object obj = PrintService.GetInstalledToolObjects((int) RTFDocTypes.RTF_TYPE_RICH_TEXT);
				System.Array psToolInfos = obj as System.Array; 
				foreach (PSOleStructToolInfo psToolInfo in psToolInfos)
				{
					if (psToolInfo.ToolID == (int)ToolID.Rtf2PdfToolGUID)
						PrintService.SetExecutionToolObject((int) RTFDocTypes.RTF_TYPE_RICH_TEXT, 
                            (int)RTFActionTypes.RTF_ACTION_SELECT_EXPORT, psToolInfo);
				}

				// Read-modify-write: option bits not named below keep the values the document
				// already has.
				int lOptions = printDoc.GetOptions();

				lOptions |= (int) PrintDocumentOptions.psPDO_DisableCalcOutputInfo;
				lOptions &= ~((int) PrintDocumentOptions.psPDO_PassivePrePrint); //set preprint passiv
				lOptions &= ~((int) PrintDocumentOptions.psPDO_EnableExportButton);
				lOptions &= ~((int) PrintDocumentOptions.psPDO_HideExportButton);
                // Binary attachment jobs clear both send bits and the export-enable bit and
                // disable the document menu button; every other job sets both the enable and the
                // hide send bits.
                if (jobdefinition.Job == JobTypes.BinaryAttachments)
                {
                    lOptions &= ~((int)PrintDocumentOptions.psPDO_EnableSendButton);
                    lOptions &= ~((int)PrintDocumentOptions.psPDO_HideSendButton);
                    lOptions &= ~((int)PrintDocumentOptions.psPDO_EnableExportButton);
                    lOptions |= (int)PrintDocumentOptions.psPDO_DisableDocMenuButton;
                }
                else
                {
                    lOptions |= (int)PrintDocumentOptions.psPDO_EnableSendButton;
                    lOptions |= (int)PrintDocumentOptions.psPDO_HideSendButton;
                }

				printDoc.SetOptions(lOptions);

				// Anzeige 100% bei RTF - Preview
				printDoc.SetZoomLevel((short)ZoomLevel.psZoomLv100);

				// The PDF file name comes from the FileNameRunTime attribute of the job's Export
				// element and is written back only when that element exists; otherwise the struct
				// keeps its previous file name.
				PSOleStructPDFData PdfStruct = printDoc.GetPDFDataObject() as PSOleStructPDFData;
				
				XPathNavigator nav = jobdefinition.Node.CreateNavigator();
				// The job type name is spliced into the XPath and matched with contains(), so job
				// type Rtf also matches an Engine whose JobType is RtfNative, and the first match
				// in document order is used.
				XPathNavigator exportNav = nav.SelectSingleNode("./Engines/Engine[contains(@JobType,'" + jobdefinition.Job + "')]/Layout/Export");
				if (exportNav != null)
				{
					string fileName = exportNav.GetAttribute("FileNameRunTime","");
					
					PdfStruct.strFileName = fileName;
					printDoc.SetPDFDataObject(PdfStruct);
				}

                // Runs the preview; page counting happens inside AusgebenPreview only on success.
                AusgebenPreview(parentWindow, jobdefinition);
			}
		}

		public void RtfDoctypeUndefined(bool FormatBeibehalten)
		{
			// SetUndef runs first, and the explicit -1 assignments afterwards are applied on top
			// of whatever it leaves.
			PrintMargins.SetUndef();
			MarginLeft = (short) -1;
			MarginRight = (short) -1;
			MarginTop = (short) -1;
			MarginBottom = (short) -1;
			// With FormatBeibehalten true, orientation, paper size and paper dimensions are left
			// untouched; only margins, head/foot and Bundsteg are overwritten.
			if (!FormatBeibehalten)
			{
				PaperFormat.SetUndef();
				Orientation = (short)-1;
				PaperSize = (short) -1;
				PaperFormat.nPaperLength = (short) -1;
				PaperFormat.nPaperWidth = (short) -1;
				PaperFormat.strPaperFormat = "[!!!!!]";
			}
			HeadMargin = (short) -1;
			FootMargin = (short) -1;
			
			HeadAndFoot.bOddEven = (sbyte)-9;
			HeadAndFoot.bFirstPage = (sbyte)-9;
			Bundsteg = (short) - 1;
			
			// The layout receives the overwritten values only through this call.
			WriteDocumentFields();
		}


		/// <summary>
		/// Assigns the Rtf2Pdf tool to the change-printer action before printing; AusgebenPrint
		/// then executes and counts pages.
		/// </summary>
		public void PrintRtf(IJobDefinition jobdefinition)
		{
			//select tool print
			object obj = PrintService.GetInstalledToolObjects((int) RTFDocTypes.RTF_TYPE_RICH_TEXT);
			System.Array psToolInfos = obj as System.Array; 
			foreach (PSOleStructToolInfo psToolInfo in psToolInfos)
			{
				if (psToolInfo.ToolID == (int)ToolID.Rtf2PdfToolGUID)
					PrintService.SetExecutionToolObject((int) RTFDocTypes.RTF_TYPE_RICH_TEXT, 
                        (int)RTFActionTypes.RTF_ACTION_CHANGE_PRINTER, psToolInfo);
			}
			AusgebenPrint(jobdefinition);
		}



		/// <summary>
		/// Takes snapshots of the layout's margins, head/foot and duplex-form structs, overwrites
		/// the cached ones with -1 and -9, writes them, executes the action, then copies the
		/// snapshot values back and writes again. If Execute throws, the restore steps do not run.
		/// </summary>
		private bool ExecuteRtfUndefined(int lAction, object rvarWnd, bool fSync)
		{
			bool ret = true;
			IPSOleStructMargins RtfDocMargins = PrintLayout.GetMarginsObject() as IPSOleStructMargins;
			IPSOleStructHeadAndFoot RtfDocHeadFoot = PrintLayout.GetHeadAndFootObject() as IPSOleStructHeadAndFoot;
			IPSOleStructDuplexForm RtfDocDuplexForm = PrintLayout.GetDuplexFormObject() as IPSOleStructDuplexForm;
			MarginLeft = (short) -1;
			MarginRight = (short) -1;
			MarginTop = (short) -1;
			MarginBottom = (short) -1;
			HeadMargin = (short) -1;
			FootMargin = (short) -1;
			Bundsteg = (short) - 1;
			HeadAndFoot.bOddEven = (sbyte)-9;
			HeadAndFoot.bFirstPage = (sbyte)-9;
			WriteDocumentFields();
			// fSync is boxed into the object parameter of Execute; both export callers pass false.
			ret = Execute(lAction, rvarWnd, fSync);

			// Restoration reads from the structs fetched at entry, so the layout ends with the
			// values it held before this call.
			MarginLeft = RtfDocMargins.nLeft;
			MarginRight = RtfDocMargins.nRight;
			MarginTop = RtfDocMargins.nTop;
			MarginBottom = RtfDocMargins.nBottom;
			HeadMargin = RtfDocHeadFoot.nHeadMargin;
			FootMargin = RtfDocHeadFoot.nFootMargin;
			Bundsteg = RtfDocDuplexForm.nBundsteg;
			HeadAndFoot.bOddEven = RtfDocHeadFoot.bOddEven;
			HeadAndFoot.bFirstPage = RtfDocHeadFoot.bFirstPage;
			WriteDocumentFields();

			RtfDocMargins = null;
			RtfDocHeadFoot = null;
			RtfDocDuplexForm = null;

			return ret;
		}


		/// <summary>
		/// The Word exporter is taken to be any tool whose ID lies strictly between the print-tool
		/// and writer-tool values; the select-export action is set before the export runs because
		/// the RTF field callback needs a tool.
		/// </summary>
		public void ExportRtfToWord(IJobDefinition jobdefinition)
		{
            //select tool export for word, RTF Fields Callback function needs tool to be set
			object obj = PrintService.GetInstalledToolObjects((int) RTFDocTypes.RTF_TYPE_RICH_TEXT);
			System.Array psToolInfos = obj as System.Array; 
			foreach (PSOleStructToolInfo psToolInfo in psToolInfos)
			{
				if (psToolInfo.ToolID < (int)ToolID.Rtf2WriterToolGUID && psToolInfo.ToolID > (int)ToolID.Rtf2PrintToolGUID)
                    PrintService.SetExecutionToolObject((int)RTFDocTypes.RTF_TYPE_RICH_TEXT,
                        (int)RTFActionTypes.RTF_ACTION_SELECT_EXPORT, psToolInfo);
			}


			// Runs asynchronously (false) with undefined margins; pages are counted only when
			// Execute reports success.
			bool Succeeded = ExecuteRtfUndefined((int) RTFActionTypes.RTF_ACTION_OUTPUT_EXPORT, 0, false);
			if (Succeeded)
			{
				CalculatePage(jobdefinition);
			}
		}


		public void ExportRtfToWriter(IJobDefinition jobdefinition)
		{
            //select tool export for Writer
			object obj = PrintService.GetInstalledToolObjects((int) RTFDocTypes.RTF_TYPE_RICH_TEXT);
			System.Array psToolInfos = obj as System.Array; 
			foreach (PSOleStructToolInfo psToolInfo in psToolInfos)
			{
				// Unlike the Word export, only an exact match on Rtf2WriterToolGUID is selected.
				if (psToolInfo.ToolID == (int)ToolID.Rtf2WriterToolGUID)
                    PrintService.SetExecutionToolObject((int)RTFDocTypes.RTF_TYPE_RICH_TEXT,
                        (int)RTFActionTypes.RTF_ACTION_SELECT_EXPORT, psToolInfo);
			}

			bool Succeeded = ExecuteRtfUndefined((int) RTFActionTypes.RTF_ACTION_OUTPUT_EXPORT, 0, false);
			if (Succeeded)
			{
				CalculatePage(jobdefinition);
			}
		}

		/// <summary>
		/// Rtf nach Pdf konvertieren; Dialog z.B.ob ignoriert wird, ist immer false
		/// </summary>
		/// <param name="jobdefinition"></param>
		public void ExportRtfToPdf(IJobDefinition jobdefinition)
		{
			// A null jobdefinition makes this a no-op.
			if (jobdefinition != null)
			{
				//get structure of export tool and set parameter set
				PSOleStructPDFData PdfStruct = printDoc.GetPDFDataObject() as PSOleStructPDFData;
				// The parameter set ID is set on the local struct; the document receives it,
				// together with the file name, only at SetPDFDataObject after the tool selection.
				PdfStruct.ulParametersetID = jobdefinition.PrintManager.Settings.PdfParamSetID;
				
				//restlichen Paramater für den Exporter setzten
				// Quelldatei für den Acrobat Converter, RTF Datei 
				XPathNavigator nav = jobdefinition.Node.CreateNavigator();
				XPathNavigator exportNav = nav.SelectSingleNode("./Engines/Engine[contains(@JobType,'" + jobdefinition.Job + "')]/Layout/Export");
				// Without a matching Export element the struct keeps its previous file name as the
				// converter's source.
				if (exportNav != null)
				{
					string fileName = exportNav.GetAttribute("FileNameRunTime","");
					
					PdfStruct.strFileName = fileName;
				}

               //select tool export for pdf
				object obj = PrintService.GetInstalledToolObjects((int) RTFDocTypes.RTF_TYPE_RICH_TEXT);
				System.Array psToolInfos = obj as System.Array; 
				foreach (PSOleStructToolInfo psToolInfo in psToolInfos)
				{
					if (psToolInfo.ToolID == (int)ToolID.Rtf2PdfToolGUID)
                        PrintService.SetExecutionToolObject((int)RTFDocTypes.RTF_TYPE_RICH_TEXT,
                            (int)RTFActionTypes.RTF_ACTION_FILE_BASED_OUTPUT, psToolInfo);
				}
				printDoc.SetPDFDataObject(PdfStruct);
				// Runs synchronously (true), unlike the Word and Writer exports.
				bool Succeeded = Execute((int) RTFActionTypes.RTF_ACTION_FILE_BASED_OUTPUT, 0, true);
				if (Succeeded)
				{
					CalculatePage(jobdefinition);
				}
			}
		}

		/// <summary>
		/// Assigns the Rtf2Pdf tool to the clear-export action of the rich-text document type.
		/// </summary>
		public void SetExecutionToolExportRtf()
		{
			//select tool export for pdf
			object obj = PrintService.GetInstalledToolObjects((int) RTFDocTypes.RTF_TYPE_RICH_TEXT);
			System.Array psToolInfos = obj as System.Array; 
			foreach (PSOleStructToolInfo psToolInfo in psToolInfos)
			{
				if (psToolInfo.ToolID == (int)ToolID.Rtf2PdfToolGUID)
					PrintService.SetExecutionToolObject((int) RTFDocTypes.RTF_TYPE_RICH_TEXT, 
                        (int)RTFActionTypes.RTF_ACTION_CLEAR_EXPORT, psToolInfo);
			}
		}

		/// <summary>
		/// 
		/// </summary>
		/// <param name="parent">parent window of the report viewer</param>
		/// <param name="jobdefinition"></param>
		public void AusgebenPreview(Control parent, IJobDefinition jobdefinition)
		{

			Guard.ArgumentNotNull(parent, "No valid ParentWindow.");
			
			// The parent control's window handle is passed as the window argument and the call is
			// synchronous.
			bool Succeeded = Execute((int) PrintActionTypes.PRINT_ACTION_FILE_BASED_OUTPUT_PREVIEW, parent.Handle, true);
			

			if (Succeeded)
			{
			    CalculatePage(jobdefinition);
			}

		}

        /// <summary>
        /// Printcommand for Crystal, RTF and Binary
        /// </summary>
        /// <param name="jobdefinition"></param>
        public void AusgebenPrint(IJobDefinition jobdefinition)
        {
            // The Execute result is ignored here, so CalculatePage runs even when printing reports
            // failure.
            Execute((int)PrintActionTypes.PRINT_ACTION_FILE_BASED_OUTPUT_PRINT, 0, true);
            CalculatePage(jobdefinition);
        }

  
        public void AusgebenExport(IJobDefinition jobdefinition)
        {
            // Step 2 reads the export file name that step 1 stored in the export struct, so the
            // two steps must run in this order.
            this.AusgebenExportStep1(jobdefinition);
            this.AusgebenExportStep2(jobdefinition);
        }


		public void AusgebenExportStep1(IJobDefinition jobdefinition)
		{
			// A null job, or a missing Export element for the job type, ends the step without
			// executing anything; the missing element is also traced.
			if (jobdefinition != null)
			{
				PSOleStructExportData ExportStruct = printDoc.GetExportDataObject() as PSOleStructExportData;

                XPathNavigator nav = jobdefinition.Node.CreateNavigator();
                XPathNavigator exportnav = nav.SelectSingleNode("./Engines/Engine[contains(@JobType,'" + jobdefinition.Job.ToString() + "')]/Layout/Export");
                if (exportnav == null)
                {
                    Torderel.Framework.Diagnostics.Tracer.Error(Torderel.Framework.Diagnostics.TraceCategories.Default, "ExportCrystal Exportziel nicht gefunden");
                    return;
                }
                string fileName = exportnav.GetAttribute("FileNameRunTime", "");
		
				// Email, Image and TiffPrint export as TIFF, Binary as original, Rtf and RtfNative
				// as PDF. Pdf and TelemodulAttachments go through the PDF data struct instead. Any
				// other job type is traced but still exported with whatever export type the struct
				// already holds.
				switch (jobdefinition.Job)
				{
					case JobTypes.Email:
					case JobTypes.Image:
					case JobTypes.TiffPrint:
						ExportStruct.nExportType = (int)Torderel.Irw.BusinessComponents.RWTelemodulPro.Common.Interface.ExportTypes.psEXPORT_TYPE_TIFF;
						break;
                    case JobTypes.TelemodulAttachments:
                    case JobTypes.Pdf:
                        SetPdfDataSources(fileName, jobdefinition);
                        break;

                    case JobTypes.Binary:
						ExportStruct.nExportType = (int)Torderel.Irw.BusinessComponents.RWTelemodulPro.Common.Interface.ExportTypes.psEXPORT_TYPE_ORIGINAL;
                        break;
                    case JobTypes.Rtf:
                    case JobTypes.RtfNative:
						ExportStruct.nExportType = (int)Torderel.Irw.BusinessComponents.RWTelemodulPro.Common.Interface.ExportTypes.psEXPORT_TYPE_PDF;
                        break;
					default:
						Torderel.Framework.Diagnostics.Tracer.Error(Torderel.Framework.Diagnostics.TraceCategories.Default, "ExportCrystal Exportziel nicht unterstützt");
						break;
				}

				bool Succeeded = true;
				// Pdf and attachment jobs run the RTF file-based output action with the PDF struct
				// set above; all others get the file name in the export struct and run the export
				// action.
				if ((jobdefinition.Job == JobTypes.Pdf) || (jobdefinition.Job == JobTypes.TelemodulAttachments))
                {
				    Succeeded = Execute((int) RTFActionTypes.RTF_ACTION_FILE_BASED_OUTPUT ,0 ,true);
                }
				else
				{
                    ExportStruct.strFileName = fileName;
					printDoc.SetExportDataObject(ExportStruct);
                    Succeeded = Execute((int)ExportActionTypes.EXPORT_ACTION_EXPORT, 0, true);
				}

				if(Succeeded)
				{
                    // Page counting is skipped only for TiffPrint, and there only when the engine
                    // is named Ascona or no matching Engine element exists.
                    if (jobdefinition.Job != Torderel.Irw.BusinessComponents.RWTelemodulPro.Common.Interface.JobTypes.TiffPrint)
					    CalculatePage(jobdefinition);
                    else
                    {
                        XPathNavigator Navigator = jobdefinition.Node.CreateNavigator().SelectSingleNode("./Engines/Engine[contains(@JobType,'" + jobdefinition.Job + "')]");
                        if (Navigator != null)
                        {
                            string EngineName = Navigator.GetAttribute("Name", "");
                            if (!(EngineName=="Ascona"))
                                CalculatePage(jobdefinition);
                        }
                    }
                }
			}

		}

		 
		public void AusgebenExportStep2(IJobDefinition jobdefinition)
		{
			if (jobdefinition != null)
			{
				// Image and Email jobs re-export the step-1 file through a temporary document;
				// RtfNative and Archive jobs open the step-1 file with its associated application;
				// every other job type does nothing in this step.
				if ((jobdefinition.Job == Torderel.Irw.BusinessComponents.RWTelemodulPro.Common.Interface.JobTypes.Image) || (jobdefinition.Job == Torderel.Irw.BusinessComponents.RWTelemodulPro.Common.Interface.JobTypes.Email))
				{
					string strPrintType;

					strPrintType = "Textverarbeitung Hochformat";

					if(Orientation == (short)Torderel.Irw.BusinessComponents.RWTelemodulPro.Common.Interface.Orientation.Querformat)
					{
						strPrintType = "Textverarbeitung Querformat";
					}

                    // The temporary document takes the current document's name and a portrait or
                    // landscape word-processing print type chosen from Orientation.
                    IOlePrintDoc ptTemp = PrintService.AddDoc(printDoc.GetName(), strPrintType) as IOlePrintDoc;

					//select tool export per Tiff
					object obj = PrintService.GetInstalledToolObjects((int) RTFDocTypes.RTF_TYPE_RICH_TEXT);
					System.Array psToolInfos = obj as System.Array; 
					// Email uses the same in-range tool test as ExportRtfToWord; Image uses the
					// writer tool.
					if(jobdefinition.Job == Torderel.Irw.BusinessComponents.RWTelemodulPro.Common.Interface.JobTypes.Email)
					{
						foreach (PSOleStructToolInfo psToolInfo in psToolInfos)
						{
							if (psToolInfo.ToolID < (int)ToolID.Rtf2WriterToolGUID
                                && psToolInfo.ToolID > (int)ToolID.Rtf2PrintToolGUID)
                                PrintService.SetExecutionToolObject((int)RTFDocTypes.RTF_TYPE_RICH_TEXT,
                                    (int)RTFActionTypes.RTF_ACTION_SELECT_EXPORT, psToolInfo);
						}
					}
					else
					{
						foreach (PSOleStructToolInfo psToolInfo in psToolInfos)
						{
							if (psToolInfo.ToolID == (int)ToolID.Rtf2WriterToolGUID)
                                PrintService.SetExecutionToolObject((int)RTFDocTypes.RTF_TYPE_RICH_TEXT,
                                    (int)RTFActionTypes.RTF_ACTION_SELECT_EXPORT, psToolInfo);
						}
					}

                    // Imageexport ohne printer
                    System.Array Helperarray = null;
                    Helperarray = System.Array.CreateInstance(typeof(object), 1);

					PSOleStructExportData exportStruct = printDoc.GetExportDataObject() as PSOleStructExportData;
                    // The file written in step 1 becomes the temporary document's only data
                    // source.
                    Helperarray.SetValue(exportStruct.strFileName, 0);

                    ptTemp.SetDataSources(Helperarray);
                    // Runs asynchronously, and the temporary document is removed right after this
                    // call returns.
                    ptTemp.Execute((int)RTFActionTypes.RTF_ACTION_OUTPUT_EXPORT, 0, false);

                    PrintService.RemoveDoc(ptTemp);
					//delete rtf file

					try
					{
						// Any failure to delete the intermediate file is caught and ignored.
						File.Delete(exportStruct.strFileName);
					}
					catch(Exception ex)
					{
						ex.ToString();
					}
				}
				else if ((jobdefinition.Job == Torderel.Irw.BusinessComponents.RWTelemodulPro.Common.Interface.JobTypes.RtfNative) || (jobdefinition.Job == Torderel.Irw.BusinessComponents.RWTelemodulPro.Common.Interface.JobTypes.Archive))
				{
					// PDF- Datei zur Ausgabe bringen
					PSOleStructExportData exportStruct = printDoc.GetExportDataObject() as PSOleStructExportData;
					string fileName = exportStruct.strFileName;
					
					Process P = new Process() ;
					P.StartInfo.FileName = fileName ;
					// With shell execute, the file is opened by the application registered for its
					// extension.
					P.StartInfo.UseShellExecute = true ;
					P.Start() ;
				}
			}
		}

		/// <summary>
		/// Prints a PDF through a separate PDF print manager into a temporary .prn file for
		/// DocumentPrinterName and registers that file as an output unit of the job.
		/// </summary>
		public void PDFAusgebenPrint(IJobDefinition jobdefinition, string fileName)
		{
			if (jobdefinition != null)
			{
				TorderelPDFPrintManager pdfPrintMan = new TorderelPDFPrintManager();
				XPathNavigator nav = jobdefinition.Node.CreateNavigator();
				// The print job is named after the Name attribute of the job node; an absent
				// attribute gives an empty name.
				string reportname = nav.GetAttribute("Name","");
				pdfPrintMan.StartJob(reportname);
				PDFPrintDocumentData pdfDocData = new PDFPrintDocumentData();
          
				pdfDocData.PdfFileName = fileName; 
				pdfDocData.Security = null;
				pdfDocData.PasswordDialog = true;
        
				PDFInsertData insertData = new PDFInsertData();
        
				int Ret = pdfPrintMan.AddDocument(pdfDocData, insertData);
				// A return value of 1 means the document could not be added; both error-code
				// branches throw the same message containing the file name.
				if (Ret == 1)
				{
					if(pdfPrintMan.ErrorCode == 614) // PDdocument or Password wrong
					{
						throw new Exception(Resource.PrintDocumentPC_PDFAusgebenPrint_ + fileName);
					}
					else
					{
						throw new Exception(Resource.PrintDocumentPC_PDFAusgebenPrint_ + fileName);
					}
				}
				System.IO.FileInfo filetmp= ReportTempFiles.CreateTempFileExtention(".prn", true);
				pdfPrintMan.ExecutePrintToFile(DocumentPrinterName, filetmp.FullName, 0);
				pdfPrintMan.EndJob();
				// The .prn file is registered only after EndJob, together with the printer name it
				// was produced for.
				jobdefinition.PrintManager.AddFileOutputUnit(jobdefinition, filetmp.FullName, DocumentPrinterName);
			}
		}

		public void PDFAusgebenExport(IJobDefinition jobdefinition, string fileName)
		{
			if (jobdefinition != null)
			{
				// The PDF file itself is registered as the output unit, with no conversion.
				jobdefinition.PrintManager.AddFileOutputUnit(jobdefinition, fileName, DocumentPrinterName);
			}
		}

		public void SetToolFile(string fullReportPathName)
		{

			PrintLayout.GetToolFile();

			// SetChanged(false) after setting the report path keeps the layout from being marked
			// as modified by this call.
			Guard.ArgumentNotNullOrEmptyString(fullReportPathName, "Empty String ReportPathName.");
			PrintLayout.SetToolFile(fullReportPathName);
			PrintLayout.SetChanged(false);
		}

		public void SetOptionsCrystal(IJobDefinition jobdefinition)
		{
			if (jobdefinition != null)
			{
				// Read-modify-write of the Crystal viewer options; later steps override earlier
				// ones, so their order decides the final export state.
				int lOptions = printDoc.GetOptions();
                printDoc.SetZoomLevel((short)ZoomLevel.psZoomLv100);

                lOptions &= ~((int)PrintDocumentOptions.psPDO_HideSendButton);
                lOptions &= ~((int)PrintDocumentOptions.psPDO_HideExportButton);
                lOptions &= ~((int)PrintDocumentOptions.psPDO_DisableRefresh);
                // The parameter list is shown only when the DatenFuerBMD bit is set in JobSub,
                // whatever other bits are also set.
                if (((int)jobdefinition.JobSub & (int)JobSubTypes.DatenFuerBMD) == (int)JobSubTypes.DatenFuerBMD)
                    lOptions |= (int)PrintDocumentOptions.psPDO_ShowParameterList; // show params for bmd
                else
                    lOptions &= ~((int)PrintDocumentOptions.psPDO_ShowParameterList);

                // Both export bits are cleared first so that only the settings value, the toolbar
                // attributes and the diagnostics attribute decide the final export state.
                lOptions &= ~((int)PrintDocumentOptions.psPDO_EnableExport);
                lOptions &= ~((int)PrintDocumentOptions.psPDO_DisableExport);
                
                // A setting of 1 sets the Enable export flag and clears the Disable export flag.
                if (jobdefinition.PrintManager.Settings.ShowCrystalToolbarExport == 1)
                {
                    //Enable export under Crystal Reports
                    lOptions |= (int)PrintDocumentOptions.psPDO_EnableExport;
                    lOptions &= ~((int)PrintDocumentOptions.psPDO_DisableExport);
                }

				XPathNavigator nav = jobdefinition.Node.CreateNavigator();
				XPathNavigator navtoolbar = nav.SelectSingleNode("./Engines/Engine[@Name='Crystal']/Toolbar");
				if (navtoolbar != null)
				{
					string disableprint, disableexportpdf, disableexport;
					disableprint = navtoolbar.GetAttribute("DisablePrint", "");
					// Only the exact string "1" counts; any other value, including "true", leaves
					// the flag as it is.
					if (disableprint!="" && disableprint=="1")
						lOptions |= (int)PrintDocumentOptions.psPDO_DisablePrint;
					disableexportpdf = navtoolbar.GetAttribute("DisablePdfExport", "");
					if (disableexportpdf!="" && disableexportpdf=="1")
						lOptions |= (int)PrintDocumentOptions.psPDO_DisableExportPdf;
					// DisableExport only removes the enable bit; it does not set
					// psPDO_DisableExport.
					disableexport = navtoolbar.GetAttribute("DisableExport", "");
					if (disableexport!="" && disableexport=="1")
						lOptions &= ~((int)PrintDocumentOptions.psPDO_EnableExport);
				}

				// The absolute /Reports/Diagnostics node is tried first, then a Diagnostics child
				// of the job node.
				XPathNavigator navDiagnostics = jobdefinition.Node.CreateNavigator().SelectSingleNode("/Reports/Diagnostics");
				if (navDiagnostics == null)
					navDiagnostics = jobdefinition.Node.CreateNavigator().SelectSingleNode("./Diagnostics");

				if (navDiagnostics != null)
				{
					string enableExportCrystal = navDiagnostics.GetAttribute("EnableExportCrystal", "");
					// Applied after the toolbar attributes, so EnableExportCrystal="1" re-enables
					// export even when the toolbar set DisableExport.
					if (enableExportCrystal!="" && enableExportCrystal=="1")
					{
						lOptions |= (int)PrintDocumentOptions.psPDO_EnableExport;
						lOptions &= ~((int)PrintDocumentOptions.psPDO_DisableExport);
					}
				}

				printDoc.SetOptions(lOptions);
			}
		}

		public object GetToolInterfaceCrystalReport()
		{
			object reportSource = null,
				viewer = null;
			// Both interfaces are fetched, but only the viewer is returned; the report source is
			// dropped.
			printDoc.GetToolInterfaces(out reportSource, out viewer);
			return viewer;
		}

		/// <summary>
		/// Returns -1 if any exception occurs, 0 when counting is suppressed by configuration, and
		/// otherwise the page count. A non-zero count is stored as the NumberOfPages attribute and
		/// added to the running PageNumber variable.
		/// </summary>
		private long CalculatePage(IJobDefinition jobdefinition)
		{
			try
			{
				int pageCount = 0,
					outputType = 0,
                    error = 0;
				printDoc.GetOutputInformation(ref pageCount, ref outputType, ref error);

                // A no-output result is only traced; processing continues with whatever count was
                // returned.
                if (error == (int)PrintDocumentErrors.psPDO_NoOutput)
                    Torderel.Framework.Diagnostics.Tracer.Error(Torderel.Framework.Diagnostics.TraceCategories.Default, "Error PrintService at GetOutputInformation");

                // For Email, Image and TiffPrint, an existing Crystal export file replaces the
                // service's count. If the TextOnlySeite variable is missing or is XX_NoCount_XX,
                // the file is left untouched and the count becomes 0.
                if ((jobdefinition.Job == Torderel.Irw.BusinessComponents.RWTelemodulPro.Common.Interface.JobTypes.Email) || 
                    (jobdefinition.Job == Torderel.Irw.BusinessComponents.RWTelemodulPro.Common.Interface.JobTypes.Image) ||
                    (jobdefinition.Job == Torderel.Irw.BusinessComponents.RWTelemodulPro.Common.Interface.JobTypes.TiffPrint) )
                {
                    // Crystal Report erstellt zwar ein ReportEnde aber da es später sortiert wird und danach erst das Complete Flag gesetzt,
                    // wird für die Erstelleung des CompletePdf noch eine weitere Seite übernommen obwohl das Dokument schon fertig erstellt ist
                    int ReportEndePages = 0;
                    XPathNavigator osomNav = jobdefinition.Node.CreateNavigator();
                    XPathNavigator exportNav = osomNav.SelectSingleNode("./Engines/Engine[@Name='Crystal']/Layout/Export/@FileNameRunTime");
                    if (exportNav != null)
                    {
                        string fileName = exportNav.Value;
                        if (File.Exists(fileName))
                        {
                            // auch in diesem String die XX_Seite_XX durch die Anzahl der Seiten ändern
                            string textOSOM = "";
                            textOSOM = jobdefinition.Variablen["TextOnlySeite"] as string;
                            if (textOSOM != null && textOSOM != "XX_NoCount_XX")
                            {
                                // The copy goes to a .tmp file first; the original is deleted and
                                // replaced only after the reader and writer are closed.
                                string tempReportOSOMFile = fileName + ".tmp";
                                string writeText = "XX_Seite_XX";
                                using (StreamReader reader = File.OpenText(fileName))
                                {
                                    using (StreamWriter writer = new StreamWriter(tempReportOSOMFile))
                                    {
                                        // The count returned by the copy helper becomes the page
                                        // count.
                                        ReportEndePages = Helper.CopyStreamAndReplaceValue(reader, writer, writeText, textOSOM);
                                    }
                                }
                                File.Delete(fileName);
                                File.Move(tempReportOSOMFile, fileName);
                            }

                            pageCount = ReportEndePages;
                        }
                    }
                }

				// A zero count skips writing NumberOfPages and leaves PageNumber unchanged, but is
				// still returned.
				if (pageCount != 0)
				{
					XPathNavigator nav = jobdefinition.Node.CreateNavigator();
					XPathNavigator navNotincludeforcalculatepage = null;
					XPathNavigator nav1 = nav.SelectSingleNode("./Engines/Engine[contains(@JobType,'" + jobdefinition.Job + "')]/Layout/NotIncludeForCalculatePage");
					navNotincludeforcalculatepage = nav1;
					// NotIncludeForCalculatePage true returns 0 before anything is stored in the
					// job definition.
					if ((nav1 != null) && (navNotincludeforcalculatepage.ValueAsBoolean == true))
						return 0;
					
					//wegen Assitenten: teilgefüllte Reporte anzeigen
					
					if (jobdefinition.Job == Torderel.Irw.BusinessComponents.RWTelemodulPro.Common.Interface.JobTypes.Crystal)
					{
						// Crystal jobs stop with 0 only when CalculationInOrder4Preview exists and
						// is false; a missing node lets counting proceed.
						nav = jobdefinition.Node.CreateNavigator();
						XPathNavigator navCalculationInOrder4Preview = null;
						XPathNavigator nav2 = nav.SelectSingleNode("/Reports/UIProperties/GeneralInformation/CalculationInOrder4Preview/text()");
						navCalculationInOrder4Preview = nav2;
						if ((nav2 != null) && (navCalculationInOrder4Preview.ValueAsBoolean == false))
							return 0;
					}

					string pageCountAsString = string.Format("{0:D}",pageCount);
					nav = jobdefinition.Node.CreateNavigator();
					// On success the navigator sits on the attribute and SetValue replaces it;
					// otherwise it stays on the element and the attribute is created. Both paths
					// need an editable navigator.
					if (nav.MoveToAttribute("NumberOfPages", ""))
						nav.SetValue(pageCountAsString);
					else
						nav.CreateAttribute("","NumberOfPages","", pageCountAsString);
					
					// For sheet-based output an odd page count adds one page, so the next document
					// starts on a fresh sheet.
					int oddPageCount = 0;
					if (outputType == (int)PrintOutputTypes.psPDO_OUT_TYPE_SIMPLEX_SHEETS || outputType == (int)PrintOutputTypes.psPDO_OUT_TYPE_DUPLEX_SHEETS)
						oddPageCount = pageCount%2;

					object objPageNumber = jobdefinition.Variablen["PageNumber"];
					if (objPageNumber != null)
					{
						// The stored variable must be a boxed int. Example: PageNumber 10, 5 pages
						// on duplex sheets gives 10 + 5 + 1 = 16; without an existing PageNumber
						// it becomes just 5, with no padding added.
						int pageNumberWorkCopy = (int) objPageNumber;
						// wenn startpagenumber vorhanden, dann nicht von vorne beginnen, sondern auf Startpagenumber + seitenzahl
						// addieren (auch für tiff drucken - es ist sonst kein unterscheid mehr)
						jobdefinition.Variablen["PageNumber"] = pageNumberWorkCopy + pageCount + oddPageCount;

					} else
						jobdefinition.Variablen["PageNumber"] = pageCount;
				}
			
			
				
				return pageCount;
			}
			catch (System.Exception ex)
			{
				ex.ToString();
				return -1;
			}

           
			
		}

		/// <summary>
		/// Passes the next simplex and duplex page numbers straight to the document.
		/// </summary>
		public void SetOutputInformation(int nextPageNumberSimplex, int nextPageNumberDuplex)
		{
            printDoc.SetOutputInformation(nextPageNumberSimplex, nextPageNumberDuplex);
		}

		public void Hide(bool bHide)
		{
			try
			{
				// Any exception from hiding or showing the document is caught and ignored.
				printDoc.Hide(bHide);
			}
			catch (System.Exception ex)
			{
				ex.ToString();
			}
		}

		public void ClosePreview()
		{
			try
			{
                // Exceptions while closing the preview are caught and ignored, so calling it
                // without an open preview does not reach the caller.
                printDoc.ClosePreview();
			}
			catch (System.Exception ex)
			{
				ex.ToString();
			}
		}

        public int GetPrintState()
        {
            int state;
            // Returns the document's raw print state code unchanged.
            state = printDoc.GetPrintState();
            return state;
        }
    }
}
