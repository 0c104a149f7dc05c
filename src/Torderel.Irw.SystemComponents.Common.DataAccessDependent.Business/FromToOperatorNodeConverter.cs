/*
 * Detects range filters written as an And of a GreaterEqual and a SmallerEqual comparison on the
 * same filter field, and converts both bounds into conditions ANDed into a shared collection.
 * CreateConditions expects a node that passes IsFromToCondition, because GetFromToNode only orders
 * the bounds correctly when both children are operator nodes and one of them is GreaterEqual. When
 * the field's dataelement id has a value converter, the lower bound goes through its
 * ConvertValueFrom and the upper through ConvertValueTo.
 */
using System;

using Torderel.Framework.Data.StatementManager;
using Torderel.Framework.Dataelements;
using Torderel.Framework.FilterModel;
using Torderel.Irw.Kernel;
using Torderel.Irw.SystemComponents.Common.DataAccessDependent.Interface;
using Torderel.Irw.SystemComponents.Data.Interface;

namespace Torderel.Irw.SystemComponents.Common.DataAccessDependent.Business
{
    internal class FromToOperatorNodeConverter : ConverterBase
    {
        public FromToOperatorNodeConverter(IExtendedSqlStatementService statementService, IDataelementManager deManager, IFieldCreator fieldCreator, string collation)
            : base(statementService, deManager, fieldCreator, collation)
        {
        }

        /// <summary>
        /// The order inside the And is free: (X &gt;= 1) And (X &lt;= 9) and (X &lt;= 9) And (X
        /// &gt;= 1) both qualify. (X &gt;= 1) And (X &gt;= 5), or bounds on two different fields,
        /// do not.
        /// </summary>
        public static bool IsFromToCondition(IFilterContext filterContext, IOperatorNode node)
        {
            bool isFromToNode = false;
            if (node.Operator.Name == "And")
            {
                IOperatorNode leftNode = node.Left as IOperatorNode;
                if (leftNode != null)
                {
                    if (leftNode.Operator.Name == "GreaterEqual" || leftNode.Operator.Name == "SmallerEqual")
                    {
                        IOperatorNode rightNode = node.Right as IOperatorNode;
                        if (rightNode != null)
                        {
                            if (leftNode.Operator.Name == "GreaterEqual")
                            {
                                isFromToNode = rightNode.Operator.Name == "SmallerEqual";
                            }
                            else
                            {
                                isFromToNode = rightNode.Operator.Name == "GreaterEqual";
                            }

                            // Verweisen beide Knoten auf dasselbe Filterfeld?
                            if (isFromToNode)
                            {
                                isFromToNode = ExpressionConverter.AreEqualFilterFields(filterContext, leftNode, rightNode);
                            }
                        }
                    }
                }
            }

            return isFromToNode;
        }

        /// <summary>
        /// refConditions is created through CreateFilter only when a bound yields a non-empty
        /// condition, so it stays as passed (possibly null) if both bounds convert to nothing.
        /// Otherwise each non-empty bound is added with And.
        /// </summary>
        internal void CreateConditions(Context context, IFilterContext filterContext, ref IConditionCollection refConditions, IOperatorNode node)
        {
            IOperatorNode fromNode;
            IOperatorNode toNode;
            GetFromToNode(node, out fromNode, out toNode);

            // The converter is looked up from the lower bound's field only; IsFromToCondition
            // requires the upper bound to name a field with the same DisplayName.
            IValueConverter valueConverter = GetValueConverter(filterContext, fromNode);

            ICondition conditionFrom;
            ICondition conditionTo;
            if (valueConverter != null)
            {
                conditionFrom = this.OperatorCompareNodeConverter.Convert(context, filterContext, fromNode, valueConverter.ConvertValueFrom);
                conditionTo = this.OperatorCompareNodeConverter.Convert(context, filterContext, toNode, valueConverter.ConvertValueTo);
            }
            else
            {
                conditionFrom = this.OperatorCompareNodeConverter.Convert(context, filterContext, fromNode);
                conditionTo = this.OperatorCompareNodeConverter.Convert(context, filterContext, toNode);
            }

            if (conditionFrom != null && conditionFrom.Count > 0)
            {
                if (refConditions == null)
                {
                    refConditions = this.StatementService.CreateFilter();
                }

                refConditions.And.Add(conditionFrom);
            }

            if (conditionTo != null && conditionTo.Count > 0)
            {
                if (refConditions == null)
                {
                    refConditions = this.StatementService.CreateFilter();
                }

                refConditions.And.Add(conditionTo);
            }
        }

        /// <summary>
        /// Returns null unless the node's left side resolves to an extended filter field. The
        /// dataelement id from the property descriptor takes precedence over the field's own DeId,
        /// and a null id is still handed to ValueConverterHandler.
        /// </summary>
        internal static IValueConverter GetValueConverter(IFilterContext filterContext, IOperatorNode node)
        {
            IValueConverter retValue = null;
            IFilterField filterFieldLeft;
            if (ExpressionConverter.TryConvertNodeToFilterField(filterContext, node.Left, out filterFieldLeft))
            {
                IExtendedFilterField extendedFilterField = filterFieldLeft as IExtendedFilterField;
                if (extendedFilterField != null)
                {
                    int? deId = ExtendedFilterField.DeIdFromPropertyDescriptor(extendedFilterField);
                    if (deId == null)
                    {
                        deId = extendedFilterField.DeId;
                    }

                    retValue = ValueConverterHandler.GetValueConverter(deId);
                }
            }

            return retValue;
        }

        /// <summary>
        /// Example: for (X &lt;= 9) And (X &gt;= 1), the left node is not GreaterEqual, so the
        /// right node (X &gt;= 1) becomes the lower bound and the left node the upper bound. If
        /// either child is not an operator node, the swapped assignment is used and a bound may be
        /// null.
        /// </summary>
        private static void GetFromToNode(IOperatorNode node, out IOperatorNode fromNode, out IOperatorNode toNode)
        {
            IOperatorNode leftNode = node.Left as IOperatorNode;
            IOperatorNode rightNode = node.Right as IOperatorNode;

            if (leftNode != null && rightNode != null)
            {
                // Durch Konventionen betr. Reihenfolge der Operatoren ist es möglich zu determinieren, welcher der Knoten der "Von"-Knoten ist.
                if (leftNode.Operator.Name == "GreaterEqual")
                {
                    fromNode = leftNode;
                    toNode = rightNode;
                    return;
                }
            }

            fromNode = rightNode;
            toNode = leftNode;
        }
    }
}
