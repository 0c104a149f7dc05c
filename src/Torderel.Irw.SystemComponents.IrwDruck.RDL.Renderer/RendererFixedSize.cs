/*
 * Forces a child toward a fixed size. Positive components of the converted FixedSize replace the
 * offered maxsize before the child is prepared, and Size combines the child's size with that fixed
 * size. Draw, hit testing and invalidation go straight to the child with the caller's own
 * arguments, not the fixed size.
 */
using System;
using System.Drawing;
using Torderel.Framework.Windows.Forms;

namespace Torderel.Irw.SystemComponents.IrwDruck.RDL.Renderer
{
    public class RendererFixedSize : RendererObject
    {
        private RendererObject m_Child;

        public SizeF FixedSize
        {
            get;
            set;
        }

        public RendererFixedSize(RendererObject child)
        {
            m_Child = child;
            if(m_Child != null)
                m_Child.Parent = this;
        }

        public override void Prepare(Renderer renderer, PointF location, SizeF maxsize)
        {
            SizeF ps = ConvertSize(renderer);
            if(ps.Height > 0)
                maxsize.Height = ps.Height;
            if(ps.Width > 0)
                maxsize.Width = ps.Width;

            if(m_Child == null)
            {
                // With no child, the converted fixed size becomes the Size directly.
                Size = ps;
                return;
            }
            m_Child.Prepare(renderer, location, maxsize);
            Size = SizeFEx.Max(m_Child.Size, ps);
        }

        public override void Draw(Renderer renderer, PointF location, SizeF maxsize)
        {
            if(m_Child != null)
                m_Child.Draw(renderer, location, maxsize);
        }

        private SizeF ConvertSize(Renderer renderer)
        {
            // Both the source and the target unit are Pixel.
            SizeF ps = renderer.ConvertUnits(FixedSize, GraphicsUnit.Pixel, GraphicsUnit.Pixel);
            return ps;
        }

        public override void Invalidate()
        {
            // Size stays as prepared; only the child is invalidated.
            if(m_Child != null)
                m_Child.Invalidate();
        }


        public override bool HitTest(Renderer renderer, PointF location, SizeF maxsize, PointF hittestpoint, HitTestAction action)
        {
            if(m_Child == null)
                return false;
            return m_Child.HitTest(renderer, location, maxsize, hittestpoint, action);
        }

        public RendererObject Child
        {
            get
            {
                return m_Child;
            }
        }

        public override RendererObject DeepClone()
        {
            RendererFixedSize rfs = (RendererFixedSize)base.DeepClone();
            rfs.m_Child = m_Child?.DeepClone();
            return rfs;
        }

        public override string ToString()
        {
            return $"FixedSize:{FixedSize} {base.ToString()}\r\n{m_Child}".Replace("\r\n", "\r\n\t");
        }
    }
}
