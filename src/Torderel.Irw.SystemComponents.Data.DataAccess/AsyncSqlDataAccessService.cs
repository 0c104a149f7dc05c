/*
 * Runs SQL commands, stored procedures and bulk copies against SQL Server and hands back readers,
 * data tables, data sets, typed lists or procedure return values as tasks. Public methods build a
 * SqlCommand either with CreateCommand and CreateParameter or through the lazily built statement
 * creator, then pass it to a small set of execute and read methods. Whether the database info is
 * in an active transaction decides if work runs on the calling thread with the result wrapped, or
 * is started on a task. Cancellation is wired through token callbacks that close the connection or
 * roll back the transaction. Defining CODE_ANALYSIS keeps the SuppressMessage attributes, which
 * are conditional on that symbol.
 */
#define CODE_ANALYSIS

namespace Torderel.Irw.SystemComponents.Data.DataAccess
{
    using System;
    using System.Collections.Generic;
    using System.Data;
    using System.Data.Common;
    using System.Data.SqlClient;
    using System.Diagnostics.CodeAnalysis;
    using System.Globalization;
    using System.Linq;
    using System.Text;
    using System.Threading;
    using System.Threading.Tasks;
    using Torderel.Framework.ConfigurationModel;
    using Torderel.Framework.Data.DataObjects;
    using Torderel.Framework.Data.StatementManager;
    using Torderel.Framework.Diagnostics;
    using Torderel.Framework.Diagnostics.RealTimeTracing;
    using Torderel.Framework.ObjectBuilder;
    using Torderel.Framework.PlugInModel;
    using Torderel.Framework.ServiceModel;
    using Torderel.Irw.Kernel;
    using Torderel.Irw.SystemComponents.AppFrame.Interface;
    using Torderel.Irw.SystemComponents.Data.Interface;
    using Torderel.Irw.SystemComponents.Data.MetaData.Interface;

    [Service(typeof(IAsyncSqlDataAccessService))]
    public partial class AsyncSqlDataAccessService : DataAccessBase, IAsyncSqlDataAccessService
    {
        private const int DefaultErrorLogTimeout = 10000;
        /// <summary>
        /// Built on first use of StatementCreator; the factory reads the injected
        /// ExtendedTypeCatalogService and StatementService at that moment, so property injection
        /// must be complete before any statement is created.
        /// </summary>
        private readonly Lazy<DataAccessServiceStatementCreator> useOnlyInStatementCreator;
        /// <summary>
        /// Backing field for Setup; stays null until a setup is injected or the getter first
        /// creates a default one.
        /// </summary>
        private DataAccessServiceSetup useOnlyInSetupProperty;

        [InjectionConstructorAttribute]
        public AsyncSqlDataAccessService([ServiceDependency] ISpecificImplementationManager specificImplementationManager)
        {
            this.SpecificImplementationManager = specificImplementationManager;
            // With PublicationOnly, racing threads may each run the factory, but only one instance
            // is kept and returned to all of them, and a factory exception is not cached, so a
            // later access tries again.
            this.useOnlyInStatementCreator = new Lazy<DataAccessServiceStatementCreator>(() => new DataAccessServiceStatementCreator(this.SpecificImplementationManager, this.ExtendedTypeCatalogService, this.StatementService), LazyThreadSafetyMode.PublicationOnly);
        }

        #region Properties

        [ServiceDependency]
        public IDataTableToListService DataTableToListService { get; set; }

        [ServiceDependency]
        public IExtendedTypeCatalogService ExtendedTypeCatalogService { get; set; }

        [ConfigurationDependency(typeof(DataAccessServiceSetup), ConfigurationContextKey = "Torderel.IrwBasis.SystemComponents.Data.DataAccess", NotPresentBehavior = NotPresentBehavior.UseDefaultOrCreateNewInstance)]
        public DataAccessServiceSetup Setup
        {
            get
            {
                // When no setup was injected, a default DataAccessServiceSetup is created once and
                // kept, so later reads return the same instance.
                return this.useOnlyInSetupProperty ?? (this.useOnlyInSetupProperty = new DataAccessServiceSetup());
            }

            set
            {
                // The new setup is stored before the timeout is read, so it stays assigned even
                // when the try block below fails.
                this.useOnlyInSetupProperty = value;
                try
                {
                    // Pushes the configured default timeout into the process-wide
                    // TimeoutCancelManagerSetup. A failure here is only traced and never reaches
                    // the caller.
                    int timeVal = value.TimeoutCancelManagerSetup.DefaultTimeout;
                    TimeoutCancelManagerSetup.SetDefault(timeVal);
                    TraceEvent.Trace(DataAccessOPCodes.Internal.DefaultTimeout, null, timeVal);
                }
                catch (Exception ex)
                {
                    TraceEvent.TraceError(DataAccessOPCodes.Internal.DefaultTimeout, ex);
                }
            }
        }

        [ServiceDependency]
        public IExtendedSqlStatementService StatementService { get; set; }

        private DataAccessServiceStatementCreator StatementCreator
        {
            get
            {
                return this.useOnlyInStatementCreator.Value;
            }
        }

        #endregion

        #region Public Functions

        #region BulkInsert

