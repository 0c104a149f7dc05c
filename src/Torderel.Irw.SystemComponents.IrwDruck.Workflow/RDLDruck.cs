/*
 * Turns one RDL report into printer output or into PDF, Word or Excel files. Print and PDF both
 * lead to DoDSOutput. It either renders a PDF directly and hands it to the print document, or
 * renders EMF pages that are written as numbered files into a temporary folder, which Ausgeben
 * then passes on. While pages arrive, RenderedReportStreamsChanged merges background images,
 * LeerseiteEvtlEinfügen may add a blank duplex page, and RenderingComplete writes an end or error
 * marker file; all of them share the file name pattern, file counter and last page number. WordMS
 * reopens its rendered file in Word to add background images to the headers, while Word builds the
 * document with Aspose.Words. JobDefinition and ReportServer must be assigned before any output
 * starts.
 */
using System;
using System.IO;
using System.Collections.Generic;

using System.Drawing;
using System.Drawing.Printing;
using System.Drawing.Imaging;
using System.Linq;

using word = Microsoft.Office.Interop.Word;
using Aspose.Words;
using Torderel.Framework.Diagnostics;
using Torderel.Irw.SystemComponents.IrwDruck.Interface;
using Torderel.Irw.SystemComponents.IrwDruck.RDL;
using Torderel.Irw.SystemComponents.IrwDruck.RDL.Model;
using Torderel.Irw.SystemComponents.IrwDruck.RDL.Converter;
using Torderel.Irw.SystemComponents.Reports.PrintManager;
using Torderel.Irw.SystemComponents.Reports.Kernel;
using Torderel.Irw.SystemComponents.Reports.Interface;
using Report = Torderel.Irw.SystemComponents.IrwDruck.RDL.Report;
using Image = System.Drawing.Image;
using Rectangle = System.Drawing.Rectangle;

namespace Torderel.Irw.SystemComponents.IrwDruck.Workflow
{
    /// <summary>
    /// Druckklasse für RDL ReportDefinitionen.
    /// </summary>
    public class RDLDruck
    {
        /// <summary>
        /// Static, so every instance shares it. It caches the "RDLExecuteDSSync" configuration
        /// value after the first read. Ausgeben reads it through .Value, which throws if the value
        /// was never loaded, so it has to be filled before any EMF output is handed on.
        /// </summary>
        private static bool? m_RDLExecuteDS_Sync;


        /// <summary>
        /// The report that is rendered for every output type. It also raises the per-page and
        /// completion events that this class subscribes to during EMF rendering.
        /// </summary>
        private readonly Report m_Report;

        /// <summary>
        /// Holds one of two things. On the direct PDF path it is the full path of the temporary
        /// PDF. On the EMF path it is a format pattern with a {0} placeholder, which gets the page
        /// file number, and RenderingComplete also uses it to build the marker file name.
        /// </summary>
        private string m_FileName4Druck;
        /// <summary>
        /// Incremented before each file is written, so the first page file is 1.emf. Blank pages
        /// use the same counter, which keeps the file numbers in print order.
        /// </summary>
        private int m_FileCount;
        private EMFStreamCollection m_Liste = new EMFStreamCollection();
        private IPrintDocument m_PsDocInfo;
        private IJobDefinition m_JobDefinition;
        /// <summary>
        /// The print document's margins divided by ten, stored in the order left, right, top,
        /// bottom. Report.CalculateMargins combines them with the report when each page is written.
        /// </summary>
        private MarginsF m_PSInfoMargin = MarginsF.Empty;
        /// <summary>
        /// Background images taken from the report, where index 0 belongs to page 1. The array is
        /// emptied after Print and after DoPicts, so one run's images are not reused by the next.
        /// </summary>
        private Image[] m_PageBackgroundImages = new Image[0];

        /// <summary>
        /// Print, DoDSOutput and the page callbacks use this without a null check, so it must be
        /// set before any output method is called.
        /// </summary>
        public IJobDefinition JobDefinition
        {
            get { return m_JobDefinition; }
            set { m_JobDefinition = value; }
        }
        /// <summary>
        /// Print and DoDSOutput read configuration values (RDLExecuteDSSync, PDFwithDS, TestModus)
        /// from it.
        /// </summary>
        internal IReportServer ReportServer { get; set; }

        /// <summary>
        /// FormularDruck Konstruktor.
        /// </summary>
        /// <param name="report">Formulardefinition für den Druck</param>
        public RDLDruck(Report report)
        {
            m_Report = report;
        }

