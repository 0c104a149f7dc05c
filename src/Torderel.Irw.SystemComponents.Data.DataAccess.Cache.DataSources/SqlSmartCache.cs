/*
 * Holds the rows of one SQL query as an array filled by a pending load task, and records who has
 * read them, when they were last read and which transaction they are valid for. The constructor
 * only chains onto the load task, so Count, SizeIndicator and GetCachedData block until the rows
 * arrive. Each GetCachedData call registers its caller as a weak reference and refreshes
 * LastAccess. The coordinator uses References and LastAccess to decide eviction, and IsVersioned,
 * Validity and Timestamp to decide reuse.
 */
namespace Torderel.Irw.SystemComponents.Data.DataAccess.Cache.DataSources
{
    using System;
    using System.Collections.Concurrent;
    using System.Collections.Generic;
    using System.Collections.ObjectModel;
    using System.Linq;
    using System.Text.RegularExpressions;
    using System.Threading;
    using System.Threading.Tasks;
    using Torderel.Framework.Collections;
    using Torderel.Irw.Kernel;

    /// <summary>
    /// Caching class based on SqlDataAccess.
    /// </summary>
    /// <typeparam name="TSmartDataObject">Type of smart data object.</typeparam>
    internal class SqlSmartCache<TSmartDataObject, TInterface> : ISqlSmartCache<TInterface>
        where TSmartDataObject : SmartDataObject, TInterface, new()
        where TInterface : IBaseObject
    {
        /// <summary>
        /// With PublicationOnly, concurrent first reads may each run the factory and one result is
        /// kept; a thrown exception is not cached, so the next read tries again.
        /// </summary>
        private const LazyThreadSafetyMode ThreadSafetyMode = LazyThreadSafetyMode.PublicationOnly;

        /// <summary>
        /// Callers are held weakly, so a caller that has been collected stops counting toward
        /// References without unregistering.
        /// </summary>
        private readonly WeakRefCollection<object> references;
        private readonly Task<TSmartDataObject[]> listSource;
        private readonly Lazy<SqlCacheValidity> validity;
        private readonly DateTime timestamp;
        private readonly int[] versionColumnPos;

        /// <summary>
        /// Stored as ticks so Interlocked can read and write it atomically, even in 32-bit
        /// processes where a plain long write can tear.
        /// </summary>
        private long lastAccessTicks;
        private readonly Lazy<int> sizeIndicator;

        public SqlSmartCache(IContext context, Task<IEnumerable<TSmartDataObject>> enumerablePromise, object creator)
        {
            this.references = new WeakRefCollection<object>();
            this.references.Add(creator);

            this.listSource = enumerablePromise.ContinueWith(task => task.Result.ToArray());

            // Captured now rather than inside the lazy factory, so validity reflects the
            // transaction at creation, not at first access.
            var transactionNumber = context.TemporalDataVersion.TransactionNumber;
            this.LastAccess = this.timestamp = DateTime.UtcNow;

            // Must run before IsVersioned is read on the next statement, because IsVersioned reads
            // these positions.
            this.versionColumnPos = DetermineVersionColumnPositions();
            this.validity = IsVersioned
                ? new Lazy<SqlCacheValidity>(() => this.DetermineValidity(transactionNumber), ThreadSafetyMode)
                : new Lazy<SqlCacheValidity>(ThreadSafetyMode);

            // Continues the load task to get a sizing function and then calls it, so the first
            // read blocks until the rows are loaded and then sums an estimate over every row.
            this.sizeIndicator = new Lazy<int>(() => this.listSource.
                ContinueWith(task => createSizeIndicatorFunc(task.Result), TaskContinuationOptions.OnlyOnRanToCompletion).
                Result(), ThreadSafetyMode);
        }

        private static int[] DetermineVersionColumnPositions()
        {
            var properties = SmartObjectExtensions<TSmartDataObject, TInterface>.Properties;
            // Only the first two matching property names, in property order, are kept.
            var versionProperties = properties.Select((info, index) => (match: SqlSmartCacheCommon.InsDelRegex.Match(info.Name), index)).
                Where(info => info.match.Success).Take(2).ToList();

            var result = new[] { -1, -1 };

            var versionProp = versionProperties.GetEnumerator();
            if (versionProp.MoveNext())
            {
                // A first match with group 1 goes to slot 1 and a second match to slot 0;
                // otherwise the order is reversed. Example: matches at indexes 3 and 7, with group
                // 1 on the first, give [7, 3].
                var dom = versionProp.Current.match.Groups[1].Success;
                result[dom ? 1 : 0] = versionProp.Current.index;
                if (versionProp.MoveNext())
                    result[dom ? 0 : 1] = versionProp.Current.index;
            }

            return result;
        }

        /// <summary>
        /// Gets SQL cache validity.
        /// </summary>
        public SqlCacheValidity Validity => this.validity.Value;

        /// <summary>
        /// Gets timestamp.
        /// </summary>
        public DateTime Timestamp => this.timestamp;

        /// <summary>
        /// Gets the time of the last data access.
        /// </summary>
        public DateTime LastAccess
        {
            get => new DateTime(Interlocked.Read(ref this.lastAccessTicks), DateTimeKind.Utc);
            private set => Interlocked.Exchange(ref this.lastAccessTicks, value.Ticks);
        }

        /// <summary>
        /// ValidFrom and ValidTo are the same value, so the range covers only the creation
        /// transaction.
        /// </summary>
        private SqlCacheValidity DetermineValidity(int transactionNumber)
        {
            return new SqlCacheValidity
            {
                ValidFrom = transactionNumber,
                ValidTo = transactionNumber
            };
        }

        /// <summary>
        /// Gets a value indicating whether cached element are InsDel.
        /// </summary>
        public bool IsVersioned => this.versionColumnPos[0] != -1 && this.versionColumnPos[1] != -1;

        /// <summary>
        /// Gets the amount of references to this cache.
        /// </summary>
        public int References
        {
            get
            {
                // CleanUp drops collected callers first, so only live callers are counted.
                lock (this.references)
                {
                    this.references.CleanUp();
                    return this.references.Count;
                }
            }
        }

        /// <summary>
        /// Gets cached count.
        /// </summary>
        public int Count => this.listSource.Result.Length;

        private static Func<int> createSizeIndicatorFunc(IEnumerable<TSmartDataObject> smartObjects)
        {
            var sizer = new SmartObjectSizeEstimator<TSmartDataObject>();
            return () => smartObjects.Sum(instance => sizer.GetSizeOf(instance));
        }

        /// <summary>
        /// Gets a indicator of allocated memory.
        /// </summary>
        public int SizeIndicator => this.sizeIndicator.Value;

        private void ProcessReadAccess(object caller)
        {
            // Contains and Add share the lock used by References, so a caller is never added
            // twice.
            lock (this.references)
            {
                if (!this.references.Contains(caller))
                    this.references.Add(caller);
            }

            this.LastAccess = DateTime.UtcNow;
        }

        /// <summary>
        /// Gets cached list.
        /// </summary>
        /// <param name="caller">Caller object is added to cache for optimized deletion.</param>
        /// <returns>Copy of cached data.</returns>
        public IList<TInterface> GetCachedData(object caller)
        {
            this.ProcessReadAccess(caller);
            // Array covariance allows this cast because TSmartDataObject is a reference type
            // implementing TInterface; the read-only wrapper shares this array, so every caller
            // sees the same row objects.
            TInterface[] arrResult = (TInterface[])(object)this.listSource.Result;
            return new ReadOnlyCollection<TInterface>(arrResult);
        }
    }
}
