using System.Windows.Forms;

namespace Torderel.Framework.Windows.Controls
{
    /// <summary>
    ///     The framework's table layout panel: a double-buffered <see cref="TableLayoutPanel"/>.
    /// </summary>
    public class ExtendedTableLayoutPanel : TableLayoutPanel
    {
        /// <summary>
        ///     Creates the panel.
        /// </summary>
        public ExtendedTableLayoutPanel()
        {
            this.DoubleBuffered = true;
        }
    }
}
