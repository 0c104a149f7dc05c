using System;
using System.Xml.Serialization;

namespace Torderel.Irw.SystemComponents.AppFrame.Workflow
{
  /// <summary>
  /// XML-Konfigurationsklasse beinhaltet die Einstellungen des ProCheckWorkItems
  /// </summary>
  [XmlSerializerAssembly, Serializable()]
  [XmlRoot("proCheckWorkItemSetup")]
  public sealed class ProCheckWorkItemSetupXml
  {
    /// <summary>
    /// Gets or sets the initial process key.
    /// </summary>
    /// <value>The initial process key.</value>
    [XmlAttribute("initialProcessKey")]
    public string InitialProcessKey { get; set; }

    /// <summary>
    /// Gets or sets the idle count.
    /// </summary>
    /// <value>The idle count.</value>
    [XmlAttribute("idleCount")]
    public int IdleCount { get; set; }
  }
}
