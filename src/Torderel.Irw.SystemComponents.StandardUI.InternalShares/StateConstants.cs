/*
 * String keys grouped by area: standard edit and browsing, the context-link, details and property
 * navigators, help, the wizard's window options, buttons, steps and layout, filter selection and
 * the extended filter view, the universal navigator, the standard selection dialog and the
 * template wizard. Each is a public const whose text is compiled into its callers, and the key is
 * the text, not the constant's name. Prefixes differ from group to group, so a new key should copy
 * the prefix of the group it joins.
 */
namespace Torderel.Irw.SystemComponents.StandardUI.InternalShares
{
	public static class StateConstants
	{
		/// <summary>
		/// The standard edit keys cover the binding item and setup. StandardEditNavigatorList
		/// belongs with them by name, although it comes after the browsing keys.
		/// </summary>
		public const string StandardEditBindingItem = "Torderel.Irw.SystemComponents.StandardUI.InternalShares.StandardEditBindingItem";
		public const string StandardEditSetup = "Torderel.Irw.SystemComponents.StandardUI.InternalShares.StandardEditSetup";
		/// <summary>
		/// The standard browsing keys cover setup, the list, the grid selection and the action
		/// status delegates, and they share the InternalShares prefix of the edit keys.
		/// </summary>
		public const string StandardBrowsingSetup = "Torderel.Irw.SystemComponents.StandardUI.InternalShares.StandardBrowsingSetup";
		public const string StandardBrowsingList = "Torderel.Irw.SystemComponents.StandardUI.InternalShares.StandardBrowsingList";
		public const string StandardBrowsingGetGridSelection = "Torderel.Irw.SystemComponents.StandardUI.InternalShares.StandardBrowsingGetGridSelection";
		public const string StandardBrowsingActionStatusDelegates = "Torderel.Irw.SystemComponents.StandardUI.InternalShares.StandardBrowsingActionStatusDelegates";
		public const string StandardEditNavigatorList = "Torderel.Irw.SystemComponents.StandardUI.InternalShares.StandardEditNavigatorList";
		/// <summary>
		/// Each navigator area pairs a PageDictionary key with a PageKey key: context links here,
		/// details at DetailsNavigatorPage* and properties at PropertyNavigatorPage*.
		/// ContextLinkPage is an extra singular key that only the context-link area has.
		/// </summary>
		public const string ContextLinksPageDictionary = "Torderel.Irw.SystemComponents.StandardUI.InternalShares.ContextLinksPageDictionary";
		public const string ContextLinksPageKey = "Torderel.Irw.SystemComponents.StandardUI.InternalShares.ContextLinksPageKey";
		public const string ContextLinkPage = "Torderel.Irw.SystemComponents.StandardUI.InternalShares.ContextLinkPage";
		public const string DetailsNavigatorPageDictionary = "Torderel.Irw.SystemComponents.StandardUI.InternalShares.DetailsNavigatorPageDictionary";
		public const string DetailsNavigatorPageKey = "Torderel.Irw.SystemComponents.StandardUI.InternalShares.DetailsNavigatorPageKey";
		/// <summary>
		/// EmptySmartPartText shares the EmptySmartPart name of the smart part key in
		/// SmartPartConstants, but the two strings differ in their last segment.
		/// </summary>
		public const string EmptySmartPartText = "Torderel.Irw.SystemComponents.StandardUI.InternalShares.EmptySmartPartText";
		public const string PropertyNavigatorPageDictionary = "Torderel.Irw.SystemComponents.StandardUI.InternalShares.PropertyNavigatorPageDictionary";
		public const string PropertyNavigatorPageKey = "Torderel.Irw.SystemComponents.StandardUI.InternalShares.PropertyNavigatorPageKey";

		/// <summary>
		/// HelpManager keeps the InternalShares prefix of the navigator keys above instead of a
		/// help-specific segment.
		/// </summary>
		public const string HelpManager = "Torderel.Irw.SystemComponents.StandardUI.InternalShares.HelpManager";

