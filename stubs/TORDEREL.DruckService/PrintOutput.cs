// The output of the print service stand-in (DvbsPrintSrv.cs): a document's pages of placed texts, taken from what the
// document holds (its text, a folder of EMF pages or a Crystal report of its tool) and written as a PDF, printed, shown
// as text, or exported as RTF, text or an Excel workbook. A text document's page holds its name, a blank line and its
// text, 60 lines a page (an RTF source is read as plain text). From an EMF page the texts of its GDI text records are
// taken (font height and weight, the reference point in the page's device units), lines and pictures are not.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using System.Windows.Forms;

namespace TORDEREL.DruckService.Interop.DVBSPrintSrv
{
    /// <summary>A text on a page: millimetres from the page's top left corner to the text's top, font size in points.</summary>
    internal sealed class OutputText
    {
        internal float X;
        internal float Y;
        internal float Size = 10;
        internal bool Bold;
        internal string Text;
    }

    /// <summary>A page of output: its size in millimetres and its texts.</summary>
    internal sealed class OutputPage
    {
        internal float Width = 210;
        internal float Height = 297;
        internal readonly List<OutputText> Texts = new List<OutputText>();
    }

    /// <summary>Makes and writes a document's pages.</summary>
    internal static class PrintOutput
    {
        private const int LinesPerPage = 60;

        /// <summary>Latin-1: one byte per character, so the PDF's offsets are character positions.</summary>
        private static readonly Encoding s_Latin1 = Encoding.GetEncoding(28591);

        /// <summary>Whether a text is RTF.</summary>
        public static bool IsRtf(string text)
        {
            return text.TrimStart().StartsWith(@"{\rtf", StringComparison.Ordinal);
        }

        /// <summary>The lines of a document: its name, a blank line, then its text (RTF read as plain text).</summary>
        public static string[] Lines(string name, string text)
        {
            if (IsRtf(text))
            {
                using (RichTextBox box = new RichTextBox())
                {
                    box.Rtf = text;
                    text = box.Text;
                }
            }
            List<string> lines = new List<string> { name ?? string.Empty, string.Empty };
            lines.AddRange(text.Replace("\r\n", "\n").Split('\n'));
            return lines.ToArray();
        }

        /// <summary>The pages of a document's text: 10 point lines 12 points apart, 60 a page.</summary>
        public static List<OutputPage> TextPages(string name, string text)
        {
            string[] lines = Lines(name, text);
            List<OutputPage> pages = new List<OutputPage>();
            for (int line = 0; line < lines.Length; line++)
            {
                if (line % LinesPerPage == 0)
                {
                    pages.Add(new OutputPage());
                }
                pages[pages.Count - 1].Texts.Add(new OutputText { X = Mm(50), Y = Mm(32 + 12 * (line % LinesPerPage)), Text = lines[line] });
            }
            return pages;
        }

        /// <summary>The pages of a folder of EMF pages (1.emf, 2.emf, ... in the order of their numbers).</summary>
        public static List<OutputPage> EmfPages(string folder)
        {
            int number;
            return Directory.GetFiles(folder, "*.emf")
                .Where(f => int.TryParse(Path.GetFileNameWithoutExtension(f), out number))
                .OrderBy(f => int.Parse(Path.GetFileNameWithoutExtension(f), CultureInfo.InvariantCulture))
                .Select(f => EmfPage(File.ReadAllBytes(f)))
                .ToList();
        }

        /// <summary>The page of an enhanced metafile: its frame as the page size, the texts of its text records.</summary>
        private static OutputPage EmfPage(byte[] emf)
        {
            Func<int, int> at = offset => BitConverter.ToInt32(emf, offset);
            OutputPage page = new OutputPage { Width = (at(32) - at(24)) / 100f, Height = (at(36) - at(28)) / 100f };
            float mmX = at(80) / (float)Math.Max(1, at(72)), mmY = at(84) / (float)Math.Max(1, at(76));
            Dictionary<int, int[]> fonts = new Dictionary<int, int[]>();
            int[] font = { 12, 400 };
            bool baseline = false;
            for (int record = 0; record + 8 <= emf.Length && at(record + 4) >= 8; record += at(record + 4))
            {
                switch (at(record))
                {
                    case 82: // EMR_EXTCREATEFONTINDIRECTW: the handle, the LOGFONT's height and weight
                        fonts[at(record + 8)] = new[] { Math.Abs(at(record + 12)), at(record + 28) };
                        break;
                    case 37: // EMR_SELECTOBJECT
                        fonts.TryGetValue(at(record + 8), out font);
                        font = font ?? new[] { 12, 400 };
                        break;
                    case 22: // EMR_SETTEXTALIGN: TA_BASELINE places the reference point on the base line
                        baseline = (at(record + 8) & 24) == 24;
                        break;
                    case 84: // EMR_EXTTEXTOUTW: reference point, number of characters, offset of the string
                        float size = font[0] * mmY / 25.4f * 72;
                        page.Texts.Add(new OutputText
                        {
                            X = at(record + 36) * mmX,
                            Y = at(record + 40) * mmY - (baseline ? size * 25.4f / 72 : 0),
                            Size = size,
                            Bold = font[1] >= 700,
                            Text = Encoding.Unicode.GetString(emf, record + at(record + 48), 2 * at(record + 44))
                        });
                        break;
                    case 14: // EMR_EOF
                        return page;
                }
            }
            return page;
        }

