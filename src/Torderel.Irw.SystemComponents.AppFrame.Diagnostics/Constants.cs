namespace Torderel.Irw.SystemComponents.AppFrame.Diagnostics
{
    /// <summary>
    /// Sammlung von Konstanten, die von mehreren Klassen verwendet werden.
    /// </summary>
    internal class Constants
    {
        /// <summary>
        /// Action, die aufgerufen wird, um den DiagnosticsCockpit zu öffnen (ApplicationSettings).
        /// </summary>
        public const string DiagnosticsCockpitActionConstant = "Torderel.Irw.Application.DiagnosticsCockpit";

        /// <summary>
        /// Name des SmartParts, in dem das Cockpit angezeigt wird (ApplicationSettings).
        /// </summary>
        public const string DiagnosticsCockpitSmartPart = "Torderel.Irw.Application.DiagnosticsCockpitSmartPart";

        /// <summary>
        /// Name des SmartParts, in dem das Suchformular angezeigt wird.
        /// </summary>
        public const string DiagnosticsSearchSmartPart = "Torderel.Irw.Application.DiagnosticsSearchSmartPart";

        /// <summary>
        /// Key of the DiagnosticsCockpitToolWindowGroup.
        /// </summary>
        public const string DiagnosticsCockpitToolWindowGroupKey = "Torderel.Irw.Application.Diagnostics.DiagnosticsCockpitToolWindowGroupKey";

        /// <summary>
        /// Name of the DiagnosticsCockpitToolWindowGroup.
        /// </summary>
        public const string DiagnosticsCockpitToolWindowGroupName = "Torderel.Irw.Application.Diagnostics.DiagnosticsCockpitToolWindowGroupName";

        /// <summary>
        /// Key des DiagnosticsCockpitToolWindowHosts.
        /// </summary>
        public const string DiagnosticsCockpitToolWindowHostKey = "Torderel.Irw.Application.Diagnostics.DiagnosticsCockpitToolWindowHostKey";

        /// <summary>
        /// Key of the DiagnosticsCockpitToolWindowWorkspace.
        /// </summary>
        public const string DiagnosticsCockpitToolWindowWorkspaceKey = "Torderel.Irw.Application.Diagnostics.DiagnosticsCockpitToolWindowWorkspaceKey";

        /// <summary>
        /// Key of the DiagnosticsCockpitToolWindowZone.
        /// </summary>
        public static string DiagnosticsCockpitToolWindowZoneKey = "Torderel.Irw.Application.Diagnostics.DiagnosticsCockpitToolWindowZoneKey";

        /// <summary>
        /// Name of the DiagnosticsCockpitToolWindowZone.
        /// </summary>
        public const string DiagnosticsCockpitToolWindowZoneName = "Torderel.Irw.Application.Diagnostics.DiagnosticsCockpitToolWindowZoneName";
    }
}
