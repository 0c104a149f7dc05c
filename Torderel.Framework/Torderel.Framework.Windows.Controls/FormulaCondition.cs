using System;
using System.Globalization;
using System.Linq;
using System.Text.RegularExpressions;

namespace Torderel.Framework.Windows.Controls
{
    /// <summary>
    ///     A condition a grid row meets or not.
    /// </summary>
    public interface IGridCondition
    {
        /// <summary>Gets whether the row meets the condition.</summary>
        /// <param name="row">The row.</param>
        /// <returns>True when it does.</returns>
        bool IsMetBy(GridRow row);
    }

    /// <summary>
    ///     A condition written as a grid formula over the row's cells, a column named in brackets by its formula
    ///     name or key: <c>IsNumber([Column])</c> (the cell holds a number) or a comparison of a cell with a
    ///     constant, <c>[Column] &gt; 0</c> (operators =, &lt;&gt;, &lt;, &lt;=, &gt;, &gt;=).
    /// </summary>
    public class FormulaCondition : IGridCondition
    {
        private static readonly Regex IsNumberFormula = new Regex(@"^\s*IsNumber\(\s*\[(?<column>[^\]]+)\]\s*\)\s*$", RegexOptions.IgnoreCase);
        private static readonly Regex ComparisonFormula = new Regex(@"^\s*\[(?<column>[^\]]+)\]\s*(?<op>>=|<=|<>|=|>|<)\s*(?<value>.+?)\s*$");

        private readonly string columnName;
        private readonly string comparison;
        private readonly string constant;

        /// <summary>
        ///     Creates the condition.
        /// </summary>
        /// <param name="formula">The formula.</param>
        /// <exception cref="ArgumentException">The formula is none of the forms the grid evaluates.</exception>
        public FormulaCondition(string formula)
        {
            Match match = IsNumberFormula.Match(formula ?? string.Empty);
            if (match.Success)
            {
                this.columnName = match.Groups["column"].Value;
                return;
            }

            match = ComparisonFormula.Match(formula ?? string.Empty);
            if (!match.Success)
            {
                throw new ArgumentException("The grid cannot evaluate the formula '" + formula + "'.", "formula");
            }

            this.columnName = match.Groups["column"].Value;
            this.comparison = match.Groups["op"].Value;
            this.constant = match.Groups["value"].Value.Trim('"');
        }

        /// <inheritdoc />
        public bool IsMetBy(GridRow row)
        {
            GridColumn column = row.ExtendedGrid.GetColumns(row.BandIndex).FirstOrDefault(
                c => string.Equals(c.FormulaAbsoluteName, this.columnName, StringComparison.OrdinalIgnoreCase)
                     || string.Equals(c.Key, this.columnName, StringComparison.OrdinalIgnoreCase));
            if (column == null)
            {
                return false;
            }

            object value = row.GetCellValue(column);
            double number;
            bool isNumber = TryGetNumber(value, out number);
            if (this.comparison == null)
            {
                return isNumber;
            }

            double constantNumber;
            int order;
            if (isNumber && double.TryParse(this.constant, NumberStyles.Float, CultureInfo.InvariantCulture, out constantNumber))
            {
                order = number.CompareTo(constantNumber);
            }
            else if (value == null || value == DBNull.Value)
            {
                return false;
            }
            else
            {
                order = string.Compare(Convert.ToString(value, CultureInfo.CurrentCulture), this.constant, StringComparison.CurrentCulture);
            }

            switch (this.comparison)
            {
                case "=":
                    return order == 0;
                case "<>":
                    return order != 0;
                case "<":
                    return order < 0;
                case "<=":
                    return order <= 0;
                case ">":
                    return order > 0;
                default:
                    return order >= 0;
            }
        }

        private static bool TryGetNumber(object value, out double number)
        {
            number = 0;
            string text = value as string;
            if (text != null)
            {
                return double.TryParse(text, NumberStyles.Float | NumberStyles.AllowThousands, CultureInfo.CurrentCulture, out number);
            }

            TypeCode code = value == null ? TypeCode.Empty : Type.GetTypeCode(value.GetType());
            if (code < TypeCode.SByte || code > TypeCode.Decimal)
            {
                return false;
            }

            number = Convert.ToDouble(value, CultureInfo.InvariantCulture);
            return true;
        }
    }
}
