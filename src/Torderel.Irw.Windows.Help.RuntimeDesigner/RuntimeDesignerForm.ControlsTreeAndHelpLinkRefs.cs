/*
 * Builds and maintains the designer's tree of controls below topControl and the grid of help link
 * refs for the selected control, and routes the form's link labels and menu items to the actions
 * that edit those refs. Tree nodes keep their control in Tag, and a node gets bold green styling
 * with image 1 when a help info exists for its control; controlHelpCount is shared state that
 * tracks how many nodes are marked this way. The refs grid is rebuilt from an IHelpInfo into a
 * DataSet whose hidden columns hold the ref and info objects, and the add, delete and dialog
 * actions read those objects back. After any change the grid is rebuilt and
 * EnableOrDisableLinkLabels recomputes which actions are visible. Edits mark the form dirty.
 */
#region using

using System;
using System.ComponentModel;
using System.Drawing;
using System.Reflection;
using System.Windows.Forms;
using Torderel.Framework.PresentationModel;
using Torderel.Framework.PresentationModel.Help;
using Torderel.Framework.PresentationModel.SmartParts;
using System.Collections.Generic;
using Torderel.Framework.Collections;
using System.Data;
using Torderel.Framework.Windows.Controls;
using System.Globalization;

#endregion

namespace Torderel.Irw.Windows.Help.RuntimeDesigner
{
	/// <summary>
	/// Defines the form for the help runtime designer.
	/// </summary>
	internal partial class RuntimeDesignerForm : Form, IRuntimeDesignerForm
	{
		#region private methods

		#region Event handling

		#region Panel "group helpLinkState"

		/// <summary>
		/// Runs on every change of the state value text. The text is written into the
		/// IHelpStateLinkRef of the first selected row of the state-ref grid, and that row's
		/// StateValue and Active cells are updated from it, so the grid matches the object without
		/// a rebuild. While helpLinkStateValueModifyMode is set, the text still reaches the object,
		/// but the form is not marked dirty.
		/// </summary>
		private void TextBoxHelpLinkStateValueTextChanged(object sender, EventArgs e)
		{
			if (!helpLinkStateValueModifyMode)
			{
				IsDirty = true;
			}

			// Only the first selected row is used; with no selection the typed text stays in the
			// text box and changes no object.
			if (extendedGridHelpLinkStateRefs.Selection.Rows.Count > 0)
			{
				GridRow row = extendedGridHelpLinkStateRefs.Selection.Rows[0];
				if (row != null)
				{
					DataRowView rowView = row.BindedObject as DataRowView;
					if (rowView != null)
					{
						// Help­State­Link­Ref zum aktuell selektierten Eintrag der Grid holen
						IHelpStateLinkRef helpStateLinkRef = rowView[Properties.Resources.StateLinkRefObject] as IHelpStateLinkRef;

						if (helpStateLinkRef != null)
						{
							// Es gibt bisher keine Möglichkeit, über eine öffentliche Help-Schnittstelle auf den Help­State­Value eines Help­State­Link­Refs schreibend zuzugreifen
							// => via Reflection auf diese Eigenschaft zugreifen
							SetHelpStateValueViaReflection(helpStateLinkRef, textBoxHelpLinkStateValue.Text);

							// Änderung für das aktuell selektierte Eintrag der Grid auch im Grid widerspiegeln
							rowView[Properties.Resources.StateValue] = textBoxHelpLinkStateValue.Text;

							// Änderungen für "Aktiv" im Grid widerspiegeln
							rowView[Properties.Resources.Active] = helpStateLinkRef.IsHelpStateActive;
							// Repaints the grid so the edited StateValue and Active cells show at
							// once.
							extendedGridHelpLinkStateRefs.Refresh();
						}
					}
				}
			}
		}

		/// <summary>
		/// Sets the public instance property HelpStateValue, found by name on the ref's runtime
		/// type. A null ref, or a type without such a property, makes the call do nothing. The
		/// value is passed as an object, so SetValue throws if the property's type cannot take it.
		/// </summary>
		private static void SetHelpStateValueViaReflection(IHelpStateLinkRef helpStateLinkRef, object newValue)
		{
			if (helpStateLinkRef != null)
			{
				System.Reflection.PropertyInfo pi = helpStateLinkRef.GetType().GetProperty("HelpStateValue",
					System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.Instance);
				if (pi != null)
				{
					pi.SetValue(helpStateLinkRef, newValue, null);
				}
			}
		}

		#endregion //#region Panel "group helpLinkState"

		#region Panel "group button"

		/// <summary>
		/// Runs the same tree rebuild that ShowDeadHelpLinkRefs runs after its dialog reports a
		/// change.
		/// </summary>
		private void ButtonRefreshClick(object sender, EventArgs e)
		{
			RefreshControlsTree();
		}		

		#endregion //#region Panel "group button"

		#region Panel "group context menu"

		/// <summary>
		/// The handlers below only forward to shared helpers, so a link label and the menu item for
		/// the same action behave the same.
		/// </summary>
		private void LinkLabelNewHelpLinkRefNewLinkLinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
		{
			AddNewHelpLinkRefNewLink();
		}

		/// <summary>
		/// This menu item and linkLabelNew both add a ref to an existing link, while
		/// linkLabelNewHelpLinkRefNewLink creates a new link first.
		/// </summary>
		private void NewHelpLinkRefToolStripMenuItemClick(object sender, EventArgs e)
		{
			AddNewHelpLinkRefExistingLink();
		}


		private void LinkLabelDeleteLinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
		{
			DeleteHelpLinkRef();
		}

