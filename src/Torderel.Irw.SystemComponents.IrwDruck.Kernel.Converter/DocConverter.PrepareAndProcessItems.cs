/*
 * Prepares an Aspose.Words document and turns its layout into RDL report items. ModifyDocument
 * rewrites the Word tree first: it unwraps content controls, gives each tab its own run, fills
 * empty paragraphs, accepts revisions and expands table styles. PrepareMapping then sets up
 * per-page collections keyed by page number and builds the layout enumerator. ProcessReportItems
 * runs the conversion steps in a fixed order. It then prunes empty or single-child rectangles
 * until the item count stops changing, cleans table cells once and adds a placeholder if the body
 * ends up empty. All steps share the partial class's fields such as DocAspose, Report, pages and
 * the per-page dictionaries.
 */
using Aspose.Words;
using Aspose.Words.Lists;
using Aspose.Words.Markup;
using Torderel.Irw.SystemComponents.IrwDruck.Kernel.Properties;
using Torderel.Irw.SystemComponents.IrwDruck.RDL.Converter;
using Torderel.Irw.SystemComponents.IrwDruck.RDL.Model;
using System;
using System.Collections.Generic;
using System.Linq;
using Paragraph = Aspose.Words.Paragraph;

namespace Torderel.Irw.SystemComponents.IrwDruck.Kernel.Converter
{
    public partial class DocConverter
    {
        private void ModifyDocument()
        {
            //Inhalt von SDTs wird eingefügt
            var sdts = (DocAspose.SelectNodes("//StructuredDocumentTag")).Cast<StructuredDocumentTag>().ToList();
            foreach (StructuredDocumentTag sdt in sdts)
            {
                // The children are copied to an array first because each InsertBefore moves a node
                // out of the tag and so changes the tag's own child collection during the loop.
                var sdtChildNodes = sdt.ChildNodes.ToArray();
                foreach (Node item in sdtChildNodes)
                {
                    // The content is inserted at the tag's own position, keeping its order.
                    sdt.ParentNode.InsertBefore(item, sdt);
                }
                // The tag is removed only after it has been emptied, so its former content stays
                // in the parent in place of the tag.
                sdt.Remove();
            }

            //Trennung eines Run nach Tab
            Run run;
            // Each pass re-selects all runs and splits the first one that still holds a tab, so
            // the loop ends once no run contains a tab. For example, "A\tB\tC" becomes "A",
            // marker, "B\tC" and then "A", marker, "B", marker, "C".
            while ((run = (DocAspose.SelectNodes("//Run")).Cast<Run>().FirstOrDefault(nd => nd.Text.Contains("\t") || nd.Text.Contains('\t'))) != null)
            {
                SplitRunByTab(run);
            }
            // The marker character stands in for tabs during splitting so that the loop above does
            // not find them again. Here each marker run becomes a run holding a single tab and
            // nothing else.
            var runstab = (DocAspose.SelectNodes("//Run")).Cast<Run>().Where(item => item.Text == "\u0098");
            foreach (var item in runstab)
            {
                item.Text = "\t";
            }

            //Paragraph mit leeren Run werden mit inhalt aufgefuellt
            var pList = (DocAspose.SelectNodes("//Paragraph")).Cast<Paragraph>().Where(p => p.Count == 0);
            // Paragraphs with no child nodes get one space run styled like the paragraph mark, so
            // later stages always find a run carrying the paragraph's font.
            foreach (Paragraph p in pList)
            {
                var newR = new Run(DocAspose, " ");
                CopyFontStyle(newR, p.ParagraphBreakFont);
                p.AppendChild(newR);
            }

            //akzeptiere alle revision: Wenn etwas im Text geloescht wird, wird es nicht sofort geloescht.
            //Es wird nur mit rot markiert. aber es ist noch dort. Es wird bestaetigt und komplett geloescht
            DocAspose.AcceptAllRevisions();

            //Hintergrund-, Schrifteinstellungen etc. als DirectFormatting anwenden, um in der Entity-Ebene zugreifen zu koennen
            DocAspose.ExpandTableStylesToDirectFormatting();
        }

