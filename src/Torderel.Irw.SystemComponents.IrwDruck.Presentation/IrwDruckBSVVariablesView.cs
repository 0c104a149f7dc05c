/*
 * Shows a tree-like grid, filled from the controller's data source, inside a view that opens as a
 * modal, resizable window. The constructor builds the child controls and registers the smart part
 * infos. OnLoad then raises RefreshSmartPartInfo, attaches and fills the grid, expands every node
 * and creates a context menu whose two items collapse or expand all nodes. Dragging a selected row
 * starts a copy drag that carries the row's value as text.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using Torderel.Framework.ObjectBuilder;
using Torderel.Framework.PresentationModel.SmartParts;
using Torderel.Framework.Diagnostics;
using Torderel.Irw.SystemComponents.IrwDruck.Presentation.BSV;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using Torderel.Framework.Windows.Forms;
using Torderel.Irw.Windows.Forms.ViewBinding;
using static Torderel.Irw.SystemComponents.IrwDruck.Presentation.TreeBuilder;
using System.Reflection.Emit;
using Torderel.Framework.PresentationModel.CommandBars;
using Torderel.Framework.SettingsModel;
using System.Xml.Serialization;
using Torderel.Framework.Windows.Controls;
using System.Xml.Schema;
using Torderel.Irw.SystemComponents.IrwDruck.Kernel.Business.BSV;
using Torderel.Framework.ActionModel;
using Torderel.Framework.Windows.Controls.Interface;

namespace Torderel.Irw.SystemComponents.IrwDruck.Presentation
{
	using IrwDruckBSVVariablesController = global::Torderel.Irw.SystemComponents.IrwDruck.Presentation.BSV.IrwDruckBSVVariablesController;

	[SmartPart("Torderel.Irw.SystemComponents.IrwDruck.InternalShares.IrwDruckBSVVariablesSmartPart")]
	[ActionContext("View")]
	public class IrwDruckBSVVariablesView : UserControlBase, ISmartPartInfoProvider
	{
		/// <summary>
		/// Key under which LoadContextMenu registers the command bar host for this view's context
		/// menu.
		/// </summary>
		private const string CommandBarHostKey = "DesignerControlView.DesignView.ReportData.ContextMenue";
		private ICommandBarHost mCommandBarHost;
		private ICommandBarControlTemplate mContextMenuContainer;

		private System.ComponentModel.IContainer components;
		private SmartPartInfo smartPartInfo;
		private ZoneSmartPartInfo zoneSmartPartInfo1;
		private SmartPartInfoProvider infoProvider;
		private ExtendedPanel extendedPanel1;

		#region Fields (4) 
		/// <summary>
		/// Set through the object builder. PopulateGrid calls its GetDataSource during OnLoad, so
		/// it must be assigned before the control loads.
		/// </summary>
		[CreateNew]
		public IrwDruckBSVVariablesController Controller { get; set; }

		WindowSmartPartInfo windowSmartPartInfo;

		#endregion Fields 

        #region Properties 

        /// <summary>
        /// Created with the field but only given a parent, docked and wired in CreateUi.
        /// </summary>
        private ExtendedGrid mGrid = new ExtendedGrid();


		#endregion Properties 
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

			// Drops the grid reference after the base class has disposed the child controls, which
			// include the grid through extendedPanel1.
			mGrid = null;
		}

		public IrwDruckBSVVariablesView()
		{
			InitializeComponent();
			InitializeSmartPartInfos();
		}
		protected override void OnLoad( EventArgs e )
		{
			// Listeners are notified before the base Load handling runs.
			FireRefreshSmartPartInfo();
			base.OnLoad( e );
			// The order matters: the grid gets its parent before data is bound, ExpandAll needs
			// the rows that PopulateGrid creates, and the menu is attached last.
			CreateUi();
			PopulateGrid();
			mGrid.ExpandAll();
			LoadContextMenu();
		}
		private void CreateUi()
		{
			mGrid.Parent = extendedPanel1;
			mGrid.Dock = DockStyle.Fill;
			mGrid.Visible = true;
			mGrid.CreateControl();
			// Dragging a selection starts the text drag in m_Grid_SelectionDrag.
			mGrid.SelectionDrag += new EventHandler<System.ComponentModel.CancelEventArgs>(m_Grid_SelectionDrag);
			mGrid.DoubleClickRowAction = DoubleClickRowAction.AcceptDialog;

		}

		private void FireRefreshSmartPartInfo()
		{
			// Copying the delegate to a local keeps the null check and the call on the same
			// subscriber list.
			EventHandler handler = RefreshSmartPartInfo;

			if (handler != null)
				handler( this, EventArgs.Empty );
		}

		public event EventHandler RefreshSmartPartInfo;


		public ISmartPartInfo GetSmartPartInfo( Type smartPartInfoType )
		{
			return infoProvider.GetSmartPartInfo( smartPartInfoType );
		}

		private void InitializeSmartPartInfos()
		{
			// The window info below reuses this title.
			smartPartInfo.Title = "Bausteine verwalten";

			// Makes the view open as a modal dialog centred on its parent, at least 800 by 600,
			// with no minimize box and no taskbar entry.
			windowSmartPartInfo = new WindowSmartPartInfo()
			{
				Title = smartPartInfo.Title,
				BorderStyle = FormBorderStyle.Sizable,
				MaximizeBox = true,
				MinimizeBox = false,
				Modal = true,
				MinimumSize = new Size( 800, 600 ),
				ShowInTaskbar = false,
				StartPosition = FormStartPosition.CenterParent
			};

			infoProvider.Items.Add(windowSmartPartInfo);
		}

		private void PopulateGrid()
		{

			// Allows up to four nested bands, single selection and auto-sized columns, with column
			// headers hidden.
			mGrid.MaxBandDepth = 4;
			mGrid.DataSource = Controller.GetDataSource();
			mGrid.MultiSelect = false;
			mGrid.PerformAutoSizeIncludeHeaders = false;
			mGrid.PerformAutoSizeType = PerformAutoSizeType.Columns;
			mGrid.AutoFitStyle = AutoFitStyle.ResizeAllColumns;
			mGrid.SetAllColumnHeadersVisible( false );
			mGrid.PerformAutoSize();
		}

		/// <summary>
		/// Registers the menu or tool bar commands if any and creates the underlying menu or tool bar.
		/// </summary>
		private void LoadContextMenu()
		{
			mCommandBarHost = CommandBarManager.AddNewHost( CommandBarHostKey, WorkItem );
			// Removing the handler before adding it keeps a single subscription if this method
			// runs again for the same host.
			mCommandBarHost.CommandBarHostEvent -= OnToolButtonClicked;
			mCommandBarHost.CommandBarHostEvent += OnToolButtonClicked;

			if( mCommandBarHost != null )
			{
				// The keys created here must match the cases in OnToolButtonClicked.
				mContextMenuContainer = mCommandBarHost.AddNewControlTemplate( "VariablesMenue", "VariablesMenue", CommandBarControlTemplateStyle.Menu );

				if( mContextMenuContainer != null )
				{
					
					var mCollapse = mCommandBarHost
						.AddNewControlTemplate("VariablesMenue.Collapse", "Alle Knoten zuklappen", CommandBarControlTemplateStyle.MenuItem);

					if (mCollapse != null)
						mContextMenuContainer.AddControlTemplate(mCollapse);
				
					var mExpandAll = mCommandBarHost
						.AddNewControlTemplate("VariablesMenue.ExpandAll", "Alle Knoten aufklappen", CommandBarControlTemplateStyle.MenuItem);

					if (mExpandAll != null)
						mContextMenuContainer.AddControlTemplate(mExpandAll);

				}

				// The context menu opens on this whole control, found by the container key created
				// above.
				mCommandBarHost.AttachContextMenu( this, "VariablesMenue" );
			}
		}

		/// <summary>
		///	Erweitert oder komprimiert das Treeview
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void OnToolButtonClicked( object sender, CommandBarHostEventArgs e )
		{
			// Keys other than the two created in LoadContextMenu are ignored.
			switch (e.ControlTemplate.Key)
			{

				case "VariablesMenue.Collapse":
					{
						mGrid.CollapseAll();
						break;
					}
				case "VariablesMenue.ExpandAll":
					{
						mGrid.ExpandAll();
						break;
					}
			}

		}


		void m_Grid_SelectionDrag( object sender, System.ComponentModel.CancelEventArgs e )
		{
			try
			{
				// Only the first selected row is used; MultiSelect is off, so there is at most
				// one.
				var element = mGrid.Selection.Rows[0].ResolvedBindedObject as GridTreeTypElement;
				object objectToDrag = null;

				if( element != null )
				{
					string txt;
					if( element.Value is IVariable  varble )
					{
						// For example, a variable with TextConstant "X1" and DisplayName "Kunde"
						// becomes <var id="X1" text="Kunde" />.
						txt = String.Format( "<var id=\"{0}\" text=\"{1}\" />", varble.TextConstant, varble.DisplayName );
					}
					else
					{
						// Values that are not variables are dragged as their plain string form.
						txt = element.Value.ToString();
					}

					DataObject obj = new DataObject();
					obj.SetData( txt );

					objectToDrag = obj;
				}



				// Nothing is dragged when the row is not bound to a GridTreeTypElement; otherwise
				// the drag allows copy only.
				if( objectToDrag != null )
					DoDragDrop( objectToDrag, DragDropEffects.Copy );
			}
			catch
			{
			}
		}

		#region Component Designer generated code

		/// <summary>
		/// Registers the basic smart part info and a zone info for the "BSVVariables" zone, and
		/// adds the grey panel that CreateUi later fills with the grid.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			this.smartPartInfo = new SmartPartInfo();
			this.infoProvider = new SmartPartInfoProvider();
			this.zoneSmartPartInfo1 = new ZoneSmartPartInfo();
			this.extendedPanel1 = new ExtendedPanel(this.components);
			((System.ComponentModel.ISupportInitialize)(this.extendedPanel1)).BeginInit();
			this.SuspendLayout();
			// 
			// smartPartInfo
			// 
			this.smartPartInfo.Description = "";
			this.smartPartInfo.Title = "Bausteine verwalten";
			this.infoProvider.Items.Add(this.smartPartInfo);
			// 
			// zoneSmartPartInfo1
			// 
			this.zoneSmartPartInfo1.Description = "";
			this.zoneSmartPartInfo1.Dock = DockStyle.Fill;
			this.zoneSmartPartInfo1.Title = "";
			this.zoneSmartPartInfo1.ZoneName = "BSVVariables";
			this.infoProvider.Items.Add(this.zoneSmartPartInfo1);
			// 
			// extendedPanel1
			// 
			this.extendedPanel1.BackColor = Color.FromArgb(190, 190, 190);
			this.extendedPanel1.Dock = DockStyle.Fill;
			this.extendedPanel1.Location = new Point(0, 0);
			this.extendedPanel1.Name = "extendedPanel1";
			this.extendedPanel1.Size = new Size(363, 336);
			this.extendedPanel1.TabIndex = 1;
			// 
			// IrwDruckBSVVariablesView
			// 
			this.AutoScaleDimensions = new SizeF(6F, 13F);
			this.AutoScaleMode = AutoScaleMode.Font;
			this.Controls.Add(this.extendedPanel1);
			this.Name = "IrwDruckBSVVariablesView";
			this.Size = new Size(363, 336);
			((System.ComponentModel.ISupportInitialize)(this.extendedPanel1)).EndInit();
			this.ResumeLayout(false);
		}

		#endregion
	}
}
