using Torderel.Irw.SystemComponents.IrwDruck.RDL.Renderer;

namespace Torderel.Irw.SystemComponents.IrwDruck.RDL.Controls
{
    /// <summary>
    /// Builds the renderer tree of a parsed text like <see cref="Buffer2RendererObject"/> and, when
    /// the parse ends, appends the finished tree to <see cref="Base"/>.
    /// </summary>
    public class Textedit2Renderer : Buffer2RendererObject, TexteditBuffer.ParserInterface
    {
        /// <summary>
        /// The container that receives the rendered text.
        /// </summary>
        public RendererObjectCollection Base { get; set; }

        /// <summary>
        /// Ends the parse and appends the root of the built tree to <see cref="Base"/>; a text
        /// without blocks adds nothing.
        /// </summary>
        public new void End()
        {
            base.End();
            var root = RootObject;
            if (root != null && Base != null)
            {
                Base.Add(root);
            }
        }
    }
}
