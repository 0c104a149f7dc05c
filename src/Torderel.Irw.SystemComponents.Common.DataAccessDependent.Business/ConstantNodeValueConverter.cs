namespace Torderel.Irw.SystemComponents.Common.DataAccessDependent.Business
{
    using System;
    using Torderel.Framework.FilterModel;
    using Torderel.Irw.SystemComponents.Common.DataAccessDependent.Interface;

    /// <summary>
    /// Files all parameters necessaries for converting constantNodes
    /// </summary>
    internal class ConstantNodeValueConverter
    {
        /// <summary>
        /// Try to convert a constantValue
        /// </summary>
        /// <param name="node">The constantValue for a compare operator to be converted.</param>
        /// <param name="resultValue">The converted constantValue.</param>
        /// <returns>
        /// => true
        ///     -> success in converting or no convert at all.
        /// <br/> => false
        ///     -> processing is not success.
        /// </returns>
        public bool TryConvert(IConstantNode node, out object resultValue)
        {
            bool result = false;
            resultValue = null;
            // The user-input check runs before any conversion, so the "(UserInput)" placeholder
            // always throws, even when another value would convert.
            CheckUserInput(node);

            // Only values that carry their own condition conversion are passed on; every other
            // value returns false and a null result, and the caller converts it another way.
            if (node.Value is ICustomFiltervalueToConditionConverter)
            {
                resultValue = node.Value;

                result = true;
            }

            return result;
        }

        /// <summary>
        ///     Check constantValue for user input. User input is not implemented by now.
        /// </summary>
        /// <param name="node">The constantValue to be checked</param>
        private static void CheckUserInput(IConstantNode node)
        {
            string constantValue = node.Value as string;

            // The null check keeps non-string values out of the comparison; only the exact,
            // case-sensitive text is rejected.
            if (constantValue != null && constantValue == "(UserInput)")
            {
                throw new NotImplementedException("UserInput is not implemented");
            }
        }
    }
}
