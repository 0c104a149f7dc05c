/*
 * Turns the comparisons on alias and excluding-alias filter fields in a filter expression into SQL
 * conditions. Convert runs ConvertAliasFields and then ConvertExcludingAliasFields, and ANDs
 * whichever results are non-empty. Both start from GetFieldWithOperatorNodes. It uses
 * GetOperatorNodes to collect the nodes whose left side resolves to a field of the wanted type,
 * checks each field against the whole expression with CheckSpecialField and NodeContainsField, and
 * groups the nodes by field name. Each node's right side is then converted once per inner field
 * through CompareNodeRightNodeConverter, and the results are combined per field.
 */
using System;
using System.Collections.Generic;
using Torderel.Framework.Dataelements;
using Torderel.Irw.SystemComponents.Common.DataAccessDependent.Interface;
using Torderel.Irw.SystemComponents.Data.Interface;
using Torderel.Framework.FilterModel;
using Torderel.Framework.Diagnostics;
using Torderel.Irw.Kernel;
using IFilterContext = Torderel.Framework.FilterModel.IFilterContext;
using IFilterField = Torderel.Framework.FilterModel.IFilterField;

namespace Torderel.Irw.SystemComponents.Common.DataAccessDependent.Business
{
    /// <summary>
    /// Pairs a field with the nodes that target it. The constructor seeds the list with the first
    /// node, and later nodes are appended through OperatorNodes, which returns the live list.
    /// </summary>
    internal class FieldWithOperatorNodes
    {
        private readonly IList<IOperatorNode> operatorNodes = new List<IOperatorNode>();
        private readonly IFilterField field;

        public FieldWithOperatorNodes(IFilterField field, IOperatorNode operatorNode)
        {
            this.field = field;
            this.operatorNodes.Add(operatorNode);
        }

        public IList<IOperatorNode> OperatorNodes
        {
            get
            {
                return this.operatorNodes;
            }
        }

        public IFilterField Field
        {
            get
            {
                return this.field;
            }
        }
    }

    internal class SpecialFieldConverter: ConverterBase
    {
        public SpecialFieldConverter(IExtendedSqlStatementService statementService, IDataelementManager deManager, IFieldCreator fieldCreator, string collation)
        : base(statementService, deManager, fieldCreator, collation)
        { }

        /// <summary>
        /// Returns null when neither step yields a non-empty condition, so callers must handle
        /// null. When both steps yield one, the alias part comes first in the AND.
        /// </summary>
        public Framework.Data.StatementManager.ICondition Convert(Context context, IFilterContext filterContext, IExpressionNode expressionToConvert)
        {
           Framework.Data.StatementManager.IAndCondition result = null;
           Framework.Data.StatementManager.ICondition conditionAlias = this.ConvertAliasFields(context, filterContext, expressionToConvert);
           if (conditionAlias != null && conditionAlias.Count > 0)
           {
              result = this.StatementService.CreateAndCondition();
              result.Add(conditionAlias);
           }

           Framework.Data.StatementManager.ICondition conditionExcludingAlias = this.ConvertExcludingAliasFields(context, filterContext, expressionToConvert);
           if (conditionExcludingAlias != null && conditionExcludingAlias.Count > 0)
           {
              if (result == null)
              {
                 result = this.StatementService.CreateAndCondition();
              }
              result.Add(conditionExcludingAlias);
           }
           return result;

        }

