namespace Torderel.Irw.Registration.Interface
{
    /// <summary>
    /// Reads the registration (licence) state of the installed components. The registration
    /// plug-in ("Torderel.IrwBasis.Registration.PlugIn") registers the service when it is loaded.
    /// </summary>
    public interface IRegistrationManager
    {
        /// <summary>Reads the date the component was registered for the year.</summary>
        /// <param name="componentId">The component id.</param>
        /// <param name="year">The product year.</param>
        /// <param name="date">The registration date.</param>
        /// <returns>Whether a date was read.</returns>
        bool CallReadFscDateRegKey(string componentId, ushort year, out string date);

        /// <summary>Checks whether the component may be used.</summary>
        /// <param name="componentId">The component (product) id.</param>
        /// <param name="programName">The program name.</param>
        /// <param name="mainVersion">The main version, or null.</param>
        /// <param name="vglComponentId">The component whose registry key is compared, or null.</param>
        /// <param name="year">The product year.</param>
        /// <param name="mode">The check mode.</param>
        /// <param name="remainingDays">1000 when registered, else the days of the trial left or a special (negative) state.</param>
        /// <returns>Whether access is granted.</returns>
        bool CheckAccess(string componentId, string programName, string mainVersion, string vglComponentId, uint year, int mode, out int remainingDays);

        /// <summary>Reads the licence counter of the component.</summary>
        /// <param name="componentId">The component id.</param>
        /// <param name="vglZaehlername">The name of the counter, or null.</param>
        /// <param name="year">The product year.</param>
        /// <param name="licenseCounter">The counter.</param>
        /// <returns>Whether the counter was read.</returns>
        bool CallGetMdtCounter(string componentId, string vglZaehlername, uint year, out uint licenseCounter);
    }
}
