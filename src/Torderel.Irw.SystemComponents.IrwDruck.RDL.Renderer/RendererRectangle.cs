/*
 * Draws the outline of a rectangle of its Size and reports hits on it; Prepare and Invalidate do
 * nothing, so Size is not computed here.
 */
namespace Torderel.Irw.SystemComponents.IrwDruck.RDL.Renderer
{
    public class RendererRectangle : RendererObject
    {
        public override void Prepare(Renderer renderer, System.Drawing.PointF location, System.Drawing.SizeF maxsize)
        {
        }
        public override void Draw(Renderer renderer, System.Drawing.PointF location, System.Drawing.SizeF rcDraw)
        {
            // The 0.1-wide pen is disposed after use; DrawRectangle gets the top-left and
            // bottom-right corners.
            using( var pen = new System.Drawing.Pen( Color, 0.1f))
            {
                renderer.DrawRectangle(pen, location, location + Size);
            }
        }
        public override void Invalidate()
        {
        }
        public override bool HitTest(Renderer renderer, System.Drawing.PointF location, System.Drawing.SizeF maxsize, System.Drawing.PointF hittestpoint, HitTestAction action)
        {
            var rc = new System.Drawing.RectangleF(location.X, location.Y, Size.Width, Size.Height);
            var pos = RectangleFEx.PositionAt(rc, hittestpoint, 0.9f);
            // The action runs only on a hit and receives the enum position cast to int in the
            // character-position argument.
            return pos != RectangleFEx.PositionAtEnum.nix && action(this, (int)pos, location);
        }
    }
}