        /// <summary>
        /// Copies all rows from source into destination's table inside tx and returns the number of
        /// rows copied. Table-valued functions, stored-procedure writing and an inactive
        /// transaction are rejected before any task is started.
        /// </summary>
        public Task<int> BulkInsertDataAsync(IDataTransaction tx, IDataReader source, ITableData destination, CancellationToken cancellationToken)
        {
            if (destination.IsTableValuedFunction) throw new NotSupportedException("TableValuedFunctions");
            if (destination.UseSTP4Writing) throw new NotSupportedException("StoredProcedures");
            if (!tx.IsActive) throw new ArgumentException("tx");

            // Cancelling rolls back the whole transaction, not just this copy, so other work on tx
            // is lost as well. The registration is disposed when the copy ends, so a later cancel
            // leaves tx alone.
            CancellationTokenRegistration cancelRegistration = cancellationToken.Register(() => tx.Rollback("Cancelled"));
            // The token is also passed to StartNew, so a cancel before the task starts cancels the
            // task and BulkInsertData does not run.
            return Task.Factory.StartNew(BulkInsertData, cancellationToken, TaskCreationOptions.AttachedToParent, TaskScheduler.Default);
            int BulkInsertData()
            {
                try
                {
                    // The copy uses the connection and transaction behind tx, so its rows commit
                    // or roll back together with everything else in tx.
                    SqlTransaction sqlTx = tx.GetTransaction();
                    long rowsCopied = 0;
                    // bulkcopy timeout is controlled by tx, so no need to set it explicitly    
                    using (SqlBulkCopy bulkCopy = new SqlBulkCopy(sqlTx.Connection, SqlBulkCopyOptions.Default, sqlTx)
                    {
                        BatchSize = 0, // commit at end
                        BulkCopyTimeout = 0, // infinite
                        DestinationTableName = destination.FullTableName,
                        NotifyAfter = 1,
                    })
                    using (TraceScope traceBulkCopy = new TraceScope(DataAccessOPCodes.RecordSet.BulkCopy, tx.GetObjectId(), destination.FullTableName, tx.TransactionNumber))
                    {
                        // The handler captures rowsCopied by reference, so WriteToServer updates
                        // the same local that is read once it returns.
                        bulkCopy.SqlRowsCopied += (sender, e) => rowsCopied = e.RowsCopied;
                        bulkCopy.WriteToServer(source);
                        // The count comes from the bulk copy's progress notifications, raised
                        // after each row written.
                        traceBulkCopy.SetIntVal1((int)rowsCopied);
                        traceBulkCopy.Done();
                        // The long count is cast to int for the trace value and the result.
                        return (int)rowsCopied;
                    }
                }
                catch (SqlException ex)
                {
                    Tracer.Critical(TraceCategories.Default, ex);
                    TraceEvent.TraceError(ex);
                    tx.KillOnDeadlock(ex);
                    // The first non-null of the deadlock and timeout conversions is thrown; when
                    // neither applies, the SqlException is wrapped in an UpdateIrwException.
                    throw TraceEvent.TraceException(ex.AsDeadlockException(tx.TransactionNumber) ?? (IrwException)ex.AsTimeoutException() ?? new UpdateIrwException(DataAccess_Resource.ExcptMsg_ExecUpdateFailed, ex));
                }
                finally
                {
                    cancelRegistration.Dispose();
                }
            }
        }

        #endregion

        /// <summary>
        /// Builds the select for every row of T's table and runs it, with the SQL formatted
        /// according to the beautify flag in Setup.
        /// </summary>
        public Task<IDataReader> ExecuteReaderAllAsync<T>(IContext context, CancellationToken cancellationToken) where T : IBaseList
        {
            var stat = this.StatementCreator.CreateStatement<T>(context, new ReadParam(), StandardVersionInfo);
            return this.ExecuteReaderAsync(context.DatabaseInfo, stat.BuildSqlCommand(this.Setup.StatementBuildingSetup.Beautify), CommandBehavior.Default, cancellationToken);
        }

        public Task<IDataReader> ExecuteReaderAsync<T>(IContext context, IFilter filter, CancellationToken cancellationToken) where T : IBaseList
        {
            var readParam = new ReadParam { SqlInfo = new SqlParam { Filter = filter } };
            // This overload calls BuildSqlCommand without the beautify flag, unlike the other
            // statement-based readers.
            var dbCommand = this.StatementCreator.CreateStatement<T>(context, readParam, StandardVersionInfo).BuildSqlCommand();
            return this.ExecuteReaderAsync(context.DatabaseInfo, dbCommand, CommandBehavior.Default, cancellationToken);
        }

        public Task<IDataReader> ExecuteReaderAsync(IDatabaseInfo dbInfo, string spname, CancellationToken cancellationToken, params object[] arg)
        {
            if (string.IsNullOrEmpty(spname))
            {
                throw new ArgumentNullException(nameof(spname));
            }

            if (dbInfo == null)
            {
                throw new ArgumentNullException(nameof(dbInfo));
            }

            var dbCommand = CreateCommand(spname, CommandType.StoredProcedure);
            // Because the command is a stored procedure, CreateParameter also appends the "Ret"
            // return-value parameter after the arguments.
            CreateParameter(dbCommand, arg);
            return this.ExecuteReaderAsync(dbInfo, dbCommand, CommandBehavior.Default, cancellationToken);
        }

        public Task<IDataReader> ExecuteReaderAsync(IDatabaseInfo dbInfo, ISelectStatement statement, CancellationToken cancellationToken)
        {
            // The statement is turned into a SqlCommand here, with the formatting flag from Setup.
            return this.ExecuteReaderAsync(dbInfo, statement.BuildSqlCommand(this.Setup.StatementBuildingSetup.Beautify), CommandBehavior.Default, cancellationToken);
        }

