namespace Torderel.Irw.SystemComponents.AppFrame.Diagnostics
{
    internal partial class RuntimeObjectExplorerForm
    {
        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.SplitContainer splitContainer1;
        private System.Windows.Forms.Button buttonClose;
        private System.Windows.Forms.ContextMenuStrip contextMenuStripPropertyGrid;
        private System.Windows.Forms.ToolStripMenuItem viewPropertyToolStripMenuItem;
        private System.Windows.Forms.LinkLabel linkLabelAttributes;
        private System.Windows.Forms.LinkLabel linkLabelInterfaces;
        private System.Windows.Forms.LinkLabel linkLabelProperties;
        private System.Windows.Forms.LinkLabel linkLabelShowOrHideHelp;

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(RuntimeObjectExplorerForm));
            this.splitContainer1 = new System.Windows.Forms.SplitContainer();
            this.linkLabelShowOrHideHelp = new System.Windows.Forms.LinkLabel();
            this.linkLabelProperties = new System.Windows.Forms.LinkLabel();
            this.linkLabelInterfaces = new System.Windows.Forms.LinkLabel();
            this.linkLabelAttributes = new System.Windows.Forms.LinkLabel();
            this.buttonClose = new System.Windows.Forms.Button();
            this.contextMenuStripPropertyGrid = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.viewPropertyToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.splitContainer1.Panel2.SuspendLayout();
            this.splitContainer1.SuspendLayout();
            this.contextMenuStripPropertyGrid.SuspendLayout();
            this.SuspendLayout();
            // 
            // splitContainer1
            // 
            this.splitContainer1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.splitContainer1.FixedPanel = System.Windows.Forms.FixedPanel.Panel2;
            this.splitContainer1.IsSplitterFixed = true;
            this.splitContainer1.Location = new System.Drawing.Point(0, 0);
            this.splitContainer1.Name = "splitContainer1";
            this.splitContainer1.Orientation = System.Windows.Forms.Orientation.Horizontal;
            // 
            // splitContainer1.Panel2
            // 
            this.splitContainer1.Panel2.BackColor = System.Drawing.Color.White;
            this.splitContainer1.Panel2.Controls.Add(this.linkLabelShowOrHideHelp);
            this.splitContainer1.Panel2.Controls.Add(this.linkLabelProperties);
            this.splitContainer1.Panel2.Controls.Add(this.linkLabelInterfaces);
            this.splitContainer1.Panel2.Controls.Add(this.linkLabelAttributes);
            this.splitContainer1.Panel2.Controls.Add(this.buttonClose);
            this.splitContainer1.Size = new System.Drawing.Size(711, 535);
            this.splitContainer1.SplitterDistance = 493;
            this.splitContainer1.SplitterWidth = 1;
            this.splitContainer1.TabIndex = 0;
            // 
            // linkLabelShowOrHideHelp
            // 
            this.linkLabelShowOrHideHelp.AutoSize = true;
            this.linkLabelShowOrHideHelp.LinkColor = System.Drawing.Color.DarkGreen;
            this.linkLabelShowOrHideHelp.Location = new System.Drawing.Point(333, 17);
            this.linkLabelShowOrHideHelp.Name = "linkLabelShowOrHideHelp";
            this.linkLabelShowOrHideHelp.Size = new System.Drawing.Size(84, 13);
            this.linkLabelShowOrHideHelp.TabIndex = 5;
            this.linkLabelShowOrHideHelp.TabStop = true;
            this.linkLabelShowOrHideHelp.Text = "Show Help-Area";
            this.linkLabelShowOrHideHelp.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.LinkLabelShowOrHideHelpLinkClicked);
            // 
            // linkLabelProperties
            // 
            this.linkLabelProperties.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.linkLabelProperties.AutoSize = true;
            this.linkLabelProperties.LinkColor = System.Drawing.Color.DarkGreen;
            this.linkLabelProperties.Location = new System.Drawing.Point(580, 17);
            this.linkLabelProperties.Name = "linkLabelProperties";
            this.linkLabelProperties.Size = new System.Drawing.Size(122, 13);
            this.linkLabelProperties.TabIndex = 4;
            this.linkLabelProperties.TabStop = true;
            this.linkLabelProperties.Text = "View Property Properties";
            this.linkLabelProperties.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.LinkLabelPropertiesLinkClicked);
            // 
            // linkLabelInterfaces
            // 
            this.linkLabelInterfaces.AutoSize = true;
            this.linkLabelInterfaces.LinkColor = System.Drawing.Color.DarkGreen;
            this.linkLabelInterfaces.Location = new System.Drawing.Point(213, 17);
            this.linkLabelInterfaces.Name = "linkLabelInterfaces";
            this.linkLabelInterfaces.Size = new System.Drawing.Size(114, 13);
            this.linkLabelInterfaces.TabIndex = 3;
            this.linkLabelInterfaces.TabStop = true;
            this.linkLabelInterfaces.Text = "View Object Interfaces";
            this.linkLabelInterfaces.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.LinkLabelInterfacesLinkClicked);
            // 
            // linkLabelAttributes
            // 
            this.linkLabelAttributes.AutoSize = true;
            this.linkLabelAttributes.LinkColor = System.Drawing.Color.DarkGreen;
            this.linkLabelAttributes.Location = new System.Drawing.Point(96, 17);
            this.linkLabelAttributes.Name = "linkLabelAttributes";
            this.linkLabelAttributes.Size = new System.Drawing.Size(111, 13);
            this.linkLabelAttributes.TabIndex = 2;
            this.linkLabelAttributes.TabStop = true;
            this.linkLabelAttributes.Text = "View Object Attributes";
            this.linkLabelAttributes.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.LinkLabelAttributesLinkClicked);
            // 
            // buttonClose
            // 
            this.buttonClose.BackColor = System.Drawing.SystemColors.Control;
            this.buttonClose.Location = new System.Drawing.Point(6, 9);
            this.buttonClose.Name = "buttonClose";
            this.buttonClose.Size = new System.Drawing.Size(75, 23);
            this.buttonClose.TabIndex = 1;
            this.buttonClose.Text = "Close";
            this.buttonClose.UseVisualStyleBackColor = false;
            this.buttonClose.Click += new System.EventHandler(this.ButtonCloseClick);
            // 
            // contextMenuStripPropertyGrid
            // 
            this.contextMenuStripPropertyGrid.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.viewPropertyToolStripMenuItem});
            this.contextMenuStripPropertyGrid.Name = "contextMenuStripPropertyGrid";
            this.contextMenuStripPropertyGrid.Size = new System.Drawing.Size(204, 26);
            // 
            // viewPropertyToolStripMenuItem
            // 
            this.viewPropertyToolStripMenuItem.Image = ((System.Drawing.Image)(resources.GetObject("viewPropertyToolStripMenuItem.Image")));
            this.viewPropertyToolStripMenuItem.Name = "viewPropertyToolStripMenuItem";
            this.viewPropertyToolStripMenuItem.Size = new System.Drawing.Size(203, 22);
            this.viewPropertyToolStripMenuItem.Text = "View Property Properties";
            this.viewPropertyToolStripMenuItem.Click += new System.EventHandler(this.ViewPropertyToolStripMenuItemClick);
            // 
            // RuntimeObjectExplorerForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.White;
            this.ClientSize = new System.Drawing.Size(711, 535);
            this.Controls.Add(this.splitContainer1);
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.Name = "RuntimeObjectExplorerForm";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Runtime Object Explorer";
            this.Load += new System.EventHandler(this.RuntimeObjectExplorerFormLoad);
            this.FormClosed += new System.Windows.Forms.FormClosedEventHandler(this.RuntimeObjectExplorerFormFormClosed);
            this.splitContainer1.Panel2.ResumeLayout(false);
            this.splitContainer1.Panel2.PerformLayout();
            this.splitContainer1.ResumeLayout(false);
            this.contextMenuStripPropertyGrid.ResumeLayout(false);
            this.ResumeLayout(false);
        }
    }
}
