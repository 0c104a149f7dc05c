/*
 * Drives one part of the help runtime designer window: it opens the modal help-data dialogs, lets
 * the user pin the window, replace help keys, save and restore the window layout, and test help
 * links. It also maintains the grid of help state link references for the help link reference
 * chosen in the reference grid. Most actions read the control bound to the selected node of the
 * controls tree and share the form's helpDataIssues, topControl, workItem and IsDirty state. Edits
 * made in a dialog or in the state grid set IsDirty and rebuild the tree or grids from
 * helpDataIssues. In the state grid, each row carries its model objects in hidden columns.
 * Selection and delete handlers read those objects back from the hidden columns.
 */
using Torderel.Framework.Interface;
using Torderel.Framework.PresentationModel;
using Torderel.Framework.PresentationModel.Help;
using Torderel.Framework.Windows.Controls;
using Torderel.Framework.Windows.Forms;
using Torderel.Framework.WorkItemModel;
using Torderel.Irw.Windows.Help;
using Torderel.Irw.Windows.Help.RuntimeDesigner.Properties;
using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Windows.Forms;

namespace Torderel.Irw.Windows.Help.RuntimeDesigner
{
    internal partial class RuntimeDesignerForm : Form, IRuntimeDesignerForm
    {
        /// <summary>
        /// The root control whose tree the designer shows. The setter ignores null and the control
        /// already set, so assigning the same control again neither retitles the window nor
        /// rebuilds the tree. Any other control puts its Name into the window title and rebuilds
        /// the controls tree.
        /// </summary>
        public Control TopControl
        {
            get
            {
                return this.topControl;
            }

            set
            {
                if (value != null && value != this.topControl)
                {
                    this.topControl = value;
                    this.Text = string.Format(CultureInfo.CurrentCulture, Resources.HelpRuntimeDesignerFormat, this.topControl.Name);
                    this.RefreshControlsTree();
                }
            }
        }

        /// <summary>
        /// Setting a non-null work item also resolves the IHelpManager service from it. Setting
        /// null clears only the work item and leaves the previously resolved help manager in the
        /// field.
        /// </summary>
        public UIWorkItem WorkItem
        {
            get
            {
                return this.workItem;
            }

            set
            {
                this.workItem = value;
                if (this.workItem != null)
                {
                    this.helpManager = this.workItem.Services.Get<IHelpManager>();
                }
            }
        }

        /// <summary>
        /// Searches the tree from its roots (a null start node) for the node bound to the control.
        /// If the control is not in the tree, the current selection stays as it is.
        /// </summary>
        public void SelectControl(Control c)
        {
            TreeNode node = this.FindControlTreeNode(null, c);
            if (node != null)
            {
                treeViewControls.SelectedNode = node;
                treeViewControls.SelectedNode.EnsureVisible();
            }
        }

        /// <summary>
        /// Opens the dead help state link refs dialog for the top control and the control of the
        /// selected node. The dialog receives the default help data handler key only when one is
        /// set; otherwise it keeps its own initial handler.
        /// </summary>
        private void ShowDeadHelpStateLinksRefs()
        {
            using (DeadHelpStateLinkRefsForm frm = new DeadHelpStateLinkRefsForm(this.helpDataIssues, this.workItem, this.topControl, treeViewControls.SelectedNode.Tag as Control))
            {
                if (!string.IsNullOrEmpty(this.defaultHelpDataHandlerKey))
                {
                    frm.InitialHelpDataHandlerKey = this.defaultHelpDataHandlerKey;
                }

                frm.ShowDialog();

                // The dialog may have changed help data, so the tree and the reference grid of the
                // selected control are rebuilt only when it reports Modified.
                if (frm.Modified)
                {
                    this.RefreshControlsTree();
                    this.SetExtendedGridHelpLinkRefs(this.GetHelpInfoForControl(treeViewControls.SelectedNode.Tag as Control), null);
                }
            }
        }

