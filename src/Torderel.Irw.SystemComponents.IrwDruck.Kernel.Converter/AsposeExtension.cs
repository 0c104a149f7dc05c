/*
 * Creates and edits the XML model of an RDL report, and reads the layout of Aspose.Words tables.
 * Most factory methods parse a fixed fragment in the report definition namespace and cast it to
 * the matching model type. Callers then fill in these objects and attach them, while the container
 * methods add an empty collection only when none exists. Geometry helpers turn RectangleF values
 * in points into RDLSize positions and measure tablix cells from their column widths and row
 * height. The Aspose.Words cell helpers use a dictionary from document nodes to laid-out entities
 * to compare horizontal positions, and that is how they follow vertical merges across rows.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Xml;
using System.Xml.Linq;
using Aspose.Words.Tables;
using Torderel.Irw.SystemComponents.IrwDruck.RDL.Model;
using Image = Torderel.Irw.SystemComponents.IrwDruck.RDL.Model.Image;
using Rectangle = Torderel.Irw.SystemComponents.IrwDruck.RDL.Model.Rectangle;

namespace Torderel.Irw.SystemComponents.IrwDruck.Kernel.Converter
{
    /// <summary>
    /// The class keeps no state, so each method depends only on its arguments, and each factory
    /// call returns a newly parsed object.
    /// </summary>
    internal static class AsposeExtension
    {
        /// <summary>
        /// Encodes the image as GIF into an in-memory stream and returns a copy of the buffer's
        /// used bytes. The source image is not changed.
        /// </summary>
        public static byte[] ImageToByteArray(this System.Drawing.Image imageIn)
        {
            var ms = new MemoryStream();
            imageIn.Save(ms, ImageFormat.Gif);
            return ms.ToArray();
        }

        /// <summary>
        /// Looks up a public property by its exact, case-sensitive name. A missing property is
        /// ignored without any error. A null instance fails in GetType, and a value of the wrong
        /// type makes PropertyInfo.SetValue throw.
        /// </summary>
        public static void SetValue(this object instance, string property, object value)
        {
            Type t = instance.GetType();
            PropertyInfo prop = t.GetProperty(property);
            if (prop != null)
            {
                prop.SetValue(instance, value, null);
            }
        }

        /// <summary>
        /// Returns null in three cases: a null instance, an unknown property name, or a getter that
        /// throws. The last case covers indexed properties and getters that fail inside the call,
        /// so callers cannot tell a real null from a failure.
        /// </summary>
        public static object GetValue(this object instance, string property)
        {
            if (instance == null)
                return null;

            Type t = instance.GetType();
            PropertyInfo prop = t.GetProperty(property);

            if (prop == null)
                return null;

            try
            {
                return prop.GetValue(instance, null);
            }
            catch (Exception)
            {
                return null;
            }
        }

        /// <summary>
        /// Does the same as SetValue but is called as a plain static method. It has the same rule
        /// that the instance must not be null.
        /// </summary>
        public static void SetProperty(object instance, string property, object value)
        {
            Type t = instance.GetType();
            PropertyInfo prop = t.GetProperty(property);
            if (prop != null)
            {
                prop.SetValue(instance, value, null);
            }
        }
        /// <summary>
        /// Unlike GetValue, exceptions from the getter are not caught here and reach the caller.
        /// </summary>
        public static object GetProperty(object instance, string property)
        {
            if (instance == null)
                return null;

            Type t = instance.GetType();
            PropertyInfo prop = t.GetProperty(property);

            if (prop == null)
                return null;

            return prop.GetValue(instance, null);
        }

        /// <summary>
        /// Searches only public instance fields, ignoring case. Static or non-public fields are not
        /// found and give null, the same as a null instance.
        /// </summary>
        public static object GetField(object instance, string property)
        {
            if (instance == null)
                return null;

            Type t = instance.GetType();
            FieldInfo prop = t.GetField(property, BindingFlags.IgnoreCase | BindingFlags.Instance | BindingFlags.Public);

            if (prop == null)
                return null;

            return prop.GetValue(instance);
        }

        /// <summary>
        /// XmlWriter.Create creates the file or overwrites it and uses default settings. Disposing
        /// the writer at the end of the using block flushes the output.
        /// </summary>
        public static void Save(this Report report, string reportPath)
        {
            using (XmlWriter writer = XmlWriter.Create(reportPath))
            {
                report.XEle.WriteTo(writer);
            }
        }

        /// <summary>
        /// Body must not be null. An existing ReportItems collection is kept, so calling this again
        /// has no effect.
        /// </summary>
        public static void CreateReportItems(this Report report)
        {
            if (report.Body.ReportItems == null)
            {
                // The default namespace puts the new element in the same namespace as the other
                // report definition elements.
                XElement el =
                    XElement.Parse(
                        "<ReportItems xmlns=\"http://schemas.microsoft.com/sqlserver/reporting/2010/01/reportdefinition\"></ReportItems>");
                report.Body.ReportItems = (ReportItems) el;
            }
        }

        /// <summary>
        /// EmbeddedImages is added only when missing, so images already in the collection are kept.
        /// </summary>
        public static void CreateEmbeddedImages(this Report report)
        {
            if (report.EmbeddedImages == null)
            {
                XElement el =
                    XElement.Parse(
                        "<EmbeddedImages xmlns=\"http://schemas.microsoft.com/sqlserver/reporting/2010/01/reportdefinition\"></EmbeddedImages>");
                report.EmbeddedImages = (EmbeddedImages) el;
            }
        }

        /// <summary>
        /// Every textbox from this template has Name Textbox1 and a single-space run. Position and
        /// size come from the template until a caller or an overload sets them.
        /// </summary>
        public static Textbox CreateTextBox(this Report report)
        {
            XElement el =
                XElement.Parse(
                    "<Textbox xmlns=\"http://schemas.microsoft.com/sqlserver/reporting/2010/01/reportdefinition\" Name=\"Textbox1\"><CanGrow>false</CanGrow><CanShrink>false</CanShrink><KeepTogether>false</KeepTogether><Paragraphs><Paragraph><TextRuns><TextRun><Value> </Value><Style /></TextRun></TextRuns><Style /></Paragraph></Paragraphs><Top>0.52599pt</Top><Left>4.65349pt</Left><Height>0.6pt</Height><Width>2.5pt</Width><Style><Border><Color>Black</Color><Style>None</Style><Width>0.25pt</Width></Border><PaddingLeft>0pt</PaddingLeft><PaddingRight>0pt</PaddingRight><PaddingTop>0pt</PaddingTop><PaddingBottom>0pt</PaddingBottom></Style></Textbox>");
            var textbox = (Textbox) el;
            // The template says CanGrow false, and this line overrides it so the textbox can get
            // taller to fit its content.
            textbox.CanGrow = true;
            textbox.CanShrink = false;
            return textbox;
        }

        /// <summary>
        /// Returns a tablix with empty columns, rows and both member hierarchies, a zero width and
        /// DataSetName EmptyDataSet. CreateTableColumn, CreateTableRow and CreateTablixMember
        /// supply the parts a caller adds.
        /// </summary>
        public static Tablix CreateTablix(this Report report)
        {
            XElement el =
                XElement.Parse(
                    "<Tablix Name=\"tablix1\" xmlns=\"http://schemas.microsoft.com/sqlserver/reporting/2010/01/reportdefinition\" xmlns:rd=\"http://schemas.microsoft.com/SQLServer/reporting/reportdesigner\"><TablixBody><TablixColumns></TablixColumns><TablixRows></TablixRows></TablixBody><TablixColumnHierarchy><TablixMembers /></TablixColumnHierarchy><TablixRowHierarchy><TablixMembers /></TablixRowHierarchy><DataSetName>EmptyDataSet</DataSetName><Top>0.34932cm</Top><Left>1.39912cm</Left><Height>0.52062cm</Height><Width>0cm</Width><ZIndex>10</ZIndex><Style><Border><Style>None</Style></Border></Style></Tablix>");
            return (Tablix) el;
        }

        public static TextRun CreateTextRun(this Report report)
        {
            // xml:space="preserve" keeps the single space in Value when the string is parsed.
            // XElement.Parse with default options drops text that is only whitespace.
            XElement el =
                XElement.Parse(
                    "<TextRun xmlns=\"http://schemas.microsoft.com/sqlserver/reporting/2010/01/reportdefinition\"><Value xml:space=\"preserve\"> </Value><Style /></TextRun>");
            return (TextRun) el;
        }

        public static Paragraph CreateParagraph(this Report report)
        {
            XElement el =
                XElement.Parse(
                    "<Paragraph xmlns=\"http://schemas.microsoft.com/sqlserver/reporting/2010/01/reportdefinition\"><TextRuns><TextRun><Value> </Value><Style /></TextRun></TextRuns><Style /></Paragraph>");
            return (Paragraph) el;
        }

        /// <summary>
        /// Unlike CreateParagraph, this has an empty Value, zero indents and spacing, and no
        /// paragraph Style element.
        /// </summary>
        public static Paragraph CreateParagraphEmpty(this Report report)
        {
            XElement el =
                XElement.Parse(
                    "<Paragraph xmlns=\"http://schemas.microsoft.com/sqlserver/reporting/2010/01/reportdefinition\"><TextRuns><TextRun><Value /><Style /></TextRun></TextRuns><LeftIndent>0pt</LeftIndent><RightIndent>0pt</RightIndent><SpaceBefore>0pt</SpaceBefore><SpaceAfter>0pt</SpaceAfter></Paragraph>");
            return (Paragraph) el;
        }

        /// <summary>
        /// Returns a placeholder with Name Image1 and empty ImageData, which the caller must fill.
        /// </summary>
        public static EmbeddedImage CreateEmbeddedImage(this Report report)
        {
            XElement el =
                XElement.Parse(
                    "<EmbeddedImage xmlns=\"http://schemas.microsoft.com/sqlserver/reporting/2010/01/reportdefinition\" Name=\"Image1\"><MIMEType>image/jpeg</MIMEType><ImageData/></EmbeddedImage>");
            return (EmbeddedImage) el;
        }

        public static Image CreateImage(this Report report)
        {
            // With Source Embedded, RDL reads Value as the name of an entry in EmbeddedImages.
            XElement el =
                XElement.Parse(
                    "<Image xmlns=\"http://schemas.microsoft.com/sqlserver/reporting/2010/01/reportdefinition\" Name=\"Image1\"><Source>Embedded</Source><Value>aspose</Value><Sizing>FitProportional</Sizing><Top>2.00766pt</Top><Left>9.38953pt</Left><Height>1.87042pt</Height><Width>4.25167pt</Width><ZIndex>2</ZIndex><Style><Border><Color>Black</Color><Style>None</Style><Width>0.25pt</Width></Border></Style></Image>");
            return (Image) el;
        }

        public static Line CreateLine(this Report report)
        {
            // A Height of 0pt gives a horizontal line with the width from the template.
            XElement el =
                XElement.Parse(
                    "<Line xmlns=\"http://schemas.microsoft.com/sqlserver/reporting/2010/01/reportdefinition\" Name=\"Line1\"><Top>7.19349pt</Top><Left>3.48933pt</Left><Height>0pt</Height><Width>2.52646pt</Width><ZIndex>4</ZIndex><Style><Border><Color>Black</Color><Style>None</Style><Width>0.25pt</Width></Border></Style></Line>");
            return (Line) el;
        }

        /// <summary>
        /// Hidden is true, so an item given this Visibility is hidden by default.
        /// </summary>
        public static Visibility CreateVisibility(this Report report)
        {
            XElement el =
                XElement.Parse(
                    "<Visibility xmlns=\"http://schemas.microsoft.com/sqlserver/reporting/2010/01/reportdefinition\"><Hidden>true</Hidden></Visibility>");
            return (Visibility) el;
        }

        public static Rectangle CreateRectangle(this Report report)
        {
            XElement el =
                XElement.Parse(
                    "<Rectangle xmlns=\"http://schemas.microsoft.com/sqlserver/reporting/2010/01/reportdefinition\"><KeepTogether>false</KeepTogether><Style></Style></Rectangle>");
            return (Rectangle) el;
        }

        /// <summary>
        /// Builds a rectangle from the template and then positions it from the RectangleF, which is
        /// taken to be in points. Left is clamped to zero.
        /// </summary>
        public static Rectangle CreateRectangle(this Report report, RectangleF item)
        {
            Rectangle rect = report.CreateRectangle();
            rect.CloneRectangle(item);
            return rect;
        }


        /// <summary>
        /// Each row starts with an empty TablixCells list and a template height.
        /// </summary>
        public static TablixRow CreateTableRow(this Tablix report)
        {
            XElement el =
                XElement.Parse(
                    "<TablixRow xmlns=\"http://schemas.microsoft.com/sqlserver/reporting/2010/01/reportdefinition\" xmlns:rd=\"http://schemas.microsoft.com/SQLServer/reporting/reportdesigner\"><Height>0.52062cm</Height><TablixCells></TablixCells></TablixRow>");
            return (TablixRow) el;
        }

        public static TablixColumn CreateTableColumn(this Tablix report)
        {
            XElement el =
                XElement.Parse(
                    "<TablixColumn xmlns=\"http://schemas.microsoft.com/sqlserver/reporting/2010/01/reportdefinition\" xmlns:rd=\"http://schemas.microsoft.com/SQLServer/reporting/reportdesigner\"><Width>0cm</Width></TablixColumn>");
            return (TablixColumn) el;
        }

        public static TablixMember CreateTablixMember(this Tablix report)
        {
            XElement el =
                XElement.Parse(
                    "<TablixMember xmlns=\"http://schemas.microsoft.com/sqlserver/reporting/2010/01/reportdefinition\" xmlns:rd=\"http://schemas.microsoft.com/SQLServer/reporting/reportdesigner\" />");
            return (TablixMember) el;
        }

        /// <summary>
        /// The cell starts with a rectangle named R1 as its content and a ColSpan of 1.
        /// </summary>
        public static TablixCell CreateTableCell(this TablixRow report)
        {
            XElement el =
                XElement.Parse(
                    "<TablixCell xmlns=\"http://schemas.microsoft.com/sqlserver/reporting/2010/01/reportdefinition\" xmlns:rd=\"http://schemas.microsoft.com/SQLServer/reporting/reportdesigner\"><CellContents><Rectangle Name=\"R1\" xmlns=\"http://schemas.microsoft.com/sqlserver/reporting/2010/01/reportdefinition\"><KeepTogether>false</KeepTogether><Style></Style></Rectangle><ColSpan>1</ColSpan></CellContents></TablixCell>");
            return (TablixCell) el;
        }

        public static CellContents CreateCellContents(this TablixCell report)
        {
            // Same as the content inside CreateTableCell, except the rectangle is named R2.
            XElement el =
                XElement.Parse(
                    "<CellContents xmlns=\"http://schemas.microsoft.com/sqlserver/reporting/2010/01/reportdefinition\" xmlns:rd=\"http://schemas.microsoft.com/SQLServer/reporting/reportdesigner\"><Rectangle Name=\"R2\" xmlns=\"http://schemas.microsoft.com/sqlserver/reporting/2010/01/reportdefinition\"><KeepTogether>false</KeepTogether><Style></Style></Rectangle><ColSpan>1</ColSpan></CellContents>");

            return (CellContents) el;
        }

        /// <summary>
        /// Serializes the given item's XElement into the fragment and parses it again. The result
        /// holds a copy, so later changes to the item do not show in the cell.
        /// </summary>
        public static CellContents CreateCellContents(this TablixCell report, ReportItem rectangle, int colspan)
        {
            XElement el =
                XElement.Parse(
                    string.Format(
                        "<CellContents xmlns=\"http://schemas.microsoft.com/sqlserver/reporting/2010/01/reportdefinition\" xmlns:rd=\"http://schemas.microsoft.com/SQLServer/reporting/reportdesigner\">{0}<ColSpan>{1}</ColSpan></CellContents>",
                        rectangle.XEle, colspan));

            return (CellContents) el;
        }

        /// <summary>
        /// Adds up, in points, the widths of the columns the cell covers, starting at its position
        /// in the row. For example, a cell at index 1 with ColSpan 2 in columns of 10, 20, 30 and
        /// 40 pt gives 20 + 30 = 50 pt. It returns 0 pt when the cell is not inside a row of a
        /// tablix.
        /// </summary>
        public static RDLSize Width(this TablixCell cell)
        {
            float width = 0;
            // Two levels up from a TablixCell is its TablixRow, with the TablixCells list in
            // between.
            var row = cell.Parent.Parent as TablixRow;
            if (row != null)
            {
                // Three levels up from the row are TablixRows, then TablixBody, then the Tablix.
                var tablix = row.Parent.Parent.Parent as Tablix;
                // Missing CellContents counts as a span of one column.
                int colspan = cell.CellContents == null ? 1 : cell.CellContents.ColSpan;
                int cellindex = row.TablixCells.IndexOf(cell);
                if (tablix != null)
                    width = tablix.TablixBody.TablixColumns.Where((c, index) => index >= cellindex && index < cellindex + colspan)
                                  .Sum(c => c.Width.ToPoints());
            }
            return new RDLSize(width, RDLSize.UnitType.point);
        }

        /// <summary>
        /// Takes the height of the row that contains the cell, or 0 when the cell has no row. The
        /// result goes through RDLSize's float conversions.
        /// </summary>
        public static RDLSize Height(this TablixCell cell)
        {
            float height = 0;
            var row = cell.Parent.Parent as TablixRow;
            if (row != null)
            {
                height = (float) row.Height;
            }
            return (RDLSize) height;
        }

        public static Textbox CreateTextBox(this Report report, RectangleF item)
        {
            var textbox = report.CreateTextBox();
            textbox.CloneRectangle(item);
            return textbox;
        }

        /// <summary>
        /// Sets the same four values as CloneRectangle, but reads them from the entity's Rectangle
        /// in points.
        /// </summary>
        public static Textbox CreateTextBox(this Report report, TorderelEntity item)
        {
            var textbox = report.CreateTextBox();


            textbox.Top = new RDLSize(item.Rectangle.Top, RDLSize.UnitType.point);
            // Negative left positions are clamped to 0. Top is not clamped.
            textbox.Left = new RDLSize(Math.Max(0f, item.Rectangle.Left), RDLSize.UnitType.point);
            textbox.Height = new RDLSize(item.Rectangle.Height, RDLSize.UnitType.point);
            textbox.Width = new RDLSize(item.Rectangle.Width, RDLSize.UnitType.point);
            return textbox;
        }

        /// <summary>
        /// Returns the default border: black, style None and 0.25pt wide.
        /// </summary>
        public static Border CreateBorder(this Report report)
        {
            XElement el =
                XElement.Parse(
                    "<Border xmlns=\"http://schemas.microsoft.com/sqlserver/reporting/2010/01/reportdefinition\"><Color>Black</Color><Style>None</Style><Width>0.25pt</Width></Border>");

            return (Border) el;
        }

        /// <summary>
        /// Replace renames both the opening and closing Border tags. No child element or namespace
        /// text contains "Border", so the same template gives LeftBorder here and the other sides
        /// in the methods below.
        /// </summary>
        public static LeftBorder CreateLeftBorder(this Report report)
        {
            XElement el =
                XElement.Parse(
                    "<Border xmlns=\"http://schemas.microsoft.com/sqlserver/reporting/2010/01/reportdefinition\"><Color>Black</Color><Style>None</Style><Width>0.25pt</Width></Border>"
                        .Replace("Border", "LeftBorder"));

            return (LeftBorder) el;
        }
        public static RightBorder CreateRightBorder(this Report report)
        {
            XElement el =
                XElement.Parse(
                    "<Border xmlns=\"http://schemas.microsoft.com/sqlserver/reporting/2010/01/reportdefinition\"><Color>Black</Color><Style>None</Style><Width>0.25pt</Width></Border>"
                        .Replace("Border", "RightBorder"));

            return (RightBorder) el;
        }

        public static BottomBorder CreateBottomBorder(this Report report)
        {
            XElement el =
                XElement.Parse(
                    "<Border xmlns=\"http://schemas.microsoft.com/sqlserver/reporting/2010/01/reportdefinition\"><Color>Black</Color><Style>None</Style><Width>0.25pt</Width></Border>"
                        .Replace("Border", "BottomBorder"));

            return (BottomBorder) el;
        }

        public static TopBorder CreateTopBorder(this Report report)
        {
            XElement el =
                XElement.Parse(
                    "<Border xmlns=\"http://schemas.microsoft.com/sqlserver/reporting/2010/01/reportdefinition\"><Color>Black</Color><Style>None</Style><Width>0.25pt</Width></Border>"
                        .Replace("Border", "TopBorder"));

            return (TopBorder) el;
        }

        /// <summary>
        /// Gives a writable variable named Test with a single-space value. XML allows the
        /// whitespace after the root element.
        /// </summary>
        public static Variable CreateVariable(this Report report)
        {
            XElement el =
                XElement.Parse(
                    "<Variable Name=\"Test\" xmlns=\"http://schemas.microsoft.com/sqlserver/reporting/2010/01/reportdefinition\"><Value> </Value><Writable>true</Writable></Variable>   ");
            return (Variable) el;
        }

        public static Variables CreateVariables(this Report report)
        {
            XElement el =
                XElement.Parse(
                    "<Variables xmlns=\"http://schemas.microsoft.com/sqlserver/reporting/2010/01/reportdefinition\"></Variables>");
            return (Variables) el;
        }

        /// <summary>
        /// A null size counts as 0, so a missing column width adds nothing to the sum in Width. The
        /// factor 0.75 is 72/96, so 40 pixels become 30 points.
        /// </summary>
        public static float ToPoints(this RDLSize size)
        {
            if (size == null)
                return 0f;
            return (float) (size.ToPixel() * 0.75);
        }


        /// <summary>
        /// Uses reflection because ReportItem itself has no ReportItems property. For item types
        /// without a public ReportItems property, GetValue returns null and SetValue does nothing,
        /// so the parsed element is dropped.
        /// </summary>
        public static void CreateReportItems(this ReportItem item)
        {
            if (item.GetValue("ReportItems") == null)
            {
                XElement el =
                    XElement.Parse(
                        "<ReportItems xmlns=\"http://schemas.microsoft.com/sqlserver/reporting/2010/01/reportdefinition\"></ReportItems>");
                var reportItems = (ReportItems) el;
                item.SetValue("ReportItems", reportItems);
            }
        }

        public static void CreateDataSources(this Report item)
        {
            // Through GetValue, a DataSources getter that throws is treated as missing, and a new
            // empty collection replaces it.
            if (item.GetValue("DataSources") == null)
            {
                XElement el =
                    XElement.Parse(
                        "<DataSources xmlns=\"http://schemas.microsoft.com/sqlserver/reporting/2010/01/reportdefinition\"></DataSources>");
                var reportItems = (DataSources) el;
                item.DataSources = reportItems;
            }
        }

        /// <summary>
        /// Does the same as CreateDataSources, but for the DataSets collection.
        /// </summary>
        public static void CreateDataSets(this Report item)
        {
            if (item.GetValue("DataSets") == null)
            {
                XElement el =
                    XElement.Parse(
                        "<DataSets xmlns=\"http://schemas.microsoft.com/sqlserver/reporting/2010/01/reportdefinition\"></DataSets>");
                var reportItems = (DataSets) el;
                item.DataSets = reportItems;
            }
        }


        /// <summary>
        /// Maps the RectangleF, taken to be in points, to absolute RDL position and size. Only Left
        /// is clamped at zero. For example, Left -3.5 becomes 0pt.
        /// </summary>
        public static void CloneRectangle(this ReportItem instance, RectangleF rectangleF)
        {
            instance.Top = new RDLSize(rectangleF.Top, RDLSize.UnitType.point);
            instance.Left = new RDLSize(Math.Max(0f, rectangleF.Left), RDLSize.UnitType.point);
            instance.Height = new RDLSize(rectangleF.Height, RDLSize.UnitType.point);
            instance.Width = new RDLSize(rectangleF.Width, RDLSize.UnitType.point);
        }

        /// <summary>
        /// Makes Top and Left relative to the parent item. For example, a child Top of 100 under a
        /// parent Top of 40 gives 60. The subtraction and the cast back both use RDLSize's float
        /// conversions. Height and Width stay absolute.
        /// </summary>
        public static void CloneRectangle(this ReportItem instance, RectangleF rectangleF, ReportItem parent)
        {
            instance.Top = (RDLSize) ((float) new RDLSize(rectangleF.Top, RDLSize.UnitType.point) - (float) parent.Top);
            // Left is clamped before the subtraction, so a negative left position becomes the
            // negative of the parent's Left.
            instance.Left = (RDLSize) ((float) new RDLSize(Math.Max(0f, rectangleF.Left), RDLSize.UnitType.point) - (float) parent.Left);
            instance.Height = new RDLSize(rectangleF.Height, RDLSize.UnitType.point);
            instance.Width = new RDLSize(rectangleF.Width, RDLSize.UnitType.point);
        }

        /// <summary>
        /// Does a linear search of the parent's child nodes, comparing by reference. It returns -1
        /// if the node is not found, and fails when ParentNode is null.
        /// </summary>
        public static int Index(this Aspose.Words.Node instance)
        {
            for (int i = 0; i < instance.ParentNode.ChildNodes.Count; i++)
                if (instance.ParentNode.ChildNodes[i] == instance)
                    return i;

            return -1;
        }

        /// <summary>
        /// Returns the cell's left edge relative to its parent node, which is its row, using the
        /// laid-out rectangles. Both nodes must be keys in the dictionary, or the indexer throws.
        /// Decimals make equal positions compare exactly once converted.
        /// </summary>
        public static decimal X(this Cell instance, Dictionary<Aspose.Words.Node, TorderelEntity> enumerator)
        {
            decimal left = (decimal) enumerator[instance].Rectangle.Left;
            decimal tableleft = (decimal) enumerator[instance.ParentNode].Rectangle.Left;
            return left - tableleft;
        }

        /// <summary>
        /// Counts the rows a vertically merged cell covers. Cells in later rows at the same X are
        /// taken in row order while they are marked Previous, and one is added for the starting
        /// cell. For example, a First cell followed by two Previous cells and then a None cell
        /// gives 3. A later row with no cell at that X adds nothing and does not end the count.
        /// </summary>
        public static int RowSpan(this Cell cell, Dictionary<Aspose.Words.Node, TorderelEntity> enumerator)
        {
            Row startrow = cell.ParentRow;
            var other_cells = (from Row r in cell.ParentRow.ParentTable.Rows
                where r.Index() > startrow.Index()
                from Cell c in r.Cells
                where c.X(enumerator) == cell.X(enumerator)
                select c).TakeWhile(
                    c => c.CellFormat
                        .VerticalMerge == CellMerge.Previous).ToList();

            return other_cells.Count + 1;
        }

        /// <summary>
        /// Adds the starting row's height to the heights of the rows that follow, as long as each
        /// of them has a Previous-merged cell at the same X. For example, rows of 20, 15 and 15 pt,
        /// with the third row unmerged, give 35. Unlike RowSpan, a row without a matching cell ends
        /// the loop.
        /// </summary>
        public static float RowHeight(this Cell cell, Dictionary<Aspose.Words.Node, TorderelEntity> enumerator)
        {
            float height = (float) cell.ParentRow.RowFormat.Height;
            for (int index = cell.ParentRow.Index() + 1; index < cell.ParentRow.ParentTable.Rows.Count; index++)
            {
                Row row = cell.ParentRow.ParentTable.Rows[index];
                IEnumerable<Cell> cells = from Cell c in row.Cells
                    where c.X(enumerator) == cell.X(enumerator) && c.CellFormat.VerticalMerge == CellMerge.Previous
                    select c;
                if (!cells.Any())
                    break;
                height += (float) row.RowFormat.Height;
            }

            return height;
        }

        /// <summary>
        /// A cell marked First starts a merge, so nothing above it belongs to the same merge. The
        /// row above is searched for a merged cell, the start or a continuation, at the same X
        /// offset. The result is null when there is none or when this is the first row.
        /// </summary>
        public static Cell CellOver(this Cell cell, Dictionary<Aspose.Words.Node, TorderelEntity> enumerator)
        {
            if (cell.CellFormat.VerticalMerge == CellMerge.First)
                return null;
            var prevrow = cell.ParentRow.PreviousSibling as Row;
            if (prevrow == null)
                return null;
            // The first cell in the row above that matches is used. Its merge state may be First
            // or Previous.
            Cell other_cell =
                prevrow.Cells.Cast<Cell>()
                    .FirstOrDefault(c => c.X(enumerator) == cell.X(enumerator) && c.CellFormat
                        .VerticalMerge != CellMerge.None);

            return other_cell;
        }

        /// <summary>
        /// Finds the continuation below a merged cell. A cell with VerticalMerge None has no
        /// continuation, and the last row has no row below it.
        /// </summary>
        public static Cell CellDown(this Cell cell, Dictionary<Aspose.Words.Node, TorderelEntity> enumerator)
        {
            if (cell.CellFormat.VerticalMerge == CellMerge.None)
                return null;
            var nextrow = cell.ParentRow.NextSibling as Row;
            if (nextrow == null)
                return null;
            // Only a cell marked Previous at exactly the same X counts. A First cell below begins
            // its own merge.
            Cell other_cell =
                nextrow.Cells.Cast<Cell>()
                    .FirstOrDefault(c => c.X(enumerator) == cell.X(enumerator) && c.CellFormat
                        .VerticalMerge == CellMerge.Previous);

            return other_cell;
        }


        /// <summary>
        /// Prüft, ob ein Node keinen Text enthält.
        /// Shapes und Textmarken zählen nie als leer, daher immer false.
        /// </summary>
        public static bool IsNodeWithoutText(this Aspose.Words.Node retNode)
        {
            // Whitespace returned by GetText counts as text, because only a null or empty string
            // counts as empty.
            return String.IsNullOrEmpty(retNode.GetText()) && retNode.NodeType != Aspose.Words.NodeType.Shape &&
                   retNode.NodeType != Aspose.Words.NodeType.BookmarkStart && retNode.NodeType != Aspose.Words.NodeType.BookmarkEnd;
        }
    }
}
