using System;
using System.Collections.Generic;
using System.Globalization;
using System.Xml.Serialization;
using Torderel.Framework.ConfigurationModel;
using Torderel.Framework.Diagnostics;
using Torderel.Framework.Utility;
using Torderel.Irw.SystemComponents.AppFrame.Interface;


namespace Torderel.Irw.SystemComponents.AppFrame.Workflow
{
    /// <summary>
    /// The configuration model creates this class from the XML type; with UseTokenReplacer set, the
    /// three-argument constructor is used.
    /// </summary>
    [ConfigurationSerializable(typeof (ApplicationProfileManagerSetupXml), UseTokenReplacer = true)]
    public sealed class ApplicationProfileManagerSetup
    {
        private readonly List<ApplicationProfileSetup> applicationProfileSetups = new List<ApplicationProfileSetup>();

        public ApplicationProfileManagerSetup()
        {
            // Default when no XML is read; the XML constructors take the value from the attribute.
            this.BannerBar2012 = false; 
        }

        public ApplicationProfileManagerSetup(object data)
        {
            Guard.ArgumentNotNull(data, "data");
            if (data != null)
            {
                // Data of another type is not rejected: the setup then has no profiles and
                // BannerBar2012 stays false.
                ApplicationProfileManagerSetupXml xmlCfg = data as ApplicationProfileManagerSetupXml;
                if (xmlCfg != null)
                {
                    if (xmlCfg.ApplicationProfiles != null)
                    {
                        foreach (ApplicationProfileSetupXml xmlApplicationProfileSetup in xmlCfg.ApplicationProfiles)
                        {
                            // This path does no token replacement, so the profiles keep the raw
                            // XML values.
                            applicationProfileSetups.Add(new ApplicationProfileSetup(xmlApplicationProfileSetup));
                        }
                    }

                    BannerBar2012 = xmlCfg.BannerBar2012;
                }
            }
        }
        public ApplicationProfileManagerSetup(object data, ITokenReplacer tokenReplacer, object tokenProviderContext)
        {
            Guard.ArgumentNotNull(data, "data");
            if (data != null)
            {
                ApplicationProfileManagerSetupXml xmlCfg = data as ApplicationProfileManagerSetupXml;
                if (xmlCfg != null)
                {
                    if (xmlCfg.ApplicationProfiles != null)
                    {
                        foreach (ApplicationProfileSetupXml xmlApplicationProfileSetup in xmlCfg.ApplicationProfiles)
                        {
                            // Each profile does its own token replacement with the shared replacer
                            // and context.
                            applicationProfileSetups.Add(new ApplicationProfileSetup(xmlApplicationProfileSetup, tokenReplacer, tokenProviderContext));
                        }
                    }

                    BannerBar2012 = xmlCfg.BannerBar2012;
                }
            }
        }

        /// <summary>
        /// Returns the live list; callers that change it change this setup.
        /// </summary>
        public List<ApplicationProfileSetup> ApplicationProfiles
        {
            get { return applicationProfileSetups; }
        }

        [XmlAttribute("bannerBar2012")]
        public bool BannerBar2012 { get; set; }
    }

    /// <summary>
    /// Element and attribute names and the namespace must match the configuration files, or the
    /// deserializer finds no profiles.
    /// </summary>
    [Serializable, XmlSerializerAssembly]
    [XmlRoot("applicationProfileManagerSetup", Namespace = "http://xml.torderel.example/Irw/Application/ApplicationProfiles/v01")]
    public sealed class ApplicationProfileManagerSetupXml
    {
        /// <summary>
        /// Profiles are read from an applicationProfiles wrapper with one applicationProfile
        /// element each; a missing wrapper leaves the array null.
        /// </summary>
        [XmlArrayItem("applicationProfile")]
        [XmlArray("applicationProfiles")]
        public ApplicationProfileSetupXml[] ApplicationProfiles { get; set; }

        [XmlAttribute("bannerBar2012")]
        public bool BannerBar2012 { get; set; }
    }

    /// <summary>
    /// Profiles can also be built directly from their XML type, with token replacement enabled.
    /// </summary>
    [ConfigurationSerializable(typeof(ApplicationProfileSetupXml),UseTokenReplacer=true)]
    public sealed class ApplicationProfileSetup
    {

        #region construction

        /// <summary>
        /// Instanziert die Klasse <see cref="ApplicationProfileSetup"/>.
        /// </summary>
        public ApplicationProfileSetup()
        {
            // Fills every string with a non-null value so that an instance built without XML still
            // has usable defaults.
            InitFields();
        }

