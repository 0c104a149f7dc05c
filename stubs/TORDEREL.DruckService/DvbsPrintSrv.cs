// Stands in for the parts of TORDEREL.DruckService.Interop.DVBSPrintSrv (the maker's print service, a COM server)
// that the program's DVBSPrintSrv.cs (src/TORDEREL.DruckService.Interop.DVBSPrintSrv) does not embed. Not the maker's render engine, but a plain service that lets the callers' print jobs
// run: documents are kept in a list (AddDoc/GetDoc/MoveDoc/RemoveDoc), each with its layout, data sources, PDF and
// export data; the installed tools are those of an installed machine by document class (display, PDF and RTF; the
// Crystal tool for Crystal reports; the tool for documents of EMF pages), and the tool selected per class and action is
// kept; output units are begun, joined and ended. A document's pages are a Crystal report's pages (the Crystal
// stand-in renders them from its model and data), the EMF pages of its data source folder, or the text of its data
// source. Executing a document shows its pages inside the caller's window (preview), writes a PDF or an RTF file at
// the path of its PDF or export data, exports them by the export data's type, or prints them on an installed printer.
// The printer object, the layout's structures (Printer.cs) and the PDF parameter manager (PdfParamManager.cs) are
// handed out as dispatch objects, since the program's DVBSPrintSrv.cs embeds their interfaces itself.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Printing;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Text;
using System.Windows.Forms;
using System.Xml;

namespace TORDEREL.DruckService.Interop.DVBSPrintSrv
{
    /// <summary>Tool types.</summary>
    public enum TT
    {
        TT_DISPLAY = 1,
        TT_NEXTGEN_XGRID = 8
    }

    /// <summary>Execution modes of a tool.</summary>
    public enum EX
    {
        EX_RUN = 0,
        EX_ACTIVATE = 1,
        EX_DEFAULT_SHOW = 2,
        EX_DEFAULT_PRINT = 3,
        EX_DEFAULT_EXPORT_PDF = 4,
        EX_EXPORT_RTF = 5
    }

    /// <summary>Operations of a tool.</summary>
    public enum TOOL
    {
        OP_PREVIEW = 1,
        OP_SERVICE = 2,
        OP_TW_DIALOG = 3,
        OP_XGRID_PRINTING = 4
    }

    /// <summary>Print modes.</summary>
    public enum MD
    {
        DUPLEX_OFF = 0,
        ORIENTATION_LANDSCAPE = 2
    }

    /// <summary>Export types.</summary>
    public enum ET
    {
        ET_RTF = 1,
        ET_XLS = 2,
        ET_TEXT_DELIMITER = 3,
        Exceptions = 99
    }

    /// <summary>Tool identifiers: the RTF (Word) export tool lies between the print and the Writer tool, as the callers'
    /// range checks expect; PDF tools lie between 2 and 20.</summary>
    public enum ToolID
    {
        Rtf2PrintToolGUID = 1,
        Rtf2PdfToolGUID = 2,
        Rtf2WordToolGUID = 3,
        Rtf2WriterToolGUID = 4
    }

    /// <summary>Document types of RTF tools.</summary>
    public enum RTFDocTypes
    {
        RTF_TYPE_RICH_TEXT = 16
    }

    /// <summary>Actions of RTF tools: the output actions are the execution codes of <see cref="EX"/> (PDF, RTF); the
    /// others only name the slot a tool is selected for.</summary>
    public enum RTFActionTypes
    {
        RTF_ACTION_FILE_BASED_OUTPUT = 4,
        RTF_ACTION_OUTPUT_EXPORT = 5,
        RTF_ACTION_SELECT_EXPORT = 6,
        RTF_ACTION_CLEAR_EXPORT = 7,
        RTF_ACTION_CHANGE_PRINTER = 8
    }

    /// <summary>Print actions: the execution codes of <see cref="EX"/> (show, print).</summary>
    public enum PrintActionTypes
    {
        PRINT_ACTION_FILE_BASED_OUTPUT_PRINT = 3,
        PRINT_ACTION_FILE_BASED_OUTPUT_PREVIEW = 2
    }

    /// <summary>Export actions: export by the document's export data (its type and file).</summary>
    public enum ExportActionTypes
    {
        EXPORT_ACTION_EXPORT = 9
    }

    /// <summary>Errors a print document reports with its output information.</summary>
    public enum PrintDocumentErrors
    {
        psPDO_NoOutput = 1
    }

    /// <summary>Output types a print document reports with its output information.</summary>
    public enum PrintOutputTypes
    {
        psPDO_OUT_TYPE_SIMPLEX_SHEETS = 1,
        psPDO_OUT_TYPE_DUPLEX_SHEETS = 2
    }

    /// <summary>Options of a print document (flags).</summary>
    [Flags]
    public enum PrintDocumentOptions
    {
        psPDO_DisablePrint = 0x1,
        psPDO_DisableExport = 0x2,
        psPDO_DisableExportPdf = 0x4,
        psPDO_DisableRefresh = 0x8,
        psPDO_DisableDocMenuButton = 0x10,
        psPDO_DisableCalcOutputInfo = 0x20,
        psPDO_PassivePrePrint = 0x40,
        psPDO_EnableExport = 0x80,
        psPDO_EnableExportButton = 0x100,
        psPDO_EnableSendButton = 0x200,
        psPDO_HideExportButton = 0x400,
        psPDO_HideSendButton = 0x800,
        psPDO_ShowParameterList = 0x1000
    }

    /// <summary>Preview window options (flags).</summary>
    [Flags]
    public enum ReportPreviewOption
    {
        ftDisplayBorder = 0x1,
        ftHideMoveAndSizeWindow = 0x2,
        ftHidePrintPageSetup = 0x4,
        ftHideToolsEntirely = 0x8,
        ftShowCloseButton = 0x10,
        ftShowNextPrev = 0x20
    }

    /// <summary>Zoom levels of the preview.</summary>
    public enum ZoomLevel
    {
        psZoomLv100 = 100
    }

