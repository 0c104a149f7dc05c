/*
 * Shows a dialog that lists each distinct HTML Help namespace file found among the help links of
 * the help data handlers, and lets the user pick one. On Load the grid is rebuilt and the saved
 * window and grid layout is restored. On FormClosed the first selected row's file name is copied
 * into Selection and the layout is saved. SetSelection runs whether OK or Cancel closed the
 * dialog, so Selection alone does not show which button was used; DialogResult does.
 */
#region Using directives

using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.Globalization;
using System.Windows.Forms;

using Torderel.Framework.PresentationModel.Help;
using Torderel.Framework.Windows.Controls;

#endregion

namespace Torderel.Irw.Windows.Help.RuntimeDesigner
{
	internal class SelectHelpFilesForm : Form
	{
		#region Variables

		private HelpDataIssues helpDataIssues;
		/// <summary>
		/// Starts empty and keeps its previous value if no grid row is selected when the form
		/// closes.
		/// </summary>
		private string selection = string.Empty;

		private System.ComponentModel.IContainer components;
		private SplitContainer splitContainer1;
		private SplitContainer splitContainer2;
		private Button buttonCancel;
		private Button buttonOK;
		private ExtendedGrid extendedGridHelpFiles;
		private Label labelInfo;

		#endregion

		#region Constructor

		public SelectHelpFilesForm(HelpDataIssues helpDataIssues)
		{
			this.helpDataIssues = helpDataIssues;
			InitializeComponent();
			InitConstructor();
		}

		/// <summary>
		/// Leaves helpDataIssues null, so the HelpDataIssues property must be assigned before Load,
		/// because InitExtendedGridHelpFiles reads its HelpManager.
		/// </summary>
		public SelectHelpFilesForm()
		{
			InitializeComponent();
			InitConstructor();
		}

		/// <summary>
		/// Runs after InitializeComponent because the controls it sets up exist only from then on.
		/// </summary>
		private void InitConstructor()
		{
			buttonOK.Text = Properties.Resources.OkButton;
			buttonCancel.Text = Properties.Resources.CancelButton;
			Text = Properties.Resources.RtdBrowseHelpFiles;
			labelInfo.Text = Properties.Resources.Info;

			extendedGridHelpFiles.NoDataPrompt = Properties.Resources.NoHelpFilesAvailable;
			// Turned off so that the alternate row and selection colours below take effect.
			extendedGridHelpFiles.UseDefaultColors = false;
			extendedGridHelpFiles.RowAlternateBackColor = Color.FromArgb(216, 231, 190);
			extendedGridHelpFiles.SelectionBackColor = Color.FromArgb(165, 200, 130);
		}
		#endregion

		#region StringProperties

		public HelpDataIssues HelpDataIssues
		{
			get { return helpDataIssues; }
			set { helpDataIssues = value; }
		}

		public string Selection
		{
			get { return selection; }
			set { selection = value; }
		}
		#endregion

		#region Methods for handling events

		void SelectHelpFilesFormLoad(object sender, EventArgs e)
		{
			InitExtendedGridHelpFiles();
			LoadSettings();
		}

		void SelectHelpFilesFormFormClosed(object sender, FormClosedEventArgs e)
		{
			SetSelection();
			SaveSettings();
		}

		/// <summary>
		/// A double-click on a row closes the dialog the same way as the OK button.
		/// </summary>
		void ExtendedGridHelpLinksDoubleClickSelectedRow(object sender, DoubleClickEventArgs e)
		{
			DialogResult = DialogResult.OK;
			Close();
		}

		void ButtonOkClick(object sender, EventArgs e)
		{
			DialogResult = DialogResult.OK;
			Close();
		}

		void ButtonCancelClick(object sender, EventArgs e)
		{
			DialogResult = DialogResult.Cancel;
			Close();
		}
		#endregion

		#region Methods

