using System.Data;
using System.Data.Common;
using System.Data.SqlClient;
using System.Threading;
using System.Threading.Tasks;
using Torderel.Framework.Data.StatementManager;
using Torderel.Irw.Kernel;
using Torderel.Irw.SystemComponents.Data.MetaData.Interface;

namespace Torderel.Irw.SystemComponents.Data.Interface
{
    /// <summary>
    /// Reads and writes database data as tasks that can be cancelled; inside an active transaction
    /// the work runs on the transaction's connection.
    /// </summary>
    public interface IAsyncSqlDataAccessService
    {
        /// <summary>Writes the rows of the reader into the table in bulk, within the transaction.</summary>
        Task<int> BulkInsertDataAsync(IDataTransaction tx, IDataReader source, ITableData destination, CancellationToken cancellationToken);

        /// <summary>A reader over all rows of the list type in the context.</summary>
        Task<IDataReader> ExecuteReaderAllAsync<T>(IContext context, CancellationToken cancellationToken) where T : IBaseList;

        /// <summary>A reader over the rows of the list type that the filter selects.</summary>
        Task<IDataReader> ExecuteReaderAsync<T>(IContext context, IFilter filter, CancellationToken cancellationToken) where T : IBaseList;

        /// <summary>A reader over the result of the stored procedure (arguments as name/value pairs).</summary>
        Task<IDataReader> ExecuteReaderAsync(IDatabaseInfo dbInfo, string spname, CancellationToken cancellationToken, params object[] arg);

        /// <summary>A reader over the result of the statement.</summary>
        Task<IDataReader> ExecuteReaderAsync(IDatabaseInfo dbInfo, ISelectStatement statement, CancellationToken cancellationToken);

        /// <summary>A reader over the result of the command.</summary>
        Task<IDataReader> ExecuteReaderAsync(IDatabaseInfo dbInfo, SqlCommand cmd, CancellationToken cancellationToken);

        /// <summary>A reader over the result of the SQL text.</summary>
        Task<IDataReader> ExecuteReaderAsync(IDatabaseInfo dbInfo, string sqlStmt, CancellationToken cancellationToken);

        /// <summary>A reader over the result of the command, with the behaviour.</summary>
        Task<IDataReader> ExecuteReaderAsync(IDatabaseInfo dbInfo, SqlCommand cmd, CommandBehavior behavior, CancellationToken cancellationToken);

        /// <summary>Executes the stored procedure on the connection; returns its return value.</summary>
        int ExecuteStoredProcedure(SqlConnection connection, string spname, CancellationToken cancellationToken, params object[] arg);

        /// <summary>Executes the stored procedure; returns its return value.</summary>
        Task<int> ExecuteStoredProcedureAsync(IDatabaseInfo dbInfo, string spname, params object[] arg);

        /// <summary>Executes the stored procedure; returns its return value.</summary>
        Task<int> ExecuteStoredProcedureAsync(IDatabaseInfo dbInfo, string spname, CancellationToken cancellationToken, params object[] arg);

        /// <summary>Fills the table with the result of the stored procedure.</summary>
        Task<DataTable> ExecuteStoredProcedureDTAsync(DataTable target, IDatabaseInfo dbInfo, string spname, CancellationToken cancellationToken, params object[] arg);

        /// <summary>A new table with the result of the stored procedure.</summary>
        Task<DataTable> ExecuteStoredProcedureDTAsync(IDatabaseInfo dbInfo, string spname, CancellationToken cancellationToken, params object[] arg);

        /// <summary>Fills the table with the result of the stored procedure.</summary>
        Task<DataTable> ExecuteStoredProcedureDTAsync(IDatabaseInfo dbInfo, DataTable target, string spname, CancellationToken cancellationToken, params object[] arg);

        /// <summary>Fills the table with the result of the command.</summary>
        Task ReadDataAsync(IDatabaseInfo dbInfo, DataTable target, SqlCommand cmd, CancellationToken cancellationToken);

        /// <summary>Fills the data set with the result of the command; returns the number of rows read.</summary>
        Task<int> ReadDataAsync(IDatabaseInfo dbInfo, DataSet targetDS, SqlCommand selectCommand, CancellationToken cancellationToken);

        /// <summary>Fills the data set with the result of the command through the table mappings; returns the number of rows read.</summary>
        Task<int> ReadDataAsync(IDatabaseInfo dbInfo, DataSet targetDS, DataTableMappingCollection tableMappingCollection, SqlCommand selectCommand, CancellationToken cancellationToken);

        /// <summary>The list of the type filled with the result of the stored procedure.</summary>
        Task<T> ReadStPAsync<T>(IDatabaseInfo dbInfo, string spname, CancellationToken cancellationToken, params object[] arg) where T : IBaseList;
    }
}
