namespace Torderel.Irw.Basis.GlobalShares
{
    /// <summary>
    /// Verweise auf Ressourcen.
    /// </summary>
    internal static class ResourceDataConstants
    {
        #region System
        #region DataAccess

        /// <summary>
        /// Ressource für die Meldung, daß das Wirtschaftsjahr aktuell im WorkItem abweicht.
        /// </summary>
        internal const string TitleHelperContextYear = "Torderel.Irw.SystemComponents.Common.DataAccessIndependent.Presentation.TitleHelper.ContextYear";

        /// <summary>
        /// Ressource für die Errormeldung.
        /// </summary>
        internal const string MessageContentWorkstation = "Torderel.Irw.SystemComponents.Common.DataAccessDependent.Presentation.MessageContentWorkstation";

        /// <summary>
        /// Ressource für die Errormeldung.
        /// </summary>
        internal const string MessageContentUser = "Torderel.Irw.SystemComponents.Common.DataAccessDependent.Presentation.MessageContentUser";

        /// <summary>
        /// Ressource für die Errormeldung.
        /// </summary>
        internal const string MessageContentNuko = "Torderel.Irw.SystemComponents.Common.DataAccessDependent.Presentation.MessageContentNuko";

        /// <summary>
        /// Ressource für die Errormeldung.
        /// </summary>
        internal const string MessageContentHeader = "Torderel.Irw.SystemComponents.Common.DataAccessDependent.Presentation.MessageContentHeader";
        #endregion

        #region StandardUI

        /// <summary>
        /// Ressource für die "Seite" im GridHelper.
        /// </summary>
        internal const string StandardUISeite = "Torderel.Irw.SystemComponents.StandardUI.GridHelper.Seite";

        /// <summary>
        /// Ressource für die Wahrung im GridHelper.
        /// </summary>
        internal const string StandardUIWaehrung = "Torderel.Irw.SystemComponents.StandardUI.GridHelper.Waehrung";

        /// <summary>
        /// Ressource für den Gruppennamen der Kontext-Links im StandardBrowsing.
        /// </summary>
        internal const string StandardBrowsingContextLinkGroupName = "Torderel.Irw.SystemComponents.StandardUI.StandardBrowsing.ContextLinkGroupName";

        #endregion


        #endregion
    }
}
