/*
 * Wraps a print-service document and exposes its layout values (margins, paper format, duplex,
 * head and foot), its printer data and its preview, print and export actions. ReadDocumentFields
 * fetches the layout, the printer class and four layout structures once, and the setters change
 * only those held objects, so WriteDocumentFields must run before the layout sees the changes.
 * Each output action first picks an execution tool from the service's installed tool list and then
 * calls Execute on the document. On success CalculatePage reads the page counts and writes them
 * into the job definition's NumberOfPages attribute and page-number variables. Layout state is
 * serialized as base64 of a file the layout writes, passed through temporary files.
 */
namespace Torderel.Irw.SystemComponents.Reports.PrintManager
{
	using System;
	using System.Xml.Serialization;
	using System.Xml;
	using System.Xml.XPath;
	using System.IO;
	using Torderel.Irw.Kernel;
	using Torderel.Irw.SystemComponents.Reports.Kernel;
	using TORDEREL.DruckService.Interop.DVBSPrintSrv;
	using Torderel.PDFIntegration.PDFPrintmanager;
	using Torderel.Framework.Interface;
	using Torderel.Framework.Diagnostics;
	using Torderel.PDFIntegration.TorderelPDFViewer;
	using System.Resources;
	using Torderel.Irw.SystemComponents.Reports.Interface;

	/// <summary>
	/// Of all its state, only the print layout is written and read through IXmlSerializable;
	/// everything else lives in the wrapped print-service objects.
	/// </summary>
	public class PrintDocumentPC : Torderel.Irw.SystemComponents.Reports.Interface.IPrintDocument, System.Xml.Serialization.IXmlSerializable
	{
		#region Konstanten
		private const int S_OK = 0;
		private const int S_FALSE = 1;
		private const int E_ABORT = -2147467260;
		private const int SEC_E_NO_CREDENTIALS = -2146893042;

		/// <summary>
		/// PreviewRtf clears this bit in every path, so whatever the stored options hold, its
		/// preview never sets it.
		/// </summary>
		private const int PreviewOptionHideToolButtons = 0x80000;

		/// <summary>
		/// These bits are set and cleared only by SetOptionsCrystal, on the document's option word.
		/// </summary>
		private const int CrystalOptionShowToolTips = 0x4000;
		private const int CrystalOptionShowCloseButton = 0x1000000;
		private const int CrystalOptionShowExportButton = 0x8000;
		private const int CrystalOptionShowPdfExportButton = 0x2000;
		private const int CrystalOptionShowPdfExport = 0x1000;
		private const int CrystalOptionShowPrintButton = 0x10000;
		#endregion

		#region Felder
		/// <summary>
		/// Assigned once in the constructor; every Execute, option, data-source, PDF-data and
		/// export-data call goes through this object.
		/// </summary>
		private IOlePrintDoc printDoc;
		private IOlePrintService printService;

		/// <summary>
		/// Both are filled by ReadDocumentFields; the printer class serves the name and duplex
		/// queries.
		/// </summary>
		private IOlePrintLayout printLayout;
		private IOlePrinter printer;

		/// <summary>
		/// The public margin, format, duplex and head/foot properties change these held objects;
		/// WriteDocumentFields hands them back to the layout's Set...Object methods.
		/// </summary>
		private IPSOleStructMargins printMargins;
		private IPSOleStructFormat paperFormat;
		private IPSOleStructDuplexForm duplexForm;
		private IPSOleStructHeadAndFoot headAndFoot;
		#endregion 

		#region Nested Types
		/// <summary>
		/// Names read by GetAllExtAttributes: each AttributVal entry is read as an integer
		/// attribute, each AttributText entry as a text attribute.
		/// </summary>
		public struct ExtAttributes
		{
			internal static string[] AttributVal = new string[] { "bKopf", @"bBMJText", @"bProduktName", @"bDatum", @"bZeit", @"bMandant", @"bListenName", 
				"bSeitenNr", @"bFuss", @"bLogo", @"bVerarbStatus", @"Numerierung", "bRechLegZweck"};
			/// <summary>
			/// The only entry is empty, and GetAllExtAttributes skips empty names, so it currently
			/// produces no text elements.
			/// </summary>
			internal static string[] AttributText = new string[] { ""};
		}
		#endregion Nested Types

		#region Properties
		private IOlePrintService PrintService
		{
			get { return this.printService; }
			set { this.printService = value; }
		}

		private IOlePrintLayout PrintLayout
		{
			get { return this.printLayout; }
		}

		private IOlePrinter Printer					
		{
			get { return this.printer; }
		}

		private IPSOleStructMargins PrintMargins
		{
			get { return this.printMargins; }
		}

		/// <summary>
		/// The four margin properties work on the held margins object; the layout sees a change
		/// only after WriteDocumentFields.
		/// </summary>
		public short MarginRight
		{
			get { return this.PrintMargins.nRight; }
			set { this.PrintMargins.nRight = value; }
		}

		public short MarginLeft
		{
			get { return this.PrintMargins.nLeft; }
			set { this.PrintMargins.nLeft = value; }
		}

		public short MarginTop
		{
			get { return this.PrintMargins.nTop; }
			set { this.PrintMargins.nTop = value; }
		}

		public short MarginBottom
		{
			get { return this.PrintMargins.nBottom; }
			set { this.PrintMargins.nBottom = value; }
		}

		private IPSOleStructFormat PaperFormat
		{
			get { return this.paperFormat; }
			set { this.paperFormat = value; }
		}

		/// <summary>
		/// Orientation and PaperSize edit the held format object; AusgebenExportStep2 compares
		/// Orientation with MD.ORIENTATION_LANDSCAPE to choose between the portrait and landscape
		/// layout names.
		/// </summary>
		public short Orientation
		{
			get { return this.PaperFormat.nOrientation; }
			set { this.PaperFormat.nOrientation = value; }
		}

		public short PaperSize
		{
			get { return this.PaperFormat.nPaperSize; }
			set { this.PaperFormat.nPaperSize = value; }
		}

		/// <summary>
		/// Papierbreite in vet
		/// </summary>
		public int PaperWidth
		{
			// Read-only here; RtfDoctypeUndefined and ExecuteRtfUndefined set nPaperWidth and
			// nPaperLength directly on the format object.
			get { return this.PaperFormat.nPaperWidth; }
		}

		/// <summary>
		/// Papierhoehe in vet
		/// </summary>
		public int PaperHeight
		{
			get { return this.PaperFormat.nPaperLength; }
		}

		private IPSOleStructDuplexForm DuplexForm
		{
			get { return this.duplexForm; }
		}

		/// <summary>
		/// Lives in the duplex-form structure and goes back to the layout with SetDuplexFormObject.
		/// </summary>
		public short Bundsteg
		{
			get { return this.DuplexForm.nBundsteg; }
			set { this.DuplexForm.nBundsteg = value; }
		}

		private IPSOleStructHeadAndFoot HeadAndFoot
		{
			get { return this.headAndFoot; }
		}

		/// <summary>
		/// Head and foot margins sit in the head/foot structure together with the bOddEven and
		/// bFirstPage flags.
		/// </summary>
		public short HeadMargin
		{
			get { return this.HeadAndFoot.nHeadMargin; }
			set { this.HeadAndFoot.nHeadMargin = value; }
		}

		public short FootMargin
		{
			get { return this.HeadAndFoot.nFootMargin; }
			set { this.HeadAndFoot.nFootMargin = value; }
		}


		/// <summary>
		/// Reads the printer name stored in the layout and passes it by reference to
		/// GetPSPrinterData, which can replace it; the name as it stands after that call is
		/// returned, and driver, port, print-to-file and devmode are discarded.
		/// </summary>
		public string DocumentPrinterName
		{
			get
			{
				IPSOleStructPrinter pSPrinterObject = this.PrintLayout.GetPSPrinterObject() as IPSOleStructPrinter;
				try
				{
					string printerName = pSPrinterObject.strPrinterName;
					string driver = "";
					string port = "";
					bool printToFile = false;
					object devMode = null;
					GetPSPrinterData(ref printerName, ref driver, ref port, ref printToFile, ref devMode);
					return printerName;
				}
				finally
				{					 
					if (pSPrinterObject != null)
						pSPrinterObject = null;
				}
			}					  
		}