        /// <summary>
        /// Works like the dead-reference dialog above, for help links that no reference uses. After
        /// a modifying close, the tree and reference grid are refreshed.
        /// </summary>
        private void ShowHelpLinksWithoutReference()
        {
            using (HelpLinksWithoutRefForm frm = new HelpLinksWithoutRefForm(this.helpDataIssues, this.workItem, this.topControl, treeViewControls.SelectedNode.Tag as Control))
            {
                if (!string.IsNullOrEmpty(this.defaultHelpDataHandlerKey))
                {
                    frm.InitialHelpDataHandlerKey = this.defaultHelpDataHandlerKey;
                }

                frm.ShowDialog();

                if (frm.Modified)
                {
                    this.RefreshControlsTree();
                    this.SetExtendedGridHelpLinkRefs(this.GetHelpInfoForControl(treeViewControls.SelectedNode.Tag as Control), null);
                }
            }
        }

        /// <summary>
        /// Works like the other dialog launchers, for help link assignments. After a modifying
        /// close, the tree and reference grid are rebuilt.
        /// </summary>
        private void ShowHelpLinkAssignments()
        {
            using (HelpLinkAssignmentsForm frm = new HelpLinkAssignmentsForm(this.helpDataIssues, this.workItem, this.topControl, treeViewControls.SelectedNode.Tag as Control))
            {
                if (!string.IsNullOrEmpty(this.defaultHelpDataHandlerKey))
                {
                    frm.InitialHelpDataHandlerKey = this.defaultHelpDataHandlerKey;
                }

                frm.ShowDialog();

                if (frm.Modified)
                {
                    this.RefreshControlsTree();
                    this.SetExtendedGridHelpLinkRefs(this.GetHelpInfoForControl(treeViewControls.SelectedNode.Tag as Control), null);
                }
            }
        }

        /// <summary>
        /// Works like the other dialog launchers, for help link reference assignments. After a
        /// modifying close, the tree and reference grid are rebuilt.
        /// </summary>
        private void ShowHelpLinkRefAssignments()
        {
            using (HelpLinkRefAssignmentsForm frm = new HelpLinkRefAssignmentsForm(this.helpDataIssues, this.workItem, this.topControl, treeViewControls.SelectedNode.Tag as Control))
            {
                if (!string.IsNullOrEmpty(this.defaultHelpDataHandlerKey))
                {
                    frm.InitialHelpDataHandlerKey = this.defaultHelpDataHandlerKey;
                }

                frm.ShowDialog();

                if (frm.Modified)
                {
                    this.RefreshControlsTree();
                    this.SetExtendedGridHelpLinkRefs(this.GetHelpInfoForControl(treeViewControls.SelectedNode.Tag as Control), null);
                }
            }
        }

        /// <summary>
        /// Unlike the launchers above, this one returns without showing anything when no tree node
        /// is selected. A modifying close also marks the designer dirty before the refresh.
        /// </summary>
        private void ManageHelpLinks()
        {
            if (treeViewControls.SelectedNode != null)
            {
                using (HelpLinkManagementForm frm = new HelpLinkManagementForm(this.helpDataIssues, this.workItem, this.topControl, treeViewControls.SelectedNode.Tag as Control))
                {
                    if (!string.IsNullOrEmpty(this.defaultHelpDataHandlerKey))
                    {
                        frm.InitialHelpDataHandlerKey = this.defaultHelpDataHandlerKey;
                    }

                    frm.ShowDialog();

                    if (frm.Modified)
                    {
                        this.IsDirty = true;
                        this.RefreshControlsTree();
                        this.SetExtendedGridHelpLinkRefs(this.GetHelpInfoForControl(treeViewControls.SelectedNode.Tag as Control), null);
                    }
                }
            }
        }

        /// <summary>
        /// Flips the TopMost state of the form. It restyles the pin button so the pinned state is
        /// visible: a tinted flat button when pinned, a white popup button when not. The tooltip
        /// always names the action the next click will perform.
        /// </summary>
        private void TogglePinButton()
        {
            if (this.TopMost)
            {
                this.TopMost = false;
                buttonPin.BackColor = Color.White;
                this.buttonPin.FlatStyle = FlatStyle.Popup;
                toolTipPinButton.SetToolTip(this.buttonPin, Resources.PinWindow);
            }
            else
            {
                this.TopMost = true;
                buttonPin.BackColor = Color.FromArgb(216, 231, 190);
                this.buttonPin.FlatStyle = FlatStyle.Flat;
                toolTipPinButton.SetToolTip(this.buttonPin, Resources.UnpinWindow);
            }
        }