		private void DeleteToolStripMenuItemClick(object sender, EventArgs e)
		{
			DeleteHelpLinkRef();
		}

		private void LinkLabelNewLinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
		{
			AddNewHelpLinkRefExistingLink();
		}

		private void LinkLabelShowDeadRefsLinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
		{
			ShowDeadHelpLinkRefs();
		}

		private void LinkLabelDeadStateLinkRefsLinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
		{
			ShowDeadHelpStateLinksRefs();
		}

		/// <summary>
		/// ToolStripMenuItem1 is the menu route to the dead state link refs view.
		/// </summary>
		private void ToolStripMenuItem1Click(object sender, EventArgs e)
		{
			ShowDeadHelpStateLinksRefs();
		}

		private void ToolStripMenuItemDeadHelpLinkRefsClick(object sender, EventArgs e)
		{
			ShowDeadHelpLinkRefs();
		}

		private void LinkLabelShowLinksWithoutRefLinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
		{
			ShowHelpLinksWithoutReference();
		}

		private void ToolStripMenuItemShowHelpLinksWithoutRefClick(object sender, EventArgs e)
		{
			ShowHelpLinksWithoutReference();
		}

		private void LinkLabelManageLinksLinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
		{
			ManageHelpLinks();
		}

		private void ToolStripMenuItemManageHelpLinksClick(object sender, EventArgs e)
		{
			ManageHelpLinks();
		}		

		#endregion //#region Panel "group context menu"

		#region Panel "group context menuAssignments"

		/// <summary>
		/// The first entry shows help link assignments; the second shows help link ref assignments.
		/// </summary>
		private void ToolStripMenuHelpLinkAssignmentsClick(object sender, EventArgs e)
		{
			ShowHelpLinkAssignments();
		}
	
		private void HelpLinkRefAssignmentsToolStripMenuItemClick(object sender, EventArgs e)
		{
			ShowHelpLinkRefAssignments();
		}
			
		#endregion //#region Panel "group context menuAssignments"

		#region Panel "group pinButton"

	    private void ButtonPinClick(object sender, EventArgs e)
		{
			TogglePinButton();
		}
		
		#endregion //#region Panel "group pinButton"

		#region Panel "group propertyGridHelpLink"

		/// <summary>
		/// Acts only when an item is selected in the link property grid. When
		/// Helpers.BrowseHelpLinkItem reports a change, the form is marked dirty and the default
		/// help window value is applied afterwards.
		/// </summary>
		private void LinkLabelBrowseLinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
		{
			if (propertyGridHelpLink.SelectedGridItem != null)
			{
				if (Helpers.BrowseHelpLinkItem(propertyGridHelpLink, helpDataIssues))
				{
					IsDirty = true;
					ApplyDefaultValue2HelpWindowProperty();
				}
			}
		}
			
		#endregion //#region Panel "group propertyGridHelpLink"

		#region Panel "group linkLabelHelpLinkAssignments"

		private void LinkLabelHelpLinkAssignmentsClicked(object sender, LinkLabelLinkClickedEventArgs e)
		{
			ShowHelpLinkAssignments();
		}
		#endregion //#region Panel "group linkLabelHelpLinkAssignments"

		#region Panel "group linkLabelHelpLinkRefAssignments"

		private void LinkLabelHelpLinkRefAssignmentsClicked(object sender, LinkLabelLinkClickedEventArgs e)
		{
			ShowHelpLinkRefAssignments();
		}
		#endregion //#region Panel "group linkLabelHelpLinkRefAssignments"

		#region Panel "group propertyGridHelpLink selection changed"

		/// <summary>
		/// Browse visibility depends on the selected grid item, so all action visibility is
		/// recomputed on each selection change.
		/// </summary>
		private void PropertyGridHelpLinkSelectedGridItemChanged(object sender, SelectedGridItemChangedEventArgs e)
		{
			EnableOrDisableLinkLabels();
		}

		#endregion //#region Panel "group propertyGridHelpLink selection changed"

		#region Panel "group linkLabelHelpLinkRefOrderAndConditions"

		private void LinkLabelHelpLinkRefOrderAndConditionsLinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
		{
			// Forwards with EventArgs.Empty; the target handler reads only form state and ignores
			// its arguments.
			OrderConditionsToolStripMenuItemClick(sender, EventArgs.Empty);
		}

		#endregion //#region Panel "group linkLabelHelpLinkRefOrderAndConditions"

		#region Panel "group orderAndConditionsToolStripMenuItemClick"