		/// <summary>
		/// Resolves the layout's stored printer name through the printer class, with the flag set
		/// to true; PrinterDuplexSettings uses this name for its duplex-capability check.
		/// </summary>
		public string RealPrinterName
		{
			get
			{
				IPSOleStructPrinter pSPrinterObject = this.PrintLayout.GetPSPrinterObject() as IPSOleStructPrinter;
				try
				{
					return this.Printer.GetPrinterName(pSPrinterObject.strPrinterName, true);
				}
				finally
				{					 
					if (pSPrinterObject != null)
						pSPrinterObject = null;
				}
			}					  
		}

		/// <summary>
		/// Same resolution as RealPrinterName, but starting from the printer class's general
		/// printer object instead of the layout.
		/// </summary>
		public string GeneralPrinterName
		{
			get
			{
				IPSOleStructGeneralPrinter pSGeneralPrinterObject = this.Printer.GetGeneralPrinterObject() as IPSOleStructGeneralPrinter;
				try
				{
					return this.Printer.GetPrinterName(pSGeneralPrinterObject.strPrinterName, true);
				}
				finally
				{					 
					if (pSGeneralPrinterObject != null)
						pSGeneralPrinterObject = null;
				}
			}					  
		}

		/// <summary>
		/// The duplex value stored in the layout; DuplexSettingCurrentReport treats 0 as not set.
		/// </summary>
		public int DocumentDuplexSettings						
		{
			get { return this.PrintLayout.GetDuplexPrint(); }
		}

		/// <summary>
		/// Precedence: an activated general printer wins outright; otherwise the layout value is
		/// used, and only a layout value of 0 falls back to the printer. Example: layout 0 and
		/// printer GetDuplex returning 2 gives 2; layout 1 gives 1 without asking the printer.
		/// </summary>
		public int DuplexSettingCurrentReport
		{
			get
			{
				int duplexState = 0;
				if (this.IsGeneralPrinterActivated())
					duplexState = this.GeneralPrinterDuplexSettings;
				else
				{
					duplexState = this.DocumentDuplexSettings;
					if (duplexState == 0)
						duplexState = this.PrinterDuplexSettings;
				}
				return duplexState;
			}					  
		}

		/// <summary>
		/// The capability check uses the resolved real name, while GetDuplex gets the name as
		/// stored in the layout; a printer that is not duplex-capable yields MD.DUPLEX_OFF.
		/// </summary>
		public int PrinterDuplexSettings						
		{
			get
			{
				if (this.Printer.IsDuplexPrinter(this.RealPrinterName))
				{
					IPSOleStructPrinter pSPrinterObject = this.PrintLayout.GetPSPrinterObject() as IPSOleStructPrinter;
					try
					{
						return this.Printer.GetDuplex(pSPrinterObject.strPrinterName);
					}
					finally
					{					 
						if (pSPrinterObject != null)
							pSPrinterObject = null;
					}
				}
				return (int) MD.DUPLEX_OFF;
			}					  
		}

		/// <summary>
		/// Returns GetDuplex for the general printer's name when that printer is duplex-capable,
		/// and MD.DUPLEX_OFF otherwise.
		/// </summary>
		public int GeneralPrinterDuplexSettings						
		{
			get
			{
				if (this.Printer.IsDuplexPrinter(this.GeneralPrinterName))
				{
					IPSOleStructPrinter pSPrinterObject = this.PrintLayout.GetPSPrinterObject() as IPSOleStructPrinter;
					try
					{
						return this.Printer.GetDuplex(this.GeneralPrinterName);
					}
					finally
					{					 
						if (pSPrinterObject != null)
							pSPrinterObject = null;
					}
				}
				return (int) MD.DUPLEX_OFF;
			}					  
		}

		/// <summary>
		/// The document takes an array of sources, but this property deals in one: the getter
		/// returns element 0 as a string, and the setter wraps a single value in a one-element
		/// object array.
		/// </summary>
		public string DataSources
		{
			get
			{
				Array dataSourceObject = null;

				dataSourceObject = this.printDoc.GetDataSources() as Array;
				return dataSourceObject.GetValue(0) as string;
			}
			set
			{
				// Null or empty values are rejected before the document is touched.
				Guard.ArgumentNotNullOrEmptyString(value , "Empty String DataSources.");
				Array sources = null;

				sources = Array.CreateInstance((typeof(Object)), 1);
				
				sources.SetValue(value, 0);
				
				this.printDoc.SetDataSources(sources);
			}				                   
		}

		/// <summary>
		/// Returns the file name held in the document's PDF data object.
		/// </summary>
		public string GetPdfDataSources()
		{
			IPSOleStructPDFData data = this.printDoc.GetPDFDataObject() as PSOleStructPDFData;
			return data.strFileName;
		}
		
		/// <summary>
		/// Read-modify-write of the PDF data object: the file name and the parameter-set id from
		/// the job's settings are set, then the object is stored back; AusgebenExportStep1 calls
		/// this for PDF-type jobs.
		/// </summary>
		public void SetPdfDataSources(string value, Torderel.Irw.SystemComponents.Reports.Interface.IJobDefinition JobDefinition)
		{
			Guard.ArgumentNotNullOrEmptyString( value, "Empty String PdfDataSources.");

			PSOleStructPDFData data = this.printDoc.GetPDFDataObject() as PSOleStructPDFData;
			data.strFileName = value;
			data.ulParametersetID = JobDefinition.PrintManager.Settings.PdfParamSetID;
			this.printDoc.SetPDFDataObject(data);
		}
		#endregion Properties

		#region Constructors
		/// <summary>
		/// Konstruktor
		/// </summary>
		public PrintDocumentPC(IOlePrintDoc psPrintDoc, IOlePrintService psPrintService)
		{
			// Both guards run before any field is set, and the two fields must be assigned before
			// ReadDocumentFields, which uses both.
			Guard.ArgumentNotNull(psPrintService, "No valid Printservice.");
			Guard.ArgumentNotNull(psPrintDoc, "No valid PrintDoc.");
            
			this.printDoc = psPrintDoc;
			this.PrintService = psPrintService;

			this.ReadDocumentFields();
		}
		#endregion Constructors

		#region Methoden

		/// <summary>
		/// The layout has to be fetched first, because the margins, duplex-form, head/foot and
		/// format structures are all read from it.
		/// </summary>
		private void ReadDocumentFields()
		{
			this.printLayout = printDoc.GetPrintLayout() as IOlePrintLayout;
			this.printer = this.PrintService.GetPrinterClass() as IOlePrinter;

			this.printMargins = this.PrintLayout.GetMarginsObject() as IPSOleStructMargins;
			this.duplexForm = this.PrintLayout.GetDuplexFormObject() as IPSOleStructDuplexForm;
			this.headAndFoot = this.PrintLayout.GetHeadAndFootObject() as IPSOleStructHeadAndFoot;
			this.PaperFormat = this.PrintLayout.GetFormatObject() as IPSOleStructFormat;
		}

		/// <summary>
		/// Pushes all four held structures back into the layout; call it after using the property
		/// setters, or the layout keeps its old values.
		/// </summary>
		public void WriteDocumentFields()
		{
			this.PrintLayout.SetMarginsObject(this.PrintMargins);
			this.PrintLayout.SetDuplexFormObject(this.DuplexForm);
			this.PrintLayout.SetHeadAndFootObject(this.HeadAndFoot);
			this.PrintLayout.SetFormatObject(this.PaperFormat);

		}

		public bool IsGeneralPrinterActivated()
		{
			return this.Printer.IsGeneralPrinterActivated();
		}

		public string GetDefaultPrinter()
		{
			return this.Printer.GetDefaultPrinterName();
		}