        /// <summary>
        /// For each alias field, builds an OR over its inner fields, where each term is the AND of
        /// all the field's nodes converted on that inner field; the results for the separate alias
        /// fields are then ANDed. Example: alias A with inner fields X and Y and nodes A = 1 and A
        /// &lt;&gt; 2 gives (X = 1 AND X &lt;&gt; 2) OR (Y = 1 AND Y &lt;&gt; 2). Returns null when
        /// no alias field produces a condition.
        /// </summary>
        private Framework.Data.StatementManager.ICondition ConvertAliasFields(Context context, IFilterContext filterContext, IExpressionNode expressionToConvert)
        {
            var nodesPerAliasField = this.GetFieldWithOperatorNodes<IAliasFilterField>(filterContext, expressionToConvert);
            Framework.Data.StatementManager.IConditionCollection fieldMultiCondition = null;
            foreach (var item in nodesPerAliasField)
            {
                var aliasField = item.Value.Field as IAliasFilterField;
                var fieldCondition = this.StatementService.CreateConditionCollection();
                // The foreach casts each inner field to IConvertableFilterField, so an inner field
                // of any other type throws InvalidCastException.
                foreach (IConvertableFilterField filterField in aliasField.InnerFields)
                {
                    var innerCondition = this.StatementService.CreateConditionCollection();
                    foreach (IOperatorNode operatorNode in item.Value.OperatorNodes)
                    {
                        var condition = this.CompareNodeRightNodeConverter.Convert(context, filterContext, operatorNode.Right, filterField, operatorNode.Operator);
                        if (condition != null && condition.Count > 0)
                        {
                            // The conditions on one column are ANDed, NotEqual ones too, so two
                            // NotEqual nodes exclude both values.
                            innerCondition.And.Add(condition);
                        }
                    }
                    // An inner field whose nodes all convert to nothing is left out of the OR
                    // rather than adding an empty group.
                    if (innerCondition != null && innerCondition.Count > 0)
                    {
                        fieldCondition.Or.Add(innerCondition);
                    }
                }
                if (fieldCondition != null && fieldCondition.Count > 0)
                {
                    // The outer collection is created only when first needed, so it stays null
                    // when nothing at all was produced.
                    if (fieldMultiCondition == null)
                    {
                       fieldMultiCondition = this.StatementService.CreateConditionCollection();
                    }
                    fieldMultiCondition.And.Add(fieldCondition);
                }
            }
            return fieldMultiCondition;
        }


        /// <summary>
        /// Each excluding alias field has at most two inner fields. Every node is converted on each
        /// inner field in turn, and when ExcludeValues is non-empty each converted condition also
        /// requires the other inner field to equal one of those values. The two alternatives are
        /// ORed, and the results for separate fields are ANDed. Example: inner fields X and Y,
        /// ExcludeValues {0} and node F = 5 give (Y = 0 AND X = 5) OR (X = 0 AND Y = 5).
        /// </summary>
        private Framework.Data.StatementManager.ICondition ConvertExcludingAliasFields(Context context, IFilterContext filterContext, IExpressionNode expressionToConvert)
        {
            Framework.Data.StatementManager.IAndCondition result = null;
            var nodesPerAliasField = this.GetFieldWithOperatorNodes<IExcludingAliasFilterField>(filterContext, expressionToConvert);
            foreach (var item in nodesPerAliasField)
            {
                var excludingAliasField = item.Value.Field as IExcludingAliasFilterField;
                // The array below has only two slots, so the guard requires at most two inner
                // fields before any condition is built.
                Guard.ArgumentMatchesCondition((excludingAliasField.InnerFields.Count <= 2), "Only two or less ExcludingAliasFields allowed!");
                // The first inner field goes to slot 0 and the second to slot 1; with a single
                // inner field, slot 1 stays null and no exclusion is added for slot 0.
                var excludingFields = new IConvertableFilterField[2];
                foreach (IConvertableFilterField field in excludingAliasField.InnerFields)
                {
                    if (excludingFields[0] == null)
                    {
                        excludingFields[0] = field;
                    }
                    else
                    {
                        excludingFields[1] = field;
                    }
                }
                var innerCondition = this.StatementService.CreateConditionCollection();

                for (int index = 0; index < 2; index++)
                {
                    // remainingIndex points at the other slot, whose column must hold an exclude
                    // value while this slot's column is compared.
                    int remainingIndex = (index == 0) ? 1 : 0;
                    var operatorCondition = this.StatementService.CreateConditionCollection();
                    foreach (IOperatorNode operatorNode in item.Value.OperatorNodes)
                    {
                        var condition = this.CompareNodeRightNodeConverter.Convert(context, filterContext, operatorNode.Right, excludingFields[index], operatorNode.Operator);
                        // This block runs only when the right-node conversion returned a non-null
                        // condition, because it is cloned into the AND.
                        if (condition != null && excludingFields[remainingIndex] != null && excludingAliasField.ExcludeValues.Count > 0)
                        {
                            Framework.Data.StatementManager.IAndCondition excludeCondition = null;
                            var forSelect = this.FilterFieldConverter.ConvertFilterFieldToForSelect(context, excludingFields[remainingIndex]);
                            // If the other column cannot be turned into a select item,
                            // excludeCondition stays null and the converted condition is added
                            // without the exclusion.
                            if (forSelect != null)
                            {
                                excludeCondition = this.StatementService.CreateAndCondition();
                                var excludeValuesCondition = this.StatementService.CreateConditionCollection();
                                foreach (var excludeValue in excludingAliasField.ExcludeValues)
                                {
                                    // The exclude values are ORed, so with several values the
                                    // other column must equal any one of them.
                                    var compareElement = this.StatementService.CreateCompareElement(forSelect,excludeValue , Framework.Data.StatementManager.CompareType.Equal);
                                    excludeValuesCondition.Or.Add(compareElement);
                                }
                                excludeCondition.Add(excludeValuesCondition);
                            }
                            if (excludeCondition != null)
                            {
                                excludeCondition.Add(condition.Clone());
                                condition = excludeCondition;
                            }
                        }

                        if (condition != null && condition.Count > 0)
                        {
                            operatorCondition.And.Add(condition);
                        }
                    }
                    // The two slot alternatives are ORed, so a row matches when either column
                    // satisfies all nodes under its exclusion.
                    if (operatorCondition != null && operatorCondition.Count > 0)
                    {
                        innerCondition.Or.Add(operatorCondition);
                    }
                }
                if (innerCondition != null && innerCondition.Count > 0)
                {
                   if (result == null)
                   {
                      result = this.StatementService.CreateAndCondition();
                   }
                   result.Add(innerCondition);
                }
            }
            return result;
        }

