namespace Torderel.Irw.Windows.Help.RuntimeDesigner
{
  partial class PropertyGridForm
  {
    /// <summary>
    /// Designer variable used to keep track of non-visual components.
    /// </summary>
    private System.ComponentModel.IContainer components = null;
    private System.Windows.Forms.SplitContainer splitContainer1;
    private System.Windows.Forms.Button buttonClose;
    private System.Windows.Forms.Button buttonMakeAllPropertiesBrowsable;
    private System.Windows.Forms.Button buttonViewSelectedGridItem;
    private System.Windows.Forms.Button buttonInterfaces;
    private System.Windows.Forms.Button buttonAttributes;
    private System.Windows.Forms.SplitContainer splitContainerVertical;
    private System.Windows.Forms.PropertyGrid propertyGrid;
    private Torderel.Framework.Windows.Controls.ExtendedGrid extendedGrid;
    private System.Windows.Forms.ContextMenuStrip contextMenuStripPropertyGrid;
    private System.Windows.Forms.ToolStripMenuItem viewPropertyToolStripMenuItem;

    /// <summary>
    /// Disposes resources used by the form.
    /// </summary>
    /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
    protected override void Dispose(bool disposing)
    {
      if (disposing)
      {
        if (components != null)
        {
          components.Dispose();
        }
      }
      base.Dispose(disposing);
    }

    #region Windows Forms Designer generated code