		/// <summary>
		/// Keeps only links whose type name equals the HTML Help link type, and reads their
		/// "helpNamespace" parameter. Duplicates are compared in upper case but shown in their
		/// first spelling, so "a.chm" then "A.CHM" gives one row, "a.chm".
		/// </summary>
		private void InitExtendedGridHelpFiles()
		{
			extendedGridHelpFiles.BeginUpdate();
			// Detaches the old data before the table is rebuilt.
			extendedGridHelpFiles.DataSource = null;

			List<string> usedHelpNamespaces = new List<string>();		

			DataSet dataSet = new DataSet {Locale = CultureInfo.InvariantCulture};
			DataTable dataTable = new DataTable {Locale = CultureInfo.InvariantCulture};
			dataTable.Columns.Add(Properties.Resources.HelpFile);

			foreach(IHelpDataHandler helpDataHandler in helpDataIssues.HelpManager.HelpDataHandlers)
			{
				if (helpDataHandler != null)
				{
					foreach(var helpLinkKeyAndHelpLink in helpDataHandler.HelpLinks)
					{
						if(helpLinkKeyAndHelpLink.Value.HelpLinkType.ToString()=="Torderel.Framework.PresentationModel.Help.HelpLinkHtmlHelp")
						{
							string hlpfile = helpLinkKeyAndHelpLink.Value.CustomParameters["helpNamespace"] as string;

							if (!string.IsNullOrEmpty(hlpfile) && !usedHelpNamespaces.Contains(hlpfile.ToUpper(CultureInfo.InvariantCulture)))
							{							
								dataTable.Rows.Add(new object[] { hlpfile });
								usedHelpNamespaces.Add(hlpfile.ToUpper(CultureInfo.InvariantCulture));
							}
						}
					}
				}
			}

			dataSet.Tables.Add(dataTable);
			extendedGridHelpFiles.DataSource = dataSet;
			extendedGridHelpFiles.AddSortedColumns(0, new string[] { Properties.Resources.HelpFile });
			var rows = extendedGridHelpFiles.GetRows();
			// Puts the row count in front of the resource text, so three files give "3" followed
			// by that text.
			labelInfo.Text = rows.Count.ToString(CultureInfo.InvariantCulture) + Properties.Resources.HelpFilesFound;

			// Preselects the first row so that SetSelection finds a row even if the user never
			// clicks one.
			if (rows.Count > 0)
			{
				rows[0].Selected = true;
				rows[0].Activate();
				extendedGridHelpFiles.ScrollGridRowIntoView(rows[0]);
			}

			usedHelpNamespaces.Clear();
			extendedGridHelpFiles.EndUpdate();
		}

		private void SetSelection()
		{
			if (extendedGridHelpFiles.DataSource != null
				&& extendedGridHelpFiles.Selection.Rows.Count > 0)
			{
				// The grid rows are bound to DataRowView objects from the table built above, so
				// the value is read through the column named by the same resource.
				selection =
					((DataRowView) extendedGridHelpFiles.Selection.Rows[0].BindedObject).Row[
						Properties.Resources.HelpFile] as
					string;
			}
		}

		private void LoadSettings()
		{
			SelectHelpFilesFormSettings settings = new SelectHelpFilesFormSettings();
			settings.Load();

			// When Revision is zero, the saved location and window state are skipped and the form
			// keeps its CenterParent start; the size is applied either way.
			if (settings.Revision != 0)
			{
				Location = settings.Location;
				StartPosition = FormStartPosition.Manual;
				WindowState = settings.WindowState;
			}
			Size = settings.Size;

			if (settings.GridHelpFiles != null)
			{
				extendedGridHelpFiles.LoadSettings(extendedGridHelpFiles,
												   settings.GridHelpFiles);
			}
		}

		private void SaveSettings()
		{
			SelectHelpFilesFormSettings settings = new SelectHelpFilesFormSettings();
			settings.Location = Location;
			settings.Size = Size;
			settings.WindowState = WindowState;
			// The "as" cast stores null if the grid returns settings of another type.
			settings.GridHelpFiles = extendedGridHelpFiles.SaveSettings(extendedGridHelpFiles) as GridSettings;
			settings.Save();
		}
		#endregion

		#region Designer