        /// <summary>
        /// The dialog is prefilled with the help key of the top control, resolved against itself.
        /// ReplaceHelpKey is given the key to replace first and the current key second. It returns
        /// false when nothing was found to replace.
        /// </summary>
        private void ReplaceHelpKeyToolStripMenuItemClick(object sender, EventArgs e)
        {
            using (ReplaceHelpKeyForm frm = new ReplaceHelpKeyForm())
            {
                frm.HelpKeyCurrent = Helpers.GetHelpKey(this.topControl, this.topControl, false);
                if (frm.ShowDialog(this) == DialogResult.OK)
                {
                    bool replaced = this.helpDataIssues.ReplaceHelpKey(frm.HelpKeyReplacing, frm.HelpKeyCurrent);
                    if (replaced)
                    {
                        MessageBox.Show(this, string.Format(CultureInfo.CurrentCulture, Resources.ReplaceHelpKeySuccessful, frm.HelpKeyReplacing, frm.HelpKeyCurrent), Resources.HelpRuntimeDesigner, MessageBoxButtons.OK, MessageBoxIcon.Information);
                        // On success the help data is saved right away, so IsDirty can be cleared.
                        // It is then reloaded, and the tree is rebuilt from the stored state. A
                        // failed replacement only shows an error and saves nothing.
                        this.helpDataIssues.Save();
                        this.IsDirty = false;
                        this.helpDataIssues.Reload();
                        this.RefreshControlsTree();
                    }
                    else
                    {
                        MessageBox.Show(this, string.Format(CultureInfo.CurrentCulture, Resources.HelpKeyNotFound, frm.HelpKeyReplacing), Resources.HelpRuntimeDesigner, MessageBoxButtons.OK, MessageBoxIcon.Error);
                    }
                }
            }
        }

        /// <summary>
        /// Snapshots the window placement, the pinned state, every splitter distance and collapse
        /// flag, the property grid label widths and both grid layouts into one settings object,
        /// then persists it. The grid layouts are cast with as, so a layout of another type is
        /// stored as null; LoadSettings skips null layouts.
        /// </summary>
        private void SaveSettings()
        {
            RuntimeDesignerFormSettings frmSettings = new RuntimeDesignerFormSettings()
            {
                Pinned = this.TopMost,
                Location = this.Location,
                Size = this.Size,
                WindowState = this.WindowState,
                SplitVerticalDistance = splitContainerVertical.SplitterDistance,
                SplitVerticalPanel1Collapsed = splitContainerVertical.Panel1Collapsed,
                SplitVerticalPanel2Collapsed = splitContainerVertical.Panel2Collapsed,
                SplitHelpLinkRef = splitContainerHelpLinkRef.SplitterDistance,
                SplitHelpLinkRefPanel1Collapsed = splitContainerHelpLinkRef.Panel1Collapsed,
                SplitHelpLinkRefPanel2Collapsed = splitContainerHelpLinkRef.Panel2Collapsed,
                SplitHelpLinkDistance = splitContainerHelpLink.SplitterDistance,
                SplitHelpLinkPanel1Collapsed = splitContainerHelpLink.Panel1Collapsed,
                SplitHelpLinkPanel2Collapsed = splitContainerHelpLink.Panel2Collapsed,
                SplitHelpStateDistance = splitContainerHelpState.SplitterDistance,
                SplitHelpStatePanel1Collapsed = splitContainerHelpState.Panel1Collapsed,
                SplitHelpStatePanel2Collapsed = splitContainerHelpState.Panel2Collapsed,
                SplitHelpStateTwoDistance = splitContainerHelpStateTwo.SplitterDistance,
                SplitHelpStateTwoPanel1Collapsed = splitContainerHelpStateTwo.Panel1Collapsed,
                SplitHelpStateTwoPanel2Collapsed = splitContainerHelpStateTwo.Panel2Collapsed,
                SplitControlTreeDistance = splitContainerControlTree.SplitterDistance,
                PropGridHelpLinkLabelWidth = Helpers.GetPropertyGridLabelWidth(this.propertyGridHelpLink),
                PropGridHelpLinkRefLabelWidth = Helpers.GetPropertyGridLabelWidth(this.propertyGridHelpLinkRef),
                PropGridHelpLinkStateLabelWidth = Helpers.GetPropertyGridLabelWidth(this.propertyGridHelpLinkStates),
                GridHelpLinkRefSettings = this.extendedGridHelpLinkRefs.SaveSettings(this.extendedGridHelpLinkRefs) as GridSettings,
                GridHelpLinkStateRefSettings = this.extendedGridHelpLinkStateRefs.SaveSettings(this.extendedGridHelpLinkStateRefs) as GridSettings
            };

            frmSettings.Save();
        }

