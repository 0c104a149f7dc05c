namespace Torderel.Irw.SystemComponents.IrwDruck.Presentation
{
   partial class RdlFileSimpleSelectionView
   {
      private System.ComponentModel.IContainer components = null;

      #region Component Designer generated code

      private void InitializeComponent()
      {
         this.smartPartInfo1 = new Torderel.Framework.PresentationModel.SmartParts.SmartPartInfo();
         this.infoProvider = new Torderel.Framework.PresentationModel.SmartParts.SmartPartInfoProvider();
         this.windowSmartPartInfo1 = new Torderel.Framework.Windows.Forms.WindowSmartPartInfo();
         this.mXGridComboBox = new Torderel.Framework.Windows.Controls.XGridComboBox();
         this.mTableLayoutPanel = new System.Windows.Forms.TableLayoutPanel();
         this.mLabel = new System.Windows.Forms.Label();
         this.mTableLayoutPanel.SuspendLayout();
         this.SuspendLayout();
         // 
         // smartPartInfo1
         // 
         this.smartPartInfo1.Description = "";
         this.smartPartInfo1.Title = "RdlFileSimpleSelectionView";
         // 
         // windowSmartPartInfo1
         // 
         this.windowSmartPartInfo1.AcceptButton = null;
         this.windowSmartPartInfo1.CancelButton = null;
         this.windowSmartPartInfo1.Description = "";
         this.windowSmartPartInfo1.MaximizeBox = false;
         this.windowSmartPartInfo1.MinimizeBox = false;
         this.windowSmartPartInfo1.MinimumSize = new System.Drawing.Size(300, 200);
         this.windowSmartPartInfo1.Modal = true;
         this.windowSmartPartInfo1.ShowIcon = false;
         this.windowSmartPartInfo1.Title = "Auswahl";
         // 
         // mXGridComboBox
         // 
         this.mXGridComboBox.AccessibleName = "XGridComboBox";
         this.mXGridComboBox.AccessibleRole = System.Windows.Forms.AccessibleRole.ComboBox;
         this.mXGridComboBox.AddNewRow = true;
         this.mXGridComboBox.ColumnHeadersVisible = true;
         this.mXGridComboBox.DataMember = null;
         this.mXGridComboBox.DisplayMember = null;
         this.mXGridComboBox.Dock = System.Windows.Forms.DockStyle.Fill;
         this.mXGridComboBox.DontSetFocusIntoTextBox = false;
         this.mXGridComboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
         this.mXGridComboBox.ImeMode = System.Windows.Forms.ImeMode.Katakana;
         this.mXGridComboBox.Location = new System.Drawing.Point(66, 5);
         this.mXGridComboBox.MinimumSize = new System.Drawing.Size(130, 0);
         this.mXGridComboBox.Name = "mXGridComboBox";
         this.mXGridComboBox.OwnerWorkItem = null;
         this.mXGridComboBox.SelectedItem = null;
         this.mXGridComboBox.SelectedRow = null;
         this.mXGridComboBox.SelectedValue = null;
         this.mXGridComboBox.Size = new System.Drawing.Size(420, 19);
         this.mXGridComboBox.TabIndex = 0;
         this.mXGridComboBox.UseLinkLabelDefaultImageContent = false;
         this.mXGridComboBox.ValueMember = null;
         // 
         // mTableLayoutPanel
         // 
         this.mTableLayoutPanel.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
         this.mTableLayoutPanel.BackColor = System.Drawing.Color.FromArgb(248, 248, 248);
         this.mTableLayoutPanel.ColumnCount = 2;
         this.mTableLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
         this.mTableLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
         this.mTableLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 20F));
         this.mTableLayoutPanel.Controls.Add(this.mLabel, 0, 0);
         this.mTableLayoutPanel.Controls.Add(this.mXGridComboBox, 1, 0);
         this.mTableLayoutPanel.Location = new System.Drawing.Point(0, 0);
         this.mTableLayoutPanel.MinimumSize = new System.Drawing.Size(140, 0);
         this.mTableLayoutPanel.Name = "mTableLayoutPanel";
         this.mTableLayoutPanel.Padding = new System.Windows.Forms.Padding(0, 2, 0, 2);
         this.mTableLayoutPanel.RowCount = 1;
         this.mTableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
         this.mTableLayoutPanel.Size = new System.Drawing.Size(489, 29);
         this.mTableLayoutPanel.TabIndex = 2;
         // 
         // mLabel
         // 
         this.mLabel.AutoSize = true;
         this.mLabel.Dock = System.Windows.Forms.DockStyle.Left;
         this.mLabel.Location = new System.Drawing.Point(3, 2);
         this.mLabel.Name = "mLabel";
         this.mLabel.Size = new System.Drawing.Size(57, 25);
         this.mLabel.TabIndex = 0;
         this.mLabel.Text = "Label Text";
         this.mLabel.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
         // 
         // RdlFileSimpleSelectionView
         // 
         this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
         this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
         this.Controls.Add(this.mTableLayoutPanel);
         this.Name = "RdlFileSimpleSelectionView";
         this.Size = new System.Drawing.Size(489, 30);
         this.mTableLayoutPanel.ResumeLayout(false);
         this.mTableLayoutPanel.PerformLayout();
         this.ResumeLayout(false);
      }

      #endregion

      private Torderel.Framework.PresentationModel.SmartParts.SmartPartInfo smartPartInfo1;
      private Torderel.Framework.Windows.Forms.WindowSmartPartInfo windowSmartPartInfo1;
      private System.Windows.Forms.TableLayoutPanel mTableLayoutPanel;
      private System.Windows.Forms.Label mLabel;
      private Torderel.Framework.Windows.Controls.XGridComboBox mXGridComboBox;
      private Torderel.Framework.PresentationModel.SmartParts.SmartPartInfoProvider infoProvider;
   }
}
