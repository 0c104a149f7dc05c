/*
 * Lists the configuration contexts of the configuration manager taken from the parent work item's
 * services and shows the ConfigurationProfile of the selected one in a property grid. On load, the
 * welcome label gets the context count and the grid is filled from a DataTable with one row per
 * context. Selecting a row then pushes that row's hidden context object into the property grid.
 * From the property grid, a context-menu entry opens the selected property value in a modal
 * viewer, and a button runs a helper over the shown object. The manager is fetched once in the
 * constructor and may be null, which both init methods check; the form closes itself when the
 * parent work item terminates.
 */
using System;
using System.Data;
using System.Drawing;
using System.Windows.Forms;
using System.Globalization;
using Torderel.Framework;
using Torderel.Framework.Windows.Controls;
using Torderel.Framework.WorkItemModel;
using Torderel.Framework.ConfigurationModel;

namespace Torderel.Irw.SystemComponents.AppFrame.Diagnostics
{
	/// <summary>
	/// Zeigt Informationen über die registrierten ConfigurationContexts an.
	/// </summary>
	internal partial class ConfContextForm : System.Windows.Forms.Form
	{
        /// <summary>
        /// ConfigurationManager, dessen ConfigurationContexts angezeigt werden.
        /// </summary>
        private readonly IConfigurationManager configurationManager;

        /// <summary>
        /// WorkItem, in dem dieses Window angezeigt wird.
        /// </summary>
        private readonly WorkItem parentWorkItem;

		#region Konstruktor

		/// <summary>
		/// Initialisiert eine neue Instanz der ConfContextForm-Klasse.
		/// </summary>
		public ConfContextForm(WorkItem parentWorkItem)
		{
			this.parentWorkItem = parentWorkItem;

			InitializeComponent();

			System.Drawing.Bitmap bmpVSProject = Torderel.Irw.SystemComponents.AppFrame.Diagnostics.Properties.Resources.VSProject_xml;
			if (bmpVSProject != null)
			{
				// The icon is built from the bitmap's handle only when the resource bitmap exists;
				// otherwise the form keeps its default icon.
				this.Icon = Icon.FromHandle(bmpVSProject.GetHicon());
			}

			// Default colors are switched off first so the two colors below take effect; they
			// repeat the form's back color and the property grid's line color set in the designer.
			extendedGridConfigContexts.UseDefaultColors = false;
			extendedGridConfigContexts.RowAlternateBackColor = Color.FromArgb(216, 231, 190);
			extendedGridConfigContexts.SelectionBackColor = Color.FromArgb(165, 200, 130);

            // ConfigurationManager holen
            configurationManager = this.parentWorkItem.Services.Get<IConfigurationManager>();

			// Beim ParentWorkItem anmelden um auf Terminated zu reagieren
			this.parentWorkItem.Terminated += new EventHandler(this.OnParentWorkItemTerminated);
        }
		
		/// <summary>
		/// Schließt die Form, wenn das ParentWorkItem terminiert wird.
		/// </summary>
		private void OnParentWorkItemTerminated(object sender, EventArgs e)
		{
			// Closing here raises FormClosed, which the owning work item handles to terminate
			// itself unless its status is already Terminated.
			this.Close();
		}

		#endregion

		#region Formereignisse

		void FormLoad(object sender, System.EventArgs e)
		{
			this.InitWelcomeText();
			this.InitConfigurationContexts();
		}

		#endregion

		#region Grid-Ereignisse

		void ExtendedGridConfigContextsSelectionChanged(object sender, SelectionChangedEventArgs e)
		{
			// Only the first selected row is used, and only if it is a data row; any other
			// selection leaves the property grid as it is.
			if ((e.Selection != null) && (e.Selection.Rows.Count > 0) && e.Selection.Rows[0].IsDataRow)
			{
				DataRowView dataRowView = (DataRowView)e.Selection.Rows[0].BindedObject;
                // The hidden "Object" column holds the context itself; the "as" cast leaves the
                // property grid unchanged if the cell holds anything else.
                IConfigurationContext context = dataRowView.Row["Object"] as IConfigurationContext;
                if (context != null)
				{
                    this.propertyGridConfigContext.SelectedObject = context.ConfigurationProfile;
				}
			}
		}

		#endregion

		#region Button-Ereignisse

		void ButtonCloseClick(object sender, System.EventArgs e)
		{
			this.Close();	
		}

