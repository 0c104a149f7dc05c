using Torderel.Framework.Diagnostics.RealTimeTracing;

namespace Torderel.Irw.SystemComponents.AppFrame
{
    /// <summary>
    /// Opens the real-time trace scopes of the environment service's tasks, so a derived service
    /// traces them under the same opcodes as the base service.
    /// </summary>
    public static class SystemComponentsTracingTasks
    {
        /// <summary>
        /// Opens the scope of reading the ConfigDB.
        /// </summary>
        /// <returns>The scope; disposing it ends the task.</returns>
        public static TraceScope ReadConfigDB()
        {
            return new TraceScope(TracingOpcodes.ReadConfigDB);
        }

        /// <summary>
        /// Opens the scope of reading one package of the ConfigDB.
        /// </summary>
        /// <param name="packageId">The id of the package.</param>
        /// <returns>The scope; disposing it ends the task.</returns>
        public static TraceScope ReadPackage(string packageId)
        {
            return new TraceScope(TracingOpcodes.ReadPackage, packageId);
        }
    }
}
