/*
 * Provides a single trace category string, the namespace of TraceCategories, as a static field.
 */
using System.Diagnostics.CodeAnalysis;

namespace Torderel.Irw.Windows.Forms.ViewBinding
{
    internal class TraceCategories
    {
        #region Public Fields

        [SuppressMessage("Microsoft.Performance", "CA1823:AvoidUnusedPrivateFields")]
        public static string Default = typeof(TraceCategories).Namespace;

        #endregion Public Fields
    }
}