		/// <summary>
		/// Fetches the printer class from the service on each call instead of using the held one,
		/// and lets it fill the reference arguments.
		/// </summary>
		public void GetPSPrinterData(ref string printerName, ref string driver, ref string port, ref bool printToFile, ref object devMode)
		{
			IOlePrinter pDruPrintDevice = this.PrintService.GetPrinterClass() as IOlePrinter;
			pDruPrintDevice.GetPSPrinterData(ref printerName, ref driver, ref port, ref printToFile, ref devMode);
		}

		public void GetPDFPrinterData(ref int paramId, ref string printerName, ref string driver, ref string port, ref object devMode, ref int type)
		{
			IOlePrinter pDruPrintDevice = this.PrintService.GetPrinterClass() as IOlePrinter;
			pDruPrintDevice.GetPDFPrinterData(ref paramId, ref printerName, ref driver, ref port, ref devMode, ref type);
		}

		/// <summary>
		/// Leaves all three reference arguments unchanged when there is no layout or the duplicate
		/// object is not a PSOleStructDuplicate.
		/// </summary>
		public void GetDuplicateData(ref short numberOfOriginals, ref short numberOfDuplicates, ref object[] duplicateTextList)
		{
			if (this.printLayout != null)
			{
				PSOleStructDuplicate pSOleStructDuplicate = this.printLayout.GetDuplicateObject() as PSOleStructDuplicate;
				if (pSOleStructDuplicate != null)
				{
					numberOfOriginals = pSOleStructDuplicate.nOriginal;
					numberOfDuplicates = pSOleStructDuplicate.nDuplicate;
					duplicateTextList = (object[])pSOleStructDuplicate.DuplicateTextList;
				}
			}
		}

		/// <summary>
		/// Read-modify-write of the duplicate object; nothing is stored when the layout returns no
		/// PSOleStructDuplicate.
		/// </summary>
		public void SetDuplicateData(short numberOfOriginals, short numberOfDuplicates, object[] duplicateTextList)
		{
			PSOleStructDuplicate pSOleStructDuplicate = this.printLayout.GetDuplicateObject() as PSOleStructDuplicate;
			if (pSOleStructDuplicate != null)
			{
				pSOleStructDuplicate.DuplicateTextList = duplicateTextList;
				pSOleStructDuplicate.nOriginal = numberOfOriginals;
				pSOleStructDuplicate.nDuplicate = numberOfDuplicates;
				this.printLayout.SetDuplicateObject(pSOleStructDuplicate);
			}
		}

		public int GetExtAttributeVal(string AttributeName)
		{
			Guard.ArgumentNotNullOrEmptyString(AttributeName , "Empty String AttributeName.");
			return this.PrintLayout.GetExtAttributeVal(AttributeName);
		}

		public string GetExtAttributeText(string AttributeName)
		{
			Guard.ArgumentNotNullOrEmptyString(AttributeName , "Empty String AttributeName.");
			return this.PrintLayout.GetExtAttributeText(AttributeName);
		}

		/// <summary>
		/// Builds an ExtAttributes root with one child per non-empty name in ExtAttributes and
		/// returns the document's markup. Example: bKopf with value 1 gives the child element bKopf
		/// with text 1.
		/// </summary>
		public string GetAllExtAttributes()
		{
			XmlDocument xmlDoc = new XmlDocument();
			XmlNode Node = xmlDoc.CreateNode(XmlNodeType.Element, "ExtAttributes", "");
			Node =xmlDoc.AppendChild(Node);
			foreach(string Val in PrintDocumentPC.ExtAttributes.AttributVal)
			{
				if (Val != "")
				{
					XmlElement ValueElement = xmlDoc.CreateElement(Val);
					ValueElement.InnerXml = this.GetExtAttributeVal(Val).ToString();
					Node.AppendChild(ValueElement);
				}
			}
			foreach(string Text in PrintDocumentPC.ExtAttributes.AttributText)
			{
				if (Text != "")
				{
					XmlElement TextElement = xmlDoc.CreateElement(Text);
					TextElement.InnerXml = this.GetExtAttributeText(Text);
					Node.AppendChild(TextElement);
				}
			}
			return xmlDoc.InnerXml;
		}

		/// <summary>
		/// Every action in this class runs through here; callers pass either the literal 1 or an EX
		/// value, a window handle or 0, and a sync flag, and get the document's success flag back.
		/// </summary>
		private bool Execute(int lAction, Object rvarWnd, object rvarSync)
		{
			bool retVal;
			retVal = this.printDoc.Execute(lAction, rvarWnd, rvarSync);
			return retVal;
		}
               
		public void ResizePreviewWindow(int lType, int cx, int cy)
		{
			this.printDoc.ResizePreviewWindow(lType, cx, cy);
		}

		/// <summary>
		/// Activates the preview tool, sets the display options and zoom, clears the PDF file name
		/// when the job has an Export node, and then shows the preview through AusgebenPreview.
		/// </summary>
		public void PreviewRtf(object parentobject, Torderel.Irw.SystemComponents.Reports.Interface.IJobDefinition jobdefinition)
		{							   
			// The guard tests the result of an 'as' cast, so any parent that is not a Windows
			// Forms Control is rejected as if it were null.
			Guard.ArgumentNotNull( parentobject as System.Windows.Forms.Control , "No valid ParentWindow.");

			object toolObjectsObject = this.PrintService.GetInstalledToolObjects((int)TT.TT_DISPLAY);
		
			Array toolObjectsArray = toolObjectsObject as Array;

			// Every installed display tool with the preview id is activated; if none matches, the
			// execution tool is left as it was.
			foreach (PSOleStructToolInfo pSOleStructToolInfo in toolObjectsArray)
			{
				if (pSOleStructToolInfo.ToolID == (int)TOOL.OP_PREVIEW)
				{
					PrintService.SetExecutionToolObject((int)TT.TT_DISPLAY, (int)EX.EX_ACTIVATE, pSOleStructToolInfo);
				}
			}

			//Anzeigeoptionen setzen
			int iOptions = this.printDoc.GetOptions();
			iOptions |= (int)ReportPreviewOption.ftShowNextPrev;
			iOptions &= ~(int)ReportPreviewOption.ftHidePrintPageSetup;
			iOptions &= ~PreviewOptionHideToolButtons;
						

			// Browse jobs get a movable, bordered window with no close button; other jobs get a
			// close button and a fixed window, and the tools are hidden entirely only when JobSub
			// contains WithClose.
			if (jobdefinition.Job == JobTypes.Browse)
			{
				iOptions &= ~(int)ReportPreviewOption.ftShowCloseButton;
				iOptions &= ~(int)ReportPreviewOption.ftHideMoveAndSizeWindow;
				iOptions &= ~PreviewOptionHideToolButtons;
				iOptions |= (int)ReportPreviewOption.ftDisplayBorder;
			}
			else
			{
				// Bitmask test: true when the WithClose flag is missing from JobSub, whatever
				// other flags are set.
				if ((jobdefinition.JobSub & Torderel.Irw.SystemComponents.Reports.Interface.JobSubTypes.WithClose) != Torderel.Irw.SystemComponents.Reports.Interface.JobSubTypes.WithClose)						
				{
					iOptions |= (int)ReportPreviewOption.ftShowCloseButton;
					iOptions |= (int)ReportPreviewOption.ftHideMoveAndSizeWindow;
					iOptions &= ~(int)ReportPreviewOption.ftHideToolsEntirely;
				}
				else
				{
					iOptions |= (int)ReportPreviewOption.ftShowCloseButton;
					iOptions |= (int)ReportPreviewOption.ftHideMoveAndSizeWindow;
					iOptions |= (int)ReportPreviewOption.ftHideToolsEntirely; //Die Toolbar wird im Rzframe plaziert
				}
			}

			this.printDoc.SetOptions(iOptions);

			this.printDoc.SetZoomLevel(jobdefinition.PrintManager.Settings.ZoomLevelSeitenansicht);

			IPSOleStructPDFData pdfData = printDoc.GetPDFDataObject() as PSOleStructPDFData;
			// contains() matches by substring, so the job name only has to appear inside JobType;
			// for example, a JobType of "Print,Preview" matches a Preview job.
			XPathNavigator nav = jobdefinition.Node.CreateNavigator().SelectSingleNode(@"./Engines/Engine[contains(@JobType,'" + jobdefinition.Job + "')]/Layout/Export");
			if ( nav != null) 
			{
				// With an Export node present, the preview starts with an empty PDF file name.
				pdfData.strFileName = "";
				this.printDoc.SetPDFDataObject(pdfData);
			}

			this.AusgebenPreview((System.Windows.Forms.Control)(parentobject), jobdefinition);			

		}

