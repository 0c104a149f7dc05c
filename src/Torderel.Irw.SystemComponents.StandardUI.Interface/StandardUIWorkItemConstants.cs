namespace Torderel.Irw.SystemComponents.StandardUI.Interface
{
    /// <summary>
    /// Constant names for WorkItems in StandardUI components
    /// </summary>
    public static class StandardUIWorkItemConstants
    {
        /// <summary>
        /// A standard browsing workitem (with ReactToToolbarCommands = true)
        /// </summary>
        public const string StandardBrowsingWorkItem = "Torderel.Irw.SystemComponents.StandardUI.StandardBrowsingWorkItem";

        /// <summary>
        /// A standard edit workitem (with ReactToToolbarCommands = true)
        /// </summary>
        public const string StandardEditWorkItem = "Torderel.Irw.SystemComponents.StandardUI.StandardEditWorkItem";

        /// <summary>
        /// A toolwindow explorer workitem with protected access to ToolWindow tool window management for which a dynamic workspace is generated 
        /// </summary>
        public const string ContextLinkExplorerWorkItem = "Torderel.Irw.SystemComponents.StandardUI.ContextLinkExplorerWorkItem";

        /// <summary>
        /// A toolwindow explorer workitem with protected access to toolwindow management.
        /// </summary>
        public const string DataQualityExplorerWorkItem = "Torderel.Irw.SystemComponents.StandardUI.DataQualityExplorerWorkItem";

        /// <summary>
        /// A toolwindow explorer workitem with protected access to toolwindow management.
        /// </summary>
        public const string DetailsExplorerWorkItem = "Torderel.Irw.SystemComponents.StandardUI.DetailsExplorerWorkItem";

        /// <summary>
        /// The workitem of the details navigator.
        /// </summary>
        public const string DetailsNavigatorWorkItem = "Torderel.Irw.SystemComponents.StandardUI.DetailsNavigatorWorkItem";

        /// <summary>
        /// The workitem of the help explorer.
        /// </summary>
        public const string HelpExplorerWorkItem = "Torderel.Irw.SystemComponents.StandardUI.HelpExplorerWorkItem";

        /// <summary>
        /// The workitem of the extended filter.
        /// </summary>
        public const string ExtendedFilterWorkItem = "Torderel.Irw.SystemComponents.StandardUI.ExtendedFilterWorkItem";

        /// <summary>
        /// Shows a filter view which can be used to select a filter. 
        /// </summary>
        public const string FilterSelectButtonWorkItem = "Torderel.Irw.SystemComponents.StandardUI.Interface.Workflow.FilterSelectButtonWorkItem";

        /// <summary>
        /// Shows a window in which filters can be selected and edited
        /// </summary>
        public const string FilterDialogWorkItem = "Torderel.Irw.SystemComponents.StandardUI.FilterDialogWorkItem";

        /// <summary>
        /// This workitem can be used to set the focus on a specific view depending on the focused view.
        /// </summary>
        public const string MoveFocusWorkItem = "Torderel.Irw.SystemComponents.StandardUI.MoveFocusWorkItem";

        /// <summary>
        /// Used as an Explorer which display the current Notepad from NotepadManager 
        /// </summary>
        public const string NotepadWorkItem = "Torderel.Irw.SystemComponents.StandardUI.NotepadWorkItem";

        /// <summary>
        /// Contains key constant for the notice explorer.
        /// </summary> 
        public const string NoticeExplorerWorkItem = "Torderel.Irw.SystemComponents.StandardUI.NoticeExplorerWorkItem";

        /// <summary>
        /// A toolwindow explorer workitem with protected access to toolwindow management.
        /// </summary>
        public const string PropertyExplorerWorkItem = "Torderel.Irw.SystemComponents.StandardUI.PropertyExplorerWorkItem";

        /// <summary>
        /// The workitem of the property navigator.
        /// </summary>
        public const string PropertyNavigatorWorkItem = "Torderel.Irw.SystemComponents.StandardUI.PropertyNavigatorWorkItem";

        /// <summary>
        /// The workitem of the rotation mode.
        /// </summary>
        public const string RotationModeWorkItem = "Torderel.Irw.SystemComponents.StandardUI.RotationModeWorkItem";

        /// <summary>
        /// This is a simple tool window you can use to start with
        /// </summary>
        public const string SimpleToolWindowWorkItem = "Torderel.Irw.SystemComponents.StandardUI.SimpleToolWindowWorkItem";

        /// <summary>
        /// The workitem of the master data details explorer.
        /// </summary>
        public const string StammdatenDetailsExplorerWorkItem = "Torderel.Irw.SystemComponents.StandardUI.StammdatenDetailsExplorerWorkItem";

        /// <summary>
        /// Workitem that returns the status bar and registers to events (e.g. Change of status text).
        /// </summary>
        public const string StandardStatusBarWorkItem = "Torderel.Irw.SystemComponents.StandardUI.StandardStatusBarWorkItem";

        /// <summary>
        /// The workitem of the default status of the standard window menu.
        /// </summary>
        public const string StandardWindowMenuDefaultStatusWorkItem = "Torderel.Irw.SystemComponents.StandardUI.StandardWindowMenuDefaultStatusWorkItem";

        /// <summary>
        /// The workitem of the standard window menu.
        /// </summary>
        public const string StandardWindowMenuWorkItem = "Torderel.Irw.SystemComponents.StandardUI.StandardWindowMenuWorkItem";

        /// <summary>
        /// This Workitem can be used to toggle the theatre mode from another workitem.
        /// The theatre mode hides the toolwindows (reduced clutter).
        /// </summary>
        public const string TheatreModeWorkItem = "Torderel.Irw.SystemComponents.StandardUI.TheatreModeWorkItem";

        /// <summary>
        /// This workitem creates a valid history as tool windows.
        /// </summary>       
        public const string ValidHistoryExplorerWorkItem = "Torderel.Irw.SystemComponents.StandardUI.ValidHistoryExplorerWorkItem";

        /// <summary>
        /// A workitem with standard operation buttons.
        /// This constant represents the workitem name.
        /// </summary>
        public const string WizardWorkItem = "Torderel.Irw.SystemComponents.StandardUI.WizardWorkItem";

        /// <summary>
        /// The workitem of the template wizard.
        /// </summary>
        public const string TemplateWizardWorkItem = "Torderel.Irw.SystemComponents.StandardUI.TemplateWizardWorkItem";

        /// <summary>
        /// The navigator workitem is used to dynamically create a window by using the given
        /// smartpart
        /// </summary>
        public const string UniversalNavigatorWorkItem = "Torderel.Irw.SystemComponents.StandardUI.UniversalNavigatorWorkItem";

        /// <summary>
        /// The workitem for saving the data inventory.
        /// </summary>
        public const string SaveDataInventoryWorkItem = "Torderel.Irw.SystemComponents.StandardUI.SaveDataInventoryWorkItem";

        /// <summary>
        /// The workitem of the standard selection.
        /// </summary>
        public const string StandardSelectionWorkItem = "Torderel.Irw.SystemComponents.StandardUI.StandardSelectionWorkItem";

        /// <summary>
        /// The workitem of the password checker.
        /// </summary>
        public const string KrPwdPasswortCheckerWorkItem = "Torderel.Irw.SystemComponents.StandardUI.KrPwdPasswortCheckerWorkItem";
    }
}
