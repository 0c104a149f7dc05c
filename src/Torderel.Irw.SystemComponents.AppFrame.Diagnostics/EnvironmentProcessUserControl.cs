/*
 * Shows details of the running process in a runtime object explorer grid that is built in code
 * rather than in InitializeComponent. The grid is set to show process information, with
 * properties, events, fields and methods hidden. On Load the control selects itself into that
 * grid. A context-menu item and a link label both go to one handler, which opens the selected grid
 * item in a modal viewer chosen by DiagnosticsCockpitWorkItem.UseRuntimeObjectExplorer.
 * InitializeComponent must run before CreatePropertyGrid, because the grid needs the split
 * container and the context menu that it creates.
 */
#region Using Declarations

using System;
using System.Windows.Forms;
using Torderel.Framework.WorkItemModel;
using Torderel.Irw.SystemComponents.AppFrame.Diagnostics.RuntimeObjectExplorer;

#endregion Using Declarations

namespace Torderel.Irw.SystemComponents.AppFrame.Diagnostics
{
	/// <summary>
	/// User control for displaying information about the current process.
	/// </summary>
	public class EnvironmentProcessUserControl: UserControl
	{
		#region Private Fields

		private WorkItem parentWorkItem;
		/// <summary>
		/// Not registered in components, so Dispose releases it explicitly.
		/// </summary>
		private PropertyGridRuntimeObjectExplorer propertyGrid;
		private System.ComponentModel.IContainer components;
		private SplitContainer splitContainer1;
		private ContextMenuStrip contextMenuStripPropertyGrid;
		private ToolStripMenuItem viewPropertyToolStripMenuItem;
		private LinkLabel linkLabelProperties;

		#endregion Private Fields
		
		#region Public Constructors
		
		/// <summary>
		/// Default Constructor
		/// </summary>
		public EnvironmentProcessUserControl()
		{
			// This order is required: CreatePropertyGrid adds the grid to splitContainer1 and
			// attaches contextMenuStripPropertyGrid, both created by InitializeComponent.
			InitializeComponent();
			CreatePropertyGrid();
		}

		/// <summary>
		/// Constructor
		/// </summary>
		public EnvironmentProcessUserControl(WorkItem parentWorkItem)
		{
			// The work item is not checked. It is only passed on to the viewer forms.
			this.parentWorkItem = parentWorkItem;
			InitializeComponent();
			CreatePropertyGrid();
		}

