/*
 * Lists every help link reference from the help manager's data handlers in a grid, lets the user
 * narrow the list to one handler, edit the selected reference in a property grid, and delete
 * references. On load the handler combo is filled first, then the grid is built from it, then the
 * saved layout is restored. The grid is rebuilt from scratch whenever the combo selection changes
 * and after a deletion. Each row carries the live IHelpLinkRef, IHelpLink and IHelpInfo objects in
 * hidden object columns, so selection, editing and deletion act on the manager's own objects.
 * Edits and deletions set Modified for the caller, and the layout is saved when the form closes.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Reflection;
using System.Windows.Forms;

using Torderel.Framework.PresentationModel;
using Torderel.Framework.PresentationModel.Help;
using Torderel.Framework.Windows.Controls;

namespace Torderel.Irw.Windows.Help.RuntimeDesigner
{
	internal partial class HelpLinkRefAssignmentsForm : Form
	{
		/// <summary>
		/// Must be set before the form loads, because loading reads HelpManager from it to fill the
		/// combo and the grid.
		/// </summary>
		private HelpDataIssues helpDataIssues;
		/// <summary>
		/// When null or empty, the "All" entry is selected; otherwise the combo item whose text
		/// equals this key.
		/// </summary>
		private string initialHelpDataHandlerKey;

		/// <summary>
		/// The dependencies are stored before the controls are created; only helpDataIssues is read
		/// by the code in this form.
		/// </summary>
		public HelpLinkRefAssignmentsForm(HelpDataIssues helpDataIssues, UIWorkItem workItem, Control topControl, Control helpControl)
		{
			this.helpDataIssues = helpDataIssues;
			this.WorkItem = workItem;
			this.TopControl = topControl;
			this.HelpControl = helpControl;

			InitializeComponent();

			InitConstructor();
		}

		/// <summary>
		/// With this constructor HelpDataIssues has to be assigned through the property before the
		/// form is shown.
		/// </summary>
		public HelpLinkRefAssignmentsForm()
		{
			InitializeComponent();

			InitConstructor();
		}

		#region InitConstructor

		/// <summary>
		/// Replaces the designer's empty texts with resource strings. The grid's alternate and
		/// selection colors reuse the panel background and the property grid line color from the
		/// designer, and UseDefaultColors is turned off before they are set.
		/// </summary>
		private void InitConstructor()
		{
			this.extendedGridHelpLinkRefs.NoDataPrompt = Properties.Resources.NoHelpLinkRefsAvailable;
			this.extendedGridHelpLinkRefs.UseDefaultColors = false;
			this.extendedGridHelpLinkRefs.RowAlternateBackColor = System.Drawing.Color.FromArgb(216, 231, 190);
			this.extendedGridHelpLinkRefs.SelectionBackColor = System.Drawing.Color.FromArgb(165, 200, 130);

			this.buttonClose.Text = Properties.Resources.CloseButton;
			this.linkLabelDeleteHelpLinkRef.Text = Properties.Resources.DeleteHelpLinkRef;
			this.Text = Properties.Resources.RtdHelpLinkRefAssignments;
			this.label1.Text = Properties.Resources.HelpDataHandler;
			this.labelHelpLinkRefs.Text = Properties.Resources.HelpLinks;
			this.toolStripMenuItemDeleteHelpLink.Text = Properties.Resources.DeleteHelpLinkRef;
			this.copyAllToClipboardToolStripMenuItem.Text = Properties.Resources.CopyAllToClipboard;
			this.copySelectionToClipboardToolStripMenuItem.Text = Properties.Resources.CopySelectionToClipboard;
		}
		#endregion


		#region public functionality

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
		/// Only ever set to true here, by a property edit or a deletion that removed something; the
		/// caller reads it after the dialog closes.
		/// </summary>
		public bool Modified { get; private set; }

		public UIWorkItem WorkItem { get; set; }

		public Control TopControl { get; set; }

		public Control HelpControl { get; set; }

		#endregion


		#region private functionality

		#region event handlers

		/// <summary>
		/// The combo must be filled first because the grid filter reads its Text. Selecting an item
		/// there raises SelectedIndexChanged, which already builds the grid; the explicit call
		/// still covers an initial key that matches no item, where no selection change fires.
		/// Settings are loaded last, once the grid has its data source.
		/// </summary>
		private void HelpLinkRefAssignmentFormLoad(object sender, EventArgs e)
		{
			InitHelpDataHandlerComboBox();
			InitExtendedGridHelpLinkRefs();

			LoadSettings();
		}

		/// <summary>
		/// Runs on every close, whichever way the form was closed, so the layout is always
		/// persisted.
		/// </summary>
		private void HelpLinkRefsAssignmentFormFormClosed(object sender, FormClosedEventArgs e)
		{
			SaveSettings();
		}

		private void ButtonCloseClick(object sender, EventArgs e)
		{
			Close();
		}

		/// <summary>
		/// The property grid shows an object only when exactly one data row is selected; a
		/// multi-selection, a non-data row or an empty selection clears it.
		/// </summary>
		private void ExtendedGridHelpLinkRefsSelectionChanged(object sender, SelectionChangedEventArgs e)
		{
			if (e.Selection != null && e.Selection.Rows.Count == 1 && e.Selection.Rows[0].IsDataRow)
			{
				IHelpLinkRef helpLinkRef = (IHelpLinkRef)((DataRowView)e.Selection.Rows[0].BindedObject).Row[Properties.Resources.HelpLinkRefObject];
				if (helpLinkRef != null)
				{
					Helpers.ModifyHelpLinkOrHelpLinkRefAttributes(helpLinkRef);

					this.propertyGridHelpLinkRef.SelectedObject = helpLinkRef;
				}
			}
			else
			{
				this.propertyGridHelpLinkRef.SelectedObject = null;
			}

			EnableOrDisableLinkLabels();
		}

		/// <summary>
		/// Copies the edited reference's presentation text and key back into the row's display
		/// columns so the grid matches the object. Rows[0] is the row being edited because the
		/// property grid holds an object only while a single row is selected. Modified is set even
		/// when the write-back is skipped.
		/// </summary>
		private void PropertyGridHelpLinkRefPropertyValueChanged(object s, PropertyValueChangedEventArgs e)
		{
			Modified = true;

			if (this.extendedGridHelpLinkRefs.Selection.Rows.Count > 0)
			{
				GridRow gridRow = this.extendedGridHelpLinkRefs.Selection.Rows[0];
				if (gridRow != null)
				{
					DataRowView drv = gridRow.BindedObject as DataRowView;
					if (drv != null)
					{
						IHelpLinkRef helpLinkRef = this.propertyGridHelpLinkRef.SelectedObject as IHelpLinkRef;
						if (helpLinkRef != null)
						{
							drv[Properties.Resources.HelpLinkRefText] = helpLinkRef.PresentationRef;
							drv[Properties.Resources.HelpLinkRefKeyGrid] = helpLinkRef.Key;
							Modified = true;
						}

						this.extendedGridHelpLinkRefs.Refresh();
					}
				}
			}
		}

		private void ComboBoxHelpDataHandlersSelectedIndexChanged(object sender, EventArgs e)
		{
			InitExtendedGridHelpLinkRefs();
		}

		private void ToolStripMenuItemDeleteHelpLinkRefClick(object sender, EventArgs e)
		{
			DeleteSelectedHelpLinkRefs();
		}

		private void LinkLabelDeleteHelpLinkRefLinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
		{
			DeleteSelectedHelpLinkRefs();
		}

		private void PropertyGridHelpLinkRefSelectedGridItemChanged(object sender, SelectedGridItemChangedEventArgs e)
		{
			EnableOrDisableLinkLabels();
		}

		private void CopySelectionToClipboardToolStripMenuItemClick(object sender, EventArgs e)
		{
			this.extendedGridHelpLinkRefs.Copy(ClipboardOperators.CopySelected, true);
		}

		private void CopyAllToClipboardToolStripMenuItemClick(object sender, EventArgs e)
		{
			this.extendedGridHelpLinkRefs.Copy(ClipboardOperators.CopyAll, true);
		}
		#endregion

		/// <summary>
		/// "All" is always item 0; the handler keys follow in the manager's order. Assigning Text
		/// on a drop-down list selects the matching item, so nothing is selected here if no item
		/// equals the initial key.
		/// </summary>
		private void InitHelpDataHandlerComboBox()
		{
			this.comboBoxHelpDataHandlers.Items.Add(Torderel.Irw.Windows.Help.RuntimeDesigner.Properties.Resources.All);

			foreach (IHelpDataHandler helpDataHandler in this.helpDataIssues.HelpManager.HelpDataHandlers)
			{
				this.comboBoxHelpDataHandlers.Items.Add(helpDataHandler.Key);
			}

			if (String.IsNullOrEmpty(this.initialHelpDataHandlerKey))
			{
				this.comboBoxHelpDataHandlers.SelectedIndex = 0;
			}
			else
			{
				foreach (object o in this.comboBoxHelpDataHandlers.Items)
				{
					if (o.ToString() == this.initialHelpDataHandlerKey)
					{
						this.comboBoxHelpDataHandlers.Text = this.initialHelpDataHandlerKey;
					}
				}
			}
		}

		/// <summary>
		/// Builds a new table from the live handlers on every call rather than updating rows in
		/// place. Values in Rows.Add are positional, so their order must match the Columns.Add
		/// order exactly. BeginUpdate and EndUpdate bracket the whole rebuild.
		/// </summary>
		private void InitExtendedGridHelpLinkRefs()
		{
			int helpLinkRefCount = 0;

			this.extendedGridHelpLinkRefs.BeginUpdate();
			this.extendedGridHelpLinkRefs.DataSource = null;

			var dataSet = new DataSet() { Locale = System.Globalization.CultureInfo.InvariantCulture };
			var dataTable = new DataTable() { Locale = System.Globalization.CultureInfo.InvariantCulture };

			dataTable.Columns.Add(Torderel.Irw.Windows.Help.RuntimeDesigner.Properties.Resources.DataHandler);
			dataTable.Columns.Add(Torderel.Irw.Windows.Help.RuntimeDesigner.Properties.Resources.HelpLinkRefKeyGrid);
			dataTable.Columns.Add(Torderel.Irw.Windows.Help.RuntimeDesigner.Properties.Resources.HelpLinkRefText);
			dataTable.Columns.Add(Torderel.Irw.Windows.Help.RuntimeDesigner.Properties.Resources.ControlName);
			dataTable.Columns.Add(Torderel.Irw.Windows.Help.RuntimeDesigner.Properties.Resources.ControlHelpKey);
			dataTable.Columns.Add("Hilfe-Key");
			dataTable.Columns.Add("Hilfe-Datei-Name");
			dataTable.Columns.Add(Torderel.Irw.Windows.Help.RuntimeDesigner.Properties.Resources.HelpLinkType);
			dataTable.Columns.Add(Torderel.Irw.Windows.Help.RuntimeDesigner.Properties.Resources.HelpLinkText);
			dataTable.Columns.Add(Torderel.Irw.Windows.Help.RuntimeDesigner.Properties.Resources.HelpLinkKey);
			// The last three columns are typed object so they hold the live references; they are
			// hidden once the table is bound.
			dataTable.Columns.Add(Torderel.Irw.Windows.Help.RuntimeDesigner.Properties.Resources.HelpLinkRefObject, typeof(object));
			dataTable.Columns.Add(Torderel.Irw.Windows.Help.RuntimeDesigner.Properties.Resources.HelpLinkObject, typeof(object));
			dataTable.Columns.Add(Torderel.Irw.Windows.Help.RuntimeDesigner.Properties.Resources.HelpInfoObject, typeof(object));

			foreach (IHelpDataHandler helpDataHandler in this.helpDataIssues.HelpManager.HelpDataHandlers)
			{
				// A handler is included when the combo shows the "All" text or exactly its key.
				if (this.comboBoxHelpDataHandlers.Text == Torderel.Irw.Windows.Help.RuntimeDesigner.Properties.Resources.All || this.comboBoxHelpDataHandlers.Text == helpDataHandler.Key)
				{
					foreach (KeyValuePair<string, IHelpInfo> kvp in helpDataHandler.HelpInfos)
					{
						IHelpInfo helpInfo = kvp.Value;

						foreach (IHelpLinkRef helpLinkRef in helpInfo.HelpLinkRefs)
						{
							// For a parent key "Forms.Main.buttonOk" the control-name column gets
							// "buttonOk" and the control-help-key column below gets the full key;
							// without a parent both stay empty.
							string stringAfterLastDotString = helpLinkRef.Parent != null ? GetStringAfterLastDot(helpLinkRef.Parent.Key) : string.Empty;

							string helpLinkParentTypeString = string.Empty;
							if (helpLinkRef.Parent != null)
							{
								helpLinkParentTypeString = helpLinkRef.Parent.Key;
							}

							string helpLinkPresentationRef = string.Empty;
							string helpLinkHelpKeyString = string.Empty;
							string helpLinkKeyString = string.Empty;
							string helpLinkTypeString = string.Empty;
							string helpLinkHelpFileString = string.Empty;

							if (helpLinkRef.HelpLink != null)
							{
								// HelpKey and HelpFile are read by name from whatever concrete
								// type the link has, giving an empty string when that type has no
								// such property.
								helpLinkHelpKeyString = GetPropertyViaReflection(helpLinkRef.HelpLink, "HelpKey");
								helpLinkKeyString = helpLinkRef.HelpLink.Key;
								helpLinkHelpFileString = GetPropertyViaReflection(helpLinkRef.HelpLink, "HelpFile");
								helpLinkTypeString = GetStringAfterLastDot(helpLinkRef.HelpLink.HelpLinkType.ToString());
								helpLinkPresentationRef = helpLinkRef.HelpLink.PresentationRef;
							}

							dataTable.Rows.Add(
								helpDataHandler.Key,
								helpLinkRef.Key,
								helpLinkRef.PresentationRef,
								stringAfterLastDotString,
								helpLinkParentTypeString,
								helpLinkHelpKeyString,
								helpLinkHelpFileString,
								helpLinkTypeString,
								helpLinkPresentationRef,
								helpLinkKeyString,
								helpLinkRef, helpLinkRef.HelpLink,
								helpInfo
							);
							// Counts rows added to the table, independent of any filter the user
							// later applies in the grid.
							helpLinkRefCount++;
						}
					}
				}
			}

			dataSet.Tables.Add(dataTable);
			this.extendedGridHelpLinkRefs.DataSource = dataSet;

			string[] columnNames = { Torderel.Irw.Windows.Help.RuntimeDesigner.Properties.Resources.DataHandler, Torderel.Irw.Windows.Help.RuntimeDesigner.Properties.Resources.HelpLinkRefKeyGrid };
			// Default sort is by data handler, then by reference key.
			this.extendedGridHelpLinkRefs.AddSortedColumns(0, columnNames);

			this.extendedGridHelpLinkRefs.GetColumn(0, Torderel.Irw.Windows.Help.RuntimeDesigner.Properties.Resources.HelpLinkRefObject).Visible = false;
			this.extendedGridHelpLinkRefs.GetColumn(0, Torderel.Irw.Windows.Help.RuntimeDesigner.Properties.Resources.HelpLinkObject).Visible = false;
			this.extendedGridHelpLinkRefs.GetColumn(0, Torderel.Irw.Windows.Help.RuntimeDesigner.Properties.Resources.HelpInfoObject).Visible = false;

			// After each rebuild the first row is selected, activated and scrolled into view, so a
			// deletion or filter change leaves a row selected whenever any exist.
			IList<GridRow> rows = this.extendedGridHelpLinkRefs.GetRows();

			if (rows.Count > 0)
			{
				rows[0].Selected = true;
				rows[0].Activate();
				this.extendedGridHelpLinkRefs.ScrollGridRowIntoView(rows[0]);
			}

			// With 3 references the label reads "3" followed by the resource suffix; the number is
			// formatted with the invariant culture.
			this.labelHelpLinkRefs.Text = helpLinkRefCount.ToString(System.Globalization.CultureInfo.InvariantCulture) + Torderel.Irw.Windows.Help.RuntimeDesigner.Properties.Resources.HelpLinkRefsFound;

			this.extendedGridHelpLinkRefs.EndUpdate();
		}

		/// <summary>
		/// Looks up public and non-public instance properties; a missing property or a null value
		/// both give an empty string. obj must not be null, since GetType is called on it.
		/// </summary>
		private static string GetPropertyViaReflection(object obj, string propertyName)
		{
			PropertyInfo propertyInfo = obj.GetType().GetProperty(propertyName, BindingFlags.NonPublic | BindingFlags.Public | BindingFlags.Instance);
			if (propertyInfo != null)
			{
				object value = propertyInfo.GetValue(obj, null);
				return value != null ? value.ToString() : string.Empty;
			}
			return string.Empty;
		}

		/// <summary>
		/// "a.b.c" gives LastIndexOf 3 and Substring(4, 1) "c"; with no dot the index is -1 and the
		/// whole string is returned; "abc." gives an empty string.
		/// </summary>
		private static string GetStringAfterLastDot(string helpKey)
		{
			if (!string.IsNullOrEmpty(helpKey))
			{
				int position = helpKey.LastIndexOf('.');
				return helpKey.Substring(position + 1, helpKey.Length - position - 1);
			}
			return string.Empty;
		}

		/// <summary>
		/// The first pass only decides whether to ask: if any selected reference has a help link,
		/// one Yes/No/Cancel question covers all of them. Yes also removes referenced links, No
		/// removes only the references, Cancel returns before anything changes.
		/// </summary>
		private void DeleteSelectedHelpLinkRefs()
		{
			bool deleteReferencedHelpLinks = false;

			bool referencedHelpLinkExists = false;
			foreach (GridRow gridRow in this.extendedGridHelpLinkRefs.Selection.Rows)
			{
				if (gridRow.IsDataRow)
				{
					IHelpLinkRef helpLinkRef = (IHelpLinkRef)((DataRowView)gridRow.BindedObject).Row[Properties.Resources.HelpLinkRefObject];
					if (helpLinkRef.HelpLink != null)
					{
						referencedHelpLinkExists = true;
						break;
					}
				}
			}

			if (referencedHelpLinkExists)
			{
				DialogResult dialogResult = MessageBox.Show(this, Torderel.Irw.Windows.Help.RuntimeDesigner.Properties.Resources.DeletingHelpLinkRef, Torderel.Irw.Windows.Help.RuntimeDesigner.Properties.Resources.DeleteReferencedHelpLinkCaption, MessageBoxButtons.YesNoCancel, MessageBoxIcon.Question);
				if (dialogResult == DialogResult.Yes)
				{
					deleteReferencedHelpLinks = true;
				}
				else if (dialogResult == DialogResult.Cancel)
				{
					return;
				}
			}
			// The rebuild waits until after the loop because the selection rows being walked
			// belong to the current data source.
			bool modified = false;
			foreach (GridRow gridRow in this.extendedGridHelpLinkRefs.Selection.Rows)
			{
				if (gridRow.IsDataRow)
				{
					IHelpInfo helpInfo = (IHelpInfo)((DataRowView)gridRow.BindedObject).Row[Properties.Resources.HelpInfoObject];
					IHelpLinkRef helpLinkRef = (IHelpLinkRef)((DataRowView)gridRow.BindedObject).Row[Properties.Resources.HelpLinkRefObject];

					if (helpInfo != null)
					{
						helpInfo.RemoveHelpLinkRef(helpLinkRef);
						modified = true;

						// Once a help info has no references left, it is removed from the handler
						// named in the row's data-handler column, which holds the key it was
						// listed under. A referenced link is removed only in that case, that is,
						// when the reference was the last one of its help info.
						if (helpInfo.HelpLinkRefs.Count == 0)
						{
							string dataHandlerKey = ((DataRowView)gridRow.BindedObject).Row[Properties.Resources.DataHandler] as string;
							if (!String.IsNullOrEmpty(dataHandlerKey))
							{
								IHelpDataHandler helpDataHandler = this.helpDataIssues.HelpManager.GetHelpDataHandler(dataHandlerKey);
								if (helpDataHandler != null)
								{
									helpDataHandler.RemoveHelpInfo(helpInfo);

									if (deleteReferencedHelpLinks)
									{
										helpDataHandler.RemoveHelpLink(helpLinkRef.HelpLink);
									}
								}
							}
						}
					}
				}
			}

			if (modified)
			{
				this.Modified = true;

				InitExtendedGridHelpLinkRefs();
			}
		}

		/// <summary>
		/// The delete link and its icon are shown only while the grid has a data source and at
		/// least one selected row.
		/// </summary>
		private void EnableOrDisableLinkLabels()
		{
			if (this.extendedGridHelpLinkRefs.DataSource == null || this.extendedGridHelpLinkRefs.Selection.Rows.Count == 0)
			{
				this.linkLabelDeleteHelpLinkRef.Hide();
				this.pictureBoxDeleteHelpLinkRef.Hide();
			}
			else
			{
				this.linkLabelDeleteHelpLinkRef.Show();
				this.pictureBoxDeleteHelpLinkRef.Show();
			}
		}
		#endregion


		#region settings

		/// <summary>
		/// Location, window state and manual positioning are applied only when Revision is nonzero;
		/// otherwise the designer's CenterParent placement stays. Size, grid layout, splitter
		/// distance and label width are applied in every case.
		/// </summary>
		private void LoadSettings()
		{
			HelpLinkRefAssignmentFormSettings settings = new HelpLinkRefAssignmentFormSettings();
			settings.Load();

			if (settings.Revision != 0)
			{
				this.Location = settings.Location;
				this.StartPosition = FormStartPosition.Manual;
				this.WindowState = settings.WindowState;
			}

			this.Size = settings.Size;

			if (settings.GridHelpLink != null)
			{
				this.extendedGridHelpLinkRefs.LoadSettings(this.extendedGridHelpLinkRefs, settings.GridHelpLink);
			}

			this.splitContainerHoriz.SplitterDistance = settings.SplitHorizDistance;

			Helpers.SetPropertyGridLabelWidth(this.propertyGridHelpLinkRef, settings.PropGridHelpLinkWidth);
		}

		/// <summary>
		/// Captures the current bounds, window state, grid layout, splitter distance and property
		/// grid label width, which LoadSettings restores on the next open.
		/// </summary>
		private void SaveSettings()
		{
			HelpLinkRefAssignmentFormSettings settings = new HelpLinkRefAssignmentFormSettings()
			{
				Location = this.Location,
				Size = this.Size,
				WindowState = this.WindowState,
				GridHelpLink = this.extendedGridHelpLinkRefs.SaveSettings(this.extendedGridHelpLinkRefs) as Torderel.Framework.Windows.Controls.GridSettings,
				SplitHorizDistance = this.splitContainerHoriz.SplitterDistance,
				PropGridHelpLinkWidth = Helpers.GetPropertyGridLabelWidth(this.propertyGridHelpLinkRef)
			};

			settings.Save();
		}
		#endregion

	}
}