        public Task<IDataReader> ExecuteReaderAsync(IDatabaseInfo dbInfo, SqlCommand cmd, CancellationToken cancellationToken)
        {
            return this.ExecuteReaderAsync(dbInfo, cmd, CommandBehavior.Default, cancellationToken);
        }

        public Task<IDataReader> ExecuteReaderAsync(IDatabaseInfo dbInfo, string sqlStmt, CancellationToken cancellationToken)
        {
            var dbCommand = CreateCommand(sqlStmt, CommandType.Text);
            return this.ExecuteReaderAsync(dbInfo, dbCommand, CommandBehavior.Default, cancellationToken);
        }

        /// <summary>
        /// The overload that the other reader methods end in. The reader it returns keeps its
        /// connection open until it is disposed.
        /// </summary>
        public Task<IDataReader> ExecuteReaderAsync(IDatabaseInfo dbInfo, SqlCommand cmd, CommandBehavior behavior, CancellationToken cancellationToken)
        {
            if (!dbInfo.IsInActiveTransaction)
            {
                // Outside a transaction the connection is opened and the command run on the
                // calling thread, and the finished reader is then wrapped in a task.
                return this.ExecuteReaderInternal(dbInfo, cmd, behavior, cancellationToken).AsTask();
            }

            // Inside a transaction the same work runs on a task attached to the current parent
            // task. A cancel before that task starts leaves it cancelled without opening a
            // connection.
            return Task.Factory.StartNew(() => this.ExecuteReaderInternal(dbInfo, cmd, behavior, cancellationToken), cancellationToken, TaskCreationOptions.AttachedToParent, TaskScheduler.Default);
        }

        private IDataReader ExecuteReaderInternal(IDatabaseInfo dbInfo, SqlCommand cmd, CommandBehavior behavior, CancellationToken cancellationToken)
        {
            // Each call gets its own DataConnection built from dbInfo; when a transaction is
            // active, cmd is bound to that transaction through the line below.
            DataConnection dbConnection = new DataConnection(this, dbInfo);
            cmd.Connection = dbConnection.Connection;
            cmd.CommandTimeout = 0; // use infinite timeout of the connection/transaction                    
            cmd.Transaction = dbInfo.IsInActiveTransaction ? dbInfo.TransactionInfo.GetTransaction() : null;
            dbConnection.Open();
            // Registered after Open so that a cancel closes a live connection. This aborts the
            // running reader, and the caller then sees an exception from ExecuteReader or from
            // later reads. The registration is never disposed; a cancel after the reader was
            // disposed finds the connection disposed and does nothing.
            cancellationToken.Register(() =>
            {
                try
                {
                    dbConnection.Close(true);
                }
                catch (ObjectDisposedException)
                {
                }
            });
            try
            {
                // The returned reader owns the connection: disposing it releases the connection.
                return new DataReader(dbConnection, cmd, cmd.ExecuteReader(behavior));
            }
            catch
            {
                // When ExecuteReader throws, no reader takes ownership, so the connection is
                // disposed here before the exception is passed on.
                dbConnection.Dispose();
                throw;
            }
        }

        /// <summary>
        /// Runs a stored procedure on a caller-supplied connection and returns the value of the
        /// "Ret" return parameter; output values are copied back into StpParam arguments.
        /// </summary>
        public int ExecuteStoredProcedure(SqlConnection connection, string spname, CancellationToken cancellationToken, params object[] arg)
        {
            Guard.ArgumentNotNull(connection, nameof(connection));
            Guard.ArgumentNotNullOrEmptyString(spname, nameof(spname));
            int affectedRows;
            using (SqlCommand sqlCommand = CreateCommand(spname, CommandType.StoredProcedure))
            {
                try
                {
                    sqlCommand.Connection = connection;
                    var paramRet = CreateParameter(sqlCommand, arg);
                    // Only a closed connection is opened here. One opened by this call is not
                    // closed afterwards, so it remains open for the caller.
                    if (connection.State == ConnectionState.Closed)
                    {
                        connection.Open();
                    }

                    // Cancelling closes the caller's own connection, which stays closed after this
                    // call even if it was open on entry. The registration is disposed when the
                    // call ends, so a later cancel leaves the connection alone.
                    using (cancellationToken.Register(connection.Close))
                    using (TraceScope traceScope = new TraceScope(DataAccessOPCodes.LowLevel.ExecuteStoredProc, ObjectId.None, connection.GetObjectId(), sqlCommand.CommandText))
                    {
                        sqlCommand.ExecuteNonQuery();
                        // ReadParameter returns the procedure's return value, not a row count, and
                        // writes output and input-output values back into the matching StpParam
                        // objects in arg.
                        affectedRows = ReadParameter(paramRet, sqlCommand.Parameters, arg);
                        traceScope.SetIntVal0(affectedRows);
                        traceScope.Done();
                    }
                }
                catch (SqlException ex)
                {
                    // Only SqlException is wrapped, as a ReadDataIrwException; other exceptions,
                    // such as bad arguments to CreateParameter, reach the caller unchanged.
                    throw TraceEvent.TraceException(new ReadDataIrwException(DataAccess_Resource.ExcptMsg_ExecStpFailed, ex, true));
                }
            }

            return affectedRows;
        }

