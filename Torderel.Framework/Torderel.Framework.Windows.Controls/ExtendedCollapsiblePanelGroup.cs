using System.Windows.Forms;

namespace Torderel.Framework.Windows.Controls
{
    /// <summary>
    ///     A scrolling group of <see cref="ExtendedCollapsiblePanel"/>s stacked top down: a panel that collapses or
    ///     expands moves the panels below it.
    /// </summary>
    public class ExtendedCollapsiblePanelGroup : FlowLayoutPanel
    {
        /// <summary>
        ///     Creates the empty group.
        /// </summary>
        public ExtendedCollapsiblePanelGroup()
        {
            this.FlowDirection = FlowDirection.TopDown;
            this.WrapContents = false;
            this.AutoScroll = true;
        }
    }
}
