namespace Torderel.Irw.Windows.Help.RuntimeDesigner
{
    partial class DeadHelpStateLinkRefsForm
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.SplitContainer splitContainer1;
        private System.Windows.Forms.Button buttonClose;
        private System.Windows.Forms.ContextMenuStrip contextMenuStripHelpStateLinkRefs;
        private System.Windows.Forms.ToolStripMenuItem toolStripMenuItemDeleteHelpStateLinkRef;
        private System.Windows.Forms.SplitContainer splitContainer2;
        private System.Windows.Forms.SplitContainer splitContainer5;
        private System.Windows.Forms.Label labelHelpStateLinkRefs;
        private System.Windows.Forms.PictureBox pictureBoxDeleteHelpLinkRef;
        private System.Windows.Forms.LinkLabel linkLabelDeleteHelpLinkRef;
        private System.Windows.Forms.ComboBox comboBoxHelpDataHandlers;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.SplitContainer splitContainer4;
        private Torderel.Framework.Windows.Controls.ExtendedGrid extendedGridHelpStateLinkRefs;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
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
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(DeadHelpStateLinkRefsForm));
            this.splitContainer1 = new System.Windows.Forms.SplitContainer();
            this.splitContainer2 = new System.Windows.Forms.SplitContainer();
            this.splitContainer5 = new System.Windows.Forms.SplitContainer();
            this.labelHelpStateLinkRefs = new System.Windows.Forms.Label();
            this.pictureBoxDeleteHelpLinkRef = new System.Windows.Forms.PictureBox();
            this.linkLabelDeleteHelpLinkRef = new System.Windows.Forms.LinkLabel();
            this.comboBoxHelpDataHandlers = new System.Windows.Forms.ComboBox();
            this.label1 = new System.Windows.Forms.Label();
            this.splitContainer4 = new System.Windows.Forms.SplitContainer();
            this.extendedGridHelpStateLinkRefs = new Torderel.Framework.Windows.Controls.ExtendedGrid();
            this.contextMenuStripHelpStateLinkRefs = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.toolStripMenuItemDeleteHelpStateLinkRef = new System.Windows.Forms.ToolStripMenuItem();
            this.buttonClose = new System.Windows.Forms.Button();
            this.splitContainer1.Panel1.SuspendLayout();
            this.splitContainer1.Panel2.SuspendLayout();
            this.splitContainer1.SuspendLayout();
            this.splitContainer2.Panel1.SuspendLayout();
            this.splitContainer2.SuspendLayout();
            this.splitContainer5.Panel1.SuspendLayout();
            this.splitContainer5.Panel2.SuspendLayout();
            this.splitContainer5.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxDeleteHelpLinkRef)).BeginInit();
            this.splitContainer4.Panel1.SuspendLayout();
            this.splitContainer4.SuspendLayout();
            this.contextMenuStripHelpStateLinkRefs.SuspendLayout();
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
            // splitContainer1.Panel1
            // 
            this.splitContainer1.Panel1.Controls.Add(this.splitContainer2);
            // 
            // splitContainer1.Panel2
            // 
            this.splitContainer1.Panel2.Controls.Add(this.buttonClose);
            this.splitContainer1.Size = new System.Drawing.Size(792, 523);
            this.splitContainer1.SplitterDistance = 480;
            this.splitContainer1.TabIndex = 0;
            // 
            // splitContainer2
            // 
            this.splitContainer2.Dock = System.Windows.Forms.DockStyle.Fill;
            this.splitContainer2.Location = new System.Drawing.Point(0, 0);
            this.splitContainer2.Name = "splitContainer2";
            this.splitContainer2.Orientation = System.Windows.Forms.Orientation.Horizontal;
            // 
            // splitContainer2.Panel1
            // 
            this.splitContainer2.Panel1.Controls.Add(this.splitContainer5);
            // 
            // splitContainer2.Panel2Collapsed
            // 
            this.splitContainer2.Panel2Collapsed = true;
            this.splitContainer2.Size = new System.Drawing.Size(792, 480);
            this.splitContainer2.SplitterDistance = 321;
            this.splitContainer2.TabIndex = 0;
            // 
            // splitContainer5
            // 
            this.splitContainer5.Dock = System.Windows.Forms.DockStyle.Fill;
            this.splitContainer5.FixedPanel = System.Windows.Forms.FixedPanel.Panel1;
            this.splitContainer5.IsSplitterFixed = true;
            this.splitContainer5.Location = new System.Drawing.Point(0, 0);
            this.splitContainer5.Name = "splitContainer5";
            this.splitContainer5.Orientation = System.Windows.Forms.Orientation.Horizontal;
            // 
            // splitContainer5.Panel1
            // 
            this.splitContainer5.Panel1.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(216)))), ((int)(((byte)(231)))), ((int)(((byte)(190)))));
            this.splitContainer5.Panel1.Controls.Add(this.labelHelpStateLinkRefs);
            this.splitContainer5.Panel1.Controls.Add(this.pictureBoxDeleteHelpLinkRef);
            this.splitContainer5.Panel1.Controls.Add(this.linkLabelDeleteHelpLinkRef);
            this.splitContainer5.Panel1.Controls.Add(this.comboBoxHelpDataHandlers);
            this.splitContainer5.Panel1.Controls.Add(this.label1);
            // 
            // splitContainer5.Panel2
            // 
            this.splitContainer5.Panel2.Controls.Add(this.splitContainer4);
            this.splitContainer5.Size = new System.Drawing.Size(792, 480);
            this.splitContainer5.SplitterDistance = 31;
            this.splitContainer5.TabIndex = 1;
            // 
            // labelHelpStateLinkRefs
            // 
            this.labelHelpStateLinkRefs.AutoSize = true;
            this.labelHelpStateLinkRefs.Location = new System.Drawing.Point(277, 8);
            this.labelHelpStateLinkRefs.Name = "labelHelpStateLinkRefs";
            this.labelHelpStateLinkRefs.Size = new System.Drawing.Size(118, 13);
            this.labelHelpStateLinkRefs.TabIndex = 5;
            // 
            // pictureBoxDeleteHelpLinkRef
            // 
            this.pictureBoxDeleteHelpLinkRef.Image = global::Torderel.Irw.Windows.Help.RuntimeDesigner.Properties.Resources.Bearbeiten_Loeschen_ALLG;
            this.pictureBoxDeleteHelpLinkRef.InitialImage = ((System.Drawing.Image)(resources.GetObject("pictureBoxDeleteHelpLinkRef.InitialImage")));
            this.pictureBoxDeleteHelpLinkRef.Location = new System.Drawing.Point(633, 7);
            this.pictureBoxDeleteHelpLinkRef.Name = "pictureBoxDeleteHelpLinkRef";
            this.pictureBoxDeleteHelpLinkRef.Size = new System.Drawing.Size(16, 16);
            this.pictureBoxDeleteHelpLinkRef.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
            this.pictureBoxDeleteHelpLinkRef.TabIndex = 20;
            this.pictureBoxDeleteHelpLinkRef.TabStop = false;
            // 
            // linkLabelDeleteHelpLinkRef
            // 
            this.linkLabelDeleteHelpLinkRef.AutoSize = true;
            this.linkLabelDeleteHelpLinkRef.LinkColor = System.Drawing.Color.Green;
            this.linkLabelDeleteHelpLinkRef.Location = new System.Drawing.Point(652, 9);
            this.linkLabelDeleteHelpLinkRef.Name = "linkLabelDeleteHelpLinkRef";
            this.linkLabelDeleteHelpLinkRef.Size = new System.Drawing.Size(130, 13);
            this.linkLabelDeleteHelpLinkRef.TabIndex = 19;
            this.linkLabelDeleteHelpLinkRef.TabStop = true;
            this.linkLabelDeleteHelpLinkRef.VisitedLinkColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(64)))), ((int)(((byte)(0)))));
            this.linkLabelDeleteHelpLinkRef.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.LinkLabelDeleteHelpStateLinkRefLinkClicked);
            // 
            // comboBoxHelpDataHandlers
            // 
            this.comboBoxHelpDataHandlers.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(216)))), ((int)(((byte)(231)))), ((int)(((byte)(190)))));
            this.comboBoxHelpDataHandlers.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBoxHelpDataHandlers.FormattingEnabled = true;
            this.comboBoxHelpDataHandlers.Location = new System.Drawing.Point(107, 5);
            this.comboBoxHelpDataHandlers.Name = "comboBoxHelpDataHandlers";
            this.comboBoxHelpDataHandlers.Size = new System.Drawing.Size(164, 21);
            this.comboBoxHelpDataHandlers.TabIndex = 3;
            this.comboBoxHelpDataHandlers.SelectedIndexChanged += new System.EventHandler(this.ComboBoxHelpDataHandlersSelectedIndexChanged);
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(8, 9);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(95, 13);
            this.label1.TabIndex = 0;
            // 
            // splitContainer4
            // 
            this.splitContainer4.Dock = System.Windows.Forms.DockStyle.Fill;
            this.splitContainer4.Location = new System.Drawing.Point(0, 0);
            this.splitContainer4.Name = "splitContainer4";
            this.splitContainer4.Orientation = System.Windows.Forms.Orientation.Horizontal;
            // 
            // splitContainer4.Panel1
            // 
            this.splitContainer4.Panel1.Controls.Add(this.extendedGridHelpStateLinkRefs);
            // 
            // splitContainer4.Panel2Collapsed
            // 
            this.splitContainer4.Panel2Collapsed = true;
            this.splitContainer4.Size = new System.Drawing.Size(792, 445);
            this.splitContainer4.SplitterDistance = 347;
            this.splitContainer4.TabIndex = 2;
            // 
            // extendedGridHelpStateLinkRefs
            // 
            this.extendedGridHelpStateLinkRefs.BodyContextMenuKey = null;
            this.extendedGridHelpStateLinkRefs.CommandBarHost = null;
            this.extendedGridHelpStateLinkRefs.ContextMenuStrip = this.contextMenuStripHelpStateLinkRefs;
            this.extendedGridHelpStateLinkRefs.DataSourceChangedOption = Torderel.Framework.Windows.Controls.DataSourceChangedOptions.ClearSelection;
            this.extendedGridHelpStateLinkRefs.DefaultSettingsContextKey = null;
            this.extendedGridHelpStateLinkRefs.Dock = System.Windows.Forms.DockStyle.Fill;
            this.extendedGridHelpStateLinkRefs.FilterVisible = true;
            this.extendedGridHelpStateLinkRefs.GridSettingsChanged = true;
            this.extendedGridHelpStateLinkRefs.GroupByRowContextMenuKey = null;
            this.extendedGridHelpStateLinkRefs.HeaderContextMenuKey = null;
            this.extendedGridHelpStateLinkRefs.HeadersStyle = Torderel.Framework.Windows.Controls.GridHeadersStyle.Skinned;
            this.extendedGridHelpStateLinkRefs.Key = null;
            this.extendedGridHelpStateLinkRefs.Location = new System.Drawing.Point(0, 0);
            this.extendedGridHelpStateLinkRefs.MenuStyle = Torderel.Framework.Windows.Controls.MenuStyle.Standard;
            this.extendedGridHelpStateLinkRefs.MouseHoverEffectRows = true;
            this.extendedGridHelpStateLinkRefs.MultiSelect = true;
            this.extendedGridHelpStateLinkRefs.Name = "extendedGridHelpStateLinkRefs";
            this.extendedGridHelpStateLinkRefs.OwnerWorkItem = null;
            this.extendedGridHelpStateLinkRefs.PrintTorderelIcon = false;
            this.extendedGridHelpStateLinkRefs.PrintFooter = false;
            this.extendedGridHelpStateLinkRefs.PrintHeader = false;
            this.extendedGridHelpStateLinkRefs.PrintOrientationLandscape = false;
            this.extendedGridHelpStateLinkRefs.ResetColumnCaption = true;
            this.extendedGridHelpStateLinkRefs.SelectedValue = null;
            this.extendedGridHelpStateLinkRefs.ShowGroupByColumns = true;
            this.extendedGridHelpStateLinkRefs.SingleBand = true;
            this.extendedGridHelpStateLinkRefs.Size = new System.Drawing.Size(792, 445);
            this.extendedGridHelpStateLinkRefs.TabIndex = 9;
            this.extendedGridHelpStateLinkRefs.UseDefaultColors = true;
            this.extendedGridHelpStateLinkRefs.ValueMember = null;
            this.extendedGridHelpStateLinkRefs.SelectionChanged += new System.EventHandler<Torderel.Framework.Windows.Controls.SelectionChangedEventArgs>(this.ExtendedGridHelpStateLinkRefsSelectionChanged);
            // 
            // contextMenuStripHelpStateLinkRefs
            // 
            this.contextMenuStripHelpStateLinkRefs.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.toolStripMenuItemDeleteHelpStateLinkRef});
            this.contextMenuStripHelpStateLinkRefs.Name = "contextMenuStripHelpLinkRefs";
            this.contextMenuStripHelpStateLinkRefs.Size = new System.Drawing.Size(191, 26);
            // 
            // toolStripMenuItemDeleteHelpStateLinkRef
            // 
            this.toolStripMenuItemDeleteHelpStateLinkRef.Image = global::Torderel.Irw.Windows.Help.RuntimeDesigner.Properties.Resources.Bearbeiten_Loeschen_ALLG;
            this.toolStripMenuItemDeleteHelpStateLinkRef.Name = "toolStripMenuItemDeleteHelpStateLinkRef";
            this.toolStripMenuItemDeleteHelpStateLinkRef.Size = new System.Drawing.Size(190, 22);
            this.toolStripMenuItemDeleteHelpStateLinkRef.Click += new System.EventHandler(this.ToolStripMenuItemDeleteHelpLinkRefClick);
            // 
            // buttonClose
            // 
            this.buttonClose.BackColor = System.Drawing.SystemColors.Control;
            this.buttonClose.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.buttonClose.Location = new System.Drawing.Point(11, 8);
            this.buttonClose.Name = "buttonClose";
            this.buttonClose.Size = new System.Drawing.Size(75, 23);
            this.buttonClose.TabIndex = 5;
            this.buttonClose.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageBeforeText;
            this.buttonClose.UseVisualStyleBackColor = false;
            this.buttonClose.Click += new System.EventHandler(this.ButtonCloseClick);
            // 
            // DeadHelpStateLinkRefsForm
            // 
            this.AcceptButton = this.buttonClose;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.White;
            this.ClientSize = new System.Drawing.Size(792, 523);
            this.Controls.Add(this.splitContainer1);
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MinimumSize = new System.Drawing.Size(800, 550);
            this.Name = "DeadHelpStateLinkRefsForm";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Load += new System.EventHandler(this.DeadHelpStateLinkRefsFormLoad);
            this.FormClosed += new System.Windows.Forms.FormClosedEventHandler(this.DeadHelpStateLinkRefsFormFormClosed);
            this.splitContainer1.Panel1.ResumeLayout(false);
            this.splitContainer1.Panel2.ResumeLayout(false);
            this.splitContainer1.ResumeLayout(false);
            this.splitContainer2.Panel1.ResumeLayout(false);
            this.splitContainer2.ResumeLayout(false);
            this.splitContainer5.Panel1.ResumeLayout(false);
            this.splitContainer5.Panel1.PerformLayout();
            this.splitContainer5.Panel2.ResumeLayout(false);
            this.splitContainer5.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxDeleteHelpLinkRef)).EndInit();
            this.splitContainer4.Panel1.ResumeLayout(false);
            this.splitContainer4.ResumeLayout(false);
            this.contextMenuStripHelpStateLinkRefs.ResumeLayout(false);
            this.ResumeLayout(false);
        }
    }
}