    /// <summary>How the highest page number is kept.</summary>
    public enum MaximumPageWartung
    {
        maxPageMaximumDuplex = 1,
        maxPageMaximumPaired = 2
    }

    /// <summary>Information about an output tool.</summary>
    public class PSOleStructToolInfo
    {
        public int ToolID { get; set; }

        public string strTool { get; set; }
    }

    /// <summary>The data of a PDF output.</summary>
    public interface IPSOleStructPDFData
    {
        string strFileName { get; set; }

        int ulParametersetID { get; set; }
    }

    /// <summary>The data of a PDF output.</summary>
    public class PSOleStructPDFData : IPSOleStructPDFData
    {
        public string strFileName { get; set; }

        public int ulParametersetID { get; set; }

        public string KundenInfo { get; set; }

        public string LfdNr { get; set; }

        public string MdtId { get; set; }

        public string WJ { get; set; }
    }

    /// <summary>The data of an export.</summary>
    public interface IPSOleStructExportData
    {
        int nExportType { get; set; }

        int dwExportSubType { get; set; }

        string strFileName { get; set; }

        string strDisplayText { get; set; }
    }

    /// <summary>The data of an export.</summary>
    public interface PSOleStructExportData : IPSOleStructExportData
    {
    }

    /// <summary>The data of an export.</summary>
    public class PSOleStructExportDataClass : PSOleStructExportData
    {
        public int nExportType { get; set; }

        public int dwExportSubType { get; set; }

        public string strFileName { get; set; }

        public string strDisplayText { get; set; }
    }

    /// <summary>Originals and duplicates to print.</summary>
    public class PSOleStructDuplicate
    {
        public short nOriginal { get; set; }

        public short nDuplicate { get; set; }

        public object[] DuplicateTextList { get; set; }
    }

    /// <summary>The general printer (a dispatch object of its own type as well, see Printer.cs).</summary>
    public class PSOleStructGeneralPrinter : MarshalByRefObject
    {
        public string strPrinterName { get; set; }
    }

    /// <summary>A spool file.</summary>
    public interface IPSOleStructSpoolFileInformation
    {
        string strFileName { get; set; }

        string strOutputFile { get; set; }

        string strPrinter { get; set; }

        bool bPrintToFile { get; set; }
    }

    /// <summary>A spool file.</summary>
    public interface PSOleStructSpoolFileInformation : IPSOleStructSpoolFileInformation
    {
    }

    /// <summary>A spool file.</summary>
    public class PSOleStructSpoolFileInformationClass : PSOleStructSpoolFileInformation
    {
        public string strFileName { get; set; }

        public string strOutputFile { get; set; }

        public string strPrinter { get; set; }

        public bool bPrintToFile { get; set; }
    }

    /// <summary>A property page of a print document's dialog.</summary>
    public interface IOlePropertyPage
    {
    }

    /// <summary>An output unit that collects files of several documents.</summary>
    public interface IOleOutputUnit
    {
        void Init(object name);

        int Init(int action, bool flag, string name, object reserved1, object reserved2);

        void AddFile(object fileName);

        void End();
    }

    /// <summary>The layout of a print document (the parts typed object are the program's embedded structure interfaces, DVBSPrintSrv.cs).</summary>
    public interface IOlePrintLayout
    {
        object GetPSPrinterObject();

        object GetMarginsObject();

        object GetDuplexFormObject();

        object GetHeadAndFootObject();

        object GetFormatObject();

        void SetMarginsObject(object margins);

        void SetDuplexFormObject(object duplexForm);

        void SetHeadAndFootObject(object headAndFoot);

        void SetFormatObject(object format);

        object GetDuplicateObject();

        void SetDuplicateObject(object duplicate);

        int GetDuplexPrint();

        int GetExtAttributeVal(string name);

        string GetExtAttributeText(string name);

        bool HasChanged();

        void SetChanged(bool changed);

        string GetToolFile();

        void SetToolFile(string fileName);

        bool Read(string fileName);

        bool Write(ref string fileName);

        void Copy(IOlePrintLayout source);
    }

    /// <summary>A print document.</summary>
    public interface IOlePrintDoc
    {
        object GetDataSources();

        void SetDataSources(object dataSources);

        object GetPDFDataObject();

        void SetPDFDataObject(object data);

        object GetExportDataObject();

        void SetExportDataObject(object data);

        object GetPrintLayout();

        bool Execute(int action, object window, object sync);

        void ResizePreviewWindow(int type, int cx, int cy);

        int GetOptions();

        void SetOptions(int options);

        void SetZoomLevel(object zoomLevel);

        string GetName();

        void GetToolInterfaces(out object toolInterface, out object toolInterface2);

        void SetToolInterfaces(object toolInterface, object toolInterface2);

        void GetOutputInformation(ref int numberOfPages, ref int maximumPageDuplex, ref int maximumPageSimplex);

        void SetOutputInformation(int nextPageNumberSimplex, int nextPageNumberDuplex);

        void Hide(bool hide);

        void ClosePreview();

        int GetPrintState();

        object NewPage(string progId, string caption, string helpFile, int helpContext);

        void AddPage(object page, int pageId);

        void RemovePage(int pageId);

        void GetDuplicateData(ref short numberOfOriginals, ref short numberOfDuplicates, ref object[] duplicateTextList);

        int GetExtAttributeVal(string name);

        void WriteXml(object writer);

        void Copy(IOlePrintDoc source);

        void PDFExport(bool showDialog);

        void PrintOut(bool showDialog);

        void SetName(string name);

        bool IsHidden();

        /// <summary>The document type the document was added with (AddDoc's docType).</summary>
        new string GetType();
    }

    /// <summary>The print service.</summary>
    public interface IOlePrintService
    {
        void Create(object componentId, object version, object layoutDatabase, object path);

        void CreateEx(object componentId, object version, object layoutDatabase, object path, bool flag1, bool flag2);

        void Terminate();

        object GetPrinterClass();

        object AddDoc(string name, string docType);

