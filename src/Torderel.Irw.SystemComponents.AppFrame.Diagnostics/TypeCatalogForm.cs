/*
 * Shows a diagnostics window that lists a work item's type catalog entries in a grid and
 * summarises the loaded plug-ins, types and assemblies. The constructor takes its services from
 * the parent work item. Load and Refresh then run InitExtendedGrid, which reads the catalog's
 * private dictionary by reflection into a DataTable, and InitStatistics, which reads the grid rows
 * back into four plug-in dictionaries and four type counters. Those fields feed the labels, the
 * progress bars and the plug-in dialogs, so the dialogs show the state of the last refresh. A
 * context menu exports work-item rows, and a button runs the selected work item.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Globalization;
using System.IO;
using System.Reflection;
using System.Windows.Forms;
using Torderel.Framework.Collections;
using Torderel.Framework.PlugInModel;
using Torderel.Framework.Windows.Controls;
using Torderel.Framework.WorkItemModel;
using Torderel.Irw.Kernel.Misc;
using Torderel.Irw.SystemComponents.AppFrame.Diagnostics.Properties;
using Torderel.Irw.SystemComponents.AppFrame.Interface;

namespace Torderel.Irw.SystemComponents.AppFrame.Diagnostics
{
    /// <summary>
    /// Diagnostics window for the type catalog of the given work item. Each refresh rebuilds the
    /// grid and the statistics from the live catalog, the plug-in manager and the AppDomain.
    /// </summary>
    internal class TypeCatalogForm : Form
    {
        #region Fields

        /// <summary>
        /// Filled by InitAssemblyInfoText with the AppDomain assemblies whose simple name is not a
        /// registered plug-in. It is cleared at the start of each call, so it reflects only the
        /// latest refresh.
        /// </summary>
        private readonly List<Assembly> assemblyList = new List<Assembly>();
        /// <summary>
        /// Supplies the services, the root work item used by Run WorkItem, and the Terminated event
        /// that closes this form.
        /// </summary>
        private readonly WorkItem parentWorkItem;
        private readonly IPlugInManager plugInManager;
        /// <summary>
        /// May be null when the registered ITypeCatalog is another implementation. InitExtendedGrid
        /// and InitWelcomeText check for this; the reflection helpers are only reached after that
        /// check.
        /// </summary>
        private readonly TypeCatalog typeCatalog;
        /// <summary>
        /// Loaded plug-ins whose name lacks the IRW prefix, keyed by plug-in name or by an
        /// assembly's simple name. The value can be null when the plug-in's type could not be
        /// resolved.
        /// </summary>
        private readonly Dictionary<string, Assembly> loadedAlienPlugIns = new Dictionary<string, Assembly>();
        /// <summary>
        /// Loaded plug-ins whose name starts with the IRW prefix, mapped to the assembly of the
        /// first resolved type seen for that name.
        /// </summary>
        private readonly Dictionary<string, Assembly> loadedIrwPlugIns = new Dictionary<string, Assembly>();
        private readonly IWorkItemManager workItemManager;
        /// <summary>
        /// Unloaded plug-ins without the IRW text, mapped to the ConfigurationContextRef of the
        /// first grid row that named them.
        /// </summary>
        private readonly Dictionary<string, string> unloadedAlienPlugIns = new Dictionary<string, string>();
        /// <summary>
        /// Unloaded plug-ins whose name contains the IRW text, mapped to the first
        /// ConfigurationContextRef seen for them.
        /// </summary>
        private readonly Dictionary<string, string> unloadedIrwPlugIns = new Dictionary<string, string>();
        /// <summary>
        /// Created in the constructor rather than in the designer code, so Dispose releases it
        /// separately from the components container.
        /// </summary>
        private ToolTip refreshToolTip;
        /// <summary>
        /// Type counters go up once per grid row, while the dictionaries count distinct plug-in
        /// names. A plug-in with three catalog rows therefore adds 1 to a plug-in count and 3 to a
        /// type count.
        /// </summary>
        private int loadedAlienTypes;
        private int loadedIrwTypes;
        private int unloadedAlienTypes;
        private int unloadedIrwTypes;

        #endregion Fields ===========================================================================================

        #region Constructors -------------------------------------------------------------------------------------------

        /// <summary>
        /// The parent work item must already offer ITypeCatalog, IPlugInManager and
        /// IWorkItemManager, because the services are read once here and kept for the form's
        /// lifetime.
        /// </summary>
        public TypeCatalogForm(WorkItem parentWorkItem)
        {
            this.parentWorkItem = parentWorkItem;

            // This must run first, because the tooltip and grid settings below use controls that
            // only exist after it.
            this.InitializeComponent();

            this.refreshToolTip = new ToolTip();
            this.refreshToolTip.SetToolTip(this.buttonRefresh, "Refresh");

            // The designer sets UseDefaultColors to true. It is switched off here, before the
            // custom alternate-row and selection colours are assigned.
            this.extendedGridTypeCatalog.UseDefaultColors = false;
            this.extendedGridTypeCatalog.RowAlternateBackColor = Color.White;
            this.extendedGridTypeCatalog.SelectionBackColor = Color.FromArgb(165, 200, 130);

            // The cast gives null if the registered ITypeCatalog is not a concrete TypeCatalog.
            // The grid and welcome text then fall back to their empty or "not found" state.
            this.typeCatalog = this.parentWorkItem.Services.Get<ITypeCatalog>() as TypeCatalog;
            // InitExtendedGrid, InitStatistics and InitAssemblyInfoText read this without a null
            // check, so the service is expected to be registered.
            this.plugInManager = this.parentWorkItem.Services.Get<IPlugInManager>();
            // Used only when Run WorkItem looks up the selected work item.
            this.workItemManager = this.parentWorkItem.Services.Get<IWorkItemManager>();

            // The form closes when its parent work item terminates, so it does not outlive the
            // services it reads from.
            this.parentWorkItem.Terminated += this.OnParentWorkItemTerminated;
        }

        #endregion Constructors =====================================================================================

        #region Private Methods ----------------------------------------------------------------------------------------

        /// <summary>
        /// The IsDisposed check keeps the tooltip from being disposed a second time.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            // Managed resources are released only on the disposing path; a finalizer call skips
            // straight to the base class.
            if (disposing)
            {
                if (!this.IsDisposed)
                {
                    this.refreshToolTip.Dispose();
                    this.refreshToolTip = null;
                }
            }

            // The components container owns the grid's context menu strip, which the designer code
            // created with this container, so disposing it releases the menu.
            if (disposing && (this.components != null))
            {
                this.components.Dispose();
            }

            // The base call disposes the child controls, including the grid and the progress bars.
            base.Dispose(disposing);
        }

        private void OnParentWorkItemTerminated(object sender, EventArgs e)
        {
            this.Close();
        }

        /// <summary>
        /// Handles the form's Load event, which the designer code wires up, so the first data load
        /// happens when the form is shown, not when it is constructed.
        /// </summary>
        private void TypeCatalogFormLoad(object sender, EventArgs e)
        {
            // A themed ProgressBar ignores ForeColor. Removing the theme lets the Lime colour set
            // in the designer show.
            NativeHelpers.RemoveTheme(this.progressBar1);
            // The same theme removal is applied to each of the four bars, so all of them draw in
            // the designer's colours.
            NativeHelpers.RemoveTheme(this.progressBar2);
            NativeHelpers.RemoveTheme(this.progressBar3);
            NativeHelpers.RemoveTheme(this.progressBar4);

            // Order matters. InitStatistics reads the grid rows, so the grid must be filled first.
            // The Run WorkItem button state depends on the new selection.
            this.InitExtendedGrid();
            this.InitStatistics();
            this.InitWelcomeText();
            this.ShowOrHideRunWorkItemButton();
        }

        /// <summary>
        /// Repeats the Load sequence without the theme removal. Each step rebuilds its data from
        /// scratch, so the button can be pressed any number of times.
        /// </summary>
        private void ButtonRefreshClick(object sender, EventArgs e)
        {
            this.InitExtendedGrid();
            this.InitStatistics();
            this.InitWelcomeText();
            this.ShowOrHideRunWorkItemButton();
        }

        private void ButtonCloseClick(object sender, EventArgs e)
        {
            this.Close();
        }

        /// <summary>
        /// The visibility of the Run WorkItem button follows the first selected row whenever the
        /// grid selection changes.
        /// </summary>
        private void ExtendedGridTypeCatalogSelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            this.ShowOrHideRunWorkItemButton();
        }

        /// <summary>
        /// The three guards match ShowOrHideRunWorkItemButton: a selection exists, it holds at
        /// least one row, and its first row is a data row, not a group-by row. Only that first row
        /// is used.
        /// </summary>
        private void ButtonRunWorkItemClick(object sender, EventArgs e)
        {
            if (this.extendedGridTypeCatalog.Selection != null &&
                this.extendedGridTypeCatalog.Selection.Rows.Count > 0 &&
                this.extendedGridTypeCatalog.Selection.Rows[0].IsDataRow)
            {
                // The grid is bound to the DataTable built in InitExtendedGrid, so each data row
                // wraps a DataRowView whose Key column holds the catalog key.
                var item = ((DataRowView)this.extendedGridTypeCatalog.Selection.Rows[0].BindedObject).Row["Key"] as string;
                // Only keys ending in "WorkItem" (ordinal, case-sensitive) are treated as
                // runnable. This is the same test used to show the button.
                if (!(string.IsNullOrEmpty(item)) && (item.EndsWith("WorkItem", StringComparison.Ordinal)))
                {
                    // The work item is resolved from the root work item, not from the parent of
                    // this form.
                    var workItem = this.workItemManager.GetWorkItem(this.parentWorkItem.RootWorkItem, item);
                    // A null result means the manager found no work item under that key below the
                    // root; the click then does nothing.
                    if (workItem != null)
                    {
                        workItem.Run();
                    }
                }
            }
        }

        /// <summary>
        /// Shows the Run WorkItem button only while the first selected data row has a key ending in
        /// "WorkItem".
        /// </summary>
        private void ShowOrHideRunWorkItemButton()
        {
            // When nothing or no data row is selected, the button keeps its previous visibility.
            if (this.extendedGridTypeCatalog.Selection != null &&
                this.extendedGridTypeCatalog.Selection.Rows.Count > 0 &&
                this.extendedGridTypeCatalog.Selection.Rows[0].IsDataRow)
            {
                // The key is read the same way as in ButtonRunWorkItemClick, so both places agree
                // on which row is runnable.
                var item = ((DataRowView)this.extendedGridTypeCatalog.Selection.Rows[0].BindedObject).Row["Key"] as string;
                if (!(string.IsNullOrEmpty(item)) && (item.EndsWith("WorkItem", StringComparison.Ordinal)))
                {
                    this.buttonRunWorkItem.Show();
                }
                else
                {
                    this.buttonRunWorkItem.Hide();
                }
            }
        }

        /// <summary>
        /// Writes the catalog size to the welcome label. Example: a catalog with 12 keys gives "12
        /// entries in TypeCatalog found."
        /// </summary>
        private void InitWelcomeText()
        {
            if (this.typeCatalog != null)
            {
                var keys = this.GetTypeCatalogKeyCollection();

                this.labelWelcome.Text = string.Format(
                    CultureInfo.InvariantCulture, "{0} entries in TypeCatalog found.",
                    keys.Count.ToString(CultureInfo.InvariantCulture));
            }
            else
            {
                this.labelWelcome.Text = "No TypeCatalog found!";
            }
        }

        /// <summary>
        /// Rebuilds the grid from the catalog. It makes one row per key, plus one column per
        /// property of the first entry that could be looked up.
        /// </summary>
        private void InitExtendedGrid()
        {
            if (this.typeCatalog != null)
            {
                var keys = this.GetTypeCatalogKeyCollection();

                if (keys.Count > 0)
                {
                    // The table is wrapped in a DataSet because the export handler reads the
                    // grid's source back as a DataSet and uses its first table.
                    var dataSet = new DataSet();
                    var dataTable = new DataTable();
                    // Key is the first column, which is why the sort and width calls below address
                    // column 0 by that name.
                    dataTable.Columns.Add("Key");
                    var headersAreInit = false;

                    foreach (var key in keys)
                    {
                        // The row is added before the lookup, so a key with no catalog entry still
                        // gets a row with only its Key filled.
                        var dataRow = dataTable.Rows.Add(key);

                        var typeCatalogObject = this.GetTypeCatalogObject(key);
                        if (typeCatalogObject != null)
                        {
                            // Column headers come only from the first entry found, so every entry
                            // is expected to have the same property names. A property missing from
                            // that first type would have no column, and the assignment below would
                            // throw.
                            if (!headersAreInit)
                            {
                                // Non-public instance properties are included too, so each of them
                                // also becomes a grid column.
                                var propertyList = typeCatalogObject.GetType().GetProperties(
                                    BindingFlags.NonPublic |
                                    BindingFlags.Public |
                                    BindingFlags.Instance);

                                foreach (var property in propertyList)
                                {
                                    dataTable.Columns.Add(property.Name);
                                }

                                headersAreInit = true;
                            }

                            if (typeCatalogObject != null)
                            {
                                // The property list is fetched again for each entry, and every
                                // value is copied into the column of the same name.
                                var propertyList = typeCatalogObject.GetType().GetProperties(
                                    BindingFlags.NonPublic |
                                    BindingFlags.Public |
                                    BindingFlags.Instance);

                                foreach (var property in propertyList)
                                {
                                    dataRow[property.Name] = property.GetValue(typeCatalogObject, null);
                                }
                            }
                        }
                    }

                    // The table is attached to the DataSet only after all rows are filled, and the
                    // grid is bound once.
                    dataSet.Tables.Add(dataTable);
                    this.extendedGridTypeCatalog.DataSource = dataSet;

                    // The grid is sorted by Key.
                    this.extendedGridTypeCatalog.AddSortedColumns(0, "Key");
                    // Column 0 is widened because keys are full type-style names and are the
                    // grid's main column.
                    this.extendedGridTypeCatalog.GetColumn(0, "Key").Width = 350;

                    IList<GridRow> rows;
                    // PlugInRef exists as a column only if the catalog entries have that property.
                    // Without it no row is coloured.
                    if (dataTable.Columns.Contains("PlugInRef"))
                    {
                        // Rows are taken from the grid after binding, so each GridRow's
                        // BindedObject is a DataRowView of the new table.
                        rows = this.extendedGridTypeCatalog.GetRows();

                        foreach (var row in rows)
                        {
                            // The plug-in name is read per row, and the manager's plug-in list
                            // decides whether the row is highlighted.
                            var plugIn = ((DataRowView)row.BindedObject).Row["PlugInRef"] as string;

                            // Khaki matches the "Yellow entries are already loaded." legend. Rows
                            // with no plug-in reference are coloured as well as rows whose plug-in
                            // is among the loaded plug-ins.
                            if (string.IsNullOrEmpty(plugIn))
                            {
                                row.BackColor = Color.Khaki;
                            }
                            else if (this.plugInManager.PlugIns.Contains(plugIn))
                            {
                                row.BackColor = Color.Khaki;
                            }
                        }
                    }
                }
                else
                {
                    // An empty catalog clears the grid, so rows from a previous refresh do not
                    // stay visible.
                    this.extendedGridTypeCatalog.DataSource = null;
                    return;
                }
            }
            else
            {
                this.extendedGridTypeCatalog.DataSource = null;
            }
        }

        /// <summary>
        /// Opens the assembly loader info dialog modally for the same parent work item; the using
        /// block disposes the dialog once it closes.
        /// </summary>
        private void ButtonAssemlyLoaderInfoClick(object sender, EventArgs e)
        {
            using (var assemblyLoaderInfoForm = new AssemblyLoaderInfoForm(this.parentWorkItem))
            {
                assemblyLoaderInfoForm.ShowDialog();
            }
        }

        /// <summary>
        /// Merges the loaded IRW and alien plug-ins into one name-to-assembly map for the dialog.
        /// The data comes from the last InitStatistics run, not from a new scan.
        /// </summary>
        private void ButtonLoadedPlugInsClick(object sender, EventArgs e)
        {
            // A fresh dictionary is built for each click, so the dialog cannot change this form's
            // own dictionaries.
            var plugInList = new Dictionary<string, Assembly>();

            // Null assemblies come from loaded plug-ins whose type could not be resolved. They are
            // left out of the dialog's list.
            foreach (var plugIn in this.loadedIrwPlugIns)
            {
                if (Equals(plugIn.Value, null) == false)
                {
                    // The IRW and alien dictionaries never share a key, because one holds only
                    // names starting with "Torderel.Irw" and the other only names that do not. So
                    // Add cannot hit a duplicate here.
                    plugInList.Add(plugIn.Key, plugIn.Value);
                }
            }

            foreach (var plugIn in this.loadedAlienPlugIns)
            {
                if (Equals(plugIn.Value, null) == false)
                {
                    plugInList.Add(plugIn.Key, plugIn.Value);
                }
            }

            // The dialog is modal, so the refresh below runs only after it is closed.
            using (var loadedPlugInsForm = new LoadedPlugInsForm(this.parentWorkItem, plugInList))
            {
                loadedPlugInsForm.ShowDialog();
            }

            // The form is refreshed after the dialog closes so that the grid and counts reflect
            // any change made there.
            this.ButtonRefreshClick(sender, e);
        }

        /// <summary>
        /// Merges the unloaded plug-ins, each mapped to its ConfigurationContextRef, into one map
        /// for the not-loaded dialog.
        /// </summary>
        private void ButtonNotLoadedPlugInsClick(object sender, EventArgs e)
        {
            var plugInList = new Dictionary<string, string>();

            // The IRW and alien dictionaries are split by whether the name contains
            // "Torderel.Irw", so the two never share a key.
            foreach (var plugIn in this.unloadedIrwPlugIns)
            {
                // Values are ConfigurationContextRef strings, which can be null when a row had no
                // such value.
                plugInList.Add(plugIn.Key, plugIn.Value);
            }

            foreach (var plugIn in this.unloadedAlienPlugIns)
            {
                plugInList.Add(plugIn.Key, plugIn.Value);
            }

            // Shown modally and disposed by the using block before the refresh below.
            using (var notLoadedPlugInsForm = new NotLoadedPlugInsForm(this.parentWorkItem, plugInList))
            {
                notLoadedPlugInsForm.ShowDialog();
            }

            // The form is refreshed after the dialog closes so that the grid and counts reflect
            // any change made there.
            this.ButtonRefreshClick(sender, e);
        }

        #endregion Private Methods ==================================================================================

        #region Event Handling -----------------------------------------------------------------------------------------

        /// <summary>
        /// Exports every grid row whose key ends in "WorkItem" as a semicolon-separated text file
        /// chosen by the user.
        /// </summary>
        private void ExportWorkItemListToolStripMenuItemClick(object sender, EventArgs e)
        {
            using (var saveFileDialog = new SaveFileDialog())
            {
                saveFileDialog.RestoreDirectory = false;
                saveFileDialog.Title = "Export WorkItem-List";
                saveFileDialog.SupportMultiDottedExtensions = true;
                saveFileDialog.Filter = "Text-Files (*.txt)|*.txt";
                saveFileDialog.FilterIndex = 1;
                // The dialog starts in the user's temp folder, and RestoreDirectory is false, so
                // the working directory may follow the chosen folder.
                saveFileDialog.InitialDirectory = System.IO.Path.GetTempPath();
                saveFileDialog.ValidateNames = true;

                // The shell manager is used only to build the proposed file name.
                var shellManager = this.parentWorkItem.Services.Get<IShellManager>();
                // The proposed file name is built from the shell title, version and build number,
                // for example "WorkItems_Shell_1.0_BV42".
                saveFileDialog.FileName =
                    "WorkItems_" + shellManager.ShellTitle +
                    "_" + shellManager.ShellVersion +
                    "_BV" + shellManager.ShellBuildNumber.ToString(CultureInfo.InvariantCulture);

                // Nothing is built or written if the user cancels the dialog.
                if (saveFileDialog.ShowDialog() == DialogResult.OK)
                {
                    // The output is semicolon-separated with "\n" line endings. The header names
                    // three columns, matching the three values written per row.
                    var content = "Name;Key;Type\n";

                    // The export reads the bound DataSet, not the grid's visible rows, so grid
                    // filtering and grouping do not affect what is written.
                    DataSet dataSet;
                    // The grid may wrap its data source in a BindingSource, so the DataSet is
                    // unwrapped from it. Any other source gives null and nothing is written.
                    if (this.extendedGridTypeCatalog.DataSource is BindingSource)
                    {
                        var bindingSource = this.extendedGridTypeCatalog.DataSource as BindingSource;
                        dataSet = bindingSource.DataSource as DataSet;
                    }
                    else
                    {
                        dataSet = this.extendedGridTypeCatalog.DataSource as DataSet;
                    }

                    if (dataSet != null)
                    {
                        // Counts the exported rows for the success message.
                        var count = 0;
                        // Only the first table is read, which is the one InitExtendedGrid adds.
                        foreach (DataRow dataRow in dataSet.Tables[0].Rows)
                        {
                            // Key is read from the DataTable row directly, without going through
                            // the grid.
                            var workItemKey = dataRow["Key"] as string;
                            if (Equals(string.IsNullOrEmpty(workItemKey), false) && workItemKey.EndsWith("WorkItem"))
                            {
                                var lastIndexOfSignNamespace = workItemKey.LastIndexOf(".", StringComparison.Ordinal);
                                // The name is the part after the last dot; a key without a dot is
                                // used whole. Example: "A.B.CWorkItem" gives the name "CWorkItem".
                                var workItemName = (lastIndexOfSignNamespace == -1) ? 
                                    workItemKey : 
                                    workItemKey.Substring(lastIndexOfSignNamespace + 1, workItemKey.Length - lastIndexOfSignNamespace - 1);
                                
                                // This needs a TypeName column, which exists only if the catalog
                                // entries have that property.
                                content += workItemName + ";" + workItemKey + ";" + dataRow["TypeName"] + "\n";
                                // Only rows that pass the "WorkItem" suffix test are counted, so
                                // count can be lower than the number of rows in the table.
                                count++;
                            }
                        }

                        // The writer is closed in finally, so the file handle is released even if
                        // writing throws.
                        StreamWriter streamWriter = null;
                        try
                        {
                            // The second argument false makes the writer overwrite an existing
                            // file instead of appending to it.
                            streamWriter = new StreamWriter(saveFileDialog.FileName, false);
                            streamWriter.Write(content);
                        }
                        catch (Exception exception)
                        {
                            // A failure to open or write the file is reported with its exception
                            // message, and the method then ends.
                            MessageBox.Show(exception.Message);
                        }
                        finally
                        {
                            if (streamWriter != null)
                            {
                                // The success message is shown after the close, using the count
                                // gathered in the loop above.
                                streamWriter.Close();
                                MessageBox.Show(this,
                                    count.ToString(CultureInfo.InvariantCulture) + " WorkItems successfully exported to:\n" + saveFileDialog.FileName,
                                    "Export WorkItem-List",
                                    MessageBoxButtons.OK,
                                    MessageBoxIcon.Asterisk,
                                    MessageBoxDefaultButton.Button1);
                            }
                        }
                    }
                }
            }
        }

        #endregion Event Handling ===================================================================================

        #region Helper ---------------------------------------------------------------------------------------------

        /// <summary>
        /// Reads the private field "catalog" of TypeCatalog by reflection and returns its Keys
        /// collection. If the field is missing, renamed or null, or has no Keys property, the
        /// result is null. Renaming that field breaks this at run time, not at compile time.
        /// </summary>
        private ICollection<string> GetTypeCatalogKeyCollection()
        {
            // We need a mechanism via reflection to get the ICollection<string> Keys property of the TypeCatalog.catalog field...
            // ... so get the private field TypeCatalog.catalog
            ICollection<string> keys = null;

            // Only instance fields are searched, both public and non-public, under the exact name
            // "catalog".
            var fieldInfoDictionary = this.typeCatalog.GetType().GetField(
                "catalog",
                BindingFlags.NonPublic | BindingFlags.Instance);
            // A null FieldInfo means TypeCatalog has no such field, and the method returns null.
            if (Equals(fieldInfoDictionary, null) == false)
            {
                // ... and get from field Dictionary<string, Registration> catalog the property ICollection<string> Keys
                var dictionary = fieldInfoDictionary.GetValue(this.typeCatalog);
                if (dictionary != null)
                {
                    var propertyInfoKeyCollection = dictionary.GetType().GetProperty(
                        "Keys",
                        BindingFlags.NonPublic | BindingFlags.Public | BindingFlags.Instance);
                    if (Equals(propertyInfoKeyCollection, null) == false)
                    {
                        // The as cast yields null if the Keys value does not implement
                        // ICollection<string>, for example when the dictionary's key type is not
                        // string.
                        keys = propertyInfoKeyCollection.GetValue(dictionary, null) as ICollection<string>;
                    }
                }
            }

            // Callers such as InitWelcomeText and InitExtendedGrid read Count on this result
            // directly.
            return keys;
        }

        /// <summary>
        /// Looks up one catalog entry by calling TryGetValue on the private "catalog" dictionary
        /// through reflection. Returns null when the field or method is missing or the key is not
        /// found.
        /// </summary>
        private object GetTypeCatalogObject(string key)
        {
            // We need a mechanism via reflection to look up an entry of the TypeCatalog.catalog field...
            // ... so get the private field TypeCatalog.catalog
            object resultItem = null;
            // Looks up the same private field as GetTypeCatalogKeyCollection. It is fetched again
            // on each call, so InitExtendedGrid performs this reflection once per key.
            var fieldInfoDictionary = this.typeCatalog.GetType().GetField(
                "catalog", 
                BindingFlags.NonPublic | BindingFlags.Instance);
            if (Equals(fieldInfoDictionary, null) == false)
            {
                // ... and call TryGetValue on field Dictionary<string, Registration> catalog
                var dictionary = fieldInfoDictionary.GetValue(this.typeCatalog);
                if (dictionary != null)
                {
                    // TryGetValue is looked up by name only on the dictionary's runtime type.
                    var methodInfo = dictionary.GetType().GetMethod(
                        "TryGetValue", 
                        BindingFlags.NonPublic | BindingFlags.Public | BindingFlags.Instance);
                    if (Equals(methodInfo, null) == false)
                    {
                        // Reflection writes the out argument of TryGetValue back into this array.
                        // That is why the entry is read from index 1 after the call, not from
                        // resultItem.
                        var methodParamterList = new[] { key, resultItem };

                        // Invoke returns TryGetValue's bool boxed as object, hence the cast.
                        var success = (bool)methodInfo.Invoke(dictionary, methodParamterList);
                        if (success)
                        {
                            // Index 0 still holds the key and index 1 holds the entry returned
                            // through the out parameter.
                            resultItem = methodParamterList[1];
                        }
                    }
                }
            }

            // Null for a key that TryGetValue did not find, which leaves that row with only its
            // Key filled.
            return resultItem;
        }

        /// <summary>
        /// The plug-in name is added once, but the type counter goes up on every call. So plug-ins
        /// are counted as distinct names and types are counted per catalog row.
        /// </summary>
        private void AddPlugInToDictionary(string plugIn, Assembly assembly)
        {
            // The prefix test decides whether the name counts as IRW or as alien. Example:
            // "Torderel.Irw.Foo" goes to the IRW dictionary, and "Acme.Bar" goes to the alien one.
            if (plugIn.StartsWith("Torderel.Irw"))
            {
                if (!this.loadedIrwPlugIns.ContainsKey(plugIn))
                {
                    this.loadedIrwPlugIns.Add(plugIn, assembly);
                }

                // The counter goes up even when the name was already present, because each call
                // stands for one catalog row.
                this.loadedIrwTypes++;
            }
            else
            {
                if (!this.loadedAlienPlugIns.ContainsKey(plugIn))
                {
                    this.loadedAlienPlugIns.Add(plugIn, assembly);
                }

                this.loadedAlienTypes++;
            }
        }

        /// <summary>
        /// Only the first ConfigurationContextRef seen for a plug-in is kept; later rows for the
        /// same plug-in are ignored.
        /// </summary>
        private static void AddPlugInToList(string plugIn, string componentContextRef, Dictionary<string, string> dict)
        {
            // An existing entry wins, so the value stored for a plug-in is the one from the first
            // row in grid order.
            if (!dict.ContainsKey(plugIn))
            {
                dict.Add(plugIn, componentContextRef);
            }
        }

        /// <summary>
        /// Rebuilds all plug-in and type counts from the grid rows. Everything is cleared first
        /// because Refresh calls this again. It reads the TypeName, PlugInRef and
        /// ConfigurationContextRef columns, so the grid must have been built from entries that have
        /// those properties.
        /// </summary>
        private void InitStatistics()
        {
            // All four dictionaries are cleared before the rows are read, so every count describes
            // only the current grid.
            this.loadedIrwPlugIns.Clear();
            this.unloadedIrwPlugIns.Clear();
            this.loadedAlienPlugIns.Clear();
            this.unloadedAlienPlugIns.Clear();

            this.loadedIrwTypes = 0;
            this.unloadedIrwTypes = 0;
            this.loadedAlienTypes = 0;
            this.unloadedAlienTypes = 0;

            // The rows come from the grid, so this method depends on InitExtendedGrid having run
            // first in the same refresh.
            var rows = this.extendedGridTypeCatalog.GetRows();

            foreach (var row in rows)
            {
                // Each column is read from the row's DataRowView. A null cell yields null from the
                // as cast.
                var key = ((DataRowView)row.BindedObject).Row["Key"] as string;
                var typeName = ((DataRowView)row.BindedObject).Row["TypeName"] as string;
                var plugIn = ((DataRowView)row.BindedObject).Row["PlugInRef"] as string;
                var configurationContextRef = ((DataRowView)row.BindedObject).Row["ConfigurationContextRef"] as string;

                // A row with a plug-in reference counts as loaded or unloaded depending on the
                // plug-in manager. A row without one counts as loaded only if its type can be
                // resolved, and it is then grouped under its assembly's simple name.
                if (!(string.IsNullOrEmpty(plugIn)))
                {
                    // The manager's plug-in list decides loaded versus unloaded; a type that
                    // cannot be resolved does not change that decision.
                    if (this.plugInManager.PlugIns.Contains(plugIn))
                    {
                        // A row that names a loaded plug-in but has no TypeName is not counted in
                        // any dictionary or counter.
                        if (typeName != null)
                        {
                            // Type.GetType is tried first, and the catalog resolves the type only
                            // if that returns null. A loaded plug-in whose type still cannot be
                            // resolved is recorded with a null assembly, so it still counts as
                            // loaded.
                            var registeredType = Type.GetType(typeName) ?? this.typeCatalog.GetRegisteredType(key, true);
                            if (registeredType != null)
                            {
                                this.AddPlugInToDictionary(plugIn, registeredType.Assembly);
                            }
                            else
                            {
                                this.AddPlugInToDictionary(plugIn, null);
                            }
                        }
                    }
                    else
                    {
                        // Unloaded plug-ins are sorted into IRW or alien with Contains, but loaded
                        // ones are sorted with StartsWith in AddPlugInToDictionary. Keep both
                        // tests in mind when changing the prefix rule.
                        if (plugIn.Contains("Torderel.Irw"))
                        {
                            // Both the plug-in name and the type counter are recorded, but the
                            // dictionary keeps only the first ConfigurationContextRef.
                            AddPlugInToList(plugIn, configurationContextRef, this.unloadedIrwPlugIns);
                            this.unloadedIrwTypes++;
                        }
                        else
                        {
                            AddPlugInToList(plugIn, configurationContextRef, this.unloadedAlienPlugIns);
                            this.unloadedAlienTypes++;
                        }
                    }
                }
                else if (!string.IsNullOrEmpty(typeName))
                {
                    // Rows with neither PlugInRef nor TypeName, and rows whose type cannot be
                    // resolved, are not counted at all.
                    var registeredType = Type.GetType(typeName) ?? this.typeCatalog.GetRegisteredType(key, false);
                    if (registeredType != null)
                    {
                        // Grouping by the assembly's simple name makes several types from one
                        // assembly count as one plug-in. Example: two types in assembly "Foo" add
                        // one name and two types.
                        var plugInAssemblyName = registeredType.Assembly.GetName().Name;
                        this.AddPlugInToDictionary(plugInAssemblyName, registeredType.Assembly);
                    }
                }
            }

            // Example: 3 loaded IRW, 1 loaded alien, 2 unloaded IRW and 0 unloaded alien plug-ins
            // give "4 PlugIns of 6 loaded:".
            var plugInsLoaded = this.loadedIrwPlugIns.Count + this.loadedAlienPlugIns.Count;
            // Example: 3 loaded and 2 unloaded names give a total of 5, which becomes
            // progressBar1's Maximum below.
            var plugInsTotal = this.loadedIrwPlugIns.Count + this.loadedAlienPlugIns.Count + this.unloadedIrwPlugIns.Count + this.unloadedAlienPlugIns.Count;
            this.labelStatistic1.Text = string.Format(CultureInfo.InvariantCulture, "{0} PlugIns of {1} loaded:", plugInsLoaded, plugInsTotal);
            var irwPlugInsLoaded = this.loadedIrwPlugIns.Count;
            var irwPlugInsTotal = this.loadedIrwPlugIns.Count + this.unloadedIrwPlugIns.Count;
            this.labelStatistic2.Text = string.Format(CultureInfo.InvariantCulture, "{0} IRW-PlugIns of {1} loaded:", irwPlugInsLoaded, irwPlugInsTotal);
            // Example: 7 loaded IRW, 2 loaded alien and 4 unloaded IRW types give "9 Types of 13
            // loaded:".
            var typesLoaded = this.loadedIrwTypes + this.loadedAlienTypes;
            var typesTotal = this.loadedIrwTypes + this.loadedAlienTypes + this.unloadedIrwTypes + this.unloadedAlienTypes;
            this.labelStatistic3.Text = string.Format(CultureInfo.InvariantCulture, "{0} Types of {1} loaded:", typesLoaded, typesTotal);
            var irwTypesLoaded = this.loadedIrwTypes;
            var irwTypesTotal = this.loadedIrwTypes + this.unloadedIrwTypes;
            this.labelStatistic4.Text = string.Format(CultureInfo.InvariantCulture, "{0} IRW-Types of {1} loaded:", irwTypesLoaded, irwTypesTotal);

            // Each bar takes the same loaded and total figures as the label next to it.
            this.progressBar1.Minimum = 0;
            // Each Value is a subset of its Maximum, so it stays in range. With no plug-ins both
            // are 0 and the bar shows empty.
            this.progressBar1.Maximum = this.loadedIrwPlugIns.Count + this.loadedAlienPlugIns.Count + this.unloadedIrwPlugIns.Count + this.unloadedAlienPlugIns.Count;
            this.progressBar1.Value = this.loadedIrwPlugIns.Count + this.loadedAlienPlugIns.Count;

            this.progressBar2.Minimum = 0;
            this.progressBar2.Maximum = this.loadedIrwPlugIns.Count + this.unloadedIrwPlugIns.Count;
            // The IRW bar counts only IRW dictionaries, so the alien plug-ins do not appear in it.
            this.progressBar2.Value = this.loadedIrwPlugIns.Count;

            this.progressBar3.Minimum = 0;
            this.progressBar3.Maximum = this.loadedIrwTypes + this.loadedAlienTypes + this.unloadedIrwTypes + this.unloadedAlienTypes;
            // Type bars use the row counters, not the dictionary sizes, so they can exceed the
            // plug-in bars.
            this.progressBar3.Value = this.loadedIrwTypes + this.loadedAlienTypes;

            this.progressBar4.Minimum = 0;
            this.progressBar4.Maximum = this.loadedIrwTypes + this.unloadedIrwTypes;
            // With no IRW types, Maximum and Value are both 0.
            this.progressBar4.Value = this.loadedIrwTypes;

            // Assembly counts are refreshed last, as part of every statistics rebuild.
            this.InitAssemblyInfoText();
        }

        /// <summary>
        /// Counts the assemblies in the current AppDomain whose simple name is not a registered
        /// plug-in. The list is cleared first so repeated refreshes do not duplicate entries.
        /// </summary>
        private void InitAssemblyInfoText()
        {
            this.assemblyList.Clear();

            int countIrwAssemblies = 0;
            int countTorderelAssemblies = 0;
            int countSystemAssemblies = 0;
            int countUnknownAssembies = 0;

            // This is a snapshot of the assemblies loaded in the current AppDomain at the time of
            // the refresh.
            var assemblies = AppDomain.CurrentDomain.GetAssemblies();
            // With an empty array the loop is skipped and the label shows zero for every group.
            if (assemblies.Length > 0)
            {
                foreach (var assembly in assemblies)
                {
                    var name = assembly.GetName().Name;

                    // Assemblies whose simple name matches a registered plug-in name are skipped,
                    // so plug-in assemblies are left out of every group.
                    if (!this.plugInManager.PlugIns.Contains(name))
                    {
                        this.assemblyList.Add(assembly);

                        // "Torderel.Irw" has to be tested before "Torderel", because every IRW
                        // name also starts with "Torderel" and would otherwise be counted there.
                        if (name.StartsWith("Torderel.Irw"))
                        {
                            countIrwAssemblies++;
                        }
                        else if (name.StartsWith("Torderel"))
                        {
                            countTorderelAssemblies++;
                        }
                        else if (name.StartsWith("System"))
                        { 
                            countSystemAssemblies++;
                        }
                        else
                        {
                            countUnknownAssembies++;
                        }
                    }
                }
            }

            // Every assembly added to assemblyList raises exactly one of the four counters, so
            // this sum equals assemblyList.Count.
            var countAssemblies = countIrwAssemblies +
                countTorderelAssemblies +
                countSystemAssemblies +
                countUnknownAssembies;
            // Example: 2, 5, 30 and 4 give "41 loaded Assemblies (no plug ins) found. 2 Irw, 5
            // Torderel, 30 System, 4 Unknown ".
            this.labelAssemblyInfos.Text = string.Format(
                CultureInfo.InvariantCulture, "{0} loaded Assemblies (no plug ins) found. {1} Irw, {2} Torderel, {3} System, {4} Unknown ",
                countAssemblies,
                countIrwAssemblies,
                countTorderelAssemblies,
                countSystemAssemblies,
                countUnknownAssembies);
        }

        #endregion Helper ============================================================================================

        #region Windows Form Designer generated code ---------------------------------------------------------------

        /// <summary>
        /// Owns the grid's context menu strip and is disposed in Dispose.
        /// </summary>
        private IContainer components;
        private SplitContainer splitContainer1;
        private SplitContainer splitContainer2;
        private Button buttonClose;
        private Button buttonRefresh;
        /// <summary>
        /// Bound to a DataSet by InitExtendedGrid, and read back by InitStatistics, the export and
        /// the Run WorkItem handlers.
        /// </summary>
        private ExtendedGrid extendedGridTypeCatalog;
        private Button buttonAssemlyLoaderInfo;
        private SplitContainer splitContainer3;
        private Label labelWelcome;
        private ProgressBar progressBar4;
        private ProgressBar progressBar3;
        private ProgressBar progressBar2;
        private ProgressBar progressBar1;
        private Label labelStatistic3;
        private Label labelStatistic2;
        private Label labelStatistic1;
        /// <summary>
        /// Shows the legend for the Khaki row colour set in InitExtendedGrid.
        /// </summary>
        private Label label1;
        private PictureBox pictureBox1;
        private Button buttonNotLoadedPlugIns;
        private Button buttonLoadedPlugIns;
        private Label labelAssemblyInfos;
        private Label labelStatistic4;
        /// <summary>
        /// Attached to the grid as its ContextMenuStrip; its only item starts the WorkItem-list
        /// export.
        /// </summary>
        private ContextMenuStrip contextMenuStripGrid;
        private ToolStripMenuItem exportWorkItemListToolStripMenuItem;
        /// <summary>
        /// Shown or hidden by ShowOrHideRunWorkItemButton depending on the first selected row's
        /// key.
        /// </summary>
        private Button buttonRunWorkItem;

        /// <summary>
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(TypeCatalogForm));
            this.splitContainer1 = new System.Windows.Forms.SplitContainer();
            this.splitContainer3 = new System.Windows.Forms.SplitContainer();
            this.buttonRunWorkItem = new System.Windows.Forms.Button();
            this.pictureBox1 = new System.Windows.Forms.PictureBox();
            this.label1 = new System.Windows.Forms.Label();
            this.labelWelcome = new System.Windows.Forms.Label();
            this.labelAssemblyInfos = new System.Windows.Forms.Label();
            this.progressBar4 = new System.Windows.Forms.ProgressBar();
            this.progressBar3 = new System.Windows.Forms.ProgressBar();
            this.progressBar2 = new System.Windows.Forms.ProgressBar();
            this.progressBar1 = new System.Windows.Forms.ProgressBar();
            this.labelStatistic4 = new System.Windows.Forms.Label();
            this.labelStatistic3 = new System.Windows.Forms.Label();
            this.labelStatistic2 = new System.Windows.Forms.Label();
            this.labelStatistic1 = new System.Windows.Forms.Label();
            this.splitContainer2 = new System.Windows.Forms.SplitContainer();
            this.extendedGridTypeCatalog = new Torderel.Framework.Windows.Controls.ExtendedGrid();
            this.contextMenuStripGrid = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.exportWorkItemListToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.buttonNotLoadedPlugIns = new System.Windows.Forms.Button();
            this.buttonLoadedPlugIns = new System.Windows.Forms.Button();
            this.buttonAssemlyLoaderInfo = new System.Windows.Forms.Button();
            this.buttonRefresh = new System.Windows.Forms.Button();
            this.buttonClose = new System.Windows.Forms.Button();
            this.splitContainer1.Panel1.SuspendLayout();
            this.splitContainer1.Panel2.SuspendLayout();
            this.splitContainer1.SuspendLayout();
            this.splitContainer3.Panel1.SuspendLayout();
            this.splitContainer3.Panel2.SuspendLayout();
            this.splitContainer3.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).BeginInit();
            this.splitContainer2.Panel1.SuspendLayout();
            this.splitContainer2.Panel2.SuspendLayout();
            this.splitContainer2.SuspendLayout();
            this.contextMenuStripGrid.SuspendLayout();
            this.SuspendLayout();
            // 
            // splitContainer1
            // 
            this.splitContainer1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.splitContainer1.FixedPanel = System.Windows.Forms.FixedPanel.Panel1;
            this.splitContainer1.IsSplitterFixed = true;
            this.splitContainer1.Location = new System.Drawing.Point(0, 0);
            this.splitContainer1.Name = "splitContainer1";
            this.splitContainer1.Orientation = System.Windows.Forms.Orientation.Horizontal;
            // 
            // splitContainer1.Panel1
            // 
            this.splitContainer1.Panel1.Controls.Add(this.splitContainer3);
            // 
            // splitContainer1.Panel2
            // 
            this.splitContainer1.Panel2.Controls.Add(this.splitContainer2);
            this.splitContainer1.Size = new System.Drawing.Size(792, 573);
            this.splitContainer1.SplitterDistance = 149;
            this.splitContainer1.TabIndex = 0;
            // 
            // splitContainer3
            // 
            this.splitContainer3.Dock = System.Windows.Forms.DockStyle.Fill;
            this.splitContainer3.Location = new System.Drawing.Point(0, 0);
            this.splitContainer3.Name = "splitContainer3";
            // 
            // splitContainer3.Panel1
            // 
            this.splitContainer3.Panel1.Controls.Add(this.pictureBox1);
            this.splitContainer3.Panel1.Controls.Add(this.label1);
            this.splitContainer3.Panel1.Controls.Add(this.labelWelcome);
            // 
            // splitContainer3.Panel2
            // 
            this.splitContainer3.Panel2.Controls.Add(this.labelAssemblyInfos);
            this.splitContainer3.Panel2.Controls.Add(this.progressBar4);
            this.splitContainer3.Panel2.Controls.Add(this.progressBar3);
            this.splitContainer3.Panel2.Controls.Add(this.progressBar2);
            this.splitContainer3.Panel2.Controls.Add(this.progressBar1);
            this.splitContainer3.Panel2.Controls.Add(this.labelStatistic4);
            this.splitContainer3.Panel2.Controls.Add(this.labelStatistic3);
            this.splitContainer3.Panel2.Controls.Add(this.labelStatistic2);
            this.splitContainer3.Panel2.Controls.Add(this.labelStatistic1);
            this.splitContainer3.Size = new System.Drawing.Size(792, 149);
            this.splitContainer3.SplitterDistance = 283;
            this.splitContainer3.TabIndex = 0;
            // 
            // buttonRunWorkItem
            //
            this.buttonRunWorkItem.BackColor = System.Drawing.Color.FromArgb(
                ((int)(((byte)(192)))),
                ((int)(((byte)(255)))),
                ((int)(((byte)(255)))));
            this.buttonRunWorkItem.Location = new System.Drawing.Point(248, 9);
            this.buttonRunWorkItem.Name = "buttonRunWorkItem";
            this.buttonRunWorkItem.Size = new System.Drawing.Size(86, 23);
            this.buttonRunWorkItem.TabIndex = 9;
            this.buttonRunWorkItem.Text = "Run WorkItem";
            this.buttonRunWorkItem.UseVisualStyleBackColor = false;
            this.buttonRunWorkItem.Click += new System.EventHandler(this.ButtonRunWorkItemClick);
            // 
            // pictureBox1
            // 
            this.pictureBox1.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("pictureBox1.BackgroundImage")));
            this.pictureBox1.Location = new System.Drawing.Point(16, 9);
            this.pictureBox1.Name = "pictureBox1";
            this.pictureBox1.Size = new System.Drawing.Size(53, 50);
            this.pictureBox1.TabIndex = 8;
            this.pictureBox1.TabStop = false;
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(13, 89);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(165, 13);
            this.label1.TabIndex = 7;
            this.label1.Text = "Yellow entries are already loaded.";
            // 
            // labelWelcome
            // 
            this.labelWelcome.AutoSize = true;
            this.labelWelcome.Location = new System.Drawing.Point(13, 69);
            this.labelWelcome.Name = "labelWelcome";
            this.labelWelcome.Size = new System.Drawing.Size(74, 13);
            this.labelWelcome.TabIndex = 6;
            this.labelWelcome.Text = "labelWelcome";
            // 
            // labelAssemblyInfos
            // 
            this.labelAssemblyInfos.AutoSize = true;
            this.labelAssemblyInfos.Location = new System.Drawing.Point(9, 125);
            this.labelAssemblyInfos.Name = "labelAssemblyInfos";
            this.labelAssemblyInfos.Size = new System.Drawing.Size(96, 13);
            this.labelAssemblyInfos.TabIndex = 14;
            this.labelAssemblyInfos.Text = "Assembly-Info Text";
            // 
            // progressBar4
            // 
            this.progressBar4.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.progressBar4.BackColor = System.Drawing.Color.White;
            this.progressBar4.ForeColor = System.Drawing.Color.Lime;
            this.progressBar4.Location = new System.Drawing.Point(183, 92);
            this.progressBar4.Name = "progressBar4";
            this.progressBar4.Size = new System.Drawing.Size(311, 23);
            this.progressBar4.Step = 1;
            this.progressBar4.Style = System.Windows.Forms.ProgressBarStyle.Continuous;
            this.progressBar4.TabIndex = 13;
            // 
            // progressBar3
            // 
            this.progressBar3.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.progressBar3.BackColor = System.Drawing.Color.White;
            this.progressBar3.ForeColor = System.Drawing.Color.Lime;
            this.progressBar3.Location = new System.Drawing.Point(183, 63);
            this.progressBar3.Name = "progressBar3";
            this.progressBar3.Size = new System.Drawing.Size(311, 23);
            this.progressBar3.Step = 1;
            this.progressBar3.Style = System.Windows.Forms.ProgressBarStyle.Continuous;
            this.progressBar3.TabIndex = 12;
            // 
            // progressBar2
            // 
            this.progressBar2.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.progressBar2.BackColor = System.Drawing.Color.White;
            this.progressBar2.ForeColor = System.Drawing.Color.Lime;
            this.progressBar2.Location = new System.Drawing.Point(183, 34);
            this.progressBar2.Name = "progressBar2";
            this.progressBar2.Size = new System.Drawing.Size(311, 23);
            this.progressBar2.Step = 1;
            this.progressBar2.Style = System.Windows.Forms.ProgressBarStyle.Continuous;
            this.progressBar2.TabIndex = 11;
            // 
            // progressBar1
            // 
            this.progressBar1.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.progressBar1.BackColor = System.Drawing.Color.White;
            this.progressBar1.ForeColor = System.Drawing.Color.Lime;
            this.progressBar1.Location = new System.Drawing.Point(183, 5);
            this.progressBar1.Name = "progressBar1";
            this.progressBar1.Size = new System.Drawing.Size(311, 23);
            this.progressBar1.Step = 1;
            this.progressBar1.Style = System.Windows.Forms.ProgressBarStyle.Continuous;
            this.progressBar1.TabIndex = 10;
            // 
            // labelStatistic4
            // 
            this.labelStatistic4.AutoSize = true;
            this.labelStatistic4.Location = new System.Drawing.Point(8, 96);
            this.labelStatistic4.Name = "labelStatistic4";
            this.labelStatistic4.Size = new System.Drawing.Size(159, 13);
            this.labelStatistic4.TabIndex = 9;
            this.labelStatistic4.Text = "XXX IRW-Types of XXX loaded:";
            // 
            // labelStatistic3
            // 
            this.labelStatistic3.AutoSize = true;
            this.labelStatistic3.Location = new System.Drawing.Point(9, 66);
            this.labelStatistic3.Name = "labelStatistic3";
            this.labelStatistic3.Size = new System.Drawing.Size(134, 13);
            this.labelStatistic3.TabIndex = 8;
            this.labelStatistic3.Text = "XXX Types of XXX loaded:";
            // 
            // labelStatistic2
            // 
            this.labelStatistic2.AutoSize = true;
            this.labelStatistic2.Location = new System.Drawing.Point(8, 37);
            this.labelStatistic2.Name = "labelStatistic2";
            this.labelStatistic2.Size = new System.Drawing.Size(151, 13);
            this.labelStatistic2.TabIndex = 7;
            this.labelStatistic2.Text = "XX IRW-PlugIns of XX loaded:";
            // 
            // labelStatistic1
            // 
            this.labelStatistic1.AutoSize = true;
            this.labelStatistic1.Location = new System.Drawing.Point(8, 9);
            this.labelStatistic1.Name = "labelStatistic1";
            this.labelStatistic1.Size = new System.Drawing.Size(126, 13);
            this.labelStatistic1.TabIndex = 6;
            this.labelStatistic1.Text = "XX PlugIns of XX loaded:";
            // 
            // splitContainer2
            // 
            this.splitContainer2.Dock = System.Windows.Forms.DockStyle.Fill;
            this.splitContainer2.FixedPanel = System.Windows.Forms.FixedPanel.Panel2;
            this.splitContainer2.IsSplitterFixed = true;
            this.splitContainer2.Location = new System.Drawing.Point(0, 0);
            this.splitContainer2.Name = "splitContainer2";
            this.splitContainer2.Orientation = System.Windows.Forms.Orientation.Horizontal;
            // 
            // splitContainer2.Panel1
            // 
            this.splitContainer2.Panel1.Controls.Add(this.extendedGridTypeCatalog);
            // 
            // splitContainer2.Panel2
            // 
            this.splitContainer2.Panel2.Controls.Add(this.buttonRunWorkItem);
            this.splitContainer2.Panel2.Controls.Add(this.buttonNotLoadedPlugIns);
            this.splitContainer2.Panel2.Controls.Add(this.buttonLoadedPlugIns);
            this.splitContainer2.Panel2.Controls.Add(this.buttonAssemlyLoaderInfo);
            this.splitContainer2.Panel2.Controls.Add(this.buttonRefresh);
            this.splitContainer2.Panel2.Controls.Add(this.buttonClose);
            this.splitContainer2.Size = new System.Drawing.Size(792, 420);
            this.splitContainer2.SplitterDistance = 375;
            this.splitContainer2.TabIndex = 0;
            // 
            // extendedGridTypeCatalog
            // 
            this.extendedGridTypeCatalog.BodyContextMenuKey = null;
            this.extendedGridTypeCatalog.CommandBarHost = null;
            this.extendedGridTypeCatalog.ContextMenuStrip = this.contextMenuStripGrid;
            this.extendedGridTypeCatalog.DataSourceChangedOption =
                Torderel.Framework.Windows.Controls.DataSourceChangedOptions.DefaultSorting;
            this.extendedGridTypeCatalog.DefaultSettingsContextKey = null;
            this.extendedGridTypeCatalog.Dock = System.Windows.Forms.DockStyle.Fill;
            this.extendedGridTypeCatalog.FilterVisible = true;
            this.extendedGridTypeCatalog.GridSettingsChanged = true;
            this.extendedGridTypeCatalog.GroupByBoxVisible = true;
            this.extendedGridTypeCatalog.GroupByRowContextMenuKey = null;
            this.extendedGridTypeCatalog.HeaderContextMenuKey = null;
            this.extendedGridTypeCatalog.HeadersStyle =
                Torderel.Framework.Windows.Controls.GridHeadersStyle.Default;
            this.extendedGridTypeCatalog.InputDataPrompt = "Bitte geben Sie ein Filterkriterium ein.";
            this.extendedGridTypeCatalog.Key = null;
            this.extendedGridTypeCatalog.Location = new System.Drawing.Point(0, 0);
            this.extendedGridTypeCatalog.MenuStyle = Torderel.Framework.Windows.Controls.MenuStyle.Default;
            this.extendedGridTypeCatalog.MouseHoverEffectRows = true;
            this.extendedGridTypeCatalog.Name = "extendedGridTypeCatalog";
            this.extendedGridTypeCatalog.NoDataPrompt = "null";
            this.extendedGridTypeCatalog.OwnerWorkItem = null;
            this.extendedGridTypeCatalog.PrintTorderelIcon = false;
            this.extendedGridTypeCatalog.PrintFooter = false;
            this.extendedGridTypeCatalog.PrintHeader = false;
            this.extendedGridTypeCatalog.PrintOrientationLandscape = false;
            this.extendedGridTypeCatalog.ResetColumnCaption = true;
            this.extendedGridTypeCatalog.SelectedValue = null;
            this.extendedGridTypeCatalog.SimpleSearchProvider = null;
            this.extendedGridTypeCatalog.SingleBand = true;
            this.extendedGridTypeCatalog.Size = new System.Drawing.Size(792, 375);
            this.extendedGridTypeCatalog.TabIndex = 2;
            this.extendedGridTypeCatalog.UseDefaultColors = true;
            this.extendedGridTypeCatalog.ValueMember = null;
            this.extendedGridTypeCatalog.SelectionChanged +=
                new System.EventHandler<Torderel.Framework.Windows.Controls.SelectionChangedEventArgs>(
                    this.ExtendedGridTypeCatalogSelectionChanged);
            // 
            // contextMenuStripGrid
            // 
            this.contextMenuStripGrid.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.exportWorkItemListToolStripMenuItem});
            this.contextMenuStripGrid.Name = "contextMenuStripGrid";
            this.contextMenuStripGrid.Size = new System.Drawing.Size(188, 26);
            // 
            // exportWorkItemListToolStripMenuItem
            // 
            this.exportWorkItemListToolStripMenuItem.Image = global::Torderel.Irw.SystemComponents.AppFrame.Diagnostics.Properties.Resources.Navigation_Pfeil_Nach_Rechts_E74_16x16;
            this.exportWorkItemListToolStripMenuItem.Name = "exportWorkItemListToolStripMenuItem";
            this.exportWorkItemListToolStripMenuItem.Size = new System.Drawing.Size(187, 22);
            this.exportWorkItemListToolStripMenuItem.Text = "Export WorkItem-List";
            this.exportWorkItemListToolStripMenuItem.Click += new System.EventHandler(this.ExportWorkItemListToolStripMenuItemClick);
            // 
            // buttonNotLoadedPlugIns
            // 
            this.buttonNotLoadedPlugIns.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.buttonNotLoadedPlugIns.BackColor = System.Drawing.SystemColors.Control;
            this.buttonNotLoadedPlugIns.Location = new System.Drawing.Point(517, 9);
            this.buttonNotLoadedPlugIns.Name = "buttonNotLoadedPlugIns";
            this.buttonNotLoadedPlugIns.Size = new System.Drawing.Size(112, 23);
            this.buttonNotLoadedPlugIns.TabIndex = 13;
            this.buttonNotLoadedPlugIns.Text = "Not loaded PlugIns";
            this.buttonNotLoadedPlugIns.UseVisualStyleBackColor = false;
            this.buttonNotLoadedPlugIns.Click += new System.EventHandler(this.ButtonNotLoadedPlugInsClick);
            // 
            // buttonLoadedPlugIns
            // 
            this.buttonLoadedPlugIns.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.buttonLoadedPlugIns.BackColor = System.Drawing.SystemColors.Control;
            this.buttonLoadedPlugIns.Location = new System.Drawing.Point(397, 9);
            this.buttonLoadedPlugIns.Name = "buttonLoadedPlugIns";
            this.buttonLoadedPlugIns.Size = new System.Drawing.Size(103, 23);
            this.buttonLoadedPlugIns.TabIndex = 12;
            this.buttonLoadedPlugIns.Text = "Loaded PlugIns";
            this.buttonLoadedPlugIns.UseVisualStyleBackColor = false;
            this.buttonLoadedPlugIns.Click += new System.EventHandler(this.ButtonLoadedPlugInsClick);
            // 
            // buttonAssemlyLoaderInfo
            // 
            this.buttonAssemlyLoaderInfo.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.buttonAssemlyLoaderInfo.BackColor = System.Drawing.SystemColors.Control;
            this.buttonAssemlyLoaderInfo.Location = new System.Drawing.Point(645, 8);
            this.buttonAssemlyLoaderInfo.Name = "buttonAssemlyLoaderInfo";
            this.buttonAssemlyLoaderInfo.Size = new System.Drawing.Size(135, 23);
            this.buttonAssemlyLoaderInfo.TabIndex = 11;
            this.buttonAssemlyLoaderInfo.Text = "Info AssemblyLoader";
            this.buttonAssemlyLoaderInfo.UseVisualStyleBackColor = false;
            this.buttonAssemlyLoaderInfo.Click += new System.EventHandler(this.ButtonAssemlyLoaderInfoClick);
            // 
            // buttonRefresh
            // 
            this.buttonRefresh.BackColor = System.Drawing.SystemColors.Control;
            this.buttonRefresh.Image = ((System.Drawing.Image)(resources.GetObject("buttonRefresh.Image")));
            this.buttonRefresh.Location = new System.Drawing.Point(108, 8);
            this.buttonRefresh.Name = "buttonRefresh";
            this.buttonRefresh.Size = new System.Drawing.Size(80, 23);
            this.buttonRefresh.TabIndex = 3;
            this.buttonRefresh.Text = "Refresh";
            this.buttonRefresh.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageBeforeText;
            this.buttonRefresh.UseVisualStyleBackColor = false;
            this.buttonRefresh.Click += new System.EventHandler(this.ButtonRefreshClick);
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
            this.buttonClose.Click += new System.EventHandler(this.ButtonCloseClick);
            // 
            // TypeCatalogForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.FromArgb(
                ((int)(((byte)(216)))),
                ((int)(((byte)(231)))),
                ((int)(((byte)(190)))));
            this.ClientSize = new System.Drawing.Size(792, 573);
            this.Controls.Add(this.splitContainer1);
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MinimumSize = new System.Drawing.Size(800, 600);
            this.Name = "TypeCatalogForm";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Diagnostics - TypeCatalog";
            this.Load += new System.EventHandler(this.TypeCatalogFormLoad);
            this.splitContainer1.Panel1.ResumeLayout(false);
            this.splitContainer1.Panel2.ResumeLayout(false);
            this.splitContainer1.ResumeLayout(false);
            this.splitContainer3.Panel1.ResumeLayout(false);
            this.splitContainer3.Panel1.PerformLayout();
            this.splitContainer3.Panel2.ResumeLayout(false);
            this.splitContainer3.Panel2.PerformLayout();
            this.splitContainer3.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).EndInit();
            this.splitContainer2.Panel1.ResumeLayout(false);
            this.splitContainer2.Panel2.ResumeLayout(false);
            this.splitContainer2.ResumeLayout(false);
            this.contextMenuStripGrid.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        #endregion
    }
}
