namespace Torderel.Irw.Windows.Help.RuntimeDesigner
{
    using System;
    using System.Data;
    using System.Drawing;
    using System.Globalization;
    using System.Windows.Forms;
    using Torderel.Framework.PresentationModel;
    using Torderel.Framework.PresentationModel.Help;
    using Torderel.Framework.Windows.Controls;
    using Torderel.Irw.Windows.Help.RuntimeDesigner.Properties;

    /// <summary>
    /// A form that shows all help links that have no help link reference.
    /// </summary>
    internal partial class HelpLinksWithoutRefForm : Form
    {
        /// <summary>
        /// Help data issues object.
        /// </summary>
        private HelpDataIssues helpDataIssues;

        /// <summary>
        /// Initial help data handler. "All" shows all help data handlers.
        /// </summary>
        private string initialHelpDataHandlerKey;

        /// <summary>
        /// Initializes a new instance of the <see cref="HelpLinksWithoutRefForm" /> class.
        /// </summary>
        /// <param name="helpDataIssues">Help data issues object</param>
        /// <param name="workItem">Workitem context in which the form is shown</param>
        /// <param name="topControl">Top control context in which the form is shown</param>
        /// <param name="helpControl">Help control context if form is shown in connection with the help outline form.</param>
        public HelpLinksWithoutRefForm(HelpDataIssues helpDataIssues, UIWorkItem workItem, Control topControl, Control helpControl)
        {
            this.helpDataIssues = helpDataIssues;

            this.WorkItem = workItem;
            this.TopControl = topControl;
            this.HelpControl = helpControl;

            // InitializeComponent must run first because InitConstructor writes to controls that
            // only exist after it.
            this.InitializeComponent();
            this.InitConstructor();
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="HelpLinksWithoutRefForm" /> class.
        /// </summary>
        public HelpLinksWithoutRefForm()
        {
            this.InitializeComponent();
            // This constructor leaves the help data issues object null. HelpDataIssues must be set
            // before the form loads, because loading reads its HelpManager.
            this.InitConstructor();
        }

        /// <summary>
        /// Initializes the constructor.
        /// </summary>
        private void InitConstructor()
        {
            this.buttonClose.Text = Resources.CloseButton;
            this.linkLabelDeleteHelpLink.Text = Resources.DeleteHelpLinks;
            this.linkLabelBrowse.Text = Resources.Browse;
            this.Text = Resources.RtdHelpLinksWithoutReference;
            this.label1.Text = Resources.HelpDataHandler;
            this.labelHelpLinks.Text = Resources.HelpLinks;
            this.toolStripMenuItemDeleteHelpLink.Text = Resources.DeleteHelpLink;
            this.extendedGridHelpLinks.NoDataPrompt = Resources.NoHelpLinksAvailable;
            this.extendedGridHelpLinks.UseDefaultColors = false;
            this.extendedGridHelpLinks.RowAlternateBackColor = Color.FromArgb(216, 231, 190);
            this.extendedGridHelpLinks.SelectionBackColor = Color.FromArgb(165, 200, 130);
        }

        #region Properties
        /// <summary>
        /// Gets or sets the help data issues object.
        /// </summary>
        public HelpDataIssues HelpDataIssues
        {
            get 
            {
                return this.helpDataIssues; 
            }

            set 
            {
                this.helpDataIssues = value;
            }
        }

        /// <summary>
        /// Gets or sets the initial help data handler. "All" shows all help data handlers.
        /// </summary>
        public string InitialHelpDataHandlerKey
        {
            get
            {
                return this.initialHelpDataHandlerKey;
            }

            set
            {
                this.initialHelpDataHandlerKey = value;
            }
        }

        /// <summary>
        /// Gets true if changes have been made otherwise false.
        /// </summary>
        public bool Modified { get; private set; }

        /// <summary>
        /// Gets or sets the work item context within which the form is shown as full screen.
        /// </summary>
        public UIWorkItem WorkItem { get; set; }

        /// <summary>
        /// Gets or sets the top control context within which the form is shown as full screen.
        /// </summary>
        public Control TopControl { get; set; }

        /// <summary>
        /// Gets or sets the help control context in which the form is shown if form is shown in connection with the help outline form.
        /// </summary>
        public Control HelpControl { get; set; }
        #endregion

        /// <summary>
        /// Handles the load event.
        /// </summary>
        /// <param name="sender">The sender</param>
        /// <param name="e">The event arguments</param>
        private void HelpLinksWithoutRefFormLoad(object sender, EventArgs e)
        {
            // The combo box must be filled and have a selection before the grid is built, because
            // the grid build reads the combo box's SelectedItem. Selecting an entry also raises
            // SelectedIndexChanged, which builds the grid as well.
            this.InitHelpDataHandlerComboBox();
            this.InitExtendedGridHelpLinks();
            // Settings are applied after the grid has data, so the saved grid layout is applied to
            // the columns that now exist.
            this.LoadSettings();
        }

        /// <summary>
        /// Handles the help links without reference form FormClosed event.
        /// </summary>
        /// <param name="sender">Sender object</param>
        /// <param name="e">The event arguments</param>
        private void HelpLinksWithoutRefFormFormClosed(object sender, FormClosedEventArgs e)
        {
            this.SaveSettings();
        }

        /// <summary>
        /// Handles the close button click event.
        /// </summary>
        /// <param name="sender">The sender</param>
        /// <param name="e">The event arguments</param>
        private void ButtonCloseClick(object sender, EventArgs e)
        {
            this.Close();
        }

        /// <summary>
        /// Handles the selection changed event of the extended grid help links control.
        /// </summary>
        /// <param name="sender">Sender object</param>
        /// <param name="e">Selection change event args</param>
        private void ExtendedGridHelpLinksSelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // Only a single selected data row is shown for editing. A multi-row selection, a group
            // row or no selection clears the property grid.
            if (e.Selection != null && e.Selection.Rows.Count == 1 && e.Selection.Rows[0].IsDataRow)
            {
                // Get help link of selected grid row
                IHelpLink helpLink = (IHelpLink)((DataRowView)e.Selection.Rows[0].BindedObject).Row[Properties.Resources.HelpLinkObject];
                if (helpLink != null)
                {
                    Helpers.ModifyHelpLinkOrHelpLinkRefAttributes(helpLink);
                    // These run after ModifyHelpLinkOrHelpLinkRefAttributes so that Key and
                    // HelpKey end up editable, whatever that call set for them.
                    Helpers.ReplaceOrAddAttribute(helpLink, "Key", new System.ComponentModel.ReadOnlyAttribute(false));
                    Helpers.ReplaceOrAddAttribute(helpLink, "HelpKey", new System.ComponentModel.ReadOnlyAttribute(false));

                    // Set property grid
                    this.propertyGridHelpLink.SelectedObject = helpLink;
                }
            }
            else
            {
                this.propertyGridHelpLink.SelectedObject = null;
            }

            // Activate or deactivate link labels
            this.EnableOrDisableLinkLabels();
        }

