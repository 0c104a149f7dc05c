/*
 * Keeps caches in a concurrent dictionary keyed by an identifier and evicts stale entries on a
 * one-minute timer. Subclasses add or replace entries through GetCache and remove them through
 * DeleteCache. They turn cached rows into result lists with ApplyFilter and ToList. An entry is
 * evicted once it has gone unread for the cache timeout and no live caller references it.
 */
namespace Torderel.Irw.SystemComponents.Data.DataAccess.Cache
{
    using System;
    using System.Collections.Concurrent;
    using System.Collections.Generic;
    using System.Linq;
    using System.Threading;
    using Torderel.Irw.Kernel;
    using Torderel.Irw.SystemComponents.AppFrame.Interface;
    using Torderel.Irw.SystemComponents.Data.DataAccess.Cache.DataSources;

    internal static class SmartCoordinatorConsts
    {
        // remove items that weren't refreshed in the past TimeSpan from cache
        internal static readonly TimeSpan EvictionTimerIntervall = TimeSpan.FromMinutes(1);

        // cached items time out this much after last access
        internal static readonly TimeSpan CacheTimeout = TimeSpan.FromMinutes(2);
    }

    internal abstract class SmartCoordinatorBase<TCacheIdentifier, TCacheData>
        where TCacheData : ICache
    {
        private readonly IExtendedTypeCatalogService typeCatalog;
        private readonly Timer evictionTimer;

        private readonly ConcurrentDictionary<TCacheIdentifier, TCacheData> cached =
            new ConcurrentDictionary<TCacheIdentifier, TCacheData>();

        /// <summary>
        /// The method is static and receives the dictionary as timer state, so the timer callback
        /// holds no reference to the coordinator. Example: an entry last read at minute 0 survives
        /// a run at minute 1.5 and, if References is 0, is removed at minute 2.5.
        /// </summary>
        private static void Evict(object state)
        {
            var cacheList = (ConcurrentDictionary<TCacheIdentifier, TCacheData>)state;
            var deadline = DateTime.UtcNow.Subtract(SmartCoordinatorConsts.CacheTimeout);

            // remove items that need reload and have no references
            foreach (var pair in cacheList.Where(pair =>
            {
                var cache = pair.Value;
                return cache.LastAccess <= deadline && pair.Value.References == 0;
            }))
            {
                // ConcurrentDictionary allows removal while it is being enumerated.
                cacheList.TryRemove(pair.Key, out var _);
            }
        }

        protected SmartCoordinatorBase(IExtendedTypeCatalogService typeCatalog)
        {
            this.typeCatalog = typeCatalog;
            this.evictionTimer = new Timer(
                Evict,
                this.cached,
                SmartCoordinatorConsts.EvictionTimerIntervall,
                SmartCoordinatorConsts.EvictionTimerIntervall);
        }

        /// <summary>
        /// This is the only place the timer is disposed: when the coordinator is finalized.
        /// </summary>
        ~SmartCoordinatorBase()
        {
            this.evictionTimer.Dispose();
        }

        protected TCacheData GetCache(TCacheIdentifier cacheIdentifier, Func<TCacheIdentifier, TCacheData> createCache, Func<TCacheIdentifier, TCacheData, TCacheData> updateCache)
        {
            // createCache runs when the key is absent and updateCache when it is present,
            // returning the existing cache or a replacement; under contention either delegate may
            // run more than once, and only one result is stored.
            return this.cached.AddOrUpdate(cacheIdentifier, createCache, updateCache);
        }

        protected void DeleteCache(TCacheIdentifier cacheIdentifier)
        {
            this.cached.TryRemove(cacheIdentifier, out var _);
        }

        /// <summary>
        /// A new list of the type holding the rows: made by the list factory, else by the type
        /// catalog under the list's smart list key.
        /// </summary>
        protected TList ToList<TList, TSmartDataObject, TInterface>(IEnumerable<TInterface> rows)
            where TList : IExtendedMappedDataObjectList<TInterface>
            where TInterface : IBaseObject
            where TSmartDataObject : SmartDataObject, TInterface, new()
        {
            TList list;
            try
            {
                // The type catalog is used only when the factory throws InvalidOperationException.
                list = SmartDataObjectListFactory.Create<TList>();
            }
            catch (InvalidOperationException)
            {
                list = (TList)this.typeCatalog.CreateInstance(BaseListHelper.GetSmartListTypeCatalogKey<TList>(), null);
            }

            foreach (var row in rows)
            {
                ((ICollection<TInterface>)list).Add(row);
            }

            return list;
        }

        protected static IEnumerable<TInterface> ApplyFilter<TInterface, TSortKey>(IEnumerable<TInterface> working, Func<TInterface, TSortKey> sortKeySelector, IComparer<TSortKey> comparer, Func<TInterface, bool> selector, int? top)
            where TInterface : IBaseObject
        {
            // Rows are filtered, then sorted, then limited, so top counts only matching rows after
            // sorting. The query is lazy and runs when ToList enumerates it. Example: rows 5, 1,
            // 4, 3 with an odd-value selector, ascending sort and top 2 give 1, 3.
            if (selector != null)
                working = working.Where(selector);

            if (sortKeySelector != null)
                working = comparer != null ? working.OrderBy(sortKeySelector, comparer) : working.OrderBy(sortKeySelector);

            if (top != null)
                working = working.Take(top.Value);

            return working;
        }
    }
}
