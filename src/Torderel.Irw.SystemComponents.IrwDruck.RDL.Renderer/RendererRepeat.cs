/*
 * Wraps one child node and tags it with a RepeatType. Invalidate, Prepare and HitTest are
 * forwarded to the child, and Draw is also forwarded except for the PageEnd type.
 */
using System;
using System.Drawing;
#pragma warning disable 1591

namespace Torderel.Irw.SystemComponents.IrwDruck.RDL.Renderer
{
    public class RendererRepeat : RendererObject
    {
        private RendererObject m_Child;
        private RepeatType m_Type;


        public RendererRepeat(RendererObject ro, RepeatType rt)
        {
            m_Child = ro;
            m_Type = rt;
        }


        public RepeatType RepeatType { get { return m_Type; } set { m_Type = value; } }


        /// <summary>
        /// Clears the wrapper's own size to empty before invalidating the child, so no earlier size
        /// remains until Prepare runs again.
        /// </summary>
        public override void Invalidate()
        {
            Size = new SizeF();
            if (m_Child == null)
            {
                return;
            }
            m_Child.Invalidate();
        }


        /// <summary>
        /// With a child present, the wrapper takes the child's measured size; with no child, its
        /// size stays as it was.
        /// </summary>
        public override void Prepare(Renderer renderer, PointF location, SizeF maxsize)
        {
            if (m_Child == null)
            {
                return;
            }
            m_Child.Prepare(renderer, location, maxsize);
            Size = m_Child.Size;
        }


        public override void Draw(Renderer renderer, PointF location, SizeF maxsize)
        {
            if (m_Child == null)
            {
                return;
            }
            // PageEnd repeats are still measured by Prepare but are not drawn here.
            if (RepeatType == RepeatType.PageEnd)
                return;
            // The child receives this wrapper's prepared Size as its maximum instead of the
            // maxsize passed in.
            m_Child.Draw(renderer, location, Size);
        }


        public override bool HitTest(
            Renderer renderer,
            PointF location, SizeF maxsize, PointF hittestpoint,
            HitTestAction action
            )
        {
            if (m_Child == null)
            {
                return false;
            }
            return m_Child.HitTest(renderer, location, maxsize, hittestpoint, action);
        }


        public RendererObject Child
        {
            get
            {
                return m_Child;
            }
        }


        /// <summary>
        /// The base copy still shares the child, so the child is replaced by its own deep clone.
        /// </summary>
        public override RendererObject DeepClone()
        {
            RendererObject ri = base.DeepClone();
            ((RendererRepeat)ri).m_Child = m_Child.DeepClone();
            return ri;
        }


        public override string ToString()
        {
            return String.Format("RendererRepeat:{0} {1}\r\n{2}", m_Type, base.ToString(), m_Child).Replace("\r\n", "\r\n\t");
        }
    }
}
