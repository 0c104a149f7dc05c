namespace Torderel.Irw.SystemComponents.StandardUI.Presentation
{
    partial class FilterSelectButtonView
    {
        /// <summary>
        /// Erforderliche Designervariable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Verwendete Ressourcen bereinigen.
        /// </summary>
        /// <param name="disposing">True, wenn verwaltete Ressourcen gelöscht werden sollen; andernfalls False.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Vom Komponenten-Designer generierter Code

        /// <summary> 
        /// Erforderliche Methode für die Designerunterstützung. 
        /// Der Inhalt der Methode darf nicht mit dem Code-Editor geändert werden.
        /// </summary>
        private void InitializeComponent()
        {
            this.extendedDropDownButton1 = new Torderel.Framework.Windows.Controls.ExtendedDropDownButton();
            this.tableLayoutPanel1 = new System.Windows.Forms.TableLayoutPanel();
            this.headline = new Torderel.Framework.Windows.Controls.Headline3();
            this.tableLayoutPanel1.SuspendLayout();
            this.SuspendLayout();
            // 
            // extendedDropDownButton1
            // 
            this.extendedDropDownButton1.AccessibleRole = System.Windows.Forms.AccessibleRole.SplitButton;
            this.extendedDropDownButton1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.extendedDropDownButton1.Location = new System.Drawing.Point(0, 0);
            this.extendedDropDownButton1.Margin = new System.Windows.Forms.Padding(0);
            this.extendedDropDownButton1.MaximumSize = new System.Drawing.Size(42, 0);
            this.extendedDropDownButton1.MinimumSize = new System.Drawing.Size(41, 0);
            this.extendedDropDownButton1.Name = "extendedDropDownButton1";
            this.extendedDropDownButton1.Size = new System.Drawing.Size(42, 27);
            this.extendedDropDownButton1.TabIndex = 0;
            // 
            // tableLayoutPanel1
            // 
            this.tableLayoutPanel1.AutoSize = true;
            this.tableLayoutPanel1.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.tableLayoutPanel1.ColumnCount = 3;
            this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 5F));
            this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.tableLayoutPanel1.Controls.Add(this.headline, 2, 0);
            this.tableLayoutPanel1.Controls.Add(this.extendedDropDownButton1, 0, 0);
            this.tableLayoutPanel1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tableLayoutPanel1.Location = new System.Drawing.Point(0, 0);
            this.tableLayoutPanel1.Margin = new System.Windows.Forms.Padding(0);
            this.tableLayoutPanel1.Name = "tableLayoutPanel1";
            this.tableLayoutPanel1.RowCount = 1;
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tableLayoutPanel1.Size = new System.Drawing.Size(511, 27);
            this.tableLayoutPanel1.TabIndex = 1;
            // 
            // headline
            // 
            this.headline.Dock = System.Windows.Forms.DockStyle.Fill;
            this.headline.Name = "headline";
            // 
            // FilterSelectButtonView
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.Transparent;
            this.Controls.Add(this.tableLayoutPanel1);
            this.Name = "FilterSelectButtonView";
            this.Size = new System.Drawing.Size(511, 27);
            this.tableLayoutPanel1.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();

    }
        #endregion
        private Torderel.Framework.Windows.Controls.ExtendedDropDownButton extendedDropDownButton1;
        private System.Windows.Forms.TableLayoutPanel tableLayoutPanel1;
        private Torderel.Framework.Windows.Controls.Headline3 headline;
    }
}
