/*
 * Serves SQL query results from caches keyed by the context and the statement's SQL text. Every
 * read goes through GetCache. For a new key it adds a cache that starts loading asynchronously.
 * For an existing key it asks UseExisting whether the stored cache is still acceptable and
 * replaces it with a fresh load if not. The read methods then filter, sort and limit the cached
 * rows, or pass them to a caller's filter or aggregation, and copy the result into the requested
 * list type.
 */
namespace Torderel.Irw.SystemComponents.Data.DataAccess.Cache
{
    using System;
    using System.Collections.Generic;
    using System.Data.SqlClient;
    using System.Threading;
    using Torderel.Framework.Data.StatementManager;
    using Torderel.Irw.Kernel;
    using Torderel.Irw.SystemComponents.AppFrame.Interface;
    using Torderel.Irw.SystemComponents.Data.DataAccess.Cache.DataSources;
    using Torderel.Irw.SystemComponents.Data.Interface;

    internal class SqlSmartCoordinator : SmartCoordinatorBase<SqlDataIdentifier, ISqlSmartCache>, ISqlSmartSource
    {
        private readonly IExtendedSqlStatementService statementService;
        private readonly IDataAccessService dataAccessService;
        /// <summary>
        /// Built on first use; concurrent first uses may each build one, and only one is kept.
        /// </summary>
        private readonly Lazy<DataAccessServiceStatementCreator> useOnlyInStatementCreator;

        internal DataAccessServiceStatementCreator StatementCreator => this.useOnlyInStatementCreator.Value;

        /// <summary>
        /// The resulting text is the cache key, so statements with identical text share one cache
        /// within a context.
        /// </summary>
        private string Textify(ISqlStatementBuilder statement)
        {
            var builder = this.statementService.CreateStandardStatementBuilder(WhatToBuild.OnlyStatement, null, true);
            statement.BuildSqlStatement(builder);
            return builder.ToString();
        }

        internal SqlSmartCoordinator(
            IDataAccessService dataAccess,
            IExtendedTypeCatalogService typeCatalogService,
            IExtendedSqlStatementService statementService,
            ISpecificImplementationManager specificImplementationManager)
            : base(typeCatalogService)
        {
            this.statementService = statementService;
            this.dataAccessService = dataAccess;
            this.useOnlyInStatementCreator = new Lazy<DataAccessServiceStatementCreator>(
                () => new DataAccessServiceStatementCreator(specificImplementationManager, typeCatalogService, statementService),
                LazyThreadSafetyMode.PublicationOnly);
        }

        private ISqlSmartCache<TInterface> GetCache<TInterface, TSmartDataObject>(IContext context, ISelectStatement statement, TimeSpan requiredActuality, object caller)
            where TInterface : IBaseObject
            where TSmartDataObject : SmartDataObject, TInterface, new()
        {
            // The key carries no element type, so the cast below holds only while a given
            // statement text and context are always read with the same TInterface.
            var queryKey = new SqlDataIdentifier(context, this.Textify(statement));
            var smartCache = this.GetCache(queryKey,
                key => this.CreateCache<TSmartDataObject, TInterface>(key, statement, caller),
                (key, cache) => this.UpdateCache<TSmartDataObject, TInterface>(key, cache, statement, requiredActuality, caller));
            return (ISqlSmartCache<TInterface>)smartCache;
        }

        private ISqlSmartCache CreateCache<TSmartDataObject, TInterface>(SqlDataIdentifier sqlDataIdentifier, ISelectStatement statement, object creator)
            where TSmartDataObject : SmartDataObject, TInterface, new()
            where TInterface : IBaseObject
        {
            // The cache wraps the returned task without waiting on it; CancellationToken.None
            // means the load is never cancelled from here.
            var smartObjectTask = this.dataAccessService.GetSmartEnumerableAsync<TSmartDataObject>(
                    sqlDataIdentifier.context.DatabaseInfo, statement, CancellationToken.None);
            return new SqlSmartCache<TSmartDataObject, TInterface>(sqlDataIdentifier.context, smartObjectTask, creator);
        }

        /// <summary>
        /// The old cache is ignored. The replacement loads every row again and lists only the new
        /// creator among its references, while anyone still holding the old cache keeps its data.
        /// </summary>
        private ISqlSmartCache CreateCacheIncremental<TSmartDataObject, TInterface>(SqlDataIdentifier sqlDataIdentifier, ISqlSmartCache sqlSmartCache, ISelectStatement statement, object creator)
            where TSmartDataObject : SmartDataObject, TInterface, new()
            where TInterface : IBaseObject
        {
            // create in complete new element, don't use the old one
            return this.CreateCache<TSmartDataObject, TInterface>(sqlDataIdentifier, statement, creator);
        }

