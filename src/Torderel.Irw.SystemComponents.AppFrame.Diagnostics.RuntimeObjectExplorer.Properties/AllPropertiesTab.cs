using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms.Design;

using Torderel.Irw.SystemComponents.AppFrame.Diagnostics.RuntimeObjectExplorer.Utils;

namespace Torderel.Irw.SystemComponents.AppFrame.Diagnostics.RuntimeObjectExplorer.Properties
{
    #region AllPropertiesTab
    /// <summary>
    /// Tab listing all properties of a component, the ones hidden from the normal properties tab
    /// included; a collection also lists its items as "Item n" rows.
    /// </summary>
    internal class AllPropertiesTab : PropertyTab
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
            get { return "All properties"; }
        }

        /// <summary>
        /// The attribute filter of the grid is ignored, so non-browsable properties show as well. A
        /// value holder row shows the properties of the value it holds.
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
            foreach (PropertyDescriptor property in TypeDescriptor.GetProperties(target))
            {
                rows.Add(property);
            }

            IEnumerable items = target as IEnumerable;
            if (items != null && !(target is string))
            {
                int index = 0;
                foreach (object item in items)
                {
                    if (item != null)
                    {
                        rows.Add(new SimpleChildDescriptor(target, index, item, null));
                    }

                    index++;
                }
            }

            return new PropertyDescriptorCollection(rows.ToArray());
        }
    }
    #endregion AllPropertiesTab
}
