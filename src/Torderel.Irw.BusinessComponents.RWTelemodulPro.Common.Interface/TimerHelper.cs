/*
 * Every member has an empty body, so an instance only records its construction time in m_DT and
 * otherwise has no effect.
 */
using System;

namespace Torderel.Irw.BusinessComponents.RWTelemodulPro.Common.Interface
{
    public class TimerHelper : IDisposable
    {

        private DateTime m_DT = DateTime.Now;

        public TimerHelper(string name)
        {
        }
        public void Time(string text)
        {
        }

        #region IDisposable Members

        public void Dispose()
        {
        }

        #endregion
    }
}
