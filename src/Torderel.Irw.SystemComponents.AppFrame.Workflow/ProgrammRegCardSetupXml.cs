/*
 * Holds one ProgrammRegCard element of the register card configuration as five raw strings, filled
 * by XmlSerializer from the child elements Key, Derivate, ItemName, NukoUser and Rolle.
 * RegisterkartenServiceSetup later turns each instance into a Registerkarte. It parses Derivate
 * and Rolle as integers with the invariant culture and maps NukoUser to a short code.
 */
namespace Torderel.Irw.SystemComponents.AppFrame.Workflow
{
    using System;
    using System.Xml.Serialization;

    /// <summary>
    /// XML-Class of the configuration file used by the registerkarten service
    /// </summary>
    [Serializable()]
    [XmlSerializerAssembly()]
    [XmlRoot("ProgrammRegCard")]
    public sealed class ProgrammRegCardSetupXml
    {
        /// <summary>
        /// Every field starts as an empty string, so a child element missing from the XML leaves an
        /// empty value rather than null. For Derivate and Rolle that empty value makes the later
        /// Convert.ToInt16 or Convert.ToInt32 throw a FormatException.
        /// </summary>
        private string key = string.Empty;
        private string derivate = string.Empty;
        private string itemName = string.Empty;
        private string nukoUser = string.Empty;
        private string rolle = string.Empty;

        [XmlElement("Key")]
        public string Key
        {
            [System.Diagnostics.DebuggerStepThrough()]
            get
            {
                return key;
            }
            [System.Diagnostics.DebuggerStepThrough()]
            set
            {
                key = value;
            }
        }

        [XmlElement("Derivate")]
        public string Derivate
        {
            [System.Diagnostics.DebuggerStepThrough()]
            get
            {
                return derivate;
            }
            [System.Diagnostics.DebuggerStepThrough()]
            set
            {
                derivate = value;
            }
        }

        [XmlElement("ItemName")]
        public string ItemName
        {
            [System.Diagnostics.DebuggerStepThrough()]
            get
            {
                return itemName;
            }
            [System.Diagnostics.DebuggerStepThrough()]
            set
            {
                itemName = value;
            }
        }

        /// <summary>
        /// Only the exact, case-sensitive text Administrator becomes code 1 in
        /// RegisterkartenServiceSetup; any other value, including an empty one, becomes 2.
        /// </summary>
        [XmlElement("NukoUser")]
        public string NukoUser
        {
            [System.Diagnostics.DebuggerStepThrough()]
            get
            {
                return nukoUser;
            }
            [System.Diagnostics.DebuggerStepThrough()]
            set
            {
                nukoUser = value;
            }
        }

        [XmlElement("Rolle")]
        public string Rolle
        {
            [System.Diagnostics.DebuggerStepThrough()]
            get
            {
                return rolle;
            }
            [System.Diagnostics.DebuggerStepThrough()]
            set
            {
                rolle = value;
            }
        }

    }
}
