/*
 * Applies the styling described by an XML element's attributes to an Excel range through Office
 * interop. ApplyFormat walks the element's attributes in document order and maps each recognised
 * name onto the range's number format, alignment, font, interior or borders. Border attributes are
 * handed to SetCellBorderLine. Colours go from an HTML colour string to a System.Drawing.Color and
 * then to the integer that GetRGBValueFromColor builds. Attribute names that match no case are
 * ignored.
 */
using System.Xml;
using Microsoft.Office.Interop.Excel;
using Color = System.Drawing.Color;
using RGB = Microsoft.VisualBasic.Information;
using System;
using System.Drawing;

namespace Torderel.Irw.SystemComponents.Goal.Business.GridExport
{
    internal static class RangeFormatter
    {
        #region Internal methods
        internal static void ApplyFormat(Microsoft.Office.Interop.Excel.Range range, XmlElement appearanceElement)
        {
            // An element with no attributes returns here, before the Font or Interior objects are
            // read from the range.
            if (appearanceElement.HasAttributes)
            {
                // The Font and Interior objects are fetched once and registered with the releaser,
                // whose scope ends only after every attribute has been handled.
                using (ComObjectReleaser cr = new ComObjectReleaser())
                {
                    Microsoft.Office.Interop.Excel.Font cellFont = range.Font;
                    cr.Add(cellFont);

                    Microsoft.Office.Interop.Excel.Interior interior = range.Interior;
                    cr.Add(interior);

                    // Attributes are applied in document order, so a later attribute overwrites an
                    // earlier one that sets the same property. For example, a format attribute
                    // placed after DataType="string" replaces the "@" text format.
                    foreach (XmlAttribute att in appearanceElement.Attributes)
                    {
                        switch (att.Name)
                        {
                            // Only the value "string" has an effect: the range gets the "@" text
                            // format. Any other DataType value leaves the number format unchanged.
                            case "DataType":
                                if (att.Value == "string")
                                {
                                    range.NumberFormat = "@";
                                }
                                break;
                            case "format":
                                range.NumberFormat = att.Value;
                                break;
                            case "foreColor":
                                // ColorTranslator.FromHtml takes strings such as "#FF0000" or a
                                // known colour name.
                                Color foreColor = ColorTranslator.FromHtml(att.Value);
                                cellFont.Color = GetRGBValueFromColor(foreColor);
                                break;
                            case "backColor":
                                Color backColor = ColorTranslator.FromHtml(att.Value);
                                interior.Color = GetRGBValueFromColor(backColor);
                                break;
                            case "horizontalAlign":
                                switch (att.Value)
                                {
                                    case "Left":
                                        range.HorizontalAlignment = XlHAlign.xlHAlignLeft;
                                        break;
                                    case "Right":
                                        range.HorizontalAlignment = XlHAlign.xlHAlignRight;
                                        break;
                                    // Any value other than exactly "Left" or "Right", including
                                    // differently cased text, centres the content.
                                    default:
                                        range.HorizontalAlignment = XlHAlign.xlHAlignCenter;
                                        break;
                                }
                                break;
                            case "verticalAlign":
                                switch (att.Value)
                                {
                                    case "Top":
                                        range.VerticalAlignment = XlVAlign.xlVAlignTop;
                                        break;
                                    case "Bottom":
                                        range.VerticalAlignment = XlVAlign.xlVAlignBottom;
                                        break;
                                    // Likewise, any value other than exactly "Top" or "Bottom"
                                    // centres the content vertically.
                                    default:
                                        range.VerticalAlignment = XlVAlign.xlVAlignCenter;
                                        break;
                                }
                                break;
                            case "borderAll":
                            case "borderTop":
                            case "borderBottom":
                            case "borderLeft":
                            case "borderRight":
                                SetCellBorderLine(range, att);
                                break;
                            case "fontBold":
                                // Convert.ToBoolean accepts "true" or "false" in any casing and
                                // throws a FormatException for other text such as "1".
                                cellFont.Bold = Convert.ToBoolean(att.Value, System.Globalization.CultureInfo.InvariantCulture);
                                break;
                            case "fontItalic":
                                cellFont.Italic = Convert.ToBoolean(att.Value, System.Globalization.CultureInfo.InvariantCulture);
                                break;
                            case "fontUnderline":
                                cellFont.Underline = Convert.ToBoolean(att.Value, System.Globalization.CultureInfo.InvariantCulture);
                                break;
                            case "fontStrikeout":
                                cellFont.Strikethrough = Convert.ToBoolean(att.Value, System.Globalization.CultureInfo.InvariantCulture);
                                break;
                            case "fontName":
                                cellFont.Name = att.Value;
                                break;
                            case "fontSize":
                                // The invariant culture makes "10.5" read as 10.5 whatever the
                                // machine's decimal separator is.
                                cellFont.Size = Convert.ToSingle(att.Value, System.Globalization.CultureInfo.InvariantCulture);
                                break;
                        }
                    }
                }
            }
        }
        #endregion

        #region Private methods
        /// <summary>
        /// Sets a border's line style from a border attribute. The value "double" gives a double
        /// line and every other value gives a continuous line.
        /// </summary>
        private static void SetCellBorderLine(Microsoft.Office.Interop.Excel.Range range, XmlAttribute attribute)
        {
            // This default only holds if the name is none of the four edge names. ApplyFormat
            // calls here only for the five border names, so the switch below always picks the
            // edge.
            XlBordersIndex borderIndex = XlBordersIndex.xlEdgeBottom;

            if (attribute.Name == "borderAll")
            {
                XlLineStyle borderStyle = XlLineStyle.xlContinuous;

                if (attribute.Value == "double")
                {
                    borderStyle = XlLineStyle.xlDouble;
                }

                // borderAll sets all four outer edges to the same style. Inside borders of a
                // multi-cell range are left untouched.
                range.Borders[XlBordersIndex.xlEdgeBottom].LineStyle = borderStyle;
                range.Borders[XlBordersIndex.xlEdgeLeft].LineStyle = borderStyle;
                range.Borders[XlBordersIndex.xlEdgeRight].LineStyle = borderStyle;
                range.Borders[XlBordersIndex.xlEdgeTop].LineStyle = borderStyle;
            }
            else
            {
                switch (attribute.Name)
                {
                    case "borderTop":
                        borderIndex = XlBordersIndex.xlEdgeTop;
                        break;
                    case "borderBottom":
                        borderIndex = XlBordersIndex.xlEdgeBottom;
                        break;
                    case "borderLeft":
                        borderIndex = XlBordersIndex.xlEdgeLeft;
                        break;
                    case "borderRight":
                        borderIndex = XlBordersIndex.xlEdgeRight;
                        break;
                }

                if (attribute.Value == "double")
                {
                    range.Borders[borderIndex].LineStyle = XlLineStyle.xlDouble;
                }
                else
                {
                    range.Borders[borderIndex].LineStyle = XlLineStyle.xlContinuous;
                }
            }
        }

        /// <summary>
        /// Builds an Excel colour integer with red in the low byte: red + green*256 + blue*65536.
        /// For example, pure blue (0,0,255) becomes 16711680 and pure red becomes 255.
        /// </summary>
        internal static int GetRGBValueFromColor(Color color)
        {
            return RGB.RGB(color.R, color.G, color.B);
        }
        #endregion
    }
}
