/*
 * Holds a fixed set of objects, copied from the given sequence into the base list at construction;
 * both layout hooks return their input unchanged, so children share one position and add no size.
 */
using System.Collections.Generic;

namespace Torderel.Irw.SystemComponents.IrwDruck.RDL.Renderer
{
    public class RendererPages : RendererObjectCollection
    {
        public RendererPages(IEnumerable<RendererObject> col)
        {
            m_Liste.AddRange(col);
        }
        protected override System.Drawing.PointF UpdatePos(RendererObject ro, System.Drawing.PointF currentpos)
        {
            return currentpos;
        }

        protected override System.Drawing.SizeF UpdateSize(RendererObject ro, System.Drawing.SizeF currentSize)
        {
            return currentSize;
        }
    }
}
