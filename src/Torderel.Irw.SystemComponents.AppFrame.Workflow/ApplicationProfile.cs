using System;
using System.Collections.Generic;
using System.Globalization;
using System.Windows.Forms;
using Torderel.Framework.Diagnostics;
using Torderel.Irw.SystemComponents.AppFrame.Interface;

namespace Torderel.Irw.SystemComponents.AppFrame.Workflow
{

    /// <summary>
    /// Defines the properties of the class <see cref="ApplicationProfile"/>.
    /// </summary>
    /// <remarks>
    /// The <see cref="IApplicationProfile"/> interface defines the API for the
    /// <see cref="ApplicationProfile"/> class.
    /// </remarks>
    /// <seealso cref="IApplicationProfile"/>
    public sealed class ApplicationProfile : IApplicationProfile
    {

        /// <summary>
        /// Creates a new instance of ApplicationProfile and initializes this instance with a IApplicationProfileSetup
        /// </summary>
        /// <param name="applicationProfileSetup">the initialization data as an IApplicationProfileSetup</param>
        public ApplicationProfile(ApplicationProfileSetup applicationProfileSetup)
        {
            Guard.ArgumentNotNull(applicationProfileSetup, "applicationProfileSetup");

            // The lists are created before the copy so that the loops in InitFromSetup have
            // targets.
            StartupActions = new List<StartupAction>();
            StartupWorkItems = new List<StartupWorkItem>();

            // Default resource key, kept when the setup's own key is null or empty.
            ApplicationPresentationResourceDataKey = "Torderel.Irw.Basis.AppFrame";

            this.InitFromSetup(applicationProfileSetup);
        }

        private void InitFromSetup(ApplicationProfileSetup applicationProfileSetup)
        {
            Guard.ArgumentNotNull(applicationProfileSetup, "applicationProfileSetup");

            Key = applicationProfileSetup.ProfileKey;
            ComponentPlugInRef = applicationProfileSetup.ComponentPlugInRef;
            ApplicationPresentationKey = applicationProfileSetup.ApplicationPresentationKey;

            if (!string.IsNullOrEmpty(applicationProfileSetup.ApplicationPresentationResourceDataKey))
            {
                ApplicationPresentationResourceDataKey = applicationProfileSetup.ApplicationPresentationResourceDataKey;
            }

            ApplicationDerivatIconKey = applicationProfileSetup.ApplicationDerivatIconKey;
            ApplicationDerivateIconResourceDataKey = applicationProfileSetup.ApplicationDerivateIconResourceDataKey;
            ShellWorkspaceStyle = applicationProfileSetup.ShellWorkspaceStyle;
            Skinning = applicationProfileSetup.Skinning;
            Banner = applicationProfileSetup.Banner;
            this.ComponentInfo = applicationProfileSetup.ComponentInfo;
            ComponentTitle = applicationProfileSetup.ComponentTitle;
            ComponentVersion = applicationProfileSetup.ComponentVersion;
            Resources = applicationProfileSetup.Resources;
            UseCaseLocks = applicationProfileSetup.UseCaseLocks;
            CreateDesktopContext = applicationProfileSetup.CreateDesktopContext;
            CreateDesktopContextDerivat = applicationProfileSetup.CreateDesktopContextDerivat;

            // Copies the entries into a list of its own, so adding or removing on the setup later
            // does not change this profile; the items themselves are shared.
            foreach (StartupWorkItem swi in applicationProfileSetup.StartupWorkItems)
            {
                StartupWorkItems.Add(swi);
            }

            foreach (StartupAction sa in applicationProfileSetup.StartupActions)
            {
                StartupActions.Add(sa);
            }

            HelpConfig = applicationProfileSetup.HelpConfig;
            DiagnosticsConfig = applicationProfileSetup.DiagnosticsConfig;
            MessagesConfig = applicationProfileSetup.MessagesConfig;
            DataelementConfig = applicationProfileSetup.DataelementConfig;
            SettingsConfig = applicationProfileSetup.SettingsConfig;
            SecurityConfig = applicationProfileSetup.SecurityConfig;
            // The setup keeps the style as text; the converter turns it into the enum used here.
            ProgressStyle = ApplicationProfileProgressStyleConverter.Convert(applicationProfileSetup.ProgressStyle);
            ProgressText = applicationProfileSetup.ProgressText;
            Silent = applicationProfileSetup.Silent;
        }

        public List<StartupAction> StartupActions { get; private set; }

        /// <summary>
        /// Exposes the Key of the ApplicationProfile
        /// </summary>
        public string Key { get; private set; }

