using Torderel.Framework.Data.DataObjects;

namespace Torderel.Irw.Kernel
{
    /// <summary>
    /// The members of <see cref="SmartDataObjectList{T}"/> that take the framework's data objects.
    /// </summary>
    public abstract partial class SmartDataObjectList<T>
    {
        /// <summary>Index of the data object, -1 when it is no item of the list.</summary>
        public int IndexOf(IDataObject value)
        {
            return this.items.IndexOf(value as T);
        }
    }
}