        /// <summary>
        /// Checks both arguments first, so a null dbInfo or empty name throws synchronously instead
        /// of faulting the task, then runs without cancellation.
        /// </summary>
        public Task<int> ExecuteStoredProcedureAsync(IDatabaseInfo dbInfo, string spname, params object[] arg)
        {
            if (dbInfo == null)
            {
                throw new ArgumentNullException(nameof(dbInfo));
            }

            if (string.IsNullOrEmpty(spname))
            {
                throw new ArgumentNullException(nameof(spname));
            }

            return this.ExecuteStoredProcedureAsync(dbInfo, spname, CancellationToken.None, arg);
        }

        public Task<int> ExecuteStoredProcedureAsync(IDatabaseInfo dbInfo, string spname, CancellationToken cancellationToken, params object[] arg)
        {
            // Outside a transaction the procedure runs on a new task with the default scheduler
            // and no parent attachment.
            if (!dbInfo.IsInActiveTransaction)
            {
                return Task.Factory.StartNew(() => this.ExecuteStoredProcedure(dbInfo, spname, cancellationToken, arg), cancellationToken);
            }

            // Inside an active transaction the call runs synchronously on the calling thread and
            // only its result is wrapped in a task.
            return this.ExecuteStoredProcedure(dbInfo, spname, cancellationToken, arg).AsTask();
        }

        public Task<DataTable> ExecuteStoredProcedureDTAsync(DataTable target, IDatabaseInfo dbInfo, string spname, CancellationToken cancellationToken, params object[] arg)
        {
            Guard.ArgumentNotNull(dbInfo, nameof(dbInfo));
            Guard.ArgumentNotNull(spname, nameof(spname));
            // A null target is replaced by a new table using the current culture, so a caller can
            // pass null and still get a table back.
            if (target == null)
            {
                target = new DataTable { Locale = CultureInfo.CurrentCulture };
            }

            return this.ExecuteStoredProcedureDTAsync(dbInfo, target, spname, cancellationToken, arg);
        }

        /// <summary>
        /// Always fills a fresh table using the current culture.
        /// </summary>
        public Task<DataTable> ExecuteStoredProcedureDTAsync(IDatabaseInfo dbInfo, string spname, CancellationToken cancellationToken, params object[] arg)
        {
            var target = new DataTable { Locale = CultureInfo.CurrentCulture };
            return this.ExecuteStoredProcedureDTAsync(target, dbInfo, spname, cancellationToken, arg);
        }

        /// <summary>
        /// Builds the procedure command with its arguments and the "Ret" parameter, then fills
        /// target through ReadDataAsync and completes with that same table instance.
        /// </summary>
        public Task<DataTable> ExecuteStoredProcedureDTAsync(IDatabaseInfo dbInfo, DataTable target, string spname, CancellationToken cancellationToken, params object[] arg)
        {
            SqlCommand cmd = CreateCommand(spname, CommandType.StoredProcedure);
            CreateParameter(cmd, arg);
            // A failed read is rethrown, so the returned task faults with the read's error instead
            // of completing with the partly filled target. If cancellationToken fires first, the
            // task is cancelled instead.
            return this.ReadDataAsync(dbInfo, target, cmd, cancellationToken).ContinueWith(t => { t.GetAwaiter().GetResult(); return target; }, cancellationToken);
        }

        /// <summary>
        /// Checks all three arguments synchronously before handing off, so null arguments throw at
        /// the call instead of faulting the returned task.
        /// </summary>
        public Task ReadDataAsync(IDatabaseInfo dbInfo, DataTable target, SqlCommand cmd, CancellationToken cancellationToken)
        {
            Guard.ArgumentNotNull(dbInfo, nameof(dbInfo));
            Guard.ArgumentNotNull(target, nameof(target));
            Guard.ArgumentNotNull(cmd, nameof(cmd));
            return this.ReadDataInternalAsync(dbInfo, target, cmd, cancellationToken);
        }

        public Task<int> ReadDataAsync(IDatabaseInfo dbInfo, DataSet targetDS, SqlCommand selectCommand, CancellationToken cancellationToken)
        {
            return this.ReadDataAsync(dbInfo, targetDS, null, selectCommand, cancellationToken);
        }

