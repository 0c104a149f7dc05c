/*
 * Converts a filter-model expression tree into statement-service conditions by dispatching each
 * node by its type to node converters inherited from ConverterBase. Bracketed and operator nodes
 * become conditions, identifier nodes become filter fields, and constant nodes become plain
 * values. The static helpers let other converters, such as the from/to range detection, resolve
 * and compare the fields on the left side of operator nodes.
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
    internal class ExpressionConverter : ConverterBase
    {
        public ExpressionConverter(IExtendedSqlStatementService statementService, IDataelementManager deManager, IFieldCreator fieldCreator, string collation)
            : base(statementService, deManager, fieldCreator, collation)
        {
        }

        /// <summary>
        /// An expression without a root yields false and a null condition; otherwise the result is
        /// that of converting the root.
        /// </summary>
        public bool TryConvert(Context context, IFilterContext filterContext, IExpression expressionToConvert, out ICondition resultCondition)
        {
            bool retValue = false;
            resultCondition = null;
            if (expressionToConvert.Root != null)
            {
                retValue = this.TryConvertNodeToCondition(context, filterContext, expressionToConvert.Root, out resultCondition);
            }

            return retValue;
        }

        /// <summary>
        /// Only bracketed and operator nodes are accepted here; an identifier or constant node
        /// throws ArgumentException. For operator nodes, success simply means the converter
        /// returned a non-null condition.
        /// </summary>
        public bool TryConvertNodeToCondition(Context context, IFilterContext filterContext, IExpressionNode expressionNode, out ICondition resultCondition)
        {
            Guard.ArgumentNotNull(expressionNode, "expressionNode");

            bool retValue;
            IBracketedNode bracketedNode = expressionNode as IBracketedNode;
            if (bracketedNode != null)
            {
                retValue = this.BracketedNodeConverter.TryConvert(context, filterContext, bracketedNode, out resultCondition);
            }
            else
            {
                IOperatorNode opNode = expressionNode as IOperatorNode;
                if (opNode != null)
                {
                    resultCondition = this.OperatorNodeConverter.Convert(context, filterContext, opNode);
                    retValue = resultCondition != null;
                }
                else
                {
                    throw new System.ArgumentException("Unknown or unsupported IExpressionType.");
                }
            }

            return retValue;
        }

        /// <summary>
        /// Returns false and a null field for any node that is not an identifier, or whose
        /// identifier the filter context cannot resolve.
        /// </summary>
        public static bool TryConvertNodeToFilterField(IFilterContext filterContext, IExpressionNode expressionNode, out IFilterField resultField)
        {
            bool retValue = false;
            resultField = null;
            IIdentifierNode identityNode = expressionNode as IIdentifierNode;
            if (identityNode != null)
            {
                resultField = IdentifierNodeConverter.Convert(filterContext, identityNode);
                if (resultField != null)
                {
                    retValue = true;
                }
            }

            return retValue;
        }

        /// <summary>
        /// Returns null for non-constant nodes; extendValue is handed unchanged to the constant
        /// converter.
        /// </summary>
        public object ConvertNodeToObject(IFilterField filterField, IOperator op, IExpressionNode expressionNode, ConstantNodeConverter.ExtendValueDelegate extendValue)
        {
            object leftObject = null;
            IConstantNode constNode = expressionNode as IConstantNode;
            if (constNode != null)
            {
                leftObject = this.ConstantNodeConverter.Convert(filterField, op, constNode, extendValue);
            }

            return leftObject;
        }

        /// <summary>
        /// Compares only the Left children of the two operator nodes, and by DisplayName rather
        /// than by reference; both must resolve to filter fields, otherwise the result is false.
        /// Example: X &gt;= 1 and X &lt;= 9 count as equal, X &gt;= 1 and Y &lt;= 9 do not.
        /// </summary>
        internal static bool AreEqualFilterFields(IFilterContext filterContext, IOperatorNode nodeLeft, IOperatorNode nodeRight)
        {
            bool equal = false;
            IFilterField leftField;
            IFilterField rightField;
            if (TryConvertNodeToFilterField(filterContext, nodeLeft.Left, out leftField) && TryConvertNodeToFilterField(filterContext, nodeRight.Left, out rightField))
            {
                equal = leftField.DisplayName == rightField.DisplayName;
            }

            return equal;
        }
    }
}
