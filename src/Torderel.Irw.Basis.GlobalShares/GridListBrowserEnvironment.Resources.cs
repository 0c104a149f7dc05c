/*
 * Collects resource identifiers as internal string constants, grouped for a title helper, the
 * message content classes and standard grid and browsing texts. Each value is a full dotted key,
 * not the displayed text itself.
 */
namespace Torderel.Irw.Basis.GlobalShares
{
    /// <summary>
    /// Since the members are const, their values are compiled into every place that uses them, so
    /// changing a key means rebuilding all code that reads it.
    /// </summary>
    internal static class ResourceDataConstants
    {
        #region Resourcen

        #region TitleHelper.consts

        internal const string TitleHelperContextYear = "Torderel.Irw.SystemComponents.Common.DataAccessIndependent.Presentation.TitleHelper.ContextYear";

        #endregion TitleHelper.consts

        #region consts der MessageContent*-Klassen

        // Message Constants
        internal const string MessageContentWorkstation = "Torderel.Irw.SystemComponents.Common.DataAccessDependent.Presentation.MessageContentWorkstation";
        internal const string MessageContentUser = "Torderel.Irw.SystemComponents.Common.DataAccessDependent.Presentation.MessageContentUser";
        internal const string MessageContentNuko = "Torderel.Irw.SystemComponents.Common.DataAccessDependent.Presentation.MessageContentNuko";
        internal const string MessageContentHeader = "Torderel.Irw.SystemComponents.Common.DataAccessDependent.Presentation.MessageContentHeader";

        #endregion consts der MessageContent*-Klassen

        #region Standard-Grid/-Browsing

        internal const string StandardUISeite = "Torderel.Irw.SystemComponents.StandardUI.GridHelper.Seite"; // constGridColSeite
        internal const string StandardUIWaehrung = "Torderel.Irw.SystemComponents.StandardUI.GridHelper.Waehrung"; // constGridColWaehrung
        internal const string StandardBrowsingContextLinkGroupName = "Torderel.Irw.SystemComponents.StandardUI.StandardBrowsing.ContextLinkGroupName";

        #endregion Standard-Grid/-Browsing

        #endregion Resourcen
    }
}
