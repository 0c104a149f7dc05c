/*
 * Shows the state entries of one work item as a two-level browser. On load and on Refresh, every
 * key of stateWorkItem.State is copied into a fresh key/value/type table that is bound to the left
 * grid. Selecting a row looks that key up again and shows its value in the right grid, chosen by
 * type: a DataObjectSet shows one of its lists, with a combo box to switch lists; an IVirtualList
 * is paged through an ExtendedDataSource; any other value is bound directly and put into the
 * property grid. Rows of the right grid feed the property grid, and double clicks open a modal
 * viewer picked by DiagnosticsCockpitWorkItem.UseRuntimeObjectExplorer. currentDataObjectSet and
 * extendedDataSource carry state between these handlers, and the form closes when either work item
 * terminates.
 */
using System;
using System.Windows.Forms;
using System.Data;
using System.Globalization;
using System.Drawing;
using Torderel.Framework.Windows.Controls;
using Torderel.Framework.WorkItemModel;
using Torderel.Framework.Data.DataObjects;
using Torderel.Framework.Data;
using DataObject = Torderel.Framework.Data.DataObjects.DataObject;

namespace Torderel.Irw.SystemComponents.AppFrame.Diagnostics
{
    /// <summary>
    /// StatForm. 
    /// </summary>
    internal partial class StateForm : Form
    {
        /// <summary>
        /// Passed as the first argument to every PropertyGridForm and RuntimeObjectExplorerForm
        /// this form opens; its termination closes the form.
        /// </summary>
        private readonly WorkItem parentWorkItem;
        /// <summary>
        /// Work item whose State dictionary is listed; handlers read its entries again by key each
        /// time rather than caching them.
        /// </summary>
        private readonly WorkItem stateWorkItem;
        /// <summary>
        /// Set only by InitComboDataObjectSet and reset to null on every state entry selection;
        /// while it is null the combo box handler does nothing.
        /// </summary>
        private DataObjectSet currentDataObjectSet;
        /// <summary>
        /// Owned by this form: the previous instance is disposed before a new virtual list is
        /// bound, and the last one is disposed in Dispose.
        /// </summary>
        private ExtendedDataSource extendedDataSource;
        private ToolTip refreshToolTip;

        /// <summary>
        /// StatusDataForm constructor.
        /// </summary>
        /// <param name="parentWorkItem">WorkItem instance.</param>
        /// <param name="stateWorkItem">Workitem to display state.</param>
        public StateForm(WorkItem parentWorkItem, WorkItem stateWorkItem)
        {
            this.parentWorkItem = parentWorkItem;
            this.stateWorkItem = stateWorkItem;

            // Must run before the lines below, which use the controls it creates.
            InitializeComponent();

            // The list chooser stays hidden until a DataObjectSet entry is selected.
            comboBoxDataObjectSet.Visible = false;
            labelDataObjectSet.Visible = false;

            // Init tooltips
            refreshToolTip = new ToolTip();
            refreshToolTip.SetToolTip(buttonRefresh, "Refresh");

            // Default colors are turned off before custom ones are assigned; these green shades
            // match the form's background and the property grid's line color.
            extendedGridStateEntries.UseDefaultColors = false;
            extendedGridStateEntries.RowAlternateBackColor = Color.FromArgb(216, 231, 190);
            extendedGridStateEntries.SelectionBackColor = Color.FromArgb(165, 200, 130);

            // Blue shades set the object grid apart from the state-entries grid.
            extendedGridStateObject.UseDefaultColors = false;
            extendedGridStateObject.RowAlternateBackColor = Color.FromKnownColor(KnownColor.LightBlue);
            extendedGridStateObject.SelectionBackColor = Color.FromKnownColor(KnownColor.SkyBlue);

            // Add Event Handler for proper Termination       
            this.parentWorkItem.Terminated += OnParentWorkItemTerminated;
            // Both handlers just call Close, so the form never keeps showing state of a terminated
            // work item.
            this.stateWorkItem.Terminated += OnStateWorkItemTerminated;
        }