        /// <summary>
        /// Restores what SaveSettings stored, in the same groups: window first, then each
        /// splitter's distance followed by its collapse flags, then label widths and grid layouts.
        /// </summary>
        private void LoadSettings()
        {
            RuntimeDesignerFormSettings frmSettings = new RuntimeDesignerFormSettings();
            frmSettings.Load();

            this.TopMost = frmSettings.Pinned;
            this.Location = frmSettings.Location;
            this.Size = frmSettings.Size;
            this.WindowState = frmSettings.WindowState;

            splitContainerVertical.SplitterDistance = frmSettings.SplitVerticalDistance;
            splitContainerVertical.Panel1Collapsed = frmSettings.SplitVerticalPanel1Collapsed;
            splitContainerVertical.Panel2Collapsed = frmSettings.SplitVerticalPanel2Collapsed;

            splitContainerHelpLinkRef.SplitterDistance = frmSettings.SplitHelpLinkRef;
            splitContainerHelpLinkRef.Panel1Collapsed = frmSettings.SplitHelpLinkRefPanel1Collapsed;
            splitContainerHelpLinkRef.Panel2Collapsed = frmSettings.SplitHelpLinkRefPanel2Collapsed;

            splitContainerHelpLink.SplitterDistance = frmSettings.SplitHelpLinkDistance;
            splitContainerHelpLink.Panel1Collapsed = frmSettings.SplitHelpLinkPanel1Collapsed;
            splitContainerHelpLink.Panel2Collapsed = frmSettings.SplitHelpLinkPanel2Collapsed;

            splitContainerHelpState.SplitterDistance = frmSettings.SplitHelpStateDistance;
            splitContainerHelpState.Panel1Collapsed = frmSettings.SplitHelpStatePanel1Collapsed;
            splitContainerHelpState.Panel2Collapsed = frmSettings.SplitHelpStatePanel2Collapsed;

            splitContainerHelpStateTwo.SplitterDistance = frmSettings.SplitHelpStateTwoDistance;
            splitContainerHelpStateTwo.Panel1Collapsed = frmSettings.SplitHelpStateTwoPanel1Collapsed;
            splitContainerHelpStateTwo.Panel2Collapsed = frmSettings.SplitHelpStateTwoPanel2Collapsed;

            splitContainerControlTree.SplitterDistance = frmSettings.SplitControlTreeDistance;

            Helpers.SetPropertyGridLabelWidth(this.propertyGridHelpLink, frmSettings.PropGridHelpLinkLabelWidth);
            Helpers.SetPropertyGridLabelWidth(this.propertyGridHelpLinkRef, frmSettings.PropGridHelpLinkRefLabelWidth);
            Helpers.SetPropertyGridLabelWidth(this.propertyGridHelpLinkStates, frmSettings.PropGridHelpLinkStateLabelWidth);

            // A null grid layout means nothing usable was stored, so the grid keeps its current
            // columns.
            if (frmSettings.GridHelpLinkRefSettings != null)
            {
                this.extendedGridHelpLinkRefs.LoadSettings(this.extendedGridHelpLinkRefs, frmSettings.GridHelpLinkRefSettings);
            }

            if (frmSettings.GridHelpLinkStateRefSettings != null)
            {
                this.extendedGridHelpLinkStateRefs.LoadSettings(this.extendedGridHelpLinkStateRefs, frmSettings.GridHelpLinkStateRefSettings);
            }
        }

