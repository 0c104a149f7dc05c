/*
 * Cleans up and finalizes a report model built from a Word document's layout. It prunes rectangles
 * and text boxes that have no content and no visible border. It turns the mapped layout entities
 * into pages, report items and table rows. It then fits text boxes and rectangles into a 210 by
 * 297 mm area, measured from each item's own position. The Clear methods work either on the whole
 * Report, skipping anything under a Tablix, or on a single TablixCell. The Process methods read
 * the shared wordObjectsDLayoutEnum maps and the textboxes and rectangles collections, and advance
 * the shared counter as they create items.
 */
using Aspose.Words.Drawing;
using Aspose.Words.Layout;
using Aspose.Words.Tables;
using Torderel.Irw.SystemComponents.IrwDruck.RDL.Model;
using Torderel.Irw.SystemComponents.Reports.Kernel;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using Font = Aspose.Words.Font;
using NodeType = Aspose.Words.NodeType;
using Rectangle = Torderel.Irw.SystemComponents.IrwDruck.RDL.Model.Rectangle;

namespace Torderel.Irw.SystemComponents.IrwDruck.Kernel.Converter
{
    public partial class DocConverter
    {
        /// <summary>
        /// Prunes borderless rectangles nested inside one tablix cell; the rectangle placed
        /// directly in CellContents and rectangles with a null Parent are never touched.
        /// </summary>
        private static void ClearTablixEmptyRectangles(TablixCell cell)
        {
            // The first pass takes rectangles that have no ReportItems collection at all; sorting
            // by ancestor count removes outer rectangles before nested ones.
            var rects = cell.Descendants<Rectangle>().Where(rect => rect.Parent != null && rect.Parent != cell.CellContents && rect.ReportItems == null && !HasBorder(rect)).OrderBy(item => item.Ancestors<ReportItem>().Count()).ToList();
            foreach (var rect in rects)
            {
                rect.Remove();
            }

            // cnt starts at 1 and prevCnt at 0, so the loop body runs at least once.
            int cnt = 1;
            int prevCnt = 0;
            // Each pass removes rectangles whose item collection exists but is empty, then
            // recounts what still matches; the loop ends when the number removed equals that
            // recount, for example removing 0 and then finding 0.
            while(cnt != prevCnt)
            {
                rects = cell.Descendants<Rectangle>().Where(rect => rect.Parent != null && rect.Parent != cell.CellContents && rect.ReportItems != null && rect.ReportItems.Count == 0 && !HasBorder(rect)).OrderBy(item => item.Ancestors<ReportItem>().Count()).ToList();
                cnt = rects.Count;

                foreach (var rect in rects)
                {
                    rect.Remove();
                }

                rects = cell.Descendants<Rectangle>()
                    .Where(rect => rect.Parent != null && rect.Parent != cell.CellContents && rect.ReportItems != null && rect.ReportItems.Count == 0 && !HasBorder(rect))
                    .OrderBy(item => item.Ancestors<ReportItem>().Count()).ToList();

                prevCnt = rects.Count;
            }
        }

        /// <summary>
        /// Report-wide counterpart of ClearTablixEmptyRectangles: rectangles with any Tablix
        /// ancestor are left alone, and there is no Parent check.
        /// </summary>
        private void ClearEmptyRectangles()
        {
            // Removes borderless rectangles that have no item collection, shallowest first.
            var rects = Report.Descendants<Rectangle>()
                .Where(rect => rect.ReportItems == null && !HasBorder(rect) && !rect.Ancestors<Tablix>().Any())
                .OrderBy(item => item.Ancestors<ReportItem>().Count()).ToList();

            foreach (var rect in rects)
            {
                rect.Remove();
            }

            rects = Report.Descendants<Rectangle>()
                .Where(rect => !rect.Ancestors<Tablix>().Any() && rect.ReportItems != null && rect.ReportItems.Count == 0 && !HasBorder(rect))
                .OrderBy(item => item.Ancestors<ReportItem>().Count()).ToList();
            int cnt = rects.Count;

            // Keeps removing borderless rectangles with an empty item collection; the loop only
            // ends once a fresh query returns an empty list.
            while (cnt > 0)
            {
                foreach (var rect in rects)
                {
                    rect.Remove();
                }

                rects = Report.Descendants<Rectangle>()
                    .Where(rect => !rect.Ancestors<Tablix>().Any() && rect.ReportItems != null && rect.ReportItems.Count == 0 && !HasBorder(rect))
                    .OrderBy(item => item.Ancestors<ReportItem>().Count()).ToList();
                cnt = rects.Count;
            }
        }