        /// <summary>
        /// Splits only at the first tab; the prefix and remainder may be empty when the tab is at
        /// the start or end. The caller must pass a run that contains a tab, because with IndexOf
        /// returning -1 the Substring call would throw.
        /// </summary>
        private static void SplitRunByTab(Run run)
        {
            //Wenn ein Run ein Tabulator hat , muss im Reporting dafür ein seperatee Textbox angelegt werden. Und die Paragraph an der richtigen stelle
            //Position von Tab oer größer stelle einfach.
            Run r = run;
            // Both clones are deep copies, so the marker and the remainder keep the original run's
            // formatting.
            Run newR = (Run)r.Clone(true);
            Run newR2 = (Run)r.Clone(true);
            CompositeNode parent = run.ParentNode;
            string Text = r.Text;
            int i = Text.IndexOf('\t');
            r.Text = Text.Substring(0, i);
            newR.Text = Text.Substring(i + 1);
            newR2.Text = "\u0098";
            // The marker is inserted first and the remainder after it, giving the order prefix,
            // marker, remainder.
            parent.InsertAfter(newR2, run);
            parent.InsertAfter(newR, newR2);
        }

        #region Map word shapes to RDL Elements

        //<Pageindex,Value>
        private void PrepareMapping()
        {
            ClearItems();
            // Keys are 1-based page numbers, so page i is stored under i + 1. The textbox slots
            // start as null and the index counters start at 0.
            for (int i = 0; i < DocAspose.PageCount; i++)
            {
                done.Add(i + 1, new List<Node>());
                rectangles.Add(i + 1, new List<Rectangle>());
                textboxes.Add(i + 1, new Dictionary<Textbox, RDLSize>());
                textHeader.Add(i + 1, (Textbox)null);
                textFooter.Add(i + 1, (Textbox)null);
                textBody.Add(i + 1, (Textbox)null);
                textCell.Add(i + 1, (Textbox)null);
                textShape.Add(i + 1, (Textbox)null);
                maxindex.Add(i + 1, 0);
                maxZindex.Add(i + 1, 0);
            }
            // ProcessFrames reads the layout entities per page from this enumerator's
            // DictTorderelEntitiesNodes.
            wordObjectsDLayoutEnum = new DLayoutEnumerator(DocAspose);
        }

        #endregion Map word shapes to RDL Elements

        #region ProcessItems

        private void ProcessReportItems()
        {
            this.ProcessVariables();
            counter = 1;
            this.ProcessParentPages();
            this.ProcessShapes();
            this.ProcessFrames();
            this.ProcessMapping();
            this.ProcessTables();
            this.ClearEmptyTextBoxes();
            this.ClearEmptyRectangles();
            this.ProcessRectangles();
            this.ProcessTextBoxes();

            // Old = 1 and New = 0 force at least one pass. Unwrapping or removing an item can
            // leave its parent rectangle empty or with a single child, so passes repeat until the
            // total ReportItem count is unchanged.
            int Old = 1;
            int New = 0;
            while (Old != New)
            {
                Old = Report.Descendants<ReportItem>().Count();
                this.ClearEmptyTextBoxes();
                this.ClearEmptyRectangles();
                this.ClearRectanglesWithOnlyOneItem();
                this.ClearEmptyReportItems();
                New = Report.Descendants<ReportItem>().Count();
            }
            // Runs once afterwards because every query in the loop skips rectangles inside a
            // Tablix.
            ClearRectanglesWithOnlyOneItemTablix();
            CheckIfReportIsEmpty();
        }

        /// <summary>
        /// Called last, so the placeholder textbox with its fixed name and size is added only when
        /// cleanup has left the body with no items.
        /// </summary>
        private void CheckIfReportIsEmpty()
        {
            var body = Report.Body.ReportItems;
            if (body.Count == 0)
            {
                Textbox textbox = AsposeExtension.CreateTextBox(Report);
                textbox.CanShrink = true;
                textbox.Name = "DasWorddokumentEnthieltKeineGueltigenElemente";
                textbox.Width = 100;
                textbox.Height = 100;
                textbox.Top = 98;
                textbox.Left = 55;
                body.Add(textbox);
            }
        }

