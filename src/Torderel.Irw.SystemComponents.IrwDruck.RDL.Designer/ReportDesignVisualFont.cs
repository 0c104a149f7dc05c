/*
 * Holds no state or behavior, and constructing it does nothing.
 */
using Torderel.Irw.SystemComponents.IrwDruck.RDL.Controls;

namespace Torderel.Irw.SystemComponents.IrwDruck.RDL.Designer
{
    internal class ReportDesignVisualFont
    {
        public ReportDesignVisualFont()
        {
        }
    }
}
