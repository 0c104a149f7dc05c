/*
 * Shows a dialog that lists every action from the work item's action manager in a sortable grid
 * and returns the chosen action's name through Selection. The first constructor looks up
 * IActionManager from the services of the passed HelpDataIssues' work item. On Load the grid is
 * filled and then the stored window and grid layout is restored. OK, Cancel and a double-click on
 * a row each set DialogResult and close the form. FormClosed then copies the selected row's key
 * into Selection and saves the layout for next time.
 */
#region Using directives

using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.Globalization;
using System.Windows.Forms;

using Torderel.Framework.ActionModel;
using Torderel.Framework.Collections;
using Torderel.Framework.WorkItemModel;
using Torderel.Framework.Windows.Controls;

#endregion

namespace Torderel.Irw.Windows.Help.RuntimeDesigner
{
	/// <summary>
	/// Dialog listing each action with the context level keys of its target and status. The chosen
	/// action key is read from Selection after the dialog closes.
	/// </summary>
	internal class SelectActionsForm : Form
	{
		#region Variables

		private readonly IActionManager actionManager;
		/// <summary>
		/// Its WorkItem is cast to WorkItem in the constructor, so any other work item type makes
		/// that cast throw.
		/// </summary>
		private HelpDataIssues helpDataIssues;
		/// <summary>
		/// This stays empty unless a row is selected when the form closes.
		/// </summary>
		private string selection = string.Empty;

		private System.ComponentModel.IContainer components;
		private SplitContainer splitContainer1;
		private SplitContainer splitContainer2;
		private Button buttonCancel;
		private Button buttonOK;
		private ExtendedGrid extendedGridActions;
		private Label labelInfo;

		#endregion

		#region Constructor

		/// <summary>
		/// InitializeComponent has to run before InitConstructor, because InitConstructor sets
		/// properties on the controls that InitializeComponent creates.
		/// </summary>
		public SelectActionsForm(HelpDataIssues helpDataIssues)
		{
			this.helpDataIssues = helpDataIssues;
			InitializeComponent();
			InitConstructor();
			
			if (this.helpDataIssues != null)
			{
				// Only this constructor sets actionManager. With the parameterless one it stays
				// null, so the grid is left empty.
				actionManager =
					((WorkItem) this.helpDataIssues.WorkItem).Services.Get<IActionManager>();
			}
		}

		public SelectActionsForm()
		{
			InitializeComponent();
			InitConstructor();
		}

		/// <summary>
		/// These values override the designer's values, for example UseDefaultColors goes from true
		/// to false so the custom row colours below take effect.
		/// </summary>
		private void InitConstructor()
		{
			buttonCancel.Text = Properties.Resources.CancelButton;
			buttonOK.Text = Properties.Resources.OkButton;
			Text = Properties.Resources.RtdBrowseActions;
			labelInfo.Text = Properties.Resources.Info;

			extendedGridActions.NoDataPrompt = Properties.Resources.NoActionsAvailable;
			extendedGridActions.UseDefaultColors = false;
			extendedGridActions.RowAlternateBackColor = Color.FromArgb(216, 231, 190);
			extendedGridActions.SelectionBackColor = Color.FromArgb(165, 200, 130);
		}

		#endregion

		#region StringProperties

		/// <summary>
		/// The setter replaces the issues object but leaves actionManager as it is, because
		/// actionManager is readonly and is only set in the constructor.
		/// </summary>
		public HelpDataIssues HelpDataIssues
		{
			get { return helpDataIssues; }
			set { helpDataIssues = value; }
		}

		/// <summary>
		/// After a close with a selected row this holds that row's action Name, and any value set
		/// on it beforehand is overwritten.
		/// </summary>
		public string Selection
		{
			get { return selection; }
			set { selection = value; }
		}
		#endregion

		#region Methods for handling events

		void SelectActionsFormLoad(object sender, EventArgs e)
		{
			// The grid is filled before LoadSettings so the stored grid layout is applied to
			// columns that already exist.
			InitExtendedGridActions();
			LoadSettings();
		}

		void SelectActionsFormFormClosed(object sender, FormClosedEventArgs e)
		{
			// This runs on every close, Cancel included, so callers must check DialogResult before
			// trusting Selection.
			SetSelection();
			SaveSettings();
		}

