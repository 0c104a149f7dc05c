using System;
using System.ComponentModel;
using System.IO;
using System.Threading;
using Torderel.Framework.Diagnostics;
using Torderel.Irw.Kernel;
using Torderel.Irw.SystemComponents.AppFrame.Interface;

namespace Torderel.Irw.SystemComponents.AppFrame.Workflow
{
    /// <summary>
    /// Eine prozessübergreifend wartene Ereignisimplementierung.
    /// </summary>
    /// <remarks>
    /// Instanzmethoden dieser Klasse sind threadfähig.
    /// </remarks>
    public class InterProcessWaitEvent : IInterProcessWaitEvent, IDisposable
    {
        /// <summary>
        /// Field von <see cref="EventName"/>.
        /// </summary>
        private readonly string eventName;

        /// <summary>
        /// synchronized Field von <see cref="IsWaiting"/>.
        /// </summary>
        private bool isWaiting;

        /// <summary>
        /// Liefert ein Flag, ob das <see cref="IDisposable.Dispose"/> ausgeführt wurde.
        /// </summary>
        private bool disposed;

        /// <summary>
        /// Liefert oder setzt die zu benutztende Instanz vom <see cref="BackgroundWorker"/>.
        /// </summary>
        private BackgroundWorker backgroundWorker;

        /// <summary>
        /// Liefert oder setzt das <see cref="EventWaitHandle"/> für das die Wartenden warten.
        /// </summary>
        private EventWaitHandle eventWaitHandle;

        /// <summary>
        /// Wird für einen threadsicheren Zugriff benutzt.
        /// </summary>
        private readonly object syncRoot = new object();

        /// <summary>
        /// Wird für ein Event Delegate Aufruf (Threadsicher).
        /// </summary>
        private EventHandler<EventArgs> interProcessEventRaisedEventHandler;

        /// <summary>
        /// Initializes a new instance of the <see cref="InterProcessWaitEvent"/> class.
        /// </summary>
        /// <param name="eventName">Name des interprocess event.</param>
        public InterProcessWaitEvent(string eventName)
        {
            // The name identifies a system-wide event. Instances with the same name, even in
            // different processes, share one event: one waits and another raises.
            Guard.ArgumentNotNullOrEmptyString(eventName, "eventName");
            // The .NET Framework EventWaitHandle rejects names longer than 260 characters, so the
            // check fails early with the argument's name.
            Guard.ArgumentMatchesCondition(eventName.Length <= 260, "eventName");

            this.eventName = eventName;
        }

        /// <summary>
        /// Finalizes an instance of the <see cref="InterProcessWaitEvent"/> class.
        /// </summary>
        ~InterProcessWaitEvent()
        {
            // The finalizer passes false, so handles and the worker are never touched from the
            // finalizer thread; only the disposed flag is set.
            this.Dispose(false);
        }

        /// <summary>
        /// Wird aufgerufen, wenn eine Wartezeit auf ein Interprocess Ereignis abgeschlossen wurde.
        /// </summary>
        /// <param name="sender">Das Objekt von dem das Ereignis ausgelöst wurde.</param>
        /// <param name="e">Die von <see cref="BackgroundWorker.DoWork"/> zurückgelieferten Ergebnisse.</param>
        private void WaitingForSingleInterProcessEventCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            EventHandler<EventArgs> snapHandler;
            // The flag is cleared before the handlers run, so a handler may start a new wait on
            // this instance without getting InvalidOperationException.
            lock (this.syncRoot)
            {
                this.isWaiting = false;
                snapHandler = this.interProcessEventRaisedEventHandler;
            }

            if (snapHandler != null)
            {
                // Handlers run outside the lock, so they can call back into this instance without
                // deadlocking. RunWorkerCompleted runs on the synchronization context captured at
                // RunWorkerAsync, which is the UI thread when started from one.
                snapHandler(this, new EventArgs());
            }
        }

