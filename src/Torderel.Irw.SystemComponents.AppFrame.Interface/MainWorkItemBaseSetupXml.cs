namespace Torderel.Irw.SystemComponents.AppFrame.Interface
{
    using System;
    using System.Xml.Serialization;

    [XmlRoot("mainWorkItemBase")]
    [XmlSerializerAssemblyAttribute]
    [Serializable]
    public sealed class MainWorkItemBaseSetupXml
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="MainWorkItemBaseSetupXml"/> class.
        /// </summary>
        public MainWorkItemBaseSetupXml()
        {
            // Defaults are empty strings rather than null, so readers comparing against "1" see
            // "off" when the attribute is absent from the XML.
            this.UseStartParam = string.Empty;
            this.ShowStartParam = string.Empty;
            this.ShowContextTitleInformation = string.Empty;
        }

        /// <summary>
        /// sets flag that StartParam-Attributes should be considered
        /// </summary>
        /// <value>if empty or not equal to "1" StartParam-Attributes are useless</value>
        [XmlAttribute("useStartParam")]
        public string UseStartParam
        {
            get;
            set;
        }

        /// <summary>
        /// false - Fenster wird sofort beim Start angezeigt
        /// true - Fenster wird nach dem Start der Arbeitsumgebung angezeigt
        /// </summary>
        [XmlAttribute("showStartParam")]
        public string ShowStartParam
        {
            get;
            set;
        }

        /// <summary>
        /// overwrites title of Main-WorkItem of Appframe with Komponentenschluessel-Information
        /// </summary>
        /// <value>if empty or not equal to "1" nothing happens</value>
        [XmlAttribute("showContextTitleInformation")]
        public string ShowContextTitleInformation
        {
            get;
            set;
        }

        /// <summary>
        /// Stays null when the XML has no startParam element; callers must check before reading its
        /// attributes.
        /// </summary>
        [XmlElement("startParam")]
        public StartParamSetupXml StartParam
        {
            get;
            set;
        }

        /// <summary>
        /// if "1", activates a windows-fix for the MDI-Window-Memory-Leak
        /// </summary>
        [XmlAttribute("bugfixMdiChildMemoryLeak")]
        public string BugfixMdiChildMemoryLeak
        {
            // No default is set in the constructor, so this is null when the attribute is absent,
            // unlike the other flags.
            get;
            set;
        }
    }
}
