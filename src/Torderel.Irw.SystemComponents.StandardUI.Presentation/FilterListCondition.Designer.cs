namespace Torderel.Irw.SystemComponents.StandardUI.Presentation
{
    partial class FilterListCondition
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (components != null)
                {
                    foreach (System.Windows.Forms.Control c in Controls)
                    {
                        if (skinMgr != null)
                        {
                            skinMgr.ReleaseSkin(c);
                        }
                    }
                    components.Dispose();
                }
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
            this.components = new System.ComponentModel.Container();
            this.tableLayoutPanel1 = new System.Windows.Forms.TableLayoutPanel();
            this.cmbField = new Torderel.Framework.Windows.Controls.ExtendedComboBox();
            this.cmbOperator = new Torderel.Framework.Windows.Controls.ExtendedComboBox();
            this.flowLayoutPanel1 = new System.Windows.Forms.FlowLayoutPanel();
            this.txtVonDate = new Torderel.Framework.Windows.Controls.ExtendedTextBox();
            this.txtVon = new Torderel.Framework.Windows.Controls.ExtendedTextBox();
            this.cmbVon = new Torderel.Framework.Windows.Controls.ExtendedComboBox();
            this.flowLayoutPanel2 = new System.Windows.Forms.FlowLayoutPanel();
            this.txtBisDate = new Torderel.Framework.Windows.Controls.ExtendedTextBox();
            this.txtBis = new Torderel.Framework.Windows.Controls.ExtendedTextBox();
            this.btnAdd = new System.Windows.Forms.Button();
            this.btnRemove = new System.Windows.Forms.Button();
            this.errorProvider1 = new System.Windows.Forms.ErrorProvider(this.components);
            this.errorProvider2 = new System.Windows.Forms.ErrorProvider(this.components);
            this.tableLayoutPanel1.SuspendLayout();
            this.flowLayoutPanel1.SuspendLayout();
            this.flowLayoutPanel2.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.errorProvider1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.errorProvider2)).BeginInit();
            this.SuspendLayout();
            // 
            // tableLayoutPanel1
            // 
            this.tableLayoutPanel1.BackColor = System.Drawing.Color.Transparent;
            this.tableLayoutPanel1.ColumnCount = 7;
            this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 22F));
            this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 20F));
            this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 29F));
            this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 29F));
            this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 29F));
            this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.tableLayoutPanel1.Controls.Add(this.cmbField, 0, 0);
            this.tableLayoutPanel1.Controls.Add(this.cmbOperator, 1, 0);
            this.tableLayoutPanel1.Controls.Add(this.flowLayoutPanel1, 2, 0);
            this.tableLayoutPanel1.Controls.Add(this.flowLayoutPanel2, 4, 0);
            this.tableLayoutPanel1.Controls.Add(this.btnAdd, 5, 0);
            this.tableLayoutPanel1.Controls.Add(this.btnRemove, 6, 0);
            this.tableLayoutPanel1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tableLayoutPanel1.GrowStyle = System.Windows.Forms.TableLayoutPanelGrowStyle.FixedSize;
            this.tableLayoutPanel1.Location = new System.Drawing.Point(0, 0);
            this.tableLayoutPanel1.Margin = new System.Windows.Forms.Padding(0);
            this.tableLayoutPanel1.Name = "tableLayoutPanel1";
            this.tableLayoutPanel1.RowCount = 1;
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tableLayoutPanel1.Size = new System.Drawing.Size(427, 24);
            this.tableLayoutPanel1.TabIndex = 0;
            // 
            // cmbField
            // 
            this.cmbField.Caption = "";
            this.cmbField.CaptionAlign = Torderel.Framework.Windows.Controls.CaptionAlignment.Top;
            this.cmbField.Dock = System.Windows.Forms.DockStyle.Fill;
            this.cmbField.DropDownStyle = Torderel.Framework.Windows.Controls.ExtendedComboBox.ExtendedComboBoxStyle.DropDownList;
            this.cmbField.Location = new System.Drawing.Point(0, 0);
            this.cmbField.Margin = new System.Windows.Forms.Padding(0, 0, 3, 3);
            this.cmbField.Name = "cmbField";
            this.cmbField.NullConversion = Torderel.Framework.Windows.Controls.NullConversionType.Text;
            this.cmbField.NullValueText = " ";
            this.cmbField.Size = new System.Drawing.Size(73, 23);
            this.cmbField.TabIndex = 0;
            this.cmbField.SelectedItemChanged += new System.EventHandler(this.cmbField_SelectedItemChanged);
            this.cmbField.Enter += new System.EventHandler(this.cmbField_Enter);
            // 
            // cmbOperator
            // 
            this.cmbOperator.CaptionAlign = Torderel.Framework.Windows.Controls.CaptionAlignment.Top;
            this.cmbOperator.Dock = System.Windows.Forms.DockStyle.Fill;
            this.cmbOperator.DropDownStyle = Torderel.Framework.Windows.Controls.ExtendedComboBox.ExtendedComboBoxStyle.DropDownList;
            this.cmbOperator.Location = new System.Drawing.Point(79, 0);
            this.cmbOperator.Margin = new System.Windows.Forms.Padding(3, 0, 3, 3);
            this.cmbOperator.Name = "cmbOperator";
            this.cmbOperator.Size = new System.Drawing.Size(63, 23);
            this.cmbOperator.TabIndex = 1;
            this.cmbOperator.SelectedItemChanged += new System.EventHandler(this.cmbOperator_SelectedItemChanged);
            this.cmbOperator.Enter += new System.EventHandler(this.cmbOperator_Enter);
            // 
            // flowLayoutPanel1
            // 
            this.flowLayoutPanel1.AutoSize = true;
            this.flowLayoutPanel1.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.flowLayoutPanel1.Controls.Add(this.txtVonDate);
            this.flowLayoutPanel1.Controls.Add(this.txtVon);
            this.flowLayoutPanel1.Controls.Add(this.cmbVon);
            this.flowLayoutPanel1.Cursor = System.Windows.Forms.Cursors.Default;
            this.flowLayoutPanel1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.flowLayoutPanel1.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.flowLayoutPanel1.Location = new System.Drawing.Point(145, 0);
            this.flowLayoutPanel1.Margin = new System.Windows.Forms.Padding(0);
            this.flowLayoutPanel1.Name = "flowLayoutPanel1";
            this.flowLayoutPanel1.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.flowLayoutPanel1.Size = new System.Drawing.Size(100, 24);
            this.flowLayoutPanel1.TabIndex = 2;
            this.flowLayoutPanel1.SizeChanged += new System.EventHandler(this.flowLayoutPanel1_ClientSizeChanged);
            // 
            // txtVonDate
            // 
            this.txtVonDate.Caption = "von:";
            this.txtVonDate.CaptionAlign = Torderel.Framework.Windows.Controls.CaptionAlignment.Left;
            this.txtVonDate.CaptionWidth = 28;
            this.txtVonDate.Location = new System.Drawing.Point(0, 0);
            this.txtVonDate.Margin = new System.Windows.Forms.Padding(0);
            this.txtVonDate.MaxLength = 10;
            this.txtVonDate.MinimumSize = new System.Drawing.Size(21, 21);
            this.txtVonDate.Name = "txtVonDate";
            this.txtVonDate.Size = new System.Drawing.Size(100, 22);
            this.txtVonDate.TabIndex = 1;
            this.txtVonDate.TextBoxType = Torderel.Framework.Windows.Controls.ExtendedTextBox.TextBoxTypes.DateTime;
            this.txtVonDate.Validating += new System.ComponentModel.CancelEventHandler(this.txtVon_Validating);
            // 
            // txtVon
            // 
            this.txtVon.Caption = "von:";
            this.txtVon.CaptionAlign = Torderel.Framework.Windows.Controls.CaptionAlignment.Left;
            this.txtVon.CaptionWidth = 28;
            this.txtVon.Location = new System.Drawing.Point(0, 22);
            this.txtVon.Margin = new System.Windows.Forms.Padding(0);
            this.txtVon.MinimumSize = new System.Drawing.Size(21, 21);
            this.txtVon.Name = "txtVon";
            this.txtVon.RefreshModeConverterContext = Torderel.Framework.Windows.Controls.RefreshModeConverterContextType.WithCurrentCulture;
            this.txtVon.Size = new System.Drawing.Size(46, 22);
            this.txtVon.TabIndex = 1;
            this.txtVon.Validating += new System.ComponentModel.CancelEventHandler(this.txtVon_Validating);
            this.txtVon.Validated += new System.EventHandler(this.txtVon_Validated);
            // 
            // cmbVon
            // 
            this.cmbVon.AutoCompleteMode = System.Windows.Forms.AutoCompleteMode.SuggestAppend;
            this.cmbVon.AutoCompleteSource = System.Windows.Forms.AutoCompleteSource.ListItems;
            this.cmbVon.AutoSetDropDownWidth = true;
            this.cmbVon.Caption = " ";
            this.cmbVon.CaptionAlign = Torderel.Framework.Windows.Controls.CaptionAlignment.Left;
            this.cmbVon.CaptionPaddingX = 10;
            this.cmbVon.CaptionWidth = 33;
            this.cmbVon.DisplayMember = null;
            this.cmbVon.Location = new System.Drawing.Point(0, 44);
            this.cmbVon.Margin = new System.Windows.Forms.Padding(0);
            this.cmbVon.MinimumSize = new System.Drawing.Size(100, 21);
            this.cmbVon.Name = "cmbVon";
            this.cmbVon.Size = new System.Drawing.Size(135, 23);
            this.cmbVon.TabIndex = 0;
            this.cmbVon.ValueMember = null;
            this.cmbVon.Visible = false;
            this.cmbVon.SelectedItemChanged += new System.EventHandler(this.cmbVon_SelectedItemChanged);
            this.cmbVon.Enter += new System.EventHandler(this.cmbVon_Enter);
            // 
            // flowLayoutPanel2
            // 
            this.flowLayoutPanel2.AutoSize = true;
            this.flowLayoutPanel2.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.flowLayoutPanel2.Controls.Add(this.txtBisDate);
            this.flowLayoutPanel2.Controls.Add(this.txtBis);
            this.flowLayoutPanel2.Dock = System.Windows.Forms.DockStyle.Fill;
            this.flowLayoutPanel2.Location = new System.Drawing.Point(274, 0);
            this.flowLayoutPanel2.Margin = new System.Windows.Forms.Padding(0);
            this.flowLayoutPanel2.Name = "flowLayoutPanel2";
            this.flowLayoutPanel2.Size = new System.Drawing.Size(100, 24);
            this.flowLayoutPanel2.TabIndex = 3;
            this.flowLayoutPanel2.ClientSizeChanged += new System.EventHandler(this.flowLayoutPanel2_ClientSizeChanged);
            // 
            // txtBisDate
            // 
            this.txtBisDate.Caption = "bis:";
            this.txtBisDate.CaptionAlign = Torderel.Framework.Windows.Controls.CaptionAlignment.Left;
            this.txtBisDate.CaptionWidth = 23;
            this.txtBisDate.Location = new System.Drawing.Point(0, 0);
            this.txtBisDate.Margin = new System.Windows.Forms.Padding(0);
            this.txtBisDate.MaxLength = 10;
            this.txtBisDate.MinimumSize = new System.Drawing.Size(21, 21);
            this.txtBisDate.Name = "txtBisDate";
            this.txtBisDate.Size = new System.Drawing.Size(100, 22);
            this.txtBisDate.TabIndex = 0;
            this.txtBisDate.TextAlign = Torderel.Framework.Windows.Controls.Alignment.MiddleCenter;
            this.txtBisDate.TextBoxType = Torderel.Framework.Windows.Controls.ExtendedTextBox.TextBoxTypes.DateTime;
            this.txtBisDate.Validating += new System.ComponentModel.CancelEventHandler(this.txtBis_Validating);
            // 
            // txtBis
            // 
            this.txtBis.Caption = "bis:";
            this.txtBis.CaptionAlign = Torderel.Framework.Windows.Controls.CaptionAlignment.Left;
            this.txtBis.CaptionWidth = 23;
            this.txtBis.Location = new System.Drawing.Point(0, 22);
            this.txtBis.Margin = new System.Windows.Forms.Padding(0);
            this.txtBis.MaxLength = 10;
            this.txtBis.MinimumSize = new System.Drawing.Size(21, 21);
            this.txtBis.Name = "txtBis";
            this.txtBis.Size = new System.Drawing.Size(100, 22);
            this.txtBis.TabIndex = 3;
            this.txtBis.TextAlign = Torderel.Framework.Windows.Controls.Alignment.MiddleCenter;
            this.txtBis.Validating += new System.ComponentModel.CancelEventHandler(this.txtBis_Validating);
            // 
            // btnAdd
            // 
            this.btnAdd.Enabled = false;
            this.btnAdd.Image = global::Torderel.Irw.SystemComponents.StandardUI.Presentation.Properties.Resources.FI_Hinzufuegen_16x16;
            this.btnAdd.Location = new System.Drawing.Point(375, 1);
            this.btnAdd.Margin = new System.Windows.Forms.Padding(1);
            this.btnAdd.Name = "btnAdd";
            this.btnAdd.Size = new System.Drawing.Size(23, 22);
            this.btnAdd.TabIndex = 4;
            this.btnAdd.UseVisualStyleBackColor = true;
            this.btnAdd.Click += new System.EventHandler(this.button1_Click);
            // 
            // btnRemove
            // 
            this.btnRemove.Enabled = false;
            this.btnRemove.Image = global::Torderel.Irw.SystemComponents.StandardUI.Presentation.Properties.Resources.FI_Loeschen_16x16;
            this.btnRemove.Location = new System.Drawing.Point(400, 1);
            this.btnRemove.Margin = new System.Windows.Forms.Padding(1);
            this.btnRemove.Name = "btnRemove";
            this.btnRemove.Size = new System.Drawing.Size(23, 22);
            this.btnRemove.TabIndex = 5;
            this.btnRemove.UseVisualStyleBackColor = true;
            this.btnRemove.Click += new System.EventHandler(this.button2_Click);
            // 
            // errorProvider1
            // 
            this.errorProvider1.BlinkStyle = System.Windows.Forms.ErrorBlinkStyle.NeverBlink;
            this.errorProvider1.ContainerControl = this;
            // 
            // errorProvider2
            // 
            this.errorProvider2.BlinkRate = 2;
            this.errorProvider2.BlinkStyle = System.Windows.Forms.ErrorBlinkStyle.NeverBlink;
            this.errorProvider2.ContainerControl = this;
            // 
            // FilterListCondition
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.BackColor = System.Drawing.Color.Transparent;
            this.Controls.Add(this.tableLayoutPanel1);
            this.errorProvider2.SetIconAlignment(this, System.Windows.Forms.ErrorIconAlignment.BottomLeft);
            this.errorProvider1.SetIconAlignment(this, System.Windows.Forms.ErrorIconAlignment.BottomLeft);
            this.Margin = new System.Windows.Forms.Padding(0);
            this.Name = "FilterListCondition";
            this.Size = new System.Drawing.Size(427, 24);
            this.tableLayoutPanel1.ResumeLayout(false);
            this.tableLayoutPanel1.PerformLayout();
            this.flowLayoutPanel1.ResumeLayout(false);
            this.flowLayoutPanel2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.errorProvider1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.errorProvider2)).EndInit();
            this.ResumeLayout(false);

        }

        private Torderel.Framework.Windows.Controls.ExtendedTextBox txtBis;
        private Torderel.Framework.Windows.Controls.ExtendedTextBox txtVon;

        /// <summary>
        /// tableLayout
        /// </summary>
        private System.Windows.Forms.TableLayoutPanel tableLayoutPanel1;

        private Torderel.Framework.Windows.Controls.ExtendedComboBox cmbVon;

        private System.Windows.Forms.FlowLayoutPanel flowLayoutPanel1;

        private Torderel.Framework.Windows.Controls.ExtendedComboBox cmbField;
        private System.Windows.Forms.FlowLayoutPanel flowLayoutPanel2;
        private Torderel.Framework.Windows.Controls.ExtendedComboBox cmbOperator;
        private Torderel.Framework.Windows.Controls.ExtendedTextBox txtVonDate;
        private Torderel.Framework.Windows.Controls.ExtendedTextBox txtBisDate;

        /// <summary>
        /// error von
        /// </summary>
        private System.Windows.Forms.ErrorProvider errorProvider1;

        /// <summary>
        /// error bis
        /// </summary>
        private System.Windows.Forms.ErrorProvider errorProvider2;
        private System.Windows.Forms.Button btnAdd;
        private System.Windows.Forms.Button btnRemove;
        #endregion
    }
}
