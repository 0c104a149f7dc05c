/*
 * Shows the key/value pairs stored under "ServiceTicketRoutingInfo" in the root work item's state
 * as a two-column Key/Value grid. The form is given its owning work item and closes itself when
 * that work item terminates. Loading the form and pressing Refresh both rebuild the grid from the
 * current state, so the grid picks up entries changed after the form opened.
 */
using Torderel.Framework.Windows.Controls;
using Torderel.Framework.WorkItemModel;
using System;
using System.Collections.Generic;
using System.Data;
using System.Windows.Forms;

namespace Torderel.Irw.SystemComponents.AppFrame.Diagnostics
{
	internal partial class IntegrationContextForm : Form
	{
		#region Members

		private readonly WorkItem parentWorkItem;

		#endregion

		#region Constructor

		public IntegrationContextForm(WorkItem parentWorkItem)
		{
			this.parentWorkItem = parentWorkItem;

			InitializeComponent();

			// These settings override the designer's UseDefaultColors = true so that the custom
			// alternate-row and selection colors take effect.
			extendedGridIntegrationContext.UseDefaultColors = false;
			extendedGridIntegrationContext.RowAlternateBackColor = System.Drawing.Color.White;
			extendedGridIntegrationContext.SelectionBackColor = System.Drawing.Color.FromArgb(165, 200, 130);

			// Ties the form's lifetime to the work item: when the work item terminates, the form
			// closes.
			this.parentWorkItem.Terminated += OnParentWorkItemTerminated;
		}

		#endregion

		#region Event Handlers

		private void OnParentWorkItemTerminated(object sender, EventArgs e)
		{
			Close();
		}

		private void FormLoad(object sender, EventArgs e)
		{
			InitWelcomeText();
			InitIntegrationContext();
		}

		private void ButtonCloseClick(object sender, EventArgs e)
		{
			Close();
		}

		private void ButtonRefreshClick(object sender, EventArgs e)
		{
			InitIntegrationContext();
		}

		#endregion

		#region Methods - Init

		private void InitWelcomeText()
		{
			labelWelcome.Text = "New Integration Context - located in RootWorkItem, Key: ServiceTicketRoutingInfo";
		}

		private void InitIntegrationContext()
		{
			// The grid is filled only when the state entry is a string dictionary with at least
			// one pair; a missing entry, a value of another type or an empty dictionary clears the
			// grid's data source instead.
			if ((parentWorkItem != null) && (parentWorkItem.RootWorkItem.State["ServiceTicketRoutingInfo"] is IDictionary<string, string> integrationContext) && (integrationContext.Count > 0)) {
				// BeginUpdate and EndUpdate bracket the rebind and first-row selection.
				extendedGridIntegrationContext.BeginUpdate();

				var dataSet = new DataSet();
				var dataTable = new DataTable();
				dataTable.Columns.Add("Key");
				dataTable.Columns.Add("Value");

				foreach (var kvp in integrationContext)
				{
					dataTable.Rows.Add(new object[] { kvp.Key, kvp.Value });
				}

				dataSet.Tables.Add(dataTable);

				extendedGridIntegrationContext.DataSource = dataSet;
				// Sets the Key column width to 120 after each rebind.
				extendedGridIntegrationContext.GetColumn(0, "Key").Width = 120;

				GridHelpers.SelectFirstGridRow(extendedGridIntegrationContext);

				extendedGridIntegrationContext.EndUpdate();
			}
			else {
				extendedGridIntegrationContext.DataSource = null;
			}
		}
		#endregion
	}
}
