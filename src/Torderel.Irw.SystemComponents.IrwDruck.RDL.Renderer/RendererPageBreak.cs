/*
 * Takes no space in layout and draws nothing. Hit testing uses the rectangle from its location and
 * current Size, and calls the action only when PositionAt reports a position above nix.
 */
using System.Drawing;
using Torderel.Framework.Windows.Forms;

namespace Torderel.Irw.SystemComponents.IrwDruck.RDL.Renderer
{
    public class RendererPageBreak : RendererObject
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
            var pos = rc.PositionAt(hittestpoint, 0.5f);
            return (pos > RectangleFEx.PositionAtEnum.nix && action(this, (int)pos, location));
        }

        public override string ToString()
        {
            // The trailing line break becomes a break plus a tab, which matches the indentation
            // used by the containers.
            return $"{nameof(RendererPageBreak)}: {base.ToString()}\r\n".Replace("\r\n", "\r\n\t");
        }
    }
}
