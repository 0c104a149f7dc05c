/*
 * Converts laid-out Word document nodes into RDL report items. Page, column and header/footer
 * entities become rectangles holding text boxes, which are kept in per-page maps. Line entities
 * find the text box their paragraph belongs to, field starts become expression text runs, and
 * images become embedded images labelled image/png. Text-run helpers rebuild Word runs as report
 * text runs: they split paragraphs and add invisible non-breaking spaces, sized from layout
 * widths, in place of tabs, justified gaps and inline images. Shared per-page state (pages, done,
 * textHeader, textFooter, textBody) ties the steps together, so a page rectangle must exist before
 * anything is added to that page. In EditLayout mode the done sets stop a paragraph, field or
 * header/footer from being converted twice.
 */
using Aspose.Words;
using Aspose.Words.Drawing;
using Aspose.Words.Fields;
using Aspose.Words.Layout;
using Aspose.Words.Markup;
using Aspose.Words.Tables;
using Torderel.Framework.Diagnostics.RealTimeTracing;
using Torderel.Irw.SystemComponents.IrwDruck.Kernel.Properties;
using Torderel.Irw.SystemComponents.IrwDruck.RDL;
using Torderel.Irw.SystemComponents.IrwDruck.RDL.Converter;
using Torderel.Irw.SystemComponents.IrwDruck.RDL.Model;
using System;
using System.Collections.Generic;
using System.Linq;
using Paragraph = Torderel.Irw.SystemComponents.IrwDruck.RDL.Model.Paragraph;

namespace Torderel.Irw.SystemComponents.IrwDruck.Kernel.Converter
{
    public partial class DocConverter
    {
        #region Layout Utilities
        /// <summary>
        /// Emits report content for one non-run node into rptPar and returns that paragraph. Field
        /// starts, images anchored to their paragraph and tables each add a text run. A field end
        /// only lowers the ignoreTillEndOfField flag that a field start raised. Other node types
        /// leave rptPar and the flag unchanged.
        /// </summary>
        private Paragraph TextRunNeuErstellen(
            Textbox txt,
            TorderelEntity entity,
            Node nd,
            Paragraph rptPar,
            KeyValuePair<Node, TorderelEntity> ent,
            ref bool ignoreTillEndOfField
            )
        {
            FieldStart fStart = nd as FieldStart;
            FieldEnd fEnd = nd as FieldEnd;
            Shape shape = nd as Shape;
            Table table = nd as Table;
            Run run = nd as Run;

            // The field becomes a single expression run, so the flag is raised here and lowered
            // again only by the FieldEnd branch below.
            if (fStart != null)
            {
                TextRunFromFieldstart(fStart, rptPar);
                ignoreTillEndOfField = true;
            }
            else if(shape != null && shape.ShapeType == ShapeType.Image && shape.RelativeVerticalPosition == RelativeVerticalPosition.Paragraph)
            {
                TextRun shapeRun = AsposeExtension.CreateTextRun(Report);
                // Inline images are replaced by invisible spaces sized from the layout entity,
                // which also adds the image height to the paragraph's SpaceBefore. The empty
                // shapeRun is then added after them.
                if (shape.WrapType == WrapType.Inline)
                {
                    CreateSpacesToCorrectLayout(txt, ref rptPar, ent.Value, shape, shapeRun);
                }
                else if (shape.RelativeVerticalPosition != RelativeVerticalPosition.Paragraph)
                {
                    CreateSpacesToCorrectLayout(txt, ref rptPar, ent.Value, run, shapeRun);
                }
                rptPar.TextRuns.Add(shapeRun);
            }
            else if (table != null)
            {
                TextRun tableRun = AsposeExtension.CreateTextRun(Report);
                // A table is shown as blank space sized to the entity's width and height, using
                // the table style font.
                FillTxtRunWithBlanks(rptPar, tableRun, table.Style.Font, entity.Rectangle.Width, entity.Rectangle.Height);
                CopyFontStyle(tableRun, table.Style.Font);
                rptPar.TextRuns.Add(tableRun);
            }
            else if (fEnd != null)
            {
                ignoreTillEndOfField = false;
            }
            return rptPar;
        }

