// Stands in for Excel's file writing (the Excel automation library's SaveAs): the workbook model written as, and a
// template read from, an Excel 2003 XML spreadsheet (SpreadsheetML), which Excel and LibreOffice open.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Xml.Linq;

namespace Microsoft.Office.Interop.Excel
{
    /// <summary>Reads and writes Excel 2003 XML spreadsheets.</summary>
    internal static class SpreadsheetXml
    {
        private static readonly XNamespace Ss = "urn:schemas-microsoft-com:office:spreadsheet";

        /// <summary>
        /// Whatever the path's extension, the file written is always an XML spreadsheet, while
        /// Excel's SaveAs writes the format named by its FileFormat argument or the workbook's own,
        /// such as binary .xls or .xlsx. Of the page setup only landscape orientation is kept;
        /// margins, paper size and print areas, which Excel saves, are dropped.
        /// </summary>
        internal static void Save(Workbook workbook, string path)
        {
            var styles = new List<string>();
            var styleElements = new List<XElement> { new XElement(Ss + "Style", new XAttribute(Ss + "ID", "Default"), new XAttribute(Ss + "Name", "Normal")) };
            var root = new XElement(Ss + "Workbook", new XAttribute(XNamespace.Xmlns + "ss", Ss));
            var sheets = new List<XElement>();
            foreach (Worksheet sheet in workbook.Worksheets)
            {
                var table = new XElement(Ss + "Table");
                foreach (KeyValuePair<int, double> width in sheet.ColumnWidths.OrderBy(w => w.Key))
                {
                    table.Add(new XElement(Ss + "Column", new XAttribute(Ss + "Index", width.Key), new XAttribute(Ss + "Width", Number(width.Value * 5.25))));
                }

                foreach (IGrouping<int, KeyValuePair<long, CellData>> row in sheet.CellMap.GroupBy(c => (int)(c.Key >> 16)).OrderBy(g => g.Key))
                {
                    var rowElement = new XElement(Ss + "Row", new XAttribute(Ss + "Index", row.Key));
                    double height;
                    if (sheet.RowHeights.TryGetValue(row.Key, out height))
                    {
                        rowElement.Add(new XAttribute(Ss + "Height", Number(height)));
                    }

                    foreach (KeyValuePair<long, CellData> cell in row.OrderBy(c => c.Key & 0xFFFF))
                    {
                        int column = (int)(cell.Key & 0xFFFF);
                        var cellElement = new XElement(Ss + "Cell", new XAttribute(Ss + "Index", column));
                        Range merged = sheet.MergedAreas.FirstOrDefault(m => m.Row == row.Key && m.Column == column);
                        if (merged != null)
                        {
                            cellElement.Add(new XAttribute(Ss + "MergeAcross", merged.ColumnCount - 1), new XAttribute(Ss + "MergeDown", merged.RowCount - 1));
                        }

                        string style = StyleOf(cell.Value);
                        if (style.Length > 0)
                        {
                            int index = styles.IndexOf(style);
                            if (index < 0)
                            {
                                styles.Add(style);
                                index = styles.Count - 1;
                                styleElements.Add(StyleElement("s" + index, cell.Value));
                            }

                            cellElement.Add(new XAttribute(Ss + "StyleID", "s" + index));
                        }

                        if (cell.Value.Formula != null && cell.Value.Formula.StartsWith("=", StringComparison.Ordinal))
                        {
                            cellElement.Add(new XAttribute(Ss + "Formula", cell.Value.Formula));
                        }

                        object value = cell.Value.Value;
                        if (value != null && !(value is DBNull))
                        {
                            bool number = value is int || value is long || value is short || value is double || value is float || value is decimal || value is byte;
                            string type = value is DateTime ? "DateTime" : value is bool ? "Boolean" : number ? "Number" : "String";
                            string text = value is DateTime ? ((DateTime)value).ToString("yyyy-MM-ddTHH:mm:ss.fff", CultureInfo.InvariantCulture) : value is bool ? ((bool)value ? "1" : "0") : Convert.ToString(value, CultureInfo.InvariantCulture);
                            cellElement.Add(new XElement(Ss + "Data", new XAttribute(Ss + "Type", type), text));
                        }

                        rowElement.Add(cellElement);
                    }

                    table.Add(rowElement);
                }

                var options = new XElement((XNamespace)"urn:schemas-microsoft-com:office:excel" + "WorksheetOptions");
                if (sheet.PageSetup.Orientation == XlPageOrientation.xlLandscape)
                {
                    XNamespace x = "urn:schemas-microsoft-com:office:excel";
                    options.Add(new XElement(x + "PageSetup", new XElement(x + "Layout", new XAttribute(x + "Orientation", "Landscape"))));
                }

                sheets.Add(new XElement(Ss + "Worksheet", new XAttribute(Ss + "Name", sheet.Name), table, options));
            }

            root.Add(new XElement(Ss + "Styles", styleElements));
            root.Add(sheets);
            new XDocument(new XDeclaration("1.0", "utf-8", null), new XProcessingInstruction("mso-application", "progid=\"Excel.Sheet\""), root).Save(path);
        }