        /// <summary>
        /// Unwraps brackets and walks operator nodes depth-first, left before right, appending each
        /// node whose left side resolves to a field of type T. A node whose left side resolves to a
        /// field of another type is skipped without descending into it, and nodes that are neither
        /// bracketed nodes nor operator nodes are ignored.
        /// </summary>
        public void GetOperatorNodes<T>(
            IFilterContext filterContext,
            IExpressionNode expressionNode,
            IList<IOperatorNode> refList)
        {
            IBracketedNode bracketedNode = expressionNode as IBracketedNode;
            if (bracketedNode != null)
            {
                this.GetOperatorNodes<T>(filterContext, bracketedNode.Expression, refList);
                return;
            }
            IOperatorNode operatorNode = expressionNode as IOperatorNode;
            if (operatorNode != null)
            {
                IFilterField tryField;
                if (ExpressionConverter.TryConvertNodeToFilterField(filterContext, operatorNode.Left, out tryField))
                {
                    if (tryField is T)
                    {
                        refList.Add(operatorNode);
                    }
                }
                else
                {
                    this.GetOperatorNodes<T>(filterContext, operatorNode.Left, refList);
                    this.GetOperatorNodes<T>(filterContext, operatorNode.Right, refList);
                }
            }
        }

        /// <summary>
        /// Each collected node is resolved to its field again and checked against the whole
        /// expression. One failed check throws InvalidOperationException and no result is returned.
        /// Nodes are grouped by field Name in the order they were found.
        /// </summary>
        private IEnumerable<KeyValuePair<string, FieldWithOperatorNodes>> GetFieldWithOperatorNodes<T>(IFilterContext filterContext, IExpressionNode expressionToConvert)
        where T : class, IFilterField
        {
            IList<IOperatorNode> aliasedOperatorNodes = new List<IOperatorNode>();
            this.GetOperatorNodes<T>(filterContext, expressionToConvert, aliasedOperatorNodes);

            IDictionary<string, FieldWithOperatorNodes> fieldWithOperatorNode = new Dictionary<string, FieldWithOperatorNodes>();
            foreach (IOperatorNode operatorNode in aliasedOperatorNodes)
            {
                IFilterField tryField;
                ExpressionConverter.TryConvertNodeToFilterField(filterContext, operatorNode.Left, out tryField);
                T tryAliasedField = tryField as T;

                if (this.CheckSpecialField(expressionToConvert, tryAliasedField))
                {
                    // The first node for a name stores that node's field object; later nodes with
                    // the same name only extend its list.
                    if (!fieldWithOperatorNode.Keys.Contains(tryAliasedField.Name))
                    {
                        fieldWithOperatorNode.Add(tryAliasedField.Name, new FieldWithOperatorNodes(tryAliasedField, operatorNode));
                    }
                    else
                    {
                        fieldWithOperatorNode[tryAliasedField.Name].OperatorNodes.Add(operatorNode);
                    }
                }
                else
                {
                    throw new InvalidOperationException("Special field is not in valid expression");
                }
            }
            return fieldWithOperatorNode;
        }

