/*
 * Sizes one optional child as a percentage of the space offered to it, and forwards drawing, hit
 * testing and invalidation to that child. Prepare must run before Draw, because Draw hands the
 * child the Size that Prepare stored. When the child is a RendererVertical, its items can be split
 * into block starters, block ends and content according to their RendererRepeat wrappers. Any
 * other child, or no child, yields no items.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Resources;

namespace Torderel.Irw.SystemComponents.IrwDruck.RDL.Renderer
{
    public class RendererBlock : RendererObject
    {
        private RendererObject m_Child;

        /// <summary>
        /// Percent values for width and height. ConvertSize divides each one by 100.
        /// </summary>
        public SizeF PercentSize
        {
            get;
            set;
        }

        public RendererBlock(RendererObject child)
        {
            m_Child = child;
            if(m_Child != null)
                m_Child.Parent = this;
        }

        public override void Prepare(Renderer renderer, PointF location, SizeF maxsize)
        {
            SizeF ps = ConvertSize(renderer, location, maxsize);
            // Only positive results replace maxsize, so a zero percentage lets the child use the
            // full offered extent. Example: maxsize 400x600 at location.X 20 with PercentSize 50x0
            // gives 210x0, so the child gets 210x600.
            if(ps.Height > 0)
                maxsize.Height = ps.Height;
            if(ps.Width > 0)
                maxsize.Width = ps.Width;

            if(m_Child == null)
            {
                // With no child, the percentage size itself becomes the Size.
                Size = ps;
                return;
            }
            m_Child.Prepare(renderer, location, maxsize);
            Size = SizeFEx.Max(m_Child.Size, ps);
        }

        /// <summary>
        /// Draws the child within the prepared Size rather than the offered maxsize; nothing is
        /// drawn when there is no child.
        /// </summary>
        public override void Draw(Renderer renderer, PointF location, SizeF maxsize)
        {
            if(m_Child != null)
                m_Child.Draw(renderer, location, Size);
        }

        private SizeF ConvertSize(Renderer renderer, PointF location, SizeF maxsize)
        {
            // The width adds location.X to the offered width before taking the percentage, but the
            // height uses the offered height alone. For example, (400 + 20) * 50 / 100 = 210.
            SizeF ps = new SizeF((maxsize.Width + location.X) * PercentSize.Width / 100, maxsize.Height * PercentSize.Height / 100);
            return ps;
        }

        public override void Invalidate()
        {
            // After this reset, Draw passes an empty size to the child until Prepare runs again.
            Size = new SizeF();
            if(m_Child != null)
                m_Child.Invalidate();
        }

        public override bool HitTest(Renderer renderer, PointF location, SizeF maxsize, PointF hittestpoint, HitTestAction action)
        {
            if(m_Child == null)
                return false;
            return m_Child.HitTest(renderer, location, maxsize, hittestpoint, action);
        }

        public IEnumerable<RendererObject> Children()
        {
            // A child that is a RendererVertical is enumerated directly. Any other child, or none,
            // yields an empty sequence.
            return m_Child as RendererVertical ?? (IEnumerable<RendererObject>) new RendererObject[0];
        }

        public IEnumerable<RendererObject> BlockStarter()
        {
            // Yields the objects wrapped by RendererRepeat items marked BlockStart, not the
            // wrappers themselves.
            return Children().OfType<RendererRepeat>().Where(ele => ele.RepeatType == RepeatType.BlockStart).Select(rr => rr.Child);
        }

        public IEnumerable<RendererObject> BlockEnds()
        {
            return Children().OfType<RendererRepeat>().Where(ele => ele.RepeatType == RepeatType.BlockEnd).Select(rr => rr.Child);
        }


        public IEnumerable<RendererObject> BlockContent()
        {
            // Any item that is not a RendererRepeat counts as content.
            return Children().Where(ele => !(ele is RendererRepeat));
        }

        public override RendererObject DeepClone()
        {
            RendererBlock rob = (RendererBlock)base.DeepClone();
            rob.m_Child = m_Child?.DeepClone();
            return rob;
        }

        public override string ToString()
        {
            // Each section lists its items on separate lines. Every Replace adds a tab after each
            // line break, so items sit one level deeper than their heading.
            return $"RendererBlock:{base.ToString()} \r\nStarter:{BlockStarter().Aggregate("", (s, ro) => s + $"\r\n{ro.ToString()}").Replace("\r\n", "\r\n\t")}\r\nEnds:{BlockEnds().Aggregate("", (s, ro) => s + $"\r\n{ro.ToString()}").Replace("\r\n", "\r\n\t")}\r\nContent:{BlockContent().Aggregate("", (s, ro) => s + $"\r\n{ro.ToString()}").Replace("\r\n", "\r\n\t")}".Replace("\r\n", "\r\n\t");
        }
    }
}
