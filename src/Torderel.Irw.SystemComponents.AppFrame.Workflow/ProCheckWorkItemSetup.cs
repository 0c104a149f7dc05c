using Torderel.Framework.ConfigurationModel;
using Torderel.Framework.Diagnostics;

namespace Torderel.Irw.SystemComponents.AppFrame.Workflow
{
  /// <summary>
  /// Configuration class of the Pro Check Work Item
  /// </summary>
  [ConfigurationSerializable(typeof (ProCheckWorkItemSetupXml))]
  public sealed class ProCheckWorkItemSetup
  {
    /// <summary>
    /// Initializes a new instance of the <see cref="ProCheckWorkItemSetup"/> class.
    /// </summary>
    public ProCheckWorkItemSetup()
    {
      // Defaults apply when the setup is built without configuration data.
      InitProperties();
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="ProCheckWorkItemSetup"/> class.
    /// </summary>
    /// <param name="data">Instance of <see cref="ProCheckWorkItemSetupXml"/></param>
    public ProCheckWorkItemSetup(object data)
    {
      Guard.ArgumentNotNull(data, "data");
      // Defaults are set first, so data of another type leaves them unchanged.
      InitProperties();
      var processCheckConfigurationXml = data as ProCheckWorkItemSetupXml;

      if (processCheckConfigurationXml != null)
      {
        InitialProcessKey = processCheckConfigurationXml.InitialProcessKey;
        // A missing idleCount attribute deserializes to 0 and replaces the default of 5.
        IdleCount = processCheckConfigurationXml.IdleCount;
      }
    }

    /// <summary>
    /// Gets the initial process key.
    /// </summary>
    /// <value>The initial process key.</value>
    public string InitialProcessKey { get; private set; }

    /// <summary>
    /// Gets the idle count.
    /// </summary>
    /// <value>The idle count.</value>
    public int IdleCount { get; private set; }

    /// <summary>
    /// Sets the default values of the local properties.
    /// </summary>
    private void InitProperties()
    {
      InitialProcessKey = string.Empty;
      // Default idle count when no configuration is given.
      IdleCount = 5;
    }
  }
}
