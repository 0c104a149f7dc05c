/*
 * Root of the register card configuration file, a RegisterkartenServiceSetup element that
 * XmlSerializer maps to this class before RegisterkartenServiceSetup converts it.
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
    [XmlRoot("RegisterkartenServiceSetup")]
    public sealed class RegisterkartenServiceSetupXml
    {
        private ProgrammRegCardSetupXml[] regCardSetupXml;

        /// <summary>
        /// Items are read from ProgrammRegCard children of a ProgrammRegCards wrapper; if the
        /// wrapper is absent the array stays null.
        /// </summary>
        [XmlArray("ProgrammRegCards")]
        [XmlArrayItem("ProgrammRegCard")]
        public ProgrammRegCardSetupXml[] RegCardSetupXml
        {
            [System.Diagnostics.DebuggerStepThrough()]
            get
            {
                return regCardSetupXml;
            }
            [System.Diagnostics.DebuggerStepThrough()]
            set
            {
                regCardSetupXml = value;
            }
        }

    }
}
