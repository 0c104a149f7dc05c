using System.Drawing;
using System.Windows.Forms;
using Torderel.Framework.PresentationModel.SmartParts;
using Torderel.Framework.Windows.Controls;
using Torderel.Framework.Windows.Forms;
using Torderel.Irw.BusinessComponents.RWTelemodulPro.Common.Presentation.Properties;

namespace Torderel.Irw.BusinessComponents.RWTelemodulPro.Common.Presentation
{
    partial class OptionenProxyView
    {
        private System.ComponentModel.IContainer components;

        private void InitializeComponent()
        {
            components = new System.ComponentModel.Container();
            smartPartInfoDvdPfade = new SmartPartInfo();
            infoProvider = new SmartPartInfoProvider();
            windowSmartPartInfoDvdPfade = new WindowSmartPartInfo();
            extendedPanelOptionDvdPfade = new ExtendedPanel(components);
            pictureBoxOptionDvdPfade = new PictureBox();
            extendedLabelOptionProxyTitel = new ExtendedLabel();
            label2 = new Label();
            label3 = new Label();
            label4 = new Label();
            label5 = new Label();
            textBoxProxyAdresse = new TextBox();
            textBoxProxyPort = new TextBox();
            tableLayoutPanel1 = new TableLayoutPanel();
            groupBox1 = new ExtendedGroupBox();
            tableLayoutPanel3 = new TableLayoutPanel();
            checkBoxHttpProxyVerwenden = new CheckBox();
            buttonTorderelNetEinstellungen = new Button();
            groupBoxEinstellungen = new ExtendedGroupBox();
            tableLayoutPanel2 = new TableLayoutPanel();
            textBoxProxyUser = new TextBox();
            textBoxProxyPasswort = new TextBox();
            ((System.ComponentModel.ISupportInitialize)(extendedPanelOptionDvdPfade)).BeginInit();
            extendedPanelOptionDvdPfade.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(pictureBoxOptionDvdPfade)).BeginInit();
            tableLayoutPanel1.SuspendLayout();
            groupBox1.SuspendLayout();
            tableLayoutPanel3.SuspendLayout();
            groupBoxEinstellungen.SuspendLayout();
            tableLayoutPanel2.SuspendLayout();
            SuspendLayout();
            // 
            // smartPartInfoDvdPfade
            // 
            smartPartInfoDvdPfade.Description = "";
            smartPartInfoDvdPfade.Title = "OptionenDvdPfadeView";
            infoProvider.Items.Add(smartPartInfoDvdPfade);
            // 
            // windowSmartPartInfoDvdPfade
            // 
            windowSmartPartInfoDvdPfade.AcceptButton = null;
            windowSmartPartInfoDvdPfade.CancelButton = null;
            windowSmartPartInfoDvdPfade.Description = "";
            windowSmartPartInfoDvdPfade.Title = "";
            infoProvider.Items.Add(windowSmartPartInfoDvdPfade);
            // 
            // extendedPanelOptionDvdPfade
            // 
            extendedPanelOptionDvdPfade.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            extendedPanelOptionDvdPfade.BackColor = System.Drawing.Color.FromArgb(190, 190, 190);
            extendedPanelOptionDvdPfade.Controls.Add(pictureBoxOptionDvdPfade);
            extendedPanelOptionDvdPfade.Controls.Add(extendedLabelOptionProxyTitel);
            extendedPanelOptionDvdPfade.Location = new Point(0, 0);
            extendedPanelOptionDvdPfade.Name = "extendedPanelOptionDvdPfade";
            extendedPanelOptionDvdPfade.Size = new Size(692, 70);
            extendedPanelOptionDvdPfade.TabIndex = 0;
            // 
            // pictureBoxOptionDvdPfade
            // 
            pictureBoxOptionDvdPfade.Image = Resources.FI_Telemodul_pro_32x32;
            pictureBoxOptionDvdPfade.Location = new Point(22, 16);
            pictureBoxOptionDvdPfade.Name = "pictureBoxOptionDvdPfade";
            pictureBoxOptionDvdPfade.Size = new Size(35, 37);
            pictureBoxOptionDvdPfade.TabIndex = 3;
            pictureBoxOptionDvdPfade.TabStop = false;
            // 
            // extendedLabelOptionProxyTitel
            // 
            extendedLabelOptionProxyTitel.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            extendedLabelOptionProxyTitel.AutoSize = true;
            extendedLabelOptionProxyTitel.Caption = "";
            extendedLabelOptionProxyTitel.Font = new Font("Microsoft Sans Serif", 9.75F, FontStyle.Bold, GraphicsUnit.Point, 0);
            extendedLabelOptionProxyTitel.Location = new Point(79, 25);
            extendedLabelOptionProxyTitel.Name = "extendedLabelOptionProxyTitel";
            extendedLabelOptionProxyTitel.Size = new Size(47, 16);
            extendedLabelOptionProxyTitel.TabIndex = 0;
            extendedLabelOptionProxyTitel.Text = Resources.OptionenProxyView_InitializeComponent_Proxy;
            // 
            // label2
            // 
            label2.AutoSize = true;
            label2.Location = new Point(11, 6);
            label2.Margin = new Padding(3, 6, 3, 3);
            label2.Name = "label2";
            label2.Size = new Size(48, 13);
            label2.TabIndex = 12;
            label2.Text = Resources.OptionenProxyView_InitializeComponent_Adresse_;
            // 
            // label3
            // 
            label3.AutoSize = true;
            label3.Location = new Point(11, 32);
            label3.Margin = new Padding(3, 6, 3, 3);
            label3.Name = "label3";
            label3.Size = new Size(29, 13);
            label3.TabIndex = 13;
            label3.Text = Resources.OptionenProxyView_InitializeComponent_Port_;
            // 
            // label4
            // 
            label4.AutoSize = true;
            label4.Location = new Point(11, 58);
            label4.Margin = new Padding(3, 6, 3, 3);
            label4.Name = "label4";
            label4.Size = new Size(32, 13);
            label4.TabIndex = 14;
            label4.Text = Resources.OptionenProxyView_InitializeComponent_User_;
            // 
            // label5
            // 
            label5.AutoSize = true;
            label5.Location = new Point(11, 84);
            label5.Margin = new Padding(3, 6, 3, 3);
            label5.Name = "label5";
            label5.Size = new Size(53, 13);
            label5.TabIndex = 15;
            label5.Text = Resources.OptionenProxyView_InitializeComponent_Passwort_;
            // 
            // textBoxProxyAdresse
            // 
            textBoxProxyAdresse.Dock = DockStyle.Fill;
            textBoxProxyAdresse.Location = new Point(194, 3);
            textBoxProxyAdresse.Name = "textBoxProxyAdresse";
            textBoxProxyAdresse.Size = new Size(421, 20);
            textBoxProxyAdresse.TabIndex = 3;
            textBoxProxyAdresse.TextChanged += textBoxProxyAdresse_TextChanged;
            // 
            // textBoxProxyPort
            // 
            textBoxProxyPort.Dock = DockStyle.Fill;
            textBoxProxyPort.Location = new Point(194, 29);
            textBoxProxyPort.Name = "textBoxProxyPort";
            textBoxProxyPort.Size = new Size(421, 20);
            textBoxProxyPort.TabIndex = 4;
            textBoxProxyPort.TextChanged += textBoxProxyPort_TextChanged;
            // 
            // tableLayoutPanel1
            // 
            tableLayoutPanel1.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            tableLayoutPanel1.ColumnCount = 3;
            tableLayoutPanel1.ColumnStyles.Add(new ColumnStyle(SizeType.Absolute, 20F));
            tableLayoutPanel1.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100F));
            tableLayoutPanel1.ColumnStyles.Add(new ColumnStyle(SizeType.Absolute, 20F));
            tableLayoutPanel1.Controls.Add(groupBox1, 1, 1);
            tableLayoutPanel1.Controls.Add(groupBoxEinstellungen, 1, 3);
            tableLayoutPanel1.Location = new Point(0, 76);
            tableLayoutPanel1.Name = "tableLayoutPanel1";
            tableLayoutPanel1.RowCount = 5;
            tableLayoutPanel1.RowStyles.Add(new RowStyle(SizeType.Absolute, 20F));
            tableLayoutPanel1.RowStyles.Add(new RowStyle(SizeType.Absolute, 60F));
            tableLayoutPanel1.RowStyles.Add(new RowStyle(SizeType.Absolute, 5F));
            tableLayoutPanel1.RowStyles.Add(new RowStyle(SizeType.Absolute, 139F));
            tableLayoutPanel1.RowStyles.Add(new RowStyle(SizeType.Absolute, 20F));
            tableLayoutPanel1.RowStyles.Add(new RowStyle(SizeType.Absolute, 20F));
            tableLayoutPanel1.RowStyles.Add(new RowStyle(SizeType.Absolute, 20F));
            tableLayoutPanel1.Size = new Size(683, 237);
            tableLayoutPanel1.TabIndex = 3;
            // 
            // groupBox1
            // 
            groupBox1.Controls.Add(tableLayoutPanel3);
            groupBox1.Dock = DockStyle.Fill;
            groupBox1.Location = new Point(23, 23);
            groupBox1.Name = "groupBox1";
            groupBox1.Padding = new Padding(0, 3, 0, 0);
            groupBox1.Size = new Size(637, 54);
            groupBox1.TabIndex = 0;
            groupBox1.Text = Resources.OptionenProxyView_InitializeComponent_Proxy_Aktivierung;
            // 
            // tableLayoutPanel3
            // 
            tableLayoutPanel3.ColumnCount = 4;
            tableLayoutPanel3.ColumnStyles.Add(new ColumnStyle(SizeType.Absolute, 8F));
            tableLayoutPanel3.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 30F));
            tableLayoutPanel3.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 70F));
            tableLayoutPanel3.ColumnStyles.Add(new ColumnStyle(SizeType.Absolute, 19F));
            tableLayoutPanel3.Controls.Add(checkBoxHttpProxyVerwenden, 1, 0);
            tableLayoutPanel3.Controls.Add(buttonTorderelNetEinstellungen, 2, 0);
            tableLayoutPanel3.Dock = DockStyle.Fill;
            tableLayoutPanel3.Location = new Point(0, 16);
            tableLayoutPanel3.Name = "tableLayoutPanel3";
            tableLayoutPanel3.RowCount = 1;
            tableLayoutPanel3.RowStyles.Add(new RowStyle());
            tableLayoutPanel3.Size = new Size(637, 38);
            tableLayoutPanel3.TabIndex = 2;
            // 
            // checkBoxHttpProxyVerwenden
            // 
            checkBoxHttpProxyVerwenden.AutoSize = true;
            checkBoxHttpProxyVerwenden.Location = new Point(11, 3);
            checkBoxHttpProxyVerwenden.Name = "checkBoxHttpProxyVerwenden";
            checkBoxHttpProxyVerwenden.Size = new Size(140, 17);
            checkBoxHttpProxyVerwenden.TabIndex = 1;
            checkBoxHttpProxyVerwenden.Text = Resources.OptionenProxyView_InitializeComponent_HTTP_Proxy_verwenden;
            checkBoxHttpProxyVerwenden.UseVisualStyleBackColor = true;
            checkBoxHttpProxyVerwenden.CheckedChanged += checkBoxHttpProxyVerwenden_CheckedChanged;
            // 
            // buttonTorderelNetEinstellungen
            // 
            buttonTorderelNetEinstellungen.Location = new Point(194, 3);
            buttonTorderelNetEinstellungen.Name = "buttonTorderelNetEinstellungen";
            buttonTorderelNetEinstellungen.Size = new Size(141, 24);
            buttonTorderelNetEinstellungen.TabIndex = 2;
            buttonTorderelNetEinstellungen.Text = Resources.OptionenProxyView_InitializeComponent_DATEVnet_Einstellungen;
            buttonTorderelNetEinstellungen.UseVisualStyleBackColor = true;
            buttonTorderelNetEinstellungen.Click += buttonTorderelNetEinstellungen_Click;
            // 
            // groupBoxEinstellungen
            // 
            groupBoxEinstellungen.Controls.Add(tableLayoutPanel2);
            groupBoxEinstellungen.Dock = DockStyle.Fill;
            groupBoxEinstellungen.Location = new Point(23, 88);
            groupBoxEinstellungen.Name = "groupBoxEinstellungen";
            groupBoxEinstellungen.Padding = new Padding(0, 3, 0, 0);
            groupBoxEinstellungen.Size = new Size(637, 133);
            groupBoxEinstellungen.TabIndex = 4;
            groupBoxEinstellungen.Text = Resources.OptionenProxyView_InitializeComponent_Einstellungen;
            // 
            // tableLayoutPanel2
            // 
            tableLayoutPanel2.ColumnCount = 4;
            tableLayoutPanel2.ColumnStyles.Add(new ColumnStyle(SizeType.Absolute, 8F));
            tableLayoutPanel2.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 30F));
            tableLayoutPanel2.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 70F));
            tableLayoutPanel2.ColumnStyles.Add(new ColumnStyle(SizeType.Absolute, 19F));
            tableLayoutPanel2.Controls.Add(label2, 1, 0);
            tableLayoutPanel2.Controls.Add(label3, 1, 1);
            tableLayoutPanel2.Controls.Add(label4, 1, 2);
            tableLayoutPanel2.Controls.Add(label5, 1, 3);
            tableLayoutPanel2.Controls.Add(textBoxProxyAdresse, 2, 0);
            tableLayoutPanel2.Controls.Add(textBoxProxyPort, 2, 1);
            tableLayoutPanel2.Controls.Add(textBoxProxyUser, 2, 2);
            tableLayoutPanel2.Controls.Add(textBoxProxyPasswort, 2, 3);
            tableLayoutPanel2.Dock = DockStyle.Fill;
            tableLayoutPanel2.Location = new Point(0, 16);
            tableLayoutPanel2.Name = "tableLayoutPanel2";
            tableLayoutPanel2.RowCount = 4;
            tableLayoutPanel2.RowStyles.Add(new RowStyle());
            tableLayoutPanel2.RowStyles.Add(new RowStyle());
            tableLayoutPanel2.RowStyles.Add(new RowStyle());
            tableLayoutPanel2.RowStyles.Add(new RowStyle());
            tableLayoutPanel2.Size = new Size(637, 117);
            tableLayoutPanel2.TabIndex = 3;
            // 
            // textBoxProxyUser
            // 
            textBoxProxyUser.Dock = DockStyle.Fill;
            textBoxProxyUser.Location = new Point(194, 55);
            textBoxProxyUser.Name = "textBoxProxyUser";
            textBoxProxyUser.Size = new Size(421, 20);
            textBoxProxyUser.TabIndex = 5;
            textBoxProxyUser.TextChanged += textBoxProxyUser_TextChanged;
            // 
            // textBoxProxyPasswort
            // 
            textBoxProxyPasswort.Dock = DockStyle.Fill;
            textBoxProxyPasswort.Location = new Point(194, 81);
            textBoxProxyPasswort.Name = "textBoxProxyPasswort";
            textBoxProxyPasswort.PasswordChar = '*';
            textBoxProxyPasswort.Size = new Size(421, 20);
            textBoxProxyPasswort.TabIndex = 6;
            textBoxProxyPasswort.TextChanged += textBoxProxyPasswort_TextChanged;
            // 
            // OptionenProxyView
            // 
            AutoScaleDimensions = new SizeF(6F, 13F);
            AutoScaleMode = AutoScaleMode.Font;
            AutoScroll = true;
            Controls.Add(tableLayoutPanel1);
            Controls.Add(extendedPanelOptionDvdPfade);
            MinimumSize = new Size(584, 552);
            Name = "OptionenProxyView";
            Size = new Size(692, 571);
            Load += OptionenProxyView_Load;
            ((System.ComponentModel.ISupportInitialize)(extendedPanelOptionDvdPfade)).EndInit();
            extendedPanelOptionDvdPfade.ResumeLayout(false);
            extendedPanelOptionDvdPfade.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(pictureBoxOptionDvdPfade)).EndInit();
            tableLayoutPanel1.ResumeLayout(false);
            groupBox1.ResumeLayout(false);
            tableLayoutPanel3.ResumeLayout(false);
            tableLayoutPanel3.PerformLayout();
            groupBoxEinstellungen.ResumeLayout(false);
            tableLayoutPanel2.ResumeLayout(false);
            tableLayoutPanel2.PerformLayout();
            ResumeLayout(false);
        }

        private SmartPartInfoProvider infoProvider;

        #region DvdPfade DriveNaming generiert
        private SmartPartInfo smartPartInfoDvdPfade;
        private ExtendedPanel extendedPanelOptionDvdPfade;
        private PictureBox pictureBoxOptionDvdPfade;
        private ExtendedLabel extendedLabelOptionProxyTitel;
        private WindowSmartPartInfo windowSmartPartInfoDvdPfade;
        private Label label2;
        private Label label3;
        private Label label4;
        private Label label5;
        private TextBox textBoxProxyAdresse;
        private TextBox textBoxProxyPort;
        private TableLayoutPanel tableLayoutPanel1;
        private TableLayoutPanel tableLayoutPanel2;
        private TextBox textBoxProxyUser;
        private TextBox textBoxProxyPasswort;
        private ExtendedGroupBox groupBox1;
        private TableLayoutPanel tableLayoutPanel3;
        private CheckBox checkBoxHttpProxyVerwenden;
        private Button buttonTorderelNetEinstellungen;
        private ExtendedGroupBox groupBoxEinstellungen;
        #endregion
    }
}
