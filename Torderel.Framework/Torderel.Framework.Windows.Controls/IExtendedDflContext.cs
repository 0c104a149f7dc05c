using Torderel.Framework.PresentationModel;

namespace Torderel.Framework.Windows.Controls
{
    /// <summary>
    ///     A control that works in the context of a work item; the hosting view hands it its work item.
    /// </summary>
    public interface IExtendedDflContext
    {
        /// <summary>Gets or sets the work item the control works for.</summary>
        UIWorkItem OwnerWorkItem { get; set; }
    }
}
