/*
 * Paints a Style onto a rectangle: the background color fill, then the border, then the background
 * image at its natural size, clipped to the rectangle. A null style is replaced by a fresh
 * Style.Create(), so items without a style can still be drawn. The graphics state is saved and
 * restored in a finally block, so clip changes do not carry over to later drawing, even when
 * drawing throws.
 */
using Torderel.Irw.SystemComponents.IrwDruck.RDL.Controls;
using System.Drawing;
using System.Drawing.Drawing2D;
using Torderel.Irw.SystemComponents.IrwDruck.RDL.Model;

namespace Torderel.Irw.SystemComponents.IrwDruck.RDL.Designer
{
    internal class ReportDesignVisualStyle
    {
        private Style m_Style;
        private ReportDesignVisualBorder m_Border;


        internal ReportDesignVisualStyle(Style s)
        {
            m_Style = (s ?? (Style)Style.Create());
            m_Border = new ReportDesignVisualBorder(m_Style);
        }


        internal ReportDesignVisualBorder Border
        {
            // Each access builds a new wrapper over the same Style. The wrapper keeps no state of
            // its own, so values set through any wrapper land in the style.
            get { return new ReportDesignVisualBorder(m_Style); }
        }

        internal void Draw(Graphics gr, RectangleF rect)
        {
            GraphicsState state = gr.Save();
            try
            {
                if (m_Style.BackgroundColor != null)
                {
                    using (var b = new SolidBrush((Color)m_Style.BackgroundColor))
                    {
                        gr.FillRectangle(b, rect);
                    }
                }

                // The border is drawn after the fill so the fill cannot cover it. The background
                // image comes later still and may paint over the border inside rect.
                m_Border.Draw(gr, rect);

                BackgroundImage bgi = m_Style.BackgroundImage;
                if (bgi != null)
                {
                    var img = bgi.GetImage();
                    if (img != null)
                    {
                        var clip = gr.Clip;
                        gr.SetClip(rect);
                        gr.DrawImage(img, rect.Location.X, rect.Location.Y);
                        gr.Clip = clip;
                    }
                }
            }
            finally
            {
                gr.Restore(state);
            }
        }
    }
}
