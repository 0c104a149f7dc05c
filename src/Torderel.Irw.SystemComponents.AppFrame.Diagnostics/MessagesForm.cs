/*
 * Shows the message system of the parent work item's IMessageManager on three tabs: the messages
 * of a chosen provider, the categories, and the listeners. Each tab fills an ExtendedGrid from a
 * one-table DataSet that keeps the real object in a hidden "Object" column. Selecting a row puts
 * that object into the property grid beside it, and "View Property" or the buttons open the object
 * in a modal PropertyGridForm or RuntimeObjectExplorerForm, as
 * DiagnosticsCockpitWorkItem.UseRuntimeObjectExplorer decides. Load fills only the Providers tab,
 * and the other tabs are rebuilt each time they are selected. Messages are read by reflection from
 * the provider's private fields.
 */
using System;
using System.Collections;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.Globalization;
using System.Reflection;
using System.Windows.Forms;
using Torderel.Framework.Messages;
using Torderel.Framework.Utility;
using Torderel.Framework.WorkItemModel;
using Torderel.Framework.Windows.Controls;

namespace Torderel.Irw.SystemComponents.AppFrame.Diagnostics
{
    internal partial class MessagesForm : Form
    {
        /// <summary>
        /// Resolved once in the constructor from the work item's services and never replaced. When
        /// it is null, the welcome labels show "No MessageManager found" and the grids are unbound.
        /// </summary>
        private readonly IMessageManager messageManager;
        /// <summary>
        /// Supplies the message manager and token replacer services and is handed to every child
        /// dialog. Its Terminated event closes this form.
        /// </summary>
        private readonly WorkItem parentWorkItem;

        /// <summary>
        /// parentWorkItem is dereferenced right away, so it must not be null.
        /// </summary>
        public MessagesForm(WorkItem parentWorkItem)
        {
            this.parentWorkItem = parentWorkItem;

            // load designer generated code
            this.InitializeComponent();

            // These settings come after InitializeComponent, which sets UseDefaultColors to true.
            // Turning it off lets the custom alternate-row and selection colors apply. They are
            // the same two greens as the form's BackColor and the property grids' LineColor.
            this.extendedGridMessages.UseDefaultColors = false;
            this.extendedGridMessages.RowAlternateBackColor = Color.FromArgb(216, 231, 190);
            this.extendedGridMessages.SelectionBackColor = Color.FromArgb(165, 200, 130);

            this.extendedGridListeners.UseDefaultColors = false;
            this.extendedGridListeners.RowAlternateBackColor = Color.FromArgb(216, 231, 190);
            this.extendedGridListeners.SelectionBackColor = Color.FromArgb(165, 200, 130);

            this.extendedGridCategories.UseDefaultColors = false;
            this.extendedGridCategories.RowAlternateBackColor = Color.FromArgb(216, 231, 190);
            this.extendedGridCategories.SelectionBackColor = Color.FromArgb(165, 200, 130);

            // The result is null-checked wherever the manager feeds a label or grid, so a work
            // item without the service still opens the form.
            this.messageManager = this.parentWorkItem.Services.Get<IMessageManager>();

            var messageObject = this.messageManager != null
                ? this.messageManager.GetMessageObject("MyDummyMessageObject")
                : null;
            if (messageObject != null)
            {
                var textObject = messageObject.Text;
            }

            // register Close for WorkItem.Terminated
            this.parentWorkItem.Terminated += this.OnParentWorkItemTerminated;
        }

        /// <summary>
        /// Closes the form when the work item that owns it terminates.
        /// </summary>
        private void OnParentWorkItemTerminated(object sender, EventArgs e)
        {
            this.Close();
        }

        #region Events

