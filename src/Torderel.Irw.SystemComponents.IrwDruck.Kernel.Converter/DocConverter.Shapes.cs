/*
 * Turns Word layout entities (Aspose.Words nodes, each tied to a page index and a layout
 * rectangle) into RDL report items that hang under one page Rectangle per page. ProcessShapes
 * walks the per-page entity dictionaries and converts shape nodes in ascending ZOrder, then
 * converts the separate Shapes collection. CreateReportItem dispatches other layout entities by
 * type. Every shape item is added to pages[PageIndex], so CreatePageItem must have registered that
 * page first. The per-page done sets keep a node from being converted twice in EditLayout, and
 * text shapes are rebuilt paragraph by paragraph, with negative paragraph indents afterwards
 * folded into the textbox position and width.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;

using Aspose.Words;
using Aspose.Words.Drawing;
using Aspose.Words.Fields;
using Aspose.Words.Layout;
using Aspose.Words.Markup;
using Aspose.Words.Tables;

using Torderel.Irw.SystemComponents.IrwDruck.Kernel.Properties;
using Torderel.Irw.SystemComponents.IrwDruck.RDL.Model;

using Paragraph = Torderel.Irw.SystemComponents.IrwDruck.RDL.Model.Paragraph;
using Rectangle = Torderel.Irw.SystemComponents.IrwDruck.RDL.Model.Rectangle;

namespace Torderel.Irw.SystemComponents.IrwDruck.Kernel.Converter
{
    public partial class DocConverter
    {
        private void ProcessShapes()
        {
            foreach (Dictionary<Node, TorderelEntity> dictPage in this.wordObjectsDLayoutEnum.DictTorderelEntitiesNodes.Values)
            {
                // An empty page dictionary is skipped because First() further down would throw on
                // it.
                if (dictPage.Count == 0)
                {
                    continue;
                }

                // Only entries whose entity node is a Shape are kept, and each key is cast to
                // Shape. Both branches of the conditional read the same ZOrder, so the list is
                // ordered by the shape's ZOrder alone.
                var entities =
                    dictPage.Where(entity => entity.Value.Node.NodeType == NodeType.Shape).OrderBy(item => item.Value.Node.NodeType == NodeType.Shape ? ((Shape)(object)item.Key).ZOrder : ((Shape)(object)item.Key).ZOrder).ToList();
                // The page index comes from the first entry, so every entity in one dictionary is
                // taken to belong to the same page.
                int page = dictPage.First().Value.PageIndex;

                // searche max zindex
                var rectangleItems = this.pages[page].Descendants<ReportItem>();
                if (rectangleItems != null)
                {
                    // Records the highest ZIndex among all report items already under the page
                    // rectangle, or 10 when it has none; for example, items with ZIndex 3 and 7
                    // give 7.
                    this.maxZindex[dictPage.First().Value.PageIndex] = rectangleItems.Count() == 0 ? 10 : rectangleItems.Max(sh => sh.ZIndex);
                }

                // Of this projection, only shape and zindex are read again below.
                var result =
                    entities.Select(
                            it => new { 
                                shape   = it.Value, 
                                name    = it.Key.GetText(), 
                                zindex  = ((Shape)(object)it.Key).ZOrder, 
                                width   = it.Value.Rectangle.Width, 
                                type    = it.Value.Node.NodeType == NodeType.Shape ? ((Shape)(object)it.Key).ShapeType : ShapeType.Rectangle, 
                                wrap    = it.Value.Node.NodeType == NodeType.Shape ? ((Shape)(object)it.Key).WrapType : WrapType.None, 
                                Rectangle = it.Value.Rectangle }).ToList();
                
                // add textboxes befor rest
                if (entities.Any())
                {
                    // Shapes are created in ascending ZOrder, and counter grows by one for each
                    // shape converted.
                    foreach (var entity in result.OrderBy(d => d.zindex))
                    {
                        this.CreateReportShapeImageWithZIndex(entity.shape);
                        this.counter++;
                    }
                }
            }

            // process rest shapes
            foreach (var gObject in this.wordObjectsDLayoutEnum.Shapes)
            {
                // These shapes go through the one-argument CreateReportShapeImage overload, after
                // all per-page shapes have been handled.
                this.CreateReportShapeImage(gObject);
                this.counter++;
            }
        }

        private void ProcessVariables()
        {
            // A Variables collection is created only when there is at least one mapping; with
            // none, the loop below adds nothing and Variables is left untouched.
            if (this.variableMapping.Any())
            {
                this.Report.Variables = this.Report.CreateVariables();
            }

            foreach (var pair in this.variableMapping)
            {
                this.Report.Variables.Add(pair.Value);
            }
        }

        #region Create

        private void CreatePageItem(TorderelEntity entity)
        {
            Rectangle rect;
            CreateReportRectangle(out rect, entity, entity.Node);
            // Each page becomes a Rectangle 100 mm high, placed under the previous pages by its
            // index.
            rect.Height = new RDLSize(100f, RDLSize.UnitType.mm).ToMM();
            rect.Width = 205f;
            // Top is 842 points times (PageIndex − 1); page 1 sits at 0 and page 3 at 1684 points,
            // converted to millimetres.
            rect.Top = new RDLSize(842 * (entity.PageIndex - 1), RDLSize.UnitType.point).ToMM();
            rect.Left = new RDLSize(0, RDLSize.UnitType.point).ToMM();
            // The name gets the page index as two digits, so page 4 ends in "04".
            rect.Name = Resources.namePage + entity.PageIndex.ToString("00");
            // Only the first rectangle built for a page index is registered and added to the body;
            // a later call for the same index builds one that is then dropped.
            if (!this.pages.ContainsKey(entity.PageIndex))
            {
                this.pages.Add(entity.PageIndex, rect);
                this.Report.Body.ReportItems.Add(rect);
            }
        }

        private void CreateReportShapeImageWithZIndex(TorderelEntity torderelEntity)
        {
            // if this report object is an image
            var shape1 = torderelEntity.Node as Shape;

            // Shapes that carry an image go straight to image creation; everything else goes
            // through CreateReportFromShape and its checks.
            if (shape1 != null && shape1.HasImage)
            {
                this.CreateReportShapeImage(torderelEntity, (Shape)torderelEntity.Node);
                return;
            }

            this.CreateReportFromShape(torderelEntity, torderelEntity.Node);
        }

        private static void CorrectLeftIndent(Textbox textbox)
        {
            // When no paragraph has a left indent, or the smallest one is not negative, the method
            // leaves the textbox unchanged.
            var leftIndent = textbox.Paragraphs.Where(par => par.LeftIndent != null).ToArray();
            if (!leftIndent.Any())
            {
                return;
            }

            var min = leftIndent.Min(par => par.LeftIndent.ToMM());
            if (min >= 0)
            {
                return;
            }

            // Every left indent is raised by |min|, so the most negative one becomes 0; indents of
            // −5 and 2 mm become 0 and 7 mm, and a null indent becomes 5 mm.
            foreach (var paragraph in textbox.Paragraphs)
            {
                paragraph.LeftIndent = new RDLSize((paragraph.LeftIndent == null ? 0 : paragraph.LeftIndent.ToMM()) + Math.Abs(min), RDLSize.UnitType.mm);
            }

            // A textbox at Left 0 is moved right by |min| and widened, and the grandparent
            // Rectangle, if there is one, is moved left by |min|, but not below 0.
            if ((float)textbox.Left == 0f)
            {
                textbox.Left = new RDLSize(textbox.Left.ToMM() + Math.Abs(min), RDLSize.UnitType.mm);
                textbox.Width = new RDLSize(Math.Max(0, textbox.Width.ToMM() + Math.Abs(min)), RDLSize.UnitType.mm);
                if (textbox.Parent != null && textbox.Parent.Parent != null)
                {
                    var rect = textbox.Parent.Parent as Rectangle;
                    if (rect != null)
                    {
                        rect.Left = new RDLSize(Math.Max(0, rect.Left == null ? 0 : rect.Left.ToMM() - Math.Abs(min)), RDLSize.UnitType.mm);
                    }
                }
            }
            else
            {
                // Otherwise the textbox moves left by |min| and grows by |min|, so the text keeps
                // its place; Left 20 mm with min −5 gives Left 15 mm. Left is clamped at 0, while
                // the width still grows by the full |min|.
                textbox.Left = new RDLSize(Math.Max(0, textbox.Left.ToMM() - Math.Abs(min)), RDLSize.UnitType.mm);
                textbox.Width = new RDLSize(textbox.Width.ToMM() + Math.Abs(min), RDLSize.UnitType.mm);
            }
        }

        private static void CorrectRightIndent(Textbox textbox)
        {
            var rightIndent = textbox.Paragraphs.Where(par => par.RightIndent != null).ToArray();
            if (!rightIndent.Any())
            {
                return;
            }

            var min = rightIndent.Min(par => par.RightIndent.ToMM());
            // Only a negative smallest right indent matters: right indents −3 and 1 mm become 0
            // and 4 mm, and the width grows by 3 mm while Left stays.
            if (min < 0)
            {
                foreach (var paragraph in textbox.Paragraphs)
                {
                    paragraph.RightIndent = new RDLSize((paragraph.RightIndent == null ? 0 : paragraph.RightIndent.ToMM()) + Math.Abs(min), RDLSize.UnitType.mm);
                }
                textbox.Width = new RDLSize(textbox.Width.ToMM() + Math.Abs(min), RDLSize.UnitType.mm);
            }
        }

        private void CreateReportItem(TorderelEntity entity, Node node)
        {
            switch (entity.Type)
            {
                case LayoutEntityType.Page:
                    // page is RDL Rectangle
                    this.CreateReportPage(entity, node);
                    break;
                case LayoutEntityType.Column:
                    this.CreateReportColumn(entity, node);
                    break;
                case LayoutEntityType.Row:
                    // row is RDL Rectangle
                    this.CreateReportRow(entity, node);
                    break;
                case LayoutEntityType.Cell:
                    // cell is RDL TableCell
                    var cell = node as Cell;
                    // A cell that continues a vertical merge from the cell above is skipped, so a
                    // merged block yields one report cell.
                    if (cell != null && cell.CellFormat.VerticalMerge != CellMerge.Previous)
                    {
                        this.CreateReportCell(entity, cell);
                    }
                    break;
                case LayoutEntityType.Span:
                    // Spans are converted only when their Kind is "SHAPE", and Line entities only
                    // in the EditLayout format.
                    if (entity.Kind == "SHAPE")
                    {
                        this.CreateReportSpan(entity, node);
                    }
                    break;
                case LayoutEntityType.Line:
                    if (this.ReportFormat == ReportFormat.EditLayout)
                    {
                        this.CreateReportLine(entity, node);
                    }

                    break;
                case LayoutEntityType.HeaderFooter:
                    this.CreateReportHeaderFooter(entity, node);
                    break;
                case LayoutEntityType.None:
                case LayoutEntityType.Footnote:
                case LayoutEntityType.Endnote:
                case LayoutEntityType.TextBox:
                case LayoutEntityType.Comment:
                case LayoutEntityType.NoteSeparator:
                    break;
                default:
                    // The listed note, comment and textbox entity types are ignored on purpose;
                    // any value not listed throws.
                    throw new ArgumentOutOfRangeException();
            }
        }

        private void CreateReportFromShape(TorderelEntity entity, Node node)
        {
            // In EditLayout, a node already in the page's done set is not converted again.
            if (this.done[entity.PageIndex].Contains(node) && this.ReportFormat == ReportFormat.EditLayout)
            {
                return;
            }

            if (!IsImage(node))
            {
                return;
            }

            var shape = node as Shape;
            if (shape != null && shape.HasImage)
            { this.CreateReportShapeImage(entity, shape); }
            else
            { this.CreateReportShapeText(entity, node); }
            // The result of node as Shape is recorded in the done set, which later EditLayout
            // passes check.
            this.done[entity.PageIndex].Add(shape);
        }

        private void CreateReportShapeText(TorderelEntity entity, Node node)
        {
            Shape shape = node as Shape;
            if (shape == null)
            {
                return;
            }

            ReportItem item;
            RectangleF bound = GetRectangleShape(entity, node);

            // The bound is clipped so that it stays 2 units inside a 595 × 842 area; with Left 500
            // and Width 120, the width becomes 93.
            float width = 595f - bound.Left - 2;
            float height = 842f - bound.Top - 2;
            bound.Width = Math.Min(width, bound.Width);
            bound.Height = Math.Min(height, bound.Height);

            // Lines and straight connectors become line items, a Rectangle shape with no paragraph
            // becomes an RDL rectangle, and every other shape becomes a textbox.
            if (shape.ShapeType == ShapeType.StraightConnector1 || shape.ShapeType == ShapeType.Line)
            {
                this.CreateReportLineItem(out item, entity, bound, shape);
            }
            else if (shape.ShapeType == ShapeType.Rectangle && shape.FirstParagraph == null)
            {
                this.CreateReportRectangleItem(out item, entity, bound, shape);
            }
            else
            {
                this.CreateReportTextBoxItem(out item, entity, shape, bound);
            }

            // ZIndex is set here for every kind of item, after the creator methods.
            item.ZIndex = this.GetShapeZIndex(item, entity);

            this.pages[entity.PageIndex].CreateReportItems();
            this.pages[entity.PageIndex].ReportItems.Add(item);
            // The item is added to its page rectangle and also registered under its name through
            // AddItem.
            this.AddItem(item.Name, item);
        }

        private void CreateReportTextBoxItem(out ReportItem item, TorderelEntity entity, Shape shape, RectangleF bound)
        {
            item = this.Report.CreateTextBox();
            var txt = (Textbox)item;
            // textShape keeps the most recent text shape textbox for each page.
            this.textShape[entity.PageIndex] = txt;
            txt.Name = GetName(entity.PageIndex, Resources.nameShapeText);
            txt.ZIndex = this.GetShapeZIndex(item, entity);

            // The paragraphs are the page entities whose ParentNode is this shape, in dictionary
            // order; the textbox paragraphs are cleared first, so only these remain.
            var childNodesAsParagraphs = this.wordObjectsDLayoutEnum.DictTorderelEntitiesNodes[entity.PageIndex].Where(nd => nd.Value.ParentNode == shape).Select(nd => nd.Value.Node).ToList();
            txt.Paragraphs.Clear();
            foreach (var parNode in childNodesAsParagraphs)
            {
                // A paragraph is converted only if its node is also a key of the page dictionary.
                if (this.wordObjectsDLayoutEnum.DictTorderelEntitiesNodes[entity.PageIndex].ContainsKey(parNode))
                {
                    var torderelEntity = this.wordObjectsDLayoutEnum.DictTorderelEntitiesNodes[entity.PageIndex][parNode];
                    this.CreateTextBoxFromParagraph(txt, torderelEntity);
                }
            }

            // Geometry is copied after the paragraphs are built, and the width is then expressed
            // in points.
            txt.CloneRectangle(bound);
            txt.Width = new RDLSize(txt.Width.ToPoints(), RDLSize.UnitType.point);

            if (this.ReportFormat == ReportFormat.EditLayout)
            {
                this.textboxes[entity.PageIndex].Add(txt, txt.Height);
            }

            txt.Style.BackgroundColor = Helper.GetColorFromFontColor(shape.FillColor);
            txt.Style.BackgroundColor = shape.FillColor;
            txt.Style.Border = this.Report.CreateBorder();
            // A border style is set only for stroked shapes, while border colour and width are
            // always set.
            if (shape.Stroked)
            {
                txt.Style.Border.Style = Helper.GetBorderFromDashStyle(shape.Stroke.DashStyle);
            }

            txt.Style.Border.Color = Helper.GetColorFromFontColor(shape.StrokeColor);
            txt.Style.Border.Width = new RDLSize(Helper.GetLineWidth(shape.StrokeWeight), RDLSize.UnitType.point);
            // The indent corrections run last because they adjust the Left and Width that were
            // just copied from the bound.
            CorrectLeftIndent(txt);
            CorrectRightIndent(txt);
        }

        private void CreateReportRectangleItem(out ReportItem rect, TorderelEntity entity, RectangleF bound, Shape shape)
        {
            rect = this.Report.CreateRectangle(bound);
            rect.Style.BackgroundColor = Helper.GetColorFromFontColor(shape.FillColor);
            rect.Style.Border = this.Report.CreateBorder();
            if (shape.Stroked)
            {
                rect.Style.Border.Style = Helper.GetBorderFromDashStyle(shape.Stroke.DashStyle);
            }

            rect.Style.Border.Color = Helper.GetColorFromFontColor(shape.StrokeColor);
            rect.Name = GetName(entity.PageIndex, Resources.nameRectangle);
            rect.Style.Border.Width = new RDLSize(Helper.GetLineWidth(shape.StrokeWeight), RDLSize.UnitType.point);
            rect.ZIndex = this.GetShapeZIndex(rect, entity);
        }

        private void CreateTextBoxFromParagraph(Textbox txt, TorderelEntity entity)
        {
            Aspose.Words.Paragraph para = entity.Node as Aspose.Words.Paragraph;
            // In EditLayout, a Word paragraph that is already done adds no second RDL paragraph.
            if (this.done[entity.PageIndex].Contains(para) && this.ReportFormat == ReportFormat.EditLayout)
            {
                return;
            }

            CreateTextBoxFromSingleParagraph(txt, entity, para);
        }

        private void CreateTextBoxFromSingleParagraph(Textbox txt, TorderelEntity entity, Aspose.Words.Paragraph para)
        {
            Paragraph par;
            this.CreateReportParagraph(out par, entity, txt, para);
            bool firstTextRun = false;

            if (para != null && para.ChildNodes.Count > 0)
            {
                foreach (Node textRunInPara in para.ChildNodes)
                {
                    // Child nodes with no layout entity on this page produce no text.
                    KeyValuePair<Node, TorderelEntity> foundEntity = this.wordObjectsDLayoutEnum.DictTorderelEntitiesNodes[entity.PageIndex].FirstOrDefault(item => item.Key == textRunInPara);
                    if (foundEntity.Key == null)
                    {
                        continue;
                    }

                    var prevEntity = this.wordObjectsDLayoutEnum.GetPreviousEntity(entity, textRunInPara);
                    var prevRun = prevEntity == null ? null : prevEntity.Node as Aspose.Words.Run;
                    // When the previous entity is a Run that lies higher on the page (previous Top
                    // 100, current Top 114), the current run starts a new line, and par is
                    // replaced through ref by a new paragraph.
                    if (prevEntity != null && prevRun != null && prevEntity.Rectangle.Top < foundEntity.Value.Rectangle.Top)
                    {
                        //Für den TextRun nachvollziehen, in welcher Zeile der vorhergegangene TextRun war.
                        CreateNewParagraphForNewLine(txt, ref par, foundEntity.Value, prevEntity, prevRun);
                    }

                    // An entity whose text is this single character gets no text run, though the
                    // line break check above has already run for it.
                    if (foundEntity.Value.Text == "\u0098")
                    {
                        continue;
                    }

                    Aspose.Words.Run textRun;
                    // For a SmartTag, its first child is taken as the run.
                    if (textRunInPara is SmartTag)
                    {
                        var tag = textRunInPara as SmartTag;
                        textRun = tag.FirstChild as Aspose.Words.Run;
                    }
                    else
                    {
                        textRun = textRunInPara as Aspose.Words.Run;
                    }

                    // While firstTextRun is false, runs extend the current paragraph.
                    // TextRunNeuErstellen can set the flag through ref, and after that every later
                    // child goes through TextRunNeuErstellen.
                    if (textRun != null && !firstTextRun)
                    {
                        // special case for images in textrun handled in TextRunWeiterFuellen
                        par = this.TextRunWeiterFuellen(txt, entity, para, textRun, foundEntity, par);
                    }
                    else
                    {
                        par = this.TextRunNeuErstellen(txt, entity, textRunInPara, par, foundEntity, ref firstTextRun);
                    }
                }
            }
            else
            {
                // A null or empty Word paragraph still gets one empty text run in its RDL
                // paragraph.
                var textRun = this.Report.CreateTextRun();
                par.TextRuns.Add(textRun);
            }

            // The Word paragraph is marked done on its page once it has been converted.
            this.done[entity.PageIndex].Add(para);
        }
        #endregion
    }
}
