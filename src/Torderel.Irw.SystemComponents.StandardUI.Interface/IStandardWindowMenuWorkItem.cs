using Torderel.Framework.PresentationModel.CommandBars;
using Torderel.Framework.PresentationModel.Workspaces;
using Torderel.Framework.PresentationModel.SmartParts;

namespace Torderel.Irw.SystemComponents.StandardUI.Interface
{
    /// <summary>
    /// Builds the menu bar and toolbar for a SmartPart; set the flags and include calls before Run.
    /// </summary>
    public interface IStandardWindowMenuWorkItem
    {
        /// <summary>
        /// These flags choose whether a menu bar and a toolbar are built.
        /// </summary>
        bool CreateMenuBar { get; set; }
        bool CreateToolBar { get; set; }
        /// <summary>
        /// The command bar host that is used.
        /// </summary>
        ICommandBarHost CommandBarHost { get; }
        /// <summary>
        /// When false, only the items added through the Include methods are shown.
        /// </summary>
        bool IncludeAllMenuBarItems { get; set; }
        bool IncludeAllToolBarItems { get; set; }
        /// <summary>
        /// Adds an item by key; this only matters when the matching IncludeAll flag is false.
        /// </summary>
        void IncludeMenuBarItem(string menuBarItemKey);
        void IncludeToolBarItem(string toolBarItemKey);

        /// <summary>
        /// Builds the bars in the workspace for the given SmartPart.
        /// </summary>
        void Run(IWorkspace workspace, ISmartPart smartPart);

        /// <param name="commandbarHostKey">
        /// Wichtig, wenn das StandardWindowMenu im Popup-Form lebt. Dann muss der CommandbarHost des MainForms angegeben werden
        /// </param>
        void Run(IWorkspace workspace, ISmartPart smartPart, string commandbarHostKey);
    }
}
