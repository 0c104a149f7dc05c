/*
 * Lists all installed font families, sorted by name, in a toolstrip combo box. When the toolstrip
 * is synced to the text, it selects the family that matches a given name.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using System.Windows.Forms.Design;
using System.Drawing;
using System.Drawing.Design;

namespace Torderel.Irw.SystemComponents.IrwDruck.RDL.Controls
{
    [ToolStripItemDesignerAvailability(ToolStripItemDesignerAvailability.ToolStrip | ToolStripItemDesignerAvailability.StatusStrip)]
    internal class ToolStripFontNameCombobox : ToolStripComboBox
    {
        public bool isPopulated { get; private set; }
        public ToolStripFontNameCombobox()
            : base()
        {
            FontFamily[] fontfams = FontFamily.Families;
            // Families are sorted by String.Compare on their names, which is culture-sensitive.
            Array.Sort(fontfams, (x, y) => String.Compare(x.Name, y.Name));
            this.ComboBox.Items.AddRange(fontfams);
            isPopulated = true;
        }
        public void SetSel(string facename)
        {
            // Syncing is skipped while the list is open, so the user's pending choice is not
            // overwritten.
            if (this.ComboBox.DroppedDown)
            {
                return;
            }
            this.SelectedText = "";
            // The name "Standard" maps to Arial.
            if (facename == "Standard")
            {
                facename = "Arial";
            }
            int i = 0;
            while (i < this.ComboBox.Items.Count)
            {
                string fontname = this.ComboBox.Items[i] is FontFamily ? ((FontFamily)this.ComboBox.Items[i]).Name : this.ComboBox.Items[i].ToString();
                // Names are compared case-insensitively. With no match, the current selection is
                // left unchanged.
                if (String.Compare(facename, fontname, true) == 0)
                {
                    break;
                }
                i++;
            }
            if (i < this.ComboBox.Items.Count)
            {
                this.SelectedIndex = i;
            }
        }

    }
}
