namespace Torderel.Irw.SystemComponents.AppFrame.Presentation.StartPage
{
  partial class StartPagePanel
  {
    private System.ComponentModel.IContainer components = null;

    private void InitializeComponent()
    {
      this.panelHellgruen = new System.Windows.Forms.Panel();
      this.panelDunkelgruen = new System.Windows.Forms.Panel();
      this.tableLayoutPanel1 = new System.Windows.Forms.TableLayoutPanel();
      this.panelUeberschrift = new System.Windows.Forms.Panel();
      this.labelUeberschrift = new System.Windows.Forms.Label();
      this.dwInfobereich = new StartPageWorkspace();
      this.panelDunkelgruen.SuspendLayout();
      this.tableLayoutPanel1.SuspendLayout();
      this.panelUeberschrift.SuspendLayout();
      this.SuspendLayout();
      // 
      // panelHellgruen
      // 
      this.panelHellgruen.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(242)))), ((int)(((byte)(255)))), ((int)(((byte)(216)))));
      this.panelHellgruen.Dock = System.Windows.Forms.DockStyle.Top;
      this.panelHellgruen.Location = new System.Drawing.Point(0, 0);
      this.panelHellgruen.Margin = new System.Windows.Forms.Padding(0, 1, 0, 0);
      this.panelHellgruen.Name = "panelHellgruen";
      this.panelHellgruen.Padding = new System.Windows.Forms.Padding(0, 1, 0, 0);
      this.panelHellgruen.Size = new System.Drawing.Size(290, 1);
      this.panelHellgruen.TabIndex = 0;
      // 
      // panelDunkelgruen
      // 
      this.panelDunkelgruen.AutoSize = true;
      this.panelDunkelgruen.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
      this.panelDunkelgruen.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(180)))), ((int)(((byte)(220)))), ((int)(((byte)(105)))));
      this.panelDunkelgruen.Controls.Add(this.tableLayoutPanel1);
      this.panelDunkelgruen.Dock = System.Windows.Forms.DockStyle.Fill;
      this.panelDunkelgruen.Location = new System.Drawing.Point(0, 0);
      this.panelDunkelgruen.Margin = new System.Windows.Forms.Padding(0);
      this.panelDunkelgruen.Name = "panelDunkelgruen";
      this.panelDunkelgruen.Padding = new System.Windows.Forms.Padding(0, 1, 0, 0);
      this.panelDunkelgruen.Size = new System.Drawing.Size(290, 92);
      this.panelDunkelgruen.TabIndex = 0;
      // 
      // tableLayoutPanel1
      // 
      this.tableLayoutPanel1.AutoSize = true;
      this.tableLayoutPanel1.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
      this.tableLayoutPanel1.ColumnCount = 1;
      this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
      this.tableLayoutPanel1.Controls.Add(this.panelUeberschrift, 0, 0);
      this.tableLayoutPanel1.Controls.Add(this.dwInfobereich, 0, 1);
      this.tableLayoutPanel1.Dock = System.Windows.Forms.DockStyle.Fill;
      this.tableLayoutPanel1.Location = new System.Drawing.Point(0, 1);
      this.tableLayoutPanel1.Margin = new System.Windows.Forms.Padding(0);
      this.tableLayoutPanel1.Name = "tableLayoutPanel1";
      this.tableLayoutPanel1.Padding = new System.Windows.Forms.Padding(4);
      this.tableLayoutPanel1.RowCount = 2;
      this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 28F));
      this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
      this.tableLayoutPanel1.Size = new System.Drawing.Size(290, 91);
      this.tableLayoutPanel1.TabIndex = 0;
      // 
      // panelUeberschrift
      // 
      this.panelUeberschrift.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(231)))), ((int)(((byte)(231)))), ((int)(((byte)(231)))));
      this.panelUeberschrift.Controls.Add(this.labelUeberschrift);
      this.panelUeberschrift.Dock = System.Windows.Forms.DockStyle.Fill;
      this.panelUeberschrift.Location = new System.Drawing.Point(4, 4);
      this.panelUeberschrift.Margin = new System.Windows.Forms.Padding(0);
      this.panelUeberschrift.Name = "panelUeberschrift";
      this.panelUeberschrift.Padding = new System.Windows.Forms.Padding(20, 5, 0, 0);
      this.panelUeberschrift.Size = new System.Drawing.Size(282, 28);
      this.panelUeberschrift.TabIndex = 0;
      // 
      // labelUeberschrift
      // 
      this.labelUeberschrift.Dock = System.Windows.Forms.DockStyle.Fill;
      this.labelUeberschrift.Font = new System.Drawing.Font("Microsoft Sans Serif", 10.48F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
      this.labelUeberschrift.Location = new System.Drawing.Point(20, 5);
      this.labelUeberschrift.Margin = new System.Windows.Forms.Padding(0);
      this.labelUeberschrift.Name = "labelUeberschrift";
      this.labelUeberschrift.Size = new System.Drawing.Size(262, 23);
      this.labelUeberschrift.TabIndex = 0;
      // 
      // dwInfobereich
      // 
      this.dwInfobereich.AutoSize = true;
      this.dwInfobereich.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
      this.dwInfobereich.BackColor = System.Drawing.Color.White;
      this.dwInfobereich.Dock = System.Windows.Forms.DockStyle.Fill;
      this.dwInfobereich.Key = null;
      this.dwInfobereich.Location = new System.Drawing.Point(4, 32);
      this.dwInfobereich.Margin = new System.Windows.Forms.Padding(0);
      this.dwInfobereich.Name = "dwInfobereich";
      this.dwInfobereich.Size = new System.Drawing.Size(282, 55);
      this.dwInfobereich.TabIndex = 2;
      // 
      // StartPagePanel
      // 
      this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
      this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
      this.AutoSize = true;
      this.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
      this.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
      this.Controls.Add(this.panelHellgruen);
      this.Controls.Add(this.panelDunkelgruen);
      this.Margin = new System.Windows.Forms.Padding(0);
      this.Name = "StartPagePanel";
      this.Size = new System.Drawing.Size(290, 92);
      this.panelDunkelgruen.ResumeLayout(false);
      this.panelDunkelgruen.PerformLayout();
      this.tableLayoutPanel1.ResumeLayout(false);
      this.tableLayoutPanel1.PerformLayout();
      this.panelUeberschrift.ResumeLayout(false);
      this.ResumeLayout(false);
      this.PerformLayout();
    }

    private System.Windows.Forms.Panel panelHellgruen;
    private System.Windows.Forms.Panel panelDunkelgruen;
    private System.Windows.Forms.TableLayoutPanel tableLayoutPanel1;
    private System.Windows.Forms.Panel panelUeberschrift;
    private System.Windows.Forms.Label labelUeberschrift;
    private StartPageWorkspace dwInfobereich;
  }
}