        private ISqlSmartCache UpdateCache<TSmartDataObject, TInterface>(
            SqlDataIdentifier sqlDataIdentifier,
            ISqlSmartCache sqlSmartCache,
            ISelectStatement statement,
            TimeSpan requiredActuality,
            object creator)
            where TSmartDataObject : SmartDataObject, TInterface, new()
            where TInterface : IBaseObject
        {
            if (UseExisting(sqlSmartCache, sqlDataIdentifier.context.TemporalDataVersion.TransactionNumber, requiredActuality))
                return sqlSmartCache;

            return this.CreateCacheIncremental<TSmartDataObject, TInterface>(sqlDataIdentifier, sqlSmartCache, statement, creator);
        }

        /// <summary>
        /// For a versioned cache, the validity range is checked first; SqlSmartCache sets that
        /// range to its creation transaction. Example: a cache built in transaction 50 is rejected
        /// for 49, reused for 50, and for 51 falls through to the age check. Unversioned caches are
        /// judged by age alone: with an actuality of 30 seconds, a cache loaded 40 seconds ago is
        /// replaced.
        /// </summary>
        private static bool UseExisting(ISqlSmartCache sqlSmartCache, int transactionNumber, TimeSpan requiredActuality)
        {
            if (sqlSmartCache.IsVersioned)
            {
                var validity = sqlSmartCache.Validity;

                if (validity.ValidFrom > transactionNumber)
                    return false;

                if (validity.ValidTo >= transactionNumber)
                    return true;
            }

            // required actuality is local access time with timezone UTC
            return DateTime.UtcNow.Subtract(sqlSmartCache.Timestamp) <= requiredActuality;
        }

        public TList Read<TList, TInterface, TSmartDataObject>(IContext context, ISelectStatement statement, TimeSpan requiredActuality, object caller, Func<TInterface, bool> selector = null, int? top = null)
            where TList : IExtendedMappedDataObjectList<TInterface>
            where TInterface : IBaseObject
            where TSmartDataObject : SmartDataObject, TInterface, new()
        {
            // Passes object as the sort key type, with a null selector and comparer, so
            // ApplyFilter skips ordering.
            return this.Read<TList, TInterface, TSmartDataObject, object>(context, statement, requiredActuality, caller, null, null, selector, top);
        }

        public TList Read<TList, TInterface, TSmartDataObject, TSortKey>(IContext context, ISelectStatement statement, TimeSpan requiredActuality, object caller, Func<TInterface, TSortKey> sortKeySelector = null, IComparer<TSortKey> comparer = null, Func<TInterface, bool> selector = null, int? top = null)
            where TList : IExtendedMappedDataObjectList<TInterface>
            where TInterface : IBaseObject
            where TSmartDataObject : SmartDataObject, TInterface, new()
        {
            var cache = this.GetCache<TInterface, TSmartDataObject>(context, statement, requiredActuality, caller);
            // GetCachedData registers the caller and refreshes LastAccess before any filtering.
            var working = ApplyFilter(cache.GetCachedData(caller), sortKeySelector, comparer, selector, top);
            return this.ToList<TList, TSmartDataObject, TInterface>(working);
        }

        public TList Read<TList, TInterface, TSmartDataObject>(IContext context, ISelectStatement statement, Func<IList<TInterface>, IEnumerable<TInterface>> filter, TimeSpan requiredActuality, object caller)
            where TList : IExtendedMappedDataObjectList<TInterface>
            where TInterface : IBaseObject
            where TSmartDataObject : SmartDataObject, TInterface, new()
        {
            var cache = this.GetCache<TInterface, TSmartDataObject>(context, statement, requiredActuality, caller);
            var working = filter(cache.GetCachedData(caller));
            return this.ToList<TList, TSmartDataObject, TInterface>(working);
        }

        public TF Aggregate<TInterface, TSmartDataObject, TF>(IContext context, ISelectStatement statement, Func<IEnumerable<TInterface>, TF> aggregation, TimeSpan requiredActuality, object caller)
            where TInterface : IBaseObject
            where TSmartDataObject : SmartDataObject, TInterface, new()
        {
            var cache = this.GetCache<TInterface, TSmartDataObject>(context, statement, requiredActuality, caller);
            // The aggregation sees the shared cached rows directly; no list is built.
            return aggregation(cache.GetCachedData(caller));
        }

        public void Invalidate(IContext context, ISelectStatement statement)
        {
            var queryKey = new SqlDataIdentifier(context, this.Textify(statement));
            // Only the map entry is removed; callers that already hold the cache keep reading it.
            this.DeleteCache(queryKey);
        }

        public void Prefetch<TInterface, TSmartDataObject>(IContext context, ISelectStatement statement, TimeSpan requiredActuality, object caller)
            where TInterface : IBaseObject
            where TSmartDataObject : SmartDataObject, TInterface, new()
        {
            // Registers the caller and starts a load if needed, without waiting for the rows.
            this.GetCache<TInterface, TSmartDataObject>(context, statement, requiredActuality, caller);
        }
    }
}
