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
    /// The standard connection manager. The database of a file is the database named after the
    /// file on the server that the application setting "TorderelSqlServer" names (the local default
    /// instance when the setting is missing); with no password Windows authentication is used.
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
                DataSource = ConfigurationManager.AppSettings[ServerSetting] ?? "(local)",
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
