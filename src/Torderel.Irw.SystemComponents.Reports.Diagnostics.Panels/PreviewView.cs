using System.ComponentModel;
using System.Windows.Forms;

namespace Torderel.Irw.SystemComponents.Reports.Diagnostics.Panels
{
    /// <summary>
    /// This is the preview workspace
    /// </summary>
    public class PreviewView : UserControl
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private IContainer components;

        #region constructor/destructor

        /// <summary>
        /// Constructor
        /// </summary>
        public PreviewView()
        {
            // This panel has no behaviour of its own. It is an empty surface that gets its size
            // and font scaling from the designer code.
            InitializeComponent();
        }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #endregion

        #region Component Designer generated code

        /// <summary>
        /// Required method for Designer support.
        /// </summary>
        private void InitializeComponent()
        {
            this.SuspendLayout();
            // 
            // PreviewView
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Name = "PreviewView";
            this.Size = new System.Drawing.Size(413, 325);
            this.ResumeLayout(false);
        }

        #endregion
    }
}