        /// <summary>
        /// Adds report runs for a Word run and returns the paragraph that now receives text, which
        /// can be a new one if the text was split. There are three cases: leading tab-like text
        /// becomes spaces, text without line-break characters is split into paragraphs, and any
        /// other text keeps its breaks as CRLF.
        /// </summary>
        private Paragraph TextRunWeiterFuellen(Textbox txt, TorderelEntity entity, Aspose.Words.Paragraph para, Run run, KeyValuePair<Node, TorderelEntity> ent, Paragraph rptPar)
        {
            string text = run.Text;
            // Tab-like runs contribute no visible text, only invisible spacing, and only when the
            // layout pair has a node.
            if (text.StartsWith("\t") || text.StartsWith("\uF09E"))
            {
                if (ent.Key != null)
                {
                    TextRun insteadOfTabRun = AsposeExtension.CreateTextRun(Report);
                    CopyFontStyle(insteadOfTabRun, run.Font);
                    CreateSpacesToCorrectLayout(txt, ref rptPar, ent.Value, run, insteadOfTabRun);
                }
            }
            else if (!text.Contains("\u000B") && !text.Equals("\uF038", StringComparison.Ordinal))
            {
                string[] parts = text.Split(new string[] { "\u000C" }, StringSplitOptions.None);

                for (int i = 0; i < parts.Length; i++)
                {
                    string part = parts[i];
                    if (part.Length > 0)
                    {
                        TextRun newRun = AsposeExtension.CreateTextRun(Report);
                        if (!String.IsNullOrEmpty(part))
                        {
                            newRun.Value = part;
                        }
                        CopyFontStyle(newRun, run.Font);
                        rptPar.TextRuns.Add(newRun);

                        // In justified paragraphs, padding is appended after each part to imitate
                        // the stretched word spacing.
                        if (run.ParentParagraph.ParagraphFormat.Alignment == ParagraphAlignment.Justify)
                            CreateSpacesToCorrectLayout(txt, ref rptPar, ent.Value, run, newRun);

                        if (i < parts.Length - 1)
                        {
                            // rptPar is replaced by the new paragraph, and the caller receives it
                            // through the return value.
                            CreateReportParagraph(out rptPar, entity, txt, para);
                        }
                    }
                }
            }
            else
            {
                TextRun newRun = AsposeExtension.CreateTextRun(Report);
                // Both line-break characters become CRLF inside one run instead of starting new
                // paragraphs.
                newRun.Value = (run.Text.Replace("\u000B", "\r\n").Replace("\uF038", "\r\n"));
                CopyFontStyle(newRun, run.Font);
                // The font size is overridden with the largest size reported for the paragraph, so
                // the broken lines keep the Word line height.
                newRun.Style.FontSize = new RDLSize((float)Helper.GetMaxFontSize(para, entity), RDLSize.UnitType.point);
                rptPar.TextRuns.Add(newRun);
            }
            return rptPar;
        }

        /// <summary>
        /// Turns a field into one expression run. If a variable is mapped to a field with the same
        /// field code, the run is "=Variables!&lt;name&gt;.Value". Otherwise it is the field's
        /// current result as a string literal, for example a result abc gives ="abc".
        /// </summary>
        private void TextRunFromFieldstart(FieldStart fiedstart, RDL.Model.Paragraph rptPar)
        {
            Aspose.Words.Fields.Field field = fiedstart.GetField();

            String fieldCode = field.GetFieldCode();
            // The match is by field code text, so the first mapping whose field code is equal
            // wins, even when it belongs to a different field node.
            string name = this.variableMapping.Where(m => m.Key.GetField().GetFieldCode() == fieldCode).Select(m => m.Value.Name).FirstOrDefault();

            if (!string.IsNullOrEmpty(name))
            {
                TextRun run = AsposeExtension.CreateTextRun(Report);
                run.Value = string.Format("={0}", string.Format("Variables!{0}.Value", name));
                CopyFontStyle(run, fiedstart.Font);
                rptPar.TextRuns.Add(run);
                return;
            }

            TextRun fallbackRun = AsposeExtension.CreateTextRun(Report);
            fallbackRun.Value = string.Format("={0}", string.Format("\"{0}\"", field.Result));
            CopyFontStyle(fallbackRun, fiedstart.Font);
            rptPar.TextRuns.Add(fallbackRun);
        }

