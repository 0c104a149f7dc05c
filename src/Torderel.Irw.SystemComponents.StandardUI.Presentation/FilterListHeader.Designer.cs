namespace Torderel.Irw.SystemComponents.StandardUI.Presentation
{
  partial class FilterListHeader
  {
    /// <summary> 
    /// Required designer variable.
    /// </summary>
    private System.ComponentModel.IContainer components = null;

    #region Component Designer generated code

    private void InitializeComponent()
    {
      this.tableLayoutPanel1 = new System.Windows.Forms.TableLayoutPanel();
      this.extendedLabel2 = new Torderel.Framework.Windows.Controls.ExtendedLabel();
      this.extendedLabel1 = new Torderel.Framework.Windows.Controls.ExtendedLabel();
      this.extendedLinkLabel1 = new Torderel.Framework.Windows.Controls.ExtendedLinkLabel();
      this.extendedLabel3 = new Torderel.Framework.Windows.Controls.ExtendedLabel();
      this.tableLayoutPanel1.SuspendLayout();
      this.SuspendLayout();
      // 
      // tableLayoutPanel1
      // 
      this.tableLayoutPanel1.AutoSize = true;
      this.tableLayoutPanel1.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
      this.tableLayoutPanel1.BackColor = System.Drawing.Color.Transparent;
      this.tableLayoutPanel1.ColumnCount = 7;
      this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 22F));
      this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 20F));
      this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 29F));
      this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 29F));
      this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 29F));
      this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 20F));
      this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 20F));
      this.tableLayoutPanel1.Controls.Add(this.extendedLabel2, 1, 0);
      this.tableLayoutPanel1.Controls.Add(this.extendedLabel1, 0, 0);
      this.tableLayoutPanel1.Controls.Add(this.extendedLinkLabel1, 4, 0);
      this.tableLayoutPanel1.Controls.Add(this.extendedLabel3, 2, 0);
      this.tableLayoutPanel1.Dock = System.Windows.Forms.DockStyle.Fill;
      this.tableLayoutPanel1.GrowStyle = System.Windows.Forms.TableLayoutPanelGrowStyle.FixedSize;
      this.tableLayoutPanel1.Location = new System.Drawing.Point(0, 0);
      this.tableLayoutPanel1.Margin = new System.Windows.Forms.Padding(0);
      this.tableLayoutPanel1.MinimumSize = new System.Drawing.Size(20, 20);
      this.tableLayoutPanel1.Name = "tableLayoutPanel1";
      this.tableLayoutPanel1.RowCount = 1;
      this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
      this.tableLayoutPanel1.Size = new System.Drawing.Size(20, 24);
      this.tableLayoutPanel1.TabIndex = 1;
      // 
      // extendedLabel2
      // 
      this.extendedLabel2.Dock = System.Windows.Forms.DockStyle.Fill;
      this.extendedLabel2.Location = new System.Drawing.Point(-7, 3);
      this.extendedLabel2.Name = "extendedLabel2";
      this.extendedLabel2.Size = new System.Drawing.Size(1, 18);
      this.extendedLabel2.TabIndex = 8;
      this.extendedLabel2.Text = "extendedLabel2";
      // 
      // extendedLabel1
      // 
      this.extendedLabel1.AutoSize = true;
      this.extendedLabel1.Dock = System.Windows.Forms.DockStyle.Fill;
      this.extendedLabel1.Location = new System.Drawing.Point(3, 3);
      this.extendedLabel1.Name = "extendedLabel1";
      this.extendedLabel1.Size = new System.Drawing.Size(0, 13);
      this.extendedLabel1.TabIndex = 6;
      // 
      // extendedLinkLabel1
      // 
      this.extendedLinkLabel1.AccessibleName = global::Torderel.Irw.SystemComponents.StandardUI.Presentation.Properties.Resources.Torderel_Irw_SystemComponents_StandardUI_Felder_leeren;
      this.extendedLinkLabel1.AccessibleRole = System.Windows.Forms.AccessibleRole.Link;
      this.extendedLinkLabel1.Dock = System.Windows.Forms.DockStyle.Fill;
      this.extendedLinkLabel1.HintContent = null;
      this.extendedLinkLabel1.Location = new System.Drawing.Point(-1, 3);
      this.extendedLinkLabel1.Name = "extendedLinkLabel1";
      this.extendedLinkLabel1.Selectable = false;
      this.extendedLinkLabel1.Size = new System.Drawing.Size(1, 18);
      this.extendedLinkLabel1.TabIndex = 7;
      this.extendedLinkLabel1.TabStop = false;
      this.extendedLinkLabel1.TextContent = global::Torderel.Irw.SystemComponents.StandardUI.Presentation.Properties.Resources.Torderel_Irw_SystemComponents_StandardUI_Felder_leeren;
      this.extendedLinkLabel1.TextContentFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
      this.extendedLinkLabel1.UseDefaultImageContent = true;
      this.extendedLinkLabel1.Click += new System.EventHandler(this.extendedLinkLabel1_Click);
      // 
      // extendedLabel3
      // 
      this.extendedLabel3.CaptionWidth = 23;
      this.extendedLabel3.Dock = System.Windows.Forms.DockStyle.Fill;
      this.extendedLabel3.Location = new System.Drawing.Point(24, 3);
      this.extendedLabel3.Margin = new System.Windows.Forms.Padding(43, 3, 3, 3);
      this.extendedLabel3.Name = "extendedLabel3";
      this.extendedLabel3.Size = new System.Drawing.Size(1, 18);
      this.extendedLabel3.TabIndex = 9;
      this.extendedLabel3.Text = "extendedLabel3";
      // 
      // FilterListHeader
      // 
      this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
      this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
      this.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
      this.BackColor = System.Drawing.Color.Transparent;
      this.Controls.Add(this.tableLayoutPanel1);
      this.Margin = new System.Windows.Forms.Padding(0);
      this.MaximumSize = new System.Drawing.Size(0, 24);
      this.Name = "FilterListHeader";
      this.Size = new System.Drawing.Size(0, 24);
      this.tableLayoutPanel1.ResumeLayout(false);
      this.tableLayoutPanel1.PerformLayout();
      this.ResumeLayout(false);
      this.PerformLayout();
    }

    #endregion

    private System.Windows.Forms.TableLayoutPanel tableLayoutPanel1;
    private Torderel.Framework.Windows.Controls.ExtendedLabel extendedLabel1;
    private Torderel.Framework.Windows.Controls.ExtendedLinkLabel extendedLinkLabel1;
    private Torderel.Framework.Windows.Controls.ExtendedLabel extendedLabel3;
    private Torderel.Framework.Windows.Controls.ExtendedLabel extendedLabel2;
  }
}