        private void ProcessFrames()
        {
            //Frames
            foreach (var torderelEntities in wordObjectsDLayoutEnum.DictTorderelEntitiesNodes.Values)
            {
                // Skipped because the filter below reads the entry at position 1.
                if (torderelEntities.Count() < 2)
                {
                    continue;
                }
                // Frame candidates are paragraphs that sit neither inside a shape nor inside a
                // table.
                var frames = torderelEntities.Where(x => x.Key.NodeType == NodeType.Paragraph && x.Key.GetAncestor(NodeType.Shape) == null && x.Key.GetAncestor(NodeType.Table) == null).ToList();
                // Paragraphs whose X equals the left edge of the second entity are treated as
                // normal body text, not frames; this needs at least two entities on the page,
                // so pages with fewer are skipped.
                var framesnew = frames.Where(n => n.Value.Rectangle.X != torderelEntities.ElementAt(1).Value.Rectangle.Left).ToList();
                // Paragraphs sharing the same X form one group, and each group becomes one
                // textbox.
                var framesgroup = framesnew.GroupBy(n => n.Value.Rectangle.X).ToList();
                foreach (var item in framesgroup)
                {
                    float minx = item.Key;
                    float miny = item.Min(n => n.Value.Rectangle.Y);
                    float width = item.Max(n => n.Value.Rectangle.Width);
                    float height = item.Max(n => (float)(Math.Truncate((double)n.Value.Rectangle.Y) + 1 + Math.Truncate((double)n.Value.Rectangle.Height) + 1));
                    var textbox = AsposeExtension.CreateTextBox(this.Report);

                    // A group is never empty, so this is never null. The name and Z-index come
                    // from the group's first entity and its page.
                    TorderelEntity shape = item.FirstOrDefault().Value;
                    textbox.Name = GetName(shape.PageIndex, Resources.nameFrame);
                    textbox.ZIndex = GetShapeZIndex(textbox, shape);
                    // Existing paragraphs are cleared so the textbox holds only the paragraphs of
                    // this group, appended in group order.
                    textbox.Paragraphs.Clear();
                    textbox.Left = new RDLSize(Math.Max(minx, 0), RDLSize.UnitType.point);
                    textbox.Top = new RDLSize(Math.Max(miny, 0), RDLSize.UnitType.point);
                    var zeilenhoeheNeu = height - miny + item.Count() * 0.2f;
                    textbox.Height = new RDLSize(zeilenhoeheNeu, RDLSize.UnitType.point);
                    textbox.Width = new RDLSize(width, RDLSize.UnitType.point);
                    textbox.CanGrow = true;
                    textbox.CanShrink = false;
                    foreach (var item2 in item)
                    {
                        this.CreateTextBoxFromParagraph(textbox, item2.Value);
                    }

                    // The left indent is zeroed because the textbox Left already carries the
                    // group's X.
                    foreach (RDL.Model.Paragraph par in textbox.Paragraphs)
                    {
                        par.LeftIndent = new RDLSize(0, RDLSize.UnitType.mm);
                    }

                    //in der Properties bei shape ist schon die position und Breite und Hoehe da
                    AsposeExtension.CreateReportItems(pages[shape.PageIndex]);
                    pages[shape.PageIndex].ReportItems.Add(textbox);
                    AddItem(textbox.Name, textbox);
                }
            }
        }

        /// <summary>
        /// Each cell gets one pass of the four tablix cleanups, in the order text boxes, empty
        /// rectangles, single-item rectangles, then empty item lists.
        /// </summary>
        private void ClearRectanglesWithOnlyOneItemTablix()
        {
            var tablixs = Report.Descendants<Tablix>().ToList();
            foreach (Tablix tablix in tablixs)
            {
                var cells = tablix.TablixBody.TablixRows.SelectMany(row => row.TablixCells);
                foreach (var cell in cells)
                {
                    ClearTablixEmptyTextBoxes(cell);
                    ClearTablixEmptyRectangles(cell);
                    ClearTablixRectanglesWithOnlyOneItem(cell);
                    ClearTablixEmptyReportItems(cell);
                }
            }
        }

