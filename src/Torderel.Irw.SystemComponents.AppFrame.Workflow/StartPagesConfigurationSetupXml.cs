namespace Torderel.Irw.SystemComponents.AppFrame.Workflow
{
  using System;
  using System.Xml.Serialization;

  /// <summary>
  /// Start pages configuration class in an XML serializable way.
  /// </summary>
  [XmlRoot("startPagesConfigurationSetup")]
  [XmlSerializerAssembly]
  [Serializable()]
  public sealed class StartPagesConfigurationSetupXml
  {
    /// <summary>
    /// Gets or sets the start pages node.
    /// </summary>
    /// <value>The start pages node.</value>
    [System.Xml.Serialization.XmlArrayItemAttribute("startPageSetup")]
    [System.Xml.Serialization.XmlArrayAttribute("startPagesSetup")]
    public StartPageSetupXml[] StartPages
    {
      // Null when the startPagesSetup element is missing from the XML.
      get;
      set;
    }
  }
}
