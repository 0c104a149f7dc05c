/*
 * Maps a FunctionStructSetup root whose functionInfos wrapper holds functionInfo elements; without
 * the wrapper, the array stays null.
 */
namespace Torderel.Irw.SystemComponents.AppFrame.Workflow
{
    using System;
    using System.Xml.Serialization;

    /// <summary>
    /// Container für eine Menüstruktur
    /// </summary>
    [Serializable]
    [XmlRoot("FunctionStructSetup")]
    [XmlSerializerAssembly]
    public sealed class FunctionStructSetupXml
    {
        #region Properties

        [XmlArray("functionInfos"), XmlArrayItem("functionInfo")]
        public FunctionInfoSetupXml[] FunctionInfos { get; set; }

        #endregion Properties
    }
}