        /// <summary>
        /// Only the Providers tab is filled here because it is the tab selected at start. Filling
        /// the combo box selects its first item, which loads the messages grid through
        /// ComboBoxProvidersSelectedIndexChanged. The button state is set explicitly because the
        /// text box's TextChanged has not fired for its initial empty text.
        /// </summary>
        private void FormLoad(object sender, EventArgs e)
        {
            this.InitWelcomeTextProviders();
            this.InitProvidersComboBox();

            this.EnableOrDisableShowMessageButton();
        }

        /// <summary>
        /// Each case rebuilds its tab from the manager's current state, so counts and grids show
        /// changes made since the last visit. Returning to Providers resets the combo box to its
        /// first provider. The indices follow the order in which the designer adds the pages.
        /// </summary>
        private void TabControl1SelectedIndexChanged(object sender, EventArgs e)
        {
            switch (this.tabControl1.SelectedIndex)
            {
                case 0: // Providers
                    this.InitWelcomeTextProviders();
                    this.InitProvidersComboBox();
                    break;

                case 1: // Categories
                    this.InitWelcomeTextCategories();
                    this.InitExtendedGridCategories();
                    break;

                case 2: // Listeners
                    this.InitWelcomeTextListeners();
                    this.InitExtendedGridListeners();
                    break;
            }
        }

        private void ButtonCloseClick(object sender, EventArgs e)
        {
            this.Close();
        }

        /// <summary>
        /// Shows the manager object itself in a modal dialog owned by this form. The using block
        /// disposes the dialog after it closes.
        /// </summary>
        private void ButtonMessageManagerClick(object sender, EventArgs e)
        {
            // property grid or object explorer
            if (!DiagnosticsCockpitWorkItem.UseRuntimeObjectExplorer)
            {
                using (var form = new PropertyGridForm(this.parentWorkItem, this.messageManager))
                {
                    form.Text = "Properties of MessageManager";
                    form.ShowDialog(this);
                }
            }
            else
            {
                using (var form = new RuntimeObjectExplorerForm(this.parentWorkItem, this.messageManager))
                {
                    form.Text = "Properties of MessageManager";
                    form.ShowDialog(this);
                }
            }
        }

        private void TextBoxShowMessageTextChanged(object sender, EventArgs e)
        {
            this.EnableOrDisableShowMessageButton();
        }

        /// <summary>
        /// Looks up the typed message id in the provider selected in the combo box. It passes
        /// whatever object the lookup returns to a property grid dialog. Nothing happens when no
        /// provider is selected.
        /// </summary>
        private void ButtonShowMessageClick(object sender, EventArgs e)
        {
            var provider = this.GetCurrentProvider();
            if (provider != null)
            {
                var messageObject = provider.GetMessageObject(this.textBoxShowMessage.Text);

                using (PropertyGridForm form = new PropertyGridForm(this.parentWorkItem, messageObject))
                {
                    form.ShowDialog(this);
                }
            }
        }

        /// <summary>
        /// Uses the same lookup as ButtonShowMessageClick. It then fills tokens in the found
        /// message with the work item's ITokenReplacer, passing null as the second argument, and
        /// displays the message through the manager. An unknown id returns null and is ignored.
        /// </summary>
        private void ButtonTestMessageClick(object sender, EventArgs e)
        {
            IMessageProvider provider = this.GetCurrentProvider();
            if (provider != null)
            {
                IMessageObject messageObject = provider.GetMessageObject(this.textBoxShowMessage.Text);
                if (messageObject != null)
                {
                    ITokenReplacer tokenReplacer = this.parentWorkItem.Services.Get<ITokenReplacer>();
                    messageObject.ReplaceTokens(tokenReplacer, null);

                    this.messageManager.Show(messageObject);
                }
            }
        }

        /// <summary>
        /// Both buttons follow one rule: they are enabled only while the id text box is non-empty.
        /// For example, "" disables both and "A1" enables both.
        /// </summary>
        private void EnableOrDisableShowMessageButton()
        {
            this.buttonShowMessage.Enabled = this.textBoxShowMessage.Text.Length > 0;
            this.buttonTestMessage.Enabled = this.textBoxShowMessage.Text.Length > 0;
        }

