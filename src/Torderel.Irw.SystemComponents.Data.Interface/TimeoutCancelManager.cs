/*
 * Tracks cancelable operations and cancels them when a one-shot timer fires after a given number
 * of milliseconds. Instances come only from the static factories, which create a manager and start
 * it with the default, a given, an infinite or a SqlCommand-derived timeout. Start replaces any
 * running timer and clears the timed-out flag. When the timer fires, its callback sets IsTimedOut,
 * drops the timer and calls CancelAll. Registration, timer replacement and state changes share one
 * lock, while cancel calls run outside it on a snapshot of the list.
 */
using Torderel.Irw.Kernel;
using Torderel.Framework.Diagnostics;

using System.Threading;
using System.Collections.Generic;
using System.Data.SqlClient;

using System;
using System.Linq;

namespace Torderel.Irw.SystemComponents.Data.Interface
{
    public sealed class TimeoutCancelManager : ICancelManager, IDisposable
    {
        private const int DEFAULT_COMMAND_TIMEOUT = 30 * 1000; // ms

        /// <summary>
        /// Means no timer is created. It is also passed as the Timer period, where -1 makes the
        /// timer fire once.
        /// </summary>
        public const int InfiniteTimeout = -1; // ms
        private static int defaultTimeout = DEFAULT_COMMAND_TIMEOUT;
        /// <summary>
        /// Given in seconds, unlike the millisecond values around it.
        /// </summary>
        public const int DefaultAdoNetCommandTimeout = 30; // second, according to SQLCONNECTION_COMMAND_TIMEOUT
        private Timer timer;
        /// <summary>
        /// Volatile so IsTimedOut and Timeout read the latest value from other threads without
        /// taking the lock.
        /// </summary>
        private volatile bool isTimedOut;
        private volatile int timeout;
        private readonly object @lock = new Object();
        bool disposed = false;

        private readonly IList<ICancelable> operations = new List<ICancelable>();

        private TimeoutCancelManager()
        {
        }

	public static int DefaultTimeout
	{
		get
		{
            return defaultTimeout;
		}
        private set
        {
            defaultTimeout = value;
        }
	}

        /// <summary>
        /// Converts the default from milliseconds to whole seconds, so 30000 gives 30, and a
        /// negative default gives 0.
        /// </summary>
        public static int DefaultIrwCommandTimeout
        {
            get
            {
                if (defaultTimeout >= 0)
                {
                    return defaultTimeout / 1000;
                }
                return 0;
            }
        }
        
        public static TimeoutCancelManager StartDefault()
        {
            return new TimeoutCancelManager().Start(DefaultTimeout);
        }

        public static TimeoutCancelManager StartNew(int timeout)
        {
            return new TimeoutCancelManager().Start(timeout);
        }

        /// <summary>
        /// Each access returns a new manager with no timer, so cancellation never fires on its own.
        /// </summary>
        public static TimeoutCancelManager Infinite
        {
            get
            {
                return new TimeoutCancelManager().Start(InfiniteTimeout);
            }
        }

        [Obsolete("Do not use the Default property any more, because it returns an INACTIVE instance. For infinite timeouts use the Infinite property. In case of default timeout use StartDefault() otherwise use StartNew(timeout)")]
        public static TimeoutCancelManager Default
        {
            get
            {
                return new TimeoutCancelManager();
            }
        }

        /// <summary>
        /// The command's timeout is mapped by GetTimeoutFromCommand before the timer starts.
        /// </summary>
        public static TimeoutCancelManager StartFromCommand(SqlCommand command)
        {
            var timeout = GetTimeoutFromCommand(command);

            return new TimeoutCancelManager().Start(timeout);
        }

        public int Timeout
        {
            get
            {
                return this.timeout;
            }
        }

        public bool IsTimedOut
        {
            get
            {
                return this.isTimedOut;
            }
        }

        /// <summary>
        /// Disposes the timer without nulling the field, unregisters every operation without
        /// cancelling any, and sets the timeout to infinite. UnregisterAll takes the same lock
        /// again, which Monitor allows on the owning thread.
        /// </summary>
        public TimeoutCancelManager Reset()
        {            
            lock (@lock)
            {
                this.timer?.Dispose();
                UnregisterAll();
                this.isTimedOut = false;
                this.timeout = InfiniteTimeout;
            }
            return this;
        }

