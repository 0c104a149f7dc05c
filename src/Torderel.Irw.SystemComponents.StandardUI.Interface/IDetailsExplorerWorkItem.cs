using Torderel.Framework.PresentationModel.SmartParts;

namespace Torderel.Irw.SystemComponents.StandardUI.Interface
{
    /// <summary>
    /// Tool window for details that also acts as an IDetailsNavigator with pages.
    /// </summary>
    public interface IDetailsExplorerWorkItem : IToolWindowExplorerWorkItem, IDetailsNavigator
    {
        /// <summary>
        /// Controls whether the explorer reacts when the tool window is shown.
        /// </summary>
        bool ReactToVisibleAction { get; set; }

        /// <summary>
        /// HINWEIS: Diese Methode soll nicht mehr verwendet werden, da sie nur noch aus Kompatibilitätsgründen vorhanden ist.<br></br>
        /// Erstellt ein ToolWindow für einen DetailsExplorer.
        /// </summary>
        /// <param name="parentSmartPart">Hintergrund-SmartPart für das ToolWindow.</param>
        /// <param name="detailsSmartPart">SmartPart des ToolWindow.</param>
        void CreateToolWindow(ISmartPart parentSmartPart, ISmartPart detailsSmartPart);

        /// <summary>
        /// Shows the given SmartPart in the explorer.
        /// </summary>
        void Show(ISmartPart smartPart);
        /// <summary>
        /// The three overloads show an empty view: with no text, with literal text, or with text
        /// loaded from a resource through the WorkItem.
        /// </summary>
        void ShowEmptySmartPart();
        void ShowEmptySmartPart(string displayText);
        void ShowEmptySmartPart(string resourceKey, string resourceDataHandlerKey, Torderel.Framework.PresentationModel.UIWorkItem uiWorkItem);
    }
}
