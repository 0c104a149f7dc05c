// The plain renderer of the report viewer stand-in (Reporting.cs): no report processing engine, but the report's own
// items laid out plainly. The text boxes of the body (also inside rectangles and table cells) and of the page header and
// footer are taken in the order of the definition; a value is a literal, a parameter, a field of the data set's current
// row (a table's detail rows repeat for each row of its data set), First/Sum of a field, the page number or count, or
// these joined with '&'; what else an expression says (custom code, other functions) shows as #Error. The texts are
// placed at their positions from the top of the page's printable area, the body flows onto further pages, and the
// pages are written as PDF, as EMF or bitmap pages (IMAGE), as a Word document (through Aspose.Words) or as an Excel
// workbook (through the Excel interop), a line of text per paragraph or row.
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Drawing.Imaging;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using System.Xml.Linq;

namespace Microsoft.Reporting.WinForms
{
    /// <summary>A text placed on a page: millimetres from the page's top left corner, font size in points.</summary>
    internal sealed class PlacedText
    {
        internal int Page;
        internal float X;
        internal float Y;
        internal float Size;
        internal bool Bold;
        internal string Text;
    }

    /// <summary>Lays out a report definition with its data and parameters and writes it in a rendering format.</summary>
    internal sealed class PlainRenderer
    {
        private static readonly Regex Term = new Regex(@"^(?:""(?<text>(?:[^""]|"""")*)""|(?<kind>Parameters|Fields|Globals)!(?<name>\w+)(?:\.Value)?|(?<fn>First|Sum)\(\s*Fields!(?<name>\w+)\.Value\s*(?:,\s*""(?<scope>[^""]*)"")?\s*\)|(?<number>-?\d+(?:\.\d+)?))$", RegexOptions.IgnoreCase);
        private readonly XDocument definition;
        private readonly ReportDataSourceCollection dataSources;
        private readonly ReportParameterInfoCollection parameters;
        private readonly string name;
        private readonly List<PlacedText> texts = new List<PlacedText>();
        private SizeF page;
        private RectangleF area;
        private int pageCount = 1;

        internal PlainRenderer(XDocument definition, ReportDataSourceCollection dataSources, ReportParameterInfoCollection parameters, string name)
        {
            this.definition = definition;
            this.dataSources = dataSources;
            this.parameters = parameters;
            this.name = string.IsNullOrEmpty(name) ? "Report" : name;
        }

        /// <summary>The rendering formats: the names of the rendering extensions.</summary>
        internal static readonly string[] Formats = { "PDF", "IMAGE", "WORD", "WORDOPENXML", "Excel", "EXCELOPENXML" };

        /// <summary>Lays out the report and writes it in <paramref name="format"/> to the streams <paramref name="createStream"/> gives.</summary>
        internal void Render(string format, string deviceInfo, CreateStreamCallback createStream)
        {
            XElement info = string.IsNullOrEmpty(deviceInfo) ? new XElement("DeviceInfo") : XElement.Parse(deviceInfo);
            this.Layout();
            switch (format.ToUpperInvariant())
            {
                case "PDF":
                    this.Write(createStream(this.name, "pdf", null, "application/pdf", false), this.Pdf());
                    break;
                case "IMAGE":
                    string output = ((string)info.Element("OutputFormat") ?? "TIFF").ToUpperInvariant();
                    int dpi = (int?)info.Element("PRINTDPIX") ?? 96;
                    // Each page gets its own stream, TIFF included. ReportViewer writes all pages
                    // of a TIFF into one multipage stream and calls the stream callback per page
                    // only for EMF.
                    for (int p = 1; p <= this.pageCount; p++)
                    {
                        string streamName = p == 1 ? this.name : this.name + "_" + p;
                        Stream stream = createStream(streamName, output.ToLowerInvariant(), null, "image/" + output.ToLowerInvariant(), false);
                        this.Write(stream, output == "EMF" ? this.Emf(p, dpi) : this.Bitmap(p, dpi, output));
                    }

                    break;
                case "WORD":
                case "WORDOPENXML":
                    // The bytes always come from Word(), which saves DOCX, so the WORD format's
                    // .doc stream holds DOCX content, where ReportViewer renders WORD as a binary
                    // Word 97-2003 document.
                    this.Write(createStream(this.name, format == "WORD" ? "doc" : "docx", null, "application/msword", false), this.Word());
                    break;
                case "EXCEL":
                case "EXCELOPENXML":
                    this.Write(createStream(this.name, format == "Excel" ? "xls" : "xlsx", null, "application/vnd.ms-excel", false), this.Excel());
                    break;
                default:
                    throw new LocalProcessingException(string.Format(CultureInfo.CurrentCulture, "Die Ausgabe als {0} ist nicht möglich.", format));
            }
        }

        private void Write(Stream stream, byte[] bytes)
        {
            stream.Write(bytes, 0, bytes.Length);
            stream.Flush();
        }

        #region Layout

        private void Layout()
        {
            XElement section = this.Elements(this.definition.Root, "ReportSection").FirstOrDefault() ?? this.definition.Root;
            XElement pageElement = this.Child(section, "Page") ?? this.Child(this.definition.Root, "Page");
            this.page = new SizeF(Millimetres(this.Value(pageElement, "PageWidth"), 210), Millimetres(this.Value(pageElement, "PageHeight"), 297));
            float left = Millimetres(this.Value(pageElement, "LeftMargin"), 20), top = Millimetres(this.Value(pageElement, "TopMargin"), 20);
            this.area = new RectangleF(left, top, this.page.Width - left - Millimetres(this.Value(pageElement, "RightMargin"), 20), this.page.Height - top - Millimetres(this.Value(pageElement, "BottomMargin"), 20));
            XElement header = this.Child(pageElement, "PageHeader") ?? this.Child(section, "PageHeader");
            XElement footer = this.Child(pageElement, "PageFooter") ?? this.Child(section, "PageFooter");
            float headerHeight = header == null ? 0 : Millimetres(this.Value(header, "Height"), 0);
            float footerHeight = footer == null ? 0 : Millimetres(this.Value(footer, "Height"), 0);
            var body = new List<PlacedText>();
            this.Items(this.Child(this.Child(section, "Body"), "ReportItems"), 0, 0, null, body);

            // The body flows on the printable area between header and footer.
            float room = Math.Max(10, this.area.Height - headerHeight - footerHeight);
            foreach (PlacedText text in body)
            {
                // Pages break by vertical position alone: a text falls on the page its Y reaches,
                // so a table row or the lines of one paragraph can split across pages. PageBreak
                // settings in the definition are not read, unlike in ReportViewer.
                text.Page = 1 + (int)(text.Y / room);
                text.Y = this.area.Top + headerHeight + text.Y % room;
                text.X += this.area.Left;
                this.pageCount = Math.Max(this.pageCount, text.Page);
            }

            this.texts.AddRange(body);
            // Header and footer go on every page, first and last included. PrintOnFirstPage and
            // PrintOnLastPage in the definition are not read, though ReportViewer leaves a band
            // off those pages when they are false.
            for (int p = 1; p <= this.pageCount; p++)
            {
                this.Band(header, p, this.area.Top);
                this.Band(footer, p, this.area.Bottom - footerHeight);
            }

            this.texts.Sort((a, b) => a.Page != b.Page ? a.Page.CompareTo(b.Page) : a.Y != b.Y ? a.Y.CompareTo(b.Y) : a.X.CompareTo(b.X));
        }

        private void Band(XElement band, int pageNumber, float top)
        {
            var placed = new List<PlacedText>();
            this.Items(this.Child(band, "ReportItems"), 0, 0, null, placed, pageNumber);
            foreach (PlacedText text in placed)
            {
                text.Page = pageNumber;
                text.X += this.area.Left;
                text.Y += top;
            }

            this.texts.AddRange(placed);
        }

        /// <summary>Places the items of a ReportItems element; returns how far the items grew beyond their height.</summary>
        private float Items(XElement items, float x, float y, object row, List<PlacedText> placed, int pageNumber = 0)
        {
            float growth = 0;
            if (items == null)
            {
                return 0;
            }

            // Visibility settings are not read, so an item hidden in the definition is still
            // placed, unlike ReportViewer, which leaves it out.
            foreach (XElement item in items.Elements().OrderBy(i => Millimetres(this.Value(i, "Top"), 0)))
            {
                float left = x + Millimetres(this.Value(item, "Left"), 0), top = y + growth + Millimetres(this.Value(item, "Top"), 0);
                switch (item.Name.LocalName)
                {
                    case "Textbox":
                        this.Textbox(item, left, top, row, placed, pageNumber);
                        break;
                    case "Rectangle":
                        growth += this.Items(this.Child(item, "ReportItems"), left, top, row, placed, pageNumber);
                        break;
                    case "Tablix":
                        growth += this.Tablix(item, left, top, placed, pageNumber);
                        break;
                }
            }

            return growth;
        }

        private void Textbox(XElement textbox, float x, float y, object row, List<PlacedText> placed, int pageNumber)
        {
            float lineY = y;
            foreach (XElement paragraph in this.Elements(textbox, "Paragraph"))
            {
                var line = new StringBuilder();
                float size = 10;
                bool bold = false;
                foreach (XElement run in this.Elements(paragraph, "TextRun"))
                {
                    line.Append(this.Evaluate(this.Value(run, "Value") ?? string.Empty, row, pageNumber));
                    XElement style = this.Child(run, "Style");
                    // Each run overwrites size, so the whole paragraph takes the last run's font
                    // size and turns bold if any run is bold, where ReportViewer styles every run
                    // on its own. Font family, italic and colour are not read.
                    size = Millimetres(this.Value(style, "FontSize"), 10 * 25.4f / 72) * 72 / 25.4f;
                    bold |= (this.Value(style, "FontWeight") ?? string.Empty).StartsWith("Bold", StringComparison.OrdinalIgnoreCase);
                }

                // Lines break only at line breaks in the value; text is never wrapped to the
                // textbox width as ReportViewer does. A textbox never grows to push the items
                // below it down, so a long value runs past its box.
                foreach (string text in line.ToString().Replace("\r\n", "\n").Split('\n'))
                {
                    placed.Add(new PlacedText { X = x, Y = lineY, Size = size, Bold = bold, Text = text });
                    lineY += size * 25.4f / 72 * 1.2f;
                }
            }
        }

        /// <summary>Places the rows of a table: rows that show fields repeat for each row of the table's data set.</summary>
        private float Tablix(XElement tablix, float x, float y, List<PlacedText> placed, int pageNumber)
        {
            List<float> widths = this.Elements(tablix, "TablixColumn").Select(c => Millimetres(this.Value(c, "Width"), 25)).ToList();
            IList rows = this.Rows(this.Value(tablix, "DataSetName"));
            float top = y, height = 0;
            foreach (XElement tablixRow in this.Elements(tablix, "TablixRow"))
            {
                float rowHeight = Millimetres(this.Value(tablixRow, "Height"), 6);
                List<XElement> cells = this.Elements(tablixRow, "TablixCell").ToList();
                bool detail = cells.Any(c => (c.ToString()).Contains("Fields!"));
                // Row groups are not read: every table row with a field reference repeats once per
                // data set row, group headers and footers too, and a row without one shows once.
                // ReportViewer repeats rows by the table's row hierarchy and groups.
                foreach (object row in detail ? rows.Cast<object>() : new object[] { rows.Count > 0 ? rows[0] : null })
                {
                    float cellX = x;
                    for (int c = 0; c < cells.Count; c++)
                    {
                        this.Items(this.Child(cells[c], "CellContents"), cellX, top, row, placed, pageNumber);
                        cellX += c < widths.Count ? widths[c] : 25;
                    }

                    top += rowHeight;
                }

                height += rowHeight;
            }

            return Math.Max(0, top - y - Millimetres(this.Value(tablix, "Height"), height));
        }

        #endregion

        #region Expressions

        /// <summary>The value of an expression: terms joined with '&amp;'.</summary>
        internal string Evaluate(string expression, object row, int pageNumber)
        {
            if (!expression.StartsWith("=", StringComparison.Ordinal))
            {
                return expression;
            }

            var value = new StringBuilder();
            foreach (string part in Regex.Split(expression.Substring(1), "&(?=(?:[^\"]*\"[^\"]*\")*[^\"]*$)"))
            {
                Match term = Term.Match(part.Trim());
                if (!term.Success)
                {
                    return "#Error";
                }

                string kind = term.Groups["kind"].Value, fieldName = term.Groups["name"].Value;
                if (term.Groups["text"].Success)
                {
                    value.Append(term.Groups["text"].Value.Replace("\"\"", "\""));
                }
                else if (term.Groups["number"].Success)
                {
                    value.Append(term.Groups["number"].Value);
                }
                else if (kind.Equals("Parameters", StringComparison.OrdinalIgnoreCase))
                {
                    ReportParameterInfo parameter = this.parameters.FirstOrDefault(p => string.Equals(p.Name, fieldName, StringComparison.OrdinalIgnoreCase));
                    value.Append(parameter == null ? "#Error" : string.Join(", ", parameter.Values));
                }
                else if (kind.Equals("Globals", StringComparison.OrdinalIgnoreCase))
                {
                    // Any global other than PageNumber, TotalPages and ReportName, ReportFolder or
                    // ReportServerUrl for example, shows the current date and time, where
                    // ReportViewer gives each its own value.
                    value.Append(fieldName.Equals("PageNumber", StringComparison.OrdinalIgnoreCase) ? pageNumber.ToString(CultureInfo.CurrentCulture)
                        : fieldName.Equals("TotalPages", StringComparison.OrdinalIgnoreCase) ? this.pageCount.ToString(CultureInfo.CurrentCulture)
                        : fieldName.Equals("ReportName", StringComparison.OrdinalIgnoreCase) ? this.name : DateTime.Now.ToString(CultureInfo.CurrentCulture));
                }
                else
                {
                    string scope = term.Groups["scope"].Value;
                    IList rows = term.Groups["fn"].Success || row == null ? this.Rows(scope.Length > 0 ? scope : null) : null;
                    if (term.Groups["fn"].Value.Equals("Sum", StringComparison.OrdinalIgnoreCase))
                    {
                        value.Append(rows.Cast<object>().Sum(r => Convert.ToDecimal(this.Field(r, fieldName, scope) ?? 0m, CultureInfo.CurrentCulture)).ToString(CultureInfo.CurrentCulture));
                    }
                    else
                    {
                        object current = rows == null ? row : rows.Count > 0 ? rows[0] : null;
                        value.Append(Convert.ToString(current == null ? null : this.Field(current, fieldName, scope), CultureInfo.CurrentCulture));
                    }
                }
            }

            return value.ToString();
        }

        /// <summary>The rows of the data set (the first one that has data when no name is given).</summary>
        private IList Rows(string dataSetName)
        {
            foreach (XElement dataSet in this.Elements(this.definition.Root, "DataSet"))
            {
                string setName = (string)dataSet.Attribute("Name");
                if (dataSetName != null && !string.Equals(setName, dataSetName, StringComparison.OrdinalIgnoreCase))
                {
                    continue;
                }

                ReportDataSource source = this.dataSources[setName];
                IList rows = source == null ? null : AsList(source.Value);
                if (rows != null && (dataSetName != null || (rows.Count > 0 && setName != "EmptyDataSet")))
                {
                    return rows;
                }
            }

            return new object[0];
        }

        private static IList AsList(object value)
        {
            var table = value as DataTable;
            if (table != null)
            {
                return table.DefaultView;
            }

            var listSource = value as IListSource;
            return listSource != null ? listSource.GetList() : value as IList ?? (value as IEnumerable)?.Cast<object>().ToList();
        }

        /// <summary>The value of a field of a row: the property named by the field's DataField.</summary>
        private object Field(object row, string fieldName, string dataSetName)
        {
            XElement field = this.Elements(this.definition.Root, "Field").FirstOrDefault(f => string.Equals((string)f.Attribute("Name"), fieldName, StringComparison.OrdinalIgnoreCase)
                && (string.IsNullOrEmpty(dataSetName) || string.Equals((string)f.Parent.Parent.Attribute("Name"), dataSetName, StringComparison.OrdinalIgnoreCase)));
            string member = this.Value(field, "DataField") ?? fieldName;
            PropertyDescriptor property = TypeDescriptor.GetProperties(row).Find(member, true);
            return property == null ? "#Error" : property.GetValue(row);
        }

        #endregion

        #region Formats

        private IEnumerable<PlacedText> OnPage(int pageNumber)
        {
            return this.texts.Where(t => t.Page == pageNumber && t.Text.Length > 0);
        }

        /// <summary>The lines of the report: the texts of a page on (nearly) the same height, left to right.</summary>
        private IEnumerable<List<PlacedText>> Lines()
        {
            List<PlacedText> line = null;
            foreach (PlacedText text in this.texts.Where(t => t.Text.Length > 0))
            {
                if (line == null || line[0].Page != text.Page || text.Y - line[0].Y > 1)
                {
                    if (line != null)
                    {
                        yield return line;
                    }

                    line = new List<PlacedText>();
                }

                line.Add(text);
            }

            if (line != null)
            {
                yield return line;
            }
        }

        private byte[] Pdf()
        {
            Encoding latin1 = Encoding.GetEncoding(28591);
            var pdf = new StringBuilder("%PDF-1.4\n");
            var offsets = new List<int>();
            Action<string> add = body =>
            {
                offsets.Add(pdf.Length);
                pdf.Append(offsets.Count).Append(" 0 obj\n").Append(body).Append("\nendobj\n");
            };
            string points = string.Format(CultureInfo.InvariantCulture, "{0:0.##} {1:0.##}", this.page.Width * 72 / 25.4f, this.page.Height * 72 / 25.4f);
            add("<< /Type /Catalog /Pages 2 0 R >>");
            add("<< /Type /Pages /Kids [" + string.Join(" ", Enumerable.Range(0, this.pageCount).Select(p => (5 + 2 * p) + " 0 R")) + "] /Count " + this.pageCount + " >>");
            add("<< /Type /Font /Subtype /Type1 /BaseFont /Helvetica /Encoding /WinAnsiEncoding >>");
            add("<< /Type /Font /Subtype /Type1 /BaseFont /Helvetica-Bold /Encoding /WinAnsiEncoding >>");
            for (int p = 1; p <= this.pageCount; p++)
            {
                var content = new StringBuilder();
                foreach (PlacedText text in this.OnPage(p))
                {
                    // Only the standard Helvetica fonts are referenced and nothing is embedded,
                    // and characters above 255 become '?'. ReportViewer embeds the report's fonts
                    // and keeps any Unicode text.
                    string escaped = new string(text.Text.Select(c => c > 255 ? '?' : c).ToArray()).Replace("\\", "\\\\").Replace("(", "\\(").Replace(")", "\\)");
                    content.AppendFormat(CultureInfo.InvariantCulture, "BT /F{0} {1:0.#} Tf {2:0.##} {3:0.##} Td ({4}) Tj ET\n", text.Bold ? 2 : 1, text.Size, text.X * 72 / 25.4f, (this.page.Height - text.Y) * 72 / 25.4f - text.Size, escaped);
                }

                add("<< /Type /Page /Parent 2 0 R /MediaBox [0 0 " + points + "] /Resources << /Font << /F1 3 0 R /F2 4 0 R >> >> /Contents " + (6 + 2 * (p - 1)) + " 0 R >>");
                add("<< /Length " + latin1.GetByteCount(content.ToString()) + " >>\nstream\n" + content + "endstream");
            }

            int xref = pdf.Length;
            pdf.Append("xref\n0 ").Append(offsets.Count + 1).Append("\n0000000000 65535 f \n");
            offsets.ForEach(o => pdf.Append(o.ToString("D10", CultureInfo.InvariantCulture)).Append(" 00000 n \n"));
            pdf.Append("trailer\n<< /Size ").Append(offsets.Count + 1).Append(" /Root 1 0 R >>\nstartxref\n").Append(xref).Append("\n%%EOF\n");
            return latin1.GetBytes(pdf.ToString());
        }

        /// <summary>A page as an enhanced metafile of GDI records: a font and a text output per text.</summary>
        private byte[] Emf(int pageNumber, int dpi)
        {
            var stream = new MemoryStream();
            var writer = new BinaryWriter(stream);
            Action<int[]> ints = values => Array.ForEach(values, writer.Write);
            int width = (int)(this.page.Width / 25.4f * dpi), height = (int)(this.page.Height / 25.4f * dpi), records = 2;
            ints(new[] { 1, 108, 0, 0, width, height, 0, 0, (int)(this.page.Width * 100), (int)(this.page.Height * 100), 0x464D4520, 0x10000, 0, 0 });
            writer.Write((short)2);
            writer.Write((short)0);
            ints(new[] { 0, 0, 0, width, height, (int)this.page.Width, (int)this.page.Height, 0, 0, 0, (int)(this.page.Width * 1000), (int)(this.page.Height * 1000) });
            foreach (PlacedText text in this.OnPage(pageNumber))
            {
                var font = new byte[92];
                BitConverter.GetBytes(-(int)(text.Size / 72f * dpi)).CopyTo(font, 0);
                BitConverter.GetBytes(text.Bold ? 700 : 400).CopyTo(font, 16);
                Encoding.Unicode.GetBytes("Arial").CopyTo(font, 28);
                ints(new[] { 82, 104, 1 });
                writer.Write(font);
                ints(new[] { 37, 12, 1 });
                int chars = text.Text.Length, stringBytes = (chars * 2 + 3) / 4 * 4;
                int x = (int)(text.X / 25.4f * dpi), y = (int)(text.Y / 25.4f * dpi), right = x + (int)(chars * text.Size * 0.5f / 72f * dpi);
                ints(new[] { 84, 76 + stringBytes + chars * 4, x, y, right, y + (int)(text.Size / 72f * dpi), 1 });
                writer.Write(1f);
                writer.Write(1f);
                ints(new[] { x, y, chars, 76, 0, x, y, right, y + (int)(text.Size / 72f * dpi), 76 + stringBytes });
                var bytes = new byte[stringBytes];
                Encoding.Unicode.GetBytes(text.Text).CopyTo(bytes, 0);
                writer.Write(bytes);
                ints(Enumerable.Repeat((right - x) / Math.Max(1, chars), chars).ToArray());
                ints(new[] { 40, 12, 1 });
                records += 4;
            }

            ints(new[] { 14, 20, 0, 16, 20 });
            byte[] emf = stream.ToArray();
            BitConverter.GetBytes(emf.Length).CopyTo(emf, 48);
            BitConverter.GetBytes(records).CopyTo(emf, 52);
            return emf;
        }

        private byte[] Bitmap(int pageNumber, int dpi, string output)
        {
            using (var bitmap = new Bitmap(Math.Max(1, (int)(this.page.Width / 25.4f * dpi)), Math.Max(1, (int)(this.page.Height / 25.4f * dpi))))
            using (Graphics graphics = Graphics.FromImage(bitmap))
            using (var stream = new MemoryStream())
            {
                bitmap.SetResolution(dpi, dpi);
                graphics.Clear(Color.White);
                graphics.PageUnit = GraphicsUnit.Millimeter;
                foreach (PlacedText text in this.OnPage(pageNumber))
                {
                    using (var font = new Font("Arial", text.Size, text.Bold ? FontStyle.Bold : FontStyle.Regular, GraphicsUnit.Point))
                    {
                        graphics.DrawString(text.Text, font, Brushes.Black, text.X, text.Y);
                    }
                }

                ImageFormat format = output == "PNG" ? ImageFormat.Png : output == "BMP" ? ImageFormat.Bmp : output == "JPEG" ? ImageFormat.Jpeg : output == "GIF" ? ImageFormat.Gif : ImageFormat.Tiff;
                bitmap.Save(stream, format);
                return stream.ToArray();
            }
        }

        private byte[] Word()
        {
            var document = new Aspose.Words.Document();
            Aspose.Words.Body body = document.FirstSection.Body;
            body.RemoveAllChildren();
            foreach (List<PlacedText> line in this.Lines())
            {
                var paragraph = new Aspose.Words.Paragraph(document);
                paragraph.AppendChild(new Aspose.Words.Run(document, string.Join("\t", line.Select(t => t.Text))));
                body.AppendChild(paragraph);
            }

            using (var stream = new MemoryStream())
            {
                document.Save(stream, Aspose.Words.SaveFormat.Docx);
                return stream.ToArray();
            }
        }

        private byte[] Excel()
        {
            var workbook = new Office.Interop.Excel.ApplicationClass().Workbooks.Add(Type.Missing);
            var sheet = (Office.Interop.Excel._Worksheet)workbook.Worksheets[1];
            int rowNumber = 1;
            foreach (List<PlacedText> line in this.Lines())
            {
                for (int c = 0; c < line.Count; c++)
                {
                    ((Office.Interop.Excel.Range)sheet.Cells[rowNumber, c + 1]).Value2 = line[c].Text;
                }

                rowNumber++;
            }

            string file = Path.GetTempFileName();
            try
            {
                workbook.SaveAs(file, Type.Missing, Type.Missing, Type.Missing, Type.Missing, Type.Missing, Office.Interop.Excel.XlSaveAsAccessMode.xlNoChange, Type.Missing, Type.Missing, Type.Missing, Type.Missing, Type.Missing);
                return File.ReadAllBytes(file);
            }
            finally
            {
                File.Delete(file);
            }
        }

        #endregion

        #region Definition

        private IEnumerable<XElement> Elements(XElement parent, string localName)
        {
            return parent == null ? Enumerable.Empty<XElement>() : parent.Descendants().Where(e => e.Name.LocalName == localName);
        }

        private XElement Child(XElement parent, string localName)
        {
            return parent == null ? null : parent.Elements().FirstOrDefault(e => e.Name.LocalName == localName);
        }

        private string Value(XElement parent, string localName)
        {
            XElement child = this.Child(parent, localName);
            return child == null ? null : child.Value;
        }

        /// <summary>A size of the definition ("2.5cm", "20mm", "1in", "10pt") in millimetres.</summary>
        internal static float Millimetres(string size, float fallback)
        {
            Match match = Regex.Match(size ?? string.Empty, @"^\s*(-?[\d.]+)\s*(cm|mm|in|pt|pc)?\s*$");
            float number;
            if (!match.Success || !float.TryParse(match.Groups[1].Value, NumberStyles.Float, CultureInfo.InvariantCulture, out number))
            {
                return fallback;
            }

            switch (match.Groups[2].Value)
            {
                case "cm": return number * 10;
                case "in": return number * 25.4f;
                case "pt": return number * 25.4f / 72;
                case "pc": return number * 25.4f / 6;
                default: return number;
            }
        }

        #endregion
    }
}