		/// <summary>
		/// Marks margins, head/foot margins, binding margin and, unless FormatBeibehalten is true,
		/// the paper format as undefined (-1 values, -9 flags), then writes them to the layout.
		/// </summary>
		public void RtfDoctypeUndefined(bool FormatBeibehalten)
		{
			// The dirty flag is captured before the edits and restored at the end, so this reset
			// does not show up as a layout change in WriteXml.
			bool isDirty = this.PrintLayout.HasChanged();

			this.PrintMargins.SetUndef();
			this.MarginLeft = -1;
			this.MarginRight = -1;
			this.MarginTop = -1;
			this.MarginBottom = -1;
			if (!FormatBeibehalten)
			{
				this.PaperFormat.SetUndef();
				this.Orientation = -1;
				this.PaperSize = -1;
				this.PaperFormat.nPaperLength = -1;
				this.PaperFormat.nPaperWidth = -1;
				this.PaperFormat.strPaperFormat = "[!!!!!]";
			}
			this.HeadMargin = -1;
			this.FootMargin = -1;
			this.HeadAndFoot.bOddEven = -9;
			this.HeadAndFoot.bFirstPage = -9;
			this.Bundsteg = -1;
			WriteDocumentFields();

			this.PrintLayout.SetChanged(isDirty);
		}

		/// <summary>
		/// Sets the preview tool to EX_RUN instead of EX_ACTIVATE and then prints through
		/// AusgebenPrint.
		/// </summary>
		public void PrintRtf(IJobDefinition jobdefinition)
		{
			object toolObjectsObject = this.PrintService.GetInstalledToolObjects((int)TT.TT_DISPLAY);			

			Array toolObjectsArray = toolObjectsObject as Array;

			foreach (PSOleStructToolInfo pSOleStructToolInfo in toolObjectsArray)
			{
				if (pSOleStructToolInfo.ToolID == (int)TOOL.OP_PREVIEW)
				{
					PrintService.SetExecutionToolObject((int)TT.TT_DISPLAY, (int)EX.EX_RUN, pSOleStructToolInfo);						
				}
			}

			this.AusgebenPrint(jobdefinition);

		}

        /// <summary>
        /// Undefines every layout value, runs the action, and then writes the earlier values back.
        /// The dirty flag is preserved, so the layout ends with the same values and the same
        /// HasChanged state.
        /// </summary>
        private bool ExecuteRtfUndefined(int lAction, object rvarWnd, bool fSync)
        {
            bool retVal = true;

            IPSOleStructMargins s1;
            IPSOleStructHeadAndFoot s2;
            IPSOleStructDuplexForm s3;
            IPSOleStructFormat s4;
            bool isDirty;

            // These structures are fetched from the layout before anything is set to undefined, so
            // their values can be restored after Execute.
            s1 = this.PrintLayout.GetMarginsObject() as IPSOleStructMargins;
            s2 = this.PrintLayout.GetHeadAndFootObject() as IPSOleStructHeadAndFoot;
            s3 = this.PrintLayout.GetDuplexFormObject() as IPSOleStructDuplexForm;
            s4 = this.PrintLayout.GetFormatObject() as IPSOleStructFormat;

            isDirty = this.PrintLayout.HasChanged();

            this.MarginLeft = -1;
            this.MarginRight = -1;
            this.MarginTop = -1;
            this.MarginBottom = -1;

            this.HeadMargin = -1;
            this.FootMargin = -1;
            this.Bundsteg = -1;
            this.HeadAndFoot.bOddEven = -9;
            this.HeadAndFoot.bFirstPage = -9;


            this.PaperFormat.SetUndef();
            this.Orientation = -1;
            this.PaperSize = -1;
            this.PaperFormat.nPaperLength = -1;
            this.PaperFormat.nPaperWidth = -1;
            this.PaperFormat.strPaperFormat = "[!!!!!]";
            WriteDocumentFields();

            // The bool fSync is passed as the object sync argument of Execute.
            retVal = this.Execute(lAction, rvarWnd, fSync);            

            this.MarginLeft = s1.nLeft;
            this.MarginRight = s1.nRight;
            this.MarginTop = s1.nTop;
            this.MarginBottom = s1.nBottom;

            this.HeadMargin = s2.nHeadMargin;
            this.FootMargin = s2.nFootMargin;
            this.Bundsteg = s3.nBundsteg;
            this.HeadAndFoot.bOddEven = s2.bOddEven;
            this.HeadAndFoot.bFirstPage = s2.bFirstPage;
            // The format is restored by replacing the held object with the saved one, not field by
            // field like the margins.
            this.PaperFormat = s4;
            this.WriteDocumentFields();

            s1 = null;
            s2 = null;
            s3 = null;
            s4 = null;

            this.PrintLayout.SetChanged(isDirty);
            return retVal;
        }

		/// <summary>
		/// Activates every display tool whose id lies strictly between OP_SERVICE and OP_TW_DIALOG,
		/// runs action 1 with the layout undefined and no window, and counts pages only on success.
		/// </summary>
		public void ExportRtfToWord(IJobDefinition jobdefinition)
		{
			object toolObjectsObject = this.PrintService.GetInstalledToolObjects((int)TT.TT_DISPLAY);

			Array toolObjectsArray = toolObjectsObject as Array;

			foreach (PSOleStructToolInfo pSOleStructToolInfo in toolObjectsArray)
			{
				if (pSOleStructToolInfo.ToolID < (int)TOOL.OP_TW_DIALOG && pSOleStructToolInfo.ToolID > (int)TOOL.OP_SERVICE)
				{
					PrintService.SetExecutionToolObject((int)TT.TT_DISPLAY, (int)EX.EX_ACTIVATE, pSOleStructToolInfo);					
				}
			}
			
			bool retVal = this.ExecuteRtfUndefined(1, 0, false);
			if (retVal)
			{
				this.CalculatePage(jobdefinition);
			}
		}		  

		/// <summary>
		/// Same flow as ExportRtfToWord, but only the tool whose id equals OP_TW_DIALOG is
		/// activated.
		/// </summary>
		public void ExportRtfToWriter(IJobDefinition jobdefinition)
		{
			object toolObjectsObject = this.PrintService.GetInstalledToolObjects((int)TT.TT_DISPLAY);

			Array toolObjectsArray = toolObjectsObject as Array;

			foreach (PSOleStructToolInfo pSOleStructToolInfo in toolObjectsArray)
			{
				if (pSOleStructToolInfo.ToolID == (int)TOOL.OP_TW_DIALOG)
				{
					PrintService.SetExecutionToolObject((int)TT.TT_DISPLAY, (int)EX.EX_ACTIVATE, pSOleStructToolInfo);					
				}
			}
			
			bool retVal = this.ExecuteRtfUndefined(1, 0, false);
			if (retVal)
			{
				this.CalculatePage(jobdefinition);
			}

		}		  

