/*
 * Tracks one asynchronous data-access operation whose inner IAsyncResult was started elsewhere.
 * Call order is: construct, call Begin once, then GetResult or Cancel, then Dispose. Begin
 * registers thread-pool waits on the inner wait handle and on the abort event. Whichever callback
 * runs first takes the lock, sets RaceOver and calls the end handler, so only one path finishes
 * the operation. NormalHandler stores the data, AbortHandler stores nothing itself, and the abort
 * callback stores the exception for a timeout, cancel or dispose. Both handlers release the async
 * state and signal the operation event, which GetResult waits on.
 */
#region

using System;
using System.Data.SqlClient;
using System.Diagnostics.CodeAnalysis;
using System.Threading;
using Torderel.Framework.Diagnostics.RealTimeTracing;
using Torderel.Irw.Kernel;
using Torderel.Irw.SystemComponents.Data.Interface;

#endregion

namespace Torderel.Irw.SystemComponents.Data.DataAccess
{
  [SuppressMessage("Microsoft.Design", "CA1001:TypesThatOwnDisposableFieldsShouldBeDisposable", MessageId = "Torderel.Irw.SystemComponents.Data.DataAccess.DataAccessAsyncResult.asyncState")]
  [SuppressMessage("Microsoft.Design", "CA1001:TypesThatOwnDisposableFieldsShouldBeDisposable", MessageId = "Torderel.Irw.SystemComponents.Data.DataAccess.DataAccessAsyncResult.data")]
  internal sealed class DataAccessAsyncResult<T> : IAsyncResult<T>, ITraceable
  {
    /// <summary>
    /// Flags combine into one value; for example, a one-way result after Begin holds Started |
    /// Completed | OneWay = 8 | 4 | 16 = 28.
    /// </summary>
    [Flags]
    private enum State
    {
      Default = 0,
      Cancelled = 1,
      TimedOut = 2,
      Completed = 4,
      Started = 8,
      OneWay = 16,
      Disposed = 32,
      /// <summary>
      /// Set by whichever registered callback runs first, so the other callback returns without
      /// doing anything.
      /// </summary>
      RaceOver = 64,
      /// <summary>
      /// Makes DisposeAsyncState run only once, since both the handlers and Dispose call it.
      /// </summary>
      AsyncDisposed = 128
    }
    private const string TYPE_NAME = "DataAccessAsyncResult";
    private const string CANCELED = "The operation was cancelled";
    private const string TIMEOUT = "The operation timed out";
    private const string INVALID_OPERATION = "The the operation is not possible because the object is already completed";
    private const string INVALID_ONE_WAY = "The the operation is not possible because the object is one-way";
    private const string INVALID_NOT_STARTED = "The the operation is not possible because the object is not started";
    private const string INVALID_TIMEOUT = "The provided timeout must be greater 0 or Timeout.Infinite";

    private readonly object @lock = new object();
    /// <summary>
    /// Set by Cancel or Dispose to wake the cancel registration, which then runs AbortHandler.
    /// </summary>
    private readonly ManualResetEvent abort = new ManualResetEvent(false);
    /// <summary>
    /// Signalled once a handler has finished; End waits on it, and it is exposed as
    /// AsyncWaitHandle.
    /// </summary>
    private readonly ManualResetEvent operation = new ManualResetEvent(false);
    private TraceObject self;

    /// <summary>
    /// Written by the handlers or the abort callback; End rethrows it in place of returning data.
    /// </summary>
    private volatile Exception exception = null;
    [SuppressMessage("Microsoft.Usage", "CA2213:DisposableFieldsShouldBeDisposed", Justification = "Diposed in a function")]
    private T data = default(T);

    /// <summary>
    /// Called with this instance to complete the inner operation; DisposeAsyncState clears it.
    /// </summary>
    private volatile Func<DataAccessAsyncResult<T>, T> endHandler = null;
    private volatile IAsyncResult inner = null;
    private volatile DataAccessAsyncState asyncState = null;
    private volatile State internalState = State.Default;
    private volatile string method = string.Empty;

    /// <summary>
    /// Available only after Begin; before that it throws instead of returning null.
    /// </summary>
    internal IAsyncResult InnerAsyncResult
    {
      get
      {
        if(false == Is(State.Started))
        {
          throw new InvalidOperationException(INVALID_NOT_STARTED);
        }

        return inner;
      }
    }

    public bool IsTimedOut
    {
      get
      {
        bool lockTaken = false;
        try
        {
          Monitor.Enter(@lock, ref lockTaken);
          return Is(State.TimedOut);
        }
        finally
        {
          if(lockTaken)
          {
            Monitor.Exit(@lock);
          }
        }
      }
    }