        /// <summary>The pages as lines of text: a text at the column of its left edge at the characters per inch, pages
        /// apart by a form feed.</summary>
        public static List<string> TextLines(IEnumerable<OutputPage> pages, int charactersPerInch)
        {
            List<string> lines = new List<string>();
            foreach (OutputPage page in pages)
            {
                if (lines.Count > 0)
                {
                    lines.Add("\f");
                }
                foreach (IGrouping<int, OutputText> line in page.Texts.GroupBy(t => (int)Math.Round(t.Y)).OrderBy(g => g.Key))
                {
                    StringBuilder text = new StringBuilder();
                    foreach (OutputText item in line.OrderBy(t => t.X))
                    {
                        int column = (int)Math.Round(item.X / 25.4f * charactersPerInch);
                        text.Append(' ', Math.Max(text.Length > 0 ? 1 : 0, column - text.Length)).Append(item.Text);
                    }
                    lines.Add(text.ToString());
                }
            }
            return lines;
        }

        /// <summary>Writes the pages as a PDF (Helvetica, bold texts in Helvetica-Bold).</summary>
        public static int WritePdf(string fileName, List<OutputPage> pages)
        {
            StringBuilder pdf = new StringBuilder("%PDF-1.4\n");
            List<int> offsets = new List<int>();
            string kids = string.Join(" ", Enumerable.Range(0, pages.Count).Select(p => (5 + 2 * p) + " 0 R"));
            AddObject(pdf, offsets, "<< /Type /Catalog /Pages 2 0 R >>");
            AddObject(pdf, offsets, "<< /Type /Pages /Kids [" + kids + "] /Count " + pages.Count + " >>");
            AddObject(pdf, offsets, "<< /Type /Font /Subtype /Type1 /BaseFont /Helvetica /Encoding /WinAnsiEncoding >>");
            AddObject(pdf, offsets, "<< /Type /Font /Subtype /Type1 /BaseFont /Helvetica-Bold /Encoding /WinAnsiEncoding >>");
            foreach (OutputPage page in pages)
            {
                StringBuilder content = new StringBuilder();
                foreach (OutputText text in page.Texts)
                {
                    content.AppendFormat(CultureInfo.InvariantCulture, "BT /F{0} {1:0.#} Tf {2:0.##} {3:0.##} Td ({4}) Tj ET\n",
                        text.Bold ? 2 : 1, text.Size, Pt(text.X), Pt(page.Height - text.Y) - text.Size, PdfString(text.Text));
                }
                AddObject(pdf, offsets, string.Format(CultureInfo.InvariantCulture, "<< /Type /Page /Parent 2 0 R /MediaBox [0 0 {0:0.##} {1:0.##}] /Resources << /Font << /F1 3 0 R /F2 4 0 R >> >> /Contents {2} 0 R >>", Pt(page.Width), Pt(page.Height), offsets.Count + 2));
                AddObject(pdf, offsets, "<< /Length " + content.Length + " >>\nstream\n" + content + "endstream");
            }
            int xref = pdf.Length;
            pdf.Append("xref\n0 ").Append(offsets.Count + 1).Append("\n0000000000 65535 f \n");
            foreach (int offset in offsets)
            {
                pdf.Append(offset.ToString("D10", CultureInfo.InvariantCulture)).Append(" 00000 n \n");
            }
            pdf.Append("trailer\n<< /Size ").Append(offsets.Count + 1).Append(" /Root 1 0 R >>\nstartxref\n").Append(xref).Append("\n%%EOF\n");
            File.WriteAllBytes(fileName, s_Latin1.GetBytes(pdf.ToString()));
            return pages.Count;
        }

