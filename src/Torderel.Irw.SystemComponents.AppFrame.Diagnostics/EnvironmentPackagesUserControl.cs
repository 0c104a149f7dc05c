/*
 * Shows the configuration packages reported by the work item's IConfigDBManager service in a grid,
 * with a property grid beside it for the selected package. The work-item constructor reads the
 * package array once, before any controls exist. On Load, Init writes the package count to the
 * label and fills a DataTable with the Id, name, install status and a hidden column holding the
 * package object itself. Selecting a row puts that hidden package into the property grid. The
 * button opens the property grid's selected item in a modal viewer, choosing the form by
 * DiagnosticsCockpitWorkItem.UseRuntimeObjectExplorer.
 */
#region Using Declarations

using System;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Windows.Forms;
using Torderel.ConfigDB;
using Torderel.Framework.Diagnostics;
using Torderel.Framework.Windows.Controls;
using Torderel.Framework.WorkItemModel;
using Torderel.Irw.SystemComponents.AppFrame.Interface;

#endregion Using Declarations

namespace Torderel.Irw.SystemComponents.AppFrame.Diagnostics
{
	/// <summary>
	/// User control for display some information
	/// </summary>
	public class EnvironmentPackagesUserControl: UserControl
	{
		
		
		
		#region Private Fields
		
		private readonly IConfigDBManager configDbManager;
		/// <summary>
		/// Read only in the work-item constructor, so the list is never refreshed. With the default
		/// constructor it stays null, and the control then shows "No packages found." with an empty
		/// grid.
		/// </summary>
		private readonly IConfigPackage[] packages;
		private WorkItem parentWorkItem;
		
		private IContainer components;
		private SplitContainer splitContainer1;
		private SplitContainer splitContainer2;
		private Button buttonViewSelectedGridItem;
		private ExtendedGrid extendedGridPackages;
		private PropertyGrid propertyGrid1;
		private Label labelInfo;
		
		#endregion Private Fields
		
		
		
		#region Public Constructors
		
		/// <summary>
		/// Default Constructor
		/// </summary>
		public EnvironmentPackagesUserControl()
		{
			this.InitializeComponent();
			
			// Must follow InitializeComponent, which creates the grid and sets UseDefaultColors to
			// true. Running earlier would hit a null field or be overwritten.
			this.extendedGridPackages.UseDefaultColors = false;
			this.extendedGridPackages.RowAlternateBackColor = Color.FromArgb(216,231,190);
			this.extendedGridPackages.SelectionBackColor = Color.FromArgb(165,200,130);
		}

		public EnvironmentPackagesUserControl(WorkItem parentWorkItem)
		{
			// Checked before Services is used, so a null work item fails here with a named
			// argument.
			Guard.ArgumentNotNull(parentWorkItem, "parentWorkItem");
			this.parentWorkItem = parentWorkItem;
			this.configDbManager = this.parentWorkItem.Services.Get<IConfigDBManager>();
			// Runs before InitializeComponent because it touches no controls. The array is only
			// used later, when Load fires.
			this.packages = this.configDbManager.ConfigDB.GetPackages();

			this.InitializeComponent();

			this.extendedGridPackages.UseDefaultColors = false;
			this.extendedGridPackages.RowAlternateBackColor = Color.FromArgb(216,231,190);
			this.extendedGridPackages.SelectionBackColor = Color.FromArgb(165,200,130);
		}
		#endregion Public Constructors
		
		#region Public Properties

		/// <summary>
		/// Gets or sets the ParentWorkItem
		/// </summary>
		public WorkItem ParentWorkItem
		{
			get { return this.parentWorkItem; }
			set { this.parentWorkItem = value; }
		}
		
		#endregion Public Properties
		
		#region Event receivers
		
		void EnvironmentComponentsUserControlLoad(object sender, EventArgs e)
		{
			Init();
		}
		
		void ButtonViewSelectedGridItemClick(object sender, EventArgs e)
		{
			// With no object selected the click does nothing. With an object but no selected item,
			// it shows a message instead.
			if (this.propertyGrid1.SelectedObject != null)
			{
				if (this.propertyGrid1.SelectedGridItem != null)
				{
					if (!DiagnosticsCockpitWorkItem.UseRuntimeObjectExplorer)
					{
						// The using block disposes the viewer once the modal dialog closes.
						using (PropertyGridForm selectedGridItemForm = new PropertyGridForm(this.parentWorkItem, this.propertyGrid1.SelectedGridItem.Value))
						{
							selectedGridItemForm.ObjectName = this.propertyGrid1.SelectedGridItem.Label;
							selectedGridItemForm.ShowDialog(this);
						}
					}
					else
					{
						using (RuntimeObjectExplorerForm selectedGridItemForm = new RuntimeObjectExplorerForm(this.parentWorkItem, this.propertyGrid1.SelectedGridItem.Value))
						{
							selectedGridItemForm.ObjectName = this.propertyGrid1.SelectedGridItem.Label;
							selectedGridItemForm.ShowDialog(this);
						}
					}
				}
				else
				{
					MessageBox.Show(this, "No item in property grid is selected", "Show selected grid item",
					                MessageBoxButtons.OK, MessageBoxIcon.Information);
				}
			}
		}
		