        /// <summary>
        /// Fills targetDS with every result set of selectCommand and returns the number of rows
        /// Fill reports. When tableMappingCollection is given, its mappings decide which DataTable
        /// each result set goes to.
        /// </summary>
        public Task<int> ReadDataAsync(IDatabaseInfo dbInfo, DataSet targetDS, DataTableMappingCollection tableMappingCollection, SqlCommand selectCommand, CancellationToken cancellationToken)
        {
            Guard.ArgumentNotNull(dbInfo, nameof(dbInfo));
            Guard.ArgumentNotNull(targetDS, "target");
            Guard.ArgumentNotNull(selectCommand, nameof(selectCommand));

            return Task.Factory.StartNew(() =>
            {
                int rowsRead;
                // A timeout of 0 means no command timeout, leaving time limits to the surrounding
                // scope and the token.
                selectCommand.CommandTimeout = 0;
                using (DataConnection dbConnection = new DataConnection(this, dbInfo))
                using (SqlDataAdapter adapter = new SqlDataAdapter(selectCommand))
                {
                    if (tableMappingCollection != null)
                    {
                        // The mappings are added to the adapter's own collection, which is
                        // disposed with the adapter when the fill ends.
                        adapter.TableMappings.AddRange(tableMappingCollection.Cast<DataTableMapping>().ToArray());
                    }

                    using (selectCommand.CreateTimeoutScope(TraceIrwID.ReadData))
                    {
                        // In a transaction the fill joins it; otherwise the command runs with no
                        // transaction.
                        SqlTransaction tx = dbInfo.IsInActiveTransaction ? dbInfo.TransactionInfo.GetTransaction() : null;
                        selectCommand.Transaction = tx;
                        selectCommand.Connection = dbConnection.Connection;
                        dbConnection.Open();
                        // Registering a callback on a token that is already cancelled runs it at
                        // once, closing the connection right away. The
                        // ThrowIfCancellationRequested below then stops Fill from starting on a
                        // closed connection.
                        using (cancellationToken.Register(() =>
                        {
                            // canceles all related queries
                            try
                            {
                                dbConnection.Close(true);
                            }
                            catch (ObjectDisposedException)
                            {
                            }
                            catch (InvalidOperationException)
                            {
                            }
                        }))
                        {
                            cancellationToken.ThrowIfCancellationRequested();
                            // Fill appends rows to the tables already in targetDS; it does not
                            // clear them first.
                            rowsRead = adapter.Fill(targetDS);
                        }
                    }
                }

                return rowsRead;
            }, cancellationToken, TaskCreationOptions.AttachedToParent, TaskScheduler.Default);
        }

        public Task<T> ReadStPAsync<T>(IDatabaseInfo dbInfo, string spname, CancellationToken cancellationToken, params object[] arg) where T : IBaseList
        {
            // Reads the procedure into a new table, then converts it to a T list through the
            // data-objects context of the metadata service chosen for dbInfo. A failed read makes
            // t.Result throw, which faults this task.
            return this.ExecuteStoredProcedureDTAsync(new DataTable(), dbInfo, spname, cancellationToken, arg)
                       .ContinueWith(t => this.CreateList<T>(this.GetMetaDataSpecificService(dbInfo).DataObjectsContext, t.Result), cancellationToken);
        }

        #endregion

        #region Internal Functions

        /// <summary>
        /// Every command starts with the default timeout from TimeoutCancelManager; the reader and
        /// read paths later override it with 0.
        /// </summary>
        internal static SqlCommand CreateCommand(string commandText, CommandType type)
        {
            Guard.ArgumentNotNullOrEmptyString(commandText, nameof(commandText));
            var newCommand = new SqlCommand
            {
                CommandType = type,
                CommandText = commandText,
                CommandTimeout = TimeoutCancelManager.DefaultIrwCommandTimeout,
            };
            return newCommand;
        }

        /// <summary>
        /// Lowest-level factory: the caller supplies the SqlDbType and size directly, with no type
        /// mapping.
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1062:ValidateArgumentsOfPublicMethods")]
        internal static SqlParameter CreateParameter(string parameterName, string columnName, object value, SqlDbType sqlDbType, int size, ParameterDirection direction)
        {
            var addParameter = new SqlParameter { ParameterName = parameterName, SqlDbType = sqlDbType, Size = size, Direction = direction };
            if (columnName != null)
            {
                addParameter.SourceColumn = columnName;
            }

            // A null value becomes DBNull with IsNullable set, except for a return-value
            // parameter, whose Value is left unset because the server fills it.
            if (value != null)
            {
                addParameter.Value = value;
            }
            else
            {
                if (direction != ParameterDirection.ReturnValue)
                {
                    addParameter.Value = DBNull.Value;
                    addParameter.IsNullable = true;
                }
            }

            return addParameter;
        }

        /// <summary>
        /// Walks arg and adds one or more parameters for each entry, then returns the "Ret"
        /// return-value parameter for stored procedures, or null for other command types.
        /// </summary>
        internal static SqlParameter CreateParameter(SqlCommand cmd, params object[] arg)
        {
            var param = default(SqlParameter);
            // A null command or an empty or null arg adds no argument parameters, but a
            // stored-procedure command still gets "Ret" below.
            if (cmd != null && (arg != null)
                && arg.Length > 0)
            {
                int i = 0;
                while (i < arg.Length)
                {
                    // A ready-made SqlParameter is added as is.
                    if (arg[i] is SqlParameter)
                    {
                        cmd.Parameters.Add(arg[i] as SqlParameter);
                        i += 1;
                        continue;
                    }

                    // Only an object whose exact runtime type is StpParam matches here; an
                    // instance of a derived type is tested by the checks below instead.
                    if (arg[i].GetType() == typeof(StpParam))
                    {
                        cmd.Parameters.Add(CreateParameter(arg[i] as StpParam));
                        i += 1;
                        continue;
                    }

                    // A collection of StpParam adds one parameter per element and uses up a single
                    // arg slot.
                    if (arg[i] is IEnumerable<StpParam>)
                    {
                        foreach // avoid use of foreach in outer loop for control variable 'i' modification possibility
                            (StpParam param2 in arg[i] as IEnumerable<StpParam>)
                        {
                            cmd.Parameters.Add(CreateParameter(param2));
                        }

                        i += 1;
                        continue;
                    }

                    // A single name-value pair is turned into an input parameter whose SqlDbType
                    // comes from the value's runtime type.
                    if (arg[i] is KeyValuePair<string, object>)
                    {
                        var kvp = (KeyValuePair<string, object>)arg[i];
                        cmd.Parameters.Add(CreateParameter(kvp.Key, kvp.Value, ParameterDirection.Input));
                        i += 1;
                        continue;
                    }

                    if (arg[i] is IEnumerable<KeyValuePair<string, object>>)
                    {
                        foreach // avoid use of foreach in outer loop for control variable 'i' modification possibility
                            (KeyValuePair<string, object> kvp in arg[i] as IEnumerable<KeyValuePair<string, object>>)
                        {
                            cmd.Parameters.Add(CreateParameter(kvp.Key, kvp.Value, ParameterDirection.Input));
                        }

                        i += 1;
                        continue;
                    }

                    // Any other entry is read as a name followed by its value, taking two slots.
                    // For example, ("@id", 5) adds @id as Int with size 4, and i moves from 0 to
                    // 2.
                    cmd.Parameters.Add(CreateParameter(arg[i].ToString(), arg[i + 1], ParameterDirection.Input));
                    i += 2;
                }
            }

            // "Ret" is appended after all argument parameters, with a null value and ReturnValue
            // direction, so it is left without DBNull.
            if (cmd != null && cmd.CommandType == CommandType.StoredProcedure)
            {
                param = CreateParameter("Ret", null, null, typeof(int), 0, ParameterDirection.ReturnValue);
                cmd.Parameters.Add(param);
            }

            return param;
        }

