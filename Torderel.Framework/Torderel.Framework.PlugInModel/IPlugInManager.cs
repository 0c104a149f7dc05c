using Torderel.Framework.ConfigurationModel;

namespace Torderel.Framework.PlugInModel
{
    /// <summary>
    /// Loads plug-ins by name: registers their [Service] classes and, on
    /// <see cref="ActivatePlugIns"/>, connects their <see cref="IPlugIn"/> classes.
    /// </summary>
    public interface IPlugInManager
    {
        /// <summary>
        /// Gets the loaded plug-ins, by name.
        /// </summary>
        PlugInCollection PlugIns { get; }

        /// <summary>
        /// Loads the plug-in; an unknown name is traced and leaves nothing loaded.
        /// </summary>
        void LoadPlugIn(string plugInName);

        /// <summary>
        /// Loads the plug-in with the configuration context its setup is read from.
        /// </summary>
        void LoadPlugIn(IConfigurationContext configurationContext, string plugInName);

        /// <summary>
        /// Loads the plug-in and, when <paramref name="activate"/> is true, activates it at once.
        /// </summary>
        void LoadPlugIn(IConfigurationContext configurationContext, string plugInName, bool activate);

        /// <summary>
        /// Loads every plug-in of the package.
        /// </summary>
        void LoadPlugInPackage(string packageName);

        /// <summary>
        /// Connects the loaded plug-ins that are not connected yet; the first failure is thrown.
        /// </summary>
        void ActivatePlugIns();

        /// <summary>
        /// Connects the loaded plug-ins that are not connected yet. When <paramref name="throwOnError"/>
        /// is false, a plug-in that fails to connect is traced and the others are still connected.
        /// </summary>
        void ActivatePlugIns(bool throwOnError);

        /// <summary>
        /// Returns whether the plug-in is loaded and activated.
        /// </summary>
        bool IsPlugInActive(string plugInName);

        /// <summary>
        /// Returns whether the plug-in is loaded.
        /// </summary>
        bool IsPlugInLoaded(string plugInName);
    }
}