        /// <summary>
        /// Druckt den RDL.
        /// </summary>
        public void Print()
        {
            // Reads the cached flag only once per process, because the field is static.
            if (!m_RDLExecuteDS_Sync.HasValue)
            {
                m_RDLExecuteDS_Sync = ReportServer.GetConfigValue<bool>("RDLExecuteDSSync");
            }

            // Duplikate etc.
            IPrintDocument PsDocInfo4Dup = JobDefinition.PrintManager.GetDocInformation(JobDefinition.Node.CreateNavigator());
            short nOriginale = 0;
            short nDuplikate = 0;
            object[] dupliListe = null;
            PsDocInfo4Dup.GetDuplicateData(ref nOriginale, ref nDuplikate, ref dupliListe); // eigentlich nur für IrwDruck

            // The duplicate handling runs only when at least one duplicate is requested and the
            // text list has entries; otherwise the report is output exactly once.
            if (nDuplikate > 0 && dupliListe != null && dupliListe.Any())
            {
                // Writes one original, zero duplicates and a single empty text back onto this
                // document info object before the copies are produced one by one.
                PsDocInfo4Dup.SetDuplicateData(1, 0, new object[] { "" });
                int indexOriginal = 0;
                // Originale
                for (int i = 0; i < nOriginale; i++)
                {
                    indexOriginal++;
                    DoDSOutput(JobTypes.PRINT);
                }

                JobDefinition.Variablen["NumberOfOriginals"] = nOriginale;
                JobDefinition.Variablen["NumberOfDuplicates"] = nDuplikate;
                JobDefinition.Variablen["DuplicateTextList"] = "";
                JobDefinition.Variablen["OriginalDuplicate"] = 1;
                // Index of the last duplicate text. Duplicates beyond the end of the list reuse
                // the last text. Example: 3 duplicates and 2 texts give i=0→text 0, i=1→text 1,
                // i=2→text 1.
                int iisMax = dupliListe.Count() - 1;
                for (int i = 0; i < nDuplikate; i++)
                {
                    // The counter continues from the originals. With 2 originals, the three
                    // duplicates get OriginalDuplicate values 3, 4 and 5.
                    JobDefinition.Variablen["OriginalDuplicate"] = ++indexOriginal;
                    JobDefinition.Variablen["DuplicateTextList"] = dupliListe[Math.Min(i, iisMax)];

                    DoDSOutput(JobTypes.PRINT);
                }
            }
            else
                DoDSOutput(JobTypes.PRINT);

            // Drops the background images kept by the last DoDSOutput run once all copies are
            // done.
            m_PageBackgroundImages = new Image[0];
        }

        /// <summary>
        /// Druckt den RDL in eine PDF Datei.
        /// </summary>
        /// <param name="p">Dateiname (ohne Pfad)</param>
        public void PDF(string p)
        {
            // DoDSOutput selects its direct PDF branch by JobDefinition.Job, not by the typ
            // argument. Here typ only reaches SetExecutionToolEmf and the timer label.
            m_Report.Filename = p;
            DoDSOutput(JobTypes.PQ_PDFEXPORT);
        }