        /// <summary>
        /// Returns false, which makes the caller throw, in two cases: an Or or OrNot node with the
        /// field on both sides, as in A = 1 OR A = 2, and a compare node whose right operand
        /// contains the field. When a compare node's left operand contains the field, the result
        /// becomes whether its right operand is not a constant node, replacing the right-side
        /// check. Other operators recurse into both sides and stop at the first false. An Or or
        /// OrNot node whose sides do not both contain the field returns true without looking
        /// deeper.
        /// </summary>
        private bool CheckSpecialField(IExpressionNode expressionNode, IFilterField fieldToCheck)
        {
            bool result = true;
            IBracketedNode bracketedNode = expressionNode as IBracketedNode;
            if (bracketedNode != null)
            {
                result = CheckSpecialField(bracketedNode.Expression, fieldToCheck);
            }
            else
            {
                IOperatorNode operatorNode = expressionNode as IOperatorNode;
                if (operatorNode != null)
                {
                    if (operatorNode.Operator == LogicalOperator.Or || operatorNode.Operator == LogicalOperator.OrNot)
                    {
                        if (this.NodeContainsField(operatorNode.Left, fieldToCheck) && this.NodeContainsField(operatorNode.Right, fieldToCheck))
                            result = false;
                    }
                    else if (OperatorConverter.IsCompareOperator(operatorNode.Operator))
                    {
                        if (this.NodeContainsField(operatorNode.Right, fieldToCheck))
                            result = false;
                        if (this.NodeContainsField(operatorNode.Left, fieldToCheck))
                        {
                            result = !(operatorNode.Right as IConstantNode != null);
                        }
                    }
                    else
                    {
                        result = CheckSpecialField(operatorNode.Left, fieldToCheck);
                        if (result)
                        {
                            result = CheckSpecialField(operatorNode.Right, fieldToCheck);
                        }
                    }
                }
                else
                {
                    // A node that is neither bracketed nor an operator node throws here, so the
                    // recursion must reach only logical and compare nodes.
                    throw new ArgumentException("Unknown or unsupported IExpressionType.");
                } 
            }
            return result;
        }

        /// <summary>
        /// Searches a subtree for an operator node whose left side resolves, in the field's own
        /// Context, to a field with the same Name; fields are matched by name, not by reference.
        /// Once a node's left side resolves to any field, its right side is not searched; otherwise
        /// the left side is searched before the right. Other node kinds give false.
        /// </summary>
        private bool NodeContainsField(IExpressionNode expressionNode, IFilterField fieldToCheck)
        {
            bool result = false;
            IBracketedNode bracketedNode = expressionNode as IBracketedNode;
            if (bracketedNode != null)
            {
                result = NodeContainsField(bracketedNode.Expression, fieldToCheck);
            }
            else
            {
                IOperatorNode operatorNode = expressionNode as IOperatorNode;
                if (operatorNode != null)
                {
                    IFilterField tryField;
                    if (ExpressionConverter.TryConvertNodeToFilterField(fieldToCheck.Context, operatorNode.Left, out tryField))
                    {
                        if (tryField.Name == fieldToCheck.Name)
                        {
                            result = true;
                        }
                    }
                    else
                    {
                        result = this.NodeContainsField(operatorNode.Left, fieldToCheck);
                        if (!result)
                        {
                            result = this.NodeContainsField(operatorNode.Right, fieldToCheck);
                        }
                    }
                }
            }
            return result;
        }
     }
}
