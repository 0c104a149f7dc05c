using System;
using System.ComponentModel;
using System.Reflection;
using System.Windows.Forms;
using Torderel.Framework.Windows.Controls;
using Torderel.Framework.WorkItemModel;

namespace Torderel.Irw.SystemComponents.AppFrame.Diagnostics
{
	internal partial class AttributesForm : Form
	{
		/// <summary>
		/// The object whose type attributes are listed. Only its attributes are read, and it is
		/// never changed here.
		/// </summary>
		private readonly object attributesObject;
		/// <summary>
		/// The form stays subscribed to Terminated on this work item, so it closes when the work
		/// item ends.
		/// </summary>
		private readonly WorkItem parentWorkItem;

		/// <summary>
		/// Initializes a new instance of the <see cref="AttributesForm"/> class.
		/// </summary>
		/// <param name="parentWorkItem">The parent work item.</param>
		/// <param name="attributesObject">The attributes object.</param>
		public AttributesForm(WorkItem parentWorkItem, object attributesObject)
		{
			this.parentWorkItem = parentWorkItem;
			this.attributesObject = attributesObject;
			InitializeComponent();

			// workaround for diagnostics - always the bezeichnung colors for all colored forms!
			extendedGridAttributes.UseDefaultColors = false;
			// These set values replace the designer colours. They take effect only because
			// UseDefaultColors is switched off first.
			extendedGridAttributes.RowAlternateBackColor = System.Drawing.Color.FromArgb(216, 231, 190);
			extendedGridAttributes.SelectionBackColor = System.Drawing.Color.FromArgb(165, 200, 130);

			// register event handler for WorkItem termination
			this.parentWorkItem.Terminated += OnParentWorkItemTerminated;
		}

		/// <summary>
		/// Forces every property of obj to show in a property grid. A Browsable(false) attribute is
		/// replaced and a missing one is added. This works by writing the descriptor's non-public
		/// AttributeArray. If that member is missing or read-only, the property is silently left
		/// unchanged.
		/// </summary>
		public static void MakeAllPropertiesBrowsable(object obj)
		{
			PropertyDescriptorCollection properties = TypeDescriptor.GetProperties(obj, true);
			foreach (PropertyDescriptor prop in properties)
			{
				// try to find a browsable attribute for this property
				bool browsAttributeFound = false;
				foreach (Attribute attr in prop.Attributes)
				{
					if (attr is BrowsableAttribute)
					{
						browsAttributeFound = true;
						var browsAttr = attr as BrowsableAttribute;
						// if it is a browsable: false attribute, modify it!
						if (!browsAttr.Browsable)
						{
							// Only descriptors whose own type exposes a writable AttributeArray
							// can be changed. Any other type is skipped without an error.
							Type descriptorType = prop.GetType();
							PropertyInfo pinfo = descriptorType.GetProperty("AttributeArray", BindingFlags.Instance | BindingFlags.NonPublic);
							if (pinfo != null && pinfo.CanWrite)
							{
								// Copy descriptor attributes
								var attrs = new Attribute[prop.Attributes.Count];
								prop.Attributes.CopyTo(attrs, 0);

								// change all browsable attributes to be browsable: true
								for (int i = 0; i < prop.Attributes.Count; i++)
								{
									// Every BrowsableAttribute in the copy is replaced, not only
									// the first one found.
									if (attrs[i] is BrowsableAttribute)
									{
										attrs[i] = new BrowsableAttribute(true);
									}
								}

								// set modified attributes
								pinfo.SetValue(prop, attrs, null);
							}
						}
					}
				}

				// if no browsable attribute was found, create a new, modified attribute list
				if (!browsAttributeFound)
				{
					Type descriptorType = prop.GetType();
					PropertyInfo pinfo = descriptorType.GetProperty("AttributeArray", BindingFlags.Instance | BindingFlags.NonPublic);
					if (pinfo != null && pinfo.CanWrite)
					{
						// Copy descriptor attributes and add a new browsable attribute
						AttributeCollection newAttrs = AttributeCollection.FromExisting(prop.Attributes, new Attribute[1] { new BrowsableAttribute(true) });
						var attrs2 = new Attribute[newAttrs.Count];
						newAttrs.CopyTo(attrs2, 0);

						// set modified attributes
						pinfo.SetValue(prop, attrs2, null);
					}
				}
			}
		}

