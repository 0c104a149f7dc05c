using Torderel.Framework.PresentationModel.SmartParts;

namespace Torderel.Framework.PresentationModel
{
    /// <summary>
    /// The smart parts of a work item by key; <see cref="Get"/> hands them out as <see cref="ISmartPart"/>.
    /// </summary>
    public class SmartPartCollection : KeyedItemCollection<object>
    {
        /// <summary>
        /// Gets the smart part with the key, a control that is no <see cref="ISmartPart"/> in a
        /// <see cref="SmartPartAdapter"/>; or null.
        /// </summary>
        public new ISmartPart Get(string key)
        {
            object part = base.Get(key);
            return part == null ? null : part as ISmartPart ?? new SmartPartAdapter(key, part);
        }
    }
}
