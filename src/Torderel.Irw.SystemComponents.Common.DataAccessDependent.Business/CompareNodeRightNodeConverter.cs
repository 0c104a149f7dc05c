/*
 * Builds an SQL condition comparing a left filter field with the right-hand node of a compare
 * expression. Alias and function fields are handed whole to FilterFieldConverter. Any other field
 * becomes an IForSelect; if the right node is also a field, the two columns are compared directly.
 * Otherwise the right node is turned into a value and a chain of steps is tried while the result
 * is still null: empty/not-empty on nullable types, the value's own converter, the operator's
 * converter, data-element analysis, standard string comparison, then a plain compare or an IS NULL
 * fallback. Text results pass through a lazily created NodeValueExtender.
 */
using System;
using System.Text;
using Torderel.Irw.Kernel;
using Torderel.Irw.SystemComponents.Data.Interface;
using Torderel.Framework.Diagnostics;
using Torderel.Framework.Dataelements;
using Torderel.Irw.SystemComponents.Common.DataAccessDependent.Interface;
using Torderel.Framework.Data.StatementManager;
using Torderel.Framework.FilterModel;

namespace Torderel.Irw.SystemComponents.Common.DataAccessDependent.Business
{
    class CompareNodeRightNodeConverter : ConverterBase
    {
        public CompareNodeRightNodeConverter(IExtendedSqlStatementService statementService, IDataelementManager deManager, IFieldCreator fieldCreator, string collation)
            : base(statementService, deManager, fieldCreator, collation)
        { }

        /// <summary>
        /// Backing field, read only through the property below so the extender is built once, on
        /// first use, with this converter's statement service.
        /// </summary>
        NodeValueExtender useOnlyInNodeValueExtenderProperty;
        private NodeValueExtender NodeValueExtender
        {
            get
            {
                if (useOnlyInNodeValueExtenderProperty == null)
                {
                    useOnlyInNodeValueExtenderProperty = new NodeValueExtender(this.StatementService);
                }
                return useOnlyInNodeValueExtenderProperty;
            }
        }

        public ICondition Convert(Context context, IFilterContext filterContext, IExpressionNode rightNode, IConvertableFilterField leftNode, IOperator op)
        {
            // A null extender leaves the right-hand value exactly as ExpressionConverter produces
            // it.
            return Convert(context, filterContext, rightNode, leftNode, op, null);
        }

        public ICondition Convert(Context context, IFilterContext filterContext, IExpressionNode rightNode, IConvertableFilterField leftNode, IOperator op, ConstantNodeConverter.ExtendValueDelegate extendRightValue)
        {
            ICondition result;
            if (leftNode is IAliasFilterField || leftNode is IFunctionFilterField)
            {
                result = this.FilterFieldConverter.ConvertToCondition(context, rightNode, leftNode, op);
            }
            else
            {
                IForSelect leftAsForSelect = this.FilterFieldConverter.ConvertFilterFieldToForSelect(context, leftNode);

                IFilterField rightField;
                // Example: for a right node naming another field, both sides become columns and a
                // column-to-column compare is built, with no value conversion.
                if (ExpressionConverter.TryConvertNodeToFilterField(filterContext, rightNode, out rightField))
                {
                    CompareType operatorToUse = OperatorConverter.ConvertCompareOperator(op);
                    result = StatementService.CreateCompareElement(leftAsForSelect, this.FilterFieldConverter.ConvertFilterFieldToForSelect(context, rightField), operatorToUse);
                }
                else
                {
                    // Reached when the right node is a value, such as a constant or a computed
                    // expression like stewertag - 3.
                    result = ConvertAsFields(context, rightNode, leftNode, leftAsForSelect, op, extendRightValue);
                }
            }

            return result;
        }

