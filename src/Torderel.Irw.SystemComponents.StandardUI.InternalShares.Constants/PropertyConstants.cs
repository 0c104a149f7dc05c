namespace Torderel.Irw.SystemComponents.StandardUI.InternalShares.Constants
{
    /// <summary>Property key constants for StandardUI.</summary>
    public static class PropertyConstants
    {
        /// <summary>The standard browsing list changed.</summary>
        public const string StandardBrowsingListChanged = "Torderel.Irw.SystemComponents.Presentation.StandardBrowsing.ListChanged";

        /// <summary>The standard browsing setup changed.</summary>
        public const string StandardBrowsingSetupChanged = "Torderel.Irw.SystemComponents.Presentation.StandardBrowsing.SetupChanged";

        /// <summary>The standard edit setup changed.</summary>
        public const string StandardEditSetupChanged = "Torderel.Irw.SystemComponents.Presentation.StandardEdit.SetupChanged";

        /// <summary>The standard edit navigator changed.</summary>
        public const string StandardEditNavigatorListChanged = "Torderel.Irw.SystemComponents.Presentation.StandardEdit.NavigatorListChanged";

        /// <summary>The display text constant.</summary>
        public const string DisplayTextChanged = "Torderel.Irw.SystemComponents.Presentation.EmptyView.DisplayTextChanged";

        // -- Import/Export --
        /// <summary>The ddb button enable property key.</summary>
        public const string EnableDropDownButton = "Torderel.Irw.SystemComponentsImportExport.Presentation.EnableDropDownButton";

        /// <summary>The import/export button enable property key.</summary>
        public const string EnableMainActionButton = "Torderel.Irw.SystemComponentsImportExport.Presentation.EnableMainActionButton";

        /// <summary>The save button enable property key (import/export).</summary>
        public const string EnableSaveButton = "Torderel.Irw.SystemComponentsImportExport.Presentation.EnableSaveButton";

        /// <summary>The user button enable property key (template wizard import/export)</summary>
        public const string EnableUserButton = "Torderel.Irw.SystemComponentsImportExport.Presentation.EnableUserButton";

        /// <summary>Property key constant to set the <c>Window.Title</c> property.</summary>
        public const string WindowTitle = "Torderel.Irw.SystemComponentsImportExport.Presentation.WindowTitle";

        /// <summary>
        /// Sets the dictionary for one step of the wizard.
        /// From withing a step to be updated
        /// </summary>
        public const string ChangeStepDictionaryData = "Torderel.Irw.SystemComponentsImportExport.Presentation.ChangeStepDictionaryData";

        /// <summary>
        /// Hides or shows a step in the navigation-list.
        /// From within a step to be updated
        /// </summary>
        public const string WizardStepVisibility = "Torderel.Irw.SystemComponentsImportExport.Presentation.WizardStepVisibility";

        /// <summary>
        /// Freeze current step and do not change step on notification of step dependency mechnism.
        /// From withing the controller of the wizard to anyone that handles this message.
        /// </summary>
        public const string WizardFreezeCurrentStep = "Torderel.Irw.SystemComponentsImportExport.Presentation.WizardFreezeCurrentStep";

        /// <summary>
        /// Selects a step of the wizard, using the index (Int32)
        /// </summary>
        public const string WizardSelectStep = "Torderel.Irw.SystemComponentsImportExport.Presentation.WizardSelectStep";

        /// <summary>
        /// Begins an update to the wizard.
        /// Resetting the list will clean up the dependency-tree, which is not desired.
        /// Therefore for adding/removing steps, we use this message
        /// </summary>
        public const string WizardBeginUpdate = "Torderel.Irw.SystemComponentsImportExport.Presentation.WizardBeginUpdate";
    }
}