		/// <summary>
		/// Sets the parameter-set id from the settings and the file name from the Export node's
		/// FileNameRunTime, if there is such a node, and points the preview tool at the default PDF
		/// export.
		/// </summary>
		public void ExportRtfToPdf(IJobDefinition jobdefinition)
		{
			PSOleStructPDFData data = printDoc.GetPDFDataObject() as PSOleStructPDFData;
			data.ulParametersetID = jobdefinition.PrintManager.Settings.PdfParamSetID;

			object toolObjectsObject = this.PrintService.GetInstalledToolObjects((int)TT.TT_DISPLAY);

			Array toolObjectsArray = toolObjectsObject as Array;

			XPathNavigator nav = jobdefinition.Node.CreateNavigator().SelectSingleNode(@"./Engines/Engine[contains(@JobType,'" + jobdefinition.Job + "')]/Layout/Export");				
			if ( nav != null) 
			{
				string sFileNameRunTime = nav.GetAttribute("FileNameRunTime", "");
				data.strFileName = sFileNameRunTime;
			}

			foreach (PSOleStructToolInfo ptoolInfo in toolObjectsArray)
			{
				if (ptoolInfo.ToolID == (int)TOOL.OP_PREVIEW)
				{
					PrintService.SetExecutionToolObject((int)TT.TT_DISPLAY, (int)EX.EX_DEFAULT_EXPORT_PDF, ptoolInfo);
				}
			}

			// The PDF data must be stored before Execute so the export sees the new file name and
			// parameter set.
			printDoc.SetPDFDataObject(data);

			bool retVal = this.Execute((int) EX.EX_DEFAULT_EXPORT_PDF, 0, true);

			if (retVal)
			{
				this.CalculatePage(jobdefinition);
			}
		}

		/// <summary>
		/// Only sets the execution mode of the preview tool; nothing is executed here.
		/// </summary>
		public void	SetExecutionToolExportRtf()
		{
			object toolObjectsObject = this.PrintService.GetInstalledToolObjects((int)TT.TT_DISPLAY);
			
			Array toolObjectsArray = toolObjectsObject as Array;
            
			foreach (PSOleStructToolInfo pSOleStructToolInfo in toolObjectsArray)
			{
				if (pSOleStructToolInfo.ToolID == (int)TOOL.OP_PREVIEW)
				{
					PrintService.SetExecutionToolObject((int)TT.TT_DISPLAY, (int)EX.EX_EXPORT_RTF, pSOleStructToolInfo);
				}
			}
		}

		public void AusgebenPreview(System.Windows.Forms.Control parent, IJobDefinition jobdefinition)
		{
			Guard.ArgumentNotNull(parent, "No valid ParentWindow.");
            
			// Runs action 1 synchronously inside the parent; reading Control.Handle creates the
			// window handle if it does not exist yet.
			bool retVal = this.Execute(1, parent.Handle, true);
			if (retVal)
			{
				CalculatePage(jobdefinition);
			}
		}

		/// <summary>
		/// Prints with EX_DEFAULT_PRINT and then counts pages; the result of Execute is not
		/// checked, so CalculatePage always runs.
		/// </summary>
		public void AusgebenPrint(IJobDefinition jobdefinition, bool sync = true)
		{
			object OriginalObject = null;
			// When the job carries Wawi_AnzahlOriginale, it replaces the number of originals in
			// the layout before printing. Example: a value of 2 sets nOriginal to 2.
			OriginalObject = jobdefinition.Variablen["Wawi_AnzahlOriginale"];
			if (OriginalObject != null)
			{
				PSOleStructDuplicate pSOleStructDuplicate = this.printLayout.GetDuplicateObject() as PSOleStructDuplicate;
				// Unboxing requires the variable to hold a boxed int; any other type throws
				// InvalidCastException.
				int IntegerVar = (int)OriginalObject;
				//Original soll gedruckt werden
				pSOleStructDuplicate.nOriginal = (short)IntegerVar;
				this.printLayout.SetDuplicateObject(pSOleStructDuplicate);
                			
			}
			            
			this.Execute((int)EX.EX_DEFAULT_PRINT, 0, sync);
			this.CalculatePage(jobdefinition);
		}

		/// <summary>
		/// The two steps run between RestorePDFParams and SavePDFParams; there is no try/finally,
		/// so an exception in either step skips SavePDFParams.
		/// </summary>
		public void AusgebenExport(IJobDefinition jobdefinition, bool sync = true)
		{
			PrintManagerPC.GetPrintManagerBase(jobdefinition.PrintManager).RestorePDFParams();
			AusgebenExportStep1(jobdefinition, sync);
			AusgebenExportStep2(jobdefinition);
			PrintManagerPC.GetPrintManagerBase(jobdefinition.PrintManager).SavePDFParams();
		}

		public void AusgebenExportStep1(IJobDefinition jobdefinition, bool sync = true)
		{
			PSOleStructExportData pSOleStructExportData = this.printDoc.GetExportDataObject() as PSOleStructExportData;
			// The job needs an Export node with FileNameRunTime; if the node is missing, nav is
			// null and GetAttribute throws.
			XPathNavigator nav = jobdefinition.Node.CreateNavigator().SelectSingleNode(@"./Engines/Engine[contains(@JobType,'" + jobdefinition.Job + "')]/Layout/Export");
			string filename = nav.GetAttribute("FileNameRunTime", "");
                                 				
			// PDF-type jobs set a PDF data source only when a file name is present; RTF, text and
			// spreadsheet jobs set the export type; any other job is only traced and goes on to
			// the non-PDF branch with the export type unchanged.
			switch (jobdefinition.Job)
			{
				case JobTypes.Export_PDF:
				case JobTypes.RZ:
				case JobTypes.PassTo_PDFOnline:
					if (!string.IsNullOrEmpty(filename))
					{
						this.SetPdfDataSources(filename, jobdefinition);
					}
					break;
				case JobTypes.Export_RTF:
				case JobTypes.PassTo_Word:
				case JobTypes.PassTo_Writer:
					pSOleStructExportData.nExportType = (int)ET.ET_RTF;
					break;
				case JobTypes.Export_TXT:
					pSOleStructExportData.nExportType = (int)ET.ET_TEXT_DELIMITER;
					break;
				case JobTypes.Export_XLS:
				case JobTypes.PassTo_Excel:
					pSOleStructExportData.nExportType = (int)ET.ET_XLS;
					break;
				default:
					Helper.TraceError( ReportsOPCodes.PrintManagerCommon, "ExportCrystal Exportziel nicht unterstützt");
					break;
			}

			bool retVal = true;
			// PDF-type jobs run the PDF export; all others store the file name and export data and
			// run EX_EXPORT_RTF.
			if (jobdefinition.Job == JobTypes.Export_PDF || jobdefinition.Job == JobTypes.RZ || jobdefinition.Job == JobTypes.PassTo_PDFOnline)
			{
				retVal = this.Execute((int)EX.EX_DEFAULT_EXPORT_PDF, 0, sync);
			}
			else
			{
				pSOleStructExportData.strFileName = filename;
				this.printDoc.SetExportDataObject(pSOleStructExportData);
				retVal = this.Execute((int)EX.EX_EXPORT_RTF, 0, sync);
			}


			if (retVal)
			{
				// Pages are counted for every successful job except Export_RTF, which is counted
				// only when its engine's Name differs from the literal below. If the engine node
				// is missing or is not an XPathNavigatorEx, Export_RTF is not counted at all.
				if (jobdefinition.Job != JobTypes.Export_RTF)
				{
					this.CalculatePage(jobdefinition);
				}
				else
				{
					XPathNavigatorEx nav2 = jobdefinition.Node.CreateNavigator().SelectSingleNode(@"./Engines/Engine[contains(@JobType,'" + jobdefinition.Job + "')]") as XPathNavigatorEx;
					if ( nav2 != null)
					{
						string name = nav2.GetAttribute("Name", "");

						if (name != "Ascona")
						{
							this.CalculatePage(jobdefinition);
						}				
					}
				}
			}
		}

