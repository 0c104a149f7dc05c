/*
 * Shows the help links of the help manager's data handlers in a grid, lets the user edit the
 * selected link in a property grid, and offers delete, browse, test and copy actions. On load the
 * handler combo box is filled first, then the grid is built from the selected handler (or from all
 * handlers), then saved window and grid settings are applied; they are saved again on close.
 * Selecting exactly one grid row puts its help link into the property grid, and property edits are
 * written back into that row. Edits, successful browses and deletes set Modified, which callers
 * can read after the form closes.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Diagnostics.CodeAnalysis;
using System.Drawing;
using System.Globalization;
using System.Linq;
using System.Windows.Forms;

using Torderel.Framework.PresentationModel.Help;
using Torderel.Framework.Windows.Controls;
using Torderel.Irw.Windows.Help.RuntimeDesigner.Properties;

namespace Torderel.Irw.Windows.Help.RuntimeDesigner
{
    internal partial class HelpLinkAssignmentsForm : Form
    {
        /// <summary>
        /// Supplies the HelpManager that every grid rebuild, lookup and delete goes through, so it
        /// must be set before the form loads.
        /// </summary>
        private HelpDataIssues helpDataIssues;
        /// <summary>
        /// Handler key preselected in the combo box on load; null or empty, or a key that matches
        /// no entry, selects the "All" entry.
        /// </summary>
        private string initialHelpDataHandlerKey;

        /// <summary>
        /// The fields and properties are assigned before InitializeComponent, so they are already
        /// set when Load runs.
        /// </summary>
        public HelpLinkAssignmentsForm(HelpDataIssues helpDataIssues, Torderel.Framework.PresentationModel.UIWorkItem workItem, Control topControl, Control helpControl)
        {
            this.helpDataIssues = helpDataIssues;
            this.WorkItem = workItem;
            this.TopControl = topControl;
            this.HelpControl = helpControl;

            this.InitializeComponent();
            this.InitConstructor();
        }

        /// <summary>
        /// Leaves helpDataIssues null; the HelpDataIssues property must be set before showing the
        /// form, because loading dereferences its HelpManager.
        /// </summary>
        public HelpLinkAssignmentsForm()
        {
            this.InitializeComponent();
            this.InitConstructor();
        }

        // To be called at all different constructors.
        private void InitConstructor()
        {
            // Init strings that can be initialized dynamically.
            this.extendedGridHelpLinks.NoDataPrompt = Resources.NoHelpLinksAvailable;
            // The designer sets UseDefaultColors to true; here it is switched off and the
            // alternate and selection row colours are set to the same greens used by the top panel
            // and the property grid lines.
            this.extendedGridHelpLinks.UseDefaultColors = false;
            this.extendedGridHelpLinks.RowAlternateBackColor = Color.FromArgb(216, 231, 190);
            this.extendedGridHelpLinks.SelectionBackColor = Color.FromArgb(165, 200, 130);
            this.buttonClose.Text = Resources.CloseButton;
            this.linkLabelDeleteHelpLink.Text = Resources.DeleteHelpLinks;
            this.linkLabelBrowse.Text = Resources.Browse;
            this.linkLabelTestHelpLink.Text = Resources.Test;
            this.testToolStripMenuItem.Text = Resources.Test;
            this.Text = Resources.RtdHelpLinkAssignments;
            this.label1.Text = Resources.HelpDataHandler;
            this.labelHelpLinks.Text = Resources.HelpLinks;
            this.toolStripMenuItemDeleteHelpLink.Text = Resources.DeleteHelpLink;
            this.copyAllToClipboardToolStripMenuItem.Text = Resources.CopyAllToClipboard;
            this.copySelectionToClipboardToolStripMenuItem.Text = Resources.CopySelectionToClipboard;
        }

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
        /// Set to true by property edits, successful browses and deletes, and never reset by this
        /// form.
        /// </summary>
        public bool Modified { get; private set; }

        public Torderel.Framework.PresentationModel.UIWorkItem WorkItem { get; set; }

        public Control TopControl { get; set; }

        public Control HelpControl { get; set; }

        [SuppressMessage("Microsoft.Globalization", "CA1303:DoNotPassLiteralsAsLocalizedParameters", MessageId = "Microsoft.Windows.Design.Tasks.TaskListService.TraceTask(System.String,System.String,Microsoft.Windows.Design.Tasks.TaskType)", Justification = "Code kann von englischen Kunden nicht verstanden werden")]
        private void HelpLinksWithoutRefFormLoad(object sender, EventArgs e)
        {
            this.InitHelpDataHandlerComboBox();
            this.InitExtendedGridHelpLinks();
            this.LoadSettings();
        }

        private void HelpLinksWithoutRefFormFormClosed(object sender, FormClosedEventArgs e)
        {
            // Runs on every close, including the Close button, so window and grid layout persist
            // whatever the dialog result.
            this.SaveSettings();
        }

        private void ButtonCloseClick(object sender, EventArgs e)
        {
            this.Close();
        }

        private void ExtendedGridHelpLinksSelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // Only a selection of exactly one data row is shown; several rows, a group row or an
            // empty selection clear the property grid.
            if (e.Selection != null && e.Selection.Rows.Count == 1 && e.Selection.Rows[0].IsDataRow)
            {
                // The hidden object column holds the IHelpLink itself, which is what the property
                // grid edits directly.
                IHelpLink helpLink = (IHelpLink)((DataRowView)e.Selection.Rows[0].BindedObject).Row[Resources.HelpLinkObject];
                if (helpLink != null)
                {
                    Helpers.ModifyHelpLinkOrHelpLinkRefAttributes(helpLink);

                    // Applied after the general attribute adjustment so that Key and HelpKey end
                    // up marked not read-only in the property grid.
                    Helpers.ReplaceOrAddAttribute(helpLink, "Key", new ReadOnlyAttribute(false));
                    Helpers.ReplaceOrAddAttribute(helpLink, "HelpKey", new ReadOnlyAttribute(false));
                    this.propertyGridHelpLink.SelectedObject = helpLink;
                }
            }
            else
            {
                this.propertyGridHelpLink.SelectedObject = null;
            }

            // Called on every selection change because the visibility of the delete, test and
            // browse controls depends on the selection and the property grid object.
            this.EnableOrDisableLinkLabels();
        }

        /// <summary>
        /// Only the PresentationRef and Key columns of the first selected row are refreshed; other
        /// columns, and other rows showing the same link (one row per reference), keep their old
        /// text until the grid is rebuilt. Modified is set even when no row is selected.
        /// </summary>
        private void PropertyGridHelpLinkPropertyValueChanged(object s, PropertyValueChangedEventArgs e)
        {
            // Felder in der Zeile des Grid aktuell halten.
            this.Modified = true;

            // Set the new updated values.
            if (this.extendedGridHelpLinks.Selection.Rows.Count > 0)
            {
                GridRow gr = this.extendedGridHelpLinks.Selection.Rows[0];
                if (gr != null)
                {
                    // Get the binded row.
                    DataRowView dataRow = gr.BindedObject as DataRowView;
                    if (dataRow != null)
                    {
                        IHelpLink helpLink = this.propertyGridHelpLink.SelectedObject as IHelpLink;
                        if (helpLink != null)
                        {
                            dataRow[Resources.HelpLinkText] = helpLink.PresentationRef;
                            dataRow[Resources.HelpLinkKey] = helpLink.Key;
                        }

                        // Redraws the grid so the changed cell values become visible.
                        this.extendedGridHelpLinks.Refresh();
                    }
                }
            }
        }

        private void ComboBoxHelpDataHandlersSelectedIndexChanged(object sender, EventArgs e)
        {
            // Also raised during combo initialisation on load, which is where the first grid build
            // happens.
            this.InitExtendedGridHelpLinks();
        }

        private void ToolStripMenuItemDeleteHelpLinkClick(object sender, EventArgs e)
        {
            this.DeleteSelectedHelpLinks();
        }

        private void LinkLabelDeleteHelpLinkLinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            this.DeleteSelectedHelpLinks();
        }

        private void PropertyGridHelpLinkSelectedGridItemChanged(object sender, SelectedGridItemChangedEventArgs e)
        {
            this.EnableOrDisableLinkLabels();
        }

        private void LinkLabelBrowseLinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            // Modified is set only when the helper reports a change.
            if (Helpers.BrowseHelpLinkItem(this.propertyGridHelpLink, this.helpDataIssues))
            {
                this.Modified = true;
            }
        }

        private void CopySelectionToClipboardToolStripMenuItemClick(object sender, EventArgs e)
        {
            // The second argument is the same for both copy commands; only the operator chooses
            // between the selection and all rows.
            this.extendedGridHelpLinks.Copy(ClipboardOperators.Selection, true);
        }

        private void CopyAllToClipboardToolStripMenuItemClick(object sender, EventArgs e)
        {
            this.extendedGridHelpLinks.Copy(ClipboardOperators.All, true);
        }

        private void InitHelpDataHandlerComboBox()
        {
            // "All" is always index 0, so the fallback selection below and the grid rebuild's
            // "All" check both rely on this position; handler keys follow in the manager's order.
            this.comboBoxHelpDataHandlers.Items.Add(Resources.All);

            foreach (IHelpDataHandler hdh in this.helpDataIssues.HelpManager.HelpDataHandlers)
            {
                this.comboBoxHelpDataHandlers.Items.Add(hdh.Key);
            }

            // With no initial key, index 0 ("All") is selected. Otherwise the entry is chosen by
            // matching its text, and with no match index 0 ("All") is selected.
            if (string.IsNullOrEmpty(this.initialHelpDataHandlerKey))
            {
                this.comboBoxHelpDataHandlers.SelectedIndex = 0;
            }
            else
            {
                // On a DropDownList combo box, setting Text selects the entry with that text.
                // Example: entries "All", "A", "B" and initial key "B" give SelectedIndex 2; key
                // "Z" matches nothing, SelectedIndex stays -1 and the check below falls back to 0.
                foreach (object comboBoxEntry in this.comboBoxHelpDataHandlers.Items)
                {
                    if (comboBoxEntry.ToString() == this.initialHelpDataHandlerKey)
                    {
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
        /// Rebuilds the grid from scratch: the data source is detached, a new table is filled,
        /// reattached, sorted, and the first row is selected. The whole rebuild sits between
        /// BeginUpdate and EndUpdate so the grid is not redrawn while it changes.
        /// </summary>
        private void InitExtendedGridHelpLinks()
        {
            // Counts help links, not rows: a link with three references adds three rows but
            // increments this once.
            int helpLinkCounter = 0;

            this.extendedGridHelpLinks.BeginUpdate();

            this.extendedGridHelpLinks.DataSource = null;

            DataSet data = new DataSet { Locale = CultureInfo.InvariantCulture };
            DataTable table = new DataTable { Locale = CultureInfo.InvariantCulture };

            // Fill the columns
            table.Columns.Add(Resources.DataHandler);
            table.Columns.Add(Resources.HelpLinkText);
            table.Columns.Add(Resources.HelpLinkKey);
            table.Columns.Add(Resources.HelpLinkType);
            // These two column names are literals rather than resource strings, unlike the other
            // columns.
            table.Columns.Add("Hilfe-Key");
            table.Columns.Add("Hilfe-Datei-Name");
            table.Columns.Add(Resources.ControlName);
            table.Columns.Add(Resources.ControlHelpKey);
            table.Columns.Add(Resources.HelpLinkRefKey);
            table.Columns.Add(Resources.HelpLinkRefText);
            // Typed as object so the IHelpLink reference is kept as is; the other columns default
            // to string.
            table.Columns.Add(Resources.HelpLinkObject, typeof(object));

            // Get the selected help data handler.
            string selectedHelpDataHandler = this.comboBoxHelpDataHandlers.SelectedItem.ToString();
            // A handler whose key equals the "All" text is treated as the "All" entry.
            if (selectedHelpDataHandler == Resources.All)
            {
                // Go through all help data handlers and show their help links.
                foreach (IHelpDataHandler hdh in this.helpDataIssues.HelpManager.HelpDataHandlers)
                {
                    foreach (KeyValuePair<string, IHelpLink> kvp in hdh.HelpLinks)
                    {
                        this.AddHelpLinkToTableRow(table, kvp.Value, hdh);
                        helpLinkCounter++;
                    }
                }
            }
            else
            {
                // An unknown key returns null here, which leaves the table empty and the count at
                // 0.
                IHelpDataHandler hdh = this.helpDataIssues.HelpManager.GetHelpDataHandler(this.comboBoxHelpDataHandlers.SelectedItem.ToString());
                if (hdh != null)
                {
                    foreach (KeyValuePair<string, IHelpLink> kvp in hdh.HelpLinks)
                    {
                        this.AddHelpLinkToTableRow(table, kvp.Value, hdh);
                        helpLinkCounter++;
                    }
                }
            }

            data.Tables.Add(table);

            // Assign the data to the grid.
            this.extendedGridHelpLinks.DataSource = data;
            // Sorts by data handler, then by help link text.
            this.extendedGridHelpLinks.AddSortedColumns(0, new string[] { Resources.DataHandler, Resources.HelpLinkText });

            // Hide the IHelpLinkObject which is used for the property grid.
            this.extendedGridHelpLinks.GetColumn(0, Resources.HelpLinkObject).Visible = false;

            IList<GridRow> gridRows = this.extendedGridHelpLinks.GetRows();
            // After each rebuild the first row is selected, activated and scrolled into view; an
            // empty table leaves no selection.
            if (gridRows.Count > 0)
            {
                gridRows[0].Selected = true;
                gridRows[0].Activate();
                this.extendedGridHelpLinks.ScrollGridRowIntoView(gridRows[0]);
            }

            // The count is concatenated directly with the resource suffix, e.g. 12 gives "12"
            // followed by that suffix text.
            this.labelHelpLinks.Text = helpLinkCounter.ToString(CultureInfo.InvariantCulture) + Resources.HelpLinksFound;

            this.extendedGridHelpLinks.EndUpdate();
        }

        // Adds a help link to the table which is used to fill the grid.
        private void AddHelpLinkToTableRow(DataTable dataTable, IHelpLink helpLink, IHelpDataHandler helpDataHandler)
        {
            // Produces one row per reference of the link, with the last four text columns taken
            // from the reference and its parent; a link without references still gets one row with
            // those four columns empty. Each row carries the same IHelpLink object in the last
            // column.
            IList<IHelpLinkRef> helpLinkRefs = Helpers.GetHelpLinkRefsFromHelpLink(helpLink, this.helpDataIssues.HelpManager);
            if (helpLinkRefs.Count > 0)
            {
                foreach (IHelpLinkRef helpLinkRef in helpLinkRefs)
                {
                    dataTable.Rows.Add(
                        helpDataHandler.Key,
                        helpLink.PresentationRef,
                        helpLink.Key,
                        GetStringAfterLastDot(helpLink.HelpLinkType.ToString()),
                        GetPropertyViaReflection(helpLink, "HelpKey"),
                        GetPropertyViaReflection(helpLink, "HelpFile"),
                        GetStringAfterLastDot(helpLinkRef.Parent.Key),
                        helpLinkRef.Parent.Key,
                        helpLinkRef.Key,
                        helpLinkRef.PresentationRef,
                        helpLink);
                }
            }
            else
            {
                dataTable.Rows.Add(
                       helpDataHandler.Key,
                       helpLink.PresentationRef,
                       helpLink.Key,
                       GetStringAfterLastDot(helpLink.HelpLinkType.ToString()),
                       GetPropertyViaReflection(helpLink, "HelpKey"),
                       GetPropertyViaReflection(helpLink, "HelpFile"),
                       string.Empty,
                       string.Empty,
                       string.Empty,
                       string.Empty,
                       helpLink);
            }
        }

        // This method can be used to call a non generic property of an object with reflection.
        private static string GetPropertyViaReflection(object obj, string propertyName)
        {
            // Public and non-public instance properties are both searched.
            var mi = obj.GetType().GetProperty(
                propertyName,
                System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic);

            // A missing property or a null value both yield an empty string; any other value is
            // converted with ToString.
            return (mi != null) ? (mi.GetValue(obj, null) ?? string.Empty).ToString() : string.Empty;
        }

        /// <summary>
        /// Returns the text after the last dot: "A.B.Control" gives "Control"; with no dot
        /// LastIndexOf returns -1, so the whole string is returned; "A." gives an empty string;
        /// null or empty gives an empty string.
        /// </summary>
        private static string GetStringAfterLastDot(string helpKey)
        {
            if (!string.IsNullOrEmpty(helpKey))
            {
                var idx = helpKey.LastIndexOf('.');
                return helpKey.Substring(idx + 1, helpKey.Length - idx - 1);
            }

            return string.Empty;
        }

        private void DeleteSelectedHelpLinks()
        {
            bool deleteOccured = false;

            // MultiSelect = true
            foreach (GridRow gr in this.extendedGridHelpLinks.Selection.Rows)
            {
                if (gr.IsDataRow)
                {
                    // Each data row's link and handler key come from its own row, so with "All"
                    // selected links are removed from their own handler.
                    IHelpLink helpLink = (IHelpLink)((DataRowView)gr.BindedObject).Row[Resources.HelpLinkObject];
                    string helpDataHandlerKey = (string)((DataRowView)gr.BindedObject).Row[Resources.DataHandler];
                    IHelpDataHandler hdh = null;
                    if (!string.IsNullOrEmpty(helpDataHandlerKey))
                    {
                        hdh = this.helpDataIssues.HelpManager.GetHelpDataHandler(helpDataHandlerKey);
                    }

                    // Rows without a link or with a handler key the manager no longer knows are
                    // skipped.
                    if (helpLink != null && hdh != null)
                    {
                        hdh.RemoveHelpLink(helpLink);
                        // Besides removing the link from its handler, the references and help
                        // infos belonging to it are removed from the manager.
                        Helpers.RemoveHelpLinkRefsAndHelpInfos(helpLink, this.helpDataIssues.HelpManager);
                        deleteOccured = true;
                    }
                }
            }

            // The grid is rebuilt only when something was deleted, so the selection survives a
            // delete that did nothing.
            if (deleteOccured)
            {
                this.Modified = true;
                this.InitExtendedGridHelpLinks();
            }
        }

        private void LinkLabelTestHelpLinkLinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            this.TestHelpLink();
        }

        private void TestToolStripMenuItemClick(object sender, EventArgs e)
        {
            this.TestHelpLink();
        }

        private void TestHelpLink()
        {
            IHelpLink helpLink = this.propertyGridHelpLink.SelectedObject as IHelpLink;
            // Testing needs a link in the property grid and a help manager; otherwise the click
            // does nothing.
            if (helpLink != null && this.helpDataIssues != null && this.helpDataIssues.HelpManager != null)
            {
                // Important is that the WorkItem is set in this case with the IHelpObjectInfo,
                // because of the command HelpNavigateToHelpLinkOverview which needs it.
                helpLink.Execute(new HelpObjectInfo(this));
            }
        }

        private void EnableOrDisableLinkLabels()
        {
            // The delete controls appear for any non-empty selection, group rows included;
            // deleting then skips non-data rows.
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

            // The test link, its icon and the context menu entry follow whether the property grid
            // holds an object.
            if (this.propertyGridHelpLink.SelectedObject != null)
            {
                this.pictureBoxTestHelpLink.Show();
                this.linkLabelTestHelpLink.Show();
                this.testToolStripMenuItem.Visible = true;
            }
            else
            {
                this.pictureBoxTestHelpLink.Hide();
                this.linkLabelTestHelpLink.Hide();
                this.testToolStripMenuItem.Visible = false;
            }

            // The browse controls are shown when the helper returns true and hidden otherwise.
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

        #region Interface member methods

        #region Settings

        // Loads the formular settings from the file.
        private void LoadSettings()
        {
            HelpLinkAssignmentFormSettings formSettings = new HelpLinkAssignmentFormSettings();
            formSettings.Load();

            // A revision of 0 is treated as no saved position, so the designer's CenterParent
            // start position and the default window state stay in effect.
            if (formSettings.Revision != 0)
            {
                this.Location = formSettings.Location;
                this.StartPosition = FormStartPosition.Manual;
                this.WindowState = formSettings.WindowState;
            }

            // Size, splitter distance and property grid label width are applied whatever the
            // revision; grid settings only when present.
            this.Size = formSettings.Size;

            if (formSettings.GridHelpLink != null)
            {
                this.extendedGridHelpLinks.LoadSettings(this.extendedGridHelpLinks, formSettings.GridHelpLink);
            }

            this.splitContainerHoriz.SplitterDistance = formSettings.SplitHorizDistance;

            Helpers.SetPropertyGridLabelWidth(this.propertyGridHelpLink, formSettings.PropGridHelpLinkWidth);
        }

        // Saves the formular settings into a file.
        private void SaveSettings()
        {
            // A new settings object is filled from the current form and grid state, then saved,
            // replacing what LoadSettings read.
            HelpLinkAssignmentFormSettings formSettings = new HelpLinkAssignmentFormSettings();

            formSettings.Location = this.Location;
            formSettings.Size = this.Size;
            formSettings.WindowState = this.WindowState;

            // HelpLinks
            formSettings.GridHelpLink = this.extendedGridHelpLinks.SaveSettings(this.extendedGridHelpLinks) as Torderel.Framework.Windows.Controls.GridSettings;
            formSettings.SplitHorizDistance = this.splitContainerHoriz.SplitterDistance;

            // PropertyGrid
            formSettings.PropGridHelpLinkWidth = Helpers.GetPropertyGridLabelWidth(this.propertyGridHelpLink);

            // Persist settings
            formSettings.Save();
        }

        #endregion Settings

        #endregion Interface member methods
    }
}