        /// <summary>
        /// After a Yes confirmation, deletes the settings file of every designer dialog listed
        /// here, including this window's own file. It then reloads this window's settings at once,
        /// so the window shows whatever Load yields once the file is gone.
        /// </summary>
        private void ButtonResetSettingsClick(object sender, EventArgs e)
        {
            DialogResult dlgResult = MessageBox.Show(this, Resources.ResetSettingsQuestion, Resources.HelpRuntimeDesigner, MessageBoxButtons.YesNo, MessageBoxIcon.Question, MessageBoxDefaultButton.Button1);
            if (dlgResult == DialogResult.Yes)
            {
                DeleteSettingsFile(AttributesFormSettings.GetSettingsFile());
                DeleteSettingsFile(DeadHelpLinkRefsFormSettings.GetSettingsFile());
                DeleteSettingsFile(DeadHelpStateLinkRefsFormSettings.GetSettingsFile());
                DeleteSettingsFile(HelpLinkManagementFormSettings.GetSettingsFile());
                DeleteSettingsFile(HelpLinkRefsOrderAndConditionsFormSettings.GetSettingsFile());
                DeleteSettingsFile(HelpLinkSelectionFormSettings.GetSettingsFile());
                DeleteSettingsFile(HelpLinksWithoutRefFormSettings.GetSettingsFile());
                DeleteSettingsFile(HelpStateSelectionFormSettings.GetSettingsFile());
                DeleteSettingsFile(InterfacesFormSettings.GetSettingsFile());
                DeleteSettingsFile(PropertyGridFormSettings.GetSettingsFile());
                DeleteSettingsFile(RuntimeDesignerFormSettings.GetSettingsFile());
                DeleteSettingsFile(SelectActionsFormSettings.GetSettingsFile());
                DeleteSettingsFile(SelectHelpFilesFormSettings.GetSettingsFile());

                // Layout is suspended so the many size and splitter changes in LoadSettings are
                // applied as one layout pass.
                this.SuspendLayout();
                this.LoadSettings();
                this.ResumeLayout();
            }
        }

        /// <summary>
        /// Tests the link shown in the help link property grid. Nothing happens when that grid
        /// holds no IHelpLink.
        /// </summary>
        private void LinkLabelTestHelpLinkLinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            IHelpLink helpLink = this.propertyGridHelpLink.SelectedObject as IHelpLink;
            if (helpLink != null)
            {
                this.TestHelpLink(helpLink);
            }
        }

