using System;
using System.Globalization;
using Torderel.Framework.Windows.Controls;

namespace Torderel.Irw.Windows.Forms.ViewBinding.SimpleSearchProvider.Helper
{
    /// <summary>
    /// Compares the values of list objects with the filter text of a simple search.
    /// </summary>
    public static class SimpleSearchHelper
    {
        /// <summary>
        /// Whether a value matches the filter text of a simple search.
        /// </summary>
        /// <param name="value">the value of a list object shown in a column</param>
        /// <param name="filterText">the filter text, already uppercased and with substituted characters</param>
        /// <param name="comparisonMode">the grid's comparison mode; with <see cref="AlphaNumericComparisonMode.BinaryComparison"/>
        /// the value's text is taken as it is, otherwise it is uppercased and substituted like the filter text</param>
        /// <returns>True when the filter text is empty or the value's text contains it</returns>
        public static bool Compare(object value, string filterText, AlphaNumericComparisonMode comparisonMode)
        {
            if (string.IsNullOrEmpty(filterText))
            {
                return true;
            }

            if (value == null || value == DBNull.Value)
            {
                return false;
            }

            var text = Convert.ToString(value, CultureInfo.CurrentCulture) ?? string.Empty;
            if (comparisonMode != AlphaNumericComparisonMode.BinaryComparison)
            {
                text = GotoStrategyHelper.SubstituteUppercaseCharacters(text.ToUpper(CultureInfo.CurrentCulture));
            }

            return text.IndexOf(filterText, StringComparison.Ordinal) >= 0;
        }
    }
}
