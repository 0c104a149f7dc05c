/*
 * Holds the connection, command, trace scope and database info for one asynchronous operation.
 * Disposing it disposes the connection and command, clears them together with DbInfo, and does
 * this only once. Scope is neither disposed nor cleared.
 */
using System;
using System.Data.SqlClient;
using System.Diagnostics.CodeAnalysis;
using Torderel.Framework.Diagnostics.RealTimeTracing;
using Torderel.Irw.Kernel;

namespace Torderel.Irw.SystemComponents.Data.DataAccess
{
  [SuppressMessage("Microsoft.Design", "CA1063:ImplementIDisposableCorrectly")]
  [SuppressMessage("Microsoft.Design", "CA1063:WrapDisposalOfMembers")]
  internal class DataAccessAsyncState : IDisposable
  {

    private bool disposed = false;

    public DataConnection Connection
    {
      get;
      set;
    }

    public SqlCommand Command
    {
      get;
      set;
    }

    public TraceScope Scope
    {
      get;
      set;
    }

    public IDatabaseInfo DbInfo
    {
      get;
      set;
    }

    /// <summary>
    /// Needs Connection to be set; DataAccessAsyncResult.Begin uses this id for its trace object.
    /// </summary>
    public ObjectId GetObjectId()
    {
      return this.Connection.GetObjectId();
    }


    public void Dispose()
    {
      Dispose(true);
      System.GC.SuppressFinalize(this);
    }

    [SuppressMessage("Microsoft.Usage", "CA2213:DisposableFieldsShouldBeDisposed", MessageId = "Torderel.Irw.SystemComponents.Data.DataAccess.AsyncState.Connection", Justification = "IDataConnection is no IDisposable, Context is disposed")]
    protected virtual void Dispose(bool disposing)
    {
      if(disposed)
      {
        return;
      }

      if(false == disposing)
      {
        return;
      }

      // Each using block disposes its object only if it is not null, so a missing connection or
      // command is skipped.
      using(Connection)
      using(Command)
      {}

      Connection = null;
      Command = null;
      DbInfo = null;
      disposed = true;
    }
  }
}