        /// <summary>
        /// Wizard window options for minimising, freezing the current step, modal display and
        /// topmost. These and the wizard keys below use the
        /// BusinessComponents.Common.Common.InternalShares.Wizard prefix, although this class
        /// belongs to SystemComponents.
        /// </summary>
        public const string WizardAllowMinimize = "Torderel.Irw.BusinessComponents.Common.Common.InternalShares.Wizard.WizardAllowMinimize";
        public const string WizardFreezeCurrentStep = "Torderel.Irw.BusinessComponents.Common.Common.InternalShares.Wizard.WizardFreezeCurrentStep";
        public const string WizardShowModal = "Torderel.Irw.BusinessComponents.Common.Common.InternalShares.Wizard.WizardShowModal";
        public const string WizardTopmost = "Torderel.Irw.BusinessComponents.Common.Common.InternalShares.Wizard.WizardTopmost";
        /// <summary>
        /// Wizard button keys come in pairs, a PresentationKey and a PresentationResourceDataKey
        /// for each element: save, user, back, background image, cancel, check box, finish, help,
        /// next and the wizard itself. Adding an element means adding both halves. The save and
        /// user values leave out the Wizard that their constant names start with.
        /// </summary>
        public const string WizardSaveButtonPresentationKey = "Torderel.Irw.BusinessComponents.Common.Common.InternalShares.Wizard.SaveButtonPresentationKey";
        public const string WizardSaveButtonPresentationResourceDataKey = "Torderel.Irw.BusinessComponents.Common.Common.InternalShares.Wizard.SaveButtonPresentationResourceDataKey";
        public const string WizardUserButtonPresentationKey = "Torderel.Irw.BusinessComponents.Common.Common.InternalShares.Wizard.UserButtonPresentationKey";
        public const string WizardUserButtonPresentationResourceDataKey = "Torderel.Irw.BusinessComponents.Common.Common.InternalShares.Wizard.UserButtonPresentationResourceDataKey";
        public const string BackButtonPresentationKey = "Torderel.Irw.BusinessComponents.Common.Common.InternalShares.Wizard.BackButtonPresentationKey";
        public const string BackButtonPresentationResourceDataKey = "Torderel.Irw.BusinessComponents.Common.Common.InternalShares.Wizard.BackButtonPresentationResourceDataKey";
        public const string BackgroundImagePresentationKey = "Torderel.Irw.BusinessComponents.Common.Common.InternalShares.Wizard.BackgroundImagePresentationKey";
        public const string BackgroundImagePresentationResourceDataKey = "Torderel.Irw.BusinessComponents.Common.Common.InternalShares.Wizard.BackgroundImagePresentationResourceDataKey";
        /// <summary>
        /// BiggestSizeSmartPart sits alone among the button pairs and has no resource-data partner.
        /// </summary>
        public const string BiggestSizeSmartPart = "Torderel.Irw.BusinessComponents.Common.Common.InternalShares.Wizard.BiggestSizeSmartPart";
        public const string CancelButtonPresentationKey = "Torderel.Irw.BusinessComponents.Common.Common.InternalShares.Wizard.CancelButtonPresentationKey";
        public const string CancelButtonPresentationResourceDataKey = "Torderel.Irw.BusinessComponents.Common.Common.InternalShares.Wizard.CancelButtonPresentationResourceDataKey";
        public const string CheckBoxPresentationKey = "Torderel.Irw.BusinessComponents.Common.Common.InternalShares.Wizard.CheckBoxPresentationKey";
        public const string CheckBoxPresentationResourceDataKey = "Torderel.Irw.BusinessComponents.Common.Common.InternalShares.Wizard.CheckBoxPresentationResourceDataKey";
        /// <summary>
        /// Four enable keys, one each for the drop-down, main-action, save and user buttons. The
        /// back, cancel, finish, help and next buttons have no enable key here.
        /// </summary>
        public const string EnableDropDownButton = "Torderel.Irw.BusinessComponents.Common.Common.InternalShares.Wizard.EnableDropDownButton";
        public const string EnableMainActionButton = "Torderel.Irw.BusinessComponents.Common.Common.InternalShares.Wizard.EnableMainActionButton";
        public const string EnableSaveButton = "Torderel.Irw.BusinessComponents.Common.Common.InternalShares.Wizard.EnableSaveButton";
        public const string EnableUserButton = "Torderel.Irw.BusinessComponents.Common.Common.InternalShares.Wizard.EnableUserButton";
        public const string FinishButtonPresentationKey = "Torderel.Irw.BusinessComponents.Common.Common.InternalShares.Wizard.FinishButtonPresentationKey";
        public const string FinishButtonPresentationResourceDataKey = "Torderel.Irw.BusinessComponents.Common.Common.InternalShares.Wizard.FinishButtonPresentationResourceDataKey";
        public const string HelpButtonPresentationKey = "Torderel.Irw.BusinessComponents.Common.Common.InternalShares.Wizard.HelpButtonPresentationKey";
        public const string HelpButtonPresentationResourceDataKey = "Torderel.Irw.BusinessComponents.Common.Common.InternalShares.Wizard.HelpButtonPresentationResourceDataKey";
        public const string NextButtonPresentationKey = "Torderel.Irw.BusinessComponents.Common.Common.InternalShares.Wizard.NextButtonPresentationKey";
        public const string NextButtonPresentationResourceDataKey = "Torderel.Irw.BusinessComponents.Common.Common.InternalShares.Wizard.NextButtonPresentationResourceDataKey";
        /// <summary>
        /// StepDictionaryData, ChangeStepDictionaryData and StepToActivate are three distinct keys;
        /// the first two differ only by the Change prefix, in both name and value.
        /// </summary>
        public const string StepDictionaryData = "Torderel.Irw.BusinessComponents.Common.Common.InternalShares.Wizard.StepDictionaryData";
        public const string ChangeStepDictionaryData = "Torderel.Irw.BusinessComponents.Common.Common.InternalShares.Wizard.ChangeStepDictionaryData";
        public const string StepToActivate = "Torderel.Irw.BusinessComponents.Common.Common.InternalShares.Wizard.StepToActivate";
        /// <summary>
        /// WindowTitle has a general name, but its value carries the Wizard segment, so it cannot
        /// clash with a title key from another area.
        /// </summary>
        public const string WindowTitle = "Torderel.Irw.BusinessComponents.Common.Common.InternalShares.Wizard.WindowTitle";
        public const string WizardPresentationKey = "Torderel.Irw.BusinessComponents.Common.Common.InternalShares.Wizard.WizardPresentationKey";
        public const string WizardPresentationResourceDataKey = "Torderel.Irw.BusinessComponents.Common.Common.InternalShares.Wizard.WizardPresentationResourceDataKey";
        /// <summary>
        /// Layout keys for the step text lines, the splitter distance and the step info height.
        /// WizardSelectionMode follows them.
        /// </summary>
        public const string StepTextMoreLines = "Torderel.Irw.BusinessComponents.Common.Common.InternalShares.Wizard.StepTextMoreLines";
        public const string SplitterDistance = "Torderel.Irw.BusinessComponents.Common.Common.InternalShares.Wizard.SplitterDistance";
        public const string HeightStepInfo = "Torderel.Irw.BusinessComponents.Common.Common.InternalShares.Wizard.HeightStepInfo";
        public const string WizardSelectionMode = "Torderel.Irw.BusinessComponents.Common.Common.InternalShares.Wizard.WizardSelectionMode";
        /// <summary>
        /// Numbered drop keys, one resource-data key and one presentation key for each of drops 1
        /// to 3. The values spell Dropdown with a lower-case d and differ from
        /// ResourceConstants.DropDownButtonButtonDrop1 to 3.
        /// </summary>
        public const string DropDownButtonDrop1ResourceDataKey = "Torderel.Irw.BusinessComponents.Common.Common.InternalShares.Wizard.DropdownButtonDrop1ResourceDataKey";
        public const string DropDownButtonDrop2ResourceDataKey = "Torderel.Irw.BusinessComponents.Common.Common.InternalShares.Wizard.DropdownButtonDrop2ResourceDataKey";
        public const string DropDownButtonDrop3ResourceDataKey = "Torderel.Irw.BusinessComponents.Common.Common.InternalShares.Wizard.DropdownButtonDrop3ResourceDataKey";
        public const string DropDownButtonDrop1PresentationKey = "Torderel.Irw.BusinessComponents.Common.Common.InternalShares.Wizard.DropdownButtonDrop1PresentationKey";
        public const string DropDownButtonDrop2PresentationKey = "Torderel.Irw.BusinessComponents.Common.Common.InternalShares.Wizard.DropdownButtonDrop2PresentationKey";
        public const string DropDownButtonDrop3PresentationKey = "Torderel.Irw.BusinessComponents.Common.Common.InternalShares.Wizard.DropdownButtonDrop3PresentationKey";
        /// <summary>
        /// Wizard switches for step visibility, style, step selection, skipping the current step's
        /// validation and beginning an update.
        /// </summary>
        public const string WizardStepVisibility = "Torderel.Irw.BusinessComponents.Common.Common.InternalShares.Wizard.WizardStepVisibility";
        public const string WizardStyle = "Torderel.Irw.BusinessComponents.Common.Common.InternalShares.Wizard.WizardStyle";
        public const string WizardSelectStep = "Torderel.Irw.BusinessComponents.Common.Common.InternalShares.Wizard.WizardSelectStep";
        public const string WizardSkipCurrentStepValidation = "Torderel.Irw.BusinessComponents.Common.Common.InternalShares.Wizard.WizardSkipCurrentStepValidation";
        public const string WizardBeginUpdate = "Torderel.Irw.BusinessComponents.Common.Common.InternalShares.Wizard.WizardBeginUpdate";
        /// <summary>
        /// ViewNameExtension sits under SystemComponents.StandardUI.Wizard rather than the
        /// BusinessComponents prefix of the keys around it. HelpConfigurationExtension goes back to
        /// that prefix.
        /// </summary>
        public const string ViewNameExtension = "Torderel.Irw.SystemComponents.StandardUI.Wizard.ViewNameExtension";
        public const string HelpConfigurationExtension = "Torderel.Irw.BusinessComponents.Common.Common.InternalShares.Wizard.HelpConfigurationExtension";

