/*
 * Renders RDL paragraphs as a single object. Prepare lays them out in the rectangle at location
 * with maxsize and stores the resulting size. Draw opens a renderer block of that Size, draws the
 * paragraphs, and closes the block at location plus the size they report, so Prepare has to run
 * first.
 */
using System.Drawing;
using Torderel.Irw.SystemComponents.IrwDruck.RDL.Controls;

namespace Torderel.Irw.SystemComponents.IrwDruck.RDL.Renderer
{
    public class RendererParagraph2 : RendererObject
    {
        private Paragraphs m_Paragraphs;

        public RendererParagraph2(Torderel.Irw.SystemComponents.IrwDruck.RDL.Controls.Paragraph paragraph)
        {
            // A single paragraph is wrapped in a one-item Paragraphs, so both constructors share
            // one drawing path.
            m_Paragraphs = new Torderel.Irw.SystemComponents.IrwDruck.RDL.Controls.Paragraphs(new[] { paragraph });

        }
        public RendererParagraph2(Torderel.Irw.SystemComponents.IrwDruck.RDL.Controls.Paragraphs paragraphs)
        {
            m_Paragraphs = paragraphs;
        }

        public override void Draw(Renderer renderer, PointF location, SizeF maxsize)
        {
            renderer.StartBlock(location, Size, Renderer.Keep.both);
            var size = m_Paragraphs.Draw(renderer, new RectangleF(location, maxsize), null);
            renderer.EndBlock(location + size);
        }

        public override void Prepare(Renderer renderer, PointF location, SizeF maxsize)
        {
            Size = m_Paragraphs.Layout(renderer, new RectangleF(location, maxsize));
        }

        public override bool HitTest(Renderer renderer, PointF location, SizeF maxsize, PointF hittestpoint, HitTestAction action)
        {
            // Paragraphs never report a hit.
            return false;
        }

        public override void Invalidate()
        {
        }

        public override string ToString()
        {
            return $"Paragraph:{base.ToString()}\r\n{m_Paragraphs}";
        }
    }
}
