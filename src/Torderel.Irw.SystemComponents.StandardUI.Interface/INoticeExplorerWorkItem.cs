/*
 * A notice tool-window work item that shows a notice smart part or an empty one, the empty one
 * with no text, a given text, or text from a resource key.
 */
using Torderel.Framework.PresentationModel.SmartParts;

namespace Torderel.Irw.SystemComponents.StandardUI.Interface
{
    public interface INoticeExplorerWorkItem : IToolWindowExplorerWorkItem
    {
        bool ReactToVisibleAction { get; set; }

        INoticeSmartPart ShowNoticeSmartPart();
        void ShowEmptySmartPart();
        void ShowEmptySmartPart(string displayText);
        void ShowEmptySmartPart(string resourceKey, string resourceDataHandlerKey, Torderel.Framework.PresentationModel.UIWorkItem uiWorkItem);
    }
}
