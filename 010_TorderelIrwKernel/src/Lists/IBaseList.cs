using System.Collections;

namespace Torderel.Irw.Kernel
{
    /// <summary>
    /// A list of data objects (<see cref="IBaseObject"/>) that creates rows of its own type.
    /// </summary>
    public interface IBaseList : IEnumerable
    {
        /// <summary>Number of items in the list.</summary>
        int Count { get; }

        /// <summary>The item at the index.</summary>
        /// <param name="index">Index of the item.</param>
        IBaseObject this[int index] { get; }

        /// <summary>A new data object of the list's item type; it is not added.</summary>
        IBaseObject NewRow();
    }
}
