/*
 * Turns Word layout entities from the Aspose.Words document into RDL report items: table cells and
 * rows become rectangles and textboxes, shapes become lines, Word paragraphs become RDL
 * paragraphs, and tables become a tablix inside a rectangle. Each method reads layout boxes
 * through wordObjectsDLayoutEnum.DictTorderelEntitiesNodes, which is keyed first by page index and
 * then by node. The results go into per-page collections such as pages, rectangles, textboxes and
 * textCell. CreateReportCell records each cell's rectangle in cellReportitem, and
 * CreateReportTablix later moves those rectangles into the matching tablix cells, so cells must be
 * converted before their table. Several steps run only in the EditLayout format.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using Torderel.Framework.Diagnostics.RealTimeTracing;
using Torderel.Irw.SystemComponents.IrwDruck.Kernel.Properties;
using Torderel.Irw.SystemComponents.IrwDruck.RDL;
using Torderel.Irw.SystemComponents.IrwDruck.RDL.Converter;
using Torderel.Irw.SystemComponents.IrwDruck.RDL.Model;
using Aspose.Words;
using Aspose.Words.Drawing;
using Aspose.Words.Layout;
using Aspose.Words.Tables;
using Bookmark = Aspose.Words.Bookmark;
using Cell = Aspose.Words.Tables.Cell;
using Node = Aspose.Words.Node;
using Paragraph = Torderel.Irw.SystemComponents.IrwDruck.RDL.Model.Paragraph;
using Rectangle = System.Drawing.Rectangle;
using Shape = Aspose.Words.Drawing.Shape;
using TRow = Aspose.Words.Tables.Row;
using WordDocument = Aspose.Words.Document;
namespace Torderel.Irw.SystemComponents.IrwDruck.Kernel.Converter
{
    /// <summary>
    /// Eine Konvertier-Klasse für Dokumente.
    /// </summary>
    public partial class DocConverter
    {
        /// <summary>
        /// Erstellt die Zelle aus Tabelle.
        /// </summary>
        /// <param name="entity">TorderelEntity für Iteration.</param>
        /// <param name="node">Ein Block-Level-Knoten (Node) des Dokuments.</param>
        private void CreateReportCell(TorderelEntity entity, Cell node)
        {
            Torderel.Irw.SystemComponents.IrwDruck.RDL.Model.Rectangle rect;
            // CreateReportRectangle runs before the row-span height below is added to
            // entity.Rectangle.
            CreateReportRectangle(out rect, entity, node);
            // Starts with the cell's own laid-out height and then adds the rows below it. A cell
            // with RowSpan 3 over rows of 20, 15 and 25 points ends with 60, while RowSpan 1 skips
            // the loop and keeps 20.
            float rowSpanHeight = entity.Rectangle.Height;
            Node spannedRow = node.ParentRow;
            for (int i = 1; i < node.RowSpan(wordObjectsDLayoutEnum.DictTorderelEntitiesNodes[entity.PageIndex]); i++)
            {
                // Adds the height of each further row covered by the span, one row after the
                // other. The lookup throws if that row has no entity on the page.
                spannedRow = spannedRow.NextSibling;
                rowSpanHeight += wordObjectsDLayoutEnum.DictTorderelEntitiesNodes[entity.PageIndex][spannedRow].Rectangle.Height;
            }
            // Writes the summed height back into the entity, so the textbox cloned from
            // entity.Rectangle below spans all merged rows.
            entity.Rectangle.Height = rowSpanHeight;
            // Records the rectangle for each Word cell; CreateReportTablix later reads this map to
            // place the rectangles into tablix cells.
            this.cellReportitem[node] = rect;
            // Only EditLayout builds the textbox and puts the rectangle on the page; in other
            // formats the rectangle is kept only in cellReportitem and through AddItem.
            if (this.ReportFormat == Torderel.Irw.SystemComponents.IrwDruck.Kernel.Converter.ReportFormat.EditLayout)
            {
                Torderel.Irw.SystemComponents.IrwDruck.RDL.Model.Textbox txt = Report.CreateTextBox();
                txt.CanShrink = true;
                // Stores the textbox as the page's current cell textbox and replaces any earlier
                // one for the same page.
                this.textCell[entity.PageIndex] = txt;
                txt.CloneRectangle(entity.Rectangle, rect);
                txt.Name = this.GetName(entity.PageIndex, Resources.nameCell);
                txt.ZIndex = GetShapeZIndex(txt, entity);
                // The textbox starts with an empty paragraph list.
                txt.Paragraphs.Clear();
                if (this.ReportFormat == Torderel.Irw.SystemComponents.IrwDruck.Kernel.Converter.ReportFormat.EditLayout)
                {
                    // textboxes keeps each textbox together with its height at creation time.
                    this.textboxes[entity.PageIndex].Add(txt, txt.Height);
                }
                rect.CreateReportItems();
                rect.ReportItems.Add(txt);
                this.pages[entity.PageIndex].CreateReportItems();
                this.pages[entity.PageIndex].ReportItems.Add(rect);
            }
        }

        /// <summary>
        /// Builds an RDL line from a Word shape's bounds, and the thinner side decides the
        /// direction. A box wider than tall is treated as horizontal and loses the stroke weight
        /// from its height; otherwise the width shrinks. For example, bounds of 100 by 4 points
        /// with a 1-point stroke give a height of 3.
        /// </summary>
        private void CreateReportLineItem(out Torderel.Irw.SystemComponents.IrwDruck.RDL.Model.ReportItem line, TorderelEntity entity, System.Drawing.RectangleF bound, Shape shape)
        {
            line = Report.CreateLine();
            line.Name = this.GetName(entity.PageIndex, Resources.nameLine);
            line.CloneRectangle(bound);
            if (bound.Height < bound.Width)
            {
                line.Height = new RDLSize((float)(bound.Height - shape.StrokeWeight), RDLSize.UnitType.point);
            }
            else
            {
                line.Width = new RDLSize((float)(bound.Width - shape.StrokeWeight), RDLSize.UnitType.point);
            }
            // A flip is expressed by moving the start to the far edge and negating the size.
            // Horizontal and Vertical are handled the same way and flip only the thin dimension,
            // so Top 10 with Height 3 becomes Top 13 with Height -3. Both flips both dimensions.
            switch (shape.FlipOrientation)
            {
                case FlipOrientation.Horizontal:
                    {
                        if (bound.Height < bound.Width)
                        {
                            line.Top = line.Top + (float)line.Height;
                            line.Height = (RDLSize)((float)line.Height * -1f);
                        }
                        else
                        {
                            line.Left = line.Left + (float)line.Width;
                            line.Width = (RDLSize)((float)line.Width * -1f);
                        }
                        break;
                    }
                case FlipOrientation.Vertical:
                    {
                        if (bound.Height < bound.Width)
                        {
                            line.Top = line.Top + (float)line.Height;
                            line.Height = (RDLSize)((float)line.Height * -1f);
                        }
                        else
                        {
                            line.Left = line.Left + (float)line.Width;
                            line.Width = (RDLSize)((float)line.Width * -1f);
                        }
                        break;
                    }
                case FlipOrientation.Both:
                    {
                        line.Top = line.Top + (float)line.Height;
                        line.Height = (RDLSize)((float)line.Height * -1f);
                        line.Left = line.Left + (float)line.Width;
                        line.Width = (RDLSize)((float)line.Width * -1f);
                        break;
                    }
                case FlipOrientation.None:
                    {
                        break;
                    }
                default:
                    {
                        // A FlipOrientation value that is not listed stops the conversion with an
                        // exception.
                        throw new ArgumentOutOfRangeException();
                    }
            }
            // The stroke's color, dash style and weight become the line's border settings.
            line.Style.Border.Color = Helper.GetColorFromFontColor(shape.StrokeColor);
            line.Style.Border.Style = Helper.GetBorderFromDashStyle(shape.Stroke.DashStyle);
            line.Style.Border.Width = new RDLSize((float)Helper.GetLineWidth(shape.StrokeWeight), RDLSize.UnitType.point);
            line.ZIndex = GetShapeZIndex(line, entity);
        }

        /// <summary>
        /// Erstellt den Paragraph aus Word-Dokument.
        /// </summary>
        /// <param name="rptPar">Ein <see cref="T:Paragraph" /> von RDL.</param>
        /// <param name="entity">TorderelEntity für Iteration.</param>
        /// <param name="txt">Ein <see cref="T:Textbox" /> von WORD.</param>
        /// <param name="para">Ein <see cref="T:Paragraph" /> von WORD.</param>
        private void CreateReportParagraph(out RDL.Model.Paragraph rptPar, TorderelEntity entity, RDL.Model.Textbox txt, Aspose.Words.Paragraph para)
        {
            // prev is the layout entity of the paragraph itself and parent is that of its parent
            // node; either is null when the page has no entity for that node.
            TorderelEntity prev = wordObjectsDLayoutEnum.DictTorderelEntitiesNodes[entity.PageIndex].Values.FirstOrDefault(item => item.Node.Equals(para));
            TorderelEntity parent = wordObjectsDLayoutEnum.DictTorderelEntitiesNodes[entity.PageIndex].Values.FirstOrDefault(item => item.Node.Equals(para.ParentNode));
            rptPar = Report.CreateParagraph();
            // Distributed maps to Default and Justify maps to General. Alignments not listed leave
            // TextAlign as CreateParagraph set it.
            switch (para.ParagraphFormat.Alignment)
            {
                case ParagraphAlignment.Center:
                    {
                        rptPar.Style.TextAlign = RDL.Model.Style.TextAlignEnum.Center;
                        break;
                    }
                case ParagraphAlignment.Distributed:
                    {
                        rptPar.Style.TextAlign = RDL.Model.Style.TextAlignEnum.Default;
                        break;
                    }
                case ParagraphAlignment.Justify:
                    {
                        rptPar.Style.TextAlign = RDL.Model.Style.TextAlignEnum.General;
                        break;
                    }
                case ParagraphAlignment.Left:
                    {
                        rptPar.Style.TextAlign = RDL.Model.Style.TextAlignEnum.Left;
                        break;
                    }
                case ParagraphAlignment.Right:
                    {
                        rptPar.Style.TextAlign = RDL.Model.Style.TextAlignEnum.Right;
                        break;
                    }
            }
            // Each side gets its own new border object, which the matching Helper call then
            // receives together with the Word border.
            rptPar.Style.LeftBorder = Report.CreateLeftBorder();
            rptPar.Style.RightBorder = Report.CreateRightBorder();
            rptPar.Style.TopBorder = Report.CreateTopBorder();
            rptPar.Style.BottomBorder = Report.CreateBottomBorder();
            // Both indents start at zero and are replaced only by the branches below.
            rptPar.LeftIndent = new RDLSize(0, RDLSize.UnitType.point);
            rptPar.RightIndent = new RDLSize(0, RDLSize.UnitType.point);
            Helper.GetLeftBorderFromBorder(rptPar.Style.LeftBorder, para.ParagraphFormat.Borders.Left);
            Helper.GetRightBorderFromBorder(rptPar.Style.RightBorder, para.ParagraphFormat.Borders.Right);
            Helper.GetTopBorderFromBorder(rptPar.Style.TopBorder, para.ParagraphFormat.Borders.Top);
            Helper.GetBottomBorderFromBorder(rptPar.Style.BottomBorder, para.ParagraphFormat.Borders.Bottom);
            // Inside an image shape the Word indents are used directly, clamped at zero, so an
            // indent of -5 becomes 0.
            if (IsImage(para.ParentNode))
            {
                var objectXuAufrAdresse = para.ParentNode as Shape;
                if (objectXuAufrAdresse != null)
                {
                    rptPar.LeftIndent = new RDLSize((float)Math.Max(para.ParagraphFormat.LeftIndent, 0), RDLSize.UnitType.point); // In Localreport ust Image immer direkt nach LeftBorder gelegt werden. 
                    rptPar.RightIndent = new RDLSize((float)Math.Max(para.ParagraphFormat.RightIndent, 0), RDLSize.UnitType.point); // In Localreport ust Image immer direkt nach RightBorder gelegt werden. 
                }
            }
            else
            {
                // Bei gelegtem Image mit nachfolgenden Paragraph, werden die LeftIndent wegen RDLcontainer geaendert. Die Bildung des Containers wird hier beschrieben: TorderelEntity.FillParent()
                if (parent != null)
                {
                    // Without its own entity the paragraph is indented by the parent's X;
                    // otherwise it is indented by its offset from the parent. For example, an
                    // entity at X 72 inside a parent at X 60 gives 12 points.
                    rptPar.LeftIndent = prev == null ? new RDLSize(parent.Rectangle.X, RDLSize.UnitType.point) : new RDLSize(prev.Rectangle.X - parent.Rectangle.X, RDLSize.UnitType.point);
                }
                rptPar.RightIndent = new RDLSize((float)Math.Max(para.ParagraphFormat.RightIndent, 0), RDLSize.UnitType.point);
            }
            float max = (float)Helper.GetMaxFontSize(para);
            TorderelEntity first = wordObjectsDLayoutEnum.DictTorderelEntitiesNodes[entity.PageIndex].Where(ent => (para.Runs.Count > 0) && ent.Key.Equals(para.Runs[0])).Select(ent => ent.Value).FirstOrDefault();
            if (first == null)
            {
                first = wordObjectsDLayoutEnum.DictTorderelEntitiesNodes[entity.PageIndex].Where(ent => (para.ChildNodes.Count > 0) && ent.Key.Equals(para.ChildNodes[0])).Select(ent => ent.Value).FirstOrDefault();
            }
            // Space before and after come from Helper and are clamped to zero, so a negative
            // result becomes 0.
            float spaceBefore = Math.Max(0f, Helper.SpaceBefore(para, entity, wordObjectsDLayoutEnum));
            float spaceAfter = Math.Max(0, Helper.SpaceAfter(para, entity, wordObjectsDLayoutEnum));
            rptPar.SpaceBefore = new RDLSize(spaceBefore, RDLSize.UnitType.point);
            rptPar.SpaceAfter = new RDLSize(spaceAfter, RDLSize.UnitType.point);
            //Bei mehrfachem Zeilenabstand:
            if (para.ParagraphFormat.LineSpacingRule == LineSpacingRule.Multiple && para.ParagraphFormat.LineSpacing > 0) 
            {
                // For Multiple spacing, LineSpacing is in points with 12 meaning single spacing,
                // so the excess over 12 is added to SpaceAfter. A spacing of 1.5 lines (18) adds 6
                // points, while a value under 12 lowers SpaceAfter.
                var visLayKoeff = para.ParagraphFormat.LineSpacing - 12d;
                rptPar.SpaceAfter = new RDLSize((float)(spaceAfter + visLayKoeff), RDLSize.UnitType.point);
            }
            if (para.ParagraphFormat.IsListItem)
            {
                // Every list item is shown as bulleted, numbered lists included. The zero-based
                // Word list level becomes a one-based RDL level, and the list's number position
                // replaces any left indent set above.
                rptPar.ListStyle = Paragraph.ListStyleEnum.Bulleted;
                rptPar.ListLevel = para.ListFormat.ListLevelNumber + 1;
                rptPar.LeftIndent = new RDLSize((float)para.ListFormat.ListLevel.NumberPosition, RDLSize.UnitType.point);
            }
            // The final left indent is converted to millimetres and clamped at zero, whichever
            // branch above set it.
            rptPar.LeftIndent = new RDLSize(Math.Max(rptPar.LeftIndent.ToMM(), 0), RDLSize.UnitType.mm);
            // The paragraph is appended, so paragraphs appear in the textbox in call order.
            txt.Paragraphs.Add(rptPar);
        }

        /// <summary>
        /// Erstellt das Rechteck aus Tabelle. 
        /// </summary>
        /// <param name="rect">Ein <see cref="T:Rectangle" />, in dem Tablix plaziert ist.</param>
        /// <param name="entity">TorderelEntity für Iteration.</param>
        /// <param name="node">Ein Block-Level-Knoten (Node) des Dokuments.</param>
        private void CreateReportRectangle(out Torderel.Irw.SystemComponents.IrwDruck.RDL.Model.Rectangle rect, TorderelEntity entity, Aspose.Words.Node node)
        {
            TorderelEntity ent = entity;
            // The rectangle takes the entity's layout box. Here node as Cell yields null when a
            // row is passed in from CreateReportRow.
            rect = Report.CreateRectangle(ent.Rectangle);
            CloneCellStyle(rect, node as Cell);
            if (entity.Type == LayoutEntityType.Page)
            {
                // For page entities the size is cut so the rectangle ends by 593 points across and
                // 840 points down. Left 50 with Width 600 gives a width of 543, while Width 500
                // stays 500.
                rect.Width = new RDLSize(Math.Min(593 - entity.Rectangle.Left, entity.Rectangle.Width), RDLSize.UnitType.point);
                rect.Height = new RDLSize(Math.Min(840 - entity.Rectangle.Top, entity.Rectangle.Height), RDLSize.UnitType.point);
            }
            rect.Name = this.GetName(entity.PageIndex, Resources.nameShapeText);
            this.AddItem(rect.Name, rect);
            rect.ZIndex = GetShapeZIndex(rect, entity);
            if (this.ReportFormat == Torderel.Irw.SystemComponents.IrwDruck.Kernel.Converter.ReportFormat.EditLayout)
            {
                // Only EditLayout keeps the rectangle in the page's rectangles list.
                this.rectangles[entity.PageIndex].Add(rect);
            }
        }

        /// <summary>
        /// Erstellt die Reihe aus Tabelle.
        /// </summary>
        /// <param name="entity">TorderelEntity für Iteration.</param>
        /// <param name="node">Ein Block-Level-Knoten (Node) des Dokuments.</param>
        private void CreateReportRow(TorderelEntity entity, Node node)
        {
            Torderel.Irw.SystemComponents.IrwDruck.RDL.Model.Rectangle rect;
            TRow row = node as TRow;
            CreateReportRectangle(out rect, entity, node);
            // Expects the entity's node to lie in a body or a header/footer, because
            // GetParentTextBox returns null otherwise and the next lines use the result directly.
            Torderel.Irw.SystemComponents.IrwDruck.RDL.Model.Textbox parent = GetParentTextBox(entity);
            Torderel.Irw.SystemComponents.IrwDruck.RDL.Model.Paragraph curpara = Report.CreateParagraph();
            // Each row adds one paragraph holding one text run to the body, header or footer
            // textbox of its page.
            parent.Paragraphs.Add(curpara);
            TextRun run = Report.CreateTextRun();
            //if  the paraghraph is the first in Textbox, then add space
            if (parent.Paragraphs.Count == 1)
            {
                // For the first paragraph the gap above is the height minus Y, at least 0. Height
                // 30 at Y 10 gives 20 points, and at Y 40 it gives 0.
                float spaceBefore = Math.Max(0, entity.Rectangle.Height - entity.Rectangle.Y);
                curpara.SpaceBefore = new RDLSize(spaceBefore, RDLSize.UnitType.point);
            }
            else if (row != null)
            {
                // Later paragraphs take their room from blanks sized to the row's width and height
                // in the table's font; a node that is not a row adds an empty run.
                FillTxtRunWithBlanks(curpara, run, row.ParentTable.Style.Font, entity.Rectangle.Width, entity.Rectangle.Height);
            }
            curpara.TextRuns.Add(run);
            if (ReportFormat == ReportFormat.EditLayout)
            {
                // Unlike CreateReportRow1, this method places the rectangle on the page only in
                // EditLayout.
                pages[entity.PageIndex].CreateReportItems();
                pages[entity.PageIndex].ReportItems.Add(rect);
            }
        }

        /// <summary>
        /// Picks the page's body, header or footer textbox from the entity node's ancestors, and a
        /// body ancestor takes precedence. The result is null when the node has neither a body nor
        /// a header/footer ancestor.
        /// </summary>
        private Torderel.Irw.SystemComponents.IrwDruck.RDL.Model.Textbox GetParentTextBox(TorderelEntity entity)
        {
            Torderel.Irw.SystemComponents.IrwDruck.RDL.Model.Textbox parent = null;
            if (entity.Node.GetAncestor(NodeType.Body) != null)
            {
                parent = this.textBody[entity.PageIndex];
            }
            else
            {
                Node ance = entity.Node.GetAncestor(NodeType.HeaderFooter);
                if (ance != null)
                {
                    parent = ((Aspose.Words.HeaderFooter)ance).IsHeader ? this.textHeader[entity.PageIndex] : this.textFooter[entity.PageIndex];
                }
            }
            return parent;
        }

        /// <summary>
        /// Erstellt die Reihe aus Tabelle.
        /// </summary>
        /// <param name="entity">TorderelEntity für Iteration.</param>
        /// <param name="node">Ein Block-Level-Knoten (Node) des Dokuments.</param>
        private void CreateReportRow1(TorderelEntity entity, Node node)
        {
            // Wraps a whole table: the rectangle takes the entity's box, and the tablix inside it
            // takes the entity's size. CloneTablixFromTable places the tablix at 0,0 relative to
            // the rectangle.
            Torderel.Irw.SystemComponents.IrwDruck.RDL.Model.Rectangle rect = Report.CreateRectangle(entity.Rectangle);
            Torderel.Irw.SystemComponents.IrwDruck.RDL.Model.Tablix tablix;
            CreateReportTablix(out tablix, entity);
            rect.Name = this.GetName(entity.PageIndex, Resources.nameRect);
            this.AddItem(rect.Name, rect);
            rect.ZIndex = GetShapeZIndex(rect, entity);
            rect.CreateReportItems();
            tablix.Height = new RDLSize(entity.Rectangle.Height, RDLSize.UnitType.point);
            tablix.Width = new RDLSize(entity.Rectangle.Width, RDLSize.UnitType.point);
            rect.ReportItems.Add(tablix);
            // Sets the rectangle's height to the tablix height, which is the entity's height.
            rect.Height = tablix.Height;
            // This rectangle is added to the page and to rectangles in every format, not only in
            // EditLayout.
            this.pages[entity.PageIndex].CreateReportItems();
            this.pages[entity.PageIndex].ReportItems.Add(rect);
            this.rectangles[entity.PageIndex].Add(rect);
        }

        /// <summary>
        /// Erstellt <see cref="T:Tablix" /> aus Table.
        /// </summary>
        /// <param name="tablix">Ein <see cref="T:Tablix" /> für erstellte Tabelle.</param>
        /// <param name="entity">TorderelEntity für Iteration.</param>
        private void CreateReportTablix(out RDL.Model.Tablix tablix, TorderelEntity entity)
        {
            // data is cleared before CloneTablixFromTable, so the lookup below cannot match
            // entries left over from an earlier table.
            this.matrix.Clear();
            this.data.Clear();
            this.CloneTablixFromTable(out tablix, entity);
            // Every cell rectangle recorded by CreateReportCell is tried. cellReportitem is not
            // cleared, so cells of other tables are tried as well and are skipped when no data
            // entry holds them.
            foreach (var item in this.cellReportitem)
            {
                Cell cell = item.Key as Cell;
                // When several entries contain the cell, the one whose first row has the fewest
                // cells is chosen. When none does, FirstOrDefault returns a pair with a null Key
                // and the cell is skipped.
                IOrderedEnumerable<KeyValuePair<Tablix, TableData>> ordered = this.data.Where(c => c.Value.AllCells.Contains(cell)).OrderBy(c => c.Value.Cells[0].Count);
                KeyValuePair<Tablix, TableData> pair = ordered.FirstOrDefault();
                if (pair.Key != null)
                {
                    Tablix tabl = pair.Key;
                    TableData tableData = pair.Value;
                    var rows = tableData.Cells.FirstOrDefault(c => c.Contains(cell));
                    // Positions come from the TableData cell grid: a cell third in the second row
                    // maps to TablixRows[1].TablixCells[2]. Positions outside the tablix body are
                    // skipped.
                    int rowIndex = tableData.Cells.IndexOf(rows);
                    int colIndex = tableData.Cells[rowIndex].IndexOf(cell);
                    if (rowIndex < tabl.TablixBody.TablixRows.Count && colIndex < tabl.TablixBody.TablixRows[rowIndex].TablixCells.Count)
                    {
                        Torderel.Irw.SystemComponents.IrwDruck.RDL.Model.TablixCell tCell = tabl.TablixBody.TablixRows[rowIndex].TablixCells[colIndex];
                        CloneTablixCellFromCell(cell, tCell);
                        // The recorded rectangle becomes the cell's contents, and the ColSpan of
                        // the existing contents is kept.
                        tCell.CellContents = tCell.CreateCellContents(item.Value, tCell.CellContents.ColSpan);
                        item.Value.Remove();
                    }
                }
            }
        }

        /// <summary>
        /// Kopiert die <see cref="T:TablixCell" />-Style aus andere <see cref="T:TablixCell" />-Element.
        /// </summary>
        /// <param name="cell">Anfangsy- <see cref="T:TablixCell" />-Element, aus dem die Style kopiert wird.</param>
        /// <param name="tCell">Anzielnde <see cref="T:TablixCell" />-Element.</param>
        private void CloneTablixCellFromCell(Cell cell, Torderel.Irw.SystemComponents.IrwDruck.RDL.Model.TablixCell tCell)
        {
            // Nothing happens if cell, tCell or its contents is null. Otherwise the first
            // Rectangle under the contents receives the Word cell's style, and First throws if
            // there is none.
            if (tCell != null && tCell.CellContents != null && cell != null)
            {
                Torderel.Irw.SystemComponents.IrwDruck.RDL.Model.Rectangle rect = tCell.CellContents.Descendants<Torderel.Irw.SystemComponents.IrwDruck.RDL.Model.Rectangle>().First();
                CloneCellStyle(rect, cell);
            }
        }

        /// <summary>
        /// Klont die <see cref="T:Tablix" />-Style aus Tabelle.
        /// </summary>
        /// <param name="tablix">Ein <see cref="T:Tablix" />, dessen Style aus Tabelle geklont wird.</param>
        /// <param name="entity">TorderelEntity für Iteration.</param>
        private void CloneTablixFromTable(out RDL.Model.Tablix tablix, TorderelEntity entity)
        {
            tablix = Report.CreateTablix();
            tablix.Name = GetName(entity.PageIndex, Resources.nameTablix);
            AddItem(tablix.Name, tablix);
            // The tablix sits at 0,0 because CreateReportRow1 puts it inside a rectangle that
            // carries the entity's position.
            tablix.Left = new RDLSize(0, RDLSize.UnitType.point);
            tablix.Top = new RDLSize(0, RDLSize.UnitType.point);
            MergeTablixColumns(tablix, entity);
            MergeTablixRows(tablix, entity);
        }
    }
}
