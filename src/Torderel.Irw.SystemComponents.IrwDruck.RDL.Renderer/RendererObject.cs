/*
 * Base for renderable layout nodes. Each node keeps a colour, size, location and parent link.
 * Subclasses supply Invalidate, Prepare, Draw and HitTest, and each of these receives a renderer,
 * a location and a maximum size.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Diagnostics.CodeAnalysis;
#pragma warning disable 1591

namespace Torderel.Irw.SystemComponents.IrwDruck.RDL.Renderer
{
    public abstract class RendererObject : IDisposable
    {
        public delegate bool HitTestAction(RendererObject ro, int pos, PointF hittestpoint);

        public abstract void Invalidate();
        public abstract void Draw(Renderer renderer, PointF location, SizeF maxsize);
        public abstract void Prepare(Renderer renderer, PointF location, SizeF maxsize);

        public abstract bool HitTest(
            Renderer renderer,
            PointF location, SizeF maxsize, PointF hittestpoint,
            HitTestAction action
            );

        public Color Color { get; set; }

        public SizeF Size { get; set; }

        public PointF Location { get; set; }

        public RendererObject Parent { get; set; }

        /// <summary>
        /// Yields this node first, then each ancestor by following Parent until it is null, so the
        /// sequence is never empty.
        /// </summary>
        public IEnumerable<RendererObject> Parents
        {
            get
            {
                for (var p = this; p != null; p = p.Parent)
                {
                    yield return p;
                }
            }
        }

        public void Dispose()
        {
            Dispose(true);
        }

        protected virtual void Dispose(bool disposing)
        {
        }

        public override string ToString()
        {
            return String.Format("Size:{0} Location:{1} Color:{2}",Size,Location,Color);
        }

        /// <summary>
        /// MemberwiseClone copies fields shallowly, so references such as Parent still point at the
        /// same objects; subclasses that hold children override this to clone them too.
        /// </summary>
        public virtual RendererObject DeepClone()
        {
            return ((RendererObject)MemberwiseClone());
        }
    }



}