        [SuppressMessage("Microsoft.Design", "CA1062:ValidateArgumentsOfPublicMethods")]
        internal static SqlParameter CreateParameter(string parameterName, object value, ParameterDirection direction = ParameterDirection.Input)
        {
            // A null value has no runtime type, so it is treated as int, giving an Int parameter
            // of size 4 whose value is DBNull.
            return CreateParameter(parameterName, null, value, value == null ? typeof(int) : value.GetType(), 0, direction);
        }

        /// <summary>
        /// Maps a CLR type to its SqlDbType. The four integer types also force size to their byte
        /// width, so any size passed for them is ignored.
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1062:ValidateArgumentsOfPublicMethods")]
        internal static SqlParameter CreateParameter(string parameterName, string columnName, object value, Type type, int size, ParameterDirection direction)
        {
            Guard.ArgumentNotNullOrEmptyString(parameterName, nameof(parameterName));
            Guard.ArgumentNotNull(type, nameof(type));
            SqlDbType sqlDbType;

            if (type == typeof(byte))
            {
                sqlDbType = SqlDbType.TinyInt;
                size = 1;
            }
            else if (type == typeof(short))
            {
                sqlDbType = SqlDbType.SmallInt;
                size = 2;
            }
            else if (type == typeof(int))
            {
                sqlDbType = SqlDbType.Int;
                size = 4;
            }
            else if (type == typeof(long))
            {
                sqlDbType = SqlDbType.BigInt;
                size = 8;
            }
            else if (type == typeof(string))
            {
                // For strings, chars, binary and the other non-integer types, the caller's size is
                // kept; the simpler overloads pass 0.
                sqlDbType = SqlDbType.VarChar;
            }
            else if (type == typeof(char))
            {
                sqlDbType = SqlDbType.Char;
            }
            else if (type == typeof(DateTime))
            {
                sqlDbType = SqlDbType.DateTime;
            }
            else if (type == typeof(Guid))
            {
                sqlDbType = SqlDbType.UniqueIdentifier;
            }
            else if (type == typeof(bool))
            {
                sqlDbType = SqlDbType.Bit;
            }
            else if (type == typeof(decimal))
            {
                sqlDbType = SqlDbType.Decimal;
            }
            else if (type == typeof(double))
            {
                sqlDbType = SqlDbType.Float;
            }
            else if (type == typeof(float))
            {
                sqlDbType = SqlDbType.Real;
            }
            else if (type == typeof(byte[]))
            {
                sqlDbType = SqlDbType.Binary;
            }
            else
            {
                // Any type not listed, such as Nullable<int>, DateTimeOffset or an enum, is
                // rejected instead of being guessed.
                throw new IrwException(DataAccess_Resource.ExcptMsg_InvalidParam);
            }

            return CreateParameter(parameterName, columnName, value, sqlDbType, size, direction);
        }

        internal static SqlParameter CreateParameter(StpParam param)
        {
            // Precedence: an explicit SqlDbType wins, then an explicit Type, and only when both
            // are absent is the type inferred from the value.
            return param.SqlDbType.HasValue
                       ? CreateParameter(param.ParameterName, param.ColumnName, param.Value, param.SqlDbType.Value, param.Size, param.Direction)
                       : (param.Type != null ? CreateParameter(param.ParameterName, param.ColumnName, param.Value, param.Type, param.Size, param.Direction) : CreateParameter(param.ParameterName, param.Value, param.Direction));
        }

        private static string CreateParamString(SqlCommand command)
        {
            var paramListBuilder = new StringBuilder();
            // first becomes true after the first parameter is written, so a comma goes before
            // every later entry and never before the first one.
            var first = false;
            foreach (SqlParameter param in command.Parameters)
            {
                if (first)
                {
                    paramListBuilder.Append(",");
                }

                // Text and binary types carry their size in parentheses; others show only the
                // lower-cased type name.
                var paramType = IsDbTextType(param.SqlDbType) ? string.Format(CultureInfo.InvariantCulture, "{0}({1})", param.SqlDbType, param.Size) : string.Format(CultureInfo.InvariantCulture, "{0}", param.SqlDbType);
                paramListBuilder.AppendFormat(
                    CultureInfo.InvariantCulture,
                    "{0} {1}",
                    param.ParameterName,
                    paramType.ToLower());
                first = true;
            }

            return paramListBuilder.ToString();
        }

