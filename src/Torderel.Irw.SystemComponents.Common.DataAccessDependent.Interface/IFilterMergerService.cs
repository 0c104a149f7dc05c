/*
 * Merges the filter described by FilterConverterParams into an existing base and returns the
 * merged result inside a service result. The base is either a select statement or another filter.
 * Each target has two overloads: the statement overloads take a type name or an IFieldCreator, and
 * the filter overloads take an IFieldCreator or none.
 */
using Torderel.Irw.Kernel;
using Torderel.Irw.SystemComponents.Data.Interface;

namespace Torderel.Irw.SystemComponents.Common.DataAccessDependent.Interface
{
    public interface IFilterMergerService
    {
        ServiceResultValueBase<IExtendedSelectStatement> MergeFilterToStatement(Context context,
                                                                                FilterConverterParams param,
                                                                                IExtendedSelectStatement baseStatement,
                                                                                string typeName);

        /// <summary>
        /// Differs from the type-name overload only in the last argument, so fields come from the
        /// creator instead of a type name.
        /// </summary>
        ServiceResultValueBase<IExtendedSelectStatement> MergeFilterToStatement(Context context,
                                                                                FilterConverterParams param,
                                                                                IExtendedSelectStatement baseStatement,
                                                                                IFieldCreator fieldCreator);

        /// <summary>
        /// Returns an IFilter, not a statement, so the result can be merged again or converted
        /// later.
        /// </summary>
        ServiceResultValueBase<IFilter> MergeFilterToFilter(Context context,
                                                            FilterConverterParams param,
                                                            IFilter baseFilter);

        ServiceResultValueBase<IFilter> MergeFilterToFilter(Context context,
                                                            FilterConverterParams param,
                                                            IFilter baseFilter, IFieldCreator fieldCreator);
    }
}
