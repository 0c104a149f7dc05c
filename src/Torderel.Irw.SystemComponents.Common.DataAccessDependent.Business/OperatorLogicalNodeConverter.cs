/*
 * Flattens a tree of logical operator nodes into one condition collection for the SQL filter.
 * Convert starts the recursion, and CreateConditions walks the left and right operands.
 * AddConditionToCollection puts each leaf condition into the Or or And list of a collection that
 * is created on first use. Nodes that FromToOperatorNodeConverter recognises as from-to conditions
 * are converted there into one sub-filter.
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
	internal class OperatorLogicalNodeConverter: ConverterBase
	{
		public OperatorLogicalNodeConverter(IExtendedSqlStatementService statementService, 
											IDataelementManager deManager, 
											IFieldCreator fieldCreator, 
											string collation) :
			base(statementService, deManager, fieldCreator, collation)
		{
		}

		public ICondition Convert(Context context, IFilterContext filterContext, IOperatorNode node)
		{
			Guard.ArgumentNotNull(node, "node");
			Guard.ArgumentMatchesCondition(IsLogicalOperator(node.Operator), "Operator is not a logical operator");

            // The collection stays null if no operand produces a non-empty condition, so Convert
            // can return null. The root operator is also passed as the previous operator, so the
            // first operand joins the root's own list.
            IConditionCollection conditions = null;
			this.OperatorLogicalNodeConverter.CreateConditions(context, filterContext, ref conditions, node.Operator, node);
			return conditions;
		}
		
		/// <summary>
		/// Case-sensitive match on the operator name; six names count as logical, and any other
		/// name returns false.
		/// </summary>
		public static bool IsLogicalOperator(IOperator op)
		{
			bool ret = false;

	        switch (op.Name)
	        {
		        case "And":
			        ret = true;
			        break;
		        case "AndNot":
			        ret = true;
			        break;
		        case "None":
			        ret = true;
			        break;
		        case "Not":
			        ret = true;
			        break;
		        case "Or":
			        ret = true;
			        break;
		        case "OrNot":
			        ret = true;
			        break;
	        }

			return ret;
		}

		public static bool IsLogicalOperatorNode(IExpressionNode node)
		{
		    bool ret = false;

			var logicalOperatorNode = node as IOperatorNode;
            if (logicalOperatorNode != null)
            {
	            ret = IsLogicalOperator(logicalOperatorNode.Operator);
            }

		    return ret;
		}

		/// <summary>
		/// prevOperator is the operator that links this node's left side to what came before it;
		/// the right side is always linked by the node's own operator. Trace for (A And B) Or C:
		/// the root is entered with Or, and its left And node is also entered with Or. So A goes to
		/// the Or list and B to the And list; back at the root, C goes to the Or list.
		/// </summary>
		private void CreateConditions(Context context, IFilterContext filterContext, ref IConditionCollection refConditions, IOperator prevOperator, IOperatorNode node)
		{
			if (FromToOperatorNodeConverter.IsFromToCondition(filterContext, node))
			{
                IConditionCollection condition = StatementService.CreateFilter();
				this.FromToOperatorNodeConverter.CreateConditions(context, filterContext, ref condition, node);

				if (refConditions == null)
				{
					refConditions = StatementService.CreateFilter();
				}
				// The sub-filter joins the Or list only when the linking operator is named Or;
				// every other name puts it in the And list.
				if (prevOperator.Name == "Or")
				{
					refConditions.Or.Add(condition);
				}
				else
				{
					refConditions.And.Add(condition);
				}
			}
			else
			{
				ICondition condition;
				// A logical child is recursed into with the same collection, so nested groups are
				// flattened rather than wrapped.
				if (IsLogicalOperatorNode(node.Left))
				{
					this.CreateConditions(context, filterContext, ref refConditions, prevOperator, node.Left as IOperatorNode);
				}
				else if (this.ExpressionConverter.TryConvertNodeToCondition(context, filterContext, node.Left, out condition))
				{
					AddConditionToCollection(StatementService, ref refConditions, prevOperator, condition);
				}

				// Operands that are neither logical nodes nor convertible to a condition are
				// skipped.
				if (IsLogicalOperatorNode(node.Right))
				{
					this.CreateConditions(context, filterContext, ref refConditions, node.Operator, node.Right as IOperatorNode);
				}
				else if (this.ExpressionConverter.TryConvertNodeToCondition(context, filterContext, node.Right, out condition))
				{
					AddConditionToCollection(StatementService, ref refConditions, node.Operator, condition);
				}
			}
		}

		/// <summary>
		/// Null or empty conditions are ignored, so they never create the collection. Only And and
		/// Or are handled. The other four names that IsLogicalOperator accepts, and any unknown
		/// name, throw NotImplementedException once a non-empty condition reaches them.
		/// </summary>
		private static void AddConditionToCollection(IExtendedSqlStatementService statementService, ref IConditionCollection refConditions, IOperator op, ICondition condition)
		{
			Guard.ArgumentNotNull(op, "op");

			if (condition != null && condition.Count > 0)
			{
				switch (op.Name)
				{
					case "And":
						if (refConditions == null)
						{
							refConditions = statementService.CreateFilter();
						}
						refConditions.And.Add(condition);
						break;
					case "AndNot":
						throw new NotImplementedException();
					case "None":
						throw new NotImplementedException();
					case "Not":
						throw new NotImplementedException();
					case "Or":
						if (refConditions == null)
						{
							refConditions = statementService.CreateFilter();
						}
						refConditions.Or.Add(condition);
						break;
					case "OrNot":
						throw new NotImplementedException();
					default:
						throw new NotImplementedException();
				}
			}
		}
	}
}
