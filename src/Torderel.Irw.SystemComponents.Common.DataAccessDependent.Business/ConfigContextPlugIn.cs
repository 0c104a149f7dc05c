namespace Torderel.Irw.SystemComponents.Common.DataAccessDependent.Business
{
    using Torderel.Framework.PlugInModel;
    using Torderel.Irw.Kernel;

    /// <summary>
    /// The purpose of this PlugIn is to populate the component specific configuration context on connect.
    /// </summary>
    public class ConfigContextPlugIn : ComponentSpecificConfigurationPlugIn, IPlugIn
    {
        /// <inheritdoc cref="IPlugIn.Connect"/>
        public void Connect()
        {
            // The component-specific configuration context is filled on every Connect; Disconnect
            // leaves it as it is.
            this.PopulateComponentSpecificConfigurationContext();
        }

        /// <inheritdoc cref="IPlugIn.Disconnect"/>
        public void Disconnect()
        {
        }
    }
}
