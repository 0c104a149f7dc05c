using System.Linq;

namespace Torderel.Irw.SystemComponents.IrwDruck.RDL.Controls
{
    internal partial class ToolStripFontSizeCombobox
    {
        /// <summary>
        /// The offered font sizes in points, in ascending order.
        /// </summary>
        private static readonly float[] s_FontSizes =
            { 6f, 7f, 8f, 9f, 10f, 11f, 12f, 14f, 16f, 18f, 20f, 22f, 24f, 26f, 28f, 36f, 48f, 72f };

        /// <summary>
        /// Fills the list with the font sizes as float items (SetSel reads them back as float).
        /// </summary>
        private void FillWithFontSizes()
        {
            this.ComboBox.Items.AddRange(s_FontSizes.Cast<object>().ToArray());
        }
    }
}