		void ExtendedGridComponentsSelectionChanged(object sender, SelectionChangedEventArgs e)
		{
			// Only the first selected row is used, and only if it is a data row. Otherwise the
			// property grid keeps its previous object.
			if (e.Selection != null && e.Selection.Rows.Count > 0 && e.Selection.Rows[0].IsDataRow)
			{
				// The "Object" column holds the package added in InitExtendedGridPackages. If that
				// value is not an IConfigPackage, the cast yields null and the property grid is
				// cleared.
				IConfigPackage selection = (e.Selection.Rows[0].BindedObject as DataRowView).Row["Object"] as IConfigPackage;
				this.propertyGrid1.SelectedObject = selection;
			}
		}
		
		#endregion Event receivers
		
		#region Protected Methods

		/// <summary>
		/// Releases the resources used by the control.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if (disposing && (this.components != null))
			{
				this.components.Dispose();
			}

			base.Dispose(disposing);
		}

		#endregion Protected Methods
		
		#region Private Methods
		
		/// <summary>
		/// Initalize the environment component User Control
		/// </summary>
		private void Init()
		{
			if (this.packages != null)
			{
				// For example, 3 packages give "3 packages found.". An empty array gives "0
				// packages found." and the grid is then left unfilled.
				this.labelInfo.Text = this.packages.Length.ToString() + " packages found.";
			}
			else
			{
				this.labelInfo.Text = "No packages found.";
			}
			
			InitExtendedGridPackages();
		}
		
		private void InitExtendedGridPackages()
		{
			// A null or empty array leaves the grid without a DataSource.
			if (this.packages != null && this.packages.Length > 0)
			{
				DataSet DS = new DataSet();
				DataTable componentsTable = new DataTable();
				componentsTable.Columns.Add("Id");
				componentsTable.Columns.Add("Name");
				componentsTable.Columns.Add("InstallOk");
				componentsTable.Columns.Add("Object", typeof(object));

				foreach (IConfigPackage package in this.packages)
				{
                  bool isSuccessfullyInstalled = false;
				  // A package whose check throws is listed as False, and the loop continues with
				  // the remaining packages.
				  try
				  {
					  isSuccessfullyInstalled = package.IsSuccessfullyInstalled();
				  }
				  catch (Exception)
				  {
				  }
				  // The first three columns were added without a type, so they hold strings. The
				  // package itself goes into the typed "Object" column for later selection.
				  componentsTable.Rows.Add(package.ComponentId, package.ProductName, isSuccessfullyInstalled.ToString(), package);
				}

				DS.Tables.Add(componentsTable);

				this.extendedGridPackages.DataSource = DS;
				
				this.extendedGridPackages.AddSortedColumns(0, "Id");
				
				// Done after DataSource is assigned, because the grid's columns come from the
				// bound table.
				this.extendedGridPackages.GetColumn(0, "Object").Visible = false;
			}
		}

