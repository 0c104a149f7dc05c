namespace Torderel.Irw.SystemComponents.IrwDruck.RDL
{
    using Torderel.Framework.Interop.WinApi.Graphics;
    using System;
    using System.Drawing;

    /// <summary>
    /// Class provides helper methods
    /// </summary>
    public class DPIHelper
    {
        /// <summary>
        /// the info object
        /// </summary>
        private static PointF[] m_Info = null;

        /// <summary>
        /// Gets the physical DPI of the screen
        /// </summary>
        public static PointF PhysicalDPI
        {
            get
            {
                // The values are measured once per process and cached; later display or DPI
                // changes are not picked up.
                GetInfo();
                return m_Info[3];
            }
        }

        /// <summary>
        /// Gets the DPI
        /// </summary>
        public static PointF DPIs
        {
            get
            {
                GetInfo();
                return m_Info[2];
            }
        }

        /// <summary>
        /// Fills the cache with four points: 0 resolution in pixels, 1 physical size in
        /// millimetres, 2 logical DPI, 3 physical DPI.
        /// </summary>
        private static void GetInfo()
        {
            // already done
            if (m_Info != null) return;

            // The cache is assigned before it is filled, so a second thread can see zeros, and an
            // exception below leaves zeros for good.
            m_Info = new PointF[4] { PointF.Empty, PointF.Empty, PointF.Empty, PointF.Empty };

            // from http://support.microsoft.com/default.aspx?scid=kb;en-us;94488
            // When you divide the number of pixels by the physical
            // screen size and apply a conversion factor, the result is the dynamic DPI of the screen.
            using (Bitmap oBitmap = new Bitmap(2, 2))
            using (Graphics oGraphics = Graphics.FromImage(oBitmap))
            {
                // The device context must be released before the Graphics is used again, which is
                // why DpiX and DpiY are read only after ReleaseHdc.
                var hdc = oGraphics.GetHdc();

                // Info.Resolution
                m_Info[0].X = Torderel.Framework.Interop.WinApi.Graphics.Gdi.GetDeviceCaps(hdc, Torderel.Framework.Interop.WinApi.Graphics.Gdi.GetDeviceCapsFlag.HORZRES);
                m_Info[0].Y = Torderel.Framework.Interop.WinApi.Graphics.Gdi.GetDeviceCaps(hdc, Torderel.Framework.Interop.WinApi.Graphics.Gdi.GetDeviceCapsFlag.VERTRES);

                // Info.Size
                m_Info[1].X = Torderel.Framework.Interop.WinApi.Graphics.Gdi.GetDeviceCaps(hdc, Torderel.Framework.Interop.WinApi.Graphics.Gdi.GetDeviceCapsFlag.HORZSIZE);
                m_Info[1].Y = Torderel.Framework.Interop.WinApi.Graphics.Gdi.GetDeviceCaps(hdc, Torderel.Framework.Interop.WinApi.Graphics.Gdi.GetDeviceCapsFlag.VERTSIZE);

                // release it!
                oGraphics.ReleaseHdc(hdc);

                // Pixels divided by size in inches; e.g. 1920 px over 508 mm (20 in) gives 96 DPI.
                // A reported size of 0 gives infinity, not an exception.
                m_Info[3].X = (float)(m_Info[0].X / (m_Info[1].X / 25.4));
                m_Info[3].Y = (float)(m_Info[0].Y / (m_Info[1].Y / 25.4));

                // Info.DPI
                m_Info[2].X = oGraphics.DpiX;
                m_Info[2].Y = oGraphics.DpiY;
            }
        }

        #region [Overridden Methods]

        /// <summary>
        /// Returns the String representation
        /// </summary>
        /// <returns>String</returns>
        internal static new string ToString()
        {
            GetInfo();
            return String.Format("Res:{0} Size:{1} DPI:{2} PDPI:{3}", m_Info[0], m_Info[1], m_Info[2], m_Info[3]);
        }

        #endregion [Overridden Methods]
    }
}