		/// <summary>
		/// For PassTo_Word and PassTo_Writer, opens the exported file in a second service document
		/// and then deletes it. For PassTo_Excel and PassTo_Calc, opens the file through the shell.
		/// Other jobs do nothing here.
		/// </summary>
		public void AusgebenExportStep2(IJobDefinition jobdefinition)
		{
			if (jobdefinition.Job == JobTypes.PassTo_Word || jobdefinition.Job == JobTypes.PassTo_Writer)
			{
				//Sharepool an Composition Engine Übergabe Start
				string name = "Textverarbeitung Hochformat";
				if (this.Orientation == (int)MD.ORIENTATION_LANDSCAPE)
				{
					name = "Textverarbeitung Querformat"; 
				}

				// This local printDoc hides the field: from here on, the unqualified printDoc is
				// the new viewer document, while this.printDoc is still the exported one.
				IOlePrintDoc printDoc = this.PrintService.AddDoc(this.printDoc.GetName(), name) as IOlePrintDoc;

				object toolObjectsObject = this.PrintService.GetInstalledToolObjects((int)TT.TT_DISPLAY);
				Array toolObjectsArray = toolObjectsObject as Array;
                
				if (jobdefinition.Job == JobTypes.PassTo_Word)
				{
					foreach (PSOleStructToolInfo pSOleStructToolInfo in toolObjectsArray)
					{
						// Suche Word Viewer
						if (pSOleStructToolInfo.ToolID < (int)TOOL.OP_TW_DIALOG && pSOleStructToolInfo.ToolID > (int)TOOL.OP_SERVICE)
						{
							PrintService.SetExecutionToolObject((int)TT.TT_DISPLAY, (int)EX.EX_ACTIVATE, pSOleStructToolInfo);
						}
					}
          
				}
				else if (jobdefinition.Job == JobTypes.PassTo_Writer)
				{
					foreach (PSOleStructToolInfo pSOleStructToolInfo in toolObjectsArray)
					{
						if (pSOleStructToolInfo.ToolID == (int)TOOL.OP_TW_DIALOG)
						{
							PrintService.SetExecutionToolObject((int)TT.TT_DISPLAY, (int)EX.EX_ACTIVATE, pSOleStructToolInfo);
						}
					}							    
				}
                
				Array NameArray = null;
                            
				NameArray = Array.CreateInstance((typeof(Object)), 1);

				// The file name comes from the export data that AusgebenExportStep1 stored on the
				// exported document.
				PSOleStructExportData data = this.printDoc.GetExportDataObject() as PSOleStructExportData;
				NameArray.SetValue(data.strFileName, 0);

				bool fileNameExists = File.Exists(data.strFileName);
                
                if (!fileNameExists)
                {
                    // A missing export file ends the hand-over with IrwException REB22070.
                    throw new IrwException("REB22070", "Die folgende Datei ist nicht vorhanden:\r\n" + data.strFileName, ExceptionMessagePriority.Error);
                }

				printDoc.SetDataSources(NameArray);
							
				printDoc.Execute((int)EX.EX_DEFAULT_SHOW, 0, false);

				this.PrintService.RemoveDoc(printDoc);

				//Die temporär erstellte Datei wird gelöscht
				try
				{
					// A failed delete is only traced, so the hand-over still counts as done.
					File.Delete(data.strFileName);
				}
				catch(Exception e)
				{
					Helper.TraceError(ReportsOPCodes.PrintManagerCommon, e);
				}
			}
			else if (jobdefinition.Job == JobTypes.PassTo_Excel || jobdefinition.Job == JobTypes.PassTo_Calc)
			{
				//Sharepool an Excel Welt Übergabe. Hier muss die Datei im StartVerzeichnis liegen, sonst kann Excel sie nicht finden und es kommt die Meldung Datei nicht gefunden.
				//Das Word kann auch außerhalb liegen.
				PSOleStructExportData data = printDoc.GetExportDataObject() as PSOleStructExportData;
				string FullFile = data.strFileName;

				Helper.TraceError(ReportsOPCodes.PrintManagerCommon, FullFile);
				
				System.Diagnostics.Process ps;
				ps = new System.Diagnostics.Process();
				ps.StartInfo.FileName = FullFile;
				// With UseShellExecute set, the file is opened with the application the operating
				// system associates with it.
				ps.StartInfo.UseShellExecute = true;
				ps.Start();
			}
		}

		/// <summary>
		/// Adds the PDF file to a PDF print job named after the job node, prints it to a temporary
		/// .prn file on the document printer, and registers that file as an output unit of the job.
		/// </summary>
		public void PDFAusgebenPrint(IJobDefinition jobdefinition, string fileName)
		{
            Torderel.PDFIntegration.PDFPrintmanager.TorderelPDFPrintManager pdfPrintManager = new TorderelPDFPrintManager();

            pdfPrintManager.PaperOrientation = true;
            XPathNavigator nav =jobdefinition.Node.CreateNavigator();
			string Name = nav.GetAttribute("Name","");
			pdfPrintManager.StartJob(Name);
			
            PDFPrintDocumentData pdfDocument = new PDFPrintDocumentData();
            pdfDocument.PdfFileName = fileName;
            pdfDocument.Security = null;
            // No security data is passed and the password dialog is enabled.
            pdfDocument.PasswordDialog = true;
            PDFInsertData insertdata = new PDFInsertData();

            int retvalue = pdfPrintManager.AddDocument(pdfDocument, insertdata);
            // A return value of 1 means the add failed; error code 614 gets the
            // missing-or-wrong-password message, and every other code gets the general message.
            if (retvalue==1)
            {
                if (pdfPrintManager.ErrorCode==614)
                {
                    throw new Exception("Das Passwort fehlt bzw. ist falsch!\nDie Datei konnte nicht hinzugefügt werden!\n" + fileName);
                }
                
                throw new Exception("Die Datei konnte nicht hinzugefügt werden!\n" + fileName);
            }

			FileInfo temporaryfileinfo = ReportTempFiles.CreateTempFileExtention(@".prn", true); 
            pdfPrintManager.ExecutePrintToFile(this.DocumentPrinterName, temporaryfileinfo.FullName, 0);

            pdfPrintManager.EndJob();

			jobdefinition.PrintManager.AddFileOutputUnit(jobdefinition, temporaryfileinfo.FullName, this.DocumentPrinterName);			
		}

		public void PDFAusgebenExport(IJobDefinition jobdefinition, string fileName)
		{
			jobdefinition.PrintManager.AddFileOutputUnit(jobdefinition, fileName, this.DocumentPrinterName);
		}

		/// <summary>
		/// The value returned by GetToolFile is discarded. After the file is set, the changed flag
		/// is cleared, so assigning a report file alone does not make WriteXml emit layout data.
		/// </summary>
		public void SetToolFile(string fullReportPathName)
		{
			this.PrintLayout.GetToolFile();
			Guard.ArgumentNotNullOrEmptyString(fullReportPathName , "Empty String ReportPathName.");														
			
			this.PrintLayout.SetToolFile(fullReportPathName);

			this.PrintLayout.SetChanged(false);
		}