        #endregion Events

        #region Private Functions 
        #region Providers

        /// <summary>
        /// The count comes from the manager's provider dictionary; with 3 providers the label reads
        /// "3 MessageProviders found."
        /// </summary>
        private void InitWelcomeTextProviders()
        {
            this.labelWelcomeProviders.Text = this.messageManager != null
                ? string.Format(CultureInfo.InvariantCulture, "{0} MessageProviders found.", this.messageManager.MessageProviders.Count)
                : "No MessageManager found";
        }

        /// <summary>
        /// Rebuilds the messages grid for the selected provider from two private fields. The first,
        /// "defaultMessages", is a Hashtable whose rows get the culture "Default". The second,
        /// "localizedMessages", maps a culture name to a Hashtable. Keys are cast to string, so a
        /// non-string key throws. A field that is absent or of another type adds nothing.
        /// </summary>
        private void InitExtendedGridMessages()
        {
            bool result = false;
            if (this.messageManager != null)
            {
                IMessageProvider provider = this.GetCurrentProvider();

                if (provider != null)
                {
                    // BeginUpdate is paired with the EndUpdate below in both the bound and the
                    // empty case.
                    this.extendedGridMessages.BeginUpdate();

                    DataSet dataSet = new DataSet { Locale = CultureInfo.InvariantCulture };
                    DataTable dataTable = new DataTable { Locale = CultureInfo.InvariantCulture };
                    dataTable.Columns.Add("MessageId");
                    dataTable.Columns.Add("Ident");
                    dataTable.Columns.Add("Culture");
                    dataTable.Columns.Add("Object", typeof(object));

                    // The field is looked up by its exact private name on the provider's runtime
                    // type. If the provider renames that field, its default messages silently drop
                    // out of the grid.
                    var defaultMessagesField = provider.GetType().GetField("defaultMessages", BindingFlags.Instance | BindingFlags.NonPublic);
                    if (defaultMessagesField != null)
                    {
                        var defaultMessages = defaultMessagesField.GetValue(provider) as Hashtable;
                        if (defaultMessages != null)
                        {
                            foreach (DictionaryEntry entry in defaultMessages)
                            {
                                AddMessageObjectToTable(entry, (string)entry.Key, "Default", dataTable);
                            }
                        }
                    }


                    var localizedMessagesField = provider.GetType().GetField("localizedMessages", BindingFlags.Instance | BindingFlags.NonPublic);
                    if (localizedMessagesField != null)
                    {
                        // The field may hold either a Dictionary or a ConcurrentDictionary.
                        // Because the `as` cast yields null for the other type, the value is read
                        // a second time and tried as a ConcurrentDictionary.
                        var localizedMessages = localizedMessagesField.GetValue(provider) as Dictionary<string, Hashtable>;
                        if (localizedMessages == null)
                        {
                            var concLocalizedMessages = localizedMessagesField.GetValue(provider)
                                                            as ConcurrentDictionary<string, Hashtable>;

                            if (concLocalizedMessages != null)
                            {
                                foreach (KeyValuePair<string, Hashtable> cultureMessages in concLocalizedMessages)
                                {
                                    // A culture whose table is null is skipped rather than
                                    // enumerated.
                                    if (cultureMessages.Value != null)
                                    {
                                        foreach (DictionaryEntry entry in cultureMessages.Value)
                                        {
                                            AddMessageObjectToTable(entry, (string)entry.Key, cultureMessages.Key, dataTable);
                                        }
                                    }
                                }
                            }
                        }
                        else
                        {
                            foreach (KeyValuePair<string, Hashtable> cultureMessages in localizedMessages)
                            {
                                if (cultureMessages.Value != null)
                                {
                                    foreach (DictionaryEntry entry in cultureMessages.Value)
                                    {
                                        AddMessageObjectToTable(entry, (string)entry.Key, cultureMessages.Key, dataTable);
                                    }
                                }
                            }
                        }
                    }

                    // The grid is bound only when at least one row exists. Otherwise result stays
                    // false, and the DataSource is set to null after EndUpdate.
                    if (dataTable.Rows.Count > 0)
                    {
                        dataSet.Tables.Add(dataTable);
                        this.extendedGridMessages.DataSource = dataSet;

                        // columns, filtered columns and sort columns
                        this.extendedGridMessages.AddSortedColumns(0, "MessageId");
                        // The column stays in the table but is hidden, because the selection and
                        // test handlers read the object back from it.
                        this.extendedGridMessages.GetColumn(0, "Object").Visible = false;

                        // select first row in grid
                        GridHelpers.SelectFirstGridRow(this.extendedGridMessages);

                        result = true;
                    }

                    this.extendedGridMessages.EndUpdate();
                }
            }

            if (!result)
            {
                this.extendedGridMessages.DataSource = null;
            }
        }