        /// <summary>
        /// The filter selection keys use the bare SystemComponents.StandardUI prefix with no view
        /// segment, and several values do not echo their names: FilterModalButton ends in
        /// FilterDialogButtons and FilterSelectionParams ends in FilterSelectButtonParams.
        /// </summary>
        public const string FilterSelectionPresentations = "Torderel.Irw.SystemComponents.StandardUI.FilterSelectionPresentations";
        public const string FilterName = "Torderel.Irw.SystemComponents.StandardUI.FilterName";
        public const string ShowFilterName = "Torderel.Irw.SystemComponents.StandardUI.ShowFilterName";
        public const string FilterComment = "Torderel.Irw.SystemComponents.StandardUI.FilterComment";
        public const string FilterActualName = "Torderel.Irw.SystemComponents.StandardUI.FilterComment";
        public const string FilterDialogEditable = "Torderel.Irw.SystemComponents.StandardUI.FilterDialogEditable";
        public const string SelectedFilter = "Torderel.Irw.SystemComponents.StandardUI.SelectedFilter";
        public const string FilterModalList = "Torderel.Irw.SystemComponents.StandardUI.FilterModalList";
        public const string FilterModalTitle = "Torderel.Irw.SystemComponents.StandardUI.FilterModalTitle";
        public const string FilterModalButton = "Torderel.Irw.SystemComponents.StandardUI.FilterDialogButtons";
        public const string FilterSelectionCommandBarKeys = "Torderel.Irw.SystemComponents.StandardUI.FilterSelectionCommandBarKeys";
        public const string FilterSelectionParams = "Torderel.Irw.SystemComponents.StandardUI.FilterSelectButtonParams";
        public const string IndivFilterTextExtension = "Torderel.Irw.SystemComponents.StandardUI.IndivFilterTextExtension";
        public const string NoFilterTextExtension = "Torderel.Irw.SystemComponents.StandardUI.NoFilterTextExtension";
        /// <summary>
        /// ControlName belongs to this bare-prefix group, while ControlHeight and ControlWidth
        /// below sit under ExtendedFilterView.
        /// </summary>
        public const string ControlName = "Torderel.Irw.SystemComponents.StandardUI.ControlName";

