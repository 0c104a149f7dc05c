using System.Collections.Generic;
using System.Xml.Serialization;

namespace Torderel.Framework.SettingsModel
{
    /// <summary>
    /// The settings contexts an application adds to the default ones, read from the section
    /// "Torderel.Framework.SettingsModel.SettingsManagerSetup" of its configuration file, e.g.
    /// <c>&lt;SettingsManagerSetup&gt;&lt;SettingsContext Key="UserRWT" Fallback="User"&gt;&lt;Parameter Name="location" Value="..."/&gt;&lt;/SettingsContext&gt;&lt;/SettingsManagerSetup&gt;</c>.
    /// </summary>
    [XmlRoot("SettingsManagerSetup")]
    public class SettingsManagerSetup
    {
        /// <summary>Gets the contexts.</summary>
        [XmlElement("SettingsContext")]
        public List<SettingsContextSetup> SettingsContexts { get; } = new List<SettingsContextSetup>();
    }

    /// <summary>
    /// A settings context of the configuration: the arguments of
    /// <see cref="ISettingsManager.AddNewSettingsContext"/>.
    /// </summary>
    public class SettingsContextSetup
    {
        /// <summary>Gets or sets the key.</summary>
        [XmlAttribute]
        public string Key { get; set; }

        /// <summary>Gets or sets the display name; the key when empty.</summary>
        [XmlAttribute]
        public string Name { get; set; }

        /// <summary>Gets or sets the description.</summary>
        [XmlAttribute]
        public string Description { get; set; }

        /// <summary>Gets or sets the key of the fallback context.</summary>
        [XmlAttribute]
        public string Fallback { get; set; }

        /// <summary>Gets the parameters ("location": the file, relative to the program's folder; "cache").</summary>
        [XmlElement("Parameter")]
        public List<SettingsContextParameter> Parameters { get; } = new List<SettingsContextParameter>();
    }

    /// <summary>
    /// A parameter of a settings context.
    /// </summary>
    public class SettingsContextParameter
    {
        /// <summary>Gets or sets the name.</summary>
        [XmlAttribute]
        public string Name { get; set; }

        /// <summary>Gets or sets the value.</summary>
        [XmlAttribute]
        public string Value { get; set; }
    }
}