        /// <summary>
        /// A value that is an IMessageObject gets its Identification as Ident and is stored itself.
        /// Any other value gets an empty Ident, and the whole DictionaryEntry is stored so the
        /// property grid can still show its key and value. A null table adds nothing.
        /// </summary>
        private static void AddMessageObjectToTable(DictionaryEntry dictionaryEntry, string messageId, string culture, DataTable table)
        {
            if (table != null)
            {
                var messageObjectEntry = dictionaryEntry.Value as IMessageObject;
                if (messageObjectEntry != null)
                {
                    table.Rows.Add(new object[] { messageId, messageObjectEntry.Identification, culture, messageObjectEntry });
                }
                else
                {
                    table.Rows.Add(new object[] { messageId, string.Empty, culture, dictionaryEntry });
                }
            }
        }

        /// <summary>
        /// Uses the combo box text as the key into MessageProviders. This works because the combo
        /// box is a DropDownList filled with exactly those keys. It returns null when the list is
        /// empty, nothing is selected, or the key is no longer present.
        /// </summary>
        private IMessageProvider GetCurrentProvider()
        {
            IMessageProvider result = null;

            if ((this.comboBoxProviders.Items.Count > 0) && (this.comboBoxProviders.SelectedIndex >= 0))
            {
                this.messageManager.MessageProviders.TryGetValue(this.comboBoxProviders.Text, out result);
            }

            return result;
        }

        /// <summary>
        /// The list is cleared first, so refilling never duplicates entries. Items appear in the
        /// order the provider dictionary enumerates its keys.
        /// </summary>
        private void InitProvidersComboBox()
        {
            this.comboBoxProviders.BeginUpdate();
            this.comboBoxProviders.Items.Clear();

            if (this.messageManager != null)
            {
                foreach (string key in this.messageManager.MessageProviders.Keys)
                {
                    this.comboBoxProviders.Items.Add(key);
                }
            }

            this.comboBoxProviders.EndUpdate();

            // first item is selected
            if (this.comboBoxProviders.Items.Count > 0)
            {
                // Items.Clear leaves no selection, so setting index 0 is a change. That change
                // raises ComboBoxProvidersSelectedIndexChanged and loads the messages grid.
                this.comboBoxProviders.SelectedIndex = 0;
            }
        }

        /// <summary>
        /// Only the first selected row counts. When no row is selected or the row is not a data
        /// row, such as a group-by row, the property grid keeps its previous object.
        /// </summary>
        private void ExtendedGridMessagesSelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if ((e.Selection != null) && (e.Selection.Rows.Count > 0) && e.Selection.Rows[0].IsDataRow)
            {
                DataRowView item = (DataRowView)e.Selection.Rows[0].BindedObject;

                var messageObject = item.Row["Object"];
                this.propertyGridMessage.SelectedObject = messageObject;
            }
        }