        /// <summary>
        /// Globale Paragraphen für die neuer Zeile entsteht sind nicht im Report vorhanden.
        /// Muss also erstellt werden.
        /// </summary>
        private void CreateNewParagraphForNewLine(Textbox txt, ref Paragraph rptPar, TorderelEntity entity, TorderelEntity prevEntity, Run run)
        {
            // Builds the replacement paragraph from prevEntity and the Word paragraph, then hands
            // it back through rptPar.
            Paragraph newrptPar = null;

            TorderelEntity before = wordObjectsDLayoutEnum.GetPreviousEntity(entity, entity.Node);
            float lowerParagraphSpacing = Math.Max(entity.Rectangle.Y - before.Rectangle.Y - before.Rectangle.Height, 0);

            float ReportRemaingSpace = Math.Max(entity.Parent.Rectangle.Height - entity.Rectangle.Height - lowerParagraphSpacing, 0);

            // in report engine wird Abstand als Abstand zwischen den Paragraphen definiert

            //Abstand der unteren Paragraphen wird gerade hochgeschoben
            float reportSpace = Math.Max(0, (float)rptPar.SpaceAfter);

            // eigentlich sollte der zu ReportSpace hinzufügt werden, Funktioniert in Testfall aber nicht
            double successor = Math.Max(0, run.ParentParagraph.ParagraphFormat.LineSpacing - run.ParentParagraph.ParagraphFormat.Style.Font.Size);

            LineSpacingRule spreader = run.ParentParagraph.ParagraphFormat.LineSpacingRule;

            // The spacings set on the new paragraph end at zero for both SpaceBefore and
            // SpaceAfter, unless the adjacency check below sets SpaceAfter.
            CreateReportParagraph(out newrptPar, prevEntity, txt, run.ParentParagraph);
            newrptPar.SpaceAfter = new RDLSize(reportSpace, RDLSize.UnitType.point);
            newrptPar.SpaceBefore = new RDLSize((float)successor, RDLSize.UnitType.point);
            newrptPar.SpaceAfter = new RDLSize(0, RDLSize.UnitType.point);
            newrptPar.SpaceBefore = new RDLSize(0, RDLSize.UnitType.point);

            // The next Word paragraph is checked only if it has a layout entity on the same page.
            if (run.ParentParagraph.NextSibling != null && wordObjectsDLayoutEnum.DictTorderelEntitiesNodes[entity.PageIndex].ContainsKey(run.ParentParagraph.NextSibling))
            {
                // If this entity's bottom reaches the next paragraph's top minus the Word
                // SpaceAfter (0.001 tolerance), SpaceAfter is copied from Word. For example,
                // bottom 100+14=114 with next Y 120 and SpaceAfter 6 gives 114 >= 113.999, so 6pt.
                // With next Y 125 it stays 0.
                if ((entity.Rectangle.Y + entity.Rectangle.Height) >= wordObjectsDLayoutEnum.DictTorderelEntitiesNodes[entity.PageIndex][run.ParentParagraph.NextSibling].Rectangle.Y - run.ParentParagraph.ParagraphFormat.SpaceAfter - 0.001)
                {
                    double myReportSpace = Math.Max(entity.Parent.Rectangle.Height - entity.Rectangle.Height - successor, 0);
                    newrptPar.SpaceAfter = new RDLSize((float)run.ParentParagraph.ParagraphFormat.SpaceAfter, RDLSize.UnitType.point);
                }
            }
            rptPar = newrptPar;
        }

