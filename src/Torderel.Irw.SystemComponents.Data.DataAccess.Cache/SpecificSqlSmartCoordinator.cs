/*
 * Binds one SQL parameter set and a default required actuality to the shared SqlSmartCoordinator.
 * Each call builds the select statement for the given context and forwards it with this object's
 * access token as the caller. The caches it reads then list the token among their references and
 * are not evicted while the token lives. Dispose drops the token, and the guarded methods throw
 * after that.
 */
namespace Torderel.Irw.SystemComponents.Data.DataAccess.Cache
{
    using System;
    using System.Collections.Generic;
    using Torderel.Framework.Diagnostics;
    using Torderel.Irw.Kernel;
    using Torderel.Irw.SystemComponents.Data.DataAccess.Cache.DataSources;
    using Torderel.Irw.SystemComponents.Data.Interface;

    internal class SpecificSqlSmartCoordinator<TList, TInterface, TSmartDataObject> : ISpecificSqlSmartSource<TList, TInterface>, IDisposable
        where TList : IExtendedMappedDataObjectList<TInterface>
        where TInterface : IBaseObject
        where TSmartDataObject : SmartDataObject, TInterface, new()
    {
        private const string AccessTokenName = "accessToken";
        private readonly SqlSmartCoordinator parent;
        /// <summary>
        /// Zero when not given, which forces a reload on every read unless a versioned cache
        /// matches the context's transaction.
        /// </summary>
        private readonly TimeSpan requiredActuality;
        private readonly ReadParam readParam;

        /// <summary>
        /// Always requests the current data version; the statement depends on the context, so it is
        /// rebuilt on every call.
        /// </summary>
        private IExtendedSelectStatement GetStatement(IContext context)
        {
            return this.parent.StatementCreator.CreateStatement<TList>(
                context,
                this.readParam,
                new DataAccessVersionInfo(VersionType.Current, null));
        }

        /// <summary>
        /// An object that identifies the caller.<para/>
        /// <alert class="danger">Must never be serialized because <see cref="T:object"/> has
        /// the same hash code accross multiple application domains.</alert>
        /// </summary>
        private object accessToken = new object();

        internal SpecificSqlSmartCoordinator(SqlSmartCoordinator parent, SqlParam sqlParam, TimeSpan? requiredActuality)
        {
            this.parent = parent;
            this.requiredActuality = requiredActuality ?? TimeSpan.Zero;
            this.readParam = new ReadParam
            {
                SqlInfo = sqlParam,
                ListInfo = new ListParam
                {
                    ListType = ListType.SmartList
                }
            };
        }

        /// <summary>
        /// Defaults to TimeSpan.MaxValue, so an existing cache is accepted whatever its age; only a
        /// missing cache, or one built for a later transaction than the context's, starts a new
        /// load.
        /// </summary>
        public void Prefetch(IContext context, TimeSpan? requiredActuality = null)
        {
            var statement = this.GetStatement(context);
            this.parent.Prefetch<TInterface, TSmartDataObject>(context, statement, requiredActuality ?? TimeSpan.MaxValue, this.accessToken);
        }

        public TList Read(IContext context, TimeSpan? requiredActuality = null, Func<TInterface, bool> selector = null, int? top = null)
        {
            // An actuality passed here overrides the one given to the constructor.
            Guard.ObjectAlreadyDisposed(this.accessToken == null, this.GetType(), AccessTokenName);
            var statement = this.GetStatement(context);
            return this.parent.Read<TList, TInterface, TSmartDataObject>(
                context,
                statement,
                requiredActuality ?? this.requiredActuality,
                this.accessToken,
                selector,
                top);
        }

        public TList Read<TSortKey>(IContext context, TimeSpan? requiredActuality = null, Func<TInterface, TSortKey> sortKeySelector = null, IComparer<TSortKey> comparer = null, Func<TInterface, bool> selector = null, int? top = null)
        {
            Guard.ObjectAlreadyDisposed(this.accessToken == null, this.GetType(), AccessTokenName);
            var statement = this.GetStatement(context);
            // Without a sortKeySelector the comparer is ignored and the cached order is kept.
            return this.parent.Read<TList, TInterface, TSmartDataObject, TSortKey>(
                context,
                statement,
                requiredActuality ?? this.requiredActuality,
                this.accessToken,
                sortKeySelector,
                comparer,
                selector,
                top);
        }

        /// <summary>
        /// The filter receives the whole cached list as read-only, and its result is copied into a
        /// new TList.
        /// </summary>
        public TList Read(IContext context, Func<IList<TInterface>, IEnumerable<TInterface>> filter, TimeSpan? requiredActuality = null)
        {
            Guard.ObjectAlreadyDisposed(this.accessToken == null, this.GetType(), AccessTokenName);
            var statement = this.GetStatement(context);
            return this.parent.Read<TList, TInterface, TSmartDataObject>(
                context,
                statement,
                filter,
                requiredActuality ?? this.requiredActuality,
                this.accessToken);
        }

        /// <summary>
        /// The aggregation runs directly on the cached rows; no list is built.
        /// </summary>
        public TF Aggregate<TF>(IContext context, Func<IEnumerable<TInterface>, TF> aggregation, TimeSpan? requiredActuality = null)
        {
            Guard.ObjectAlreadyDisposed(this.accessToken == null, this.GetType(), AccessTokenName);
            var statement = this.GetStatement(context);
            return this.parent.Aggregate<TInterface, TSmartDataObject, TF>(
                context,
                statement,
                aggregation,
                requiredActuality ?? this.requiredActuality,
                this.accessToken);
        }

        /// <summary>
        /// Removes the entry for this statement and context, so the next read loads again.
        /// </summary>
        public void Invalidate(IContext context)
        {
            Guard.ObjectAlreadyDisposed(this.accessToken == null, this.GetType(), AccessTokenName);
            this.parent.Invalidate(context, this.GetStatement(context));
        }

        /// <summary>
        /// Nulling the token lets the weak reference held by each cache be collected, so those
        /// caches can become evictable; later guarded calls throw.
        /// </summary>
        public void Dispose()
        {
            this.accessToken = null;
        }
    }
}
