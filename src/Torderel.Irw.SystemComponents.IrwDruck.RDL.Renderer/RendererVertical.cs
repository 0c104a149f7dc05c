/*
 * Stacks a collection's children top to bottom: after each child the position hook moves Y down by
 * its height, and the size hook merges in the child's size with SizeFEx.Vert.
 */
namespace Torderel.Irw.SystemComponents.IrwDruck.RDL.Renderer
{
    public class RendererVertical : RendererObjectCollection
    {
        protected override System.Drawing.PointF UpdatePos(RendererObject ro, System.Drawing.PointF currentpos)
        {
            currentpos.Y = currentpos.Y + ro.Size.Height;
            return currentpos;
        }

        protected override System.Drawing.SizeF UpdateSize(RendererObject ro, System.Drawing.SizeF currentSize)
        {
            currentSize = Torderel.Irw.SystemComponents.IrwDruck.RDL.SizeFEx.Vert(currentSize, ro.Size);
            return currentSize;
        }
    }
}