        private void DoDSOutput(JobTypes typ)
        {
            // Loads the cached flag if PDF output reaches this point first. The null check on
            // ReportServer only guards this read; the next line uses ReportServer directly.
            if (!m_RDLExecuteDS_Sync.HasValue && ReportServer != null)
            {
                m_RDLExecuteDS_Sync = ReportServer.GetConfigValue<bool>("RDLExecuteDSSync");
            }

            // The older procedure is considered only when PDFwithDS is false and the application
            // name starts with "kost", ignoring case. It then also needs print preferences and a
            // supported PDF parameter set.
            bool bReportAltesVerfahren = !ReportServer.GetConfigValue<bool>("PDFwithDS");
            bReportAltesVerfahren = bReportAltesVerfahren && (m_JobDefinition.Application.ToLower().StartsWith("kost"));

            if (bReportAltesVerfahren)
            {
                // Looks up the preferences first by casting the print manager itself, then by
                // casting its ManagerBase. If neither cast works, the older procedure is turned
                // off.
                IPrintManagerBase printPrefs = null;
                if (m_JobDefinition != null)
                {
                    printPrefs = m_JobDefinition.PrintManager as IPrintManagerBase;
                    if (printPrefs == null)
                    {
                        if (m_JobDefinition.PrintManager != null)
                        {
                            printPrefs = m_JobDefinition.PrintManager.ManagerBase as IPrintManagerBase;
                        }
                    }
                }

                if (printPrefs == null)
                    bReportAltesVerfahren = false;

                else
                {
                    // Both values are read before the switch. The DPI is applied to the report
                    // only if the older procedure is still selected after the parameter-set check.
                    var pdfDPI = printPrefs.PdfParamSetDPI;
                    string pdfOwner = printPrefs.PdfParamSetOwnerName;
                    // Setting 51 keeps the older path unchanged. Settings 101 to 104 also require
                    // the owner name "torderel", ignoring case. Any other setting disables it.
                    switch (m_JobDefinition.PrintManager.Settings.PdfParamSetID)
                    {
                        case 51:
                            break;
                        case 101:
                        case 102:
                        case 103:
                        case 104:
                            bReportAltesVerfahren = bReportAltesVerfahren && (pdfOwner.ToLower() == "torderel");
                            break;
                        default:
                            bReportAltesVerfahren = false;
                            break;
                    }

                    if (bReportAltesVerfahren)
                    {
                        m_Report.SetDPI4Rendering(pdfDPI);
                    }
                }
            }


            using (new TimerHelper("DoDSOutput " + typ))
            {
                m_IsPrinting = false;

                // JobDefinition initialisieren
                JobDefinition.Node.CreateNavigator(); // nur zum Initialisieren

                // Reset so each run, including each original and duplicate copy, numbers its page
                // files from 1.
                m_FileCount = 0;

                // Loads the report model from the report's XML subtree. It is used here only to
                // inspect the page margins.
                var report = RDL.Model.Report.Load(m_Report.CreateNavigator().ReadSubtree());

                // evtl. SKALIEREN.INI anlegen
                if (report.Page != null)
                {
                    // True as soon as any margin is present and above 0 mm. Skalieren.ini is
                    // created in the Emfs temp folder only when all four margins are missing or
                    // zero. Example: top 0 mm and the other three null leaves it false, so the
                    // file is created.
                    bool BTZMod = false;
                    if (report.Page != null)
                    {
                        BTZMod |= (report.Page.TopMargin != null) && (report.Page.TopMargin.ToMM() > 0.0f);
                        BTZMod |= (report.Page.LeftMargin != null) && (report.Page.LeftMargin.ToMM() > 0.0f);
                        BTZMod |= (report.Page.BottomMargin != null) && (report.Page.BottomMargin.ToMM() > 0.0f);
                        BTZMod |= (report.Page.RightMargin != null) && (report.Page.RightMargin.ToMM() > 0.0f);
                    }

                    if (!BTZMod) ReportTempFiles.CreateTempFile(@"Emfs", "Skalieren.ini");
                }

                using (new TimerHelper("Create PDF and getdocinfo"))
                {
                    // The first document info object supplies the margins stored in
                    // m_PSInfoMargin. A second one is fetched and kept in m_PsDocInfo for the page
                    // callbacks and for output.
                    IPrintDocument psdocinfo = JobDefinition.PrintManager.GetDocInformation(JobDefinition.Node.CreateNavigator());
                    m_PSInfoMargin = new MarginsF(psdocinfo.MarginLeft / 10f, psdocinfo.MarginRight / 10f,
                            psdocinfo.MarginTop / 10f, psdocinfo.MarginBottom / 10f);

                    m_PsDocInfo = JobDefinition.PrintManager.GetDocInformation(JobDefinition.Node.CreateNavigator());

                    // The direct PDF branch needs both the older procedure and a job of type
                    // PQ_PDFEXPORT. Every other combination goes through EMF page files.
                    if (bReportAltesVerfahren && (JobDefinition.Job == JobTypes.PQ_PDFEXPORT))
                    {
                        // vom Einzeldruck
                        using (new TimerHelper("Create PDF and add to DS" + m_JobDefinition.JobSub))
                        {
                            // The report is rendered straight into a temporary PDF. Before the
                            // file is handed on, the guards require that it exists, is longer than
                            // 30 bytes and is not read-only. The cast to PrintDocumentPC throws if
                            // the print manager returns another implementation.
                            m_FileName4Druck = ReportTempFiles.CreateTempFileExtention(@".pdf", true).FullName;

                            m_Report.Filename = m_FileName4Druck;
                            m_Report.RenderSync(Report.ImageType.PDF);

                            var fi = new System.IO.FileInfo(m_FileName4Druck);
                            Guard.MemberNotNull(fi, "Fileinfo:" + m_FileName4Druck);
                            Guard.ArgumentMatchesCondition(fi.Exists, m_FileName4Druck + " not found");
                            Guard.ArgumentMatchesCondition(fi.Length > 30, m_FileName4Druck + " length < 30");
                            Guard.ArgumentMatchesCondition(!fi.IsReadOnly, m_FileName4Druck + " readonly");
                            m_PsDocInfo.DataSources = System.IO.Path.GetDirectoryName(m_FileName4Druck);
                            ((PrintDocumentPC)m_PsDocInfo).PDFAusgebenExport(m_JobDefinition, m_FileName4Druck);

                            // Lösche Eingabedatei im Normalfall
                            if (string.IsNullOrWhiteSpace(ReportServer.GetConfigValue<string>("TestModus")))
                            {
                                // Deletion is tried twice, and a second failure is ignored. The
                                // file is kept whenever TestModus holds any non-whitespace value.
                                try
                                {
                                    File.Delete(m_FileName4Druck);
                                }
                                catch
                                {
                                    try
                                    {
                                        File.Delete(m_FileName4Druck);
                                    }
                                    catch
                                    {
                                        // Normalfall
                                    }
                                }
                            }
                        }
                    }
                    else
                    {
                        // Metadateien vorbereiten
                        m_FileName4Druck = ReportTempFiles.CreateTempFile(@"Emfs", "e1.emf").FullName;
                        // CreateTempFile creates the Emfs folder and an empty e1.emf. The file is
                        // deleted and its name turned into a pattern. Example: ".../Emfs/e1.emf"
                        // becomes ".../Emfs/{0}.emf", so page file 1 is "1.emf".
                        File.Delete(m_FileName4Druck); // leere Datei
                        m_FileName4Druck = m_FileName4Druck.Replace("e1.emf", "{0}.emf");

                        // Both handlers must be attached before RenderSync. RenderingComplete
                        // detaches them again, which keeps them from piling up when DoDSOutput
                        // runs once per copy.
                        m_Report.RenderedReportStreamsChanged += RenderedReportStreamsChanged;
                        m_Report.RenderingComplete += RenderingComplete;
                        m_PsDocInfo.SetExecutionToolEmf(typ);

                        // Fetched before rendering because RenderedReportStreamsChanged reads the
                        // array for every page.
                        m_PageBackgroundImages = m_Report.GetPageBackgroundImagesOffset();

                        m_Report.RenderSync(Report.ImageType.EMFSTREAM);
                        // The folder that holds the numbered EMF files and the marker file becomes
                        // the data source that Ausgeben passes on.
                        m_PsDocInfo.DataSources = System.IO.Path.GetDirectoryName(m_FileName4Druck);
                        Ausgeben(m_PsDocInfo);
                    }
                    // Cleared after each run so the next run's first page does not add a blank
                    // page based on this run's page count.
                    m_lastPrintedPage = 0;
                }
            }
        }