        /// <summary>
        /// Same as the help link test above, but for the link shown in the help state property
        /// grid.
        /// </summary>
        private void LinkLabelTestHelpStateLinkLinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            IHelpLink helpLink = this.propertyGridHelpLinkStates.SelectedObject as IHelpLink;
            if (helpLink != null)
            {
                this.TestHelpLink(helpLink);
            }
        }

        /// <summary>
        /// Runs only when the whole chain from helpDataIssues to its help provider exists. The link
        /// is always executed against the top control, not the control selected in the tree.
        /// </summary>
        private void TestHelpLink(IHelpLink helpLink)
        {
            if ((helpLink != null) && (this.helpDataIssues != null) && (this.helpDataIssues.HelpManager != null) && (this.helpDataIssues.HelpManager.HelpProvider != null))
            {
                this.helpDataIssues.HelpManager.HelpProvider.ExecuteHelpLink(new HelpObjectInfo(this.topControl), helpLink);
            }
        }

        /// <summary>
        /// Deletes the file only if it exists and swallows any exception. A locked or missing file
        /// therefore does not stop the reset handler from deleting the remaining files.
        /// </summary>
        private static void DeleteSettingsFile(string file)
        {
            try
            {
                FileInfo settingsFile = new FileInfo(file);
                if (settingsFile.Exists)
                {
                    settingsFile.Delete();
                }
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Syncs the expander image and label text with panel 2 of the help state splitter. When
        /// the panel is collapsed, the label offers to show the state refs; when it is open, it
        /// offers to hide them.
        /// </summary>
        private void InitShowHelpLinkStateLinkLabel()
        {
            if (this.splitContainerHelpState.Panel2Collapsed)
            {
                this.pictureBoxExpandHelpStates.Image = Resources.NavigationRingPfeilUnten;
                this.linkLabelExpandHelpStates.Text = Resources.ShowHelpStateRefs;
            }
            else
            {
                this.pictureBoxExpandHelpStates.Image = Resources.NavigationRingPfeilOben;
                this.linkLabelExpandHelpStates.Text = Resources.HideHelpStateRefs;
            }
        }

        /// <summary>
        /// Rebuilds the state ref grid for one help link reference. The property grid is cleared
        /// first, so it never keeps showing a link from the previously displayed reference.
        /// </summary>
        private void SetExtendedGridHelpLinkStateRefs(IHelpLinkRef helpLinkRef)
        {
            this.propertyGridHelpLinkStates.SelectedObject = null;
            this.extendedGridHelpLinkStateRefs.BeginUpdate();

            if (helpLinkRef != null && helpLinkRef.HelpStateLinkRefs != null)
            {
                // Each row carries three visible key/value texts and the Active flag. It also
                // carries the state link ref, the owning help link ref and the help state as
                // object columns. Those object columns are hidden below and read back by column
                // name by the selection and delete handlers. For example, a reference with two
                // state link refs yields two rows with seven cells each.
                DataSet ds = new DataSet() { Locale = CultureInfo.InvariantCulture };
                DataTable dt = new DataTable() { Locale = CultureInfo.InvariantCulture };
                dt.Columns.Add(Resources.HelpStateKey);
                dt.Columns.Add(Resources.StateKey);
                dt.Columns.Add(Resources.StateValue);
                dt.Columns.Add(Resources.Active, typeof(Boolean));
                dt.Columns.Add(Resources.StateLinkRefObject, typeof(object));
                dt.Columns.Add(Resources.HelpLinkRefObject, typeof(object));
                dt.Columns.Add(Resources.HelpStateObject, typeof(object));
                foreach (IHelpStateLinkRef stateLinkRef in helpLinkRef.HelpStateLinkRefs)
                {
                    dt.Rows.Add(
                        stateLinkRef.HelpState.Key,
                        stateLinkRef.HelpState.StateKey,
                        stateLinkRef.HelpStateValue,
                        stateLinkRef.IsHelpStateActive,
                        stateLinkRef,
                        helpLinkRef,
                        stateLinkRef.HelpState);
                }
                ds.Tables.Add(dt);

                this.extendedGridHelpLinkStateRefs.DataSource = ds;
                this.extendedGridHelpLinkStateRefs.GetColumn(0, Resources.StateValue).Width = 300;
                this.extendedGridHelpLinkStateRefs.GetColumn(0, Resources.StateLinkRefObject).Visible = false;
                this.extendedGridHelpLinkStateRefs.GetColumn(0, Resources.HelpLinkRefObject).Visible = false;
                this.extendedGridHelpLinkStateRefs.GetColumn(0, Resources.HelpStateObject).Visible = false;
            }
            else
            {
                this.extendedGridHelpLinkStateRefs.DataSource = null;
                this.textBoxHelpLinkStateValue.Text = string.Empty;
            }

            this.extendedGridHelpLinkStateRefs.EndUpdate();
            this.EnableOrDisableLinkLabels();
        }

        /// <summary>
        /// Only the first selected row is used, and only when it is a data row. Group or header
        /// rows leave the property grid and text box unchanged, though the link label states are
        /// still recomputed.
        /// </summary>
        private void ExtendedGridHelpLinkStateRefsSelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (e.Selection != null && e.Selection.Rows.Count > 0 && e.Selection.Rows[0].IsDataRow)
            {
                IHelpStateLinkRef helpStateLinkRef = (IHelpStateLinkRef)((DataRowView)e.Selection.Rows[0].BindedObject).Row[Resources.StateLinkRefObject];

                // The link's attributes are adjusted before the link is handed to the property
                // grid.
                Helpers.ModifyHelpLinkOrHelpLinkRefAttributes(helpStateLinkRef.HelpLink);
                this.propertyGridHelpLinkStates.SelectedObject = helpStateLinkRef.HelpLink;

                // A null state value leaves the text box with its previous text. The modify-mode
                // flag is raised only while the text is set from code and is lowered right after.
                if (helpStateLinkRef.HelpStateValue != null)
                {
                    this.helpLinkStateValueModifyMode = true;
                    this.textBoxHelpLinkStateValue.Text = helpStateLinkRef.HelpStateValue.ToString();
                    this.helpLinkStateValueModifyMode = false;
                }
            }

            EnableOrDisableLinkLabels();
        }

        /// <summary>
        /// Scans the grid rows in order and compares each row's state link ref by Equals. It
        /// selects, activates and scrolls to the first match only. When no row matches, the
        /// selection is left unchanged.
        /// </summary>
        private void SelectExtendedGridHelpStateLinkRef(IHelpStateLinkRef helpStateLinkRef)
        {
            IList<GridRow> rows = this.extendedGridHelpLinkStateRefs.GetRows();
            foreach (GridRow row in rows)
            {
                IHelpStateLinkRef hslr = (IHelpStateLinkRef)((DataRowView)row.BindedObject).Row[Resources.StateLinkRefObject];
                if (hslr != null && hslr.Equals(helpStateLinkRef))
                {
                    row.Selected = true;
                    row.Activate();
                    this.extendedGridHelpLinkStateRefs.ScrollGridRowIntoView(row);
                    break;
                }
            }
        }

        /// <summary>
        /// Toggles the state ref panel, then updates the expander label so its text and image match
        /// the new state.
        /// </summary>
        private void LinkLabelExpandHelpStatesLinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            this.splitContainerHelpState.Panel2Collapsed = !this.splitContainerHelpState.Panel2Collapsed;
            this.InitShowHelpLinkStateLinkLabel();
        }

        private void LinkLabelNewHelpLinkStateRefLinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            this.AddNewHelpLinkStateRef();
        }

        private void LinkLabelNewHelpLinkStateRefAndLinkLinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            this.AddNewHelpLinkStateRefWithHelpLink();
        }

        /// <summary>
        /// Shows the current help states for viewing only; the dialog result is ignored.
        /// </summary>
        private void LinkLabelViewCurrentHelpStatesLinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            using (HelpStatesSelectionForm frm = new HelpStatesSelectionForm(this.helpDataIssues))
            {
                frm.ShowDialog();
            }
        }

        /// <summary>
        /// Requires a selected data row in the help link reference grid. It creates a new help link
        /// of the type named in the combo box for the selected control, under the current help data
        /// handler. The new state link ref is then attached to that new link.
        /// </summary>
        private void AddNewHelpLinkStateRefWithHelpLink()
        {
            if (this.extendedGridHelpLinkRefs.Selection != null && this.extendedGridHelpLinkRefs.Selection.Rows.Count > 0 && this.extendedGridHelpLinkRefs.Selection.Rows[0].IsDataRow)
            {
                IHelpLinkRef helpLinkRef = (IHelpLinkRef)((DataRowView)this.extendedGridHelpLinkRefs.Selection.Rows[0].BindedObject).Row[Resources.HelpLinkRefObject];
                if (helpLinkRef != null)
                {
                    // create a new help link
                    HelpLinkTypes linkType = HelpLinkTypesConverter.ConvertToEnum(this.comboBoxHelpStateLinkRefType.Text);
                    IHelpLink helpLink = this.helpDataIssues.CreateNewHelpLink(this.topControl, treeViewControls.SelectedNode.Tag as Control, linkType, this.helpDataIssues.HelpDataHandlerName);
                    if (helpLink != null)
                    {
                        // The designer is marked dirty as soon as the link exists. Cancelling the
                        // state dialog afterwards still leaves the new link, and the dirty flag,
                        // in place.
                        this.IsDirty = true;

                        using (HelpStatesSelectionForm frmStates = new HelpStatesSelectionForm(this.helpDataIssues))
                        {
                            // Continues only on OK with both a help state and a non-empty state
                            // key chosen.
                            if (frmStates.ShowDialog(this) == DialogResult.OK && frmStates.SelectedHelpState != null && !string.IsNullOrEmpty(frmStates.SelectedStateKey))
                            {
                                object stateValue = null;
                                // When looking up the state value for the key throws, the ref is
                                // appended with a null value instead of aborting.
                                try
                                {
                                    stateValue = frmStates.SelectedHelpState.State[frmStates.SelectedStateKey];
                                }
                                catch (Exception)
                                {
                                }

                                IHelpStateLinkRef helpStateLinkRef = helpLinkRef.AppendNewHelpStateLinkRef(frmStates.SelectedHelpState, frmStates.SelectedStateKey, stateValue, helpLink);
                                // The grid is rebuilt from the reference, so the new entry
                                // appears. It is then located by Equals and selected.
                                this.SetExtendedGridHelpLinkStateRefs(helpLinkRef);
                                SelectExtendedGridHelpStateLinkRef(helpStateLinkRef);
                                this.IsDirty = true;
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Requires a selected data row in the help link reference grid. It asks for an existing
        /// help link first, preselecting the active help data handler when there is one, then for a
        /// help state and key. Cancelling either dialog adds nothing and leaves IsDirty untouched.
        /// </summary>
        private void AddNewHelpLinkStateRef()
        {
            if (this.extendedGridHelpLinkRefs.Selection != null && this.extendedGridHelpLinkRefs.Selection.Rows.Count > 0 && this.extendedGridHelpLinkRefs.Selection.Rows[0].IsDataRow)
            {
                IHelpLinkRef helpLinkRef = (IHelpLinkRef)((DataRowView)this.extendedGridHelpLinkRefs.Selection.Rows[0].BindedObject).Row[Resources.HelpLinkRefObject];
                if (helpLinkRef != null)
                {
                    // first - show the helplink selection form!
                    using (HelpLinkSelectionForm frm = new HelpLinkSelectionForm(this.helpDataIssues))
                    {
                        IHelpDataHandler activeHelpDataHandler = this.helpDataIssues.GetHelpDataHandler();
                        if (activeHelpDataHandler != null)
                        {
                            frm.InitialHelpDataHandlerKey = activeHelpDataHandler.Key;
                        }

                        if (frm.ShowDialog(this) == DialogResult.OK)
                        {
                            if (frm.SelectedHelpLink != null)
                            {
                                using (HelpStatesSelectionForm frmStates = new HelpStatesSelectionForm(this.helpDataIssues))
                                {
                                    if (frmStates.ShowDialog(this) == DialogResult.OK && frmStates.SelectedHelpState != null && !string.IsNullOrEmpty(frmStates.SelectedStateKey))
                                    {
                                        object stateValue = null;
                                        try
                                        {
                                            // As in AddNewHelpLinkStateRefWithHelpLink, a failing
                                            // state value lookup falls back to a null value.
                                            stateValue = frmStates.SelectedHelpState.State[frmStates.SelectedStateKey];
                                        }
                                        catch (Exception)
                                        {
                                        }

                                        IHelpStateLinkRef helpStateLinkRef = helpLinkRef.AppendNewHelpStateLinkRef(frmStates.SelectedHelpState, frmStates.SelectedStateKey, stateValue, frm.SelectedHelpLink);
                                        this.SetExtendedGridHelpLinkStateRefs(helpLinkRef);
                                        SelectExtendedGridHelpStateLinkRef(helpStateLinkRef);
                                        this.IsDirty = true;
                                    }
                                }
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Requires an item selected in the state property grid. The designer is marked dirty only
        /// when browsing reports a change.
        /// </summary>
        private void LinkLabelBrowseHelpLinkStateLinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            if ((this.propertyGridHelpLinkStates.SelectedGridItem != null) && Helpers.BrowseHelpLinkItem(this.propertyGridHelpLinkStates, this.helpDataIssues))
            {
                this.IsDirty = true;
            }
        }

        private void LinkLabelManageHelpStatesLinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            MessageBox.Show(this, Resources.NotImplemented, Resources.ManageHelpStates, MessageBoxButtons.OK, MessageBoxIcon.Information);
        }

        private void LinkLabelDeleteHelpStateLinkRefLinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            this.DeleteHelpStateLinkRef();
        }

        /// <summary>
        /// Reads the owning reference and the state link ref from the hidden columns of the first
        /// selected row. It removes the state link ref only when the owner's list contains it, then
        /// rebuilds the grid, which also clears the property grid.
        /// </summary>
        private void DeleteHelpStateLinkRef()
        {
            if (this.extendedGridHelpLinkStateRefs.Selection != null && this.extendedGridHelpLinkStateRefs.Selection.Rows.Count > 0 && this.extendedGridHelpLinkStateRefs.Selection.Rows[0].IsDataRow)
            {
                IHelpLinkRef helpLinkRef = (IHelpLinkRef)((DataRowView)this.extendedGridHelpLinkStateRefs.Selection.Rows[0].BindedObject).Row[Resources.HelpLinkRefObject];
                IHelpStateLinkRef helpStateLinkRef = (IHelpStateLinkRef)((DataRowView)this.extendedGridHelpLinkStateRefs.Selection.Rows[0].BindedObject).Row[Resources.StateLinkRefObject];

                if (helpLinkRef != null && helpLinkRef.HelpStateLinkRefs != null && helpLinkRef.HelpStateLinkRefs.Contains(helpStateLinkRef))
                {
                    helpLinkRef.RemoveHelpStateLinkRef(helpStateLinkRef);
                    this.IsDirty = true;
                    this.SetExtendedGridHelpLinkStateRefs(helpLinkRef);
                }
            }
        }
    }
}
