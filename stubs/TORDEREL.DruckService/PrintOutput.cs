// The files the print service stand-in (DvbsPrintSrv.cs) writes: a minimal PDF (Helvetica text, 60 lines a page) and an
// RTF file, each holding a document's name and the text of its data source (an RTF source is read as text).
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using System.Windows.Forms;

namespace TORDEREL.DruckService.Interop.DVBSPrintSrv
{
    /// <summary>Writes a print document's name and text as a PDF or RTF file.</summary>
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

        /// <summary>The number of pages a number of lines fills.</summary>
        public static int PageCount(int lines)
        {
            return Math.Max(1, (lines + LinesPerPage - 1) / LinesPerPage);
        }

        /// <summary>Writes a PDF of the document; returns its number of pages.</summary>
        public static int WritePdf(string fileName, string name, string text)
        {
            string[] lines = Lines(name, text);
            int pages = PageCount(lines.Length);
            StringBuilder pdf = new StringBuilder("%PDF-1.4\n");
            List<int> offsets = new List<int>();
            StringBuilder kids = new StringBuilder();
            for (int page = 0; page < pages; page++)
            {
                kids.Append(4 + 2 * page).Append(" 0 R ");
            }
            AddObject(pdf, offsets, "<< /Type /Catalog /Pages 2 0 R >>");
            AddObject(pdf, offsets, "<< /Type /Pages /Kids [" + kids + "] /Count " + pages + " >>");
            AddObject(pdf, offsets, "<< /Type /Font /Subtype /Type1 /BaseFont /Helvetica /Encoding /WinAnsiEncoding >>");
            for (int page = 0; page < pages; page++)
            {
                StringBuilder content = new StringBuilder("BT /F1 10 Tf 12 TL 50 800 Td\n");
                for (int line = page * LinesPerPage; line < Math.Min(lines.Length, (page + 1) * LinesPerPage); line++)
                {
                    content.Append('(').Append(PdfString(lines[line])).Append(") Tj T*\n");
                }
                content.Append("ET");
                AddObject(pdf, offsets, "<< /Type /Page /Parent 2 0 R /MediaBox [0 0 595 842] /Resources << /Font << /F1 3 0 R >> >> /Contents " + (5 + 2 * page) + " 0 R >>");
                AddObject(pdf, offsets, "<< /Length " + content.Length + " >>\nstream\n" + content + "\nendstream");
            }
            int xref = pdf.Length;
            pdf.Append("xref\n0 ").Append(offsets.Count + 1).Append("\n0000000000 65535 f \n");
            foreach (int offset in offsets)
            {
                pdf.Append(offset.ToString("D10")).Append(" 00000 n \n");
            }
            pdf.Append("trailer\n<< /Size ").Append(offsets.Count + 1).Append(" /Root 1 0 R >>\nstartxref\n").Append(xref).Append("\n%%EOF\n");
            File.WriteAllBytes(fileName, s_Latin1.GetBytes(pdf.ToString()));
            return pages;
        }

        /// <summary>Writes an RTF file of the document (an RTF source as it is); returns its number of pages.</summary>
        public static int WriteRtf(string fileName, string name, string text)
        {
            string[] lines = Lines(name, text);
            if (IsRtf(text))
            {
                File.WriteAllText(fileName, text, Encoding.Default);
                return PageCount(lines.Length);
            }
            StringBuilder rtf = new StringBuilder(@"{\rtf1\ansi\deff0{\fonttbl{\f0 Arial;}}\f0\fs20 ");
            foreach (string line in lines)
            {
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
            return PageCount(lines.Length);
        }

        private static void AddObject(StringBuilder pdf, List<int> offsets, string body)
        {
            offsets.Add(pdf.Length);
            pdf.Append(offsets.Count).Append(" 0 obj\n").Append(body).Append("\nendobj\n");
        }

        /// <summary>A line as a PDF string: Latin-1 characters, with backslash and parentheses escaped.</summary>
        private static string PdfString(string line)
        {
            StringBuilder escaped = new StringBuilder();
            foreach (char c in line)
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
