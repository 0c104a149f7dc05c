namespace Torderel.Irw.SystemComponents.StandardUI.InternalShares
{
    /// <summary>The workspace constants.</summary>
    public static class WorkspaceConstants
    {
        /// <summary>The deck workspace for standard browsing.</summary>
        public const string DeckWorkspaceForStandardBrowsing = "Torderel.Irw.SystemComponents.StandardUI.InternalShares.DeckWorkspaceForStandardBrowsing";

        /// <summary>The deck workspace for standard edit.</summary>
        public const string DeckWorkspaceForStandardEditDetail = "Torderel.Irw.SystemComponents.StandardUI.InternalShares.DeckWorkspaceForStandardEditDetail";

        /// <summary>The deck workspace for standard edit.</summary>
        public const string DeckWorkspaceForStandardEditNavigator = "Torderel.Irw.SystemComponents.StandardUI.InternalShares.DeckWorkspaceForStandardEditNavigator";

        /// <summary>The deck workspace for filter in standard browsing.</summary>
        public const string DeckWorkspaceForFilterInStandardBrowsing = "Torderel.Irw.SystemComponents.StandardUI.InternalShares.DeckWorkspaceForFilterInStandardBrowsing";

        /// <summary>The deck workspace for user in standard browsing.</summary>
        public const string DeckWorkspaceForUserInStandardBrowsing = "Torderel.Irw.SystemComponents.StandardUI.InternalShares.DeckWorkspaceForUserInStandardBrowsing";

        /// <summary>The deck workspace for user and bottom in standard browsing.</summary>
        public const string DeckWorkspaceForUserBottomInStandardBrowsing = "Torderel.Irw.SystemComponents.StandardUI.InternalShares.DeckWorkspaceForUserBottomInStandardBrowsing";

        /// <summary>The property navigator constant.</summary>
        public const string PropertyNavigatorWorkspace = "Torderel.Irw.SystemComponents.StandardUI.InternalShares.PropertyNavigator";

        /// <summary>The details navigator constant.</summary>
        public const string DetailsNavigatorWorkspace = "Torderel.Irw.SystemComponents.StandardUI.InternalShares.DetailsNavigator";

        #region ToolWindows

        /// <summary>The help.</summary>
        public const string HelpExplorerToolWindowWorkspace = "Torderel.Irw.SystemComponents.StandardUI.InternalShares.HelpExplorerToolWindowWorkspace";

        /// <summary> The ContextLinks.</summary>
        public const string ContextLinksExplorerToolWindowWorkspace = "Torderel.Irw.SystemComponents.StandardUI.InternalShares.ContextLinksExplorerToolWindowWorkspace";

        /// <summary>The Details.</summary>
        public const string DetailsExplorerToolWindowWorkspace = "Torderel.Irw.SystemComponents.StandardUI.InternalShares.DetailsExplorerToolWindowWorkspace";

        /// <summary>The Properties.</summary>
        public const string PropertyExplorerToolWindowWorkspace = "Torderel.Irw.SystemComponents.StandardUI.InternalShares.PropertyExplorerToolWindowWorkspace";

        #endregion

        /// <summary>The workspace key of a wizard step.</summary>
        public const string StepWorkspace = "Torderel.Irw.BusinessComponents.Common.Common.InternalShares.WizardStepWorkspace";

        /// <summary>The workspace for the filter modal view.</summary>
        public const string FilterModalViewDeckWorkspace = "Torderel.Irw.SystemComponents.StandardUI.Workspaces.FilterModalView";
    }
}
