/*
 * Turns converter parameters into an IFilter wrapped in a service result, optionally taking an
 * IFieldCreator that builds the select fields. A separate call returns comparison info for custom
 * fields from the same parameter type.
 */
using Torderel.Irw.Kernel;
using Torderel.Irw.SystemComponents.Data.Interface;

namespace Torderel.Irw.SystemComponents.Common.DataAccessDependent.Interface
{
    public interface IFilterConverterService
    {
        ServiceResultValueBase<IFilter> Convert(Context context, FilterConverterParams param);
        /// <summary>
        /// Same as the two-argument form except that field creation is delegated to the given
        /// IFieldCreator.
        /// </summary>
        ServiceResultValueBase<IFilter> Convert(Context context, FilterConverterParams param, IFieldCreator fieldCreator);

        //Just for VirtCoreApi converter.
        ServiceResultValueBase<IFilter> Convert(Context context, SimpleSearchProviderParams param, IFieldCreator fieldCreator);

        ServiceResultValueBase<FilterFieldComparisonCollection> GetCustomFieldsComparisonInfo(Context context, FilterConverterParams param);
    }
}
