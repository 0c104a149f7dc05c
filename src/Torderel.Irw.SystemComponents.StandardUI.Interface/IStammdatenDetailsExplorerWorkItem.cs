using Torderel.Framework.PresentationModel.SmartParts;
using Torderel.Framework.PresentationModel.ToolWindows;

namespace Torderel.Irw.SystemComponents.StandardUI.Interface
{
    /// <summary>
    /// Tool window for master data details.
    /// </summary>
    public interface IStammdatenDetailsExplorerWorkItem : IToolWindowExplorerWorkItem
    {
        /// <summary>
        /// Controls whether the explorer reacts when the tool window is shown.
        /// </summary>
        bool ReactToVisibleAction { get; set; }

        /// <summary>
        /// HINWEIS: Diese Methode soll nicht mehr verwendet werden, da sie nur noch aus Kompatibilitätsgründen vorhanden ist.<br></br>
        /// Erstellt ein ToolWindow für einen StammdatenDetailsExplorer.
        /// </summary>
        /// <param name="parentSmartPart">Hintergrund-SmartPart für das ToolWindow.</param>
        /// <param name="detailsSmartPart">SmartPart des ToolWindow.</param>
        void CreateToolWindow(ISmartPart parentSmartPart, ISmartPart detailsSmartPart);

        /// <summary>
        /// Show replaces the content of the window, and ShowEmptySmartPart clears it.
        /// </summary>
        void Show(ISmartPart smartPart);
        /// <summary>
        /// Leaves the window open with no content.
        /// </summary>
        void ShowEmptySmartPart();
    }
}
