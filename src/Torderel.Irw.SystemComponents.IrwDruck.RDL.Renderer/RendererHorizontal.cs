/*
 * Places a collection's children side by side: after each child the position hook moves X right by
 * its width, and the size hook merges in the child's size with SizeFEx.Horz.
 */
namespace Torderel.Irw.SystemComponents.IrwDruck.RDL.Renderer
{
    public class RendererHorizontal : RendererObjectCollection
    {
        protected override System.Drawing.PointF UpdatePos(RendererObject ro, System.Drawing.PointF currentpos)
        {
            currentpos.X = currentpos.X + ro.Size.Width;
            return currentpos;
        }

        protected override System.Drawing.SizeF UpdateSize(RendererObject ro, System.Drawing.SizeF currentSize)
        {
            currentSize = Torderel.Irw.SystemComponents.IrwDruck.RDL.SizeFEx.Horz(currentSize, ro.Size);
            return currentSize;
        }
    }
}
