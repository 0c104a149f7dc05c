using System;
using System.Windows.Forms;

namespace Torderel.Framework.Interop.WinApi.Graphics
{
    /// <summary>
    /// The GDI device context calls. Under Mono there is no GDI, so the calls keep their Win32
    /// signatures and answer from the managed screen metrics: every device context is the screen's.
    /// </summary>
    public static class Gdi
    {
        /// <summary>
        /// The value a device context of the screen stands for; released contexts need no cleanup.
        /// </summary>
        private static readonly IntPtr ScreenContext = new IntPtr(1);

        /// <summary>
        /// The capabilities <see cref="GetDeviceCaps"/> can be asked for (Win32 values).
        /// </summary>
        public enum GetDeviceCapsFlag
        {
            /// <summary>Device driver version.</summary>
            DRIVERVERSION = 0,

            /// <summary>Device classification.</summary>
            TECHNOLOGY = 2,

            /// <summary>Horizontal size in millimetres.</summary>
            HORZSIZE = 4,

            /// <summary>Vertical size in millimetres.</summary>
            VERTSIZE = 6,

            /// <summary>Horizontal width in pixels.</summary>
            HORZRES = 8,

            /// <summary>Vertical height in pixels.</summary>
            VERTRES = 10,

            /// <summary>Number of bits per pixel.</summary>
            BITSPIXEL = 12,

            /// <summary>Number of planes.</summary>
            PLANES = 14,

            /// <summary>Number of colours the device supports.</summary>
            NUMCOLORS = 24,

            /// <summary>Pixels per logical inch along the width.</summary>
            LOGPIXELSX = 88,

            /// <summary>Pixels per logical inch along the height.</summary>
            LOGPIXELSY = 90,

            /// <summary>Physical width in device units.</summary>
            PHYSICALWIDTH = 110,

            /// <summary>Physical height in device units.</summary>
            PHYSICALHEIGHT = 111,

            /// <summary>Physical offset from the left edge in device units.</summary>
            PHYSICALOFFSETX = 112,

            /// <summary>Physical offset from the top edge in device units.</summary>
            PHYSICALOFFSETY = 113,

            /// <summary>Vertical refresh rate.</summary>
            VREFRESH = 116,

            /// <summary>Height of the whole desktop in pixels.</summary>
            DESKTOPVERTRES = 117,

            /// <summary>Width of the whole desktop in pixels.</summary>
            DESKTOPHORZRES = 118,
        }

        /// <summary>
        /// Gives a device context for a window (the screen for <see cref="IntPtr.Zero"/>).
        /// </summary>
        /// <param name="hWnd">The window.</param>
        /// <returns>The device context.</returns>
        public static IntPtr GetDC(IntPtr hWnd)
        {
            return ScreenContext;
        }

        /// <summary>
        /// Releases a device context given by <see cref="GetDC"/>.
        /// </summary>
        /// <param name="hWnd">The window.</param>
        /// <param name="hDC">The device context.</param>
        /// <returns>1 when released.</returns>
        public static int ReleaseDC(IntPtr hWnd, IntPtr hDC)
        {
            return hDC == IntPtr.Zero ? 0 : 1;
        }

        /// <summary>
        /// Gives a capability of a device context, from the metrics of the primary screen.
        /// </summary>
        /// <param name="hdc">The device context.</param>
        /// <param name="index">The capability.</param>
        /// <returns>The value; 0 for a capability the screen does not have.</returns>
        public static int GetDeviceCaps(IntPtr hdc, GetDeviceCapsFlag index)
        {
            float dpiX = 96f;
            float dpiY = 96f;
            try
            {
                using (System.Drawing.Graphics g = System.Drawing.Graphics.FromHwnd(IntPtr.Zero))
                {
                    dpiX = g.DpiX;
                    dpiY = g.DpiY;
                }
            }
            catch (Exception)
            {
                // No display: the Win32 default of 96 dpi stands.
            }

            System.Drawing.Rectangle bounds = Screen.PrimaryScreen == null ? new System.Drawing.Rectangle(0, 0, 1024, 768) : Screen.PrimaryScreen.Bounds;
            System.Drawing.Rectangle desktop = SystemInformation.VirtualScreen;
            switch (index)
            {
                case GetDeviceCapsFlag.TECHNOLOGY:
                    return 1; // DT_RASDISPLAY
                case GetDeviceCapsFlag.HORZSIZE:
                    return (int)Math.Round(bounds.Width * 25.4 / dpiX);
                case GetDeviceCapsFlag.VERTSIZE:
                    return (int)Math.Round(bounds.Height * 25.4 / dpiY);
                case GetDeviceCapsFlag.HORZRES:
                    return bounds.Width;
                case GetDeviceCapsFlag.VERTRES:
                    return bounds.Height;
                case GetDeviceCapsFlag.BITSPIXEL:
                    return Screen.PrimaryScreen == null ? 32 : Screen.PrimaryScreen.BitsPerPixel;
                case GetDeviceCapsFlag.PLANES:
                    return 1;
                case GetDeviceCapsFlag.NUMCOLORS:
                    return -1;
                case GetDeviceCapsFlag.LOGPIXELSX:
                    return (int)Math.Round(dpiX);
                case GetDeviceCapsFlag.LOGPIXELSY:
                    return (int)Math.Round(dpiY);
                case GetDeviceCapsFlag.DESKTOPHORZRES:
                    return desktop.Width;
                case GetDeviceCapsFlag.DESKTOPVERTRES:
                    return desktop.Height;
                default:
                    return 0;
            }
        }
    }
}
