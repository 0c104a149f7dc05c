namespace Torderel.Irw.SystemComponents.AppFrame.Interface
{
    /// <summary>
    /// Reads the installation data of any installed component (by its component id) from the
    /// configuration database. Implemented by <see cref="EnvironmentBasisService"/>.
    /// </summary>
    public interface IBasisEnvironmentService
    {
        /// <summary>Whether the component is installed successfully.</summary>
        bool IsComponentInstalled(string componentId);

        /// <summary>Whether the component is installed; with the check off, any installation counts.</summary>
        bool IsComponentInstalled(string componentId, bool checkForSuccessfullyInstallation);

        /// <summary>Main version of the component.</summary>
        string GetMainVersion(string componentId);

        /// <summary>Product version of the component.</summary>
        string GetProductVersion(string componentId);

        /// <summary>Build number of the component.</summary>
        int GetBuildNumber(string componentId);

        /// <summary>Product name of the component.</summary>
        string GetProductName(string componentId);

        /// <summary>Product year of the component.</summary>
        ushort GetUInt16ProductYear(string componentId);

        /// <summary>Copyright year of the component.</summary>
        string GetCopyrightYear(string componentId);

        /// <summary>Program folder of the component.</summary>
        string GetProgPath(string componentId);

        /// <summary>Compares the installed version of the component with the given one (-1, 0, 1).</summary>
        int CompareCompVersion(string componentId, string versionToCompare);
    }
}