        /// <summary>
        /// Konvertiert den Inhalt in die geforderte Zieldarstellung.
        /// </summary>
        /// <param name="context"></param>
        /// <param name="rightNode"></param>
        /// <param name="leftNode"></param>
        /// <param name="leftAsForSelect"></param>
        /// <param name="op"></param>
        /// <returns></returns>
        /// <remarks>
        /// Liefert NULL zurück wenn die Konventierung fehlschlägt.
        /// </remarks>
        private ICondition ConvertAsFields(Context context, IExpressionNode rightNode, IConvertableFilterField leftNode, IForSelect leftAsForSelect, IOperator op, ConstantNodeConverter.ExtendValueDelegate extendRightValue)
        {
            /*
           * Hier werden wir in der DDAL nicht konvertieren können.
           * Vielmehr haben wir in diesem Fall eine Eigenschaft einer
           * Domäne vorliegen. Das Datenfeld und der Vergleichswert
           * (value) liegen allerdings dann als Datenfelder bereits bzw.
           * wegen der register Gültigkeit durch die Laufzeit vor und
           * können hier deshalb in den TSM aufgenommen werden.
          * 
          * Beispiel : faelligkeit < stewertag - 3
          */
            object rightAsObject = ExpressionConverter.ConvertNodeToObject(leftNode, op, rightNode, extendRightValue);

            ICondition result = null;
            // Runs first so that Empty and NotEmpty on a nullable property become null checks
            // before any value-based converter sees the right-hand value.
            result = TryConvertEmptyNotEmptyWithNullables(leftNode, leftAsForSelect, op, rightAsObject);
            if (result == null)
            {
                // A right value that carries its own conversion logic takes precedence over both
                // the operator's converter and the data-element analysis.
                var customValueConvertable = rightAsObject as ICustomFiltervalueToConditionConverter;
                if (customValueConvertable != null)
                {
                    result = customValueConvertable.Convert(context, StatementService, leftNode, leftAsForSelect, this.FieldCreator, op, rightAsObject);
                }
                else
                {
                    var customOp = op as ICustomOperator;
                    if ((customOp != null) && (customOp.FilterValueConverter != null))
                    {
                        result = customOp.FilterValueConverter.Convert(context, StatementService, leftNode, leftAsForSelect, this.FieldCreator, op, rightAsObject);
                    }
                    else if (leftNode.DeId.HasValue)
                    {
                        // Only fields with a data element id reach this analyzer; when it returns
                        // null, the later string and plain-compare steps still run.
                        result = this.DeInfoValueAnalyzer.TryBuildCondition(context, leftNode.DeId.Value, op, leftAsForSelect, rightAsObject);
                        if (result != null)
                        {
                            result = this.NodeValueExtender.HandleTexts(leftAsForSelect, rightAsObject, leftNode.NullValueIsValidValue, op, result);
                        }
                    }
                }
            }

            // This step also catches cases where an earlier converter returned null, as long as
            // the operator is a string operator.
            if (result == null && OperatorConverter.IsStringOperator(op))
            {
                var stringCondition = this.StandardStringComparison.CreateStringComparison(leftAsForSelect, op, rightAsObject);
                if (stringCondition != null)
                {
                    result = this.NodeValueExtender.HandleTexts(leftAsForSelect, rightAsObject, leftNode.NullValueIsValidValue, op, stringCondition);
                }
            }

            if (result == null)
            {
                CompareType operatorToUse = OperatorConverter.ConvertCompareOperator(op);
                // A null right value cannot go into a normal compare element, so it is mapped to a
                // null test, which may itself yield null.
                if (rightAsObject == null)
                {
                    result = ConvertToConditionWithRightIsNull(leftAsForSelect, operatorToUse);
                }
                else
                {
                    // Die nachfolgende Implementierung zieht bei X <|>|> :X jetzt immer auch Daten, wenn
                    // es sich bei den Daten von :X um NULL-Daten handelt.
                    ICondition compareResult = StatementService.CreateCompareElement(leftAsForSelect, rightAsObject, operatorToUse);
                    result = this.NodeValueExtender.HandleTexts(leftAsForSelect, rightAsObject, leftNode.NullValueIsValidValue, op, compareResult);
                }
            }

            return result;
        }

        /// <summary>
        /// Maps a comparison against a null value to a null check. Smaller gives
        /// CreateIsNullCondition(field, false). NotEqual and Greater give
        /// CreateIsNullCondition(field, true). SmallerOrEqual, Equal, GreaterOrEqual and Like
        /// return null, and any other compare type throws. The left side must be an IField; any
        /// other IForSelect yields null even for the mapped types.
        /// </summary>
        private ICondition ConvertToConditionWithRightIsNull(IForSelect leftAsForSelect, CompareType compareType)
        {
            ICondition result = null;
            IField leftAsField = leftAsForSelect as IField;
            switch (compareType)
            {
                case CompareType.Smaller:
                    if (leftAsField != null)
                    {
                        result = StatementService.CreateIsNullCondition(leftAsField, false);
                    }
                    break;
                case CompareType.SmallerOrEqual:
                    break;
                case CompareType.Equal:
                    break;
                case CompareType.NotEqual:
                    if (leftAsField != null)
                    {
                        result = StatementService.CreateIsNullCondition(leftAsField, true);
                    }
                    break;
                case CompareType.GreaterOrEqual:
                    break;
                case CompareType.Greater:
                    if (leftAsField != null)
                    {
                        result = StatementService.CreateIsNullCondition(leftAsField, true);
                    }
                    break;
                case CompareType.Like:
                    break;
                default:
                    throw new NotSupportedException("unknown or unsupported comparetype " + compareType);
            }

            return result;
        }

        /// <summary>
        /// Returns a condition only when the right value is the same reference as the field's
        /// BusinessNullValue and the property type is Nullable&lt;T&gt;. For example, with an int?
        /// property, a BusinessNullValue of null and a null right value, Empty gives
        /// CreateIsNullTemporary(left, false) and NotEmpty gives it with true. Any other operator
        /// name, or a non-nullable type, returns null so the caller goes on with its chain.
        /// </summary>
        private ICondition TryConvertEmptyNotEmptyWithNullables(IConvertableFilterField leftNode, IForSelect leftAsForSelect, IOperator op, object nodeValueRight)
        {
            ICondition result = null;
            // Both operands are object-typed here, so == tests reference identity; two separately
            // boxed equal values do not match.
            if ((nodeValueRight == leftNode.BusinessNullValue) && (leftNode.PropertyType.IsGenericType && leftNode.PropertyType.GetGenericTypeDefinition() == typeof(Nullable<>)))
            {
                // Operators are matched by their exact name strings.
                switch (op.Name)
                {
                    case "Empty":
                        result = StatementService.CreateIsNullTemporary(leftAsForSelect, false);
                        break;
                    case "NotEmpty":
                        result = StatementService.CreateIsNullTemporary(leftAsForSelect, true);
                        break;
                }
            }

            return result;
        }
    }
}
