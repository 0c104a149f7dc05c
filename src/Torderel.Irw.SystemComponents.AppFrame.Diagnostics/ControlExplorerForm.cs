/*
 * Builds a diagnostics window that lists the application's open forms, shows the controls of the
 * chosen form as a tree, and displays the selected control in a property grid. Loading creates the
 * grid, fills the form combo box and restores saved settings. Choosing a form, or refreshing,
 * rebuilds the tree through InitControlsTree: it first collects every type found on the form into
 * typeFilterList, then adds only the controls that pass typeAppliedFilterList. The filter grid
 * below the tree mirrors these two lists, and Apply or Reset writes back into the applied list
 * before rebuilding. A timer can refresh the grid periodically and, with focus tracking, follow
 * the focused control of the active form. Tree nodes carry their control in Tag, which the
 * context-menu actions and the tree searches read back, and the settings are saved once when the
 * window closes.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Torderel.Framework.PresentationModel;
using Torderel.Framework.PresentationModel.CommandBars;
using Torderel.Framework.WorkItemModel;
using Torderel.Framework.Windows.Controls;
using Torderel.Irw.SystemComponents.AppFrame.Diagnostics.Properties;
using Torderel.Irw.Windows.Forms.ViewBinding;
using PropertySort = System.Windows.Forms.PropertySort;
namespace Torderel.Irw.SystemComponents.AppFrame.Diagnostics
{
    /// <summary>
    /// Description of ControlExplorerForm.
    /// </summary>
    internal class ControlExplorerForm : Form
    {
        /// <summary>
        /// indicates a control without a name
        /// </summary>
        private const string ConstControlWithoutName = "[Control without Name]";

        /// <summary>
        /// WorkItem of this Module
        /// </summary>
        private readonly WorkItem parentWorkItem;

        /// <summary>
        /// UIWorkItem
        /// </summary>
        private readonly UIWorkItem workItem;

        /// <summary>
        /// Tooltip for PinButton
        /// </summary>
        private readonly ToolTip toolTipPinButton = new ToolTip();

        /// <summary>
        /// protects recursively calling Syncro-Events, if the Forms-ComboBox was fheld
        /// </summary>
        private bool initModeComboBox;

        /// <summary>
        /// last selected form of the ComboBox
        /// </summary>
        private Form lastSelectedForm;

        /// <summary>
        /// Last Treenode
        /// </summary>
        private TreeNode lastSelectedTreeNode;

        /// <summary>
        /// List of applied Filters 
        /// </summary>
        private readonly List<Type> typeAppliedFilterList = new List<Type>();

        /// <summary>
        /// List of all possible Filters
        /// </summary>
        private readonly List<Type> typeFilterList = new List<Type>();

        /// <summary>
        /// is used for RefreshTicker. We need to remember if we already
        /// closed the form etc. to avoid refresh
        /// </summary>
        private bool isClosed;

        /// <summary>
        /// PropertyGrid of the RuntimeObjectExplorer
        /// </summary>
        private Diagnostics.RuntimeObjectExplorer.PropertyGridRuntimeObjectExplorer propertyGrid;

        /// <summary>
        /// UseRuntimeObjectExplorer
        /// </summary>
        private bool useRuntimeObjectExplorer;

        /// <summary>
        /// used by GetControlImageIndex
        /// </summary>
        private Image defaultControlImage;

        /// <summary>
        /// Class Constructor
        /// </summary>
        public ControlExplorerForm(WorkItem parentWorkItem)
        {
            // The parent work item is kept as given. The property-grid context menu passes it to
            // the dialogs it opens, while the tree context menu passes workItem instead.
            this.parentWorkItem = parentWorkItem;
            // workItem is null when the parent is not a UIWorkItem. It is passed to the inspector
            // dialogs as it is.
            workItem = this.parentWorkItem as UIWorkItem;

            //
            // The InitializeComponent() call is required for Windows Forms designer support.
            //
            InitializeComponent();

            // initialize extendedGridFilter
            extendedGridFilter.UseDefaultColors = false;
            // The selection green is the same colour used for the property grid lines, the pin
            // button border and the title text of this window.
            extendedGridFilter.RowAlternateBackColor = Color.White;
            extendedGridFilter.SelectionBackColor = Color.FromArgb(165, 200, 130);

            // The explorer closes together with the work item that owns it.
            this.parentWorkItem.Terminated += OnParentWorkItemTerminated;
        }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            // The image list's bitmaps are created by ConvertImageSize and disposed here
            // explicitly, before the container is disposed.
            if (disposing && components != null)
            {
                // The field is set to null at the end of this block, so a second Dispose call
                // skips the image clean-up.
                if (imageListControls != null)
                {
                    foreach (Image image in imageListControls.Images)
                    {
                        image.Dispose();
                    }
                    imageListControls.Images.Clear();
                    imageListControls = null;
                }

                // propertyGrid is created in code and not added to components, so it has to be
                // disposed separately.
                if (propertyGrid != null)
                {
                    propertyGrid.Dispose();
                }

                if (propertyGridControl != null)
                {
                    propertyGridControl.Dispose();
                }

                // components owns the two image lists, both context menus and the timer, all
                // created with it in InitializeComponent.
                components.Dispose();
            }
            // The base call runs in every case, also when disposing is false or components is
            // null.
            base.Dispose(disposing);
        }

        /// <summary>
        /// ParentWorkItemTerminated
        /// </summary>
        private void OnParentWorkItemTerminated(object sender, EventArgs e)
        {
            // Close raises FormClosed, so the closing handler still saves the settings when the
            // window closes together with the work item.
            Close();
        }

        /// <summary>
        /// FormLoad
        /// </summary>
        private void ControlExplorerFormLoad(object sender, EventArgs e)
        {
            // The flag is read once at load time. Changing
            // DiagnosticsCockpitWorkItem.UseRuntimeObjectExplorer later does not switch the grid
            // of an open window.
            if (DiagnosticsCockpitWorkItem.UseRuntimeObjectExplorer)
            {
                // The field starts false, so without the cockpit flag the designer's standard
                // PropertyGrid stays in use.
                useRuntimeObjectExplorer = true;
            }

            // Must run before LoadSettings, which reads propertyGrid when the runtime object
            // explorer is in use.
            CreatePropertyGrid();
            // Node tooltips show the control's full type name, which InitControlsTreeRecursive
            // stores in ToolTipText.
            treeViewControls.ShowNodeToolTips = true;
            // Filling the combo box selects a form, and the selection handler builds the first
            // tree before the saved settings are applied.
            InitFormsComboBox();
            LoadSettings();
            // Runs after LoadSettings, because the saved filter visibility decides which link text
            // and arrow are shown.
            InitFilterLinkLabel();

            // Brings the explorer to the front once loading has finished.
            Activate();
        }

        /// <summary>
        /// ToolStripMenuItem View Properties Clicked
        /// </summary>
        private void ViewPropertiesToolStripMenuItemClick(object sender, EventArgs e)
        {
            // Both a selection and its Tag must be present. The dialog is built from the Tag's
            // runtime type, not from the object.
            if (treeViewControls.SelectedNode != null && treeViewControls.SelectedNode.Tag != null)
            {
                // The same flag that chose the docked grid decides which dialog opens, so the
                // dialog matches the grid style in use.
                if (!useRuntimeObjectExplorer)
                {
                    // Shows the properties of the control's Type rather than of the instance.
                    using (var form = new PropertyGridForm(workItem, treeViewControls.SelectedNode.Tag.GetType())
                                      {
                                          ObjectName = treeViewControls.SelectedNode.Tag.GetType().ToString()
                                      })
                    {
                        // The dialog is modal and owned by this window. The using block disposes
                        // it as soon as it closes.
                        form.ShowDialog(this);
                    }
                }
                else
                {
                    using (var form = new RuntimeObjectExplorerForm(workItem, treeViewControls.SelectedNode.Tag.GetType())
                                      {
                                          ObjectName = treeViewControls.SelectedNode.Tag.GetType().ToString()
                                      })
                    {
                        form.ShowDialog(this);
                    }
                }
            }
        }

        /// <summary>
        /// ToolStripMenuItem View Properties 2 Clicked
        /// </summary>
        private void ViewPropertiesToolStripMenuItem2Click(object sender, EventArgs e)
        {
            // Unlike the type-properties item, this passes the control instance itself and names
            // the dialog after the node text.
            if (treeViewControls.SelectedNode != null && treeViewControls.SelectedNode.Tag != null)
            {
                if (!useRuntimeObjectExplorer)
                {
                    // Shows the properties of the control instance itself.
                    using (var form = new PropertyGridForm(workItem, treeViewControls.SelectedNode.Tag)
                                      {
                                          ObjectName = treeViewControls.SelectedNode.Text
                                      })
                    {
                        form.ShowDialog(this);
                    }
                }
                else
                {
                    using (var form = new RuntimeObjectExplorerForm(workItem, treeViewControls.SelectedNode.Tag)
                                      {
                                          ObjectName = treeViewControls.SelectedNode.Text
                                      })
                    {
                        form.ShowDialog(this);
                    }
                }
            }
        }

        /// <summary>
        /// ToolStripMenuItem View Attributes clicked
        /// </summary>
        private void ViewAttributesToolStripMenuItemClick(object sender, EventArgs e)
        {
            if (treeViewControls.SelectedNode != null && treeViewControls.SelectedNode.Tag != null)
            {
                // The title joins node text and type. For example, a node "buttonOk / OK" holding
                // a Button becomes "buttonOk / OK - System.Windows.Forms.Button".
                using (var form = new AttributesForm(workItem, treeViewControls.SelectedNode.Tag)
                                  {
                                      ObjectName = treeViewControls.SelectedNode.Text + " - " + treeViewControls.SelectedNode.Tag.GetType()
                                  })
                {
                    form.ShowDialog(this);
                }
            }
        }

        /// <summary>
        /// ToolStripMenuItem View Interfaces clicked
        /// </summary>
        private void ViewInterfacesToolStripMenuItemClick(object sender, EventArgs e)
        {
            if (treeViewControls.SelectedNode != null && treeViewControls.SelectedNode.Tag != null)
            {
                // Titled the same way as the attributes dialog, from the node text and the runtime
                // type.
                using (var form = new InterfacesForm(workItem, treeViewControls.SelectedNode.Tag)
                                  {
                                      ObjectName = treeViewControls.SelectedNode.Text + " - " + treeViewControls.SelectedNode.Tag.GetType()
                                  })
                {
                    form.ShowDialog(this);
                }
            }
        }

        /// <summary>
        /// ToolStripMenuItem TryToRemove Control Clicked
        /// </summary>
        private void TryToRemoveToolStripMenuItemClick(object sender, EventArgs e)
        {
            // Passes null event arguments. The handler reads only the tree selection.
            LinkLabelRemoveLinkClicked(sender, null);
        }

        /// <summary>
        /// TreeView AfterSelect
        /// </summary>
        private void TreeViewControlsAfterSelect(object sender, TreeViewEventArgs e)
        {
            // Remembered, so the same control can be selected again after the tree is rebuilt.
            lastSelectedTreeNode = treeViewControls.SelectedNode;
            // propertyGrid exists only when the flag is set, because CreatePropertyGrid creates it
            // at load time under the same condition.
            if (useRuntimeObjectExplorer)
            {
                propertyGrid.SelectedObject = treeViewControls.SelectedNode.Tag;
            }
            else
            {
                // AfterSelect also fires when code assigns SelectedNode, so rebuilding the tree or
                // tracking focus updates the visible grid as well.
                propertyGridControl.SelectedObject = treeViewControls.SelectedNode.Tag;
            }
        }

        /// <summary>
        /// TreeView NodeMouseClick
        /// </summary>
        private void TreeViewControlsNodeMouseClick(object sender, TreeNodeMouseClickEventArgs e)
        {
            // Selects the node under the mouse on any click, including a right click, so the
            // context menu acts on the clicked node.
            treeViewControls.SelectedNode = e.Node;
        }

        /// <summary>
        /// Form Closing
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void ControlExplorerFormFormClosed(object sender, FormClosedEventArgs e)
        {
            // The handler may run more than once. The flag makes sure settings are saved and
            // handlers removed only once.
            if (!isClosed)
            {
                // Saving comes first, while the controls still hold their current values.
                SaveSettings();
                // Lowers Opacity in steps of 0.2, about five passes, down to zero before the
                // window goes away.
                while (Opacity > 0)
                {
                    Opacity -= 0.2;
                }
                // Each combo item wraps an open form. That wrapped form is where InitFormsComboBox
                // subscribed the closed handler.
                foreach (var item in comboBoxControlForms.Items)
                {
                    var form = item as ComboForm;
                    // Removes the FormClosed handlers from the other forms, so a closed explorer
                    // is no longer called back when they close.
                    if (form != null) form.Form.FormClosed -= OnComboFormClosed;
                }
                isClosed = true;
            }
        }

        /// <summary>
        /// PinButton toggled pinning
        /// </summary>
        private void ButtonPinClick(object sender, EventArgs e)
        {
            TogglePinButton();
        }

        /// <summary>
        /// LinkLabel Refresh clicked
        /// </summary>
        private void LinkLabelRefreshLinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            // The combo box is refilled first, so the tree is built for a form that is still open
            // and the form list matches the application.
            InitFormsComboBox();
            var form = comboBoxControlForms.SelectedItem as ComboForm;
            // With no form in the list, the tree is left as it was.
            if (form != null) InitControlsTree(form.Form);
        }

        /// <summary>
        /// LinkLabel Remove clicked
        /// </summary>
        private void LinkLabelRemoveLinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            if (treeViewControls.SelectedNode != null)
            {
                // Only Control tags can be removed. The as cast yields null for anything else, and
                // then nothing happens.
                var control = treeViewControls.SelectedNode.Tag as Control;
                // A control without a parent, such as a top-level form, is left alone.
                if (control != null && control.Parent != null)
                {
                    try
                    {
                        // Removing a control from its parent's collection detaches it from the
                        // form but does not dispose it.
                        control.Parent.Controls.Remove(control);
                        // The tree is rebuilt after a removal, so the removed control disappears
                        // from the view.
                        LinkLabelRefreshLinkClicked(sender, e);
                    }
                    catch (Exception ex)
                    {
                        // The full exception text, including the stack trace, is shown so the
                        // cause of the failure can be seen.
                        MessageBox.Show(this, ex.ToString(), "Control removal failed", MessageBoxButtons.OK, MessageBoxIcon.Error);
                    }
                }
            }
        }

        /// <summary>
        /// LinkLabel Find clicked
        /// </summary>
        private void LinkLabelFindLinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            MessageBox.Show(this, "Not implemented", "ControlExplorer", MessageBoxButtons.OK, MessageBoxIcon.Information);
        }

        /// <summary>
        /// ToolStripMenuItem Highlight Control Clicked
        /// </summary>
        private void HighlightToolStripMenuItemClick(object sender, EventArgs e)
        {
            // The highlight handler reads only the tree selection and the fade settings, so null
            // event arguments are enough.
            LinkLabelHighlightLinkClicked(sender, null);
        }

        /// <summary>
        /// TreeView Became Double-Clicked
        /// </summary>
        private void TreeViewControlsDoubleClick(object sender, EventArgs e)
        {
            // Double-clicking the tree highlights the control of the selected node.
            LinkLabelHighlightLinkClicked(sender, null);
        }

        /// <summary>
        /// ToolStripMenuItem find => search clicked
        /// </summary>
        private void FindToolStripMenuItemClick(object sender, EventArgs e)
        {
            LinkLabelFindLinkClicked(sender, null);
        }

        /// <summary>
        /// ToolStripMenuItem Find Duplicate Names Clicked
        /// </summary>
        private void FindDuplicateNamesToolStripMenuItemClick(object sender, EventArgs e)
        {
            MessageBox.Show(this, "Not implemented", "ControlExplorer", MessageBoxButtons.OK, MessageBoxIcon.Information);
        }

        /// <summary>
        /// ToolStripMenuItem Reset Duplicate Names Clicked
        /// </summary>
        private void ResetDuplicateNamesToolStripMenuItemClick(object sender, EventArgs e)
        {
            MessageBox.Show(this, "Not implemented", "ControlExplorer", MessageBoxButtons.OK, MessageBoxIcon.Information);
        }

        /// <summary>
        /// LinkLabel Highlight clicked
        /// </summary>
        private void LinkLabelHighlightLinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            // highlight only controls
            ControlExplorerHighlightForm form = new ControlExplorerHighlightForm(treeViewControls.SelectedNode.Tag as Control)
                                                {
                                                    FadeAway = checkBoxFade.Checked,
                                                    FadeAwayMilliseconds = (int)numericUpDownFadeAway.Value
                                                };
            // The fade time comes from the number box, which the designer limits to 1000 to 60000
            // and starts at 5000.
            form.StartHighlighting();
        }

        /// <summary>
        /// LinkLabel MakeAllPropertiesBrowsable
        /// </summary>
        private void LinkLabelMakeAllPropertiesBrowsableLinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            // Only the standard grid is checked here. With the runtime explorer in use,
            // propertyGridControl has no selection, so this does nothing.
            if (propertyGridControl.SelectedObject != null)
            {
                // The selected object is handed to the helper, and the grid is refreshed
                // afterwards so it redraws the object with whatever the helper changed.
                PropertyGridForm.MakeAllPropertiesBrowsable(propertyGridControl.SelectedObject);
                propertyGridControl.Refresh();
            }
        }

        /// <summary>
        /// LinkLabel Show Filter clicked
        /// </summary>
        private void LinkLabelFilterLinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            // Toggles the filter panel. The link text and arrow are updated next to match the new
            // state.
            splitContainer3.Panel2Collapsed = !splitContainer3.Panel2Collapsed;
            InitFilterLinkLabel();
        }

        /// <summary>
        /// forms combobox selection chanched
        /// </summary>
        private void ComboBoxFormsSelectedIndexChanged(object sender, EventArgs e)
        {
            if (!initModeComboBox)
            {
                // Items are ComboForm wrappers, and their Form property gives back the open form
                // they stand for.
                var form = comboBoxControlForms.SelectedItem as ComboForm;
                if (form != null)
                {
                    // Reselecting the same form keeps its filters and only rebuilds the tree.
                    if (!form.Form.Equals(lastSelectedForm))
                    {
                        lastSelectedForm = form.Form;
                        // Filters belong to one form. Switching to another form clears them, so
                        // the new form starts with all of its own types applied.
                        typeAppliedFilterList.Clear();
                    }
                    InitControlsTree(form.Form);
                }
                else
                {
                    // With nothing selected, the remembered form is dropped, so the next refill
                    // falls back to the active or first form.
                    lastSelectedForm = null;
                }
            }
        }

        /// <summary>
        /// VisibleControlsCheckedChanged
        /// </summary>
        private void CheckBoxVisibleControlsCheckedChanged(object sender, EventArgs e)
        {
            LinkLabelRefreshLinkClicked(sender, null);
        }

        /// <summary>
        /// LinkLabel ApplyFilter clicked
        /// </summary>
        private void LinkLabelApplyFilterLinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            // The check box column comes from ShowCheckBoxColumn in the designer. If the grid has
            // no such column, nothing is changed and no rebuild happens.
            GridColumn col = extendedGridFilter.GetColumn(0, "CheckBoxColumn");
            if (col != null)
            {
                // The applied list is rebuilt from scratch, so types whose boxes were unchecked
                // drop out.
                typeAppliedFilterList.Clear();
                var rows = extendedGridFilter.GetRows();
                foreach (var row in rows)
                {
                    // Only data rows carry a bound DataRowView to read the type from. Other grid
                    // rows are skipped.
                    if (row.IsDataRow)
                    {
                        GridCell cell = row.GridCells[col.Index];
                        // The check box cell is expected to hold a bool. Only checked rows become
                        // applied filters.
                        if (cell != null && (bool)cell.Value)
                        {
                            // The Type is read back from the hidden Object column that
                            // InitExtendedGridFilter fills.
                            var m_type = ((DataRowView)row.BindedObject).Row["Object"] as Type;
                            // The Contains check keeps each type at most once in the applied list.
                            if (!typeAppliedFilterList.Contains(m_type)) typeAppliedFilterList.Add(m_type);
                        }
                    }
                }
                // The label is updated before the tree is rebuilt.
                SetFilterLabel();
                // Rebuilding applies the new list. If no row was checked, the list stays empty,
                // and the rebuild fills it with every type again, so nothing ends up filtered.
                LinkLabelRefreshLinkClicked(sender, e);
            }
        }

        /// <summary>
        /// LinkLabel ResetFilter clicked
        /// </summary>
        private void LinkLabelResetFilterLinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            // Clearing is enough to reset, because the rebuild below refills an empty applied list
            // with every available type.
            typeAppliedFilterList.Clear();
            SetFilterLabel();
            LinkLabelRefreshLinkClicked(sender, e);
        }

        /// <summary>
        /// ToolStripMenu Properties Clicken (Property Grid)
        /// </summary>
        private void PropertiesToolStripMenuItem1Click(object sender, EventArgs e)
        {
            PropertyGrid pgrid = propertyGridControl;
            // Chooses the grid that is actually visible, so the context menu reads the selection
            // of the shown grid.
            if (useRuntimeObjectExplorer && propertyGrid != null) pgrid = propertyGrid;
            // Nothing happens when the chosen grid shows no object.
            if (pgrid.SelectedObject != null)
            {
                if (pgrid.SelectedGridItem != null)
                {
                    if (!useRuntimeObjectExplorer)
                    {
                        // The value of the chosen grid row becomes the inspected object. For
                        // example, choosing a Font row opens a dialog on that Font.
                        using (var form = new PropertyGridForm(parentWorkItem, pgrid.SelectedGridItem.Value) { ObjectName = pgrid.SelectedGridItem.Label })
                        {
                            form.ShowDialog(this);
                        }
                    }
                    else
                    {
                        using (var form = new RuntimeObjectExplorerForm(parentWorkItem, pgrid.SelectedGridItem.Value) { ObjectName = pgrid.SelectedGridItem.Label })
                        {
                            form.ShowDialog(this);
                        }
                    }
                }
                else
                {
                    MessageBox.Show(this, "No grid item is selected", "View Properties", MessageBoxButtons.OK, MessageBoxIcon.Information);
                }
            }
        }

        /// <summary>
        /// ToolStripMenuItem CloseForm Clicked
        /// </summary>
        private void CloseFormToolStripMenuItemClick(object sender, EventArgs e)
        {
            if (treeViewControls.SelectedNode != null)
            {
                // Only a Form tag can be closed. Any other control gets the message below instead.
                var form = treeViewControls.SelectedNode.Tag as Form;
                if (form != null)
                {
                    try
                    {
                        form.Close();
                        // Refreshes the form list and tree. The closed form also leaves the combo
                        // box through OnComboFormClosed.
                        LinkLabelRefreshLinkClicked(sender, null);
                    }
                    catch (Exception ex)
                    {
                        MessageBox.Show(this, ex.ToString(), "Close Form failed", MessageBoxButtons.OK, MessageBoxIcon.Error);
                    }
                }
                else
                {
                    MessageBox.Show(this, "The selected item is not a form!", "Close Form", MessageBoxButtons.OK, MessageBoxIcon.Information);
                }
            }
        }

        /// <summary>
        /// Refresh-Ticker acctivated/disactivated
        /// </summary>
        private void CheckBoxRefreshTickerCheckedChanged(object sender, EventArgs e)
        {
            if (checkBoxRefreshTicker.Checked)
            {
                timer1.Enabled = true;
                // The number box holds seconds from 1 to 1000, so the interval ranges from 1000 to
                // 1,000,000 ms.
                timer1.Interval = (int)numericUpDownRefreshTicker.Value * 1000;
                timer1.Start();
            }
            else
            {
                timer1.Enabled = false;
                timer1.Stop();
            }
            // Both check boxes feed the HideSelection rule, so it is re-evaluated whenever either
            // one changes.
            EnableOrDisableHideSelection();
        }

        /// <summary>
        /// Refresh-Timer-Ticker-Value Changed
        /// </summary>
        private void NumericUpDownRefreshTickerValueChanged(object sender, EventArgs e)
        {
            // Runs even while the timer is stopped, so the next start uses the new value. For
            // example, a value of 5 gives an interval of 5000 ms.
            timer1.Interval = (int)numericUpDownRefreshTicker.Value * 1000;
        }

        /// <summary>
        /// Track value changed
        /// </summary>
        private void CheckBoxTrackFocusCheckedChanged(object sender, EventArgs e)
        {
            EnableOrDisableHideSelection();
        }

        /// <summary>
        /// enable/disable HideSelection depends on states
        /// </summary>
        private void EnableOrDisableHideSelection()
        {
            // While refresh and focus tracking are both on, the tree marks focus with colours
            // instead of the selection highlight. HideSelection is switched on so the two do not
            // compete.
            if (checkBoxRefreshTicker.Checked && checkBoxTrackFocus.Checked)
            {
                treeViewControls.HideSelection = true;
            }
            else
            {
                treeViewControls.HideSelection = false;
            }
        }

        /// <summary>
        /// Timer
        /// </summary>
        private void Timer1Tick(object sender, EventArgs e)
        {
            // Focus tracking runs only inside ticks, so it needs the refresh ticker switched on as
            // well as its own check box.
            if (checkBoxTrackFocus.Checked)
            {
                TrackFocus();
            }
            // The visible grid is refreshed so changed property values appear without reselecting
            // the node.
            if (useRuntimeObjectExplorer && propertyGrid != null)
            {
                propertyGrid.Refresh();
            }
            else
            {
                propertyGridControl.Refresh();
            }
            // Invalidate repaints the explorer window itself on every tick.
            Invalidate();
        }

        /// <summary>
        /// ToolStripMenuItem FindActiveControl Clicked
        /// </summary>
        private void LinkLabelFindActiveControlLinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            // The search starts at the root node. With an empty tree it gets null and does
            // nothing.
            FindAndSelectActiveControl(treeViewControls.Nodes.Count > 0 ? treeViewControls.Nodes[0] : null);
        }

        /// <summary>
        /// ToolStripMenuItem FindActiveControl clicked
        /// </summary>
        private void ToolStripMenuItemFindActiveControlClick(object sender, EventArgs e)
        {
            // The search is limited to the selected node's subtree, so it finds nothing when no
            // active control lies below that node.
            FindAndSelectActiveControl(treeViewControls.SelectedNode);
        }

        /// <summary>
        /// init TreeView
        /// </summary>
        private void InitControlsTree(Control parentControl)
        {
            // Layout and painting are held back for the whole rebuild and resumed at the end, so
            // the tree is drawn once.
            treeViewControls.SuspendLayout();
            treeViewControls.BeginUpdate();
            // Clearing discards every node, which is why the previous selection has to be found
            // again by its control further down.
            treeViewControls.Nodes.Clear();
            // The image list is rebuilt for every tree. Its images are disposed first, because
            // each one is a fresh bitmap made by ConvertImageSize.
            foreach (Image image in imageListControls.Images)
            {
                image.Dispose();
            }
            imageListControls.Images.Clear();
            // The type list is filled before the applied list is defaulted. An empty applied list
            // is then filled from it with all types found.
            FillTypeFilterList(parentControl);
            // On the first build for a form the applied list is empty, so every type is applied
            // and every control is shown.
            InitTypeAppliedFilterList();

            // The root node shows the form's Text, while child nodes start from the control's
            // Name.
            var parentNode = new TreeNode(parentControl.Text)
                             {
                                 Tag = parentControl,
                                 ImageIndex = GetControlImageIndex(parentControl)
                             };
            // Using the same index for the selected image keeps the icon unchanged when the node
            // is selected.
            parentNode.SelectedImageIndex = parentNode.ImageIndex;
            treeViewControls.Nodes.Add(parentNode);

            // The root is always added and is not filtered. Only the form's descendants pass
            // through the type filter.
            InitControlsTreeRecursive(parentControl, parentNode);
            // GetNodeCount(true) counts nodes in all subtrees, so the root form node is included
            // in the number.
            labelControlCount.Text = treeViewControls.GetNodeCount(true) + " Controls found.";

            // Every level is expanded, so the whole filtered hierarchy is visible at once.
            treeViewControls.ExpandAll();

            // The earlier selection is matched by control identity in the new tree, because the
            // old TreeNode objects were discarded by Nodes.Clear.
            if (null != lastSelectedTreeNode)
            {
                // try to find returned any tree node for control
                var selectedNode = FindControlTreeNode(parentNode, lastSelectedTreeNode.Tag as Control);
                if (selectedNode != null)
                {
                    // Assigning SelectedNode raises AfterSelect, which puts the same control back
                    // into the property grid.
                    treeViewControls.SelectedNode = selectedNode;
                    treeViewControls.SelectedNode.EnsureVisible();
                }
                else
                {
                    // The earlier control is no longer in the tree, for example because it was
                    // removed or filtered out, so the memory of it is dropped.
                    lastSelectedTreeNode = null;
                }
            }

            // Falls back to the root node, so a rebuilt tree always has a selection and the
            // property grid always shows something.
            if (null == treeViewControls.SelectedNode)
            {
                treeViewControls.SelectedNode = parentNode;
                treeViewControls.SelectedNode.EnsureVisible();
            }
            // The filter grid is rebuilt after the tree, so its check boxes reflect the applied
            // list as it is at this moment.
            InitExtendedGridFilter();

            treeViewControls.EndUpdate();
            // ResumeLayout(false) resumes layout without forcing an immediate layout pass.
            treeViewControls.ResumeLayout(false);
        }

        /// <summary>
        /// recursively init TreeView
        /// </summary>
        private void InitControlsTreeRecursive(Control parentControl, TreeNode parentNode)
        {
            // Only direct children are iterated here. The recursive calls below reach the deeper
            // levels.
            foreach (Control control in parentControl.Controls)
            {
                // Equivalent to "checkbox unchecked, or control visible". Hidden controls and
                // their whole subtrees are skipped only while the checkbox is checked.
                if (!checkBoxVisibleControls.Checked ||
                    checkBoxVisibleControls.Checked && control.Visible)
                {
                    // A control that does not pass the filter gets no node, but its children are
                    // still visited.
                    if (CheckControlFilter(control))
                    {
                        // this is our control
                        TreeNode node = new TreeNode
                                        {
                                            Text = string.IsNullOrEmpty(control.Name) ? ConstControlWithoutName : control.Name
                                        };
                        // Reading Text can throw for some controls. In that case the node keeps
                        // only the name.
                        try
                        {
                            // The Text is appended to the name. For example, a Label named
                            // labelTitle with Text "Orders" becomes "labelTitle / Orders".
                            if (!string.IsNullOrEmpty(control.Text))
                            {
                                // handle null or empty Text
                                node.Text = node.Text + " / " + control.Text;
                            }
                        }
                        catch (Exception) // in case of WebBrowser,LicenseCtrl, ...
                        {
                        }
                        // The Tag is how every other part of this window gets from a node back to
                        // its control.
                        node.Tag = control;
                        // The tooltip shows the full type name, for example
                        // System.Windows.Forms.Button.
                        node.ToolTipText = control.GetType().ToString();

                        // set image
                        node.ImageIndex = GetControlImageIndex(control);
                        node.SelectedImageIndex = node.ImageIndex;

                        // add this node
                        parentNode.Nodes.Add(node);

                        // recursive call of this function
                        InitControlsTreeRecursive(control, node);
                    }
                    else
                    {
                        // Children of a control that was filtered out are attached to the nearest
                        // ancestor that is shown, so the visible tree stays connected.
                        InitControlsTreeRecursive(control, parentNode);
                    }
                }
            }
        }

        /// <summary>
        /// return true if control is visible and is assignable from filter type
        /// </summary>
        private bool CheckControlFilter(Control c)
        {
            // With an empty applied list this returns false, so no child controls are listed.
            // InitTypeAppliedFilterList normally prevents this by applying all types.
            if (typeAppliedFilterList != null && typeAppliedFilterList.Count > 0)
            {
                var type = c.GetType();
                foreach (var filterType in typeAppliedFilterList)
                {
                    // The check uses assignability, so applying a base type also matches every
                    // control derived from it.
                    if (filterType.IsAssignableFrom(type))
                    {
                        // The first matching filter type is enough for the control to get a node.
                        return true;
                    }
                }
            }
            return false;
        }

        /// <summary>
        /// fill TypeFilter-List
        /// </summary>
        private void FillTypeFilterList(Control form)
        {
            // The list is cleared first, so types of a previously shown form do not linger in the
            // filter grid.
            typeFilterList.Clear();
            FillTypeFilterListRecursive(form);
        }

        /// <summary>
        /// recursively fill TypeFilter-List
        /// </summary>
        private void FillTypeFilterListRecursive(Control parentControl)
        {
            foreach (Control control in parentControl.Controls)
            {
                // Uses the same visibility rule as the tree, so the filter offers only types that
                // can actually appear.
                if (!checkBoxVisibleControls.Checked || checkBoxVisibleControls.Checked && control.Visible)
                {
                    // A parent's types are added before its children's, so the list is in
                    // depth-first order. The filter grid re-sorts it by name.
                    AddTypeFilters(control);
                    FillTypeFilterListRecursive(control);
                }
            }
        }

        /// <summary>
        /// AddTypeFilters into Filter List
        /// </summary>
        private void AddTypeFilters(Control control)
        {
            if (control != null)
            {
                // Every control's chain contains Control, so checking only Control in the filter
                // grid still lists every control.
                var type = control.GetType();
                // Each control adds its whole base type chain up to object, so filtering on a
                // common base class is possible. Duplicates are skipped.
                while (type != null)
                {
                    // Contains is a linear search, and it keeps the list free of duplicates across
                    // all controls of the form.
                    if (!typeFilterList.Contains(type))
                    {
                        typeFilterList.Add(type);
                    }
                    // For a Button the chain adds Button, ButtonBase, Control, Component,
                    // MarshalByRefObject and Object. BaseType then returns null and the loop
                    // stops.
                    type = type.BaseType;
                }
            }
        }

        /// <summary>
        /// return image index from imagelist for the desired control
        /// </summary>
        private int GetControlImageIndex(Control c)
        {
            // An empty list means a rebuild has just happened. The default image is added first
            // and must be present before the per-type images are added.
            if (imageListControls.Images.Count == 0)
            {
                // The attribute is built from this window's own type, and the image it gives for c
                // becomes the fallback icon for the whole rebuild.
                ToolboxBitmapAttribute toolBitmapAttribute = new ToolboxBitmapAttribute(GetType());
                // This bitmap is also kept as defaultControlImage. The lookups below compare
                // against it to tell a real type icon from the fallback.
                var tmpControlImage = toolBitmapAttribute.GetImage(c);
                if (tmpControlImage != null)
                {
                    // default image
                    defaultControlImage = tmpControlImage;
                    // The list gets a 16x16 copy, while defaultControlImage keeps the unconverted
                    // image for the identity comparisons below.
                    tmpControlImage = ConvertImageSize(tmpControlImage, 16, true);
                    imageListControls.Images.Add("Default", tmpControlImage);
                }
            }
            // A null control skips the type lookup and gets the default index.
            if (c != null)
            {
                // Passing true lets the lookup find a ToolboxBitmapAttribute declared on a base
                // class as well.
                ToolboxBitmapAttribute toolBitmapAttribute = Attribute.GetCustomAttribute(c.GetType(), typeof(ToolboxBitmapAttribute), true) as ToolboxBitmapAttribute;
                if (toolBitmapAttribute == null)
                {
                    toolBitmapAttribute = new ToolboxBitmapAttribute(c.GetType());
                    var tmpControlImage = toolBitmapAttribute.GetImage(c);
                    var tmpType = c.GetType();
                    // as long as only the default image is returned, try the base types
                    while (tmpControlImage != null && tmpType != null && tmpControlImage.Equals(defaultControlImage))
                    {
                        // Image does not override Equals, so the loop continues only while
                        // GetImage hands back the very object stored in defaultControlImage. Each
                        // pass builds the attribute for tmpType before tmpType moves to its base
                        // type, so the first pass retries the control's own type.
                        toolBitmapAttribute = new ToolboxBitmapAttribute(tmpType);
                        tmpControlImage = toolBitmapAttribute.GetImage(c);
                        tmpType = tmpType.BaseType;
                    }
                }
                // Images are cached by full type name, so each control type is converted and added
                // at most once per rebuild.
                if (imageListControls.Images.ContainsKey(c.GetType().ToString()))
                {
                    return imageListControls.Images.IndexOfKey(c.GetType().ToString());
                }
                // The image is fetched again from whichever attribute was settled on above, the
                // declared one or the one from the type walk.
                var refactoredControlImage = toolBitmapAttribute.GetImage(c);
                if (refactoredControlImage != null)
                {
                    // The 16x16 copy is what goes into the list under the full type name.
                    refactoredControlImage = ConvertImageSize(refactoredControlImage, 16, true);
                    imageListControls.Images.Add(c.GetType().ToString(), refactoredControlImage);
                    return imageListControls.Images.IndexOfKey(c.GetType().ToString());
                }
            }
            // Returns -1 if no default image could be added, and the tree then shows no icon for
            // this node.
            return imageListControls.Images.IndexOfKey("Default");
        }

        /// <summary>
        /// Finds an Bitmap for the parameter type from Imagelist. If Bitmap could
        /// not be found it returns the default image.
        /// </summary>
        private Image GetImageFromType(Type type)
        {
            // A null type goes straight to the default image.
            if (type != null)
            {
                // Types already cached from the current tree reuse their image. Other types are
                // looked up and converted on the spot, without being cached.
                if (imageListControls.Images.ContainsKey(type.ToString()))
                {
                    return imageListControls.Images[type.ToString()];
                }
                // Uses the Type overload of GetImage, since no control instance is at hand for a
                // filter type.
                var refactoredControlImage1 = new ToolboxBitmapAttribute(type).GetImage(type);
                while (refactoredControlImage1 != null && type != null && refactoredControlImage1.Equals(defaultControlImage))
                {
                    refactoredControlImage1 = new ToolboxBitmapAttribute(type).GetImage(type);
                    type = type.BaseType;
                }
                if (refactoredControlImage1 != null)
                {
                    // A new 16x16 bitmap is returned on each call, and the filter grid's table
                    // holds it.
                    return ConvertImageSize(refactoredControlImage1, 16, true);
                }
            }
            // if the image could not be found, return default image
            return imageListControls.Images["Default"];
        }

        /// <summary>
        /// Convert Image Size
        /// </summary>
        private static Image ConvertImageSize(Image img, int size, bool keepAspectRatio)
        {
            // The caller owns the returned bitmap. Only the Graphics object is released here, in
            // the finally block, even if drawing throws.
            Bitmap result = new Bitmap(size, size);
            Graphics g = Graphics.FromImage(result);
            try
            {
                int xOffset;
                int yOffset;
                int width;
                int height;
                // Square images, or callers that do not keep the ratio, are stretched over the
                // whole square.
                if (!keepAspectRatio || (img.Height == img.Width))
                {
                    xOffset = yOffset = 0;
                    width = height = size;
                }
                else
                {
                    // Keeps the aspect ratio inside a square of the given size. For example, a
                    // 32x16 image with size 16 gives ar = 2, width 16, height 8 and yOffset (16 -
                    // 8) / 2 = 4. A 16x32 image gives ar = 0.5, width 8 and xOffset 4.
                    float ar = ((float)img.Width) / (float)(img.Height);
                    if (ar > 1) // Width > Height
                    {
                        width = size;
                        height = (int)((float)size / ar);
                        xOffset = 0;
                        yOffset = (size - height) / 2;
                    }
                    else
                    {
                        width = (int)((float)size * ar);
                        height = size;
                        yOffset = 0;
                        xOffset = (size - width) / 2;
                    }
                }
                // High-quality bicubic filtering is used for shrinking large toolbox bitmaps down
                // to 16 pixels.
                g.InterpolationMode = InterpolationMode.HighQualityBicubic;
                g.DrawImage(img, xOffset, yOffset, width, height);
                g.Flush();
            }
            finally
            {
                g.Dispose();
            }
            // The Graphics is already disposed at this point, but the bitmap it drew on stays
            // valid and goes to the caller.
            return result;
        }

        /// <summary>
        /// init Forms ComboBox 
        /// </summary>
        private void InitFormsComboBox()
        {
            // BeginUpdate holds back repainting of the list until EndUpdate at the end of this
            // method.
            comboBoxControlForms.BeginUpdate();
            comboBoxControlForms.Items.Clear();
            // Adding items and setting SelectedItem raise SelectedIndexChanged. While this flag is
            // set, that handler does nothing, so the tree is not rebuilt once per item during the
            // refill.
            initModeComboBox = true;
            // The form to preselect is worked out once, before the loop, by the same rules focus
            // tracking uses.
            var active = AcquireActiveForm();
            ComboForm found = null;
            // Application.OpenForms lists the open forms of the whole application, not only those
            // owned by this module.
            foreach (Form form in System.Windows.Forms.Application.OpenForms)
            {
                // The explorer itself and its highlight overlays are left out, so they cannot be
                // inspected or picked as the target form.
                if (form != this && form.GetType() != typeof(ControlExplorerHighlightForm))
                {
                    // Removing the handler before adding it keeps exactly one subscription per
                    // form, however often the list is refilled.
                    form.FormClosed -= OnComboFormClosed;
                    // Each form is wrapped in a ComboForm item, and a fresh wrapper is made on
                    // every refill.
                    var f = new ComboForm(form);
                    comboBoxControlForms.Items.Add(f);
                    form.FormClosed += OnComboFormClosed;
                    if (form.Equals(lastSelectedForm))
                    {
                        found = f;
                    }
                    // This check comes after the check against lastSelectedForm, so the currently
                    // active form takes precedence over the previously chosen one when both are in
                    // the list.
                    if (form.Equals(active))
                    {
                        found = f;
                    }
                }
            }
            // The flag is cleared before the selection is set, so setting SelectedItem below does
            // raise the handler and builds the tree for the found form.
            initModeComboBox = false;

            if (found != null)
            {
                // form found
                comboBoxControlForms.SelectedItem = found;
            }

            // If neither the previously chosen form nor the active form is open any more, the
            // first listed form is chosen. With no forms listed, nothing is selected.
            if (comboBoxControlForms.SelectedItem == null)
            {
                // last know form not found
                lastSelectedForm = null;
                if (comboBoxControlForms.Items.Count > 0)
                {
                    // Setting SelectedItem here also raises the selection handler, which builds
                    // the tree for that first form.
                    comboBoxControlForms.SelectedItem = comboBoxControlForms.Items[0];
                }
            }
            // For example, with three other forms open, the label reads "3 Forms found."
            labelFormsCount.Text = comboBoxControlForms.Items.Count + " Forms found.";
            comboBoxControlForms.EndUpdate();
        }

        /// <summary>
        /// One of all possible FormClosed events on this application has been fired => refresh ComboBox
        /// </summary>
        private void OnComboFormClosed(object sender, FormClosedEventArgs e)
        {
            // Another form may close after this window is already disposed. The handler can still
            // fire then, and touching the combo box would fail.
            if (!IsDisposed)
            {
                // Refilling also rebuilds the tree for whichever form ends up selected.
                InitFormsComboBox();
            }
        }

        /// <summary>
        /// Find and return the TreeNode to the desired control, if no control is fount returns null
        /// </summary>
        private TreeNode FindControlTreeNode(TreeNode startTreeNode, Control c)
        {
            // A null start node means searching from the root of the whole tree.
            if (startTreeNode == null && treeViewControls.Nodes.Count > 0)
            {
                startTreeNode = treeViewControls.Nodes[0];
            }

            // A null control or an empty tree returns null.
            if (c != null && startTreeNode != null)
            {
                // Every node's Tag is expected to be non-null, because each node is created with
                // its control as its Tag.
                if (startTreeNode.Tag.Equals(c))
                {
                    return startTreeNode;
                }

                // Each child is compared before its own children are searched, so the search is
                // depth-first and returns the first node that holds the control.
                foreach (TreeNode node in startTreeNode.Nodes)
                {
                    if (node.Tag.Equals(c))
                    {
                        return node;
                    }

                    if (node.Nodes.Count > 0)
                    {
                        var foundTreeNode = FindControlTreeNode(node, c);
                        if (foundTreeNode != null)
                        {
                            return foundTreeNode;
                        }
                    }
                }
            }
            return null;
        }

        /// <summary>
        /// sets LinkLabel 
        /// </summary>
        private void InitFilterLinkLabel()
        {
            if (splitContainer3.Panel2Collapsed)
            {
                linkLabelFilter.Text = "Show Filter";
                // The arrow image matches the state: a down arrow when the filter panel is
                // collapsed, an up arrow when it is shown.
                pictureBoxFilter.BackgroundImage = Resources.Navigation_Ring_Pfeil_Unten__16x16__E74;
                // Refresh repaints the picture box at once with its new background image.
                pictureBoxFilter.Refresh();
            }
            else
            {
                linkLabelFilter.Text = "Hide Filter";
                pictureBoxFilter.BackgroundImage = Resources.Navigation_Ring_Pfeil_Oben__16x16__E74;
                pictureBoxFilter.Refresh();
            }
        }

        /// <summary>
        /// Called by InitControlsTree right after FillTypeFilterList, so the list copied from holds
        /// the types of the form being built.
        /// </summary>
        private void InitTypeAppliedFilterList()
        {
            if (typeFilterList != null && typeAppliedFilterList != null)
            {
                if (typeAppliedFilterList.Count == 0)
                {
                    // Only an empty applied list is filled from the available types, so filters
                    // the user chose survive a refresh of the same form.
                    typeAppliedFilterList.AddRange(typeFilterList);
                    // The label is updated here because the applied count has just changed.
                    SetFilterLabel();
                }
            }
        }

        /// <summary>
        /// Initialize extendedGridFilter
        /// </summary>
        private void InitExtendedGridFilter()
        {
            // With no types found, the grid is unbound instead of getting an empty table.
            if (typeFilterList != null && typeFilterList.Count > 0)
            {
                extendedGridFilter.BeginUpdate();
                // The grid is bound to a DataSet that holds this single table.
                var ds = new DataSet();
                var dt = new DataTable();
                // The Image column holds the icon, and the Type column holds the type name as text
                // for display and sorting.
                dt.Columns.Add("Image", typeof(Image));
                dt.Columns.Add("Type");
                dt.Columns.Add("Object", typeof(object));
                foreach (var type in typeFilterList)
                {
                    // The hidden "Object" column holds the Type itself. Applying the filter later
                    // reads the Type back from this column rather than parsing the name.
                    dt.Rows.Add(new object[] { GetImageFromType(type), type.ToString(), type });
                }
                ds.Tables.Add(dt);
                extendedGridFilter.DataSource = ds;
                // The grid rows are sorted by the "Type" column, so the row order on screen need
                // not match the order of the type list.
                extendedGridFilter.AddSortedColumns(0, new[] { "Type" });
                // The Object column stays in the data but is hidden from view.
                extendedGridFilter.GetColumn(0, "Object").Visible = false;
                // The check box column exists because the designer sets ShowCheckBoxColumn on this
                // grid.
                var chk = extendedGridFilter.GetColumn(0, "CheckBoxColumn");
                if (chk != null)
                {
                    var rows = extendedGridFilter.GetRows();
                    foreach (var row in rows)
                    {
                        if (row.IsDataRow)
                        {
                            var type = ((DataRowView)row.BindedObject).Row["Object"] as Type;
                            GridCell cell = row.GridCells[chk.Index];
                            if (cell != null)
                            {
                                // The check boxes mirror the applied list, so on a first build
                                // every row is checked.
                                cell.Value = typeAppliedFilterList.Contains(type);
                            }
                        }
                    }
                }
                SetFilterLabel();
                extendedGridFilter.EndUpdate();
            }
            else
            {
                // Unbinding leaves no stale rows from a previously shown form.
                extendedGridFilter.DataSource = null;
            }
        }

        /// <summary>
        /// sets filter label
        /// </summary>
        private void SetFilterLabel()
        {
            // For example, a form that holds only Buttons gives "6 Filter-Types available. 6
            // Filters applied." on its first build, one for each type in the Button chain.
            labelFilter.Text = typeFilterList.Count + " Filter-Types available. " + typeAppliedFilterList.Count + " Filters applied.";
        }

        /// <summary>
        /// PinButton toggled pinning.
        /// </summary>
        private void TogglePinButton()
        {
            // TopMost keeps the explorer above other windows, and the button look and tooltip show
            // which state is active.
            if (TopMost)
            {
                TopMost = false;
                buttonPin.BackColor = Color.White;
                buttonPin.FlatStyle = FlatStyle.Popup;
                toolTipPinButton.SetToolTip(buttonPin, "Pin Window");
            }
            else
            {
                TopMost = true;
                // The pinned colour is the same light green as the background of the form combo
                // box.
                buttonPin.BackColor = Color.FromArgb(216, 231, 190);
                buttonPin.FlatStyle = FlatStyle.Flat;
                toolTipPinButton.SetToolTip(buttonPin, "Unpin Window");
            }
        }

        /// <summary>
        /// tracks focus, if there is a control with input focus
        /// </summary>
        private void TrackFocus()
        {
            // Form.ActiveForm is null while no form of this application is active. The form switch
            // is then skipped, but the focus highlight below still runs.
            if (Form.ActiveForm != null)
            {
                var form = AcquireActiveForm();
                // Compared by reference. The combo box and the tree are rebuilt only when the
                // focused form changes, not on every tick.
                if (lastSelectedForm != form)
                {
                    // Clearing the field first lets InitFormsComboBox pick the active form,
                    // instead of keeping the form that was chosen before.
                    lastSelectedForm = null;
                    InitFormsComboBox();
                    var f = comboBoxControlForms.SelectedItem as ComboForm;
                    // The tree is built here for the form the refill selected.
                    if (f != null) InitControlsTree(f.Form);
                }
            }

            // Runs on every tick, even when the form did not change, so the highlight follows
            // focus inside the same form.
            SelectFocusedControl(lastSelectedForm);
        }

        /// <summary>
        /// find the relevant form for display
        /// </summary>
        private Form AcquireActiveForm()
        {
            // ActiveForm is the static Form property for the application's currently active form.
            var form = ActiveForm;
            // When the explorer itself is active, the form chosen earlier is used instead.
            // Otherwise focus tracking would keep pointing at the explorer.
            if (Equals(form))
            {
                // lastSelectedForm may be null, and then null becomes the result.
                form = lastSelectedForm;
            }
            // In an MDI container the active child is the form of interest. The container is kept
            // only when no child is active.
            if (null != form && form.IsMdiContainer && null != form.ActiveMdiChild)
            {
                form = form.ActiveMdiChild;
            }

            return form;
        }

        /// <summary>
        /// select a focused control
        /// </summary>
        private void SelectFocusedControl(Control parentControl)
        {
            if (null != parentControl)
            {
                // The framework helper looks up the focused control below the given form. Null
                // means nothing there has focus.
                var control = UserControlBase.FindFocusedControl(parentControl);
                if (null != control)
                {
                    // switch visual style
                    var selectedNode = FindControlTreeNode(treeViewControls.Nodes[0], control);
                    if (selectedNode != null)
                    {
                        treeViewControls.SuspendLayout();
                        treeViewControls.BeginUpdate();
                        // Clears the previous focus colours before the new node is marked.
                        // Resetting starts below the root, so the root node is never recoloured.
                        ResetVisualStyleTreeNodes(null);
                        // A black background and lime text mark the focused node. They stay until
                        // the next reset clears them.
                        selectedNode.BackColor = Color.Black;
                        selectedNode.ForeColor = Color.Lime;

                        // Selecting the node also raises AfterSelect, so the property grid follows
                        // the focused control.
                        treeViewControls.SelectedNode = selectedNode;
                        treeViewControls.SelectedNode.EnsureVisible();
                        treeViewControls.EndUpdate();
                        treeViewControls.ResumeLayout(false);
                    }
                }
            }
        }

        /// <summary>
        /// resets visual styles of TreeNodes
        /// </summary>
        private void ResetVisualStyleTreeNodes(TreeNode startTreeNode)
        {
            if (startTreeNode == null && treeViewControls.Nodes.Count > 0)
            {
                startTreeNode = treeViewControls.Nodes[0];
            }

            if (startTreeNode != null)
            {
                foreach (TreeNode node in startTreeNode.Nodes)
                {
                    // The reset writes fixed black on white, not the tree's own colours.
                    node.ForeColor = Color.Black;
                    node.BackColor = Color.White;

                    if (node.Nodes.Count > 0)
                    {
                        ResetVisualStyleTreeNodes(node);
                    }
                }
            }
        }

        /// <summary>
        /// Called once at load, after the flag has been read. When the flag is off nothing is
        /// created, and propertyGrid stays null.
        /// </summary>
        private void CreatePropertyGrid()
        {
            // In this mode the standard PropertyGrid and its "Make all browsable" link are hidden
            // and stay in the layout unused. Code that reads SelectedObject must pick the grid by
            // the same flag.
            if (useRuntimeObjectExplorer)
            {
                // The new grid gets the same context menu as the standard grid, so View Properties
                // works on either one.
                propertyGrid = new Diagnostics.RuntimeObjectExplorer.PropertyGridRuntimeObjectExplorer
                {
                    TabIndex = 0,
                    CommandsActiveLinkColor = SystemColors.ActiveCaption,
                    CommandsDisabledLinkColor = SystemColors.ControlDark,
                    CommandsLinkColor = SystemColors.ActiveCaption,
                    Dock = DockStyle.Fill,
                    LineColor = SystemColors.ScrollBar,
                    Location = new Point(0, 0),
                    Name = "propertyGrid",
                    PropertySort = PropertySort.Categorized,
                    ShowProcessInfo = false,
                    ShowProperties = false,
                    ShowEvents = true,
                    ShowFields = true,
                    ShowMethods = true,
                    ShowAllProperties = true,
                    ContextMenuStrip = contextMenuStripPropertyGrid
                };
                // The grid lines and help area use the same green as the standard grid's lines.
                propertyGrid.LineColor = Color.FromArgb(165, 200, 130);
                propertyGrid.HelpBackColor = Color.FromArgb(165, 200, 130);
                propertyGrid.HelpForeColor = Color.DarkBlue;
                // Both grids end up in the same panel, and the standard one is hidden next so only
                // this one shows.
                splitContainer4.Panel2.Controls.Add(propertyGrid);
                propertyGridControl.Hide();
                linkLabelMakeAllPropertiesBrowsable.Hide();
                // pictureBox1 is the icon beside the Make all browsable link, so it is hidden
                // together with the link.
                pictureBox1.Hide();
            }
        }

        /// <summary>
        /// find and select the ActiveControl
        /// </summary>
        /// <param name="startTreeNode"></param>
        private void FindAndSelectActiveControl(TreeNode startTreeNode)
        {
            // A null start node, as from an empty tree, does nothing.
            if (startTreeNode != null)
            {
                // The node's Tag must be a Control. The cast throws if another kind of object was
                // stored there.
                var foundActiveControl = FindActiveControl((Control)startTreeNode.Tag);
                if (foundActiveControl != null)
                {
                    // The matching node is searched only below the start node.
                    var treeNode = FindControlTreeNode(startTreeNode, foundActiveControl);
                    if (treeNode != null)
                    {
                        treeViewControls.SelectedNode = treeNode;
                        treeNode.EnsureVisible();
                        // The tree gets focus so the selection is shown highlighted.
                        treeViewControls.Focus();
                        return;
                    }
                    // Reached when an active control exists but has no node, for example because
                    // it was filtered out or is hidden while only visible controls are listed.
                    MessageBox.Show(this, "No ActiveControl found!", "Find ActiveControl", MessageBoxButtons.OK, MessageBoxIcon.Information);
                }
            }
        }

        /// <summary>
        /// Walks down the IContainerControl.ActiveControl links and returns the deepest one. For
        /// example, a form whose active control is a UserControl with a focused TextBox yields that
        /// TextBox. Returns null when the start control is not a container or has no active
        /// control.
        /// </summary>
        private static Control FindActiveControl(Control control)
        {
            // Reading ActiveControl on some controls can throw. Any exception ends the search with
            // null rather than propagating to the UI.
            try
            {
                if (control != null)
                {
                    if (control is IContainerControl keyControl)
                    {
                        if (keyControl.ActiveControl != null)
                        {
                            // Each recursive call goes one container level deeper.
                            var tmpControl = FindActiveControl(keyControl.ActiveControl);
                            if (tmpControl != null)
                            {
                                return tmpControl;
                            }
                            // Reached when the active child is not a container or has no active
                            // control below it, so the child itself is the deepest focused
                            // control.
                            return keyControl.ActiveControl;
                        }
                    }
                }
            }
            catch (Exception)
            {
                // can be Exception of null pointer inside object
            }
            return null;
        }

        /// <summary>
        /// Load Settings
        /// </summary>
        private void LoadSettings()
        {
            ControlExplorerSettings settings = new ControlExplorerSettings();
            // Load fills the settings object from its store before any value is read from it.
            settings.Load();

            // A manual start position makes the saved Location take effect instead of the
            // designer's CenterScreen.
            StartPosition = FormStartPosition.Manual;
            Location = settings.Location;
            Size = settings.Size;
            WindowState = settings.WindowState;

            // Sets the opposite of the saved state first, because TogglePinButton flips it back
            // and also updates the button colour and tooltip to match.
            TopMost = !settings.Pinned;
            // For example, a saved Pinned of true sets TopMost to false, and the toggle turns it
            // back to true with the pinned colour and the "Unpin Window" tooltip.
            TogglePinButton();

            checkBoxFade.Checked = settings.FadeAwayChecked;

            // The saved value must lie in the designer range of 1000 to 60000, because
            // NumericUpDown throws for values outside its range.
            numericUpDownFadeAway.Value = settings.FadeAwayValue;

            // If the saved value differs from the current one, CheckedChanged fires and the combo
            // box and tree are rebuilt.
            checkBoxVisibleControls.Checked = settings.OnlyVisibleControlsChecked;

            // Checking starts the timer through CheckedChanged with the number box's current
            // value. The next line then sets the saved value, which must lie between 1 and 1000,
            // and, if it differs, ValueChanged updates the interval.
            checkBoxRefreshTicker.Checked = settings.RefreshIntervallChecked;
            numericUpDownRefreshTicker.Value = settings.RefreshIntervallValue;
            // Changing this box re-evaluates the HideSelection rule, which needs both check boxes
            // set.
            checkBoxTrackFocus.Checked = settings.TrackFocusChecked;

            // The splitter distances are applied before Panel2 of splitContainer3 is collapsed. A
            // distance cannot take effect on a collapsed panel.
            splitContainer4.SplitterDistance = settings.SplitterDistanceView;
            splitContainer3.SplitterDistance = settings.SplitterDistanceFilter;

            splitContainer3.Panel2Collapsed = !settings.FilterVisible;

            // The width is applied to whichever grid is shown, so CreatePropertyGrid must already
            // have run before this line.
            Helpers.SetPropertyGridLabelWidth(useRuntimeObjectExplorer ? propertyGrid : propertyGridControl, settings.PropertyGridControlWidth);
        }

        /// <summary>
        /// save settings
        /// </summary>
        private void SaveSettings()
        {
            // Every value that LoadSettings restores is written back here from the live controls.
            var settings = new ControlExplorerSettings
                           {
                               Location = Location,
                               Size = Size,
                               WindowState = WindowState,
                               Pinned = TopMost,
                               FadeAwayChecked = checkBoxFade.Checked,
                               FadeAwayValue = (int)numericUpDownFadeAway.Value,
                               FilterVisible = !splitContainer3.Panel2Collapsed,
                               OnlyVisibleControlsChecked = checkBoxVisibleControls.Checked,
                               RefreshIntervallChecked = checkBoxRefreshTicker.Checked,
                               RefreshIntervallValue = (int)numericUpDownRefreshTicker.Value,
                               TrackFocusChecked = checkBoxTrackFocus.Checked,
                               SplitterDistanceView = splitContainer4.SplitterDistance,
                               SplitterDistanceFilter = splitContainer3.SplitterDistance,
                               PropertyGridControlWidth = Helpers.GetPropertyGridLabelWidth(useRuntimeObjectExplorer ? propertyGrid : propertyGridControl)
                           };
            settings.Save();
        }

        #region Designer Code

        #region Fields

        /// <summary>
        /// Container for the non-visual components, disposed at the end of Dispose.
        /// </summary>
        private IContainer components;
        private SplitContainer splitContainer2;
        private PictureBox pictureBoxFuture;
        private SplitContainer splitContainer3;
        private SplitContainer splitContainer4;
        /// <summary>
        /// Each node's Tag holds the control it stands for.
        /// </summary>
        private TreeView treeViewControls;
        private SplitContainer splitContainer1;
        private PictureBox pictureBoxLogo;
        private PictureBox pictureBoxTorderel;
        private Label labelControlExplorer;
        private ContextMenuStrip contextMenuStripTree;
        private ToolStripMenuItem viewPropertiesToolStripMenuItem;
        private ToolStripMenuItem ViewAttributesToolStripMenuItem;
        private ToolStripMenuItem viewInterfacesToolStripMenuItem;
        private Label labelFormsCount;
        /// <summary>
        /// Its items are ComboForm wrappers around the open forms.
        /// </summary>
        private ComboBox comboBoxControlForms;
        private ContextMenuStrip contextMenuStripPropertyGrid;
        private ToolStripMenuItem propertiesToolStripMenuItem;
        private Button buttonPin;
        /// <summary>
        /// The designer property grid. It is hidden when the runtime object explorer grid is used.
        /// </summary>
        private PropertyGrid propertyGridControl;
        /// <summary>
        /// When checked, hidden controls and their whole subtrees are left out of both the tree and
        /// the filter types.
        /// </summary>
        private CheckBox checkBoxVisibleControls;
        private ImageList imageListButtons;
        private PictureBox pictureBoxNewHelpLinkRef;
        private LinkLabel linkLabelRefresh;
        private ToolStripSeparator toolStripSeparator1;
        private PictureBox pictureBoxRemove;
        private LinkLabel linkLabelRemove;
        private ToolStripMenuItem toolStripMenuItemRemove;
        private PictureBox pictureBoxFilter;
        private LinkLabel linkLabelFilter;
        private Label labelControlCount;
        /// <summary>
        /// Starts with a designer image keyed Default and is rebuilt with 16x16 type icons on every
        /// tree build.
        /// </summary>
        private ImageList imageListControls;
        private ToolStripMenuItem viewPropertiesToolStripMenuItem1;
        private ToolStripMenuItem viewAttributesToolStripMenuItem1;
        private ToolStripMenuItem viewInterfacesToolStripMenuItem1;
        private ToolStripSeparator toolStripSeparator2;
        private ToolStripMenuItem tryToRemoveToolStripMenuItem;
        private PictureBox pictureBox1;
        private LinkLabel linkLabelMakeAllPropertiesBrowsable;
        private PictureBox pictureBoxHighlight;
        private LinkLabel linkLabelHighlight;
        private ToolStripMenuItem highlightToolStripMenuItem;
        private ToolStripSeparator toolStripSeparator3;
        private ToolStripMenuItem findToolStripMenuItem;
        private ToolStripSeparator toolStripSeparator4;
        private ToolStripMenuItem findDuplicateNamesToolStripMenuItem;
        private ToolStripMenuItem resetDuplicateNamesToolStripMenuItem;
        private PictureBox pictureBox2;
        private LinkLabel linkLabelFind;
        private ToolStripSeparator toolStripSeparator5;
        private SplitContainer splitContainer5;
        private PictureBox pictureBox3;
        private LinkLabel linkLabelApplyFilter;
        private Label labelFilter;
        /// <summary>
        /// Filter grid that lists every type found on the current form, with one check box per
        /// type.
        /// </summary>
        private ExtendedGrid extendedGridFilter;
        private PictureBox pictureBoxResetFilter;
        private LinkLabel linkLabelResetFilter;
        private CheckBox checkBoxFade;
        /// <summary>
        /// Highlight fade time in milliseconds, from 1000 to 60000.
        /// </summary>
        private NumericUpDown numericUpDownFadeAway;
        private Label labelFadeAway;
        private ToolStripMenuItem propertiesToolStripMenuItem1;
        private ToolStripMenuItem closeFormToolStripMenuItem;
        private ToolStripSeparator toolStripSeparator6;
        /// <summary>
        /// Refresh interval in seconds, from 1 to 1000.
        /// </summary>
        private NumericUpDown numericUpDownRefreshTicker;
        private Label label1;
        private CheckBox checkBoxRefreshTicker;
        /// <summary>
        /// Drives the periodic grid refresh and focus tracking. Its interval is set from
        /// numericUpDownRefreshTicker.
        /// </summary>
        private Timer timer1;
        private Label labelTrackFocus;
        private CheckBox checkBoxTrackFocus;
        private ToolStripMenuItem viewPropertiesToolStripMenuItem2;
        private ToolStripSeparator toolStripSeparator8;
        private ToolStripSeparator toolStripSeparator7;
        private LinkLabel linkLabelFindActiveControl;
        private ToolStripMenuItem toolStripMenuItemFindActiveControl;
        private ToolStripSeparator toolStripSeparator9;

        #endregion

        #region Designer generated code

        /// <summary>
        /// This method is required for Windows Forms designer support.
        /// Do not change the method contents inside the source code editor. The Forms designer might
        /// not be able to load this method if it was changed manually.
        /// </summary>
        private void InitializeComponent()
        {
            components = new System.ComponentModel.Container();
            var resources = new System.ComponentModel.ComponentResourceManager(typeof(ControlExplorerForm));
            this.splitContainer2 = new System.Windows.Forms.SplitContainer();
            this.linkLabelFindActiveControl = new System.Windows.Forms.LinkLabel();
            this.labelTrackFocus = new System.Windows.Forms.Label();
            this.checkBoxTrackFocus = new System.Windows.Forms.CheckBox();
            this.numericUpDownRefreshTicker = new System.Windows.Forms.NumericUpDown();
            this.label1 = new System.Windows.Forms.Label();
            this.checkBoxRefreshTicker = new System.Windows.Forms.CheckBox();
            this.numericUpDownFadeAway = new System.Windows.Forms.NumericUpDown();
            this.labelFadeAway = new System.Windows.Forms.Label();
            this.checkBoxFade = new System.Windows.Forms.CheckBox();
            this.pictureBox2 = new System.Windows.Forms.PictureBox();
            this.linkLabelFind = new System.Windows.Forms.LinkLabel();
            this.pictureBoxHighlight = new System.Windows.Forms.PictureBox();
            this.linkLabelHighlight = new System.Windows.Forms.LinkLabel();
            this.pictureBox1 = new System.Windows.Forms.PictureBox();
            this.linkLabelMakeAllPropertiesBrowsable = new System.Windows.Forms.LinkLabel();
            this.labelControlCount = new System.Windows.Forms.Label();
            this.pictureBoxFilter = new System.Windows.Forms.PictureBox();
            this.linkLabelFilter = new System.Windows.Forms.LinkLabel();
            this.pictureBoxRemove = new System.Windows.Forms.PictureBox();
            this.linkLabelRemove = new System.Windows.Forms.LinkLabel();
            this.pictureBoxNewHelpLinkRef = new System.Windows.Forms.PictureBox();
            this.linkLabelRefresh = new System.Windows.Forms.LinkLabel();
            this.checkBoxVisibleControls = new System.Windows.Forms.CheckBox();
            this.buttonPin = new System.Windows.Forms.Button();
            this.imageListButtons = new System.Windows.Forms.ImageList(this.components);
            this.labelFormsCount = new System.Windows.Forms.Label();
            this.comboBoxControlForms = new System.Windows.Forms.ComboBox();
            this.pictureBoxFuture = new System.Windows.Forms.PictureBox();
            this.splitContainer3 = new System.Windows.Forms.SplitContainer();
            this.splitContainer4 = new System.Windows.Forms.SplitContainer();
            this.treeViewControls = new System.Windows.Forms.TreeView();
            this.contextMenuStripTree = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.viewPropertiesToolStripMenuItem2 = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator8 = new System.Windows.Forms.ToolStripSeparator();
            this.toolStripMenuItemFindActiveControl = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator9 = new System.Windows.Forms.ToolStripSeparator();
            this.viewAttributesToolStripMenuItem1 = new System.Windows.Forms.ToolStripMenuItem();
            this.viewInterfacesToolStripMenuItem1 = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator7 = new System.Windows.Forms.ToolStripSeparator();
            this.viewPropertiesToolStripMenuItem1 = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator2 = new System.Windows.Forms.ToolStripSeparator();
            this.highlightToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator3 = new System.Windows.Forms.ToolStripSeparator();
            this.findToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator4 = new System.Windows.Forms.ToolStripSeparator();
            this.findDuplicateNamesToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.resetDuplicateNamesToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator5 = new System.Windows.Forms.ToolStripSeparator();
            this.tryToRemoveToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator6 = new System.Windows.Forms.ToolStripSeparator();
            this.closeFormToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.imageListControls = new System.Windows.Forms.ImageList(this.components);
            this.propertyGridControl = new System.Windows.Forms.PropertyGrid();
            this.contextMenuStripPropertyGrid = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.propertiesToolStripMenuItem1 = new System.Windows.Forms.ToolStripMenuItem();
            this.splitContainer5 = new System.Windows.Forms.SplitContainer();
            this.pictureBoxResetFilter = new System.Windows.Forms.PictureBox();
            this.linkLabelResetFilter = new System.Windows.Forms.LinkLabel();
            this.pictureBox3 = new System.Windows.Forms.PictureBox();
            this.linkLabelApplyFilter = new System.Windows.Forms.LinkLabel();
            this.labelFilter = new System.Windows.Forms.Label();
            this.extendedGridFilter = new Torderel.Framework.Windows.Controls.ExtendedGrid();
            this.ViewAttributesToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.viewInterfacesToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator1 = new System.Windows.Forms.ToolStripSeparator();
            this.toolStripMenuItemRemove = new System.Windows.Forms.ToolStripMenuItem();
            this.splitContainer1 = new System.Windows.Forms.SplitContainer();
            this.labelControlExplorer = new System.Windows.Forms.Label();
            this.pictureBoxLogo = new System.Windows.Forms.PictureBox();
            this.pictureBoxTorderel = new System.Windows.Forms.PictureBox();
            this.propertiesToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.viewPropertiesToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.timer1 = new System.Windows.Forms.Timer(this.components);
            this.splitContainer2.Panel1.SuspendLayout();
            this.splitContainer2.Panel2.SuspendLayout();
            this.splitContainer2.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.numericUpDownRefreshTicker)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.numericUpDownFadeAway)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox2)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxHighlight)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxFilter)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxRemove)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxNewHelpLinkRef)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxFuture)).BeginInit();
            this.splitContainer3.Panel1.SuspendLayout();
            this.splitContainer3.Panel2.SuspendLayout();
            this.splitContainer3.SuspendLayout();
            this.splitContainer4.Panel1.SuspendLayout();
            this.splitContainer4.Panel2.SuspendLayout();
            this.splitContainer4.SuspendLayout();
            this.contextMenuStripTree.SuspendLayout();
            this.contextMenuStripPropertyGrid.SuspendLayout();
            this.splitContainer5.Panel1.SuspendLayout();
            this.splitContainer5.Panel2.SuspendLayout();
            this.splitContainer5.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxResetFilter)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox3)).BeginInit();
            this.splitContainer1.Panel1.SuspendLayout();
            this.splitContainer1.Panel2.SuspendLayout();
            this.splitContainer1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxLogo)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxTorderel)).BeginInit();
            this.SuspendLayout();
            // 
            // splitContainer2
            // 
            this.splitContainer2.Dock = System.Windows.Forms.DockStyle.Fill;
            this.splitContainer2.FixedPanel = System.Windows.Forms.FixedPanel.Panel1;
            this.splitContainer2.Location = new System.Drawing.Point(0, 0);
            this.splitContainer2.Name = "splitContainer2";
            this.splitContainer2.Orientation = System.Windows.Forms.Orientation.Horizontal;
            // 
            // splitContainer2.Panel1
            // 
            this.splitContainer2.Panel1.BackColor = System.Drawing.Color.White;
            this.splitContainer2.Panel1.Controls.Add(this.linkLabelFindActiveControl);
            this.splitContainer2.Panel1.Controls.Add(this.labelTrackFocus);
            this.splitContainer2.Panel1.Controls.Add(this.checkBoxTrackFocus);
            this.splitContainer2.Panel1.Controls.Add(this.numericUpDownRefreshTicker);
            this.splitContainer2.Panel1.Controls.Add(this.label1);
            this.splitContainer2.Panel1.Controls.Add(this.checkBoxRefreshTicker);
            this.splitContainer2.Panel1.Controls.Add(this.numericUpDownFadeAway);
            this.splitContainer2.Panel1.Controls.Add(this.labelFadeAway);
            this.splitContainer2.Panel1.Controls.Add(this.checkBoxFade);
            this.splitContainer2.Panel1.Controls.Add(this.pictureBox2);
            this.splitContainer2.Panel1.Controls.Add(this.linkLabelFind);
            this.splitContainer2.Panel1.Controls.Add(this.pictureBoxHighlight);
            this.splitContainer2.Panel1.Controls.Add(this.linkLabelHighlight);
            this.splitContainer2.Panel1.Controls.Add(this.pictureBox1);
            this.splitContainer2.Panel1.Controls.Add(this.linkLabelMakeAllPropertiesBrowsable);
            this.splitContainer2.Panel1.Controls.Add(this.labelControlCount);
            this.splitContainer2.Panel1.Controls.Add(this.pictureBoxFilter);
            this.splitContainer2.Panel1.Controls.Add(this.linkLabelFilter);
            this.splitContainer2.Panel1.Controls.Add(this.pictureBoxRemove);
            this.splitContainer2.Panel1.Controls.Add(this.linkLabelRemove);
            this.splitContainer2.Panel1.Controls.Add(this.pictureBoxNewHelpLinkRef);
            this.splitContainer2.Panel1.Controls.Add(this.linkLabelRefresh);
            this.splitContainer2.Panel1.Controls.Add(this.checkBoxVisibleControls);
            this.splitContainer2.Panel1.Controls.Add(this.buttonPin);
            this.splitContainer2.Panel1.Controls.Add(this.labelFormsCount);
            this.splitContainer2.Panel1.Controls.Add(this.comboBoxControlForms);
            this.splitContainer2.Panel1.Controls.Add(this.pictureBoxFuture);
            // 
            // splitContainer2.Panel2
            // 
            this.splitContainer2.Panel2.Controls.Add(this.splitContainer3);
            this.splitContainer2.Size = new System.Drawing.Size(784, 493);
            this.splitContainer2.SplitterDistance = 85;
            this.splitContainer2.TabIndex = 0;
            this.splitContainer2.TabStop = false;
            // 
            // linkLabelFindActiveControl
            // 
            this.linkLabelFindActiveControl.AutoSize = true;
            this.linkLabelFindActiveControl.LinkColor = System.Drawing.Color.Green;
            this.linkLabelFindActiveControl.Location = new System.Drawing.Point(519, 59);
            this.linkLabelFindActiveControl.Name = "linkLabelFindActiveControl";
            this.linkLabelFindActiveControl.Size = new System.Drawing.Size(93, 13);
            this.linkLabelFindActiveControl.TabIndex = 40;
            this.linkLabelFindActiveControl.TabStop = true;
            this.linkLabelFindActiveControl.Text = "Find ActiveControl";
            this.linkLabelFindActiveControl.VisitedLinkColor = System.Drawing.Color.FromArgb(0, 64, 0);
            this.linkLabelFindActiveControl.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.LinkLabelFindActiveControlLinkClicked);
            // 
            // labelTrackFocus
            // 
            this.labelTrackFocus.AutoSize = true;
            this.labelTrackFocus.Location = new System.Drawing.Point(453, 59);
            this.labelTrackFocus.Name = "labelTrackFocus";
            this.labelTrackFocus.Size = new System.Drawing.Size(60, 13);
            this.labelTrackFocus.TabIndex = 39;
            this.labelTrackFocus.Text = "track focus";
            // 
            // checkBoxTrackFocus
            // 
            this.checkBoxTrackFocus.AutoSize = true;
            this.checkBoxTrackFocus.Location = new System.Drawing.Point(437, 59);
            this.checkBoxTrackFocus.Name = "checkBoxTrackFocus";
            this.checkBoxTrackFocus.Size = new System.Drawing.Size(15, 14);
            this.checkBoxTrackFocus.TabIndex = 38;
            this.checkBoxTrackFocus.UseVisualStyleBackColor = true;
            this.checkBoxTrackFocus.CheckedChanged += new System.EventHandler(this.CheckBoxTrackFocusCheckedChanged);
            // 
            // numericUpDownRefreshTicker
            // 
            this.numericUpDownRefreshTicker.Location = new System.Drawing.Point(394, 56);
            this.numericUpDownRefreshTicker.Maximum = new decimal(new int[] {
            1000,
            0,
            0,
            0});
            this.numericUpDownRefreshTicker.Minimum = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.numericUpDownRefreshTicker.Name = "numericUpDownRefreshTicker";
            this.numericUpDownRefreshTicker.Size = new System.Drawing.Size(39, 20);
            this.numericUpDownRefreshTicker.TabIndex = 37;
            this.numericUpDownRefreshTicker.Value = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.numericUpDownRefreshTicker.ValueChanged += new System.EventHandler(this.NumericUpDownRefreshTickerValueChanged);
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(309, 59);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(81, 13);
            this.label1.TabIndex = 36;
            this.label1.Text = "second-intervall";
            // 
            // checkBoxRefreshTicker
            // 
            this.checkBoxRefreshTicker.AutoSize = true;
            this.checkBoxRefreshTicker.Location = new System.Drawing.Point(293, 59);
            this.checkBoxRefreshTicker.Name = "checkBoxRefreshTicker";
            this.checkBoxRefreshTicker.Size = new System.Drawing.Size(15, 14);
            this.checkBoxRefreshTicker.TabIndex = 35;
            this.checkBoxRefreshTicker.UseVisualStyleBackColor = true;
            this.checkBoxRefreshTicker.CheckedChanged += new System.EventHandler(this.CheckBoxRefreshTickerCheckedChanged);
            // 
            // numericUpDownFadeAway
            // 
            this.numericUpDownFadeAway.Location = new System.Drawing.Point(378, 33);
            this.numericUpDownFadeAway.Maximum = new decimal(new int[] {
            60000,
            0,
            0,
            0});
            this.numericUpDownFadeAway.Minimum = new decimal(new int[] {
            1000,
            0,
            0,
            0});
            this.numericUpDownFadeAway.Name = "numericUpDownFadeAway";
            this.numericUpDownFadeAway.Size = new System.Drawing.Size(55, 20);
            this.numericUpDownFadeAway.TabIndex = 34;
            this.numericUpDownFadeAway.Value = new decimal(new int[] {
            5000,
            0,
            0,
            0});
            // 
            // labelFadeAway
            // 
            this.labelFadeAway.AutoSize = true;
            this.labelFadeAway.Location = new System.Drawing.Point(309, 36);
            this.labelFadeAway.Name = "labelFadeAway";
            this.labelFadeAway.Size = new System.Drawing.Size(67, 13);
            this.labelFadeAway.TabIndex = 33;
            this.labelFadeAway.Text = "fade away in";
            // 
            // checkBoxFade
            // 
            this.checkBoxFade.AutoSize = true;
            this.checkBoxFade.Checked = true;
            this.checkBoxFade.CheckState = System.Windows.Forms.CheckState.Checked;
            this.checkBoxFade.Location = new System.Drawing.Point(293, 36);
            this.checkBoxFade.Name = "checkBoxFade";
            this.checkBoxFade.Size = new System.Drawing.Size(15, 14);
            this.checkBoxFade.TabIndex = 32;
            this.checkBoxFade.UseVisualStyleBackColor = true;
            // 
            // pictureBox2
            // 
            this.pictureBox2.BackgroundImage = Torderel.Irw.SystemComponents.AppFrame.Diagnostics.Properties.Resources.Suche_Suchen_KR;
            this.pictureBox2.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.pictureBox2.Location = new System.Drawing.Point(468, 7);
            this.pictureBox2.Name = "pictureBox2";
            this.pictureBox2.Size = new System.Drawing.Size(16, 16);
            this.pictureBox2.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
            this.pictureBox2.TabIndex = 31;
            this.pictureBox2.TabStop = false;
            // 
            // linkLabelFind
            // 
            this.linkLabelFind.AutoSize = true;
            this.linkLabelFind.LinkColor = System.Drawing.Color.Green;
            this.linkLabelFind.Location = new System.Drawing.Point(484, 10);
            this.linkLabelFind.Name = "linkLabelFind";
            this.linkLabelFind.Size = new System.Drawing.Size(41, 13);
            this.linkLabelFind.TabIndex = 30;
            this.linkLabelFind.TabStop = true;
            this.linkLabelFind.Text = "Search";
            this.linkLabelFind.VisitedLinkColor = System.Drawing.Color.FromArgb(0, 64, 0);
            this.linkLabelFind.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.LinkLabelFindLinkClicked);
            // 
            // pictureBoxHighlight
            // 
            this.pictureBoxHighlight.BackgroundImage = Torderel.Irw.SystemComponents.AppFrame.Diagnostics.Properties.Resources.Bulb;
            this.pictureBoxHighlight.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.pictureBoxHighlight.Location = new System.Drawing.Point(227, 33);
            this.pictureBoxHighlight.Name = "pictureBoxHighlight";
            this.pictureBoxHighlight.Size = new System.Drawing.Size(16, 16);
            this.pictureBoxHighlight.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
            this.pictureBoxHighlight.TabIndex = 29;
            this.pictureBoxHighlight.TabStop = false;
            // 
            // linkLabelHighlight
            // 
            this.linkLabelHighlight.AutoSize = true;
            this.linkLabelHighlight.LinkColor = System.Drawing.Color.Green;
            this.linkLabelHighlight.Location = new System.Drawing.Point(243, 36);
            this.linkLabelHighlight.Name = "linkLabelHighlight";
            this.linkLabelHighlight.Size = new System.Drawing.Size(48, 13);
            this.linkLabelHighlight.TabIndex = 28;
            this.linkLabelHighlight.TabStop = true;
            this.linkLabelHighlight.Text = "Highlight";
            this.linkLabelHighlight.VisitedLinkColor = System.Drawing.Color.FromArgb(0, 64, 0);
            this.linkLabelHighlight.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.LinkLabelHighlightLinkClicked);
            // 
            // pictureBox1
            // 
            this.pictureBox1.BackgroundImage = Torderel.Irw.SystemComponents.AppFrame.Diagnostics.Properties.Resources.Magic;
            this.pictureBox1.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.pictureBox1.Location = new System.Drawing.Point(531, 31);
            this.pictureBox1.Name = "pictureBox1";
            this.pictureBox1.Size = new System.Drawing.Size(16, 16);
            this.pictureBox1.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
            this.pictureBox1.TabIndex = 27;
            this.pictureBox1.TabStop = false;
            // 
            // linkLabelMakeAllPropertiesBrowsable
            // 
            this.linkLabelMakeAllPropertiesBrowsable.AutoSize = true;
            this.linkLabelMakeAllPropertiesBrowsable.LinkColor = System.Drawing.Color.Green;
            this.linkLabelMakeAllPropertiesBrowsable.Location = new System.Drawing.Point(547, 34);
            this.linkLabelMakeAllPropertiesBrowsable.Name = "linkLabelMakeAllPropertiesBrowsable";
            this.linkLabelMakeAllPropertiesBrowsable.Size = new System.Drawing.Size(98, 13);
            this.linkLabelMakeAllPropertiesBrowsable.TabIndex = 26;
            this.linkLabelMakeAllPropertiesBrowsable.TabStop = true;
            this.linkLabelMakeAllPropertiesBrowsable.Text = "Make all browsable";
            this.linkLabelMakeAllPropertiesBrowsable.VisitedLinkColor = System.Drawing.Color.FromArgb(0, 64, 0);
            this.linkLabelMakeAllPropertiesBrowsable.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.LinkLabelMakeAllPropertiesBrowsableLinkClicked);
            // 
            // labelControlCount
            // 
            this.labelControlCount.AutoSize = true;
            this.labelControlCount.Location = new System.Drawing.Point(126, 36);
            this.labelControlCount.Name = "labelControlCount";
            this.labelControlCount.Size = new System.Drawing.Size(90, 13);
            this.labelControlCount.TabIndex = 25;
            this.labelControlCount.Text = "labelControlCount";
            // 
            // pictureBoxFilter
            // 
            this.pictureBoxFilter.BackgroundImage = Torderel.Irw.SystemComponents.AppFrame.Diagnostics.Properties.Resources.Navigation_Ring_Pfeil_Unten__16x16__E74;
            this.pictureBoxFilter.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.pictureBoxFilter.Location = new System.Drawing.Point(387, 7);
            this.pictureBoxFilter.Name = "pictureBoxFilter";
            this.pictureBoxFilter.Size = new System.Drawing.Size(16, 16);
            this.pictureBoxFilter.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
            this.pictureBoxFilter.TabIndex = 24;
            this.pictureBoxFilter.TabStop = false;
            // 
            // linkLabelFilter
            // 
            this.linkLabelFilter.AutoSize = true;
            this.linkLabelFilter.LinkColor = System.Drawing.Color.Green;
            this.linkLabelFilter.Location = new System.Drawing.Point(403, 10);
            this.linkLabelFilter.Name = "linkLabelFilter";
            this.linkLabelFilter.Size = new System.Drawing.Size(59, 13);
            this.linkLabelFilter.TabIndex = 23;
            this.linkLabelFilter.TabStop = true;
            this.linkLabelFilter.Text = "Show Filter";
            this.linkLabelFilter.VisitedLinkColor = System.Drawing.Color.FromArgb(0, 64, 0);
            this.linkLabelFilter.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.LinkLabelFilterLinkClicked);
            // 
            // pictureBoxRemove
            // 
            this.pictureBoxRemove.BackgroundImage = Torderel.Irw.SystemComponents.AppFrame.Diagnostics.Properties.Resources.Bearbeiten_Loeschen_ALLG;
            this.pictureBoxRemove.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.pictureBoxRemove.Location = new System.Drawing.Point(531, 7);
            this.pictureBoxRemove.Name = "pictureBoxRemove";
            this.pictureBoxRemove.Size = new System.Drawing.Size(16, 16);
            this.pictureBoxRemove.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
            this.pictureBoxRemove.TabIndex = 22;
            this.pictureBoxRemove.TabStop = false;
            // 
            // linkLabelRemove
            // 
            this.linkLabelRemove.AutoSize = true;
            this.linkLabelRemove.LinkColor = System.Drawing.Color.Green;
            this.linkLabelRemove.Location = new System.Drawing.Point(547, 10);
            this.linkLabelRemove.Name = "linkLabelRemove";
            this.linkLabelRemove.Size = new System.Drawing.Size(72, 13);
            this.linkLabelRemove.TabIndex = 21;
            this.linkLabelRemove.TabStop = true;
            this.linkLabelRemove.Text = "Try to remove";
            this.linkLabelRemove.VisitedLinkColor = System.Drawing.Color.FromArgb(0, 64, 0);
            this.linkLabelRemove.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.LinkLabelRemoveLinkClicked);
            // 
            // pictureBoxNewHelpLinkRef
            // 
            this.pictureBoxNewHelpLinkRef.BackgroundImage = Torderel.Irw.SystemComponents.AppFrame.Diagnostics.Properties.Resources.RefreshDocViewHS;
            this.pictureBoxNewHelpLinkRef.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.pictureBoxNewHelpLinkRef.Location = new System.Drawing.Point(227, 56);
            this.pictureBoxNewHelpLinkRef.Name = "pictureBoxNewHelpLinkRef";
            this.pictureBoxNewHelpLinkRef.Size = new System.Drawing.Size(16, 16);
            this.pictureBoxNewHelpLinkRef.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
            this.pictureBoxNewHelpLinkRef.TabIndex = 20;
            this.pictureBoxNewHelpLinkRef.TabStop = false;
            // 
            // linkLabelRefresh
            // 
            this.linkLabelRefresh.AutoSize = true;
            this.linkLabelRefresh.LinkColor = System.Drawing.Color.Green;
            this.linkLabelRefresh.Location = new System.Drawing.Point(243, 59);
            this.linkLabelRefresh.Name = "linkLabelRefresh";
            this.linkLabelRefresh.Size = new System.Drawing.Size(44, 13);
            this.linkLabelRefresh.TabIndex = 19;
            this.linkLabelRefresh.TabStop = true;
            this.linkLabelRefresh.Text = "Refresh";
            this.linkLabelRefresh.VisitedLinkColor = System.Drawing.Color.FromArgb(0, 64, 0);
            this.linkLabelRefresh.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.LinkLabelRefreshLinkClicked);
            // 
            // checkBoxVisibleControls
            // 
            this.checkBoxVisibleControls.AutoSize = true;
            this.checkBoxVisibleControls.Location = new System.Drawing.Point(8, 34);
            this.checkBoxVisibleControls.Name = "checkBoxVisibleControls";
            this.checkBoxVisibleControls.Size = new System.Drawing.Size(121, 17);
            this.checkBoxVisibleControls.TabIndex = 18;
            this.checkBoxVisibleControls.Text = "Only Visible Controls";
            this.checkBoxVisibleControls.UseVisualStyleBackColor = true;
            this.checkBoxVisibleControls.CheckedChanged += new System.EventHandler(this.CheckBoxVisibleControlsCheckedChanged);
            // 
            // buttonPin
            // 
            this.buttonPin.BackColor = System.Drawing.Color.White;
            this.buttonPin.FlatAppearance.BorderColor = System.Drawing.Color.FromArgb(165, 200, 130);
            this.buttonPin.FlatAppearance.BorderSize = 4;
            this.buttonPin.FlatAppearance.MouseDownBackColor = System.Drawing.Color.White;
            this.buttonPin.FlatStyle = System.Windows.Forms.FlatStyle.Popup;
            this.buttonPin.ImageIndex = 0;
            this.buttonPin.ImageList = this.imageListButtons;
            this.buttonPin.Location = new System.Drawing.Point(709, 21);
            this.buttonPin.Name = "buttonPin";
            this.buttonPin.Size = new System.Drawing.Size(29, 30);
            this.buttonPin.TabIndex = 17;
            this.buttonPin.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageBeforeText;
            this.buttonPin.UseVisualStyleBackColor = false;
            this.buttonPin.Click += new System.EventHandler(this.ButtonPinClick);
            // 
            // imageListButtons
            // 
            this.imageListButtons.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imageListButtons.ImageStream")));
            this.imageListButtons.TransparentColor = System.Drawing.Color.Black;
            this.imageListButtons.Images.SetKeyName(0, "PushpinHS.bmp");
            // 
            // labelFormsCount
            // 
            this.labelFormsCount.AutoSize = true;
            this.labelFormsCount.Location = new System.Drawing.Point(231, 10);
            this.labelFormsCount.Name = "labelFormsCount";
            this.labelFormsCount.Size = new System.Drawing.Size(85, 13);
            this.labelFormsCount.TabIndex = 4;
            this.labelFormsCount.Text = "labelFormsCount";
            // 
            // comboBoxControlForms
            // 
            this.comboBoxControlForms.BackColor = System.Drawing.Color.FromArgb(216, 231, 190);
            this.comboBoxControlForms.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBoxControlForms.FormattingEnabled = true;
            this.comboBoxControlForms.Location = new System.Drawing.Point(5, 6);
            this.comboBoxControlForms.Name = "comboBoxControlForms";
            this.comboBoxControlForms.Size = new System.Drawing.Size(220, 21);
            this.comboBoxControlForms.TabIndex = 0;
            this.comboBoxControlForms.SelectedIndexChanged += new System.EventHandler(this.ComboBoxFormsSelectedIndexChanged);
            // 
            // pictureBoxFuture
            // 
            this.pictureBoxFuture.Dock = System.Windows.Forms.DockStyle.Right;
            this.pictureBoxFuture.Image = ((System.Drawing.Image)(resources.GetObject("pictureBoxFuture.Image")));
            this.pictureBoxFuture.Location = new System.Drawing.Point(637, 0);
            this.pictureBoxFuture.Name = "pictureBoxFuture";
            this.pictureBoxFuture.Size = new System.Drawing.Size(147, 85);
            this.pictureBoxFuture.TabIndex = 1;
            this.pictureBoxFuture.TabStop = false;
            // 
            // splitContainer3
            // 
            this.splitContainer3.Dock = System.Windows.Forms.DockStyle.Fill;
            this.splitContainer3.FixedPanel = System.Windows.Forms.FixedPanel.Panel2;
            this.splitContainer3.Location = new System.Drawing.Point(0, 0);
            this.splitContainer3.Name = "splitContainer3";
            this.splitContainer3.Orientation = System.Windows.Forms.Orientation.Horizontal;
            // 
            // splitContainer3.Panel1
            // 
            this.splitContainer3.Panel1.Controls.Add(this.splitContainer4);
            // 
            // splitContainer3.Panel2
            // 
            this.splitContainer3.Panel2.Controls.Add(this.splitContainer5);
            this.splitContainer3.Size = new System.Drawing.Size(784, 404);
            this.splitContainer3.SplitterDistance = 178;
            this.splitContainer3.TabIndex = 0;
            this.splitContainer3.TabStop = false;
            // 
            // splitContainer4
            // 
            this.splitContainer4.Dock = System.Windows.Forms.DockStyle.Fill;
            this.splitContainer4.Location = new System.Drawing.Point(0, 0);
            this.splitContainer4.Name = "splitContainer4";
            // 
            // splitContainer4.Panel1
            // 
            this.splitContainer4.Panel1.Controls.Add(this.treeViewControls);
            // 
            // splitContainer4.Panel2
            // 
            this.splitContainer4.Panel2.Controls.Add(this.propertyGridControl);
            this.splitContainer4.Size = new System.Drawing.Size(784, 178);
            this.splitContainer4.SplitterDistance = 376;
            this.splitContainer4.TabIndex = 0;
            this.splitContainer4.TabStop = false;
            // 
            // treeViewControls
            // 
            this.treeViewControls.ContextMenuStrip = this.contextMenuStripTree;
            this.treeViewControls.Dock = System.Windows.Forms.DockStyle.Fill;
            this.treeViewControls.FullRowSelect = true;
            this.treeViewControls.HideSelection = false;
            this.treeViewControls.HotTracking = true;
            this.treeViewControls.ImageIndex = 0;
            this.treeViewControls.ImageList = this.imageListControls;
            this.treeViewControls.Location = new System.Drawing.Point(0, 0);
            this.treeViewControls.Name = "treeViewControls";
            this.treeViewControls.SelectedImageIndex = 0;
            this.treeViewControls.ShowLines = false;
            this.treeViewControls.Size = new System.Drawing.Size(376, 178);
            this.treeViewControls.TabIndex = 0;
            this.treeViewControls.DoubleClick += new System.EventHandler(this.TreeViewControlsDoubleClick);
            this.treeViewControls.AfterSelect += new System.Windows.Forms.TreeViewEventHandler(this.TreeViewControlsAfterSelect);
            this.treeViewControls.NodeMouseClick += new System.Windows.Forms.TreeNodeMouseClickEventHandler(this.TreeViewControlsNodeMouseClick);
            // 
            // contextMenuStripTree
            // 
            this.contextMenuStripTree.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.viewPropertiesToolStripMenuItem2,
            this.toolStripSeparator8,
            this.toolStripMenuItemFindActiveControl,
            this.toolStripSeparator9,
            this.viewAttributesToolStripMenuItem1,
            this.viewInterfacesToolStripMenuItem1,
            this.toolStripSeparator7,
            this.viewPropertiesToolStripMenuItem1,
            this.toolStripSeparator2,
            this.highlightToolStripMenuItem,
            this.toolStripSeparator3,
            this.findToolStripMenuItem,
            this.toolStripSeparator4,
            this.findDuplicateNamesToolStripMenuItem,
            this.resetDuplicateNamesToolStripMenuItem,
            this.toolStripSeparator5,
            this.tryToRemoveToolStripMenuItem,
            this.toolStripSeparator6,
            this.closeFormToolStripMenuItem});
            this.contextMenuStripTree.Name = "contextMenuStripTree";
            this.contextMenuStripTree.Size = new System.Drawing.Size(196, 294);
            // 
            // viewPropertiesToolStripMenuItem2
            // 
            this.viewPropertiesToolStripMenuItem2.Image = Torderel.Irw.SystemComponents.AppFrame.Diagnostics.Properties.Resources.ViewProperties;
            this.viewPropertiesToolStripMenuItem2.Name = "viewPropertiesToolStripMenuItem2";
            this.viewPropertiesToolStripMenuItem2.Size = new System.Drawing.Size(195, 22);
            this.viewPropertiesToolStripMenuItem2.Text = "View Properties";
            this.viewPropertiesToolStripMenuItem2.Click += new System.EventHandler(this.ViewPropertiesToolStripMenuItem2Click);
            // 
            // toolStripSeparator8
            // 
            this.toolStripSeparator8.Name = "toolStripSeparator8";
            this.toolStripSeparator8.Size = new System.Drawing.Size(192, 6);
            // 
            // toolStripMenuItemFindActiveControl
            // 
            this.toolStripMenuItemFindActiveControl.Name = "toolStripMenuItemFindActiveControl";
            this.toolStripMenuItemFindActiveControl.Size = new System.Drawing.Size(195, 22);
            this.toolStripMenuItemFindActiveControl.Text = "FindActiveControl";
            this.toolStripMenuItemFindActiveControl.Click += new System.EventHandler(this.ToolStripMenuItemFindActiveControlClick);
            // 
            // toolStripSeparator9
            // 
            this.toolStripSeparator9.Name = "toolStripSeparator9";
            this.toolStripSeparator9.Size = new System.Drawing.Size(192, 6);
            // 
            // viewAttributesToolStripMenuItem1
            // 
            this.viewAttributesToolStripMenuItem1.Image = Torderel.Irw.SystemComponents.AppFrame.Diagnostics.Properties.Resources.VSObject_Class;
            this.viewAttributesToolStripMenuItem1.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.viewAttributesToolStripMenuItem1.Name = "viewAttributesToolStripMenuItem1";
            this.viewAttributesToolStripMenuItem1.Size = new System.Drawing.Size(195, 22);
            this.viewAttributesToolStripMenuItem1.Text = "View Attributes";
            this.viewAttributesToolStripMenuItem1.Click += new System.EventHandler(this.ViewAttributesToolStripMenuItemClick);
            // 
            // viewInterfacesToolStripMenuItem1
            // 
            this.viewInterfacesToolStripMenuItem1.Image = Torderel.Irw.SystemComponents.AppFrame.Diagnostics.Properties.Resources.VSObject_Interface;
            this.viewInterfacesToolStripMenuItem1.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.viewInterfacesToolStripMenuItem1.Name = "viewInterfacesToolStripMenuItem1";
            this.viewInterfacesToolStripMenuItem1.Size = new System.Drawing.Size(195, 22);
            this.viewInterfacesToolStripMenuItem1.Text = "View Interfaces";
            this.viewInterfacesToolStripMenuItem1.Click += new System.EventHandler(this.ViewInterfacesToolStripMenuItemClick);
            // 
            // toolStripSeparator7
            // 
            this.toolStripSeparator7.Name = "toolStripSeparator7";
            this.toolStripSeparator7.Size = new System.Drawing.Size(192, 6);
            // 
            // viewPropertiesToolStripMenuItem1
            // 
            this.viewPropertiesToolStripMenuItem1.Image = Torderel.Irw.SystemComponents.AppFrame.Diagnostics.Properties.Resources.ViewProperties;
            this.viewPropertiesToolStripMenuItem1.Name = "viewPropertiesToolStripMenuItem1";
            this.viewPropertiesToolStripMenuItem1.Size = new System.Drawing.Size(195, 22);
            this.viewPropertiesToolStripMenuItem1.Text = "View Type-Properties";
            this.viewPropertiesToolStripMenuItem1.Click += new System.EventHandler(this.ViewPropertiesToolStripMenuItemClick);
            // 
            // toolStripSeparator2
            // 
            this.toolStripSeparator2.Name = "toolStripSeparator2";
            this.toolStripSeparator2.Size = new System.Drawing.Size(192, 6);
            // 
            // highlightToolStripMenuItem
            // 
            this.highlightToolStripMenuItem.Image = Torderel.Irw.SystemComponents.AppFrame.Diagnostics.Properties.Resources.Bulb;
            this.highlightToolStripMenuItem.Name = "highlightToolStripMenuItem";
            this.highlightToolStripMenuItem.Size = new System.Drawing.Size(195, 22);
            this.highlightToolStripMenuItem.Text = "Highlight";
            this.highlightToolStripMenuItem.Click += new System.EventHandler(this.HighlightToolStripMenuItemClick);
            // 
            // toolStripSeparator3
            // 
            this.toolStripSeparator3.Name = "toolStripSeparator3";
            this.toolStripSeparator3.Size = new System.Drawing.Size(192, 6);
            // 
            // findToolStripMenuItem
            // 
            this.findToolStripMenuItem.Image = Torderel.Irw.SystemComponents.AppFrame.Diagnostics.Properties.Resources.Suche_Suchen_KR;
            this.findToolStripMenuItem.Name = "findToolStripMenuItem";
            this.findToolStripMenuItem.Size = new System.Drawing.Size(195, 22);
            this.findToolStripMenuItem.Text = "Search";
            this.findToolStripMenuItem.Click += new System.EventHandler(this.FindToolStripMenuItemClick);
            // 
            // toolStripSeparator4
            // 
            this.toolStripSeparator4.Name = "toolStripSeparator4";
            this.toolStripSeparator4.Size = new System.Drawing.Size(192, 6);
            // 
            // findDuplicateNamesToolStripMenuItem
            // 
            this.findDuplicateNamesToolStripMenuItem.Image = Torderel.Irw.SystemComponents.AppFrame.Diagnostics.Properties.Resources.Stacks;
            this.findDuplicateNamesToolStripMenuItem.Name = "findDuplicateNamesToolStripMenuItem";
            this.findDuplicateNamesToolStripMenuItem.Size = new System.Drawing.Size(195, 22);
            this.findDuplicateNamesToolStripMenuItem.Text = "Find Duplicate Names";
            this.findDuplicateNamesToolStripMenuItem.Click += new System.EventHandler(this.FindDuplicateNamesToolStripMenuItemClick);
            // 
            // resetDuplicateNamesToolStripMenuItem
            // 
            this.resetDuplicateNamesToolStripMenuItem.Image = Torderel.Irw.SystemComponents.AppFrame.Diagnostics.Properties.Resources.Stackserase;
            this.resetDuplicateNamesToolStripMenuItem.Name = "resetDuplicateNamesToolStripMenuItem";
            this.resetDuplicateNamesToolStripMenuItem.Size = new System.Drawing.Size(195, 22);
            this.resetDuplicateNamesToolStripMenuItem.Text = "Reset Duplicate Names";
            this.resetDuplicateNamesToolStripMenuItem.Click += new System.EventHandler(this.ResetDuplicateNamesToolStripMenuItemClick);
            // 
            // toolStripSeparator5
            // 
            this.toolStripSeparator5.Name = "toolStripSeparator5";
            this.toolStripSeparator5.Size = new System.Drawing.Size(192, 6);
            // 
            // tryToRemoveToolStripMenuItem
            // 
            this.tryToRemoveToolStripMenuItem.Image = Torderel.Irw.SystemComponents.AppFrame.Diagnostics.Properties.Resources.Bearbeiten_Loeschen_ALLG;
            this.tryToRemoveToolStripMenuItem.Name = "tryToRemoveToolStripMenuItem";
            this.tryToRemoveToolStripMenuItem.Size = new System.Drawing.Size(195, 22);
            this.tryToRemoveToolStripMenuItem.Text = "Try to remove";
            this.tryToRemoveToolStripMenuItem.Click += new System.EventHandler(this.TryToRemoveToolStripMenuItemClick);
            // 
            // toolStripSeparator6
            // 
            this.toolStripSeparator6.Name = "toolStripSeparator6";
            this.toolStripSeparator6.Size = new System.Drawing.Size(192, 6);
            // 
            // closeFormToolStripMenuItem
            // 
            this.closeFormToolStripMenuItem.Image = Torderel.Irw.SystemComponents.AppFrame.Diagnostics.Properties.Resources.RepeatHS;
            this.closeFormToolStripMenuItem.Name = "closeFormToolStripMenuItem";
            this.closeFormToolStripMenuItem.Size = new System.Drawing.Size(195, 22);
            this.closeFormToolStripMenuItem.Text = "Close Form";
            this.closeFormToolStripMenuItem.Click += new System.EventHandler(this.CloseFormToolStripMenuItemClick);
            // 
            // imageListControls
            // 
            this.imageListControls.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imageListControls.ImageStream")));
            this.imageListControls.TransparentColor = System.Drawing.Color.Magenta;
            this.imageListControls.Images.SetKeyName(0, "Default");
            // 
            // propertyGridControl
            // 
            this.propertyGridControl.ContextMenuStrip = this.contextMenuStripPropertyGrid;
            this.propertyGridControl.Dock = System.Windows.Forms.DockStyle.Fill;
            this.propertyGridControl.HelpVisible = false;
            this.propertyGridControl.LineColor = System.Drawing.Color.FromArgb(165, 200, 130);
            this.propertyGridControl.Location = new System.Drawing.Point(0, 0);
            this.propertyGridControl.Name = "propertyGridControl";
            this.propertyGridControl.PropertySort = System.Windows.Forms.PropertySort.Alphabetical;
            this.propertyGridControl.Size = new System.Drawing.Size(404, 178);
            this.propertyGridControl.TabIndex = 7;
            this.propertyGridControl.ToolbarVisible = false;
            // 
            // contextMenuStripPropertyGrid
            // 
            this.contextMenuStripPropertyGrid.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.propertiesToolStripMenuItem1});
            this.contextMenuStripPropertyGrid.Name = "contextMenuStripHelpLinkRefs";
            this.contextMenuStripPropertyGrid.Size = new System.Drawing.Size(156, 26);
            // 
            // propertiesToolStripMenuItem1
            // 
            this.propertiesToolStripMenuItem1.Image = Torderel.Irw.SystemComponents.AppFrame.Diagnostics.Properties.Resources.ViewProperties;
            this.propertiesToolStripMenuItem1.Name = "propertiesToolStripMenuItem1";
            this.propertiesToolStripMenuItem1.Size = new System.Drawing.Size(155, 22);
            this.propertiesToolStripMenuItem1.Text = "View Properties";
            this.propertiesToolStripMenuItem1.Click += new System.EventHandler(this.PropertiesToolStripMenuItem1Click);
            // 
            // splitContainer5
            // 
            this.splitContainer5.Dock = System.Windows.Forms.DockStyle.Fill;
            this.splitContainer5.FixedPanel = System.Windows.Forms.FixedPanel.Panel1;
            this.splitContainer5.IsSplitterFixed = true;
            this.splitContainer5.Location = new System.Drawing.Point(0, 0);
            this.splitContainer5.Name = "splitContainer5";
            this.splitContainer5.Orientation = System.Windows.Forms.Orientation.Horizontal;
            // 
            // splitContainer5.Panel1
            // 
            this.splitContainer5.Panel1.Controls.Add(this.pictureBoxResetFilter);
            this.splitContainer5.Panel1.Controls.Add(this.linkLabelResetFilter);
            this.splitContainer5.Panel1.Controls.Add(this.pictureBox3);
            this.splitContainer5.Panel1.Controls.Add(this.linkLabelApplyFilter);
            this.splitContainer5.Panel1.Controls.Add(this.labelFilter);
            // 
            // splitContainer5.Panel2
            // 
            this.splitContainer5.Panel2.Controls.Add(this.extendedGridFilter);
            this.splitContainer5.Size = new System.Drawing.Size(784, 222);
            this.splitContainer5.SplitterDistance = 25;
            this.splitContainer5.TabIndex = 0;
            this.splitContainer5.TabStop = false;
            // 
            // pictureBoxResetFilter
            // 
            this.pictureBoxResetFilter.Anchor = System.Windows.Forms.AnchorStyles.Top;
            this.pictureBoxResetFilter.BackgroundImage = Torderel.Irw.SystemComponents.AppFrame.Diagnostics.Properties.Resources.Filter3;
            this.pictureBoxResetFilter.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.pictureBoxResetFilter.Location = new System.Drawing.Point(474, 4);
            this.pictureBoxResetFilter.Name = "pictureBoxResetFilter";
            this.pictureBoxResetFilter.Size = new System.Drawing.Size(16, 16);
            this.pictureBoxResetFilter.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
            this.pictureBoxResetFilter.TabIndex = 35;
            this.pictureBoxResetFilter.TabStop = false;
            // 
            // linkLabelResetFilter
            // 
            this.linkLabelResetFilter.Anchor = System.Windows.Forms.AnchorStyles.Top;
            this.linkLabelResetFilter.AutoSize = true;
            this.linkLabelResetFilter.LinkColor = System.Drawing.Color.Green;
            this.linkLabelResetFilter.Location = new System.Drawing.Point(490, 6);
            this.linkLabelResetFilter.Name = "linkLabelResetFilter";
            this.linkLabelResetFilter.Size = new System.Drawing.Size(60, 13);
            this.linkLabelResetFilter.TabIndex = 34;
            this.linkLabelResetFilter.TabStop = true;
            this.linkLabelResetFilter.Text = "Reset Filter";
            this.linkLabelResetFilter.VisitedLinkColor = System.Drawing.Color.FromArgb(0, 64, 0);
            this.linkLabelResetFilter.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.LinkLabelResetFilterLinkClicked);
            // 
            // pictureBox3
            // 
            this.pictureBox3.Anchor = System.Windows.Forms.AnchorStyles.Top;
            this.pictureBox3.BackgroundImage = Torderel.Irw.SystemComponents.AppFrame.Diagnostics.Properties.Resources.Daten_Filter_ALLG;
            this.pictureBox3.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.pictureBox3.Location = new System.Drawing.Point(390, 4);
            this.pictureBox3.Name = "pictureBox3";
            this.pictureBox3.Size = new System.Drawing.Size(16, 16);
            this.pictureBox3.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
            this.pictureBox3.TabIndex = 33;
            this.pictureBox3.TabStop = false;
            // 
            // linkLabelApplyFilter
            // 
            this.linkLabelApplyFilter.Anchor = System.Windows.Forms.AnchorStyles.Top;
            this.linkLabelApplyFilter.AutoSize = true;
            this.linkLabelApplyFilter.LinkColor = System.Drawing.Color.Green;
            this.linkLabelApplyFilter.Location = new System.Drawing.Point(406, 6);
            this.linkLabelApplyFilter.Name = "linkLabelApplyFilter";
            this.linkLabelApplyFilter.Size = new System.Drawing.Size(58, 13);
            this.linkLabelApplyFilter.TabIndex = 32;
            this.linkLabelApplyFilter.TabStop = true;
            this.linkLabelApplyFilter.Text = "Apply Filter";
            this.linkLabelApplyFilter.VisitedLinkColor = System.Drawing.Color.FromArgb(0, 64, 0);
            this.linkLabelApplyFilter.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.LinkLabelApplyFilterLinkClicked);
            // 
            // labelFilter
            // 
            this.labelFilter.AutoSize = true;
            this.labelFilter.Location = new System.Drawing.Point(6, 6);
            this.labelFilter.Name = "labelFilter";
            this.labelFilter.Size = new System.Drawing.Size(51, 13);
            this.labelFilter.TabIndex = 0;
            this.labelFilter.Text = "labelFilter";
            // 
            // extendedGridFilter
            // 
            this.extendedGridFilter.AlphaNumericComparisonMode = Torderel.Framework.Windows.Controls.AlphaNumericComparisonMode.StringComparison;
            this.extendedGridFilter.BodyContextMenuKey = null;
            this.extendedGridFilter.CalcFrequency = Torderel.Framework.Windows.Controls.CalcFrequency.At_DataRowCreation;
            this.extendedGridFilter.CommandBarHost = null;
            this.extendedGridFilter.DataSourceChangedOption = Torderel.Framework.Windows.Controls.DataSourceChangedOptions.Append_Columns;
            this.extendedGridFilter.DefaultSettingsContextKey = null;
            this.extendedGridFilter.Dock = System.Windows.Forms.DockStyle.Fill;
            this.extendedGridFilter.FilterVisible = true;
            this.extendedGridFilter.GridSettingsChanged = true;
            this.extendedGridFilter.GroupByRowContextMenuKey = null;
            this.extendedGridFilter.HeaderContextMenuKey = null;
            this.extendedGridFilter.HeadersStyle = Torderel.Framework.Windows.Controls.GridHeadersStyle.VisualStyle;
            this.extendedGridFilter.InputDataPrompt = "Bitte geben Sie ein Filterkriterium ein.";
            this.extendedGridFilter.Key = null;
            this.extendedGridFilter.Location = new System.Drawing.Point(0, 0);
            this.extendedGridFilter.MenuStyle = Torderel.Framework.Windows.Controls.MenuStyle.VS2005;
            this.extendedGridFilter.MouseHoverEffectRows = true;
            this.extendedGridFilter.MultiSelect = true;
            this.extendedGridFilter.Name = "extendedGridFilter";
            this.extendedGridFilter.NoDataPrompt = "null";
            this.extendedGridFilter.OwnerWorkItem = null;
            this.extendedGridFilter.PrintTorderelIcon = false;
            this.extendedGridFilter.PrintFooter = false;
            this.extendedGridFilter.PrintHeader = false;
            this.extendedGridFilter.PrintOrientationLandscape = false;
            this.extendedGridFilter.ResetColumnCaption = true;
            this.extendedGridFilter.SelectedValue = null;
            this.extendedGridFilter.ShowCheckBoxColumn = true;
            this.extendedGridFilter.SimpleSearchProvider = null;
            this.extendedGridFilter.SingleBand = true;
            this.extendedGridFilter.Size = new System.Drawing.Size(784, 193);
            this.extendedGridFilter.TabIndex = 4;
            this.extendedGridFilter.UseCalcManager = false;
            this.extendedGridFilter.UseDefaultColors = true;
            this.extendedGridFilter.ValueCheckBoxColumn = true;
            this.extendedGridFilter.ValueMember = null;
            // 
            // ViewAttributesToolStripMenuItem
            // 
            this.ViewAttributesToolStripMenuItem.ImageTransparentColor = System.Drawing.Color.Fuchsia;
            this.ViewAttributesToolStripMenuItem.Name = "ViewAttributesToolStripMenuItem";
            this.ViewAttributesToolStripMenuItem.Size = new System.Drawing.Size(152, 22);
            this.ViewAttributesToolStripMenuItem.Text = "View Attributes";
            this.ViewAttributesToolStripMenuItem.Click += new System.EventHandler(this.ViewAttributesToolStripMenuItemClick);
            // 
            // viewInterfacesToolStripMenuItem
            // 
            this.viewInterfacesToolStripMenuItem.ImageTransparentColor = System.Drawing.Color.Fuchsia;
            this.viewInterfacesToolStripMenuItem.Name = "viewInterfacesToolStripMenuItem";
            this.viewInterfacesToolStripMenuItem.Size = new System.Drawing.Size(152, 22);
            this.viewInterfacesToolStripMenuItem.Text = "View Interfaces";
            this.viewInterfacesToolStripMenuItem.Click += new System.EventHandler(this.ViewInterfacesToolStripMenuItemClick);
            // 
            // toolStripSeparator1
            // 
            this.toolStripSeparator1.Name = "toolStripSeparator1";
            this.toolStripSeparator1.Size = new System.Drawing.Size(149, 6);
            // 
            // toolStripMenuItemRemove
            // 
            this.toolStripMenuItemRemove.Name = "toolStripMenuItemRemove";
            this.toolStripMenuItemRemove.Size = new System.Drawing.Size(152, 22);
            this.toolStripMenuItemRemove.Text = "Try to remove";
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
            this.splitContainer1.Panel1.Controls.Add(this.labelControlExplorer);
            this.splitContainer1.Panel1.Controls.Add(this.pictureBoxLogo);
            this.splitContainer1.Panel1.Controls.Add(this.pictureBoxTorderel);
            // 
            // splitContainer1.Panel2
            // 
            this.splitContainer1.Panel2.Controls.Add(this.splitContainer2);
            this.splitContainer1.Size = new System.Drawing.Size(784, 564);
            this.splitContainer1.SplitterDistance = 67;
            this.splitContainer1.TabIndex = 0;
            this.splitContainer1.TabStop = false;
            // 
            // labelControlExplorer
            // 
            this.labelControlExplorer.Anchor = System.Windows.Forms.AnchorStyles.Top;
            this.labelControlExplorer.AutoSize = true;
            this.labelControlExplorer.Font = new System.Drawing.Font("Verdana", 24F, System.Drawing.FontStyle.Bold);
            this.labelControlExplorer.ForeColor = System.Drawing.Color.FromArgb(165, 200, 130);
            this.labelControlExplorer.Location = new System.Drawing.Point(145, 0);
            this.labelControlExplorer.Name = "labelControlExplorer";
            this.labelControlExplorer.Size = new System.Drawing.Size(476, 38);
            this.labelControlExplorer.TabIndex = 5;
            this.labelControlExplorer.Text = "C o n t r o l   E x p l o r e r";
            // 
            // pictureBoxLogo
            // 
            this.pictureBoxLogo.Dock = System.Windows.Forms.DockStyle.Left;
            this.pictureBoxLogo.Image = Torderel.Irw.SystemComponents.AppFrame.Diagnostics.Properties.Resources.ControlExplorer2;
            this.pictureBoxLogo.Location = new System.Drawing.Point(0, 0);
            this.pictureBoxLogo.Name = "pictureBoxLogo";
            this.pictureBoxLogo.Size = new System.Drawing.Size(78, 67);
            this.pictureBoxLogo.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
            this.pictureBoxLogo.TabIndex = 2;
            this.pictureBoxLogo.TabStop = false;
            // 
            // pictureBoxTorderel
            // 
            this.pictureBoxTorderel.Dock = System.Windows.Forms.DockStyle.Right;
            this.pictureBoxTorderel.Image = ((System.Drawing.Image)(resources.GetObject("pictureBoxTorderel.Image")));
            this.pictureBoxTorderel.Location = new System.Drawing.Point(678, 0);
            this.pictureBoxTorderel.Name = "pictureBoxTorderel";
            this.pictureBoxTorderel.Size = new System.Drawing.Size(106, 67);
            this.pictureBoxTorderel.TabIndex = 0;
            this.pictureBoxTorderel.TabStop = false;
            // 
            // propertiesToolStripMenuItem
            // 
            this.propertiesToolStripMenuItem.CheckOnClick = true;
            this.propertiesToolStripMenuItem.Image = Torderel.Irw.SystemComponents.AppFrame.Diagnostics.Properties.Resources.ViewProperties;
            this.propertiesToolStripMenuItem.Name = "propertiesToolStripMenuItem";
            this.propertiesToolStripMenuItem.Size = new System.Drawing.Size(152, 22);
            this.propertiesToolStripMenuItem.Text = "View Properties";
            // 
            // viewPropertiesToolStripMenuItem
            // 
            this.viewPropertiesToolStripMenuItem.Image = Torderel.Irw.SystemComponents.AppFrame.Diagnostics.Properties.Resources.ViewProperties;
            this.viewPropertiesToolStripMenuItem.Name = "viewPropertiesToolStripMenuItem";
            this.viewPropertiesToolStripMenuItem.Size = new System.Drawing.Size(152, 22);
            this.viewPropertiesToolStripMenuItem.Text = "View Properties";
            this.viewPropertiesToolStripMenuItem.Click += new System.EventHandler(this.ViewPropertiesToolStripMenuItemClick);
            // 
            // timer1
            // 
            this.timer1.Interval = 1000;
            this.timer1.Tick += new System.EventHandler(this.Timer1Tick);
            // 
            // ControlExplorerForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.White;
            this.ClientSize = new System.Drawing.Size(784, 564);
            this.Controls.Add(this.splitContainer1);
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MinimumSize = new System.Drawing.Size(798, 594);
            this.Name = "ControlExplorerForm";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "Control Explorer";
            this.Load += new System.EventHandler(this.ControlExplorerFormLoad);
            this.FormClosed += new System.Windows.Forms.FormClosedEventHandler(this.ControlExplorerFormFormClosed);
            this.splitContainer2.Panel1.ResumeLayout(false);
            this.splitContainer2.Panel1.PerformLayout();
            this.splitContainer2.Panel2.ResumeLayout(false);
            this.splitContainer2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.numericUpDownRefreshTicker)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.numericUpDownFadeAway)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox2)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxHighlight)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxFilter)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxRemove)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxNewHelpLinkRef)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxFuture)).EndInit();
            this.splitContainer3.Panel1.ResumeLayout(false);
            this.splitContainer3.Panel2.ResumeLayout(false);
            this.splitContainer3.ResumeLayout(false);
            this.splitContainer4.Panel1.ResumeLayout(false);
            this.splitContainer4.Panel2.ResumeLayout(false);
            this.splitContainer4.ResumeLayout(false);
            this.contextMenuStripTree.ResumeLayout(false);
            this.contextMenuStripPropertyGrid.ResumeLayout(false);
            this.splitContainer5.Panel1.ResumeLayout(false);
            this.splitContainer5.Panel1.PerformLayout();
            this.splitContainer5.Panel2.ResumeLayout(false);
            this.splitContainer5.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxResetFilter)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox3)).EndInit();
            this.splitContainer1.Panel1.ResumeLayout(false);
            this.splitContainer1.Panel1.PerformLayout();
            this.splitContainer1.Panel2.ResumeLayout(false);
            this.splitContainer1.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxLogo)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxTorderel)).EndInit();
            this.ResumeLayout(false);
        }

        #endregion

        #endregion Designer Code
    }
}
