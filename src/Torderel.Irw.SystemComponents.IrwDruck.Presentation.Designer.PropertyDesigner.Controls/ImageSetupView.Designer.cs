namespace Torderel.Irw.SystemComponents.IrwDruck.Presentation.Designer.PropertyDesigner.Controls
{
	partial class ImageSetupView
	{
		/// <summary> 
		/// Erforderliche Designervariable.
		/// </summary>
		private System.ComponentModel.IContainer components = null;
        private Torderel.Framework.PresentationModel.SmartParts.SmartPartInfo smartPartInfo1;

        private Torderel.Framework.PresentationModel.SmartParts.SmartPartInfoProvider infoProvider;

        // Fenster-Smartpart
        private Torderel.Framework.Windows.Forms.WindowSmartPartInfo windowSmartPartInfo1;

        private System.Windows.Forms.Button m_buttonAbbrechen;
        private System.Windows.Forms.Button m_buttonOK;
        private System.Windows.Forms.Label m_label1;
        private Torderel.Framework.Windows.Controls.ExtendedComboBox m_ComboBoxImageTyp;
	    private System.Windows.Forms.ToolTip m_ToolTippImportButton;
        private System.Windows.Forms.Button m_ButtonImport;
        private Torderel.Framework.Windows.Controls.ExtendedTableLayoutPanel extendedTableLayoutPanel1;
        private Torderel.Framework.Windows.Controls.ExtendedGroupBox extendedGroupBox2;
        private Torderel.Framework.Windows.Controls.ExtendedGroupBox extendedGroupBox1;
        private Torderel.Framework.Windows.Controls.ExtendedGroupBox extendedGroupBox3;
        private System.Windows.Forms.Label m_labelBild;
        private Torderel.Framework.Windows.Controls.ExtendedComboBox m_ComboBoxEmbedImages;
        private System.Windows.Forms.Button m_ButtonFileOpen;
        private System.Windows.Forms.TextBox m_TextBoxFilename;
        private Torderel.Framework.Windows.Controls.HelpButton helpButton1;
	    #region Vom Komponenten-Designer generierter Code

		/// <summary> 
		/// Erforderliche Methode für die Designerunterstützung. 
		/// Der Inhalt der Methode darf nicht mit dem Code-Editor geändert werden.
		/// </summary>
		private void InitializeComponent()
		{
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ImageSetupView));
            this.windowSmartPartInfo1 = new Torderel.Framework.Windows.Forms.WindowSmartPartInfo();
            this.m_buttonAbbrechen = new System.Windows.Forms.Button();
            this.m_buttonOK = new System.Windows.Forms.Button();
            this.smartPartInfo1 = new Torderel.Framework.PresentationModel.SmartParts.SmartPartInfo();
            this.infoProvider = new Torderel.Framework.PresentationModel.SmartParts.SmartPartInfoProvider();
            this.m_label1 = new System.Windows.Forms.Label();
            this.m_ButtonImport = new System.Windows.Forms.Button();
            this.extendedTableLayoutPanel1 = new Torderel.Framework.Windows.Controls.ExtendedTableLayoutPanel();
            this.extendedGroupBox1 = new Torderel.Framework.Windows.Controls.ExtendedGroupBox();
            this.m_ComboBoxImageTyp = new Torderel.Framework.Windows.Controls.ExtendedComboBox();
            this.m_labelBild = new System.Windows.Forms.Label();
            this.extendedGroupBox2 = new Torderel.Framework.Windows.Controls.ExtendedGroupBox();
            this.m_ComboBoxEmbedImages = new Torderel.Framework.Windows.Controls.ExtendedComboBox();
            this.m_TextBoxFilename = new System.Windows.Forms.TextBox();
            this.extendedGroupBox3 = new Torderel.Framework.Windows.Controls.ExtendedGroupBox();
            this.m_ButtonFileOpen = new System.Windows.Forms.Button();
            this.helpButton1 = new Torderel.Framework.Windows.Controls.HelpButton();
            this.extendedTableLayoutPanel1.SuspendLayout();
            this.extendedGroupBox1.SuspendLayout();
            this.extendedGroupBox2.SuspendLayout();
            this.extendedGroupBox3.SuspendLayout();
            this.SuspendLayout();
            // 
            // windowSmartPartInfo1
            // 
            this.windowSmartPartInfo1.AcceptButton = this.m_buttonOK;
            this.windowSmartPartInfo1.CancelButton = this.m_buttonAbbrechen;
            this.windowSmartPartInfo1.Description = "";
            this.windowSmartPartInfo1.MaximizeBox = false;
            this.windowSmartPartInfo1.MaximumSize = new System.Drawing.Size(362, 147);
            this.windowSmartPartInfo1.MinimizeBox = false;
            this.windowSmartPartInfo1.MinimumSize = new System.Drawing.Size(362, 147);
            this.windowSmartPartInfo1.Modal = true;
            this.windowSmartPartInfo1.ShowIcon = false;
            this.windowSmartPartInfo1.ShowInTaskbar = false;
            this.windowSmartPartInfo1.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.windowSmartPartInfo1.Title = "Bild einfügen";
            this.infoProvider.Items.Add(this.windowSmartPartInfo1);
            // 
            // m_buttonAbbrechen
            // 
            this.m_buttonAbbrechen.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left;
            this.extendedTableLayoutPanel1.SetColumnSpan(this.m_buttonAbbrechen, 2);
            this.m_buttonAbbrechen.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.m_buttonAbbrechen.Location = new System.Drawing.Point(252, 75);
            this.m_buttonAbbrechen.Margin = new System.Windows.Forms.Padding(5, 5, 5, 10);
            this.m_buttonAbbrechen.Name = "m_buttonAbbrechen";
            this.m_buttonAbbrechen.Size = new System.Drawing.Size(70, 22);
            this.m_buttonAbbrechen.TabIndex = 5;
            this.m_buttonAbbrechen.Text = "Abbrechen";
            this.m_buttonAbbrechen.UseVisualStyleBackColor = true;
            // 
            // m_buttonOK
            // 
            this.m_buttonOK.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right;
            this.m_buttonOK.Location = new System.Drawing.Point(172, 75);
            this.m_buttonOK.Margin = new System.Windows.Forms.Padding(5, 5, 5, 10);
            this.m_buttonOK.Name = "m_buttonOK";
            this.m_buttonOK.Size = new System.Drawing.Size(70, 22);
            this.m_buttonOK.TabIndex = 4;
            this.m_buttonOK.Text = "OK";
            this.m_buttonOK.UseVisualStyleBackColor = true;
            this.m_buttonOK.Click += new System.EventHandler(this.m_buttonOK_Click);
            // 
            // smartPartInfo1
            // 
            this.smartPartInfo1.Description = "";
            this.smartPartInfo1.Title = "ImageSetupView";
            this.infoProvider.Items.Add(this.smartPartInfo1);
            // 
            // m_label1
            // 
            this.m_label1.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.m_label1.AutoSize = true;
            this.m_label1.Location = new System.Drawing.Point(3, 43);
            this.m_label1.Name = "m_label1";
            this.m_label1.Size = new System.Drawing.Size(62, 13);
            this.m_label1.TabIndex = 0;
            this.m_label1.Text = "Einfüge-Art:";
            // 
            // m_ButtonImport
            // 
            this.m_ButtonImport.Image = global::Torderel.Irw.SystemComponents.IrwDruck.Presentation.Properties.Resources.FI_Oeffnen_16x16;
            this.m_ButtonImport.Location = new System.Drawing.Point(0, 0);
            this.m_ButtonImport.Margin = new System.Windows.Forms.Padding(0);
            this.m_ButtonImport.Name = "m_ButtonImport";
            this.m_ButtonImport.Size = new System.Drawing.Size(22, 22);
            this.m_ButtonImport.TabIndex = 7;
            this.m_ButtonImport.UseVisualStyleBackColor = true;
            this.m_ButtonImport.Visible = false;
            this.m_ButtonImport.Click += new System.EventHandler(this.m_ButtonImport_Click);
            // 
            // extendedTableLayoutPanel1
            // 
            this.extendedTableLayoutPanel1.ColumnCount = 6;
            this.extendedTableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 76F));
            this.extendedTableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.extendedTableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 94F));
            this.extendedTableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 47F));
            this.extendedTableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 33F));
            this.extendedTableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 15F));
            this.extendedTableLayoutPanel1.Controls.Add(this.extendedGroupBox1, 1, 1);
            this.extendedTableLayoutPanel1.Controls.Add(this.m_labelBild, 0, 0);
            this.extendedTableLayoutPanel1.Controls.Add(this.m_label1, 0, 1);
            this.extendedTableLayoutPanel1.Controls.Add(this.extendedGroupBox2, 1, 0);
            this.extendedTableLayoutPanel1.Controls.Add(this.extendedGroupBox3, 4, 0);
            this.extendedTableLayoutPanel1.Controls.Add(this.m_buttonOK, 2, 2);
            this.extendedTableLayoutPanel1.Controls.Add(this.m_buttonAbbrechen, 3, 2);
            this.extendedTableLayoutPanel1.Controls.Add(this.helpButton1, 0, 2);
            this.extendedTableLayoutPanel1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.extendedTableLayoutPanel1.Location = new System.Drawing.Point(0, 0);
            this.extendedTableLayoutPanel1.Name = "extendedTableLayoutPanel1";
            this.extendedTableLayoutPanel1.RowCount = 3;
            this.extendedTableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 33F));
            this.extendedTableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 33F));
            this.extendedTableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 19F));
            this.extendedTableLayoutPanel1.Size = new System.Drawing.Size(342, 107);
            this.extendedTableLayoutPanel1.TabIndex = 0;
            // 
            // extendedGroupBox1
            // 
            this.extendedGroupBox1.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.extendedGroupBox1.BorderStyle = Torderel.Framework.Windows.Controls.ExtendedGroupBoxBorderStyle.None;
            this.extendedTableLayoutPanel1.SetColumnSpan(this.extendedGroupBox1, 2);
            this.extendedGroupBox1.Controls.Add(this.m_ComboBoxImageTyp);
            this.extendedGroupBox1.Location = new System.Drawing.Point(81, 38);
            this.extendedGroupBox1.Margin = new System.Windows.Forms.Padding(5);
            this.extendedGroupBox1.Name = "extendedGroupBox1";
            this.extendedGroupBox1.Size = new System.Drawing.Size(161, 23);
            this.extendedGroupBox1.TabIndex = 1;
            // 
            // m_ComboBoxImageTyp
            // 
            this.m_ComboBoxImageTyp.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.m_ComboBoxImageTyp.Caption = "";
            this.m_ComboBoxImageTyp.CaptionAlign = Torderel.Framework.Windows.Controls.CaptionAlignment.Left;
            this.m_ComboBoxImageTyp.DropDownStyle = Torderel.Framework.Windows.Controls.ExtendedComboBox.ExtendedComboBoxStyle.DropDownList;
            this.m_ComboBoxImageTyp.Items.AddRange(new object[] {
            "keines",
            "eingebunden",
            "extern"});
            this.m_ComboBoxImageTyp.Location = new System.Drawing.Point(0, 0);
            this.m_ComboBoxImageTyp.Margin = new System.Windows.Forms.Padding(0);
            this.m_ComboBoxImageTyp.Name = "m_ComboBoxImageTyp";
            this.m_ComboBoxImageTyp.Size = new System.Drawing.Size(155, 23);
            this.m_ComboBoxImageTyp.TabIndex = 0;
            this.m_ComboBoxImageTyp.SelectedItemChanged += new System.EventHandler(this.m_ComboBoxImageTyp_SelectedIndexChanged);
            // 
            // m_labelBild
            // 
            this.m_labelBild.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.m_labelBild.AutoSize = true;
            this.m_labelBild.Location = new System.Drawing.Point(3, 10);
            this.m_labelBild.Name = "m_labelBild";
            this.m_labelBild.Size = new System.Drawing.Size(66, 13);
            this.m_labelBild.TabIndex = 0;
            this.m_labelBild.Text = "Bildauswahl:";
            // 
            // extendedGroupBox2
            // 
            this.extendedGroupBox2.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.extendedGroupBox2.BorderStyle = Torderel.Framework.Windows.Controls.ExtendedGroupBoxBorderStyle.None;
            this.extendedTableLayoutPanel1.SetColumnSpan(this.extendedGroupBox2, 3);
            this.extendedGroupBox2.Controls.Add(this.m_ComboBoxEmbedImages);
            this.extendedGroupBox2.Controls.Add(this.m_TextBoxFilename);
            this.extendedGroupBox2.Location = new System.Drawing.Point(81, 5);
            this.extendedGroupBox2.Margin = new System.Windows.Forms.Padding(5);
            this.extendedGroupBox2.Name = "extendedGroupBox2";
            this.extendedGroupBox2.Size = new System.Drawing.Size(208, 23);
            this.extendedGroupBox2.TabIndex = 3;
            this.extendedGroupBox2.TabStop = false;
            // 
            // m_ComboBoxEmbedImages
            // 
            this.m_ComboBoxEmbedImages.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.m_ComboBoxEmbedImages.Caption = "";
            this.m_ComboBoxEmbedImages.CaptionAlign = Torderel.Framework.Windows.Controls.CaptionAlignment.Left;
            this.m_ComboBoxEmbedImages.DropDownStyle = Torderel.Framework.Windows.Controls.ExtendedComboBox.ExtendedComboBoxStyle.DropDownList;
            this.m_ComboBoxEmbedImages.Location = new System.Drawing.Point(0, 0);
            this.m_ComboBoxEmbedImages.Margin = new System.Windows.Forms.Padding(0);
            this.m_ComboBoxEmbedImages.Name = "m_ComboBoxEmbedImages";
            this.m_ComboBoxEmbedImages.Size = new System.Drawing.Size(202, 23);
            this.m_ComboBoxEmbedImages.TabIndex = 0;
            this.m_ComboBoxEmbedImages.Visible = false;
            // 
            // m_TextBoxFilename
            // 
            this.m_TextBoxFilename.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.m_TextBoxFilename.AutoCompleteMode = System.Windows.Forms.AutoCompleteMode.Suggest;
            this.m_TextBoxFilename.AutoCompleteSource = System.Windows.Forms.AutoCompleteSource.FileSystem;
            this.m_TextBoxFilename.HideSelection = false;
            this.m_TextBoxFilename.Location = new System.Drawing.Point(3, 2);
            this.m_TextBoxFilename.MinimumSize = new System.Drawing.Size(147, 20);
            this.m_TextBoxFilename.Name = "m_TextBoxFilename";
            this.m_TextBoxFilename.Size = new System.Drawing.Size(199, 20);
            this.m_TextBoxFilename.TabIndex = 0;
            this.m_TextBoxFilename.TextChanged += new System.EventHandler(this.m_TextBoxFilename_TextChanged);
            // 
            // extendedGroupBox3
            // 
            this.extendedGroupBox3.BorderStyle = Torderel.Framework.Windows.Controls.ExtendedGroupBoxBorderStyle.None;
            this.extendedGroupBox3.Controls.Add(this.m_ButtonFileOpen);
            this.extendedGroupBox3.Controls.Add(this.m_ButtonImport);
            this.extendedGroupBox3.Location = new System.Drawing.Point(299, 5);
            this.extendedGroupBox3.Margin = new System.Windows.Forms.Padding(5);
            this.extendedGroupBox3.Name = "extendedGroupBox3";
            this.extendedGroupBox3.Size = new System.Drawing.Size(23, 23);
            this.extendedGroupBox3.TabIndex = 2;
            this.extendedGroupBox3.MouseMove += new System.Windows.Forms.MouseEventHandler(this.extendedGroupBox3_MouseMove);
            // 
            // m_ButtonFileOpen
            // 
            this.m_ButtonFileOpen.Image = global::Torderel.Irw.SystemComponents.IrwDruck.Presentation.Properties.Resources.FI_Oeffnen_16x16;
            this.m_ButtonFileOpen.Location = new System.Drawing.Point(0, 0);
            this.m_ButtonFileOpen.Margin = new System.Windows.Forms.Padding(0);
            this.m_ButtonFileOpen.Name = "m_ButtonFileOpen";
            this.m_ButtonFileOpen.Size = new System.Drawing.Size(22, 22);
            this.m_ButtonFileOpen.TabIndex = 0;
            this.m_ButtonFileOpen.UseVisualStyleBackColor = true;
            this.m_ButtonFileOpen.Click += new System.EventHandler(this.m_ButtonFileOpen_Click);
            // 
            // helpButton1
            // 
            this.helpButton1.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.helpButton1.HelpManager = null;
            this.helpButton1.Image = ((System.Drawing.Image)(resources.GetObject("helpButton1.Image")));
            this.helpButton1.Location = new System.Drawing.Point(5, 74);
            this.helpButton1.Margin = new System.Windows.Forms.Padding(5, 5, 5, 10);
            this.helpButton1.Name = "helpButton1";
            this.helpButton1.Size = new System.Drawing.Size(24, 23);
            this.helpButton1.TabIndex = 6;
            // 
            // ImageSetupView
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.extendedTableLayoutPanel1);
            this.MinimumSize = new System.Drawing.Size(342, 107);
            this.Name = "ImageSetupView";
            this.Size = new System.Drawing.Size(342, 107);
            this.extendedTableLayoutPanel1.ResumeLayout(false);
            this.extendedTableLayoutPanel1.PerformLayout();
            this.extendedGroupBox1.ResumeLayout(false);
            this.extendedGroupBox2.ResumeLayout(false);
            this.extendedGroupBox2.PerformLayout();
            this.extendedGroupBox3.ResumeLayout(false);
            this.ResumeLayout(false);

		}

		#endregion

        private void extendedGroupBox3_MouseMove(object sender, System.Windows.Forms.MouseEventArgs e)
        {

        }
    }
}
