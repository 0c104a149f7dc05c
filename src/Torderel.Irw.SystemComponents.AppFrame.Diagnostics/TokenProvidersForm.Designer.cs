namespace Torderel.Irw.SystemComponents.AppFrame.Diagnostics
{
  internal partial class TokenProvidersForm
  {
    /// <summary>
    /// Required designer variable.
    /// </summary>
    private System.ComponentModel.IContainer components;

    private System.Windows.Forms.SplitContainer splitContainer1;
    private System.Windows.Forms.SplitContainer splitContainer2;
    private System.Windows.Forms.Button buttonClose;
    private System.Windows.Forms.Label labelWelcome;
    private System.Windows.Forms.ContextMenuStrip contextMenuStripPropertyGrid;
    private System.Windows.Forms.ToolStripMenuItem viewPropertyToolStripMenuItem;
    private System.Windows.Forms.Button buttonMakeAllPropertiesBrowsable;
    private System.Windows.Forms.SplitContainer splitContainer4;
    private System.Windows.Forms.SplitContainer splitContainer3;
    private Torderel.Framework.Windows.Controls.ExtendedGrid extendedGridTokenProvides;
    private Torderel.Framework.Windows.Controls.ExtendedGrid extendedGridTokens;
    private System.Windows.Forms.PropertyGrid propertyGrid;
    private System.Windows.Forms.LinkLabel linkLabelResolveToken;
    private System.Windows.Forms.ContextMenuStrip contextMenuStripToken;
    private System.Windows.Forms.ToolStripMenuItem toolStripMenuItemResolveToken;

    /// <summary>
    /// Clean up any resources being used.
    /// </summary>
    /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
    protected override void Dispose(bool disposing)
    {
      if (disposing && this.components != null)
      {
        this.components.Dispose();
      }

      base.Dispose(disposing);
    }

    /// <summary>
    /// Required method for Designer support.
    /// </summary>
    private void InitializeComponent()
    {
      this.components = new System.ComponentModel.Container();
      System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(TokenProvidersForm));
      this.splitContainer1 = new System.Windows.Forms.SplitContainer();
      this.linkLabelResolveToken = new System.Windows.Forms.LinkLabel();
      this.labelWelcome = new System.Windows.Forms.Label();
      this.splitContainer2 = new System.Windows.Forms.SplitContainer();
      this.splitContainer4 = new System.Windows.Forms.SplitContainer();
      this.splitContainer3 = new System.Windows.Forms.SplitContainer();
      this.extendedGridTokenProvides = new Torderel.Framework.Windows.Controls.ExtendedGrid();
      this.extendedGridTokens = new Torderel.Framework.Windows.Controls.ExtendedGrid();
      this.propertyGrid = new System.Windows.Forms.PropertyGrid();
      this.contextMenuStripPropertyGrid = new System.Windows.Forms.ContextMenuStrip(this.components);
      this.viewPropertyToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
      this.buttonMakeAllPropertiesBrowsable = new System.Windows.Forms.Button();
      this.buttonClose = new System.Windows.Forms.Button();
      this.contextMenuStripToken = new System.Windows.Forms.ContextMenuStrip(this.components);
      this.toolStripMenuItemResolveToken = new System.Windows.Forms.ToolStripMenuItem();
      this.splitContainer1.Panel1.SuspendLayout();
      this.splitContainer1.Panel2.SuspendLayout();
      this.splitContainer1.SuspendLayout();
      this.splitContainer2.Panel1.SuspendLayout();
      this.splitContainer2.Panel2.SuspendLayout();
      this.splitContainer2.SuspendLayout();
      this.splitContainer4.Panel1.SuspendLayout();
      this.splitContainer4.Panel2.SuspendLayout();
      this.splitContainer4.SuspendLayout();
      this.splitContainer3.Panel1.SuspendLayout();
      this.splitContainer3.Panel2.SuspendLayout();
      this.splitContainer3.SuspendLayout();
      this.contextMenuStripPropertyGrid.SuspendLayout();
      this.contextMenuStripToken.SuspendLayout();
      this.SuspendLayout();
      // 
      // splitContainer1
      // 
      this.splitContainer1.Dock = System.Windows.Forms.DockStyle.Fill;
      this.splitContainer1.FixedPanel = System.Windows.Forms.FixedPanel.Panel1;
      this.splitContainer1.IsSplitterFixed = true;
      this.splitContainer1.Location = new System.Drawing.Point(0, 0);
      this.splitContainer1.Name = "splitContainer1";
      this.splitContainer1.Orientation = System.Windows.Forms.Orientation.Horizontal;
      this.splitContainer1.Panel1.Controls.Add(this.linkLabelResolveToken);
      this.splitContainer1.Panel1.Controls.Add(this.labelWelcome);
      this.splitContainer1.Panel2.Controls.Add(this.splitContainer2);
      this.splitContainer1.Size = new System.Drawing.Size(792, 453);
      this.splitContainer1.SplitterDistance = 35;
      this.splitContainer1.TabIndex = 0;
      // 
      // linkLabelResolveToken
      // 
      this.linkLabelResolveToken.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
      this.linkLabelResolveToken.AutoSize = true;
      this.linkLabelResolveToken.Location = new System.Drawing.Point(679, 12);
      this.linkLabelResolveToken.Name = "linkLabelResolveToken";
      this.linkLabelResolveToken.Size = new System.Drawing.Size(101, 13);
      this.linkLabelResolveToken.TabIndex = 1;
      this.linkLabelResolveToken.TabStop = true;
      this.linkLabelResolveToken.Text = "Try to resolve token";
      this.linkLabelResolveToken.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.LinkLabelResolveTokenLinkClicked);
      // 
      // labelWelcome
      // 
      this.labelWelcome.AutoSize = true;
      this.labelWelcome.Location = new System.Drawing.Point(12, 12);
      this.labelWelcome.Name = "labelWelcome";
      this.labelWelcome.Size = new System.Drawing.Size(74, 13);
      this.labelWelcome.TabIndex = 0;
      this.labelWelcome.Text = "labelWelcome";
      // 
      // splitContainer2
      // 
      this.splitContainer2.Dock = System.Windows.Forms.DockStyle.Fill;
      this.splitContainer2.FixedPanel = System.Windows.Forms.FixedPanel.Panel2;
      this.splitContainer2.IsSplitterFixed = true;
      this.splitContainer2.Location = new System.Drawing.Point(0, 0);
      this.splitContainer2.Name = "splitContainer2";
      this.splitContainer2.Orientation = System.Windows.Forms.Orientation.Horizontal;
      this.splitContainer2.Panel1.Controls.Add(this.splitContainer4);
      this.splitContainer2.Panel2.Controls.Add(this.buttonMakeAllPropertiesBrowsable);
      this.splitContainer2.Panel2.Controls.Add(this.buttonClose);
      this.splitContainer2.Size = new System.Drawing.Size(792, 414);
      this.splitContainer2.SplitterDistance = 369;
      this.splitContainer2.TabIndex = 0;
      // 
      // splitContainer4
      // 
      this.splitContainer4.Dock = System.Windows.Forms.DockStyle.Fill;
      this.splitContainer4.Location = new System.Drawing.Point(0, 0);
      this.splitContainer4.Name = "splitContainer4";
      this.splitContainer4.Orientation = System.Windows.Forms.Orientation.Horizontal;
      this.splitContainer4.Panel1.Controls.Add(this.splitContainer3);
      this.splitContainer4.Panel2.Controls.Add(this.propertyGrid);
      this.splitContainer4.Size = new System.Drawing.Size(792, 369);
      this.splitContainer4.SplitterDistance = 238;
      this.splitContainer4.TabIndex = 1;
      // 
      // splitContainer3
      // 
      this.splitContainer3.Dock = System.Windows.Forms.DockStyle.Fill;
      this.splitContainer3.Location = new System.Drawing.Point(0, 0);
      this.splitContainer3.Name = "splitContainer3";
      this.splitContainer3.Panel1.Controls.Add(this.extendedGridTokenProvides);
      this.splitContainer3.Panel2.Controls.Add(this.extendedGridTokens);
      this.splitContainer3.Size = new System.Drawing.Size(792, 238);
      this.splitContainer3.SplitterDistance = 361;
      this.splitContainer3.TabIndex = 1;
      // 
      // extendedGridTokenProvides
      // 
      this.extendedGridTokenProvides.BodyContextMenuKey = null;
      this.extendedGridTokenProvides.CommandBarHost = null;
      this.extendedGridTokenProvides.DataSourceChangedOption = Torderel.Framework.Windows.Controls.DataSourceChangedOptions.ResetLayout;
      this.extendedGridTokenProvides.DefaultSettingsContextKey = null;
      this.extendedGridTokenProvides.Dock = System.Windows.Forms.DockStyle.Fill;
      this.extendedGridTokenProvides.FilterVisible = true;
      this.extendedGridTokenProvides.GridSettingsChanged = true;
      this.extendedGridTokenProvides.GroupByRowContextMenuKey = null;
      this.extendedGridTokenProvides.HeaderContextMenuKey = null;
      this.extendedGridTokenProvides.HeadersStyle = Torderel.Framework.Windows.Controls.GridHeadersStyle.Standard;
      this.extendedGridTokenProvides.InputDataPrompt = "Bitte geben Sie ein Filterkriterium ein.";
      this.extendedGridTokenProvides.Key = null;
      this.extendedGridTokenProvides.Location = new System.Drawing.Point(0, 0);
      this.extendedGridTokenProvides.MenuStyle = Torderel.Framework.Windows.Controls.MenuStyle.Default;
      this.extendedGridTokenProvides.MouseHoverEffectRows = true;
      this.extendedGridTokenProvides.Name = "extendedGridTokenProvides";
      this.extendedGridTokenProvides.NoDataPrompt = "No Token-Providers found...";
      this.extendedGridTokenProvides.OwnerWorkItem = null;
      this.extendedGridTokenProvides.PrintTorderelIcon = false;
      this.extendedGridTokenProvides.PrintFooter = false;
      this.extendedGridTokenProvides.PrintHeader = false;
      this.extendedGridTokenProvides.PrintOrientationLandscape = false;
      this.extendedGridTokenProvides.ResetColumnCaption = true;
      this.extendedGridTokenProvides.SelectedValue = null;
      this.extendedGridTokenProvides.SimpleSearchProvider = null;
      this.extendedGridTokenProvides.SingleBand = true;
      this.extendedGridTokenProvides.Size = new System.Drawing.Size(361, 238);
      this.extendedGridTokenProvides.TabIndex = 3;
      this.extendedGridTokenProvides.UseDefaultColors = true;
      this.extendedGridTokenProvides.ValueMember = null;
      this.extendedGridTokenProvides.SelectionChanged += new System.EventHandler<Torderel.Framework.Windows.Controls.SelectionChangedEventArgs>(this.ExtendedGridTokenProvidesSelectionChanged);
      // 
      // extendedGridTokens
      // 
      this.extendedGridTokens.BodyContextMenuKey = null;
      this.extendedGridTokens.CommandBarHost = null;
      this.extendedGridTokens.ContextMenuStrip = this.contextMenuStripToken;
      this.extendedGridTokens.DataSourceChangedOption = Torderel.Framework.Windows.Controls.DataSourceChangedOptions.ResetLayout;
      this.extendedGridTokens.DefaultSettingsContextKey = null;
      this.extendedGridTokens.Dock = System.Windows.Forms.DockStyle.Fill;
      this.extendedGridTokens.FilterVisible = true;
      this.extendedGridTokens.GridSettingsChanged = true;
      this.extendedGridTokens.GroupByRowContextMenuKey = null;
      this.extendedGridTokens.HeaderContextMenuKey = null;
      this.extendedGridTokens.HeadersStyle = Torderel.Framework.Windows.Controls.GridHeadersStyle.Standard;
      this.extendedGridTokens.InputDataPrompt = "Bitte geben Sie ein Filterkriterium ein.";
      this.extendedGridTokens.Key = null;
      this.extendedGridTokens.Location = new System.Drawing.Point(0, 0);
      this.extendedGridTokens.MenuStyle = Torderel.Framework.Windows.Controls.MenuStyle.Default;
      this.extendedGridTokens.MouseHoverEffectRows = true;
      this.extendedGridTokens.Name = "extendedGridTokens";
      this.extendedGridTokens.NoDataPrompt = "No Tokens found...";
      this.extendedGridTokens.OwnerWorkItem = null;
      this.extendedGridTokens.PrintTorderelIcon = false;
      this.extendedGridTokens.PrintFooter = false;
      this.extendedGridTokens.PrintHeader = false;
      this.extendedGridTokens.PrintOrientationLandscape = false;
      this.extendedGridTokens.ResetColumnCaption = true;
      this.extendedGridTokens.SelectedValue = null;
      this.extendedGridTokens.SimpleSearchProvider = null;
      this.extendedGridTokens.SingleBand = true;
      this.extendedGridTokens.Size = new System.Drawing.Size(427, 238);
      this.extendedGridTokens.TabIndex = 4;
      this.extendedGridTokens.UseDefaultColors = true;
      this.extendedGridTokens.ValueMember = null;
      this.extendedGridTokens.SelectionChanged += new System.EventHandler<Torderel.Framework.Windows.Controls.SelectionChangedEventArgs>(this.ExtendedGridTokensSelectionChanged);
      // 
      // propertyGrid
      // 
      this.propertyGrid.ContextMenuStrip = this.contextMenuStripPropertyGrid;
      this.propertyGrid.Dock = System.Windows.Forms.DockStyle.Fill;
      this.propertyGrid.HelpVisible = false;
      this.propertyGrid.LineColor = System.Drawing.Color.FromArgb(165, 200, 130);
      this.propertyGrid.Location = new System.Drawing.Point(0, 0);
      this.propertyGrid.Name = "propertyGrid";
      this.propertyGrid.PropertySort = System.Windows.Forms.PropertySort.Alphabetical;
      this.propertyGrid.Size = new System.Drawing.Size(792, 127);
      this.propertyGrid.TabIndex = 6;
      this.propertyGrid.ToolbarVisible = false;
      // 
      // contextMenuStripPropertyGrid
      // 
      this.contextMenuStripPropertyGrid.Items.AddRange(new System.Windows.Forms.ToolStripItem[] { this.viewPropertyToolStripMenuItem });
      this.contextMenuStripPropertyGrid.Name = "contextMenuStripPropertyGrid";
      this.contextMenuStripPropertyGrid.Size = new System.Drawing.Size(148, 26);
      // 
      // viewPropertyToolStripMenuItem
      // 
      this.viewPropertyToolStripMenuItem.Image = (System.Drawing.Image)resources.GetObject("viewPropertyToolStripMenuItem.Image");
      this.viewPropertyToolStripMenuItem.Name = "viewPropertyToolStripMenuItem";
      this.viewPropertyToolStripMenuItem.Size = new System.Drawing.Size(147, 22);
      this.viewPropertyToolStripMenuItem.Text = "View Property";
      this.viewPropertyToolStripMenuItem.Click += new System.EventHandler(this.ViewPropertyToolStripMenuItemClick);
      // 
      // buttonMakeAllPropertiesBrowsable
      // 
      this.buttonMakeAllPropertiesBrowsable.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
      this.buttonMakeAllPropertiesBrowsable.BackColor = System.Drawing.SystemColors.Control;
      this.buttonMakeAllPropertiesBrowsable.Location = new System.Drawing.Point(627, 8);
      this.buttonMakeAllPropertiesBrowsable.Name = "buttonMakeAllPropertiesBrowsable";
      this.buttonMakeAllPropertiesBrowsable.Size = new System.Drawing.Size(153, 23);
      this.buttonMakeAllPropertiesBrowsable.TabIndex = 3;
      this.buttonMakeAllPropertiesBrowsable.Text = "Set all properties browsable";
      this.buttonMakeAllPropertiesBrowsable.UseVisualStyleBackColor = false;
      this.buttonMakeAllPropertiesBrowsable.Click += new System.EventHandler(this.ButtonMakeAllPropertiesBrowsableClick);
      // 
      // buttonClose
      // 
      this.buttonClose.BackColor = System.Drawing.SystemColors.Control;
      this.buttonClose.Location = new System.Drawing.Point(12, 8);
      this.buttonClose.Name = "buttonClose";
      this.buttonClose.Size = new System.Drawing.Size(75, 23);
      this.buttonClose.TabIndex = 0;
      this.buttonClose.Text = "Close";
      this.buttonClose.UseVisualStyleBackColor = false;
      this.buttonClose.Click += new System.EventHandler(this.ButtonCloseClick);
      // 
      // contextMenuStripToken
      // 
      this.contextMenuStripToken.Items.AddRange(new System.Windows.Forms.ToolStripItem[] { this.toolStripMenuItemResolveToken });
      this.contextMenuStripToken.Name = "contextMenuStripPropertyGrid";
      this.contextMenuStripToken.Size = new System.Drawing.Size(153, 48);
      // 
      // toolStripMenuItemResolveToken
      // 
      this.toolStripMenuItemResolveToken.Image = Torderel.Irw.SystemComponents.AppFrame.Diagnostics.Properties.Resources.HtmlBalanceBracesHS;
      this.toolStripMenuItemResolveToken.Name = "toolStripMenuItemResolveToken";
      this.toolStripMenuItemResolveToken.Size = new System.Drawing.Size(152, 22);
      this.toolStripMenuItemResolveToken.Text = "Resolve Token";
      this.toolStripMenuItemResolveToken.Click += new System.EventHandler(this.ToolStripMenuItemResolveTokenClick);
      // 
      // TokenProvidersForm
      // 
      this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
      this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
      this.BackColor = System.Drawing.Color.FromArgb(216, 231, 190);
      this.ClientSize = new System.Drawing.Size(792, 453);
      this.Controls.Add(this.splitContainer1);
      this.Name = "TokenProvidersForm";
      this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
      this.Text = "Diagnostics -Token Providers";
      this.Load += new System.EventHandler(this.FormLoad);
      this.splitContainer1.Panel1.ResumeLayout(false);
      this.splitContainer1.Panel1.PerformLayout();
      this.splitContainer1.Panel2.ResumeLayout(false);
      this.splitContainer1.ResumeLayout(false);
      this.splitContainer2.Panel1.ResumeLayout(false);
      this.splitContainer2.Panel2.ResumeLayout(false);
      this.splitContainer2.ResumeLayout(false);
      this.splitContainer4.Panel1.ResumeLayout(false);
      this.splitContainer4.Panel2.ResumeLayout(false);
      this.splitContainer4.ResumeLayout(false);
      this.splitContainer3.Panel1.ResumeLayout(false);
      this.splitContainer3.Panel2.ResumeLayout(false);
      this.splitContainer3.ResumeLayout(false);
      this.contextMenuStripPropertyGrid.ResumeLayout(false);
      this.contextMenuStripToken.ResumeLayout(false);
      this.ResumeLayout(false);
    }
  }
}
