using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading.Tasks;
using Torderel.Framework.Diagnostics;
using Torderel.Framework.Diagnostics.RealTimeTracing;
using Torderel.Framework.ObjectBuilder;
using Torderel.Framework.PlugInModel;
using Torderel.Framework.ServiceModel;
using Torderel.Irw.Kernel;
using Torderel.Irw.SystemComponents.AppFrame.Interface;
using Torderel.Irw.SystemComponents.Data.Interface;
using Torderel.Irw.SystemComponents.Data.MetaData.Interface;
using Torderel.Framework;
using System.Data.SqlClient;
using System.Threading;

using System.Data;
using System.Data.Common;


namespace Torderel.Irw.SystemComponents.Data.DataAccess
{
    /// <summary>
    /// Service to read/write database data to database
    /// </summary>
    /// <seealso cref="ISqlDataAccessService"/>
    [OnlineService]
    [Service(typeof(ISqlDataAccessService), AddOnDemand = true)]
	[System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Maintainability", "CA1506:AvoidExcessiveClassCoupling")]
	public class SqlDataAccessService : DataAccessBase, ISqlDataAccessService
    {
        #region Asynchronous stuff

        #region Duration tracing of asynchronous SQL calls

        /// <summary>
        /// BeginExecuteScalar state
        /// </summary>
        private sealed class ExecuteScalarAsyncState : DataAccessAsyncState
        {
            /// <summary>
			/// Gets or sets worker.
			/// </summary>
            public ExecuteScalarDelegate Worker { get; set; }
        }

        /// <summary>
        /// BeginReadData state
        /// </summary>
        private sealed class ReadDataAsyncState : DataAccessAsyncState
        {
            /// <summary>
			/// Gets or sets worker.
			/// </summary>
            public FillDelegate Worker { get; set; }

            /// <summary>
			/// Gets or sets adapter.
			/// </summary>
            public SqlDataAdapter Adapter { get; set; }

            /// <summary>
			/// Gets or sets table.
			/// </summary>
            public DataTable Table { get; set; }
        }

        /// <summary>
        /// BeginExecuteStoredProcedure state
        /// </summary>
        private sealed class ExecuteStoredProcedureAsyncState : DataAccessAsyncState
        {
            /// <summary>
			/// Gets or sets return value.
			/// </summary>
            public SqlParameter ReturnValue { get; set; }

            /// <summary>
			/// Gets or sets params.
			/// </summary>
            public object[] Params { get; set; }
        }

        /// <summary>
        /// BeginExecuteStoredProcedureDT state
        /// </summary>
        private sealed class ExecuteStoredProcedureDTAsyncState : DataAccessAsyncState
        {
            /// <summary>
			/// Gets or sets table.
			/// </summary>
            public DataTable Table { get; set; }
        }

        #endregion

        #region Cancel Wrapper

        private sealed class CancelableWrapper : ICancelable
        {
            private readonly CancellationTokenSource cts;

            public CancelableWrapper()
            {
                this.cts = new CancellationTokenSource();
            }

            public CancellationToken Token
            {
                get { return this.cts.Token; }
            }

            #region ICancelable Members

            public void Cancel()
            {
                this.cts.Cancel();
            }

            public bool IsCancelled
            {
                get { return this.cts.IsCancellationRequested; }
            }

            #endregion
        }

        #endregion Cancel Wrapper

        /// <summary>
        /// Worker delegate for asynchronous scalar execution
        /// </summary>
        /// <returns>the scalar result</returns>
        private delegate object ExecuteScalarDelegate();

        /// <summary>
        /// Worker delegate for asynchronous table filling
        /// </summary>
        /// <param name="table">The table to fill.</param>
        /// <returns>the number of rows read</returns>
        private delegate int FillDelegate(DataTable table);

        #endregion

		#region Constants
		/// <summary>
		/// 10000 ms is both the threshold above which a query counts as slow and the timeout for
		/// the call that logs it.
		/// </summary>
		private const int DEFAULT_COMMAND_LOG_DURATION = 10000;
        /// <summary>
        /// The timeout in ms for the call that writes the SQL error log.
        /// </summary>
        private const int DEFAULT_ERROR_LOG_TIMEOUT = 10000;
	    #endregion
        #region Code

        /// <summary>
        /// Initializes a new instance of the <see cref="SqlDataAccessService" /> class.
        /// </summary>
        /// <param name="specificImplementationManager">The specific implementation manager.</param>
        [InjectionConstructor]
        public SqlDataAccessService([ServiceDependency] ISpecificImplementationManager specificImplementationManager)
        {
            // Clone copies only this manager; every call gets its own connection, so no other
            // state is shared.
            this.SpecificImplementationManager = specificImplementationManager;
        }

        /// <summary>
        /// Clones this instance.
        /// </summary>
        /// <returns>clone</returns>
        public virtual object Clone()
        {
            return new SqlDataAccessService(this.SpecificImplementationManager);
        }

        /// <summary>
        /// Executes the scalar.
        /// </summary>
        /// <param name="dbInfo">The dataBase info.</param>
        /// <param name="selectCommand">The select command.</param>
        /// <returns>result</returns>
        /// <exception cref="ReadDataIrwException">Failed to execute a scalar</exception>
        public IAsyncResult<object> ExecuteScalarAsync(IDatabaseInfo dbInfo, SqlCommand selectCommand)
        {
            // Timeout.Infinite: no timeout is enforced unless the caller cancels through the
            // returned result.
            return this.ExecuteScalarAsync(dbInfo, selectCommand, Timeout.Infinite, false);
        }

        /// <summary>
        /// Executes the scalar.
        /// </summary>
        /// <param name="dbInfo">The dataBase info.</param>
        /// <param name="selectCommand">The select command.</param>
        /// <returns>result</returns>
        public object ExecuteScalar(IDatabaseInfo dbInfo, SqlCommand selectCommand)
        {
            Guard.ArgumentNotNull(dbInfo, "dbInfo");
            Guard.ArgumentNotNull(selectCommand, "selectCommand");
            
            // The cancel manager takes its timeout from the command's CommandTimeout, read before
            // the internal call sets that to 0.
            using (TimeoutCancelManager cancelManager = TimeoutCancelManager.StartFromCommand(selectCommand))
            {
                return this.ExecuteScalarInternal(dbInfo, selectCommand, cancelManager);
            }
        }

        /// <summary>
        /// Executes the scalar.
        /// </summary>
        /// <param name="dbInfo">The dataBase info.</param>
        /// <param name="selectCommand">The select command.</param>
        /// <param name="cancelManager">The cancel manager for cancelation of query</param>
        /// <returns>result</returns>
        public object ExecuteScalar(IDatabaseInfo dbInfo, SqlCommand selectCommand, ICancelManager cancelManager)
        {
            Guard.ArgumentNotNull(dbInfo, "dbInfo");
            Guard.ArgumentNotNull(selectCommand, "selectCommand");
            Guard.ArgumentNotNull(cancelManager, "cancelManager");

            return this.ExecuteScalarInternal(dbInfo, selectCommand, cancelManager);
        }

        /// <summary>
        /// Executes the scalar.
        /// </summary>
        /// <param name="ta">The transaction corresponding to this scalar</param>
        /// <param name="selectCommand">The select command.</param>
        /// <returns>result</returns>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1062:ValidateArgumentsOfPublicMethods")]
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Performance", "CA1800:DoNotCastUnnecessarily", Justification = " this is not performance critical")]
        public object ExecuteScalar(IDataTransaction ta, SqlCommand selectCommand)
        {
            Guard.ArgumentNotNull(ta, "ta");
            Guard.ArgumentNotNull(selectCommand, "selectCommand");

            IDatabaseInfo dbInfo = ta.CreateDatabaseInfo();

            using (TimeoutCancelManager cancelManager = TimeoutCancelManager.StartFromCommand(selectCommand))
            {
                return this.ExecuteScalarInternal(dbInfo, selectCommand, cancelManager);
            }
        }

        /// <summary>
        /// Executes the scalar.
        /// </summary>
        /// <param name="connection">The connection corresponding to this scalar</param>
        /// <param name="batch">The batch.</param>
        /// <param name="arg">Parameter arguments</param>
        /// <returns>result</returns>
        public object ExecuteScalar(SqlConnection connection, string batch, params object[] arg)
        {
            Guard.ArgumentNotNull(connection, "connection");
            Guard.ArgumentNotNullOrEmptyString(batch, "batch");

            object retVal;

            using (SqlCommand cmd = this.CreateCommand(batch, CommandType.Text))
            {
                try
                {
                    cmd.Connection = connection;

                    this.CreateParameter(cmd, arg);

                    // An open connection is reused as it is; a closed one is opened and is left
                    // open afterwards.
                    if (connection.State == ConnectionState.Closed)
                    {
                        connection.Open();
                    }

                    Tracer.Information(TraceCategories.Default, "ExecuteScalar");
                    using (TraceScope scope = new TraceScope(DataAccessOPCodes.LowLevel.ExecuteScalar, ObjectId.None, ObjectRegistry.GetObjectId(connection), cmd.CommandText))
                    {
                        retVal = cmd.ExecuteScalar();
                        scope.Done();
                    }
                }
                catch (SqlException ex)
                {
                    Tracer.Critical(TraceCategories.Default, ex);
                    throw TraceEvent.TraceException(new ReadDataIrwException(DataAccess_Resource.ExcptMsg_ExecScalarFailed, ex));
                }
            }

            return retVal;
        }

        #endregion

        #region Async ExecuteNonQuery

        /// <summary>
        /// Asynchronous variant of <see cref="ExecuteNonQuery(IDataTransaction,System.Data.SqlClient.SqlCommand)"/>
        /// </summary>
        /// <param name="dbInfo">The dataBase info.</param>
        /// <param name="cmd">The select command.</param>
        /// <returns>Returns the number of rows affected</returns>
        public IAsyncResult<int> ExecuteNonQueryAsync(IDatabaseInfo dbInfo, SqlCommand cmd)
        {
            return this.ExecuteNonQueryAsync(dbInfo, cmd, Timeout.Infinite, false);
        }

        #endregion

        #region ISqlDataAccessService Members

        /// <summary>
        /// Executes an SQL batch without returning a result.
        /// </summary>
        /// <param name="dbInfo">The dataBase info.</param>
        /// <param name="cmd">Command with no result</param>
        /// <returns>the number of rows affected</returns>
        /// <exception cref="IrwTransactionAbortedException">thrown when the underlying SQL transaction was aborted. The transaction is rolled back and terminated</exception>
        /// <exception cref="ReadDataIrwException">Failed to exec a non query sql statement. (ExcptMsgReadDataFailedSql)</exception>
        public int ExecuteNonQuery(IDatabaseInfo dbInfo, SqlCommand cmd)
        {
            Guard.ArgumentNotNull(dbInfo, "dbInfo");
            Guard.ArgumentNotNull(cmd, "cmd");

            using (TimeoutCancelManager cancelManager = TimeoutCancelManager.StartFromCommand(cmd))
            {
                return ExecuteNonQueryInternal(dbInfo, cmd, cancelManager);
            }
        }

        /// <summary>
        /// Executes an SQL batch without returning a result.
        /// </summary>
        /// <param name="dbInfo">The dataBase info.</param>
        /// <param name="cmd">Command with no result</param>
        /// <param name="cancelManager">The cancel manager for canceling of query</param>
        /// <returns>the number of rows affected</returns>
        /// <exception cref="IrwTransactionAbortedException">thrown when the underlying SQL transaction was aborted. The transaction is rolled back and terminated</exception>
        /// <exception cref="ReadDataIrwException">Failed to exec a non query sql statement. (ExcptMsgReadDataFailedSql)</exception>
        public int ExecuteNonQuery(IDatabaseInfo dbInfo, SqlCommand cmd, ICancelManager cancelManager)
        {
            Guard.ArgumentNotNull(dbInfo, "dbInfo");
            Guard.ArgumentNotNull(cmd, "cmd");
            Guard.ArgumentNotNull(cancelManager, "cancelManager");

            return ExecuteNonQueryInternal(dbInfo, cmd, cancelManager);
        }

        /// <summary>
        /// Executes an SQL batch without returning a result.
        /// </summary>
        /// <param name="ta">The transaction corresponding to this data access</param>
        /// <param name="dbCommand">Command with no result</param>
        /// <returns>
        /// the number of rows affected
        /// </returns>
        /// <exception cref="IrwTransactionAbortedException">thrown when the underlying SQL transaction was aborted. The transaction is rolled back and terminated</exception>
        /// <exception cref="ReadDataIrwException">Failed to exec a non query sql statement. (ExcptMsgReadDataFailedSql)</exception>
        public int ExecuteNonQuery(IDataTransaction ta, SqlCommand dbCommand)
        {
            Guard.ArgumentNotNull(ta, "ta");
            Guard.ArgumentNotNull(dbCommand, "dbCommand");

            IDatabaseInfo dbInfo = ta.CreateDatabaseInfo();

            using (TimeoutCancelManager cancelManager = TimeoutCancelManager.StartFromCommand(dbCommand))
            {
                return ExecuteNonQueryInternal(dbInfo, dbCommand, cancelManager);
            }
        }

        #endregion

        #region ReadData

        /// <summary>
        /// Asynchronous variant of <see cref="ReadData(IDatabaseInfo,System.Data.DataTable,System.Data.SqlClient.SqlCommand)"/>
        /// </summary>
        /// <param name="dbInfo">The dataBase info.</param>
        /// <param name="target">The target.</param>
        /// <param name="cmd">The select command.</param>
        /// <returns>Returns the number of rows read</returns>
        public IAsyncResult<int> ReadDataAsync(IDatabaseInfo dbInfo, DataTable target, SqlCommand cmd)
        {
            return this.ReadDataAsync(dbInfo, target, cmd, Timeout.Infinite, false);
        }

        /// <summary>
        /// Reads the data into a DataTable.
        /// </summary>
        /// <param name="dbInfo">The dataBase info.</param>
        /// <param name="target">The target <code>DataTable</code> into which to read the content</param>
        /// <param name="selectCommand">The select command.</param>
        /// <returns>the number of rows affected</returns>
        /// <exception cref="IrwTransactionAbortedException">thrown when the underlying SQL transaction was aborted. The transaction is rolled back and terminated</exception>
        /// <exception cref="ReadDataIrwException">Failed to exec a read data sql statement. (ExcptMsgReadDataFailedSql, "")</exception>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1062:ValidateArgumentsOfPublicMethods")]
        public int ReadData(IDatabaseInfo dbInfo, DataTable target, SqlCommand selectCommand)
        {
            Guard.ArgumentNotNull(dbInfo, "dbInfo");
            Guard.ArgumentNotNull(target, "target");
            Guard.ArgumentNotNull(selectCommand, "selectCommand");

            return this.ReadDataInternal(dbInfo, target, selectCommand);
        }

        /// <summary>
        /// Reads the data into a DataTable.
        /// </summary>
        /// <param name="dbInfo">The dataBase info.</param>
        /// <param name="target">The target <code>DataTable</code> into which to read the content</param>
        /// <param name="selectCommand">The select command.</param>
        /// <param name="cancelManager">The cancel manager for canceling of query</param>
        /// <returns>the number of rows affected</returns>
        /// <exception cref="IrwTransactionAbortedException">thrown when the underlying SQL transaction was aborted. The transaction is rolled back and terminated</exception>
        /// <exception cref="ReadDataIrwException">Failed to exec a read data sql statement. (ExcptMsgReadDataFailedSql, "")</exception>
        public int ReadData(IDatabaseInfo dbInfo, DataTable target, SqlCommand selectCommand, ICancelManager cancelManager)
        {
            Guard.ArgumentNotNull(dbInfo, "dbInfo");
            Guard.ArgumentNotNull(target, "targetDT");
            Guard.ArgumentNotNull(selectCommand, "selectCommand");
            Guard.ArgumentNotNull(cancelManager, "cancelManager");

            return this.ReadDataInternalAsync(dbInfo, target, selectCommand, cancelManager);
        }

        /// <summary>
        /// Reads the data.
        /// </summary>
        /// <param name="dbInfo">The dataBase info.</param>
        /// <param name="target">The target.</param>
        /// <param name="selectCommand">The select command.</param>
        /// <returns>the number of rows read</returns>
        /// <exception cref="IrwTransactionAbortedException">thrown when the underlying SQL transaction was aborted. The transaction is rolled back and terminated</exception>
        /// <exception cref="ReadDataIrwException">Failed to exec a read data sql statement. (ExcptMsgReadDataFailedSql, "")</exception>
        /// <exception cref="UpdateIrwException">ExcptMsg_ExecUpdateFailed</exception>
        public int ReadData(IDatabaseInfo dbInfo, DataSet target, SqlCommand selectCommand)
        {
            return this.ReadData(dbInfo, target, null, selectCommand);
        }

        /// <summary>
        /// Reads the data.
        /// </summary>
        /// <param name="dbInfo">The dataBase info.</param>
        /// <param name="target">The target.</param>
        /// <param name="tableMappingCollection">The table mapping collection.</param>
        /// <param name="selectCommand">The select command.</param>
        /// <returns>the number of rows affected</returns>
        /// <exception cref="IrwTransactionAbortedException">thrown when the underlying SQL transaction was aborted. The transaction is rolled back and terminated</exception>
        /// <exception cref="ReadDataIrwException">Failed to exec a read data sql statement. (ExcptMsgReadDataFailedSql, "")</exception>
        /// <exception cref="UpdateIrwException">ExcptMsg_ExecUpdateFailed</exception>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1062:ValidateArgumentsOfPublicMethods")]
        public int ReadData(IDatabaseInfo dbInfo, DataSet target, DataTableMappingCollection tableMappingCollection, SqlCommand selectCommand)
        {
            Guard.ArgumentNotNull(dbInfo, "dbInfo");
            Guard.ArgumentNotNull(target, "target");
            Guard.ArgumentNotNull(selectCommand, "selectCommand");

            int retVal;

            using (DataConnection conn = new DataConnection(this, dbInfo))
            {
                using (SqlDataAdapter adapter = new SqlDataAdapter())
                {
                    // immer eine neue Connection besorgen
                    conn.Open();

                    // The command runs in the transaction only when the database info holds an
                    // active one.
                    IDataTransaction ta = dbInfo.IsInActiveTransaction ? dbInfo.TransactionInfo : null;

                    // ins Command setzen
                    PrepareCommand(selectCommand, conn.Connection, ta == null ? null : ta.GetTransaction());

                    // ins Adapter setzen
                    PrepareAdapter(adapter, selectCommand, null, null, null);
                    if (tableMappingCollection != null)
                    {
                        foreach (DataTableMapping dataSetTableMapping in tableMappingCollection)
                        {
                            adapter.TableMappings.Add(dataSetTableMapping.SourceTable, dataSetTableMapping.DataSetTable);
                        }
                    }

                    try
                    {
                        foreach (DataTable dataTable in target.Tables)
                        {
                            // BeginLoadData is paired with EndLoadData below; if Fill throws, the
                            // tables stay in load mode.
                            dataTable.BeginLoadData();
                        }

                        Tracer.Information(TraceCategories.Statements, "ReadSchema for: {0}", selectCommand.CommandText);
                        // holt einmalig die SchemaInfo
                        adapter.FillSchema(target, SchemaType.Mapped);

                        Tracer.Information(TraceCategories.Statements, "ReadData: {0}", selectCommand.CommandText);
                        // daten holen
                        using(TraceScope scope = new TraceScope(DataAccessOPCodes.RecordSet.ReadData, ta.GetObjectId(), conn.GetObjectId(), selectCommand.CommandText, ta == null ? 0 : ta.TransactionNumber))
                        {
                            retVal = adapter.Fill(target);
                            scope.SetIntVal1(retVal);
                            scope.Done();
                        }

                        foreach (DataTable dataTable in target.Tables)
                        {
                            dataTable.EndLoadData();
                        }
                    }
                    catch (SqlException ex)
                    {
                        Tracer.Critical(TraceCategories.Default, ex);

                        if (ExceptionToLog(ex, selectCommand))
                        {
                            this.LogSqlException(ex, dbInfo, selectCommand);
                        }

                        int transNr = dbInfo.GetCurrentTransactionNumber();
                        // On a deadlock the transaction is killed before the exception is
                        // rethrown, because the server has already rolled it back.
                        TransactionExtension.KillOnDeadlock(dbInfo.TransactionInfo, ex);

                        // The transaction number is read before KillOnDeadlock so the deadlock
                        // exception names the transaction that died.
                        Exception exTrace = ex.AsDeadlockException(transNr);
                        if (exTrace == null)
                        {
                            exTrace = ex.AsTimeoutException();
                            if (exTrace == null)
                            {
                                exTrace = new ReadDataIrwException(
                                    DataAccess_Resource.ExcptMsg_ExecReadDataSetFailed,
                                    ex);
                            }
                        }

                        throw TraceEvent.TraceException(exTrace);
                    }
                }
            }

            return retVal;
        }

        #endregion

        #region UpdateData

        /// <summary>
        /// Aktualisiert die Datenbank mit Daten aus dt.
        /// </summary>
        /// <param name="ta">The transaction.</param>
        /// <param name="dt">The dt.</param>
        /// <param name="insertCommand">The insert command.</param>
        /// <param name="updateCommand">The update command.</param>
        /// <param name="deleteCommand">The delete command.</param>
        /// <param name="cb">The callback.</param>
        /// <returns>number of updates</returns>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1062:ValidateArgumentsOfPublicMethods")]
        public int UpdateData(IDataTransaction ta, DataTable dt, SqlCommand insertCommand, SqlCommand updateCommand, SqlCommand deleteCommand, DzsRowUpdatedCallback cb)
        {
            Guard.ArgumentNotNull(dt, "dt");
            Guard.ArgumentNotNull(ta, "ta");
            Guard.ArgumentMatchesCondition(ta.IsActive, "ta");

            return this.UpdateDataInternal(ta, dt, insertCommand, deleteCommand, cb, conn =>
            {
                if (updateCommand != null)
                {
                    PrepareCommand(updateCommand, conn.Connection, ta.GetTransaction());
                }
            }, () =>
                {
                    if (updateCommand != null)
                    {
                        updateCommand.UpdatedRowSource = UpdateRowSource.None;
                    }
                }, (adapter, scope, cmd) =>
                {
                    if (updateCommand != null)
                    {
                        cmd[0] = updateCommand;
                        scope.ExtraTrace(updateCommand.CommandText);
                        // Only rows with the ModifiedCurrent state are sent through the update
                        // command.
                        DataRow[] spcDel = dt.Select(null, null, DataViewRowState.ModifiedCurrent);
                       
                        PrepareAdapter(adapter, null, null, updateCommand, null);
                        return adapter.Update(spcDel);
                    }

                    return 0;
                });
        }

        /// <summary>
        /// Updates the data bulk.
        /// </summary>
        /// <param name="ta">The transaction.</param>
        /// <param name="dt">The dt.</param>
        /// <param name="insertCommand">The insert command.</param>
        /// <param name="bulkUpdateCommand">The bulk update command, last parameter should accept table valued parameter.</param>
        /// <param name="deleteCommand">The delete command.</param>
        /// <param name="bulkUpdateDataFactory">The bulk update data factory.</param>
        /// <param name="cb">The callback, not supported for bulk updates, will throw <see cref="NotSupportedException"/></param>
        /// <returns>number of updates</returns>
        /// <exception cref="NotSupportedException">Bulk data writes don't support row callbacks</exception>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1062:ValidateArgumentsOfPublicMethods")]
        public int UpdateDataBulk(IDataTransaction ta, DataTable dt, SqlCommand insertCommand, SqlCommand bulkUpdateCommand, SqlCommand deleteCommand, Func<DataRow[], object> bulkUpdateDataFactory, DzsRowUpdatedCallback cb)
        {
            Guard.ArgumentNotNull(dt, "dt");
            Guard.ArgumentNotNull(ta, "ta");
            Guard.ArgumentMatchesCondition(ta.IsActive, "ta");
            // Callbacks need per-row events, which a single bulk call cannot raise, so they are
            // rejected before any work starts.
            if (cb != null)
            {
                throw new NotSupportedException("Bulk data writes don't support row callbacks");
            }

            // The update command is not prepared here; ExecuteNonQuery binds it to its own
            // connection, enlisted in the transaction through DatabaseInfo.
            return this.UpdateDataInternal(ta, dt, insertCommand, deleteCommand, cb, conn =>
            {
                /* pretend nothing happened */
            }, 
            () =>
            {
                if (bulkUpdateCommand != null)
                {
                    bulkUpdateCommand.UpdatedRowSource = UpdateRowSource.None;
                }
            }, 
            (adapter, scope, cmd)=>
            {
                if (bulkUpdateCommand != null)
                {
                    cmd[0] = bulkUpdateCommand;
                    DataRow[] spcDel = dt.Select(null, null, DataViewRowState.ModifiedCurrent);

                    // bulk updates always get the data in the last (we hopefully don't make a banana) parameter
                    SqlParameterCollection prms = bulkUpdateCommand.Parameters;
                    // By convention the table-valued data goes into the last parameter; the
                    // command must already have at least one parameter, or this index is out of
                    // range.
                    SqlParameter param = prms[prms.Count - 1];
                    param.Value = bulkUpdateDataFactory(spcDel);

                    // do not use adapter for bulk updates - it will break if the SP does not return any data
                    int retVal = this.ExecuteNonQuery(ta.DatabaseInfo, bulkUpdateCommand, TimeoutCancelManager.Infinite);
                    
                    return retVal;
                }

                return 0;
            });
        }

        /// <summary>
        /// Actually performs the update to the database
        /// </summary>
        /// <param name="ta">The transaction corresponding to this block of updates</param>
        /// <param name="dt">The datatable containing the updates</param>
        /// <param name="insertCommand">The insert command to execute for new rows</param>
        /// <param name="deleteCommand">The delete command to execute for deleted rows</param>
        /// <param name="cb">The callback to call for each updated row</param>
        /// <param name="prepareUpdate">Delegate to call to prepare the update command. A delegate is necessary because we have to wait till the dbconnection is opened.</param>
        /// <param name="addHandlerUpdate">Delegate to call to attach the pieces needed for the update operation. This is necessary, because we can only add the event handler if we have a callback.</param>
        /// <param name="execUpdate">Delegate to call to execute the update. The scope and the cmd array are supplied to allow proper tracing/callback management</param>
        /// <returns>The number of affected rows</returns>
        private int UpdateDataInternal(IDataTransaction ta, DataTable dt, SqlCommand insertCommand, SqlCommand deleteCommand, DzsRowUpdatedCallback cb, Action<DataConnection> prepareUpdate, Action addHandlerUpdate,
                                       Func<SqlDataAdapter, TraceScope, SqlCommand[], int> execUpdate)
        {
            // Each call works on its own copy of the database info taken from the transaction.
            IDatabaseInfo dbInfo = ta.CreateDatabaseInfo();

            using (DataConnection conn = new DataConnection(this, dbInfo))
            {
                using (SqlDataAdapter adapter = new SqlDataAdapter())
                {
                    conn.Open();

                    OnRowUpdatedDataHandler handler = new OnRowUpdatedDataHandler(cb);

                    if (insertCommand != null)
                    {
                        PrepareCommand(insertCommand, conn.Connection, ta.GetTransaction());
                    }

                    // The update command is prepared only after the insert command, using the same
                    // open connection and transaction.
                    prepareUpdate(conn);

                    if (deleteCommand != null)
                    {
                        PrepareCommand(deleteCommand, conn.Connection, ta.GetTransaction());
                    }

                    int retVal = 0;

                    // A single-element array lets the delegates report which command is currently
                    // running, so the catch block can log the command that failed.
                    SqlCommand[] current = new SqlCommand[1];
                    /* we pass the single command into the method and get it back here, because the command is per-call even if we have the same adapter, type and everything
                     * otherwise we'd get a cascade of nullref (TraceScope is a ref,should be ok) when trying to call ExtraObjectId
                     */

                    try
                    {
                        Tracer.Information(TraceCategories.Default, "UpdateData: {0}", dt.TableName);

                        // Row callbacks require batch size 1, so batching and
                        // UpdatedRowSource.None apply only when no callback is given.
                        if (cb != null)
                        {
                            adapter.RowUpdated += handler.OnRowUpdated;
                        }
                        else
                        {
                            /* this rocks: by setting updatebatchsize > 1 the ADO.NET is able to perform quite some impressive magic performancewise
                             * unfortunately there is no way of supporting row updated handling if it is set to a value > 1, but the performance penalty is too big to bear without it
                             */
                            adapter.UpdateBatchSize = 10;

                            /* This is an attempt to gain some performance. By setting the UpdatedRowSource property of the command
                             * to None, we say 'explicitly don't do anything with updated rows'. Due to this, some useless random read and queries are avoided as well.
                             */
                            if (insertCommand != null)
                            {
                                insertCommand.UpdatedRowSource = UpdateRowSource.None;
                            }

                            addHandlerUpdate();

                            if (deleteCommand != null)
                            {
                                deleteCommand.UpdatedRowSource = UpdateRowSource.None;
                            }
                        }

                        using (TraceScope scope = new TraceScope(DataAccessOPCodes.RecordSet.UpdateData, ta.GetObjectId(), conn.GetObjectId(),
						                                         null, ta.TransactionNumber)) // scope is Disposed properly
						{
							if (deleteCommand != null)
							{
								current[0] = deleteCommand;
								scope.ExtraTrace(deleteCommand.CommandText);
								// Deletes go first, then updates, then inserts, so a key that is
								// removed and added again in the same table does not collide.
								DataRow[] dra = dt.Select(null, null, DataViewRowState.Deleted);
								PrepareAdapter(adapter, null, null, null, deleteCommand);
								retVal += adapter.Update(dra);
                            }

							retVal += execUpdate(adapter, scope, current);

							if (insertCommand != null)
							{
								current[0] = insertCommand;
								scope.ExtraTrace(insertCommand.CommandText);
								DataRow[] dra = dt.Select(null, null, DataViewRowState.Added);
								PrepareAdapter(adapter, null, insertCommand, null, null);
								retVal += adapter.Update(dra);
							}

							scope.SetIntVal1(retVal);
							scope.Done();
						}
                    }
                    catch (SqlException ex)
                    {
                        Tracer.Critical(TraceCategories.Default, ex);
                        TraceEvent.TraceError(ex);

                        if (ExceptionToLog(ex, current[0]))
                        {
                            this.LogSqlException(ex, dbInfo, current[0]);
                        }

                        // On a deadlock the transaction is killed before the exception is
                        // rethrown, because the server has already rolled it back.
                        TransactionExtension.KillOnDeadlock(ta, ex);

                        Exception exTrace = ex.AsDeadlockException(ta.TransactionNumber);
                        if (exTrace == null)
                        {
                            exTrace = ex.AsTimeoutException();
                            if (exTrace == null)
                            {
                                exTrace = new UpdateIrwException(
                                    DataAccess_Resource.ExcptMsg_ExecUpdateFailed,
                                    ex);
                            }
                        }

                        throw TraceEvent.TraceException(exTrace);
                    }
                    catch (DBConcurrencyException ex)
                    {
                        Tracer.Critical(TraceCategories.Default, ex);
                        TraceEvent.TraceError(ex);

                        throw TraceEvent.TraceException(new UpdateDataIrwException(
                                                                            DataAccess_Resource.ExcptMsg_ExecUpdateFailed,
                                                                            ex));
                    }
                    catch
                    {
                        Tracer.Critical(TraceCategories.Default, "unknown exception");
                        throw;
                    }
                    finally
                    {
                        if (cb != null)
                        {
                            // Always detaches the handler so the callback is not kept alive after
                            // the call.
                            adapter.RowUpdated -= handler.OnRowUpdated;
                        }
                    }

                    return retVal;
                }
            }
        }
		#endregion

        #region Insert via SQLBulkCopy

        /// <summary>
        ///	Writes the <code>source</code> records into <code>destination</code> using the <code>SqlBulkCopy</code> method.
        /// </summary>
        /// <param name="tx">The transaction.</param>
        /// <param name="source">The source.</param>
        /// <param name="destination">The destination.</param>
        /// <returns>
        ///	the number of records written.
        /// </returns>
        /// <remarks>
        ///	<para>Writes the <code>source</code> records into <code>destination</code> using the <code>SqlBulkCopy</code> method.</para>
        ///	<para>Service Access Method!</para>
        /// </remarks>
        /// <exception cref="IrwTransactionAbortedException">thrown when the underlying SQL transaction was aborted. The transaction is rolled back and terminated</exception>
        /// <exception cref="UpdateIrwException">Failed to bulk insert data(ExcptMsg_ExecUpdateFailed)</exception>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Performance", "CA1800:DoNotCastUnnecessarily", Justification = "this is not performance critical")]
        public int BulkInsertData(IDataTransaction tx, IDataReader source, ITableData destination)
        {
            // Bulk copy needs a physical table, so table-valued functions and writes through
            // stored procedures are refused.
            if (destination.IsTableValuedFunction)
            {
                throw new NotSupportedException("TableValuedFunctions");
            }

            if (destination.UseSTP4Writing)
            {
                throw new NotSupportedException("StoredProcedures");
            }

            // datenbankzugriff
            if (tx.IsActive == false)
            {
                throw new ArgumentException("tx");
            }

            try
            {
                // start destination statement
                SqlTransaction sqlTransaction = tx.GetTransaction();
				// The bulk copy reuses the connection of the transaction so its rows commit or
				// roll back with it.
				using (SqlBulkCopy sqlbc = new SqlBulkCopy(sqlTransaction.Connection,SqlBulkCopyOptions.Default,sqlTransaction))
				{
					// A batch size of 0 sends all rows as one batch, and a timeout of 0 disables
					// the bulk copy timeout.
					sqlbc.BatchSize = 0; // hope this means 'complete batch'
					sqlbc.BulkCopyTimeout = 0; // infinite
					sqlbc.DestinationTableName = destination.FullTableName;
					long rowsCopied = 0;
					sqlbc.NotifyAfter = 1;
					sqlbc.SqlRowsCopied += (sender, e) => rowsCopied = e.RowsCopied;
					using(TraceScope scope = new TraceScope(DataAccessOPCodes.RecordSet.BulkCopy, tx.GetObjectId(), destination.FullTableName, tx.TransactionNumber))
					{
						sqlbc.WriteToServer(source);

						// The count comes from the bulk copy's progress notifications, raised
						// after each row written.
						scope.SetIntVal1((int)rowsCopied);
						scope.Done();
					}

					return (int)rowsCopied;
				}

            }
            catch (SqlException ex)
            {
                Tracer.Critical(TraceCategories.Default, ex);
                TraceEvent.TraceError(ex);

                TransactionExtension.KillOnDeadlock(tx, ex);

                Exception exTrace = ex.AsDeadlockException(tx.TransactionNumber);
                if (exTrace == null)
                {
                    exTrace = ex.AsTimeoutException();
                    if (exTrace == null)
                    {
                        exTrace = new UpdateIrwException(
                            DataAccess_Resource.ExcptMsg_ExecUpdateFailed,
                            ex);
                    }
                }

                throw TraceEvent.TraceException(exTrace);
            }
        }
        
		#endregion

        #region Creates

        #region CreateCommand

        /// <summary>
        /// Creates a command.
        /// </summary>
        /// <param name="commandText">The command text.</param>
        /// <param name="type">The type.</param>
        /// <returns>
        ///	created SqlCommand
        /// </returns>
        /// <exception cref="ArgumentException">commandTyp must be StoredProcedure or Text</exception>
        /// <exception cref="ArgumentNullException">commandText is Null</exception>
        /// <exception cref="ArgumentOutOfRangeException">commandText is empty</exception>
        /// <remarks>
        ///	<para>Creates the command.</para>
        ///	<para>Service Access Method!</para>
        /// </remarks>
        public SqlCommand CreateCommand(string commandText, CommandType type)
        {
            Guard.ArgumentNotNullOrEmptyString(commandText, "commandText");

            SqlCommand cmd = new SqlCommand
                                           {
                                               CommandType = type, CommandText = commandText,
                                               CommandTimeout = TimeoutCancelManager.DefaultIrwCommandTimeout
                                           };
            return cmd;
        }

        /// <summary>
        /// Create a command object for reading version numbers.
        /// </summary>
        /// <param name="bmid">The mandant id.</param>
        /// <param name="wbid">The job id.</param>
        /// <param name="tableid">The table id.</param>
        /// <returns>Command to read version number</returns>
        private SqlCommand CreateCommand2ReadVersionNr(int bmid, int wbid, int tableid)
        {
            string sql = "SELECT VerNr FROM TORDEREL.u_DZS_TableStat WHERE MdtId=@p1 AND WJ=@p2 AND TableId=@p3";
            CommandType type = CommandType.Text;

            SqlCommand retVal = this.CreateCommand(sql, type);

            retVal.Parameters.Add(CreateParameter("@p1", bmid));
            retVal.Parameters.Add(CreateParameter("@p2", wbid));
            retVal.Parameters.Add(CreateParameter("@p3", tableid));

            return retVal;
        }

        #endregion

        #endregion

        #region Execute?...

        #region ExecuteReader

        /// <summary>
        /// Asynchronous variant of <see cref="ExecuteReader(IDatabaseInfo, System.Data.SqlClient.SqlCommand)"/>
        /// </summary>
        /// <param name="dbInfo">The dataBase info.</param>
        /// <param name="cmd">The sql command.</param>
        /// <returns>IAsyncResult&lt;IDataReader&gt;</returns>
        /// <seealso cref="ExecuteReader(IDatabaseInfo, System.Data.SqlClient.SqlCommand)" />
        public IAsyncResult<IDataReader> ExecuteReaderAsync(IDatabaseInfo dbInfo, SqlCommand cmd)
        {
            Guard.ArgumentNotNull(dbInfo, "dbInfo");
            Guard.ArgumentNotNull(cmd, "cmd");

            return ExecuteReaderAsync(dbInfo, cmd, CommandBehavior.Default, Timeout.Infinite);
        }

        /// <summary>
        /// Asynchronous variant of <see cref="ExecuteReader(IDatabaseInfo,System.String)"/>
        /// </summary>
        /// <param name="dbInfo">The dataBase info.</param>
        /// <param name="sqlStmt">The SQL statement.</param>
        /// <returns>IAsyncResult&lt;IDataReader&gt;</returns>
        /// <seealso cref="ExecuteReader(IDatabaseInfo, System.String)" />
        public IAsyncResult<IDataReader> ExecuteReaderAsync(IDatabaseInfo dbInfo, string sqlStmt)
        {
            Guard.ArgumentNotNull(dbInfo, "dbInfo");
            Guard.ArgumentNotNullOrEmptyString(sqlStmt, "sqlStmt");

            SqlCommand cmd = CreateCommand(sqlStmt, CommandType.Text);

            return ExecuteReaderAsync(dbInfo, cmd, CommandBehavior.Default, Timeout.Infinite);
        }

        /// <summary>
        /// Asynchronous variant of <see cref="ExecuteReader(IDatabaseInfo,System.String,object[])"/>
        /// </summary>
        /// <param name="dbInfo">The dataBase info.</param>
        /// <param name="spname">The name of the stored procedure.</param>
        /// <param name="arg">  parameter pairs.
        ///                     Attention: pairs of strings ( eg. "param1", 1, "param2", 2 )
        /// <para>ordering:</para>
        ///	<list type="bullet">
        /// <item>key 1 - Parametername 1</item>
        /// <item>value 1 - parameter value 1</item>
        /// <item>key 2 - Parametername 2</item>
        /// <item>value 2 - parameter value 2</item>
        /// <item>... key and value may be repeated ...</item>
        /// </list></param>
        /// <returns>IAsyncResult&lt;IDataReader&gt;</returns>
        /// <seealso cref="ExecuteReader(IDatabaseInfo, System.String, object[])" />
        public IAsyncResult<IDataReader> ExecuteReaderAsync(IDatabaseInfo dbInfo, string spname, params object[] arg)
        {
            Guard.ArgumentNotNull(dbInfo, "dbInfo");
            Guard.ArgumentNotNullOrEmptyString(spname, "spname");

            SqlCommand cmd = CreateCommand(spname, CommandType.StoredProcedure);

            CreateParameter(cmd, arg);

            return ExecuteReaderAsync(dbInfo, cmd, CommandBehavior.Default, Timeout.Infinite);
        }

        /// <summary>
        /// Executes an SQL statement and returns a data reader.
        /// </summary>
        /// <param name="dbInfo">The dataBase info.</param>
        /// <param name="sqlStmt">The SQL statement.</param>
        /// <returns>
        /// SqlDataReader
        /// </returns>
        /// <remarks>
        ///	<para>Service Access Method!</para>
        /// </remarks>
        /// <exception cref="S4FNotSupportedException">ExceptionConstraintNotScalable may be Thrown (awaitable in future)</exception>
        /// <exception cref="IrwTransactionAbortedException">Thrown when the underlying SQL transaction was aborted. The transaction is rolled back and terminated</exception>
        /// <exception cref="ReadDataIrwException">ExcptMsg_ExecDataReaderFailed</exception>
        public IDataReader ExecuteReader(IDatabaseInfo dbInfo, string sqlStmt)
        {
            IDataReader retVal;

            Guard.ArgumentNotNull(dbInfo, "dbInfo");
            Guard.ArgumentNotNullOrEmptyString(sqlStmt, "sqlStmt");

            SqlCommand cmd = CreateCommand(sqlStmt, CommandType.Text);
            // StartDefault applies the default timeout, because a command built from text has no
            // timeout of its own set by the caller.
            using (TimeoutCancelManager cancelManager = TimeoutCancelManager.StartDefault())
            {
                retVal = ExecuteReaderInternal(dbInfo, cmd, cancelManager);
            }

            return retVal;
        }

        /// <summary>
        /// Executes an SQL statement and returns a data reader.
        /// </summary>
        /// <param name="dbInfo">The dataBase info.</param>
        /// <param name="sqlStmt">The SQL statement.</param>
        /// <param name="cancelManager">The cancel manager for canceling of query</param>
        /// <returns>
        /// SqlDataReader
        /// </returns>
        /// <exception cref="IrwTransactionAbortedException">thrown when the underlying SQL transaction was aborted. The transaction is rolled back and terminated</exception>
        /// <exception cref="ReadDataIrwException">Failed to exec an SQL statement (ExcptMsg_ExecDataReaderFailed)</exception>
        public IDataReader ExecuteReader(IDatabaseInfo dbInfo, string sqlStmt, ICancelManager cancelManager)
        {
            Guard.ArgumentNotNullOrEmptyString(sqlStmt, "sqlStmt");
            Guard.ArgumentNotNull(dbInfo, "dbInfo");
            Guard.ArgumentNotNull(cancelManager, "cancelManager");

            SqlCommand cmd = CreateCommand(sqlStmt, CommandType.Text);
            return ExecuteReaderInternal(dbInfo, cmd, cancelManager);
        }

        /// <summary>
        /// Executes an SQL statement and returns an enumerable data reader.
        /// </summary>
        /// <param name="dbInfo">The database info.</param>
        /// <param name="sqlStmt">The SQL statement.</param>
        /// <param name="behavior">The behavior of the this data access</param>
        /// <param name="cancelManager">The cancel manager for canceling of query</param>
        /// <returns>
        /// An enumerable data reader containing the results of the query
        /// </returns>
        /// <exception cref="IrwTransactionAbortedException">thrown when the underlying SQL transaction was aborted. The transaction is rolled back and terminated</exception>
        /// <exception cref="ReadDataIrwException">Failed to exec an SQL statement (ExcptMsg_ExecDataReaderFailed)</exception>
        public IDataReader ExecuteReader(IDatabaseInfo dbInfo, string sqlStmt, CommandBehavior behavior, ICancelManager cancelManager)
        {
            Guard.ArgumentNotNullOrEmptyString(sqlStmt, "sqlStmt");
            Guard.ArgumentNotNull(dbInfo, "dbInfo");
            Guard.ArgumentNotNull(cancelManager, "cancelManager");

            SqlCommand cmd = CreateCommand(sqlStmt, CommandType.Text);
            return ExecuteReaderInternal(dbInfo, cmd, behavior, cancelManager);
        }

        /// <summary>
        /// Executes an SQL SELECT statement and returns the 'read-only forward' result.
        /// </summary>
        /// <param name="dbInfo">The dataBase info.</param>
        /// <param name="cmd">The SQL-command</param>
        /// <returns>
        /// SqlDataReader
        /// </returns>
        /// <exception cref="IrwTransactionAbortedException">thrown when the underlying SQL transaction was aborted. The transaction is rolled back and terminated</exception>
        /// <exception cref="ReadDataIrwException">Failed to exec a SQL Command (ExcptMsg_ExecDataReaderFailed)</exception>
        public IDataReader ExecuteReader(IDatabaseInfo dbInfo, SqlCommand cmd)
        {
            Guard.ArgumentNotNull(cmd, "cmd");
            Guard.ArgumentNotNull(dbInfo, "dbInfo");

            // The using block disposes only the timeout manager; the returned reader stays open
            // and belongs to the caller.
            using (TimeoutCancelManager cancelManager = TimeoutCancelManager.StartFromCommand(cmd))
            {
                return ExecuteReaderInternal(dbInfo, cmd, cancelManager);
            }
        }

        /// <summary>
        /// Executes the reader.
        /// </summary>
        /// <param name="dbInfo">The database info.</param>
        /// <param name="cmd">The CMD.</param>
        /// <param name="cancelManager">The cancel manager for canceling the query</param>
        /// <returns>command data reader</returns>
        public IDataReader ExecuteReader(IDatabaseInfo dbInfo, SqlCommand cmd, ICancelManager cancelManager)
        {
            Guard.ArgumentNotNull(cmd, "cmd");
            Guard.ArgumentNotNull(dbInfo, "dbInfo");
            Guard.ArgumentNotNull(cancelManager, "cancelManager");
            return ExecuteReaderInternal(dbInfo, cmd, cancelManager);
        }

        /// <summary>
        /// Executes the reader.
        /// </summary>
        /// <param name="dbInfo">The database info.</param>
        /// <param name="cmd">The CMD.</param>
        /// <param name="behavior">The command behavior</param>
        /// <param name="cancelManager">The cancel manager for canceling the query</param>
        /// <returns>
        /// A data reader for this command
        /// </returns>
        public IDataReader ExecuteReader(IDatabaseInfo dbInfo, SqlCommand cmd, CommandBehavior behavior, ICancelManager cancelManager)
        {
            Guard.ArgumentNotNull(cmd, "cmd");
            Guard.ArgumentNotNull(dbInfo, "dbInfo");
            Guard.ArgumentNotNull(cancelManager, "cancelManager");
            return ExecuteReaderInternal(dbInfo, cmd, behavior, cancelManager);
        }

        /// <summary>
        /// Executes an SQL Stored Procedure and returns the 'read-only forward' result.
        /// </summary>
        /// <param name="dbInfo">The dataBase info.</param>
        /// <param name="spname">The name of the stored procedure.</param>
        /// <param name="arg">  Parameter pairs.
        ///                     Attention: pairs of strings ( eg. "param1", 1, "param2", 2 )
        /// <para>ordering:</para>
		/// <list type="bullet">
		/// <item>key 1 - Parametername 1</item>
		/// <item>value 1 - parameter value 1</item>
		/// <item>key 2 - Parametername 2</item>
		/// <item>value 2 - parameter value 2</item>
		/// <item>... key and value may be repeated ...</item>
		/// </list></param>
        /// <returns>
        /// SqlDataReader
        /// </returns>
        /// <remarks>
        ///	<para>Service Access Method!</para>
        /// </remarks>
        /// <exception cref="IrwTransactionAbortedException">thrown when the underlying SQL transaction was aborted. The transaction is rolled back and terminated</exception>
        /// <exception cref="ReadDataIrwException">Failed to execute the given stored procedure with arg (ExcptMsg_ExecDataReaderFailed)</exception>
        public IDataReader ExecuteReader(IDatabaseInfo dbInfo, string spname, params object[] arg)
        {
            Guard.ArgumentNotNull(dbInfo, "dbInfo");
            Guard.ArgumentNotNullOrEmptyString(spname, "spname");

            SqlCommand cmd = CreateCommand(spname, CommandType.StoredProcedure);
            CreateParameter(cmd, arg);
            using (TimeoutCancelManager cancelManager = TimeoutCancelManager.StartDefault())
            {
                return ExecuteReaderInternal(dbInfo, cmd, cancelManager);
            }
        }

        /// <summary>
        /// Executes an SQL Stored Procedure and returns the 'read-only forward' result.
        /// </summary>
        /// <param name="dbInfo">The dataBase info.</param>
        /// <param name="spname">The name of the stored procedure.</param>
        /// <param name="cancelManager">The cancel manager for canceling the query</param>
        /// <param name="arg">  Parameter pairs.
        ///                     Attention: pairs of strings ( eg. "param1", 1, "param2", 2 )
        /// <para>ordering:</para>
		/// <list type="bullet">
		/// <item>key 1 - Parametername 1</item>
		/// <item>value 1 - parameter value 1</item>
		/// <item>key 2 - Parametername 2</item>
		/// <item>value 2 - parameter value 2</item>
		/// <item>... key and value may be repeated ...</item>
		/// </list></param>
        /// <returns>data reader to process the result</returns>
        /// <exception cref="IrwTransactionAbortedException">thrown when the underlying SQL transaction was aborted. The transaction is rolled back and terminated</exception>
        /// <exception cref="ReadDataIrwException">Failed to execute the given stored procedure with arg (ExcptMsgReadDataFailedSql)</exception>
        public IDataReader ExecuteReader(IDatabaseInfo dbInfo, string spname, ICancelManager cancelManager, params object[] arg)
        {
            Guard.ArgumentNotNull(dbInfo, "dbInfo");
            Guard.ArgumentNotNullOrEmptyString(spname, "spname");
            Guard.ArgumentNotNull(cancelManager, "cancelManager");
            
            SqlCommand cmd = CreateCommand(spname, CommandType.StoredProcedure);
            CreateParameter(cmd, arg);
            return ExecuteReaderInternal(dbInfo, cmd, cancelManager);
        }

        /// <summary>
        /// Executes an SQL Stored Procedure and returns the 'read-only forward' result.
        /// </summary>
        /// <param name="dbInfo">The dataBase info.</param>
        /// <param name="spname">The name of the stored procedure.</param>
        /// <param name="behavior">The behavior type for this reader. Might influence <c>TransactionScope</c> or <c>ReaderLocking</c></param>
        /// <param name="cancelManager">The cancel manager for canceling the query</param>
        /// <param name="arg">  Parameter pairs.
        ///                     Attention: pairs of strings ( eg. "param1", 1, "param2", 2 )
        /// <para>ordering:</para>
		/// <list type="bullet">
		/// <item>key 1 - Parametername 1</item>
		/// <item>value 1 - parameter value 1</item>
		/// <item>key 2 - Parametername 2</item>
		/// <item>value 2 - parameter value 2</item>
		/// <item>... key and value may be repeated ...</item>
		/// </list></param>
        /// <returns>data reader to process the result</returns>
        /// <exception cref="IrwTransactionAbortedException">thrown when the underlying SQL transaction was aborted. The transaction is rolled back and terminated</exception>
        /// <exception cref="ReadDataIrwException">Failed to execute the given stored procedure with arg (ExcptMsgReadDataFailedSql)</exception>
        public IDataReader ExecuteReader(IDatabaseInfo dbInfo, string spname, CommandBehavior behavior, ICancelManager cancelManager, params object[] arg)
        {
            Guard.ArgumentNotNull(dbInfo, "dbInfo");
            Guard.ArgumentNotNullOrEmptyString(spname, "spname");
            Guard.ArgumentNotNull(cancelManager, "cancelManager");
            
            SqlCommand cmd = CreateCommand(spname, CommandType.StoredProcedure);
            CreateParameter(cmd, arg);
            return ExecuteReaderInternal(dbInfo, cmd, behavior, cancelManager);
        }

        #endregion

        #region ExecuteStoredProcedure

        /// <summary>
        /// Asynchronous variant of <see cref="ExecuteStoredProcedure(IDatabaseInfo,System.String,object[])"/>
        /// </summary>
        /// <param name="dbInfo">The dataBase info.</param>
        /// <param name="spname">The spname.</param>
        /// <param name="arg">The arg.</param>
        /// <returns>Returns the number of rows affected</returns>
        public IAsyncResult<int> ExecuteStoredProcedureAsync(IDatabaseInfo dbInfo, string spname, params object[] arg)
        {
            if (dbInfo == null)
            {
                throw new ArgumentNullException("dbInfo");
            }

            // Unlike the Guard checks elsewhere, an empty name also raises ArgumentNullException
            // here.
            if (string.IsNullOrEmpty(spname))
            {
                throw new ArgumentNullException("spname");
            }

            return this.ExecuteStoredProcedureAsync(dbInfo, spname, Timeout.Infinite, false, arg);
        }

        /// <summary>
        /// Executes an SQL Stored Procedure without returning any data.
        /// </summary>
        /// <param name="connection">The connection corresponding to this stored procedure</param>
        /// <param name="spname">The name of the stored procedure.</param>
        /// <param name="arg">  Parameter pairs. 
        ///                     Attention: pairs of strings ( eg. "param1", 1, "param2", 2 )
        /// <para>ordering:</para>
		/// <list type="bullet">
		/// <item>key 1 - Parametername 1</item>
		/// <item>value 1 - parameter value 1</item>
		/// <item>key 2 - Parametername 2</item>
		/// <item>value 2 - parameter value 2</item>
		/// <item>... key and value may be repeated ...</item>
		/// </list></param>
        /// <returns>Return value of the called stored procedure</returns>
        public int ExecuteStoredProcedure(SqlConnection connection, string spname, params object[] arg)
        {
            Guard.ArgumentNotNull(connection, "connection");
            Guard.ArgumentNotNullOrEmptyString(spname, "spname");

            int retVal;

            using (SqlCommand cmd = CreateCommand(spname, CommandType.StoredProcedure))
            {
                try
                {
                    cmd.Connection = connection;

                    SqlParameter paramRet = CreateParameter(cmd, arg);

                    // An open connection is reused as it is; a closed one is opened and is left
                    // open afterwards.
                    if (connection.State == ConnectionState.Closed)
                    {
                        connection.Open();
                    }

                    Tracer.Information(TraceCategories.Default, "ExecuteNonQuery");
                    using(TraceScope scope = new TraceScope(DataAccessOPCodes.LowLevel.ExecuteStoredProc, ObjectId.None, ObjectRegistry.GetObjectId(connection),cmd.CommandText))
                    {
                        cmd.ExecuteNonQuery();
                        // Returns the procedure's return value, not the number of rows affected.
                        retVal = ReadParameter(paramRet, cmd.Parameters, arg);
                        scope.SetIntVal0(retVal);
                        scope.Done();
                    }
                }
                catch (SqlException ex)
                {
                    Tracer.Critical(TraceCategories.Default, ex);
                    // The SqlException is wrapped without the deadlock and transaction handling
                    // used on the database info paths.
                    throw TraceEvent.TraceException(new ReadDataIrwException(
                                                                          DataAccess_Resource.ExcptMsg_ExecStpFailed,
                                                                          ex, true));
                }
            }

            return retVal;
        }

        /// <summary>
        /// Executes an SQL Stored Procedure without returning any data.
        /// </summary>
        /// <param name="dbInfo">The dataBase info.</param>
        /// <param name="spname">The name of the stored procedure.</param>
        /// <param name="arg">  Parameter pairs. 
        ///                     Attention: pairs of strings ( eg. "param1", 1, "param2", 2 )
        /// <para>ordering:</para>
		/// <list type="bullet">
		/// <item>key 1 - Parametername 1</item>
		/// <item>value 1 - parameter value 1</item>
		/// <item>key 2 - Parametername 2</item>
		/// <item>value 2 - parameter value 2</item>
		/// <item>... key and value may be repeated ...</item>
		/// </list></param>
        /// <returns>
        /// Counts the number of affected lines, -1 if not implemented
        /// </returns>
        /// <remarks>
        ///	<para>Write stored procedure into framework SqlCommand for executing SqlCommand object</para>
        ///	<para>Service Access Method!</para>
        /// </remarks>
        /// <exception cref="IrwTransactionAbortedException">thrown when the underlying SQL transaction was aborted. The transaction is rolled back and terminated</exception>
        /// <exception cref="ReadDataIrwException">Failed to execute a stored procedure (ExcptMsg_ExecStpFailed)</exception>
        public int ExecuteStoredProcedure(IDatabaseInfo dbInfo, string spname, params object[] arg)
        {
            Guard.ArgumentNotNull(dbInfo, "dbInfo");
            Guard.ArgumentNotNull(spname, "spname");

            using (TimeoutCancelManager cancelManager = TimeoutCancelManager.StartDefault())
            {
                return ExecuteStoredProcedureInternal(dbInfo, spname, cancelManager, arg);
            }
        }

        /// <summary>
        /// Executes the stored procedure.
        /// </summary>
        /// <param name="dbInfo">The database info.</param>
        /// <param name="spname">The spname.</param>
        /// <param name="cancelManager">The cancel manager to cancel this execution</param>
        /// <param name="arg">  Parameter pairs. 
        ///                     Attention: pairs of strings ( eg. "param1", 1, "param2", 2 )
        /// <para>ordering:</para>
		/// <list type="bullet">
		/// <item>key 1 - Parametername 1</item>
		/// <item>value 1 - parameter value 1</item>
		/// <item>key 2 - Parametername 2</item>
		/// <item>value 2 - parameter value 2</item>
		/// <item>... key and value may be repeated ...</item>
		/// </list></param>
        /// <returns>Counts the number of affected lines, -1 if not implemented</returns>
        /// <exception cref="IrwTransactionAbortedException">thrown when the underlying SQL transaction was aborted. The transaction is rolled back and terminated</exception>
        /// <exception cref="ReadDataIrwException">Failed to execute a stored procedure (ExcptMsg_ExecStpFailed)</exception>
        public int ExecuteStoredProcedure(IDatabaseInfo dbInfo, string spname, ICancelManager cancelManager, params object[] arg)
        {
            Guard.ArgumentNotNull(dbInfo, "dbInfo");
            Guard.ArgumentNotNull(spname, "spname");
            Guard.ArgumentNotNull(cancelManager, "cancelManager");

            return ExecuteStoredProcedureInternal(dbInfo, spname, cancelManager, arg);
        }

		/// <summary>
        /// Executes the stored procedure.
        /// </summary>
        /// <param name="ta">The transaction corresponding to this execution</param>
        /// <param name="spname">The stored procedure name.</param>
        /// <param name="arg">Parameter pairs.<para>ordering </para>
		/// 				<list type="bullet">
		/// 				<item>key 1 - Parametername 1</item>
		/// 				<item>value 1 - parameter value 1</item>
		/// 				<item>key 2 - Parametername 2</item>
		/// 				<item>value 2 - parameter value 2</item>
		/// 				<item>... key and value may be repeated ...</item>
		/// 				</list></param>
        /// <returns>Return value of the stored procedure</returns>
        /// <exception cref="IrwTransactionAbortedException">thrown when the underlying SQL transaction was aborted. The transaction is rolled back and terminated</exception>
        /// <exception cref="ReadDataIrwException">Failed to execute a stored procedure (ExcptMsg_ExecStpFailed)</exception>
        public int ExecuteStoredProcedure(IDataTransaction ta, string spname, params object[] arg)
        {
            Guard.ArgumentNotNull(ta, "ta");
            Guard.ArgumentNotNull(spname, "spname");

            IDatabaseInfo dbInfo = ta.CreateDatabaseInfo();

            using (TimeoutCancelManager cancelManager = TimeoutCancelManager.StartDefault())
            {
                return ExecuteStoredProcedureInternal(dbInfo, spname, cancelManager, arg);
            }
        }
        #endregion

        #region ExecuteStoredProcedureDT

        /// <summary>
        /// Executes an SQL Stored Procedure without returning any data.
        /// </summary>
        /// <param name="dbInfo">The dataBase info.</param>
        /// <param name="spname">The spname.</param>
        /// <param name="arg">  Parameter pairs. 
        ///                     Attention: pairs of strings ( eg. "param1", 1, "param2", 2 )
        /// <para>ordering:</para>
        ///	<list type="bullet">
        /// <item>key 1 - Parametername 1</item>
        /// <item>value 1 - parameter value 1</item>
        /// <item>key 2 - Parametername 2</item>
        /// <item>value 2 - parameter value 2</item>
        /// <item>... key and value may be repeated ...</item>
        /// </list></param>
        /// <returns>
        /// DataTable
        /// </returns>
        /// <exception cref="IrwTransactionAbortedException">thrown when the underlying SQL transaction was aborted. The transaction is rolled back and terminated</exception>
        /// <exception cref="ReadDataIrwException">Failed to exec a Stored Procedure (ExcptMsg_ExecStpFailed)</exception>
        public DataTable ExecuteStoredProcedureDT(IDatabaseInfo dbInfo, string spname, params object[] arg)
        {
            return this.ExecuteStoredProcedureDT(
                new DataTable
                    {
                        Locale = CultureInfo.CurrentCulture
                    }, dbInfo, spname, arg);
        }

        /// <summary>
        /// Executes an SQL Stored Procedure without returning any data.
        /// </summary>
        /// <param name="dbInfo">The dataBase info.</param>
        /// <param name="spname">The spname.</param>
        /// <param name="cancelManager">The cancel manager to cancel the query.</param>
        /// <param name="arg">  Parameter pairs. 
        ///                     Attention: pairs of strings ( eg. "param1", 1, "param2", 2 )
        /// <para>ordering:</para>
        ///	<list type="bullet">
        /// <item>key 1 - Parametername 1</item>
        /// <item>value 1 - parameter value 1</item>
        /// <item>key 2 - Parametername 2</item>
        /// <item>value 2 - parameter value 2</item>
        /// <item>... key and value may be repeated ...</item>
        /// </list></param>
        /// <returns>
        /// DataTable
        /// </returns>
        /// <exception cref="IrwTransactionAbortedException">thrown when the underlying SQL transaction was aborted. The transaction is rolled back and terminated</exception>
        /// <exception cref="ReadDataIrwException">Failed to exec a Stored Procedure (ExcptMsg_ExecStpFailed)</exception>
        public DataTable ExecuteStoredProcedureDT(IDatabaseInfo dbInfo, string spname, ICancelManager cancelManager, params object[] arg)
        {
            return this.ExecuteStoredProcedureDT(
                new DataTable
                    {
                        Locale = CultureInfo.CurrentCulture
                    }, dbInfo, spname, cancelManager, arg);
        }

        /// <summary>
        /// Executes an SQL Stored Procedure without returning any data.
        /// </summary>
        /// <param name="dt">a previously created DataTable</param>
        /// <param name="dbInfo">The dataBase info.</param>
        /// <param name="spname">The spname.</param>
        /// <param name="arg">  Parameter pairs. 
        ///                     Attention: pairs of strings ( eg. "param1", 1, "param2", 2 )
        /// <para>ordering:</para>
        ///	<list type="bullet">
        /// <item>key 1 - Parametername 1</item>
        /// <item>value 1 - parameter value 1</item>
        /// <item>key 2 - Parametername 2</item>
        /// <item>value 2 - parameter value 2</item>
        /// <item>... key and value may be repeated ...</item>
        /// </list></param>
        /// <returns>
        /// DataTable
        /// </returns>
        /// <exception cref="IrwTransactionAbortedException">thrown when the underlying SQL transaction was aborted. The transaction is rolled back and terminated</exception>
        /// <exception cref="ReadDataIrwException">Failed to exec a stored procedure (ExcptMsg_ExecStpFailed)</exception>
        public DataTable ExecuteStoredProcedureDT(DataTable dt, IDatabaseInfo dbInfo, string spname, params object[] arg)
        {
            Guard.ArgumentNotNull(dt, "dt");
            Guard.ArgumentNotNull(dbInfo, "dbInfo");
            Guard.ArgumentNotNull(spname, "spname");

            using (TimeoutCancelManager cancelManager = TimeoutCancelManager.StartDefault())
            {
                return this.ExecuteStoredProcedureDTInternal(dt, dbInfo, spname, cancelManager, arg);
            }
        }

        /// <summary>
        /// Executes an SQL Stored Procedure without returning any data.
        /// </summary>
        /// <param name="dt">a previously created DataTable</param>
        /// <param name="dbInfo">The dataBase info.</param>
        /// <param name="spname">The spname.</param>
        /// <param name="cancelManager">The cancel manager for query cancellation</param>
        /// <param name="arg">  Parameter pairs. 
        ///                     Attention: pairs of strings ( eg. "param1", 1, "param2", 2 )
        /// <para>ordering:</para>
        ///	<list type="bullet">
        /// <item>key 1 - Parametername 1</item>
        /// <item>value 1 - parameter value 1</item>
        /// <item>key 2 - Parametername 2</item>
        /// <item>value 2 - parameter value 2</item>
        /// <item>... key and value may be repeated ...</item>
        /// </list></param>
        /// <returns>
        /// DataTable
        /// </returns>
        /// <exception cref="IrwTransactionAbortedException">thrown when the underlying SQL transaction was aborted. The transaction is rolled back and terminated</exception>
        /// <exception cref="ReadDataIrwException">Failed to exec a stored procedure (ExcptMsg_ExecStpFailed)</exception>
        public DataTable ExecuteStoredProcedureDT(DataTable dt, IDatabaseInfo dbInfo, string spname, ICancelManager cancelManager, params object[] arg)
        {
            Guard.ArgumentNotNull(dt, "dt");
            Guard.ArgumentNotNull(dbInfo, "dbInfo");
            Guard.ArgumentNotNull(spname, "spname");
            Guard.ArgumentNotNull(cancelManager, "cancelManager");

            return this.ExecuteStoredProcedureDTInternal(dt, dbInfo, spname, cancelManager, arg);
        }

        /// <summary>
        /// Executes an SQL Stored Procedure without returning any data.
        /// </summary>
        /// <param name="dt">a previously created DataTable</param>
        /// <param name="dbInfo">database info</param>
        /// <param name="spname">The stored procedure name</param>
        /// <param name="arg">  Parameter pairs. 
        ///                     Attention: pairs of strings ( eg. "param1", 1, "param2", 2 )
        /// <para>ordering:</para>
        ///	<list type="bullet">
        /// <item>key 1 - Parametername 1</item>
        /// <item>value 1 - parameter value 1</item>
        /// <item>key 2 - Parametername 2</item>
        /// <item>value 2 - parameter value 2</item>
        /// <item>... key and value may be repeated ...</item>
        /// </list></param>
        /// <returns>DataTable with result of procedure</returns>
        /// <exception cref="IrwTransactionAbortedException">thrown when the underlying SQL transaction was aborted. The transaction is rolled back and terminated</exception>
        /// <exception cref="ReadDataIrwException">Failed to exec a stored procedure (ExcptMsg_ExecStpFailed)</exception>
        public IAsyncResult<DataTable> ExecuteStoredProcedureDTAsync(DataTable dt, IDatabaseInfo dbInfo, string spname, params object[] arg)
        {
            Guard.ArgumentNotNull(dbInfo, "dbInfo");
            Guard.ArgumentNotNull(spname, "spname");

            // A null table is replaced by a new one so the returned result always has a table to
            // hand back.
            if (dt == null)
            {
                dt = new DataTable
                    {
                        Locale = CultureInfo.CurrentCulture
                    };
            }

            return this.ExecuteStoredProcedureDTAsync(dt, dbInfo, spname, Timeout.Infinite, false, arg);
        }

        #endregion

        #region Versiondat-Access

        /// <summary>
        /// Retrieves the version number with a certain key combination.
        /// </summary>
        /// <param name="dbInfo">The dataBase info.</param>
        /// <param name="bmid">The mandant id.</param>
        /// <param name="wbid">The job id.</param>
        /// <param name="tableid">The table id.</param>
        /// <returns>The version number.</returns>
        /// <exception cref="IrwTransactionAbortedException">thrown when the underlying SQL transaction was aborted. The transaction is rolled back and terminated</exception>
        /// <exception cref="ReadDataIrwException">Failed to exec a scalar (ExcptMsg_ExecScalarFailed)</exception>
        public int GetVersionFromVersiondat(IDatabaseInfo dbInfo, int bmid, int wbid, int tableid)
        {
            using (SqlCommand cmd = this.CreateCommand2ReadVersionNr(bmid, wbid, tableid))
            {
                using (IAsyncResult<object> futureResult = this.ExecuteScalarAsync(dbInfo, cmd,
                                                                                   TimeoutCancelManager.DefaultTimeout, false))
                {
                    // A direct cast: it throws when no row matches, because the scalar is null, or
                    // when VerNr is not an int.
                    return (int)futureResult.GetResult();
                }
            }
        }

        /// <summary>
        /// Retrieves the version number with a certain key combination.
        /// </summary>
        /// <param name="ta">The transaction corresponding to this version number read</param>
        /// <param name="bmid">The mandant id.</param>
        /// <param name="wbid">The job id.</param>
        /// <param name="tableid">The table id.</param>
        /// <returns>the version number</returns>
        public int GetVersionFromVersiondat(IDataTransaction ta, int bmid, int wbid, int tableid)
        {
            int retVal;

            using (SqlCommand cmd = this.CreateCommand2ReadVersionNr(bmid, wbid, tableid))
            {
                // Convert.ToInt32 returns 0 when no row is found, unlike the dbInfo overload,
                // which throws.
                retVal = Convert.ToInt32(
                    this.ExecuteScalar(ta, cmd),
                    CultureInfo.CurrentCulture);
            }

            return retVal;
        }

        /// <summary>
        /// Modifies the Version.dat
        /// (via p_dzs_WriteVersionDat).
        /// </summary>
        /// <param name="dbInfo">The dataBase info.</param>
        /// <param name="bmid">BMID gets supported!</param>
        /// <param name="wbid">WBID is ignored!</param>
        /// <param name="tableid">TableId = PIT_VERSIONDAT_ID</param>
        /// <param name="verNum">VersionsNr is the new VersionNummer</param>
        /// <param name="nInserted">Insertedcount</param>
        /// <param name="nDeleted">Deletedcount</param>
        /// <exception cref="IrwTransactionAbortedException">thrown when the underlying SQL transaction was aborted. The transaction is rolled back and terminated</exception>
        /// <exception cref="ReadDataIrwException">Failed to exec a stored procedure (ExcptMsg_ExecStpFailed)</exception>
        public void SetVersionInVersiondat(IDatabaseInfo dbInfo, int bmid, int wbid, int tableid, int verNum, int nInserted,
            int nDeleted)
        {
            // bOverwrite is always passed as 0 to the procedure.
            ExecuteStoredProcedure(dbInfo, "torderel.[p_p_dzs_WriteVersionDat]",
                                   "MdtId", bmid,
                                   "WJ", wbid,
                                   "tabid", tableid,
                                   "TransNo", verNum,
                                   "InsCount", nInserted,
                                   "DelCount", nDeleted,
                                   "bOverwrite", 0);
        }

        /// <summary>
        /// Sets the version number in the version dat.
        /// </summary>
        /// <param name="ta">The transaction corresponding to this new version number</param>
        /// <param name="bmid">The mandant id.</param>
        /// <param name="wbid">The job id.</param>
        /// <param name="tableid">The table id.</param>
        /// <param name="verNum">VersionsNr is the new Versionsnummer.</param>
        /// <param name="nInserted">Inserted count.</param>
        /// <param name="nDeleted">Deleted count.</param>
        public void SetVersionInVersiondat(IDataTransaction ta, int bmid, int wbid, int tableid, int verNum, int nInserted,
            int nDeleted)
        {
            ExecuteStoredProcedure(ta, "torderel.[p_p_dzs_WriteVersionDat]",
                                   "MdtId", bmid,
                                   "WJ", wbid,
                                   "tabid", tableid,
                                   "TransNo", verNum,
                                   "InsCount", nInserted,
                                   "DelCount", nDeleted,
                                   "bOverwrite", 0);
        }

        #endregion

        #region Misc

        /// <summary>
        /// Begins a transaction.
        /// </summary>
        /// <param name="dbInfo">The dataBase info.</param>
        /// <param name="bmid">The mandant id.</param>
        /// <param name="wj">The job id.</param>
        /// <param name="taTitle">The title of the transaction.</param>
        /// <returns>data access transaction</returns>
        [Obsolete]
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1062:ValidateArgumentsOfPublicMethods")]
        public IDataTransaction BeginTransaction(IDatabaseInfo dbInfo, int bmid, int wj, string taTitle)
        {
            Guard.ArgumentNotNull(dbInfo, "dbInfo");

            return DataTransaction.Begin(this, dbInfo, bmid, wj, taTitle);
        }

        /// <summary>
        /// Begins a transaction using the BMID and WJ given in the context
        /// </summary>
        /// <param name="context">The context containing all necessary information</param>
        /// <returns>A new transaction using the context to determine BMID and WJ</returns>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1062:ValidateArgumentsOfPublicMethods")]
        public IDataTransaction BeginTransaction(IContext context)
        {
            Guard.ArgumentNotNull(context, "context");

            return DataTransaction.Begin(this, context);
        }

        /// <summary>
        /// Checks the datapath.
        /// </summary>
        /// <param name="dbInfo">The dataBase info.</param>
        /// <returns>
        /// true if exists
        /// </returns>
        public bool CheckDatapath(IDatabaseInfo dbInfo)
        {
            // Any IrwException while connecting is reported as false, not rethrown.
            try
            {
                var db = GetTorderelConnection(dbInfo);
                return db != null;
            }
            catch (IrwException ex)
            {
                TraceEvent.TraceError(ex);
                return false;
            }
        }

        /// <summary>
        /// Opens or creates the datapath.
        /// </summary>
        /// <param name="dbInfo">The dataBase info.</param>
        /// <exception cref="IrwTransactionAbortedException">thrown when the underlying SQL transaction was aborted. The transaction is rolled back and terminated</exception>
        /// <exception cref="DBConnectionIrwException">DBNotFoundIrwException</exception>
        public void OpenOrCreateDatapath(IDatabaseInfo dbInfo)
        {
            GetTorderelConnection(dbInfo);
        }

        /// <summary>
        /// Gets a new sql connection.
        /// </summary>
        /// <param name="dbInfo">The dataBase info.</param>
        /// <returns>
        ///	SqlConnection
        /// </returns>
        /// <remarks>
        ///	<para>ATTENTION NEW</para>
        /// </remarks>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1062:ValidateArgumentsOfPublicMethods")]
        public SqlConnection GetSqlConnection(IDatabaseInfo dbInfo)
        {
            Guard.ArgumentNotNull(dbInfo, "dbInfo");

            // The caller owns the connection, which is returned unopened.
            return new SqlConnection(this.GetConnectionString(dbInfo));
        }

        /// <summary>
        /// Gets the internal data access info.
        /// </summary>
        /// <param name="dbInfo">The dataBase info.</param>
        /// <param name="odbc">if set to <c>true</c> [odbc].</param>
        /// <returns>
        /// Internal data access info
        /// </returns>
        /// <remarks>
        ///	<para>ATTENTION: NEW------------------</para>
        /// </remarks>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1062:ValidateArgumentsOfPublicMethods")]
        public InternalDataAccessInfo GetInternalDataAccessInfo(IDatabaseInfo dbInfo, bool odbc)
        {
            Guard.ArgumentNotNull(dbInfo, "dbInfo");

            string conStr = this.GetConnectionString(dbInfo);
            if (odbc)
            {
                conStr = ConvertConStrToOdbcConStr(conStr);
            }

            // NP hat angeblich seine Berechtigung vergeben auf [NP],
            // ein SQLServer kennt das aber gar nicht.
            // Daher muss das [np] lauten ...
            conStr = conStr.Replace("SERVER=NP", "SERVER=np");
            conStr = conStr.Replace("Data Source=NP", "Data Source=np");

            InternalDataAccessInfo ida = new InternalDataAccessInfo
            {
                // speichert die connection string
                Data = conStr
            };
            return ida;
        }

        private static string ConvertConStrToOdbcConStr(string conStr)
        {
            SqlConnectionStringBuilder css = new SqlConnectionStringBuilder(conStr);

            // The password is copied in plain text into the ODBC string, so the result must be
            // kept out of logs.
            return string.Format(
                CultureInfo.InvariantCulture,
                "DRIVER={{SQL Server}};SERVER={0};DATABASE={1};UID={2};PWD={3}",
                css.DataSource,
                css.InitialCatalog,
                css.UserID,
                css.Password);
        }

        /// <summary>
        /// Gets the name of the physical database tables.
        /// </summary>
        /// <param name="selectCommand">The select command.</param>
        /// <returns>tablenames of latter database</returns>
        /// <remarks>
        ///	<para>Clears all (FROM xyz), (FROM abc.def) to physical databasename</para>
        /// </remarks>
        /// <exception cref="ArgumentNullException">selectCommand is NULL or Empty</exception>
        public static string[] GetPhysicalTableNames(string selectCommand)
        {
            Guard.ArgumentNotNullOrEmptyString(selectCommand, "selectCommand");

            string[] commands = SplitCommands(selectCommand);

            string[] tableNames = new string[commands.Length];
            for (int i = 0; i < commands.Length; i++)
            {
                // The greedy ".*" picks the last FROM in each statement, e.g. "SELECT a FROM x
                // WHERE b IN (SELECT c FROM y)" gives "y"; a statement with no FROM gives an empty
                // string.
                Regex regex = new Regex(
                    @".*\sFROM\s+(?<Name>\S+)",
                    RegexOptions.IgnoreCase|RegexOptions.IgnorePatternWhitespace|RegexOptions.Compiled);
                Match match = regex.Match(commands[i]);
                tableNames[i] = match.Groups["Name"].Value;
            }

            return tableNames;
        }

        /// <summary>
        /// Splits the commands.
        /// </summary>
        /// <param name="command">The command.</param>
        /// <returns>command list</returns>
        /// <remarks>
        ///	<para>Splits a commandstring</para>
        /// </remarks>
        public static string[] SplitCommands(string command)
        {
            Guard.ArgumentNotNullOrEmptyString(command, "command");
            
            // Never true, because the guard above already rejects null and empty input.
            if (string.IsNullOrEmpty(command))
            {
                return new string[] {};
            }
            // Splits on every ';', including ones inside string literals; a trailing ';' adds an
            // empty last entry.
            return command.Split(new[] {';'});
        }

        #endregion
        #region local helper methods

        /// <summary>
        /// Prepares the adapter.
        /// </summary>
        /// <param name="adapter">The adapter.</param>
        /// <param name="selectCommand">The select command.</param>
        /// <param name="insertCommand">The insert command.</param>
        /// <param name="updateCommand">The update command.</param>
        /// <param name="deleteCommand">The delete command.</param>
        /// <remarks>
        ///	<para>add Commands to Adapter</para>
        /// </remarks>
        private static void PrepareAdapter(SqlDataAdapter adapter, SqlCommand selectCommand,
                                           SqlCommand insertCommand, SqlCommand updateCommand, 
                                           SqlCommand deleteCommand)
        {
            Guard.ArgumentNotNull(adapter, "adapter");

            // All four commands are reset on each call, so only the command just passed is active
            // on a shared adapter.
            adapter.SelectCommand = selectCommand;
            adapter.InsertCommand = insertCommand;
            adapter.UpdateCommand = updateCommand;
            adapter.DeleteCommand = deleteCommand;
        }

        /// <summary>
        /// Prepares the command.
        /// </summary>
        /// <param name="command">The command.</param>
        /// <param name="conn">The conn.</param>
        /// <param name="trans">The trans.</param>
        private static void PrepareCommand(SqlCommand command, SqlConnection conn,
                                           SqlTransaction trans)
        {
            Guard.ArgumentNotNull(command, "command");

            // The transaction must belong to the same connection, or execution fails.
            command.Transaction = trans;
            command.Connection = conn;
        }

        /// <summary>
        /// verify the passed DatabaseInfo and return the handle of the associated database
        /// </summary>
        /// <param name="dbInfo">The database info to verify.</param>
        /// <returns>
        /// Handle -1 if unknown database
        /// </returns>
        protected override int VerifyAndGetDatabaseID(IDatabaseInfo dbInfo)
        {
            int iHandle;
            // Returns 0, not -1, when no database info or data path is given.
            if (dbInfo == null || string.IsNullOrEmpty(dbInfo.Datapath))
            {
                return 0;
            }

            // The data path is made absolute so the same database is always looked up under one
            // name.
            string physName = Path.GetFullPath(dbInfo.Datapath);

            IAsyncResult<int> result = this.ExecuteStoredProcedureAsync(dbInfo,
                                                                        "TORDEREL.p_p_DZS_GetDatabaseNr", TimeoutCancelManager.DefaultTimeout,
                                                                        false, "PhysName", physName);
            try
            {
                iHandle = result.GetResult();
            }
            finally
            {
                if (result != null)
                {
                    result.Dispose();
                }
            }

            return iHandle;
        }

        #endregion

        #region IDataAccess Members

        /// <summary>
        /// Create a DataParameter from the parameters passed in.
        /// </summary>
        /// <param name="parameterName">The parameter name to use.</param>
        /// <param name="value">The value associated with the parameter name</param>
        /// <returns><code>SqlParameter</code> with the given parameter name and value</returns>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1062:ValidateArgumentsOfPublicMethods")]
        public SqlParameter CreateParameter(string parameterName, object value)
        {
            return AsyncSqlDataAccessService.CreateParameter(parameterName, value, ParameterDirection.Input);
        }

        /// <summary>
        /// Creates a parameter with the parameter name, direction and value of the passed in StpParam
        /// </summary>
        /// <param name="param">Parameter to get parameter name, direction and value from</param>
        /// <returns><code>SqlParameter</code> with the properties given by <c>param</c></returns>
        public SqlParameter CreateParameter(StpParam param)
        {
            return AsyncSqlDataAccessService.CreateParameter(param);
        }

        /// <summary>
        /// Create a DataParameter from the parameters passed in.
        /// </summary>
        /// <param name="parameterName">The parameter name to use.</param>
        /// <param name="value">The value associated with the parameter name</param>
        /// <param name="direction">The parameter direction.</param>
        /// <returns>
        /// <code>SqlParameter</code> with the given parameter name and value
        /// </returns>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1062:ValidateArgumentsOfPublicMethods")]
        public SqlParameter CreateParameter(string parameterName, object value,
                                                     ParameterDirection direction)
        {
            return AsyncSqlDataAccessService.CreateParameter(parameterName, value, direction);
        }

        /// <summary>
        /// Create a DataParameter from the parameters passed in.
        /// </summary>
        /// <param name="parameterName">The parameter name to use.</param>
        /// <param name="value">The value associated with the parameter name</param>
        /// <param name="size">Defines the size (number of bytes) of the parameter</param>
        /// <returns><see cref="SqlParameter"/> </returns>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1062:ValidateArgumentsOfPublicMethods")]
        public SqlParameter CreateParameter(string parameterName, object value, int size)
        {
            Guard.ArgumentNotNull(value, "value");

            // The type is taken from the value, which is why the value must not be null.
            return AsyncSqlDataAccessService.CreateParameter(parameterName, null, value, value.GetType(), size, ParameterDirection.Input);
        }

        /// <summary>
        /// Creates a the parameter without value, only the structure that is filled later.
        /// </summary>
        /// <param name="parameterName">The parameter name.</param>
        /// <param name="columnName">The column name, where the parameter content comes from</param>
        /// <param name="type">The type.</param>
        /// <returns>
        /// Parameter SQL (unfilled).
        /// Direction Input
        /// <paramref name="columnName"/> null if unspecified.
        /// </returns>
        public SqlParameter CreateParameter(string parameterName, string columnName, Type type)
        {
            return AsyncSqlDataAccessService.CreateParameter(parameterName, columnName, null, type, 0, ParameterDirection.Input);
        }
        /// <summary>
        /// Creates a the parameter.
        /// </summary>
        /// <param name="parameterName">The parameter name.</param>
        /// <param name="columnName">The column name, where the parameter content comes from</param>
        /// <param name="type">The parameter type.</param>
        /// <param name="size">Defines the size (number of bytes) of the parameter .</param>
        /// <returns>
        /// Parameter SQL (unfilled).
        /// Direction Input
        /// <paramref name="columnName"/> null if unspecified.
        /// </returns>
        public SqlParameter CreateParameter(string parameterName, string columnName, Type type, int size)
        {
            return AsyncSqlDataAccessService.CreateParameter(parameterName, columnName, null, type, size,
                                         ParameterDirection.Input);
        }

        /// <summary>
        /// Creates a the parameter without value, only the structure that is filled later.
        /// </summary>
        /// <param name="parameterName">The parameter name.</param>
        /// <param name="type">Parameter type.</param>
        /// <param name="size">Defines the size (number of bytes) of the parameter.</param>
        /// <param name="columnName">The column name, where the parameter content comes from</param>
        /// <returns>
        /// Parameter SQL (unfilled).
        /// Direction Input
        /// <paramref name="columnName"/> null if unspecified.
        /// </returns>
        public SqlParameter CreateParameter(string parameterName, Type type, int size, string columnName)
        {
            return AsyncSqlDataAccessService.CreateParameter(parameterName, columnName, null, type, size,
                                         ParameterDirection.Input);
        }
        /// <summary>
        /// Create a DataParameter from the parameters passed in.
        /// </summary>
        /// <param name="parameterName">   The parameter name to use.</param>
        /// <param name="columnName">The column name to map the parameter</param>
        /// <param name="value">Contains the value associated with the parameter name</param>
        /// <param name="type">The parameter type</param>
        /// <param name="size">Defines the size (number of bytes) of the parameter</param>
        /// <param name="direction">Parameter direction</param>
        /// <returns>
        /// DataParameter
        /// </returns>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1062:ValidateArgumentsOfPublicMethods")]
        public SqlParameter CreateParameter(string parameterName, string columnName, object value, Type type, int size,
                                            ParameterDirection direction)
        {
            return AsyncSqlDataAccessService.CreateParameter(parameterName, columnName, value, type, size, direction);
        }

        /// <summary>
        /// Create a DataParameter from the parameters passed in.
        /// </summary>
        /// <param name="parameterName">   The parameter name to use.</param>
        /// <param name="columnName">The column name to map the parameter</param>
        /// <param name="value">Contains the value associated with the parameter name</param>
        /// <param name="sqlDbType">The parameter type</param>
        /// <param name="size">Defines the size (number of bytes) of the parameter</param>
        /// <param name="direction">Parameter direction</param>
        /// <returns>
        /// DataParameter
        /// </returns>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1062:ValidateArgumentsOfPublicMethods")]
        public SqlParameter CreateParameter(string parameterName, string columnName, object value, System.Data.SqlDbType sqlDbType, int size,
                                            ParameterDirection direction)
        {
            return AsyncSqlDataAccessService.CreateParameter(parameterName, columnName, value, sqlDbType, size, direction);
        }

		/// <summary>
		/// Create a DataParameter from the metadata field passed in.
		/// </summary>
		/// <param name="parameterName">The parameter name to use.</param>
		/// <param name="field">The metadata provided for the parameter name</param>
		/// <returns>
		/// DataParameter
		/// </returns>
		public SqlParameter CreateParameter(string parameterName, IFieldData field)
		{
			return this.CreateParameter(parameterName, field, ParameterDirection.Input, DataRowVersion.Default);
		}
	
		/// <summary>
		/// Create a DataParameter from the metadata field passed in.
		/// </summary>
		/// <param name="parameterName">The parameter name to use.</param>
		/// <param name="field">The metadata provided for the parameter name</param>
		/// <param name="direction">Parameter direction</param>
		/// <returns>
		/// DataParameter
		/// </returns>
		public SqlParameter CreateParameter(string parameterName, IFieldData field, ParameterDirection direction)
		{
			return this.CreateParameter(parameterName, field, direction, DataRowVersion.Default);
		}
	
		/// <summary>
		/// Create a DataParameter from the metadata field passed in.
		/// </summary>
		/// <param name="parameterName">The parameter name to use.</param>
		/// <param name="field">The metadata provided for the parameter name</param>
		/// <param name="direction">Parameter direction</param>
		/// <param name="rowVer">Row version</param>
		/// <returns>
		/// DataParameter
		/// </returns>
		[System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1062:ValidateArgumentsOfPublicMethods")]
		public SqlParameter CreateParameter(string parameterName, IFieldData field, ParameterDirection direction, DataRowVersion rowVer)
		{
			Guard.ArgumentNotNullOrEmptyString(parameterName, "parameterName");
			Guard.ArgumentNotNull(field, "field");

			// The parameter is bound to the column field.Name, so the adapter fills it from each
			// row during Update.
			SqlParameter retVal = new SqlParameter
			                      	{
			                      		ParameterName = parameterName,
			                      		SqlDbType = field.SQLDbType,
			                      		Size = field.FieldLength,
			                      		Direction = direction,
			                      		SourceColumn = field.Name,
			                      		SourceVersion = rowVer
			                      	};

			return retVal;
		}

        /// <summary>
        /// Adds parameters to the command based on the parameter names and parameter values.
        /// </summary>
        /// <param name="cmd">The Command where the generated parameters should be added</param>
        /// <param name="arg">The parameter pairs used to build the list of parameters.
        ///                     Attention: pairs of string and following value ( e.g. "param1", 1, "param2", 2 )</param>
        /// <returns>Returns the ReturnValue parameter (may be null if that is not supported)</returns>
        public SqlParameter CreateParameter(SqlCommand cmd, params object[] arg)
        {
            return AsyncSqlDataAccessService.CreateParameter(cmd, arg);
        }

        #endregion

        /// <summary>
        /// The return value is written into the first Parameter
        /// </summary>
        /// <param name="paramRet">The return value parameter (may be null).</param>
        /// <param name="sqlParams">The sql params.</param>
        /// <param name="inParams">The in params.</param>
        /// <returns>
        /// Returns the value of the return parameter
        /// </returns>
        private static int ReadParameter(SqlParameter paramRet, SqlParameterCollection sqlParams, params object[] inParams)
        {
            // The return value defaults to 0 when there is no return-value parameter.
            int iReturn = 0;

			if (paramRet != null)
			{
				// The return value goes through Convert.ToInt32, which maps a DBNull value to 0.
				iReturn = Convert.ToInt32(paramRet.Value, CultureInfo.CurrentCulture);
			}
            
            if (sqlParams != null)
            {
                IEnumerable<SqlParameter> allParams = from SqlParameter sqlParam in sqlParams select sqlParam;
                // Outputs are matched to the caller's StpParam objects by name, ignoring case;
                // plain name/value pairs in arg receive nothing back.
                foreach (SqlParameter sqlParam in
                    from sqlParam in allParams
                    where inParams != null && (sqlParam.Direction == ParameterDirection.InputOutput ||
                    sqlParam.Direction == ParameterDirection.Output) select sqlParam)
                {
                    for (int i = 0; i < inParams.Length; i++)
                    {
                        StpParam stpParam = inParams[i] as StpParam;
                        if (stpParam != null)
                        {
                            if (string.Equals(stpParam.ParameterName, sqlParam.ParameterName, StringComparison.InvariantCultureIgnoreCase))
                            {
                                stpParam.Value = sqlParam.Value;
                            }
                        }
                        else
                        {
                            // An argument may also be a collection of StpParam; every entry with a
                            // matching name gets the output value.
                            IEnumerable<StpParam> stpParams = inParams[i] as IEnumerable<StpParam>;
                            if (stpParams != null)
                            {
                                foreach (StpParam stp in from StpParam sp in stpParams where string.Equals(sp.ParameterName, sqlParam.ParameterName, StringComparison.InvariantCultureIgnoreCase) select sp)
                                {
                                    stp.Value = sqlParam.Value;
                                }
                            }
                        }
                    }
                }
            }

            return iReturn;
        }

        /// <summary>
        /// Creates the parameter string (e.g. "@PARAM1 VARCHAR(1),...")
        /// </summary>
        /// <param name="command">The command object from which the parameters values get read</param>
        /// <returns>
        ///	Returns the parameter string (e.g "@param1 varchar(1),...")
        /// </returns>
        private static string CreateParamString(SqlCommand command)
        {
            StringBuilder paramStr = new StringBuilder();
            // The flag turns true after the first item, so a comma goes before every parameter but
            // the first: "@a int,@b varchar(10)".
            bool bFirst = false;

            foreach (SqlParameter parameter in command.Parameters)
            {
                if (bFirst)
                {
                    paramStr.Append(",");
                }

                string strSize;
                // Only text and binary types carry a size, e.g. VarChar with Size 10 becomes
                // "varchar(10)" and Int becomes "int".
                if (IsDbTextType(parameter.SqlDbType))
                {
                    strSize = string.Format(CultureInfo.InvariantCulture, "{0}({1})", parameter.SqlDbType, parameter.Size);
                }
                else
                {
                    strSize = string.Format(CultureInfo.InvariantCulture, "{0}", parameter.SqlDbType);
                }

                paramStr.AppendFormat(CultureInfo.InvariantCulture, "{0} {1}", parameter.ParameterName, strSize.ToLower());
                bFirst = true;
            }

            return paramStr.ToString();
        }

        /// <summary>
        /// Creates the parameter value string (e.g. "@PARAM1=VALUE1,@PARAM2=VALUE2...")
        /// </summary>
        /// <param name="command">The command object from which the parameters get read.</param>
        /// <returns>
        ///	Returns the parameter value string (e.g. "@PARAM1=VALUE1,@PARAM2=VALUE2...")
        /// </returns>
        private static string CreateParamValueString(SqlCommand command)
        {
            StringBuilder paramStr = new StringBuilder();
            bool bFirst = false;

            foreach (SqlParameter parameter in command.Parameters)
            {
                if (bFirst)
                {
                    paramStr.Append(",");
                }

                string strValue;
                if (IsDbTextType(parameter.SqlDbType))
                {
                    // Text values are wrapped in single quotes for readability only; quotes inside
                    // the value are not escaped, so the string is meant for logging and not for
                    // execution.
                    strValue = string.Format(CultureInfo.InvariantCulture, "'{0}'", parameter.Value);
                }
                else
                {
                    strValue = string.Format(CultureInfo.InvariantCulture, "{0}", parameter.Value);
                }

                paramStr.AppendFormat(
                    CultureInfo.InvariantCulture,
                    "{0}={1}",
                    parameter.ParameterName,
                    strValue);
                bFirst = true;
            }

            return paramStr.ToString();
        }

        /// <summary>
        /// Determines whether [is db text type] [the specified param type].
        /// </summary>
        /// <param name="paramType">Type of the param.</param>
        /// <returns>
        /// <c>true</c> if [is db text type] [the specified param type]; otherwise, <c>false</c>.
        /// </returns>
        private static bool IsDbTextType(SqlDbType paramType)
        {
            return paramType == SqlDbType.VarChar ||
                paramType == SqlDbType.NVarChar ||
                paramType == SqlDbType.Char ||
                paramType == SqlDbType.NChar ||
                paramType == SqlDbType.Text ||
                paramType == SqlDbType.NText ||
                paramType == SqlDbType.Binary;
        }

        /// <summary>
        /// Logs the query.
        /// </summary>
        /// <param name="dbInfo">The dataBase info.</param>
        /// <param name="command">The command.</param>
        /// <param name="duration">The duration.</param>
        /// <param name="rowcount">The rowcount.</param>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
        private void LogQuery(IDatabaseInfo dbInfo, SqlCommand command, long duration, int rowcount)
        {
            using(TraceScope scope = new TraceScope(DataAccessOPCodes.Internal.LogQuery, null))
            {
                try
                {
                    if (command == null)
                    {
                        return;
                    }

                    // when we are in a transaction we must execute the insert outside the transaction
                    if (dbInfo.TransactionInfo != null)
                    {
                        dbInfo = dbInfo.CloneWithoutTransaction();
                    }

                    // A one-way call with a 10 s timeout; the empty using block disposes the
                    // handle at once without waiting for the insert to finish.
                    using (IAsyncResult<int> futureResult = this.ExecuteStoredProcedureAsync(
                                                                  dbInfo,
                                                                  "[TORDEREL].[p_p_DZS_CreateLogInfoQueries]",
                                                                  DEFAULT_COMMAND_LOG_DURATION, true,
                                                                  new object[]
                                                                      {
                                                                          "duration", duration, "rowcount", rowcount, "querytext",
                                                                          command.CommandText, "queryparm",
                                                                          CreateParamString(command), "queryparmvalues",
                                                                          CreateParamValueString(command)
                                                                      }))
                    {
                    }
                    scope.Done();
                }
                catch (Exception e)
                {
                    scope.Error(e);
                }
            }
        }

        /// <summary>
        /// Logs the query.
        /// </summary>
        /// <param name="dbInfo">The database into which to log</param>
        /// <param name="cmd">The command to log</param>
        /// <param name="async">The async instance to log, which contains the timing information.</param>
        private void LogQuery(IDatabaseInfo dbInfo, SqlCommand cmd, ITraceable @async)
        {
            // Without this check, logging the log procedure would call LogQuery again and never
            // stop.
            if (SuppressLogging(cmd))
            {
                return;
            }

            // GetLifetime is divided by 1000 to get milliseconds; only queries over 10000 ms, i.e.
            // 10 s, are logged, with a row count of -1.
            long dur = @async.GetLifetime() / 1000; // time in ms
            if (dur > DEFAULT_COMMAND_LOG_DURATION)
            {
                this.LogQuery(dbInfo, cmd, dur, -1);
            }
        }

        /// <summary>
        /// Determine if SQL commands should not be logged.
        /// </summary>
        /// <param name="cmd">The command.</param>
        /// <returns>
        /// <c>true</c> if a command should not be logged; otherwise, <c>false</c>.
        /// </returns>
        private static bool SuppressLogging(SqlCommand cmd)
        {
            // avoid loops when logging
            string commandText = cmd.CommandText;

            // Matches both p_p_DZS_CreateLogInfo and p_p_DZS_CreateLogInfoQueries, since the first
            // name is a prefix of the second.
            if (commandText.IndexOf("p_p_DZS_CreateLogInfo", System.StringComparison.Ordinal) > -1)
            {
                return true;
            }

            if (commandText.IndexOf("sp_create_plan_guide", System.StringComparison.Ordinal) > -1)
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// Determines if an <code>SqlException</code> should be logged.
        /// </summary>
        /// <param name="ex">The exception.</param>
        /// <param name="command">The command.</param>
        /// <returns>
        /// <c>true</c> if the exception should be logged; otherwise, <c>false</c>.
        /// </returns>
        private static bool ExceptionToLog(SqlException ex, SqlCommand command)
        {
            if (SuppressLogging(command))
            {
                return false;
            }

            // Only log certain exceptions
            return ex.IsTimeoutException() || ex.IsDeadlockException();
        }

        /// <summary>
        /// Logs the SQL exception.
        /// </summary>
        /// <param name="ex">The exception to log.</param>
        /// <param name="dbInfo">The database into which to log.</param>
        /// <param name="command">The command to log.</param>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
        private void LogSqlException(SqlException ex, IDatabaseInfo dbInfo, SqlCommand command)
        {
            using (TraceScope scope = new TraceScope(DataAccessOPCodes.Internal.LogException, null))
            {
                try
                {
                    // when we are in a transaction we must execute the insert outside the transaction
                    if (dbInfo.TransactionInfo != null)
                    {
                        dbInfo = dbInfo.CloneWithoutTransaction();
                    }

                    // Log the failed query
                    LogQuery(dbInfo, command, -1, -1);

                    using (IAsyncResult<int> futureResult = this.ExecuteStoredProcedureAsync(
                                                                  dbInfo,
                                                                  "[TORDEREL].[p_p_DZS_CreateLogInfo]",
                                                                  DEFAULT_ERROR_LOG_TIMEOUT,
                                                                  true,
                                                                  new object[]
                                                                      {
                                                                          "AdditionalInfo", command.CommandText
                                                                      }))
                    {
                    }

                    scope.Done();
                }
                catch (Exception e)
                {
                    scope.Error(e);
                }
            }
        }

        /// <summary>
		/// Executes the reader async.
        /// </summary>
		/// <param name="dbInfo">The database info.</param>
		/// <param name="cmd">The CMD.</param>
		/// <param name="behavior">The behavior.</param>
		/// <param name="timeout">The timeout.</param>
		/// <returns><code>IAsyncResult&lt;IDataReader&gt;</code></returns>
		/// <exception cref="IrwTransactionAbortedException">thrown when the underlying SQL transaction was aborted. The transaction is rolled back and terminated</exception>
		/// <exception cref="ReadDataIrwException">Failed to exec a sql statement for reading Data (ExcptMsg_ExecDataReaderFailed)</exception>
		[System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Usage", "CA1801:ReviewUnusedParameters", MessageId = "arg")]
        private IAsyncResult<IDataReader> ExecuteReaderAsync(IDatabaseInfo dbInfo, SqlCommand cmd, CommandBehavior behavior, int timeout)
        {
            // Callers must pass a command with no connection; this method binds it to a fresh
            // connection and transaction.
            TraceEvent.Assert(cmd.Connection == null, "ExecuteReader called with connection in command");

            DataAccessAsyncResult<IDataReader> result = new DataAccessAsyncResult<IDataReader>(
                EndExecuteReaderAsync, "ExecuteReader");

            // A transaction is attached only when it is active; otherwise the command runs on its
            // own connection without one.
            IDataTransaction ta = dbInfo.IsInActiveTransaction ? dbInfo.TransactionInfo : null;

			DataConnection conn = new DataConnection(this, dbInfo);
            PrepareCommand(cmd, conn.Connection, ta == null ? null : ta.GetTransaction());

            // The server-side command timeout is disabled because the async result enforces the
            // caller's timeout and cancels the command itself; a nonzero value here would race
            // that logic and surface as a SqlException instead of a timeout or cancellation.
            cmd.CommandTimeout = 0; // zero means infinite, we will timeout our own (via IA)

            // immer eine neue Connection besorgen
            conn.Open();

            // asynchroner Teil
            DataAccessAsyncState state = new DataAccessAsyncState
                {
                    Command = cmd, Connection = conn,DbInfo = dbInfo,
                    Scope = new TraceScope(DataAccessOPCodes.LowLevel.ExecuteReader,
                                                        ta.GetObjectId(), conn.GetObjectId(), 
                                                        cmd.CommandText, ta == null ? 0 : ta.TransactionNumber)
                };
            // The reader call is started before the async result is handed back; timeout and
            // one-way are applied by the result, and reader calls are never one-way.
            result.Begin(cmd.BeginExecuteReader(behavior), state, timeout, false);

            return result;
        }

        /// <summary>
        /// Ends the async execution of a <see cref="SqlCommand" />
        /// </summary>
        /// <param name="cookie">The framework cookie</param>
        /// <returns>data result of command</returns>
        private IDataReader EndExecuteReaderAsync(DataAccessAsyncResult<IDataReader> cookie)
        {
            IDatabaseInfo dbInfo = null;
            SqlCommand command = null;

            try
            {
                IDataReader retVal = null;

                DataAccessAsyncState state = cookie.AsyncState;
                dbInfo = state.DbInfo;
                command = state.Command;
                DataConnection conn = state.Connection;
                // Clearing the connection from the state hands ownership to the returned
                // DataReader, so nothing that disposes the state may close the connection while
                // the reader is still in use.
                state.Connection = null; // take ownership (IDataReader now is responsible for connection - only responsible person gets it)

                using (TraceScope scope = state.Scope)
                {
	                // On cancel or timeout the command is cancelled and the connection
	                // force-closed, and retVal stays null, so callers see a null reader rather
	                // than an exception from this branch.
	                if (cookie.IsCancelled || cookie.IsTimedOut)
	                {
		                command.Cancel();
		                conn.Close(true);
	                }
	                else
	                {
		                try
		                {
			                IDataReader sqlReader = command.EndExecuteReader(cookie.InnerAsyncResult);
			                // The DataReader wraps the connection and command so that disposing
			                // the reader releases both; the caller owns the reader from here on.
			                retVal = new DataReader(conn, command, sqlReader);
		                }
		                catch (Exception ex)
		                {
			                scope.Error(ex);
			                command.Cancel();
			                conn.Close(true);
			                throw;
		                }
					}

					scope.Done();
					return retVal;
				}
            }
            catch (SqlException ex)
            {
                Tracer.Critical(TraceCategories.Default, ex);
                TraceEvent.TraceError(ex);

                int transNr = dbInfo.GetCurrentTransactionNumber();
                if (ExceptionToLog(ex, command))
                {
                    this.LogSqlException(ex, dbInfo, command);
                }

                TransactionExtension.KillOnDeadlock(dbInfo.TransactionInfo, ex);

                Exception exTrace = ex.AsDeadlockException(transNr);
                if (exTrace == null)
                {
                    exTrace = ex.AsTimeoutException();
                    if (exTrace == null)
                    {
                        exTrace = new ReadDataIrwException(
                            DataAccess_Resource.ExcptMsg_ExecDataReaderFailed,
                            ex);
                    }
                }

                throw TraceEvent.TraceException(exTrace);
            }
            finally
            {
                // This runs even when the call failed or was cancelled, so slow queries are still
                // logged; dbInfo and command may still be null if the state was never read.
                this.LogQuery(dbInfo, command, cookie);
            }
        }

        /// <summary>
        /// Executes the reader internal.
        /// </summary>
        /// <param name="dbInfo">The database info.</param>
        /// <param name="cmd">The CMD.</param>
        /// <param name="cancelManager">The cancel manager.</param>
        /// <returns>post-processed reader returned</returns>
        /// <exception cref="IrwTransactionAbortedException">thrown when the underlying SQL transaction was aborted. The transaction is rolled back and terminated</exception>
        /// <exception cref="ReadDataIrwException">Failed to exec a sql statement for reading Data (ExcptMsg_ExecDataReaderFailed)</exception>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Usage", "CA1801:ReviewUnusedParameters", MessageId = "arg")]
        private IDataReader ExecuteReaderInternal(IDatabaseInfo dbInfo, SqlCommand cmd, ICancelManager cancelManager)
        {
            IDataReader retVal = null;

            using (IAsyncResult<IDataReader> result = this.ExecuteReaderAsync(dbInfo, cmd, CommandBehavior.Default, Timeout.Infinite))
            {
                try
                {
                    using (result.CancellationScope(cancelManager))
                    {
                        retVal = result.GetResult();
                    }
                }
                catch (AsyncCancelledException ex)
                {
                    AsyncExceptionHelper.ThrowAsyncException(cancelManager, ex);
                }
            }

            return retVal;
        }

        /// <summary>
        /// Executes the reader internal.
        /// </summary>
        /// <param name="dbInfo">The database info.</param>
        /// <param name="cmd">The CMD.</param>
        /// <param name="behavior">The behavior.</param>
        /// <param name="cancelManager">The cancel manager.</param>
        /// <returns>post-processed reader returned</returns>
        /// <exception cref="IrwTransactionAbortedException">thrown when the underlying SQL transaction was aborted. The transaction is rolled back and terminated</exception>
        /// <exception cref="ReadDataIrwException">Failed to exec a sql statement for reading Data (ExcptMsg_ExecDataReaderFailed)</exception>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Usage", "CA1801:ReviewUnusedParameters", MessageId = "arg")]
        private IDataReader ExecuteReaderInternal(IDatabaseInfo dbInfo, SqlCommand cmd, CommandBehavior behavior, ICancelManager cancelManager)
        {
            IDataReader retVal = null;

            using (IAsyncResult<IDataReader> result = this.ExecuteReaderAsync(dbInfo, cmd, behavior, Timeout.Infinite))
            {
                try
                {
                    using (result.CancellationScope(cancelManager))
                    {
                        retVal = result.GetResult();
                    }
                }
                catch (AsyncCancelledException ex)
                {
                    AsyncExceptionHelper.ThrowAsyncException(cancelManager, ex);
                }
            }

            return retVal;
        }

        /// <summary>
        /// ExecScalar(WithAndWithoutTA) AsyncPart
        /// </summary>
        /// <param name="dbInfo">The dataBase info.</param>
        /// <param name="cmd">The command.</param>
        /// <param name="timeout">The maximum synchronous wait time.</param>
        /// <param name="oneWay">If set to <c>true</c> all resources associated with this async operation will be disposed when the work ends.</param>
        /// <returns>AsyncResult object forwarding both interfaces Athenaeum.ICancelable and
        ///     System.IAsyncResult</returns>
        /// <exception cref="S4FNotSupportedException">thrown by command.BeginExecuteScalar(cb, state) if command is not implemented in Lib_Amalthea SqlAdapter</exception>
        /// <exception cref="IrwTransactionAbortedException">thrown when the underlying SQL transaction was aborted. The transaction is rolled back and terminated</exception>
        /// <exception cref="ReadDataIrwException">thrown by command.BeginExecuteScalar(cb, state) when command execution exception NOT caused by inner transaction</exception>
        private IAsyncResult<object> ExecuteScalarAsync(IDatabaseInfo dbInfo, SqlCommand cmd, int timeout, bool oneWay)
        {
            TraceEvent.Assert(cmd.Connection == null, "ExecuteScalar called with connection in command");
            DataAccessAsyncResult<object> result = new DataAccessAsyncResult<object>(
                EndExecuteScalarAsync, "ExecuteScalar");

            IDataTransaction ta = dbInfo.IsInActiveTransaction ? dbInfo.TransactionInfo : null;
            // Zero disables the ADO.NET timeout so only the async result's own timeout applies.
            cmd.CommandTimeout = 0; // zero means infinite, we will timeout our own (via IA)

            // The synchronous ExecuteScalar is run on a delegate via BeginInvoke, since SqlCommand
            // offers no Begin/End pair for scalars on this framework.
            ExecuteScalarDelegate worker = cmd.ExecuteScalar;

            DataConnection conn = new DataConnection(this, dbInfo);
            PrepareCommand(cmd, conn.Connection, ta == null ? null : ta.GetTransaction());
            conn.Open();

            ExecuteScalarAsyncState state = new ExecuteScalarAsyncState
                                                          {
                                                              Command = cmd,
                                                              Connection = conn,
                                                              Scope = new TraceScope(DataAccessOPCodes.LowLevel.ExecuteScalar, ta.GetObjectId(), conn.GetObjectId(), cmd.CommandText, ta == null ? 0 : ta.TransactionNumber),
                                                              Worker = worker,
                                                              DbInfo = dbInfo
                                                          };
            result.Begin(worker.BeginInvoke(null, null), state, timeout, oneWay);

            return result;
        }

        /// <summary>
        /// Ends the execute scalar async.
        /// </summary>
        /// <param name="cookie">The cookie.</param>
        /// <returns>Returns the execution result of the command execution.</returns>
        private object EndExecuteScalarAsync(DataAccessAsyncResult<object> cookie)
        {
            IDatabaseInfo dbInfo = null;
            SqlCommand command = null;

            try
            {
                ExecuteScalarAsyncState state = cookie.AsyncState as ExecuteScalarAsyncState;
                if (state == null)
                {
                    throw TraceEvent.TraceException(new InvalidCastException("state is not ExecuteScalarAsyncState"));
                }

                DataConnection conn = state.Connection;
                dbInfo = state.DbInfo;
                command = state.Command;
                ExecuteScalarDelegate worker = state.Worker;

                object retVal;

                using (TraceScope scope = state.Scope)
                {
                    // Check for timeout (done by the scope) and cancellation
                    if (cookie.IsCancelled || cookie.IsTimedOut)
                    {
                        command.Cancel();
	                    conn.Close(true);
                    }

                    try
                    {
	                    retVal = worker.EndInvoke(cookie.InnerAsyncResult);
                    }
                    catch (Exception ex)
                    {
	                    scope.Error(ex);
	                    command.Cancel();
	                    conn.Close(true);
	                    throw;
                    }

                    scope.Done();
                }

                return retVal;
            }
            catch (SqlException ex)
            {
                Tracer.Critical(TraceCategories.Default, ex);
                TraceEvent.TraceError(ex);

                int transNr = dbInfo.GetCurrentTransactionNumber();
                if (ExceptionToLog(ex, command))
                {
                    this.LogSqlException(ex, dbInfo, command);
                }

                TransactionExtension.KillOnDeadlock(dbInfo.TransactionInfo, ex);

                Exception exTrace = ex.AsDeadlockException(transNr);
                if (exTrace == null)
                {
                    exTrace = ex.AsTimeoutException();
                    if (exTrace == null)
                    {
                        exTrace = new ReadDataIrwException(DataAccess_Resource.ExcptMsg_ExecScalarFailed, ex);
                    }
                }

                throw TraceEvent.TraceException(exTrace);
            }
            finally
            {
                this.LogQuery(dbInfo, command, cookie);
                // A one-way result has no caller left to dispose the command, so it is disposed
                // here; otherwise it stays owned by the caller.
                if (cookie.IsOneWay && command != null)
                {
                    command.Dispose();
                }
            }
        }

        /// <summary>
        /// Executes the scalar internal.
        /// </summary>
        /// <param name="dbInfo">The dataBase info.</param>
        /// <param name="cmd">The cmd.</param>
        /// <param name="cancelManager">The cancel manager for canceling of query</param>
        /// <returns>Returns the result of the execution of cmd</returns>
        private object ExecuteScalarInternal(IDatabaseInfo dbInfo, SqlCommand cmd, ICancelManager cancelManager)
        {
            using (IAsyncResult<object> result = this.ExecuteScalarAsync(dbInfo, cmd, Timeout.Infinite, false))
            {
                try
                {
                    using (result.CancellationScope(cancelManager))
                    {
                        return result.GetResult();
                    }
                }
                catch (AsyncCancelledException ex)
                {
                    AsyncExceptionHelper.ThrowAsyncException(cancelManager, ex);
                }
            }

            // Reached only when ThrowAsyncException returns without throwing.
            return null;
        }

        /// <summary>
        /// Asynchronous variant of <see cref="ExecuteNonQueryInternal"/>
        /// Call <see cref="EndExecuteNonQueryAsync"/> when asynchronous execution ended
        /// </summary>
        /// <param name="dbInfo">The dataBase info.</param>
        /// <param name="cmd">The sqlCommand.</param>
        /// <param name="timeout">The maximum time in milliseconds that the command will run until it has to be canceled.</param>
        /// <param name="oneWay"><c>true</c> means this should be a OneWayAsyncResult</param>
        /// <returns>The AsyncResult object</returns>
        /// <exception cref="IrwTransactionAbortedException">thrown when the underlying SQL transaction was aborted. The transaction is rolled back and terminated</exception>
        /// <exception cref="ReadDataIrwException">Failed to exec a non query sql statement.(ExcptMsgReadDataFailedSql)</exception>
        private IAsyncResult<int> ExecuteNonQueryAsync(IDatabaseInfo dbInfo, SqlCommand cmd, int timeout, bool oneWay)
        {
            TraceEvent.Assert(cmd.Connection == null, "ExecuteNonQuery called with connection in command");
            DataAccessAsyncResult<int> result = new DataAccessAsyncResult<int>(
                           EndExecuteNonQueryAsync, "ExecuteNonQuery");

            IDataTransaction ta = dbInfo.IsInActiveTransaction ? dbInfo.TransactionInfo : null;

            // immer eine neue Connection besorgen
            DataConnection conn = new DataConnection(this, dbInfo);

            // Zero means no ADO.NET timeout; the async result applies the timeout itself.
            cmd.CommandTimeout = 0; // zero means infinite, we will timeout our own (via IA)
            PrepareCommand(cmd, conn.Connection, ta == null ? null : ta.GetTransaction());

            conn.Open();

            // asynchroner Teil
            DataAccessAsyncState state = new DataAccessAsyncState
                                             {
                                                 Command = cmd,
                                                 Connection = conn,
												 Scope=new TraceScope(DataAccessOPCodes.LowLevel.ExecuteNonQuery,
												                                     ta.GetObjectId(), conn.GetObjectId(),
												                                     cmd.CommandText,
												                                     ta == null ? 0 : ta.TransactionNumber),
                                                 DbInfo = dbInfo
                                             };
            result.Begin(cmd.BeginExecuteNonQuery(), state, timeout, oneWay);

            return result;
        }

        /// <summary>
        /// Ends the execute non query async.
        /// </summary>
        /// <param name="cookie">The cookie.</param>
        /// <returns>Returns the number of affected rows</returns>
        /// <exception cref="IrwTransactionAbortedException">thrown when the underlying SQL transaction was aborted. The transaction is rolled back and terminated</exception>
        /// <exception cref="ReadDataIrwException">Failed to exec a non query sql statement.</exception>
        private int EndExecuteNonQueryAsync(DataAccessAsyncResult<int> cookie)
        {
            IDatabaseInfo dbInfo = null;
            SqlCommand command = null;
            try
            {
                // Stays -1 when the call was cancelled or timed out, and that value is traced and
                // returned.
                int retVal = -1; // Count of affected lines

                DataAccessAsyncState state = cookie.AsyncState;
                DataConnection conn = state.Connection;
                dbInfo = state.DbInfo;
                command = state.Command;

				using (TraceScope scope = state.Scope)
				{

					// Check for timeout (done by the scope) and cancellation
					if (cookie.IsCancelled || cookie.IsTimedOut)
					{
						command.Cancel();
						conn.Close(true);
					}
                    else
					{
						try
						{
							retVal = command.EndExecuteNonQuery(cookie.InnerAsyncResult);
						}
						catch (Exception ex)
						{
							scope.Error(ex);
							command.Cancel();
							conn.Close(true);
							throw;
						}
					}
					scope.SetIntVal1(retVal);
					scope.Done();
				}

                return retVal;
            }
            catch (SqlException ex)
            {
                Tracer.Critical(TraceCategories.Default, ex);
                TraceEvent.TraceError(ex);

                int transNr = dbInfo.GetCurrentTransactionNumber();
                if (ExceptionToLog(ex, command))
                {
                    this.LogSqlException(ex, dbInfo, command);
                }

				TransactionExtension.KillOnDeadlock(dbInfo.TransactionInfo, ex);

                Exception exTrace = ex.AsDeadlockException(transNr);
                if (exTrace == null)
                {
                    exTrace = ex.AsTimeoutException();
                    if (exTrace == null)
                    {
                        exTrace = new ReadDataIrwException(
                            DataAccess_Resource.ExcptMsg_ExecNonqFailed,
                            ex, true);
                    }
                }

                throw TraceEvent.TraceException(exTrace);
            }
            finally
            {
                this.LogQuery(dbInfo, command, cookie);
                if (cookie.IsOneWay && command != null)
                {
                    command.Dispose();
                }
            }
        }

        /// <summary>
        /// ExecuteNonqueryInternal
        /// </summary>
        /// <param name="dbInfo">The dataBase info.</param>
        /// <param name="cmd">The SqlCommand.</param>
        /// <param name="cancelManager">The cancel manager for canceling of query</param>
        /// <returns>Returns the number of affected lines</returns>
        /// <exception cref="IrwTransactionAbortedException">thrown when the underlying SQL transaction was aborted. The transaction is rolled back and terminated</exception>
        /// <exception cref="ReadDataIrwException">Failed to exec a non query sql statement.</exception>
        private int ExecuteNonQueryInternal(IDatabaseInfo dbInfo, SqlCommand cmd, ICancelManager cancelManager)
        {
            int retVal = -1;
            
            using (IAsyncResult<int> result = this.ExecuteNonQueryAsync(dbInfo, cmd, Timeout.Infinite, false))
            {
                try
                {
                    using (result.CancellationScope(cancelManager))
                    {
                        retVal = result.GetResult();
                    }
                }
                catch (AsyncCancelledException ex)
                {
                    AsyncExceptionHelper.ThrowAsyncException(cancelManager, ex);
                }
            }

            return retVal;
        }

        /// <summary>
        /// Asynchronous variant of <see cref="ReadDataInternal"/> method.
        /// To finalize the returned <see cref="IAsyncResult"/> call <see cref="EndReadDataAsync"/> afterwards.
        /// </summary>
        /// <param name="dbInfo">The dataBase info.</param>
        /// <param name="target">The target <code>DataTable</code> into which to read the content</param>
        /// <param name="cmd">The select command.</param>
        /// <param name="timeout">The maximum miliseconds to wait synchronously. - Use <see cref="Timeout.Infinite"/> for an infinite waittime. - Default: <see cref="TimeoutCancelManager.DefaultTimeout"/> </param>
        /// <param name="oneWay">The flag forwarded to the <see cref="DataAccessAsyncResult&lt;IDataReader&gt;"/>'s Constructor </param>
        /// <returns>Returns the asynchronous result object after successfull initialization - <c>null</c> if inner statement failed to execute.</returns>
        /// <exception cref="IrwTransactionAbortedException">thrown when the underlying SQL transaction was aborted. The transaction is rolled back and terminated</exception>
        /// <exception cref="ReadDataIrwException">Failed to exec a read data sql statement. (ExcptMsgReadDataFailedSql, "")</exception>
        private IAsyncResult<int> ReadDataAsync(IDatabaseInfo dbInfo, DataTable target, SqlCommand cmd, int timeout,
                                                bool oneWay)
        {
            DataAccessAsyncResult<int> result = new DataAccessAsyncResult<int>(
                EndReadDataAsync, "ReadData");
            IDataTransaction ta = dbInfo.IsInActiveTransaction ? dbInfo.TransactionInfo : null;

			DataConnection conn = new DataConnection(this,dbInfo);
            // Zero disables the ADO.NET timeout; the async result enforces the timeout.
            cmd.CommandTimeout = 0; // zero means infinite, we will timeout our own (via IA)
            PrepareCommand(cmd, conn.Connection, ta == null ? null : ta.GetTransaction());

            // MissingSchemaAction.Add lets Fill create columns the target table does not have yet.
            SqlDataAdapter adapter = new SqlDataAdapter
                                         {
											SelectCommand = cmd,MissingSchemaAction = MissingSchemaAction.Add
                                         };
            FillDelegate del = adapter.Fill;

            conn.Open();

            ReadDataAsyncState state = new ReadDataAsyncState
                                           {
                                               Command = cmd,
                                               Connection = conn,
                                               DbInfo = dbInfo,
                                               Scope =new TraceScope(DataAccessOPCodes.RecordSet.ReadData,ta.GetObjectId(),conn.GetObjectId(),cmd.CommandText,ta == null ? 0 : ta.TransactionNumber),
                                               Worker = del,
                                               Adapter = adapter,
                                               Table = target
                                           };

            // BeginLoadData suspends notifications and constraint checks during Fill;
            // EndReadDataAsync always calls EndLoadData in its finally, so the table is restored
            // even on failure.
            target.BeginLoadData();
            // Fill runs on the delegate's worker thread, so the target table must not be touched
            // by the caller until the result has ended.
            result.Begin(del.BeginInvoke(target, null, null), state, timeout, oneWay);

            return result;
        }

        /// <summary>
        /// Ends the async portion of <see cref="ReadDataAsync"/>
        /// </summary>
        /// <param name="cookie">The framework cookie</param>
        /// <returns>SqlExec_DB_Read_Command.Return value</returns>
        /// <exception cref="IrwTransactionAbortedException">thrown when the underlying SQL transaction was aborted. The transaction is rolled back and terminated</exception>
        /// <exception cref="ReadDataIrwException">Failed to read the given dataTable with the given Command. (ExcptMsg_ExecReadDataTableFailed)</exception>
        private int EndReadDataAsync(DataAccessAsyncResult<int> cookie)
        {
            IDatabaseInfo dbInfo = null;
            SqlCommand command = null;
            DataTable table = null;
            try
            {
                ReadDataAsyncState state = cookie.AsyncState as ReadDataAsyncState;
                if (state == null)
                {
                    throw TraceEvent.TraceException(new InvalidCastException("state is not ReadDataAsyncState"));
                }

                DataConnection conn = state.Connection;
                dbInfo = state.DbInfo;
                command = state.Command;
                FillDelegate worker = state.Worker;
                table = state.Table;
	            // The adapter is created in ReadDataAsync and owned by the state; it is disposed
	            // here once Fill has finished.
	            using (SqlDataAdapter adapter = state.Adapter)
	            {
		            int retVal;

		            using (TraceScope scope = state.Scope)
		            {
                        // Check for timeout and cancellation
						if (cookie.IsCancelled || cookie.IsTimedOut)
						{
							command.Cancel();
							conn.Close(true);
						}

						try
						{
							retVal = worker.EndInvoke(cookie.InnerAsyncResult);
						}
						catch (Exception ex)
						{
							scope.Error(ex);
							command.Cancel();
							conn.Close(true);
							throw;
						}
                        scope.SetIntVal1(retVal);
                        scope.Done();
	                }

			        return retVal;
	            }
            }
            catch (SqlException ex)
            {
                Tracer.Critical(TraceCategories.Default, ex);
                TraceEvent.TraceError(ex);

                int transNr = dbInfo.GetCurrentTransactionNumber();
                if (ExceptionToLog(ex, command))
                {
                    this.LogSqlException(ex, dbInfo, command);
                }

                TransactionExtension.KillOnDeadlock(dbInfo.TransactionInfo, ex);

                Exception exTrace = ex.AsDeadlockException(transNr);
                if (exTrace == null)
                {
                    exTrace = ex.AsTimeoutException();
                    if (exTrace == null)
                    {
                        exTrace = new ReadDataIrwException(DataAccess_Resource.ExcptMsg_ExecReadDataTableFailed, ex);
                    }
                }

                throw TraceEvent.TraceException(exTrace);
            }
            finally
            {
                this.LogQuery(dbInfo, command, cookie);
                if (table != null)
                {
                    // Must run even on failure, or the table stays in load mode with constraints
                    // and notifications suspended.
                    table.EndLoadData();
                }

                if (cookie.IsOneWay && command != null)
                {
                    command.Dispose();
                }
            }
        }

        /// <summary>
        /// Creates a query and executes a <code>DataTable</code> read operation
        /// </summary>
        /// <param name="dbInfo">The database to use</param>
        /// <param name="target">The datatable to fill</param>
        /// <param name="cmd">The sqlcommand containing all sql and database relevant info</param>
        /// <param name="cancelManager">The CancelManager to cancel this operation</param>
        /// <returns>-1 if the operation was canceled, 0 otherwise</returns>
        /// <exception cref="IrwTransactionAbortedException">thrown when the underlying SQL transaction was aborted. The transaction is rolled back and terminated</exception>
        /// <exception cref="ReadDataIrwException">Failed to exec a read data sql statement. (ExcptMsgReadDataFailedSql)</exception>
        private int ReadDataInternalAsync(IDatabaseInfo dbInfo, DataTable target, SqlCommand cmd, ICancelManager cancelManager)
        {
            using (TraceScope traceScope = new TraceScope(DataAccessOPCodes.RecordSet.ReadDataInternal, "ReadDataInternalAsync"))
            {
				// The wrapper turns the cancel manager's request into a CancellationToken that
				// aborts the Wait below; the separate cts cancels the work inside the task.
				CancelableWrapper wait = new CancelableWrapper();
				using (wait.CancellationScope(cancelManager))
				using (CancellationTokenSource cts = new CancellationTokenSource())
				{
					Task<int> task = null;

					try
					{
						CancellationToken token = cts.Token;
						// Zero disables the ADO.NET timeout; cancellation arrives through the
						// token instead.
						cmd.CommandTimeout = 0; // zero means infinite, we will timeout our own (via IA)

						// The read runs on a pool thread so the waiting thread can be released by
						// cancellation while Fill still blocks.
						task = Task.Factory.StartNew(() => this.ReadDataInternal(dbInfo, target, cmd, token), token,
						                             TaskCreationOptions.None, TaskScheduler.Default);

						// Throws OperationCanceledException when the caller cancels, and
						// AggregateException when the read itself failed.
						task.Wait(wait.Token);
						traceScope.Done();
						// NOTE: the above call raises an exception if a cancel is requested
						return task.IsCanceled ? -1 : 0;
					}
						// NOTE: if the task is cancelled, the Wait() call raises an exception in the handling thread. In addition to the cancellation handling
					// the original exception is also raised in one of the worker threads (as an unhandled exception), which means that this exception 
					// is technically swalloed, but the task remains as faulted.
					// since the cancelation should only occur if the caller has already given up on the data, we don't care about this additional worker 
					// thread exception, but there are also some benefits:
					// apart from the possibility to catch two possible exceptions here, we can also erase the additional exception that was raised by the task
					// just to avoid bothering the system
					catch (AggregateException ae)
					{
						// Unwraps the task's AggregateException so callers get the underlying SQL
						// or read error inside a ReadDataIrwException.
						throw new ReadDataIrwException(DataAccess_Resource.ExcptMsg_ExecReadDataTableFailed, ae.GetBaseException());
					}
					catch (OperationCanceledException)
					{
						// Cancelling cts fires cmd.Cancel through the registration in
						// ReadDataInternal, so the abandoned read stops on the server.
						cts.Cancel(); // this maybe unecessary but shouldn't hurt
						if (task != null)
						{
							// Reading t.Exception marks the faulted task's exception as observed,
							// so the abandoned task does not raise an unobserved task exception
							// later.
							task.ContinueWith(t => t.Exception, TaskContinuationOptions.OnlyOnFaulted);
						}

						throw;
					}
				}
			}
        }

		/// <summary>
		/// This method contains the actual ReadData implementation
		/// </summary>
		/// <param name="dbInfo">The database to use</param>
		/// <param name="target">The DataTable to fill</param>
		/// <param name="cmd">The SqlCommand to use for this operation</param>
		/// <returns>0 on success</returns>
		/// <param name="token"> </param>
		private int ReadDataInternal(IDatabaseInfo dbInfo, DataTable target, SqlCommand cmd, CancellationToken token = default(CancellationToken))
		{
			using (TraceScope traceScope = new TraceScope(DataAccessOPCodes.RecordSet.ReadDataInternal, "ReadDataInternal"))
			{
                try
                {

                    IDataTransaction ta = dbInfo.IsInActiveTransaction ? dbInfo.TransactionInfo : null;

                    using (DataConnection conn = new DataConnection(this, dbInfo))
                    {
                        using (TraceScope scope = new TraceScope(DataAccessOPCodes.RecordSet.ReadData, ta.GetObjectId(), conn.GetObjectId(), cmd.CommandText, ta == null ? 0 : ta.TransactionNumber))
                        {
                            try
                            {
                                PrepareCommand(cmd, conn.Connection, ta == null ? null : ta.GetTransaction());

                                // The registration cancels the running command when the token
                                // fires; disposing it after Fill stops a late cancel from hitting
                                // a reused command.
                                using (token.Register(cmd.Cancel))
                                {
                                    using (SqlDataAdapter adapter = new SqlDataAdapter
                                                               {
                                                                   SelectCommand = cmd,
                                                                   MissingSchemaAction = MissingSchemaAction.Add
                                                               })
                                    {
                                        conn.Open();
                                        // Load mode is entered only after the connection opens; if
                                        // Fill throws, EndLoadData is skipped.
                                        target.BeginLoadData();
                                        adapter.Fill(target);
                                        target.EndLoadData();
                                        scope.Done();
                                    }
                                }
                            }
                            catch (Exception e)
                            {
								// if we didnt get the expected output, cancel
								scope.Error(e);
                                cmd.Cancel();
                                // Closes the connection by force so a cancelled or failed read
                                // does not return a connection with a pending command to reuse.
                                conn.Close(true);
                                throw;
                            }
                        }

                        traceScope.Done();
                        // Always returns 0 on success; the number of rows read is not reported.
                        return 0;
                    }
                }
                catch (Exception ex)
                {
                    traceScope.Error(ex);
                    throw;
                }
            }
        }

        #endregion

        #region private local methods

        /// <summary>
        /// Executes an SQL Stored Procedure without returning any data.
        /// </summary>
        /// <param name="dbInfo">The dataBase info.</param>
        /// <param name="spname">The name of the stored procedure.</param>
        /// <param name="timeout">Maximum time in miliseconds to wait for execution.</param>
        /// <param name="oneWay">Determines whether this async result is a oneway</param>
        /// <param name="arg">  Parameter pairs.
        ///                     (Optional) Attention: pairs of strings ( eg. "param1", 1, "param2", 2 )
        /// <para>ordering:</para>
        ///	<list type="bullet">
        /// <item>key 1 - Parametername 1</item>
        /// <item>value 1 - parameter value 1</item>
        /// <item>key 2 - Parametername 2</item>
        /// <item>value 2 - parameter value 2</item>
        /// <item>... key and value may be repeated ...</item>
        /// </list></param>
        /// <returns>
        /// Count of affected lines
        /// </returns>
        /// <exception cref="IrwTransactionAbortedException">thrown when the underlying SQL transaction was aborted. The transaction is rolled back and terminated</exception>
        /// <exception cref="ReadDataIrwException">Failed to execute the given stored procedure with arg (ExcptMsgExecStpFailed)</exception>
		private IAsyncResult<int> ExecuteStoredProcedureAsync(IDatabaseInfo dbInfo, string spname, int timeout, bool oneWay, params object[] arg)
        {
            // Unlike the other async starters, this creates its own command from spname, so
            // EndExecuteStoredProcedureAsync always disposes it.
            DataAccessAsyncResult<int> result = new DataAccessAsyncResult<int>(
                EndExecuteStoredProcedureAsync, "ExecuteStoredProcedure");
            IDataTransaction ta = dbInfo.IsInActiveTransaction ? dbInfo.TransactionInfo : null;

            DataConnection conn = new DataConnection(this, dbInfo);

            SqlCommand cmd = this.CreateCommand(spname, CommandType.StoredProcedure);
            // Zero disables the ADO.NET timeout; the async result enforces the timeout.
            cmd.CommandTimeout = 0; // zero means infinite, we will timeout our own (via IA)
            PrepareCommand(cmd, conn.Connection, ta == null ? null : ta.GetTransaction());
            // Parameters are added before the connection opens; paramRet is the return-value
            // parameter, which may be null.
            SqlParameter paramRet = this.CreateParameter(cmd, arg);

            conn.Open();

            ExecuteStoredProcedureAsyncState state = new ExecuteStoredProcedureAsyncState
                                                         {
                                                             Connection = conn,
                                                             Command = cmd,
                                                             DbInfo = dbInfo,
                                                             Scope =new TraceScope(DataAccessOPCodes.LowLevel.ExecuteNonQuery,ta.GetObjectId(),conn.GetObjectId(),cmd.CommandText,ta == null ? 0 : ta.TransactionNumber),
                                                             ReturnValue = paramRet,
                                                             Params = arg
                                                         };
            // The procedure runs through BeginExecuteNonQuery, and its return value is read
            // afterwards from paramRet rather than taken from the row count.
            result.Begin(cmd.BeginExecuteNonQuery(), state, timeout, oneWay);

            return result;
        }

        /// <summary>
        /// Ends the async parts of <see cref="ExecuteStoredProcedureAsync"/>
        /// </summary>
        /// <param name="cookie">The framework cookie</param>
        /// <returns>Result of affected rows</returns>
        /// <exception cref="IrwTransactionAbortedException">thrown when the underlying SQL transaction was aborted. The transaction is rolled back and terminated</exception>
        /// <exception cref="ReadDataIrwException">Failed to exec a sql statement for reading Data. (ExcptMsg_ExecDataReaderFailed)</exception>
        /// <exception cref="InvalidCastException">Invalid IAsyncState cookie. Is the IAsyncState from ExecScalarAsync?</exception>
        private int EndExecuteStoredProcedureAsync(DataAccessAsyncResult<int> cookie)
        {
            IDatabaseInfo dbInfo = null;
            SqlCommand command = null;
            try
            {
                // Stays -1 when the call was cancelled or timed out, and that value is traced and
                // returned.
                int retVal = -1; // Count of affected lines

                ExecuteStoredProcedureAsyncState state = cookie.AsyncState as ExecuteStoredProcedureAsyncState;
                if (state == null)
                {
                    throw TraceEvent.TraceException(new InvalidCastException("state is not ExecuteStoredProcedureAsyncState"));
                }

                DataConnection conn = state.Connection;
                dbInfo = state.DbInfo;
                command = state.Command;

                using (TraceScope scope = state.Scope)
                {
					// Check for timeout (done by the scope) and cancellation
					if (cookie.IsCancelled || cookie.IsTimedOut)
					{
						command.Cancel();
						conn.Close(true);
					}
					else
					{
						try
						{
							command.EndExecuteNonQuery(cookie.InnerAsyncResult);
							// Output and InputOutput parameter values are copied back into the
							// StpParam objects the caller passed in arg.
							retVal = ReadParameter(state.ReturnValue, command.Parameters, state.Params);
						}
						catch (Exception ex)
						{
							scope.Error(ex);
							command.Cancel();
							conn.Close(true);
							throw;
						}
					}

					scope.SetIntVal0(retVal);
					scope.Done();
                }

                return retVal;
            }
            catch (SqlException ex)
            {
                Tracer.Critical(TraceCategories.Default, ex);
                TraceEvent.TraceError(ex);

                int transNr = dbInfo.GetCurrentTransactionNumber();
                if (ExceptionToLog(ex, command))
                {
                    this.LogSqlException(ex, dbInfo, command);
                }

                TransactionExtension.KillOnDeadlock(dbInfo.TransactionInfo, ex);

                Exception exTrace = ex.AsDeadlockException(transNr);
                if (exTrace == null)
                {
                    exTrace = ex.AsTimeoutException();
                    if (exTrace == null)
                    {
                        exTrace = new ReadDataIrwException(
                            DataAccess_Resource.ExcptMsg_ExecDataReaderFailed,
                            ex);
                    }
                }

                throw TraceEvent.TraceException(exTrace);
            }
            finally
            {
                this.LogQuery(dbInfo, command, cookie);
                // Disposes the command this class created, on every path; the using statement
                // skips a null command.
                using (command)
                {
                }
            }
        }

        /// <summary>
        /// Executes the stored procedure internal.
        /// </summary>
        /// <param name="dbInfo">The dataBase info.</param>
        /// <param name="spname">The spname.</param>
        /// <param name="cancelManager">The cancel manager for querying cancellation</param>
        /// <param name="arg">  Parameter pairs. 
        ///                     Attention: pairs of strings ( eg. "param1", 1, "param2", 2 )
        /// <para>ordering:</para>
        ///	<list type="bullet">
        /// <item>key 1 - Parametername 1</item>
        /// <item>value 1 - parameter value 1</item>
        /// <item>key 2 - Parametername 2</item>
        /// <item>value 2 - parameter value 2</item>
        /// <item>... key and value may be repeated ...</item>
        /// </list></param>
        /// <returns>Returns the number of written rows.</returns>
        /// <exception cref="IrwTransactionAbortedException">thrown when the underlying SQL transaction was aborted. The transaction is rolled back and terminated</exception>
        /// <exception cref="ReadDataIrwException">ExcptMsg_ExecStpFailed</exception>
        private int ExecuteStoredProcedureInternal(IDatabaseInfo dbInfo, string spname, ICancelManager cancelManager, params object[] arg)
        {
            int retVal = -1;

            using (IAsyncResult<int> futureResult = this.ExecuteStoredProcedureAsync(dbInfo, spname, Timeout.Infinite, false, arg))
            {
                try
                {
                    using (futureResult.CancellationScope(cancelManager))
                    {
                        retVal = futureResult.GetResult();
                    }
                }
                catch (AsyncCancelledException ex)
                {
                    AsyncExceptionHelper.ThrowAsyncException(cancelManager, ex);
                }
            }

            return retVal;
        }

        /// <summary>
        /// asynchronous portion of <see cref="ExecuteStoredProcedureDTAsync"/>
        /// </summary>
        /// <param name="dt">The dt(optional).</param>
        /// <param name="dbInfo">The dataBase info.</param>
        /// <param name="spname">The spname.</param>
        /// <param name="timeout">The maximum time in milliseconds that the command will run until it has to be canceled.</param>
        /// <param name="oneWay"><c>true</c> means this should be a OneWayAsyncResult</param>
        /// <param name="arg">  Parameter pairs. (Optional)
        ///                     Attention: pairs of strings ( eg. "param1", 1, "param2", 2 )
        /// <para>ordering:</para>
		/// <list type="bullet">
		/// <item>key 1 - Parametername 1</item>
		/// <item>value 1 - parameter value 1</item>
		/// <item>key 2 - Parametername 2</item>
		/// <item>value 2 - parameter value 2</item>
		/// <item>... key and value may be repeated ...</item>
		/// </list></param>
        /// <returns>The AsyncResult object</returns>
        /// <exception cref="IrwTransactionAbortedException">thrown when the underlying SQL transaction was aborted. The transaction is rolled back and terminated</exception>
        /// <exception cref="ReadDataIrwException">Failed to run stored procedure (ExcptMsg_ExecStpFailed) (optional for future)</exception>
        private IAsyncResult<DataTable> ExecuteStoredProcedureDTAsync(DataTable dt, IDatabaseInfo dbInfo, string spname, int timeout, bool oneWay, params object[] arg)
        {
            DataAccessAsyncResult<DataTable> result = new DataAccessAsyncResult<DataTable>(
                               EndExecuteStoredProcedureDTAsync, "ExecuteStoredProcedureDT");

            // Create the command
            SqlCommand cmd = this.CreateCommand(spname, CommandType.StoredProcedure);
            // The return-value parameter is ignored here; only the result set is read into dt.
            this.CreateParameter(cmd, arg);

            // This wrapping into another async result is an absolute no-semantics beat. Cool.

            ExecuteStoredProcedureDTAsyncState state = new ExecuteStoredProcedureDTAsyncState
                                                           {
                                                               Command = cmd,
                                                               Table = dt
                                                           };

            // The inner ReadDataAsync does the work; the outer result only hands back the filled
            // table once the inner one ends.
            result.Begin(this.ReadDataAsync(dbInfo, dt, cmd, timeout, oneWay), state, timeout, oneWay);
            return result;
        }

        /// <summary>
        /// Ends the async portion of <see cref="ExecuteStoredProcedureDTAsync"/>
        /// </summary>
        /// <param name="cookie">The framework cookie</param>
        /// <returns>The execution result.</returns>
        /// <exception cref="IrwTransactionAbortedException">thrown when the underlying SQL transaction was aborted. The transaction is rolled back and terminated</exception>
        /// <exception cref="ReadDataIrwException">Failed to support SQL server stored procedure execution (ExcptMsg_ExecStpFailed)</exception>
        /// <exception cref="InvalidCastException">Invalid IAsyncState cookie. Is the IAsyncState from ExecScalarAsync?</exception>
        private DataTable EndExecuteStoredProcedureDTAsync(DataAccessAsyncResult<DataTable> cookie)
        {
            ExecuteStoredProcedureDTAsyncState state =
                cookie.AsyncState as ExecuteStoredProcedureDTAsyncState;
            if (state == null)
            {
                throw new InvalidCastException("state is not ExecuteStoredProcedureDTAsyncState");
            }

            IAsyncResult<int> inner = cookie.InnerAsyncResult as IAsyncResult<int>;
            if (inner == null)
            {
                throw new InvalidCastException("inner is not IAsyncResult<int>");
            }

            // The command is created in ExecuteStoredProcedureDTAsync, so it is disposed here
            // after the inner read ends.
            using (state.Command)
            {
                using (inner)
                {
                    if (cookie.IsCancelled || cookie.IsTimedOut)
                    {
                        inner.Cancel();
                    }

                    // Rethrows errors from the inner read; its row count is dropped and the filled
                    // table returned instead.
                    inner.GetResult();
                }
            }

            return state.Table;
        }

        /// <summary>
        /// Executes the stored procedure DT internal.
        /// </summary>
        /// <param name="dt">The dt.</param>
        /// <param name="dbInfo">The dataBase info.</param>
        /// <param name="spname">The spname.</param>
        /// <param name="cancelManager">The cancel manager for query cancellation</param>
        /// <param name="arg">  Parameter pairs. (Optional)
        ///                     Attention: pairs of strings ( eg. "param1", 1, "param2", 2 )
        /// <para>ordering:</para>
		/// <list type="bullet">
		/// <item>key 1 - Parametername 1</item>
		/// <item>value 1 - parameter value 1</item>
		/// <item>key 2 - Parametername 2</item>
		/// <item>value 2 - parameter value 2</item>
		/// <item>... key and value may be repeated ...</item>
		/// </list></param>
        /// <returns>
        /// Returns the filled datatable
        /// </returns>
        /// <exception cref="IrwTransactionAbortedException">thrown when the underlying SQL transaction was aborted. The transaction is rolled back and terminated</exception>
        /// <exception cref="ReadDataIrwException">Failed to run stored procedure (ExcptMsg_ExecStpFailed) (optional for future)</exception>
        private DataTable ExecuteStoredProcedureDTInternal(DataTable dt, IDatabaseInfo dbInfo, string spname, ICancelManager cancelManager, params object[] arg)
        {
            using (IAsyncResult<DataTable> futureResult = this.ExecuteStoredProcedureDTAsync(dt, dbInfo, spname, Timeout.Infinite, false, arg))
            {
                try
                {
                    using (futureResult.CancellationScope(cancelManager))
                    {
                        return futureResult.GetResult();
                    }
                }
                catch (AsyncCancelledException ex)
                {
                    AsyncExceptionHelper.ThrowAsyncException(cancelManager, ex);
                }
            }

            // Reached only when ThrowAsyncException returns without throwing.
            return null;
        }

		#endregion
    }
}
