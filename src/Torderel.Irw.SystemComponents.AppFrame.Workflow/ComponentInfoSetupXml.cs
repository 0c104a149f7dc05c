/*
 * XmlSerializer shape of a componentInfo element: each property maps to one attribute, and the
 * class holds no logic. Absent attributes stay null, and ComponentInfoSetup copies them through as
 * null. It also serves as the item type of the componentInfos array in
 * KonfigurationsManagerSetupXml.
 */
namespace Torderel.Irw.SystemComponents.AppFrame.Workflow
{
    using System;
    using System.Xml.Serialization;

    [Serializable]
    [XmlSerializerAssembly]
    [XmlRoot("componentInfo")]
    public sealed class ComponentInfoSetupXml
    {
        [XmlAttribute("id")]
        public string Id { get; set; }
        [XmlAttribute("componentName")]
        public string ComponentName { get; set; }
        [XmlAttribute("componentType")]
        public string ComponentType { get; set; }
        [XmlAttribute("businessCategory")]
        public string BusinessCategory { get; set; }
        [XmlAttribute("componentPath")]
        public string ComponentPath { get; set; }
        [XmlAttribute("workflowAssemlyName")]
        public string WorkflowAssemlyName { get; set; }
        [XmlAttribute("resourceDataHandlerRef")]
        public string ResourceDataHandlerRef { get; set; }

        [XmlAttribute("derivate")]
        public string Derivate { get; set; }

        /// <summary>
        /// XmlSerializer reads this by enum member name; an absent attribute leaves the enum's
        /// default value, and an unknown name makes deserialization fail.
        /// </summary>
        [XmlAttribute("customizeMode")]
        public CustomizeMode CustomizeMode { get; set; }

        [XmlAttribute("customizeDerivate")]
        public string CustomizeDerivate { get; set; }

        [XmlAttribute("dynamicKey")]
        public string DynamicKey { get; set; }
    }
}