		/// <summary>
		/// Releases unmanaged and - optionally - managed resources.
		/// </summary>
		/// <param name="disposing">
		/// True, to release both managed and unmanaged resources; false, to
		/// release only unmanaged resources.
		/// </param>
		protected override void Dispose( bool disposing )
		{
			// Nulling the field makes a second Dispose call skip the grid.
			if( disposing && !IsDisposed && propertyGrid != null )
			{
				propertyGrid.Dispose();
				propertyGrid = null;
			}

			if( disposing && ( components != null ) )
			{
				components.Dispose();
			}

			base.Dispose( disposing );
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
		
		void EnvironmentConfigDbUserControlLoad(object sender, EventArgs e)
		{
			// The control itself is inspected. Since ShowProcessInfo is on and ShowProperties is
			// off, the grid shows process details rather than this control's properties.
			this.propertyGrid.SelectedObject = this;
		}
		
		void ViewPropertyToolStripMenuItemClick(object sender, EventArgs e)
		{
			// With nothing selected the action does nothing. With no grid item selected it shows a
			// message.
			if (this.propertyGrid.SelectedObject != null)
			{
				if (this.propertyGrid.SelectedGridItem != null)
				{
					if (!DiagnosticsCockpitWorkItem.UseRuntimeObjectExplorer)
					{
						using (PropertyGridForm selectedGridItemForm = new PropertyGridForm(this.parentWorkItem, this.propertyGrid.SelectedGridItem.Value))
						{
							selectedGridItemForm.ObjectName = this.propertyGrid.SelectedGridItem.Label;
							selectedGridItemForm.ShowDialog(this);
						}
					}
					else
					{
						using (RuntimeObjectExplorerForm selectedGridItemForm = new RuntimeObjectExplorerForm(this.parentWorkItem, this.propertyGrid.SelectedGridItem.Value))
						{
							selectedGridItemForm.ObjectName = this.propertyGrid.SelectedGridItem.Label;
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
		
		void LinkLabelPropertiesLinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
		{
			// The link reuses the menu handler. EventArgs.Empty is enough because the handler
			// ignores its arguments.
			ViewPropertyToolStripMenuItemClick(sender, EventArgs.Empty);
		}

		#endregion Event receivers
		
		#region Private Methods

		private void CreatePropertyGrid()
		{
			// The ContextMenuStrip assignment needs contextMenuStripPropertyGrid to exist already,
			// which InitializeComponent guarantees.
			this.propertyGrid = new PropertyGridRuntimeObjectExplorer { TabIndex = 0,
														   CommandsActiveLinkColor = System.Drawing.SystemColors.ActiveCaption,
														   CommandsDisabledLinkColor = System.Drawing.SystemColors.ControlDark,
														   CommandsLinkColor = System.Drawing.SystemColors.ActiveCaption,
														   Dock = DockStyle.Fill,
														   LineColor = System.Drawing.SystemColors.ScrollBar,
														   Location = new System.Drawing.Point(0, 0),
														   Name = "propertyGrid",
														   PropertySort = PropertySort.Alphabetical,
														   ShowProcessInfo = true, 
														   ShowProperties = false, 
														   ShowEvents = false,
                                                           ShowFields = false,
                                                           ShowMethods = false,
														   ShowAllProperties = false,
													       ContextMenuStrip = this.contextMenuStripPropertyGrid
				                            };
			// Assigned after the initializer, so this colour replaces the ScrollBar LineColor set
			// above.
			this.propertyGrid.LineColor = System.Drawing.Color.FromArgb(165, 200, 130);
			this.propertyGrid.HelpBackColor = System.Drawing.Color.FromArgb(165, 200, 130);
			this.propertyGrid.HelpForeColor = System.Drawing.Color.DarkBlue;

			// The grid fills the upper panel. The lower, fixed-size panel holds only the link
			// label.
			this.splitContainer1.Panel1.Controls.Add(this.propertyGrid);
		}

		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(EnvironmentProcessUserControl));
			this.splitContainer1 = new SplitContainer();
			this.contextMenuStripPropertyGrid = new ContextMenuStrip(this.components);
			this.viewPropertyToolStripMenuItem = new ToolStripMenuItem();
			this.linkLabelProperties = new LinkLabel();
			this.splitContainer1.Panel2.SuspendLayout();
			this.splitContainer1.SuspendLayout();
			this.contextMenuStripPropertyGrid.SuspendLayout();
			this.SuspendLayout();
			// 
			// splitContainer1
			// 
			this.splitContainer1.Dock = DockStyle.Fill;
			this.splitContainer1.FixedPanel = FixedPanel.Panel2;
			this.splitContainer1.IsSplitterFixed = true;
			this.splitContainer1.Location = new System.Drawing.Point(0, 0);
			this.splitContainer1.Name = "splitContainer1";
			this.splitContainer1.Orientation = Orientation.Horizontal;
			this.splitContainer1.Panel2.Controls.Add(this.linkLabelProperties);
			this.splitContainer1.Size = new System.Drawing.Size(471, 248);
			this.splitContainer1.SplitterDistance = 221;
			this.splitContainer1.SplitterWidth = 1;
			this.splitContainer1.TabIndex = 0;
			// 
			// contextMenuStripPropertyGrid
			// 
			this.contextMenuStripPropertyGrid.Items.AddRange(new ToolStripItem[] {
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
			this.viewPropertyToolStripMenuItem.Click += new EventHandler(this.ViewPropertyToolStripMenuItemClick);
			// 
			// linkLabelProperties
			// 
			this.linkLabelProperties.Anchor = AnchorStyles.Top | AnchorStyles.Right;
			this.linkLabelProperties.AutoSize = true;
			this.linkLabelProperties.LinkColor = System.Drawing.Color.DarkGreen;
			this.linkLabelProperties.Location = new System.Drawing.Point(339, 6);
			this.linkLabelProperties.Name = "linkLabelProperties";
			this.linkLabelProperties.Size = new System.Drawing.Size(122, 13);
			this.linkLabelProperties.TabIndex = 5;
			this.linkLabelProperties.TabStop = true;
			this.linkLabelProperties.Text = "View Property Properties";
			this.linkLabelProperties.LinkClicked += new LinkLabelLinkClickedEventHandler(this.LinkLabelPropertiesLinkClicked);
			// 
			// EnvironmentProcessUserControl
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = AutoScaleMode.Font;
			this.BackColor = System.Drawing.Color.Transparent;
			this.Controls.Add(this.splitContainer1);
			this.Name = "EnvironmentProcessUserControl";
			this.Size = new System.Drawing.Size(471, 248);
			this.Load += new EventHandler(this.EnvironmentConfigDbUserControlLoad);
			this.splitContainer1.Panel2.ResumeLayout(false);
			this.splitContainer1.Panel2.PerformLayout();
			this.splitContainer1.ResumeLayout(false);
			this.contextMenuStripPropertyGrid.ResumeLayout(false);
			this.ResumeLayout(false);
		}
		#endregion Private Methods
	}
}
