using Torderel.Framework.PresentationModel.SmartParts;

namespace Torderel.Irw.SystemComponents.StandardUI.Interface
{
    /// <summary>
    /// Tool window that shows help for SmartParts that were registered with it.
    /// </summary>
    public interface IHelpExplorerWorkItem : IToolWindowExplorerWorkItem
    {
        /// <summary>
        /// Controls whether the explorer reacts when the tool window is shown.
        /// </summary>
        bool ReactToVisibleAction { get; set; }

        /// <summary>
        /// Registriert ein SmartPart für die HELP-Darstellung.
        /// </summary>
        /// <param name="smartPart">das sp, über das die IRW-Hilfe aufgerufen werden kann</param>
        void RegisterSmartPartForHelp(ISmartPart smartPart);

        /// <summary>
        /// Der in diesem WorkItem erzeugte HelpExplorerView.
        /// </summary>
        IHelpExplorerView HelpExplorerView { get; }
    }
}
