namespace Torderel.Irw.ApplicationComponents.RWTelemodulPro.GlobalShares
{
    /// <summary>
    /// Workitem Konstanten
    /// </summary>
    internal static class WorkItemConstants
    {
        /// <summary>
        /// Auswahl Workitem
        /// </summary>
        internal const string TmSelectionWorkitem = "Torderel.Irw.BusinessComponents.RWTelemodulPro.Common.TmSelectionWorkitem";

        /// <summary>
        /// Eric Info Workitem
        /// </summary>
        internal const string EricInfoWorkItem = "Torderel.Irw.BusinessComponents.RWTelemodulPro.Common.EricInfoWorkItem";

        /// <summary>
        /// EOR Einstellungen
        /// </summary>
        internal const string EorEinstellungenWorkItem = "Torderel.Irw.ApplicationComponents.RWTelemodulPro.Common.EorEinstellungenWorkItem";

        /// <summary>
        /// Übersicht über alle Nutzer
        /// </summary>
        internal const string AllUsersWorkItem = "Torderel.Irw.BusinessComponents.RWTelemodulPro.Auswertungen.AllUsersWorkItem";

        /// <summary>
        /// RWTMEntryPointWorkItem (Programmstart)
        /// </summary>
        internal const string RWTelemodulProEntryPointWorkItem = "Torderel.Irw.ApplicationComponents.RWTelemodulPro.EntryPoint.RWTelemodulProEntryPointWorkItem";

        /// <summary>
        /// BSK WorkItem
        /// </summary>
        internal const string WelcomeWorkItem = "Torderel.Irw.ApplicationComponents.RWTelemodulPro.Auswertungen.WelcomeWorkItem";

        /// <summary>
        /// Programmeinstellungen
        /// </summary>
        internal const string PrgEinstellungenWorkItem = "Torderel.Irw.ApplicationComponents.RWTelemodulPro.Common.PrgEinstellungenWorkItem";

        /// <summary>
        /// TmSelectionHelper
        /// </summary>
        internal const string TmSelectionHelperWorkitem = "Torderel.Irw.ApplicationComponents.RWTelemodulPro.Common.ITmSelectionHelperWorkitem";

        /// <summary>
        /// Lexinform Workitem
        /// </summary>
        internal const string ProgAufrufLexinformWorkItem = "Torderel.Irw.BusinessComponents.Common.ProgrammAufrufe.ProgAufrufLexinformWorkItem";
    }
}
