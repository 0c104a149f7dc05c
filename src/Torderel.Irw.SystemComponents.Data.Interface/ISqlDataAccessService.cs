using System;
using Torderel.Irw.Kernel;
using System.Data;
using System.Data.SqlClient;
using Torderel.Irw.SystemComponents.Data.MetaData.Interface;

namespace Torderel.Irw.SystemComponents.Data.Interface
{
    /// <summary>
    /// Interface for the Sql Data Access Service
    /// </summary>
    public interface ISqlDataAccessService
    {
        #region New Creation functions
        /// <summary>
        /// creates a new  Command
        /// </summary>
        /// <param name="commandText">sql-commandstring or stp-name</param>
        /// <param name="type">typeof command (text or stp)</param>
        /// <returns> Data.SqlClient.SqlCommand</returns>
        SqlCommand CreateCommand(string commandText, CommandType type);


        /// <summary>
        /// creates a new parameter
        /// </summary>
        /// <param name="parameterName">name of parameter</param>
        /// <param name="value">value of parameter</param>
        /// <returns>Data.SqlClient.SqlParameter</returns>
        SqlParameter CreateParameter(string parameterName, object value);

        /// <summary>
        /// creates a new parameter
        /// </summary>
        /// <param name="param">includes all relevant information for a stp parameter</param>
        /// <returns>Data.SqlClient.SqlParameter</returns>
        SqlParameter CreateParameter(StpParam param);

        /// <summary>
        /// creates a new parameter
        /// </summary>
        /// <param name="parameterName">name of parameter</param>
        /// <param name="value">value of parameter</param>
        /// <param name="direction">direction of the parameter</param>
        /// <returns>Data.SqlClient.SqlParameter</returns>
        SqlParameter CreateParameter(string parameterName, object value, ParameterDirection direction);

        /// <summary>
        /// creates a new parameter
        /// </summary>
        /// <param name="parameterName">name of parameter</param>
        /// <param name="value">value of parameter</param>
        /// <param name="size">size of parameter</param>
        /// <returns>Data.SqlClient.SqlParameter</returns>
        SqlParameter CreateParameter(string parameterName, object value, int size);

        /// <summary>
        /// creates a new parameter
        /// </summary>
        /// <param name="parameterName">parameter name</param>
        /// <param name="columnName">column name</param>
        /// <param name="type">type of parameter</param>
        /// <returns> Data.SqlClient.SqlParameter</returns>
        SqlParameter CreateParameter(string parameterName, string columnName, Type type);

        /// <summary>
        /// creates a new parameter
        /// </summary>
        /// <param name="parameterName">parameter name</param>
        /// <param name="columnName">column name</param>
        /// <param name="type">type of parameter</param>
        /// <param name="size">size of parameter, only used for exetended validation</param>
        /// <returns> Data.SqlClient.SqlParameter</returns>
        SqlParameter CreateParameter(string parameterName, string columnName, Type type, int size);

        /// <summary>
        /// creates a new parameter
        /// </summary>
        /// <param name="parameterName">parameter name</param>
        /// <param name="columnName">column name</param>
        /// <param name="type">type of parameter</param>
        /// <param name="value">value of parameter</param>
        /// <param name="size">size of parameter, only used for exetended validation</param>
        /// <param name="direction">direction of parameter</param>
        /// <returns>Data.SqlClient.SqlParameter</returns>
        SqlParameter CreateParameter(string parameterName, string columnName, object value, Type type, int size, ParameterDirection direction);

        /// <summary>
        /// creates a new parameter
        /// </summary>
        /// <param name="parameterName">parameter name</param>
        /// <param name="columnName">column name</param>
        /// <param name="value">value of parameter</param>
        /// <param name="sqlDbType">DbType of parameter</param>
        /// <param name="size">size of parameter, only used for extended validations</param>
        /// <param name="direction">direction of parameter</param>
        /// <returns>SqlClient.SqlParameter</returns>
        SqlParameter CreateParameter(string parameterName, string columnName, object value, SqlDbType sqlDbType, int size, ParameterDirection direction);

        /// <summary>
        /// creates a new parameter
        /// </summary>
        /// <param name="parameterName">name of parameter</param>
        /// <param name="field">field object of metadata</param>
        /// <returns>Data.SqlClient.SqlParameter</returns>
        SqlParameter CreateParameter(string parameterName, IFieldData field);

