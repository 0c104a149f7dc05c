using System.Runtime.InteropServices;

namespace Torderel.Interop.ERiCCom
{
    internal sealed partial class _IERiCEvents_EventProvider
    {
#pragma warning disable 0465
        /// <summary>
        /// The cleanup Dispose runs: every sink still advised is unadvised with its saved cookie and
        /// the connection point is released, so the next subscription looks it up again.
        /// </summary>
        public void Finalize()
        {
            lock (this)
            {
                if (m_ConnectionPoint == null)
                    return;
                foreach (_IERiCEvents_SinkHelper tmpSinkHelper in m_aEventSinkHelpers)
                    m_ConnectionPoint.Unadvise(tmpSinkHelper.m_dwCookie);
                Marshal.ReleaseComObject(m_ConnectionPoint);
                m_ConnectionPoint = null;
                m_aEventSinkHelpers = null;
            }
        }
#pragma warning restore 0465
    }
}