        /// <summary>
        /// When a cell holds a rectangle with exactly one item, that item becomes the cell content
        /// directly. Its Left and Top are not shifted here.
        /// </summary>
        private static void ClearTablixRectanglesWithOnlyOneItem(TablixCell cell)
        {
            if (cell.CellContents != null)
            {
                var rect = cell.CellContents.ReportItem as Rectangle;
                if (rect != null)
                {
                    if (rect.ReportItems != null && rect.ReportItems.Count == 1)
                    {
                        cell.CellContents.ReportItem = rect.ReportItems[0];
                        var row = cell.Parent.Parent as TablixRow;
                        if (row != null)
                        {
                            // The row keeps its height unless the lifted item, converted to mm, is
                            // taller.
                            row.Height = Math.Max(row.Height, rect.ReportItems[0].Height.ToMM());
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Removes all <see cref="Rectangle"/> items containing a single item. The contained item will be moved to the parent of <see cref="Rectangle"/>.
        /// </summary>
        private void ClearRectanglesWithOnlyOneItem()
        {
            // Rectangles inside a Tablix are left to the tablix cleanup. Sorting by ancestor count
            // handles outer rectangles before inner ones.
            var rectangles = this.Report.Descendants<Rectangle>()
                                    .Where(rect => rect.Parent != null && rect.ReportItems != null &&
                                                   !rect.Ancestors<Tablix>().Any() &&
                                                   rect.ReportItems.Count == 1).OrderBy(item => item.Ancestors<ReportItem>().Count()).ToList();
            int old = rectangles.Count;

            while (old > 0)
            {
                foreach (Rectangle rect in rectangles)
                {
                    var parent = rect.Parent as ReportItems;
                    if (parent != null)
                    {
                        // The child's position was relative to the rectangle, so the rectangle's
                        // offset is added. A child at Left 5 in a rectangle at Left 20 ends at
                        // Left 25 in the parent.
                        rect.ReportItems[0].Left += rect.Left;
                        rect.ReportItems[0].Top += rect.Top;
                        parent.Add(rect.ReportItems[0]);
                        rect.Remove();
                    }
                    else
                    {
                        // When the parent is not a ReportItems collection, the rectangle is
                        // removed together with its single item.
                        rect.Remove();
                    }
                }

                // Re-queried after each pass because lifted children may themselves be single-item
                // rectangles; the loop ends when none are left.
                rectangles = this.Report.Descendants<Rectangle>().Where(rect => rect.Parent != null && rect.ReportItems != null &&
                                                                                !rect.Ancestors<Tablix>().Any() &&
                                                                                rect.ReportItems.Count == 1).OrderBy(item => item.Ancestors<ReportItem>().Count()).ToList();
                old = rectangles.Count;
            }
        }

        private static void ClearTablixEmptyReportItems(TablixCell cell)
        {
            int old = 1;
            int New = 0;

            // Repeats while a pass changes the number of matching rectangles, and stops once a
            // pass finds none or changes nothing.
            while (old != New)
            {
                var rects = cell.Descendants<Rectangle>().Where(rect => rect.ReportItems != null && rect.ReportItems.Count == 0).OrderBy(item => item.Ancestors<ReportItem>().Count()).ToList();
                old = rects.Count;
                foreach (Rectangle rect in rects)
                {
                    // Remove is called on the rectangle's empty ReportItems collection, not on the
                    // rectangle itself.
                    rect.ReportItems.Remove();
                }

                rects = cell.Descendants<Rectangle>().Where(rect => rect.ReportItems != null && rect.ReportItems.Count == 0).OrderBy(item => item.Ancestors<ReportItem>().Count()).ToList();
                New = rects.Count;
            }
        }

        private void ClearEmptyReportItems()
        {
            int old = 1;
            int New = 0;

            while (old != New)
            {
                // Empty rectangles outside tablixes are removed, and removing one can leave its
                // parent empty, so passes repeat until the count before and after a pass match.
                var rects = this.Report.Descendants<Rectangle>().Where(rect => !rect.Ancestors<Tablix>().Any() && rect.ReportItems != null && rect.ReportItems.Count == 0).OrderBy(item => item.Ancestors<ReportItem>().Count()).ToList();
                old = rects.Count;
                foreach (Rectangle rect in rects)
                {
                    rect.Remove();
                }

                rects = this.Report.Descendants<Rectangle>().Where(rect => !rect.Ancestors<Tablix>().Any() && rect.ReportItems != null && rect.ReportItems.Count == 0).OrderBy(item => item.Ancestors<ReportItem>().Count()).ToList();
                New = rects.Count;
            }
        }

        #endregion ProcessItems
    }
}
