using System.Linq;

namespace Torderel.Irw.SystemComponents.IrwDruck.RDL.Controls
{
    internal partial class ToolStripFontSizeCombobox
    {
        /// <summary>
        /// The offered font sizes in points, largest first: SetSel stops at the first entry not larger than the size.
        /// </summary>
        private static readonly float[] s_FontSizes =
            { 72f, 48f, 36f, 28f, 26f, 24f, 22f, 20f, 18f, 16f, 14f, 12f, 11f, 10f, 9f, 8f, 7f, 6f };

        /// <summary>
        /// Fills the list with the font sizes as float items (SetSel reads them back as float).
        /// </summary>
        private void FillWithFontSizes()
        {
            this.ComboBox.Items.AddRange(s_FontSizes.Cast<object>().ToArray());
        }
    }
}
