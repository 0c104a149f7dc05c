using System.Windows.Forms;
using Torderel.Framework.ObjectBuilder;
using Torderel.Framework.PresentationModel.SmartParts;
using Torderel.Irw.Kernel;
using Torderel.Irw.SystemComponents.StandardUI.InternalShares;

namespace Torderel.Irw.SystemComponents.StandardUI.Presentation
{
    /// <summary>
    /// The wait symbol of the status bar: a small progress bar beside an info text. The symbol
    /// runs as a marquee or fills continuously, as its style says.
    /// </summary>
    [TypeOptimizer]
    [SmartPart("Torderel.Irw.SystemComponents.StandardUI.InternalShares.StandardStatusBarWaitSymbolView")]
    public class StatusBarWaitSymbolView : UserControl, IStatusBarWaitSymbolView
    {
        private readonly Label infoLabel;

        private readonly ProgressBar waitSymbol;

        private WaitSymbolStyle waitSymbolStyle;

        /// <summary>
        /// Initializes a new instance of the <see cref="StatusBarWaitSymbolView"/> class.
        /// </summary>
        public StatusBarWaitSymbolView()
        {
            this.infoLabel = new Label();
            this.infoLabel.AutoSize = true;
            this.infoLabel.Dock = DockStyle.Fill;
            this.waitSymbol = new ProgressBar();
            this.waitSymbol.Dock = DockStyle.Left;
            this.waitSymbol.Width = 60;
            this.waitSymbol.Style = ProgressBarStyle.Marquee;
            this.waitSymbol.Visible = false;
            this.Controls.Add(this.infoLabel);
            this.Controls.Add(this.waitSymbol);
            this.Name = "StatusBarWaitSymbolView";
            this.waitSymbolStyle = WaitSymbolStyle.Marquee;
        }

        /// <summary>
        /// Gets or sets the info text beside the symbol.
        /// </summary>
        public string InfoText
        {
            get
            {
                return this.infoLabel.Text;
            }

            set
            {
                this.infoLabel.Text = value;
            }
        }

        /// <summary>
        /// Gets or sets whether the symbol is shown.
        /// </summary>
        public bool WaitSymbolVisible
        {
            get
            {
                return this.waitSymbol.Visible;
            }

            set
            {
                this.waitSymbol.Visible = value;
            }
        }

        /// <summary>
        /// Gets or sets the style of the symbol: continuous fills the bar, any other runs a marquee.
        /// </summary>
        public WaitSymbolStyle WaitSymbolStyle
        {
            get
            {
                return this.waitSymbolStyle;
            }

            set
            {
                this.waitSymbolStyle = value;
                this.waitSymbol.Style = value == WaitSymbolStyle.Continuous ? ProgressBarStyle.Continuous : ProgressBarStyle.Marquee;
                if (value == WaitSymbolStyle.Continuous)
                {
                    this.waitSymbol.Value = this.waitSymbol.Maximum;
                }
            }
        }
    }
}
