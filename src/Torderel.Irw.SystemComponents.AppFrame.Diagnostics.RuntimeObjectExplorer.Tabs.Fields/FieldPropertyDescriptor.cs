/*
 * Shows one reflected field of an object as a property-grid entry, read and written through
 * FieldInfo.GetValue and SetValue on whichever component the grid passes in. Each descriptor keeps
 * the object it was built for, the type that declares the field and a depth number. The depth and
 * declaring type put fields into numbered categories by level and access.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Reflection;

using Torderel.Framework.Diagnostics;
using Torderel.Irw.SystemComponents.AppFrame.Diagnostics.RuntimeObjectExplorer.Tabs.Methods;
using Torderel.Irw.SystemComponents.AppFrame.Diagnostics.RuntimeObjectExplorer.Utils;

namespace Torderel.Irw.SystemComponents.AppFrame.Diagnostics.RuntimeObjectExplorer.Tabs.Fields
{
    #region FieldPropertyDescriptor
internal class FieldPropertyDescriptor : AbstractPropertyDescriptor
    {
		private readonly object component;
		private readonly int    depth;
		private readonly FieldInfo field;
		private readonly Type       ownerType;

		/// <summary>
		/// The field name becomes the property name; ownerType and depth only feed the category
		/// label.
		/// </summary>
		public FieldPropertyDescriptor(object component, FieldInfo field, Type ownerType, int depth) : base(field.Name)
		{
			this.component = component;
			this.field     = field;
			this.ownerType = ownerType;
			this.depth     = depth;
		}

		public override Type ComponentType
		{
			get
			{
				return component.GetType();
			}
		}

		public override bool IsReadOnly
		{
			get
			{
				return false;
			}
		}

		public override Type PropertyType
		{
			get
			{
				return this.field.FieldType;
			}
		}

		public object Component
		{
			get
			{
				return component;
			}
		}
		public FieldInfo FieldInfo
		{
			get
			{
				return this.field;
			}
		}

		public override string Description
		{
			get
			{
				// Reads as the access text, then the full field type, then the name, for example
				// the access text followed by "System.Int32 count".
				return MethodUtils.GetFieldAccess(this.FieldInfo) + " " + this.FieldInfo.FieldType + " " + this.Name;
			}
		}

		protected override void FillAttributes(IList attributeList)
		{
			Guard.ArgumentNotNull(attributeList, "attributeList");
			base.FillAttributes(attributeList);

			// With depth 2 and owner type Control this gives a category such as "2. Control (…
			// Fields)", so fields are grouped by hierarchy level and access.
			attributeList.Add(new CategoryAttribute(depth + ". " + ownerType.Name + " (" + MethodUtils.GetFieldAccess(this.FieldInfo) + " Fields)"));
			attributeList.Add(new RefreshPropertiesAttribute(RefreshProperties.Repaint));
			attributeList.Add(new DesignTimeVisibleAttribute(false));
		}

		public override void SetValue(object comp, object value)
		{
			// The target is the comp argument, not the stored component.
			this.field.SetValue(comp, value);
		}

		public override object GetValue(object comp)
		{
			return this.field.GetValue(comp);
		}
	}
#endregion FieldPropertyDescriptor
}
