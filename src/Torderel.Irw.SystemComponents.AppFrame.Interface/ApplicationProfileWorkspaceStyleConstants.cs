namespace Torderel.Irw.SystemComponents.AppFrame.Interface {
    /// <summary>
    /// Allowed values of IApplicationProfile.ShellWorkspaceStyle.
    /// </summary>
    public static class ApplicationProfileWorkspaceStyleConstants {
        
        /// <summary>
        /// MDI application
        /// </summary>
        public const string Mdi = "Mdi";
        /// <summary>
        /// SDI application
        /// </summary>
        public const string Sdi = "Sdi";
    }
}
