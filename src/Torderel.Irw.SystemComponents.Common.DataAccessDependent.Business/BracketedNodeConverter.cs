/*
 * Converts a bracketed filter-expression node by handing its inner expression to
 * ExpressionConverter, so brackets add no condition of their own.
 */
using Torderel.Framework.FilterModel;
using Torderel.Framework.Data.StatementManager;
using Torderel.Irw.Kernel;
using Torderel.Irw.SystemComponents.Data.Interface;
using Torderel.Framework.Dataelements;
using Torderel.Irw.SystemComponents.Common.DataAccessDependent.Interface;

namespace Torderel.Irw.SystemComponents.Common.DataAccessDependent.Business
{
    class BracketedNodeConverter : ConverterBase
    {
        public BracketedNodeConverter(IExtendedSqlStatementService statementService, IDataelementManager deManager, IFieldCreator fieldCreator, string collation)
            : base(statementService, deManager, fieldCreator, collation)
        { }

        public bool TryConvert(Context context, IFilterContext filterContext, IBracketedNode node, out ICondition resultCondition)
        {
            bool success = false;
            resultCondition = null;

            // An empty bracket returns false with resultCondition left null, so callers must check
            // the return value rather than the condition.
            if (node.Expression != null)
                success = ExpressionConverter.TryConvertNodeToCondition(context, filterContext, node.Expression, out resultCondition);
            return success;
        }
    }
}