    /// <summary>
    /// Provides non-default AsyncState
    /// </summary>
    public DataAccessAsyncState AsyncState
    {
      get
      {
        if(false == Is(State.Started))
        {
          throw new InvalidOperationException(INVALID_NOT_STARTED);
        }

        return asyncState;
      }
    }

    /// <summary>
    /// Used for "fire & forget"
    /// </summary>
    public bool IsOneWay
    {
      get
      {
        bool lockTaken = false;
        try
        {
          Monitor.Enter(@lock, ref lockTaken);
          return Is(State.OneWay);
        }
        finally
        {
          if(lockTaken)
          {
            Monitor.Exit(@lock);
          }
        }
      }
    }


    /// <summary>
    /// The checks run in a fixed order: disposed, one-way, already read, not started. Because End
    /// sets Completed, the result can be read once; a second call throws INVALID_OPERATION.
    /// </summary>
    public T GetResult()
    {
      if(Is(State.Disposed))
      {
        throw new ObjectDisposedException(TYPE_NAME);
      }

      if(Is(State.OneWay))
      {
        throw new InvalidOperationException(INVALID_ONE_WAY);
      }

      if(Is(State.Completed))
      {
        throw new InvalidOperationException(INVALID_OPERATION);
      }

      if(false == Is(State.Started))
      {
        throw new InvalidOperationException(INVALID_NOT_STARTED);
      }

      return End(Timeout.Infinite);
    }

    public T GetResult(int timeout)
    {
      if(Is(State.Disposed))
      {
        throw new ObjectDisposedException(TYPE_NAME);
      }

      if(Is(State.OneWay))
      {
        throw new InvalidOperationException(INVALID_ONE_WAY);
      }

      if(Is(State.Completed))
      {
        throw new InvalidOperationException(INVALID_OPERATION);
      }

      if(false == Is(State.Started))
      {
        throw new InvalidOperationException(INVALID_NOT_STARTED);
      }

      // A timeout of 0 only polls and -1 waits forever; any other negative value, such as -5, is
      // rejected.
      if(timeout < 0 && Timeout.Infinite != timeout)
      {
        throw new ArgumentException(INVALID_TIMEOUT);
      }

      return End(timeout);
    }

    public bool IsCancelled
    {
      get
      {
        bool lockTaken = false;
        try
        {
          Monitor.Enter(@lock, ref lockTaken);
          return Is(State.Cancelled);
        }
        finally
        {
          if(lockTaken)
          {
            Monitor.Exit(@lock);
          }
        }
      }
    }


    /// <summary>
    /// Has no effect once the operation has timed out. If the operation event is already signalled,
    /// only the Cancelled flag is set, and the next GetResult throws AsyncCancelledException unless
    /// an exception is already stored, even though data was produced.
    /// </summary>
    public void Cancel()
    {
      bool lockTaken = false;
      try
      {
        Monitor.Enter(@lock, ref lockTaken);
        if(Is(State.Disposed))
        {
          throw new ObjectDisposedException(TYPE_NAME);
        }

        if(Is(State.OneWay))
        {
          throw new InvalidOperationException(INVALID_ONE_WAY);
        }

        if(Is(State.Completed))
        {
          throw new InvalidOperationException(INVALID_OPERATION);
        }

        if(false == Is(State.TimedOut))
        {
          internalState = Set(State.Cancelled);
          // WaitOne(0) checks the event without blocking.
          if(false == operation.WaitOne(0, false))
          {
            abort.Set();
          }
        }
      }
      finally
      {
        if(lockTaken)
        {
          Monitor.Exit(@lock);
        }
      }
    }

    #region Explicit IAsyncResult implementation

    /// <summary>
    /// Goes through the public property, so it also throws before Begin.
    /// </summary>
    object IAsyncResult.AsyncState
    {
      get { return AsyncState; }
    }

    WaitHandle IAsyncResult.AsyncWaitHandle
    {
      get
      {
        if(Is(State.Disposed))
        {
          throw new ObjectDisposedException(TYPE_NAME);
        }

        return operation;
      }
    }

    /// <summary>
    /// Always false, because results are only produced on a thread-pool callback.
    /// </summary>
    bool IAsyncResult.CompletedSynchronously
    {
      get { return false; }
    }

    public bool IsCompleted
    {
      get
      {
        bool lockTaken = false;
        try
        {
          Monitor.Enter(@lock, ref lockTaken);
          // True once End has consumed the result, or as soon as a handler has signalled the
          // operation event.
          return Is(State.Completed) || operation.WaitOne(0, false);
        }
        finally
        {
          if(lockTaken)
          {
            Monitor.Exit(@lock);
          }
        }
      }
    }

