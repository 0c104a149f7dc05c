namespace Torderel.Irw.SystemComponents.AppFrame.Presentation
{
    using System.ComponentModel;
    using System.Drawing;
    using System.Windows.Forms;

    using Torderel.Framework.PresentationModel.SmartParts;

    [SmartPart("Torderel.Irw.AppFrame.InternalShares.ExplorerPlaceholderSmartPart")]
    public class ExlorerPlaceholderView : System.Windows.Forms.UserControl
    {
        private IContainer components;

        /// <summary>
        /// Initializes a new instance of the <see cref="ExlorerPlaceholderView"/> class.
        /// </summary>
        public ExlorerPlaceholderView()
        {
            this.InitializeComponent();            
        }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">if set to <c>true</c> [disposing].</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();            
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
        }
    }
}
