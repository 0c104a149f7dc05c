namespace Torderel.Irw.SystemComponents.AppFrame
{
    using System;
    using System.Xml.Serialization;

    /// <summary>
    /// Represents a stat param configuration element.
    /// </summary>
    [XmlRoot("startParam")]
    [XmlSerializerAssemblyAttribute]
    [Serializable]
    public sealed class StartParamSetupXml
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="StartParamSetupXml" /> class.
        /// </summary>
        public StartParamSetupXml()
        {
            // Every attribute defaults to an empty string so a missing XML attribute never yields
            // null.
            this.ClientGuid = string.Empty;
            this.Zmsd = string.Empty;
            this.Year = string.Empty;
            this.Datapath = string.Empty;
            this.Client = string.Empty;
            this.ClientName = string.Empty;
            this.Consultant = string.Empty;
            // The only non-empty default: without the attribute the profile key is "IRW".
            this.ApplicationProfileKey = "IRW";
            this.ActionId = string.Empty;
            this.ExecuteAction = string.Empty;
            this.WJBeg = string.Empty;
        }      

        /// <summary>
        /// GUID of the client
        /// </summary>
        [XmlAttribute("clientGuid")]
        public string ClientGuid
        {
            get; set;
        }

        /// <summary>
        /// SD/Zahlungsmittelkonto
        /// </summary>
        [XmlAttribute("zmsd")]
        public string Zmsd
        {
            get; set;
        }

        /// <summary>
        /// year like 2004
        /// </summary>
        [XmlAttribute("year")]
        public string Year
        {
            // Kept as a string, as read from XML; any parsing into a number happens outside this
            // class.
            get; set;
        }

        /// <summary>
        /// WJBeg
        /// </summary>
        [XmlAttribute("wjBeg")]
        public string WJBeg
        {
            get;
            set;
        }

        /// <summary>
        /// datapath where TSJ-files are located
        /// </summary>
        [XmlAttribute("datapath")]
        public string Datapath
        {
            get; set;
        }

        /// <summary>
        /// TORDEREL-client
        /// </summary>
        [XmlAttribute("client")]
        public string Client
        {
            get; set;
        }

        /// <summary>
        ///  TORDEREL-client
        /// </summary>
        [XmlAttribute("clientName")]
        public string ClientName
        {
            get; set;
        }

        /// <summary>
        ///  TORDEREL-consultant
        /// </summary>
        [XmlAttribute("consultant")]
        public string Consultant
        {
            get; set;
        }

        /// <summary>
        /// TORDEREL-application profile
        /// </summary>
        [XmlAttribute("applicationProfileKey")]
        public string ApplicationProfileKey
        {
            get; set;
        }

        /// <summary>
        /// The "action-id" chosen as startparameter
        /// </summary>
        [XmlAttribute("actionId")]
        public string ActionId
        {
            get; set;
        }

        /// <summary>
        /// if "1", the action from ActionId will be executed
        /// </summary>
        [XmlAttribute("executeAction")]
        public string ExecuteAction
        {
            get; set;
        }
    }
}
