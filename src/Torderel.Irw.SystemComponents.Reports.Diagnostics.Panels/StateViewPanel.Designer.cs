using Torderel.Irw.SystemComponents.Reports.Diagnostics.Properties;

namespace Torderel.Irw.SystemComponents.Reports.Diagnostics.Panels
{
    partial class StateViewPanel
    {
        /// <summary> 
        /// Erforderliche Methode für die Designerunterstützung. 
        /// Der Inhalt der Methode darf nicht mit dem Code-Editor geändert werden.
        /// </summary>
        private void InitializeComponent()
        {
            this.m_TableLayoutPanel = new System.Windows.Forms.TableLayoutPanel();
            this.m_ExtendedGridComboBoxState = new Torderel.Framework.Windows.Controls.ExtendedGridComboBox();
            this.btCreatRDLDataSource = new System.Windows.Forms.Button();
            this.m_TableLayoutPanel.SuspendLayout();
            this.SuspendLayout();
            // 
            // m_TableLayoutPanel
            // 
            this.m_TableLayoutPanel.ColumnCount = 2;
            this.m_TableLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.m_TableLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 40F));
            this.m_TableLayoutPanel.Controls.Add(this.m_ExtendedGridComboBoxState, 0, 0);
            this.m_TableLayoutPanel.Controls.Add(this.btCreatRDLDataSource, 1, 0);
            this.m_TableLayoutPanel.Dock = System.Windows.Forms.DockStyle.Fill;
            this.m_TableLayoutPanel.Location = new System.Drawing.Point(0, 0);
            this.m_TableLayoutPanel.Name = "m_TableLayoutPanel";
            this.m_TableLayoutPanel.RowCount = 2;
            this.m_TableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 27F));
            this.m_TableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.m_TableLayoutPanel.Size = new System.Drawing.Size(313, 208);
            this.m_TableLayoutPanel.TabIndex = 0;
            // 
            // m_ExtendedGridComboBoxState
            // 
            this.m_ExtendedGridComboBoxState.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
                        | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.m_ExtendedGridComboBoxState.AutoSize = true;
            this.m_ExtendedGridComboBoxState.DisplayMember = null;
            this.m_ExtendedGridComboBoxState.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.m_ExtendedGridComboBoxState.Location = new System.Drawing.Point(3, 3);
            this.m_ExtendedGridComboBoxState.MinimumSize = new System.Drawing.Size(50, 21);
            this.m_ExtendedGridComboBoxState.Name = "m_ExtendedGridComboBoxState";
            this.m_ExtendedGridComboBoxState.OwnerWorkItem = null;
            this.m_ExtendedGridComboBoxState.SelectedItem = null;
            this.m_ExtendedGridComboBoxState.SelectedRow = null;
            this.m_ExtendedGridComboBoxState.SelectedValue = null;
            this.m_ExtendedGridComboBoxState.Size = new System.Drawing.Size(267, 21);
            this.m_ExtendedGridComboBoxState.TabIndex = 0;
            this.m_ExtendedGridComboBoxState.ValueMember = null;
            this.m_ExtendedGridComboBoxState.SelectedItemChanged += new System.EventHandler(this.m_ExtendedGridComboBoxState_SelectedItemChanged);
            // 
            // btCreatRDLDataSource
            // 
            this.btCreatRDLDataSource.Anchor = System.Windows.Forms.AnchorStyles.None;
            this.btCreatRDLDataSource.BackColor = System.Drawing.SystemColors.Control;
            this.btCreatRDLDataSource.BackgroundImage = global::Torderel.Irw.SystemComponents.Reports.Diagnostics.Properties.Resources.FI_Datei_Automatisch_16x16_dis;
            this.btCreatRDLDataSource.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Center;
            this.btCreatRDLDataSource.Enabled = false;
            this.btCreatRDLDataSource.Location = new System.Drawing.Point(279, 3);
            this.btCreatRDLDataSource.Name = "btCreatRDLDataSource";
            this.btCreatRDLDataSource.Size = new System.Drawing.Size(27, 21);
            this.btCreatRDLDataSource.TabIndex = 1;
            this.btCreatRDLDataSource.UseVisualStyleBackColor = false;
            this.btCreatRDLDataSource.Click += new System.EventHandler(this.btCreatRDLDataSource_Click);
            // 
            // StateViewPanel
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.m_TableLayoutPanel);
            this.Name = "StateViewPanel";
            this.Size = new System.Drawing.Size(313, 208);
            this.m_TableLayoutPanel.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.TableLayoutPanel m_TableLayoutPanel;
        private Torderel.Framework.Windows.Controls.ExtendedGridComboBox m_ExtendedGridComboBoxState;
        private System.Windows.Forms.Button btCreatRDLDataSource;
    }
}