		/// <summary>
		/// Gets or sets the name of the object that was inspected
		/// </summary>
		/// <value>The name of the object inspected.</value>
		public string ObjectName { get; set; }

		private void OnParentWorkItemTerminated(object sender, EventArgs e)
		{
			// close window as work item gets terminated
			Close();
		}

		private void ButtonCloseClick(object sender, EventArgs e)
		{
			Close();
		}

		/// <summary>
		/// The title gets the inspected name appended only when one was set before the form loaded.
		/// </summary>
		private void AttributesFormLoad(object sender, EventArgs e)
		{
			if (!string.IsNullOrEmpty(ObjectName))
			{
				Text += " - " + ObjectName;
			}

			InitExtendedGrid();
		}

		private void ExtendedGridAttributesDoubleClickSelectedRow(object sender, DoubleClickEventArgs e)
		{
			ButtonPropertiesClick(sender, EventArgs.Empty);
		}

		/// <summary>
		/// Opens a modal explorer on the attribute instance of the first selected row. Nothing
		/// happens for group or filter rows, an empty selection or a null value. The
		/// DiagnosticsCockpitWorkItem.UseRuntimeObjectExplorer flag chooses which explorer is used.
		/// </summary>
		private void ButtonPropertiesClick(object sender, EventArgs e)
		{
			if (extendedGridAttributes.Selection != null && extendedGridAttributes.Selection.Rows.Count > 0 && extendedGridAttributes.Selection.Rows[0].IsDataRow)
			{
				// The hidden Object column holds the attribute instance itself, which the explorer
				// inspects.
				var objectToExplorer = ((System.Data.DataRowView)extendedGridAttributes.Selection.Rows[0].BindedObject).Row["Object"];
				if (objectToExplorer != null)
				{
					if (!DiagnosticsCockpitWorkItem.UseRuntimeObjectExplorer)
					{
						using (var ownerObjectExplorerForm = new PropertyGridForm(parentWorkItem, objectToExplorer))
						{
							ownerObjectExplorerForm.ObjectName = objectToExplorer.ToString();
							ownerObjectExplorerForm.ShowDialog();
						}
					}
					else
					{
						using (var ownerObjectExplorerForm = new RuntimeObjectExplorerForm(parentWorkItem, objectToExplorer))
						{
							ownerObjectExplorerForm.ObjectName = objectToExplorer.ToString();
							ownerObjectExplorerForm.ShowDialog();
						}
					}
				}
			}
		}

		/// <summary>
		/// Builds one row per type attribute. The visible column shows the full type name, so two
		/// attributes of the same type appear as identical rows. The hidden column keeps the
		/// instance for the drill-down.
		/// </summary>
		private void InitExtendedGrid()
		{
			var attributesTable = new System.Data.DataTable();
			attributesTable.Columns.Add("Attribute");
			attributesTable.Columns.Add("Object", typeof(object));
			var attributes = TypeDescriptor.GetAttributes(attributesObject);
			foreach (Attribute attribute in attributes)
			{
				attributesTable.Rows.Add(attribute.GetType().ToString(), attribute);
			}
			var attributesSet = new System.Data.DataSet();
			attributesSet.Tables.Add(attributesTable);
			extendedGridAttributes.DataSource = attributesSet;
			extendedGridAttributes.AddSortedColumns(0, new[] { "Attribute" });
			extendedGridAttributes.GetColumn(0, "Object").Visible = false;
		}
	}
}