        /// <summary>
        /// Use &nbsp; symbol to correct note-space between justified words
        /// </summary>
        private void CreateSpacesToCorrectLayout(Textbox txt, ref Paragraph rptPar, TorderelEntity ent, Run run, TextRun oldrun)
        {
            // 2.3 am 19.01.2018 als Faktor gerundet, um horizontalle Streckung zu erreichen
            float widthOfNbsp = 0f;
            // Finds the layout entity of the node after the run on the same page, or null when
            // there is none.
            Run tryNextRun = run.NextSibling as Run;
            TorderelEntity nextEntity = run.NextSibling != null && wordObjectsDLayoutEnum.DictTorderelEntitiesNodes[ent.PageIndex].ContainsKey(run.NextSibling) ? wordObjectsDLayoutEnum.DictTorderelEntitiesNodes[ent.PageIndex][run.NextSibling] : null;
            // When the next sibling has no entity and is a "-" run, the entity of the node after
            // it is used instead.
            if (nextEntity == null && run.NextSibling != null && run.NextSibling.NextSibling != null && tryNextRun != null && tryNextRun.Text == "-")
            {
                // der next Entity kann ein PageBreak sein
                nextEntity = (run.NextSibling != null && run.NextSibling.NextSibling != null && wordObjectsDLayoutEnum.DictTorderelEntitiesNodes[ent.PageIndex].ContainsKey(run.NextSibling.NextSibling)) ? wordObjectsDLayoutEnum.DictTorderelEntitiesNodes[ent.PageIndex][run.NextSibling.NextSibling] : null;
            }
            // Tabs take the full width of their own entity, and this check comes first, so they
            // need no next entity.
            if (run.Text == "\t" || run.Text == "\uF09E")
            {
                widthOfNbsp = ent.Rectangle.Width;
            }
            else if (nextEntity != null && nextEntity.Rectangle.Y > ent.Rectangle.Y)
            {
                // The next entity lies lower, so it is on a new line and no padding is needed.
                widthOfNbsp = 0f;
            }
            else if (nextEntity != null)
            {
                // verwende Fix für Spaces
                if (ent.Kind == "SPACES")
                {
                    // On the same line only SPACES entities get padding; other kinds keep width 0
                    // and add nothing.
                    widthOfNbsp = ent.Rectangle.Width;
                }
            }
            else
            {
                // Without any next entity nothing is added.
                return;
            }

            // One non-breaking space per 2.3 points. For example, a width of 23 gives 10 spaces,
            // and justification reduces that to 9.
            int numberOfNonBreakingSpaces = (int)Math.Floor(widthOfNbsp / 2.3);
            // if Blocksatz, das letzte Leerzeichen unberücksichtigt lassen
            if (run.ParentParagraph.ParagraphFormat.Alignment == ParagraphAlignment.Justify && numberOfNonBreakingSpaces > 0)
            {
                // In justified paragraphs one space fewer is used.
                numberOfNonBreakingSpaces--;
            }


            if (numberOfNonBreakingSpaces > 0)
            {
                TextRun blankTextrun = AsposeExtension.CreateTextRun(Report);
                // The padding run has a fixed 8pt Arial font, so its width depends only on the
                // count.
                blankTextrun.Value = new String('\u00A0', numberOfNonBreakingSpaces);
                blankTextrun.Style.FontSize = new RDLSize(8f, RDLSize.UnitType.point);
                blankTextrun.Style.FontFamily = "Arial";
                // The colour comes from the background colour, so the spaces take up room without
                // being visible.
                blankTextrun.Style.Color = Helper.GetBackgroundColor(blankTextrun); //Unsichtbar machen
                rptPar.TextRuns.Add(blankTextrun);
            }
        }


        /// <summary>
        /// Pads the report paragraph in place of an inline image. The padding width comes from the
        /// image entity, and the paragraph's SpaceBefore is raised so the line is tall enough for
        /// the image height.
        /// </summary>
        private void CreateSpacesToCorrectLayout(Textbox txt, ref Paragraph rptPar, TorderelEntity ent, Shape shape, TextRun oldrun)
        {
            float widthOfNbsp;
            Node tryNextRun = shape.NextSibling;
            TorderelEntity nextEntity = shape.NextSibling != null && wordObjectsDLayoutEnum.DictTorderelEntitiesNodes[ent.PageIndex].ContainsKey(shape.NextSibling) ? wordObjectsDLayoutEnum.DictTorderelEntitiesNodes[ent.PageIndex][shape.NextSibling] : null;
            if (nextEntity == null && shape.NextSibling != null && shape.NextSibling.NextSibling != null && tryNextRun != null)
            {
                // der next Entity kann ein PageBreak sein
                nextEntity = (shape.NextSibling != null && shape.NextSibling.NextSibling != null && wordObjectsDLayoutEnum.DictTorderelEntitiesNodes[ent.PageIndex].ContainsKey(shape.NextSibling.NextSibling)) ? wordObjectsDLayoutEnum.DictTorderelEntitiesNodes[ent.PageIndex][shape.NextSibling.NextSibling] : null;
            }
            // The width always comes from this entity; the looked-up next entity does not affect
            // the result.
            widthOfNbsp = ent.Rectangle.Width;

            //HACK !!!!!!!!
            int numberOfNonBreakingSpaces = Math.Max((int)(widthOfNbsp / 2.4) - 1, 0);
            // The font size is at least 8pt. With an entity width of 30, (int)(30/2.4)-1 gives 11
            // spaces.
            double currentFontSize = Math.Max(shape.ParentParagraph.ParagraphFormat.Style.Font.Size, 8);
            // SpaceBefore grows by the image height beyond 1.5 line heights. For example, height
            // 40 at font 10 adds 40-15=25 points, and heights of 15 or less add nothing.
            rptPar.SpaceBefore += (float)new RDLSize((float)Math.Max(0, ent.Rectangle.Height - currentFontSize * 1.5), RDLSize.UnitType.point);

            if (numberOfNonBreakingSpaces > 0)
            {
                TextRun blankTextrun = AsposeExtension.CreateTextRun(Report);
                blankTextrun.Value = new String('\u00A0', numberOfNonBreakingSpaces);
                blankTextrun.Style.FontSize = new RDLSize(8f, RDLSize.UnitType.point);
                blankTextrun.Style.FontFamily = "Arial";
                blankTextrun.Style.Color = Helper.GetBackgroundColor(blankTextrun); //Unsichtbar machen
                rptPar.TextRuns.Add(blankTextrun);
            }
        }