        private static string CreateParamValueString(SqlCommand command)
        {
            var paramBuilder = new StringBuilder();
            var first = false;
            foreach (SqlParameter param in command.Parameters)
            {
                if (first)
                {
                    paramBuilder.Append(",");
                }

                // A null Value formats as an empty string, so it shows as @a= or @b=''.
                var paramValue = IsDbTextType(param.SqlDbType) ? string.Format(CultureInfo.InvariantCulture, "'{0}'", param.Value) : string.Format(CultureInfo.InvariantCulture, "{0}", param.Value);
                paramBuilder.AppendFormat(
                    CultureInfo.InvariantCulture,
                    "{0}={1}",
                    param.ParameterName,
                    paramValue);
                first = true;
            }

            return paramBuilder.ToString();
        }

        /// <summary>
        /// Reports whether a failed command should be logged: only timeout or deadlock errors
        /// qualify, and never for commands that call the logging procedures themselves.
        /// </summary>
        private static bool ExceptionToLog(SqlException ex, SqlCommand command)
        {
            if (SuppressLogging(command))
            {
                return false;
            }

            return ex.IsTimeoutException() || ex.IsDeadlockException();
        }

        private static bool IsDbTextType(SqlDbType paramType)
        {
            // Binary is counted with the text types, so binary parameters also show their size and
            // have their values quoted in the strings built above.
            return paramType == SqlDbType.VarChar || paramType == SqlDbType.NVarChar || paramType == SqlDbType.Char || paramType == SqlDbType.NChar || paramType == SqlDbType.Text || paramType == SqlDbType.NText || paramType == SqlDbType.Binary;
        }

        /// <summary>
        /// Only the adapter is checked; any of the four commands may be null, which leaves that
        /// operation unset on the adapter.
        /// </summary>
        private static void PrepareAdapter(SqlDataAdapter adapter, SqlCommand selectCommand, SqlCommand insertCommand, SqlCommand updateCommand, SqlCommand deleteCommand)
        {
            Guard.ArgumentNotNull(adapter, nameof(adapter));
            adapter.SelectCommand = selectCommand;
            adapter.InsertCommand = insertCommand;
            adapter.UpdateCommand = updateCommand;
            adapter.DeleteCommand = deleteCommand;
        }

        /// <summary>
        /// Returns the "Ret" value as an int, or 0 when paramRet is null, as it is for
        /// non-procedure commands. It then copies every output and input-output value back into
        /// StpParam arguments whose names match.
        /// </summary>
        private static int ReadParameter(SqlParameter paramRet, SqlParameterCollection sqlParams, params object[] inParams)
        {
            int rowReturned = 0;
            if (paramRet != null)
            {
                // Convert.ToInt32 turns a null Value into 0.
                rowReturned = Convert.ToInt32(paramRet.Value, CultureInfo.CurrentCulture);
            }

            if (sqlParams != null)
            {
                // When inParams is null the filter rejects every parameter, so no write-back is
                // attempted.
                foreach (SqlParameter sqlParam in sqlParams.Cast<SqlParameter>()
                    .Where(sqlParam => (inParams != null) && ((sqlParam.Direction == ParameterDirection.InputOutput) || (sqlParam.Direction == ParameterDirection.Output))))
                {
                    for (int i = 0; i < inParams.Length; i++)
                    {
                        // Names are compared ignoring case, so "@Out" in the command updates an
                        // StpParam named "@out".
                        if (inParams[i] is StpParam)
                        {
                            var sp = inParams[i] as StpParam;
                            if (string.Equals(sp.ParameterName, sqlParam.ParameterName, StringComparison.InvariantCultureIgnoreCase))
                            {
                                sp.Value = sqlParam.Value;
                            }

                            continue;
                        }

                        // Collections of StpParam are searched too, so parameters passed as a list
                        // also receive their output values.
                        if (inParams[i] is IEnumerable<StpParam>)
                        {
                            foreach (StpParam sp in (inParams[i] as IEnumerable<StpParam>).Where(sp => string.Equals(sp.ParameterName, sqlParam.ParameterName, StringComparison.InvariantCultureIgnoreCase)))
                            {
                                sp.Value = sqlParam.Value;
                            }
                        }
                    }
                }
            }

            return rowReturned;
        }

        /// <summary>
        /// Matches anywhere in the command text, ignoring case, so a text command that mentions
        /// either name is also excluded from logging.
        /// </summary>
        private static bool SuppressLogging(SqlCommand cmd)
        {
            var statement = cmd.CommandText;
            return statement.IndexOf("p_p_DZS_CreateLogInfo", StringComparison.OrdinalIgnoreCase) > -1 || statement.IndexOf("sp_create_plan_guide", StringComparison.OrdinalIgnoreCase) > -1;
        }

        #endregion

        #region Private Functions

        /// <summary>
        /// Converts the table through DataTableToListService inside a trace scope; the scope is
        /// marked done only when the conversion returns without throwing.
        /// </summary>
        private T CreateList<T>(IDataObjectsContext docontext, DataTable table) where T : IBaseList
        {
            using (SimpleTraceScope traceScope = new SimpleTraceScope(DataAccessOPCodes.Internal.TableToList, typeof(T).Name))
            {
                T result = this.DataTableToListService.TableToList<T>(docontext, table);
                traceScope.Done();
                return result;
            }
        }

