using System;
using Torderel.Framework.Data.StatementManager;
using Torderel.Irw.SystemComponents.Data.Interface;

namespace Torderel.Irw.Kernel
{
    /// <summary>
    /// Opens sessions on cached query results: every session of the same statement and context
    /// shares one cached result, which is read again when it is older than the session allows.
    /// </summary>
    public interface ICachingService
    {
        /// <summary>A session on the rows of the select statement.</summary>
        /// <param name="statement">The statement whose rows are cached.</param>
        /// <param name="requiredActuality">How old the cached rows may be.</param>
        ISpecificSqlSmartSource<TList, TInterface> NewSqlSmartSession<TList, TInterface, TSmartDataObject>(ISelectStatement statement, TimeSpan requiredActuality)
            where TList : IExtendedMappedDataObjectList<TInterface>
            where TInterface : IBaseObject
            where TSmartDataObject : SmartDataObject, TInterface, new();

        /// <summary>A session on all rows of the list's type.</summary>
        /// <param name="requiredActuality">How old the cached rows may be.</param>
        ISpecificSqlSmartSource<TList, TInterface> NewSqlSmartSession<TList, TInterface, TSmartDataObject>(TimeSpan requiredActuality)
            where TList : IExtendedMappedDataObjectList<TInterface>
            where TInterface : IBaseObject
            where TSmartDataObject : SmartDataObject, TInterface, new();

        /// <summary>A session on the rows of the list's type that the filter selects.</summary>
        /// <param name="filter">The filter that restricts the rows.</param>
        /// <param name="requiredActuality">How old the cached rows may be.</param>
        ISpecificSqlSmartSource<TList, TInterface> NewSqlSmartSession<TList, TInterface, TSmartDataObject>(IFilter filter, TimeSpan requiredActuality)
            where TList : IExtendedMappedDataObjectList<TInterface>
            where TInterface : IBaseObject
            where TSmartDataObject : SmartDataObject, TInterface, new();
    }
}