        /// <summary>
        /// Erstellt Image für Report und legt sie im EmbeddedImage ab
        /// </summary>
        /// <param name="shape"></param>
        private void CreateReportShapeImage(Shape shape)
        {
            // Places an image from its own Word bounds in points onto the report page with key 1,
            // not on a page chosen by entity.
            System.Drawing.RectangleF rectShapeForNewReport = shape.BoundsInPoints;

            // The size is clamped so the image ends 2 points inside a 595 by 842 point area. For
            // example, left 500 and width 200 become width 93.
            float distanceRight = 595f - rectShapeForNewReport.Left - 2;
            float distanceBottom = 842f - rectShapeForNewReport.Top - 2;

            rectShapeForNewReport.Width = Math.Min(distanceRight, rectShapeForNewReport.Width);
            rectShapeForNewReport.Height = Math.Min(distanceBottom, rectShapeForNewReport.Height);

            Image newReportShape = AsposeExtension.CreateImage(Report);
            AsposeExtension.CloneRectangle(newReportShape, rectShapeForNewReport);
            newReportShape.Source = Image.SourceEnum.Embedded;
            // The name comes from the shape-error resource with page index 0, and the embedded
            // image shares it so Value can refer to it.
            newReportShape.Name = GetName(0, Resources.nameShapeError);
            newReportShape.Value = newReportShape.Name;
            EmbeddedImage imageBase64String = AsposeExtension.CreateEmbeddedImage(Report);
            imageBase64String.Name = newReportShape.Name;
            newReportShape.Sizing = Image.SizingEnum.Fit;

            if (shape != null)
                imageBase64String.ImageData = Convert.ToBase64String(shape.ImageData.ToByteArray());

            imageBase64String.MIMEType = "image/png";
            // A fixed z-order of 600 is used here, not GetShapeZIndex.
            newReportShape.ZIndex = 600;

            AsposeExtension.CreateEmbeddedImages(Report);
            Report.EmbeddedImages.Add(imageBase64String);

            // pages[1] must already exist, so this runs only after CreateReportPage has built page
            // 1.
            AsposeExtension.CreateReportItems(pages[1]);
            pages[1].ReportItems.Add(newReportShape);
            AddItem(newReportShape.Name, newReportShape);
        }