		private void OrderConditionsToolStripMenuItemClick(object sender, EventArgs e)
		{
			// A node must be selected in the tree, because SelectedNode is used without a check.
			IHelpInfo currentHelpInfo = GetHelpInfoForControl(treeViewControls.SelectedNode.Tag as Control);

			// The dialog opens only for a control whose help info has at least one ref.
			if (currentHelpInfo != null && currentHelpInfo.HelpLinkRefs != null && currentHelpInfo.HelpLinkRefs.Count > 0)
			{
				IHelpLinkRef selectedHelpLinkRef = null;

				// The ref from the first selected grid row is preselected in the dialog; with no
				// selection null is passed.
				if (extendedGridHelpLinkRefs.Selection.Rows.Count > 0)
				{
					GridRow row = extendedGridHelpLinkRefs.Selection.Rows[0];
					if (row != null)
					{
						DataRowView rowView = row.BindedObject as DataRowView;
						if (rowView != null)
						{
							selectedHelpLinkRef = rowView[Properties.Resources.HelpLinkRefObject] as IHelpLinkRef;
						}
					}
				}

				HelpLinkRefsOrderAndConditonsForm form
					= new HelpLinkRefsOrderAndConditonsForm(helpDataIssues, currentHelpInfo, workItem, selectedHelpLinkRef);
				
				try
				{
					form.ShowDialog();
					// The grid is rebuilt only when the dialog changed something, with the ref
					// that was selected before the dialog as the one to reselect.
					if (form.Modified)
					{
						isDirty = true;
						// Grid und ggf. selektierten Eintrag aktualisieren
						SetExtendedGridHelpLinkRefs(currentHelpInfo, selectedHelpLinkRef);
					}

					// The dialog's last selected ref is selected even when nothing was modified,
					// so the grid selection follows the dialog.
					if (form.LastSelectedHelpLinkRef != null)
					{
						// Peristenten Hilfelink-Ref selektieren (in Grid)
						SelectExtendedGridHelpLinkRef(form.LastSelectedHelpLinkRef);
					}
				}
				finally
				{
					// A form shown with ShowDialog is not disposed on close, so it is disposed
					// here on every path.
					form.Dispose();
				}
			}
		}
		#endregion //#region Panel "group orderAndConditionsToolStripMenuItemClick"

		#endregion //#region Event handling

		#region Init and fill runtime designer controls

		/// <summary>
		/// Adds the filter names as strings, in the order of their underlying enum values.
		/// </summary>
		private void FillFilterComboBox()
		{
			System.Array array = Enum.GetValues(typeof(HelpRuntimeDesignerControlFilter));
			foreach (object o in array)
			{
				comboBoxControlFilter.Items.Add(o.ToString());
			}
		}

		/// <summary>
		/// Both type combo boxes get the same names; AddNewHelpLinkRefNewLink turns the chosen text
		/// back into HelpLinkTypes through HelpLinkTypesConverter.
		/// </summary>
		private void FillLinkTypesComboBox()
		{
			// enum - alle Werte adden
			// SICHERE Variante: (enthält dann auch die aktuell definierten Enums)
			System.Array arrayHelpLinkTypes = Enum.GetValues(typeof(HelpLinkTypes));
			foreach (object o in arrayHelpLinkTypes)
			{
				comboBoxHelpLinkRefType.Items.Add(o.ToString());
				comboBoxHelpStateLinkRefType.Items.Add(o.ToString());
			}
		}

		private void InitControlsTree()
		{
			// init tree with controls
			treeViewControls.Nodes.Clear();
			// The count restarts at zero because SetTreeNodeVisualization adds one for each node
			// it marks as having help.
			controlHelpCount = 0;
			if (topControl != null)
			{
				// The top control is added first with no parent, so it becomes the root Nodes[0]
				// that both tree searches start from.
				AddControlToTree(topControl, null);
				InitControlsTreeRecursive(topControl);
				treeViewControls.ExpandAll();
				treeViewControls.ShowNodeToolTips = true;
			}
		}

		/// <summary>
		/// Depth first: each control is added before its children, so a child's parent node already
		/// exists when the child looks it up. When the RuntimeDesignSupportAttribute of a control
		/// sets ChildControlsSupported to false, that control keeps its node but none of its
		/// descendants are added.
		/// </summary>
		private void InitControlsTreeRecursive(Control parentControl)
		{
			RuntimeDesignSupportAttribute runtimeDesignSupportAttribute
				= TypeDescriptor.GetAttributes(parentControl)[typeof(RuntimeDesignSupportAttribute)] as RuntimeDesignSupportAttribute;

			if (runtimeDesignSupportAttribute != null &&
				runtimeDesignSupportAttribute.ChildControlsSupported == false)
			{
				// Child-Controls sind nicht unterstützt
				return;
			}

			// Recursion also continues below controls that AddControlToTree rejected, so their
			// descendants can still appear and then use the ancestor fallback there.
			foreach (Control control in parentControl.Controls)
			{
				AddControlToTree(control, parentControl);
				InitControlsTreeRecursive(control);
			}
		}

		/// <summary>
		/// Adds one node for a control if it passes the current filter and its
		/// RuntimeDesignSupportAttribute does not turn off runtime design. The node goes under its
		/// parent's node, or under an ancestor's node, or becomes a root. It then gets its label,
		/// tooltip, control Tag and help styling.
		/// </summary>
		private void AddControlToTree(Control control, Control parentControl)
		{
			if (!CheckControlFilter(control))
			{
				return;
			}

			RuntimeDesignSupportAttribute runtimeDesignSupportAttribute
				= TypeDescriptor.GetAttributes(control)[typeof(RuntimeDesignSupportAttribute)] as RuntimeDesignSupportAttribute;

			if (runtimeDesignSupportAttribute != null &&
				runtimeDesignSupportAttribute.SupportRuntimeDesign == false)
			{
				// Runtime-Design wird nicht unterstützt
				return;
			}

			// Null when parentControl is null (the top control) or when the parent got no node
			// because it was filtered out or rejected.
			TreeNode parentTreeNode = FindControlTreeNode(null, parentControl);
			TreeNode controlTreeNode;
			if (parentTreeNode != null)
			{
				controlTreeNode = parentTreeNode.Nodes.Add(control.Name);
			}
			else
			{
                // Fallback for a missing parent node: the first node in pre-order whose control
                // contains this control. The start node is tested first, so the outermost match
                // wins. For example, with Form > Panel (filtered out) > TextBox, the TextBox node
                // goes under the Form node. If no node contains the control, it becomes another
                // root.
                TreeNode childHierarchyTreeNode = FindControlChildHierarchyTreeNode(null, control);
				controlTreeNode = childHierarchyTreeNode != null
										? childHierarchyTreeNode.Nodes.Add(control.Name)
										: treeViewControls.Nodes.Add(control.Name);
			}

			// Unnamed controls get the placeholder text, which EnableOrDisableLinkLabels compares
			// against to hide the add actions. The SmartPart suffix is appended after this, so an
			// unnamed SmartPart's text no longer equals the placeholder.
			if (String.IsNullOrEmpty(controlTreeNode.Text))
			{
				controlTreeNode.Text = Properties.Resources.ControlWithoutName;
			}
			if (IsSmartPart(control))
			{
				controlTreeNode.Text = controlTreeNode.Text + String.Format(CultureInfo.CurrentCulture, " ({0})", Properties.Resources.SmartPart);
			}

			controlTreeNode.ToolTipText = GetTreeNodeInfoString(control);
			// Tag holds the control; both tree searches compare against it, and the edit actions
			// read SelectedNode.Tag as the control to work on.
			controlTreeNode.Tag = control;

			// An exception from the help info lookup is swallowed, so that control still gets a
			// node, only without the help styling.
			try
			{
				IHelpInfo helpInfo = GetHelpInfoForControl(control);
				if (helpInfo != null)
				{
					SetTreeNodeVisualization(controlTreeNode, true);
				}
			}
			catch (Exception)
			{
				// die Exception wird hier unterdrückt
			}
		}

