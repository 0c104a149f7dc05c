namespace Torderel.ConfigDB
{
    /// <summary>
    /// The configuration database: which packages and components are installed, with their
    /// versions, folders and data directories.
    /// </summary>
    public interface IConfigDB
    {
        /// <summary>The component with the id, or null.</summary>
        IConfigComponent GetComponent(string componentId);

        /// <summary>The package with the id, or null.</summary>
        IConfigPackage GetPackage(string packageId);

        /// <summary>All packages.</summary>
        IConfigPackage[] GetPackages();

        /// <summary>The directory with the (UNC) path of the component's data category, or null.</summary>
        IConfigAvailableDirectory GetAvailableDirectory(string path, string componentId, string category);
    }

    /// <summary>
    /// Gives the configuration database of the machine.
    /// </summary>
    public interface IConfigDBManager
    {
        /// <summary>The configuration database.</summary>
        IConfigDB ConfigDB { get; }
    }

    /// <summary>
    /// An installed package (a product made of components).
    /// </summary>
    public interface IConfigPackage
    {
        /// <summary>Id of the package's main component.</summary>
        string ComponentId { get; }

        /// <summary>Product name.</summary>
        string ProductName { get; }

        /// <summary>Product version.</summary>
        string ProductVersion { get; }

        /// <summary>Build number.</summary>
        int BuildNumber { get; }

        /// <summary>When it was installed.</summary>
        string InstallDate { get; }

        /// <summary>Whether the installation finished successfully.</summary>
        bool IsSuccessfullyInstalled();
    }

    /// <summary>
    /// An installed component.
    /// </summary>
    public interface IConfigComponent
    {
        /// <summary>Id of the component.</summary>
        string ComponentId { get; }

        /// <summary>Main version ("00.00" when unknown).</summary>
        string MainVersion { get; }

        /// <summary>Component version.</summary>
        string CompVersion { get; }

        /// <summary>Product version.</summary>
        string ProductVersion { get; }

        /// <summary>Product name.</summary>
        string ProductName { get; }

        /// <summary>Product name with its version.</summary>
        string ProductNameWithVersion { get; }

        /// <summary>Build number.</summary>
        int BuildNumber { get; }

        /// <summary>Program folder.</summary>
        string ProgPath { get; }

        /// <summary>Configuration folder.</summary>
        string ConfigPath { get; }

        /// <summary>Log folder.</summary>
        string LogPath { get; }

        /// <summary>Data folder below a data category's fixed path part.</summary>
        string DataDir { get; }

        /// <summary>Copyright year.</summary>
        string CopyrightYear { get; }

        /// <summary>When it was installed.</summary>
        string InstallDate { get; }

        /// <summary>Whether the installation finished successfully.</summary>
        bool IsSuccessfullyInstalled();

        /// <summary>Compares the component version with the given one: -1 older, 0 equal, 1 newer.</summary>
        int CompareCompVersion(string versionToCompare);

        /// <summary>The data category with the name, or null.</summary>
        IConfigDataCategory GetDataCategory(string category);

        /// <summary>All data categories.</summary>
        IConfigDataCategory[] GetDataCategories();

        /// <summary>The value of the start information with the name, or null.</summary>
        string GetStartInfo(string name);

        /// <summary>The machine-wide key of the application section, or null.</summary>
        IConfigKey GetAppSectionMachine(ConfigKeySection section);
    }

    /// <summary>
    /// A category of data of a component (e.g. its data path) with the directories it may use.
    /// </summary>
    public interface IConfigDataCategory
    {
        /// <summary>Name of the category.</summary>
        string Name { get; }

        /// <summary>The fixed part of the category's paths.</summary>
        string FixedPathPart { get; }

        /// <summary>The directory in use, or null.</summary>
        IConfigAvailableDirectory GetActiveDirectory();

        /// <summary>The directory of the installation, or null.</summary>
        IConfigAvailableDirectory GetInstallDirectory();

        /// <summary>All directories the category may use.</summary>
        IConfigAvailableDirectory[] GetAvailableDirectories();

        /// <summary>The directories selected for the category.</summary>
        IConfigSelectedDirectory[] GetSelectedDirectories();
    }

    /// <summary>
    /// A directory a data category may use.
    /// </summary>
    public interface IConfigAvailableDirectory
    {
        /// <summary>Id of the directory (a GUID).</summary>
        string Id { get; }

        /// <summary>The path.</summary>
        string Path { get; }

        /// <summary>The path as UNC path.</summary>
        string PathDnc { get; }

        /// <summary>The machine the directory lies on.</summary>
        string MachineName { get; }

        /// <summary>Description of the directory.</summary>
        string Description { get; }

        /// <summary>Id of the component the directory belongs to.</summary>
        string ComponentId { get; }

        /// <summary>Name of the data category the directory belongs to.</summary>
        string DataCategory { get; }

        /// <summary>Whether the directory is the one of the installation.</summary>
        bool IsInstallDirectory { get; }

        /// <summary>Whether the directory exists.</summary>
        bool IsAvailable();

        /// <summary>Whether the directory is shown to the user.</summary>
        bool IsVisible();
    }

    /// <summary>
    /// A directory selected for a data category.
    /// </summary>
    public interface IConfigSelectedDirectory
    {
        /// <summary>The directory.</summary>
        IConfigAvailableDirectory AvailableDirectory { get; }

        /// <summary>Whether the directory lies on this machine.</summary>
        bool AvailableDirectoryIsLocal { get; }
    }

    /// <summary>
    /// A key of a configuration section, holding entries and sub keys.
    /// </summary>
    public interface IConfigKey
    {
        /// <summary>Whether the sub key exists.</summary>
        bool ExistsKey(string name);

        /// <summary>The sub key, or null.</summary>
        IConfigKey GetKey(string name);

        /// <summary>Whether the entry exists.</summary>
        bool ExistsEntry(string name);

        /// <summary>The entry, or null.</summary>
        IConfigEntry GetEntry(string name);
    }

    /// <summary>
    /// A named value of a configuration key.
    /// </summary>
    public interface IConfigEntry
    {
        /// <summary>The value.</summary>
        string Value { get; }
    }

    /// <summary>
    /// The sections of a component's configuration.
    /// </summary>
    public enum ConfigKeySection
    {
        /// <summary>The installation data.</summary>
        Install
    }
}
