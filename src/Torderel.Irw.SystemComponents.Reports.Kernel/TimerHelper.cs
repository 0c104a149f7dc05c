/*
 * Keeps a timer trace scope open for the helper's lifetime. `Time` records intermediate texts, and
 * `Dispose` completes the scope and then disposes it, so the helper is meant for a `using` block.
 */
using Torderel.Framework.Diagnostics.RealTimeTracing;

using System;

namespace Torderel.Irw.SystemComponents.Reports.Kernel
{

    public class TimerHelper : IDisposable
    {
        private TraceScope m_TS;

        public TimerHelper( string name )
        {
            m_TS = new TraceScope( ReportsOPCodes.Timer, name );
        }

        public void Time( string text )
        {
            m_TS.SetText( "Zwischenzeit: " + text );
        }

        /// <summary>
        /// Disposes the TraceScope-Instance
        /// </summary>
        public void Dispose()
        {
            //IT32584
            m_TS.Done();
            m_TS.Dispose();
        }
    }
}
