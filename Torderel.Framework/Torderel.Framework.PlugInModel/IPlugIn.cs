namespace Torderel.Framework.PlugInModel
{
    /// <summary>
    /// The entry class of a plug-in. The plug-in manager builds it (with its dependencies) when the
    /// plug-ins are activated and calls <see cref="Connect"/>; <see cref="Disconnect"/> when the
    /// application ends.
    /// </summary>
    public interface IPlugIn
    {
        /// <summary>
        /// Called once after the plug-in's services are registered.
        /// </summary>
        void Connect();

        /// <summary>
        /// Called when the plug-in is unloaded.
        /// </summary>
        void Disconnect();
    }
}
