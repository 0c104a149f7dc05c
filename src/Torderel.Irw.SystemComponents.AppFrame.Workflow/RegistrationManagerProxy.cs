/*
 * Makes sure the registration plug-in is loaded and activated when this object is built, then
 * forwards registration queries unchanged to the IRegistrationManager supplied as a service
 * dependency.
 */
namespace Torderel.Irw.SystemComponents.AppFrame.Workflow
{
    using Torderel.Framework.PlugInModel;
    using Torderel.Framework.ServiceModel;
    using Torderel.Irw.Registration.Interface;

    /// <summary>
    /// Callers use this class instead of the registration manager directly, so the plug-in is
    /// loaded first.
    /// </summary>
    class RegistrationManagerProxy
    {
        private const string RegistrationPlugIn = "Torderel.IrwBasis.Registration.PlugIn";

        /// <summary>
        /// If the plug-in is already listed, nothing happens. Otherwise it is loaded and
        /// ActivatePlugIns is called on the plug-in manager.
        /// </summary>
        public RegistrationManagerProxy([ServiceDependency] IPlugInManager plugInManager)
        {
            if (plugInManager.PlugIns.Contains(RegistrationPlugIn))
            {
                return;
            }

            plugInManager.LoadPlugIn(RegistrationPlugIn);
            plugInManager.ActivatePlugIns();
        }

        /// <summary>
        /// Set by property injection after construction; every forwarding method below dereferences
        /// it.
        /// </summary>
        [ServiceDependency]
        public IRegistrationManager RegistrationManager { get; set; }

        #region IRegistrationManager

        /// <summary>
        /// Passes the arguments straight through and returns the manager's result and out value
        /// unchanged.
        /// </summary>
        public bool CallReadFscDateRegKey(string componentId, ushort year, out string date)
        {
            return this.RegistrationManager.CallReadFscDateRegKey(componentId, year, out date);
        }

        public bool CheckAccess(
            string componentId,
            string programName,
            string mainVersion,
            string vglComponentId,
            uint year,
            int mode,
            out int remainingDays)
        {
            // Pure pass-through; remainingDays comes from the registration manager.
            return this.RegistrationManager.CheckAccess(componentId, programName, mainVersion, vglComponentId, year, mode, out remainingDays);
        }

        public bool CallGetMdtCounter(string componentId, string vglZaehlername, uint year, out uint licenseCounter)
        {
            // Pure pass-through; licenseCounter comes from the registration manager.
            return this.RegistrationManager.CallGetMdtCounter(componentId, vglZaehlername, year, out licenseCounter);
        }
        #endregion
    }
}
