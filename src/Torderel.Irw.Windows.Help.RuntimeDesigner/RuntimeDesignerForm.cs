/*
 * Runtime designer window that shows the controls of a running program as a tree and lets the user
 * edit the help link references, help links and help-state link references attached to the
 * selected control. The constructor sets localized texts, grid colours and combo box items. The
 * Load handler then creates the shared HelpDataIssues object if none exists yet, builds the tree
 * and restores settings. Selecting a tree node fills the link-ref grid, and selecting a grid row
 * feeds the property grids. Every property edit sets IsDirty, which puts an asterisk in the
 * caption, and the save and close buttons use IsDirty to decide whether to save, reload or just
 * close.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Globalization;
using System.Reflection;
using System.Resources;
using System.Windows.Forms;
using Torderel.Framework.PresentationModel;
using Torderel.Framework.PresentationModel.Help;
using Torderel.Framework.Windows.Controls;
using Torderel.Framework.Windows.Forms;

namespace Torderel.Irw.Windows.Help.RuntimeDesigner
{
	internal partial class RuntimeDesignerForm : Form, IRuntimeDesignerForm
	{
		/// <summary>
		/// Tooltip for the pin button; it is created here rather than added to components, so
		/// Dispose releases it explicitly.
		/// </summary>
		private readonly ToolTip toolTipPinButton = new ToolTip();
		/// <summary>
		/// Bold and regular fonts owned by this form; Dispose releases them and sets them to null.
		/// </summary>
		private Font boldFont;
		/// <summary>
		/// Second number in the control count label; SetControlCountLabel only reads it.
		/// </summary>
		private int controlHelpCount;
		/// <summary>
		/// Filter currently applied to the tree; the filter combo handler rebuilds the tree only
		/// when the chosen filter differs from this value.
		/// </summary>
		private HelpRuntimeDesignerControlFilter currentControlFilter;
		/// <summary>
		/// Key passed to HelpDataIssues when it is created; starts empty.
		/// </summary>
		private string defaultHelpDataHandlerKey = string.Empty;
		/// <summary>
		/// Shared help data, created by CreateHelpDataIssues during Load; the save, reload and
		/// close paths call into it, so they rely on the form having loaded.
		/// </summary>
		private HelpDataIssues helpDataIssues;
		private IHelpManager helpManager;
		/// <summary>
		/// Copied into currentControlFilter at construction and written to the filter combo box on
		/// Load.
		/// </summary>
		private HelpRuntimeDesignerControlFilter initialControlFilter;
		/// <summary>
		/// Backing field for IsDirty; set it through the property so the caption asterisk stays in
		/// step.
		/// </summary>
		private bool isDirty;
		private bool helpLinkStateValueModifyMode;
		private Font regularFont;
		/// <summary>
		/// Root control handed to HelpDataIssues; the replace-help-key menu item is enabled only
		/// while this control's node is selected.
		/// </summary>
		private Control topControl;
		/// <summary>
		/// Passed to HelpDataIssues and to the property, attribute and interface dialogs.
		/// </summary>
		private UIWorkItem workItem;

		/// <summary>
		/// Designer container; Dispose releases it before the fonts and tooltip.
		/// </summary>
		private IContainer components;
		private SplitContainer splitContainer2;
		private PictureBox pictureBoxFuture;
		private SplitContainer splitContainer3;
		private SplitContainer splitContainer1;
		private PictureBox pictureBoxTorderel;
		private Label labelRuntimeDesigner;
		private ContextMenuStrip contextMenuStripTree;
		private ToolStripMenuItem viewPropertiesToolStripMenuItem;
		private ToolStripMenuItem ViewAttributesToolStripMenuItem;
		private ToolStripMenuItem viewInterfacesToolStripMenuItem;
		private Label labelControlCount;
		private ComboBox comboBoxControlFilter;
		private Button buttonRefresh;
		private Button buttonClose;
		private PictureBox pictureBoxFilter;
		private Button buttonSave;
		private ImageList imageListTree;
		private Label labelHelpDataHandler;
		private ToolStripMenuItem newHelpLinkRefToolStripMenuItem;
		private ToolStripSeparator toolStripSeparator1;
		private ContextMenuStrip contextMenuStripHelpLinkRefs;
		private ToolStripMenuItem deleteToolStripMenuItem;
		private Button buttonCloseAndSave;
		private ToolStripMenuItem toolStripMenuItemDeadHelpLinkRefs;
		private ToolStripMenuItem toolStripMenuItemShowHelpLinksWithoutRef;
		private ToolStripMenuItem toolStripMenuItemManageHelpLinks;
		private ToolStripSeparator toolStripSeparator2;
		private ImageList imageListButtons;
		private Button buttonPin;
		private SplitContainer splitContainerVertical;
		private SplitContainer splitContainer4;
		private SplitContainer splitContainerHelpLinkRef;
		private SplitContainer splitContainer9;
		private Label label3;
		private ComboBox comboBoxHelpLinkRefType;
		private PictureBox pictureBoxNewHelpLinkRefNew;
		private LinkLabel linkLabelNewHelpLinkRefNewLink;
		private PictureBox pictureBoxDeleteHelpLink;
		private PictureBox pictureBoxNewHelpLinkRef;
		private LinkLabel linkLabelDelete;
		private LinkLabel linkLabelNewHelpLinkRefExistingLink;
		private ExtendedGrid extendedGridHelpLinkRefs;
		private SplitContainer splitContainer7;
		private PictureBox pictureBoxDeadHelpLinkRefs;
		private Label label1;
		private LinkLabel linkLabelShowDeadRefs;
		private SplitContainer splitContainerHelpLink;
		private PropertyGrid propertyGridHelpLinkRef;
		private SplitContainer splitContainer10;
		private PictureBox pictureBoxBrowse;
		private LinkLabel linkLabelBrowse;
		private PictureBox pictureBoxManageHelpLinks;
		private LinkLabel linkLabelManageLinks;
		private PictureBox pictureBoxHelpLinksWithoutRef;
		private LinkLabel linkLabelShowLinksWithoutRef;
		private Label label2;
		private PropertyGrid propertyGridHelpLink;
		private SplitContainer splitContainer11;
		private Label label5;
		private Label label4;
		private ExtendedGrid extendedGridHelpLinkStateRefs;
		private PictureBox pictureBoxNewHelpLinkStateRefAndLink;
		private LinkLabel linkLabelNewHelpLinkStateRefAndLink;
		private PictureBox pictureBoxNewHelpLinkStateRef;
		private LinkLabel linkLabelNewHelpLinkStateRef;
		private SplitContainer splitContainerHelpState;
		private SplitContainer splitContainer18;
		private Label label8;
		private PropertyGrid propertyGridHelpLinkStates;
		private SplitContainer splitContainerHelpStateTwo;
		private SplitContainer splitContainer13;
		private ComboBox comboBoxHelpStateLinkRefType;
		private PictureBox pictureBoxDeleteHelpStateLinkRef;
		private LinkLabel linkLabelDeleteHelpStateLinkRef;
		private PictureBox pictureBoxViewCurrentHelpStates;
		private LinkLabel linkLabelViewCurrentHelpStates;
		private PictureBox pictureBoxManageHelpStates;
		private LinkLabel linkLabelManageHelpStates;
		private PictureBox pictureBoxBrowseHelpLinkState;
		private LinkLabel linkLabelBrowseHelpLinkState;
		private SplitContainer splitContainer14;
		private TextBox textBoxHelpLinkStateValue;
		private PictureBox pictureBoxDeadStateLinkRefs;
		private LinkLabel linkLabelDeadStateLinkRefs;
		private ToolStripMenuItem toolStripMenuItem1;
		private PictureBox pictureBoxExpandHelpStates;
		private LinkLabel linkLabelExpandHelpStates;
		private PictureBox pictureBoxHelpLinkRefOrderAndConditions;
		private LinkLabel linkLabelHelpLinkRefOrderAndConditions;
		private Button buttonSaveArbeitsbereich;
		private Button buttonResetSettings;
		private SplitContainer splitContainerControlTree;
		private TreeView treeViewControls;
		private TextBox textBoxTreeInfo;
		private PictureBox pictureBoxTestHelpLink;
		private LinkLabel linkLabelTestHelpLink;
		private PictureBox pictureBoxTestHelpStateLink;
		private LinkLabel linkLabelTestHelpStateLink;
		private ImageList imageListGrid;
		private ToolStripMenuItem orderConditionsToolStripMenuItem;
		private ToolStripSeparator toolStripSeparator3;
		private ToolStripSeparator toolStripSeparator4;
		private ToolStripMenuItem replaceHelpKeyToolStripMenuItem;
		private LinkLabel linkLabelHelpLinkAssignments;
		private PictureBox pictureBoxHelpLinkAssignments;
		private ToolStripMenuItem toolStripMenuItemHelpLinkAssignments;
		private LinkLabel linkLabelHelpLinkRefAssignments;
		private PictureBox pictureBoxHelpLinkRefAssignments;
		private ToolStripMenuItem helpLinkRefAssignmentsToolStripMenuItem;

		/// <summary>
		/// IsShown and IsClosed are reset first; InitConstructor must follow InitializeComponent
		/// because it writes to the designer-created controls.
		/// </summary>
		public RuntimeDesignerForm()
		{
			IsShown = false;
			IsClosed = false;
			InitializeComponent();
			InitConstructor();
		}

		/// <summary>
		/// Order matters: texts and grid styles are applied, the combo boxes are filled, and only
		/// then is the current filter aligned with the initial one.
		/// </summary>
		private void InitConstructor()
		{
			InitControlResources();

			extendedGridHelpLinkRefs.UseDefaultColors = false;
			extendedGridHelpLinkRefs.RowAlternateBackColor = Color.FromArgb(216, 231, 190);
			extendedGridHelpLinkRefs.SelectionBackColor = Color.FromArgb(165, 200, 130);

			extendedGridHelpLinkStateRefs.UseDefaultColors = false;
			// The state-ref grid copies both colours from the link-ref grid so the two grids
			// always match; change the colours above and both follow.
			extendedGridHelpLinkStateRefs.RowAlternateBackColor = extendedGridHelpLinkRefs.RowAlternateBackColor;
			extendedGridHelpLinkStateRefs.SelectionBackColor = extendedGridHelpLinkRefs.SelectionBackColor;

			FillFilterComboBox();
			FillLinkTypesComboBox();

			// Starts equal to the initial filter, so setting the same filter text in Load does not
			// count as a change.
			currentControlFilter = initialControlFilter;
		}

		/// <summary>
		/// Replaces designer texts with localized resource strings, including the prompts each grid
		/// shows when it has no rows.
		/// </summary>
		private void InitControlResources()
		{
			linkLabelBrowse.Text = Properties.Resources.Browse;
			linkLabelBrowseHelpLinkState.Text = Properties.Resources.Browse;
			buttonCloseAndSave.Text = Properties.Resources.CloseAndSave;
			buttonClose.Text = Properties.Resources.CloseButton;
			linkLabelDelete.Text = Properties.Resources.DeleteHelpLinkRef;
			linkLabelDeleteHelpStateLinkRef.Text = Properties.Resources.DeleteStateLinkRef;
			labelRuntimeDesigner.Text = Properties.Resources.HelpRuntimeDesigner;
			// The caption is also the place IsDirty adds or strips its leading asterisk.
			Text = Properties.Resources.HelpRuntimeDesigner;
			label8.Text = Properties.Resources.HelpLinkHelpStateDependent;
			buttonResetSettings.Text = Properties.Resources.ResetSettings;
			buttonSaveArbeitsbereich.Text = Properties.Resources.SaveWorkarea;
			buttonSave.Text = Properties.Resources.Save;
			buttonRefresh.Text = Properties.Resources.Refresh;
			linkLabelViewCurrentHelpStates.Text = Properties.Resources.ViewCurrentHelpStates;
			labelHelpDataHandler.Text = Properties.Resources.HelpDataHandler;
			labelControlCount.Text = Properties.Resources.ControlCount;
			newHelpLinkRefToolStripMenuItem.Text = Properties.Resources.NewHelpLinkRef;
			toolStripMenuItemDeadHelpLinkRefs.Text = Properties.Resources.ShowDeadHelpLinkRefs;
			toolStripMenuItem1.Text = Properties.Resources.ShowDeadHelpStateLinkRefs;
			toolStripMenuItemShowHelpLinksWithoutRef.Text = Properties.Resources.ShowHelpLinksWithoutRef;
			toolStripMenuItemManageHelpLinks.Text = Properties.Resources.ManageHelpLinks;
			toolStripMenuItemHelpLinkAssignments.Text = Properties.Resources.ShowHelpLinkAssignmentsLong;
			helpLinkRefAssignmentsToolStripMenuItem.Text = Properties.Resources.ShowHelpLinkRefAssignmentsLong;
			viewPropertiesToolStripMenuItem.Text = Properties.Resources.ViewProperties;
			ViewAttributesToolStripMenuItem.Text = Properties.Resources.ViewAttributes;
			viewInterfacesToolStripMenuItem.Text = Properties.Resources.ViewInterfaces;
			replaceHelpKeyToolStripMenuItem.Text = Properties.Resources.ReplaceHelpKey;
			label3.Text = Properties.Resources.HelpLinkRefs;
			linkLabelNewHelpLinkRefNewLink.Text = Properties.Resources.NewHelpLinkRefAndHelpLink;
			linkLabelNewHelpLinkRefExistingLink.Text = Properties.Resources.NewHelpLinkRef;
			orderConditionsToolStripMenuItem.Text = Properties.Resources.OrderAndConditions;
			deleteToolStripMenuItem.Text = Properties.Resources.Delete;
			linkLabelExpandHelpStates.Text = Properties.Resources.ShowHelpStateRefs;
			linkLabelHelpLinkRefOrderAndConditions.Text = Properties.Resources.OrderAndConditions;
			label1.Text = Properties.Resources.HelpLinkRef;
			linkLabelShowDeadRefs.Text = Properties.Resources.ShowDeadRefs;
			linkLabelHelpLinkRefAssignments.Text = Properties.Resources.ShowHelpLinkRefAssignments;
			linkLabelTestHelpLink.Text = Properties.Resources.Test;
			linkLabelTestHelpStateLink.Text = Properties.Resources.Test;
			linkLabelManageLinks.Text = Properties.Resources.ManageLinks;
			linkLabelShowLinksWithoutRef.Text = Properties.Resources.ShowLinksWithoutRef;
			linkLabelHelpLinkAssignments.Text = Properties.Resources.ShowHelpLinkAssignments;
			label2.Text = Properties.Resources.HelpLink;
			linkLabelDeadStateLinkRefs.Text = Properties.Resources.ShowDeadRefs;
			linkLabelNewHelpLinkStateRefAndLink.Text = Properties.Resources.NewHelpStateLinkRefAndHelpLink;
			linkLabelNewHelpLinkStateRef.Text = Properties.Resources.NewHelpStateLinkRef;
			label5.Text = Properties.Resources.LinkRefs;
			label4.Text = Properties.Resources.HelpState;
			linkLabelManageHelpStates.Text = Properties.Resources.ManageHelpStates;
			extendedGridHelpLinkRefs.NoDataPrompt = Properties.Resources.NoHelpLinkRefsAvailable;
			extendedGridHelpLinkStateRefs.NoDataPrompt = Properties.Resources.NoStateLinkRefsAvailable;
		}

		/// <summary>
		/// The fonts and tooltip are released only when disposing and the form is not yet disposed,
		/// which avoids a second release; base.Dispose runs last.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if (disposing && components != null)
			{
				components.Dispose();
			}

			if (disposing && !IsDisposed)
			{
				if (boldFont != null)
				{
					boldFont.Dispose();
					boldFont = null;
				}

				if (regularFont != null)
				{
					regularFont.Dispose();
					regularFont = null;
				}

				if (toolTipPinButton != null)
				{
					toolTipPinButton.Dispose();
				}
			}
			base.Dispose(disposing);
		}

		/// <summary>
		/// The setter adds the asterisk only if absent and removes only a leading one. Example:
		/// "Designer" becomes "*Designer" on true, stays so on a second true, and returns to
		/// "Designer" on false. An empty caption is left alone, but the flag is still stored.
		/// </summary>
		public bool IsDirty
		{
			get { return isDirty; }
			set
			{
				if (value && !string.IsNullOrEmpty(Text) && !Text.StartsWith("*", StringComparison.OrdinalIgnoreCase))
				{
					Text = "*" + Text;
				}
				else if (!value && !string.IsNullOrEmpty(Text) && Text.StartsWith("*", StringComparison.OrdinalIgnoreCase))
				{
					Text = Text.Remove(0, 1);
				}
				isDirty = value;
			}
		}

		/// <summary>
		/// Does nothing once the form is closed. When dirty, Yes saves all data and closes, No
		/// reloads to discard the edits and closes, and Cancel or dismissing the box matches no
		/// case, so the form stays open and dirty.
		/// </summary>
		public void CloseAndAskToSave()
		{
			if (!IsClosed)
			{
				if (IsDirty)
				{
					DialogResult dialogResult = MessageBox.Show(this, Properties.Resources.SaveChanges,
						Properties.Resources.HelpRuntimeDesigner,
						MessageBoxButtons.YesNoCancel, MessageBoxIcon.Question, MessageBoxDefaultButton.Button1);

					switch (dialogResult)
					{
						case DialogResult.Yes:
							helpDataIssues.Save();
							Close();
							break;

						case DialogResult.No:
							helpDataIssues.Reload();
							Close();
							break;
					}
				}
				else
				{
					Close();
				}
			}
		}

		/// <summary>
		/// The link-type combos default to their first item, which needs FillLinkTypesComboBox to
		/// have run. Help data is created before the tree is built because building ends by
		/// selecting the first node, and that node's AfterSelect handler loads the help info for
		/// its control.
		/// </summary>
		private void RuntimeDesignerFormLoad(object sender, EventArgs e)
		{
			treeViewControls.ShowNodeToolTips = true;
			comboBoxControlFilter.Text = initialControlFilter.ToString();
			comboBoxHelpLinkRefType.SelectedIndex = 0;
			comboBoxHelpStateLinkRefType.SelectedIndex = 0;
			CreateHelpDataIssues();
			RefreshControlsTree();
			LoadSettings();
			InitShowHelpLinkStateLinkLabel();
			Activate();
		}

		/// <summary>
		/// Runs only for a selected node that carries an object; the modal dialog is disposed by
		/// the using block. The title joins node text and runtime type, for example "buttonOk -
		/// System.Windows.Forms.Button".
		/// </summary>
		private void ViewPropertiesToolStripMenuItemClick(object sender, EventArgs e)
		{
			if (treeViewControls.SelectedNode != null && treeViewControls.SelectedNode.Tag != null)
			{
				using (var propertyGridForm = new PropertyGridForm(workItem, treeViewControls.SelectedNode.Tag))
				{
					propertyGridForm.ObjectName = treeViewControls.SelectedNode.Text + " - " +
					                              treeViewControls.SelectedNode.Tag.GetType();
					propertyGridForm.ShowDialog(this);
				}
			}
		}

		/// <summary>
		/// Same pattern as the properties item, but opens the attributes dialog.
		/// </summary>
		private void ViewAttributesToolStripMenuItemClick(object sender, EventArgs e)
		{
			if (treeViewControls.SelectedNode != null && treeViewControls.SelectedNode.Tag != null)
			{
				using (var attributesForm = new AttributesForm(workItem, treeViewControls.SelectedNode.Tag))
				{
					attributesForm.ObjectName = treeViewControls.SelectedNode.Text + " - " +
					                            treeViewControls.SelectedNode.Tag.GetType();
					attributesForm.ShowDialog(this);
				}
			}
		}

		/// <summary>
		/// Same pattern again, opening the interfaces dialog.
		/// </summary>
		private void ViewInterfacesToolStripMenuItemClick(object sender, EventArgs e)
		{
			if (treeViewControls.SelectedNode != null && treeViewControls.SelectedNode.Tag != null)
			{
				using (var interfacesForm = new InterfacesForm(workItem, treeViewControls.SelectedNode.Tag))
				{
					interfacesForm.ObjectName = treeViewControls.SelectedNode.Text + " - " +
					                            treeViewControls.SelectedNode.Tag.GetType();
					interfacesForm.ShowDialog(this);
				}
			}
		}

		private void TreeViewControlsAfterSelect(object sender, TreeViewEventArgs e)
		{
			// Non-control tags give null here, and the event, the grid and the info text all
			// receive that null.
			var c = e.Node.Tag as Control;

			if (controlSelected != null)
			{
				controlSelected(this, new ControlSelectedEventArgs(c));
			}

			// set the visible help link refs for the control
			SetExtendedGridHelpLinkRefs(GetHelpInfoForControl(c), null);

			// set the control info
			string infoString = GetTreeNodeInfoString(e.Node.Tag as Control);
			// The info text uses bare line feeds; converting them to CR LF makes the text box show
			// them as separate lines.
			textBoxTreeInfo.Text = infoString.Replace("\n", "\r\n");

			// Dieser Button darf nur zur Verfügung stehen wenn das Control TopControl
			// ist da nur dieses weiß wie zurück zum Programmstart gewechselt werden kann.
			if (topControl != null && topControl.Equals(c))
			{
				replaceHelpKeyToolStripMenuItem.Enabled = true;
			}
			else
			{
				replaceHelpKeyToolStripMenuItem.Enabled = false;
			}
		}

		/// <summary>
		/// Settings are saved on every close path, whichever button triggered it.
		/// </summary>
		private void RuntimeDesignerFormFormClosed(object sender, FormClosedEventArgs e)
		{
			// Wenn RuntimeDesigner geschlossen wird, Settings speichern
			SaveSettings();

			// From full opacity this takes about twenty steps of 0.05; WinForms clamps Opacity at
			// zero, so the loop ends.
			while (Opacity > 0.0)
			{
				Opacity -= 0.05f;
			}

			// From here on CloseAndAskToSave returns without doing anything.
			IsClosed = true;
		}

		private void RuntimeDesignerFormShown(object sender, EventArgs e)
		{
			IsShown = true;
		}

		/// <summary>
		/// Creates help data issues.
		/// </summary>
		private void CreateHelpDataIssues()
		{
			if (helpDataIssues == null)
			{
				helpDataIssues = new HelpDataIssues(workItem, topControl, defaultHelpDataHandlerKey);
				labelHelpDataHandler.Text = Properties.Resources.HelpDataHandler + ": " +
				                            helpDataIssues.HelpDataHandlerName;
			}
		}

		private void ComboBoxControlFilterSelectedIndexChanged(object sender, EventArgs e)
		{
			// The combo text is converted to the enum, and the tree is rebuilt only on an actual
			// change of filter.
			var filter = HelpRuntimeDesignerControlFilerConverter.ConvertToEnum(comboBoxControlFilter.Text);

			if (currentControlFilter != filter)
			{
				currentControlFilter = filter;
				RefreshControlsTree();
			}
		}

		/// <summary>
		/// BeginUpdate and EndUpdate suppress repaints during the rebuild, and the previous cursor
		/// is restored afterwards. The property grids are cleared first so no object from the old
		/// tree stays on screen.
		/// </summary>
		private void RefreshControlsTree()
		{
			Cursor previousCursor = Cursor.Current;
			Cursor.Current = Cursors.WaitCursor;

			treeViewControls.BeginUpdate();

			// sets for showing the property for helplinks
			propertyGridHelpLink.SelectedObject = null;
			propertyGridHelpLinkRef.SelectedObject = null;
			propertyGridHelpLinkStates.SelectedObject = null;

			// show tree
			InitControlsTree();

			if (treeViewControls.Nodes.Count > 0)
			{
				// Selecting the first node raises AfterSelect, which refills the link-ref grid for
				// that control.
				treeViewControls.SelectedNode = treeViewControls.Nodes[0];
				treeViewControls.SelectedNode.EnsureVisible();
			}

			SetControlCountLabel();

			treeViewControls.EndUpdate();
			Cursor.Current = previousCursor;
		}

		private void SetControlCountLabel()
		{
			// GetNodeCount(true) counts nested nodes too. Example: 12 nodes in all, 3 with help,
			// gives the format filled with "12" and "3", both in invariant digits; an empty tree
			// shows the no-controls text instead.
			if (treeViewControls.GetNodeCount(true) > 0)
			{
				labelControlCount.Text = string.Format(CultureInfo.CurrentCulture,
					Properties.Resources.ControlsWithHelpFormat,
					treeViewControls.GetNodeCount(true).ToString(CultureInfo.InvariantCulture),
					controlHelpCount.ToString(CultureInfo.InvariantCulture));
			}
			else
			{
				labelControlCount.Text = Properties.Resources.NoControls;
			}
		}

		/// <summary>
		/// Same save prompt as any other close request.
		/// </summary>
		private void ButtonCloseClick(object sender, EventArgs e)
		{
			CloseAndAskToSave();
		}

		/// <summary>
		/// Saves without asking when dirty, then closes; FormClosed still saves settings.
		/// </summary>
		private void ButtonCloseAndSaveClick(object sender, EventArgs e)
		{
			if (IsDirty)
			{
				helpDataIssues.Save();
				Close();
			}
			else
			{
				Close();
			}
		}

		/// <summary>
		/// Saves every help data handler, then clears the flag, which also strips the caption
		/// asterisk.
		/// </summary>
		private void ButtonSaveClick(object sender, EventArgs e)
		{
			if (IsDirty)
			{
				helpDataIssues.Save(); // not only the current help data handler
				IsDirty = false;
			}
		}

		/// <summary>
		/// IsDirty is left set here, so the asterisk stays and closing still asks about the
		/// remaining changes.
		/// </summary>
		private void ButtonSaveArbeitsbereichClick(object sender, EventArgs e)
		{
			// only save the current instead of ALL
			if (IsDirty)
			{
				helpDataIssues.SaveCurrentHelpDataHandler();
			}
		}

		#region Event handlers for extended grids

		private void ExtendedGridHelpLinksSelectionChanged(object sender, SelectionChangedEventArgs e)
		{
			// Only the first selected row counts, and only if it is a data row; the link labels
			// are updated even when nothing usable is selected.
			if ((e.Selection != null) && (e.Selection.Rows.Count > 0) && (e.Selection.Rows[0].IsDataRow))
			{
				// The help link ref object sits in the bound row's column whose name comes from
				// the resources.
				var helpLinkRef =
					(IHelpLinkRef) ((DataRowView) e.Selection.Rows[0].BindedObject).Row[Properties.Resources.HelpLinkRefObject];

				// Both the ref and its state-free link are prepared before they reach the property
				// grids.
				Helpers.ModifyHelpLinkOrHelpLinkRefAttributes(helpLinkRef);
				Helpers.ModifyHelpLinkOrHelpLinkRefAttributes(helpLinkRef.HelpLinkWithoutState);
				propertyGridHelpLinkRef.SelectedObject = helpLinkRef;
				propertyGridHelpLink.SelectedObject = helpLinkRef.HelpLinkWithoutState;
				ApplyDefaultValue2HelpWindowProperty();

				// Fills the state-ref grid for the newly selected ref.
				SetExtendedGridHelpLinkStateRefs(helpLinkRef);
			}

			EnableOrDisableLinkLabels();
		}

        /// <summary>
        /// Applies only to HTML help links based on the active-control presentation, matched by
        /// comparing the type's full name and the presentation string. HelpWindow is read and
        /// written through reflection, and a null or empty value is replaced with the literal
        /// "DVDirekt"; the form is not marked dirty by this default.
        /// </summary>
        private void ApplyDefaultValue2HelpWindowProperty()
	    {
	        var helpLink = propertyGridHelpLink.SelectedObject as IHelpLink;
	        if (helpLink != null &&
	            helpLink.HelpLinkType.ToString() == "Torderel.Framework.PresentationModel.Help.HelpLinkHtmlHelp" &&
	            helpLink.BasePresentationRef == "HelpLinkPresentation.ActiveControl")
	        {
	            PropertyInfo prop = helpLink.GetType()
	                .GetProperty("HelpWindow");
	            if (prop != null)
	            {
	                var val = prop.GetValue(helpLink, null);
	                if (val == null || string.IsNullOrEmpty(val as string))
	                {
	                    prop.SetValue(helpLink, "DVDirekt", null);
	                    // Repaints the grid so it shows the value set through reflection.
	                    propertyGridHelpLink.Refresh();
	                }
	            }
	        }
	    }
	    /// <summary>
	    /// Marks the data dirty and copies the ref's presentation ref into the selected grid row,
	    /// so the grid text matches the edited object.
	    /// </summary>
	    private void PropertyGridHelpLinkRefPropertyValueChanged(object s, PropertyValueChangedEventArgs e)
		{
			IsDirty = true;
			if (extendedGridHelpLinkRefs.Selection.Rows.Count > 0)
			{
				var gridRow = extendedGridHelpLinkRefs.Selection.Rows[0];

				if (gridRow != null)
				{
					var row = (gridRow.BindedObject as DataRowView);

					if (row != null)
					{
						var helpLinkRef = propertyGridHelpLinkRef.SelectedObject as IHelpLinkRef;

						if (helpLinkRef != null)
						{
							row[Properties.Resources.HelpLinkRefPresentationRef] = helpLinkRef.PresentationRef;
						}

						extendedGridHelpLinkRefs.Refresh();
					}
				}
			}
		}

		/// <summary>
		/// Copies the link's presentation ref and key into the grid row; if the states grid shows
		/// the same link object, it is refreshed to show the change.
		/// </summary>
		private void PropertyGridHelpLinkPropertyValueChanged(object s, PropertyValueChangedEventArgs e)
		{
			IsDirty = true;
			if (extendedGridHelpLinkRefs.Selection.Rows.Count > 0)
			{
				var gridRow = extendedGridHelpLinkRefs.Selection.Rows[0];

				if (gridRow != null)
				{
					var row = (gridRow.BindedObject as DataRowView);

					if (row != null)
					{
						var helpLink = propertyGridHelpLink.SelectedObject as IHelpLink;

						if (helpLink != null)
						{
							row[Properties.Resources.HelpLinkPresentationRef] = helpLink.PresentationRef;
							row[Properties.Resources.HelpLinkKey] = helpLink.Key;
						}

						extendedGridHelpLinkRefs.Refresh();
					}
				}
			}

			if (propertyGridHelpLink.SelectedObject.Equals(propertyGridHelpLinkStates.SelectedObject))
			{
				propertyGridHelpLinkStates.Refresh();
			}
		}

		/// <summary>
		/// The reverse direction: an edit in the states grid refreshes the link grid when both show
		/// the same object.
		/// </summary>
		private void PropertyGridHelpLinkStatesPropertyValueChanged(object s, PropertyValueChangedEventArgs e)
		{
			IsDirty = true;
			if (propertyGridHelpLinkStates.SelectedObject.Equals(propertyGridHelpLink.SelectedObject))
			{
				propertyGridHelpLink.Refresh();
			}
		}

		#endregion
	}
}
