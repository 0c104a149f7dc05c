using System.Windows.Forms;

using Torderel.Irw.SystemComponents.IrwDruck.RDL.Expressions.RuntimeValues;
using Torderel.Irw.SystemComponents.IrwDruck.RDL.Expressions.Standard;
using Torderel.Irw.SystemComponents.IrwDruck.RDL.Expressions.Variables;
using Torderel.Irw.SystemComponents.IrwDruck.RDL.Renderer;
using Torderel.Irw.SystemComponents.IrwDruck.RDL.Structure;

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
