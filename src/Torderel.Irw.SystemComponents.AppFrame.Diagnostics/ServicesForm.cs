/*
 * Lists the objects registered in a WorkItem's Services collection whose ToString ends in
 * "Service" or "Manager", and shows the selected one in a property grid. The constructor stores
 * both WorkItems, builds the designer layout, applies the icon and colors, and closes the form
 * when the parent WorkItem terminates. On Load the property grid is built first, then the list is
 * filled (which also sets the service and manager counts), then the welcome label reads those
 * counts, so the three steps depend on that order. Selecting a row pushes its hidden "Object"
 * value into whichever grid exists, and the grid's context menu opens the selected property's
 * value in a modal dialog.
 */
namespace Torderel.Irw.SystemComponents.AppFrame.Diagnostics
{
  using System;
  using System.Collections.Generic;
  using System.Data;
  using System.Drawing;
  using System.Globalization;
  using System.Windows.Forms;

  using Torderel.Framework.WorkItemModel;
  using Torderel.Framework.Windows.Controls;

  /// <summary>
  /// Represents the diagnostics services form.
  /// </summary>
  internal class ServicesForm : Form
  {
    /// <summary>
    /// The parent WorkItem.
    /// </summary>
    private readonly WorkItem parentWorkItem;

    /// <summary>
    /// The services WorkItem.
    /// </summary>
    private readonly WorkItem servicesWorkItem;

    /// <summary>
    /// The manager counter.
    /// </summary>
    private int managerCounter;

    /// <summary>
    /// The property grid for an runtime object explorer.
    /// </summary>
    private RuntimeObjectExplorer.PropertyGridRuntimeObjectExplorer propertyGrid;

    /// <summary>
    /// The common property grid.
    /// </summary>
    private PropertyGrid propertyGridCommon;

    /// <summary>
    /// The service counter.
    /// </summary>
    private int serviceCounter;

    /// <summary>
    /// Required designer variable.
    /// </summary>
    private System.ComponentModel.IContainer components;

    /// <summary>The split container1.</summary>
    private SplitContainer splitContainer1;

    /// <summary>The split container2.</summary>
    private SplitContainer splitContainer2;

    /// <summary>The button close.</summary>
    private Button buttonClose;

    /// <summary>The label welcome.</summary>
    private Label labelWelcome;

    /// <summary>The split container3.</summary>
    private SplitContainer splitContainer3;

    /// <summary>The extended grid services.</summary>
    private ExtendedGrid extendedGridServices;

    /// <summary>The context menu strip property grid.</summary>
    private ContextMenuStrip contextMenuStripPropertyGrid;

    /// <summary>The view property tool strip menu item.</summary>
    private ToolStripMenuItem viewPropertyToolStripMenuItem;

    /// <summary>
    /// Initializes a new instance of the <see cref="ServicesForm"/> class.
    /// </summary>
    /// <param name="parentWorkItem">
    /// The parent WorkItem.
    /// </param>
    /// <param name="servicesWorkItem">
    /// The services WorkItem.
    /// </param>
    public ServicesForm(WorkItem parentWorkItem, WorkItem servicesWorkItem)
    {
      this.parentWorkItem = parentWorkItem;
      // A null servicesWorkItem falls back to the parent's RootWorkItem; parentWorkItem itself is
      // dereferenced here and below, so it must not be null.
      this.servicesWorkItem = servicesWorkItem ?? this.parentWorkItem.RootWorkItem;

      this.InitializeComponent();

      // The resource bitmap, when present, replaces the icon the designer code loaded.
      Bitmap test = Properties.Resources.Navigation_Naechster_Posten_KR_32x32;
      if (test != null)
      {
        this.Icon = System.Drawing.Icon.FromHandle(test.GetHicon());
      }

      // InitializeComponent sets UseDefaultColors to true, so it is turned off here before the
      // custom row and selection colors are applied.
      this.extendedGridServices.UseDefaultColors = false;
      this.extendedGridServices.RowAlternateBackColor = Color.FromArgb(216, 231, 190);
      this.extendedGridServices.SelectionBackColor = Color.FromArgb(165, 200, 130);

      // Ties the form's lifetime to the parent WorkItem: terminating the parent closes this form.
      this.parentWorkItem.Terminated += this.OnParentWorkItemTerminated;
    }

    /// <summary>The on parent work item terminated.</summary>
    /// <param name="sender">The sender.</param>
    /// <param name="e">The.</param>
    private void OnParentWorkItemTerminated(object sender, EventArgs e)
    {
      this.Close();
    }

