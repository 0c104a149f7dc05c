using System;
using System.Drawing;

namespace Torderel.Irw.SystemComponents.IrwDruck.RDL.Controls
{
    /// <summary>
    /// Vertical metrics of a font on a Graphics, taken from the font family's design units:
    /// relative to the top of the line, the base line lies at <see cref="RelBaseline"/> (the cell
    /// ascent) and the cell ends at <see cref="RelBottom"/> (ascent plus descent);
    /// <see cref="RelTop"/> is the leading the line spacing adds on top of the cell. The Rel*
    /// values are in the page units of the Graphics.
    /// </summary>
    internal sealed class FontInfo : IDisposable
    {
        public FontInfo(Graphics graphics, Font font)
        {
            FontFamily family = font.FontFamily;
            FontStyle style = font.Style;
            float lineSpacingDesign = family.GetLineSpacing(style);
            float ascentDesign = family.GetCellAscent(style);
            float descentDesign = family.GetCellDescent(style);

            // GetHeight gives the line spacing in the page units of the Graphics.
            float unitsPerDesign = font.GetHeight(graphics) / lineSpacingDesign;
            RelBaseline = ascentDesign * unitsPerDesign;
            RelBottom = (ascentDesign + descentDesign) * unitsPerDesign;
            RelTop = Math.Max(0, lineSpacingDesign - ascentDesign - descentDesign) * unitsPerDesign;

            float pixelsPerDesign = font.SizeInPoints / 72f * graphics.DpiY / family.GetEmHeight(style);
            CellHeightPixels = (ascentDesign + descentDesign) * pixelsPerDesign;
        }

        /// <summary>Distance from the top of the cell to the base line.</summary>
        public float RelBaseline { get; private set; }

        /// <summary>Distance from the top of the cell to its bottom (ascent plus descent).</summary>
        public float RelBottom { get; private set; }

        /// <summary>Leading above the cell that completes the line spacing.</summary>
        public float RelTop { get; private set; }

        /// <summary>Cell height (ascent plus descent) in device pixels.</summary>
        public float CellHeightPixels { get; private set; }

        public void Dispose()
        {
        }
    }
}
