/*
 * Turns the XML status bar configuration into typed settings. The serializer fills
 * StatusBarWorkItemSetupXml with an array of StatusBarSetupXml entries that hold every value as a
 * string. StatusBarWorkItemSetup then turns each entry into a StatusBarSetup. Each StatusBarSetup
 * starts with all eight display flags set to true and replaces a flag only when the matching
 * attribute is non-empty, parsing it as a boolean. The application profile string is copied
 * unchanged.
 */
using System;
using System.Collections.Generic;
using System.Globalization;

using Torderel.Framework.ConfigurationModel;
using Torderel.Framework.Diagnostics;

namespace Torderel.Irw.SystemComponents.AppFrame.Workflow {
    
    
    /// <summary>
    /// Setup der BaseStatusbar
    /// </summary>
    [ConfigurationSerializable(typeof(StatusBarSetupXml))]
    public sealed class StatusBarSetup {
        
        /// <summary>
        /// Default setup: no profile, every flag true.
        /// </summary>
        public StatusBarSetup() {
            Init();
        }

        /// <summary>
        /// Accepts any object; null, or anything that is not a StatusBarSetupXml, leaves the
        /// defaults in place.
        /// </summary>
        public StatusBarSetup(object data) {
            Init();
            if (data != null) {
                StatusBarSetupXml statusBarSetupXml = data as StatusBarSetupXml;
                if (statusBarSetupXml != null) {
                    // Copied even when null or empty.
                    ApplicationProfile = statusBarSetupXml.AppProfile;
                    if (!string.IsNullOrEmpty(statusBarSetupXml.ShowDataPath)) {
                        // Convert.ToBoolean accepts "true" or "false" in any letter case, with
                        // surrounding whitespace allowed. Any other non-empty text, such as "yes"
                        // or "1", throws FormatException out of the constructor. This holds for
                        // every flag below.
                        ShowDataPath = Convert.ToBoolean(statusBarSetupXml.ShowDataPath, CultureInfo.InvariantCulture);
                    }
                    if (!string.IsNullOrEmpty(statusBarSetupXml.ShowBusinessInfo)) {
                        ShowBusinessInfo = Convert.ToBoolean(statusBarSetupXml.ShowBusinessInfo, CultureInfo.InvariantCulture);
                    }
                    if (!string.IsNullOrEmpty(statusBarSetupXml.ShowCurrencyInfo)) {
                        ShowCurrencyInfo = Convert.ToBoolean(statusBarSetupXml.ShowCurrencyInfo, CultureInfo.InvariantCulture);
                    }
                    if (!string.IsNullOrEmpty(statusBarSetupXml.ShowProgressBarPossible)) {
                        ShowProgressBarPossible = Convert.ToBoolean(statusBarSetupXml.ShowProgressBarPossible, CultureInfo.InvariantCulture);
                    }
                    if (!string.IsNullOrEmpty(statusBarSetupXml.ShowUseCaseInfo)) {
                        ShowUseCaseInfo = Convert.ToBoolean(statusBarSetupXml.ShowUseCaseInfo, CultureInfo.InvariantCulture);
                    }
                    if (!string.IsNullOrEmpty(statusBarSetupXml.ShowUserInfo)) {
                        ShowUserInfo = Convert.ToBoolean(statusBarSetupXml.ShowUserInfo, CultureInfo.InvariantCulture);
                    }
                    if (!string.IsNullOrEmpty(statusBarSetupXml.ShowWaitSymbolForBackgroundProcessPossible)) {
                        ShowWaitSymbolForBackgroundProcessPossible = Convert.ToBoolean(statusBarSetupXml.ShowWaitSymbolForBackgroundProcessPossible, CultureInfo.InvariantCulture);
                    }
                    if (!string.IsNullOrEmpty(statusBarSetupXml.ShowWaitSymbolPossible)) {
                        ShowWaitSymbolPossible = Convert.ToBoolean(statusBarSetupXml.ShowWaitSymbolPossible, CultureInfo.InvariantCulture);
                    }
                }
            }            
        }

        /// <summary>
        /// Must run before the XML values are applied, because absent attributes keep these true
        /// defaults.
        /// </summary>
        private void Init() {
            ShowDataPath = true;
            ShowBusinessInfo = true;
            ShowCurrencyInfo = true;
            ShowProgressBarPossible = true;
            ShowUseCaseInfo = true;
            ShowUserInfo = true;
            ShowWaitSymbolForBackgroundProcessPossible = true;
            ShowWaitSymbolPossible = true;
        }

        /// <summary>
        /// Life cycle configuration or Application Profile (Online, FibuBetreuer)
        /// </summary>
        public string ApplicationProfile { get; private set; }

