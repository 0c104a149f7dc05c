/*
 * Placeholder that has no layout or drawing of its own. It takes part only in hit testing, through
 * the rectangle spanned by its location and current Size.
 */
using System.Drawing;
using Torderel.Framework.Windows.Forms;

namespace Torderel.Irw.SystemComponents.IrwDruck.RDL.Renderer
{
    public class RendererEmpty : RendererObject
    {
        public override void Prepare(Renderer renderer, PointF location, SizeF maxsize)
        {
        }

        public override void Draw(Renderer renderer, PointF location, SizeF rcDraw)
        {
        }

        public override void Invalidate()
        {
        }

        public override bool HitTest(Renderer renderer, PointF location, SizeF maxsize, PointF hittestpoint,
            HitTestAction action)
        {
            RectangleF rc = new RectangleF(location.X, location.Y, Size.Width, Size.Height);
            var pos = rc.PositionAt(hittestpoint,0.5f);
            // The action runs only when PositionAt reports a position above nix, and it receives
            // that position cast to int.
            return (pos > RectangleFEx.PositionAtEnum.nix && action(this, (int)pos, location));
        }

        public override string ToString()
        {
            return $"{nameof(RendererEmpty)}: {base.ToString()}\r\n".Replace("\r\n", "\r\n\t");
        }
    }
}
