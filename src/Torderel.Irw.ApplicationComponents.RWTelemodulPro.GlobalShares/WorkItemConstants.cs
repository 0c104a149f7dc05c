/*
 * Collects the keys the entry point hands to the use-case launcher to start child work items. Each
 * is a fully qualified, type-style name under either the BusinessComponents or the
 * ApplicationComponents tree.
 */
namespace Torderel.Irw.ApplicationComponents.RWTelemodulPro.GlobalShares
{
    /// <summary>
    /// A list of work item keys.
    /// </summary>
    internal static class WorkItemConstants
    {
        internal const string TmSelectionWorkitem = "Torderel.Irw.BusinessComponents.RWTelemodulPro.Common.TmSelectionWorkitem";
        internal const string EricInfoWorkItem = "Torderel.Irw.BusinessComponents.RWTelemodulPro.Common.EricInfoWorkItem";
        internal const string EorEinstellungenWorkItem = "Torderel.Irw.ApplicationComponents.RWTelemodulPro.Common.EorEinstellungenWorkItem";
        internal const string AllUsersWorkItem = "Torderel.Irw.BusinessComponents.RWTelemodulPro.Auswertungen.AllUsersWorkItem";


        /// <summary>
        /// This value is identical to the name in the entry-point class's own WorkItem attribute,
        /// so a rename has to touch both to keep them equal.
        /// </summary>
        internal const string RWTelemodulProEntryPointWorkItem = "Torderel.Irw.ApplicationComponents.RWTelemodulPro.EntryPoint.RWTelemodulProEntryPointWorkItem";
        internal const string WelcomeWorkItem = "Torderel.Irw.ApplicationComponents.RWTelemodulPro.Auswertungen.WelcomeWorkItem";
        internal const string PrgEinstellungenWorkItem = "Torderel.Irw.ApplicationComponents.RWTelemodulPro.Common.PrgEinstellungenWorkItem";


        /// <summary>
        /// Unlike its neighbours, this key's last segment starts with an interface-style I.
        /// </summary>
        internal const string TmSelectionHelperWorkitem = "Torderel.Irw.ApplicationComponents.RWTelemodulPro.Common.ITmSelectionHelperWorkitem";
        internal const string ProgAufrufLexinformWorkItem = "Torderel.Irw.BusinessComponents.Common.ProgrammAufrufe.ProgAufrufLexinformWorkItem";
    }
}