        /// <summary>
        /// Reports whether any of the five border definitions would draw a line. A defined border
        /// counts only when its style is not None and its width is above zero pixels; null borders
        /// are ignored. Example: a Solid Border of width 0 gives false, then a Dotted TopBorder of
        /// 1 pt makes the result true.
        /// </summary>
        private static bool HasBorder(Rectangle rect)
        {
            var hasborder = false;
            // The shared Border is checked first, so plain assignment here has the same effect as
            // OR-ing.
            if (rect.Style.Border != null)
                hasborder = !rect.Style.Border.Style.Equals(Border.StyleEnum.None) && rect.Style.Border.Width.ToPixel() > 0;

            if (rect.Style.TopBorder != null)
                hasborder = hasborder || !rect.Style.TopBorder.Style.Equals(TopBorder.StyleEnum.None) && rect.Style.TopBorder.Width.ToPixel() > 0;

            if (rect.Style.LeftBorder != null)
                hasborder = hasborder || !rect.Style.LeftBorder.Style.Equals(LeftBorder.StyleEnum.None) && rect.Style.LeftBorder.Width.ToPixel() > 0;

            if (rect.Style.RightBorder != null)
                hasborder = hasborder || !rect.Style.RightBorder.Style.Equals(RightBorder.StyleEnum.None) && rect.Style.RightBorder.Width.ToPixel() > 0;

            if (rect.Style.BottomBorder != null)
                hasborder = hasborder || !rect.Style.BottomBorder.Style.Equals(BottomBorder.StyleEnum.None) && rect.Style.BottomBorder.Width.ToPixel() > 0;

            return hasborder;
        }

        /// <summary>
        /// Removes every text box in the cell whose runs all have a null, empty or non-string
        /// Value. A box with no paragraphs, or only paragraphs without runs, also matches because
        /// All is true on an empty sequence.
        /// </summary>
        private static void ClearTablixEmptyTextBoxes(TablixCell cell)
        {
            var txts = cell.Descendants<Textbox>().Where(txt =>
                txt.Paragraphs.All(p => p.TextRuns.All(tr => string.IsNullOrEmpty(tr.Value as string)))).ToList();
            foreach (var txt in txts)
            {
                txt.Remove();
            }
        }


        /// <summary>
        /// Works in two phases across the whole report. It first strips trailing blank runs from
        /// every paragraph, then removes blank text boxes outside tablixes whose border is None or
        /// white.
        /// </summary>
        private void ClearEmptyTextBoxes()
        {
            var textBoxes = Report.Descendants<Textbox>();
            foreach (var tb in textBoxes)
            {
                foreach (var par in tb.Paragraphs)
                {
                    // Walks the runs from the end and stops at the first run with visible text, so
                    // only trailing whitespace runs are affected. Example: runs "Total", " ", ""
                    // lose the last two.
                    for (var i = par.TextRuns.Count - 1; i >= 0; i--)
                    {
                        if (!string.IsNullOrWhiteSpace(par.TextRuns[i].Text))
                            break;

                        // Underlined blank runs are kept because the underline is visible, but the
                        // walk continues past them to earlier runs.
                        if (par.TextRuns[i] != null && par.TextRuns[i].Style.TextDecoration != Style.TextDecorationEnum.Underline)
                        {
                            if (i > 0)
                            {
                                // Before a run is dropped, its font family, size, style and weight
                                // move to the previous run when that run has no family of its own.
                                if (string.IsNullOrEmpty(par.TextRuns[i - 1].Style.FontFamily) && !string.IsNullOrEmpty(par.TextRuns[i].Style.FontFamily))
                                {
                                    par.TextRuns[i - 1].Style.FontFamily = par.TextRuns[i].Style.FontFamily;
                                    par.TextRuns[i - 1].Style.FontSize = par.TextRuns[i].Style.FontSize;
                                    par.TextRuns[i - 1].Style.FontStyle = par.TextRuns[i].Style.FontStyle;
                                    par.TextRuns[i - 1].Style.FontWeight = par.TextRuns[i].Style.FontWeight;
                                }

                                par.TextRuns[i].Remove();
                            }
                            else
                            {
                                // The first run is never removed; its text is only trimmed, so the
                                // paragraph keeps one run.
                                par.TextRuns[i].Text = par.TextRuns[i].Text.Trim();
                            }
                        }
                    }
                }
            }

            // This phase tests Value rather than Text and only looks at text boxes with no Tablix
            // ancestor.
            textBoxes = Report.Descendants<Textbox>().Where(txt => !txt.Ancestors<Tablix>().Any()
                                                                   &&
                                                                   txt.Paragraphs.All(p => p.TextRuns.All(tr => string.IsNullOrEmpty(tr.Value as string)))).ToList();
            foreach (var txt in textBoxes)
            {
                // An empty box is removed when its border style is None or its border color is
                // white; only a visible, non-white border keeps it.
                if (txt.Style.Border.Style == Border.StyleEnum.None || txt.Style.Border.Color == Color.White)
                {
                    txt.Remove();
                }
            }
        }