        /// <summary>
        /// Erstellt Image für Report und legt sie im EmbeddedImage ab
        /// </summary>
        /// <param name="shape"></param>
        private void CreateReportShapeImage(TorderelEntity entity, Shape shape)
        {
            // Does the same as the overload above, but for an entity: the bounds come from
            // GetRectangleShape, the name and page come from entity.PageIndex, and the z-order
            // from GetShapeZIndex.
            System.Drawing.RectangleF rectShapeForNewReport = GetRectangleShape(entity, shape);
            float distanceRight = 595f - rectShapeForNewReport.Left - 2;
            float distanceBottom = 842f - rectShapeForNewReport.Top - 2; //842 = DIN_A4 Height- Offset Border

            rectShapeForNewReport.Width = Math.Min(distanceRight, rectShapeForNewReport.Width);
            rectShapeForNewReport.Height = Math.Min(distanceBottom, rectShapeForNewReport.Height);

            // An image that starts below 840 points gets a negative bottom distance. For example,
            // top 850 gives -10, so the height is clamped to 0.
            if (rectShapeForNewReport.Height < 0)
            {
                rectShapeForNewReport.Height = 0;
            }

            Image newReportShape = AsposeExtension.CreateImage(Report);
            AsposeExtension.CloneRectangle(newReportShape, rectShapeForNewReport);
            newReportShape.Source = Image.SourceEnum.Embedded;
            newReportShape.Name = GetName(entity.PageIndex, Resources.nameShape);
            newReportShape.Value = newReportShape.Name;
            EmbeddedImage imageBase64String = AsposeExtension.CreateEmbeddedImage(Report);
            imageBase64String.Name = newReportShape.Name;
            newReportShape.Sizing = Image.SizingEnum.Fit;

            if (shape != null)
                imageBase64String.ImageData = Convert.ToBase64String(shape.ImageData.ToByteArray());

            imageBase64String.MIMEType = "image/png";
            newReportShape.ZIndex = GetShapeZIndex(newReportShape, entity);

            AsposeExtension.CreateEmbeddedImages(Report);
            Report.EmbeddedImages.Add(imageBase64String);

            // The image is added to the entity's own page, so that page's rectangle must exist.
            AsposeExtension.CreateReportItems(pages[entity.PageIndex]);
            pages[entity.PageIndex].ReportItems.Add(newReportShape);
            AddItem(newReportShape.Name, newReportShape);
        }

        /// <summary>
        /// Erstellt einen newReportEntity aus einer SPAN-Entity
        /// </summary>
        private void CreateReportSpan(TorderelEntity entity, Node node)
        {
            // Only FIELDSTART and SHAPE produce report items. Every other kind, including the
            // empty string and unknown kinds, is ignored.
            switch (entity.Kind)
            {
                case "TEXT":
                case "SPACES":
                case "PARAGRAPH":
                case "FIELDSEPARATOR":
                case "FIELDEND":
                case "TAB":
                case "PAGE":
                case "LINE":
                case "SECTION":
                case "COLUMN":
                case "":
                default:
                    break;
                case "FIELDSTART":
                    CreateReportFromFieldStart(entity, node);
                    break;
                case "SHAPE":
                    CreateReportFromShape(entity, node);
                    break;
            }
        }

        /// <summary>
        /// Erstellt einen newReportEntity aus einer LINE-Entity
        /// </summary>
        private void CreateReportLine(TorderelEntity entity, Node node)
        {
            // Non-paragraph nodes produce nothing but are still recorded in done.
            Aspose.Words.Paragraph para = node as Aspose.Words.Paragraph;
            // The done check only prevents a second conversion in EditLayout mode; other formats
            // convert again.
            if (done[entity.PageIndex].Contains(para) && ReportFormat == ReportFormat.EditLayout)
            {
                return;
            }
            if (para != null)
            {
                // The target text box depends on the nearest container, checked in this order:
                // shape, then table cell, then header/footer, then body, else a new box.
                Node parent = node.GetAncestor(NodeType.Shape);
                Textbox txt;
                if (parent != null)
                {
                    // If no text box has been stored for a shape on this page, the whole shape is
                    // converted instead and the paragraph is not marked done.
                    if (textShape[entity.PageIndex] != null)
                    {
                        txt = textShape[entity.PageIndex];
                    }
                    else
                    {
                        CreateReportFromShape(entity, node);
                        return;
                    }
                }
                else
                {
                    parent = node.GetAncestor(NodeType.Cell);
                    if (parent != null)
                    {
                        // Cell, header/footer and body boxes are read from the per-page maps, so
                        // CreateReportHeaderFooter or CreateReportColumn must have stored them
                        // first.
                        txt = textCell[entity.PageIndex];
                    }
                    else
                    {
                        parent = node.GetAncestor(NodeType.HeaderFooter);
                        if (parent != null)
                        {
                            txt = ((HeaderFooter)parent).IsHeader ? textHeader[entity.PageIndex] : textFooter[entity.PageIndex];
                        }
                        else
                        {
                            parent = node.GetAncestor(NodeType.Body);
                            if (parent != null)
                            {
                                txt = textBody[entity.PageIndex];
                            }
                            else
                            {
                                // A paragraph outside all of these gets its own empty text box
                                // named from the line resource.
                                txt = AsposeExtension.CreateTextBox(Report);
                                txt.Name = GetName(entity.PageIndex, Resources.nameLine);
                                txt.ZIndex = GetShapeZIndex(txt, entity);
                                txt.Paragraphs.Clear();
                            }
                        }
                    }
                }
                CreateTextBoxFromParagraph(txt, entity);
            }
            // Marking the paragraph done lets later entities for the same paragraph be skipped in
            // EditLayout mode.
            done[entity.PageIndex].Add(para);
        }