		#endregion

		#region Context-Menü-Ereignisse

		void ViewPropertyToolStripMenuItemClick(object sender, System.EventArgs e)
		{
            // Shows the value of the selected property, not the whole profile; with nothing
            // selected, the user only gets an information box.
            if (this.propertyGridConfigContext.SelectedGridItem != null)
            {
                // A static flag decides which of two viewers opens; both get the same value and
                // label and run modally, and the using block disposes each after ShowDialog
                // returns.
                if (!DiagnosticsCockpitWorkItem.UseRuntimeObjectExplorer)
                {
                    using (PropertyGridForm propertyGridForm = new PropertyGridForm(this.parentWorkItem, this.propertyGridConfigContext.SelectedGridItem.Value))
                    {
                        propertyGridForm.ObjectName = this.propertyGridConfigContext.SelectedGridItem.Label;
                        propertyGridForm.ShowDialog(this);
                    }
                }
                else
                {
                    using (RuntimeObjectExplorerForm runtimeObjectExplorerForm = new RuntimeObjectExplorerForm(this.parentWorkItem, this.propertyGridConfigContext.SelectedGridItem.Value))
                    {
                        runtimeObjectExplorerForm.ObjectName = this.propertyGridConfigContext.SelectedGridItem.Label;
                        runtimeObjectExplorerForm.ShowDialog(this);
                    }
                }
            }
            else
            {
                MessageBox.Show(this, "No property grid item is selected", "Show selected grid item", MessageBoxButtons.OK, MessageBoxIcon.Information);
            }
		}

		#endregion
		
        void ButtonMakeAllPropertiesBrowsableClick(object sender, EventArgs e)
        {
            if (propertyGridConfigContext.SelectedObject != null)
            {
                // The helper works on the object itself, so the grid is refreshed afterwards to
                // show the changed property set; with nothing selected, the button does nothing.
                PropertyGridForm.MakeAllPropertiesBrowsable(propertyGridConfigContext.SelectedObject);
                propertyGridConfigContext.Refresh();
            }
        }


        #region protected members

		/// <summary>
		/// Initialisiert den Welcome-Text.
		/// </summary>
		void InitWelcomeText()
		{
            // With three contexts, for example, the label reads "3 configuration context(s)
            // found."; a null manager gives a fixed message instead.
            this.labelWelcome.Text = configurationManager != null ? string.Format(CultureInfo.InvariantCulture,
                "{0} configuration context(s) found.", configurationManager.ConfigurationContexts.Count) : "No ConfigurationManager found";
		}

		/// <summary>
		/// Initialisiert die ConfigurationContexts als Liste.
		/// </summary>
		void InitConfigurationContexts()
		{
            // A missing manager or an empty context list leaves the grid with no data source.
            if ((configurationManager != null) && (configurationManager.ConfigurationContexts.Count > 0))
			{
				// BeginUpdate and EndUpdate bracket all grid changes so the grid is not redrawn
				// for each step.
				this.extendedGridConfigContexts.BeginUpdate();

				DataSet day = new DataSet();

				DataTable dtConfigurationContexts = new DataTable();
				dtConfigurationContexts.Columns.Add("Key");
				dtConfigurationContexts.Columns.Add("Location");
				// The column is typed object so it can hold the context instance, which the
				// selection handler reads back; it is hidden in the grid after binding.
				dtConfigurationContexts.Columns.Add("Object", typeof(object));
				
                foreach (IConfigurationContext context in configurationManager.ConfigurationContexts)
				{
					dtConfigurationContexts.Rows.Add(new object [] {context.Key, context.Location, context}); // Context wird ausgeblendet
				}

				day.Tables.Add(dtConfigurationContexts);

				this.extendedGridConfigContexts.DataSource = day;
			    // Sorts band 0 by the Key column so contexts appear in key order, not in the
			    // manager's enumeration order.
			    this.extendedGridConfigContexts.AddSortedColumns(0, "Key");

				this.extendedGridConfigContexts.GetColumn(0, "Object").Visible = false;

				// Selects the first row after binding, so one context can be in view without a
				// click.
				GridHelpers.SelectFirstGridRow(this.extendedGridConfigContexts);

				this.extendedGridConfigContexts.EndUpdate();
            }
			else
			{
				this.extendedGridConfigContexts.DataSource = null;
			}
		}

		#endregion
	}
}
