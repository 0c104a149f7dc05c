/*
 * Sends an operator node to the matching converter. Logical operators go to the logical converter,
 * compare operators go to the compare converter, and anything else throws ArgumentException. The
 * logical test runs first.
 */
using System;
using Torderel.Framework.Data.StatementManager;
using Torderel.Framework.Dataelements;
using Torderel.Framework.Diagnostics;
using Torderel.Framework.FilterModel;
using Torderel.Irw.Kernel;
using Torderel.Irw.SystemComponents.Common.DataAccessDependent.Interface;
using Torderel.Irw.SystemComponents.Data.Interface;

namespace Torderel.Irw.SystemComponents.Common.DataAccessDependent.Business
{
	internal class OperatorNodeConverter: ConverterBase
	{
		public OperatorNodeConverter(IExtendedSqlStatementService statementService, 
									IDataelementManager deManager, 
									IFieldCreator fieldCreator, 
									string collation) :
			base(statementService, deManager, fieldCreator, collation)
		{
		}

		public ICondition Convert(Context context, IFilterContext filterContext, IOperatorNode node)
		{
			Guard.ArgumentNotNull(node, "node");

			ICondition condition;
			if (OperatorLogicalNodeConverter.IsLogicalOperator(node.Operator))
			{
				condition = this.OperatorLogicalNodeConverter.Convert(context, filterContext, node);
			}
			else if (OperatorConverter.IsCompareOperator(node.Operator))
			{
				// A compare node that FromToOperatorNodeConverter recognises gets a value
				// converter, whose ConvertValueFrom is passed on to extend the right-hand value;
				// otherwise the comparison is built without one.
				var valueConverter = FromToOperatorNodeConverter.GetValueConverter(filterContext, node);
				if (valueConverter != null)
				{
					condition = this.OperatorCompareNodeConverter.Convert(context, filterContext, node, valueConverter.ConvertValueFrom);
				}
				else
				{
					condition = this.OperatorCompareNodeConverter.Convert(context, filterContext, node);
				}
			}
			else
			{
				throw new ArgumentException("Unknown operator");
			}
			return condition;
		}
	}
}
