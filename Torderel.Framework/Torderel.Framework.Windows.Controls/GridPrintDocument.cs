/*
 * Prints the visible rows of an ExtendedGrid across as many pages as needed. OnBeginPrint takes a
 * snapshot of the print columns and visible rows and resets the row cursor and the page counter.
 * Each OnPrintPage draws the header, the column captions, as many rows as fit above the footer
 * band, and the footer. It advances nextRow and asks for another page while rows remain. Column
 * widths are scaled down so that all columns share the margin width. Header and footer texts take
 * the page number and up to three tab-separated parts.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Printing;
using System.Linq;

namespace Torderel.Framework.Windows.Controls
{
    /// <summary>
    ///     Draws the visible rows and columns of an <see cref="ExtendedGrid"/> onto pages, with header and footer.
    /// </summary>
    internal sealed class GridPrintDocument : PrintDocument
    {
        private readonly ExtendedGrid grid;
        private readonly PrintPageHeaderFooter header;
        private readonly PrintPageHeaderFooter footer;
        /// <summary>
        /// The columns and rows fields stay unset until OnBeginPrint, so OnPrintPage relies on that
        /// call coming first.
        /// </summary>
        private IList<GridColumn> columns;
        private IList<GridRow> rows;
        /// <summary>
        /// This cursor is the index of the next row to print; it carries over from one page to the
        /// next.
        /// </summary>
        private int nextRow;
        /// <summary>
        /// The page number is 1-based, because it is incremented at the start of each page before
        /// any header or footer is drawn.
        /// </summary>
        private int page;

        /// <summary>
        ///     Creates the document.
        /// </summary>
        public GridPrintDocument(ExtendedGrid grid, PrintPageHeaderFooter header, PrintPageHeaderFooter footer)
        {
            this.grid = grid;
            this.header = grid.PrintHeader || header != null ? header : null;
            this.footer = grid.PrintFooter || footer != null ? footer : null;
            this.DefaultPageSettings.Landscape = grid.PrintOrientationLandscape;
            // The document name falls back to the grid's Name when there is no header or the
            // header has no DocumentName.
            this.DocumentName = header != null && !string.IsNullOrEmpty(header.DocumentName) ? header.DocumentName : grid.Name;
        }

        /// <inheritdoc />
        protected override void OnBeginPrint(PrintEventArgs e)
        {
            base.OnBeginPrint(e);
            // Resetting the state here makes each print run start again at the first row and at
            // page 1.
            this.columns = this.grid.GetPrintColumns();
            this.rows = this.grid.GetVisibleRows(0);
            this.nextRow = 0;
            this.page = 0;
        }

        /// <inheritdoc />
        protected override void OnPrintPage(PrintPageEventArgs e)
        {
            base.OnPrintPage(e);
            this.page++;
            Rectangle bounds = e.MarginBounds;
            Graphics g = e.Graphics;
            // The fonts and the format are created at 8 points for each page and disposed at the
            // page's end.
            using (var font = new Font(this.grid.Font.FontFamily, 8f))
            using (var bold = new Font(font, FontStyle.Bold))
            // Texts are drawn unclipped: Mono's printer graphics clip the text of a layout rectangle away.
            using (var cellFormat = new StringFormat(StringFormatFlags.NoClip | StringFormatFlags.NoWrap) { Trimming = StringTrimming.EllipsisCharacter })
            {
                // Each line is the font's height plus 4 units of padding.
                float lineHeight = font.GetHeight(g) + 4;
                float top = bounds.Top;
                if (this.header != null)
                {
                    this.DrawText(g, this.header, bold, new RectangleF(bounds.Left, top, bounds.Width, this.header.Height));
                    top += this.header.Height;
                }

                // Rows must end above this limit; the footer is drawn from this limit down to the
                // bottom margin.
                float bottom = bounds.Bottom - (this.footer == null ? 0 : this.footer.Height);
                // Math.Max(1, …) keeps the division below from dividing by zero when there are no
                // columns or all widths are zero.
                int totalWidth = Math.Max(1, this.columns.Sum(c => c.Width));
                // The scale is capped at 1, so narrow grids print at their natural width and wide
                // grids shrink. For example, columns totalling 1000 in a margin width of 650 give
                // a scale of 0.65, and a 200-wide column prints 130 wide.
                float scale = Math.Min(1f, bounds.Width / (float)totalWidth);

                float x = bounds.Left;
                foreach (GridColumn column in this.columns)
                {
                    var cell = new RectangleF(x, top, column.Width * scale, lineHeight);
                    // The caption row is drawn on every page, above that page's rows.
                    g.DrawString(column.Caption, bold, Brushes.Black, cell, cellFormat);
                    x += cell.Width;
                }

                top += lineHeight;
                g.DrawLine(Pens.Black, bounds.Left, top, bounds.Right, top);
                // A row is drawn only if a whole line still fits above the footer limit; otherwise
                // it waits for the next page.
                while (this.nextRow < this.rows.Count && top + lineHeight <= bottom)
                {
                    GridRow row = this.rows[this.nextRow++];
                    x = bounds.Left;
                    foreach (GridColumn column in this.columns)
                    {
                        var cell = new RectangleF(x, top, column.Width * scale, lineHeight);
                        // Cells are looked up by the column's Index, and rows marked Bold use the
                        // bold font.
                        g.DrawString(row.GridCells[column.Index].Text, row.Bold ? bold : font, Brushes.Black, cell, cellFormat);
                        x += cell.Width;
                    }

                    top += lineHeight;
                }

                if (this.footer != null)
                {
                    this.DrawText(g, this.footer, font, new RectangleF(bounds.Left, bottom, bounds.Width, this.footer.Height));
                }
            }

            // HasMorePages makes the print controller call OnPrintPage again for the next page.
            e.HasMorePages = this.nextRow < this.rows.Count;
        }

        private void DrawText(Graphics g, PrintPageHeaderFooter text, Font font, RectangleF area)
        {
            // Every occurrence of the page token is replaced with the current page number before
            // the text is split on tabs.
            string[] parts = (text.Text ?? string.Empty).Replace("<#>", this.page.ToString()).Split('\t');
            if (parts.Length == 1)
            {
                // Center and MiddleCenter map to Center; Right, MiddleRight and TopRight map to
                // Far; every other alignment maps to Near.
                StringAlignment alignment = text.TextAlignment == Alignment.Center || text.TextAlignment == Alignment.MiddleCenter
                    ? StringAlignment.Center
                    : (text.TextAlignment == Alignment.Right || text.TextAlignment == Alignment.MiddleRight || text.TextAlignment == Alignment.TopRight ? StringAlignment.Far : StringAlignment.Near);
                using (var format = new StringFormat(StringFormatFlags.NoClip) { Alignment = alignment })
                {
                    g.DrawString(parts[0], font, Brushes.Black, area, format);
                }

                return;
            }

            // With tabs present, the parts go left, centre and right in the same area, and parts
            // beyond the third are dropped. For example, "Orders\tPage <#>" on page 2 prints
            // "Orders" on the left and "Page 2" in the centre.
            StringAlignment[] alignments = { StringAlignment.Near, StringAlignment.Center, StringAlignment.Far };
            for (int i = 0; i < parts.Length && i < 3; i++)
            {
                using (var format = new StringFormat(StringFormatFlags.NoClip) { Alignment = alignments[i] })
                {
                    g.DrawString(parts[i], font, Brushes.Black, area, format);
                }
            }
        }
    }
}
