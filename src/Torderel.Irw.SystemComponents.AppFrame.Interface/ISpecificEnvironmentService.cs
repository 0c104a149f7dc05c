using Torderel.Framework.WorkItemModel;

namespace Torderel.Irw.SystemComponents.AppFrame.Interface
{
    /// <summary>
    /// The environment of the running program: its basis, derivative and data components, their
    /// versions and paths, and the current data path. Implemented by
    /// <see cref="EnvironmentSpecificService"/>.
    /// </summary>
    public interface ISpecificEnvironmentService : IBasisEnvironmentService
    {
        /// <summary>Component id of the basis.</summary>
        string GetComponentIdBasis();

        /// <summary>Program folder of the basis.</summary>
        string GetProgPathBasis();

        /// <summary>Configuration folder of the basis.</summary>
        string GetConfigPathBasis();

        /// <summary>Folder of the settings files.</summary>
        string GetSettingsPath();

        /// <summary>Folder of the print service.</summary>
        string GetPrintServicePath();

        /// <summary>Database name of the print service.</summary>
        string GetPrintServiceMdbName();

        /// <summary>Database version of the print service.</summary>
        string GetPrintServiceMdbVersion();

        /// <summary>The installed derivative.</summary>
        int GetInstalledDerivat();

        /// <summary>Id of the installed package.</summary>
        string GetPackageId();

        /// <summary>Component id of the derivative.</summary>
        string GetComponentIdDerivat();

        /// <summary>Build number of the derivative.</summary>
        int GetBuildNumberDerivat();

        /// <summary>Product name of the derivative.</summary>
        string GetProductNameDerivat();

        /// <summary>Product version of the derivative.</summary>
        string GetProductVersionDerivat();

        /// <summary>Configuration folder of the derivative.</summary>
        string GetConfigPathDerivat();

        /// <summary>Component id of the software service.</summary>
        string GetSwsComponentId();

        /// <summary>The current data path.</summary>
        string GetCurrentDataPath();

        /// <summary>The current export folder.</summary>
        string GetCurrentExportPath();

        /// <summary>Whether the folder is a valid data path.</summary>
        bool IsValidDataPath(string dataPath);

        /// <summary>Adds the versions of the installed components to the info dialog.</summary>
        void FillInfoDialogWithComponentInfos(IInfoDialogData infoData);

        /// <summary>Main version of the program.</summary>
        string GetMainVersion();

        /// <summary>Build number of the program.</summary>
        int GetBuildNumber();

        /// <summary>Product name of the program.</summary>
        string GetProductName();

        /// <summary>Product version of the program.</summary>
        string GetProductVersion();

        /// <summary>Program folder.</summary>
        string GetProgPath();
    }

    /// <summary>
    /// Marks an environment service that offers the program's own additions.
    /// </summary>
    public interface IExtendedEnvironmentService
    {
    }
}
