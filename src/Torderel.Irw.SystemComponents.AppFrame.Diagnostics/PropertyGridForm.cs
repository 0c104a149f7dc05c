/*
 * Shows any object in a diagnostics dialog. The object may also be listed entry by entry when it
 * is a NameObjectCollectionBase, an IDictionaryEnumerator or any other IEnumerable. When the form
 * loads, InitForm either places the object straight into the property grid or fills the left-hand
 * grid with one row per entry, and each row keeps the entry itself in a hidden Value column.
 * Selecting a row puts that entry into the property grid, and double-clicking a row or viewing a
 * property opens a nested modal PropertyGridForm that shares the same work item.
 * MakeAllPropertiesBrowsable rewrites property descriptors by reflection so hidden properties can
 * be listed. ObjectName must be set before the form is shown, because it is only read on load.
 */
using System;
using System.Collections;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Data;
using System.Reflection;
using System.Windows.Forms;
using System.Drawing;
using Torderel.Framework.WorkItemModel;

namespace Torderel.Irw.SystemComponents.AppFrame.Diagnostics
{
	internal class PropertyGridForm : Form
	{
		/// <summary>
		/// Handed unchanged to every nested dialog, so one work item ties the whole chain of
		/// dialogs together.
		/// </summary>
		private readonly WorkItem parentWorkItem;
		/// <summary>
		/// Fixed at construction; InitForm reads it once when the form loads.
		/// </summary>
		private readonly object propertyGridObject;
		/// <summary>
		/// Read only in the Load handler for the title, and copied to child dialogs when they open;
		/// setting it after the form has loaded does not change the title.
		/// </summary>
		private string objectName;
		private System.ComponentModel.IContainer components;
		private SplitContainer splitContainer1;
		private Button buttonClose;
		private Button buttonMakeAllPropertiesBrowsable;
		private Button buttonViewSelectedGridItem;
		private Button buttonInterfaces;
		private Button buttonAttributes;
		private SplitContainer splitContainer2;
		private PropertyGrid propertyGrid1;
		private Torderel.Framework.Windows.Controls.ExtendedGrid extendedGrid;
		private ContextMenuStrip contextMenuStripPropertyGrid;
		private ToolStripMenuItem viewPropertyToolStripMenuItem;
		/// <summary>
		/// InitializeComponent must run before the color lines, because extendedGrid only exists
		/// after it; turning UseDefaultColors off lets these colors replace the designer's ones.
		/// </summary>
		public PropertyGridForm(WorkItem parentWorkItem, object propertyGridObject)
		{
			this.parentWorkItem = parentWorkItem;
			this.propertyGridObject = propertyGridObject;
			InitializeComponent();
			// set grid colors
			extendedGrid.UseDefaultColors = false;
			extendedGrid.RowAlternateBackColor = Color.FromArgb(216, 231, 190);
			extendedGrid.SelectionBackColor = Color.FromArgb(165, 200, 130);
			// The dialog closes when its owning work item terminates, so it does not outlive that
			// work unit.
			this.parentWorkItem.Terminated += new EventHandler(OnParentWorkItemTerminated);
		}

