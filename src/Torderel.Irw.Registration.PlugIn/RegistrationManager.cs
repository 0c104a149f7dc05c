// Stand-in for the product registration (the registration plug-in "Torderel.IrwBasis.Registration.PlugIn"
// and its registration store), which is not available here: it always refuses. No component is
// registered, no trial runs, and neither a registration date nor a licence counter is ever read.
namespace Torderel.Irw.Registration.PlugIn
{
    using Torderel.Framework.PlugInModel;
    using Torderel.Irw.Registration.Interface;

    /// <summary>
    /// The registration service of the plug-in "Torderel.IrwBasis.Registration.PlugIn". It stands in
    /// for the product registration, which is not available here: every component is not registered.
    /// </summary>
    [Service(typeof(IRegistrationManager))]
    public class RegistrationManager : IRegistrationManager
    {
        /// <summary>
        /// The remaining days that mean "not registered" (neither registered, 1000, nor in a trial, 0 to 31).
        /// </summary>
        public const int NotRegistered = -1;

        /// <summary>
        /// No registration date exists: nothing is read.
        /// </summary>
        public bool CallReadFscDateRegKey(string componentId, ushort year, out string date)
        {
            date = string.Empty;
            return false;
        }

        /// <summary>
        /// Access is refused: the component is not registered.
        /// </summary>
        public bool CheckAccess(string componentId, string programName, string mainVersion, string vglComponentId, uint year, int mode, out int remainingDays)
        {
            remainingDays = NotRegistered;
            return false;
        }

        /// <summary>
        /// No licence counter exists: nothing is read.
        /// </summary>
        public bool CallGetMdtCounter(string componentId, string vglZaehlername, uint year, out uint licenseCounter)
        {
            licenseCounter = 0;
            return false;
        }
    }
}
