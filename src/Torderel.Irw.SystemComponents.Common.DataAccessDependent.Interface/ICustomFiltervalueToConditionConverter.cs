/*
 * Declares one step that turns a filter field, its select field, an operator and a raw value into
 * an ICondition, given a context, statement service and field creator.
 */
using Torderel.Framework.Data.StatementManager;
using Torderel.Framework.FilterModel;
using Torderel.Irw.Kernel;
using Torderel.Irw.SystemComponents.Data.Interface;

namespace Torderel.Irw.SystemComponents.Common.DataAccessDependent.Interface
{
    public interface ICustomFiltervalueToConditionConverter
    {
        ICondition Convert(Context context, IExtendedSqlStatementService statementService, IConvertableFilterField leftNode, IForSelect fldLeft, IFieldCreator fieldCreator, IOperator op, object value);
    }
}