        /// <summary>Writes an RTF file of lines; returns the number of pages (form feeds start a new one).</summary>
        public static int WriteRtf(string fileName, IEnumerable<string> lines)
        {
            StringBuilder rtf = new StringBuilder(@"{\rtf1\ansi\deff0{\fonttbl{\f0 Courier New;}}\f0\fs20 ");
            int pages = 1;
            foreach (string line in lines)
            {
                if (line == "\f")
                {
                    rtf.Append("\\page\n");
                    pages++;
                    continue;
                }
                foreach (char c in line)
                {
                    if (c == '\\' || c == '{' || c == '}')
                    {
                        rtf.Append('\\').Append(c);
                    }
                    else if (c > 127)
                    {
                        rtf.Append(@"\u").Append((short)c).Append('?');
                    }
                    else
                    {
                        rtf.Append(c);
                    }
                }
                rtf.Append("\\par\n");
            }
            rtf.Append('}');
            File.WriteAllText(fileName, rtf.ToString(), Encoding.ASCII);
            return pages;
        }

        /// <summary>Writes the pages as Latin-1 text at the characters per inch; returns their number.</summary>
        public static int WriteText(string fileName, List<OutputPage> pages, int charactersPerInch)
        {
            File.WriteAllLines(fileName, TextLines(pages, charactersPerInch), s_Latin1);
            return pages.Count;
        }

        /// <summary>Writes the pages as an Excel workbook (through the Excel interop): a row per line, a cell per text.</summary>
        public static int WriteXls(string fileName, List<OutputPage> pages)
        {
            var workbook = new Microsoft.Office.Interop.Excel.ApplicationClass().Workbooks.Add(Type.Missing);
            var sheet = (Microsoft.Office.Interop.Excel._Worksheet)workbook.Worksheets[1];
            int row = 1;
            foreach (OutputPage page in pages)
            {
                foreach (IGrouping<int, OutputText> line in page.Texts.GroupBy(t => (int)Math.Round(t.Y)).OrderBy(g => g.Key))
                {
                    int column = 1;
                    foreach (OutputText text in line.OrderBy(t => t.X))
                    {
                        ((Microsoft.Office.Interop.Excel.Range)sheet.Cells[row, column++]).Value2 = text.Text;
                    }
                    row++;
                }
            }
            workbook.SaveAs(fileName, Type.Missing, Type.Missing, Type.Missing, Type.Missing, Type.Missing, Microsoft.Office.Interop.Excel.XlSaveAsAccessMode.xlNoChange, Type.Missing, Type.Missing, Type.Missing, Type.Missing, Type.Missing);
            return pages.Count;
        }

        /// <summary>Draws a page's texts on a printer's graphics (Mono's printer graphics, a PostScript surface, draw in
        /// points whatever their page unit is).</summary>
        public static void Draw(Graphics graphics, OutputPage page)
        {
            bool points = Type.GetType("Mono.Runtime") != null;
            float scale = points ? 72f / 25.4f : 1f;
            if (!points)
            {
                graphics.PageUnit = GraphicsUnit.Millimeter;
            }
            foreach (OutputText text in page.Texts)
            {
                using (Font font = new Font("Arial", text.Size, text.Bold ? FontStyle.Bold : FontStyle.Regular, GraphicsUnit.Point))
                {
                    graphics.DrawString(text.Text, font, Brushes.Black, text.X * scale, text.Y * scale);
                }
            }
        }

        private static float Mm(float points)
        {
            return points * 25.4f / 72;
        }

        private static float Pt(float millimetres)
        {
            return millimetres * 72 / 25.4f;
        }

        private static void AddObject(StringBuilder pdf, List<int> offsets, string body)
        {
            offsets.Add(pdf.Length);
            pdf.Append(offsets.Count).Append(" 0 obj\n").Append(body).Append("\nendobj\n");
        }

        /// <summary>A text as a PDF string: Latin-1 characters, with backslash and parentheses escaped.</summary>
        private static string PdfString(string text)
        {
            StringBuilder escaped = new StringBuilder();
            foreach (char c in text ?? string.Empty)
            {
                if (c == '\\' || c == '(' || c == ')')
                {
                    escaped.Append('\\');
                }
                escaped.Append(c > 255 || c == '\t' ? (c == '\t' ? ' ' : '?') : c);
            }
            return escaped.ToString();
        }
    }
}
