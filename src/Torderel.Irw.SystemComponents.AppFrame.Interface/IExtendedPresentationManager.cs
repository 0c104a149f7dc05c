using Torderel.Framework.PresentationModel;

namespace Torderel.Irw.SystemComponents.AppFrame.Interface
{
    /// <summary>
    /// Gets the presentation (caption, icon, tooltip) of a key for a work item, creating it from
    /// the given resource data handler when the work item has none yet.
    /// </summary>
    public interface IExtendedPresentationManager
    {
        /// <summary>
        /// The presentation of the key in the work item; null while the work item is closing.
        /// </summary>
        /// <param name="presentationKey">Key of the presentation.</param>
        /// <param name="resourceDataHandlerKey">Resource data handler the presentation reads its resources from.</param>
        /// <param name="uiWorkItem">The work item.</param>
        IPresentation GetPresentation(string presentationKey, string resourceDataHandlerKey, UIWorkItem uiWorkItem);
    }
}
