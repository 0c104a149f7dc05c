using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Linq;

namespace Torderel.Irw.SystemComponents.IrwDruck.RDL.Converter
{
    /// <summary>
    /// Draws a recorded page into a rectangle of a <see cref="Graphics"/>: the text, lines, rectangles and images
    /// of its GDI records as the <see cref="EmfConverter"/> reads them, in millimetres of the page. Where GDI+
    /// plays no metafile text (Mono's libgdiplus), the previews draw their pages this way. The EMF+ records of a
    /// dual page repeat what its GDI records draw, so they are passed over.
    /// </summary>
    public class GraphicsTarget : ITarget
    {
        private readonly Graphics m_Graphics;
        private readonly RectangleF m_Destination;
        private System.Drawing.Drawing2D.GraphicsState m_State;

        public GraphicsTarget(Graphics graphics, RectangleF destination)
        {
            m_Graphics = graphics;
            m_Destination = destination;
        }

        /// <summary>Draws the page into the rectangle; the page's stream is left at its start.</summary>
        public static void Draw(EMFStream page, Graphics graphics, RectangleF destination)
        {
            page.EnsureStream();
            page.Position = 0;
            new EmfConverter { Target = new GraphicsTarget(graphics, destination) }.Convert(new BinaryReader(page));
            page.Position = 0;
        }

        public void Start(SizeF deviceSizePixel, SizeF deviceSizeMM, RectangleF rcBoundsPixel, RectangleF rcBoundsmm)
        {
            m_State = m_Graphics.Save();
            m_Graphics.TranslateTransform(m_Destination.X, m_Destination.Y);
            m_Graphics.ScaleTransform(m_Destination.Width / Math.Max(1, deviceSizeMM.Width), m_Destination.Height / Math.Max(1, deviceSizeMM.Height));
        }

        public void End()
        {
            m_Graphics.Restore(m_State);
        }

        public void Record(EmfPlusRecordType record_type, int flags, int data_size, IntPtr data)
        {
        }

        public void Draw(IEnumerable<RectangleF> rects, Pen pen, Brush brush)
        {
            RectangleF[] all = rects.ToArray();
            if (brush != null && all.Length > 0)
            {
                m_Graphics.FillRectangles(brush, all);
            }

            if (pen != null && all.Length > 0)
            {
                m_Graphics.DrawRectangles(pen, all);
            }
        }

        public void Draw(IEnumerable<PointF> lines, Pen pen, Brush brush)
        {
            PointF[] points = lines.ToArray();
            if (brush != null && points.Length > 2)
            {
                m_Graphics.FillPolygon(brush, points);
            }

            if (pen != null && points.Length > 1)
            {
                m_Graphics.DrawLines(pen, points);
            }
        }

        public void Draw(string s, Font font, RectangleF rc, Color textColor, StringFormat format)
        {
            // The font's size in millimetres, the unit of the page.
            using (var pageFont = new Font(font.FontFamily, font.SizeInPoints * 25.4f / 72f, font.Style, GraphicsUnit.World))
            using (var brush = new SolidBrush(textColor))
            {
                m_Graphics.DrawString(s, pageFont, brush, rc.Location, format);
            }
        }

        public void Draw(Image image, IEnumerable<PointF> pnts)
        {
            m_Graphics.DrawImage(image, pnts.Take(3).ToArray());
        }
    }
}