        /// <summary>
        /// creates a new parameter
        /// </summary>
        /// <param name="parameterName">name of parameter</param>
        /// <param name="field">field object of metadata</param>
        /// <param name="direction">direction of the parameter</param>
        /// <returns>Data.SqlClient.SqlParameter</returns>
        SqlParameter CreateParameter(string parameterName, IFieldData field, ParameterDirection direction);

        /// <summary>
        /// creates a new parameter
        /// </summary>
        /// <param name="parameterName">name of parameter</param>
        /// <param name="field">metadata field object</param>
        /// <param name="direction">direction of the parameter</param>
        /// <param name="rowVer">row version in a update statement</param>
        /// <returns>Data.SqlClient.SqlParameter</returns>
        SqlParameter CreateParameter(string parameterName, IFieldData field, ParameterDirection direction, DataRowVersion rowVer);

        /// <summary>
        /// creates a new parameter
        /// </summary>
        /// <param name="cmd">the database command object</param>
        /// <param name="arg">the fields for the command</param>
        /// <returns>Data.SqlClient.SqlParameter</returns>
        SqlParameter CreateParameter(SqlCommand cmd, params object[] arg);

        #endregion

        #region ExecuteScalar

        /// <summary>
        /// Execute_Scalar
        /// </summary>
        /// <param name="dbInfo">database information object</param>
        /// <param name="selectCommand">the database select command</param>
        /// <returns>the return object</returns>
        object ExecuteScalar(IDatabaseInfo dbInfo, SqlCommand selectCommand);

        /// <summary>
        /// Execute_Scalar_Cancel
        /// </summary>
        /// <param name="dbInfo">database information object</param>
        /// <param name="selectCommand">the database select command</param>
        /// <param name="cancelManager">Cancel manager used within execution</param>
        /// <returns>the return object</returns>
        object ExecuteScalar(IDatabaseInfo dbInfo, SqlCommand selectCommand, ICancelManager cancelManager);

        /// <summary>
        /// Read single value from an ODBC table using provided transaction
        /// </summary>
        /// <param name="ta">Transaction object</param>
        /// <param name="selectCommand">DB select command</param>
        /// <returns>A single result object</returns>
        object ExecuteScalar(IDataTransaction ta, SqlCommand selectCommand);

        /// <summary>
        /// Read single value asynchronously from a database. The actual execution will be done asynchronously.
        /// </summary>
        /// <param name="dbInfo">Database Information</param>
        /// <param name="selectCommand">Select Command</param>
        /// <returns>Asynchronous Result containing a single result object</returns>
        IAsyncResult<object> ExecuteScalarAsync(IDatabaseInfo dbInfo, SqlCommand selectCommand);

        #endregion

        #region ExecuteNonQuery

        /// <summary>
        /// annonymous sql executer
        /// </summary>
        /// <param name="dbInfo">IDatabaseInfo</param>
        /// <param name="dbCommand">SqlCommand</param>
        /// <returns>number of affected recoards</returns>
        int ExecuteNonQuery(IDatabaseInfo dbInfo, SqlCommand dbCommand);

        /// <summary>
        /// annonymous sql executer
        /// </summary>
        /// <param name="dbInfo">IDatabaseInfo</param>
        /// <param name="dbCommand">SqlCommand</param>
        /// <param name="cancelManager">Cancel manager</param>
        /// <returns>number of affected recoards</returns>
        int ExecuteNonQuery(IDatabaseInfo dbInfo, SqlCommand dbCommand, ICancelManager cancelManager);

        /// <summary>
        /// Execute Sql Command using transactional context
        /// </summary>
        /// <param name="ta">Transaction</param>
        /// <param name="dbCommand">Command</param>
        /// <returns>number of changed rows</returns>
        int ExecuteNonQuery(IDataTransaction ta, SqlCommand dbCommand);

        /// <summary>
        /// Asynchronously execute command which changes data.
        /// </summary>
        /// <param name="dbInfo">Database Information/Parameters</param>
        /// <param name="dbCommand">SQL command</param>
        /// <returns>Asynchonous result containing the number of affected rows.</returns>
        IAsyncResult<int> ExecuteNonQueryAsync(IDatabaseInfo dbInfo, SqlCommand dbCommand);

        #endregion

        #region ExecuteReader

        /// <summary>
        /// executes a reader object. This method uses the generic stored procedure databaseHelper
        /// </summary>
        /// <param name="dbInfo">database information object</param>
        /// <param name="sqlStmt">stoed procedure</param>
        /// <returns>IDataReader object</returns>
        IDataReader ExecuteReader(IDatabaseInfo dbInfo, string sqlStmt);

