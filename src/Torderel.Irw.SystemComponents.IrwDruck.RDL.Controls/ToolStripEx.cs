using System.Windows.Forms;

namespace Torderel.Irw.SystemComponents.IrwDruck.RDL.Controls
{
    /// <summary>
    /// Die Werkzeugleiste, die der Designer frei über seiner Seite zeigt (etwa als Maß-Tooltip an den Linealen).
    ///
    /// The tool strip the designer shows floating over its page (e.g. as the size tooltip at the rulers).
    /// </summary>
    public class ToolStripEx : ToolStrip
    {
    }
}