		protected override void Dispose(bool disposing)
		{
			if (disposing && components != null)
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		/// <summary>
		/// Nests two horizontal split containers: the outer one fixes the bottom panel for the
		/// buttons, the inner one fixes the top panel for the label, and the grid fills what
		/// remains. AcceptButton and CancelButton map Enter and Escape to OK and Cancel.
		/// </summary>
		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(SelectHelpFilesForm));
			this.splitContainer1 = new SplitContainer();
			this.splitContainer2 = new SplitContainer();
			this.labelInfo = new Label();
			this.extendedGridHelpFiles = new ExtendedGrid();
			this.buttonCancel = new Button();
			this.buttonOK = new Button();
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
			this.splitContainer1.Panel2.Controls.Add(this.buttonCancel);
			this.splitContainer1.Panel2.Controls.Add(this.buttonOK);
			this.splitContainer1.Size = new Size(484, 365);
			this.splitContainer1.SplitterDistance = 322;
			this.splitContainer1.TabIndex = 0;
			// 
			// splitContainer2
			// 
			this.splitContainer2.Dock = DockStyle.Fill;
			this.splitContainer2.FixedPanel = FixedPanel.Panel1;
			this.splitContainer2.IsSplitterFixed = true;
			this.splitContainer2.Location = new Point(0, 0);
			this.splitContainer2.Name = "splitContainer2";
			this.splitContainer2.Orientation = Orientation.Horizontal;
			this.splitContainer2.Panel1.Controls.Add(this.labelInfo);
			this.splitContainer2.Panel2.Controls.Add(this.extendedGridHelpFiles);
			this.splitContainer2.Size = new Size(484, 322);
			this.splitContainer2.SplitterDistance = 31;
			this.splitContainer2.TabIndex = 0;
			// 
			// labelInfo
			// 
			this.labelInfo.AutoSize = true;
			this.labelInfo.Location = new Point(8, 9);
			this.labelInfo.Name = "labelInfo";
			this.labelInfo.Size = new Size(47, 13);
			this.labelInfo.TabIndex = 0;
			// 
			// extendedGridHelpFiles
			// 
			this.extendedGridHelpFiles.BodyContextMenuKey = null;
			this.extendedGridHelpFiles.CommandBarHost = null;
			this.extendedGridHelpFiles.DataSourceChangedOption = DataSourceChangedOptions.KeepLayout;
			this.extendedGridHelpFiles.DefaultSettingsContextKey = null;
			this.extendedGridHelpFiles.Dock = DockStyle.Fill;
			this.extendedGridHelpFiles.FilterVisible = true;
			this.extendedGridHelpFiles.GridSettingsChanged = true;
			this.extendedGridHelpFiles.GroupByRowContextMenuKey = null;
			this.extendedGridHelpFiles.HeaderContextMenuKey = null;
			this.extendedGridHelpFiles.HeadersStyle = GridHeadersStyle.Standard;
			this.extendedGridHelpFiles.Key = null;
			this.extendedGridHelpFiles.Location = new Point(0, 0);
			this.extendedGridHelpFiles.MenuStyle = MenuStyle.Default;
			this.extendedGridHelpFiles.MouseHoverEffectRows = true;
			this.extendedGridHelpFiles.Name = "extendedGridHelpFiles";
			this.extendedGridHelpFiles.OwnerWorkItem = null;
			this.extendedGridHelpFiles.PrintTorderelIcon = false;
			this.extendedGridHelpFiles.PrintFooter = false;
			this.extendedGridHelpFiles.PrintHeader = false;
			this.extendedGridHelpFiles.PrintOrientationLandscape = false;
			this.extendedGridHelpFiles.ResetColumnCaption = true;
			this.extendedGridHelpFiles.SelectedValue = null;
			this.extendedGridHelpFiles.ShowGroupByColumns = true;
			this.extendedGridHelpFiles.SingleBand = true;
			this.extendedGridHelpFiles.Size = new Size(484, 287);
			this.extendedGridHelpFiles.TabIndex = 7;
			this.extendedGridHelpFiles.UseDefaultColors = true;
			this.extendedGridHelpFiles.ValueMember = null;
			this.extendedGridHelpFiles.DoubleClickSelectedRow += new EventHandler<DoubleClickEventArgs>(this.ExtendedGridHelpLinksDoubleClickSelectedRow);
			// 
			// buttonCancel
			// 
			this.buttonCancel.BackColor = SystemColors.Control;
			this.buttonCancel.DialogResult = DialogResult.Cancel;
			this.buttonCancel.Location = new Point(99, 8);
			this.buttonCancel.Name = "buttonCancel";
			this.buttonCancel.Size = new Size(75, 23);
			this.buttonCancel.TabIndex = 6;
			this.buttonCancel.TextImageRelation = TextImageRelation.ImageBeforeText;
			this.buttonCancel.UseVisualStyleBackColor = false;
			this.buttonCancel.Click += new EventHandler(this.ButtonCancelClick);
			// 
			// buttonOK
			// 
			this.buttonOK.BackColor = SystemColors.Control;
			this.buttonOK.DialogResult = DialogResult.OK;
			this.buttonOK.Location = new Point(11, 8);
			this.buttonOK.Name = "buttonOK";
			this.buttonOK.Size = new Size(75, 23);
			this.buttonOK.TabIndex = 5;
			this.buttonOK.TextImageRelation = TextImageRelation.ImageBeforeText;
			this.buttonOK.UseVisualStyleBackColor = false;
			this.buttonOK.Click += new EventHandler(this.ButtonOkClick);
			// 
			// SelectHelpFilesForm
			// 
			this.AcceptButton = this.buttonOK;
			this.AutoScaleDimensions = new SizeF(6F, 13F);
			this.AutoScaleMode = AutoScaleMode.Font;
			this.BackColor = Color.White;
			this.CancelButton = this.buttonCancel;
			this.ClientSize = new Size(484, 365);
			this.Controls.Add(this.splitContainer1);
			this.Icon = (Icon) resources.GetObject("$this.Icon");
			this.MinimumSize = new Size(500, 400);
			this.Name = "SelectHelpFilesForm";
			this.ShowInTaskbar = false;
			this.StartPosition = FormStartPosition.CenterParent;
			this.Load += new EventHandler(this.SelectHelpFilesFormLoad);
			this.FormClosed += new FormClosedEventHandler(this.SelectHelpFilesFormFormClosed);
			this.splitContainer1.Panel1.ResumeLayout(false);
			this.splitContainer1.Panel2.ResumeLayout(false);
			this.splitContainer1.ResumeLayout(false);
			this.splitContainer2.Panel1.ResumeLayout(false);
			this.splitContainer2.Panel1.PerformLayout();
			this.splitContainer2.Panel2.ResumeLayout(false);
			this.splitContainer2.ResumeLayout(false);
			this.ResumeLayout(false);
		}

		#endregion

	}
}
