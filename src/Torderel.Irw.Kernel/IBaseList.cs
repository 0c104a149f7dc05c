using System;
using System.Collections;

namespace Torderel.Irw.Kernel
{
    /// <summary>
    /// A list of data objects (<see cref="IBaseObject"/>) of one type that creates rows of its own
    /// type and knows the data version it was read at.
    /// </summary>
    public interface IBaseList : IList, ITemporalDataVersionized
    {
        /// <summary>Name of the item type (its table alias).</summary>
        string TypeName { get; }

        /// <summary>Type of the items.</summary>
        Type MappedType { get; }

        /// <summary>The item at the index.</summary>
        /// <param name="index">Index of the item.</param>
        new IBaseObject this[int index] { get; }

        /// <summary>A new data object of the list's item type; it is not added.</summary>
        IBaseObject NewRow();
    }
}
