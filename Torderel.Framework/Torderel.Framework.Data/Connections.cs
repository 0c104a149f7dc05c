using System;
using System.Collections.Generic;
using System.Configuration;
using System.Data.SqlClient;
using System.IO;
using System.Runtime.Serialization;

namespace Torderel.Framework.Data
{
    /// <summary>
    /// A registered connection to the SQL Server database of a database file.
    /// </summary>
    public interface ITorderelSqlConnection : IDisposable
    {
        /// <summary>The connection (opened by the caller).</summary>
        SqlConnection Connection { get; }

        /// <summary>The path of the database file the connection stands for.</summary>
        string DatabasePathName { get; }

        /// <summary>Manages the databases on the server of the connection.</summary>
        IDatabaseManager DatabaseManager { get; }
    }

    /// <summary>
    /// Manages the databases of the server that a connection talks to: whether it can be reached,
    /// and detaching or deleting the databases whose files lie in a folder.
    /// </summary>
    public interface IDatabaseManager
    {
        /// <summary>Whether the SQL Server for the databases of the data path can be reached.</summary>
        bool IsSqlServerInstalled(string datapath);

        /// <summary>
        /// Detaches the databases whose files lie in the folder (and its subfolders when asked);
        /// open connections to them are closed first when asked, otherwise a database in use fails.
        /// </summary>
        void DetachDatabasesInFolder(string folder, bool closeConnections, bool withSubfolder);

        /// <summary>Detaches the databases of the data path when it lies on a removable drive.</summary>
        void DetachDatabaseOnRemovableMedia(string datapath);

        /// <summary>Deletes the databases whose files lie in the folder (and its subfolders when asked).</summary>
        DeleteDatabasesResult DeleteDatabasesInFolder(string folder, bool withSubfolder);
    }

    /// <summary>
    /// The outcome of <see cref="IDatabaseManager.DeleteDatabasesInFolder"/>.
    /// </summary>
    public class DeleteDatabasesResult
    {
        /// <summary>Initializes the result.</summary>
        public DeleteDatabasesResult(bool hasDeletedAllDatabases)
        {
            HasDeletedAllDatabases = hasDeletedAllDatabases;
        }

        /// <summary>Whether every database found in the folder was deleted.</summary>
        public bool HasDeletedAllDatabases { get; private set; }
    }

    /// <summary>
    /// How the database of a connection is given.
    /// </summary>
    public enum DatabaseDefinition
    {
        /// <summary>Directly, by the path of the database file.</summary>
        Direct
    }

    /// <summary>
    /// Everything needed to register a connection with <see cref="IConnectionManager.AddAndGetConnection{T}"/>.
    /// </summary>
    public class ConnectionConfiguration
    {
        /// <summary>The key the connection is registered under.</summary>
        public string Key { get; set; }

        /// <summary>How the database is given.</summary>
        public DatabaseDefinition DatabaseIsDefinedBy { get; set; }

        /// <summary>The path of the database file.</summary>
        public string DatabasePathName { get; set; }

        /// <summary>The database user.</summary>
        public string DatabaseUserName { get; set; }

        /// <summary>Whether the database version is checked on connecting.</summary>
        public bool CheckDatabaseForDatabaseCheck { get; set; }

        /// <summary>Whether the database is checked for locks on connecting.</summary>
        public bool CheckForDatabaseLock { get; set; }

        /// <summary>The connection API version.</summary>
        public int ConApiVersion { get; set; }
    }

    /// <summary>
    /// Registers connections under keys and hands them out.
    /// </summary>
    public interface IConnectionManager
    {
        /// <summary>Whether a connection is registered under the key.</summary>
        bool ContainsKey(string key);

        /// <summary>Registers a connection to the database of the file for the user.</summary>
        void AddNew(string key, string databasePathName, string user);

        /// <summary>
        /// Registers a connection with all its options: password, server kind, whether to check
        /// the database version and locks, the connection API version, and a description.
        /// </summary>
        void AddNew(string key, string databasePathName, string user, string password, string serverKind,
            bool checkDatabaseVersion, bool checkForDatabaseLock, int conApiVersion, string description);

        /// <summary>The connection registered under the key.</summary>
        /// <exception cref="ConnectionManagementException">No connection is registered under the key.</exception>
        ITorderelSqlConnection Get(string key);

        /// <summary>Removes the connection registered under the key; false when there is none.</summary>
        bool Remove(string key);

