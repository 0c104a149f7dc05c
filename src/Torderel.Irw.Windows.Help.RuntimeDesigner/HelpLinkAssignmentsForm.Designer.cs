namespace Torderel.Irw.Windows.Help.RuntimeDesigner
{
    internal partial class HelpLinkAssignmentsForm
    {
        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.SplitContainer splitContainer1;
        private System.Windows.Forms.Button buttonClose;
        private System.Windows.Forms.SplitContainer splitContainer2;
        private System.Windows.Forms.SplitContainer splitContainer5;
        private System.Windows.Forms.ComboBox comboBoxHelpDataHandlers;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.SplitContainer splitContainerHoriz;
        private Torderel.Framework.Windows.Controls.ExtendedGrid extendedGridHelpLinks;
        private System.Windows.Forms.PropertyGrid propertyGridHelpLink;
        private System.Windows.Forms.ContextMenuStrip contextMenuStripHelpLinks;
        private System.Windows.Forms.Label labelHelpLinks;
        private System.Windows.Forms.PictureBox pictureBoxDeleteHelpLink;
        private System.Windows.Forms.LinkLabel linkLabelDeleteHelpLink;
        private System.Windows.Forms.ToolStripMenuItem toolStripMenuItemDeleteHelpLink;
        private System.Windows.Forms.PictureBox pictureBoxBrowse;
        private System.Windows.Forms.LinkLabel linkLabelBrowse;
        private System.Windows.Forms.LinkLabel linkLabelTestHelpLink;
        private System.Windows.Forms.PictureBox pictureBoxTestHelpLink;
        private System.Windows.Forms.ToolStripMenuItem testToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem copySelectionToClipboardToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem copyAllToClipboardToolStripMenuItem;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator2;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator1;

        protected override void Dispose(bool disposing)
        {
            if (disposing && this.components != null)
            {
                this.components.Dispose();
            }

            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(HelpLinkAssignmentsForm));
            this.splitContainer1 = new System.Windows.Forms.SplitContainer();
            this.splitContainer2 = new System.Windows.Forms.SplitContainer();
            this.splitContainer5 = new System.Windows.Forms.SplitContainer();
            this.pictureBoxTestHelpLink = new System.Windows.Forms.PictureBox();
            this.linkLabelTestHelpLink = new System.Windows.Forms.LinkLabel();
            this.pictureBoxBrowse = new System.Windows.Forms.PictureBox();
            this.linkLabelBrowse = new System.Windows.Forms.LinkLabel();
            this.pictureBoxDeleteHelpLink = new System.Windows.Forms.PictureBox();
            this.linkLabelDeleteHelpLink = new System.Windows.Forms.LinkLabel();
            this.labelHelpLinks = new System.Windows.Forms.Label();
            this.comboBoxHelpDataHandlers = new System.Windows.Forms.ComboBox();
            this.label1 = new System.Windows.Forms.Label();
            this.splitContainerHoriz = new System.Windows.Forms.SplitContainer();
            this.extendedGridHelpLinks = new Torderel.Framework.Windows.Controls.ExtendedGrid();
            this.contextMenuStripHelpLinks = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.testToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItemDeleteHelpLink = new System.Windows.Forms.ToolStripMenuItem();
            this.copySelectionToClipboardToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.copyAllToClipboardToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.propertyGridHelpLink = new System.Windows.Forms.PropertyGrid();
            this.buttonClose = new System.Windows.Forms.Button();
            this.toolStripSeparator1 = new System.Windows.Forms.ToolStripSeparator();
            this.toolStripSeparator2 = new System.Windows.Forms.ToolStripSeparator();
            ((System.ComponentModel.ISupportInitialize)this.splitContainer1).BeginInit();
            this.splitContainer1.Panel1.SuspendLayout();
            this.splitContainer1.Panel2.SuspendLayout();
            this.splitContainer1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)this.splitContainer2).BeginInit();
            this.splitContainer2.Panel1.SuspendLayout();
            this.splitContainer2.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)this.splitContainer5).BeginInit();
            this.splitContainer5.Panel1.SuspendLayout();
            this.splitContainer5.Panel2.SuspendLayout();
            this.splitContainer5.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)this.pictureBoxTestHelpLink).BeginInit();
            ((System.ComponentModel.ISupportInitialize)this.pictureBoxBrowse).BeginInit();
            ((System.ComponentModel.ISupportInitialize)this.pictureBoxDeleteHelpLink).BeginInit();
            ((System.ComponentModel.ISupportInitialize)this.splitContainerHoriz).BeginInit();
            this.splitContainerHoriz.Panel1.SuspendLayout();
            this.splitContainerHoriz.Panel2.SuspendLayout();
            this.splitContainerHoriz.SuspendLayout();
            this.contextMenuStripHelpLinks.SuspendLayout();
            this.SuspendLayout();

            // splitContainer1
            this.splitContainer1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.splitContainer1.FixedPanel = System.Windows.Forms.FixedPanel.Panel2;
            this.splitContainer1.IsSplitterFixed = true;
            this.splitContainer1.Location = new System.Drawing.Point(0, 0);
            this.splitContainer1.Name = "splitContainer1";
            this.splitContainer1.Orientation = System.Windows.Forms.Orientation.Horizontal;
            this.splitContainer1.Panel1.Controls.Add(this.splitContainer2);
            this.splitContainer1.Panel2.Controls.Add(this.buttonClose);
            this.splitContainer1.Size = new System.Drawing.Size(784, 515);
            this.splitContainer1.SplitterDistance = 472;
            this.splitContainer1.TabIndex = 0;

            // splitContainer2
            this.splitContainer2.Dock = System.Windows.Forms.DockStyle.Fill;
            this.splitContainer2.Location = new System.Drawing.Point(0, 0);
            this.splitContainer2.Name = "splitContainer2";
            this.splitContainer2.Orientation = System.Windows.Forms.Orientation.Horizontal;
            this.splitContainer2.Panel1.Controls.Add(this.splitContainer5);
            this.splitContainer2.Panel2Collapsed = true;
            this.splitContainer2.Size = new System.Drawing.Size(784, 472);
            this.splitContainer2.SplitterDistance = 321;
            this.splitContainer2.TabIndex = 0;

            // splitContainer5
            this.splitContainer5.Dock = System.Windows.Forms.DockStyle.Fill;
            this.splitContainer5.FixedPanel = System.Windows.Forms.FixedPanel.Panel1;
            this.splitContainer5.IsSplitterFixed = true;
            this.splitContainer5.Location = new System.Drawing.Point(0, 0);
            this.splitContainer5.Name = "splitContainer5";
            this.splitContainer5.Orientation = System.Windows.Forms.Orientation.Horizontal;
            this.splitContainer5.Panel1.BackColor = System.Drawing.Color.FromArgb(216, 231, 190);
            this.splitContainer5.Panel1.Controls.Add(this.pictureBoxTestHelpLink);
            this.splitContainer5.Panel1.Controls.Add(this.linkLabelTestHelpLink);
            this.splitContainer5.Panel1.Controls.Add(this.pictureBoxBrowse);
            this.splitContainer5.Panel1.Controls.Add(this.linkLabelBrowse);
            this.splitContainer5.Panel1.Controls.Add(this.pictureBoxDeleteHelpLink);
            this.splitContainer5.Panel1.Controls.Add(this.linkLabelDeleteHelpLink);
            this.splitContainer5.Panel1.Controls.Add(this.labelHelpLinks);
            this.splitContainer5.Panel1.Controls.Add(this.comboBoxHelpDataHandlers);
            this.splitContainer5.Panel1.Controls.Add(this.label1);
            this.splitContainer5.Panel2.Controls.Add(this.splitContainerHoriz);
            this.splitContainer5.Size = new System.Drawing.Size(784, 472);
            this.splitContainer5.SplitterDistance = 31;
            this.splitContainer5.TabIndex = 1;

            // pictureBoxTestHelpLink
            this.pictureBoxTestHelpLink.Image = (System.Drawing.Image)resources.GetObject("pictureBoxTestHelpLink.Image");
            this.pictureBoxTestHelpLink.InitialImage = Torderel.Irw.Windows.Help.RuntimeDesigner.Properties.Resources.Suche_Suchen_KR;
            this.pictureBoxTestHelpLink.Location = new System.Drawing.Point(470, 7);
            this.pictureBoxTestHelpLink.Name = "pictureBoxTestHelpLink";
            this.pictureBoxTestHelpLink.Size = new System.Drawing.Size(16, 16);
            this.pictureBoxTestHelpLink.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
            this.pictureBoxTestHelpLink.TabIndex = 21;
            this.pictureBoxTestHelpLink.TabStop = false;

            // linkLabelTestHelpLink
            this.linkLabelTestHelpLink.AutoSize = true;
            this.linkLabelTestHelpLink.LinkColor = System.Drawing.Color.Green;
            this.linkLabelTestHelpLink.Location = new System.Drawing.Point(493, 9);
            this.linkLabelTestHelpLink.Name = "linkLabelTestHelpLink";
            this.linkLabelTestHelpLink.Size = new System.Drawing.Size(0, 13);
            this.linkLabelTestHelpLink.TabIndex = 18;
            this.linkLabelTestHelpLink.VisitedLinkColor = System.Drawing.Color.FromArgb(0, 64, 0);
            this.linkLabelTestHelpLink.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.LinkLabelTestHelpLinkLinkClicked);

            // pictureBoxBrowse
            this.pictureBoxBrowse.Image = Torderel.Irw.Windows.Help.RuntimeDesigner.Properties.Resources.Suche_Suchen_KR;
            this.pictureBoxBrowse.InitialImage = Torderel.Irw.Windows.Help.RuntimeDesigner.Properties.Resources.Suche_Suchen_KR;
            this.pictureBoxBrowse.Location = new System.Drawing.Point(665, 7);
            this.pictureBoxBrowse.Name = "pictureBoxBrowse";
            this.pictureBoxBrowse.Size = new System.Drawing.Size(16, 16);
            this.pictureBoxBrowse.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
            this.pictureBoxBrowse.TabIndex = 20;
            this.pictureBoxBrowse.TabStop = false;

            // linkLabelBrowse
            this.linkLabelBrowse.AutoSize = true;
            this.linkLabelBrowse.LinkColor = System.Drawing.Color.Green;
            this.linkLabelBrowse.Location = new System.Drawing.Point(681, 10);
            this.linkLabelBrowse.Name = "linkLabelBrowse";
            this.linkLabelBrowse.Size = new System.Drawing.Size(0, 13);
            this.linkLabelBrowse.TabIndex = 19;
            this.linkLabelBrowse.TabStop = true;
            this.linkLabelBrowse.VisitedLinkColor = System.Drawing.Color.FromArgb(0, 64, 0);
            this.linkLabelBrowse.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.LinkLabelBrowseLinkClicked);

            // pictureBoxDeleteHelpLink
            this.pictureBoxDeleteHelpLink.Image = Torderel.Irw.Windows.Help.RuntimeDesigner.Properties.Resources.Bearbeiten_Loeschen_ALLG;
            this.pictureBoxDeleteHelpLink.InitialImage = (System.Drawing.Image)resources.GetObject("pictureBoxDeleteHelpLink.InitialImage");
            this.pictureBoxDeleteHelpLink.Location = new System.Drawing.Point(548, 7);
            this.pictureBoxDeleteHelpLink.Name = "pictureBoxDeleteHelpLink";
            this.pictureBoxDeleteHelpLink.Size = new System.Drawing.Size(16, 16);
            this.pictureBoxDeleteHelpLink.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
            this.pictureBoxDeleteHelpLink.TabIndex = 18;
            this.pictureBoxDeleteHelpLink.TabStop = false;

            // linkLabelDeleteHelpLink
            this.linkLabelDeleteHelpLink.AutoSize = true;
            this.linkLabelDeleteHelpLink.LinkColor = System.Drawing.Color.Green;
            this.linkLabelDeleteHelpLink.Location = new System.Drawing.Point(567, 9);
            this.linkLabelDeleteHelpLink.Name = "linkLabelDeleteHelpLink";
            this.linkLabelDeleteHelpLink.Size = new System.Drawing.Size(0, 13);
            this.linkLabelDeleteHelpLink.TabIndex = 17;
            this.linkLabelDeleteHelpLink.TabStop = true;
            this.linkLabelDeleteHelpLink.VisitedLinkColor = System.Drawing.Color.FromArgb(0, 64, 0);
            this.linkLabelDeleteHelpLink.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.LinkLabelDeleteHelpLinkLinkClicked);

            // labelHelpLinks
            this.labelHelpLinks.AutoSize = true;
            this.labelHelpLinks.Location = new System.Drawing.Point(277, 9);
            this.labelHelpLinks.Name = "labelHelpLinks";
            this.labelHelpLinks.Size = new System.Drawing.Size(0, 13);
            this.labelHelpLinks.TabIndex = 4;

            // comboBoxHelpDataHandlers
            this.comboBoxHelpDataHandlers.BackColor = System.Drawing.Color.FromArgb(216, 231, 190);
            this.comboBoxHelpDataHandlers.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBoxHelpDataHandlers.FormattingEnabled = true;
            this.comboBoxHelpDataHandlers.Location = new System.Drawing.Point(107, 5);
            this.comboBoxHelpDataHandlers.Name = "comboBoxHelpDataHandlers";
            this.comboBoxHelpDataHandlers.Size = new System.Drawing.Size(164, 21);
            this.comboBoxHelpDataHandlers.TabIndex = 3;
            this.comboBoxHelpDataHandlers.SelectedIndexChanged += new System.EventHandler(this.ComboBoxHelpDataHandlersSelectedIndexChanged);

            // label1
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(8, 9);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(0, 13);
            this.label1.TabIndex = 0;

            // splitContainerHoriz
            this.splitContainerHoriz.Dock = System.Windows.Forms.DockStyle.Fill;
            this.splitContainerHoriz.Location = new System.Drawing.Point(0, 0);
            this.splitContainerHoriz.Name = "splitContainerHoriz";
            this.splitContainerHoriz.Orientation = System.Windows.Forms.Orientation.Horizontal;
            this.splitContainerHoriz.Panel1.Controls.Add(this.extendedGridHelpLinks);
            this.splitContainerHoriz.Panel2.Controls.Add(this.propertyGridHelpLink);
            this.splitContainerHoriz.Size = new System.Drawing.Size(784, 437);
            this.splitContainerHoriz.SplitterDistance = 298;
            this.splitContainerHoriz.TabIndex = 0;

            // extendedGridHelpLinks
            this.extendedGridHelpLinks.ActiveCell = null;
            this.extendedGridHelpLinks.ActiveRow = null;
            this.extendedGridHelpLinks.AlphaNumericComparisonMode = Torderel.Framework.Windows.Controls.AlphaNumericComparisonMode.Default;
            this.extendedGridHelpLinks.BodyContextMenuKey = null;
            this.extendedGridHelpLinks.CalcFrequency = Torderel.Framework.Windows.Controls.CalcFrequency.Asynchronous;
            this.extendedGridHelpLinks.CommandBarHost = null;
            this.extendedGridHelpLinks.ContextMenuStrip = this.contextMenuStripHelpLinks;
            this.extendedGridHelpLinks.DataSourceChangedOption = Torderel.Framework.Windows.Controls.DataSourceChangedOptions.KeepLayout;
            this.extendedGridHelpLinks.DefaultSettingsContextKey = null;
            this.extendedGridHelpLinks.Dock = System.Windows.Forms.DockStyle.Fill;
            this.extendedGridHelpLinks.FilterVisible = true;
            this.extendedGridHelpLinks.GotoSearchStrategy = null;
            this.extendedGridHelpLinks.GridSettingsChanged = true;
            this.extendedGridHelpLinks.GroupByBoxVisible = true;
            this.extendedGridHelpLinks.GroupByRowContextMenuKey = null;
            this.extendedGridHelpLinks.HeaderContextMenuKey = null;
            this.extendedGridHelpLinks.HeadersStyle = Torderel.Framework.Windows.Controls.GridHeadersStyle.Standard;
            this.extendedGridHelpLinks.InputDataPrompt = "Bitte geben Sie ein Filterkriterium ein.";
            this.extendedGridHelpLinks.Key = null;
            this.extendedGridHelpLinks.Location = new System.Drawing.Point(0, 0);
            this.extendedGridHelpLinks.MenuStyle = Torderel.Framework.Windows.Controls.MenuStyle.Default;
            this.extendedGridHelpLinks.MouseHoverEffectRows = true;
            this.extendedGridHelpLinks.MultiSelect = true;
            this.extendedGridHelpLinks.Name = "extendedGridHelpLinks";
            this.extendedGridHelpLinks.NoDataPrompt = "Keine Daten vorhanden";
            this.extendedGridHelpLinks.OwnerWorkItem = null;
            this.extendedGridHelpLinks.PrintTorderelIcon = false;
            this.extendedGridHelpLinks.PrintFooter = false;
            this.extendedGridHelpLinks.PrintHeader = false;
            this.extendedGridHelpLinks.PrintOrientationLandscape = false;
            this.extendedGridHelpLinks.ResetColumnCaption = true;
            this.extendedGridHelpLinks.SelectedValue = null;
            this.extendedGridHelpLinks.SimpleSearchProvider = null;
            this.extendedGridHelpLinks.SingleBand = true;
            this.extendedGridHelpLinks.Size = new System.Drawing.Size(784, 298);
            this.extendedGridHelpLinks.TabIndex = 8;
            this.extendedGridHelpLinks.UseCalcManager = false;
            this.extendedGridHelpLinks.UseDefaultColors = true;
            this.extendedGridHelpLinks.ValueMember = null;
            this.extendedGridHelpLinks.SelectionChanged += new System.EventHandler<Torderel.Framework.Windows.Controls.SelectionChangedEventArgs>(this.ExtendedGridHelpLinksSelectionChanged);

            // contextMenuStripHelpLinks
            this.contextMenuStripHelpLinks.Items.AddRange(new System.Windows.Forms.ToolStripItem[]
            {
                this.testToolStripMenuItem,
                this.toolStripSeparator2,
                this.toolStripMenuItemDeleteHelpLink,
                this.toolStripSeparator1,
                this.copySelectionToClipboardToolStripMenuItem,
                this.copyAllToClipboardToolStripMenuItem
            });
            this.contextMenuStripHelpLinks.Name = "contextMenuStripHelpLinks";
            this.contextMenuStripHelpLinks.Size = new System.Drawing.Size(68, 104);

            // testToolStripMenuItem
            this.testToolStripMenuItem.Image = Torderel.Irw.Windows.Help.RuntimeDesigner.Properties.Resources.Torderel_Irw_SystemComponents_StandardUI_Wizard_Next;
            this.testToolStripMenuItem.Name = "testToolStripMenuItem";
            this.testToolStripMenuItem.Size = new System.Drawing.Size(67, 22);
            this.testToolStripMenuItem.Click += new System.EventHandler(this.TestToolStripMenuItemClick);

            // toolStripMenuItemDeleteHelpLink
            this.toolStripMenuItemDeleteHelpLink.Image = Torderel.Irw.Windows.Help.RuntimeDesigner.Properties.Resources.Bearbeiten_Loeschen_ALLG;
            this.toolStripMenuItemDeleteHelpLink.Name = "toolStripMenuItemDeleteHelpLink";
            this.toolStripMenuItemDeleteHelpLink.Size = new System.Drawing.Size(67, 22);
            this.toolStripMenuItemDeleteHelpLink.Click += new System.EventHandler(this.ToolStripMenuItemDeleteHelpLinkClick);

            // copySelectionToClipboardToolStripMenuItem
            this.copySelectionToClipboardToolStripMenuItem.Image = Torderel.Irw.Windows.Help.RuntimeDesigner.Properties.Resources.FI_Kopieren_16x16;
            this.copySelectionToClipboardToolStripMenuItem.Name = "copySelectionToClipboardToolStripMenuItem";
            this.copySelectionToClipboardToolStripMenuItem.Size = new System.Drawing.Size(67, 22);
            this.copySelectionToClipboardToolStripMenuItem.Click += new System.EventHandler(this.CopySelectionToClipboardToolStripMenuItemClick);

            // copyAllToClipboardToolStripMenuItem
            this.copyAllToClipboardToolStripMenuItem.Image = Torderel.Irw.Windows.Help.RuntimeDesigner.Properties.Resources.FI_Kopieren_Weitergeben_16x16;
            this.copyAllToClipboardToolStripMenuItem.Name = "copyAllToClipboardToolStripMenuItem";
            this.copyAllToClipboardToolStripMenuItem.Size = new System.Drawing.Size(67, 22);
            this.copyAllToClipboardToolStripMenuItem.Click += new System.EventHandler(this.CopyAllToClipboardToolStripMenuItemClick);

            // propertyGridHelpLink
            this.propertyGridHelpLink.Dock = System.Windows.Forms.DockStyle.Fill;
            this.propertyGridHelpLink.HelpVisible = false;
            this.propertyGridHelpLink.LineColor = System.Drawing.Color.FromArgb(165, 200, 130);
            this.propertyGridHelpLink.Location = new System.Drawing.Point(0, 0);
            this.propertyGridHelpLink.Name = "propertyGridHelpLink";
            this.propertyGridHelpLink.PropertySort = System.Windows.Forms.PropertySort.Alphabetical;
            this.propertyGridHelpLink.Size = new System.Drawing.Size(784, 135);
            this.propertyGridHelpLink.TabIndex = 6;
            this.propertyGridHelpLink.ToolbarVisible = false;
            this.propertyGridHelpLink.PropertyValueChanged += new System.Windows.Forms.PropertyValueChangedEventHandler(this.PropertyGridHelpLinkPropertyValueChanged);
            this.propertyGridHelpLink.SelectedGridItemChanged += new System.Windows.Forms.SelectedGridItemChangedEventHandler(this.PropertyGridHelpLinkSelectedGridItemChanged);

            // buttonClose
            this.buttonClose.BackColor = System.Drawing.SystemColors.Control;
            this.buttonClose.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.buttonClose.Location = new System.Drawing.Point(11, 8);
            this.buttonClose.Name = "buttonClose";
            this.buttonClose.Size = new System.Drawing.Size(75, 23);
            this.buttonClose.TabIndex = 5;
            this.buttonClose.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageBeforeText;
            this.buttonClose.UseVisualStyleBackColor = false;
            this.buttonClose.Click += new System.EventHandler(this.ButtonCloseClick);

            // toolStripSeparator1
            this.toolStripSeparator1.Name = "toolStripSeparator1";
            this.toolStripSeparator1.Size = new System.Drawing.Size(64, 6);

            // toolStripSeparator2
            this.toolStripSeparator2.Name = "toolStripSeparator2";
            this.toolStripSeparator2.Size = new System.Drawing.Size(64, 6);

            // HelpLinkAssignmentsForm
            this.AcceptButton = this.buttonClose;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.White;
            this.ClientSize = new System.Drawing.Size(784, 515);
            this.Controls.Add(this.splitContainer1);
            this.Icon = (System.Drawing.Icon)resources.GetObject("$this.Icon");
            this.MinimumSize = new System.Drawing.Size(800, 550);
            this.Name = "HelpLinkAssignmentsForm";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.FormClosed += new System.Windows.Forms.FormClosedEventHandler(this.HelpLinksWithoutRefFormFormClosed);
            this.Load += new System.EventHandler(this.HelpLinksWithoutRefFormLoad);
            this.splitContainer1.Panel1.ResumeLayout(false);
            this.splitContainer1.Panel2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)this.splitContainer1).EndInit();
            this.splitContainer1.ResumeLayout(false);
            this.splitContainer2.Panel1.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)this.splitContainer2).EndInit();
            this.splitContainer2.ResumeLayout(false);
            this.splitContainer5.Panel1.ResumeLayout(false);
            this.splitContainer5.Panel1.PerformLayout();
            this.splitContainer5.Panel2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)this.splitContainer5).EndInit();
            this.splitContainer5.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)this.pictureBoxTestHelpLink).EndInit();
            ((System.ComponentModel.ISupportInitialize)this.pictureBoxBrowse).EndInit();
            ((System.ComponentModel.ISupportInitialize)this.pictureBoxDeleteHelpLink).EndInit();
            this.splitContainerHoriz.Panel1.ResumeLayout(false);
            this.splitContainerHoriz.Panel2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)this.splitContainerHoriz).EndInit();
            this.splitContainerHoriz.ResumeLayout(false);
            this.contextMenuStripHelpLinks.ResumeLayout(false);
            this.ResumeLayout(false);
        }
    }
}
