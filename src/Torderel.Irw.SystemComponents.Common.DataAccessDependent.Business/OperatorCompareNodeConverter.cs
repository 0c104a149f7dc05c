/*
 * Turns a single comparison node into an SQL condition. The left operand must resolve to a filter
 * field. For convertible fields, the right operand, the operator and an optional value-extending
 * delegate go to the right-node converter inherited from ConverterBase; any other field produces a
 * bare AND condition.
 */
using Torderel.Framework.Data.StatementManager;
using Torderel.Framework.Dataelements;
using Torderel.Framework.Diagnostics;
using Torderel.Framework.FilterModel;
using Torderel.Irw.Kernel;
using Torderel.Irw.SystemComponents.Common.DataAccessDependent.Interface;
using Torderel.Irw.SystemComponents.Data.Interface;

namespace Torderel.Irw.SystemComponents.Common.DataAccessDependent.Business
{
	internal class OperatorCompareNodeConverter: ConverterBase
	{
		public OperatorCompareNodeConverter(IExtendedSqlStatementService statementService, 
											IDataelementManager deManager, 
											IFieldCreator fieldCreator,
											string collation) :
			base(statementService, deManager, fieldCreator, collation)
		{
		}

		/// <summary>
		/// Plain entry point, with no delegate to extend the right-hand value.
		/// </summary>
		public ICondition Convert(Context context, IFilterContext filterContext, IOperatorNode node)
		{
			return Convert(context, filterContext, node, null);
		}

		public ICondition Convert(Context context, IFilterContext filterContext, IOperatorNode node, ConstantNodeConverter.ExtendValueDelegate extendRightValue)
		{
			Guard.ArgumentNotNull(node, "node");
			Guard.ArgumentMatchesCondition(OperatorConverter.IsCompareOperator(node.Operator), "node.Operator is not supported!");

			ICondition condition;
			IFilterField leftField;
			if (ExpressionConverter.TryConvertNodeToFilterField(filterContext, node.Left, out leftField))
			{
				var convertableFilterField = leftField as IConvertableFilterField;
				if (convertableFilterField != null)
				{
					condition = this.CompareNodeRightNodeConverter.Convert(context, filterContext, node.Right, convertableFilterField, node.Operator, extendRightValue);
				}
				else
				{
					// Fields that are not convertible add no comparison. The result is a fresh AND
					// condition with nothing added here, which the logical converter drops when
					// its Count is 0.
					condition = StatementService.CreateAndCondition();
				}
			}
			else
			{
				throw new System.InvalidOperationException("LeftNode is not a FilterField");
			}
			return condition;
		}
	}
}