        /// <summary>
        /// Erstellt einen newReportEntity aus einem FieldStart
        /// </summary>
        private void CreateReportFromFieldStart(TorderelEntity entity, Node node)
        {
            Node field = node;
            if (done[entity.PageIndex].Contains(field) && ReportFormat == ReportFormat.EditLayout)
            {
                return;
            }

            // Takes the node's Font, or when that yields null, the font reached through
            // ParagraphFormat and then Style.
            Font CurrFont = (Font)AsposeExtension.GetValue(field, "Font") ?? (Font)AsposeExtension.GetValue(AsposeExtension.GetValue(AsposeExtension.GetValue(field, "ParagraphFormat"), "Style"), "Font");

            // Each field becomes its own text box, sized from the entity and placed directly on
            // the page.
            Textbox newReportEntity = AsposeExtension.CreateTextBox(Report, entity);
            newReportEntity.ZIndex = GetShapeZIndex(newReportEntity, entity);

            FieldStart fs = field as FieldStart;

            TextRun newTextRun = AsposeExtension.CreateTextRun(Report);

            if (fs != null)
            {
                // The first space-separated token of the trimmed field code is the variable name.
                // For example " X Y " gives "=Variables!X.Value".
                newTextRun.Value = string.Format("={0}", string.Format("Variables!{0}.Value", fs.GetField().GetFieldCode().Trim().Split(' ')[0]));

                CopyFontStyle(newTextRun, fs.Font);
            }

            // CurrFont is copied after the FieldStart font, so where both are present its style
            // overrides.
            if (CurrFont != null)
            {
                CopyFontStyle(newTextRun, CurrFont);
            }

            // The text box from CreateTextBox(Report, entity) must have at least one paragraph,
            // whose runs are replaced by the single expression run.
            newReportEntity.Paragraphs[0].TextRuns.Clear();
            newReportEntity.Paragraphs[0].TextRuns.Add(newTextRun);
            newReportEntity.ZIndex = GetShapeZIndex(newReportEntity, entity);
            newReportEntity.Name = GetName(entity.PageIndex, Resources.nameRun);

            AsposeExtension.CreateReportItems(pages[entity.PageIndex]);
            pages[entity.PageIndex].ReportItems.Add(newReportEntity);
            AddItem(newReportEntity.Name, newReportEntity);

            done[entity.PageIndex].Add(field);
        }

