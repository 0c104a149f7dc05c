// Stands in for Aspose.Words.Layout (the Aspose document library's page layout): lays a document out into pages
// of columns, table rows and cells, lines and spans, measured with GDI+, and lets a caller walk that layout tree.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using Aspose.Words.Drawing;
using Aspose.Words.Fields;
using Aspose.Words.Tables;

namespace Aspose.Words.Layout
{
    /// <summary>The kinds of layout entities.</summary>
    [Flags]
    public enum LayoutEntityType
    {
        None = 0,
        Page = 1,
        Column = 2,
        Row = 8,
        Cell = 16,
        Line = 32,
        Span = 64,
        /// <summary>
        /// The layout built in this stub never creates Footnote, Endnote, TextBox, Comment or
        /// NoteSeparator entities, while Aspose also lays out notes, text boxes and comments as
        /// entities of these types.
        /// </summary>
        Footnote = 256,
        Endnote = 512,
        HeaderFooter = 1024,
        TextBox = 2048,
        Comment = 4096,
        NoteSeparator = 8192
    }

    /// <summary>One entity of the layout: a page, column, row, cell, line or span, with its place on the page in points.</summary>
    internal sealed class LayoutEntity
    {
        internal readonly List<LayoutEntity> Children = new List<LayoutEntity>();

        internal LayoutEntity(LayoutEntityType type, string kind, LayoutEntity parent, int pageIndex)
        {
            this.Type = type;
            this.Kind = kind;
            this.Parent = parent;
            this.PageIndex = pageIndex;
            if (parent != null)
            {
                parent.Children.Add(this);
            }
        }

        internal LayoutEntityType Type { get; private set; }

        internal string Kind { get; private set; }

        internal LayoutEntity Parent { get; private set; }

        internal int PageIndex { get; private set; }

        internal string Text { get; set; }

        internal RectangleF Rectangle { get; set; }

        internal Node Node { get; set; }

        internal PageSetup PageSetup { get; set; }

        internal Font Font { get; set; }
    }

    /// <summary>The pages of a laid out document.</summary>
    internal sealed class DocumentLayout
    {
        private static readonly Graphics Measure = Graphics.FromImage(new Bitmap(1, 1));

        internal readonly List<LayoutEntity> Pages = new List<LayoutEntity>();

        private LayoutEntity page;
        private LayoutEntity column;
        private PageSetup pageSetup;
        private Section section;
        private float y;

        static DocumentLayout()
        {
            Measure.PageUnit = GraphicsUnit.Point;
        }

        internal static DocumentLayout Build(Document document)
        {
            var layout = new DocumentLayout();
            // Every section starts a new page here, whatever its section start, and each page gets
            // a single column no matter what text columns its PageSetup sets. Aspose runs
            // continuous sections on and lays out multiple text columns.
            foreach (Section section in document.Sections)
            {
                layout.section = section;
                layout.pageSetup = section.PageSetup;
                layout.NewPage();
                layout.LayStory(section.Body, (float)section.PageSetup.LeftMargin, (float)(section.PageSetup.PageWidth - section.PageSetup.LeftMargin - section.PageSetup.RightMargin), true);
            }

            if (layout.Pages.Count == 0)
            {
                layout.pageSetup = new PageSetup();
                layout.NewPage();
            }

            return layout;
        }

        private float Bottom
        {
            get { return (float)(this.pageSetup.PageHeight - this.pageSetup.BottomMargin); }
        }

        private void NewPage()
        {
            int index = this.Pages.Count + 1;
            this.page = new LayoutEntity(LayoutEntityType.Page, "PAGE", null, index)
            {
                PageSetup = this.pageSetup,
                Rectangle = new RectangleF(0, 0, (float)this.pageSetup.PageWidth, (float)this.pageSetup.PageHeight),
                Node = this.section
            };
            this.Pages.Add(this.page);
            this.column = new LayoutEntity(LayoutEntityType.Column, "COLUMN", this.page, index)
            {
                Rectangle = new RectangleF((float)this.pageSetup.LeftMargin, (float)this.pageSetup.TopMargin, (float)(this.pageSetup.PageWidth - this.pageSetup.LeftMargin - this.pageSetup.RightMargin), (float)(this.pageSetup.PageHeight - this.pageSetup.TopMargin - this.pageSetup.BottomMargin)),
                Node = this.section == null ? null : this.section.Body
            };
            this.y = (float)this.pageSetup.TopMargin;
            if (this.section != null)
            {
                this.LayHeaderFooter(index);
            }
        }