		/// <summary>
		/// Builds the option word in a fixed order, and later steps override earlier ones:
		/// settings, then Toolbar attributes, then Diagnostics. Example: ShowCrystalToolbarExport 1
		/// with DisableExport "1" leaves only the PDF export button bit; EnableExportCrystal "1"
		/// then sets the export button bit and clears the PDF export button bit.
		/// </summary>
		public void SetOptionsCrystal(IJobDefinition jobdefinition)
		{
			//Anzeigeoptionen setzen
			int iOptions = this.printDoc.GetOptions();                        

			this.printDoc.SetZoomLevel(jobdefinition.PrintManager.Settings.ZoomLevelSeitenansicht);

			iOptions &= ~(int)ReportPreviewOption.ftHideToolsEntirely;		//Toolbar-Anzeige unterdrücken

			iOptions &= ~(int)ReportPreviewOption.ftHideMoveAndSizeWindow;
			
			iOptions &= ~CrystalOptionShowToolTips;
			
			if ((jobdefinition.JobSub & Torderel.Irw.SystemComponents.Reports.Interface.JobSubTypes.WithClose) == Torderel.Irw.SystemComponents.Reports.Interface.JobSubTypes.WithClose)
			{
				iOptions |= CrystalOptionShowCloseButton;
			}												
			else
			{
				iOptions &= ~CrystalOptionShowCloseButton;
			}

			// Both export bits start cleared, so they are set only by the settings flag or the
			// Diagnostics attribute.
			iOptions &= ~CrystalOptionShowExportButton;
			iOptions &= ~CrystalOptionShowPdfExportButton;

			// Uni-Toolbar: Anzeigeoptionen sammeln
			if (jobdefinition.PrintManager.Settings.ShowCrystalToolbarExport == 1)
			{
				iOptions |= CrystalOptionShowExportButton;
				iOptions |= CrystalOptionShowPdfExportButton;
			}

			XPathNavigator toolbarNav = jobdefinition.Node.CreateNavigator().SelectSingleNode("./Engines/Engine[@Name='Crystal']/Toolbar");
			if (toolbarNav != null)
			{
				string disablePrint=null;
				string disablePdfExport=null;
				string disableExport=null;
				disablePrint = toolbarNav.GetAttribute("DisablePrint", "");
				// Only the exact string "1" counts; the print-button and PDF-export bits are only
				// ever cleared here, never set.
				if (!string.IsNullOrEmpty(disablePrint) && disablePrint == "1")
				{
					iOptions &= ~CrystalOptionShowPrintButton;
				}
				disablePdfExport = toolbarNav.GetAttribute("DisablePdfExport", "");
				if (!string.IsNullOrEmpty(disablePdfExport) && disablePdfExport == "1")
				{
					iOptions &= ~CrystalOptionShowPdfExport;
				}
				disableExport = toolbarNav.GetAttribute("DisableExport", "");
				if (!string.IsNullOrEmpty(disableExport) && disableExport == "1")
				{
					iOptions &= ~CrystalOptionShowExportButton;
				}
			}

			// The absolute /Reports/Diagnostics path is tried first; the Diagnostics child of the
			// job node is used only when the absolute path finds nothing.
			XPathNavigator nav = jobdefinition.Node.CreateNavigator().SelectSingleNode("/Reports/Diagnostics");
			if (nav == null)
				nav = jobdefinition.Node.CreateNavigator().SelectSingleNode("./Diagnostics");
			if (nav != null)
			{
				string enableExportCrystal = nav.GetAttribute("EnableExportCrystal", "");
				if (!string.IsNullOrEmpty(enableExportCrystal) && enableExportCrystal == "1")
				{
					iOptions |= CrystalOptionShowExportButton;
					iOptions &= ~CrystalOptionShowPdfExportButton;
				}
			}

			this.printDoc.SetOptions(iOptions);
		}

		/// <summary>
		/// GetToolInterfaces returns two interfaces; only the second is returned.
		/// </summary>
		public object GetToolInterfaceCrystalReport()
		{
			object obj;
			object obj2;
			this.printDoc.GetToolInterfaces(out obj, out obj2);
			obj = null;

			return obj2;
		}
						
		/// <summary>
		/// Returns the total page count, 0 when the job is excluded from counting, and -1 after any
		/// exception, which is traced. A nonzero count updates the NumberOfPages attribute and the
		/// PageNumber and PageNumberNetto variables.
		/// </summary>
		private long CalculatePage(IJobDefinition jobdefinition)
		{
			try
			
			{
				int NumberOfOverallPages = 0;
				int MaximumPageDuplex = 0;
				int MaximumPageSimplex= 0;

				this.printDoc.GetOutputInformation(ref NumberOfOverallPages, ref MaximumPageDuplex,
					ref MaximumPageSimplex);
				// A write error is only traced; counting goes on with whatever values were
				// returned.
				if (MaximumPageSimplex == 32) //#define ERRORCODE_WRITEERROR           32
				{
					Helper.TraceError(ReportsOPCodes.PrintManagerCommon, "Error PrintService at GetOutputInformation");
				}


				// For RTF-type jobs the count is replaced by the CopyStreamAndReplaceValue result.
				// If the runtime file exists but TextOnlySeite is missing or XX_NoCount_XX, the
				// count becomes 0, and the later update steps are skipped.
				if (jobdefinition.Job == JobTypes.Export_RTF || jobdefinition.Job == JobTypes.PassTo_Word || jobdefinition.Job == JobTypes.PassTo_Writer)
				{
					//Wegen Backslash an jedem Seitenende, wird bei RTF-Ausgabe ein Fremdcode (XX_Seite_XX) eingefuegt.
					//Dieser soll hier ermittelt und entfernt werden.
					int NumberOfOverallPagesAdjust = 0;

					XPathNavigator nav = jobdefinition.Node.CreateNavigator();
					
					// The runtime file is always taken from the engine named Crystal, whatever the
					// job's own engine is.
					XPathNavigator nav2 = nav.SelectSingleNode("./Engines/Engine[@Name='Crystal']/Layout/Export/@FileNameRunTime");

					if(nav2 != null)
					{
						string runTimeFilename = nav2.Value;

						if (File.Exists(runTimeFilename))
						{
							string pageCode = "";
							
							pageCode = jobdefinition.Variablen["TextOnlySeite"] as string;
							
							if (pageCode != null && pageCode != "XX_NoCount_XX")
							{
								// The replaced text goes to a .tmp file beside the original, which
								// then replaces the original by a delete and a move.
								string temporaryfile = runTimeFilename + ".tmp";
								string replacePageCode = "XX_Seite_XX";

								using (TimerHelper th = new TimerHelper("CopyStreamAndReplaceValue"))
								{
									using(System.IO.StreamReader readFile = System.IO.File.OpenText(runTimeFilename))
									{
										// give it a temporary name
										using(System.IO.StreamWriter writeFile = new System.IO.StreamWriter(temporaryfile))
										{			
											NumberOfOverallPagesAdjust = Helper.CopyStreamAndReplaceValue(readFile, writeFile, replacePageCode, pageCode);
										}
									}
								}                         
						
								// delete current XML file
								File.Delete(runTimeFilename);

								// rename temporary XML file to specified output filename
								File.Move(temporaryfile, runTimeFilename);
							}	
							NumberOfOverallPages = NumberOfOverallPagesAdjust;						
						}
					}
				}


				// A zero count leaves the attribute and the variables untouched.
				if (NumberOfOverallPages != 0)
				{
					XPathNavigator nav = jobdefinition.Node.CreateNavigator();
					XPathNavigator nav2 = null;
					
					XPathNavigator nav3 = nav.SelectSingleNode(@"./Engines/Engine[contains(@JobType,'" + jobdefinition.Job + "')]/Layout/NotIncludeForCalculatePage");
					nav2 = nav3;
					// ValueAsBoolean throws on text that is not a boolean; the catch then makes
					// the method return -1.
					if(nav3!=null && nav2.ValueAsBoolean)
					{
						return 0;
					}

					// Preview jobs are counted only when CalculationInOrder4Preview is missing or
					// true.
					if(jobdefinition.Job == JobTypes.Preview)
					{
						nav = jobdefinition.Node.CreateNavigator();
						nav3=null;
						XPathNavigator nav4 = nav.SelectSingleNode("/Reports/UIProperties/GeneralInformation/CalculationInOrder4Preview/text()");
						nav2 = nav4;
						if(nav4 != null && !nav2.ValueAsBoolean)
						{
							return 0;
						}
					}

					string strNumberOfOverallPages = string.Format("{0:D}", NumberOfOverallPages);

					nav = jobdefinition.Node.CreateNavigator();
					// If the attribute exists, the navigator moves onto it and sets it; if not,
					// the navigator stays on the job element and the attribute is created there.
					if (nav.MoveToAttribute("NumberOfPages", ""))
						nav.SetValue(strNumberOfOverallPages);
					else
						nav.CreateAttribute("", "NumberOfPages", "", strNumberOfOverallPages);

					int intOffsetForward = 0;
					// Die letzte Seite muss immer ungerade sein. Diese bekommt den Wert "1".
					// Bei ungradem NumberOfOverallPages wird der intOffsetForward immer auf "1" gesetzt,
					// damit bei der nächsten einzuordnenden (nächster Report) die neue Seitennummer gradlinig bzw mit der gleichen Zahl beginnt .
					if (MaximumPageDuplex == (int)MaximumPageWartung.maxPageMaximumDuplex || MaximumPageDuplex == (int)MaximumPageWartung.maxPageMaximumPaired)				
					{
						// In the two paired duplex modes an odd count adds one blank page to the
						// running number. Example: PageNumber 10 and 5 pages gives 16; in other
						// modes it gives 15.
						intOffsetForward = NumberOfOverallPages % 2;
					}

					object PageNoVar = jobdefinition.Variablen["PageNumber"];
					int PageNoInt ;
					if (PageNoVar != null)
					{
						// PageNumber must hold a boxed int; the first report, with no PageNumber,
						// starts it at its own count.
						PageNoInt = (int)PageNoVar;
						jobdefinition.Variablen["PageNumber"] = PageNoInt + NumberOfOverallPages + intOffsetForward;
					}
					else
					{
						jobdefinition.Variablen["PageNumber"] = NumberOfOverallPages;
					}
					// PageNumberNetto always holds this report's raw count, without the duplex
					// offset.
					jobdefinition.Variablen["PageNumberNetto"] = NumberOfOverallPages;
				}

				return NumberOfOverallPages;
			}
			catch( Exception E )
			{
				Helper.TraceError( ReportsOPCodes.PrintManagerCommon, E );

				return -1;
			}
		}


