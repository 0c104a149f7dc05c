namespace Torderel.Irw.Windows.Help.RuntimeDesigner
{
    partial class HelpLinkRefAssignmentsForm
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
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(HelpLinkRefAssignmentsForm));
            this.splitContainer1 = new System.Windows.Forms.SplitContainer();
            this.splitContainer2 = new System.Windows.Forms.SplitContainer();
            this.splitContainer5 = new System.Windows.Forms.SplitContainer();
            this.pictureBoxDeleteHelpLinkRef = new System.Windows.Forms.PictureBox();
            this.linkLabelDeleteHelpLinkRef = new System.Windows.Forms.LinkLabel();
            this.labelHelpLinkRefs = new System.Windows.Forms.Label();
            this.comboBoxHelpDataHandlers = new System.Windows.Forms.ComboBox();
            this.label1 = new System.Windows.Forms.Label();
            this.splitContainerHoriz = new System.Windows.Forms.SplitContainer();
            this.extendedGridHelpLinkRefs = new Torderel.Framework.Windows.Controls.ExtendedGrid();
            this.contextMenuStripHelpLinks = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.toolStripMenuItemDeleteHelpLink = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator1 = new System.Windows.Forms.ToolStripSeparator();
            this.copySelectionToClipboardToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.copyAllToClipboardToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.propertyGridHelpLinkRef = new System.Windows.Forms.PropertyGrid();
            this.buttonClose = new System.Windows.Forms.Button();
            ((System.ComponentModel.ISupportInitialize)(this.splitContainer1)).BeginInit();
            this.splitContainer1.Panel1.SuspendLayout();
            this.splitContainer1.Panel2.SuspendLayout();
            this.splitContainer1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.splitContainer2)).BeginInit();
            this.splitContainer2.Panel1.SuspendLayout();
            this.splitContainer2.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.splitContainer5)).BeginInit();
            this.splitContainer5.Panel1.SuspendLayout();
            this.splitContainer5.Panel2.SuspendLayout();
            this.splitContainer5.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxDeleteHelpLinkRef)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.splitContainerHoriz)).BeginInit();
            this.splitContainerHoriz.Panel1.SuspendLayout();
            this.splitContainerHoriz.Panel2.SuspendLayout();
            this.splitContainerHoriz.SuspendLayout();
            this.contextMenuStripHelpLinks.SuspendLayout();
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
            this.splitContainer1.Size = new System.Drawing.Size(784, 515);
            this.splitContainer1.SplitterDistance = 472;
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
            // splitContainer2.Panel2
            // 
            this.splitContainer2.Panel2Collapsed = true;
            this.splitContainer2.Size = new System.Drawing.Size(784, 472);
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
            this.splitContainer5.Panel1.Controls.Add(this.pictureBoxDeleteHelpLinkRef);
            this.splitContainer5.Panel1.Controls.Add(this.linkLabelDeleteHelpLinkRef);
            this.splitContainer5.Panel1.Controls.Add(this.labelHelpLinkRefs);
            this.splitContainer5.Panel1.Controls.Add(this.comboBoxHelpDataHandlers);
            this.splitContainer5.Panel1.Controls.Add(this.label1);
            // 
            // splitContainer5.Panel2
            // 
            this.splitContainer5.Panel2.Controls.Add(this.splitContainerHoriz);
            this.splitContainer5.Size = new System.Drawing.Size(784, 472);
            this.splitContainer5.SplitterDistance = 31;
            this.splitContainer5.TabIndex = 1;
            // 
            // pictureBoxDeleteHelpLinkRef
            // 
            this.pictureBoxDeleteHelpLinkRef.Image = global::Torderel.Irw.Windows.Help.RuntimeDesigner.Properties.Resources.Bearbeiten_Loeschen_ALLG;
            this.pictureBoxDeleteHelpLinkRef.InitialImage = ((System.Drawing.Image)(resources.GetObject("pictureBoxDeleteHelpLinkRef.InitialImage")));
            this.pictureBoxDeleteHelpLinkRef.Location = new System.Drawing.Point(548, 7);
            this.pictureBoxDeleteHelpLinkRef.Name = "pictureBoxDeleteHelpLinkRef";
            this.pictureBoxDeleteHelpLinkRef.Size = new System.Drawing.Size(16, 16);
            this.pictureBoxDeleteHelpLinkRef.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
            this.pictureBoxDeleteHelpLinkRef.TabIndex = 18;
            this.pictureBoxDeleteHelpLinkRef.TabStop = false;
            // 
            // linkLabelDeleteHelpLinkRef
            // 
            this.linkLabelDeleteHelpLinkRef.AutoSize = true;
            this.linkLabelDeleteHelpLinkRef.LinkColor = System.Drawing.Color.Green;
            this.linkLabelDeleteHelpLinkRef.Location = new System.Drawing.Point(567, 9);
            this.linkLabelDeleteHelpLinkRef.Name = "linkLabelDeleteHelpLinkRef";
            this.linkLabelDeleteHelpLinkRef.Size = new System.Drawing.Size(0, 13);
            this.linkLabelDeleteHelpLinkRef.TabIndex = 17;
            this.linkLabelDeleteHelpLinkRef.TabStop = true;
            this.linkLabelDeleteHelpLinkRef.VisitedLinkColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(64)))), ((int)(((byte)(0)))));
            this.linkLabelDeleteHelpLinkRef.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.LinkLabelDeleteHelpLinkRefLinkClicked);
            // 
            // labelHelpLinkRefs
            // 
            this.labelHelpLinkRefs.AutoSize = true;
            this.labelHelpLinkRefs.Location = new System.Drawing.Point(277, 9);
            this.labelHelpLinkRefs.Name = "labelHelpLinkRefs";
            this.labelHelpLinkRefs.Size = new System.Drawing.Size(0, 13);
            this.labelHelpLinkRefs.TabIndex = 4;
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
            this.label1.Size = new System.Drawing.Size(0, 13);
            this.label1.TabIndex = 0;
            // 
            // splitContainerHoriz
            // 
            this.splitContainerHoriz.Dock = System.Windows.Forms.DockStyle.Fill;
            this.splitContainerHoriz.Location = new System.Drawing.Point(0, 0);
            this.splitContainerHoriz.Name = "splitContainerHoriz";
            this.splitContainerHoriz.Orientation = System.Windows.Forms.Orientation.Horizontal;
            // 
            // splitContainerHoriz.Panel1
            // 
            this.splitContainerHoriz.Panel1.Controls.Add(this.extendedGridHelpLinkRefs);
            // 
            // splitContainerHoriz.Panel2
            // 
            this.splitContainerHoriz.Panel2.Controls.Add(this.propertyGridHelpLinkRef);
            this.splitContainerHoriz.Size = new System.Drawing.Size(784, 437);
            this.splitContainerHoriz.SplitterDistance = 298;
            this.splitContainerHoriz.TabIndex = 0;
            // 
            // extendedGridHelpLinkRefs
            // 
            this.extendedGridHelpLinkRefs.ActiveCell = null;
            this.extendedGridHelpLinkRefs.ActiveRow = null;
            this.extendedGridHelpLinkRefs.AlphaNumericComparisonMode = Torderel.Framework.Windows.Controls.AlphaNumericComparisonMode.None;
            this.extendedGridHelpLinkRefs.BodyContextMenuKey = null;
            this.extendedGridHelpLinkRefs.CalcFrequency = Torderel.Framework.Windows.Controls.CalcFrequency.CalcOnCellEndEdit;
            this.extendedGridHelpLinkRefs.CommandBarHost = null;
            this.extendedGridHelpLinkRefs.ContextMenuStrip = this.contextMenuStripHelpLinks;
            this.extendedGridHelpLinkRefs.DataSourceChangedOption = Torderel.Framework.Windows.Controls.DataSourceChangedOptions.UpdateAndSort;
            this.extendedGridHelpLinkRefs.DefaultSettingsContextKey = null;
            this.extendedGridHelpLinkRefs.Dock = System.Windows.Forms.DockStyle.Fill;
            this.extendedGridHelpLinkRefs.FilterVisible = true;
            this.extendedGridHelpLinkRefs.GotoSearchStrategy = null;
            this.extendedGridHelpLinkRefs.GridSettingsChanged = true;
            this.extendedGridHelpLinkRefs.GroupByBoxVisible = true;
            this.extendedGridHelpLinkRefs.GroupByRowContextMenuKey = null;
            this.extendedGridHelpLinkRefs.HeaderContextMenuKey = null;
            this.extendedGridHelpLinkRefs.HeadersStyle = Torderel.Framework.Windows.Controls.GridHeadersStyle.Caption;
            this.extendedGridHelpLinkRefs.InputDataPrompt = "Bitte geben Sie ein Filterkriterium ein.";
            this.extendedGridHelpLinkRefs.Key = null;
            this.extendedGridHelpLinkRefs.Location = new System.Drawing.Point(0, 0);
            this.extendedGridHelpLinkRefs.MenuStyle = Torderel.Framework.Windows.Controls.MenuStyle.NativeMenu;
            this.extendedGridHelpLinkRefs.MouseHoverEffectRows = true;
            this.extendedGridHelpLinkRefs.MultiSelect = true;
            this.extendedGridHelpLinkRefs.Name = "extendedGridHelpLinkRefs";
            this.extendedGridHelpLinkRefs.NoDataPrompt = "Keine Daten vorhanden";
            this.extendedGridHelpLinkRefs.OwnerWorkItem = null;
            this.extendedGridHelpLinkRefs.PrintTorderelIcon = false;
            this.extendedGridHelpLinkRefs.PrintFooter = false;
            this.extendedGridHelpLinkRefs.PrintHeader = false;
            this.extendedGridHelpLinkRefs.PrintOrientationLandscape = false;
            this.extendedGridHelpLinkRefs.ResetColumnCaption = true;
            this.extendedGridHelpLinkRefs.SelectedValue = null;
            this.extendedGridHelpLinkRefs.SimpleSearchProvider = null;
            this.extendedGridHelpLinkRefs.SingleBand = true;
            this.extendedGridHelpLinkRefs.Size = new System.Drawing.Size(784, 298);
            this.extendedGridHelpLinkRefs.TabIndex = 8;
            this.extendedGridHelpLinkRefs.UseCalcManager = false;
            this.extendedGridHelpLinkRefs.UseDefaultColors = true;
            this.extendedGridHelpLinkRefs.ValueMember = null;
            this.extendedGridHelpLinkRefs.SelectionChanged += new System.EventHandler<Torderel.Framework.Windows.Controls.SelectionChangedEventArgs>(this.ExtendedGridHelpLinkRefsSelectionChanged);
            // 
            // contextMenuStripHelpLinks
            // 
            this.contextMenuStripHelpLinks.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.toolStripMenuItemDeleteHelpLink,
            this.toolStripSeparator1,
            this.copySelectionToClipboardToolStripMenuItem,
            this.copyAllToClipboardToolStripMenuItem});
            this.contextMenuStripHelpLinks.Name = "contextMenuStripHelpLinks";
            this.contextMenuStripHelpLinks.Size = new System.Drawing.Size(68, 76);
            // 
            // toolStripMenuItemDeleteHelpLink
            // 
            this.toolStripMenuItemDeleteHelpLink.Image = global::Torderel.Irw.Windows.Help.RuntimeDesigner.Properties.Resources.Bearbeiten_Loeschen_ALLG;
            this.toolStripMenuItemDeleteHelpLink.Name = "toolStripMenuItemDeleteHelpLink";
            this.toolStripMenuItemDeleteHelpLink.Size = new System.Drawing.Size(67, 22);
            this.toolStripMenuItemDeleteHelpLink.Click += new System.EventHandler(this.ToolStripMenuItemDeleteHelpLinkRefClick);
            // 
            // toolStripSeparator1
            // 
            this.toolStripSeparator1.Name = "toolStripSeparator1";
            this.toolStripSeparator1.Size = new System.Drawing.Size(64, 6);
            // 
            // copySelectionToClipboardToolStripMenuItem
            // 
            this.copySelectionToClipboardToolStripMenuItem.Image = global::Torderel.Irw.Windows.Help.RuntimeDesigner.Properties.Resources.FI_Kopieren_16x16;
            this.copySelectionToClipboardToolStripMenuItem.Name = "copySelectionToClipboardToolStripMenuItem";
            this.copySelectionToClipboardToolStripMenuItem.Size = new System.Drawing.Size(67, 22);
            this.copySelectionToClipboardToolStripMenuItem.Click += new System.EventHandler(this.CopySelectionToClipboardToolStripMenuItemClick);
            // 
            // copyAllToClipboardToolStripMenuItem
            // 
            this.copyAllToClipboardToolStripMenuItem.Image = global::Torderel.Irw.Windows.Help.RuntimeDesigner.Properties.Resources.FI_Kopieren_Weitergeben_16x16;
            this.copyAllToClipboardToolStripMenuItem.Name = "copyAllToClipboardToolStripMenuItem";
            this.copyAllToClipboardToolStripMenuItem.Size = new System.Drawing.Size(67, 22);
            this.copyAllToClipboardToolStripMenuItem.Click += new System.EventHandler(this.CopyAllToClipboardToolStripMenuItemClick);
            // 
            // propertyGridHelpLinkRef
            // 
            this.propertyGridHelpLinkRef.Dock = System.Windows.Forms.DockStyle.Fill;
            this.propertyGridHelpLinkRef.HelpVisible = false;
            this.propertyGridHelpLinkRef.LineColor = System.Drawing.Color.FromArgb(((int)(((byte)(165)))), ((int)(((byte)(200)))), ((int)(((byte)(130)))));
            this.propertyGridHelpLinkRef.Location = new System.Drawing.Point(0, 0);
            this.propertyGridHelpLinkRef.Name = "propertyGridHelpLinkRef";
            this.propertyGridHelpLinkRef.PropertySort = System.Windows.Forms.PropertySort.Alphabetical;
            this.propertyGridHelpLinkRef.Size = new System.Drawing.Size(784, 135);
            this.propertyGridHelpLinkRef.TabIndex = 6;
            this.propertyGridHelpLinkRef.ToolbarVisible = false;
            this.propertyGridHelpLinkRef.PropertyValueChanged += new System.Windows.Forms.PropertyValueChangedEventHandler(this.PropertyGridHelpLinkRefPropertyValueChanged);
            this.propertyGridHelpLinkRef.SelectedGridItemChanged += new System.Windows.Forms.SelectedGridItemChangedEventHandler(this.PropertyGridHelpLinkRefSelectedGridItemChanged);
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
            // HelpLinkRefAssignmentsForm
            // 
            this.AcceptButton = this.buttonClose;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.White;
            this.ClientSize = new System.Drawing.Size(784, 515);
            this.Controls.Add(this.splitContainer1);
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MinimumSize = new System.Drawing.Size(800, 550);
            this.Name = "HelpLinkRefAssignmentsForm";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.FormClosed += new System.Windows.Forms.FormClosedEventHandler(this.HelpLinkRefsAssignmentFormFormClosed);
            this.Load += new System.EventHandler(this.HelpLinkRefAssignmentFormLoad);
            this.splitContainer1.Panel1.ResumeLayout(false);
            this.splitContainer1.Panel2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.splitContainer1)).EndInit();
            this.splitContainer1.ResumeLayout(false);
            this.splitContainer2.Panel1.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.splitContainer2)).EndInit();
            this.splitContainer2.ResumeLayout(false);
            this.splitContainer5.Panel1.ResumeLayout(false);
            this.splitContainer5.Panel1.PerformLayout();
            this.splitContainer5.Panel2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.splitContainer5)).EndInit();
            this.splitContainer5.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxDeleteHelpLinkRef)).EndInit();
            this.splitContainerHoriz.Panel1.ResumeLayout(false);
            this.splitContainerHoriz.Panel2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.splitContainerHoriz)).EndInit();
            this.splitContainerHoriz.ResumeLayout(false);
            this.contextMenuStripHelpLinks.ResumeLayout(false);
            this.ResumeLayout(false);
        }

        #endregion

        private System.Windows.Forms.SplitContainer splitContainer1;
        private System.Windows.Forms.Button buttonClose;
        private System.Windows.Forms.SplitContainer splitContainer2;
        private System.Windows.Forms.SplitContainer splitContainer5;
        private System.Windows.Forms.ComboBox comboBoxHelpDataHandlers;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.SplitContainer splitContainerHoriz;
        private Torderel.Framework.Windows.Controls.ExtendedGrid extendedGridHelpLinkRefs;
        private System.Windows.Forms.PropertyGrid propertyGridHelpLinkRef;
        private System.Windows.Forms.ContextMenuStrip contextMenuStripHelpLinks;
        private System.Windows.Forms.Label labelHelpLinkRefs;
        private System.Windows.Forms.PictureBox pictureBoxDeleteHelpLinkRef;
        private System.Windows.Forms.LinkLabel linkLabelDeleteHelpLinkRef;
        private System.Windows.Forms.ToolStripMenuItem toolStripMenuItemDeleteHelpLink;
        private System.Windows.Forms.ToolStripMenuItem copySelectionToClipboardToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem copyAllToClipboardToolStripMenuItem;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator1;
    }
}
