namespace Torderel.Irw.SystemComponents.AppFrame.Diagnostics
{
    /// <summary>
    ///   This class provides some constants used in the Appframe.
    /// </summary>
    internal static class TraceListenerConstants
    {
        // Fields
        public const string TraceFormatter = "Torderel.Irw.Application.Diagnostics.TraceListenerFormatter";
        /// <summary>
        /// Key under which the trace listener is registered and looked up; it must match the key
        /// used there.
        /// </summary>
        public const string TraceListenerKey = "Torderel.Irw.Application.Diagnostics.TraceListener";
    }
}
