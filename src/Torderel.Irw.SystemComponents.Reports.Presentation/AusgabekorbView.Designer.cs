namespace Torderel.Irw.SystemComponents.Reports.Presentation
{
    partial class AusgabekorbView
    {
        private System.ComponentModel.IContainer components = null;
        private Torderel.Framework.PresentationModel.SmartParts.SmartPartInfo smartPartInfo1;
        private System.Windows.Forms.Button Ok_button;
        private System.Windows.Forms.TableLayoutPanel tableLayoutPanel1;
        private Torderel.Framework.Windows.Forms.DeckWorkspace deckWorkspaceAusgkorb;
        private System.Windows.Forms.Button Cancel_button;
        private Torderel.Framework.Windows.Controls.HelpButton HelpBtn;
        private Torderel.Framework.PresentationModel.SmartParts.SmartPartInfoProvider infoProvider;

        private void InitializeComponent()
        {
            this.smartPartInfo1 = new Torderel.Framework.PresentationModel.SmartParts.SmartPartInfo();
            this.infoProvider = new Torderel.Framework.PresentationModel.SmartParts.SmartPartInfoProvider();
            this.Ok_button = new System.Windows.Forms.Button();
            this.tableLayoutPanel1 = new System.Windows.Forms.TableLayoutPanel();
            this.deckWorkspaceAusgkorb = new Torderel.Framework.Windows.Forms.DeckWorkspace();
            this.Cancel_button = new System.Windows.Forms.Button();
            this.HelpBtn = new Torderel.Framework.Windows.Controls.HelpButton();
            this.tableLayoutPanel1.SuspendLayout();
            this.SuspendLayout();
            // 
            // smartPartInfo1
            // 
            this.smartPartInfo1.Description = "";
            this.smartPartInfo1.Title = "Ausgabekorb auswählen";
            this.infoProvider.Items.Add(this.smartPartInfo1);
            // 
            // Ok_button
            // 
            this.Ok_button.Location = new System.Drawing.Point(332, 149);
            this.Ok_button.Name = "Ok_button";
            this.Ok_button.Size = new System.Drawing.Size(63, 23);
            this.Ok_button.TabIndex = 2;
            this.Ok_button.Text = "&OK";
            this.Ok_button.UseVisualStyleBackColor = true;
            this.Ok_button.Click += new System.EventHandler(this.Ok_button_Click);
            // 
            // tableLayoutPanel1
            // 
            this.tableLayoutPanel1.BackColor = System.Drawing.Color.White;
            this.tableLayoutPanel1.ColumnCount = 3;
            this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.tableLayoutPanel1.Controls.Add(this.deckWorkspaceAusgkorb, 0, 0);
            this.tableLayoutPanel1.Controls.Add(this.Cancel_button, 2, 1);
            this.tableLayoutPanel1.Controls.Add(this.Ok_button, 1, 1);
            this.tableLayoutPanel1.Controls.Add(this.HelpBtn, 0, 1);
            this.tableLayoutPanel1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tableLayoutPanel1.Location = new System.Drawing.Point(0, 0);
            this.tableLayoutPanel1.Name = "tableLayoutPanel1";
            this.tableLayoutPanel1.RowCount = 2;
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tableLayoutPanel1.Size = new System.Drawing.Size(477, 175);
            this.tableLayoutPanel1.TabIndex = 1;
            // 
            // deckWorkspaceAusgkorb
            // 
            this.tableLayoutPanel1.SetColumnSpan(this.deckWorkspaceAusgkorb, 3);
            this.deckWorkspaceAusgkorb.Dock = System.Windows.Forms.DockStyle.Fill;
            this.deckWorkspaceAusgkorb.Location = new System.Drawing.Point(3, 3);
            this.deckWorkspaceAusgkorb.Name = "deckWorkspaceAusgkorb";
            this.deckWorkspaceAusgkorb.Size = new System.Drawing.Size(471, 140);
            this.deckWorkspaceAusgkorb.TabIndex = 0;
            this.deckWorkspaceAusgkorb.TabStop = false;
            this.deckWorkspaceAusgkorb.Text = "deckWorkspaceAusgkorb";
            this.deckWorkspaceAusgkorb.WorkItem = null;
            this.deckWorkspaceAusgkorb.WorkspaceManager = null;
            // 
            // Cancel_button
            // 
            this.Cancel_button.Location = new System.Drawing.Point(401, 149);
            this.Cancel_button.Name = "Cancel_button";
            this.Cancel_button.Size = new System.Drawing.Size(73, 23);
            this.Cancel_button.TabIndex = 3;
            this.Cancel_button.Text = "&Abbrechen";
            this.Cancel_button.UseVisualStyleBackColor = true;
            this.Cancel_button.Click += new System.EventHandler(this.Cancel_button_Click);
            // 
            // HelpBtn
            // 
            this.HelpBtn.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.HelpBtn.HelpManager = null;
            this.HelpBtn.Image = global::Torderel.Irw.SystemComponents.Reports.Presentation.Properties.Resources.Help_ActiveWindow_Image;
            this.HelpBtn.Location = new System.Drawing.Point(3, 149);
            this.HelpBtn.Name = "HelpBtn";
            this.HelpBtn.Size = new System.Drawing.Size(30, 23);
            this.HelpBtn.TabIndex = 4;
            // 
            // AusgabekorbView
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.SystemColors.Control;
            this.Controls.Add(this.tableLayoutPanel1);
            this.Name = "AusgabekorbView";
            this.Size = new System.Drawing.Size(477, 175);
            this.Load += new System.EventHandler(this.AusgabekorbView_Load);
            this.tableLayoutPanel1.ResumeLayout(false);
            this.ResumeLayout(false);
        }
    }
}