        /// <summary>
        /// The extended filter view keys share the ExtendedFilterView segment. GetCurrentFilter
        /// here is a different string from EventConstants.GetCurrentFilter, which uses
        /// ExtendedFilterControl, so always qualify it with its class.
        /// </summary>
        public const string ExtendedFilterColumnHeader = "Torderel.Irw.SystemComponents.StandardUI.ExtendedFilterView.ExtendedFilterColumnHeader";
        public const string EditableFilter = "Torderel.Irw.SystemComponents.StandardUI.ExtendedFilterView.EditableFilter";
        public const string SetCurrentFilter = "Torderel.Irw.SystemComponents.StandardUI.ExtendedFilterView.SetCurrentFilter";
        public const string GetCurrentFilter = "Torderel.Irw.SystemComponents.StandardUI.ExtendedFilterView.GetCurrentFilter";
        public const string FilterContext = "Torderel.Irw.SystemComponents.StandardUI.ExtendedFilterView.FilterContext";
        public const string NRShowConditions = "Torderel.Irw.SystemComponents.StandardUI.ExtendedFilterView.NRShowConditions";
        /// <summary>
        /// ControlHeight and ControlWidth carry the ExtendedFilterView segment in their values, so
        /// despite their general names they stay separate from size keys in other areas.
        /// </summary>
        public const string ControlHeight = "Torderel.Irw.SystemComponents.StandardUI.ExtendedFilterView.ControlHeight";
        public const string ControlWidth = "Torderel.Irw.SystemComponents.StandardUI.ExtendedFilterView.ControlWidth";
        public const string NrUsedFilterCondition = "Torderel.Irw.SystemComponents.StandardUI.ExtendedFilterView.NrUsedFilterCondition";
        public const string NrUsedFilterConditionEvent = "Torderel.Irw.SystemComponents.StandardUI.ExtendedFilterView.NrUsedFilterConditionEvent";
        /// <summary>
        /// AdditionalInput and FilterDialogAdditionalInput are separate keys; the FilterDialog ones
        /// add that prefix in both name and value.
        /// </summary>
        public const string AdditionalInfo = "Torderel.Irw.SystemComponents.StandardUI.ExtendedFilterView.AdditionalInfo";
        public const string AdditionalInput = "Torderel.Irw.SystemComponents.StandardUI.ExtendedFilterView.AdditionalInput";
        public const string FilterDialogAdditionalInput = "Torderel.Irw.SystemComponents.StandardUI.ExtendedFilterView.FilterDialogAdditionalInput";
        public const string FilterDialogShowAdditionalInput = "Torderel.Irw.SystemComponents.StandardUI.ExtendedFilterView.FilterDialogShowAdditionalInput";
        public const string ExtendedFilterReadOnly = "Torderel.Irw.SystemComponents.StandardUI.ExtendedFilterView.ExtendedFilterReadOnly";
        public const string ExtendedFilterParams = "Torderel.Irw.SystemComponents.StandardUI.ExtendedFilterView.ExtendedFilterParams";

