/*
 * Wraps a report Style's border settings, exposing color, style and width as properties that read
 * and write straight through to the style's Border, and turns those settings into GDI+ pens.
 * CreatePen maps the model border style to a DashStyle. Draw paints the four edges of a rectangle
 * through DrawLine, and each edge uses its side-specific border when one exists and the general
 * border otherwise. DrawLine disposes every pen it creates and, for double borders, lays a thin
 * white stroke over the line.
 */
using System.Drawing;
using System.Drawing.Drawing2D;
using Torderel.Irw.SystemComponents.IrwDruck.RDL.Model;

namespace Torderel.Irw.SystemComponents.IrwDruck.RDL.Designer
{
    internal class ReportDesignVisualBorder
    {
        private Style m_Style;

        public ReportDesignVisualBorder(Style b)
        {
            this.m_Style = b;
        }

        public Color Color
        {
            // When no style is held, the getter answers black.
            get { return (m_Style != null) ? (Color)m_Style.Border.Color : Color.Black; }
            set { m_Style.Border.Color = value; }
        }

        public Border.StyleEnum Style
        {
            get { return m_Style.Border.Style; }
            set { m_Style.Border.Style = value; }
        }

        public float Width
        {
            get { return m_Style.Border.Width; }
            set { m_Style.Border.Width = value; }
        }

        internal Pen CreatePen()
        {
            return CreatePen(m_Style.Border);
        }

        internal Pen CreatePen4Line()
        {
            return CreatePen(m_Style.Border, true);
        }

        /// <summary>
        /// Returns null when there is no style, no border, the style is None, or the style is
        /// unrecognized and isline is false, so callers must check for null and dispose any pen
        /// they get. A missing color falls back to black. CreatePen4Line passes isline true, so a
        /// line with an unrecognized style still draws solid.
        /// </summary>
        internal Pen CreatePen(Border border, bool isline = false)
        {
            if (m_Style == null || border == null)
                return null;

            Pen p = new Pen(border.Color ?? Color.Black, border.Width);
            switch (border.Style)
            {
                case Border.StyleEnum.DashDot:
                    p.DashStyle = DashStyle.DashDot;
                    break;
                case Border.StyleEnum.DashDotDot:
                    p.DashStyle = DashStyle.DashDotDot;
                    break;
                case Border.StyleEnum.Dashed:
                    p.DashStyle = DashStyle.Dash;
                    break;
                case Border.StyleEnum.Dotted:
                    p.DashStyle = DashStyle.Dot;
                    break;
                case Border.StyleEnum.Double:
                    // Double only marks the pen Custom without setting a dash pattern; DrawLine
                    // recognizes this combination and adds the white inner stroke.
                    p.DashStyle = DashStyle.Custom;
                    break;
                case Border.StyleEnum.None:
                    return null;
                case Border.StyleEnum.Solid:
                    p.DashStyle = DashStyle.Solid;
                    break;
                default:
                    if (isline)
                    {
                        p.DashStyle = DashStyle.Solid;
                    }
                    else
                    {
                        return null;
                    }
                    break;
            }

            p.StartCap = LineCap.Triangle;
            p.EndCap = LineCap.Triangle;

            return p;
        }

        /// <summary>
        /// Example: a double border 3 wide draws a dark stroke 3 wide and then a white stroke 1
        /// wide over its middle, leaving two dark strips. Pens of 0.05 or less get no white
        /// overlay.
        /// </summary>
        private void DrawLine(Graphics gr, Border styleborder, Border border, PointF point1, PointF point2)
        {
            using (Pen p = CreatePen(border ?? styleborder))
            {
                if (p != null)
                {
                    gr.DrawLine(p, point1, point2);
                    if (p.DashStyle == DashStyle.Custom && p.DashPattern.Length < 2 && p.Width > 0.05f)
                    {
                        //Double: 2 Linien: die zweite weiß zeichnen:
                        using (Pen pp = new Pen(Color.White, p.Width / 3))
                        {
                            gr.DrawLine(pp, point1, point2);
                        }
                    }
                }
            }
        }


        /// <summary>
        /// Without a general border nothing is drawn, even if a side border is set. The edges are
        /// drawn left, right, top, bottom, so at the corners later edges cover earlier ones.
        /// </summary>
        internal void Draw(Graphics gr, RectangleF rect)
        {
            if (m_Style.Border == null)
                return;

            Border border = m_Style.Border;
            DrawLine(gr, border, m_Style.LeftBorderAsBorder(), rect.TopLeft(), rect.BottomLeft());
            DrawLine(gr, border, m_Style.RightBorderAsBorder(), rect.TopRight(), rect.BottomRight());
            DrawLine(gr, border, m_Style.TopBorderAsBorder(), rect.TopLeft(), rect.TopRight());
            DrawLine(gr, border, m_Style.BottomBorderAsBorder(), rect.BottomLeft(), rect.BottomRight());

        }
    }
}
