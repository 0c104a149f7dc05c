/*
 * Wraps a COM print service to preview, print and export the two supported report types, and to
 * print and copy finished PDF files. The constructor creates the print service only when an
 * environment service is injected, and most methods check m_PrintService and do nothing when it is
 * null. PreviewDoc registers one print document per job in m_HashtableRGUID, keyed by the job's
 * runtime GUID, so that GetDocInformation can find it later. PrintDoc instead builds a temporary
 * document and removes it again. A printer name chosen in a dialog is cached in Printername and
 * reused until ClearPrintername is called. RemoveAllDocs, EndManager and Dispose release the
 * registered documents and shut the service down.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using System.Xml.XPath;
using TORDEREL.DruckService.Interop.DVBSPrintSrv;
using TORDEREL.PDFIntegration.Interop.PDFDirectorBase;
using Torderel.Framework;
using Torderel.Framework.Diagnostics;
using Torderel.Framework.Interface;
using Torderel.Framework.PlugInModel;
using Torderel.Framework.ServiceModel;
using Torderel.Irw.Application.RWTelemodulPro.Launcher;
using Torderel.Irw.BusinessComponents.RWTelemodulPro.Common.Interface;
using Torderel.Irw.Kernel;
using Torderel.Irw.SystemComponents.AppFrame.Interface;
using Torderel.Irw.SystemComponents.Data.Interface;
using Torderel.PDFIntegration.PDFPrintmanager;
using TraceCategories = Torderel.Framework.Diagnostics.TraceCategories;

namespace Torderel.Irw.BusinessComponents.RWTelemodulPro.Common.Business
{
    [Service(typeof(IPrintManager), AddOnDemand = true)]
    public class PrintManager : IPrintManager
    {
        #region Members
        /// <summary>
        /// Output unit that InitOutputUnit starts and AddFileOutputUnit feeds spool records into.
        /// AddFileOutputUnit calls it without a null check, so an output unit must exist before
        /// that call.
        /// </summary>
        private IOleOutputUnit m_OleOutputUnit;
        private IOlePrintService m_PrintService;
        private ITmProgrammEinstellungenService m_ProgrammEinstellungenService;
        private IUseCaseLockingManager m_UseCaseLockingManager;
        /// <summary>
        /// Maps a job's RuntimeGUID to the print document registered for it. AddDoc stores
        /// IOlePrintDoc values, while RemoveAllDocs also accepts MyStructDocs values. Hashtable.Add
        /// throws on a duplicate key, which is why PreviewDoc checks ContainsKey first.
        /// </summary>
        private Hashtable m_HashtableRGUID = new Hashtable();
        protected PrintManagerSettings m_PrintManagerSettings = new PrintManagerSettings();
        private int psOutputUnit;
        private bool buttonHook;
        private bool m_IsZusammenhaltenPDF;
        private int m_PdfParamSetID;
        /// <summary>
        /// IDs under which AddPages adds its custom property pages and RemovePages removes them
        /// again. Both methods read the same field for each page, so a changed ID stays consistent
        /// between them.
        /// </summary>
        private readonly int PageMarginsID = 11;
        private readonly int PageFormatID = 12;
        private readonly int PageHeatFootID = 13;
        private readonly int PageHeatFootExID = 14;
        private readonly int PageLineID = 15;
        private readonly int PageExtrasID = 16;
        private readonly int PageHeatFootAnlagID = 17;
        private readonly int PageHeatFootIDBKB = 18;
        /// <summary>
        /// Pages created by AddPages, kept so that DestroyAllPages can release their COM
        /// references.
        /// </summary>
        private List<IOlePropertyPage> m_Pages2Remove = new List<IOlePropertyPage>();
        private bool m_Abort;
        private IMainContextManager m_MainContext;
        private int m_AnzahlDruck = 1;
        private ITmEnvironmentService tmEnvironmentService;

        #endregion Members

        /// <summary>
        /// Order matters: the update path is set before Create, and the tool and option changes
        /// need the created service. GetInstalledToolObjects(4) lists the tools of document class
        /// 4. The first tool with ToolID 31 is set as execution tool for action codes 1, 2, 4, 8,
        /// 16 and 32 (i doubles while it is below 33), and then the loop stops.
        /// </summary>
        void CreatePrintService(string componentID, string version, string nameMdb, string path, string pathSetUpdataDataPath)
        {
            m_PrintService = new OlePrintService();
            m_PrintService.SetUpdatePath(pathSetUpdataDataPath);
            m_PrintService.Create(componentID, version, nameMdb, path);

            Object valObj = null;
            bool bobj = false;
            valObj = m_PrintService.GetInstalledToolObjects(4);
            Array savearr = valObj as Array;
            foreach (PSOleStructToolInfo t in savearr)
            {
                if (t.ToolID == 31)//HTML
                {
                    for (var i = 1; i < 33; i *= 2)
                        m_PrintService.SetExecutionToolObject(4, i, t);
                    bobj = true;
                    break;
                }
            }
            {
                // Clears only the lowest bit of the service-wide options and keeps every other bit
                // as it was.
                var Options = m_PrintService.GetOptions();
                Options &= ~1;
                m_PrintService.SetOptions(Options);
            }
        }
        #region Properties
        public PrintManagerSettings Settings
        {
            get { return m_PrintManagerSettings; }
        }
        #endregion Properties

        /// <summary>
        /// Without an environment service no print service is created and m_PrintService stays
        /// null. In that case PreviewDoc and PrintDoc only return true, and the other guarded
        /// members return their defaults.
        /// </summary>
        public PrintManager([ServiceDependency] ITmProgrammEinstellungenService progService,
            [ServiceDependency] IUseCaseLockingManager useCaseLockingManager,
            [ServiceDependency] IMainContextManager mainContext, [ServiceDependency] ITmEnvironmentService tmEnvironmentService)
        {
            m_ProgrammEinstellungenService = progService;
            m_UseCaseLockingManager = useCaseLockingManager;
            m_MainContext = mainContext;
            this.tmEnvironmentService = tmEnvironmentService;
            m_PrintManagerSettings.PDFExportGesamtDoku = false;
            m_PrintManagerSettings.BuildLogicExportFilename = true;
            string keyIAS = "IRW00134";
            m_PrintManagerSettings.ShowCrystalToolbarExport = 0;
            if (tmEnvironmentService != null)
            {
                // The print service path and the config path both come from the environment
                // service; the config path is used as the update data path.
                string path = tmEnvironmentService.GetPrintServicePath();
                string pathSetUpdataDataPath = tmEnvironmentService.GetConfigPath();
                m_PrintManagerSettings.ShowCrystalToolbarExport = 0;
                string version = "1.0";
                string nameMdb = "TelemodulLayout.mdb";
                CreatePrintService(keyIAS, version, nameMdb, path, pathSetUpdataDataPath);

            }
        }

        #region IPrintManagerBase Members

        /// <summary>
        /// Each RemoveDoc call has its own try, so one failing document is logged and the loop goes
        /// on to the rest. The outer catch covers failures of the enumeration itself. The table is
        /// cleared afterwards whether or not the removals succeeded.
        /// </summary>
        public void RemoveAllDocs()
        {
            try
            {
                foreach (DictionaryEntry d in m_HashtableRGUID)
                {
                    if (d.Value != null)
                    {
                        MyStructDocs doc = d.Value as MyStructDocs;
                        // A MyStructDocs value is reduced to its last non-null document. Any other
                        // value is tried as IOlePrintDoc, and a value of another type is skipped.
                        IOlePrintDoc printDoc = doc != null ? doc.PrintDoc : d.Value as IOlePrintDoc;
                        if (m_PrintService != null && printDoc != null)
                        {
                            try
                            {
                                m_PrintService.RemoveDoc(printDoc);
                            }
                            catch (Exception ex)
                            {
                                Tracer.Critical(TraceCategories.Default, ex.Message);
                            }
                        }//if
                    }
                }//foreach
            }
            catch (Exception ex)
            {
                Tracer.Critical(TraceCategories.Default, ex.Message);
            }
            m_HashtableRGUID.Clear();


        }

        /// <summary>
        /// Always returns true, and Meldung and bisNoMessageBoxes are not touched. Because the
        /// document stays in the table, a second preview for the same RuntimeGUID reuses it: only
        /// the data sources and options are set again before it runs.
        /// </summary>
        public bool PreviewDoc(int iAnmeldungstyp, string szSendName, bool bisNoMessageBoxes, ref string Meldung, IntPtr handle, IJobDefinition myJobDefinition)
        {
            if (myJobDefinition != null && m_PrintService != null)
            {
                IOlePrintDoc MyPrintDoc = null;
                // Unless the job is already in the table, type 4 adds the payroll tax document and
                // types 1 to 3 add the VAT document. Any
                // other type adds nothing, so the lookup below finds only a document added earlier
                // for this job.
                bool bVorhanden = m_HashtableRGUID.ContainsKey(myJobDefinition.RuntimeGUID);
                if (!bVorhanden && iAnmeldungstyp == 4)
                {
                    AddDoc("Lohnsteueranmeldung", "lsta", myJobDefinition);
                }
                else if (!bVorhanden && (iAnmeldungstyp == 1 || iAnmeldungstyp == 2 || iAnmeldungstyp == 3))
                {
                    AddDoc("Umsatzsteuervoranmeldung", "ustva", myJobDefinition);
                }
                // The cast expects an IOlePrintDoc. A GUID that is missing from the table gives
                // null, and the preview is then skipped.
                MyPrintDoc = (IOlePrintDoc)m_HashtableRGUID[myJobDefinition.RuntimeGUID];
                if (MyPrintDoc != null)
                {
                    // The service takes its data sources as an array, here holding the single
                    // entry szSendName.
                    Array datasource = null;
                    datasource = Array.CreateInstance(typeof(object), 1);
                    datasource.SetValue(szSendName, 0);
                    MyPrintDoc.SetDataSources(datasource);
                    int options = MyPrintDoc.GetOptions();
                    options |= 0x800000; // PDF Export
                    MyPrintDoc.SetOptions(options);
                    // Runs action 1 with the window handle and true passed as boxed COM arguments.
                    // The export bit set above remains on the stored document for later calls.
                    MyPrintDoc.Execute(1, (object)handle, (object)true);
                }
            }
            return true;
        }

        /// <summary>
        /// Unlike PreviewDoc, this creates a new document on every call, does not store it in
        /// m_HashtableRGUID, and removes it from the service at the end. A type outside 1 to 4
        /// creates no document, so nothing is output. Always returns true, even when output failed
        /// and the error was only logged.
        /// </summary>
        public bool PrintDoc(int iAnmeldungstyp, string szSendName, string szPDFSendName, bool bisNoMessageBoxes, int iCopies, int pdfParamSetID, ref string Meldung)
        {
            bool bPdfExport = false;
            // A PDF export is requested only for a szPDFSendName that is not null and not empty.
            if (szPDFSendName != null)
            {
                bPdfExport = szPDFSendName.Length > 0;
            }
            if (m_PrintService != null)
            {
                IOlePrintDoc MyPrintDoc = null;
                if (iAnmeldungstyp == 4)
                {
                    MyPrintDoc = m_PrintService.AddDoc("Lohnsteueranmeldung", "lsta") as IOlePrintDoc;
                }
                else if (iAnmeldungstyp == 1 || iAnmeldungstyp == 2 || iAnmeldungstyp == 3)
                {
                    MyPrintDoc = m_PrintService.AddDoc("Umsatzsteuervoranmeldung", "ustva") as IOlePrintDoc;
                }
                if (MyPrintDoc != null)
                {
                    Array datasource = null;
                    datasource = Array.CreateInstance(typeof(object), 1);
                    datasource.SetValue(szSendName, 0);
                    MyPrintDoc.SetDataSources(datasource);
                    // Starts from the document's own options, sets three bits and clears one. Bit
                    // 0x40000 is added only when a PDF file name was given.
                    int options = MyPrintDoc.GetOptions();
                    options |= 0x800000;      // PDF Export
                    options &= ~0x200000;     // PDF Export Gesamt
                    options |= 0x80000;       // GrScript Config
                    options |= 0x200;         // No GrScript Print
                    if (bPdfExport)
                    {
                        options |= 0x40000; // PDF Export direkt aus der Layout- oder FIBU Oberfläche
                    }
                    MyPrintDoc.SetOptions(options);

                    IOlePrintLayout printLayout = MyPrintDoc.GetPrintLayout() as IOlePrintLayout;
                    // The copy count goes into nOriginal as a short, with no extra duplicates. For
                    // example, iCopies 2 gives nOriginal 2 and nDuplicate 0. Values above
                    // short.MaxValue wrap when cast in the default unchecked context.
                    var duplObj = printLayout.GetDuplicateObject() as PSOleStructDuplicate;
                    duplObj.nOriginal = (short)iCopies;
                    duplObj.nDuplicate = (short)0;
                    printLayout.SetDuplicateObject(duplObj);
                    MyPrintDoc.SetOptions(options);
                    try
                    {
                        if (bPdfExport)
                        {
                            // The PDF data object is read, changed and written back. If setting
                            // the parameter set ID throws, the error is logged and only the file
                            // name is set before the write-back.
                            PSOleStructPDFData oStructPDFData = MyPrintDoc.GetPDFDataObject() as PSOleStructPDFData;
                            try
                            {
                                oStructPDFData.ulParametersetID = pdfParamSetID;
                                oStructPDFData.strFileName = szPDFSendName;
                            }
                            catch (Exception ex)
                            {
                                Tracer.Error(TraceCategories.Default, ex);
                                oStructPDFData.strFileName = szPDFSendName;
                            }
                            MyPrintDoc.SetPDFDataObject(oStructPDFData);
                            MyPrintDoc.PDFExport(true);
                        }
                        // -1 means no dialog was shown, and output then goes ahead as if the
                        // dialog had returned 1. The properties dialog opens only when
                        // bisNoMessageBoxes is true and no printer name is cached yet. The printer
                        // it leaves selected is cached in Printername for later calls. Any dialog
                        // result other than 1 skips output.
                        int iValidateProperty = -1;
                        if (m_PrintService != null)
                        {
                            if (bisNoMessageBoxes
                                && string.IsNullOrEmpty(Printername))
                            {
                                iValidateProperty = m_PrintService.DoDlgDocProperties(false, 0);
                                Printername = this.CurrentPrinterName;
                            }
                        }
                        if (iValidateProperty == 1 || iValidateProperty == -1)
                        {
                            // Zero copies means PDF export only; any other count prints the
                            // document.
                            if (iCopies == 0)
                                MyPrintDoc.PDFExport(false);
                            else
                                MyPrintDoc.PrintOut(false);
                        }


                    }
                    catch (Exception ex)
                    {
                        Tracer.Error(TraceCategories.Default, ex);
                    }
                }//if
                // The temporary document is removed even when output failed, because the catch
                // above does not rethrow.
                if (MyPrintDoc != null)
                {
                    m_PrintService.RemoveDoc(MyPrintDoc);
                }

            }
            return true;
        }

        /// <summary>
        /// Prints the PDF szSendName when iCopies is positive, then copies it to szPDFSendName, and
        /// returns whether both steps worked. Only the five listed exception types mark a printing
        /// failure. Any other exception from printing is swallowed and the result stays true.
        /// EndJob runs in finally, so the job is closed even after an error.
        /// </summary>
        public bool PrintPdf(string szSendName, string szPDFSendName, bool bisNoMessageBoxes, int iCopies, int pdfParamSetID, ref string Meldung)
        {
            bool _fileCreated = true;
            if (iCopies > 0)
            {
                TorderelPDFPrintManager pDFPrintManager = new TorderelPDFPrintManager();
                pDFPrintManager.StartJob(szSendName);
                IPDFPrintDocumentData pDFPrintDocDataIn = new PDFPrintDocumentData();
                IPDFInsertData pDFInsertData = new PDFInsertData();
                pDFPrintDocDataIn.Security = null;  // no encryption
                pDFPrintDocDataIn.PasswordDialog = false;  // no dialog needed
                pDFPrintDocDataIn.PdfFileName = szSendName;
                pDFPrintDocDataIn.Copies = iCopies;
                try
                {
                    pDFPrintManager.AddDocument(pDFPrintDocDataIn, pDFInsertData);

                    // With bisNoMessageBoxes false, the Windows default printer is used without a
                    // dialog. With true, a print dialog limited to the document's page count is
                    // offered. An empty name (no default printer, or the dialog was cancelled)
                    // skips printing without marking a failure.
                    var defaultPrinterName = GetDefaultPrinter(bisNoMessageBoxes, pDFPrintManager.PageCount);
                    if (!string.IsNullOrEmpty(defaultPrinterName))
                    {
                        pDFPrintManager.ExecutePrint(defaultPrinterName, 1);
                    }


                }
                catch (Exception ex)
                {
                    if (ex is IOException)
                    {
                        _fileCreated = false;
                    }
                    if (ex is InvalidOperationException)
                    {
                        _fileCreated = false;
                    }
                    if (ex is UnauthorizedAccessException)
                    {
                        _fileCreated = false;
                    }
                    if (ex is PathTooLongException)
                    {
                        _fileCreated = false;
                    }
                    if (ex is DirectoryNotFoundException)
                    {
                        _fileCreated = false;
                    }
                }
                finally
                {
                    pDFPrintManager.EndJob();
                }
            }
            try
            {
                // The copy runs only when the source exists and a target is given that differs
                // from the source; an existing target is overwritten. IOException and
                // UnauthorizedAccessException mark a failure, and any other exception propagates.
                if (File.Exists(szSendName) && !string.IsNullOrEmpty(szPDFSendName) && szSendName != szPDFSendName)
                    File.Copy(szSendName, szPDFSendName, true);
            }
            catch (Exception ex)
            {
                if ((ex is IOException) || (ex is System.UnauthorizedAccessException))
                {
                    _fileCreated = false;
                }
                else
                {
                    throw;
                }
            }
            // Any earlier failure, from printing or from copying, leads here. The user can then
            // pick another target in a save dialog prefilled from szPDFSendName. Only a successful
            // copy to the chosen path sets the result back to true; cancelling keeps it false.
            if (_fileCreated == false)
            {
                try
                {
                    if (File.Exists(szSendName) && !string.IsNullOrEmpty(szPDFSendName) && szSendName != szPDFSendName)
                    {
                        SaveFileDialog dlg = new SaveFileDialog();
                        dlg.Filter = "Adobe PDF-Dateien (*.pdf)|*.pdf";
                        dlg.Title = "Speichern unter";
                        // Splits on both slash kinds. For example, C:\Out\Steuer.pdf gives
                        // fileName Steuer.pdf and rootPath C:\Out, with the extra 1 dropping the
                        // trailing separator.
                        string[] splitPath = szPDFSendName.Split(new char[] { '\\', '/' });
                        string fileName = splitPath[splitPath.GetLength(0) - 1];
                        string rootPath = szPDFSendName.Substring(0, szPDFSendName.Length - fileName.Length - 1);
                        dlg.FileName = fileName;
                        dlg.InitialDirectory = rootPath;
                        if (dlg.ShowDialog() == DialogResult.OK && !string.IsNullOrEmpty(dlg.FileName))
                        {
                            szPDFSendName = dlg.FileName;
                            try
                            {
                                if (File.Exists(szSendName) && !string.IsNullOrEmpty(szPDFSendName) && szSendName != szPDFSendName)
                                {
                                    File.Copy(szSendName, szPDFSendName, true);
                                    _fileCreated = true;
                                }
                            }
                            catch (Exception ex)
                            {
                                if ((ex is IOException) || (ex is System.UnauthorizedAccessException))
                                {
                                    _fileCreated = false;
                                }
                                else
                                {
                                    throw;
                                }
                            }
                        }
                    }
                }
                catch (Exception ex)
                {
                    if ((ex is IOException) || (ex is System.UnauthorizedAccessException))
                    {
                        _fileCreated = false;
                    }
                    else
                    {
                        throw;
                    }
                }
            }
            return _fileCreated;
        }

        /// <summary>
        /// Without a dialog, a PrinterSettings object is pointed at each installed printer in turn
        /// until IsDefaultPrinter is true. If there is no default printer, the result is an empty
        /// string. With a dialog, the page range defaults to 1 to lastPage, for example 1 to 5 for
        /// a five-page PDF.
        /// </summary>
        string GetDefaultPrinter(bool showPrintDialog, int lastPage)
        {
            if (showPrintDialog == false)
            {
                System.Drawing.Printing.PrinterSettings settings = new System.Drawing.Printing.PrinterSettings();
                foreach (string printerName in System.Drawing.Printing.PrinterSettings.InstalledPrinters)
                {
                    settings.PrinterName = printerName;
                    if (settings.IsDefaultPrinter)
                    {
                        return printerName;
                    }
                }
                return string.Empty;
            }
            var printDialog = new System.Windows.Forms.PrintDialog();
            printDialog.AllowSomePages = true;
            printDialog.PrinterSettings.MinimumPage = 1;
            printDialog.PrinterSettings.MaximumPage = lastPage;
            printDialog.PrinterSettings.FromPage = 1;
            printDialog.PrinterSettings.ToPage = lastPage;
            // The dialog appears only while no printer name is cached. After the first confirmed
            // choice, later calls return the cached name directly until ClearPrintername empties
            // it. Cancelling returns empty and leaves the cache empty.
            if (string.IsNullOrEmpty(Printername))
            {
                if (printDialog.ShowDialog().Equals(DialogResult.OK) == false)
                    return string.Empty;
            }
            if (string.IsNullOrEmpty(Printername))
            {
                Printername = printDialog.PrinterSettings.PrinterName;
            }
            printDialog.Dispose();
            return Printername;
        }

        /// <summary>
        /// Always returns null, and the setter ignores assigned values.
        /// </summary>
        public IPrintManager ManagerBase
        {
            get
            {
                return null;
            }
            set
            {
            }
        }


        public bool isAborted
        {
            get
            {
                return m_Abort;
            }
        }

        #endregion

        #region IDisposable Members

        /// <summary>
        /// Runs the same shutdown as EndManager, then also drops the export window, the document
        /// table and the settings service. RemoveAllDocs and AddDoc need the table, so the instance
        /// cannot manage documents after this call.
        /// </summary>
        public void Dispose()
        {
            RemoveAllDocs();
            if (m_PrintService != null)
            {
                // The output unit is ended before Terminate shuts the service down.
                m_PrintService.EndOutputUnit();
            }
            if (m_PrintService != null)
            {
                m_PrintService.Terminate();
            }
            m_PrintService = null;
            ActivWindowForExportFileDialog = null;
            if (m_HashtableRGUID != null)
            {
                m_HashtableRGUID.Clear();
            }
            m_HashtableRGUID = null;
            m_ProgrammEinstellungenService = null;
        }

        #endregion

        #region IPrintManager Members

        /// <summary>
        /// Needs a live m_PrintService. A null job, a null or empty document type, or a null result
        /// from the service adds nothing. A second call for the same RuntimeGUID throws from
        /// Hashtable.Add, so callers check the key first, as PreviewDoc does.
        /// </summary>
        public void AddDoc(string reportName, string DocTypeDruckService, IJobDefinition myJobDefinition)
        {
            IOlePrintDoc MyPrintDoc = null;
            if (myJobDefinition != null && DocTypeDruckService != null)
            {
                if (DocTypeDruckService.Length > 0)
                {
                    MyPrintDoc = m_PrintService.AddDoc(reportName, DocTypeDruckService) as IOlePrintDoc;
                }
                if (MyPrintDoc != null)
                {
                    m_HashtableRGUID.Add(myJobDefinition.RuntimeGUID, MyPrintDoc);
                }
            }
        }

        /// <summary>
        /// FinalReleaseComObject drops every wrapper reference to each page, so those page objects
        /// must not be used afterwards. The list is then cleared so that no page is released twice.
        /// </summary>
        private void DestroyAllPages()
        {
            foreach (IOlePropertyPage page in m_Pages2Remove)
            {
                Marshal.FinalReleaseComObject(page);
            }
            m_Pages2Remove.Clear();
        }

        /// <summary>
        /// Mirrors AddPages: each page whose register flag has the ext attribute value 1 on the
        /// document is removed by the same ID that AddPages used. For the extras page it also
        /// deletes a temporary file derived from the layout's file name.
        /// </summary>
        private void RemovePages(IOlePrintDoc printdoc)
        {
            if (printdoc.GetExtAttributeVal("bRegisterMargins") == 1)
            {
                printdoc.RemovePage(PageMarginsID);
            }
            if (printdoc.GetExtAttributeVal("bRegisterFormat") == 1)
            {
                printdoc.RemovePage(PageFormatID);
            }
            if (printdoc.GetExtAttributeVal("bRegisterAnlagKopfFuss") == 1)
            {
                printdoc.RemovePage(PageHeatFootAnlagID);
            }
            if (printdoc.GetExtAttributeVal("bRegisterKopfUndFuss") == 1)
            {
                printdoc.RemovePage(PageHeatFootID);
            }
            if (printdoc.GetExtAttributeVal("bRegisterKopfUndFussBKB") == 1)
            {
                printdoc.RemovePage(PageHeatFootIDBKB);
            }
            if (printdoc.GetExtAttributeVal("bRegisterKopfUndFussEx") == 1)
            {
                printdoc.RemovePage(PageHeatFootExID);
            }
            if (printdoc.GetExtAttributeVal("bRegisterLineSetup") == 1)
            {
                printdoc.RemovePage(PageLineID);
            }
            if (printdoc.GetExtAttributeVal("bRegisterExtras") == 1)
            {
                printdoc.RemovePage(PageExtrasID);
                IOlePrintLayout printLayout = printdoc.GetPrintLayout() as IOlePrintLayout;
                // For example, Dateiname Bericht.rpt gives Bericht.DFM and then Bericht.DFM.ed
                // inside the temp folder. If Dateiname is a rooted path, Path.Combine returns that
                // path with .ed appended instead of a temp path.
                string dfmFile = Path.ChangeExtension(printLayout.GetExtAttributeText("Dateiname"), "DFM");
                dfmFile = Path.Combine(Path.GetTempPath(), dfmFile + ".ed");
                if (File.Exists(dfmFile))
                {
                    File.Delete(dfmFile);
                }
                if (buttonHook)
                {
                    buttonHook = false;
                }
            }
        }

        /// <summary>
        /// For each register flag set to 1, this creates a custom property page from its class
        /// name, title and help file. It keeps the page in m_Pages2Remove for later release, adds
        /// it under its own ID, and then removes a built-in page. The margins page replaces page 1,
        /// the format page replaces page 2, and each head/foot variant replaces page 4. The line
        /// page is added without removing any page.
        /// </summary>
        private void AddPages(IOlePrintDoc printdoc, bool permanent)
        {
            IOlePropertyPage page;
            if (printdoc.GetExtAttributeVal("bRegisterMargins") == 1)
            {
                page = printdoc.NewPage("Torderel.Irw.SystemComponents.Reports.Engines.OwnDSPages.OwnFibuPageMargins", "Ränder", "PSPAGE.hlp", 0) as IOlePropertyPage;
                Guard.ArgumentNotNull(page, "Torderel.Irw.SystemComponents.Reports.Engines.OwnDSPages.OwnFibuPageMargins");
                m_Pages2Remove.Add(page);
                printdoc.AddPage(page, PageMarginsID);
                printdoc.RemovePage(1);
            }
            if (printdoc.GetExtAttributeVal("bRegisterFormat") == 1)
            {
                page = printdoc.NewPage("Torderel.Irw.SystemComponents.Reports.Engines.OwnDSPages.OwnJaPageFormat", "Format", "PSPAGE.hlp", 0) as IOlePropertyPage;
                Guard.ArgumentNotNull(page, "Torderel.Irw.SystemComponents.Reports.Engines.OwnDSPages.OwnJaPageFormat");
                m_Pages2Remove.Add(page);
                printdoc.AddPage(page, PageFormatID);
                printdoc.RemovePage(2);
            }
            if (printdoc.GetExtAttributeVal("bRegisterKopfUndFuss") == 1)
            {
                page = printdoc.NewPage("Torderel.Irw.SystemComponents.Reports.Engines.OwnDSPages.OwnFibuPageHeadFoot", "Kopf/Fuß", "PSPAGE.hlp", 0) as IOlePropertyPage;
                Guard.ArgumentNotNull(page, "Torderel.Irw.SystemComponents.Reports.Engines.OwnDSPages.OwnFibuPageHeadFoot");
                m_Pages2Remove.Add(page);
                printdoc.AddPage(page, PageHeatFootID);
                // When several head/foot flags are set, RemovePage(4) runs once per flag, each
                // time after that flag's own page has been added.
                printdoc.RemovePage(4);
            }
            if (printdoc.GetExtAttributeVal("bRegisterKopfUndFussBKB") == 1)
            {
                page = printdoc.NewPage("Torderel.Irw.SystemComponents.Reports.Engines.OwnDSPages.OwnFibuPageHeadFootBKB", "Kopf/Fuß", "PSPAGE.hlp", 0) as IOlePropertyPage;
                Guard.ArgumentNotNull(page, "Torderel.Irw.SystemComponents.Reports.Engines.OwnDSPages.OwnFibuPageHeadFootBKB");
                m_Pages2Remove.Add(page);
                printdoc.AddPage(page, PageHeatFootIDBKB);
                printdoc.RemovePage(4);
            }
            if (printdoc.GetExtAttributeVal("bRegisterKopfUndFussEx") == 1)
            {
                page = printdoc.NewPage("Torderel.Irw.SystemComponents.Reports.Engines.OwnDSPages.OwnJaPageHeadFoot", "Kopf/Fuß", "PSPAGE.hlp", 0) as IOlePropertyPage;
                Guard.ArgumentNotNull(page, "Torderel.Irw.SystemComponents.Reports.Engines.OwnDSPages.OwnJaPageHeadFoot");
                m_Pages2Remove.Add(page);
                printdoc.AddPage(page, PageHeatFootExID);
                printdoc.RemovePage(4);
            }
            if (printdoc.GetExtAttributeVal("bRegisterAnlagKopfFuss") == 1)
            {
                page = printdoc.NewPage("Torderel.Irw.SystemComponents.Reports.Engines.OwnDSPages.OwnAnlagPageHeadFoot", "Kopf/Fuß", "PSPAGE.hlp", 0) as IOlePropertyPage;
                Guard.ArgumentNotNull(page, "Torderel.Irw.SystemComponents.Reports.Engines.OwnDSPages.OwnAnlagPageHeadFoot");
                m_Pages2Remove.Add(page);
                printdoc.AddPage(page, PageHeatFootAnlagID);
                printdoc.RemovePage(4);
            }
            if (printdoc.GetExtAttributeVal("bRegisterLineSetup") == 1)
            {
                page = printdoc.NewPage("Torderel.Irw.SystemComponents.Reports.Engines.OwnDSPages.OwnPageLine",
                                        "Zeile",
                                        "PSPAGE.hlp", 0) as IOlePropertyPage;
                Guard.ArgumentNotNull(page, "Torderel.Irw.SystemComponents.Reports.Engines.OwnDSPages.OwnPageLine");
                m_Pages2Remove.Add(page);
                printdoc.AddPage(page, PageLineID);
            }
        }

        /// <summary>
        /// A null job or an unknown GUID returns null, because the Hashtable indexer yields null
        /// for a missing key. An entry that is not an IOlePrintDoc, such as a MyStructDocs value,
        /// makes the cast throw; that is logged and null is returned.
        /// </summary>
        public IPrintDocument GetDocInformation(IJobDefinition mJobDefinition)
        {
            IPrintDocument mPrintDocument = null;
            if (mJobDefinition != null)
            {
                try
                {
                    string lrgGuid = mJobDefinition.RuntimeGUID;
                    IOlePrintDoc lMyPrintDoc = (IOlePrintDoc)m_HashtableRGUID[lrgGuid];
                    if (lMyPrintDoc != null)
                    {
                        mPrintDocument = new PrintDocumentPC(lMyPrintDoc, m_PrintService);
                    }
                }
                catch (Exception e)
                {
                    Tracer.Critical(TraceCategories.Default, e.Message);
                }
            }
            return mPrintDocument;
        }

        /// <summary>
        /// Returns Meldung unchanged on success. After an IOException it returns the error text,
        /// but only when message boxes are allowed; with bisNoMessageBoxes true the incoming text
        /// comes back. File.Delete does not throw for a missing file. Exceptions other than
        /// IOException, such as UnauthorizedAccessException, reach the caller.
        /// </summary>
        public string DeleteFile(string szSendName, bool bisNoMessageBoxes, string Meldung)
        {
            try
            {
                File.Delete(szSendName);
            }
            catch (IOException exception)
            {
                int last = Marshal.GetLastWin32Error();
                string sMeldungTemp = string.Format("Fehler beim Dateien-Löschen: {0}", exception.Message);
                string sMeldung = string.Empty;
                sMeldung += sMeldungTemp;
                if (!bisNoMessageBoxes)
                {
                    Meldung = sMeldung;
                }
            }
            return Meldung;
        }

        /// <summary>
        /// Does nothing and always returns true; the print service is created in the constructor.
        /// </summary>
        public bool StartManager()
        {
            return true;
        }

        /// <summary>
        /// Unlike Dispose, this keeps the table and the settings. With m_PrintService null
        /// afterwards, the guarded print methods do nothing, and only the constructor creates a
        /// service again.
        /// </summary>
        public void EndManager()
        {
            RemoveAllDocs();
            if (m_PrintService != null)
            {
                m_PrintService.EndOutputUnit();
            }
            if (m_PrintService != null)
            {
                m_PrintService.Terminate();
            }
            m_PrintService = null;
        }

        /// <summary>
        /// The flag is stored in Settings.BuildLogicExportFilename, the same setting the
        /// constructor initialises to true.
        /// </summary>
        public void SetExportFileDialogShow(bool showFileDialog, IWin32Window activWindow)
        {
            Settings.BuildLogicExportFilename = showFileDialog;
            ActivWindowForExportFileDialog = activWindow;
        }

        public string CurrentPrinterName
        {
            get
            {
                // Returns the empty string when no service, printer class or general printer
                // object is available.
                if (m_PrintService != null)
                {
                    IOlePrinter printerClass = m_PrintService.GetPrinterClass() as IOlePrinter;
                    if (printerClass != null)
                    {
                        PSOleStructGeneralPrinter structGeneralPrinter = printerClass.GetGeneralPrinterObject() as PSOleStructGeneralPrinter;
                        if (structGeneralPrinter != null)
                        {
                            return structGeneralPrinter.strPrinterName;
                        }
                    }
                }
                return "";
            }
        }

        public object CurrentPrinter
        {
            get
            {
                if (m_PrintService != null)
                {
                    return m_PrintService.GetPrinterClass();
                }
                return null;
            }
        }

        internal bool IsZusammenhaltenPDF
        {
            get
            {
                return m_IsZusammenhaltenPDF;
            }
        }

        /// <summary>
        /// Kept separately from Settings.PdfParamSetID, which is the value that PdfParamSetName and
        /// PDFSecurityEnabled read.
        /// </summary>
        public int PdfParamSetID
        {
            get { return m_PdfParamSetID; }
            set { m_PdfParamSetID = value; }
        }

        public IWin32Window ActivWindowForExportFileDialog { get; set; }

        /// <summary>
        /// Looks up the display name for Settings.PdfParamSetID. Unlike PDFSecurityEnabled it has
        /// no catch, so a missing parameter manager or a failed cast reaches the caller.
        /// </summary>
        public string PdfParamSetName
        {
            get
            {
                IPDFParamManager iParamMgr = PDFParamManager as IPDFParamManager;
                object mObj = iParamMgr.GetParamDisplayFromID(Settings.PdfParamSetID);
                return ((IPDFParamDisplay)mObj).DisplayName;
            }
        }

        public object PDFParamManager
        {
            // Reads m_PrintService without a null check, so it needs a created print service.
            get { return m_PrintService.GetPDFParamManager(); }
        }

        /// <summary>
        /// Any failure along the chain (no manager, no parameter set, or a wrong type) is swallowed
        /// and reported as false.
        /// </summary>
        public bool PDFSecurityEnabled
        {
            get
            {
                try
                {
                    IPDFParamManager iParamMgr = PDFParamManager as IPDFParamManager;
                    object mObj = iParamMgr.GetParamSetFromID(Settings.PdfParamSetID);
                    mObj = ((IPDFParamset)mObj).SecuritySettings;
                    return ((PDFSecuritySettings)mObj).Enabled;
                }
                catch { }
                return false;
            }
        }


        public int AnzahlDruck
        {
            get { return m_AnzahlDruck; }
            set { m_AnzahlDruck = value; }
        }

        /// <summary>
        /// Printer name cache shared by PrintDoc and GetDefaultPrinter. While it is null or empty,
        /// those methods may show their dialogs again.
        /// </summary>
        string Printername
        {
            get;
            set;
        }

        public void ClearPrintername()
        {
            Printername = string.Empty;
        }

        #endregion

        #region Class-Functions from IPrintManager
        /// <summary>
        /// Errors from the service, including a missing service, are logged and reported as false.
        /// </summary>
        bool PrinterInstalled()
        {
            bool bExisting = false;
            try
            {
                bExisting = m_PrintService.PrintersAvailable();
            }
            catch (Exception ex)
            {
                Tracer.Critical(TraceCategories.Default, ex.Message); ;
            }
            return bExisting;
        }

        /// <summary>
        /// Returns true when class 4 lists any tool with an ID from 2 to 21; both branches set the
        /// same result. Errors are logged and give false.
        /// </summary>
        bool ToolInstalled()
        {
            bool bExsisting = false;
            try
            {
                Object valObj = null;
                valObj = m_PrintService.GetInstalledToolObjects(4);
                Array savearr = valObj as Array;
                foreach (PSOleStructToolInfo t in savearr)
                {
                    if (t.ToolID < 21 && t.ToolID > 1)		// aktuelle pdf Tools Ids liegen zw. 2 und 20
                    {
                        bExsisting = true;
                    }
                    else
                        if (t.ToolID == 21)		// DOCX Vorlageexport
                    {
                        bExsisting = true;
                    }
                }
            }
            catch (Exception ex)
            {
                Tracer.Critical(TraceCategories.Default, ex.Message) ;
            }
            return bExsisting;
        }

        /// <summary>
        /// A null manager throws inside the try, is logged, and gives false.
        /// </summary>
        public bool PdfInstalled()
        {
            bool bExisting = false;
            try
            {
                object ParamManager = m_PrintService.GetPDFParamManager();
                IPDFParamManager mParamManager = ParamManager as IPDFParamManager;
                if (mParamManager.PDFTool != DVBSPDFBASE_PDFTOOL.DVBSPDF_TOOL_UNKNOWN)
                {
                    bExisting = true;
                }
            }
            catch (Exception ex)
            {
                Tracer.Critical(TraceCategories.Default, ex.Message); ;
            }
            return bExisting;
        }

        int PSOutputUnit
        {
            get
            {
                return psOutputUnit;
            }
            set
            {
                psOutputUnit = value;
            }
        }

        /// <summary>
        /// Sets every installed tool of docClass whose ID equals executionTool for actionCode. If
        /// none matches, nothing changes; errors are logged.
        /// </summary>
        void SetExecutionTool(int docClass, int actionCode, int executionTool)
        {
            try
            {
                object valObj = m_PrintService.GetInstalledToolObjects(docClass);
                Array savearr = valObj as Array;
                foreach (PSOleStructToolInfo t in savearr)
                {
                    if (t.ToolID == executionTool)
                    {
                        m_PrintService.SetExecutionToolObject(docClass, actionCode, t);
                    }
                }
            }
            catch (Exception ex)
            {
                Tracer.Critical(TraceCategories.Default, ex.Message); ;
            }
        }

        void CreateOutputUnit()
        {
        }

        /// <summary>
        /// First ends any output unit on the service. If an output unit object exists and the
        /// service still reports a unit (GetOutputUnit above 0), both sides are ended before Init
        /// starts a new one. Missing.Value fills the two optional COM arguments, and the result is
        /// stored in PSOutputUnit. Errors are logged, not thrown.
        /// </summary>
        void InitOutputUnit(int action, string unitName)
        {
            if (m_PrintService != null)
            {
                m_PrintService.EndOutputUnit();
            }
            if (m_OleOutputUnit == null)
                CreateOutputUnit();
            try
            {
                if (m_OleOutputUnit != null)
                    if (m_PrintService.GetOutputUnit() > 0)
                    {
                        m_PrintService.EndOutputUnit();
                        m_OleOutputUnit.End();
                    }
                if (m_OleOutputUnit != null)
                    PSOutputUnit = m_OleOutputUnit.Init(action, true, unitName, System.Reflection.Missing.Value, System.Reflection.Missing.Value);
            }
            catch (Exception ex)
            {
                Tracer.Critical(TraceCategories.Default, ex.Message) ;
            }
        }

        void BeginConsecutivePagination()
        {
        }

        void EndConsecutivePagination()
        {
        }

        /// <summary>
        /// The four specific replacements run first: colon becomes a hyphen, slash and comma become
        /// underscores, and star becomes x. For example, Q1/Ost: A*B,C becomes Q1_Ost- AxB_C. Any
        /// other character listed by Path.GetInvalidFileNameChars then becomes x. A null name
        /// throws at the first Replace, and an empty name is handed to
        /// Guard.ArgumentNotNullOrEmptyString.
        /// </summary>
        private static string ExportFileCheckFileNameAndReplaceInvalid(string fileName)
        {
            fileName = fileName.Replace(':', '-');
            fileName = fileName.Replace('/', '_');
            fileName = fileName.Replace(',', '_');
            fileName = fileName.Replace('*', 'x');
            char[] invalidChars = Path.GetInvalidFileNameChars();
            foreach (char ch in invalidChars)
            {
                fileName = fileName.Replace(ch, 'x');
            }

            Guard.ArgumentNotNullOrEmptyString(fileName, "No valid Export FileName");
            return fileName;
        }

        /// <summary>
        /// A null job adds nothing. For OLAP jobs, the output file comes from the FileNameRunTime
        /// attribute of the Layout/Export node of the first engine whose JobType contains the text
        /// Olap. A missing node or attribute leaves the output file empty, as does any other job
        /// type. The spool record is created as a COM object from its CLSID, filled with the file
        /// and printer, set not to print to a file, and passed to m_OleOutputUnit.
        /// </summary>
        public void AddFileOutputUnit(IJobDefinition jobDefinition, string fullFileName, string printerName)
        {
            if (jobDefinition != null)
            {
                string varFile = "";
                if (jobDefinition.Job == JobTypes.Olap)
                {
                    XPathNavigator navigator = jobDefinition.Node.CreateNavigator().SelectSingleNode("./Engines/Engine[contains(@JobType,'" + JobTypes.Olap.ToString() + "')]/Layout/Export");
                    if (navigator != null)
                    {
                        varFile = navigator.GetAttribute("FileNameRunTime", "");
                    }
                }
                PSOleStructSpoolFileInformation spoolFile = (PSOleStructSpoolFileInformation)Activator.CreateInstance(Marshal.GetTypeFromCLSID(new Guid("84EF9146-A6C8-43EB-A8C4-EF650E3B1677")));
                spoolFile.bPrintToFile = false;
                spoolFile.strFileName = fullFileName;
                spoolFile.strPrinter = printerName;
                spoolFile.strOutputFile = varFile;

                m_OleOutputUnit.AddFile(spoolFile);
            }

        }
        #endregion

        #region Klassen

        /// <summary>
        /// Kapselt für die Telemodulverarbeitung die Dokumente die über den IOlePrintService
        /// verwaltet werden
        /// </summary>
        internal class MyStructDocs
        {
            /// <summary>
            /// Documents in insertion order. Entries may be null, and the members below treat null
            /// entries differently.
            /// </summary>
            List<IOlePrintDoc> m_PrintDocs = new List<IOlePrintDoc>();

            /// <summary>
            /// Letztes vorhandenes Dokument der Liste
            /// </summary>
            public IOlePrintDoc PrintDoc
            {
                // Scans backwards and skips nulls, so [A, B, null] returns B; an empty or all-null
                // list gives null. RemoveAllDocs uses this to pick the document it removes from
                // the service.
                get
                {
                    // Letztes Dokument aus der Liste holen
                    for (int i = m_PrintDocs.Count - 1; i >= 0; i--)
                    {
                        IOlePrintDoc doc = m_PrintDocs[i];
                        if (doc != null)
                            return doc;
                    }
                    return null;
                }
            }

            /// <summary>
            /// Parent Dokument aus der Liste holen
            /// </summary>
            public IOlePrintDoc ParentPrintDoc
            {
                // Returns index 0 as stored, so the result can be null even when later entries are
                // not.
                get
                {
                    if (m_PrintDocs.Count == 0)
                        return null;

                    return m_PrintDocs[0];
                }
            }

            /// <summary>
            /// letztes Dokument aus der Liste holen und aus der Liste entfernen
            /// </summary>
            public IOlePrintDoc Remove()
            {
                // Pops the last entry even when it is null: [A, null] returns null and leaves [A].
                if (m_PrintDocs.Count > 0)
                {
                    IOlePrintDoc doc = m_PrintDocs[m_PrintDocs.Count - 1];
                    m_PrintDocs.RemoveAt(m_PrintDocs.Count - 1);
                    return doc;
                }
                else
                {
                    return null;
                }
            }

            /// <summary>
            /// Dokument hinzufügen
            /// </summary>
            /// <param name="printdoc"></param>
            public void Add(IOlePrintDoc printdoc)
            {
                // A null document is stored as well; PrintDoc and Replace later skip it.
                m_PrintDocs.Add(printdoc);
            }

            /// <summary>
            /// Anzahl der Dokumente in der Liste
            /// </summary>
            public int Zaehler
            {
                // Counts null entries too.
                get { return m_PrintDocs.Count; }
            }

            /// <summary>
            /// Die erste vorhandene Referenz eines Dokuments durch ein anderes ersetzen
            /// </summary>
            public IOlePrintDoc Replace(IOlePrintDoc printdoc)
            {
                // Replaces only the first non-null entry and returns the old one: [null, A, B]
                // with C gives [null, C, B] and returns A. With no non-null entry the list stays
                // unchanged and null is returned.
                for (int i = 0; i < m_PrintDocs.Count; i++)
                {
                    IOlePrintDoc doc = m_PrintDocs[i];
                    if (doc != null)
                    {
                        m_PrintDocs[i] = printdoc;
                        return doc;
                    }
                }
                return null;
            }
        }
        #endregion
    }
}
