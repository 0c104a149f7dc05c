namespace Torderel.Irw.SystemComponents.Reports.Diagnostics
{
    partial class ServicesAsXML
    {
        private System.ComponentModel.IContainer components = null;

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
            this.m_PanelButtons = new System.Windows.Forms.Panel();
            this.m_ButtonCancel = new System.Windows.Forms.Button();
            this.m_ButtonInsert = new System.Windows.Forms.Button();
            this.m_SplitContainer = new System.Windows.Forms.SplitContainer();
            this.m_FunktionsText = new System.Windows.Forms.TextBox();
            this.m_PanelButtons.SuspendLayout();
            this.m_SplitContainer.SuspendLayout();
            this.SuspendLayout();
            // 
            // m_PanelButtons
            // 
            this.m_PanelButtons.AutoSize = true;
            this.m_PanelButtons.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.m_PanelButtons.Controls.Add(this.m_FunktionsText);
            this.m_PanelButtons.Controls.Add(this.m_ButtonCancel);
            this.m_PanelButtons.Controls.Add(this.m_ButtonInsert);
            this.m_PanelButtons.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.m_PanelButtons.Location = new System.Drawing.Point(0, 439);
            this.m_PanelButtons.Margin = new System.Windows.Forms.Padding(0);
            this.m_PanelButtons.Name = "m_PanelButtons";
            this.m_PanelButtons.Size = new System.Drawing.Size(779, 87);
            this.m_PanelButtons.TabIndex = 0;
            // 
            // m_ButtonCancel
            // 
            this.m_ButtonCancel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.m_ButtonCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.m_ButtonCancel.Location = new System.Drawing.Point(701, 61);
            this.m_ButtonCancel.Name = "m_ButtonCancel";
            this.m_ButtonCancel.Size = new System.Drawing.Size(75, 23);
            this.m_ButtonCancel.TabIndex = 2;
            this.m_ButtonCancel.Text = "Abbrechen";
            this.m_ButtonCancel.UseVisualStyleBackColor = true;
            // 
            // m_ButtonInsert
            // 
            this.m_ButtonInsert.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.m_ButtonInsert.Location = new System.Drawing.Point(701, 35);
            this.m_ButtonInsert.Margin = new System.Windows.Forms.Padding(0);
            this.m_ButtonInsert.Name = "m_ButtonInsert";
            this.m_ButtonInsert.Size = new System.Drawing.Size(75, 23);
            this.m_ButtonInsert.TabIndex = 1;
            this.m_ButtonInsert.Text = "Insert";
            this.m_ButtonInsert.UseVisualStyleBackColor = true;
            this.m_ButtonInsert.Click += new System.EventHandler(this.m_ButtonInsert_Click);
            // 
            // m_SplitContainer
            // 
            this.m_SplitContainer.Dock = System.Windows.Forms.DockStyle.Fill;
            this.m_SplitContainer.Location = new System.Drawing.Point(0, 0);
            this.m_SplitContainer.Name = "m_SplitContainer";
            this.m_SplitContainer.Orientation = System.Windows.Forms.Orientation.Horizontal;
            this.m_SplitContainer.Size = new System.Drawing.Size(779, 439);
            this.m_SplitContainer.SplitterDistance = 280;
            this.m_SplitContainer.TabIndex = 1;
            // 
            // m_FunktionsText
            // 
            this.m_FunktionsText.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
            this.m_FunktionsText.Location = new System.Drawing.Point(0, 4);
            this.m_FunktionsText.Multiline = true;
            this.m_FunktionsText.Name = "m_FunktionsText";
            this.m_FunktionsText.ReadOnly = true;
            this.m_FunktionsText.Size = new System.Drawing.Size(695, 80);
            this.m_FunktionsText.TabIndex = 3;
            this.m_FunktionsText.WordWrap = false;
            // 
            // ServicesAsXML
            // 
            this.AcceptButton = this.m_ButtonInsert;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.m_ButtonCancel;
            this.ClientSize = new System.Drawing.Size(779, 526);
            this.ControlBox = false;
            this.Controls.Add(this.m_SplitContainer);
            this.Controls.Add(this.m_PanelButtons);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.SizableToolWindow;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "ServicesAsXML";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.Text = "ServicesAsXML";
            this.Load += new System.EventHandler(this.ServicesAsXML_Load);
            this.m_PanelButtons.ResumeLayout(false);
            this.m_PanelButtons.PerformLayout();
            this.m_SplitContainer.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        private System.Windows.Forms.Panel m_PanelButtons;
        private System.Windows.Forms.Button m_ButtonInsert;
        private System.Windows.Forms.SplitContainer m_SplitContainer;
        private System.Windows.Forms.Button m_ButtonCancel;
        private System.Windows.Forms.TextBox m_FunktionsText;
    }
}
