using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;

namespace Torderel.Framework.Windows.Controls
{
    /// <summary>
    ///     The bands of a hierarchical source: a list whose items hold child lists (a property of a list type) is shown
    ///     with each item's child rows below it, expanded; a row's band is its depth.
    /// </summary>
    public partial class ExtendedGrid
    {
        private readonly List<int> rowBands = new List<int>();

        /// <summary>Gets the band of the row at the position (0 for a flat list).</summary>
        internal int GetBandIndex(int rowIndex)
        {
            return rowIndex >= 0 && rowIndex < this.rowBands.Count ? this.rowBands[rowIndex] : 0;
        }

        /// <summary>Gets the rows to bind: the source itself, or for a hierarchical source its rows of all bands in tree order.</summary>
        private object GetBandRows(object source)
        {
            this.rowBands.Clear();
            ITypedList typed = source as ITypedList;
            if (typed == null || !(source is IList) || !string.IsNullOrEmpty(this.DataMember))
            {
                return source;
            }

            PropertyDescriptor[] properties = typed.GetItemProperties(null).Cast<PropertyDescriptor>().ToArray();
            if (!properties.Any(IsChildBand))
            {
                return source;
            }

            var rows = new BandRows(new PropertyDescriptorCollection(properties.Where(p => !IsChildBand(p)).ToArray()));
            this.AddBandRows((IList)source, 0, rows);
            return rows;
        }

        private void AddBandRows(IList list, int band, BandRows rows)
        {
            ITypedList typed = list as ITypedList;
            PropertyDescriptor[] childBands = typed == null ? new PropertyDescriptor[0] : typed.GetItemProperties(null).Cast<PropertyDescriptor>().Where(IsChildBand).ToArray();
            foreach (object item in list)
            {
                rows.Add(item);
                this.rowBands.Add(band);
                foreach (PropertyDescriptor childBand in childBands)
                {
                    IList children = childBand.GetValue(item) as IList;
                    if (children != null)
                    {
                        this.AddBandRows(children, band + 1, rows);
                    }
                }
            }
        }

        private static bool IsChildBand(PropertyDescriptor property)
        {
            return typeof(IList).IsAssignableFrom(property.PropertyType);
        }

        /// <summary>The rows of all bands, with the columns of the first band.</summary>
        private sealed class BandRows : ArrayList, ITypedList
        {
            private readonly PropertyDescriptorCollection properties;

            public BandRows(PropertyDescriptorCollection properties)
            {
                this.properties = properties;
            }

            public PropertyDescriptorCollection GetItemProperties(PropertyDescriptor[] listAccessors)
            {
                return this.properties;
            }

            public string GetListName(PropertyDescriptor[] listAccessors)
            {
                return string.Empty;
            }
        }
    }
}
