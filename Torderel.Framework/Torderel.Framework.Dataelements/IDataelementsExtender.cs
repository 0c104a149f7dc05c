using Torderel.Framework.Extenders;

namespace Torderel.Framework.Dataelements
{
    /// <summary>
    /// An extender that adapts the data elements of the object it extends (e.g. sets their input and output
    /// formats): the data element manager hands it a copy of the element, so the element in the inventory stays
    /// as it is.
    /// </summary>
    public interface IDataelementsExtender : IExtender
    {
        /// <summary>
        /// Adapts the copy of a data element.
        /// </summary>
        /// <param name="copyOfOriginal">The copy of the element assigned to the property.</param>
        /// <param name="extenderContext">The context, or null.</param>
        void ExtendDataelement(IDataelement copyOfOriginal, IExtenderContext extenderContext);
    }
}
