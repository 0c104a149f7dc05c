/*
 * Lists every help link reference whose link is dead and lets the user delete such references. A
 * reference counts as dead when its link is null or when Helpers.FindHelpLink cannot find it in
 * the help manager. On Load the form fills a handler filter combo, builds the grid, restores the
 * saved layout and shows or hides the delete link. Each change of the filter rebuilds the grid.
 * Deleting removes the selected references from their help infos, drops help infos left empty from
 * their handler, sets Modified and rebuilds the grid. Layout settings are written back when the
 * form closes.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Globalization;
using System.Windows.Forms;
using Torderel.Framework;
using Torderel.Framework.PresentationModel;
using Torderel.Framework.PresentationModel.CommandBars;
using Torderel.Framework.PresentationModel.Help;
using Torderel.Framework.Windows.Controls;
using Torderel.Irw.Windows.Help.RuntimeDesigner.Properties;

namespace Torderel.Irw.Windows.Help.RuntimeDesigner
{
	/// <summary>
	/// Modeless-or-modal dialog whose Modified flag tells the caller after closing whether any help
	/// data was changed.
	/// </summary>
	internal class DeadHelpLinkRefsForm : Form
	{
		#region Fields (17) 

		/// <summary>
		/// Supplies the help manager whose handlers are scanned; Load dereferences it, so it must
		/// be set before the form is shown.
		/// </summary>
		private HelpDataIssues helpDataIssues;
		/// <summary>
		/// Key preselected in the filter combo; it is read only during Load, so set it before
		/// showing the form.
		/// </summary>
		private string initialHelpDataHandlerKey;
		private IContainer components;
		private SplitContainer splitContainer1;
		private Button buttonClose;
		private ContextMenuStrip contextMenuStripHelpLinkRefs;
		private ToolStripMenuItem toolStripMenuItemDeleteHelpLinkRef;
		private SplitContainer splitContainer2;
		private SplitContainer splitContainer5;
		private Label labelHelpLinkRefs;
		private PictureBox pictureBoxDeleteHelpLinkRef;
		private LinkLabel linkLabelDeleteHelpLinkRef;
		private ComboBox comboBoxHelpDataHandlers;
		private Label label1;
		private SplitContainer splitContainerHorizontal;
		private ExtendedGrid extendedGridHelpLinkRefs;
		private PropertyGrid propertyGridHelpLinkRef;

		#endregion Fields 

		#region Constructors (2) 

		/// <summary>
		/// Fields are stored before InitializeComponent, but nothing reads them until Load, so the
		/// order only matters relative to showing the form.
		/// </summary>
		public DeadHelpLinkRefsForm(HelpDataIssues helpDataIssues, UIWorkItem workItem, Control topControl, Control helpControl)
		{
			this.helpDataIssues = helpDataIssues;
			this.WorkItem = workItem;
			this.TopControl = topControl;
			this.HelpControl = helpControl;
			this.InitializeComponent();
			this.InitConstructor();
		}

		/// <summary>
		/// Leaves HelpDataIssues null; a caller using this constructor must assign it before Load
		/// runs.
		/// </summary>
		public DeadHelpLinkRefsForm()
		{
			this.InitializeComponent();
			this.InitConstructor();
		}

		#endregion Constructors 

		#region Properties (6) 

		public HelpDataIssues HelpDataIssues
		{
			get { return this.helpDataIssues; }
			set { this.helpDataIssues = value; }
		}

		public string InitialHelpDataHandlerKey
		{
			get { return this.initialHelpDataHandlerKey; }
			set { this.initialHelpDataHandlerKey = value; }
		}

		/// <summary>
		/// Gets a value indicating whether some IHelpLinkRefs have been deleted.
		/// </summary>
		/// <value>
		///   <c>true</c> if one or more IHelpLinkRef's have been deleted; otherwise, <c>false</c>.
		/// </value>
		public bool Modified { get; private set; }

		/// <summary>
		/// Gets or sets the work item.
		/// </summary>
		/// <value>
		/// The work item.
		/// </value>
		public UIWorkItem WorkItem { get; set; }

		/// <summary>
		/// Gets or sets the top control.
		/// </summary>
		/// <value>
		/// The top control.
		/// </value>
		public Control TopControl { get; set; }

		/// <summary>
		/// Gets or sets the help control.
		/// </summary>
		/// <value>
		/// The help control.
		/// </value>
		public Control HelpControl { get; set; }

		#endregion Properties 

		#region Methods (11) 

		// Protected Methods (1) 

		protected override void Dispose(bool disposing)
		{
			if (disposing && this.components != null)
			{
				this.components.Dispose();
			}
			base.Dispose(disposing);
		}

		// Private Methods (10) 

		private void DeadHelpLinkRefsFormLoad(object sender, EventArgs e)
		{
			// The combo is filled first because the grid filter reads its Text. Selecting an entry
			// there already raises SelectedIndexChanged, so the grid may be built twice. Saved
			// settings are applied after the grid is bound so the stored column layout matches the
			// bound columns.
			this.InitHelpDataHandlerComboBox();
			this.InitExtendedGridHelpLinkRefs();
			this.LoadSettings();
			this.EnableOrDisableLinkLabels();
		}

		private void DeadHelpLinkRefsFormFormClosed(object sender, FormClosedEventArgs e)
		{
			this.SaveSettings();
		}

		/// <summary>
		/// The button also has DialogResult OK, so ShowDialog returns OK when it closes the form.
		/// </summary>
		private void ButtonCloseClick(object sender, EventArgs e)
		{
			this.Close();
		}

		/// <summary>
		/// Each change of the filter rebuilds the grid from scratch, so the row count label always
		/// matches the current filter.
		/// </summary>
		private void ComboBoxHelpDataHandlersSelectedIndexChanged(object sender, EventArgs e)
		{
			this.InitExtendedGridHelpLinkRefs();
		}

		private void ToolStripMenuItemDeleteHelpLinkRefClick(object sender, EventArgs e)
		{
			this.DeleteSelectedHelpLinkRefs();
		}

		private void LinkLabelDeleteHelpLinkRefLinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
		{
			this.DeleteSelectedHelpLinkRefs();
		}

		private void InitConstructor()
		{
			// The designer leaves these texts empty, so every caption comes from the resources
			// here.
			this.buttonClose.Text = Resources.CloseButton;
			this.linkLabelDeleteHelpLinkRef.Text = Resources.DeleteHelpLinkRefs;
			this.Text = Resources.HrdDeadHelpLinkRefs;
			this.label1.Text = Resources.HelpDataHandler;
			this.labelHelpLinkRefs.Text = Resources.HelpLinkRefs;
			this.toolStripMenuItemDeleteHelpLinkRef.Text = Resources.DeleteHelpLinkRef;
			this.extendedGridHelpLinkRefs.NoDataPrompt = Resources.NoDeadHelpLinkRefsFound;
			this.extendedGridHelpLinkRefs.UseDefaultColors = false;
			this.extendedGridHelpLinkRefs.RowAlternateBackColor = Color.FromArgb(216, 231, 190);
			this.extendedGridHelpLinkRefs.SelectionBackColor = Color.FromArgb(165, 200, 130);
		}

		private void InitHelpDataHandlerComboBox()
		{
			// Index 0 is always the "All" entry, followed by handler keys in the manager's order.
			this.comboBoxHelpDataHandlers.Items.Add(Resources.All);
			foreach (IHelpDataHandler helpDataHandler in this.helpDataIssues.HelpManager.HelpDataHandlers)
			{
				this.comboBoxHelpDataHandlers.Items.Add(helpDataHandler.Key);
			}
			
			// With no key given, "All" is selected and every handler is scanned.
			if (string.IsNullOrEmpty(this.initialHelpDataHandlerKey))
			{
				this.comboBoxHelpDataHandlers.SelectedIndex = 0;
				return;
			}
			// Setting Text on a DropDownList combo selects the matching item. If no item matches,
			// nothing is selected, Text stays empty and the grid gets no rows, because the filter
			// then matches neither "All" nor any key.
			foreach (object item in this.comboBoxHelpDataHandlers.Items)
			{
				if (item.ToString() == this.initialHelpDataHandlerKey)
				{
					this.comboBoxHelpDataHandlers.Text = this.initialHelpDataHandlerKey;
				}
			}
		}

		private void InitExtendedGridHelpLinkRefs()
		{
			int count = 0;
			// The grid is detached before the table is rebuilt, so it never shows a half-filled
			// source.
			this.extendedGridHelpLinkRefs.DataSource = null;
			this.extendedGridHelpLinkRefs.BeginUpdate();
			DataSet ds = new DataSet {Locale = CultureInfo.InvariantCulture};
			DataTable dt = new DataTable {Locale = CultureInfo.InvariantCulture};

			dt.Columns.Add(Resources.Text);
			dt.Columns.Add(Resources.DataHandler);
			// Two hidden object columns carry the reference and its owning help info, so deletion
			// can reach the live objects from a selected row.
			dt.Columns.Add(Resources.HelpLinkRefObject, typeof(object));
			dt.Columns.Add(Resources.HelpInfoObject, typeof(object));

			foreach (IHelpDataHandler helpDataHandler in this.helpDataIssues.HelpManager.HelpDataHandlers)
			{
				if (this.comboBoxHelpDataHandlers.Text == Resources.All ||
					this.comboBoxHelpDataHandlers.Text == helpDataHandler.Key)
				{
					foreach (KeyValuePair<string, IHelpInfo> pair in helpDataHandler.HelpInfos)
					{
						foreach (IHelpLinkRef helpLinkRef in pair.Value.HelpLinkRefs)
						{
							// Example: a handler with two help infos of three references each, one
							// of them with a null link, adds one row and leaves count at 1.
							if (helpLinkRef.HelpLinkWithoutState == null || !Helpers.FindHelpLink(helpLinkRef.HelpLinkWithoutState, this.helpDataIssues.HelpManager))
							{
								dt.Rows.Add(helpLinkRef.PresentationRef, helpDataHandler.Key, helpLinkRef, pair.Value);
								count++;
							}
						}
					}
				}
			}
			ds.Tables.Add(dt);
			this.extendedGridHelpLinkRefs.DataSource = ds;
			// Rows are sorted by the visible text column.
			this.extendedGridHelpLinkRefs.AddSortedColumns(0, new[] {Resources.Text});
			this.extendedGridHelpLinkRefs.GetColumn(0, Resources.HelpLinkRefObject).Visible = false;
			this.extendedGridHelpLinkRefs.GetColumn(0, Resources.HelpInfoObject).Visible = false;
			IList<GridRow> rows = this.extendedGridHelpLinkRefs.GetRows();
			// The first row is selected and activated so the property grid area and the delete
			// actions have a current row after each rebuild.
			if (rows.Count > 0)
			{
				rows[0].Selected = true;
				rows[0].Activate();
				this.extendedGridHelpLinkRefs.ScrollGridRowIntoView(rows[0]);
			}
			this.extendedGridHelpLinkRefs.EndUpdate();
			// The label shows the row count followed by a resource suffix.
			this.labelHelpLinkRefs.Text = count.ToString(CultureInfo.InvariantCulture) + Resources.DeadHelpLinkRefsFound;
		}

		/// <summary>
		/// The Contains check skips references that are already gone. The data handler key stored
		/// in the row locates the handler from which a now-empty help info is removed.
		/// </summary>
		private void DeleteSelectedHelpLinkRefs()
		{
			bool modified = false;
			if (this.extendedGridHelpLinkRefs.Selection != null && this.extendedGridHelpLinkRefs.Selection.Rows.Count > 0)
			{
				foreach (GridRow row in this.extendedGridHelpLinkRefs.Selection.Rows)
				{
					if (row.IsDataRow)
					{
						IHelpInfo helpInfo = (IHelpInfo)((DataRowView)row.BindedObject).Row[Resources.HelpInfoObject];
						IHelpLinkRef helpLinkRef = (IHelpLinkRef)((DataRowView)row.BindedObject).Row[Resources.HelpLinkRefObject];
						if (helpInfo != null)
						{
							if (helpLinkRef != null)
							{
								if (helpInfo.HelpLinkRefs.Contains(helpLinkRef))
								{
									helpInfo.RemoveHelpLinkRef(helpLinkRef);
									modified = true;
									if (helpInfo.HelpLinkRefs.Count == 0)
									{
										string dataHandlerKey = ((DataRowView)row.BindedObject).Row[Resources.DataHandler] as string;
										if (!string.IsNullOrEmpty(dataHandlerKey))
										{
											IHelpDataHandler helpDataHandler =
												this.helpDataIssues.HelpManager.GetHelpDataHandler(dataHandlerKey);
											if (helpDataHandler != null)
											{
												helpDataHandler.RemoveHelpInfo(helpInfo);
											}
										}
									}
								}
							}
						}
					}
				}
			}
			// The grid is rebuilt only after the loop, so the selection being enumerated does not
			// change during iteration, and only when something was removed.
			if (modified)
			{
				this.Modified = true;
				this.InitExtendedGridHelpLinkRefs();
			}
		}

		/// <summary>
		/// Runs only during Load, so its result reflects the automatic selection of the first row
		/// after the initial grid build.
		/// </summary>
		private void EnableOrDisableLinkLabels()
		{
			if (this.extendedGridHelpLinkRefs.DataSource != null && this.extendedGridHelpLinkRefs.Selection.Rows.Count != 0)
			{
				this.linkLabelDeleteHelpLinkRef.Show();
				this.pictureBoxDeleteHelpLinkRef.Show();
			}
			else
			{
				this.linkLabelDeleteHelpLinkRef.Hide();
				this.pictureBoxDeleteHelpLinkRef.Hide();
			}
		}

		/// <summary>
		/// A Revision of 0 is treated as no stored position, so the designer's CenterParent start
		/// is kept. Size and splitter distance are applied in every case.
		/// </summary>
		private void LoadSettings()
		{
			DeadHelpLinkRefsFormSettings settings = new DeadHelpLinkRefsFormSettings();
			settings.Load();
			if (settings.Revision != 0)
			{
				this.Location = settings.Location;
				this.StartPosition = FormStartPosition.Manual;
				this.WindowState = settings.WindowState;
			}
			this.Size = settings.Size;
			this.splitContainerHorizontal.SplitterDistance = settings.SplitHorizDistance;
			if (settings.GridHelpLinkRefs != null)
			{
				this.extendedGridHelpLinkRefs.LoadSettings(this.extendedGridHelpLinkRefs, settings.GridHelpLinkRefs);
			}
			Helpers.SetPropertyGridLabelWidth(this.propertyGridHelpLinkRef, settings.PropGridHelpLinkRefWidth);
		}

		/// <summary>
		/// Called from FormClosed, so the stored layout is the one the user last saw.
		/// </summary>
		private void SaveSettings()
		{
			DeadHelpLinkRefsFormSettings settings = new DeadHelpLinkRefsFormSettings
			{
				Location = this.Location,
				Size = this.Size,
				WindowState = this.WindowState,
				PropGridHelpLinkRefWidth = Helpers.GetPropertyGridLabelWidth(this.propertyGridHelpLinkRef),
				SplitHorizDistance = this.splitContainerHorizontal.SplitterDistance,
				GridHelpLinkRefs = this.extendedGridHelpLinkRefs.SaveSettings(this.extendedGridHelpLinkRefs) as GridSettings
			};
			settings.Save();
		}

		#endregion Methods 

		#region Windows Form Designer generated code

		/// <summary>
		/// Grid above a property grid inside nested split containers, filter bar on top, Close
		/// button in a fixed bottom panel.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new Container();
			ComponentResourceManager resources = new ComponentResourceManager(typeof(DeadHelpLinkRefsForm));
			this.splitContainer1 = new SplitContainer();
			this.splitContainer2 = new SplitContainer();
			this.splitContainer5 = new SplitContainer();
			this.labelHelpLinkRefs = new Label();
			this.pictureBoxDeleteHelpLinkRef = new PictureBox();
			this.linkLabelDeleteHelpLinkRef = new LinkLabel();
			this.comboBoxHelpDataHandlers = new ComboBox();
			this.label1 = new Label();
			this.splitContainerHorizontal = new SplitContainer();
			this.extendedGridHelpLinkRefs = new ExtendedGrid();
			this.contextMenuStripHelpLinkRefs = new ContextMenuStrip(this.components);
			this.toolStripMenuItemDeleteHelpLinkRef = new ToolStripMenuItem();
			this.propertyGridHelpLinkRef = new PropertyGrid();
			this.buttonClose = new Button();
			((ISupportInitialize)this.splitContainer1).BeginInit();
			this.splitContainer1.Panel1.SuspendLayout();
			this.splitContainer1.Panel2.SuspendLayout();
			this.splitContainer1.SuspendLayout();
			((ISupportInitialize)this.splitContainer2).BeginInit();
			this.splitContainer2.Panel1.SuspendLayout();
			this.splitContainer2.SuspendLayout();
			((ISupportInitialize)this.splitContainer5).BeginInit();
			this.splitContainer5.Panel1.SuspendLayout();
			this.splitContainer5.Panel2.SuspendLayout();
			this.splitContainer5.SuspendLayout();
			((ISupportInitialize)this.pictureBoxDeleteHelpLinkRef).BeginInit();
			((ISupportInitialize)this.splitContainerHorizontal).BeginInit();
			this.splitContainerHorizontal.Panel1.SuspendLayout();
			this.splitContainerHorizontal.Panel2.SuspendLayout();
			this.splitContainerHorizontal.SuspendLayout();
			this.contextMenuStripHelpLinkRefs.SuspendLayout();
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
			this.splitContainer1.Panel2.Controls.Add(this.buttonClose);
			this.splitContainer1.Size = new Size(792, 523);
			this.splitContainer1.SplitterDistance = 480;
			this.splitContainer1.TabIndex = 0;
			// 
			// splitContainer2
			// 
			this.splitContainer2.Dock = DockStyle.Fill;
			this.splitContainer2.Location = new Point(0, 0);
			this.splitContainer2.Name = "splitContainer2";
			this.splitContainer2.Orientation = Orientation.Horizontal;
			this.splitContainer2.Panel1.Controls.Add(this.splitContainer5);
			this.splitContainer2.Panel2Collapsed = true;
			this.splitContainer2.Size = new Size(792, 480);
			this.splitContainer2.SplitterDistance = 321;
			this.splitContainer2.TabIndex = 0;
			// 
			// splitContainer5
			// 
			this.splitContainer5.Dock = DockStyle.Fill;
			this.splitContainer5.FixedPanel = FixedPanel.Panel1;
			this.splitContainer5.IsSplitterFixed = true;
			this.splitContainer5.Location = new Point(0, 0);
			this.splitContainer5.Name = "splitContainer5";
			this.splitContainer5.Orientation = Orientation.Horizontal;
			this.splitContainer5.Panel1.BackColor = Color.FromArgb(216, 231, 190);
			this.splitContainer5.Panel1.Controls.Add(this.labelHelpLinkRefs);
			this.splitContainer5.Panel1.Controls.Add(this.pictureBoxDeleteHelpLinkRef);
			this.splitContainer5.Panel1.Controls.Add(this.linkLabelDeleteHelpLinkRef);
			this.splitContainer5.Panel1.Controls.Add(this.comboBoxHelpDataHandlers);
			this.splitContainer5.Panel1.Controls.Add(this.label1);
			this.splitContainer5.Panel2.Controls.Add(this.splitContainerHorizontal);
			this.splitContainer5.Size = new Size(792, 480);
			this.splitContainer5.SplitterDistance = 31;
			this.splitContainer5.TabIndex = 1;
			// 
			// labelHelpLinkRefs
			// 
			this.labelHelpLinkRefs.AutoSize = true;
			this.labelHelpLinkRefs.Location = new Point(277, 8);
			this.labelHelpLinkRefs.Name = "labelHelpLinkRefs";
			this.labelHelpLinkRefs.Size = new Size(0, 13);
			this.labelHelpLinkRefs.TabIndex = 5;
			// 
			// pictureBoxDeleteHelpLinkRef
			// 
			this.pictureBoxDeleteHelpLinkRef.Image = Resources.Bearbeiten_Loeschen_ALLG;
			this.pictureBoxDeleteHelpLinkRef.InitialImage = (Image)resources.GetObject("pictureBoxDeleteHelpLinkRef.InitialImage");
			this.pictureBoxDeleteHelpLinkRef.Location = new Point(645, 7);
			this.pictureBoxDeleteHelpLinkRef.Name = "pictureBoxDeleteHelpLinkRef";
			this.pictureBoxDeleteHelpLinkRef.Size = new Size(16, 16);
			this.pictureBoxDeleteHelpLinkRef.SizeMode = PictureBoxSizeMode.StretchImage;
			this.pictureBoxDeleteHelpLinkRef.TabIndex = 20;
			this.pictureBoxDeleteHelpLinkRef.TabStop = false;
			// 
			// linkLabelDeleteHelpLinkRef
			// 
			this.linkLabelDeleteHelpLinkRef.AutoSize = true;
			this.linkLabelDeleteHelpLinkRef.LinkColor = Color.Green;
			this.linkLabelDeleteHelpLinkRef.Location = new Point(664, 9);
			this.linkLabelDeleteHelpLinkRef.Name = "linkLabelDeleteHelpLinkRef";
			this.linkLabelDeleteHelpLinkRef.Size = new Size(0, 13);
			this.linkLabelDeleteHelpLinkRef.TabIndex = 19;
			this.linkLabelDeleteHelpLinkRef.TabStop = true;
			this.linkLabelDeleteHelpLinkRef.VisitedLinkColor = Color.FromArgb(0, 64, 0);
			this.linkLabelDeleteHelpLinkRef.LinkClicked += new LinkLabelLinkClickedEventHandler(this.LinkLabelDeleteHelpLinkRefLinkClicked);
			// 
			// comboBoxHelpDataHandlers
			// 
			this.comboBoxHelpDataHandlers.BackColor = Color.FromArgb(216, 231, 190);
			this.comboBoxHelpDataHandlers.DropDownStyle = ComboBoxStyle.DropDownList;
			this.comboBoxHelpDataHandlers.FormattingEnabled = true;
			this.comboBoxHelpDataHandlers.Location = new Point(107, 5);
			this.comboBoxHelpDataHandlers.Name = "comboBoxHelpDataHandlers";
			this.comboBoxHelpDataHandlers.Size = new Size(164, 21);
			this.comboBoxHelpDataHandlers.TabIndex = 3;
			this.comboBoxHelpDataHandlers.SelectedIndexChanged += new EventHandler(this.ComboBoxHelpDataHandlersSelectedIndexChanged);
			// 
			// label1
			// 
			this.label1.AutoSize = true;
			this.label1.Location = new Point(8, 9);
			this.label1.Name = "label1";
			this.label1.Size = new Size(0, 13);
			this.label1.TabIndex = 0;
			// 
			// splitContainerHorizontal
			// 
			this.splitContainerHorizontal.Dock = DockStyle.Fill;
			this.splitContainerHorizontal.Location = new Point(0, 0);
			this.splitContainerHorizontal.Name = "splitContainerHorizontal";
			this.splitContainerHorizontal.Orientation = Orientation.Horizontal;
			this.splitContainerHorizontal.Panel1.Controls.Add(this.extendedGridHelpLinkRefs);
			this.splitContainerHorizontal.Panel2.Controls.Add(this.propertyGridHelpLinkRef);
			this.splitContainerHorizontal.Size = new Size(792, 445);
			this.splitContainerHorizontal.SplitterDistance = 347;
			this.splitContainerHorizontal.TabIndex = 2;
			// 
			// extendedGridHelpLinkRefs
			// 
			this.extendedGridHelpLinkRefs.AlphaNumericComparisonMode = default(AlphaNumericComparisonMode);
			this.extendedGridHelpLinkRefs.BodyContextMenuKey = null;
			this.extendedGridHelpLinkRefs.CalcFrequency = default(CalcFrequency);
			this.extendedGridHelpLinkRefs.CommandBarHost = null;
			this.extendedGridHelpLinkRefs.ContextMenuStrip = this.contextMenuStripHelpLinkRefs;
			this.extendedGridHelpLinkRefs.DataSourceChangedOption = DataSourceChangedOptions.ResetLayout;
			this.extendedGridHelpLinkRefs.DefaultSettingsContextKey = null;
			this.extendedGridHelpLinkRefs.Dock = DockStyle.Fill;
			this.extendedGridHelpLinkRefs.FilterVisible = true;
			this.extendedGridHelpLinkRefs.GotoSearchStrategy = null;
			this.extendedGridHelpLinkRefs.GridSettingsChanged = true;
			this.extendedGridHelpLinkRefs.GroupByRowContextMenuKey = null;
			this.extendedGridHelpLinkRefs.HeaderContextMenuKey = null;
			this.extendedGridHelpLinkRefs.HeadersStyle = GridHeadersStyle.Standard;
			this.extendedGridHelpLinkRefs.InputDataPrompt = "Bitte geben Sie ein Filterkriterium ein.";
			this.extendedGridHelpLinkRefs.Key = null;
			this.extendedGridHelpLinkRefs.Location = new Point(0, 0);
			this.extendedGridHelpLinkRefs.MenuStyle = default(MenuStyle);
			this.extendedGridHelpLinkRefs.MouseHoverEffectRows = true;
			this.extendedGridHelpLinkRefs.MultiSelect = true;
			this.extendedGridHelpLinkRefs.Name = "extendedGridHelpLinkRefs";
			this.extendedGridHelpLinkRefs.OwnerWorkItem = null;
			this.extendedGridHelpLinkRefs.PrintTorderelIcon = false;
			this.extendedGridHelpLinkRefs.PrintFooter = false;
			this.extendedGridHelpLinkRefs.PrintHeader = false;
			this.extendedGridHelpLinkRefs.PrintOrientationLandscape = false;
			this.extendedGridHelpLinkRefs.ResetColumnCaption = true;
			this.extendedGridHelpLinkRefs.SelectedValue = null;
			this.extendedGridHelpLinkRefs.SimpleSearchProvider = null;
			this.extendedGridHelpLinkRefs.SingleBand = true;
			this.extendedGridHelpLinkRefs.Size = new Size(792, 347);
			this.extendedGridHelpLinkRefs.TabIndex = 9;
			this.extendedGridHelpLinkRefs.UseCalcManager = false;
			this.extendedGridHelpLinkRefs.UseDefaultColors = true;
			this.extendedGridHelpLinkRefs.ValueMember = null;
			// 
			// contextMenuStripHelpLinkRefs
			// 
			this.contextMenuStripHelpLinkRefs.Items.AddRange(new ToolStripItem[] {this.toolStripMenuItemDeleteHelpLinkRef});
			this.contextMenuStripHelpLinkRefs.Name = "contextMenuStripHelpLinkRefs";
			this.contextMenuStripHelpLinkRefs.Size = new Size(165, 26);
			// 
			// toolStripMenuItemDeleteHelpLinkRef
			// 
			this.toolStripMenuItemDeleteHelpLinkRef.Image = Resources.Bearbeiten_Loeschen_ALLG;
			this.toolStripMenuItemDeleteHelpLinkRef.Name = "toolStripMenuItemDeleteHelpLinkRef";
			this.toolStripMenuItemDeleteHelpLinkRef.Size = new Size(164, 22);
			this.toolStripMenuItemDeleteHelpLinkRef.Click += new EventHandler(this.ToolStripMenuItemDeleteHelpLinkRefClick);
			// 
			// propertyGridHelpLinkRef
			// 
			this.propertyGridHelpLinkRef.Dock = DockStyle.Fill;
			this.propertyGridHelpLinkRef.HelpVisible = false;
			this.propertyGridHelpLinkRef.LineColor = Color.FromArgb(165, 200, 130);
			this.propertyGridHelpLinkRef.Location = new Point(0, 0);
			this.propertyGridHelpLinkRef.Name = "propertyGridHelpLinkRef";
			this.propertyGridHelpLinkRef.PropertySort = PropertySort.Alphabetical;
			this.propertyGridHelpLinkRef.Size = new Size(792, 94);
			this.propertyGridHelpLinkRef.TabIndex = 5;
			this.propertyGridHelpLinkRef.ToolbarVisible = false;
			// 
			// buttonClose
			// 
			this.buttonClose.BackColor = SystemColors.Control;
			this.buttonClose.DialogResult = DialogResult.OK;
			this.buttonClose.Location = new Point(11, 8);
			this.buttonClose.Name = "buttonClose";
			this.buttonClose.Size = new Size(75, 23);
			this.buttonClose.TabIndex = 5;
			this.buttonClose.TextImageRelation = TextImageRelation.ImageBeforeText;
			this.buttonClose.UseVisualStyleBackColor = false;
			this.buttonClose.Click += new EventHandler(this.ButtonCloseClick);
			// 
			// DeadHelpLinkRefsForm
			// 
			this.AcceptButton = this.buttonClose;
			this.AutoScaleDimensions = new SizeF(6F, 13F);
			this.AutoScaleMode = AutoScaleMode.Font;
			this.BackColor = Color.White;
			this.ClientSize = new Size(792, 523);
			this.Controls.Add(this.splitContainer1);
			this.Icon = (Icon)resources.GetObject("$this.Icon");
			this.MinimumSize = new Size(800, 550);
			this.Name = "DeadHelpLinkRefsForm";
			this.ShowInTaskbar = false;
			this.StartPosition = FormStartPosition.CenterParent;
			this.FormClosed += new FormClosedEventHandler(this.DeadHelpLinkRefsFormFormClosed);
			this.Load += new EventHandler(this.DeadHelpLinkRefsFormLoad);
			this.splitContainer1.Panel1.ResumeLayout(false);
			this.splitContainer1.Panel2.ResumeLayout(false);
			((ISupportInitialize)this.splitContainer1).EndInit();
			this.splitContainer1.ResumeLayout(false);
			this.splitContainer2.Panel1.ResumeLayout(false);
			((ISupportInitialize)this.splitContainer2).EndInit();
			this.splitContainer2.ResumeLayout(false);
			this.splitContainer5.Panel1.ResumeLayout(false);
			this.splitContainer5.Panel1.PerformLayout();
			this.splitContainer5.Panel2.ResumeLayout(false);
			((ISupportInitialize)this.splitContainer5).EndInit();
			this.splitContainer5.ResumeLayout(false);
			((ISupportInitialize)this.pictureBoxDeleteHelpLinkRef).EndInit();
			this.splitContainerHorizontal.Panel1.ResumeLayout(false);
			this.splitContainerHorizontal.Panel2.ResumeLayout(false);
			((ISupportInitialize)this.splitContainerHorizontal).EndInit();
			this.splitContainerHorizontal.ResumeLayout(false);
			this.contextMenuStripHelpLinkRefs.ResumeLayout(false);
			this.ResumeLayout(false);
		}

		#endregion

	}
}