    /// <summary>Handles the Load event of the ServicesForm control.</summary>
    /// <param name="sender">The source of the event.</param>
    /// <param name="e">The <see cref="System.EventArgs"/> instance containing the event data.</param>
    private void ServicesFormLoad(object sender, EventArgs e)
    {
      // Runs before the list is filled, because filling selects the first row and the selection
      // handler needs a grid to write to; without one it drops the selection.
      this.CreatePropertyGrid();

      this.InitExtendedGridServices();
      // Must follow InitExtendedGridServices, which sets the counters this text prints.
      this.InitWelcomeText();
    }

    /// <summary>Handles the SelectionChanged event of the ExtendedGridServices.</summary>
    /// <param name="sender">The source of the event.</param>
    /// <param name="e">The <see cref="SelectionChangedEventArgs"/> instance containing the event data.</param>
    private void ExtendedGridServicesSelectionChanged(object sender, SelectionChangedEventArgs e)
    {
      // Empty selections are ignored, and only the first selected row is used.
      if (e.Selection != null && e.Selection.Rows.Count > 0)
      {
        if (e.Selection.Rows[0].IsDataRow)
        {
          // Rows are DataRowViews because the DataSource is the DataSet built in
          // InitExtendedGridServices; the hidden "Object" column holds the registered instance
          // itself.
          object value = ((DataRowView)e.Selection.Rows[0].BindedObject).Row["Object"];

          // CreatePropertyGrid creates exactly one of the two grids, so at most one branch
          // applies.
          if (this.propertyGrid != null)
          {
            this.propertyGrid.SelectedObject = value;
          }
          else if (this.propertyGridCommon != null)
          {
            this.propertyGridCommon.SelectedObject = value;
          }
        }
      }
    }

    /// <summary>Handles the Click event of the ButtonClose.</summary>
    /// <param name="sender">The source of the event.</param>
    /// <param name="e">The <see cref="System.EventArgs"/> instance containing the event data.</param>
    private void ButtonCloseClick(object sender, EventArgs e)
    {
      this.Close();
    }

    /// <summary>Handles the Click event of the ViewPropertyToolStripMenuItem.</summary>
    /// <param name="sender">The source of the event.</param>
    /// <param name="e">The <see cref="System.EventArgs"/> instance containing the event data.</param>
    private void ViewPropertyToolStripMenuItemClick(object sender, EventArgs e)
    {
      // After Load one of the two grids exists, and this menu is attached only to that grid, so p
      // is set whenever the menu can be opened.
      PropertyGrid p = this.propertyGrid ?? this.propertyGridCommon;
      if (p.SelectedGridItem != null)
      {
        // The same flag that chose the grid at load is read again here to choose the dialog type.
        if (!DiagnosticsCockpitWorkItem.UseRuntimeObjectExplorer)
        {
          using (var form = new PropertyGridForm(this.parentWorkItem, p.SelectedGridItem.Value))
          {
            // The selected grid item's label becomes the dialog's object name; the dialog is modal
            // and is disposed when it closes.
            form.ObjectName = p.SelectedGridItem.Label;
            form.ShowDialog(this);
          }
        }
        else
        {
          using (var form = new RuntimeObjectExplorerForm(this.parentWorkItem, p.SelectedGridItem.Value))
          {
            form.ObjectName = p.SelectedGridItem.Label;
            form.ShowDialog(this);
          }
        }
      }
      else
      {
        MessageBox.Show(this, @"No property grid item is selected", @"Show selected grid item", MessageBoxButtons.OK, MessageBoxIcon.Information);
      }
    }

    /// <summary>Initializes the welcome text.</summary>
    private void InitWelcomeText()
    {
      // When the collection belongs to a root WorkItem, the label shows "RootWorkItem"; otherwise
      // it shows the name Helpers.GetObjectName returns for the WorkItem.
      string workItemName = this.servicesWorkItem.Equals(this.servicesWorkItem.RootWorkItem) ? "RootWorkItem" : Helpers.GetObjectName(this.servicesWorkItem);

      // For example, 12 services and 3 managers on the root give "12 Services, 3 Managers in
      // Service-Collection of RootWorkItem found."
      this.labelWelcome.Text = string.Format(CultureInfo.InvariantCulture, "{0} Services, {1} Managers in Service-Collection of {2} found.", this.serviceCounter, this.managerCounter, workItemName);
    }

