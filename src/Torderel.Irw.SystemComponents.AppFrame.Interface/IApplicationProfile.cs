using System.Collections.Generic;

namespace Torderel.Irw.SystemComponents.AppFrame.Interface {
    /// <summary>
    /// Read-only settings of an application profile, looked up by Key.
    /// </summary>
    public interface IApplicationProfile {
        string Key { get; }

        /// <summary>
        /// Reference to the component plug-in for this profile.
        /// </summary>
        string ComponentPlugInRef { get; }

        /// <summary>
        /// Gets if an additional common Desktop Context is to be created. The name is the ApplicationProfileKey.
        /// </summary>
        bool CreateDesktopContext { get; }

        /// <summary>
        /// Gets the Shell Workspace style.
        /// </summary>
        /// <value>The shell workspace style.</value>
        string ShellWorkspaceStyle { get; }
        
        string Skinning { get; }

        string Banner { get; }

        string ApplicationPresentationKey { get; }

        string ApplicationPresentationResourceDataKey { get; }

        string ApplicationDerivatIconKey { get; }

        string ApplicationDerivateIconResourceDataKey { get; }

        string ComponentInfo { get; }

        string ComponentTitle { get; }

        string ComponentVersion { get; }

        string Resources { get; }

        /// <summary>
        /// Lock configuration for use cases, held as a string.
        /// </summary>
        string UseCaseLocks { get; }

        /// <summary>
        /// Work items started when the profile is applied.
        /// </summary>
        List<StartupWorkItem> StartupWorkItems { get; }

        List<StartupAction> StartupActions { get; }

        string HelpConfig { get; }

        string DiagnosticsConfig { get; }

        string MessagesConfig { get; }

        #region Config Überschreiben
                                
            /// <summary>
            /// These settings override the corresponding default configuration.
            /// </summary>
            string DataelementConfig { get; }

            string SettingsConfig { get; }

            string SecurityConfig { get; }

        #endregion


        /// <summary>
        /// Chooses how progress is reported, together with ProgressText and Silent.
        /// </summary>
        ApplicationProfileProgressStyle ProgressStyle { get; }

        string ProgressText { get; }

        bool Silent { get; }


        #region Interface für die Rückgabe von Werten des Derivats
            /// <summary>
            /// Liefert den CreateDesktopContext wert des Derivats zurück.
            /// </summary>
        bool GetCreateDesktopContextDerivat(ISpecificEnvironmentService environmentService);

        #endregion
    }
}
