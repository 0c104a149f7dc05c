/*
 * Declares a filter field that combines the convertible and extended filter-field contracts and
 * builds its own condition. CreateConditionField has the same signature as BuildCondition, so it
 * can be passed as that delegate.
 */
#region Using directives

using Torderel.Framework.Data.StatementManager;
using Torderel.Irw.Kernel;

#endregion

namespace Torderel.Irw.SystemComponents.Common.DataAccessDependent.Interface
{
    public interface IAggregatFilterField : IConvertableFilterField, IExtendedFilterField, Torderel.Framework.FilterModel.IFilterField
    {
        IForSelect CreateConditionField(
            Context context,
            IFieldCreator fieldCreator);
    }
}