        /// <summary>
        /// Registers the connection the configuration describes, unless one is registered under its
        /// key already, and hands it out.
        /// </summary>
        /// <exception cref="TorderelSqlConnectionException">The configuration names no key or no database.</exception>
        T AddAndGetConnection<T>(ConnectionConfiguration config) where T : class, ITorderelSqlConnection;
    }

    /// <summary>
    /// Does things with databases that need the server rather than a database connection.
    /// </summary>
    public interface ISqlAdmin
    {
        /// <summary>Whether the server has the database of the file (attached when asked and missing).</summary>
        bool ExistDatabase(string databasePathName, bool attachIfMissing);
    }

    /// <summary>
    /// A connection key is unknown, or a connection can't be registered.
    /// </summary>
    [Serializable]
    public class ConnectionManagementException : Exception
    {
        /// <summary>Initializes the exception.</summary>
        public ConnectionManagementException()
        {
        }

        /// <summary>Initializes the exception.</summary>
        public ConnectionManagementException(string message)
            : base(message)
        {
        }

        /// <summary>Initializes the exception.</summary>
        public ConnectionManagementException(string message, Exception innerException)
            : base(message, innerException)
        {
        }

        /// <summary>Initializes the exception from serialized data.</summary>
        protected ConnectionManagementException(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
        }
    }

    /// <summary>
    /// A connection to the SQL Server database can't be made as configured.
    /// </summary>
    [Serializable]
    public class TorderelSqlConnectionException : Exception
    {
        /// <summary>Initializes the exception.</summary>
        public TorderelSqlConnectionException()
        {
        }

        /// <summary>Initializes the exception.</summary>
        public TorderelSqlConnectionException(string message)
            : base(message)
        {
        }

        /// <summary>Initializes the exception.</summary>
        public TorderelSqlConnectionException(string message, Exception innerException)
            : base(message, innerException)
        {
        }

        /// <summary>Initializes the exception from serialized data.</summary>
        protected TorderelSqlConnectionException(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
        }
    }

    /// <summary>
    /// The standard connection manager. The database of a file is the database named after the
    /// file on the server that the environment variable TORDEREL_SQLSERVER or else the application
    /// setting "TorderelSqlServer" names (the local default instance when neither is set); with no
    /// password Windows authentication is used.
    /// </summary>
    [Torderel.Framework.PlugInModel.Service(typeof(IConnectionManager))]
    public class ConnectionManager : IConnectionManager
    {
        /// <summary>The application setting that names the SQL Server.</summary>
        public const string ServerSetting = "TorderelSqlServer";

        private readonly Dictionary<string, TorderelSqlConnection> connections = new Dictionary<string, TorderelSqlConnection>(StringComparer.OrdinalIgnoreCase);

        /// <summary>The connection string for the database of a file.</summary>
        public static string BuildConnectionString(string databasePathName, string user, string password)
        {
            SqlConnectionStringBuilder builder = new SqlConnectionStringBuilder
            {
                DataSource = System.Environment.GetEnvironmentVariable("TORDEREL_SQLSERVER") ?? ConfigurationManager.AppSettings[ServerSetting] ?? "(local)",
                InitialCatalog = Path.GetFileNameWithoutExtension(databasePathName ?? string.Empty),
                ApplicationName = "RWTelemodulPro"
            };
            if (string.IsNullOrEmpty(password))
            {
                builder.IntegratedSecurity = true;
            }
            else
            {
                builder.UserID = user;
                builder.Password = password;
            }

            return builder.ConnectionString;
        }

        /// <inheritdoc/>
        public bool ContainsKey(string key)
        {
            lock (connections)
            {
                return key != null && connections.ContainsKey(key);
            }
        }

        /// <inheritdoc/>
        public void AddNew(string key, string databasePathName, string user)
        {
            AddNew(key, databasePathName, user, string.Empty, "MS8", true, true, 2, string.Empty);
        }

        /// <inheritdoc/>
        public void AddNew(string key, string databasePathName, string user, string password, string serverKind,
            bool checkDatabaseVersion, bool checkForDatabaseLock, int conApiVersion, string description)
        {
            if (string.IsNullOrEmpty(key))
            {
                throw new ConnectionManagementException("A connection needs a key.");
            }

            lock (connections)
            {
                if (connections.ContainsKey(key))
                {
                    throw new ConnectionManagementException("A connection is already registered under " + key + ".");
                }

                connections.Add(key, new TorderelSqlConnection(databasePathName, BuildConnectionString(databasePathName, user, password)));
            }
        }

