using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using Torderel.Framework.Diagnostics.RealTimeTracing;
using Torderel.Irw.Kernel.Misc;
using Torderel.Irw.SystemComponents.AppFrame.Interface.Properties;

namespace Torderel.Irw.SystemComponents.AppFrame.Interface
{
    internal class WaitUserControl : UserControl
    {
        private IContainer components;

        public WaitUserControl()
        {
            this.InitializeComponent();
        }

        public string WaitText {
            get {
                return this.textBoxStatusText.Text;
            }
            set {
                this.textBoxStatusText.Text = value;
            }
        }
        
        protected override void OnLoad(EventArgs e)
        {
            System.Windows.Forms.Application.Idle += OnApplicationIdle;
            
            base.OnLoad(e);
        }
        

        private void OnApplicationIdle(object sender, EventArgs e)
        {
            // ParentForm is null when the UserControl is in the designer.
            if ((this.ParentForm != null))
            {
                // Program is loaded, remove event handler (stop)
                System.Windows.Forms.Application.Idle -= OnApplicationIdle;

                // Remove the theme
                NativeHelpers.RemoveTheme(this.progressBar);

            }
        }

        protected override void OnInvalidated(InvalidateEventArgs e) {
            this.pictureBox1.Invalidate();
            base.OnInvalidated(e);
        }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing) {

            if (disposing && (components != null)) {
                components.Dispose();
            }

            base.Dispose(disposing);
        }

        #region Component Designer generated code

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.textBoxStatusText = new System.Windows.Forms.TextBox();
            this.pictureBox1 = new System.Windows.Forms.PictureBox();
            this.panelProgressBar = new System.Windows.Forms.Panel();
            this.progressBar = new System.Windows.Forms.ProgressBar();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).BeginInit();
            this.panelProgressBar.SuspendLayout();
            this.SuspendLayout();
            // 
            // textBoxStatusText
            // 
            this.textBoxStatusText.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.textBoxStatusText.BackColor = System.Drawing.Color.White;
            this.textBoxStatusText.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.textBoxStatusText.Cursor = System.Windows.Forms.Cursors.AppStarting;
            this.textBoxStatusText.Location = new System.Drawing.Point(73, 28);
            this.textBoxStatusText.Margin = new System.Windows.Forms.Padding(4);
            this.textBoxStatusText.Multiline = true;
            this.textBoxStatusText.Name = "textBoxStatusText";
            this.textBoxStatusText.ReadOnly = true;
            this.textBoxStatusText.Size = new System.Drawing.Size(356, 25);
            this.textBoxStatusText.TabIndex = 10;
            this.textBoxStatusText.TabStop = false;
            this.textBoxStatusText.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            // 
            // pictureBox1
            // 
            this.pictureBox1.Image = global::Torderel.Irw.SystemComponents.AppFrame.Interface.Properties.Resources.Feedback_ModalDialogWorking_Image;
            this.pictureBox1.Location = new System.Drawing.Point(20, 16);
            this.pictureBox1.Margin = new System.Windows.Forms.Padding(4);
            this.pictureBox1.Name = "pictureBox1";
            this.pictureBox1.Size = new System.Drawing.Size(43, 39);
            this.pictureBox1.SizeMode = System.Windows.Forms.PictureBoxSizeMode.CenterImage;
            this.pictureBox1.TabIndex = 8;
            this.pictureBox1.TabStop = false;
            // 
            // panelProgressBar
            // 
            this.panelProgressBar.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.panelProgressBar.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(221)))), ((int)(((byte)(232)))), ((int)(((byte)(176)))));
            this.panelProgressBar.Controls.Add(this.progressBar);
            this.panelProgressBar.Location = new System.Drawing.Point(20, 74);
            this.panelProgressBar.Margin = new System.Windows.Forms.Padding(4);
            this.panelProgressBar.Name = "panelProgressBar";
            this.panelProgressBar.Padding = new System.Windows.Forms.Padding(3, 2, 3, 2);
            this.panelProgressBar.Size = new System.Drawing.Size(435, 26);
            this.panelProgressBar.TabIndex = 19;
            // 
            // progressBar
            // 
            this.progressBar.BackColor = System.Drawing.Color.White;
            this.progressBar.Dock = System.Windows.Forms.DockStyle.Fill;
            this.progressBar.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(221)))), ((int)(((byte)(232)))), ((int)(((byte)(176)))));
            this.progressBar.Location = new System.Drawing.Point(3, 2);
            this.progressBar.Margin = new System.Windows.Forms.Padding(0);
            this.progressBar.Name = "progressBar";
            this.progressBar.Size = new System.Drawing.Size(429, 22);
            this.progressBar.Style = System.Windows.Forms.ProgressBarStyle.Marquee;
            this.progressBar.TabIndex = 11;
            this.progressBar.UseWaitCursor = true;
            // 
            // WaitUserControl
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(8F, 16F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.AutoSize = true;
            this.BackColor = System.Drawing.Color.White;
            this.Controls.Add(this.panelProgressBar);
            this.Controls.Add(this.pictureBox1);
            this.Controls.Add(this.textBoxStatusText);
            this.Cursor = System.Windows.Forms.Cursors.AppStarting;
            this.Margin = new System.Windows.Forms.Padding(4);
            this.Name = "WaitUserControl";
            this.Size = new System.Drawing.Size(476, 124);
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).EndInit();
            this.panelProgressBar.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();

        }
        #endregion

        private TextBox textBoxStatusText;
        private PictureBox pictureBox1;
    	private Panel panelProgressBar;
        private ProgressBar progressBar;
    }

}
