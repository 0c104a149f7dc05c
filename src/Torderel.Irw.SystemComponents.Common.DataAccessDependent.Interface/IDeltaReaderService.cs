/*
 * Declares operations that update an existing list T, where T is an IBaseList, from a select
 * statement or a filter instead of returning a new list. Overloads add an optional second
 * statement for deleted items and optional sort fields. DoCompleteRefresh is a separate pair
 * taking a statement or a filter.
 */
using Torderel.Irw.Kernel;
using Torderel.Irw.SystemComponents.Data.Interface;

namespace Torderel.Irw.SystemComponents.Common.DataAccessDependent.Interface
{
    public interface IDeltaReaderService
    {
        void RefreshList<T>(Context context, T refList, IExtendedSelectStatement statement)
            where T : IBaseList;

        /// <summary>
        /// Both statements share one type, so swapping them still compiles; the deleted-items
        /// statement must come first.
        /// </summary>
        void RefreshList<T>(Context context, T refList, IExtendedSelectStatement statementForDeletedItems,
            IExtendedSelectStatement statement)
            where T : IBaseList;

        void RefreshList<T>(Context context, T refList, IFilter filter)
            where T : IBaseList;

        void RefreshList<T>(Context context, T refList, IExtendedSelectStatement statement, SortField[] sortFields)
            where T : IBaseList;

        void RefreshList<T>(Context context, T refList, IExtendedSelectStatement statementForDeletedItems,
            IExtendedSelectStatement statement, SortField[] sortFields)
            where T : IBaseList;

        void RefreshList<T>(Context context, T refList, IFilter filter, SortField[] sortFields)
            where T : IBaseList;

        void DoCompleteRefresh<T>(Context context, T refList, IExtendedSelectStatement statement)
            where T : IBaseList;

        void DoCompleteRefresh<T>(Context context, T refList, IFilter filter)
            where T : IBaseList;
    }
}