		/// <summary>
		/// A double-click works like OK, so FormClosed reads the row that was double-clicked as the
		/// selection.
		/// </summary>
		void ExtendedGridActionsDoubleClickSelectedRow(object sender, DoubleClickEventArgs e)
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
		/// Builds one row per action with three columns: the action's Name, the context level key
		/// of its target, and the context level key of its status. For example, an action with a
		/// Target but no Target.ActionContext shows "null" in the target column.
		/// </summary>
		private void InitExtendedGridActions()
		{
			// The old data source is cleared inside Begin/EndUpdate, so a reload never mixes in
			// earlier rows.
			extendedGridActions.BeginUpdate();
			extendedGridActions.DataSource = null;
			
			if (actionManager != null)
			{
				DataSet dataSet = new DataSet {Locale = CultureInfo.InvariantCulture};
				DataTable dataTable = new DataTable {Locale = CultureInfo.InvariantCulture};

				dataTable.Columns.Add(Properties.Resources.ActionKey);
				dataTable.Columns.Add(Properties.Resources.ContextLevelTargets);
				dataTable.Columns.Add(Properties.Resources.ContextLevelStatus);

				// Holds each distinct target or status context whose key matches no registered
				// context level. Duplicates are filtered with List.Contains, which uses the
				// context type's equality.
				List<IActionContext> newActionContexts = new List<IActionContext>();

				foreach (IAction action in actionManager.Actions)
				{
					// "null" is display text for an action without a target or status, not a null
					// cell value.
					string showTarget = "null";
					string showStatus = "null";
					string actionKey = action.Name;

					if (action.Target != null)
					{
						showTarget = action.Target.ActionContext != null ? action.Target.ActionContext.ActionContextLevel.Key : showTarget;

						if (action.Target.ActionContext != null &&
							!ActionContextExists(action.Target.ActionContext) &&
							!newActionContexts.Contains(action.Target.ActionContext))
						{
							newActionContexts.Add(action.Target.ActionContext);
						}
					}

					if (action.Status != null)
					{
						showStatus = action.Status.ActionContext != null ? action.Status.ActionContext.ActionContextLevel.Key : showStatus;

						if (action.Status.ActionContext != null &&
							!ActionContextExists(action.Status.ActionContext) &&
							!newActionContexts.Contains(action.Status.ActionContext))
						{
							newActionContexts.Add(action.Status.ActionContext);
						}
					}

					dataTable.Rows.Add(new object[] { actionKey, showTarget, showStatus });
				}
				
				dataSet.Tables.Add(dataTable);
				extendedGridActions.DataSource = dataSet;
				// The grid is sorted by the action key column of band 0, and that column takes 300
				// of the 484-pixel client width.
				extendedGridActions.AddSortedColumns(0, new string[] { Properties.Resources.ActionKey });
				extendedGridActions.GetColumn(0, Properties.Resources.ActionKey).Width = 300;
				var rows = extendedGridActions.GetRows();

				// The first row is preselected so OK with no click returns it. On an empty grid
				// Selection keeps its previous value, initially empty.
				if (rows.Count > 0)
				{
					rows[0].Selected = true;
					rows[0].Activate();
					extendedGridActions.ScrollGridRowIntoView(rows[0]);
				}

				// This replaces the Info text set in InitConstructor. For example, 12 rows give
				// "12" followed by the ActionsFound text. When actionManager is null the label
				// keeps the Info text.
				labelInfo.Text = rows.Count.ToString(CultureInfo.InvariantCulture) + Properties.Resources.ActionsFound;
			}

			extendedGridActions.EndUpdate();
		}
		
		/// <summary>
		/// Matches on Key across every registered context level, scanning levels times contexts.
		/// </summary>
		private bool ActionContextExists(IActionContext searchActionContext)
		{
			foreach (IActionContextLevel actionContextLevel in actionManager.ActionContextLevels)
			{
				foreach (IActionContext actionContext in actionContextLevel.ActionContexts)
				{
					if (actionContext.Key == searchActionContext.Key)
					{
						return true;
					}
				}
			}
			
			return false;
		}

		private void SetSelection()
		{
			// Only the first selected row is read. Because the columns are untyped strings, a null
			// action Name is stored as DBNull, and the "as string" cast turns it back into null.
			if (extendedGridActions.DataSource != null
				&& extendedGridActions.Selection.Rows.Count > 0)
			{
				// The column is looked up by the same resource string used as its caption, so both
				// must stay identical.
				selection =
					((DataRowView) extendedGridActions.Selection.Rows[0].BindedObject).Row[
						Properties.Resources.ActionKey] as
					string;
			}
		}