        /// <summary>
        /// Execute READER of an sql statement
        /// </summary>
        /// <param name="dbInfo">database information object</param>
        /// <param name="sqlStmt">SQL string to be executed</param>
        /// <param name="cancelManager">Cancel manager used within execution</param>
        /// <returns>IDataReader object</returns>
        IDataReader ExecuteReader(IDatabaseInfo dbInfo, string sqlStmt, ICancelManager cancelManager);

        /// <summary>
        /// Execute READER of an sql statement
        /// </summary>
        /// <param name="dbInfo">database information object</param>
        /// <param name="sqlStmt">SQL string to be executed</param>
        /// <param name="behavior">Describes the results of a query and its effect on the database</param>
        /// <param name="cancelManager">Cancel manager used within execution</param>
        /// <returns>IDataReader object</returns>
        IDataReader ExecuteReader(IDatabaseInfo dbInfo, string sqlStmt, CommandBehavior behavior, ICancelManager cancelManager);

        /// <summary>
        /// ExecuteReader
        /// </summary>
        /// <param name="dbInfo">database information object</param>
        /// <param name="cmd">Sqlcommand object</param>
        /// <returns>IDataReader object</returns>
        IDataReader ExecuteReader(IDatabaseInfo dbInfo, SqlCommand cmd);

        /// <summary>
        /// ExecuteReader
        /// </summary>
        /// <param name="dbInfo">database information object</param>
        /// <param name="cmd">Sqlcommand object</param>
        /// <param name="cancelManager">Cancel manager used within execution</param>
        /// <returns>IDataReader object</returns>
        IDataReader ExecuteReader(IDatabaseInfo dbInfo, SqlCommand cmd, ICancelManager cancelManager);

        /// <summary>
        /// ExecuteReader
        /// </summary>
        /// <param name="dbInfo">database information object</param>
        /// <param name="cmd">Sqlcommand object</param>
        /// <param name="behavior">Describes the results of a query and its effect on the database</param>
        /// <param name="cancelManager">Cancel manager used within execution</param>
        /// <returns>IDataReader object</returns>
        IDataReader ExecuteReader(IDatabaseInfo dbInfo, SqlCommand cmd, CommandBehavior behavior, ICancelManager cancelManager);

        /// <summary>
        /// executes a reader object
        /// </summary>
        /// <param name="dbInfo">database information object</param>
        /// <param name="spname">procedure name</param>
        /// <param name="arg">parameter list</param>
        /// <returns>IDataReader object</returns>
        IDataReader ExecuteReader(IDatabaseInfo dbInfo, string spname, params object[] arg);

        /// <summary>
        /// executes a reader object
        /// </summary>
        /// <param name="dbInfo">database information object</param>
        /// <param name="spname">procedure name</param>
        /// <param name="cancelManager">Cancel manager used within execution</param>
        /// <param name="arg">parameter list</param>
        /// <returns>IDataReader object</returns>
        IDataReader ExecuteReader(IDatabaseInfo dbInfo, string spname, ICancelManager cancelManager, params object[] arg);

        /// <summary>
        /// executes a reader object
        /// </summary>
        /// <param name="dbInfo">database information object</param>
        /// <param name="spname">procedure name</param>
        /// <param name="behavior">Describes the results of a query and its effect on the database</param>
        /// <param name="cancelManager">Cancel manager used within execution</param>
        /// <param name="arg">parameter list</param>
        /// <returns>IDataReader object</returns>
        IDataReader ExecuteReader(IDatabaseInfo dbInfo, string spname, CommandBehavior behavior, ICancelManager cancelManager, params object[] arg);

        /// <summary>
        /// Asynchronously execute a command producing a reader object
        /// </summary>
        /// <param name="dbInfo">Database Information/Parameters</param>
        /// <param name="cmd">SQL Command</param>
        /// <returns>Asynchonous result containing reader object</returns>
        IAsyncResult<IDataReader> ExecuteReaderAsync(IDatabaseInfo dbInfo, SqlCommand cmd);

        /// <summary>
        /// Asynchronously execute a command producing a reader object
        /// </summary>
        /// <param name="dbInfo">Database Information/Parameters</param>
        /// <param name="sqlStmt">SQL Statement</param>
        /// <returns>Asynchonous result containing reader object</returns>
        IAsyncResult<IDataReader> ExecuteReaderAsync(IDatabaseInfo dbInfo, string sqlStmt);

