namespace Torderel.Irw.SystemComponents.AppFrame.Diagnostics
{
    using System.ComponentModel;
    using System.Drawing;
    using System.Windows.Forms;

    partial class EnvironmentConfigDBUserControl
    {
        private IContainer components;
        private SplitContainer splitContainer1;
        private PropertyGrid propertyGrid1;
        private Button buttonViewSelectedGridItem;

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }

            base.Dispose(disposing);
        }

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.splitContainer1 = new System.Windows.Forms.SplitContainer();
            this.propertyGrid1 = new System.Windows.Forms.PropertyGrid();
            this.buttonViewSelectedGridItem = new System.Windows.Forms.Button();
            this.splitContainer1.Panel1.SuspendLayout();
            this.splitContainer1.Panel2.SuspendLayout();
            this.splitContainer1.SuspendLayout();
            this.SuspendLayout();
            // 
            // splitContainer1
            // 
            this.splitContainer1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.splitContainer1.IsSplitterFixed = true;
            this.splitContainer1.Location = new System.Drawing.Point(0, 0);
            this.splitContainer1.Name = "splitContainer1";
            this.splitContainer1.Orientation = System.Windows.Forms.Orientation.Horizontal;
            // 
            // splitContainer1.Panel1
            // 
            this.splitContainer1.Panel1.Controls.Add(this.propertyGrid1);
            // 
            // splitContainer1.Panel2
            // 
            this.splitContainer1.Panel2.Controls.Add(this.buttonViewSelectedGridItem);
            this.splitContainer1.Size = new System.Drawing.Size(471, 248);
            this.splitContainer1.SplitterDistance = 206;
            this.splitContainer1.TabIndex = 0;
            // 
            // propertyGrid1
            // 
            this.propertyGrid1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.propertyGrid1.HelpVisible = false;
            this.propertyGrid1.LineColor = Color.FromArgb(165, 200, 130);
            this.propertyGrid1.Location = new System.Drawing.Point(0, 0);
            this.propertyGrid1.Name = "propertyGrid1";
            this.propertyGrid1.PropertySort = System.Windows.Forms.PropertySort.Alphabetical;
            this.propertyGrid1.Size = new System.Drawing.Size(471, 206);
            this.propertyGrid1.TabIndex = 3;
            this.propertyGrid1.ToolbarVisible = false;
            // 
            // buttonViewSelectedGridItem
            // 
            this.buttonViewSelectedGridItem.Anchor =
                    ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.buttonViewSelectedGridItem.BackColor = SystemColors.Control;
            this.buttonViewSelectedGridItem.Location = new System.Drawing.Point(362, 8);
            this.buttonViewSelectedGridItem.Name = "buttonViewSelectedGridItem";
            this.buttonViewSelectedGridItem.Size = new System.Drawing.Size(97, 23);
            this.buttonViewSelectedGridItem.TabIndex = 8;
            this.buttonViewSelectedGridItem.Text = "View Property";
            this.buttonViewSelectedGridItem.UseVisualStyleBackColor = false;
            this.buttonViewSelectedGridItem.Click += new System.EventHandler(this.ButtonViewSelectedGridItemClick);
            // 
            // EnvironmentConfigDBUserControl
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.Transparent;
            this.Controls.Add(this.splitContainer1);
            this.Name = "EnvironmentConfigDBUserControl";
            this.Size = new System.Drawing.Size(471, 248);
            this.Load += new System.EventHandler(this.EnvironmentConfigDBUserControlLoad);
            this.splitContainer1.Panel1.ResumeLayout(false);
            this.splitContainer1.Panel2.ResumeLayout(false);
            this.splitContainer1.ResumeLayout(false);
            this.ResumeLayout(false);
        }
    }
}