        void RemoveDoc(IOlePrintDoc doc);

        void MoveDoc(IOlePrintDoc doc, int offset);

        object GetDoc(int index);

        object GetInstalledToolObjects(int toolType);

        void SetExecutionToolObject(int toolType, int execution, object toolInfo);

        int DoDlgDocProperties(object permanent, object window);

        void SetButtonHookServer(string progId);

        void InitExportDataList(int count, object license);

        void AddToExportDataList(object exportData);

        void EndOutputUnit();

        void SetOutputUnitCopies(int copies);

        object GetPDFParamManager();

        bool PrintersAvailable();

        object CreateShareableOutputUnit();

        int GetOutputUnit();

        void JoinExistingOutputUnit(object outputUnit, int action, bool flag, string name, string text, int number, int parameterSetId, object reserved);

        void BeginConsecutivePagination(bool restart);

        void EndConsecutivePagination();

        void SetUpdatePath(string path);

        int SetOptions(int options);

        int GetOptions();
    }

    /// <summary>The print service, as the type library names it: the co-class interface, so `new OlePrintService()` creates an OlePrintServiceClass.</summary>
    [ComImport]
    [Guid("5E1C3A2D-7B64-4C0E-9A51-2F8D0C6B7E13")]
    [CoClass(typeof(OlePrintServiceClass))]
    public interface OlePrintService : IOlePrintService
    {
    }

    /// <summary>The print service co-class: keeps the documents, the tool selection and the output unit.</summary>
    public class OlePrintServiceClass : OlePrintService
    {
        /// <summary>The document class of Crystal reports.</summary>
        internal const int CrystalDocClass = 3;

        /// <summary>The tool ID of the Crystal Reports runtime.</summary>
        internal const int CrystalToolID = 45;

        /// <summary>The tools every document class offers: display/print, PDF and RTF (Word).</summary>
        private static readonly PSOleStructToolInfo[] s_Tools =
        {
            new PSOleStructToolInfo { ToolID = (int)ToolID.Rtf2PrintToolGUID, strTool = "Anzeige und Druck" },
            new PSOleStructToolInfo { ToolID = (int)ToolID.Rtf2PdfToolGUID, strTool = "PDF" },
            new PSOleStructToolInfo { ToolID = (int)ToolID.Rtf2WordToolGUID, strTool = "RTF" }
        };

        private readonly List<OlePrintDocClass> m_Docs = new List<OlePrintDocClass>();
        private readonly OlePrinterClass m_Printer = new OlePrinterClass();
        private readonly Dictionary<long, PSOleStructToolInfo> m_ExecutionTools = new Dictionary<long, PSOleStructToolInfo>();
        private readonly List<IPSOleStructExportData> m_ExportDataList = new List<IPSOleStructExportData>();
        private int m_Options;
        private int m_OutputUnit;
        private int m_OutputUnitCopies = 1;
        private int m_LastOutputUnit;
        private int m_NextPage;
        private bool m_ConsecutivePagination;
        private string m_ComponentId;
        private string m_LayoutDatabase;
        private string m_Path;
        private string m_UpdatePath;
        private string m_ButtonHookServer;

        /// <summary>Opens the service for a component, its version, layout database and layout path.</summary>
        public void Create(object componentId, object version, object layoutDatabase, object path)
        {
            m_ComponentId = Convert.ToString(componentId);
            m_LayoutDatabase = Convert.ToString(layoutDatabase);
            m_Path = Convert.ToString(path);
        }

        /// <summary>Like Create; the two flags (shared layout database, silent) change nothing here.</summary>
        public void CreateEx(object componentId, object version, object layoutDatabase, object path, bool flag1, bool flag2)
        {
            Create(componentId, version, layoutDatabase, path);
        }

        /// <summary>Ends the service: open previews are closed and all documents dropped.</summary>
        public void Terminate()
        {
            foreach (OlePrintDocClass doc in m_Docs)
            {
                doc.ClosePreview();
            }
            m_Docs.Clear();
            m_OutputUnit = 0;
        }

        /// <summary>The service's printer (a dispatch object, see Printer.cs).</summary>
        public object GetPrinterClass()
        {
            return DispatchProxy.Create(m_Printer);
        }

        /// <summary>The service's printer.</summary>
        internal OlePrinterClass Printer
        {
            get { return m_Printer; }
        }

        /// <summary>Adds a document of the given type at the end of the list.</summary>
        public object AddDoc(string name, string docType)
        {
            OlePrintDocClass doc = new OlePrintDocClass(this, name, docType);
            m_Docs.Add(doc);
            return doc;
        }

        /// <summary>Removes a document from the list; its preview is closed.</summary>
        public void RemoveDoc(IOlePrintDoc doc)
        {
            OlePrintDocClass printDoc = doc as OlePrintDocClass;
            if (printDoc != null && m_Docs.Remove(printDoc))
            {
                printDoc.ClosePreview();
            }
        }

        /// <summary>Moves a document by offset places in the list, at most to its start or end.</summary>
        public void MoveDoc(IOlePrintDoc doc, int offset)
        {
            OlePrintDocClass printDoc = doc as OlePrintDocClass;
            int index = m_Docs.IndexOf(printDoc);
            if (index < 0)
            {
                return;
            }
            m_Docs.RemoveAt(index);
            m_Docs.Insert(Math.Max(0, Math.Min(m_Docs.Count, index + offset)), printDoc);
        }

        /// <summary>The document at index, or null past the end of the list.</summary>
        public object GetDoc(int index)
        {
            return index >= 0 && index < m_Docs.Count ? m_Docs[index] : null;
        }

