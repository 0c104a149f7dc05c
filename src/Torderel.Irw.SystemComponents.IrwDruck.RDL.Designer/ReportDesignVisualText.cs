/*
 * Renders a report textbox on the design surface: the base visual draws first, then the textbox's
 * style and its text as laid-out paragraphs through the RDL renderer. The paragraphs are built
 * lazily by parsing a TexteditBuffer for the textbox into a Buffer2Block and are cached.
 * XEle_Changed drops the cache, so the next Draw rebuilds it. Exceptions from painting are caught
 * and ignored, and Draw still returns the visual's rectangle size.
 */
using System;
using System.Linq;
using System.Xml.Linq;
using System.Drawing;

namespace Torderel.Irw.SystemComponents.IrwDruck.RDL.Designer
{
    internal class ReportDesignVisualText : ReportDesignVisualBase
    {
        Model.Textbox m_Textbox;
        ReportDesignVisualStyle m_Style;
        Controls.TexteditBuffer m_TexteditBuffer;
        Controls.Buffer2Block m_Buffer2Block;
        /// <summary>
        /// Cached layout of the text; null means it must be rebuilt on the next Draw.
        /// </summary>
        Controls.Paragraphs m_Paragraphs;
       
        internal ReportDesignVisualText(Model.Textbox textbox)
            : base(textbox)
        {
            m_Textbox = textbox;
            m_Style = new ReportDesignVisualStyle(m_Textbox.Style);
        }



        public void SetRDL(Model.Textbox rdltextbox)
        {

        }

        void CreateParagraphs()
        {
            m_TexteditBuffer = Controls.TexteditBufferRDL.Create(m_Textbox);

            m_Buffer2Block = new Controls.Buffer2Block();

            m_TexteditBuffer.Parse(m_Buffer2Block);

            var list = m_Buffer2Block.Paragraphs;
            m_Paragraphs = new Controls.Paragraphs(list);
        }


        internal override SizeF Draw(Graphics gr)
        {
            base.Draw(gr);
            // Building sits outside the try, so an exception while parsing propagates, while one
            // during painting does not.
            if (m_Paragraphs == null)
                CreateParagraphs();
            try
            {
                if (m_Paragraphs != null)
                    Paint(gr);                               
            }
            catch (Exception)
            {                
            }
            // The returned size is the textbox rectangle's size, whatever the text needed.
            return this.Rect.Size;
        }

        void Paint(Graphics gr)
        {
            using (Torderel.Irw.SystemComponents.IrwDruck.RDL.Controls.SaveGraphics s = new Torderel.Irw.SystemComponents.IrwDruck.RDL.Controls.SaveGraphics(gr))
            {
                var rcwork = this.Rect;
                
                m_Style.Draw(gr, rcwork);

                Model.Style.VerticalAlignEnum valign = Model.Style.VerticalAlignEnum.Top;
                if (m_Textbox.Style != null)
                {
                    valign = m_Textbox.Style.VerticalAlign;
                    // Padding and vertical alignment come from the style only when one exists;
                    // without it the full rectangle is used with top alignment.
                    rcwork = rcwork.Padding(m_Textbox.Style.GetPadding());
                }

                // The zoom is taken from the first matrix element, the horizontal scale of the
                // current transform.
                float zoom = gr.Transform.Elements[0];
                var offset = new PointF(gr.Transform.OffsetX, gr.Transform.OffsetY);

                PointF[] prcwok = { new PointF(0, 0), rcwork.Location, rcwork.BottomRight() };                
                // The padded rectangle's corners are converted from world to device coordinates,
                // and layout and drawing receive this device rectangle.
                gr.TransformPoints(System.Drawing.Drawing2D.CoordinateSpace.Device, System.Drawing.Drawing2D.CoordinateSpace.World, prcwok);                

                var rcdev = RectangleFEx.FromPoints(prcwok[1], prcwok[2]);

                using (var rd = new RDL.Renderer.Renderer(gr))
                {                    

                    rd.Zoom = zoom;

                    rd.Begin();

                    var rcclip = rcdev;
                    // The existing clip is cloned and intersected with the text rectangle, so text
                    // drawn by the renderer cannot spill outside the box.
                    var region = rd.RendererDevice.Graphics.Clip.Clone();
                    region.Intersect(rcclip);
                    rd.RendererDevice.Graphics.Clip = region;
                    rcclip.Inflate(20, 20);

                    SizeF used = new SizeF();
                    // The layout runs first only to measure the height the text uses, so the
                    // vertical offset can be worked out before drawing.
                    used = m_Paragraphs.Layout(rd, rcdev);

                    float above = 0f;
                    if (valign == Model.Style.VerticalAlignEnum.Middle)
                    {
                        // Example: a box 100 high holding text 40 high gets 30 above it when
                        // Middle, or 60 when Bottom.
                        above = (rcdev.Height - used.Height) / 2;
                    }
                    else if (valign == Model.Style.VerticalAlignEnum.Bottom)
                    {
                        above = rcdev.Height - used.Height;
                    }
                    // When the text is taller than the box the offset is negative and ignored, so
                    // the text starts at the top.
                    if( above > 0)
                    {
                        rcdev.Y += above;
                        rcdev.Height -= above;
                    }
                    used = m_Paragraphs.Draw(rd, rcdev);
                    rd.End();
                }
            }
        }

        protected override void XEle_Changed(object sender, XObjectChangeEventArgs e)
        {
            base.XEle_Changed(sender, e);
            // Any change to the underlying XML discards the cached paragraphs, so the next Draw
            // parses the textbox again.
            m_Paragraphs = null;
        }

    } 

}
