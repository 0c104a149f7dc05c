using System.Windows.Forms;

namespace Torderel.Irw.SystemComponents.AppFrame.Interface
{
    /// <summary>
    /// The startup wait form of <see cref="WaitFormHelper"/>: a borderless window in the middle of the
    /// screen that shows the <see cref="WaitUserControl"/> with the wait text.
    /// </summary>
    internal sealed class WaitForm : Form
    {
        private readonly WaitUserControl waitUserControl = new WaitUserControl();

        public WaitForm()
        {
            this.FormBorderStyle = FormBorderStyle.None;
            this.StartPosition = FormStartPosition.CenterScreen;
            this.ShowInTaskbar = false;
            this.ClientSize = this.waitUserControl.Size;
            this.waitUserControl.Dock = DockStyle.Fill;
            this.Controls.Add(this.waitUserControl);
        }

        /// <summary>Gets or sets the text shown above the progress bar.</summary>
        public string WaitText
        {
            get { return this.waitUserControl.WaitText; }
            set { this.waitUserControl.WaitText = value; }
        }
    }
}