        private void LayHeaderFooter(int index)
        {
            bool first = index == 1 || this.Pages.Count(p => p.PageSetup == this.pageSetup) == 1;
            bool even = index % 2 == 0;
            foreach (bool header in new[] { true, false })
            {
                HeaderFooterType type = header
                    ? (first && this.pageSetup.DifferentFirstPageHeaderFooter ? HeaderFooterType.HeaderFirst : even && this.pageSetup.OddAndEvenPagesHeaderFooter ? HeaderFooterType.HeaderEven : HeaderFooterType.HeaderPrimary)
                    : (first && this.pageSetup.DifferentFirstPageHeaderFooter ? HeaderFooterType.FooterFirst : even && this.pageSetup.OddAndEvenPagesHeaderFooter ? HeaderFooterType.FooterEven : HeaderFooterType.FooterPrimary);
                HeaderFooter story = this.section.HeadersFooters[type];
                if (story == null)
                {
                    continue;
                }

                string kind = (type == HeaderFooterType.HeaderFirst || type == HeaderFooterType.FooterFirst ? "FIRST" : type == HeaderFooterType.HeaderEven || type == HeaderFooterType.FooterEven ? "EVEN" : "PRIMARY") + (header ? "HEADER" : "FOOTER");
                var entity = new LayoutEntity(LayoutEntityType.HeaderFooter, kind, this.page, index) { Node = story };
                float left = (float)this.pageSetup.LeftMargin;
                float width = (float)(this.pageSetup.PageWidth - this.pageSetup.LeftMargin - this.pageSetup.RightMargin);
                float height = MeasureStory(story, width);
                float top = header ? (float)this.pageSetup.HeaderDistance : (float)(this.pageSetup.PageHeight - this.pageSetup.FooterDistance) - height;
                entity.Rectangle = new RectangleF(left, top, width, height);
                float cursor = top;
                foreach (Node child in story.Children)
                {
                    cursor = this.LayBlock(child, entity, left, width, cursor, false);
                }
            }
        }

        private static float MeasureStory(CompositeNode story, float width)
        {
            var scratch = new DocumentLayout { pageSetup = new PageSetup { PageHeight = 1e6 } };
            var root = new LayoutEntity(LayoutEntityType.Column, "COLUMN", null, 1);
            float cursor = 0;
            foreach (Node child in story.Children)
            {
                cursor = scratch.LayBlock(child, root, 0, width, cursor, false);
            }

            return cursor;
        }

        private void LayStory(CompositeNode story, float left, float width, bool breakPages)
        {
            foreach (Node child in story.Children)
            {
                this.y = this.LayBlock(child, this.column, left, width, this.y, breakPages);
            }
        }

        /// <summary>Lays out a paragraph or table below <paramref name="top" /> in <paramref name="container" />; returns the new bottom.</summary>
        private float LayBlock(Node block, LayoutEntity container, float left, float width, float top, bool breakPages)
        {
            var paragraph = block as Paragraph;
            if (paragraph != null)
            {
                return this.LayParagraph(paragraph, container, left, width, top, breakPages);
            }

            var table = block as Table;
            if (table != null)
            {
                return this.LayTable(table, container, left, width, top, breakPages);
            }

            var sdt = block as CompositeNode;
            if (sdt != null)
            {
                foreach (Node child in sdt.Children)
                {
                    top = this.LayBlock(child, container, left, width, top, breakPages);
                }
            }

            return top;
        }