        /// <summary>
        /// Runs the same token replacement and Show as ButtonTestMessageClick, but for the message
        /// in the selected row. Rows whose Object holds a DictionaryEntry instead of a message fail
        /// the `as` cast and are ignored.
        /// </summary>
        private void TestMessageToolStripMenuItemClick(object sender, EventArgs e)
        {
            if ((this.extendedGridMessages.Selection != null) 
                && (this.extendedGridMessages.Selection.Rows.Count > 0)
                && this.extendedGridMessages.Selection.Rows[0].IsDataRow)
            {
                DataRowView item = (DataRowView)this.extendedGridMessages.Selection.Rows[0].BindedObject;

                var messageObject = item.Row["Object"] as IMessageObject;
                if (messageObject != null)
                {
                    ITokenReplacer tokenReplacer = this.parentWorkItem.Services.Get<ITokenReplacer>();
                    messageObject.ReplaceTokens(tokenReplacer, null);

                    this.messageManager.Show(messageObject);
                }
            }
        }

        /// <summary>
        /// The property grid is cleared after the rebuild, so it also removes any object set while
        /// the first row was selected during the rebuild.
        /// </summary>
        private void ComboBoxProvidersSelectedIndexChanged(object sender, EventArgs e)
        {
            this.InitExtendedGridMessages();
            this.propertyGridMessage.SelectedObject = null;
        }

        /// <summary>
        /// Opens the selected provider object itself. The dialog title is built from the provider's
        /// Key.
        /// </summary>
        private void ButtonInfoClick(object sender, EventArgs e)
        {
            IMessageProvider provider = this.GetCurrentProvider();
            if (provider != null)
            {
                // property grid or object explorer
                if (!DiagnosticsCockpitWorkItem.UseRuntimeObjectExplorer)
                {
                    using (var form = new PropertyGridForm(this.parentWorkItem, provider))
                    {
                        form.Text = "MessageProvider" + provider.Key + ") Properties";
                        form.ShowDialog(this);
                    }
                }
                else
                {
                    using (var form = new RuntimeObjectExplorerForm(this.parentWorkItem, provider))
                    {
                        form.Text = "MessageProvider" + provider.Key + ") Properties";
                        form.ShowDialog(this);
                    }
                }
            }
        }