        public TimeoutCancelManager Stop()
        {
            return Start(InfiniteTimeout);
        }

        public TimeoutCancelManager Start()
        {
            return Start(DefaultTimeout);
        }

        /// <summary>
        /// Start(5000) fires CancelAll once, 5 seconds later. Start(-1) only disposes the previous
        /// timer. Values below -1 are rejected by the Timer constructor with
        /// ArgumentOutOfRangeException.
        /// </summary>
        public TimeoutCancelManager Start(int timeoutParam)
        {
            lock (@lock)
            {
                this.isTimedOut = false;
                this.timeout = timeoutParam;

                this.timer?.Dispose();

                if (timeoutParam == InfiniteTimeout)
                {
                    return this;
                }

                // The callback marks the timeout and drops the timer under the lock. It then
                // cancels after releasing the lock, so the targets' Cancel calls do not run while
                // it is held.
                timer = new Timer((o) =>
                    {
                        lock (@lock)
                        {
                            this.isTimedOut = true;
                            this.timer.Dispose();
                            this.timer = null;
                        }
                        CancelAll();
                    }
                , null, timeoutParam, InfiniteTimeout);
            }
            return this;
        }

        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1062:Validate arguments of public methods", MessageId = "0")]
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
        public void Cancel(ICancelable target)
        {
            // An async result that has already completed is skipped. Exceptions from Cancel are
            // swallowed, and the finally block unregisters the target in every case. A null target
            // throws inside the try, is caught, and is ignored by UnRegisterForCancel.
            try
            {
                var asyncResult = target as IAsyncResult;
                if (asyncResult != null && asyncResult.IsCompleted)
                {
                    return;
                }
                target.Cancel();
            }
            catch
            {
            }
            finally
            {
                UnRegisterForCancel(target);
            }
        }

        /// <summary>
        /// Runs on a snapshot taken by ForAll, so Cancel can remove entries from operations during
        /// the loop.
        /// </summary>
        public void CancelAll()
        {
            ForAll(Cancel);
        }

        /// <summary>
        /// Null is ignored, and a target already in the list (by Contains) is not added a second
        /// time.
        /// </summary>
        public void RegisterForCancel(ICancelable target)
        {
            if (target == null)
            {
                return;
            }

            lock (@lock)
            {
                if (!operations.Contains(target))
                {
                    operations.Add(target);
                }
            }
        }

        public void UnRegisterForCancel(ICancelable target)
        {
            if (target == null)
            {
                return;
            }

            lock (@lock)
            {
                operations.Remove(target);
            }
        }

        /// <summary>
        /// Copies the list under the lock and runs the action outside it, so the action may change
        /// operations without disturbing the loop.
        /// </summary>
        private void ForAll(Action<ICancelable> operation)
        {
            ICancelable[] workingList;
            lock (@lock)
            {
                workingList = new ICancelable[operations.Count];
                operations.CopyTo(workingList, 0);
            }

            foreach (var c in workingList)
            {
                operation(c);
            }
        }

        private void UnregisterAll()
        {
            ForAll(UnRegisterForCancel);
        }

	/// <summary>
	/// Maps a command timeout in seconds to milliseconds. A null command gives the default. A
	/// timeout of 0 or less gives infinite. A value of 30, matching either the ADO.NET default or
	/// the default in seconds, gives DefaultTimeout. Any other value is multiplied by 1000, so 60
	/// becomes 60000.
	/// </summary>
	private static int GetTimeoutFromCommand(SqlCommand command)
        {
            if (command == null)
            {
                return DefaultTimeout;
            }

            var commandTimeout = command.CommandTimeout;

            if (commandTimeout <= 0) // infinite
            {
                return InfiniteTimeout;
            }

            if (commandTimeout == DefaultAdoNetCommandTimeout
                || commandTimeout == DefaultIrwCommandTimeout) // special case in IRW
            {
                return DefaultTimeout;
            }

            return commandTimeout * 1000;    // mapping from sec to ms
        }

        /// <summary>
        /// The disposed flag makes repeated Dispose calls do nothing. This method is only called
        /// from Dispose() with true.
        /// </summary>
        private void Dispose(bool disposing)
        {
            if (!disposed)
            {
                if (disposing)
                {
                    Reset();
                }
                disposed = true;
            }
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }
    }
}