        private float LayTable(Table table, LayoutEntity container, float left, float width, float top, bool breakPages)
        {
            foreach (Row row in table.Rows)
            {
                List<Cell> cells = row.Cells.Cast<Cell>().ToList();
                float[] widths = CellWidths(cells, width);
                var scratch = new LayoutEntity(LayoutEntityType.Row, "ROW", null, 0);
                float height = (float)row.RowFormat.Height;
                float x = left;
                for (int i = 0; i < cells.Count; i++)
                {
                    var cellEntity = new LayoutEntity(LayoutEntityType.Cell, "CELL", scratch, 0);
                    float cellBottom = top;
                    foreach (Node child in cells[i].Children)
                    {
                        cellBottom = this.LayBlock(child, cellEntity, x, widths[i], cellBottom, false);
                    }

                    height = row.RowFormat.HeightRule == HeightRule.Exactly ? (float)row.RowFormat.Height : Math.Max(height, cellBottom - top);
                    x += widths[i];
                }

                // A row that does not fit moves whole to the next page and is never split across
                // pages, whereas Aspose can break a row across pages.
                if (breakPages && top + height > this.Bottom && top > this.pageSetup.TopMargin + 0.5f)
                {
                    this.NewPage();
                    container = this.column;
                    top = this.y;
                }

                var rowEntity = new LayoutEntity(LayoutEntityType.Row, "ROW", container, this.page == null ? 1 : this.page.PageIndex)
                {
                    Node = row,
                    Rectangle = new RectangleF(left, top, widths.Sum(), height)
                };
                x = left;
                for (int i = 0; i < cells.Count; i++)
                {
                    var cellEntity = new LayoutEntity(LayoutEntityType.Cell, "CELL", rowEntity, rowEntity.PageIndex)
                    {
                        Node = cells[i],
                        Rectangle = new RectangleF(x, top, widths[i], height)
                    };
                    float cellBottom = top;
                    foreach (Node child in cells[i].Children)
                    {
                        cellBottom = this.LayBlock(child, cellEntity, x, widths[i], cellBottom, false);
                    }

                    x += widths[i];
                }

                top += height;
            }

            return top;
        }

        private static float[] CellWidths(List<Cell> cells, float width)
        {
            float fixedWidth = cells.Sum(c => (float)Math.Max(c.CellFormat.Width, c.CellFormat.PreferredWidth.Value));
            int automatic = cells.Count(c => Math.Max(c.CellFormat.Width, c.CellFormat.PreferredWidth.Value) <= 0);
            float rest = automatic == 0 ? 0 : Math.Max(0, width - fixedWidth) / automatic;
            return cells.Select(c => Math.Max(c.CellFormat.Width, c.CellFormat.PreferredWidth.Value) > 0 ? (float)Math.Max(c.CellFormat.Width, c.CellFormat.PreferredWidth.Value) : rest).ToArray();
        }