        /// <summary>
        /// Asynchronously execute a stored procedure producing a reader object
        /// </summary>
        /// <param name="dbInfo">Database Information/Parameters</param>
        /// <param name="spname">Stored Procedure Name</param>
        /// <param name="arg">Arguments</param>
        /// <returns>Asynchonous result containing reader object</returns>
        IAsyncResult<IDataReader> ExecuteReaderAsync(IDatabaseInfo dbInfo, string spname, params object[] arg);

        #endregion

        #region ReadData

        /// <summary>
        /// Read data into target table
        /// </summary>
        /// <param name="dbInfo">Database Information Object</param>
        /// <param name="targetDT">Target table to be filled</param>
        /// <param name="selectCommand">Selection command</param>
        /// <returns>Number of rows read</returns>
        int ReadData(IDatabaseInfo dbInfo, DataTable targetDT, SqlCommand selectCommand);

        /// <summary>
        /// Read data into target table
        /// </summary>
        /// <param name="dbInfo">Database Information Object</param>
        /// <param name="targetDT">Target table to be filled</param>
        /// <param name="selectCommand">Selection command</param>
        /// <param name="cancelManager">Cancel manager to be used for database access</param>
        /// <returns>Number of rows read</returns>
        int ReadData(IDatabaseInfo dbInfo, DataTable targetDT, SqlCommand selectCommand, ICancelManager cancelManager);

        /// <summary>
        /// Read data into target DataSet
        /// </summary>
        /// <param name="dbInfo">Database Information Object</param>
        /// <param name="targetDS">Target Dataset to be filled</param>
        /// <param name="selectCommand">Selection command</param>
        /// <returns>Number of rows read</returns>
        int ReadData(IDatabaseInfo dbInfo, DataSet targetDS, SqlCommand selectCommand);

        /// <summary>
        /// Read data into target table
        /// </summary>
        /// <param name="dbInfo">Database Information Object</param>
        /// <param name="targetDS">Target DataSet to be filled</param>
        /// <param name="tableMappingCollection">Table mapping collection</param>
        /// <param name="selectCommand">Selection command</param>
        /// <returns>Number of rows read</returns>
        int ReadData(IDatabaseInfo dbInfo, DataSet targetDS, System.Data.Common.DataTableMappingCollection tableMappingCollection, SqlCommand selectCommand);

        /// <summary>
        /// Read data into target table. The actual reading will be done asynchronously.(real stp)
        /// </summary>
        /// <param name="dbInfo">Database Information Object</param>
        /// <param name="target">Target table to be filled</param>
        /// <param name="cmd">Selection command</param>
        /// <returns>IAsyncResult({int result})</returns>
        IAsyncResult<int> ReadDataAsync(IDatabaseInfo dbInfo, DataTable target, SqlCommand cmd);

        #endregion

        #region UpdateData

        /// <summary>
        /// Update target table according to its rows
        /// </summary>
        /// <param name="ta">Transactional context</param>
        /// <param name="dt">Table to be updated - rows contain modification flags</param>
        /// <param name="insertCommand">Command inserting rows (added rows)</param>
        /// <param name="updateCommand">Command updating rows</param>
        /// <param name="deleteCommand">Command deleting rows (modification sets these rows to deleted)</param>
        /// <param name="cb">RowsUpdated delegate</param>
        /// <returns>Number of rows syncronized</returns>
        int UpdateData(IDataTransaction ta, DataTable dt, SqlCommand insertCommand, SqlCommand updateCommand, SqlCommand deleteCommand, DzsRowUpdatedCallback cb);

        /// <summary>
        /// Update target table according to its rows in a bulk way (grouping same actions).
        /// CAUTION!!! All updates are detected as updates (no insert and deletion).
        /// </summary>
        /// <param name="ta">Transactional context</param>
        /// <param name="dt">Table to be updated - rows contain modification flags</param>
        /// <param name="insertCommand">Command inserting rows (added rows)</param>
        /// <param name="bulkUpdateCommand">Command updating rows (grouping)</param>
        /// <param name="deleteCommand">Command deleting rows (modification sets these rows to deleted)</param>
        /// <param name="bulkUpdateDataFactory">Function creating parameter for bulk update from DataRows</param>
        /// <param name="cb">RowsUpdated delegate</param>
        /// <returns>Number of rows syncronized</returns>
        int UpdateDataBulk(IDataTransaction ta, DataTable dt, SqlCommand insertCommand, SqlCommand bulkUpdateCommand,
                                  SqlCommand deleteCommand, Func<DataRow[], object> bulkUpdateDataFactory, DzsRowUpdatedCallback cb);

