using System;
using System.ComponentModel;
using System.Reflection;
using System.Windows.Forms;

namespace Torderel.Irw.SystemComponents.AppFrame.Diagnostics
{
	internal class Helpers
	{
		private Helpers()
		{
		}

		/// <summary>
		/// Returns the type name without its namespace, plus an ObjectId for WorkItemBase or
		/// UserControlBase instances, or "null" for null. The cut is made at the last dot in the
		/// whole name. For example, "System.Collections.Generic.List`1[System.String]" becomes
		/// "String]", and "A.B+C" becomes "B+C".
		/// </summary>
		public static string GetObjectName(object obj)
		{
			// default text for null object
			string objectName = "null";
			if (obj != null)
			{
				// init object name with the complete type name including namespace
				string fullObjectName = obj.GetType().ToString();
				// find the last occurence of '.' and just take the class name afterwards
				int lastDotPosition = fullObjectName.LastIndexOf(".", StringComparison.OrdinalIgnoreCase);
				objectName = (lastDotPosition == -1) ? fullObjectName : fullObjectName.Substring(lastDotPosition + 1, (fullObjectName.Length - lastDotPosition - 1));

				// check if the object is derived from a WorkItemBase or a UserControlBase
				var workItem = obj as Torderel.Irw.Kernel.WorkItemBase;
				var userControl = obj as Torderel.Irw.Windows.Forms.ViewBinding.UserControlBase;

				// append the cockpit specific object id!
				if (workItem != null)
				{
					// An object that is both a WorkItemBase and a UserControlBase gets two
					// ObjectId suffixes.
					objectName += " (ObjectId: " + workItem.ObjectId.ToInt32() + ")";
				}

				if (userControl != null)
				{
					objectName += " (ObjectId: " + userControl.ObjectId.ToInt32() + ")";
				}
			}

			return objectName;
		}

		/// <summary>
		/// For a specified PropertyDescriptor, this function replaces an existing
		/// attribute or adds a new attribute.
		/// </summary>
		/// <param name="obj">The object to use in looking for the matching PropertyDescriptor</param>
		/// <param name="propertyName">Specifies which property to modify</param>
		/// <param name="newAttribute">Attribute to add/replace</param>
		public static void ReplaceOrAddAttribute(object obj, string propertyName, Attribute newAttribute)
		{
			// The property name is compared with ordinal, case-sensitive equality. If no property
			// matches, nothing is changed.
			PropertyDescriptorCollection properties = TypeDescriptor.GetProperties(obj, true);
			foreach (PropertyDescriptor prop in properties)
			{
				// get the specified property
				if (prop.Name == propertyName)
				{
					// check if the attribute to replace is part of the list
					bool attrInListFound = false;
					foreach (Attribute attr in prop.Attributes)
					{
						// Matching is by exact runtime type, so an attribute derived from the new
						// one's type is not replaced. Every attribute of that exact type is
						// replaced.
						if (attr.GetType() == newAttribute.GetType())
						{
							attrInListFound = true;
							// try to modify the list
							Type descriptorType = prop.GetType();
							PropertyInfo pinfo = descriptorType.GetProperty("AttributeArray", BindingFlags.Instance | BindingFlags.NonPublic);
							if (pinfo != null && pinfo.CanWrite)
							{
								// Copy descriptor attributes
								var attrs = new Attribute[prop.Attributes.Count];
								prop.Attributes.CopyTo(attrs, 0);

								// replace the specified attribute
								for (int i = 0; i < prop.Attributes.Count; i++)
								{
									if (attrs[i].GetType() == newAttribute.GetType())
									{
										attrs[i] = newAttribute;
									}
								}

								// set modified attributes
								pinfo.SetValue(prop, attrs, null);
							}
						}
					}

					// if the attribute was not found, create a new, modified attribute list
					if (attrInListFound == false)
					{
						Type descriptorType = prop.GetType();
						PropertyInfo pinfo = descriptorType.GetProperty("AttributeArray", BindingFlags.Instance | BindingFlags.NonPublic);
						if (pinfo != null && pinfo.CanWrite)
						{
							// Copy descriptor attributes and add a new attribute
							AttributeCollection newAttrs = AttributeCollection.FromExisting(prop.Attributes, new[] { newAttribute });
							var attrs2 = new Attribute[newAttrs.Count];
							newAttrs.CopyTo(attrs2, 0);

							// set modified attributes
							pinfo.SetValue(prop, attrs2, null);
						}
					}
				}
			}
		}

		/// <summary>
		/// Reads the non-public label column width of a PropertyGrid. It returns 0 for a null grid
		/// or when the internal members cannot be found, so 0 does not prove the width is zero.
		/// </summary>
		public static int GetPropertyGridLabelWidth(PropertyGrid propertyGrid)
		{
			if (propertyGrid != null)
			{
				// get the gridView-member of the PropertyGrid
				FieldInfo gridViewFieldInfo = typeof(PropertyGrid).GetField("gridView", BindingFlags.Instance | BindingFlags.NonPublic);
				if (gridViewFieldInfo != null)
				{
					// get the gridView object itself from the PropertyGrid object
					var gridView = gridViewFieldInfo.GetValue(propertyGrid);
					if (gridView != null)
					{
						// get the field info for the labelWidth member
						FieldInfo labelWidthFieldInfo = gridView.GetType().GetField("labelWidth", BindingFlags.Instance | BindingFlags.NonPublic);
						if (labelWidthFieldInfo != null)
						{
							// get the labelWidth value from the gridView object
							return (int)labelWidthFieldInfo.GetValue(gridView);
						}
					}
				}
			}

			return 0;
		}

		/// <summary>
		/// Goes through the internal MoveSplitterTo method rather than writing labelWidth, so the
		/// grid relays its columns. A null grid or missing members leave it unchanged.
		/// </summary>
		public static void SetPropertyGridLabelWidth(PropertyGrid propertyGrid, int labelWidth)
		{
			if (propertyGrid != null)
			{
				// get the gridView-member of the PropertyGrid
				FieldInfo gridViewFieldInfo = typeof(PropertyGrid).GetField("gridView", BindingFlags.Instance | BindingFlags.NonPublic);
				if (gridViewFieldInfo != null)
				{
					// get the gridView object itself from the PropertyGrid object
					var gridView = gridViewFieldInfo.GetValue(propertyGrid);
					if (gridView != null)
					{
						// get the function info for the MoveSplitterTo method
						MethodInfo moveSplitterToMethodInfo = gridView.GetType().GetMethod("MoveSplitterTo", BindingFlags.Instance | BindingFlags.NonPublic);
						if (moveSplitterToMethodInfo != null)
						{
							// invoke the method to modify the label coulmn width
							moveSplitterToMethodInfo.Invoke(gridView, new object[] { labelWidth });
						}
					}
				}
			}
		}
	}
}