		/// <summary>
		/// Tooltip text in the form "Type:\n&lt;full type name&gt;\nHelpKey:\n&lt;key&gt;", with
		/// the key computed relative to topControl; a null control gives an empty string.
		/// </summary>
		private string GetTreeNodeInfoString(Control control)
		{
			if (control != null)
			{
				string helpKey = Helpers.GetHelpKey(topControl, control, false);
				return "Type:\n" + control.GetType() + "\nHelpKey:\n" + helpKey;
			}

			return string.Empty;
		}

		/// <summary>
		/// ImageIndex doubles as the state marker: 1 means help exists and 0 means none. Because of
		/// the guards, a repeated call with the same state changes nothing. For example, adding a
		/// second ref to a green node leaves controlHelpCount unchanged. Both fonts are created
		/// once, on first use, and shared by all nodes.
		/// </summary>
		private void SetTreeNodeVisualization(TreeNode treeNode, bool helpExists)
		{
			if (helpExists)
			{
				if (treeNode.ImageIndex != 1)
				{
					if (boldFont == null)
					{
						boldFont = new Font(treeViewControls.Font, FontStyle.Bold);
					}
					treeNode.NodeFont = boldFont;
					treeNode.ForeColor = System.Drawing.Color.DarkGreen;
					treeNode.ImageIndex = 1;
					treeNode.SelectedImageIndex = 1;
					controlHelpCount++;
				}
			}
			else
			{
				if (treeNode.ImageIndex != 0)
				{
					if (regularFont == null)
					{
						regularFont = new Font(treeViewControls.Font, FontStyle.Regular);
					}
					treeNode.NodeFont = regularFont;
					treeNode.ForeColor = System.Drawing.Color.Black;
					treeNode.ImageIndex = 0;
					treeNode.SelectedImageIndex = 0;
					controlHelpCount--;
				}
			}
		}

		/// <summary>
		/// Pre-order search for the node whose control is c or contains c anywhere below it, using
		/// FindControl. Starts at the root when startTreeNode is null, and returns null for a null
		/// control or an empty tree.
		/// </summary>
		private TreeNode FindControlChildHierarchyTreeNode(TreeNode startTreeNode, Control c)
		{
			if (startTreeNode == null && treeViewControls.Nodes.Count > 0)
			{
				startTreeNode = treeViewControls.Nodes[0];
			}

			if (c != null && startTreeNode != null)
			{
				Control parentControl = startTreeNode.Tag as Control;
				if (parentControl != null && FindControl(c, parentControl) != null)
				{
					// das Control gefunden
					return startTreeNode;
				}

				foreach (TreeNode node in startTreeNode.Nodes)
				{
					Control parentControl1 = node.Tag as Control;
					if (parentControl1 != null && FindControl(c, parentControl1) != null)
					{
						// das Control gefunden
						return node;
					}
					else
					{
						if (node.Nodes.Count > 0)
						{
							TreeNode foundTreeNode = FindControlChildHierarchyTreeNode(node, c);
							if (foundTreeNode != null)
							{
								return foundTreeNode;
							}
						}
					}
				}
			}

			// das Control kann nicht in der Hierarchie gefunden werden
			return null;
		}

		/// <summary>
		/// Depth-first search of parentControl and all its descendants for c, compared with Equals.
		/// Returns c when found, otherwise null. c must not be null, because c.Equals is called on
		/// it.
		/// </summary>
		private static Control FindControl(Control c, Control parentControl)
		{
			if (c.Equals(parentControl))
			{
				// Das Control ist gleich den Parameter-Control
				return c;
			}

			foreach (Control control in parentControl.Controls)
			{
				// A child's own descendants are searched before the child itself is compared; the
				// result is the same either way, since only c is returned.
				if (control.Controls.Count > 0)
				{
					Control childControl = FindControl(c, control);
					if (childControl != null)
					{
						// das Control gefunden
						return childControl;
					}
				}

				if (control.Equals(c))
				{
					// das Control gefunden
					return c;
				}
			}

			// das Control gibt es nicht in der Child-Hierarchie
			return null;
		}

