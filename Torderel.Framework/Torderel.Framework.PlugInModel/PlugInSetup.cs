using System.Collections.Generic;
using System.Xml.Serialization;

namespace Torderel.Framework.PlugInModel
{
    /// <summary>
    /// The setup of a plug-in or plug-in package, read from the section
    /// "Torderel.Framework.PlugInModel.PlugInSetup" whose key is the plug-in's name (in the program's
    /// configuration file or in a configuration context), e.g.
    /// <c>&lt;plugInSetup&gt;&lt;plugIns&gt;&lt;plugInRef&gt;Torderel.Irw.Kernel.DirectStart&lt;/plugInRef&gt;&lt;/plugIns&gt;&lt;/plugInSetup&gt;</c>.
    /// The plug-ins it names are loaded with it, before its own classes; a package is a name that
    /// stands only for such a setup.
    /// </summary>
    [XmlRoot("plugInSetup")]
    public sealed class PlugInSetup
    {
        /// <summary>Gets the names of the plug-ins loaded with this one.</summary>
        [XmlArray("plugIns")]
        [XmlArrayItem("plugInRef")]
        public List<string> PlugIns { get; } = new List<string>();
    }
}