        private float LayParagraph(Paragraph paragraph, LayoutEntity container, float left, float width, float top, bool breakPages)
        {
            ParagraphFormat format = paragraph.ParagraphFormat;
            top += (float)format.SpaceBefore;
            float lineLeft = left + (float)format.LeftIndent;
            float lineWidth = Math.Max(1, width - (float)format.LeftIndent - (float)format.RightIndent);
            var pending = new List<LayoutEntity>();
            float x = 0;
            float lineHeight = 0;
            var line = new LayoutEntity(LayoutEntityType.Line, "LINE", null, 0) { Node = paragraph };

            Action<bool> finishLine = last =>
            {
                if (lineHeight <= 0)
                {
                    lineHeight = (float)paragraph.ParagraphBreakFont.LineSpacing;
                }

                if (format.LineSpacingRule == LineSpacingRule.Multiple)
                {
                    lineHeight *= (float)(format.LineSpacing / 12.0);
                }
                else if (format.LineSpacingRule == LineSpacingRule.Exactly)
                {
                    lineHeight = (float)format.LineSpacing;
                }
                else
                {
                    lineHeight = Math.Max(lineHeight, (float)format.LineSpacing);
                }

                // Lines move to a new page only when they overflow the bottom margin.
                // Keep-with-next, keep-together and widow and orphan control are ignored here,
                // though Aspose honours them.
                if (breakPages && top + lineHeight > this.Bottom && top > this.pageSetup.TopMargin + 0.5f)
                {
                    this.NewPage();
                    container = this.column;
                    top = this.y;
                }

                float shift = format.Alignment == ParagraphAlignment.Center ? (lineWidth - x) / 2 : format.Alignment == ParagraphAlignment.Right ? lineWidth - x : 0;
                int pageIndex = this.page == null ? 1 : this.page.PageIndex;
                var placed = new LayoutEntity(LayoutEntityType.Line, "LINE", container, pageIndex) { Node = paragraph, Rectangle = new RectangleF(lineLeft, top, lineWidth, lineHeight) };
                foreach (LayoutEntity span in pending)
                {
                    var copy = new LayoutEntity(LayoutEntityType.Span, span.Kind, placed, pageIndex) { Node = span.Node, Text = span.Text, Font = span.Font };
                    RectangleF r = span.Rectangle;
                    copy.Rectangle = new RectangleF(lineLeft + shift + r.X, top + lineHeight - r.Height, r.Width, r.Height);
                }

                if (last)
                {
                    new LayoutEntity(LayoutEntityType.Span, "PARAGRAPH", placed, pageIndex) { Node = paragraph, Text = "\u00b6", Rectangle = new RectangleF(lineLeft + shift + x, top, 0, lineHeight) };
                }

                top += lineHeight;
                pending.Clear();
                x = 0;
                lineHeight = 0;
            };

            foreach (Node node in Inline(paragraph))
            {
                var run = node as Run;
                if (run == null)
                {
                    string kind;
                    float w = 0;
                    float h = 0;
                    // A shape that is not inline gets zero size and stays in the line flow here,
                    // whereas Aspose places floating shapes apart from the text lines.
                    var shape = node as Shape;
                    if (shape != null)
                    {
                        kind = "SHAPE";
                        if (shape.WrapType == WrapType.Inline)
                        {
                            w = (float)shape.Width;
                            h = (float)shape.Height;
                        }
                    }
                    else
                    {
                        kind = node.NodeType.ToString().ToUpperInvariant();
                    }

                    if (x + w > lineWidth && pending.Count > 0)
                    {
                        finishLine(false);
                    }

                    pending.Add(new LayoutEntity(LayoutEntityType.Span, kind, null, 0) { Node = node, Rectangle = new RectangleF(x, 0, w, h) });
                    x += w;
                    lineHeight = Math.Max(lineHeight, h);
                    continue;
                }

                float height = (float)run.Font.LineSpacing;
                using (System.Drawing.Font font = run.Font.ToGdiFont())
                {
                    foreach (string piece in Pieces(run.Text))
                    {
                        if (piece == "\v" || piece == "\f")
                        {
                            lineHeight = Math.Max(lineHeight, height);
                            finishLine(false);
                            if (piece == "\f" && breakPages)
                            {
                                this.NewPage();
                                container = this.column;
                                top = this.y;
                            }

                            continue;
                        }

                        // Widths come from GDI+ string measuring, not from Aspose's own font
                        // metrics, so line breaks and rectangles may differ from what Aspose
                        // reports.
                        float w = piece == "\t" ? TabWidth(paragraph, x) : Measure.MeasureString(piece, font, PointF.Empty, StringFormat.GenericTypographic).Width;
                        if (x + w > lineWidth && pending.Count > 0 && !string.IsNullOrWhiteSpace(piece))
                        {
                            finishLine(false);
                        }

                        string kind = piece == "\t" ? "TAB" : string.IsNullOrWhiteSpace(piece) ? "SPACES" : "TEXT";
                        LayoutEntity previous = pending.LastOrDefault();
                        if (previous != null && previous.Node == run && previous.Kind == "TEXT" && kind != "TAB")
                        {
                            previous.Text += piece;
                            previous.Rectangle = new RectangleF(previous.Rectangle.X, 0, previous.Rectangle.Width + w, height);
                        }
                        else
                        {
                            pending.Add(new LayoutEntity(LayoutEntityType.Span, kind, null, 0) { Node = run, Text = piece, Font = run.Font, Rectangle = new RectangleF(x, 0, w, height) });
                        }

                        x += w;
                        lineHeight = Math.Max(lineHeight, height);
                    }
                }
            }

            finishLine(true);
            return top + (float)format.SpaceAfter;
        }

        private static float TabWidth(Paragraph paragraph, float x)
        {
            TabStop stop = paragraph.ParagraphFormat.TabStops.FirstOrDefault(t => t.Position > x + 0.5);
            float next = stop != null ? (float)stop.Position : (float)(Math.Floor(x / 35.4) + 1) * 35.4f;
            return next - x;
        }