        private IMetaDataSpecificService GetMetaDataSpecificService(IDatabaseInfo dbInfo)
        {
            // The metadata service is resolved by the component name stored in dbInfo together
            // with the IMetaDataSpecificService interface.
            return this.SpecificImplementationManager.GetInstance(new SpecificImplementationIdentifier(dbInfo.SpecificServiceComponentName, typeof(IMetaDataSpecificService))) as IMetaDataSpecificService;
        }

        /// <summary>
        /// Writes the query text, its parameter declarations and values, duration and row count
        /// through a logging stored procedure. Any failure is recorded on the trace scope and
        /// swallowed.
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
        private void LogQuery(IDatabaseInfo dbInfo, SqlCommand command, long duration, int rowcount)
        {
            using (TraceScope traceScope = new TraceScope(DataAccessOPCodes.Internal.LogQuery))
            {
                try
                {
                    if (command == null)
                    {
                        return;
                    }

                    // A transaction in dbInfo is removed on a clone, so the log write runs outside
                    // the caller's transaction and the caller's dbInfo is left unchanged.
                    if (dbInfo.TransactionInfo != null)
                    {
                        dbInfo = DatabaseInfoCloningHelper.CloneWithoutTransaction(dbInfo);
                    }

                    // The returned task is disposed right away without waiting for it, so the log
                    // write can still be running when this method returns.
                    using (this.ExecuteStoredProcedureAsync(dbInfo, "[TORDEREL].[p_p_DZS_CreateLogInfoQueries]", DefaultErrorLogTimeout, true, "duration", duration, "rowcount", rowcount, "querytext", command.CommandText, "queryparm", CreateParamString(command), "queryparmvalues", CreateParamValueString(command)))
                    {
                    }

                    traceScope.Done();
                }
                catch (Exception ex)
                {
                    // Errors are only traced, so logging cannot make the caller's operation fail.
                    traceScope.Error(ex);
                }
            }
        }

        /// <summary>
        /// Logs a failed command twice: once as a query entry with -1 for both duration and row
        /// count, then as an error entry carrying the command text.
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
        private void LogSqlException(IDatabaseInfo dbInfo, SqlCommand command)
        {
            using (TraceScope traceScope = new TraceScope(DataAccessOPCodes.Internal.LogException))
            {
                try
                {
                    // This clone also strips the transaction, so LogQuery receives a dbInfo
                    // without one and does not clone it again.
                    if (dbInfo.TransactionInfo != null)
                    {
                        dbInfo = DatabaseInfoCloningHelper.CloneWithoutTransaction(dbInfo);
                    }

                    this.LogQuery(dbInfo, command, -1L, -1);
                    using (this.ExecuteStoredProcedureAsync(dbInfo, "[TORDEREL].[p_p_DZS_CreateLogInfo]", DefaultErrorLogTimeout, true, "AdditionalInfo", command.CommandText))
                    {
                    }

                    traceScope.Done();
                }
                catch (Exception ex)
                {
                    traceScope.Error(ex);
                }
            }
        }

        /// <summary>
        /// Starts ReadDataInternal on a new task and attaches continuations that close the trace
        /// scope. The returned task is the inner task, so callers see the original fault and not
        /// the wrapped exception traced here.
        /// </summary>
        private Task ReadDataInternalAsync(IDatabaseInfo dbInfo, DataTable target, SqlCommand cmd, CancellationToken cancellationToken)
        {
            // The scope is created on the calling thread and is disposed only by one of the two
            // continuations below.
            TraceScope scope = new TraceScope(DataAccessOPCodes.RecordSet.ReadDataInternal, "ReadDataInternalAsync");

            cmd.CommandTimeout = 0; // disable sql barking, since ReadDataInternal is bounded with connection timeout
            // A cancel before the task starts cancels it without running ReadDataInternal; the
            // failure continuation then still disposes the scope.
            var task = Task.Factory.StartNew(() => this.ReadDataInternal(dbInfo, target, cmd, cancellationToken), cancellationToken, TaskCreationOptions.None, TaskScheduler.Default);
            // Runs only when the read completed; NotOnFaulted and NotOnCanceled together leave
            // exactly that case.
            task.ContinueWith(_ =>
            {
                scope.Done();
                scope.Dispose();
            }, TaskContinuationOptions.NotOnFaulted | TaskContinuationOptions.NotOnCanceled | TaskContinuationOptions.ExecuteSynchronously);
            task.ContinueWith(e =>
            {
                // A cancelled task has no Exception, so it is traced as an
                // OperationCanceledException; a faulted one is traced with its innermost exception
                // wrapped in ReadDataIrwException.
                scope.Error(e.Exception == null ? new OperationCanceledException(cancellationToken) : new ReadDataIrwException(DataAccess_Resource.ExcptMsg_ExecReadDataTableFailed, e.Exception.GetBaseException()));
                scope.Dispose();
            }, TaskContinuationOptions.NotOnRanToCompletion | TaskContinuationOptions.ExecuteSynchronously);
            return task;
        }

        #endregion

        /// <summary>
        /// Shared by both statement-based reader methods when the statement creator builds their
        /// statements.
        /// </summary>
        private static readonly DataAccessVersionInfo StandardVersionInfo = new DataAccessVersionInfo(VersionType.Current, null);
    }
}