		public void SetOutputInformation( int nextPageNumberSimplex, int nextPageNumberDuplex )
		{
			this.printDoc.SetOutputInformation( nextPageNumberSimplex, nextPageNumberDuplex );
		}

		/// <summary>
		/// Exceptions from the document are traced and swallowed, here and in ClosePreview.
		/// </summary>
		public void Hide(bool bHide)
		{
			try
			{
				this.printDoc.Hide(bHide);
			}
			catch (Exception e)
			{
				Helper.TraceError(ReportsOPCodes.PrintManagerCommon, e);
			}
		}

		public void ClosePreview()
		{
			try
			{
				this.printDoc.ClosePreview();
			}
			catch (Exception e)
			{
				Helper.TraceError(ReportsOPCodes.PrintManagerCommon, e);
			}
		}

		public int GetPrintState()
		{
			int eAuftragsStatus = this.printDoc.GetPrintState();
			return eAuftragsStatus;
		}

		/// <summary>
		/// Chooses the XGRID printing tool: a Print job runs the default print, and every other job
		/// runs the default PDF export.
		/// </summary>
		public void SetExecutionToolEmf(Torderel.Irw.SystemComponents.Reports.Interface.JobTypes job)
		{
			object toolObjectsObject = this.PrintService.GetInstalledToolObjects((int)TT.TT_NEXTGEN_XGRID);
			Array toolObjectsArray = toolObjectsObject as Array;

			foreach (PSOleStructToolInfo pSOleStructToolInfo in toolObjectsArray)
			{
				if (pSOleStructToolInfo.ToolID == (int)TOOL.OP_XGRID_PRINTING)
				{
					PrintService.SetExecutionToolObject((int)TT.TT_NEXTGEN_XGRID, job == JobTypes.Print ? (int)EX.EX_DEFAULT_PRINT : (int)EX.EX_DEFAULT_EXPORT_PDF, pSOleStructToolInfo);
				}
			}
		}

		#region IXmlSerializable Members

		public System.Xml.Schema.XmlSchema GetSchema()
		{
			return null;
		}

		/// <summary>
		/// The serializer's wrapper element is consumed first. An empty PrintLayout element, which
		/// WriteXml produces for an unchanged layout, leaves the layout as it is. Otherwise the
		/// base64 content is decoded, written to a temporary file and loaded with PrintLayout.Read.
		/// </summary>
		public void ReadXml(System.Xml.XmlReader reader)
		{
			reader.ReadStartElement();
			reader.MoveToContent();
			bool isEmptyLayout = reader.IsEmptyElement;
			reader.ReadStartElement("PrintLayout");
			if (isEmptyLayout)
			{
				reader.ReadEndElement();
				return;
			}
			byte[] rawData = new byte[256];
			int readCount;
			// The decode loop reads into the last 256 bytes of the buffer and grows it. Example
			// with 600 bytes: reads of 256 and 256 grow the buffer to 768, then a read of 88 trims
			// it to 768+88-256 = 600.
			while ((readCount = reader.ReadContentAsBase64(rawData, rawData.Length - 256, 256)) != 0)
			{
				if (readCount < 256)
				{
					Array.Resize<byte>(ref rawData, rawData.Length + readCount - 256);
					break;
				}
				else
				{
					Array.Resize<byte>(ref rawData, rawData.Length + 256);
				}
			}
			reader.ReadEndElement();
			reader.ReadEndElement();

			FileInfo tempFile = ReportTempFiles.CreateTempFile();
			File.WriteAllBytes(tempFile.FullName, rawData);
			bool readSuccessfully = this.PrintLayout.Read(tempFile.FullName);
			// A failed Read is reported through the guard, which ends the method.
			Guard.ArgumentMatchesCondition(readSuccessfully, "PrintLayout.Read failed");
			tempFile.Delete();
		}

		/// <summary>
		/// Setzt die PrintLayout-Eigenschaften des PrintDocument-Objektes
		/// </summary>
		/// <param name="printDoc"></param>
		/// <param name="layoutsettings"></param>
		public static void SetPrintLayout(IOlePrintDoc printDoc, PrintDocumentPC.LayoutSettings layoutsettings)
		{
			if (layoutsettings.PrintLayout != null && layoutsettings.PrintLayout.Length > 0)
			{
				FileInfo tempFile = ReportTempFiles.CreateTempFile();
				File.WriteAllBytes(tempFile.FullName, layoutsettings.PrintLayout);

				IOlePrintLayout pPrintLayout = printDoc.GetPrintLayout() as IOlePrintLayout;

				bool readSuccessfully = pPrintLayout.Read(tempFile.FullName);
				Guard.ArgumentMatchesCondition(readSuccessfully, "PrintLayout.Read failed");

				tempFile.Delete();
			}
		}

		/// <summary>
		/// The serializer writes the outer element; this method adds PrintLayout and fills it with
		/// base64 only when the layout has changed, so an unchanged layout gives an empty element.
		/// </summary>
		public void WriteXml(XmlWriter writer)
		{
			writer.WriteStartElement("PrintLayout");
			if (this.PrintLayout.HasChanged())
			{
				FileInfo tempFile = ReportTempFiles.CreateTempFile();
				string tempFileName = tempFile.FullName;
				bool writeSuccessfully = this.PrintLayout.Write(ref tempFileName);
				Guard.ArgumentMatchesCondition(writeSuccessfully, "PrintLayout.Write failed");

				byte[] rawData = File.ReadAllBytes(tempFile.FullName);
				writer.WriteBase64(rawData, 0, rawData.Length);
				tempFile.Delete();
			}
			writer.WriteEndElement();
		}

		#endregion

		#endregion Methoden

		#region Serializable Types

		/// <summary>
		/// Carries the raw layout bytes read by LayoutSettings.ReadXml, for use with
		/// SetPrintLayout.
		/// </summary>
		[Serializable]
		public class LayoutSettings
		{
			#region Properties
			public byte[] PrintLayout { get; set; }
			#endregion Properties

			#region Methoden

			/// <summary>
			/// Returns null when the reader is not on a PrintLayout start tag. When the element has
			/// no text content, it returns settings whose PrintLayout is null, which SetPrintLayout
			/// then ignores.
			/// </summary>
			public static LayoutSettings ReadXml(System.Xml.XmlReader reader)
			{
				var result = new PrintDocumentPC.LayoutSettings();

								
				if (reader.IsStartElement("PrintLayout"))
				{					
					reader.ReadStartElement("PrintLayout");
					if (reader.NodeType == XmlNodeType.Text)
					{
						byte[] rawData = new byte[8192];
						int readCount;
						// Same grow-and-trim decoding as PrintDocumentPC.ReadXml, with 8192-byte
						// chunks: 10000 bytes give reads of 8192 and 1808 and a final buffer of
						// 10000.
						while ((readCount = reader.ReadContentAsBase64(rawData, rawData.Length - 8192, 8192)) != 0)
						{
							if (readCount < 8192)
							{
								Array.Resize<byte>(ref rawData, rawData.Length + readCount - 8192);
								break;
							}
							else
							{
								Array.Resize<byte>(ref rawData, rawData.Length + 8192);
							}
						}
                        result.PrintLayout = rawData;
                        reader.ReadEndElement();
					}
					return result;
				}
				else
				{
					return null;
				}
			}

			#endregion Methoden
		}

		#endregion Serializable Types

	}
}
