/*
 * Copies the look of a Word table cell onto an RDL rectangle: its background shading color and its
 * four borders. CloneCellStyle gives the rectangle fresh border objects and lets CloneStyle fill
 * each one by reflection through AsposeExtension. CloneStyle reads Color, LineWidth and LineStyle
 * from the Aspose border and chooses a line-style mapping for that side from the RDL border's type
 * name.
 */
using Torderel.Irw.SystemComponents.IrwDruck.RDL.Model;
using AColor = System.Drawing.Color;
using Cell = Aspose.Words.Tables.Cell;


namespace Torderel.Irw.SystemComponents.IrwDruck.Kernel.Converter
{
    public partial class DocConverter
    {
        /// <summary>
        /// Does nothing if either argument is null. All four borders are replaced rather than
        /// merged, so borders already on the rectangle are lost. Each border is created before
        /// CloneStyle runs because CloneStyle skips a null target.
        /// </summary>
        private void CloneCellStyle(Rectangle rect, Cell cell)
        {
            if (rect == null || cell == null) return;

            rect.Style.BackgroundColor = Helper.GetBackColorFromFontColor(cell.CellFormat.Shading.BackgroundPatternColor);
            rect.Style.BottomBorder = Report.CreateBottomBorder();
            rect.Style.LeftBorder = Report.CreateLeftBorder();
            rect.Style.RightBorder = Report.CreateRightBorder();
            rect.Style.TopBorder = Report.CreateTopBorder();
            CloneStyle(rect.Style.BottomBorder, cell.CellFormat.Borders.Bottom);
            CloneStyle(rect.Style.LeftBorder, cell.CellFormat.Borders.Left);
            CloneStyle(rect.Style.RightBorder, cell.CellFormat.Borders.Right);
            CloneStyle(rect.Style.TopBorder, cell.CellFormat.Borders.Top);
        }

        /// <summary>
        /// Both parameters are object because the properties are reached by name. The casts assume
        /// the source holds a Color, a double and a LineStyle under those names.
        /// </summary>
        private static void CloneStyle(object rb, object cb)
        {
            if (rb == null || cb == null) return;
            AsposeExtension.SetValue(rb, "Color", Helper.GetColorFromFontColor((AColor)AsposeExtension.GetValue(cb, "Color")));
            AsposeExtension.SetValue(rb, "Width", Helper.GetWidth((double)AsposeExtension.GetValue(cb, "LineWidth")));
            // The side comes from the RDL border's class name minus "Border": for example,
            // LeftBorder gives "Left" and selects GetLeftBorderFromLineStyle. A type whose name
            // gives none of the four sides keeps the copied color and width but gets no Style.
            switch (rb.GetType().Name.Replace("Border", ""))
            {
                case "Left":
                    {
                        AsposeExtension.SetValue(rb, "Style", Helper.GetLeftBorderFromLineStyle((Aspose.Words.LineStyle)AsposeExtension.GetValue(cb, "LineStyle")));
                        break;
                    }
                case "Right":
                    {
                        AsposeExtension.SetValue(rb, "Style", Helper.GetRightBorderFromLineStyle((Aspose.Words.LineStyle)AsposeExtension.GetValue(cb, "LineStyle")));
                        break;
                    }
                case "Top":
                    {
                        AsposeExtension.SetValue(rb, "Style", Helper.GetTopBorderFromLineStyle((Aspose.Words.LineStyle)AsposeExtension.GetValue(cb, "LineStyle")));
                        break;
                    }
                case "Bottom":
                    {
                        AsposeExtension.SetValue(rb, "Style", Helper.GetBottomBorderFromLineStyle((Aspose.Words.LineStyle)AsposeExtension.GetValue(cb, "LineStyle")));
                        break;
                    }
            }
        }
    }

}
