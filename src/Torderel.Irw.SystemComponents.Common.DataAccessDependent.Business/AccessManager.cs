/*
 * Manages access permits, which are locks recorded in the database, for work items and contexts,
 * and keeps one pooled SQL connection per database, component and connection identifier. To take a
 * permit, the manager finds or opens a pooled connection and registers it through a stored
 * procedure. It then resolves the component's access configuration and fills the lock-object
 * templates with context and caller values. Finally it inserts the lock through another stored
 * procedure. Releasing the last permit on a connection disposes it, which unregisters it in the
 * database and removes it from the pool. Two static monitors are shared by all instances: one
 * covers acquiring, releasing and pool changes, the other covers stored procedure calls.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Data.SqlTypes;
using System.Globalization;
using System.Linq;
using System.Text;
using Torderel.Framework.Collections;
using Torderel.Framework.Data.StatementManager;
using Torderel.Framework.Diagnostics;
using Torderel.Framework.Diagnostics.RealTimeTracing;
using Torderel.Framework.Messages;
using Torderel.Framework.ObjectBuilder;
using Torderel.Framework.PlugInModel;
using Torderel.Framework.ResourceDataModel;
using Torderel.Framework.ServiceModel;
using Torderel.Framework.WorkItemModel;
using Torderel.Irw.Kernel;
using Torderel.Irw.SystemComponents.AppFrame.Interface;
using Torderel.Irw.SystemComponents.Common.DataAccessDependent.Interface;
using Torderel.Irw.SystemComponents.Data.Interface;
using Torderel.Irw.SystemComponents.Data.MetaData.Interface;
using Torderel.Irw.SystemComponents.DataAccessDependent.Interface;

namespace Torderel.Irw.SystemComponents.Common.DataAccessDependent.Business
{
    [Service(typeof(IAccessManager), AddOnDemand = true)]
    public class AccessManager : ServiceBase, IAccessManager
    {
        #region private class ConnectionInfoCollection
        /// <summary>
        /// Unsynchronized list of pooled connections with linear lookups; the shown callers reach
        /// it while holding syncAddGetRelease.
        /// </summary>
        private sealed class ConnectionInfoCollection : ICollection<ConnectionInfo>
        {
            private readonly List<ConnectionInfo> inner = new List<ConnectionInfo>();

            /// <summary>
            /// Adds the specified item.
            /// </summary>
            /// <param name="item">The item.</param>
            /// <!-- since 2.0.0 -->
            public void Add(ConnectionInfo item)
            {
                inner.Add(item);
            }

            /// <summary>
            /// Clears this instance.
            /// </summary>
            /// <!-- since 2.0.0 -->
            public void Clear()
            {
                inner.Clear();
            }

            /// <summary>
            /// Determines whether [contains] [the specified item].
            /// </summary>
            /// <param name="item">The item.</param>
            /// <returns>
            /// 	<c>true</c> if [contains] [the specified item]; otherwise, <c>false</c>.
            /// </returns>
            /// <!-- since 2.0.0 -->
            public bool Contains(ConnectionInfo item)
            {
                return inner.Contains(item);
            }

            /// <summary>
            /// Copies to.
            /// </summary>
            /// <param name="array">The array.</param>
            /// <param name="arrayIndex">Index of the array.</param>
            /// <!-- since 2.0.0 -->
            public void CopyTo(ConnectionInfo[] array, int arrayIndex)
            {
                inner.CopyTo(array, arrayIndex);
            }

            /// <summary>
            /// Gets the count.
            /// </summary>
            /// <value>The count.</value>
            /// <!-- since 2.0.0 -->
            public int Count
            {
                get { return inner.Count; }
            }

            /// <summary>
            /// Gets a value indicating whether this instance is read only.
            /// </summary>
            /// <value><c>true</c> if this instance is read only; otherwise, <c>false</c>.</value>
            /// <!-- since 2.0.0 -->
            public bool IsReadOnly
            {
                get { return false; }
            }

            /// <summary>
            /// Removes the specified item.
            /// </summary>
            /// <param name="item">The item.</param>
            /// <returns></returns>
            /// <!-- since 2.0.0 -->
            public bool Remove(ConnectionInfo item)
            {
                return inner.Remove(item);
            }

            /// <summary>
            /// Returns an enumerator that iterates through a collection.
            /// </summary>
            /// <returns>
            /// An <see cref="T:System.Collections.IEnumerator"></see> object that can be used to iterate through the collection.
            /// </returns>
            /// <!-- since 2.0.0 -->
            public IEnumerator<ConnectionInfo> GetEnumerator()
            {
                return inner.GetEnumerator();
            }

            /// <summary>
            /// Returns an enumerator that iterates through a collection.
            /// </summary>
            /// <returns>
            /// An <see cref="T:System.Collections.IEnumerator"></see> object that can be used to iterate through the collection.
            /// </returns>
            /// <!-- since 2.0.0 -->
            System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
            {
                return inner.GetEnumerator();
            }

            /// <summary>
            /// Firsts this instance.
            /// </summary>
            /// <returns>ConnectionInfo.</returns>
            /// <!-- since 2.0.0 -->
            public ConnectionInfo First()
            {
                // Returns null on an empty list instead of throwing, although DisposeConnections
                // only calls it while Count is above zero.
                if (inner.Count <= 0)
                {
                    return null;
                }

                return inner[0];
            }

            /// <summary>
            /// Finds the specified index.
            /// </summary>
            /// <param name="index">The index.</param>
            /// <returns>ConnectionInfo.</returns>
            /// <!-- since 2.0.0 -->
            public ConnectionInfo Find(IAccessPermit index)
            {
                // Matches a permit to its connection by comparing the permit's ConnectionId with
                // the Int32 form of each connection's registry object id; returns null when none
                // matches.
                return inner.FirstOrDefault(item => index.ConnectionId == item.GetObjectId().ToInt32());
            }

            /// <summary>
            /// Finds the specified index.
            /// </summary>
            /// <param name="index">The index.</param>
            /// <returns>ConnectionInfo.</returns>
            /// <!-- since 2.0.0 -->
            public ConnectionInfo Find(ConnectionInfo index)
            {
                var id = index.GetObjectId();
                // Equality is by registry object id, not by reference.
                return inner.FirstOrDefault(item => id == item.GetObjectId());
            }

            public ConnectionInfo Find(string database, string component, string identifier)
            {
                // Pool key: all three strings must match with ordinal equality. GetConnection
                // turns a null identifier into an empty string first, so null and "" share one
                // entry.
                return inner.FirstOrDefault(item => item.Database == database && item.Component == component && item.Identifier == identifier);
            }
        }
        #endregion

        #region private class ConnectionInfo
        /// <summary>
        /// One pooled SqlConnection plus the permits taken on it. Registering the connection in
        /// ObjectRegistry yields the id that tags the trace object and identifies the connection
        /// when a permit is released.
        /// </summary>
        private sealed class ConnectionInfo : ITraceable, IDisposable
        {
            private AccessManager manager;
            /// <summary>
            /// Last permit number handed out on this connection. It starts at 0, so the first
            /// permit gets 1 and the second gets 2, counted separately for each connection.
            /// </summary>
            private int nextLock;
            private bool disposed;
            private readonly TraceObject self;

            public ConnectionInfo(AccessManager manager, SqlConnection connection, string database, string component, string identifier)
            {
                // This id is what ConnectionInfoCollection.Find(IAccessPermit) later compares
                // against a permit's ConnectionId.
                var objectId = ObjectRegistry.Register(connection).GetObjectId();

                // Trace text is "database;component;identifier;machine;user", with machine and
                // user taken from the current process environment.
                self = new TraceObject(
                    AccessManagerOPCodes.Connection,
                    objectId,
                    ObjectId.None,
                    String.Format(CultureInfo.InvariantCulture,
                        "{0};{1};{2};{3};{4}",
                        database,
                        component,
                        identifier,
                        Environment.MachineName,
                        Environment.UserName),
                    0);

                this.Locks = new List<IAccessPermit>();
                this.manager = manager;
                this.Database = database;
                this.Identifier = identifier;
                this.Component = component;
                this.Connection = connection;
                this.nextLock = 0;
            }

            public SqlConnection Connection { get; private set; }
            public String Database { get; private set; }
            public String Identifier { get; private set; }
            public String Component { get; private set; }
            /// <summary>
            /// Permits recorded in the database for this connection; GetLock adds only permits
            /// whose insert succeeded, and ReleaseLock removes them.
            /// </summary>
            public IList<IAccessPermit> Locks { get; private set; }

            #region IDisposable implementation
            /// <summary>
            /// Tears down in order: release the remaining permits, detach from the manager (which
            /// unregisters and closes the connection), unregister from ObjectRegistry, let the
            /// using block dispose the SqlConnection, then dispose the trace object.
            /// </summary>
            private void Dispose(Boolean disposing)
            {
                if (!this.disposed)
                {
                    if (disposing)
                    {
                        using (this.Connection)
                        {
                            // Always disposes the first entry, so the loop ends only once
                            // disposing permits has emptied Locks.
                            while (this.Locks.Count > 0)
                            {
                                this.Locks[0].Dispose();
                            }

                            if (!this.disposed)
                            {
                                // ReleaseConnection throws while Locks is non-empty, which is why
                                // the permits are released first.
                                this.manager.ReleaseConnection(this);
                            }

                            // Runs before the enclosing using block disposes the SqlConnection.
                            ObjectRegistry.UnRegister(this.Connection);
                        }

                        self.Dispose();
                    }

                    // Set even when disposing is false, so a second call does nothing.
                    this.disposed = true;
                }
            }

            public void Dispose()
            {
                this.Dispose(true);
                GC.SuppressFinalize(this);
            }
            #endregion

            /// <summary>
            /// Numbers come from nextLock under a lock on this instance, so concurrent calls on one
            /// connection never get the same number. The permit is not added to Locks here; GetLock
            /// does that after the database insert succeeds.
            /// </summary>
            public AccessPermit CreateLock(string accessPermitIdentifier, string accessParameters, Boolean createAsEmpty)
            {
                AccessPermit permit;

                lock (this)
                {
                    permit = new AccessPermit(manager, this, ++nextLock, accessPermitIdentifier, accessParameters, createAsEmpty);
                }

                return permit;
            }

            TraceObject ITraceable.TraceObject
            {
                get { return this.self; }
            }

            /// <summary>
            /// The SqlConnection opens before the trace object records the open; Close runs the two
            /// steps in reverse order.
            /// </summary>
            public void Open()
            {
                this.Connection.Open();
                self.Open();
            }

            public void Close()
            {
                self.Close();
                this.Connection.Close();
            }
        }
        #endregion

        /// <summary>
        /// Static, so shared by every AccessManager instance; it guards permit acquisition and
        /// release, the connection pool and disposal. Monitors are re-entrant, so nested paths on
        /// one thread, such as Dispose reaching ReleaseConnection, do not deadlock.
        /// </summary>
        private static readonly Object syncAddGetRelease = new Object();
        /// <summary>
        /// Also static; serializes the stored procedure calls this class makes through
        /// sqlDataAccessService, across all instances.
        /// </summary>
        private static readonly Object syncSql = new Object();

        /// <summary>
        /// Identifies this manager in trace scopes and in the MARS assertion.
        /// </summary>
        private readonly ObjectId objectId = ObjectId.New();

        /// <summary>
        /// Pool of open connections keyed by database, component and connection identifier;
        /// GetConnection adds entries and ReleaseConnection removes them.
        /// </summary>
        private readonly ConnectionInfoCollection connections = new ConnectionInfoCollection();

        private IMessageManager messageManager;
        private ISqlDataAccessService sqlDataAccessService;
        private IExtendedSqlStatementService selectionService;
        private IDataAccessService dataAccessService;
        private IResourceDataManager resourceDataManager;
        private ISpecificImplementationManager specificImplementationManager;
        private IExtendedSecurityManager extendedSecurityManager;
        private Boolean disposed;

        #region constructors and destructors
        /// <summary>
        /// Guard fails fast if any of the seven injected services is null; all of them are kept for
        /// the instance's lifetime.
        /// </summary>
        [InjectionConstructor]
        public AccessManager(
            [ServiceDependency] IMessageManager messageManager,
            [ServiceDependency] ISqlDataAccessService sqlDataAccessService,
            [ServiceDependency] IExtendedSqlStatementService selectionService,
            [ServiceDependency] IDataAccessService dataAccessService,
            [ServiceDependency] IResourceDataManager resourceDataManager,
            [ServiceDependency] ISpecificImplementationManager specificImplementationManager,
            [ServiceDependency] IExtendedSecurityManager extendedSecurityManager)
        {
            Guard.ArgumentNotNull(messageManager, "messageManager");
            Guard.ArgumentNotNull(sqlDataAccessService, "sqlDataAccessService");
            Guard.ArgumentNotNull(selectionService, "selectionService");
            Guard.ArgumentNotNull(dataAccessService, "dataAccessService");
            Guard.ArgumentNotNull(resourceDataManager, "resourceDataManager");
            Guard.ArgumentNotNull(specificImplementationManager, "specificImplementationManager");
            Guard.ArgumentNotNull(extendedSecurityManager, "extendedSecurityManager");

            this.messageManager = messageManager;
            this.sqlDataAccessService = sqlDataAccessService;
            this.selectionService = selectionService;
            this.dataAccessService = dataAccessService;
            this.resourceDataManager = resourceDataManager;
            this.specificImplementationManager = specificImplementationManager;
            this.extendedSecurityManager = extendedSecurityManager;
        }

        /// <summary>
        /// Disposes every pooled connection under syncAddGetRelease. The disposed flag is set only
        /// afterwards, so ReleaseConnection, which throws on a disposed manager, still runs for
        /// each connection during teardown.
        /// </summary>
        protected virtual void Dispose(Boolean disposing)
        {
            if (!this.disposed)
            {
                if (disposing)
                {
                    lock (syncAddGetRelease)
                    {
                        DisposeConnections();
                    }
                }
            }

            this.disposed = true;
        }

        public void Dispose()
        {
            this.Dispose(true);
            GC.SuppressFinalize(this);
        }
        #endregion

        #region IAccessManager implementation
        /// <summary>
        /// Checks disposal and arguments here, then delegates to the work-item overload, which
        /// takes the context from the work item.
        /// </summary>
        public IAccessPermitBase AddNewAccessPermitBase(String accessPermitKey, WorkItemBase targetWorkItem)
        {
            if (disposed)
            {
                throw TraceEvent.TraceException(new ObjectDisposedException("accessManager"));
            }

            Guard.ArgumentNotNullOrEmptyString(accessPermitKey, "accessPermitKey");
            Guard.ArgumentNotNull(targetWorkItem, "targetWorkItem");

            return this.AddNewAccessPermit(accessPermitKey, targetWorkItem);
        }

        public IAccessPermit AddNewAccessPermit(string accessPermitKey, WorkItemBase targetWorkItem)
        {
            // Uses the empty connection identifier and no parameter values.
            return AddNewAccessPermit(accessPermitKey, targetWorkItem, String.Empty, new KeyValuePair<string, object>[] { });
        }

        public IAccessPermit AddNewAccessPermit(String accessPermitKey, WorkItemBase targetWorkItem, String connectionIdentifier, params KeyValuePair<String, Object>[] parameterValues)
        {
            Guard.ArgumentNotNull(targetWorkItem, "targetWorkItem");
            // Takes the context from the work item, so the permit is bound to the work item's own
            // database and MdtId.
            return AddNewAccessPermit(accessPermitKey, targetWorkItem.Context, targetWorkItem, connectionIdentifier, parameterValues);
        }

        /// <summary>
        /// Replaces whatever permit is stored under accessPermitKey in the work item's Items with a
        /// new one. With MdtId 0 the old permit is still released, but no new one is taken and null
        /// is returned without storing anything.
        /// </summary>
        public IAccessPermit AddNewAccessPermit(String accessPermitKey, Context context, WorkItemBase targetWorkItem, String connectionIdentifier, params KeyValuePair<String, Object>[] parameterValues)
        {
            if (disposed)
            {
                throw TraceEvent.TraceException(new ObjectDisposedException("accessManager"));
            }

            Guard.ArgumentNotNullOrEmptyString(accessPermitKey, "accessPermitKey");
            Guard.ArgumentNotNull(context, "context");
            Guard.ArgumentNotNull(targetWorkItem, "targetWorkItem");
            AccessPermit oldLock;

            // The trace scope records the key, the work item attribute key, database, component
            // and connection identifier, plus MdtId and WjBegin.
            using (var traceEvent = new TraceScope(
                AccessManagerOPCodes.GetLockWI,
                this.objectId,
                String.Format(CultureInfo.InvariantCulture,
                    "{0};{1};{2};{3};{4}",
                    accessPermitKey,
                    targetWorkItem.WorkItemAttributeKey,
                    context.DatabaseInfo.ToString(),
                    context.DatabaseInfo.SpecificServiceComponentName,
                    connectionIdentifier
                ),
                context.MdtId,
                context.WjBegin))
            {
                // Held across removing the old permit and acquiring the new one, so callers using
                // this monitor see both as one step.
                lock (syncAddGetRelease)
                {
                    #region release any old lock
                    if (targetWorkItem.Items.Contains(accessPermitKey))
                    {
                        // Only an AccessPermit entry is released and removed; an entry of another
                        // type under the same key is left in Items.
                        oldLock = targetWorkItem.Items[accessPermitKey] as AccessPermit;
                        if (oldLock != null)
                        {
                            targetWorkItem.Items.Remove(oldLock); // ensure that there is a new object created for remotely handled access permits
                            oldLock.Dispose();
                        }
                    }
                    #endregion

                    IAccessPermit permit = null;

                    if (context.MdtId != 0)
                    {
                        try
                        {
                            // Order matters: the connection is found or opened and registered
                            // first, then the component's configuration is resolved, then the lock
                            // is built and inserted on that connection.
                            var connectionInfo = GetConnection(context, connectionIdentifier);
                            var config = GetConfiguration(context.DatabaseInfo.SpecificServiceComponentName);
                            // The work item's attribute key, not accessPermitKey, selects the
                            // configuration entry; accessPermitKey only names the slot in Items.
                            permit = GetLock(config, targetWorkItem.WorkItemAttributeKey, context, connectionInfo, parameterValues);
                            // Stored only after GetLock succeeded. On any exception nothing is
                            // added, and the error is traced before it is rethrown.
                            targetWorkItem.Items.Add(permit, accessPermitKey);

                            traceEvent.SetIntVal0(permit.ConnectionId);
                            traceEvent.SetIntVal1(permit.AccessPermitId);
                            traceEvent.SetText(accessPermitKey);
                        }
                        catch (Exception ex)
                        {
                            traceEvent.Error(ex);
                            throw;
                        }
                    }

                    traceEvent.Done();
                    return permit;
                }
            }
        }

        /// <summary>
        /// Overload with the empty connection identifier.
        /// </summary>
        public IAccessPermit AddNewAccessPermit(String accessPermitKey, Context context, WorkItemBase targetWorkItem, params KeyValuePair<String, Object>[] parameterValues)
        {
            return this.AddNewAccessPermit(accessPermitKey, context, targetWorkItem, String.Empty, parameterValues);
        }

        /// <summary>
        /// Non-generic entry point; forwards to the Context overload with the empty connection
        /// identifier.
        /// </summary>
        public IAccessPermitBase GetNewAccessPermitBase(Context context, string accessPermitIdentifier, params KeyValuePair<string, object>[] parameterValues)
        {
            return GetNewAccessPermit(context, accessPermitIdentifier, parameterValues);
        }

        public IAccessPermit GetNewAccessPermit(String datapath, String specificServiceComponentName, String accessPermitIdentifier, params KeyValuePair<String, Object>[] parameterValues)
        {
            // Records use of this overload through TraceEvent.Obsolete before any checks run.
            TraceEvent.Obsolete();

            if (disposed)
            {
                throw TraceEvent.TraceException(new ObjectDisposedException("accessManager"));
            }

            Guard.ArgumentNotNullOrEmptyString(datapath, "datapath");
            Guard.ArgumentNotNullOrEmptyString(specificServiceComponentName, "specificServiceComponentName");
            Guard.ArgumentNotNullOrEmptyString(accessPermitIdentifier, "accessPermitIdentifier");

            // The sentinel component name is rejected here with InvalidOperationException;
            // GetConfiguration rejects it too, but with ArgumentException.
            if (specificServiceComponentName == "(NotSpecified){1ED8B8DA-3F86-43ff-A6E3-6607B8F84464}")
            {
                throw TraceEvent.TraceException(new InvalidOperationException("specificServiceComponentName has illeagal value of " + specificServiceComponentName));
            }

            IAccessPermit lockInfo = null;

            using (var traceEvent = new TraceScope(AccessManagerOPCodes.GetLock, this.objectId, String.Format(CultureInfo.InvariantCulture, "{0};{1};{2}", accessPermitIdentifier, datapath, specificServiceComponentName)))
            {
                lock (syncAddGetRelease)
                {
                    try
                    {
                        #region initialize connection info
                        // With no Context there is no MdtId check. The connection is registered
                        // with the identity resolved for a null context. GetLock receives null, so
                        // %mid% and %wjb% in lock objects stay unreplaced and fail the % check.
                        var context = new DatabaseInfo(datapath, specificServiceComponentName);
                        traceEvent.ExtraTrace(context.ToString());
                        var connectionInfo = GetConnection(context, string.Empty);
                        #endregion

                        #region retrieve lock
                        var config = GetConfiguration(specificServiceComponentName);
                        // Here accessPermitIdentifier itself selects the configuration entry.
                        lockInfo = this.GetLock(config, accessPermitIdentifier, null, connectionInfo, parameterValues);
                        traceEvent.SetIntVal0(lockInfo.ConnectionId);
                        traceEvent.SetIntVal1(lockInfo.AccessPermitId);
                        traceEvent.SetText(accessPermitIdentifier);
                        #endregion
                    }
                    catch (Exception ex)
                    {
                        traceEvent.Error(ex);
                        throw;
                    }

                    traceEvent.Done();

                    return lockInfo;
                }
            }
        }

        /// <summary>
        /// A non-null simpleAdditionalStrParam becomes the only substitution, for "%str%". Null
        /// passes no parameters, so any "%str%" left in a lock object fails the % check.
        /// </summary>
        public IAccessPermit GetNewAccessPermit(String datapath, String specificServiceComponentName, String accessPermitIdentifier, String simpleAdditionalStrParam)
        {
            if (simpleAdditionalStrParam != null)
            {
                return this.GetNewAccessPermit(datapath, specificServiceComponentName, accessPermitIdentifier, new KeyValuePair<String,Object>("%str%", simpleAdditionalStrParam));
            }
            else
            {
                return this.GetNewAccessPermit(datapath, specificServiceComponentName, accessPermitIdentifier);
            }
        }

        /// <summary>
        /// Same flow as AddNewAccessPermit, but the permit is only returned, not stored in a work
        /// item. With MdtId 0 nothing is acquired and null is returned.
        /// </summary>
        public IAccessPermit GetNewAccessPermit(Context context, String accessPermitIdentifier, String connectionIdentifier, params KeyValuePair<String, Object>[] parameterValues)
        {
            if (disposed)
            {
                throw TraceEvent.TraceException(new ObjectDisposedException("accessManager"));
            }

            Guard.ArgumentNotNull(context, "context");
            Guard.ArgumentNotNullOrEmptyString(accessPermitIdentifier, "accessPermitIdentifier");

            IAccessPermit lockInfo = null;

            using (var traceEvent = new TraceScope(
                AccessManagerOPCodes.GetLock,
                this.objectId,
                String.Format(CultureInfo.InvariantCulture,
                    "{0};{1};{2};{3}",
                    accessPermitIdentifier,
                    context.DatabaseInfo.ToString(),
                    context.DatabaseInfo.SpecificServiceComponentName,
                    connectionIdentifier
                ),
                context.MdtId,
                context.WjBegin))
            {
                lock (syncAddGetRelease)
                {
                    if (context.MdtId != 0)
                    {
                        try
                        {
                            var connectionInfo = GetConnection(context, connectionIdentifier);
                            var config = GetConfiguration(context.DatabaseInfo.SpecificServiceComponentName);
                            lockInfo = GetLock(config, accessPermitIdentifier, context, connectionInfo, parameterValues);
                            traceEvent.SetIntVal0(lockInfo.ConnectionId);
                            traceEvent.SetIntVal1(lockInfo.AccessPermitId);
                            traceEvent.SetText(accessPermitIdentifier);
                        }
                        catch (Exception ex)
                        {
                            traceEvent.Error(ex);
                            throw;
                        }
                    }

                    traceEvent.Done();

                    return lockInfo;
                }
            }
        }

        /// <summary>
        /// Same %str% mapping as the datapath overload: null means no parameter values.
        /// </summary>
        public IAccessPermit GetNewAccessPermit(Context context, String accessPermitIdentifier, String simpleAdditionalStrParam)
        {
            if (simpleAdditionalStrParam != null)
            {
                return this.GetNewAccessPermit(context, accessPermitIdentifier, new KeyValuePair<String, Object>("%str%", simpleAdditionalStrParam));
            }
            else
            {
                return this.GetNewAccessPermit(context, accessPermitIdentifier);
            }
        }

        public IAccessPermit GetNewAccessPermit(Context context, String accessPermitIdentifier, params KeyValuePair<String, Object>[] parameterValues)
        {
            return this.GetNewAccessPermit(context, accessPermitIdentifier, String.Empty, parameterValues);
        }

        /// <summary>
        /// Reads a snapshot of the access rights currently recorded in the database and labels each
        /// with the string key from the component's configuration. Disposal, argument and
        /// configuration errors throw; any failure inside the query block is traced and yields an
        /// empty list.
        /// </summary>
        public ServiceResultValueBase<IAccessRightInfoList> GetCurrentAccessRightInfos(IDatabaseInfo databaseInfo)
        {
            if (disposed)
            {
                throw TraceEvent.TraceException(new ObjectDisposedException("accessManager"));
            }

            Guard.ArgumentNotNull(databaseInfo, "databaseInfo");

            var config = GetConfiguration(databaseInfo.SpecificServiceComponentName);

            IAccessRightInfoList resultList = null;

            using (var traceEvent = new TraceScope(
                AccessManagerOPCodes.GetLockInfo,
                this.objectId,
                String.Format(CultureInfo.InvariantCulture, "{0};{1}", databaseInfo.ToString(), databaseInfo.SpecificServiceComponentName)))
            {
                try
                {
                    // Resolves the component's metadata service and initializes it before the
                    // query runs.
                    var specificImplementationService = this.specificImplementationManager.GetInstance(
                        new SpecificImplementationIdentifier(
                            databaseInfo.SpecificServiceComponentName,
                            typeof(IMetaDataSpecificService))
                        ) as IMetaDataSpecificService;

                    specificImplementationService.InitNow();

                    // Each AddField maps a column of the snapshot function to a property of the
                    // result items, e.g. connection_id to ConnectionId; bracketed names such as
                    // [key] are passed as given.
                    var selectStmt = selectionService.CreateExtendedSelectStatement();
                    selectStmt.SelectFields.AddField("BerNr", "BerNr");
                    selectStmt.SelectFields.AddField("MdtNr", "MdtNr");
                    selectStmt.SelectFields.AddField("connection_id", "ConnectionId");
                    selectStmt.SelectFields.AddField("session_id", "SessionId");
                    selectStmt.SelectFields.AddField("computer_name", "ComputerName");
                    selectStmt.SelectFields.AddField("user_name", "UserName");
                    selectStmt.SelectFields.AddField("nukouser", "NukoUserName");
                    selectStmt.SelectFields.AddField("group_id", "GroupId");
                    selectStmt.SelectFields.AddField("[key]", "[Key]");
                    selectStmt.SelectFields.AddField("[object]", "LockObject");
                    selectStmt.SelectFields.AddField("access", "Access");
                    selectStmt.SelectFields.AddField("reject", "Reject");
                    selectStmt.SelectFields.AddField("[time]", "Time");
                    // DISTINCT collapses identical snapshot rows.
                    selectStmt.Distinct = true;

                    var functionSource = selectionService.CreateExtendedFunctionSource("Torderel", "f_irw_Access_SnapshotEx", "AccessRightInfo");
                    selectStmt.From = functionSource;

                    // Reads the rows as IAccessRightInfoList items from the snapshot table
                    // function of the given database.
                    resultList = this.dataAccessService.ReadSmartList<IAccessRightInfoList>(databaseInfo, selectStmt);

                    for (var i = 0; i < resultList.Count; i++)
                    {
                        var item = resultList[i];
                        // The numeric Key indexes the configuration, so an item with Key 3 gets
                        // config[3].StringKey.
                        item.StringKey = config[(Int32)item.Key].StringKey;
                    }

                    traceEvent.Done();
                }
                catch (Exception ex)
                {
                    // Errors are not rethrown; callers always get a result object, which is empty
                    // on failure and discards any partial result.
                    resultList = new AccessRightInfoSmartList();
                    traceEvent.Error(ex);
                }
            }

            return new ServiceResultValueBase<IAccessRightInfoList>(resultList);
        }
        #endregion

        #region internal functionality
        /// <summary>
        /// Releases one permit: it checks that the permit belongs to a pooled connection and to
        /// that connection's Locks, removes it, deletes its database row, and disposes the
        /// connection if it held the last permit. An already disposed permit, an unknown connection
        /// or a permit missing from Locks each throw InvalidOperationException.
        /// </summary>
        internal void ReleaseLock(IAccessPermit accessPermit)
        {
            if (disposed)
            {
                throw TraceEvent.TraceException(new ObjectDisposedException("accessManager"));
            }

            Guard.ArgumentNotNull(accessPermit, "accessPermit");

            #region check for error conditions
            if (accessPermit.IsDisposed)
            {
                throw TraceEvent.TraceException(new InvalidOperationException("access permit object is already disposed"));
            }
            #endregion

            ConnectionInfo connectionInfo;

            lock (syncAddGetRelease)
            {
                #region do actual releasing
                // Lookup compares the permit's ConnectionId with each connection's registry id;
                // see ConnectionInfoCollection.Find.
                connectionInfo = connections.Find(accessPermit);

                if (connectionInfo == null)
                {
                    throw TraceEvent.TraceException(new InvalidOperationException("access permit object was not created by this access manager instance"));
                }

                if (!connectionInfo.Locks.Contains(accessPermit))
                {
                    throw TraceEvent.TraceException(new InvalidOperationException("access permit object points to an invalid connection instance"));
                }

                // Removed from Locks before the database delete. RemoveLockFromDatabase swallows a
                // failing delete, so the permit is released in memory regardless.
                connectionInfo.Locks.Remove(accessPermit);

                RemoveLockFromDatabase(connectionInfo, accessPermit.AccessPermitId);

                // Example: a connection with two permits stays open after the first release and is
                // disposed on the second, which unregisters it in the database and drops it from
                // the pool.
                if (connectionInfo.Locks.Count == 0)
                {
                    connectionInfo.Dispose();
                }
                #endregion
            }
        }

        /// <summary>
        /// Inserts the lock row through a stored procedure on the permit's own connection, passing
        /// the permit number under "id" together with the parameter list. Exceptions propagate to
        /// GetLock, which turns conflicts into AccessPermitException.
        /// </summary>
        private void AddLockToDatabase(ConnectionInfo connectionInfo, IEnumerable<KeyValuePair<String, Object>> accessParameters, IAccessPermit @lock)
        {
            lock (syncSql)
            {
                sqlDataAccessService.ExecuteStoredProcedure(
                    connectionInfo.Connection,
                    "[TORDEREL].[p_irw_AccessRights_Insert]",
                    new Object[] { "id", @lock.AccessPermitId, accessParameters }
                );
            }
        }

        /// <summary>
        /// Deletes the lock row for permit number id. Any error is swallowed, so a release never
        /// fails because of the database.
        /// </summary>
        private void RemoveLockFromDatabase(ConnectionInfo connectionInfo, Int32 id)
        {
            try
            {
                lock (syncSql)
                {
                    sqlDataAccessService.ExecuteStoredProcedure(
                        connectionInfo.Connection,
                        "[TORDEREL].[p_irw_AccessRights_Delete]",
                        new Object[] { "id", id });
                }
            }
            catch
            {
                // ignore for the momemt
            }
        }

        /// <summary>
        /// Opens the connection, then registers it with the computer name, the OS user name and the
        /// given identity. Errors propagate, so GetConnection never pools a connection whose
        /// registration failed.
        /// </summary>
        private void AddConnectionToDatabase(ConnectionInfo info, String nukoUser)
        {
            info.Open();

            lock (syncSql)
            {
                sqlDataAccessService.ExecuteStoredProcedure(
                    info.Connection,
                    "[TORDEREL].[p_irw_AccessManager_Register]",
                    new Object[] { "computername", Environment.MachineName, "username", Environment.UserName, "nukouser", nukoUser }
                );
            }
        }

        /// <summary>
        /// Unregistration errors are swallowed, but the connection is always closed in finally.
        /// </summary>
        private void RemoveConnectionFromDatabase(ConnectionInfo info)
        {
            try
            {
                lock (syncSql)
                {
                    sqlDataAccessService.ExecuteStoredProcedure(
                        info.Connection,
                        "[TORDEREL].[p_irw_AccessManager_Unregister]",
                        new Object[] { });
                }
            }
            catch
            {
                // ignore for the moment
            }
            finally
            {
                info.Close();
            }
        }

        /// <summary>
        /// Removes a lock-free connection from the pool and unregisters it in the database;
        /// ConnectionInfo.Dispose reaches it after releasing all permits. Throws if the connection
        /// is not pooled here or still holds locks.
        /// </summary>
        private void ReleaseConnection(ConnectionInfo info)
        {
            if (disposed)
            {
                throw TraceEvent.TraceException(new ObjectDisposedException("accessManager"));
            }

            Guard.ArgumentNotNull(info, "info");

            var connectionInfo = connections.Find(info);

            if (connectionInfo == null)
            {
                throw TraceEvent.TraceException(new InvalidOperationException("connection object was not created by this access manager instance"));
            }

            if (connectionInfo.Locks.Count > 0)
            {
                throw TraceEvent.TraceException(new InvalidOperationException("connection object holds locks"));
            }

            connections.Remove(connectionInfo);

            RemoveConnectionFromDatabase(connectionInfo);
        }

        /// <summary>
        /// Disposing the first entry removes it through ReleaseConnection, so the loop shrinks the
        /// pool to zero. An exception stops the loop and is only traced, leaving the remaining
        /// connections in the pool.
        /// </summary>
        private void DisposeConnections()
        {
            try
            {
                while (connections.Count > 0)
                {
                    connections.First().Dispose();
                }
            }
            catch (Exception ex)
            {
                TraceEvent.TraceError(ex);
            }
        }

        /// <summary>
        /// Returns the pooled connection for the context's database, component and identifier, and
        /// creates, opens and registers a new one on a miss. Example: identifiers null and "" on
        /// the same database share one connection, while "batch" gets its own.
        /// </summary>
        private ConnectionInfo GetConnection(Context context, String identifier)
        {
            var database = context.DatabaseInfo.ToString();
            var component = context.DatabaseInfo.SpecificServiceComponentName;
            identifier = identifier ?? string.Empty;

            var connectionInfo = connections.Find(database, component, identifier);

            if (connectionInfo == null)
            {
                connectionInfo = new ConnectionInfo(this, GetSqlConnection((context.DatabaseInfo)), database, component, identifier);
                // The identity comes from the context, truncated to 25 characters by GetNukoUser.
                this.AddConnectionToDatabase(connectionInfo, this.GetNukoUser(context));

                // Added to the pool only after the database registration succeeded.
                connections.Add(connectionInfo);
            }

            return connectionInfo;
        }

        /// <summary>
        /// Same as the Context overload, but the identity is resolved for a null context; the
        /// datapath overload of GetNewAccessPermit uses it.
        /// </summary>
        private ConnectionInfo GetConnection(DatabaseInfo databaseInfo, String identifier)
        {
            var database = databaseInfo.ToString();
            var component = databaseInfo.SpecificServiceComponentName;
            identifier = identifier ?? string.Empty;

            var connectionInfo = connections.Find(database, component, identifier);

            if (connectionInfo == null)
            {
                connectionInfo = new ConnectionInfo(this, GetSqlConnection(databaseInfo), database, component, identifier);
                this.AddConnectionToDatabase(connectionInfo, this.GetNukoUser(null));

                connections.Add(connectionInfo);
            }

            return connectionInfo;
        }

        /// <summary>
        /// Takes a connection from sqlDataAccessService and closes it if it is not closed, so its
        /// connection string can be changed. It then forces MultipleActiveResultSets off; the
        /// assertion traces when the configured string had MARS enabled.
        /// </summary>
        private SqlConnection GetSqlConnection(IDatabaseInfo dbInfo)
        {
            var result = sqlDataAccessService.GetSqlConnection(dbInfo);

            if (result.State != ConnectionState.Closed)
            {
                result.Close();
            }

            var builder = new SqlConnectionStringBuilder(result.ConnectionString);

            TraceEvent.Assert(!builder.MultipleActiveResultSets, "MARS not supported in AccessManager", objectId);
            builder.MultipleActiveResultSets = false;

            result.ConnectionString = builder.ToString();

            return result;
        }

        /// <summary>
        /// Returns the identity's short identifier cut to its first 25 characters, or the OS user
        /// name when no identity is found. Example: a 30-character identifier becomes its first 25
        /// characters; a 10-character one is kept whole.
        /// </summary>
        private String GetNukoUser(Context context)
        {
            var suffix = Environment.UserName;

            var nuko = this.extendedSecurityManager.GetIdentity(context);
            if (nuko != null)
            {
                suffix =  nuko.ShortIdentifier.Length > 25 ? nuko.ShortIdentifier.Substring(0, 25) : nuko.ShortIdentifier;
            }

            return suffix;
        }

        /// <summary>
        /// Builds the stored procedure parameters for one configuration entry: "key" with the
        /// entry's IntKey, then an obj/acc/rej triple for each access right definition. Example:
        /// two definitions give key, obj0, acc0, rej0, obj1, acc1, rej1. An empty entry returns
        /// null, which GetLock treats as a permit without a database lock.
        /// </summary>
        private IEnumerable<KeyValuePair<String, Object>> CreateAccessPermitParameterList(AccessConfigurationEntry ace, Context context, params KeyValuePair<String, Object>[] parameterValues)
        {
            List<KeyValuePair<String, Object>> accessPermitParameterList = null;

            if (!ace.IsEmpty)
            {
                accessPermitParameterList = new List<KeyValuePair<string, object>>();
                accessPermitParameterList.Add(new KeyValuePair<String, Object>("key", ace.IntKey));

                for (var i = 0; i < ace.AccessRightDefinitions.Count; i++)
                {
                    var ard = ace.AccessRightDefinitions[i];
                    AddAccessPermitParameterTriple(accessPermitParameterList, i, ard.Access, ard.Reject, ReplaceLockObjectParameters(ard.LockObject, context, parameterValues));

                }
            }

            return accessPermitParameterList;
        }

        /// <summary>
        /// Fills a lock-object template: %mid% and %wjb% from the context when there is one, then
        /// each parameter key with its value's ToString. Any '%' left over fails the guard.
        /// Example: "A%mid%-%wjb%-%str%" with MdtId 12, WjBegin 3 and ("%str%", "x") becomes
        /// "A12-3-x".
        /// </summary>
        private static string ReplaceLockObjectParameters(string lockObject, Context context, params KeyValuePair<string, object>[] parameterValues)
        {
            string localLockObject;
            if (context != null)
            {
                localLockObject = lockObject.Replace("%mid%", context.MdtId.ToString(CultureInfo.InvariantCulture)).Replace("%wjb%", context.WjBegin.ToString(CultureInfo.InvariantCulture));
            }
            else
            {
                localLockObject = lockObject;
            }

            if (parameterValues != null)
            {
                foreach (var pair in parameterValues)
                {
                    // Keys are replaced literally in array order, so a value containing a later
                    // key is substituted again.
                    localLockObject = localLockObject.Replace(pair.Key, pair.Value.ToString());
                }
            }

            // Also rejects a literal % brought in by a substituted value.
            Guard.ArgumentMatchesCondition(localLockObject.IndexOf('%') < 0, "accessPermitParameterList with missing % parameter");

            return localLockObject;
        }

        /// <summary>
        /// Suffixes the names with the definition index; index 1 yields obj1, acc1 and rej1.
        /// </summary>
        private static void AddAccessPermitParameterTriple(List<KeyValuePair<String, Object>> accessPermitParameterList, Int32 index, Int32 acc, Int32 rej, String obj)
        {
            accessPermitParameterList.Add(new KeyValuePair<String, Object>("obj" + index.ToString(CultureInfo.InvariantCulture), obj));
            accessPermitParameterList.Add(new KeyValuePair<String, Object>("acc" + index.ToString(CultureInfo.InvariantCulture), acc));
            accessPermitParameterList.Add(new KeyValuePair<String, Object>("rej" + index.ToString(CultureInfo.InvariantCulture), rej));
        }

        /// <summary>
        /// Concatenates the values with no separators, e.g. key 7, "A12-3", 1, 0 gives "7A12-310";
        /// a null list gives an empty string. The result becomes the permit's access parameters
        /// text.
        /// </summary>
        private static String AccessParametersToString(IEnumerable<KeyValuePair<String, Object>> list)
        {
            var buf = new StringBuilder();

            if (list == null)
            {
                return String.Empty;
            }
            else
            {
                foreach (var item in list)
                {
                    buf.Append(item.Value.ToString());
                }
            }

            return buf.ToString();
        }

        /// <summary>
        /// Resolves the configuration entry and creates the numbered permit on the connection. For
        /// a non-empty entry it inserts the lock row and only then adds the permit to Locks. An
        /// empty entry yields a permit flagged as empty that is neither inserted nor kept in Locks.
        /// </summary>
        private IAccessPermit GetLock(IAccessConfiguration config, String accessPermitIdentifier, Context context, ConnectionInfo connectionInfo, params KeyValuePair<String, Object>[] parameterValues)
        {
            var ace = config[accessPermitIdentifier];

            var parameterList = CreateAccessPermitParameterList(ace, context, parameterValues);
            var permit = connectionInfo.CreateLock(accessPermitIdentifier, AccessParametersToString(parameterList), parameterList == null);

            if (parameterList != null)
            {
                try
                {
                    this.AddLockToDatabase(connectionInfo, parameterList, permit);
                    connectionInfo.Locks.Add(permit);
                }
                catch (ReadDataIrwException ex)
                {
                    // The permit records the error before the exception is rethrown or wrapped.
                    permit.Error(ex);

                    // A message starting with "CONFLICT(", taken from the inner exception when
                    // there is one, marks a conflict; any other ReadDataIrwException is rethrown
                    // unchanged.
                    var lockMessage = ex.InnerException != null ? ex.InnerException.Message : ex.Message;
                    if (lockMessage == null || !lockMessage.StartsWith("CONFLICT(", StringComparison.Ordinal))
                    {
                        throw;
                    }

                    var apException = new AccessPermitException(string.Empty, ex);
                    // The user message is built from the conflict text; the exception itself
                    // carries an empty message.
                    apException.MessageObject = this.GetMessage(context, ex, lockMessage, apException);

                    throw apException;
                }
            }

            return permit;
        }

        /// <summary>
        /// Builds the user message for a lock conflict: a detailed message filled with parsed
        /// conflict data, or else a generic message carrying the raw exception text. Any failure
        /// while building the detailed message also falls back; if neither message exists,
        /// ArgumentNullException is thrown.
        /// </summary>
        private IMessageObject GetMessage(Context context, ReadDataIrwException e, String lockMessage, AccessPermitException accessPermitException)
        {
            IMessageObject messageObject = null;
            try
            {
                var messageTextParams = ParseAccessPermitInformation(lockMessage, context);

                messageObject = this.messageManager.GetMessageObject("Torderel.Irw.Basis.01112", MessageNotFoundBehaviour.ReturnNull);
                if (messageObject != null)
                {
                    messageObject.SetTextParams(messageTextParams);  //participants message parameters
                    // Index 4 of the parsed array is the conflicting connection id, which is also
                    // stored with the current time in LastOccuredAccessPermitExceptionInfo.
                    if (messageTextParams != null && messageTextParams.Length >= 5)
                    {
                        messageObject.AdditionalData.Add("ConnectionId", messageTextParams[4]);
                        LastOccuredAccessPermitExceptionInfo.ConnectionId = Convert.ToString(messageTextParams[4], CultureInfo.InvariantCulture);
                        LastOccuredAccessPermitExceptionInfo.Time = DateTime.Now;
                    }
                }
            }
            catch
            {
                messageObject = null;
            }

            if (messageObject == null)
            {
                messageObject = messageManager.GetMessageObject("Torderel.Irw.Basis.10029", MessageNotFoundBehaviour.ReturnNull);
                if (messageObject == null)
                {
                    throw new ArgumentNullException("Message object for access permit exception not available", accessPermitException);  
                }
                else
                {
                    // The raw message is preceded by two line breaks.
                    messageObject.SetTextParams(Environment.NewLine + Environment.NewLine + (e.InnerException != null ? e.InnerException.Message : e.Message));
                }
            }

            return messageObject;
        }

        /// <summary>
        /// Splits the conflict text at commas and picks fields by prefix, returning beraterMandant,
        /// nuko, benutzer, maschine and connectionId in that order. Example:
        /// "CONFLICT(connection_id=42, computer=PC1, user=u1, nuko=n1)" yields "42", "PC1", "u1"
        /// and "n1"; fields not found stay empty.
        /// </summary>
        private static object[] ParseAccessPermitInformation(string lockMessage, Context context)
        {
            var maschine = String.Empty;
            var benutzer = String.Empty;
            var nuko = String.Empty;
            var connectionId = String.Empty;

            var beraterNummer = String.Empty;
            var mandantenNummer = String.Empty;
            var datapath = String.Empty;
            if (context != null)
            {
                var consult = context.Consult;
                beraterNummer = consult.ToString(CultureInfo.InvariantCulture);
                var client = context.Client;
                mandantenNummer = client.ToString(CultureInfo.InvariantCulture);
                datapath = context.Datapath.ToString(CultureInfo.InvariantCulture);
            }

            // Formatted as Consult/Client(Datapath), e.g. "1/2(D)"; with no context it is "/()".
            var beraterMandant = beraterNummer + "/" + mandantenNummer + "(" + datapath + ")";

            var mess = lockMessage.Split(',');
            foreach (var hilf in mess)
            {
                // These prefixes start with a space because they follow a comma and a blank in the
                // message.
                if (hilf.StartsWith(" computer=", StringComparison.Ordinal))
                {
                    maschine = hilf.Replace(" computer=", String.Empty);
                }
                else if (hilf.StartsWith(" user=", StringComparison.Ordinal))
                {
                    benutzer = hilf.Replace(" user=", String.Empty);
                }
                else if (hilf.StartsWith(" nuko=", StringComparison.Ordinal))
                {
                    nuko = hilf.Replace(" nuko=", String.Empty);
                    // Every ')' is removed, including the one closing the conflict text.
                    nuko = nuko.Replace(")", String.Empty);
                }
                else if (hilf.StartsWith("CONFLICT(connection_id=", StringComparison.Ordinal))
                {
                    connectionId = hilf.Replace("CONFLICT(connection_id=", String.Empty);
                }
            }

            return new object[] {beraterMandant, nuko, benutzer, maschine, connectionId};
        }

        /// <summary>
        /// Resolves the component's access configuration. A null, empty or sentinel key throws, and
        /// so does a configuration that is missing or of the wrong type.
        /// </summary>
        private IAccessConfiguration GetConfiguration(String key)
        {
            if (String.IsNullOrEmpty(key))
            {
                throw TraceEvent.TraceException(new ArgumentNullException("key"));
            }

            if (key == "(NotSpecified){1ED8B8DA-3F86-43ff-A6E3-6607B8F84464}")
            {
                throw TraceEvent.TraceException(new ArgumentException("key has illeagal value of " + key));
            }

            var config = this.specificImplementationManager.GetInstance(
                    new SpecificImplementationIdentifier(
                        key,
                        typeof(IAccessConfiguration))
                ) as IAccessConfiguration;

            if (config == null)
            {
                throw TraceEvent.TraceException(new InvalidOperationException("no (or invalid) specific configuration found for key " + key));
            }
            else
            {
                return config;
            }
        }

        #endregion
    }
}
