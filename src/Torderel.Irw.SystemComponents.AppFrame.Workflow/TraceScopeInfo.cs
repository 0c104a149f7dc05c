/*
 * Pairs a TraceScope with a start time, an idle counter, info text and a finished flag. Disposing
 * it completes and disposes the scope once.
 */
using System;

using Torderel.Framework.Diagnostics.RealTimeTracing;

namespace Torderel.Irw.SystemComponents.AppFrame.Workflow
{
    internal class TraceScopeInfo : IDisposable
    {
        #region Properties (4) 

        public bool IsDisposed { get; private set; }

        public TraceScope TraceScope { get; set; }

        public DateTime StartDateTime { get; private set; }

        public int IdleCounter { get; set; }

        public string InfoText { get; set; }
        
        public bool RunFinished { get; set; }

        #endregion Properties 

        #region Constructors (1) 

        public TraceScopeInfo(TraceScope traceScope, DateTime startDateTime, string infoText)
        {
            IdleCounter = 0;
            TraceScope = traceScope;
            StartDateTime = startDateTime;
            InfoText = infoText;
            IsDisposed = false;
        }
        #endregion Constructors 

        #region Methods (2) 

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        private void Dispose(bool disposing)
        {
            // The IsDisposed check makes repeated Dispose calls do nothing.
            if (!IsDisposed)
            {
                // ReSharper disable OutOfStackResourceHint
                if (disposing)
                {
                    TraceScope scope = TraceScope;

                    // Done is called before Dispose, so the scope is marked complete before it
                    // ends.
                    scope.Done();
                    TraceScope.Dispose();                    
                }
                // ReSharper restore OutOfStackResourceHint

                IdleCounter = 0;
                IsDisposed = true;
            }
        }
        #endregion Methods 
    }
}
