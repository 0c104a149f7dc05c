// Stands in for Torderel.PDFIntegration.PDFPrintmanager (the maker's PDF print manager): a plain stand-in that
// collects the PDF files of a print job, checks each (present, a PDF, not password-protected unless a password dialog
// may ask), counts their pages, and "prints to file" by writing the PDF data to the file for a PDF-capable printer.
// There is no PDF rasteriser here: a printer gets the text the documents show, printed through System.Drawing.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Printing;
using System.IO;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;

namespace Torderel.PDFIntegration.PDFPrintmanager
{
    /// <summary>A PDF document of a print job.</summary>
    public interface IPDFPrintDocumentData
    {
        string PdfFileName { get; set; }

        object Security { get; set; }

        bool PasswordDialog { get; set; }

        int Copies { get; set; }
    }

    /// <summary>A PDF document of a print job.</summary>
    public class PDFPrintDocumentData : IPDFPrintDocumentData
    {
        /// <summary>Makes the data: one copy.</summary>
        public PDFPrintDocumentData()
        {
            this.Copies = 1;
        }

        public string PdfFileName { get; set; }

        public object Security { get; set; }

        public bool PasswordDialog { get; set; }

        public int Copies { get; set; }
    }

    /// <summary>Where a document goes into the job.</summary>
    public interface IPDFInsertData
    {
    }

    /// <summary>Where a document goes into the job: at the end.</summary>
    public class PDFInsertData : IPDFInsertData
    {
    }

    /// <summary>Collects the PDF documents of a print job and outputs them.</summary>
    public class TorderelPDFPrintManager
    {
        /// <summary>The error code of a document that is password-protected.</summary>
        public const int PasswordError = 614;

        /// <summary>The error code of a file that is missing or no PDF.</summary>
        public const int FileError = 600;

        private readonly List<IPDFPrintDocumentData> documents = new List<IPDFPrintDocumentData>();

        /// <summary>The name of the running job, null when none runs.</summary>
        public string JobName { get; private set; }

        /// <summary>Whether pages are printed in landscape.</summary>
        public bool PaperOrientation { get; set; }

        /// <summary>The error of the last failed call, 0 if there was none.</summary>
        public int ErrorCode { get; private set; }

        /// <summary>The number of pages of all documents of the job, copies included.</summary>
        public int PageCount { get; private set; }

        /// <summary>Starts a job.</summary>
        public void StartJob(string name)
        {
            this.JobName = name;
            this.documents.Clear();
            this.PageCount = 0;
            this.ErrorCode = 0;
        }

        /// <summary>Adds a document; 0 on success, 1 on failure (see <see cref="ErrorCode" />).</summary>
        public int AddDocument(IPDFPrintDocumentData document, IPDFInsertData insertData)
        {
            if (document == null || string.IsNullOrEmpty(document.PdfFileName) || !File.Exists(document.PdfFileName))
            {
                this.ErrorCode = FileError;
                return 1;
            }

            string content = Encoding.GetEncoding(28591).GetString(File.ReadAllBytes(document.PdfFileName));
            if (!content.StartsWith("%PDF", StringComparison.Ordinal))
            {
                this.ErrorCode = FileError;
                return 1;
            }

            if (content.Contains("/Encrypt") && !document.PasswordDialog)
            {
                this.ErrorCode = PasswordError;
                return 1;
            }

            int pages = Regex.Matches(content, @"/Type\s*/Page(?![a-zA-Z])").Count;
            this.PageCount += Math.Max(1, pages) * Math.Max(1, document.Copies);
            this.documents.Add(document);
            this.ErrorCode = 0;
            return 0;
        }

        /// <summary>
        /// Prints the text the job's documents show (each as often as it has copies) on the printer, the job copies
        /// times; refused where no printer is installed.
        /// </summary>
        public void ExecutePrint(string printerName, int copies)
        {
            if (PrinterSettings.InstalledPrinters.Count == 0)
            {
                throw new InvalidOperationException("Es ist kein Drucker installiert; der Druckauftrag '" + this.JobName + "' kann nicht gedruckt werden.");
            }

            var lines = new List<string>();
            foreach (IPDFPrintDocumentData document in this.documents)
            {
                string content = Encoding.GetEncoding(28591).GetString(File.ReadAllBytes(document.PdfFileName));
                for (int i = 0; i < Math.Max(1, document.Copies); i++)
                {
                    // Each string a text operator (Tj or ') shows is a line; \, \( and \) are its escapes.
                    lines.AddRange(Regex.Matches(content, @"\(((?:\\.|[^\\)])*)\)\s*(?:Tj|')").Cast<Match>().Select(m => Regex.Replace(m.Groups[1].Value, @"\\(.)", "$1")));
                }
            }

            int next = 0;
            using (var print = new PrintDocument())
            {
                print.DocumentName = this.JobName;
                print.PrinterSettings.PrinterName = printerName;
                print.PrinterSettings.Copies = (short)Math.Max(1, copies);
                print.DefaultPageSettings.Landscape = this.PaperOrientation;
                print.PrintPage += (sender, e) =>
                {
                    using (var font = new Font(FontFamily.GenericSansSerif, 10f))
                    {
                        float y = e.MarginBounds.Top;
                        while (next < lines.Count && y + font.Height <= e.MarginBounds.Bottom)
                        {
                            e.Graphics.DrawString(lines[next++], font, Brushes.Black, e.MarginBounds.Left, y);
                            y += font.Height;
                        }
                    }

                    e.HasMorePages = next < lines.Count;
                };
                print.Print();
            }
        }

        /// <summary>Writes the job's PDF data, each document as often as it has copies, to the file for a PDF-capable printer.</summary>
        public void ExecutePrintToFile(string printerName, string fileName, int options)
        {
            using (Stream output = File.Create(fileName))
            {
                foreach (IPDFPrintDocumentData document in this.documents)
                {
                    byte[] data = File.ReadAllBytes(document.PdfFileName);
                    for (int i = 0; i < Math.Max(1, document.Copies); i++)
                    {
                        output.Write(data, 0, data.Length);
                    }
                }
            }
        }

        /// <summary>Ends the job.</summary>
        public void EndJob()
        {
            this.JobName = null;
            this.documents.Clear();
        }
    }
}
