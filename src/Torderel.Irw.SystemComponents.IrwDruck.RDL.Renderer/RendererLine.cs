/*
 * Draws a thin line from its location to location plus Size, using the inherited Color and a pen
 * width of 0.1. Prepare leaves Size untouched, so the line's extent comes from whatever Size was
 * set to beforehand.
 */
using System.Drawing;
using Torderel.Framework.Windows.Forms;

namespace Torderel.Irw.SystemComponents.IrwDruck.RDL.Renderer
{
    public class RendererLine : RendererObject
    {

        public override void Prepare(Renderer renderer, PointF location, SizeF maxsize)
        {

        }

        public override void Draw(Renderer renderer, PointF location, SizeF rcDraw)
        {
            using(Pen pen = new Pen(Color, .1f))
                renderer.DrawLine(pen, location, location + Size);
        }

        public override void Invalidate()
        {

        }

        public override bool HitTest(Renderer renderer, PointF location, SizeF maxsize, PointF hittestpoint, HitTestAction action)
        {
            RectangleF rc  = new RectangleF(location.X, location.Y, Size.Width,Size.Height);
            var pos = rc.PositionAt(hittestpoint, 0.5f);
            return ( pos > RectangleFEx.PositionAtEnum.nix && action(this, (int)pos, location));
        }
    }
}
