using System;
using System.Runtime.InteropServices;

namespace Torderel.Irw.SystemComponents.StandardUI.Presentation
{
    /// <summary>
    /// Keeps the system and the display from going to sleep while it lives (a wait dialog that may run long);
    /// disposing it lets them sleep again. Only Windows knows the request; elsewhere it does nothing.
    /// </summary>
    internal sealed class SuspendEnergySaveModeHelper : IDisposable
    {
        private const uint EsContinuous = 0x80000000;
        private const uint EsSystemRequired = 0x00000001;
        private const uint EsDisplayRequired = 0x00000002;

        private bool suspended;

        /// <summary>
        /// Initializes a new instance: the energy save mode is suspended from now on.
        /// </summary>
        public SuspendEnergySaveModeHelper()
        {
            if (Environment.OSVersion.Platform == PlatformID.Win32NT)
            {
                this.suspended = SetThreadExecutionState(EsContinuous | EsSystemRequired | EsDisplayRequired) != 0;
            }
        }

        /// <summary>
        /// Ends the suspension.
        /// </summary>
        public void Dispose()
        {
            if (this.suspended)
            {
                SetThreadExecutionState(EsContinuous);
                this.suspended = false;
            }
        }

        [DllImport("kernel32.dll")]
        private static extern uint SetThreadExecutionState(uint flags);
    }
}
