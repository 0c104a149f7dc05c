namespace Torderel.Irw.SystemComponents.Data.DataAccess
{
    using System;
    using System.Data;
    using System.Data.SqlClient;
    using System.Threading;
    using System.Threading.Tasks;
    using Torderel.Framework.Diagnostics;
    using Torderel.Framework.Diagnostics.RealTimeTracing;
    using Torderel.Irw.Kernel;
    using Torderel.Irw.SystemComponents.Data.Interface;

    /// <summary>
    /// The synchronous work the tasks of the service run: a stored procedure and a table fill on
    /// the connection of the database (the transaction's connection inside an active transaction).
    /// </summary>
    public partial class AsyncSqlDataAccessService
    {
        /// <summary>
        /// Executes the stored procedure (arguments as name/value pairs); cancelling the token
        /// cancels the running command.
        /// </summary>
        /// <returns>The return value of the procedure.</returns>
        private int ExecuteStoredProcedure(IDatabaseInfo dbInfo, string spname, CancellationToken cancellationToken, params object[] arg)
        {
            Guard.ArgumentNotNull(dbInfo, nameof(dbInfo));
            Guard.ArgumentNotNullOrEmptyString(spname, nameof(spname));
            IDataTransaction ta = dbInfo.IsInActiveTransaction ? dbInfo.TransactionInfo : null;
            using (DataConnection dbConnection = new DataConnection(this, dbInfo))
            using (SqlCommand sqlCommand = CreateCommand(spname, CommandType.StoredProcedure))
            {
                try
                {
                    sqlCommand.Connection = dbConnection.Connection;
                    sqlCommand.Transaction = ta == null ? null : ta.GetTransaction();
                    SqlParameter paramRet = CreateParameter(sqlCommand, arg);
                    dbConnection.Open();
                    using (cancellationToken.Register(sqlCommand.Cancel))
                    using (TraceScope traceScope = new TraceScope(DataAccessOPCodes.LowLevel.ExecuteStoredProc, ta.GetObjectId(), dbConnection.GetObjectId(), sqlCommand.CommandText))
                    {
                        sqlCommand.ExecuteNonQuery();
                        int result = ReadParameter(paramRet, sqlCommand.Parameters, arg);
                        traceScope.SetIntVal0(result);
                        traceScope.Done();
                        return result;
                    }
                }
                catch (SqlException ex)
                {
                    throw TraceEvent.TraceException(new ReadDataIrwException(DataAccess_Resource.ExcptMsg_ExecStpFailed, ex, true));
                }
            }
        }

        /// <summary>
        /// Fills the table with the result of the command; cancelling the token cancels the command,
        /// and a failed or cancelled read closes the connection by force.
        /// </summary>
        /// <returns>The number of rows read.</returns>
        private int ReadDataInternal(IDatabaseInfo dbInfo, DataTable target, SqlCommand cmd, CancellationToken cancellationToken)
        {
            IDataTransaction ta = dbInfo.IsInActiveTransaction ? dbInfo.TransactionInfo : null;
            using (DataConnection conn = new DataConnection(this, dbInfo))
            using (TraceScope scope = new TraceScope(DataAccessOPCodes.RecordSet.ReadData, ta.GetObjectId(), conn.GetObjectId(), cmd.CommandText, ta == null ? 0 : ta.TransactionNumber))
            {
                try
                {
                    cmd.Connection = conn.Connection;
                    cmd.Transaction = ta == null ? null : ta.GetTransaction();
                    using (cancellationToken.Register(cmd.Cancel))
                    using (SqlDataAdapter adapter = new SqlDataAdapter { SelectCommand = cmd, MissingSchemaAction = MissingSchemaAction.Add })
                    {
                        conn.Open();
                        target.BeginLoadData();
                        int rows = adapter.Fill(target);
                        target.EndLoadData();
                        scope.SetIntVal0(rows);
                        scope.Done();
                        return rows;
                    }
                }
                catch (Exception e)
                {
                    scope.Error(e);
                    cmd.Cancel();
                    conn.Close(true);
                    throw;
                }
            }
        }
    }

    /// <summary>
    /// Copies of database infos for work that must not join the caller's transaction.
    /// </summary>
    internal static class DatabaseInfoCloningHelper
    {
        /// <summary>A copy of the database info without its transaction.</summary>
        public static IDatabaseInfo CloneWithoutTransaction(IDatabaseInfo dbInfo)
        {
            Guard.ArgumentNotNull(dbInfo, nameof(dbInfo));
            return dbInfo.CloneWithoutTransaction();
        }
    }

    /// <summary>
    /// Helpers of the asynchronous data access.
    /// </summary>
    internal static class AsyncDataAccessExtensions
    {
        /// <summary>A completed task holding the value (for work already done on the caller's thread).</summary>
        public static Task<T> AsTask<T>(this T value)
        {
            return Task.FromResult(value);
        }

        /// <summary>
        /// Bounds a command that runs without its own command timeout: when the default data access
        /// timeout (<see cref="TimeoutCancelManager.DefaultTimeout"/>) passes before the scope is
        /// disposed, the command is cancelled and the timeout is traced under the operation code.
        /// </summary>
        public static IDisposable CreateTimeoutScope(this SqlCommand command, OPCode operation)
        {
            Guard.ArgumentNotNull(command, nameof(command));
            return new CommandTimeoutScope(command, operation, TimeoutCancelManager.DefaultTimeout);
        }

        private sealed class CommandTimeoutScope : IDisposable
        {
            private readonly Timer timer;

            public CommandTimeoutScope(SqlCommand command, OPCode operation, int timeout)
            {
                this.timer = new Timer(
                    state =>
                    {
                        TraceEvent.Trace(operation, "command timed out: " + command.CommandText);
                        command.Cancel();
                    },
                    null,
                    timeout,
                    Timeout.Infinite);
            }

            public void Dispose()
            {
                this.timer.Dispose();
            }
        }
    }
}
