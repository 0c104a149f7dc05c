using Torderel.Irw.Kernel;

namespace Torderel.Irw.SystemComponents.StandardUI.Interface
{
    /// <summary>
    /// Enthält alle Constants der StandardUI.
    /// </summary>
    public static class EventConstants
    {
        #region SimpleSearchProvider, SimpleSearch

        /// <summary>
        /// Events des SimpleSearchProviders.
        /// </summary>
        public const string SimpleSearchProviderSearchStarted = "topic://Torderel.Irw.SystemComponents.StandardUI.SimpleSearchPrivider.Search";

        /// <summary>
        /// Events der SimpleSearch.
        /// </summary>
        public const string SimpleSearchProviderReset = "topic://Torderel.Irw.SystemComponents.StandardUI.SimpleSearch.Reset";

        #endregion

        #region Filtersteuerung

        /// <summary>
        /// Reaktionen auf Events des ExtendedFilterControls.
        /// </summary>
        public const string EnterKeyPressed = "Torderel.Irw.SystemComponents.StandardUI.StandardUI.ExtendedFilterControl.EnterKeyPressed";

        /// <summary>
        /// Topic raised by the extended filter control when the user resets the filter; subscribers
        /// must match this exact string, so renaming it silently breaks the wiring.
        /// </summary>
        public const string ResetFilter = "Torderel.Irw.SystemComponents.StandardUI.StandardUI.ExtendedFilterControl.ResetFilter";

        /// <summary>
        /// Topic for the Escape key in the extended filter control, with the same doubled
        /// StandardUI segment as its siblings; keep the string unchanged so existing subscribers
        /// still receive it.
        /// </summary>
        public const string EscapePressed = "Torderel.Irw.SystemComponents.StandardUI.StandardUI.ExtendedFilterControl.EscapePressed";

        public const string FilterHeaderListCleared = "Torderel.Irw.SystemComponents.StandardUI.StandardUI.ExtendedFilterControl.FilterHeaderListCleared";


        #endregion

        /// <summary>
        ///  EventTopic für einen Klick auf den Knopf "Erster Datensatz" im Universalnavigator.
        /// </summary>
        public const string UniNavFirstButtonClicked = "Torderel.Irw.SystemComponents.StandardUI.UniversalNavigator.UniNavFirstButtonClicked";

        /// <summary>
        ///  EventTopic für einen Klick auf den Knopf "Nächster Datensatz" im Universalnavigator.
        /// </summary>
        public const string UniNavNextButtonClicked = "Torderel.Irw.SystemComponents.StandardUI.UniversalNavigator.UniNavNextButtonClicked";

        /// <summary>
        ///  EventTopic für einen Klick auf den Knopf "Vorheriger Datensatz" im Universalnavigator.
        /// </summary>
        public const string UniNavPreviousButtonClicked = "Torderel.Irw.SystemComponents.StandardUI.UniversalNavigator.UniNavPreviousButtonClicked";

        /// <summary>
        ///  EventTopic für einen Klick auf den Knopf "Letzter Datensatz" im Universalnavigator.
        /// </summary>
        public const string UniNavLastButtonClicked = "Torderel.Irw.SystemComponents.StandardUI.UniversalNavigator.UniNavLastButtonClicked";


        /// <summary>
        /// Das TemplateWizard-Event "Automatische Konfiguration Step ist validiert"
        /// </summary>
        public const string TemplateWizardAutoConfigValidated = "Torderel.Irw.SystemComponents.StandardUI.TemplateWizard.AutoConfigValidated";
    }
}
