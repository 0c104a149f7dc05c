using System;
using System.Collections.Generic;

namespace Torderel.Irw.Kernel
{
    /// <summary>
    /// A session on a cached query result (see <see cref="ICachingService"/>). While the session is
    /// alive the result stays cached; disposing it lets the result go.
    /// </summary>
    /// <typeparam name="TList">Type of the lists returned.</typeparam>
    /// <typeparam name="TInterface">Interface of the rows.</typeparam>
    public interface ISpecificSqlSmartSource<TList, TInterface> : IDisposable
        where TList : IExtendedMappedDataObjectList<TInterface>
        where TInterface : IBaseObject
    {
        /// <summary>Starts reading the rows without waiting for them.</summary>
        /// <param name="context">The data context (database, client, data version).</param>
        /// <param name="requiredActuality">How old cached rows may be; null: any age.</param>
        void Prefetch(IContext context, TimeSpan? requiredActuality = null);

        /// <summary>The rows that the selector accepts, at most <paramref name="top"/> of them.</summary>
        /// <param name="context">The data context.</param>
        /// <param name="requiredActuality">How old cached rows may be; null: the session's value.</param>
        /// <param name="selector">Selects the rows; null: all.</param>
        /// <param name="top">Largest number of rows; null: all.</param>
        TList Read(IContext context, TimeSpan? requiredActuality = null, Func<TInterface, bool> selector = null, int? top = null);

        /// <summary>The rows that the selector accepts, sorted by the key, at most <paramref name="top"/> of them.</summary>
        /// <typeparam name="TSortKey">Type of the sort key.</typeparam>
        /// <param name="context">The data context.</param>
        /// <param name="requiredActuality">How old cached rows may be; null: the session's value.</param>
        /// <param name="sortKeySelector">Gives the sort key of a row; null: unsorted.</param>
        /// <param name="comparer">Compares the sort keys; null: the default comparer.</param>
        /// <param name="selector">Selects the rows; null: all.</param>
        /// <param name="top">Largest number of rows; null: all.</param>
        TList Read<TSortKey>(IContext context, TimeSpan? requiredActuality = null, Func<TInterface, TSortKey> sortKeySelector = null, IComparer<TSortKey> comparer = null, Func<TInterface, bool> selector = null, int? top = null);

        /// <summary>The rows that the filter makes of the cached rows.</summary>
        /// <param name="context">The data context.</param>
        /// <param name="filter">Makes the result of the (read-only) cached rows.</param>
        /// <param name="requiredActuality">How old cached rows may be; null: the session's value.</param>
        TList Read(IContext context, Func<IList<TInterface>, IEnumerable<TInterface>> filter, TimeSpan? requiredActuality = null);

        /// <summary>A value computed from the cached rows.</summary>
        /// <typeparam name="TF">Type of the value.</typeparam>
        /// <param name="context">The data context.</param>
        /// <param name="aggregation">Computes the value.</param>
        /// <param name="requiredActuality">How old cached rows may be; null: the session's value.</param>
        TF Aggregate<TF>(IContext context, Func<IEnumerable<TInterface>, TF> aggregation, TimeSpan? requiredActuality = null);

        /// <summary>Drops the cached rows, for every session on the same statement and context.</summary>
        /// <param name="context">The data context.</param>
        void Invalidate(IContext context);
    }
}
