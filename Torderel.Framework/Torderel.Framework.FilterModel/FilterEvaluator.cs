/*
 * Decides whether rows match a filter by walking its expression tree recursively. The Matches
 * overloads wrap a DataRow or a dictionary in a lookup function that yields null for an unknown
 * column or key. Both hand that function, the filter's root node and its context to Evaluate, and
 * Select runs Matches over every row of a table. Evaluate handles brackets, empty nodes and
 * logical operators itself. For comparisons it resolves the field's data name through DataNameOf
 * and passes the row value and the constant to Compare, which relies on CompareValues for ordered
 * comparisons.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Globalization;
using System.Text.RegularExpressions;

namespace Torderel.Framework.FilterModel
{
    /// <summary>
    /// Evaluates filter expression trees against rows: identifier nodes read the row's value of
    /// the field (by the field's DataName when the context knows the field, else by the name),
    /// constant nodes give their value, comparisons convert the constant to the row value's type.
    /// </summary>
    public static class FilterEvaluator
    {
        /// <summary>Whether the row matches the filter (an empty filter matches every row).</summary>
        public static bool Matches(IFilter filter, DataRow row)
        {
            if (filter == null)
            {
                throw new ArgumentNullException("filter");
            }

            // A column the table lacks reads as null, so it behaves like an empty value: Empty is
            // true, NotEqual against a set constant is true, and Greater, Like and the other
            // ordered or text operators are false.
            return Evaluate(filter.Expression.Root, filter.Context, name => row.Table.Columns.Contains(name) ? row[name] : null);
        }

        /// <summary>Whether the row matches the filter (an empty filter matches every row).</summary>
        public static bool Matches(IFilter filter, IDictionary<string, object> row)
        {
            if (filter == null)
            {
                throw new ArgumentNullException("filter");
            }

            // A missing key and a key stored with a null value look the same to Compare, because
            // both give null.
            return Evaluate(filter.Expression.Root, filter.Context, name =>
            {
                object value;
                return row.TryGetValue(name, out value) ? value : null;
            });
        }

        /// <summary>The rows of the table that match the filter, in table order.</summary>
        public static IList<DataRow> Select(IFilter filter, DataTable table)
        {
            // The null check on the filter happens inside Matches at the first row. An empty table
            // with a null filter therefore returns an empty list instead of throwing.
            List<DataRow> rows = new List<DataRow>();
            foreach (DataRow row in table.Rows)
            {
                if (Matches(filter, row))
                {
                    rows.Add(row);
                }
            }

            return rows;
        }

        /// <summary>Evaluates a node; valueOf gives the row's value of a data name.</summary>
        public static bool Evaluate(IExpressionNode node, IFilterContext context, Func<string, object> valueOf)
        {
            // A missing node counts as a match. That covers the root of an empty filter and an
            // absent Right side, so "A Or missing" is true and "A And missing" is just A.
            if (node == null)
            {
                return true;
            }

            // Brackets only group: the inner expression is evaluated as it is, and an empty
            // bracket matches.
            IBracketedNode bracketed = node as IBracketedNode;
            if (bracketed != null)
            {
                return Evaluate(bracketed.Expression, context, valueOf);
            }

            IOperatorNode operatorNode = node as IOperatorNode;
            if (operatorNode == null)
            {
                // A lone field or constant is not a condition and is rejected. Any other
                // non-operator node, such as an empty placeholder, matches.
                if (node is IIdentifierNode || node is IConstantNode)
                {
                    throw new FormatException("A filter condition needs an operator: " + node);
                }

                return true;
            }

            // An operator node without an operator passes through to its left side and ignores the
            // right side.
            if (operatorNode.Operator == null)
            {
                return Evaluate(operatorNode.Left, context, valueOf);
            }

            // Logical operators short-circuit: And skips the right side when the left is false,
            // and Or and OrNot skip it when the left is true. OrNot computes left || !right, so a
            // false left side and a true right side give false.
            if (!operatorNode.Operator.IsCompareOperator && operatorNode.Operator is LogicalOperator)
            {
                bool left = Evaluate(operatorNode.Left, context, valueOf);
                switch (operatorNode.Operator.Name)
                {
                    case "And":
                        return left && Evaluate(operatorNode.Right, context, valueOf);
                    case "Or":
                        return left || Evaluate(operatorNode.Right, context, valueOf);
                    case "OrNot":
                        return left || !Evaluate(operatorNode.Right, context, valueOf);
                    default:
                        throw new FormatException("Unknown logical operator: " + operatorNode.Operator.Name);
                }
            }

            // Anything else is a comparison, and its left side must be the field. The right side
            // is optional because Empty and NotEmpty need no constant, and a right side that is
            // not a constant is passed as a null constant.
            IIdentifierNode identifier = operatorNode.Left as IIdentifierNode;
            if (identifier == null)
            {
                throw new FormatException("A comparison needs a field on its left side: " + operatorNode);
            }

            // The filter's context takes precedence over the identifier's own context for
            // resolving the data name.
            object rowValue = valueOf(DataNameOf(identifier.Name, context ?? identifier.Context));
            IConstantNode constant = operatorNode.Right as IConstantNode;
            return Compare(rowValue, operatorNode.Operator.Name, constant == null ? null : constant.Value);
        }

        /// <summary>
        /// Uses the field's DataName when the context lists the field under that name with a
        /// non-empty DataName; otherwise the name itself is the column or key. For example, a field
        /// "Customer" with DataName "CUST_NO" reads row["CUST_NO"].
        /// </summary>
        private static string DataNameOf(string name, IFilterContext context)
        {
            IFilterField field;
            if (context != null && context.Fields.TryGetValue(name, out field) && !string.IsNullOrEmpty(field.DataName))
            {
                return field.DataName;
            }

            return name;
        }

        private static bool IsEmpty(object value)
        {
            // null, DBNull and the empty string are empty; a string of blanks is not.
            return value == null || value is DBNull || (value is string && ((string)value).Length == 0);
        }

        /// <summary>Compares a row value with a constant by the name of a compare operator.</summary>
        public static bool Compare(object rowValue, string operatorName, object constant)
        {
            switch (operatorName)
            {
                case "Empty":
                    return IsEmpty(rowValue);
                case "NotEmpty":
                    return !IsEmpty(rowValue);
                case "Like":
                case "BeginsWith":
                case "EndsWith":
                    // The text operators fail on an empty row value or a missing constant, even
                    // when the pattern would match anything.
                    if (IsEmpty(rowValue) || constant == null)
                    {
                        return false;
                    }

                    // Both sides are turned into text with the current culture, so a date or
                    // number is matched in its locally formatted form.
                    string text = Convert.ToString(rowValue, CultureInfo.CurrentCulture);
                    string pattern = Convert.ToString(constant, CultureInfo.CurrentCulture);
                    if (operatorName == "BeginsWith")
                    {
                        return text.StartsWith(pattern, StringComparison.CurrentCultureIgnoreCase);
                    }

                    if (operatorName == "EndsWith")
                    {
                        return text.EndsWith(pattern, StringComparison.CurrentCultureIgnoreCase);
                    }

                    // Like builds an anchored regular expression. The pattern is escaped first,
                    // then the escaped * and ? and the literal % and _ become .* and .
                    // respectively. So "A*1_" becomes ^A.*1.$, which matches "Ab12" but not "Ab1";
                    // the match ignores case, and . also matches line breaks.
                    string regex = "^" + Regex.Escape(pattern).Replace(@"\*", ".*").Replace(@"\?", ".").Replace("%", ".*").Replace("_", ".") + "$";
                    return Regex.IsMatch(text, regex, RegexOptions.IgnoreCase | RegexOptions.Singleline);
            }

            if (IsEmpty(rowValue) || constant == null || constant is DBNull)
            {
                // bothNull counts only null and DBNull, not the empty string. An empty-string row
                // value compared with a null constant is therefore not Equal, but NotEqual, while
                // every ordered operator is false.
                bool bothNull = (rowValue == null || rowValue is DBNull) && (constant == null || constant is DBNull);
                switch (operatorName)
                {
                    case "Equal":
                        return bothNull;
                    case "NotEqual":
                        return !bothNull;
                    default:
                        return false;
                }
            }

            // order gives the row value's position relative to the constant. Smaller/Less and
            // SmallerEqual/LessEqual are accepted as synonyms, and any other name throws.
            int order = CompareValues(rowValue, constant);
            switch (operatorName)
            {
                case "Equal":
                    return order == 0;
                case "NotEqual":
                    return order != 0;
                case "Greater":
                    return order > 0;
                case "GreaterEqual":
                    return order >= 0;
                case "Smaller":
                case "Less":
                    return order < 0;
                case "SmallerEqual":
                case "LessEqual":
                    return order <= 0;
                default:
                    throw new FormatException("Unknown compare operator: " + operatorName);
            }
        }

        private static int CompareValues(object rowValue, object constant)
        {
            // A string row value is always compared as text, ignoring case in the current culture,
            // whatever the constant's type.
            string text = rowValue as string;
            if (text != null)
            {
                return string.Compare(text, Convert.ToString(constant, CultureInfo.CurrentCulture), StringComparison.CurrentCultureIgnoreCase);
            }

            object converted = constant;
            // A constant of another type is first converted to the row value's type. Enums are
            // parsed by name or number ignoring case, and other types go through
            // Convert.ChangeType, so the int 5 against the string "5" gives 0. A constant that
            // cannot be converted throws out of Matches.
            if (constant.GetType() != rowValue.GetType())
            {
                Type target = rowValue.GetType();
                converted = target.IsEnum
                    ? Enum.Parse(target, Convert.ToString(constant, CultureInfo.InvariantCulture), true)
                    : Convert.ChangeType(constant, target, CultureInfo.CurrentCulture);
            }

            IComparable comparable = rowValue as IComparable;
            if (comparable == null)
            {
                // Values that are not IComparable can only be equal (0) or unequal (1), so Greater
                // and Less on them follow from that.
                return Equals(rowValue, converted) ? 0 : 1;
            }

            return comparable.CompareTo(converted);
        }
    }
}