        /// <summary>
        /// Opens the value of the property row selected in the message property grid, with its
        /// label as the object name, so nested objects can be inspected. With no row selected, an
        /// information box is shown instead.
        /// </summary>
        private void ViewPropertyToolStripMenuItemClick(object sender, EventArgs e)
        {
            if (this.propertyGridMessage.SelectedGridItem != null)
            {
                // property grid or object explorer
                if (!DiagnosticsCockpitWorkItem.UseRuntimeObjectExplorer)
                {
                    using (var form = new PropertyGridForm(this.parentWorkItem, this.propertyGridMessage.SelectedGridItem.Value))
                    {
                        form.ObjectName = this.propertyGridMessage.SelectedGridItem.Label;
                        form.ShowDialog(this);
                    }
                }
                else
                {
                    using (var form = new RuntimeObjectExplorerForm(this.parentWorkItem, this.propertyGridMessage.SelectedGridItem.Value))
                    {
                        form.ObjectName = this.propertyGridMessage.SelectedGridItem.Label;
                        form.ShowDialog(this);
                    }
                }
            }
            else
            {
                MessageBox.Show(this, "No property grid item is selected", "Show selected grid item", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
            }
        }

        /// <summary>
        /// Chooses the property grid of the current tab. The default branch covers tab 0 and any
        /// other index. Refresh redraws the grid so the properties that were just made browsable
        /// appear.
        /// </summary>
        private void ButtonMakeAllPropertiesBrowsableClick(object sender, EventArgs e)
        {
            System.Windows.Forms.PropertyGrid currentGrid;

            switch(this.tabControl1.SelectedIndex)
            {
                default: // Messages page
                    currentGrid = this.propertyGridMessage;                    
                    break;

                case 1: // Categories page
                    currentGrid = this.propertyGridCategories;
                    break;

                case 2: // Listeners page
                    currentGrid = this.propertyGridListeners;
                    break;
            }

            if (currentGrid != null)
            {
                if (currentGrid.SelectedObject != null)
                {
                    PropertyGridForm.MakeAllPropertiesBrowsable(currentGrid.SelectedObject);
                    currentGrid.Refresh();
                }
            }
        }

        #endregion Providers

        #region Categories

        /// <summary>
        /// The label shows the size of the manager's category dictionary, for example "5
        /// MessageCategories found."
        /// </summary>
        private void InitWelcomeTextCategories()
        {
            this.labelWelcomeCategories.Text = this.messageManager != null
                ? string .Format(CultureInfo.InvariantCulture, "{0} MessageCategories found.", this.messageManager.MessageCategories.Count)
                : "No MessageManager found";
        }

        /// <summary>
        /// Unlike the messages grid, this grid is bound even when it has no rows; result is true
        /// whenever a manager exists.
        /// </summary>
        private void InitExtendedGridCategories()
        {
            bool result = false;
            if (this.messageManager != null)
            {
                this.extendedGridCategories.BeginUpdate();

                DataSet dataSet = new DataSet { Locale = CultureInfo.InvariantCulture };
                DataTable dataTable = new DataTable { Locale = CultureInfo.InvariantCulture };
                dataTable.Columns.Add("Key");
                dataTable.Columns.Add("Object", typeof(object));

                foreach (var entry in this.messageManager.MessageCategories)
                {
                    // The shown key is the category's own Key property, not the dictionary key it
                    // is stored under.
                    dataTable.Rows.Add(new object[] { entry.Value.Key, entry.Value });
                }

                dataSet.Tables.Add(dataTable);
                this.extendedGridCategories.DataSource = dataSet;

                // columns, filtered columns and sort columns
                this.extendedGridCategories.AddSortedColumns(0, "Key");
                this.extendedGridCategories.GetColumn(0, "Object").Visible = false;

                // select first row in grid
                GridHelpers.SelectFirstGridRow(this.extendedGridCategories);
                this.extendedGridCategories.EndUpdate();
                result = true;
            }

            if (!result)
            {
                this.extendedGridCategories.DataSource = null;
            }
        }

        /// <summary>
        /// A value that is not an IMessageCategory becomes null through the `as` cast and clears
        /// the grid.
        /// </summary>
        private void ExtendedGridCategoriesSelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if ((e.Selection != null) && (e.Selection.Rows.Count > 0) && e.Selection.Rows[0].IsDataRow)
            {
                DataRowView item = (DataRowView)e.Selection.Rows[0].BindedObject;

                var category = item.Row["Object"] as IMessageCategory;
                this.propertyGridCategories.SelectedObject = category;
            }
        }