        ///<summary>
        ///Dispose this instance.
        ///</summary>
        protected override void Dispose(bool disposing)
        {
            // The IsDisposed check keeps the tooltip and data source from being disposed a second
            // time.
            if (disposing && !IsDisposed)
            {
                if (refreshToolTip != null)
                {
                    refreshToolTip.Dispose();
                    refreshToolTip = null;
                }

                if (extendedDataSource != null)
                {
                    extendedDataSource.Dispose();
                    extendedDataSource = null;
                }
            }
            // The container disposes what was created with it in InitializeComponent, such as the
            // binding source and the context menu.
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Eventhandler on Parent WorkItem terminated.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void OnParentWorkItemTerminated(object sender, EventArgs e)
        {
            Close();
        }

        /// <summary>
        /// Eventhandler on State WorkItem terminated.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void OnStateWorkItemTerminated(object sender, EventArgs e)
        {
            Close();
        }

        /// <summary>
        /// Listen initialisieren/ Form wird sichtbar.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void StateFormLoad(object sender, EventArgs e)
        {
            // Load and Refresh run the same two steps; the table is rebuilt from scratch, so keys
            // added or removed since the last run appear.
            InitWelcomeText();
            InitExtendedGridStateEntries();
        }

        /// <summary>
        /// Refresh der Listen.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void ButtonRefreshClick(object sender, EventArgs e)
        {
            InitWelcomeText();
            InitExtendedGridStateEntries();
        }

        /// <summary>
        /// close Button Click.
        /// </summary>
        private void ButtonCloseClick(object sender, EventArgs e)
        {
            Close();
        }

        #region PropertyGrid stuff

        /// <summary>
        /// View the property in selected grid item in context menu.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void ViewPropertyToolStripMenuItemClick(object sender, EventArgs e)
        {
            // With no object in the property grid the click does nothing; the message box appears
            // only when an object is shown but no row is selected.
            if (propertyGridStateObject.SelectedObject != null)
            {
                if (propertyGridStateObject.SelectedGridItem != null)
                {
                    // Only the selected row's value is opened, in a modal form titled with the
                    // row's label; the using block disposes the form once the dialog closes.
                    using (PropertyGridForm propertyForm = new PropertyGridForm(parentWorkItem, propertyGridStateObject.SelectedGridItem.Value))
                    {
                        propertyForm.ObjectName = propertyGridStateObject.SelectedGridItem.Label;
                        propertyForm.ShowDialog(this);
                    }
                }
                else
                {
                    MessageBox.Show(this, "No grid item is selected", "Show selected grid item", MessageBoxButtons.OK, MessageBoxIcon.Information);
                }
            }
        }

        #endregion


        #region ExtendedGrid stuff

        /// <summary>
        /// Updates extendedGridStateObject.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void ExtendedGridStateEntriesSelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // Only a selected data row is handled; any other selection clears the property grid.
            if (e.Selection != null && e.Selection.Rows.Count > 0 && e.Selection.Rows[0].IsDataRow)
            {
                // Cleared first, so the previous entry's object does not stay visible when the new
                // entry is a list rather than a plain object.
                propertyGridStateObject.SelectedObject = null;

                // Key der Statusvariante ermitteln.
                string stateKey = ((DataRowView)e.Selection.Rows[0].BindedObject).Row["State Key"] as string;

                // The as cast yields null for any other type, which sends control to the
                // virtual-list check.
                var dos = stateWorkItem.State[stateKey] as DataObjectSet;

                try
                {
                    // Chooser state is reset before branching, so it is visible only when the
                    // DataObjectSet branch completes.
                    comboBoxDataObjectSet.Visible = false;
                    labelDataObjectSet.Visible = false;
                    currentDataObjectSet = null;

                    if (dos != null)
                    {
                        // Ausgabe der DataObjectSet Liste (erste Liste)
                        extendedGridStateObject.GridMode = GridMode.Normal;
                        // Whole lists are loaded in normal mode; the source is set to null first
                        // so the grid unbinds the old source before binding the new one.
                        extendedGridStateObject.LoadStyle = LoadStyle.ByServer;
                        extendedGridStateObject.DataSource = null;
                        extendedGridStateObject.DataSource = dos.DataObjectLists[0];                                                           
                        // Filling the combo box raises SelectedIndexChanged, which rebinds the
                        // grid to the list named by the first item.
                        InitComboDataObjectSet(dos);
                        comboBoxDataObjectSet.Visible = true;
                        labelDataObjectSet.Visible = true;
                    }
                    else
                    {
                        // The same key is looked up again, this time as a virtual list.
                        IVirtualList virtualList = stateWorkItem.State[stateKey] as IVirtualList;
                        if (virtualList != null)
                        {
                            // Ausgabe der IVirtualCollection
                            if (extendedDataSource != null)
                            {
                                // At most one ExtendedDataSource is alive at a time.
                                extendedDataSource.Dispose();
                                extendedDataSource = null;
                            }

                            extendedDataSource = new ExtendedDataSource(virtualList);
                            // Virtual mode with scroll-bar loading fetches rows as the user
                            // scrolls instead of loading the whole list.
                            extendedGridStateObject.GridMode = GridMode.Virtual;
                            extendedGridStateObject.LoadStyle = LoadStyle.UsingScrollBar;
                            extendedGridStateObject.DataSource = null;
                            // The row count is given to the data source before it is bound, so the
                            // grid knows the list size up front.
                            extendedDataSource.SetRowCount(virtualList.Count);
                            extendedGridStateObject.DataSource = extendedDataSource;
                        }
                        else
                        {
                            // Versuche einfach die Statusvariable in das Grid zu laden
                            extendedGridStateObject.GridMode = GridMode.Normal;
                            extendedGridStateObject.LoadStyle = LoadStyle.ByServer;
                            extendedGridStateObject.DataSource = null;
                            // If binding throws here, the next line is skipped and the property
                            // grid stays empty from the reset above.
                            extendedGridStateObject.DataSource = stateWorkItem.State[stateKey];
                            propertyGridStateObject.SelectedObject = stateWorkItem.State[stateKey];
                        }
                    }
                }
                catch
                {
                    // Any failure in any branch leaves the object grid empty; nothing is reported
                    // to the user.
                    extendedGridStateObject.DataSource = null;
                }
            }
            else
            {
                propertyGridStateObject.SelectedObject = null;
            }
        }
        #endregion