		private void InitializeComponent()
		{
			this.splitContainer1 = new SplitContainer();
			this.splitContainer2 = new SplitContainer();
			this.extendedGridPackages = new ExtendedGrid();
			this.propertyGrid1 = new PropertyGrid();
			this.labelInfo = new Label();
			this.buttonViewSelectedGridItem = new Button();
			this.splitContainer1.Panel1.SuspendLayout();
			this.splitContainer1.Panel2.SuspendLayout();
			this.splitContainer1.SuspendLayout();
			this.splitContainer2.Panel1.SuspendLayout();
			this.splitContainer2.Panel2.SuspendLayout();
			this.splitContainer2.SuspendLayout();
			this.SuspendLayout();
			// 
			// splitContainer1
			// 
			this.splitContainer1.Dock = DockStyle.Fill;
			this.splitContainer1.FixedPanel = FixedPanel.Panel2;
			this.splitContainer1.IsSplitterFixed = true;
			this.splitContainer1.Location = new Point(0, 0);
			this.splitContainer1.Name = "splitContainer1";
			this.splitContainer1.Orientation = Orientation.Horizontal;
			this.splitContainer1.Panel1.Controls.Add(this.splitContainer2);
			this.splitContainer1.Panel2.Controls.Add(this.labelInfo);
			this.splitContainer1.Panel2.Controls.Add(this.buttonViewSelectedGridItem);
			this.splitContainer1.Size = new Size(471, 248);
			this.splitContainer1.SplitterDistance = 204;
			this.splitContainer1.TabIndex = 0;
			// 
			// splitContainer2
			// 
			this.splitContainer2.Dock = DockStyle.Fill;
			this.splitContainer2.Location = new Point(0, 0);
			this.splitContainer2.Name = "splitContainer2";
			this.splitContainer2.Panel1.Controls.Add(this.extendedGridPackages);
			this.splitContainer2.Panel2.Controls.Add(this.propertyGrid1);
			this.splitContainer2.Size = new Size(471, 204);
			this.splitContainer2.SplitterDistance = 223;
			this.splitContainer2.TabIndex = 0;
			// 
			// extendedGridPackages
			// 
			this.extendedGridPackages.BodyContextMenuKey = null;
			this.extendedGridPackages.CalcFrequency = CalcFrequency.Default;
			this.extendedGridPackages.CommandBarHost = null;
			this.extendedGridPackages.DataSourceChangedOption = DataSourceChangedOptions.ResetColumns;
			this.extendedGridPackages.DefaultSettingsContextKey = null;
			this.extendedGridPackages.Dock = DockStyle.Fill;
			this.extendedGridPackages.FilterVisible = true;
			this.extendedGridPackages.GridSettingsChanged = true;
			this.extendedGridPackages.GroupByRowContextMenuKey = null;
			this.extendedGridPackages.HeaderContextMenuKey = null;
			this.extendedGridPackages.HeadersStyle = GridHeadersStyle.Standard;
			this.extendedGridPackages.InputDataPrompt = "Bitte geben Sie ein Filterkriterium ein.";
			this.extendedGridPackages.Key = null;
			this.extendedGridPackages.Location = new Point(0, 0);
			this.extendedGridPackages.MenuStyle = MenuStyle.Default;
			this.extendedGridPackages.MouseHoverEffectRows = true;
			this.extendedGridPackages.Name = "extendedGridPackages";
			this.extendedGridPackages.NoDataPrompt = "null";
			this.extendedGridPackages.OwnerWorkItem = null;
			this.extendedGridPackages.PrintTorderelIcon = false;
			this.extendedGridPackages.PrintFooter = false;
			this.extendedGridPackages.PrintHeader = false;
			this.extendedGridPackages.PrintOrientationLandscape = false;
			this.extendedGridPackages.ResetColumnCaption = true;
			this.extendedGridPackages.SelectedValue = null;
			this.extendedGridPackages.SimpleSearchProvider = null;
			this.extendedGridPackages.SingleBand = true;
			this.extendedGridPackages.Size = new Size(223, 204);
			this.extendedGridPackages.TabIndex = 4;
			this.extendedGridPackages.UseDefaultColors = true;
			this.extendedGridPackages.ValueMember = null;
			this.extendedGridPackages.SelectionChanged += new EventHandler<SelectionChangedEventArgs>(this.ExtendedGridComponentsSelectionChanged);
			// 
			// propertyGrid1
			// 
			this.propertyGrid1.Dock = DockStyle.Fill;
			this.propertyGrid1.HelpVisible = false;
			this.propertyGrid1.LineColor = Color.FromArgb(165, 200, 130);
			this.propertyGrid1.Location = new Point(0, 0);
			this.propertyGrid1.Name = "propertyGrid1";
			this.propertyGrid1.PropertySort = PropertySort.Alphabetical;
			this.propertyGrid1.Size = new Size(244, 204);
			this.propertyGrid1.TabIndex = 5;
			this.propertyGrid1.ToolbarVisible = false;
			// 
			// labelInfo
			// 
			this.labelInfo.AutoSize = true;
			this.labelInfo.Location = new Point(12, 14);
			this.labelInfo.Name = "labelInfo";
			this.labelInfo.Size = new Size(47, 13);
			this.labelInfo.TabIndex = 10;
			this.labelInfo.Text = "labelInfo";
			// 
			// buttonViewSelectedGridItem
			// 
			this.buttonViewSelectedGridItem.Anchor = AnchorStyles.Top | AnchorStyles.Right;
			this.buttonViewSelectedGridItem.BackColor = SystemColors.Control;
			this.buttonViewSelectedGridItem.Location = new Point(360, 9);
			this.buttonViewSelectedGridItem.Name = "buttonViewSelectedGridItem";
			this.buttonViewSelectedGridItem.Size = new Size(97, 23);
			this.buttonViewSelectedGridItem.TabIndex = 9;
			this.buttonViewSelectedGridItem.Text = "View Property";
			this.buttonViewSelectedGridItem.UseVisualStyleBackColor = false;
			this.buttonViewSelectedGridItem.Click += new EventHandler(this.ButtonViewSelectedGridItemClick);
			// 
			// EnvironmentPackagesUserControl
			// 
			this.AutoScaleDimensions = new SizeF(6F, 13F);
			this.AutoScaleMode = AutoScaleMode.Font;
			this.BackColor = Color.Transparent;
			this.Controls.Add(this.splitContainer1);
			this.Name = "EnvironmentPackagesUserControl";
			this.Size = new Size(471, 248);
			this.Load += new EventHandler(this.EnvironmentComponentsUserControlLoad);
			this.splitContainer1.Panel1.ResumeLayout(false);
			this.splitContainer1.Panel2.ResumeLayout(false);
			this.splitContainer1.Panel2.PerformLayout();
			this.splitContainer1.ResumeLayout(false);
			this.splitContainer2.Panel1.ResumeLayout(false);
			this.splitContainer2.Panel2.ResumeLayout(false);
			this.splitContainer2.ResumeLayout(false);
			this.ResumeLayout(false);
		}
		#endregion Private Methods
	}
}
