/*
 * Provides a zero-margin, auto-sized panel that holds one CheckBoxListItem. It widens its
 * preferred size by that item's error icon width, so the icon drawn beside the checkbox is not
 * clipped.
 */
namespace Torderel.Irw.SystemComponents.StandardUI.Presentation.Wizard.TemplateWizard
{
    using System.Drawing;
    using System.Windows.Forms;

    class ErrorProviderPanel : Panel
    {
        public ErrorProviderPanel()
        {
            this.Margin = new Padding(0);
            this.AutoSize = true;
        }

        public sealed override bool AutoSize
        {
            get
            {
                return base.AutoSize;
            }

            set
            {
                base.AutoSize = value;
            }
        }

        public override Size GetPreferredSize(Size proposedSize)
        {
            var size = base.GetPreferredSize(proposedSize);

            var checkBoxListItem = this.CheckBoxListItem;

            if (checkBoxListItem != null)
            {
                size.Width += checkBoxListItem.ErrorImageWidth;
            }

            return size;
        }

        internal CheckBoxListItem CheckBoxListItem
        {
            get
            {
                // Returns null unless the panel has exactly one child and that child is a
                // CheckBoxListItem.
                return this.Controls.Count == 1 ? this.Controls[0] as CheckBoxListItem : null;
            }
        }
    }
}
