/*
 * Shows a diagnostic window for the work item's SettingsManager with three views: its settings
 * contexts, the loaded settings that belong to the selected context, and the properties of a
 * chosen setting and of the object it wraps. Load and Refresh rebuild the context grid from
 * SettingsContexts and reselect the active context. Selecting a context fills the settings grid by
 * filtering every loaded setting on its SettingsContextKey, and selecting a setting fills the two
 * property grids. Loaded settings are read by reflection on the manager's non-public
 * loadedSettings field, using Keys and TryGetValue. The context key and the wrapped object are
 * read by reflection on the SettingsContextKey and Settings properties. Delete and reset actions
 * work on all contexts, the selected context or the selected setting, then rebuild the view
 * through the refresh handler.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using Torderel.Framework.WorkItemModel;
using Torderel.Framework.SettingsModel;
using Torderel.Framework.Collections;
using System.Data;
using GridRow = Torderel.Framework.Windows.Controls.GridRow;

namespace Torderel.Irw.SystemComponents.AppFrame.Diagnostics
{
	/// <summary>
	/// A simple form to view the SettingsManager
	/// </summary>
	internal class SettingsForm : Form
	{
        /// <summary>
        /// The parent workitem
        /// </summary>
        private readonly WorkItem parentWorkItem;

        /// <summary>
        /// The SettingsManager witch shall be explored
        /// </summary>
        private readonly SettingsManager settingsManager;

        /// <summary>
        /// The last focused property grid
        /// </summary>
        private PropertyGrid lastFocusedPropertyGrid = null;

        /// <summary>
        /// The tool tip of the refresh button
        /// </summary>
        private ToolTip refreshToolTip;

        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components;
        /// <summary>
        /// Controls created and laid out by InitializeComponent; none of them exists until the
        /// constructor has called it.
        /// </summary>
        private SplitContainer splitContainer1;
        private SplitContainer splitContainer2;
        private Button buttonClose;
        private Button buttonRefresh;
        private Label labelWelcome;
        private Button buttonSettingsManager;
        private SplitContainer splitContainer3;
        /// <summary>
        /// Top grid; InitExtendedGridContexts binds it to one row per settings context, with
        /// columns Key, FallbackKey, Name and Description.
        /// </summary>
        private Torderel.Framework.Windows.Controls.ExtendedGrid extendedGridContexts;
        private SplitContainer splitContainer4;
        /// <summary>
        /// Middle grid; InitExtendedGridSettings binds it to the loaded settings of one context,
        /// with columns Key (name part), Type (prefix part) and SettingKey (full lookup key).
        /// </summary>
        private Torderel.Framework.Windows.Controls.ExtendedGrid extendedGridSettings;
        private Label labelCurrentContext;
        private Label labelActiveContext;
        private SplitContainer splitContainer5;
        /// <summary>
        /// Shows the loaded setting object itself, as returned by GetSettingsObject for the
        /// selected SettingKey.
        /// </summary>
        private PropertyGrid propertyGridSettingsObject;
        /// <summary>
        /// Shows the object exposed by the Settings property of the object in
        /// propertyGridSettingsObject.
        /// </summary>
        private PropertyGrid propertyGridSettingsObjectInner;
        /// <summary>
        /// Shared by both property grids; its single item runs the same handler as the View
        /// Property button.
        /// </summary>
        private ContextMenuStrip contextMenuStripPropertyGrid;
        private ToolStripMenuItem viewPropertyToolStripMenuItem;
        private Button buttonViewProperty;
        private Button buttonDelete;
        /// <summary>
        /// This radio button and the two below it sit in groupBox1 and choose the scope of the
        /// Delete loaded settings button.
        /// </summary>
        private RadioButton radioButtonAllContexts;
        private GroupBox groupBox1;
        private RadioButton radioButtonSelectedSettingEntry;
        private RadioButton radioButtonSelectedContext;
        private Button buttonReset;
        private GroupBox groupBox2;
        /// <summary>
        /// The two radio buttons below it sit in groupBox2 and only change the confirmation text of
        /// this button.
        /// </summary>
        private Button buttonDeleteConfiguredSettings;
        private RadioButton radioButtonDeleteAllConfiguredOfAllContexts;
        private RadioButton radioButtonDeleteAllConfiguredOfSelectedContext;
        private Button buttonResetContext;
        private Button buttonUserInfo;

        /// <summary>
        /// Initializes a new instance of the <see cref="SettingsForm"/> class.
        /// </summary>
        /// <param name="parentWorkItem">The parent workitem.</param>
        public SettingsForm(WorkItem parentWorkItem)
		{
            // The work item is stored first because the service lookup and the Terminated
            // subscription below both go through it.
            this.parentWorkItem = parentWorkItem;
			InitializeComponent();
            // Default choices are set after InitializeComponent, because the radio buttons are
            // created there; without these lines no option in either group would be checked.
            this.radioButtonSelectedSettingEntry.Checked = true;
            this.radioButtonDeleteAllConfiguredOfSelectedContext.Checked = true;

            // The tool tip is created outside the components container, so Dispose has to release
            // it separately.
            this.refreshToolTip = new ToolTip();
            this.refreshToolTip.SetToolTip(this.buttonRefresh, "Refresh");

            // set the grid colors of the extended grids
            this.extendedGridContexts.UseDefaultColors = false;
            // Both grids get the same alternate-row and selection colours; the alternate-row
            // colour equals the form's BackColor and the selection colour equals the property
            // grids' LineColor.
            this.extendedGridContexts.RowAlternateBackColor = System.Drawing.Color.FromArgb(216, 231, 190);
            this.extendedGridContexts.SelectionBackColor = System.Drawing.Color.FromArgb(165, 200, 130);

            this.extendedGridSettings.UseDefaultColors = false;
            this.extendedGridSettings.RowAlternateBackColor = System.Drawing.Color.FromArgb(216, 231, 190);
            this.extendedGridSettings.SelectionBackColor = System.Drawing.Color.FromArgb(165, 200, 130);

            // The cast yields null when the service is missing or is another ISettingsManager
            // implementation; InitWelcomeText, InitExtendedGridContexts and
            // InitExtendedGridSettings check for that null.
            this.settingsManager = this.parentWorkItem.Services.Get<ISettingsManager>() as SettingsManager;

            // The form closes itself when its owning work item terminates.
            this.parentWorkItem.Terminated += OnParentWorkItemTerminated;
		}

        /// <see cref="Control.Dispose(bool)">Control.Dispose</see>
        protected override void Dispose(bool disposing)
        {
            // The tool tip is disposed and cleared only during an explicit dispose while the form
            // is not yet disposed.
            if (disposing && !IsDisposed == true)
            {
                this.refreshToolTip.Dispose();
                this.refreshToolTip = null;
            }

            // The container holds contextMenuStripPropertyGrid, which InitializeComponent creates
            // with this.components as its owner.
            if (disposing && (this.components != null))
            {
                this.components.Dispose();
            }

            base.Dispose(disposing);
        }

        /// <summary>
		/// Called if the parent workitem terminated
		/// </summary>
		/// <param name="sender">The sender.</param>
		/// <param name="e">The event argument.</param>
		private void OnParentWorkItemTerminated(object sender, EventArgs e)
		{
			// Closing from the Terminated event ties the window's lifetime to the work item.
			this.Close();
		}

		/// <summary>
		/// Called on form load
		/// </summary>
		/// <param name="sender">Sender of this event</param>
		/// <param name="e">The event arguments</param>
		private void SettingsFormLoad(object sender, EventArgs e)
		{
            // The context grid is filled before the labels; filling it also selects the active
            // context's row.
            this.InitExtendedGridContexts();
            this.InitWelcomeText();
		}

        /// <summary>
        /// Handles the Click event of ButtonRefresh control
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The event argument.</param>
        private void ButtonRefreshClick(object sender, EventArgs e)
        {
            // Performs the same rebuild as on load; the delete and reset handlers call this method
            // after they change settings.
            this.InitExtendedGridContexts();
            this.InitWelcomeText();
        }

        /// <summary>
        /// Handles the SelectionChanged event of ExtendedGridContexts control
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The event argument.</param>
        private void ExtendedGridContextsSelectionChanged(object sender, Torderel.Framework.Windows.Controls.SelectionChangedEventArgs e)
        {
            // Only the first selected row counts. No selection, an empty selection, or a first row
            // that is not a data row all clear the settings grid and both property grids.
            if (e.Selection != null && e.Selection.Rows.Count > 0 && e.Selection.Rows[0].IsDataRow)
            {
                DataRowView rowView = e.Selection.Rows[0].BindedObject as DataRowView;
                // The Key column holds ISettingsContext.Key, as written by
                // InitExtendedGridContexts.
                string contextKey = rowView.Row["Key"] as string;
                this.InitExtendedGridSettings(contextKey);
            }
            else
            {
                // clear GridSettings
                this.extendedGridSettings.DataSource = null;
                this.propertyGridSettingsObject.SelectedObject = null;
                this.propertyGridSettingsObjectInner.SelectedObject = null;
            }
        }

        /// <summary>
        /// Handles the SelectionChanged event of ExtendedGridSettings control
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The event argument.</param>
        private void ExtendedGridSettingsSelectionChanged(object sender, Torderel.Framework.Windows.Controls.SelectionChangedEventArgs e)
        {
            // The SettingKey column holds the full key, type prefix included, and it is what
            // GetSettingsObject looks up; the Key column holds only the trimmed name.
            if (e.Selection.Rows.Count > 0)
            {
                DataRowView rowView = e.Selection.Rows[0].BindedObject as DataRowView;
                string settingKey = rowView.Row["SettingKey"] as string;
                if (!string.IsNullOrEmpty(settingKey))
                {
                    this.propertyGridSettingsObject.SelectedObject = this.GetSettingsObject(settingKey);
                    // The inner grid is derived from the object just put into the outer grid, so
                    // the two always describe the same setting.
                    this.propertyGridSettingsObjectInner.SelectedObject = GetInnerSettingsObject(this.propertyGridSettingsObject.SelectedObject);
                }
                else
                {
                    // A row with an empty SettingKey clears both grids, the same as having no row.
                    this.propertyGridSettingsObject.SelectedObject = null;
                    this.propertyGridSettingsObjectInner.SelectedObject = null;
                }
            }
            else
            {
                this.propertyGridSettingsObject.SelectedObject = null;
                this.propertyGridSettingsObjectInner.SelectedObject = null;
            }
        }

        /// <summary>
		/// Handles Close button's click event
		/// </summary>
		/// <param name="sender">The sender of the event</param>
		/// <param name="e">The event arguments</param>
		private void ButtonCloseClick(object sender, EventArgs e)
		{
			// Closing here goes through the normal form close; the Terminated event takes the same
			// path.
			this.Close();
		}

        /// <summary>
        /// Inits the labelWelcome control.
        /// </summary>
        private void InitWelcomeText()
        {
            // If the manager is null, all three labels are overwritten; otherwise
            // labelCurrentContext is left untouched.
            if (this.settingsManager != null)
            {
                // Invariant culture keeps the count formatting the same on every machine, for
                // example "5 settings contexts in SettingsManager found.".
                this.labelWelcome.Text = string.Format(System.Globalization.CultureInfo.InvariantCulture, "{0} settings contexts in SettingsManager found.", this.settingsManager.SettingsContexts.Count);
                if (!string.IsNullOrEmpty(this.settingsManager.ActiveSettingsContextKey))
                {
                    this.labelActiveContext.Text = "ActiveSettingsContext-Key: " + this.settingsManager.ActiveSettingsContextKey;
                }
                else
                {
                    // An empty or null active key is shown as the literal text NullOrEmpty, not as
                    // a blank.
                    this.labelActiveContext.Text = "ActiveSettingsContext-Key: NullOrEmpty";
                }
            }
            else
            {
                this.labelWelcome.Text = "No SettingsManager found!";
                this.labelActiveContext.Text = string.Empty;
                this.labelCurrentContext.Text = string.Empty;
            }
        }

        /// <summary>
        /// Inits the extendedGridContexts control.
        /// </summary>
        private void InitExtendedGridContexts()
        {
            // A null manager leaves the grid unchanged rather than cleared.
            if (this.settingsManager != null)
            {
                // A fresh DataSet and table are built on each call, so a refresh reflects the
                // manager's current contexts instead of an edited copy.
                DataSet dataSetContext = new DataSet();

                DataTable dataTableContext = new DataTable();
                dataTableContext.Columns.Add("Key");
                dataTableContext.Columns.Add("FallbackKey");
                dataTableContext.Columns.Add("Name");
                dataTableContext.Columns.Add("Description");

                foreach (ISettingsContext context in this.settingsManager.SettingsContexts)
                {
                    // Values are added in the same order as the four columns declared above.
                    dataTableContext.Rows.Add(new object[] { context.Key, context.FallbackSettingsContextKey, context.Name, context.Description } );
                }

                dataSetContext.Tables.Add(dataTableContext);

                // Columns can only be sorted and sized after the data source is assigned, because
                // GetColumn looks them up in the bound band 0.
                this.extendedGridContexts.DataSource = dataSetContext;
                this.extendedGridContexts.AddSortedColumns(0, new string[] { "Key" });
                this.extendedGridContexts.GetColumn(0, "Key").Width = 100;
                this.extendedGridContexts.GetColumn(0, "FallbackKey").Width = 100;
                this.extendedGridContexts.GetColumn(0, "Name").Width = 300;
                this.extendedGridContexts.GetColumn(0, "Description").Width = 300;

                // Reselection runs last, once the new rows exist. Refresh therefore returns to the
                // active context rather than to the row the user had selected.
                this.SelectActiveSettingsContext();
            }
        }

        /// <summary>
        /// Selects the active settings context within the extendedGridContext control
        /// </summary>
        private void SelectActiveSettingsContext()
        {
            // With no active key the grid's selection is left as it is.
            if (!string.IsNullOrEmpty(this.settingsManager.ActiveSettingsContextKey))
            {
                // The selection is cleared first so that only the active context's row ends up
                // selected.
                this.extendedGridContexts.ClearSelection();

                IList<GridRow> gridRows = this.extendedGridContexts.GetRows();
                foreach (GridRow gridRow in gridRows)
                {
                    if (gridRow.IsDataRow)
                    {
                        DataRowView rowView = gridRow.BindedObject as DataRowView;
                        // The comparison is an ordinal string match on the Key column; the loop
                        // stops at the first match, so a duplicate key would select only its first
                        // row.
                        string contextKey = rowView.Row["Key"] as string;
                        if (contextKey == this.settingsManager.ActiveSettingsContextKey)
                        {
                            gridRow.Selected = true;
                            gridRow.Activate();
                            this.extendedGridContexts.ScrollGridRowIntoView(gridRow);
                            break;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Inits the extendedGridSettings control.
        /// </summary>
        /// <param name="settingsContextKey">Key of the settings context.</param>
        private void InitExtendedGridSettings(string settingsContextKey)
        {
            // The settings are not held per context; every loaded setting is fetched and its
            // SettingsContextKey is compared with the requested key.
            if (this.settingsManager != null)
            {
                DataSet dataSetSettings = new DataSet();

                DataTable dataTableSettings = new DataTable();
                dataTableSettings.Columns.Add("Key");
                dataTableSettings.Columns.Add("Type");
                dataTableSettings.Columns.Add("SettingKey");

                ICollection<string> settingKeyCollection = this.GetSettingsKeyCollection();
                foreach (string settingKey in settingKeyCollection)
                {
                    // Each value is fetched through reflective TryGetValue; keys whose value is
                    // null are skipped.
                    object valueObj = this.GetSettingsObject(settingKey);
                    if (valueObj != null)
                    {
                        string actContextKey = GetSettingsObjectContextKey(valueObj);
                        if (actContextKey == settingsContextKey)
                        {
                            string settingType;
                            string settingName;
                            // For example, a key "Foo::Bar" becomes a row with Key "Bar", Type
                            // "Foo" and SettingKey "Foo::Bar".
                            SplitSettingsKey(settingKey, out settingType, out settingName);
                            dataTableSettings.Rows.Add(new object[] { settingName, settingType, settingKey });
                        }
                    }
                }

                dataSetSettings.Tables.Add(dataTableSettings);

                this.extendedGridSettings.DataSource = dataSetSettings;
                this.extendedGridSettings.AddSortedColumns(0, new string[] { "Key" });
                // Only Key and Type get explicit widths; the SettingKey column keeps its default
                // width.
                this.extendedGridSettings.GetColumn(0, "Key").Width = 220;
                this.extendedGridSettings.GetColumn(0, "Type").Width = 220;


                // With no rows there is nothing to select below, so the property grids are cleared
                // here instead of keeping the previous context's setting.
                if (dataTableSettings.Rows.Count == 0)
                {
                    this.propertyGridSettingsObject.SelectedObject = null;
                    this.propertyGridSettingsObjectInner.SelectedObject = null;
                }

                // The first row is selected so that a setting of the new context is shown without
                // a further click.
                this.extendedGridSettings.ClearSelection();
                IList<GridRow> gridRows = this.extendedGridSettings.GetRows();
                if (gridRows.Count > 0)
                {
                    gridRows[0].Selected = true; // select first row
                    gridRows[0].Activate();
                    this.extendedGridSettings.ScrollGridRowIntoView(gridRows[0]);
                }
            }
        }

        /// <summary>
        /// Called if the property grid settings object control entered
        /// </summary>
        /// <param name="sender">Sender of this event</param>
        /// <param name="e">The event arguments</param>
        private void PropertyGridSettingsObjectEnter(object sender, EventArgs e)
        {
            // The last grid entered decides which grid ButtonViewPropertyClick inspects; clicking
            // a button afterwards does not reset it.
            this.lastFocusedPropertyGrid = this.propertyGridSettingsObject;
        }

        /// <summary>
        /// Called if the inner property grid settings object control entered
        /// </summary>
        /// <param name="sender">Sender of this event</param>
        /// <param name="e">The event arguments</param>
        private void PropertyGridSettingsObjectInnerEnter(object sender, EventArgs e)
        {
            // Same tracking for the inner grid; both grids share one context menu, so this field
            // tells the menu which grid was used.
            this.lastFocusedPropertyGrid = this.propertyGridSettingsObjectInner;
        }

        /// <summary>
		/// Handles SettingsManager button's click event
		/// </summary>
		/// <param name="sender">The sender of the event</param>
		/// <param name="e">The event arguments</param>
		private void ButtonSettingsManagerClick(object sender, EventArgs e)
		{
            // The static flag on DiagnosticsCockpitWorkItem chooses between the two viewers; both
            // receive the parent work item and the manager.
            if (DiagnosticsCockpitWorkItem.UseRuntimeObjectExplorer == false)
            {
                // The viewer is shown modally and disposed by the using block once it closes.
                using (PropertyGridForm form = new PropertyGridForm(this.parentWorkItem, this.settingsManager))
                {
                    form.Text = "SettingsManager - Properties";
                    form.ShowDialog();
                }
            }
            else
            {
                using (RuntimeObjectExplorerForm form = new RuntimeObjectExplorerForm(this.parentWorkItem, this.settingsManager))
                {
                    form.Text = "SettingsManager - Properties";
                    form.ShowDialog();
                }
            }
		}

        /// <summary>
        /// Handles the Click event of ButtonRemoveSetting control.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The event argument.</param>
        private void ButtonRemoveSettingClick(object sender, EventArgs e)
        {
            // The three radio buttons are mutually exclusive; the constructor checks the
            // selected-setting option by default.
            if (this.radioButtonAllContexts.Checked)
            {
                this.DeleteAllSettingsOfAllContexts();
            }
            else if (this.radioButtonSelectedContext.Checked)
            {
                this.DeleteSettingsOfSelectedContext();
            }
            else if (this.radioButtonSelectedSettingEntry.Checked)
            {
                this.DeleteJustTheSelectedSetting();
            }

            // The refresh runs after every option, including when that option only showed a
            // message, and it reselects the active context.
            this.ButtonRefreshClick(sender, e);
        }

        /// <summary>
        /// Handles the Click event of ButtonDeleteConfiguredSettings control.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The event argument.</param>
        private void ButtonDeleteConfiguredSettingsClick(object sender, EventArgs e)
        {
            // The text defaults to the all-contexts wording and switches only when the
            // selected-context option is checked.
            string message = "Are you sure to delete all settings of all settings contexts?";
            if (this.radioButtonDeleteAllConfiguredOfSelectedContext.Checked)
            {
                message = "Are you sure to delete all settings of the selected settings context?";
            }

            // The next step runs only when the user answers Yes.
            if (MessageBox.Show(this, message, "Delete settings", MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes)
            {
                MessageBox.Show(this, "Delete configured settings not implemented yet. DFL need to offer specified interface methods.", "Delete configured Settings", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
            }
        }

        /// <summary>
        /// Handles the Click event of ButtonReset control.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The event argument.</param>
        private void ButtonResetClick(object sender, EventArgs e)
        {
            // The contexts are copied into an array of the current count, so the loop walks this
            // snapshot and not the manager's collection while ResetSettings runs.
            ISettingsContext[] settingsContexts = new ISettingsContext[this.settingsManager.SettingsContexts.Count];
            this.settingsManager.SettingsContexts.CopyTo(settingsContexts, 0);

            foreach (ISettingsContext context in settingsContexts)
            {
                // Each context is reset by its Key; no confirmation is asked before this loop.
                this.settingsManager.ResetSettings(context.Key);
            }
            // The message and refresh follow the loop, so they appear once after all contexts are
            // reset.
            MessageBox.Show(this, "All Settings of all settings contexts were resetted.", "Reset Settings", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
            this.ButtonRefreshClick(sender, e);
        }

        /// <summary>
        /// Handles the Click event of ButtonResetContext control.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The event argument.</param>
        private void ButtonResetContextClick(object sender, EventArgs e)
        {
            // Nothing happens unless the first selected row is a data row with a non-empty Key and
            // the manager returns a context for that key.
            if (this.extendedGridContexts != null)
            {
                if (this.extendedGridContexts.Selection != null && this.extendedGridContexts.Selection.Rows.Count > 0 && this.extendedGridContexts.Selection.Rows[0].IsDataRow)
                {
                    DataRowView rowView = this.extendedGridContexts.Selection.Rows[0].BindedObject as DataRowView;
                    string contextKey = rowView.Row["Key"] as string;
                    if (!string.IsNullOrEmpty(contextKey))
                    {
                        // The lookup goes through the manager's own GetSettingsContext, not
                        // through this form's linear search of SettingsContexts.
                        ISettingsContext context = this.settingsManager.GetSettingsContext(contextKey);
                        if (context != null)
                        {
                            this.settingsManager.ResetSettings(context.Key);
                            MessageBox.Show(this, "All Settings of this settings context were resetted.", "Reset SettingsContext", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                            this.ButtonRefreshClick(sender, e);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Deletes all settings of all settings contexts.
        /// </summary>
        private void DeleteAllSettingsOfAllContexts()
        {
            // Each context is processed with showMessage false, so one summary replaces a message
            // per context.
            bool someDeleted = false;
            foreach (ISettingsContext context in this.settingsManager.SettingsContexts)
            {
                bool delete = this.DeleteSettingOfContext(context.Key, false);
                if (delete)
                {
                    someDeleted = true;
                }
            }

            // The summary appears only if at least one setting was removed; if none were removed,
            // no message is shown.
            if (someDeleted)
            {
                MessageBox.Show(this, "All Settings of all settings contexts were deleted.", "Delete Settings", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
            }
        }

        /// <summary>
        /// Deletes all settings of the selected setting context.
        /// </summary>
        private void DeleteSettingsOfSelectedContext()
        {
            // The context key comes from the first selected row of the context grid, the same way
            // as in ExtendedGridContextsSelectionChanged.
            if (this.extendedGridContexts.Selection != null && this.extendedGridContexts.Selection.Rows.Count > 0 && this.extendedGridContexts.Selection.Rows[0].IsDataRow)
            {
                DataRowView rowView = this.extendedGridContexts.Selection.Rows[0].BindedObject as DataRowView;
                string contextKey = rowView.Row["Key"] as string;
                // The showMessage flag is true, so the per-context message appears only if
                // something was deleted.
                this.DeleteSettingOfContext(contextKey, true);
            }
            else
            {
                MessageBox.Show(this, "No setting entry to delete is selected. Please select a settings entry to delete.", "Delete Settings", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
            }
        }

        /// <summary>
        /// Deletes just the selected setting.
        /// </summary>
        private void DeleteJustTheSelectedSetting()
        {
            // The full SettingKey column value, type prefix included, is passed on, because
            // DeleteSetting uses it to look up the loaded object before it trims the key.
            if (this.extendedGridSettings.Selection != null && this.extendedGridSettings.Selection.Rows.Count > 0 && this.extendedGridSettings.Selection.Rows[0].IsDataRow)
            {
                DataRowView rowView = this.extendedGridSettings.Selection.Rows[0].BindedObject as DataRowView;
                string contextKey = rowView.Row["SettingKey"] as string;
                // The message is requested so that the user sees which object was removed.
                this.DeleteSetting(contextKey, true);
            }
            else
            {
                MessageBox.Show(this, "No setting entry to delete is selected. Please select a settings entry to delete.", "Delete Settings", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
            }
        }

        /// <summary>
        /// Deletes the settings of a settings context.
        /// </summary>
        /// <param name="contextKey">Key of the context.</param>
        /// <param name="showMessage">if set to <c>true</c> [show message].</param>
        /// <returns>setting deleted.</returns>
        private bool DeleteSettingOfContext(string contextKey, bool showMessage)
        {
            // The result stays false for an empty key, an unknown context, or a context whose
            // settings all fail to delete.
            bool deleted = false;
            if (!string.IsNullOrEmpty(contextKey))
            {
                ISettingsContext context = this.GetSettingsContext(contextKey);
                if (context != null)
                {
                    // As in InitExtendedGridSettings, every loaded setting is scanned and matched
                    // on its SettingsContextKey.
                    ICollection<string> settingKeyCollection = this.GetSettingsKeyCollection();
                    foreach (string settingKey in settingKeyCollection)
                    {
                        object valueObj = this.GetSettingsObject(settingKey);
                        if (valueObj != null)
                        {
                            string actContextKey = GetSettingsObjectContextKey(valueObj);
                            if (actContextKey == contextKey)
                            {
                                // The call comes first so that it runs for every matching key;
                                // written as deleted || DeleteSetting(...), it would be skipped
                                // after the first success.
                                deleted = this.DeleteSetting(settingKey, false) || deleted;
                            }
                        }
                    }
                }
            }

            if (deleted && showMessage)
            {
                // The key is formatted with invariant culture into a single summary, for example
                // "All Settings of SettingsContext Main were deleted.".
                MessageBox.Show(this, string.Format(System.Globalization.CultureInfo.InvariantCulture, "All Settings of SettingsContext {0} were deleted.", contextKey), "Delete Settings", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
            }
            return deleted;
        }

        /// <summary>
        /// Deletes the setting.
        /// </summary>
        /// <param name="settingKey">Key of the setting.</param>
        /// <param name="showMessage">if set to <c>true</c> [show message].</param>
        /// <returns>setting deleted.</returns>
        private bool DeleteSetting(string settingKey, bool showMessage)
        {
            // Deletion needs, in order, a non-empty key, a loaded object, a non-empty context key
            // on it, a non-null inner Settings object, and a matching context; any missing step
            // returns false.
            bool deleted = false;
            if (!string.IsNullOrEmpty(settingKey))
            {
                object valueObj = this.GetSettingsObject(settingKey);
                if (valueObj != null)
                {
                    string contextKey = GetSettingsObjectContextKey(valueObj);
                    if (!string.IsNullOrEmpty(contextKey))
                    {
                        object settingObj = GetInnerSettingsObject(valueObj);
                        if (settingObj != null)
                        {
                            ISettingsContext context = this.GetSettingsContext(contextKey);
                            if (context != null)
                            {
                                string settingType;
                                string settingKeyTrimmed;
                                // The context removes by the name without its "::" prefix, so
                                // "Foo::Bar" is removed as "Bar".
                                SplitSettingsKey(settingKey, out settingType, out settingKeyTrimmed);

                                // The runtime type of the inner Settings object, not of the loaded
                                // wrapper, is passed as the type to remove.
                                if (context.RemoveSettings(settingKeyTrimmed, settingObj.GetType()))
                                {
                                    deleted = true;
                                }
                                if (showMessage)
                                {
                                    // The message lists the inner object's type, the full setting
                                    // key and the context key, one per line.
                                    MessageBox.Show(this, string.Format(System.Globalization.CultureInfo.InvariantCulture, "SettingObject of Type {0}\nwith Key {1}\nof SettingsContext {2}\nremoved from storage.", settingObj.GetType(), settingKey, contextKey), "Delete Settings", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                                }
                            }
                        }
                    }
                }
            }
            return deleted;
        }

        /// <summary>
        /// Splits the settings key into its type with settingKey in two strings
        /// </summary>
        /// <param name="settingKey">The settings key.</param>
        /// <param name="type">The type of the settings key.</param>
        /// <param name="key">The key withput its type.</param>
        private static void SplitSettingsKey(string settingKey, out string type, out string key)
        {
            // Only a "::" after at least one character splits the key. For example "Foo::Bar"
            // gives pos 3, type "Foo" and key "Bar" (length 8 - 3 - 2 = 3). A leading "::" (pos 0)
            // or no "::" at all (pos -1) gives an empty type and the whole string as key.
            int pos = settingKey.IndexOf("::");
            if (pos > 0)
            {
                type = settingKey.Substring(0, pos);
                key = settingKey.Substring(pos + 2, settingKey.Length - pos - 2);
            }
            else
            {
                type = string.Empty;
                key = settingKey;
            }
        }

        /// <summary>
        /// Gets the ISettingsContext with the settingsContextKey
        /// </summary>
        /// <param name="settingsContextKey">The settings context key.</param>
        private ISettingsContext GetSettingsContext(string settingsContextKey)
        {
            // A linear search that returns the first context whose Key equals the argument
            // exactly, or null when none matches.
            foreach (ISettingsContext context in this.settingsManager.SettingsContexts)
            {
                if (context.Key == settingsContextKey)
                {
                    return context;
                }
            }
            return null;
        }

        /// <summary>
        /// Handles the Click event of ButtonViewProperty control.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The event argument.</param>
        private void ButtonViewPropertyClick(object sender, EventArgs e)
        {
            // With no grid entered yet, the user is prompted. A grid that shows no object does
            // nothing at all, and a grid with an object but no selected item gets its own message.
            if (this.lastFocusedPropertyGrid != null)
            {
                if (this.lastFocusedPropertyGrid.SelectedObject != null)
                {
                    if (this.lastFocusedPropertyGrid.SelectedGridItem != null)
                    {
                        if (DiagnosticsCockpitWorkItem.UseRuntimeObjectExplorer == false)
                        {
                            // The selected grid item's Value is opened in a modal viewer owned by
                            // this form, titled with the item's Label.
                            using (PropertyGridForm form = new PropertyGridForm(this.parentWorkItem, this.lastFocusedPropertyGrid.SelectedGridItem.Value))
                            {
                                form.ObjectName = this.lastFocusedPropertyGrid.SelectedGridItem.Label;
                                form.ShowDialog(this);
                            }
                        }
                        else
                        {
                            // Same as the branch above but with the runtime object explorer,
                            // chosen by the same static flag as the SettingsManager button.
                            using (RuntimeObjectExplorerForm form = new RuntimeObjectExplorerForm(this.parentWorkItem, this.lastFocusedPropertyGrid.SelectedGridItem.Value))
                            {
                                form.ObjectName = this.lastFocusedPropertyGrid.SelectedGridItem.Label;
                                form.ShowDialog(this);
                            }
                        }
                    }
                    else
                    {
                        MessageBox.Show(this, "No property grid item is selected!", "View property grid item", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                    }
                }
            }
            else
            {
                MessageBox.Show(this, "No property grid item is selected. Please select a property grid item.", "View property grid item", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
            }
        }

        /// <summary>
        /// Handles a click on the view property grid item toolStrip item.
        /// </summary>
        /// <param name="sender">Sender of this event</param>
        /// <param name="e">The event arguments</param>
        private void ViewPropertyToolStripMenuItemClick(object sender, EventArgs e)
        {
            // The context menu delegates to the button handler, so both apply the same checks.
            this.ButtonViewPropertyClick(sender, e);
        }

		/// <summary>
		/// Handles a click to user info button.
		/// </summary>
		/// <param name="sender">Sender of this event</param>
		/// <param name="e">The event arguments</param>
		private static void ButtonUserInfoClick(object sender, EventArgs e)
		{
			// A static handler, since it uses no form state; the dialog is shown without an owner
			// and disposed when it closes.
			using (UserInfoForm userInfoForm = new UserInfoForm())
			{
				userInfoForm.ShowDialog();
			}
		}

        /// <summary>
        /// Gets a collection with all settings keys.
        /// </summary>
        /// <returns>A collection with all settings keys</returns>
        private ICollection<string> GetSettingsKeyCollection()
        {
            ICollection<string> keys = null;
            // The manager's non-public instance field loadedSettings is read by reflection. If the
            // field, its value or a Keys property is missing, or Keys is not an
            // ICollection<string>, the result is null.
            System.Reflection.FieldInfo fieldInfoContextCollection = this.settingsManager.GetType().GetField("loadedSettings", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic);
            if (fieldInfoContextCollection != null)
            {
                object contextCollection = fieldInfoContextCollection.GetValue(this.settingsManager);
                if (contextCollection != null)
                {
                    // Keys is looked up by name on the runtime type of the field value, so any
                    // collection exposing such a property works.
                    System.Reflection.PropertyInfo propertyInfo = contextCollection.GetType().GetProperty("Keys", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic);
                    if (propertyInfo != null)
                    {
                        keys = propertyInfo.GetValue(contextCollection, null) as ICollection<string>;
                    }
                }
            }
            return keys;
        }

        /// <summary>
        /// Gets the settings object with settingKey.
        /// </summary>
        /// <param name="settingKey">The setting key.</param>
        /// <returns>A restored setting object.</returns>
        private object GetSettingsObject(string settingKey)
        {
            object value = null;
            // The same reflective field lookup as GetSettingsKeyCollection. The result is null
            // when the field is missing, has no TryGetValue, or the key is not found.
            System.Reflection.FieldInfo fieldInfoContextCollection = this.settingsManager.GetType().GetField("loadedSettings", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic);
            if (fieldInfoContextCollection != null)
            {
                object contextCollection = fieldInfoContextCollection.GetValue(this.settingsManager);
                if (contextCollection != null)
                {
                    System.Reflection.MethodInfo methodInfoValue = contextCollection.GetType().GetMethod("TryGetValue", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic);
                    if (methodInfoValue != null)
                    {
                        // Reflection writes an out argument back into the argument array, so after
                        // Invoke the found value sits in parameter[1]; the null passed in only
                        // fills the slot.
                        object[] parameter = new object[] { settingKey, value };
                        bool returned = (bool)methodInfoValue.Invoke(contextCollection, parameter);
                        if (returned == true)
                        {
                            value = parameter[1];
                        }
                    }
                }
            }
            return value;
        }

        /// <summary>
        /// Gets the settings object context key.
        /// SettingsContextKey is a property of ISettingsItem(s)
        /// </summary>
        /// <param name="obj">The obj might be a ISettingsItem.</param>
        /// <returns>context key if found</returns>
        private static string GetSettingsObjectContextKey(object obj)
        {
            // The result is empty, not null, when the object has no SettingsContextKey property,
            // so such objects never match a non-empty context key.
            string settingsContextKey = string.Empty;
            // The property is found by name on the runtime type, public or not, so the object does
            // not need to implement any known interface.
            System.Reflection.PropertyInfo propertyInfo = obj.GetType().GetProperty("SettingsContextKey", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic);
            if (propertyInfo != null)
            {
                settingsContextKey = (string)propertyInfo.GetValue(obj, null);
            }
            return settingsContextKey;
        }

        /// <summary>
        /// Gets the inner settings object.
        /// Settings is a property of ISettingsItem(s)
        /// </summary>
        /// <param name="obj">The obj might be a ISettingsItem.</param>
        /// <returns>the inner settings object</returns>
        private static object GetInnerSettingsObject(object obj)
        {
            // The result is null when the object has no Settings property; DeleteSetting treats
            // that null as nothing to delete.
            object settingsObj = null;
            System.Reflection.PropertyInfo propertyInfo = obj.GetType().GetProperty("Settings", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic);
            if (propertyInfo != null)
            {
                settingsObj = propertyInfo.GetValue(obj, null);
            }
            return settingsObj;
        }

        /// <summary>
        /// Required method for Designer support.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(SettingsForm));
            this.splitContainer1 = new SplitContainer();
            this.groupBox2 = new GroupBox();
            this.radioButtonDeleteAllConfiguredOfAllContexts = new RadioButton();
            this.radioButtonDeleteAllConfiguredOfSelectedContext = new RadioButton();
            this.buttonDeleteConfiguredSettings = new Button();
            this.groupBox1 = new GroupBox();
            this.buttonDelete = new Button();
            this.radioButtonSelectedSettingEntry = new RadioButton();
            this.radioButtonAllContexts = new RadioButton();
            this.radioButtonSelectedContext = new RadioButton();
            this.labelCurrentContext = new Label();
            this.labelActiveContext = new Label();
            this.labelWelcome = new Label();
            this.splitContainer2 = new SplitContainer();
            this.splitContainer3 = new SplitContainer();
            this.extendedGridContexts = new Torderel.Framework.Windows.Controls.ExtendedGrid();
            this.splitContainer4 = new SplitContainer();
            this.extendedGridSettings = new Torderel.Framework.Windows.Controls.ExtendedGrid();
            this.splitContainer5 = new SplitContainer();
            this.propertyGridSettingsObject = new PropertyGrid();
            this.contextMenuStripPropertyGrid = new ContextMenuStrip(this.components);
            this.viewPropertyToolStripMenuItem = new ToolStripMenuItem();
            this.propertyGridSettingsObjectInner = new PropertyGrid();
            this.buttonResetContext = new Button();
            this.buttonReset = new Button();
            this.buttonViewProperty = new Button();
            this.buttonSettingsManager = new Button();
            this.buttonRefresh = new Button();
            this.buttonClose = new Button();
            this.buttonUserInfo = new Button();
            this.splitContainer1.Panel1.SuspendLayout();
            this.splitContainer1.Panel2.SuspendLayout();
            this.splitContainer1.SuspendLayout();
            this.groupBox2.SuspendLayout();
            this.groupBox1.SuspendLayout();
            this.splitContainer2.Panel1.SuspendLayout();
            this.splitContainer2.Panel2.SuspendLayout();
            this.splitContainer2.SuspendLayout();
            this.splitContainer3.Panel1.SuspendLayout();
            this.splitContainer3.Panel2.SuspendLayout();
            this.splitContainer3.SuspendLayout();
            this.splitContainer4.Panel1.SuspendLayout();
            this.splitContainer4.Panel2.SuspendLayout();
            this.splitContainer4.SuspendLayout();
            this.splitContainer5.Panel1.SuspendLayout();
            this.splitContainer5.Panel2.SuspendLayout();
            this.splitContainer5.SuspendLayout();
            this.contextMenuStripPropertyGrid.SuspendLayout();
            this.SuspendLayout();
            // 
            // splitContainer1
            // 
            this.splitContainer1.Dock = DockStyle.Fill;
            this.splitContainer1.FixedPanel = FixedPanel.Panel1;
            this.splitContainer1.IsSplitterFixed = true;
            this.splitContainer1.Location = new System.Drawing.Point(0, 0);
            this.splitContainer1.Name = "splitContainer1";
            this.splitContainer1.Orientation = Orientation.Horizontal;
            this.splitContainer1.Panel1.Controls.Add(this.groupBox2);
            this.splitContainer1.Panel1.Controls.Add(this.groupBox1);
            this.splitContainer1.Panel1.Controls.Add(this.labelCurrentContext);
            this.splitContainer1.Panel1.Controls.Add(this.labelActiveContext);
            this.splitContainer1.Panel1.Controls.Add(this.labelWelcome);
            this.splitContainer1.Panel2.Controls.Add(this.splitContainer2);
            this.splitContainer1.Size = new System.Drawing.Size(792, 573);
            this.splitContainer1.SplitterDistance = 86;
            this.splitContainer1.TabIndex = 0;
            // 
            // groupBox2
            // 
            this.groupBox2.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            this.groupBox2.Controls.Add(this.radioButtonDeleteAllConfiguredOfAllContexts);
            this.groupBox2.Controls.Add(this.radioButtonDeleteAllConfiguredOfSelectedContext);
            this.groupBox2.Controls.Add(this.buttonDeleteConfiguredSettings);
            this.groupBox2.Location = new System.Drawing.Point(232, 4);
            this.groupBox2.Name = "groupBox2";
            this.groupBox2.Size = new System.Drawing.Size(265, 80);
            this.groupBox2.TabIndex = 14;
            this.groupBox2.TabStop = false;
            this.groupBox2.Text = "Delete configured settings";
            // 
            // radioButtonDeleteAllConfiguredOfAllContexts
            // 
            this.radioButtonDeleteAllConfiguredOfAllContexts.AutoSize = true;
            this.radioButtonDeleteAllConfiguredOfAllContexts.Location = new System.Drawing.Point(2, 32);
            this.radioButtonDeleteAllConfiguredOfAllContexts.Name = "radioButtonDeleteAllConfiguredOfAllContexts";
            this.radioButtonDeleteAllConfiguredOfAllContexts.Size = new System.Drawing.Size(195, 17);
            this.radioButtonDeleteAllConfiguredOfAllContexts.TabIndex = 12;
            this.radioButtonDeleteAllConfiguredOfAllContexts.TabStop = true;
            this.radioButtonDeleteAllConfiguredOfAllContexts.Text = "all configured settings of all contexts";
            this.radioButtonDeleteAllConfiguredOfAllContexts.UseVisualStyleBackColor = true;
            // 
            // radioButtonDeleteAllConfiguredOfSelectedContext
            // 
            this.radioButtonDeleteAllConfiguredOfSelectedContext.AutoSize = true;
            this.radioButtonDeleteAllConfiguredOfSelectedContext.Location = new System.Drawing.Point(2, 55);
            this.radioButtonDeleteAllConfiguredOfSelectedContext.Name = "radioButtonDeleteAllConfiguredOfSelectedContext";
            this.radioButtonDeleteAllConfiguredOfSelectedContext.Size = new System.Drawing.Size(220, 17);
            this.radioButtonDeleteAllConfiguredOfSelectedContext.TabIndex = 13;
            this.radioButtonDeleteAllConfiguredOfSelectedContext.TabStop = true;
            this.radioButtonDeleteAllConfiguredOfSelectedContext.Text = "all configured settings of selected context";
            this.radioButtonDeleteAllConfiguredOfSelectedContext.UseVisualStyleBackColor = true;
            // 
            // buttonDeleteConfiguredSettings
            // 
            this.buttonDeleteConfiguredSettings.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            this.buttonDeleteConfiguredSettings.BackColor = System.Drawing.Color.Red;
            this.buttonDeleteConfiguredSettings.Location = new System.Drawing.Point(206, 9);
            this.buttonDeleteConfiguredSettings.Name = "buttonDeleteConfiguredSettings";
            this.buttonDeleteConfiguredSettings.Size = new System.Drawing.Size(53, 33);
            this.buttonDeleteConfiguredSettings.TabIndex = 9;
            this.buttonDeleteConfiguredSettings.Text = "Delete";
            this.buttonDeleteConfiguredSettings.UseVisualStyleBackColor = false;
            this.buttonDeleteConfiguredSettings.Click += new EventHandler(this.ButtonDeleteConfiguredSettingsClick);
            // 
            // groupBox1
            // 
            this.groupBox1.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            this.groupBox1.Controls.Add(this.buttonDelete);
            this.groupBox1.Controls.Add(this.radioButtonSelectedSettingEntry);
            this.groupBox1.Controls.Add(this.radioButtonAllContexts);
            this.groupBox1.Controls.Add(this.radioButtonSelectedContext);
            this.groupBox1.Location = new System.Drawing.Point(503, 4);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Size = new System.Drawing.Size(286, 80);
            this.groupBox1.TabIndex = 13;
            this.groupBox1.TabStop = false;
            this.groupBox1.Text = "Delete loaded settings";
            // 
            // buttonDelete
            // 
            this.buttonDelete.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            this.buttonDelete.BackColor = System.Drawing.Color.FromArgb(255, 128, 128);
            this.buttonDelete.Location = new System.Drawing.Point(227, 9);
            this.buttonDelete.Name = "buttonDelete";
            this.buttonDelete.Size = new System.Drawing.Size(53, 33);
            this.buttonDelete.TabIndex = 9;
            this.buttonDelete.Text = "Delete";
            this.buttonDelete.UseVisualStyleBackColor = false;
            this.buttonDelete.Click += new EventHandler(this.ButtonRemoveSettingClick);
            // 
            // radioButtonSelectedSettingEntry
            // 
            this.radioButtonSelectedSettingEntry.AutoSize = true;
            this.radioButtonSelectedSettingEntry.Location = new System.Drawing.Point(11, 55);
            this.radioButtonSelectedSettingEntry.Name = "radioButtonSelectedSettingEntry";
            this.radioButtonSelectedSettingEntry.Size = new System.Drawing.Size(240, 17);
            this.radioButtonSelectedSettingEntry.TabIndex = 12;
            this.radioButtonSelectedSettingEntry.TabStop = true;
            this.radioButtonSelectedSettingEntry.Text = "just the loaded settings of the selected setting";
            this.radioButtonSelectedSettingEntry.UseVisualStyleBackColor = true;
            // 
            // radioButtonAllContexts
            // 
            this.radioButtonAllContexts.AutoSize = true;
            this.radioButtonAllContexts.Location = new System.Drawing.Point(11, 17);
            this.radioButtonAllContexts.Name = "radioButtonAllContexts";
            this.radioButtonAllContexts.Size = new System.Drawing.Size(177, 17);
            this.radioButtonAllContexts.TabIndex = 10;
            this.radioButtonAllContexts.TabStop = true;
            this.radioButtonAllContexts.Text = "all loaded settings of all contexts";
            this.radioButtonAllContexts.UseVisualStyleBackColor = true;
            // 
            // radioButtonSelectedContext
            // 
            this.radioButtonSelectedContext.AutoSize = true;
            this.radioButtonSelectedContext.Location = new System.Drawing.Point(11, 36);
            this.radioButtonSelectedContext.Name = "radioButtonSelectedContext";
            this.radioButtonSelectedContext.Size = new System.Drawing.Size(202, 17);
            this.radioButtonSelectedContext.TabIndex = 11;
            this.radioButtonSelectedContext.TabStop = true;
            this.radioButtonSelectedContext.Text = "all loaded settings of selected context";
            this.radioButtonSelectedContext.UseVisualStyleBackColor = true;
            // 
            // labelCurrentContext
            // 
            this.labelCurrentContext.AutoSize = true;
            this.labelCurrentContext.Location = new System.Drawing.Point(12, 59);
            this.labelCurrentContext.Name = "labelCurrentContext";
            this.labelCurrentContext.Size = new System.Drawing.Size(99, 13);
            this.labelCurrentContext.TabIndex = 2;
            this.labelCurrentContext.Text = "labelCurrentContext";
            // 
            // labelActiveContext
            // 
            this.labelActiveContext.AutoSize = true;
            this.labelActiveContext.Location = new System.Drawing.Point(12, 33);
            this.labelActiveContext.Name = "labelActiveContext";
            this.labelActiveContext.Size = new System.Drawing.Size(95, 13);
            this.labelActiveContext.TabIndex = 1;
            this.labelActiveContext.Text = "labelActiveContext";
            // 
            // labelWelcome
            // 
            this.labelWelcome.AutoSize = true;
            this.labelWelcome.Location = new System.Drawing.Point(12, 9);
            this.labelWelcome.Name = "labelWelcome";
            this.labelWelcome.Size = new System.Drawing.Size(74, 13);
            this.labelWelcome.TabIndex = 0;
            this.labelWelcome.Text = "labelWelcome";
            // 
            // splitContainer2
            // 
            this.splitContainer2.Dock = DockStyle.Fill;
            this.splitContainer2.FixedPanel = FixedPanel.Panel2;
            this.splitContainer2.IsSplitterFixed = true;
            this.splitContainer2.Location = new System.Drawing.Point(0, 0);
            this.splitContainer2.Name = "splitContainer2";
            this.splitContainer2.Orientation = Orientation.Horizontal;
            this.splitContainer2.Panel1.Controls.Add(this.splitContainer3);
            this.splitContainer2.Panel2.Controls.Add(this.buttonUserInfo);
            this.splitContainer2.Panel2.Controls.Add(this.buttonResetContext);
            this.splitContainer2.Panel2.Controls.Add(this.buttonReset);
            this.splitContainer2.Panel2.Controls.Add(this.buttonViewProperty);
            this.splitContainer2.Panel2.Controls.Add(this.buttonSettingsManager);
            this.splitContainer2.Panel2.Controls.Add(this.buttonRefresh);
            this.splitContainer2.Panel2.Controls.Add(this.buttonClose);
            this.splitContainer2.Size = new System.Drawing.Size(792, 483);
            this.splitContainer2.SplitterDistance = 438;
            this.splitContainer2.TabIndex = 0;
            // 
            // splitContainer3
            // 
            this.splitContainer3.Dock = DockStyle.Fill;
            this.splitContainer3.Location = new System.Drawing.Point(0, 0);
            this.splitContainer3.Name = "splitContainer3";
            this.splitContainer3.Orientation = Orientation.Horizontal;
            this.splitContainer3.Panel1.Controls.Add(this.extendedGridContexts);
            this.splitContainer3.Panel2.Controls.Add(this.splitContainer4);
            this.splitContainer3.Size = new System.Drawing.Size(792, 438);
            this.splitContainer3.SplitterDistance = 135;
            this.splitContainer3.TabIndex = 0;
            // 
            // extendedGridContexts
            // 
            this.extendedGridContexts.AlphaNumericComparisonMode = default(Torderel.Framework.Windows.Controls.AlphaNumericComparisonMode);
            this.extendedGridContexts.BodyContextMenuKey = null;
            this.extendedGridContexts.CalcFrequency = default(Torderel.Framework.Windows.Controls.CalcFrequency);
            this.extendedGridContexts.CommandBarHost = null;
            this.extendedGridContexts.DefaultSettingsContextKey = null;
            this.extendedGridContexts.Dock = DockStyle.Fill;
            this.extendedGridContexts.GotoSearchStrategy = null;
            this.extendedGridContexts.GridSettingsChanged = true;
            this.extendedGridContexts.GroupByRowContextMenuKey = null;
            this.extendedGridContexts.HeaderContextMenuKey = null;
            this.extendedGridContexts.HeadersStyle = Torderel.Framework.Windows.Controls.GridHeadersStyle.Standard;
            this.extendedGridContexts.InputDataPrompt = "Bitte geben Sie ein Filterkriterium ein.";
            this.extendedGridContexts.Key = null;
            this.extendedGridContexts.Location = new System.Drawing.Point(0, 0);
            this.extendedGridContexts.MenuStyle = default(Torderel.Framework.Windows.Controls.MenuStyle);
            this.extendedGridContexts.MouseHoverEffectRows = true;
            this.extendedGridContexts.Name = "extendedGridContexts";
            this.extendedGridContexts.NoDataPrompt = "null";
            this.extendedGridContexts.OwnerWorkItem = null;
            this.extendedGridContexts.PrintTorderelIcon = false;
            this.extendedGridContexts.PrintFooter = false;
            this.extendedGridContexts.PrintHeader = false;
            this.extendedGridContexts.PrintOrientationLandscape = false;
            this.extendedGridContexts.ResetColumnCaption = true;
            this.extendedGridContexts.SelectedValue = null;
            this.extendedGridContexts.SimpleSearchProvider = null;
            this.extendedGridContexts.SingleBand = true;
            this.extendedGridContexts.Size = new System.Drawing.Size(792, 135);
            this.extendedGridContexts.TabIndex = 3;
            this.extendedGridContexts.UseCalcManager = false;
            this.extendedGridContexts.UseDefaultColors = true;
            this.extendedGridContexts.ValueMember = null;
            this.extendedGridContexts.SelectionChanged += new EventHandler<Torderel.Framework.Windows.Controls.SelectionChangedEventArgs>(this.ExtendedGridContextsSelectionChanged);
            // 
            // splitContainer4
            // 
            this.splitContainer4.Dock = DockStyle.Fill;
            this.splitContainer4.Location = new System.Drawing.Point(0, 0);
            this.splitContainer4.Name = "splitContainer4";
            this.splitContainer4.Panel1.Controls.Add(this.extendedGridSettings);
            this.splitContainer4.Panel2.Controls.Add(this.splitContainer5);
            this.splitContainer4.Size = new System.Drawing.Size(792, 299);
            this.splitContainer4.SplitterDistance = 422;
            this.splitContainer4.TabIndex = 0;
            // 
            // extendedGridSettings
            // 
            this.extendedGridSettings.AlphaNumericComparisonMode = default(Torderel.Framework.Windows.Controls.AlphaNumericComparisonMode);
            this.extendedGridSettings.BodyContextMenuKey = null;
            this.extendedGridSettings.CalcFrequency = default(Torderel.Framework.Windows.Controls.CalcFrequency);
            this.extendedGridSettings.CommandBarHost = null;
            this.extendedGridSettings.DataSourceChangedOption = Torderel.Framework.Windows.Controls.DataSourceChangedOptions.KeepSelection;
            this.extendedGridSettings.DefaultSettingsContextKey = null;
            this.extendedGridSettings.Dock = DockStyle.Fill;
            this.extendedGridSettings.FilterVisible = true;
            this.extendedGridSettings.GotoSearchStrategy = null;
            this.extendedGridSettings.GridSettingsChanged = true;
            this.extendedGridSettings.GroupByRowContextMenuKey = null;
            this.extendedGridSettings.HeaderContextMenuKey = null;
            this.extendedGridSettings.HeadersStyle = Torderel.Framework.Windows.Controls.GridHeadersStyle.Standard;
            this.extendedGridSettings.InputDataPrompt = "Bitte geben Sie ein Filterkriterium ein.";
            this.extendedGridSettings.Key = null;
            this.extendedGridSettings.Location = new System.Drawing.Point(0, 0);
            this.extendedGridSettings.MenuStyle = default(Torderel.Framework.Windows.Controls.MenuStyle);
            this.extendedGridSettings.MouseHoverEffectRows = true;
            this.extendedGridSettings.Name = "extendedGridSettings";
            this.extendedGridSettings.NoDataPrompt = "null";
            this.extendedGridSettings.OwnerWorkItem = null;
            this.extendedGridSettings.PrintTorderelIcon = false;
            this.extendedGridSettings.PrintFooter = false;
            this.extendedGridSettings.PrintHeader = false;
            this.extendedGridSettings.PrintOrientationLandscape = false;
            this.extendedGridSettings.ResetColumnCaption = true;
            this.extendedGridSettings.SelectedValue = null;
            this.extendedGridSettings.SimpleSearchProvider = null;
            this.extendedGridSettings.SingleBand = true;
            this.extendedGridSettings.Size = new System.Drawing.Size(422, 299);
            this.extendedGridSettings.TabIndex = 5;
            this.extendedGridSettings.UseCalcManager = false;
            this.extendedGridSettings.UseDefaultColors = true;
            this.extendedGridSettings.ValueMember = null;
            this.extendedGridSettings.SelectionChanged += new EventHandler<Torderel.Framework.Windows.Controls.SelectionChangedEventArgs>(this.ExtendedGridSettingsSelectionChanged);
            // 
            // splitContainer5
            // 
            this.splitContainer5.Dock = DockStyle.Fill;
            this.splitContainer5.Location = new System.Drawing.Point(0, 0);
            this.splitContainer5.Name = "splitContainer5";
            this.splitContainer5.Orientation = Orientation.Horizontal;
            this.splitContainer5.Panel1.Controls.Add(this.propertyGridSettingsObject);
            this.splitContainer5.Panel2.Controls.Add(this.propertyGridSettingsObjectInner);
            this.splitContainer5.Size = new System.Drawing.Size(366, 299);
            this.splitContainer5.SplitterDistance = 162;
            this.splitContainer5.TabIndex = 0;
            // 
            // propertyGridSettingsObject
            // 
            this.propertyGridSettingsObject.ContextMenuStrip = this.contextMenuStripPropertyGrid;
            this.propertyGridSettingsObject.Dock = DockStyle.Fill;
            this.propertyGridSettingsObject.HelpVisible = false;
            this.propertyGridSettingsObject.LineColor = System.Drawing.Color.FromArgb(165, 200, 130);
            this.propertyGridSettingsObject.Location = new System.Drawing.Point(0, 0);
            this.propertyGridSettingsObject.Name = "propertyGridSettingsObject";
            this.propertyGridSettingsObject.PropertySort = PropertySort.Alphabetical;
            this.propertyGridSettingsObject.Size = new System.Drawing.Size(366, 162);
            this.propertyGridSettingsObject.TabIndex = 3;
            this.propertyGridSettingsObject.ToolbarVisible = false;
            this.propertyGridSettingsObject.Enter += new EventHandler(this.PropertyGridSettingsObjectEnter);
            // 
            // contextMenuStripPropertyGrid
            // 
            this.contextMenuStripPropertyGrid.Items.AddRange(new ToolStripItem[] { this.viewPropertyToolStripMenuItem });
            this.contextMenuStripPropertyGrid.Name = "contextMenuStripPropertyGrid";
            this.contextMenuStripPropertyGrid.Size = new System.Drawing.Size(148, 26);
            // 
            // viewPropertyToolStripMenuItem
            // 
            this.viewPropertyToolStripMenuItem.Image = (System.Drawing.Image)resources.GetObject("viewPropertyToolStripMenuItem.Image");
            this.viewPropertyToolStripMenuItem.Name = "viewPropertyToolStripMenuItem";
            this.viewPropertyToolStripMenuItem.Size = new System.Drawing.Size(147, 22);
            this.viewPropertyToolStripMenuItem.Text = "View Property";
            this.viewPropertyToolStripMenuItem.Click += new EventHandler(this.ViewPropertyToolStripMenuItemClick);
            // 
            // propertyGridSettingsObjectInner
            // 
            this.propertyGridSettingsObjectInner.ContextMenuStrip = this.contextMenuStripPropertyGrid;
            this.propertyGridSettingsObjectInner.Dock = DockStyle.Fill;
            this.propertyGridSettingsObjectInner.HelpVisible = false;
            this.propertyGridSettingsObjectInner.LineColor = System.Drawing.Color.FromArgb(165, 200, 130);
            this.propertyGridSettingsObjectInner.Location = new System.Drawing.Point(0, 0);
            this.propertyGridSettingsObjectInner.Name = "propertyGridSettingsObjectInner";
            this.propertyGridSettingsObjectInner.PropertySort = PropertySort.Alphabetical;
            this.propertyGridSettingsObjectInner.Size = new System.Drawing.Size(366, 133);
            this.propertyGridSettingsObjectInner.TabIndex = 4;
            this.propertyGridSettingsObjectInner.ToolbarVisible = false;
            this.propertyGridSettingsObjectInner.Enter += new EventHandler(this.PropertyGridSettingsObjectInnerEnter);
            // 
            // buttonResetContext
            // 
            this.buttonResetContext.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            this.buttonResetContext.BackColor = System.Drawing.Color.FromArgb(255, 128, 128);
            this.buttonResetContext.Location = new System.Drawing.Point(301, 7);
            this.buttonResetContext.Name = "buttonResetContext";
            this.buttonResetContext.Size = new System.Drawing.Size(84, 25);
            this.buttonResetContext.TabIndex = 11;
            this.buttonResetContext.Text = "Reset context";
            this.buttonResetContext.UseVisualStyleBackColor = false;
            this.buttonResetContext.Click += new EventHandler(this.ButtonResetContextClick);
            // 
            // buttonReset
            // 
            this.buttonReset.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            this.buttonReset.BackColor = System.Drawing.Color.FromArgb(255, 128, 128);
            this.buttonReset.Location = new System.Drawing.Point(388, 7);
            this.buttonReset.Name = "buttonReset";
            this.buttonReset.Size = new System.Drawing.Size(109, 25);
            this.buttonReset.TabIndex = 10;
            this.buttonReset.Text = "Reset all contexts";
            this.buttonReset.UseVisualStyleBackColor = false;
            this.buttonReset.Click += new EventHandler(this.ButtonResetClick);
            // 
            // buttonViewProperty
            // 
            this.buttonViewProperty.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            this.buttonViewProperty.BackColor = System.Drawing.SystemColors.Control;
            this.buttonViewProperty.Location = new System.Drawing.Point(689, 8);
            this.buttonViewProperty.Name = "buttonViewProperty";
            this.buttonViewProperty.Size = new System.Drawing.Size(91, 23);
            this.buttonViewProperty.TabIndex = 8;
            this.buttonViewProperty.Text = "View Property";
            this.buttonViewProperty.UseVisualStyleBackColor = false;
            this.buttonViewProperty.Click += new EventHandler(this.ButtonViewPropertyClick);
            // 
            // buttonSettingsManager
            // 
            this.buttonSettingsManager.BackColor = System.Drawing.SystemColors.Control;
            this.buttonSettingsManager.Location = new System.Drawing.Point(179, 8);
            this.buttonSettingsManager.Name = "buttonSettingsManager";
            this.buttonSettingsManager.Size = new System.Drawing.Size(107, 23);
            this.buttonSettingsManager.TabIndex = 4;
            this.buttonSettingsManager.Text = "SettingsManager";
            this.buttonSettingsManager.UseVisualStyleBackColor = false;
            this.buttonSettingsManager.Click += new EventHandler(this.ButtonSettingsManagerClick);
            // 
            // buttonRefresh
            // 
            this.buttonRefresh.BackColor = System.Drawing.SystemColors.Control;
            this.buttonRefresh.Image = (System.Drawing.Image)resources.GetObject("buttonRefresh.Image");
            this.buttonRefresh.Location = new System.Drawing.Point(93, 8);
            this.buttonRefresh.Name = "buttonRefresh";
            this.buttonRefresh.Size = new System.Drawing.Size(80, 23);
            this.buttonRefresh.TabIndex = 3;
            this.buttonRefresh.Text = "Refresh";
            this.buttonRefresh.TextImageRelation = TextImageRelation.ImageBeforeText;
            this.buttonRefresh.UseVisualStyleBackColor = false;
            this.buttonRefresh.Click += new EventHandler(this.ButtonRefreshClick);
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
            this.buttonClose.Click += new EventHandler(this.ButtonCloseClick);
            // 
            // buttonUserInfo
            // 
            this.buttonUserInfo.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            this.buttonUserInfo.BackColor = System.Drawing.Color.FromArgb(192, 255, 255);
            this.buttonUserInfo.Location = new System.Drawing.Point(597, 8);
            this.buttonUserInfo.Name = "buttonUserInfo";
            this.buttonUserInfo.Size = new System.Drawing.Size(86, 23);
            this.buttonUserInfo.TabIndex = 12;
            this.buttonUserInfo.Text = "UserInfo";
            this.buttonUserInfo.UseVisualStyleBackColor = false;
            this.buttonUserInfo.Click += new EventHandler(ButtonUserInfoClick);
            // 
            // SettingsForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.FromArgb(216, 231, 190);
            this.ClientSize = new System.Drawing.Size(792, 573);
            this.Controls.Add(this.splitContainer1);
            this.Icon = (System.Drawing.Icon)resources.GetObject("$this.Icon");
            this.MinimumSize = new System.Drawing.Size(800, 600);
            this.Name = "SettingsForm";
            this.StartPosition = FormStartPosition.CenterParent;
            this.Text = "Diagnostics - Settings";
            this.Load += new EventHandler(this.SettingsFormLoad);
            this.splitContainer1.Panel1.ResumeLayout(false);
            this.splitContainer1.Panel1.PerformLayout();
            this.splitContainer1.Panel2.ResumeLayout(false);
            this.splitContainer1.ResumeLayout(false);
            this.groupBox2.ResumeLayout(false);
            this.groupBox2.PerformLayout();
            this.groupBox1.ResumeLayout(false);
            this.groupBox1.PerformLayout();
            this.splitContainer2.Panel1.ResumeLayout(false);
            this.splitContainer2.Panel2.ResumeLayout(false);
            this.splitContainer2.ResumeLayout(false);
            this.splitContainer3.Panel1.ResumeLayout(false);
            this.splitContainer3.Panel2.ResumeLayout(false);
            this.splitContainer3.ResumeLayout(false);
            this.splitContainer4.Panel1.ResumeLayout(false);
            this.splitContainer4.Panel2.ResumeLayout(false);
            this.splitContainer4.ResumeLayout(false);
            this.splitContainer5.Panel1.ResumeLayout(false);
            this.splitContainer5.Panel2.ResumeLayout(false);
            this.splitContainer5.ResumeLayout(false);
            this.contextMenuStripPropertyGrid.ResumeLayout(false);
            this.ResumeLayout(false);
        }
    }
}