    #endregion

    #region ITraceable Members

    TraceObject ITraceable.TraceObject
    {
      get { return self; }
    }

    #endregion
    #region IDisposable implementation

    /// <summary>
    /// If the operation was started and is still running, Dispose marks it Disposed and sets abort,
    /// so the cancel callback aborts it; in that case the events stay open. A result that was never
    /// started closes both events directly. For one-way results the async state is left to the
    /// handlers.
    /// </summary>
    private void Dispose(bool disposing)
    {
      if(Is(State.Disposed))
      {
        return;
      }

      if(false == disposing)
      {
        return;
      }

      if(self != null)
      {
        self.SetStateBit(3, true);
      }
      if(Is(State.Started))
      {
        if(false == Is(State.Completed) && false == operation.WaitOne(0, false))
        {
          bool lockTaken = false;
          try
          {
            Monitor.Enter(@lock, ref lockTaken);
            internalState = Set(State.Disposed);
            abort.Set();
          }
          finally
          {
            if(lockTaken)
            {
              Monitor.Exit(@lock);
            }
          }
          // give other possible waiter 1 millisecond for grabbing the resource
          // this is not reliable, but better than nothing
          Thread.Sleep(1);
        }
      }
      else
      {
        operation.Close();
        abort.Close();
      }

      if(false == Is(State.OneWay))
      {
        DisposeAsyncState();
      }

      internalState = Set(State.Disposed);
    }

    /// <summary>
    /// The using statement disposes asyncState only if it is not null. The fields are cleared so
    /// the connection, command and handler are no longer held.
    /// </summary>
    private void DisposeAsyncState()
    {
      if(Is(State.AsyncDisposed))
      {
        return;
      }
      using(asyncState)
      {
      }

      inner = null;
      endHandler = null;
      asyncState = null;
      internalState = Set(State.AsyncDisposed);
    }

    public void Dispose()
    {

      this.Dispose(true);
      System.GC.SuppressFinalize(this);
    }

    #endregion

    /// <summary>
    /// The method name becomes the name of the trace object that Begin creates.
    /// </summary>
    internal DataAccessAsyncResult(Func<DataAccessAsyncResult<T>, T> endHandler, string method)
    {
      this.endHandler = endHandler;
      this.method = method;
    }
    
    /// <summary>
    /// Is returns true if any bit of the argument is set. Set only returns the combined value, so
    /// every caller must assign the result to internalState.
    /// </summary>
    private bool Is(State state)
    {
      return (internalState & state) != 0;
    }
    private State Set(State state)
    {
      return internalState | state;
    }

