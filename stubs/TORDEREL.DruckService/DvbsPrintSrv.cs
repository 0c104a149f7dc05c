// Stands in for the parts of TORDEREL.DruckService.Interop.DVBSPrintSrv (the maker's print service, a COM server)
// that part 005 does not embed: a plain stand-in for a machine on which no printer and no output tool is installed. The
// print service is created, but reports no printers and no output tools, and refuses documents, so no print
// document, layout or output unit ever exists; the interfaces and data structures are declared as the callers use them.
using System;
using System.Runtime.InteropServices;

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

    /// <summary>Tool identifiers.</summary>
    public enum ToolID
    {
        Rtf2PrintToolGUID = 1,
        Rtf2PdfToolGUID = 2,
        Rtf2WriterToolGUID = 3
    }

    /// <summary>Document types of RTF tools.</summary>
    public enum RTFDocTypes
    {
        RTF_TYPE_RICH_TEXT = 16
    }

    /// <summary>Actions of RTF tools.</summary>
    public enum RTFActionTypes
    {
        RTF_ACTION_FILE_BASED_OUTPUT = 1,
        RTF_ACTION_OUTPUT_EXPORT = 2,
        RTF_ACTION_SELECT_EXPORT = 3,
        RTF_ACTION_CLEAR_EXPORT = 4,
        RTF_ACTION_CHANGE_PRINTER = 5
    }

    /// <summary>Print actions.</summary>
    public enum PrintActionTypes
    {
        PRINT_ACTION_FILE_BASED_OUTPUT_PRINT = 1,
        PRINT_ACTION_FILE_BASED_OUTPUT_PREVIEW = 2
    }

    /// <summary>Export actions.</summary>
    public enum ExportActionTypes
    {
        EXPORT_ACTION_EXPORT = 1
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

    /// <summary>The general printer.</summary>
    public class PSOleStructGeneralPrinter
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

    /// <summary>The layout of a print document (the parts typed object are part 005's embedded structure interfaces).</summary>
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

    /// <summary>The print service co-class: on this machine the service starts, but no printers and no output tools
    /// (PDF, RTF, HTML) are installed.</summary>
    public class OlePrintServiceClass : OlePrintService
    {
        private int m_Options;

        /// <summary>Opens the service for a component: with no tool installed, no layout database is read.</summary>
        public void Create(object componentId, object version, object layoutDatabase, object path)
        {
        }

        public void CreateEx(object componentId, object version, object layoutDatabase, object path, bool flag1, bool flag2)
        {
            throw NotInstalled();
        }

        public void Terminate()
        {
            // Nothing was created, so there is nothing to end.
        }

        public object GetPrinterClass()
        {
            throw NotInstalled();
        }

        public object AddDoc(string name, string docType)
        {
            throw NotInstalled();
        }

        public void RemoveDoc(IOlePrintDoc doc)
        {
            throw NotInstalled();
        }

        public void MoveDoc(IOlePrintDoc doc, int offset)
        {
            throw NotInstalled();
        }

        public object GetDoc(int index)
        {
            return null;
        }

        public object GetInstalledToolObjects(int toolType)
        {
            return new PSOleStructToolInfo[0];
        }

        public void SetExecutionToolObject(int toolType, int execution, object toolInfo)
        {
            throw NotInstalled();
        }

        public int DoDlgDocProperties(object permanent, object window)
        {
            throw NotInstalled();
        }

        public void SetButtonHookServer(string progId)
        {
            throw NotInstalled();
        }

        public void InitExportDataList(int count, object license)
        {
            throw NotInstalled();
        }

        public void AddToExportDataList(object exportData)
        {
            throw NotInstalled();
        }

        /// <summary>No output unit is ever begun (GetOutputUnit is 0), so there is none to end.</summary>
        public void EndOutputUnit()
        {
        }

        public void SetOutputUnitCopies(int copies)
        {
            throw NotInstalled();
        }

        public object GetPDFParamManager()
        {
            throw NotInstalled();
        }

        /// <summary>No printers can be reached through a print service that is not there.</summary>
        public bool PrintersAvailable()
        {
            return false;
        }

        public object CreateShareableOutputUnit()
        {
            throw NotInstalled();
        }

        public int GetOutputUnit()
        {
            return 0;
        }

        public void JoinExistingOutputUnit(object outputUnit, int action, bool flag, string name, string text, int number, int parameterSetId, object reserved)
        {
            throw NotInstalled();
        }

        public void BeginConsecutivePagination(bool restart)
        {
            throw NotInstalled();
        }

        public void EndConsecutivePagination()
        {
            throw NotInstalled();
        }

        /// <summary>Sets the folder the service looks for tool updates in: with no tool installed, none is looked for.</summary>
        public void SetUpdatePath(string path)
        {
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

        private static COMException NotInstalled()
        {
            // REGDB_E_CLASSNOTREG: the COM class of the print service is not registered.
            return new COMException("Der Druckservice ist auf diesem Rechner nicht installiert.", unchecked((int)0x80040154));
        }
    }
}