        /// <summary>
        /// Works like ViewPropertyToolStripMenuItemClick, but for the category property grid.
        /// </summary>
        private void ViewPropertyToolStripMenuItem1Click(object sender, EventArgs e)
        {
            if (this.propertyGridCategories.SelectedGridItem != null)
            {
                // property grid or object explorer
                if (!DiagnosticsCockpitWorkItem.UseRuntimeObjectExplorer)
                {
                    using (var form = new PropertyGridForm(this.parentWorkItem, this.propertyGridCategories.SelectedGridItem.Value))
                    {
                        form.ObjectName = this.propertyGridCategories.SelectedGridItem.Label;
                        form.ShowDialog(this);
                    }
                }
                else
                {
                    using (var form = new RuntimeObjectExplorerForm(this.parentWorkItem, this.propertyGridCategories.SelectedGridItem.Value))
                    {
                        form.ObjectName = this.propertyGridCategories.SelectedGridItem.Label;
                        form.ShowDialog(this);
                    }
                }
            }
            else
            {
                MessageBox.Show(this, "No property grid item is selected", "Show selected grid item", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
            }
        }
        #endregion Categories

        #region Listeners

        /// <summary>
        /// The label shows the size of the manager's listener dictionary, for example "2
        /// MessageListeners found."
        /// </summary>
        private void InitWelcomeTextListeners()
        {
            this.labelWelcomeListeners.Text = this.messageManager != null
                ? string .Format(CultureInfo.InvariantCulture, "{0} MessageListeners found.", this.messageManager.MessageListeners.Count)
                : "No MessageManager found";
        }

        /// <summary>
        /// Built like InitExtendedGridCategories: a visible Key column and a hidden Object column.
        /// The grid is bound even when empty.
        /// </summary>
        private void InitExtendedGridListeners()
        {
            bool result = false;
            if (this.messageManager != null)
            {
                this.extendedGridListeners.BeginUpdate();

                DataSet dataSet = new DataSet { Locale = CultureInfo.InvariantCulture };
                DataTable dataTable = new DataTable { Locale = CultureInfo.InvariantCulture };
                dataTable.Columns.Add("Key");
                dataTable.Columns.Add("Object", typeof(object));

                foreach (KeyValuePair<string, IMessageListener> entry in this.messageManager.MessageListeners)
                {
                    // As with categories, the listener's own Key fills the column rather than the
                    // dictionary key.
                    dataTable.Rows.Add(new object[] { entry.Value.Key, entry.Value });
                }

                dataSet.Tables.Add(dataTable);
                this.extendedGridListeners.DataSource = dataSet;

                // columns, filtered columns and sort columns
                this.extendedGridListeners.AddSortedColumns(0, "Key");
                this.extendedGridListeners.GetColumn(0, "Object").Visible = false;

                // select first row in grid
                GridHelpers.SelectFirstGridRow(this.extendedGridListeners);

                this.extendedGridListeners.EndUpdate();
                result = true;
            }

            if (!result)
            {
                this.extendedGridListeners.DataSource = null;
            }
        }

        /// <summary>
        /// The selected listener is put into the listener property grid. A row whose object is not
        /// an IMessageListener clears it.
        /// </summary>
        private void ExtendedGridListenersSelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if ((e.Selection != null) && (e.Selection.Rows.Count > 0) && e.Selection.Rows[0].IsDataRow)
            {
                DataRowView item = (DataRowView)e.Selection.Rows[0].BindedObject;

                var category = item.Row["Object"] as IMessageListener;
                this.propertyGridListeners.SelectedObject = category;
            }
        }

        /// <summary>
        /// Works like ViewPropertyToolStripMenuItemClick, but for the listener property grid.
        /// </summary>
        private void ViewPropertyToolStripMenuItem2Click(object sender, EventArgs e)
        {
            if (this.propertyGridListeners.SelectedGridItem != null)
            {
                // property grid or object explorer
                if (!DiagnosticsCockpitWorkItem.UseRuntimeObjectExplorer)
                {
                    using (var form = new PropertyGridForm(this.parentWorkItem, this.propertyGridListeners.SelectedGridItem.Value))
                    {
                        form.ObjectName = this.propertyGridListeners.SelectedGridItem.Label;
                        form.ShowDialog(this);
                    }
                }
                else
                {
                    using (var form = new RuntimeObjectExplorerForm(this.parentWorkItem, this.propertyGridListeners.SelectedGridItem.Value))
                    {
                        form.ObjectName = this.propertyGridListeners.SelectedGridItem.Label;
                        form.ShowDialog(this);
                    }
                }
            }
            else
            {
                MessageBox.Show(this, "No property grid item is selected", "Show selected grid item", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
            }
        }

        #endregion Listeners

        #endregion Private Functions
    }
}
