using System;
using System.Linq;
using System.Windows.Forms;
using System.Windows.Forms.Design;
using System.Drawing;
using System.Drawing.Design;
using Torderel.Irw.SystemComponents.IrwDruck.RDL.Model;

namespace Torderel.Irw.SystemComponents.IrwDruck.RDL.Controls
{
    [ToolStripItemDesignerAvailability(ToolStripItemDesignerAvailability.ToolStrip | ToolStripItemDesignerAvailability.StatusStrip)]
    internal partial class ToolStripFontSizeCombobox : ToolStripComboBox
    {
        public bool isPopulated { get; private set; }
        public ToolStripFontSizeCombobox()
        {
            FillWithFontSizes();
            isPopulated = true;
        }
        public void SetSel(Torderel.Irw.SystemComponents.IrwDruck.RDL.Model.RDLSize size)
        {
            if (this.ComboBox.DroppedDown)
            {
                return;
            }
            // A size of 0 means no explicit size, shown as "<standard>".
            if (size.EqualswithTolerance(0))
            {
                this.Text = "<standard>";
                return;
            }
            int i = 0;
            float compsize = 0;
            // Walks the list, which is sorted in descending order, and stops on a match or at the
            // first entry smaller than the size; if nothing stops it, the text is left unchanged.
            do
            {
                compsize = (float)this.ComboBox.Items[i];
                if (size.EqualswithTolerance(compsize, 0.000001f))
                {
                    break;
                }
                if (size.Size > compsize)
                { //pt sorted in descending order
                    break;
                }
                if ((++i) >= this.ComboBox.Items.Count)
                {
                    break;
                }
            }
            while (Math.Abs(size.Size - compsize) > 0.0001f);
            if (i < this.ComboBox.Items.Count)
            {
                this.Text = this.ComboBox.Items[i].ToString();
            }
        }

    }
}
