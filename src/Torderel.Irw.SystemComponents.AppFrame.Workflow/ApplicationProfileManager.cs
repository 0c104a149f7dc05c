/*
 * Reads GUI application profiles from an injected setup and applies them: shell workspace style,
 * skinning and banner, storage file names, startup work items, startup actions, icon, title,
 * version and presentation. GetApplicationProfile is the single lookup that nearly every public
 * method goes through, and the setup it searches can grow at runtime as configuration contexts are
 * added and merged by profile key. Startup work items run one by one, either directly or from the
 * StartWork callback of a wait dialog; the instance fields carry the profile and work item across
 * that callback. Progress is reported through the dialog or through globally published status bar
 * events, and a final event signals the end of the sequence. Most values are also filtered by the
 * current derivat, which is read once from the environment service and then cached.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using System.Xml.Serialization;

using Torderel.Framework.ActionModel;
using Torderel.Framework.ConfigurationModel;
using Torderel.Framework.Diagnostics;
using Torderel.Framework.Diagnostics.RealTimeTracing;
using Torderel.Framework.EventModel;
using Torderel.Framework.ObjectBuilder;
using Torderel.Framework.PlugInModel;
using Torderel.Framework.PresentationModel;
using Torderel.Framework.PresentationModel.Skinning;
using Torderel.Framework.PresentationModel.Workspaces;
using Torderel.Framework.ResourceDataModel;
using Torderel.Framework.ServiceModel;
using Torderel.Framework.WorkItemModel;
using Torderel.Irw.Kernel;
using Torderel.Irw.Kernel.Presentation;
using Torderel.Irw.Kernel.ProgramLink;
using Torderel.Irw.SystemComponents.AppFrame.Interface;
using Torderel.Irw.SystemComponents.StandardUI.Interface;
using TraceCategories = Torderel.Framework.Diagnostics.TraceCategories;

namespace Torderel.Irw.SystemComponents.AppFrame.Workflow
{
    /// <summary>
    /// Service for managing GUI profiles of different infloware applications.
    /// </summary>
    [Service(typeof(IApplicationProfileManager), AddOnDemand = true)]
    public sealed class ApplicationProfileManager : IApplicationProfileManager
    {
        #region private fields

        /// <summary>
        /// Serves both as the presentation key of the fallback presentation and as the prefix of
        /// the fallback icon resource key ("..._Icon"), both read from the
        /// "Torderel.Irw.Basis.AppFrame" resource data.
        /// </summary>
        private const string DefaultApplicationProfileResourceKey = "Torderel.Irw.Application.ApplicationProfile.Default";

        private readonly IActionManager actionManager;
        /// <summary>
        /// Consulted first by GetApplicationProfile, before the setup's profile list is searched.
        /// </summary>
        private readonly Dictionary<string, ApplicationProfile> applicationProfileDictionary = new Dictionary<string, ApplicationProfile>();
        private readonly IConfigurationManager configurationManager;
        private readonly ISpecificEnvironmentService environmentService;
        private readonly IPresentationManager presentationManager;
        private readonly IResourceDataManager resourceDataManager;
        private readonly IStopWatchManager stopWatchManager;
        private readonly IPlugInManager plugInManager;
        private readonly UIWorkItem uiWorkItem;
        private readonly IWorkItemManager workItemManager;
        private readonly IWorkspaceManager workspaceManager;

        /// <summary>
        /// Cache for GetCurrentDerivat; it stays empty, and is fetched again on the next call, as
        /// long as the environment service returns an empty value.
        /// </summary>
        private string currentDerivat = string.Empty;
        /// <summary>
        /// Injected through the Setup property and extended by ApplySetup; it may stay null when no
        /// configuration is present, and then every profile lookup by key returns null.
        /// </summary>
        private ApplicationProfileManagerSetup setup;
        /// <summary>
        /// Hand-off state for the wait dialog flow: OnApplyApplicationProfileWorkItems reads this
        /// field and the next one, so both are set before the dialog is shown.
        /// </summary>
        private IApplicationProfile waitCallbackApplicationProfile;
        private UIWorkItem waitCallbackWorkItem;
        /// <summary>
        /// Non-null only while the dialog-driven startup run is active; the work item loop uses
        /// this to decide whether to advance the dialog's step and text.
        /// </summary>
        private IWaitDialogInSameThread waitDialog;

        #endregion

        #region construction and finalization

        /// <summary>
        /// Constructor taking all dependent services.
        /// </summary>
        /// <param name="workItemManager"></param>
        /// <param name="actionManager"></param>
        /// <param name="workspaceManager"></param>
        /// <param name="presentationManager"></param>
        /// <param name="resourceDataManager"></param>
        /// <param name="configurationManager"></param>
        /// <param name="environmentService"></param>
        /// <param name="uiWorkItem"></param>
        /// <param name="stopWatchManager"></param>
        /// <param name="plugInManager"></param>
        [InjectionConstructor]
        public ApplicationProfileManager([ServiceDependency] IWorkItemManager workItemManager,
                                         [ServiceDependency] IActionManager actionManager,
                                         [ServiceDependency] IWorkspaceManager workspaceManager,
                                         [ServiceDependency] IPresentationManager presentationManager,
                                         [ServiceDependency] IResourceDataManager resourceDataManager,
                                         [ServiceDependency] IConfigurationManager configurationManager,
                                         [ServiceDependency] ISpecificEnvironmentService environmentService,
                                         [ServiceDependency] UIWorkItem uiWorkItem,
                                         [ServiceDependency] IStopWatchManager stopWatchManager,
                                         [ServiceDependency] IPlugInManager plugInManager)
        {
            // Plain assignment of the injected services; nothing is resolved or validated here, so
            // each dependency is used as given.
            this.workItemManager = workItemManager;
            this.actionManager = actionManager;
            this.workspaceManager = workspaceManager;
            this.presentationManager = presentationManager;
            this.resourceDataManager = resourceDataManager;
            this.configurationManager = configurationManager;
            this.environmentService = environmentService;
            this.uiWorkItem = uiWorkItem;
            this.stopWatchManager = stopWatchManager;
            this.plugInManager = plugInManager;
        }

        #endregion

        #region methods

        #region public methods

        /// <summary>
        /// Returns the application profile with the given applicationProfileKey.
        /// </summary>
        /// <param name="applicationProfileKey"></param>
        /// <returns></returns>
        public IApplicationProfile GetApplicationProfile(string applicationProfileKey)
        {
            // Lookup order is the dictionary first, then the first setup entry whose ProfileKey
            // matches exactly (case-sensitive); a setup match yields a new ApplicationProfile
            // wrapper on every call.
            Guard.ArgumentNotNullOrEmptyString(applicationProfileKey, "applicationProfileKey");

            IApplicationProfile result = null;

            if (applicationProfileDictionary.ContainsKey(applicationProfileKey))
            {
                result = applicationProfileDictionary[applicationProfileKey];
            }
            else if (setup != null)
            {
                foreach (ApplicationProfileSetup profileSetup in setup.ApplicationProfiles)
                {
                    if (profileSetup.ProfileKey == applicationProfileKey)
                    {
                        result = new ApplicationProfile(profileSetup);
                        break;
                    }
                }
            }

            return result;
        }

        /// <summary>
        /// Applies the profile settings to the application.
        /// </summary>
        /// <param name="workItem">The workItem.</param>
        /// <param name="applicationProfileKey"></param>
        /// <returns></returns>
        public IApplicationProfile ApplyApplicationProfileSettings(UIWorkItem workItem, string applicationProfileKey)
        {
            // Returns the profile even though only settings are applied; callers get null when the
            // key matches nothing, and in that case nothing is changed.
            Guard.ArgumentNotNullOrEmptyString(applicationProfileKey, "applicationProfileKey");
            Guard.ArgumentNotNull(workItem, "workItem");

            IApplicationProfile appProfile = GetApplicationProfile(applicationProfileKey);

            if (appProfile != null)
            {
                ApplyApplicationProfileSettings(workItem, appProfile);
            }

            return appProfile;
        }

        /// <summary>
        /// Applies the profile workitems to the application.
        /// </summary>
        /// <param name="workItem">The workItem.</param>
        /// <param name="applicationProfileKey"></param>
        /// <returns></returns>
        public IApplicationProfile ApplyApplicationProfileWorkItems(UIWorkItem workItem, string applicationProfileKey)
        {
            Guard.ArgumentNotNullOrEmptyString(applicationProfileKey, "applicationProfileKey");
            Guard.ArgumentNotNull(workItem, "workItem");

            // Passes false for calledFromWaitCallback, so a profile with dialog progress style and
            // not Silent opens the wait dialog and runs its work items from the dialog's StartWork
            // callback instead of inline.
            IApplicationProfile appProfile = GetApplicationProfile(applicationProfileKey);

            if (appProfile != null)
            {
                ApplyApplicationProfileWorkItems(workItem, appProfile, false);
            }

            return appProfile;
        }

        /// <summary>
        /// Applies the profile actions to the application.
        /// </summary>
        /// <param name="workItem">The workItem.</param>
        /// <param name="applicationProfileKey"></param>
        /// <returns></returns>
        public IApplicationProfile ApplyApplicationProfileActions(UIWorkItem workItem, string applicationProfileKey)
        {
            Guard.ArgumentNotNullOrEmptyString(applicationProfileKey, "applicationProfileKey");
            Guard.ArgumentNotNull(workItem, "workItem");

            IApplicationProfile appProfile = GetApplicationProfile(applicationProfileKey);

            if (appProfile != null)
            {
                ApplyApplicationProfileActions(workItem, appProfile);
            }

            return appProfile;
        }

        /// <summary>
        /// Applies the profile workitems and actions to the application.
        /// </summary>
        /// <param name="workItem">The workItem.</param>
        /// <param name="applicationProfileKey"></param>
        /// <returns></returns>
        public IApplicationProfile ApplyApplicationProfileWorkItemsAndActions(UIWorkItem workItem, string applicationProfileKey)
        {
            Guard.ArgumentNotNullOrEmptyString(applicationProfileKey, "applicationProfileKey");
            Guard.ArgumentNotNull(workItem, "workItem");

            // Work items run before actions; with dialog progress the work items may still be
            // pending when the actions execute, because the first call returns as soon as the
            // dialog is shown.
            IApplicationProfile appProfile = GetApplicationProfile(applicationProfileKey);

            if (appProfile != null)
            {
                ApplyApplicationProfileWorkItems(workItem, appProfile, false);
                ApplyApplicationProfileActions(workItem, appProfile);
            }

            return appProfile;
        }

        /// <summary>
        /// Creates a new shell workspace.
        /// </summary>
        /// <param name="parentWorkItem">The parentWorkItem.</param>
        /// <param name="applicationProfileKey"></param>
        /// <returns></returns>
        public IApplicationProfile CreateShellWorkspace(UIWorkItem parentWorkItem, string applicationProfileKey)
        {
            Guard.ArgumentNotNull(parentWorkItem, "parentWorkItem");
            Guard.ArgumentNotNullOrEmptyString(applicationProfileKey, "applicationProfileKey");

            // The profile's component plug-in is loaded before the profile is looked up, so the
            // lookup sees whatever setup state exists after that plug-in has been activated; a
            // load failure shuts the application down.
            LoadApplicationProfileComponentConfig(applicationProfileKey);
            IApplicationProfile appProfile = GetApplicationProfile(applicationProfileKey);

            // Only the exact style "Sdi" creates an SDI shell workspace; an unknown key, a null
            // style or any other value falls to MDI, and both use the same workspace key that
            // ApplyApplicationProfileWorkItems later looks up.
            switch (appProfile != null ? appProfile.ShellWorkspaceStyle : null)
            {
                case "Sdi":
                    workspaceManager.AddNewWorkspace("Torderel.Irw.ShellWorkspace", typeof(ISdiWorkspace), parentWorkItem);
                    break;

                default:
                    workspaceManager.AddNewWorkspace("Torderel.Irw.ShellWorkspace", typeof(IMdiWorkspace), parentWorkItem);
                    break;
            }

            return appProfile;
        }

        /// <summary>
        /// Returns the application icon for the given profile.
        /// </summary>
        /// <param name="applicationProfileKey"></param>
        /// <returns></returns>
        public Icon GetApplicationIcon(string applicationProfileKey)
        {
            Guard.ArgumentNotNullOrEmptyString(applicationProfileKey, "applicationProfileKey");

            Icon icon;
            // Icon fallback chain: derivat icon, then the profile icon, then the default icon.
            // Example: presentation key "P" requests resource "P_Icon" from the profile's resource
            // data key.
            IApplicationProfile appProfile = GetApplicationProfile(applicationProfileKey);

            if (appProfile != null)
            {
                icon = GetApplicationDerivatIcon(appProfile);
                if (icon == null)
                {
                    // Profil Icon
                    icon = resourceDataManager.Get<Icon>(appProfile.ApplicationPresentationKey + "_Icon", appProfile.ApplicationPresentationResourceDataKey);
                    if (icon == null)
                    {
                        // Fallback: Default Icon
                        icon = resourceDataManager.Get<Icon>(DefaultApplicationProfileResourceKey + "_Icon", "Torderel.Irw.Basis.AppFrame");
                    }
                }
            }
            else
            {
                icon = resourceDataManager.Get<Icon>(DefaultApplicationProfileResourceKey + "_Icon", "Torderel.Irw.Basis.AppFrame");
            }

            return icon;
        }

        /// <summary>
        /// Returns the application version for the given application profile.
        /// </summary>
        /// <param name="applicationProfileKey"></param>
        /// <returns></returns>
        public String GetApplicationVersion(string applicationProfileKey)
        {
            Guard.ArgumentNotNullOrEmptyString(applicationProfileKey, "applicationProfileKey");

            IApplicationProfile appProfile = GetApplicationProfile(applicationProfileKey);

            if (appProfile != null)
            {
                // A semicolon means a component chain: the version of the first installed
                // component is returned. Example: "A;B" with only B installed yields B's version,
                // and an empty string if none is installed.
                if (appProfile.ComponentVersion.Contains(";"))
                {
                    return GetComponentChainVersion(appProfile.ComponentVersion);
                }

                // "Default" and an empty value mean no version is shown; "EnvironmentService" asks
                // for the derivat's product version; any other value is treated as a single
                // component id.
                switch (appProfile.ComponentVersion)
                {
                    case "Default":
                    case "":
                        return string.Empty;

                    case "EnvironmentService":
                        return environmentService.GetProductVersionDerivat();

                    default:
                        return environmentService.GetProductVersion(appProfile.ComponentVersion);
                }
            }

            // A missing profile yields this fixed display text instead of an empty string, unlike
            // the "Default" case above.
            return "<Keine installierte Version>";
        }

        /// <summary>
        /// Returns the application version build number for the given application profile.
        /// </summary>
        /// <param name="applicationProfileKey">The applicationProfileKey.</param>
        /// <returns></returns>
        public int GetApplicationVersionBuildNumber(string applicationProfileKey)
        {
            Guard.ArgumentNotNullOrEmptyString(applicationProfileKey, "applicationProfileKey");

            IApplicationProfile appProfile = GetApplicationProfile(applicationProfileKey);

            if (appProfile != null)
            {
                // Same chain and switch rules as GetApplicationVersion, but it returns 0 where
                // that method returns an empty string.
                if (appProfile.ComponentVersion.Contains(";"))
                {
                    return GetComponentChainVersionBuildNumber(appProfile.ComponentVersion);
                }

                switch (appProfile.ComponentVersion)
                {
                    case "Default":
                    case "":
                        return 0;

                    case "EnvironmentService":
                        return environmentService.GetBuildNumberDerivat();

                    default:
                        return environmentService.GetBuildNumber(appProfile.ComponentVersion);
                }
            }

            return 0;
        }

        /// <summary>
        /// Returns the application presentation for the given profile.
        /// </summary>
        /// <param name="workItem">The workItem.</param>
        /// <param name="applicationProfileKey"></param>
        /// <returns></returns>
        public IPresentation GetApplicationPresentation(UIWorkItem workItem, string applicationProfileKey)
        {
            Guard.ArgumentNotNull(workItem, "workItem");
            Guard.ArgumentNotNullOrEmptyString(applicationProfileKey, "applicationProfileKey");

            IApplicationProfile appProfile = GetApplicationProfile(applicationProfileKey);

            if (appProfile != null)
            {
                // The presentation is built and filled only when it does not yet exist for this
                // work item; later calls return the existing one unchanged, except for the banner
                // image step below.
                IPresentation appPresentation = presentationManager.GetPresentation(appProfile.ApplicationPresentationKey, workItem);
                if (appPresentation == null)
                {
                    appPresentation = presentationManager.AddNewPresentation(appProfile.ApplicationPresentationKey, workItem);
                    appPresentation.ResourceDataHandlerRef = appProfile.ApplicationPresentationResourceDataKey;
                    appPresentation.Update();

                    // (bedingt) ueberschreibe Eigenschaften mit derivatspezifischen Presentation Knoten:
                    IPresentation derivatPresentation = GetApplicationDerivatPresentation(appProfile, workItem);
                    if (derivatPresentation != null)
                    {
                        if (derivatPresentation.Image != null)
                        {
                            appPresentation.Image = derivatPresentation.Image;
                        }

                        if (derivatPresentation.LargeImage != null)
                        {
                            appPresentation.LargeImage = derivatPresentation.LargeImage;
                        }

                        if (!String.IsNullOrEmpty(derivatPresentation.Text))
                        {
                            appPresentation.Text = derivatPresentation.Text;
                        }
                    }

                    // Fallback text so the title is never null before the ComponentTitle switch,
                    // which may replace it anyway.
                    if (appPresentation.Text == null)
                    {
                        appPresentation.Text = "ApplicationProfile: " + applicationProfileKey;
                    }

                    // "Default" keeps the text from resources; "EnvironmentService" takes the
                    // derivat product name; any other value, including null, goes through
                    // GetApplicationTitle, which also handles semicolon chains.
                    switch (appProfile.ComponentTitle)
                    {
                        case "Default":
                            break;

                        case "EnvironmentService":
                            appPresentation.Text = environmentService.GetProductNameDerivat();
                            break;

                        default:
                            appPresentation.Text = GetApplicationTitle(applicationProfileKey);
                            break;
                    }

                    // Without any profile or derivat image, the image of the shared default
                    // presentation is borrowed.
                    if (appPresentation.Image == null)
                    {
                        IPresentation defaultPresentation = GetDefaultPresentation(workItem);
                        if (defaultPresentation != null)
                        {
                            appPresentation.Image = defaultPresentation.Image;
                        }
                    }
                }

                // Runs on every call, even when the presentation already existed, so the banner
                // image follows the profile whose presentation was requested most recently.
                if (Setup.BannerBar2012)
                {
                    if (appPresentation.Image != null)
                    {
                        SkinningManager.BannerImage = appPresentation.Image;
                    }
                }

                return appPresentation;
            }

            // A key with no profile gets the shared default presentation instead of null.
            return GetDefaultPresentation(workItem);
        }

        /// <summary>
        /// Shows a form to select the application profile.
        /// </summary>
        /// <returns>The selected application profile.</returns>
        public string ShowApplicationProfileSelectForm()
        {
            // Shows the dialog modally; the selection is read after it closes and before the form
            // is disposed.
            using (var frm = new ApplicationProfileSelectForm(this))
            {
                frm.ShowDialog();
                return frm.SelectedApplicationProfile;
            }
        }

        #endregion public methods

        #region private methods

        /// <summary>
        /// Returns null unless the profile names both a derivat icon key and its resource data key
        /// and a current derivat exists. Example: key "X" and derivat "D" request resource
        /// "XD_Icon".
        /// </summary>
        private Icon GetApplicationDerivatIcon(IApplicationProfile appProfile)
        {
            Icon icon = null;

            if (appProfile != null)
            {
                if (!String.IsNullOrEmpty(appProfile.ApplicationDerivatIconKey) &&
                    !String.IsNullOrEmpty(appProfile.ApplicationDerivateIconResourceDataKey))
                {
                    string derivat = GetCurrentDerivat();
                    if (!String.IsNullOrEmpty(derivat))
                    {
                        icon = resourceDataManager.Get<Icon>(appProfile.ApplicationDerivatIconKey + derivat + "_Icon", appProfile.ApplicationDerivateIconResourceDataKey);
                    }
                }
            }

            return icon;
        }

        /// <summary>
        /// Uses the same preconditions as GetApplicationDerivatIcon; the presentation key is the
        /// derivat icon key with the derivat appended, and it reads from the derivat icon resource
        /// data key.
        /// </summary>
        private IPresentation GetApplicationDerivatPresentation(IApplicationProfile appProfile, UIWorkItem workItem)
        {
            if (appProfile != null && workItem != null)
            {
                if (!String.IsNullOrEmpty(appProfile.ApplicationDerivatIconKey) &&
                    !String.IsNullOrEmpty(appProfile.ApplicationDerivateIconResourceDataKey))
                {
                    string derivat = GetCurrentDerivat();
                    if (!String.IsNullOrEmpty(derivat))
                    {
                        IPresentation appPresentation =
                            presentationManager.GetPresentation(appProfile.ApplicationDerivatIconKey + derivat,
                                                                workItem);
                        // Newly created presentations get their resource data reference and are
                        // updated, so their Image, LargeImage and Text are filled from resources
                        // before they are returned.
                        if (appPresentation == null)
                        {
                            appPresentation =
                                presentationManager.AddNewPresentation(appProfile.ApplicationDerivatIconKey + derivat,
                                                                       workItem);
                            appPresentation.ResourceDataHandlerRef = appProfile.ApplicationDerivateIconResourceDataKey;
                            appPresentation.Update();
                            return appPresentation;
                        }
                    }
                }
            }

            return null;
        }

        /// <summary>
        /// Gets or creates the shared default presentation; a newly created one gets only its
        /// resource data reference here.
        /// </summary>
        private IPresentation GetDefaultPresentation(UIWorkItem workItem)
        {
            IPresentation presentation = presentationManager.GetPresentation(DefaultApplicationProfileResourceKey, workItem);
            if (presentation == null)
            {
                presentation = presentationManager.AddNewPresentation(DefaultApplicationProfileResourceKey, workItem);
                presentation.ResourceDataHandlerRef = "Torderel.Irw.Basis.AppFrame";
            }

            return presentation;
        }

        /// <summary>
        /// Does nothing without a key, without a setup, when no setup entry matches, when the entry
        /// names no component plug-in, or when that plug-in is already loaded.
        /// </summary>
        private void LoadApplicationProfileComponentConfig(string applicationProfileKey)
        {
            if (!String.IsNullOrEmpty(applicationProfileKey) && setup != null)
            {
                ApplicationProfileSetup componentApplicationProfileSetup =
                    setup.ApplicationProfiles.FirstOrDefault(aps => aps.ProfileKey == applicationProfileKey);

                if (componentApplicationProfileSetup != null && !string.IsNullOrEmpty(componentApplicationProfileSetup.ComponentPlugInRef) && !plugInManager.IsPlugInLoaded(componentApplicationProfileSetup.ComponentPlugInRef))
                {
                    try
                    {
                        // All loaded plug-ins are activated right after the load; any failure is
                        // reported and then ends the application, because the profile's component
                        // would be missing.
                        plugInManager.LoadPlugIn(componentApplicationProfileSetup.ComponentPlugInRef);
                        plugInManager.ActivatePlugIns();
                    }
                    catch (Exception ex)
                    {
                        UnhandledExceptionHandler.HandleException(ex, false);
                        ApplicationInstance.Shutdown();
                    }
                }
            }
        }

        private string GetApplicationTitle(string applicationProfileKey)
        {
            Guard.ArgumentNotNullOrEmptyString(applicationProfileKey, "applicationProfileKey");

            // Default product name passed to the environment service when the profile is missing
            // or its ComponentTitle is "Default".
            string productName = "IRW20000"; // Standardname bei der Anzeige der Kopfzeile - Fallback Wert
            IApplicationProfile appProfile = GetApplicationProfile(applicationProfileKey);

            if (appProfile != null)
            {
                // A semicolon chain returns the first installed component's product name directly,
                // and an empty string if none is installed, so the literal fallback above is
                // bypassed.
                if (appProfile.ComponentTitle.Contains(";"))
                {
                    return GetComponentChainTitle(appProfile.ComponentTitle);
                }

                if (appProfile.ComponentTitle != "Default")
                {
                    productName = appProfile.ComponentTitle;
                }
            }

            // Even an explicit ComponentTitle is passed through the environment service, which
            // maps it to the displayed product name.
            return environmentService.GetProductName(productName);
        }

        /// <summary>
        /// Components are tried in the listed order and the first one installed wins; the true
        /// argument is passed through to the environment service unchanged, and the two chain
        /// methods below use the same scan.
        /// </summary>
        private string GetComponentChainTitle(string componentChain)
        {
            string[] components = componentChain.Split(';');
            foreach (string component in components)
            {
                if (environmentService.IsComponentInstalled(component, true))
                {
                    return environmentService.GetProductName(component);
                }
            }

            return string.Empty;
        }

        private string GetComponentChainVersion(string componentChain)
        {
            string[] components = componentChain.Split(';');
            foreach (string component in components)
            {
                if (environmentService.IsComponentInstalled(component, true))
                {
                    return environmentService.GetProductVersion(component);
                }
            }

            return string.Empty;
        }

        /// <summary>
        /// Returns 0 when no component in the chain is installed, matching the "Default" case of
        /// GetApplicationVersionBuildNumber.
        /// </summary>
        private int GetComponentChainVersionBuildNumber(string componentChain)
        {
            string[] components = componentChain.Split(';');
            foreach (string component in components)
            {
                if (environmentService.IsComponentInstalled(component, true))
                {
                    return environmentService.GetBuildNumber(component);
                }
            }

            return 0;
        }

        private void ApplyApplicationProfileSettings(UIWorkItem workItem, IApplicationProfile applicationProfile)
        {
            Guard.ArgumentNotNull(workItem, "workItem");
            Guard.ArgumentNotNull(applicationProfile, "applicationProfile");

            // Only "Enabled" and "Disabled" change skinning; any other value leaves the current
            // state as it is.
            switch (applicationProfile.Skinning)
            {
                case "Enabled":
                    SkinningManager.Enabled = true;
                    break;

                case "Disabled":
                    SkinningManager.Enabled = false;
                    break;
            }

            // The banner is changed only while skinning is enabled, so the Skinning switch must
            // run first.
            if (SkinningManager.Enabled && applicationProfile.Banner != "Default")
            {
                // An absolute path replaces the banner Uri outright; a relative value replaces the
                // file name inside the current banner path. Example: ".../skins/a.png" with banner
                // "b.png" becomes ".../skins/b.png". String.Replace replaces every occurrence of
                // the old file name in the string.
                if (Path.IsPathRooted(applicationProfile.Banner))
                {
                    SkinningManager.BannerPath = new Uri(applicationProfile.Banner);
                }
                else
                {
                    string curBanner = Path.GetFileName(SkinningManager.BannerPath.AbsolutePath);
                    if (curBanner != null)
                    {
                        SkinningManager.BannerPath = new Uri(SkinningManager.BannerPath.OriginalString.Replace(curBanner, applicationProfile.Banner));
                    }
                }
            }

            // ComponentInfoXmlStorage
            if (!string.IsNullOrEmpty(applicationProfile.ComponentInfo) && applicationProfile.ComponentInfo != "Default")
            {
                ReplaceStorageProviderCustomParameter("ComponentInfoXmlStorage", "FileName", applicationProfile.ComponentInfo);
            }

            // ResourceDataModelStorage
            if (!string.IsNullOrEmpty(applicationProfile.Resources) && applicationProfile.Resources != "Default")
            {
                ReplaceStorageProviderCustomParameter("ResourceDataModelStorage", "FileName", applicationProfile.Resources);
            }

            // UseCaseLocksXmlStorage
            if (!string.IsNullOrEmpty(applicationProfile.UseCaseLocks) && applicationProfile.UseCaseLocks != "Default")
            {
                ReplaceStorageProviderCustomParameter("UseCaseLocksXmlStorage", "FileName", applicationProfile.UseCaseLocks);
            }

            // HelpManagerStorageProvider
            if (!string.IsNullOrEmpty(applicationProfile.HelpConfig) && applicationProfile.HelpConfig != "Default")
            {
                ReplaceStorageProviderCustomParameter("HelpManagerStorageProvider", "FileName", applicationProfile.HelpConfig);
            }

            // DiagnosticsStorage
            if (!string.IsNullOrEmpty(applicationProfile.DiagnosticsConfig) && applicationProfile.DiagnosticsConfig != "Default")
            {
                ReplaceStorageProviderCustomParameter("DiagnosticsStorage", "FileName", applicationProfile.DiagnosticsConfig);
            }

            // MessagesStorage
            if (!string.IsNullOrEmpty(applicationProfile.MessagesConfig) && applicationProfile.MessagesConfig != "Default")
            {
                ReplaceStorageProviderCustomParameter("MessagesStorage", "FileName", applicationProfile.MessagesConfig);
            }

            // DataelementManagerStorage
            if (!string.IsNullOrEmpty(applicationProfile.DataelementConfig) && applicationProfile.DataelementConfig != "Default")
            {
                ReplaceStorageProviderCustomParameter("DataelementManagerStorage", "FileName", applicationProfile.DataelementConfig);
            }

            // SettingsManagerStorage
            if (!string.IsNullOrEmpty(applicationProfile.SettingsConfig) && applicationProfile.SettingsConfig != "Default")
            {
                ReplaceStorageProviderCustomParameter("SettingsManagerStorage", "FileName", applicationProfile.SettingsConfig);
            }

            // SecurityStorage
            if (!string.IsNullOrEmpty(applicationProfile.SecurityConfig) && applicationProfile.SecurityConfig != "Default")
            {
                ReplaceStorageProviderCustomParameter("SecurityStorage", "FileName", applicationProfile.SecurityConfig);
            }
        }

        private void ReplaceStorageProviderCustomParameter(string storageProviderKey, string customParameterKey, string value)
        {
            // Storage providers are fetched with a null argument and indexed by key; a key that is
            // not present only logs an error and leaves the configuration unchanged.
            IStorageProviderSetup storageProviderSetup = configurationManager.GetStorageProviders(null)[storageProviderKey];
            if (storageProviderSetup != null)
            {
                storageProviderSetup.CustomParameters[customParameterKey] = value;
            }
            else
            {
                Tracer.Error(TraceCategories.Default, "StorageProvider " + storageProviderKey + " not found!");
            }
        }

        private void ApplyApplicationProfileWorkItems(UIWorkItem workItem, IApplicationProfile applicationProfile, bool calledFromWaitCallback)
        {
            Guard.ArgumentNotNull(workItem, "workItem");
            Guard.ArgumentNotNull(applicationProfile, "applicationProfile");

            StatusBarProgressUpdateArgs updateStatusBarArgs = null;

            // Get main window
            Form mainForm = null;
            // The main window is looked up in the shell workspace created by CreateShellWorkspace;
            // without it, the per-step repaint below is skipped.
            var shellWorkspace = uiWorkItem.Workspaces["Torderel.Irw.ShellWorkspace"] as IShellWorkspace;
            if (shellWorkspace != null && shellWorkspace.MainWindow != null)
            {
                mainForm = shellWorkspace.MainWindow.PlatformObject as Form;
            }

            // WaitDialog Marquee im Startvorgang anzeigen
            if (applicationProfile.ProgressStyle == ApplicationProfileProgressStyle.Dialog && !calledFromWaitCallback && !applicationProfile.Silent)
            {
                var waitDialogManager = uiWorkItem.Services.Get<IWaitDialogManager>();
                waitDialog = waitDialogManager.CreateWaitDialogInSameThread(uiWorkItem, ProgressStyle.Marquee, false, false);

                if (!string.IsNullOrEmpty(applicationProfile.ProgressText))
                {
                    waitDialog.StatusText = applicationProfile.ProgressText;
                }

                waitDialog.MaximumSteps = applicationProfile.StartupWorkItems.Count;

                waitDialog.StartWork += OnApplyApplicationProfileWorkItems;
                waitCallbackApplicationProfile = applicationProfile;
                waitCallbackWorkItem = workItem;

                waitDialog.Show(shellWorkspace);
                return;
            }

            string derivat = GetCurrentDerivat();
            // The step counts every work item, skipped ones included, so step numbers match
            // positions in StartupWorkItems and stay within MaximumSteps.
            int step = 0;
            foreach (StartupWorkItem workItemInfo in applicationProfile.StartupWorkItems)
            {
                step++;

                if (IsDerivatRelevant(workItemInfo, derivat))
                {
                    Tracer.Information(TraceCategories.Default, "Starting startUpWorkItem {0}", workItemInfo.WorkItemKey);
                    try
                    {
                        if (mainForm != null)
                        {
                            // Repaints the main window between steps, so the UI reflects progress
                            // while work items run on this thread.
                            mainForm.Update();
                        }

                        // Zeitstempel zur Messung holen
                        DateTime timeStart = DateTime.MinValue;
                        // The start time is only captured when the stopwatch is enabled; otherwise
                        // it stays at MinValue and RunStartupWorkItem writes no timing.
                        if (stopWatchManager.Enabled)
                        {
                            timeStart = stopWatchManager.CaptureTime(false);
                        }

                        if (waitDialog != null) // MarqueueProgressstyle
                        {
                            waitDialog.CurrentStep = step;
                            if (!string.IsNullOrEmpty(workItemInfo.ProgressText))
                            {
                                waitDialog.StatusText = workItemInfo.ProgressText;
                            }
                        }

                        // This uses the update arguments returned by the previous step's
                        // HandleStatusBarWorkItem; they are replaced after every step, so they are
                        // null again after any step that is not a status bar work item.
                        UpdateStatusBar(step, workItemInfo, updateStatusBarArgs);

                        // The item's component plug-in is loaded before its work item is resolved;
                        // a failure there is only reported, and if the lookup or run that follows
                        // then throws, the catch below ends the application.
                        ResolveComponentPlugInRef(workItemInfo);

                        WorkItem startupWorkItem = GetStartupWorkItem(workItem, workItemInfo);

                        // hier wird jedes Startup-WorkItem aufgerufen und gestartet
                        RunStartupWorkItem(workItemInfo, timeStart, startupWorkItem);

                        updateStatusBarArgs = HandleStatusBarWorkItem(applicationProfile, step, startupWorkItem);
                    }
                    catch (Exception npe)
                    {
                        Tracer.Error(TraceCategories.Default, npe);
                        UnhandledExceptionHandler.HandleException(npe, false);
                        ApplicationInstance.Shutdown();
                    }
                }
                else
                {
                    Tracer.Information(TraceCategories.Default, "StartUpWorkItem {0} not derivat relevant. Derivate={1}", workItemInfo.WorkItemKey, workItemInfo.Derivate);
                }
            }

            // Tears down the dialog after the run, so a later call starts with a null dialog and
            // can open a new one.
            if (waitDialog != null) // MarqueueProgressstyle
            {
                waitDialog.Close();
                waitDialog = null;
                waitCallbackApplicationProfile = applicationProfile;
                waitCallbackWorkItem = uiWorkItem;
            }

            // The finished event is raised only by a run that went through the loop; the first
            // call of the dialog flow returns early and never reaches it.
            StopStatusBar(applicationProfile);

            try
            {
                if (StartupWorkItemSequenceFinished != null)
                {
                    StartupWorkItemSequenceFinished(this, EventArgs.Empty);
                }
            }
            catch (Exception ex)
            {
                Tracer.Error(TraceCategories.Default, ex);
                UnhandledExceptionHandler.HandleException(ex, false);
                ApplicationInstance.Shutdown();
            }
        }

        /// <summary>
        /// Only status bar progress style needs this: it stops the shell's progress bar and clears
        /// its info text.
        /// </summary>
        private void StopStatusBar(IApplicationProfile applicationProfile)
        {
            // Stop ProgressBar
            if (applicationProfile.ProgressStyle == ApplicationProfileProgressStyle.StatusBar)
            {
                // Events an die Shell schicken
                if (StopShellStatusBarProgress != null)
                {
                    StopShellStatusBarProgress(this, EventArgs.Empty);
                }

                if (ChangeShellStatusBarUseCaseInfoText != null)
                {
                    ChangeShellStatusBarUseCaseInfoText(this, new DataEventArgs<string>(string.Empty));
                }
            }
        }

        private StatusBarProgressUpdateArgs HandleStatusBarWorkItem(IApplicationProfile applicationProfile, int step, WorkItem startupWorkItem)
        {
            StatusBarProgressUpdateArgs result = null;
            if (applicationProfile.ProgressStyle == ApplicationProfileProgressStyle.StatusBar)
            {
                // A status bar is started only when the just-run work item implements
                // IStatusBarWorkItem; otherwise null is returned and the next step sends no
                // progress update.
                if (startupWorkItem is IStatusBarWorkItem)
                {
                    var statusBarVar = new StatusBarProgressShowArgs(uiWorkItem)
                        {
                            ProgressStyle = StatusBarProgressStyle.Style1,
                            MaximumSteps = applicationProfile.StartupWorkItems.Count - step + 1
                        };

                    if (!string.IsNullOrEmpty(applicationProfile.ProgressText))
                    {
                        statusBarVar.StatusText = applicationProfile.ProgressText;
                    }

                    // Events an die Shell schicken
                    if (ShowShellStatusBarProgress != null)
                    {
                        // The update arguments are created only when a handler is attached, so
                        // without subscribers no progress updates follow.
                        ShowShellStatusBarProgress(this, new DataEventArgs<StatusBarProgressShowArgs>(statusBarVar));
                        result = new StatusBarProgressUpdateArgs(statusBarVar.StatusText, 0);
                    }

                    if (ChangeShellStatusBarUseCaseInfoText != null)
                    {
                        ChangeShellStatusBarUseCaseInfoText(this, new DataEventArgs<string>(statusBarVar.StatusText));
                    }
                }
            }

            return result;
        }

        /// <summary>
        /// A null work item is skipped without running it, without tracing and without timing.
        /// </summary>
        private void RunStartupWorkItem(StartupWorkItem workItemInfo, DateTime timeStart, WorkItem startupWorkItem)
        {
            if (startupWorkItem != null)
            {
                // The trace scope covers only the Run call, labelled with the work item key and
                // its progress text; Done marks successful completion.
                using (var tracer = new TraceScope(TracingOpcodes.RunStartupWI, ObjectId.None, string.Format(CultureInfo.InvariantCulture, "{0} - {1}", workItemInfo.WorkItemKey, workItemInfo.ProgressText)))
                {
                    startupWorkItem.Run();
                    tracer.Done();
                }

                if (stopWatchManager.Enabled)
                {
                    stopWatchManager.WriteElapsedTimeToFile(timeStart, string.Format(CultureInfo.InvariantCulture, "StartupWorkItem: {0} - {1}", workItemInfo.WorkItemKey, workItemInfo.ProgressText));
                }
            }
        }

        private WorkItem GetStartupWorkItem(UIWorkItem workItem, StartupWorkItem workItemInfo)
        {
            WorkItem startupWorkItem;

            using (var tracer = new TraceScope(TracingOpcodes.GetWorkItem, ObjectId.None, string.Format(CultureInfo.InvariantCulture, "{0} - {1}", workItemInfo.WorkItemKey, workItemInfo.ProgressText)))
            {
                // The work item is resolved under the given parent work item by key; the result
                // may be null, which RunStartupWorkItem tolerates.
                startupWorkItem = workItemManager.GetWorkItem(workItem, workItemInfo.WorkItemKey);
                tracer.Done();
            }

            return startupWorkItem;
        }

        /// <summary>
        /// Loads the item's component plug-in on demand; already loaded plug-ins are only traced.
        /// </summary>
        private void ResolveComponentPlugInRef(StartupWorkItem workItemInfo)
        {
            if (!string.IsNullOrEmpty(workItemInfo.ComponentPlugInRef))
            {
                using (var tracer = new TraceScope(TracingOpcodes.ResolveComponentPlugInRef, ObjectId.None, string.Format(CultureInfo.InvariantCulture, "{0}", workItemInfo.ComponentPlugInRef)))
                {
                    if (!plugInManager.IsPlugInLoaded(workItemInfo.ComponentPlugInRef))
                    {
                        try
                        {
                            tracer.ExtraTrace("Before LoadPlugIn");
                            plugInManager.LoadPlugIn(workItemInfo.ComponentPlugInRef);
                            tracer.ExtraTrace("Before ActivatePlugIns");
                            plugInManager.ActivatePlugIns();
                            tracer.ExtraTrace("After ActivatePlugIns");
                        }
                        catch (Exception ex)
                        {
                            // Unlike the loader used for the shell workspace, a failure here is
                            // reported but does not shut down; the startup loop carries on with
                            // this item.
                            tracer.Error(ex);
                            UnhandledExceptionHandler.HandleException(ex, false);
                        }
                    }
                    else
                    {
                        tracer.ExtraTrace("ComponentPlugIn already loaded");
                    }

                    tracer.Done();
                }
            }
        }

        /// <summary>
        /// Does nothing without update arguments; otherwise the item's non-empty progress text is
        /// written into them and to the info text, and the current step is always published.
        /// </summary>
        private void UpdateStatusBar(int step, StartupWorkItem workItemInfo, StatusBarProgressUpdateArgs updateStatusBarArgs)
        {
            if (updateStatusBarArgs != null)
            {
                if (!string.IsNullOrEmpty(workItemInfo.ProgressText))
                {
                    updateStatusBarArgs.StatusText = workItemInfo.ProgressText;

                    // Benutzereingabetext im Shellstatusbar-Winform ändern
                    if (ChangeShellStatusBarUseCaseInfoText != null)
                    {
                        ChangeShellStatusBarUseCaseInfoText(this, new DataEventArgs<string>(workItemInfo.ProgressText));
                    }
                }

                updateStatusBarArgs.CurrentStep = step;

                // Events an die Shell schicken
                if (UpdateShellStatusBarProgress != null)
                {
                    UpdateShellStatusBarProgress(this, new DataEventArgs<StatusBarProgressUpdateArgs>(updateStatusBarArgs));
                }
            }
        }

        /// <summary>
        /// StartWork handler of the wait dialog; it reruns the work item application with the
        /// stored profile and work item, and the true flag stops it from opening another dialog.
        /// </summary>
        private void OnApplyApplicationProfileWorkItems(object sender, StartWorkEventArgs e)
        {
            ApplyApplicationProfileWorkItems(waitCallbackWorkItem, waitCallbackApplicationProfile, true);
        }

        private void ApplyApplicationProfileActions(UIWorkItem workItem, IApplicationProfile applicationProfile)
        {
            Guard.ArgumentNotNull(workItem, "workItem");
            Guard.ArgumentNotNull(applicationProfile, "applicationProfile");

            string derivat = GetCurrentDerivat();

            // Each relevant action is executed in list order; an action with ServerStartInfo is
            // executed only when that value equals the start info of a located program link
            // server.
            foreach (StartupAction actionInfo in applicationProfile.StartupActions)
            {
                if (IsDerivatRelevant(actionInfo, derivat))
                {
                    Tracer.Information(TraceCategories.Default, "StartUpAction {0} is derivat relevant", actionInfo.ActionKey);
                    bool executeAction = true;
                    if (!string.IsNullOrEmpty(actionInfo.ServerStartInfo))
                    {
                        executeAction = false;
                        // check if serverStartInfo matches
                        Tracer.Information(TraceCategories.Default, "ServerStartInfo: {0}", actionInfo.ServerStartInfo);
                        // Three server ids are tried in order and the first one found is used for
                        // the comparison; if none is found, or it has no ServerInfo, the action
                        // stays disabled.
                        var er = ProgramLinkServer.GetServer("K0005000"); // try EO.net
                        if (er == null)
                        {
                            Tracer.Information(TraceCategories.Default, "Server EO.net not found");
                            er = ProgramLinkServer.GetServer("I0000001"); // try EO.net comfort
                            if (er == null)
                            {
                                Tracer.Information(TraceCategories.Default, "Server EO.net comfort not found");
                                er = ProgramLinkServer.GetServer("K0000006"); // try EO.net classic
                                if (er == null)
                                {
                                    Tracer.Information(TraceCategories.Default, "Server EO.net classic not found");
                                }
                            }
                        }

                        if (er != null && er.ServerInfo != null)
                        {
                            if (er.ServerInfo.StartInfoAttrib == actionInfo.ServerStartInfo)
                            {
                                executeAction = true;
                            }
                        }
                    }

                    if (executeAction)
                    {
                        Tracer.Information(TraceCategories.Default, "Executing startUpAction {0}", actionInfo.ActionKey);
                        // An unknown action key is registered as a new action rather than skipped,
                        // so it is only null if the action manager returns null.
                        IAction action = actionManager.GetAction(actionInfo.ActionKey) ?? actionManager.AddNewAction(actionInfo.ActionKey);
                        try
                        {
                            if (action != null)
                            {
                                Tracer.Information(TraceCategories.Default, "Executing startUpAction {0}", actionInfo.ActionKey);
                                action.Execute();
                            }
                            else
                            {
                                Tracer.Error(TraceCategories.Default, "Could not find Action {0}", actionInfo.ActionKey);
                            }
                        }
                        catch (Exception ex)
                        {
                            // Action failures are logged and rethrown to the caller, unlike work
                            // item failures, which shut down.
                            Tracer.Error(TraceCategories.Default, ex);
                            throw;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// The derivat is fetched lazily and cached; a non-empty value is never refreshed for the
        /// rest of this instance's lifetime.
        /// </summary>
        private string GetCurrentDerivat()
        {
            if (String.IsNullOrEmpty(currentDerivat))
            {
                currentDerivat = environmentService.GetComponentIdDerivat();
            }

            return currentDerivat;
        }

        /// <summary>
        /// A null entry, an empty current derivat or an entry without Derivate is always relevant;
        /// otherwise Derivate is a semicolon list compared case-insensitively. Example: "A;b" with
        /// current "B" is relevant, while "A" is not.
        /// </summary>
        private static bool IsDerivatRelevant(StartupWorkItem startupWorkItemInfo, string curDerivat)
        {
            if (startupWorkItemInfo != null)
            {
                if (String.IsNullOrEmpty(curDerivat))
                {
                    return true;
                }

                if (string.IsNullOrEmpty(startupWorkItemInfo.Derivate))
                {
                    return true;
                }

                string[] derivats = startupWorkItemInfo.Derivate.Split(';');
                foreach (string derivat in derivats)
                {
                    if (curDerivat.Equals(derivat, StringComparison.OrdinalIgnoreCase))
                    {
                        return true;
                    }
                }

                return false;
            }

            return true;
        }

        /// <summary>
        /// Same rules as the work item overload, applied to startup actions.
        /// </summary>
        private static bool IsDerivatRelevant(StartupAction startupActionInfo, string curDerivat)
        {
            if (startupActionInfo != null)
            {
                if (String.IsNullOrEmpty(curDerivat))
                {
                    return true;
                }

                if (string.IsNullOrEmpty(startupActionInfo.Derivate))
                {
                    return true;
                }

                string[] derivats = startupActionInfo.Derivate.Split(';');
                foreach (string derivat in derivats)
                {
                    if (curDerivat.Equals(derivat, StringComparison.OrdinalIgnoreCase))
                    {
                        return true;
                    }
                }

                return false;
            }

            return true;
        }

        #endregion

        #endregion

        /// <summary>
        /// Filled from configuration; a missing setup is ignored, and the property then stays null.
        /// </summary>
        [ConfigurationDependency(typeof(ApplicationProfileManagerSetup), NotPresentBehavior = NotPresentBehavior.Ignore)]
        public ApplicationProfileManagerSetup Setup
        {
            get { return setup; }
            set
            {
                setup = value;

                // The state flag is written only when the banner bar option is on; setting a setup
                // with the option off leaves any earlier flag in place.
                if (setup != null && setup.BannerBar2012)
                {
                    uiWorkItem.RootWorkItem.State["IsBannerBar2012"] = setup.BannerBar2012.ToString(CultureInfo.InvariantCulture);
                }
            }
        }

        /// <summary>
        /// Runs on the publisher's thread for each new configuration context; contexts without this
        /// setup type are ignored.
        /// </summary>
        [EventSubscription("topic://IConfigurationContextManager/ConfigurationContextAdded", ThreadOption.Publisher)]
        public void OnComponentContextAdded(object sender, ConfigurationContextEventArgs eventArgs)
        {
            Guard.ArgumentNotNull(eventArgs, "eventArgs");

            ApplicationProfileManagerSetup applicationProfileManagerSetup;
            if (configurationManager.TryRead(out applicationProfileManagerSetup, eventArgs.ConfigurationContext))
            {
                ApplySetup(applicationProfileManagerSetup);
            }
        }

        private void ApplySetup(ApplicationProfileManagerSetup setupToApply)
        {
            // Merging requires a base setup; while none is injected, profiles from added contexts
            // are discarded.
            if (setupToApply != null && setup != null)
            {
                foreach (ApplicationProfileSetup componentApplicationProfileSetup in setupToApply.ApplicationProfiles)
                {
                    ApplicationProfileSetup existingApplicationProfileSetup =
                        setup.ApplicationProfiles.FirstOrDefault(
                            aps => aps.ProfileKey == componentApplicationProfileSetup.ProfileKey);

                    // Profiles are matched by key: an existing entry is removed and the incoming
                    // one appended, so the new definition wins and moves to the end of the list.
                    // Duplicate keys within the incoming setup end with the last one.
                    if (existingApplicationProfileSetup != null)
                    {
                        setup.ApplicationProfiles.Remove(existingApplicationProfileSetup);
                    }

                    setup.ApplicationProfiles.Add(componentApplicationProfileSetup);
                }
            }
        }

        /// <summary>
        /// Last resolved skinning manager; it is kept so the property can still return it after the
        /// UI work item is unloaded.
        /// </summary>
        private ISkinningManager skinningManagerFld;
        private ISkinningManager SkinningManager
        {
            get
            {
                // Resolved fresh on each access while the UI work item is not unloaded; once it is
                // unloaded, the cached value is returned, which is null if it was never read
                // before.
                if (uiWorkItem != null && uiWorkItem.Status != WorkItemStatus.Unloaded)
                {
                    skinningManagerFld = uiWorkItem.Services.Get<ISkinningManager>();
                }

                return skinningManagerFld;
            }
        }

        #region Events

        /// <summary>
        /// These events are published globally and raised only when handlers are attached; the
        /// first four drive the shell status bar during startup.
        /// </summary>
        [EventPublication("topic://Torderel.Irw.Kernel.ShowShellStatusBarProgress", PublicationScope.Global)]
        public event EventHandler<DataEventArgs<StatusBarProgressShowArgs>> ShowShellStatusBarProgress;

        [EventPublication("topic://Torderel.Irw.Kernel.UpdateShellStatusBarProgress", PublicationScope.Global)]
        public event EventHandler<DataEventArgs<StatusBarProgressUpdateArgs>> UpdateShellStatusBarProgress;

        [EventPublication("topic://Torderel.Irw.Kernel.StopShellStatusBarProgress", PublicationScope.Global)]
        public event EventHandler StopShellStatusBarProgress;

        [EventPublication("topic://Torderel.Irw.Kernel.ChangeShellStatusBarUseCaseInfoText", PublicationScope.Global)]
        public event EventHandler<DataEventArgs<string>> ChangeShellStatusBarUseCaseInfoText;

        /// <summary>
        /// Raised once per completed startup run, after the dialog is closed and the status bar is
        /// stopped; a handler failure ends the application.
        /// </summary>
        [EventPublication("topic://Torderel.Irw.Kernel.StartupWorkItemSequenceFinished", PublicationScope.Global)]
        public event EventHandler StartupWorkItemSequenceFinished;

        #endregion
    }
}
