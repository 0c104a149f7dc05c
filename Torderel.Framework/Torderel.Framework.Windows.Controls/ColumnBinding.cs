namespace Torderel.Framework.Windows.Controls
{
    using System.Collections;
    using System.ComponentModel;

    /// <summary>
    ///     A list of rows bound through a column set of its own: it holds the rows of a source list and
    ///     offers the given column descriptors (not the source's) to whoever binds to it.
    /// </summary>
    public class ColumnBinding : BindingList<object>, ITypedList
    {
        private readonly PropertyDescriptorCollection columns;

        /// <summary>
        ///     Takes over the rows of <paramref name="source"/>, bound through <paramref name="columns"/>.
        /// </summary>
        /// <param name="source">The rows.</param>
        /// <param name="columns">The columns the rows are shown with.</param>
        public ColumnBinding(IEnumerable source, PropertyDescriptorCollection columns)
        {
            this.columns = columns;
            if (source != null)
            {
                foreach (object row in source)
                {
                    this.Items.Add(row);
                }
            }
        }

        /// <summary>The columns given on creation.</summary>
        public PropertyDescriptorCollection GetItemProperties(PropertyDescriptor[] listAccessors)
        {
            return this.columns;
        }

        /// <summary>The list has no name of its own.</summary>
        public string GetListName(PropertyDescriptor[] listAccessors)
        {
            return string.Empty;
        }
    }
}
