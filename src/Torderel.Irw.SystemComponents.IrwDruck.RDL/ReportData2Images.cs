/*
 * Turns a list of report rows into rendered page images. Each row is read either as an XElement or
 * through property descriptors, with field names built from a base name and a column index. A row
 * becomes a horizontal line of up to ten width-wrapped cell blocks, or a fixed-height blank line.
 * Lines are stacked vertically, with page breaks when the report part grows and repeat wrappers
 * for tablix headers and footers. A paginating renderer then lays out the stack and draws it onto
 * an EMF device, whose byte arrays are collected and can be numbered as Image4Loader items.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Drawing.Imaging;
using System.Drawing;
using System.ComponentModel;
using System.Xml.Linq;
using Torderel.Framework.Diagnostics;
using Torderel.Irw.SystemComponents.IrwDruck.RDL.Controls;
using Torderel.Irw.SystemComponents.IrwDruck.RDL.Renderer;
using Torderel.Irw.SystemComponents.Reports.Kernel;
#pragma warning disable 1591

namespace Torderel.Irw.SystemComponents.IrwDruck.RDL
{
    public class ReportData2Images
    {
        /// <summary>
        /// The argument is used as an IEnumerable; a fresh instance builds the node tree and
        /// renders it.
        /// </summary>
        public static IEnumerable<byte[]> GetImages(object oliste, SizeF size)
        {
            var liste = oliste as IEnumerable;
            var a = new ReportData2Images();
            return a.GetIImages(liste, size);
        }


        /// <summary>
        /// Switch between XML outputs from IrwBasis and Reports
        /// </summary>
        /// <param name="zeile"></param>
        /// <param name="column"></param>
        /// <param name="value"></param>
        /// <param name="pdc"></param>
        /// <returns></returns>
        private static string GetValue(object zeile, int column, string value, PropertyDescriptorCollection pdc)
        {
            XElement xelementZeile = zeile as XElement;
            // The field name is the base name plus the column, so "ColumnValue" with column 3
            // reads "ColumnValue3". A negative column uses the base name alone, which is how row
            // fields such as "RowType" are read.
            string spName = column < 0 ? value : value + column;
            if (value == "ColumnContent" && column == 0)
            {
                // "FirstColumnContent" aus XML == "ColumnContent" bzw "Caption" in Dataset

                spName = "Caption";
            }
            // For XML rows the result is the child element's text, or "" when there is no such
            // element.
            if (xelementZeile != null)
            {
                // For XML-Data created by IrwBasis 
                XElement xelementResult = xelementZeile.Element(spName);
                if (xelementResult == null)
                {
                    return "";
                }
                else
                {
                    return xelementResult.Value;
                }
            }
            else
            {
                // For DataSets (JSON) created by Reports

                Guard.ArgumentNotNull(pdc, "pdc");
                // A name with no property descriptor yields "". Any exception while reading yields
                // "" as well, including a null value whose ToString call throws.
                PropertyDescriptor pd = pdc[spName];
                if (pd == null)
                {
                    return "";
                }
                try
                {
                    string s = pd.GetValue(zeile).ToString();
                    return s;
                }
                catch
                {
                    return "";
                }
            }
        }

        /// <summary>
        /// Uses the same naming as GetValue but only reports presence. An XML row needs the
        /// element; a descriptor row needs the descriptor and a string value, so a null or
        /// non-string value counts as missing.
        /// </summary>
        private static bool Exists(object zeile, int column, string value, PropertyDescriptorCollection pdc)
        {
            XElement xelementZeile = zeile as XElement;
            string spName = column < 0 ? value : value + column;
            if (value == "ColumnContent" && column == 0)
            {
                // "FirstColumnContent" aus XML == "ColumnContent" bzw "Caption" in Dataset

                spName = "Caption";
            }
            if (xelementZeile != null)
            {
                // For XML-Data created by IrwBasis 

                XElement xelementResult = xelementZeile.Element(spName);
                if (xelementResult == null)
                    return false;
            }
            else
            {
                // For DataSets (JSON) created by Reports
                Guard.ArgumentNotNull(pdc, "pdc");
                PropertyDescriptor pd = pdc[spName];
                if (pd == null)
                    return false;
                try
                {
                    string s = pd.GetValue(zeile) as string;
                    return s != null;
                }
                catch
                {
                    return false;
                }
            } return true;
        }

        private IEnumerable<byte[]> GetIImages(IEnumerable liste, SizeF size)
        {
            IEnumerable<byte[]> result;
            using (new TimerHelper("GetImages"))
            {
                RendererVertical rows = BuildRendererObjects(liste);
                result = Render2Images(size, rows);
            }
            return result;
        }

        private RendererVertical BuildRendererObjects(IEnumerable liste)
        {
            var rows = new RendererVertical();
            
            var rdlliste = liste as RDLBinding;
            var liste2 = liste as ITypedList;
            PropertyDescriptorCollection pdc2 = null;
            // Part numbers start at 1, so rows of part 1, or rows without a number, never get a
            // page break before them.
            int reportpart = 1;

            using (new TimerHelper("GetImages QueyRefsys"))
            {
                foreach (object zeile in liste)
                {
                    // Descriptors are fetched again for every row, with RDLBinding taking
                    // precedence over ITypedList. When the list is neither, pdc2 stays null; XML
                    // rows do not use it.
                    if (rdlliste != null)
                    {
                        pdc2 = rdlliste.PropertyDescriptors;
                    }
                    else if (liste2 != null)
                    {
                        pdc2 = liste2.GetItemProperties(new PropertyDescriptor[0]);
                    }
                    
                    var blocktype = GetValue(zeile, -1, "RowBlockType", pdc2); //Title,Content,TablixHeader,TablixFooter
                    var rowtype = GetValue(zeile, -1, "RowType", pdc2);
                    // A missing row type defaults to "Text", so only an explicit "Leerzeile" takes
                    // the blank-line branch.
                    if (String.IsNullOrWhiteSpace(rowtype))
                        rowtype = "Text";
                    var rowreportpart = GetValue(zeile, -1, "RowReportPart", pdc2);
                    int irowreportpart = -1;
                    // An empty or unparsable part value leaves irowreportpart at 0, which never
                    // exceeds reportpart.
                    int.TryParse(rowreportpart, out irowreportpart);

                    // A page break goes in before the first row of a higher part: for parts 1, 1,
                    // 2, 2, 3, breaks come before the third and fifth rows. reportpart only moves
                    // upward.
                    if (reportpart < irowreportpart)
                    {
                        rows.Add(new RendererPageBreak());
                        reportpart = irowreportpart;
                    }

                    var row = new RendererHorizontal();
                    if (rowtype == "Leerzeile")
                    {
                        row.Add(new RendererFixedSize(new RendererHorizontal()) { FixedSize = new SizeF(0, 18) }); // Leerzeile wird mit 18 Unit gerendert, theoretisch nur bei HtmlText sinnvoll, aber auch allgemein
                    }
                    else
                    {
                        // Columns 0 to 9 are probed. Columns where CreateBlock finds no fields
                        // return null and are left out of the row.
                        for (int column = 0; column < 10; column++)
                        {
                            Cell c = new Cell(zeile, column, pdc2);
                            var block = CreateBlock(c);
                            if (block != null)
                            {
                                row.Add(block);
                            }
                        }
                    }
                    // Rows with any other block type, such as "Title" or an empty one, are built
                    // but never added to the output.
                    if (blocktype == "TablixHeader")
                    {
                        // Reports - Command for repeating Header
                        rows.Add(new RendererRepeat(row, RepeatType.PageStart));
                    }
                    else if (blocktype == "TablixFooter")
                    {
                        // Reports - Command for repeating Footer
                        rows.Add(new RendererRepeat(row, RepeatType.PageEnd));
                    }
                    else if (blocktype == "Content")
                    {
                        rows.Add(row);
                    }
                }
            }
            return rows;
        }

        private static IEnumerable<byte[]> Render2Images(SizeF size, RendererVertical rows)
        {
            IEnumerable<byte[]> result;
            using (new TimerHelper("GetImages Rendering"))
            {

                List<byte[]> streams = new List<byte[]>();
                // The 1x1 bitmap only supplies a Graphics for the EMF device. Each byte array the
                // device passes to BytesTo is appended to streams in order.
                var img = new Bitmap(1, 1);
                RendererDeviceEMF ri = new RendererDeviceEMF(Graphics.FromImage(img));
                ri.BytesTo = (bs => { streams.Add(bs); });
                using (var renderer = new Renderer.Renderer(ri))
                {
                    renderer.Paginate = true;
                    renderer.RendererDevice.DrawStyleDisabled = false;
                    // The page size arrives in millimetres and is converted to display units
                    // before pagination.
                    renderer.PageSize = new SizeF(renderer.ConvertUnits(size.Width, GraphicsUnit.Millimeter, GraphicsUnit.Display),
                                                  renderer.ConvertUnits(size.Height, GraphicsUnit.Millimeter, GraphicsUnit.Display));
                    // Between Begin and End, Invalidate clears earlier sizes, Prepare measures the
                    // tree, and Draw renders it, both against the same page size.
                    renderer.Begin();
                    rows.Invalidate();
                    var ps = renderer.PageSize;
                    renderer.Prepare(rows, new PointF(), ps);
                    renderer.Draw(rows, new PointF(), ps);
                    renderer.End();
                }
                result = streams;
            }
            return result;
        }

        /// <summary>
        /// A cell with none of its three fields yields null. Empty content becomes an empty
        /// horizontal block, and every block is then wrapped in a width node.
        /// </summary>
        private RendererObject CreateBlock(Cell cell)
        {
            RendererObject block = null;
            if (cell == null)
                return null;
            if (!cell.Exists)
                return null;
            string content = cell.Content;
            if (String.IsNullOrEmpty(content))
            {
                block = new RendererHorizontal();
            }
            else
            {
                // Only column 0 is checked for several divs. With at least two opening div tags,
                // each div becomes its own text object inside one horizontal block.
                if (cell.Column == 0)
                {
                    content.Split(new[] { "<div", "</div" }, StringSplitOptions.None);
                    var tokens = TagSoupHTMLParser.TokenizerHTML(content);
                    if (tokens.Where(t => t.IsStartingHTMLTag && t.Elementname == "div").Count() >= 2)
                    {
                        string div = String.Empty;
                        // The buffer collects tags from an opening div through its closing tag,
                        // and each closing tag turns the buffer into a text object. Tokens between
                        // divs are also appended but are discarded when the next opening div
                        // clears the buffer.
                        foreach (var token in tokens)
                        {
                            if (token.Elementname == "div")
                            {
                                if (token.IsStartingHTMLTag)
                                    div = String.Empty;
                                div += token.HTMLTag;
                                if (token.IsClosingHTMLTag)
                                {
                                    if (block == null)
                                        block = new RendererHorizontal();
                                    var ro = CreateTextRendererObject(div);
                                    if (ro != null)
                                        ((RendererHorizontal)block).Add(ro);
                                }
                            }
                            else div += token.HTMLTag;
                        }
                    }
                }
                // When no closing div produced a block, the whole content is parsed as one text
                // object.
                if (block == null)
                    block = CreateTextRendererObject(content);
            }
            // A width ending in "%" becomes a percent size; otherwise it becomes a fixed size of
            // three times the number, so "25%" gives 25 percent and "40" gives 120. An unparsable
            // width gives 0, and parsing uses the current culture.
            string cw = cell.CellWidth.Trim();
            {
                var percent = cw.EndsWith("%");
                if (percent)
                    cw = cw.Replace("%", "");
                float width = 0;
                float.TryParse(cw, out width);
                if (percent)
                    return new RendererPercentSize(block) { PercentSize = new SizeF(width, 0) };
                return new RendererFixedSize(block) { FixedSize = new SizeF(width * 3, 0) };
            }
        }

        /// <summary>
        /// Parses the HTML into a text buffer and lets a Buffer2RendererObject build a node tree
        /// from it; the tree's root is the result.
        /// </summary>
        private static RendererObject CreateTextRendererObject(string html)
        {
            RendererObject result;
            TexteditBuffer texteditBuffer = TexteditBufferHtmlTagSoup.Create(html);
            var b2ro = new Buffer2RendererObject();
            texteditBuffer.Parse(b2ro);
            result = b2ro.RootObject;
            return result;
        }

        /// <summary>
        /// Reads one column of one row on demand: every property calls GetValue or Exists on the
        /// row again instead of caching.
        /// </summary>
        private class Cell
        {
            private readonly object m_Zeile;
            private readonly int m_Column;
            private readonly PropertyDescriptorCollection m_PDC;

            internal Cell(object zeile, int column, PropertyDescriptorCollection pdc)
            {
                m_Zeile = zeile;
                m_Column = column;
                m_PDC = pdc;
            }

            public string Content
            {
                get
                {
                    // Entities are decoded first, so content that decodes to only whitespace falls
                    // back to ColumnValue.
                    string content = GetValue(m_Zeile, m_Column, "ColumnContent", m_PDC);
                    content = System.Net.WebUtility.HtmlDecode(content);
                    if (String.IsNullOrWhiteSpace(content))
                        return Value;
                    return content;
                }
            }


            public string CellWidth
            {
                get
                {
                    return GetValue(m_Zeile, m_Column, "ColumnCellWidth", m_PDC);
                }
            }

            public string Value
            {
                get
                {
                    return GetValue(m_Zeile, m_Column, "ColumnValue", m_PDC);
                }
            }



            /// <summary>
            /// A cell exists when any of its value, width or content fields is present.
            /// </summary>
            public bool Exists
            {
                get
                {
                    return Exists(m_Zeile, m_Column, "ColumnValue", m_PDC) ||
                            Exists(m_Zeile, m_Column, "ColumnCellWidth", m_PDC) ||
                            Exists(m_Zeile, m_Column, "ColumnContent", m_PDC);
                }
            }

            public int Column
            {
                get
                {
                    return m_Column;
                }
            }
        }


        public static IEnumerable<Image4Loader> GetDataSource(object datasource, SizeF size)
        {
            // nr starts at -1, so the pre-increment gives the first image the number 0 and the
            // label "0". Numbering happens as the sequence is enumerated.
            int nr = -1;
            IEnumerable<byte[]> imageBytes = ReportData2Images.GetImages(datasource, size);

            var imageCollection =
            imageBytes.Select(img => new Image4Loader
                                    {
                                        Nr = ++nr,
                                        Bezeichnung = nr.ToString(),
                                        Image = img
                                    });
            return imageCollection;
        }
    }
}