        /// <summary>The tools installed for a document class: the Crystal Reports runtime for Crystal documents, the page
        /// tool for documents of EMF pages, display/print, PDF and RTF (Word) for every other class.</summary>
        public object GetInstalledToolObjects(int toolType)
        {
            switch (toolType)
            {
                case CrystalDocClass:
                    return new[] { new PSOleStructToolInfo { ToolID = CrystalToolID, strTool = "Crystal Reports Runtime XI" } };
                case (int)TT.TT_NEXTGEN_XGRID:
                    return new[] { new PSOleStructToolInfo { ToolID = (int)TOOL.OP_XGRID_PRINTING, strTool = "EMF-Seiten" } };
                default:
                    return (PSOleStructToolInfo[])s_Tools.Clone();
            }
        }

        /// <summary>Selects the tool a document class uses for an action.</summary>
        public void SetExecutionToolObject(int toolType, int execution, object toolInfo)
        {
            m_ExecutionTools[((long)toolType << 32) | (uint)execution] = (PSOleStructToolInfo)toolInfo;
        }

        /// <summary>The tool selected for a document class and action, or null.</summary>
        internal PSOleStructToolInfo GetExecutionTool(int toolType, int execution)
        {
            PSOleStructToolInfo tool;
            m_ExecutionTools.TryGetValue(((long)toolType << 32) | (uint)execution, out tool);
            return tool;
        }

        /// <summary>Shows the print dialog for the documents: 1 when the user applies it, 0 when cancelled or when no
        /// printer is installed to choose.</summary>
        public int DoDlgDocProperties(object permanent, object window)
        {
            if (!PrintersAvailable())
            {
                return 0;
            }
            using (PrintDialog dialog = new PrintDialog())
            {
                IWin32Window owner = Control.FromHandle(OlePrintDocClass.WindowOf(window));
                return dialog.ShowDialog(owner) == DialogResult.OK ? 1 : 0;
            }
        }

        /// <summary>Names the COM server whose buttons the preview hooks.</summary>
        public void SetButtonHookServer(string progId)
        {
            m_ButtonHookServer = progId;
        }

        /// <summary>Starts a new list of the export formats offered in the preview.</summary>
        public void InitExportDataList(int count, object license)
        {
            m_ExportDataList.Clear();
            m_ExportDataList.Capacity = Math.Max(count, 0);
        }

        /// <summary>Adds an export format to the list started by InitExportDataList.</summary>
        public void AddToExportDataList(object exportData)
        {
            m_ExportDataList.Add((IPSOleStructExportData)exportData);
        }

        /// <summary>Ends the output unit the service takes part in (GetOutputUnit is 0 afterwards).</summary>
        public void EndOutputUnit()
        {
            m_OutputUnit = 0;
        }

        /// <summary>The number of copies of the output unit.</summary>
        public void SetOutputUnitCopies(int copies)
        {
            m_OutputUnitCopies = copies;
        }

        /// <summary>The PDF parameter manager (PdfParamManager.cs), a dispatch object.</summary>
        public object GetPDFParamManager()
        {
            return PdfParamManager.Dispatch;
        }

        /// <summary>Whether any printer is installed.</summary>
        public bool PrintersAvailable()
        {
            return PrinterSettings.InstalledPrinters.Count > 0;
        }

        /// <summary>Creates an output unit that the service can join by the ID its Init returns.</summary>
        public object CreateShareableOutputUnit()
        {
            return new OleOutputUnitClass(this);
        }

        /// <summary>The ID of the output unit the service takes part in, or 0.</summary>
        public int GetOutputUnit()
        {
            return m_OutputUnit;
        }

        /// <summary>Takes part in an output unit begun by Init.</summary>
        public void JoinExistingOutputUnit(object outputUnit, int action, bool flag, string name, string text, int number, int parameterSetId, object reserved)
        {
            m_OutputUnit = Convert.ToInt32(outputUnit);
        }

        /// <summary>Numbers the pages of the following documents on from one another (from 1 on restart).</summary>
        public void BeginConsecutivePagination(bool restart)
        {
            m_ConsecutivePagination = true;
            if (restart || m_NextPage == 0)
            {
                m_NextPage = 1;
            }
        }

        /// <summary>Ends consecutive numbering.</summary>
        public void EndConsecutivePagination()
        {
            m_ConsecutivePagination = false;
        }

        /// <summary>The page a document's output starts on, and the page after it for the next document.</summary>
        internal int TakePages(int pages)
        {
            if (!m_ConsecutivePagination)
            {
                return 1;
            }
            int first = m_NextPage;
            m_NextPage += pages;
            return first;
        }

        /// <summary>A new output unit ID.</summary>
        internal int NewOutputUnitId()
        {
            return ++m_LastOutputUnit;
        }

        /// <summary>Sets the folder the service looks for tool updates in.</summary>
        public void SetUpdatePath(string path)
        {
            m_UpdatePath = path;
        }

        /// <summary>Sets the service options; returns the options before.</summary>
        public int SetOptions(int options)
        {
            int old = m_Options;
            m_Options = options;
            return old;
        }

        /// <summary>The service options set last.</summary>
        public int GetOptions()
        {
            return m_Options;
        }
    }

    /// <summary>An output unit: a name and the spool files added to it, from Init to End.</summary>
    public class OleOutputUnitClass : IOleOutputUnit
    {
        private readonly OlePrintServiceClass m_Service;
        private readonly List<object> m_Files = new List<object>();
        private string m_Name;
        private int m_Id;

        internal OleOutputUnitClass(OlePrintServiceClass service)
        {
            m_Service = service;
        }

        /// <summary>Begins the unit under a name.</summary>
        public void Init(object name)
        {
            Init(0, true, Convert.ToString(name), null, null);
        }

        /// <summary>Begins the unit under a name; returns its ID, which the service joins.</summary>
        public int Init(int action, bool flag, string name, object reserved1, object reserved2)
        {
            m_Name = name;
            m_Files.Clear();
            m_Id = m_Service.NewOutputUnitId();
            return m_Id;
        }

        /// <summary>Adds a spool file (a PSOleStructSpoolFileInformation) to the unit.</summary>
        public void AddFile(object fileName)
        {
            m_Files.Add(fileName);
        }

        /// <summary>Ends the unit: its files are handed over and it holds none any more.</summary>
        public void End()
        {
            m_Files.Clear();
            m_Id = 0;
        }
    }

