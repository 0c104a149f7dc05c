namespace Torderel.Irw.BusinessComponents.RWTelemodulPro.Common.Presentation
{
  using System.ComponentModel;
  using System.Drawing;
  using System.Windows.Forms;
  using Torderel.Framework.Windows.Controls;
  using Torderel.Irw.BusinessComponents.RWTelemodulPro.Common.Presentation.Properties;
  using Torderel.Framework.PresentationModel.SmartParts;
  using Torderel.Framework.Windows.Forms;
  using Torderel.Irw.Windows.Forms.ViewBinding;

  partial class OptionenMandantView
  {
    /// <summary>
    /// Required designer variable.
    /// </summary>
    private System.ComponentModel.IContainer components = null;

    private SmartPartInfo smartPartInfoDatenSichern;
    private WindowSmartPartInfo windowSmartPartInfoDatenSichern;
    private Torderel.Framework.Windows.Controls.ExtendedPanel extendedPanelOptionDatenSichern;
    private System.Windows.Forms.PictureBox pictureBoxOptionDatenSichern;
    private Torderel.Framework.Windows.Controls.ExtendedLabel extendedLabeOptionMandantTitel;
    private System.Windows.Forms.Label labelMandantVorname;
    private System.Windows.Forms.TextBox textBoxMandantVorname;
    private System.Windows.Forms.Label labelMandantName;
    private System.Windows.Forms.TextBox textBoxMandantName;
    private System.Windows.Forms.Label labelMandantMandantennummer;
    private System.Windows.Forms.TextBox textBoxMandantMandantennummer;
    private System.Windows.Forms.TableLayoutPanel tableLayoutPanel1;
    private Torderel.Framework.Windows.Controls.ExtendedGroupBox groupBox1;
    private System.Windows.Forms.TableLayoutPanel tableLayoutPanel3;
    private System.Windows.Forms.CheckBox checkBoxDatenEinsteuern;
    private System.Windows.Forms.CheckBox checkBoxAktivierungUebergreifendeVorbelegungGilt;
    private Torderel.Framework.Windows.Controls.ExtendedGroupBox groupBoxMandant;
    private System.Windows.Forms.TableLayoutPanel tableLayoutPanel2;
    private System.Windows.Forms.Label labelMandantBearbeiter;
    private System.Windows.Forms.TextBox textBoxMandantBearbeiter;
    private Torderel.Framework.PresentationModel.SmartParts.SmartPartInfoProvider infoProvider;

    #region Component Designer generated code

    /// <summary>
    /// Required method for Designer support - do not modify
    /// the contents of this method with the code editor.
    /// </summary>
    private void InitializeComponent()
    {
      this.components = new System.ComponentModel.Container();
      this.smartPartInfoDatenSichern = new Torderel.Framework.PresentationModel.SmartParts.SmartPartInfo();
      this.infoProvider = new Torderel.Framework.PresentationModel.SmartParts.SmartPartInfoProvider();
      this.windowSmartPartInfoDatenSichern = new Torderel.Framework.Windows.Forms.WindowSmartPartInfo();
      this.extendedPanelOptionDatenSichern = new Torderel.Framework.Windows.Controls.ExtendedPanel(this.components);
      this.pictureBoxOptionDatenSichern = new System.Windows.Forms.PictureBox();
      this.extendedLabeOptionMandantTitel = new Torderel.Framework.Windows.Controls.ExtendedLabel();
      this.labelMandantVorname = new System.Windows.Forms.Label();
      this.textBoxMandantVorname = new System.Windows.Forms.TextBox();
      this.labelMandantName = new System.Windows.Forms.Label();
      this.textBoxMandantName = new System.Windows.Forms.TextBox();
      this.labelMandantMandantennummer = new System.Windows.Forms.Label();
      this.textBoxMandantMandantennummer = new System.Windows.Forms.TextBox();
      this.tableLayoutPanel1 = new System.Windows.Forms.TableLayoutPanel();
      this.groupBox1 = new Torderel.Framework.Windows.Controls.ExtendedGroupBox();
      this.tableLayoutPanel3 = new System.Windows.Forms.TableLayoutPanel();
      this.checkBoxDatenEinsteuern = new System.Windows.Forms.CheckBox();
      this.checkBoxAktivierungUebergreifendeVorbelegungGilt = new System.Windows.Forms.CheckBox();
      this.groupBoxMandant = new Torderel.Framework.Windows.Controls.ExtendedGroupBox();
      this.tableLayoutPanel2 = new System.Windows.Forms.TableLayoutPanel();
      this.labelMandantBearbeiter = new System.Windows.Forms.Label();
      this.textBoxMandantBearbeiter = new System.Windows.Forms.TextBox();
      ((System.ComponentModel.ISupportInitialize)(this.extendedPanelOptionDatenSichern)).BeginInit();
      this.extendedPanelOptionDatenSichern.SuspendLayout();
      ((System.ComponentModel.ISupportInitialize)(this.pictureBoxOptionDatenSichern)).BeginInit();
      this.tableLayoutPanel1.SuspendLayout();
      this.groupBox1.SuspendLayout();
      this.tableLayoutPanel3.SuspendLayout();
      this.groupBoxMandant.SuspendLayout();
      this.tableLayoutPanel2.SuspendLayout();
      this.SuspendLayout();
      //
      // smartPartInfoDatenSichern
      //
      this.smartPartInfoDatenSichern.Description = "";
      this.smartPartInfoDatenSichern.Title = "OptionenDatenSichernView";
      this.infoProvider.Items.Add(this.smartPartInfoDatenSichern);
      //
      // windowSmartPartInfoDatenSichern
      //
      this.windowSmartPartInfoDatenSichern.AcceptButton = null;
      this.windowSmartPartInfoDatenSichern.CancelButton = null;
      this.windowSmartPartInfoDatenSichern.ControlBox = false;
      this.windowSmartPartInfoDatenSichern.Description = "";
      this.windowSmartPartInfoDatenSichern.MaximizeBox = false;
      this.windowSmartPartInfoDatenSichern.MinimizeBox = false;
      this.windowSmartPartInfoDatenSichern.ShowIcon = false;
      this.windowSmartPartInfoDatenSichern.ShowInTaskbar = false;
      this.windowSmartPartInfoDatenSichern.Title = "";
      this.infoProvider.Items.Add(this.windowSmartPartInfoDatenSichern);
      //
      // extendedPanelOptionDatenSichern
      //
      this.extendedPanelOptionDatenSichern.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                  | System.Windows.Forms.AnchorStyles.Right)));
      this.extendedPanelOptionDatenSichern.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(190)))), ((int)(((byte)(190)))), ((int)(((byte)(190)))));
      this.extendedPanelOptionDatenSichern.Controls.Add(this.pictureBoxOptionDatenSichern);
      this.extendedPanelOptionDatenSichern.Controls.Add(this.extendedLabeOptionMandantTitel);
      this.extendedPanelOptionDatenSichern.Location = new System.Drawing.Point(0, 0);
      this.extendedPanelOptionDatenSichern.Name = "extendedPanelOptionDatenSichern";
      this.extendedPanelOptionDatenSichern.Size = new System.Drawing.Size(842, 70);
      this.extendedPanelOptionDatenSichern.TabIndex = 16;
      //
      // pictureBoxOptionDatenSichern
      //
      this.pictureBoxOptionDatenSichern.Image = global::Torderel.Irw.BusinessComponents.RWTelemodulPro.Common.Presentation.Properties.Resources.FI_Telemodul_pro_32x32;
      this.pictureBoxOptionDatenSichern.Location = new System.Drawing.Point(22, 16);
      this.pictureBoxOptionDatenSichern.Name = "pictureBoxOptionDatenSichern";
      this.pictureBoxOptionDatenSichern.Size = new System.Drawing.Size(35, 37);
      this.pictureBoxOptionDatenSichern.TabIndex = 3;
      this.pictureBoxOptionDatenSichern.TabStop = false;
      //
      // extendedLabeOptionMandantTitel
      //
      this.extendedLabeOptionMandantTitel.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                  | System.Windows.Forms.AnchorStyles.Right)));
      this.extendedLabeOptionMandantTitel.AutoSize = true;
      this.extendedLabeOptionMandantTitel.Caption = "";
      this.extendedLabeOptionMandantTitel.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
      this.extendedLabeOptionMandantTitel.Location = new System.Drawing.Point(79, 25);
      this.extendedLabeOptionMandantTitel.Name = "extendedLabeOptionMandantTitel";
      this.extendedLabeOptionMandantTitel.Size = new System.Drawing.Size(67, 16);
      this.extendedLabeOptionMandantTitel.TabIndex = 2;
      this.extendedLabeOptionMandantTitel.Text = Torderel.Irw.BusinessComponents.RWTelemodulPro.Common.Presentation.Properties.Resources.OptionenMandantView_InitializeComponent_Mandant;
      //
      // labelMandantVorname
      //
      this.labelMandantVorname.AutoSize = true;
      this.labelMandantVorname.Location = new System.Drawing.Point(11, 6);
      this.labelMandantVorname.Margin = new System.Windows.Forms.Padding(3, 6, 3, 3);
      this.labelMandantVorname.Name = "labelMandantVorname";
      this.labelMandantVorname.Size = new System.Drawing.Size(52, 13);
      this.labelMandantVorname.TabIndex = 0;
      this.labelMandantVorname.Text = Torderel.Irw.BusinessComponents.RWTelemodulPro.Common.Presentation.Properties.Resources.OptionenMandantView_InitializeComponent_Vorname_;
      //
      // textBoxMandantVorname
      //
      this.textBoxMandantVorname.Dock = System.Windows.Forms.DockStyle.Fill;
      this.textBoxMandantVorname.Location = new System.Drawing.Point(115, 3);
      this.textBoxMandantVorname.Name = "textBoxMandantVorname";
      this.textBoxMandantVorname.Size = new System.Drawing.Size(221, 20);
      this.textBoxMandantVorname.TabIndex = 3;
      this.textBoxMandantVorname.TextChanged += new System.EventHandler(this.textBoxMandantVorname_TextChanged);
      //
      // labelMandantName
      //
      this.labelMandantName.AutoSize = true;
      this.labelMandantName.Location = new System.Drawing.Point(342, 6);
      this.labelMandantName.Margin = new System.Windows.Forms.Padding(3, 6, 3, 3);
      this.labelMandantName.Name = "labelMandantName";
      this.labelMandantName.Size = new System.Drawing.Size(38, 13);
      this.labelMandantName.TabIndex = 2;
      this.labelMandantName.Text = Torderel.Irw.BusinessComponents.RWTelemodulPro.Common.Presentation.Properties.Resources.OptionenMandantView_InitializeComponent_Name_;
      //
      // textBoxMandantName
      //
      this.textBoxMandantName.Dock = System.Windows.Forms.DockStyle.Fill;
      this.textBoxMandantName.Location = new System.Drawing.Point(445, 3);
      this.textBoxMandantName.Name = "textBoxMandantName";
      this.textBoxMandantName.Size = new System.Drawing.Size(275, 20);
      this.textBoxMandantName.TabIndex = 4;
      this.textBoxMandantName.TextChanged += new System.EventHandler(this.textBoxMandantName_TextChanged);
      //
      // labelMandantMandantennummer
      //
      this.labelMandantMandantennummer.AutoSize = true;
      this.labelMandantMandantennummer.Location = new System.Drawing.Point(11, 40);
      this.labelMandantMandantennummer.Margin = new System.Windows.Forms.Padding(3, 6, 3, 3);
      this.labelMandantMandantennummer.Name = "labelMandantMandantennummer";
      this.labelMandantMandantennummer.Size = new System.Drawing.Size(98, 21);
      this.labelMandantMandantennummer.TabIndex = 4;
      this.labelMandantMandantennummer.Text = Torderel.Irw.BusinessComponents.RWTelemodulPro.Common.Presentation.Properties.Resources.OptionenMandantView_InitializeComponent_Mandantennummer_;
      //
      // textBoxMandantMandantennummer
      //
      this.textBoxMandantMandantennummer.Dock = System.Windows.Forms.DockStyle.Fill;
      this.textBoxMandantMandantennummer.Location = new System.Drawing.Point(115, 37);
      this.textBoxMandantMandantennummer.Name = "textBoxMandantMandantennummer";
      this.textBoxMandantMandantennummer.Size = new System.Drawing.Size(221, 20);
      this.textBoxMandantMandantennummer.TabIndex = 5;
      this.textBoxMandantMandantennummer.TextChanged += new System.EventHandler(this.textBoxMandantMandantennummer_TextChanged);
      //
      // tableLayoutPanel1
      //
      this.tableLayoutPanel1.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                  | System.Windows.Forms.AnchorStyles.Right)));
      this.tableLayoutPanel1.ColumnCount = 3;
      this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 20F));
      this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
      this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 20F));
      this.tableLayoutPanel1.Controls.Add(this.groupBox1, 1, 1);
      this.tableLayoutPanel1.Controls.Add(this.groupBoxMandant, 1, 3);
      this.tableLayoutPanel1.Location = new System.Drawing.Point(3, 76);
      this.tableLayoutPanel1.Name = "tableLayoutPanel1";
      this.tableLayoutPanel1.RowCount = 5;
      this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 20F));
      this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 49F));
      this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 5F));
      this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 86F));
      this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 5F));
      this.tableLayoutPanel1.Size = new System.Drawing.Size(836, 179);
      this.tableLayoutPanel1.TabIndex = 17;
      //
      // groupBox1
      //
      this.groupBox1.Controls.Add(this.tableLayoutPanel3);
      this.groupBox1.Dock = System.Windows.Forms.DockStyle.Fill;
      this.groupBox1.Location = new System.Drawing.Point(23, 23);
      this.groupBox1.Name = "groupBox1";
      this.groupBox1.Padding = new System.Windows.Forms.Padding(0, 3, 0, 0);
      this.groupBox1.Size = new System.Drawing.Size(790, 43);
      this.groupBox1.TabIndex = 5;
      this.groupBox1.TabStop = false;
      this.groupBox1.Text = Torderel.Irw.BusinessComponents.RWTelemodulPro.Common.Presentation.Properties.Resources.OptionenMandantView_InitializeComponent_Aktivierung;
      //
      // tableLayoutPanel3
      //
      this.tableLayoutPanel3.ColumnCount = 6;
      this.tableLayoutPanel3.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 8F));
      this.tableLayoutPanel3.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 45.99212F));
      this.tableLayoutPanel3.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 25.88699F));
      this.tableLayoutPanel3.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 11.08179F));
      this.tableLayoutPanel3.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 17.1504F));
      this.tableLayoutPanel3.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 63F));
      this.tableLayoutPanel3.Controls.Add(this.checkBoxDatenEinsteuern, 1, 0);
      this.tableLayoutPanel3.Controls.Add(this.checkBoxAktivierungUebergreifendeVorbelegungGilt, 2, 0);
      this.tableLayoutPanel3.Dock = System.Windows.Forms.DockStyle.Fill;
      this.tableLayoutPanel3.Location = new System.Drawing.Point(0, 16);
      this.tableLayoutPanel3.Name = "tableLayoutPanel3";
      this.tableLayoutPanel3.RowCount = 1;
      this.tableLayoutPanel3.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
      this.tableLayoutPanel3.Size = new System.Drawing.Size(790, 27);
      this.tableLayoutPanel3.TabIndex = 2;
      //
      // checkBoxDatenEinsteuern
      //
      this.checkBoxDatenEinsteuern.AutoSize = true;
      this.checkBoxDatenEinsteuern.Location = new System.Drawing.Point(11, 3);
      this.checkBoxDatenEinsteuern.Name = "checkBoxDatenEinsteuern";
      this.checkBoxDatenEinsteuern.Size = new System.Drawing.Size(107, 17);
      this.checkBoxDatenEinsteuern.TabIndex = 1;
      this.checkBoxDatenEinsteuern.Text = Torderel.Irw.BusinessComponents.RWTelemodulPro.Common.Presentation.Properties.Resources.OptionenMandantView_InitializeComponent_Daten_einsteuern;
      this.checkBoxDatenEinsteuern.UseVisualStyleBackColor = true;
      this.checkBoxDatenEinsteuern.CheckedChanged += new System.EventHandler(this.checkBoxDatenEinsteuern_CheckedChanged);
      //
      // checkBoxAktivierungUebergreifendeVorbelegungGilt
      //
      this.checkBoxAktivierungUebergreifendeVorbelegungGilt.AutoSize = true;
      this.checkBoxAktivierungUebergreifendeVorbelegungGilt.Location = new System.Drawing.Point(341, 3);
      this.checkBoxAktivierungUebergreifendeVorbelegungGilt.Name = "checkBoxAktivierungUebergreifendeVorbelegungGilt";
      this.checkBoxAktivierungUebergreifendeVorbelegungGilt.Size = new System.Drawing.Size(172, 17);
      this.checkBoxAktivierungUebergreifendeVorbelegungGilt.TabIndex = 2;
      this.checkBoxAktivierungUebergreifendeVorbelegungGilt.Text = Torderel.Irw.BusinessComponents.RWTelemodulPro.Common.Presentation.Properties.Resources.OptionenMandantView_InitializeComponent_Uebergreifende_Vorbelegung_gilt;
      this.checkBoxAktivierungUebergreifendeVorbelegungGilt.UseVisualStyleBackColor = true;
      this.checkBoxAktivierungUebergreifendeVorbelegungGilt.CheckedChanged += new System.EventHandler(this.checkBoxAktivierungUebergreifendeVorbelegungGilt_CheckedChanged);
      //
      // groupBoxMandant
      //
      this.groupBoxMandant.Controls.Add(this.tableLayoutPanel2);
      this.groupBoxMandant.Dock = System.Windows.Forms.DockStyle.Fill;
      this.groupBoxMandant.Location = new System.Drawing.Point(23, 77);
      this.groupBoxMandant.Name = "groupBoxMandant";
      this.groupBoxMandant.Padding = new System.Windows.Forms.Padding(0, 3, 0, 0);
      this.groupBoxMandant.Size = new System.Drawing.Size(790, 80);
      this.groupBoxMandant.TabIndex = 4;
      this.groupBoxMandant.TabStop = false;
      this.groupBoxMandant.Text = Torderel.Irw.BusinessComponents.RWTelemodulPro.Common.Presentation.Properties.Resources.OptionenMandantView_InitializeComponent_Mandant;
      //
      // tableLayoutPanel2
      //
      this.tableLayoutPanel2.ColumnCount = 6;
      this.tableLayoutPanel2.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 8F));
      this.tableLayoutPanel2.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 14.56629F));
      this.tableLayoutPanel2.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 31.75123F));
      this.tableLayoutPanel2.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 14.40262F));
      this.tableLayoutPanel2.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 39.27987F));
      this.tableLayoutPanel2.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 65F));
      this.tableLayoutPanel2.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 20F));
      this.tableLayoutPanel2.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 20F));
      this.tableLayoutPanel2.Controls.Add(this.labelMandantVorname, 1, 0);
      this.tableLayoutPanel2.Controls.Add(this.textBoxMandantVorname, 2, 0);
      this.tableLayoutPanel2.Controls.Add(this.labelMandantName, 3, 0);
      this.tableLayoutPanel2.Controls.Add(this.textBoxMandantName, 4, 0);
      this.tableLayoutPanel2.Controls.Add(this.labelMandantMandantennummer, 1, 2);
      this.tableLayoutPanel2.Controls.Add(this.textBoxMandantMandantennummer, 2, 2);
      this.tableLayoutPanel2.Controls.Add(this.labelMandantBearbeiter, 3, 2);
      this.tableLayoutPanel2.Controls.Add(this.textBoxMandantBearbeiter, 4, 2);
      this.tableLayoutPanel2.Dock = System.Windows.Forms.DockStyle.Fill;
      this.tableLayoutPanel2.Location = new System.Drawing.Point(0, 16);
      this.tableLayoutPanel2.Name = "tableLayoutPanel2";
      this.tableLayoutPanel2.RowCount = 3;
      this.tableLayoutPanel2.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 50F));
      this.tableLayoutPanel2.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 5F));
      this.tableLayoutPanel2.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 50F));
      this.tableLayoutPanel2.Size = new System.Drawing.Size(790, 64);
      this.tableLayoutPanel2.TabIndex = 3;
      this.tableLayoutPanel2.Paint += new System.Windows.Forms.PaintEventHandler(this.tableLayoutPanel2_Paint);
      //
      // labelMandantBearbeiter
      //
      this.labelMandantBearbeiter.AutoSize = true;
      this.labelMandantBearbeiter.Location = new System.Drawing.Point(342, 40);
      this.labelMandantBearbeiter.Margin = new System.Windows.Forms.Padding(3, 6, 3, 3);
      this.labelMandantBearbeiter.Name = "labelMandantBearbeiter";
      this.labelMandantBearbeiter.Size = new System.Drawing.Size(58, 13);
      this.labelMandantBearbeiter.TabIndex = 6;
      this.labelMandantBearbeiter.Text = Torderel.Irw.BusinessComponents.RWTelemodulPro.Common.Presentation.Properties.Resources.OptionenMandantView_InitializeComponent_Bearbeiter_;
      //
      // textBoxMandantBearbeiter
      //
      this.textBoxMandantBearbeiter.Dock = System.Windows.Forms.DockStyle.Fill;
      this.textBoxMandantBearbeiter.Location = new System.Drawing.Point(445, 37);
      this.textBoxMandantBearbeiter.Name = "textBoxMandantBearbeiter";
      this.textBoxMandantBearbeiter.Size = new System.Drawing.Size(275, 20);
      this.textBoxMandantBearbeiter.TabIndex = 6;
      this.textBoxMandantBearbeiter.TextChanged += new System.EventHandler(this.textBoxMandantBearbeiter_TextChanged);
      //
      // OptionenMandantView
      //
      this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
      this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
      this.AutoScroll = true;
      this.Controls.Add(this.tableLayoutPanel1);
      this.Controls.Add(this.extendedPanelOptionDatenSichern);
      this.Name = "OptionenMandantView";
      this.Size = new System.Drawing.Size(842, 556);
      this.Load += new System.EventHandler(this.OptionenMandantView_Load);
      ((System.ComponentModel.ISupportInitialize)(this.extendedPanelOptionDatenSichern)).EndInit();
      this.extendedPanelOptionDatenSichern.ResumeLayout(false);
      this.extendedPanelOptionDatenSichern.PerformLayout();
      ((System.ComponentModel.ISupportInitialize)(this.pictureBoxOptionDatenSichern)).EndInit();
      this.tableLayoutPanel1.ResumeLayout(false);
      this.groupBox1.ResumeLayout(false);
      this.tableLayoutPanel3.ResumeLayout(false);
      this.tableLayoutPanel3.PerformLayout();
      this.groupBoxMandant.ResumeLayout(false);
      this.tableLayoutPanel2.ResumeLayout(false);
      this.tableLayoutPanel2.PerformLayout();
      this.ResumeLayout(false);
    }
    #endregion
  }
}