		/// <summary>
		/// Pre-order search from the root (or from startTreeNode) for the node whose Tag equals c.
		/// Returns null for a null control, an empty tree or no match.
		/// </summary>
		private TreeNode FindControlTreeNode(TreeNode startTreeNode, Control c)
		{
			if (startTreeNode == null && treeViewControls.Nodes.Count > 0)
			{
				startTreeNode = treeViewControls.Nodes[0];
			}

			if (c != null && startTreeNode != null)
			{
				// Relies on every node carrying a control in Tag, which AddControlToTree ensures.
				if (startTreeNode.Tag.Equals(c))
				{
					return startTreeNode;
				}

				foreach (TreeNode node in startTreeNode.Nodes)
				{
					if (node.Tag.Equals(c))
					{
						return node;
					}
					else
					{
						if (node.Nodes.Count > 0)
						{
							TreeNode foundTreeNode = FindControlTreeNode(node, c);
							if (foundTreeNode != null)
							{
								return foundTreeNode;
							}
						}
					}
				}
			}

			// das Control kann nicht im Tree gefunden werden
			return null;
		}

		/// <summary>
		/// True when the control's type, including inherited attributes, carries
		/// SmartPartAttribute.
		/// </summary>
		private static bool IsSmartPart(Control control)
		{
			if (control != null)
			{
				try
				{
					if (Attribute.GetCustomAttribute(control.GetType(), typeof(SmartPartAttribute)) != null)
					{
						return true;
					}
				}
				catch (AmbiguousMatchException)
				{
					// die Attribut-Definition ist mehrfach vorhanden -> es handelt sich um einen SmartPart
					return true;
				}
			}

			return false;
		}

		/// <summary>
		/// Applies the filter chosen in currentControlFilter; an unrecognised filter value rejects
		/// every control, which leaves the tree empty.
		/// </summary>
		private bool CheckControlFilter(Control c)
		{
			switch (currentControlFilter)
			{
				case HelpRuntimeDesignerControlFilter.All:
					return true;

				case HelpRuntimeDesignerControlFilter.Standard:
					return Helpers.CheckControlFilterStandard(c);

				case HelpRuntimeDesignerControlFilter.SmartParts:
					return CheckControlFilterSmartParts(c);

				default:
					return false;
			}
		}
		
		private static bool CheckControlFilterSmartParts(Control c)
		{
			if (IsSmartPart(c))
			{
				// SmartPart: Smartparts sind immer UserControls mit diesem Attribut:
				// [SmartPart()]
				return true;
			}

			return false;
		}

		/// refreshes extendedGridHelpLinkRefs
		/// ggf. wird auch ein Eintrag selektiert
		private void SetExtendedGridHelpLinkRefs(IHelpInfo helpInfo, IHelpLinkRef helpLinkRefToSelect)
		{
			// Rebuilds the refs grid from scratch for helpInfo, and selects helpLinkRefToSelect or
			// else the first row. The three property grids are cleared first, so none keeps
			// showing an object from the previous selection.
			propertyGridHelpLink.SelectedObject = null;
			propertyGridHelpLinkRef.SelectedObject = null;
			propertyGridHelpLinkStates.SelectedObject = null;

			// BeginUpdate is paired with the EndUpdate after the if/else, so both branches end the
			// update.
			extendedGridHelpLinkRefs.BeginUpdate();
			if (helpInfo != null)
			{
				DataSet dataSetHelpLinkRefs = new DataSet();
				dataSetHelpLinkRefs.Locale = CultureInfo.InvariantCulture;
				DataTable dataTableHelpLinkRefs = new DataTable();
				dataTableHelpLinkRefs.Locale = CultureInfo.InvariantCulture;

				// add columns
				dataTableHelpLinkRefs.Columns.Add(Properties.Resources.Status, typeof(Image));
				// Number of state conditions, or 0 when the ref has none.
				dataTableHelpLinkRefs.Columns.Add(Properties.Resources.Conditions, typeof(int));
				dataTableHelpLinkRefs.Columns.Add(Properties.Resources.HelpLinkRefPresentationRef);
				dataTableHelpLinkRefs.Columns.Add(Properties.Resources.HelpLinkPresentationRef);
				dataTableHelpLinkRefs.Columns.Add(Properties.Resources.HelpLinkKey);
				// The two object columns hold the IHelpLinkRef and its owning IHelpInfo. Every row
				// repeats the same info. They are hidden below and read back by column name in
				// DeleteHelpLinkRef, SelectExtendedGridHelpLinkRef and the order dialog handler.
				dataTableHelpLinkRefs.Columns.Add(Properties.Resources.HelpLinkRefObject, typeof(object));
				dataTableHelpLinkRefs.Columns.Add(Properties.Resources.HelpInfoObject, typeof(object));

				foreach (IHelpLinkRef helpLinkRef in helpInfo.HelpLinkRefs)
				{
					string helpLinkKey = string.Empty;
					string helpLinkPresentationRef = string.Empty;
					// A ref whose linked help link cannot be read still gets a row, with an empty
					// key and presentation ref.
					try
					{
						helpLinkKey = helpLinkRef.HelpLinkWithoutState.Key;
						helpLinkPresentationRef = helpLinkRef.HelpLinkWithoutState.PresentationRef;
					}
					catch (Exception)
					{
						// es werden leere Strings verwendet
					}
					dataTableHelpLinkRefs.Rows.Add(
						GetHelpLinkRefStatusImage(helpLinkRef),
						helpLinkRef.HelpStateConditions == null ? 0 : helpLinkRef.HelpStateConditions.Count,
						helpLinkRef.PresentationRef,
						helpLinkPresentationRef,
						helpLinkKey,
						helpLinkRef,
						helpInfo);
				}

				dataSetHelpLinkRefs.Tables.Add(dataTableHelpLinkRefs);

				extendedGridHelpLinkRefs.DataSource = dataSetHelpLinkRefs;

				// center the data of the first 2 columns:
				extendedGridHelpLinkRefs.GetColumn(0, Properties.Resources.Status).DataAlignment = Torderel.Framework.Windows.Controls.Alignment.Center;
				extendedGridHelpLinkRefs.GetColumn(0, Properties.Resources.Conditions).DataAlignment = Torderel.Framework.Windows.Controls.Alignment.Center;
				// hide the last 2 columns:
				extendedGridHelpLinkRefs.GetColumn(0, Properties.Resources.HelpLinkRefObject).Visible = false;
				extendedGridHelpLinkRefs.GetColumn(0, Properties.Resources.HelpInfoObject).Visible = false;

				// wenn ein HelpLinkRef übergeben wurde, diesen selektieren (sonst den ersten Eintrag)
				if (extendedGridHelpLinkRefs.GetRows().Count > 0)
				{
					if (helpLinkRefToSelect != null)
					{
						SelectExtendedGridHelpLinkRef(helpLinkRefToSelect);
					}
					else
					{
						GridRow firstRow = extendedGridHelpLinkRefs.GetRows()[0];
						firstRow.Selected = true;
						firstRow.Activate();
						extendedGridHelpLinkRefs.ScrollGridRowIntoView(firstRow);
					}
				}
			}
			else
			{
				// A null help info leaves both grids unbound and the state value box empty.
				extendedGridHelpLinkRefs.DataSource = null;
				extendedGridHelpLinkStateRefs.DataSource = null;
				textBoxHelpLinkStateValue.Text = string.Empty;
			}
			extendedGridHelpLinkRefs.EndUpdate();

			// Action visibility depends on the grid's data source and selection, so it is
			// recomputed after every rebuild.
			EnableOrDisableLinkLabels();
		}

