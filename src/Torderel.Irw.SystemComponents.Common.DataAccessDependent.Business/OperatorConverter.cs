using System;
using Torderel.Framework.Data.StatementManager;
using Torderel.Framework.FilterModel;
using Torderel.Irw.SystemComponents.Common.DataAccessDependent.Interface;

namespace Torderel.Irw.SystemComponents.Common.DataAccessDependent.Business
{
    internal class OperatorConverter
    {
        private OperatorConverter()
        {
        }

        /// <summary>
        /// Calculates if the given Operator is a simple compare operator.
        /// </summary>
        /// <param name="op">The <see cref="IOperator" /> to check.<br />
        /// Der zu prüfende <see cref="IOperator" />.</param>
        /// <returns>Returns <c>true</c> if the given parameter is a simple compare operator otherwise
        /// <c>false</c>.<br />
        /// Gibt <c>true</c> zurück, wenn der angegebene Parameter ein einfacher Vergleichsoperator ist,
        /// ansonsten <c>false</c>.</returns>
        public static bool IsCompareOperator(IOperator op)
        {
            // Built-in compare operators, string operators and custom operators flagged as compare
            // operators all count as compare operators.
            bool isCompareOperator = op is CompareOperator;
            if (!isCompareOperator)
            {
                isCompareOperator = IsStringOperator(op);
                if (!isCompareOperator)
                {
                    // A non-custom operator becomes null through the cast and yields false.
                    isCompareOperator = IsCustomCompareOperator(op as ICustomOperator);
                }
            }

            return isCompareOperator;
        }

        private static bool IsCustomCompareOperator(ICustomOperator op)
        {
            bool isCompareOperator = false;
            if (op != null)
            {
                isCompareOperator = op.IsCompareOperator;
            }

            return isCompareOperator;
        }

        /// <summary>
        /// Calculates if the given Operator is a string compare operator.
        /// </summary>
        /// <param name="op">The <see cref="IOperator" /> to check.<br />
        /// Der zu prüfende <see cref="IOperator" />.</param>
        /// <returns>Returns <c>true</c> if the given parameter is a string compare operator otherwise
        /// <c>false</c>.<br />
        /// Gibt <c>true</c> zurück, wenn der angegebene Parameter ein String-Vergleichsoperator ist,
        /// ansonsten <c>false</c>.</returns>
        public static bool IsStringOperator(IOperator op)
        {
            // The match is by operator name, so any operator named like one of these counts as a
            // string operator, whatever its type.
            bool isCompareOperator = false;
            switch (op.Name)
            {
                case "BeginsWith":
                    isCompareOperator = true;
                    break;

                case "Empty":
                    isCompareOperator = true;
                    break;

                case "EndsWith":
                    isCompareOperator = true;
                    break;

                case "Like":
                    isCompareOperator = true;
                    break;

                case "NotEmpty":
                    isCompareOperator = true;
                    break;
            }

            return isCompareOperator;
        }

        /// <summary>
        /// Converts a <see cref="CompareOperator" /> to the corresponding <see cref="CompareType" />.
        /// </summary>
        /// <param name="op">The <see cref="CompareOperator" /> that needs to be converted.<br />
        /// Der <see cref="CompareOperator" />, der konvertiert werden muss.</param>
        /// <returns>The corresponding <see cref="CompareType" />.<br />
        /// Die enstprechende <see cref="CompareType" />.</returns>
        public static CompareType ConvertCompareOperator(IOperator op)
        {
            // String operators and And/Or are not mapped and throw here, so callers must route
            // string operators elsewhere.
            switch (op.Name)
            {
                case "Equal":
                    return CompareType.Equal;
                case "Greater":
                    return CompareType.GreaterThan;
                case "GreaterEqual":
                    return CompareType.GreaterOrEqual;
                case "NotEqual":
                    return CompareType.NotEqual;
                case "Smaller":
                    return CompareType.SmallerThan;
                case "SmallerEqual":
                    return CompareType.SmallerOrEqual;
            }

            throw new ArgumentException("Unknown CompareOperator!");
        }
    }
}
