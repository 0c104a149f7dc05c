/*
 * Holds the stopwatch switches. StopWatchManagerSetupXml is the XML form, with string attributes
 * enabled, writeFileEnabled and messageBoxEnabled. StopWatchManagerSetup turns it into read-only
 * booleans in its object constructor, and its parameterless constructor leaves all three flags
 * false.
 */
#region Using directives

using Torderel.Framework.ConfigurationModel;
using Torderel.Framework.Diagnostics;
using System;
using System.Xml;
using System.Xml.Serialization;

#endregion

namespace Torderel.Irw.SystemComponents.AppFrame.Workflow
{
  [Serializable]
  [XmlRoot("stopWatchManagerSetup")]
  [XmlSerializerAssembly]
  public sealed class StopWatchManagerSetupXml
  {
    /// <summary>
    /// Kept as raw strings; parsing to bool happens in StopWatchManagerSetup.
    /// </summary>
    private string enabled;
    private string messageBoxEnabled;
    private string writeFileEnabled;

    [XmlAttribute("enabled")]
    public string Enabled
    {
      get { return enabled; }
      set { enabled = value; }
    }

    [XmlAttribute("writeFileEnabled")]
    public string WriteFileEnabled
    {
      get { return writeFileEnabled; }
      set { writeFileEnabled = value; }
    }

    [XmlAttribute("messageBoxEnabled")]
    public string MessageBoxEnabled
    {
      get { return messageBoxEnabled; }
      set { messageBoxEnabled = value; }
    }
  }

  [ConfigurationSerializable(typeof(StopWatchManagerSetupXml))]
  public sealed class StopWatchManagerSetup
  {
    readonly bool enabled;
    readonly bool messageBoxEnabled;
    readonly bool writeFileEnabled;

    public StopWatchManagerSetup()
    {
    }

    /// <summary>
    /// bool.Parse accepts "true" or "false" in any case. A missing attribute throws
    /// ArgumentNullException and other text throws FormatException. Data that is not a
    /// StopWatchManagerSetupXml leaves every flag false.
    /// </summary>
    public StopWatchManagerSetup(object data)
    {
      Guard.ArgumentNotNull(data, "data");

      if (data != null)
      {
        StopWatchManagerSetupXml xmlData = data as StopWatchManagerSetupXml;
        if (xmlData != null)
        {
          enabled = bool.Parse(xmlData.Enabled);
          writeFileEnabled = bool.Parse(xmlData.WriteFileEnabled);
          messageBoxEnabled = bool.Parse(xmlData.MessageBoxEnabled);
        }
      }
    }

    public bool Enabled
    {
      get { return enabled; }
    }

    public bool WriteFileEnabled
    {
      get { return writeFileEnabled; }
    }

    public bool MessageBoxEnabled
    {
      get { return messageBoxEnabled; }
    }
  }
}