		/// <summary>
		/// Image 0 is used for a null ref, a null condition list, an empty list, or a list where
		/// every condition is a help condition. Image 1 is used as soon as one condition is not;
		/// for example, conditions [help, non-help] give image 1.
		/// </summary>
		private Image GetHelpLinkRefStatusImage(IHelpLinkRef helpLinkRef)
		{
			if (helpLinkRef != null && helpLinkRef.HelpStateConditions != null)
			{
				bool populate = true;
				if (helpLinkRef.HelpStateConditions.Count > 0)
				{
					foreach (IHelpStateCondition condition in helpLinkRef.HelpStateConditions)
					{
						if (!condition.IsHelpCondition)
						{
							populate = false;
							break;
						}
					}
				}

				if (!populate)
				{
					return imageListGrid.Images[1];
				}
			}

			return imageListGrid.Images[0];
		}

		/// <summary>
		/// Linear scan that compares the stored ref object with Equals; the first match is
		/// selected, activated and scrolled into view. Every row must be bound to a DataRowView,
		/// because of the cast.
		/// </summary>
		private void SelectExtendedGridHelpLinkRef(IHelpLinkRef helpLinkRef)
		{
			IList<GridRow> gridRows = extendedGridHelpLinkRefs.GetRows();
			// search for the row containing the helpLinkRef
			foreach (GridRow gridRow in gridRows)
			{
				IHelpLinkRef persistentHelpLinkRef
					= (IHelpLinkRef)((DataRowView)(gridRow.BindedObject)).Row[Properties.Resources.HelpLinkRefObject];
                if (persistentHelpLinkRef != null && persistentHelpLinkRef.Equals(helpLinkRef))
				{
					// we found the row containing the helpLinkRef
					// now select this gridrow
					gridRow.Selected = true;
					gridRow.Activate();
					extendedGridHelpLinkRefs.ScrollGridRowIntoView(gridRow);
					break;
				}
			}
		}

		/// <summary>
		/// Returns null for a null control or a null helpDataIssues field; otherwise the lookup
		/// goes through the static HelpDataIssues.GetHelpInfo with topControl and helpManager.
		/// </summary>
		private IHelpInfo GetHelpInfoForControl(Control c)
		{
			// search persistence layer for HelpInfo for current Control c
			IHelpInfo helpInfo = null;
			if (c != null && helpDataIssues != null)
			{
				helpInfo = HelpDataIssues.GetHelpInfo(topControl, c, helpManager);
			}

			return helpInfo;
		}

		#endregion //#region Init and fill runtime designer controls

		#region Helper methods

