using System.Collections.Specialized;

namespace Torderel.Irw.Kernel
{
    /// <summary>
    /// A data object whose properties are reached by index as well as by name.
    /// </summary>
    public interface IBaseObject
    {
        /// <summary>Names of the properties, in index order.</summary>
        StringCollection GetPropertyNames();

        /// <summary>The value of the property at the index.</summary>
        /// <param name="propertyIndex">Index of the property.</param>
        object this[int propertyIndex] { get; set; }

        /// <summary>The value of the named property.</summary>
        /// <param name="propertyName">Name of the property.</param>
        object this[string propertyName] { get; set; }
    }
}
