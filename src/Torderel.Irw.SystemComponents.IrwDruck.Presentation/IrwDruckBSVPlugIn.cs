using System.Resources;
using Torderel.Framework.PlugInModel;
using Torderel.Framework.ResourceDataModel;
using Torderel.Framework.ServiceModel;

namespace Torderel.Irw.SystemComponents.IrwDruck.Presentation
{
    /// <summary>
    /// The plug-in of IrwDruck's block editor: when it is connected, the texts its views and tree ask of the resource
    /// data handler "Torderel.Irw.Basis" (the save question, the tree's node, the labels; IrwDruckBSVPlugIn.resx) are
    /// registered with the resource data manager under that key.
    /// </summary>
    public class IrwDruckBSVPlugIn : IPlugIn
    {
        /// <summary>The key the block editor names the handler by.</summary>
        private const string ResourceDataHandlerKey = "Torderel.Irw.Basis";

        /// <summary>
        /// Gets or sets the resource data manager the texts are registered with.
        /// </summary>
        [ServiceDependency]
        public IResourceDataManager ResourceDataManager { get; set; }

        /// <summary>
        /// Registers the handler of the block editor's texts.
        /// </summary>
        public void Connect()
        {
            this.ResourceDataManager.ResourceDataHandlers.Add(
                new ResourceManagerResourceDataHandler(ResourceDataHandlerKey, new ResourceManager(typeof(IrwDruckBSVPlugIn))));
        }

        /// <summary>
        /// Removes the handler of the block editor's texts.
        /// </summary>
        public void Disconnect()
        {
            this.ResourceDataManager.ResourceDataHandlers.Remove(ResourceDataHandlerKey);
        }
    }
}