        /// <summary>
        /// Only cell values are read back. Styles, formulas, merges, column widths and row heights
        /// in the file are skipped, though Excel keeps all of them when it opens a workbook.
        /// </summary>
        internal static void Load(Workbook workbook, string path)
        {
            XElement root = XDocument.Load(path).Root;
            foreach (XElement sheetElement in root.Elements(Ss + "Worksheet"))
            {
                Worksheet sheet = workbook.Worksheets.AddSheet(null);
                sheet.Name = (string)sheetElement.Attribute(Ss + "Name") ?? sheet.Name;
                int row = 0;
                foreach (XElement rowElement in sheetElement.Descendants(Ss + "Row"))
                {
                    row = (int?)rowElement.Attribute(Ss + "Index") ?? row + 1;
                    int column = 0;
                    foreach (XElement cellElement in rowElement.Elements(Ss + "Cell"))
                    {
                        column = (int?)cellElement.Attribute(Ss + "Index") ?? column + 1;
                        XElement data = cellElement.Element(Ss + "Data");
                        if (data != null)
                        {
                            string type = (string)data.Attribute(Ss + "Type");
                            double number;
                            // Data typed DateTime or Boolean comes back as its text, for example
                            // "1" for true, where Excel gives a date or a Boolean value. Only
                            // Number cells whose text parses are turned into doubles.
                            sheet.Cell(row, column, true).Value = type == "Number" && double.TryParse(data.Value, NumberStyles.Float, CultureInfo.InvariantCulture, out number) ? (object)number : data.Value;
                        }
                    }
                }
            }

            if (workbook.Worksheets.Count == 0)
            {
                workbook.Worksheets.AddSheet(null);
            }
        }

        private static string StyleOf(CellData cell)
        {
            var parts = new List<string>
            {
                cell.NumberFormat,
                Convert.ToString(cell.HorizontalAlignment, CultureInfo.InvariantCulture),
                Convert.ToString(cell.VerticalAlignment, CultureInfo.InvariantCulture),
                cell.WrapText ? "w" : string.Empty,
                Convert.ToString(cell.Font.Bold, CultureInfo.InvariantCulture),
                Convert.ToString(cell.Font.Italic, CultureInfo.InvariantCulture),
                Convert.ToString(cell.Font.Underline, CultureInfo.InvariantCulture),
                Convert.ToString(cell.Font.Strikethrough, CultureInfo.InvariantCulture),
                Convert.ToString(cell.Font.Name, CultureInfo.InvariantCulture),
                Convert.ToString(cell.Font.Size, CultureInfo.InvariantCulture),
                Convert.ToString(cell.Font.Color, CultureInfo.InvariantCulture),
                Convert.ToString(cell.Interior.Color, CultureInfo.InvariantCulture),
                string.Join(",", cell.Borders.OrderBy(b => b.Key).Select(b => b.Key + ":" + b.Value.LineStyle + ":" + b.Value.Weight))
            };
            return parts.All(string.IsNullOrEmpty) ? string.Empty : string.Join("|", parts);
        }