        #endregion

        #region BulkCopy

        /// <summary>
        /// Bulk Insert Data from system data reader to database table
        /// </summary>
        /// <param name="tx">Transaction</param>
        /// <param name="source">source from which rows are read</param>
        /// <param name="destination">target table</param>
        /// <returns>number of inserted rows</returns>
        int BulkInsertData(IDataTransaction tx, IDataReader source, ITableData destination);

        #endregion

        #region ExecuteStoredProcedure

        /// <summary>
        /// annonymous sql executer
        /// </summary>
        /// <param name="connection">connection</param>
        /// <param name="spname">db procudure name</param>
        /// <param name="arg">parameter list</param>
        /// <returns>affected number of rows</returns>
        int ExecuteStoredProcedure(SqlConnection connection, string spname, params object[] arg);

        /// <summary>
        /// annonymous sql executer
        /// </summary>
        /// <param name="dbInfo">Database information object</param>
        /// <param name="spname">db procudure name</param>
        /// <param name="arg">parameter list</param>
        /// <returns>affected number of rows</returns>
        int ExecuteStoredProcedure(IDatabaseInfo dbInfo, string spname, params object[] arg);

        /// <summary>
        /// annonymous sql executer
        /// </summary>
        /// <param name="dbInfo">Database information object</param>
        /// <param name="spname">db procudure name</param>
        /// <param name="cancelManager">Cancel manager used when executing the DB Command</param>
        /// <param name="arg">parameter list</param>
        /// <returns>affected number of rows</returns>
        int ExecuteStoredProcedure(IDatabaseInfo dbInfo, string spname, ICancelManager cancelManager, params object[] arg);

        /// <summary>
        /// annonymous sql executer
        /// </summary>
        /// <param name="ta">Transaction context</param>
        /// <param name="spname">db procudure name</param>
        /// <param name="arg">parameter list</param>
        /// <returns>affected number of rows</returns>
        int ExecuteStoredProcedure(IDataTransaction ta, string spname, params object[] arg);

        /// <summary>
        /// Execute a stored procedure asynchronously.
        /// </summary>
        /// <param name="dbInfo">Database Information/Parameters</param>
        /// <param name="spname">Stored Procedure Name</param>
        /// <param name="arg">Arguments</param>
        /// <returns>Asynchonous result containing the number of affected rows.</returns>
        IAsyncResult<int> ExecuteStoredProcedureAsync(IDatabaseInfo dbInfo, string spname, params object[] arg);

        /// <summary>
        /// annonymous sql executer with return datatable
        /// </summary>
        /// <param name="dt">datatable for filling</param>
        /// <param name="dbInfo">database information object</param>
        /// <param name="spname">db procudure name</param>
        /// <param name="arg">parameter list</param>
        /// <returns>datatable</returns>
        DataTable ExecuteStoredProcedureDT(DataTable dt, IDatabaseInfo dbInfo, string spname, params object[] arg);

        /// <summary>
        /// annonymous sql executer with return datatable
        /// </summary>
        /// <param name="dt">datatable for filling</param>
        /// <param name="dbInfo">database information object</param>
        /// <param name="spname">db procudure name</param>
        /// <param name="arg">parameter list</param>
        /// <param name="cancelManager">Cancel manager used within function</param>
        /// <returns>datatable</returns>
        DataTable ExecuteStoredProcedureDT(DataTable dt, IDatabaseInfo dbInfo, string spname, ICancelManager cancelManager, params object[] arg);

        /// <summary>
        /// Execute a stored procedure returning a datatable
        /// </summary>
        /// <param name="dbInfo">database information object</param>
        /// <param name="spname">db procudure name</param>
        /// <param name="arg">parameter list</param>
        /// <returns>datatable</returns>
        DataTable ExecuteStoredProcedureDT(IDatabaseInfo dbInfo, string spname, params object[] arg);

        /// <summary>
        /// Execute a stored procedure returning a datatable
        /// </summary>
        /// <param name="dbInfo">database information object</param>
        /// <param name="spname">db procudure name</param>
        /// <param name="cancelManager">Cancel manager used within function</param>
        /// <param name="arg">parameter list</param>
        /// <returns>datatable</returns>
        DataTable ExecuteStoredProcedureDT(IDatabaseInfo dbInfo, string spname, ICancelManager cancelManager, params object[] arg);

