namespace Torderel.Irw.Kernel
{
    using Torderel.Framework.PresentationModel.Workspaces;

    /// <summary>
    /// Manages the MDI children (sheets) of a shell workspace and their groups.
    /// </summary>
    public interface IMdiSheetManager
    {
        /// <summary>Gets the number of MDI children of the workspace.</summary>
        /// <param name="workspace">The MDI workspace.</param>
        /// <returns>The number of open children.</returns>
        int GetNumberOfMdiChilds(IMdiWorkspace workspace);

        /// <summary>Closes every MDI child of the workspace.</summary>
        /// <param name="workspace">The MDI workspace.</param>
        /// <returns>True if all children closed; false if one refused.</returns>
        bool CloseAllMdiChilds(IMdiWorkspace workspace);

        /// <summary>Closes every MDI child of every MDI shell workspace.</summary>
        /// <returns>True if all children closed; false if one refused.</returns>
        bool CloseAllShellWorkspaceMdiChilds();

        /// <summary>Closes every MDI child of the workspace but the active one.</summary>
        /// <param name="workspace">The MDI workspace.</param>
        void CloseAllButActiveMdiChilds(IMdiWorkspace workspace);

        /// <summary>Closes the active MDI child of the workspace.</summary>
        /// <param name="workspace">The MDI workspace.</param>
        void CloseActiveMdiChild(IMdiWorkspace workspace);

        /// <summary>Gets whether the sheets can be split into a new vertical group.</summary>
        /// <param name="workspace">The MDI workspace.</param>
        /// <returns>True if there are at least two sheets.</returns>
        bool CanCreateNewVerticalSheetGroup(IMdiWorkspace workspace);

        /// <summary>Gets whether the sheets can be split into a new horizontal group.</summary>
        /// <param name="workspace">The MDI workspace.</param>
        /// <returns>True if there are at least two sheets.</returns>
        bool CanCreateNewHorizontalSheetGroup(IMdiWorkspace workspace);

        /// <summary>Splits the sheets side by side.</summary>
        /// <param name="workspace">The MDI workspace.</param>
        void NewVerticalSheetGroup(IMdiWorkspace workspace);

        /// <summary>Splits the sheets one above the other.</summary>
        /// <param name="workspace">The MDI workspace.</param>
        void NewHorizontalSheetGroup(IMdiWorkspace workspace);

        /// <summary>Gets whether the active sheet can move to the next group.</summary>
        /// <param name="workspace">The MDI workspace.</param>
        /// <returns>True if there is a next sheet.</returns>
        bool CanMoveToNextSheetGroup(IMdiWorkspace workspace);

        /// <summary>Gets whether the active sheet can move to the previous group.</summary>
        /// <param name="workspace">The MDI workspace.</param>
        /// <returns>True if there is a previous sheet.</returns>
        bool CanMoveToPreviousSheetGroup(IMdiWorkspace workspace);

        /// <summary>Moves the active sheet to the next group.</summary>
        /// <param name="workspace">The MDI workspace.</param>
        void MoveToNextSheetGroup(IMdiWorkspace workspace);

        /// <summary>Moves the active sheet to the previous group.</summary>
        /// <param name="workspace">The MDI workspace.</param>
        void MoveToPreviousSheetGroup(IMdiWorkspace workspace);
    }
}