    /// <summary>Initializes the extended grid services.</summary>
    private void InitExtendedGridServices()
    {
      // Wraps the whole rebuild in BeginUpdate/EndUpdate so the grid redraws once at the end.
      this.extendedGridServices.BeginUpdate();

      DataSet ds = new DataSet();
      DataTable dt = new DataTable();
      dt.Columns.Add("Name");
      dt.Columns.Add("Type");
      // The Object column is typed as object so the row keeps the instance itself, not a string
      // form of it.
      dt.Columns.Add("Object", typeof(object));

      // Counters are reset so that a repeated fill does not add to earlier totals.
      this.serviceCounter = 0;
      this.managerCounter = 0;

      bool added = false;

      foreach (KeyValuePair<Type, object> kvp in this.servicesWorkItem.Services)
      {
        // Entries are sorted by the value's ToString, not by its key type, and the test ignores
        // case. The "Service" check comes first, so a value can count only once. A value ending in
        // "manager" becomes a manager, and values matching neither are left out of the list.
        if (kvp.Value.ToString().EndsWith("Service", StringComparison.OrdinalIgnoreCase))
        {
          this.serviceCounter++;
          added = true;
        }
        else if (kvp.Value.ToString().EndsWith("Manager", StringComparison.OrdinalIgnoreCase))
        {
          this.managerCounter++;
          added = true;
        }

        if (added)
        {
          dt.Rows.Add(new object[] { Helpers.GetObjectName(kvp.Value), kvp.Key, kvp.Value });
        }

        // Reset for the next entry so one match does not carry over.
        added = false;
      }

      ds.Tables.Add(dt);

      this.extendedGridServices.DataSource = ds;
      // Band 0 is sorted by Name, and the Name column is widened to 180.
      this.extendedGridServices.AddSortedColumns(0, new[] { "Name" });
      this.extendedGridServices.GetColumn(0, "Name").Width = 180;
      // Hidden from view but still read by the selection handler.
      this.extendedGridServices.GetColumn(0, "Object").Visible = false;

      // Selecting the first row here fills the property grid with that entry as soon as the form
      // loads.
      GridHelpers.SelectFirstGridRow(this.extendedGridServices);

      this.extendedGridServices.EndUpdate();
    }

    /// <summary>Creates the property grid.</summary>
    private void CreatePropertyGrid()
    {
      // The explorer variant starts on its "Methods" tab and shows events, fields and methods. The
      // stock PropertyGrid sorts alphabetically and hides its help area and toolbar.
      if (DiagnosticsCockpitWorkItem.UseRuntimeObjectExplorer)
      {
        this.propertyGrid = new RuntimeObjectExplorer.PropertyGridRuntimeObjectExplorer();

        this.propertyGrid.TabIndex = 0;
        this.propertyGrid.CommandsActiveLinkColor = System.Drawing.SystemColors.ActiveCaption;
        this.propertyGrid.CommandsDisabledLinkColor = System.Drawing.SystemColors.ControlDark;
        this.propertyGrid.CommandsLinkColor = System.Drawing.SystemColors.ActiveCaption;
        this.propertyGrid.Dock = DockStyle.Fill;
        this.propertyGrid.LineColor = System.Drawing.SystemColors.ScrollBar;
        this.propertyGrid.Location = new System.Drawing.Point(0, 0);
        this.propertyGrid.Name = "propertyGrid";
        this.propertyGrid.PropertySort = System.Windows.Forms.PropertySort.Categorized;
        this.propertyGrid.ShowProcessInfo = false;
        this.propertyGrid.ShowProperties = false;
        this.propertyGrid.ShowEvents = true;
        this.propertyGrid.ShowFields = true;
        this.propertyGrid.ShowMethods = true;
        this.propertyGrid.ShowAllProperties = true;
        // Attaching the shared context menu lets "View Property" act on this grid's selected item.
        this.propertyGrid.ContextMenuStrip = this.contextMenuStripPropertyGrid;
        this.propertyGrid.LineColor = Color.FromArgb(165, 200, 130);
        this.propertyGrid.HelpBackColor = Color.FromArgb(165, 200, 130);
        this.propertyGrid.HelpForeColor = Color.DarkBlue;

        // The grid fills the right panel of splitContainer3, beside the service list in the left
        // panel.
        this.splitContainer3.Panel2.Controls.Add(this.propertyGrid);

        // Called after the grid is added to the panel, so the tab is chosen on a control already
        // placed in the form.
        this.propertyGrid.SelectTab("Methods");
      }
      else
      {
        this.propertyGridCommon = new PropertyGrid();

        this.propertyGridCommon.TabIndex = 0;
        this.propertyGridCommon.CommandsActiveLinkColor = System.Drawing.SystemColors.ActiveCaption;
        this.propertyGridCommon.CommandsDisabledLinkColor = System.Drawing.SystemColors.ControlDark;
        this.propertyGridCommon.CommandsLinkColor = System.Drawing.SystemColors.ActiveCaption;
        this.propertyGridCommon.Dock = DockStyle.Fill;
        this.propertyGridCommon.LineColor = System.Drawing.SystemColors.ScrollBar;
        this.propertyGridCommon.Location = new System.Drawing.Point(0, 0);
        this.propertyGridCommon.Name = "propertyGrid";
        this.propertyGridCommon.PropertySort = PropertySort.Alphabetical;
        this.propertyGridCommon.HelpVisible = false;
        this.propertyGridCommon.ToolbarVisible = false;
        // Same context menu as the explorer variant, so ViewPropertyToolStripMenuItemClick works
        // with either grid.
        this.propertyGridCommon.ContextMenuStrip = this.contextMenuStripPropertyGrid;
        this.propertyGridCommon.LineColor = Color.FromArgb(165, 200, 130);
        this.propertyGridCommon.HelpBackColor = Color.FromArgb(165, 200, 130);
        this.propertyGridCommon.HelpForeColor = Color.DarkBlue;

        this.splitContainer3.Panel2.Controls.Add(this.propertyGridCommon);
      }
    }