    /// <summary>A print document: its name and type, data sources, layout, PDF and export data, and its preview.</summary>
    public class OlePrintDocClass : IOlePrintDoc
    {
        private readonly OlePrintServiceClass m_Service;
        private readonly OlePrintLayoutClass m_Layout = new OlePrintLayoutClass();
        private readonly Dictionary<int, object> m_Pages = new Dictionary<int, object>();
        private string m_Name;
        private string m_DocType;
        private object m_DataSources;
        private PSOleStructPDFData m_PdfData = new PSOleStructPDFData();
        private PSOleStructExportDataClass m_ExportData = new PSOleStructExportDataClass();
        private object m_ToolInterface;
        private object m_ToolInterface2;
        private string m_ReportFile;
        private object m_ZoomLevel;
        private int m_Options;
        private int m_PageCount;
        private int m_FirstPage;
        private bool m_Output;
        private bool m_Hidden;
        private RichTextBox m_Preview;

        internal OlePrintDocClass(OlePrintServiceClass service, string name, string docType)
        {
            m_Service = service;
            m_Name = name;
            m_DocType = docType;
        }

        public object GetDataSources()
        {
            return m_DataSources;
        }

        /// <summary>Sets the data sources: an array whose first entry is the file (or text) the document shows.</summary>
        public void SetDataSources(object dataSources)
        {
            m_DataSources = dataSources;
        }

        public object GetPDFDataObject()
        {
            return m_PdfData;
        }

        public void SetPDFDataObject(object data)
        {
            m_PdfData = (PSOleStructPDFData)data;
        }

        public object GetExportDataObject()
        {
            return m_ExportData;
        }

        public void SetExportDataObject(object data)
        {
            m_ExportData = (PSOleStructExportDataClass)data;
        }

        public object GetPrintLayout()
        {
            return m_Layout;
        }

        /// <summary>Runs an output: with a window, the preview in it; otherwise by action (<see cref="EX"/> codes): show
        /// in a window of its own, print, PDF to the PDF data's file, export to the export data's file (a text document as
        /// RTF, or PDF if the PDF tool is selected for export; the pages of a report or of EMF pages by the export data's
        /// type: RTF, Excel or text), or export by the export data's type. False when there is nothing to do.</summary>
        public bool Execute(int action, object window, object sync)
        {
            IntPtr handle = WindowOf(window);
            if (handle != IntPtr.Zero)
            {
                Control parent = Control.FromHandle(handle);
                return parent != null && ShowPreview(parent);
            }
            switch (action)
            {
                case (int)EX.EX_DEFAULT_SHOW:
                    Form form = new Form { Text = m_Name, Width = 800, Height = 600 };
                    form.Show();
                    return ShowPreview(form);
                case (int)EX.EX_DEFAULT_PRINT:
                    PrintOut(false);
                    return true;
                case (int)EX.EX_DEFAULT_EXPORT_PDF:
                    return WriteFile(m_PdfData.strFileName, true);
                case (int)EX.EX_EXPORT_RTF:
                    if (IsPageDocument)
                    {
                        return ExportPages();
                    }
                    PSOleStructToolInfo tool = m_Service.GetExecutionTool((int)RTFDocTypes.RTF_TYPE_RICH_TEXT, (int)RTFActionTypes.RTF_ACTION_SELECT_EXPORT);
                    return WriteFile(m_ExportData.strFileName, tool != null && tool.ToolID == (int)ToolID.Rtf2PdfToolGUID);
                case (int)ExportActionTypes.EXPORT_ACTION_EXPORT:
                    return Export();
                default:
                    return false;
            }
        }

        /// <summary>Resizes the preview to cx by cy.</summary>
        public void ResizePreviewWindow(int type, int cx, int cy)
        {
            if (m_Preview != null)
            {
                m_Preview.Size = new Size(cx, cy);
            }
        }

        public int GetOptions()
        {
            return m_Options;
        }

        public void SetOptions(int options)
        {
            m_Options = options;
        }

        /// <summary>Sets the zoom level of the preview (only 100% is asked for).</summary>
        public void SetZoomLevel(object zoomLevel)
        {
            m_ZoomLevel = zoomLevel;
            if (m_Preview != null)
            {
                m_Preview.ZoomFactor = Convert.ToSingle(zoomLevel) / 100f;
            }
        }

        public string GetName()
        {
            return m_Name;
        }

        public void SetName(string name)
        {
            m_Name = name;
        }

        public new string GetType()
        {
            return m_DocType;
        }

        /// <summary>The report tool's interfaces set by SetToolInterfaces; else, where the Crystal tool is selected for
        /// Crystal documents and the layout names a report file, the second is the Crystal report the tool opens from it.</summary>
        public void GetToolInterfaces(out object toolInterface, out object toolInterface2)
        {
            string reportFile = m_Layout.GetToolFile();
            PSOleStructToolInfo tool = m_Service.GetExecutionTool(OlePrintServiceClass.CrystalDocClass, (int)EX.EX_DEFAULT_SHOW);
            if (!string.IsNullOrEmpty(reportFile) && reportFile != m_ReportFile && tool != null && tool.ToolID == OlePrintServiceClass.CrystalToolID)
            {
                m_ToolInterface2 = TORDEREL.Crystal.Interop.CRAXDRT11.ReportClass.Open(reportFile);
                m_ReportFile = reportFile;
            }
            toolInterface = m_ToolInterface;
            toolInterface2 = m_ToolInterface2;
        }

        public void SetToolInterfaces(object toolInterface, object toolInterface2)
        {
            m_ToolInterface = toolInterface;
            m_ToolInterface2 = toolInterface2;
        }

        /// <summary>As the callers read it: the pages of the last output, its output type (0: pages, not sheets) and
        /// psPDO_NoOutput while there was no output.</summary>
        public void GetOutputInformation(ref int numberOfPages, ref int maximumPageDuplex, ref int maximumPageSimplex)
        {
            numberOfPages = m_PageCount;
            maximumPageDuplex = 0;
            maximumPageSimplex = m_Output ? 0 : (int)PrintDocumentErrors.psPDO_NoOutput;
        }

