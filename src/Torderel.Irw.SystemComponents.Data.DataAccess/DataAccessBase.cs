using Torderel.Framework.Data;
using Torderel.Framework.Diagnostics;
using Torderel.Framework.ServiceModel;
using Torderel.Irw.Kernel;
using Torderel.Irw.SystemComponents.AppFrame.Interface;
using Torderel.Irw.SystemComponents.Data.Interface;

namespace Torderel.Irw.SystemComponents.Data.DataAccess
{
    /// <summary>
    /// The base of the SQL data access services: the database specific implementations and the
    /// registered connection of each database, whose connection string every command connects with.
    /// </summary>
    public abstract class DataAccessBase : ServiceBase
    {
        /// <summary>
        /// Gets or sets the manager of the database specific implementations (set by the constructor
        /// of the derived service).
        /// </summary>
        protected ISpecificImplementationManager SpecificImplementationManager { get; set; }

        /// <summary>
        /// Gets or sets the manager of the registered database connections.
        /// </summary>
        [ServiceDependency(Required = false)]
        public IDbManager DbManager { get; set; }

        /// <summary>
        /// Gets the registered connection of the database; the first request registers it (and with
        /// it checks the database as the flags of the database info ask).
        /// </summary>
        /// <param name="dbInfo">The database info.</param>
        /// <returns>The registered connection.</returns>
        /// <exception cref="ConnectionIrwException">No connection manager is known to the service.</exception>
        protected ITorderelSqlConnection GetTorderelConnection(IDatabaseInfo dbInfo)
        {
            Guard.ArgumentNotNull(dbInfo, "dbInfo");
            if (this.DbManager == null)
            {
                throw new ConnectionIrwException(DataAccess_Resource.ExcptMsg_CantDetermineConnString, null);
            }

            return this.DbManager.GetTorderelConnection(dbInfo as DatabaseInfo ?? dbInfo.CloneWithoutTransaction());
        }

        /// <summary>
        /// Gets the connection string of the database.
        /// </summary>
        /// <param name="dbInfo">The database info.</param>
        /// <returns>The connection string of its registered connection.</returns>
        internal string GetConnectionString(IDatabaseInfo dbInfo)
        {
            return this.GetTorderelConnection(dbInfo).Connection.ConnectionString;
        }

        /// <summary>
        /// Verifies that the database can be reached and returns its handle; this base knows no
        /// server side handle and returns 0 (as for a database info without data path).
        /// </summary>
        /// <param name="dbInfo">The database info to verify.</param>
        /// <returns>The handle of the database.</returns>
        protected virtual int VerifyAndGetDatabaseID(IDatabaseInfo dbInfo)
        {
            if (dbInfo != null && !string.IsNullOrEmpty(dbInfo.Datapath))
            {
                this.GetTorderelConnection(dbInfo);
            }

            return 0;
        }
    }
}
