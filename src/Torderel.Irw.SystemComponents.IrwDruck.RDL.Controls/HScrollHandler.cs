/*
 * Scroll handler for the owner's horizontal bar, picked by returning SB_HORZ as Bar.
 */
using System.Windows.Forms;
namespace Torderel.Irw.SystemComponents.IrwDruck.RDL.Controls
{
    public class HScrollHandler : ScrollHandler
    {
        public HScrollHandler(Control parent)
          : base(parent)
        {
        }
        protected override int Bar
        { get { return SB_HORZ; } }
    }
}
