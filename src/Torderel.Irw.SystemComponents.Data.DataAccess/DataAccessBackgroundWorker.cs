/*
 * Runs a blocking GetResult of an IAsyncResult<T> on a BackgroundWorker thread and passes the
 * outcome to a callback. OnDoWork registers the result with the cancel manager while it waits. If
 * cancellation was caused by a timeout, it throws DataAccessTimeoutException instead. It always
 * disposes the argument afterwards. OnRunWorkerCompleted builds CompletedEventArgs for the
 * callback and then disposes the worker, so each worker runs once.
 */
#region

using System;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using Torderel.Framework.Diagnostics.RealTimeTracing;
using Torderel.Irw.Kernel;
using Torderel.Irw.SystemComponents.Data.Interface;

#endregion

namespace Torderel.Irw.SystemComponents.Data.DataAccess
{
  [SuppressMessage("Microsoft.Design", "CA1001:TypesThatOwnDisposableFieldsShouldBeDisposable", MessageId="Torderel.Irw.SystemComponents.Data.DataAccess.DataAccessBackgroundWorker`1.callback")]
  internal sealed class DataAccessBackgroundWorker<T> : BackgroundWorker
  {
    private const string TIMEOUT = "the operation was cancelled because of timeout";
    private AsyncCallback<T> callback;
    private ICancelManager cancelManager;

    private DataAccessBackgroundWorker()
    {
      // Progress and BackgroundWorker cancellation are turned off; cancellation goes through the
      // cancel manager instead.
      WorkerReportsProgress = false;
      WorkerSupportsCancellation = false;
    }

    public DataAccessBackgroundWorker(AsyncCallback<T> callback, ICancelManager cancelManager)
      : this()
    {
      this.callback = callback;
      this.cancelManager = cancelManager;
    }

    protected override void OnDoWork(DoWorkEventArgs e)
    {
      IDisposable wrapper = e.Argument as IDisposable;
      try
      {
        var asyncResult = e.Argument as IAsyncResult<T>;
        try
        {
          if(null != this.cancelManager)
          {
            this.cancelManager.RegisterForCancel(asyncResult);
          }
          e.Result = asyncResult.GetResult();
        }
        catch(AsyncCancelledException ex)
        {
          // With no cancel manager the extension still runs: the cast gives null, so the original
          // cancellation exception is rethrown.
          this.cancelManager.ThrowAsyncException(ex);
        }
        finally
        {
          if(null != this.cancelManager)
          {
            this.cancelManager.UnRegisterForCancel(asyncResult);
          }
          // Copying IsCancelled into e.Cancel makes the completed event report Cancelled.
          e.Cancel = asyncResult.IsCancelled;
        }
      }
      finally
      {
        if(null != wrapper)
        {
          wrapper.Dispose();
        }
      }
    }

    protected override void OnRunWorkerCompleted(RunWorkerCompletedEventArgs e)
    {
      try
      {
        // RunWorkerCompletedEventArgs.Result throws when the run was cancelled or failed, so in
        // those cases default(T) is passed instead of reading it.
        this.callback(new CompletedEventArgs<T>((e.Cancelled || null != e.Error ? default(T) : (T) e.Result), e.Error, e.Cancelled));
      }
      catch(Exception ex)
      {
        // Exceptions from the callback are traced and not propagated.
        TraceEvent.TraceError(ex);
      }
      finally
      {
        this.Dispose();
      }
    }
  }
}