        /// <summary>
        /// Creates one page item for each entity of type Page, in every map of
        /// DictTorderelEntities.
        /// </summary>
        private void ProcessParentPages()
        {
            foreach (var map in wordObjectsDLayoutEnum.DictTorderelEntities)
            {
                var pages = map.Value.Where(item => item.Value.Type == LayoutEntityType.Page);

                foreach (var page in pages)
                {
                    CreatePageItem(page.Value);
                }
            }
        }

        private void ProcessMapping()
        {
            try
            {
                foreach (var map in wordObjectsDLayoutEnum.DictTorderelEntities)
                {
                    // Stores the highest ZOrder among this map's nodes in both maxindex and
                    // maxZindex, counting a missing ZOrder as 0. Max throws on an empty node set,
                    // and that exception lands in the catch below.
                    maxindex[map.Key] = wordObjectsDLayoutEnum.DictTorderelEntitiesNodes[map.Key].Max(item1 =>(int)(item1.Value.Node.GetValue("ZOrder")?? 0));
                    maxZindex[map.Key] = wordObjectsDLayoutEnum.DictTorderelEntitiesNodes[map.Key].Max(item1 => (int)(item1.Value.Node.GetValue("ZOrder") ?? 0)); ;

                    foreach (var keyValue in map.Value)
                    {
                        if (keyValue.Value.Type != LayoutEntityType.Page)
                        {
                            // A "-" symbol entity becomes a report item only when its node is the
                            // last among its siblings; other "-" symbols are dropped.
                            if (keyValue.Value.Kind == "SYMBOL" && keyValue.Value.Text == "-")
                            {
                                if (keyValue.Value.Node.NextSibling == null) CreateReportItem(keyValue.Value, keyValue.Value.Node);
                            }
                            else
                            {
                                // Comment nodes are skipped with continue, which also skips the
                                // counter increment below.
                                if (keyValue.Value.Node.NodeType == NodeType.Comment)
                                {
                                    continue;
                                }

                                CreateReportItem(keyValue.Value, keyValue.Value.Node);
                            }
                        }

                        // counter advances once for each non-comment entity, including pages and
                        // dropped symbols, and once more after each map.
                        counter++;
                    }

                    counter++;
                }
            }
            catch (Exception exception)
            {
                // Any exception is traced and swallowed, so the remaining entities and maps go
                // unprocessed while the caller carries on.
                Torderel.Irw.SystemComponents.Reports.Kernel.Helper.TraceException(ReportsOpcodes.KernelErrors, exception);
            }
        }


        /// <summary>
        /// Builds report rows from table layout entities, then clips each row's rectangle to a 595
        /// by 842 point area.
        /// </summary>
        private void ProcessTables()
        {
            // Only the first rows of tables are taken, and Distinct drops entities shared by
            // several maps. The cast runs only after the NodeType check. The query is lazy and is
            // evaluated again by the second loop.
            var rows = wordObjectsDLayoutEnum.DictTorderelEntities.SelectMany(map => map.Value)
                .Where(item => item.Value.Node.NodeType == NodeType.Row &&
                               (item.Value.Node as Row).IsFirstRow
                ).Select(c => c.Value).Distinct();

            foreach (var node in rows)
            {
                CreateReportRow1(node, node.Node);
                counter++;
            }

            foreach (var node in rows)
            {
                // This is the space left from the rectangle's position. Example: Left 500 and
                // Width 150 give maxWidth 95, so the width becomes 95 pt; here a negative result
                // is not raised to zero.
                var maxWidth = 595f - node.Rectangle.Left;
                var maxHeight = 842f - node.Rectangle.Top;

                node.Rectangle.Width = new RDLSize(Math.Min(maxWidth, node.Rectangle.Width), RDLSize.UnitType.point);
                node.Rectangle.Height = new RDLSize(Math.Min(maxHeight, node.Rectangle.Height), RDLSize.UnitType.point);

            }
        }