        /// <summary>
        /// Uses the selected item's text, a list TypeName, as the key into DataObjectLists; for
        /// example item "X" binds DataObjectLists["X"].
        /// </summary>
        private void ComboBoxDataObjectSetSelectedIndexChanged(object sender, EventArgs e)
        {
            if (currentDataObjectSet != null)
            {
                try
                {
                    extendedGridStateObject.DataSource = null;
                    // A SelectedIndex of -1 or a name that cannot be resolved throws, and the
                    // catch leaves the grid empty.
                    extendedGridStateObject.DataSource = currentDataObjectSet.DataObjectLists[comboBoxDataObjectSet.Items[comboBoxDataObjectSet.SelectedIndex].ToString()];
                }
                catch
                {
                    extendedGridStateObject.DataSource = null;
                }
            }            
        }

        /// <summary>
        /// Double-clicking a DataObject row opens a modal viewer owned by this form; any other data
        /// row is only shown in the property grid.
        /// </summary>
        private void ExtendedGridStateObjectDoubleClickSelectedRow(object sender, DoubleClickEventArgs e)
        {
            // the double clicked row

          if (e.CurrentRow.IsDataRow)
            {
                var business = e.CurrentRow.BindedObject as DataObject;

                //  is the row a business object?
                if (business != null)
                {
                    // Properties are made browsable on the original object before it is wrapped,
                    // so the wrapper shows them as well.
                    if (checkBoxMakePropertiesBrowsable.Checked)
                    {
                        PropertyGridForm.MakeAllPropertiesBrowsable(business);
                    }

                    // the business object is exchanged to a wrapper object
                    var wrapper = new NoCustomTypeDescriptorDataObject(business);

                    // Both viewers get the same wrapper and parent work item and are disposed when
                    // their dialog closes.
                    if (DiagnosticsCockpitWorkItem.UseRuntimeObjectExplorer == false)
                    {
                        using (PropertyGridForm propertyForm = new PropertyGridForm(parentWorkItem, wrapper))
                        {
                            propertyForm.ShowDialog(this);
                        }
                    }
                    else
                    {
                        using (RuntimeObjectExplorerForm runtimeObjExplorer = new RuntimeObjectExplorerForm(parentWorkItem, wrapper))
                        {
                            runtimeObjExplorer.ShowDialog(this);
                        }
                    }
                }
                else
                {
                    propertyGridStateObject.SelectedObject = e.CurrentRow.BindedObject;
                }
            }
        }

        /// <summary>
        /// Both inner branches assign the row's bound object; empty selections and non-data rows
        /// leave the property grid unchanged.
        /// </summary>
        private void ExtendedGridStateObjectSelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (e.Selection != null)
            {
                if (e.Selection.Rows.Count > 0)
                {
                    if (e.Selection.Rows[0].IsDataRow)
                    {
                        var dataObject = e.Selection.Rows[0].BindedObject as DataObject;

                        if (dataObject != null)
                        {
                            propertyGridStateObject.SelectedObject = dataObject;
                        }
                        else
                        {
                            propertyGridStateObject.SelectedObject = e.Selection.Rows[0].BindedObject;
                        }
                    }
                }
            }            
        }

        #region Additional methods

