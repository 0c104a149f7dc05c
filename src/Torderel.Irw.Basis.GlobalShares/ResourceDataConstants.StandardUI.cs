/*
 * Defines fixed resource-name strings for the standard UI: a title's context year, the
 * workstation, user, Nuko and header message parts, grid page and currency labels, and a
 * context-link group name. Each string is a dotted path that groups keys by component.
 */
namespace Torderel.Irw.Basis.GlobalShares
{
    /// <summary>
    /// Because the members are const, each use copies the literal into the calling code, so only
    /// the string text matters.
    /// </summary>
    static class ResourceDataConstants
    {
        #region Resourcennamen

        /// <summary>
        /// This key sits under DataAccessIndependent, while the next four sit under
        /// DataAccessDependent.
        /// </summary>
        internal const string TitleHelperContextYear = "Torderel.Irw.SystemComponents.Common.DataAccessIndependent.Presentation.TitleHelper.ContextYear";
        internal const string MessageContentWorkstation = "Torderel.Irw.SystemComponents.Common.DataAccessDependent.Presentation.MessageContentWorkstation";
        internal const string MessageContentUser = "Torderel.Irw.SystemComponents.Common.DataAccessDependent.Presentation.MessageContentUser";
        internal const string MessageContentNuko = "Torderel.Irw.SystemComponents.Common.DataAccessDependent.Presentation.MessageContentNuko";
        internal const string MessageContentHeader = "Torderel.Irw.SystemComponents.Common.DataAccessDependent.Presentation.MessageContentHeader";
        /// <summary>
        /// These two keys share the StandardUI.GridHelper prefix.
        /// </summary>
        internal const string StandardUISeite = "Torderel.Irw.SystemComponents.StandardUI.GridHelper.Seite";
        internal const string StandardUIWaehrung = "Torderel.Irw.SystemComponents.StandardUI.GridHelper.Waehrung";
        internal const string StandardBrowsingContextLinkGroupName = "Torderel.Irw.SystemComponents.StandardUI.StandardBrowsing.ContextLinkGroupName";

        #endregion
    }
}
