using Torderel.Framework.Diagnostics;
using Torderel.Irw.Kernel;
using Torderel.Irw.SystemComponents.AppFrame.Interface;

namespace Torderel.Irw.SystemComponents.AppFrame.Workflow
{
    /// <summary>
    /// Business Logik für <see cref="InterProcessWaitEventService"/>.
    /// </summary>
    /// <remarks>Diese Klasse ist thread-sicher.</remarks>
    internal static class InterProcessWaitEventBusinessObject
    {
        /// <summary>
        /// Liefert eine neue Instanz vom <see cref="InterProcessWaitEvent"/>.
        /// </summary>
        /// <param name="param"><see cref="InterProcessWaitEventParams"/>.</param>
        /// <returns>Das InterProcess Ereignis.</returns>
        internal static ServiceResultValueBase<IInterProcessWaitEvent> CreateInterProcessWaitEvent(InterProcessWaitEventParams param)
        {
            Guard.ArgumentNotNull(param, "param");
            // Same 260-character limit as the InterProcessWaitEvent constructor, reported here
            // under the parameter's name.
            Guard.ArgumentMatchesCondition(param.EventName.Length <= 260, "param.EventName");

            // Every call creates a new instance. Equal names still share one system event, and the
            // caller owns and disposes the instance.
            InterProcessWaitEvent interProcessWaitEvent = new InterProcessWaitEvent(param.EventName);
            return new ServiceResultValueBase<IInterProcessWaitEvent>(interProcessWaitEvent);
        }
    }
}