        /// <summary>
        /// Instanziert die Klasse <see cref="ApplicationProfileSetup"/>.
        /// </summary>
        public ApplicationProfileSetup(object data)
        {
            // Runs before the XML mapping so that fields the mapping leaves untouched keep these
            // defaults.
            InitFields();
            Guard.ArgumentNotNull(data, "data");
            if (data != null)
            {
                // Data that is not ApplicationProfileSetupXml becomes null and leaves only the
                // defaults.
                this.InitFromSetup(data as ApplicationProfileSetupXml);
            }
        }

        /// <summary>
        /// Instanziert die Klasse <see cref="ApplicationProfileSetup"/>.
        /// </summary>
        public ApplicationProfileSetup(object data, ITokenReplacer tokenReplacer, object tokenProviderContext)
        {
            InitFields();

            Guard.ArgumentNotNull(data, "data");

            if (data != null)
            {
                // Mapping comes first, because the replacement below works on the mapped values.
                this.InitFromSetup(data as ApplicationProfileSetupXml);

                // With no replacer the mapped values are kept as they are, tokens included.
                if (tokenReplacer != null)
                {
                    // The literal "Default" is passed through untouched; every other value, null
                    // included, goes to the replacer.
                    if (this.Banner != "Default")
                    {
                        this.Banner = tokenReplacer.ReplaceTokens(this.Banner, tokenProviderContext);
                    }

                    if (this.ComponentInfo != "Default")
                    {
                        this.ComponentInfo = tokenReplacer.ReplaceTokens(this.ComponentInfo, tokenProviderContext);
                    }

                    if (this.Skinning != "Default")
                    {
                        this.Skinning = tokenReplacer.ReplaceTokens(this.Skinning, tokenProviderContext);
                    }

                    if (this.Resources != "Default")
                    {
                        this.Resources = tokenReplacer.ReplaceTokens(this.Resources, tokenProviderContext);
                    }

                    if (this.UseCaseLocks != "Default")
                    {
                        this.UseCaseLocks = tokenReplacer.ReplaceTokens(this.UseCaseLocks, tokenProviderContext);
                    }

                    if (this.HelpConfig != "Default")
                    {
                        this.HelpConfig = tokenReplacer.ReplaceTokens(this.HelpConfig, tokenProviderContext);
                    }

                    if (this.DiagnosticsConfig != "Default")
                    {
                        this.DiagnosticsConfig = tokenReplacer.ReplaceTokens(this.DiagnosticsConfig, tokenProviderContext);
                    }
                    if (this.MessagesConfig != "Default")
                    {
                        this.MessagesConfig = tokenReplacer.ReplaceTokens(this.MessagesConfig, tokenProviderContext);
                    }

                    if (this.DataelementConfig != "Default")
                    {
                        this.DataelementConfig = tokenReplacer.ReplaceTokens(this.DataelementConfig, tokenProviderContext);
                    }

                    if (this.SettingsConfig != "Default")
                    {
                        this.SettingsConfig = tokenReplacer.ReplaceTokens(this.SettingsConfig, tokenProviderContext);
                    }

                    if (this.SecurityConfig != "Default")
                    {
                        this.SecurityConfig = tokenReplacer.ReplaceTokens(this.SecurityConfig, tokenProviderContext);
                    }

                }
            }
        }

        /// <summary>
        /// These defaults survive only when no XML is mapped; InitFromSetup copies even null XML
        /// values over them.
        /// </summary>
        private void InitFields()
        {
            ProgressText = string.Empty;
            ProgressStyle = string.Empty;

            SecurityConfig = string.Empty;
            SettingsConfig = string.Empty;
            DataelementConfig = string.Empty;
            MessagesConfig = string.Empty;
            DiagnosticsConfig = string.Empty;
            HelpConfig = string.Empty;

            StartupActions = new List<StartupAction>();
            StartupWorkItems = new List<StartupWorkItem>();

            ComponentInfo = string.Empty;

            CreateDesktopContext = false;
            CreateDesktopContextDerivat = string.Empty;

            ComponentVersion = string.Empty;
            ComponentTitle = string.Empty;

            // A profile whose XML gives an empty or null key gets this key back in
            // ApplicationProfile's constructor.
            ApplicationPresentationResourceDataKey = "Torderel.Irw.Basis.AppFrame";
            ApplicationPresentationKey = string.Empty;
            UseCaseLocks = string.Empty;
            Resources = string.Empty;
            Banner = string.Empty;
            Skinning = string.Empty;
            ShellWorkspaceStyle = string.Empty;
            ProfileKey = string.Empty;

            this.ComponentPlugInRef = string.Empty;

            Silent = false;
        }

