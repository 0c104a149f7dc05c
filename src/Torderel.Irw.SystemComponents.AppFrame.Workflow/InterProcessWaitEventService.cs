using Torderel.Framework.PlugInModel;
using Torderel.Irw.Kernel;
using Torderel.Irw.SystemComponents.AppFrame.Interface;

namespace Torderel.Irw.SystemComponents.AppFrame.Workflow
{
    /// <summary>
    /// Service um ein InterProcess Ereignis zu registrieren incl. einem Wait-Versuch.
    /// </summary>
    /// <remarks>
    /// Das interprocess event ist nicht threadsicher.
    /// </remarks>
    [Service(typeof(IInterProcessWaitEventService), AddOnDemand = true)]
    public class InterProcessWaitEventService : ServiceBase, IInterProcessWaitEventService
    {
        /// <summary>
        /// Liefert eine neue Instanz vom <see cref="InterProcessWaitEvent"/>.
        /// </summary>
        /// <param name="param"><see cref="InterProcessWaitEventParams"/>.</param>
        /// <returns>Das InterProcess Ereignis.</returns>
        public ServiceResultValueBase<IInterProcessWaitEvent> CreateNewInterProcessWaitEvent(InterProcessWaitEventParams param)
        {
            // Holds no state of its own. Each call hands the caller a new event to dispose, and
            // the returned object is not thread-safe.
            return InterProcessWaitEventBusinessObject.CreateInterProcessWaitEvent(param);
        }
    }
}
