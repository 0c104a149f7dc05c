using System;

namespace Torderel.Irw.SystemComponents.AppFrame.Interface
{
    /// <summary>
    /// Description: Static class to convert passed strings into a conditionfilter operator.
    /// Category: Operator
    /// </summary>
    public static class CompareOperatorConverter
    {
        #region Public statics
        /// <summary>
        /// Convert.
        /// </summary>
        /// <param name="compareOperator">Operator as <see cref="String"/>.</param>
        /// <returns>Condition-Operator as <see cref="CompareOperator"/>.</returns>
        public static CompareOperator Convert(string compareOperator)
        {
            // entsprechende Enumwerte holen
            if (compareOperator == CompareOperator.Equals.ToString())
            {
                return CompareOperator.Equals;
            }
            else if (compareOperator == CompareOperator.GreaterEquals.ToString())
            {
                return CompareOperator.GreaterEquals;
            }
            else if (compareOperator == CompareOperator.Greater.ToString())
            {
                return CompareOperator.Greater;
            }
            else if (compareOperator == CompareOperator.LessEquals.ToString())
            {
                return CompareOperator.LessEquals;
            }
            else if (compareOperator == CompareOperator.Less.ToString())
            {
                return CompareOperator.Less;
            }
            else
            {
                return CompareOperator.NotEquals;
            }
        }
        #endregion
    }
}
