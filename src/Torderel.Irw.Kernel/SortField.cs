using System.ComponentModel;

namespace Torderel.Irw.Kernel
{
    /// <summary>
    /// A property to sort a list of data objects by, and the direction.
    /// </summary>
    public class SortField
    {
        /// <summary>An empty sort field; set its property name and direction.</summary>
        public SortField()
        {
        }

        /// <summary>Sorts ascending by the property.</summary>
        /// <param name="propertyName">Name of the property.</param>
        public SortField(string propertyName)
            : this(propertyName, ListSortDirection.Ascending)
        {
        }

        /// <summary>Sorts by the property in the given direction.</summary>
        /// <param name="propertyName">Name of the property.</param>
        /// <param name="direction">The direction.</param>
        public SortField(string propertyName, ListSortDirection direction)
        {
            this.PropertyName = propertyName;
            this.Direction = direction;
        }

        /// <summary>Name of the property.</summary>
        public string PropertyName { get; set; }

        /// <summary>The direction.</summary>
        public ListSortDirection Direction { get; set; }
    }
}
