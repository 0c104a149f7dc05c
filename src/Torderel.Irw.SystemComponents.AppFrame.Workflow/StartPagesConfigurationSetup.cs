using System.Collections.Generic;
using Torderel.Framework.ConfigurationModel;
using Torderel.Framework.Diagnostics;

namespace Torderel.Irw.SystemComponents.AppFrame.Workflow
{
  /// <summary>
  /// Configuration class of the start pages.
  /// </summary>
  [ConfigurationSerializable(typeof(StartPagesConfigurationSetupXml))]
  public sealed class StartPagesConfigurationSetup
  {
    /// <summary>
    /// Stays empty when the data is of another type or has no start pages.
    /// </summary>
    private readonly List<StartPageSetup> startpages = new List<StartPageSetup>();

    /// <summary>
    /// Initializes a new instance of the <see cref="StartPagesConfigurationSetup"/> class.
    /// </summary>
    public StartPagesConfigurationSetup()
    {
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="StartPagesConfigurationSetup"/> class.
    /// </summary>
    /// <param name="data">Instance of <see cref="StartPagesConfigurationSetupXml"/>.</param>
    public StartPagesConfigurationSetup(object data)
    {
      Guard.ArgumentNotNull(data, "data");
      StartPagesConfigurationSetupXml xml = data as StartPagesConfigurationSetupXml;

      // A missing startPagesSetup element deserializes to null and yields an empty list.
      if (xml != null && xml.StartPages!=null)
      {
        foreach (StartPageSetupXml item in xml.StartPages)
        {
          // The configured order of the start pages is kept.
          this.startpages.Add(new StartPageSetup(item));
        }
      }
    }

    /// <summary>
    /// Gets the list of <see cref="StartPageSetup"/> elements.
    /// </summary>
    /// <value>The start pages.</value>
    public List<StartPageSetup> StartPages
    {
      get
      {
        return this.startpages;
      }
    }
  }
}
