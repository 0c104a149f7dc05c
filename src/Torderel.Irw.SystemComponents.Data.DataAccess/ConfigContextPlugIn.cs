using Torderel.Framework.PlugInModel;
using Torderel.Irw.Kernel;

namespace Torderel.Irw.SystemComponents.Data.DataAccess
{
  /// <summary>
  /// Plug-in that populates the component specific configuration context when it is loaded.
  /// </summary>
  public class ConfigContextPlugIn : ComponentSpecificConfigurationPlugIn, IPlugIn
  {
    /// <summary>
    /// Called by the framework after the plug-in has been loaded.
    /// </summary>
    public new void Connect()
    {
      // Fills the component specific configuration context when loaded; this member hides the base
      // Connect, so it runs only when called through this type or IPlugIn.
      PopulateComponentSpecificConfigurationContext();
    }

    /// <summary>
    /// Called by the framework as the unloading process starts.
    /// </summary>
    public new void Disconnect()
    {
    }
  }
}