        /// <summary>
        /// Asynchronously execute a stored procedure returning a datatable
        /// </summary>
        /// <param name="dbInfo">Database information object</param>
        /// <param name="spname">db procudure name</param>
        /// <param name="arg">Arguments of Stored Procedure</param>
        /// <param name="dt">Datatable to be filled from result</param>
        /// <returns>Asynchonous Result containing the filled datatable.</returns>
        IAsyncResult<DataTable> ExecuteStoredProcedureDTAsync(DataTable dt, IDatabaseInfo dbInfo, string spname, params object[] arg);

        #endregion

        #region GetVersionFromVersiondat

        /// <summary>
        /// Read the version from the table versiondat
        /// </summary>
        /// <param name="dbInfo">DatabaseInformation</param>
        /// <param name="bmid">Tablename</param>
        /// <param name="wbid">Company ID</param>
        /// <param name="tableid">Modified table</param>
        /// <returns>Version</returns>
        int GetVersionFromVersiondat(IDatabaseInfo dbInfo, int bmid, int wbid, int tableid);

        /// <summary>
        /// Read the version from the table versiondat
        /// </summary>
        /// <param name="ta">Transactional context</param>
        /// <param name="bmid">Tablename</param>
        /// <param name="wbid">Company ID</param>
        /// <param name="tableid">Modified table</param>
        /// <returns>Version</returns>
        int GetVersionFromVersiondat(IDataTransaction ta, int bmid, int wbid, int tableid);

        /// <summary>
        /// RECHNET IMMER ALLE VERSIONEN DER JAHRE NEU, Die gemessene performance- differenz lässt sich durch
        /// normale Variablen in der IRW-Lib erzielt werden!!!
        /// </summary>
        /// <param name="ta">Transactional context</param>
        /// <param name="bmid">BasisMandant</param>
        /// <param name="wbid">Jahr</param>
        /// <param name="tableid">Tabellen-Id</param>
        /// <param name="verNum">zu setzende Version</param>
        /// <param name="nInserted">anzahl eingefügter zeilen in dieser delta-version</param>
        /// <param name="nDeleted">anzahl gelöschter zeilen in dieser delta-version</param>
        void SetVersionInVersiondat(IDataTransaction ta, int bmid, int wbid, int tableid, int verNum, int nInserted, int nDeleted);

        #endregion

        #region BeginTransaction

        /// <summary>
        /// Create new transactional context
        /// </summary>
        /// <param name="dbInfo">Database Information</param>
        /// <param name="bmid">BasisMandant</param>
        /// <param name="wj">Year</param>
        /// <param name="taTitle">Title for future connection usage (may be null)</param>
        /// <returns>Transactional context</returns>
        IDataTransaction BeginTransaction(IDatabaseInfo dbInfo, int bmid, int wj, string taTitle);

        /// <summary>
        /// Impliyed transaction over all components inside the context
        /// </summary>
        /// <param name="context">Context</param>
        /// <returns>Transactional context</returns>
        IDataTransaction BeginTransaction(IContext context);

        #endregion

        #region Datapath, Connection

        /// <summary>
        /// Find out whether the datapath contains any TORDEREL tables
        /// </summary>
        /// <param name="dbInfo">IDatabaseInfo</param>
        /// <returns>Yes, if there exists at least one TORDEREL table</returns>
        bool CheckDatapath(IDatabaseInfo dbInfo);

        /// <summary>
        /// Opens the datapath or creates it if it does not exist yet.
        /// </summary>
        /// <param name="dbInfo">IDatabaseInfo</param>
        void OpenOrCreateDatapath(IDatabaseInfo dbInfo);

        /// <summary>
        /// returns a database connection for the given database information
        /// </summary>
        /// <param name="dbInfo">database information object</param>
        /// <returns>SQL connection object</returns>
        SqlConnection GetSqlConnection(IDatabaseInfo dbInfo);

        /// <summary>
        /// get internal connection string and connection (db name)
        /// </summary>
        /// <param name="dbInfo">dbInfo</param>
        /// <param name="odbc">odbc</param>
        /// <returns>InternalDataAccessInfo</returns>
        InternalDataAccessInfo GetInternalDataAccessInfo(IDatabaseInfo dbInfo, Boolean odbc);

        #endregion

    }
}
