/*
 * Lays out a single optional child inside a box sized as a percentage of the available space.
 * Prepare computes the target size, lets positive components cap the child's maximum size, and
 * sets its own size from the child's size and the target. Draw passes the child that prepared
 * size. Invalidation, hit tests and deep cloning go to the child.
 */
using System;
using System.Linq;
using System.Drawing;

namespace Torderel.Irw.SystemComponents.IrwDruck.RDL.Renderer
{
    public class RendererPercentSize :
        RendererObject
    {
        private RendererObject m_Child;

        public SizeF PercentSize { get; set; }

        public RendererPercentSize(RendererObject child)
        {
            m_Child = child;
            if (m_Child != null)
                m_Child.Parent = this;
        }

        /// <summary>
        /// Example: max size 200x100 at X 10 with 50% x 25% gives the target (210 · 0.5, 25) =
        /// (105, 25), and the child is prepared within 105x25. A 0 percent leaves that axis of the
        /// max size unchanged. Size is then SizeFEx.Max of the child's size and the target.
        /// </summary>
        public override void Prepare(Renderer renderer,
            System.Drawing.PointF location, System.Drawing.SizeF maxsize)
        {
            SizeF size = this.ConvertSize(renderer, location, maxsize);

            if (size.Height > 0)
                maxsize.Height = size.Height;
            if (size.Width > 0)
                maxsize.Width = size.Width;

            if (m_Child == null)
            {
                Size = size;
                return;
            }

            m_Child.Prepare(renderer, location, maxsize);
            Size = SizeFEx.Max(m_Child.Size, size);
        }

        public override void Draw(Renderer renderer,
            System.Drawing.PointF location, System.Drawing.SizeF maxsize)
        {
            if (m_Child != null)
            {
                m_Child.Draw(renderer, location, Size);
            }
        }

        /// <summary>
        /// The width percentage applies to the max width plus location X; the height uses the max
        /// height only.
        /// </summary>
        private SizeF ConvertSize(Renderer renderer, PointF location, SizeF maxsize)
        {
            SizeF size = new SizeF((maxsize.Width + location.X) * PercentSize.Width / 100f,
                maxsize.Height * PercentSize.Height / 100f);

            return size;
        }

        /// <summary>
        /// Clears both sizes so the next Prepare recomputes them.
        /// </summary>
        public override void Invalidate()
        {
            Size = new SizeF();
            if (m_Child != null)
                m_Child.Invalidate();
        }
        public override bool
            HitTest(Renderer renderer, System.Drawing.PointF location,
            System.Drawing.SizeF maxsize,
            System.Drawing.PointF hittestpoint,
            HitTestAction action)
        {
            return m_Child == null ?
                false :
                m_Child.HitTest(renderer, location, maxsize, hittestpoint, action);
        }
        public RendererObject Child { get { return m_Child; } }

        #region DeepClone
        /// <summary>
        /// Gives the clone its own deep copy of the child, or null if there is none.
        /// </summary>
        public override RendererObject DeepClone()
        {
            RendererObject clone = base.DeepClone();

            //attributes
            ((RendererPercentSize)clone).m_Child = this.m_Child == null ? null : this.m_Child.DeepClone();

            return clone;
        }
        #endregion

        #region Dump
        /// <summary>
        /// The replace indents every line of the child's dump by one tab.
        /// </summary>
        public override string ToString()
        {
            return string.Format("PercentSize:{0} {1}\r\n{2}",
                PercentSize, base.ToString(), this.m_Child)
                .Replace("\r\n", "\r\n\t");
        }
        #endregion Dump
    }
}