    /// <summary>The dispose.</summary>
    /// <param name="disposing">The disposing.</param>
    protected override void Dispose(bool disposing)
    {
      // Disposing the container also disposes the context menu created with it in
      // InitializeComponent.
      if (disposing && this.components != null)
      {
        this.components.Dispose();
      }

      base.Dispose(disposing);
    }

    /// <summary>The initialize component.</summary>
    private void InitializeComponent()
    {
      this.components = new System.ComponentModel.Container();
      System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ServicesForm));
      this.splitContainer1 = new System.Windows.Forms.SplitContainer();
      this.labelWelcome = new System.Windows.Forms.Label();
      this.splitContainer2 = new System.Windows.Forms.SplitContainer();
      this.splitContainer3 = new System.Windows.Forms.SplitContainer();
      this.extendedGridServices = new Torderel.Framework.Windows.Controls.ExtendedGrid();
      this.contextMenuStripPropertyGrid = new System.Windows.Forms.ContextMenuStrip(this.components);
      this.viewPropertyToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
      this.buttonClose = new System.Windows.Forms.Button();
      this.splitContainer1.Panel1.SuspendLayout();
      this.splitContainer1.Panel2.SuspendLayout();
      this.splitContainer1.SuspendLayout();
      this.splitContainer2.Panel1.SuspendLayout();
      this.splitContainer2.Panel2.SuspendLayout();
      this.splitContainer2.SuspendLayout();
      this.splitContainer3.Panel1.SuspendLayout();
      this.splitContainer3.SuspendLayout();
      this.contextMenuStripPropertyGrid.SuspendLayout();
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
      // 
      // splitContainer1.Panel1
      // 
      this.splitContainer1.Panel1.Controls.Add(this.labelWelcome);
      // 
      // splitContainer1.Panel2
      // 
      this.splitContainer1.Panel2.Controls.Add(this.splitContainer2);
      this.splitContainer1.Size = new System.Drawing.Size(784, 564);
      this.splitContainer1.SplitterDistance = 35;
      this.splitContainer1.TabIndex = 0;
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
      // 
      // splitContainer2.Panel1
      // 
      this.splitContainer2.Panel1.Controls.Add(this.splitContainer3);
      // 
      // splitContainer2.Panel2
      // 
      this.splitContainer2.Panel2.Controls.Add(this.buttonClose);
      this.splitContainer2.Size = new System.Drawing.Size(784, 525);
      this.splitContainer2.SplitterDistance = 480;
      this.splitContainer2.TabIndex = 0;
      // 
      // splitContainer3
      // 
      this.splitContainer3.Dock = System.Windows.Forms.DockStyle.Fill;
      this.splitContainer3.Location = new System.Drawing.Point(0, 0);
      this.splitContainer3.Name = "splitContainer3";
      // 
      // splitContainer3.Panel1
      // 
      this.splitContainer3.Panel1.Controls.Add(this.extendedGridServices);
      this.splitContainer3.Size = new System.Drawing.Size(784, 480);
      this.splitContainer3.SplitterDistance = 361;
      this.splitContainer3.TabIndex = 0;
      // 
      // extendedGridServices
      // 
      this.extendedGridServices.BodyContextMenuKey = null;
      this.extendedGridServices.CalcFrequency = Torderel.Framework.Windows.Controls.CalcFrequency.None;
      this.extendedGridServices.CommandBarHost = null;
      this.extendedGridServices.DataSourceChangedOption = Torderel.Framework.Windows.Controls.DataSourceChangedOptions.ConnectDataSourceExternal;
      this.extendedGridServices.DefaultSettingsContextKey = null;
      this.extendedGridServices.Dock = System.Windows.Forms.DockStyle.Fill;
      this.extendedGridServices.FilterVisible = true;
      this.extendedGridServices.GridSettingsChanged = true;
      this.extendedGridServices.GroupByRowContextMenuKey = null;
      this.extendedGridServices.HeaderContextMenuKey = null;
      this.extendedGridServices.HeadersStyle = Torderel.Framework.Windows.Controls.GridHeadersStyle.AllLinkedGridSettings;
      this.extendedGridServices.InputDataPrompt = "Bitte geben Sie ein Filterkriterium ein.";
      this.extendedGridServices.Key = null;
      this.extendedGridServices.Location = new System.Drawing.Point(0, 0);
      this.extendedGridServices.MenuStyle = Torderel.Framework.Windows.Controls.MenuStyle.UseStyleFromCommandBarHost;
      this.extendedGridServices.MouseHoverEffectRows = true;
      this.extendedGridServices.Name = "extendedGridServices";
      this.extendedGridServices.NoDataPrompt = "No Dataelements found...";
      this.extendedGridServices.OwnerWorkItem = null;
      this.extendedGridServices.PrintTorderelIcon = false;
      this.extendedGridServices.PrintFooter = false;
      this.extendedGridServices.PrintHeader = false;
      this.extendedGridServices.PrintOrientationLandscape = false;
      this.extendedGridServices.ResetColumnCaption = true;
      this.extendedGridServices.SelectedValue = null;
      this.extendedGridServices.SimpleSearchProvider = null;
      this.extendedGridServices.SingleBand = true;
      this.extendedGridServices.Size = new System.Drawing.Size(361, 480);
      this.extendedGridServices.TabIndex = 3;
      this.extendedGridServices.UseDefaultColors = true;
      this.extendedGridServices.ValueMember = null;
      this.extendedGridServices.SelectionChanged += new System.EventHandler<Torderel.Framework.Windows.Controls.SelectionChangedEventArgs>(this.ExtendedGridServicesSelectionChanged);
      // 
      // contextMenuStripPropertyGrid
      // 
      this.contextMenuStripPropertyGrid.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.viewPropertyToolStripMenuItem});
      this.contextMenuStripPropertyGrid.Name = "contextMenuStripPropertyGrid";
      this.contextMenuStripPropertyGrid.Size = new System.Drawing.Size(148, 26);
      // 
      // viewPropertyToolStripMenuItem
      // 
      this.viewPropertyToolStripMenuItem.Image = ((System.Drawing.Image)(resources.GetObject("viewPropertyToolStripMenuItem.Image")));
      this.viewPropertyToolStripMenuItem.Name = "viewPropertyToolStripMenuItem";
      this.viewPropertyToolStripMenuItem.Size = new System.Drawing.Size(147, 22);
      this.viewPropertyToolStripMenuItem.Text = "View Property";
      this.viewPropertyToolStripMenuItem.Click += new System.EventHandler(this.ViewPropertyToolStripMenuItemClick);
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
      // ServicesForm
      // 
      this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
      this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
      this.BackColor = Color.FromArgb(216, 231, 190);
      this.ClientSize = new System.Drawing.Size(784, 564);
      this.Controls.Add(this.splitContainer1);
      this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
      this.Name = "ServicesForm";
      this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
      this.Text = "Diagnostics - Services";
      this.Load += new System.EventHandler(this.ServicesFormLoad);
      this.splitContainer1.Panel1.ResumeLayout(false);
      this.splitContainer1.Panel1.PerformLayout();
      this.splitContainer1.Panel2.ResumeLayout(false);
      this.splitContainer1.ResumeLayout(false);
      this.splitContainer2.Panel1.ResumeLayout(false);
      this.splitContainer2.Panel2.ResumeLayout(false);
      this.splitContainer2.ResumeLayout(false);
      this.splitContainer3.Panel1.ResumeLayout(false);
      this.splitContainer3.ResumeLayout(false);
      this.contextMenuStripPropertyGrid.ResumeLayout(false);
      this.ResumeLayout(false);
    }
  }
}
