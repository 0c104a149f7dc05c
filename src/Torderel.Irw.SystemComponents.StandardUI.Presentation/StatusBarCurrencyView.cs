using System.Drawing;
using System.Windows.Forms;
using Torderel.Framework.PresentationModel;
using Torderel.Framework.ObjectBuilder;
using Torderel.Framework.PresentationModel.SmartParts;
using Torderel.Irw.SystemComponents.StandardUI.InternalShares;

namespace Torderel.Irw.SystemComponents.StandardUI.Presentation
{
    /// <summary>
    /// The currency panel of the status bar: shows the text and image of the presentation set.
    /// </summary>
    [TypeOptimizer]
    [SmartPart("Torderel.Irw.SystemComponents.StandardUI.InternalShares.StandardStatusBarCurrencyView")]
    public class StatusBarCurrencyView : UserControl, IStatusBarCurrencyView
    {
        private readonly Label currencyLabel;

        private readonly ToolTip toolTip;

        private IPresentation presentation;

        /// <summary>
        /// Initializes a new instance of the <see cref="StatusBarCurrencyView"/> class.
        /// </summary>
        public StatusBarCurrencyView()
        {
            this.currencyLabel = new Label();
            this.currencyLabel.AutoSize = true;
            this.currencyLabel.Dock = DockStyle.Left;
            this.currencyLabel.ImageAlign = ContentAlignment.MiddleLeft;
            this.currencyLabel.TextAlign = ContentAlignment.MiddleRight;
            this.toolTip = new ToolTip();
            this.Controls.Add(this.currencyLabel);
            this.Name = "StatusBarCurrencyView";
        }

        /// <summary>
        /// Gets or sets the presentation shown: its text, image and hint (as tool tip).
        /// </summary>
        public IPresentation Presentation
        {
            get
            {
                return this.presentation;
            }

            set
            {
                this.presentation = value;
                this.currencyLabel.Text = value == null ? string.Empty : value.Text;
                this.currencyLabel.Image = value == null ? null : value.Image;
                this.toolTip.SetToolTip(this.currencyLabel, value == null ? null : value.Hint);
                this.Width = this.currencyLabel.PreferredWidth + this.Padding.Horizontal;
            }
        }

        /// <summary>
        /// Releases the tool tip.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                this.toolTip.Dispose();
            }

            base.Dispose(disposing);
        }
    }
}
