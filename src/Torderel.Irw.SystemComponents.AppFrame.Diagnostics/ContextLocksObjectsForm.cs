/*
 * Lists the context objects registered with the use case locking manager and shows the selected
 * one in a property grid. The constructor resolves IUseCaseLockingManager from the parent work
 * item's services and fetches its diagnostics DataSet once. The Load event binds that set's first
 * table to the grid and builds the welcome text from the same table. Selecting a row looks up the
 * object by the string in its first column. The property grid's context menu opens the selected
 * property value in one of two modal viewers, and the form closes itself when the parent work item
 * terminates.
 */
namespace Torderel.Irw.SystemComponents.AppFrame.Diagnostics
{
	using System;
	using System.Data;
	using System.Drawing;
	using System.Windows.Forms;
	using Torderel.Framework.PresentationModel;
	using Torderel.Framework.PresentationModel.CommandBars;
	using Torderel.Framework.WorkItemModel;
	using Torderel.Framework.Windows.Controls;
	using Torderel.Irw.SystemComponents.AppFrame.Interface;
	
	/// <summary>
	///     dialog for showing runtime relevant property values of an object
	/// </summary>
	internal partial class ContextLocksObjectsForm : Form
	{
		/// <summary>
		/// Stays null when no locking manager service is registered; both Init methods then skip
		/// the grid and report that no objects were found.
		/// </summary>
		private readonly DataSet contextObjectsDataSet;
		
		private readonly WorkItem parentWorkItem;
		
		private readonly IUseCaseLockingManager useCaseLockingManager;
		
		public ContextLocksObjectsForm(WorkItem parentWorkItem)
		{
			this.parentWorkItem = parentWorkItem;
			
			InitializeComponent();
			
			//// according to corporate design
			extendedGridContextObjects.UseDefaultColors = false;
			extendedGridContextObjects.RowAlternateBackColor =
				Color.FromArgb(216, 231, 190);
			extendedGridContextObjects.SelectionBackColor =
				Color.FromArgb(165, 200, 130);
			
			this.useCaseLockingManager =
				this.parentWorkItem.Services.Get<IUseCaseLockingManager>();
			
			if (this.useCaseLockingManager != null)
			{
				this.contextObjectsDataSet =
					this.useCaseLockingManager.GetDiagnosticsContextObjectDataSet();
			}
			
			// Ties this dialog's lifetime to the parent work item, so it closes when that work
			// item terminates.
			this.parentWorkItem.Terminated += this.OnParentWorkItemTerminated;
		}
		
		private void OnParentWorkItemTerminated(object sender, EventArgs e)
		{
			//// Close form if user cancels the element explorer work item.
			Close();
		}
		
		private void ContextLocksObjectsFormLoad(object sender, EventArgs e)
		{
			this.InitExtendedGridContextObjects();
			this.InitWelcomeText();
		}
		
		private void ExtendedGridContextObjectSelectionChanged(
			object sender, SelectionChangedEventArgs e)
		{
			// Only a data row changes the property grid; an empty selection or a non-data row
			// leaves the current object shown.
			if (e.Selection != null && e.Selection.Rows.Count > 0 &&
				e.Selection.Rows[0].IsDataRow)
			{
				var dataRow = (DataRowView)e.Selection.Rows[0].BindedObject;
				// The first column holds the object id. The "as" cast yields null for a non-string
				// value, and a null or empty id clears the grid instead of calling
				// GetContextObject.
				var objectId = dataRow.Row[0] as string;
				this.propertyGridContextObject.SelectedObject =
					!String.IsNullOrEmpty(objectId)
					  ? this.useCaseLockingManager.GetContextObject(objectId)
					  : null;
			}
		}
		
		private void ButtonCloseClick(object sender, EventArgs e)
		{
			Close();
		}
		
		private void ButtonMakeAllPropertiesBrowsableClick(object sender, EventArgs e)
		{
			if (this.propertyGridContextObject.SelectedObject != null)
			{
				PropertyGridForm.MakeAllPropertiesBrowsable(
					this.propertyGridContextObject.SelectedObject);
				
				// Refresh redraws the grid after MakeAllPropertiesBrowsable has run on the
				// selected object.
				this.propertyGridContextObject.Refresh();
			}
		}
		
		private void ViewPropertyToolStripMenuItemClick(object sender, EventArgs e)
		{
			if (this.propertyGridContextObject.SelectedGridItem != null)
			{
				// ControlExplorerWorkItem.LoadSettings sets this static flag from
				// DiagnosticsSettings. Either viewer is shown modally over this form and disposed
				// when it closes.
				if (!DiagnosticsCockpitWorkItem.UseRuntimeObjectExplorer)
				{
					//// standard RuntimeObjectView is not a modal dialog anymore
					using (var propertyGridForm = new PropertyGridForm(
															   this.parentWorkItem,
															   this.propertyGridContextObject.
																   SelectedGridItem.Value))
					{
						propertyGridForm.ObjectName =
							this.propertyGridContextObject.SelectedGridItem.Label;
						propertyGridForm.ShowDialog(this);
					}
				}
				else
				{
					//// enhanced version with controlling and code creation
					using (var runtimeObjectExplorerForm = new RuntimeObjectExplorerForm(
																	 this.parentWorkItem,
																	 this.propertyGridContextObject.
																		 SelectedGridItem.Value))
					{
						runtimeObjectExplorerForm.ObjectName =
							this.propertyGridContextObject.SelectedGridItem.Label;
						runtimeObjectExplorerForm.ShowDialog(this);
					}
				}
			}
			else
			{
				MessageBox.Show(this,
					"No property grid item is selected", "Show selected grid item",
					MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
			}
		}
		
		private void InitWelcomeText()
		{
			if (this.contextObjectsDataSet != null &&
				this.contextObjectsDataSet.Tables.Count > 0)
			{
				// Counts only the first table; a table with no rows still takes this branch and
				// reports "0 registered context objects".
				this.labelWelcome.Text =
					$"{this.contextObjectsDataSet.Tables[0].Rows.Count} registered context objects in UseCaseLockingManager found.";
			}
			else
			{
				this.labelWelcome.Text = "No registered context objects in UseCaseLockingManager found!";
			}
		}
		
		private void InitExtendedGridContextObjects()
		{
			if (this.contextObjectsDataSet != null &&
				this.contextObjectsDataSet.Tables.Count > 0)
			{
				// The sort on the first column, which is the id column read by the selection
				// handler, is registered before binding. Width is set after binding because the
				// designer sets AddColumns, so the grid builds its columns from the data source.
				this.extendedGridContextObjects.AddSortedColumns(0,
					new[] { this.contextObjectsDataSet.Tables[0].Columns[0].
						ColumnName });
				this.extendedGridContextObjects.DataSource =
					this.contextObjectsDataSet;
				
				this.extendedGridContextObjects.GetColumn(0, 0).Width = 100;
			}
		}
	}
}
