namespace Torderel.Irw.SystemComponents.AppFrame.Interface
{
    /// <summary>
    /// Asks the licence manager whether a component of the application is licensed.
    /// </summary>
    public interface ILicenseManagerService
    {
        /// <summary>
        /// Tests the licence of a component.
        /// </summary>
        /// <param name="componentId">The id of the component (for example "IRW00135").</param>
        /// <returns>The result with the component's version and product data; true only with a licence.</returns>
        LicenseTestResult LicenseTest(string componentId);
    }
}