        /// <summary>
        /// Handles the property grid property value changed event.
        /// </summary>
        /// <param name="s">Sender object</param>
        /// <param name="e">Property value changed event args</param>
        private void PropertyGridHelpLinkPropertyValueChanged(object s, PropertyValueChangedEventArgs e)
        {
            // Any edit marks the dialog as modified, even when no grid row is updated below.
            this.Modified = true;
            if (this.extendedGridHelpLinks.Selection.Rows.Count > 0)
            {
                GridRow row = this.extendedGridHelpLinks.Selection.Rows[0];
                if (row != null)
                {
                    DataRowView rowView = row.BindedObject as DataRowView;
                    if (rowView != null)
                    {
                        IHelpLink helpLink = this.propertyGridHelpLink.SelectedObject as IHelpLink;
                        if (helpLink != null)
                        {
                            // Only the Text and Key columns are copied back. The data handler and
                            // type columns keep the values they had when the table was built.
                            rowView[Resources.Text] = helpLink.PresentationRef;
                            rowView[Resources.Key] = helpLink.Key;
                        }

                        this.extendedGridHelpLinks.Refresh();
                    }
                }
            }
        }

        /// <summary>
        /// Handles the index changed event of the help data handler combo box.
        /// </summary>
        /// <param name="sender">The sender</param>
        /// <param name="e">The event arguments</param>
        private void ComboBoxHelpDataHandlersSelectedIndexChanged(object sender, EventArgs e)
        {
            // Changing the filter rebuilds the table from scratch. The previous selection is lost
            // and the first row is selected again.
            this.InitExtendedGridHelpLinks();
        }