		// macht ein Hilfelink zum Hilfelink-Ref
		private void AddNewHelpLinkRefExistingLink()
		{
			// Needs a selected node. The selection dialog is preselected with the current data
			// handler's key. On OK with a chosen link, the ref is appended to the control's help
			// info, which is created first if missing. The node is styled as having help, the grid
			// is rebuilt, and the new ref is selected.
			if (treeViewControls.SelectedNode != null)
			{
				HelpLinkSelectionForm selectionForm = new HelpLinkSelectionForm(helpDataIssues);
				try
				{
					// preselect Datenquelle
					IHelpDataHandler currentHelpDataHandler = helpDataIssues.GetHelpDataHandler();
					if (currentHelpDataHandler != null)
					{
						selectionForm.InitialHelpDataHandlerKey = currentHelpDataHandler.Key;
					}

					if (selectionForm.ShowDialog(this) == DialogResult.OK)
					{
						if (selectionForm.SelectedHelpLink != null)
						{
							IsDirty = true;

							//nun den existierenden Help-Link hinzufügen
							IHelpInfo helpInfo = GetHelpInfoForControl(treeViewControls.SelectedNode.Tag as Control);
							IHelpLinkRef newHelpLinkRef = null;
							if (helpInfo != null)
							{
                                newHelpLinkRef = helpInfo.AppendNewHelpLinkRef(selectionForm.SelectedHelpLink, string.Empty, false, true);
								SetTreeNodeVisualization(treeViewControls.SelectedNode, true);
							}
							else
							{
								// If no help info can be created, helpInfo stays null and the grid
								// rebuild below clears both grids.
								helpInfo = helpDataIssues.CreateNewHelpInfo(topControl, treeViewControls.SelectedNode.Tag as Control);
								if (helpInfo != null)
								{
                                    newHelpLinkRef = helpInfo.AppendNewHelpLinkRef(selectionForm.SelectedHelpLink, string.Empty, false, true);
									SetTreeNodeVisualization(treeViewControls.SelectedNode, true);
								}
							}

							// add help link to extendeddataview
							
							SetExtendedGridHelpLinkRefs(helpInfo, null);

							// den neuen HelpLinkRef selektieren
							if(newHelpLinkRef != null)
							{
								SelectExtendedGridHelpLinkRef(newHelpLinkRef);
							}
						}
					}
				}
				finally
				{
					selectionForm.Dispose();
				}
			}
		}

		private void AddNewHelpLinkRefNewLink()
		{
			// A node must be selected, since SelectedNode is used without a check. A missing help
			// info is created first. Then a new link of the type in comboBoxHelpLinkRefType is
			// registered under the current data handler and attached as a ref. Finally the grid is
			// rebuilt and the new ref selected.
			IHelpInfo helpInfo = GetHelpInfoForControl(treeViewControls.SelectedNode.Tag as Control);
			IHelpLinkRef newHelpLinkRef = null;
			if (helpInfo == null)
			{
				IsDirty = true;
				// create new helpInfo
				helpInfo = helpDataIssues.CreateNewHelpInfo(topControl, treeViewControls.SelectedNode.Tag as Control);
			}

			// init HelpLinkTypes
			HelpLinkTypes helpLinkTypes = HelpLinkTypesConverter.ConvertToEnum(comboBoxHelpLinkRefType.Text);

			// neuen Hilfelink anmelden
			IHelpLink helpLink = helpDataIssues.CreateNewHelpLink(topControl, treeViewControls.SelectedNode.Tag as Control, helpLinkTypes, helpDataIssues.HelpDataHandlerName);

			// und an Hilfe-Info (ggf. noch neu angelegt) dranhaengen
			if (helpLink != null)
			{
				// The form becomes dirty both when a help info is created and when a link is
				// attached.
				IsDirty = true;
				newHelpLinkRef = helpInfo.AppendNewHelpLinkRef(helpLink, string.Empty, false, true);
				SetTreeNodeVisualization(treeViewControls.SelectedNode, true);
			}

			// add help link to extendeddataview
			SetExtendedGridHelpLinkRefs(helpInfo, null);

			// den neuen HelpLinkRef selektieren
			if (newHelpLinkRef != null)
			{
				SelectExtendedGridHelpLinkRef(newHelpLinkRef);
			}
		}

		/// <summary>
		/// Removes the ref in the first selected data row, but only while its help info still
		/// contains it. When the last ref goes, the whole help info for the selected node's control
		/// is deleted and the node reverts to plain styling, which lowers controlHelpCount. The
		/// grid is then rebuilt from the same info object and shows no rows.
		/// </summary>
		private void DeleteHelpLinkRef()
		{
			// check if selected item in gridview
			if (extendedGridHelpLinkRefs.Selection != null && extendedGridHelpLinkRefs.Selection.Rows.Count > 0)
			{
				if (extendedGridHelpLinkRefs.Selection.Rows[0].IsDataRow)
				{
					IHelpInfo helpInfo
						= (IHelpInfo)((DataRowView)(extendedGridHelpLinkRefs.Selection.Rows[0].BindedObject)).Row[Properties.Resources.HelpInfoObject];
					IHelpLinkRef helpLinkRef
						= (IHelpLinkRef)((DataRowView)(extendedGridHelpLinkRefs.Selection.Rows[0].BindedObject)).Row[Properties.Resources.HelpLinkRefObject];
					if (helpInfo != null
						&& helpLinkRef != null
						&& helpInfo.HelpLinkRefs != null
						&& helpInfo.HelpLinkRefs.Contains(helpLinkRef))
					{
						helpInfo.RemoveHelpLinkRef(helpLinkRef);
						IsDirty = true;
						if (helpInfo.HelpLinkRefs.Count == 0)
						{
							// Uses the selected tree node's control, which is the control whose
							// info fills the grid.
							helpDataIssues.DeleteHelpInfo(topControl, treeViewControls.SelectedNode.Tag as Control);
							SetTreeNodeVisualization(treeViewControls.SelectedNode, false);
						}
						SetExtendedGridHelpLinkRefs(helpInfo, null);
					}
				}
			}
		}

