using System.ComponentModel;

namespace Torderel.Irw.Kernel
{
    /// <summary>
    /// A property to sort a list of data objects by, and the direction.
    /// </summary>
    public class SortField
    {
        /// <summary>Sorts ascending by the property.</summary>
        /// <param name="field">Name of the property.</param>
        public SortField(string field)
            : this(field, ListSortDirection.Ascending)
        {
        }

        /// <summary>Sorts by the property in the given direction.</summary>
        /// <param name="field">Name of the property.</param>
        /// <param name="direction">The direction.</param>
        public SortField(string field, ListSortDirection direction)
        {
            this.Field = field;
            this.Direction = direction;
        }

        /// <summary>Name of the property.</summary>
        public string Field { get; private set; }

        /// <summary>The direction.</summary>
        public ListSortDirection Direction { get; private set; }
    }
}
