namespace Torderel.Irw.SystemComponents.StandardUI.Presentation.UniversalNavigator
{
    partial class UniversalNavigatorView
    {
        /// <summary> 
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        #region Vom Komponenten-Designer generierter Code

        /// <summary> 
        /// Erforderliche Methode für die Designerunterstützung. 
        /// Der Inhalt der Methode darf nicht mit dem Code-Editor geändert werden.
        /// </summary>
        private void InitializeComponent()
        {
            this.tableLayoutPanel1 = new System.Windows.Forms.TableLayoutPanel();
            this.btnFirst = new System.Windows.Forms.Button();
            this.btnPrev = new System.Windows.Forms.Button();
            this.btnNext = new System.Windows.Forms.Button();
            this.btnLast = new System.Windows.Forms.Button();
            this.gridComboBox1 = new Torderel.Framework.Windows.Controls.XGridComboBox();
            this.btnPicker = new System.Windows.Forms.Button();
            this.tableLayoutPanel1.SuspendLayout();
            this.SuspendLayout();
            // 
            // tableLayoutPanel1
            // 
            this.tableLayoutPanel1.BackColor = System.Drawing.Color.Transparent;
            this.tableLayoutPanel1.ColumnCount = 6;
            this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.tableLayoutPanel1.Controls.Add(this.btnFirst, 0, 0);
            this.tableLayoutPanel1.Controls.Add(this.btnPrev, 1, 0);
            this.tableLayoutPanel1.Controls.Add(this.btnNext, 4, 0);
            this.tableLayoutPanel1.Controls.Add(this.btnLast, 5, 0);
            this.tableLayoutPanel1.Controls.Add(this.gridComboBox1, 2, 0);
            this.tableLayoutPanel1.Controls.Add(this.btnPicker, 3, 0);
            this.tableLayoutPanel1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tableLayoutPanel1.GrowStyle = System.Windows.Forms.TableLayoutPanelGrowStyle.AddColumns;
            this.tableLayoutPanel1.Location = new System.Drawing.Point(0, 0);
            this.tableLayoutPanel1.MaximumSize = new System.Drawing.Size(0, 30);
            this.tableLayoutPanel1.Name = "tableLayoutPanel1";
            this.tableLayoutPanel1.RowCount = 1;
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tableLayoutPanel1.Size = new System.Drawing.Size(416, 29);
            this.tableLayoutPanel1.TabIndex = 0;
            // 
            // btnFirst
            // 
            this.btnFirst.Location = new System.Drawing.Point(3, 3);
            this.btnFirst.Margin = new System.Windows.Forms.Padding(3, 3, 0, 3);
            this.btnFirst.Name = "btnFirst";
            this.btnFirst.Size = new System.Drawing.Size(25, 23);
            this.btnFirst.TabIndex = 0;
            this.btnFirst.UseVisualStyleBackColor = true;
            // 
            // btnPrev
            // 
            this.btnPrev.Location = new System.Drawing.Point(30, 3);
            this.btnPrev.Margin = new System.Windows.Forms.Padding(2, 3, 3, 3);
            this.btnPrev.Name = "btnPrev";
            this.btnPrev.Size = new System.Drawing.Size(25, 23);
            this.btnPrev.TabIndex = 1;
            this.btnPrev.UseVisualStyleBackColor = true;
            // 
            // btnNext
            // 
            this.btnNext.Location = new System.Drawing.Point(361, 3);
            this.btnNext.Margin = new System.Windows.Forms.Padding(3, 3, 2, 3);
            this.btnNext.Name = "btnNext";
            this.btnNext.Size = new System.Drawing.Size(25, 23);
            this.btnNext.TabIndex = 2;
            this.btnNext.UseVisualStyleBackColor = true;
            // 
            // btnLast
            // 
            this.btnLast.Location = new System.Drawing.Point(388, 3);
            this.btnLast.Margin = new System.Windows.Forms.Padding(0, 3, 3, 3);
            this.btnLast.Name = "btnLast";
            this.btnLast.Size = new System.Drawing.Size(25, 23);
            this.btnLast.TabIndex = 3;
            this.btnLast.UseVisualStyleBackColor = true;
            // 
            // gridComboBox1
            // 
            this.gridComboBox1.AccessibleName = global::Torderel.Irw.SystemComponents.StandardUI.Presentation.Properties.Resources.UniversalNavigatorView_InitializeComponent_XGridComboBox;
            this.gridComboBox1.AccessibleRole = System.Windows.Forms.AccessibleRole.ComboBox;
            this.gridComboBox1.DataMember = null;
            this.gridComboBox1.DisplayMember = null;
            this.gridComboBox1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.gridComboBox1.DontSetFocusIntoTextBox = false;
            this.gridComboBox1.Location = new System.Drawing.Point(58, 3);
            this.gridComboBox1.Margin = new System.Windows.Forms.Padding(0, 3, 0, 3);
            this.gridComboBox1.MinimumSize = new System.Drawing.Size(0, 17);
            this.gridComboBox1.Name = "gridComboBox1";
            this.gridComboBox1.OwnerWorkItem = null;
            this.gridComboBox1.SelectedItem = null;
            this.gridComboBox1.SelectedRow = null;
            this.gridComboBox1.SelectedValue = null;
            this.gridComboBox1.Size = new System.Drawing.Size(272, 23);
            this.gridComboBox1.TabIndex = 4;
            this.gridComboBox1.ValueMember = null;
            // 
            // btnPicker
            // 
            this.btnPicker.Location = new System.Drawing.Point(333, 3);
            this.btnPicker.Margin = new System.Windows.Forms.Padding(3, 3, 0, 3);
            this.btnPicker.Name = "btnPicker";
            this.btnPicker.Size = new System.Drawing.Size(25, 23);
            this.btnPicker.TabIndex = 5;
            this.btnPicker.UseVisualStyleBackColor = true;
            this.btnPicker.Click += new System.EventHandler(this.BtnPickerClick);
            // 
            // UniversalNavigatorView
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.Transparent;
            this.Controls.Add(this.tableLayoutPanel1);
            this.Name = "UniversalNavigatorView";
            this.Size = new System.Drawing.Size(416, 29);
            this.tableLayoutPanel1.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.TableLayoutPanel tableLayoutPanel1;
        private System.Windows.Forms.Button btnFirst;
        private System.Windows.Forms.Button btnPrev;
        private System.Windows.Forms.Button btnNext;
        private System.Windows.Forms.Button btnLast;
        private Torderel.Framework.Windows.Controls.XGridComboBox gridComboBox1;
        private System.Windows.Forms.Button btnPicker;

    }
}