        /// <summary>
        /// Hands the prepared output to the print document unless the job carries the SaveReport
        /// flag. PRINT jobs go to AusgebenPrint and all other job types to AusgebenExport, each
        /// with the cached RDLExecuteDSSync flag.
        /// </summary>
        private void Ausgeben(IPrintDocument psdocinfo)
        {
            using (new TimerHelper("PsDocInfo.Ausgeben " + m_JobDefinition.JobSub))
            {
                if ((m_JobDefinition.JobSub & JobSubTypes.SaveReport) != JobSubTypes.SaveReport)
                {
                    if (this.JobDefinition.Job == JobTypes.PRINT)
                        psdocinfo.AusgebenPrint(m_JobDefinition, m_RDLExecuteDS_Sync.Value);
                    else
                        psdocinfo.AusgebenExport(m_JobDefinition, m_RDLExecuteDS_Sync.Value);
                }
            }
        }

        private void Ausgeben200(IPrintDocument psdocinfo)
        {
            string path = Path.GetDirectoryName(this.m_FileName4Druck);

            CopyDirectory(new DirectoryInfo(path), new DirectoryInfo(path + "sav"));

            for (int i = 0; i < 200; i++)
            {
                CopyDirectory(new DirectoryInfo(path + "sav"), new DirectoryInfo(path));
                if ((m_JobDefinition.JobSub & JobSubTypes.SaveReport) != JobSubTypes.SaveReport)
                {
                    if (this.JobDefinition.Job == JobTypes.PRINT)
                        psdocinfo.AusgebenPrint(m_JobDefinition, true);
                    else
                        psdocinfo.AusgebenExport(m_JobDefinition, true);
                }
            }
        }

        /// <summary>
        /// Copies a directory tree recursively, overwriting files that have the same name. Files
        /// that exist only in the target are left untouched.
        /// </summary>
        private static void CopyDirectory(DirectoryInfo source, DirectoryInfo target)
        {
            target.Create();

            // Copy each subdirectory using recursion.
            foreach (DirectoryInfo diSourceSubDir in source.GetDirectories())
            {
                CopyDirectory(diSourceSubDir, target.CreateSubdirectory(diSourceSubDir.Name));
            }

            // Copy each file contained in the directory.
            foreach (FileInfo fi in source.GetFiles())
            {
                fi.CopyTo(Path.Combine(target.FullName, fi.Name), true);
            }
        }


        /// <summary>
        /// Runs once for each rendered page stream. The blank page check comes first, so a blank
        /// page needed before a new report's page 1 gets the lower file number. The page is then
        /// written as the next numbered EMF file.
        /// </summary>
        private void RenderedReportStreamsChanged(object sender, EventArgs e)
        {
            if (sender != null)
            {
                PointF p = PointF.Empty;
                if (m_PsDocInfo != null)
                    p = new PointF(m_PsDocInfo.MarginLeft / 10f, m_PsDocInfo.MarginTop / 10f);

                EMFStream b = sender as EMFStream;

                if (b != null)
                {
                    LeerseiteEvtlEinfügen(b);

                    var margins = Report.CalculateMargins(m_Report, m_PSInfoMargin);

                    using (Stream strTruck = File.Create(string.Format(m_FileName4Druck, ++m_FileCount)))
                    {
                        // The stream is rewound first, because its position may not be at the
                        // start when the event arrives.
                        b.Position = 0; // immer von Anfang

                        // A background is considered only for regular pages with a page number of
                        // 0 or more. Additional pages and pages without images are written without
                        // one.
                        if (m_PageBackgroundImages.Length > 0 && !b.AdditionalPage && b.PageNumber >= 0)
                        {
                            // Page n uses image n-1, the last image repeats for later pages, and
                            // page 0 falls back to image 0. Example: with 3 images, page 5 gives
                            // min(2,4)=2 and page 0 gives -1→0.
                            int bkIndex = Math.Min(m_PageBackgroundImages.Length - 1, b.PageNumber - 1);
                            if (bkIndex < 0) bkIndex = 0;
                            Image backgroundPage = null;
                            // A single image is treated as a first-page background only. Example:
                            // with one image, page 2 gets no background.
                            if (m_PageBackgroundImages.Length == 1)
                            {
                                if (b.PageNumber == 0 || b.PageNumber == 1)
                                {
                                    backgroundPage = m_PageBackgroundImages[bkIndex];
                                }
                            }
                            else
                            {
                                backgroundPage = m_PageBackgroundImages[bkIndex];
                            }

                            if (backgroundPage != null)
                            {
                                var arr = EMFStream.MetafileToByteArray(EMFStream.Combine(b.Metafile(), backgroundPage, margins));
                                strTruck.Write(arr, 0, arr.Length);
                            }
                            else
                            {
                                var arr = EMFStream.MetafileToByteArray(EMFStream.Combine(b.Metafile(), null, margins));
                                strTruck.Write(arr, 0, arr.Length);
                            }
                        }
                        else
                        {
                            var arr = EMFStream.MetafileToByteArray(EMFStream.Combine(b.Metafile(), null, margins));
                            strTruck.Write(arr, 0, arr.Length);
                        }
                    }
                    // Stored so the next page 1, or the end of rendering, can check whether the
                    // page count so far is odd.
                    m_lastPrintedPage = b.PageNumber;
                }
            }
        }