        private static XElement StyleElement(string id, CellData cell)
        {
            var style = new XElement(Ss + "Style", new XAttribute(Ss + "ID", id));
            string horizontal = Alignment(cell.HorizontalAlignment);
            string vertical = Alignment(cell.VerticalAlignment);
            if (horizontal != null || vertical != null || cell.WrapText || cell.Orientation != 0)
            {
                style.Add(new XElement(Ss + "Alignment", horizontal == null ? null : new XAttribute(Ss + "Horizontal", horizontal), vertical == null ? null : new XAttribute(Ss + "Vertical", vertical), cell.WrapText ? new XAttribute(Ss + "WrapText", "1") : null, cell.Orientation != 0 ? new XAttribute(Ss + "Rotate", cell.Orientation) : null));
            }

            if (cell.Borders.Count > 0)
            {
                var borders = new XElement(Ss + "Borders");
                foreach (KeyValuePair<XlBordersIndex, Border> border in cell.Borders)
                {
                    // Every line style but double is written as Continuous, so dashed and dotted
                    // borders come out solid, unlike Excel, which saves each line style as it is.
                    if (border.Value.LineStyle == null || Convert.ToInt32(border.Value.LineStyle, CultureInfo.InvariantCulture) == (int)XlLineStyle.xlLineStyleNone)
                    {
                        continue;
                    }

                    string position = border.Key == XlBordersIndex.xlEdgeLeft ? "Left" : border.Key == XlBordersIndex.xlEdgeTop ? "Top" : border.Key == XlBordersIndex.xlEdgeBottom ? "Bottom" : "Right";
                    int weight = border.Value.Weight == null ? 1 : Convert.ToInt32(border.Value.Weight, CultureInfo.InvariantCulture) == (int)XlBorderWeight.xlThick ? 3 : Convert.ToInt32(border.Value.Weight, CultureInfo.InvariantCulture) == (int)XlBorderWeight.xlMedium ? 2 : 1;
                    bool isDouble = Convert.ToInt32(border.Value.LineStyle, CultureInfo.InvariantCulture) == (int)XlLineStyle.xlDouble;
                    borders.Add(new XElement(Ss + "Border", new XAttribute(Ss + "Position", position), new XAttribute(Ss + "LineStyle", isDouble ? "Double" : "Continuous"), new XAttribute(Ss + "Weight", isDouble ? 3 : weight)));
                }

                style.Add(borders);
            }

            Font font = cell.Font;
            var fontElement = new XElement(Ss + "Font");
            if (font.Name != null)
            {
                fontElement.Add(new XAttribute(Ss + "FontName", font.Name));
            }

            if (font.Size != null)
            {
                fontElement.Add(new XAttribute(Ss + "Size", Number(Convert.ToDouble(font.Size, CultureInfo.InvariantCulture))));
            }

            if (IsTrue(font.Bold))
            {
                fontElement.Add(new XAttribute(Ss + "Bold", "1"));
            }

            if (IsTrue(font.Italic))
            {
                fontElement.Add(new XAttribute(Ss + "Italic", "1"));
            }

            if (font.Underline != null && Convert.ToInt32(font.Underline, CultureInfo.InvariantCulture) > 0 && !(font.Underline is bool && !(bool)font.Underline))
            {
                fontElement.Add(new XAttribute(Ss + "Underline", "Single"));
            }

            if (IsTrue(font.Strikethrough))
            {
                fontElement.Add(new XAttribute(Ss + "StrikeThrough", "1"));
            }

            if (font.Color != null)
            {
                fontElement.Add(new XAttribute(Ss + "Color", Html(font.Color)));
            }

            style.Add(fontElement);
            if (cell.Interior.Color != null)
            {
                style.Add(new XElement(Ss + "Interior", new XAttribute(Ss + "Color", Html(cell.Interior.Color)), new XAttribute(Ss + "Pattern", "Solid")));
            }

            if (!string.IsNullOrEmpty(cell.NumberFormat))
            {
                style.Add(new XElement(Ss + "NumberFormat", new XAttribute(Ss + "Format", cell.NumberFormat)));
            }

            return style;
        }

        private static bool IsTrue(object value)
        {
            return value != null && Convert.ToBoolean(value, CultureInfo.InvariantCulture);
        }

        private static string Alignment(object value)
        {
            if (value == null)
            {
                return null;
            }

            int code = Convert.ToInt32(value, CultureInfo.InvariantCulture);
            switch (code)
            {
                case -4108:
                    return "Center";
                case -4131:
                    return "Left";
                case -4152:
                    return "Right";
                case -4160:
                    return "Top";
                case -4107:
                    return "Bottom";
                default:
                    return null;
            }
        }

        private static string Html(object bgr)
        {
            int value = Convert.ToInt32(bgr, CultureInfo.InvariantCulture);
            return string.Format(CultureInfo.InvariantCulture, "#{0:X2}{1:X2}{2:X2}", value & 0xFF, (value >> 8) & 0xFF, (value >> 16) & 0xFF);
        }

        private static string Number(double value)
        {
            return value.ToString("0.##", CultureInfo.InvariantCulture);
        }
    }
}
