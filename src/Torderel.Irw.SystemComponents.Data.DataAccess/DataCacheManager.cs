using System.Collections.Generic;

using Torderel.Framework.Data;
using Torderel.Framework.Diagnostics;
using Torderel.Framework.PlugInModel;
using Torderel.Framework.ServiceModel;
using Torderel.Framework.Validation;

using Torderel.Irw.Kernel;
using Torderel.Irw.SystemComponents.AppFrame.Interface;
using Torderel.Irw.SystemComponents.Data.Interface;
using Torderel.Irw.SystemComponents.Data.MetaData.Interface;

namespace Torderel.Irw.SystemComponents.Data.DataAccess
{
    /// <summary>
    /// A implementation for the <see cref="IDataCacheManager"/> interface.
    /// </summary>
    [Service(typeof(IDataCacheManager), AddOnDemand = true)]
    public class DataCacheManager : ServiceBase, IDataCacheManager
    {
        private object lockObject = new object();
        private Dictionary<string, IDataCache> knownCaches = new Dictionary<string, IDataCache>();
        private ISpecificImplementationManager specificImplementationManager;

        [ServiceDependency]
        public ISpecificImplementationManager SpecificImplementationManager
        {
            get { return specificImplementationManager; }
            set { specificImplementationManager = value; }
        }

        /// <summary>
        /// Clears all caches.
        /// </summary>
        public void Clear()
        {
            // Only drops the references. Callers that still hold a cache keep using it, but later
            // GetCache calls create new ones.
            lock (this.lockObject)
            {
                this.knownCaches.Clear();
            }
        }

        /// <summary>
        /// Removes the named cache from this instance.
        /// </summary>
        /// <param name="cacheName">The name of the cache to delete.</param>
        public void Remove(string cacheName)
        {
            lock (this.lockObject)
            {
                this.knownCaches.Remove(cacheName);
            }
        }

        /// <summary>
        /// Determines whether this instance contains the specified cache name.
        /// </summary>
        /// <param name="cacheName">The name of the cache.</param>
        /// <returns></returns>
        public bool Contains(string cacheName)
        {
            bool rs = false;
            lock (this.lockObject)
            {
                rs = this.knownCaches.ContainsKey(cacheName);
            }
            return rs;
        }

        /// <summary>
        /// Gets the cache with the specified name. If no cache with the specified name exists one is created.
        /// </summary>
        /// <param name="dbInfo">The database info.</param>
        /// <param name="cacheName">The name of the cache.</param>
        /// <returns>the <see cref="IDataCache"/>  </returns>
        public IDataCache GetCache(DatabaseInfo dbInfo, string cacheName)
        {
            IDataCache cache = null;
            // The lookup and the insert use separate locks, so the insert looks again under the lock
            // and returns the cache another thread may have added in between.
            if (!this.TryGetCache(cacheName, out cache))
            {
                lock (this.lockObject)
                {
                    if (this.knownCaches.TryGetValue(cacheName, out cache))
                    {
                        return cache;
                    }
                    // Each cache uses the metadata service registered for the database's specific
                    // component. If that service is missing, the cast yields null and the
                    // DataCache constructor fails.
                    SpecificImplementationIdentifier sii = new SpecificImplementationIdentifier(dbInfo.SpecificServiceComponentName, typeof(IMetaDataSpecificService));
                    IMetaDataSpecificService metaDataService = specificImplementationManager.GetInstance(sii) as IMetaDataSpecificService;
                    cache = new DataCache(metaDataService);
                    this.knownCaches.Add(cacheName, cache);
                }
            }
            return cache;
        }

        /// <summary>
        /// Tries to get the cache for the specified cache name.
        /// </summary>
        /// <param name="cacheName">The name of the cache.</param>
        /// <param name="dataCache">The data cache.</param>
        /// <returns>the True if found</returns>
        public bool TryGetCache(string cacheName, out IDataCache dataCache)
        {
            bool rs = false;
            dataCache = null;
            lock (this.lockObject)
            {
                // Null cacheName throws ArgumentNullException from the dictionary.
                rs = this.knownCaches.TryGetValue(cacheName, out dataCache);
            }
            return rs;
        }
    }
}