        /// <summary>
        /// wird ausgeführt, wenn im <see cref="BackgroundWorker"/> ein Ereignis auf ein Interprocess Ereignis gewartet wird.
        /// </summary>
        /// <param name="sender">Das Objekt von dem das Ereignis ausgelöst wurde.</param>
        /// <param name="e">mitgegebene Ereignis Parameter.</param>
        private void StartWaitingForSingleInterProcessEvent(object sender, DoWorkEventArgs e)
        {
            // A local copy is taken because Dispose can null the field from another thread.
            var waitHandle = this.eventWaitHandle;
            if (waitHandle != null)
            {
                lock (this.syncRoot)
                {
                    this.isWaiting = true;
                }

                // This blocks with no timeout. The event is manual-reset, so it is reset once the
                // wait returns; a later wait then blocks until the next raise.
                waitHandle.WaitOne();
                waitHandle.Reset();
            }
        }

        /// <summary>
        /// Prepariert die vom Interprocess benutzte IO Handle.
        /// </summary>
        /// <returns>Flag, ob es geklappt hat.</returns>
        private bool SetupEventWaitHandle()
        {
            try
            {
                bool wasCreated;
                // Starts unsignaled if created here. If another instance or process already
                // created the name, the existing event is opened with its current state;
                // wasCreated is not used.
                this.eventWaitHandle = new EventWaitHandle(false, EventResetMode.ManualReset, this.eventName, out wasCreated);
            }
            catch (IOException)
            {
                return false;
            }
            catch (UnauthorizedAccessException)
            {
                return false;
            }
            catch (WaitHandleCannotBeOpenedException)
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// signalisiert den Interprocess (Ereignis tritt ein).
        /// </summary>
        /// <returns>Flag, ob es geklappt hat.</returns>
        private bool SignalEventWaitHandle()
        {
            EventWaitHandle waitHandle = null;
            try
            {
                // This only succeeds if some waiter has already created the event. Raising before
                // anyone waits returns false, and the signal is not kept.
                waitHandle = EventWaitHandle.OpenExisting(this.eventName);
                // Manual reset: this releases every waiter on the name, in any process, and the
                // event stays signaled until a released waiter resets it.
                waitHandle.Set();
                return true;
            }
            catch (WaitHandleCannotBeOpenedException)
            {
                return false;
            }
            catch (IOException)
            {
                return false;
            }
            catch (UnauthorizedAccessException)
            {
                return false;
            }
            finally
            {
                if (waitHandle != null)
                {
                    // This closes only this handle. The named event lives on while other handles,
                    // such as the waiter's, stay open.
                    waitHandle.Dispose();
                }
            }
        }

        /// <summary>
        /// Dispose mit OverRide.
        /// </summary>
        /// <param name="disposing">Flag, ob <see cref="IDisposable.Dispose"/> benutzt wurde.</param>
        protected virtual void Dispose(bool disposing)
        {
            if (!this.disposed)
            {
                if (disposing)
                {
                    lock (this.syncRoot)
                    {
                        if (this.backgroundWorker != null)
                        {
                            // Detaching first means a wait that finishes after Dispose raises no
                            // InterProcessEventRaised.
                            this.backgroundWorker.DoWork -= this.StartWaitingForSingleInterProcessEvent;
                            this.backgroundWorker.RunWorkerCompleted -= this.WaitingForSingleInterProcessEventCompleted;
                            this.backgroundWorker.Dispose();
                            this.backgroundWorker = null;
                        }

                        if (this.eventWaitHandle != null)
                        {
                            this.eventWaitHandle.Close();
                            this.eventWaitHandle = null;
                        }

                        this.isWaiting = false;
                    }
                }
            }

            // Set even on the finalizer path, so the public methods throw ObjectDisposedException
            // afterwards.
            this.disposed = true;
        }

        /// <summary>
        /// Liefert ein synchronisierter Field von <see cref="EventName"/>.
        /// </summary>
        public string EventName
        {
            get { return this.eventName; }
        }

        /// <summary>
        /// Liefert einen synchronisierter Field von <see cref="isWaiting"/>.
        /// </summary>
        public bool IsWaiting
        {
            get
            {
                bool isWaiting = false;
                lock (this.syncRoot)
                {
                    isWaiting = this.isWaiting;
                }

                return isWaiting;
            }
        }

        /// <summary>
        /// Triggert, wenn das interprocess event eingetreten ist.
        /// </summary>
        public event EventHandler<EventArgs> InterProcessEventRaised
        {
            add
            {   // thread-safe add
                // Lock-free add: it retries when another thread swapped the delegate between the
                // read and CompareExchange. Delegates are immutable, so the snapshot stays valid.
                while (true)
                {
                    EventHandler<EventArgs> snapHandler = this.interProcessEventRaisedEventHandler;
                    EventHandler<EventArgs> newHandler = (EventHandler<EventArgs>)Delegate.Combine(snapHandler, value);
                    if (Interlocked.CompareExchange(ref this.interProcessEventRaisedEventHandler, newHandler, snapHandler) == snapHandler)
                    {
                        break;
                    }
                }
            }

            remove
            {   // thread-safe remove
                // Same retry loop as add. Removing a handler that is not subscribed leaves the
                // list unchanged.
                while (true)
                {
                    EventHandler<EventArgs> snapHandler = this.interProcessEventRaisedEventHandler;
                    EventHandler<EventArgs> newHandler = (EventHandler<EventArgs>)Delegate.Remove(snapHandler, value);
                    if (Interlocked.CompareExchange(ref this.interProcessEventRaisedEventHandler, newHandler, snapHandler) == snapHandler)
                    {
                        break;
                    }
                }
            }
        }

        /// <summary>
        /// Signalisiert einen prozessübergreifendes Ereignis (eintreten des eventName). Falsch, wenn das Event nicht ausgelöst werden konnte.
        /// </summary>
        /// <returns>Flag, ob eingetreten</returns>
        /// <remarks>EventName ist auf 260 Zeichen begrenzt.</remarks>
        /// <exception cref="ObjectDisposedException">Dieses Objekt wurde disposed.</exception>
        public bool RaiseInterProcessEvent()
        {
            if (this.disposed)
            {
                throw new ObjectDisposedException(this.GetType().FullName);
            }

            // The event is opened by name on every call, so an instance that never waited, even
            // one in another process, can raise it.
            return this.SignalEventWaitHandle();
        }

        /// <summary>
        /// Wartet auf ein prozessübergreifendes Ereignis (eintreten des eventName). False, wenn das warten Event nicht konfiguriert werden konnte.
        /// </summary>
        /// <returns>Flag, ob Warten geklappt hat</returns>
        /// <remarks>EventName ist auf 260 Zeichen begrenzt.</remarks>
        /// <exception cref="InvalidOperationException">Diese Quelle wartet bereits.</exception>
        /// <exception cref="ObjectDisposedException">Dieses Objekt wurde disposed.</exception>
        public bool WaitForSingleInterProcessEvent()
        {
            if (this.disposed)
            {
                throw new ObjectDisposedException(this.GetType().FullName);
            }

            // The check and setup share the lock, so two concurrent calls cannot both create a
            // worker.
            lock (this.syncRoot)
            {
                if (this.isWaiting)
                {
                    throw new InvalidOperationException("This instance is already waiting.");
                }

                // Each wait gets a new worker with its own handlers attached.
                this.backgroundWorker = new BackgroundWorker();
                this.backgroundWorker.DoWork += this.StartWaitingForSingleInterProcessEvent;
                this.backgroundWorker.RunWorkerCompleted += this.WaitingForSingleInterProcessEventCompleted;
                if (this.SetupEventWaitHandle())
                {
                    // true means the wait has started. The event itself arrives later through
                    // InterProcessEventRaised.
                    this.backgroundWorker.RunWorkerAsync();
                    return true;
                }

                return false;
            }
        }

        /// <summary>
        /// Releases alle Ressourckurcen.
        /// </summary>
        public void Dispose()
        {
            this.Dispose(true);
            // Finalization is suppressed because Dispose(true) has already released everything.
            GC.SuppressFinalize(this);
        }
    }
}