        /// <summary>Sets the page numbers the next output starts with.</summary>
        public void SetOutputInformation(int nextPageNumberSimplex, int nextPageNumberDuplex)
        {
            m_FirstPage = nextPageNumberSimplex;
        }

        public void Hide(bool hide)
        {
            m_Hidden = hide;
            if (m_Preview != null)
            {
                m_Preview.Visible = !hide;
            }
        }

        public bool IsHidden()
        {
            return m_Hidden;
        }

        /// <summary>Closes the preview.</summary>
        public void ClosePreview()
        {
            if (m_Preview != null)
            {
                Form own = m_Preview.Parent as Form;
                m_Preview.Dispose();
                m_Preview = null;
                if (own != null && own.Controls.Count == 0)
                {
                    own.Close();
                }
            }
        }

        /// <summary>1 after the document was output (shown, printed or written), else 0.</summary>
        public int GetPrintState()
        {
            return m_Output ? 1 : 0;
        }

        /// <summary>Creates a property page of the document dialog for a page class.</summary>
        public object NewPage(string progId, string caption, string helpFile, int helpContext)
        {
            return new OlePropertyPageClass { ProgId = progId, Caption = caption };
        }

        public void AddPage(object page, int pageId)
        {
            m_Pages[pageId] = page;
        }

        public void RemovePage(int pageId)
        {
            m_Pages.Remove(pageId);
        }

        /// <summary>Originals, duplicates and duplicate texts of the layout.</summary>
        public void GetDuplicateData(ref short numberOfOriginals, ref short numberOfDuplicates, ref object[] duplicateTextList)
        {
            PSOleStructDuplicate duplicate = (PSOleStructDuplicate)m_Layout.GetDuplicateObject();
            numberOfOriginals = duplicate.nOriginal;
            numberOfDuplicates = duplicate.nDuplicate;
            duplicateTextList = duplicate.DuplicateTextList;
        }

        public int GetExtAttributeVal(string name)
        {
            return m_Layout.GetExtAttributeVal(name);
        }

        /// <summary>Writes the document (name, type, data source) as an element to an XmlWriter.</summary>
        public void WriteXml(object writer)
        {
            XmlWriter xml = (XmlWriter)writer;
            xml.WriteStartElement("PrintDoc");
            xml.WriteAttributeString("Name", m_Name);
            xml.WriteAttributeString("Type", m_DocType);
            xml.WriteAttributeString("DataSource", Convert.ToString(FirstDataSource()));
            xml.WriteEndElement();
        }

        /// <summary>Takes over the data sources, options, PDF and export data and layout of another document.</summary>
        public void Copy(IOlePrintDoc source)
        {
            OlePrintDocClass doc = (OlePrintDocClass)source;
            m_DataSources = doc.m_DataSources;
            m_Options = doc.m_Options;
            m_PdfData = doc.m_PdfData;
            m_ExportData = doc.m_ExportData;
            m_Layout.Copy(doc.m_Layout);
        }

        /// <summary>Writes the PDF to the PDF data's file; without one there is no target to write.</summary>
        public void PDFExport(bool showDialog)
        {
            if (!WriteFile(m_PdfData.strFileName, true))
            {
                throw new InvalidOperationException("Keine PDF-Datei für das Dokument '" + m_Name + "' angegeben.");
            }
        }

        /// <summary>Prints the document's pages on the layout's printer (the general printer while it is activated, the
        /// default printer when the layout names none), in as many originals as the layout asks for.</summary>
        public void PrintOut(bool showDialog)
        {
            if (!m_Service.PrintersAvailable())
            {
                throw new COMException("Es ist kein Drucker installiert.", unchecked((int)0x80040154));
            }
            List<OutputPage> pages = Pages();
            int next = 0;
            using (PrintDocument document = new PrintDocument())
            {
                document.DocumentName = m_Name;
                document.PrinterSettings.PrinterName = m_Service.Printer.Resolve(m_Layout.PrinterName);
                PSOleStructDuplicate duplicate = (PSOleStructDuplicate)m_Layout.GetDuplicateObject();
                document.PrinterSettings.Copies = (short)Math.Max(1, (int)duplicate.nOriginal);
                document.PrintPage += (sender, e) =>
                {
                    PrintOutput.Draw(e.Graphics, pages[next++]);
                    e.HasMorePages = next < pages.Count;
                };
                document.Print();
            }
            Done(pages.Count);
        }

        /// <summary>The handle a window argument carries (an IntPtr, an int, or nothing).</summary>
        internal static IntPtr WindowOf(object window)
        {
            if (window is IntPtr)
            {
                return (IntPtr)window;
            }
            if (window is int)
            {
                return new IntPtr((int)window);
            }
            return IntPtr.Zero;
        }

        private object FirstDataSource()
        {
            Array sources = m_DataSources as Array;
            return sources != null && sources.Length > 0 ? sources.GetValue(0) : m_DataSources;
        }

        /// <summary>The document's content: the data source file's text, or the data source itself when it names no file.</summary>
        private string ReadText()
        {
            string source = Convert.ToString(FirstDataSource()) ?? string.Empty;
            return source.Length > 0 && File.Exists(source) ? File.ReadAllText(source, Encoding.Default) : source;
        }

        /// <summary>Whether the document shows pages of its own: a Crystal report of its tool, or a folder of EMF pages.</summary>
        private bool IsPageDocument
        {
            get
            {
                object tool, report;
                GetToolInterfaces(out tool, out report);
                string source = Convert.ToString(FirstDataSource());
                return report is TORDEREL.Crystal.Interop.CRAXDRT11.ReportClass || (!string.IsNullOrEmpty(source) && Directory.Exists(source));
            }
        }

