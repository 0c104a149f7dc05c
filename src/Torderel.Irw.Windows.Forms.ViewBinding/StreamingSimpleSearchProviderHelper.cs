using System.Reflection;
using Torderel.Framework.Windows.Controls;
using Torderel.Irw.Windows.Forms.ViewBinding.SimpleSearchProvider.Helper;

namespace Torderel.Irw.Windows.Forms.ViewBinding
{
    /// <summary>
    /// The compare method the streaming simple search builds its filter expression with.
    /// </summary>
    internal static class StreamingSimpleSearchProviderHelper
    {
        /// <summary>
        /// <see cref="SimpleSearchHelper.Compare(object, string, AlphaNumericComparisonMode)"/>: a cell value matches
        /// the normalised filter text.
        /// </summary>
        public static readonly MethodInfo CompareMethod = typeof(SimpleSearchHelper).GetMethod(
            "Compare", BindingFlags.Public | BindingFlags.Static, null, new[] { typeof(object), typeof(string), typeof(AlphaNumericComparisonMode) }, null);
    }
}
