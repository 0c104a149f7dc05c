using Torderel.Framework.PresentationModel.SmartParts;

namespace Torderel.Irw.SystemComponents.StandardUI.Interface
{
    /// <summary>
    /// General tool window that shows a single SmartPart.
    /// </summary>
    public interface ISimpleToolWindowWorkItem : IToolWindowExplorerWorkItem
    {
        /// <summary>
        /// HINWEIS: Diese Methode soll nicht mehr verwendet werden, da sie nur noch aus Kompatibilitätsgründen vorhanden ist.<br></br>
        /// Erstellt ein ToolWindow für die NavigatorView.
        /// </summary>
        /// <param name="parentSmartPart">Hintergrund-SmartPart für das ToolWindow.</param>
        /// <param name="detailsSmartPart">SmartPart das ToolWindow.</param>
        void CreateToolWindow(ISmartPart parentSmartPart, ISmartPart detailsSmartPart);

        /// <summary>
        /// Show replaces the content of the window, and ShowEmptySmartPart clears it.
        /// </summary>
        void Show(ISmartPart smartPart);
        void ShowEmptySmartPart();
    }
}
