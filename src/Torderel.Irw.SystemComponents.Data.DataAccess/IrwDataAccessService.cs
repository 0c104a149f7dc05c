/*
 * Reads, counts, checks and writes typed lists of data objects, runs ad-hoc statements and stored
 * procedures, and hands out raw readers, temporary tables, identifiers and transaction numbers.
 * Read and count calls build an SqlCommand from a filter, a statement or a ReadParam through the
 * lazily built statement creator, run it on the injected SQL service, and turn the resulting table
 * or reader into a list with the list service or the smart object factory. Writes go through
 * InTransaction, which joins the transaction the context already carries or opens, commits and
 * rolls back one of its own. Per-table insert, update and delete commands come from a shared
 * CommandContainer and carry the transaction's number. Each async member runs its synchronous twin
 * on the default task scheduler, or reports to a callback when it finishes.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Threading;
using System.Threading.Tasks;
using Torderel.Framework.ConfigurationModel;
using Torderel.Framework.Data.DataObjects;
using Torderel.Framework.Data.StatementManager;
using Torderel.Framework.Diagnostics;
using Torderel.Framework.ObjectBuilder;
using Torderel.Framework.PlugInModel;
using Torderel.Framework.ServiceModel;
using Torderel.Irw.Kernel;
using Torderel.Irw.SystemComponents.AppFrame.Interface;
using Torderel.Irw.SystemComponents.Data.Interface;
using Torderel.Irw.SystemComponents.Data.MetaData.Interface;

namespace Torderel.Irw.SystemComponents.Data.DataAccess
{
    /// <summary>
    /// The list-level data access: reads and writes typed lists, runs statements and stored
    /// procedures and keeps transactions in the context. It builds its statements with the
    /// <see cref="DataAccessServiceStatementCreator"/> and hands the execution on to the
    /// <see cref="ISqlDataAccessService"/>; nothing touches the database before a member is called.
    /// </summary>
    [Service(typeof(IDataAccessService), AddOnDemand = true)]
    public class IrwDataAccessService : IDataAccessService
    {
        #region Fields

        /// <summary>
        /// Shared by every read, count, exists and reader call that reads current data. The version
        /// type is Current and no range is given, so the creator builds a plain statement rather
        /// than a delta or an older-version statement.
        /// </summary>
        private static readonly DataAccessVersionInfo StandardVersionInfo = new DataAccessVersionInfo(VersionType.Current, null);

        /// <summary>
        /// PublicationOnly lets several threads build a creator at the same time on the first
        /// access; only one of them is kept and returned from then on, so the creator must be cheap
        /// and free of side effects to build.
        /// </summary>
        private readonly Lazy<DataAccessServiceStatementCreator> statementCreator;

        /// <summary>
        /// One container serves every write of this service instance; WriteTable asks it for fresh
        /// insert, update and delete commands on each call, stamped with the transaction number of
        /// that write.
        /// </summary>
        private readonly CommandContainer commands = new CommandContainer();

        /// <summary>
        /// Backing field for Setup; it stays null until the configuration sets it or the getter
        /// first reads it.
        /// </summary>
        private DataAccessServiceSetup setup;

        #endregion

        #region Constructor

        /// <summary>
        /// Only the implementation manager arrives through the constructor; the other services are
        /// property dependencies set afterwards, which is why nothing here may touch them yet.
        /// </summary>
        [InjectionConstructor]
        public IrwDataAccessService([ServiceDependency] ISpecificImplementationManager specificImplementationManager)
        {
            // Assigned before the lazy creator is set up, because the creator's factory reads this
            // property when it first runs.
            this.SpecificImplementationManager = specificImplementationManager;
            // Deferred: the injected properties it reads are set after the constructor.
            this.statementCreator = new Lazy<DataAccessServiceStatementCreator>(() => new DataAccessServiceStatementCreator(this.SpecificImplementationManager, this.ExtendedTypeCatalogService, this.StatementService), LazyThreadSafetyMode.PublicationOnly);
        }

        #endregion

        #region Properties

        /// <summary>
        /// Used for the metadata lookup of each database component and handed to the statement
        /// creator; it has no setter outside this class.
        /// </summary>
        private ISpecificImplementationManager SpecificImplementationManager { get; set; }

        [ServiceDependency]
        public ISqlDataAccessService SqlDataAccessService { get; set; }

        [ServiceDependency]
        public IDataTableToListService DataTableToListService { get; set; }

        [ServiceDependency]
        public IExtendedTypeCatalogService ExtendedTypeCatalogService { get; set; }

        [ServiceDependency]
        public IExtendedSqlStatementService StatementService { get; set; }

        /// <summary>
        /// When the configuration has no entry under this key, the framework supplies a default or
        /// new instance; the getter below covers the case where nothing was injected at all.
        /// </summary>
        [ConfigurationDependency(typeof(DataAccessServiceSetup), ConfigurationContextKey = "Torderel.IrwBasis.SystemComponents.Data.DataAccess", NotPresentBehavior = NotPresentBehavior.UseDefaultOrCreateNewInstance)]
        public DataAccessServiceSetup Setup
        {
            // The first read without an injected value creates a default setup and keeps it, so
            // Command always finds a StatementBuildingSetup to read Beautify from.
            get { return this.setup ?? (this.setup = new DataAccessServiceSetup()); }
            set { this.setup = value; }
        }

        /// <summary>
        /// Reading Value runs the factory on first use, by which time the injected catalog and
        /// statement services are set.
        /// </summary>
        private DataAccessServiceStatementCreator StatementCreator
        {
            get { return this.statementCreator.Value; }
        }

        #endregion

        #region Transactions

        /// <summary>
        /// The transaction is opened on the database first; only then is the returned context
        /// built, so a failing begin leaves no half-built context behind.
        /// </summary>
        public IContext StartTransaction(IContext context)
        {
            Guard.ArgumentNotNull(context, nameof(context));
            // The SQL service opens the transaction from the caller's context; nothing is
            // committed or rolled back here.
            IDataTransaction ta = this.SqlDataAccessService.BeginTransaction(context);
            // A clone keeps the caller's context as it was; only the returned copy carries the
            // transaction, so callers must go on with the returned context.
            Context result = (Context)((Context)context).Clone();
            // The transaction reaches later calls only through this DatabaseInfo, which is where
            // ActiveTransaction and InTransaction look for it.
            result.DatabaseInfo = (DatabaseInfo)ta.CreateDatabaseInfo();
            return result;
        }

        /// <summary>
        /// Expects the context StartTransaction returned; a context without an active transaction
        /// makes ActiveTransaction throw InvalidOperationException before anything is committed.
        /// </summary>
        public IContext SaveTransaction(IContext context)
        {
            Guard.ArgumentNotNull(context, nameof(context));
            ActiveTransaction(context).Commit();
            // The copy drops the transaction, so writes made with the returned context open and
            // commit transactions of their own again.
            return ((Context)context).CloneWithoutTransaction();
        }

        public IContext AbortTransaction(IContext context)
        {
            // Rolls back with the fixed reason text and otherwise behaves like the overload below.
            return AbortTransaction(context, "Aborted");
        }

        public IContext AbortTransaction(IContext context, string reason)
        {
            Guard.ArgumentNotNull(context, nameof(context));
            // The reason goes to the rollback unchanged; a context without an active transaction
            // throws before any rollback is tried.
            ActiveTransaction(context).Rollback(reason);
            return ((Context)context).CloneWithoutTransaction();
        }

        /// <summary>
        /// The number of the client's last transaction (u_irw_Transactions, where every write starts one); 0 when the
        /// client has written nothing yet.
        /// </summary>
        public int GetTransactionNumber(IDatabaseInfo dbInfo, int mdtId)
        {
            // MAX over no matching rows yields NULL, which is how a client with no writes shows
            // up.
            SqlCommand command = this.SqlDataAccessService.CreateCommand("SELECT MAX(TransNo) FROM TORDEREL.u_irw_Transactions WHERE MdtId = @mdtId", CommandType.Text);
            this.SqlDataAccessService.CreateParameter(command, "@mdtId", mdtId);
            object transNo = this.SqlDataAccessService.ExecuteScalar(dbInfo, command);
            // A NULL comes back as DBNull and maps to 0; otherwise the value is converted with the
            // invariant culture, for example a stored 57 returns 57.
            return transNo is DBNull || transNo == null ? 0 : Convert.ToInt32(transNo, System.Globalization.CultureInfo.InvariantCulture);
        }

        public int GetTransactionNumber(IContext context)
        {
            // Unlike the overload above this asks the context's DatabaseInfo rather than querying
            // u_irw_Transactions for a client.
            return context.DatabaseInfo.GetCurrentTransactionNumber();
        }

        public int GetConsistentTransactionNumber(IContext context)
        {
            // Requires an active transaction in the context and throws InvalidOperationException
            // otherwise; the number is the one that transaction writes with.
            return ActiveTransaction(context).TransactionNumber;
        }

        #endregion

        #region Temporary tables

        public ITempTable CreateTemporary<T>(Context context, string name, SmartDataObjectList<T> source) where T : SmartDataObject, new()
        {
            // The list's type name picks the table metadata that describes the columns of the
            // temporary table.
            ITableData metaData = MetaData(context.DatabaseInfo).Table(source.TypeName);
            // Filled creates the table and bulk-copies the list's items into it before the table
            // is returned.
            return Filled(new SmartListTempTable<T>(context, this.TempTableConnection(context), source, metaData, name, true));
        }

        public ITempTable CreateTemporary(Context context, string name, IList<int> source)
        {
            // Same path as the list overload, but for a plain list of integers with no metadata
            // lookup.
            return Filled(new IntListTempTable(this.TempTableConnection(context), source, name, true));
        }

        public ITempTable CreateTemporary(Context context, string name, IList<string> source)
        {
            // Same path for a plain list of strings.
            return Filled(new StringListTempTable(this.TempTableConnection(context), source, name, true));
        }

        /// <summary>
        /// A temporary table lives on a connection of its own, which it opens and keeps until it is disposed, and is
        /// filled there by a bulk copy in a transaction of its own; it is global, so the statements of the context read
        /// it on their connections.
        /// </summary>
        private SqlConnection TempTableConnection(Context context)
        {
            // Each call asks the SQL service for a connection for the context's database, so each
            // temporary table gets one of its own.
            return this.SqlDataAccessService.GetSqlConnection(context.DatabaseInfo);
        }

        private static TempTableBase Filled(TempTableBase table)
        {
            // The table must exist on its connection before the bulk copy, so CreateTable always
            // runs first.
            table.CreateTable();
            // If the copy throws, the exception leaves here and the created table is not returned
            // to the caller.
            table.CopyData();
            return table;
        }

        public Task<ITempTable> CreateTemporaryAsync<T>(Context context, string name, SmartDataObjectList<T> source, CancellationToken cancellationToken) where T : SmartDataObject, new()
        {
            // The synchronous build runs on a pool thread; the token only stops it if it has not
            // started yet.
            return Run(() => CreateTemporary(context, name, source), cancellationToken);
        }

        public Task<ITempTable> CreateTemporaryAsync(Context context, string name, IList<int> source, CancellationToken cancellationToken)
        {
            return Run(() => CreateTemporary(context, name, source), cancellationToken);
        }

        public Task<ITempTable> CreateTemporaryAsync(Context context, string name, IList<string> source, CancellationToken cancellationToken)
        {
            return Run(() => CreateTemporary(context, name, source), cancellationToken);
        }

        #endregion

        #region Identifiers and ids

        public int CreateIdentifier<T>(IDatabaseInfo dbInfo, int MdtId, int WJ) where T : IBaseList
        {
            // Draws a single identifier, the same as asking for a count of 1.
            return CreateIdentifier<T>(dbInfo, MdtId, WJ, 1);
        }

        /// <summary>
        /// Draws n identifiers of the list type for the client and fiscal year from the number pool
        /// "IRW_Data" (subpool: the list type's name, as p_p_dzs_SeqNum_StockUp raises it) and returns the first.
        /// </summary>
        public int CreateIdentifier<T>(IDatabaseInfo dbInfo, int MdtId, int WJ, int n) where T : IBaseList
        {
            // The procedure takes its arguments as name and value pairs; the subpool is the list
            // type's short name without namespace, so each list type numbers on its own within a
            // client and fiscal year.
            return this.SqlDataAccessService.ExecuteStoredProcedure(dbInfo, "TORDEREL.p_p_dzs_SeqNum_Next",
                "MdtId", MdtId, "WJ", WJ, "Pool", "IRW_Data", "SubPool", typeof(T).Name, "Count", n);
        }

        public Task<int> CreateIdentifierAsync<T>(IDatabaseInfo dbInfo, int mdtId, int fiscalYear, CancellationToken cancellationToken) where T : IBaseList
        {
            return Run(() => CreateIdentifier<T>(dbInfo, mdtId, fiscalYear), cancellationToken);
        }

        public Task<int> CreateIdentifierAsync<T>(IDatabaseInfo dbInfo, int mdtId, int fiscalYear, int n, CancellationToken cancellationToken) where T : IBaseList
        {
            return Run(() => CreateIdentifier<T>(dbInfo, mdtId, fiscalYear, n), cancellationToken);
        }

        /// <summary>
        /// The client id of the consultant and client number (and recycler number) from the clients of
        /// the accounting program; 0 when there is no such client.
        /// </summary>
        public int GetMdtId(IDatabaseInfo dbInfo, int bnr, int mnr, int recyclerNum)
        {
            // MIN picks one id when several administered rows match the same consultant, client
            // and recycler numbers, and yields NULL when none match.
            SqlCommand command = this.SqlDataAccessService.CreateCommand(
                "SELECT MIN(MdtId) FROM TORDEREL.v_irw_VerwaltMdtBereich WHERE BerNr = @bnr AND MandNr = @mnr AND RecyclerNr = @recyclerNr", CommandType.Text);
            this.SqlDataAccessService.CreateParameter(command, "@bnr", bnr, "@mnr", mnr, "@recyclerNr", recyclerNum);
            object mdtId = this.SqlDataAccessService.ExecuteScalar(dbInfo, command);
            // A NULL result maps to 0; any other value is unboxed as an int, so the column must
            // come back as int.
            return mdtId is DBNull || mdtId == null ? 0 : (int)mdtId;
        }

        public int GetAnlagWjId(IDatabaseInfo dbInfo, int mdtid, int wj)
        {
            throw new NotSupportedException("GetAnlagWjId: no statement or stored procedure for the fixed-asset fiscal year id exists in the data layer.");
        }

        /// <summary>
        /// The parameters of a stored procedure (schema.name or name), in their order, as the catalog names them.
        /// </summary>
        public object[] GetSTPParamsInfo(IDatabaseInfo dbInfo, string spname)
        {
            Guard.ArgumentNotNull(spname, nameof(spname));
            // The last dot splits schema from name, for example TORDEREL.p_p_dzs_SeqNum_Next gives
            // schema TORDEREL and name p_p_dzs_SeqNum_Next.
            int dot = spname.LastIndexOf('.');
            SqlCommand command = this.SqlDataAccessService.CreateCommand(
                "SELECT PARAMETER_NAME FROM INFORMATION_SCHEMA.PARAMETERS WHERE SPECIFIC_NAME = @name AND (@schema = '' OR SPECIFIC_SCHEMA = @schema) ORDER BY ORDINAL_POSITION", CommandType.Text);
            // Without a dot, dot is -1, so the whole text becomes the name and the schema
            // parameter is empty, which the statement treats as any schema.
            this.SqlDataAccessService.CreateParameter(command, "@name", spname.Substring(dot + 1), "@schema", dot < 0 ? string.Empty : spname.Substring(0, dot));
            var names = new List<object>();
            using (IDataReader reader = this.SqlDataAccessService.ExecuteReader(dbInfo, command))
            {
                // Rows come ordered by ORDINAL_POSITION, so the array lists the parameters in the
                // order the procedure declares them.
                while (reader.Read())
                {
                    names.Add(reader.GetValue(0));
                }
            }

            // An unknown procedure yields an empty array rather than an error.
            return names.ToArray();
        }

        public InternalDataAccessInfo GetInternalDataAccessInfo(IDatabaseInfo dbInfo)
        {
            // The overload without a flag asks for the non-ODBC form of the access information.
            return this.SqlDataAccessService.GetInternalDataAccessInfo(dbInfo, false);
        }

        public InternalDataAccessInfo GetInternalDataAccessInfo(IDatabaseInfo dbInfo, bool odbc)
        {
            return this.SqlDataAccessService.GetInternalDataAccessInfo(dbInfo, odbc);
        }

        public TemporalDataVersion GetTemporalDataVersionForRefreshInfo(IContext context)
        {
            // Both this and GetTemporalDataVersion return the version the context carries; neither
            // asks the database.
            return context.TemporalDataVersion;
        }

        public TemporalDataVersion GetTemporalDataVersion(IContext context)
        {
            return context.TemporalDataVersion;
        }

        #endregion

        #region Count and Exists

        public int Count<T>(IContext context, IFilter filter) where T : IBaseList
        {
            // The list statement is run in full and its rows are counted on the client side, so
            // the cost grows with the number of matching rows, not just with a COUNT.
            return CountRows(context.DatabaseInfo, ListCommand<T>(context, FilterParam(filter, ListType.DataObjectList), StandardVersionInfo, true));
        }

        public int Count(IContext context, ISelectStatement statement)
        {
            // The caller's statement is built as it stands, with no list-type version handling,
            // and its rows are counted the same way.
            return CountRows(context.DatabaseInfo, Command(statement));
        }

        public Task<int> CountAsync<T>(IContext context, IFilter filter, CancellationToken cancellationToken) where T : IBaseList
        {
            return Run(() => Count<T>(context, filter), cancellationToken);
        }

        public Task<int> CountAsync(IContext context, ISelectStatement statement, CancellationToken cancellationToken)
        {
            return Run(() => Count(context, statement), cancellationToken);
        }

        public bool Exists<T>(IContext context, IFilter filter) where T : IBaseList
        {
            // Uses the same statement as Count but reads at most one row, so it stops at the first
            // match.
            return HasRow(context.DatabaseInfo, ListCommand<T>(context, FilterParam(filter, ListType.DataObjectList), StandardVersionInfo, true));
        }

        public bool Exists(IContext context, IDataObject dataObject)
        {
            throw new NotSupportedException("Exists(context, dataObject): the data layer has no key filter built from a single data object.");
        }

        public bool Exists(IContext context, ISelectStatement statement)
        {
            // The statement is run as built; true as soon as it returns any row.
            return HasRow(context.DatabaseInfo, Command(statement));
        }

        public bool Exists(IDatabaseInfo dbInfo, ISelectStatement statement)
        {
            // Needs no context, only the database info, so no client or version handling is added
            // to the statement.
            return HasRow(dbInfo, Command(statement));
        }

        public Task<bool> ExistsAsync<T>(IContext context, IFilter filter, CancellationToken cancellationToken) where T : IBaseList
        {
            return Run(() => Exists<T>(context, filter), cancellationToken);
        }

        public Task<bool> ExistsAsync(IContext context, IDataObject dataObject, CancellationToken cancellationToken)
        {
            return Run(() => Exists(context, dataObject), cancellationToken);
        }

        public Task<bool> ExistsAsync(IContext context, ISelectStatement statement, CancellationToken cancellationToken)
        {
            return Run(() => Exists(context, statement), cancellationToken);
        }

        public Task<bool> ExistsAsync(IDatabaseInfo dbInfo, ISelectStatement statement, CancellationToken cancellationToken)
        {
            return Run(() => Exists(dbInfo, statement), cancellationToken);
        }

        #endregion

        #region Write

        public ServiceResultValueRefreshInfoBase<int> Write<T>(IContext context, T data) where T : IExtendedMappedDataObjectList
        {
            // Writes without a per-row callback.
            return Write(context, data, null);
        }

        public Task<ServiceResultValueRefreshInfoBase<int>> WriteAsync<T>(IContext context, T data, CancellationToken cancellationToken) where T : IExtendedMappedDataObjectList
        {
            return Run(() => Write(context, data), cancellationToken);
        }

        public ServiceResultValueRefreshInfoBase<int> Write<T>(IContext context, T data, DzsRowUpdatedCallback cb) where T : IExtendedMappedDataObjectList
        {
            // The list's DataTable and type name go to WriteTable, inside the context's
            // transaction or a new one; the result carries the number of rows written.
            return Result(InTransaction(context, ta => WriteTable(context, ta, data.DataContainer, data.TypeName, cb)));
        }

        public Task<ServiceResultValueRefreshInfoBase<int>> WriteAsync<T>(IContext context, T data, DzsRowUpdatedCallback cb, CancellationToken cancellationToken) where T : IExtendedMappedDataObjectList
        {
            return Run(() => Write(context, data, cb), cancellationToken);
        }

        public ServiceResultValueRefreshInfoBase<int> Write(IContext context, DataObjectList data, string typeName)
        {
            // Keeps the context's fiscal year and passes no callback.
            return Write(context, data, typeName, null, false);
        }

        public Task<ServiceResultValueRefreshInfoBase<int>> WriteAsync(IContext context, DataObjectList data, string typeName, CancellationToken cancellationToken)
        {
            return Run(() => Write(context, data, typeName), cancellationToken);
        }

        public ServiceResultValueRefreshInfoBase<int> Write(IContext context, DataObjectList data, string typeName, DzsRowUpdatedCallback cb)
        {
            return Write(context, data, typeName, cb, false);
        }

        public Task<ServiceResultValueRefreshInfoBase<int>> WriteAsync(IContext context, DataObjectList data, string typeName, DzsRowUpdatedCallback cb, CancellationToken cancellationToken)
        {
            return Run(() => Write(context, data, typeName, cb), cancellationToken);
        }

        public ServiceResultValueRefreshInfoBase<int> Write(IContext context, DataObjectList data, string typeName, DzsRowUpdatedCallback cb, bool ignoreWjInContext)
        {
            // With ignoreWjInContext the write runs with a copy whose fiscal year is switched off;
            // the caller's context is left alone.
            IContext writeContext = WriteContext(context, ignoreWjInContext);
            // The same write context serves both the transaction and the command building, so the
            // fiscal year setting reaches the commands.
            return Result(InTransaction(writeContext, ta => WriteTable(writeContext, ta, data.DataContainer, typeName, cb)));
        }

        public Task<ServiceResultValueRefreshInfoBase<int>> WriteAsync(IContext context, DataObjectList data, string typeName, DzsRowUpdatedCallback cb, CancellationToken cancellationToken, bool ignoreWjInContext)
        {
            return Run(() => Write(context, data, typeName, cb, ignoreWjInContext), cancellationToken);
        }

        public ServiceResultValueRefreshInfoBase<int> Write(IContext context, DataObjectSet dataObjectSet)
        {
            // Writes every list of the set with no callback and the context's fiscal year.
            return Write(context, dataObjectSet, null, false);
        }

        public Task<ServiceResultValueRefreshInfoBase<int>> WriteAsync(IContext context, DataObjectSet dataObjectSet, CancellationToken cancellationToken)
        {
            return Run(() => Write(context, dataObjectSet), cancellationToken);
        }

        public ServiceResultValueRefreshInfoBase<int> Write(IContext context, DataObjectSet dataObjectSet, DzsRowUpdatedCallback cb)
        {
            return Write(context, dataObjectSet, cb, false);
        }

        public Task<ServiceResultValueRefreshInfoBase<int>> WriteAsync(IContext context, DataObjectSet dataObjectSet, DzsRowUpdatedCallback cb, CancellationToken cancellationToken)
        {
            return Run(() => Write(context, dataObjectSet, cb), cancellationToken);
        }

        public ServiceResultValueRefreshInfoBase<int> Write(IContext context, DataObjectSet dataSet, DzsRowUpdatedCallback cb, bool ignoreWjInContext)
        {
            IContext writeContext = WriteContext(context, ignoreWjInContext);
            // All lists of the set are written in one transaction, so a failure in any list rolls
            // back the whole set when the transaction is the one InTransaction opened.
            return Result(InTransaction(writeContext, ta => WriteSet(writeContext, ta, dataSet, cb)));
        }

        public Task<ServiceResultValueRefreshInfoBase<int>> WriteAsync(IContext context, DataObjectSet dataSet, DzsRowUpdatedCallback cb, CancellationToken cancellationToken, bool ignoreWjInContext)
        {
            return Run(() => Write(context, dataSet, cb, ignoreWjInContext), cancellationToken);
        }

        public ServiceResultValueRefreshInfoBase<int> WriteList(IContext context, IList<IExtendedMappedDataObjectList> MapObjList, DzsRowUpdatedCallback cb)
        {
            // Every list shares one transaction; if one list fails, none of them stay written
            // unless the context's own transaction is committed later anyway.
            return Result(InTransaction(context, ta =>
            {
                int n = 0;
                foreach (IExtendedMappedDataObjectList list in MapObjList)
                {
                    n += WriteTable(context, ta, list.DataContainer, list.TypeName, cb);
                }
                // The total is the sum of the rows written for each list, for example 3 rows in
                // one list and 4 in another give 7.
                return n;
            }));
        }

        public ServiceResultValueRefreshInfoBase<int> WriteList(IContext context, IList<DataObjectSet> MapObjList, DzsRowUpdatedCallback cb)
        {
            return Result(InTransaction(context, ta =>
            {
                int n = 0;
                foreach (DataObjectSet set in MapObjList)
                {
                    // Each set adds the sum over its own lists to the total.
                    n += WriteSet(context, ta, set, cb);
                }
                return n;
            }));
        }

        public Task<ServiceResultValueRefreshInfoBase<int>> WriteListAsync(IContext context, IList<IExtendedMappedDataObjectList> mapObjList, DzsRowUpdatedCallback cb, CancellationToken cancellationToken)
        {
            return Run(() => WriteList(context, mapObjList, cb), cancellationToken);
        }

        public Task<ServiceResultValueRefreshInfoBase<int>> WriteListAsync(IContext context, IList<DataObjectSet> mapObjList, DzsRowUpdatedCallback cb, CancellationToken cancellationToken)
        {
            return Run(() => WriteList(context, mapObjList, cb), cancellationToken);
        }

        public ServiceResultValueRefreshInfoBase<int> InsertSmartEnumerable<T>(IContext context, IEnumerable<T> source, bool ignoreWjInContext) where T : SmartDataObject, new()
        {
            // The smart data object names its data object (the metadata's alias) in its DbInfo attribute.
            var dbInfo = (DbInfoAttribute)Attribute.GetCustomAttribute(typeof(T), typeof(DbInfoAttribute));
            // The attribute is checked before any metadata lookup or transaction, so a type
            // without it fails without touching the database.
            if (dbInfo == null)
            {
                throw new ArgumentException(typeof(T).Name + " names no data object (DbInfo attribute).", nameof(source));
            }

            IContext writeContext = WriteContext(context, ignoreWjInContext);
            // The alias from the attribute, not the list type's name, selects the table metadata
            // here.
            ITableData metaTable = MetaData(writeContext.DatabaseInfo).Table(dbInfo.Alias);
            // The reader turns the items into rows for the bulk insert and is given the
            // transaction's number; the bulk insert's count becomes the result value.
            return Result(InTransaction(writeContext, ta => this.SqlDataAccessService.BulkInsertData(ta, new SmartEnumerableDataReader<T>(writeContext, ta.TransactionNumber, metaTable, source), metaTable)));
        }

        public ServiceResultValueRefreshInfoBase<int> InsertSmartEnumerable<T>(IContext context, IEnumerable<T> source) where T : SmartDataObject, new()
        {
            return InsertSmartEnumerable(context, source, false);
        }

        public ServiceResultValueRefreshInfoBase<int> InsertSmartList<T>(IContext context, SmartDataObjectList<T> data) where T : SmartDataObject, new()
        {
            return InsertSmartList(context, data, false);
        }

        public ServiceResultValueRefreshInfoBase<int> InsertSmartList<T>(IContext context, SmartDataObjectList<T> data, bool ignoreWjInContext) where T : SmartDataObject, new()
        {
            IContext writeContext = WriteContext(context, ignoreWjInContext);
            // Unlike InsertSmartEnumerable the table is chosen by the list's TypeName, so no
            // attribute is needed.
            ITableData metaTable = MetaData(writeContext.DatabaseInfo).Table(data.TypeName);
            return Result(InTransaction(writeContext, ta => this.SqlDataAccessService.BulkInsertData(ta, new SmartEnumerableDataReader<T>(writeContext, ta.TransactionNumber, metaTable, data), metaTable)));
        }

        #endregion

        #region Delete

        public int Delete<T>(IContext context, IFilter filter) where T : IBaseList
        {
            // Deletes without a cancel manager, so the read part waits as long as it takes.
            return Delete<T>(context, filter, null);
        }

        public Task<int> DeleteAsync<T>(IContext context, IFilter filter, CancellationToken cancellationToken) where T : IBaseList
        {
            return Run(() => Delete<T>(context, filter), cancellationToken);
        }

        public int Delete<T>(IContext context, IFilter filter, ICancelManager cancelManager) where T : IBaseList
        {
            // The rows the filter selects are read, marked deleted and written back, so the
            // delete command of the table (with its version handling) does the work.
            IExtendedMappedDataObjectList list = Read<T>(context, filter, cancelManager) as IExtendedMappedDataObjectList;
            // Non-mapped list types are rejected only after the read has run, since the read
            // result decides the type check.
            if (list == null)
            {
                throw new NotSupportedException("Delete<" + typeof(T).Name + ">: only mapped data object lists carry the rows to delete.");
            }

            // Select() returns an array of the rows, so marking them deleted while looping does
            // not disturb the loop; the freshly read rows become Deleted rather than vanishing.
            foreach (DataRow row in list.DataContainer.Select())
            {
                row.Delete();
            }

            // The write sends only the delete command's rows; the result is the number of rows
            // deleted, inside the context's transaction or a new one.
            return InTransaction(context, ta => WriteTable(context, ta, list.DataContainer, list.TypeName, null));
        }

        #endregion

        #region Read

        public T Read<T>(IContext context, IFilter filter) where T : IBaseList
        {
            // The cast picks the overload taking a cancel manager rather than the one taking a
            // ReadParam.
            return Read<T>(context, filter, (ICancelManager)null);
        }

        public T Read<T>(IContext context, IFilter filter, ICancelManager cancelManager) where T : IBaseList
        {
            // The filter is wrapped into a ReadParam for an ordinary data object list.
            return Read<T>(context, FilterParam(filter, ListType.DataObjectList), cancelManager);
        }

        public Task<T> ReadAsync<T>(IContext context, IFilter filter, CancellationToken cancellationToken) where T : IBaseList
        {
            return Run(() => Read<T>(context, filter), cancellationToken);
        }

        public T Read<T>(IContext context, ReadParam param) where T : IBaseList
        {
            return Read<T>(context, param, (ICancelManager)null);
        }

        public T Read<T>(IContext context, ReadParam param, ICancelManager cancelManager) where T : IBaseList
        {
            // Reads current data for the context, with statementParam set to true; ReadList
            // supplies a waiting cancel manager when none is given.
            return ReadList<T>(context.DatabaseInfo, ListCommand<T>(context, param, StandardVersionInfo, true), cancelManager);
        }

        public Task<T> ReadAsync<T>(IContext context, ReadParam param, CancellationToken cancellationToken) where T : IBaseList
        {
            return Run(() => Read<T>(context, param), cancellationToken);
        }

        public T Read<T>(IDatabaseInfo dbInfo, ReadParam param) where T : IBaseList
        {
            return Read<T>(dbInfo, param, (ICancelManager)null);
        }

        public T Read<T>(IDatabaseInfo dbInfo, ReadParam param, ICancelManager cancelManager) where T : IBaseList
        {
            // Built without a context, so the statement carries no version handling and reads the
            // table as it stands.
            return ReadList<T>(dbInfo, Command(this.StatementCreator.CreateStatementWithoutVersion<T>(dbInfo, param)), cancelManager);
        }

        public Task<T> ReadAsync<T>(IDatabaseInfo dbInfo, ReadParam param, CancellationToken cancellationToken) where T : IBaseList
        {
            return Run(() => Read<T>(dbInfo, param), cancellationToken);
        }

        public T Read<T>(IContext context, ISelectStatement statement) where T : IBaseList
        {
            // Uses statementParam true, the same as the filter reads.
            return Read<T>(context, statement, null, true);
        }

        public T Read<T>(IContext context, ISelectStatement statement, ICancelManager cancelManager) where T : IBaseList
        {
            return Read<T>(context, statement, cancelManager, true);
        }

        public Task<T> ReadAsync<T>(IContext context, ISelectStatement statement, CancellationToken cancellationToken) where T : IBaseList
        {
            return Run(() => Read<T>(context, statement), cancellationToken);
        }

        public T Read<T>(IContext context, ISelectStatement statement, bool statementParam) where T : IBaseList
        {
            return Read<T>(context, statement, null, statementParam);
        }

        public T Read<T>(IContext context, ISelectStatement statement, ICancelManager cancelManager, bool statementParam) where T : IBaseList
        {
            // The statement is wrapped so the creator leaves it unchanged, and statementParam is
            // handed to the creator as given.
            return ReadList<T>(context.DatabaseInfo, ListCommand<T>(context, StatementParam(statement, ListType.DataObjectList), StandardVersionInfo, statementParam), cancelManager);
        }

        public Task<T> ReadAsync<T>(IContext context, ISelectStatement statement, bool statementParam, CancellationToken cancellationToken) where T : IBaseList
        {
            return Run(() => Read<T>(context, statement, statementParam), cancellationToken);
        }

        public T Read<T>(IDatabaseInfo dbInfo, ISelectStatement statement) where T : IBaseList
        {
            return Read<T>(dbInfo, statement, (ICancelManager)null);
        }

        public T Read<T>(IDatabaseInfo dbInfo, ISelectStatement statement, ICancelManager cancelManager) where T : IBaseList
        {
            // The caller's statement is run as built, with no list-type or version handling added.
            return ReadList<T>(dbInfo, Command(statement), cancelManager);
        }

        public Task<T> ReadAsync<T>(IDatabaseInfo dbInfo, ISelectStatement statement, CancellationToken cancellationToken) where T : IBaseList
        {
            return Run(() => Read<T>(dbInfo, statement), cancellationToken);
        }

        public T ReadAll<T>(IContext context) where T : IBaseList
        {
            return ReadAll<T>(context, null);
        }

        public T ReadAll<T>(IContext context, ICancelManager cancelManager) where T : IBaseList
        {
            // An empty ReadParam sets neither filter nor statement, so the creator's standard
            // statement for the list type is read.
            return Read<T>(context, new ReadParam(), cancelManager);
        }

        public Task<T> ReadAllAsync<T>(IContext context, CancellationToken cancellationToken) where T : IBaseList
        {
            return Run(() => ReadAll<T>(context), cancellationToken);
        }

        public T ReadSmartList<T>(IContext context, IFilter filter) where T : IBaseList
        {
            return ReadSmartList<T>(context, filter, null);
        }

        public T ReadSmartList<T>(IContext context, IFilter filter, ICancelManager cancelManager) where T : IBaseList
        {
            // Same statement as the filter read, but marked as a smart list and filled item by
            // item from a reader instead of through a DataTable.
            return ReadSmart<T>(context.DatabaseInfo, ListCommand<T>(context, FilterParam(filter, ListType.SmartList), StandardVersionInfo, true), cancelManager);
        }

        public Task<T> ReadSmartListAsync<T>(IContext context, IFilter filter, CancellationToken cancellationToken) where T : IBaseList
        {
            return Run(() => ReadSmartList<T>(context, filter), cancellationToken);
        }

        public T ReadSmartList<T>(IContext context, ISelectStatement statement) where T : IBaseList
        {
            return ReadSmartList<T>(context, statement, null);
        }

        public T ReadSmartList<T>(IContext context, ISelectStatement statement, ICancelManager cancelManager) where T : IBaseList
        {
            return ReadSmart<T>(context.DatabaseInfo, ListCommand<T>(context, StatementParam(statement, ListType.SmartList), StandardVersionInfo, true), cancelManager);
        }

        public Task<T> ReadSmartListAsync<T>(IContext context, ISelectStatement statement, CancellationToken cancellationToken) where T : IBaseList
        {
            return Run(() => ReadSmartList<T>(context, statement), cancellationToken);
        }

        public T ReadSmartList<T>(IDatabaseInfo dbInfo, ISelectStatement statement) where T : IBaseList
        {
            return ReadSmartList<T>(dbInfo, statement, null);
        }

        public T ReadSmartList<T>(IDatabaseInfo dbInfo, ISelectStatement statement, ICancelManager cancelManager) where T : IBaseList
        {
            // The statement is run as built and each row becomes a smart item through ReadSmart.
            return ReadSmart<T>(dbInfo, Command(statement), cancelManager);
        }

        public Task<T> ReadSmartListAsync<T>(IDatabaseInfo dbInfo, ISelectStatement statement, CancellationToken cancellationToken) where T : IBaseList
        {
            return Run(() => ReadSmartList<T>(dbInfo, statement), cancellationToken);
        }

        public T ReadStP<T>(IDatabaseInfo dbInfo, string spname, params object[] arg) where T : IBaseList
        {
            return ReadStP<T>(dbInfo, spname, (ICancelManager)null, arg);
        }

        public T ReadStP<T>(IDatabaseInfo dbInfo, string spname, ICancelManager cancelManager, params object[] arg) where T : IBaseList
        {
            // The SQL service has separate overloads with and without a cancel manager, so the
            // null check chooses between them rather than passing null on.
            DataTable table = cancelManager == null ? this.SqlDataAccessService.ExecuteStoredProcedureDT(dbInfo, spname, arg) : this.SqlDataAccessService.ExecuteStoredProcedureDT(dbInfo, spname, cancelManager, arg);
            // The table the procedure returns is turned into the list type with the data objects
            // context of the database's metadata.
            return this.DataTableToListService.TableToList<T>(MetaData(dbInfo).DataObjectsContext, table);
        }

        public Task<T> ReadStPAsync<T>(IDatabaseInfo dbInfo, string spname, CancellationToken cancellationToken, params object[] arg) where T : IBaseList
        {
            return Run(() => ReadStP<T>(dbInfo, spname, arg), cancellationToken);
        }

        public void ReadStPAsync<T>(IDatabaseInfo dbInfo, string spname, ICancelManager cancelManager, AsyncCallback<T> callback, params object[] arg) where T : IBaseList
        {
            // Runs ReadStP in the background; the callback gets the list, or the base exception
            // when the read fails.
            Callback(() => ReadStP<T>(dbInfo, spname, cancelManager, arg), callback);
        }

        public T ReadStPSmartList<T>(IDatabaseInfo dbInfo, string spname, params object[] arg) where T : IBaseList
        {
            return ReadStP<T>(dbInfo, spname, (ICancelManager)null, arg);
        }

        public T ReadStPSmartList<T>(IDatabaseInfo dbInfo, string spname, ICancelManager cancelManager, params object[] arg) where T : IBaseList
        {
            return ReadStP<T>(dbInfo, spname, cancelManager, arg);
        }

        public Task<T> ReadStPSmartListAsync<T>(IDatabaseInfo dbInfo, string spname, CancellationToken cancellationToken, params object[] arg) where T : IBaseList
        {
            return Run(() => ReadStPSmartList<T>(dbInfo, spname, arg), cancellationToken);
        }

        #endregion

        #region Delta and older versions

        public ServiceResultValueBase<T> ReadDelta<T>(Context context, DeltaReadingParam deltaParam, IExtendedSelectStatement statement) where T : IBaseList
        {
            return ReadDelta<T>(context, deltaParam, statement, null);
        }

        public ServiceResultValueBase<T> ReadDelta<T>(Context context, DeltaReadingParam deltaParam, IExtendedSelectStatement statement, ICancelManager cancelManager) where T : IBaseList
        {
            // A delta read goes through the same list path as other reads, only with the version
            // range from DeltaVersion instead of the standard version.
            return ReadVersion<T>(context, StatementParam(statement, ListType.DataObjectList), DeltaVersion(context, deltaParam), cancelManager);
        }

        public ServiceResultValueBase<T> ReadDelta<T>(Context context, DeltaReadingParam deltaParam, IFilter filter) where T : IBaseList
        {
            return ReadDelta<T>(context, deltaParam, filter, null);
        }

        public ServiceResultValueBase<T> ReadDelta<T>(Context context, DeltaReadingParam deltaParam, IFilter filter, ICancelManager cancelManager) where T : IBaseList
        {
            return ReadVersion<T>(context, FilterParam(filter, ListType.DataObjectList), DeltaVersion(context, deltaParam), cancelManager);
        }

        /// <summary>
        /// The versions a delta spans: from the version of the list to the client's last transaction (the statement's
        /// context adder takes a range).
        /// </summary>
        private DataAccessVersionInfo DeltaVersion(Context context, DeltaReadingParam deltaParam)
        {
            // The upper end is looked up in u_irw_Transactions for the context's client, so it
            // includes writes made after the list was read.
            var to = new TemporalDataVersion(GetTransactionNumber(context.DatabaseInfo, context.MdtId));
            // For example, a list read at version 40 while the client's last transaction is 57
            // gives the range 40 to 57 with the caller's delta type.
            return new DataAccessVersionInfo(deltaParam.DeltaType, new StatementManager.TemporalDataVersionRange(deltaParam.VersionOfList, to));
        }

        public Task<ServiceResultValueBase<T>> ReadDeltaAsync<T>(Context context, DeltaReadingParam deltaParam, IExtendedSelectStatement statement, CancellationToken cancellationToken) where T : IBaseList
        {
            return Run(() => ReadDelta<T>(context, deltaParam, statement), cancellationToken);
        }

        public Task<ServiceResultValueBase<T>> ReadDeltaAsync<T>(Context context, DeltaReadingParam deltaParam, IFilter filter, CancellationToken cancellationToken) where T : IBaseList
        {
            return Run(() => ReadDelta<T>(context, deltaParam, filter), cancellationToken);
        }

        public ServiceResultValueBase<T> ReadOlderVersion<T>(Context context, TemporalDataVersion versionToRead, IExtendedSelectStatement statement) where T : IBaseList
        {
            return ReadOlderVersion<T>(context, versionToRead, statement, null);
        }

        public Task<ServiceResultValueBase<T>> ReadOlderVersionAsync<T>(Context context, TemporalDataVersion versionToRead, IExtendedSelectStatement statement, CancellationToken cancellationToken) where T : IBaseList
        {
            return Run(() => ReadOlderVersion<T>(context, versionToRead, statement), cancellationToken);
        }

        public ServiceResultValueBase<T> ReadOlderVersion<T>(Context context, TemporalDataVersion versionToRead, IExtendedSelectStatement statement, ICancelManager cancelManager) where T : IBaseList
        {
            // Reads the list as it stood at the given version, through the same list path as
            // current reads.
            return ReadVersion<T>(context, StatementParam(statement, ListType.DataObjectList), new DataAccessVersionInfo(VersionType.Older, versionToRead), cancelManager);
        }

        public ServiceResultValueBase<T> ReadOlderVersion<T>(Context context, IFilter filter) where T : IBaseList
        {
            // Without an explicit version the context's own TemporalDataVersion is the version
            // read.
            return ReadOlderVersion<T>(context, context.TemporalDataVersion, filter, null);
        }

        public Task<ServiceResultValueBase<T>> ReadOlderVersionAsync<T>(Context context, IFilter filter, CancellationToken cancellationToken) where T : IBaseList
        {
            return Run(() => ReadOlderVersion<T>(context, filter), cancellationToken);
        }

        public ServiceResultValueBase<T> ReadOlderVersion<T>(Context context, IFilter filter, ICancelManager cancelManager) where T : IBaseList
        {
            return ReadOlderVersion<T>(context, context.TemporalDataVersion, filter, cancelManager);
        }

        public Task<ServiceResultValueBase<T>> ReadOlderVersionAsync<T>(Context context, TemporalDataVersion versionToRead, IFilter filter, CancellationToken cancellationToken) where T : IBaseList
        {
            return Run(() => ReadOlderVersion<T>(context, versionToRead, filter), cancellationToken);
        }

        public ServiceResultValueBase<T> ReadOlderVersion<T>(Context context, IExtendedSelectStatement statement) where T : IBaseList
        {
            return ReadOlderVersion<T>(context, context.TemporalDataVersion, statement, null);
        }

        public Task<ServiceResultValueBase<T>> ReadOlderVersionAsync<T>(Context context, IExtendedSelectStatement statement, CancellationToken cancellationToken) where T : IBaseList
        {
            return Run(() => ReadOlderVersion<T>(context, statement), cancellationToken);
        }

        public ServiceResultValueBase<T> ReadOlderVersion<T>(Context context, IExtendedSelectStatement statement, ICancelManager cancelManager) where T : IBaseList
        {
            return ReadOlderVersion<T>(context, context.TemporalDataVersion, statement, cancelManager);
        }

        public ServiceResultValueBase<T> ReadOlderVersion<T>(Context context, TemporalDataVersion versionToRead, IFilter filter) where T : IBaseList
        {
            return ReadOlderVersion<T>(context, versionToRead, filter, null);
        }

        public ServiceResultValueBase<T> ReadOlderVersion<T>(Context context, TemporalDataVersion versionToRead, IFilter filter, ICancelManager cancelManager) where T : IBaseList
        {
            return ReadVersion<T>(context, FilterParam(filter, ListType.DataObjectList), new DataAccessVersionInfo(VersionType.Older, versionToRead), cancelManager);
        }

        #endregion

        #region Stored procedures, readers and scalars

        public int ExecuteStoredProcedure(IDatabaseInfo dbInfo, string spname, params object[] arg)
        {
            // Handed to the SQL service unchanged; the result is whatever int it returns.
            return this.SqlDataAccessService.ExecuteStoredProcedure(dbInfo, spname, arg);
        }

        public Task<int> ExecuteStoredProcedureAsync(IDatabaseInfo dbInfo, string spname, CancellationToken cancellationToken, params object[] arg)
        {
            return Run(() => ExecuteStoredProcedure(dbInfo, spname, arg), cancellationToken);
        }

        public int ExecuteStoredProcedure(IDatabaseInfo dbInfo, string spname, ICancelManager cancelManager, params object[] arg)
        {
            return this.SqlDataAccessService.ExecuteStoredProcedure(dbInfo, spname, cancelManager, arg);
        }

        /// <summary>
        /// Starts the procedure and hands its pending result to a data access background worker, which the cancel
        /// manager may cancel while it waits, and which calls back on the caller's synchronization context.
        /// </summary>
        public void ExecuteStoredProcedureAsync(IDatabaseInfo dbInfo, string spname, ICancelManager cancelManager, AsyncCallback<int> callback, params object[] arg)
        {
            // The procedure is started before the worker runs; the worker only waits for the
            // pending result and reports it.
            new DataAccessBackgroundWorker<int>(callback, cancelManager).RunWorkerAsync(this.SqlDataAccessService.ExecuteStoredProcedureAsync(dbInfo, spname, arg));
        }

        public int ExecuteStoredProcedure(IContext context, string spname, params object[] arg)
        {
            // The context overloads use only the context's DatabaseInfo.
            return ExecuteStoredProcedure(context.DatabaseInfo, spname, arg);
        }

        public Task<int> ExecuteStoredProcedureAsync(IContext context, string spname, CancellationToken cancellationToken, params object[] arg)
        {
            return Run(() => ExecuteStoredProcedure(context, spname, arg), cancellationToken);
        }

        public int ExecuteStoredProcedure(IContext context, string spname, ICancelManager cancelManager, params object[] arg)
        {
            return ExecuteStoredProcedure(context.DatabaseInfo, spname, cancelManager, arg);
        }

        public IDataReader ExecuteReader(IDatabaseInfo dbInfo, string spname, params object[] arg)
        {
            // The reader stays open after the call; the caller must dispose it to close it.
            return this.SqlDataAccessService.ExecuteReader(dbInfo, spname, arg);
        }

        public Task<IDataReader> ExecuteReaderAsync(IDatabaseInfo dbInfo, string spname, CancellationToken cancellationToken, params object[] arg)
        {
            return Run(() => ExecuteReader(dbInfo, spname, arg), cancellationToken);
        }

        public IDataReader ExecuteReader(IDatabaseInfo dbInfo, string spname, ICancelManager cancelManager, params object[] arg)
        {
            return this.SqlDataAccessService.ExecuteReader(dbInfo, spname, cancelManager, arg);
        }

        public void ExecuteReaderAsync(IDatabaseInfo dbInfo, string spname, ICancelManager cancelManager, AsyncCallback<IDataReader> callback, params object[] arg)
        {
            Callback(() => ExecuteReader(dbInfo, spname, cancelManager, arg), callback);
        }

        public IDataReader ExecuteReader(IDatabaseInfo dbInfo, ISelectStatement statement)
        {
            return ExecuteReader(dbInfo, statement, null);
        }

        public Task<IDataReader> ExecuteReaderAsync(IDatabaseInfo dbInfo, ISelectStatement statement, CancellationToken cancellationToken)
        {
            return Run(() => ExecuteReader(dbInfo, statement), cancellationToken);
        }

        public IDataReader ExecuteReader(IDatabaseInfo dbInfo, ISelectStatement statement, ICancelManager cancelManager)
        {
            // Reader chooses the SQL service overload with or without a cancel manager.
            return Reader(dbInfo, Command(statement), cancelManager);
        }

        public void ExecuteReaderAsync(IDatabaseInfo dbInfo, ISelectStatement statement, ICancelManager cancelManager, AsyncCallback<IDataReader> callback)
        {
            Callback(() => ExecuteReader(dbInfo, statement, cancelManager), callback);
        }

        public IDataReader ExecuteReader<T>(IContext context, IFilter filter) where T : IBaseList
        {
            return ExecuteReader<T>(context, filter, (ICancelManager)null);
        }

        public IDataReader ExecuteReader<T>(IContext context, IFilter filter, ICancelManager cancelManager) where T : IBaseList
        {
            // Builds the same current-data statement as Read<T> with a filter, but returns the
            // open reader instead of a list.
            return Reader(context.DatabaseInfo, ListCommand<T>(context, FilterParam(filter, ListType.DataObjectList), StandardVersionInfo, true), cancelManager);
        }

        public Task<IDataReader> ExecuteReaderAsync<T>(IContext context, IFilter filter, CancellationToken cancellationToken) where T : IBaseList
        {
            return Run(() => ExecuteReader<T>(context, filter), cancellationToken);
        }

        public void ExecuteReaderAsync<T>(IContext context, IFilter filter, ICancelManager cancelManager, AsyncCallback<IDataReader> callback) where T : IBaseList
        {
            Callback(() => ExecuteReader<T>(context, filter, cancelManager), callback);
        }

        public IDataReader ExecuteReader<T>(IContext context, ISelectStatement statement) where T : IBaseList
        {
            return ExecuteReader<T>(context, statement, (ICancelManager)null);
        }

        public IDataReader ExecuteReader<T>(IContext context, ISelectStatement statement, ICancelManager cancelManager) where T : IBaseList
        {
            return Reader(context.DatabaseInfo, ListCommand<T>(context, StatementParam(statement, ListType.DataObjectList), StandardVersionInfo, true), cancelManager);
        }

        public Task<IDataReader> ExecuteReaderAsync<T>(IContext context, ISelectStatement statement, CancellationToken cancellationToken) where T : IBaseList
        {
            return Run(() => ExecuteReader<T>(context, statement), cancellationToken);
        }

        public void ExecuteReaderAsync<T>(IContext context, ISelectStatement statement, ICancelManager cancelManager, AsyncCallback<IDataReader> callback) where T : IBaseList
        {
            Callback(() => ExecuteReader<T>(context, statement, cancelManager), callback);
        }

        public IDataReader ExecuteReaderAll<T>(IContext context) where T : IBaseList
        {
            return ExecuteReaderAll<T>(context, null);
        }

        public IDataReader ExecuteReaderAll<T>(IContext context, ICancelManager cancelManager) where T : IBaseList
        {
            // The empty ReadParam gives the creator's standard statement for the list type, the
            // same as ReadAll.
            return Reader(context.DatabaseInfo, ListCommand<T>(context, new ReadParam(), StandardVersionInfo, true), cancelManager);
        }

        public Task<IDataReader> ExecuteReaderAllAsync<T>(IContext context, CancellationToken cancellationToken) where T : IBaseList
        {
            return Run(() => ExecuteReaderAll<T>(context), cancellationToken);
        }

        public void ExecuteReaderAllAsync<T>(IContext context, ICancelManager cancelManager, AsyncCallback<IDataReader> callback) where T : IBaseList
        {
            Callback(() => ExecuteReaderAll<T>(context, cancelManager), callback);
        }

        public object ExecuteScalar(IContext context, ISelectStatement statement)
        {
            return ExecuteScalar(context.DatabaseInfo, statement);
        }

        public Task<object> ExecuteScalarAsync(IContext context, ISelectStatement statement, CancellationToken cancellationToken)
        {
            return Run(() => ExecuteScalar(context, statement), cancellationToken);
        }

        public object ExecuteScalar(IContext context, string statement, params object[] arg)
        {
            // An ad-hoc text command; arg is handed on as the parameter list, in the same name and
            // value order that GetMdtId uses.
            SqlCommand command = this.SqlDataAccessService.CreateCommand(statement, CommandType.Text);
            this.SqlDataAccessService.CreateParameter(command, arg);
            return this.SqlDataAccessService.ExecuteScalar(context.DatabaseInfo, command);
        }

        public Task<object> ExecuteScalarAsync(IContext context, string statement, CancellationToken cancellationToken, params object[] arg)
        {
            return Run(() => ExecuteScalar(context, statement, arg), cancellationToken);
        }

        public Task<object> ExecuteScalarAsync(IDatabaseInfo dbInfo, ISelectStatement statement, CancellationToken cancellationToken)
        {
            return Run(() => ExecuteScalar(dbInfo, statement), cancellationToken);
        }

        public object ExecuteScalar(IDatabaseInfo dbInfo, ISelectStatement statement)
        {
            // Returns the first column of the first row as the SQL service reports it; no DBNull
            // mapping is done here.
            return this.SqlDataAccessService.ExecuteScalar(dbInfo, Command(statement));
        }

        #endregion

        #region ForEach and smart enumerables

        public int ForEach<T>(IContext context, ISelectStatement statement, Action<T> action) where T : SmartDataObject, new()
        {
            return ForEach(context, statement, action, null, null);
        }

        public int ForEach<T>(IContext context, ISelectStatement statement, Action<T> action, Predicate<T> filter) where T : SmartDataObject, new()
        {
            return ForEach(context, statement, action, filter, null);
        }

        public int ForEach<T>(IContext context, ISelectStatement statement, Action<T> action, ICancelManager cancelManager) where T : SmartDataObject, new()
        {
            return ForEach(context, statement, action, null, cancelManager);
        }

        public int ForEach<T>(IContext context, ISelectStatement statement, Action<T> action, Predicate<T> filter, ICancelManager cancelManager) where T : SmartDataObject, new()
        {
            // Counts only the items that reached the action, so items the filter drops are not
            // counted.
            int n = 0;
            // The using block disposes the enumerable, and with it the reader, even when the
            // action throws.
            using (ISmartEnumerable<T> items = GetSmartEnumerable(context, statement, filter, cancelManager, true))
            {
                foreach (T item in items)
                {
                    action(item);
                    n++;
                }
            }

            return n;
        }

        public ISmartEnumerable<T> GetSmartEnumerable<T>(IContext context, ISelectStatement statement, Predicate<T> filter) where T : SmartDataObject, new()
        {
            return GetSmartEnumerable(context, statement, filter, null, true);
        }

        public ISmartEnumerable<T> GetSmartEnumerable<T>(IContext context, ISelectStatement statement) where T : SmartDataObject, new()
        {
            return GetSmartEnumerable<T>(context, statement, null, null, true);
        }

        public ISmartEnumerable<T> GetSmartEnumerable<T>(IContext context, ISelectStatement statement, bool statementParam) where T : SmartDataObject, new()
        {
            return GetSmartEnumerable<T>(context, statement, null, null, statementParam);
        }

        public ISmartEnumerable<T> GetSmartEnumerable<T>(IContext context, ISelectStatement statement, Predicate<T> filter, bool statementParam) where T : SmartDataObject, new()
        {
            return GetSmartEnumerable(context, statement, filter, null, statementParam);
        }

        public ISmartEnumerable<T> GetSmartEnumerable<T>(IContext context, ISelectStatement statement, Predicate<T> filter, ICancelManager cancelManager, bool statementParam) where T : SmartDataObject, new()
        {
            // The statement is built as it stands, without list-type or version handling.
            SqlCommand command = Command(statement);
            IDataReader reader = cancelManager == null ? this.SqlDataAccessService.ExecuteReader(context.DatabaseInfo, command) : this.SqlDataAccessService.ExecuteReader(context.DatabaseInfo, command, cancelManager);
            // The returned object owns the reader; the caller must dispose it, or the reader stays
            // open.
            return new ReaderEnumerable<T>(reader, new SmartDataObjectEnumerable<T>(reader, filter, CancellationToken.None));
        }

        public Task<IEnumerable<T>> GetSmartEnumerableAsync<T>(IContext context, ISelectStatement statement, Predicate<T> filter, CancellationToken cancellationToken) where T : SmartDataObject, new()
        {
            return Run(() => (IEnumerable<T>)GetSmartEnumerable(context, statement, filter), cancellationToken);
        }

        public Task<IEnumerable<T>> GetSmartEnumerableAsync<T>(IContext context, ISelectStatement statement, CancellationToken cancellationToken) where T : SmartDataObject, new()
        {
            return Run(() => (IEnumerable<T>)GetSmartEnumerable<T>(context, statement), cancellationToken);
        }

        public Task<IEnumerable<T>> GetSmartEnumerableAsync<T>(DatabaseInfo databaseInfo, ISelectStatement statement, Predicate<T> filter, CancellationToken cancellationToken) where T : SmartDataObject, new()
        {
            return Run(() =>
            {
                // The reader is opened inside the task, so the caller's thread does not wait for
                // the query to start.
                IDataReader reader = this.SqlDataAccessService.ExecuteReader(databaseInfo, Command(statement));
                // The caller's token goes to the enumerable, so it can stop enumerating once the
                // token is cancelled.
                return (IEnumerable<T>)new ReaderEnumerable<T>(reader, new SmartDataObjectEnumerable<T>(reader, filter, cancellationToken));
            }, cancellationToken);
        }

        public Task<IEnumerable<T>> GetSmartEnumerableAsync<T>(DatabaseInfo databaseInfo, ISelectStatement statement, CancellationToken cancellationToken) where T : SmartDataObject, new()
        {
            return GetSmartEnumerableAsync<T>(databaseInfo, statement, null, cancellationToken);
        }

        public void GetSmartEnumerableAsync<T>(IContext context, ISelectStatement statement, AsyncCallback<IEnumerable<T>> callback) where T : SmartDataObject, new()
        {
            GetSmartEnumerableAsync(context, statement, null, null, callback);
        }

        public void GetSmartEnumerableAsync<T>(IContext context, ISelectStatement statement, ICancelManager cancelManager, AsyncCallback<IEnumerable<T>> callback) where T : SmartDataObject, new()
        {
            GetSmartEnumerableAsync(context, statement, null, cancelManager, callback);
        }

        public void GetSmartEnumerableAsync<T>(IContext context, ISelectStatement statement, Predicate<T> filter, ICancelManager cancelManager, AsyncCallback<IEnumerable<T>> callback) where T : SmartDataObject, new()
        {
            // The callback receives the open enumerable; disposing it, and so closing the reader,
            // falls to the callback.
            Callback(() => (IEnumerable<T>)GetSmartEnumerable(context, statement, filter, cancelManager, true), callback);
        }

        #endregion

        #region Private helpers

        /// <summary>
        /// A smart enumerable that owns the reader it enumerates and closes it when disposed.
        /// </summary>
        private sealed class ReaderEnumerable<T> : ISmartEnumerable<T> where T : SmartDataObject, new()
        {
            /// <summary>
            /// The open reader the items are read from; it is owned by this object.
            /// </summary>
            private readonly IDataReader reader;

            /// <summary>
            /// Built on the same reader, so enumeration only works while the reader is open.
            /// </summary>
            private readonly IEnumerable<T> items;

            public ReaderEnumerable(IDataReader reader, IEnumerable<T> items)
            {
                this.reader = reader;
                this.items = items;
            }

            public IEnumerator<T> GetEnumerator()
            {
                // Hands out the inner enumerator directly; no rows are buffered here.
                return this.items.GetEnumerator();
            }

            System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
            {
                return GetEnumerator();
            }

            public void Dispose()
            {
                // Disposing closes the reader, which ends every pending enumeration.
                this.reader.Dispose();
            }
        }

        private static Task<TResult> Run<TResult>(Func<TResult> work, CancellationToken cancellationToken)
        {
            // The token only cancels a task that has not started; TaskScheduler.Default keeps the
            // work off any ambient scheduler, such as a UI scheduler.
            return Task.Factory.StartNew(work, cancellationToken, TaskCreationOptions.None, TaskScheduler.Default);
        }

        /// <summary>Runs the work in the background and reports its result or error to the callback.</summary>
        private static void Callback<TResult>(Func<TResult> work, AsyncCallback<TResult> callback)
        {
            // The continuation runs on the default scheduler, so the callback runs on a pool
            // thread; a failure reaches it unwrapped, for example an SqlException rather than the
            // AggregateException around it.
            Task.Factory.StartNew(work).ContinueWith(t => callback(new CompletedEventArgs<TResult>(
                t.IsFaulted ? default(TResult) : t.Result,
                t.IsFaulted ? t.Exception.GetBaseException() : null,
                t.IsCanceled)), TaskScheduler.Default);
        }

        private static ReadParam FilterParam(IFilter filter, ListType listType)
        {
            // Only the filter is set; the statement is left for the creator to build.
            ReadParam param = new ReadParam { SqlInfo = new SqlParam { Filter = filter } };
            // The list type tells the creator and readers whether a data object list or a smart
            // list is wanted.
            param.ListInfo.ListType = listType;
            return param;
        }

        private static ReadParam StatementParam(ISelectStatement statement, ListType listType)
        {
            // Unlike FilterParam this also sets OriginalStatementMustnotbeChanged, so the caller's
            // statement object is passed with that flag on.
            ReadParam param = new ReadParam { SqlInfo = new SqlParam { Statement = statement, OriginalStatementMustnotbeChanged = true } };
            param.ListInfo.ListType = listType;
            return param;
        }

        private static IDataTransaction ActiveTransaction(IContext context)
        {
            // A context without DatabaseInfo counts the same as one without a transaction.
            IDataTransaction ta = context.DatabaseInfo == null ? null : context.DatabaseInfo.TransactionInfo;
            // A finished transaction, committed or rolled back, no longer counts as active and is
            // rejected too.
            if (ta == null || !ta.IsActive)
            {
                throw new InvalidOperationException("The context has no active transaction.");
            }

            return ta;
        }

        private static ServiceResultValueRefreshInfoBase<int> Result(int count)
        {
            // Only the value is set; the refresh information keeps its defaults.
            return new ServiceResultValueRefreshInfoBase<int> { Value = count };
        }

        /// <summary>A context whose fiscal year the write commands ignore (WjBegin -1) when asked.</summary>
        private static IContext WriteContext(IContext context, bool ignoreWjInContext)
        {
            // Without the flag the caller's own context is used, with no copy made.
            if (!ignoreWjInContext)
            {
                return context;
            }

            // Changing WjBegin on a clone keeps the caller's context unaltered for later calls.
            Context copy = (Context)((Context)context).Clone();
            copy.WjBegin = -1;
            return copy;
        }

        private SqlCommand Command(ISelectStatement statement)
        {
            // The setup decides whether the generated SQL is formatted for reading; the result of
            // the query is the same either way.
            return statement.BuildSqlCommand(this.Setup.StatementBuildingSetup.Beautify);
        }

        private SqlCommand ListCommand<T>(IContext context, ReadParam param, DataAccessVersionInfo versionInfo, bool statementParam) where T : IBaseList
        {
            // Every list read, count, exists and reader call builds its statement here, with the
            // version info and statementParam the caller chose.
            return Command(this.StatementCreator.CreateStatement<T>(context, param, versionInfo, statementParam));
        }

        /// <summary>A reader of the command; without the caller's cancel manager, under the command's own timeout.</summary>
        private IDataReader Reader(IDatabaseInfo dbInfo, SqlCommand command, ICancelManager cancelManager)
        {
            // The null check picks the SQL service overload instead of passing a null cancel
            // manager on.
            return cancelManager == null ? this.SqlDataAccessService.ExecuteReader(dbInfo, command) : this.SqlDataAccessService.ExecuteReader(dbInfo, command, cancelManager);
        }

        private IMetaDataSpecificService MetaData(IDatabaseInfo dbInfo)
        {
            // The metadata service is looked up per database component name; the as cast gives
            // null if the registered instance is of another type.
            return this.SpecificImplementationManager.GetInstance(new SpecificImplementationIdentifier(dbInfo.SpecificServiceComponentName, typeof(IMetaDataSpecificService))) as IMetaDataSpecificService;
        }

        private T ReadList<T>(IDatabaseInfo dbInfo, SqlCommand command, ICancelManager cancelManager) where T : IBaseList
        {
            // Calls itself once with an endless cancel manager, so the read below always has one.
            if (cancelManager == null)
            {
                // Reading needs a cancel manager; without the caller's one the read waits as long as it takes.
                using (TimeoutCancelManager infinite = TimeoutCancelManager.Infinite)
                {
                    // The using block disposes the temporary cancel manager after the list has
                    // been built.
                    return ReadList<T>(dbInfo, command, infinite);
                }
            }

            // A new table per read, filled by the SQL service and then converted, so no rows are
            // shared between reads.
            DataTable table = new DataTable();
            this.SqlDataAccessService.ReadData(dbInfo, table, command, cancelManager);
            return this.DataTableToListService.TableToList<T>(MetaData(dbInfo).DataObjectsContext, table);
        }

        /// <summary>A smart list of the list type with an item per row the command reads (properties by column name).</summary>
        private T ReadSmart<T>(IDatabaseInfo dbInfo, SqlCommand command, ICancelManager cancelManager) where T : IBaseList
        {
            // Same pattern as ReadList: a missing cancel manager is replaced by an endless one for
            // this one read.
            if (cancelManager == null)
            {
                using (TimeoutCancelManager infinite = TimeoutCancelManager.Infinite)
                {
                    return ReadSmart<T>(dbInfo, command, infinite);
                }
            }

            // The factory creates an empty list of the requested type, which hands out the new
            // items.
            T list = SmartDataObjectListFactory.Create<T>();
            using (IDataReader reader = this.SqlDataAccessService.ExecuteReader(dbInfo, command, cancelManager))
            {
                while (reader.Read())
                {
                    // Each row gets a new item from the list, is filled from the reader's current
                    // row and then added, so the list keeps the reader's order.
                    SmartDataObject item = (SmartDataObject)list.NewRow();
                    item.Init(reader);
                    list.Add(item);
                }
            }

            return list;
        }

        private ServiceResultValueBase<T> ReadVersion<T>(Context context, ReadParam param, DataAccessVersionInfo versionInfo, ICancelManager cancelManager) where T : IBaseList
        {
            // Wraps the list in a service result; reading works as in Read<T> with the given
            // version info.
            return new ServiceResultValueBase<T>(ReadList<T>(context.DatabaseInfo, ListCommand<T>(context, param, versionInfo, true), cancelManager));
        }

        private int CountRows(IDatabaseInfo dbInfo, SqlCommand command)
        {
            // Counts rows by reading them all, the way Count needs it.
            int n = 0;
            using (IDataReader reader = this.SqlDataAccessService.ExecuteReader(dbInfo, command))
            {
                while (reader.Read())
                {
                    n++;
                }
            }

            return n;
        }

        private bool HasRow(IDatabaseInfo dbInfo, SqlCommand command)
        {
            // Reads at most one row; disposing the reader ends the query without reading the rest.
            using (IDataReader reader = this.SqlDataAccessService.ExecuteReader(dbInfo, command))
            {
                return reader.Read();
            }
        }

        /// <summary>
        /// Runs the work in the context's transaction, or in a transaction of its own that is
        /// committed on success and rolled back on an error.
        /// </summary>
        private int InTransaction(IContext context, Func<IDataTransaction, int> work)
        {
            // Inside an active context transaction the work joins it and nothing is committed
            // here; the one who opened that transaction decides.
            if (context.DatabaseInfo != null && context.DatabaseInfo.IsInActiveTransaction)
            {
                return work(context.DatabaseInfo.TransactionInfo);
            }

            // Opened only when the context carries no active transaction.
            IDataTransaction ta = this.SqlDataAccessService.BeginTransaction(context);
            try
            {
                int n = work(ta);
                // The commit comes after the work returns, so a failed write is never committed; a
                // failing commit lands in the catch below.
                ta.Commit();
                return n;
            }
            catch (Exception ex)
            {
                // The rollback is tried only while the transaction is still active, so an already
                // finished transaction is not rolled back a second time.
                if (ta.IsActive)
                {
                    ta.Rollback(ex.Message);
                }

                // The bare throw keeps the original exception and its stack trace for the caller.
                throw;
            }
        }

        /// <summary>Writes the inserted, changed and deleted rows of a table with the table's commands.</summary>
        private int WriteTable(IContext context, IDataTransaction ta, DataTable table, string typeName, DzsRowUpdatedCallback cb)
        {
            // The type name chooses the table metadata the three commands are built from.
            ITableData metaTable = MetaData(context.DatabaseInfo).Table(typeName);
            // Read once so that the insert, update and delete commands all carry the same
            // transaction number.
            int transactionNumber = ta.TransactionNumber;
            // The SQL service applies each changed row with the matching command and calls the
            // callback as rows are written; its return value is the count of rows written.
            return this.SqlDataAccessService.UpdateData(ta, table,
                this.commands.CreateInsertCommand(context, this.SqlDataAccessService, metaTable, transactionNumber),
                this.commands.CreateUpdateCommand(context, this.SqlDataAccessService, metaTable, transactionNumber),
                this.commands.CreateDeleteCommand(context, this.SqlDataAccessService, metaTable, transactionNumber),
                cb);
        }

        private int WriteSet(IContext context, IDataTransaction ta, DataObjectSet dataSet, DzsRowUpdatedCallback cb)
        {
            int n = 0;
            // Lists are written in the order the set holds them, all in the same transaction.
            foreach (IDataObjectList list in dataSet.DataObjectLists)
            {
                n += WriteTable(context, ta, list.DataContainer, list.TypeName, cb);
            }

            return n;
        }

        #endregion
    }
}