        /// <summary>
        /// Exposes the ComponentPlugInRef of ApplicationProfile
        /// </summary>
        public string ComponentPlugInRef { get; private set; }

        /// <summary>
        /// Get the designation, if a Desktop Context should be created.
        /// </summary>
        public bool CreateDesktopContext { get; private set; }

        /// <summary>
        /// Get the designation, if a Desktop Context should be created.
        /// </summary>
        private string CreateDesktopContextDerivat { get; set; }

        /// <summary>
        /// Exposes the Style of the Shell's Workspaces
        /// </summary>
        public string ShellWorkspaceStyle { get; private set; }

        /// <summary>
        /// Exposes the Skinning of the Application.
        /// </summary>
        public string Skinning { get; private set; }

        /// <summary>
        /// Exposes the Banner-IconKey of the ApplicationProfile
        /// </summary>
        public string Banner { get; private set; }

        /// <summary>
        /// Exposes the URL to the Resources data.
        /// </summary>
        public string Resources { get; private set; }

        /// <summary>
        /// Exposes the URL to the UseCaseLock data.
        /// </summary>
        public string UseCaseLocks { get; private set; }

        /// <summary>
        /// Exposes the Key of the Application's <see cref="IPresentation"/>.
        /// </summary>
        public string ApplicationPresentationKey { get; private set; }

        /// <summary>
        /// Exposes the Key for getting the referenced Presentation Resources via the PresentationResourceService
        /// </summary>
        public string ApplicationPresentationResourceDataKey { get; private set; }

        /// <summary>
        /// Exposes the Derivat Key of the Application's Presentation.
        /// </summary>
        public string ApplicationDerivatIconKey { get; private set; }

        /// <summary>
        /// Exposes the Key for getting the referenced DerivateIcon Resources via the PresentationResourceService
        /// </summary>
        public string ApplicationDerivateIconResourceDataKey { get; private set; }

        /// <summary>
        /// Exposes the Title of the ApplicationProfile's Component
        /// </summary>
        public string ComponentTitle { get; private set; }

        /// <summary>
        /// Exposes the Version of the ApplicationProfile's Component
        /// </summary>
        public string ComponentVersion { get; private set; }

        /// <summary>
        /// Exposes the Information of the ApplicationProfile's Component
        /// </summary>
        public string ComponentInfo { get; private set; }

        /// <summary>
        /// Ermittelt die zu startenden StartupWorkItems.
        /// </summary>
        public List<StartupWorkItem> StartupWorkItems { get; private set; }

        public string HelpConfig { get; private set; }

        public string DiagnosticsConfig { get; private set; }

        public string MessagesConfig { get; private set; }

        public string DataelementConfig { get; private set; }

        public string SettingsConfig { get; private set; }

        public string SecurityConfig { get; private set; }

        public ApplicationProfileProgressStyle ProgressStyle { get; private set; }

        public string ProgressText { get; private set; }

        public bool Silent { get; private set; }

        /// <summary>
        /// Ermittelt die zu startende Derivat, falls eine für die aktuelle Derivat existiert,
        /// sonst die standard Derivat.
        /// </summary>
        public bool GetCreateDesktopContextDerivat(ISpecificEnvironmentService environmentService)
        {
            // Checked even when the derivat string is empty and the call never needs the service.
            Guard.ArgumentNotNull(environmentService, "environmentService");

            // Without a ';' the string is ignored, so a single entry such as "A=true" needs a
            // trailing ';', as in "A=true;", to take effect.
            if (!string.IsNullOrEmpty(this.CreateDesktopContextDerivat) && this.CreateDesktopContextDerivat.Contains(";"))
            {
                string[] derivats = this.CreateDesktopContextDerivat.Split(';');

                string currentDerivat = environmentService.GetComponentIdDerivat();

                for (int i=0 ; i<derivats.Length ; i++)
                {
                    // Entries not of the form name=value, such as empty pieces after a trailing
                    // ';', are skipped.
                    string[] derivatDef = derivats[i].Split('=');

                    // The name is compared case-insensitively with the current derivat; the first
                    // match wins. For "A=false;B=true" and derivat "b" the result is true.
                    if (derivatDef.Length == 2 &&  derivatDef[0].Equals(currentDerivat, StringComparison.OrdinalIgnoreCase))
                    {
                        // Convert.ToBoolean accepts only "true" or "false" in any case and throws
                        // a FormatException for other text such as "1" or "yes".
                        return Convert.ToBoolean(derivatDef[1], CultureInfo.InvariantCulture);
                    }
                }
            }

            // Falls back to the profile-wide flag when no entry names the current derivat.
            return this.CreateDesktopContext;
        }
    }
}
