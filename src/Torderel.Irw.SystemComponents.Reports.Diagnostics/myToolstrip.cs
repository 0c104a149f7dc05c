/*
 * A ToolStrip whose ProcessCmdKey returns false, without handling it, for any key data containing
 * both the Alt and OemOpenBrackets bits; all other keys go to the base ToolStrip.
 */
using System.Windows.Forms;

namespace Torderel.Irw.SystemComponents.Reports.Diagnostics
{
    class myToolstrip : ToolStrip
    {
        protected override bool ProcessCmdKey(ref System.Windows.Forms.Message m, System.Windows.Forms.Keys keyData)
        {
            if ((keyData & (Keys.OemOpenBrackets | Keys.Alt)) == (Keys.OemOpenBrackets | Keys.Alt))
            {
                return false;
            }
            return base.ProcessCmdKey(ref m, keyData);
        }
        protected override bool ProcessDialogKey(Keys keyData)
        {

            return base.ProcessDialogKey(keyData);
        }
    }

}