		private void LoadSettings()
		{
			SelectActionsFormSettings settings = new SelectActionsFormSettings();
			settings.Load();

			// A zero Revision is treated as no stored position. The designer's CenterParent then
			// applies, while Size is restored either way.
			if (settings.Revision != 0)
			{
				Location = settings.Location;
				// Without Manual, CenterParent would override the restored Location.
				StartPosition = FormStartPosition.Manual;
				WindowState = settings.WindowState;
			}
			Size = settings.Size;

			// A stored GridActions of null leaves the grid's current layout unchanged.
			if (settings.GridActions != null)
			{
				extendedGridActions.LoadSettings(extendedGridActions,
												   settings.GridActions);
			}
		}

		private void SaveSettings()
		{
			// A fresh settings object is saved, so every stored value is replaced with the current
			// state.
			SelectActionsFormSettings settings = new SelectActionsFormSettings();
			settings.Location = Location;
			settings.Size = Size;
			settings.WindowState = WindowState;
			// If SaveSettings returns something other than GridSettings, the "as" cast stores
			// null, and LoadSettings then skips the grid layout next time.
			settings.GridActions = extendedGridActions.SaveSettings(extendedGridActions) as GridSettings;
			settings.Save();
		}
		#endregion

		#region Designer

		/// <summary>
		/// When components is null, the child controls are still disposed through base.Dispose.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if (disposing && components != null)
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		/// <summary>
		/// Two fixed horizontal splits form a 31-pixel label strip above the grid and a button
		/// strip below at distance 322. AcceptButton and CancelButton map Enter and Esc to OK and
		/// Cancel. MinimumSize 500 by 400 clamps any smaller Size that LoadSettings restores.
		/// </summary>
		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(SelectActionsForm));
			this.splitContainer1 = new SplitContainer();
			this.splitContainer2 = new SplitContainer();
			this.labelInfo = new Label();
			this.extendedGridActions = new ExtendedGrid();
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
			this.splitContainer2.Panel2.Controls.Add(this.extendedGridActions);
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
			// extendedGridActions
			// 
			this.extendedGridActions.BodyContextMenuKey = null;
			this.extendedGridActions.CommandBarHost = null;
			this.extendedGridActions.DataSourceChangedOption = DataSourceChangedOptions.KeepLayout;
			this.extendedGridActions.DefaultSettingsContextKey = null;
			this.extendedGridActions.Dock = DockStyle.Fill;
			this.extendedGridActions.FilterVisible = true;
			this.extendedGridActions.GridSettingsChanged = true;
			this.extendedGridActions.GroupByRowContextMenuKey = null;
			this.extendedGridActions.HeaderContextMenuKey = null;
			this.extendedGridActions.HeadersStyle = GridHeadersStyle.Standard;
			this.extendedGridActions.Key = null;
			this.extendedGridActions.Location = new Point(0, 0);
			this.extendedGridActions.MenuStyle = MenuStyle.Default;
			this.extendedGridActions.MouseHoverEffectRows = true;
			this.extendedGridActions.Name = "extendedGridActions";
			this.extendedGridActions.OwnerWorkItem = null;
			this.extendedGridActions.PrintTorderelIcon = false;
			this.extendedGridActions.PrintFooter = false;
			this.extendedGridActions.PrintHeader = false;
			this.extendedGridActions.PrintOrientationLandscape = false;
			this.extendedGridActions.ResetColumnCaption = true;
			this.extendedGridActions.SelectedValue = null;
			this.extendedGridActions.ShowGroupByColumns = true;
			this.extendedGridActions.SingleBand = true;
			this.extendedGridActions.Size = new Size(484, 287);
			this.extendedGridActions.TabIndex = 7;
			this.extendedGridActions.UseDefaultColors = true;
			this.extendedGridActions.ValueMember = null;
			this.extendedGridActions.DoubleClickSelectedRow += new EventHandler<DoubleClickEventArgs>(this.ExtendedGridActionsDoubleClickSelectedRow);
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
			// SelectActionsForm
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
			this.Name = "SelectActionsForm";
			this.ShowInTaskbar = false;
			this.StartPosition = FormStartPosition.CenterParent;
			this.Load += new EventHandler(this.SelectActionsFormLoad);
			this.FormClosed += new FormClosedEventHandler(this.SelectActionsFormFormClosed);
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
