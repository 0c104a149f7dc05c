using System;
using System.Threading;
using System.Timers;
using Timer = System.Timers.Timer;

namespace Torderel.Irw.Windows.Forms.ViewBinding
{
    /// <summary>
    /// The <see cref="DelayEventHandler{TEventArgs}"/> provides delayed event handling.
    /// The delayed event handling starts by calling the OnEvent method and after the specified delay,
    /// the DelayedEvent will be emited.
    /// </summary>
    /// <typeparam name="TEventArgs">Specifies the type of the event data, provided by the emitting part.</typeparam>
    internal class DelayEventHandler<TEventArgs> : IDisposable where TEventArgs : EventArgs
    {

        /// <summary>
        /// Occurs, if the delay is reached.
        /// </summary>
        public event EventHandler<TEventArgs> DelayedEvent;

        /// <summary>
        /// Delay handling sync object
        /// </summary>
        private readonly object sync = new object();


        /// <summary>
        /// Initializes a new instance of the <see cref="DelayEventHandler{TEventArgs}" /> class.
        /// </summary>
        /// <param name="delay">The delay in ms.</param>
        public DelayEventHandler(int delay)
        {
            // AutoReset is false, so each Start yields at most one Elapsed; repeated OnEvent calls
            // within the delay restart nothing and share that single tick.
            this.timer = new Timer(delay)
            {
                AutoReset = false,
                Enabled = false
            };

            // Elapsed fires on a thread-pool thread, so DelayedEvent handlers run off the thread
            // that called OnEvent.
            this.timer.Elapsed += (s, e) => NotifyEvent();
        }

        public void Dispose()
        {
            this.Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Called by the emitting part.
        /// </summary>
        /// <param name="source">object special provided by emitting part.</param>
        /// <param name="e">event data provided by emitting part..</param>
        public void OnEvent(object source, TEventArgs e)
        {
            // Only the latest source and args are kept; earlier calls inside the same delay window
            // are dropped, and the delayed event reports the last one.
            Interlocked.Exchange(ref this.eventParameter, new Tuple<object, TEventArgs>(source, e));

            lock (sync)
            {
                // After Dispose the timer is null, so late events are ignored instead of throwing.
                if (this.timer == null)
                {
                    return;
                }

                this.timer.Start();
            }
        }

        private void NotifyEvent()
        {
            lock (sync)
            {
                // Stop under the lock so a concurrent Dispose cannot free the timer mid-call.
                this.timer.Stop();
            }

            // Handler and parameter are copied before the null test so a concurrent unsubscribe or
            // OnEvent cannot change them between check and call.
            EventHandler<TEventArgs> handler = this.DelayedEvent;
            Tuple<object, TEventArgs> param = this.eventParameter;

            if (handler != null && param != null)
            {
                handler(param.Item1, param.Item2);
            }
        }

        protected virtual void Dispose(bool disposing)
        {
            if (!disposing)
            {
                return;
            }

            lock (sync)
            {
                if (this.timer != null)
                {
                    this.timer.Dispose();
                    this.timer = null;
                }
            }

            // Clearing the event drops subscriber references; an Elapsed already running may still
            // have copied the old handler.
            this.DelayedEvent = null;
        }

        private Tuple<object, TEventArgs> eventParameter;
        private Timer timer;
    }
}
