namespace Torderel.Irw.SystemComponents.StandardUI.Interface
{
    using System;

    /// <summary>
    /// Constant names for WorkItems in StandardUI components
    /// </summary>
    public static class StandardUIResourceConstants
    {
        /// <summary>
        /// this is the name of the resource key for the EUR currency sign
        /// </summary>
        public const String CurrencyEur = "Torderel.Irw.SystemComponents.StandardUI.Currency.EUR";

        /// <summary>
        /// This resource is for the temporary valid filter in the validhistory explorer
        /// </summary>
        public const String TempFilter = "Torderel.Irw.SystemComponents.StandardUI.FilterSelectButton.TempFilter";
    }
}