        /// <summary>
        /// Show the properties of the selected state entry.
        /// </summary>
        private void ExtendedGridStateEntriesDoubleClickSelectedRow(object sender, DoubleClickEventArgs e)
        {
            // Any exception, including a failed key lookup or a viewer error, is shown with its
            // full text instead of escaping the event handler.
            try
            {
                if (e.CurrentRow.IsDataRow)
                {
                    // The key comes from the "State Key" column built by
                    // InitExtendedGridStateEntries.
                    var stateKey = ((DataRowView)e.CurrentRow.BindedObject).Row["State Key"] as string;
                    if (checkBoxMakePropertiesBrowsable.Checked)
                    {
                        PropertyGridForm.MakeAllPropertiesBrowsable(stateWorkItem.State[stateKey]);
                    }
                    if (DiagnosticsCockpitWorkItem.UseRuntimeObjectExplorer == false)
                    {
                        using (PropertyGridForm propertyForm = new PropertyGridForm(parentWorkItem, stateWorkItem.State[stateKey]))
                        {
                            // Unlike the object-grid double click, these dialogs are shown without
                            // an owner.
                            propertyForm.ShowDialog();
                        }
                    }
                    else
                    {
                        //  show runtime object explorer
                        using (RuntimeObjectExplorerForm runtimeObjExplorer = new RuntimeObjectExplorerForm(parentWorkItem, stateWorkItem.State[stateKey]))
                        {
                            runtimeObjExplorer.ShowDialog();
                        }
                    }
                }
            }
            catch (Exception x)
            {
                MessageBox.Show(this, String.Format(System.Globalization.CultureInfo.InvariantCulture, "Error displaying entry in property grid\n\n{0}", x), "Exception",
                                MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        /// <summary>
        /// Init DataObjectSet Combobox,
        /// </summary>
        /// <param name="dataObjectSet">DataObjectSet.</param>
        private void InitComboDataObjectSet(DataObjectSet dataObjectSet)
        {
            // Stored so the combo box handler can resolve list names later.
            currentDataObjectSet = dataObjectSet;
            comboBoxDataObjectSet.Items.Clear();

            foreach (DataObjectList objectList in dataObjectSet.DataObjectLists)
            {
                // The TypeName strings added here are used later as keys into DataObjectLists.
                comboBoxDataObjectSet.Items.Add(objectList.TypeName);
            }
            // After Clear the index is -1, so setting 0 always raises SelectedIndexChanged; with
            // no items added this throws.
            comboBoxDataObjectSet.SelectedIndex = 0;
        }

        /// <summary>
        /// Init welcometext.
        /// </summary>
        private void InitWelcomeText()
        {
            // The count includes entries whose value is null; for example 5 entries in a work item
            // of type A.B.MyWorkItem read "5 State Entries in MyWorkItem found. ...".
            label1.Text = String.Format(CultureInfo.InvariantCulture,
                                "{0} State Entries in {1} found. Doubleclick entries to view properties.",
                                stateWorkItem.State.Count, GetWorkItemName(stateWorkItem));
        }

        /// <summary>
        /// Init grid state entries.
        /// </summary>
        private void InitExtendedGridStateEntries()
        {
            // A new DataSet is built on each call, so rows from earlier loads are not kept; the
            // three untyped columns hold strings.
            DataSet ds = new DataSet();
            DataTable dt = new DataTable();
            dt.Columns.Add("State Key");
            dt.Columns.Add("State Value");
            dt.Columns.Add("State Entry Type");

            foreach (string stateKey in stateWorkItem.State.Keys)
            {
                if (stateWorkItem.State[stateKey] != null)
                {
                    try
                    {
                        // If the value cannot be stored in the string column, the row is added
                        // again with placeholder text in its place.
                        dt.Rows.Add(stateKey, stateWorkItem.State[stateKey], stateWorkItem.State[stateKey].GetType().ToString());
                    }
                    catch (Exception)
                    {
                        dt.Rows.Add(stateKey, "Can not be displayed", stateWorkItem.State[stateKey].GetType().ToString());
                    }
                }
                else
                {
                    // Null values show the text "null" as both value and type, since GetType
                    // cannot be called on them.
                    dt.Rows.Add(stateKey, "null", "null");
                }
            }
            ds.Tables.Add(dt);

            extendedGridStateEntries.DataSource = ds;
            // Rows are sorted by key, and the key and value columns are widened to 150.
            extendedGridStateEntries.AddSortedColumns(0, "State Key");
            extendedGridStateEntries.GetColumn(0, "State Key").Width = 150;
            extendedGridStateEntries.GetColumn(0, "State Value").Width = 150;
        }

        /// <summary>
        /// Get workitem name.
        /// </summary>
        /// <param name="workItem">Workitem.</param>
        /// <returns>Currently wrapped workitem name.</returns>
        private static string GetWorkItemName(WorkItem workItem)
        {
            // Get type name
            string typeName = workItem.GetType().ToString();

            // Find last "." and return the rest
            int lastPointIndex = typeName.LastIndexOf(".", StringComparison.Ordinal);
            // Keeps the text after the last dot, e.g. "A.B.MyWorkItem" gives index 3 and returns
            // "MyWorkItem"; a name without a dot is returned whole.
            string name = lastPointIndex > -1 ? typeName.Substring(lastPointIndex + 1, typeName.Length - (lastPointIndex + 1)) : typeName;

            return name;
        }

        #endregion
    }
}
