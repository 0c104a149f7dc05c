using System.Resources;
using Torderel.Framework.PlugInModel;
using Torderel.Framework.ResourceDataModel;
using Torderel.Framework.ServiceModel;
using Torderel.Irw.ApplicationComponents.RWTelemodulPro.GlobalShares;

namespace Torderel.Irw.BusinessComponents.RWTelemodulPro.Common.PlugIn
{
    /// <summary>
    /// The plug-in of the Telemodul's business components: when it is connected, the texts of the
    /// component Common (the captions of the settings pages and of the selection's menu entries,
    /// CommonPlugIn.resx) are registered with the resource data manager under
    /// <see cref="ResourceDataHandlerKeys.Common"/>.
    /// </summary>
    public class CommonPlugIn : IPlugIn
    {
        /// <summary>
        /// Gets or sets the resource data manager the texts are registered with.
        /// </summary>
        [ServiceDependency]
        public IResourceDataManager ResourceDataManager { get; set; }

        /// <summary>
        /// Registers the handler of the Common texts.
        /// </summary>
        public void Connect()
        {
            this.ResourceDataManager.ResourceDataHandlers.Add(
                new ResourceManagerResourceDataHandler(ResourceDataHandlerKeys.Common, new ResourceManager(typeof(CommonPlugIn))));
        }

        /// <summary>
        /// Removes the handler of the Common texts.
        /// </summary>
        public void Disconnect()
        {
            this.ResourceDataManager.ResourceDataHandlers.Remove(ResourceDataHandlerKeys.Common);
        }
    }
}