		/// <summary>
		/// The change is made on the descriptor objects returned for obj. Passing true ignores any
		/// custom type descriptor, so the descriptors describe the object's own type. Only
		/// properties marked Browsable(false) or carrying no BrowsableAttribute are altered;
		/// Browsable(true) ones are left alone.
		/// </summary>
		public static void MakeAllPropertiesBrowsable(object obj)
		{
			// display all the properties
			PropertyDescriptorCollection descriptors = TypeDescriptor.GetProperties(obj, true);
			foreach (PropertyDescriptor descriptor in descriptors)
			{
				// Records whether the descriptor carries any BrowsableAttribute. Properties
				// without one get it appended below instead of replaced.
				bool gotBrowsableAttribute = false;
				foreach (Attribute attribute in descriptor.Attributes)
				{
					if (attribute is BrowsableAttribute)
					{
						gotBrowsableAttribute = true;
						BrowsableAttribute browsableAttribute = attribute as BrowsableAttribute;
						if (!browsableAttribute.Browsable)
						{
							// The descriptor's attributes are swapped through its non-public
							// AttributeArray property via reflection. If that property is missing
							// or read-only, the descriptor is left as it is and the property stays
							// hidden.
							Type type = descriptor.GetType();
							// Despite its name, field holds a PropertyInfo for the descriptor's
							// attribute array, not a field.
							PropertyInfo field =
								type.GetProperty("AttributeArray", BindingFlags.NonPublic | BindingFlags.Instance);
							if (field != null && field.CanWrite)
							{
								// copy existing attributes
								Attribute[] Attributes = new Attribute[descriptor.Attributes.Count];
								// A copy is needed because an AttributeCollection has no way to
								// replace one of its entries.
								descriptor.Attributes.CopyTo(Attributes, 0);
								// set browsable attributes to true
								for (int i = 0; i < descriptor.Attributes.Count; i++)
								{
									if (Attributes[i] is BrowsableAttribute)
									{
										Attributes[i] = new BrowsableAttribute(true);
									}
								}
								// set new attributes
								field.SetValue(descriptor, Attributes, null);
							}
						}
					}
				}
				// some properties don't have a browsable attribute 
				if (!gotBrowsableAttribute)
				{
					Type type = descriptor.GetType();
					PropertyInfo field =
						type.GetProperty("AttributeArray", BindingFlags.NonPublic | BindingFlags.Instance);
					// Example: attributes [Category("Misc")] become [Category("Misc"),
					// Browsable(true)], one entry longer than before.
					if (field != null && field.CanWrite)
					{
						// add browsable attribute at the end of existing attributes
						AttributeCollection attcol =
							AttributeCollection.FromExisting(descriptor.Attributes, new BrowsableAttribute(true));
						// copy
						Attribute[] Attributes = new Attribute[attcol.Count];
						attcol.CopyTo(Attributes, 0);
						// set new attributes
						field.SetValue(descriptor, Attributes, null);
					}
				}
			}
		}
		public string ObjectName
		{
			set { objectName = value; }
			get { return objectName; }
		}

		void OnParentWorkItemTerminated(object sender, EventArgs e)
		{
			Close();
		}

		void ButtonCloseClick(object sender, EventArgs e)
		{
			Close();
		}

		/// <summary>
		/// InitForm runs here rather than in the constructor, so ObjectName, set between
		/// construction and ShowDialog, is already known.
		/// </summary>
		void PropertyGridFormLoad(object sender, EventArgs e)
		{
			// Without an object name, the title stays "Diagnostics - Properties".
			if (!String.IsNullOrEmpty(objectName))
			{
				this.Text += " - " + objectName;
			}
			InitForm();
		}

		/// <summary>
		/// Only the object currently in the property grid is changed; for a collection that is the
		/// selected entry, not the collection.
		/// </summary>
		void ButtonMakeAllPropertiesBrowsableClick(object sender, EventArgs e)
		{
			if (propertyGrid1.SelectedObject != null)
			{
				// Clearing SelectedObject first makes the grid drop its cached descriptors.
				// Reassigning the same object then rebuilds the grid with the changed attributes.
				object tmp = propertyGrid1.SelectedObject;
				propertyGrid1.SelectedObject = null;
				PropertyGridForm.MakeAllPropertiesBrowsable(tmp);
				propertyGrid1.SelectedObject = tmp;
			}
		}

		void ButtonInterfacesClick(object sender, EventArgs e)
		{
			// The interfaces and attributes dialogs inspect the form's original object, not the
			// entry currently selected in the grid.
			using (InterfacesForm form = new InterfacesForm(parentWorkItem, propertyGridObject))
			{
				form.ObjectName = objectName;
				form.ShowDialog(this);
			}
		}

		void ButtonAttributesClick(object sender, EventArgs e)
		{
			using (AttributesForm form = new AttributesForm(parentWorkItem, propertyGridObject))
			{
				form.ObjectName = objectName;
				form.ShowDialog(this);
			}
		}