        /// <summary>
        /// Erstellt einen newReportEntity aus einer COLUMN-Entity
        /// </summary>
        private void CreateReportColumn(TorderelEntity entity, Node node)
        {
            // maxW is the widest distance from the column's left edge to the right edge of any
            // span entity on the page. Max throws if the page has no span entities.
            float maxW = wordObjectsDLayoutEnum.DictTorderelEntitiesNodes[entity.PageIndex].Values.Where(i => i.Type == LayoutEntityType.Span)
                .Max(i => i.Rectangle.Left + i.Rectangle.Width - entity.Rectangle.Left);

            Rectangle newReportEntity;
            CreateReportRectangle(out newReportEntity, entity, node);
            // Outside EditLayout only the rectangle is created, and no text box is stored in
            // textBody.
            if (ReportFormat == ReportFormat.EditLayout)
            {
                Textbox txt = AsposeExtension.CreateTextBox(Report);
                // Stored as the page's body text box, which CreateReportLine uses for body
                // paragraphs.
                textBody[entity.PageIndex] = txt;
                txt.Name = newReportEntity.Name;
                txt.ZIndex = GetShapeZIndex(txt, entity);
                // Neues Textfeld ohne Paragraph erstellen
                txt.Paragraphs.Clear();

                AsposeExtension.CloneRectangle(txt, entity.Rectangle, newReportEntity);

                if (ReportFormat == ReportFormat.EditLayout)
                    textboxes[entity.PageIndex].Add(txt, txt.Height);

                // The box is widened to cover the widest span, then 10 points are added to width
                // and height. For example, width 400 and maxW 420 give 430.
                txt.Width = new RDLSize(Math.Max(AsposeExtension.ToPoints(txt.Width), maxW) + 10f, RDLSize.UnitType.point);
                txt.Height = new RDLSize(AsposeExtension.ToPoints(txt.Height) + 10f, RDLSize.UnitType.point);

                // TextBox-Node ist schon oder immer noch Child-Node von Rectange-Node 
                AsposeExtension.CreateReportItems(newReportEntity);
                newReportEntity.ReportItems.Add(txt);

                // Rectange-Node ist Child von Page-Node
                AsposeExtension.CreateReportItems(pages[entity.PageIndex]);
                pages[entity.PageIndex].ReportItems.Add(newReportEntity);
            }
        }

        /// <summary>
        /// Erstellt einen newReportEntity aus einer PAGE-Entity
        /// </summary>
        private void CreateReportPage(TorderelEntity entity, Node node)
        {
            Rectangle newReportEntity;
            CreateReportRectangle(out newReportEntity, entity, node);
            // The page rectangle is 2 points shorter than its entity.
            newReportEntity.Height = new RDLSize(AsposeExtension.ToPoints(newReportEntity.Height) - 2f, RDLSize.UnitType.point);
            newReportEntity.Style.BackgroundColor = Helper.GetColorFromFontColor(DocAspose.PageColor);

            // Page-Node
            newReportEntity.Name = GetName(entity.PageIndex, Resources.nameRpage);
            // Registers the rectangle under its page index. Every later method that adds items to
            // a page reads it from here, so pages must be created first.
            pages.Add(entity.PageIndex, newReportEntity);
            Report.Body.ReportItems.Add(newReportEntity);
        }

        /// <summary>
        /// Erstellt einen newReportEntity aus einem HEADER-/FOOTER-Entity
        /// </summary>
        private void CreateReportHeaderFooter(TorderelEntity entity, Node node)
        {

            HeaderFooter headerFooter = (HeaderFooter)node;
            // A header/footer already converted on this page is skipped only in EditLayout mode.
            if (done[entity.PageIndex].Contains(headerFooter) && ReportFormat == ReportFormat.EditLayout)
            {
                return;
            }

            Rectangle newReportEntity;
            CreateReportRectangle(out newReportEntity, entity, node);

            if (ReportFormat == ReportFormat.EditLayout)
            {
                // Only EditLayout creates the text box. The rectangle from CreateReportRectangle
                // is attached to the page only in that branch.
                Textbox txt = AsposeExtension.CreateTextBox(Report);
                AsposeExtension.CloneRectangle(txt, entity.Rectangle, newReportEntity);

                if (ReportFormat == ReportFormat.EditLayout)
                    textboxes[entity.PageIndex].Add(txt, txt.Height);

                if (headerFooter.IsHeader)
                {
                    txt.Name = GetName(entity.PageIndex, Resources.nameHeader);
                    // Stored per page, so CreateReportLine can route header or footer paragraphs
                    // to this box.
                    textHeader[entity.PageIndex] = txt;
                }
                else
                {
                    txt.Name = GetName(entity.PageIndex, Resources.nameFooter);
                    textFooter[entity.PageIndex] = txt;
                }
                txt.ZIndex = GetShapeZIndex(txt, entity);
                txt.Paragraphs.Clear();

                // Textbox in der ReportEntity ablegen
                AsposeExtension.CreateReportItems(newReportEntity);
                newReportEntity.ReportItems.Add(txt);

                // Page-Node
                AsposeExtension.CreateReportItems(pages[entity.PageIndex]);
                pages[entity.PageIndex].ReportItems.Add(newReportEntity);
            }
            // The header/footer is marked done in every format, even when no text box was created.
            done[entity.PageIndex].Add(headerFooter);
        }
        #endregion
    }
}