        /// <summary>
        /// Page number of the last page file written in the current run. DoDSOutput sets it back to
        /// 0 at the end of each run.
        /// </summary>
        private int m_lastPrintedPage;

        private void LeerseiteEvtlEinfügen(EMFStream emfstream)
        {
            LeerseiteEvtlEinfügen(emfstream.PageNumber);
        }

        /// <summary>
        /// Fügt bei Duplex ggf. eine Leerseite am Ende ein, bevor die erste Seite aus dem nächsten Report kommt
        /// </summary>
        /// <param name="pagenumber">aktuelle Seitennummer</param>
        private void LeerseiteEvtlEinfügen(int pagenumber)
        {
            // nur wenn tatsächlich gedruckt wird, nicht für Abstimmung, Vorschau, Archivierung etc.
            bool empfindlich = m_JobDefinition.Job == JobTypes.PRINT || m_JobDefinition.Job == JobTypes.PQ_PDFEXPORT;

            // Wir erkennen, dass eine neue zu druckende Seite beginnt,
            // die vorige muß also im Unterschied für alle erledigt sein.

            if (empfindlich) // nicht bei Jahresabschluß und Wirtschaftsplanung wegen 2-seitigem Druck
            {
                // The job variable can override the default in both directions. "True" turns blank
                // pages off and "False" turns them on. A value that does not parse as a boolean
                // leaves the default from the job type.
                Object keineLeerseiteFlag = m_JobDefinition.Variablen["KeineLeerseiteEinfügen"];

                // Quatsch, aber wenn man an Seite 1 merkt dass man für die Report gar keine Leerseiten haben will kann man sie auch gar nicht
                // mehr rausnehmen
                if ((null != keineLeerseiteFlag) && bool.TryParse(m_JobDefinition.Variablen["KeineLeerseiteEinfügen"].ToString(), out bool nixLeerseite))
                {
                    empfindlich = !nixLeerseite;
                }
            }

            if ((m_PsDocInfo != null) && (pagenumber == 1))
            {
                if (empfindlich && // bei Vorschau leerseite nötig. falls nicht wird sie bei Jahresabschluß gleich mit gedruckt. und nicht nur die nötige dazwischen
                     (m_PsDocInfo.DuplexSettingCurrentReport > 1))
                {
                    // Nichts bei Simplex
                    if ((m_lastPrintedPage % 2) == 1)
                    {
                        // Leerseite einfügen, da gerade Seitenzahl drin
                        var sh = m_Report.PageSettings.PaperSize;
                        // The blank page takes its size from the report's paper size and its
                        // resolution from the report's horizontal DPI. It gets the next file
                        // number, like a regular page.
                        SizeF pPgSize = new SizeF(sh.Width, sh.Height);
                        float dpi = m_Report.DPIX;
                        // = Darf nicht MM sein bei Graphics.DrawImage
                        EMFStream emfLeer = EMFStream.EmptyPage(pPgSize, dpi);

                        byte[] arr = EMFStream.MetafileToByteArray(emfLeer.Metafile());
                        using (Stream strTruck = File.Create(string.Format(m_FileName4Druck, ++m_FileCount)))
                        {
                            strTruck.Write(arr, 0, arr.Length);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Runs once after rendering. It detaches both handlers, then calls the blank page check
        /// with page 1, as if a following report started, so a duplex job ends on an even page
        /// count.
        /// </summary>
        private void RenderingComplete(object sender, RenderingCompleteEventArgs e)
        {
            m_Report.RenderedReportStreamsChanged -= RenderedReportStreamsChanged;
            m_Report.RenderingComplete -= RenderingComplete;
            LeerseiteEvtlEinfügen(1); // am Ende

            // Creates an empty marker file next to the page files: "ende.ini" when rendering
            // succeeded, "error.ini" otherwise. The file is closed right away.
            string endefile = m_FileName4Druck.Replace("{0}.emf", e.Success ? "ende.ini" : "error.ini");
            using (File.Create(endefile))
            {
                // machts
            }
        }

        private void PrintPage(object sender, PrintPageEventArgs ev)
        {
            if (m_Liste.Count > 0)
            {
                EMFStream b = m_Liste[0];
                Metafile mf = b.Metafile();

                Rectangle m = ev.PageBounds;
                Rectangle r = new Rectangle(m.Left - (int)ev.PageSettings.HardMarginX,
                    ev.PageBounds.Top - (int)ev.PageSettings.HardMarginY,
                    ev.PageBounds.Width,
                    ev.PageBounds.Height);

                PointF m2 = new PointF(-ev.PageSettings.PrintableArea.Location.X, -ev.PageSettings.PrintableArea.Location.Y);

                ev.Graphics.DrawImage(mf, m2);

                m_Liste.RemoveAt(0);
            }

            // If there are more pages, set HasMorePages to true.
            ev.HasMorePages = (m_Liste.Count > 0);
        }

        private bool m_IsPrinting = false;
        private void PrintStart()
        {
            m_Report.Refresh();
            m_Report.RenderedReportStreamsChanged += RenderedReportStreamsChangedList;
            m_Report.RenderSync(Report.ImageType.EMFSTREAM);

            // Drucken
            if (m_Liste.Count > 0)
            {
                PrintDocument pd = new PrintDocument();

                try
                {
                    // Für Test
                    if (!pd.PrinterSettings.IsValid)
                    {
                        throw new ApplicationException("Error: cannot find the default printer.");
                    }
                    m_IsPrinting = true;
                    // Margins sind alle 0
                    pd.DefaultPageSettings.PaperSize = m_Report.PageSettings.PaperSize;
                    pd.DefaultPageSettings.Landscape = m_Report.PageSettings.Landscape;
                    pd.DefaultPageSettings.Margins = new Margins(0, 0, 0, 0);
                    pd.OriginAtMargins = true;

                    pd.PrintPage += PrintPage;
                    pd.Print();
                    pd.PrintPage -= PrintPage;
                }
                finally
                {
                    pd.Dispose();
                }
            }
        }

        private void RenderedReportStreamsChangedList(object sender, EventArgs e)
        {
            EMFStream b = sender as EMFStream;
            if (null == b) return;
            m_Liste.Add(b);
        }


        /// <summary>
        /// Druckt den RDL in ein Word Dokument (Aspose.Words).
        /// </summary>
        /// <param name="p">Dateiname (ohne Pfad)</param>
        /// <param name="asRTF">Save as RTF</param>
        public void Word(string p, bool asRTF)
        {
            // RDL Stream erstellen
            m_Report.Refresh();
            // Aspose.Words export. The background images are taken off the report so the EMF pages
            // render without them. They are passed separately to EMFs2Doc and put back on the
            // report afterwards. If the report is not ready, nothing is written.
            if (m_Report.IsReadyForRendering)
            {
                var backIm = m_Report.PageBackgroundImages;
                m_Report.PageBackgroundImages = null;
                m_Report.Filename = p;
                var l = m_Report.Render2Pict(Report.ImageType.EMF);
                Document doc = EMFToDoc.EMFs2Doc(l, backIm);
                // Any existing file is deleted first. Without asRTF, Aspose.Words picks the save
                // format from the file extension.
                File.Delete(p);
                using (new TimerHelper("Word: saving the doc"))
                {
                    if (asRTF)
                        doc.Save(p, Aspose.Words.SaveFormat.Rtf);
                    else
                        doc.Save(p);
                }

                m_Report.PageBackgroundImages = backIm;
            }
        }

        /// <summary>
        /// Druckt den RDL in ein Word Dokument (Microsoft Office).
        /// </summary>
        /// <param name="p">Dateiname (ohne Pfad)</param>
        /// <param name="asRTF">Save as RTF</param>
        public void WordMS(string p, bool asRTF)
        {
            // RDL Stream erstellen
            m_Report.Refresh();
            // Renders a .docx (OpenXML) for a ".docx" extension, ignoring case, and the older Word
            // format otherwise. Modify runs even if the report was not ready. Its exceptions are
            // traced and not rethrown.
            if (m_Report.IsReadyForRendering)
            {
                m_Report.Filename = p;
                var ext = System.IO.Path.GetExtension(p).ToLower() == ".docx";
                m_Report.RenderSync(ext ? Report.ImageType.WORDOPENXML : Report.ImageType.WORD);
            }
            try
            {
                Modify(p, asRTF);
            }
            catch (Exception e)
            {
                Helper.TraceException(ReportsOpcodes.WorkflowErrors, e);
            }
        }

        /// <summary>
        /// Druckt den RDL in ein Excel Dokument (Microsoft Office).
        /// </summary>
        /// <param name="p">Dateiname (ohne Pfad)</param>
        public void Excel(string p)
        {
            // RDL Stream erstellen
            m_Report.Refresh();
            if (m_Report.IsReadyForRendering)
            {
                m_Report.Filename = p;
                // Same rule as Word output: ".xlsx" selects OpenXML and any other extension the
                // older Excel format. Nothing is rendered if the report is not ready.
                var ext = System.IO.Path.GetExtension(p).ToLower() == ".xlsx";
                m_Report.RenderSync(ext ? Report.ImageType.EXCELOPENXML : Report.ImageType.EXCEL);
            }
        }

        /// <summary>
        /// Word-Datei aufräumen
        /// </summary>
        /// <param name="filename">Dateiname (ohne Pfad)</param>
        /// <param name="asRTF">Save as RTF</param>
        private void Modify(string filename, bool asRTF)
        {
            // Starts a hidden Word instance with screen updating off. The finally block closes the
            // document and quits Word even if opening, editing or saving throws.
            word.Application wordApp = new word.Application();
            word.Document wordDocument = null;
            wordApp.Visible = false;
            wordApp.ScreenUpdating = false;

            try
            {
                Object nullobject = System.Reflection.Missing.Value;
                Object nullobjectRef = System.Reflection.Missing.Value;

                var bocked1 = false;
                var bocked2 = false;
                // In Documents.Open these false values are the ReadOnly and AddToRecentFiles
                // arguments; the other arguments are left as Missing.
                Object no1 = bocked1;
                Object no2 = bocked2;
                Object file = filename;

                wordDocument = wordApp.Documents.Open(
                    ref file,
                    ref nullobject,
                    ref no1,
                    ref no2,
                    ref nullobjectRef,
                    ref nullobjectRef,
                    ref nullobjectRef,
                    ref nullobjectRef,
                    ref nullobjectRef,
                    ref nullobjectRef,
                    ref nullobjectRef,
                    ref nullobjectRef,
                    ref nullobjectRef,
                    ref nullobjectRef,
                    ref nullobjectRef);

                wordDocument.Activate();
                // Activates the document and switches the view before DoPicts. DoPicts works
                // through the active window's selection.
                wordDocument.ActiveWindow.ActivePane.View.Type = word.WdViewType.wdMasterView;

                DoPicts(wordDocument);

                if (asRTF)
                {
                    object FileFormat = word.WdSaveFormat.wdFormatRTF;
                    // RTF output is saved under the name with ".doc" replaced by ".rtf". Otherwise
                    // the document is saved in place.
                    object NewFileName = filename.Replace(".doc", ".rtf");

                    wordDocument.SaveAs(ref NewFileName,
                        ref FileFormat, ref nullobject, ref nullobject,
                        ref nullobject, ref nullobject, ref nullobject,
                        ref nullobject, ref nullobject, ref nullobject,
                        ref nullobject, ref nullobject, ref nullobject,
                        ref nullobject, ref nullobject, ref nullobject);
                }
                else
                {
                    wordDocument.Save();
                }
            }
            finally
            {
                Object missingValue = Type.Missing;

                if (wordDocument != null)
                    ((word._Document)wordDocument).Close(ref missingValue, ref missingValue, ref missingValue);

                if (wordApp != null)
                    ((word._Application)wordApp).Quit(ref missingValue, ref missingValue, ref missingValue);

                // Dropping the references and running two collection and finalizer passes releases
                // the COM wrappers that still hold Word objects.
                wordApp = null;
                wordDocument = null;
                GC.Collect();
                GC.WaitForPendingFinalizers();
                GC.Collect();
                GC.WaitForPendingFinalizers();
            }
        }

        /// <summary>
        /// Places up to two background images into the first section's headers. The first image
        /// goes into the first-page header and the second into the primary header for the following
        /// pages. Further images are ignored. Each image is written to a temporary file, with
        /// metafiles saved through EMFStream.SaveMetaFile.
        /// </summary>
        private void DoPicts(word.Document wordDocument)
        {
            var selection = wordDocument.ActiveWindow.Selection;
            Image imgFirst = null;
            Image imgSecond = null;

            m_PageBackgroundImages = m_Report.GetPageBackgroundImagesOffset();
            if (m_PageBackgroundImages.Length > 0)
                imgFirst = m_PageBackgroundImages[0];
            if (m_PageBackgroundImages.Length > 1)
                imgSecond = m_PageBackgroundImages[1];

            string imgFirstFilename = null;
            string imgSecondFilename = null;

            if (imgFirst != null)
            {
                Metafile metaFirst = imgFirst as Metafile;
                imgFirstFilename = ReportTempFiles.CreateTempFile("i1.emf", true).FullName;
                if (metaFirst != null)
                {
                    EMFStream.SaveMetaFile(metaFirst, imgFirstFilename);
                }
                else
                    imgFirst.Save(imgFirstFilename);
            }

            if (imgSecond != null)
            {
                Metafile metaSecond = imgSecond as Metafile;
                imgSecondFilename = ReportTempFiles.CreateTempFile("i2.emf", true).FullName;
                if (metaSecond != null)
                {
                    EMFStream.SaveMetaFile(metaSecond, imgSecondFilename);
                }
                else
                    imgSecond.Save(imgSecondFilename);
            }

            // With only a first image, the second file name stays null and AddShape returns early,
            // so only the first page gets a background.
            if (imgFirst != null || imgSecond != null)
            {
                // The section setup must come before the shapes are added, because the first-page
                // header has to exist with copied content before a picture is placed in it.
                word.Section sec = wordDocument.Sections.First;
                SetupSections(sec);
                AddShape(wordDocument, word.WdHeaderFooterIndex.wdHeaderFooterPrimary, imgSecondFilename, sec);
                AddShape(wordDocument, word.WdHeaderFooterIndex.wdHeaderFooterFirstPage, imgFirstFilename, sec);

                ReplaceSections(wordDocument);
            }
            m_PageBackgroundImages = new Image[0];
        }

        /// <summary>
        /// Word's COM interface uses -1 for true. Copying the primary header and footer into the
        /// first-page ones keeps their content once the first page gets its own header and footer.
        /// </summary>
        private void SetupSections(word.Section sec)
        {
            sec.PageSetup.DifferentFirstPageHeaderFooter = -1;
            sec.Headers[word.WdHeaderFooterIndex.wdHeaderFooterFirstPage].Range.FormattedText = sec.Headers[word.WdHeaderFooterIndex.wdHeaderFooterPrimary].Range.FormattedText;
            sec.Footers[word.WdHeaderFooterIndex.wdHeaderFooterFirstPage].Range.FormattedText = sec.Footers[word.WdHeaderFooterIndex.wdHeaderFooterPrimary].Range.FormattedText;
        }

        /// <summary>
        /// Inserts the picture, with LinkToFile set, into the given header of the section. It is
        /// placed behind the text, positioned relative to the page 0.6 cm left of the edge and at
        /// the top, with its anchor locked and overlap allowed. It is scaled to 100% of its
        /// original size. Empty or whitespace file names are skipped.
        /// </summary>
        private void AddShape(word.Document wordDocument, word.WdHeaderFooterIndex index, string pictfile, word.Section section)
        {
            if (string.IsNullOrWhiteSpace(pictfile))
                return;

            word.Shapes shapes = section.Headers[index].Shapes;
            word.Shape s = shapes.AddPicture(pictfile, true, System.Reflection.Missing.Value, System.Reflection.Missing.Value, System.Reflection.Missing.Value, System.Reflection.Missing.Value, System.Reflection.Missing.Value, System.Reflection.Missing.Value);

            s.ZOrder(Microsoft.Office.Core.MsoZOrderCmd.msoSendBehindText);
            s.RelativeHorizontalPosition = word.WdRelativeHorizontalPosition.wdRelativeHorizontalPositionPage;
            s.RelativeVerticalPosition = word.WdRelativeVerticalPosition.wdRelativeVerticalPositionPage;

            s.Left = wordDocument.Application.CentimetersToPoints(-0.6F);
            s.Top = 0.0f;
            s.LockAnchor = -1;
            s.WrapFormat.DistanceLeft = 0;
            s.WrapFormat.DistanceTop = 0;
            s.WrapFormat.AllowOverlap = -1;

            s.ScaleHeight(1.0f, Microsoft.Office.Core.MsoTriState.msoTrue, Microsoft.Office.Core.MsoScaleFrom.msoScaleFromTopLeft);
            s.ScaleWidth(1.0f, Microsoft.Office.Core.MsoTriState.msoTrue, Microsoft.Office.Core.MsoScaleFrom.msoScaleFromTopLeft);
        }

        /// <summary>
        /// Starts at the beginning of the document and repeatedly searches forward for the break
        /// marker, without wrapping. Each match is deleted and replaced by a next-page section
        /// break. Moving down after each replacement makes the next search start past the inserted
        /// break. The loop ends at the first unsuccessful search.
        /// </summary>
        private void ReplaceSections(word.Document wordDocument)
        {
            var selection = wordDocument.ActiveWindow.Selection;
            object units = word.WdUnits.wdStory;
            object nullobject = System.Reflection.Missing.Value;
            selection.HomeKey(ref units, ref nullobject);
            while (true)
            {
                selection.Find.ClearFormatting();
                selection.Find.Text = "^012";
                selection.Find.Forward = true;
                selection.Find.Wrap = word.WdFindWrap.wdFindStop;
                selection.Find.Format = false;
                selection.Find.MatchCase = false;
                selection.Find.MatchWholeWord = false;
                selection.Find.MatchWildcards = false;

                selection.Find.Execute();
                if (selection.Find.Found == false)
                    break;

                selection.Delete(ref nullobject, ref nullobject);
                object brk = word.WdBreakType.wdSectionBreakNextPage;
                selection.InsertBreak(ref brk);
                selection.MoveDown(ref nullobject, ref nullobject, ref nullobject);
            }
        }
    }
}
