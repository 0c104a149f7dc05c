/*
 * Draws an image report item. It runs the base drawing, then paints the item's style over the full
 * rectangle, then draws the picture inside the padded rectangle according to the sizing mode. The
 * style comes from GetOrCreateElement("Style"), so an item without one gets a Style element. The
 * full rectangle's size is returned no matter how the picture was placed.
 */
using System.Drawing;

namespace Torderel.Irw.SystemComponents.IrwDruck.RDL.Designer
{
    internal class ReportDesignVisualImage : ReportDesignVisualBase
    {
        private Model.Image m_Image;
        private ReportDesignVisualStyle m_Style;

        internal ReportDesignVisualImage(Model.Image image)
            : base(image)
        {
            m_Image = image;
            m_Style = new ReportDesignVisualStyle((Model.Style)m_Image.GetOrCreateElement("Style"));
        }

        internal override SizeF Draw(Graphics gr)
        {
            base.Draw(gr);

            RectangleF r = Rect;
            m_Style.Draw(gr, r);

            r = ((Model.ReportItem)m_Image).GetRectWithPadding();
            Image img = m_Image.GetImage();
            if (img != null)
            {
                switch (m_Image.Sizing)
                {
                    // Any sizing not listed draws the picture at its natural size at the padded
                    // top-left corner.
                    default:
                        gr.DrawImage(img, r.Location.X, r.Location.Y);
                        break;
                    case Model.Image.SizingEnum.AutoSize:
                        gr.DrawImage(img, r);
                        break;
                    case Model.Image.SizingEnum.Fit:
                        RectangleF z = new RectangleF(new PointF(), img.Size);
                        // Fit scales the picture's own size into the padded rectangle through
                        // FitProportional instead of stretching it.
                        z = z.FitProportional(r);
                        gr.DrawImage(img, z);
                        break;
                    case Model.Image.SizingEnum.Clip:
                        // Clip draws at natural size but cuts the picture off at the padded
                        // rectangle. The previous clip is restored afterwards so that later
                        // drawing is not cut.
                        Region oldClip = gr.Clip;
                        gr.SetClip(r);
                        gr.DrawImage(img, r.Location.X, r.Location.Y);
                        gr.Clip = oldClip;
                        break;
                }
            }

            return Rect.Size;
        }
    }
}
