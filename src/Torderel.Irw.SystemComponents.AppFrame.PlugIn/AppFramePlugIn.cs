using Torderel.Framework.PlugInModel;
using Torderel.Framework.ServiceModel;

namespace Torderel.Irw.SystemComponents.AppFrame.PlugIn
{
    /// <summary>
    /// This class provides the plug-in for the app frame component.
    /// </summary>
    public class AppFramePlugIn : Kernel.ComponentSpecificConfigurationPlugIn, IPlugIn
    {
        /// <summary>
        /// The plug-in manager used by this plug-in
        /// </summary>
        /// <value>An instance of type <see cref="Torderel.Framework.PlugInModel.IPlugInManager"/></value>
        [ServiceDependency]
        public Torderel.Framework.PlugInModel.IPlugInManager PlugInManager
        {
            // This is filled in by service injection before Connect runs; Connect fails with a
            // null reference if it is still unset.
            get;
            set;
        }

        /// <summary>
        /// Connects the plug-in to the PlugIn service
        /// </summary>
        public void Connect()
        {
            // Activates all plugins on this componentContext
            PlugInManager.ActivatePlugIns();

            // populates its own ComponentSpecificConfigurationContext
            PopulateComponentSpecificConfigurationContext();
        }

        /// <summary>
        /// Disconnects the plug-in from the PlugIn service
        /// </summary>
        public void Disconnect()
        {
        }
    }
}