        /// <summary>The document's pages: those of its Crystal report, of its folder of EMF pages, or of its text.</summary>
        private List<OutputPage> Pages()
        {
            object tool, report;
            GetToolInterfaces(out tool, out report);
            string source = Convert.ToString(FirstDataSource());
            if (report is TORDEREL.Crystal.Interop.CRAXDRT11.ReportClass)
            {
                return ((TORDEREL.Crystal.Interop.CRAXDRT11.ReportClass)report).Render();
            }
            return !string.IsNullOrEmpty(source) && Directory.Exists(source) ? PrintOutput.EmfPages(source) : PrintOutput.TextPages(m_Name, ReadText());
        }

        /// <summary>Shows the document in a rich text box in the window: a text document's text (RTF as RTF), the lines
        /// of another document's pages.</summary>
        private bool ShowPreview(Control parent)
        {
            ClosePreview();
            m_Preview = new RichTextBox { ReadOnly = true, BackColor = Color.White, Size = parent.ClientSize, Visible = !m_Hidden, WordWrap = false };
            int pages;
            if (IsPageDocument)
            {
                List<OutputPage> output = Pages();
                m_Preview.Font = new Font(FontFamily.GenericMonospace, 9f);
                m_Preview.Lines = PrintOutput.TextLines(output, 12).Select(l => l == "\f" ? new string('-', 80) : l).ToArray();
                pages = output.Count;
            }
            else
            {
                string text = ReadText();
                if (PrintOutput.IsRtf(text))
                {
                    m_Preview.Rtf = text;
                }
                else
                {
                    m_Preview.Text = text;
                }
                pages = PrintOutput.TextPages(m_Name, text).Count;
            }
            parent.Controls.Add(m_Preview);
            if (m_ZoomLevel != null)
            {
                m_Preview.ZoomFactor = Convert.ToSingle(m_ZoomLevel) / 100f;
            }
            Done(pages);
            return true;
        }

        /// <summary>Writes the document as a PDF or RTF file (a text document's RTF source as it is); false when no file
        /// is given.</summary>
        private bool WriteFile(string fileName, bool pdf)
        {
            if (string.IsNullOrEmpty(fileName))
            {
                return false;
            }
            if (pdf)
            {
                Done(PrintOutput.WritePdf(fileName, Pages()));
            }
            else if (!IsPageDocument && PrintOutput.IsRtf(ReadText()))
            {
                File.WriteAllText(fileName, ReadText(), Encoding.Default);
                Done(PrintOutput.TextPages(m_Name, ReadText()).Count);
            }
            else
            {
                List<OutputPage> pages = Pages();
                PrintOutput.WriteRtf(fileName, PrintOutput.TextLines(pages, 12));
                Done(pages.Count);
            }
            return true;
        }

        /// <summary>Exports a report's or EMF document's pages to the export data's file by its type: RTF, an Excel
        /// workbook, or text at the report's characters per inch (10 by default); false for other types or no file.</summary>
        private bool ExportPages()
        {
            string fileName = m_ExportData.strFileName;
            if (string.IsNullOrEmpty(fileName))
            {
                return false;
            }
            List<OutputPage> pages = Pages();
            object tool, report;
            GetToolInterfaces(out tool, out report);
            TORDEREL.Crystal.Interop.CRAXDRT11.ReportClass crystal = report as TORDEREL.Crystal.Interop.CRAXDRT11.ReportClass;
            switch (m_ExportData.nExportType)
            {
                case (int)ET.ET_RTF:
                    Done(pages.Count);
                    PrintOutput.WriteRtf(fileName, PrintOutput.TextLines(pages, 12));
                    return true;
                case (int)ET.ET_XLS:
                    Done(PrintOutput.WriteXls(fileName, pages));
                    return true;
                case (int)ET.ET_TEXT_DELIMITER:
                    bool own = crystal != null && !crystal.ExportOptions.UseDefaultCharactersPerInch && crystal.ExportOptions.UserDefinedCharactersPerInch > 0;
                    Done(PrintOutput.WriteText(fileName, pages, own ? crystal.ExportOptions.UserDefinedCharactersPerInch : 10));
                    return true;
                default:
                    return false;
            }
        }

        /// <summary>Exports by the export data's type: 0 the data source file itself, 1 a PDF; other types have no tool.</summary>
        private bool Export()
        {
            string fileName = m_ExportData.strFileName;
            switch (m_ExportData.nExportType)
            {
                case 0:
                    string source = Convert.ToString(FirstDataSource());
                    if (string.IsNullOrEmpty(fileName) || !File.Exists(source))
                    {
                        return false;
                    }
                    File.Copy(source, fileName, true);
                    Done(1);
                    return true;
                case 1:
                    return WriteFile(fileName, true);
                default:
                    return false;
            }
        }

        private void Done(int pages)
        {
            m_PageCount = pages;
            m_FirstPage = m_Service.TakePages(pages);
            m_Output = true;
        }
    }

    /// <summary>A property page of a document's dialog, for the page class named by its prog ID.</summary>
    public class OlePropertyPageClass : IOlePropertyPage
    {
        public string ProgId { get; set; }

        public string Caption { get; set; }
    }

    /// <summary>The layout of a print document: its printer, margin, format, duplex and head-and-foot structures (got and
    /// set by value, see Printer.cs), the duplicate counts, the report tool file and the layout's extended attributes.</summary>
    public class OlePrintLayoutClass : IOlePrintLayout
    {
        private readonly Dictionary<string, string> m_Attributes = new Dictionary<string, string>();
        private PSOleStructPrinter m_Printer = new PSOleStructPrinter();
        private PSOleStructMargins m_Margins = new PSOleStructMargins();
        private PSOleStructDuplexForm m_DuplexForm = new PSOleStructDuplexForm();
        private PSOleStructHeadAndFoot m_HeadAndFoot = new PSOleStructHeadAndFoot();
        private PSOleStructFormat m_Format = new PSOleStructFormat();
        private PSOleStructDuplicate m_Duplicate = new PSOleStructDuplicate { nOriginal = 1 };
        private int m_DuplexPrint;
        private bool m_Changed;
        private string m_ToolFile = string.Empty;

