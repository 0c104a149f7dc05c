// Stands in for Infragistics.Win.Misc (Infragistics' miscellaneous controls): the drop-down button that opens the
// popup item (a menu) it is given.
using System;
using System.Drawing;
using System.Windows.Forms;

namespace Infragistics.Win.Misc
{
    /// <summary>Something a drop-down button can open below itself.</summary>
    public interface IPopupItem
    {
        /// <summary>Opens the item at the given screen point.</summary>
        void Open(Control owner, Point location);
    }

    /// <summary>A button that opens its popup item when clicked.</summary>
    public class UltraDropDownButton : Button
    {
        /// <summary>The item opened on click.</summary>
        public IPopupItem PopupItem { get; set; }

        /// <inheritdoc />
        protected override void OnClick(EventArgs e)
        {
            base.OnClick(e);
            if (this.PopupItem != null)
            {
                this.PopupItem.Open(this, new Point(0, this.Height));
            }
        }
    }
}
