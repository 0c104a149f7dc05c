using System;
using Torderel.Framework.Interop.WinApi.Graphics;

namespace Torderel.Irw.Windows.Forms.ViewBinding
{
    /// <summary>
    /// This class provides methods for the interaction of the system.
    /// </summary>
    public static class OsHelper
    {
        /// <summary>
        /// Gets the device caps.
        /// </summary>
        /// <returns>Returns the desk scaling.</returns>
        public static double GetDeviceCaps()
        {
            IntPtr desktopHandle = Gdi.GetDC(IntPtr.Zero);

            // 96 is the baseline logical DPI: 120 gives 1.25 and 144 gives 1.5. Only the
            // horizontal axis is read.
            double dpi = (double)Gdi.GetDeviceCaps(desktopHandle, Gdi.GetDeviceCapsFlag.LOGPIXELSX) / 96;

            // The desktop DC is released after reading.
            Gdi.ReleaseDC(IntPtr.Zero, desktopHandle);

            return dpi;
        }
    }
}
