using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Reflection;
using System.Windows.Forms.Design;

using Torderel.Irw.SystemComponents.AppFrame.Diagnostics.RuntimeObjectExplorer.Utils;

namespace Torderel.Irw.SystemComponents.AppFrame.Diagnostics.RuntimeObjectExplorer.Tabs.Fields
{
    #region AllFieldsTab
    /// <summary>
    /// Tab listing every field of a component, public or not, of its type and all base types.
    /// </summary>
    internal class AllFieldsTab : PropertyTab
    {
        private Bitmap bitmap;

        /// <summary>
        /// A blank placeholder image; the grid requires one for every tab.
        /// </summary>
        public override Bitmap Bitmap
        {
            get { return bitmap ?? (bitmap = new Bitmap(16, 16)); }
        }

        public override string TabName
        {
            get { return "Fields"; }
        }

        /// <summary>
        /// Depth 1 is the runtime type, 2 its base type and so on. A value holder row shows the fields
        /// of the value it holds; a null component yields null.
        /// </summary>
        public override PropertyDescriptorCollection GetProperties(object component, Attribute[] attributes)
        {
            if (component == null)
            {
                return null;
            }

            IRealValueHolder holder = component as IRealValueHolder;
            object target = holder != null && holder.RealValue != null ? holder.RealValue : component;

            List<PropertyDescriptor> rows = new List<PropertyDescriptor>();
            int depth = 1;
            for (Type type = target.GetType(); type != null; type = type.BaseType, depth++)
            {
                foreach (FieldInfo field in type.GetFields(BindingFlags.DeclaredOnly | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.Static))
                {
                    rows.Add(new FieldPropertyDescriptor(target, field, type, depth));
                }
            }

            return new PropertyDescriptorCollection(rows.ToArray());
        }
    }
    #endregion AllFieldsTab
}
