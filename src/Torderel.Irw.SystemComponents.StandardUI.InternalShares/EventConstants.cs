/*
 * String constants that name UI topics for the standard edit and browsing screens, tool windows,
 * detail and property explorers, wizards, filter dialogs, the universal navigator, the selection
 * dialog and the template wizard. Each value is a public const, so the compiler copies the text
 * into every assembly that uses it. Changing a value means rebuilding all of those assemblies;
 * otherwise publishers and listeners end up holding different strings.
 */
namespace Torderel.Irw.SystemComponents.StandardUI.InternalShares
{
	public static class EventConstants
	{
		/// <summary>
		/// The edit-screen topics share the StandardEdit segment. SaveClicked and SavingClicked are
		/// distinct strings, so one cannot stand in for the other.
		/// </summary>
		public const string NavigatTo = "topic://Torderel.Irw.SystemComponents.StandardUI.StandardEdit.NavigatTo";
		public const string SaveClicked = "topic://Torderel.Irw.SystemComponents.StandardUI.StandardEdit.SaveClicked";
		public const string SavingClicked = "topic://Torderel.Irw.SystemComponents.StandardUI.StandardEdit.SavingClicked";
		public const string CancelClicked = "topic://Torderel.Irw.SystemComponents.StandardUI.StandardEdit.CancelClicked";
		/// <summary>
		/// The browsing-grid topics, down to ContextMenuCreated, share the StandardBrowsing
		/// segment.
		/// </summary>
		public const string SelectedRowDoubleClicked = "topic://Torderel.Irw.SystemComponents.StandardUI.StandardBrowsing.SelectedRowDoubleClicked";
		public const string DeleteClicked = "topic://Torderel.Irw.SystemComponents.StandardUI.StandardBrowsing.DeleteClicked";
		public const string RefreshClicked = "topic://Torderel.Irw.SystemComponents.StandardUI.StandardBrowsing.RefreshClicked";
		public const string SelectionChanging = "topic://Torderel.Irw.SystemComponents.StandardUI.StandardBrowsing.SelectionChanging";
		public const string AddNewClicked = "topic://Torderel.Irw.SystemComponents.StandardUI.StandardBrowsing.AddNewClicked";
		public const string SelectionChanged = "topic://Torderel.Irw.SystemComponents.StandardUI.StandardBrowsing.SelectionChanged";
		public const string ClearSelection = "topic://Torderel.Irw.SystemComponents.StandardUI.StandardBrowsing.ClearSelection";
		public const string GetSelection = "topic://Torderel.Irw.SystemComponents.StandardUI.StandardBrowsing.GetSelection";
		public const string InitializeLayout = "topic://Torderel.Irw.SystemComponents.StandardUI.StandardBrowsing.InitializeLayout";
		public const string GridCreated = "topic://Torderel.Irw.SystemComponents.StandardUI.StandardBrowsing.GridCreated";
        public const string LoadAndBindDataCompleted = "topic://Torderel.Irw.SystemComponents.StandardUI.StandardBrowsing.LoadAndBindDataCompleted";
        public const string ContextMenuCreated = "topic://Torderel.Irw.SystemComponents.StandardUI.StandardBrowsing.ContextMenuCreated";
		/// <summary>
		/// This is the only topic under the ToolWindows segment.
		/// </summary>
		public const string RequestUntoggleTheaterMode = "topic://Torderel.Irw.SystemComponents.StandardUI.ToolWindows.RequestUntoggleTheaterMode";
		/// <summary>
		/// DetailSelected and SelectDetail differ only in their last segment, as PropertySelected
		/// and SelectProperty do further down, so each pair names two separate topics.
		/// </summary>
		public const string DetailSelected = "topic://Torderel.Irw.SystemComponents.StandardUI.InternalShares.DetailSelected";
        public const string SelectDetail = "topic://Torderel.Irw.SystemComponents.StandardUI.InternalShares.SelectDetail";
		/// <summary>
		/// This value has an extra ContextLinkExplorer segment before its event name, which its
		/// InternalShares neighbours do not have.
		/// </summary>
		public const string BeforeActionExecuted = "topic://Torderel.Irw.SystemComponents.StandardUI.InternalShares.ContextLinkExplorer.BeforeActionExecuted";
		public const string PropertySelected = "topic://Torderel.Irw.SystemComponents.StandardUI.InternalShares.PropertySelected";
        public const string SelectProperty = "topic://Torderel.Irw.SystemComponents.StandardUI.InternalShares.SelectProperty";
        public const string PublishRefreshButtonStates = "topic://Torderel.IrwBasis.SystemComponents.StandardUI.Wizard.RefreshButtonStates";
        public const string CheckBoxCloseCheckedChanged = "topic://Torderel.Irw.BusinessComponents.Common.Common.InternalShares.Wizard.CheckBoxCloseCheckedChanged";
        public const string StepSelected = "topic://Torderel.Irw.BusinessComponents.Common.Common.InternalShares.Wizard.StepSelected";
        public const string StepValidating = "topic://Torderel.Irw.BusinessComponents.Common.Common.InternalShares.Wizard.StepValidating";
        public const string WizardCanceled = "topic://Torderel.Irw.BusinessComponents.Common.Common.InternalShares.Wizard.WizardCanceled";
        public const string WizardFinished = "topic://Torderel.Irw.BusinessComponents.Common.Common.InternalShares.Wizard.WizardFinished";
        public const string WizardSaved = "topic://Torderel.Irw.BusinessComponents.Common.Common.InternalShares.Wizard.WizardSaved";
        public const string WizardUserButtonClicked = "topic://Torderel.Irw.BusinessComponents.Common.Common.InternalShares.Wizard.WizardUserButtonClicked";
        public const string WizardOnLoaded = "topic://Torderel.Irw.BusinessComponents.Common.Common.InternalShares.Wizard.WizardOnLoaded";
        public const string WizardDropDownButtonClicked = "topic://Torderel.Irw.BusinessComponents.Common.Common.InternalShares.Wizard.WizardDropDownButtonClicked";
        public const string GetCurrentFilter = "Torderel.Irw.SystemComponents.StandardUI.ExtendedFilterControl.GetCurrentFilter";
        public const string ResetFilter = "Torderel.Irw.SystemComponents.StandardUI.ExtendedFilterControl.ResetFilter";
        public const string SetFocus = "Torderel.Irw.SystemComponents.StandardUI.ExtendedFilterControl.SetFocus";
        public const string DisableFilterRows = "Torderel.Irw.SystemComponents.StandardUI.ExtendedFilterControl.DisableFilterRows";
        /// <summary>
        /// The filter modal view values end in onOkClicked, onCancelClicked and onValidateFilter
        /// with a lower-case on. The constant names capitalise it, which matters wherever the text
        /// is compared exactly.
        /// </summary>
        public const string FilterOnOkClicked = "Torderel.Irw.SystemComponents.StandardUI.FilterModalView.onOkClicked";
        public const string FilterOnCancelClicked = "Torderel.Irw.SystemComponents.StandardUI.FilterModalView.onCancelClicked";
        public const string FilterOnValidateFilter = "Torderel.Irw.SystemComponents.StandardUI.FilterModalView.onValidateFilter";
        public const string FilterOnDropDownClick = "Torderel.Irw.SystemComponents.StandardUI.FilterOnDropDownClick";
        public const string FilterOnExecute = "Torderel.Irw.SystemComponents.StandardUI.FilterOnExectue";
        public const string FilterAdditionalInputChanged = "Torderel.Irw.SystemCompontents.StandardUI.FilterAdditionalInputChange";
        public const string FilterErrorProviderOn = "Torderel.Irw.SystemCompontents.StandardUI.FilterErrorProviderOn";
        public const string FilterOnEditableFilterReset = "Torderel.Irw.SystemCompontents.StandardUI.FilterOnEditableFilterReset";
        /// <summary>
        /// UniNavControlEvent shares the UniversalNavigator wording of the navigator keys in
        /// StateConstants, but its value adds an InternalShares.UniversalNavigator path that those
        /// keys do not have.
        /// </summary>
        public const string UniNavControlEvent = "Torderel.Irw.SystemComponents.StandardUI.InternalShares.UniversalNavigator.ControlEvent";
        public const string StandardSelectionDialogClosing = "Torderel.Irw.SystemComponents.StandardUI.StandardSelection.DialogClosing";
        /// <summary>
        /// Both template wizard topics sit under SystemComponents.StandardUI.TemplateWizard,
        /// whereas StateConstants.TemplateWizardAutoConfigSteps uses the BusinessComponents prefix.
        /// </summary>
        public const string TemplateWizardStepsChanged = "Torderel.Irw.SystemComponents.StandardUI.TemplateWizard.TemplateWizardStepsChanged";
        public const string AutoStepCheckedChanged = "Torderel.Irw.SystemComponents.StandardUI.TemplateWizard.AutoStepCheckedChanged";
        /// <summary>
        /// KrPwdPasswortCheckerBeendenClicked sits directly under StandardUI with no view segment,
        /// and shares only its leading name with SmartPartConstants.KrPwdPasswortCheckerSmartPart.
        /// </summary>
        public const string KrPwdPasswortCheckerBeendenClicked = "Torderel.Irw.SystemComponents.StandardUI.KrPwdPasswortCheckerBeendenClicked";
    }
}