        /// <inheritdoc/>
        public ITorderelSqlConnection Get(string key)
        {
            TorderelSqlConnection connection;
            lock (connections)
            {
                if (key == null || !connections.TryGetValue(key, out connection))
                {
                    throw new ConnectionManagementException("No connection is registered under " + key + ".");
                }
            }

            return connection;
        }

        /// <inheritdoc/>
        public T AddAndGetConnection<T>(ConnectionConfiguration config) where T : class, ITorderelSqlConnection
        {
            if (config == null || string.IsNullOrEmpty(config.Key) || string.IsNullOrEmpty(config.DatabasePathName))
            {
                throw new TorderelSqlConnectionException("A connection needs a key and a database.");
            }

            lock (connections)
            {
                if (!connections.ContainsKey(config.Key))
                {
                    AddNew(config.Key, config.DatabasePathName, config.DatabaseUserName, string.Empty, "MS8",
                        config.CheckDatabaseForDatabaseCheck, config.CheckForDatabaseLock, config.ConApiVersion, string.Empty);
                }

                return Get(config.Key) as T;
            }
        }

        /// <inheritdoc/>
        public bool Remove(string key)
        {
            TorderelSqlConnection connection;
            lock (connections)
            {
                if (key == null || !connections.TryGetValue(key, out connection))
                {
                    return false;
                }

                connections.Remove(key);
            }

            connection.Release();
            return true;
        }

        /// <summary>
        /// A registered connection. Callers dispose it after use; that closes the connection, which
        /// stays registered and opens again on the next use.
        /// </summary>
        private sealed class TorderelSqlConnection : ITorderelSqlConnection
        {
            private readonly string connectionString;
            private SqlConnection connection;

            public TorderelSqlConnection(string databasePathName, string connectionString)
            {
                DatabasePathName = databasePathName;
                this.connectionString = connectionString;
            }

            public string DatabasePathName { get; private set; }

            public IDatabaseManager DatabaseManager
            {
                get
                {
                    SqlConnectionStringBuilder master = new SqlConnectionStringBuilder(connectionString) { InitialCatalog = "master" };
                    return new SqlDatabaseManager(master.ConnectionString);
                }
            }

            public SqlConnection Connection
            {
                get
                {
                    lock (this)
                    {
                        return connection ?? (connection = new SqlConnection(connectionString));
                    }
                }
            }

            public void Dispose()
            {
                lock (this)
                {
                    if (connection != null)
                    {
                        connection.Close();
                    }
                }
            }

            public void Release()
            {
                lock (this)
                {
                    if (connection != null)
                    {
                        connection.Dispose();
                        connection = null;
                    }
                }
            }
        }
    }

    /// <summary>
    /// The database manager of a SQL Server, working through its master database. The databases
    /// of a folder are those with a file (sys.master_files) in it.
    /// </summary>
    public class SqlDatabaseManager : IDatabaseManager
    {
        private readonly string masterConnectionString;

        /// <summary>Initializes the manager for the server of the connection string (to master).</summary>
        public SqlDatabaseManager(string masterConnectionString)
        {
            this.masterConnectionString = masterConnectionString;
        }

        /// <inheritdoc/>
        public bool IsSqlServerInstalled(string datapath)
        {
            try
            {
                using (SqlConnection connection = new SqlConnection(masterConnectionString))
                {
                    connection.Open();
                    return true;
                }
            }
            catch (SqlException)
            {
                return false;
            }
        }

        /// <inheritdoc/>
        public void DetachDatabasesInFolder(string folder, bool closeConnections, bool withSubfolder)
        {
            using (SqlConnection connection = new SqlConnection(masterConnectionString))
            {
                connection.Open();
                foreach (string name in DatabasesInFolder(connection, folder, withSubfolder))
                {
                    if (closeConnections)
                    {
                        SetSingleUser(connection, name);
                    }

                    using (SqlCommand detach = new SqlCommand("EXEC sp_detach_db @dbname = @name", connection))
                    {
                        detach.Parameters.AddWithValue("@name", name);
                        detach.ExecuteNonQuery();
                    }
                }
            }
        }

