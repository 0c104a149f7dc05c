/*
 * Surrounds one child with padding. Prepare, Draw and hit testing each shift the location by the
 * top-left padding and shrink the offered size by the total horizontal and vertical padding, so
 * all three passes place the child alike.
 */
using System.Drawing;

namespace Torderel.Irw.SystemComponents.IrwDruck.RDL.Renderer
{
    public class RendererPadding : RendererObject
    {
        private RendererObject m_Child;

        public PaddingF Padding
        {
            get;
            set;
        }

        public RendererPadding(RendererObject child)
        {
            m_Child = child;
            // The child must not be null, because its Parent is set here without a check.
            child.Parent = this;
        }

        public RendererObject Child => m_Child;

        public override void Prepare(Renderer renderer, PointF location, SizeF maxsize)
        {
            location += new SizeF(Padding.TopLeft());
            maxsize -= new SizeF(Padding.Horizontal,Padding.Vertical);
            Child.Prepare(renderer, location, maxsize);
            // Example: a child of 100x40 with Padding.Horizontal 10 and Vertical 6 gives a Size of
            // 110x46.
            Size = Child.Size + new SizeF(Padding.Horizontal, Padding.Vertical);
        }

        public override void Draw(Renderer renderer, PointF location, SizeF maxsize)
        {
            location += new SizeF(Padding.TopLeft());
            maxsize -= new SizeF(Padding.Horizontal, Padding.Vertical);
            Child.Draw(renderer, location, maxsize);            
        }

        public override void Invalidate()
        {
            // Only the child is invalidated; this object's Size stays as prepared.
            Child.Invalidate();
        }

        /// <summary>
        /// Hit testing passes the padded location, like Prepare and Draw.
        /// </summary>
        public override bool HitTest(Renderer renderer, PointF location, SizeF maxsize, PointF hittestpoint, HitTestAction action)
        {
            location += new SizeF(Padding.TopLeft());
            maxsize -= new SizeF(Padding.Horizontal, Padding.Vertical);
            return Child.HitTest(renderer, location, maxsize, hittestpoint, action);
        }

        public override string ToString()
        {
            return $"Padding:{Padding} {base.ToString()}\r\n{m_Child}".Replace("\r\n", "\r\n\t");
        }

        public override RendererObject DeepClone()
        {
            RendererPadding rp = (RendererPadding)base.DeepClone();
            // The child is cloned as well, so the copy owns a separate child.
            rp.m_Child = m_Child.DeepClone();
            return rp;
        }
    }
}