		/// <summary>
		/// Nothing happens when the property grid is empty. A selected item whose Value is null
		/// matches none of InitForm's type tests, so the nested form just shows an empty property
		/// grid.
		/// </summary>
		private void ButtonViewSelectedGridItemClick(object sender, EventArgs e)
		{
			if (propertyGrid1.SelectedObject != null)
			{
				if (propertyGrid1.SelectedGridItem != null)
				{
					// Nested dialogs get the same work item, so they also close when it
					// terminates. They are modal and are disposed when they close.
					using (PropertyGridForm form = new PropertyGridForm(parentWorkItem, propertyGrid1.SelectedGridItem.Value))
					{
						// The grid item's label becomes the nested form's title suffix, for
						// example "Diagnostics - Properties - Count".
						form.ObjectName = propertyGrid1.SelectedGridItem.Label;
						form.ShowDialog(this);
					}
				}
				else
				{
					MessageBox.Show(this, "No grid item is selected", "Show selected grid item", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
				}
			}
		}

		private void ViewPropertyToolStripMenuItemClick(object sender, EventArgs e)
		{
			// The context menu item does the same thing as the View Property button.
			ButtonViewSelectedGridItemClick(sender, e);
		}

		/// <summary>
		/// Rows that are not data rows, such as group rows, leave the property grid as it was.
		/// </summary>
		private void ExtendedGridSelectionChanged(object sender, Torderel.Framework.Windows.Controls.SelectionChangedEventArgs e)
		{
			if (e.Selection != null &&
					e.Selection.Rows.Count > 0 &&
					e.Selection.Rows[0].IsDataRow) //assume, that we have only one selected datarow
			{
				// The grid is cleared before the new row value is assigned, so it never shows the
				// previous row's properties.
				propertyGrid1.SelectedObject = null;
				// The hidden Value column holds the entry object itself, not a string. The
				// property grid can therefore show its properties.
				object content = ((DataRowView)e.Selection.Rows[0].BindedObject).Row["Value"];
				propertyGrid1.SelectedObject = content;
			}
		}

		/// <summary>
		/// The property grid is cleared before the nested dialog opens and stays empty after it
		/// closes, until another row is selected.
		/// </summary>
		private void ExtendedGridDoubleClickSelectedRow(object sender, Torderel.Framework.Windows.Controls.DoubleClickEventArgs e)
		{
			if (e.CurrentRow != null &&
					e.CurrentRow.IsDataRow)
			{
				propertyGrid1.SelectedObject = null;
				object content = ((DataRowView)e.CurrentRow.BindedObject).Row["Value"];
				using (PropertyGridForm form = new PropertyGridForm(parentWorkItem, content))
				{
					// The entry's label is the parent's name with " (Entry)" added, for example
					// "Items" becomes "Items (Entry)".
					form.ObjectName = objectName + " (Entry)";
					form.ShowDialog(this);
				}
			}
		}

		/// <summary>
		/// Runs once per form, so entries added to or removed from the collection later are not
		/// shown.
		/// </summary>
		private void InitForm()
		{
			// The entry list stays collapsed unless the object is a collection. A plain object
			// shows only the property grid.
			splitContainer2.Panel1Collapsed = true;

			IEnumerable collection = propertyGridObject as IEnumerable;
			IDictionaryEnumerator dictionaryEnumerator = propertyGridObject as IDictionaryEnumerator;
			System.Collections.Specialized.NameObjectCollectionBase nameObjectCollection = propertyGridObject as NameObjectCollectionBase;
			// NameObjectCollectionBase is tested first because it is also IEnumerable. Taking the
			// IEnumerable branch would list only its keys, not its values.
			if (nameObjectCollection != null)
			{
				splitContainer2.Panel1Collapsed = false;
				System.Data.DataSet ds = new System.Data.DataSet();
				System.Data.DataTable dt = new DataTable();
				dt.Columns.Add("Key", typeof(string));
				dt.Columns.Add("Value", typeof(object));
				dt.Columns.Add("Type", typeof(string));
				// This enumerator yields the collection's keys, not its values; the values are
				// fetched one by one below.
				System.Collections.IEnumerator keyEnumerator = nameObjectCollection.GetEnumerator();
				// BaseGet is protected, so it is looked up by reflection. The string overload is
				// chosen to read each value by the key the enumerator yields.
				MethodInfo mi = nameObjectCollection.GetType().GetMethod("BaseGet",
					BindingFlags.Instance | BindingFlags.NonPublic, null,
					new Type[] { typeof(string) }, null);
				while (keyEnumerator.MoveNext())
				{
					// A null key stays null through the string cast. With duplicate keys, each row
					// receives the first value stored under that key, so the same value can appear
					// more than once.
					object o = mi.Invoke(nameObjectCollection, new object[] { keyEnumerator.Current as string });
					if (o != null)
					{
						dt.Rows.Add(keyEnumerator.Current, o, o.GetType().ToString());
					}
					else
					{
						// A null value is stored as an empty string, and the Type column shows the
						// key's type, because a null value has no type to report.
						dt.Rows.Add(keyEnumerator.Current, String.Empty, keyEnumerator.Current != null ? keyEnumerator.Current.GetType().ToString() : String.Empty);
					}
				}
				ds.Tables.Add(dt);
				extendedGrid.DataSource = ds;
				extendedGrid.GetColumn(0, "Key").Width = 200;
				// Value is kept as a hidden column. Selection and double-click still read it from
				// the bound row.
				extendedGrid.GetColumn(0, "Value").Visible = false;
				extendedGrid.GetColumn(0, "Value").Width = 100;
				extendedGrid.AddSortedColumns(0, new string[] { "Key" });
			}
			else if (dictionaryEnumerator != null)
			{
				splitContainer2.Panel1Collapsed = false;
				System.Data.DataSet ds = new System.Data.DataSet();
				System.Data.DataTable dt = new DataTable();
				dt.Columns.Add("Key", typeof(string));
				dt.Columns.Add("Value", typeof(object));
				dt.Columns.Add("Type", typeof(string));
				// The enumerator is read forward from its current position without a Reset, so
				// entries the caller has already moved past are not listed.
				while (dictionaryEnumerator.MoveNext())
				{
					// Each key is turned into text for the string Key column, for example the key
					// 42 becomes "42".
					dt.Rows.Add(dictionaryEnumerator.Key.ToString(), dictionaryEnumerator.Value, dictionaryEnumerator.Value != null ? dictionaryEnumerator.Value.GetType().ToString() : String.Empty);
				}
				ds.Tables.Add(dt);
				extendedGrid.DataSource = ds;
				extendedGrid.GetColumn(0, "Key").Width = 200;
				extendedGrid.GetColumn(0, "Value").Visible = false;
				extendedGrid.GetColumn(0, "Value").Width = 100;
				extendedGrid.AddSortedColumns(0, new string[] { "Key" });
			}
			else if (collection != null)
			{
				// Any other IEnumerable lands here, including a Hashtable, which is not an
				// IDictionaryEnumerator itself; its rows then hold DictionaryEntry values. This
				// table has no Key column, so the visible Value column is also the sort column.
				System.Collections.IEnumerator collectionEnumerator = collection.GetEnumerator();
				splitContainer2.Panel1Collapsed = false;
				System.Data.DataSet ds = new System.Data.DataSet();
				System.Data.DataTable dt = new DataTable();
				dt.Columns.Add("Value", typeof(object));
				dt.Columns.Add("Type", typeof(string));
				while (collectionEnumerator.MoveNext())
				{
					// A null entry still gets a row, with an empty Type column.
					dt.Rows.Add(collectionEnumerator.Current, collectionEnumerator.Current != null ? collectionEnumerator.Current.GetType().ToString() : String.Empty);
				}
				ds.Tables.Add(dt);
				extendedGrid.DataSource = ds;
				extendedGrid.GetColumn(0, "Value").Width = 200;
				extendedGrid.GetColumn(0, "Value").Width = 200;
				extendedGrid.AddSortedColumns(0, new string[] { "Value" });
			}
			else
			{
				// Only non-collections go straight into the property grid. For collections, the
				// grid is filled when an entry is selected.
				propertyGrid1.SelectedObject = propertyGridObject;
			}
		}

		#region Windows Form Designer generated code
		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			// components owns the context menu strip, which was created with it in
			// InitializeComponent, so disposing it frees the menu as well.
			if (disposing)
			{
				if (components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose(disposing);
		}

		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(PropertyGridForm));
			this.splitContainer1 = new System.Windows.Forms.SplitContainer();
			this.splitContainer2 = new System.Windows.Forms.SplitContainer();
			this.extendedGrid = new Torderel.Framework.Windows.Controls.ExtendedGrid();
			this.propertyGrid1 = new System.Windows.Forms.PropertyGrid();
			this.contextMenuStripPropertyGrid = new System.Windows.Forms.ContextMenuStrip(this.components);
			this.viewPropertyToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.buttonInterfaces = new System.Windows.Forms.Button();
			this.buttonAttributes = new System.Windows.Forms.Button();
			this.buttonViewSelectedGridItem = new System.Windows.Forms.Button();
			this.buttonMakeAllPropertiesBrowsable = new System.Windows.Forms.Button();
			this.buttonClose = new System.Windows.Forms.Button();
			this.splitContainer1.Panel1.SuspendLayout();
			this.splitContainer1.Panel2.SuspendLayout();
			this.splitContainer1.SuspendLayout();
			this.splitContainer2.Panel1.SuspendLayout();
			this.splitContainer2.Panel2.SuspendLayout();
			this.splitContainer2.SuspendLayout();
			this.contextMenuStripPropertyGrid.SuspendLayout();
			this.SuspendLayout();
			// 
			// splitContainer1
			// 
			this.splitContainer1.Dock = System.Windows.Forms.DockStyle.Fill;
			this.splitContainer1.FixedPanel = System.Windows.Forms.FixedPanel.Panel2;
			this.splitContainer1.Location = new System.Drawing.Point(0, 0);
			this.splitContainer1.Name = "splitContainer1";
			this.splitContainer1.Orientation = System.Windows.Forms.Orientation.Horizontal;
			// 
			// splitContainer1.Panel1
			// 
			this.splitContainer1.Panel1.Controls.Add(this.splitContainer2);
			// 
			// splitContainer1.Panel2
			// 
			this.splitContainer1.Panel2.Controls.Add(this.buttonInterfaces);
			this.splitContainer1.Panel2.Controls.Add(this.buttonAttributes);
			this.splitContainer1.Panel2.Controls.Add(this.buttonViewSelectedGridItem);
			this.splitContainer1.Panel2.Controls.Add(this.buttonMakeAllPropertiesBrowsable);
			this.splitContainer1.Panel2.Controls.Add(this.buttonClose);
			this.splitContainer1.Size = new System.Drawing.Size(711, 535);
			this.splitContainer1.SplitterDistance = 494;
			this.splitContainer1.TabIndex = 0;
			// 
			// splitContainer2
			// 
			this.splitContainer2.Dock = System.Windows.Forms.DockStyle.Fill;
			this.splitContainer2.Location = new System.Drawing.Point(0, 0);
			this.splitContainer2.Name = "splitContainer2";
			// 
			// splitContainer2.Panel1
			// 
			this.splitContainer2.Panel1.Controls.Add(this.extendedGrid);
			// 
			// splitContainer2.Panel2
			// 
			this.splitContainer2.Panel2.Controls.Add(this.propertyGrid1);
			this.splitContainer2.Size = new System.Drawing.Size(711, 494);
			this.splitContainer2.SplitterDistance = 369;
			this.splitContainer2.TabIndex = 0;
			// 
			// extendedGrid
			// 
			this.extendedGrid.BodyContextMenuKey = null;
			this.extendedGrid.BorderColor = System.Drawing.SystemColors.GradientInactiveCaption;
			this.extendedGrid.Dock = System.Windows.Forms.DockStyle.Fill;
			this.extendedGrid.FilterVisible = true;
			this.extendedGrid.DataSourceChangedOption = Torderel.Framework.Windows.Controls.DataSourceChangedOptions.AddExistingColumns;
			this.extendedGrid.GridLinesColor = System.Drawing.SystemColors.ControlLight;
			this.extendedGrid.GroupByRowContextMenuKey = null;
			this.extendedGrid.HeaderContextMenuKey = null;
			this.extendedGrid.HeadersBackColor = System.Drawing.SystemColors.Window;
			this.extendedGrid.HeadersForeColor = System.Drawing.SystemColors.ControlText;
			this.extendedGrid.HeadersStyle = Torderel.Framework.Windows.Controls.GridHeadersStyle.EnhancedView;
			this.extendedGrid.Key = null;
			this.extendedGrid.Location = new System.Drawing.Point(0, 0);
			this.extendedGrid.MenuStyle = Torderel.Framework.Windows.Controls.MenuStyle.None;
			this.extendedGrid.MouseHoverEffectRows = true;
			this.extendedGrid.Name = "extendedGrid";
			this.extendedGrid.NoDataPrompt = "null";
			this.extendedGrid.OwnerWorkItem = null;
			this.extendedGrid.PrintTorderelIcon = false;
			this.extendedGrid.PrintFooter = false;
			this.extendedGrid.PrintHeader = false;
			this.extendedGrid.PrintOrientationLandscape = false;
			this.extendedGrid.RowAlternateBackColor = System.Drawing.SystemColors.InactiveCaptionText;
			this.extendedGrid.RowBackColor = System.Drawing.SystemColors.Window;
			this.extendedGrid.SelectedValue = null;
			this.extendedGrid.SelectionBackColor = System.Drawing.Color.FromArgb(252, 236, 188);
			this.extendedGrid.SelectionForeColor = System.Drawing.SystemColors.ControlText;
			this.extendedGrid.SingleBand = true;
			this.extendedGrid.Size = new System.Drawing.Size(369, 494);
			this.extendedGrid.TabIndex = 3;
			this.extendedGrid.UseDefaultColors = true;
			this.extendedGrid.ValueMember = null;
			this.extendedGrid.SelectionChanged += new EventHandler<Torderel.Framework.Windows.Controls.SelectionChangedEventArgs>(this.ExtendedGridSelectionChanged);
			this.extendedGrid.DoubleClickSelectedRow += new EventHandler<Torderel.Framework.Windows.Controls.DoubleClickEventArgs>(this.ExtendedGridDoubleClickSelectedRow);
			// 
			// propertyGrid1
			// 
			this.propertyGrid1.ContextMenuStrip = this.contextMenuStripPropertyGrid;
			this.propertyGrid1.Dock = System.Windows.Forms.DockStyle.Fill;
			this.propertyGrid1.HelpVisible = false;
			this.propertyGrid1.LineColor = System.Drawing.Color.FromArgb(165, 200, 130);
			this.propertyGrid1.Location = new System.Drawing.Point(0, 0);
			this.propertyGrid1.Name = "propertyGrid1";
			this.propertyGrid1.PropertySort = System.Windows.Forms.PropertySort.Alphabetical;
			this.propertyGrid1.Size = new System.Drawing.Size(338, 494);
			this.propertyGrid1.TabIndex = 1;
			this.propertyGrid1.ToolbarVisible = false;
			// 
			// contextMenuStripPropertyGrid
			// 
			this.contextMenuStripPropertyGrid.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.viewPropertyToolStripMenuItem});
			this.contextMenuStripPropertyGrid.Name = "contextMenuStripPropertyGrid";
			this.contextMenuStripPropertyGrid.Size = new System.Drawing.Size(143, 26);
			// 
			// viewPropertyToolStripMenuItem
			// 
			this.viewPropertyToolStripMenuItem.Image = ((System.Drawing.Image)(resources.GetObject("viewPropertyToolStripMenuItem.Image")));
			this.viewPropertyToolStripMenuItem.Name = "viewPropertyToolStripMenuItem";
			this.viewPropertyToolStripMenuItem.Size = new System.Drawing.Size(142, 22);
			this.viewPropertyToolStripMenuItem.Text = "View Property";
			this.viewPropertyToolStripMenuItem.Click += new System.EventHandler(this.ViewPropertyToolStripMenuItemClick);
			// 
			// buttonInterfaces
			// 
			this.buttonInterfaces.BackColor = System.Drawing.SystemColors.Control;
			this.buttonInterfaces.Location = new System.Drawing.Point(343, 7);
			this.buttonInterfaces.Name = "buttonInterfaces";
			this.buttonInterfaces.Size = new System.Drawing.Size(73, 23);
			this.buttonInterfaces.TabIndex = 9;
			this.buttonInterfaces.Text = "Interfaces";
			this.buttonInterfaces.UseVisualStyleBackColor = false;
			this.buttonInterfaces.Click += new System.EventHandler(this.ButtonInterfacesClick);
			// 
			// buttonAttributes
			// 
			this.buttonAttributes.BackColor = System.Drawing.SystemColors.Control;
			this.buttonAttributes.Location = new System.Drawing.Point(264, 7);
			this.buttonAttributes.Name = "buttonAttributes";
			this.buttonAttributes.Size = new System.Drawing.Size(73, 23);
			this.buttonAttributes.TabIndex = 8;
			this.buttonAttributes.Text = "Attributes";
			this.buttonAttributes.UseVisualStyleBackColor = false;
			this.buttonAttributes.Click += new System.EventHandler(this.ButtonAttributesClick);
			// 
			// buttonViewSelectedGridItem
			// 
			this.buttonViewSelectedGridItem.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this.buttonViewSelectedGridItem.BackColor = System.Drawing.SystemColors.Control;
			this.buttonViewSelectedGridItem.Location = new System.Drawing.Point(602, 7);
			this.buttonViewSelectedGridItem.Name = "buttonViewSelectedGridItem";
			this.buttonViewSelectedGridItem.Size = new System.Drawing.Size(97, 23);
			this.buttonViewSelectedGridItem.TabIndex = 6;
			this.buttonViewSelectedGridItem.Text = "View Property";
			this.buttonViewSelectedGridItem.UseVisualStyleBackColor = false;
			this.buttonViewSelectedGridItem.Click += new System.EventHandler(this.ButtonViewSelectedGridItemClick);
			// 
			// buttonMakeAllPropertiesBrowsable
			// 
			this.buttonMakeAllPropertiesBrowsable.BackColor = System.Drawing.SystemColors.Control;
			this.buttonMakeAllPropertiesBrowsable.Location = new System.Drawing.Point(92, 7);
			this.buttonMakeAllPropertiesBrowsable.Name = "buttonMakeAllPropertiesBrowsable";
			this.buttonMakeAllPropertiesBrowsable.Size = new System.Drawing.Size(153, 23);
			this.buttonMakeAllPropertiesBrowsable.TabIndex = 2;
			this.buttonMakeAllPropertiesBrowsable.Text = "Set all properties browsable";
			this.buttonMakeAllPropertiesBrowsable.UseVisualStyleBackColor = false;
			this.buttonMakeAllPropertiesBrowsable.Click += new System.EventHandler(this.ButtonMakeAllPropertiesBrowsableClick);
			// 
			// buttonClose
			// 
			this.buttonClose.BackColor = System.Drawing.SystemColors.Control;
			this.buttonClose.Location = new System.Drawing.Point(11, 7);
			this.buttonClose.Name = "buttonClose";
			this.buttonClose.Size = new System.Drawing.Size(75, 23);
			this.buttonClose.TabIndex = 1;
			this.buttonClose.Text = "Close";
			this.buttonClose.UseVisualStyleBackColor = false;
			this.buttonClose.Click += new System.EventHandler(this.ButtonCloseClick);
			// 
			// PropertyGridForm
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.BackColor = System.Drawing.Color.FromArgb(216, 231, 190);
			this.ClientSize = new System.Drawing.Size(711, 535);
			this.Controls.Add(this.splitContainer1);
			this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
			this.Name = "PropertyGridForm";
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "Diagnostics - Properties";
			this.Load += new System.EventHandler(this.PropertyGridFormLoad);
			this.splitContainer1.Panel1.ResumeLayout(false);
			this.splitContainer1.Panel2.ResumeLayout(false);
			this.splitContainer1.ResumeLayout(false);
			this.splitContainer2.Panel1.ResumeLayout(false);
			this.splitContainer2.Panel2.ResumeLayout(false);
			this.splitContainer2.ResumeLayout(false);
			this.contextMenuStripPropertyGrid.ResumeLayout(false);
			this.ResumeLayout(false);

		}
		#endregion
	}
}