        /// <inheritdoc/>
        public void DetachDatabaseOnRemovableMedia(string datapath)
        {
            string root = string.IsNullOrEmpty(datapath) ? null : Path.GetPathRoot(Path.GetFullPath(datapath));
            if (!string.IsNullOrEmpty(root) && new DriveInfo(root).DriveType == DriveType.Removable)
            {
                DetachDatabasesInFolder(datapath, true, true);
            }
        }

        /// <inheritdoc/>
        public DeleteDatabasesResult DeleteDatabasesInFolder(string folder, bool withSubfolder)
        {
            bool all = true;
            using (SqlConnection connection = new SqlConnection(masterConnectionString))
            {
                connection.Open();
                foreach (string name in DatabasesInFolder(connection, folder, withSubfolder))
                {
                    try
                    {
                        SetSingleUser(connection, name);
                        ExecuteForDatabase(connection, "DROP DATABASE ", string.Empty, name);
                    }
                    catch (SqlException)
                    {
                        all = false;
                    }
                }
            }

            return new DeleteDatabasesResult(all);
        }

        private static List<string> DatabasesInFolder(SqlConnection connection, string folder, bool withSubfolder)
        {
            // The server names its files in its own (Windows) form, so paths are compared with
            // backslashes.
            string prefix = folder.Replace('/', '\\').TrimEnd('\\') + "\\";
            List<string> names = new List<string>();
            using (SqlCommand query = new SqlCommand(
                "SELECT DISTINCT DB_NAME(database_id), physical_name FROM sys.master_files WHERE database_id > 4", connection))
            using (SqlDataReader reader = query.ExecuteReader())
            {
                while (reader.Read())
                {
                    string name = reader.IsDBNull(0) ? null : reader.GetString(0);
                    string file = reader.GetString(1).Replace('/', '\\');
                    bool inFolder = file.StartsWith(prefix, StringComparison.OrdinalIgnoreCase)
                        && (withSubfolder || file.IndexOf('\\', prefix.Length) < 0);
                    if (name != null && inFolder && !names.Contains(name))
                    {
                        names.Add(name);
                    }
                }
            }

            return names;
        }

        private static void SetSingleUser(SqlConnection connection, string name)
        {
            ExecuteForDatabase(connection, "ALTER DATABASE ", " SET SINGLE_USER WITH ROLLBACK IMMEDIATE", name);
        }

        private static void ExecuteForDatabase(SqlConnection connection, string before, string after, string name)
        {
            // The database name is quoted by the server, so it is passed as a parameter.
            using (SqlCommand command = new SqlCommand(
                "DECLARE @sql nvarchar(max) = @before + QUOTENAME(@name) + @after; EXEC (@sql)", connection))
            {
                command.Parameters.AddWithValue("@before", before);
                command.Parameters.AddWithValue("@name", name);
                command.Parameters.AddWithValue("@after", after);
                command.ExecuteNonQuery();
            }
        }
    }

    /// <summary>
    /// The standard SQL admin: asks the server configured for the connection manager.
    /// </summary>
    [Torderel.Framework.PlugInModel.Service(typeof(ISqlAdmin))]
    public class SqlAdmin : ISqlAdmin
    {
        /// <summary>
        /// Whether the server has the database named after the file; when missing and asked to,
        /// the file is attached (FOR ATTACH) under that name.
        /// </summary>
        public bool ExistDatabase(string databasePathName, bool attachIfMissing)
        {
            string name = Path.GetFileNameWithoutExtension(databasePathName ?? string.Empty);
            SqlConnectionStringBuilder master = new SqlConnectionStringBuilder(ConnectionManager.BuildConnectionString("master", null, null));
            using (SqlConnection connection = new SqlConnection(master.ConnectionString))
            using (SqlCommand exists = new SqlCommand("SELECT COUNT(*) FROM sys.databases WHERE name = @name", connection))
            {
                exists.Parameters.AddWithValue("@name", name);
                connection.Open();
                if ((int)exists.ExecuteScalar() > 0)
                {
                    return true;
                }

                if (!attachIfMissing || !File.Exists(databasePathName))
                {
                    return false;
                }

                using (SqlCommand attach = new SqlCommand("EXEC sp_attach_single_file_db @dbname = @name, @physname = @path", connection))
                {
                    attach.Parameters.AddWithValue("@name", name);
                    attach.Parameters.AddWithValue("@path", databasePathName);
                    attach.ExecuteNonQuery();
                }

                return true;
            }
        }
    }
}