        public object GetPSPrinterObject()
        {
            return DispatchProxy.Create(Copy(m_Printer));
        }

        public object GetMarginsObject()
        {
            return DispatchProxy.Create(Copy(m_Margins));
        }

        public object GetDuplexFormObject()
        {
            return DispatchProxy.Create(Copy(m_DuplexForm));
        }

        public object GetHeadAndFootObject()
        {
            return DispatchProxy.Create(Copy(m_HeadAndFoot));
        }

        public object GetFormatObject()
        {
            return DispatchProxy.Create(Copy(m_Format));
        }

        public void SetMarginsObject(object margins)
        {
            m_Margins = Copy((PSOleStructMargins)DispatchProxy.TargetOf(margins));
            m_Changed = true;
        }

        public void SetDuplexFormObject(object duplexForm)
        {
            m_DuplexForm = Copy((PSOleStructDuplexForm)DispatchProxy.TargetOf(duplexForm));
            m_Changed = true;
        }

        public void SetHeadAndFootObject(object headAndFoot)
        {
            m_HeadAndFoot = Copy((PSOleStructHeadAndFoot)DispatchProxy.TargetOf(headAndFoot));
            m_Changed = true;
        }

        public void SetFormatObject(object format)
        {
            m_Format = Copy((PSOleStructFormat)DispatchProxy.TargetOf(format));
            m_Changed = true;
        }

        /// <summary>The printer the layout names (empty: the default printer).</summary>
        internal string PrinterName
        {
            get { return m_Printer.strPrinterName; }
        }

        /// <summary>A copy of a structure.</summary>
        private static T Copy<T>(T structure)
        {
            return (T)typeof(object).GetMethod("MemberwiseClone", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(structure, null);
        }

        public object GetDuplicateObject()
        {
            return m_Duplicate;
        }

        public void SetDuplicateObject(object duplicate)
        {
            m_Duplicate = (PSOleStructDuplicate)duplicate;
            m_Changed = true;
        }

        /// <summary>The layout's own duplex setting: 0 leaves it to the printer.</summary>
        public int GetDuplexPrint()
        {
            return m_DuplexPrint;
        }

        /// <summary>An extended attribute as a number (0 when the layout has none or it is no number).</summary>
        public int GetExtAttributeVal(string name)
        {
            int value;
            return int.TryParse(GetExtAttributeText(name), out value) ? value : 0;
        }

        /// <summary>An extended attribute as text (empty when the layout has none).</summary>
        public string GetExtAttributeText(string name)
        {
            string value;
            return m_Attributes.TryGetValue(name, out value) ? value : string.Empty;
        }

        public bool HasChanged()
        {
            return m_Changed;
        }

        public void SetChanged(bool changed)
        {
            m_Changed = changed;
        }

        public string GetToolFile()
        {
            return m_ToolFile;
        }

        public void SetToolFile(string fileName)
        {
            m_ToolFile = fileName;
            m_Changed = true;
        }

        /// <summary>Reads a layout file written by Write ("name=value" lines: the tool file, the duplicate counts and the
        /// extended attributes).</summary>
        public bool Read(string fileName)
        {
            if (!File.Exists(fileName))
            {
                return false;
            }
            m_Attributes.Clear();
            foreach (string line in File.ReadAllLines(fileName, Encoding.UTF8))
            {
                int at = line.IndexOf('=');
                if (at > 0)
                {
                    m_Attributes[line.Substring(0, at)] = line.Substring(at + 1);
                }
            }
            m_ToolFile = GetExtAttributeText("ToolFile");
            m_DuplexPrint = GetExtAttributeVal("DuplexPrint");
            m_Duplicate = new PSOleStructDuplicate { nOriginal = (short)GetExtAttributeVal("Originals"), nDuplicate = (short)GetExtAttributeVal("Duplicates") };
            m_Attributes.Remove("ToolFile");
            m_Attributes.Remove("DuplexPrint");
            m_Attributes.Remove("Originals");
            m_Attributes.Remove("Duplicates");
            m_Changed = false;
            return true;
        }

        /// <summary>Writes the layout to a file (a new temporary file when fileName is empty, whose name is returned).</summary>
        public bool Write(ref string fileName)
        {
            if (string.IsNullOrEmpty(fileName))
            {
                fileName = Path.GetTempFileName();
            }
            List<string> lines = new List<string>
            {
                "ToolFile=" + m_ToolFile,
                "DuplexPrint=" + m_DuplexPrint,
                "Originals=" + m_Duplicate.nOriginal,
                "Duplicates=" + m_Duplicate.nDuplicate
            };
            foreach (KeyValuePair<string, string> attribute in m_Attributes)
            {
                lines.Add(attribute.Key + "=" + attribute.Value);
            }
            File.WriteAllLines(fileName, lines, Encoding.UTF8);
            return true;
        }

        /// <summary>Takes over everything of another layout.</summary>
        public void Copy(IOlePrintLayout source)
        {
            OlePrintLayoutClass layout = (OlePrintLayoutClass)source;
            m_Printer = Copy(layout.m_Printer);
            m_Margins = Copy(layout.m_Margins);
            m_DuplexForm = Copy(layout.m_DuplexForm);
            m_HeadAndFoot = Copy(layout.m_HeadAndFoot);
            m_Format = Copy(layout.m_Format);
            m_Duplicate = new PSOleStructDuplicate { nOriginal = layout.m_Duplicate.nOriginal, nDuplicate = layout.m_Duplicate.nDuplicate, DuplicateTextList = layout.m_Duplicate.DuplicateTextList };
            m_DuplexPrint = layout.m_DuplexPrint;
            m_ToolFile = layout.m_ToolFile;
            m_Attributes.Clear();
            foreach (KeyValuePair<string, string> attribute in layout.m_Attributes)
            {
                m_Attributes[attribute.Key] = attribute.Value;
            }
            m_Changed = true;
        }
    }
}