    /// <summary>
    /// Throws if the result is disposed, completed or already started. The state argument must not
    /// be null, because its object id is read right away to create the trace object.
    /// </summary>
    internal void Begin(IAsyncResult cookie, DataAccessAsyncState state, int timeOut, bool discardResult)
    {
      if(Is(State.Disposed))
      {
        throw new ObjectDisposedException(TYPE_NAME);
      }

      if(Is(State.Completed))
      {
        throw new InvalidOperationException(INVALID_OPERATION);
      }

      if(Is(State.Started))
      {
        throw new InvalidOperationException(INVALID_OPERATION);
      }

      internalState = Set(State.Started);
      inner = cookie;
      asyncState = state;

      self = new TraceObject(DataAccessOPCodes.Object.AsyncResult, asyncState.GetObjectId(), method, false);
      self.SetStateBit(0, Is(State.Completed));
      self.SetStateBit(1, cookie.IsCompleted);
      self.SetStateBit(2, discardResult);
      self.SetIntVal0(timeOut);
      self.Open();

      RegisteredWaitHandle cancel = null;
      RegisteredWaitHandle normal = null;
      // The inner handle's wait has a timeout only for discarded results. Otherwise it waits
      // forever, and the timeout is enforced by the abort registration instead.
      normal = ThreadPool.RegisterWaitForSingleObject(cookie.AsyncWaitHandle, (o, isTimedOut) =>
                {
                  bool lockTaken = false;
                  try
                  {
                    Monitor.Enter(@lock, ref lockTaken);
                    if(Is(State.RaceOver))
                    {
                      return;
                    }
                    // A registration handle can still be null here if its callback runs before
                    // RegisterWaitForSingleObject has returned and been assigned; cancel is always
                    // null when normal fires before cancel is registered.
                    if(normal != null)
                    {
                      normal.Unregister(null);
                    }
                    if(cancel != null)
                    {
                      cancel.Unregister(null);
                    }
                    internalState = Set(State.RaceOver);
                  }
                  finally
                  {
                    if(lockTaken)
                    {
                      Monitor.Exit(@lock);
                    }
                  }
                  // Only a discarded result can time out on this wait; the operation is then
                  // finished through AbortHandler.
                  if(isTimedOut)
                  {
                    internalState = Set(State.TimedOut);
                    AbortHandler(this);
                    return;
                  }
                  NormalHandler(this);
                }, null, discardResult ? timeOut : Timeout.Infinite, true);

      // Registered only when the result is kept; it fires when abort is set or when timeOut
      // milliseconds pass.
      cancel = discardResult ? null : ThreadPool.RegisterWaitForSingleObject(abort, (o, isTimedOut) =>
                 {
                   bool lockTaken = false;
                   try
                   {
                     Monitor.Enter(@lock, ref lockTaken);
                     if(Is(State.RaceOver))
                     {
                       return;
                     }
                     if(normal != null)
                     {
                       normal.Unregister(null);
                     }
                     if(cancel != null)
                     {
                       cancel.Unregister(null);
                     }
                     internalState = Set(State.RaceOver);
                   }
                   finally
                   {
                     if(lockTaken)
                     {
                       Monitor.Exit(@lock);
                     }
                   }
                   if(isTimedOut)
                   {
                     internalState = Set(State.TimedOut);
                     // The exception is stored before AbortHandler signals operation, so every
                     // waiter sees it.
                     exception = new DataAccessTimeoutException(TIMEOUT);
                     AbortHandler(this);
                     return;
                   }
                   // When abort was set by Cancel or Dispose, the stored exception follows the
                   // flag; if both flags are set, the cancellation exception is written last.
                   AbortHandler(this);
                   if(Is(State.Disposed))
                   {
                     exception = new ObjectDisposedException(TYPE_NAME);
                   }
                   if(Is(State.Cancelled))
                   {
                     exception = new AsyncCancelledException(CANCELED);
                   }
                 }, null, timeOut, true);
      if(discardResult)
      {
        // One-way results count as completed at once, so GetResult and Cancel throw, and Dispose
        // does not wait for them.
        internalState = Set(State.Completed | State.OneWay);
      }
    }


    /// <summary>
    /// If the wait runs out, AsyncTimeoutException is thrown without setting Completed, so
    /// GetResult can be called again.
    /// </summary>
    private T End(int timeout)
    {
      if(false == operation.WaitOne(timeout))
      {
        throw new AsyncTimeoutException();
      }

      internalState = Set(State.Completed);
      if(Is(State.Disposed))
      {
        throw new ObjectDisposedException(TYPE_NAME);
      }
      if(exception != null)
      {
        throw exception;
      }
      if(Is(State.Cancelled))
      {
        throw new AsyncCancelledException(CANCELED);
      }

      return data;
    }

    /// <summary>
    /// The data is assigned before the event is signalled, so End sees it. For one-way results the
    /// data is disposed at once if it is IDisposable.
    /// </summary>
    private void NormalHandler(DataAccessAsyncResult<T> cookie)
    {
      try
      {
        try
        {
          data = endHandler(cookie);
          if(Is(State.OneWay))
          {
            using(data as IDisposable)
            {}
          }
        }
        catch(StackOverflowException)
        {
          throw;
        }
        catch(OutOfMemoryException)
        {
          throw;
        }
        catch(Exception e)
        {
          TraceEvent.Trace(OPCode.General.Error, self.ObjectId, e.ToString());
          // Other failures are wrapped in AsyncOperationException with code 0;
          // StackOverflowException and OutOfMemoryException pass through unchanged.
          exception = new AsyncOperationException(e.Message, 0, e);
          self.SetError();
        }
      }
      finally
      {
        self.Close();
        this.DisposeAsyncState();
        // The event is signalled last, after cleanup, so waiters wake only when data or the
        // exception is in place.
        operation.Set();
      }
    }

    /// <summary>
    /// Still calls the end handler so the inner operation is completed. Its result is disposed, its
    /// errors are only traced, and the trace is always marked as an error.
    /// </summary>
    private void AbortHandler(DataAccessAsyncResult<T> cookie)
    {
      try
      {
        try
        {
          T useless = endHandler(cookie);
          using(useless as IDisposable)
          {}
        }
        catch(StackOverflowException)
        {
          throw;
        }
        catch(OutOfMemoryException)
        {
          throw;
        }
        catch(Exception e)
        {
          TraceEvent.Trace(OPCode.General.Error, self.ObjectId, e.ToString());
        }
      }
      finally
      {
        self.SetError();
        self.Close();
        this.DisposeAsyncState();
        operation.Set();
      }
    }
  }
}
