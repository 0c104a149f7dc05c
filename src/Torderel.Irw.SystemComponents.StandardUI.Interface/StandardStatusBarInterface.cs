namespace Torderel.Irw.SystemComponents.StandardUI.Interface
{
    using Torderel.Framework.PresentationModel.Workspaces;
    using System;

    /// <summary>
    /// Constant names for actions in standard statusbar
    /// </summary>
    public static class StandardStatusBarActionConstants
    {
        /// <summary>
        /// Display or Hide statusbar
        /// </summary>
        public const string ToggleViewStatusBar = "Torderel.Irw.SystemComponents.StandardUI.Interface.StandardStatusBar.ToggleViewStatusBar";
    }

    /// <summary>
    /// Event names of statusbar events
    /// </summary>
    public static class StandardStatusBarEventConstants
    {
        /// <summary>
        /// Change the text of the UseCaseInfo field
        /// Params:
        /// - System.String: The new text
        /// </summary>
        public const string ChangeStatusBarUseCaseInfoText = "topic://Torderel.Irw.SystemComponents.StandardUI.Interface.StandardStatusBar.ChangeStatusBarUseCaseInfoText";

        /// <summary>
        /// Set the WaitSymbol to active or inactive mode.
        /// Params
        /// - Boolean: True if symbol should be active, False if not.
        /// </summary>
        public const string ChangeStatusBarWaitSymbol = "topic://Torderel.Irw.SystemComponents.StandardUI.Interface.StandardStatusBar.ChangeStatusBarWaitSymbol";

        /// <summary>
        /// The same as <see cref="StandardStatusBarEventConstants.ChangeStatusBarWaitSymbol"/> but marks the wait symbol as
        /// background process.
        /// </summary>
        public const string ChangeStatusBarWaitSymbolForBackgroundProcess = "topic://Torderel.Irw.SystemComponents.StandardUI.Interface.StandardStatusBar.ChangeStatusBarWaitSymbolForBackgroundProcess";

        /// <summary>
        /// This event shows the progress bar in the statusbar.
        /// </summary>
        public const string ShowStatusBarProgress = "topic://Torderel.Irw.SystemComponents.StandardUI.Interface.StandardStatusBar.ShowProgress";

        /// <summary>
        /// Stops the progress bar.
        /// </summary>
        public const string StopStatusBarProgress = "topic://Torderel.Irw.SystemComponents.StandardUI.Interface.StandardStatusBar.StopProgress";

        /// <summary>
        /// Updates the progress bar in the statusbar.
        /// </summary>
        public const string UpdateStatusBarProgress = "topic://Torderel.Irw.SystemComponents.StandardUI.Interface.StandardStatusBar.UpdateProgress";
    }
}
