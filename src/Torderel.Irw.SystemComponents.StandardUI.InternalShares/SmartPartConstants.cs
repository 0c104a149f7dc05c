/*
 * String keys for the smart parts of this UI layer: selection, browsing, edit and placeholder
 * parts, status-bar views, navigators and explorers, the wizard and wait dialog, the filter parts
 * and the universal navigator view. Because they are public consts, the text is compiled into each
 * caller.
 */
namespace Torderel.Irw.SystemComponents.StandardUI.InternalShares
{
	public static class SmartPartConstants
	{
		public const string KrPwdPasswortCheckerSmartPart = "Torderel.Irw.SystemComponents.StandardUI.InternalShares.KrPwdPasswortCheckerSmartPart";

        public const string TemplateWizardAutoConfigSmartPartSmartPart = "Torderel.Irw.SystemComponents.StandardUI.InternalShares.TemplateWizardAutoConfigSmartPartSmartPart";

		/// <summary>
		/// StandardSelectionSmartPart, StandardBrowsingSmartPart and StandardEditSmartPart follow
		/// the same Standard naming as the StandardSelection, StandardBrowsing and StandardEdit
		/// segments of the topics in EventConstants.
		/// </summary>
		public const string StandardSelectionSmartPart = "Torderel.Irw.SystemComponents.StandardUI.InternalShares.StandardSelectionSmartPart";

		public const string StandardBrowsingSmartPart = "Torderel.Irw.SystemComponents.StandardUI.InternalShares.StandardBrowsingSmartPart";
		public const string StandardEditSmartPart = "Torderel.Irw.SystemComponents.StandardUI.InternalShares.StandardEditSmartPart";
		public const string NoDataSmartPart = "Torderel.Irw.SystemComponents.StandardUI.InternalShares.NoDataSmartPart";

		/// <summary>
		/// These status-bar keys are separate strings from the panel keys in
		/// StandardStatusBarConstants. The currency and wait-symbol values add a Standard prefix
		/// that their constant names lack, so search by constant rather than by text.
		/// </summary>
		public const string StatusBarBusinessInfoView = "Torderel.Irw.SystemComponents.StandardUI.InternalShares.StatusBarBusinessInfoView";
		public const string StatusBarCurrencyView = "Torderel.Irw.SystemComponents.StandardUI.InternalShares.StandardStatusBarCurrencyView";
		public const string StatusBarWaitSymbolView = "Torderel.Irw.SystemComponents.StandardUI.InternalShares.StandardStatusBarWaitSymbolView";
		public const string StausBarProgressView = "Torderel.Irw.SystemComponents.StandardUI.InternalShares.StausBarProgressSmartPart";

		public const string PropertyNavigatorSmartPart = "Torderel.Irw.SystemComponents.StandardUI.InternalShares.PropertyNavigatorSmartPart";
		public const string DetailsNavigatorSmartPart = "Torderel.Irw.SystemComponents.StandardUI.InternalShares.DetailsNavigatorSmartPart";
		public const string ContextLinkExplorerSmartPart = "Torderel.Irw.SystemComponents.StandardUI.InternalShares.ContextLinkExplorerSmartPart";
		public const string EmptySmartPart = "Torderel.Irw.SystemComponents.StandardUI.InternalShares.EmptySmartPart";

        /// <summary>
        /// WizardSmartPart is the one key here under the BusinessComponents.Common.Common prefix;
        /// every other key sits under SystemComponents.StandardUI.InternalShares.
        /// </summary>
        public const string WizardSmartPart = "Torderel.Irw.BusinessComponents.Common.Common.InternalShares.WizardSmartPart";
        public const string WaitDialogSmartPart = "Torderel.Irw.SystemComponents.StandardUI.InternalShares.WaitDialogSmartPart";

        public const string ExtendedFilterControlSmartPart = "Torderel.Irw.SystemComponents.StandardUI.InternalShares.ExtendedFilterControlSmartPart";
        public const string FilterDialogSmartPart = "Torderel.Irw.SystemComponents.StandardUI.InternalShares.FilterDialogSmartPart";
        public const string FilterSelectionSmartPart = "Torderel.Irw.SystemComponents.StandardUI.InternalShares.FilterSelectionSmartPart";

        public const string UniversalNavigatorView = "Torderel.Irw.SystemComponents.StandardUI.InternalShares.UniversalNavigatorView";
    }
}