        private void ProcessTextBoxes()
        {
            // The keys of each inner dictionary are the text boxes; the values are not used here.
            foreach (var textDict in textboxes.Values)
            {
                foreach (var txtbx in textDict)
                {
                    // Gives a text box without paragraphs one paragraph with one empty run, so
                    // every box has at least one before the indent corrections.
                    if (txtbx.Key.Paragraphs.Count == 0)
                    {
                        txtbx.Key.Paragraphs.Add(Report.CreateParagraph());
                        txtbx.Key.Paragraphs[0].TextRuns.Add(Report.CreateTextRun());
                    }

                    CorrectLeftIndent(txtbx.Key);
                    CorrectRightIndent(txtbx.Key);

                    // This is the space left to 210 by 297 mm from the box's position, minus 1 mm.
                    // Example: Left 200 mm and Width 30 mm give maxWidth 9, so Width becomes 9 mm;
                    // Left 215 gives -6, which the zero floor below turns into 0.
                    var maxWidth = 210 - txtbx.Key.Left.ToMM() - 1;
                    var maxHeight = 297 - txtbx.Key.Top.ToMM() - 1;

                    txtbx.Key.Width = new RDLSize(Math.Min(maxWidth, txtbx.Key.Width), RDLSize.UnitType.mm);
                    txtbx.Key.Height = new RDLSize(Math.Min(maxHeight, txtbx.Key.Height), RDLSize.UnitType.mm);
                    if (txtbx.Key.Height < 0) txtbx.Key.Height = new RDLSize(0.0f, RDLSize.UnitType.mm);
                    if (txtbx.Key.Width < 0) txtbx.Key.Width = new RDLSize(0.0f, RDLSize.UnitType.mm);
                }
            }
        }

        private void ProcessRectangles()
        {
            foreach (var rectlist in rectangles.Values)
            {
                foreach (var rect in rectlist)
                {
                    // An empty item collection gets a zero-sized line, so the rectangle no longer
                    // matches the empty-collection checks.
                    if (rect.ReportItems != null && rect.ReportItems.Count == 0)
                    {
                        var dummyline = Report.CreateLine();
                        dummyline.Width = new RDLSize(0.0f, RDLSize.UnitType.mm);
                        dummyline.Height = new RDLSize(0.0f, RDLSize.UnitType.mm);
                        rect.ReportItems.Add(dummyline);
                    }

                    var max = new SizeF();
                    if (rect.ReportItems != null)
                    {
                        // Takes the largest child extent, caps it to 297 by 210 mm and then always
                        // subtracts 1 mm; for example 120 mm becomes 119 and 400 becomes 296.
                        max = rect.ReportItems.GetMaxSize();

                        max.Height = new RDLSize(Math.Min(max.Height, 297) - 1, RDLSize.UnitType.mm);
                        max.Width = new RDLSize(Math.Min(max.Width, 210) - 1, RDLSize.UnitType.mm);

                        // Children are trimmed to that height before the rectangle grows to fit
                        // it; the rectangle never shrinks at this step.
                        SetMaxHeightInSubReportItems(rect, max);

                        if (rect.Height.ToMM() < max.Height)
                        {
                            rect.Height = max.Height;
                        }
                    }

                    var maxWidth = 210 - rect.Left.ToMM() - 1;
                    var maxHeight = 297 - rect.Top.ToMM() - 1;

                    // If the rectangle overflows the space right of and below its own position,
                    // every direct child and the rectangle are clipped to that space. Example: Top
                    // 200 mm gives maxHeight 96, so a 119 mm rectangle and its taller children
                    // become 96 mm.
                    if (rect.Width.ToMM() > maxWidth || rect.Height.ToMM() > maxHeight)
                    {
                        if (rect.hasReportItems && rect.ReportItems != null)
                        {
                            foreach (ReportItem item in rect.ReportItems)
                            {
                                item.Width = Math.Min(item.Width, maxWidth);
                                item.Height = Math.Min(item.Height, maxHeight);
                                if (item.Width < 0) item.Width = 0.0f;
                                if (item.Height < 0) item.Height = 0.0f;
                            }
                        }

                        rect.Width = Math.Min(rect.Width, maxWidth);
                        rect.Height = Math.Min(rect.Height, maxHeight);
                    }

                    if (rect.Width < 0) rect.Width = 0.0f;
                    if (rect.Height < 0) rect.Height = 0.0f;
                }
            }
        }

        /// <summary>
        /// Works depth-first, so nested rectangles are trimmed before their own height is capped;
        /// non-rectangle items pass null and return at once. Each item's height becomes at most
        /// max.Height minus its Top, for example 119 - 100 = 19 mm for a 30 mm item at Top 100.
        /// </summary>
        private void SetMaxHeightInSubReportItems(Rectangle rect, SizeF max)
        {
            if (rect == null || rect.ReportItems == null) return;
            foreach (var reportItem in rect.ReportItems)
            {
                var rectangle = reportItem as Rectangle;
                SetMaxHeightInSubReportItems(rectangle, max);
                reportItem.Height = Math.Min(reportItem.Height.ToMM(), max.Height - reportItem.Top.ToMM());
            }
        }
    }
}
