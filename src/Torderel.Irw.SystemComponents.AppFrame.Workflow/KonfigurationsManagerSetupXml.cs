/*
 * XmlSerializer shape of the konfigurationsManagerSetup root: an array of componentInfo entries,
 * two elements with default command status values and a status adapter setup. Any absent part
 * stays null, and KonfigurationsManagerSetup skips it.
 */
namespace Torderel.Irw.SystemComponents.AppFrame.Workflow
{
    using System;
    using System.Xml.Serialization;

    [Serializable]
    [XmlSerializerAssembly]
    [XmlRoot("konfigurationsManagerSetup")]
    public sealed class KonfigurationsManagerSetupXml
    {
        #region Properties
        [XmlArray("componentInfos"), XmlArrayItem("componentInfo")]
        public ComponentInfoSetupXml[] ComponentInfos { get; set; }

        [XmlElement("defaultStatusCommandBar")]
        public DefaultStatusCommandBarXml DefaultStatusCommandBarXml { get; set; }

        [XmlElement("defaultStatusTree")]
        public DefaultStatusTreeXml DefaultStatusTreeXml { get; set; }

        [XmlElement("statusAdapterSetup")]
        public StatusAdapterSetupXml StatusAdapterSetupXml { get; set; }

        #endregion Properties
    }
}