        /// <summary>
        /// Handles the tool strip menu item delete help link click event.
        /// </summary>
        /// <param name="sender">Sender object</param>
        /// <param name="e">The event arguments</param>
        private void ToolStripMenuItemDeleteHelpLinkClick(object sender, EventArgs e)
        {
            this.DeleteSelectedHelpLinks();
        }

        /// <summary>
        /// Handles the link label delete help link link clicked event.
        /// </summary>
        /// <param name="sender">Sender object</param>
        /// <param name="e">The event arguments</param>
        private void LinkLabelDeleteHelpLinkLinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            this.DeleteSelectedHelpLinks();
        }

        /// <summary>
        /// Handles the property grid selected grid item changed event.
        /// </summary>
        /// <param name="sender">Sender object</param>
        /// <param name="e">Selected grid item changed event args</param>
        private void PropertyGridHelpLinkSelectedGridItemChanged(object sender, SelectedGridItemChangedEventArgs e)
        {
            this.EnableOrDisableLinkLabels();
        }

        /// <summary>
        /// Handles the link label browse link clicked event.
        /// </summary>
        /// <param name="sender">Sender object</param>
        /// <param name="e">Link label link clicked event args</param>
        private void LinkLabelBrowseLinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            // The dialog counts as modified only when the browse helper reports that it changed
            // something.
            if (Helpers.BrowseHelpLinkItem(this.propertyGridHelpLink, this.helpDataIssues))
            {
                this.Modified = true;
            }
        }

        /// <summary>
        /// Initializes the help data handler combo box.
        /// </summary>
        private void InitHelpDataHandlerComboBox()
        {
            // "All" is always item 0, so index 0 means no filter. Handler keys follow it in
            // HelpManager order.
            this.comboBoxHelpDataHandlers.Items.Add(Resources.All); // Default

            foreach (IHelpDataHandler helpDataHandler in this.helpDataIssues.HelpManager.HelpDataHandlers)
            {
                this.comboBoxHelpDataHandlers.Items.Add(helpDataHandler.Key);
            }

            if (string.IsNullOrEmpty(this.initialHelpDataHandlerKey))
            {
                // A null or empty initial key falls back to "All".
                this.comboBoxHelpDataHandlers.SelectedIndex = 0;
            }
            else
            {
                foreach (var item in this.comboBoxHelpDataHandlers.Items)
                {
                    // Items are matched by exact string. If no item matches, "All" is selected below.
                    if (item.ToString() == this.initialHelpDataHandlerKey)
                    {
                        // Setting Text on a drop-down list selects the matching item, and that
                        // raises SelectedIndexChanged.
                        this.comboBoxHelpDataHandlers.Text = this.initialHelpDataHandlerKey;
                    }
                }

                if (this.comboBoxHelpDataHandlers.SelectedIndex < 0)
                {
                    this.comboBoxHelpDataHandlers.SelectedIndex = 0;
                }
            }
        }

        /// <summary>
        /// Initializes the extended grid help link control.
        /// </summary>
        private void InitExtendedGridHelpLinks()
        {
            int count = 0;

            this.extendedGridHelpLinks.BeginUpdate();
            // The grid is detached before the table is rebuilt, so it never binds to a half-filled
            // data set.
            this.extendedGridHelpLinks.DataSource = null;

            var dsOutline = new DataSet { Locale = CultureInfo.InvariantCulture };
            var tableHelpLinks = new System.Data.DataTable { Locale = CultureInfo.InvariantCulture };
            tableHelpLinks.Columns.Add(Resources.Text); // Text
            tableHelpLinks.Columns.Add(Resources.Key); // Key
            tableHelpLinks.Columns.Add(Resources.DataHandler); // Data handler
            tableHelpLinks.Columns.Add(Resources.Type); // Link type
            // This column holds the IHelpLink itself, so the selection and delete code can get the
            // object back from the row. It is hidden from the user further down.
            tableHelpLinks.Columns.Add(Resources.HelpLinkObject, typeof(object)); // Object for further property grid editing

            // This throws if the combo box has no selected item.
            string selectedItem = this.comboBoxHelpDataHandlers.SelectedItem.ToString();

            // Add all help links of all help data handlers
            if (selectedItem == Resources.All)
            {
                foreach (IHelpDataHandler helpDataHandler in this.helpDataIssues.HelpManager.HelpDataHandlers)
                {
                    // Iterate over all help links in every help data handler
                    foreach (var helpLinkEntry in helpDataHandler.HelpLinks)
                    {
                        // Has no help link reference?
                        if (Helpers.GetHelpLinkRefsFromHelpLink(helpLinkEntry.Value, this.helpDataIssues.HelpManager).Count == 0)
                        {
                            AddHelpLinkToTableRow(tableHelpLinks, helpLinkEntry.Value, helpDataHandler);
                            // The count always equals the number of rows added to the table.
                            ++count;
                        }
                    }
                }
            }

            // Add all help links of one help data handler
            else
            {
                IHelpDataHandler helpDataHandler = this.helpDataIssues.HelpManager.GetHelpDataHandler(selectedItem);
                // An unknown handler key leaves the table empty, and the label reports zero links.
                if (helpDataHandler != null)
                {
                    // Iterate over all help links in one help data handler
                    foreach (var helpLinkEntry in helpDataHandler.HelpLinks)
                    {
                        // Has no help link reference?
                        if (Helpers.GetHelpLinkRefsFromHelpLink(helpLinkEntry.Value, this.helpDataIssues.HelpManager).Count == 0)
                        {
                            AddHelpLinkToTableRow(tableHelpLinks, helpLinkEntry.Value, helpDataHandler);
                            ++count;
                        }
                    }
                }
            }

            dsOutline.Tables.Add(tableHelpLinks);
            this.extendedGridHelpLinks.DataSource = dsOutline;
            // Rows are sorted by the Text column of band 0.
            this.extendedGridHelpLinks.AddSortedColumns(0, Resources.Text);
            this.extendedGridHelpLinks.GetColumn(0, Resources.HelpLinkObject).Visible = false;

            // After each rebuild, the first row is selected and scrolled into view so the property
            // grid shows something.
            var rows = this.extendedGridHelpLinks.GetRows();
            if (rows.Count > 0)
            {
                rows[0].Selected = true;
                rows[0].Activate();
                this.extendedGridHelpLinks.ScrollGridRowIntoView(rows[0]);
            }

            // The label shows the count followed by the resource text. For example, 3 links give
            // "3" followed by the text of HelpLinksWithoutRefFound.
            this.labelHelpLinks.Text = count.ToString(CultureInfo.InvariantCulture) + Resources.HelpLinksWithoutRefFound;
            this.extendedGridHelpLinks.EndUpdate();
        }

        /// <summary>
        /// Add help link to table row.
        /// </summary>
        /// <param name="dataTable">System.Data.DataTable object</param>
        /// <param name="helpLink">IHelpLink object</param>
        /// <param name="helpDataHandler">IHelpDataHandler object</param>
        private static void AddHelpLinkToTableRow(System.Data.DataTable dataTable, IHelpLink helpLink, IHelpDataHandler helpDataHandler)
        {
            // The order of these values must match the order in which the columns are added: text,
            // key, data handler, type, object.
            dataTable.Rows.Add(new object[] { helpLink.PresentationRef, helpLink.Key, helpDataHandler.Key, helpLink.HelpLinkType.ToString(), helpLink });
        }

        /// <summary>
        /// Delete selected help link(s).
        /// </summary>
        private void DeleteSelectedHelpLinks()
        {
            bool modified = false;

            foreach (GridRow row in this.extendedGridHelpLinks.Selection.Rows)
            {
                if (row.IsDataRow)
                {
                    IHelpLink helpLink = (IHelpLink)((DataRowView)row.BindedObject).Row[Resources.HelpLinkObject];
                    // The handler is found again by its key, because the row stores only the key
                    // string and not the handler.
                    string dataHandlerKey = (string)((DataRowView)row.BindedObject).Row[Resources.DataHandler];
                    IHelpDataHandler helpDataHandler = null;
                    if (!string.IsNullOrEmpty(dataHandlerKey))
                    {
                        helpDataHandler = this.helpDataIssues.HelpManager.GetHelpDataHandler(dataHandlerKey);
                    }

                    // Rows whose link is missing, or whose handler can no longer be found, are
                    // skipped without an error.
                    if (helpLink != null && helpDataHandler != null)
                    {
                        // The link is removed from its handler first. Then its references and help
                        // infos are removed from the HelpManager.
                        helpDataHandler.RemoveHelpLink(helpLink);
                        Helpers.RemoveHelpLinkRefsAndHelpInfos(helpLink, this.helpDataIssues.HelpManager);
                        modified = true;
                    }
                }
            }

            // The grid is rebuilt only when at least one link was deleted. Rebuilding drops the
            // deleted rows and selects the first remaining row.
            if (modified)
            {
                this.Modified = true;
                this.InitExtendedGridHelpLinks();
            }
        }

        /// <summary>
        /// Enable or disable the link labels in the lower part of the dialog.
        /// </summary>
        private void EnableOrDisableLinkLabels()
        {
            // Grid is empty (no data rows)
            if (this.extendedGridHelpLinks.DataSource == null || this.extendedGridHelpLinks.Selection.Rows.Count == 0)
            {
                this.linkLabelDeleteHelpLink.Hide();
                this.pictureBoxDeleteHelpLink.Hide();
            }
            else
            {
                this.linkLabelDeleteHelpLink.Show();
                this.pictureBoxDeleteHelpLink.Show();
            }

            // The browse link is shown when this helper returns true and hidden when it returns
            // false.
            if (Helpers.ShouldDisableBrowseLabel(this.propertyGridHelpLink))
            {
                this.pictureBoxBrowse.Show();
                this.linkLabelBrowse.Show();
            }
            else
            {
                this.pictureBoxBrowse.Hide();
                this.linkLabelBrowse.Hide();
            }
        }

        /// <summary>
        /// Loads the form and extended grid help links layout settings.
        /// </summary>
        private void LoadSettings()
        {
            // Create settings object
            var settings = new HelpLinksWithoutRefFormSettings();

            // Load settings
            settings.Load();

            // A revision of 0 means no layout has been saved yet. Location and window state are
            // then left alone, and the designer's CenterParent start position applies.
            if (settings.Revision != 0)
            {
                this.Location = settings.Location;
                this.StartPosition = FormStartPosition.Manual;
                this.WindowState = settings.WindowState;
            }

            // Size is applied even without saved settings, so whatever default the settings object
            // holds is used. The form's minimum size limits how small it can get.
            this.Size = settings.Size;
            if (settings.GridHelpLink != null)
            {
                // The grid layout is restored only when one was saved.
                this.extendedGridHelpLinks.LoadSettings(this.extendedGridHelpLinks, settings.GridHelpLink);
            }

            this.splitContainerHoriz.SplitterDistance = settings.SplitHorizDistance;
            Helpers.SetPropertyGridLabelWidth(this.propertyGridHelpLink, settings.PropGridHelpLinkWidth);
        }

        /// <summary>
        /// Saves the form and extended grid help links layout settings.
        /// </summary>
        private void SaveSettings()
        {
            // Create new settings instance
            var settings = new HelpLinksWithoutRefFormSettings();

            // Set params
            settings.Location = this.Location;
            // Size and location are saved as they are at closing. For a maximized window they are
            // the maximized bounds, which are restored together with WindowState.
            settings.Size = this.Size;
            settings.WindowState = this.WindowState;
            // A saved result that is not a GridSettings becomes null, so the next load skips
            // restoring the grid layout.
            settings.GridHelpLink = this.extendedGridHelpLinks.SaveSettings(this.extendedGridHelpLinks) as GridSettings;
            settings.SplitHorizDistance = this.splitContainerHoriz.SplitterDistance;
            settings.PropGridHelpLinkWidth = Helpers.GetPropertyGridLabelWidth(this.propertyGridHelpLink);

            // Settings are saved on every close, including closes that come from the Close button.
            settings.Save();
        }
    }
}