        /// <summary>
        /// A null argument leaves every field at its default.
        /// </summary>
        private void InitFromSetup(ApplicationProfileSetupXml setupXml)
        {
            if (setupXml != null)
            {
                // Eigenschaft 'ProfileKey' auf dem Setup mappen
                ProfileKey = setupXml.ProfileKey;

                this.ComponentPlugInRef = setupXml.ComponentPlugInRef;

                // Eigenschaft 'Skinning' auf dem Setup mappen
                Skinning = setupXml.Skinning;

                // Eigenschaft 'Banner' auf dem Setup mappen
                Banner = setupXml.Banner;

                // Eigenschaft 'Style' auf dem Setup mappen
                ShellWorkspaceStyle = setupXml.ShellWorkspaceStyle;

                // Eigenschaft 'ApplicationPresentationKey' auf dem Setup mappen
                ApplicationPresentationKey = setupXml.ApplicationPresentationKey;

                // Eigenschaft 'ApplicationPresentationResourceDataKey' auf dem Setup mappen
                ApplicationPresentationResourceDataKey = setupXml.ApplicationPresentationResourceDataKey;

                // Eigenschaft 'ApplicationDerivatIconKey' auf dem Setup mappen
                ApplicationDerivatIconKey = setupXml.ApplicationDerivatIconKey;

                // Eigenschaft 'ApplicationDerivateIconResourceDataKey' auf dem Setup mappen
                ApplicationDerivateIconResourceDataKey = setupXml.ApplicationDerivateIconResourceDataKey;

                // Eigenschaft 'ComponentInfo' auf dem Setup mappen
                this.ComponentInfo = setupXml.ComponentInfo;

                // Eigenschaft 'ComponentTitle' auf dem Setup mappen
                ComponentTitle = setupXml.ComponentTitle;

                // Eigenschaft 'ComponentVersion' auf dem Setup mappen
                ComponentVersion = setupXml.ComponentVersion;

                // Eigenschaft 'Resources' auf dem Setup mappen
                Resources = setupXml.Resources;

                // Eigenschaft 'UseCaseLocks' auf dem Setup mappen
                UseCaseLocks = setupXml.UseCaseLocks;

                // Eigenschaft 'CreateDesktopContext' auf dem Setup mappen
                CreateDesktopContext = Convert.ToBoolean(setupXml.CreateDesktopContext, System.Globalization.CultureInfo.InvariantCulture);

                // Eigenschaft 'CreateDesktopContextDerivat' auf dem Setup mappen
                CreateDesktopContextDerivat = setupXml.CreateDesktopContextDerivat;

                // Eigenschaft 'Silent' auf dem Setup mappen
                Silent = setupXml.Silent;

                // A missing element gives null and adds nothing; each entry adds a new item, so
                // duplicate keys are kept twice.
                if (setupXml.StartupWorkItems != null)
                {
                    foreach (StartupWorkItemSetupXml startupits in setupXml.StartupWorkItems)
                    {

                        StartupWorkItem swi = new StartupWorkItem(startupits.WorkItemKey, startupits.ProgressText, startupits.Derivate);

                        // An empty plug-in reference leaves the work item's own value unchanged.
                        if (!string.IsNullOrEmpty(startupits.ComponentPlugInRef))
                        {
                            swi.ComponentPlugInRef = startupits.ComponentPlugInRef;
                        }

                        StartupWorkItems.Add(swi);
                    }
                }

                if (setupXml.StartupActions != null)
                {
                    foreach (StartupActionSetupXml startupActionsXml in setupXml.StartupActions)
                    {

                        StartupAction sa = new StartupAction(startupActionsXml.ActionKey, startupActionsXml.Derivate);
                        // An empty server start info leaves the action's own value unchanged.
                        if (!string.IsNullOrEmpty(startupActionsXml.ServerStartInfo))
                        {
                            sa.ServerStartInfo = startupActionsXml.ServerStartInfo;
                        }
                        this.StartupActions.Add(sa);
                    }
                }

                // Eigenschaft 'HelpConfig' auf dem Setup mappen
                HelpConfig = setupXml.HelpConfig;

                // Eigenschaft 'DiagnosticsConfig' auf dem Setup mappen
                DiagnosticsConfig = setupXml.DiagnosticsConfig;

                // Eigenschaft 'MessagesConfig' auf dem Setup mappen
                MessagesConfig = setupXml.MessagesConfig;

                // Eigenschaft 'DataelementConfig' auf dem Setup mappen
                DataelementConfig = setupXml.DataelementConfig;

                // Eigenschaft 'SettingsConfig' auf dem Setup mappen
                SettingsConfig = setupXml.SettingsConfig;

                // Eigenschaft 'SecurityConfig' auf dem Setup mappen
                SecurityConfig = setupXml.SecurityConfig;

                // Eigenschaft 'ProgressStyle' auf dem Setup mappen
                ProgressStyle = setupXml.ProgressStyle;

                // Eigenschaft 'ProgressText' auf dem Setup mappen
                ProgressText = setupXml.ProgressText;

            }
        }