        /// <summary>The inline nodes of a paragraph in order, smart tags and content controls opened.</summary>
        private static IEnumerable<Node> Inline(CompositeNode container)
        {
            foreach (Node child in container.Children)
            {
                var composite = child as CompositeNode;
                if (composite != null && !(child is Shape))
                {
                    foreach (Node inner in Inline(composite))
                    {
                        yield return inner;
                    }
                }
                else
                {
                    yield return child;
                }
            }
        }

        /// <summary>Words with their trailing spaces, tabs and breaks as pieces of their own.</summary>
        private static IEnumerable<string> Pieces(string text)
        {
            int start = 0;
            for (int i = 0; i < text.Length; i++)
            {
                char c = text[i];
                if (c == '\t' || c == '\v' || c == '\f' || c == '\r' || c == '\n')
                {
                    if (i > start)
                    {
                        yield return text.Substring(start, i - start);
                    }

                    yield return c == '\r' || c == '\n' ? "\v" : c.ToString();
                    start = i + 1;
                }
                else if (c == ' ' && (i + 1 == text.Length || text[i + 1] != ' '))
                {
                    yield return text.Substring(start, i + 1 - start);
                    start = i + 1;
                }
            }

            if (start < text.Length)
            {
                yield return text.Substring(start);
            }
        }
    }

    /// <summary>Walks the layout of a document: pages, columns, rows, cells, lines and spans.</summary>
    public class LayoutEnumerator
    {
        private LayoutEntity current;
        private readonly DocumentLayout layout;

        /// <summary>Lays the document out and starts at its first page.</summary>
        public LayoutEnumerator(Document doc)
        {
            this.Document = doc;
            this.layout = doc.Layout;
            this.current = this.layout.Pages[0];
        }

        /// <summary>The document laid out.</summary>
        public Document Document { get; private set; }

        /// <summary>The current entity, a token to come back to it.</summary>
        public object Current
        {
            get { return this.current; }
            set { this.current = (LayoutEntity)value; }
        }

        /// <summary>The kind of the current entity.</summary>
        public LayoutEntityType Type
        {
            get { return this.current.Type; }
        }

        /// <summary>The detail kind of the current entity, e.g. PAGE, LINE, TEXT, SPACES, CELL, PRIMARYHEADER.</summary>
        public string Kind
        {
            get { return this.current.Kind; }
        }

        /// <summary>The text of a span.</summary>
        public string Text
        {
            get { return this.current.Text; }
        }

        /// <summary>The place of the entity on its page in points.</summary>
        public RectangleF Rectangle
        {
            get { return this.current.Rectangle; }
        }

        /// <summary>The 1-based page number of the entity.</summary>
        public int PageIndex
        {
            get { return this.current.PageIndex; }
        }

        /// <summary>Moves to the first child; false if there is none.</summary>
        public bool MoveFirstChild()
        {
            if (this.current.Children.Count == 0)
            {
                return false;
            }

            this.current = this.current.Children[0];
            return true;
        }

        /// <summary>Moves to the next sibling, or from a page to the next page; false at the end.</summary>
        public bool MoveNext()
        {
            List<LayoutEntity> siblings = this.current.Parent == null ? this.layout.Pages : this.current.Parent.Children;
            int index = siblings.IndexOf(this.current);
            if (index + 1 >= siblings.Count)
            {
                return false;
            }

            this.current = siblings[index + 1];
            return true;
        }

        /// <summary>Moves to the previous sibling; false at the start.</summary>
        public bool MovePrevious()
        {
            List<LayoutEntity> siblings = this.current.Parent == null ? this.layout.Pages : this.current.Parent.Children;
            int index = siblings.IndexOf(this.current);
            if (index <= 0)
            {
                return false;
            }

            this.current = siblings[index - 1];
            return true;
        }

        /// <summary>Moves to the parent; false on a page.</summary>
        public bool MoveParent()
        {
            if (this.current.Parent == null)
            {
                return false;
            }

            this.current = this.current.Parent;
            return true;
        }
    }
}
