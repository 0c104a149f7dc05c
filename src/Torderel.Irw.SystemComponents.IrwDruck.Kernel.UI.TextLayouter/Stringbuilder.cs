using System.Windows.Forms;

using Torderel.Irw.SystemComponents.IrwDruck.RDL.Renderer;

namespace Torderel.Irw.SystemComponents.IrwDruck.Kernel.UI.TextLayouter
{
    /// <summary>
    /// Stringbuilder
    /// </summary>
    class Stringbuilder
    {
        /// <summary>
        /// Creates an empty instance
        /// </summary>
        public Stringbuilder()
        {
        }
    }
}