    /// <summary>
    /// This method is required for Windows Forms designer support.
    /// Do not change the method contents inside the source code editor. The Forms designer might
    /// not be able to load this method if it was changed manually.
    /// </summary>
    private void InitializeComponent()
    {
      this.components = new System.ComponentModel.Container();
      System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(PropertyGridForm));
      this.splitContainer1 = new System.Windows.Forms.SplitContainer();
      this.splitContainerVertical = new System.Windows.Forms.SplitContainer();
      this.extendedGrid = new Torderel.Framework.Windows.Controls.ExtendedGrid();
      this.propertyGrid = new System.Windows.Forms.PropertyGrid();
      this.contextMenuStripPropertyGrid = new System.Windows.Forms.ContextMenuStrip(this.components);
      this.viewPropertyToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
      this.buttonInterfaces = new System.Windows.Forms.Button();
      this.buttonAttributes = new System.Windows.Forms.Button();
      this.buttonViewSelectedGridItem = new System.Windows.Forms.Button();
      this.buttonMakeAllPropertiesBrowsable = new System.Windows.Forms.Button();
      this.buttonClose = new System.Windows.Forms.Button();
      this.splitContainer1.Panel1.SuspendLayout();
      this.splitContainer1.Panel2.SuspendLayout();
      this.splitContainer1.SuspendLayout();
      this.splitContainerVertical.Panel1.SuspendLayout();
      this.splitContainerVertical.Panel2.SuspendLayout();
      this.splitContainerVertical.SuspendLayout();
      this.contextMenuStripPropertyGrid.SuspendLayout();
      this.SuspendLayout();
      // 
      // splitContainer1
      // 
      this.splitContainer1.Dock = System.Windows.Forms.DockStyle.Fill;
      this.splitContainer1.FixedPanel = System.Windows.Forms.FixedPanel.Panel2;
      this.splitContainer1.Location = new System.Drawing.Point(0, 0);
      this.splitContainer1.Name = "splitContainer1";
      this.splitContainer1.Orientation = System.Windows.Forms.Orientation.Horizontal;
      // 
      // splitContainer1.Panel1
      // 
      this.splitContainer1.Panel1.Controls.Add(this.splitContainerVertical);
      // 
      // splitContainer1.Panel2
      // 
      this.splitContainer1.Panel2.Controls.Add(this.buttonInterfaces);
      this.splitContainer1.Panel2.Controls.Add(this.buttonAttributes);
      this.splitContainer1.Panel2.Controls.Add(this.buttonViewSelectedGridItem);
      this.splitContainer1.Panel2.Controls.Add(this.buttonMakeAllPropertiesBrowsable);
      this.splitContainer1.Panel2.Controls.Add(this.buttonClose);
      this.splitContainer1.Size = new System.Drawing.Size(711, 535);
      this.splitContainer1.SplitterDistance = 494;
      this.splitContainer1.TabIndex = 0;
      // 
      // splitContainerVertical
      // 
      this.splitContainerVertical.Dock = System.Windows.Forms.DockStyle.Fill;
      this.splitContainerVertical.Location = new System.Drawing.Point(0, 0);
      this.splitContainerVertical.Name = "splitContainerVertical";
      // 
      // splitContainerVertical.Panel1
      // 
      this.splitContainerVertical.Panel1.Controls.Add(this.extendedGrid);
      // 
      // splitContainerVertical.Panel2
      // 
      this.splitContainerVertical.Panel2.Controls.Add(this.propertyGrid);
      this.splitContainerVertical.Size = new System.Drawing.Size(711, 494);
      this.splitContainerVertical.SplitterDistance = 369;
      this.splitContainerVertical.TabIndex = 0;
      // 
      // extendedGrid
      // 
      this.extendedGrid.BodyContextMenuKey = null;
      this.extendedGrid.CommandBarHost = null;
      this.extendedGrid.DataSourceChangedOption = Torderel.Framework.Windows.Controls.DataSourceChangedOptions.KeepFilterAndSortedColumns;
      this.extendedGrid.DefaultSettingsContextKey = null;
      this.extendedGrid.Dock = System.Windows.Forms.DockStyle.Fill;
      this.extendedGrid.FilterVisible = true;
      this.extendedGrid.GridSettingsChanged = true;
      this.extendedGrid.GroupByRowContextMenuKey = null;
      this.extendedGrid.HeaderContextMenuKey = null;
      this.extendedGrid.HeadersStyle = Torderel.Framework.Windows.Controls.GridHeadersStyle.OneLine;
      this.extendedGrid.Key = null;
      this.extendedGrid.Location = new System.Drawing.Point(0, 0);
      this.extendedGrid.MenuStyle = Torderel.Framework.Windows.Controls.MenuStyle.Own;
      this.extendedGrid.MouseHoverEffectRows = true;
      this.extendedGrid.Name = "extendedGrid";
      this.extendedGrid.NoDataPrompt = "null";
      this.extendedGrid.OwnerWorkItem = null;
      this.extendedGrid.PrintTorderelIcon = false;
      this.extendedGrid.PrintFooter = false;
      this.extendedGrid.PrintHeader = false;
      this.extendedGrid.PrintOrientationLandscape = false;
      this.extendedGrid.ResetColumnCaption = true;
      this.extendedGrid.SelectedValue = null;
      this.extendedGrid.ShowGroupByColumns = true;
      this.extendedGrid.SingleBand = true;
      this.extendedGrid.Size = new System.Drawing.Size(369, 494);
      this.extendedGrid.TabIndex = 3;
      this.extendedGrid.UseDefaultColors = true;
      this.extendedGrid.ValueMember = null;
      this.extendedGrid.SelectionChanged += new System.EventHandler<Torderel.Framework.Windows.Controls.SelectionChangedEventArgs>(this.ExtendedGridSelectionChanged);
      this.extendedGrid.DoubleClickSelectedRow += new System.EventHandler<Torderel.Framework.Windows.Controls.DoubleClickEventArgs>(this.ExtendedGridDoubleClickSelectedRow);
      // 
      // propertyGrid
      // 
      this.propertyGrid.ContextMenuStrip = this.contextMenuStripPropertyGrid;
      this.propertyGrid.Dock = System.Windows.Forms.DockStyle.Fill;
      this.propertyGrid.HelpVisible = false;
      this.propertyGrid.LineColor = System.Drawing.Color.FromArgb(((int)(((byte)(165)))), ((int)(((byte)(200)))), ((int)(((byte)(130)))));
      this.propertyGrid.Location = new System.Drawing.Point(0, 0);
      this.propertyGrid.Name = "propertyGrid";
      this.propertyGrid.PropertySort = System.Windows.Forms.PropertySort.Alphabetical;
      this.propertyGrid.Size = new System.Drawing.Size(338, 494);
      this.propertyGrid.TabIndex = 1;
      this.propertyGrid.ToolbarVisible = false;
      // 
      // contextMenuStripPropertyGrid
      // 
      this.contextMenuStripPropertyGrid.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.viewPropertyToolStripMenuItem});
      this.contextMenuStripPropertyGrid.Name = "contextMenuStripPropertyGrid";
      this.contextMenuStripPropertyGrid.Size = new System.Drawing.Size(142, 26);
      // 
      // viewPropertyToolStripMenuItem
      // 
      this.viewPropertyToolStripMenuItem.Image = ((System.Drawing.Image)(resources.GetObject("viewPropertyToolStripMenuItem.Image")));
      this.viewPropertyToolStripMenuItem.Name = "viewPropertyToolStripMenuItem";
      this.viewPropertyToolStripMenuItem.Size = new System.Drawing.Size(141, 22);
      this.viewPropertyToolStripMenuItem.Click += new System.EventHandler(this.ViewPropertyToolStripMenuItemClick);
      // 
      // buttonInterfaces
      // 
      this.buttonInterfaces.BackColor = System.Drawing.SystemColors.Control;
      this.buttonInterfaces.Location = new System.Drawing.Point(343, 7);
      this.buttonInterfaces.Name = "buttonInterfaces";
      this.buttonInterfaces.Size = new System.Drawing.Size(73, 23);
      this.buttonInterfaces.TabIndex = 9;
      this.buttonInterfaces.UseVisualStyleBackColor = false;
      this.buttonInterfaces.Click += new System.EventHandler(this.ButtonInterfacesClick);
      // 
      // buttonAttributes
      // 
      this.buttonAttributes.BackColor = System.Drawing.SystemColors.Control;
      this.buttonAttributes.Location = new System.Drawing.Point(264, 7);
      this.buttonAttributes.Name = "buttonAttributes";
      this.buttonAttributes.Size = new System.Drawing.Size(73, 23);
      this.buttonAttributes.TabIndex = 8;
      this.buttonAttributes.UseVisualStyleBackColor = false;
      this.buttonAttributes.Click += new System.EventHandler(this.ButtonAttributesClick);
      // 
      // buttonViewSelectedGridItem
      // 
      this.buttonViewSelectedGridItem.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
      this.buttonViewSelectedGridItem.BackColor = System.Drawing.SystemColors.Control;
      this.buttonViewSelectedGridItem.Location = new System.Drawing.Point(602, 7);
      this.buttonViewSelectedGridItem.Name = "buttonViewSelectedGridItem";
      this.buttonViewSelectedGridItem.Size = new System.Drawing.Size(97, 23);
      this.buttonViewSelectedGridItem.TabIndex = 6;
      this.buttonViewSelectedGridItem.UseVisualStyleBackColor = false;
      this.buttonViewSelectedGridItem.Click += new System.EventHandler(this.ButtonViewSelectedGridItemClick);
      // 
      // buttonMakeAllPropertiesBrowsable
      // 
      this.buttonMakeAllPropertiesBrowsable.BackColor = System.Drawing.SystemColors.Control;
      this.buttonMakeAllPropertiesBrowsable.Location = new System.Drawing.Point(92, 7);
      this.buttonMakeAllPropertiesBrowsable.Name = "buttonMakeAllPropertiesBrowsable";
      this.buttonMakeAllPropertiesBrowsable.Size = new System.Drawing.Size(153, 23);
      this.buttonMakeAllPropertiesBrowsable.TabIndex = 2;
      this.buttonMakeAllPropertiesBrowsable.UseVisualStyleBackColor = false;
      this.buttonMakeAllPropertiesBrowsable.Click += new System.EventHandler(this.ButtonMakeAllPropertiesBrowsableClick);
      // 
      // buttonClose
      // 
      this.buttonClose.BackColor = System.Drawing.SystemColors.Control;
      this.buttonClose.Location = new System.Drawing.Point(11, 7);
      this.buttonClose.Name = "buttonClose";
      this.buttonClose.Size = new System.Drawing.Size(75, 23);
      this.buttonClose.TabIndex = 1;
      this.buttonClose.UseVisualStyleBackColor = false;
      this.buttonClose.Click += new System.EventHandler(this.ButtonCloseClick);
      // 
      // PropertyGridForm
      // 
      this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
      this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
      this.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(216)))), ((int)(((byte)(231)))), ((int)(((byte)(190)))));
      this.ClientSize = new System.Drawing.Size(711, 535);
      this.Controls.Add(this.splitContainer1);
      this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
      this.Name = "PropertyGridForm";
      this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
      this.Load += new System.EventHandler(this.PropertyGridFormLoad);
      this.FormClosed += new System.Windows.Forms.FormClosedEventHandler(this.PropertyGridFormFormClosed);
      this.splitContainer1.Panel1.ResumeLayout(false);
      this.splitContainer1.Panel2.ResumeLayout(false);
      this.splitContainer1.ResumeLayout(false);
      this.splitContainerVertical.Panel1.ResumeLayout(false);
      this.splitContainerVertical.Panel2.ResumeLayout(false);
      this.splitContainerVertical.ResumeLayout(false);
      this.contextMenuStripPropertyGrid.ResumeLayout(false);
      this.ResumeLayout(false);
    }
    #endregion
  }
}
