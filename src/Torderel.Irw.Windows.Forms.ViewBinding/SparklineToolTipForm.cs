using System.Windows.Forms;

namespace Torderel.Irw.Windows.Forms.ViewBinding
{
    /// <summary>
    /// This class provides tooltip control, which does not active itself.
    /// </summary>
    public partial class SparklineToolTipForm : Form
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="SparklineToolTipForm"/> class.
        /// </summary>
        public SparklineToolTipForm()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Gets a value indicating whether the form will be activated when it is shown.
        /// </summary>
        protected override bool ShowWithoutActivation
        {
            get
            {
                // Returning true shows the form without activating it, so the window underneath
                // keeps focus while hovering.
                return true;
            }
        }

        private void OnLinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            // Opens a fixed web address through the shell's default handler.
            System.Diagnostics.Process.Start(new System.Diagnostics.ProcessStartInfo("http://www.bissantz.de"));
        }
    }
}
