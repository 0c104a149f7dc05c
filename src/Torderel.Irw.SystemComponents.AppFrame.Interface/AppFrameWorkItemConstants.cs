/*
 * Collects the string keys of the AppFrame work items as public constants. Each key is the prefix
 * "Torderel.Irw.AppFrame." followed by the member's own name, so MainWorkItem is
 * "Torderel.Irw.AppFrame.MainWorkItem". The class holds no state and no logic. Callers share one
 * spelling of each key instead of writing the string themselves.
 */
using Torderel.Framework;
using Torderel.Framework.PresentationModel;

namespace Torderel.Irw.SystemComponents.AppFrame.Interface {
    public static class AppFrameWorkItemConstants {
        /// <summary>
        /// Because this and every value below is const, it is copied into each calling assembly at
        /// compile time, so a changed string reaches callers only when they are rebuilt.
        /// </summary>
        public const string MainWorkItem = "Torderel.Irw.AppFrame.MainWorkItem";

        /// <summary>
        /// No two values in the class repeat, so each string matches exactly one constant. A new
        /// entry should keep the prefix-plus-name pattern and stay unique.
        /// </summary>
        public const string PrivateUseCaseLockingWorkItem = "Torderel.Irw.AppFrame.PrivateUseCaseLockingWorkItem";

        /// <summary>
        /// Work item with implementation of the ApplicationAreaExplorer.
        /// </summary>
        public const string ApplicationAreaExplorerWorkItem = "Torderel.Irw.AppFrame.ApplicationAreaExplorerWorkItem";
        public const string ToggleOverviewWorkItem = "Torderel.Irw.AppFrame.ToggleOverviewWorkItem";
        public const string CommonInfoDialogWorkItem = "Torderel.Irw.AppFrame.CommonInfoDialogWorkItem";
        public const string DataelementExtenderWorkItem = "Torderel.Irw.AppFrame.DataelementExtenderWorkItem";
        public const string DiagnosticsWorkItem = "Torderel.Irw.AppFrame.DiagnosticsWorkItem";
        public const string HelpRuntimeWorkItem = "Torderel.Irw.AppFrame.HelpRuntimeWorkItem";
        public const string HelpWorkItem = "Torderel.Irw.AppFrame.HelpWorkItem";
        public const string MdiTabFocusWorkItem = "Torderel.Irw.AppFrame.MdiTabFocusWorkItem";
        public const string MenuBarWorkItem = "Torderel.Irw.AppFrame.MenuBarWorkItem";
        public const string SettingsWorkItem = "Torderel.Irw.AppFrame.SettingsWorkItem";
        public const string ToolBarWorkItem = "Torderel.Irw.AppFrame.ToolBarWorkItem";
        public const string WindowActionsWorkItem = "Torderel.Irw.AppFrame.WindowActionsWorkItem";
        public const string DefaultActionStatusWorkItem = "Torderel.Irw.AppFrame.DefaultActionStatusWorkItem";
        public const string StatusBarWorkItem = "Torderel.Irw.AppFrame.StatusBarWorkItem";

        public const string ActionManagerHelperWorkItem = "Torderel.Irw.AppFrame.ActionManagerHelperWorkItem";

        public const string AppFrameEntryPointWorkItem = "Torderel.Irw.AppFrame.AppFrameEntryPointWorkItem";
        
        public const string CalculatorWorkItem = "Torderel.Irw.AppFrame.CalculatorWorkItem";

        public const string ServiceContactWorkItem = "Torderel.Irw.AppFrame.ServiceContactWorkItem";

        public const string ServiceMessagesWorkItem = "Torderel.Irw.AppFrame.ServiceMessagesWorkItem";

        public const string IntegrationContextWorkItem = "Torderel.Irw.AppFrame.IntegrationContextWorkItem";

        public const string PreloadWorkItem = "Torderel.Irw.AppFrame.PreloadWorkItem";

        public const string LicWorkItem = "Torderel.Irw.AppFrame.LicWorkItem";

        public const string CustomizeCategoryWorkItem = "Torderel.Irw.AppFrame.CustomizeCategoryWorkItem";

        public const string MemoryWatchWorkItem = "Torderel.Irw.AppFrame.MemoryWatchWorkItem";

        public const string LexinformSlotWorkItem = "Torderel.Irw.AppFrame.LexinformSlotWorkItem";

        public const string ProCheckWorkItem = "Torderel.Irw.AppFrame.ProCheckWorkItem";

        public const string StartPageWorkItem = "Torderel.Irw.AppFrame.StartPageWorkItem";

        public const string StartPageConfigWorkItem = "Torderel.Irw.AppFrame.StartPageConfigWorkItem";

        /// <summary>
        /// New keys can go anywhere in the class, since the order and position of const fields do
        /// not affect their values.
        /// </summary>
        public const string BlockShutdownWorkItem = "Torderel.Irw.AppFrame.BlockShutdownWorkItem";
    }
}