        #endregion

        #region public properties

        /// <summary>
        /// Ermittelt den Key des Profile.
        /// </summary>
        public string ProfileKey { get; set; }

        /// <summary>
        /// Ermittelt die PlugIn-Dll des Profile.
        /// </summary>
        public string ComponentPlugInRef { get; set; }

        /// <summary>
        /// Ermittelt die WorkspaceStyle der LayoutArea des Profile.
        /// </summary>
        public string ShellWorkspaceStyle { get; set; }

        /// <summary>
        /// Ermittelt die Skinning des Profile.
        /// </summary>
        public string Skinning { get; set; }

        /// <summary>
        /// Ermittelt den Banner des Profile.
        /// </summary>
        public string Banner { get; set; }

        /// <summary>
        /// Ermittelt den Resources des Profile.
        /// </summary>
        public string Resources { get; set; }

        /// <summary>
        /// Ermittelt den UseCaseLocks des Profile.
        /// </summary>
        public string UseCaseLocks { get; set; }

        /// <summary>
        /// Ermittelt den Key der Presentation des Profile.
        /// </summary>
        public string ApplicationPresentationKey { get; set; }

        /// <summary>
        /// Ermittelt den Key für die Presentation.
        /// </summary>
        public string ApplicationPresentationResourceDataKey { get; set; }

        /// <summary>
        /// Ermittelt den DerivatIconKey des Profile.
        /// </summary>
        public string ApplicationDerivatIconKey { get; set; }

        /// <summary>
        /// Ermittelt den DerivatIconKey für die Presentation.
        /// </summary>
        public string ApplicationDerivateIconResourceDataKey { get; set; }

        /// <summary>
        /// Ermittelt den Title der ApplicationProfile.
        /// </summary>
        public string ComponentTitle { get; set; }

        /// <summary>
        /// Ermittelt den Version der ApplicationProfile.
        /// </summary>
        public string ComponentVersion { get; set; }

        /// <summary>
        /// Get the designation, if a Desktop Context should be created.
        /// </summary>
        public bool CreateDesktopContext { get; private set; }

        /// <summary>
        /// Get the designation, if a Desktop Context should be created.
        /// </summary>
        public string CreateDesktopContextDerivat { get; private set; }

        /// <summary>
        /// Ermittelt den Information der ApplicationProfile.
        /// </summary>
        public string ComponentInfo { get; set; }

        /// <summary>
        /// Ermittelt die IRW-StartupWorkItems-Liste der ApplicationProfile.
        /// </summary>
        public List<StartupWorkItem> StartupWorkItems { get; private set; }

        /// <summary>
        /// Ermittelt die IRW-StartupActions-Liste der ApplicationProfile.
        /// </summary>
        public List<StartupAction> StartupActions { get; private set; }

        /// <summary>
        /// Ermittelt die HelpConfig als ResourceKey des Profile.
        /// </summary>
        public string HelpConfig { get; private set; }

        /// <summary>
        /// Ermittelt die DiagnosticsConfig als ResourceKey des Profile.
        /// </summary>
        public string DiagnosticsConfig { get; private set; }

        /// <summary>
        /// Ermittelt die MessagesConfig als ResourceKey des Profile.
        /// </summary>
        public string MessagesConfig { get; private set; }

        /// <summary>
        /// Ermittelt die DataelementConfig als ResourceKey des Profile.
        /// </summary>
        public string DataelementConfig { get; private set; }

        /// <summary>
        /// Ermittelt die SettingsConfig als ResourceKey des Profile.
        /// </summary>
        public string SettingsConfig { get; private set; }

        /// <summary>
        /// Ermittelt die SecurityConfig als ResourceKey des Profile.
        /// </summary>
        public string SecurityConfig { get; private set; }

        /// <summary>
        /// Ermittelt die ProgressStyle des Profile.
        /// </summary>
        public string ProgressStyle { get; private set; }

        /// <summary>
        /// Ermittelt die ProgressText des Profile.
        /// </summary>
        public string ProgressText { get; private set; }

        /// <summary>
        /// Ermittelt Silent-Flag von Profile
        /// </summary>
        public bool Silent { get; private set; }
        #endregion



    }
}