        /// <summary>
        /// The universal navigator keys use the bare SystemComponents.StandardUI prefix, unlike
        /// UniNavControlEvent in EventConstants, which adds InternalShares.UniversalNavigator.
        /// </summary>
        public const string UniversalNavigatorControls = "Torderel.Irw.SystemComponents.StandardUI.UniversalNavigatorControls";
        public const string UniversalNavigatorZeroMargin = "Torderel.Irw.SystemComponents.StandardUI.UniversalNavigatorZeroMargin";
        public const string UniversalNavigatorItemsList = "Torderel.Irw.SystemComponents.StandardUI.UniversalNavigatorItemsList";
        public const string UniversalNavigatorComboBoxParams = "Torderel.Irw.SystemComponents.StandardUI.UniversalNavigatorComboBoxParams";
        public const string UniversalNavigatorSelectedItems = "Torderel.Irw.SystemComponents.StandardUI.UniversalNavigatorSelectedItems";
        public const string UniversalNavigatorUseEvents = "Torderel.Irw.SystemComponents.StandardUI.UniversalNavigatorUseEvents";
        public const string UniversalNavigatorButtonPickerParams = "Torderel.Irw.SystemComponents.StandardUI.UniversalNavigatorButtonPickerParams";

        /// <summary>
        /// StandardSelectionDialogSetup also uses the bare prefix, without the StandardSelection
        /// segment found in the DialogClosing topic.
        /// </summary>
        public const string StandardSelectionDialogSetup = "Torderel.Irw.SystemComponents.StandardUI.StandardSelectionDialogSetup";

        /// <summary>
        /// This key uses the BusinessComponents TemplateWizard prefix, while the template wizard
        /// topics in EventConstants use SystemComponents.StandardUI.TemplateWizard.
        /// </summary>
        public const string TemplateWizardAutoConfigSteps = "Torderel.Irw.BusinessComponents.Common.Common.InternalShares.TemplateWizard.TemplateWizardAutoConfigSteps";
	}
}