		/// <summary>
		/// Recomputes the visibility of each action group from current state: the refs grid's data
		/// source and selection, the state grid's data source, the selected tree node, and the two
		/// property grids.
		/// </summary>
		private void EnableOrDisableLinkLabels()
		{
			// DataSourceGrid1
			if (extendedGridHelpLinkRefs.DataSource == null)
			{
				// Without a data source only the delete action is hidden; the state-ref and order
				// actions keep their current visibility.
				linkLabelDelete.Hide();
				pictureBoxDeleteHelpLink.Hide();
			}
			else
			{
				if (extendedGridHelpLinkRefs.Selection != null && extendedGridHelpLinkRefs.Selection.Rows.Count > 0)
				{
					linkLabelDelete.Show();
					pictureBoxDeleteHelpLink.Show();
					linkLabelNewHelpLinkStateRef.Show();
					pictureBoxNewHelpLinkStateRef.Show();
					linkLabelNewHelpLinkStateRefAndLink.Show();
					pictureBoxNewHelpLinkStateRefAndLink.Show();
					comboBoxHelpStateLinkRefType.Show();
					pictureBoxHelpLinkRefOrderAndConditions.Show();
					linkLabelHelpLinkRefOrderAndConditions.Show();
				}
				else
				{
					linkLabelDelete.Hide();
					pictureBoxDeleteHelpLink.Hide();
					linkLabelNewHelpLinkStateRef.Hide();
					pictureBoxNewHelpLinkStateRef.Hide();
					linkLabelNewHelpLinkStateRefAndLink.Hide();
					pictureBoxNewHelpLinkStateRefAndLink.Hide();
					comboBoxHelpStateLinkRefType.Hide();
					pictureBoxHelpLinkRefOrderAndConditions.Hide();
					linkLabelHelpLinkRefOrderAndConditions.Hide();
				}
			}

			// DataSourceGrid2
			if (extendedGridHelpLinkStateRefs.DataSource == null)
			{
				linkLabelDeleteHelpStateLinkRef.Hide();
				pictureBoxDeleteHelpStateLinkRef.Hide();
			}
			else
			{
				// The state-ref delete action is shown when the state grid has data and the refs
				// grid has a selected row.
				if (extendedGridHelpLinkRefs.Selection != null && extendedGridHelpLinkRefs.Selection.Rows.Count > 0)
				{
					linkLabelDeleteHelpStateLinkRef.Show();
					pictureBoxDeleteHelpStateLinkRef.Show();
				}
				else
				{
					linkLabelDeleteHelpStateLinkRef.Hide();
					pictureBoxDeleteHelpStateLinkRef.Hide();
				}
			}

			// new and new link & new and existing link
			if (treeViewControls.SelectedNode != null && treeViewControls.SelectedNode.Text != Properties.Resources.ControlWithoutName)
			{
				pictureBoxNewHelpLinkRefNew.Show();
				linkLabelNewHelpLinkRefNewLink.Show();
				pictureBoxNewHelpLinkRef.Show();
				linkLabelNewHelpLinkRefExistingLink.Show();
				newHelpLinkRefToolStripMenuItem.Enabled = true;
				linkLabelManageLinks.Show();
				pictureBoxManageHelpLinks.Show();

			}
			else
			{
				pictureBoxNewHelpLinkRefNew.Hide();
				linkLabelNewHelpLinkRefNewLink.Hide();
				pictureBoxNewHelpLinkRef.Hide();
				linkLabelNewHelpLinkRefExistingLink.Hide();
				newHelpLinkRefToolStripMenuItem.Enabled = false;
				linkLabelManageLinks.Hide();
				pictureBoxManageHelpLinks.Hide();
			}

			// browse
			if (Helpers.ShouldDisableBrowseLabel(propertyGridHelpLink))
			{
				pictureBoxBrowse.Show();
				linkLabelBrowse.Show();
			}
			else
			{
				pictureBoxBrowse.Hide();
				linkLabelBrowse.Hide();
			}

			// browse HelpLink State
			if (Helpers.ShouldDisableBrowseLabel(propertyGridHelpLinkStates))
			{
				pictureBoxBrowseHelpLinkState.Show();
				linkLabelBrowseHelpLinkState.Show();
			}
			else
			{
				pictureBoxBrowseHelpLinkState.Hide();
				linkLabelBrowseHelpLinkState.Hide();
			}

			//test helplink
			if (propertyGridHelpLink.SelectedObject == null)
			{
				linkLabelTestHelpLink.Hide();
				pictureBoxTestHelpLink.Hide();
			}
			else
			{
				linkLabelTestHelpLink.Show();
				pictureBoxTestHelpLink.Show();
			}

			//test helpstatelink
			if (propertyGridHelpLinkStates.SelectedObject == null)
			{
				linkLabelTestHelpStateLink.Hide();
				pictureBoxTestHelpStateLink.Hide();
			}
			else
			{
				linkLabelTestHelpStateLink.Show();
				pictureBoxTestHelpStateLink.Show();
			}
		}

		/// <summary>
		/// Opens the dead refs dialog for topControl and the selected node's control, so a node
		/// must be selected. The dialog is preselected with defaultHelpDataHandlerKey when one is
		/// set. After a change, the tree is rebuilt first and then the grid is refilled for the
		/// node that is selected at that point.
		/// </summary>
		private void ShowDeadHelpLinkRefs()
		{
			DeadHelpLinkRefsForm form
				= new DeadHelpLinkRefsForm(helpDataIssues, workItem, topControl, treeViewControls.SelectedNode.Tag as Control);
			try
			{
				if (!string.IsNullOrEmpty(defaultHelpDataHandlerKey))
				{
					form.InitialHelpDataHandlerKey = defaultHelpDataHandlerKey;
				}

				form.ShowDialog();
				if (form.Modified)
				{
					// refresh the runtime designer view
					RefreshControlsTree();
					SetExtendedGridHelpLinkRefs(GetHelpInfoForControl(treeViewControls.SelectedNode.Tag as Control), null);
				}
			}
			finally
			{
				form.Dispose();
			}
		}

		#endregion //#region Helper methods

		#endregion //#region private methods
	}
}