        /// <summary>
        /// Status of the display of the Active Data Path
        /// </summary>
        public bool ShowDataPath { get; private set; }

        /// <summary>
        /// Status of the display of mandate and fiscal year
        /// </summary>
        public bool ShowBusinessInfo { get; private set; }

        /// <summary>
        /// Status of the display of reference and valuation currency
        /// </summary>
        public bool ShowCurrencyInfo { get; private set; }

        /// <summary>
        /// Status of the ProgressBar escape action: TRUE - possible/FALSE - not possible
        /// </summary>
        public bool ShowProgressBarPossible { get; private set; }

        /// <summary>
        /// Status of the display of Use Case
        /// </summary>
        public bool ShowUseCaseInfo { get; private set; }

        /// <summary>
        /// Status of the display of logged in User
        /// </summary>
        public bool ShowUserInfo { get; private set; }

        /// <summary>
        /// Status of the StatusBar wait behavior: TRUE - wait/FALSE - disabled
        /// </summary>
        public bool ShowWaitSymbolPossible { get; private set; }

        /// <summary>
        /// Status of the StatusBar wait behavior on background processes: TRUE - wait/FALSE - disabled
        /// </summary>
        public bool ShowWaitSymbolForBackgroundProcessPossible { get; private set; }
    }

    /// <summary>
    /// Setup der BaseStatusbar für mehrere Anwendungsprofile
    /// </summary>
    [ConfigurationSerializable(typeof(StatusBarWorkItemSetupXml))]
    public sealed class StatusBarWorkItemSetup {

        /// <summary>
        /// Leaves the list empty.
        /// </summary>
        public StatusBarWorkItemSetup() { }

        public StatusBarWorkItemSetup(object data) {
            // Null data throws through Guard; data of another type, or with no setups array,
            // yields an empty list.
            Guard.ArgumentNotNull(data, "data");
            StatusBarWorkItemSetupXml statusBarWorkItemSetupXml = data as StatusBarWorkItemSetupXml;
            if (statusBarWorkItemSetupXml != null && statusBarWorkItemSetupXml.StatusBarSetups != null) {
                foreach (StatusBarSetupXml statusBarSetup in statusBarWorkItemSetupXml.StatusBarSetups) {
                    // Entries keep document order, and entries with the same profile are all kept.
                    statusBarSetups.Add(new StatusBarSetup(statusBarSetup));
                }
            }
        }

        /// <summary>
        /// The field is read-only, but the list itself is handed out and callers can change its
        /// contents.
        /// </summary>
        private readonly List<StatusBarSetup> statusBarSetups = new List<StatusBarSetup>();

        public List<StatusBarSetup> StatusBarSetups {
            get { return statusBarSetups; }
        }
    }

    /// <summary>
    /// XmlSerializer maps the root element statusBarWorkItemSetup, whose statusBarSetups element
    /// wraps the statusBarSetup entries.
    /// </summary>
    [System.Xml.Serialization.XmlRootAttribute("statusBarWorkItemSetup")]
    [System.Xml.Serialization.XmlSerializerAssemblyAttribute]
    [Serializable()]
    public sealed class StatusBarWorkItemSetupXml {

        /// <remarks/>
        [System.Xml.Serialization.XmlArrayItemAttribute("statusBarSetup")]
        [System.Xml.Serialization.XmlArrayAttribute("statusBarSetups")]
        public StatusBarSetupXml[] StatusBarSetups { get; set; }
    }
    
    /// <summary>
    /// Flags are held as strings, so a missing attribute stays null and StatusBarSetup keeps its
    /// default true instead of reading false.
    /// </summary>
    [System.Xml.Serialization.XmlRootAttribute("statusBarSetup")]
    [System.Xml.Serialization.XmlSerializerAssemblyAttribute()]
    [Serializable()]
    public sealed class StatusBarSetupXml {

        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute("appProfile")]
        public string AppProfile { get; set; }

        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute("showDataPath")]
        public string ShowDataPath { get; set; }

        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute("showBusinessInfo")]
        public string ShowBusinessInfo { get; set; }

        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute("showCurrencyInfo")]
        public string ShowCurrencyInfo { get; set; }

        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute("showProgressBarPossible")]
        public string ShowProgressBarPossible { get; set; }

        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute("showUseCaseInfo")]
        public string ShowUseCaseInfo { get; set; }

        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute("showUserInfo")]
        public string ShowUserInfo { get; set; }

        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute("showWaitSymbolPossible")]
        public string ShowWaitSymbolPossible { get; set; }

        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute("showWaitSymbolForBackgroundProcessPossible")]
        public string ShowWaitSymbolForBackgroundProcessPossible { get; set; }
    }
}
