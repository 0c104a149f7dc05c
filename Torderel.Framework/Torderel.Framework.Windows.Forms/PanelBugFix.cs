using System;
using System.Windows.Forms;

namespace Torderel.Framework.Windows.Forms
{
    /// <summary>
    /// A panel that can pass its size changes on to deeply nested children after the current message: Windows stops
    /// resizing children beyond a nesting depth when the size change is handled within the same message.
    /// </summary>
    public class PanelBugFix : Panel
    {
        /// <summary>Gets or sets whether size changes reach the children after the current message.</summary>
        public bool FixNestedResizing { get; set; }

        /// <inheritdoc />
        protected override void OnSizeChanged(EventArgs e)
        {
            if (this.FixNestedResizing && this.IsHandleCreated)
            {
                this.BeginInvoke((MethodInvoker)(() => base.OnSizeChanged(e)));
            }
            else
            {
                base.OnSizeChanged(e);
            }
        }
    }
}
