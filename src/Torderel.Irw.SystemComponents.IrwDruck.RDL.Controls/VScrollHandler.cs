/*
 * Scroll handler for the owner's vertical bar, picked by returning SB_VERT as Bar.
 */
using System.Windows.Forms;
namespace Torderel.Irw.SystemComponents.IrwDruck.RDL.Controls
{
    public class VScrollHandler : ScrollHandler
    {
        public VScrollHandler(Control parent)
          : base(parent)
        {
        }
        protected override int Bar
        { get { return SB_VERT; } }
    }
}
