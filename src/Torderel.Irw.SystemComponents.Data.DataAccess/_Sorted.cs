/*
 * Small internal helpers and contracts for the data-access layer. Trace category names are built
 * from this namespace. Temporary-table names are kept within SQL Server's identifier limits, and
 * counters are tallied per WJ value. Interfaces cover reading, aggregating, invalidating and
 * prefetching smart data objects through a cache, describe cache state, and list the flags a
 * metadata table source exposes for building statements.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Diagnostics.CodeAnalysis;
using Torderel.Framework.Data.StatementManager;
using Torderel.Irw.Kernel;
using Torderel.Irw.SystemComponents.Data.MetaData.Interface;

namespace Torderel.Irw.SystemComponents.Data.DataAccess
{
    internal class TraceCategories
    {
        /// <summary>
        /// Static fields are initialized in textual order, so Default must stay above Statements
        /// and Performance. Moved below them, those two would read a null Default and become just
        /// ".Statements" and ".Performance".
        /// </summary>
        public static string Default = typeof(TraceCategories).Namespace;
        /// <summary>
        /// With Default being the namespace name, this is
        /// "Torderel.Irw.SystemComponents.Data.DataAccess.Statements".
        /// </summary>
        public static string Statements = Default + ".Statements";
        public static string Performance = Default + ".Performance";
    }
    internal static class UniqueTempNameBuilder
    {
        public static string CreateUniqueName(SqlConnection conn, string name, bool makeGlobal)
        {
            return CreateUniqueName(name, makeGlobal);
        }

        /// <summary>
        /// A local name gets no suffix, so two calls with the same name and makeGlobal false return
        /// equal strings. Only the global form adds a fresh GUID, making each call's result differ.
        /// </summary>
        public static string CreateUniqueName(string name, bool makeGlobal)
        {
            // Prefix temporary tablenames with '#' for a temporary table and '##' for a global temporary table
            if (!makeGlobal)
            {
                // 39 * 3 - 2 is 115, so the result is at most 116 characters, SQL Server's limit
                // for local temporary table names. A 200-character name keeps only its first 115
                // characters after the "#".
                return "#" + name.Left(39 * 3 - 2);
            }
            // The "N" format gives 32 hex digits without hyphens, so the name is at most 2 + 94 +
            // 32 = 128 characters, SQL Server's identifier limit.
            return "##" + name.Left(94) + Guid.NewGuid().ToString("N");
        }

        /// <summary>
        /// Abrufen der angegebenen Anzahl von Zeichen am Anfang der Zeichenfolge.
        /// </summary>
        /// <param name="s">Zeichenfolgen-Objekt.</param>
        /// <param name="n">Anzahl der zurückzugebenden Zeichen.</param>
        private static string Left(this string s, int n)
        {
            // A string no longer than n is returned as is. A negative n always reaches Substring,
            // which then throws ArgumentOutOfRangeException.
            if (s.Length <= n)
            {
                return s;
            }
            else
            {
                return s.Substring(0, n);
            }
        }

    }
    internal static class StatementValidator
    {
        public static void ValidateOrderBy(ISelectStatement statement)
        {
        }
    }
    /// <summary>
    /// Tallies insert, update and delete counts for one WJ value.
    /// </summary>
    internal sealed class WjTableInfo : IEquatable<WjTableInfo>
    {
        public int WJ;
        public int Inserts = 0;
        public int Updates = 0;
        public int Deletes = 0;
        /// <summary>
        /// Two instances are equal when their WJ values match, whatever their counters hold.
        /// </summary>
        public bool Equals(WjTableInfo other)
        {
            return WJ == other.WJ;
        }
    }
}
namespace Torderel.Irw.SystemComponents.Data.DataAccess.Cache
{
    internal interface IListBuilder
    {
        T BuildList<T>(IDatabaseInfo dbInfo, IDataReader reader) where T : IBaseList;
    }
    internal interface ISqlSmartSource
    {
        /// <summary>
        /// Every Read overload returns a TList of TInterface items. The items are backed by
        /// TSmartDataObject, which must derive from SmartDataObject, implement TInterface and have
        /// a parameterless constructor.
        /// </summary>
        TList Read<TList, TInterface, TSmartDataObject>(IContext context, ISelectStatement statement, TimeSpan requiredActuality, Object caller, Func<TInterface, bool> selector = null, int? top =null)
            where TList : IExtendedMappedDataObjectList<TInterface>
            where TInterface : IBaseObject
            where TSmartDataObject : SmartDataObject, TInterface, new();


        /// <summary>
        /// Compared with the first overload, this adds a sort key selector and an optional comparer
        /// for that key.
        /// </summary>
        TList Read<TList, TInterface, TSmartDataObject, TSortKey>(IContext context, ISelectStatement statement, TimeSpan requiredActuality, Object caller, Func<TInterface, TSortKey> sortKeySelector = null, IComparer<TSortKey> comparer = null, Func<TInterface, bool> selector = null, int? top = null)
            where TList : IExtendedMappedDataObjectList<TInterface>
            where TInterface : IBaseObject
            where TSmartDataObject : SmartDataObject, TInterface, new();

        /// <summary>
        /// Instead of a per-item predicate, this overload takes a filter over the whole list, which
        /// may reorder, drop or pick items.
        /// </summary>
        TList Read<TList, TInterface, TSmartDataObject>(IContext context, ISelectStatement statement, Func<IList<TInterface>, IEnumerable<TInterface>> filter, TimeSpan requiredActuality, Object caller)
            where TList : IExtendedMappedDataObjectList<TInterface>
            where TInterface : IBaseObject
            where TSmartDataObject : SmartDataObject, TInterface, new();

        /// <summary>
        /// Hands the aggregation an IEnumerable of TInterface and returns whatever value it
        /// computes, rather than a list.
        /// </summary>
        TF Aggregate<TInterface, TSmartDataObject, TF>(IContext context, ISelectStatement statement, Func<IEnumerable<TInterface>, TF> aggregation, TimeSpan requiredActuality, Object caller)
            where TInterface : IBaseObject
            where TSmartDataObject : SmartDataObject, TInterface, new();

        void Invalidate(IContext context, ISelectStatement statement);

        void Prefetch<TInterface,TSmartDataObject>(IContext context, ISelectStatement statement, TimeSpan requiredActuality, Object caller)
            where TInterface : IBaseObject
            where TSmartDataObject : SmartDataObject, TInterface, new();
    }
}
namespace Torderel.Irw.SystemComponents.Data.DataAccess.Cache.DataSources
{

    internal interface ICache
    {
        /// <summary>
        /// Zeit der Vervollständigung des Cachings.
        /// </summary>
        DateTime Timestamp { get; }
        /// <summary>
        /// Zeitpunkt des letzten Datenzugriffs.
        /// </summary>
        DateTime LastAccess { get; }
        /// <summary>
        /// Anzahl der Cachezugriffe.
        /// </summary>
        int References { get; }
        /// <summary>
        /// Anzahl zwischengespeicherter SmartDataObjects.
        /// </summary>
        int Count { get; }
        /// <summary>
        /// Anzahl des größten Cachebestandes während der Cachenutzung (einschließlich ungültiger gecachter Daten).
        /// </summary>
        int SizeIndicator { get; }


    }

    internal interface ISmartCache<TInterface> : ICache
        where TInterface: IBaseObject
    {
        IList<TInterface> GetCachedData(Object caller);
    }
    internal interface ISqlSmartCache : ICache
    {
        SqlCacheValidity Validity { get; }

        bool IsVersioned { get; }
    }
    /// <summary>
    /// A cache of the smart data objects a SQL statement read, handed out as
    /// <typeparamref name="TInterface"/>.
    /// </summary>
    internal interface ISqlSmartCache<TInterface> : ISqlSmartCache, ISmartCache<TInterface>
        where TInterface : IBaseObject
    {
    }
    /// <summary>
    /// Holds a pair of int bounds that an ISqlSmartCache reports through its Validity property.
    /// </summary>
    internal struct SqlCacheValidity
    {
        public int ValidFrom;
        public int ValidTo;
    }
}
namespace Torderel.Irw.SystemComponents.Data.StatementManager
{
    /// <summary>
    /// Interface for StatementManager components which supply several attributes essential for creating
    /// select and update statements against a metadata table.
    /// </summary>
    public interface IMetadataDataSource
    {
        Torderel.Irw.Kernel.Context Context { get; set; }

        bool HasMdtId { get; set; }

        /// <summary>
        /// The attribute suppresses the code-analysis naming rule CA1706 for this member.
        /// </summary>
        [SuppressMessage("Microsoft.Naming", "CA1706:ShortAcronymsShouldBeUppercase", MessageId = "Member")]
        bool HasWjBegin { get; set; }
        bool HasWjId { get; set; }
        bool HasVersion { get; set; }
        bool HasGueltigkeit { get; set; }
        bool HasKostSystem { get; set; }

        [Obsolete("Use IsKonsistenzRelevant instead. (IsStammdatum is the opposite of IsKonsistenzRelevant!!)")]
        bool IsStammdatum { get; set; }

        bool IsKonsistenzRelevant { get; set; }
        bool IsTableValuedFunction { get; set; }
        TableTypes TableType { get; set; }
        /// <summary>
        /// The useBrackets argument selects, per call, whether the field collection is built with
        /// brackets.
        /// </summary>
        IFieldCollection CreateCompleteFieldCollection(IDatabaseInfo dbInfo, bool useBrackets);
    }
}
