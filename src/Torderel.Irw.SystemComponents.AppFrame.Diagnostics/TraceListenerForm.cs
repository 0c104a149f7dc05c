/*
 * Shows a window that attaches a listener to the trace manager found in the parent work item's
 * services and lists the trace items it reports, with a details pane below the list. The
 * constructor captures the synchronization context and creates the settings object. Load then
 * attaches the listener, builds the level icons and list columns, and copies the saved settings
 * into the controls. Each reported item passes TraceListenerTracing, then ShouldTrace (level check
 * boxes, then category prefixes), then Trace, which enforces the line limit and inserts the item
 * by the chosen sort order. Closing the window, including through termination of the parent work
 * item, runs FormClosed, which detaches and disposes the listener and restores the manager's
 * tracing flag. The window also exports the list to the clipboard and shows the time between two
 * selected entries.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;
using System.Globalization;
using System.Reflection;
using System.Text;
using System.Threading;
using System.Windows.Forms;
using Torderel.Framework.Diagnostics;
using Torderel.Framework.WorkItemModel;

namespace Torderel.Irw.SystemComponents.AppFrame.Diagnostics
{
    /// <summary>
    /// The fields below are shared by the event handlers. Everything in the class runs from form
    /// events, so the listener lives only from Load until the first FormClosed.
    /// </summary>
    internal class TraceListenerForm : Form
    {
        #region Fields

        /// <summary>
        /// Supplies the ITraceManager service in InitTraceListener and the Terminated event that
        /// closes the window.
        /// </summary>
        private readonly WorkItem parentWorkItem;
        /// <summary>
        /// The persisted configuration. ApplySettingsToUserInterface only reads it and
        /// CaptureSettingsFromUserInterface only writes it; the filters themselves read the
        /// controls directly.
        /// </summary>
        private readonly TraceListenerSettings settings;
        /// <summary>
        /// Number of characters kept in the Message column of the list; longer messages are cut
        /// there only.
        /// </summary>
        private const short MessageLength = 250;
        /// <summary>
        /// Level icons in a fixed order (indexes 0 to 5), shared by the list view's small and large
        /// image lists.
        /// </summary>
        private readonly ImageList traceLevelsImageList = new ImageList();

        /// <summary>
        /// Set at the end of the first FormClosed so the cleanup there runs once.
        /// </summary>
        private bool closed;
        /// <summary>
        /// None while the list is in number order from the combo box; otherwise the order of the
        /// last column-click sort.
        /// </summary>
        private SortOrder customSortOrder;
        /// <summary>
        /// The active line limit. It is set from the settings during Load and afterwards only by
        /// the Apply button or by loading the configuration.
        /// </summary>
        private int numberOfTraceLines;
        /// <summary>
        /// The number shown for the next accepted entry. It is incremented only for entries that
        /// pass the filters, so hidden entries take no number.
        /// </summary>
        private int traceNumber = 1;
        /// <summary>
        /// Assigned to the listener's SynchronizationContext property in InitTraceListener.
        /// </summary>
        private SynchronizationContext synchronizationContext;
        private TraceListener traceListener;
        private ITraceManager traceManager;
        /// <summary>
        /// True only when this window switched tracing on, so closing it switches tracing off
        /// again.
        /// </summary>
        private bool tracingWasDisabled;

        #endregion

        #region Constructors

        /// <summary>
        /// InitializeComponent runs before the context is captured, so the form's controls already
        /// exist on this thread when SynchronizationContext.Current is read; WinForms installs its
        /// own context when a control is created.
        /// </summary>
        public TraceListenerForm(WorkItem parentWorkItem)
        {
            this.parentWorkItem = parentWorkItem;

            InitializeComponent();

            CaptureSynchronizationContext();

            settings = new TraceListenerSettings();
            // Terminating the parent work item closes this window, which runs FormClosed and
            // detaches the listener.
            this.parentWorkItem.Terminated += OnParentWorkItemTerminated;
        }

        #endregion

        #region Event Handling

        private void OnParentWorkItemTerminated(object sender, EventArgs e)
        {
            Close();
        }

        /// <summary>
        /// The order of these steps matters: the listener is attached first, the image list is
        /// filled before the list view uses it, and the combo items exist before the settings set
        /// the combo text.
        /// </summary>
        private void TraceListenerFormLoad(object sender, EventArgs e)
        {
            // Init TraceListener
            InitTraceListener();
            // Init TraceLevel ImageList
            InitTraceLevelsImageList();
            // Init TracListView
            InitTraceListView();
            // Init ComboBox for SortOrder
            comboBoxSortOrder.Items.Add(SortOrder.Ascending.ToString());
            // Both items must exist before ApplySettingsToUserInterface assigns the combo Text,
            // because that assignment only selects an existing item.
            comboBoxSortOrder.Items.Add(SortOrder.Descending.ToString());
            // Load Settings and Save into gui
            settings.Load();
            // Apply Settings to UserInterface Components
            ApplySettingsToUserInterface();
            // En- or Disable Category related Components
            EnableOrDisableCategoryItems();

            // En - or Disable TraceItem Components
            EnableOrDisableTraceItemRelevantItems();
        }

        /// <summary>
        /// The dialog's category text is added as given and checked at once. A text already in the
        /// list is added again as a second item.
        /// </summary>
        private void ButtonAddCategoryClick(object sender, EventArgs e)
        {
            using (var frm = new AddTraceCategoryForm())
            {
                if (frm.ShowDialog() == DialogResult.OK)
                {
                    var lvi = listViewCategories.Items.Add(frm.Category);
                    lvi.Checked = true;
                }
            }
        }

        private void ButtonRemoveCategoryClick(object sender, EventArgs e)
        {
            foreach (ListViewItem lvi in listViewCategories.SelectedItems)
            {
                listViewCategories.Items.Remove(lvi);
            }

            // With no categories left, the mode switches back to tracing all categories, so the
            // empty list is never used as a filter.
            if (listViewCategories.Items.Count == 0)
            {
                radioButtonTraceAllCategories.Checked = true;
            }
        }

        /// <summary>
        /// Setting the other two buttons to false raises their CheckedChanged handlers as well.
        /// There the Checked test fails, so those calls only refresh the enabled state of the
        /// category controls.
        /// </summary>
        private void RadioButtonTraceAllCategoriesCheckedChanged(object sender, EventArgs e)
        {
            if (radioButtonTraceAllCategories.Checked)
            {
                radioButtonTraceCategoriesBeginningWith.Checked = false;
                radioDisableTracing.Checked = false;
            }

            EnableOrDisableCategoryItems();
        }

        /// <summary>
        /// Checking Disable Tracing makes ShouldTrace reject every item; the listener stays
        /// attached.
        /// </summary>
        private void RadioDisableTracingCheckedChanged(object sender, EventArgs e)
        {
            if (radioDisableTracing.Checked)
            {
                radioButtonTraceAllCategories.Checked = false;
                radioButtonTraceCategoriesBeginningWith.Checked = false;
            }

            EnableOrDisableCategoryItems();
        }

        private void RadioButtonTraceCategoriesBeginningWithCheckedChanged(object sender, EventArgs e)
        {
            if (radioButtonTraceCategoriesBeginningWith.Checked)
            {
                radioButtonTraceAllCategories.Checked = false;
                radioDisableTracing.Checked = false;
            }

            EnableOrDisableCategoryItems();
        }

        private void ListViewCategoriesSelectedIndexChanged(object sender, EventArgs e)
        {
            EnableOrDisableCategoryItems();
        }

        private void ButtonApplyNumberOfTracingLinesClick(object sender, EventArgs e)
        {
            // The new limit is used only when the next entry arrives. Lines already over the limit
            // are not removed now.
            numberOfTraceLines = (int)numericUpDownNumberTraceLines.Value;
        }

        /// <summary>
        /// Changing the sort order re-sorts all rows by number and drops any column-click order.
        /// </summary>
        private void ComboBox1SelectedIndexChanged(object sender, EventArgs e)
        {
            SortTraceListView();
        }

        private void ButtonCloseClick(object sender, EventArgs e)
        {
            Close();
        }

        /// <summary>
        /// Copies the settings header, the column titles and every row in the list's current
        /// display order. Each row uses the cut message text from the list, not the full message.
        /// </summary>
        private void ButtonCopyTraceToClipboardClick(object sender, EventArgs e)
        {
            var output = new StringBuilder(CreateClipboardHeader());

            output.AppendLine();
            output.AppendLine(GetClipboardColumnHeaderListView());
            output.AppendLine();

            foreach (ListViewItem lvi in listViewTrace.Items)
            {
                output.AppendLine(GetClipboardOutputListViewItem(lvi));
            }

            // Clipboard access must happen on an STA thread, such as the UI thread these handlers
            // run on.
            Clipboard.Clear();
            Clipboard.SetText(output.ToString());
        }

        /// <summary>
        /// Columns are read in collection order. With AllowColumnReorder a user can drag columns,
        /// but that does not change this order, so the text stays "Number | TimeStamp | ... |
        /// Message".
        /// </summary>
        private string GetClipboardColumnHeaderListView()
        {
            var columnHeaders = new StringBuilder();

            foreach (ColumnHeader clh in listViewTrace.Columns)
            {
                columnHeaders.Append(clh.Text);
                if (clh.Index != listViewTrace.Columns.Count - 1)
                {
                    columnHeaders.Append(" | ");
                }
            }

            return columnHeaders.ToString();
        }

        /// <summary>
        /// SubItems[0] is the item's own text, the Number column, so a row comes out as its nine
        /// column values joined by " | ".
        /// </summary>
        private static string GetClipboardOutputListViewItem(ListViewItem lvi)
        {
            var output = new StringBuilder();
            // The counter decides when to leave out the separator, so the last sub-item has no " |
            // " after it.
            short subItemCounter = 0;
            foreach (ListViewItem.ListViewSubItem lvsi in lvi.SubItems)
            {
                output.Append(lvsi.Text);
                if (subItemCounter != lvi.SubItems.Count - 1)
                {
                    output.Append(" | ");
                }

                subItemCounter++;
            }
            return output.ToString();
        }

        private void ButtonCopyTraceItemToClipboardClick(object sender, EventArgs e)
        {
            var traceItemContent = new StringBuilder(CreateClipboardHeader());

            traceItemContent.AppendLine();

            // Each selected item is written with its own details text, built in the details pane.
            // Afterwards the pane shows the first selected item again.
            foreach (ListViewItem lvi in listViewTrace.SelectedItems)
            {
                // The details pane is overwritten for each selected item in turn. It is put back
                // after the loop.
                ShowDetails(lvi.Tag as TraceItem);

                // Output Selected TraceItem
                traceItemContent.AppendLine();
                traceItemContent.AppendLine("Selected TraceItem:");
                traceItemContent.AppendLine("-------------------");
                traceItemContent.AppendLine(GetClipboardColumnHeaderListView());
                traceItemContent.AppendLine();
                traceItemContent.AppendLine(GetClipboardOutputListViewItem(lvi));

                // Output Details of Selected TraceITem
                traceItemContent.AppendLine();
                traceItemContent.AppendLine("Item content:");
                traceItemContent.AppendLine("-------------");
                traceItemContent.Append(richTextBoxTraceDetails.Text);
                traceItemContent.AppendLine();
                traceItemContent.AppendLine("------------------------------------------------------------------------------");
            }

            // Restores the pane to the first selected item, or to the placeholder text when
            // nothing is selected.
            ShowDetails(listViewTrace.SelectedItems.Count > 0 ? listViewTrace.SelectedItems[0].Tag as TraceItem : null);

            Clipboard.Clear();
            Clipboard.SetText(traceItemContent.ToString());
        }

        private void ListViewTraceColumnClick(object sender, ColumnClickEventArgs e)
        {
            CustomSortTraceListView(e.Column);
        }

        private void ButtonResetClick(object sender, EventArgs e)
        {
            // Numbering starts again at 1, so after a reset the numbers are no longer unique
            // across the session.
            traceNumber = 1;
            listViewTrace.Items.Clear();
            richTextBoxTraceDetails.Text = string.Empty;
        }

        /// <summary>
        /// The enabled state of the copy and time buttons and the details pane both follow the
        /// selection; only the first selected item is shown.
        /// </summary>
        private void ListViewTraceSelectedIndexChanged(object sender, EventArgs e)
        {
            EnableOrDisableTraceItemRelevantItems();

            if (listViewTrace.SelectedItems.Count > 0)
            {
                // The Tag always holds the TraceItem set in Trace.
                ShowDetails(listViewTrace.SelectedItems[0].Tag as TraceItem);
            }

            else
            {
                ShowDetails(null);
            }
        }

        /// <summary>
        /// Loading replaces every filter, the line limit, the sort order and the category list in
        /// the controls. Unlike the Apply button, it also makes the loaded line limit active at
        /// once.
        /// </summary>
        private void ButtonLoadConfigurationClick(object sender, EventArgs e)
        {
            settings.Load();
            ApplySettingsToUserInterface();
        }

        /// <summary>
        /// The controls are copied into the settings first so that Save writes what the window
        /// currently shows.
        /// </summary>
        private void ButtonSaveConfigurationClick(object sender, EventArgs e)
        {
            CaptureSettingsFromUserInterface();
            settings.Save();
        }

        /// <summary>
        /// The filters read the check boxes, radio buttons and category list when each item
        /// arrives, so a change takes effect for the next item without saving.
        /// </summary>
        private void TraceListenerTracing(object sender, TraceItem e)
        {
            if (ShouldTrace(e))
            {
                // A column click leaves the list in a custom order. Before the new entry is placed
                // at the top or bottom, the list is first returned to the number order from the
                // combo box. Without this step the new entry would land inside the column-sorted
                // rows.
                if (customSortOrder != SortOrder.None)
                {
                    SortTraceListView();
                }

                Trace(e);
            }
        }

        /// <summary>
        /// The menu item is enabled only when exactly two rows are selected, the same condition
        /// CalculateTime checks.
        /// </summary>
        private void CalculateTimeToolStripMenuItemClick(object sender, EventArgs e)
        {
            CalculateTime();
        }

        #endregion

        #region Methods

        private void CaptureSynchronizationContext()
        {
            // Outside a UI message loop, Current is null. The plain SynchronizationContext used as
            // a fallback posts work to the thread pool rather than to the UI thread.
            synchronizationContext = SynchronizationContext.Current ?? new SynchronizationContext();
        }

        /// <summary>
        /// Tracing is switched on first if needed, then a listener of type WorkItemTraceListener is
        /// registered under a fixed name with an empty configuration dictionary. Its inner default
        /// listener gets the captured context and this window's handler.
        /// </summary>
        public void InitTraceListener()
        {
            traceManager = parentWorkItem.Services.Get<ITraceManager>();

            // Enable Tracing if Tracing is disabled
            if (!traceManager.TracingEnabled)
            {
                // The flag remembers that tracing was switched on here, so ResetTraceListener can
                // return the manager to its earlier disabled state when the window closes.
                tracingWasDisabled = true;
                traceManager.TracingEnabled = true;
            }

            // Instantiate, attach and configure new TraceListener
            var configurationSettings = new Dictionary<string, object>();

            // The casts below need the returned listener to be a WorkItemTraceListener, the type
            // passed here; any other type throws InvalidCastException.
            traceListener = traceManager.AddNewTraceListener(
                "Torderel.Irw.Application.Diagnostics.TraceListener",
                typeof(WorkItemTraceListener),
                "Torderel.Irw.Application.Diagnostics.TraceListenerFormatter",
                configurationSettings);

            ((WorkItemTraceListener)traceListener).WorkItemTesterDefaultTraceListener.SynchronizationContext = synchronizationContext;
            ((WorkItemTraceListener)traceListener).WorkItemTesterDefaultTraceListener.Tracing += TraceListenerTracing;
        }

        /// <summary>
        /// Undoes InitTraceListener: removes the listener by name, unsubscribes, disposes and
        /// clears it. Tracing is switched off only when this window had switched it on. After this
        /// call traceListener is null, so a second call would fail on the cast; the closed flag in
        /// FormClosed prevents that.
        /// </summary>
        public void ResetTraceListener()
        {
            // The name given here must match the name used in AddNewTraceListener in
            // InitTraceListener.
            traceManager.RemoveTraceListener("Torderel.Irw.Application.Diagnostics.TraceListener");

            ((WorkItemTraceListener)traceListener).WorkItemTesterDefaultTraceListener.Tracing -= TraceListenerTracing;
            // Disposing after the handler is removed means the disposed listener no longer calls
            // back into this window.
            traceListener.Dispose();
            traceListener = null;

            if (tracingWasDisabled)
            {
                traceManager.TracingEnabled = false;
            }
        }

        private void TraceListenerFormFormClosed(object sender, FormClosedEventArgs e)
        {
            if (!closed)
            {
                ResetTraceListener();

                // Safety measure to ensure that window will close in any situation ...
                while (Opacity > 0)
                {
                    // Opacity drops by a step of about 0.05, so from 1.0 the loop runs at most
                    // about 20 times before the window is fully transparent. The closed flag set
                    // below stops this block and ResetTraceListener from running a second time if
                    // FormClosed is raised again.
                    Opacity -= 0.05000000074505806d;
                }

                closed = true;
            }
        }

        /// <summary>
        /// Each call adds one image only if its resource is found, so the indexes hold only when
        /// all six resources exist.
        /// </summary>
        private void InitTraceLevelsImageList()
        {
            // The list is filled in this order: Verbose, Information, Warning, Error, Critical,
            // Unknown, at indexes 0 to 5.
            AddTraceLevelImage("Torderel.Irw.SystemComponents.AppFrame.Diagnostics.Bitmaps.Verbose.bmp");
            AddTraceLevelImage("Torderel.Irw.SystemComponents.AppFrame.Diagnostics.Bitmaps.Information.bmp");
            AddTraceLevelImage("Torderel.Irw.SystemComponents.AppFrame.Diagnostics.Bitmaps.Warning.bmp");
            AddTraceLevelImage("Torderel.Irw.SystemComponents.AppFrame.Diagnostics.Bitmaps.Error.bmp");
            AddTraceLevelImage("Torderel.Irw.SystemComponents.AppFrame.Diagnostics.Bitmaps.Critical.bmp");
            AddTraceLevelImage("Torderel.Irw.SystemComponents.AppFrame.Diagnostics.Bitmaps.Unknown.bmp");
        }

        private void AddTraceLevelImage(string traceLevelBitmap)
        {
            // The image order must match the indexes returned by
            // GetTraceItemImageIndexFromTraceLevel. If a resource is missing it is skipped, and
            // every later index then points to the wrong image or to none.
            traceLevelsImageList.ImageSize = new Size(16, 16);
            // GetManifestResourceStream returns null when no resource has this exact name; that
            // case is checked below.
            var blobStream =
                     Assembly.GetExecutingAssembly().GetManifestResourceStream(traceLevelBitmap);

            if (blobStream != null)
            {
                // The stream's image is copied into a new Bitmap before it is added to the list.
                traceLevelsImageList.Images.Add(new Bitmap(Image.FromStream(blobStream)));
            }
        }

        /// <summary>
        /// Copies every setting into the controls. The level check boxes have no CheckedChanged
        /// handlers, so setting them has no side effects, but the radio buttons and the combo box
        /// raise their handlers.
        /// </summary>
        private void ApplySettingsToUserInterface()
        {
            checkBoxVerbose.Checked = settings.Verbose;
            checkBoxInformation.Checked = settings.Information;
            checkBoxWarning.Checked = settings.Warning;
            checkBoxError.Checked = settings.Error;
            checkBoxCritical.Checked = settings.Critical;
            checkBoxUnknown.Checked = settings.Unknown;

            // Setting these radio buttons raises their CheckedChanged handlers, which clear the
            // other buttons. Because DisableTracing is applied last, it wins over either category
            // choice.
            radioButtonTraceAllCategories.Checked = settings.TraceAllCategories;
            // The "beginning with" choice is not stored on its own: it is restored as the opposite
            // of TraceAllCategories.
            radioButtonTraceCategoriesBeginningWith.Checked = !settings.TraceAllCategories;
            radioDisableTracing.Checked = settings.DisableTracing;
            // This sets the combo text by its display string, so it only matches when the saved
            // value is Ascending or Descending, the two items added in Load.
            comboBoxSortOrder.Text = settings.TraceSortOrder.ToString();
            // The numeric control has Minimum 500 and Maximum 50000, and assigning a Value outside
            // that range throws ArgumentOutOfRangeException.
            numberOfTraceLines = settings.NumberOfTraceLines;
            numericUpDownNumberTraceLines.Value = settings.NumberOfTraceLines;

            // The list is cleared first so that loading twice does not duplicate the categories.
            listViewCategories.Items.Clear();
            foreach (var category in settings.CategoryList)
            {
                // ListViewItem erstellen und der ListView hinzufügen
                var lvi = listViewCategories.Items.Add(category.Category);
                // Checkstatus übernehmen
                lvi.Checked = category.IsChecked;
            }
        }

        /// <summary>
        /// Reverses ApplySettingsToUserInterface. For example, with Disable Tracing checked,
        /// TraceAllCategories is saved as false and DisableTracing as true. On load this checks
        /// "beginning with" and then Disable Tracing, which clears it again.
        /// </summary>
        private void CaptureSettingsFromUserInterface()
        {
            settings.Verbose = checkBoxVerbose.Checked;
            settings.Information = checkBoxInformation.Checked;
            settings.Warning = checkBoxWarning.Checked;
            settings.Error = checkBoxError.Checked;
            settings.Critical = checkBoxCritical.Checked;
            settings.Unknown = checkBoxUnknown.Checked;
            settings.TraceAllCategories = radioButtonTraceAllCategories.Checked;
            settings.DisableTracing = radioDisableTracing.Checked;
            // The up-down value is saved even when Apply was never pressed, so the saved limit can
            // differ from the active one.
            settings.NumberOfTraceLines = (int)numericUpDownNumberTraceLines.Value;
            // Any text other than "Ascending", including an empty selection, is saved as
            // Descending.
            if (comboBoxSortOrder.Text == SortOrder.Ascending.ToString())
            {
                settings.TraceSortOrder = SortOrder.Ascending;
            }
            else
            {
                settings.TraceSortOrder = SortOrder.Descending;
            }

            // The category list is rebuilt from the UI, so categories removed in the UI are also
            // dropped from the settings.
            settings.CategoryList.Clear();

            foreach (ListViewItem lvi in listViewCategories.Items)
            {
                var category = new TraceCategoryItem(lvi.Text, lvi.Checked);
                settings.CategoryList.Add(category);
            }
        }

        /// <summary>
        /// In all-categories mode the category list and its buttons are disabled. Otherwise Remove
        /// is enabled only while a category is selected.
        /// </summary>
        private void EnableOrDisableCategoryItems()
        {
            if (radioButtonTraceAllCategories.Checked)
            {
                buttonAddCategory.Enabled = false;
                buttonRemoveCategory.Enabled = false;
                listViewCategories.Enabled = false;
            }
            else
            {
                buttonAddCategory.Enabled = true;
                listViewCategories.Enabled = true;
                buttonRemoveCategory.Enabled = listViewCategories.SelectedItems.Count > 0;
            }
        }

        /// <summary>
        /// Both copy-selection controls are enabled together, whenever at least one row is
        /// selected.
        /// </summary>
        private void EnableOrDisableTraceItemRelevantItems()
        {
            if (listViewTrace.SelectedItems.Count > 0)
            {
                buttonCopyTraceItemToClipboard.Enabled = true;
                copySelectedItemsToClipboardToolStripMenuItem.Enabled = true;
            }
            else
            {
                buttonCopyTraceItemToClipboard.Enabled = false;
                copySelectedItemsToClipboardToolStripMenuItem.Enabled = false;
            }

            // The time difference needs exactly two rows; one row or three or more disable it.
            calculateTimeToolStripMenuItem.Enabled = listViewTrace.SelectedItems.Count == 2;
        }

        /// <summary>
        /// An item is shown only when tracing is not disabled, its level check box is checked, and
        /// its category passes ShouldTraceTraceCategory. The category test runs only after the
        /// level test passes.
        /// </summary>
        private bool ShouldTrace(TraceItem traceItem)
        {
            bool shouldTrace = false;

            if (!radioDisableTracing.Checked)
            {
                // A level that is not one of these six exact strings is never shown. It does not
                // fall under Unknown.
                if ((traceItem.Level == "Verbose" && checkBoxVerbose.Checked)
                     || (traceItem.Level == "Information" && checkBoxInformation.Checked)
                     || (traceItem.Level == "Warning" && checkBoxWarning.Checked)
                     || (traceItem.Level == "Error" && checkBoxError.Checked)
                     || (traceItem.Level == "Critical" && checkBoxCritical.Checked)
                     || (traceItem.Level == "Unknown" && checkBoxUnknown.Checked))
                {
                    shouldTrace = true;
                }

                //  If Trace should already happen then check 
                // the category also for beginning with
                if (shouldTrace)
                {
                    shouldTrace = ShouldTraceTraceCategory(traceItem);
                }
            }

            return shouldTrace;
        }

        /// <summary>
        /// In all-categories mode every item passes. Otherwise the item passes when its category
        /// starts with at least one checked category text; for example "Data.Sql" passes with
        /// "Data" checked but not with "data".
        /// </summary>
        private bool ShouldTraceTraceCategory(TraceItem traceItem)
        {
            bool shouldTrace = true;

            // Any exception in the check, such as StartsWith called on a null Category, hides the
            // item instead of passing the exception to the listener.
            try
            {
                if (!radioButtonTraceAllCategories.Checked)
                {
                    bool traceIt = false;

                    // Check if traceItem category should be traced
                    foreach (ListViewItem lvi in listViewCategories.CheckedItems)
                    {
                        // The match is an ordinal, case-sensitive prefix match on checked
                        // categories only. An empty category text matches every entry, and if no
                        // category is checked, nothing passes.
                        if (traceItem.Category.StartsWith(lvi.Text, StringComparison.Ordinal))
                        {
                            traceIt = true;
                            break;
                        }
                    }

                    if (!traceIt)
                    {
                        shouldTrace = false;
                    }
                }
            }
            catch
            {
                shouldTrace = false;
            }

            return shouldTrace;
        }

        /// <summary>
        /// The column order here must match the order in which Trace adds sub-items; the Number
        /// column is index 0, which SortTraceListView and CustomSortTraceListView rely on.
        /// </summary>
        private void InitTraceListView()
        {
            listViewTrace.SmallImageList = traceLevelsImageList;
            listViewTrace.LargeImageList = traceLevelsImageList;
            listViewTrace.Columns.Add("Number", 60, HorizontalAlignment.Left);
            listViewTrace.Columns.Add("TimeStamp", 115, HorizontalAlignment.Left);
            listViewTrace.Columns.Add("Level", 70, HorizontalAlignment.Left);
            listViewTrace.Columns.Add("Category", 160, HorizontalAlignment.Left);
            listViewTrace.Columns.Add("Class", 80, HorizontalAlignment.Left);
            listViewTrace.Columns.Add("Method", 100, HorizontalAlignment.Left);
            listViewTrace.Columns.Add("ProcessId", 30, HorizontalAlignment.Left);
            listViewTrace.Columns.Add("ThreadId", 30, HorizontalAlignment.Left);
            listViewTrace.Columns.Add("Message", 1000, HorizontalAlignment.Left);
        }

        /// <summary>
        /// Builds one row from the item and inserts it at the top for Descending or at the bottom
        /// otherwise. Before the insert it drops the oldest row when the list is over the limit, so
        /// the row count stays at most one over numberOfTraceLines.
        /// </summary>
        private void Trace(TraceItem traceItem)
        {
            // The row's number comes from traceNumber before the increment at the end, so the
            // first entry shown is numbered 1.
            var listViewTraceItem = new ListViewItem(traceNumber.ToString());

            listViewTraceItem.SubItems.Add(traceItem.TimeStamp);
            listViewTraceItem.SubItems.Add(traceItem.Level);
            listViewTraceItem.SubItems.Add(traceItem.Category);
            listViewTraceItem.SubItems.Add(traceItem.ClassName);
            listViewTraceItem.SubItems.Add(traceItem.MethodName);
            listViewTraceItem.SubItems.Add(traceItem.ProcessId);
            listViewTraceItem.SubItems.Add(traceItem.ThreadId);

            // Only the list column is cut to 250 characters. The details pane and Tag still hold
            // the full message.
            if (traceItem.Message.Length > MessageLength)
            {
                listViewTraceItem.SubItems.Add(traceItem.Message.Substring(0, MessageLength));
            }
            else
            {
                listViewTraceItem.SubItems.Add(traceItem.Message);
            }

            listViewTraceItem.BackColor = GetTraceItemColorFromLevel(traceItem.Level);
            listViewTraceItem.ImageIndex = GetTraceItemImageIndexFromTraceLevel(traceItem.Level);
            // The Tag keeps the full TraceItem, which ShowDetails and CalculateTime read back.
            listViewTraceItem.Tag = traceItem;

            // The item is added after the limit check, so the list can hold one more than
            // numberOfTraceLines. With a limit of 500, the 502nd entry first removes one item from
            // 501 and then is inserted, leaving 501.
            if (listViewTrace.Items.Count > numberOfTraceLines)
            {
                // In descending order the newest entry is at the top, so the oldest is the last
                // item. In ascending order the oldest is at index 0. Either way the entry that
                // gets removed is the oldest one.
                if (comboBoxSortOrder.Text == SortOrder.Descending.ToString())
                {
                    listViewTrace.Items.RemoveAt(listViewTrace.Items.Count - 1);
                }
                else
                {
                    listViewTrace.Items.RemoveAt(0);
                }
            }

            // The combo text chosen here must match the position used for removal above, so that
            // the newest row and the oldest row are at opposite ends.
            if (comboBoxSortOrder.Text == SortOrder.Descending.ToString())
            {
                listViewTrace.Items.Insert(0, listViewTraceItem);
            }
            else
            {
                listViewTrace.Items.Insert(listViewTrace.Items.Count, listViewTraceItem);
            }

            // Scrolls the new row into view, which keeps the newest entry visible in either order.
            listViewTraceItem.EnsureVisible();

            traceNumber++;
        }

        /// <summary>
        /// Levels not listed keep the White default.
        /// </summary>
        private static Color GetTraceItemColorFromLevel(string traceLevel)
        {
            // Verbose, Information and Unknown are listed but give the same White as the default;
            // Warning, Error and Critical get yellow, orange and red rows.
            var backColor = Color.White;

            switch (traceLevel)
            {
                case "Verbose":
                case "Information":
                case "Unknown":
                    backColor = Color.White;
                    break;
                case "Warning":
                    backColor = Color.Yellow;
                    break;
                case "Error":
                    backColor = Color.Orange;
                    break;
                case "Critical":
                    backColor = Color.Red;
                    break;
            }

            return backColor;
        }

        /// <summary>
        /// The indexes match the order in InitTraceLevelsImageList. Any level string that is not
        /// one of the first five gets index 5, the Unknown icon.
        /// </summary>
        private static short GetTraceItemImageIndexFromTraceLevel(string traceLevel)
        {
            switch (traceLevel)
            {
                case "Verbose":
                    return 0;
                case "Information":
                    return 1;
                case "Warning":
                    return 2;
                case "Error":
                    return 3;
                case "Critical":
                    return 4;
                default:
                    return 5;
            }
        }

        /// <summary>
        /// The details show the full message together with ProcessName and ThreadName, which have
        /// no list column.
        /// </summary>
        private void ShowDetails(TraceItem traceItem)
        {
            if (traceItem == null)
            {
                richTextBoxTraceDetails.Text = @"Please select a trace item to show details.";
            }
            else
            {
                var item = new StringBuilder();

            item.AppendFormat(CultureInfo.InvariantCulture, "Message: {0}", traceItem.Message);
            item.AppendLine();
            item.AppendLine("------------------------------------------------------------------------------");
            item.AppendFormat(CultureInfo.InvariantCulture, "TimeStamp: {0}", traceItem.TimeStamp);
            item.AppendLine();
            item.AppendFormat(CultureInfo.InvariantCulture, "Level: {0}", traceItem.Level);
            item.AppendLine();
            item.AppendFormat(CultureInfo.InvariantCulture, "Category: {0}", traceItem.Category);
            item.AppendLine();
            item.AppendFormat(CultureInfo.InvariantCulture, "Class: {0}", traceItem.ClassName);
            item.AppendLine();
            item.AppendFormat(CultureInfo.InvariantCulture, "Method: {0}", traceItem.MethodName);
            item.AppendLine();
            item.AppendFormat(CultureInfo.InvariantCulture, "ProcessId: {0}", traceItem.ProcessId);
            item.AppendLine();
            item.AppendFormat(CultureInfo.InvariantCulture, "ProcessName: {0}", traceItem.ProcessName);
            item.AppendLine();
            item.AppendFormat(CultureInfo.InvariantCulture, "ThreadId: {0}", traceItem.ThreadId);
            item.AppendLine();
            item.AppendFormat(CultureInfo.InvariantCulture, "ThreadName: {0}", traceItem.ThreadName);
            item.AppendLine();

            richTextBoxTraceDetails.Text = item.ToString();
            }
        }

        /// <summary>
        /// Method for sorting the traced items in the sort order selected in the combo box
        /// </summary>
        private void SortTraceListView()
        {
            // Clearing customSortOrder means the next column click starts again with Ascending.
            customSortOrder = SortOrder.None;

            // Any combo text other than "Ascending", including an empty one, sorts descending.
            var sortOrder = SortOrder.Descending;
            if (comboBoxSortOrder.Text == SortOrder.Ascending.ToString())
            {
                sortOrder = SortOrder.Ascending;
            }

            // A comparer that is not given a column sorts on the first column, and CompareNumeric
            // sorts the numbers as numbers, so "10" comes after "9".
            var itComparer = new ListViewItemComparer(sortOrder) { CompareNumeric = true };

            listViewTrace.ListViewItemSorter = itComparer;

            listViewTrace.Sort();

            // The sorter is removed again so that later Insert calls in Trace do not re-sort the
            // list on every new entry.
            listViewTrace.ListViewItemSorter = null;

            // Scrolls to the newest entry after sorting, which is the last row in ascending order
            // and the first row in descending order.
            if (sortOrder == SortOrder.Ascending)
            {
                if (listViewTrace.Items.Count > 0)
                {
                    listViewTrace.Items[listViewTrace.Items.Count - 1].EnsureVisible();
                }
            }
            else
            {
                if (listViewTrace.Items.Count > 0)
                {
                    listViewTrace.Items[0].EnsureVisible();
                }
            }
        }

        /// <summary>
        /// For example, a first column click sorts Ascending, the next click on any column sorts
        /// Descending, and the one after that sorts Ascending again. After SortTraceListView clears
        /// customSortOrder, the next click starts with Ascending.
        /// </summary>
        private void CustomSortTraceListView(int columnIndex)
        {
            // Each click on any column toggles between ascending and descending, based on the last
            // custom sort. It does not track the order per column.
            SortOrder sortOrder = SortOrder.Ascending;

            if (customSortOrder == SortOrder.Ascending)
            {
                sortOrder = SortOrder.Descending;
            }

            // The column index from the click picks which sub-item is compared.
            var itComparer = new ListViewItemComparer(columnIndex, sortOrder);

            // Only the Number column compares as numbers. All other columns, including TimeStamp,
            // compare as text.
            if (columnIndex == 0)
            {
                itComparer.CompareNumeric = true;
            }

            listViewTrace.ListViewItemSorter = itComparer;

            listViewTrace.Sort();

            listViewTrace.ListViewItemSorter = null;

            // A value other than None makes TraceListenerTracing restore number order before it
            // inserts the next entry.
            customSortOrder = sortOrder;
        }

        /// <summary>
        /// The header reflects the controls at copy time, not the saved settings. The line count is
        /// the active limit, which can differ from the up-down value when Apply was not pressed.
        /// </summary>
        private string CreateClipboardHeader()
        {
            var clipLine = new StringBuilder();
            clipLine.AppendLine("WorkItemTester - TraceListener Output");
            clipLine.AppendLine("------------------------------------------------------------------------------");
            clipLine.AppendFormat(CultureInfo.InvariantCulture, "Verbose     = {0}", checkBoxVerbose.Checked);
            clipLine.AppendLine();
            clipLine.AppendFormat(CultureInfo.InvariantCulture, "Information = {0}", checkBoxInformation.Checked);
            clipLine.AppendLine();
            clipLine.AppendFormat(CultureInfo.InvariantCulture, "Warning     = {0}", checkBoxWarning.Checked);
            clipLine.AppendLine();
            clipLine.AppendFormat(CultureInfo.InvariantCulture, "Error       = {0}", checkBoxError.Checked);
            clipLine.AppendLine();
            clipLine.AppendFormat(CultureInfo.InvariantCulture, "Critical    = {0}", checkBoxCritical.Checked);
            clipLine.AppendLine();
            clipLine.AppendFormat(CultureInfo.InvariantCulture, "Unknown     = {0}", checkBoxUnknown.Checked);
            clipLine.AppendLine();
            clipLine.AppendLine();
            clipLine.AppendLine("Trace-Categories:");
            foreach (ListViewItem lvi in listViewCategories.Items)
            {
                clipLine.AppendFormat(CultureInfo.InvariantCulture, "{0} - Checked: {1}", lvi.Text, lvi.Checked);
                clipLine.AppendLine();
            }

            clipLine.AppendLine();
            clipLine.AppendFormat(CultureInfo.InvariantCulture, "Number of TraceLines: {0}", numberOfTraceLines);
            clipLine.AppendLine();
            clipLine.AppendFormat(CultureInfo.InvariantCulture, "SortOrder: {0}", comboBoxSortOrder.Text);
            clipLine.AppendLine();
            clipLine.AppendLine("------------------------------------------------------------------------------");

            return clipLine.ToString();
        }

        /// <summary>
        /// Shows the absolute time between the two selected entries. SelectedItems lists them by
        /// their position in the list, not by the order in which they were clicked.
        /// </summary>
        private void CalculateTime()
        {
            if (listViewTrace.SelectedItems.Count == 2)
            {
                // The Tag is cast directly, so a row without a TraceItem Tag would throw here;
                // rows added by Trace always carry one.
                var startTime = ((TraceItem)listViewTrace.SelectedItems[0].Tag).TimeStamp;
                var endTime = ((TraceItem)listViewTrace.SelectedItems[1].Tag).TimeStamp;

                // Convert.ToDateTime parses the timestamp text using the current culture. A
                // timestamp it cannot parse throws a FormatException here.
                var dtStartTime = Convert.ToDateTime(startTime);
                var dtEndTime = Convert.ToDateTime(endTime);

                // The two selected items can be in either order, so the later time minus the
                // earlier time always gives a span that is not negative. For example, 10:00:05.200
                // and 10:00:03.000 give 2 Seconds, 200 Milliseconds.
                TimeSpan calcSpan = DateTime.Compare(dtStartTime, dtEndTime) > 0 ? dtStartTime.Subtract(dtEndTime) : dtEndTime.Subtract(dtStartTime);

                var difference = new StringBuilder();

                // Only the Hours, Minutes, Seconds and Milliseconds components are shown, so whole
                // days in the span are not included. For example, a span of 1 day and 2 hours
                // shows as "2 Hours".
                if (calcSpan.Hours > 0)
                {
                    difference.Append(calcSpan.Hours.ToString());
                    difference.Append(" Hour");
                    if (calcSpan.Hours > 1)
                    {
                        difference.Append("s");
                    }

                    difference.Append(", ");
                }

                if (calcSpan.Minutes > 0)
                {
                    difference.Append(calcSpan.Minutes.ToString());
                    difference.Append(" Minute");
                    if (calcSpan.Minutes > 1)
                    {
                        difference.Append("s");
                    }

                    difference.Append(", ");
                }

                if (calcSpan.Seconds > 0)
                {
                    difference.Append(calcSpan.Seconds.ToString());
                    difference.Append(" Second");
                    if (calcSpan.Seconds > 1)
                    {
                        difference.Append("s");
                    }

                    // The separator before milliseconds is added only when milliseconds follow, so
                    // the text never ends with ", ". Hours and minutes always add a trailing ", ",
                    // so a span of exactly 1 minute shows as "1 Minute, ".
                    if (calcSpan.Milliseconds > 0)
                    {
                        difference.Append(", ");
                    }
                }

                // For example, a span of 1 hour and 5 milliseconds builds "1 Hour, " and then "5
                // Milliseconds", giving "1 Hour, 5 Milliseconds". A span of exactly 3 seconds
                // gives "3 Seconds".
                if (calcSpan.Milliseconds > 0)
                {
                    difference.Append(calcSpan.Milliseconds.ToString());
                    difference.Append(" Millisecond");
                    if (calcSpan.Milliseconds > 1)
                    {
                        difference.Append("s");
                    }
                }

                // An empty text means every component was zero, which is the case for identical
                // timestamps.
                if (difference.Length == 0)
                {
                    difference.Append("In the range of milliseconds!");
                }

                // The message box is owned by this form, so it stays in front of the trace window.
                MessageBox.Show(this, difference.ToString(), @"Elapsed Time", MessageBoxButtons.OK, MessageBoxIcon.Information);
            }
        }

        #endregion

        #region Windows Form Designer generated code

        /// <summary>
        /// The designer container; the context menu strip is created with it, so it is disposed
        /// through it.
        /// </summary>
        private IContainer components;
        private SplitContainer splitContainer1;
        private SplitContainer splitContainer2;
        private SplitContainer splitContainer3;
        private SplitContainer splitContainer4;
        private SplitContainer splitContainer5;
        private SplitContainer splitContainer6;
        private PictureBox pictureBox1;
        private GroupBox groupBox1;
        private PictureBox pictureBoxVerbose;
        private CheckBox checkBoxUnknown;
        private CheckBox checkBoxError;
        private CheckBox checkBoxCritical;
        private CheckBox checkBoxWarning;
        private CheckBox checkBoxInformation;
        private CheckBox checkBoxVerbose;
        private PictureBox pictureBoxUnknown;
        private PictureBox pictureBoxError;
        private PictureBox pictureBoxCritical;
        private PictureBox pictureBoxWarning;
        private PictureBox pictureBoxInformation;
        private RadioButton radioButtonTraceAllCategories;
        private Button buttonAddCategory;
        private RadioButton radioButtonTraceCategoriesBeginningWith;
        /// <summary>
        /// Check boxes turn a category prefix on or off; only checked items are used as filters.
        /// </summary>
        private ListView listViewCategories;
        /// <summary>
        /// Each row's Tag holds its TraceItem, and its sub-items follow the column order from
        /// InitTraceListView.
        /// </summary>
        private ListView listViewTrace;
        private RichTextBox richTextBoxTraceDetails;
        private Button buttonReset;
        private Button buttonCopyTraceItemToClipboard;
        private Button buttonCopyTraceToClipboard;
        private Button buttonClose;
        private Button buttonSaveConfiguration;
        private Button buttonLoadConfiguration;
        private Button buttonRemoveCategory;
        private Button buttonApplyNumberOfTracingLines;
        /// <summary>
        /// Range 500 to 50000 in steps of 100, with 5000 as the designer value before the settings
        /// are applied.
        /// </summary>
        private NumericUpDown numericUpDownNumberTraceLines;
        private GroupBox groupBox2;
        private Label label1;
        private Label label2;
        /// <summary>
        /// DropDownList style means the Text can only be one of the items, so any other assigned
        /// text leaves nothing selected.
        /// </summary>
        private ComboBox comboBoxSortOrder;
        private RadioButton radioDisableTracing;
        /// <summary>
        /// Attached to the trace list. Its copy items reuse the same click handlers as the two copy
        /// buttons.
        /// </summary>
        private ContextMenuStrip contextMenuStripTraceView;
        private ToolStripMenuItem calculateTimeToolStripMenuItem;
        private ToolStripMenuItem copyAllToClipboardToolStripMenuItem;
        private ToolStripMenuItem copySelectedItemsToClipboardToolStripMenuItem;

        /// <summary>
        /// Only the designer container is disposed here; the child controls are disposed by
        /// base.Dispose.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Builds nested split containers: the level check boxes and category controls on top, then
        /// the trace list, the details pane and a fixed bottom row of buttons. It also wires the
        /// Load and FormClosed handlers that attach and detach the listener, and sets the
        /// line-limit range of 500 to 50000 in steps of 100 with a starting value of 5000.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(TraceListenerForm));
            this.splitContainer1 = new System.Windows.Forms.SplitContainer();
            this.splitContainer2 = new System.Windows.Forms.SplitContainer();
            this.splitContainer3 = new System.Windows.Forms.SplitContainer();
            this.splitContainer4 = new System.Windows.Forms.SplitContainer();
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.pictureBoxUnknown = new System.Windows.Forms.PictureBox();
            this.pictureBoxError = new System.Windows.Forms.PictureBox();
            this.pictureBoxWarning = new System.Windows.Forms.PictureBox();
            this.pictureBoxCritical = new System.Windows.Forms.PictureBox();
            this.pictureBoxInformation = new System.Windows.Forms.PictureBox();
            this.pictureBoxVerbose = new System.Windows.Forms.PictureBox();
            this.checkBoxUnknown = new System.Windows.Forms.CheckBox();
            this.checkBoxError = new System.Windows.Forms.CheckBox();
            this.checkBoxCritical = new System.Windows.Forms.CheckBox();
            this.checkBoxWarning = new System.Windows.Forms.CheckBox();
            this.checkBoxInformation = new System.Windows.Forms.CheckBox();
            this.checkBoxVerbose = new System.Windows.Forms.CheckBox();
            this.pictureBox1 = new System.Windows.Forms.PictureBox();
            this.splitContainer5 = new System.Windows.Forms.SplitContainer();
            this.splitContainer6 = new System.Windows.Forms.SplitContainer();
            this.radioDisableTracing = new System.Windows.Forms.RadioButton();
            this.buttonRemoveCategory = new System.Windows.Forms.Button();
            this.buttonAddCategory = new System.Windows.Forms.Button();
            this.radioButtonTraceCategoriesBeginningWith = new System.Windows.Forms.RadioButton();
            this.radioButtonTraceAllCategories = new System.Windows.Forms.RadioButton();
            this.listViewCategories = new System.Windows.Forms.ListView();
            this.groupBox2 = new System.Windows.Forms.GroupBox();
            this.comboBoxSortOrder = new System.Windows.Forms.ComboBox();
            this.label2 = new System.Windows.Forms.Label();
            this.label1 = new System.Windows.Forms.Label();
            this.buttonApplyNumberOfTracingLines = new System.Windows.Forms.Button();
            this.numericUpDownNumberTraceLines = new System.Windows.Forms.NumericUpDown();
            this.listViewTrace = new System.Windows.Forms.ListView();
            this.contextMenuStripTraceView = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.calculateTimeToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.copyAllToClipboardToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.copySelectedItemsToClipboardToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.richTextBoxTraceDetails = new System.Windows.Forms.RichTextBox();
            this.buttonSaveConfiguration = new System.Windows.Forms.Button();
            this.buttonLoadConfiguration = new System.Windows.Forms.Button();
            this.buttonReset = new System.Windows.Forms.Button();
            this.buttonCopyTraceItemToClipboard = new System.Windows.Forms.Button();
            this.buttonCopyTraceToClipboard = new System.Windows.Forms.Button();
            this.buttonClose = new System.Windows.Forms.Button();
            this.splitContainer1.Panel1.SuspendLayout();
            this.splitContainer1.Panel2.SuspendLayout();
            this.splitContainer1.SuspendLayout();
            this.splitContainer2.Panel1.SuspendLayout();
            this.splitContainer2.Panel2.SuspendLayout();
            this.splitContainer2.SuspendLayout();
            this.splitContainer3.Panel1.SuspendLayout();
            this.splitContainer3.Panel2.SuspendLayout();
            this.splitContainer3.SuspendLayout();
            this.splitContainer4.Panel1.SuspendLayout();
            this.splitContainer4.Panel2.SuspendLayout();
            this.splitContainer4.SuspendLayout();
            this.groupBox1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxUnknown)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxError)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxWarning)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxCritical)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxInformation)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxVerbose)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).BeginInit();
            this.splitContainer5.Panel1.SuspendLayout();
            this.splitContainer5.Panel2.SuspendLayout();
            this.splitContainer5.SuspendLayout();
            this.splitContainer6.Panel1.SuspendLayout();
            this.splitContainer6.Panel2.SuspendLayout();
            this.splitContainer6.SuspendLayout();
            this.groupBox2.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.numericUpDownNumberTraceLines)).BeginInit();
            this.contextMenuStripTraceView.SuspendLayout();
            this.SuspendLayout();
            // 
            // splitContainer1
            // 
            this.splitContainer1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.splitContainer1.FixedPanel = System.Windows.Forms.FixedPanel.Panel2;
            this.splitContainer1.IsSplitterFixed = true;
            this.splitContainer1.Location = new System.Drawing.Point(0, 0);
            this.splitContainer1.Name = "splitContainer1";
            this.splitContainer1.Orientation = System.Windows.Forms.Orientation.Horizontal;
            this.splitContainer1.Panel1.Controls.Add(this.splitContainer2);
            this.splitContainer1.Panel2.Controls.Add(this.buttonSaveConfiguration);
            this.splitContainer1.Panel2.Controls.Add(this.buttonLoadConfiguration);
            this.splitContainer1.Panel2.Controls.Add(this.buttonReset);
            this.splitContainer1.Panel2.Controls.Add(this.buttonCopyTraceItemToClipboard);
            this.splitContainer1.Panel2.Controls.Add(this.buttonCopyTraceToClipboard);
            this.splitContainer1.Panel2.Controls.Add(this.buttonClose);
            this.splitContainer1.Size = new System.Drawing.Size(838, 537);
            this.splitContainer1.SplitterDistance = 493;
            this.splitContainer1.TabIndex = 0;
            // 
            // splitContainer2
            // 
            this.splitContainer2.Dock = System.Windows.Forms.DockStyle.Fill;
            this.splitContainer2.FixedPanel = System.Windows.Forms.FixedPanel.Panel2;
            this.splitContainer2.Location = new System.Drawing.Point(0, 0);
            this.splitContainer2.Name = "splitContainer2";
            this.splitContainer2.Orientation = System.Windows.Forms.Orientation.Horizontal;
            this.splitContainer2.Panel1.Controls.Add(this.splitContainer3);
            this.splitContainer2.Panel2.Controls.Add(this.richTextBoxTraceDetails);
            this.splitContainer2.Size = new System.Drawing.Size(838, 493);
            this.splitContainer2.SplitterDistance = 405;
            this.splitContainer2.TabIndex = 0;
            // 
            // splitContainer3
            // 
            this.splitContainer3.Dock = System.Windows.Forms.DockStyle.Fill;
            this.splitContainer3.FixedPanel = System.Windows.Forms.FixedPanel.Panel1;
            this.splitContainer3.IsSplitterFixed = true;
            this.splitContainer3.Location = new System.Drawing.Point(0, 0);
            this.splitContainer3.Name = "splitContainer3";
            this.splitContainer3.Orientation = System.Windows.Forms.Orientation.Horizontal;
            this.splitContainer3.Panel1.Controls.Add(this.splitContainer4);
            this.splitContainer3.Panel2.Controls.Add(this.listViewTrace);
            this.splitContainer3.Size = new System.Drawing.Size(838, 405);
            this.splitContainer3.SplitterDistance = 166;
            this.splitContainer3.TabIndex = 0;
            // 
            // splitContainer4
            // 
            this.splitContainer4.Dock = System.Windows.Forms.DockStyle.Fill;
            this.splitContainer4.IsSplitterFixed = true;
            this.splitContainer4.Location = new System.Drawing.Point(0, 0);
            this.splitContainer4.Name = "splitContainer4";
            this.splitContainer4.Panel1.Controls.Add(this.groupBox1);
            this.splitContainer4.Panel1.Controls.Add(this.pictureBox1);
            this.splitContainer4.Panel2.Controls.Add(this.splitContainer5);
            this.splitContainer4.Size = new System.Drawing.Size(838, 166);
            this.splitContainer4.SplitterDistance = 277;
            this.splitContainer4.TabIndex = 0;
            // 
            // groupBox1
            // 
            this.groupBox1.Controls.Add(this.pictureBoxUnknown);
            this.groupBox1.Controls.Add(this.pictureBoxError);
            this.groupBox1.Controls.Add(this.pictureBoxWarning);
            this.groupBox1.Controls.Add(this.pictureBoxCritical);
            this.groupBox1.Controls.Add(this.pictureBoxInformation);
            this.groupBox1.Controls.Add(this.pictureBoxVerbose);
            this.groupBox1.Controls.Add(this.checkBoxUnknown);
            this.groupBox1.Controls.Add(this.checkBoxError);
            this.groupBox1.Controls.Add(this.checkBoxCritical);
            this.groupBox1.Controls.Add(this.checkBoxWarning);
            this.groupBox1.Controls.Add(this.checkBoxInformation);
            this.groupBox1.Controls.Add(this.checkBoxVerbose);
            this.groupBox1.Location = new System.Drawing.Point(131, 3);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Size = new System.Drawing.Size(139, 158);
            this.groupBox1.TabIndex = 1;
            this.groupBox1.TabStop = false;
            this.groupBox1.Text = "Listen to TraceLevel:";
            // 
            // pictureBoxUnknown
            // 
            this.pictureBoxUnknown.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("pictureBoxUnknown.BackgroundImage")));
            this.pictureBoxUnknown.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.pictureBoxUnknown.Location = new System.Drawing.Point(6, 135);
            this.pictureBoxUnknown.Name = "pictureBoxUnknown";
            this.pictureBoxUnknown.Size = new System.Drawing.Size(20, 17);
            this.pictureBoxUnknown.TabIndex = 11;
            this.pictureBoxUnknown.TabStop = false;
            // 
            // pictureBoxError
            // 
            this.pictureBoxError.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("pictureBoxError.BackgroundImage")));
            this.pictureBoxError.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.pictureBoxError.Location = new System.Drawing.Point(6, 89);
            this.pictureBoxError.Name = "pictureBoxError";
            this.pictureBoxError.Size = new System.Drawing.Size(20, 17);
            this.pictureBoxError.TabIndex = 10;
            this.pictureBoxError.TabStop = false;
            // 
            // pictureBoxWarning
            // 
            this.pictureBoxWarning.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("pictureBoxWarning.BackgroundImage")));
            this.pictureBoxWarning.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.pictureBoxWarning.Location = new System.Drawing.Point(6, 66);
            this.pictureBoxWarning.Name = "pictureBoxWarning";
            this.pictureBoxWarning.Size = new System.Drawing.Size(20, 17);
            this.pictureBoxWarning.TabIndex = 8;
            this.pictureBoxWarning.TabStop = false;
            // 
            // pictureBoxCritical
            // 
            this.pictureBoxCritical.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("pictureBoxCritical.BackgroundImage")));
            this.pictureBoxCritical.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.pictureBoxCritical.Location = new System.Drawing.Point(6, 112);
            this.pictureBoxCritical.Name = "pictureBoxCritical";
            this.pictureBoxCritical.Size = new System.Drawing.Size(20, 17);
            this.pictureBoxCritical.TabIndex = 9;
            this.pictureBoxCritical.TabStop = false;
            // 
            // pictureBoxInformation
            // 
            this.pictureBoxInformation.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("pictureBoxInformation.BackgroundImage")));
            this.pictureBoxInformation.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.pictureBoxInformation.Location = new System.Drawing.Point(6, 43);
            this.pictureBoxInformation.Name = "pictureBoxInformation";
            this.pictureBoxInformation.Size = new System.Drawing.Size(20, 17);
            this.pictureBoxInformation.TabIndex = 7;
            this.pictureBoxInformation.TabStop = false;
            // 
            // pictureBoxVerbose
            // 
            this.pictureBoxVerbose.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("pictureBoxVerbose.BackgroundImage")));
            this.pictureBoxVerbose.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.pictureBoxVerbose.Location = new System.Drawing.Point(6, 20);
            this.pictureBoxVerbose.Name = "pictureBoxVerbose";
            this.pictureBoxVerbose.Size = new System.Drawing.Size(20, 17);
            this.pictureBoxVerbose.TabIndex = 6;
            this.pictureBoxVerbose.TabStop = false;
            // 
            // checkBoxUnknown
            // 
            this.checkBoxUnknown.AutoSize = true;
            this.checkBoxUnknown.Location = new System.Drawing.Point(44, 135);
            this.checkBoxUnknown.Name = "checkBoxUnknown";
            this.checkBoxUnknown.Size = new System.Drawing.Size(72, 17);
            this.checkBoxUnknown.TabIndex = 5;
            this.checkBoxUnknown.Text = "Unknown";
            this.checkBoxUnknown.UseVisualStyleBackColor = true;
            // 
            // checkBoxError
            // 
            this.checkBoxError.AutoSize = true;
            this.checkBoxError.Location = new System.Drawing.Point(44, 89);
            this.checkBoxError.Name = "checkBoxError";
            this.checkBoxError.Size = new System.Drawing.Size(48, 17);
            this.checkBoxError.TabIndex = 4;
            this.checkBoxError.Text = "Error";
            this.checkBoxError.UseVisualStyleBackColor = true;
            // 
            // checkBoxCritical
            // 
            this.checkBoxCritical.AutoSize = true;
            this.checkBoxCritical.Location = new System.Drawing.Point(44, 112);
            this.checkBoxCritical.Name = "checkBoxCritical";
            this.checkBoxCritical.Size = new System.Drawing.Size(57, 17);
            this.checkBoxCritical.TabIndex = 3;
            this.checkBoxCritical.Text = "Critical";
            this.checkBoxCritical.UseVisualStyleBackColor = true;
            // 
            // checkBoxWarning
            // 
            this.checkBoxWarning.AutoSize = true;
            this.checkBoxWarning.Location = new System.Drawing.Point(44, 66);
            this.checkBoxWarning.Name = "checkBoxWarning";
            this.checkBoxWarning.Size = new System.Drawing.Size(66, 17);
            this.checkBoxWarning.TabIndex = 2;
            this.checkBoxWarning.Text = "Warning";
            this.checkBoxWarning.UseVisualStyleBackColor = true;
            // 
            // checkBoxInformation
            // 
            this.checkBoxInformation.AutoSize = true;
            this.checkBoxInformation.Location = new System.Drawing.Point(44, 43);
            this.checkBoxInformation.Name = "checkBoxInformation";
            this.checkBoxInformation.Size = new System.Drawing.Size(78, 17);
            this.checkBoxInformation.TabIndex = 1;
            this.checkBoxInformation.Text = "Information";
            this.checkBoxInformation.UseVisualStyleBackColor = true;
            // 
            // checkBoxVerbose
            // 
            this.checkBoxVerbose.AutoSize = true;
            this.checkBoxVerbose.Location = new System.Drawing.Point(44, 20);
            this.checkBoxVerbose.Name = "checkBoxVerbose";
            this.checkBoxVerbose.Size = new System.Drawing.Size(65, 17);
            this.checkBoxVerbose.TabIndex = 0;
            this.checkBoxVerbose.Text = "Verbose";
            this.checkBoxVerbose.UseVisualStyleBackColor = true;
            // 
            // pictureBox1
            // 
            this.pictureBox1.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("pictureBox1.BackgroundImage")));
            this.pictureBox1.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.pictureBox1.Dock = System.Windows.Forms.DockStyle.Left;
            this.pictureBox1.Location = new System.Drawing.Point(0, 0);
            this.pictureBox1.Name = "pictureBox1";
            this.pictureBox1.Size = new System.Drawing.Size(125, 166);
            this.pictureBox1.TabIndex = 0;
            this.pictureBox1.TabStop = false;
            // 
            // splitContainer5
            // 
            this.splitContainer5.Dock = System.Windows.Forms.DockStyle.Fill;
            this.splitContainer5.IsSplitterFixed = true;
            this.splitContainer5.Location = new System.Drawing.Point(0, 0);
            this.splitContainer5.Name = "splitContainer5";
            this.splitContainer5.Panel1.Controls.Add(this.splitContainer6);
            this.splitContainer5.Panel2.Controls.Add(this.groupBox2);
            this.splitContainer5.Size = new System.Drawing.Size(557, 166);
            this.splitContainer5.SplitterDistance = 310;
            this.splitContainer5.TabIndex = 0;
            // 
            // splitContainer6
            // 
            this.splitContainer6.Dock = System.Windows.Forms.DockStyle.Fill;
            this.splitContainer6.Location = new System.Drawing.Point(0, 0);
            this.splitContainer6.Name = "splitContainer6";
            this.splitContainer6.Orientation = System.Windows.Forms.Orientation.Horizontal;
            this.splitContainer6.Panel1.Controls.Add(this.radioDisableTracing);
            this.splitContainer6.Panel1.Controls.Add(this.buttonRemoveCategory);
            this.splitContainer6.Panel1.Controls.Add(this.buttonAddCategory);
            this.splitContainer6.Panel1.Controls.Add(this.radioButtonTraceCategoriesBeginningWith);
            this.splitContainer6.Panel1.Controls.Add(this.radioButtonTraceAllCategories);
            this.splitContainer6.Panel2.Controls.Add(this.listViewCategories);
            this.splitContainer6.Size = new System.Drawing.Size(310, 166);
            this.splitContainer6.SplitterDistance = 87;
            this.splitContainer6.TabIndex = 0;
            // 
            // radioDisableTracing
            // 
            this.radioDisableTracing.Anchor = System.Windows.Forms.AnchorStyles.Top;
            this.radioDisableTracing.AutoSize = true;
            this.radioDisableTracing.Location = new System.Drawing.Point(3, 36);
            this.radioDisableTracing.Name = "radioDisableTracing";
            this.radioDisableTracing.Size = new System.Drawing.Size(99, 17);
            this.radioDisableTracing.TabIndex = 7;
            this.radioDisableTracing.TabStop = true;
            this.radioDisableTracing.Text = "Disable Tracing";
            this.radioDisableTracing.UseVisualStyleBackColor = true;
            this.radioDisableTracing.CheckedChanged += new System.EventHandler(this.RadioDisableTracingCheckedChanged);
            // 
            // buttonRemoveCategory
            // 
            this.buttonRemoveCategory.Anchor = System.Windows.Forms.AnchorStyles.Top;
            this.buttonRemoveCategory.BackColor = System.Drawing.SystemColors.Control;
            this.buttonRemoveCategory.Location = new System.Drawing.Point(195, 53);
            this.buttonRemoveCategory.Name = "buttonRemoveCategory";
            this.buttonRemoveCategory.Size = new System.Drawing.Size(103, 23);
            this.buttonRemoveCategory.TabIndex = 3;
            this.buttonRemoveCategory.Text = "RemoveCategory";
            this.buttonRemoveCategory.UseVisualStyleBackColor = false;
            this.buttonRemoveCategory.Click += new System.EventHandler(this.ButtonRemoveCategoryClick);
            // 
            // buttonAddCategory
            // 
            this.buttonAddCategory.Anchor = System.Windows.Forms.AnchorStyles.Top;
            this.buttonAddCategory.BackColor = System.Drawing.SystemColors.Control;
            this.buttonAddCategory.Location = new System.Drawing.Point(195, 23);
            this.buttonAddCategory.Name = "buttonAddCategory";
            this.buttonAddCategory.Size = new System.Drawing.Size(103, 23);
            this.buttonAddCategory.TabIndex = 2;
            this.buttonAddCategory.Text = "AddCategory";
            this.buttonAddCategory.UseVisualStyleBackColor = false;
            this.buttonAddCategory.Click += new System.EventHandler(this.ButtonAddCategoryClick);
            // 
            // radioButtonTraceCategoriesBeginningWith
            // 
            this.radioButtonTraceCategoriesBeginningWith.Anchor = System.Windows.Forms.AnchorStyles.Top;
            this.radioButtonTraceCategoriesBeginningWith.AutoSize = true;
            this.radioButtonTraceCategoriesBeginningWith.Location = new System.Drawing.Point(3, 63);
            this.radioButtonTraceCategoriesBeginningWith.Name = "radioButtonTraceCategoriesBeginningWith";
            this.radioButtonTraceCategoriesBeginningWith.Size = new System.Drawing.Size(180, 17);
            this.radioButtonTraceCategoriesBeginningWith.TabIndex = 8;
            this.radioButtonTraceCategoriesBeginningWith.TabStop = true;
            this.radioButtonTraceCategoriesBeginningWith.Text = "Trace Categories beginning with:";
            this.radioButtonTraceCategoriesBeginningWith.UseVisualStyleBackColor = true;
            this.radioButtonTraceCategoriesBeginningWith.CheckedChanged += new System.EventHandler(this.RadioButtonTraceCategoriesBeginningWithCheckedChanged);
            // 
            // radioButtonTraceAllCategories
            // 
            this.radioButtonTraceAllCategories.Anchor = System.Windows.Forms.AnchorStyles.Top;
            this.radioButtonTraceAllCategories.AutoSize = true;
            this.radioButtonTraceAllCategories.Location = new System.Drawing.Point(3, 9);
            this.radioButtonTraceAllCategories.Name = "radioButtonTraceAllCategories";
            this.radioButtonTraceAllCategories.Size = new System.Drawing.Size(119, 17);
            this.radioButtonTraceAllCategories.TabIndex = 6;
            this.radioButtonTraceAllCategories.TabStop = true;
            this.radioButtonTraceAllCategories.Text = "Trace all Categories";
            this.radioButtonTraceAllCategories.UseVisualStyleBackColor = true;
            this.radioButtonTraceAllCategories.CheckedChanged += new System.EventHandler(this.RadioButtonTraceAllCategoriesCheckedChanged);
            // 
            // listViewCategories
            // 
            this.listViewCategories.CheckBoxes = true;
            this.listViewCategories.Dock = System.Windows.Forms.DockStyle.Fill;
            this.listViewCategories.Location = new System.Drawing.Point(0, 0);
            this.listViewCategories.Name = "listViewCategories";
            this.listViewCategories.Size = new System.Drawing.Size(310, 75);
            this.listViewCategories.TabIndex = 0;
            this.listViewCategories.UseCompatibleStateImageBehavior = false;
            this.listViewCategories.View = System.Windows.Forms.View.List;
            this.listViewCategories.SelectedIndexChanged += new System.EventHandler(this.ListViewCategoriesSelectedIndexChanged);
            // 
            // groupBox2
            // 
            this.groupBox2.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.groupBox2.Controls.Add(this.comboBoxSortOrder);
            this.groupBox2.Controls.Add(this.label2);
            this.groupBox2.Controls.Add(this.label1);
            this.groupBox2.Controls.Add(this.buttonApplyNumberOfTracingLines);
            this.groupBox2.Controls.Add(this.numericUpDownNumberTraceLines);
            this.groupBox2.Location = new System.Drawing.Point(16, 23);
            this.groupBox2.Name = "groupBox2";
            this.groupBox2.Size = new System.Drawing.Size(215, 114);
            this.groupBox2.TabIndex = 3;
            this.groupBox2.TabStop = false;
            this.groupBox2.Text = "Trace Lines Options";
            // 
            // comboBoxSortOrder
            // 
            this.comboBoxSortOrder.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.comboBoxSortOrder.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBoxSortOrder.FormattingEnabled = true;
            this.comboBoxSortOrder.Location = new System.Drawing.Point(74, 79);
            this.comboBoxSortOrder.Name = "comboBoxSortOrder";
            this.comboBoxSortOrder.Size = new System.Drawing.Size(135, 21);
            this.comboBoxSortOrder.TabIndex = 6;
            this.comboBoxSortOrder.SelectedIndexChanged += new System.EventHandler(this.ComboBox1SelectedIndexChanged);
            // 
            // label2
            // 
            this.label2.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(13, 24);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(118, 13);
            this.label2.TabIndex = 5;
            this.label2.Text = "Number of Trace Lines:";
            // 
            // label1
            // 
            this.label1.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(13, 83);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(55, 13);
            this.label1.TabIndex = 4;
            this.label1.Text = "SortOrder:";
            // 
            // buttonApplyNumberOfTracingLines
            // 
            this.buttonApplyNumberOfTracingLines.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.buttonApplyNumberOfTracingLines.BackColor = System.Drawing.SystemColors.Control;
            this.buttonApplyNumberOfTracingLines.Location = new System.Drawing.Point(134, 37);
            this.buttonApplyNumberOfTracingLines.Name = "buttonApplyNumberOfTracingLines";
            this.buttonApplyNumberOfTracingLines.Size = new System.Drawing.Size(75, 23);
            this.buttonApplyNumberOfTracingLines.TabIndex = 2;
            this.buttonApplyNumberOfTracingLines.Text = "Apply";
            this.buttonApplyNumberOfTracingLines.UseVisualStyleBackColor = false;
            this.buttonApplyNumberOfTracingLines.Click += new System.EventHandler(this.ButtonApplyNumberOfTracingLinesClick);
            // 
            // numericUpDownNumberTraceLines
            // 
            this.numericUpDownNumberTraceLines.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.numericUpDownNumberTraceLines.Increment = new decimal(new int[] { 100, 0, 0, 0 });
            this.numericUpDownNumberTraceLines.Location = new System.Drawing.Point(15, 40);
            this.numericUpDownNumberTraceLines.Maximum = new decimal(new int[] { 50000, 0, 0, 0 });
            this.numericUpDownNumberTraceLines.Minimum = new decimal(new int[] { 500, 0, 0, 0 });
            this.numericUpDownNumberTraceLines.Name = "numericUpDownNumberTraceLines";
            this.numericUpDownNumberTraceLines.Size = new System.Drawing.Size(87, 20);
            this.numericUpDownNumberTraceLines.TabIndex = 1;
            this.numericUpDownNumberTraceLines.Value = new decimal(new int[] { 5000, 0, 0, 0 });
            // 
            // listViewTrace
            // 
            this.listViewTrace.AllowColumnReorder = true;
            this.listViewTrace.ContextMenuStrip = this.contextMenuStripTraceView;
            this.listViewTrace.Dock = System.Windows.Forms.DockStyle.Fill;
            this.listViewTrace.FullRowSelect = true;
            this.listViewTrace.Location = new System.Drawing.Point(0, 0);
            this.listViewTrace.Name = "listViewTrace";
            this.listViewTrace.Size = new System.Drawing.Size(838, 235);
            this.listViewTrace.TabIndex = 0;
            this.listViewTrace.UseCompatibleStateImageBehavior = false;
            this.listViewTrace.View = System.Windows.Forms.View.Details;
            this.listViewTrace.SelectedIndexChanged += new System.EventHandler(this.ListViewTraceSelectedIndexChanged);
            this.listViewTrace.ColumnClick += new System.Windows.Forms.ColumnClickEventHandler(this.ListViewTraceColumnClick);
            // 
            // contextMenuStripTraceView
            // 
            this.contextMenuStripTraceView.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.calculateTimeToolStripMenuItem,
            this.copyAllToClipboardToolStripMenuItem,
            this.copySelectedItemsToClipboardToolStripMenuItem});
            this.contextMenuStripTraceView.Name = "contextMenuStripTraceView";
            this.contextMenuStripTraceView.Size = new System.Drawing.Size(232, 70);
            // 
            // calculateTimeToolStripMenuItem
            // 
            this.calculateTimeToolStripMenuItem.Name = "calculateTimeToolStripMenuItem";
            this.calculateTimeToolStripMenuItem.Size = new System.Drawing.Size(231, 22);
            this.calculateTimeToolStripMenuItem.Text = "CalculateTime";
            this.calculateTimeToolStripMenuItem.Click += new System.EventHandler(this.CalculateTimeToolStripMenuItemClick);
            // 
            // copyAllToClipboardToolStripMenuItem
            // 
            this.copyAllToClipboardToolStripMenuItem.Name = "copyAllToClipboardToolStripMenuItem";
            this.copyAllToClipboardToolStripMenuItem.Size = new System.Drawing.Size(231, 22);
            this.copyAllToClipboardToolStripMenuItem.Text = "Copy all to Clipboard";
            this.copyAllToClipboardToolStripMenuItem.Click += new System.EventHandler(this.ButtonCopyTraceToClipboardClick);
            // 
            // copySelectedItemsToClipboardToolStripMenuItem
            // 
            this.copySelectedItemsToClipboardToolStripMenuItem.Name = "copySelectedItemsToClipboardToolStripMenuItem";
            this.copySelectedItemsToClipboardToolStripMenuItem.Size = new System.Drawing.Size(231, 22);
            this.copySelectedItemsToClipboardToolStripMenuItem.Text = "Copy selected Items to Clipboard";
            this.copySelectedItemsToClipboardToolStripMenuItem.Click += new System.EventHandler(this.ButtonCopyTraceItemToClipboardClick);
            // 
            // richTextBoxTraceDetails
            // 
            this.richTextBoxTraceDetails.BackColor = System.Drawing.Color.Gainsboro;
            this.richTextBoxTraceDetails.Dock = System.Windows.Forms.DockStyle.Fill;
            this.richTextBoxTraceDetails.Location = new System.Drawing.Point(0, 0);
            this.richTextBoxTraceDetails.Name = "richTextBoxTraceDetails";
            this.richTextBoxTraceDetails.ReadOnly = true;
            this.richTextBoxTraceDetails.Size = new System.Drawing.Size(838, 84);
            this.richTextBoxTraceDetails.TabIndex = 0;
            this.richTextBoxTraceDetails.Text = "";
            // 
            // buttonSaveConfiguration
            // 
            this.buttonSaveConfiguration.BackColor = System.Drawing.SystemColors.Control;
            this.buttonSaveConfiguration.Location = new System.Drawing.Point(712, 7);
            this.buttonSaveConfiguration.Name = "buttonSaveConfiguration";
            this.buttonSaveConfiguration.Size = new System.Drawing.Size(114, 23);
            this.buttonSaveConfiguration.TabIndex = 5;
            this.buttonSaveConfiguration.Text = "SaveConfiguration";
            this.buttonSaveConfiguration.UseVisualStyleBackColor = false;
            this.buttonSaveConfiguration.Click += new System.EventHandler(this.ButtonSaveConfigurationClick);
            // 
            // buttonLoadConfiguration
            // 
            this.buttonLoadConfiguration.BackColor = System.Drawing.SystemColors.Control;
            this.buttonLoadConfiguration.Location = new System.Drawing.Point(599, 7);
            this.buttonLoadConfiguration.Name = "buttonLoadConfiguration";
            this.buttonLoadConfiguration.Size = new System.Drawing.Size(107, 23);
            this.buttonLoadConfiguration.TabIndex = 4;
            this.buttonLoadConfiguration.Text = "LoadConfiguration";
            this.buttonLoadConfiguration.UseVisualStyleBackColor = false;
            this.buttonLoadConfiguration.Click += new System.EventHandler(this.ButtonLoadConfigurationClick);
            // 
            // buttonReset
            // 
            this.buttonReset.BackColor = System.Drawing.SystemColors.Control;
            this.buttonReset.Location = new System.Drawing.Point(453, 7);
            this.buttonReset.Name = "buttonReset";
            this.buttonReset.Size = new System.Drawing.Size(75, 23);
            this.buttonReset.TabIndex = 3;
            this.buttonReset.Text = "Reset";
            this.buttonReset.UseVisualStyleBackColor = false;
            this.buttonReset.Click += new System.EventHandler(this.ButtonResetClick);
            // 
            // buttonCopyTraceItemToClipboard
            // 
            this.buttonCopyTraceItemToClipboard.BackColor = System.Drawing.SystemColors.Control;
            this.buttonCopyTraceItemToClipboard.Location = new System.Drawing.Point(266, 7);
            this.buttonCopyTraceItemToClipboard.Name = "buttonCopyTraceItemToClipboard";
            this.buttonCopyTraceItemToClipboard.Size = new System.Drawing.Size(181, 23);
            this.buttonCopyTraceItemToClipboard.TabIndex = 2;
            this.buttonCopyTraceItemToClipboard.Text = "Copy selected Items to Clipboard";
            this.buttonCopyTraceItemToClipboard.UseVisualStyleBackColor = false;
            this.buttonCopyTraceItemToClipboard.Click += new System.EventHandler(this.ButtonCopyTraceItemToClipboardClick);
            // 
            // buttonCopyTraceToClipboard
            // 
            this.buttonCopyTraceToClipboard.BackColor = System.Drawing.SystemColors.Control;
            this.buttonCopyTraceToClipboard.Location = new System.Drawing.Point(105, 7);
            this.buttonCopyTraceToClipboard.Name = "buttonCopyTraceToClipboard";
            this.buttonCopyTraceToClipboard.Size = new System.Drawing.Size(155, 23);
            this.buttonCopyTraceToClipboard.TabIndex = 1;
            this.buttonCopyTraceToClipboard.Text = "Copy Trace to Clipboard";
            this.buttonCopyTraceToClipboard.UseVisualStyleBackColor = false;
            this.buttonCopyTraceToClipboard.Click += new System.EventHandler(this.ButtonCopyTraceToClipboardClick);
            // 
            // buttonClose
            // 
            this.buttonClose.BackColor = System.Drawing.SystemColors.Control;
            this.buttonClose.Location = new System.Drawing.Point(12, 7);
            this.buttonClose.Name = "buttonClose";
            this.buttonClose.Size = new System.Drawing.Size(75, 23);
            this.buttonClose.TabIndex = 0;
            this.buttonClose.Text = "Close";
            this.buttonClose.UseVisualStyleBackColor = false;
            this.buttonClose.Click += new System.EventHandler(this.ButtonCloseClick);
            // 
            // TraceListenerForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.FromArgb(216, 231, 190);
            this.ClientSize = new System.Drawing.Size(838, 537);
            this.Controls.Add(this.splitContainer1);
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MinimumSize = new System.Drawing.Size(846, 564);
            this.Name = "TraceListenerForm";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "Diagnostics - TraceListener";
            this.FormClosed += new System.Windows.Forms.FormClosedEventHandler(this.TraceListenerFormFormClosed);
            this.Load += new System.EventHandler(this.TraceListenerFormLoad);
            this.splitContainer1.Panel1.ResumeLayout(false);
            this.splitContainer1.Panel2.ResumeLayout(false);
            this.splitContainer1.ResumeLayout(false);
            this.splitContainer2.Panel1.ResumeLayout(false);
            this.splitContainer2.Panel2.ResumeLayout(false);
            this.splitContainer2.ResumeLayout(false);
            this.splitContainer3.Panel1.ResumeLayout(false);
            this.splitContainer3.Panel2.ResumeLayout(false);
            this.splitContainer3.ResumeLayout(false);
            this.splitContainer4.Panel1.ResumeLayout(false);
            this.splitContainer4.Panel2.ResumeLayout(false);
            this.splitContainer4.ResumeLayout(false);
            this.groupBox1.ResumeLayout(false);
            this.groupBox1.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxUnknown)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxError)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxWarning)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxCritical)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxInformation)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxVerbose)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).EndInit();
            this.splitContainer5.Panel1.ResumeLayout(false);
            this.splitContainer5.Panel2.ResumeLayout(false);
            this.splitContainer5.ResumeLayout(false);
            this.splitContainer6.Panel1.ResumeLayout(false);
            this.splitContainer6.Panel1.PerformLayout();
            this.splitContainer6.Panel2.ResumeLayout(false);
            this.splitContainer6.ResumeLayout(false);
            this.groupBox2.ResumeLayout(false);
            this.groupBox2.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.numericUpDownNumberTraceLines)).EndInit();
            this.contextMenuStripTraceView.ResumeLayout(false);
            this.ResumeLayout(false);
        }

        #endregion
    }
}
