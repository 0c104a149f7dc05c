/*
 * Keeps workflow storyboards as XML rows in a SQL table, one row per workflow token, with the
 * token stored as a GUID id. Each StoryboardItem is written with a DataContractSerializer and read
 * back the same way. A read by token queries the id column, while filtered and full reads load
 * every row and test it in memory. Two layers of reader/writer locks, shared by all instances,
 * guard access: a global lock held for reading by ordinary operations and for writing by Clear,
 * and a per-token lock held for writing by Put and Delete and for reading by Get. Methods that
 * take both locks enter the global one first and release it last.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Linq.Expressions;
using System.Runtime.Serialization;
using System.Text;
using System.Threading;
using System.Xml;
using Torderel.Framework.Data;
using Torderel.Framework.PlugInModel;
using Torderel.Framework.ServiceModel;
using Torderel.Framework.WorkItemModel;

namespace Torderel.Irw.Workflow
{
    /// <summary>
    /// Stores storyboards in a SQL database.
    /// </summary>
    [Service(typeof(IWorkflowStore))]
    public class SqlWorkflowStore :  IWorkflowStore, IDisposable
    {
        /// <summary>
        /// Static, so every store instance in the process shares it; Clear holds it for writing and
        /// so excludes all other operations, which hold it for reading.
        /// </summary>
        private static readonly ReaderWriterLockSlim allInstancesLock = new ReaderWriterLockSlim();
        /// <summary>
        /// Holds one lock per token, created on first use through GetOrAdd; in this class entries
        /// are removed only by Clear.
        /// </summary>
        private static readonly ConcurrentDictionary<string, ReaderWriterLockSlim> workflowLocks = new ConcurrentDictionary<string, ReaderWriterLockSlim>();

        protected IConnectionManager ConnectionManager { get; set; }

        private const string DeleteAllCommand = @"Delete from [TORDEREL].[u_irw_ccs_workflow]";

        private const string DeleteSingleCommand = @"Delete from [TORDEREL].[u_irw_ccs_workflow] where id = @id";

        /// <summary>
        /// Yields a single 1 or 0, which Contains casts to int.
        /// </summary>
        private const string ExistsCommand = @"if Exists(Select * from [TORDEREL].[u_irw_ccs_workflow] where id = @id) select 1 else select 0";

        /// <summary>
        /// The state column is 1 for a finished storyboard and 0 otherwise, as Put computes it.
        /// </summary>
        private const string InsertCommand = @"Insert into [TORDEREL].[u_irw_ccs_workflow] (xmlData, id, state) Values (@xmldata, @id, @state)";

        private const string SelectAllContentCommand = @"Select xmlData from [TORDEREL].[u_irw_ccs_workflow]";

        private const string SelectSingleContentCommand = @"Select xmlData from [TORDEREL].[u_irw_ccs_workflow] where id = @id";

        private const string UpdateXmlCommand = @"Update [TORDEREL].[u_irw_ccs_workflow] set xmlData = @xmldata, state = @state where id = @id";

        /// <summary>
        /// Stays null when the constructor finds no database file; Dispose checks for that case.
        /// </summary>
        private readonly TorderelConnectionWrapper connectionWrapper;

        /// <summary>
        /// Initializes a new instance of the <see cref="SqlWorkflowStore"/> class.
        /// </summary>
        /// <param name="parent">
        /// The parent.
        /// </param>
        public SqlWorkflowStore([ServiceDependency] WorkItem parent)
        {
            // get connection information
            var sqlAdmin = parent.Services.Get<ISqlAdmin>(true);
            var configHelper = new ConfigDbHelper("IRW20000");
            var workingFolder = configHelper.GetActiveDataPath("Einstellungen");

            // When the database file is absent, the constructor returns early and leaves
            // ConnectionManager and connectionWrapper unset.
            if (!sqlAdmin.ExistDatabase(Path.Combine(workingFolder, "RWMisc.mdf"), false))
            {
                return;
            }

            this.ConnectionManager = parent.Services.Get<IConnectionManager>();
            this.connectionWrapper = new TorderelConnectionWrapper(this.ConnectionManager, workingFolder, "RWMisc.mdf", "TORDEREL");
        }

        /// <summary>
        /// Returns a new connection from the wrapper, opened; callers dispose it in a using block.
        /// </summary>
        private SqlConnection GetConnectionAndOpen()
        {
            SqlConnection result = this.connectionWrapper.Connection;
            // An open connection is returned as it is; only a closed or broken one is opened
            // first.
            if (result.State == System.Data.ConnectionState.Closed || result.State == System.Data.ConnectionState.Broken)
            {
                result.Open();
            }

            return result;
        }

        /// <summary>
        /// Clears this instance.
        /// </summary>
        public void Clear()
        {
            try
            {
                // The write lock waits until no Get, Put, Delete or listing holds the read side,
                // so no per-token lock is held when the dictionary is emptied.
                allInstancesLock.EnterWriteLock();
                using (var connection = GetConnectionAndOpen())
                using (var cmd = connection.CreateCommand())
                {
                    cmd.CommandText = DeleteAllCommand;
                    // A timeout of 0 lets the delete of all rows run without a time limit.
                    cmd.CommandTimeout = 0;
                    cmd.ExecuteNonQuery();
                }

                // Note: Concurrency at this point impossible due to write lock, so simple clear is ok.
                workflowLocks.Clear();
            }
            finally
            {
                allInstancesLock.ExitWriteLock();
            }
        }

        /// <summary>
        /// Deletes the specified token.
        /// </summary>
        /// <param name="token">
        /// The token.
        /// </param>
        public void Delete(string token)
        {
            var workflowLock = workflowLocks.GetOrAdd(token, t => new ReaderWriterLockSlim());
            try
            {
                // Delete holds the global lock for reading and the token lock for writing, so it
                // waits for any Get or Put on the same token, and Clear waits for it.
                allInstancesLock.EnterReadLock();
                if (workflowLock != null)
                {
                    workflowLock.EnterWriteLock();
                }
                using (var conn = GetConnectionAndOpen())
                using (var cmd = conn.CreateCommand())
                {
                    cmd.CommandText = DeleteSingleCommand;
                    // Guid.Parse throws a FormatException for a token that is not a GUID, before
                    // any SQL is sent.
                    cmd.Parameters.Add(new SqlParameter("@id", System.Data.SqlDbType.UniqueIdentifier) { Value = Guid.Parse(token) });
                    cmd.ExecuteNonQuery();
                }
            }
            finally
            {
                if (workflowLock != null)
                {
                    workflowLock.ExitWriteLock();
                }
                allInstancesLock.ExitReadLock();
            }
        }

        /// <summary>
        /// Releases the database connection.
        /// </summary>
        public void Dispose()
        {
            this.Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Gets the specified token.
        /// </summary>
        /// <param name="token">
        /// The token.
        /// </param>
        /// <returns>
        /// Returns e Storyboard defined by the token.
        /// </returns>
        public StoryboardItem Get(string token)
        {
            var workflowLock = workflowLocks.GetOrAdd(token, t => new ReaderWriterLockSlim());
            try
            {
                // Readers of the same token share its lock, while a Put or Delete of that token
                // waits for them to finish.
                allInstancesLock.EnterReadLock();
                if (workflowLock != null)
                {
                    workflowLock.EnterReadLock();
                }
                using (var conn = GetConnectionAndOpen())
                using (var cmd = conn.CreateCommand())
                {
                    cmd.CommandText = SelectSingleContentCommand;
                    cmd.Parameters.Add(new SqlParameter("@id", System.Data.SqlDbType.UniqueIdentifier) { Value = Guid.Parse(token) });
                    using (var reader = cmd.ExecuteReader())
                    {
                        // Only the first row is read; a token with no row falls through to the
                        // null return at the end.
                        if (reader.Read())
                        {
                            var rawContent = reader.GetString(0);
                            // DTD processing is prohibited, so a stored document containing a DTD
                            // raises an exception instead of being parsed.
                            using (var str = new StringReader(rawContent))
                            using (var xtr = new XmlTextReader(str) { DtdProcessing = DtdProcessing.Prohibit })
                            {
                                var ser = new DataContractSerializer(typeof(StoryboardItem));
                                return (StoryboardItem)ser.ReadObject(xtr);
                            }
                        }
                    }
                }
            }
            finally
            {
                if (workflowLock != null)
                {
                    workflowLock.ExitReadLock();
                }
                allInstancesLock.ExitReadLock();
            }

            // Reached only when no row exists for the token.
            return null;
        }

        /// <summary>
        /// Gets all storyboards matching the selector.
        /// </summary>
        /// <param name="selector">
        /// The selector.
        /// </param>
        /// <returns>
        /// Returns an <see cref="IEnumerable{T}"/> of <see cref="StoryboardItem"/>.
        /// </returns>
        /// <exception cref="ArgumentNullException">
        /// Thrown if the selector is <see langword="null"/>.
        /// </exception>
        public IEnumerable<StoryboardItem> Get(Expression<Func<StoryboardItem, bool>> selector)
        {
            if (selector == null)
            {
                throw new ArgumentNullException("selector");
            }

            List<StoryboardItem> result = new List<StoryboardItem>();
            // The expression is compiled and run in memory against each deserialized row rather
            // than translated into SQL. Example: a selector on IsFinished still reads and parses
            // the whole table and keeps only the matches.
            var predicate = selector.Compile();
            try
            {
                allInstancesLock.EnterReadLock();

                using (var conn = GetConnectionAndOpen())
                using (var cmd = conn.CreateCommand())
                {
                    cmd.CommandText = SelectAllContentCommand;

                    using (var reader = cmd.ExecuteReader())
                    {
                        while (reader.Read())
                        {
                            var rawContent = reader.GetString(0);
                            using (var str = new StringReader(rawContent))
                            using (var xtr = new XmlTextReader(str) { DtdProcessing = DtdProcessing.Prohibit })
                            {
                                var ser = new DataContractSerializer(typeof(StoryboardItem));
                                var root = (StoryboardItem)ser.ReadObject(xtr);
                                if (predicate(root))
                                {
                                    result.Add(root);
                                }
                            }
                        }
                    }
                }
            }
            finally
            {
                allInstancesLock.ExitReadLock();
            }

            // The results are collected into a list before the read lock is released, so callers
            // enumerate them without holding any lock.
            return result;
        }

        /// <summary>
        /// Gets all.
        /// </summary>
        /// <returns>
        /// Returns all.
        /// </returns>
        public IEnumerable<StoryboardItem> GetAll()
        {
            // Works like the filtered Get without a predicate: every row is parsed and returned in
            // a fully built list.
            List<StoryboardItem> result = new List<StoryboardItem>();
            try
            {
                allInstancesLock.EnterReadLock();
                using (var conn = GetConnectionAndOpen())
                using (var cmd = conn.CreateCommand())
                {
                        cmd.CommandText = SelectAllContentCommand;

                        using (var reader = cmd.ExecuteReader())
                        {
                                while (reader.Read())
                                {
                                    var rawContent = reader.GetString(0);
                                    using (var str = new StringReader(rawContent))    
                                    using (var xtr = new XmlTextReader(str) { DtdProcessing = DtdProcessing.Prohibit })
                                    {
                                        var ser = new DataContractSerializer(typeof(StoryboardItem));
                                        var root = (StoryboardItem)ser.ReadObject(xtr);
                                        result.Add(root);
                                    }
                                }
                            
                        }
                }
            }
            finally
            {
                allInstancesLock.ExitReadLock();
            }

            return result;
        }

        /// <summary>
        /// Puts the specified root.
        /// </summary>
        /// <param name="root">
        /// The root.
        /// </param>
        /// <param name="token">
        /// The token.
        /// </param>
        public void Put(StoryboardItem root, string token)
        {
            if (root == null)
            {
                throw new ArgumentNullException("root");
            }

            var workflowLock = workflowLocks.GetOrAdd(token, t => new ReaderWriterLockSlim());
            try
            {
                // Writers hold the token lock exclusively, so two Puts of one token run one after
                // the other, and the existence check and the insert or update below run with no
                // other writer of that token in between.
                allInstancesLock.EnterReadLock();
                if (workflowLock != null)
                {
                    workflowLock.EnterWriteLock();
                }
                using (var conn = GetConnectionAndOpen())
                using (var cmd = conn.CreateCommand())
                {
                    // Contains uses its own connection and disposes only that one, so this
                    // command's connection stays open for ExecuteNonQuery.
                    cmd.CommandText = this.Contains(token) ? UpdateXmlCommand : InsertCommand;
                    // Guid.Parse throws a FormatException here for a token that is not a GUID.
                    cmd.Parameters.Add(new SqlParameter("@id", System.Data.SqlDbType.UniqueIdentifier) { Value = Guid.Parse(token) });
                    // The storyboard is serialized to an XML string in memory and sent as an
                    // NVarChar parameter.
                    StringBuilder sb = new StringBuilder();
                    using (var str = new StringWriter(sb, CultureInfo.InvariantCulture))
                    using (var xtr = new XmlTextWriter(str))
                    {
                        var ser = new DataContractSerializer(typeof(StoryboardItem));
                        ser.WriteObject(xtr, root);
                    }

                    cmd.Parameters.Add(new SqlParameter("@xmldata", System.Data.SqlDbType.NVarChar) { Value = sb.ToString() });
                    // Example: a root whose IsFinished is true is stored with state 1; any other
                    // root is stored with state 0.
                    cmd.Parameters.Add(new SqlParameter("@state", System.Data.SqlDbType.SmallInt) { Value = root.IsFinished ? 1 : 0 });
                    cmd.ExecuteNonQuery();
                }
            }
            finally
            {
                if (workflowLock != null)
                {
                    workflowLock.ExitWriteLock();
                }
                allInstancesLock.ExitReadLock();
            }
        }

        protected virtual void Dispose(bool disposing)
        {
            // There is nothing to release when disposing is false, or when the constructor
            // returned before creating the wrapper.
            if (!disposing || this.connectionWrapper == null)
            {
                return;
            }

            this.connectionWrapper.Dispose();
        }

        /// <summary>
        /// Runs the exists query for the token's row. The query returns 1 or 0, so the result is
        /// true exactly when the row is present. Put calls it while holding the token's write lock.
        /// </summary>
        private bool Contains(string token)
        {
            using (var conn = GetConnectionAndOpen())
            using (var cmd = conn.CreateCommand())
            {
                cmd.CommandText = ExistsCommand;
                cmd.Parameters.Add(new SqlParameter("@id", System.Data.SqlDbType.UniqueIdentifier) { Value = Guid.Parse(token) });
                return (int)cmd.ExecuteScalar() > 0;
            }
        }
    }
}
