/*
 * Defines internal string constants whose values are dotted key paths for a title, message
 * contents, grid labels and a link group name; the class holds no state or logic.
 */
namespace Torderel.Irw.Basis.GlobalShares {
    static class ResourceDataConstants {
        /// <summary>
        /// Each value is a compile-time const, so code referencing it embeds the literal and must
        /// be rebuilt when a value changes.
        /// </summary>
        internal const string TitleHelperContextYear = "Torderel.Irw.SystemComponents.Common.DataAccessIndependent.Presentation.TitleHelper.ContextYear";

        /// <summary>
        /// These four message keys share one dotted prefix and differ only in their last segment.
        /// </summary>
        internal const string MessageContentWorkstation = "Torderel.Irw.SystemComponents.Common.DataAccessDependent.Presentation.MessageContentWorkstation";

        internal const string MessageContentUser = "Torderel.Irw.SystemComponents.Common.DataAccessDependent.Presentation.MessageContentUser";

        internal const string MessageContentNuko = "Torderel.Irw.SystemComponents.Common.DataAccessDependent.Presentation.MessageContentNuko";

        internal const string MessageContentHeader = "Torderel.Irw.SystemComponents.Common.DataAccessDependent.Presentation.MessageContentHeader";

        /// <summary>
        /// Both grid keys share one prefix and differ only in their final segment.
        /// </summary>
        internal const string StandardUISeite = "Torderel.Irw.SystemComponents.StandardUI.GridHelper.Seite";

        internal const string StandardUIWaehrung = "Torderel.Irw.SystemComponents.StandardUI.GridHelper.Waehrung";

        /// <summary>
        /// Der Gruppenname (Überschift) für Links, die bei einem Kontaktobjekt vom Typ "Person" oder "Ansprechpartner" angezeigt werden sollen.
        /// </summary>
        internal const string StandardBrowsingContextLinkGroupName = "Torderel.Irw.SystemComponents.StandardUI.StandardBrowsing.ContextLinkGroupName";
    }
}
